using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.JobManager.ConflictManager.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Web
{
    /// <summary>
    /// The Feature Explorer Controller for the job conflict viewer.
    /// </summary>
    internal class ConflictExplorerControllerWeb : AbstractWebFeatureExplorerController
    {
        private const string cDeleteModificationAction = "TB_JOBMANAGER_ACT_DELETE_MODIFICATION";   

        // all data we have access to
        private ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> data;
        // root of the explorer tree
        private TreeNode rootNode;

        internal event DeleteSelection NodeDeleted;

        /// <summary>
        /// Initializes a new instance of the ConflictExplorerController class.
        /// </summary>
        /// <param name="document">Document handle.</param>
        /// <param name="nodes">Conflict data that should be shown in the TreeView.</param>
        internal ConflictExplorerControllerWeb(Autodesk.Map.IM.Forms.Document document, ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> nodes) : base(document, null, null)
        {
            data = nodes;
            // Subscribed once for the life of the controller; every confirmation dialog answer
            // comes back through this handler.
            DeleteConfirmedHandler += new ConfirmedEventHandler(ConflictExplorerControllerWeb_DeleteConfirmedHandler);
        }

        #region Internal members

        /// <summary>
        /// All data we have access to.
        /// </summary>
        internal ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> Data
        {
            get { return data; }
        }

        #endregion Internal members

        #region AbstractFeatureExplorerController members

        /// <summary>
        /// This method initializes all possible <see cref="Actions"/>, sets their
        /// properties and set common behaviours via event handlers.
        /// </summary>
        public override ICollection<Action> InitActions()
        {
            // get existing actions from base class
            ICollection<Action> ret = Actions;

            // set pointers to actions provided by the base class
            foreach (Action a in Actions)
            {
                //Alter the Open action
                if (a.Id.Equals("TB_ACT_OPEN_GENERIC"))
                {
                    a.Execute += new EventHandler<SelectionEventArgs>(openGenericAction_Execute);
                    a.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(openGenericAction_AdaptActionToSelection);
                }
                else if (a.Id.Equals("TB_ACT_HIGHLIGHT"))
                {
                    a.Execute += new EventHandler<SelectionEventArgs>(highlightAction_Execute);
                    a.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(highlightAction_AdaptActionToSelection);
                }
                else if (a.Id.Equals("TB_ACT_UNHIGHLIGHT"))
                {
                    a.Execute += new EventHandler<SelectionEventArgs>(unhighlightAction_Execute);
                    a.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(unhighlightAction_AdaptActionToSelection);
                }
                else if (a.Id.Equals("TB_ACT_ZOOM_TO"))
                {
                    a.Execute += new EventHandler<SelectionEventArgs>(zoomToAction_Execute);
                    a.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(zoomToAction_AdaptActionToSelection);
                }
            }
            //Delete is not allowed, 
            RemoveAction("TB_ACT_DELETE");
            // after delete has been removed, we can add our own.
            Action deleteModificationAction = new Action(cDeleteModificationAction, "MenuMainRedo", Properties.Resources.undoTitle, Properties.Resources.undoTooltip, true, true, true); 
            deleteModificationAction.Execute += new EventHandler<SelectionEventArgs>(deleteModificationAction_Execute);
            deleteModificationAction.AdaptActionToSelection  += new EventHandler<SelectionEventArgs>(deleteModificationAction_AdaptActionToSelection);
            // ret holds the same collection as Actions, so adding here also makes the undo action
            // part of Actions, and InitTree adapts it along with the others.
            ret.Add(deleteModificationAction);
            
            return ret; 
        }

        /// <summary>
        /// Initializes the tree view: sets <see cref="TreeView.ShowPictures"/>
        /// and builds the nodes from the conflict data.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The <see cref="AbstractFeatureExplorerController.TreeView"/> has not been set.</exception>
        public override void InitTree()
        {
            if (TreeView == null)
                throw new System.InvalidOperationException(Properties.Resources.ExceptionTextTreeNotInitialized);
            
            try
            {
                TreeView.Nodes.Clear();

                TreeView.ShowPictures = false;
                rootNode = new TreeNode();
                rootNode.Text = Data.RootNodeText;

                foreach (ConflictExplorerCategory<ConflictExplorerNode> cat in Data.CategoryList)
                {
                    foreach (ConflictExplorerNode conflictExplorerNode in cat.NodeList)
                    {
                        // Each conflict node gets its own container under the root, with the
                        // category caption as its text and the category as its tag; the
                        // ConflictExplorerNode itself sits two levels deeper on the FID node.
                        TreeNode node = CreateJcfContainerNode(conflictExplorerNode);
                        node.Text = cat.Caption;   // "MyJob", "OtherJob", etc
                        node.Tag = cat;
                        rootNode.Nodes.Add(node);
                    } // foreach
                } // foreach

                // add root node
                TreeView.Nodes.Add(rootNode);
                // Always true right after the add; the root is also selected again in the finally
                // block.
                if (TreeView.Nodes.Count > 0)
                {
                    TreeView.SelectedNode = rootNode;
                }

                rootNode.Expanded = true;
            } finally
            {
                RefreshTreeView();  // -> updates feature count

                AssignContextMenu();
                // rootNode is assigned inside the try, so it is only non-null here if the try got
                // that far.
                AssignNodeClickable(rootNode);
                
                TreeView.SelectedNode = rootNode;
                SelectionEventArgs sea = new SelectionEventArgs(TreeView.SelectedNode, this);
                // update actions
                foreach (Action action in Actions)
                {
                    // Only allowed actions are adapted; the others keep whatever Enabled state
                    // they had.
                    if (action.Allowed)
                        action.OnAdaptActionToSelection(sea);
                }
            }
            
        }

        public override int UpdateFeatureCount(object treeNode)
        {
            // Counts ConflictExplorerNode tags in the subtree; a container node gives 1 and the
            // root gives the total across all categories.
            return GetFeaturesForTreeNode((TreeNode)treeNode).Count;
        }
        #endregion

        #region Action handler
        private void openGenericAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action a = sender as Action;
            TreeNode selected = e.TreeNode as TreeNode;
            // we need a selected node to do the preselection work here
            if (selected == null)
            {
                a.Enabled = false;
                return;
            }
               //enable the open action only if nodes in my job are a feature has been deleted.
            if (Document.Connection.Jobs.ShowDeletedRows || Data.JobConflictFeature.Feature != null)
            {
                if (NodesInMyJobCategory(selected))
                    a.Enabled = true;
                else
                    a.Enabled = false;
            }
            else
                a.Enabled = false;
        }
        
        private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action a = sender as Action;
            TreeNode selected = e.TreeNode as TreeNode;
            // we need a selected node to do the preselection work here
            if (selected == null)
            {
                a.Enabled = false;
                return;
            }
            //enable the highlight only if the features have geometry
            if (Data.JobConflictFeature.Feature != null && Data.JobConflictFeature.Feature.Geometry != null)
            {
                if (NodesInMyJobCategory(selected))
                    a.Enabled = true;
                else
                    a.Enabled = false;
            }
            else
                a.Enabled = false;
        }

        private void unhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action a = sender as Action;
            //unhighlighting never causes a problem.
            a.Enabled = true;
        }


        private void zoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action a = sender as Action;
            TreeNode selected = e.TreeNode as TreeNode;
            // we need a selected node  for this action
            if (selected == null)
            {
                a.Enabled = false;
                return;
            }
            //enable the zoom to  only if the features have geometry
            if (Data.JobConflictFeature.Feature != null && Data.JobConflictFeature.Feature.Geometry != null)
            {
                if (NodesInMyJobCategory(selected))
                    a.Enabled = true;
                else
                    a.Enabled = false;
            }
            else
                a.Enabled = false;
        }

        private void deleteModificationAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action a = sender as Action;

            if (e.TreeNode == null)
            {
                a.Enabled = false;
                return;
            }
            // delete is not allowed for nodes in job category
            TreeNode node = e.TreeNode as TreeNode;
            ICollection<ConflictExplorerNode> features = GetFeaturesForTreeNode(node);
            // Both flags are needed: undo is enabled only when at least one change lies under the
            // node and every one of them allows rollback. An empty subtree leaves anyRollback
            // false, so the action stays disabled; one node that cannot roll back disables it for
            // the whole selection.
            bool anyRollback = false;
            bool anyNoRollback = false;
            foreach (ConflictExplorerNode jcfContainer in features)
            {
                if (jcfContainer.RollbackAllowed)
                    anyRollback = true;
                else
                    anyNoRollback = true;
            }
            // deletion enabled, if documents rollback is enabled
            a.Enabled = anyRollback && !anyNoRollback;
        }
        #endregion

        #region Handler for actions
        private void openGenericAction_Execute(object sender, SelectionEventArgs e)
        {
            OpenGenericDialog();
        }

        private void highlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;
            Highlight(node);
        }
        private void unhighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;
            Unhighlight(node);
        }

        private void zoomToAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;
            ZoomTo(node);
        }

        private void deleteModificationAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;
            if (node != null)
            {
            DeleteModification(node);
            }
        }
        #endregion

        #region Helpers
        // dissolves the given tree node to a list
        private ICollection<ConflictExplorerNode> GetFeaturesForTreeNode(TreeNode treeNode)
        {
            List<ConflictExplorerNode> ret = new List<ConflictExplorerNode>();
            // Walks the whole subtree depth first; the root node therefore yields every conflict
            // node in the tree.
            GetFeaturesForTreeNode(treeNode, ret);
            return ret;
        }
        // recursively fills the given result list.
        private void GetFeaturesForTreeNode(TreeNode treeNode, ICollection<ConflictExplorerNode> resultList)
        {
            // A null child cannot occur in the recursion, so this only fires for a null argument
            // from the caller.
            if (treeNode == null)
                throw new ArgumentNullException("treeNode");

            // add this node
            ConflictExplorerNode jcfContainer = treeNode.Tag as ConflictExplorerNode;
            if (jcfContainer != null)
                resultList.Add(jcfContainer);

            // add children
            foreach (TreeNode child in treeNode.Nodes)
                GetFeaturesForTreeNode(child, resultList);

        }

        /// <summary>
        /// Creates a 3 deep structure of TreeNodes. The middle node holds the FeatureClass.
        /// The third node holds the FID.
        /// This structure is used to find find the FID, not FeatureClass.Name + FID when
        /// we generate Highlight things and such
        /// </summary>
        /// <param name="jcfContainer"></param>
        /// <returns></returns>
        private static TreeNode CreateJcfContainerNode(ConflictExplorerNode jcfContainer)
        {
            TreeNode node = new TreeNode();
            TreeNode fcNode = new TreeNode();
            fcNode.Text = jcfContainer.JobConflictFeature.FeatureClass.Caption;
            fcNode.Tag = jcfContainer.JobConflictFeature.FeatureClass;
            // Only the FID node carries a ConflictExplorerNode tag, so GetFeaturesForTreeNode
            // finds exactly one entry per container and none on the feature class level.
            TreeNode fidNode = new TreeNode();
            fidNode.Text = jcfContainer.ToString(); // 2 txt, 2_txt
            fidNode.Tag = jcfContainer;
            fcNode.Nodes.Add(fidNode);
            node.Nodes.Add(fcNode);
            return node;
        }

        /// <summary>
        /// Does a deep search for nodes that contain a ConflictExporer node
        /// Set all the treenodes to be clickable: true
        /// </summary>
        /// <param name="node"></param>
        private void AssignNodeClickable(TreeNode node)
        {
            node.Clickable = true;
            foreach (TreeNode n in node.Nodes)
            {
                AssignNodeClickable(n);
            }
        }

        /// <summary>
        /// Checks whether the given node or any of its children is part of the current job.
        /// </summary>
        /// <param name="node">Node that should be checked.</param>
        /// <returns><c>true</c> if any child of the given node or the node itself is part of the current job, <c>false</c> otherwise.</returns>
        private bool NodesInMyJobCategory(TreeNode node)
        {
           // Stops at the first node in the current job, so one such node anywhere in the subtree
           // is enough.
           ICollection<ConflictExplorerNode> features = GetFeaturesForTreeNode(node);

            // check each node
            foreach (ConflictExplorerNode f in features)
            {
                // and stop at first MyJob or Edit
                if (f.InMyJobCategory)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Conflict viewer functions. Taken from Class ConflictExplorerController
        /// <summary>
        /// Opens a generic dialog for the conflict feature.
        /// </summary>
        protected void OpenGenericDialog()
        {
            Dialog d = Document.Dialogs.Item(Data.JobConflictFeature.FeatureClass);
            // The dialog is filtered by FID alone; the feature class was already fixed by choosing
            // the dialog.
            d.Filter = "fid = " + Data.JobConflictFeature.FID.ToString();
            d.Show();
        }
        /// <summary>
        /// Highlights the geometry of the conflict feature.
        /// </summary>
        /// <param name="treeNode"><see cref="TreeNode" /> whose features will be highlighted.</param>
        protected void Highlight(TreeNode treeNode)
        {
            if (treeNode == null)
                throw new ArgumentNullException("treeNode");  
            // check if connected to a map. otherwise stop here
            if (!CheckConnectedToMap())
                return;

            // GetFeaturesForTreeNode(treeNode) is overkill. Too slow.
            List<long> fids = new List<long>();
            // Always highlights the one conflict feature of this explorer, whichever node is
            // selected.
            fids.Add(Data.JobConflictFeature.FID);

            // highlight features of all selected nodes
            Document.Map.HighlightFeatures(fids.ToArray(), Map.MapLogic.HighlightModes.Highlight, true);
        }

        /// <summary>
        /// Removes all highlights from the map.
        /// </summary>
        /// <param name="treeNode"><see cref="TreeNode" /> for highlight removal.</param>
        protected void Unhighlight(TreeNode treeNode)
        {
            // Unhighlight clears every highlight on the map, not only this feature's, so the tree
            // node is not needed and the action is always enabled.
            if (!CheckConnectedToMap())
                return;

            Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Zooms to the bounds of the conflict feature's geometry.
        /// </summary>
        /// <param name="treeNode">Treenode to zoom to.</param>
        protected void ZoomTo(TreeNode treeNode)
        {
            if (treeNode == null)
                throw new ArgumentNullException("treeNode");
            // check if connected to a map. otherwise stop here
            if (!CheckConnectedToMap())
                return;
            // With no feature or no geometry this does nothing, with no message.
            if (Data.JobConflictFeature.Feature != null && Data.JobConflictFeature.Feature.Geometry != null)
                Document.Map.ZoomGoTo(new Graphic.Point(Data.JobConflictFeature.Feature.Geometry.Bounds.MinX, Data.JobConflictFeature.Feature.Geometry.Bounds.MinY),
                    new Graphic.Point(Data.JobConflictFeature.Feature.Geometry.Bounds.MaxX, Data.JobConflictFeature.Feature.Geometry.Bounds.MaxY));
        }

        private delegate void DeleteConfirmed();
        private DeleteConfirmed myDeleteConfirmed = null; 
        /// <summary>
        /// Asks for confirmation and then undoes the modification of the conflict feature.
        /// </summary>
        /// <param name="treeNode">Treenode to delete.</param>
        protected void DeleteModification(TreeNode treeNode)
        {
            if (treeNode != null)
            {
                // The undo is kept as a closure and run from the confirmation handler, not here,
                // because ConfirmDelete only asks the question; the answer arrives through
                // DeleteConfirmedHandler.
                myDeleteConfirmed = delegate()
                {
                    // undo all features first
                    if (UndoFeature(this.Data.JobConflictFeature))
                    {
                        DeleteNotificationArgument arg = new DeleteNotificationArgument(this.Data.JobConflictFeature);
                        // Raised only after a successful rollback, so listeners can drop the
                        // feature from the view.
                        if (NodeDeleted != null)
                            NodeDeleted(this, arg);
                    }
                };
                // Must come after myDeleteConfirmed is set, since the confirmed handler reads that
                // field.
                ConfirmDelete(treeNode, Properties.Resources.UndoModifications, Properties.Resources.undoQuestion);   
            } // if (treeNode != null)
        }

        /// <summary>
        /// Connection between delete persmission query and delete confirm handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ConflictExplorerControllerWeb_DeleteConfirmedHandler(object sender, ConfirmedEventArgs e)
        {
            // Runs the stored undo only on OK, then clears it whatever the result, so a cancelled
            // dialog can never fire an older request later; a new DeleteModification call replaces
            // any undo still waiting.
            if (e.Result == System.Windows.Forms.DialogResult.OK && myDeleteConfirmed != null)
                myDeleteConfirmed();
            myDeleteConfirmed = null;
        }

        /// <summary>
        /// This method undoes the given jcf.  The Delete Mode action is raised by calling this method.
        /// </summary>
        /// <param name="jobConflictFeature">THe conflict feature to undo.</param>
        protected bool UndoFeature(JobConflictFeature jobConflictFeature)
        {
            bool ret = false;
            // A feature class that is not job enabled is never rolled back and the method returns
            // false, so NodeDeleted is not raised.
            if (jobConflictFeature.FeatureClass.IsJobEnabled)
            {
                // check if the selected job still the same as the affected
                // after a date change, a re-check is necessary, with maybe other results
                if (Document.Connection.Jobs.Selected.ID != jobConflictFeature.Job.ID)
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.jobConflictExplorerWrongJobSelected));
               
                try
                {
                    ret = jobConflictFeature.Rollback();
                }
                catch (JobTopicRollbackFailed rollbackFailed)
                {
                    string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.rollbackFailedMessage, rollbackFailed.JobTopic.Topic.Name);
                    Document.ApplicationObject.MessageBox(message,Properties.Resources.rollbackFailedTitle);
                    ret = false;
                }
            }
            return ret;
        }


        #endregion
        #region Helper Classes
        internal delegate void DeleteSelection(object sender, DeleteNotificationArgument e);
        internal class DeleteNotificationArgument
        {
            private JobConflictFeature jobConflictFeature;
            internal DeleteNotificationArgument(JobConflictFeature jobConflictFeature)
            {
                this.jobConflictFeature = jobConflictFeature;
            }
            internal JobConflictFeature JobConflictFeature { get { return jobConflictFeature; } }
        }

        #endregion


        protected override TreeNode RootNode { get { return rootNode; } }
    }
}
