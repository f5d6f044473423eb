using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
	/// <summary>
	/// Creates a new template group in the selected plot group.
	/// </summary>
	[PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
	public class PltNewTemplateGroupCommand : PltCommand
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of <see cref="PltNewTemplateGroupCommand"/>.
		/// </summary>
		/// <param name="plotLibrary"></param>
		public PltNewTemplateGroupCommand(PltPlotLibrary plotLibrary)
			: base(plotLibrary, Resources.menu_CreateNewTemplateGroup)
		{ } 
		#endregion 

		#region Protected Methods
		/// <summary>
		/// Creates a new template group in the selected plot group.
		/// </summary>
		protected override void ExecuteCommand()
		{
			ICollection<PltTreeNode> nodes = this.PlotLibrary.SelectedItems;

			// Unlike the plot group command, a wrong selection count leaves Succeeded unchanged.
			if (nodes.Count != 1)
			{
				PltTools.ShowError(string.Format(Resources.command_OnlyOneItemPermitted, this.CommandText));
				return;
			}

			PltTreeNode treeNode = this.GetFirstTreeNode(nodes);
			IPlotLibraryGroup group = this.GetGroup(treeNode);
			if (group is IPlotGroup)
			{
				IPlotGroup plotGroup = (IPlotGroup)group;

				// A plot group holds at most one template group, so a second one is refused.
				if (plotGroup.TemplateGroupExists())
				{
					PltTools.ShowError(Resources.command_NewTemplateFolder_FolderAlreadyExists);
					return;
				}
				else
				{
					// The tree is reset once, after creation, to show and select the new template
					// group.
					using (new PltPlotLibraryBlockReset(this.PlotLibrary))
					{
						IPlotTemplateGroup newGroup = plotGroup.CreateTemplateGroup();
						this.PlotLibrary.Reset(newGroup);
					}
				}
			}
		}
		#endregion
	}
}
