/*
 * Drives the plot dialog controller through one cycle of showing and closing, with Fake proxies
 * standing in for the plot data. The fake connection is valid and serves settings whose last-used
 * templates and display models are empty lists. It also creates fake plot infos. The test adds a
 * footer button from LayoutSwitched, shows the create-new-plot layout, checks which zone
 * controllers are active, then closes the form and counts Finished.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Plot.Data;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    public class PltMainFormControllerTests
    {
        [Fact]
        public void The_plot_dialog_shows_a_layouts_zones_fills_its_footer_and_finishes_once_closed()
        {
            var lastUsed = new Fake<IPlotLastUsedPlotTemplates>().On("TemplateFIDs", new List<long>());
            var lastUsedDisplayModels = new Fake<IPlotLastUsedPlotDisplayModels>()
                .On("GetLastUsedDisplayModels", new List<KeyValuePair<string, string>>());
            var settings = new Fake<IPlotSettings>().On("get_LastUsedPlotTemplates", lastUsed.Object)
                .On("get_LastUsedPlotDisplayModels", lastUsedDisplayModels.Object);
            var connection = new Fake<IPlotConnection>().On("get_Valid", true).On("get_Settings", settings.Object)
                .On("CreatePlotInfoInstance", _ => new Fake<IPlotInfo>().Object);

            PltMainFormController controller = PltMainFormController.Create(connection.Object);
            // Create also makes the new controller the Current one.
            Assert.Same(controller, PltMainFormController.Current);
            controller.LayoutSwitched += (s, e) => e.AddFooterButton((int)LayoutButton.DrawLayout, "Draw");
            int finished = 0;
            controller.Finished += (s, e) => finished++;

            controller.ShowInAutoCad(DialogZones.CreateNewPlotLayout);

            Assert.Equal(DialogZones.CreateNewPlotLayout, controller.CurrentLayout);
            Assert.True(controller.TemplateSelectController.Active);
            Assert.True(controller.SaveSettingsController.Active);
            Assert.False(controller.CaptureMapController.Active);
            Assert.NotNull(controller.FooterController[(int)LayoutButton.DrawLayout]);

            // CloseForm(false) must raise Finished exactly once and hide the form.
            controller.CloseForm(false);
            Assert.Equal(1, finished);
            Assert.False(controller.Form.Visible);
        }
    }
}
