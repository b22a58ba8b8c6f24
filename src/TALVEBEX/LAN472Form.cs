/*
 * Configures a serial-attached device through AT commands and mirrors its settings in this form.
 * Saving runs on a background thread: it enters command mode with "+++", sends one AT command per
 * setting built from the form's controls, and ends with AT&W. Reading sends AT+ALL?, then parses
 * the reply text into arrays of strings that are handed to loader methods on the UI thread. The
 * shared field strComRecv carries every reply: SerialPortWrite empties it before each write, and
 * AtCmdIsOK and GetParmeter read it afterwards. isThreadAlive lets only one save or read run at a
 * time, and strError collects failure messages that are printed at the end.
 */
using System;
using System.Threading;
using MyConvertSpace;
using SScanfSpace;

namespace TALVEBEX
{

    public partial class LAN472Form : NormalFromClass
    {

        #region 串口通信
        /// <summary>
        /// Tries up to three "+++" writes to put the device into command mode and returns true once
        /// an "OK" reply is seen. A false result means no OK arrived within WaitTime at each step;
        /// exceptions are printed and also give false.
        /// </summary>
        private bool Get_intot_ATMode()
        {
            try
            {
                // The first attempt sends "+++" with no line ending, so it is not treated as an
                // ordinary AT command.
                SerialPortWrite("+++", false);
                if (AtCmdIsOK("OK", WaitTime))
                {
                    Printf("\r\n已经进入AT模式");
                    return true;
                }
                // If the bare "+++" got no OK, the same text is sent with a CRLF. This path goes
                // on only if the device answers "ERROR", which the code takes to mean it is
                // already reading commands.
                SerialPortWrite("+++", true);
                Thread.Sleep(200);
                if (AtCmdIsOK("ERROR", WaitTime))
                {
                    // After that ERROR reply, a bare "+++" is sent again. Its OK decides the
                    // result.
                    SerialPortWrite("+++", false);
                    Thread.Sleep(200);
                    if (AtCmdIsOK("OK", WaitTime))
                    {
                        Printf("\r\n已经进入AT模式");
                        return true;
                    }
                }
                // Reached when neither sequence produced the OK that was expected.
                Printf("\r\n 未能进入配置模式 \r\n");
                return false;
            }
            catch (Exception ex)
            {
                Printf(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Polls the shared reply buffer strComRecv every 100 ms until cmpStr appears or the time
        /// budget runs out. Because each write clears the buffer first, only text that arrives
        /// after the most recent SerialPortWrite can match.
        /// </summary>
        private bool AtCmdIsOK(string cmpStr, int millisecond)
        {
            try
            {
                // The check runs once per 100 ms slice. For example, millisecond = 1000 gives at
                // most 10 checks (about 1 s). A value of 250 gives 3 checks, because 250 → 150 →
                // 50 → -50. A value of zero or less returns false without any check.
                while (millisecond > 0)
                {
                    Thread.Sleep(100);
                    millisecond = millisecond - 100;
                    if (strComRecv.IndexOf(cmpStr) >= 0)
                    {
                        // After a match the method waits another 50 ms, which gives the rest of a
                        // multi-line reply (such as the AT+ALL? dump) time to reach strComRecv
                        // before the caller parses it.
                        Thread.Sleep(50);
                        return true;
                    }
                    else if (!comport_opend)
                    {
                        // A closed port ends the wait at once instead of using up the whole
                        // timeout.
                        return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
                return false;
            }
        }

        /// <summary>
        /// Sends text on serialPort1 and echoes it to the log box. When isCmd is true a CRLF is
        /// added to end the AT command. Errors are printed and are not passed on to the caller.
        /// </summary>
        private void SerialPortWrite(string text, bool isCmd)
        {
            try
            {
                // The reply buffer is cleared before the port-open check, so even a skipped write
                // drops the old reply. An AtCmdIsOK that follows can then never match stale text.
                strComRecv = "";
                if (!comport_opend)
                {
                    Printf("未打开串口\r\n");
                    return;
                }
                if (isCmd)
                {
                    // Only commands get the CRLF. The "+++" escape is sent raw by passing false.
                    text = text + "\r\n";
                }
                serialPort1.Write(text);
                // The echo includes the added CRLF, so each command shows on its own line in the
                // log.
                Printf(text);
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }
        /// <summary>
        /// Safe to call from the worker threads. BeginInvoke queues PrintfStr on the thread that
        /// owns textBox_comrev and returns without waiting, so log lines appear in call order but
        /// later than the call.
        /// </summary>
        private void Printf(string Str)
        {
            textBox_comrev.BeginInvoke(new delegatestring(PrintfStr), new object[] { Str });
        }
        private void PrintfStr(string Str)
        {
            textBox_comrev.AppendText(Str);
        }

        #endregion

        #region 按件执行配置
        /// <summary>
        /// Starts SetAllParmeter on a new thread unless a save or read is already running. Clicks
        /// made while one is running are ignored without any message.
        /// </summary>
        private void Save_Config_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                // The busy flag is set before the thread starts, so a second click cannot start
                // another save. SetAllParmeter clears the flag in its finally block.
                isThreadAlive = true;
                Thread threadSetParam = new Thread(SetAllParmeter);
                threadSetParam.Start();
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        /// <summary>
        /// Writes every setting shown on the form to the device as a fixed series of AT commands,
        /// each followed by a wait for "OK". A failed command only adds a line to strError, and the
        /// series carries on. The final AT&amp;W asks the device to store the values.
        /// </summary>
        private void SetAllParmeter()
        {
            int i = 0;
            try
            {
                strError = "";
                string str = "";
                // An early return still runs the finally block below. SaveParmeter is called, any
                // errors are printed and isThreadAlive is cleared.
                if (!Get_intot_ATMode())
                {
                    return;
                }
                str = "AT+IPCONFIG=" + GetComboBoxSelectedIndex(DHCP) + "," + GetComboBoxText(LocalIp) + "," + GetComboBoxText(Gateway) + "," + GetComboBoxText(SubMask) + "," + GetComboBoxText(DNS);
                SerialPortWrite(str, true);
                // This wait is what holds the commands in order. The next write clears strComRecv,
                // so each OK has to arrive before the next command is sent.
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n 本地网络参数 错误\r";
                }

                str = "AT+DSCTIME=" + GetComboBoxText(DscTime);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n DscTime 错误\r";
                }

                str = "AT+ACKTIME=" + GetComboBoxText(AckTime);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n ACKTIME 错误\r";
                }

                str = "AT+PORTTIME=" + GetComboBoxText(PortTime);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n PortTime 错误\r";
                }

                // Baud rate is sent as text and the other three fields as combo indexes. For
                // example, 9600 with indexes 1, 0, 0 gives AT+UARTCFG1=9600,1,0,0.
                str = "AT+UARTCFG1=" + GetComboBoxText(BaudRate1) + "," + GetComboBoxSelectedIndex(DataBit1) + "," + GetComboBoxSelectedIndex(Parity1) + "," + GetComboBoxSelectedIndex(StopBit1);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n UARTCFG1 错误\r";
                }

                str = "AT+UARTCFG2=" + GetComboBoxText(BaudRate2) + "," + GetComboBoxSelectedIndex(DataBit2) + "," + GetComboBoxSelectedIndex(Parity2) + "," + GetComboBoxSelectedIndex(StopBit2);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n UARTCFG2 错误\r";
                }

                // The free-text registration information is wrapped in double quotes. The three
                // settings before it are plain indexes.
                str = "AT+REGIS1=" + GetComboBoxSelectedIndex(RegistMode1) + "," + GetComboBoxSelectedIndex(RegistStyle1) + "," + GetComboBoxSelectedIndex(RegistFormat1) + ",\"" + GetComboBoxText(RegistInformation1) + "\"";
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n REGIST1 错误\r";
                }

                str = "AT+REGIS2=" + GetComboBoxSelectedIndex(RegistMode2) + "," + GetComboBoxSelectedIndex(RegistStyle2) + "," + GetComboBoxSelectedIndex(RegistFormat2) + ",\"" + GetComboBoxText(RegistInformation2) + "\"";
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n REGIST2 错误\r";
                }

