/*
 * Checks two grid colour previews by painting them into bitmaps and reading single pixels back.
 * The first test builds a layer with two scale ranges and puts a preview column in a DataGridView.
 * It then paints the second row's cell through DataGridViewCell's non-public Paint method. The
 * second test paints a theme preview control through Control's non-public OnPaint. Every assertion
 * compares ARGB values at fixed coordinates, so the expected colours depend on the bitmap sizes
 * and the sample points together.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridPreviewTests
    {
        /// <summary>
        /// Builds a colour rule with an empty legend label and the given ARGB hex colour; an empty
        /// filter makes the rule the range's catch-all.
        /// </summary>
        private static GridColorRule Rule(string filter, string color)
        {
            return new GridColorRule { Filter = filter, LegendLabel = "", Color = new GridColor { ExplicitColor = color } };
        }

        [Fact]
        public void TheScaleRangePreviewCellDrawsTheBandsValuesInTheColoursOfItsRangesRules()
        {
            var grid = new MgdGisGrid();
            // The band spans heights 0 to 1000, so the filter Height(elev) < 250 covers the lowest
            // quarter of that span.
            grid.Bands.Add(new MgdGisBand { Name = "elev", MinZ = 0, MaxZ = 1000 });
            var layer = new GridLayerDefinition();
            // This first range has no rules and exists so that row 1 maps to a second range that
            // has them.
            layer.GridScaleRanges.Add(new GridScaleRange { ColorStyle = new GridColorStylization() });
            var range = new GridScaleRange { ColorStyle = new GridColorStylization() };
            range.ColorStyle.ColorRules.Add(Rule("(Height(elev) < 250)", "FFFF0000"));
            range.ColorStyle.ColorRules.Add(Rule("", "FF00FF00"));
            layer.GridScaleRanges.Add(range);

            using (var form = new Form())
            {
                var view = new DataGridView { AllowUserToAddRows = false };
                view.Columns.Add(new DataGridViewGisGridPreviewColumn(layer));
                form.Controls.Add(view);
                // Both rows point at the same grid; the row index, not the helper, decides which
                // scale range a row previews.
                view.Rows.Add(new ScaleRangePreviewHelper { GisGrid = grid });
                view.Rows.Add(new ScaleRangePreviewHelper { GisGrid = grid });
                // Row 0 takes the current cell, so row 1, the one painted below, is not the
                // current row.
                view.CurrentCell = view.Rows[0].Cells[0];
                DataGridViewCell cell = view.Rows[1].Cells[0];
                // painted by hand without the text part: Mono's base cell painting fails on a cell with no formatted value

                using (var bitmap = new Bitmap(102, 20))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // The bounds match the 102 by 20 bitmap, and the row index 1 passed below
                        // makes the cell preview the second range; only the Background and Border
                        // parts are requested.
                        var bounds = new Rectangle(0, 0, 102, 20);
                        typeof(DataGridViewCell).GetMethod("Paint", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(cell, new object[] { g, bounds, bounds, 1, DataGridViewElementStates.None, cell.Value, null, "",
                                new DataGridViewCellStyle { BackColor = Color.White, SelectionBackColor = Color.Blue }, new DataGridViewAdvancedBorderStyle(), DataGridViewPaintParts.Background | DataGridViewPaintParts.Border });
                    }

                    // the second row previews the second range: the lowest quarter of the band is red, the rest the else rule's green
                    Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
                    // x = 80 lies well past the quarter mark near pixel 25 of the 102-pixel width,
                    // so it samples the else rule's part.
                    Assert.Equal(Color.FromArgb(255, 0, 255, 0).ToArgb(), bitmap.GetPixel(80, 10).ToArgb());
                }
                // disposed cells leave the idle manager, so their idle work does not outlive this test
                foreach (DataGridViewRow row in view.Rows)
                    row.Cells[0].Dispose();
            }
        }

        [Fact]
        public void TheThemePreviewShowsTheThemesRuleColoursSideBySide()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("", "FFFF0000"));
            style.ColorRules.Add(Rule("", "FF0000FF"));
            // The control is sized like the bitmap, so its ClientRectangle covers the whole image
            // handed to OnPaint.
            using (var preview = new GridThemeColorPreview { Size = new Size(104, 24) })
            {
                // Both rules have empty filters and the grid has no bands; the test expects the
                // rules in order, the first on the left.
                preview.SetContents(style, new MgdGisGrid());
                // OnPaint is protected, so it is reached through reflection with a PaintEventArgs
                // over the bitmap's Graphics.
                MethodInfo onPaint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
                using (var bitmap = new Bitmap(104, 24))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        onPaint.Invoke(preview, new object[] { new PaintEventArgs(g, preview.ClientRectangle) });

                    // y = 12 is the middle row of the 24-pixel height; x = 20 falls in the left
                    // half and x = 80 in the right half of the 104-pixel width.
                    Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), bitmap.GetPixel(20, 12).ToArgb());
                    Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), bitmap.GetPixel(80, 12).ToArgb());
                    // the 2-pixel margin stays white
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                }

            }
        }
    }
}
