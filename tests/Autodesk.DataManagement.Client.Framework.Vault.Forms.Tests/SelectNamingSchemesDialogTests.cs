/*
 * Checks the naming scheme dialog against a model offering two active file schemes, with Alpha
 * both selected and default. The test registers the vault application preferences manager in the
 * runtime's services if it is absent, waits for OK to become enabled, then edits the grid's check
 * box cells as a user would. The grid keeps the default ticked and selected, and moving the
 * default to another scheme selects that scheme. Pressing OK writes the grid back into the model,
 * which is checked after the dialog is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The dialog that picks the naming schemes copy design offers, and the default of each entity class.</summary>
    public class SelectNamingSchemesDialogTests
    {
        /// <summary>
        /// A numbering scheme with no fields that is always active; its persistent id is the
        /// numeric id as text.
        /// </summary>
        private class Scheme : NumberingScheme
        {
            private readonly EntityClass m_entityClass;
            private readonly string m_name;
            private readonly long m_id;

            public Scheme(EntityClass entityClass, string name, long id)
            {
                m_entityClass = entityClass;
                m_name = name;
                m_id = id;
            }

            public override IEnumerable<NumberingSchemeField> Fields { get { return new NumberingSchemeField[0]; } }
            public override EntityClass EntityClass { get { return m_entityClass; } }
            public override long ID { get { return m_id; } }
            public override string PersistentID { get { return m_id.ToString(); } }
            public override string Name { get { return m_name; } }
            public override bool IsActive { get { return true; } }
        }

        /// <summary>
        /// Finds a row's cell by the bound property name of its column, so the test does not depend
        /// on column order.
        /// </summary>
        private static DataGridViewCell Cell(DataGridView grid, int row, string field)
        {
            return grid.Rows[row].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.DataPropertyName == field);
        }

        /// <summary>Clicks a check box cell as a user does; false when the grid refuses the edit.</summary>
        private static bool Tick(DataGridView grid, DataGridViewCell cell, bool value)
        {
            // BeginEdit acts on the current cell, so the cell is made current first; when the edit
            // is refused the method returns before any value is set.
            grid.CurrentCell = cell;
            if (!grid.BeginEdit(false))
                return false;
            ((DataGridViewCheckBoxCell)cell).EditingCellFormattedValue = value;
            // Marking the cell dirty before EndEdit commits the check box change the way a real
            // click would.
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
            return true;
        }

        [Fact]
        public void TickingAnotherDefault_MovesTheDefaultSelectsTheSchemeAndOkStoresIt()
        {
            // nothing in the library registers the vault preferences manager the model reads, so the test does
            if (!Runtime.Instance.Services.Contains<IVaultApplicationPreferencesManager>())
                Runtime.Instance.Services.DemandCreateAdd<IVaultApplicationPreferencesManager, VaultApplicationPreferencesManager>();
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var file = new EntityClass("FILE", "FILE", "File", true, true, true, true, true, true, true, true, true, true);
            var a = new Scheme(file, "Alpha", 1);
            var b = new Scheme(file, "Beta", 2);
            // Both schemes are offered; Alpha is then made both selected and default.
            var model = new SelectedNumberingSchemesModel(conn, new string[0], "help", null, new NumberingScheme[] { a, b });
            model.SetSelectedSchemes(new NumberingScheme[] { a });
            model.SetDefaultSchemes(new NumberingScheme[] { a });

            using (var dialog = new SelectNamingSchemesDialog(conn, model))
            {
                dialog.Show();
                var ok = (Button)dialog.Controls.Find("btnOK", true).Single();
                // Up to 200 rounds of 10 ms, about two seconds, for the dialog to finish loading
                // and enable OK.
                for (int i = 0; i < 200 && !ok.Enabled; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.True(ok.Enabled);
                var grid = (DataGridView)dialog.Controls.Find("gridControlNamingSchemes", true).Single();
                Assert.Equal(2, grid.Rows.Count);
                Assert.True((bool)Cell(grid, 0, "IsCopyDesignDefault").Value);

                // the default cannot be unticked, nor its selection taken away
                Assert.True(Tick(grid, Cell(grid, 0, "IsCopyDesignDefault"), false));
                Assert.True((bool)Cell(grid, 0, "IsCopyDesignDefault").Value);
                Assert.False(Tick(grid, Cell(grid, 0, "IsSelected"), false));

                // ticking Beta's default selects Beta and clears Alpha's default
                Assert.True(Tick(grid, Cell(grid, 1, "IsCopyDesignDefault"), true));
                // Beta becomes selected along with its default, and Alpha loses its default.
                Assert.True((bool)Cell(grid, 1, "IsSelected").Value);
                Assert.False((bool)Cell(grid, 0, "IsCopyDesignDefault").Value);

                ok.PerformClick();
            }

            // After disposal the model reflects the OK: Beta is the default and both schemes are
            // selected.
            Assert.True(model.IsDefaultScheme(b));
            Assert.False(model.IsDefaultScheme(a));
            Assert.True(model.IsSchemeSelected(a));
            Assert.True(model.IsSchemeSelected(b));
        }
    }
}
