/*
 * Exercises editing controls by building real WinForms controls on a Form and checking how they
 * behave after ordinary calls. The grid tests share ShowGrid, which wraps one column style in a
 * table style, binds a grid to a table named Ranges and places the grid on a form. The editing
 * tests then call BeginEdit or the protected Edit and look for the TextBox that the column style
 * puts among the grid's controls. Each form is disposed by its using block, and that also disposes
 * the controls added to it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.Forms;
using Xunit;

namespace Autodesk.Gis.Forms.Tests
{
    public class EditingControlsTests
    {
        /// <summary>
        /// The table style's MappingName must equal the name of the bound list, or the grid ignores
        /// this column style. Every caller binds the table Ranges, either as a DataSet member or by
        /// the DataTable's own name.
        /// </summary>
        private static DataGrid ShowGrid(Form form, DataGridColumnStyle style, object source, string member, bool show = true)
        {
            var tableStyle = new DataGridTableStyle { MappingName = "Ranges" };
            tableStyle.GridColumnStyles.Add(style);
            var grid = new DataGrid { Dock = DockStyle.Fill };
            grid.TableStyles.Add(tableStyle);
            grid.SetDataBinding(source, member);
            form.Controls.Add(grid);
            // Passing false leaves the form hidden; the read-only test does this because it only
            // needs the grid's binding context.
            if (show)
                form.Show();
            return grid;
        }

        [Fact]
        public void EqualListItemsAreOneKeyInAHashSet()
        {
            // The set keeps one entry only if two separately built items with the same text and
            // value compare equal and hash alike.
            var items = new HashSet<ListItem> { new ListItem("2d line", 2), new ListItem("2d line", 2) };

            Assert.Single(items);
        }

        [Fact]
        public void TheTitleOfAPanelWithoutHelpIsHitUpToItsRightEnd()
        {
            // The test expects a point at x 190 of a 200-wide title to still count as title when
            // the last size argument is empty.
            int region = CollapsiblePanelRenderer.Instance.CheckRegion(190, 4, 200, new Size(9, 9), Size.Empty);

            Assert.Equal(CollapsiblePanelRenderer.REGION_TITLE, region);
        }

        [Fact]
        public void TheDoubleColumnEditsACellOfAGridBoundToADataSetMember()
        {
            var data = new DataSet();
            DataTable table = data.Tables.Add("Ranges");
            table.Columns.Add("Minimum", typeof(double));
            table.Rows.Add(2500.0);
            var style = new DoubleTextBoxColumnStyle { MappingName = "Minimum" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, style, data, "Ranges");
                grid.BeginEdit(style, 0);

                // Only the visible TextBox is taken, since the grid can hold other, hidden text
                // boxes. The expected text uses the current culture's format of 2500.
                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);
                Assert.Equal(2500.0.ToString(), box.Text);
            }
        }

        [Fact]
        public void AReadOnlyDoubleColumnOpensNoEditor()
        {
            var table = new DataTable("Ranges");
            table.Columns.Add("Minimum", typeof(double));
            table.Rows.Add(2500.0);
            var style = new EditableDoubleStyle { MappingName = "Minimum" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, style, table, "", false);
                // The protected Edit is called with readOnly true, and after that no TextBox may
                // appear on the grid.
                style.EditReadOnly((CurrencyManager)grid.BindingContext[table, ""]);

                Assert.Empty(grid.Controls.OfType<TextBox>());
            }
        }

        [Fact]
        public void AnEmptyTextCellOpensAnEmptyEditorAndStaysEmpty()
        {
            var table = new DataTable("Ranges");
            table.Columns.Add("Legend", typeof(string));
            table.Rows.Add(DBNull.Value);
            var style = new StringTextBoxColumnStyle { MappingName = "Legend" };
            using (var form = new Form())
            {
                DataGrid grid = ShowGrid(form, style, table, "");
                grid.BeginEdit(style, 0);

                TextBox box = grid.Controls.OfType<TextBox>().Single(t => t.Visible);
                Assert.Equal("", box.Text);
                // Ending the edit with nothing typed must leave the cell as DBNull rather than an
                // empty string.
                style.EndEditing(false);
                Assert.Equal(DBNull.Value, table.Rows[0]["Legend"]);
            }
        }

        [Fact]
        public void ASingleSelectTreeLetsBeforeSelectCancelTheSelection()
        {
            using (var form = new Form())
            {
                var tree = new MultiSelectTreeView { MultiSelect = false };
                form.Controls.Add(tree);
                form.Show();
                TreeNode node = tree.Nodes.Add("pipes");
                int asked = 0;
                // The handler counts each call and cancels it, so the selection below must not
                // happen.
                tree.BeforeSelect += (s, e) => { asked++; e.Cancel = true; };

                ((TreeView)tree).SelectedNode = node;

                Assert.Equal(1, asked);
                Assert.Null(((TreeView)tree).SelectedNode);
            }
        }
    
        // reaches the protected Edit with the readOnly argument that a Windows grid passes for a
        // read-only column
        private sealed class EditableDoubleStyle : DoubleTextBoxColumnStyle
        {
            /// <summary>
            /// The arguments follow DataGridColumnStyle.Edit: row 0, an 80 by 20 cell, readOnly
            /// true, no display text and a visible cell.
            /// </summary>
            public void EditReadOnly(CurrencyManager source) => Edit(source, 0, new Rectangle(0, 0, 80, 20), true, null, true);
        }
    }
}
