/*
 * Shows the manage dialog over the copy-design connector and an in-memory configuration manager.
 * It ticks the distributed box of the first grid row through the grid's edit cycle and presses
 * Apply. The manager's stored group for the connector must then hold exactly that row's item id,
 * mapped to the value the connector reports for it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The dialog that chooses which copy-design settings the vault distributes.</summary>
    public class ManageDistributedConfigurationsDialogTests
    {
        /// <summary>The vault's distributed settings, kept in memory.</summary>
        private class MemoryManager : IDistributedConfigurationManager
        {
            /// <summary>
            /// Maps a group id to that group's item ids and values. Set stores the given dictionary
            /// as it is, while Get hands out a copy, so changing a returned map does not change the
            /// stored group.
            /// </summary>
            public readonly Dictionary<string, Dictionary<string, string>> Groups = new Dictionary<string, Dictionary<string, string>>();

            public Dictionary<string, string> GetDistributedConfigurationCollection(string groupId)
            {
                Dictionary<string, string> values;
                // An unknown group gives an empty map rather than null.
                return Groups.TryGetValue(groupId, out values) ? new Dictionary<string, string>(values) : new Dictionary<string, string>();
            }

            public void SetDistributedConfigurationCollectionByGroupId(string groupId, Dictionary<string, string> configurations)
            {
                Groups[groupId] = configurations;
            }

            /// <summary>
            /// Processing a connector does nothing here; only the get and set calls take part.
            /// </summary>
            public void ProcessConnector(IDistributedConfigurationConnector dCConnector)
            {
            }
        }

        [Fact]
        public void Apply_DistributesTheTickedSettingWithItsLocalValue()
        {
            var manager = new MemoryManager();
            var connector = new CopyDesignDistributedConfigurationConnector();
            using (var dialog = new ManageDistributedConfigurationsDialog(manager, new List<IDistributedConfigurationConnector> { connector }, false))
            {
                dialog.Show();
                var grid = (DataGridView)dialog.Controls.Find("m_configurationsGridControl", true).Single();
                var apply = (Button)dialog.Controls.Find("m_simpleButtonApply", true).Single();

                var row = (DistributedConfigurationItemDisplayData)grid.Rows[0].DataBoundItem;
                DataGridViewCell cell = grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c is DataGridViewCheckBoxCell);
                grid.CurrentCell = cell;
                // BeginEdit has to succeed, or the tick below would never reach the row.
                Assert.True(grid.BeginEdit(false));
                ((DataGridViewCheckBoxCell)cell).EditingCellFormattedValue = true;
                // Marking the cell dirty before EndEdit commits the tick to the bound row, after
                // which Apply is expected to be enabled.
                grid.NotifyCurrentCellDirty(true);
                grid.EndEdit();
                Assert.True(apply.Enabled);

                apply.PerformClick();

                // only the ticked setting is distributed, with the value the connector holds
                var distributed = manager.Groups[connector.GroupId];
                Assert.Equal(new[] { row.DistributedConfigurationItemId }, distributed.Keys.ToArray());
                // The expected value comes from a fresh read of the connector's group, so the
                // stored value must be the local one at the time of Apply.
                Assert.Equal(connector.GetDistributedConfigurationGroup()[row.DistributedConfigurationItemId].Value,
                             distributed[row.DistributedConfigurationItemId]);
            }
        }
    }
}
