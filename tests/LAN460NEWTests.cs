/*
 * Drives the LAN460NEW form against the device behind its serial port and checks what reaches its
 * controls and its receive box. Each test builds its own Rig in a using block and opens the port,
 * except the test about a closed port. Form buttons drive most steps, while Device writes AT
 * commands straight to serialPort1 to change the device outside the form. Waits poll the receive
 * box text instead of sleeping, and the helpers clear the box first so that a match can only come
 * from the step just taken.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    public class LAN460NEWTests
    {
        /// <summary>
        /// Returns true once textBox_comrev contains text, or false if ms passes first. The default
        /// is 15000; Device uses 3000 for the short AT replies.
        /// </summary>
        static bool Says(Rig rig, string text, int ms = 15000)
        {
            return Rig.WaitFor(() => rig.Text("textBox_comrev").Contains(text), ms);
        }

        static void Read(Rig rig)
        {
            // Clearing first matters because a success line left by an earlier Read would satisfy
            // the wait at once, before the controls are refilled.
            rig.Ui(() => rig.Get<RichTextBox>("textBox_comrev").Clear());
            rig.Click("Read");
            // The box text is the failure message, so a timeout shows what the device actually
            // answered.
            Assert.True(Says(rig, "获取当前参数成功"), rig.Text("textBox_comrev"));
        }

        /// <summary>Changes the device's state with an AT command sent over the form's port</summary>
        static void Device(Rig rig, string command)
        {
            // The clear and the write run in one Ui call, so the box is empty before any reply can
            // land. The command ends in CRLF like every AT line sent here.
            rig.Ui(() => { rig.Get<RichTextBox>("textBox_comrev").Clear(); rig.Get<SerialPort>("serialPort1").Write(command + "\r\n"); });
            Assert.True(Says(rig, "OK", 3000));
        }

        [Fact]
        public void ReadFillsTheControlsFromTheDevice()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                rig.OpenPort();
                Read(rig);
                // These values are expected as the device holds them at start, since nothing in
                // this test sets them.
                Assert.Equal("192.168.1.7", rig.Text("lIp"));
                Assert.Equal("114.114.114.114", rig.Text("dns"));
                Assert.Equal("D8-B0-4C-46-00-01", rig.Text("mac"));
                Assert.Equal("115200", rig.Text("baudRate"));
                Assert.Equal("HEART", rig.Text("heartData"));
                Assert.Equal("dtu.jalnonex.example", rig.Text("rClientTargetIp"));
                Assert.Equal("47.92.10.33", rig.Text("rClientAnalyseIp"));
                Assert.Equal("dtu2.jalnonex.example", rig.Text("rDoubleTarget2"));
                Assert.Equal("00012345", rig.Text("cloudId"));
                Assert.Equal("0103000A0002", rig.Text("str10"));
                Assert.True(rig.Ui(() => rig.Get<CheckBox>("crc10").Checked));
                Assert.Equal("/api/data?id=1", rig.Text("rHttpPath"));
                Assert.Equal("User-Agent:TALVEBEX", rig.Text("httpHead"));
                Assert.Equal("LAN460NEW_V1.33_D20210401", rig.Text("version"));
                Assert.Equal(1, rig.Ui(() => rig.Get<ComboBox>("pollEn").SelectedIndex));
                Assert.Equal(0, rig.Ui(() => rig.Get<ComboBox>("WorkMode").SelectedIndex));
            }
        }

        [Fact]
        public void ReadShowsAValueChangedOnTheDevice_TcpcfgWithoutDomain()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                rig.OpenPort();
                // A first Read fills the controls, so the second Read has to overwrite them with
                // the changed values.
                Read(rig);
                Device(rig, "AT+TCPCFG=9000,9001,2,10.0.0.5");
                Read(rig);
                Assert.Equal("9000", rig.Text("lClientPort"));
                Assert.Equal("10.0.0.5", rig.Text("rClientTargetIp"));
                Assert.Equal("", rig.Text("rClientAnalyseIp"));
                Assert.Equal(2, rig.Ui(() => rig.Get<ComboBox>("WorkMode").SelectedIndex));
            }
        }

        [Fact]
        public void RestartSendsCfunAndTheDeviceRestarts()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                rig.OpenPort();
                rig.Click("Restart");
                Assert.True(Says(rig, "AT Ready"), rig.Text("textBox_comrev"));
                Assert.Contains("AT+CFUN=1,1", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void FactoryResetRestoresTheFactoryValues()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                rig.OpenPort();
                // DSCTIME is raised to 99 and read back first, so the later 30 can only come from
                // the factory reset.
                Device(rig, "AT+DSCTIME=99");
                Read(rig);
                Assert.Equal("99", rig.Text("dsctime"));
                rig.Click("Reset_Fac");
                Assert.True(Says(rig, "恢复出厂设置成功"), rig.Text("textBox_comrev"));
                Read(rig);
                Assert.Equal("30", rig.Text("dsctime"));
            }
        }

        [Fact]
        public void BackClosesThePortAndShowsTheChooser()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                rig.OpenPort();
                rig.Click("chooseProduct");
                // Both visibilities are read in one Ui call, so the test sees the form hidden and
                // the chooser shown at the same moment.
                Assert.True(Rig.WaitFor(() => rig.Ui(() => rig.Chooser.Visible && !rig.Form.Visible), 5000));
                Assert.False(rig.Ui(() => rig.Get<SerialPort>("serialPort1").IsOpen));
            }
        }

        [Fact]
        public void PortButtonClosesAnOpenPortAndThePanelToggles()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                rig.OpenPort();
                // With the port open, the port combo is locked and the panel is hidden. com_select
                // shows the panel again, and OPenPort on an open port closes the port and unlocks
                // the combo.
                Assert.False(rig.Ui(() => rig.Get<ComboBox>("comboBox_comport").Enabled));
                Assert.False(rig.Ui(() => rig.Get<Control>("panel_comport").Visible));
                rig.Click("com_select");
                Assert.True(rig.Ui(() => rig.Get<Control>("panel_comport").Visible));
                rig.Click("OPenPort");
                Assert.True(Rig.WaitFor(() => rig.Ui(() => !rig.Get<SerialPort>("serialPort1").IsOpen), 5000));
                Assert.True(rig.Ui(() => rig.Get<ComboBox>("comboBox_comport").Enabled));
            }
        }

        [Fact]
        public void ReadAndFactoryResetWithThePortClosedSaySo()
        {
            using (var rig = new Rig("LAN460NEW"))
            {
                // The port is never opened, so both Read and Reset_Fac must report the closed
                // port.
                rig.Click("Read");
                Assert.True(Says(rig, "读取设备参数失败", 5000), rig.Text("textBox_comrev"));
                Assert.Contains("未打开串口", rig.Text("textBox_comrev"));
                rig.Ui(() => rig.Get<RichTextBox>("textBox_comrev").Clear());
                rig.Click("Reset_Fac");
                Assert.True(Says(rig, "未打开串口", 5000));
                // Waits for the form's isThreadAlive flag to drop, so the last check runs after
                // the reset job has ended.
                Assert.True(Rig.WaitFor(() => !rig.Get<bool>("isThreadAlive"), 3000));
                Assert.DoesNotContain("成功", rig.Text("textBox_comrev"));
            }
        }
    }
}
