/*
 * Puts each DataGrid column style through a real edit. ShowGrid binds a one-row table to a grid
 * through a table style that holds the column, and BeginEdit places the column's editor control in
 * the grid's Controls. The test changes that control, then EndEditing or grid.EndEdit writes the
 * value back to the row and hides the editor. The last test calls the label column's protected
 * Paint onto a bitmap to check that the row painted after an annotation row still gets a preview.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class ColumnStyleTests
    {
        /// <summary>
        /// The table style's MappingName equals the table name, which makes the grid use it and so
        /// the column style; the form is shown before any edit starts.
        /// </summary>
        private static DataGrid ShowGrid(Form form, DataTable table, DataGridColumnStyle style)
        {
            var tableStyle = new DataGridTableStyle { MappingName = table.TableName };
            tableStyle.GridColumnStyles.Add(style);
            var grid = new DataGrid { Dock = DockStyle.Fill };
            grid.TableStyles.Add(tableStyle);
            grid.DataSource = table;
            form.Controls.Add(grid);
            form.Show();
            return grid;
        }

        [Fact]
        public void TheScaleColumnEditsTheCellThroughItsInfinityBoxAndWritesTheValueBack()
        {
            var table = new DataTable("Ranges");
            table.Columns.Add("MaxScale", typeof(double));
            table.Rows.Add(10000.0);
            var style = new ScaleRangeColumnStyle { MappingName = "MaxScale" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, table, style);
                grid.BeginEdit(style, 0);
                // BeginEdit on row 0 places the column's InfinityComboBox in the grid's Controls,
                // loaded with the cell value 10000.
                InfinityComboBox box = grid.Controls.OfType<InfinityComboBox>().Single();
                Assert.True(box.Visible);
                Assert.Equal(10000.0, box.Value);

                box.Value = 2500;
                // EndEditing writes the box's 2500 into the double column as 2500.0 and hides the
                // box.
                style.EndEditing();

                Assert.Equal(2500.0, (double)table.Rows[0]["MaxScale"]);
                Assert.False(box.Visible);
            }
        }

        [Fact]
        public void TheTextColumnEditsTheCellThroughItsTextBoxAndWritesTheTextBack()
        {
            var table = new DataTable("Rules");
            table.Columns.Add("Legend", typeof(string));
            table.Rows.Add("Roads");
            var style = new StringTextBoxColumnStyle { MappingName = "Legend" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, table, style);
                grid.BeginEdit(style, 0);
                // Only the visible TextBox is taken as this cell's editor.
                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);
                Assert.Equal("Roads", box.Text);

                box.Text = "Main roads";
                style.EndEditing();

                Assert.Equal("Main roads", table.Rows[0]["Legend"]);
                Assert.False(box.Visible);
            }
        }

        [Fact]
        public void TheBandColourColumnEditsTheRuleColourThroughItsColourBoxAndWritesItBack()
        {
            // FFFF0000 is an ARGB hex string: alpha FF, red FF, green and blue 00, which is the
            // solid red the box shows below.
            var gridRule = new GridColorRule { Filter = "(Height(Band 1) >= 100 And Height(Band 1) < 200)", LegendLabel = "", Color = new GridColor { ExplicitColor = "FFFF0000" } };
            // The parser turns the grid rule into GisGridColorRule items, and the first one is put
            // into the cell itself, so the column edits the rule object.
            var rule = (GisGridColorRule)new GisGridColorRuleParser().Parse(gridRule).Items[0];
            var table = new DataTable("Rules");
            table.Columns.Add("Color", typeof(object));
            table.Rows.Add(rule);
            var style = new GisGridBandDetailColorColumnStyle { MappingName = "Color" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, table, style);
                grid.BeginEdit(style, 0);
                ColorComboBox box = grid.Controls.OfType<ColorComboBox>().Single();
                Assert.True(box.Visible);
                // Colours are compared through ToArgb because Color equality also weighs
                // named-colour state, not just the channels.
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), box.Color.ToArgb());

                box.Color = Color.FromArgb(0, 0, 255);
                style.EndEditing();

                // The new blue reaches both the parsed rule's ForegroundColor and the source
                // rule's ExplicitColor, which becomes FF0000FF: alpha FF, blue FF.
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), rule.ForegroundColor.ToArgb());
                Assert.Equal("FF0000FF", gridRule.Color.ExplicitColor);
                Assert.False(box.Visible);
            }
        }

        [Fact]
        public void TheGridFilterColumnEditsTheFilterTextAndWritesItBack()
        {
            var table = new DataTable("Rules");
            table.Columns.Add("Filter", typeof(string));
            table.Rows.Add("(Height(Band 1) < 200)");
            var style = new GisGridFilterColumnStyle { MappingName = "Filter" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, table, style);
                grid.BeginEdit(style, 0);
                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);
                Assert.Equal("(Height(Band 1) < 200)", box.Text);

                box.Text = "(Height(Band 1) < 300)";
                style.EndEditing();

                Assert.Equal("(Height(Band 1) < 300)", table.Rows[0]["Filter"]);
                Assert.False(box.Visible);
            }
        }

        [Fact]
        public void TheNumberColumnKeepsTheCellWhenTheTypedTextIsNoNumber()
        {
            var table = new DataTable("Ranges");
            table.Columns.Add("MinScale", typeof(double));
            table.Rows.Add(500.0);
            var style = new DoubleTextBoxColumnStyle { MappingName = "MinScale" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, table, style);
                grid.BeginEdit(style, 0);
                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);

                // Text that does not parse as a number is dropped by EndEditing: the cell keeps
                // 500.0 and the box is still hidden.
                box.Text = "abc";
                style.EndEditing();

                Assert.Equal(500.0, (double)table.Rows[0]["MinScale"]);
                Assert.False(box.Visible);
            }
        }

        [Fact]
        public void TheGridFilterColumnStoresTheFilterTypedIntoAnEmptyCellWhenTheGridCommits()
        {
            var table = new DataTable("Rules");
            table.Columns.Add("Filter", typeof(string));
            table.Rows.Add(System.DBNull.Value);
            var style = new GisGridFilterColumnStyle { MappingName = "Filter" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, table, style);
                grid.BeginEdit(style, 0);
                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);

                box.Text = "(Height(Band 1) < 300)";
                // The cell started as DBNull, and here the grid ends the edit with EndEdit and
                // abort false, not the column's EndEditing; the typed filter is still stored.
                grid.EndEdit(style, 0, false);

                Assert.Equal("(Height(Band 1) < 300)", table.Rows[0]["Filter"]);
            }
        }

        [Fact]
        public void TheLabelColumnSkipsThePreviewOfAnAnnotationRowButNotOfTheRowPaintedAfterIt()
        {
            // a composite rule whose one symbol is a point text with both label colours: an annotation, which has no preview
            var text = new Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition { PointUsage = new Autodesk.Gis.ObjectModels.SymbolDefinition.PointUsage() };
            text.Graphics.GraphicBases.Add(new Autodesk.Gis.ObjectModels.SymbolDefinition.Text { Content = "'A'" });
            text.ParameterDefinition.Parameters.Add(new Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter { Identifier = "TEXTCOLOR", DataType = Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.SolidColor });
            text.ParameterDefinition.Parameters.Add(new Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter { Identifier = "GHOSTCOLOR", DataType = Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.PlottableColor });
            var annotation = new CompositeRule();
            annotation.CompositeSymbolization.SymbolInstances.Add(new SymbolInstance { SimpleSymbolDefinition = text, GeometryContext = GeometryContextType.Point });
            // The area row gets a solid red fill, so its preview can differ from a white
            // background.
            var area = new AreaRule { AreaSymbolization2D = new AreaSymbolizationFill { Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FFFF0000", BackgroundColor = "FFFF0000" } } };

            var table = new DataTable("Rules");
            table.Columns.Add("Label", typeof(object));
            table.Rows.Add(annotation);
            table.Rows.Add(area);
            var style = new LabelColumnStyle(new Autodesk.MisaLor.Studio.UIContext.StudioStyleEditorContext(null, null), new VectorLayerDefinition(), new AreaTypeStyle()) { MappingName = "Label" };
            using (var form = new Form())
            using (var bitmap = new Bitmap(120, 20))
            using (var g = Graphics.FromImage(bitmap))
            {
                // a read-only grid: the column opens no label dialog when the grid takes the focus
                var tableStyle = new DataGridTableStyle { MappingName = table.TableName };
                tableStyle.GridColumnStyles.Add(style);
                var grid = new DataGrid { Dock = DockStyle.Fill, ReadOnly = true };
                grid.TableStyles.Add(tableStyle);
                grid.DataSource = table;
                form.Controls.Add(grid);
                form.Show();
                // This is the form's CurrencyManager for the table, which Paint reads the rows
                // from.
                var source = (CurrencyManager)form.BindingContext[table];
                // Paint with Graphics, bounds, source and row number is protected in
                // DataGridColumnStyle, so it is found with non-public instance flags and picked
                // out by its parameter types.
                var paint = typeof(LabelColumnStyle).GetMethod("Paint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                    null, new[] { typeof(Graphics), typeof(Rectangle), typeof(CurrencyManager), typeof(int) }, null);
                var bounds = new Rectangle(0, 0, 120, 20);

                paint.Invoke(style, new object[] { g, bounds, source, 0 });
                // Row 0, the annotation, is painted first and then wiped to black, so the bitmap
                // holds nothing of it when row 1 is painted over the same bounds.
                g.Clear(Color.Black);
                paint.Invoke(style, new object[] { g, bounds, source, 1 });

                // the second row is not the current one: its background is white, and its preview lies left of the button
                bool drawn = false;
                // Scans the left 60 of the 120 pixel columns, 1200 pixels in all, for any pixel
                // that is not white.
                for (int x = 0; x < 60; x++)
                    for (int y = 0; y < 20; y++)
                        drawn |= bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
                Assert.True(drawn);
                // The style sits outside the using blocks, so it is disposed by hand.
                style.Dispose();
            }
        }
    }
}
