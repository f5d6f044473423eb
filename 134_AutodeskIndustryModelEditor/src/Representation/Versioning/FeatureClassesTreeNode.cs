/*
 * Supplies the tree group node that lists feature classes under the FeatureClass icon and wraps
 * each item in a FeatureClassTreeNode that shares the group's filter. Its two New commands add
 * either a plain feature class or a feature class view to the same collection.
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
	public class FeatureClassesTreeNode : GenericCollectionTreeNode<FeatureClassNode, FeatureClassTreeNode>
	{
		public FeatureClassesTreeNode([NotNull] ObservableCollection<FeatureClassNode> featureClassNodes, [NotNull] Func<object, bool> itemFilter) : base(featureClassNodes, itemFilter, Resources.RepresentationOfFeatureClasses, IconNames.FeatureClass)
		{
		}

		public override int HierarchicalSortOrder
		{
			// This is a fixed value; the domain tables group returns 20, and the common class and
			// table groups return 5 and 6.
			get { return 1000; }
		}

		protected override FeatureClassTreeNode CreateNewTreeNode(FeatureClassNode node)
		{
			return new FeatureClassTreeNode(node, ItemFilter);
		}

		[TreeNodeMenuItem("CreateFeatureClass", "MenuItemCreateFeatureClass", MenuItemGroup.New, DisplayIndex = 40, ShortCutKeys = Keys.Alt | Keys.F)]
		[UsedImplicitly]
		public void AddFeatureClass([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			var newNode = new FeatureClassNode();
			newNode.InitWithValidatingValues();
			Collection.Add(newNode);
		}

		[TreeNodeMenuItem("NewFeatureClassView", "MenuItemCreateFeatureClassView", MenuItemGroup.New, DisplayIndex = 50, ShortCutKeys = Keys.Alt | Keys.V)]
		[UsedImplicitly]
		private void AddFeatureClassView([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			// An enable-state query returns without creating anything.
			if (args.DeclareEnableStatus)
				return;

			// The view goes into the same collection as ordinary feature classes, which requires
			// FeatureClassViewNode to be a FeatureClassNode.
			var newNode = new FeatureClassViewNode();
			newNode.InitWithValidatingValues();
			Collection.Add(newNode);
		}
	}
}
