/*
 * Browser control that keeps the base browser behaviour under the default WinForms theme and
 * otherwise uses a themed grid customization adapter and theme colors for layout-view cells. The
 * adapter receives whatever BarAndDockingController holds at the moment InitCustomizationAdapter
 * runs.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;

using System.ComponentModel.Design;
using System.Windows.Forms;




namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public class ThemedVaultBrowserControl : VaultBrowserControl
    {
        public BarAndDockingController BarAndDockingController { get; set; }
        /// <summary>
        /// Builds the adapter from grid preferences looked up for m_vltConn, plus the
        /// configuration's persistence key and initial quick-list columns; this control is passed
        /// in two parameter positions.
        /// </summary>
        protected override GridCustomizationAdapter InitCustomizationAdapter(GridControl grid)
        {
            IApplicationPreferencesService gridPreferencesService = Library.GridPreferences.GetGridPreferences(m_vltConn);
             
            return new ThemedGridCustomizationAdapter(grid, this, gridPreferencesService, m_config.PersistenceKey, m_config.InitalQuickListColumns,this, BarAndDockingController);
        }
        protected override void SetBackColors(LayoutView loView, RowCellCustomDrawEventArgs e)
        {
            // With the default theme the base colors are kept, and the return stops the theme
            // colors below from overwriting them.
            if (Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WinFormsTheme.Instance.IsDefault)
            {
                base.SetBackColors(loView, e);
                return;
            }
            // Otherwise both the text and background colors of the cell come from ThemeState,
            // replacing what the event's appearance held.
            e.Appearance.ForeColor = Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.BrowserTextColor;

            e.Appearance.BackColor = Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.EditableGridBackgroundColor;
        }
    }
}
