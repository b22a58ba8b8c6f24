/*
 * Builds Modbus RTU frames from the LTE443 form's controls, sends them over serialPort1, and waits
 * for the device's reply to write settings, search addresses and read the device time. Every frame
 * has the same layout: node address, function code, a big-endian register address and a count, and
 * a CRC16 appended low byte first. Writes go through CommandArrangeFunction,
 * CommandArrangeFunction2 or CommandArrangeFunctionLastAddZero, and reads go through
 * SendTrainCyclostyle or AskParmeterFucntion. The setter methods share one shape: return through
 * NotOpenPort, build a function-16 frame, SendDataToSerialPort, WaitRespondData against dev_addr,
 * log a failure, and clear isThreadAlive in finally. The port must first be opened through
 * OpenSerialPort, which sets comport_opend and coordinates with the receive side through the
 * closing and listening flags, while the response buffer and ReceiveLen carry each reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using MyConvertSpace;
using TALVEBEX.Properties;

namespace TALVEBEX
{
    //--------------------------------------------------------------
    public partial class LTE443 : NormalFromClass//Form
    {
        //-------------------------------------------------
        private void SetGPSReportEnableFunction()
        {
            // Writes one register with 0 or 1 taken from comboBox39. The frame goes to the
            // GPSENABLE register of the device at dev_addr.
            try
            {
                // The early return still passes through finally, so isThreadAlive is cleared even
                // when the port is closed.
                if (NotOpenPort()) return;

                int FunctionNumber = 16;
                byte[] DataBuff = new byte[2];

                // Combo index 0 sends register value 0x0000, and any other index sends 0x0001. The
                // high byte comes first, as Modbus registers are big-endian.
                if (comboBox39.SelectedIndex == 0)
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x00;
                }
                else
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x01;
                }
                // The count is 1 register, so the byte-count field is 2. The frame is 7 header
                // bytes, 2 data bytes and 2 CRC bytes, 11 bytes in total.
                byte[] data = CommandArrangeFunction(dev_addr, FunctionNumber, GPSENABLE, DataBuff, 1);
                SendDataToSerialPort(data);
                // A missing or wrong reply is only logged; nothing is retried and no setting is
                // rolled back.
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 设置GPS使能函数 失败");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 设置GPS使能函数 异常" + ex.Message.ToString() + "\r\n");
            }
            finally
            {
                // This runs on every exit path, including exceptions, so the caller that set
                // isThreadAlive sees it cleared.
                isThreadAlive = false;/////close thread
            }
        }
        //-------------------------------------------------
        private void SetTCPModbusFunction()
        {
            // Same pattern as the GPS setter, but comboBox40 drives the value and the register
            // address 0x2200 is written as a literal.
            try
            {
                if (NotOpenPort()) return;

                int FunctionNumber = 16;
                byte[] DataBuff = new byte[2];

                // Index 0 sends 0x0000 and every other index sends 0x0001.
                if (comboBox40.SelectedIndex == 0)
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x00;
                }
                else
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x01;
                }
                byte[] data = CommandArrangeFunction(dev_addr, FunctionNumber, 0x2200, DataBuff, 1);
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 设置TCPModbus使能 失败");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 设置TCPModbus使能 异常" + ex.Message.ToString() + "\r\n");
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        //-------------------------------------------------
        private void SetReprotTypeAndLenInformation()
        {
            // Packs ten report groups into a single write of 20 registers.
            try
            {
                if (NotOpenPort()) return;

                int FunctionNumber = 16;
                // Ten groups of 4 bytes make 40 bytes, which is 20 registers. The 20 passed below
                // therefore yields a byte-count field of 40 and a 49-byte frame.
                byte[] DataBuff = new byte[40];

                byte[] groupCommand = new byte[4];
                //general
                for (int i = 0; i < 10; i++)
                {
                    // Each group is built from three combo indexes at the same position i, so
                    // ReportTypeArry, ReportStartAddressArry and ReportAddressLenArry must each
                    // hold at least ten controls.
                    groupCommand = GenerateALLCommand(ReportTypeArry[i].SelectedIndex, ReportStartAddressArry[i].SelectedIndex, ReportAddressLenArry[i].SelectedIndex);
                    // Group i lands at byte offset i*4; for example, group 3 fills bytes 12 to 15.
                    // Only the first 4 bytes of each result are copied.
                    Array.Copy(groupCommand, 0, DataBuff, i * 4, 4);
                }
                byte[] data = CommandArrangeFunction(dev_addr, FunctionNumber, ReportInforamtion, DataBuff, 20);
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置十组定时上报信息 失败");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 设置十组定时上报信息 异常" + ex.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        //-------------------------------------------------
        private void SetPollTimeFunction()
        {
            // Writes the number typed in textBox109 to the PollTimeNumber register as one 16-bit
            // value.
            try
            {
                if (NotOpenPort()) return;

                int FunctionNumber = 16;
                byte[] DataBuff = new byte[2];

                // Non-numeric or empty text makes Convert.ToInt32 throw. The catch below logs it
                // and nothing is sent.
                int count = Convert.ToInt32(textBox109.Text);

                // The value is stored high byte first, so 300 (0x012C) becomes 0x01, 0x2C. Only
                // bits 0 to 15 are kept, so 70000 (0x11170) is sent as 0x11, 0x70, and -1 is sent
                // as 0xFF, 0xFF.
                DataBuff[1] = (byte)(count & 0xFF);
                DataBuff[0] = (byte)(count >> 8);
                byte[] data = CommandArrangeFunction(dev_addr, FunctionNumber, PollTimeNumber, DataBuff, 1);
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 轮询时间 失败");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询时间 异常" + ex.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        //-------------------------------------------------
        #region Poll String 1
        private void SetPollString1Function()
        {
            // Writes the text of textBox111 into the PollString1 registers. The byte limit and
            // register count depend on versionN.
            try
            {
                if (NotOpenPort()) return;//return that means close itself


                // This runs before the input is checked, so it takes effect even when the text is
                // rejected below.
                ChangePollStrCmdFunction();
                int FunctionNumber = 16;
                // Spaces are removed first, so "01 03" and "0103" are treated alike.
                string str_textbox = textBox111.Text.Replace(" ", "");

                byte[] data;

                // A versionN of 3020 or more allows up to KEY characters and writes DIGITAL_INPUT
                // registers. Lower versions allow 40 characters and write 20 registers.
                if (versionN >= 3020)
                {
                    // The text length must be even and no greater than KEY; otherwise nothing is
                    // sent and finally still clears isThreadAlive.
                    if (str_textbox.Length > KEY || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串1 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[KEY];
                    // The characters themselves are encoded with Encoding.Default, so each hex
                    // digit is sent as its character byte rather than parsed into a value.
                    buf = Encoding.Default.GetBytes(str_textbox);
                    // The frame is sized from DIGITAL_INPUT, not from the text. Bytes the text
                    // does not fill stay zero, which pads the string with trailing zeros.
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString1, buf, DIGITAL_INPUT);
                }
                else
                {
                    // Older firmware path: at most 40 characters, and an even count.
                    if (str_textbox.Length > 20 * 2 || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串1 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[28 * 2];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    // 20 registers give a 40-byte data area. For example, "0103" becomes 4
                    // character bytes followed by 36 zero bytes in a 49-byte frame.
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString1, buf, 20);
                }
                SendDataToSerialPort(data);
                // Only a failed or missing acknowledgement is reported; on success nothing is
                // printed.
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 轮询字串1 错误：");
                    return;
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询字串1 异常：" + ex.Message.ToString());
                return;
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
        //-------------------------------------------------
        #region Poll String 2
        private void SetPollString2Function()
        {
            // Same steps as poll string 1, using textBox112 and the PollString2 register.
            try
            {
                if (NotOpenPort()) return;//return that means close itself


                ChangePollStrCmdFunction();
                int FunctionNumber = 16;
                string str_textbox = textBox112.Text.Replace(" ", "");

                byte[] data;

                // The versionN threshold picks the same limits as for string 1: KEY characters
                // with DIGITAL_INPUT registers, or 40 characters with 20 registers.
                if (versionN >= 3020)
                {
                    if (str_textbox.Length > KEY || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串2 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[KEY];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString2, buf, DIGITAL_INPUT);
                }
                else
                {
                    if (str_textbox.Length > 20 * 2 || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串2 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[28 * 2];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    // Text shorter than 40 bytes is padded with zeros up to the 20-register data
                    // area.
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString2, buf, 20);
                }
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 轮询字串2 错误：");
                    return;
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询字串2 异常：" + ex.Message.ToString());
                return;
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
        //-------------------------------------------------
        #region Poll String 3
        private void SetPollString3Function()
        {
            // Same steps as poll string 1, using textBox113 and the PollString3 register.
            try
            {
                if (NotOpenPort()) return;//return that means close itself


                ChangePollStrCmdFunction();
                int FunctionNumber = 16;
                string str_textbox = textBox113.Text.Replace(" ", "");

                byte[] data;

                // The version check selects the length limit and register count exactly as in the
                // other poll-string setters.
                if (versionN >= 3020)
                {
                    if (str_textbox.Length > KEY || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串3 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[KEY];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString3, buf, DIGITAL_INPUT);
                }
                else
                {
                    if (str_textbox.Length > 20 * 2 || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串3 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[28 * 2];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString3, buf, 20);
                }
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 轮询字串3 错误：");
                    return;
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询字串3 异常：" + ex.Message.ToString());
                return;
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
        //-------------------------------------------------
        #region Poll String 64Bytes
        private void SetPollString4Function()
        {
            // Same steps as poll string 1, using textBox114 and the PollString4 register.
            try
            {
                if (NotOpenPort()) return;//return that means close itself

                ChangePollStrCmdFunction();
                int FunctionNumber = 16;
                string str_textbox = textBox114.Text.Replace(" ", "");

                byte[] data;

                // At versionN 3020 and above, the text may reach KEY characters and DIGITAL_INPUT
                // registers are written.
                if (versionN >= 3020)
                {
                    if (str_textbox.Length > KEY || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串4 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[KEY];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString4, buf, DIGITAL_INPUT);
                }
                else
                {
                    if (str_textbox.Length > 20 * 2 || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串4 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[28 * 2];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString4, buf, 20);
                }
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 轮询字串4 错误：");
                    return;
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询字串4 异常：" + ex.Message.ToString());
                return;
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
        //-------------------------------------------------
        #region Poll String 5
        private void SetPollString5Function()
        {
            // Same steps as poll string 1, using textBox115 and the PollString5 register.
            try
            {
                if (NotOpenPort()) return;//return that means close itself

                ChangePollStrCmdFunction();
                int FunctionNumber = 16;
                string str_textbox = textBox115.Text.Replace(" ", "");

                byte[] data;

                // The version threshold chooses between the KEY/DIGITAL_INPUT limits and the fixed
                // 40-character, 20-register limits.
                if (versionN >= 3020)
                {
                    if (str_textbox.Length > KEY || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串5 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[KEY];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString5, buf, DIGITAL_INPUT);
                }
                else
                {
                    if (str_textbox.Length > 20 * 2 || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串5 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[28 * 2];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString5, buf, 20);
                }
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 轮询字串5 错误：");
                    return;
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询字串5 异常：" + ex.Message.ToString());
                return;
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
        //-------------------------------------------------
        #region Poll String 6
        private void SetPollString6Function()
        {
            // Same steps as poll string 1, using textBox116 and the PollString6 register.
            try
            {
                if (NotOpenPort()) return;//return that means close itself

                ChangePollStrCmdFunction();
                int FunctionNumber = 16;
                string str_textbox = textBox116.Text.Replace(" ", "");

                byte[] data;

                // The limits match the other five poll-string setters, so a change to one usually
                // belongs in all six.
                if (versionN >= 3020)
                {
                    if (str_textbox.Length > KEY || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串6 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[KEY];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString6, buf, DIGITAL_INPUT);
                }
                else
                {
                    if (str_textbox.Length > 20 * 2 || 0 != (str_textbox.Length % 2))
                    {
                        Printf("\r\n 设置 轮询字串6 输入内容错误");
                        return;
                    }
                    byte[] buf = new byte[28 * 2];
                    buf = Encoding.Default.GetBytes(str_textbox);
                    data = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PollString6, buf, 20);
                }
                SendDataToSerialPort(data);
                if (!WaitRespondData(dev_addr, FunctionNumber, WatiTime))
                {
                    Printf("\r\n 设置 轮询字串6 错误：");
                    return;
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 轮询字串6 异常：" + ex.Message.ToString());
                return;
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
    }
    //--------------------------------------------------------------
    public partial class LTE443 : NormalFromClass//Form
    {
        //-------------------------------------------------
        #region public
        #region BAUDU WATITime
        #endregion
        #region 线程相关
        #endregion
        #endregion
        //-------------------------------------------------
        private void cfg_flow_Click(object sender, System.EventArgs e)
        {
            // Prints the fixed step-by-step connection and configuration procedure into the
            // receive log.
            Printf("\r\n一般操作流程：\r\n\r\n");
            Printf("1) 设备通过串口线连电脑\r\n");
            Printf("2) 点击“打开串口”右边的箭头\r\n");
            Printf("3) 选择正确的COM口\r\n");
            Printf("4) 选择波特率（默认9600）\r\n");
            Printf("5) 点击“打开串口”\r\n");
            Printf("6) 给设备上电\r\n");
            Printf("7) 查看是否有AT Ready上报\r\n");
            Printf("8) 如果上报是乱码，请重新选择波特率\r\n");
            Printf("9) 重新上电，查看是否有AT Ready上报\r\n");
            Printf("10) 如果上报有AT Ready，说明设备和PC串口通讯成功\r\n");
            Printf("11) 点击“进入配置状态”\r\n");
            Printf("12) 在左边填入需要配置的参数\r\n");
            Printf("13) 如果只有一个服务器，主服务器和备用服务器参数必须填一样\r\n");
            Printf("14) 点击“设置并保存所有参数”\r\n");
            Printf("15) 等待模块重启完成\r\n");
            Printf("16) 如果修改过串口参数，请重新选择波特率等参数\r\n");
            Printf("17) 点击“获取当前参数” 查看左边显示参数是否是配置的参数\r\n");
        }
        //-------------------------------------------------
        private void taobao_Click(object sender, System.EventArgs e)
        {
            // Process.Start is given a web address, which opens with the system's default handler.
            Process.Start("https://shop.example");
        }
        //-------------------------------------------------
        private void fae_Click(object sender, System.EventArgs e)
        {
            // Shows a modal information box with support contact text; nothing else changes.
            MessageBox.Show("请添加微信号：vendor_support \r\n关注微信公众号：物联网 \r\n提供一对一技术支持！",
                "提示信息",
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }

        //-------------------------------------------------
        private void clear_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any failure while resetting the log box is reported through Printf instead of
                // being thrown.
                LoadTextBoxText(textBox_comrev, "");
            }
            catch (Exception ex)
            {
                Printf("\r\n clear_Click" + ex.Message.ToString());
            }
        }
        //-------------------------------------------------
        private void Printf(string str)
        {
            try
            {
                // Every log line in this class goes through here. Swallowing exceptions keeps a
                // failed log write from escaping into the catch blocks that call Printf.
                AddTextBoxText(textBox_comrev, str);
            }
            catch (Exception)
            {
            }
        }
        //-------------------------------------------------
        private void send_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Sends the hex text typed in com_send as raw bytes with a CRC16 appended, and
                // echoes the sent frame to the log.
                if (NotOpenPort()) return;

                //防止用户直接发送中文字符
                Encoding gb = Encoding.GetEncoding("GB2312");

                Printf("\r\n<-Tx:");

                string strcom = "";
                // Spaces are removed, so "01 03 00 00" becomes "01030000", eight characters.
                strcom = com_send.Text.Replace(" ", "");
                // The text is converted to GB2312 bytes so the checks below work on single bytes.
                // A non-ASCII character then yields bytes outside the hex ranges.
                byte[] strcombyte = Encoding.Convert(Encoding.UTF8, gb, Encoding.UTF8.GetBytes(strcom));

                // An odd count cannot form whole bytes, so the send is refused before any
                // validation of the characters.
                if (strcombyte.Length % 2 != 0)
                {
                    Printf("请输入偶数位16进制字符！");
                    Printf("\r\n");
                    return;
                }
                for (int i = 0; i < strcombyte.Length; i++)
                {
                    // Each byte must be ASCII 0-9 (0x30-0x39), A-F (0x41-0x46) or a-f (0x61-0x66);
                    // anything else refuses the send.
                    if (!((strcombyte[i] >= 0x30 && strcombyte[i] <= 0x39) || (strcombyte[i] >= 0x41 && strcombyte[i] <= 0x46) || (strcombyte[i] >= 0x61 && strcombyte[i] <= 0x66)))
                    {
                        Printf("请输入偶数位16进制字符！");
                        Printf("\r\n");
                        return;
                    }
                }

                byte[] buf = Encoding.Default.GetBytes(com_send.Text);
                // MyConvert.StringToHex produces the payload from the validated characters, and
                // Crc16 is computed over that whole payload.
                byte[] qu_hao = MyConvert.StringToHex(strcombyte, strcombyte.Length);
                int zhuanhuan_hao = MyConvert.Crc16(qu_hao, qu_hao.Length);
                // Two extra bytes hold the CRC, stored low byte first and then high byte, as
                // Modbus RTU frames carry it.
                int shu_len = qu_hao.Length + 2;
                byte[] send_hao = new byte[shu_len];

                qu_hao.CopyTo(send_hao, 0);
                send_hao[shu_len - 2] = (byte)(zhuanhuan_hao & 0xff);
                send_hao[shu_len - 1] = (byte)(zhuanhuan_hao >> 8);

                // The frame goes out directly on serialPort1 rather than through
                // SendDataToSerialPort.
                serialPort1.Write(send_hao, 0, send_hao.Length);
                // The response buffer and ReceiveLen are reset right after the write, so the
                // receive side starts collecting the reply from empty.
                Array.Clear(response, 0, response.Length);
                ReceiveLen = 0;

                // Each sent byte is echoed as two uppercase hex digits followed by a space.
                for (int i = 0; i < send_hao.Length; i++)
                {
                    Printf(send_hao[i].ToString("X2"));
                    Printf(" ");
                }
                Printf("\r\n");
            }
            catch (Exception ex)
            {
                Printf("\r\n接收函数异常：" + ex.Message.ToString());
            }
        }
        //-------------------------------------------------
        #region 串口参数选择
        private void ChangeSerialPortControlEnabled(bool state)
        {
            try
            {
                // The port name, baud, data bits, parity and stop-bit combos all switch together
                // with button20. They are disabled while the port is open and re-enabled after it
                // closes or fails to open.
                LoadComboBoxEnabled(comboBox_comport, state);
                LoadComboBoxEnabled(comboBox_combaud, state);
                LoadComboBoxEnabled(comboBox_comdata, state);
                LoadComboBoxEnabled(comboBox_comparity, state);
                LoadComboBoxEnabled(comboBox_comstop, state);

                LoadButtonEnabled(button20, state);
            }
            catch (Exception ex)
            {
                Printf("\r\n ChangeSerailPortControlEnabled" + ex.Message.ToString());
            }
        }
        #endregion

        #region open serialport
        /// <summary>
        /// Toggles the port: when comport_opend is false it applies the combo settings and opens,
        /// otherwise it closes. It runs on the UI thread through BeginInvoke from open_com_Click.
        /// </summary>
        private void OpenSerialPort()
        {
            try
            {
                // comport_opend, not serialPort1.IsOpen, decides the direction, so the flag must
                // track every open and close done here.
                if (comport_opend == false)
                {
                    //设置串口
                    if (serialPort1.IsOpen)
                    {
                        // Setting closing and pumping messages while listening is true lets a
                        // receive handler in progress finish before Close. The flags are restored
                        // once the port is closed.
                        closing = true;
                        while (listening)
                            Application.DoEvents();
                        serialPort1.Close();
                        closing = false;
                    }

                    // SelectedItem must be set on every combo used here; a null selection throws,
                    // and the catch below restores the controls.
                    serialPort1.PortName = comboBox_comport.SelectedItem.ToString();

                    BaduRateValue = Convert.ToInt32(comboBox_combaud.SelectedItem);
                    serialPort1.BaudRate = BaduRateValue;//波特率

                    // Parity index 0 is None, 1 is Odd, and any other index is Even.
                    serialPort1.Parity = (comboBox_comparity.SelectedIndex == 0 ? Parity.None : (comboBox_comparity.SelectedIndex == 1 ? Parity.Odd : Parity.Even));
                    serialPort1.DataBits = Convert.ToInt32(comboBox_comdata.SelectedItem);
                    // Stop bits index 0 is One; any other index is Two.
                    serialPort1.StopBits = (comboBox_comstop.SelectedIndex == 0 ? StopBits.One : StopBits.Two);
                    // Search replies are waited for longer at slow rates: 1200 baud gives 500,
                    // 2400 gives 300, and every other rate gives 150.
                    SearchDeviceWaitTime = (BaduRateValue == 1200 ? 500 : (BaduRateValue == 2400 ? 300 : 150));

                    //设置完各个参数再打开串口
                    serialPort1.Open();
                    // comport_opend is set only after Open succeeds, so a failed Open leaves it
                    // false and the next click tries to open again.
                    comport_opend = true;
                    // Both timeouts are 2000 ms and are applied after Open.
                    serialPort1.ReadTimeout = 2000;
                    serialPort1.WriteTimeout = 2000;
                    ChangeSerialPortControlEnabled(false);

                    // The open-state icon replaces the closed-state icon on the open_com button.
                    LoadButtonImage(open_com, Resources.图标_39);
                    //如果串口选择面板打开，则自动关闭它
                    if (panel_comport_visible == true)
                    {
                        panel_comport.Visible = false;
                        panel_comport_visible = false;
                    }

                }
                else
                {
                    //关闭打开的串口
                    if (serialPort1.IsOpen)
                    {
                        // Same close handshake as above: wait for the listening flag to drop
                        // before closing.
                        closing = true;
                        while (listening)
                            Application.DoEvents();
                        serialPort1.Close();
                        closing = false;
                    }

                    // Closing also clears get_all and refresh_on, so those modes do not carry over
                    // to the next session.
                    comport_opend = false;
                    get_all = false;
                    refresh_on = false;

                    ChangeSerialPortControlEnabled(true);
                    LoadButtonImage(open_com, Resources.软件图标01_16);
                }
            }
            catch (Exception ex)
            {
                // On any failure the controls are re-enabled and the closed icon restored.
                // comport_opend is not changed here, so the flag keeps whatever value it had
                // before the exception.
                ChangeSerialPortControlEnabled(true);
                LoadButtonImage(open_com, Resources.软件图标01_16);
                MessageBox.Show("\r\n OpenSerialPort" + ex.Message.ToString());
            }
        }
        #endregion
        //-------------------------------------------------
        private void open_com_Click(object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke queues OpenSerialPort on the button's UI thread and returns at once.
                // Exceptions inside OpenSerialPort are handled there, so this catch sees only
                // failures of the queuing itself.
                open_com.BeginInvoke(new NormalFromClass.SpecialDelegate(OpenSerialPort));
            }
            catch (Exception ex)
            {
                ChangeSerialPortControlEnabled(true);
                LoadButtonImage(open_com, Resources.软件图标01_16);
                MessageBox.Show(ex.Message, "error: 打开串口失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //-------------------------------------------------
        private void com_select_Click(object sender, EventArgs e)
        {
            // Toggles the port selection panel, with panel_comport_visible mirroring its Visible
            // state.
            if (panel_comport_visible == false)
            {
                panel_comport.Visible = true;
                panel_comport_visible = true;
            }
            else if (panel_comport_visible == true)
            {
                panel_comport.Visible = false;
                panel_comport_visible = false;
            }
        }

        //-------------------------------------------------
        private void Search_Start()
        {
            // Probes node addresses 0 to 254 with a function-3 read and adds each address whose
            // reply passes the CRC check to comboBox_dev.
            try
            {
                search_cnt = 0; //先歸零，在讀取值到最大
                TxtDevName.Text = dev_name_or;

                comboBox_dev.Items.Clear();
                comboBox_dev.Text = "";

                // The loop ends early if the port is closed during the search, because
                // OpenSerialPort clears comport_opend.
                while ((search_cnt < 255) && (comport_opend == true))
                {
                    int FunctionNumber = 3;
                    byte FunNumberBute = (byte)FunctionNumber;

                    // The read request starts at register 0x1200 and asks for dev_reg_len
                    // registers. It is built as a 6-byte header plus CRC, so it is 8 bytes long.
                    byte[] TXdata = SendTrainCyclostyle(search_cnt, null, 0x1200, dev_reg_len, FunNumberBute);

                    SendDataToSerialPort(TXdata);
                    // The per-address wait uses SearchDeviceWaitTime, which OpenSerialPort set
                    // from the baud rate.
                    if (WaitRespondData(search_cnt, FunctionNumber, 60, SearchDeviceWaitTime))
                    {
                        // Crc16 over a complete frame, including its own CRC bytes, yields 0 for a
                        // valid Modbus RTU frame. This accepts the reply without splitting off the
                        // CRC.
                        if (MyConvert.Crc16(response, ReceiveLen) == 0)
                        {
                            // dev_addr and rtu_dev_addr_pre are overwritten by each device that
                            // answers, so after the loop they hold the last responding address.
                            dev_addr = response[0];
                            rtu_dev_addr_pre = dev_addr;//用于补齐设备搜索时设备地址  不能用全局的rtu_dev_addr
                            int dev_n_len = 0;
                            byte[] response_cp = new byte[60];
                            // response[2] is the byte count of the read reply. Name bytes are
                            // copied from offset 3 until the first zero byte.
                            for (int i = 0; i < response[2]; i++)
                            {
                                if (response[i + 3] == 0)//表示设备名后面都是无效值
                                {
                                    break;
                                }
                                else if (response[i + 3] > 0)
                                {
                                    response_cp[dev_n_len] = response[i + 3];
                                    dev_n_len++;
                                }
                            }

                            /* 增加地址搜索显示机制 */
                            string dev_address = dev_addr.ToString();

                            // The address is added as its decimal text, for example node 17 shows
                            // as "17".
                            AddComboBoxItem(comboBox_dev, dev_address);
                        }
                    }
                    else if (ReceiveLen != 0)
                    {
                        // If the first wait timed out but some bytes already arrived, it waits
                        // once more for the rest of the frame before giving up on this address.
                        if (WaitRespondData(search_cnt, FunctionNumber, 60, SearchDeviceWaitTime))
                        {
                            if (MyConvert.Crc16(response, ReceiveLen) == 0)
                            {
                                dev_addr = response[0];
                                rtu_dev_addr_pre = dev_addr;//用于补齐设备搜索时设备地址  不能用全局的rtu_dev_addr

                                int dev_n_len = 0;
                                byte[] response_cp = new byte[60];
                                for (int i = 0; i < response[2]; i++)
                                {
                                    if (response[i + 3] == 0)//表示设备名后面都是无效值
                                    {
                                        break;
                                    }
                                    else if (response[i + 3] > 0)
                                    {
                                        response_cp[dev_n_len] = response[i + 3];
                                        dev_n_len++;
                                    }
                                }

                                /* 增加地址搜索显示机制 */
                                string dev_address = dev_addr.ToString();

                                AddComboBoxItem(comboBox_dev, dev_address);
                            }
                        }
                    }

                    // Moving to the next address happens whether or not a reply came.
                    search_cnt++;
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 搜索异常：" + ex.Message.ToString());
            }
            finally
            {
                // Clears isThreadAlive and restores the search button caption after the search
                // ends, fails or is cut short by closing the port.
                isThreadAlive = false;/////close thread
                //W7 上显示乱码 - -，，因此直接写出来标题
                BlockingLoadButtonText(BtnSearch, "搜索");
            }
        }
        //-------------------------------------------------
        #region 串口透传：搜索专用查询方法
        private static byte[] SendTrainBytes(byte[] arr, ref int len, byte stat)
        {
            byte[] temp_arr;

            // Adjusts the request body for the function code in stat. For codes 16 and 15, len
            // becomes a byte count and is appended to the header as one byte; for every other
            // code, len becomes 0 and arr is returned unchanged.
            switch (stat)
            {
                #region stat判断
                //coil
                case 1:
                    len = 0; //可写 [0 0 0] [0 1 1]
                    break;
                case 2:
                    len = 0; //可读
                    break;
                case 5: //可写 [0 1 1]
                    len = 0;
                    break;

                //register
                case 3:
                    len = 0; //可读
                    break;
                case 4:
                    len = 0; //可读
                    break;
                case 6:
                    len = 0;
                    break;
                case 16: //可写 [1 0 0] [1 1 0]
                    // Register writes carry two bytes per register, so 5 registers become a byte
                    // count of 10. The (byte) cast keeps only the low 8 bits of larger counts.
                    len = len * 2; //此处必须再额外加寄存器值，否则48+16均是240
                    temp_arr = new byte[arr.Length + 1];
                    arr.CopyTo(temp_arr, 0);
                    temp_arr[arr.Length] = (byte)len;
                    arr = temp_arr;
                    break;
                case 15: //可写 [1 0 0] [1 1 0]
                    // Coil writes pack eight coils per byte, rounding up: 10 coils need 2 bytes,
                    // and 480 coils need exactly 60.
                    len = len % 8 == 0 ? len / 8 : len / 8 + 1; //480/8=60，其他情况 满8且不为0 (len/8) + 1
                    temp_arr = new byte[arr.Length + 1];
                    arr.CopyTo(temp_arr, 0);
                    temp_arr[arr.Length] = (byte)len;
                    arr = temp_arr;
                    break;

                default:
                    len = 0;
                    break;
                    #endregion
            }

            return arr;
        }//指令包体 发送数据体数据
        //-------------------------------------------------
        private static byte[] SendTrainHead(int node, int addr, int len, int stat)
        {
            // Builds the 6-byte request head: node, function code, register address high then low,
            // and count high then low.
            byte[] arr = new byte[6];

            arr[0] = Convert.ToByte(node);
            arr[1] = (byte)(stat & 0xFF);
            arr[2] = (byte)(addr >> 8);
            arr[3] = (byte)(addr & 0xFF);
            arr[4] = (byte)(len >> 8);
            arr[5] = (byte)(len & 0xFF);
            return arr; //6 byte
        } //数据头

        private static byte[] SendTrainCyclostyle(int node, byte[] data, int addr, int con, byte stat)
        {
            // Assembles a complete request: the head, the adjusted body from SendTrainBytes, con
            // data bytes, and a 2-byte CRC.
            int uStoreIndex = 0;
            byte[] arr = SendTrainHead(node, addr, con, stat); //6byte
            // con is passed by reference and comes back as the data byte count, which is 0 for
            // reads. A function-3 request is therefore 6 + 0 + 2 = 8 bytes.
            byte[] gArr = SendTrainBytes(arr, ref con, stat); //+1byte
            // For function 16 with 2 registers, the length is 7 + 4 + 2 = 13 bytes.
            byte[] sArr = new byte[gArr.Length + con + 2];

            gArr.CopyTo(sArr, 0);
            // For multi-register and multi-coil writes, con bytes are copied from data right after
            // the byte-count byte.
            if ((stat == 16) || (stat == 15))
            {
                try
                {
                    Array.Copy(data, 0, sArr, gArr.Length, con); //复制内容
                }
                catch (Exception)
                {
                    // If the copy throws, for example because data is null or shorter than con,
                    // the frame is returned with its CRC bytes still zero.
                    return sArr;
                }
            }
            if (stat == 5)
            {
                // For function 5, the two data bytes overwrite the count field of the head. This
                // gives node, 5, address, value, and then CRC in an 8-byte frame.
                Array.Copy(data, 0, sArr, gArr.Length - 2, 2);
            }

            // The CRC covers every byte except the last two and is stored low byte first.
            uStoreIndex = MyConvert.Crc16(sArr, sArr.Length - 2);
            sArr[sArr.Length - 2] = (byte)(uStoreIndex & 0xFF);
            sArr[sArr.Length - 1] = (byte)(uStoreIndex >> 8);

            return sArr;
        } //指令包体 添加modbus的包体数据
        #endregion
        //-------------------------------------------------

        #region CommandArrangeFunction
        private byte[] CommandArrangeFunction(int addr, int FunctionNumber, int RegisterNumber, byte[] havingSendData, int VariableLen)
        {//havingSendData为写寄存器变量缓存区已经获取值  VariableLen为固定区间内写的数据长度 1表示0x0001
            // Lays out a function-16 style write: addr, function, register high and low, a
            // register count of VariableLen, a byte count of VariableLen*2, the data, and the CRC.
            // The frame is havingSendData.Length + 9 bytes.
            try
            {
                int StoreIndex = havingSendData.Length;

                //fixed region
                byte[] SendData = new byte[StoreIndex + 9];
                // Convert.ToByte throws OverflowException for values above 255. An addr of 300, or
                // a VariableLen of 128 (byte count 256), ends in the catch below.
                SendData[0] = Convert.ToByte(addr);
                SendData[1] = Convert.ToByte(FunctionNumber);
                SendData[2] = Convert.ToByte(RegisterNumber >> 8);
                SendData[3] = Convert.ToByte(RegisterNumber & 0xFF);//寄存器地址
                SendData[4] = 0x00;
                // The register count's high byte is always 0, so VariableLen must fit in one byte.
                SendData[5] = Convert.ToByte(VariableLen);//0x01
                SendData[6] = Convert.ToByte(VariableLen * 2);//数据长度
                //variable region
                Array.Copy(havingSendData, 0, SendData, 7, StoreIndex);


                // The CRC is computed over all bytes before the last two and written low byte
                // first.
                StoreIndex = MyConvert.Crc16(SendData, SendData.Length - 2);

                SendData[SendData.Length - 2] = (byte)(StoreIndex & 0xFF);
                SendData[SendData.Length - 1] = (byte)(StoreIndex >> 8);

                return SendData;
            }
            catch (Exception ex)
            {
                // On any failure the exception text is logged and a one-byte array is returned in
                // place of a frame. Callers pass that array on to SendDataToSerialPort.
                byte[] null_value = new byte[1];
                Printf("@@@@@@@@@@@@@@@@@@@@\r\n" + ex.ToString() + "\r\n");
                return null_value;
            }
        }
        //-------------------------------------------------
        private byte[] CommandArrangeFunction2(int addr, int FunctionNumber, int RegisterNumber, byte[] havingSendData, int U8VariableLen)
        {
            try
            {
                //havingSendData为写寄存器变量缓存区已经获取值
                int H2VariableLen = 0;
                // The byte length is rounded up to even and then 2 more bytes are added: 5 becomes
                // 6 and then 8, giving 4 registers; 4 becomes 6, giving 3 registers.
                if ((U8VariableLen % 2) != 0)
                {
                    U8VariableLen++;
                    U8VariableLen += 2;
                    H2VariableLen = U8VariableLen / 2;
                }
                else
                {
                    U8VariableLen += 2;
                    H2VariableLen = U8VariableLen / 2;
                }

                //fixed region
                byte[] SendData = new byte[U8VariableLen + 9];
                // The frame is U8VariableLen + 9 bytes, and U8VariableLen bytes are copied from
                // havingSendData. The source must therefore hold at least the rounded-up-plus-2
                // length, or the copy throws and the catch returns one byte.
                SendData[0] = Convert.ToByte(addr);
                SendData[1] = Convert.ToByte(FunctionNumber);
                SendData[2] = Convert.ToByte(RegisterNumber >> 8);
                SendData[3] = Convert.ToByte(RegisterNumber & 0xFF);//寄存器地址
                SendData[4] = 0x00;
                SendData[5] = Convert.ToByte(H2VariableLen);//0x01
                SendData[6] = Convert.ToByte(U8VariableLen);//数据长度
                //variable region
                Array.Copy(havingSendData, 0, SendData, 7, U8VariableLen);

                // The CRC covers the header and data and is appended low byte first.
                int StoreIndex = MyConvert.Crc16(SendData, SendData.Length - 2);

                SendData[SendData.Length - 2] = (byte)(StoreIndex & 0xFF);
                SendData[SendData.Length - 1] = (byte)(StoreIndex >> 8);

                return SendData;
            }
            catch (Exception ex)
            {
                // Failure handling matches CommandArrangeFunction: log, then return a one-byte
                // array.
                byte[] null_value = new byte[1];
                Printf("\r\nCommandArrangeFunction2" + ex.ToString() + "\r\n");
                return null_value;
            }
        }
        //-------------------------------------------------
        #region Serise Function
        private byte[] CommandArrangeFunctionLastAddZero(int addr, int FunctionNumber, int RegisterNumber, byte[] havingSendData, int RegisterLen)
        {
            // Writes RegisterLen registers no matter how long havingSendData is. The data area is
            // RegisterLen*2 bytes, and any bytes the data does not fill stay zero.
            try
            {
                //havingSendData为写寄存器变量缓存区已经获取值
                int StoreIndex = havingSendData.Length;
                //fixed region
                byte[] SendData = new byte[(RegisterLen * 2) + 9];
                // With RegisterLen 20, the frame is 49 bytes. The data may be shorter than 40
                // bytes, but a longer array makes the copy throw and the catch returns one byte.
                SendData[0] = Convert.ToByte(addr);
                SendData[1] = Convert.ToByte(FunctionNumber);
                SendData[2] = Convert.ToByte(RegisterNumber >> 8);
                SendData[3] = Convert.ToByte(RegisterNumber & 0xFF);//寄存器地址
                SendData[4] = 0x00;
                SendData[5] = Convert.ToByte(RegisterLen);//0x01
                SendData[6] = Convert.ToByte(RegisterLen * 2);//数据长度
                //variable region
                Array.Copy(havingSendData, 0, SendData, 7, StoreIndex);

                // The CRC is taken after the zero padding, so it covers the padded data area.
                StoreIndex = MyConvert.Crc16(SendData, SendData.Length - 2);

                SendData[SendData.Length - 2] = (byte)(StoreIndex & 0xFF);
                SendData[SendData.Length - 1] = (byte)(StoreIndex >> 8);

                return SendData;
            }
            catch (Exception ex)
            {
                byte[] null_value = new byte[1];
                Printf("\r\n CommandArrangeFunction2" + ex.ToString() + "\r\n");
                return null_value;
            }
        }
        #endregion
        //-------------------------------------------------
        #endregion

        #region AskParmeterFunction
        private byte[] AskParmeterFucntion(int addr, int FunctionNumber, int RegisterNumber, int ReadLen)
        {
            try
            {
                // Builds an 8-byte read request: addr, function, register and count both
                // big-endian, and CRC low byte first.
                byte[] SendData = new byte[8];
                SendData[0] = Convert.ToByte(addr);
                SendData[1] = Convert.ToByte(FunctionNumber);
                SendData[2] = Convert.ToByte(RegisterNumber >> 8);
                SendData[3] = Convert.ToByte(RegisterNumber & 0xFF);
                // A ReadLen above 0xFFFF gives a high part over 255, so Convert.ToByte throws and
                // a one-byte array is returned.
                SendData[4] = Convert.ToByte(ReadLen >> 8);
                SendData[5] = Convert.ToByte(ReadLen & 0xFF);

                int StoreIndex = MyConvert.Crc16(SendData, SendData.Length - 2);

                SendData[SendData.Length - 2] = (byte)(StoreIndex & 0xFF);
                SendData[SendData.Length - 1] = (byte)(StoreIndex >> 8);

                return SendData;
            }
            catch (Exception ex)
            {
                byte[] null_value = new byte[1];
                Printf("@\r\n CommandArrangeFunction2" + ex.ToString() + "\r\n");
                return null_value;
            }
        }
        #endregion
        //-------------------------------------------------
        #region 读取设备当前时间
        private void ReadCurrentTime()
        {
            // Reads 4 registers at 0x0110 from dev_addr with function 3 and shows the result in
            // label_time.
            try
            {
                //function number-->modbus 3 read_register
                byte[] timeBytes = new byte[0x80];
                int num1 = 0;
                int FunctionNumber = 3;
                byte FunNumberBute = (byte)FunctionNumber;
                // With no data and function 3, SendTrainCyclostyle builds an 8-byte request.
                byte[] TXdata = SendTrainCyclostyle(dev_addr, null, 0x0110, 4, FunNumberBute);

                SendDataToSerialPort(TXdata);
                if (WaitRespondData(dev_addr, 3, 8, WatiTime))
                {
                    // response[2] is the reply's byte count. The data bytes start at offset 3 and
                    // are copied to timeBytes from index 0.
                    for (int i = 0; i < response[2]; i++)
                    {
                        timeBytes[num1] = response[i + 3];
                        num1++;
                    }
                    // Each time byte is printed as two hex digits and shown as decimal digits. The
                    // year byte is parsed back from that text, so 0x15 gives "15" and then 2000 +
                    // 15.
                    string data_1 = timeBytes[0].ToString("X2");
                    int year = 2000 + int.Parse(data_1);
                    // A byte with a hex letter digit, such as 0x1A, makes int.Parse throw. The
                    // catch then logs it and label_time keeps its old text.
                    label_time.Text = year.ToString() + "-" + timeBytes[1].ToString("X2") + "-" + timeBytes[2].ToString("X2") + " " + timeBytes[3].ToString("X2") + ":" + timeBytes[4].ToString("X2") + ":" + timeBytes[5].ToString("X2");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 读取485模式 异常：" + ex.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;/////close thread
            }
        }
        #endregion
        //-------------------------------------------------
    }
}
