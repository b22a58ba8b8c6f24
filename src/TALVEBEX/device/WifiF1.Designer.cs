using System.Drawing;
using System.Windows.Forms;

namespace TALVEBEX
{
    partial class WifiF1
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>一个带下拉项的组合框</summary>
        static ComboBox Combo(string name, params string[] items)
        {
            var box = new ComboBox { Name = name, Width = 150 };
            box.Items.AddRange(items);
            return box;
        }

        /// <summary>一行：说明标签 + 输入控件</summary>
        static void Row(FlowLayoutPanel panel, string caption, Control input)
        {
            panel.Controls.Add(new Label { Text = caption, Width = 110, TextAlign = ContentAlignment.MiddleRight });
            panel.Controls.Add(input);
            panel.SetFlowBreak(input, true);
        }

        static FlowLayoutPanel Page(TabControl tabs, TabPage page, string text)
        {
            page.Text = text;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.LeftToRight };
            page.Controls.Add(panel);
            tabs.TabPages.Add(page);
            return panel;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            serialPort1 = new System.IO.Ports.SerialPort(components);
            serialPort1.DataReceived += SerialPort1_DataReceived;
            string[] onOff = { "关闭", "开启" };
            string[] format = { "ASCII", "HEX" };

            // 端口面板
            panel_comport = new Panel { Location = new Point(4, 36), Size = new Size(200, 170), BorderStyle = BorderStyle.FixedSingle, Visible = false };
            comboBox_comport = Combo("comboBox_comport");
            comboBox_combaud = Combo("comboBox_combaud", "1200", "2400", "4800", "9600", "14400", "19200", "38400", "57600", "115200");
            comboBox_comdata = Combo("comboBox_comdata", "8", "7");
            comboBox_comparity = Combo("comboBox_comparity", "None", "Odd", "Even");
            comboBox_comstop = Combo("comboBox_comstop", "1", "2");
            RefreshPortButton = new Button { Name = "RefreshPortButton", Text = "刷新串口" };
            RefreshPortButton.Click += RefreshPortButton_Click;
            var portRows = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (ComboBox box in new[] { comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop })
            {
                box.Width = 180;
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                portRows.Controls.Add(box);
            }
            portRows.Controls.Add(RefreshPortButton);
            panel_comport.Controls.Add(portRows);

            // 工具栏
            button_comselect = new Button { Name = "button_comselect", Text = "串口设置", Location = new Point(4, 4), Width = 90 };
            button_comselect.Click += Button_comselect_Click;
            OPenPort = new Button { Name = "OPenPort", Text = "打开串口", Location = new Point(100, 4), Width = 90, ImageAlign = ContentAlignment.MiddleLeft };
            OPenPort.Click += OPenPort_Click;
            Taobao = new Button { Name = "Taobao", Text = "淘宝店铺", Location = new Point(430, 4), Width = 80 };
            FAE = new Button { Name = "FAE", Text = "FAE", Location = new Point(520, 4), Width = 80 };
            button1 = new Button { Name = "button1", Text = "返回", Location = new Point(690, 4), Width = 80 };
            button1.Click += Button1_Click;

            // 参数页
            tabControl1 = new TabControl { Location = new Point(4, 36), Size = new Size(400, 520) };
            tabPage1 = new TabPage(); tabPage2 = new TabPage(); tabPage3 = new TabPage();
            var sta = Page(tabControl1, tabPage1, "STA");
            wifimode = Combo("wifimode", "STA", "AP", "STA+AP");
            WIFISSID = Combo("WIFISSID"); WIFIPassword = Combo("WIFIPassword");
            DHCP = Combo("DHCP", "静态IP", "DHCP");
            LocalIp = Combo("LocalIp"); Gateway = Combo("Gateway"); SubMask = Combo("SubMask"); DNS = Combo("DNS"); MAC = Combo("MAC");
            NetWorkMode = Combo("NetWorkMode", "TCP Client", "TCP Server", "UDP Client", "UDP Server", "HTTP Client", "DTU Cloud");
            TargetIp = Combo("TargetIp"); AnalyseIp = Combo("AnalyseIp"); TargetPort = Combo("TargetPort"); LocalPort = Combo("LocalPort");
            DTUCloudID = Combo("DTUCloudID"); DTUCloudPassword = Combo("DTUCloudPassword");
            comboBox1 = Combo("comboBox1", onOff);
            Row(sta, "WiFi模式", wifimode); Row(sta, "SSID", WIFISSID); Row(sta, "密码", WIFIPassword);
            Row(sta, "DHCP", DHCP); Row(sta, "本地IP", LocalIp); Row(sta, "网关", Gateway); Row(sta, "子网掩码", SubMask);
            Row(sta, "DNS", DNS); Row(sta, "MAC", MAC); Row(sta, "工作模式", NetWorkMode); Row(sta, "目标IP", TargetIp);
            Row(sta, "解析IP", AnalyseIp); Row(sta, "目标端口", TargetPort); Row(sta, "本地端口", LocalPort);
            Row(sta, "云ID", DTUCloudID); Row(sta, "云密码", DTUCloudPassword); Row(sta, "自动连接", comboBox1);

