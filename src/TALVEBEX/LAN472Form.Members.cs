/*
 * Groups the LAN472 form's controls into arrays by purpose, opens and closes the serial port, and
 * copies parameter values given as string arrays into those controls. The constructor fills
 * CommonClass, S1 and S2 with the controls built by InitializeComponent. The loaders pick S1 when
 * the index is 1 and S2 otherwise, then address controls by array position, so the order of those
 * arrays decides what each Data element sets. List values are range-checked against the item
 * count, and parse or index errors are printed instead of thrown.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TALVEBEX
{
    /// <summary>LAN472Form 的字段、构造、串口开关、参数载入</summary>
    public partial class LAN472Form
    {
        /// <summary>公共网络控件：本地网络（DHCP, LocalIp, Gateway, SubMask, DNS, MAC）与超时/版本（DscTime, AckTime, PortTime, SoftVersion）</summary>
        public class CommonControlsClass
        {
            /// <summary>
            /// These start as empty arrays of the right length and are replaced in the constructor
            /// by arrays holding the real controls.
            /// </summary>
            public ComboBox[] CommonNetControls { get; set; } = new ComboBox[6];
            public ComboBox[] CommonNetLiveControls { get; set; } = new ComboBox[4];
        }

        private bool comport_opend = false;
        private bool isThreadAlive = false;
        private bool panelComportVisible = true;
        private Thread threadGetParam;
        private int WaitTime = 2000;
        /// <summary>
        /// Each holds one serial channel's control groups: channel 1 in S1, channel 2 in S2.
        /// </summary>
        public MyF1Class S1 = new MyF1Class();
        public MyF1Class S2 = new MyF1Class();
        public CommonControlsClass CommonClass = new CommonControlsClass();

        public LAN472Form()
        {
            // Must run first, because the controls used below are null until InitializeComponent
            // creates them.
            InitializeComponent();
            CommonClass.CommonNetControls = new ComboBox[] { DHCP, LocalIp, Gateway, SubMask, DNS, MAC };
            CommonClass.CommonNetLiveControls = new ComboBox[] { DscTime, AckTime, PortTime, SoftVersion };
            // Array order matters: loaders use fixed positions, e.g. RegistControls[0] is the
            // registration mode and HeartControls[3] the heartbeat interval.
            S1.SerialControls = new ComboBox[] { BaudRate1, DataBit1, Parity1, StopBit1 };
            S2.SerialControls = new ComboBox[] { BaudRate2, DataBit2, Parity2, StopBit2 };
            S1.NetControls = new ComboBox[] { NetWorkMode1, TargetIp1, AnalyseIp1, TargetPort1, LocalPort1, KeepServe1, TcpModbus1 };
            S2.NetControls = new ComboBox[] { NetWorkMode2, TargetIp2, AnalyseIp2, TargetPort2, LocalPort2, KeepServe2, TcpModbus2 };
            S1.RegistControls = new ComboBox[] { RegistMode1, RegistStyle1, RegistFormat1, RegistInformation1 };
            S2.RegistControls = new ComboBox[] { RegistMode2, RegistStyle2, RegistFormat2, RegistInformation2 };
            S1.HeartControls = new ComboBox[] { HeartEn1, HeartFormat1, HeartInformation1, HeartTime1 };
            S2.HeartControls = new ComboBox[] { HeartEn2, HeartFormat2, HeartInformation2, HeartTime2 };
            S1.PollStrControls = new ComboBox[] { S1PollStr1, S1PollStr2, S1PollStr3, S1PollStr4, S1PollStr5, S1PollStr6, S1PollStr7, S1PollStr8, S1PollStr9, S1PollStr10 };
            S2.PollStrControls = new ComboBox[] { S2PollStr1, S2PollStr2, S2PollStr3, S2PollStr4, S2PollStr5, S2PollStr6, S2PollStr7, S2PollStr8, S2PollStr9, S2PollStr10 };
            S1.PollStrEnControls = new CheckBox[] { S1PollStrEn1, S1PollStrEn2, S1PollStrEn3, S1PollStrEn4, S1PollStrEn5, S1PollStrEn6, S1PollStrEn7, S1PollStrEn8, S1PollStrEn9, S1PollStrEn10 };
            S2.PollStrEnControls = new CheckBox[] { S2PollStrEn1, S2PollStrEn2, S2PollStrEn3, S2PollStrEn4, S2PollStrEn5, S2PollStrEn6, S2PollStrEn7, S2PollStrEn8, S2PollStrEn9, S2PollStrEn10 };
            // Fills the port list at startup; the handler ignores its arguments, so null is
            // passed.
            RefreshPortButton_Click(null, null);
        }

        #region 串口开关
        private void button_comselect_Click(object sender, EventArgs e)
        {
            panelComportVisible = !panelComportVisible;
            LoadPanelVisiable(panel_comport, panelComportVisible);
        }

        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            RefreshPortList(comboBox_comport);
        }

        private void OPenPort_Click(object sender, EventArgs e)
        {
            try
            {
                if (!comport_opend)
                {
                    // comport_opend is set only after OpenComPort returns, so a throw leaves it
                    // false and goes to the catch.
                    OpenComPort(comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop);
                    comport_opend = true;
                    LoadButtonImage(OPenPort, Properties.Resources.图标_39);
                }
                else
                {
                    // The flag is cleared before Close, so the next click tries to open again even
                    // if Close throws.
                    comport_opend = false;
                    serialPort1.Close();
                    LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                }
                // While the port is open, the port list and refresh button are disabled, so the
                // selected port cannot change.
                comboBox_comport.Enabled = !comport_opend;
                RefreshPortButton.Enabled = !comport_opend;
            }
            catch (Exception ex)
            {
                comport_opend = false;
                Printf("打开串口失败：" + ex.Message + "\r\n");
            }
        }
        #endregion

        #region 参数载入
        private void LoadSerialRegistParmeterControls(int Index, string[] Data)
        {
            try
            {
                // Index 1 selects channel 1; any other value, such as 0 or 3, selects channel 2.
                MyF1Class S = Index == 1 ? S1 : S2;
                // A value at or above the list's item count becomes -1, leaving nothing selected:
                // Data[0]="2" selects the third mode, while "4" clears it. A non-numeric value
                // makes Convert.ToInt32 throw, and controls already set keep their new values.
                S.RegistControls[0].SelectedIndex = Convert.ToInt32(Data[0]) < 4 ? Convert.ToInt32(Data[0]) : -1;
                S.RegistControls[1].SelectedIndex = Convert.ToInt32(Data[1]) < 2 ? Convert.ToInt32(Data[1]) : -1;
                S.RegistControls[2].SelectedIndex = Convert.ToInt32(Data[2]) < 2 ? Convert.ToInt32(Data[2]) : -1;
                S.RegistControls[3].Text = Data[3];
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        private void LoadSerialHeartParmeterControls(int Index, string[] Data)
        {
            try
            {
                MyF1Class S = Index == 1 ? S1 : S2;
                // Both heartbeat lists hold two items, hence the bound of 2; the content and
                // interval are copied as free text.
                S.HeartControls[0].SelectedIndex = Convert.ToInt32(Data[0]) < 2 ? Convert.ToInt32(Data[0]) : -1;
                S.HeartControls[1].SelectedIndex = Convert.ToInt32(Data[1]) < 2 ? Convert.ToInt32(Data[1]) : -1;
                S.HeartControls[2].Text = Data[2];
                S.HeartControls[3].Text = Data[3];
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        private void LoadPollStrParmeter(int Index, bool[] Enable, string[] Data)
        {
            try
            {
                MyF1Class S = Index == 1 ? S1 : S2;
                // Enable and Data each need at least ten entries; a shorter array throws partway,
                // leaving the earlier rows updated.
                for (int i = 0; i < 10; i++)
                {
                    S.PollStrEnControls[i].Checked = Enable[i];
                    S.PollStrControls[i].Text = Data[i];
                }
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        private void LoadPollEnabledParmeterControls(string[] Data)
        {
            try
            {
                // Data holds channel 1 enable, channel 1 interval, channel 2 enable and channel 2
                // interval, in that order.
                S1PollEn.SelectedIndex = Convert.ToInt32(Data[0]) < 2 ? Convert.ToInt32(Data[0]) : -1;
                S1PollTime.Text = Data[1];
                S2PollEn.SelectedIndex = Convert.ToInt32(Data[2]) < 2 ? Convert.ToInt32(Data[2]) : -1;
                S2PollTime.Text = Data[3];
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        /// <summary>保存结果：各项应答 OK 且 AT&amp;W 应答 OK 时提示保存成功</summary>
        private void SaveParmeter()
        {
            // The reply only has to contain OK somewhere; when the check fails nothing is printed
            // here.
            if (strError == "" && strComRecv.IndexOf("OK") >= 0)
            {
                Printf("\r\n 参数保存成功\r\n");
            }
        }
        #endregion
    }
}
