/*
 * Holds the LAN460NEW form's state flags and wait settings, builds the form, and handles three
 * actions: starting a background parameter read, toggling the serial settings panel, and switching
 * the device into configuration mode. A read runs ReadParameter on a new thread, and isThreadAlive
 * stops a second click from starting another reader while it is set. Entering configuration mode
 * writes +++ to the port and then waits for an OK reply.
 */
using System;
using System.Threading;

namespace TALVEBEX
{
    /// <summary>LAN460NEW 的字段、构造、读取参数与串口面板按钮、进入 AT 模式</summary>
    public partial class LAN460NEW
    {
        private bool closing = false;               // 正在关闭串口
        private bool listening = false;             // 正在处理接收
        private bool isSerialPortOpen = false;
        private bool isThreadAlive = false;
        private bool panelComportVisible = true;
        private int waitTime = 5000;                // 等待应答时间，打开串口时按波特率设置
        private int mustHaveDataTime = 500;
        private int eVersion = 0;
        private Thread myThread;

        public LAN460NEW()
        {
            InitializeComponent();
            // The refresh handler needs the controls, so it runs only after InitializeComponent
            // has created them, which fills the port list once at startup.
            RefreshPortButton_Click(null, null);
        }

        //-------------------------------------------------------------------------------------------------
        // 读取参数按钮
        //-------------------------------------------------------------------------------------------------
        private void Read_Click(object sender, EventArgs e)
        {
            try
            {
                // A click while the flag is set returns at once; nothing in this file clears the
                // flag after the thread starts.
                if (isThreadAlive)
                    return;

                isThreadAlive = true;
                myThread = new System.Threading.Thread(ReadParameter);
                myThread.Start();
            }
            catch (Exception exp)
            {
                Printf(exp.ToString() + "\r\n");
            }
        }

        //-------------------------------------------------------------------------------------------------
        // 显示/隐藏串口面板
        //-------------------------------------------------------------------------------------------------
        private void com_select_Click(object sender, EventArgs e)
        {
            // The field keeps the intended state, and the panel's Visible property is always set
            // from it.
            panelComportVisible = !panelComportVisible;
            panel_comport.Visible = panelComportVisible;
        }

        //-------------------------------------------------------------------------------------------------
        // 发送 +++ 进入配置状态
        //-------------------------------------------------------------------------------------------------
        private bool GoIntoAtMode()
        {
            SerialPortWrite("+++", false);
            // An OK reply accepted within waitTime (5000 ms unless changed) means success;
            // otherwise a failure message is printed and false returned.
            if (AtCmdIsOK("OK", waitTime))
            {
                Printf("\r\n已经进入AT模式\r\n");
                return true;
            }
            Printf("\r\n 未能进入配置模式 \r\n");
            return false;
        }

        /// <summary>
        /// Forwards to GoIntoAtMode and returns its result unchanged.
        /// </summary>
        private bool GointoAT()
        {
            return GoIntoAtMode();
        }
    }
}
