/*
 * Creates a named sub group inside the single selected template group. The name comes from an
 * input box, and the tree is then reset to the new sub group. If more than one node is selected,
 * an error is shown. If the resolved group is not a template group, or the name is empty, nothing
 * happens. If a sub group with that name already exists, an error is shown and nothing is created.
 */
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
	/// <summary>
	/// Creates a new template sub group in the selected template group.
	/// </summary>
	[PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
	public class PltNewTemplateSubGroupCommand : PltCommand
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of <see cref="PltNewTemplateSubGroupCommand"/>.
		/// </summary>
		/// <param name="plotLibrary"></param>
		public PltNewTemplateSubGroupCommand(PltPlotLibrary plotLibrary)
			: base(plotLibrary, Resources.menu_CreateNewTemplateSubGroup)
		{ }  
		#endregion

		#region Protected Methods
		/// <summary>
		/// Creates a new template sub group in the selected template group.
		/// </summary>
		protected override void ExecuteCommand()
		{
			ICollection<PltTreeNode> nodes = this.PlotLibrary.SelectedItems;

			// This rejection shows an error but, unlike the plot-group command, leaves Succeeded
			// as it was.
			if (nodes.Count != 1)
			{
				PltTools.ShowError(string.Format(Resources.command_OnlyOneItemPermitted, this.CommandText));
				return;
			}

			PltTreeNode treeNode = this.GetFirstTreeNode(nodes);
			IPlotLibraryGroup group = this.GetGroup(treeNode);
			// Any other group type, including a plot group, falls through without a message.
			if (group is IPlotTemplateGroup)
			{
				InputBox ipb = new InputBox();
				string name = ipb.ShowSynchronous(Resources.command_NewFolder_Description, Resources.menu_CreateNewPlotGroup);

				// A null or empty name means the input box gave nothing, and the command stops
				// silently.
				if (!string.IsNullOrEmpty(name))
				{
					IPlotTemplateGroup plotGroup = (IPlotTemplateGroup)group;
					// The existence check is done by name on the template group before anything is
					// created.
					if (!plotGroup.TemplateSubGroupExists(name))
					{
						// The sub group is created and the tree reset to it inside one block-reset
						// scope.
						using (new PltPlotLibraryBlockReset(this.PlotLibrary))
						{
							IPlotTemplateSubGroup newGroup = plotGroup.CreateTemplateSubGroup(name);
							this.PlotLibrary.Reset(newGroup);
						}
					}
					else
					{
						// The duplicate name is placed into the error text.
						PltTools.ShowError(string.Format(Resources.command_NewFolder_FolderAlreadyExists, name));
						return;
					}
				}
			}
		} 
		#endregion
	}
}
