/*
 * Builds the LTE395 form, fills the port list at construction, shows or hides the serial settings
 * panel, opens or closes the port, and reads every device parameter on a background thread.
 * Read_All_Click refuses while a read is running or the port is closed. Otherwise startGetParam
 * sends one AT+ALL? and, once OK arrives, runs each Ask* step in turn, collecting failures in
 * strError. Its finally block clears the busy flag, re-enables the button and prints either
 * success or the collected errors.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace TALVEBEX
{
    /// <summary>LTE395 构造、串口面板、读取参数按钮</summary>
    public partial class LTE395
    {
        /// <summary>
        /// Set before the reader thread starts and cleared only in startGetParam's finally, so a
        /// click while it is true does nothing.
        /// </summary>
        bool isThreadAlive = false;
        Thread threadGetParam;

        public LTE395()
        {
            InitializeComponent();
            // The handler ignores its arguments, so passing nulls just fills the port list once at
            // startup.
            RefreshPortButton_Click(null, null);
        }

        #region 串口
        private void button_comselect_Click(object sender, EventArgs e)
        {
            panel_comport.Visible = !panel_comport.Visible;
        }

        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            RefreshPortList(comboBox_comport);
        }

        /// <summary>
        /// Called with false while the port is open, so the port, baud, data, parity and stop
        /// settings cannot change under an open connection.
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

        private void OPenPort_Click(object sender, EventArgs e)
        {
            // If opening throws, the catch puts the controls and icon back to the closed state and
            // prints the exception message.
            try
            {
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    SerialSelecteEnabledChange(true);
                    LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                }
                else
                {
                    OpenComPort(comboBox_comport, comboBox_combaud, comboBox_comdata, comboBox_comparity, comboBox_comstop);
                    SerialSelecteEnabledChange(false);
                    LoadButtonImage(OPenPort, Properties.Resources.图标_39);
                }
            }
            catch (Exception exp)
            {
                SerialSelecteEnabledChange(true);
                LoadButtonImage(OPenPort, Properties.Resources.软件图标01_16);
                Printf("\r\n 打开串口失败: " + exp.Message + "\r\n");
            }
        }
        #endregion

        #region 读取参数
        private void Read_All_Click(object sender, EventArgs e)
        {
            if (isThreadAlive)
            {
                return;
            }
            if (!serialPort1.IsOpen)
            {
                Printf("未打开串口\r\n");
                return;
            }
            // The flag is set and the button disabled before the thread starts, so a quick second
            // click cannot start a second reader.
            isThreadAlive = true;
            LoadButtonEnabled(Read_All, false);
            threadGetParam = new Thread(startGetParam);
            // A background thread does not keep the process running after the form closes.
            threadGetParam.IsBackground = true;
            threadGetParam.Start();
        }

        /// <summary>AT+ALL? 一次取回各 Ask* 解析的参数，再读设备状态与版本</summary>
        private void startGetParam()
        {
            try
            {
                // Cleared at the start of every run, so only this run's errors are reported, even
                // after the early return.
                strError = "";
                Printf("\r\n【获取当前参数】\r\n");
                SerialPortWrite("AT+ALL?", true);
                // Without OK within the 3000 timeout, all Ask* steps are skipped.
                if (!AtCmdIsOK("OK", 3000))
                {
                    strError += "\r\n 读取设备参数失败\r\n";
                    return;
                }
                // Every step runs even if an earlier one failed; two failures leave two lines in
                // strError, printed in red.
                if (!AskTCPModbus()) strError += "\r\n TCP-Modbus 读取错误\r\n";
                if (!AskUartcfg()) strError += "\r\n 串口参数 读取错误\r\n";
                if (!AskPollTime()) strError += "\r\n 轮询参数 读取错误\r\n";
                if (!AskWorkMode()) strError += "\r\n 工作模式 读取错误\r\n";
                if (!AskPollStr()) strError += "\r\n 自定义轮询 字串 读取错误\r\n";
                if (!AskDSCADDR()) strError += "\r\n TCP/UDP 服务器 读取错误\r\n";
                if (!AskTCPKEEP()) strError += "\r\n 协议心跳 读取错误\r\n";
                if (!AskDTUID()) strError += "\r\n 注册包 读取错误\r\n";
                if (!AskHeart()) strError += "\r\n 业务心跳 读取错误\r\n";
                if (!AskDTUPacket()) strError += "\r\n 分包参数 读取错误\r\n";
                if (!AskDTUCLOUD()) strError += "\r\n 云参数 读取错误\r\n";
                if (!AskDtuStatus()) strError += "\r\n 设备状态 读取错误\r\n";
                if (!AskVersion()) strError += "\r\n 版本 读取错误\r\n";
            }
            catch (Exception exp)
            {
                strError += "\r\n startGetParam" + exp.Message + "\r\n";
            }
            finally
            {
                isThreadAlive = false;
                LoadButtonEnabled(Read_All, true);
                if (strError == "")
                {
                    Printf("\r\n获取当前参数成功\r\n", System.Drawing.Color.Lime);
                }
                else
                {
                    Printf(strError + "\r\n", System.Drawing.Color.Red);
                }
            }
        }
        #endregion
    }
}
