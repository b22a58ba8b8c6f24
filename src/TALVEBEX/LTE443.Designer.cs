using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TALVEBEX
{
    public partial class LTE443 : NormalFromClass
    {
        #region 寄存器地址
        //上报类型（GetReportType）
        private const int DIGITAL_INPUT = 0x20;
        private const int KEY = 0x40;
        private const int PULSECOUNTER = 0x60;
        private const int VOLTAGE = 0x80;
        private const int TEMPERATURE = 0xA0;
        private const int CURRENT = 0xC0;
        //单个寄存器（括号内为寄存器个数）
        private const int MODBUS_ADDR = 0x1000;
        private const int REBOOT_SETTING = 0x1001;
        private const int MASTER_SLAVE = 0x1002;
        private const int UART_CFG = 0x1003;             //(2)
        private const int TransMode = 0x1005;
        private const int UDP_en = 0x1006;
        private const int TCP_PORT = 0x1007;
        private const int DTU_HEARTTIME = 0x1008;
        private const int DTU_HEARTDATALENGTH = 0x1009;
        private const int DTU_ID_MODE = 0x100A;
        private const int DTU_ID_DATALENGTH = 0x100B;
        private const int DTU_CLOUD_MODE = 0x100C;
        private const int MQTTADDRESSENABLE = 0x100D;
        private const int MQTTPORT = 0x100E;
        private const int MQTTSSL = 0x100F;
        private const int GPSENABLE = 0x1010;
        private const int PollTimeNumber = 0x1011;
        private const int reomteDoControlDelay = 0x1012; //(3)
        private const int ReportInforamtion = 0x1020;    //(20)
        //字符串
        private const int TCP_ADDRESS = 0x1300;          //(30)
        private const int DTU_CLOUD_ID = 0x1320;         //(30)
        private const int DTU_CLOUD_PASSWORD = 0x1340;   //(30)
        private const int DTU_ID_DATA = 0x1360;          //(30)
        private const int DTU_HEARTDATA = 0x1380;        //(30)
        private const int CLIENTID = 0x13A0;             //(30)
        private const int MQTTADDRESS = 0x13C0;          //(30)
        private const int MQTTUSERID = 0x13E0;           //(30)
        private const int APN_ADDRESS = 0x1400;          //(30)
        private const int PUSHTOPIC = 0x1420;            //(60)
        private const int SUBSCRIBETOPIC = 0x1460;       //(60)
        private const int MQTTPASSWORD = 0x1500;         //(150)
        #endregion

        #region 控件数组
        private ComboBox[] LocalConditionArry, LocalConditionInputArry, LocalConditionOutputArry, LocalConditionOutputActionArry;
        private TextBox[] LocalConditionThresholdArry;
        private ComboBox[] RemoteConditionArry, RemoteConditionInputArry, RemoteConditionOutputArry, RemoteConditionOutputActionArry;
        private TextBox[] RemoteConditionThresholdArry, RemoteConditionDeviceAddressArry;
        private ComboBox[] ReportStartAddressArry, ReportTypeArry, ReportAddressLenArry;
        #endregion

        #region 搜索、定时上报选择、参数载入、时钟刷新
        private void BtnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (isThreadAlive)
                {
                    return;
                }
                if (NotOpenPort()) return;
                isThreadAlive = true;
                BtnSearch.Text = "搜索中";
                MainThread = new Thread(Search_Start);
                MainThread.Start();
            }
            catch (Exception ex)
            {
                Printf("\r\n 搜索设备 异常：" + ex.Message.ToString());
                isThreadAlive = false;
            }
        }

        //类型或起始点改变：刷新该组的上报个数
        private void ReportSelect_Changed(object sender, EventArgs e)
        {
            if (ReportTypeArry == null)
            {
                return;
            }
            int Index = Array.IndexOf(ReportTypeArry, sender);
            if (Index < 0)
            {
                Index = Array.IndexOf(ReportStartAddressArry, sender);
            }
            switch (ReportTypeArry[Index].SelectedIndex)
            {
                case 0: Switch_TypeChange(Index, "开关量输出"); break;
                case 1: Switch_TypeChange(Index, "开关量输入"); break;
                case 2: Voltage_TypeChange(Index); break;
                case 3: Current_TypeChange(Index); break;
                case 4: Temperature_TypeChange(Index); break;
                case 5: Key_TypeChange(Index); break;
                case 6: Pulse_TypeChange(Index); break;
                case 7: GPS_Info(Index); break;
                case 8: CloseChange(Index); break;
            }
        }
        //开关量（4路）
        private void Switch_TypeChange(int Index, string name)
        {
            int start = ReportStartAddressArry[Index].SelectedIndex;
            if (start < 0)
            {
                return;
            }
            ReportAddressLenArry[Index].Items.Clear();
            for (int count = 4 - start; count > 0; count--)
            {
                string list = "";
                for (int k = start + 1; k <= start + count; k++)
                {
                    list += (list == "" ? "" : ",") + k;
                }
                ReportAddressLenArry[Index].Items.Add(name + list + "上报");
            }
            ReportAddressLenArry[Index].SelectedIndex = 0;
        }

        //串口列表与各下拉框的初始选择
        private void parameterLoad()
        {
            RefreshPortList(comboBox_comport);
            comboBox_combaud.SelectedItem = "9600";
            rs485_baud.SelectedItem = "9600";
            rs485_data.SelectedIndex = 1;
            foreach (ComboBox box in ReportTypeArry)
            {
                box.SelectedIndex = 8;//不上报
            }
            SelectFirst(this);
        }
        private void SelectFirst(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                ComboBox box = control as ComboBox;
                if (box != null && box.SelectedIndex < 0 && box.Items.Count > 0)
                {
                    box.SelectedIndex = 0;
                }
                SelectFirst(control);
            }
        }

        //每秒读取设备时钟（串口空闲时）
        private void RefreshTimer_init()
        {
            RefreshTimer.Interval = 1000;
            RefreshTimer.Elapsed += (sender, e) =>
            {
                if (comport_opend && !isThreadAlive && myList.Count == 0 && ReceiveLen == 0)
                {
                    AddMyList(ReadCurrentTime);
                }
            };
            RefreshTimer.Start();
        }
        #endregion

        #region 控件
        private SerialPort serialPort1;
        private Panel panel_comport;
        private FlowLayoutPanel flowLayoutPanel1;
        private TabControl tabControl1;
        private PictureBox button_do_1, button_do_2, button_do_3, button_do_4;
        private Label TxtDevName, label_time, HeartDataLenLabel, RegisterDataLenLabel;
        private CheckBox checkBox1, checkBox2;
        private Button open_com, button20, BtnSearch, button93, cfg_flow, Taobao, FAE, send,
            Button41, Button42, Button43, ReadAPN, button2, Button58, Button57, Button33, Button63, Button62, Button61, Button64,
            Button37, Button39, Button40, button102, Button56, Button54, Button60, Button59, Button24, Button52, Button46, Button45,
            Button44, Button50, Button49, Button48, Button53, Button51, ReadMqtt, SetEquipmentLable, Button14, Button12, Button18, Button17,
            Button16, Button15, Button22, Button21, Button19, SetReportTimebutton, button103, Button35, Button13, Button36, Button71, Button66,
            Button67, Button68, Button70, Button69, button91, button96, button94, Button85, Button86, Button88, Button87, Button90,
            Button89, Button79, Button78, Button77, Button76, Button75, Button73, Button74, Button80, Button81, Button83, Button82,
            Button72, Button25, button101, Button84, Button92,
            Conditional_set1, Conditional_set2, Conditional_set3, Conditional_set4, Conditional_set5, Conditional_set6, Conditional_set7, Conditional_set8;
        private ComboBox comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop, comboBox_dev,
            comboBox1, comboBox2, comboBox3, comboBox4, comboBox5, comboBox6, comboBox9, comboBox10, comboBox11, comboBox13, comboBox14, comboBox15,
            comboBox17, comboBox18, comboBox19, comboBox21, comboBox22, comboBox23, comboBox24, comboBox26, comboBox27, comboBox29, comboBox30, comboBox31,
            comboBox39, comboBox40, comboBox41, comboBox50, comboBox51, comboBox52, comboBox53, comboBox_cloud, comboBox_reg, MQTTEnable, CboWifiNetMode,
            rs485_baud, rs485_data, rs485_mode, rs485_parity, rs485_stop,
            comboBox_Conditional_1, comboBox_Conditional_2, comboBox_Conditional_3, comboBox_Conditional_4,
            comboBox_Conditional_5, comboBox_Conditional_6, comboBox_Conditional_7, comboBox_Conditional_8,
            comboBox_Conditional_9, comboBox_Conditional_10, comboBox_Conditional_11, comboBox_Conditional_12,
            comboBox_Conditional_13, comboBox_Conditional_14, comboBox_Conditional_15, comboBox_Conditional_16,
            comboBox_Conditional_1_input, comboBox_Conditional_2_input, comboBox_Conditional_3_input, comboBox_Conditional_4_input,
            comboBox_Conditional_5_input, comboBox_Conditional_6_input, comboBox_Conditional_7_input, comboBox_Conditional_8_input,
            comboBox_Conditional_1_output, comboBox_Conditional_2_output, comboBox_Conditional_3_output, comboBox_Conditional_4_output,
            comboBox_Conditional_5_output, comboBox_Conditional_6_output, comboBox_Conditional_7_output, comboBox_Conditional_8_output,
            comboBox_Conditional_1_act, comboBox_Conditional_2_act, comboBox_Conditional_3_act, comboBox_Conditional_4_act,
            comboBox_Conditional_5_act, comboBox_Conditional_6_act, comboBox_Conditional_7_act, comboBox_Conditional_8_act,
            s1, s2, s3, s4, s5, s6, s7, s8, s9, s10, n1, n2, n3, n4, n5, n6, n7, n8, n9, n10, l1, l2, l3, l4, l5, l6, l7, l8, l9, l10,
            SwitchOutputReportEnable, SwitchInputReportEnable, TemperatureReportEnable, TemperatureReportMode,
            VoltageReportEnable, VoltageReportMode, CurrentReportEnable, CurrentReportMode,
            LoRaEncryptEnable, LoRaWorkMode, LoRaAirSpeed, CboWifiDHCP;
        private TextBox textBox_comrev, com_send, ClientIDText, CloudID, CloudPassword, dtu_apn_name, dtu_ip, dtu_port, dtu_reg,
            HeartData, HeartTime, modbus_addr, MqttAddress, MQTTID, MQTTPassword, MQTTPort, output_status, Push, Subscribe,
            textBox109, textBox11, textBox111, textBox112, textBox113, textBox114, textBox115, textBox116, textBox12, textBox123,
            textBox15, textBox16, textBox18, textBox19, textBox20, textBox21, textBox22, textBox24, textBox25, textBox26,
            textBox27, textBox28, textBox29, textBox30, textBox_devname2, UserLableText,
            textBox_Conditional_1_threshold, textBox_Conditional_2_threshold, textBox_Conditional_3_threshold, textBox_Conditional_4_threshold,
            textBox_Conditional_5_threshold, textBox_Conditional_6_threshold, textBox_Conditional_7_threshold, textBox_Conditional_8_threshold,
            dtu_apn_user, dtu_apn_pwd, RelinkTimeBox, RelinkOutTimeBox, ReceiveOutTimeBox, ResetTimeBox, ReportTimeBox, ReportTypeBox,
            IMEIBox, ICCIDBox, CSQBox, BaseStationBox, GPSInfoBox,
            LoRaPower, LoRaTxFrequency, LoRaRxFrequency, LoRaEncryptKey, LoRaAddress, LoRaWeakUp, LoRaCounterpartsAddress, LoRaCounterpartsFrequency,
            WifiMacBox, WifiSsidBox, WifiPasswordBox, WifiNetIPBox, WifiNetPortBox, WifiIPBox, WifiGatewayBox, WifiDNSBox, WifiSubMaskBox;
        #endregion

        #region 界面布局
        static readonly string[] OffOn = { "关闭", "开启" };
        static readonly string[] DisEn = { "禁止", "使能" };
        static readonly string[] IntFloat = { "整数", "浮点" };
        static readonly string[] ConditionTypes = { "DI输入", "DI闭合", "DI断开", "大于阈值", "小于阈值", "按键", "DI计数" };
        static readonly string[] ConditionInputs = { "温度", "电压1", "电压2", "电压3", "电压4", "电流1", "电流2", "电流3", "电流4" };
        static readonly string[] Outputs = { "DO-1", "DO-2", "DO-3", "DO-4" };
        static readonly string[] Actions = { "闭合", "断开", "翻转" };

        static ComboBox Combo(string name, params string[] items)
        {
            ComboBox box = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            box.Items.AddRange(items);
            return box;
        }
        static TextBox Box(string name, int width = 150)
        {
            return new TextBox { Name = name, Width = width };
        }
        static Button Btn(string name, string text, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, AutoSize = true };
            if (click != null)
            {
                button.Click += click;
            }
            return button;
        }
        //一页：自上而下排列的行
        FlowLayoutPanel Page(string title)
        {
            TabPage page = new TabPage(title);
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            page.Controls.Add(flow);
            tabControl1.TabPages.Add(page);
            return flow;
        }
        //一行：标签 + 控件
        static void Row(Control parent, string label, params Control[] controls)
        {
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            row.Controls.Add(new Label { Text = label, Width = 110, TextAlign = ContentAlignment.MiddleRight });
            row.Controls.AddRange(controls);
            parent.Controls.Add(row);
        }

        //关闭窗体：停止时钟刷新与队列线程（队列线程与新开的窗体共用静态的接收区）
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RefreshTimer.Stop();
                Thread relay = relayThread;
                if (relay != null)
                {
                    ThreadPool.QueueUserWorkItem(state => relay.Abort());//不在界面线程上等它结束
                }
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            serialPort1 = new SerialPort(components);
            serialPort1.DataReceived += serialPort1_DataReceived;
            SuspendLayout();

            //顶栏：串口、搜索、帮助
            Panel top = new Panel { Dock = DockStyle.Top, Height = 36 };
            open_com = Btn("open_com", "打开串口", open_com_Click);
            open_com.Location = new Point(4, 5);
            open_com.ImageAlign = ContentAlignment.MiddleLeft;
            open_com.Image = Properties.Resources.软件图标01_16;
            button20 = Btn("button20", "▼", com_select_Click);
            button20.AutoSize = false;
            button20.SetBounds(90, 5, 40, 24);
            BtnSearch = Btn("BtnSearch", "搜索", BtnSearch_Click);
            BtnSearch.Location = new Point(140, 5);
            comboBox_dev = Combo("comboBox_dev");
            comboBox_dev.SetBounds(225, 7, 60, 24);
            TxtDevName = new Label { Name = "TxtDevName", Text = dev_name_or, AutoSize = true, Location = new Point(295, 11) };
            button93 = Btn("button93", "清空", clear_Click);
            button93.Location = new Point(600, 5);
            cfg_flow = Btn("cfg_flow", "操作流程", cfg_flow_Click);
            cfg_flow.Location = new Point(680, 5);
            Taobao = Btn("Taobao", "淘宝店铺", taobao_Click);
            Taobao.Location = new Point(770, 5);
            FAE = Btn("FAE", "技术支持", fae_Click);
            FAE.Location = new Point(860, 5);
            top.Controls.AddRange(new Control[] { open_com, button20, BtnSearch, comboBox_dev, TxtDevName, button93, cfg_flow, Taobao, FAE });

            //继电器与时钟
            FlowLayoutPanel relay = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 42 };
            relay.Controls.Add(new Label { Text = "继电器 DO1-DO4:", AutoSize = true, Margin = new Padding(4, 12, 4, 0) });
            PictureBox[] pictures = new PictureBox[4];
            EventHandler[] doClicks = { button_do_1_Click, button_do_2_Click, button_do_3_Click, button_do_4_Click };
            for (int i = 0; i < 4; i++)
            {
                pictures[i] = new PictureBox { Name = "button_do_" + (i + 1), Size = new Size(34, 34), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.StretchImage, Image = Properties.Resources.自定义关 };
                pictures[i].Click += doClicks[i];
                relay.Controls.Add(pictures[i]);
            }
            button_do_1 = pictures[0]; button_do_2 = pictures[1]; button_do_3 = pictures[2]; button_do_4 = pictures[3];
            relay.Controls.Add(new Label { Text = "设备时间:", AutoSize = true, Margin = new Padding(20, 12, 4, 0) });
            label_time = new Label { Name = "label_time", Text = "----", AutoSize = true, Margin = new Padding(0, 12, 0, 0) };
            relay.Controls.Add(label_time);

            //右侧：收发区
            Panel right = new Panel { Dock = DockStyle.Right, Width = 420 };
            textBox_comrev = new TextBox { Name = "textBox_comrev", Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            FlowLayoutPanel sendRow = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            com_send = Box("com_send", 320);
            send = Btn("send", "发送", send_Click);
            sendRow.Controls.AddRange(new Control[] { com_send, send });
            right.Controls.Add(textBox_comrev);
            right.Controls.Add(sendRow);

            //串口面板
            panel_comport = new Panel { Name = "panel_comport", Location = new Point(4, 36), Size = new Size(240, 170), BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Control };
            FlowLayoutPanel portFlow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            comboBox_comport = Combo("comboBox_comport");
            comboBox_combaud = Combo("comboBox_combaud", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200");
            comboBox_comdata = Combo("comboBox_comdata", "8", "7");
            comboBox_comparity = Combo("comboBox_comparity", "无", "奇", "偶");
            comboBox_comstop = Combo("comboBox_comstop", "1", "2");
            Row(portFlow, "串口", comboBox_comport);
            Row(portFlow, "波特率", comboBox_combaud);
            Row(portFlow, "数据位", comboBox_comdata);
            Row(portFlow, "校验位", comboBox_comparity);
            Row(portFlow, "停止位", comboBox_comstop);
            foreach (Control row in portFlow.Controls)
            {
                row.Controls[0].Width = 60;
            }
            panel_comport.Controls.Add(portFlow);

            tabControl1 = new TabControl { Dock = DockStyle.Fill };

            //4G：APN、SOCKET、云、保活
            FlowLayoutPanel p = Page("4G参数");
            dtu_apn_name = Box("dtu_apn_name"); dtu_apn_user = Box("dtu_apn_user"); dtu_apn_pwd = Box("dtu_apn_pwd");
            Row(p, "APN地址", dtu_apn_name, Button41 = Btn("Button41", "设置", Button41_Click));
            Row(p, "APN账户", dtu_apn_user, Button42 = Btn("Button42", "设置", Button42_Click));
            Row(p, "APN密码", dtu_apn_pwd, Button43 = Btn("Button43", "设置", Button43_Click), ReadAPN = Btn("ReadAPN", "读取APN", ReadAPN_Click));
            comboBox53 = Combo("comboBox53", "TCP", "UDP"); dtu_ip = Box("dtu_ip"); dtu_port = Box("dtu_port", 80);
            Row(p, "SOCKET模式", comboBox53, button2 = Btn("button2", "设置", button2_Click));
            Row(p, "服务器地址", dtu_ip, Button58 = Btn("Button58", "设置", Button58_Click));
            Row(p, "服务器端口", dtu_port, Button57 = Btn("Button57", "设置", Button57_Click), Button33 = Btn("Button33", "读取SOCKET", Button33_Click));
            comboBox_cloud = Combo("comboBox_cloud", OffOn); CloudID = Box("CloudID"); CloudPassword = Box("CloudPassword");
            Row(p, "云模式", comboBox_cloud, Button63 = Btn("Button63", "设置", Button63_Click));
            Row(p, "云账号", CloudID, Button62 = Btn("Button62", "设置", Button62_Click));
            Row(p, "云密码", CloudPassword, Button61 = Btn("Button61", "设置", Button61_Click), Button64 = Btn("Button64", "读取云参数", Button64_Click));
            RelinkTimeBox = Box("RelinkTimeBox", 80); RelinkOutTimeBox = Box("RelinkOutTimeBox", 80);
            ReceiveOutTimeBox = Box("ReceiveOutTimeBox", 80); ResetTimeBox = Box("ResetTimeBox", 80);
            Row(p, "重连时间", RelinkTimeBox, Button37 = Btn("Button37", "设置", Button37_Click));
            Row(p, "重连超时", RelinkOutTimeBox, Button39 = Btn("Button39", "设置", Button39_Click));
            Row(p, "接收超时", ReceiveOutTimeBox, Button40 = Btn("Button40", "设置", Button40_Click));
            Row(p, "定时重启", ResetTimeBox, button102 = Btn("button102", "设置", button102_Click));
            HeartTime = Box("HeartTime", 80); HeartData = Box("HeartData"); checkBox2 = new CheckBox { Name = "checkBox2", Text = "HEX", AutoSize = true };
            HeartDataLenLabel = new Label { Name = "HeartDataLenLabel", Text = "心跳包长度为0", AutoSize = true };
            Row(p, "心跳时间", HeartTime, Button56 = Btn("Button56", "设置", Button56_Click));
            Row(p, "心跳包", HeartData, checkBox2, Button54 = Btn("Button54", "设置", Button54_Click), HeartDataLenLabel);
            comboBox_reg = Combo("comboBox_reg", "不发送", "连接时发送", "数据前添加", "连接时发送并在数据前添加");
            dtu_reg = Box("dtu_reg"); checkBox1 = new CheckBox { Name = "checkBox1", Text = "HEX", AutoSize = true };
            RegisterDataLenLabel = new Label { Name = "RegisterDataLenLabel", Text = "注册包长度为0", AutoSize = true };
            Row(p, "注册包方式", comboBox_reg, Button60 = Btn("Button60", "设置", Button60_Click));
            Row(p, "注册包", dtu_reg, checkBox1, Button59 = Btn("Button59", "设置", Button59_Click), RegisterDataLenLabel);
            Row(p, "", Button24 = Btn("Button24", "读取保活参数", Button24_Click_1));

            //MQTT
            p = Page("MQTT");
            MQTTEnable = Combo("MQTTEnable", OffOn); MqttAddress = Box("MqttAddress"); MQTTPort = Box("MQTTPort", 80);
            MQTTID = Box("MQTTID"); MQTTPassword = Box("MQTTPassword"); ClientIDText = Box("ClientIDText");
            Subscribe = Box("Subscribe", 250); Push = Box("Push", 250); comboBox41 = Combo("comboBox41", OffOn);
            Row(p, "MQTT使能", MQTTEnable, Button52 = Btn("Button52", "设置", Button52_Click));
            Row(p, "MQTT地址", MqttAddress, Button46 = Btn("Button46", "设置", Button46_Click));
            Row(p, "MQTT端口", MQTTPort, Button45 = Btn("Button45", "设置", Button45_Click));
            Row(p, "MQTT账户", MQTTID, Button44 = Btn("Button44", "设置", Button44_Click));
            Row(p, "MQTT密码", MQTTPassword, Button50 = Btn("Button50", "设置", Button50_Click));
            Row(p, "ClientID", ClientIDText, Button49 = Btn("Button49", "设置", Button49_Click));
            Row(p, "订阅主题", Subscribe, Button48 = Btn("Button48", "设置", Button48_Click));
            Row(p, "推送主题", Push, Button53 = Btn("Button53", "设置", Button53_Click));
            Row(p, "SSL加密", comboBox41, Button51 = Btn("Button51", "设置", Button51_Click));
            Row(p, "", ReadMqtt = Btn("ReadMqtt", "读取MQTT", ReadMqtt_Click));

            //上报
            p = Page("上报");
            UserLableText = Box("UserLableText");
            SwitchOutputReportEnable = Combo("SwitchOutputReportEnable", DisEn); SwitchInputReportEnable = Combo("SwitchInputReportEnable", DisEn);
            TemperatureReportEnable = Combo("TemperatureReportEnable", DisEn); TemperatureReportMode = Combo("TemperatureReportMode", IntFloat);
            VoltageReportEnable = Combo("VoltageReportEnable", DisEn); VoltageReportMode = Combo("VoltageReportMode", IntFloat);
            CurrentReportEnable = Combo("CurrentReportEnable", DisEn); CurrentReportMode = Combo("CurrentReportMode", IntFloat);
            Row(p, "设备标签", UserLableText, SetEquipmentLable = Btn("SetEquipmentLable", "设置", SetEquipmentLable_Click));
            Row(p, "开关量输出上报", SwitchOutputReportEnable, Button14 = Btn("Button14", "设置", Button14_Click));
            Row(p, "开关量输入上报", SwitchInputReportEnable, Button12 = Btn("Button12", "设置", Button12_Click));
            Row(p, "温度上报", TemperatureReportEnable, Button18 = Btn("Button18", "设置", Button18_Click), TemperatureReportMode, Button17 = Btn("Button17", "设置", Button17_Click));
            Row(p, "电压上报", VoltageReportEnable, Button16 = Btn("Button16", "设置", Button16_Click), VoltageReportMode, Button15 = Btn("Button15", "设置", Button15_Click));
            Row(p, "电流上报", CurrentReportEnable, Button22 = Btn("Button22", "设置", Button22_Click), CurrentReportMode, Button21 = Btn("Button21", "设置", Button21_Click));
            Row(p, "", Button19 = Btn("Button19", "读取上报使能", Button19_Click));
            ReportTimeBox = Box("ReportTimeBox", 80); ReportTypeBox = Box("ReportTypeBox", 80);
            Row(p, "定时上报时间", ReportTimeBox, SetReportTimebutton = Btn("SetReportTimebutton", "设置", SetReportTimebutton_Click));
            Row(p, "上报格式", ReportTypeBox, button103 = Btn("button103", "设置", button103_Click));
            flowLayoutPanel1 = new FlowLayoutPanel { Name = "flowLayoutPanel1", FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Size = new Size(433, 458) };
            ComboBox[] types = new ComboBox[10], starts = new ComboBox[10], lens = new ComboBox[10];
            for (int i = 0; i < 10; i++)
            {
                types[i] = Combo("s" + (i + 1), "开关量输出", "开关量输入", "电压", "电流", "温度", "按键", "脉冲", "GPS", "不上报");
                types[i].Width = 90;
                starts[i] = Combo("n" + (i + 1), "起始1", "起始2", "起始3", "起始4");
                starts[i].Width = 70;
                lens[i] = Combo("l" + (i + 1));
                lens[i].Width = 140;
                types[i].SelectedIndexChanged += ReportSelect_Changed;
                starts[i].SelectedIndexChanged += ReportSelect_Changed;
                Row(flowLayoutPanel1, "第" + (i + 1) + "组", types[i], starts[i], lens[i]);
                flowLayoutPanel1.Controls[i].Controls[0].Width = 50;
            }
            s1 = types[0]; s2 = types[1]; s3 = types[2]; s4 = types[3]; s5 = types[4]; s6 = types[5]; s7 = types[6]; s8 = types[7]; s9 = types[8]; s10 = types[9];
            n1 = starts[0]; n2 = starts[1]; n3 = starts[2]; n4 = starts[3]; n5 = starts[4]; n6 = starts[5]; n7 = starts[6]; n8 = starts[7]; n9 = starts[8]; n10 = starts[9];
            l1 = lens[0]; l2 = lens[1]; l3 = lens[2]; l4 = lens[3]; l5 = lens[4]; l6 = lens[5]; l7 = lens[6]; l8 = lens[7]; l9 = lens[8]; l10 = lens[9];
            p.Controls.Add(flowLayoutPanel1);
            Row(p, "十组定时上报", Button35 = Btn("Button35", "设置", Button35_Click), Button13 = Btn("Button13", "读取定时上报", Button13_Click));

            //条件控制：每组本地一行、远程一行
            p = Page("条件控制");
            ComboBox[] kinds = new ComboBox[16], inputs = new ComboBox[16], outputs = new ComboBox[16], acts = new ComboBox[16];
            TextBox[] thresholds = new TextBox[16], addresses = new TextBox[8];
            int[] remoteInput = { 29, 24, 21, 17, 13, 9, 2, 1 }, remoteOutput = { 30, 26, 22, 18, 14, 10, 4, 3 }, remoteAct = { 31, 27, 23, 19, 15, 11, 6, 5 };
            int[] remoteThreshold = { 30, 29, 28, 27, 26, 25, 22, 24 }, remoteAddress = { 21, 20, 19, 18, 16, 15, 12, 11 };
            EventHandler[] setClicks = { Conditional_set1_Click, Conditional_set2_Click, Conditional_set3_Click, Conditional_set4_Click, Conditional_set5_Click, Conditional_set6_Click, Conditional_set7_Click, Conditional_set8_Click };
            EventHandler[] typeChanged = { Conditional_set1_SelectionChanged, Conditional_set2_SelectionChanged, Conditional_set3_SelectionChanged, Conditional_set4_SelectionChanged, Conditional_set5_SelectionChanged, Conditional_set6_SelectionChanged, Conditional_set7_SelectionChanged, Conditional_set8_SelectionChanged };
            Button[] sets = new Button[8];
            for (int i = 0; i < 8; i++)
            {
                string n = (i + 1).ToString();
                kinds[i] = Combo("comboBox_Conditional_" + n, ConditionTypes);
                EventHandler handler = typeChanged[i];
                kinds[i].SelectedIndexChanged += (sender, e) => OffUiThread(() => handler(sender, e));
                inputs[i] = Combo("comboBox_Conditional_" + n + "_input");
                outputs[i] = Combo("comboBox_Conditional_" + n + "_output", Outputs);
                acts[i] = Combo("comboBox_Conditional_" + n + "_act", Actions);
                thresholds[i] = Box("textBox_Conditional_" + n + "_threshold", 60);
                kinds[i + 8] = Combo("comboBox_Conditional_" + (i + 9), ConditionTypes);
                inputs[i + 8] = Combo("comboBox" + remoteInput[i], ConditionInputs);
                outputs[i + 8] = Combo("comboBox" + remoteOutput[i], Outputs);
                acts[i + 8] = Combo("comboBox" + remoteAct[i], Actions);
                thresholds[i + 8] = Box("textBox" + remoteThreshold[i], 60);
                addresses[i] = Box("textBox" + remoteAddress[i], 40);
                thresholds[i].Text = thresholds[i + 8].Text = "0";
                addresses[i].Text = "1";
                sets[i] = Btn("Conditional_set" + n, "设置" + n, setClicks[i]);
                Row(p, "条件" + n + " 本地", kinds[i], inputs[i], outputs[i], acts[i], thresholds[i], sets[i]);
                Row(p, "远程(地址)", kinds[i + 8], inputs[i + 8], outputs[i + 8], acts[i + 8], thresholds[i + 8], addresses[i]);
            }
            comboBox_Conditional_1 = kinds[0]; comboBox_Conditional_2 = kinds[1]; comboBox_Conditional_3 = kinds[2]; comboBox_Conditional_4 = kinds[3];
            comboBox_Conditional_5 = kinds[4]; comboBox_Conditional_6 = kinds[5]; comboBox_Conditional_7 = kinds[6]; comboBox_Conditional_8 = kinds[7];
            comboBox_Conditional_9 = kinds[8]; comboBox_Conditional_10 = kinds[9]; comboBox_Conditional_11 = kinds[10]; comboBox_Conditional_12 = kinds[11];
            comboBox_Conditional_13 = kinds[12]; comboBox_Conditional_14 = kinds[13]; comboBox_Conditional_15 = kinds[14]; comboBox_Conditional_16 = kinds[15];
            comboBox_Conditional_1_input = inputs[0]; comboBox_Conditional_2_input = inputs[1]; comboBox_Conditional_3_input = inputs[2]; comboBox_Conditional_4_input = inputs[3];
            comboBox_Conditional_5_input = inputs[4]; comboBox_Conditional_6_input = inputs[5]; comboBox_Conditional_7_input = inputs[6]; comboBox_Conditional_8_input = inputs[7];
            comboBox_Conditional_1_output = outputs[0]; comboBox_Conditional_2_output = outputs[1]; comboBox_Conditional_3_output = outputs[2]; comboBox_Conditional_4_output = outputs[3];
            comboBox_Conditional_5_output = outputs[4]; comboBox_Conditional_6_output = outputs[5]; comboBox_Conditional_7_output = outputs[6]; comboBox_Conditional_8_output = outputs[7];
            comboBox_Conditional_1_act = acts[0]; comboBox_Conditional_2_act = acts[1]; comboBox_Conditional_3_act = acts[2]; comboBox_Conditional_4_act = acts[3];
            comboBox_Conditional_5_act = acts[4]; comboBox_Conditional_6_act = acts[5]; comboBox_Conditional_7_act = acts[6]; comboBox_Conditional_8_act = acts[7];
            textBox_Conditional_1_threshold = thresholds[0]; textBox_Conditional_2_threshold = thresholds[1]; textBox_Conditional_3_threshold = thresholds[2]; textBox_Conditional_4_threshold = thresholds[3];
            textBox_Conditional_5_threshold = thresholds[4]; textBox_Conditional_6_threshold = thresholds[5]; textBox_Conditional_7_threshold = thresholds[6]; textBox_Conditional_8_threshold = thresholds[7];
            comboBox29 = inputs[8]; comboBox24 = inputs[9]; comboBox21 = inputs[10]; comboBox17 = inputs[11]; comboBox13 = inputs[12]; comboBox9 = inputs[13]; comboBox2 = inputs[14]; comboBox1 = inputs[15];
            comboBox30 = outputs[8]; comboBox26 = outputs[9]; comboBox22 = outputs[10]; comboBox18 = outputs[11]; comboBox14 = outputs[12]; comboBox10 = outputs[13]; comboBox4 = outputs[14]; comboBox3 = outputs[15];
            comboBox31 = acts[8]; comboBox27 = acts[9]; comboBox23 = acts[10]; comboBox19 = acts[11]; comboBox15 = acts[12]; comboBox11 = acts[13]; comboBox6 = acts[14]; comboBox5 = acts[15];
            textBox30 = thresholds[8]; textBox29 = thresholds[9]; textBox28 = thresholds[10]; textBox27 = thresholds[11]; textBox26 = thresholds[12]; textBox25 = thresholds[13]; textBox22 = thresholds[14]; textBox24 = thresholds[15];
            textBox21 = addresses[0]; textBox20 = addresses[1]; textBox19 = addresses[2]; textBox18 = addresses[3]; textBox16 = addresses[4]; textBox15 = addresses[5]; textBox12 = addresses[6]; textBox11 = addresses[7];
            Conditional_set1 = sets[0]; Conditional_set2 = sets[1]; Conditional_set3 = sets[2]; Conditional_set4 = sets[3];
            Conditional_set5 = sets[4]; Conditional_set6 = sets[5]; Conditional_set7 = sets[6]; Conditional_set8 = sets[7];
            Row(p, "", Button36 = Btn("Button36", "读取条件控制", Button36_Click));

            //RS485、TCP、DO、轮询
            p = Page("RS485/TCP");
            textBox_devname2 = Box("textBox_devname2");
            rs485_baud = Combo("rs485_baud", "300", "600", "1200", "2400", "4800", "9600", "14400", "19200", "38400", "56000", "57600", "115200", "230400");
            rs485_data = Combo("rs485_data", "7", "8"); rs485_parity = Combo("rs485_parity", "无", "奇", "偶"); rs485_stop = Combo("rs485_stop", "1", "2");
            rs485_baud.Width = rs485_data.Width = rs485_parity.Width = rs485_stop.Width = 70;
            rs485_mode = Combo("rs485_mode", "主机", "从机");
            output_status = Box("output_status", 80); modbus_addr = Box("modbus_addr", 80);
            Row(p, "设备名称", textBox_devname2, Button71 = Btn("Button71", "设置", Button71_Click));
            Row(p, "串口参数", rs485_baud, rs485_data, rs485_parity, rs485_stop, Button66 = Btn("Button66", "设置", Button66_Click));
            Row(p, "485模式", rs485_mode, Button67 = Btn("Button67", "设置", Button67_Click), Button68 = Btn("Button68", "高级", Button68_Click));
            Row(p, "上电输出状态", output_status, Button70 = Btn("Button70", "设置", Button70_Click));
            Row(p, "Modbus地址", modbus_addr, Button69 = Btn("Button69", "设置", Button69_Click));
            comboBox50 = Combo("comboBox50", OffOn); comboBox52 = Combo("comboBox52", "透明传输", "Modbus");
            textBox123 = Box("textBox123", 80); comboBox51 = Combo("comboBox51", OffOn);
            comboBox39 = Combo("comboBox39", OffOn); comboBox40 = Combo("comboBox40", OffOn);
            Row(p, "TCP Modbus", comboBox50, button91 = Btn("button91", "设置", button91_Click_1));
            Row(p, "透传模式", comboBox52, button96 = Btn("button96", "设置", button96_Click));
            Row(p, "远程DO延时", textBox123, comboBox51, button94 = Btn("button94", "设置", button94_Click));
            Row(p, "GPS上报", comboBox39, Button84 = Btn("Button84", "设置", (sender, e) => AddMyList(SetGPSReportEnableFunction)));
            textBox109 = Box("textBox109", 80);
            textBox111 = Box("textBox111", 300); textBox112 = Box("textBox112", 300); textBox113 = Box("textBox113", 300);
            textBox114 = Box("textBox114", 300); textBox115 = Box("textBox115", 300); textBox116 = Box("textBox116", 300);
            Row(p, "轮询间隔", textBox109, Button85 = Btn("Button85", "设置", Button85_Click));
            Row(p, "轮询字串1", textBox111, Button86 = Btn("Button86", "设置", Button86_Click));
            Row(p, "轮询字串2", textBox112, Button88 = Btn("Button88", "设置", Button88_Click));
            Row(p, "轮询字串3", textBox113, Button87 = Btn("Button87", "设置", Button87_Click));
            Row(p, "轮询字串4", textBox114, Button90 = Btn("Button90", "设置", Button90_Click));
            Row(p, "轮询字串5", textBox115, Button89 = Btn("Button89", "设置", Button89_Click));
            Row(p, "轮询字串6", textBox116, Button92 = Btn("Button92", "设置", (sender, e) => AddMyList(SetPollString6Function)));

            //LoRa
            p = Page("LoRa");
            LoRaPower = Box("LoRaPower", 80); LoRaTxFrequency = Box("LoRaTxFrequency", 80); LoRaRxFrequency = Box("LoRaRxFrequency", 80);
            LoRaEncryptEnable = Combo("LoRaEncryptEnable", OffOn); LoRaEncryptKey = Box("LoRaEncryptKey"); LoRaAddress = Box("LoRaAddress", 80);
            LoRaWorkMode = Combo("LoRaWorkMode", "透明传输", "定点传输", "广播传输"); LoRaWeakUp = Box("LoRaWeakUp", 80);
            LoRaAirSpeed = Combo("LoRaAirSpeed", "0.3k", "1.2k", "2.4k", "4.8k", "9.6k", "19.2k");
            LoRaCounterpartsAddress = Box("LoRaCounterpartsAddress", 80); LoRaCounterpartsFrequency = Box("LoRaCounterpartsFrequency", 80);
            Row(p, "发射功率", LoRaPower, Button79 = Btn("Button79", "设置", Button79_Click));
            Row(p, "发射频率kHz", LoRaTxFrequency, Button78 = Btn("Button78", "设置", Button78_Click));
            Row(p, "接收频率kHz", LoRaRxFrequency, Button77 = Btn("Button77", "设置", Button77_Click));
            Row(p, "加密使能", LoRaEncryptEnable, Button76 = Btn("Button76", "设置", Button76_Click));
            Row(p, "加密密钥", LoRaEncryptKey, Button75 = Btn("Button75", "设置", Button75_Click));
            Row(p, "定点地址", LoRaAddress, Button73 = Btn("Button73", "设置", Button73_Click));
            Row(p, "工作模式", LoRaWorkMode, Button74 = Btn("Button74", "设置", Button74_Click));
            Row(p, "睡眠唤醒ms", LoRaWeakUp, Button80 = Btn("Button80", "设置", Button80_Click));
            Row(p, "空中速率", LoRaAirSpeed, Button81 = Btn("Button81", "设置", Button81_Click));
            Row(p, "对方地址", LoRaCounterpartsAddress, Button83 = Btn("Button83", "设置", Button83_Click));
            Row(p, "对方频率kHz", LoRaCounterpartsFrequency, Button82 = Btn("Button82", "设置", Button82_Click));
            Row(p, "", Button72 = Btn("Button72", "读取LoRa", Button72_Click));

            //联网信息与WiFi
            p = Page("联网/WiFi");
            IMEIBox = Box("IMEIBox"); ICCIDBox = Box("ICCIDBox", 200); CSQBox = Box("CSQBox", 60); BaseStationBox = Box("BaseStationBox"); GPSInfoBox = Box("GPSInfoBox", 250);
            Row(p, "IMEI", IMEIBox);
            Row(p, "ICCID", ICCIDBox);
            Row(p, "CSQ", CSQBox);
            Row(p, "基站", BaseStationBox);
            Row(p, "GPS", GPSInfoBox, Button25 = Btn("Button25", "读取联网信息", Button25_Click));
            WifiMacBox = Box("WifiMacBox"); WifiSsidBox = Box("WifiSsidBox"); WifiPasswordBox = Box("WifiPasswordBox");
            CboWifiNetMode = Combo("CboWifiNetMode", "TCP客户端", "TCP服务器"); WifiNetIPBox = Box("WifiNetIPBox"); WifiNetPortBox = Box("WifiNetPortBox", 80);
            CboWifiDHCP = Combo("CboWifiDHCP", "静态IP", "DHCP"); WifiIPBox = Box("WifiIPBox"); WifiGatewayBox = Box("WifiGatewayBox");
            WifiDNSBox = Box("WifiDNSBox"); WifiSubMaskBox = Box("WifiSubMaskBox");
            Row(p, "WiFi MAC", WifiMacBox);
            Row(p, "WiFi 账号", WifiSsidBox);
            Row(p, "WiFi 密码", WifiPasswordBox);
            Row(p, "网络模式", CboWifiNetMode);
            Row(p, "目标IP", WifiNetIPBox);
            Row(p, "目标端口", WifiNetPortBox);
            Row(p, "DHCP", CboWifiDHCP);
            Row(p, "设备IP", WifiIPBox);
            Row(p, "网关", WifiGatewayBox);
            Row(p, "DNS", WifiDNSBox);
            Row(p, "子网掩码", WifiSubMaskBox, button101 = Btn("button101", "读取WiFi", button101_Click));

            Controls.Add(tabControl1);
            Controls.Add(right);
            Controls.Add(relay);
            Controls.Add(top);
            Controls.Add(panel_comport);
            ClientSize = new Size(1200, 720);
            Name = "LTE443";
            Load += Form1_Load;
            ResumeLayout(false);
            AttachPort(serialPort1, textBox_comrev);
        }
        #endregion
    }
}
