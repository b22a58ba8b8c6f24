/*
 * Loads device settings into the form's controls by parsing AT command replies. AskDtuStatus and
 * AskVersion send their own command through SerialPortWrite and read strComRecv only after
 * AtCmdIsOK returns true. The other readers send nothing and parse whatever strComRecv already
 * holds, so the caller must have stored the matching reply there first. Each reader removes spaces
 * from the reply, matches one or more "+NAME:..." lines with a Regex, and pushes the captured
 * fields into checkboxes, text boxes and combo boxes through the Load helpers. Lines that are
 * missing or malformed either add a message to strError or make the reader return false.
 */
using System;

using System.IO.Ports;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MyConvertSpace;

namespace TALVEBEX
{
    public partial class LTE395 : NormalFromClass
    {
        #region   读取参数

        /// <summary>
        /// Sends AT+AUTOSTATUS? and parses the reply only when AtCmdIsOK("OK", 2000) returns true.
        /// It returns true whenever no exception escapes, including when the reply was absent or
        /// did not match; those cases only add a line to strError. It returns false only from the
        /// catch block, after Printf has logged the exception message.
        /// </summary>
        bool AskDtuStatus()
        {
            try
            {
                SerialPortWrite("AT+AUTOSTATUS?", true);
                if (AtCmdIsOK("OK", 2000))

                {
                    // Each (\d) captures exactly one character. For example, "+AUTOSTATUS:1,10"
                    // still matches, with group 2 = "1" and the trailing "0" ignored.
                    var RegexObj = new Regex(@"\+AUTOSTATUS:(\d),(\d)");
                    //先对接受数据进行处理，否则正则表达式无法解析；

                    var strSimpleRecv = strComRecv.Replace(" ", "");

                    // Worked example: the reply "+AUTOSTATUS: 1, 0\r\nOK" becomes
                    // "+AUTOSTATUS:1,0\r\nOK" after the Replace. Match then returns groups "1" and
                    // "0".
                    var MatchResult = RegexObj.Match(strSimpleRecv);
                    // Groups.Count includes group 0, the whole match, so 3 means the two captured
                    // digits are present.
                    if (MatchResult.Success && MatchResult.Groups.Count == 3)
                    {
                        // The first digit drives NetStatus and the second drives EquipStatus.
                        // Swapping the group indexes would swap the two checkboxes.
                        LoadCheckBoxChecked(NetStatus, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                        LoadCheckBoxChecked(EquipStatus, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    }
                    else
                    {
                        // The message is appended rather than assigned, so failures from several
                        // readers build up in strError in the order the readers are called.
                        this.strError += "\r\n 读取 设备状态 错误\r\n";
                    }
                }
                else
                {
                    this.strError += "\r\n 读取 设备状态 错误\r\n";
                }
                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskDtuStatus" + ex.Message.ToString()); return false; }

        }
        /// <summary>
        /// Sends AT+CGMR\r\n and, if AtCmdIsOK("OK", 1500) returns true, copies the text from the
        /// first "TAS" up to the next carriage return into Version.Text. It returns false when
        /// there is no OK, no "TAS", or no "\r" after it, and leaves Version.Text unchanged in all
        /// three cases.
        /// </summary>
        bool AskVersion()
        {
            int start = 0, end = 0;
            SerialPortWrite("AT+CGMR\r\n", true);
            if (AtCmdIsOK("OK", 1500))
            {
                start = strComRecv.IndexOf("TAS");
                if (start < 0) return false;
                // The search for "\r" starts at start, not at 0. An earlier carriage return, such
                // as one after an echoed command, therefore cannot end the slice before it begins.
                end = strComRecv.IndexOf("\r", start);
                if (end < 0) return false;

                // Worked example: with strComRecv = "AT+CGMR\r\r\nTASabc\r\nOK", start points at
                // the "T" of "TASabc" and end points at the "\r" right after it. Substring(start,
                // end - start) then yields "TASabc", with no line ending included.
                Version.Text = strComRecv.Substring(start, end - start);
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Parses a "+TCPMODBUS:a,b,c,d" line already present in strComRecv into four checkboxes.
        /// Unlike the channel readers, a failed match writes nothing to strError and only returns
        /// false.
        /// </summary>
        bool AskTCPModbus()
        {
            try
            {
                var RegexObj = new Regex(@"\+TCPMODBUS:(\d),(\d),(\d),(\d)");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                // A count of 5 means the whole match plus the four single-digit flags.
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {
                    // The flags map in reply order: the first to TCPModbus1 through the fourth to
                    // TCPModbus4.
                    LoadCheckBoxChecked(TCPModbus1, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(TCPModbus2, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadCheckBoxChecked(TCPModbus3, MyConvert.StringToBool(MatchResult.Groups[3].Value.ToString()));
                    LoadCheckBoxChecked(TCPModbus4, MyConvert.StringToBool(MatchResult.Groups[4].Value.ToString()));

                    return true;
                }
                else
                {


                    return false;
                }


            }
            catch (Exception ex)
            { Printf("\r\n AskTCPModbus" + ex.Message.ToString()); return false; }

        }


        /// <summary>
        /// Parses a "+UARTCFG:baud,data,parity,stop" line from strComRecv. The baud combo is set by
        /// text, and the other three combos are set by index through LoadComboBoxSelectedIndex.
        /// </summary>
        bool AskUartcfg()
        {
            try
            {
                // The baud field is (\d+), so multi-digit rates such as 115200 are captured whole.
                // The other three fields are single digits.
                var RegexObj = new Regex(@"\+UARTCFG:(\d+),(\d),(\d),(\d)");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {
                    //+UARTCFG:115200,8,0,1
                    LoadComboBoxText(comboBox_baud, MatchResult.Groups[1].Value.ToString());
                    // Convert.ToInt32 receives a single matched digit here, so it always parses.
                    // For the sample "+UARTCFG:115200,8,0,1", data length gets 8 with extra
                    // argument 1, parity gets 0 with 3, and stop bits get 1 with 1.
                    LoadComboBoxSelectedIndex(comboBox_data_len, Convert.ToInt32(MatchResult.Groups[2].Value.ToString()), 1);
                    LoadComboBoxSelectedIndex(comboBox_parity, Convert.ToInt32(MatchResult.Groups[3].Value.ToString()), 3);
                    LoadComboBoxSelectedIndex(comboBox_stop_bit, Convert.ToInt32(MatchResult.Groups[4].Value.ToString()), 1);

                    return true;
                }
                else
                {
                    return false;
                }




            }
            catch (Exception ex)
            { Printf("\r\n AskUartcfg" + ex.Message.ToString()); return false; }

        }

        /// <summary>
        /// Parses a "+POLL:enable,time,format" line from strComRecv into one text box and two
        /// checkboxes. It returns false when the line is missing and writes nothing to strError.
        /// </summary>
        bool AskPollTime()
        {
            try
            {
                // The middle group is ([^,]+), so it takes any text up to the next comma, not only
                // digits. That text is copied to PollingTime as it stands.
                var RegexObj = new Regex(@"\+POLL:(\d),([^,]+),(\d)");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    // Only an exact "0" clears the checkbox; any other digit checks it. This
                    // differs from the MyConvert.StringToBool calls used elsewhere in the file.
                    LoadCheckBoxChecked(ModbusEnable_bit, MatchResult.Groups[1].Value.ToString() == "0" ? false : true);


                    // Worked example: "+POLL:1,500,0" checks ModbusEnable_bit, puts "500" into
                    // PollingTime and clears StrFormat.
                    LoadTextBoxText(PollingTime, MatchResult.Groups[2].Value.ToString());

                    LoadCheckBoxChecked(StrFormat, MatchResult.Groups[3].Value.ToString() == "0" ? false : true);


                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            { Printf("\r\n AskPollTime" + ex.Message.ToString()); return false; }

        }

        /// <summary>
        /// Parses a "+WORKMODE:n" line from strComRecv into the MessageTransprant checkbox. It has
        /// no try/catch of its own and returns false when the line is absent.
        /// </summary>
        bool AskWorkMode()
        {
            var RegexObj = new Regex(@"\+WORKMODE:(\d)");
            //先对接受数据进行处理，否则正则表达式无法解析；

            var strSimpleRecv = strComRecv.Replace(" ", "");

            var MatchResult = RegexObj.Match(strSimpleRecv);
            // A count of 2 means the whole match plus the single mode digit.
            if (MatchResult.Success && MatchResult.Groups.Count == 2)
            {

                LoadCheckBoxChecked(MessageTransprant, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));

                return true;
            }
            else
            {
                return false;
            }



        }


        /// <summary>
        /// Loads ten custom poll slots, each from its own "+POLLSTR:n,flag,flag,"text"" line in
        /// strComRecv. The slots are matched independently, so a missing slot adds its own strError
        /// line while the other slots still load. The method returns true unless an exception is
        /// thrown.
        /// </summary>
        bool AskPollStr()
        {
            try
            {
                Regex RegexObj;
                // In the C# string, \\\" becomes \" in the pattern, which is a literal double
                // quote. ([^"]*) takes the quoted text and may be empty. The comma after the slot
                // number stops "+POLLSTR:1," from matching the "+POLLSTR:10," line.
                RegexObj = new Regex("\\+POLLSTR:1,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                // Spaces were removed from the whole reply, including those inside the quoted
                // text, so str1 through str10 receive the poll strings without spaces.
                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    // The first digit drives the CrcEn checkbox and the second drives the crc
                    // checkbox for the same slot; the quoted text goes to the matching str box.
                    LoadCheckBoxChecked(CrcEn1, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc1, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str1, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串1 读取错误\r\n";
                }
                // strSimpleRecv is built once and searched again for each slot. Only RegexObj and
                // MatchResult are replaced between slots.
                RegexObj = new Regex("\\+POLLSTR:2,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn2, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc2, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str2, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串2 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:3,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn3, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc3, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str3, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串3 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:4,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn4, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc4, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str4, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串4 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:5,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn5, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc5, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str5, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串5 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:6,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn6, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc6, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str6, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串6 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:7,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn7, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc7, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str7, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串7 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:8,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn8, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc8, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str8, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串8 读取错误\r\n";
                }
                RegexObj = new Regex("\\+POLLSTR:9,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn9, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc9, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str9, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串9 读取错误\r\n";
                }
                // Slot 10 has a two-digit index, so its pattern starts "+POLLSTR:10,". The slot-1
                // pattern cannot take this line because it expects a comma right after the 1.
                RegexObj = new Regex("\\+POLLSTR:10,(\\d),(\\d),\\\"([^\\\"]*)\\\"");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadCheckBoxChecked(CrcEn10, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadCheckBoxChecked(crc10, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));
                    LoadTextBoxText(str10, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 自定义轮询 字串10 读取错误\r\n";
                }

                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskPollStr" + ex.Message.ToString()); return false; }

        }


        /// <summary>
        /// Loads four channels from "+DSCADDR:n,"mode","address",port" lines in strComRecv. Here
        /// the channel number comes first. A missing channel adds its own strError line, and the
        /// method still returns true unless an exception is thrown.
        /// </summary>
        bool AskDSCADDR()
        {
            try
            {
                Regex RegexObj;
                // Both quoted fields use ([^"]*) and can be empty. The port is (\d+), so only an
                // all-digit port matches.
                RegexObj = new Regex("\\+DSCADDR:1,\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",(\\d+)");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    // ToUpper makes the comparison case-insensitive. "tcp" or "TCP" selects index
                    // 0, and any other text, including "UDP" or an empty string, selects index 1.
                    LoadComboBoxSelectedIndex(dtulinkmode1, (MatchResult.Groups[1].Value.ToString().ToUpper() == "TCP") ? 0 : 1);
                    // The address is copied as text with no format check. Because spaces were
                    // stripped earlier, it arrives without any embedded spaces.
                    LoadTextBoxText(targetip1, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(targetport1, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道1 TCP/UDP 服务器 读取错误\r\n";
                }
                RegexObj = new Regex("\\+DSCADDR:2,\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",(\\d+)");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    // Channel 2 follows the same mapping as channel 1: "TCP" gives index 0 and
                    // anything else gives 1.
                    LoadComboBoxSelectedIndex(dtulinkmode2, (MatchResult.Groups[1].Value.ToString().ToUpper() == "TCP") ? 0 : 1);

                    LoadTextBoxText(targetip2, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(targetport2, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道2 TCP/UDP 服务器 读取错误\r\n";
                }
                RegexObj = new Regex("\\+DSCADDR:3,\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",(\\d+)");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadComboBoxSelectedIndex(dtulinkmode3, (MatchResult.Groups[1].Value.ToString().ToUpper() == "TCP") ? 0 : 1);
                    LoadTextBoxText(targetip3, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(targetport3, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道3 TCP/UDP 服务器 读取错误\r\n";
                }
                RegexObj = new Regex("\\+DSCADDR:4,\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",(\\d+)");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadComboBoxSelectedIndex(dtulinkmode4, (MatchResult.Groups[1].Value.ToString().ToUpper() == "TCP") ? 0 : 1);
                    LoadTextBoxText(targetip4, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(targetport4, MatchResult.Groups[3].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道4 TCP/UDP 服务器 读取错误\r\n";
                }

                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskDSCADDR" + ex.Message.ToString()); return false; }

        }

        /// <summary>
        /// Loads four channels from "+TCPKEEP:n,flag,a,b,c" lines in strComRecv. The leading n
        /// selects the channel. Each channel fills one checkbox and three text boxes, and a missing
        /// channel adds a strError line.
        /// </summary>
        bool AskTCPKEEP()
        {
            try
            {
                Regex RegexObj;
                // The enable flag is a single digit, while the three numeric fields accept any
                // number of digits. Non-numeric values make the line fail to match.
                RegexObj = new Regex("\\+TCPKEEP:1,(\\d),(\\d+),(\\d+),(\\d+)");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    // The fields map in reply order: the flag to AgreementHeart, then the three
                    // numbers to AgreementTime, AgreementSpace and AgreementFrequency.
                    LoadCheckBoxChecked(AgreementHeart1, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadTextBoxText(AgreementTime1, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(AgreementSpace1, MatchResult.Groups[3].Value.ToString());
                    LoadTextBoxText(AgreementFrequency1, MatchResult.Groups[4].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道1 协议心跳 读取错误\r\n";
                }
                RegexObj = new Regex("\\+TCPKEEP:2,(\\d),(\\d+),(\\d+),(\\d+)");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    LoadCheckBoxChecked(AgreementHeart2, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadTextBoxText(AgreementTime2, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(AgreementSpace2, MatchResult.Groups[3].Value.ToString());
                    LoadTextBoxText(AgreementFrequency2, MatchResult.Groups[4].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道2 协议心跳 读取错误\r\n";
                }

                RegexObj = new Regex("\\+TCPKEEP:3,(\\d),(\\d+),(\\d+),(\\d+)");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    LoadCheckBoxChecked(AgreementHeart3, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadTextBoxText(AgreementTime3, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(AgreementSpace3, MatchResult.Groups[3].Value.ToString());
                    LoadTextBoxText(AgreementFrequency3, MatchResult.Groups[4].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道3 协议心跳 读取错误\r\n";
                }
                RegexObj = new Regex("\\+TCPKEEP:4,(\\d),(\\d+),(\\d+),(\\d+)");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    LoadCheckBoxChecked(AgreementHeart4, MyConvert.StringToBool(MatchResult.Groups[1].Value.ToString()));
                    LoadTextBoxText(AgreementTime4, MatchResult.Groups[2].Value.ToString());
                    LoadTextBoxText(AgreementSpace4, MatchResult.Groups[3].Value.ToString());
                    LoadTextBoxText(AgreementFrequency4, MatchResult.Groups[4].Value.ToString());


                }
                else
                {
                    this.strError += "\r\n 通道4 协议心跳 读取错误\r\n";
                }


                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskTCPKEEP" + ex.Message.ToString()); return false; }

        }

        /// <summary>
        /// Loads four channels from "+DTUID:mode,content,format,"data",n" lines in strComRecv.
        /// Unlike DSCADDR and TCPKEEP, the channel number comes last, after the quoted data. A
        /// missing channel adds a strError line.
        /// </summary>
        bool AskDTUID()
        {
            try
            {
                Regex RegexObj;
                // The pattern ends with ",1" to pick channel 1's line. The three leading fields
                // are single digits, and the quoted data may be empty.
                RegexObj = new Regex("\\+DTUID:(\\d),(\\d),(\\d),\\\"([^\\\"]*)\\\",1");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    // The single matched digit becomes the combo index directly. For example, "2"
                    // selects the item at index 2 of registmode1.
                    LoadComboBoxSelectedIndex(registmode1, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadComboBoxSelectedIndex(registcontent1, Convert.ToInt32(MatchResult.Groups[2].Value.ToString()));

                    LoadCheckBoxChecked(registformat1, MyConvert.StringToBool(MatchResult.Groups[3].Value.ToString()));

                    // Spaces inside the quoted registration data were removed by the earlier
                    // Replace before this text is loaded.
                    LoadTextBoxText(registdata1, MatchResult.Groups[4].Value.ToString());
                }
                else
                {
                    this.strError += "\r\n 通道1 注册包  读取错误\r\n";
                }
                RegexObj = new Regex("\\+DTUID:(\\d),(\\d),(\\d),\\\"([^\\\"]*)\\\",2");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    LoadComboBoxSelectedIndex(registmode2, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadComboBoxSelectedIndex(registcontent2, Convert.ToInt32(MatchResult.Groups[2].Value.ToString()));

                    LoadCheckBoxChecked(registformat2, MyConvert.StringToBool(MatchResult.Groups[3].Value.ToString()));

                    LoadTextBoxText(registdata2, MatchResult.Groups[4].Value.ToString());
                }
                else
                {
                    this.strError += "\r\n 通道2 注册包  读取错误\r\n";
                }
                RegexObj = new Regex("\\+DTUID:(\\d),(\\d),(\\d),\\\"([^\\\"]*)\\\",3");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    LoadComboBoxSelectedIndex(registmode3, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadComboBoxSelectedIndex(registcontent3, Convert.ToInt32(MatchResult.Groups[2].Value.ToString()));

                    LoadCheckBoxChecked(registformat3, MyConvert.StringToBool(MatchResult.Groups[3].Value.ToString()));

                    LoadTextBoxText(registdata3, MatchResult.Groups[4].Value.ToString());
                }
                else
                {
                    this.strError += "\r\n 通道3 注册包  读取错误\r\n";
                }
                RegexObj = new Regex("\\+DTUID:(\\d),(\\d),(\\d),\\\"([^\\\"]*)\\\",4");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 5)
                {

                    LoadComboBoxSelectedIndex(registmode4, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadComboBoxSelectedIndex(registcontent4, Convert.ToInt32(MatchResult.Groups[2].Value.ToString()));

                    LoadCheckBoxChecked(registformat4, MyConvert.StringToBool(MatchResult.Groups[3].Value.ToString()));

                    LoadTextBoxText(registdata4, MatchResult.Groups[4].Value.ToString());
                }
                else
                {
                    this.strError += "\r\n 通道4 注册包  读取错误\r\n";
                }

                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskDTUID" + ex.Message.ToString()); return false; }

        }


        /// <summary>
        /// Loads four channels from "+KEEPALIVE:interval,format,"content",n" lines in strComRecv,
        /// with the channel number last. A missing channel adds a strError line.
        /// </summary>
        bool AskHeart()
        {
            try
            {
                Regex RegexObj;
                // The interval is (\d+) and the format flag is a single digit. For example,
                // "+KEEPALIVE:60,1,"ab",1" loads "60" into hearttime1, passes "1" to StringToBool
                // for heartformat1, and puts "ab" into heart1.
                RegexObj = new Regex("\\+KEEPALIVE:(\\d+),(\\d),\\\"([^\\\"]*)\\\",1");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadTextBoxText(hearttime1, MatchResult.Groups[1].Value.ToString());

                    LoadCheckBoxChecked(heartformat1, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));

                    LoadTextBoxText(heart1, MatchResult.Groups[3].Value.ToString());




                }
                else
                {
                    this.strError += "\r\n 通道1 业务心跳 读取错误\r\n";
                }
                RegexObj = new Regex("\\+KEEPALIVE:(\\d+),(\\d),\\\"([^\\\"]*)\\\",2");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadTextBoxText(hearttime2, MatchResult.Groups[1].Value.ToString());

                    LoadCheckBoxChecked(heartformat2, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));

                    LoadTextBoxText(heart2, MatchResult.Groups[3].Value.ToString());




                }
                else
                {
                    this.strError += "\r\n 通道2 业务心跳 读取错误\r\n";
                }
                RegexObj = new Regex("\\+KEEPALIVE:(\\d+),(\\d),\\\"([^\\\"]*)\\\",3");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadTextBoxText(hearttime3, MatchResult.Groups[1].Value.ToString());

                    LoadCheckBoxChecked(heartformat3, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));

                    LoadTextBoxText(heart3, MatchResult.Groups[3].Value.ToString());




                }
                else
                {
                    this.strError += "\r\n 通道3 业务心跳 读取错误\r\n";
                }
                RegexObj = new Regex("\\+KEEPALIVE:(\\d+),(\\d),\\\"([^\\\"]*)\\\",4");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadTextBoxText(hearttime4, MatchResult.Groups[1].Value.ToString());

                    LoadCheckBoxChecked(heartformat4, MyConvert.StringToBool(MatchResult.Groups[2].Value.ToString()));

                    LoadTextBoxText(heart4, MatchResult.Groups[3].Value.ToString());




                }
                else
                {
                    this.strError += "\r\n 通道4 业务心跳 读取错误\r\n";
                }

                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskHeart" + ex.Message.ToString()); return false; }

        }



        /// <summary>
        /// Loads four channels from "+DTUPACKET:time,length,n" lines in strComRecv, with the
        /// channel number last. Both values go to text boxes unchanged, and a missing channel adds
        /// a strError line.
        /// </summary>
        bool AskDTUPacket()
        {
            try
            {
                Regex RegexObj;
                // Worked example: "+DTUPACKET:100,1024,1" fills DTUPackedTime1 with "100" and
                // DTUPackedLen1 with "1024". The same line does not match the channel-2 pattern
                // because it ends in ",1".
                RegexObj = new Regex("\\+DTUPACKET:(\\d+),(\\d+),1");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 3)
                {

                    LoadTextBoxText(DTUPackedTime1, MatchResult.Groups[1].Value.ToString());

                    LoadTextBoxText(DTUPackedLen1, MatchResult.Groups[2].Value.ToString());



                }
                else
                {
                    this.strError += "\r\n 通道1 分包参数 读取错误\r\n";
                }

                RegexObj = new Regex("\\+DTUPACKET:(\\d+),(\\d+),2");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 3)
                {

                    LoadTextBoxText(DTUPackedTime2, MatchResult.Groups[1].Value.ToString());

                    LoadTextBoxText(DTUPackedLen2, MatchResult.Groups[2].Value.ToString());



                }
                else
                {
                    this.strError += "\r\n 通道2 分包参数 读取错误\r\n";
                }

                RegexObj = new Regex("\\+DTUPACKET:(\\d+),(\\d+),3");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 3)
                {

                    LoadTextBoxText(DTUPackedTime3, MatchResult.Groups[1].Value.ToString());

                    LoadTextBoxText(DTUPackedLen3, MatchResult.Groups[2].Value.ToString());



                }
                else
                {
                    this.strError += "\r\n 通道3 分包参数 读取错误\r\n";
                }

                RegexObj = new Regex("\\+DTUPACKET:(\\d+),(\\d+),4");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 3)
                {

                    LoadTextBoxText(DTUPackedTime4, MatchResult.Groups[1].Value.ToString());

                    LoadTextBoxText(DTUPackedLen4, MatchResult.Groups[2].Value.ToString());



                }
                else
                {
                    this.strError += "\r\n 通道4 分包参数 读取错误\r\n";
                }


                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskDTUPacket" + ex.Message.ToString()); return false; }

        }



        /// <summary>
        /// Loads four channels from "+DTUCLOUD:mode,"account","password",n" lines in strComRecv,
        /// with the channel number last. A missing channel adds a strError line, and the method
        /// returns true unless an exception is thrown.
        /// </summary>
        bool AskDTUCLOUD()
        {
            try
            {
                Regex RegexObj;
                // The mode is one digit, and both quoted fields may be empty. Each quoted field
                // stops at the first double quote, so a value containing a quote does not match.
                RegexObj = new Regex("\\+DTUCLOUD:(\\d),\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",1");
                //先对接受数据进行处理，否则正则表达式无法解析；

                var strSimpleRecv = strComRecv.Replace(" ", "");

                var MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    // The mode digit is used as the Dtucloud combo index directly, so "0" selects
                    // the first item.
                    LoadComboBoxSelectedIndex(Dtucloud1, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadTextBoxText(DtuCloudaccount1, MatchResult.Groups[2].Value.ToString());

                    // The password is loaded into its text box the same way as the account, after
                    // the same space removal.
                    LoadTextBoxText(DtuCloudPassword1, MatchResult.Groups[3].Value.ToString());

                }
                else
                {
                    this.strError += "\r\n 通道1 云参数 读取错误\r\n";
                }
                RegexObj = new Regex("\\+DTUCLOUD:(\\d),\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",2");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadComboBoxSelectedIndex(Dtucloud2, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadTextBoxText(DtuCloudaccount2, MatchResult.Groups[2].Value.ToString());

                    LoadTextBoxText(DtuCloudPassword2, MatchResult.Groups[3].Value.ToString());

                }
                else
                {
                    this.strError += "\r\n 通道2 云参数 读取错误\r\n";
                }
                RegexObj = new Regex("\\+DTUCLOUD:(\\d),\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",3");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadComboBoxSelectedIndex(Dtucloud3, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadTextBoxText(DtuCloudaccount3, MatchResult.Groups[2].Value.ToString());

                    LoadTextBoxText(DtuCloudPassword3, MatchResult.Groups[3].Value.ToString());

                }
                else
                {
                    this.strError += "\r\n 通道3 云参数 读取错误\r\n";
                }
                RegexObj = new Regex("\\+DTUCLOUD:(\\d),\\\"([^\\\"]*)\\\",\\\"([^\\\"]*)\\\",4");
                MatchResult = RegexObj.Match(strSimpleRecv);
                if (MatchResult.Success && MatchResult.Groups.Count == 4)
                {

                    LoadComboBoxSelectedIndex(Dtucloud4, Convert.ToInt32(MatchResult.Groups[1].Value.ToString()));

                    LoadTextBoxText(DtuCloudaccount4, MatchResult.Groups[2].Value.ToString());

                    LoadTextBoxText(DtuCloudPassword4, MatchResult.Groups[3].Value.ToString());

                }
                else
                {
                    this.strError += "\r\n 通道4 云参数 读取错误\r\n";
                }

                // Reaching this return means only that no exception was thrown. Channels that did
                // not match are reported through strError, not through the return value.
                return true;
            }
            catch (Exception ex)
            { Printf("\r\n AskDTUCLOUD" + ex.Message.ToString()); return false; }

        }

        #endregion

    }
}
