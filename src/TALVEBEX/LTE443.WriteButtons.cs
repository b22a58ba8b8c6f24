/*
 * Drives part of a device configuration form. The *_TypeChange methods rebuild the length
 * drop-down in ReportAddressLenArry whenever the start drop-down at the same index in
 * ReportStartAddressArry changes. GenerateALLCommand packs a data type, start position and length
 * into a four-byte report entry, and GetReportType and GetReportStartAddress turn a code back into
 * a type and a start index. Button handlers send settings in two ways: the 4G group starts one
 * worker Thread, guarded by the shared isThreadAlive flag and stored in MainThread, while most of
 * the rest pass a setter to AddMyList. CheckResponse accepts a frame when MyConvert.Crc16 over it
 * gives zero.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MyConvertSpace;//数据转换 crc 校验使用
using System.IO.Ports;//串口
using System.Threading;

namespace TALVEBEX
{
    public partial class LTE443 : NormalFromClass
    {
        #region 变量和函数
        #region 电压电流温度点改变
        //电压
        private void Voltage_TypeChange(int Index)
        {
            // The selected start channel (0 = channel 1 … 2 = channel 3) picks which lengths are
            // offered. Each list runs from the most channels to the fewest, so item i means "from
            // Start, report 3 - Start - i channels". GenerateALLCommand turns that back into a
            // count. Any SelectedIndex outside 0..3, including -1 when nothing is chosen, matches
            // no case and leaves the length list as it was.
            switch (ReportStartAddressArry[Index].SelectedIndex)
            {
                // Starting at channel 1, all three voltage channels can be reported, so three
                // lengths are offered.
                case 0://
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "电压1,2,3上报",
                        "电压1,2上报",
                        "仅电压1上报"});
                    // Selecting item 0 after every rebuild keeps the length box from being left at
                    // -1, which GenerateALLCommand would treat as "nothing selected" and blank
                    // out.
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 1://
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "电压2,3上报",
                        "仅电电压2上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 2://
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "仅电压3上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                // There are only three voltage channels, so a fourth start position has no valid
                // length and gets a single error entry instead.
                case 3://
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "发生错误"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
            }
        }
        //电流
        private void Current_TypeChange(int Index)
        {
            // Same scheme as Voltage_TypeChange, for the three current channels: item i after a
            // rebuild means 3 - Start - i channels starting at the chosen one.
            switch (ReportStartAddressArry[Index].SelectedIndex)
            {
                case 0:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "电流1,2,3上报",
                        "电流1,2上报",
                        "仅电流1上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 1:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "电流2,3上报",
                        "仅电电流2上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 2:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "仅电流3上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                // A fourth start position exceeds the three current channels and gets only the
                // error entry.
                case 3:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "发生错误"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
            }
        }
        //温度
        private void Temperature_TypeChange(int Index)
        {
            // There is one temperature channel, so the start selection is not read and the list
            // always holds a single entry.
            ReportAddressLenArry[Index].Items.Clear();
            ReportAddressLenArry[Index].Items.AddRange(new object[] {
                    "仅温度1上报"});
            ReportAddressLenArry[Index].SelectedIndex = 0;
        }
        //按键
        private void Key_TypeChange(int Index)
        {
            // Keys have four channels, so every start index 0..3 is valid. Start 0 offers four
            // lengths and Start 3 offers one, and item i means 4 - Start - i keys.
            switch (ReportStartAddressArry[Index].SelectedIndex)
            {
                case 0://
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "按键1,2,3,4上报",
                        "按键1,2,3上报",
                        "按键1,2上报",
                        "仅按键1上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 1:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "按键2,3,4上报",
                        "按键2,3上报",
                        "仅按键2上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 2:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "按键3,4上报",
                        "仅按键3上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                // Starting at key 4 leaves exactly one key to report.
                case 3:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "仅按键4上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
            }
        }
        //脉冲
        private void Pulse_TypeChange(int Index)
        {
            // Same four-channel scheme as Key_TypeChange, applied to the pulse counters: item i is
            // 4 - Start - i counters from the chosen start.
            switch (ReportStartAddressArry[Index].SelectedIndex)
            {
                case 0:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "脉冲1,2,3,4上报",
                        "脉冲1,2,3上报",
                        "脉冲1,2上报",
                        "仅脉冲1上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 1:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "脉冲2,3,4上报",
                        "脉冲2,3上报",
                        "仅脉冲2上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 2:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "脉冲3,4上报",
                        "仅脉冲3上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
                case 3:
                    ReportAddressLenArry[Index].Items.Clear();
                    ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "仅脉冲4上报"});
                    ReportAddressLenArry[Index].SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Used when a report slot is switched off. It replaces the length list with one "关闭" entry
        /// and selects it, so the box never holds a stale length from an earlier type.
        /// </summary>
        private void CloseChange(int Index)
        {
            ReportAddressLenArry[Index].Items.Clear();
            ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "关闭"});
            ReportAddressLenArry[Index].SelectedIndex = 0;
        }
        #endregion
        #region 设置定时发送数据
        //生成某段数据
        private byte[] GenerateALLCommand(int type, int Start, int Len)
        {
            // Byte 1 carries the code that GetReportType and GetReportStartAddress read back (a
            // base for the type plus Start), and byte 3 carries the number of items. Bytes 0 and 2
            // are 0x00 except in the GPS case.
            byte[] cmdlist = new byte[4];
            switch (type)
            {
                // Switch outputs use base 0x00, so byte 1 is just Start (0..3), which lands in
                // GetReportType's 0x00..0x04 range and reads back as type 0.
                case 0://开关量输出
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(0x00 + Start);
                        cmdlist[2] = 0x00;
                        // Four switch outputs give count = 4 - Len - Start. For example, Start 1
                        // with Len 0 gives 3, and Start 3 with Len 0 gives 1. The byte cast is
                        // unchecked, so a negative difference wraps: -2 becomes 0xFE.
                        cmdlist[3] = (byte)(4 - Len - Start);
                    }
                    break;
                case 1://开关量输入
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(DIGITAL_INPUT + Start);
                        cmdlist[2] = 0x00;
                        // Switch inputs share the four-channel count formula of the outputs and
                        // differ only in the DIGITAL_INPUT base added to Start.
                        cmdlist[3] = (byte)(4 - Len - Start);
                    }
                    break;
                case 2://电压
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(VOLTAGE + Start);
                        cmdlist[2] = 0x00;
                        // Three channels give count = 3 - Len - Start. Taking Len as the position
                        // in the Voltage_TypeChange list: Start 0, Len 0 ("电压1,2,3") gives 3;
                        // Start 0, Len 2 gives 1; Start 1, Len 1 ("仅电电压2") gives 1.
                        cmdlist[3] = (byte)(3 - Len - Start);
                    }
                    break;
                case 3://电流
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(CURRENT + Start);
                        cmdlist[2] = 0x00;
                        // Same three-channel arithmetic as voltage. Start 2 with Len 0 ("仅电流3")
                        // gives 1.
                        cmdlist[3] = (byte)(3 - Len - Start);
                    }
                    break;
                case 4://温度
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(TEMPERATURE + Start);
                        cmdlist[2] = 0x00;
                        // With one temperature channel, the only consistent inputs are Start 0 and
                        // Len 0, which give a count of 1.
                        cmdlist[3] = (byte)(1 - Len - Start);
                    }
                    break;
                case 5://按键
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(KEY + Start);
                        cmdlist[2] = 0x00;
                        // Four keys, so for Start 1, Len 0 ("按键2,3,4") the count is 4 - 0 - 1 = 3.
                        cmdlist[3] = (byte)(4 - Len - Start);
                    }
                    break;
                case 6://脉冲
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = (byte)(PULSECOUNTER + Start);
                        cmdlist[2] = 0x00;
                        // Pulse counters follow the same four-channel formula as keys, offset from
                        // PULSECOUNTER.
                        cmdlist[3] = (byte)(4 - Len - Start);
                    }
                    break;
                case 7://gps信息
                    {
                        // GPS ignores Start and Len and always writes the fixed entry 0x21, 0xB0,
                        // 0x00, 4. GetReportType recognises 0xB0 as type 7.
                        cmdlist[0] = 0x21;
                        cmdlist[1] = 0xb0;
                        cmdlist[2] = 0x00;
                        cmdlist[3] = 4;
                    }
                    break;
                case 8://不上报
                    {
                        // "Not reported" writes an all-zero entry, and so does any unknown type in
                        // the default branch below.
                        cmdlist[0] = 0x00;
                        cmdlist[1] = 0;
                        cmdlist[2] = 0x00;
                        cmdlist[3] = 0;
                    }
                    break;
                default:
                    {
                        cmdlist[0] = 0x00;
                        cmdlist[1] = 0;
                        cmdlist[2] = 0x00;
                        cmdlist[3] = 0x00;
                    }
                    break;
            }
            // -1 is what a WinForms ComboBox reports as SelectedIndex when nothing is selected,
            // and what GetReportStartAddress returns for an unknown code. This check runs after
            // the switch, so it overrides every type, GPS included, and yields the all-zero entry.
            if (Start == -1 || Len == -1)
            {
                cmdlist[0] = 0x00;
                cmdlist[1] = 0;
                cmdlist[2] = 0x00;
                cmdlist[3] = 0x00;
            }
            return cmdlist;
        }
        //GPS信息
        private void GPS_Info(int Index)
        {
            // GPS data has a fixed size, so its length list has a single entry.
            // GetReportStartAddress likewise returns 0 for GPS_INFORMATION.
            ReportAddressLenArry[Index].Items.Clear();
            ReportAddressLenArry[Index].Items.AddRange(new object[] {
                        "GPS 信息定长"});
            ReportAddressLenArry[Index].SelectedIndex = 0;
        }

        //返回该数据类型
        private int GetReportType(int Nunber)
        {
            // The ranges are tested in order and the first match wins. Each is inclusive from its
            // base to base + 4, five codes, although GenerateALLCommand only adds Start values
            // 0..3. A code of 0, which GenerateALLCommand writes for "not reported" and blanked
            // entries, lands in this first range and returns 0. Anything outside every range and
            // not 0xB0 returns 8.
            if (Nunber >= 0x00 && Nunber <= 0x04) { return 0;  }//开关量输出
            else if (Nunber >= DIGITAL_INPUT && Nunber <= DIGITAL_INPUT + 4) { return 1; }//开关量输入
            else if (Nunber >= VOLTAGE && Nunber <= VOLTAGE + 4) { return 2; }//电压
            else if (Nunber >= CURRENT && Nunber <= CURRENT + 4) { return 3; }//电流
            else if (Nunber >= TEMPERATURE && Nunber <= TEMPERATURE + 4) { return 4; }//温度
            else if (Nunber >= KEY && Nunber <= KEY + 4) { return 5; }//按键
            else if (Nunber >= PULSECOUNTER && Nunber <= PULSECOUNTER + 4) { return 6; }//脉冲
            else if (Nunber == 0xB0) { return 7; }//GPS信息
            else { return 8; }//不上报
        }
        //返回该数据索引
        private int GetReportStartAddress(int Nunber)
        {
            // Maps a code back to its start position. The listed codes come in blocks of four
            // whose low part is 0..3, and each returns that offset. Any other code, including base
            // + 4, which GetReportType still accepts, falls through to -1.
            switch (Nunber)
            {
                case 0x00: return 0; //
                case 0x01: return 1; //
                case 0x02: return 2; //
                case 0x03: return 3; //

                case 0x20: return 0; //
                case 0x21: return 1; //
                case 0x22: return 2; //
                case 0x23: return 3; //

                case 0x80: return 0; //
                case 0x81: return 1; //
                case 0x82: return 2; //
                case 0x83: return 3; //

                case 0xC0: return 0; //
                case 0xC1: return 1; //
                case 0xC2: return 2; //
                case 0xC3: return 3; //

                case 0xA0: return 0; //
                case 0xA1: return 1; //
                case 0xA2: return 2; //
                case 0xA3: return 3; //

                case 0x40: return 0; //
                case 0x41: return 1; //
                case 0x42: return 2; //
                case 0x43: return 3; //

                case 0x60: return 0; //
                case 0x61: return 1; //
                case 0x62: return 2; //
                case 0x63: return 3; //

                // GPS has only one position, so its code maps to start 0, matching the single
                // entry built by GPS_Info.
                case GPS_INFORMATION: return 0; //
            }
            // -1 passed on as Start makes GenerateALLCommand emit the all-zero entry.
            return -1;
        }
        #endregion
        #endregion


        #region 校验函数
        /// <summary>
        /// 信息校验，如果校验成功则返回true
        /// </summary>
        /// <param name="response">待检测数组</param>
        /// <param name="len">待检测的长度</param>
        /// <returns></returns>
        public static bool CheckResponse(byte[] response, int len)
        {
            // len is the byte count handed to Crc16, and the frame is accepted only when that
            // result is exactly zero. len larger than response.Length depends on how Crc16 treats
            // it and is not checked here.
            if (MyConvertSpace.MyConvert.Crc16(response, len) == 0x00)
                return true;
            return false;
        }
        #endregion

        #region 发送数据到模块

        #region 4G

        /// <summary>
        /// Every 4G button repeats one pattern: skip if a worker is running, set isThreadAlive,
        /// store a new Thread in MainThread and start it, so at most one of these settings is in
        /// progress at once.
        /// </summary>
        private void Button37_Click(object sender, EventArgs e)
        {
            try
            {
                // A click while a worker is busy returns silently, with no message and nothing
                // queued, so the user must click again later.
                if (isThreadAlive)
                {
                    return;
                }
                // The flag is set before Start so a second click arriving before the worker begins
                // still sees it as busy.
                isThreadAlive = true;
                MainThread = new Thread(SetRelinkTime);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 重连时间 异常：" + error.Message.ToString());
                // Here the flag is cleared only if creating or starting the thread throws.
                // Clearing it after a normal run is left to the worker; dtu_reg_set and
                // dtu_HeartInformation_set do so on their early-exit and error paths.
                isThreadAlive = false;
            }
        }

        #region //设置重连超时
        private void Button39_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Same single-worker gate as Button37_Click, running SetRelinkOutTime on the new
                // thread.
                MainThread = new Thread(SetRelinkOutTime);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 重连超时 异常：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        #endregion

       //接收超时
        private void Button40_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Runs SetReceiveOutTimeFunction on its own thread under the isThreadAlive gate.
                MainThread = new Thread(SetReceiveOutTimeFunction);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 接收超时 异常：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }


        #region //恢复默认
        private void button102_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts SetResetTimeFunction through the same gate.
                MainThread = new Thread(SetResetTimeFunction);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 接收超时 异常：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        #endregion

        //登录包要求 RTU_REG_MODE
        private void Button60_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_reg_mode_set on a worker thread under the shared gate.
                MainThread = new Thread(rtu_reg_mode_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 注册包发送方式：" + error.Message.ToString());
                isThreadAlive = false;
            }
        } 
        //注册包数据
        private void Button59_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // dtu_reg_set below reads the form and then sends length and content, all on this
                // worker thread.
                MainThread = new Thread(dtu_reg_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 注册包数据：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        /// <summary>
        /// Runs on the MainThread worker started by Button59_Click. It reads dtu_reg and checkBox1,
        /// stores the payload in rtu_reg_data_pre and its byte count in registerLen, shows the
        /// count, and then calls the length setter before the data setter.
        /// </summary>
        private void dtu_reg_set()
        {
            try
            {
                if (checkBox1.Checked)
                {
                    string regText = dtu_reg.Text;
                    // In hex mode two characters make one byte, so an odd count cannot be split
                    // into bytes. The input is rejected, the gate is cleared and nothing is sent.
                    if (regText.Length % 2 != 0)
                    {
                        MessageBox.Show("注册包内容为HEX输入，不能为单数", "错误提示");
                        isThreadAlive = false;
                        return;
                    }
                    rtu_reg_data_pre = regText;
                    // Byte count for hex text: "A1B2C3" is 6 characters and gives registerLen 3.
                    registerLen = regText.Length / 2;
                    RegisterDataLenLabel.Text = "注册包长度为" + registerLen;
                }
                else
                {
                    string regText = dtu_reg.Text;
                    rtu_reg_data_pre = regText;
                    // In text mode each character is counted as one, so "ABC" gives 3. Multi-byte
                    // characters are still counted once each here.
                    registerLen = regText.Length;
                    RegisterDataLenLabel.Text = "注册包长度为" + registerLen;
                }
                // The length setting is issued before the content, both from this same thread.
                rtu_reg_dataLEN_set();
                rtu_reg_data_set();    
            }
            catch (Exception error)
            {
                Printf("\r\n 设置注册包内容：" + error.Message.ToString());
                // Clearing the flag on failure lets the next 4G button start a worker again.
                isThreadAlive = false;
            }
        }
        //心跳时间
        private void Button56_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_dtu_HeartTime_set on the worker thread under the shared gate.
                MainThread = new Thread(rtu_dtu_HeartTime_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 远程服务器端口：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }       
        private void Button54_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // dtu_HeartInformation_set below validates the heartbeat text and then sends its
                // length and content.
                MainThread = new Thread(dtu_HeartInformation_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 心跳内容：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        /// <summary>
        /// Mirrors dtu_reg_set for the heartbeat packet: checkBox2 chooses hex or text,
        /// HeartData_Text keeps the payload, HeartDataLen the byte count, then length is sent
        /// before content.
        /// </summary>
        private void dtu_HeartInformation_set()
        {
            try
            {
                if (checkBox2.Checked)
                {
                    // Only the hex branch trims, and it writes the trimmed text back into the box.
                    // For example, " 0A0B " becomes "0A0B", which has even length, gives 2 bytes,
                    // and stays visible to the user.
                    HeartData.Text = HeartData.Text.Trim();
                    if (HeartData.Text.Length % 2 != 0)
                    {
                        // Odd hex length stops here, with the gate cleared and nothing sent.
                        MessageBox.Show("心跳包输入为HEX，不能为奇数个", "错误提示");
                        isThreadAlive = false;
                        return;
                    }
                    HeartData_Text = HeartData.Text;
                    HeartDataLen = HeartData_Text.Length / 2;
                    HeartDataLenLabel.Text = "心跳包长度为" + HeartDataLen;
                }
                else
                {
                    HeartData_Text = HeartData.Text;
                    // Text mode keeps surrounding spaces and counts every character, so " hi "
                    // gives a length of 4.
                    HeartDataLen = HeartData_Text.Length;
                    HeartDataLenLabel.Text = "心跳包长度为" + HeartDataLen;
                }
                // Length before content, the same order as the registration packet.
                rtu_dtu_HeartDataLen_set();
                rtu_dtu_HeartData_set();
            }
            catch (Exception error)
            {
                Printf("\r\n 心跳设置心跳内容内容：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button41_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // The APN name, user and password each have their own button and worker; they are
                // sent one at a time because the gate allows only one worker.
                MainThread = new Thread(rtu_dtu_apn_name_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 设置 APN地址 异常：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }

        private void Button42_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_dtu_apn_user_set through the gate.
                MainThread = new Thread(rtu_dtu_apn_user_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 设置 APN账户 异常：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }

        private void Button43_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_dtu_apn_pwd_set through the gate.
                MainThread = new Thread(rtu_dtu_apn_pwd_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 设置 APN密码 异常：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button46_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // The MQTT settings (address, port, user, password, client ID, subscribe and
                // publish topics, enable, SSL) are each sent by a separate worker through the same
                // gate.
                MainThread = new Thread(rtu_MqttAddress_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n MQTT地址：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button45_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_MQTTPort_set.
                MainThread = new Thread(rtu_MQTTPort_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n MQTT端口：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button44_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_MQTTID_set.
                MainThread = new Thread(rtu_MQTTID_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n MQTT用户名：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button50_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_MQTTPassword_set.
                MainThread = new Thread(rtu_MQTTPassword_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n MQTT用户密码：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button49_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_ClientID_set.
                MainThread = new Thread(rtu_ClientID_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n MQTTClientID：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button48_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_Subscribe_set.
                MainThread = new Thread(rtu_Subscribe_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 订阅主题：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button53_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_Push_set.
                MainThread = new Thread(rtu_Push_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 推送主题：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button52_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_MQTTEnable_set.
                MainThread = new Thread(rtu_MQTTEnable_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n MQTT使能：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button51_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts SetSSLEMode.
                MainThread = new Thread(SetSSLEMode);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n SSL加密：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_dtu_tcpOrudp_set on the worker thread.
                MainThread = new Thread(rtu_dtu_tcpOrudp_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 远程服务器地址：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button58_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_dtu_ip_set on the worker thread.
                MainThread = new Thread(rtu_dtu_ip_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 远程服务器地址：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button57_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_dtu_port_set on the worker thread.
                MainThread = new Thread(rtu_dtu_port_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 远程服务器端口：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button63_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Cloud mode, account and password are three separate workers under the same gate.
                MainThread = new Thread(rtu_cloudmode_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 云模式：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }

        private void Button62_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_cloudid_set.
                MainThread = new Thread(rtu_cloudid_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 云账号：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        private void Button61_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                isThreadAlive = true;
                // Starts rtu_cloudpwd_set.
                MainThread = new Thread(rtu_cloudpwd_set);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 云密码：" + error.Message.ToString());
            }
        }
        #region //++++++++++++设备标签
        private void SetEquipmentLable_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                // The label text is copied into UserLableTextString here on the UI thread, before
                // the worker starts. SetEquipmentLableFunction can then use the field rather than
                // reading the TextBox from another thread.
                UserLableTextString = UserLableText.Text;
                isThreadAlive = true;
                MainThread = new Thread(SetEquipmentLableFunction);
                MainThread.Start();
            }
            catch (Exception error)
            {
                Printf("\r\n 上报时间：" + error.Message.ToString());
                isThreadAlive = false;
            }
        }
        #endregion

        #endregion


        #region 上报
        #region 开关量（共计4路）
        #region //上报使能 设置开关量输出主动上报使能寄存器
        /// <summary>
        /// From here on, handlers do not start a thread or touch isThreadAlive. They hand the
        /// setter to AddMyList, so these clicks are not turned away while a 4G worker is busy.
        /// </summary>
        private void Button14_Click(object sender, EventArgs e)
        {
            try
            {
                // The try only covers handing the delegate to AddMyList; what the setter itself
                // does happens outside this handler.
                AddMyList(SetSwitchOutputReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 上报时间：" + error.Message.ToString());
            }
        }

        #endregion

        #region //开关量主动上报使能寄存器
        private void Button12_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the switch-input report-enable setter to the list.
                AddMyList(SetSwitchInputReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 开关量输入主动上报使能寄存器：" + error.Message.ToString());
            }
        }
        #endregion
        #endregion

        #region 温度
        #region //设置温度上报使能
        private void Button18_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the temperature report-enable setter.
                AddMyList(SetTemperatureReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 设置温度上报使能：" + error.Message.ToString());
            }
        }
        #endregion

        //温度上报类型
        private void Button17_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the temperature report-type setter.
                AddMyList(SetTemperatureModeReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 温度上报类型：" + error.Message.ToString());
            }
        }
        #endregion

        #region 电压
        //电压主动上报使能
        private void Button16_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the voltage report-enable setter.
                AddMyList(SetVoltageReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 电压主动上报使能：" + error.Message.ToString());
            }
        }
        //电压上报格式
        private void Button15_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the voltage report-format setter.
                AddMyList(SetVoltageModeReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 电压主动上报使能：" + error.Message.ToString());
            }
        }
       #endregion

        #region 电流
        //电流主动上报使能
        private void Button22_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the current report-enable setter.
                AddMyList(SetCurrentReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 电压主动上报使能：" + error.Message.ToString());
            }
        }
        //电流上报格式
        private void Button21_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the current report-format setter.
                AddMyList(SetCurrentModeReportEnable);
            }
            catch (Exception error)
            {
                Printf("\r\n 电压主动上报使能：" + error.Message.ToString());
            }
        }
        #endregion

        #region //设置上报格式11位数据
        private void Button35_Click(object sender, EventArgs e)
        {
            try
            {
              // SetReprotTypeAndLenInformation is the setter for the timed report entries; the
              // four-byte layout those entries use is what GenerateALLCommand builds.
              AddMyList(SetReprotTypeAndLenInformation);
            }
            catch (Exception error)
            {
                Printf("\r\n 设置十组定时上报信息：" + error.Message.ToString());
            }
        }
        #endregion

        #region //定时上报数据
        private void SetReportTimebutton_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the timed-report interval setter.
                AddMyList(SetReportTimeFunction);
            }
            catch (Exception error)
            {
                Printf("\r\n 上报时间：" + error.Message.ToString());
            }
        }
        #endregion

        #region //上报格式 定时上报offset
        private void button103_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the report-format and offset setter.
                AddMyList(SetReportTypeFunction);
            }
            catch (Exception error)
            {
                Printf("\r\n 上报格式：" + error.Message.ToString());
            }
        }
        #endregion

        #endregion
        #region  RS485
        #region //设备名称
        private void Button71_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the device-name setter for the RS485 group.
                AddMyList(rtu_dtu_Devname_set);
            }
            catch (Exception error)
            {
                Printf("\r\n  设备名称 异常：" + error.Message.ToString());
            }
        }
        #endregion

        #region //（串口参数）
        private void Button66_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the RS485 serial-parameter setter.
                AddMyList(rs485_uart_set);
            }
            catch (Exception error)
            {
                Printf("\r\n 串口参数：" + error.Message.ToString());
            }
        }
        #endregion

        #region //485 模式
        private void Button67_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the RS485 mode setter.
                AddMyList(rs485_mode_set);
            }
            catch (Exception error)
            {
                Printf("\r\n 485模式：" + error.Message.ToString());
            }
        }
        #endregion

        #region //advance_Count
        private void Button68_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region //状态保持
        private void Button70_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the output-state-hold setter.
                AddMyList(rtu_output_status_set);
            }
            catch (Exception error)
            {
                Printf("\r\n 输出保持状态：" + error.Message.ToString());
            }
        }
        #endregion

        #region //Modbus地址
        private void Button69_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the Modbus address setter.
                AddMyList(rtu_dev_addr_set);
            }
            catch (Exception error)
            {
                Printf("\r\n Modbus地址：" + error.Message.ToString());
            }
        }
        #endregion
        #endregion

        #region TCP

        #region //TCPModbus
        private void button91_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Adds the TCP Modbus setter.
                AddMyList(SetTCPModbus);
            }
            catch (Exception error)
            {
                Printf("\r\n button91_Click_1：" + error.Message.ToString());
            }
        }
        #endregion

        #region //设置透传模式
        private void button96_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the pass-through mode setter.
                AddMyList(SetTrasMode);
            }
            catch (Exception error)
            {
                Printf("\r\n 设置透传模式：" + error.Message.ToString());
            }
        }

        #endregion

        #endregion
        #region 数字量输出
        private void button94_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the digital-output delay setter.
                AddMyList(SetDoDelay);
            }
            catch (Exception error)
            {
                Printf("\r\n 设置Do延时 异常：" + error.Message.ToString());
            }
        }

        #endregion

        #region  lora
        private void Button79_Click(object sender, EventArgs e)
        {
            try
            {
                // LoRa settings (power, TX and RX frequency, encryption, key, addresses, work
                // mode, sleep time, air rate) are each added to the list by their own button.
                AddMyList(SetLoRaPower);
            }
            catch (Exception error)
            {
                Printf("\r\n 模块发射功率：" + error.Message.ToString());
            }
        }
        private void Button78_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the transmit-frequency setter.
                AddMyList(SetTxRadioFrequency);
            }
            catch (Exception error)
            {
                Printf("\r\n 模块发射频率：" + error.Message.ToString());
            }
        }
        private void Button77_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the receive-frequency setter.
                AddMyList(SetRxRadioFrequency);
            }
            catch (Exception error)
            {
                Printf("\r\n 模块接收频率：" + error.Message.ToString());
            }
        }
        private void Button76_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the encryption-enable setter.
                AddMyList(SetEncryptEnabled);
            }
            catch (Exception error)
            {
                Printf("\r\n 模块加密使能：" + error.Message.ToString());
            }
        }
        private void Button75_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the encryption-key setter.
                AddMyList(SetEncryptKey);
            }
            catch (Exception error)
            {
                Printf("\r\n 加密密钥：" + error.Message.ToString());
            }
        }
        private void Button73_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds SetTransAddress.
                AddMyList(SetTransAddress);
            }
            catch (Exception error)
            {
                Printf("\r\n 定点传输地址：" + error.Message.ToString());
            }
        }
        private void Button74_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the LoRa work-mode setter.
                AddMyList(SetLoRaWorkMode);
            }
            catch (Exception error)
            {
                Printf("\r\n 模块工作模式：" + error.Message.ToString());
            }
        }
        private void Button80_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the sleep and wake-up time setter.
                AddMyList(SetSleepWeakUpTime);
            }
            catch (Exception error)
            {
                Printf("\r\n 模块睡眠时间：" + error.Message.ToString());
            }
        }
        private void Button81_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the air transmission-rate setter.
                AddMyList(SetAirTransSpeed);
            }
            catch (Exception error)
            {
                Printf("\r\n 空中传输速率：" + error.Message.ToString());
            }
        }
        private void Button83_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds SetCounterPartsAddress.
                AddMyList(SetCounterPartsAddress);
            }
            catch (Exception error)
            {
                Printf("\r\n 定点传输地址：" + error.Message.ToString());
            }
        }
        private void Button82_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds SetCounterPartsFrequency.
                AddMyList(SetCounterPartsFrequency);
            }
            catch (Exception error)
            {
                Printf("\r\n 定点传输地址：" + error.Message.ToString());
            }
        }
        #endregion

        #region LoRaTAP

        /// <summary>
        /// 轮询间隔
        /// </summary>
        private void Button85_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the polling-interval setter for the LoRaTAP group.
                AddMyList(SetPollTimeFunction);
            }
            catch (Exception error)
            {
                Printf("\r\n 轮询间隔：" + error.Message.ToString());
            }
        }

        /// <summary>
        /// 轮询字符串1
        /// </summary>
        private void Button86_Click(object sender, EventArgs e)
        {
            try
            {
                // Each of the five polling strings has its own setter added separately, so one
                // string can be changed without resending the others.
                AddMyList(SetPollString1Function);
            }
            catch (Exception error)
            {
                Printf("\r\n 轮询字串1：" + error.Message.ToString());
            }
        }

        /// <summary>
        /// 轮询字符串2
        /// </summary>
        private void Button88_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the setter for polling string 2.
                AddMyList(SetPollString2Function);
            }
            catch (Exception error)
            {
                Printf("\r\n 轮询字串2：" + error.Message.ToString());
            }
        }

        /// <summary>
        /// 轮询字符串3
        /// </summary>
        private void Button87_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the setter for polling string 3.
                AddMyList(SetPollString3Function);
            }
            catch (Exception error)
            {
                Printf("\r\n 轮询字串3：" + error.Message.ToString());
            }
        }

        /// <summary>
        /// 轮询字符串4
        /// </summary>
        private void Button90_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the setter for polling string 4.
                AddMyList(SetPollString4Function);
            }
            catch (Exception error)
            {
                Printf("\r\n 轮询字串4：" + error.Message.ToString());
            }
        }

        /// <summary>
        ///  轮询字符串5
        /// </summary>
        private void Button89_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds the setter for polling string 5.
                AddMyList(SetPollString5Function);
            }
            catch (Exception error)
            {
                Printf("\r\n 轮询字串5：" + error.Message.ToString());
            }
        }

        #endregion
        #endregion

    }
}
