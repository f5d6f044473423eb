/*
 * Context menu for plot nodes: the base constructor adds the shared edit entries, and this class
 * inserts copy-link and appends plot actions in groups divided by separators. On opening, the base
 * class first computes availability and permissions, then this override narrows paste, batch plot
 * and plot for the current selection and clipboard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.ContextMenu
{
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [Designer((Type)null)]
    public class PltPlotContextMenu : PltCommonContextMenuStrip
    {
        /// <summary>
        /// Designer-only constructor; library stays null, so the base opening logic cancels the
        /// menu.
        /// </summary>
        public PltPlotContextMenu()
        {
        }

        public PltPlotContextMenu(PltPlotLibrary library) : base(library, true)
        {
            AddPlotMenuItems();
        }

        #region Add iPlot specific menu items

        private void AddPlotMenuItems()
        {
            // The base entries sit at indices 0 to 4 (Cut, Copy, Paste, Delete, ShowForm), so
            // inserting at 2 places copy-link right after Copy and moves Paste to 3.
            InsertMenuItem(new PltCopyLinkCommand(library), 2);
            AddMenuSeparator();
            AddMenuItem(new PltPreviewCommand(library));
            AddMenuItem(new PltPlotCommand(library));
            AddMenuItem(new PltBatchPlotCommand(library));
            AddMenuItem(new PltEditCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltSearchCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltImportCommand(library));
            AddMenuItem(new PltExportCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltNewPlotGroupCommand(library));
            AddMenuItem(new PltNewTemplateGroupCommand(library));

            AddMenuSeparator();
            AddMenuItem(new PltSavePlotAsTemplateCommand(library));
        }

        #endregion

        #region overrides

        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);

            // A cancelled menu, such as one without a library, is left as it is.
            if (e.Cancel) return;

            ToolStripMenuItem paste, batchPlot, plot;
            
            if (TryGetMenuItem(typeof(PltPasteCommand), out paste) && paste.Available && paste.Enabled)
            {
                // disable paste if the clipboard doesn't contain any data or if the first node isn't an iPlot
                var libItem = GetFirstLibraryItemInNodes(PltCopyClipboard.Nodes);
                // Paste is never re-enabled here; it is only turned off when there is no first
                // copied item or that item is not a plot.
                if (null == libItem || !(libItem is IPlot)) paste.Enabled = false;
            }
            if (TryGetMenuItem(typeof(PltBatchPlotCommand), out batchPlot) && batchPlot.Available)
            {
                // only available if multiple items are selected
                batchPlot.Available = (library.SelectedItems.Count > 1);
            }

            // Must run after the batch-plot step: plot stays shown only when batch plot ended up
            // hidden or missing, so with three nodes selected only batch plot appears, and with
            // one only plot.
            if (TryGetMenuItem(typeof(PltPlotCommand), out plot) && plot.Available)
            {
                // only available if batchPlot is not available / visible
                plot.Available = (batchPlot == null || !batchPlot.Available);
            }
        }

        #endregion
    }
}
