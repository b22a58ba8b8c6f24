/*
 * Pushes the remaining LTE443 settings from form controls to the device over the serial port. Each
 * setter first checks the port with NotOpenPort, turns control values into 16-bit register words,
 * and hands them to one of the shared writers: WriteRegisters, WriteRegister, WriteRegister32 or
 * WriteString. The two APN setters instead build a frame with CommandArrangeFunction2, send it and
 * wait for the reply themselves. Most settings are one-line wrappers that bind a log name, a
 * control and a register constant to one of three generic helpers. Every path ends in a finally
 * that clears isThreadAlive, and errors are printed with Printf rather than thrown.
 */
using System;

namespace TALVEBEX
{
    /// <summary>
    /// LTE443 其余的设置函数（写法同 LTE443.Setters.cs），由 LTE443.Read.cs 读回
    /// </summary>
    public partial class LTE443 : NormalFromClass
    {
        #region 条件控制
        /// <summary>
        /// 条件控制 n（1-8）：13个寄存器 [本地类型, 输入, 输出, 动作, 阈值(2), 远程类型, 输入, 输出, 动作, 阈值(2), 远程设备地址]
        /// </summary>
        private void Conditional_set(object number)
        {
            try
            {
                // The return inside try still runs the finally, so isThreadAlive is cleared even
                // when the port is closed.
                if (NotOpenPort()) return;
                int n = (int)number;
                // n is 1-based and used for the log text; i indexes the control arrays and the
                // register block, so an n outside the arrays' range throws and is reported by the
                // catch.
                int i = n - 1;
                // Convert.ToInt32 throws FormatException on empty or non-numeric text, which
                // aborts the whole write before anything is sent.
                int localThreshold = Convert.ToInt32(LocalConditionThresholdArry[i].Text.Trim());
                int remoteThreshold = Convert.ToInt32(RemoteConditionThresholdArry[i].Text.Trim());
                int remoteAddress = Convert.ToInt32(RemoteConditionDeviceAddressArry[i].Text.Trim());
                // Each 32-bit threshold takes two words, high word first: 70000 (0x11170) becomes
                // 1 and 0x1170 (4464). With the other eleven values that makes 13 words.
                int[] value = {
                    GetComboBoxSelectedIndex(LocalConditionArry[i]), GetComboBoxSelectedIndex(LocalConditionInputArry[i]),
                    GetComboBoxSelectedIndex(LocalConditionOutputArry[i]), GetComboBoxSelectedIndex(LocalConditionOutputActionArry[i]),
                    localThreshold >> 16, localThreshold & 0xFFFF,
                    GetComboBoxSelectedIndex(RemoteConditionArry[i]), GetComboBoxSelectedIndex(RemoteConditionInputArry[i]),
                    GetComboBoxSelectedIndex(RemoteConditionOutputArry[i]), GetComboBoxSelectedIndex(RemoteConditionOutputActionArry[i]),
                    remoteThreshold >> 16, remoteThreshold & 0xFFFF,
                    remoteAddress };
                // Two bytes per word, so 13 words give a 26-byte payload.
                byte[] Pdata = new byte[value.Length * 2];
                for (int k = 0; k < value.Length; k++)
                {
                    // Words are packed big-endian: 0x1170 yields byte 0x11 then 0x70. Only the low
                    // 16 bits of each value survive the byte casts.
                    Pdata[k * 2] = (byte)(value[k] >> 8);
                    Pdata[k * 2 + 1] = (byte)(value[k] & 0xff);
                }
                // Blocks sit 0x10 registers apart, so condition 3 starts at CONDITIONAL + 0x20;
                // the 13 written registers fit inside that 16-register stride.
                WriteRegisters("条件控制" + n, CONDITIONAL + i * 0x10, Pdata, value.Length);
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 条件控制 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        #endregion

        #region APN
        //**设置APN账户（同 APN 地址）
        private void rtu_dtu_apn_user_set()
        {
            try
            {
                if (NotOpenPort()) return;
                // The trimmed text is written back to the box and cached in rtu_APNID_Text before
                // any bytes are sent, so both change even when the send fails.
                this.dtu_apn_user.Text = this.dtu_apn_user.Text.Trim();
                this.rtu_APNID_Text = this.dtu_apn_user.Text;
                int FunctionNumber = 0x10;
                char[] textChars = rtu_APNID_Text.ToCharArray();
                // This is a fixed 60-byte zero-filled buffer; only the first Length bytes are
                // filled, and Length is passed on. Text longer than 60 characters, or a character
                // above 255 that Convert.ToByte rejects, throws and ends in the catch.
                byte[] textBytes = new byte[60];
                for (int i = 0; i < rtu_APNID_Text.Length; i++)
                {
                    textBytes[i] = Convert.ToByte(textChars[i]);
                }
                // The same function code goes to frame building and to WaitRespondData, so the
                // reply is matched against the request's code.
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, APN_USER, textBytes, rtu_APNID_Text.Length);
                SendDataToSerialPort(sendtemp);
                // A missing or mismatched reply within WatiTime only logs a failure; no exception
                // is raised and no retry is made.
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置APN账户 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置APN账户 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**设置APN密码（同 APN 地址）
        private void rtu_dtu_apn_pwd_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.dtu_apn_pwd.Text = this.dtu_apn_pwd.Text.Trim();
                this.rtu_APNPASSWORD_Text = this.dtu_apn_pwd.Text;
                int FunctionNumber = 0x10;
                char[] textChars = rtu_APNPASSWORD_Text.ToCharArray();
                byte[] textBytes = new byte[60];
                for (int i = 0; i < rtu_APNPASSWORD_Text.Length; i++)
                {
                    textBytes[i] = Convert.ToByte(textChars[i]);
                }
                // Uses the same framing as the account setter, aimed at APN_PASSWORD with the
                // cached password length.
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, APN_PASSWORD, textBytes, rtu_APNPASSWORD_Text.Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置APN密码 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置APN密码 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        #endregion

        #region 保活：重连时间、重连超时、接收超时、定时重启
        /// <summary>文本框的数值写入一个寄存器</summary>
        private void SetNumberFunction(string name, System.Windows.Forms.Control box, int RegisterNumber)
        {
            try
            {
                if (NotOpenPort()) return;
                // The trimmed text is written back to the control before parsing, so the form
                // shows what was sent. Empty or non-numeric text makes Convert.ToInt32 throw, and
                // the catch logs it under the given name.
                box.Text = box.Text.Trim();
                WriteRegister(name, RegisterNumber, Convert.ToInt32(box.Text));
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 " + name + " 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        /// <summary>下拉框的选项写入一个寄存器</summary>
        private void SetIndexFunction(string name, System.Windows.Forms.ComboBox box, int RegisterNumber)
        {
            try
            {
                if (NotOpenPort()) return;
                WriteRegister(name, RegisterNumber, GetComboBoxSelectedIndex(box));
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 " + name + " 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        /// <summary>文本框的32位数值写入两个寄存器</summary>
        private void SetNumber32Function(string name, System.Windows.Forms.Control box, int RegisterNumber)
        {
            try
            {
                if (NotOpenPort()) return;
                box.Text = box.Text.Trim();
                // WriteRegister32 receives the whole int, so values above 65535, such as a
                // frequency, are not cut to 16 bits here.
                WriteRegister32(name, RegisterNumber, Convert.ToInt32(box.Text));
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 " + name + " 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        private void SetRelinkTime()
        {
            // The cached text field is updated before the write is attempted, so it holds the new
            // value even if the port is closed or the text is not a number. The three setters
            // below follow the same order.
            RelinkTimeText = RelinkTimeBox.Text.Trim();
            SetNumberFunction("重连时间", RelinkTimeBox, RELINK_TIME);
        }
        private void SetRelinkOutTime()
        {
            RelinkOutTimeText = RelinkOutTimeBox.Text.Trim();
            SetNumberFunction("重连超时", RelinkOutTimeBox, RELINK_OUTTIME);
        }
        private void SetReceiveOutTimeFunction()
        {
            ReceiveOutTimeText = ReceiveOutTimeBox.Text.Trim();
            SetNumberFunction("接收超时", ReceiveOutTimeBox, RECEIVE_OUTTIME);
        }
        private void SetResetTimeFunction()
        {
            ResetTimeText = ResetTimeBox.Text.Trim();
            SetNumberFunction("定时重启", ResetTimeBox, RESET_TIME);
        }
        #endregion

        #region 设备标签、主动上报、定时上报
        private void SetEquipmentLableFunction()
        {
            try
            {
                if (NotOpenPort()) return;
                // UserLableTextString is not read from any control here; the method sends whatever
                // string the field already holds.
                WriteString("设备标签", EQUIPMENT_LABLE, UserLableTextString, 30);
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 设备标签 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        private void SetSwitchOutputReportEnable() { SetIndexFunction("开关量输出主动上报", SwitchOutputReportEnable, SWITCH_OUTPUT_REPORT); }
        private void SetSwitchInputReportEnable() { SetIndexFunction("开关量输入主动上报", SwitchInputReportEnable, SWITCH_INPUT_REPORT); }
        private void SetTemperatureReportEnable() { SetIndexFunction("温度上报使能", TemperatureReportEnable, TEMPERATURE_REPORT); }
        private void SetTemperatureModeReportEnable()
        {
            // InputTemperatureMode is cached before the write and keeps the new selection even if
            // the write fails; the voltage and current mode setters below do the same.
            InputTemperatureMode = GetComboBoxSelectedIndex(TemperatureReportMode);
            SetIndexFunction("温度上报类型", TemperatureReportMode, TEMPERATURE_MODE_REPORT);
        }
        private void SetVoltageReportEnable() { SetIndexFunction("电压主动上报使能", VoltageReportEnable, VOLTAGE_REPORT); }
        private void SetVoltageModeReportEnable()
        {
            InputVoltageMode = GetComboBoxSelectedIndex(VoltageReportMode);
            SetIndexFunction("电压上报格式", VoltageReportMode, VOLTAGE_MODE_REPORT);
        }
        private void SetCurrentReportEnable() { SetIndexFunction("电流主动上报使能", CurrentReportEnable, CURRENT_REPORT); }
        private void SetCurrentModeReportEnable()
        {
            InputCurrentMode = GetComboBoxSelectedIndex(CurrentReportMode);
            SetIndexFunction("电流上报格式", CurrentReportMode, CURRENT_MODE_REPORT);
        }
        private void SetReportTimeFunction() { SetNumberFunction("上报时间", ReportTimeBox, REPORT_TIME); }
        private void SetReportTypeFunction() { SetNumberFunction("上报格式", ReportTypeBox, REPORT_TYPE); }
        #endregion

        #region LoRa
        private void SetLoRaPower()
        {
            // int.TryParse leaves IntLoRaPower at 0 for invalid text. The same text then makes
            // Convert.ToInt32 in SetNumberFunction throw, so the cached value becomes 0 while the
            // device is left unchanged and an error is logged.
            int.TryParse(LoRaPower.Text.Trim(), out IntLoRaPower);
            SetNumberFunction("模块发射功率", LoRaPower, LORA_POWER);
        }
        private void SetTxRadioFrequency()
        {
            int.TryParse(LoRaTxFrequency.Text.Trim(), out IntLoRaTxFrequency);
            // Frequencies go through the 32-bit helper because they span two registers.
            SetNumber32Function("模块发射频率", LoRaTxFrequency, LORA_TX_FREQUENCY);
        }
        private void SetRxRadioFrequency()
        {
            int.TryParse(LoRaRxFrequency.Text.Trim(), out IntLoRaRxFrequency);
            SetNumber32Function("模块接收频率", LoRaRxFrequency, LORA_RX_FREQUENCY);
        }
        private void SetEncryptEnabled() { SetIndexFunction("模块加密使能", LoRaEncryptEnable, LORA_ENCRYPT_ENABLE); }
        private void SetEncryptKey()
        {
            try
            {
                if (NotOpenPort()) return;
                StrLoRaEncryptKey = LoRaEncryptKey.Text.Trim();
                // Unlike the label, the key is read fresh from its text box, trimmed and cached in
                // StrLoRaEncryptKey before being sent.
                WriteString("加密密钥", LORA_ENCRYPT_KEY, StrLoRaEncryptKey, 8);
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 加密密钥 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        private void SetTransAddress()
        {
            int.TryParse(LoRaAddress.Text.Trim(), out IntLoRaAddress);
            SetNumberFunction("定点传输地址", LoRaAddress, LORA_ADDRESS);
        }
        private void SetLoRaWorkMode() { SetIndexFunction("模块工作模式", LoRaWorkMode, LORA_WORK_MODE); }
        private void SetSleepWeakUpTime()
        {
            int.TryParse(LoRaWeakUp.Text.Trim(), out IntLoRaWeakUp);
            SetNumberFunction("模块睡眠时间", LoRaWeakUp, LORA_WEAKUP);
        }
        private void SetAirTransSpeed() { SetIndexFunction("空中传输速率", LoRaAirSpeed, LORA_AIR_SPEED); }
        /// <summary>
        /// These two counterpart setters cache nothing in fields; only the device is written.
        /// </summary>
        private void SetCounterPartsAddress() { SetNumberFunction("对方传输地址", LoRaCounterpartsAddress, LORA_COUNTERPARTS_ADDRESS); }
        private void SetCounterPartsFrequency() { SetNumber32Function("对方传输频率", LoRaCounterpartsFrequency, LORA_COUNTERPARTS_FREQUENCY); }
        #endregion
    }
}
