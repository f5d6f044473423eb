/*
 * Checks that a grid band detail editor given a colour style and then null stops tracking the
 * first style. A rule added to that style afterwards leaves the group box on the missing-theme
 * text.
 */
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridBandDetailEditorTests
    {
        private static GridColorRule Rule(string filter)
        {
            return new GridColorRule { Filter = filter, LegendLabel = "", Color = new GridColor { ExplicitColor = "FFFF0000" } };
        }

        [Fact]
        public void TheBandDetailEditorSwitchedToNoThemeLeavesTheThemeItShowedBefore()
        {
            var style = new GridColorStylization();
            // One Height rule on band elev, from 0 to below 5, gives the editor a theme to show
            // first.
            style.ColorRules.Add(Rule("(Height(elev) >= 0 And Height(elev) < 5)"));
            var layer = new GridLayerDefinition();
            layer.GridScaleRanges.Add(new GridScaleRange { MinScale = 0, MaxScale = 1e12, ColorStyle = style });
            using (var form = new Form())
            {
                var editor = new GridBandDetailEditor();
                form.Controls.Add(editor);
                editor.SetContents(layer, layer.GridScaleRanges[0], style, "elev", "Height");

                // Null switches the editor to no theme. The rule added next goes into the style
                // shown before, and the group box must still read the missing-theme text.
                editor.SetContents(layer, layer.GridScaleRanges[0], null, "elev", "Height");
                style.ColorRules.Add(Rule("(Height(elev) >= 5 And Height(elev) < 9)"));

                Assert.Equal(LocalizedStringsS.GetString("ScaleRangeGroupTextMissing"), editor.Controls.Find("groupBox", true)[0].Text);
            }
        }
    }
}