            var ap = Page(tabControl1, new TabPage(), "AP");
            wifimode1 = Combo("wifimode1", "STA", "AP", "STA+AP");
            WIFISSID1 = Combo("WIFISSID1"); WIFIPassword1 = Combo("WIFIPassword1");
            DHCP1 = Combo("DHCP1", "静态IP", "DHCP");
            LocalIp1 = Combo("LocalIp1"); Gateway1 = Combo("Gateway1"); SubMask1 = Combo("SubMask1"); DNS1 = Combo("DNS1"); MAC1 = Combo("MAC1");
            NetWorkMode1 = Combo("NetWorkMode1", "TCP Client", "TCP Server", "UDP Client", "UDP Server", "HTTP Client");
            TargetIp1 = Combo("TargetIp1"); AnalyseIp1 = Combo("AnalyseIp1"); TargetPort1 = Combo("TargetPort1"); LocalPort1 = Combo("LocalPort1");
            Row(ap, "WiFi模式", wifimode1); Row(ap, "SSID", WIFISSID1); Row(ap, "密码", WIFIPassword1);
            Row(ap, "DHCP", DHCP1); Row(ap, "本地IP", LocalIp1); Row(ap, "网关", Gateway1); Row(ap, "子网掩码", SubMask1);
            Row(ap, "DNS", DNS1); Row(ap, "MAC", MAC1); Row(ap, "工作模式", NetWorkMode1); Row(ap, "目标IP", TargetIp1);
            Row(ap, "解析IP", AnalyseIp1); Row(ap, "目标端口", TargetPort1); Row(ap, "本地端口", LocalPort1);

            var serial = Page(tabControl1, tabPage3, "串口/注册/心跳");
            BaudRate1 = Combo("BaudRate1", "9600", "19200", "38400", "57600", "115200");
            DataBit1 = Combo("DataBit1", "8", "7"); Parity1 = Combo("Parity1", "NONE", "ODD", "EVEN"); StopBit1 = Combo("StopBit1", "1", "2");
            TcpModbus1 = Combo("TcpModbus1", onOff); KeepServe1 = Combo("KeepServe1", onOff);
            RegistMode1 = Combo("RegistMode1", onOff); RegistStyle1 = Combo("RegistStyle1", "连接时发送", "数据前添加", "两者都有");
            RegistFormat1 = Combo("RegistFormat1", format); RegistInformation1 = Combo("RegistInformation1");
            HeartEn1 = Combo("HeartEn1", onOff); HeartFormat1 = Combo("HeartFormat1", format); HeartInformation1 = Combo("HeartInformation1"); HeartTime1 = Combo("HeartTime1");
            DscTime = Combo("DscTime"); AckTime = Combo("AckTime"); PortTime = Combo("PortTime"); SoftVersion = Combo("SoftVersion");
            Row(serial, "波特率", BaudRate1); Row(serial, "数据位", DataBit1); Row(serial, "校验位", Parity1); Row(serial, "停止位", StopBit1);
            Row(serial, "TCP-Modbus", TcpModbus1); Row(serial, "保持连接", KeepServe1);
            Row(serial, "注册包", RegistMode1); Row(serial, "发送方式", RegistStyle1); Row(serial, "注册格式", RegistFormat1); Row(serial, "注册内容", RegistInformation1);
            Row(serial, "心跳包", HeartEn1); Row(serial, "心跳格式", HeartFormat1); Row(serial, "心跳内容", HeartInformation1); Row(serial, "心跳时间", HeartTime1);
            Row(serial, "连接超时", DscTime); Row(serial, "上行超时", AckTime); Row(serial, "下行超时", PortTime); Row(serial, "固件版本", SoftVersion);

