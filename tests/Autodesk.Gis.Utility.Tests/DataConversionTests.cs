/*
 * Checks that StringToColor reads six hex digits after 0x as a colour with full alpha.
 */
using System.Drawing;
using Xunit;

namespace Autodesk.Gis.Utility.Tests
{
    public class DataConversionTests
    {
        [Fact]
        public void SixHexDigitsAfterThe0xPrefixGiveAnOpaqueColour()
        {
            Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), DataConversion.StringToColor("0xFF0000").ToArgb());
        }
    }
}
