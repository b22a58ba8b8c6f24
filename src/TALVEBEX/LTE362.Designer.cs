using System.Windows.Forms;

namespace TALVEBEX
{
    partial class LTE362
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.IO.Ports.SerialPort serialPort1;
        private FlowLayoutPanel toolBar, panel_comport;
        private ComboBox comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop;
        private Button ComPortSet, RefreshPortButton, OPenPort, ReadAll;
        private TextBox textBox_comrev;
        private TabControl tabControl1;

        // 自定义轮询
        private ComboBox PollMode, jsonPollEn;
        private TextBox PollingTime;
        private CheckBox PollStrFormat;
        private CheckBox CrcEn1, CrcEn2, CrcEn3, CrcEn4, CrcEn5, CrcEn6, CrcEn7, CrcEn8, CrcEn9, CrcEn10;
        private CheckBox crc1, crc2, crc3, crc4, crc5, crc6, crc7, crc8, crc9, crc10;
        private TextBox str1, str2, str3, str4, str5, str6, str7, str8, str9, str10;

        // HTTP
        private ComboBox HTTPMode1, HTTPMode2, HTTPMode3, HTTPMode4;
        private ComboBox HTTPHeadMode1, HTTPHeadMode2, HTTPHeadMode3, HTTPHeadMode4;
        private ComboBox HTTPReconnectMode1, HTTPReconnectMode2, HTTPReconnectMode3, HTTPReconnectMode4;
        private TextBox HTTPURL1, HTTPURL2, HTTPURL3, HTTPURL4;
        private TextBox HTTPHeadInformation1, HTTPHeadInformation2, HTTPHeadInformation3, HTTPHeadInformation4;

        // 串口2 / GPS
        private ComboBox SerialPort2WorkMode, SerialPort2BaudRate, SerialProt2DataLen, SerialPort2Stopbit, SerialPort2Parity;
        private CheckBox GPS0, GPS1, GPS2, GPS3, GPS4, GPS5;
        private ComboBox GPS6, GPS7, GPS8;

        // MQTT / 阿里云
        private TextBox MqttIP1, MqttIP2, MqttIP3, MqttIP4;
        private TextBox MqttPort1, MqttPort2, MqttPort3, MqttPort4;
        private TextBox MqttIP1_1, MqttIP2_1, MqttIP3_1, MqttIP4_1;
        private TextBox MqttPort1_1, MqttPort2_1, MqttPort3_1, MqttPort4_1;
        private ComboBox ALYServerMode1, ALYServerMode2, ALYServerMode3, ALYServerMode4;

