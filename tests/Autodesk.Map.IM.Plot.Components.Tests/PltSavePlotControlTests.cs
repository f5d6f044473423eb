/*
 * Checks that a save zone keeps its island settings on a form that is never shown, and that
 * validation then passes with a valid fake connection.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Data;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    public class PltSavePlotControlTests
    {
        [Fact]
        public void A_save_zone_on_a_dialog_not_shown_keeps_its_island_preset_and_blocks_nothing()
        {
            using (var form = new Form())
            {
                var control = new PltSavePlotControl();
                form.Controls.Add(control);

                control.CreateIslandPanelVisible = true;
                control.CreateIslandMapRequired = true;
                Assert.True(control.CreateIslandMapRequired);

                var connection = new Fake<IPlotConnection>().On("get_Valid", true);
                // Validate(false) passes even though an island map is required.
                Assert.True(new PltSavePlotController(connection.Object, control).Validate(false));
            }
        }
    }
}
