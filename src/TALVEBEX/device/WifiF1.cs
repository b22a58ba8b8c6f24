/*
 * Runs a WinForms configuration window that talks to a device over a serial port and keeps its
 * field values in application settings. On load the form lists the serial ports, restores the
 * saved values and then writes fixed defaults into some fields. The open button toggles
 * serialPort1 through OpenPortHandle. After that, SerialPort1_DataReceived echoes incoming bytes
 * as hex or text into textBox_comrev through Printf and keeps a copy in shared buffers, while
 * Button_send_Click writes text or hex. The closing and listening flags form a handshake, so
 * closing the port waits for a running receive pass to finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TALVEBEX.Properties;

namespace TALVEBEX
{
    public partial class WifiF1 : NormalFromClass
    {

        #region 端口
        /// <summary>
        /// 串口控制变量
        /// </summary>
        #region 端口
        private bool panelComportVisible = false;
        /// <summary>
        /// Accumulates the decoded text of every receive pass made while HEXDisplay is off.
        /// </summary>
        public string strComRecv = "";
        /// <summary>
        /// Capture buffer for hex-mode receives; SerialPort1_DataReceived copies a chunk in only
        /// while strComRecvHexIndex + n stays within these 1024 bytes.
        /// </summary>
        public Byte[] strComRecvHex = new Byte[1024];
        /// <summary>
        /// Next free position in strComRecvHex; Button_send_Click resets it to 0 before each send,
        /// and the receive handler advances it by n even when the chunk did not fit.
        /// </summary>
        public int strComRecvHexIndex = 0;
        /// <summary>
        /// Tracks the open state the user asked for, separately from serialPort1.IsOpen;
        /// OpenPortHandle uses it to choose between opening and closing, and its catch and the one
        /// in OPenPort_Click set it back to false.
        /// </summary>
        private bool isSerialPortOpen = false;
        private bool isThreadAlive = false;
        private string strError = "";
        /// <summary>
        /// Set by OpenPortHandle from the baud rate: 2000 above 9600 baud, 4000 otherwise.
        /// </summary>
        int WaitTime = 2000;
        int wifimodeNumber;
        string WIFISSIDText = "";
        string WIFIPasswordText = "";
        private Thread threadGetParam;
        #endregion
        #endregion
        //是否正在关闭串口，执行Application.DoEvents，并阻止再次invoke 
        private bool closing = false;
        //是否正在接收 
        private bool listening = false;
        /// <summary>
        /// Groups the common parameter controls; the constructor fills its arrays once
        /// InitializeComponent has created the controls.
        /// </summary>
        public MyF1Class F1CommonControls = new MyF1Class();
        /// <summary>
        /// Holds the first WiFi/network control set, whose control names carry no trailing 1.
        /// </summary>
        public MyF1WorkModeClass STA = new MyF1WorkModeClass();
        /// <summary>
        /// Holds the second WiFi/network control set, whose control names end in 1.
        /// </summary>
        public MyF1WorkModeClass AP= new MyF1WorkModeClass();
        /// <summary>
        /// Builds the form and replaces each default array with the real controls; the arrays must
        /// be built after InitializeComponent, because before it the control fields are still null.
        /// </summary>
        public WifiF1()
        {
            // Turns off the WinForms cross-thread check, so SerialPort1_DataReceived, which
            // SerialPort raises on a worker thread, can update controls without the debug-time
            // InvalidOperationException.
            CheckForIllegalCrossThreadCalls = false;
            InitializeComponent();
            F1CommonControls.PollStrControls = new ComboBox[]{S2PollStr1,S2PollStr2,S2PollStr3,S2PollStr4,S2PollStr5,S2PollStr6,S2PollStr7,S2PollStr8,S2PollStr9,S2PollStr10};
            F1CommonControls.PollStrEnControls = new CheckBox[] {S2PollStrEn1, S2PollStrEn2, S2PollStrEn3, S2PollStrEn4, S2PollStrEn5, S2PollStrEn6, S2PollStrEn7, S2PollStrEn8, S2PollStrEn9, S2PollStrEn10 };
            F1CommonControls.RegistControls = new ComboBox[] { RegistMode1, RegistStyle1, RegistFormat1, RegistInformation1 };
            F1CommonControls.HeartControls = new ComboBox[] { HeartEn1, HeartFormat1, HeartInformation1, HeartTime1 };
            F1CommonControls.NetControls = new ComboBox[] { TcpModbus1, DscTime, AckTime, PortTime, SoftVersion };
            F1CommonControls.SerialControls = new ComboBox[] { BaudRate1, DataBit1, Parity1, StopBit1 };
            STA.WiFi = new ComboBox[] { wifimode, WIFISSID, WIFIPassword };
            STA.LocalNet = new ComboBox[] { DHCP, LocalIp, Gateway,SubMask,DNS,MAC };
            STA.TargetNet = new ComboBox[] { NetWorkMode, TargetIp,AnalyseIp,TargetPort,LocalPort,DTUCloudID,DTUCloudPassword };
            AP.WiFi = new ComboBox[] { wifimode1, WIFISSID1, WIFIPassword1 };
            AP.LocalNet = new ComboBox[] { DHCP1, LocalIp1,Gateway1,SubMask1, DNS1,MAC1 };
            // This list has five entries, so AP.TargetNet ends up with length 5 while
            // STA.TargetNet has 7; code that indexes it must stay below 5.
            AP.TargetNet = new ComboBox[] { NetWorkMode1, TargetIp1,AnalyseIp1, TargetPort1,LocalPort1};
        }

        /// <summary>
        /// Sets the title and icon, hides the port panel, fills the port list and restores the
        /// parameters, in that order, so ControlsPrameterInitLoad runs with the port combo already
        /// filled.
        /// </summary>
        private void WifiF1_Load(object sender, EventArgs e)
        {
            // When UnMarkProduct is set, the two branded buttons are hidden and disabled, and
            // button1 is moved to (610, 4).
            if (MyConfig.UnMarkProduct)
            {
                Taobao.Visible = false;
                FAE.Visible = false;
                Taobao.Enabled = false;
                FAE.Enabled = false;
                button1.Location = new Point(610, 4);
                this.Text = "Tool V" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 5);
                this.Icon = Resources.UnMark1;            }
            else
            {
                this.Icon = Resources.jalnonex;
                this.Text = "DTU-WIFI-260 V" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 5);
            }
            // The panel starts hidden, which matches the initial false of panelComportVisible, so
            // the first Button_comselect_Click shows it.
            LoadPanelVisiable(panel_comport, false);
            foreach (string s in System.IO.Ports.SerialPort.GetPortNames())
            {
                this.comboBox_comport.Items.Add(s);
                // Index 0 is selected on every pass, so the first port ends up selected; with no
                // ports nothing is selected, and opening then fails inside OpenPortHandle, whose
                // catch resets the port state.
                this.comboBox_comport.SelectedIndex = 0;
            }
            ControlsPrameterInitLoad();

        }
        /// <summary>
        /// Restores the saved values into the controls, then puts fixed defaults into the polling,
        /// heartbeat, registration and second-set target fields. Each saved index must be valid for
        /// its combo (-1 up to Items.Count - 1), or the SelectedIndex setter throws.
        /// </summary>
        private  void ControlsPrameterInitLoad()
        {
            //读取保存参数 2017年03月02日12:52:33  赋值 
            comboBox_combaud.SelectedIndex = Settings.Default. ComBaudRate_WifiF1_Save;
            comboBox_comparity.SelectedIndex = Settings.Default.ComParity;
            comboBox_comdata.SelectedIndex = Settings.Default.ComData;
            comboBox_comstop.SelectedIndex = Settings.Default.ComStop;

            // The device-side baud rate is saved and restored as text, while the other three
            // device serial fields use indexes.
            BaudRate1.Text = Settings.Default.BaudRate1SAVE;
            DataBit1.SelectedIndex = Settings.Default.DataBit1SAVE;
            Parity1.SelectedIndex = Settings.Default.Parity1SAVE;
            StopBit1.SelectedIndex = Settings.Default.StopBit1SAVE;

            comboBox1.SelectedIndex = Settings.Default.comboBox1Save;
            wifimode.SelectedIndex = Settings.Default.wifimodeSave;
            WIFISSID.Text = Settings.Default.WIFISSIDSave;
            WIFIPassword.Text = Settings.Default.WIFIPasswordSave;
            DHCP.SelectedIndex = Settings.Default.DHCPSave;
            LocalIp.Text = Settings.Default.LocalIpSave;
            Gateway.Text = Settings.Default.GatewaySave;
            SubMask.Text = Settings.Default.SubMaskSave;
            DNS.Text = Settings.Default.DNSSave;
            NetWorkMode.SelectedIndex = Settings.Default.NetWorkModeSave;
            TargetIp.Text = Settings.Default.TargetIpSave;
            TargetPort.Text = Settings.Default.TargetPortSave;
            LocalPort.Text = Settings.Default.LocalPortSave;

            wifimode1.SelectedIndex = Settings.Default.wifimodeSave1;
            WIFISSID1.Text = Settings.Default.WIFISSIDSave1;
            WIFIPassword1.Text = Settings.Default.WIFIPasswordSave1;
            DHCP1.SelectedIndex = Settings.Default.DHCPSave1;
            LocalIp1.Text = Settings.Default.LocalIpSave1;
            Gateway1.Text = Settings.Default.GatewaySave1;
            SubMask1.Text = Settings.Default.SubMaskSave1;
            DNS1.Text = Settings.Default.DNSSave1;
            NetWorkMode1.SelectedIndex = Settings.Default.NetWorkModeSave1;
            TargetIp1.Text = Settings.Default.TargetIpSave1;
            TargetPort1.Text = Settings.Default.TargetPortSave1;
            LocalPort1.Text = Settings.Default.LocalPortSave1;
            DscTime.Text = Settings.Default.DscTimeSave;
            AckTime.Text = Settings.Default.AckTimeSave;
            PortTime.Text = Settings.Default.PortTimeSave;
            // The version field is cleared on each load and is not restored from settings.
            SoftVersion.Text = "";
            //初始化参数 

            S2PollEn.SelectedIndex = 0;
            S2PollTime.Text = "0";


            KeepServe1.SelectedIndex = 0;
            TcpModbus1.SelectedIndex = 0;
            HeartEn1.SelectedIndex = 0;
            HeartFormat1.SelectedIndex = 0;
            HeartInformation1.Text = "S1Heart";
            HeartTime1.Text = "600";

            RegistMode1.SelectedIndex = 0;
            RegistStyle1.SelectedIndex = 0;
            RegistFormat1.SelectedIndex = 0;
            RegistInformation1.Text = "S1Regist";

            // These assignments run after the saved second-set values were restored above, so
            // after load NetWorkMode1, TargetIp1, TargetPort1 and LocalPort1 show these defaults
            // rather than the saved ones.
            NetWorkMode1.SelectedIndex = 0;
            TargetIp1.Text = "192.168.0.193";
            AnalyseIp1.Text = "192.168.0.193";
            TargetPort1.Text = "10193";
            LocalPort1.Text = "10123";

            // All ten poll strings start disabled and empty, and none of them is read from the
            // settings.
            S2PollStrEn1.Checked =false;
            S2PollStrEn2.Checked = false;
            S2PollStrEn3.Checked = false;
            S2PollStrEn4.Checked = false;
            S2PollStrEn5.Checked = false;
            S2PollStrEn6.Checked = false;
            S2PollStrEn7.Checked = false;
            S2PollStrEn8.Checked = false;
            S2PollStrEn9.Checked = false;
            S2PollStrEn10.Checked = false;
            S2PollStr1.Text="";
            S2PollStr2.Text = "";
            S2PollStr3.Text = "";
            S2PollStr4.Text = "";
            S2PollStr5.Text = "";
            S2PollStr6.Text = "";
            S2PollStr7.Text = "";
            S2PollStr8.Text = "";
            S2PollStr9.Text = "";
            S2PollStr10.Text = "";
        }
        /// <summary>
        /// Writes the comport, device-serial and both WiFi/network sets back into Settings.Default
        /// and persists them. Any exception, including one from Save, is caught and printed to the
        /// receive box instead of propagating.
        /// </summary>
        private void SaveParmeterHandle()
        {
            try
            {
                //保存参数 2017年03月02日12:52:44   保存 
                Settings.Default.ComBaudRate_WifiF1_Save = comboBox_combaud.SelectedIndex ;
                Settings.Default.ComParity = comboBox_comparity.SelectedIndex;
                Settings.Default.ComData = comboBox_comdata.SelectedIndex;
                Settings.Default.ComStop = comboBox_comstop.SelectedIndex;

                Settings.Default.BaudRate1SAVE=BaudRate1.Text ;
                Settings.Default.DataBit1SAVE=DataBit1.SelectedIndex ;
                Settings.Default.Parity1SAVE=Parity1.SelectedIndex ;
                Settings.Default.StopBit1SAVE=StopBit1.SelectedIndex ;

                Settings.Default.comboBox1Save = comboBox1.SelectedIndex;
                Settings.Default.wifimodeSave = wifimode.SelectedIndex;
                Settings.Default.WIFISSIDSave = WIFISSID.Text;
                Settings.Default.WIFIPasswordSave = WIFIPassword.Text;
                Settings.Default.DHCPSave = DHCP.SelectedIndex;
                Settings.Default.LocalIpSave = LocalIp.Text;
                Settings.Default.GatewaySave = Gateway.Text;
                Settings.Default.SubMaskSave = SubMask.Text;
                Settings.Default.DNSSave = DNS.Text;
                Settings.Default.NetWorkModeSave = NetWorkMode.SelectedIndex;
                Settings.Default.TargetIpSave = TargetIp.Text;
                Settings.Default.TargetPortSave = TargetPort.Text;
                Settings.Default.LocalPortSave = LocalPort.Text;

                Settings.Default.wifimodeSave1 = wifimode1.SelectedIndex;
                Settings.Default.WIFISSIDSave1 = WIFISSID1.Text;
                Settings.Default.WIFIPasswordSave1 = WIFIPassword1.Text;
                Settings.Default.DHCPSave1 = DHCP1.SelectedIndex;
                Settings.Default.LocalIpSave1 = LocalIp1.Text;
                Settings.Default.GatewaySave1 = Gateway1.Text;
                Settings.Default.SubMaskSave1 = SubMask1.Text;
                Settings.Default.DNSSave1 = DNS1.Text;
                Settings.Default.NetWorkModeSave1 = NetWorkMode1.SelectedIndex;
                Settings.Default.TargetIpSave1 = TargetIp1.Text;
                Settings.Default.TargetPortSave1 = TargetPort1.Text;
                Settings.Default.LocalPortSave1 = LocalPort1.Text;

                // Nothing is persisted until this call; the assignments above only change the
                // in-memory settings object.
                Settings.Default.Save();//保存设置 
            }
            catch(Exception msg)
            {
                Printf("\r\n " + msg.Message.ToString());
            }
        }
        /// <summary>
        /// Queues SaveParmeterHandle on the UI thread of textBox_comrev and waits in EndInvoke for
        /// it to complete, so a caller on another thread continues only after the settings have
        /// been written.
        /// </summary>
        private void ParameterSave()
        {
            try
            {
                IAsyncResult IAR = textBox_comrev.BeginInvoke(new SpecialDelegate(SaveParmeterHandle));
                textBox_comrev.EndInvoke(IAR);
            }
            catch (Exception msg)
            {
                Printf(msg.ToString() + "\r\n");
            }
        }

        private void Button_comselect_Click(object sender, EventArgs e)
        {
            try
            {
                // The remembered state is flipped first, so LoadPanelVisiable receives the new
                // visibility.
                panelComportVisible = !panelComportVisible;
                LoadPanelVisiable(panel_comport, panelComportVisible);
            }
            catch (Exception msg)
            {
                Printf("\r\n Button_comselect_Click" + msg.Message.ToString());
            }
        }

        /// <summary>
        /// Closes the port if it is open, resets the open flag, button image and port-setting
        /// controls, then hides the window instead of closing it, so the form object and its field
        /// values remain for the next Show.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                // Setting closing makes new receive passes return at once; the DoEvents loop keeps
                // the UI pumping until a pass already running clears listening in its finally
                // block, and only then is the port closed.
                closing = true;
                while (listening) Application.DoEvents();
                serialPort1.Close();
                closing = false;
            }
            isSerialPortOpen = false;
            LoadButtonImage(OPenPort, Resources.软件图标01_16);
            SerialSelecteEnabledChange(true);
            //隐藏自己 
            this.Hide();
        }

        /// <summary>
        /// Runs on the port's worker thread for each DataReceived event. It records a byte count,
        /// waits, reads that many bytes, then prints them as hex pairs or as Default-encoded text,
        /// framed with "-&gt;Rx:" when DataSource is checked.
        /// </summary>
        private void SerialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                if (closing) return;//如果正在关闭，忽略操作，直接返回，尽快的完成串口监听线程的一次循环
                listening = true;
                int n = serialPort1.BytesToRead;//先记录下来，避免某种原因，人为的原因，操作几次之间时间长，缓存不一致
                // Pauses before reading, 120 ms above 4800 baud and 300 ms otherwise; only the n
                // bytes counted before the pause are read, so bytes that arrive during it stay in
                // the driver buffer for a later event.
                if (serialPort1.BaudRate > 4800)
                {
                    Thread.Sleep(120);
                }
                else
                {
                    Thread.Sleep(300);
                }
                // An event with n = 0 creates an empty array and prints at most the frame markers.
                Byte[] buf = new Byte[n];//声明一个临时数组存储当前来的串口数据
                serialPort1.Read(buf, 0, n);//读取缓冲数据
                // DataSource selects framed output with the direction marker, and HEXDisplay
                // selects hex pairs instead of decoded text.
                if (DataSource.Checked)
                {
                    if (HEXDisplay.Checked)
                    {
                        Printf("\r\n->Rx:");
                        for (int i = 0; i < n; i++)
                        {
                            Printf(buf[i].ToString("X2"));//因为要访问UI资源，所以需要使用invoke方式同步ui→→sp
                            Printf(" ");
                        }
                        // Example: with the index at 1000 and n = 30, the sum 1030 exceeds 1024,
                        // so the copy is skipped but the index still moves to 1030, and every
                        // later copy is skipped until Button_send_Click resets it.
                        if (strComRecvHexIndex + n <= strComRecvHex.Length) buf.CopyTo(strComRecvHex, strComRecvHexIndex);
                        Printf("\r\n");
                        strComRecvHexIndex += n;//更新接收到数据的索引值	
                    }
                    else
                    {
                        Printf("\r\n->Rx:");
                        strComRecv += Encoding.Default.GetString(buf);
                        Printf(Encoding.Default.GetString(buf));
                        Printf("\r\n");
                    }
                }
                else
                {
                    // Without DataSource the same data is printed and stored with no "->Rx:"
                    // prefix and no trailing newline.
                    if (HEXDisplay.Checked)
                    {
                        for (int i = 0; i < n; i++)
                        {
                            Printf(buf[i].ToString("X2"));//因为要访问UI资源，所以需要使用invoke方式同步ui→→sp
                            Printf(" ");
                        }
                        if (strComRecvHexIndex + n <= strComRecvHex.Length) buf.CopyTo(strComRecvHex, strComRecvHexIndex);
                        strComRecvHexIndex += n;//更新接收到数据的索引值	
                    }
                    else
                    {
                        strComRecv += Encoding.Default.GetString(buf);
                        Printf(Encoding.Default.GetString(buf));
                    }
                }

            }
            catch (Exception msg)
            {
                // Any read or print failure is written to the receive box, and the finally block
                // still clears listening so a waiting close can proceed.
                Printf(msg.ToString() + "\r\n");
            }
            finally
            {
                listening = false;//我用完了，ui可以关闭串口了。
            }
        }
        #region 打印到windows窗口
        /// <summary>
        /// Receive echoes, send echoes and error messages all pass through here to AddTextBoxText
        /// on textBox_comrev; if that call throws, the message is shown in a message box instead.
        /// </summary>
        private void Printf(string Str)
        {
            try
            {
                AddTextBoxText(textBox_comrev, Str);

            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("\r\n Printf" + e.Message.ToString());
            }
        }
        #endregion
        #region 打开串口状态，根据操作成功失败置位状态
        /// <summary>
        /// Toggles the port. When isSerialPortOpen is false, it applies the selected name, baud
        /// rate, parity, data bits and stop bits, opens the port and locks the settings; otherwise
        /// it closes the port and unlocks them. Any exception, such as a busy port or no port
        /// selected, returns the state to closed and prints the message.
        /// </summary>
        private void OpenPortHandle()
        {
            try
            {
                if (panelComportVisible && !isSerialPortOpen)
                {
                    // Opening also collapses the settings panel and keeps its flag in step, so the
                    // next Button_comselect_Click shows the panel again.
                    panel_comport.Visible = false; panelComportVisible = false;
                }
                if (isSerialPortOpen == false)
                {
                    // A port that is already open is closed with the same closing/listening
                    // handshake as Button1_Click before the new settings are applied.
                    if (serialPort1.IsOpen)
                    {
                        closing = true;
                        while (listening) Application.DoEvents();
                        serialPort1.Close();
                        closing = false;
                    }
                    serialPort1.PortName = comboBox_comport.SelectedItem.ToString();
                    serialPort1.BaudRate = Convert.ToInt32(comboBox_combaud.SelectedItem);
                    // Example: 115200 baud gives a WaitTime of 2000; 9600 is not above 9600, so it
                    // gives 4000.
                    if (serialPort1.BaudRate > 9600)
                    {
                        WaitTime = 2000;
                    }
                    else
                    {
                        WaitTime = 4000;
                    }

                    // Indexes 0, 1 and 2 map to None, Odd and Even; any other index leaves the
                    // port's previous parity unchanged.
                    if (comboBox_comparity.SelectedIndex == 0)
                    {
                        serialPort1.Parity = System.IO.Ports.Parity.None;
                    }
                    else if (comboBox_comparity.SelectedIndex == 1)
                    {
                        serialPort1.Parity = System.IO.Ports.Parity.Odd;
                    }
                    else if (comboBox_comparity.SelectedIndex == 2)
                    {
                        serialPort1.Parity = System.IO.Ports.Parity.Even;
                    }
                    // Data bits come from the item text, so those items must be integer strings
                    // such as "8".
                    serialPort1.DataBits = Convert.ToInt32(comboBox_comdata.SelectedItem);
                    // Index 0 maps to One and 1 to Two; any other index keeps the previous stop
                    // bits.
                    if (comboBox_comstop.SelectedIndex == 0)
                    {
                        serialPort1.StopBits = System.IO.Ports.StopBits.One;
                    }
                    else if (comboBox_comstop.SelectedIndex == 1)
                    {
                        serialPort1.StopBits = System.IO.Ports.StopBits.Two;
                    }
                  
                    // The flag and the UI change only after Open succeeds; if Open throws, the
                    // catch below resets them.
                    serialPort1.Open();
                    isSerialPortOpen = true;
                    //串口打开操作失能 
                    SerialSelecteEnabledChange(false);
                    LoadButtonImage(OPenPort, Resources.图标_39);
                }
                else
                {
                    if (serialPort1.IsOpen)
                    {
                        closing = true;
                        while (listening) Application.DoEvents();
                        serialPort1.Close();
                        closing = false;
                    }

                    isSerialPortOpen = false;

                    LoadButtonImage(OPenPort, Resources.软件图标01_16);
                    //串口打开操作使能 
                    SerialSelecteEnabledChange(true);
                }
            }
            catch (Exception msg)
            {
                isSerialPortOpen = false;

                LoadButtonImage(OPenPort, Resources.软件图标01_16);
                //串口打开操作使能 
                SerialSelecteEnabledChange(true);
                Printf("\r\n OpenPortHandle" + msg.Message.ToString());
            }
        }
        #endregion
        #region BUTTON  开关串口
        /// <summary>
        /// BeginInvoke only queues OpenPortHandle, so errors while opening are handled by its own
        /// catch; this catch sees only failures of the queuing call itself.
        /// </summary>
        private void OPenPort_Click(object sender, EventArgs e)
        {
            try
            {
                panel_comport.BeginInvoke(new SpecialDelegate(OpenPortHandle));
            }
            catch (Exception msg)
            {
                isSerialPortOpen = false;
                LoadButtonImage(OPenPort, Resources.软件图标01_16);
                //串口打开操作使能 
                SerialSelecteEnabledChange(true);
                System.Windows.Forms.MessageBox.Show(msg.Message, "error: 打开串口失败", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            }
        }
        #endregion
        #region 串口操作失能
        /// <summary>
        /// Enables or disables the port settings and the refresh button together; OpenPortHandle
        /// passes false while the port is open, so the settings cannot drift from the live port.
        /// </summary>
        private void SerialSelecteEnabledChange(bool State)
        {
            comboBox_comport.Enabled = State;
            comboBox_combaud.Enabled = State;
            comboBox_comdata.Enabled = State;
            comboBox_comparity.Enabled = State;
            comboBox_comstop.Enabled = State;
            RefreshPortButton.Enabled = State;
        }
        #endregion
        #region 串口刷新
        /// <summary>
        /// Rebuilds the port list from scratch and selects the first entry; with no ports the list
        /// is left empty and nothing is selected.
        /// </summary>
        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            comboBox_comport.Items.Clear();
            foreach (string s in System.IO.Ports.SerialPort.GetPortNames())
            {
                this.comboBox_comport.Items.Add(s);
                this.comboBox_comport.SelectedIndex = 0;
            }
        }
        #endregion

        #region  清除 接收
        private void ClearReceiveTextBoxButton_Click(object sender, EventArgs e)
        {
            // Clears through a queued delegate, so the text box is emptied after this click
            // handler returns.
            ClearReceiveTextBoxButton.BeginInvoke(new delegatevoid(CleartextBox_comrev));
        }
        private void CleartextBox_comrev()
        {
            textBox_comrev.Text = "";
        }
        #endregion
        #region 发送数据
        /// <summary>
        /// Refuses to send unless isSerialPortOpen is set, then sends the content either as hex
        /// through ButtonSendHexData or as text, echoing what was sent into the receive box.
        /// </summary>
        private void Button_send_Click(object sender, EventArgs e)
        {
            try
            {
                if (isSerialPortOpen == false)
                {
                    Printf("\r\n未打开串口\r\n");
                    return;
                }

                // Reset before sending, so the hex bytes of the reply land from the start of
                // strComRecvHex.
                strComRecvHexIndex = 0;
                if (SendDataFormatIsHex.Checked)
                {
                    ButtonSendHexData();
                    return;
                }
                else
                {
                    Encoding gb2312 = Encoding.GetEncoding("GB2312");
                    // The text is taken as UTF-8 bytes and converted to GB2312, so the bytes
                    // written are GB2312; characters GB2312 cannot represent are replaced by the
                    // encoding's fallback.
                    byte[] bytedata = Encoding.Convert(Encoding.UTF8, gb2312, Encoding.UTF8.GetBytes(textBox_comsend.Text));
                    serialPort1.Write(bytedata, 0, bytedata.Length);
                    if (DataSource.Checked)
                    {
                        // The optional CR LF is written after the payload and is not included in
                        // the echo.
                        if (checkBox_newline.Checked) serialPort1.Write("\r\n");
                        Printf("\r\n<-Tx:");
                        if (HEXDisplay.Checked)
                        {
                            for (int i = 0; i < bytedata.Length; i++)
                            {
                                Printf(bytedata[i].ToString("X2"));
                                Printf(" ");
                            }
                            Printf("\r\n");
                        }
                        else
                        {
                            // The echo decodes the same bytes back with GB2312.
                            Printf(gb2312.GetString(bytedata));
                        }
                    }
                    else
                    {
                        // Same send and echo as above, but without the "<-Tx:" frame and, in hex
                        // mode, without the trailing newline.
                        if (checkBox_newline.Checked) serialPort1.Write("\r\n");
                        if (HEXDisplay.Checked)
                        {
                            for (int i = 0; i < bytedata.Length; i++)
                            {
                                Printf(bytedata[i].ToString("X2"));
                                Printf(" ");
                            }
                        }
                        else
                        {
                            Printf(gb2312.GetString(bytedata));
                        }
                    }
                }
            }
            catch (Exception msg)
            {
                // Write or encoding failures are printed with the full exception text.
                Printf(msg.ToString() + "\r\n");
            }
        }
        #endregion

        #region 控件
        /// <summary>
        /// Controls created by InitializeComponent; the constructor and the handlers above reach
        /// them through these fields.
        /// </summary>
        private System.Windows.Forms.Panel panel_comport;
        private System.Windows.Forms.Button RefreshPortButton;
        private System.Windows.Forms.ComboBox comboBox_comstop;
        private System.Windows.Forms.ComboBox comboBox_comdata;
        private System.Windows.Forms.ComboBox comboBox_comparity;
        private System.Windows.Forms.ComboBox comboBox_combaud;
        private System.Windows.Forms.ComboBox comboBox_comport;
        private System.Windows.Forms.CheckBox DataSource;
        private System.Windows.Forms.Button ClearReceiveTextBoxButton;
        private System.Windows.Forms.CheckBox SendDataFormatIsHex;
        private System.Windows.Forms.CheckBox CRC16Enable;
        private System.Windows.Forms.CheckBox HEXDisplay;
        private System.Windows.Forms.Button button_send;
        private System.Windows.Forms.CheckBox checkBox_newline;
        private System.Windows.Forms.TextBox textBox_comsend;
        /// <summary>
        /// Receive and log box: Printf writes all output here, and ParameterSave uses it as its
        /// Invoke target.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_comrev;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.ComboBox DscTime;
        private System.Windows.Forms.ComboBox AckTime;
        private System.Windows.Forms.ComboBox PortTime;
        private System.Windows.Forms.ComboBox SoftVersion;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox MAC;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox DNS;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.ComboBox SubMask;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.ComboBox Gateway;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.ComboBox LocalIp;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox DHCP;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ComboBox HeartInformation1;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox HeartFormat1;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.ComboBox HeartTime1;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.ComboBox HeartEn1;
        private System.Windows.Forms.ComboBox RegistInformation1;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.ComboBox RegistFormat1;
        private System.Windows.Forms.ComboBox TcpModbus1;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ComboBox KeepServe1;
        private System.Windows.Forms.TextBox textBox18;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox LocalPort;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.ComboBox TargetPort;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ComboBox AnalyseIp;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ComboBox TargetIp;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox NetWorkMode;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.TextBox textBox14;
        private System.Windows.Forms.ComboBox RegistStyle1;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox RegistMode1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ComboBox S2PollTime;
        private System.Windows.Forms.ComboBox S2PollStr9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox S2PollStr10;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox S2PollStrEn10;
        private System.Windows.Forms.ComboBox S2PollEn;
        private System.Windows.Forms.CheckBox S2PollStrEn9;
        private System.Windows.Forms.ComboBox S2PollStr7;
        private System.Windows.Forms.ComboBox S2PollStr6;
        private System.Windows.Forms.ComboBox S2PollStr8;
        private System.Windows.Forms.ComboBox S2PollStr5;
        private System.Windows.Forms.CheckBox S2PollStrEn8;
        private System.Windows.Forms.CheckBox S2PollStrEn7;
        private System.Windows.Forms.CheckBox S2PollStrEn6;
        private System.Windows.Forms.CheckBox S2PollStrEn5;
        private System.Windows.Forms.ComboBox S2PollStr3;
        private System.Windows.Forms.ComboBox S2PollStr2;
        private System.Windows.Forms.ComboBox S2PollStr4;
        private System.Windows.Forms.ComboBox S2PollStr1;
        private System.Windows.Forms.CheckBox S2PollStrEn4;
        private System.Windows.Forms.CheckBox S2PollStrEn3;
        private System.Windows.Forms.CheckBox S2PollStrEn2;
        private System.Windows.Forms.CheckBox S2PollStrEn1;
        private System.Windows.Forms.TextBox textBox12;
        private System.Windows.Forms.Button FAE;
        private System.Windows.Forms.Button Taobao;
        private System.Windows.Forms.Button Reset_Fac;
        private System.Windows.Forms.Button Save_Config;
        private System.Windows.Forms.Button button_comselect;
        private System.Windows.Forms.Button Restart;
        private System.Windows.Forms.Button Exit_Config;
        private System.Windows.Forms.Button Read_All;
        private System.Windows.Forms.Button Enter_Config;
        private System.Windows.Forms.Button OPenPort;
        /// <summary>
        /// Public, unlike the other controls; WifiF1_Load moves it when UnMarkProduct is set.
        /// </summary>
        public System.Windows.Forms.Button button1;
        /// <summary>
        /// The single port this form opens, reads and writes; OpenPortHandle sets its parameters
        /// each time it opens it.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox DataBit1;
        private System.Windows.Forms.ComboBox BaudRate1;
        private System.Windows.Forms.ComboBox StopBit1;
        private System.Windows.Forms.ComboBox Parity1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox WIFIPassword;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox WIFISSID;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox wifimode;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox WIFIPassword1;
        private System.Windows.Forms.ComboBox MAC1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ComboBox WIFISSID1;
        private System.Windows.Forms.ComboBox DNS1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox wifimode1;
        private System.Windows.Forms.ComboBox SubMask1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.ComboBox Gateway1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox comboBox12;
        private System.Windows.Forms.ComboBox LocalIp1;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox DHCP1;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox TargetPort1;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.ComboBox AnalyseIp1;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.ComboBox TargetIp1;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.ComboBox NetWorkMode1;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.TextBox textBox11;
        private System.Windows.Forms.ComboBox LocalPort1;
        private System.Windows.Forms.ComboBox DTUCloudPassword;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ComboBox DTUCloudID;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TextBox textBox13;
        private System.ComponentModel.IContainer components = null;
        #endregion

    }
}
