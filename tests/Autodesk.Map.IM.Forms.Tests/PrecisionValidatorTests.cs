/*
 * Checks that PrecisionValidator.ConvertFrom accepts an empty string or a number from 0 to 20 and
 * returns it as whole-number text.
 */
using System.Globalization;
using Autodesk.Map.IM.Forms.DialogControls.Validators;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class PrecisionValidatorTests
    {
        [Fact]
        public void PrecisionIsEmptyOrAWholeNumberFromZeroToTwenty()
        {
            var validator = new PrecisionValidator();
            Assert.Equal("", validator.ConvertFrom(null, CultureInfo.InvariantCulture, ""));
            Assert.Equal("20", validator.ConvertFrom(null, CultureInfo.InvariantCulture, "20"));
            // A fraction in range comes back whole, so 2.5 gives "2", while 20.6, -1 and plain
            // text all throw.
            Assert.Equal("2", validator.ConvertFrom(null, CultureInfo.InvariantCulture, "2.5"));
            Assert.ThrowsAny<System.Exception>(() => validator.ConvertFrom(null, CultureInfo.InvariantCulture, "20.6"));
            Assert.ThrowsAny<System.Exception>(() => validator.ConvertFrom(null, CultureInfo.InvariantCulture, "-1"));
            Assert.ThrowsAny<System.Exception>(() => validator.ConvertFrom(null, CultureInfo.InvariantCulture, "abc"));
        }
    }
}
