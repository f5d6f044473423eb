/*
 * Shows the linear reference systems of an update version as a tree branch and adds a menu command
 * that creates a new one. The command appends a LinearReferenceSystemNode and builds an
 * LrsDataModel from its name, prefix and offset system. It takes that model's full version,
 * assigns owners and localized texts, and merges the result into the top-most UpdateVersionNode.
 * While this runs, the tree view, form and cursor are suspended, and CustomDisposable wrappers
 * restore them when the using block ends.
 */
using JetBrains.Annotations;
using System;
using System.Windows.Forms;
using System.Linq;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Tools.Extensions;
using System.Collections.Generic;

namespace Autodesk.IndustryModelEditor.Representation.Versioning {
    [Serializable]
    public class LinearReferenceSystemsTreeNode : GenericCollectionTreeNode<LinearReferenceSystemNode, LinearReferenceSystemTreeNode> {
        public LinearReferenceSystemsTreeNode(
            [NotNull] ObservableCollection<LinearReferenceSystemNode> linearReferenceSystemNodes,
            [NotNull] Func<object, bool> itemFilter)
            : base(linearReferenceSystemNodes, itemFilter, Resources.RepresentationOfLinearReferencingSystems,
                IconNames.RepresentationOfLinearReferencingSystems) { }

        public override int HierarchicalSortOrder => 300000;

        protected override LinearReferenceSystemTreeNode CreateNewTreeNode(LinearReferenceSystemNode node) {
            return new LinearReferenceSystemTreeNode(node, ItemFilter);
        }

