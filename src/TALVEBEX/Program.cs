/*
 * Builds a selector window with one button per entry in Models. Clicking a button calls Choose,
 * which reuses the cached form for that key unless it has been disposed, hides the selector and
 * shows the form. When that form is hidden or closed, its handlers show the selector again. Main
 * runs the selector on an STA thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TALVEBEX
{
    /// <summary>产品选择窗口：每个型号一个按钮，打开该型号的窗体并隐藏自己；窗体隐藏或关闭后再显示</summary>
    public class Program : Form
    {
        /// <summary>型号（窗体类名）与其窗体</summary>
        public static readonly Dictionary<string, Func<Form>> Models = new Dictionary<string, Func<Form>>
        {
            { "WifiF1", () => new WifiF1() },
            { "NB161", () => new NB161() },
            { "LTE362", () => new LTE362() },
            { "LAN460NEW", () => new LAN460NEW() },
            { "LAN472Form", () => new LAN472Form() },
            { "LTE395", () => new LTE395() },
            { "LTE443", () => new LTE443() },
        };

        /// <summary>
        /// One form per model key, so choosing the same model again shows the same instance until
        /// it is disposed.
        /// </summary>
        readonly Dictionary<string, Form> opened = new Dictionary<string, Form>();

        public Program()
        {
            Text = "TALVEBEX";
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            foreach (string model in Models.Keys)
            {
                var button = new Button { Name = model, Text = model, Width = 120, Height = 40 };
                // Each iteration's model is captured, so every button passes its own key to
                // Choose.
                button.Click += (sender, e) => Choose(model);
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
            ClientSize = new System.Drawing.Size(540, 130);
        }

        /// <summary>打开 model 的窗体并隐藏选择窗口</summary>
        public Form Choose(string model)
        {
            Form form;
            // A closed non-modal form is disposed, so a new one is built; handlers are attached
            // only here, once per instance, which avoids duplicate subscriptions.
            if (!opened.TryGetValue(model, out form) || form.IsDisposed)
            {
                // An unknown key throws KeyNotFoundException.
                form = Models[model]();
                // Hiding the model form counts as leaving it, just like closing it below.
                form.VisibleChanged += (sender, e) => { if (!((Form)sender).Visible) Show(); };
                form.FormClosed += (sender, e) => Show();
                opened[model] = form;
            }
            Hide();
            form.Show();
            return form;
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Program());
        }
    }
}