            var poll = Page(tabControl1, tabPage2, "轮询");
            S2PollEn = Combo("S2PollEn", onOff); S2PollTime = Combo("S2PollTime");
            Row(poll, "轮询", S2PollEn); Row(poll, "轮询时间", S2PollTime);
            S2PollStrEn1 = new CheckBox(); S2PollStrEn2 = new CheckBox(); S2PollStrEn3 = new CheckBox(); S2PollStrEn4 = new CheckBox(); S2PollStrEn5 = new CheckBox();
            S2PollStrEn6 = new CheckBox(); S2PollStrEn7 = new CheckBox(); S2PollStrEn8 = new CheckBox(); S2PollStrEn9 = new CheckBox(); S2PollStrEn10 = new CheckBox();
            S2PollStr1 = Combo("S2PollStr1"); S2PollStr2 = Combo("S2PollStr2"); S2PollStr3 = Combo("S2PollStr3"); S2PollStr4 = Combo("S2PollStr4"); S2PollStr5 = Combo("S2PollStr5");
            S2PollStr6 = Combo("S2PollStr6"); S2PollStr7 = Combo("S2PollStr7"); S2PollStr8 = Combo("S2PollStr8"); S2PollStr9 = Combo("S2PollStr9"); S2PollStr10 = Combo("S2PollStr10");
            CheckBox[] pollEn = { S2PollStrEn1, S2PollStrEn2, S2PollStrEn3, S2PollStrEn4, S2PollStrEn5, S2PollStrEn6, S2PollStrEn7, S2PollStrEn8, S2PollStrEn9, S2PollStrEn10 };
            ComboBox[] pollStr = { S2PollStr1, S2PollStr2, S2PollStr3, S2PollStr4, S2PollStr5, S2PollStr6, S2PollStr7, S2PollStr8, S2PollStr9, S2PollStr10 };
            for (int i = 0; i < 10; i++)
            {
                pollEn[i].Text = "轮询字串" + (i + 1);
                pollEn[i].Width = 110;
                poll.Controls.Add(pollEn[i]);
                poll.Controls.Add(pollStr[i]);
                poll.SetFlowBreak(pollStr[i], true);
            }

            // 收发区
            textBox_comrev = new TextBox { Name = "textBox_comrev", Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(410, 36), Size = new Size(360, 400) };
            textBox_comsend = new TextBox { Name = "textBox_comsend", Multiline = true, Location = new Point(410, 442), Size = new Size(360, 50) };
            DataSource = new CheckBox { Name = "DataSource", Text = "显示收发", Location = new Point(410, 498), Width = 85 };
            HEXDisplay = new CheckBox { Name = "HEXDisplay", Text = "HEX显示", Location = new Point(500, 498), Width = 85 };
            SendDataFormatIsHex = new CheckBox { Name = "SendDataFormatIsHex", Text = "HEX发送", Location = new Point(590, 498), Width = 85 };
            CRC16Enable = new CheckBox { Name = "CRC16Enable", Text = "CRC16", Location = new Point(680, 498), Width = 85 };
            checkBox_newline = new CheckBox { Name = "checkBox_newline", Text = "发送新行", Location = new Point(410, 524), Width = 85 };
            button_send = new Button { Name = "button_send", Text = "发送", Location = new Point(590, 524), Width = 80 };
            button_send.Click += Button_send_Click;
            ClearReceiveTextBoxButton = new Button { Name = "ClearReceiveTextBoxButton", Text = "清除接收", Location = new Point(680, 524), Width = 85 };
            ClearReceiveTextBoxButton.Click += ClearReceiveTextBoxButton_Click;

            Controls.Add(panel_comport);
            Controls.AddRange(new Control[] { button_comselect, OPenPort, Taobao, FAE, button1, tabControl1, textBox_comrev, textBox_comsend,
                DataSource, HEXDisplay, SendDataFormatIsHex, CRC16Enable, checkBox_newline, button_send, ClearReceiveTextBoxButton });
            panel_comport.BringToFront();
            ClientSize = new Size(780, 560);
            Name = "WifiF1";
            Load += WifiF1_Load;
            FormClosing += (sender, e) => OffUiThread(ParameterSave);
            VisibleChanged += (sender, e) => { if (!Visible) OffUiThread(ParameterSave); };
            AttachPort(serialPort1, textBox_comrev);
        }
    }
}
