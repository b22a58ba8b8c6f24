/*
 * Base form that gives device forms a single serial port, a receive box and control access that is
 * marshalled across threads. AttachPort must run first, because OpenComPort, SerialPortWrite,
 * AtCmdIsOK and Printf dereference ComPort and ReceiveBox. When ReceiveAtText handles DataReceived
 * it appends replies to strComRecv; SerialPortWrite clears that buffer before each write, and
 * AtCmdIsOK polls it for an expected token. The public Load, Add and Get helpers go through UI,
 * which Invokes onto the control's thread and drops writes once its handle is gone. OffUiThread
 * runs blocking work on a worker while keeping the message loop alive.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TALVEBEX
{
    /// <summary>
    /// 所有设备窗体的基类：跨线程安全的控件读写，以及 AT 指令窗体共用的串口收发
    /// </summary>
    public class NormalFromClass : Form
    {
        public delegate void SpecialDelegate();
        public delegate void delegatevoid();
        public delegate void delegatestring(string str);
        public delegate void delegateStringArry(string[] str);
        public delegate void delegateIntStringArry(int index, string[] str);
        public delegate void delegateIntBoolArryStringArry(int index, bool[] enable, string[] str);
        public delegate void DelegateChangeIntStringString(int index, string str1, string str2);

        #region 串口：窗体的串口与接收框
        /// <summary>
        /// Shared between threads: the receive handler appends to it on the port's event thread,
        /// AtCmdIsOK reads it on the waiting thread, and SerialPortWrite resets it to empty.
        /// </summary>
        public string strComRecv = "";
        protected string strError = "";
        protected SerialPort ComPort;
        protected Control ReceiveBox;

        /// <summary>登记窗体的串口与接收框；Mono 下为该串口补上 DataReceived</summary>
        protected void AttachPort(SerialPort port, Control receiveBox)
        {
            ComPort = port;
            ReceiveBox = receiveBox;
            Disposed += (sender, e) => port.Dispose();//关闭窗体即释放串口（Mono 的 SerialPort(IContainer) 不加入 components）
            SerialPump.Attach(port);
        }

        /// <summary>AT 窗体的接收：文本累积到 strComRecv 并显示</summary>
        protected void ReceiveAtText(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                string text = ComPort.ReadExisting();
                // The text goes into strComRecv before Printf runs, so a waiting AtCmdIsOK can see
                // the reply even while the display update waits on the UI thread.
                strComRecv += text;
                Printf(text);
            }
            catch (Exception ex)
            {
                Printf(ex.Message + "\r\n");
            }
        }

        /// <summary>端口列表：本机的串口，选中第一个</summary>
        protected void RefreshPortList(ComboBox ports)
        {
            ports.Items.Clear();
            ports.Items.AddRange(SerialPort.GetPortNames());
            if (ports.Items.Count > 0)
            {
                ports.SelectedIndex = 0;
            }
        }

        /// <summary>设计器用：在 tabs 中加一页，页内为自动排列、可滚动的面板</summary>
        protected static FlowLayoutPanel AddPage(TabControl tabs, string title)
        {
            var page = new TabPage(title);
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            page.Controls.Add(flow);
            tabs.TabPages.Add(page);
            return flow;
        }

        /// <summary>按端口面板的选择打开串口（校验位：无/奇/偶，停止位：1/2）</summary>
        protected void OpenComPort(ComboBox port, ComboBox baud, ComboBox data, ComboBox parity, ComboBox stop)
        {
            // Convert.ToInt32 throws FormatException on empty or non-numeric text, for example
            // when no baud rate is chosen. Neither that nor an exception from Open is caught here.
            // Parity index 1 is Odd, 2 is Even, and anything else, including -1, is None; stop
            // index 1 is Two, otherwise One.
            ComPort.PortName = port.Text;
            ComPort.BaudRate = Convert.ToInt32(baud.Text);
            ComPort.DataBits = Convert.ToInt32(data.Text);
            ComPort.Parity = parity.SelectedIndex == 1 ? Parity.Odd : parity.SelectedIndex == 2 ? Parity.Even : Parity.None;
            ComPort.StopBits = stop.SelectedIndex == 1 ? StopBits.Two : StopBits.One;
            ComPort.Open();
        }

        protected void Printf(string str)
        {
            AddTextBoxText(ReceiveBox, str);
        }

        protected void Printf(string str, Color color)
        {
            UI(ReceiveBox, () =>
            {
                // Moving the caret to the end before setting SelectionColor colors only the
                // appended text, and resetting to ForeColor afterwards keeps later plain Printf
                // text uncolored. On a plain TextBox the color is ignored.
                if (ReceiveBox is RichTextBox rich)
                {
                    rich.SelectionStart = rich.TextLength;
                    rich.SelectionColor = color;
                }
                ((TextBoxBase)ReceiveBox).AppendText(str);
                if (ReceiveBox is RichTextBox back)
                {
                    back.SelectionColor = back.ForeColor;
                }
            });
        }

        protected void SerialPortWrite(string text, bool isCmd)
        {
            try
            {
                // The buffer is cleared before the open check, so even a write that fails discards
                // the previous reply.
                strComRecv = "";
                if (!ComPort.IsOpen)
                {
                    Printf("未打开串口\r\n");
                    return;
                }
                if (isCmd)
                {
                    // With isCmd set, "AT" goes out as "AT\r\n", and the echo shown in the box
                    // includes the line end.
                    text = text + "\r\n";
                }
                ComPort.Write(text);
                Printf(text);
            }
            catch (Exception ex)
            {
                Printf(ex.ToString() + "\r\n");
            }
        }

        protected bool AtCmdIsOK(string cmpStr, int millisecond)
        {
            // Sleeps before each check, so a match costs at least 100 ms. The budget is spent in
            // 100 ms steps: 3000 allows 30 checks and 250 allows 3. A zero or negative budget
            // returns false without checking at all.
            while (millisecond > 0)
            {
                Thread.Sleep(100);
                millisecond = millisecond - 100;
                if (strComRecv.IndexOf(cmpStr) >= 0)
                {
                    // After a match it waits another 50 ms before returning, giving text that
                    // follows the token time to be appended.
                    Thread.Sleep(50);
                    return true;
                }
                else if (!ComPort.IsOpen)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 在工作线程上执行 action，界面线程处理消息直到它完成（仍是同步的）：窗体代码在界面线程上
        /// BeginInvoke 后又 EndInvoke 的，Mono 下会永远等待。由工作线程引发时（读取参数时设置未显示的控件）先回到界面线程
        /// </summary>
        protected void OffUiThread(Action action)
        {
            // Called from a worker thread, the method re-enters on the UI thread through Invoke,
            // which blocks that worker until the action's own worker has finished.
            if (InvokeRequired)
            {
                Invoke(new Action(() => OffUiThread(action)));
                return;
            }
            Thread worker = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // Exceptions are printed and swallowed, so the caller cannot tell that the
                    // action failed.
                    Printf("\r\n" + ex.Message);
                }
            });
            worker.Start();
            // Joining in 10 ms slices with DoEvents keeps the UI thread handling messages,
            // including the Invoke calls the worker makes through Printf and the UI helpers. A
            // plain Join would leave those calls, and the worker with them, waiting. Clicks and
            // other events can run re-entrantly during this wait.
            while (!worker.Join(10))
            {
                Application.DoEvents();
            }
        }
        #endregion

        #region 跨线程控件操作
        //窗体关闭后（句柄已销毁）仍在运行的任务：不再更新它的控件，取值直接读
        static void UI(Control control, Action action)
        {
            try
            {
                // Invoke runs the action synchronously on the control's thread. An
                // InvalidOperationException is swallowed only when the control has no handle; any
                // other exception propagates.
                if (control.InvokeRequired)
                {
                    control.Invoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (InvalidOperationException) when (!control.IsHandleCreated)
            {
            }
        }

        static T UI<T>(Control control, Func<T> func)
        {
            try
            {
                return control.InvokeRequired ? (T)control.Invoke(func) : func();
            }
            catch (InvalidOperationException) when (!control.IsHandleCreated)
            {
                // With no handle to marshal to, the read runs directly on the calling thread.
                return func();
            }
        }

        public void LoadTextBoxText(Control control, string text) { UI(control, () => control.Text = text); }
        public void AddTextBoxText(Control control, string text) { UI(control, () => ((TextBoxBase)control).AppendText(text)); }
        public int GetTextBoxTextLen(Control control) { return UI(control, () => control.Text.Length); }
        public void LoadComboBoxText(ComboBox control, string text) { UI(control, () => control.Text = text); }
        public string GetComboBoxText(Control control) { return UI(control, () => control.Text); }
        public int GetComboBoxSelectedIndex(ComboBox control) { return UI(control, () => control.SelectedIndex); }
        public bool GetCheckBoxChecked(CheckBox control) { return UI(control, () => control.Checked); }
        public void AddComboBoxItem(ComboBox control, object item) { UI(control, () => control.Items.Add(item)); }
        public void LoadComboBoxEnabled(Control control, bool state) { UI(control, () => control.Enabled = state); }
        public void LoadButtonEnabled(Control control, bool state) { UI(control, () => control.Enabled = state); }
        public void LoadTextBoxEnabled(Control control, bool state) { UI(control, () => control.Enabled = state); }
        public void LoadPanelVisiable(Control control, bool state) { UI(control, () => control.Visible = state); }
        public void LoadCheckBoxChecked(CheckBox control, bool state) { UI(control, () => control.Checked = state); }
        public void LoadButtonImage(ButtonBase control, Image image) { UI(control, () => control.Image = image); }
        public void LoadPictureBoxImage(PictureBox control, Image image) { UI(control, () => control.Image = image); }

        /// <summary>
        /// Setting SelectedIndex raises SelectedIndexChanged, so any attached linkage handlers run;
        /// an index past the items throws ArgumentOutOfRangeException through Invoke.
        /// </summary>
        public void LoadComboBoxSelectedIndex(ComboBox control, int index)
        {
            UI(control, () => control.SelectedIndex = index);
        }

        /// <summary>index 超出 0..maxIndex 的读数不载入</summary>
        public void LoadComboBoxSelectedIndex(ComboBox control, int index, int maxIndex)
        {
            // With maxIndex 2, indexes 0 to 2 are loaded, while -1 or 3 is skipped without notice.
            if (index >= 0 && index <= maxIndex)
            {
                LoadComboBoxSelectedIndex(control, index);
            }
        }

        /// <summary>Blocking…：在界面线程上执行完才返回（UI 的 Invoke 本就如此，同 Load…）</summary>
        public void BlockingLoadComboBoxSelectedIndex(ComboBox control, int index) { LoadComboBoxSelectedIndex(control, index); }
        public void BlockingLoadButtonText(Control control, string text) { LoadTextBoxText(control, text); }
        #endregion
    }
}
