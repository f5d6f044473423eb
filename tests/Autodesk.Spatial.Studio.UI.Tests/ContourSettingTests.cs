/*
 * Fills in the contour dialog's inputs, picks the polygon contour type through a combo box found
 * by control name, and clicks OK. It then checks that ContourSetting carries those inputs, names
 * the contour after the grid layer, puts the SDF file in the given folder and defaults the unit to
 * meters.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class ContourSettingTests
    {
        [Fact]
        public void TheContourDialogFillsTheContourSettingOnOk()
        {
            // A unique temp folder ending in a separator, because the SDF folder is compared below
            // with that separator added back.
            string folder = Path.Combine(Path.GetTempPath(), "contour-" + Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            ContourSettingDialog dialog = ContourSettingDialog.GetInstance();
            dialog.GridLayerName = "dem";
            dialog.DwgLocation = folder;
            dialog.MinorDistance = 2.5;
            dialog.MinorsPerMajor = 4;
            dialog.Show();
            ((ComboBox)dialog.Controls.Find("contourTypeComboBox", true)[0]).SelectedIndex = ContourSetting.POLYGON_CONTOUR;
            ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            ContourSetting setting = dialog.ContourSetting;
            Assert.StartsWith("dem", setting.CoutourName);
            Assert.Equal(folder, Path.GetDirectoryName(setting.SdfLocation) + Path.DirectorySeparatorChar);
            Assert.StartsWith(setting.CoutourName + ".", Path.GetFileName(setting.SdfLocation));
            Assert.Equal(2.5, setting.MinorDistance);
            Assert.Equal(4, setting.MinorsPerMajor);
            Assert.Equal(ContourSetting.POLYGON_CONTOUR, setting.ContourType);
            Assert.Equal(ContourSetting.METER_UNIT, setting.DistanceUnit);
        }
    }
}