        static ComboBox Combo(string name, params string[] items)
        {
            var box = new ComboBox { Name = name, Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
            box.Items.AddRange(items);
            return box;
        }

        static ComboBox EditCombo(string name, params string[] items)
        {
            var box = Combo(name, items);
            box.DropDownStyle = ComboBoxStyle.DropDown;
            return box;
        }

        static TextBox Box(string name, int width = 110) { return new TextBox { Name = name, Width = width }; }

        static CheckBox Check(string name, string text) { return new CheckBox { Name = name, Text = text, AutoSize = true }; }

        /// <summary>标签 + 控件 加入流式面板；breakAfter 时换行</summary>
        static T Add<T>(FlowLayoutPanel flow, string label, T control, bool breakAfter = false) where T : Control
        {
            if (label != null)
            {
                flow.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            }
            flow.Controls.Add(control);
            flow.SetFlowBreak(control, breakAfter);
            return control;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            serialPort1 = new System.IO.Ports.SerialPort(components);
            SuspendLayout();

            // 串口面板
            toolBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            ComPortSet = Add(toolBar, null, new Button { Name = "ComPortSet", Text = "串口设置", Width = 90 });
            ReadAll = Add(toolBar, null, new Button { Name = "ReadAll", Text = "读取参数", Width = 90 });
            panel_comport = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            comboBox_comport = Add(panel_comport, "串口", EditCombo("comboBox_comport"));
            comboBox_combaud = Add(panel_comport, "波特率", Combo("comboBox_combaud", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200"));
            comboBox_comdata = Add(panel_comport, "数据位", Combo("comboBox_comdata", "8", "7"));
            comboBox_comparity = Add(panel_comport, "校验位", Combo("comboBox_comparity", "无", "奇", "偶"));
            comboBox_comstop = Add(panel_comport, "停止位", Combo("comboBox_comstop", "1", "2"));
            RefreshPortButton = Add(panel_comport, null, new Button { Name = "RefreshPortButton", Text = "刷新", Width = 60 });
            OPenPort = Add(panel_comport, null, new Button { Name = "OPenPort", Text = "打开/关闭", Width = 90, Image = Properties.Resources.软件图标01_16, ImageAlign = System.Drawing.ContentAlignment.MiddleLeft });
            comboBox_combaud.SelectedIndex = 7;
            comboBox_comdata.SelectedIndex = 0;
            comboBox_comparity.SelectedIndex = 0;
            comboBox_comstop.SelectedIndex = 0;

            textBox_comrev = new TextBox { Name = "textBox_comrev", Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Bottom, Height = 160, ReadOnly = true };
            tabControl1 = new TabControl { Name = "tabControl1", Dock = DockStyle.Fill };

            // 自定义轮询
            var poll = AddPage(tabControl1, "自定义轮询");
            PollMode = Add(poll, "轮询", Combo("PollMode", "关闭", "开启"));
            jsonPollEn = Add(poll, "JSON轮询", Combo("jsonPollEn", "关闭", "开启"));
            PollingTime = Add(poll, "轮询间隔", Box("PollingTime", 70));
            PollStrFormat = Add(poll, null, Check("PollStrFormat", "HEX格式"), true);
            CheckBox[] en = new CheckBox[10], crc = new CheckBox[10];
            TextBox[] str = new TextBox[10];
            for (int i = 0; i < 10; i++)
            {
                en[i] = Add(poll, "字串" + (i + 1), Check("CrcEn" + (i + 1), "使能"));
                crc[i] = Add(poll, null, Check("crc" + (i + 1), "CRC"));
                str[i] = Add(poll, null, Box("str" + (i + 1), 420), true);
            }
            CrcEn1 = en[0]; CrcEn2 = en[1]; CrcEn3 = en[2]; CrcEn4 = en[3]; CrcEn5 = en[4]; CrcEn6 = en[5]; CrcEn7 = en[6]; CrcEn8 = en[7]; CrcEn9 = en[8]; CrcEn10 = en[9];
            crc1 = crc[0]; crc2 = crc[1]; crc3 = crc[2]; crc4 = crc[3]; crc5 = crc[4]; crc6 = crc[5]; crc7 = crc[6]; crc8 = crc[7]; crc9 = crc[8]; crc10 = crc[9];
            str1 = str[0]; str2 = str[1]; str3 = str[2]; str4 = str[3]; str5 = str[4]; str6 = str[5]; str7 = str[6]; str8 = str[7]; str9 = str[8]; str10 = str[9];

            // HTTP
            var http = AddPage(tabControl1, "HTTP");
            ComboBox[] mode = new ComboBox[4], head = new ComboBox[4], re = new ComboBox[4];
            TextBox[] url = new TextBox[4], info = new TextBox[4];
            for (int i = 0; i < 4; i++)
            {
                string n = (i + 1).ToString();
                mode[i] = Add(http, "通道" + n + " 请求", Combo("HTTPMode" + n, "GET", "POST"));
                head[i] = Add(http, "HTTP头", Combo("HTTPHeadMode" + n, "不带头", "带头"));
                re[i] = Add(http, "重连", Combo("HTTPReconnectMode" + n, "短连接", "长连接"), true);
                url[i] = Add(http, "URL", Box("HTTPURL" + n, 560), true);
                info[i] = Add(http, "HTTP头内容", Box("HTTPHeadInformation" + n, 520), true);
            }
            HTTPMode1 = mode[0]; HTTPMode2 = mode[1]; HTTPMode3 = mode[2]; HTTPMode4 = mode[3];
            HTTPHeadMode1 = head[0]; HTTPHeadMode2 = head[1]; HTTPHeadMode3 = head[2]; HTTPHeadMode4 = head[3];
            HTTPReconnectMode1 = re[0]; HTTPReconnectMode2 = re[1]; HTTPReconnectMode3 = re[2]; HTTPReconnectMode4 = re[3];
            HTTPURL1 = url[0]; HTTPURL2 = url[1]; HTTPURL3 = url[2]; HTTPURL4 = url[3];
            HTTPHeadInformation1 = info[0]; HTTPHeadInformation2 = info[1]; HTTPHeadInformation3 = info[2]; HTTPHeadInformation4 = info[3];

            // 串口2 / GPS
            var gps = AddPage(tabControl1, "串口2/GPS");
            SerialPort2WorkMode = Add(gps, "串口2 模式", Combo("SerialPort2WorkMode", "模式0", "模式1", "模式2", "模式3"));
            SerialPort2BaudRate = Add(gps, "波特率", EditCombo("SerialPort2BaudRate", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200"), true);
            SerialProt2DataLen = Add(gps, "数据位", Combo("SerialProt2DataLen", "8", "7"));
            SerialPort2Stopbit = Add(gps, "停止位", Combo("SerialPort2Stopbit", "1", "2"));
            SerialPort2Parity = Add(gps, "校验位", Combo("SerialPort2Parity", "NONE", "ODD", "EVEN"), true);
            GPS0 = Add(gps, "GPS语句", Check("GPS0", "GGA"));
            GPS1 = Add(gps, null, Check("GPS1", "GLL"));
            GPS2 = Add(gps, null, Check("GPS2", "GSA"));
            GPS3 = Add(gps, null, Check("GPS3", "GSV"));
            GPS4 = Add(gps, null, Check("GPS4", "RMC"));
            GPS5 = Add(gps, null, Check("GPS5", "VTG"), true);
            GPS7 = Add(gps, "上报间隔", EditCombo("GPS7", "1", "5", "10", "30", "60"));
            GPS6 = Add(gps, "超时时间", EditCombo("GPS6", "60", "120", "300"));
            GPS8 = Add(gps, "GPS8", Combo("GPS8", "0", "1", "2", "3", "4", "5", "6"), true);

            // MQTT / 阿里云
            var mqtt = AddPage(tabControl1, "MQTT/阿里云");
            TextBox[] ip = new TextBox[4], port = new TextBox[4], aip = new TextBox[4], aport = new TextBox[4];
            ComboBox[] amode = new ComboBox[4];
            for (int i = 0; i < 4; i++)
            {
                string n = (i + 1).ToString();
                ip[i] = Add(mqtt, "MQTT" + n + " IP", Box("MqttIP" + n, 200));
                port[i] = Add(mqtt, "端口", Box("MqttPort" + n, 70), true);
            }
            for (int i = 0; i < 4; i++)
            {
                string n = (i + 1).ToString();
                amode[i] = Add(mqtt, "阿里云" + n, Combo("ALYServerMode" + n, "关闭", "开启"));
                aip[i] = Add(mqtt, "IP", Box("MqttIP" + n + "_1", 200));
                aport[i] = Add(mqtt, "端口", Box("MqttPort" + n + "_1", 70), true);
            }
            MqttIP1 = ip[0]; MqttIP2 = ip[1]; MqttIP3 = ip[2]; MqttIP4 = ip[3];
            MqttPort1 = port[0]; MqttPort2 = port[1]; MqttPort3 = port[2]; MqttPort4 = port[3];
            MqttIP1_1 = aip[0]; MqttIP2_1 = aip[1]; MqttIP3_1 = aip[2]; MqttIP4_1 = aip[3];
            MqttPort1_1 = aport[0]; MqttPort2_1 = aport[1]; MqttPort3_1 = aport[2]; MqttPort4_1 = aport[3];
            ALYServerMode1 = amode[0]; ALYServerMode2 = amode[1]; ALYServerMode3 = amode[2]; ALYServerMode4 = amode[3];

            // 事件
            ComPortSet.Click += ComPortSet_Click;
            RefreshPortButton.Click += RefreshPortButton_Click;
            OPenPort.Click += OPenPort_Click;
            ReadAll.Click += ReadAll_Click;

            Controls.Add(tabControl1);
            Controls.Add(textBox_comrev);
            Controls.Add(panel_comport);
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 640);
            Name = "LTE362";
            Text = "LTE362";
            ResumeLayout(false);

            AttachPort(serialPort1, textBox_comrev);
            serialPort1.DataReceived += ReceiveAtText;
        }
    }
}
