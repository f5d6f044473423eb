/*
 * Shows a ColorComboBox on a form, sets a custom ARGB colour and then Color.Empty, and checks that
 * each value reads back as set, so the custom colour does not stick once Empty is given.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class ColorBoxTests
    {
        [Fact]
        public void AColourBoxWithoutTheEmptyEntryGivesBackAnEmptyColourSetAfterACustomOne()
        {
            using (var form = new Form())
            {
                var box = new ColorComboBox();
                form.Controls.Add(box);
                form.Show();
                box.Color = Color.FromArgb(255, 12, 34, 56);
                Assert.Equal(Color.FromArgb(255, 12, 34, 56), box.Color);

                box.Color = Color.Empty;

                Assert.Equal(Color.Empty, box.Color);
            }
        }
    }
}
