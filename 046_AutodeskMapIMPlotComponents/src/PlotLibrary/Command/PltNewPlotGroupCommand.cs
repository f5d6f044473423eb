/*
 * Asks the user for a name and creates a child plot group under the single selected plot group.
 * The tree is then reset to the new group. If more than one node is selected, the command shows an
 * error and is marked as failed. If the selection resolves to any group that is not a plot group,
 * nothing happens. A cancelled or empty name also does nothing.
 */
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
	/// <summary>
	/// Creates a new plot group in the selected plot group.
	/// </summary>
	[PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
	public class PltNewPlotGroupCommand : PltCommand
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of <see cref="PltNewPlotGroupCommand"/>.
		/// </summary>
		/// <param name="plotLibrary"></param>
		public PltNewPlotGroupCommand(PltPlotLibrary plotLibrary)
			: base(plotLibrary, Resources.menu_CreateNewPlotGroup)
		{ } 
		#endregion

		#region Protected Methods
		/// <summary>
		/// Creates a new plot group in the selected plot group.
		/// </summary>
		protected override void ExecuteCommand()
		{
			ICollection<PltTreeNode> nodes = this.PlotLibrary.SelectedItems;

			// Any selection count other than one, including zero, is rejected before a node is
			// read.
			if (nodes.Count != 1)
			{
				PltTools.ShowError(string.Format(Resources.command_OnlyOneItemPermitted, this.CommandText));
				this.Succeeded = false;
				return;
			}

			PltTreeNode treeNode = this.GetFirstTreeNode(nodes);
			IPlotLibraryGroup group = this.GetGroup(treeNode);
			if (group is IPlotGroup)
			{
				InputBox ipb = new InputBox();
				string name = ipb.ShowSynchronous(Resources.command_NewFolder_Description, Resources.menu_CreateNewPlotGroup);

				// A null or empty answer, such as a cancelled dialog, ends the command without a
				// message.
				if (!string.IsNullOrEmpty(name))
				{
					IPlotGroup plotGroup = (IPlotGroup)group;

					// Duplicate names are checked first, so CreateChildGroup is only called for a
					// name that is not yet used.
					if (!plotGroup.ChildGroupExists(name))
					{
						// Creation and the tree reset run inside the block-reset scope, and the
						// reset then targets the new group.
						using (new PltPlotLibraryBlockReset(this.PlotLibrary))
						{
							IPlotLibraryGroup newGroup = plotGroup.CreateChildGroup(name);
							this.PlotLibrary.Reset(newGroup);
						}
					}
					else
					{
						// This duplicate-name path shows an error but leaves Succeeded as it was.
						PltTools.ShowError(string.Format(Resources.command_NewFolder_FolderAlreadyExists, name));
						return;
					}
				}
			}
		}
		#endregion
	}
}
