using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace TALVEBEX
{
	partial class NB161
	{
		private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
		private SerialPort serialPort1;
		private Button button_comselect, OPenPort, button1, Restart, Taobao, FAE;
		private Panel panel_comport;
		private TextBox textBox_comrev;
		private Label WorkModeToolTip;
		private ComboBox comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop;
		private ComboBox comboBox_baud, comboBox_data_len, comboBox_parity, comboBox_stop_bit, workmode1, Dtucloud1, dtulinkmode1,
			registmode1, registcontent1, RestarTime, AUTOATO, ConnectReport, ATReadyReport, HTTPMode1, Version, BlockInfoChoose, comboBox1;
		private TextBox DtuCloudaccount1, DtuCloudPassword1, targetip1, targetport1, registdata1, hearttime1, heart1, textBox_Dsctime,
			AckTime, PortTime, RelinkTime, AgreementHeart, HTTPURL1, MqttIP1, MqttPort1, Subtxt1, Subtxt2, Subtxt3, Subtxt4,
			SubQos1, SubQos2, SubQos3, SubQos4, pub1, pubqos1, ClientID1, mqttuserid1, mqttpassword1, willtopic1, willmessage1,
			willqos1, Mqttheart1, PollingTime, str1, str2, str3, str4, str5, str6, str7, str8, str9, str10;
		private CheckBox registformat1, heartformat1, TCPModbus1, checkBox1, checkBox2, checkBox3, checkBox4, Keepdialog1,
			KeepwillEn1, cleardialog1, CrcEn1, CrcEn2, CrcEn3, CrcEn4, CrcEn5, CrcEn6, CrcEn7, CrcEn8, CrcEn9, CrcEn10;

		protected override void Dispose(bool disposing)
		{
			if (disposing) components.Dispose();
			base.Dispose(disposing);
		}

		static ComboBox Combo(bool list, params string[] items)
		{
			var c = new ComboBox { Width = 150, DropDownStyle = list ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
			c.Items.AddRange(items);
			return c;
		}

		/// <summary>一个标签加一个输入控件，成对放入 parent</summary>
		static T Add<T>(Control parent, string label, T c, int labelWidth = 110) where T : Control
		{
			var pair = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0), WrapContents = false };
			pair.Controls.Add(new Label { Text = label, Width = labelWidth, TextAlign = ContentAlignment.MiddleRight, Margin = new Padding(3, 4, 0, 0) });
			if (c is TextBox) c.Width = 150;
			pair.Controls.Add(c);
			parent.Controls.Add(pair);
			return c;
		}

		static Button Btn(Control parent, string name, string text)
		{
			var b = new Button { Name = name, Text = text, AutoSize = true };
			parent.Controls.Add(b);
			return b;
		}

		private void InitializeComponent()
		{
			serialPort1 = new SerialPort(components);
			var tab = new TabControl { Dock = DockStyle.Fill };
			FlowLayoutPanel dtu = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true }, mqtt = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true },
				poll = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
			foreach (var p in new[] { new { t = "DTU参数", f = dtu }, new { t = "MQTT参数", f = mqtt }, new { t = "轮询参数", f = poll } })
			{
				var page = new TabPage(p.t);
				page.Controls.Add(p.f);
				tab.TabPages.Add(page);
			}

			// 串口参数、工作模式、云平台、目标服务器
			comboBox_baud = Add(dtu, "波特率", Combo(false, "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200"));
			comboBox_data_len = Add(dtu, "数据位", Combo(true, "7", "8"));
			comboBox_parity = Add(dtu, "校验位", Combo(true, "NONE", "ODD", "EVEN"));
			comboBox_stop_bit = Add(dtu, "停止位", Combo(true, "1", "2"));
			workmode1 = Add(dtu, "工作模式", Combo(true, "透传模式", "HTTP模式", "MQTT模式"));
			WorkModeToolTip = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0), Text = "透传模式使用 Socket 参数" };
			dtu.Controls.Add(WorkModeToolTip);
			Dtucloud1 = Add(dtu, "云平台", Combo(true, "不使用", "云平台1", "云平台2"));
			DtuCloudaccount1 = Add(dtu, "云账户", new TextBox());
			DtuCloudPassword1 = Add(dtu, "云密码", new TextBox());
			dtulinkmode1 = Add(dtu, "连接方式", Combo(true, "TCP", "UDP"));
			targetip1 = Add(dtu, "目标地址", new TextBox());
			targetport1 = Add(dtu, "目标端口", new TextBox());
			// 注册包、心跳包
			registmode1 = Add(dtu, "注册包方式", Combo(true, "关闭", "连接时发送", "数据前加", "两者"));
			registcontent1 = Add(dtu, "注册包内容", Combo(true, "IMEI", "ICCID", "自定义"));
			registformat1 = Add(dtu, "注册包HEX", new CheckBox());
			registdata1 = Add(dtu, "注册包数据", new TextBox());
			hearttime1 = Add(dtu, "心跳时间(s)", new TextBox());
			heartformat1 = Add(dtu, "心跳包HEX", new CheckBox());
			heart1 = Add(dtu, "心跳包数据", new TextBox());
			// 时间参数、其他
			textBox_Dsctime = Add(dtu, "超时重启(s)", new TextBox());
			AckTime = Add(dtu, "下行无数据超时", new TextBox());
			PortTime = Add(dtu, "上行无数据超时", new TextBox());
			RestarTime = Add(dtu, "定时重启", Combo(false, "0", "60", "1440"));
			RelinkTime = Add(dtu, "重连间隔(s)", new TextBox());
			AgreementHeart = Add(dtu, "协议心跳(s)", new TextBox());
			AUTOATO = Add(dtu, "自动退出配置", Combo(false, "0", "30", "60"));
			TCPModbus1 = Add(dtu, "TCP转RTU", new CheckBox());
			ConnectReport = Add(dtu, "网络状态上报", Combo(true, "关闭", "开启"));
			ATReadyReport = Add(dtu, "开机状态上报", Combo(true, "关闭", "开启"));
			HTTPMode1 = Add(dtu, "HTTP方式", Combo(true, "GET", "POST"));
			HTTPURL1 = Add(dtu, "HTTP URL", new TextBox());
			Version = Add(dtu, "设备版本", Combo(false));

			// MQTT
			MqttIP1 = Add(mqtt, "MQTT服务器", new TextBox());
			MqttPort1 = Add(mqtt, "MQTT端口", new TextBox());
			checkBox1 = Add(mqtt, "订阅主题1", new CheckBox());
			Subtxt1 = Add(mqtt, "主题1", new TextBox());
			SubQos1 = Add(mqtt, "QoS1", new TextBox());
			checkBox2 = Add(mqtt, "订阅主题2", new CheckBox());
			Subtxt2 = Add(mqtt, "主题2", new TextBox());
			SubQos2 = Add(mqtt, "QoS2", new TextBox());
			checkBox3 = Add(mqtt, "订阅主题3", new CheckBox());
			Subtxt3 = Add(mqtt, "主题3", new TextBox());
			SubQos3 = Add(mqtt, "QoS3", new TextBox());
			checkBox4 = Add(mqtt, "订阅主题4", new CheckBox());
			Subtxt4 = Add(mqtt, "主题4", new TextBox());
			SubQos4 = Add(mqtt, "QoS4", new TextBox());
			Keepdialog1 = Add(mqtt, "推送主题", new CheckBox());
			pub1 = Add(mqtt, "推送主题", new TextBox());
			pubqos1 = Add(mqtt, "推送QoS", new TextBox());
			ClientID1 = Add(mqtt, "Client ID", new TextBox());
			mqttuserid1 = Add(mqtt, "用户名", new TextBox());
			mqttpassword1 = Add(mqtt, "密码", new TextBox());
			willtopic1 = Add(mqtt, "遗嘱主题", new TextBox());
			willmessage1 = Add(mqtt, "遗嘱消息", new TextBox());
			willqos1 = Add(mqtt, "遗嘱QoS", new TextBox());
			KeepwillEn1 = Add(mqtt, "遗嘱保留", new CheckBox());
			Mqttheart1 = Add(mqtt, "MQTT心跳(s)", new TextBox());
			BlockInfoChoose = Add(mqtt, "屏蔽非订阅主题", Combo(true, "不屏蔽", "屏蔽"));
			cleardialog1 = Add(mqtt, "清除会话", new CheckBox());

			// 轮询
			comboBox1 = Add(poll, "轮询使能", Combo(true, "关闭", "开启"));
			PollingTime = Add(poll, "轮询时间(s)", new TextBox());
			poll.SetFlowBreak(PollingTime.Parent, true);
			CheckBox[] crcEn = new CheckBox[10];
			TextBox[] str = new TextBox[10];
			for (int i = 0; i < 10; i++)
			{
				crcEn[i] = Add(poll, "字串" + (i + 1) + "使能", new CheckBox { Width = 20 });
				str[i] = Add(poll, "字串" + (i + 1), new TextBox());
				poll.SetFlowBreak(str[i].Parent, i % 2 == 1);
			}
			CrcEn1 = crcEn[0]; CrcEn2 = crcEn[1]; CrcEn3 = crcEn[2]; CrcEn4 = crcEn[3]; CrcEn5 = crcEn[4];
			CrcEn6 = crcEn[5]; CrcEn7 = crcEn[6]; CrcEn8 = crcEn[7]; CrcEn9 = crcEn[8]; CrcEn10 = crcEn[9];
			str1 = str[0]; str2 = str[1]; str3 = str[2]; str4 = str[3]; str5 = str[4];
			str6 = str[5]; str7 = str[6]; str8 = str[7]; str9 = str[8]; str10 = str[9];

			// 串口面板（button_comselect 显示/隐藏）
			panel_comport = new Panel { Dock = DockStyle.Top, Height = 34, Visible = false };
			var portFlow = new FlowLayoutPanel { Dock = DockStyle.Fill };
			panel_comport.Controls.Add(portFlow);
			comboBox_comport = Add(portFlow, "端口", Combo(true), 40);
			comboBox_combaud = Add(portFlow, "波特率", Combo(true, "2400", "4800", "9600", "19200", "38400", "57600", "115200"), 50);
			comboBox_comdata = Add(portFlow, "数据位", Combo(true, "8", "7"), 50);
			comboBox_comparity = Add(portFlow, "校验位", Combo(true, "None", "Odd", "Even"), 50);
			comboBox_comstop = Add(portFlow, "停止位", Combo(true, "1", "2"), 50);
			foreach (ComboBox c in new[] { comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop }) c.Width = 90;
			comboBox_comport.Width = 130;
			comboBox_combaud.SelectedItem = "115200";
			comboBox_comdata.SelectedIndex = 0;
			comboBox_comparity.SelectedIndex = 0;
			comboBox_comstop.SelectedIndex = 0;

			var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
			button_comselect = Btn(bar, "button_comselect", "串口设置");
			OPenPort = Btn(bar, "OPenPort", "打开/关闭串口");
			OPenPort.Image = Properties.Resources.软件图标01_16;
			OPenPort.ImageAlign = ContentAlignment.MiddleLeft;
			OPenPort.TextImageRelation = TextImageRelation.ImageBeforeText;
			button1 = Btn(bar, "button1", "读取参数");
			Restart = Btn(bar, "Restart", "重启设备");
			Taobao = Btn(bar, "Taobao", "淘宝店铺");
			FAE = Btn(bar, "FAE", "技术支持");

			textBox_comrev = new TextBox { Dock = DockStyle.Bottom, Height = 160, Multiline = true, ScrollBars = ScrollBars.Vertical, ReadOnly = true };

			Controls.Add(tab);
			Controls.Add(textBox_comrev);
			Controls.Add(panel_comport);
			Controls.Add(bar);
			Text = "NB161";
			ClientSize = new Size(880, 640);

			// 处理函数在界面线程上 BeginInvoke 后又 EndInvoke：Mono 的 EndInvoke 在界面线程上永远等待，故从工作线程调用它
			button_comselect.Click += (s, e) => OffUiThread(() => button_comselect_Click(s, e));
			OPenPort.Click += OPenPort_Click;
			button1.Click += Read_All_Click;
			Restart.Click += Restart_Click;
			Taobao.Click += Taobao_Click;
			FAE.Click += FAE_Click;
			comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
			Dtucloud1.SelectedIndexChanged += Dtucloud1_SelectedIndexChanged;
			workmode1.SelectedIndexChanged += workmode1_SelectedIndexChanged;
			checkBox1.CheckedChanged += checkBox1_CheckedChanged;
			checkBox2.CheckedChanged += checkBox2_CheckedChanged;
			checkBox3.CheckedChanged += checkBox3_CheckedChanged;
			checkBox4.CheckedChanged += checkBox4_CheckedChanged;
			CrcEn1.CheckedChanged += CrcEn1_CheckedChanged;
			CrcEn2.CheckedChanged += CrcEn2_CheckedChanged;
			CrcEn3.CheckedChanged += CrcEn3_CheckedChanged;
			CrcEn4.CheckedChanged += CrcEn4_CheckedChanged;
			CrcEn5.CheckedChanged += CrcEn5_CheckedChanged;
			CrcEn6.CheckedChanged += CrcEn6_CheckedChanged;
			CrcEn7.CheckedChanged += CrcEn7_CheckedChanged;
			CrcEn8.CheckedChanged += CrcEn8_CheckedChanged;
			CrcEn9.CheckedChanged += CrcEn9_CheckedChanged;
			CrcEn10.CheckedChanged += CrcEn10_CheckedChanged;

			AttachPort(serialPort1, textBox_comrev);
			serialPort1.DataReceived += ReceiveAtText;
		}
	}
}
