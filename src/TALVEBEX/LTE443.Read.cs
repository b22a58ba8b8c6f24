/*
 * Fills the form from the device: each reader sends one function-3 request through ReadRegisters,
 * decodes the reply still held in response, and loads the result into a text box or a drop-down
 * list. Most readers are one-line calls to shared helpers that pick string, 16-bit, 32-bit, index
 * or IPv4 decoding. The heartbeat and registration packets are read in two steps: a length read
 * stores HeartDataLen or registerLen, and the later content read uses that stored length, so the
 * length must be read first. The timed-report reader also keeps the raw 40 bytes in
 * TenGroupReportInformation.
 */
using System;

namespace TALVEBEX
{
    /// <summary>
    /// LTE443 读取组：每个读取函数解码对应设置函数写入的寄存器，并显示到控件
    /// </summary>
    public partial class LTE443 : NormalFromClass
    {
        #region 条件控制
        /// <summary>条件控制 n（1-8）：本地一行与远程一行，格式同 Conditional_set</summary>
        private bool get_mcu_conditional(int n)
        {
            if (NotOpenPort()) return false;
            // Each group reads 13 registers: 0–3 local type, input, output and action; 4–5 the
            // local 32-bit threshold; 6–9 the same four for the remote side; 10–11 the remote
            // threshold; 12 the remote device address.
            if (!ReadRegisters(CONDITIONAL + (n - 1) * 0x10, 13)) return false;
            int i = n - 1;
            int[] value = new int[13];
            for (int k = 0; k < 13; k++)
            {
                value[k] = RegisterValue(k);
            }
            int localThreshold = RegisterValue32(4);
            int remoteThreshold = RegisterValue32(10);
            //先选类型，输入列表随之刷新，再选输入
            LoadComboBoxSelectedIndex(LocalConditionArry[i], value[0]);
            LoadComboBoxSelectedIndex(LocalConditionInputArry[i], value[1]);
            LoadComboBoxSelectedIndex(LocalConditionOutputArry[i], value[2]);
            LoadComboBoxSelectedIndex(LocalConditionOutputActionArry[i], value[3]);
            LoadTextBoxText(LocalConditionThresholdArry[i], localThreshold.ToString());
            LoadComboBoxSelectedIndex(RemoteConditionArry[i], value[6]);
            LoadComboBoxSelectedIndex(RemoteConditionInputArry[i], value[7]);
            LoadComboBoxSelectedIndex(RemoteConditionOutputArry[i], value[8]);
            LoadComboBoxSelectedIndex(RemoteConditionOutputActionArry[i], value[9]);
            LoadTextBoxText(RemoteConditionThresholdArry[i], remoteThreshold.ToString());
            LoadTextBoxText(RemoteConditionDeviceAddressArry[i], value[12].ToString());
            return true;
        }
        /// <summary>
        /// Parameterless forms of the group reader, one per group number.
        /// </summary>
        private bool get_mcu_conditional_1() { return get_mcu_conditional(1); }
        private bool get_mcu_conditional_2() { return get_mcu_conditional(2); }
        private bool get_mcu_conditional_3() { return get_mcu_conditional(3); }
        private bool get_mcu_conditional_4() { return get_mcu_conditional(4); }
        private bool get_mcu_conditional_5() { return get_mcu_conditional(5); }
        private bool get_mcu_conditional_6() { return get_mcu_conditional(6); }
        private bool get_mcu_conditional_7() { return get_mcu_conditional(7); }
        private bool get_mcu_conditional_8() { return get_mcu_conditional(8); }
        #endregion

        #region 云、SOCKET、APN
        /// <summary>
        /// String fields read 30 registers, up to 60 bytes, ending at the first zero byte.
        /// </summary>
        private bool get_dtucloud_mode() { return ReadIndexTo(comboBox_cloud, DTU_CLOUD_MODE); }
        private bool get_dtu_cloudid() { return ReadStringTo(CloudID, DTU_CLOUD_ID, 30); }
        private bool get_dtu_cloudpwd() { return ReadStringTo(CloudPassword, DTU_CLOUD_PASSWORD, 30); }
        private bool get_mcu_socket_work_mode() { return ReadIndexTo(comboBox53, UDP_en); }
        private bool get_mcu_dtu_ip() { return ReadStringTo(dtu_ip, TCP_ADDRESS, 30); }
        private bool get_mcu_dtu_port() { return ReadNumberTo(dtu_port, TCP_PORT); }
        private bool get_dtu_apn_name() { return ReadStringTo(dtu_apn_name, APN_ADDRESS, 30); }
        private bool get_dtu_apn_user() { return ReadStringTo(dtu_apn_user, APN_USER, 30); }
        private bool get_dtu_dtu_apn_pwd() { return ReadStringTo(dtu_apn_pwd, APN_PASSWORD, 30); }
        #endregion

