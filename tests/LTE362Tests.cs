/*
 * Checks the LTE362 form's ReadAll against the device on its serial port. This covers changes made
 * by writing AT commands straight to serialPort1 and answers the form cannot use. ReadAndWait
 * clears the receive box, clicks ReadAll and waits up to 20 s for a given text. It returns the
 * result, so each assert can show the box contents. Checked and Index read check boxes and combo
 * indexes through rig.Ui.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    public class LTE362Tests
    {
        static bool ReadAndWait(Rig rig, string expect)
        {
            rig.Ui(() => rig.Get<TextBox>("textBox_comrev").Clear());
            rig.Click("ReadAll");
            return Rig.WaitFor(() => rig.Text("textBox_comrev").Contains(expect), 20000);
        }

        static bool Checked(Rig rig, string name) { return rig.Ui(() => rig.Get<CheckBox>(name).Checked); }
        static int Index(Rig rig, string name) { return rig.Ui(() => rig.Get<ComboBox>(name).SelectedIndex); }

        [Fact]
        public void Read_fills_every_group_and_shows_a_changed_value()
        {
            using (var rig = new Rig("LTE362"))
            {
                rig.OpenPort();
                // The MQTT address and port are typed before the read, and the test expects them
                // in MqttIP1_1 and MqttPort1_1 afterwards.
                rig.SetText("MqttIP1", "mqtt.example.com");
                rig.SetText("MqttPort1", "1883");
                Assert.True(ReadAndWait(rig, "获取当前参数成功"), rig.Text("textBox_comrev"));

                // The first read shows the device's starting values, which the test then changes
                // below.
                Assert.Equal(1, Index(rig, "PollMode"));
                Assert.Equal("60", rig.Text("PollingTime"));
                Assert.True(Checked(rig, "CrcEn2") && Checked(rig, "crc1") && !Checked(rig, "crc2"));
                Assert.Equal("010400000002710B", rig.Text("str2"));
                Assert.Equal(1, Index(rig, "HTTPMode1"));
                Assert.Equal(1, Index(rig, "HTTPReconnectMode2"));
                Assert.Equal("http://iot.example.com/upload", rig.Text("HTTPURL1"));
                Assert.Equal("Content-Type:application/json", rig.Text("HTTPHeadInformation1"));
                Assert.Equal("9600", rig.Text("SerialPort2BaudRate"));
                Assert.True(!Checked(rig, "GPS0") && Checked(rig, "GPS1") && Checked(rig, "GPS2"));
                Assert.Equal("10", rig.Text("GPS7"));
                Assert.Equal("120", rig.Text("GPS6"));
                Assert.Equal("mqtt.example.com", rig.Text("MqttIP1_1"));
                Assert.Equal("1883", rig.Text("MqttPort1_1"));
                Assert.Equal(1, Index(rig, "ALYServerMode1"));
                Assert.Equal(0, Index(rig, "ALYServerMode2"));

                rig.Ui(() => rig.Get<SerialPort>("serialPort1").Write("AT+HTTPURL=2,18,http://b.example/x\r\nAT+POLL=0,30,1\r\n"));
                // The sleep lets the OK replies land before ReadAndWait clears the box.
                System.Threading.Thread.Sleep(300);
                Assert.True(ReadAndWait(rig, "获取当前参数成功"), rig.Text("textBox_comrev"));
                Assert.Equal("http://b.example/x", rig.Text("HTTPURL2"));
                Assert.Equal("30", rig.Text("PollingTime"));
                Assert.True(Checked(rig, "PollStrFormat"));
            }
        }

        [Fact]
        public void Open_sets_the_answer_wait_from_the_baud_rate_and_closes_again()
        {
            using (var rig = new Rig("LTE362"))
            {
                // Baud index 0 is chosen before opening, and the form is then expected to set
                // waitTime to 20000.
                rig.Ui(() => rig.Get<ComboBox>("comboBox_combaud").SelectedIndex = 0);
                rig.OpenPort();
                Assert.Equal(20000, rig.Get<int>("waitTime"));
                rig.Click("OPenPort");
                Assert.False(rig.Ui(() => rig.Get<SerialPort>("serialPort1").IsOpen));
            }
        }

        [Fact]
        public void Read_with_the_port_closed_says_so()
        {
            using (var rig = new Rig("LTE362"))
            {
                // The port is never opened, so the read must fail and name the closed port.
                Assert.True(ReadAndWait(rig, "读取设备参数失败"), rig.Text("textBox_comrev"));
                Assert.Contains("未打开串口", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void A_missing_part_prints_its_error_line_and_the_rest_still_loads()
        {
            using (var rig = new Rig("LTE362"))
            {
                rig.OpenPort();
                // POLLSTR3 gets an unusable value, and channel 4's HTTPHEAD gets a declared length
                // of 20 with only three characters, so two groups answer wrong.
                rig.Ui(() => rig.Get<SerialPort>("serialPort1").Write("AT+POLLSTR3=x\r\nAT+HTTPHEAD=4,20,abc\r\n"));
                System.Threading.Thread.Sleep(300);
                // The wait is on the channel 4 error line. The poll string error must also appear,
                // the overall success line must not, and HTTPURL1 shows that the other groups
                // still load.
                Assert.True(ReadAndWait(rig, "读取 通道4 HTTPHEAD内容   错误"), rig.Text("textBox_comrev"));
                string shown = rig.Text("textBox_comrev");
                Assert.Contains("读取 自定义轮询字串3   错误", shown);
                Assert.DoesNotContain("获取当前参数成功", shown);
                Assert.Equal("http://iot.example.com/upload", rig.Text("HTTPURL1"));
            }
        }
    }
}
