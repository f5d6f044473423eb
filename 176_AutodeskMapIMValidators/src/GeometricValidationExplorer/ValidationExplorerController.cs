/*
 * Shows validation results as a feature-explorer tree and runs toolbar actions on the selected
 * subtree. InitTree builds a root, category, feature class and result hierarchy from the shared
 * ValidationExplorerData; the open, highlight, zoom, delete and correct actions gather features or
 * results by walking down from the selected node. Delete and short line correction remove the
 * affected results and any emptied categories from that data, then call InitTree again so the tree
 * is rebuilt from it. Correction runs as a background job behind a status form, and afterwards the
 * results it could not correct are shown grouped by error type.
 */
#region Using directives
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;

using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
using TreeNode = System.Windows.Forms.TreeNode;

#endregion

namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    partial class ValidationExplorerController : AbstractDesktopFeatureExplorerController
    {

        /// <summary>
        /// Shared with the caller by reference: InitTree reads its category lists, and deleting or
        /// correcting removes entries from them in place.
        /// </summary>
        ValidationExplorerData data;
        /// <summary>
        /// Id of the delete action that replaces the base TB_ACT_DELETE action.
        /// </summary>
        private const string cDeleteAction = "TB_VALIDATION_ACT_DELETE_FEATURE_VAL";
        /// <summary>
        /// Id of the action that corrects short line sections.
        /// </summary>
        private const string cCorrectAction = "TB_VALIDATION_ACT_CORRECT_FEATURE_VAL";
        /// <summary>
        /// The tree is built later by InitTree, not here, so the data may still be filled after
        /// construction.
        /// </summary>
        public ValidationExplorerController(Document document, ValidationExplorerData data)
            : base(document, null, null)
        {
            this.data = data;
        }

        #region Implementation of AbstractFeatureExplorerController
        /// <summary>
        /// Wires this controller's handlers onto four built-in actions matched by id, swaps the
        /// base delete action for its own, and adds the correction action. Actions with other ids
        /// get no handlers from this class.
        /// </summary>
        public override System.Collections.Generic.ICollection<Action> InitActions()
        {

            // New actions are added to this collection, and it is what InitActions returns.
            ICollection<Action> resultActions = base.Actions; // first get the default actions and then adapt them
            foreach (Action action in base.Actions)
            {
                if (action.Id.Equals("TB_ACT_OPEN_GENERIC"))
                {
                    action.Execute += this.openGenericAction_Execute;
                    action.AdaptActionToSelection += this.openGenericAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals("TB_ACT_HIGHLIGHT"))
                {
                    action.Execute += this.highlightAction_Execute;
                    action.AdaptActionToSelection += this.highlightAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals("TB_ACT_UNHIGHLIGHT"))
                {
                    action.Execute += this.unhighlightAction_Execute;
                    action.AdaptActionToSelection += this.unhighlightAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals("TB_ACT_ZOOM_TO"))
                {
                    action.Execute += this.zoomToAction_Execute;
                    action.AdaptActionToSelection += this.zoomToAction_AdaptActionToSelection;
                }
            }
            // remove delete action and replace with own implementation
            base.RemoveAction("TB_ACT_DELETE");
            // Enabling follows deleteAction_AdaptActionToSelection, and running it goes to
            // DeleteNodeFeatures.
            Action deleteAction = new Action(
                cDeleteAction, // Name of button in a toolbar
                IconNames.DeleteJob.ToString(), // the icon of the Action
                Properties.Resources.DeleteButton,
                Properties.Resources.DeleteButtonToolTip,
                true,
                true, // adapt to selection
                true); // should icons be shown
            deleteAction.Execute += this.deleteAction_Execute;
            deleteAction.AdaptActionToSelection += this.deleteAction_AdaptActionToSelection;
            resultActions.Add(deleteAction);

            // Enabled only while the selected subtree holds a short line section result; access
            // rights are checked later, per result, in the background job.
            Action correctShortLineSections = new Action(
                cCorrectAction, // Name of button in a toolbar
                IconNames.Layout_Line.ToString(), // the icon of the Action
                Properties.Resources.correctShortLineSection,
                Properties.Resources.correctShortLineSectionToolTip,
                true,
                true, // adapt to selection
                true); // should name and icons be shown
            correctShortLineSections.Execute += this.correctAction_Execute;
            correctShortLineSections.AdaptActionToSelection += this.correctAction_AdaptActionToSelection;
            
            resultActions.Add(correctShortLineSections);


            return resultActions;

        }

        /// <summary>
        /// Throws if no TreeView is attached. Within each category, results are grouped under one
        /// node per feature class, and each leaf shows the result's FID.
        /// </summary>
        public override void InitTree()
        {
            if (TreeView == null)
            {
                throw new InvalidOperationException();
            }

            try
            {
                // Dropping the old nodes first means that each call rebuilds the whole tree from
                // data, which is how deletions and corrections show up.
                TreeView.Nodes.Clear();
                TreeView.BeginUpdate();
                System.Windows.Forms.TreeNode rootNode = new System.Windows.Forms.TreeNode(
                    String.Format(Properties.Resources.ValidationExplorerDataCaption, data.RootNodeText));
                foreach (ValidationExplorerCategory category in data.CategoryList)
                {
                    // A new map for each category, so a feature class that has results in two
                    // categories gets a separate node under each.
                    HashMap<FeatureClass, System.Windows.Forms.TreeNode> fcDict = new HashMap<FeatureClass, System.Windows.Forms.TreeNode>();
                    // The count in the caption is the number of results in the category, not the
                    // number of feature class nodes.
                    System.Windows.Forms.TreeNode categoryNode = new System.Windows.Forms.TreeNode(String.Format(Properties.Resources.ValidationExplorerCategoryCaption, category.Caption, category.NodeList.Count.ToString()));
                    categoryNode.Tag = category;
                    rootNode.Nodes.Add(categoryNode);
                    foreach (ValidationExplorerNode node in category.NodeList)
                    {
                        // The Tag holds the ValidationExplorerNode, and every helper below
                        // recognises a leaf by that Tag type.
                        System.Windows.Forms.TreeNode childNode = new System.Windows.Forms.TreeNode(node.ValidationObject.FID.ToString());
                        childNode.Tag = node;
                        System.Windows.Forms.TreeNode fcNode;
                        // Example: results with FIDs 5 and 9 of one class and FID 3 of another
                        // give two class nodes, the first with two leaves and the second with one.
                        if (!fcDict.TryGetValue(node.ValidationObject.FeatureClass, out fcNode))
                        {
                            fcNode = new System.Windows.Forms.TreeNode();
                            // A FeatureClass Tag is how UpdateFeatureCount tells a class node
                            // apart from a leaf or a category node.
                            fcNode.Tag = node.ValidationObject.FeatureClass;
                            fcDict.Put(node.ValidationObject.FeatureClass, fcNode);
                        }
                        fcNode.Nodes.Add(childNode);
                    }
                    // Class nodes are captioned and attached only after the whole category is
                    // grouped, when their child count is final.
                    foreach (FeatureClass fc in fcDict.Keys)
                    {
                        System.Windows.Forms.TreeNode fcNode = fcDict[fc];
                        fcNode.Text = String.Format(
                            Properties.Resources.ValidationExplorerFeatureClassCaption,
                            fc.Caption,
                            fcNode.Nodes.Count);
                        categoryNode.Nodes.Add(fcNode);
                    }
                }

                TreeView.Nodes.Add(rootNode);
                if (TreeView.Nodes.Count > 0)
                {
                    TreeView.SelectedNode = rootNode;
                }
                rootNode.Expand();
            }
            finally
            {
                // In finally so that the view is not left with updates suspended if building
                // throws.
                TreeView.EndUpdate();
            }
            // Called after EndUpdate. With no TreeViewNodeSorter set, WinForms sorts by node text,
            // so FIDs order as strings: "10" comes before "9".
            TreeView.Sort();
        }


        /// <summary>
        /// Counts leaves bottom-up and writes each count into the caption of class and category
        /// nodes. Example: a category over class nodes with 2 and 1 leaves becomes 3. The root
        /// caption is left unchanged.
        /// </summary>
        public override int UpdateFeatureCount(System.Windows.Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            int count = 0;
            // Children are counted first, so a node's caption reflects its whole subtree before
            // the node itself is handled.
            foreach (System.Windows.Forms.TreeNode node in treeNode.Nodes)
            {
                count += UpdateFeatureCount(node);
            }
            ValidationExplorerNode childNode = treeNode.Tag as ValidationExplorerNode;
            FeatureClass fc = treeNode.Tag as FeatureClass;
            ValidationExplorerCategory category = treeNode.Tag as ValidationExplorerCategory;
            if (childNode != null)
            {
                // A leaf adds itself. Leaves built by InitTree have no children, so this is its
                // whole count.
                count++;
            }
            else if (fc != null)
            {
                treeNode.Text = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ValidationExplorerFeatureClassCaption,
                    fc.Caption,
                    count);
            }
            else if (category != null)
            {
                // The same caption format as InitTree, but given an int formatted with the current
                // culture rather than a string.
                treeNode.Text = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ValidationExplorerCategoryCaption,
                    category.Caption,
                    count);
            }
            return count;
        }


        #region Event Handling
        /// <summary>
        /// Enabled when any result at or below the node has a Feature. Geometry is not required,
        /// because a dialog can show features without it.
        /// </summary>
        private void openGenericAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
        {
            Action action = sender as Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode == null)
            {
                action.Enabled = false;
            }
            else
            {
                if (HasFeatures(treeNode, false))
                {
                    action.Enabled = true;
                }
                else
                {
                    action.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Enabled when a feature with geometry lies at or below the node. The icon is also
        /// switched, between one for many features and one for a single feature, even when the
        /// action is disabled.
        /// </summary>
        private void highlightAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
        {
            Action action = sender as Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode == null)
            {
                action.Enabled = false;
            }
            else
            {
                if (HasFeatures(treeNode, true))
                {
                    action.Enabled = true;
                }
                else
                {
                    action.Enabled = false;
                }
                // Stops counting at the second feature, so a large subtree is not walked in full.
                if (this.HasMoreThanOneFeatures(treeNode, true))
                {
                    action.ImagePath = IconNames.Hightlight.ToString();
                }
                else
                {
                    action.ImagePath = IconNames.HighlightSelectedGraphicalObject.ToString();
                }
            }
        }

        private void unhighlightAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
        {
            Action action = sender as Action;
            // Enabled even with no selection, since Unhighlight ignores the node and clears all
            // highlighting.
            action.Enabled = true; // allways enabled
        }

        /// <summary>
        /// Uses the same rule as highlight: zooming needs at least one feature with geometry to
        /// give bounds.
        /// </summary>
        private void zoomToAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
        {
            Action action = sender as Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode == null)
            {
                action.Enabled = false;
            }
            else
            {
                if (HasFeatures(treeNode, true))
                {
                    action.Enabled = true;
                }
                else
                {
                    action.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Checks only the validator type of the results in the subtree, not whether their features
        /// can be changed.
        /// </summary>
        private void correctAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
        {
            Action action = sender as Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                if (HasNodesForTreeNodeByValidateType(treeNode, ValidatorType.ShortLineSections))
                {
                    action.Enabled = true;
                }
                else
                {
                    action.Enabled = false;
                }
            }
            else
            {
                action.Enabled = false;
            }
        }

        /// <summary>
        /// Only a node whose Tag is a Feature gets a delete privilege check here. Any other
        /// selected node enables the action, and privileges are then checked per feature class in
        /// DeleteNodeFeatures.
        /// </summary>
        private void deleteAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
        {
            Action action = sender as Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode == null)
            {
                action.Enabled = false;
            }
            else
            {
                Feature feature = treeNode.Tag as Feature;
                if (feature != null)
                {
                    if (feature.FeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Delete))
                    {
                        action.Enabled = true;
                    }
                    else
                    {
                        action.Enabled = false;
                    }
                }
                else
                {
                    action.Enabled = true;
                }
            }
        }

        /// <summary>
        /// With no selected node, the cast yields null and OpenGenericDialog throws
        /// ArgumentNullException, as do Highlight, ZoomTo and DeleteNodeFeatures. Unhighlight and
        /// CorrectShortLineSections accept null.
        /// </summary>
        private void openGenericAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            this.OpenGenericDialog(treeNode);
        }

        private void highlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            this.Highlight(treeNode);
        }

        private void unhighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            this.Unhighlight(treeNode);
        }

        private void zoomToAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            this.ZoomTo(treeNode);
        }

        private void correctAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            this.CorrectShortLineSections(treeNode);
        }

        private void deleteAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            this.DeleteNodeFeatures(treeNode);
        }

        #endregion // Event Handling



        #endregion // Implementation of AbstractFeatureExplorerController


        #region Actions
        /// <summary>
        /// This method opens a a dialog with the feature of the corresponding node
        /// </summary>
        /// <param name="treeNode">node containing the features</param>
        protected void OpenGenericDialog(System.Windows.Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            // false: features without geometry are included, unlike highlight and zoom.
            FeatureList list = GetFeaturesForTreeNode(treeNode, false);
            if (list.Count == 0)
            {
                // Nothing to show, so no empty dialog is opened.
                return;
            }
            // All features of the subtree go into a single dialog call.
            Document.OpenDialog(list);

        }

        /// <summary>
        /// This method highlight the features of the corresponding node in the map
        /// </summary>
        /// <param name="treeNode">node containing the features</param>
        protected void Highlight(System.Windows.Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            // When CheckConnectedToMap returns false, the call ends quietly without gathering
            // features.
            if (!CheckConnectedToMap())
            {
                return;
            }

            // Only features with geometry can be drawn, so the others are filtered out here.
            FeatureList list = GetFeaturesForTreeNode(treeNode, true);
            if (list.Count > 0)
            {
                Document.Map.HighlightFeatures(list, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Flash, true);
            }
        }

        /// <summary>
        /// This method unhighlight all features in the map
        /// </summary>
        /// <param name="treeNode">node containing the features</param>
        protected void Unhighlight(System.Windows.Forms.TreeNode treeNode)
        {
            // The node is not used, so there is no null check, and every highlighted feature is
            // cleared, not just those of the node.
            if (!CheckConnectedToMap())
            {
                return;
            }
            Document.Map.UnhighlightFeatures();
        }


        /// <summary>
        /// This method zooms to the features of the corresponding node in the map
        /// </summary>
        /// <param name="treeNode">node containing the features</param>
        protected void ZoomTo(System.Windows.Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            if (!CheckConnectedToMap())
            {
                return;
            }

            FeatureList list = GetFeaturesForTreeNode(treeNode, true);
            if (list.Count > 0)
            {
                // Each feature's bounds are merged into one cube, and its X and Y extremes become
                // the two corners of the zoom window; Z plays no part.
                BoundingCube cube = new BoundingCube();
                foreach (Feature feature in list)
                {
                    cube.UpdateBounds(feature.Geometry.Bounds);
                }
                Document.Map.ZoomGoTo(
                    new Point(cube.MinX, cube.MinY),
                    new Point(cube.MaxX, cube.MaxY));
            }
        }

        /// <summary>
        /// After the user confirms, collects every feature in the subtree and deletes them feature
        /// class by feature class. Classes without delete rights, or not modifiable in the selected
        /// job, are skipped with a message. Then the matching results are dropped from data and the
        /// tree is rebuilt.
        /// </summary>
        private void DeleteNodeFeatures(System.Windows.Forms.TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            if (ConfirmDelete(treeNode))
            {
                // The deletions run inside one draw burst of the map, which is disposed before the
                // tree is rebuilt.
                using (Document.Map.InitiateDrawBurst())
                {
                    FeatureList fList = GetFeaturesForTreeNode(treeNode, false);
                    // Groups FIDs by feature class, so that each class gets one bulk
                    // DeleteFeatures call instead of one call per feature.
                    MultiHashMap<FeatureClass, Int64, List<Int64>> fIDs =
                        new MultiHashMap<FeatureClass, Int64, List<Int64>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<Int64>.Instance);

                    // add fids once to dictionary
                    foreach (Feature aFeature in fList)
                    {
                        fIDs.AddValue(aFeature.FeatureClass, aFeature.FID);
                    }

                    // remove features of each layer
                    string errMessage;
                    foreach (FeatureClass fc in fIDs.Keys)
                    {
                        bool enoughPrivileges = fc.IsDatabaseOperationAllowed(PrivilegeType.Delete, out errMessage);
                        // A class can pass the privilege check and still be refused here. It then
                        // gets its own message, which is formatted with the class caption below.
                        if (enoughPrivileges && !fc.ModifiableInSelectedJob)
                        {
                            enoughPrivileges = false;
                            errMessage = Properties.Resources.delFeatureClassNotModifiableInSelectedJob;
                        }
                        if (enoughPrivileges)
                        {
                            Int64[] toBeDeleted = new Int64[fIDs[fc].Count];
                            // DeleteFeatures takes an array, so the class's FID list is copied
                            // into one of matching length.
                            fIDs[fc].CopyTo(toBeDeleted, 0);
                            try
                            {
                                // delete all features of each layer; for faster deletion the features are
                                // put into a list
                                fc.DeleteFeatures(toBeDeleted);
                                // Runs only if DeleteFeatures did not throw; a failed class keeps
                                // its results in the tree. Results are matched by FID alone,
                                // across every category.
                                RemoveNodesWithFeature(toBeDeleted);
                            }
                            catch (System.Exception e)
                            {
                                // Convert to Validator exceptions
                                if (!ValidatorsExceptionsHandler.HandleFeatureClassExceptions(Document.ApplicationObject,e))
                                    throw;
                            }
                        }
                        else
                        {
                            // errMessage comes from IsDatabaseOperationAllowed or from the job
                            // check above, and its placeholder gets the class caption.
                            System.Windows.Forms.MessageBox.Show(
                                String.Format(errMessage, fc.Caption),
                                Properties.Resources.delDialogBoxTitle,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
                        }
                    }
                }
                // Rebuilds from data, so deleted results vanish and refused classes stay. Skipped
                // when the user does not confirm.
                this.InitTree();
            }
        }

        /// <summary>
        /// This method corrects all short line sections in the treeNode
        /// </summary>
        /// <param name="node"> TreeNode which includes the short line sections</param>
        protected void CorrectShortLineSections(System.Windows.Forms.TreeNode node)
        {
             // A null node does nothing here, unlike the other actions, which throw.
             if (node!= null)
             {
                 if (System.Windows.Forms.MessageBox.Show(Properties.Resources.shortLineSectionConfirmation, 
                     Properties.Resources.shortLineSectionConfirmationTitle,
                     System.Windows.Forms.MessageBoxButtons.YesNo, 
                     System.Windows.Forms.MessageBoxIcon.Question) == 
                     System.Windows.Forms.DialogResult.Yes)
                 {
                     // Gathered on the UI thread from the tree before the job starts; the job
                     // itself never touches the tree.
                     List<ValidationResult> resultList = GetNodesByValidateType(node, ValidatorType.ShortLineSections);
                     List<ValidationResult> feasibilityList = new List<ValidationResult>();
                     List<UncorrectedShortLineSection> uncorrectedList = new List<UncorrectedShortLineSection>();
                     Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object> fWorker = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(this.CorrectShortLineSectionsBackground);
                     Autodesk.Map.IM.Forms.Desktop.StatusForm<object> fStatus = Autodesk.Map.IM.Forms.Desktop.StatusForm<object>.CreateContinuousForm(fWorker);
                     // The order must match the casts in CorrectShortLineSectionsBackground: the
                     // results, then the corrected list, then the uncorrected list.
                     fStatus.SetParameters(new object[] { resultList, feasibilityList, uncorrectedList });
                     fStatus.ShowDialog();

                     // Removes each corrected result from data, and any category left empty.
                     // Stepping the index back after a removal keeps the loop on the element that
                     // slid into that slot. Example: with [A, B, C] and A corrected, removing A at
                     // j=0 gives [B, C]; j becomes -1, then 0, so B is still checked.
                     for (int i = 0; i < data.CategoryList.Count; i++)
                     {
                         ValidationExplorerCategory category = data.CategoryList[i];
                         for (int j = 0; j < category.NodeList.Count; j++)
                         {
                             ValidationExplorerNode subNode = category.NodeList[j];
                             if (feasibilityList.Contains(subNode.ValidationObject))
                             {
                                 if (category.NodeList.Remove(subNode))
                                 {
                                     j--;
                                 }
                             }
                         }
                         if (category.NodeList.Count == 0)
                         {
                             if (data.CategoryList.Remove(category))
                             {
                                 i--;
                             }
                         }
                     }
                     // The tree is rebuilt before the error dialog opens, so corrected results are
                     // already gone when the user reads the errors.
                     this.InitTree();
                     ShowUncorrectedShortLineSectionErrors(uncorrectedList);
                 }
             }
        }

        /// <summary>
        /// The background job behind CorrectShortLineSections. Its parameters are the short line section
        /// results, the list that gets each corrected result and the list that gets each result that could not
        /// be corrected, with the reason. A line is corrected by dropping every inner vertex that ends a section
        /// shorter than the result's tolerance; the end point always stays, and lines with arcs are left alone.
        /// </summary>
        private void CorrectShortLineSectionsBackground(Autodesk.Map.IM.Data.Util.IStatusDisplay status, params object[] parameters)
        {
            // The casts assume the three lists set by CorrectShortLineSections, in that order.
            List<ValidationResult> resultList = (List<ValidationResult>)parameters[0];
            List<ValidationResult> feasibilityList = (List<ValidationResult>)parameters[1];
            List<UncorrectedShortLineSection> uncorrectedList = (List<UncorrectedShortLineSection>)parameters[2];
            status.Minimum = 0;
            status.Maximum = resultList.Count;
            for (int i = 0; i < resultList.Count; i++)
            {
                // Set before each result is handled, so the last value shown is Count - 1, not
                // Maximum.
                status.Value = i;
                ValidationResult result = resultList[i];
                FeatureClass featureClass = result.FeatureClass;
                // Stays null when the result was corrected and stored. Otherwise it holds the
                // first check that failed, in this order: read-only class, update privilege, job
                // modifiability, geometry, update.
                UncorrectedShortLineSection.ErrorType? error = null;
                if (featureClass.ReadOnly)
                {
                    error = UncorrectedShortLineSection.ErrorType.FeatureClassReadOnly;
                }
                else if (!featureClass.IsDatabaseOperationAllowed(PrivilegeType.Update))
                {
                    error = UncorrectedShortLineSection.ErrorType.FeatureClassInsufficientPrivileges;
                }
                else if (featureClass.IsJobEnabled && !featureClass.ModifiableInSelectedJob)
                {
                    error = UncorrectedShortLineSection.ErrorType.FeatureClassNotModifiable;
                }
                else
                {
                    Feature feature = result.Feature;
                    // A missing feature, or geometry that is not a LineString, ends up with the
                    // same cannot-correct error as a line with arcs.
                    LineString line = feature == null ? null : feature.Geometry as LineString;
                    LineString corrected = line == null ? null : WithoutShortSections(line, result.Tolerance);
                    if (corrected == null)
                    {
                        error = UncorrectedShortLineSection.ErrorType.GeomCanNotBeCorrectedAutomatically;
                    }
                    else
                    {
                        // The new geometry is set on the feature first, and UpdateFeature then
                        // writes it back to the class.
                        feature.Geometry = corrected;
                        if (!featureClass.UpdateFeature(ref feature))
                        {
                            error = UncorrectedShortLineSection.ErrorType.FeatureUpdateFailed;
                        }
                    }
                }
                // Every result lands in exactly one of the two lists.
                if (error.HasValue)
                {
                    uncorrectedList.Add(new UncorrectedShortLineSection(result, error.Value));
                }
                else
                {
                    feasibilityList.Add(result);
                }
            }
        }

        /// <summary>
        /// The line without the inner vertices that end a section shorter than the tolerance, measured from the
        /// last vertex kept; null for a line with arcs or one that keeps fewer than two vertices.
        /// </summary>
        private static LineString WithoutShortSections(LineString line, double tolerance)
        {
            // Example, with points on the x axis at 0, 1, 5 and 6 and a tolerance of 2: 0 is kept
            // as the start; 1 is only 1 from 0, so it is dropped; 5 is 5 from 0, so it is kept; 6
            // is the end, so it is kept. The result is 0, 5, 6. The last section can stay shorter
            // than the tolerance.
            List<LinePoint> kept = new List<LinePoint>();
            for (int i = 0; i < line.Count; i++)
            {
                LinePoint point = line[i];
                // One arc vertex anywhere rejects the whole line, even if it comes after vertices
                // that were already kept.
                if (point.Interpretation != Interpretations.Straight)
                {
                    return null;
                }
                bool inner = i > 0 && i < line.Count - 1;
                // The first point is always added before any inner point is tested, so kept is
                // never empty when its last element is read.
                if (!inner || kept[kept.Count - 1].Distance2D(point) >= tolerance)
                {
                    kept.Add(point);
                }
            }
            // An empty or one-point line keeps fewer than two vertices and yields null, which the
            // caller reports as not correctable.
            return kept.Count < 2 ? null : new LineString(kept);
        }

        #endregion Actions
        #region Helper

        /// <summary>
        /// Searches depth-first from the node itself and stops at the first result whose feature
        /// qualifies. With onlyGeometryFeatures set, features without geometry do not count.
        /// </summary>
        private bool HasFeatures(System.Windows.Forms.TreeNode treeNode, bool onlyGeometryFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            ValidationExplorerNode childNode = treeNode.Tag as ValidationExplorerNode;
            if (childNode != null)
            {
                Feature feature = childNode.ValidationObject.Feature;
                if (feature != null)
                {
                    if (!onlyGeometryFeatures || (feature.Geometry != null))
                    {
                        return true;
                    }
                }
            }
            foreach (System.Windows.Forms.TreeNode node in treeNode.Nodes)
            {
                if (HasFeatures(node, onlyGeometryFeatures))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts a shared count at zero for the recursive overload.
        /// </summary>
        private bool HasMoreThanOneFeatures(System.Windows.Forms.TreeNode treeNode, bool onlyGeometryFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            int count = 0;
            return HasMoreThanOneFeatures(treeNode, onlyGeometryFeatures, ref count);
        }

        /// <summary>
        /// count is passed by ref, so qualifying features found in all branches add up. Example:
        /// two leaves with geometry bring it to 2, and true is returned at the second one.
        /// </summary>
        private bool HasMoreThanOneFeatures(System.Windows.Forms.TreeNode treeNode, bool onlyGeometryFeatures, ref int count)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            ValidationExplorerNode childNode = treeNode.Tag as ValidationExplorerNode;
            if (childNode != null)
            {
                Feature feature = childNode.ValidationObject.Feature;
                if (feature != null)
                {
                    if (!onlyGeometryFeatures || (feature.Geometry != null))
                    {
                        count++;
                        if (count > 1)
                        {
                            return true;
                        }
                    }
                }
            }
            foreach (System.Windows.Forms.TreeNode node in treeNode.Nodes)
            {
                if (HasMoreThanOneFeatures(node, onlyGeometryFeatures, ref count))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null node gives an empty list rather than an exception, so callers only need to check
        /// Count.
        /// </summary>
        private FeatureList GetFeaturesForTreeNode(
            System.Windows.Forms.TreeNode treeNode,
            bool onlyGeometryFeatures)
        {
            FeatureList resultList = new FeatureList();

            if (treeNode != null)
            {
                GetFeaturesForTreeNode(treeNode, resultList, onlyGeometryFeatures);
            }
            return resultList;
        }

        /// <summary>
        /// Walks in pre-order, so a node's own feature comes before its children's, and the list
        /// follows tree order.
        /// </summary>
        private void GetFeaturesForTreeNode(
            System.Windows.Forms.TreeNode treeNode, 
            FeatureList resultList,
            bool onlyGeometryFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }


            // add feature
            ValidationExplorerNode childNode = treeNode.Tag as ValidationExplorerNode;
            if (childNode != null)
            {
                Feature feature = childNode.ValidationObject.Feature;
                if (feature != null)
                {
                    if (!onlyGeometryFeatures || (feature.Geometry != null))
                    {
                        resultList.Add(feature);
                    }
                }
            }

            // add child features
            foreach (System.Windows.Forms.TreeNode childTreeNode in treeNode.Nodes)
            {
                GetFeaturesForTreeNode(childTreeNode, resultList, onlyGeometryFeatures);
            }
        }

        /// <summary>
        /// Like GetFeaturesForTreeNode, but it collects the ValidationResult objects of one
        /// validator type, whether or not their features exist.
        /// </summary>
        private List<ValidationResult> GetNodesByValidateType(
            System.Windows.Forms.TreeNode treeNode,
            ValidatorType type)
        {
            List<ValidationResult> resultList = new List<ValidationResult>();

            if (treeNode != null)
            {
                GetNodesForTreeNodeByValidateType(treeNode, resultList, type);
            }
            return resultList;
        }

        private void GetNodesForTreeNodeByValidateType(
            System.Windows.Forms.TreeNode treeNode,
            List<ValidationResult> resultList,
            ValidatorType type)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }


            // add feature
            ValidationExplorerNode childNode = treeNode.Tag as ValidationExplorerNode;
            if (childNode != null)
            {
                if (childNode.ValidationObject.ValidatorType == type)
                {
                    resultList.Add(childNode.ValidationObject);
                }
            }

            // add child features
            foreach (System.Windows.Forms.TreeNode childTreeNode in treeNode.Nodes)
            {
                GetNodesForTreeNodeByValidateType(childTreeNode, resultList, type);
            }
        }

        /// <summary>
        /// Same walk as GetNodesForTreeNodeByValidateType, but it returns at the first match
        /// instead of building a list.
        /// </summary>
        private bool HasNodesForTreeNodeByValidateType(
            System.Windows.Forms.TreeNode treeNode,
            ValidatorType type)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            // add feature
            ValidationExplorerNode childNode = treeNode.Tag as ValidationExplorerNode;
            if (childNode != null)
            {
                if (childNode.ValidationObject.ValidatorType == type)
                {
                    return true;
                }
            }

            // add child features
            foreach (System.Windows.Forms.TreeNode childTreeNode in treeNode.Nodes)
            {
                if (HasNodesForTreeNodeByValidateType(childTreeNode, type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method removes all ValidationResults with one of the feature ids from the data object
        /// </summary>
        /// <param name="features"> list of features</param>
        private void RemoveNodesWithFeature(FeatureList features)
        {
            // Matches on the FIDs of the list only; which feature class the features belong to
            // plays no part.
            RemoveNodesWithFeature(features.FIDs);
        }

        /// <summary>
        /// This method removes all ValidationResults with one of the feature ids from the data object
        /// </summary>
        /// <param name="fids">array of fids</param>
        private void RemoveNodesWithFeature(long[] fids)
        {
            // Loading the FIDs into a set makes each lookup in the loop below independent of the
            // number of deleted features.
            Autodesk.Map.IM.Collections.Generic.HashSet<Int64> hashFIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<Int64>();
            foreach (Int64 fid in fids)
            {
                hashFIDs.Add(fid);
            }
            // Removes every result whose FID is in the set, from every category, and drops each
            // category that becomes empty. The index steps back after each removal, as in
            // CorrectShortLineSections.
            for (int i = 0; i < data.CategoryList.Count; i++)
            {
                ValidationExplorerCategory category = data.CategoryList[i];
                for (int j = 0; j < category.NodeList.Count; j++)
                {
                    ValidationExplorerNode node = category.NodeList[j];
                    if (hashFIDs.Contains(node.ValidationObject.FID))
                    {
                        if (category.NodeList.Remove(node))
                        {
                            j--;
                        }
                    }
                }
                if (category.NodeList.Count == 0)
                {
                    if (data.CategoryList.Remove(category))
                    {
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// This method shows all unfixable shot line section errors in a dialog.
        /// </summary>
        /// <param name="unCorrectedItems"> list of problems</param>
        private void ShowUncorrectedShortLineSectionErrors(List<UncorrectedShortLineSection> unCorrectedItems)
        {
            // With no uncorrected results, no dialog is shown.
            if (unCorrectedItems.Count > 0)
            {
                // create a hashmap with unique node for every error type
                HashMap<UncorrectedShortLineSection.ErrorType, System.Windows.Forms.TreeNode> nodeHash
                    = new HashMap<UncorrectedShortLineSection.ErrorType, System.Windows.Forms.TreeNode>();    // hash map for node retrieval
                System.Windows.Forms.TreeNode rootNode = new System.Windows.Forms.TreeNode(Properties.Resources.ssRootNodeText);
                // map uncorrected items to hash map
                foreach (UncorrectedShortLineSection unCorrectedItem in unCorrectedItems)
                {
                    System.Windows.Forms.TreeNode typeNode;
                    // One node per error type, added to the root in the order the error types are
                    // first seen, with one leaf per result FID below it.
                    if (!nodeHash.TryGetValue(unCorrectedItem.ErrType, out typeNode))
                    {        // get node responsible for error type
                        // create a new treenode for the error type if not already existing
                        typeNode = new System.Windows.Forms.TreeNode(
                                UncorrectedShortLineSection.LocalizedErrorMessage(unCorrectedItem.ErrType));
                        rootNode.Nodes.Add(typeNode);        // put node in root node
                        nodeHash.Add(unCorrectedItem.ErrType, typeNode); // add to the hash map for faster insertion of next items
                    }
                    // now create a new tree node for the specific problem and put it in the error type node
                    typeNode.Nodes.Add(unCorrectedItem.ValidationResult.FID.ToString());
                }

                // now show the tree to user
                SimpleFeatureExplorer expl = new SimpleFeatureExplorer(
                    Document,
                    rootNode, 
                    Properties.Resources.shortLineSectionsNotCorrigible,
                    Properties.Resources.shortLineSectionNotCorrigibleDialogTitle);
                // Modal, so CorrectShortLineSections does not return until the user closes this
                // list.
                expl.ShowDialog();
            }
        }
        #endregion

    }
}
