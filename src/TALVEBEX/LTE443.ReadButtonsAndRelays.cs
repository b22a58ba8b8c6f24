/*
 * Reads groups of device settings in the background and drives four relay outputs from the LTE443
 * form. Most read buttons start a new Thread that calls a fixed series of bool-returning getters,
 * logs each failure through Printf and carries on with the next getter. The WiFi read and the
 * relay presses instead go into the myList queue, and MyListHandle's endless loop runs those one
 * at a time on its own thread. Both paths share the isThreadAlive flag as a single busy gate: work
 * sets it before starting and clears it in a finally, so a click while it is set is either dropped
 * or waits in the queue. Relay presses send a write frame, wait for a reply, read the relay bits
 * back and redraw all four pictures from them, while the conditional-control combos rebuild their
 * input lists whenever the chosen condition type changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;


namespace TALVEBEX
{
    public partial class LTE443 : NormalFromClass
    {
        #region 读条件控制
        /// <summary>
        /// 条件控制1-4
        /// 单击读取参数按钮，并刷新界面
        /// </summary>
        /// </param name="sender"></param>
        /// <param name="e"></param>
        private void Button36_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one read pass or queued action may run at a time, so a click while the gate
                // is held is dropped silently rather than deferred.
                if (true == isThreadAlive)
                {
                    return;
                }

                // The flag is raised on the UI thread before the worker exists, so a second click
                // that arrives before the thread is scheduled is already turned away.
                isThreadAlive = true;

                // MainThread is overwritten on every start and the earlier Thread is never joined;
                // by the time the flag is clear, that earlier worker has reached its finally
                // block.
                MainThread = new Thread(ReadCondtionalControl);
                MainThread.Start();

            }
            catch (Exception ex)
            {
                // If creating or starting the thread throws, no worker will ever clear the flag,
                // so it is lowered here to keep later clicks working.
                Printf("\r\n APN读取异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Runs on the worker thread and reads conditional controls 1 through 8 in order. A false
        /// return only prints a line and the next read still happens, so one failed item does not
        /// hide the others.
        /// </summary>
        void ReadCondtionalControl()
        {
            try
            {
                if (!get_mcu_conditional_1())
                {
                    Printf("\r\n 条件控制1 读取失败");
                }

                if (!get_mcu_conditional_2())
                {
                    Printf("\r\n 条件控制2 读取失败");
                }

                if (!get_mcu_conditional_3())
                {
                    Printf("\r\n 条件控制3 读取失败");
                }

                if (!get_mcu_conditional_4())
                {
                    Printf("\r\n 条件控制4 读取失败");
                }

                if (!get_mcu_conditional_5())
                {
                    Printf("\r\n 条件控制5 读取失败");
                }
                if (!get_mcu_conditional_6())
                {
                    Printf("\r\n 条件控制6 读取失败");
                }

                if (!get_mcu_conditional_7())
                {
                    Printf("\r\n 条件控制7 读取失败");
                }

                if (!get_mcu_conditional_8())
                {
                    Printf("\r\n 条件控制8 读取失败");
                }
            }
            catch (Exception ex)
            {
                // An exception from any getter skips the reads that remain in this pass; the reads
                // before it have already completed.
                Printf("\r\n 读取条件控制 异常" + ex.Message.ToString());
            }
            finally
            {
                // Clearing the flag in finally reopens the gate for the next button or queued
                // action, however this method exits.
                isThreadAlive = false;
            }
        }
        #endregion


        #region 读取云参数
        /// <summary>
        /// 云
        /// 单击读取参数按钮，并刷新界面
        /// </summary>
        /// </param name="sender"></param>
        /// <param name="e"></param>
        private void Button64_Click(object sender, EventArgs e)
        {
            try
            {
                // This is the same busy gate as the other read buttons; the cloud read is simply
                // ignored while any other read or relay action holds the flag.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // ReadCloudParmeter runs off the UI thread, so the form stays responsive while the
                // getters wait on the device.
                MainThread = new Thread(ReadCloudParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                Printf("\r\n 读取云参数 异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Reads the cloud mode first, then the registration ID and the password; these are three
        /// independent reads, each logged on failure.
        /// </summary>
        void ReadCloudParmeter()
        {
            try
            {
                if (!get_dtucloud_mode())
                {
                    Printf("\r\n 云模式  读取错误\r\n");
                }
                if (!get_dtu_cloudid())
                {
                    Printf("\r\n 注册云ID 读取错误\r\n");
                }

                if (!get_dtu_cloudpwd())
                {
                    Printf("\r\n 注册云密码 读取错误\r\n");
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 读取云参数 异常" + ex.Message.ToString());
            }
            finally
            {
                // Runs even after an exception, so a failed cloud read never leaves the gate
                // closed.
                isThreadAlive = false;
            }

        }
        #endregion


        #region 读取SOCK参数
        /// <summary>
        /// SOCK
        /// 单击读取参数按钮，并刷新界面
        /// </summary>
        /// </param name="sender"></param>
        /// <param name="e"></param>
        private void Button33_Click(object sender, EventArgs e)
        {
            try
            {
                // A click while the gate is held returns without any message.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // The socket reads run on their own thread; the flag set above stays raised until
                // ReadSocketParmeter's finally.
                MainThread = new Thread(ReadSocketParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                Printf("\r\n 读取SOCK参数 异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Reads the socket work mode, the remote server address and the remote port in that order,
        /// and goes on past any read that returns false.
        /// </summary>
        void ReadSocketParmeter()
        {
            try
            {

                if (!get_mcu_socket_work_mode())
                {
                    Printf("\r\n 工作模式 读取错误\r\n");
                }

                if (!get_mcu_dtu_ip())
                {
                    Printf("\r\n 远程服务器地址 读取错误\r\n");
                }

                if (!get_mcu_dtu_port())
                {
                    Printf("\r\n 远程端口 读取错误\r\n");
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 读取APN参数 异常" + ex.Message.ToString());
            }
            finally
            {
                // The gate opens only after all three reads have returned or one of them has
                // thrown.
                isThreadAlive = false;
            }
        }
        #endregion


        #region 读取APN参数
        /// <summary>
        /// APN
        /// 单击读取参数按钮，并刷新界面
        /// </summary>
        /// </param name="sender"></param>
        /// <param name="e"></param>
        private void ReadAPN_Click(object sender, EventArgs e)
        {
            try
            {
                // This handler uses the same gate as the others; overlapping APN reads are not
                // possible through this button.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // Same thread-per-click pattern as the other read buttons.
                MainThread = new Thread(ReadAPNParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                Printf("\r\nAPN 读取异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Reads the APN password, account and address. Each call stands alone, so one failure
        /// still lets the other two run and report.
        /// </summary>
        void ReadAPNParmeter()
        {
            try
            {
                if (!get_dtu_dtu_apn_pwd())
                {
                    Printf("\r\n读取 APN密码 错误");


                }
                if (!get_dtu_apn_user())
                {
                    Printf("\r\n读取 APN账户 错误");
                }

                if (!get_dtu_apn_name())
                {
                    Printf("\r\n读取 APN地址 错误");
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 读取APN参数 异常" + ex.Message.ToString());
            }
            finally
            {
                // Released here whatever the outcome of the three reads.
                isThreadAlive = false;
            }
        }
        #endregion


        #region 读取保活机制参数
        private void Button24_Click_1(object sender, EventArgs e)
        {
            try
            {
                // This click is also ignored while any read or relay action is in progress.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                MainThread = new Thread(ReadKeepTCPParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                // Here the flag is lowered before logging rather than after, which ends in the
                // same state as the other handlers.
                isThreadAlive = false;
                Printf("\r\n读取保活参数异常" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The largest read pass: reconnect interval, reconnect timeout, receive timeout, timed
        /// restart, heartbeat interval, heartbeat length and content, then registration-packet
        /// length, send mode and content. All of these run on one worker thread, in this order.
        /// </summary>
        void ReadKeepTCPParmeter()
        {
            try
            {
                // Failures are logged one by one and do not stop the pass, so the output can list
                // several errors from a single click.
                if (!GetRelinkTimeInformation())
                {
                    Printf("\r\n读取 重连时间 错误");
                }

                if (!GetRelinkOutTimeInformation())
                {
                    Printf("\r\n读取 重连超时时间 错误");
                }

                if (!GetReciveoutTimeInformation())
                {
                    Printf("\r\n读取 接收超时时间 错误");
                }



                if (!GetResetTimeInformation())
                {
                    Printf("\r\n读取 定时重启 错误");
                }

                if (!Get_HeartTime())
                {
                    Printf("\r\n 心跳时间 读取错误\r\n");
                }

                //获取心跳包长度
                if (!Get_HeartData_Length())
                {
                    Printf("\r\n 心跳包长度 读取错误\r\n");
                }


                //获取心跳包内容
                if (!get_HeartData_data())
                {
                    Printf("\r\n 心跳包内容 读取错误\r\n");
                }

                //获取注册包长度
                if (!get_DTURegisterLen())
                {
                    Printf("\r\n 注册包长度 读取错误\r\n");
                }

                //获取注册包发送方式
                if (!get_mcu_dtuid_mode())
                {
                    Printf("\r\n 注册包发送方式  读取错误\r\n");
                }

                if (!get_mcu_dtuid_data())
                {
                    Printf("\r\n 注册包内容 读取错误\r\n");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n读取保活参数异常" + ex.Message.ToString());
            }
            finally
            {
                // Released after the final registration-content read, or after the first
                // exception.
                isThreadAlive = false;
            }
        }
        #endregion


        #region 读取定时上报参数
        private void Button19_Click(object sender, EventArgs e)
        {
            try
            {
                // This gate is shared with Button13, so the two report-related reads cannot
                // overlap.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // ReadReportParmeter runs on the new thread while this handler returns at once.
                MainThread = new Thread(ReadReportParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                isThreadAlive = false;
                Printf("\r\n 读取定时上报 异常" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads the device label and the switch output and input states. For temperature, voltage
        /// and current it reads both the active-report enable and the data setting. These messages
        /// start without a leading line break, unlike the other passes.
        /// </summary>
        void ReadReportParmeter()
        {
            try
            {
                if (!Get_EquipmentLable())
                {
                    Printf("设备标识 读取错误\r\n");
                }
                if (!GetSwitchOutput())
                {
                    Printf("开关量输出 读取错误\r\n");
                }

                if (!GetSwitchInput())
                {
                    Printf("开关量输入 读取错误\r\n");
                }

                if (!GetTemperatrueEnable())
                {
                    Printf("温度主动上报 读取错误\r\n");
                }

                if (!GetTemperatrueModeEnable())
                {
                    Printf("温度数据 读取错误\r\n");
                }

                if (!GetVoltageEnable())
                {
                    Printf("电压主动上报 读取错误\r\n");
                }

                if (!GetVoltageModeEnable())
                {
                    Printf("电压数据数据 读取错误\r\n");
                }

                if (!GetCurrentEnable())
                {
                    Printf("电流使能 读取错误\r\n");
                }

                if (!GetCurrentModeEnable())
                {
                    Printf("电流数据 读取错误\r\n");
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 读取APN参数 异常" + ex.Message.ToString());
            }
            finally
            {
                // Clears the gate for both this pass and any later click.
                isThreadAlive = false;
            }
        }


        private void Button13_Click(object sender, EventArgs e)
        {
            try
            {
                // This is the second report-related button, and it is gated in the same way as
                // Button19.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                MainThread = new Thread(ReadTimmingReportInformation);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                isThreadAlive = false;
                Printf("\r\n 读取定时上报 异常" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads the report interval, then the report type, then the combined type-and-length data.
        /// Only the first of these logs a failure.
        /// </summary>
        void ReadTimmingReportInformation()
        {
            try
            {
                if (!Get_ReportTime())
                {
                    Printf("上报时间 读取错误\r\n");
                }


                // A false result from Get_ReportType prints nothing and execution simply falls
                // through to the next step.
                if (!Get_ReportType())
                {
                }

                // Runs whatever Get_ReportType returned; this method checks no result from it, so
                // any failure inside it goes unreported here.
                ReadReprotTypeAndLenInformation();
            }
            catch (Exception ex)
            {
                Printf("\r\n 读取定时上报 异常" + ex.Message.ToString());
            }
            finally
            {
                // Released after the combined read returns or throws.
                isThreadAlive = false;
            }
        }
        #endregion
        #region 读取联网参数
        private void Button25_Click(object sender, EventArgs e)
        {
            try
            {
                // This network-read button shares the same busy gate.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // ReadCorrespondParmeter reads the modem identity and link data on the new thread.
                MainThread = new Thread(ReadCorrespondParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                isThreadAlive = false;
                Printf("\r\n 读取定时上报 异常" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads IMEI, ICCID, CSQ, base-station data, the GPS report enable, the GPS data and the
        /// TCP MODBUS enable, in that order. Each failure adds one log line and the pass continues.
        /// </summary>
        void ReadCorrespondParmeter()
        {
            try
            {
                if (!ReadIMEINumberFunction())
                {
                    Printf("\r\nIMEI 信息读取失败");
                }

                if (!ReadICCIDNumberFunction())
                {
                    Printf("\r\nICCID 信息读取失败");
                }

                if (!ReadCSQNumberFucntion())
                {
                    Printf("\r\nCSQ 信息读取失败");
                }

                if (!ReadBaseStationNumberFunction())
                {
                    Printf("\r\n基站 信息读取失败");
                }

                if (!ReadGPSReportEnableFunction())
                {
                    Printf("\r\nGPS上报 信息读取失败");
                }

                if (!ReadGPSInnformationFunction())
                {
                    Printf("\r\nGPS信息  信息读取失败");
                }

                if (!ReadTCPMODBUSEnFunction())
                {
                    Printf("\r\n TCPMODBUS使能  信息读取失败");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 读取APN参数 异常" + ex.Message.ToString());
            }
            finally
            {
                // Reopens the gate after the last of the seven reads.
                isThreadAlive = false;

            }
        }
        #endregion
        #region 读取参数功能区-Lora


        private void Button72_Click(object sender, EventArgs e)
        {
            try
            {
                // A LoRa read requested while anything else holds the gate is dropped.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // The eleven LoRa reads below run on this thread, one after another.
                MainThread = new Thread(ReadLoRaParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                Printf("\r\n APN读取异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Reads the LoRa power, the transmit and receive frequencies, the encryption enable and
        /// key, the fixed-point address, the work mode, the sleep time, the air speed, and the
        /// other side's address and frequency. No read depends on the success of an earlier one.
        /// </summary>
        void ReadLoRaParmeter()
        {
            try
            {
                if (!get_LoRaPower())
                {
                    Printf("\r\n读取 LoRa功率 错误");
                }
                if (!get_LoRaTxFrequency())
                {
                    Printf("\r\n读取 LoRa发送频率 错误");
                }
                if (!get_LoRaRxFrequency())
                {
                    Printf("\r\n读取 LoRa接收频率 错误");
                }

                if (!Get_LoRaEncryptEnable())
                {
                    Printf("\r\n读取 LoRa加密使能 ClientID 错误");
                }
                if (!get_LoRaEncryptKey())
                {
                    Printf("\r\n读取 LoRa加密密钥 错误");
                }
                if (!get_LoRaAddress())
                {
                    Printf("\r\n读取 LoRa定点传输地址 错误");
                }
                if (!Get_LoRaWorkMode())
                {
                    Printf("\r\n读取 LoRa工作模式 错误");
                }
                if (!Get_LoRaWeakUpSleep())
                {
                    Printf("\r\n读取 LoRa睡眠时间 错误");
                }
                if (!Get_LoRaAirSpeed())
                {
                    Printf("\r\n读取 LoRa空中速率 错误");
                }
                if (!Get_LoRaCounterpartsAddress())
                {
                    Printf("\r\n读取 对方传输地址 错误");
                }
                if (!Get_LoRaCounterpartsFrequency())
                {
                    Printf("\r\n读取 对方传输频率 错误");
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 读取LoRa信息 异常" + ex.Message.ToString());
            }
            finally
            {
                // Runs on every exit path, so the LoRa pass always releases the gate.
                isThreadAlive = false;
            }

        }

        #endregion


        #region 读取参数功能-mqtt
        private void ReadMqtt_Click(object sender, EventArgs e)
        {
            try
            {
                // MQTT reads use the same single busy gate as the other groups.
                if (true == isThreadAlive)
                {
                    return;
                }

                isThreadAlive = true;

                // ReadMqttParmeter runs off the UI thread, as the other read passes do.
                MainThread = new Thread(ReadMqttParmeter);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                Printf("\r\n APN读取异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Reads the MQTT enable, the publish and subscribe settings, the client ID, the password,
        /// the account, the port, the broker address and the SSL mode. Every step is attempted even
        /// if earlier ones fail.
        /// </summary>
        void ReadMqttParmeter()
        {
            try
            {
                if (!get_MQTTEnable())
                {
                    Printf("\r\n读取 MQTT使能 错误");


                }

                if (!get_Push())
                {
                    Printf("\r\n读取 推送 错误");
                }
                if (!get_Subscribe())
                {
                    Printf("\r\n读取 订阅 错误");
                }
                if (!get_ClientID())
                {
                    Printf("\r\n读取 MQTT ClientID 错误");
                }
                if (!get_MQTTPassword())
                {
                    Printf("\r\n读取 MQTT密码 错误");
                }
                if (!get_MQTTID())
                {
                    Printf("\r\n读取 MQTT账户 错误");
                }

                if (!get_MQTTPort())
                {
                    Printf("\r\n读取 MQTT端口 错误");
                }

                if (!get_MqttAddress())
                {
                    Printf("\r\n读取 MQTT地址 错误");
                }

                if (!Get_MQTTSSLMode())
                {
                    Printf("\r\n读取 MQTT SSL加密 错误");
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 读取MQTT信息 异常" + ex.Message.ToString());
            }
            finally
            {
                // The gate opens once all nine MQTT reads are done or one of them throws.
                isThreadAlive = false;
            }

        }
        #endregion

        #region wifi
        private void button101_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the read buttons above, this button neither tests nor sets isThreadAlive.
                // It queues the read, and MyListHandle starts it once the gate is free, which can
                // mean it is dropped if the queue is cleared first.
                AddMyList(ReadWifiParmeter);
            }
            catch (Exception ex)
            {
                Printf("\r\n Wifi读取异常：" + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Runs on the MyListHandle thread, which has already raised isThreadAlive before calling
        /// it. The finally below is what releases the gate for the next queued action.
        /// </summary>
        void ReadWifiParmeter()
        {
            try
            {

                if (!AskWIFIModeMacAddress())
                {
                    Printf("\r\n WIFI Mac地址读取失败");
                }

                if (!AskWIFISsid())
                {
                    Printf("\r\n WIFI 账号 读取失败");
                }

                if (!AskWIFIPassword())
                {
                    Printf("\r\n WIFI 密码 读取失败");
                }

                if (!AskWIFI_NetMode())
                {
                    Printf("\r\n 网络 模式 读取失败");
                }

                // The TCP IP is read only while the mode combo sits at index 0, and that index is
                // checked after the net-mode request has run. Any other index skips straight to
                // the port read.
                if (CboWifiNetMode.SelectedIndex == 0)
                {
                    if (!AskWIFI_NetIP())
                    {
                        Printf("\r\n TCP IP 读取失败");
                    }
                }

                if (!AskWIFI_NetPort())
                {
                    Printf("\r\n TCP Port 读取失败");
                }

                // The DHCP mode and the device address, gateway, DNS and subnet mask reads are
                // attempted regardless of the mode index.
                if (!AskWIFI_NetDHCPMode())
                {
                    Printf("\r\n DHCP 模式 读取失败");
                }

                if (!AskWIFI_NetDHCPIP())
                {
                    Printf("\r\n 设备 IP 读取失败");
                }

                if (!AskWIFI_NetDHCPGateway())
                {
                    Printf("\r\n 设备 IP 读取失败");
                }

                if (!AskWIFI_NetDHCPDNS())
                {
                    Printf("\r\n 设备 DNS 读取失败");
                }

                if (!AskWIFI_NetDHCPSubMask())
                {
                    Printf("\r\n 设备 子网掩码 读取失败");
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 读取WIFI信息 异常" + ex.Message.ToString());
            }
            finally
            {
                // Without this, the queue loop would never start another action, because it waits
                // for the flag to drop.
                isThreadAlive = false;
            }
        }
        #endregion

        #region 外设控制功能
        private void button_do_1_Click(object sender, EventArgs e)
        {
            try
            {
                // A press only queues the toggle, and the serial exchange happens later on the
                // queue thread, so quick presses line up instead of overlapping.
                AddMyList(button_do_Set1);
            }
            catch (Exception ex)
            {
                Printf("\r\n button_do_1_Click：" + ex.Message.ToString());
            }
        }

        private void button_do_2_Click(object sender, EventArgs e)
        {
            try
            {

                // Queues the relay 2 toggle, subject to AddMyList's limit on pending actions.
                AddMyList(button_do_Set2);
            }
            catch (Exception ex)
            {
                Printf("\r\n button_do_2_Click：" + ex.Message.ToString());
            }

        }

        private void button_do_3_Click(object sender, EventArgs e)
        {
            try
            {
                // Queues the relay 3 toggle on the same queue as every other relay and the WiFi
                // read.
                AddMyList(button_do_Set3);
            }
            catch (Exception ex)
            {
                Printf("\r\n button_do_3_Click：" + ex.Message.ToString());
            }

        }

        private void button_do_4_Click(object sender, EventArgs e)
        {
            try
            {
                // Queues the relay 4 toggle; it runs only after the actions already ahead of it.
                AddMyList(button_do_Set4);
            }
            catch (Exception ex)
            {
                Printf("\r\n button_do_4_Click：" + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Decodes the relay byte at response[3] from the last read-back: bit 0 is relay 1, bit 1
        /// relay 2, bit 2 relay 3 and bit 3 relay 4. For example, 0x05 sets do_status to {1,0,1,0}
        /// and shows relays 1 and 3 with the 自定义开 image. do_status must stay in step with this
        /// byte, because the press handlers choose their next command from it.
        /// </summary>
        void RefreshRelayPicture()
        {
            if ((response[3] & 0x01) == 0x01)
            {
                do_status[0] = 1;
                LoadPictureBoxImage(button_do_1, Properties.Resources.自定义开);
            }
            else
            {
                do_status[0] = 0;
                LoadPictureBoxImage(button_do_1, Properties.Resources.自定义关);
            }
            // Update repaints the control right away, so each relay picture refreshes as soon as
            // it is decided rather than waiting for the next paint.
            button_do_1.Update();

            if ((response[3] & 0x02) == 0x02)
            {
                do_status[1] = 1;
                LoadPictureBoxImage(button_do_2, Properties.Resources.自定义开);
            }
            else
            {
                do_status[1] = 0;
                LoadPictureBoxImage(button_do_2, Properties.Resources.自定义关);
            }
            button_do_2.Update();

            // Higher bits of response[3] are ignored; only the low four bits map to relays.
            if ((response[3] & 0x04) == 0x04)
            {
                do_status[2] = 1;
                LoadPictureBoxImage(button_do_3, Properties.Resources.自定义开);
            }
            else
            {
                do_status[2] = 0;
                LoadPictureBoxImage(button_do_3, Properties.Resources.自定义关);
            }
            button_do_3.Update();

            if ((response[3] & 0x08) == 0x08)
            {
                do_status[3] = 1;
                LoadPictureBoxImage(button_do_4, Properties.Resources.自定义开);
            }
            else
            {
                do_status[3] = 0;
                LoadPictureBoxImage(button_do_4, Properties.Resources.自定义关);
            }
            button_do_4.Update();
        }

        /// <summary>
        /// 按键1按下
        /// </summary>
        void button_do_Set1()
        {
            try
            {
                // With the port closed the method returns at once, but the finally still runs, so
                // the gate reopens and the queue moves on.
                if (NotOpenPort())
                {
                    return;
                }
                // There are two data bytes: the first chooses the requested state and the second
                // is always 0x00.
                byte[] do_data = new byte[2];

                // The byte sent is the opposite of what do_status records, so each press asks for
                // the other state: a recorded 1 sends 0x00 and a recorded 0 sends 0xff. The
                // picture set here still shows the recorded state, and only the read-back redraws
                // it.
                if (do_status[0] == 1)
                {
                    LoadPictureBoxImage(button_do_1, Properties.Resources.自定义开);
                    do_data[0] = 0x00;
                }
                else
                {
                    LoadPictureBoxImage(button_do_1, Properties.Resources.自定义关);
                    do_data[0] = 0xff;
                }

                do_data[1] = 0x00;

                //发送继电器控制状态
                byte[] train = SendTrainCyclostyle(dev_addr, do_data, 0, 0, 05);
                // The frame just built passes 0 as the relay index; the other three handlers
                // differ only in this argument and in which do_status slot and picture they use.
                SendDataToSerialPort(train);

                // The read-back is sent only after a reply to the write arrives within WatiTime.
                // On a timeout nothing is redrawn and do_status keeps its old value, so the next
                // press sends the same request again.
                if (WaitSpecialData(train, WatiTime))
                {
                    //读取继电器控制状态
                    byte[] train_do = SendTrainCyclostyle(dev_addr, null, 0, 0x0004, 01);
                    SendDataToSerialPort(train_do);

                    // RefreshRelayPicture reads response, so it runs only after this wait reports
                    // a matching reply.
                    if (WaitSpecialData(dev_addr, 0x01, 0x06, WatiTime))
                    {
                        RefreshRelayPicture();
                    }
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 继电器控制 1" + ex.Message.ToString());
            }
            finally
            {
                // The gate was raised by MyListHandle before this action started; lowering it here
                // lets the next queued action run.
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// Same toggle as button_do_Set1 for relay 2, using do_status[1] and relay index 1.
        /// </summary>
        void button_do_Set2()
        {
            try
            {
                if (NotOpenPort())
                {
                    return;
                }

                byte[] do_data = new byte[2];
                if (do_status[1] == 1)
                {
                    LoadPictureBoxImage(button_do_2, Properties.Resources.自定义开);
                    do_data[0] = 0x00;
                }
                else
                {
                    LoadPictureBoxImage(button_do_2, Properties.Resources.自定义关);
                    do_data[0] = 0xff;
                }
                do_data[1] = 0x00;

                // The write and the read-back follow the same two-step order as for relay 1, and
                // the read-back always refreshes all four pictures.
                byte[] train = SendTrainCyclostyle(dev_addr, do_data, 1, 0, 05);
                SendDataToSerialPort(train);

                if (WaitSpecialData(train, WatiTime))
                {
                    byte[] train_do = SendTrainCyclostyle(dev_addr, null, 0, 0x0004, 01);
                    SendDataToSerialPort(train_do);

                    if (WaitSpecialData(dev_addr, 0x01, 0x06, WatiTime))
                    {
                        RefreshRelayPicture();
                    }
                }
            }
            catch (Exception ex)
            {
                Printf("\r\n 继电器控制 2 " + ex.Message.ToString());
            }
            finally
            {
                // Releases the queue gate on every exit, including the early return on a closed
                // port.
                isThreadAlive = false;
            }

        }
        /// <summary>
        /// Same toggle for relay 3, using do_status[2] and relay index 2.
        /// </summary>
        void button_do_Set3()
        {
            try
            {
                if (NotOpenPort())
                {
                    return;
                }
                byte[] do_data = new byte[2];
                if (do_status[2] == 1)
                {
                    // Here the byte is set before the picture, the reverse order of the other
                    // handlers, with the same result.
                    do_data[0] = 0x00;
                    LoadPictureBoxImage(button_do_3, Properties.Resources.自定义开);
                }
                else
                {
                    do_data[0] = 0xff;
                    LoadPictureBoxImage(button_do_3, Properties.Resources.自定义关);
                }
                do_data[1] = 0x00;

                byte[] train = SendTrainCyclostyle(dev_addr, do_data, 2, 0, 05);
                SendDataToSerialPort(train);

                if (WaitSpecialData(train, WatiTime))
                {
                    byte[] train_do = SendTrainCyclostyle(dev_addr, null, 0, 0x0004, 01);
                    SendDataToSerialPort(train_do);

                    if (WaitSpecialData(dev_addr, 0x01, 0x06, WatiTime))
                    {
                        RefreshRelayPicture();
                    }
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 继电器控制 3 " + ex.Message.ToString());
            }
            finally
            {
                // Releases the gate for the next queued action.
                isThreadAlive = false;
            }

        }
        /// <summary>
        /// Same toggle for relay 4, using do_status[3] and relay index 3.
        /// </summary>
        void button_do_Set4()
        {
            try
            {
                if (NotOpenPort())
                {
                    return;
                }
                byte[] do_data = new byte[2];
                if (do_status[3] == 1)
                {
                    LoadPictureBoxImage(button_do_4, Properties.Resources.自定义开);
                    do_data[0] = 0x00;
                }
                else
                {
                    LoadPictureBoxImage(button_do_4, Properties.Resources.自定义关);
                    do_data[0] = 0xff;
                }

                do_data[1] = 0x00;

                byte[] train = SendTrainCyclostyle(dev_addr, do_data, 3, 0, 05);
                SendDataToSerialPort(train);

                // A timeout on the write reply skips the status read, so the picture keeps showing
                // the state recorded before the press.
                if (WaitSpecialData(train, WatiTime))
                {
                    byte[] train_do = SendTrainCyclostyle(dev_addr, null, 0, 0x0004, 01);
                    SendDataToSerialPort(train_do);

                    if (WaitSpecialData(dev_addr, 0x01, 0x06, WatiTime))
                    {
                        RefreshRelayPicture();
                    }
                }

            }
            catch (Exception ex)
            {
                Printf("\r\n 继电器控制 4 " + ex.Message.ToString());
            }
            finally
            {
                // Releases the gate whether the exchange finished, timed out or threw.
                isThreadAlive = false;
            }

        }
        #endregion
        #region 队列的  现成操作
        /// <summary>
        /// Adds an action for MyListHandle under the myList lock. If more than five actions are
        /// already waiting, all of them are dropped before the new one is added, so at most six
        /// wait at once. For example, a seventh press with six pending leaves only itself in the
        /// queue.
        /// </summary>
        void AddMyList(Action fun)
        {
            try
            {
                lock (myList)
                {
                    if (myList.Count > 5)
                    {
                        myList.Clear();
                    }
                    myList.Enqueue(fun);
                }

            }
            catch (System.Exception ex)
            {
                Printf("\r\n AddMyList" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Endless consumer loop that runs one queued action at a time on the calling thread and,
        /// while idle, polls every 50 ms for a finished reception and an oversized log box. It
        /// never returns, so it has to run on a thread of its own.
        /// </summary>
        void MyListHandle()
        {
            int TextBoxClearTimeCount = 0;
            int ReciveLength = 0;
            while (true)
            {
                try
                {
                    // ReceiveLen is sampled before the sleep so the idle branch can tell whether
                    // new bytes arrived during it.
                    ReciveLength = ReceiveLen;
                    // An action starts only when no read thread or earlier action holds the gate.
                    // The flag is raised first and is cleared by the action's own finally.
                    if (false == isThreadAlive && myList.Count > 0)
                    {
                        isThreadAlive = true;
                        Action myAction;
                        // The dequeue takes the same lock as AddMyList, so a clear or enqueue
                        // cannot interleave with removing the action.
                        lock (myList) myAction = myList.Dequeue();
                        // The action runs synchronously here, so the receive polling below pauses
                        // until it returns.
                        myAction();
                    }
                    else
                    {
                        Thread.Sleep(50);
                        // Received data counts as complete when ReceiveLen has not changed across
                        // a 50 ms sleep and repeatCount had already passed 8; because of
                        // short-circuit evaluation, repeatCount advances only on unchanged ticks.
                        // Starting from 0, nine quiet ticks return false and the tenth shows the
                        // buffer, about half a second after the last byte.
                        if (ReciveLength == ReceiveLen && repeatCount++ > 8 && ReceiveLen > 0)
                        {
                            DisplayReceiveOrSendData(response, ReceiveLen, false);
                        }

                        // TextBoxClearTimeCount advances on every idle tick. Once it passes 200,
                        // about ten seconds, the check waits for a tick with ReceiveLen at 0, then
                        // resets the counter and empties textBox_comrev if its length exceeds
                        // 10000.
                        if (TextBoxClearTimeCount++ > 200 && ReceiveLen == 0)
                        {
                            TextBoxClearTimeCount = 0;
                            if (GetTextBoxTextLen(textBox_comrev) > 10000)
                            {
                                LoadTextBoxText(textBox_comrev, "");
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Lowering the flag here keeps a single throwing action from blocking the
                    // queue for good.
                    Printf("\r\n MyListHandle" + ex.Message.ToString());
                    isThreadAlive = false;
                }

            }
        }
        #endregion

        #region 接收区域变量


        #endregion

        #region  条件控制
        /// <summary>
        /// Rebuilds condition 1's input choices from the selected condition type. Indexes 0, 1, 2
        /// and 6 offer DI-1 to DI-4, indexes 3 and 4 offer temperature plus four voltage and four
        /// current channels, and index 5 offers keys 1 to 4.
        /// </summary>
        private void Conditional_set1_input_change()
        {
            // The selection is cleared before the items, so the old choice does not carry over
            // into the new list.
            comboBox_Conditional_1_input.SelectedItem = null;
            comboBox_Conditional_1_input.Items.Clear();
            if (comboBox_Conditional_1.SelectedIndex == 1 || comboBox_Conditional_1.SelectedIndex == 2)
            {
                comboBox_Conditional_1_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_1.SelectedIndex == 3 || comboBox_Conditional_1.SelectedIndex == 4)
            {
                comboBox_Conditional_1_input.Items.AddRange(new object[]{
                    "温度",
                    "电压1",
                    "电压2",
                    "电压3",
                    "电压4",
                    "电流1",
                    "电流2",
                    "电流3",
                    "电流4"
                });
            }
            else if (comboBox_Conditional_1.SelectedIndex == 5)
            {
                comboBox_Conditional_1_input.Items.AddRange(new object[]{
                    "按键1",
                    "按键2",
                    "按键3",
                    "按键4"
                });
            }
            else if (comboBox_Conditional_1.SelectedIndex == 6)
            {
                comboBox_Conditional_1_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_1.SelectedIndex == 0)
            {
                comboBox_Conditional_1_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            // Selecting index 0 needs a non-empty list, which each type index from 0 to 6
            // provides; any other index leaves the list empty at this point.
            comboBox_Conditional_1_input.SelectedIndex = 0;
        }
        private void Conditional_set1_SelectionChanged(object sender, EventArgs e)
        {
            // Runs the rebuild through Conditional_set1's BeginInvoke and blocks in EndInvoke
            // until it completes, so the input list is ready before the handler returns.
            IAsyncResult ia = Conditional_set1.BeginInvoke(new SpecialDelegate(Conditional_set1_input_change));
            Conditional_set1.EndInvoke(ia);
        }

        /// <summary>
        /// Same mapping as condition 1, applied to condition 2's type and input combos.
        /// </summary>
        private void Conditional_set2_input_change()
        {
            comboBox_Conditional_2_input.SelectedItem = null;
            comboBox_Conditional_2_input.Items.Clear();
            if (comboBox_Conditional_2.SelectedIndex == 1 || comboBox_Conditional_2.SelectedIndex == 2)
            {
                comboBox_Conditional_2_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_2.SelectedIndex == 3 || comboBox_Conditional_2.SelectedIndex == 4)
            {
                comboBox_Conditional_2_input.Items.AddRange(new object[]{
                    "温度",
                    "电压1",
                    "电压2",
                    "电压3",
                    "电压4",
                    "电流1",
                    "电流2",
                    "电流3",
                    "电流4"
                });
            }
            else if (comboBox_Conditional_2.SelectedIndex == 5)
            {
                comboBox_Conditional_2_input.Items.AddRange(new object[]{
                    "按键1",
                    "按键2",
                    "按键3",
                    "按键4"
                });
            }
            else if (comboBox_Conditional_2.SelectedIndex == 6)
            {
                comboBox_Conditional_2_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_2.SelectedIndex == 0)
            {
                comboBox_Conditional_2_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            // The input combo always starts on its first entry after a type change.
            comboBox_Conditional_2_input.SelectedIndex = 0;
        }
        private void Conditional_set2_SelectionChanged(object sender, EventArgs e)
        {
            // Waits for the condition 2 rebuild to finish before returning.
            IAsyncResult ia = Conditional_set2.BeginInvoke(new SpecialDelegate(Conditional_set2_input_change));
            Conditional_set2.EndInvoke(ia);
        }

        /// <summary>
        /// Same mapping, applied to condition 3's combos.
        /// </summary>
        private void Conditional_set3_input_change()
        {
            comboBox_Conditional_3_input.SelectedItem = null;
            comboBox_Conditional_3_input.Items.Clear();
            if (comboBox_Conditional_3.SelectedIndex == 1 || comboBox_Conditional_3.SelectedIndex == 2)
            {
                comboBox_Conditional_3_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_3.SelectedIndex == 3 || comboBox_Conditional_3.SelectedIndex == 4)
            {
                comboBox_Conditional_3_input.Items.AddRange(new object[]{
                    "温度",
                    "电压1",
                    "电压2",
                    "电压3",
                    "电压4",
                    "电流1",
                    "电流2",
                    "电流3",
                    "电流4"
                });
            }
            else if (comboBox_Conditional_3.SelectedIndex == 5)
            {
                comboBox_Conditional_3_input.Items.AddRange(new object[]{
                    "按键1",
                    "按键2",
                    "按键3",
                    "按键4"
                });
            }
            else if (comboBox_Conditional_3.SelectedIndex == 6)
            {
                comboBox_Conditional_3_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_3.SelectedIndex == 0)
            {
                comboBox_Conditional_3_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            // This resets any earlier input choice for condition 3 to the first entry.
            comboBox_Conditional_3_input.SelectedIndex = 0;
        }
        private void Conditional_set3_SelectionChanged(object sender, EventArgs e)
        {
            // Waits for the condition 3 rebuild through the same BeginInvoke and EndInvoke pair.
            IAsyncResult ia = Conditional_set3.BeginInvoke(new SpecialDelegate(Conditional_set3_input_change));
            Conditional_set3.EndInvoke(ia);
        }

        /// <summary>
        /// Same mapping, applied to condition 4's combos.
        /// </summary>
        private void Conditional_set4_input_change()
        {
            comboBox_Conditional_4_input.SelectedItem = null;
            comboBox_Conditional_4_input.Items.Clear();
            if (comboBox_Conditional_4.SelectedIndex == 1 || comboBox_Conditional_4.SelectedIndex == 2)
            {
                comboBox_Conditional_4_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_4.SelectedIndex == 3 || comboBox_Conditional_4.SelectedIndex == 4)
            {
                comboBox_Conditional_4_input.Items.AddRange(new object[]{
                    "温度",
                    "电压1",
                    "电压2",
                    "电压3",
                    "电压4",
                    "电流1",
                    "电流2",
                    "电流3",
                    "电流4"
                });
            }
            else if (comboBox_Conditional_4.SelectedIndex == 5)
            {
                comboBox_Conditional_4_input.Items.AddRange(new object[]{
                    "按键1",
                    "按键2",
                    "按键3",
                    "按键4"
                });
            }
            else if (comboBox_Conditional_4.SelectedIndex == 6)
            {
                comboBox_Conditional_4_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            else if (comboBox_Conditional_4.SelectedIndex == 0)
            {
                comboBox_Conditional_4_input.Items.AddRange(new object[]{
                    "DI-1",
                    "DI-2",
                    "DI-3",
                    "DI-4"
                });
            }
            // As in the other three, every type index from 0 to 6 fills the list before this
            // selection.
            comboBox_Conditional_4_input.SelectedIndex = 0;
        }
        private void Conditional_set4_SelectionChanged(object sender, EventArgs e)
        {
            // Waits for the condition 4 rebuild before the handler returns.
            IAsyncResult ia = Conditional_set4.BeginInvoke(new SpecialDelegate(Conditional_set4_input_change));
            Conditional_set4.EndInvoke(ia);
        }
        #endregion

    }

}
