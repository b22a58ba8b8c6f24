/*
 * Handles the serial side of the device link: incoming bytes are appended to the shared response
 * buffer, each send first clears that buffer and logs the frame in hex, and the wait methods poll
 * the buffer until a CRC-valid reply with the expected address and function arrives or the time
 * budget runs out. Reads use function 3 and writes use function 16. After a successful
 * ReadRegisters the reply stays in response, so RegisterValue, RegisterValue32, RegisterString and
 * RegisterBytes must be called before the next send clears it. The receive handler and
 * SendDataToSerialPort both lock on response, so a clear never interleaves with an append.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using MyConvertSpace;

namespace TALVEBEX
{
    /// <summary>
    /// LTE443 串口核心：接收、发送、等待应答、收发显示，以及读写组共用的寄存器读写
    /// </summary>
    public partial class LTE443 : NormalFromClass
    {
        private Thread MainThread;
        private Thread relayThread;
        //等待应答时的轮询间隔(ms)
        private int SerialPortWatiTime = 10;

        #region 读写寄存器地址
        /// <summary>
        /// Register addresses used with function 3 and function 16; a trailing number is how many
        /// 16-bit registers the item spans, so APN_USER's 30 registers hold up to 60 bytes of text.
        /// </summary>
        private const int RELINK_TIME = 0x4000;
        private const int RELINK_OUTTIME = 0x4001;
        private const int RECEIVE_OUTTIME = 0x4002;
        private const int RESET_TIME = 0x4003;
        private const int APN_USER = 0x4010;                  //30
        private const int APN_PASSWORD = 0x4030;              //30
        private const int EQUIPMENT_LABLE = 0x4050;           //30
        private const int SWITCH_OUTPUT_REPORT = 0x4070;
        private const int SWITCH_INPUT_REPORT = 0x4071;
        private const int TEMPERATURE_REPORT = 0x4072;
        private const int TEMPERATURE_MODE_REPORT = 0x4073;
        private const int VOLTAGE_REPORT = 0x4074;
        private const int VOLTAGE_MODE_REPORT = 0x4075;
        private const int CURRENT_REPORT = 0x4076;
        private const int CURRENT_MODE_REPORT = 0x4077;
        private const int REPORT_TIME = 0x4078;
        private const int REPORT_TYPE = 0x4079;
        private const int LORA_POWER = 0x4080;
        private const int LORA_TX_FREQUENCY = 0x4081;         //2
        private const int LORA_RX_FREQUENCY = 0x4083;         //2
        private const int LORA_ENCRYPT_ENABLE = 0x4085;
        private const int LORA_ADDRESS = 0x4086;
        private const int LORA_WORK_MODE = 0x4087;
        private const int LORA_WEAKUP = 0x4088;
        private const int LORA_AIR_SPEED = 0x4089;
        private const int LORA_COUNTERPARTS_ADDRESS = 0x408A;
        private const int LORA_COUNTERPARTS_FREQUENCY = 0x408B; //2
        private const int LORA_ENCRYPT_KEY = 0x4090;          //8
        /// <summary>
        /// Condition group n starts at 0x4100 + (n - 1) * 0x10, so group 3 starts at 0x4120.
        /// </summary>
        private const int CONDITIONAL = 0x4100;               //8 组，每组 0x10
        private const int IMEI_NUMBER = 0x4200;               //8
        private const int ICCID_NUMBER = 0x4208;              //10
        private const int CSQ_NUMBER = 0x4212;
        private const int BASE_STATION = 0x4213;              //2
        /// <summary>
        /// Lies outside the 0x4xxx block.
        /// </summary>
        private const int GPS_INFORMATION = 0x21B0;           //4，与定时上报的 GPS 组相同
        private const int WIFI_MAC = 0x4300;                  //3
        private const int WIFI_SSID = 0x4310;                 //16
        private const int WIFI_PASSWORD = 0x4320;             //16
        private const int WIFI_NET_MODE = 0x4330;
        private const int WIFI_NET_PORT = 0x4331;
        private const int WIFI_DHCP_MODE = 0x4332;
        private const int WIFI_DHCP_IP = 0x4333;              //2
        private const int WIFI_DHCP_GATEWAY = 0x4335;         //2
        private const int WIFI_DHCP_DNS = 0x4337;             //2
        private const int WIFI_DHCP_SUBMASK = 0x4339;         //2
        private const int WIFI_NET_IP = 0x4340;               //30
        #endregion

        #region 串口收发
        /// <summary>串口接收：数据累积到 response，长度 ReceiveLen</summary>
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Returning early here leaves unread bytes in the driver buffer.
            if (closing)
            {
                return;
            }
            try
            {
                listening = true;
                lock (response)//发送时清空接收区与此处不交错
                {
                    // Bytes are appended at ReceiveLen, so a reply split across several events
                    // builds up into one frame.
                    int n = serialPort1.BytesToRead;
                    if (ReceiveLen + n > response.Length)
                    {
                        // If the new bytes would overrun response, the driver input is discarded
                        // and the bytes already gathered are kept; the new bytes are lost.
                        serialPort1.DiscardInBuffer();
                        return;
                    }
                    ReceiveLen += serialPort1.Read(response, ReceiveLen, n);
                    // repeatCount is reset whenever data arrives, on send, and when a received
                    // frame is displayed.
                    repeatCount = 0;
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 接收数据 异常：" + ex.Message);
            }
            finally
            {
                listening = false;
            }
        }

        /// <summary>清空接收区，发送一帧并显示</summary>
        private void SendDataToSerialPort(byte[] data)
        {
            // A reply that is still pending is printed before it is wiped; displaying it also
            // zeroes ReceiveLen.
            if (ReceiveLen > 0)
            {
                DisplayReceiveOrSendData(response, ReceiveLen, false);//上一帧应答还没显示
            }
            lock (response)
            {
                // Clearing inside the lock keeps a late byte from the previous reply from landing
                // in the fresh buffer as the start of the next frame.
                Array.Clear(response, 0, response.Length);
                ReceiveLen = 0;
                repeatCount = 0;
            }
            serialPort1.Write(data, 0, data.Length);
            DisplayReceiveOrSendData(data, data.Length, true);
        }

        /// <summary>以16进制显示收发的数据；接收的数据显示后清零 ReceiveLen</summary>
        private void DisplayReceiveOrSendData(byte[] data, int len, bool isSend)
        {
            // Bytes are printed as two-digit hex with a trailing space, so 0x01 0x03 appears as
            // "01 03 ".
            StringBuilder text = new StringBuilder(isSend ? "\r\n<-Tx:" : "\r\n->Rx:");
            for (int i = 0; i < len && i < data.Length; i++)
            {
                text.Append(data[i].ToString("X2")).Append(' ');
            }
            if (!isSend)
            {
                // Only ReceiveLen is zeroed, not the bytes, so the register helpers can still read
                // response after the frame is shown.
                ReceiveLen = 0;
                repeatCount = 0;
            }
            Printf(text.ToString());
        }

        /// <summary>收到一帧完整（CRC 正确）的应答</summary>
        private bool FrameComplete()
        {
            int len = ReceiveLen;
            // Five bytes is the shortest reply: address, function, one byte and two CRC bytes. A
            // zero CRC over the whole frame, CRC bytes included, marks the frame as intact.
            return len >= 5 && MyConvert.Crc16(response, len) == 0;
        }

        /// <summary>等待写寄存器（或其它）应答：地址、功能码一致且 CRC 正确</summary>
        private bool WaitRespondData(int headAddress, int FucntionNumber, int TimeNumber)
        {
            for (int num = 0; num < TimeNumber && comport_opend; num += SerialPortWatiTime)
            {
                if (FrameComplete())
                {
                    // The first intact frame decides the result, so a reply from another address
                    // or an exception reply ends the wait with false rather than waiting on.
                    return response[0] == headAddress && response[1] == FucntionNumber;
                }
                Thread.Sleep(SerialPortWatiTime);
            }
            // One final check after the budget runs out, or after comport_opend turns false,
            // catches a frame that completed during the last sleep.
            return FrameComplete() && response[0] == headAddress && response[1] == FucntionNumber;
        }

        /// <summary>等待读应答：地址、功能码一致，数据字节数为 DataLen 且 CRC 正确</summary>
        private bool WaitRespondData(int headAddress, int FucntionNumber, int DataLen, int TimeNumber)
        {
            for (int num = 0; num < TimeNumber && comport_opend; num += SerialPortWatiTime)
            {
                if (FrameComplete())
                {
                    // Reading 2 registers gives DataLen 4 and a 9-byte frame: address, function,
                    // byte count, 4 data bytes and 2 CRC bytes. Both the byte-count field and the
                    // actual length must match.
                    return response[0] == headAddress && response[1] == FucntionNumber && response[2] == DataLen && ReceiveLen == DataLen + 5;
                }
                Thread.Sleep(SerialPortWatiTime);
            }
            // Unlike the write wait, there is no final check after the loop, so a frame that
            // completes during the last sleep counts as a timeout.
            return false;
        }

        /// <summary>等待与发出帧相同的应答（写线圈的回显）</summary>
        private bool WaitSpecialData(byte[] sendData, int TimeNumber)
        {
            for (int num = 0; num < TimeNumber && comport_opend; num += SerialPortWatiTime)
            {
                // An echo only counts once at least as many bytes as were sent have arrived; the
                // bytes are then compared one by one, and any difference gives false.
                if (ReceiveLen >= sendData.Length)
                {
                    for (int i = 0; i < sendData.Length; i++)
                    {
                        if (response[i] != sendData[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
                // A shorter frame that already passes CRC, such as a 5-byte exception reply, can't
                // be the echo, so the wait ends at once.
                if (FrameComplete())
                {
                    return false;//异常应答
                }
                Thread.Sleep(SerialPortWatiTime);
            }
            return false;
        }

        /// <summary>按版本调整轮询字串的寄存器地址：3020 起每条 DIGITAL_INPUT 个寄存器，之前 20 个</summary>
        private void ChangePollStrCmdFunction()
        {
            // With PollString1 = X and versionN 3010 the spacing is 20, so PollString2 is X + 20
            // and PollString6 is X + 100.
            int space = versionN >= 3020 ? DIGITAL_INPUT : 20;
            PollString2 = PollString1 + space;
            PollString3 = PollString1 + space * 2;
            PollString4 = PollString1 + space * 3;
            PollString5 = PollString1 + space * 4;
            PollString6 = PollString1 + space * 5;
        }
        #endregion

        #region 读写组共用
        /// <summary>功能码3读 count 个寄存器，成功后数据在 response[3..]</summary>
        private bool ReadRegisters(int RegisterNumber, int count)
        {
            // count registers come back as count * 2 data bytes, which is the byte count the reply
            // is checked against.
            byte[] data = AskParmeterFucntion(dev_addr, 3, RegisterNumber, count);
            SendDataToSerialPort(data);
            return WaitRespondData(dev_addr, 3, count * 2, WatiTime);
        }

        /// <summary>读到的第 index 个寄存器</summary>
        private int RegisterValue(int index)
        {
            // Registers are big-endian: bytes 0x01 0xF4 at response[3..4] give 500 for index 0.
            return response[3 + index * 2] << 8 | response[4 + index * 2];
        }

        /// <summary>读到的两个寄存器合成的32位数（高字在前）</summary>
        private int RegisterValue32(int index)
        {
            // Registers 0x0001 and 0x86A0 give 100000. The shift is done on int, so a high word of
            // 0x8000 or above yields a negative result.
            return RegisterValue(index) << 16 | RegisterValue(index + 1);
        }

        /// <summary>读到的 count 个寄存器中的字符串（遇 0 结束）</summary>
        private string RegisterString(int count)
        {
            int len = 0;
            // Scanning stops at the first zero byte or after count * 2 bytes, whichever comes
            // first.
            while (len < count * 2 && response[3 + len] != 0)
            {
                len++;
            }
            return Encoding.Default.GetString(response, 3, len);
        }

        /// <summary>读到的前 len 个字节，hex 为真时显示为16进制字符</summary>
        private string RegisterBytes(int len, bool hex)
        {
            if (!hex)
            {
                // In text mode all len bytes are decoded, zeros included.
                return Encoding.Default.GetString(response, 3, len);
            }
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < len; i++)
            {
                // Hex output has no separators: bytes 0x41 0x0D become "410D".
                text.Append(response[3 + i].ToString("X2"));
            }
            return text.ToString();
        }

        /// <summary>读 count 个寄存器的字符串到文本框</summary>
        private bool ReadStringTo(System.Windows.Forms.Control box, int RegisterNumber, int count)
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(RegisterNumber, count)) return false;
            LoadTextBoxText(box, RegisterString(count));
            return true;
        }

        /// <summary>读一个寄存器的数值到文本框</summary>
        private bool ReadNumberTo(System.Windows.Forms.Control box, int RegisterNumber)
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(RegisterNumber, 1)) return false;
            LoadTextBoxText(box, RegisterValue(0).ToString());
            return true;
        }

        /// <summary>读一个寄存器作为下拉框的选项</summary>
        private bool ReadIndexTo(System.Windows.Forms.ComboBox box, int RegisterNumber)
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(RegisterNumber, 1)) return false;
            // A value beyond the list leaves the current selection untouched and reports failure.
            if (RegisterValue(0) >= box.Items.Count) return false;//设备的值不在选项内
            LoadComboBoxSelectedIndex(box, RegisterValue(0));
            return true;
        }

        /// <summary>功能码16写寄存器（数据已按寄存器排好），等待应答</summary>
        private void WriteRegisters(string name, int RegisterNumber, byte[] Pdata, int count)
        {
            int FunctionNumber = 0x10;
            byte[] sendtemp = SendTrainCyclostyle(dev_addr, Pdata, RegisterNumber, count, (byte)FunctionNumber);
            SendDataToSerialPort(sendtemp);
            // Failure is only printed; callers get no result and go on to their next step.
            if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
            {
                Printf("\r\n 设置 " + name + " 错误：");
            }
        }

        /// <summary>写一个寄存器</summary>
        private void WriteRegister(string name, int RegisterNumber, int value)
        {
            byte[] Pdata = new byte[2];
            // Only the low 16 bits are sent: 500 becomes 0x01 0xF4.
            Pdata[0] = (byte)(value >> 8);
            Pdata[1] = (byte)(value & 0xff);
            WriteRegisters(name, RegisterNumber, Pdata, 1);
        }

        /// <summary>写两个寄存器的32位数（高字在前）</summary>
        private void WriteRegister32(string name, int RegisterNumber, int value)
        {
            byte[] Pdata = new byte[4];
            // The high word goes first, matching RegisterValue32: 100000 becomes 00 01 86 A0.
            Pdata[0] = (byte)(value >> 24);
            Pdata[1] = (byte)(value >> 16);
            Pdata[2] = (byte)(value >> 8);
            Pdata[3] = (byte)(value & 0xff);
            WriteRegisters(name, RegisterNumber, Pdata, 2);
        }

        /// <summary>把字符串写入 count 个寄存器（不足补 0）</summary>
        private void WriteString(string name, int RegisterNumber, string text, int count)
        {
            byte[] back_byte = new byte[count * 2];
            // Text is trimmed before encoding with Encoding.Default, the encoding RegisterString
            // uses to decode.
            byte[] input_Str_byte = Encoding.Default.GetBytes(text.Trim());
            // Text must be strictly shorter than the area, so at least one zero byte always ends
            // it: 30 registers take at most 59 bytes. Text that is too long is reported and
            // nothing is sent.
            if (input_Str_byte.Length >= back_byte.Length)
            {
                Printf("\r\n 设置 " + name + " 内容过长");
                return;
            }
            input_Str_byte.CopyTo(back_byte, 0);
            WriteRegisters(name, RegisterNumber, back_byte, count);
        }
        #endregion
    }
}
