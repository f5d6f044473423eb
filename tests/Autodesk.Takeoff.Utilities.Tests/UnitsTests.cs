/*
 * Checks the unit helpers through their static entry points: reading a unit name into a unit and
 * its kind, parsing and converting a section size, splitting a number from its unit, and creating
 * a temporary folder. ValueParser keeps its last result in static Value and UOM, so each check
 * reads them straight after its own Parse call.
 */
using System.Globalization;
using System.IO;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

namespace Autodesk.Takeoff.Utilities.Tests
{
    public class UnitsTests
    {
        [Theory]
        [InlineData("ft", UnitOfMeasurement.Feet, UnitType.Linear)]
        [InlineData("sq. m", UnitOfMeasurement.Meters, UnitType.Area)]
        [InlineData("", UnitOfMeasurement.Undefined, UnitType.Underfinded)]
        public void UnitTextIsRead(string text, UnitOfMeasurement uom, UnitType type)
        {
            UnitType readType;
            // The unit kind comes back through the out parameter, and an empty text gives
            // Undefined for the unit.
            Assert.Equal(uom, UOMStringConverter.ConvertStringToUOM(text, out readType));
            Assert.Equal(type, readType);
        }

        [Fact]
        public void SectionSizeIsParsedAndTranslated()
        {
            SectionSizeProperties size = SectionSizeParser.Parse("12x24 in");
            // 12 by 24 inches in feet gives 12/12 = 1 and 24/12 = 2, compared to nine decimal
            // places.
            size.TranslateToUOM(UnitOfMeasurement.Feet);

            Assert.Equal(1.0, size.Width, 9);
            Assert.Equal(2.0, size.Height, 9);
            // A text without the "x" form gives back the shared NANSize instance itself, so the
            // result can be compared by reference.
            Assert.Same(SectionSizeProperties.NANSize, SectionSizeParser.Parse("12 by 24"));
        }

        [Fact]
        public void ValueParserSplitsNumberAndUnit()
        {
            ValueParser.Parse("12.5 ft");
            Assert.Equal(12.5, ValueParser.Value);
            Assert.Equal("ft", ValueParser.UOM);
        }

        [Fact]
        public void ValueParserGivesNaNForBadInputAndReadsDotsAsDecimalInAnyCulture()
        {
            // A separator that is not part of a number makes Value NaN rather than throwing.
            ValueParser.Parse("1;2 ft");
            Assert.True(double.IsNaN(ValueParser.Value));

            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture uses the comma as decimal separator, so 1.5 must still read as one
            // and a half; the finally puts the culture back for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ValueParser.Parse("1.5 ft");
                Assert.Equal(1.5, ValueParser.Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TempDirectoryIsCreated()
        {
            DirectoryInfo dir = TempFileManager.CreateQTOTempDirectory();
            try
            {
                Assert.True(dir.Exists);
                Assert.StartsWith("QTO", dir.Name);
            }
            finally
            {
                // The delete is recursive, so the folder goes with anything placed in it.
                dir.Delete(true);
            }
        }
    }
}
