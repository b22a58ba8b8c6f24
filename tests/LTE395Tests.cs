/*
 * Checks the LTE395 form's Read_All across its four channels, with the device changed by AT
 * commands sent straight to serialPort1. Send does not clear the receive box. Instead it remembers
 * the box length and looks for OK only in text that arrived after its write. Read clicks Read_All
 * and waits up to 10 s through Shows for the text a test expects, either the success line or a
 * named error line.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    public class LTE395Tests
    {
        static bool Shows(Rig rig, string text) { return Rig.WaitFor(() => rig.Text("textBox_comrev").Contains(text), 10000); }
        static bool Checked(Rig rig, string box) { return rig.Ui(() => rig.Get<CheckBox>(box).Checked); }
        static int Index(Rig rig, string box) { return rig.Ui(() => rig.Get<ComboBox>(box).SelectedIndex); }

        static void Send(Rig rig, string command)
        {
            // The box length before the write marks where this command's reply can start.
            int before = rig.Text("textBox_comrev").Length;
            rig.Ui(() => rig.Get<SerialPort>("serialPort1").Write(command + "\r\n"));
            // Substring(before) skips every earlier OK, so a reply to a previous command cannot
            // satisfy this wait.
            Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Substring(before).Contains("OK"), 10000));
        }

        static void Read(Rig rig, string expect)
        {
            rig.Click("Read_All");
            Assert.True(Shows(rig, expect), rig.Text("textBox_comrev"));
        }

        [Fact]
        public void Read_FillsEveryGroupOfAllFourChannels()
        {
            using (var rig = new Rig("LTE395"))
            {
                rig.OpenPort();
                // The success line only appears once the whole read has finished, so the controls
                // can be checked right after it.
                Read(rig, "获取当前参数成功");
                Assert.Equal("TAS-LTE-395 V2.5.8", rig.Text("Version"));
                Assert.True(Checked(rig, "NetStatus") && Checked(rig, "EquipStatus") && Checked(rig, "MessageTransprant"));
                Assert.True(Checked(rig, "TCPModbus4") && !Checked(rig, "TCPModbus2") && Checked(rig, "ModbusEnable_bit"));
                Assert.Equal("115200", rig.Text("comboBox_baud"));
                Assert.Equal("8", rig.Text("comboBox_data_len"));
                Assert.Equal("10", rig.Text("PollingTime"));
                Assert.Equal("0A0300000001", rig.Text("str10"));
                Assert.True(Checked(rig, "CrcEn10") && Checked(rig, "crc1"));
                // Channel 2 starts at dtulinkmode2 index 1; the next test expects index 0 after a
                // TCP DSCADDR.
                Assert.Equal(1, Index(rig, "dtulinkmode2"));
                Assert.Equal("10.0.0.4", rig.Text("targetip4"));
                Assert.Equal("8001", rig.Text("targetport1"));
                Assert.Equal("5", rig.Text("AgreementFrequency3"));
                Assert.Equal(2, Index(rig, "registcontent3"));
                Assert.Equal("reg4", rig.Text("registdata4"));
                Assert.Equal("ping2", rig.Text("heart2"));
                Assert.True(Checked(rig, "heartformat3"));
                // The asserts sample values from all four channels rather than every field of
                // each.
                Assert.Equal("1027", rig.Text("DTUPackedLen4"));
                Assert.Equal(2, Index(rig, "Dtucloud3"));
                Assert.Equal("pass2", rig.Text("DtuCloudPassword2"));
            }
        }

        [Fact]
        public void Read_ShowsAValueChangedInTheDevice()
        {
            using (var rig = new Rig("LTE395"))
            {
                rig.OpenPort();
                // Channel 2 is set to TCP with a new host and port. The read should then show
                // index 0 in dtulinkmode2 along with both values.
                Send(rig, "AT+DSCADDR=2,\"TCP\",\"new.example.com\",9002");
                Read(rig, "获取当前参数成功");
                Assert.Equal(0, Index(rig, "dtulinkmode2"));
                Assert.Equal("new.example.com", rig.Text("targetip2"));
                Assert.Equal("9002", rig.Text("targetport2"));
            }
        }

        [Fact]
        public void Read_ChannelMissingOrOutOfRange_PrintsItsOwnErrorLine()
        {
            using (var rig = new Rig("LTE395"))
            {
                rig.OpenPort();
                // Two broken answers are set up: channel 3's server address and a cloud setting.
                // Each must print its own error line, channel 2 must print none, no overall
                // success line may appear, and channel 4 must still load.
                Send(rig, "AT+DSCADDR=3,none");
                Send(rig, "AT+DTUCLOUD=3,\"user2\",\"pass2\",2");
                Read(rig, "通道3 TCP/UDP 服务器 读取错误");
                // The leading newline and space check that the cloud error starts on a line of its
                // own.
                Assert.Contains("\n 云参数 读取错误", rig.Text("textBox_comrev"));
                Assert.DoesNotContain("通道2 TCP/UDP", rig.Text("textBox_comrev"));
                Assert.DoesNotContain("获取当前参数成功", rig.Text("textBox_comrev"));
                Assert.Equal("10.0.0.4", rig.Text("targetip4"));
            }
        }

        [Fact]
        public void Port_OpensAndCloses_ReadWithPortClosedSaysSo()
        {
            using (var rig = new Rig("LTE395"))
            {
                rig.Click("button_comselect");
                Assert.False(rig.Ui(() => rig.Get<Control>("panel_comport").Visible));
                rig.Click("button_comselect");
                // The image is kept by reference, so opening the port must put a different image
                // object on the button.
                var closedImage = rig.Ui(() => rig.Get<Button>("OPenPort").Image);
                rig.OpenPort();
                Assert.NotSame(closedImage, rig.Ui(() => rig.Get<Button>("OPenPort").Image));
                Assert.False(rig.Ui(() => rig.Get<ComboBox>("comboBox_comport").Enabled));
                rig.Click("OPenPort");
                Assert.False(rig.Ui(() => rig.Get<SerialPort>("serialPort1").IsOpen));
                // After the port is closed, Read_All must report the closed port.
                rig.Click("Read_All");
                Assert.True(Shows(rig, "未打开串口"));
            }
        }
    }
}
