/*
 * Builds a distributed-configurations grid over two display items inside a shown form, then drives
 * it the way a user would. It finds the inner DataGridView by name and ticks checkbox cells
 * through the grid's full edit cycle: BeginEdit, set the edited value, mark the cell dirty, then
 * EndEdit. The change counter, the items' IsDistributed flags and reset mode are all checked
 * against that one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The grid of distributed configurations: group order, marking items, reset mode.</summary>
    public class DistributedConfigurationsGridTests
    {
        private static DistributedConfigurationItemDisplayData Item(string group, string name)
        {
            // The id joins group and name with a dot, so Item("A", "Styles") gets the id
            // "A.Styles".
            return new DistributedConfigurationItemDisplayData(group, group, name, group + "." + name);
        }

        /// <summary>Ticks the distributed box of a row as a click does; false when the grid refuses the edit.</summary>
        private static bool TickDistributed(DataGridView grid, int row)
        {
            DataGridViewCell cell = grid.Rows[row].Cells.Cast<DataGridViewCell>().Single(c => c is DataGridViewCheckBoxCell);
            grid.CurrentCell = cell;
            // A false BeginEdit means the grid refuses the edit, as it does in reset mode; the
            // tick is then never attempted and the caller sees false.
            if (!grid.BeginEdit(false))
                return false;
            ((DataGridViewCheckBoxCell)cell).EditingCellFormattedValue = true;
            // Marking the current cell dirty before EndEdit is what lets the grid commit the new
            // check value to the bound item.
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
            return true;
        }

        [Fact]
        public void Grid_ListsGroupsInTheGivenOrderMarksItemsAndRefusesEditsInResetMode()
        {
            var a = Item("A", "Styles");
            var b = Item("B", "Rules");
            var dataset = new List<DistributedConfigurationDataToDisplayBase> { a, b };
            using (var form = new Form())
            using (var control = new DistributedConfigurationsGridControl(dataset, new List<string> { "B", "A" }, false))
            {
                int changes = 0;
                control.OnDistributedChanged += (s, e) => changes++;
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                // Showing the form creates the controls, so the grid's rows exist before they are
                // read.
                form.Show();
                var grid = (DataGridView)control.Controls.Find("m_configurationsGridControl", true).Single();

                // groups follow the given order, not the alphabet
                Assert.Same(b, grid.Rows[0].DataBoundItem);
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                Assert.Same(b, control.GetSelectedItems().Single());

                Assert.True(TickDistributed(grid, 0));
                Assert.Equal(1, changes);
                Assert.True(b.IsDistributed);
                Assert.Same(dataset, control.GetDataset());

                // in reset mode the distributed boxes are shown but cannot be changed
                control.SetResetMode(true);
                // Row 1 holds item a, because the order "B", "A" puts b first; reset mode refuses
                // the edit there, so a stays undistributed.
                Assert.False(TickDistributed(grid, 1));
                Assert.False(a.IsDistributed);
            }
        }
    }
}
