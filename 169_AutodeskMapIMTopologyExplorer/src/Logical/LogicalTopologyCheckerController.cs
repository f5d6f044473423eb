/*
 * Drives the feature-explorer tree that shows logical topology errors, and works with either the
 * desktop or the web explorer control. RebuildTree turns checker data into one category node per
 * category, with a child node for each feature. The refresh action and deletions that fail for
 * data-model reasons call back the owner through the rescan delegate passed to the constructor. A
 * successful delete removes the selected node's features and then its node from the tree.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.TopologyExplorer.Logical {
    using Exception = System.Exception;
    using Properties = Autodesk.Map.IM.TopologyExplorer.Properties.Resources;

    public class LogicalTopologyCheckerController : UniversalController {

        /// <summary>
        /// Callback into the owner; its bool result is ignored everywhere this class calls it.
        /// </summary>
        public delegate bool RescanDelegate();

        private const string refreshActionKey = "ACTION_REFRESH";
        private const string refreshImage = "Refresh";

        private RescanDelegate rescan;

        public LogicalTopologyCheckerController(Document document,
            RescanDelegate rescan, FeatureExplorerUserControl control)
            : base(document, control) {
            this.rescan = rescan;
        }

        public LogicalTopologyCheckerController(Document document,
            RescanDelegate rescan,
            WebFeatureExplorerUserControl control)
            : base(document, control) {
            this.rescan = rescan;
        }

        public override IList<UniversalAction> CreateActions() {
            IList<UniversalAction> result = CreateDefaultActions();

            // Inserting the separator first and then the refresh action at index 0 puts refresh
            // first, followed by the separator, ahead of the default actions.
            result.Insert(0, UniversalAction.CreateSeparator());
            result.Insert(0, new UniversalAction(refreshActionKey,
                Properties.RefreshFeatures,
                Properties.RefreshFeaturesTooltip,
                refreshImage, true,
                null, DoRefresh));

            return result;
        }

        protected override void Delete(UniversalController controller,
            UniversalAction action) {

            INodeInformation node = Selected;
            if(node != null) {
                var pairsToDelete = new List<FcFidPair>();
                // Fills the list with the feature class and FID pairs of the selected node; this
                // same list is checked, confirmed and deleted.
                node.GetFcFidPairs(pairsToDelete);
                string msg;
                if(CanBeDeleted(pairsToDelete, out msg)) {

                    ConfirmDelete(Selected, pairsToDelete,
                        (selectedNode, list) => {
                        try {
                            Delete(pairsToDelete); // list and pairsToDelete are equals
                        } catch(Exception e) {
                            string errorMessage;

                            // An exception the data model explains is shown to the user and rescan
                            // is called instead of removing the node; any other exception
                            // propagates out of the confirmation callback.
                            if(IsDeleteExceptionCausedByDataModel(e, out errorMessage)) {
                                ShowErrorMessage(Properties.Delete, errorMessage);
                                rescan();
                                return;
                            } else {
                                throw;
                            }
                        }

                        // Only reached after a successful delete; when the last node is removed, a
                        // placeholder node keeps the tree from showing empty.
                        RemoveNodeFromNodes(selectedNode);
                        if(Nodes.Count == 0) {
                            Nodes.Add(new CategoryNodeInformation(Properties.NoErrors,
                                "Topic"));
                        }
                        RefreshExplorer();
                    });
                } else {
                    ShowErrorMessage(Properties.Delete, msg);
                }
            }
        }

        public void DoRefresh(UniversalController controller, UniversalAction action) {
            rescan();
        }

        public void RebuildTree(LogicalTopologyCheckerData data) {
            Nodes.Clear();
            // A null data object shows the no-perimeter message, which differs from data with no
            // categories, which shows the no-errors message.
            if(data == null) {
                Nodes.Add(new LogicalCategoryNodeInformation(Properties.NoPerimeterFound));
            } else if(data.Categories.Count == 0) {
                Nodes.Add(new LogicalCategoryNodeInformation(Properties.NoErrors));
            } else {
                foreach(LogicalTopologyCheckerData.Category cat in data.Categories) {
                    CategoryNodeInformation node = new LogicalCategoryNodeInformation(cat.Description);
                    foreach(Feature f in cat.Features) {
                        node.GetSubnodes().Add(new FeatureNodeInformation(f));
                    }
                    Nodes.Add(node);
                }
            }
            RefreshExplorer();
        }

        private class LogicalCategoryNodeInformation : CategoryNodeInformation {
            public LogicalCategoryNodeInformation(string caption) :
                base(caption, "Topic") { }

            /// <summary>
            /// Category nodes with features show a count through the resource template, e.g. a
            /// caption with 3 feature children is formatted from the base text and 3; nodes without
            /// children show the caption alone.
            /// </summary>
            public override string Text {
                get {
                    if(!HasSubnodes) {
                        return base.Text;
                    } else {
                        return string.Format(Properties.CategoryTemplate, base.Text,
                            GetSubnodes().Count);
                    }
                }
            }
        }
    }
}
