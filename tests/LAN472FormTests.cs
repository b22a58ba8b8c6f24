/*
 * Checks the LAN472Form through its Read_All and Save_Config buttons against the device on the
 * serial port. ReadAll is the shared wait. A read counts as done only when the +POLL2: answer is
 * in the receive box and the form's isThreadAlive flag is false, so controls are inspected only
 * after the worker has stopped. Save_Config is checked through the AT lines it logs and then by a
 * fresh read. The port test checks the texts the form shows when the port is closed.
 */
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    public class LAN472FormTests
    {
        static string Box(Rig rig) { return rig.Text("textBox_comrev"); }

        /// <summary>Read_All and waits until its thread has ended</summary>
        static void ReadAll(Rig rig)
        {
            rig.Click("Read_All");
            // The text shows that the POLL2 answer arrived, and the flag shows that the worker has
            // ended. Waiting on both keeps the checks from starting while controls are still being
            // written. The limit is 10 s.
            Assert.True(Rig.WaitFor(() => Box(rig).Contains("+POLL2:") && !rig.Ui(() => rig.Get<bool>("isThreadAlive")), 10000), "read did not end");
            // An empty round trip through rig.Ui, made after both waits and before the caller
            // reads any control.
            rig.Ui(() => { });
        }

        [Fact]
        public void ReadAll_FromDataModeEntersAtModeAndFillsEveryGroup()
        {
            // This rig gets a second argument, and the box must then show the form's
            // entered-AT-mode text before the groups are checked.
            using (var rig = new Rig("LAN472Form", "at LAN472Form data"))
            {
                rig.OpenPort();
                ReadAll(rig);
                Assert.Contains("已经进入AT模式", Box(rig));
                Assert.Equal("192.168.1.7", rig.Text("LocalIp"));
                Assert.Equal("84:C2:E4:47:20:01", rig.Text("MAC"));
                Assert.Equal("900", rig.Text("PortTime"));
                Assert.Equal("LAN-472 V2.5.6", rig.Text("SoftVersion"));
                Assert.Equal("9600", rig.Text("BaudRate2"));
                Assert.Equal("EVEN", rig.Text("Parity2"));
                Assert.Equal("192.168.1.193", rig.Text("TargetIp1"));
                Assert.Equal("www.example.com", rig.Text("TargetIp2"));
                Assert.Equal("0.0.0.0", rig.Text("AnalyseIp2"));
                Assert.Equal("UDP Client", rig.Text("NetWorkMode2"));
                Assert.Equal("开启", rig.Text("TcpModbus2"));
                Assert.Equal("S1Regist", rig.Text("RegistInformation1"));
                Assert.Equal("两者都", rig.Text("RegistMode2"));
                Assert.Equal("FEFE", rig.Text("HeartInformation2"));
                Assert.Equal("120", rig.Text("HeartTime2"));
                Assert.Equal("开启", rig.Text("S1PollEn"));
                Assert.Equal("5", rig.Text("S2PollTime"));
                Assert.Equal("010300000001840A", rig.Text("S1PollStr1"));
                Assert.True(rig.Ui(() => rig.Get<CheckBox>("S1PollStrEn1").Checked));
                // An empty poll slot shows as an empty box, while a later slot of the same serial
                // port still reads.
                Assert.Equal("", rig.Text("S2PollStr1"));
                Assert.Equal("020300000002C438", rig.Text("S2PollStr2"));
                Assert.DoesNotContain("未读取到", Box(rig));
            }
        }

        [Fact]
        public void SaveConfig_WritesEveryCommandAndReadShowsTheSavedValues()
        {
            using (var rig = new Rig("LAN472Form"))
            {
                rig.OpenPort();
                ReadAll(rig);
                // A domain goes to one target and an IP to the other, so both forms of the TCPCFG
                // line are checked. The domain is sent quoted with mode 0, and the IP is sent
                // unquoted with mode 2.
                rig.SetText("TargetIp1", "iot.example.org");
                rig.SetText("TargetIp2", "10.0.0.5");
                rig.SetText("HeartTime1", "30");
                // Spaced hex is sent without spaces and in quotes, as slot 3 with enable 1: "01 03
                // 00 00" becomes AT+POLLSTR2=3,1,"01030000".
                rig.SetText("S2PollStr3", "01 03 00 00");
                rig.Ui(() => { rig.Get<CheckBox>("S2PollStrEn3").Checked = true; rig.Get<ComboBox>("Parity1").SelectedIndex = 2; });
                rig.Click("Save_Config");
                // Saving sends every command in turn, which is why the wait here is 30 s.
                Assert.True(Rig.WaitFor(() => Box(rig).Contains("参数保存成功"), 30000), Box(rig));
                Assert.Contains("AT+TCPCFG1=10123,10193,0,\"iot.example.org\"\r\n", Box(rig));
                Assert.Contains("AT+TCPCFG2=10124,8080,2,10.0.0.5\r\n", Box(rig));
                Assert.Contains("AT+POLLSTR2=3,1,\"01030000\"\r\n", Box(rig));
                Assert.DoesNotContain("错误", Box(rig));

                rig.Ui(() => rig.Get<TextBox>("textBox_comrev").Clear());
                // Filling the edited boxes with x makes sure the values below come from the new
                // read and not from what was typed.
                foreach (var name in new[] { "TargetIp1", "TargetIp2", "HeartTime1", "S2PollStr3" }) rig.SetText(name, "x");
                ReadAll(rig);
                Assert.Equal("iot.example.org", rig.Text("TargetIp1"));
                Assert.Equal("0.0.0.0", rig.Text("AnalyseIp1"));
                Assert.Equal("10.0.0.5", rig.Text("TargetIp2"));
                Assert.Equal("30", rig.Text("HeartTime1"));
                Assert.Equal("01030000", rig.Text("S2PollStr3"));
                Assert.True(rig.Ui(() => rig.Get<CheckBox>("S2PollStrEn3").Checked));
                // Parity1 was saved as index 2 and is expected back as the text EVEN.
                Assert.Equal("EVEN", rig.Text("Parity1"));
            }
        }

        [Fact]
        public void Port_TogglesAndJobsSayPortClosed()
        {
            using (var rig = new Rig("LAN472Form"))
            {
                rig.Click("button_comselect");
                // The panel starts visible. The first click hides it, and the second shows it
                // again before the port is opened.
                Assert.False(rig.Ui(() => rig.Get<Control>("panel_comport").Visible));
                rig.Click("button_comselect");
                rig.OpenPort();
                rig.Click("OPenPort");
                Assert.False(rig.Ui(() => rig.Get<System.IO.Ports.SerialPort>("serialPort1").IsOpen));
                rig.Click("Read_All");
                Assert.True(Rig.WaitFor(() => Box(rig).Contains("未打开串口"), 3000));
                rig.Click("Save_Config");
                // With the port closed, Save_Config cannot enter configuration mode and must not
                // report a save.
                Assert.True(Rig.WaitFor(() => Box(rig).Contains("未能进入配置模式"), 5000));
                Assert.DoesNotContain("参数保存成功", Box(rig));
            }
        }

        [Fact]
        public void ReadAll_ReportsAGroupTheDeviceAnswersWrong()
        {
            using (var rig = new Rig("LAN472Form"))
            {
                rig.OpenPort();
                // A bad KEEPALIVE2 value is written straight to the device, so only serial port
                // 2's heartbeat group answers wrong.
                rig.Ui(() => rig.Get<System.IO.Ports.SerialPort>("serialPort1").Write("AT+KEEPALIVE2=x\r\n"));
                Assert.True(Rig.WaitFor(() => Box(rig).Contains("OK"), 3000));
                ReadAll(rig);
                // The failed group is named in the box and its field shows -1, while serial port
                // 1's heartbeat still loads.
                Assert.Contains("【未读取到 串口2 心跳 参数】", Box(rig));
                Assert.Equal("-1", rig.Text("HeartInformation2"));
                Assert.Equal("S1Heart", rig.Text("HeartInformation1"));
            }
        }
    }
}
