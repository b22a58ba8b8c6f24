/*
 * Checks the chooser that opens each model's form: every model key opens a form of the type with
 * that name and hides the chooser, and closing the form shows the chooser again. The second test
 * closes a form while a read is still running and expects no unhandled exception and a working
 * read on a newly opened form of the same model.
 */
using System.Linq;
using System.Threading;
using Xunit;

namespace TALVEBEX.Tests
{
    public class StartTests
    {
        [Fact]
        public void ChooserOpensEachModelAndComesBackWhenItCloses()
        {
            using (var rig = new Rig("WifiF1"))
            {
                // The keys are copied to a list before the loop, and each form is closed before
                // the next model is chosen.
                foreach (string model in Program.Models.Keys.ToList())
                {
                    var form = rig.Ui(() => rig.Chooser.Choose(model));
                    Assert.True(rig.Ui(() => form.Visible && !rig.Chooser.Visible), model);
                    Assert.Equal(model, form.GetType().Name);
                    rig.Ui(() => form.Close());
                    Assert.True(Rig.WaitFor(() => rig.Ui(() => rig.Chooser.Visible), 3000), model);
                }
            }
        }

        [Fact]
        public void ClosingAFormMidJob_ChooserComesBack_AndTheModelWorksAgain()
        {
            object died = null;
            // The handler catches unhandled exceptions from any thread, including the read's
            // worker that outlives the closed form.
            System.AppDomain.CurrentDomain.UnhandledException += (sender, e) => died = e.ExceptionObject;
            using (var rig = new Rig("LTE395"))
            {
                rig.OpenPort();
                rig.Click("Read_All");
                rig.Ui(() => rig.Form.Close());
                Assert.True(Rig.WaitFor(() => rig.Ui(() => rig.Chooser.Visible), 3000));
                Thread.Sleep(4000);//the read's thread ends against the closed form
                Assert.Null(died);
                // Rig.Form is replaced so that OpenPort, Click and Text act on the new form rather
                // than the closed one.
                rig.Form = rig.Ui(() => rig.Chooser.Choose("LTE395"));
                rig.OpenPort();
                rig.Click("Read_All");
                Assert.True(Rig.WaitFor(() => rig.Text("textBox_comrev").Contains("获取当前参数成功"), 10000), rig.Text("textBox_comrev"));
            }
        }
    }
}
