using System.Drawing;

namespace TALVEBEX.Properties
{
    /// <summary>
    /// Placeholder for the program's missing art: every image and icon the forms name is blank.
    /// </summary>
    internal static class Resources
    {
        static Bitmap Blank(int size) { return new Bitmap(size, size); }
        /// <summary>
        /// Each call builds a new bitmap, so every read of a Bitmap property yields a separate
        /// image.
        /// </summary>
        static readonly Icon blankIcon = Icon.FromHandle(Blank(32).GetHicon());   //一个句柄，每次取用不再新建
        static Icon BlankIcon() { return blankIcon; }

        /// <summary>
        /// Both icon properties return the one shared instance, so disposing it through either
        /// affects both.
        /// </summary>
        internal static Icon UnMark1 { get { return BlankIcon(); } }
        internal static Icon jalnonex { get { return BlankIcon(); } }
        internal static Bitmap 图标_39 { get { return Blank(16); } }
        internal static Bitmap 软件图标01_16 { get { return Blank(16); } }
        internal static Bitmap 自定义开 { get { return Blank(32); } }
        internal static Bitmap 自定义关 { get { return Blank(32); } }
    }
}
