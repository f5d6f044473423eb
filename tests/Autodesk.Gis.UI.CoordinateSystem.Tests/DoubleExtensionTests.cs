/*
 * Calls the internal DoubleExtension class by reflection. It checks how the number boxes write a
 * double without an exponent, and which typed texts they accept under given digit limits.
 */
using System.Globalization;
using System.Reflection;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Xunit;

namespace Autodesk.Gis.UI.CoordinateSystem.Tests
{
    // The number rules of the coordinate system dialogs' number boxes (DoubleTextBox, a WPF control
    // that Mono cannot show), called on the internal extension class it uses.
    public class DoubleExtensionTests
    {
        /// <summary>
        /// Finds the class in the assembly that defines RelayCommand and invokes the named public
        /// static method with no target. A wrong name makes GetType or GetMethod return null and
        /// the call throw.
        /// </summary>
        private static object Call(string method, params object[] arguments)
        {
            return typeof(RelayCommand).Assembly.GetType("Autodesk.Gis.UI.CoordinateSystem.Tools.DoubleExtension")
                .GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, arguments);
        }

        [Theory]
        [InlineData(1.5E-07, 10, "0.00000015")]
        [InlineData(-1.23456789E+3, 10, "-1234.56789")]
        [InlineData(0.1234567, 3, "0.123")]
        [InlineData(-99.99999999999999, 25, "-100.")]
        public void ValuesAreShownWithoutExponentWithinThePrecision(double value, int precision, string shown)
        {
            // -99.99999999999999 rounds to 100 within the precision and keeps its trailing point,
            // giving "-100.".
            Assert.Equal(shown, Call("GetNormalizedDoubleString", value, CultureInfo.InvariantCulture, 15, precision));
        }

        [Theory]
        [InlineData("12.", true)]
        [InlineData("-0.000120", true)]
        [InlineData("012.5", false)]
        [InlineData("1E+1", false)]
        [InlineData("0.0001234", false)]
        [InlineData("123456", false)]
        public void TypedTextIsCheckedAgainstTheDigitLimits(string text, bool valid)
        {
            // Six digits after the point pass while seven fail. A leading zero before other
            // digits, an exponent, and six digits before the point also fail.
            Assert.Equal(valid, Call("IsNormalizedDoubleString", text, CultureInfo.InvariantCulture, 10, 5, 6));
        }
    }
}
