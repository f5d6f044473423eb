/*
 * Checks the watermark editor's unit conversion and how its alignment combo-box items compare.
 * ConvertUnit is called with fixed inputs and compared to six decimal places. A unit missing from
 * its table shows up as a lookup exception. Alignment items are found in a list by their alignment
 * value, whatever their label.
 */
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class WatermarkEditorTests
    {
        [Fact]
        public void ConvertUnit_GoesThroughMillimetres()
        {
            // Expected factors: 1 in = 25.4 mm, 1 cm = 10 mm, 72 pt = 1 in and 6 pica = 1 in. The
            // last argument of Assert.Equal is the decimal precision.
            Assert.Equal(25.4, WatermarkUnitConverter.ConvertUnit(1, Unit.Inches, Unit.Millimeters), 6);
            Assert.Equal(20.0, WatermarkUnitConverter.ConvertUnit(2, Unit.Centimeters, Unit.Millimeters), 6);
            Assert.Equal(1.0, WatermarkUnitConverter.ConvertUnit(72, Unit.Points, Unit.Inches), 6);
            Assert.Equal(1.0, WatermarkUnitConverter.ConvertUnit(6, Unit.Pica, Unit.Inches), 6);
        }

        [Fact]
        public void ConvertUnit_UnitOutsideTheTable_Throws()
        {
            Assert.Throws<KeyNotFoundException>(() => WatermarkUnitConverter.ConvertUnit(20, Unit.Pixels, Unit.Inches));
        }

        [Fact]
        public void AlignmentItems_AreEqualByAlignmentAlone()
        {
            var items = new List<HorizontalAlignmentComboBoxItem>
            {
                new HorizontalAlignmentComboBoxItem(WatermarkHorizontalAlignment.Left, "Left"),
                new HorizontalAlignmentComboBoxItem(WatermarkHorizontalAlignment.Right, "Right"),
            };
            // IndexOf uses Equals, so a new item with another label still matches index 1, while
            // the same label with another alignment matches nothing.
            Assert.Equal(1, items.IndexOf(new HorizontalAlignmentComboBoxItem(WatermarkHorizontalAlignment.Right, "other label")));
            Assert.Equal(-1, items.IndexOf(new HorizontalAlignmentComboBoxItem(WatermarkHorizontalAlignment.Center, "Right")));
            Assert.Equal("Right", items[1].ToString());

            var top = new VerticalAlignmentComboBoxItem(WatermarkVerticalAlignment.Top, "Top");
            Assert.Equal(top, new VerticalAlignmentComboBoxItem(WatermarkVerticalAlignment.Top, "x"));
            Assert.NotEqual(top, new VerticalAlignmentComboBoxItem(WatermarkVerticalAlignment.Bottom, "Top"));
        }
    }
}
