/*
 * Drives the web feature explorer that undoes a job's modifications. InitActions replaces the
 * standard delete action with an undo action. Running it collects the job conflict features under
 * the selected tree node, stores the rollback work in myDelete and asks for confirmation;
 * DeleteConfirmedHandler runs that stored work only on OK. The rollback locks the job temporarily,
 * checks Delete and Update privileges on every feature's class, and then rolls each feature back
 * and removes the node. Highlight and zoom take geometry from the changed features themselves, or
 * for features without geometry, from their utility feature class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;

namespace Autodesk.Map.IM.JobManager.Web
{
    class DeleteModificationsFeatureExplorerControllerWeb : DefaultWebFeatureExplorerController
    {
        #region Constants
        
        /// <summary>
        /// Key of the undo action that InitActions adds in place of TB_ACT_DELETE.
        /// </summary>
        private const string cDeleteModificationAction = "TB_JOBMANAGER_ACT_DELETE_MODIFICATION";
        #endregion Constants
        
        #region Private Members

        /// <summary> Contains the fully loaded job object</summary>
        private Job job;
        #endregion PrivateMembers

        #region Constructors

        /// <summary>
        /// The job is kept so the rollback can lock it. The confirmation handler is subscribed once
        /// here, so every ConfirmDelete result of this controller passes through it.
        /// </summary>
        internal DeleteModificationsFeatureExplorerControllerWeb(Document doc, FeatureExplorerData data, Job job)
            : base(doc, data)
        {
            this.job = job;
            this.DeleteConfirmedHandler += new Autodesk.Map.IM.Forms.Events.ConfirmedEventHandler(FeatureExplorerController_DeleteConfirmedHandler);
        }
        #endregion Constructors




        /// <summary>
        /// Pending rollback work, set by DeleteModification just before ConfirmDelete. Each new
        /// request replaces it, so a confirmation runs the work stored most recently.
        /// </summary>
        private DeleteConfirmed myDelete;
        private delegate void DeleteConfirmed();
        /// <summary>
        /// Runs the stored rollback only when the result is OK; any other result leaves the data
        /// unchanged. The delegate is copied to a local so the null check and the call use the same
        /// value.
        /// </summary>
        void FeatureExplorerController_DeleteConfirmedHandler(object sender, Autodesk.Map.IM.Forms.Events.ConfirmedEventArgs e)
        {
            if (e.Result != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            DeleteConfirmed confirmed = myDelete;
            if (confirmed != null)
            {
                confirmed();
            }
        }		

        #region Event handling

        /// <summary>
        /// Builds the base actions, drops the standard delete action and appends the undo action.
        /// It returns the base Actions collection itself, with the new entry added.
        /// </summary>
        public override ICollection<Action> InitActions()
        {
            base.InitActions();
            base.RemoveAction("TB_ACT_DELETE");

            ICollection<Action> actions = base.Actions;

            Action deleteModificationAction = new Action(cDeleteModificationAction, 
                "Undo", 
                Properties.Resources.undoTitle, 
                Properties.Resources.undoTooltip, 
                true, true, true);
            deleteModificationAction.Execute += this.deleteModificationAction_Execute;
            deleteModificationAction.AdaptActionToSelection += this.deleteModificationAction_AdaptActionToSelection;
            actions.Add(deleteModificationAction);
            return actions;
        }

        #endregion Event handling


        /// <summary>
        /// Converts the tree's job conflict features to their plain Feature objects, in the
        /// depth-first order of FindFeaturesOnTreeNode.
        /// </summary>
        protected override FeatureList GetFeaturesForTreeNode(Forms.TreeNode treeNode, bool onlyGeometryFeatures)
        {
            FeatureList features = new FeatureList();
            foreach (JobConflictFeature jobFeature in FindFeaturesOnTreeNode(treeNode, onlyGeometryFeatures))
            {
                features.Add(jobFeature.Feature);
            }
            return features;
        }

        //undo of modification on geometry feature (undo move)
        private void deleteModificationAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            // Undo is enabled for any selected node, even one without features. That case is
            // caught later by the undoNoFeatures message in DeleteModification.
            Action action = sender as Action;
            if (e.TreeNode == null)
            {
                action.Enabled = false;
            }
            else
            {                
                action.Enabled = true;
            }
        }

        private void deleteModificationAction_Execute(object sender, SelectionEventArgs e)
        {
            // Selections whose node is not a Forms.TreeNode are ignored.
            Forms.TreeNode treeNode = e.TreeNode as Forms.TreeNode;
            if (treeNode != null)
            {
                this.DeleteModification(treeNode);
            }
        }

        private void DeleteModification(Forms.TreeNode treeNode)
        {
            if (treeNode != null)
            {
                // Features are collected before confirmation and captured by the delegate, so the
                // rollback uses the list as it stood when the action ran.
                ICollection<JobConflictFeature> featuresOnNode = FindFeaturesOnTreeNode(treeNode, false);
                if (featuresOnNode.Count > 0)
                {
                    // Deferred work: nothing is locked or changed until the user confirms.
                    myDelete = delegate()
                                   {
                                       string error;
                                       // A null result means the job could not be set and locked.
                                       // The error text is shown and no feature is touched;
                                       // otherwise the returned object is disposed by the using
                                       // block after all rollbacks.
                                       IDisposable decoratedTransaction = JobLock.SetAndLockTemporaryJob(Document.Connection, job, out error);
                                       if (decoratedTransaction == null)
                                       {
                                           Document.ApplicationObject.MessageBox(error, Config.ProductInfo.CurrentProductName);
                                           return;
                                       }

                                       using (decoratedTransaction)
                                       {
                                           // Every class is checked before any rollback, so a
                                           // missing privilege on one class stops the whole undo.
                                           // For example, with three features whose third class
                                           // lacks Update, one message is shown and nothing is
                                           // rolled back.
                                           PrivilegeType[] privileges = new PrivilegeType[] { PrivilegeType.Delete,
                                                PrivilegeType.Update };
                                           foreach (JobConflictFeature jobFeature in featuresOnNode)
                                           {
                                               FeatureClass fc = jobFeature.FeatureClass;

                                               if (!fc.IsDatabaseOperationAllowed(privileges, out error))
                                               {
                                                   Document.ApplicationObject.MessageBox(
                                                       string.Format(Properties.Resources.ErrRequestedActionFailed, error),
                                                       Properties.Resources.rollbackFailedTitle);
                                                   return;
                                               }
                                           }
                                           // Each feature is rolled back separately. A failure
                                           // shows its own message and the loop continues. The
                                           // node is removed after the first success, and
                                           // RemoveTreeNode is called again for each later
                                           // success.
                                           foreach (JobConflictFeature jobFeature in featuresOnNode)
                                           {
                                               if (UndoFeature(jobFeature))
                                               {
                                                   this.RemoveTreeNode(treeNode);
                                               }
                                           }
                                       }
                                   };

                    // Only shows the question; the answer arrives through the
                    // DeleteConfirmedHandler subscribed in the constructor.
                    this.ConfirmDelete(treeNode, Properties.Resources.UndoModifications, Properties.Resources.undoQuestion);
                }
                else
                {
                    //worst case: show that there are no features to delete
                    Document.ApplicationObject.MessageBox(Properties.Resources.undoNoFeatures);
                }
            }
        }

        /// <summary>
        /// Starts the recursive walk with an empty list. The result is empty when no node in the
        /// subtree carries a JobContainer.
        /// </summary>
        private ICollection<JobConflictFeature> FindFeaturesOnTreeNode(Forms.TreeNode node, bool geometryFeaturesOnly)
        {
            List<JobConflictFeature> featureList = new List<JobConflictFeature>();
            FindFeaturesOnTreeNode(node, geometryFeaturesOnly, featureList);
            return featureList;
        }

        /// <summary>
        /// Depth-first walk over the node and all its descendants. With geometryFeaturesOnly set,
        /// it keeps only features that have geometry and are not deletes (nothing of a deleted feature is on the map).
        /// </summary>
        private void FindFeaturesOnTreeNode(Forms.TreeNode node, bool geometryFeaturesOnly, List<JobConflictFeature> featureList)
        {
            // Only nodes tagged with a JobContainer contribute a feature; the children of every
            // node are walked either way.
            JobContainer jobContainer = node.Tag as JobContainer;
            if (jobContainer != null)
            {
                // With geometryFeaturesOnly false, every container is kept. With it true, a
                // feature needs non-null geometry and an operation other than Deleted.
                if (!geometryFeaturesOnly || (jobContainer.Feature.Geometry != null && jobContainer.JobConflictFeature.JobOperation != JobOperation.Deleted))
                {
                    featureList.Add(jobContainer.JobConflictFeature);
                }
            }
            foreach (Forms.TreeNode childNode in node.Nodes)
            {
                FindFeaturesOnTreeNode(childNode, geometryFeaturesOnly, featureList);
            }
        }

        /// <summary>
        /// Returns true only when the class is job enabled and Rollback reports success. Classes
        /// that are not job enabled return false, so their node stays in the tree.
        /// </summary>
        private bool UndoFeature(JobConflictFeature conflictFeature)
        {
            if (conflictFeature.FeatureClass.IsJobEnabled)
            {
                try
                {
                    //undo deleted and updated (not geometry) features
                    return conflictFeature.Rollback();
                }
                catch (JobTopicRollbackFailed rollbackException)
                {
                    // A failed topic rollback is reported with the topic's name and counts as not
                    // undone.
                    string message = string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.rollbackFailedMessage, rollbackException.JobTopic.Topic.Name);
                    Document.ApplicationObject.MessageBox(message, Properties.Resources.rollbackFailedTitle);
                    return false;
                }
                catch (IndustryModelException exc)
                {
                    // Database-operation errors are shown and count as a failed undo. Any other
                    // IndustryModelException is rethrown with its original stack.
                    if (IndustryModelException.IsDatabaseOperationException(exc))
                    {
                        Document.ApplicationObject.MessageBox(exc.Message, Properties.Resources.rollbackFailedTitle);
                    }
                    else
                    {
                        throw;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Highlight is enabled only when the node yields at least one feature with geometry. Three
        /// features set HighlightAll; one sets HighlightFeature, and so does zero, where the action
        /// is disabled.
        /// </summary>
        protected override void AdaptHighlight(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            Forms.TreeNode treeNode = e.TreeNode as Forms.TreeNode;
            if (treeNode == null)
            {
                action.Enabled = false;
                return;
            }
            int noOfFeatures = GetFeaturesForHighlightAndZoom(treeNode).Count;
            if (noOfFeatures == 0)
            {
                action.Enabled = false;
            }
            else
            {
                action.Enabled = true;
            }
            if (noOfFeatures > 1)
            {
                action.ImagePath = "HighlightAll";
            }
            else
            {
                action.ImagePath = "HighlightFeature";
            }
        }

        /// <summary>
        /// Uses the same count as AdaptHighlight, so zoom is enabled exactly when highlight is.
        /// </summary>
        protected override void AdaptZoomTo(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            Forms.TreeNode treeNode = e.TreeNode as Forms.TreeNode;
            if (treeNode == null)
            {
                action.Enabled = false;
                return;
            }
            int noOfFeatures = GetFeaturesForHighlightAndZoom(treeNode).Count;
            if (noOfFeatures == 0)
            {
                action.Enabled = false;
                return;
            }

            action.Enabled = true;
        }

        /// <summary>
        /// Highlights all geometry features of deleted and changed features on the specified node.
        /// Deleted and changed features are only stored as attribute features, their geometry is
        /// retrieved by using the unversioned functionality.
        /// </summary>
        protected override void Highlight(Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            // The null check runs first, so a null node throws even when no map is connected.
            if (!CheckConnectedToMap())
            {
                return;
            }

            FeatureList highlightFeatures = GetFeaturesForHighlightAndZoom(treeNode);
            if (highlightFeatures.Count > 0)
            {
                this.Document.Map.HighlightFeatures(highlightFeatures, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);
            }
        }

        protected override void ZoomTo(Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            FeatureList highlightFeatures = GetFeaturesForHighlightAndZoom(treeNode);
            if (highlightFeatures.Count > 0)
            {
                // Every feature from GetFeaturesForHighlightAndZoom has geometry, so Bounds is
                // read directly. The cube collects all bounds, and the map zooms to its minimum
                // and maximum corners; bounds (0,0)-(2,1) and (5,3)-(6,4) give a window from (0,0)
                // to (6,4).
                Graphic.BoundingCube boundingCube = new Graphic.BoundingCube();
                foreach (Feature feature in highlightFeatures)
                {
                    boundingCube.UpdateBounds(feature.Geometry.Bounds);
                }
                this.Document.Map.ZoomGoTo(new Graphic.Point(boundingCube.MinX, boundingCube.MinY), new Graphic.Point(boundingCube.MaxX, boundingCube.MaxY));
            }
        }

        /// <summary>
        /// Features with geometry are used as they are. The rest are grouped by class and resolved
        /// through the class's utility feature class to their geometry features. Features whose
        /// class has no utility class, or whose geometry feature has no geometry, are dropped.
        /// </summary>
        private FeatureList GetFeaturesForHighlightAndZoom(Forms.TreeNode treeNode)
        {
            FeatureList highlightFeatures = new FeatureList();
            if (treeNode != null)
            {
                // Groups features without geometry by class, so each class is resolved with one
                // GetUtilityFeaturesFromAttrFeatures call.
                Collections.Generic.MultiHashMap<FeatureClass, Feature, List<Feature>> newFeatures =
                    new Collections.Generic.MultiHashMap<FeatureClass, Feature, System.Collections.Generic.List<Feature>>(
                        Collections.Generic.ContainerManipulators.ListManipulator<Feature>.Instance);

                // Passing false keeps every feature, deletes included, unlike the geometry-only
                // walk.
                FeatureList changedFeatures = GetFeaturesForTreeNode(treeNode, false);
                foreach (Feature feature in changedFeatures)
                {
                    if (feature.Geometry != null)
                    {
                        // highlight the feature on the actual spot on the map (it is an updated or deleted feature)
                        highlightFeatures.Add(feature);
                    }
                    else
                    {
                        // save it for later (new features not in the job db do not have a geometry)
                        newFeatures.AddValue(feature.FeatureClass, feature);
                    }
                }

                // now retrieve all features which are still in the unversioned db (e.g. new features)
                // and highlight them on the map
                foreach (FeatureClass fc in newFeatures.Keys)
                {
                    ICollection<Feature> af = null;
                    // af holds all geometry-less features collected for this class.
                    if (newFeatures.TryGetValue(fc, out af))
                    {
                        UtilityFeatureClass utilityFc = UtilityFeatureClassFactory.GetInstance(fc);
                        if (utilityFc != null)
                        {
                            foreach (UtilityFeature utilityFeature in utilityFc.GetUtilityFeaturesFromAttrFeatures(af))
                            {
                                if (utilityFeature.GeomFeature != null && utilityFeature.GeomFeature.Geometry != null)
                                {
                                    highlightFeatures.Add(utilityFeature.GeomFeature);
                                }
                            }
                        }
                    }
                }
            }
            return highlightFeatures;
        }
    }
}
