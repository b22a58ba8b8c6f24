using System.Linq;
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
    }
}
