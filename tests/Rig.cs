using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TALVEBEX.Tests
{
    /// <summary>
    /// A device on a pty pair (socat + stubs/simulator.py) and the program's chooser on a UI thread.
    /// Start(model) opens the model's form through the chooser, as a user does.
    /// </summary>
    public sealed class Rig : IDisposable
    {
        /// <summary>
        /// The counter is incremented before use, so with the default 40 the first rig gets
        /// /dev/ttyUSB41.
        /// </summary>
        static int next = int.Parse(Environment.GetEnvironmentVariable("TALVEBEX_TTY_BASE") ?? "40");
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        readonly Process socat, simulator;
        public readonly string PortName;
        readonly string device;
        public Program Chooser;
        public Form Form;

        public Rig(string model, string simulatorArgs = null)
        {
            // Interlocked gives every rig its own pair of links.
            int n = Interlocked.Increment(ref next);
            PortName = "/dev/ttyUSB" + n;
            device = "/tmp/talvebex-device" + n;
            // Stale links left by a killed socat are removed before a new one creates them.
            RemoveLinks();
            // raw with echo=0 carries bytes unchanged and sends none back to their writer.
            socat = Process.Start("socat", $"pty,raw,echo=0,link={PortName} pty,raw,echo=0,link={device}");
            WaitFor(() => File.Exists(PortName) && File.Exists(device), 5000);
            string mode = simulatorArgs ?? (model == "LTE443" ? "modbus" : "at " + model);
            simulator = Process.Start("python3", $"{Stubs}/simulator.py {device} {mode}");
            // This gives the simulator time to open its end before the form can send.
            Thread.Sleep(300);
            // The chooser is created on the shared UI thread, so every later Invoke through it
            // runs there.
            Chooser = (Program)Host.Invoke(new Func<Program>(() => { var c = new Program(); c.Show(); return c; }));
            Form = Ui(() => Chooser.Choose(model));
        }

        /// <summary>One UI thread for every rig: under Mono a second live UI thread can take the X events
        /// another one waits for (TextBox scrolling then hangs in XplatUIX11.ProcessGraphicsExpose)</summary>
        static readonly Control Host = StartUi();

        static Control StartUi()
        {
            Control host = null;
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                host = new Control();
                host.CreateControl();
                ready.Set();
                Application.Run();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // Invoke needs a created handle, so the caller waits until the host has one.
            ready.WaitOne();
            return host;
        }

        public void Ui(Action action) { Chooser.Invoke(action); }
        public T Ui<T>(Func<T> func) { return (T)Chooser.Invoke(func); }

        /// <summary>The form's field of that name (a control, or anything the form holds)</summary>
        public T Get<T>(string name)
        {
            // A name the form does not have makes GetField return null, and the call then throws.
            return (T)Form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        public string Text(string control) { return Ui(() => Get<Control>(control).Text); }
        public void SetText(string control, string text) { Ui(() => Get<Control>(control).Text = text); }

        /// <summary>Raises the control's Click, as a user's click does</summary>
        public void Click(string control)
        {
            // Calling OnClick raises Click on any control, not just buttons, even when the control
            // is disabled.
            Ui(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Get<Control>(control), new object[] { EventArgs.Empty }));
        }

        /// <summary>Chooses this rig's port in the port panel and presses the open button</summary>
        public void OpenPort(string combo = "comboBox_comport", string button = "OPenPort")
        {
            Ui(() =>
            {
                var ports = Get<ComboBox>(combo);
                // The pty link may be missing from the form's list, so it is added.
                if (!ports.Items.Contains(PortName)) ports.Items.Add(PortName);
                ports.SelectedItem = PortName;
            });
            Click(button);
            Assert.True(WaitFor(() => Ui(() => Get<System.IO.Ports.SerialPort>("serialPort1").IsOpen), 5000), "port did not open");
        }

        /// <summary>Bytes the device sends, written on the device's end of the line beside the simulator</summary>
        public void DeviceSends(byte[] data)
        {
            using (var line = new FileStream(device, FileMode.Open, FileAccess.Write)) line.Write(data, 0, data.Length);
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                if (condition()) return true;
                Thread.Sleep(50);
            }
            // One last check means a condition that comes true just as time runs out still counts.
            return condition();
        }

        public void Dispose()
        {
            // Errors are swallowed so the processes are still killed; the port closes before its
            // form is disposed.
            try { Ui(() => { Get<System.IO.Ports.SerialPort>("serialPort1").Close(); Form.Dispose(); Chooser.Dispose(); }); } catch (Exception) { }
            foreach (var p in new[] { simulator, socat })
            {
                try { p.Kill(); p.WaitForExit(); } catch (Exception) { }
            }
            RemoveLinks();
        }

        /// <summary>The pty links: a killed socat leaves them behind</summary>
        void RemoveLinks()
        {
            // File.Delete raises no error for a missing file.
            File.Delete(PortName);
            File.Delete(device);
        }
    }
}
