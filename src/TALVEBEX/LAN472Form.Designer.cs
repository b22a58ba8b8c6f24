using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace TALVEBEX
{
    partial class LAN472Form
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

        static readonly string[] OffOn = { "关闭", "开启" };

        /// <summary>标签加组合框，放进页面；有 items 时为下拉列表（按序号），否则可输入</summary>
        static ComboBox Combo(Control page, string label, string name, params string[] items)
        {
            var box = new ComboBox { Name = name, Location = new Point(115, 0), Width = 165 };
            box.Items.AddRange(items);
            if (items.Length > 0 && name.IndexOf("Baud") < 0)
            {
                box.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            var pair = new Panel { Size = new Size(285, 26) };
            pair.Controls.Add(new Label { Text = label, Location = new Point(0, 4), Width = 112 });
            pair.Controls.Add(box);
            page.Controls.Add(pair);
            return box;
        }

        /// <summary>十条轮询串：使能勾选框加内容</summary>
        static void PollStrings(Control page, string prefix, CheckBox[] enables, ComboBox[] strings)
        {
            for (int i = 0; i < 10; i++)
            {
                enables[i] = new CheckBox { Name = prefix + "PollStrEn" + (i + 1), Text = "轮询串" + (i + 1), Location = new Point(0, 2), Width = 90 };
                strings[i] = new ComboBox { Name = prefix + "PollStr" + (i + 1), Location = new Point(95, 0), Width = 330 };
                var pair = new Panel { Size = new Size(430, 26) };
                pair.Controls.Add(enables[i]);
                pair.Controls.Add(strings[i]);
                page.Controls.Add(pair);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.serialPort1 = new SerialPort(this.components);
            this.SuspendLayout();

            // 顶部按钮
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            this.button_comselect = new Button { Name = "button_comselect", Text = "串口设置", Width = 90 };
            this.Read_All = new Button { Name = "Read_All", Text = "一键读取", Width = 90 };
            this.Save_Config = new Button { Name = "Save_Config", Text = "一键配置", Width = 90 };
            top.Controls.AddRange(new Control[] { this.button_comselect, this.Read_All, this.Save_Config });

            // 串口面板
            this.panel_comport = new FlowLayoutPanel { Name = "panel_comport", Dock = DockStyle.Top, Height = 32 };
            this.comboBox_comport = new ComboBox { Name = "comboBox_comport", Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            this.comboBox_combaud = new ComboBox { Name = "comboBox_combaud", Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
            this.comboBox_combaud.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            this.comboBox_combaud.SelectedIndex = 7;
            this.comboBox_comdata = new ComboBox { Name = "comboBox_comdata", Width = 45, DropDownStyle = ComboBoxStyle.DropDownList };
            this.comboBox_comdata.Items.AddRange(new object[] { "8", "7" });
            this.comboBox_comdata.SelectedIndex = 0;
            this.comboBox_comparity = new ComboBox { Name = "comboBox_comparity", Width = 60, DropDownStyle = ComboBoxStyle.DropDownList };
            this.comboBox_comparity.Items.AddRange(new object[] { "NONE", "ODD", "EVEN" });
            this.comboBox_comparity.SelectedIndex = 0;
            this.comboBox_comstop = new ComboBox { Name = "comboBox_comstop", Width = 45, DropDownStyle = ComboBoxStyle.DropDownList };
            this.comboBox_comstop.Items.AddRange(new object[] { "1", "2" });
            this.comboBox_comstop.SelectedIndex = 0;
            this.RefreshPortButton = new Button { Name = "RefreshPortButton", Text = "刷新", Width = 50 };
            this.OPenPort = new Button { Name = "OPenPort", Text = "打开/关闭串口", Width = 110, Image = Properties.Resources.软件图标01_16, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleRight };
            this.panel_comport.Controls.AddRange(new Control[] {
                new Label { Text = "串口", Width = 35, TextAlign = ContentAlignment.MiddleRight }, this.comboBox_comport, this.comboBox_combaud,
                this.comboBox_comdata, this.comboBox_comparity, this.comboBox_comstop, this.RefreshPortButton, this.OPenPort });

            // 参数页
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var net = AddPage(tabs, "网络参数");
            this.DHCP = Combo(net, "IP获取方式", "DHCP", "静态IP", "DHCP");
            this.LocalIp = Combo(net, "本地IP", "LocalIp");
            this.Gateway = Combo(net, "网关", "Gateway");
            this.SubMask = Combo(net, "子网掩码", "SubMask");
            this.DNS = Combo(net, "DNS", "DNS");
            this.MAC = Combo(net, "MAC地址", "MAC");
            this.DscTime = Combo(net, "连接超时重启(s)", "DscTime");
            this.AckTime = Combo(net, "上行无数据重启(s)", "AckTime");
            this.PortTime = Combo(net, "下行无数据重启(s)", "PortTime");
            this.SoftVersion = Combo(net, "固件版本", "SoftVersion");

            for (int n = 1; n <= 2; n++)
            {
                var s = AddPage(tabs, "串口" + n);
                var baud = Combo(s, "波特率", "BaudRate" + n, "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400", "460800");
                var data = Combo(s, "数据位", "DataBit" + n, "8", "7");
                var parity = Combo(s, "校验位", "Parity" + n, "NONE", "ODD", "EVEN");
                var stop = Combo(s, "停止位", "StopBit" + n, "1", "2");
                var mode = Combo(s, "工作模式", "NetWorkMode" + n, "TCP Client", "TCP Server", "UDP Client", "UDP Server", "HTTPD Client");
                var ip = Combo(s, "目标IP/域名", "TargetIp" + n);
                var analyse = Combo(s, "解析IP", "AnalyseIp" + n);
                var tport = Combo(s, "目标端口", "TargetPort" + n);
                var lport = Combo(s, "本地端口", "LocalPort" + n);
                var keep = Combo(s, "网络保活", "KeepServe" + n, OffOn);
                var modbus = Combo(s, "TCP/Modbus", "TcpModbus" + n, OffOn);
                var rmode = Combo(s, "注册包模式", "RegistMode" + n, "关闭", "连接时发送", "数据前加注册包", "两者都");
                var rstyle = Combo(s, "注册包类型", "RegistStyle" + n, "自定义", "MAC");
                var rformat = Combo(s, "注册包格式", "RegistFormat" + n, "ASCII", "HEX");
                var rinfo = Combo(s, "注册包内容", "RegistInformation" + n);
                var hen = Combo(s, "心跳包", "HeartEn" + n, OffOn);
                var hformat = Combo(s, "心跳包格式", "HeartFormat" + n, "ASCII", "HEX");
                var hinfo = Combo(s, "心跳包内容", "HeartInformation" + n);
                var htime = Combo(s, "心跳间隔(s)", "HeartTime" + n);
                var pen = Combo(s, "自定义轮询", "S" + n + "PollEn", OffOn);
                var ptime = Combo(s, "轮询间隔(s)", "S" + n + "PollTime");
                var p = AddPage(tabs, "串口" + n + "轮询串");
                var enables = new CheckBox[10];
                var strings = new ComboBox[10];
                PollStrings(p, "S" + n, enables, strings);
                if (n == 1)
                {
                    BaudRate1 = baud; DataBit1 = data; Parity1 = parity; StopBit1 = stop; NetWorkMode1 = mode; TargetIp1 = ip; AnalyseIp1 = analyse;
                    TargetPort1 = tport; LocalPort1 = lport; KeepServe1 = keep; TcpModbus1 = modbus; RegistMode1 = rmode; RegistStyle1 = rstyle;
                    RegistFormat1 = rformat; RegistInformation1 = rinfo; HeartEn1 = hen; HeartFormat1 = hformat; HeartInformation1 = hinfo;
                    HeartTime1 = htime; S1PollEn = pen; S1PollTime = ptime;
                    S1PollStrEn1 = enables[0]; S1PollStrEn2 = enables[1]; S1PollStrEn3 = enables[2]; S1PollStrEn4 = enables[3]; S1PollStrEn5 = enables[4];
                    S1PollStrEn6 = enables[5]; S1PollStrEn7 = enables[6]; S1PollStrEn8 = enables[7]; S1PollStrEn9 = enables[8]; S1PollStrEn10 = enables[9];
                    S1PollStr1 = strings[0]; S1PollStr2 = strings[1]; S1PollStr3 = strings[2]; S1PollStr4 = strings[3]; S1PollStr5 = strings[4];
                    S1PollStr6 = strings[5]; S1PollStr7 = strings[6]; S1PollStr8 = strings[7]; S1PollStr9 = strings[8]; S1PollStr10 = strings[9];
                }
                else
                {
                    BaudRate2 = baud; DataBit2 = data; Parity2 = parity; StopBit2 = stop; NetWorkMode2 = mode; TargetIp2 = ip; AnalyseIp2 = analyse;
                    TargetPort2 = tport; LocalPort2 = lport; KeepServe2 = keep; TcpModbus2 = modbus; RegistMode2 = rmode; RegistStyle2 = rstyle;
                    RegistFormat2 = rformat; RegistInformation2 = rinfo; HeartEn2 = hen; HeartFormat2 = hformat; HeartInformation2 = hinfo;
                    HeartTime2 = htime; S2PollEn = pen; S2PollTime = ptime;
                    S2PollStrEn1 = enables[0]; S2PollStrEn2 = enables[1]; S2PollStrEn3 = enables[2]; S2PollStrEn4 = enables[3]; S2PollStrEn5 = enables[4];
                    S2PollStrEn6 = enables[5]; S2PollStrEn7 = enables[6]; S2PollStrEn8 = enables[7]; S2PollStrEn9 = enables[8]; S2PollStrEn10 = enables[9];
                    S2PollStr1 = strings[0]; S2PollStr2 = strings[1]; S2PollStr3 = strings[2]; S2PollStr4 = strings[3]; S2PollStr5 = strings[4];
                    S2PollStr6 = strings[5]; S2PollStr7 = strings[6]; S2PollStr8 = strings[7]; S2PollStr9 = strings[8]; S2PollStr10 = strings[9];
                }
            }

            // 接收框
            this.textBox_comrev = new TextBox { Name = "textBox_comrev", Dock = DockStyle.Bottom, Height = 170, Multiline = true, ScrollBars = ScrollBars.Vertical };

            this.Controls.Add(tabs);
            this.Controls.Add(this.textBox_comrev);
            this.Controls.Add(this.panel_comport);
            this.Controls.Add(top);

            this.button_comselect.Click += new System.EventHandler(this.button_comselect_Click);
            this.RefreshPortButton.Click += new System.EventHandler(this.RefreshPortButton_Click);
            this.OPenPort.Click += new System.EventHandler(this.OPenPort_Click);
            this.Read_All.Click += new System.EventHandler(this.Read_All_Click);
            this.Save_Config.Click += new System.EventHandler(this.Save_Config_Click);

            this.ClientSize = new Size(900, 640);
            this.Name = "LAN472Form";
            this.Text = "LAN472";
            this.ResumeLayout(false);

            AttachPort(serialPort1, textBox_comrev);
            serialPort1.DataReceived += ReceiveAtText;
        }

        private SerialPort serialPort1;
        private TextBox textBox_comrev;
        private FlowLayoutPanel panel_comport;
        private ComboBox comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop;
        private Button button_comselect, RefreshPortButton, OPenPort, Read_All, Save_Config;
        private ComboBox DHCP, LocalIp, Gateway, SubMask, DNS, MAC, DscTime, AckTime, PortTime, SoftVersion;
        private ComboBox BaudRate1, DataBit1, Parity1, StopBit1, NetWorkMode1, TargetIp1, AnalyseIp1, TargetPort1, LocalPort1, KeepServe1, TcpModbus1;
        private ComboBox BaudRate2, DataBit2, Parity2, StopBit2, NetWorkMode2, TargetIp2, AnalyseIp2, TargetPort2, LocalPort2, KeepServe2, TcpModbus2;
        private ComboBox RegistMode1, RegistStyle1, RegistFormat1, RegistInformation1, HeartEn1, HeartFormat1, HeartInformation1, HeartTime1, S1PollEn, S1PollTime;
        private ComboBox RegistMode2, RegistStyle2, RegistFormat2, RegistInformation2, HeartEn2, HeartFormat2, HeartInformation2, HeartTime2, S2PollEn, S2PollTime;
        private CheckBox S1PollStrEn1, S1PollStrEn2, S1PollStrEn3, S1PollStrEn4, S1PollStrEn5, S1PollStrEn6, S1PollStrEn7, S1PollStrEn8, S1PollStrEn9, S1PollStrEn10;
        private CheckBox S2PollStrEn1, S2PollStrEn2, S2PollStrEn3, S2PollStrEn4, S2PollStrEn5, S2PollStrEn6, S2PollStrEn7, S2PollStrEn8, S2PollStrEn9, S2PollStrEn10;
        private ComboBox S1PollStr1, S1PollStr2, S1PollStr3, S1PollStr4, S1PollStr5, S1PollStr6, S1PollStr7, S1PollStr8, S1PollStr9, S1PollStr10;
        private ComboBox S2PollStr1, S2PollStr2, S2PollStr3, S2PollStr4, S2PollStr5, S2PollStr6, S2PollStr7, S2PollStr8, S2PollStr9, S2PollStr10;
    }
}
