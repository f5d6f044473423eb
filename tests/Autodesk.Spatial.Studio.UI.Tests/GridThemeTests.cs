/*
 * Tests the colour blend of a grid theme and the dialog that drives it. InterpolateSymbolizations
 * takes a style's first and last rule and rewrites the explicit colour of every rule on a linear
 * blend between them, channel by channel. The dialog test changes the start colour in its combo
 * box and expects the blend written to the rules on OK.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridThemeTests
    {
        /// <summary>
        /// Builds a rule that carries only an explicit colour; the filter and legend label are left
        /// unset.
        /// </summary>
        private static GridColorRule Rule(string color)
        {
            return new GridColorRule { Color = new GridColor { ExplicitColor = color } };
        }

        [Fact]
        public void AGridThemeSpreadsItsColoursEvenlyFromTheFirstRuleToTheLast()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("FF000000"));
            // The middle rule's own colour plays no part: the blend overwrites it.
            style.ColorRules.Add(Rule("12345678"));
            style.ColorRules.Add(Rule("FFFFFFFF"));

            // With three rules the middle one sits halfway, so each channel becomes 0 + 0.5 × 255
            // = 127.5, which the next assertions expect as 7F.
            GridThemeStyleInterpolator.InterpolateSymbolizations(style.ColorRules[0], style.ColorRules[2], style);

            Assert.Equal("FF000000", style.ColorRules[0].Color.ExplicitColor);
            // channels are truncated: 127.5 gives 7F
            Assert.Equal("FF7F7F7F", style.ColorRules[1].Color.ExplicitColor);
            Assert.Equal("FFFFFFFF", style.ColorRules[2].Color.ExplicitColor);
        }

        [Fact]
        public void AnEmptyEndColourEmptiesEveryRuleOfTheTheme()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("FF000000"));
            style.ColorRules.Add(Rule(""));

            // The first rule had a colour of its own and still ends up empty, because the end
            // colour is empty.
            GridThemeStyleInterpolator.InterpolateSymbolizations(style.ColorRules[0], style.ColorRules[1], style);

            Assert.Equal("", style.ColorRules[0].Color.ExplicitColor);
            Assert.Equal("", style.ColorRules[1].Color.ExplicitColor);
        }

        [Fact]
        public void TheBandColourDialogBlendsTheBandsFromTheChosenEndColoursOnOk()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("FF000000"));
            style.ColorRules.Add(Rule("FF000000"));
            style.ColorRules.Add(Rule("FFFFFFFF"));

            using (var editor = new GridThemeColorEditor())
            {
                editor.SetRules(style);
                // The dialog is shown so that its controls exist and Controls.Find can reach them
                // by name through nested containers.
                editor.Show();
                ((ColorComboBox)editor.Controls.Find("fromColorComboBox", true)[0]).Color = Color.FromArgb(255, 0, 0, 255);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();

                Assert.Equal(DialogResult.OK, editor.DialogResult);
            }

            // The rules are read after the dialog is disposed: the blend was written into the
            // style's own rule objects on OK.
            Assert.Equal("FF0000FF", style.ColorRules[0].Color.ExplicitColor);
            // Blending 0000FF into FFFFFF keeps blue at FF while red and green go from 00 to FF,
            // giving 7F for the middle rule.
            Assert.Equal("FF7F7FFF", style.ColorRules[1].Color.ExplicitColor);
            Assert.Equal("FFFFFFFF", style.ColorRules[2].Color.ExplicitColor);
        }
    }
}
