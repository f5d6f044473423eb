using System;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// This class is for calling code that needs to save the focused node and top item when a tree
	/// control is rebuilt.
	/// </summary>
	internal class UiSpecTreeListFocus
	{
		/// <summary>
		/// A node index, so after a rebuild it can point at a different node or be out of range.
		/// </summary>
		private int TopVisibleNodeIndex { get; }
		/// <summary>
		/// Guid.Empty when no node had focus or the focused node had no specification; then focus
		/// is not restored.
		/// </summary>
		private Guid FocusedElementGuid { get; }
		private readonly TreeList _treeList; // Save the tree control.
		
		/// <summary>
		/// Constructor, that saves enough information to be able to restore the focus with the 
		/// same tree in the future.
		/// </summary>
		internal UiSpecTreeListFocus(TreeList treeList)
		{
			_treeList = treeList;
			TopVisibleNodeIndex = treeList.TopVisibleNodeIndex;

			var focusedNode = treeList.FocusedNode;
			if (focusedNode != null)
			{
				FocusedElementGuid = GetGuid(focusedNode);
			}
		}
		
		/// <summary>
		/// Restore the scrolling and focus that was in place when the constructor was called.
		/// This method is intended to be called on a tree control that has just been rebuilt,
		/// so the required elements may not be visible yet and the method copes with this.
		/// </summary>
		internal void RestoreToTree()
		{
			try
			{
				// Setting it can throw when the rebuilt tree is shorter; the old scroll position
				// is then dropped.
				_treeList.TopVisibleNodeIndex = TopVisibleNodeIndex;
			}
			catch
			{
				// If the index vanished, ignore it.
			}

			if (FocusedElementGuid != Guid.Empty)
			{
				var newNodeToFocus = FindByGuid(_treeList.Nodes, FocusedElementGuid);
				if (newNodeToFocus != null)
				{
					_treeList.FocusedNode = newNodeToFocus;
				}
			}
		}

		/// <summary>
		/// Depth-first search, parents before children; the first node with a matching Guid wins.
		/// </summary>
		internal TreeListNode FindByGuid(TreeListNodes nodes, Guid guidToFind)
		{
			foreach (TreeListNode node in nodes)
			{
				if (GetGuid(node) == guidToFind)
					return node;

				var childNode = FindByGuid(node.Nodes, guidToFind);
				if (childNode != null)
					return childNode;
			}

			return null;
		}

		private static Guid GetGuid(TreeListNode node)
		{
			if (node.Tag is UiElement { UiElementSpec: not null } uiElement)
			{
				return uiElement.UiElementSpec.Guid;
			}

			return Guid.Empty;
		}
	}
}
