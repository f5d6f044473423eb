/*
 * Context menu for plot template nodes. After the shared edit entries it adds preview, plot and
 * template creation, edit, search and import/export entries. On opening, the base class decides
 * availability first; this override then only disables paste when the clipboard holds no template
 * and hides batch plot unless several nodes are selected.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.ContextMenu
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ContextMenuStrip))]
    public class PltTemplateContextMenu : PltCommonContextMenuStrip
    {
        /// <summary>
        /// Designer-only constructor; library stays null, so the base opening logic cancels the
        /// menu.
        /// </summary>
        public PltTemplateContextMenu()
        {
        }

        public PltTemplateContextMenu(PltPlotLibrary library) : base(library, true)
        {
            AddTemplateMenuItems();
        }


        #region Add iPlotTemplate specific menu items

        private void AddTemplateMenuItems()
        {
            // Divides the shared edit entries added by the base constructor from the template
            // actions.
            AddMenuSeparator();

            AddMenuItem(new PltPreviewCommand(library));
            AddMenuItem(new PltNewPlotFromTemplateCommand(library));
            AddMenuItem(new PltCreateNewPlotTemplateCommand(library));
            AddMenuItem(new PltEditCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltSearchCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltImportCommand(library));
            AddMenuItem(new PltExportCommand(library));
        }

        #endregion

        #region overrides

        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);

            // A cancelled menu, such as one without a library, is left as it is.
            if (e.Cancel) return;

            ToolStripMenuItem paste, batchPlot;

            if (TryGetMenuItem(typeof(PltPasteCommand), out paste) && paste.Available && paste.Enabled)
            {
                // disable paste if the clipboard doesn't contain any data or if the first node isn't an iPlotTemplate
                var libItem = GetFirstLibraryItemInNodes(PltCopyClipboard.Nodes);
                // The type is written as Data.IPlotTemplate because this file has no using for
                // that namespace; only a template as the first copied item keeps paste enabled.
                if (null == libItem || !(libItem is Data.IPlotTemplate)) paste.Enabled = false;
            }

            if (TryGetMenuItem(typeof(PltBatchPlotCommand), out batchPlot) && batchPlot.Available)
            {
                // only available if multiple items are selected
                batchPlot.Available = (library.SelectedItems.Count > 1);
            }
        }

        #endregion
    }
}
