/*
 * Puts the current selection on the shared PltCopyClipboard with the Copy action. This only
 * happens when every selected node is of the same type. A mixed selection shows an error naming
 * this command and marks it as not succeeded, leaving the clipboard untouched.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Copies selected Plots, or PlotTemplates from one PlotLibrary to another.
    /// </summary>
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltCopyCommand : PltCommand
    {
        public PltCopyCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Copy)
        {
        }

        protected override void ExecuteCommand()
        {
            ICollection<PltTreeNode> nodes = PlotLibrary.SelectedItems;

            // An empty selection does nothing; whatever the clipboard held before stays there.
            if (nodes.Count > 0)
            {
                if (!AllNodesAreOfSameType(nodes))
                {
                    PltTools.ShowError(string.Format(Resources.command_DifferentItems, CommandText));
                    Succeeded = false;
                    return;
                }

                // Stores the result of CloneCollection rather than the live SelectedItems
                // collection.
                PltCopyClipboard.SetData(CloneCollection(nodes), PltCopyClipboard.Action.Copy);
            }
        }
    }
}
