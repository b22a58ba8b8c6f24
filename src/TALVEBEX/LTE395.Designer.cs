using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace TALVEBEX
{
    partial class LTE395
    {
        private System.ComponentModel.IContainer components = null;
        private SerialPort serialPort1;
        private Button button_comselect;
        private Button Read_All;
        private FlowLayoutPanel panel_comport;
        private ComboBox comboBox_comport;
        private ComboBox comboBox_combaud;
        private ComboBox comboBox_comdata;
        private ComboBox comboBox_comparity;
        private ComboBox comboBox_comstop;
        private Button RefreshPortButton;
        private Button OPenPort;
        private TextBox textBox_comrev;
        private TabControl tabControl1;
        private TextBox Version;
        private CheckBox NetStatus;
        private CheckBox EquipStatus;
        private CheckBox MessageTransprant;
        private ComboBox comboBox_baud;
        private ComboBox comboBox_data_len;
        private ComboBox comboBox_parity;
        private ComboBox comboBox_stop_bit;
        private CheckBox TCPModbus1;
        private CheckBox TCPModbus2;
        private CheckBox TCPModbus3;
        private CheckBox TCPModbus4;
        private CheckBox ModbusEnable_bit;
        private TextBox PollingTime;
        private CheckBox StrFormat;
        private CheckBox CrcEn1;
        private CheckBox crc1;
        private TextBox str1;
        private CheckBox CrcEn2;
        private CheckBox crc2;
        private TextBox str2;
        private CheckBox CrcEn3;
        private CheckBox crc3;
        private TextBox str3;
        private CheckBox CrcEn4;
        private CheckBox crc4;
        private TextBox str4;
        private CheckBox CrcEn5;
        private CheckBox crc5;
        private TextBox str5;
        private CheckBox CrcEn6;
        private CheckBox crc6;
        private TextBox str6;
        private CheckBox CrcEn7;
        private CheckBox crc7;
        private TextBox str7;
        private CheckBox CrcEn8;
        private CheckBox crc8;
        private TextBox str8;
        private CheckBox CrcEn9;
        private CheckBox crc9;
        private TextBox str9;
        private CheckBox CrcEn10;
        private CheckBox crc10;
        private TextBox str10;
        private ComboBox dtulinkmode1;
        private TextBox targetip1;
        private TextBox targetport1;
        private CheckBox AgreementHeart1;
        private TextBox AgreementTime1;
        private TextBox AgreementSpace1;
        private TextBox AgreementFrequency1;
        private ComboBox registmode1;
        private ComboBox registcontent1;
        private CheckBox registformat1;
        private TextBox registdata1;
        private TextBox hearttime1;
        private CheckBox heartformat1;
        private TextBox heart1;
        private TextBox DTUPackedTime1;
        private TextBox DTUPackedLen1;
        private ComboBox Dtucloud1;
        private TextBox DtuCloudaccount1;
        private TextBox DtuCloudPassword1;
        private ComboBox dtulinkmode2;
        private TextBox targetip2;
        private TextBox targetport2;
        private CheckBox AgreementHeart2;
        private TextBox AgreementTime2;
        private TextBox AgreementSpace2;
        private TextBox AgreementFrequency2;
        private ComboBox registmode2;
        private ComboBox registcontent2;
        private CheckBox registformat2;
        private TextBox registdata2;
        private TextBox hearttime2;
        private CheckBox heartformat2;
        private TextBox heart2;
        private TextBox DTUPackedTime2;
        private TextBox DTUPackedLen2;
        private ComboBox Dtucloud2;
        private TextBox DtuCloudaccount2;
        private TextBox DtuCloudPassword2;
        private ComboBox dtulinkmode3;
        private TextBox targetip3;
        private TextBox targetport3;
        private CheckBox AgreementHeart3;
        private TextBox AgreementTime3;
        private TextBox AgreementSpace3;
        private TextBox AgreementFrequency3;
        private ComboBox registmode3;
        private ComboBox registcontent3;
        private CheckBox registformat3;
        private TextBox registdata3;
        private TextBox hearttime3;
        private CheckBox heartformat3;
        private TextBox heart3;
        private TextBox DTUPackedTime3;
        private TextBox DTUPackedLen3;
        private ComboBox Dtucloud3;
        private TextBox DtuCloudaccount3;
        private TextBox DtuCloudPassword3;
        private ComboBox dtulinkmode4;
        private TextBox targetip4;
        private TextBox targetport4;
        private CheckBox AgreementHeart4;
        private TextBox AgreementTime4;
        private TextBox AgreementSpace4;
        private TextBox AgreementFrequency4;
        private ComboBox registmode4;
        private ComboBox registcontent4;
        private CheckBox registformat4;
        private TextBox registdata4;
        private TextBox hearttime4;
        private CheckBox heartformat4;
        private TextBox heart4;
        private TextBox DTUPackedTime4;
        private TextBox DTUPackedLen4;
        private ComboBox Dtucloud4;
        private TextBox DtuCloudaccount4;
        private TextBox DtuCloudPassword4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            serialPort1 = new SerialPort(components);
            SuspendLayout();
            // 顶部按钮
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            button_comselect = NewButton(top, "button_comselect", "串口设置", button_comselect_Click);
            Read_All = NewButton(top, "Read_All", "读取参数", Read_All_Click);
            // 串口面板
            panel_comport = new FlowLayoutPanel { Name = "panel_comport", Dock = DockStyle.Top, AutoSize = true };
            comboBox_comport = NewComboBox(panel_comport, "comboBox_comport", "串口号");
            RefreshPortButton = NewButton(panel_comport, "RefreshPortButton", "刷新", RefreshPortButton_Click);
            comboBox_combaud = NewComboBox(panel_comport, "comboBox_combaud", "波特率", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400");
            comboBox_comdata = NewComboBox(panel_comport, "comboBox_comdata", "数据位", "5", "6", "7", "8");
            comboBox_comparity = NewComboBox(panel_comport, "comboBox_comparity", "校验位", "无", "奇", "偶");
            comboBox_comstop = NewComboBox(panel_comport, "comboBox_comstop", "停止位", "1", "2");
            comboBox_combaud.SelectedIndex = 7;
            comboBox_comdata.SelectedIndex = 3;
            comboBox_comparity.SelectedIndex = 0;
            comboBox_comstop.SelectedIndex = 0;
            OPenPort = NewButton(panel_comport, "OPenPort", "打开/关闭串口", OPenPort_Click);
            OPenPort.Image = Properties.Resources.软件图标01_16;
            OPenPort.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            OPenPort.Width = 120;
            // 接收框
            textBox_comrev = new TextBox { Name = "textBox_comrev", Dock = DockStyle.Bottom, Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 160 };
            tabControl1 = new TabControl { Name = "tabControl1", Dock = DockStyle.Fill };
            // 基本参数
            var page = AddPage(tabControl1, "基本参数");
            Version = NewTextBox(page, "Version", "版本", 240);
            NetStatus = NewCheckBox(page, "NetStatus", "网络状态");
            EquipStatus = NewCheckBox(page, "EquipStatus", "设备状态");
            MessageTransprant = NewCheckBox(page, "MessageTransprant", "透传模式");
            page.SetFlowBreak(MessageTransprant, true);
            comboBox_baud = NewComboBox(page, "comboBox_baud", "波特率", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400");
            comboBox_baud.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox_data_len = NewComboBox(page, "comboBox_data_len", "数据位", "8", "7");
            comboBox_parity = NewComboBox(page, "comboBox_parity", "校验位", "NONE", "ODD", "EVEN", "MARK");
            comboBox_stop_bit = NewComboBox(page, "comboBox_stop_bit", "停止位", "1", "2");
            page.SetFlowBreak(comboBox_stop_bit, true);
            TCPModbus1 = NewCheckBox(page, "TCPModbus1", "通道1 TCP-Modbus");
            TCPModbus2 = NewCheckBox(page, "TCPModbus2", "通道2 TCP-Modbus");
            TCPModbus3 = NewCheckBox(page, "TCPModbus3", "通道3 TCP-Modbus");
            TCPModbus4 = NewCheckBox(page, "TCPModbus4", "通道4 TCP-Modbus");
            page.SetFlowBreak(TCPModbus4, true);
            ModbusEnable_bit = NewCheckBox(page, "ModbusEnable_bit", "轮询使能");
            PollingTime = NewTextBox(page, "PollingTime", "轮询时间");
            StrFormat = NewCheckBox(page, "StrFormat", "轮询字串HEX");
            // 轮询字串
            page = AddPage(tabControl1, "轮询字串");
            CrcEn1 = NewCheckBox(page, "CrcEn1", "字串1使能");
            crc1 = NewCheckBox(page, "crc1", "CRC");
            str1 = NewTextBox(page, "str1", "字串1", 300);
            page.SetFlowBreak(str1, true);
            CrcEn2 = NewCheckBox(page, "CrcEn2", "字串2使能");
            crc2 = NewCheckBox(page, "crc2", "CRC");
            str2 = NewTextBox(page, "str2", "字串2", 300);
            page.SetFlowBreak(str2, true);
            CrcEn3 = NewCheckBox(page, "CrcEn3", "字串3使能");
            crc3 = NewCheckBox(page, "crc3", "CRC");
            str3 = NewTextBox(page, "str3", "字串3", 300);
            page.SetFlowBreak(str3, true);
            CrcEn4 = NewCheckBox(page, "CrcEn4", "字串4使能");
            crc4 = NewCheckBox(page, "crc4", "CRC");
            str4 = NewTextBox(page, "str4", "字串4", 300);
            page.SetFlowBreak(str4, true);
            CrcEn5 = NewCheckBox(page, "CrcEn5", "字串5使能");
            crc5 = NewCheckBox(page, "crc5", "CRC");
            str5 = NewTextBox(page, "str5", "字串5", 300);
            page.SetFlowBreak(str5, true);
            CrcEn6 = NewCheckBox(page, "CrcEn6", "字串6使能");
            crc6 = NewCheckBox(page, "crc6", "CRC");
            str6 = NewTextBox(page, "str6", "字串6", 300);
            page.SetFlowBreak(str6, true);
            CrcEn7 = NewCheckBox(page, "CrcEn7", "字串7使能");
            crc7 = NewCheckBox(page, "crc7", "CRC");
            str7 = NewTextBox(page, "str7", "字串7", 300);
            page.SetFlowBreak(str7, true);
            CrcEn8 = NewCheckBox(page, "CrcEn8", "字串8使能");
            crc8 = NewCheckBox(page, "crc8", "CRC");
            str8 = NewTextBox(page, "str8", "字串8", 300);
            page.SetFlowBreak(str8, true);
            CrcEn9 = NewCheckBox(page, "CrcEn9", "字串9使能");
            crc9 = NewCheckBox(page, "crc9", "CRC");
            str9 = NewTextBox(page, "str9", "字串9", 300);
            page.SetFlowBreak(str9, true);
            CrcEn10 = NewCheckBox(page, "CrcEn10", "字串10使能");
            crc10 = NewCheckBox(page, "crc10", "CRC");
            str10 = NewTextBox(page, "str10", "字串10", 300);
            page.SetFlowBreak(str10, true);
            // 通道1
            page = AddPage(tabControl1, "通道1");
            dtulinkmode1 = NewComboBox(page, "dtulinkmode1", "协议", "TCP", "UDP");
            targetip1 = NewTextBox(page, "targetip1", "服务器", 200);
            targetport1 = NewTextBox(page, "targetport1", "端口");
            page.SetFlowBreak(targetport1, true);
            AgreementHeart1 = NewCheckBox(page, "AgreementHeart1", "协议心跳");
            AgreementTime1 = NewTextBox(page, "AgreementTime1", "心跳时间");
            AgreementSpace1 = NewTextBox(page, "AgreementSpace1", "间隔");
            AgreementFrequency1 = NewTextBox(page, "AgreementFrequency1", "次数");
            page.SetFlowBreak(AgreementFrequency1, true);
            registmode1 = NewComboBox(page, "registmode1", "注册包", "不使用", "连接时发送", "数据前加", "两者");
            registcontent1 = NewComboBox(page, "registcontent1", "内容", "IMEI", "ICCID", "自定义");
            registformat1 = NewCheckBox(page, "registformat1", "HEX");
            registdata1 = NewTextBox(page, "registdata1", "注册数据", 200);
            page.SetFlowBreak(registdata1, true);
            hearttime1 = NewTextBox(page, "hearttime1", "心跳时间");
            heartformat1 = NewCheckBox(page, "heartformat1", "HEX");
            heart1 = NewTextBox(page, "heart1", "心跳数据", 200);
            page.SetFlowBreak(heart1, true);
            DTUPackedTime1 = NewTextBox(page, "DTUPackedTime1", "分包时间");
            DTUPackedLen1 = NewTextBox(page, "DTUPackedLen1", "分包长度");
            page.SetFlowBreak(DTUPackedLen1, true);
            Dtucloud1 = NewComboBox(page, "Dtucloud1", "云", "不使用", "透传云", "其他云");
            DtuCloudaccount1 = NewTextBox(page, "DtuCloudaccount1", "账号");
            DtuCloudPassword1 = NewTextBox(page, "DtuCloudPassword1", "密码");
            // 通道2
            page = AddPage(tabControl1, "通道2");
            dtulinkmode2 = NewComboBox(page, "dtulinkmode2", "协议", "TCP", "UDP");
            targetip2 = NewTextBox(page, "targetip2", "服务器", 200);
            targetport2 = NewTextBox(page, "targetport2", "端口");
            page.SetFlowBreak(targetport2, true);
            AgreementHeart2 = NewCheckBox(page, "AgreementHeart2", "协议心跳");
            AgreementTime2 = NewTextBox(page, "AgreementTime2", "心跳时间");
            AgreementSpace2 = NewTextBox(page, "AgreementSpace2", "间隔");
            AgreementFrequency2 = NewTextBox(page, "AgreementFrequency2", "次数");
            page.SetFlowBreak(AgreementFrequency2, true);
            registmode2 = NewComboBox(page, "registmode2", "注册包", "不使用", "连接时发送", "数据前加", "两者");
            registcontent2 = NewComboBox(page, "registcontent2", "内容", "IMEI", "ICCID", "自定义");
            registformat2 = NewCheckBox(page, "registformat2", "HEX");
            registdata2 = NewTextBox(page, "registdata2", "注册数据", 200);
            page.SetFlowBreak(registdata2, true);
            hearttime2 = NewTextBox(page, "hearttime2", "心跳时间");
            heartformat2 = NewCheckBox(page, "heartformat2", "HEX");
            heart2 = NewTextBox(page, "heart2", "心跳数据", 200);
            page.SetFlowBreak(heart2, true);
            DTUPackedTime2 = NewTextBox(page, "DTUPackedTime2", "分包时间");
            DTUPackedLen2 = NewTextBox(page, "DTUPackedLen2", "分包长度");
            page.SetFlowBreak(DTUPackedLen2, true);
            Dtucloud2 = NewComboBox(page, "Dtucloud2", "云", "不使用", "透传云", "其他云");
            DtuCloudaccount2 = NewTextBox(page, "DtuCloudaccount2", "账号");
            DtuCloudPassword2 = NewTextBox(page, "DtuCloudPassword2", "密码");
            // 通道3
            page = AddPage(tabControl1, "通道3");
            dtulinkmode3 = NewComboBox(page, "dtulinkmode3", "协议", "TCP", "UDP");
            targetip3 = NewTextBox(page, "targetip3", "服务器", 200);
            targetport3 = NewTextBox(page, "targetport3", "端口");
            page.SetFlowBreak(targetport3, true);
            AgreementHeart3 = NewCheckBox(page, "AgreementHeart3", "协议心跳");
            AgreementTime3 = NewTextBox(page, "AgreementTime3", "心跳时间");
            AgreementSpace3 = NewTextBox(page, "AgreementSpace3", "间隔");
            AgreementFrequency3 = NewTextBox(page, "AgreementFrequency3", "次数");
            page.SetFlowBreak(AgreementFrequency3, true);
            registmode3 = NewComboBox(page, "registmode3", "注册包", "不使用", "连接时发送", "数据前加", "两者");
            registcontent3 = NewComboBox(page, "registcontent3", "内容", "IMEI", "ICCID", "自定义");
            registformat3 = NewCheckBox(page, "registformat3", "HEX");
            registdata3 = NewTextBox(page, "registdata3", "注册数据", 200);
            page.SetFlowBreak(registdata3, true);
            hearttime3 = NewTextBox(page, "hearttime3", "心跳时间");
            heartformat3 = NewCheckBox(page, "heartformat3", "HEX");
            heart3 = NewTextBox(page, "heart3", "心跳数据", 200);
            page.SetFlowBreak(heart3, true);
            DTUPackedTime3 = NewTextBox(page, "DTUPackedTime3", "分包时间");
            DTUPackedLen3 = NewTextBox(page, "DTUPackedLen3", "分包长度");
            page.SetFlowBreak(DTUPackedLen3, true);
            Dtucloud3 = NewComboBox(page, "Dtucloud3", "云", "不使用", "透传云", "其他云");
            DtuCloudaccount3 = NewTextBox(page, "DtuCloudaccount3", "账号");
            DtuCloudPassword3 = NewTextBox(page, "DtuCloudPassword3", "密码");
            // 通道4
            page = AddPage(tabControl1, "通道4");
            dtulinkmode4 = NewComboBox(page, "dtulinkmode4", "协议", "TCP", "UDP");
            targetip4 = NewTextBox(page, "targetip4", "服务器", 200);
            targetport4 = NewTextBox(page, "targetport4", "端口");
            page.SetFlowBreak(targetport4, true);
            AgreementHeart4 = NewCheckBox(page, "AgreementHeart4", "协议心跳");
            AgreementTime4 = NewTextBox(page, "AgreementTime4", "心跳时间");
            AgreementSpace4 = NewTextBox(page, "AgreementSpace4", "间隔");
            AgreementFrequency4 = NewTextBox(page, "AgreementFrequency4", "次数");
            page.SetFlowBreak(AgreementFrequency4, true);
            registmode4 = NewComboBox(page, "registmode4", "注册包", "不使用", "连接时发送", "数据前加", "两者");
            registcontent4 = NewComboBox(page, "registcontent4", "内容", "IMEI", "ICCID", "自定义");
            registformat4 = NewCheckBox(page, "registformat4", "HEX");
            registdata4 = NewTextBox(page, "registdata4", "注册数据", 200);
            page.SetFlowBreak(registdata4, true);
            hearttime4 = NewTextBox(page, "hearttime4", "心跳时间");
            heartformat4 = NewCheckBox(page, "heartformat4", "HEX");
            heart4 = NewTextBox(page, "heart4", "心跳数据", 200);
            page.SetFlowBreak(heart4, true);
            DTUPackedTime4 = NewTextBox(page, "DTUPackedTime4", "分包时间");
            DTUPackedLen4 = NewTextBox(page, "DTUPackedLen4", "分包长度");
            page.SetFlowBreak(DTUPackedLen4, true);
            Dtucloud4 = NewComboBox(page, "Dtucloud4", "云", "不使用", "透传云", "其他云");
            DtuCloudaccount4 = NewTextBox(page, "DtuCloudaccount4", "账号");
            DtuCloudPassword4 = NewTextBox(page, "DtuCloudPassword4", "密码");
            Controls.Add(tabControl1);
            Controls.Add(textBox_comrev);
            Controls.Add(panel_comport);
            Controls.Add(top);
            Name = "LTE395";
            Text = "LTE395";
            ClientSize = new System.Drawing.Size(900, 640);
            ResumeLayout(false);
            PerformLayout();
            AttachPort(serialPort1, textBox_comrev);
            serialPort1.DataReceived += ReceiveAtText;
        }

        static void NewLabel(Control parent, string text)
        {
            parent.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 8, 0, 0) });
        }

        static TextBox NewTextBox(Control parent, string name, string label, int width = 100)
        {
            NewLabel(parent, label);
            var box = new TextBox { Name = name, Width = width };
            parent.Controls.Add(box);
            return box;
        }

        static CheckBox NewCheckBox(Control parent, string name, string text)
        {
            var box = new CheckBox { Name = name, Text = text, AutoSize = true };
            parent.Controls.Add(box);
            return box;
        }

        static ComboBox NewComboBox(Control parent, string name, string label, params string[] items)
        {
            NewLabel(parent, label);
            var box = new ComboBox { Name = name, Width = 100, DropDownStyle = ComboBoxStyle.DropDownList };
            box.Items.AddRange(items);
            parent.Controls.Add(box);
            return box;
        }

        static Button NewButton(Control parent, string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }
    }
}
