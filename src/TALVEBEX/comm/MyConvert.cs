/*
 * Static helpers for a Modbus CRC16, text or int to bool, and ASCII hex digits to bytes; the hex
 * send path calls StringToHex and then Crc16.
 */
using System;

namespace MyConvertSpace
{
    /// <summary>数据转换与 Modbus CRC16 校验</summary>
    public static class MyConvert
    {
        /// <summary>Modbus CRC16（多项式 0xA001，初值 0xFFFF），低字节先发；连同 CRC 计算整帧得 0</summary>
        public static int Crc16(byte[] data, int len)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                // Each byte is XORed into the low 8 bits and then shifted out bit by bit; with len
                // 0 the result stays 0xFFFF.
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }

        /// <summary>"1"、"true" 为真，其余为假</summary>
        public static bool StringToBool(this string str)
        {
            // A null str throws here; " TRUE " gives true, "yes" gives false.
            str = str.Trim();
            return str == "1" || str.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IntToBool(int value)
        {
            return value != 0;
        }

        /// <summary>十六进制字符（ASCII 字节）两两转为字节</summary>
        public static byte[] StringToHex(byte[] hexChars, int len)
        {
            // An odd len drops the last digit, e.g. len 5 gives 2 bytes; "0A1F" gives {0x0A,
            // 0x1F}, and a non-hex pair throws FormatException.
            byte[] result = new byte[len / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToByte(System.Text.Encoding.ASCII.GetString(hexChars, 2 * i, 2), 16);
            }
            return result;
        }
    }
}
