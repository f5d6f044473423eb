using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public partial class VaultBrowserControl
    {
        /// <summary>
        /// Creates the grid's customization adapter, with the grid preferences of the connection;
        /// a themed browser creates a themed one.
        /// </summary>
        protected virtual GridCustomizationAdapter InitCustomizationAdapter(GridControl grid)
        {
            // Preferences are resolved per connection.
            IApplicationPreferencesService appPreferencesService = Forms.Library.GridPreferences.GetGridPreferences(m_vltConn);
            return new GridCustomizationAdapter(grid,
                                                this,
                                                appPreferencesService,
                                                m_config.PersistenceKey,
                                                m_config.InitalQuickListColumns,
                                                this);
        }

        /// <summary>
        /// Gives each cell of the detail view the editor that the cell editor manager keeps for its
        /// column's property; cells of columns without a property keep the column's editor.
        /// </summary>
        private void detailGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            PropertyDefinition propDef;
            if (m_editorManager == null || m_config == null || e.Column == null ||
                !m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out propDef))
            {
                return;
            }
            RepositoryItem editor = m_editorManager.GetEditor(propDef);
            if (editor != null)
            {
                e.RepositoryItem = editor;
            }
        }
    }
}
