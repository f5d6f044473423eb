/*
 * Builds the tree-view group nodes that list common classes and common tables. A shared abstract
 * base fixes the Step icon for both groups and passes the text template and item filter on to
 * GenericCollectionTreeNode. Each concrete group wraps every item of its collection in a matching
 * child tree node that reuses the group's filter. Each group also offers a New menu command that
 * adds a freshly initialized item to that collection.
 */
using System;
using System.Windows.Forms;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
	[Serializable]
	public abstract class CommonListTreeNode<TNode, TTreeNode> : GenericCollectionTreeNode<TNode, TTreeNode> where TNode : CommonNode where TTreeNode : CommonTreeNode<TNode>
	{
		/// <summary>
		/// Only the text template differs between the two groups; the icon is always
		/// IconNames.Step.
		/// </summary>
		protected CommonListTreeNode([NotNull] ObservableCollection<TNode> nodeCollection, [NotNull] Func<object, bool> itemFilter, [NotNull] string textTemplate) : base(nodeCollection, itemFilter, textTemplate, IconNames.Step)
		{
		}
	}

	public class CommonClassesTreeNode : CommonListTreeNode<CommonClassNode, CommonClassTreeNode>
	{
		public CommonClassesTreeNode([NotNull] ObservableCollection<CommonClassNode> nodeCollection, [NotNull] Func<object, bool> itemFilter) : base(nodeCollection, itemFilter, Resources.CommonClassesTreeRepresentation)
		{
		}

		/// <summary>
		/// This is a fixed value; the sibling common tables group returns 6.
		/// </summary>
		public override int HierarchicalSortOrder
		{
			get { return 5; }
		}

		/// <summary>
		/// Passing ItemFilter on filters child nodes the same way as this group.
		/// </summary>
		protected override CommonClassTreeNode CreateNewTreeNode(CommonClassNode node)
		{
			return new CommonClassTreeNode(node, ItemFilter);
		}

		[TreeNodeMenuItem("CreateCommonClass", "MenuItemCreateCommonClass", MenuItemGroup.New, DisplayIndex = 40, ShortCutKeys = Keys.Alt | Keys.C)]
		[UsedImplicitly]
		public void CreateCommonClass([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			// When the call only asks for the menu item's enable state, nothing is created and
			// EnableMenuItem is not touched.
			if (args.DeclareEnableStatus)
				return;

			var newNode = new CommonClassNode();
			newNode.InitWithValidatingValues();
			// The handler builds no tree node itself; it only adds the new item to the model
			// collection.
			Collection.Add(newNode);
		}
	}

	public class CommonTablesTreeNode : CommonListTreeNode<CommonTableNode, CommonTableTreeNode>
	{
		public CommonTablesTreeNode([NotNull] ObservableCollection<CommonTableNode> nodeCollection, [NotNull] Func<object, bool> itemFilter) : base(nodeCollection, itemFilter, Resources.CommonTablesTreeRepresentation)
		{
		}

		public override int HierarchicalSortOrder
		{
			get { return 6; }
		}

		protected override CommonTableTreeNode CreateNewTreeNode(CommonTableNode node)
		{
			return new CommonTableTreeNode(node, ItemFilter);
		}

		[TreeNodeMenuItem("CreateCommonTable", "MenuItemCreateCommonTable", MenuItemGroup.New, DisplayIndex = 40, ShortCutKeys = Keys.Alt | Keys.T)]
		[UsedImplicitly]
		public void CreateCommonTable([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			var newNode = new CommonTableNode();
			newNode.InitWithValidatingValues();
			Collection.Add(newNode);
		}
	}
}
