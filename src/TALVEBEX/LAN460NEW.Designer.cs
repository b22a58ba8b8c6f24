using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace TALVEBEX
{
    partial class LAN460NEW
    {
        // 工具栏与串口面板
        private Button chooseProduct, com_select, OPenPort, Read, Restart, Reset_Fac, UserGuide, FAE, RefreshPortButton;
        private FlowLayoutPanel panel_comport;
        private ComboBox comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop;
        private SerialPort serialPort1;
        private RichTextBox textBox_comrev;
        private TabControl tabControl1;

        // 网络参数
        private ComboBox ComboBoxDHCP, version;
        private TextBox lIp, gw, sub, dns, mac, macMulCast, dsctime, acktime, porttime, resttime;
        private ComboBox netState, startState, restartLogState;

        // 串口参数
        private ComboBox baudRate, dataLen, parity, stopBit, comboBoxUartPacket, uartPacketTime, tcpModbusEn;

        // 工作模式与服务器
        private ComboBox WorkMode, keepServerAlive;
        private TextBox lClientPort, rClientPort, rClientTargetIp, rClientAnalyseIp, lServerPort;
        private TextBox lDoublePort1, rDoublePort1, rDoubleTargetIP1, rDoubleAnalyseIp1;
        private TextBox lDoublePort2, rDoublePort2, rDoubleTarget2, rDoubleAnalyseIp2;
        private TextBox lCloudPort, cloudId, cloudPassword;

        // 注册包、心跳包
        private ComboBox regisEn, sendMode, rDataType, regisData, heartEn, hDataType, heartTime, heartData, netSplit;

        // 轮询
        private ComboBox pollEn, pollTime;
        private TextBox str1, str2, str3, str4, str5, str6, str7, str8, str9, str10;
        private CheckBox str1En, str2En, str3En, str4En, str5En, str6En, str7En, str8En, str9En, str10En;
        private CheckBox crc1, crc2, crc3, crc4, crc5, crc6, crc7, crc8, crc9, crc10;

        // HTTP
        private TextBox lHttpPort, rHttpPort, rHttpTarget, rHttpTargetAnalyseIp, rHttpPath, httpHead;
        private ComboBox linkMode, method, isReturnHead;

        private void InitializeComponent()
        {
            void Row(FlowLayoutPanel p, string label, params Control[] controls)
            {
                p.Controls.Add(new Label { Text = label, Width = 130, TextAlign = ContentAlignment.MiddleRight });
                p.Controls.AddRange(controls);
                p.SetFlowBreak(controls[controls.Length - 1], true);
            }
            TextBox Edit(FlowLayoutPanel p, string label, int width = 160)
            {
                var box = new TextBox { Width = width };
                Row(p, label, box);
                return box;
            }
            ComboBox Combo(FlowLayoutPanel p, string label, params object[] items)
            {
                var box = new ComboBox { Width = 160 };
                box.Items.AddRange(items);
                if (p != null) Row(p, label, box);
                return box;
            }
            Button Btn(string text, System.EventHandler click)
            {
                var b = new Button { Text = text, AutoSize = true };
                b.Click += click;
                return b;
            }
            object[] bauds = { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
            object[] onOff = { "关闭", "开启" };

            this.serialPort1 = new SerialPort();
            this.tabControl1 = new TabControl { Dock = DockStyle.Fill };
            this.textBox_comrev = new RichTextBox { Dock = DockStyle.Right, Width = 380, ReadOnly = true };

            // 工具栏
            var toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            this.chooseProduct = Btn("返回", (sender, e) => OffUiThread(() => chooseProduct_Click(sender, e)));   // 其中 EndInvoke 在界面线程上：Mono 下会永远等待
            this.com_select = Btn("串口设置", com_select_Click);
            this.OPenPort = Btn("打开/关闭串口", OPenPort_Click);
            this.OPenPort.Image = Properties.Resources.软件图标01_16;
            this.OPenPort.ImageAlign = ContentAlignment.MiddleLeft;
            this.OPenPort.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.Read = Btn("读取参数", Read_Click);
            this.Restart = Btn("重启设备", Restart_Click);
            this.Reset_Fac = Btn("恢复出厂设置", Reset_Fac_Click);
            this.UserGuide = Btn("用户指南", UserGuide_Click);
            this.FAE = Btn("技术支持", FAE_Click);
            toolbar.Controls.AddRange(new Control[] { chooseProduct, com_select, OPenPort, Read, Restart, Reset_Fac, UserGuide, FAE });

            // 串口面板
            this.panel_comport = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            this.comboBox_comport = Combo(null, null);
            this.comboBox_combaud = Combo(null, null, bauds);
            this.comboBox_combaud.SelectedIndex = 7;
            this.comboBox_comdata = Combo(null, null, "5", "6", "7", "8");
            this.comboBox_comdata.SelectedIndex = 3;
            this.comboBox_comparity = Combo(null, null, "NONE", "ODD", "EVEN");
            this.comboBox_comparity.SelectedIndex = 0;
            this.comboBox_comstop = Combo(null, null, "1", "2");
            this.comboBox_comstop.SelectedIndex = 0;
            foreach (ComboBox box in new[] { comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop })
            {
                box.Width = 110;
                box.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            this.RefreshPortButton = Btn("刷新", RefreshPortButton_Click);
            this.panel_comport.Controls.AddRange(new Control[] {
                new Label { Text = "端口", AutoSize = true }, comboBox_comport, new Label { Text = "波特率", AutoSize = true }, comboBox_combaud,
                new Label { Text = "数据位", AutoSize = true }, comboBox_comdata, new Label { Text = "校验", AutoSize = true }, comboBox_comparity,
                new Label { Text = "停止位", AutoSize = true }, comboBox_comstop, RefreshPortButton });

            // 网络参数
            var net = AddPage(tabControl1, "网络参数");
            this.ComboBoxDHCP = Combo(net, "IP获取方式", "静态IP", "DHCP");
            this.lIp = Edit(net, "本机IP");
            this.gw = Edit(net, "网关");
            this.sub = Edit(net, "子网掩码");
            this.dns = Edit(net, "DNS");
            this.mac = Edit(net, "MAC地址");
            this.macMulCast = Edit(net, "组播MAC");
            this.dsctime = Edit(net, "断线重连时间");
            this.acktime = Edit(net, "无数据重启时间");
            this.porttime = Edit(net, "串口无数据重启");
            this.resttime = Edit(net, "定时重启时间");
            this.netState = Combo(net, "网络状态日志", onOff);
            this.startState = Combo(net, "启动信息日志", onOff);
            this.restartLogState = Combo(net, "重启日志", onOff);
            this.version = Combo(net, "固件版本");

            // 串口参数
            var uart = AddPage(tabControl1, "串口参数");
            this.baudRate = Combo(uart, "波特率", bauds);
            this.dataLen = Combo(uart, "数据位", "8", "7");
            this.parity = Combo(uart, "校验位", "NONE", "ODD", "EVEN");
            this.stopBit = Combo(uart, "停止位", "1", "2");
            this.comboBoxUartPacket = Combo(uart, "分包方式", "自动", "自定义");
            this.uartPacketTime = Combo(uart, "分包时间(ms)", "0", "10", "50", "100", "200");
            this.tcpModbusEn = Combo(uart, "Modbus TCP转RTU", onOff);

            // 工作模式与服务器
            var work = AddPage(tabControl1, "工作模式");
            this.WorkMode = Combo(work, "工作模式", "TCP客户端", "TCP服务器", "UDP客户端", "UDP服务器", "HTTP客户端",
                                  "云透传", "双链路TCP客户端", "双链路UDP客户端", "MQTT客户端");
            this.keepServerAlive = Combo(work, "服务器保活", onOff);
            this.lClientPort = Edit(work, "客户端 本地端口");
            this.rClientPort = Edit(work, "客户端 远程端口");
            this.rClientTargetIp = Edit(work, "客户端 目标地址");
            this.rClientAnalyseIp = Edit(work, "客户端 解析IP");
            this.lServerPort = Edit(work, "服务器 本地端口");
            this.lDoublePort1 = Edit(work, "链路1 本地端口");
            this.rDoublePort1 = Edit(work, "链路1 远程端口");
            this.rDoubleTargetIP1 = Edit(work, "链路1 目标地址");
            this.rDoubleAnalyseIp1 = Edit(work, "链路1 解析IP");
            this.lDoublePort2 = Edit(work, "链路2 本地端口");
            this.rDoublePort2 = Edit(work, "链路2 远程端口");
            this.rDoubleTarget2 = Edit(work, "链路2 目标地址");
            this.rDoubleAnalyseIp2 = Edit(work, "链路2 解析IP");
            this.lCloudPort = Edit(work, "云透传 本地端口");
            this.cloudId = Edit(work, "云透传 设备ID");
            this.cloudPassword = Edit(work, "云透传 密码");

            // 注册包、心跳包
            var regis = AddPage(tabControl1, "注册/心跳");
            this.regisEn = Combo(regis, "注册包", "关闭", "MAC地址", "自定义");
            this.sendMode = Combo(regis, "发送方式", "连接时发送", "数据前发送", "两者都发送");
            this.rDataType = Combo(regis, "注册包格式", "ASCII", "HEX");
            this.regisData = Combo(regis, "注册包内容");
            this.heartEn = Combo(regis, "心跳包", onOff);
            this.hDataType = Combo(regis, "心跳包格式", "ASCII", "HEX", "MAC地址");
            this.heartTime = Combo(regis, "心跳时间(s)", "30", "60", "120");
            this.heartData = Combo(regis, "心跳包内容");
            this.netSplit = Combo(regis, "心跳/注册包发往", "网络", "串口");

            // 轮询
            var poll = AddPage(tabControl1, "轮询");
            this.pollEn = Combo(poll, "轮询", onOff);
            this.pollTime = Combo(poll, "轮询间隔(ms)", "1000", "5000", "10000");
            TextBox[] strs = new TextBox[10];
            CheckBox[] ens = new CheckBox[10], crcs = new CheckBox[10];
            for (int i = 0; i < 10; i++)
            {
                strs[i] = new TextBox { Width = 260 };
                ens[i] = new CheckBox { Text = "启用", AutoSize = true };
                crcs[i] = new CheckBox { Text = "CRC", AutoSize = true };
                Row(poll, "轮询字符串" + (i + 1), strs[i], ens[i], crcs[i]);
            }
            str1 = strs[0]; str2 = strs[1]; str3 = strs[2]; str4 = strs[3]; str5 = strs[4];
            str6 = strs[5]; str7 = strs[6]; str8 = strs[7]; str9 = strs[8]; str10 = strs[9];
            str1En = ens[0]; str2En = ens[1]; str3En = ens[2]; str4En = ens[3]; str5En = ens[4];
            str6En = ens[5]; str7En = ens[6]; str8En = ens[7]; str9En = ens[8]; str10En = ens[9];
            crc1 = crcs[0]; crc2 = crcs[1]; crc3 = crcs[2]; crc4 = crcs[3]; crc5 = crcs[4];
            crc6 = crcs[5]; crc7 = crcs[6]; crc8 = crcs[7]; crc9 = crcs[8]; crc10 = crcs[9];

            // HTTP
            var http = AddPage(tabControl1, "HTTP");
            this.lHttpPort = Edit(http, "本地端口");
            this.rHttpPort = Edit(http, "远程端口");
            this.rHttpTarget = Edit(http, "目标地址");
            this.rHttpTargetAnalyseIp = Edit(http, "解析IP");
            this.linkMode = Combo(http, "连接方式", "短连接", "长连接");
            this.method = Combo(http, "请求方式", "GET", "POST");
            this.isReturnHead = Combo(http, "返回HTTP头", "不返回", "返回");
            this.rHttpPath = Edit(http, "请求路径", 300);
            this.httpHead = Edit(http, "HTTP头", 300);

            this.Controls.Add(tabControl1);
            this.Controls.Add(textBox_comrev);
            this.Controls.Add(panel_comport);
            this.Controls.Add(toolbar);
            this.ClientSize = new Size(1000, 680);
            this.Text = "LAN460NEW";

            AttachPort(serialPort1, textBox_comrev);
            serialPort1.DataReceived += ReceiveAtText;
        }
    }
}
