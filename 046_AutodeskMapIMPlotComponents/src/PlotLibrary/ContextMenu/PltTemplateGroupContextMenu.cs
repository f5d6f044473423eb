/*
 * Context menu for plot template group nodes. It appends preview, template and subgroup creation,
 * batch plot, search and import/export entries after the shared edit entries. On opening, the base
 * class sets availability and permissions, and this override can only narrow paste further,
 * according to the first item on the clipboard.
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
    public class PltTemplateGroupContextMenu : PltCommonContextMenuStrip
    {
        /// <summary>
        /// Designer-only constructor; library stays null, so the base opening logic cancels the
        /// menu.
        /// </summary>
        public PltTemplateGroupContextMenu()
        {
        }

        public PltTemplateGroupContextMenu(PltPlotLibrary library) : base(library, true)
        {
            AddTemplateGroupMenuItems();
        }

        #region Add iPlotTemplateGroup specific menu items

        private void AddTemplateGroupMenuItems()
        {
            AddMenuSeparator();

            AddMenuItem(new PltPreviewCommand(library));
            AddMenuItem(new PltCreateNewPlotTemplateCommand(library));
            AddMenuItem(new PltNewTemplateSubGroupCommand(library));
            AddMenuItem(new PltBatchPlotCommand(library));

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

            if (e.Cancel) return;

            ToolStripMenuItem paste;
            // Stops when paste is missing, hidden or already disabled, so the base result is never
            // turned back to enabled.
            if (!TryGetMenuItem(typeof(PltPasteCommand), out paste) || !paste.Available || !paste.Enabled) return;
            
            // disable paste if the clipboard doesn't contain any data or if the first node isn't an iPlotTemplate or iPlotTemplateSubGroup
            var libItem = GetFirstLibraryItemInNodes(PltCopyClipboard.Nodes);
            // Equivalent to the first item being a template or a template subgroup; a null item
            // fails both type tests, so an empty clipboard disables paste.
            paste.Enabled = !(null == libItem || !(libItem is IPlotTemplate || libItem is IPlotTemplateSubGroup));
         }

        #endregion
    }
}
