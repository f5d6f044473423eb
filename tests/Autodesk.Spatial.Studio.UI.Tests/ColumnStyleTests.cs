using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class ColumnStyleTests
    {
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
                InfinityComboBox box = grid.Controls.OfType<InfinityComboBox>().Single();
                Assert.True(box.Visible);
                Assert.Equal(10000.0, box.Value);

                box.Value = 2500;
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
                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);
                Assert.Equal("Roads", box.Text);

                box.Text = "Main roads";
                style.EndEditing();

                Assert.Equal("Main roads", table.Rows[0]["Legend"]);
                Assert.False(box.Visible);
            }
        }
    }
}
