/*
 * Provides the leaf tree nodes for single common classes and common tables, each labelled with its
 * item's name. The generic base handles label refreshes, deletion and the disabled paste, while
 * the two concrete types only choose their icon.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
	[Serializable]
	public abstract class CommonTreeNode<TNode> : GenericTreeNode<TNode> where TNode : CommonNode
	{
		protected CommonTreeNode([NotNull] TNode item, [NotNull] Func<object, bool> childrenFilter) : base(item, childrenFilter, GetTreeRepresentation)
		{
		}

		public override int HierarchicalSortOrder
		{
			get { return 100; }
		}

		protected override void OnPropertyChanged([NotNull] PropertyChangedEventArgs e)
		{
			// Once the tree view is disposed, the method returns before both the label update and
			// the base call, so no update reaches a disposed control.
			if (TreeView != null && TreeView.IsDisposed)
				return;

			// Only a Name change alters the label, because GetTreeRepresentation reads nothing
			// else from the item.
			if (e.PropertyName == "Name")
				Text = GetTreeRepresentation(Item, ItemFilter);

			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Paste is always reported as unavailable, and calling Paste directly throws
		/// NotSupportedException.
		/// </summary>
		public override bool CanPaste()
		{
			return false;
		}

		public override void Paste(object sender, MenuItemEventArgs args)
		{
			throw new NotSupportedException();
		}

		[TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Delete, DisplayIndex = 160, ShortCutKeys = Keys.Delete)]
		[UsedImplicitly]
		public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			// Deletes the underlying model item; this method does not remove the tree node itself.
			Item.Delete();
		}

		[NotNull]
		private static string GetTreeRepresentation([NotNull] TNode node, [NotNull] Func<object, bool> childrenFilter)
		{
			// A null name yields an empty label rather than null.
			return node.Name ?? string.Empty;
		}
	}

	public class CommonClassTreeNode : CommonTreeNode<CommonClassNode>
	{
		public CommonClassTreeNode([NotNull] CommonClassNode item, [NotNull] Func<object, bool> childrenFilter) : base(item, childrenFilter)
		{
			// Both index properties get the same value, so the icon does not change when the node
			// is selected.
			ImageIndex = SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.Module.ToString());
		}
	}

	public class CommonTableTreeNode : CommonTreeNode<CommonTableNode>
	{
		public CommonTableTreeNode([NotNull] CommonTableNode item, [NotNull] Func<object, bool> childrenFilter) : base(item, childrenFilter)
		{
			ImageIndex = SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.Variable.ToString());
		}
	}
}
