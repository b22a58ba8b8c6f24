// Stand-in for the SerialPort.DataReceived event that Mono on Linux never raises.
// Under Mono only, one pump thread per port raises the event while bytes wait to be read;
// on .NET Framework Attach does nothing.
using System;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace TALVEBEX
{
    public static class SerialPump
    {
        static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;

        public static void Attach(SerialPort port)
        {
            if (!OnMono)
            {
                return;
            }
            MethodInfo raise = typeof(SerialPort).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(m => m.Name == "OnDataReceived" && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(SerialDataReceivedEventArgs) }));
            object args = typeof(SerialDataReceivedEventArgs).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType == typeof(SerialData))
                .Invoke(new object[] { SerialData.Chars });
            var pump = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(20);
                    try
                    {
                        if (port.IsOpen && port.BytesToRead > 0)
                        {
                            raise.Invoke(port, new[] { args });
                        }
                    }
                    catch (Exception)
                    {
                        // the port closed between the check and the read
                    }
                }
            });
            pump.IsBackground = true;
            pump.Start();
        }
    }
}