        #region 保活、心跳、注册包
        private bool GetRelinkTimeInformation() { return ReadNumberTo(RelinkTimeBox, RELINK_TIME); }
        private bool GetRelinkOutTimeInformation() { return ReadNumberTo(RelinkOutTimeBox, RELINK_OUTTIME); }
        private bool GetReciveoutTimeInformation() { return ReadNumberTo(ReceiveOutTimeBox, RECEIVE_OUTTIME); }
        private bool GetResetTimeInformation() { return ReadNumberTo(ResetTimeBox, RESET_TIME); }
        private bool Get_HeartTime() { return ReadNumberTo(HeartTime, DTU_HEARTTIME); }

        private bool Get_HeartData_Length()
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(DTU_HEARTDATALENGTH, 1)) return false;
            // The cap of 60 matches the 30 registers get_HeartData_data reads, so RegisterBytes
            // never reads past the data of that reply.
            HeartDataLen = Math.Min(RegisterValue(0), 60);
            LoadTextBoxText(HeartDataLenLabel, "心跳包长度为" + HeartDataLen);
            return true;
        }

        /// <summary>心跳包内容：按心跳包长度取，勾选 HEX 时显示为16进制</summary>
        private bool get_HeartData_data()
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(DTU_HEARTDATA, 30)) return false;
            // The length comes from the last Get_HeartData_Length call; before that call,
            // HeartDataLen keeps whatever value it held.
            LoadTextBoxText(HeartData, RegisterBytes(HeartDataLen, checkBox2.Checked));
            return true;
        }

        private bool get_DTURegisterLen()
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(DTU_ID_DATALENGTH, 1)) return false;
            // Capped at 60 for the same reason: get_mcu_dtuid_data reads 30 registers, 60 bytes.
            registerLen = Math.Min(RegisterValue(0), 60);
            LoadTextBoxText(RegisterDataLenLabel, "注册包长度为" + registerLen);
            return true;
        }

        private bool get_mcu_dtuid_mode() { return ReadIndexTo(comboBox_reg, DTU_ID_MODE); }

        /// <summary>注册包内容：按注册包长度取，勾选 HEX 时显示为16进制</summary>
        private bool get_mcu_dtuid_data()
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(DTU_ID_DATA, 30)) return false;
            // Uses registerLen from the last get_DTURegisterLen call.
            LoadTextBoxText(dtu_reg, RegisterBytes(registerLen, checkBox1.Checked));
            return true;
        }
        #endregion

        #region 主动上报、定时上报
        private bool Get_EquipmentLable() { return ReadStringTo(UserLableText, EQUIPMENT_LABLE, 30); }
        private bool GetSwitchOutput() { return ReadIndexTo(SwitchOutputReportEnable, SWITCH_OUTPUT_REPORT); }
        private bool GetSwitchInput() { return ReadIndexTo(SwitchInputReportEnable, SWITCH_INPUT_REPORT); }
        private bool GetTemperatrueEnable() { return ReadIndexTo(TemperatureReportEnable, TEMPERATURE_REPORT); }
        private bool GetTemperatrueModeEnable() { return ReadIndexTo(TemperatureReportMode, TEMPERATURE_MODE_REPORT); }
        private bool GetVoltageEnable() { return ReadIndexTo(VoltageReportEnable, VOLTAGE_REPORT); }
        private bool GetVoltageModeEnable() { return ReadIndexTo(VoltageReportMode, VOLTAGE_MODE_REPORT); }
        private bool GetCurrentEnable() { return ReadIndexTo(CurrentReportEnable, CURRENT_REPORT); }
        private bool GetCurrentModeEnable() { return ReadIndexTo(CurrentReportMode, CURRENT_MODE_REPORT); }
        private bool Get_ReportTime() { return ReadNumberTo(ReportTimeBox, REPORT_TIME); }
        private bool Get_ReportType() { return ReadNumberTo(ReportTypeBox, REPORT_TYPE); }

        /// <summary>十组定时上报：每组4字节 [地址高, 地址低, 0, 个数]，与 GenerateALLCommand 相反</summary>
        private bool ReadReprotTypeAndLenInformation()
        {
            try
            {
                if (NotOpenPort()) return false;
                if (!ReadRegisters(ReportInforamtion, 20))
                {
                    Printf("\r\n 十组定时上报信息 读取错误");
                    return false;
                }
                // 20 registers give 40 bytes: ten groups of four.
                Array.Copy(response, 3, TenGroupReportInformation, 0, 40);
                // Indexed by report type 0–6; type 7 and the "none" type 8 never index this table.
                int[] channels = { 4, 4, 3, 3, 1, 4, 4 };//各类型的路数
                for (int i = 0; i < 10; i++)
                {
                    byte[] group = new byte[4];
                    Array.Copy(TenGroupReportInformation, i * 4, group, 0, 4);
                    // The report type is taken from the low address byte and the start position
                    // from the full 16-bit address, both through their helper methods.
                    int type = group[3] == 0 ? 8 : GetReportType(group[1]);//个数为0：不上报
                    int start = GetReportStartAddress(group[0] << 8 | group[1]);
                    LoadComboBoxSelectedIndex(ReportTypeArry[i], type);
                    if (type == 8)
                    {
                        LoadComboBoxSelectedIndex(ReportAddressLenArry[i], 0);
                        continue;
                    }
                    LoadComboBoxSelectedIndex(ReportStartAddressArry[i], start);
                    // The length-list index is channels minus count minus start: for type 0 (4
                    // channels), start 1 and count 2, the index is 4 - 2 - 1 = 1.
                    LoadComboBoxSelectedIndex(ReportAddressLenArry[i], type == 7 ? 0 : channels[type] - group[3] - start);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in the decode, including one from the helper methods, is printed
                // and reported as a failure.
                Printf("\r\n 十组定时上报信息 异常" + ex.Message);
                return false;
            }
        }
        #endregion

        #region 联网信息
        private bool ReadIMEINumberFunction() { return ReadStringTo(IMEIBox, IMEI_NUMBER, 8); }
        /// <summary>
        /// An ICCID is read as text from 10 registers, up to 20 bytes.
        /// </summary>
        private bool ReadICCIDNumberFunction() { return ReadStringTo(ICCIDBox, ICCID_NUMBER, 10); }
        private bool ReadCSQNumberFucntion() { return ReadNumberTo(CSQBox, CSQ_NUMBER); }

        /// <summary>基站：LAC、CI 各一个寄存器</summary>
        private bool ReadBaseStationNumberFunction()
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(BASE_STATION, 2)) return false;
            // Each register is shown as four hex digits: LAC 0x1A2B appears as "LAC:1A2B".
            LoadTextBoxText(BaseStationBox, "LAC:" + RegisterValue(0).ToString("X4") + ",CI:" + RegisterValue(1).ToString("X4"));
            return true;
        }

        private bool ReadGPSReportEnableFunction() { return ReadIndexTo(comboBox39, GPSENABLE); }

        /// <summary>GPS：经度、纬度各两个寄存器，单位百万分之一度</summary>
        private bool ReadGPSInnformationFunction()
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(GPS_INFORMATION, 4)) return false;
            // Each 32-bit value is divided by one million and shown with six decimals: 113264385
            // becomes 113.264385. A high word of 0x8000 or above gives a negative value.
            LoadTextBoxText(GPSInfoBox, (RegisterValue32(0) / 1000000.0).ToString("0.000000") + "," + (RegisterValue32(2) / 1000000.0).ToString("0.000000"));
            return true;
        }

        private bool ReadTCPMODBUSEnFunction() { return ReadIndexTo(comboBox50, 0x2200); }
        #endregion

        #region LoRa
        private bool get_LoRaPower() { return ReadNumberTo(LoRaPower, LORA_POWER); }

        /// <summary>读两个寄存器的32位数到文本框</summary>
        private bool ReadNumber32To(System.Windows.Forms.Control box, int RegisterNumber)
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(RegisterNumber, 2)) return false;
            // A frequency of 433000000 arrives as registers 0x19CF and 0x0E40.
            LoadTextBoxText(box, RegisterValue32(0).ToString());
            return true;
        }
        private bool get_LoRaTxFrequency() { return ReadNumber32To(LoRaTxFrequency, LORA_TX_FREQUENCY); }
        private bool get_LoRaRxFrequency() { return ReadNumber32To(LoRaRxFrequency, LORA_RX_FREQUENCY); }
        private bool Get_LoRaEncryptEnable() { return ReadIndexTo(LoRaEncryptEnable, LORA_ENCRYPT_ENABLE); }
        /// <summary>
        /// The key is read as text from 8 registers, up to 16 bytes, ending at the first zero byte.
        /// </summary>
        private bool get_LoRaEncryptKey() { return ReadStringTo(LoRaEncryptKey, LORA_ENCRYPT_KEY, 8); }
        private bool get_LoRaAddress() { return ReadNumberTo(LoRaAddress, LORA_ADDRESS); }
        private bool Get_LoRaWorkMode() { return ReadIndexTo(LoRaWorkMode, LORA_WORK_MODE); }
        private bool Get_LoRaWeakUpSleep() { return ReadNumberTo(LoRaWeakUp, LORA_WEAKUP); }
        private bool Get_LoRaAirSpeed() { return ReadIndexTo(LoRaAirSpeed, LORA_AIR_SPEED); }
        private bool Get_LoRaCounterpartsAddress() { return ReadNumberTo(LoRaCounterpartsAddress, LORA_COUNTERPARTS_ADDRESS); }
        private bool Get_LoRaCounterpartsFrequency() { return ReadNumber32To(LoRaCounterpartsFrequency, LORA_COUNTERPARTS_FREQUENCY); }
        #endregion

        #region MQTT
        private bool get_MQTTEnable() { return ReadIndexTo(MQTTEnable, MQTTADDRESSENABLE); }
        /// <summary>
        /// Topics and the password span 60 registers, up to 120 bytes.
        /// </summary>
        private bool get_Push() { return ReadStringTo(Push, PUSHTOPIC, 60); }
        private bool get_Subscribe() { return ReadStringTo(Subscribe, SUBSCRIBETOPIC, 60); }
        private bool get_ClientID() { return ReadStringTo(ClientIDText, CLIENTID, 30); }
        private bool get_MQTTPassword() { return ReadStringTo(MQTTPassword, MQTTPASSWORD, 60); }
        private bool get_MQTTID() { return ReadStringTo(MQTTID, MQTTUSERID, 30); }
        private bool get_MQTTPort() { return ReadNumberTo(MQTTPort, MQTTPORT); }
        private bool get_MqttAddress() { return ReadStringTo(MqttAddress, MQTTADDRESS, 30); }
        private bool Get_MQTTSSLMode() { return ReadIndexTo(comboBox41, MQTTSSL); }
        #endregion

        #region WIFI
        /// <summary>读两个寄存器的 IPv4 地址</summary>
        private bool ReadIPTo(System.Windows.Forms.Control box, int RegisterNumber)
        {
            if (NotOpenPort()) return false;
            if (!ReadRegisters(RegisterNumber, 2)) return false;
            LoadTextBoxText(box, response[3] + "." + response[4] + "." + response[5] + "." + response[6]);
            return true;
        }

        private bool AskWIFIModeMacAddress()
        {
            if (NotOpenPort()) return false;
            // Three registers hold the six address bytes; 00 1A 2B 3C 4D 5E is shown as
            // "00:1A:2B:3C:4D:5E".
            if (!ReadRegisters(WIFI_MAC, 3)) return false;
            string[] mac = new string[6];
            for (int i = 0; i < 6; i++)
            {
                mac[i] = response[3 + i].ToString("X2");
            }
            LoadTextBoxText(WifiMacBox, string.Join(":", mac));
            return true;
        }
        /// <summary>
        /// SSID and password span 16 registers, up to 32 bytes.
        /// </summary>
        private bool AskWIFISsid() { return ReadStringTo(WifiSsidBox, WIFI_SSID, 16); }
        private bool AskWIFIPassword() { return ReadStringTo(WifiPasswordBox, WIFI_PASSWORD, 16); }
        private bool AskWIFI_NetMode() { return ReadIndexTo(CboWifiNetMode, WIFI_NET_MODE); }
        private bool AskWIFI_NetIP() { return ReadStringTo(WifiNetIPBox, WIFI_NET_IP, 30); }
        private bool AskWIFI_NetPort() { return ReadNumberTo(WifiNetPortBox, WIFI_NET_PORT); }
        private bool AskWIFI_NetDHCPMode() { return ReadIndexTo(CboWifiDHCP, WIFI_DHCP_MODE); }
        private bool AskWIFI_NetDHCPIP() { return ReadIPTo(WifiIPBox, WIFI_DHCP_IP); }
        private bool AskWIFI_NetDHCPGateway() { return ReadIPTo(WifiGatewayBox, WIFI_DHCP_GATEWAY); }
        private bool AskWIFI_NetDHCPDNS() { return ReadIPTo(WifiDNSBox, WIFI_DHCP_DNS); }
        private bool AskWIFI_NetDHCPSubMask() { return ReadIPTo(WifiSubMaskBox, WIFI_DHCP_SUBMASK); }
        #endregion
    }
}
