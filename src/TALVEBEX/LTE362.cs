/*
 * Fills the form's controls from device replies to AT queries: custom polling, polling strings,
 * per-channel HTTP settings, serial port 2 and GPS. Most readers parse text already held in the
 * shared field strComRecv, pulling fields out with regular expressions and pushing them into
 * controls through the LoadXxx helpers, and add messages to the shared strError.
 * ReadGPSInformation sends its own queries with SerialPortWrite and parses only after AtCmdIsOK
 * reports OK. ALYExternalParmeterLoad copies the MQTT address and port boxes into the indexed ALY
 * box arrays on the UI thread.
 */
using MyConvertSpace;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TALVEBEX
{
    public partial class LTE362 : NormalFromClass
    {
        #region 自定义轮询
        /// <summary>
        /// Reads the reply to the polling query from strComRecv and sets the polling mode, interval
        /// and string-format controls; any exception from parsing or the helpers is caught and
        /// printed.
        /// </summary>
        private void ReadPollParameter()
        {
            try
            {
                // Removing spaces lets "+POLL: 1, 30" match the compact pattern, and because the
                // result is written back, later parsers on the same buffer see the stripped text
                // too.
                strComRecv = strComRecv.Replace(" ", "");

                Regex reg;
                Match mc;

                // Expects a single-digit mode, a multi-digit interval and a single-digit flag,
                // ending in a carriage return; for example "+POLL:1,30,0\r" gives mode 1, interval
                // "30" and flag "0".
                reg = new Regex("\\+POLL:(\\d),(\\d+),(\\d)\\r");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 4)
                {
                    // Both the mode combo box and jsonPollEn are driven by the first field, so
                    // they receive the same index.
                    LoadComboBoxSelectedIndex(PollMode, Convert.ToInt32(mc.Groups[1].ToString()));
                    LoadComboBoxSelectedIndex(jsonPollEn, Convert.ToInt32(mc.Groups[1].ToString()));
                    // The interval is copied as text, so a value such as "030" keeps its leading
                    // zero.
                    LoadTextBoxText(PollingTime, mc.Groups[2].ToString());
                    LoadCheckBoxChecked(PollStrFormat, MyConvert.StringToBool(mc.Groups[3].ToString()));
                }
                else { strError += "\r\n 读取 自定义轮询参数  错误\r\n"; }
            }
            catch (Exception r) { Printf("\r\n ReadPollParameter " + r.Message.ToString()); }
        }

        /// <summary>
        /// Parses ten numbered polling-string replies, POLLSTR1 to POLLSTR10, from strComRecv, each
        /// into its own CrcEnN, crcN and strN controls; each block is independent, so one slot's
        /// result does not affect the others.
        /// </summary>
        private void Read_AT_POLLSTR_Parmeter()
        {
            strComRecv = strComRecv.Replace(" ", "");

            Regex reg;
            Match mc;
            // Two single-digit flags, then a double-quoted string that may be empty but cannot
            // contain a quote, followed immediately by a carriage return; for example
            // "+POLLSTR1:1,0,\"ABC\"\r" yields "1", "0" and ABC.
            reg = new Regex("\\+POLLSTR1:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {
               

                // The first flag goes to CrcEn1 and the second to crc1, both converted from "0" or
                // "1" text by MyConvert.StringToBool; the captured text goes to str1 without its
                // quotes.
                LoadCheckBoxChecked(CrcEn1, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc1, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str1, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串1   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR2:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn2, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc2, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str2, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串2   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR3:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn3, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc3, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str3, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串3   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR4:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn4, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc4, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str4, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串4   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR5:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn5, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc5, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str5, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串5   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR6:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn6, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc6, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str6, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串6   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR7:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn7, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc7, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str7, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串7   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR8:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn8, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc8, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str8, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串8   错误\r\n";
            }

            reg = new Regex("\\+POLLSTR9:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn9, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc9, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str9, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串9   错误\r\n";
            }
            
            // The number in the pattern is matched literally, and "POLLSTR1:" cannot match a
            // "POLLSTR10:" line because the 1 must be followed by a colon.
            reg = new Regex("\\+POLLSTR10:(\\d),(\\d),\\\"([^\\\"]*)\\\"\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {


                LoadCheckBoxChecked(CrcEn10, MyConvert.StringToBool(mc.Groups[1].Value.ToString()));
                LoadCheckBoxChecked(crc10, MyConvert.StringToBool(mc.Groups[2].Value.ToString()));
                LoadTextBoxText(str10, mc.Groups[3].Value.ToString());
            }
            else
            {
                strError += "\r\n 读取 自定义轮询字串10   错误\r\n";
            } 
        }
        #endregion
        #region 读取AT+HTTPEN? 指令参数

        /// <summary>
        /// Reads the HTTP settings for channels 1 to 4 from strComRecv: three mode fields per
        /// channel from HTTPEN lines, then the URL and header text from HTTPURL and HTTPHEAD lines.
        /// This method has no try/catch, so a conversion exception reaches the caller.
        /// </summary>
        private void Read_AT_HTTP_Parmeter()
        {
            strComRecv = strComRecv.Replace(" ", "");

            Regex reg;
            Match mc;

            // The channel number is fixed in the pattern, so each regex selects only that
            // channel's line; "+HTTPEN:1,0,1,0\r" gives 0, 1 and 0 for the mode, header mode and
            // reconnect combo boxes.
            reg = new Regex("\\+HTTPEN:1,(\\d),(\\d),(\\d)\\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {
                // The trailing 1 is passed unchanged to LoadComboBoxSelectedIndex for all three
                // HTTPEN combo boxes of every channel.
                LoadComboBoxSelectedIndex(HTTPMode1, Convert.ToInt32(mc.Groups[1].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPHeadMode1, Convert.ToInt32(mc.Groups[2].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPReconnectMode1, Convert.ToInt32(mc.Groups[3].ToString()), 1);
            }
            else
            {
                strError += "\r\n 读取 通道1 HTTP参数   错误\r\n";
            }

            reg = new Regex("\\+HTTPEN:2,(\\d),(\\d),(\\d)\\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {
                LoadComboBoxSelectedIndex(HTTPMode2, Convert.ToInt32(mc.Groups[1].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPHeadMode2, Convert.ToInt32(mc.Groups[2].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPReconnectMode2, Convert.ToInt32(mc.Groups[3].ToString()), 1);
            }
            else
            {
                strError += "\r\n 读取 通道2 HTTP参数   错误\r\n";
            }

            reg = new Regex("\\+HTTPEN:3,(\\d),(\\d),(\\d)\\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {
                LoadComboBoxSelectedIndex(HTTPMode3, Convert.ToInt32(mc.Groups[1].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPHeadMode3, Convert.ToInt32(mc.Groups[2].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPReconnectMode3, Convert.ToInt32(mc.Groups[3].ToString()), 1);
            }
            else
            {
                strError += "\r\n 读取 通道3 HTTP参数   错误\r\n";
            }

            reg = new Regex("\\+HTTPEN:4,(\\d),(\\d),(\\d)\\r");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 4)
            {
                LoadComboBoxSelectedIndex(HTTPMode4, Convert.ToInt32(mc.Groups[1].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPHeadMode4, Convert.ToInt32(mc.Groups[2].ToString()), 1);
                LoadComboBoxSelectedIndex(HTTPReconnectMode4, Convert.ToInt32(mc.Groups[3].ToString()), 1);
            }
            else
            {
                strError += "\r\n 读取 通道4 HTTP参数   错误\r\n";
            }


            // URL replies carry a length before the content, so they are read in two passes: the
            // first finds the declared length, and the second captures exactly that many
            // characters.
            reg = new Regex("\\+HTTPURL:1,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                // The declared length is inserted as the quantifier of the second pattern, so it
                // must be a plain decimal number, which the \d+ capture guarantees.
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                // [\s\S] matches any character, including commas and line breaks, so content of
                // the stated length is taken whole; with "+HTTPURL:1,5,a,b,c" the length is 5 and
                // the capture is "a,b,c".
                reg = new Regex("\\+HTTPURL:1,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    // Group 2 holds the content alone; group 1 repeats the length and is not used
                    // again.
                    LoadTextBoxText(HTTPURL1, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道1 URL内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道1 URL   错误\r\n";
            }

            reg = new Regex("\\+HTTPURL:2,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                reg = new Regex("\\+HTTPURL:2,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPURL2, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道2 URL内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道2 URL   错误\r\n";
            }
            reg = new Regex("\\+HTTPURL:3,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                reg = new Regex("\\+HTTPURL:3,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPURL3, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道3 URL内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道3 URL   错误\r\n";
            }
            reg = new Regex("\\+HTTPURL:4,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                reg = new Regex("\\+HTTPURL:4,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPURL4, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道4 URL内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道4 URL   错误\r\n";
            }




            // Header text uses the same length-prefixed, two-pass reading as the URLs, because
            // header content can contain commas or line breaks that a delimiter-based pattern
            // would split.
            reg = new Regex("\\+HTTPHEAD:1,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                // The captured content goes into HTTPHeadInformation1 as is, so multi-line header
                // text keeps its line breaks.
                reg = new Regex("\\+HTTPHEAD:1,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPHeadInformation1, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道1 HTTPHEAD内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道1 HTTPHEAD内容   错误\r\n";
            }

            reg = new Regex("\\+HTTPHEAD:2,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                reg = new Regex("\\+HTTPHEAD:2,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPHeadInformation2, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道2 HTTPHEAD内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道2 HTTPHEAD内容   错误\r\n";
            }
            reg = new Regex("\\+HTTPHEAD:3,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                reg = new Regex("\\+HTTPHEAD:3,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPHeadInformation3, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道3 HTTPHEAD内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道3 HTTPHEAD内容   错误\r\n";
            }
            reg = new Regex("\\+HTTPHEAD:4,(\\d+),");
            mc = reg.Match(strComRecv);
            if (mc.Groups.Count == 2)
            {
                Int32 Lengthtemp = Convert.ToInt32(mc.Groups[1].ToString());
                reg = new Regex("\\+HTTPHEAD:4,(\\d+),([\\s\\S]{" + Lengthtemp.ToString() + "})");
                mc = reg.Match(strComRecv);
                if (mc.Groups.Count == 3)
                {
                    LoadTextBoxText(HTTPHeadInformation4, mc.Groups[2].Value.ToString());
                }
                else
                {
                    strError += "\r\n 读取 通道4 HTTPHEAD内容   错误\r\n";
                }
            }
            else
            {
                strError += "\r\n 读取 通道4 HTTPHEAD内容   错误\r\n";
            }
        }
        #endregion

        #region  阿里云参数
        /// <summary>
        /// Copies the four MQTT address and port pairs into the ALY server arrays at indices 0 to
        /// 3, one call per channel.
        /// </summary>
        private void ALYExternalParmeterLoad()
        {
            try
            {
                // BeginInvoke queues ReLoadALYExternalParmeter onto the thread that owns MqttIP1_1
                // and returns without waiting; the MqttIP1 and MqttPort1 texts are read now and
                // passed as arguments, so later edits to those boxes do not reach the queued call.
                MqttIP1_1.BeginInvoke(new DelegateChangeIntStringString(ReLoadALYExternalParmeter), new object[] { 0, MqttIP1.Text, MqttPort1.Text });
                MqttIP2_1.BeginInvoke(new DelegateChangeIntStringString(ReLoadALYExternalParmeter), new object[] { 1, MqttIP2.Text, MqttPort2.Text });
                MqttIP3_1.BeginInvoke(new DelegateChangeIntStringString(ReLoadALYExternalParmeter), new object[] { 2, MqttIP3.Text, MqttPort3.Text });
                MqttIP4_1.BeginInvoke(new DelegateChangeIntStringString(ReLoadALYExternalParmeter), new object[] { 3, MqttIP4.Text, MqttPort4.Text });
            }
            catch (Exception e)
            {
                Printf("\r\n ALYExternalParmeterLoad" + e.Message.ToString());
            }
        }
        /// <summary>
        /// Index selects the entry in the three parallel arrays ALYServerIPBox, ALYServerPortBox
        /// and ALYServerModeBox; only 0 to 3 are passed here, so each array needs at least four
        /// entries.
        /// </summary>
        private void ReLoadALYExternalParmeter(int Index,string IP, string Prot)
        {
            ALYServerIPBox[Index].Text = IP;
            ALYServerPortBox[Index].Text = Prot;
            if (IP == "")
            {
                ALYServerModeBox[Index].SelectedIndex = 0;
            }
            else
            {
                ALYServerModeBox[Index].SelectedIndex = 1;
            }
        }
        #endregion

        #region  读取GPS信息
        /// <summary>
        /// Timeout passed to both AtCmdIsOK waits; as a static field its value is shared by every
        /// instance of the form.
        /// </summary>
        static Int32 waitTime;
        /// <summary>
        /// Queries serial port 2 and then the GPS settings, one after the other, and fills their
        /// controls; a failed wait for the first query adds a message but still lets the GPS query
        /// run.
        /// </summary>
        private void ReadGPSInformation()
        {
            try
            {
                // The query is sent first, and strComRecv is parsed only after AtCmdIsOK confirms
                // an OK within waitTime.
                SerialPortWrite("AT+UART2CFG?", true);

                // When no OK arrives, nothing from this reply is parsed and the serial port 2
                // controls keep their previous values.
                if (AtCmdIsOK("OK", waitTime) == false) { strError += "\r\n 读取 串口2   错误\r\n"; }
                else
                {
                    Regex reg;
                    Match mc;
                    // +UART2CFG:0,9600,8,1,0
                    string recv = strComRecv.Replace(" ", "");
                    // Parses a copy with spaces removed, so strComRecv itself is not changed here;
                    // the fields are work mode, baud rate, data length, stop bits and parity.
                    reg = new Regex("\\+UART2CFG:(\\d),(\\d+),(\\d),(\\d),(\\d)");
                    mc = reg.Match(recv);
                    if (mc.Groups.Count == 6)
                    {
                        LoadComboBoxSelectedIndex(SerialPort2WorkMode, Convert.ToInt32(mc.Groups[1].Value), 3);
                        // The baud rate is shown as combo box text rather than an index, so a rate
                        // such as 9600 appears even if it is not in the list.
                        LoadComboBoxText(SerialPort2BaudRate, mc.Groups[2].Value);
                        LoadComboBoxSelectedIndex(SerialProt2DataLen, Convert.ToInt32(mc.Groups[3].Value), 1);
                        LoadComboBoxSelectedIndex(SerialPort2Stopbit, Convert.ToInt32(mc.Groups[4].Value), 1);
                        LoadComboBoxSelectedIndex(SerialPort2Parity, Convert.ToInt32(mc.Groups[5].Value), 1);
                    }
                    else
                    {
                        strError += "\r\n 读取 串口2   错误\r\n";
                    }
                }

                // Sent only after the serial port 2 reply has been handled, so the two replies are
                // read one after the other.
                SerialPortWrite("AT+GPSCFG?", true);
                if (AtCmdIsOK("OK", waitTime) == false) { strError += "\r\n 读取 GPS参数   错误\r\n"; }
                else
                {
                    Regex reg;
                    Match mc;

                    // +GPSCFG:6, 10,120,0
                    reg = new Regex("\\+GPSCFG:(\\d+),(\\d+),(\\d+),(\\d)");
                    // With the sample reply, removing spaces turns "6, 10" into "6,10" so the
                    // pattern matches; the last field allows only one digit.
                    string recv = strComRecv.Replace(" ", "");
                    mc = reg.Match(recv);
                    if (mc.Groups.Count == 5)
                    {
                        // The first field is a bit mask in which bits 0 to 5 each drive one check
                        // box, GPS0 to GPS5.
                        Int32 sentenceMask = Convert.ToInt32(mc.Groups[1].Value);
                        // Each AND gives 0 or the bit's own value; for a mask of 6 (binary 110),
                        // GPS0 gets 0, GPS1 gets 2 and GPS2 gets 4, and GPS3 to GPS5 get 0.
                        LoadCheckBoxChecked(GPS0,MyConvert.IntToBool(sentenceMask & (1)));
                        LoadCheckBoxChecked(GPS1, MyConvert.IntToBool(sentenceMask & (2)));
                        LoadCheckBoxChecked(GPS2, MyConvert.IntToBool(sentenceMask & (4)));
                        LoadCheckBoxChecked(GPS3, MyConvert.IntToBool(sentenceMask & (8)));
                        LoadCheckBoxChecked(GPS4, MyConvert.IntToBool(sentenceMask & (16)));
                        LoadCheckBoxChecked(GPS5, MyConvert.IntToBool(sentenceMask & (32)));

                        // The second field goes to GPS7 and the third to GPS6; with the sample
                        // reply GPS7 shows "10" and GPS6 shows "120".
                        LoadComboBoxText(GPS7, mc.Groups[2].Value);
                        LoadComboBoxText(GPS6, mc.Groups[3].Value);
                        // The fourth field is loaded as an index, with 6 passed as the helper's
                        // third argument; the sample reply gives index 0.
                        LoadComboBoxSelectedIndex(GPS8, Convert.ToInt32(mc.Groups[4].Value), 6);
                    }
                    else
                    {
                        strError += "\r\n 读取 GPS参数   错误\r\n";
                    }
                }
            }
            catch (Exception r) { Printf("\r\n ReadGPSInformation" + r.Message.ToString()); }
        }

        #endregion
    }

}
