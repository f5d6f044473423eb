using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
	/// <summary>
	/// Commannd to paste a previously copied Plot Library Tree node to the selected destination node.
	/// </summary>
	[PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
	public class PltPasteCommand : PltCommand
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of <see cref="PltPasteCommand"/>
		/// </summary>
		/// <param name="library"></param>
		public PltPasteCommand(PltPlotLibrary library)
			: base(library, Resources.menu_Paste)
		{ } 
		#endregion

		#region Protected Methods
		/// <summary>
		/// Pastes a previously copied PlotLibrary tree node to the selected destination node.
		/// </summary>
		protected override void ExecuteCommand()
		{
			// Without clipboard data the command fails quietly, with no message.
			if (!PltCopyClipboard.HasData)
			{
				this.Succeeded = false;
				return;
			}

			ICollection<PltTreeNode> selectedNodes = this.PlotLibrary.SelectedItems;

			if (selectedNodes.Count != 1)
			{
				PltTools.ShowError(string.Format(Resources.command_OnlyOneItemPermitted, this.CommandText));
				this.Succeeded = false;
				return;
			}

			PltTreeNode selectedNode = this.GetFirstTreeNode(selectedNodes);
			ICollection<PltTreeNode> copiedNodes = PltCopyClipboard.Nodes;

			// A null reference item means pasted items go to the end.
			this.PasteItems(selectedNode, copiedNodes, null);
		} 
		#endregion

		/// <summary>
		/// Paste the nodes from the clipboard, moving the node before the reference node.
		/// </summary>		
		/// <param name="destinationNode"></param>
		/// <param name="nodesToPaste"></param>
		/// <param name="insertBefore"></param>
		public void PasteItems(PltTreeNode destinationNode, ICollection<PltTreeNode> nodesToPaste, IPlotLibraryItem insertBefore)
		{
			#region Check Conditions that prohibit a paste
			// Pasting a node onto itself is refused before any item is changed.
			if (this.SourceNodeIsDestinationNode(destinationNode, nodesToPaste))
			{
				PltTools.ShowError(Resources.error_SourceIsSameAsDestination);
				this.Succeeded = false;
				return;
			}

			// Pasting a node into itself or one of its descendants is refused, since the tree
			// would contain a cycle.
			if (this.NodesToInsertIsParent(destinationNode, nodesToPaste))
			{
				PltTools.ShowError(Resources.error_ParentInChild);
				this.Succeeded = false;
				return;
			}
			#endregion

			#region Determine the new parent node
			// Dropping on a non-group item pastes into that item's parent group.
			IPlotLibraryGroup newParentNode = destinationNode.PlotLibraryItem as IPlotLibraryGroup;

			if (newParentNode == null)
			{
				newParentNode = this.GetParentGroup(destinationNode);
			}
			else if (insertBefore != null && insertBefore is IPlotLibraryGroup)
			{
				// When a group is dropped before another group, the target is the parent of the
				// destination so the group becomes its sibling rather than its child.
				IPlotLibraryGroup nodeToPaste = this.GetFirstGroup(nodesToPaste, false);

				if (nodeToPaste != null)
				{
					newParentNode = this.GetParentGroup(destinationNode);
				}
			}

			// A null parent here means GetParentGroup already cleared Succeeded.
			if (newParentNode == null)
			{
				return;
			}
			#endregion

			IPlotLibraryItem lastPlottingLibraryItem = null;
			// Resets are blocked during the batch so the tree is rebuilt once, at the last pasted
			// item.
			using (new PltPlotLibraryBlockReset(this.PlotLibrary))
			{
				PltProgressBar progressBar = null;

				try
				{
					progressBar = new PltProgressBar(true);
					progressBar.StatusMessage = Resources.msg_PerformingOperation;
					foreach (PltTreeNode node in nodesToPaste)
					{
						#region Transfers the nodes depending on the action in the clipboard (Copy, Cut or CopyLink)
						lastPlottingLibraryItem = node.PlotLibraryItem;
						if (PltCopyClipboard.ActionToPerform == PltCopyClipboard.Action.Copy)
						{
							this.CopyLibraryItem(newParentNode, lastPlottingLibraryItem, insertBefore, ref progressBar);
						}
						else if (PltCopyClipboard.ActionToPerform == PltCopyClipboard.Action.CopyLink)
						{
							this.CopyLinkLibraryItem(newParentNode, lastPlottingLibraryItem, insertBefore, ref progressBar);
						}
						else
						{
							this.TransferLibraryItem(newParentNode, lastPlottingLibraryItem, insertBefore, ref progressBar);
							// A cut applies only once; the clipboard is cleared after the first
							// transferred node.
							PltCopyClipboard.Reset();
						} 
						#endregion
					}
					this.PlotLibrary.Reset(lastPlottingLibraryItem);
				}
				finally
				{
					// The progress bar is disposed even when an operation throws.
					if (progressBar != null)
					{

						progressBar.Dispose();

					}
				}
			}
		}

		#region private Methods
		/// <summary>
		/// Gets the parent group of the specified node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns>The parent group of the specified node or null, if the node was not found.</returns>
		private IPlotLibraryGroup GetParentGroup(PltTreeNode node)
		{
			IPlotLibraryGroup parentGroup = null;
			TreeNode parentTreeNode = node.TreeNode.Parent;
			PltTreeNodeTag parentTag = parentTreeNode?.Tag as PltTreeNodeTag;
			// A root tree node, or one without a plot library tag, has no parent group.
			if (parentTag == null)
			{
				this.Succeeded = false;
				return parentGroup;
			}
			parentGroup = parentTag.NodeItem as IPlotLibraryGroup;
			if (parentGroup == null)
			{
				this.Succeeded = false;
				return parentGroup;
			}

			return parentGroup;
		}

		/// <summary>
		/// Tranfers, cuts or moves an item to the specified group before or after the specified item.
		/// </summary>
		/// <param name="group">Destination group.</param>
		/// <param name="libraryItem">Item that is moved / transferred.</param>
		/// <param name="insertBefore">Item before which the item is to be transferred, or null if the item is to be transferred to the end. The specified item must have the same parent as the transferred items.</param>
		/// <param name="progressBar"></param>
		private void TransferLibraryItem(IPlotLibraryGroup group, IPlotLibraryItem libraryItem, IPlotLibraryItem insertBefore, ref PltProgressBar progressBar)
		{
			if (libraryItem == null)
			{
				this.Succeeded = false;
				return;
			}

			// Within the same parent the item is only reordered; type pairs that do not match are
			// ignored.
			if (group.Equals(libraryItem.Parent))
			{
				if (libraryItem is IPlot && group is IPlotGroup)
				{
					(libraryItem as IPlot).Move(insertBefore as IPlot);
				}
				else if (libraryItem is IPlotTemplate && group is IPlotTemplateGroup)
				{
					(libraryItem as IPlotTemplate).Move(insertBefore as IPlotTemplate);
				}
				else if (libraryItem is IPlotGroup && group is IPlotGroup)
				{
					(libraryItem as IPlotGroup).Move(insertBefore as IPlotGroup);
				}
				else if (libraryItem is IPlotTemplateSubGroup && group is IPlotTemplateGroup)
				{
					(libraryItem as IPlotTemplateSubGroup).Move(insertBefore as IPlotTemplateSubGroup);
				}
				return;
			}

			try
			{
				if (libraryItem is IPlot && group is IPlotGroup)
				{
					(group as IPlotGroup).Insert(libraryItem as IPlot, false);
				}
				else if (libraryItem is IPlotTemplate && group is IPlotTemplateGroup)
				{
					(group as IPlotTemplateGroup).Insert(libraryItem as IPlotTemplate);
				}
				else if (libraryItem is IPlotTemplateSubGroup && group is IPlotTemplateGroup)
				{
					(group as IPlotTemplateGroup).Insert(libraryItem as IPlotTemplateSubGroup);
				}
				else if (libraryItem is IPlotGroup && group is IPlotGroup)
				{
					(group as IPlotGroup).InsertAsCopy(libraryItem as IPlotGroup, false);
				}
				else if (libraryItem is IPlotTemplateGroup && group is IPlotGroup)
				{
					IPlotGroup plotGroup = (IPlotGroup)group;
					IPlotTemplateGroup newGroup = plotGroup.CloneTemplateGroup(libraryItem as IPlotTemplateGroup);

					// The cloned template group is filled with the source's templates and
					// subgroups before the source group is deleted.
					foreach (IPlotLibraryItem lrItem in libraryItem.Children)
					{
						if (lrItem is IPlotTemplate)
						{
							newGroup.Insert(lrItem as IPlotTemplate);
						}
						else if (lrItem is IPlotTemplateSubGroup)
						{
							newGroup.Insert(lrItem as IPlotTemplateSubGroup);
						}
					}

					if (libraryItem.Parent is IPlotGroup)
					{
						IPlotGroup plotGroupDestination = (IPlotGroup)libraryItem.Parent;
						plotGroupDestination.DeleteTemplateGroup(true);
					}
					// Returns early so the generic Remove below does not run again on the already
					// deleted template group.
					return;
				}
				else
				{
					// Any other item and group combination is not allowed and fails without a
					// message.
					this.Succeeded = false;
					return;
				}
			}
			catch (LibraryItemAlreadyExistsException)
			{
				string message = Resources.error_LibraryItemAlreadyExists;
				this.HandleError(ref progressBar, message);
				return;
			}

			// Reached only after a successful insert, so a failed insert leaves the source in
			// place.
			if (libraryItem.Parent is IPlotLibraryGroup)
			{
				IPlotLibraryGroup parent = (IPlotLibraryGroup)libraryItem.Parent;
				parent.Remove(libraryItem, true);
			}
		}

		/// <summary>
		/// Copy the library link. Must be a plot, template or a group.
		/// </summary>
		/// <param name="libraryGroup">Group to copy the link to.</param>
		/// <param name="libraryItem">Item to create as a link.</param>
		/// <param name="insertBefore">Reference item; not evaluated.</param>
		/// <param name="progressBar"></param>
		private void CopyLinkLibraryItem(IPlotLibraryGroup libraryGroup, IPlotLibraryItem libraryItem, IPlotLibraryItem insertBefore, ref PltProgressBar progressBar)
		{
			// Links can only go into plot groups, so this guard keeps the cast below valid.
			if (libraryGroup is IPlotTemplateGroup)
			{
				string message = Resources.error_CopyPlotInTemplateGroup;
				this.HandleError(ref progressBar, message);
				return;
			}

			try
			{
				IPlotGroup group = (IPlotGroup)libraryGroup;
				if (libraryItem is IPlot)
				{
					// Template items are neither linked nor reported; only plots and plot groups
					// are handled.
					group.Insert(libraryItem as IPlot, false);
				}
				else if (libraryItem is IPlotGroup)
				{
					group.InsertAsCopy(libraryItem as IPlotGroup, false);
				}

			}
			catch (LibraryItemAlreadyExistsException)
			{
				string message = Resources.error_LibraryItemAlreadyExists;
				this.HandleError(ref progressBar, message);
			}
		}

		/// <summary>
		/// Copies a plotItem to the the specified group.
		/// </summary>
		/// <param name="group">Destination group if the item is copied.</param>
		/// <param name="libraryItem">Item that is copied</param>
		/// <param name="insertAfter">Reference item; not evaluated.</param>
		/// <param name="progressBar"></param>
		private void CopyLibraryItem(IPlotLibraryGroup group, IPlotLibraryItem libraryItem, IPlotLibraryItem insertAfter, ref PltProgressBar progressBar)
		{
			if (libraryItem is IPlot)
			{
				IPlot plot = (IPlot)libraryItem;
				// The unique name is computed before the type check, so it is computed even when
				// the copy is then refused.
				string newBaseName = this.GetDuplicatedPlotBaseName(plot, group);

				if (!(group is IPlotGroup))
				{
					string message = Resources.error_CopyPlotInTemplateGroup;
					this.HandleError(ref progressBar, message);
					return;
				}

				plot.Duplicate(newBaseName, group as IPlotGroup);
			}
			else if (libraryItem is IPlotTemplate)
			{
				IPlotTemplate template = (IPlotTemplate)libraryItem;
				string newBaseName = this.GetDuplicatedPlotBaseName(template, group);

				if (!(group is IPlotTemplateGroup))
				{
					string message = Resources.error_CopyTemplateInPlotGroup;
					this.HandleError(ref progressBar, message);
					return;
				}

				template.Duplicate(newBaseName, group as IPlotTemplateGroup);
			}
			else if (libraryItem is IPlotGroup)
			{
				try
				{
					if (group is IPlotTemplateGroup)
					{
						string message = Resources.error_CopyGroupInTemplateGroup;
						this.HandleError(ref progressBar, message);
						return;
					}

					IPlotGroup plotLibraryGroup = (IPlotGroup)group;
					// Unlike a link, a copied group is inserted with a true flag.
					plotLibraryGroup.InsertAsCopy((IPlotGroup)libraryItem, true);
				}
				catch (ArgumentException e)
				{
					string message = e.Message;
					this.HandleError(ref progressBar, message);
				}
				catch (LibraryItemAlreadyExistsException)
				{
					string message = Resources.error_LibraryItemAlreadyExists;
					this.HandleError(ref progressBar, message);
				}
			}
			else if (libraryItem is IPlotTemplateSubGroup)
			{
				// A subgroup pasted into any other group type is dropped silently.
				if (group is IPlotTemplateGroup)
				{
					try
					{
						(group as IPlotTemplateGroup).Insert(libraryItem as IPlotTemplateSubGroup);
					}
					catch (ArgumentException e)
					{
						string message = e.Message;
						this.HandleError(ref progressBar, message);
						return;
					}
				}
			}
			else if (libraryItem is IPlotTemplateGroup)
			{
				if (group is IPlotGroup)
				{
					IPlotGroup plotGroup = (IPlotGroup)group;

					// Only one template group per plot group, as in the template group command.
					if (plotGroup.TemplateGroupExists())
					{
						string message = Resources.command_NewTemplateFolder_FolderAlreadyExists;
						this.HandleError(ref progressBar, message);
						return;
					}

					IPlotTemplateGroup newGroup = plotGroup.CloneTemplateGroup(libraryItem as IPlotTemplateGroup);

					foreach (IPlotLibraryItem lrItem in libraryItem.Children)
					{
						if (lrItem is IPlotTemplate)
						{
							newGroup.Insert(lrItem as IPlotTemplate);
						}
						else if (lrItem is IPlotTemplateSubGroup)
						{
							newGroup.Insert(lrItem as IPlotTemplateSubGroup);
						}
					}

					return;
				}

				// A template group pasted into a non-plot group reports the already exists
				// message.
				string message2 = Resources.error_LibraryItemAlreadyExists;
				this.HandleError(ref progressBar, message2);
				return;
			}
			else
			{
				this.Succeeded = false;
				return;
			}
		}

		/// <summary>
		/// Handles an error, sets Succeeded to false and pops up an error Messagebox.
		/// </summary>
		/// <param name="progressBar"></param>
		/// <param name="message"></param>
		private void HandleError(ref PltProgressBar progressBar, string message)
		{
			PltTools.ShowError(message);
			this.Succeeded = false;
		}

		/// <summary>
		/// Gets a unique plot base name for a plotBase.
		/// </summary>
		/// <param name="plotBase"></param>
		/// <param name="group"></param>
		/// <returns></returns>
		private string GetDuplicatedPlotBaseName(IPlotBase plotBase, IPlotLibraryGroup group)
		{
			string plotBaseName = plotBase.Name;

			// Keeps applying the copy pattern until the name is free; for "A" it may give the copy
			// format of "A", then of that, and so on.
			while (group.ContainsPlotBase(plotBaseName))
			{
				plotBaseName = string.Format(Resources.txt_CopyOf, plotBaseName);
			}

			return plotBaseName;
		}

		/// <summary>
		/// Determines if a new paste operation will try to insert the node at the same place as the destination node and source node are equal.
		/// </summary>
		/// <param name="destination"></param>
		/// <param name="nodesToCopy"></param>
		/// <returns>FALSE, if parent node is not the destination node.</returns>
		private bool SourceNodeIsDestinationNode(PltTreeNode destination, ICollection<PltTreeNode> nodesToCopy)
		{
			// Compares tree node references, not library items.
			foreach (PltTreeNode node in nodesToCopy)
			{
				if (node == destination)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines if a new move operation will try to insert the node at the same place.
		/// </summary>
		/// <param name="destinationNode"></param>
		/// <param name="nodesToCopy"></param>
		/// <returns>FALSE, if parent node is not the destination node.</returns>
		private bool NodesToInsertIsParent(PltTreeNode destinationNode, ICollection<PltTreeNode> nodesToCopy)
		{
			foreach (PltTreeNode node in nodesToCopy)
			{
				if (this.NodesToInsertIsParent(destinationNode.TreeNode, node.TreeNode))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines if the destinationNode is equal oder a parent node of the source node.
		/// </summary>
		/// <param name="destinationNode"></param>
		/// <param name="nodeToCopy"></param>
		/// <returns></returns>
		private bool NodesToInsertIsParent(TreeNode destinationNode, TreeNode nodeToCopy)
		{
			// Walks up from the destination to the root; meeting the source means the destination
			// is the source or lies under it.
			TreeNode treeNode = destinationNode;

			while (treeNode != null)
			{
				if (treeNode == nodeToCopy)
				{
					return true;
				}

				treeNode = treeNode.Parent;
			}

			return false;
		} 
		#endregion
	}
}
