/*
 * Drives the NB161 form against a simulated AT-command device. At writes a command straight onto
 * the form's serial port and waits for a new OK, which is how tests change the simulated device's
 * state between reads. Read clicks the read-all button and waits until the button is enabled
 * again, which marks the end of the read. The tests then check the fields the read filled and
 * which controls the device's answers enabled or disabled.
 */
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TALVEBEX.Tests
{
    public class NB161Tests
    {
        /// <summary>
        /// Has polls the receive box for up to 5 seconds.
        /// </summary>
        static bool Has(Rig rig, string text) { return Rig.WaitFor(() => rig.Text("textBox_comrev").Contains(text), 5000); }

        /// <summary>Sends a line to the device through the form's port and waits for its OK</summary>
        static void At(Rig rig, string command)
        {
            // Only the text after this length is searched for OK, so an OK from an earlier
            // exchange cannot end the wait early.
            int before = rig.Text("textBox_comrev").Length;
            // The command goes out on the form's own port from the UI thread, with a line ending
            // added.
            rig.Ui(() => rig.Get<SerialPort>("serialPort1").Write(command + "\r\n"));
            Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Substring(before).Contains("OK"), 3000));
        }

        static void Read(Rig rig)
        {
            rig.Click("button1");
            // The button is disabled while the read runs, so it becoming enabled again within 20
            // seconds marks the end of the read.
            Assert.True(Rig.WaitFor(() => rig.Ui(() => rig.Get<Button>("button1").Enabled), 20000), "read did not end");
        }

        static bool Enabled(Rig rig, string name) { return rig.Ui(() => rig.Get<Control>(name).Enabled); }

        [Fact]
        public void ReadAll_FillsTheFormAndFollowsTheDevice()
        {
            using (var rig = new Rig("NB161"))
            {
                rig.OpenPort();
                Read(rig);
                Assert.Contains("【获取当前参数成功】", rig.Text("textBox_comrev"));
                Assert.Equal("115200", rig.Text("comboBox_baud"));
                Assert.Equal("透传模式", rig.Text("workmode1"));
                Assert.Equal("test.example.com", rig.Text("targetip1"));
                Assert.Equal("NB161-REG", rig.Text("registdata1"));
                Assert.Equal("NB161-V1.0.3", rig.Text("Version"));
                Assert.Equal("mqtt.example.com", rig.Text("MqttIP1"));
                Assert.Equal("nb161/sub4", rig.Text("Subtxt4"));
                Assert.False(Enabled(rig, "Subtxt4"));
                Assert.Equal("NB161-0001", rig.Text("ClientID1"));
                Assert.Equal("010300000001840A", rig.Text("str1"));
                Assert.True(Enabled(rig, "str1"));

                // These three commands change the simulated device; the second read then shows the
                // new work mode and keepalive, disables the target address, and sets the polling
                // time with str1 disabled.
                At(rig, "AT+DTUMODE=2");
                At(rig, "AT+MQTTKEEP=120");
                At(rig, "AT+POLL=0,45");
                Read(rig);
                Assert.Equal("MQTT模式", rig.Text("workmode1"));
                Assert.False(Enabled(rig, "targetip1"));
                Assert.Equal("120", rig.Text("Mqttheart1"));
                Assert.Equal("45", rig.Text("PollingTime"));
                Assert.False(Enabled(rig, "str1"));
            }
        }

        [Fact]
        public void ReadAll_ABadLineNamesItsGroup()
        {
            using (var rig = new Rig("NB161"))
            {
                rig.OpenPort();
                // Both groups are set to answers the form cannot use; each one gets its own error
                // line and the success line is missing, while a group that still answers, the MQTT
                // address, is filled.
                At(rig, "AT+UARTCFG=none");
                At(rig, "AT+CLIENTID=none");
                Read(rig);
                string box = rig.Text("textBox_comrev");
                Assert.Contains("【 串口信息 读取错误】", box);
                Assert.Contains("【 Client ID 读取错误】", box);
                Assert.DoesNotContain("【获取当前参数成功】", box);
                Assert.Equal("mqtt.example.com", rig.Text("MqttIP1"));
            }
        }

        [Fact]
        public void ReadAll_AGroupTheDeviceLacksIsAnErrorAndTheCombosStillAct()
        {
            string model = Path.Combine(Path.GetTempPath(), "talvebex-nb161-nomqtt");
            string lines = File.ReadAllText(Rig.Stubs + "/models/NB161.txt");
            // The model file is copied without the text from the MQTT group's header up to the
            // poll group's header, so the simulator has no answer for that group; the path is
            // passed without its extension as the simulator mode.
            File.WriteAllText(model + ".txt", lines.Substring(0, lines.IndexOf("[AT+MQTTALL?]")) + lines.Substring(lines.IndexOf("[AT+POLLALL?]")));
            using (var rig = new Rig("NB161", "at " + model))
            {
                rig.OpenPort();
                Read(rig);
                Assert.Contains("【AT+MQTTALL 读取错误】", rig.Text("textBox_comrev"));
                Assert.DoesNotContain("【获取当前参数成功】", rig.Text("textBox_comrev"));
                // Switching the cloud combo away and back fires its change handler, which still
                // disables the account field after the failed group.
                rig.Ui(() => { rig.Get<ComboBox>("Dtucloud1").SelectedIndex = 1; rig.Get<ComboBox>("Dtucloud1").SelectedIndex = 0; });
                Assert.False(Enabled(rig, "DtuCloudaccount1"));
            }
        }

        [Fact]
        public void Restart_SendsCfun()
        {
            using (var rig = new Rig("NB161"))
            {
                rig.OpenPort();
                rig.Click("Restart");
                // The echoed restart command appears first, and then the line the device sends
                // back after it.
                Assert.True(Has(rig, "AT+CFUN=1,1"));
                Assert.True(Has(rig, "AT Ready"));
            }
        }

        [Fact]
        public void Port_PanelOpenCloseAndClosedPortRefused()
        {
            using (var rig = new Rig("NB161"))
            {
                rig.Click("button1");
                Assert.True(Has(rig, "未打开串口"));
                // The panel button shows the port panel, and opening the port hides it again.
                rig.Click("button_comselect");
                Assert.True(Rig.WaitFor(() => rig.Ui(() => rig.Get<Panel>("panel_comport").Visible), 3000));
                rig.OpenPort();
                Assert.False(Enabled(rig, "comboBox_comport"));
                Assert.False(rig.Ui(() => rig.Get<Panel>("panel_comport").Visible));
                rig.Click("OPenPort");
                Assert.True(Rig.WaitFor(() => !rig.Ui(() => rig.Get<SerialPort>("serialPort1").IsOpen) && Enabled(rig, "comboBox_comport"), 3000));
            }
        }

        [Fact]
        public void Fae_ShowsSupportAndClosingReturnsToChooser()
        {
            using (var rig = new Rig("NB161"))
            {
                // The support button shows a modal box and the click does not return until it is
                // closed, so the click runs on its own thread while this thread finds the box
                // among the open forms by its title.
                var click = new Thread(() => rig.Click("FAE"));
                click.Start();
                Form box = null;
                Assert.True(Rig.WaitFor(() => (box = rig.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "提示信息"))) != null, 5000));
                // Closing the box lets the click thread finish within 5 seconds; closing the form
                // then shows the chooser again.
                rig.Ui(() => box.Close());
                Assert.True(click.Join(5000));
                rig.Ui(() => rig.Form.Close());
                Assert.True(rig.Ui(() => rig.Chooser.Visible));
            }
        }
    }
}
