/*
 * Tests preference storage in the registry store, change notification on a preference, the scale
 * combo box and the grid-filter parser. The preferences are static members reached through the
 * Preference type, so values set here persist for later tests in the same process.
 */
using System.Drawing;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.Spatial.Studio.UI;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.PreferenceFramework;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class StudioTests
    {
        [Fact]
        public void PreferencesSavedToTheRegistryComeBackOnRestore()
        {
            RegistryBackingStore store = RegistryBackingStore.GetInstance();
            Preference.CustomColors.Value = new[] { 1, 2, 3 };
            Preference.LastSite.Value = "site-a";
            Preference.Symbols.DefaultFillColor.Value = Conversion.ColorToString(Color.Red);
            // Save takes the type whose preferences it writes; the values are then overwritten so
            // that Restore has to bring back the saved ones rather than leave the current ones in
            // place.
            store.Save(typeof(Preference));

            Preference.CustomColors.Value = new[] { 9 };
            Preference.LastSite.Value = "other";
            Preference.Symbols.DefaultFillColor.Value = "";
            store.Restore(typeof(Preference));

            Assert.Equal(new[] { 1, 2, 3 }, Preference.CustomColors.Value);
            Assert.Equal("site-a", Preference.LastSite.Value);
            // Colours are stored as strings, so the check converts back and compares ARGB values
            // rather than the strings themselves.
            Assert.Equal(Color.Red.ToArgb(), Conversion.StringToColor(Preference.Symbols.DefaultFillColor.Value).ToArgb());
        }

        [Fact]
        public void APreferenceReportsAChangeOnlyWhenItsValueChanges()
        {
            StringProperty property = Preference.DefaultCoordinateSystem;
            string before = property.Value;
            int changes = 0;
            property.Changed += (s, e) => changes++;
            try
            {
                // Assigning the value it already has must raise nothing; the change to "-x" raises
                // once and the reset in finally raises again, which is why two changes are
                // expected.
                property.Value = before;
                property.Value = before + "-x";
            }
            finally
            {
                property.Value = before;
            }

            Assert.Equal(2, changes);
        }

        [Fact]
        public void AScaleBoxHoldsANumberOrTheUnlimitedEntry()
        {
            using (InfinityComboBox box = new InfinityComboBox())
            {
                // Both an ordinary scale and the much larger 1e12 must read back exactly as set.
                box.Value = 2500;
                Assert.Equal(2500, box.Value);

                box.Value = 1e12;
                Assert.Equal(1e12, box.Value);
            }
        }

        [Theory]
        [InlineData("Slope( Band 1 )", "slope", "Band 1")]
        [InlineData("(HEIGHT(elev))", "height", "elev")]
        [InlineData("aspect (b)", "aspect", "b")]
        public void AGridFilterGivesItsMeasureAndBand(string filter, string type, string band)
        {
            // The measure comes back lower-case whatever its case in the filter, spaces and one
            // outer pair of parentheses around the whole filter are allowed, and the band is
            // returned trimmed.
            Assert.Equal(type, FilterParser.FindType(filter));
            Assert.Equal(band, FilterParser.GetBandName(filter));
        }

        [Theory]
        [InlineData("slope band")]
        [InlineData("slope((band))")]
        [InlineData("slope(band))")]
        [InlineData("slope(band")]
        [InlineData("depth(band)")]
        [InlineData(null)]
        public void AFilterThatIsNotOneMeasureOverOneBandGivesNoBand(string filter)
        {
            // Unbalanced or doubled parentheses, a missing pair, an unknown measure and null all
            // give the empty string rather than an exception.
            Assert.Equal("", FilterParser.GetBandName(filter));
        }
    }
}
