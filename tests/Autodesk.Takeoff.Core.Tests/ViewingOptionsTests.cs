using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Navigator.UI;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The viewing options offer the marquee colours red, green and blue: the colour handed in is shown,
    // the one picked in the list is the one OK gives back.
    public class ViewingOptionsTests
    {
        [Fact]
        public void ThePickedMarqueeColourIsGivenBackOnOk()
        {
            using (ViewingOptionsDialog dialog = new ViewingOptionsDialog())
            {
                dialog.Show();
                dialog.SelectedColor = Color.Green;
                CommonComboBox list = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<CommonComboBox>().Single();
                Panel swatch = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Panel>().Single();
                Assert.Equal(3, list.Items.Count);
                Assert.Equal((int)ItemColorIndex.ColorGreen, list.SelectedIndex);
                Assert.Equal(Color.Green, swatch.BackColor);

                list.SelectedIndex = (int)ItemColorIndex.ColorBlue;
                dialog.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "OK").PerformClick();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(Color.Blue, dialog.SelectedColor);
                Assert.Equal(Color.Blue, swatch.BackColor);
            }
        }
    }
}
