using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    /// <summary>
    /// The plot dialog's additional plot info panel: the info fields sit in a panel under a
    /// heading line, and the user folds them away to the heading and back.
    /// </summary>
    public class PltAdditionalPlotInfoContainerControlTests
    {
        [Fact]
        public void CollapsingThePanelHidesTheInfoFieldsAndExpandingShowsThemAgain()
        {
            using (var form = new Form())
            using (var container = new PltAdditionalPlotInfoContainerControl())
            {
                form.Controls.Add(container);
                form.Show();
                var info = container.AdditionalPlotInfoControl;
                Assert.True(info.Visible);

                container.Expanded = false;
                Assert.False(container.Expanded);
                Assert.False(info.Visible);

                container.Expanded = true;
                Assert.True(info.Visible);
            }
        }
    }
}
