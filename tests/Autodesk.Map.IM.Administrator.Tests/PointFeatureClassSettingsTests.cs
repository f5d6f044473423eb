using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    /// <summary>
    /// The point settings of the feature class form: which panels a feature class type enables.
    /// </summary>
    public class PointFeatureClassSettingsTests
    {
        private static bool PanelEnabled(PointFeatureClassSettings settings, string name)
        {
            return ((Panel)typeof(PointFeatureClassSettings).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(settings)).Enabled;
        }

        [Fact]
        public void PointsGetBothPanelsLabelsOnlyTheDigitizingOneAndOtherTypesNeither()
        {
            using (var settings = new PointFeatureClassSettings())
            {
                settings.SetEnabledState(null, FeatureClassType.Point);
                Assert.True(PanelEnabled(settings, "pnlAttributeSettings"));
                Assert.True(PanelEnabled(settings, "pnlDigitizeSettings"));

                settings.SetEnabledState(null, FeatureClassType.Label);
                Assert.False(PanelEnabled(settings, "pnlAttributeSettings"));
                Assert.True(PanelEnabled(settings, "pnlDigitizeSettings"));

                // a later call disables what the earlier one enabled; an attribute class without a feature class
                // to look up in the utilities stays disabled
                settings.SetEnabledState(null, FeatureClassType.Attribute);
                Assert.False(PanelEnabled(settings, "pnlAttributeSettings"));
                Assert.False(PanelEnabled(settings, "pnlDigitizeSettings"));
            }
        }
    }
}