        [TreeNodeMenuItem("CreateLinearReferenceSystem", "MenuItemCreateLinearReferenceSystem", MenuItemGroup.New, DisplayIndex = 40, ShortCutKeys = Keys.L | Keys.Alt), UsedImplicitly]
        public void AddLinearReferenceSystem([NotNull] object sender, [NotNull] MenuItemEventArgs args) {
            if (args.DeclareEnableStatus) return;

            // The merge target is the top-most UpdateVersionNode above the collection. Without
            // one, the command returns before even adding a node.
            var updateVersionNode = Collection.GetTopMost<UpdateVersionNode>();
            if (updateVersionNode is null) return;

            // Each CustomDisposable here applies a change now and undoes it on dispose:
            // BeginUpdate now, EndUpdate at the end.
            var treeViewUpdate = CustomDisposable<TreeView>.Get(TreeView, tv => tv.BeginUpdate(), tv => tv.EndUpdate());

            var treeView = TreeView;
            CustomDisposable<Tuple<List<CustomTreeNode>, IList<string>>> expandedNodes = null;
            CustomDisposable<Form> prevFormState = null;
            CustomDisposable<Control> prevCursorState = null;
            CustomDisposable<IEnumerable<CustomTreeNode>> prevTreeNodesState = null;
            // With no TreeView these wrappers stay null, and using accepts null resources, so the
            // work below still runs.
            if (treeView is not null) {
                // The top-level nodes are copied into a list so they can be removed during the
                // merge and added back afterwards.
                var previousTreeViewNodes = treeView.Nodes.OfType<CustomTreeNode>().ToList();
                // On dispose, the expanded state captured here is reapplied to these same nodes.
                expandedNodes = CustomDisposable<Tuple<List<CustomTreeNode>, IList<string>>>.Get(Tuple.Create(
                    previousTreeViewNodes, previousTreeViewNodes.GetExpandedState()), t => t.Item1.RestoreExpandedState(t.Item2));

                // On dispose, the saved nodes are added back to treeView.Nodes and each one is
                // refreshed.
                prevTreeNodesState = CustomDisposable<IEnumerable<CustomTreeNode>>.Get(previousTreeViewNodes, nodes => 
                    nodes.ForEachChained(treeView.Nodes.Add).ForEach(n => n.Refresh()));

                var fm = treeView.FindForm();
                if (!(fm is null)) {
                    // The form is disabled and shows a wait cursor; the original cursor is
                    // captured so it can be put back.
                    prevFormState = CustomDisposable<Form>.Get(fm, f => f.Enabled = false, f => f.Enabled = true);
                    var origCursor = fm.Cursor;
                    prevCursorState = CustomDisposable<Control>.Get(fm, f => f.Cursor = Cursors.WaitCursor, f => f.Cursor = origCursor);
                }
            }

            // Resources are disposed in reverse order: nodes are re-added first, then expansion is
            // restored, then EndUpdate runs, the form is re-enabled and the cursor is restored.
            using (prevCursorState)
            using (prevFormState)
            using (treeViewUpdate)
            using (expandedNodes) using (prevTreeNodesState) {

                var newLinearReferenceSystemNode = new LinearReferenceSystemNode();
                newLinearReferenceSystemNode.InitWithValidatingValues();
                Collection.Add(newLinearReferenceSystemNode);

                var lrsDataModel = new LrsDataModel(newLinearReferenceSystemNode.Name, newLinearReferenceSystemNode.Prefix, newLinearReferenceSystemNode.Name,
                    newLinearReferenceSystemNode.OffsetSystem);

                var icGraph = lrsDataModel.GetVersionGraph();
                // Without a full version there is nothing to merge, so
                // NoVersionFoundInVersionGraphException is thrown with the graph.
                var icLrsDataModel = icGraph.GetFullVersion(false, true, false);
                if (icLrsDataModel == null)
                    throw new NoVersionFoundInVersionGraphException(icGraph);

                // own all resources
                string lrsWithPrefix = "LRS:" + newLinearReferenceSystemNode.Prefix;
                // Topics and domain tables get the shared owner "LRS". Every other StructureNode
                // except UpdateVersionNode gets "LRS:" plus the prefix, so prefix X gives "LRS:X".
                icLrsDataModel.EnumeratePropertiesOfType<StructureNode>().Where(s => !(s is UpdateVersionNode))
                    .ForEach(s => s.Owner = s is TopicNode || s is DomainTableNode ? "LRS" : lrsWithPrefix);

                TagReplaceResourceManager iCResourceManager = LrsDataModel.GetResourceManager();
                // Placeholders are resolved against the new data model. When ReplacePlaceHolders
                // reports failure, the text is kept unchanged.
                iCResourceManager.ReplacePlaceholder = s =>
                    !LrsDataModel.ReplacePlaceHolders(s, lrsDataModel, out string res) ? s : res;
                var iCnatives = new ResourceTranslator(iCResourceManager);

                icLrsDataModel.EnumeratePropertiesOfType<ResourceElement>().ForEach(re =>
                    {
                        // Only elements for which a localized string is found are overwritten.
                        if(iCnatives.TryGetLocalizedString(re, out string localized))
                            re.Text= localized; 
                    });

                icLrsDataModel.Description.Text = null;

                string lrsOwner = "LRS";
                // If the version already has a topic owned by "LRS" (case ignored), that owner is
                // cleared for the merge and set back afterwards. The incoming LINEAR REFERENCING
                // SYSTEMS caption and all incoming domain-table texts are also cleared.
                if (updateVersionNode.Topics.EnumeratePropertiesOfType<TopicNode>()
                    .TryGetFirst(out var loTopic, t => String.Equals(t.Owner, lrsOwner, StringComparison.OrdinalIgnoreCase)))
                {
                    loTopic.Owner = null;

                    if(icLrsDataModel.Topics.TryGetFirst(out var subTopic, t => String.Equals(t.Name, "LINEAR REFERENCING SYSTEMS", StringComparison.OrdinalIgnoreCase)))
                    {
                        subTopic.Caption.Text = null;
                    }

                    icLrsDataModel.DomainTables.EnumeratePropertiesOfType<ResourceElement>().ForEach(re => re.Text = null);
                }

                // Existing domain tables owned by "LRS" are keyed by name with case ignored.
                // ToDictionary throws if two of them share a name.
                var existingLrsDataTM = updateVersionNode.DomainTables
                .EnumeratePropertiesOfType<DomainTableNode>()
                .Where(d => String.Equals(d.Owner, lrsOwner, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(d => d.Name, StringComparer.InvariantCultureIgnoreCase);

                // These owners are cleared only for the merge and are assigned "LRS" again right
                // after it.
                existingLrsDataTM.Values.ForEach(d => d.Owner = null);

                // The top-level tree nodes are detached during the merge; prevTreeNodesState
                // re-adds them when the using block ends.
                expandedNodes?.Instance.Item1.ForEach(ct => ct.Remove());

                // The version number is saved and written back, so the merge leaves it unchanged.
                var prevVersion = updateVersionNode.Version;
                updateVersionNode.MergeWith(icLrsDataModel);
                updateVersionNode.Version = prevVersion;

                // loTopic is set only when the lookup above found an existing "LRS" topic.
                if (loTopic is not null) loTopic.Owner = lrsOwner;

                // we also need to own the domaintables again afterwards
                existingLrsDataTM.Values.ForEach(d => d.Owner = lrsOwner);
            }
        }
    }
}
