/*
 * Tests the WifiF1 form's serial terminal and its saved values. Each test takes a fresh rig; the
 * check boxes set the send format, line ending, hex display and CRC before anything is sent. Sent
 * lines echo with a transmit prefix and replies with a receive prefix, and bytes written on the
 * device's end show how received data piles up in the form's hex buffer.
 */
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    public class WifiF1Tests
    {
        [Fact]
        public void TerminalSendsTextAndHexAndShowsTheAnswer()
        {
            using (var rig = new Rig("WifiF1"))
            {
                rig.OpenPort();
                // The text command is sent with a line ending added.
                rig.Ui(() => { rig.Get<CheckBox>("checkBox_newline").Checked = true; rig.Get<CheckBox>("DataSource").Checked = true; });
                rig.SetText("textBox_comsend", "AT+VER?");
                rig.Click("button_send");
                Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Contains("+VER:DTU-WIFI-260"), 3000), rig.Text("textBox_comrev"));

                // With hex send and hex display both on, the typed bytes go out as they are and
                // the reply shows as spaced hex.
                rig.Ui(() => { rig.Get<CheckBox>("SendDataFormatIsHex").Checked = true; rig.Get<CheckBox>("HEXDisplay").Checked = true; });
                rig.SetText("textBox_comsend", "41 54 0D 0A");   // AT\r\n
                rig.Click("button_send");
                Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Contains("->Rx:0D 0A 4F 4B 0D 0A"), 3000), rig.Text("textBox_comrev"));
                foreach (var chunk in new[] { new byte[] { 1, 2, 3 }, new byte[] { 4, 5 }, new byte[] { 6 } })
                {
                    rig.DeviceSends(chunk);
                    System.Threading.Thread.Sleep(600);   // each its own DataReceived
                }
                // The buffer starts with the OK reply's bytes, followed by the three chunks in the
                // order they arrived, so separate receive events append to it.
                Assert.Equal(new byte[] { 0x0D, 0x0A, 0x4F, 0x4B, 0x0D, 0x0A, 1, 2, 3, 4, 5, 6 }, rig.Get<byte[]>("strComRecvHex").Take(12));
            }
        }

        [Fact]
        public void HexSendRefusesOddOrNonHexAndAppendsCrc()
        {
            using (var rig = new Rig("WifiF1"))
            {
                rig.OpenPort();
                rig.Ui(() => { rig.Get<CheckBox>("SendDataFormatIsHex").Checked = true; rig.Get<CheckBox>("CRC16Enable").Checked = true; rig.Get<CheckBox>("DataSource").Checked = true; });
                // Each bad input adds one refusal; splitting on the message gives one more piece
                // than there are matches, so the count is 2.
                foreach (string bad in new[] { "123", "GG" })
                {
                    rig.SetText("textBox_comsend", bad);
                    rig.Click("button_send");
                }
                Assert.Equal(2, rig.Text("textBox_comrev").Split(new[] { "请输入偶数位16进制字符！" }, System.StringSplitOptions.None).Length - 1);
                rig.SetText("textBox_comsend", "110300000001");
                rig.Click("button_send");
                // Hex typed without spaces is sent with two bytes added to the end and echoed in
                // spaced form.
                Assert.Contains("<-Tx:11 03 00 00 00 01 86 9A", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void SendWithPortClosedSaysSo()
        {
            using (var rig = new Rig("WifiF1"))
            {
                rig.Click("button_send");
                Assert.Contains("未打开串口", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void ValuesSurviveBackAndRestartAndBackShowsChooser()
        {
            using (var rig = new Rig("WifiF1"))
            {
                rig.SetText("WIFISSID", "SavedNet");
                // This button hides the form and shows the chooser again.
                rig.Click("button1");
                Assert.True(Rig.WaitFor(() => rig.Ui(() => rig.Chooser.Visible && !rig.Form.Visible), 3000));
            }
            // The settings class is found by name and reloaded, so the next rig reads the stored
            // values as a new start would.
            var settings = System.Type.GetType("TALVEBEX.Properties.Settings, TALVEBEX");
            ((System.Configuration.ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null)).Reload();   // as a restart reads them
            using (var rig = new Rig("WifiF1"))
            {
                Assert.Equal("SavedNet", rig.Text("WIFISSID"));
                // The field is emptied before the form is closed.
                rig.SetText("WIFISSID", "");
                rig.Ui(() => rig.Form.Close());
            }
        }
    }
}
