/*
 * Turns the typed hex text into bytes, appends a Modbus CRC when it is checked, writes the bytes
 * to serial port 1, and echoes them to the log.
 */
using System;
using MyConvertSpace;

namespace TALVEBEX
{
    public partial class WifiF1
    {
        /// <summary>HEX 发送：16 进制字符转为字节，勾选 CRC16 时追加校验（低字节在前）</summary>
        private void ButtonSendHexData()
        {
            // Spaces are removed, so "01 03" is accepted.
            byte[] hexChars = System.Text.Encoding.ASCII.GetBytes(textBox_comsend.Text.Replace(" ", ""));
            // Checking here keeps StringToHex from throwing; empty input passes and writes zero
            // bytes.
            if (hexChars.Length % 2 != 0 || Array.Exists(hexChars, c => !Uri.IsHexDigit((char)c)))
            {
                Printf("请输入偶数位16进制字符！");
                Printf("\r\n");
                return;
            }
            byte[] data = MyConvert.StringToHex(hexChars, hexChars.Length);
            if (CRC16Enable.Checked)
            {
                int crc = MyConvert.Crc16(data, data.Length);
                Array.Resize(ref data, data.Length + 2);
                // The CRC goes low byte first, as Modbus expects.
                data[data.Length - 2] = (byte)(crc & 0xFF);
                data[data.Length - 1] = (byte)(crc >> 8);
            }
            serialPort1.Write(data, 0, data.Length);
            Printf("\r\n<-Tx:");
            foreach (byte b in data)
            {
                Printf(b.ToString("X2") + " ");
            }
            Printf("\r\n");
        }
    }
}
