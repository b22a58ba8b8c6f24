/*
 * A form that configures a serial-connected device with AT commands. It reads all settings from
 * the device and parses the replies into the form's controls. It opens and closes serialPort1
 * using the settings chosen in the combo boxes, and runs restart and factory reset on worker
 * threads. Several fields are shared: strError collects messages that each finally block prints,
 * isThreadAlive lets only one background action run at a time, and isSerialPortOpen tracks the
 * port. OpenSerialPort sets waitTime and mustHaveDataTime from the baud rate, and later reads use
 * waitTime as their reply timeout, so the port must be opened first.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;

using MyConvertSpace;

namespace TALVEBEX
{
    public partial class LAN460NEW : NormalFromClass
    {
        //-------------------------------------------------------------------------------------------------
        // 设备参数读取
        //-------------------------------------------------------------------------------------------------
        private void ReadParameter()
        {
            // Reads every device setting with one AT+ALL? query and two follow-up queries, then
            // fills the controls. Failure text goes into strError, and the finally block prints it
            // (or a success line) and clears isThreadAlive.
            try
            {
                // Cleared first because the finally block treats an empty strError as success.
                strError = "";

                // -1 means "not reported". These two values are collected while parsing and
                // applied only at the end, after all other controls are filled.
                int workMode = -1;
                int pollEnable = -1;
                // The queries need the device in AT command mode. The early return still runs the
                // finally block, which prints this message.
                if (!GoIntoAtMode())
                {
                    strError += "\r\n 未进入AT 模式\r\n\r\n读取设备参数失败\r\n";
                    return;
                }

                // One query returns a "+NAME:values" line per setting, then OK. Each section below
                // picks out its own line, so a line missing from the reply leaves its controls
                // unchanged.
                SerialPortWrite("AT+ALL?", true);

                // Waits up to waitTime, which OpenSerialPort set from the baud rate, for OK.
                if (!AtCmdIsOK("OK", waitTime))
                {
                    strError += "\r\n 读取设备参数失败\r\n";
                    return;
                }

                // Removing all spaces means the patterns need no whitespace handling: "+UARTCFG:
                // 9600, 3, 0, 0" becomes "+UARTCFG:9600,3,0,0". Spaces inside quoted or free-text
                // values are removed as well.
                strComRecv = strComRecv.Replace(" ", "");

                Match m;

                // Network block: a mode digit, then IP, gateway, subnet mask and DNS, each as four
                // numbers on its own CRLF-ended line.
                Regex r = new Regex("\\+STATIC/DHCP:(\\d)\\r\\nIP:(\\d+).(\\d+).(\\d+).(\\d+)\\r\\nGW:(\\d+).(\\d+).(\\d+).(\\d+)\\r\\nSUB:(\\d+).(\\d+).(\\d+).(\\d+)\\r\\nDNS:(\\d+).(\\d+).(\\d+).(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                // 18 is the pattern's 17 capture groups plus group 0, the whole match. Groups 2-5,
                // 6-9, 10-13 and 14-17 are each rejoined with dots into one address box.
                if (m.Groups.Count == 18)
                {
                    // The mode digit in group 1 is used directly as the combo index.
                    LoadComboBoxSelectedIndex(ComboBoxDHCP, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 1);
                    LoadTextBoxText(lIp, m.Groups[2].Value.ToString() + "." +
                                        m.Groups[3].Value.ToString() + "." +
                                        m.Groups[4].Value.ToString() + "." +
                                        m.Groups[5].Value.ToString());
                    LoadTextBoxText(gw, m.Groups[6].Value.ToString() + "." +
                                        m.Groups[7].Value.ToString() + "." +
                                        m.Groups[8].Value.ToString() + "." +
                                        m.Groups[9].Value.ToString());
                    LoadTextBoxText(sub, m.Groups[10].Value.ToString() + "." +
                                        m.Groups[11].Value.ToString() + "." +
                                        m.Groups[12].Value.ToString() + "." +
                                        m.Groups[13].Value.ToString());

                    LoadTextBoxText(dns, m.Groups[14].Value.ToString() + "." +
                                        m.Groups[15].Value.ToString() + "." +
                                        m.Groups[16].Value.ToString() + "." +
                                        m.Groups[17].Value.ToString());
                }

                // A six-byte MAC written as hex pairs joined by hyphens, e.g. 00-1A-2B-3C-4D-5E.
                // Group 1 holds the whole address; the inner groups only build the repetition,
                // which is why the count is 5.
                r = new Regex("\\+MACADDR:(([0-9A-Fa-f]{2})((-[0-9A-Fa-f]{2}){5}))\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 5)
                {
                    LoadTextBoxText(mac, m.Groups[1].Value.ToString());
                }

                // The baud rate is shown as text. The next three digits are used directly as the
                // indexes of the data-length, parity and stop-bit combos.
                r = new Regex("\\+UARTCFG:(\\d+),(\\d),(\\d),(\\d)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 5)
                {
                    LoadComboBoxText(baudRate, m.Groups[1].Value.ToString());     //波特率
                    LoadComboBoxSelectedIndex(dataLen, System.Convert.ToInt32(m.Groups[2].Value.ToString()));    //数据长度
                    LoadComboBoxSelectedIndex(parity, System.Convert.ToInt32(m.Groups[3].Value.ToString()));   //校验
                    LoadComboBoxSelectedIndex(stopBit, System.Convert.ToInt32(m.Groups[4].Value.ToString()));    //停止位
                }

                r = new Regex("\\+UARTTIME:(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    int time = System.Convert.ToInt32(m.Groups[1].Value.ToString());
                    // A packet time of 0 selects index 0 of comboBoxUartPacket; any other value
                    // selects index 1. The number itself goes into uartPacketTime in both cases,
                    // e.g. 50 gives text "50" and index 1.
                    if (time == 0)
                    {
                        LoadComboBoxText(uartPacketTime, m.Groups[1].Value.ToString());    //串口分包时间
                        LoadComboBoxSelectedIndex(comboBoxUartPacket, 0);
                    }
                    else
                    {
                        LoadComboBoxText(uartPacketTime, m.Groups[1].Value.ToString());    //串口分包时间
                        LoadComboBoxSelectedIndex(comboBoxUartPacket, 1);
                    }
                }

                // Three flag digits, then the rest of the line as registration data. Group 4 is
                // everything up to the CRLF, commas included.
                r = new Regex("\\+REGIS:(\\d),(\\d),(\\d),(.*)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 5)
                {
                    LoadComboBoxSelectedIndex(regisEn, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 2);
                    LoadComboBoxSelectedIndex(sendMode, System.Convert.ToInt32(m.Groups[2].Value.ToString()), 2);
                    LoadComboBoxSelectedIndex(rDataType, System.Convert.ToInt32(m.Groups[3].Value.ToString()), 1);
                    LoadComboBoxText(regisData, m.Groups[4].Value.ToString());
                }

                // Group 3, the heartbeat content, stops at the next comma. Group 4, the heartbeat
                // time, is loaded before it, so the load order differs from the group order.
                r = new Regex("\\+KEEPALIVE:(\\d),(\\d),([^,]*),(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 5)
                {
                    LoadComboBoxSelectedIndex(heartEn, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 1);
                    LoadComboBoxSelectedIndex(hDataType, System.Convert.ToInt32(m.Groups[2].Value.ToString()), 2);
                    LoadComboBoxText(heartTime, m.Groups[4].Value.ToString());
                    LoadComboBoxText(heartData, m.Groups[3].Value.ToString());           //心跳内容
                }
                // Form with a quoted host name: local port, remote port, work-mode digit, dotted
                // address, quoted name. The name fills the target boxes, and the dotted address
                // fills the resolved-address boxes of the client, dual-link and HTTP pages.
                r = new Regex("\\+TCPCFG:(\\d+),(\\d+),(\\d),(\\d+).(\\d+).(\\d+).(\\d+),\\\"([^\\\"]*)\\\"\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 9)
                {
                    // The single local port is copied into all five local-port boxes and the
                    // remote port into three remote boxes, so every mode page shows the same
                    // values.
                    LoadTextBoxText(lClientPort, m.Groups[1].Value.ToString());
                    LoadTextBoxText(lServerPort, m.Groups[1].Value.ToString());
                    LoadTextBoxText(lHttpPort, m.Groups[1].Value.ToString());
                    LoadTextBoxText(lCloudPort, m.Groups[1].Value.ToString());
                    LoadTextBoxText(lDoublePort1, m.Groups[1].Value.ToString());
                    LoadTextBoxText(rClientPort, m.Groups[2].Value.ToString());
                    LoadTextBoxText(rDoublePort1, m.Groups[2].Value.ToString());
                    LoadTextBoxText(rHttpPort, m.Groups[2].Value.ToString());
                    // Kept until the end of the method and applied to WorkMode after every other
                    // field.
                    workMode = System.Convert.ToInt32(m.Groups[3].Value.ToString());
                    LoadTextBoxText(rClientAnalyseIp, m.Groups[4].Value.ToString() + "." + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString() + "." + m.Groups[7].Value.ToString());
                    LoadTextBoxText(rDoubleAnalyseIp1, m.Groups[4].Value.ToString() + "." + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString() + "." + m.Groups[7].Value.ToString());
                    LoadTextBoxText(rHttpTargetAnalyseIp, m.Groups[4].Value.ToString() + "." + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString() + "." + m.Groups[7].Value.ToString());
                    LoadTextBoxText(rClientTargetIp, m.Groups[8].Value.ToString());
                    LoadTextBoxText(rDoubleTargetIP1, m.Groups[8].Value.ToString());
                    LoadTextBoxText(rHttpTarget, m.Groups[8].Value.ToString());
                }
                else
                {
                    // Form without a quoted name. The dotted address is the target itself, so it
                    // fills the target boxes and the resolved-address boxes are emptied.
                    r = new Regex("\\+TCPCFG:(\\d+),(\\d+),(\\d),(\\d+).(\\d+).(\\d+).(\\d+)\\r\\n");
                    m = r.Match(strComRecv);
                    if (m.Groups.Count == 8)
                    {
                        LoadTextBoxText(lClientPort, m.Groups[1].Value.ToString());
                        LoadTextBoxText(lServerPort, m.Groups[1].Value.ToString());
                        LoadTextBoxText(lHttpPort, m.Groups[1].Value.ToString());
                        LoadTextBoxText(lCloudPort, m.Groups[1].Value.ToString());
                        LoadTextBoxText(lDoublePort1, m.Groups[1].Value.ToString());
                        LoadTextBoxText(rClientPort, m.Groups[2].Value.ToString());
                        LoadTextBoxText(rDoublePort1, m.Groups[2].Value.ToString());
                        LoadTextBoxText(rHttpPort, m.Groups[2].Value.ToString());
                        workMode = System.Convert.ToInt32(m.Groups[3].Value.ToString());
                        LoadTextBoxText(rClientTargetIp, m.Groups[4].Value.ToString() + "." + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString() + "." + m.Groups[7].Value.ToString());
                        LoadTextBoxText(rDoubleTargetIP1, m.Groups[4].Value.ToString() + "." + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString() + "." + m.Groups[7].Value.ToString());
                        LoadTextBoxText(rHttpTarget, m.Groups[4].Value.ToString() + "." + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString() + "." + m.Groups[7].Value.ToString());

                        LoadTextBoxText(rClientAnalyseIp, "");
                        LoadTextBoxText(rDoubleAnalyseIp1, "");
                        LoadTextBoxText(rHttpTargetAnalyseIp, "");
                    }
                }


                // A mode digit plus two quoted strings. Only the id and password (groups 2 and 3)
                // are shown; group 1 is not used.
                r = new Regex("\\+DTUCLOUD:(\\d),\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\"\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadTextBoxText(cloudId, m.Groups[2].Value.ToString());
                    LoadTextBoxText(cloudPassword, m.Groups[3].Value.ToString());
                }

                r = new Regex("\\+TCPMODBUS:(\\d)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadComboBoxSelectedIndex(tcpModbusEn, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 1);
                }
                r = new Regex("\\+KEEPSERVERLIVE:(\\d)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadComboBoxSelectedIndex(keepServerAlive, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 1);
                }



                // Second-server line for the dual-link page, handled like TCPCFG: the dotted
                // address goes to the resolved box and the quoted name to the target box.
                r = new Regex("\\+SECONDSERVERADDRESS:(\\d+),(\\d+),(\\d+).(\\d+).(\\d+).(\\d+),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 8)
                {
                    LoadTextBoxText(lDoublePort2, m.Groups[1].Value.ToString());
                    LoadTextBoxText(rDoublePort2, m.Groups[2].Value.ToString());
                    LoadTextBoxText(rDoubleAnalyseIp2, m.Groups[3].Value.ToString() + "." + m.Groups[4].Value.ToString() + "."
                                    + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString());
                    LoadTextBoxText(rDoubleTarget2, m.Groups[7].Value.ToString());
                }
                else
                {
                    // Without a quoted name, the dotted address becomes the second target and the
                    // resolved box is cleared.
                    r = new Regex("\\+SECONDSERVERADDRESS:(\\d+),(\\d+),(\\d+).(\\d+).(\\d+).(\\d+)\r\n");
                    m = r.Match(strComRecv);
                    if (m.Groups.Count == 7)
                    {
                        LoadTextBoxText(lDoublePort2, m.Groups[1].Value.ToString());
                        LoadTextBoxText(rDoublePort2, m.Groups[2].Value.ToString());

                        LoadTextBoxText(rDoubleTarget2, m.Groups[3].Value.ToString() + "." + m.Groups[4].Value.ToString() + "."
                                        + m.Groups[5].Value.ToString() + "." + m.Groups[6].Value.ToString());
                        LoadTextBoxText(rDoubleAnalyseIp2, "");
                    }
                }


                // This timing value and the three after it are shown as plain numbers, without
                // conversion.
                r = new Regex("\\+DSCTIME:(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadTextBoxText(dsctime, m.Groups[1].Value.ToString());
                }

                r = new Regex("\\+ACKTIME:(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadTextBoxText(acktime, m.Groups[1].Value.ToString());
                }

                r = new Regex("\\+PORTTIME:(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadTextBoxText(porttime, m.Groups[1].Value.ToString());
                }

                r = new Regex("\\+RESTTIME:(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadTextBoxText(resttime, m.Groups[1].Value.ToString());
                }

                // Three log-option digits, each used as the selected index of its combo.
                r = new Regex("\\+LOG:(\\d),(\\d),(\\d)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadComboBoxSelectedIndex(netState, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 1);
                    LoadComboBoxSelectedIndex(startState, System.Convert.ToInt32(m.Groups[2].Value.ToString()), 1);
                    LoadComboBoxSelectedIndex(restartLogState, System.Convert.ToInt32(m.Groups[3].Value.ToString()), 1);
                }
                // Same hex-pair form as the MAC address above, here for the multicast MAC.
                r = new Regex("\\+MULMAC:(([0-9A-Fa-f]{2})((-[0-9A-Fa-f]{2}){5}))\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 5)
                {
                    LoadTextBoxText(macMulCast, m.Groups[1].Value.ToString());
                }

                // The whole version string is shown. Then the digits after "_D20" are parsed into
                // eVersion, e.g. "V2.1_D20345" gives eVersion 345.
                r = new Regex("\\+CGMR:(.*)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    string versionText = m.Groups[1].Value.ToString();
                    LoadComboBoxText(version, versionText);   //版本号
                    r = new Regex("V(.*)_D20(\\d+)");
                    m = r.Match(versionText);
                    if (m.Groups.Count == 3)
                    {
                        eVersion = System.Convert.ToInt32(m.Groups[2].Value.ToString());
                    }
                }

                // The poll enable digit is stored for the end of the method; the poll interval is
                // shown right away.
                r = new Regex("\\+POLL:(\\d),(\\d+)\\r\\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 3)
                {
                    pollEnable = System.Convert.ToInt32(m.Groups[1].Value.ToString());
                    LoadComboBoxText(pollTime, m.Groups[2].Value.ToString());
                }
                // Each POLLSTRn line has an enable digit, a CRC digit and a quoted string.
                // MyConvert.StringToBool turns the digits into check-box states, and the string
                // fills strN. The sections for strings 2 to 10 repeat this, changing only the
                // number.
                r = new Regex("\\+POLLSTR1:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str1En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc1, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str1, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR2:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str2En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc2, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str2, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR3:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str3En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc3, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str3, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR4:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str4En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc4, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str4, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR5:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str5En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc5, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str5, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR6:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str6En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc6, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str6, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR7:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str7En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc7, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str7, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR8:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str8En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc8, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str8, m.Groups[3].Value.ToString());
                }
                r = new Regex("\\+POLLSTR9:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str9En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc9, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str9, m.Groups[3].Value.ToString());
                }
                // The POLLSTR1 pattern needs a colon right after the 1, so it does not pick up
                // this POLLSTR10 line.
                r = new Regex("\\+POLLSTR10:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r\n");
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadCheckBoxChecked(str10En, MyConvert.StringToBool(m.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc10, MyConvert.StringToBool(m.Groups[2].Value.ToString()));
                    LoadTextBoxText(str10, m.Groups[3].Value.ToString());
                }

                //HTTP数据格式，POST，是否返回HTTP头 
                r = new Regex("\\+HTTPCFG:(\\d),(\\d),(\\d)\r\n");
                // Three digits for link mode, request method and whether the HTTP head is
                // returned, each an index into its combo.
                m = r.Match(strComRecv);
                if (m.Groups.Count == 4)
                {
                    LoadComboBoxSelectedIndex(linkMode, System.Convert.ToInt32(m.Groups[1].Value.ToString()), 1);
                    LoadComboBoxSelectedIndex(method, System.Convert.ToInt32(m.Groups[2].Value.ToString()), 1);
                    LoadComboBoxSelectedIndex(isReturnHead, System.Convert.ToInt32(m.Groups[3].Value.ToString()), 1);
                }
                //HTTP请求的路径字段
                r = new Regex("\\+PATH:\\\"([^\r]*)\\\"\r\n");
                // The path is everything between the quotes up to the line's carriage return, so
                // the closing quote must be the last character on the line.
                m = r.Match(strComRecv);
                if (m.Groups.Count == 2)
                {
                    LoadTextBoxText(rHttpPath, m.Groups[1].Value.ToString());
                }

                //HTTP请求的HTTP头
                SerialPortWrite("AT+HTTPHEAD?", true);
                // The HTTP head is queried on its own. If OK does not arrive, this part is skipped
                // without setting strError.
                if (AtCmdIsOK("OK", waitTime))
                {
                    r = new Regex("\\+HTTPHEAD:(\\d+),");
                    m = r.Match(strComRecv);
                    if (m.Groups.Count == 2)
                    {
                        // The body is cut by the reported length, not by the closing quote, so it
                        // may contain quotes or line breaks. For +HTTPHEAD:5,"abcde", start is the
                        // first ," and the 5 characters after it give "abcde".
                        int actLen = System.Convert.ToInt32(m.Groups[1].Value.ToString());
                        int start = strComRecv.IndexOf(",\"");
                        // If ," is missing or the length is 0, httpHead is left unchanged.
                        if (start != -1 && actLen > 0)
                        {
                            LoadTextBoxText(httpHead, strComRecv.Substring(start + 2, actLen));
                        }
                    }
                }
                //心跳/注册包发送方式
                SerialPortWrite("AT+SENDID?", true);
                // Queries how heartbeat and registration packets are sent. The digit in group 1
                // becomes the selected index of netSplit.
                if (AtCmdIsOK("OK", waitTime))
                {
                    r = new Regex("\\+SENDID:(\\d)\r\n");
                    m = r.Match(strComRecv);
                    LoadComboBoxSelectedIndex(netSplit, System.Convert.ToInt32(m.Groups[1].Value.ToString()));
                }

                // Applied last, with values collected earlier. Each is still -1 if its POLL or
                // TCPCFG line was not matched.
                LoadComboBoxSelectedIndex(pollEn, pollEnable, 1);

                LoadComboBoxSelectedIndex(WorkMode, workMode, 8);//用于将 工作模式显示到界面
            }
            catch (Exception e)
            {
                // Any exception, such as Convert.ToInt32 rejecting a captured value, is appended
                // to strError, so the finally block prints it instead of letting it escape.
                strError += "操作异常：" + e.ToString();
            }
            finally
            {
                if (strError == "")
                {
                    Printf("\r\n获取当前参数成功\r\n", System.Drawing.Color.Lime);
                }
                else
                {
                    Printf(strError + "\r\n");
                    strError = "";
                }
                // Released last, so a new background action cannot start before this output is
                // written.
                isThreadAlive = false;
            }
        }

        //-------------------------------------------------------------------------------------------------
        //返回按钮
        //-------------------------------------------------------------------------------------------------
        private void chooseProduct_Click(object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke queues ChooseProductFunction on the thread that owns OPenPort, and
                // EndInvoke waits for it to finish before the handler returns.
                IAsyncResult ar = OPenPort.BeginInvoke(new SpecialDelegate(ChooseProductFunction));
                OPenPort.EndInvoke(ar);
            }
            catch (Exception err)
            {
                MessageBox.Show("\r\n ChooseProduct460" + err.Message.ToString());
            }
        }

        //-------------------------------------------------------------------------------------------------
        // 选择产品型号 LAN460 主功能函数
        //-------------------------------------------------------------------------------------------------
        private void ChooseProductFunction()
        {
            try
            {
                // The port is closed only if it is open. In every case the form is then put back
                // into the closed-port state and hidden.
                if (serialPort1.IsOpen)
                {
                    // Sets closing, then pumps Windows messages with Application.DoEvents until
                    // listening turns false, which keeps the UI responsive during the wait.
                    // closing is cleared after Close.
                    closing = true;
                    while (listening)
                        Application.DoEvents();
                    serialPort1.Close();
                    closing = false;
                }
                isSerialPortOpen = false;

                // Restores the closed-port icon and re-enables the port settings.
                LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                SerialSelecteEnabledChange(true);
                // Clears the background-action guard so actions are not blocked when the form is
                // shown again.
                isThreadAlive = false;

                // Hides rather than closes the form, so the instance and its fields are kept.
                this.Hide();
            }
            catch (Exception err)
            {
                MessageBox.Show("\r\nChooseProductFunction" + err.Message.ToString());
            }
        }

        //-------------------------------------------------------------------------------------------------
        // 打开用户指南：web，操作手册
        //-------------------------------------------------------------------------------------------------
        private void UserGuide_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the user guide link with the system's default handler. A failure is
                // printed to the log, not shown in a box.
                System.Diagnostics.Process.Start("http://www.jalnonex.example/download/GPRS/at/GPRS-DTU-350/GPRS-DTU-350_Datasheet.pdf");
            }
            catch (Exception err)
            {
                Printf("\r\n UserGuide_Click" + err.Message.ToString());
            }
        }

        //-------------------------------------------------------------------------------------------------
        // FAE
        //-------------------------------------------------------------------------------------------------
        private void FAE_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Shows a fixed support-contact message and changes no state.
                MessageBox.Show("请添加微信号：jalnonex0000 \r\n关注微信公众号：物联网 \r\n提供一对一技术支持！",
                                "提示信息",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
            catch (Exception err)
            {
                Printf("\r\n FAE_Click" + err.Message.ToString());
            }
        }

        //-------------------------------------------------------------------------------------------------
        // 刷新端口
        //-------------------------------------------------------------------------------------------------
        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            // Rebuilds the list from the ports present now.
            comboBox_comport.Items.Clear();

            foreach (string s in SerialPort.GetPortNames())
            {
                comboBox_comport.Items.Add(s);
                // Because this is set inside the loop, the first port stays selected once any port
                // is added. With no ports, nothing is selected.
                comboBox_comport.SelectedIndex = 0;
            }
        }

        //-------------------------------------------------------------------------------------------------
        // 串口参数 使能改善
        //-------------------------------------------------------------------------------------------------
        private void SerialSelecteEnabledChange(bool State)
        {
            // All port settings and the refresh button are enabled or disabled together: false
            // while the port is open, true when it is closed.
            comboBox_comport.Enabled = State;
            comboBox_combaud.Enabled = State;
            comboBox_comdata.Enabled = State;
            comboBox_comparity.Enabled = State;
            comboBox_comstop.Enabled = State;

            RefreshPortButton.Enabled = State;
        }

        //---------------------------------------------------------------------------
        // 串口操作。打开串口 主功能函数
        //---------------------------------------------------------------------------
        private void OpenSerialPort()
        {
            // Toggles the port. If isSerialPortOpen is false, it configures serialPort1 from the
            // combo boxes and opens it; otherwise it closes it. Opening also sets waitTime and
            // mustHaveDataTime, the reply timeouts used by the AT reads.
            try
            {
                // Hides the port panel when the port is about to be opened.
                if (panelComportVisible && !isSerialPortOpen)
                {
                    panel_comport.Visible = false;
                    panelComportVisible = false;
                }
                if (!isSerialPortOpen)
                {
                    // If the port object is still open although the flag says closed, it is first
                    // closed with the same listening wait, so the new settings can be applied.
                    if (serialPort1.IsOpen)
                    {
                        closing = true;
                        while (listening)
                            Application.DoEvents();
                        serialPort1.Close();
                        closing = false;
                    }

                    // Throws if no port is selected; the catch below then resets the UI.
                    serialPort1.PortName = comboBox_comport.SelectedItem.ToString();

                    int baudRate = System.Convert.ToInt32(comboBox_combaud.SelectedItem);
                    serialPort1.BaudRate = baudRate;
                    // This first chain gives per-baud waits, but for 9600, 4800, 2400 and 1200 the
                    // chain below overwrites them.
                    if (baudRate == 9600)
                    {
                        waitTime = 1500;
                    }
                    else if (baudRate == 4800)
                    {
                        waitTime = 2000;
                    }
                    else if (baudRate == 2400)
                    {
                        waitTime = 5000;
                    }
                    else if (baudRate == 1200)
                    {
                        waitTime = 10000;
                    }

                    // Slower rates get longer timeouts. For 4800, the first chain sets waitTime to
                    // 2000, then this one sets mustHaveDataTime 2500 and waitTime 8000. Rates
                    // above 9600 use the 9600 values; any other rate below 9600 keeps whatever the
                    // fields already held.
                    if (baudRate >= 9600)
                    {
                        mustHaveDataTime = 500;
                        waitTime = 5000;
                    }
                    else if (baudRate == 4800)
                    {
                        mustHaveDataTime = 2500;
                        waitTime = 8000;
                    }
                    else if (baudRate == 2400)
                    {
                        mustHaveDataTime = 2500;
                        waitTime = 13000;
                    }
                    else if (baudRate == 1200)
                    {
                        mustHaveDataTime = 3000;
                        waitTime = 20000;
                    }

                    // Parity index 0, 1 or 2 maps to None, Odd or Even. Any other index leaves the
                    // previous parity in place.
                    if (comboBox_comparity.SelectedIndex == 0)
                    {
                        serialPort1.Parity = Parity.None;
                    }
                    else if (comboBox_comparity.SelectedIndex == 1)
                    {
                        serialPort1.Parity = Parity.Odd;
                    }
                    else if (comboBox_comparity.SelectedIndex == 2)
                    {
                        serialPort1.Parity = Parity.Even;
                    }

                    serialPort1.DataBits = System.Convert.ToInt32(comboBox_comdata.SelectedItem);

                    // Stop-bit index 0 maps to One and 1 to Two. Any other index leaves the
                    // previous setting.
                    if (comboBox_comstop.SelectedIndex == 0)
                    {
                        serialPort1.StopBits = StopBits.One;
                    }
                    else if (comboBox_comstop.SelectedIndex == 1)
                    {
                        serialPort1.StopBits = StopBits.Two;
                    }

                    // Open can throw, for example when the port is in use, so isSerialPortOpen is
                    // set only after it succeeds.
                    serialPort1.Open();
                    isSerialPortOpen = true;

                    // Locks the settings while the port is open.
                    SerialSelecteEnabledChange(false);

                    LoadButtonImage(OPenPort, Properties.Resources.图标_39);
                }
                else
                {
                    // Close path. The flag and icon are reset whether or not the port object was
                    // still open.
                    if (serialPort1.IsOpen)
                    {
                        closing = true;
                        while (listening)
                            Application.DoEvents();
                        serialPort1.Close();
                        closing = false;
                        isSerialPortOpen = false;
                        LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                    }
                    else
                    {
                        isSerialPortOpen = false;
                        LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                    }

                    SerialSelecteEnabledChange(true);
                }
            }
            catch (Exception e)
            {
                // Any failure puts the form back into the closed state, then shows an error box.
                isSerialPortOpen = false;
                LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                SerialSelecteEnabledChange(true);

                MessageBox.Show(e.Message, "error: 打开串口失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //---------------------------------------------------------------------------
        // 打开串口
        //---------------------------------------------------------------------------
        private void OPenPort_Click(object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke queues OpenSerialPort on the control's thread and returns without
                // waiting. Errors inside OpenSerialPort are handled there, so this catch only sees
                // failures to queue the call.
                OPenPort.BeginInvoke(new SpecialDelegate(OpenSerialPort));
            }
            catch (Exception err)
            {
                isSerialPortOpen = false;
                LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                SerialSelecteEnabledChange(true);

                Printf("\r\n OPenPort_Click" + err.Message.ToString());
            }
        }

        //---------------------------------------------------------------------------
        //设备重启
        //---------------------------------------------------------------------------

        private void Restart_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one background action runs at a time, and a closed port also makes the
                // click do nothing.
                if (isThreadAlive)
                {
                    return;
                }
                if (!isSerialPortOpen)
                {
                    return;
                }
                // Set before the thread starts so a fast second click is ignored. RestartSyastem
                // clears it in its finally.
                isThreadAlive = true;
                myThread = new System.Threading.Thread(RestartSyastem);
                myThread.Start();
            }
            catch (Exception exp)
            {
                Printf(exp.ToString() + "\r\n");
            }
        }

        //---------------------------------------------------------------------------
        //重启系统
        //---------------------------------------------------------------------------
        private void RestartSyastem()
        {
            try
            {
                // Enters AT mode, sends the restart command and prints success if OK arrives
                // within a fixed 1500 ms. There is no catch, so the finally only resets the guard
                // and prints any error.
                strError = "";
                if (!GoIntoAtMode())
                {
                    strError += "\r\n进入配置状态失败\r\n";
                    return;
                }
                SerialPortWrite("AT+CFUN=1,1", true);
                // A missing OK sets no error, so nothing is printed in that case.
                if (AtCmdIsOK("OK", 1500))
                {
                    Printf("\r\n设备重启 成功\r\n", System.Drawing.Color.Lime);
                }
            }
            finally
            {
                isThreadAlive = false;
                if (strError != "")
                {
                    Printf(strError + "\r\n");
                    strError = "";
                }
            }
        }

        //---------------------------------------------------------------------------
        //恢复出厂设置
        //---------------------------------------------------------------------------
        private void Reset_Fac_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike restart, the port state is not checked here; FactoryFunction does that
                // check.
                if (isThreadAlive)
                    return;

                isThreadAlive = true;
                myThread = new System.Threading.Thread(FactoryFunction);
                myThread.Start();
            }
            catch (Exception exp)
            {
                Printf(exp.ToString() + "\r\n");
            }
        }

        //---------------------------------------------------------------------------
        //恢复出厂设置
        //---------------------------------------------------------------------------
        private void FactoryFunction()
        {
            // First sends AT&F as is. If no OK arrives within 1500 ms, it enters configuration
            // state with GointoAT and sends it again. The finally prints success whenever strError
            // is still empty, including after a successful retry.
            try
            {
                if (!isSerialPortOpen)
                {
                    // Reported by the finally block like every other error here.
                    strError = "未打开串口\r\n";
                    return;
                }
                SerialPortWrite("AT&F", true);
                if (AtCmdIsOK("OK", 1500))
                {
                    // Success here is followed by a second success line from the finally block,
                    // because strError stays empty.
                    Printf("\r\n恢复出厂设置 成功\r\n");
                }
                else
                {
                    if (GointoAT())
                    {
                        SerialPortWrite("AT&F", true);
                        // The empty branch means a successful retry is reported only by the
                        // finally block.
                        if (AtCmdIsOK("OK", 1500))
                        {
                        }
                        else
                        {
                            strError = "\r\n恢复出厂设置 失败\r\n";
                        }
                    }
                    else
                    {
                        strError = "\r\n未能进入配置状态请检查串口信息 重启出现AT Ready后在进行操作\r\n\r\n恢复出厂设置 失败\r\n";
                    }
                }
            }
            finally
            {
                isThreadAlive = false;
                if (strError == "")
                {
                    Printf("\r\n恢复出厂设置成功 \r\n", System.Drawing.Color.Lime);
                }
                else
                {
                    Printf(strError + "\r\n");
                    strError = "";
                }
            }
        }
    }
}
