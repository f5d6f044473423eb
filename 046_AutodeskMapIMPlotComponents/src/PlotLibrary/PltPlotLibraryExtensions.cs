/*
 * Returns the plot command stored in a tool strip item's Tag. It gives null when the Tag holds
 * anything else, and throws when the item itself is null.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    public static class PltPlotLibraryExtensions
    {
        public static IPltCommand GetPlotCommand(this ToolStripItem toolStripItem)
        {
            if (toolStripItem == null)
            {
                throw new ArgumentNullException("toolStripItem");
            }
            return (toolStripItem.Tag as IPltCommand);
        }
    }
}
