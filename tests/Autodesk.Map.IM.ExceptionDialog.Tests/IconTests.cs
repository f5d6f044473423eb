using System;
using Autodesk.Map.IM.ImageResources.Desktop;
using Xunit;

namespace Autodesk.Map.IM.ExceptionDialog.Tests
{
    public class IconTests
    {
        // As a dialog window picks its icon: the feature class type's name when such an icon
        // exists, else the generic dialog icon; a grid's arrows ask for a given size.
        [Fact]
        public void AnIconIsFoundByItsNameAndServedInTheAskedSize()
        {
            Assert.True(Icons.IconExists("dialog"));
            Assert.False(Icons.IconExists("Polygon"));
            Assert.False(Icons.IconExists(""));

            using (var icon = Icons.GetIcon(IconNames.ArrowBlueS, 14))
            {
                Assert.Equal(14, icon.Width);
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => Icons.GetIcon((IconNames)(-1)));
        }
    }
}
