using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.SpatialSettings;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    /// <summary>
    /// The spatial settings control as the document settings page uses it. Building its input rows
    /// needs the validation wrapper, whose base (054's ValidationBaseProvider) names WPF types that
    /// Mono lacks (Mono refuses the whole BuildSpatialSettingsControl method), so only the paths
    /// that stay clear of it are run here.
    /// </summary>
    public class SpatialSettingsControlTests
    {
        [Fact]
        public void RefusesUseBeforeBuildingAndDisablesItselfWithoutADocument()
        {
            using (var form = new Form())
            using (var control = new SpatialSettingsControl())
            {
                form.Controls.Add(control);
                Assert.Throws<ArgumentException>(() => control.CreateSpatialSettings());

                control.LoadSpatialSettingsData(null);
                Assert.False(control.Enabled);
                Assert.Throws<ArgumentException>(() => control.CreateSpatialSettings());
            }
        }
    }
}
