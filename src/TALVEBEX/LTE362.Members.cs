/*
 * Handles the LTE362 form's buttons. The constructor gathers the cloud server boxes into arrays
 * and fills the port list. The open button also picks a reply timeout, waitTime, from the baud
 * rate. The read button runs ReadAllParameter on one background thread, which sends AT queries,
 * collects failures in strError and prints either a success line or the collected errors once it
 * ends.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TALVEBEX
{
    public partial class LTE362 : NormalFromClass
    {
        TextBox[] ALYServerIPBox;
        TextBox[] ALYServerPortBox;
        ComboBox[] ALYServerModeBox;
        bool isThreadAlive = false;

        public LTE362()
        {
            InitializeComponent();
            // These arrays must be built after InitializeComponent, because the fields they hold
            // are still null before it runs.
            ALYServerIPBox = new TextBox[] { MqttIP1_1, MqttIP2_1, MqttIP3_1, MqttIP4_1 };
            ALYServerPortBox = new TextBox[] { MqttPort1_1, MqttPort2_1, MqttPort3_1, MqttPort4_1 };
            ALYServerModeBox = new ComboBox[] { ALYServerMode1, ALYServerMode2, ALYServerMode3, ALYServerMode4 };
            // Passing null arguments is fine here, since the handler ignores both of them; this
            // fills the port list at startup.
            RefreshPortButton_Click(null, null);
        }

        //-------------------------------------------------------------------------------------------------
        // 串口设置面板 显示/隐藏
        //-------------------------------------------------------------------------------------------------
        private void ComPortSet_Click(object sender, EventArgs e)
        {
            panel_comport.Visible = !panel_comport.Visible;
        }

        //-------------------------------------------------------------------------------------------------
        // 刷新端口
        //-------------------------------------------------------------------------------------------------
        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            RefreshPortList(comboBox_comport);
        }

        //-------------------------------------------------------------------------------------------------
        // 打开/关闭串口；按波特率设定等待应答时间
        //-------------------------------------------------------------------------------------------------
        private void OPenPort_Click(object sender, EventArgs e)
        {
            try
            {
                if (!serialPort1.IsOpen)
                {
                    OpenComPort(comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop);

                    int baudRate = serialPort1.BaudRate;
                    // Lower rates get longer timeouts: 9600 and above use 5000, 4800 uses 8000,
                    // 2400 uses 13000 and 1200 uses 20000. Any other rate below 9600 leaves
                    // waitTime as it was.
                    if (baudRate >= 9600)
                    {
                        waitTime = 5000;
                    }
                    else if (baudRate == 4800)
                    {
                        waitTime = 8000;
                    }
                    else if (baudRate == 2400)
                    {
                        waitTime = 13000;
                    }
                    else if (baudRate == 1200)
                    {
                        waitTime = 20000;
                    }
                    LoadButtonImage(OPenPort, Properties.Resources.图标_39);
                }
                else
                {
                    serialPort1.Close();
                    LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                }
            }
            catch (Exception err)
            {
                LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                Printf("\r\n 打开串口失败 " + err.Message.ToString() + "\r\n");
            }
        }

        //-------------------------------------------------------------------------------------------------
        // 读取参数
        //-------------------------------------------------------------------------------------------------
        private void ReadAll_Click(object sender, EventArgs e)
        {
            // This flag stops a second click from starting a parallel read; ReadAllParameter
            // clears it in its finally block.
            if (isThreadAlive)
            {
                return;
            }
            isThreadAlive = true;
            new Thread(ReadAllParameter) { IsBackground = true }.Start();
        }

        private void ReadAllParameter()
        {
            try
            {
                // The error text is cleared at the start so that only this run's failures are
                // reported.
                strError = "";

                SerialPortWrite("AT+ALL?", true);
                if (AtCmdIsOK("OK", waitTime) == false)
                {
                    strError += "\r\n 读取设备参数失败\r\n";
                }
                else
                {
                    // The poll readers run only when the AT+ALL? query succeeds.
                    ReadPollParameter();
                    Read_AT_POLLSTR_Parmeter();
                }

                // The HTTP query is still sent when the first query fails, so one failure does not
                // skip the later groups.
                SerialPortWrite("AT+HTTPEN?", true);
                if (AtCmdIsOK("OK", waitTime) == false)
                {
                    strError += "\r\n 读取 HTTP参数   错误\r\n";
                }
                else
                {
                    Read_AT_HTTP_Parmeter();
                }

                // The GPS and cloud loads run whatever the two earlier replies were.
                ReadGPSInformation();
                ALYExternalParmeterLoad();
            }
            catch (Exception e)
            {
                // The exception goes into strError rather than being thrown again, so the finally
                // block reports it like any other failure.
                strError += "操作异常：" + e.ToString();
            }
            finally
            {
                if (strError == "")
                {
                    Printf("\r\n获取当前参数成功\r\n", System.Drawing.Color.Lime);
                }
                else
                {
                    Printf(strError + "\r\n");
                    strError = "";
                }
                isThreadAlive = false;
            }
        }
    }
}
