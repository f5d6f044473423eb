using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// Customization of one grid: its quick list of columns is kept in the preferences under the
    /// context key, and its appearances follow the application's main font.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public partial class GridCustomizationAdapter : BaseCustomizationAdapter
    {
        protected readonly GridControl m_gridControl;
        protected readonly Control m_containerControl;
        protected readonly Controls.IGridCustomizationProvider m_customizationProvider;
        protected readonly BarAndDockingController m_barAndDockingController;

        /// <summary>
        /// Color of the text a grid shows when it has no rows.
        /// </summary>
        protected Color emptyForColor = SystemColors.GrayText;

        public GridCustomizationAdapter(GridControl gridControl, Control containerControl, IApplicationPreferencesService prefService,
                                        string contextKey, IEnumerable<string> initalQuickListColumns, Controls.IGridCustomizationProvider customizationProvider, BarAndDockingController barAndDockingController = null)
            : base(prefService, contextKey, initalQuickListColumns)
        {
            m_gridControl = gridControl;
            m_containerControl = containerControl;
            m_customizationProvider = customizationProvider;
            m_barAndDockingController = barAndDockingController;

            reloadQuickList();
            SetCommonLookAndFeel();
            connect();
        }

        /// <summary>
        /// Gives a view that no adapter customizes the application's main font.
        /// </summary>
        public static void SetCommonLookAndFeel(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            syncAppearanceFonts(view.Appearance);
        }

        /// <summary>
        /// Draws a grid's empty-state message, centred in the empty area, in the grey of
        /// disabled text.
        /// </summary>
        public static void DrawEmptyBackground(GridControl gridControl, DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs e, string message)
        {
            TextRenderer.DrawText(e.Graphics, message ?? string.Empty, gridControl.Font, e.Bounds, SystemColors.GrayText,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            e.Handled = true;
        }

        /// <summary>
        /// Gives the grid's appearances the application's main font.
        /// </summary>
        protected virtual void SetCommonLookAndFeel()
        {
            if (m_gridControl != null && m_gridControl.MainView != null)
            {
                syncAppearanceFonts(m_gridControl.MainView.Appearance);
            }
        }
    }
}
