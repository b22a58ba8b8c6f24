/*
 * A WinForms form for configuring a device over a serial port. Its constructor builds the designer
 * controls and applies either unbranded or branded icon, title and button layout, depending on
 * MyConfig.UnMarkProduct. It then starts a background thread running MyListHandle. On Load, it
 * initializes the refresh timer and hides the COM port panel. It then gathers the designer
 * controls into per-row arrays for eight local and eight remote condition rows and ten report
 * rows, and calls parameterLoad last. The fields hold cached device settings (MQTT, APN,
 * heartbeat, LoRa), a queue of pending actions and a queue of received port byte blocks.
 */
using TALVEBEX.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace TALVEBEX
{
    public partial class LTE443 : NormalFromClass
    {
        bool closing = false;
        bool listening = false;

        public string strComRecv = "";
        private int versionN = 0;
        private string UserLableTextString = "";
        private bool panel_comport_visible = false;
        private int InputCurrentMode = 0;
        private int InputVoltageMode = 0;
        private int InputTemperatureMode = 0;
        private bool comport_opend = false;
        private int search_cnt = 0;
        private int dev_addr = 17;
        private int SearchDeviceWaitTime = 400;
        private int dev_reg_len = 30;
        /// <summary>
        /// Label prefixes for the found-device count, device name and MCU hardware and software
        /// versions; they are public, so other code can replace them.
        /// </summary>
        public string fined_dev_or = "搜索到的设备数： ";
        public string dev_name_or = "设备名称: ";
        public string hw_ver_or = "MCU硬件版本: ";
        public string soft_ver_or = "MCU软件版本: ";
        private bool get_all = false;
        private int response_len = 0;
        private int[] do_status = new int[8];
        private bool refresh_on = false;
        private System.Timers.Timer RefreshTimer = new System.Timers.Timer();
        private int rtu_output_status_pre = 0;
        private int rtu_dev_addr_pre = 0;
        private string rtu_reg_data_pre = "";
        private int registerLen = 0;
        private int rtu_port_pre = 0;
        private double g_v1_value = 0d;
        private double g_v2_value = 0d;
        private double g_v3_value = 0d;
        private double g_v4_value = 0d;
        private double g_a1_value = 0d;
        private double g_a2_value = 0d;
        private double g_a3_value = 0d;
        private double g_a4_value = 0d;

        public Color _pinColor { get; set; } = Color.Black;

        private string rtu_Push_Text = "";
        private string rtu_Subscribe_Text = "";
        private string rtu_ClientID_Text = "";
        private string rtu_MQTTPassword_Text = "";
        private string rtu_MQTTID_Text = "";
        private string rtu_MQTTPort_Text = "";
        private string rtu_MqttAddress_Text = "";
        private string rtu_APNADDRESS_Text = "";
        private string rtu_APNID_Text = "";
        private string rtu_APNPASSWORD_Text = "";
        private string HeartTime_Text = "";
        private string HeartData_Text = "";
        private int HeartDataLen = 0;
        private string RelinkTimeText = "";
        private string RelinkOutTimeText = "";
        private string ReceiveOutTimeText = "";
        private string ResetTimeText = "";
        private int IntLoRaPower = 0;
        private int IntLoRaTxFrequency = 0;
        private int IntLoRaRxFrequency = 0;
        private string StrLoRaEncryptKey = "";
        private int IntLoRaAddress = 0;
        private int IntLoRaWeakUp = 0;
        /// <summary>
        /// Holds 40 bytes, while the Load handler wires ten report rows, so the buffer has room for
        /// four bytes per row.
        /// </summary>
        public byte[] TenGroupReportInformation = new byte[40];
        private string errorStr = "";
        /// <summary>
        /// Holds pending Action delegates, and portRecvQueue holds received byte blocks; both are
        /// plain Queue instances with no locking of their own.
        /// </summary>
        private Queue<Action> myList = new Queue<Action>();
        private Queue<byte[]> portRecvQueue = new Queue<byte[]>();
        private int SOKET_MODE = 13441;
        /// <summary>
        /// These five PollString values and the next one run from 12560 to 12660 in steps of 20.
        /// </summary>
        private int PollString1 = 12560;
        private int PollString2 = 12580;
        private int PollString3 = 12600;
        private int PollString4 = 12620;
        private int PollString5 = 12640;
        private int PollString6 = 12660;
        private System.ComponentModel.IContainer components = null;

        public LTE443()
        {
            InitializeComponent();
            panel_comport.BringToFront();
            // Turns off the WinForms cross-thread check, so controls can be touched from
            // relayThread and from System.Timers.Timer callbacks without an
            // InvalidOperationException being raised under the debugger.
            CheckForIllegalCrossThreadCalls = false;
            
            // The unbranded build hides and disables both branded buttons and moves cfg_flow and
            // button93 to the left edge to fill the gap.
            if(MyConfig.UnMarkProduct) {
                Taobao.Visible = false;
                FAE.Visible = false;
                Taobao.Enabled = false;
                FAE.Enabled = false;
                cfg_flow.Location = new Point(699, 0);
                button93.Location = new Point(644, 0);
                this.Text = "TOOL V" + Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 5);
                this.Icon = Resources.UnMark1;
            } else {
                this.Icon = Resources.jalnonex;
                this.Text = "IO-TOOL V" + Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 5);
            }

            // This is a background thread, so it does not keep the process alive after the form
            // closes.
            relayThread = new Thread(MyListHandle);
            relayThread.IsBackground = true;
            relayThread.Start();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The refresh timer is set up before any panel or control work in Load.
            RefreshTimer_init();
            LoadPanelVisiable(panel_comport, false);
            com_send.TabIndex = 0;

            // Element k of each condition array belongs to the same row, so any code that walks
            // rows by index depends on this order matching across all the arrays.
            LocalConditionArry = new[] { comboBox_Conditional_1, comboBox_Conditional_2, comboBox_Conditional_3, comboBox_Conditional_4, comboBox_Conditional_5, comboBox_Conditional_6, comboBox_Conditional_7, comboBox_Conditional_8 };
            LocalConditionInputArry = new[] { comboBox_Conditional_1_input, comboBox_Conditional_2_input, comboBox_Conditional_3_input, comboBox_Conditional_4_input, comboBox_Conditional_5_input, comboBox_Conditional_6_input, comboBox_Conditional_7_input, comboBox_Conditional_8_input };
            LocalConditionOutputArry = new[] { comboBox_Conditional_1_output, comboBox_Conditional_2_output, comboBox_Conditional_3_output, comboBox_Conditional_4_output, comboBox_Conditional_5_output, comboBox_Conditional_6_output, comboBox_Conditional_7_output, comboBox_Conditional_8_output };
            LocalConditionOutputActionArry = new[] { comboBox_Conditional_1_act, comboBox_Conditional_2_act, comboBox_Conditional_3_act, comboBox_Conditional_4_act, comboBox_Conditional_5_act, comboBox_Conditional_6_act, comboBox_Conditional_7_act, comboBox_Conditional_8_act };
            LocalConditionThresholdArry = new[] { textBox_Conditional_1_threshold, textBox_Conditional_2_threshold, textBox_Conditional_3_threshold, textBox_Conditional_4_threshold, textBox_Conditional_5_threshold, textBox_Conditional_6_threshold, textBox_Conditional_7_threshold, textBox_Conditional_8_threshold };
            RemoteConditionArry = new[] { comboBox_Conditional_9, comboBox_Conditional_10, comboBox_Conditional_11, comboBox_Conditional_12, comboBox_Conditional_13, comboBox_Conditional_14, comboBox_Conditional_15, comboBox_Conditional_16 };
            // The remote arrays list designer controls in the order given here rather than by
            // their numeric names, so comboBox29 is row 0 and comboBox1 is row 7.
            RemoteConditionInputArry = new[] { comboBox29, comboBox24, comboBox21, comboBox17, comboBox13, comboBox9, comboBox2, comboBox1 };
            RemoteConditionOutputArry = new[] { comboBox30, comboBox26, comboBox22, comboBox18, comboBox14, comboBox10, comboBox4, comboBox3 };
            RemoteConditionOutputActionArry = new[] { comboBox31, comboBox27, comboBox23, comboBox19, comboBox15, comboBox11, comboBox6, comboBox5 };
            RemoteConditionThresholdArry = new[] { textBox30, textBox29, textBox28, textBox27, textBox26, textBox25, textBox22, textBox24 };
            RemoteConditionDeviceAddressArry = new[]{textBox21, textBox20, textBox19, textBox18, textBox16, textBox15, textBox12, textBox11 };
            // Each of the three report arrays has ten entries, one per report row, with n, s and l
            // controls at the same index forming one row.
            ReportStartAddressArry = new[] { n1,n2,n3,n4,n5,n6,n7,n8,n9,n10,};
            ReportTypeArry = new[] { s1, s2, s3, s4, s5, s6, s7, s8, s9, s10, };
            ReportAddressLenArry = new[] {l1,l2,l3,l4,l5,l6,l7,l8,l9,l10,};
            flowLayoutPanel1.Size = new Size(433, 458);

            // parameterLoad runs only after every control array above has been assigned.
            parameterLoad();
        }
    }
}
