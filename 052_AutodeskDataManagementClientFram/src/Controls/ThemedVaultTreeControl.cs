/*
 * Tree control that takes its empty-state text color from the theme's browser text color and
 * builds its customization adapter from grid preferences for the configuration's connection.
 * Unlike the browser variant, it uses the plain TreeCustomizationAdapter, but it still hands over
 * the BarAndDockingController property. Its attributes hide it from designers and from editor
 * member lists.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    using DevExpress.XtraBars;
    using DevExpress.XtraTreeList;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

    using Autodesk.DataManagement.Client.Framework.Forms.Controls;
    using Autodesk.DataManagement.Client.Framework.Forms.Internal;
    using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
    using Autodesk.DataManagement.Client.Framework.Forms.Services;
    using System.ComponentModel;
    using System.Windows.Forms;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ThemedVaultTreeControl : VaultTreeControl
    {
        public BarAndDockingController BarAndDockingController { get; set; }

        public ThemedVaultTreeControl()
        {
            emptyForColor = ThemeState.BrowserTextColor;
        }

        private protected override TreeCustomizationAdapter InitCustomizationAdapter(VaultTreeControl.Configuration initialConfiguration, CustomTreeList treeList)
        {
            // Preferences come from the connection in the initial configuration passed in, not
            // from a field on this control.
            IApplicationPreferencesService gridPreferencesService = Library.GridPreferences.GetGridPreferences(initialConfiguration.Connection);

            return new TreeCustomizationAdapter(treeList, gridPreferencesService, initialConfiguration.PersistenceKey, initialConfiguration.InitalQuickListColumns, this, BarAndDockingController);
        }

    }
}