                // Field order is enable index, format index, quoted heartbeat text, then the
                // interval text taken from HeartTime1.
                str = "AT+KEEPALIVE1=" + GetComboBoxSelectedIndex(HeartEn1) + "," + GetComboBoxSelectedIndex(HeartFormat1) + ",\"" + GetComboBoxText(HeartInformation1) + "\"," + GetComboBoxText(HeartTime1);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n KEEPALIVE1 错误\r";
                }

                str = "AT+KEEPALIVE2=" + GetComboBoxSelectedIndex(HeartEn2) + "," + GetComboBoxSelectedIndex(HeartFormat2) + ",\"" + GetComboBoxText(HeartInformation2) + "\"," + GetComboBoxText(HeartTime2);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n KEEPALIVE2 错误\r";
                }

                // A target that MyJudge.IsDomainName accepts is sent in double quotes. Otherwise
                // the text goes out unquoted, as for a numeric address.
                if (MyJudge.IsDomainName(GetComboBoxText(TargetIp1)))
                {
                    str = "AT+TCPCFG1=" + GetComboBoxText(LocalPort1) + "," + GetComboBoxText(TargetPort1) + "," + GetComboBoxSelectedIndex(NetWorkMode1) + ",\"" + GetComboBoxText(TargetIp1) + "\"";
                }
                else
                {
                    str = "AT+TCPCFG1=" + GetComboBoxText(LocalPort1) + "," + GetComboBoxText(TargetPort1) + "," + GetComboBoxSelectedIndex(NetWorkMode1) + "," + GetComboBoxText(TargetIp1);
                }
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n TCPCFG1 错误\r";
                }

                if (MyJudge.IsDomainName(GetComboBoxText(TargetIp2)))
                {
                    str = "AT+TCPCFG2=" + GetComboBoxText(LocalPort2) + "," + GetComboBoxText(TargetPort2) + "," + GetComboBoxSelectedIndex(NetWorkMode2) + ",\"" + GetComboBoxText(TargetIp2) + "\"";
                }
                else
                {
                    str = "AT+TCPCFG2=" + GetComboBoxText(LocalPort2) + "," + GetComboBoxText(TargetPort2) + "," + GetComboBoxSelectedIndex(NetWorkMode2) + "," + GetComboBoxText(TargetIp2);
                }
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n TCPCFG2 错误\r";
                }

                str = "AT+TCPMODBUS1=" + GetComboBoxSelectedIndex(TcpModbus1);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n S1 TCPMODBUS 错误\r";
                }

                str = "AT+TCPMODBUS2=" + GetComboBoxSelectedIndex(TcpModbus2);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n S2 TCPMODBUS 错误\r";
                }

                str = "AT+POLL1=" + GetComboBoxSelectedIndex(S1PollEn) + "," + GetComboBoxText(S1PollTime);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n S1 自定义轮询 错误\r";
                }

                str = "AT+POLL2=" + GetComboBoxSelectedIndex(S2PollEn) + "," + GetComboBoxText(S2PollTime);
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n S2 自定义轮询 错误\r";
                }

                // Sends the ten poll strings for port 1 as separate commands numbered 1 to 10. A
                // failure message names the slot number.
                for (i = 0; i < 10; i++)
                {
                    // Convert.ToInt32 on the checkbox state gives 1 or 0, and all spaces are
                    // removed from the poll text. Example: slot 3 checked with "01 03 00 00" gives
                    // AT+POLLSTR1=3,1,"01030000".
                    str = "AT+POLLSTR1=" + (i + 1) + "," + Convert.ToInt32(GetCheckBoxChecked(S1.PollStrEnControls[i])) + ",\"" + GetComboBoxText(S1.PollStrControls[i]).Replace(" ", "") + "\"";
                    SerialPortWrite(str, true);
                    if (!AtCmdIsOK("OK", WaitTime))
                    {
                        strError = strError + "\r\n S1 自定义轮询" + (i + 1) + " 错误\r";
                    }
                }

                for (i = 0; i < 10; i++)
                {
                    str = "AT+POLLSTR2=" + (i + 1) + "," + Convert.ToInt32(GetCheckBoxChecked(S2.PollStrEnControls[i])) + ",\"" + GetComboBoxText(S2.PollStrControls[i]).Replace(" ", "") + "\"";
                    SerialPortWrite(str, true);
                    if (!AtCmdIsOK("OK", WaitTime))
                    {
                        strError = strError + "\r\n S2 自定义轮询" + (i + 1) + " 错误\r";
                    }
                }

                // AT&W is sent last, after every setting command, so the store covers all of the
                // values written above.
                str = "AT&W";
                SerialPortWrite(str, true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    strError = strError + "\r\n 参数保存失败\r";
                }

            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
            finally
            {
                // Runs on every exit path, including a failed entry into command mode and an
                // exception. The collected errors are printed at this point, and the busy flag is
                // cleared last.
                SaveParmeter();
                if (strError != "")
                {
                    Printf(strError);
                }
                isThreadAlive = false;
            }
        }
        #endregion

        #region 一键参数读取
        /// <summary>
        /// Starts a background read of all device settings. It first requires the port to be open,
        /// and it returns without doing anything while another save or read thread is running.
        /// </summary>
        private void Read_All_Click(object sender, EventArgs e)
        {
            if (!comport_opend)
            {
                Printf("未打开串口\r\n");
                return;
            }
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                // The worker clears isThreadAlive in its own finally block once the read and parse
                // are done.
                threadGetParam = new Thread(startGetParam);
                threadGetParam.Start();
                isThreadAlive = true;
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }
        /// <summary>
        /// Asks the device for all of its settings at once and passes the reply on to GetParmeter.
        /// isThreadAlive is cleared on every path.
        /// </summary>
        private void startGetParam()
        {
            try
            {
                // The first request is sent without "+++" in case the device is already in command
                // mode.
                SerialPortWrite("AT+ALL?", true);
                if (!AtCmdIsOK("OK", WaitTime))
                {
                    // If that request got no OK, the code enters command mode and tries AT+ALL?
                    // exactly one more time. A failure at either step prints a message and skips
                    // the parse.
                    if (!Get_intot_ATMode())
                    {
                        Printf("\r\n 读取参数失败\r\n");
                        return;
                    }
                    SerialPortWrite("AT+ALL?", true);
                    if (!AtCmdIsOK("OK", WaitTime))
                    {
                        Printf("\r\n 读取参数失败\r\n");
                        return;
                    }
                }
                // strComRecv now holds the whole AT+ALL? reply, because SerialPortWrite cleared it
                // just before the request.
                GetParmeter();
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
            finally
            {
                isThreadAlive = false;
            }

        }

        /// <summary>
        /// Extracts every setting from the AT+ALL? reply in strComRecv, one "+NAME:" prefix at a
        /// time, using ScanfClass.sscanf. The result must equal the number of fields the code
        /// expects for that prefix. Fields that cannot be read become "-1", or false for poll
        /// enables, and most misses add a line to strError. Each group is then handed to a loader
        /// on the UI thread with BeginInvoke.
        /// </summary>
        private void GetParmeter()
        {
            // str is scratch space for every sscanf call and is cleared before each one. NumMac[0]
            // is set again before each call, and its value varies by prefix (10, 4, 3, 2 or 1).
            string[] str = new string[10];
            int[] NumMac = new int[3];
            strError = "";
            try
            {
                int i, m;
                //常规网络参数
                string[] netPar = new string[10];
                Array.Clear(netPar, 0, 10);
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);

                // IPCONFIG must give exactly five fields, which fill netPar[0..4]. Slot 5 is kept
                // for the MAC address parsed next.
                if (ScanfClass.sscanf(strComRecv, "+IPCONFIG:", 5, ref str, NumMac) == 5)
                {
                    for (i = 0; i < 5; i++)
                    {
                        netPar[i] = str[i];
                    }
                }
                else
                {
                    // "-1" marks a field that could not be read. The loaders below then clear the
                    // selection or show "-1" instead of keeping stale values.
                    for (i = 0; i < 5; i++)
                    {
                        netPar[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 本地网络地址 参数】\r";
                }
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+MACADDR:", 1, ref str, NumMac) == 1)
                {
                    netPar[5] = str[0];
                }
                else
                {
                    netPar[5] = "-1";
                    strError = strError + "\r\n【未读取到 本地MAC地址 参数】\r";
                }
                // Each group gets its own new array before BeginInvoke, because str is cleared and
                // refilled by the next parse while the queued loader may not have run yet. The
                // control used for BeginInvoke only picks the UI thread, and the loader fills the
                // other controls too.
                MAC.BeginInvoke(new delegateStringArry(LoadComonNetControls), new object[] { netPar });

                string[] netAlivePar = new string[10];

                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+DSCTIME:", 1, ref str, NumMac) == 1)
                {
                    netAlivePar[0] = str[0];
                }
                else
                {
                    netAlivePar[0] = "-1";
                    strError = strError + "\r\n【未读取到 连接超时重启 参数】\r";
                }
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+ACKTIME:", 1, ref str, NumMac) == 1)
                {
                    netAlivePar[1] = str[0];
                }
                else
                {
                    netAlivePar[1] = "-1";
                    strError = strError + "\r\n【未读取到 上行无数据超时重启 参数】\r";
                }

                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+PORTTIME:", 1, ref str, NumMac) == 1)
                {
                    netAlivePar[2] = str[0];
                }
                else
                {
                    netAlivePar[2] = "-1";
                    strError = strError + "\r\n【未读取到 下行无数据超时重启 参数】\r";
                }

                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                // The CGMR value fills the fourth slot, so netAlivePar holds DSCTIME, ACKTIME,
                // PORTTIME and CGMR in indexes 0 to 3, the order LoadCommonNetAliveControls
                // applies.
                if (ScanfClass.sscanf(strComRecv, "+CGMR:", 1, ref str, NumMac) == 1)
                {
                    netAlivePar[3] = str[0];
                }
                else
                {
                    netAlivePar[3] = "-1";
                    strError = strError + "\r\n【未读取到 固件 参数】\r";
                }
                SoftVersion.BeginInvoke(new delegateStringArry(LoadCommonNetAliveControls), new object[] { netAlivePar });

                //串口1串口参数
                string[] serialPar1 = new string[10];
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                // UARTCFG1 needs exactly four fields, in the same order AT+UARTCFG1 writes them:
                // baud text, then data bit, parity and stop bit indexes.
                if (ScanfClass.sscanf(strComRecv, "+UARTCFG1:", 4, ref str, NumMac) == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialPar1[i] = str[i];
                    }
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialPar1[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口1串口 参数】\r";
                }
                // The leading 1 tells the shared loader to fill port 1's controls. Port 2 passes
                // 2.
                BaudRate1.BeginInvoke(new delegateIntStringArry(LoadSerialParmertControls), new object[] { 1, serialPar1 });
                //串口2串口参数
                string[] serialPar2 = new string[10];
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+UARTCFG2:", 4, ref str, NumMac) == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialPar2[i] = str[i];
                    }
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialPar2[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口2串口 参数】\r";
                }
                BaudRate2.BeginInvoke(new delegateIntStringArry(LoadSerialParmertControls), new object[] { 2, serialPar2 });

                //串口1网络参数
                string[] serialNet1 = new string[10];
                // For TCPCFG1, sscanf is given only the single line that begins with the prefix
                // and ends at its first "\r", with the "\r" included. Fields from the next line
                // therefore cannot be counted in.
                NumMac[0] = 4;
                Array.Clear(str, 0, 10);
                i = strComRecv.IndexOf("+TCPCFG1:");
                if (i != -1)
                {
                    m = strComRecv.IndexOf("\r", i);
                    if (m != -1)
                    {
                        // A five-field parse is tried first, with NumMac[0] = 4.
                        if (ScanfClass.sscanf(strComRecv.Substring(i, m - i + 1), "+TCPCFG1:", 5, ref str, NumMac) == 5)
                        {
                            // Fields are reordered for the loader. Received 0,1,2,3,4 are placed
                            // in slots 4,3,0,2,1, so slot 0 gets the third field, which
                            // LoadSerialNetParmertControls treats as a 0 to 4 index.
                            serialNet1[0] = str[2];
                            serialNet1[1] = str[4];
                            serialNet1[2] = str[3];
                            serialNet1[3] = str[1];
                            serialNet1[4] = str[0];
                        }
                        else
                        {
                            // When five fields do not parse, the line is parsed again for four
                            // fields with NumMac[0] = 10. In that layout slot 2 is left empty and
                            // slot 1 takes the fourth field.
                            Array.Clear(serialNet1, 0, 10);
                            NumMac[0] = 10;
                            if (ScanfClass.sscanf(strComRecv.Substring(i, m - i + 1), "+TCPCFG1:", 4, ref str, NumMac) == 4)
                            {
                                serialNet1[0] = str[2];
                                serialNet1[1] = str[3];
                                serialNet1[2] = "";
                                serialNet1[3] = str[1];
                                serialNet1[4] = str[0];
                            }
                            else
                            {
                                // Only slots 0 to 3 get "-1" here. Slot 4 stays null after the
                                // Array.Clear above.
                                for (i = 0; i < 4; i++)
                                {
                                    serialNet1[i] = "-1";
                                }
                                strError = strError + "\r\n【未读取到 串口1网络 参数】\r";
                            }

                        }
                    }

                }
                // A null slot 0 means the prefix or its "\r" was never found, so no parse ran.
                // This gives the same "-1" fallback and error line as a failed parse.
                if (serialNet1[0] == null)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialNet1[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口1网络 参数】\r";
                }
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                // Slots 5 and 6 are filled on their own whatever the TCPCFG1 result was. The
                // loader reads them as 0/1 indexes.
                if (ScanfClass.sscanf(strComRecv, "+KEEPSERVE1:", 1, ref str, NumMac) == 1)
                {
                    serialNet1[5] = str[0];
                }
                else
                {
                    serialNet1[5] = "-1";
                    strError = strError + "\r\n【未读取到 串口1网络保活 参数】\r";
                }
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+TCPMODBUS1:", 1, ref str, NumMac) == 1)
                {
                    serialNet1[6] = str[0];
                }
                else
                {
                    serialNet1[6] = "-1";
                    strError = strError + "\r\n【未读取到 TCPMODUS 参数】\r";
                }

                // The port 1 network array now has slots 0 to 6 filled for
                // LoadSerialNetParmertControls.
                TcpModbus1.BeginInvoke(new delegateIntStringArry(LoadSerialNetParmertControls), new object[] { 1, serialNet1 });
                //串口2网络参数
                string[] serialNet2 = new string[10];
                NumMac[0] = 4;
                Array.Clear(str, 0, 10);
                // Same single-line two-layout parse as port 1, using the TCPCFG2 prefix and the
                // same slot mapping.
                i = strComRecv.IndexOf("+TCPCFG2:");
                if (i != -1)
                {
                    m = strComRecv.IndexOf("\r", i);
                    if (m != -1)
                    {
                        if (ScanfClass.sscanf(strComRecv.Substring(i, m - i + 1), "+TCPCFG2:", 5, ref str, NumMac) == 5)
                        {
                            serialNet2[0] = str[2];
                            serialNet2[1] = str[4];
                            serialNet2[2] = str[3];
                            serialNet2[3] = str[1];
                            serialNet2[4] = str[0];
                        }
                        else
                        {
                            Array.Clear(serialNet2, 0, 10);
                            NumMac[0] = 10;
                            if (ScanfClass.sscanf(strComRecv.Substring(i, m - i + 1), "+TCPCFG2:", 4, ref str, NumMac) == 4)
                            {
                                serialNet2[0] = str[2];
                                serialNet2[1] = str[3];
                                serialNet2[2] = "";
                                serialNet2[3] = str[1];
                                serialNet2[4] = str[0];
                            }
                            else
                            {
                                for (i = 0; i < 4; i++)
                                {
                                    serialNet2[i] = "-1";
                                }
                                strError = strError + "\r\n【未读取到 串口2 网络 参数】\r";
                            }
                        }
                    }
                }
                if (serialNet2[0] == null)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialNet2[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口2 网络 参数】\r";
                }
                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+KEEPSERVE2:", 1, ref str, NumMac) == 1)
                {
                    serialNet2[5] = str[0];
                }
                else
                {
                    serialNet2[5] = "-1";
                    strError = strError + "\r\n【未读取到 串口2 网络保活 参数】\r";
                }

                NumMac[0] = 10;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+TCPMODBUS2:", 1, ref str, NumMac) == 1)
                {
                    serialNet2[6] = str[0];
                }
                else
                {
                    serialNet2[6] = "-1";
                    strError = strError + "\r\n【未读取到 串口2 TCPMODBUS 参数】\r";
                }
                TcpModbus2.BeginInvoke(new delegateIntStringArry(LoadSerialNetParmertControls), new object[] { 2, serialNet2 });

                //串口1注册包参数
                string[] serialRegist1 = new string[10];
                // REGIS1 needs four fields with NumMac[0] = 3. They are copied in the order
                // received.
                NumMac[0] = 3;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+REGIS1:", 4, ref str, NumMac) == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialRegist1[i] = str[i];
                    }
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialRegist1[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口1 注册包 参数】\r";
                }
                RegistInformation1.BeginInvoke(new delegateIntStringArry(LoadSerialRegistParmeterControls), new object[] { 1, serialRegist1 });
                //串口2注册包参数
                string[] serialRegist2 = new string[10];
                NumMac[0] = 3;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+REGIS2:", 4, ref str, NumMac) == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialRegist2[i] = str[i];
                    }
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialRegist2[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口2 注册包 参数】\r";
                }
                RegistInformation2.BeginInvoke(new delegateIntStringArry(LoadSerialRegistParmeterControls), new object[] { 2, serialRegist2 });

                //串口1心跳参数
                string[] serialHeart1 = new string[10];
                // KEEPALIVE1 needs four fields with NumMac[0] = 2. They are copied in the order
                // received.
                NumMac[0] = 2;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+KEEPALIVE1:", 4, ref str, NumMac) == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialHeart1[i] = str[i];
                    }
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialHeart1[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口1 心跳 参数】\r";
                }
                HeartInformation1.BeginInvoke(new delegateIntStringArry(LoadSerialHeartParmeterControls), new object[] { 1, serialHeart1 });
                //串口2心跳参数
                string[] serialHeart2 = new string[10];
                NumMac[0] = 2;
                Array.Clear(str, 0, 10);
                if (ScanfClass.sscanf(strComRecv, "+KEEPALIVE2:", 4, ref str, NumMac) == 4)
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialHeart2[i] = str[i];
                    }
                }
                else
                {
                    for (i = 0; i < 4; i++)
                    {
                        serialHeart2[i] = "-1";
                    }
                    strError = strError + "\r\n【未读取到 串口2 心跳 参数】\r";
                }
                HeartInformation2.BeginInvoke(new delegateIntStringArry(LoadSerialHeartParmeterControls), new object[] { 2, serialHeart2 });
                //串口1自定义轮询字符串参数
                string[] serialPollStr1 = new string[10];
                bool[] serialPollStrEn1 = new bool[10];
                string text = "";
                // Each of the ten poll entries is found by a prefix that includes its number and a
                // trailing comma, such as "+POLLSTR1:3,". Two fields follow: the enable flag, then
                // the poll string.
                for (i = 1; i <= 10; i++)
                {
                    text = "+POLLSTR1:" + i + ",";
                    Array.Clear(str, 0, 10);
                    NumMac[0] = 1;

                    if (ScanfClass.sscanf(strComRecv, text, 2, ref str, NumMac) == 2)
                    {
                        serialPollStr1[i - 1] = str[1];
                        // The enable field becomes a bool through MyConvert.StringToBool, and the
                        // string goes into the same 0-based slot (entry i goes to slot i - 1).
                        serialPollStrEn1[i - 1] = MyConvert.StringToBool(str[0]);
                    }
                    else
                    {
                        // A missing entry shows "-1" with its checkbox cleared. No line is added
                        // to strError for it.
                        serialPollStr1[i - 1] = "-1";
                        serialPollStrEn1[i - 1] = false;
                    }
                }
                S1PollStr1.BeginInvoke(new delegateIntBoolArryStringArry(LoadPollStrParmeter), new object[] { 1, serialPollStrEn1, serialPollStr1 });
                //串口2自定义轮训字符串参数
                string[] serialPollStr2 = new string[10];
                bool[] serialPollStrEn2 = new bool[10];
                string text2 = "";
                for (i = 1; i <= 10; i++)
                {
                    text2 = "+POLLSTR2:" + i + ",";
                    Array.Clear(str, 0, 10);
                    NumMac[0] = 1;

                    if (ScanfClass.sscanf(strComRecv, text2, 2, ref str, NumMac) == 2)
                    {
                        serialPollStr2[i - 1] = str[1];
                        serialPollStrEn2[i - 1] = MyConvert.StringToBool(str[0]);
                    }
                    else
                    {
                        serialPollStr2[i - 1] = "-1";
                        serialPollStrEn2[i - 1] = false;
                    }
                }
                S2PollStr1.BeginInvoke(new delegateIntBoolArryStringArry(LoadPollStrParmeter), new object[] { 2, serialPollStrEn2, serialPollStr2 });
                //轮询参数
                string[] PollEnabled = new string[10];
                // POLL1 fills PollEnabled[0..1] and POLL2 fills [2..3]. A miss gives "-1" and adds
                // nothing to strError.
                Array.Clear(str, 0, 10);
                NumMac[0] = 10;
                if (ScanfClass.sscanf(strComRecv, "+POLL1:", 2, ref str, NumMac) == 2)
                {
                    PollEnabled[0] = str[0];
                    PollEnabled[1] = str[1];
                }
                else
                {
                    PollEnabled[0] = "-1";
                    PollEnabled[1] = "-1";
                }
                Array.Clear(str, 0, 10);
                NumMac[0] = 10;
                if (ScanfClass.sscanf(strComRecv, "+POLL2:", 2, ref str, NumMac) == 2)
                {
                    PollEnabled[2] = str[0];
                    PollEnabled[3] = str[1];
                }
                else
                {
                    PollEnabled[2] = "-1";
                    PollEnabled[3] = "-1";
                }
                // Both ports' poll settings go to the UI in one array and one queued call.
                S1PollEn.BeginInvoke(new delegateStringArry(LoadPollEnabledParmeterControls), new object[] { PollEnabled });

            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
            finally
            {
                // All missing-parameter messages collected above are printed as one block after
                // parsing, even if an exception stopped it partway.
                if (strError != "")
                {
                    Printf(strError + "\r\n");
                }
            }
        }

        /// <summary>
        /// Applies the IPCONFIG and MAC array to CommonClass.CommonNetControls. Slot 0 picks the
        /// DHCP combo index and slots 1 to 5 are set as text.
        /// </summary>
        private void LoadComonNetControls(string[] Data)
        {
            try
            {
                // Only the exact string "1" selects index 1. Anything else, including the "-1"
                // placeholder, selects index 0.
                if (Data[0] == "1")
                {
                    CommonClass.CommonNetControls[0].SelectedIndex = 1;
                }
                else
                {
                    CommonClass.CommonNetControls[0].SelectedIndex = 0;
                }
                // Slots 1 to 5 (local IP, gateway, mask, DNS, MAC) are set as plain text, so a
                // "-1" placeholder is shown as it is.
                for (int i = 1; i < 6; i++)
                {
                    CommonClass.CommonNetControls[i].Text = Data[i];
                }
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        /// <summary>
        /// Shows the four timeout and firmware strings as text in CommonNetLiveControls[0..3], with
        /// no range check.
        /// </summary>
        private void LoadCommonNetAliveControls(string[] Data)
        {
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    CommonClass.CommonNetLiveControls[i].Text = Data[i];
                }
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        /// <summary>
        /// Fills port 1 or port 2's serial controls: Index 1 selects S1 and any other value selects
        /// S2. Data[0] is shown as baud text, and Data[1..3] become combo indexes, each with its
        /// own upper limit.
        /// </summary>
        private void LoadSerialParmertControls(int Index, string[] Data)
        {
            try
            {
                if (Index == 1)
                {

                    S1.SerialControls[0].Text = Data[0];
                    // Data bits and stop bits accept 0 or 1 and parity accepts 0 to 2. Larger
                    // values clear the selection to -1. The "-1" placeholder passes the check and
                    // also sets -1. Text that is not a number throws, and the catch stops the
                    // remaining fields.
                    if (Convert.ToInt32(Data[1]) < 2)
                    {
                        S1.SerialControls[1].SelectedIndex = Convert.ToInt32(Data[1]);
                    }
                    else
                    {
                        S1.SerialControls[1].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[2]) < 3)
                    {
                        S1.SerialControls[2].SelectedIndex = Convert.ToInt32(Data[2]);
                    }
                    else
                    {
                        S1.SerialControls[2].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[3]) < 2)
                    {
                        S1.SerialControls[3].SelectedIndex = Convert.ToInt32(Data[3]);
                    }
                    else
                    {
                        S1.SerialControls[3].SelectedIndex = -1;
                    }
                }
                else
                {
                    // Same rules as port 1, applied to S2's controls.
                    S2.SerialControls[0].Text = Data[0];
                    if (Convert.ToInt32(Data[1]) < 2)
                    {
                        S2.SerialControls[1].SelectedIndex = Convert.ToInt32(Data[1]);
                    }
                    else
                    {
                        S2.SerialControls[1].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[2]) < 3)
                    {
                        S2.SerialControls[2].SelectedIndex = Convert.ToInt32(Data[2]);
                    }
                    else
                    {
                        S2.SerialControls[2].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[3]) < 2)
                    {
                        S2.SerialControls[3].SelectedIndex = Convert.ToInt32(Data[3]);
                    }
                    else
                    {
                        S2.SerialControls[3].SelectedIndex = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }
        /// <summary>
        /// Fills the port 1 or port 2 network controls from the seven slots GetParmeter builds.
        /// Slots 0, 5 and 6 are range-checked indexes and slots 1 to 4 are shown as text.
        /// </summary>
        private void LoadSerialNetParmertControls(int Index, string[] Data)
        {
            try
            {
                int i;
                if (Index == 1)
                {
                    // Slot 0 is accepted only in the range 0 to 4. Other numbers, "-1" among them,
                    // clear the selection.
                    if (Convert.ToInt32(Data[0]) < 5 && Convert.ToInt32(Data[0]) > -1)
                    {
                        S1.NetControls[0].SelectedIndex = Convert.ToInt32(Data[0]);
                    }
                    else
                    {
                        S1.NetControls[0].SelectedIndex = -1;
                    }
                    // Slots 5 and 6 must be exactly 0 or 1. For example "1" selects index 1, while
                    // "2" or "-1" leave the combo empty.
                    if (Convert.ToInt32(Data[5]) == 0 || Convert.ToInt32(Data[5]) == 1)
                    {
                        S1.NetControls[5].SelectedIndex = Convert.ToInt32(Data[5]);
                    }
                    else
                    {
                        S1.NetControls[5].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[6]) == 0 || Convert.ToInt32(Data[6]) == 1)
                    {
                        S1.NetControls[6].SelectedIndex = Convert.ToInt32(Data[6]);
                    }
                    else
                    {
                        S1.NetControls[6].SelectedIndex = -1;
                    }
                    // The text slots are set last, so a conversion exception in the index checks
                    // above leaves them unchanged.
                    for (i = 1; i < 5; i++)
                    {
                        S1.NetControls[i].Text = Data[i];
                    }
                }
                else
                {
                    // Same checks as port 1, applied to S2's network controls.
                    if (Convert.ToInt32(Data[0]) < 5 && Convert.ToInt32(Data[0]) > -1)
                    {
                        S2.NetControls[0].SelectedIndex = Convert.ToInt32(Data[0]);
                    }
                    else
                    {
                        S2.NetControls[0].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[5]) == 0 || Convert.ToInt32(Data[5]) == 1)
                    {
                        S2.NetControls[5].SelectedIndex = Convert.ToInt32(Data[5]);
                    }
                    else
                    {
                        S2.NetControls[5].SelectedIndex = -1;
                    }
                    if (Convert.ToInt32(Data[6]) == 0 || Convert.ToInt32(Data[6]) == 1)
                    {
                        S2.NetControls[6].SelectedIndex = Convert.ToInt32(Data[6]);
                    }
                    else
                    {
                        S2.NetControls[6].SelectedIndex = -1;
                    }
                    for (i = 1; i < 5; i++)
                    {
                        S2.NetControls[i].Text = Data[i];
                    }
                }
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        #endregion
    }
}
