using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    /// <summary>
    /// The map placeholder's positioning panel: the user sizes and moves the map on the paper, and
    /// the panel tells which of the two was changed.
    /// </summary>
    public class PltPositioningControlTests
    {
        private static NumericUpDown Box(Control control, string name)
        {
            return (NumericUpDown)control.Controls.Find(name, true)[0];
        }

        [Fact]
        public void TypingASizeMarksTheSizeChangedAndAnOffsetTheOffset()
        {
            using (var control = new PltPositioningControl())
            {
                int sizeChanges = 0, offsetChanges = 0;
                control.MapPlaceHolderSizeChanged += (s, e) => sizeChanges++;
                control.MapPlaceHolderOffsetChanged += (s, e) => offsetChanges++;
                Assert.False(control.IsDirty);

                Box(control, "numericUpDownWidth").Value = 120;
                Assert.True(control.SizeModified);
                Assert.False(control.OffsetModified);
                Assert.True(control.IsDirty);
                Assert.Equal(120.0, control.PaperSpaceWidth);
                Assert.Equal(0, offsetChanges);
                Assert.True(sizeChanges > 0);

                // offsets may be negative, sizes may not
                Box(control, "numericUpDownHorizontal").Value = -5;
                Assert.True(control.OffsetModified);
                Assert.Equal(-5.0, control.HorizontalOffset);
                Assert.True(offsetChanges > 0);
                Assert.Equal(0m, Box(control, "numericUpDownHeight").Minimum);
            }
        }
    }
}
