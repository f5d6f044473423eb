using System.Collections.Generic;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Encapsulates the plot library "Cut" command: the selected items go to the clipboard,
    /// marked to be moved by the next paste.
    /// </summary>
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltCutCommand : PltCommand
    {
        public PltCutCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Cut)
        {
        }

        protected override void ExecuteCommand()
        {
            ICollection<PltTreeNode> nodes = PlotLibrary.SelectedItems;

            if (nodes.Count > 0)
            {
                if (!AllNodesAreOfSameType(nodes))
                {
                    PltTools.ShowError(string.Format(Resources.command_DifferentItems, CommandText));
                    Succeeded = false;
                    return;
                }

                PltCopyClipboard.SetData(CloneCollection(nodes), PltCopyClipboard.Action.Cut);
            }
        }
    }
}
