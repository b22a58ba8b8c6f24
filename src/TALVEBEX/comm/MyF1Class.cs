/*
 * Holds fixed-size groups of WinForms controls so that a form can treat related fields as arrays.
 * MyF1Class groups the shared parameter fields. MyF1WorkModeClass groups one WiFi set, one
 * local-network set and one target-network set. Each default array holds nulls until a form
 * replaces it.
 */
using System.Windows.Forms;

namespace TALVEBEX
{
    public class MyF1Class
    {
        public ComboBox[] PollStrControls { get; set; }=new ComboBox[10];
        public CheckBox[] PollStrEnControls { get; set; } = new CheckBox[10];
        public ComboBox[] RegistControls { get; set; } = new ComboBox[4];
        public ComboBox[] HeartControls { get; set; }= new ComboBox[4];
        public ComboBox[] NetControls { get; set; } = new ComboBox[5];
        public ComboBox[] SerialControls { get; set; } = new ComboBox[4];

    }
    public class MyF1WorkModeClass
    {
        public ComboBox[] WiFi { get; set; } = new ComboBox[3];
        public ComboBox[] LocalNet { get; set; } = new ComboBox[6];
        public ComboBox[] TargetNet { get; set; } = new ComboBox[7];
    }
}
