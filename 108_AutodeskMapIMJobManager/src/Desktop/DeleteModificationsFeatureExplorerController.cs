/*
 * Lists the changes a job has made in a feature explorer tree and replaces the standard delete
 * action with an undo action that rolls back the job changes under the selected node. Tree nodes
 * carry JobContainer tags, and a recursive walk collects their JobConflictFeature entries for both
 * the undo path and the highlight and zoom path. Undo takes a temporary job lock, asks for
 * confirmation, checks Select and Update privileges for every collected feature before rolling
 * anything back, then rolls back each feature in turn. Highlight and zoom map attribute-only
 * features to their geometry features through utility feature classes, so those actions have
 * something to show on the map.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Utilities;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Config;

using SWF=System.Windows.Forms;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Feature explorer controller bound to one job, whose changes the undo action rolls back.
    /// </summary>
    internal class DeleteModificationsFeatureExplorerController : DefaultFeatureExplorerController
    {
        /// <summary>
        /// Identifier of the added undo action.
        /// </summary>
        const string cDeleteModificationAction = "TB_JOBMANAGER_ACT_DELETE_MODIFICATION";
        /// <summary>
        /// Job whose changes are undone; it is also the job that gets locked during undo.
        /// </summary>
        private Job job;

        internal DeleteModificationsFeatureExplorerController(Document doc, FeatureExplorerData data, Job job)
            :base(doc, data)
        {
            this.job = job;
        }

        /// <summary>
        /// Builds the base action set, removes the stock delete action and adds the undo action
        /// with its two handlers wired up.
        /// </summary>
        public override ICollection<global::Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action> InitActions()
        {            
            base.InitActions();

            // The key must match the base delete action, or both delete and undo would be offered.
            base.RemoveAction("TB_ACT_DELETE");

            ICollection<Forms.UserControls.FeatureExplorer.Action> actions = base.Actions;            
            Forms.UserControls.FeatureExplorer.Action deleteModificationAction = new Forms.UserControls.FeatureExplorer.Action(cDeleteModificationAction, IconNames.Undo.ToString(),
                                                                      JobManager.Properties.Resources.undoTitle,
                                                                      JobManager.Properties.Resources.undoTooltip,
                                                                      true,
                                                                      true, true);
            deleteModificationAction.Execute += new EventHandler<SelectionEventArgs>(deleteModificationAction_Execute);
            deleteModificationAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(deleteModificationAction_AdaptActionToSelection);         
            // The undo action is added to the collection returned by base.Actions, and that same
            // collection is returned.
            actions.Add(deleteModificationAction);
            
            return actions;
        }

        /// <summary>
        /// Turns the JobConflictFeature entries under the node into plain features. When
        /// onlyGeometryFeatures is true, entries without geometry or whose operation is Deleted are
        /// skipped.
        /// </summary>
        protected override FeatureList GetFeaturesForTreeNode(TreeNode treeNode, Boolean onlyGeometryFeatures)
        {
            FeatureList list = new FeatureList();
            
            foreach (JobConflictFeature conflictFeature in FindFeaturesOnTreeNode(treeNode, onlyGeometryFeatures))
            {
                list.Add(conflictFeature.Feature);
            }
            
            return list;
        }

        /// <summary>
        /// Enables undo whenever any node is selected, without looking at its content. A node with
        /// nothing to undo is reported later by DeleteModification.
        /// </summary>
        void deleteModificationAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Forms.UserControls.FeatureExplorer.Action deleteModificationAction = sender as Forms.UserControls.FeatureExplorer.Action;

            if (e.TreeNode == null)
            {
                deleteModificationAction.Enabled = false;
                return;
            }

            deleteModificationAction.Enabled = true;
        }

        private void deleteModificationAction_Execute(object sender, SelectionEventArgs e)
        {
            // Selections that are not a TreeNode are ignored.
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                DeleteModification(treeNode);
            }
        }

        private void DeleteModification(TreeNode treeNode)
        {
            if (treeNode == null) return;
            string message;
            // The lock is taken before anything else. A null result means the job could not be
            // locked, and message, shown to the user, says why.
            IDisposable jobLock = JobLock.SetAndLockTemporaryJob(base.Document.Connection, job, out message);
            if (jobLock == null)
            {
                base.Document.ApplicationObject.MessageBox(message,
                                                        ProductInfo.CurrentProductName);
                return;
            }
            // The lock is released when this block ends, so it covers the confirmation, the
            // privilege checks and every rollback.
            using (jobLock)
            {
                // False collects every entry, including attribute-only features and deleted ones.
                ICollection<JobConflictFeature> conflictFeatures = FindFeaturesOnTreeNode(treeNode, false);
                if (conflictFeatures.Count > 0)
                {
                    if (ConfirmDelete(treeNode, JobManager.Properties.Resources.UndoModifications, JobManager.Properties.Resources.undoQuestion))
                    {
                        PrivilegeType[] privileges = new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Update };

                        string errMessage = null;
                        // Every feature's class is checked before any rollback. A missing
                        // privilege on, say, the third feature stops the undo with nothing rolled
                        // back, not half of it.
                        foreach (JobConflictFeature conflictFeature in conflictFeatures)
                        {
                            FeatureClass fc = conflictFeature.FeatureClass;
                            if (!fc.IsDatabaseOperationAllowed(privileges, out errMessage))
                            {
                                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.JobManager.Properties.Resources.ErrRequestedActionFailed, errMessage), JobManager.Properties.Resources.rollbackFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                        }

                        // Features are rolled back one by one. UndoFeature reports its own
                        // failures and returns false, and the loop goes on with the next feature.
                        // RemoveTreeNode gets the selected node itself for each success, not a
                        // child node.
                        foreach (JobConflictFeature conflictFeature in conflictFeatures)
                        {
                            if (UndoFeature(conflictFeature))
                            {
                                RemoveTreeNode(treeNode);
                            }
                        }
                    }
                }
                else
                {
                    // Reached when no node in the subtree carries a JobContainer tag.
                    base.Document.ApplicationObject.MessageBox(JobManager.Properties.Resources.undoNoFeatures);
                }
            }
        }

        /// <summary>
        /// Creates the result list and starts the recursive walk.
        /// </summary>
        private ICollection<JobConflictFeature> FindFeaturesOnTreeNode(TreeNode node, Boolean geometryFeaturesOnly)
        {
            List<JobConflictFeature> featureList = new List<JobConflictFeature>();
            FindFeaturesOnTreeNode(node, geometryFeaturesOnly, featureList);
            return featureList;
        }

        /// <summary>
        /// Depth-first pre-order walk: a node's own entry is added before its children's, so
        /// parents come before descendants in the list. Nodes with other tags add nothing, but
        /// their children are still searched.
        /// </summary>
        private void FindFeaturesOnTreeNode(TreeNode node, Boolean geometryFeaturesOnly, List<JobConflictFeature> featureList)
        {
            if (node.Tag is JobContainer)
            {
                JobContainer container = (node.Tag as JobContainer);
                // With the filter off every entry is added. With it on, an entry is added only if
                // its feature has geometry and it was not deleted.
                if (!geometryFeaturesOnly || (container.Feature.Geometry != null
                                               && container.JobConflictFeature.JobOperation != JobOperation.Deleted))
                    featureList.Add(container.JobConflictFeature);
            }

            foreach (TreeNode subNode in node.Nodes)
            {
                FindFeaturesOnTreeNode(subNode, geometryFeaturesOnly, featureList);
            }
        }

        /// <summary>
        /// Returns true only when Rollback reports success. Features whose class is not job-enabled
        /// are skipped with false, so their node stays in the tree.
        /// </summary>
        private Boolean UndoFeature(JobConflictFeature conflictFeature)
        {
            if (!conflictFeature.FeatureClass.IsJobEnabled)
            {
                return false;
            }
            try
            {
                return conflictFeature.Rollback();
            }
            catch (JobTopicRollbackFailed rollbackFailed)
            {
                // The message names the job topic whose rollback failed.
                string message = string.Format((IFormatProvider)CultureInfo.CurrentCulture, JobManager.Properties.Resources.rollbackFailedMessage, rollbackFailed.JobTopic.Topic.Name);
                MessageBox.Show(message, JobManager.Properties.Resources.rollbackFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            catch (IndustryModelException e)
            {
                // Only database operation exceptions become a warning and a false result. Any
                // other IndustryModelException is rethrown with its stack trace intact.
                if (!IndustryModelException.IsDatabaseOperationException(e))
                    throw;
                MessageBox.Show(e.Message, JobManager.Properties.Resources.rollbackFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Enabled only when the node yields at least one feature that can be shown. More than one
        /// feature picks the Hightlight icon, and one feature picks HightlightBlock; for example, a
        /// node with two geometry features gets the Hightlight icon.
        /// </summary>
        protected override void AdaptHighlight(object sender, SelectionEventArgs e)
        {
            Forms.UserControls.FeatureExplorer.Action highlightAction = sender as Forms.UserControls.FeatureExplorer.Action;

            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode == null)
            {
                highlightAction.Enabled = false;
                return;
            }

            int count = GetFeaturesForHighlightAndZoom(treeNode).Count;
            if (count == 0)
            {
                highlightAction.Enabled = false;
            }
            else
            {
                highlightAction.Enabled = true;
            }

            if (count > 1)
            {
                highlightAction.ImagePath = IconNames.Hightlight.ToString();
            }
            else
            {
                highlightAction.ImagePath = IconNames.HightlightBlock.ToString();
            }
        }

        /// <summary>
        /// Uses the same feature count as AdaptHighlight, so zoom is enabled exactly when highlight
        /// is.
        /// </summary>
        protected override void AdaptZoomTo(object sender, SelectionEventArgs e)
        {
            Forms.UserControls.FeatureExplorer.Action zoomToAction = sender as Forms.UserControls.FeatureExplorer.Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode == null)
            {
                zoomToAction.Enabled = false;
                return;
            }
            
            int count = GetFeaturesForHighlightAndZoom(treeNode).Count;
            if (count == 0)
            {
                zoomToAction.Enabled = false;
                return;
            }
           
            zoomToAction.Enabled = true;
        }

        protected override void Highlight(TreeNode treeNode)
        {
            if (treeNode == null) throw new ArgumentNullException("treeNode");
            // Returns quietly when no map is connected.
            if (!CheckConnectedToMap())
                return;

            FeatureList features = GetFeaturesForHighlightAndZoom(treeNode);

            // An empty list leaves the map highlight unchanged.
            if (features.Count > 0)
                Document.Map.HighlightFeatures(features,
                                            HighlightModes.Highlight, true);
        }

        protected override void ZoomTo(TreeNode treeNode)
        {
            if (treeNode == null) throw new ArgumentNullException("treeNode");
            if (!CheckConnectedToMap()) return;
            
            FeatureList features = GetFeaturesForHighlightAndZoom(treeNode);

            if (features.Count > 0)
            {
                // The cube grows with each feature's bounds. For example, bounds (0,0)-(10,5) and
                // (20,-3)-(25,2) give a box from (0,-3) to (25,5).
                BoundingCube boundingCube = new BoundingCube();

                foreach(Autodesk.Map.IM.Data.Feature feature in features)
                {
                    // Geometry is not null here, because GetFeaturesForHighlightAndZoom adds only
                    // features that have geometry.
                    boundingCube.UpdateBounds(feature.Geometry.Bounds);
                }
                // Only X and Y of the cube are used for the zoom window.
                Document.Map.ZoomGoTo(new Point(boundingCube.MinX, boundingCube.MinY),
                                       new Point(boundingCube.MaxX, boundingCube.MaxY));
            }
        }

        /// <summary>
        /// Features with geometry go straight into the result. Attribute-only features are grouped
        /// by feature class so that each class needs only one utility lookup.
        /// </summary>
        private FeatureList GetFeaturesForHighlightAndZoom(TreeNode treeNode)
        {
            FeatureList features = new FeatureList();

            if (treeNode != null)
            {
                // here we go through the descendents of treeNode, we store the attribute features by feature class,
                // but we store the geometry features directly in our FeatureList, because they don't appear by feature class in the 
                // utility feature dictionary

                Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, Feature, List<Feature>> attrFeatures =
                    new Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, Feature, List<Feature>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<Feature>.Instance);

                // False keeps entries whose operation is Deleted, unlike the geometry-only mode.
                FeatureList deletedFeatures = GetFeaturesForTreeNode(treeNode, false);
                foreach (Feature feature in deletedFeatures)
                {
                    if (feature.Geometry != null)
                    {
                        features.Add(feature);
                    }
                    else
                    {
                        attrFeatures.AddValue(feature.FeatureClass, feature);
                    }
                }

                // here we used the GetUtilityFeaturesFromAttrFeatures function to get the geometry features (which 
                // might not have been deleted, that's why we can't take them from deletedFeatures)

                ICollection<Feature> featuresDeletedInClass = null;
                foreach (FeatureClass fc in attrFeatures.Keys)
                {
                    if(attrFeatures.TryGetValue(fc, out featuresDeletedInClass))        // should always return true
                    {

                        // Classes without a utility feature class give null, and their attribute
                        // features are left out of the result.
                        UtilityFeatureClass utilFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);

                        if (utilFeatureClass != null)
                        {

                            foreach (UtilityFeature utilFeature in utilFeatureClass.GetUtilityFeaturesFromAttrFeatures(featuresDeletedInClass))
                            {
                                // Only geometry features that really have geometry are added, so
                                // ZoomTo can read their Bounds.
                                if (utilFeature.GeomFeature != null && utilFeature.GeomFeature.Geometry != null)
                                {
                                    features.Add(utilFeature.GeomFeature);
                                }
                            }
                        }                                                         
                    }
                }

            }

            // Empty when treeNode is null or nothing under it can be shown.
            return features;

        }

    }
}
