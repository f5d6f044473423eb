/*
 * Shows one topic of a versioning model as a tree node. The node's label combines the topic's name
 * and caption. Its children are one node for the sub-topic collection, followed by one node for
 * each feature class that passes the filter. The constructor subscribes to the topic's
 * topic-change and feature-class-change events, and both handlers rebuild all children unless
 * suspendEvents is set; Dispose removes those subscriptions. Menu handlers create sub-topics,
 * feature classes and feature class views, delete the topic, or paste clipboard data. Every change
 * is made on the topic's own collections, never on the tree nodes directly.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

using JetBrains.Annotations;

using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    /// <seealso cref="GenericTreeNode{T}"/>
    [Serializable]
    public class TopicTreeNode : GenericTreeNode<TopicNode>,
        IPaste<TopicNode>, IPaste<FeatureClassNode>
    {
        public TopicTreeNode(
            [NotNull] TopicNode item,
            [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetTreeRepresentation)
        {
            // The normal and selected icons are the same, so the icon does not change when the
            // node is selected.
            ImageIndex = SelectedImageIndex =
                ImageListProvider.GetImageIndex(
                    IconNames.Versioning_Topic.ToString());

            // These subscriptions let the model's collections reach this node and keep it alive,
            // which is why Dispose must remove them.
            item.TopicsChanged += Item_TopicsChanged;
            item.FeatureClassesChanged += Item_FeatureClassesChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // The try/finally makes sure base disposal still runs even if unsubscribing throws.
            try
            {
                if (Item != null)
                {
                    Item.TopicsChanged -= Item_TopicsChanged;
                    Item.FeatureClassesChanged -= Item_FeatureClassesChanged;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public override string ShortText => Item.Name;

        private void Item_FeatureClassesChanged(
            [NotNull] object sender,
            [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // While suspendEvents is set, collection changes are ignored and the children may be
            // stale until RefreshChildren is called again.
            if (suspendEvents)
                return;

            RefreshChildren();
        }

        private void Item_TopicsChanged(
            [NotNull] object sender,
            [NotNull] NotifyCollectionChangedEventArgs e)
        {
            if (suspendEvents)
                return;

            RefreshChildren();
        }

        [NotNull]
        private static string GetTreeRepresentation(
            [NotNull] TopicNode item,
            [NotNull] Func<object, bool> childrenFilter)
        {
            // For example, Name "Water" with Caption "Network" gives "Water (Network)". An empty
            // caption gives just "Water", and a null name with no caption gives an empty string.
            // The childrenFilter argument is unused here; it only exists to match the base
            // constructor's delegate.
            if (!string.IsNullOrEmpty(item.Caption.Text))
                return $"{item.Name} ({item.Caption.Text})";
            return item.Name ?? string.Empty;
        }

        protected override void DoRefreshChildren()
        {
            // Clearing first keeps repeated refreshes from duplicating children.
            Nodes.Clear();

            // The sub-topic collection always gets a single node, even when it is empty. Its own
            // children are filtered by ItemFilter, so it comes before the feature classes.
            var subTopicCollectionTreeNode =
                CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(
                    Item.Topics, ItemFilter);

            subTopicCollectionTreeNode.RefreshChildren();

            AddSubNode(subTopicCollectionTreeNode);

            foreach (FeatureClassNode featureClassNode in Item.FeatureClasses)
            {
                // Feature classes rejected by the filter get no node. The remaining ones keep the
                // collection's order.
                if (ItemFilter(featureClassNode))
                {
                    var featureClassTreeNode =
                        CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(
                            featureClassNode, ItemFilter);

                    featureClassTreeNode.RefreshChildren();
                    AddSubNode(featureClassTreeNode);
                }
            }
        }

        protected override void OnPropertyChanged(
            [NotNull] PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only a change to Name or Caption alters the label, so other property changes leave
            // Text alone.
            if (e.PropertyName == nameof(Item.Name) ||
                e.PropertyName == nameof(Item.Caption))
            {
                Text = GetTreeRepresentation(Item, ItemFilter);
            }
        }

        public override int CompareTo([CanBeNull] string text)
        {
            // Comparison is ordinal and treats null as empty. For example, "Zeta" sorts before
            // "alpha" because 'Z' (90) is less than 'a' (97).
            string thisString = Item.Name ?? string.Empty;
            text ??= string.Empty;
            return string.Compare(thisString, text, StringComparison.Ordinal);
        }

        public override int HierarchicalSortOrder => 10;

        [TreeNodeMenuItem(
            id: "DeleteNode",
            resourceString: "MenuItemDelete",
            MenuItemGroup.End,
            ShortCutKeys = Keys.Delete,
            DisplayIndex = 160)]
        [UsedImplicitly]
        private void Delete(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            // When the menu only asks for its enable status, the handler returns without deleting
            // anything.
            if (args.DeclareEnableStatus)
                return;
            Item.Delete();
        }

        [TreeNodeMenuItem(
            id: "NewTopic",
            resourceString: "MenuItemCreateTopic",
            MenuItemGroup.ObjectCreation,
            ShortCutKeys = Keys.Alt | Keys.T,
            DisplayIndex = 30)]
        [UsedImplicitly]
        private void AddSubTopic(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            // The new topic is initialised before it is added, so the collection never holds an
            // uninitialised entry.
            var newTopic = new TopicNode();
            newTopic.InitWithValidatingValues();
            Item.Topics.Add(newTopic);
        }

        [TreeNodeMenuItem(
            id: "NewFeatureClass",
            resourceString: "MenuItemCreateFeatureClass",
            MenuItemGroup.ObjectCreation,
            ShortCutKeys = Keys.Alt | Keys.F,
            DisplayIndex = 40)]
        [UsedImplicitly]
        private void AddFeatureClass(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            var newTopic = new FeatureClassNode();
            newTopic.InitWithValidatingValues();
            Item.FeatureClasses.Add(newTopic);
        }

        [TreeNodeMenuItem(
            id: "NewFeatureClassView",
            resourceString: "MenuItemCreateFeatureClassView",
            MenuItemGroup.ObjectCreation,
            ShortCutKeys = Keys.Alt | Keys.V,
            DisplayIndex = 50)]
        [UsedImplicitly]
        private void AddFeatureClassView(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            // A feature class view goes into the same FeatureClasses collection as ordinary
            // feature classes.
            var newTopic = new FeatureClassViewNode();
            newTopic.InitWithValidatingValues();
            Item.FeatureClasses.Add(newTopic);
        }

        public override bool CanPaste()
        {
            // A topic on the clipboard is always accepted. A feature class is accepted only when
            // it is not a label feature class, matching the rule that Paste(FeatureClassNode)
            // enforces.
            if (ClipboardHelper.ClipboardContainsData<TopicNode>())
                return true;

            if (ClipboardHelper.ClipboardContainsData<FeatureClassNode>())
            {
                var data = ClipboardHelper.GetData<FeatureClassNode>();
                return data is not LabelFeatureClassNode;
            }

            return false;
        }

        [TreeNodeMenuItem(
            id: "Paste",
            resourceString: "MenuItemPaste",
            MenuItemGroup.Edit,
            ShortCutKeys = Keys.Control | Keys.V)]
        public override void Paste(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = CanPaste();
                return;
            }

            // Topics are checked before feature classes, so if both are on the clipboard, only the
            // topic is pasted.
            var topicData = ClipboardHelper.GetData<TopicNode>();
            if (topicData != null)
            {
                Paste(topicData);
                return;
            }
            var featureClass = ClipboardHelper.GetData<FeatureClassNode>();
            if (featureClass is not LabelFeatureClassNode && featureClass != null)
            {
                Paste(featureClass);
                return;
            }
        }

        public void Paste(
            [NotNull] TopicNode newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException(nameof(newItem));

            // The clipboard object is cloned so each paste adds a separate instance. It is passed
            // to FixOperationBeforePaste and then initialised before it joins the collection.
            newItem = (TopicNode)newItem.Clone();
            FixOperationBeforePaste(newItem);

            newItem.InitWithValidatingValues();

            Item.Topics.Add(newItem);
        }

        public void Paste(
            [NotNull] FeatureClassNode newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException(nameof(newItem));
            // Label feature classes are rejected here as well as in CanPaste, so a direct call
            // cannot bypass the menu check.
            if (newItem is LabelFeatureClassNode)
                throw new ArgumentException(
                    "A topic cannot contain a label feature class", nameof(newItem));

            newItem = (FeatureClassNode)newItem.Clone();

            FixOperationBeforePaste(newItem);

            newItem.InitWithValidatingValues();

            Item.FeatureClasses.Add(newItem);
        }
    }
}
