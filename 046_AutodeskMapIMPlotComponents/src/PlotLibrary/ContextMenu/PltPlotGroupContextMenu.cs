/*
 * Context menu for plot group nodes. After the shared edit entries it adds preview, batch plot,
 * plot-from-template, search, import/export and group-creation entries. On opening, the base class
 * sets availability first, and this override can then only turn paste off, based on the first node
 * on the clipboard.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.ContextMenu
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ContextMenuStrip))]
    public class PltPlotGroupContextMenu : PltCommonContextMenuStrip
    {
        /// <summary>
        /// Designer-only constructor; library stays null, so the base opening logic cancels the
        /// menu.
        /// </summary>
        public PltPlotGroupContextMenu()
        {
        }

        public PltPlotGroupContextMenu(PltPlotLibrary library) : base(library, true)
        {
            AddPlotGroupMenuItems();
        }

        #region Add iPlotGroup specific menu items

        private void AddPlotGroupMenuItems()
        {
            // Divides the shared edit entries added by the base constructor from the group
            // actions.
            AddMenuSeparator();

            AddMenuItem(new PltPreviewCommand(library));
            AddMenuItem(new PltBatchPlotCommand(library));
            AddMenuItem(new PltNewPlotFromTemplateCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltSearchCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltImportCommand(library));
            AddMenuItem(new PltExportCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltNewPlotGroupCommand(library));
            AddMenuItem(new PltNewTemplateGroupCommand(library));
        }

        #endregion

        #region overrides

        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);

            if (e.Cancel) return;

            ToolStripMenuItem paste;
            
            // Without a paste entry there is nothing further to adjust.
            if(!TryGetMenuItem(typeof(PltPasteCommand), out paste)) return;

            if (paste.Available && paste.Enabled)
            {
                // disable paste if the clipboard doesn't contain any data or if the first node is an iPlotTemplate or iPlotTemplateSubGroup
                var libItem = GetFirstLibraryItemInNodes(PltCopyClipboard.Nodes);
                // Plots and groups on the clipboard keep paste enabled; an empty clipboard, or a
                // template or template subgroup as the first item, disables it.
                if (null == libItem || libItem is IPlotTemplate || libItem is IPlotTemplateSubGroup)
                    paste.Enabled = false;
            }
        }

        #endregion
    }
}
