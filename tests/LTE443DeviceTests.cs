/*
 * Exercises the LTE443 form's Modbus read and write buttons against the device on the serial port,
 * along with its frame builders and CRC check. Open stops the clock timer and opens the port. Run
 * then clicks buttons one at a time, each only after Idle finds the worker flag down, the myList
 * queue empty and MainThread not running. Most tests type values, run the write buttons, blank the
 * controls, run the read buttons and compare. Others change registers directly with Device and
 * read them back with DeviceHolds, which both build raw frames for slave 17 with MyConvert.Crc16.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MyConvertSpace;
using Xunit;

namespace TALVEBEX.Tests
{
    /// <summary>LTE443 read groups and write groups against the Modbus stand-in; frame builders and CRC</summary>
    public class LTE443DeviceTests
    {
        static Rig Open()
        {
            var rig = new Rig("LTE443");
            rig.Get<System.Timers.Timer>("RefreshTimer").Stop();//时钟读取不与各组交错（时钟另测）；端口打开前停，免得已在进行的一次仍排入读取
            rig.OpenPort("comboBox_comport", "open_com");
            return rig;
        }

        static bool Idle(Rig rig)
        {
            // All three conditions must hold: the worker flag is down, no actions are queued, and
            // MainThread is not alive. A null MainThread counts as not running. The limit is 20 s.
            return Rig.WaitFor(() => !rig.Get<bool>("isThreadAlive") && rig.Get<Queue<Action>>("myList").Count == 0
                && !(rig.Get<System.Threading.Thread>("MainThread")?.IsAlive ?? false), 20000);
        }

        /// <summary>Clicks each button in turn, as a user waits for each to finish</summary>
        static void Run(Rig rig, params string[] buttons)
        {
            foreach (string button in buttons)
            {
                // Each click waits for the previous button's job to finish, and the last job is
                // waited out before the caller looks at any control.
                Assert.True(Idle(rig), "busy before " + button);
                rig.Click(button);
            }
            Assert.True(Idle(rig), "busy after " + buttons[buttons.Length - 1]);
        }

        /// <summary>
        /// Two overloads: with an index this one sets SelectedIndex, and without one the next reads
        /// it.
        /// </summary>
        static void Index(Rig rig, string combo, int index) { rig.Ui(() => rig.Get<ComboBox>(combo).SelectedIndex = index); }
        static int Index(Rig rig, string combo) { return rig.Ui(() => rig.Get<ComboBox>(combo).SelectedIndex); }

        /// <summary>Sets registers on the device (function 16) through the form's port</summary>
        static void Device(Rig rig, int register, params int[] words)
        {
            // Builds a function 16 frame for slave 17: register high and low byte, then the
            // register count with its high byte fixed at 0, then the byte count. For register
            // 0x2200 and one word 1 this gives 17, 16, 0x22, 0x00, 0, 1, 2, followed by the data
            // bytes 0, 1.
            var frame = new List<byte> { 17, 16, (byte)(register >> 8), (byte)register, 0, (byte)words.Length, (byte)(words.Length * 2) };
            foreach (int w in words) { frame.Add((byte)(w >> 8)); frame.Add((byte)w); }
            int crc = MyConvert.Crc16(frame.ToArray(), frame.Count);
            // The CRC goes out low byte first, as Modbus RTU sends it.
            frame.Add((byte)crc); frame.Add((byte)(crc >> 8));
            rig.Ui(() => rig.Get<SerialPort>("serialPort1").Write(frame.ToArray(), 0, frame.Count));
            // The sleep gives the device time to answer before the next step writes to the port.
            System.Threading.Thread.Sleep(300);
        }

        /// <summary>
        /// Copies n bytes from start, so a frame's head can be compared without its CRC.
        /// </summary>
        static byte[] Part(byte[] a, int start, int n) { byte[] p = new byte[n]; Array.Copy(a, start, p, 0, n); return p; }

        /// <summary>The device's registers (function 3), read through the form's port</summary>
        static int[] DeviceHolds(Rig rig, int register, int count)
        {
            // Builds a function 3 request for count registers. The last two bytes start at zero
            // and are filled with the CRC of the first six, low byte first.
            byte[] ask = { 17, 3, (byte)(register >> 8), (byte)register, 0, (byte)count, 0, 0 };
            int crc = MyConvert.Crc16(ask, 6);
            ask[6] = (byte)crc; ask[7] = (byte)(crc >> 8);
            Assert.True(Rig.WaitFor(() => rig.Get<int>("ReceiveLen") == 0, 3000));//上一帧应答已显示
            rig.Ui(() => rig.Get<SerialPort>("serialPort1").Write(ask, 0, 8));
            System.Threading.Thread.Sleep(300);
            // The reply is read from the form's response field after the sleep.
            byte[] reply = rig.Get<byte[]>("response");
            // Byte 2 of the reply must be the byte count for this request, two per register asked
            // for.
            Assert.Equal(count * 2, reply[2]);
            // Each register is read big-endian from byte 3 on. For the reply 11 03 06 49 4F 2D 32
            // 00 00 this yields 0x494F, 0x2D32, 0.
            return Enumerable.Range(0, count).Select(i => reply[3 + 2 * i] << 8 | reply[4 + 2 * i]).ToArray();
        }

        static void Clear(Rig rig, params string[] boxes) { foreach (string b in boxes) rig.SetText(b, ""); }

        [Fact]
        public void CloudSocketAndApnGoToTheDeviceAndComeBack()
        {
            using (var rig = Open())
            {
                // Choices go to index 1 and the texts are non-empty, so the reread cannot match
                // the blanks and index 0 set before it.
                Index(rig, "comboBox_cloud", 1); rig.SetText("CloudID", "cloud-7"); rig.SetText("CloudPassword", "pw123");
                Index(rig, "comboBox53", 1); rig.SetText("dtu_ip", "iot.example.com"); rig.SetText("dtu_port", "5021");
                rig.SetText("dtu_apn_name", "cmnet"); rig.SetText("dtu_apn_user", "card"); rig.SetText("dtu_apn_pwd", "secret1");
                // The write buttons run first, in the order shown, before the same controls are
                // reset.
                Run(rig, "Button63", "Button62", "Button61", "button2", "Button58", "Button57", "Button41", "Button42", "Button43");
                Index(rig, "comboBox_cloud", 0); Index(rig, "comboBox53", 0);
                Clear(rig, "CloudID", "CloudPassword", "dtu_ip", "dtu_port", "dtu_apn_name", "dtu_apn_user", "dtu_apn_pwd");
                // Three read buttons refill the cloud, socket and APN fields checked below.
                Run(rig, "Button64", "Button33", "ReadAPN");
                Assert.Equal(1, Index(rig, "comboBox_cloud"));
                Assert.Equal("cloud-7", rig.Text("CloudID"));
                Assert.Equal("pw123", rig.Text("CloudPassword"));
                Assert.Equal(1, Index(rig, "comboBox53"));
                Assert.Equal("iot.example.com", rig.Text("dtu_ip"));
                Assert.Equal("5021", rig.Text("dtu_port"));
                Assert.Equal("cmnet", rig.Text("dtu_apn_name"));
                Assert.Equal("card", rig.Text("dtu_apn_user"));
                Assert.Equal("secret1", rig.Text("dtu_apn_pwd"));
                // The log shows received frames in hex. 11 10 is slave 17 with function 16, so at
                // least one write reply was logged.
                Assert.Contains("->Rx:11 10 ", rig.Text("textBox_comrev"));
            }
        }

        [Fact]
        public void KeepAliveHeartbeatAndRegistrationComeBack_HexAndText()
        {
            using (var rig = Open())
            {
                rig.SetText("RelinkTimeBox", "30"); rig.SetText("RelinkOutTimeBox", "300"); rig.SetText("ReceiveOutTimeBox", "600");
                rig.SetText("ResetTimeBox", "24"); rig.SetText("HeartTime", "120");
                // With checkBox2 on and checkBox1 off, the heartbeat A100FF is expected back with
                // a length label of 3, one per hex byte pair. REG-01 gets a label of 6, one per
                // character.
                rig.Ui(() => { rig.Get<CheckBox>("checkBox2").Checked = true; rig.Get<CheckBox>("checkBox1").Checked = false; });
                rig.SetText("HeartData", "A100FF"); rig.SetText("dtu_reg", "REG-01");
                Index(rig, "comboBox_reg", 1);
                Run(rig, "Button37", "Button39", "Button40", "button102", "Button56", "Button54", "Button59", "Button60");
                Clear(rig, "RelinkTimeBox", "RelinkOutTimeBox", "ReceiveOutTimeBox", "ResetTimeBox", "HeartTime", "HeartData", "dtu_reg");
                Index(rig, "comboBox_reg", 0);
                // A single read button refills every keep-alive, heartbeat and registration field
                // checked below.
                Run(rig, "Button24");
                Assert.Equal("30", rig.Text("RelinkTimeBox"));
                Assert.Equal("300", rig.Text("RelinkOutTimeBox"));
                Assert.Equal("600", rig.Text("ReceiveOutTimeBox"));
                Assert.Equal("24", rig.Text("ResetTimeBox"));
                Assert.Equal("120", rig.Text("HeartTime"));
                Assert.Equal("A100FF", rig.Text("HeartData"));
                Assert.Equal("心跳包长度为3", rig.Text("HeartDataLenLabel"));
                Assert.Equal("REG-01", rig.Text("dtu_reg"));
                Assert.Equal("注册包长度为6", rig.Text("RegisterDataLenLabel"));
                Assert.Equal(1, Index(rig, "comboBox_reg"));
            }
        }

        [Fact]
        public void ReportEnablesLabelAndTimedReportComeBack()
        {
            string[] combos = { "SwitchOutputReportEnable", "SwitchInputReportEnable", "TemperatureReportEnable", "TemperatureReportMode",
                "VoltageReportEnable", "VoltageReportMode", "CurrentReportEnable", "CurrentReportMode" };
            using (var rig = Open())
            {
                // All eight combos go to index 1 before writing and to 0 before reading, so each
                // must come back as 1 from the device.
                foreach (string c in combos) Index(rig, c, 1);
                rig.SetText("UserLableText", "pump-3"); rig.SetText("ReportTimeBox", "60"); rig.SetText("ReportTypeBox", "2");
                // Eleven write buttons run before the two read buttons bring the values back.
                Run(rig, "Button14", "Button12", "Button18", "Button17", "Button16", "Button15", "Button22", "Button21",
                    "SetEquipmentLable", "SetReportTimebutton", "button103");
                foreach (string c in combos) Index(rig, c, 0);
                Clear(rig, "UserLableText", "ReportTimeBox", "ReportTypeBox");
                Run(rig, "Button19", "Button13");
                foreach (string c in combos) Assert.Equal(1, Index(rig, c));
                Assert.Equal("pump-3", rig.Text("UserLableText"));
                Assert.Equal("60", rig.Text("ReportTimeBox"));
                Assert.Equal("2", rig.Text("ReportTypeBox"));
            }
        }

        [Fact]
        public void LoRaComesBack()
        {
            using (var rig = Open())
            {
                rig.SetText("LoRaPower", "20"); rig.SetText("LoRaTxFrequency", "433125"); rig.SetText("LoRaRxFrequency", "470500");
                Index(rig, "LoRaEncryptEnable", 1); rig.SetText("LoRaEncryptKey", "K3y"); rig.SetText("LoRaAddress", "258");
                // The three combos take different indexes, 1, 2 and 4, so a read that swapped
                // fields would show up in the last assert.
                Index(rig, "LoRaWorkMode", 2); rig.SetText("LoRaWeakUp", "2000"); Index(rig, "LoRaAirSpeed", 4);
                rig.SetText("LoRaCounterpartsAddress", "7"); rig.SetText("LoRaCounterpartsFrequency", "868100");
                Run(rig, "Button79", "Button78", "Button77", "Button76", "Button75", "Button73", "Button74", "Button80", "Button81", "Button83", "Button82");
                string[] boxes = { "LoRaPower", "LoRaTxFrequency", "LoRaRxFrequency", "LoRaEncryptKey", "LoRaAddress", "LoRaWeakUp", "LoRaCounterpartsAddress", "LoRaCounterpartsFrequency" };
                Clear(rig, boxes);
                Index(rig, "LoRaEncryptEnable", 0); Index(rig, "LoRaWorkMode", 0); Index(rig, "LoRaAirSpeed", 0);
                Run(rig, "Button72");
                // Array.ConvertAll reads each box through rig.Text in the same order as the
                // expected values.
                Assert.Equal(new[] { "20", "433125", "470500", "K3y", "258", "2000", "7", "868100" }, Array.ConvertAll(boxes, rig.Text));
                Assert.Equal(new[] { 1, 2, 4 }, new[] { Index(rig, "LoRaEncryptEnable"), Index(rig, "LoRaWorkMode"), Index(rig, "LoRaAirSpeed") });
            }
        }

        [Fact]
        public void MqttComesBack()
        {
            using (var rig = Open())
            {
                Index(rig, "MQTTEnable", 1); Index(rig, "comboBox41", 1);
                string[] boxes = { "Push", "Subscribe", "ClientIDText", "MQTTPassword", "MQTTID", "MQTTPort", "MqttAddress" };
                string[] values = { "dev/up", "dev/down/#", "client-9", "mqttpass", "user1", "1883", "broker.example.com" };
                // Boxes and values pair up by position.
                for (int i = 0; i < boxes.Length; i++) rig.SetText(boxes[i], values[i]);
                Run(rig, "Button52", "Button53", "Button48", "Button49", "Button50", "Button44", "Button45", "Button46", "Button51");
                Clear(rig, boxes);
                Index(rig, "MQTTEnable", 0); Index(rig, "comboBox41", 0);
                Run(rig, "ReadMqtt");
                Assert.Equal(values, Array.ConvertAll(boxes, rig.Text));
                Assert.Equal(1, Index(rig, "MQTTEnable"));
                Assert.Equal(1, Index(rig, "comboBox41"));
            }
        }

        [Fact]
        public void NetworkInfoAndWifiShowWhatTheDeviceHolds()
        {
            using (var rig = Open())
            {
                // Register numbers come from the form's own fields. The IMEI gets eight words of
                // two ASCII characters each, high byte first, and the zero low byte of the last
                // word ends the 15 characters.
                Device(rig, rig.Get<int>("IMEI_NUMBER"), 0x3836, 0x3132, 0x3334, 0x3536, 0x3738, 0x3930, 0x3132, 0x3300);
                // CSQ 23 comes first, then two words that the form is expected to show in hex as
                // LAC and CI.
                Device(rig, rig.Get<int>("CSQ_NUMBER"), 23, 0x1A2B, 0x3C4D);
                // Each word pair makes one 32-bit value, and the form is expected to show it
                // divided by 1,000,000. 0x06CA2F6E is 113913710, giving 113.913710, and 0x02280C9B
                // is 36179099, giving 36.179099.
                Device(rig, rig.Get<int>("GPS_INFORMATION"), 0x06CA, 0x2F6E, 0x0228, 0x0C9B);
                Device(rig, rig.Get<int>("GPSENABLE"), 1);
                // This register is written by number rather than through a form field.
                Device(rig, 0x2200, 1);
                Device(rig, rig.Get<int>("WIFI_MAC"), 0xD8B0, 0x4C46, 0x0001);
                Device(rig, rig.Get<int>("WIFI_SSID"), 0x6C61, 0x6200);
                Device(rig, rig.Get<int>("WIFI_NET_MODE"), 0, 8080, 1, 0xC0A8, 0x0107);
                Device(rig, rig.Get<int>("WIFI_NET_IP"), 0x3130, 0x2E30, 0x2E30, 0x2E35);
                // Two read buttons bring back everything written above.
                Run(rig, "Button25", "button101");
                Assert.Equal("861234567890123", rig.Text("IMEIBox"));
                Assert.Equal("23", rig.Text("CSQBox"));
                Assert.Equal("LAC:1A2B,CI:3C4D", rig.Text("BaseStationBox"));
                Assert.Equal("113.913710,36.179099", rig.Text("GPSInfoBox"));
                Assert.Equal(1, Index(rig, "comboBox39"));
                Assert.Equal(1, Index(rig, "comboBox50"));
                Assert.Equal("D8:B0:4C:46:00:01", rig.Text("WifiMacBox"));
                Assert.Equal("lab", rig.Text("WifiSsidBox"));
                Assert.Equal("10.0.0.5", rig.Text("WifiNetIPBox"));
                Assert.Equal("8080", rig.Text("WifiNetPortBox"));
                Assert.Equal(1, Index(rig, "CboWifiDHCP"));
                Assert.Equal("192.168.1.7", rig.Text("WifiIPBox"));
            }
        }

        [Fact]
        public void WriteOnlyGroupsChangeTheDevice()
        {
            using (var rig = Open())
            {
                rig.SetText("textBox_devname2", "IO-2"); rig.SetText("textBox109", "15");
                Index(rig, "comboBox52", 1); rig.SetText("textBox123", "500"); Index(rig, "comboBox51", 1);
                Run(rig, "Button71", "Button85", "button96", "button94");
                // The name is stored two characters per register, high byte first, followed by a
                // zero register, so IO-2 gives 0x494F, 0x2D32, 0.
                Assert.Equal(new[] { 0x494F, 0x2D32, 0 }, DeviceHolds(rig, 0x1200, 3));
                Assert.Equal(new[] { 15 }, DeviceHolds(rig, rig.Get<int>("PollTimeNumber"), 1));
                Assert.Equal(new[] { 1 }, DeviceHolds(rig, rig.Get<int>("TransMode"), 1));
                // Three registers starting at reomteDoControlDelay are expected to hold 0, then
                // 500, then 1.
                Assert.Equal(new[] { 0, 500, 1 }, DeviceHolds(rig, rig.Get<int>("reomteDoControlDelay"), 3));
            }
        }

        [Fact]
        public void GpsReportAndPollString6GoToTheDevice_ALongerStringIsRefused()
        {
            using (var rig = Open())
            {
                rig.SetText("textBox111", new string('1', 42));   // 20 registers hold 40 characters
                Run(rig, "Button86");
                // The refusal shows as an error line in the log, and the log must not mention
                // CommandArrangeFunction2.
                Assert.Contains("设置 轮询字串1 输入内容错误", rig.Text("textBox_comrev"));
                Assert.DoesNotContain("CommandArrangeFunction2", rig.Text("textBox_comrev"));

                Index(rig, "comboBox39", 1); rig.SetText("textBox116", "010300000002");
                // Button84 writes the GPS enable from comboBox39 and Button92 the poll string.
                // Resetting the combo and reading with Button25 shows that the enable came back.
                Run(rig, "Button84", "Button92");
                Index(rig, "comboBox39", 0);
                Run(rig, "Button25");
                Assert.Equal(1, Index(rig, "comboBox39"));
                // Twelve characters fill six registers, two characters each, followed by a zero
                // register.
                Assert.Equal(new[] { 0x3031, 0x3033, 0x3030, 0x3030, 0x3030, 0x3032, 0 }, DeviceHolds(rig, rig.Get<int>("PollString6"), 7));
                Index(rig, "comboBox39", 0);
                Run(rig, "Button84");
                // Writing index 0 again sets the GPSENABLE register back to 0.
                Assert.Equal(new[] { 0 }, DeviceHolds(rig, rig.Get<int>("GPSENABLE"), 1));
            }
        }

        [Fact]
        public void AValueOutsideTheChoicesIsAnErrorLineAndTheGroupGoesOn()
        {
            using (var rig = Open())
            {
                // 99 is outside the choices of the cloud mode combo.
                Device(rig, rig.Get<int>("DTU_CLOUD_MODE"), 99);
                // CloudID is set to x, so an empty box shows that the rest of the group was still
                // read after the mode error.
                rig.SetText("CloudID", "x");
                Run(rig, "Button64");
                Assert.Contains("云模式  读取错误", rig.Text("textBox_comrev"));
                Assert.Equal("", rig.Text("CloudID"));
            }
        }

        [Fact]
        public void ReadAndWriteWithThePortClosedSayNotOpen()
        {
            using (var rig = new Rig("LTE443"))
            {
                // The rig never opens its port. Button72 reads LoRa and Button79 writes its power,
                // and neither may log a transmitted frame.
                Run(rig, "Button72", "Button79");
                string text = rig.Text("textBox_comrev");
                Assert.Contains("未打开串口", text);
                Assert.Contains("读取 LoRa功率 错误", text);
                Assert.DoesNotContain("<-Tx", text);
            }
        }

        static object Call(Rig rig, string method, params object[] args)
        {
            // Finds a private instance or static method of LTE443 by name and invokes it on
            // rig.Form through rig.Ui.
            return rig.Ui(() => typeof(LTE443).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(rig.Form, args));
        }

        [Fact]
        public void FrameBuildersAndCrcEdgeCases()
        {
            // An empty buffer leaves the CRC at its 0xFFFF start value.
            Assert.Equal(0xFFFF, MyConvert.Crc16(new byte[0], 0));
            byte[] read = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x01, 0x84, 0x0A };
            // This is a known read frame: the CRC of its first six bytes is 0x0A84, stored as 84
            // 0A, low byte first.
            Assert.Equal(0x0A84, MyConvert.Crc16(read, 6));
            Assert.True(LTE443.CheckResponse(read, 8));
            read[7] ^= 1;
            // Flipping one bit of the stored CRC must make CheckResponse fail.
            Assert.False(LTE443.CheckResponse(read, 8));
            using (var rig = new Rig("LTE443"))
            {
                byte[] ask = (byte[])Call(rig, "AskParmeterFucntion", 17, 3, 0x1200, 30);
                Assert.Equal(new byte[] { 17, 3, 0x12, 0x00, 0, 30 }, Part(ask, 0, 6));
                // Checking all eight bytes shows that the builder appended a matching CRC.
                Assert.True(LTE443.CheckResponse(ask, 8));
                // odd text length: padded to whole registers plus a zero register
                byte[] odd = (byte[])Call(rig, "CommandArrangeFunction2", 17, 16, 0x0102, new byte[] { 0x61, 0x62, 0x63, 0, 0, 0, 0, 0 }, 3);
                // Three text bytes need two registers plus a zero register. That gives count 3,
                // byte count 6, data 61 62 63 and three zeros, and with two CRC bytes the frame is
                // 15 bytes.
                Assert.Equal(new byte[] { 17, 16, 1, 2, 0, 3, 6, 0x61, 0x62, 0x63, 0, 0, 0 }, Part(odd, 0, 13));
                Assert.Equal(15, odd.Length);
                Assert.True(LTE443.CheckResponse(odd, odd.Length));
                // Two text bytes need one register plus the zero register, so bytes 4 to 6 hold
                // count 0, 2 and byte count 4.
                byte[] even = (byte[])Call(rig, "CommandArrangeFunction2", 17, 16, 0x0102, new byte[8], 2);
                Assert.Equal(new byte[] { 0, 2, 4 }, Part(even, 4, 3));
                byte[] coil = (byte[])Call(rig, "SendTrainCyclostyle", 17, new byte[] { 0xFF, 0 }, 2, 0, (byte)5);
                // With function 5 the frame carries the address and the two data bytes but no
                // count, so the count argument 0 does not appear.
                Assert.Equal(new byte[] { 17, 5, 0, 2, 0xFF, 0 }, Part(coil, 0, 6));
                byte[] many = (byte[])Call(rig, "SendTrainCyclostyle", 17, new byte[] { 1, 2, 3, 4 }, 0x10, 2, (byte)16);
                // With function 16 the count 2 and the byte count 4 come before the four data
                // bytes.
                Assert.Equal(new byte[] { 17, 16, 0, 0x10, 0, 2, 4, 1, 2, 3, 4 }, Part(many, 0, 11));
                Assert.True(LTE443.CheckResponse(many, many.Length));
            }
        }
    }
}
