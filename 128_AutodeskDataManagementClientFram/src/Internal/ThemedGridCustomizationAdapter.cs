/*
 * Grid customization adapter whose only change from its base is theming: its empty-value color
 * comes from the current theme's browser text color. It also applies the base common look-and-feel
 * only while the default WinForms theme is active.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DesignResource = Autodesk.DataManagement.Client.Framework.Forms.Resource;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class ThemedGridCustomizationAdapter : GridCustomizationAdapter
    {
        public ThemedGridCustomizationAdapter(GridControl gridControl, Control containerControl, IApplicationPreferencesService prefService,
                                              string contextKey, IEnumerable<string> initalQuickListColumns, Autodesk.DataManagement.Client.Framework.Forms.Controls.IGridCustomizationProvider customizationProvider, BarAndDockingController barAndDockingController = null) :
                                              base(gridControl, containerControl, prefService, contextKey, initalQuickListColumns, customizationProvider, barAndDockingController)
        {
            // This runs after the base constructor, so the theme color replaces any value the base
            // constructor left in emptyForColor.
            emptyForColor = SkinUtils.ThemeState.BrowserTextColor;
        }

        protected override void SetCommonLookAndFeel()
        {
            // With a non-default theme the base styling is skipped entirely, and the grid keeps
            // whatever look the active theme gives it.
            if (SkinUtils.WinFormsTheme.Instance.IsDefault)
            {
                base.SetCommonLookAndFeel();
            }
        }
    }
}
