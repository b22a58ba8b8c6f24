/*
 * Drives the LTE443 form against a simulated Modbus device on a pseudo-terminal and checks what
 * each button does to the form's controls and fields. Tests that talk to the device open the port
 * through Open, which waits until the form's worker is idle. Run clicks a button and then waits
 * for that same idle state, so each next step sees the finished job. Index and Items read or set
 * combo boxes on the UI thread through the rig. Write-then-read tests first scramble or clear the
 * controls after writing, so only the read-back can restore the expected values.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    /// <summary>LTE443: port panel, search, raw send, relays, clock, conditions, ten-group report, help</summary>
    public class LTE443FormTests
    {
        /// <summary>Opens the form and its port; the clock refresh is stopped unless asked for, so that it takes no click's turn</summary>
        static Rig Open(bool clock = false)
        {
            var rig = new Rig("LTE443");
            // Open fails its assertion if the form has not gone idle within the default wait.
            if (!clock) rig.Get<System.Timers.Timer>("RefreshTimer").Stop();
            rig.OpenPort("comboBox_comport", "open_com");
            Assert.True(Idle(rig));
            return rig;
        }

        /// <summary>
        /// Idle counts as no live worker thread and an empty queue of pending actions; it gives
        /// false after the wait, 20 seconds by default.
        /// </summary>
        static bool Idle(Rig rig, int ms = 20000)
        {
            return Rig.WaitFor(() => !rig.Get<bool>("isThreadAlive") && rig.Get<Queue<Action>>("myList").Count == 0, ms);
        }

        /// <summary>
        /// The assertion message names the button, so a hung job shows which click caused it.
        /// </summary>
        static void Run(Rig rig, string button)
        {
            rig.Click(button);
            Assert.True(Idle(rig), "busy after " + button);
        }

        /// <summary>
        /// The setter and the getter both run on the UI thread, and the setter fires the combo's
        /// change handlers as a user's pick would.
        /// </summary>
        static void Index(Rig rig, string combo, int index) { rig.Ui(() => rig.Get<ComboBox>(combo).SelectedIndex = index); }
        static int Index(Rig rig, string combo) { return rig.Ui(() => rig.Get<ComboBox>(combo).SelectedIndex); }
        /// <summary>
        /// Items gives the item texts in list order, so a test can compare a refilled list exactly.
        /// </summary>
        static string[] Items(Rig rig, string combo) { return rig.Ui(() => rig.Get<ComboBox>(combo).Items.Cast<object>().Select(o => o.ToString()).ToArray()); }

        [Fact]
        public void PortPanelTogglesAndThePortOpensAndCloses()
        {
            using (var rig = new Rig("LTE443"))
            {
                // Two clicks on the same button show and then hide the port panel.
                rig.Click("button20");
                Assert.True(rig.Ui(() => rig.Get<Panel>("panel_comport").Visible));
                rig.Click("button20");
                Assert.False(rig.Ui(() => rig.Get<Panel>("panel_comport").Visible));
                Assert.Equal("9600", rig.Text("comboBox_combaud"));
                rig.OpenPort("comboBox_comport", "open_com");
                // An open port locks the port combo, and the baud rate shown in the form is the
                // one applied to the port.
                Assert.False(rig.Ui(() => rig.Get<ComboBox>("comboBox_comport").Enabled));
                Assert.Equal(9600, rig.Ui(() => rig.Get<SerialPort>("serialPort1").BaudRate));
                // A second click on the open button closes the port; closing is polled for up to 3
                // seconds, after which the combo is unlocked again.
                rig.Click("open_com");
                Assert.True(Rig.WaitFor(() => !rig.Ui(() => rig.Get<SerialPort>("serialPort1").IsOpen), 3000));
                Assert.True(rig.Ui(() => rig.Get<ComboBox>("comboBox_comport").Enabled));
            }
        }

        [Fact]
        public void JobsWithThePortClosedSayNotOpen()
        {
            using (var rig = new Rig("LTE443"))
            {
                rig.Click("Button41");
                // This message is polled for, while the search's message is checked right away;
                // the box is cleared between the two, so the second check cannot match the first
                // message.
                Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Contains("未打开串口"), 3000));
                rig.SetText("textBox_comrev", "");
                rig.Click("BtnSearch");
                Assert.Contains("未打开串口", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void SearchListsOnlyTheAnsweringAddress()
        {
            using (var rig = Open())
            {
                rig.Click("BtnSearch");
                // The search ends when the button's caption returns to its idle text, which the
                // test waits up to 90 seconds for; after that only the one address the simulator
                // answers is left in the device list.
                Assert.True(Rig.WaitFor(() => rig.Text("BtnSearch") == "搜索", 90000), "search did not end");
                Assert.Equal(new[] { "17" }, Items(rig, "comboBox_dev"));
            }
        }

        [Fact]
        public void RawHexGetsItsCrcAndTheReplyShows()
        {
            using (var rig = Open())
            {
                rig.SetText("com_send", "11 03 12 00 00 02");
                rig.Click("send");
                // The echoed frame carries two more bytes than were typed, appended by the form,
                // and it shows as soon as the click returns; the reply arrives later with the
                // receive prefix.
                Assert.Contains("11 03 12 00 00 02 C3 E3", rig.Text("textBox_comrev"));
                Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Contains("->Rx:11 03 04 49 4F 2D 54 D0 D6"), 3000), rig.Text("textBox_comrev"));
            }
        }

        [Theory]
        [InlineData("11 03 1")]
        [InlineData("11 0G")]
        public void BadHexIsRefused(string text)
        {
            using (var rig = Open())
            {
                rig.SetText("com_send", text);
                rig.Click("send");
                Assert.Contains("请输入偶数位16进制字符！", rig.Text("textBox_comrev"));
                Assert.DoesNotContain("->Rx", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void RelayTogglesAndFollowsTheCoil()
        {
            using (var rig = Open())
            {
                // Run waits after each click, so do_status is read only once the job has finished;
                // its first four entries are the relay states in order.
                Run(rig, "button_do_2");
                Assert.Equal(new[] { 0, 1, 0, 0 }, rig.Get<int[]>("do_status").Take(4));
                // Toggling relay 2 twice brings its entry back to 0, and then only relay 4's entry
                // is set.
                Run(rig, "button_do_2");
                Run(rig, "button_do_4");
                Assert.Equal(new[] { 0, 0, 0, 1 }, rig.Get<int[]>("do_status").Take(4));
            }
        }

        [Fact]
        public void ClockShowsTheDeviceTime()
        {
            // The clock refresh stays running here, and the label is polled until it holds a full
            // date and time.
            using (var rig = Open(clock: true))
            {
                Assert.True(Rig.WaitFor(() => Regex.IsMatch(rig.Text("label_time"), @"^20\d\d-\d\d-\d\d \d\d:\d\d:\d\d$"), 5000), rig.Text("label_time"));
                Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), rig.Text("label_time"));
            }
        }

        [Fact]
        public void ConditionTypeRefillsInputsAndTheConditionIsWrittenAndReadBack()
        {
            using (var rig = Open())
            {
                // Choosing condition type 3 refills the input list with nine entries and puts it
                // back at its first entry.
                Index(rig, "comboBox_Conditional_3", 3);
                Assert.Equal(9, Items(rig, "comboBox_Conditional_3_input").Length);
                Assert.Equal(0, Index(rig, "comboBox_Conditional_3_input"));
                Index(rig, "comboBox_Conditional_3_input", 6);
                Index(rig, "comboBox_Conditional_3_output", 2);
                Index(rig, "comboBox_Conditional_3_act", 1);
                rig.SetText("textBox_Conditional_3_threshold", "70000");
                Index(rig, "comboBox_Conditional_11", 5);
                rig.SetText("textBox19", "9");
                Run(rig, "Conditional_set3");
                // After the write, type 5 is chosen (four inputs) and the other fields are
                // cleared, so the read has to restore the type, its input list and every value.
                Index(rig, "comboBox_Conditional_3", 5);
                Assert.Equal(4, Items(rig, "comboBox_Conditional_3_input").Length);
                Index(rig, "comboBox_Conditional_11", 0);
                rig.SetText("textBox_Conditional_3_threshold", "");
                rig.SetText("textBox19", "");
                Run(rig, "Button36");
                // The indexes are compared in the order type, input, output, act and combo 11,
                // matching what was set before the write.
                Assert.Equal(new[] { 3, 6, 2, 1, 5 }, new[] { "comboBox_Conditional_3", "comboBox_Conditional_3_input", "comboBox_Conditional_3_output", "comboBox_Conditional_3_act", "comboBox_Conditional_11" }.Select(c => Index(rig, c)));
                Assert.Equal("70000", rig.Text("textBox_Conditional_3_threshold"));
                Assert.Equal("9", rig.Text("textBox19"));
            }
        }

        [Fact]
        public void ReportGroupsRefillLengthsAndAreWrittenAndReadBack()
        {
            using (var rig = Open())
            {
                // Source 2 with count 1 gives l1 two length choices, source 0 with count 2 gives
                // l2 two others, and source 7 gives l3 a single fixed-length choice.
                Index(rig, "s1", 2);
                Index(rig, "n1", 1);
                Assert.Equal(new[] { "电压2,3上报", "仅电电压2上报" }, Items(rig, "l1"));
                Index(rig, "l1", 1);
                Index(rig, "s2", 0);
                Index(rig, "n2", 2);
                Assert.Equal(new[] { "开关量输出3,4上报", "开关量输出3上报" }, Items(rig, "l2"));
                Index(rig, "s3", 7);
                Assert.Equal(new[] { "GPS 信息定长" }, Items(rig, "l3"));
                Run(rig, "Button35");
                // Setting every source to 8 after the write leaves l1 with a single choice, so the
                // read must rebuild each length list before selecting in it.
                foreach (string s in new[] { "s1", "s2", "s3" }) Index(rig, s, 8);
                Assert.Equal(new[] { "关闭" }, Items(rig, "l1"));
                Run(rig, "Button13");
                // s4 is never set, yet it reads back as 8, the same index the other groups were
                // set to before the read.
                Assert.Equal(new[] { 2, 1, 1, 0, 2, 0, 7, 0, 8 }, new[] { "s1", "n1", "l1", "s2", "n2", "l2", "s3", "l3", "s4" }.Select(c => Index(rig, c)));
            }
        }

        [Fact]
        public void HelpPrintsTheStepsAndClearEmptiesTheBox()
        {
            using (var rig = new Rig("LTE443"))
            {
                // The help text needs no open port; it ends with a step numbered 17.
                rig.Click("cfg_flow");
                Assert.Contains("一般操作流程", rig.Text("textBox_comrev"));
                Assert.Contains("17) 点击“获取当前参数”", rig.Text("textBox_comrev"));
                rig.Click("button93");
                Assert.Equal("", rig.Text("textBox_comrev"));
            }
        }
    }
}
