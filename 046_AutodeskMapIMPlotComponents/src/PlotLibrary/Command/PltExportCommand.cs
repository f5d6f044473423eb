/*
 * Writes the plot library items the user selected to an XML file chosen in a save dialog, then
 * remembers that file's folder for the next export. All items are collected first and the file is
 * asked for afterwards, so cancelling the dialog writes nothing and marks the command as not
 * succeeded.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.ImportExport;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Encapsulates the plot library "Export" command: the selected plots, templates and groups
    /// (with their content) are written to an XML file that the import command reads.
    /// </summary>
    public class PltExportCommand : PltCommand
    {
        public PltExportCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Export)
        {
        }

        protected override void ExecuteCommand()
        {
            IPlotConnection connection = PlotLibrary.Connection;
            var exporter = new XmlPlotLibraryExporter(connection);
            // Groups go in with their content (true); a selected item that is neither a group nor
            // a plot base is left out.
            foreach (IPlotLibraryItem item in PlotLibrary.GetSelectedLibraryItems<IPlotLibraryItem>())
            {
                if (item is IPlotLibraryGroup)
                {
                    exporter.AddGroup((IPlotLibraryGroup)item, true);
                }
                else if (item is IPlotBase)
                {
                    exporter.AddPlotBase((IPlotBase)item);
                }
            }

            string fileName = ChooseFile(connection);
            if (string.IsNullOrEmpty(fileName))
            {
                // The base Execute still reports the command to the library, now with Succeeded
                // false.
                Succeeded = false;
                return;
            }

            // File.Create replaces an existing file of that name.
            using (Stream stream = File.Create(fileName))
            {
                exporter.Export(stream);
            }
            // Stored only after a finished export, so the next dialog opens in this folder.
            connection.Settings.PlotExportLocation = Path.GetDirectoryName(fileName);
        }

        /// <summary>
        /// Asks for the export file, starting in the last export folder.
        /// </summary>
        private static string ChooseFile(IPlotConnection connection)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = "XML (*.xml)|*.xml";
                string location = connection.Settings.PlotExportLocation;
                if (!string.IsNullOrEmpty(location))
                {
                    dialog.InitialDirectory = location;
                }
                // Null when the user cancels.
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
