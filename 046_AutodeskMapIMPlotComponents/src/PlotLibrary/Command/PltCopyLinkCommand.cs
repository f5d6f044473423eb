/*
 * Puts the current selection on the shared PltCopyClipboard with the CopyLink action, but only
 * when all selected nodes share one type. For a mixed selection it shows an error and leaves the
 * clipboard as it was. Unlike the copy command, it does not set Succeeded to false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Creates a link to reference Plots also when renaming the original object.
    /// </summary>
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltCopyLinkCommand : PltCommand
    {

        public PltCopyLinkCommand(PltPlotLibrary library) : base(library,Resources.menu_CopyLink)
        {
        }

        protected override void ExecuteCommand()
        {
            ICollection<PltTreeNode> nodes = PlotLibrary.SelectedItems;

            // An empty selection leaves the clipboard unchanged.
            if (nodes.Count > 0)
            {
                if (!AllNodesAreOfSameType(nodes))
                {
                    PltTools.ShowError(string.Format(Resources.command_DifferentItems, CommandText));
                    return;
                }
                PltCopyClipboard.SetData(CloneCollection(nodes), PltCopyClipboard.Action.CopyLink);
            }
        }
    }
}
