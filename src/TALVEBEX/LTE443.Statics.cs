/*
 * Declares static fields and a private delegate type for LTE443. Because the fields are static,
 * every instance of the class shares them.
 */
using System.Windows.Forms;

namespace TALVEBEX
{
    public partial class LTE443 : NormalFromClass
    {
        static System.Threading.Mutex mutex = new System.Threading.Mutex();
        static int WatiTime = 3000;
        static int BaduRateValue = 0;
        static bool isThreadAlive = false;
        static bool readLoRa = false;
        /// <summary>
        /// The 5024-byte buffer is allocated once and never resized here.
        /// </summary>
        static byte[] response = new byte[5024];
        static int ReceiveLen = 0;
        static int repeatCount = 0;
        /// <summary>
        /// Matches any method that takes one string and returns nothing.
        /// </summary>
        private delegate void delegateString(string Data);
    }
}
