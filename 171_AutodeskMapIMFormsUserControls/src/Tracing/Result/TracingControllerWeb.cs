using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Graphic;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Collections.Generic;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.Result
{
    /// <summary>
    /// Web Controller to be used in the TracingResultDialog for the Web.
    /// </summary>
    public class TracingControllerWeb : AbstractWebFeatureExplorerController
    {
        private const string HIGHLIGHTFEATURE = "HighlightFeature";
        private const string HIGHLIGHTALL = "HighlightAll";
        private const string WEBEXTENSION = ".gif";

        /// <summary>
        /// Map of tracing features (keys) to highlight features (values). A tracing feature may be highlighted by several features.
        /// </summary>
        protected readonly MultiHashMap<Feature, Feature, System.Collections.Generic.List<Feature>> featureToHighlight;

        /// <summary>
        /// The root node of the tree.
        /// </summary>
        protected TreeNode treeRootNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingControllerWeb"/> class.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="features">
        /// The features of the tracing result.
        /// Appearance is normally <see cref="Feature.FeatureStyles.HasLocation"/>.
        /// But in special cases a feature may have no location so no check for emptiness here.
        /// </param>
        /// <param name="featuresHighlight">
        /// The highlighting features of the tracing result with same length as <paramref name="features"/>.
        /// The <c>i</c>th element of <paramref name="featuresHighlight"/> is the highlighting feature of the <c>i</c>th
        /// element of <paramref name="features"/>.
        /// Appearance is normally <see cref="Feature.FeatureStyles.Null"/>.
        /// But in special cases a feature may have a location.
        /// If a feature does not have a location it will be ignored when highlighting.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Exception is thrown if <paramref name="features"/> or <paramref name="featuresHighlight"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Exception is thrown if size of <paramref name="features"/> and <paramref name="featuresHighlight"/> differ.
        /// </exception>
        public TracingControllerWeb(Document doc, IList<Feature> features, IList<Feature> featuresHighlight) : base(doc, null, null)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            if (featuresHighlight == null)
            {
                throw new ArgumentNullException("featuresHighlight");
            }
            if (features.Count != featuresHighlight.Count)
            {
                throw new ArgumentException();
            }
			// Entries are paired by index, so features[i] is highlighted by featuresHighlight[i].
			// A repeated tracing feature gathers several highlights under one key.
			featureToHighlight = new MultiHashMap<Feature, Feature, System.Collections.Generic.List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);
			for (int i = 0; i < features.Count; i++)
            {
                featureToHighlight.PutValue(features[i], featuresHighlight[i]);
            }
        }

        /// <summary>
        /// Gets the root node of the tree.
        /// </summary>
        protected override TreeNode RootNode
        {
            // This is null until InitTree has run.
            get { return treeRootNode; }
        }

        /// <summary>
        /// Create the actions to Open, Highlight, Unhighlight, ZoomTo.
        /// </summary>
        /// <returns>A collection of all actions.</returns>
        public override ICollection<Action> InitActions()
        {
            var actionList = new List<Action>();
            foreach (Action act in Actions)
            {
                if (act.Id.Equals(OpenGenericAction))
                {
                    act.Execute += openGenericAction_Execute;
                    actionList.Add(act);
                }
                else if (act.Id.Equals(HighlightAction))
                {
                    act.Execute += highlightAction_Execute;
					act.AdaptActionToSelection += highlightAction_AdaptActionToSelection;
                    actionList.Add(act);
                }
                else if (act.Id.Equals(UnhighlightAction))
                {
                    act.Execute += unhighlightAction_Execute;
                    actionList.Add(act);
                }
                else if (act.Id.Equals(ZoomToAction))
                {
                    act.Execute += zoomToAction_Execute;
					act.AdaptActionToSelection += zoomToAction_AdaptActionToSelection;
                    actionList.Add(act);
                }
            }
            return actionList;
        }

        /// <summary>
        /// Builds the tree with a root node, one node per feature class and the tracing features below it.
        /// </summary>
        /// <exception cref="InvalidOperationException"><see cref="AbstractFeatureExplorerController.TreeView"/> is null. Please assign a valid treeview first.</exception>
		public override void InitTree()
		{
			// The tree is built directly into TreeView, so it has to be assigned before this call.
			if (TreeView == null)
			{
				throw new InvalidOperationException();
			}
			try
			{
				TreeView.Nodes.Clear();
				// Class and feature nodes carry no image, so pictures are turned off.
				TreeView.ShowPictures = false;

                // Build mapping from feature class ID to all features.
                MultiHashMap<long, Feature, System.Collections.Generic.List<Feature>> featureClassIdToFeatures = new MultiHashMap<long, Feature, System.Collections.Generic.List<Feature>>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<Feature>.Instance);
                // Fill values of mapping.
                foreach (Feature tracingFeature in featureToHighlight.Keys)
                {
                    if (tracingFeature != null)
                    {
                        // Null tracing features are left out of the tree but stay as keys in
                        // featureToHighlight.
                        featureClassIdToFeatures.AddValue(tracingFeature.FeatureClass.ID, tracingFeature);
                    }
                }

                // Array of all feature class ids.
                long[] ids = new long[featureClassIdToFeatures.Keys.Count];
                // The ids copied here are overwritten below in Values order, so the ids and
                // captions arrays stay aligned even if Keys and Values enumerate in different
                // orders.
                featureClassIdToFeatures.Keys.CopyTo(ids, 0);

                // Array of all captions of feature classes.
                string[] captions = new String[ids.Length];

                // Get all captions.
                int featureclassIndex = 0;
                foreach (ICollection<Feature> features in featureClassIdToFeatures.Values)
                {
                    // Each list holds at least one feature, because a key only exists after
                    // AddValue, so one pass of the inner loop always fills the slot.
                    foreach (Feature f in features)
                    {
                        FeatureClass fc = f.FeatureClass;
                        ids[featureclassIndex] = fc.ID;
                        captions[featureclassIndex++] = fc.Caption;
                        // All Features in the List are from the same Featureclass.
                        break;
                    }
                }

                // Sort both caption array and id array. Between the string and the long the IComparable implementation is chosen, instead of the Comparer<long>.
                Array.Sort(captions, ids);

				// The root is kept in treeRootNode because RootNode returns it and the finally
				// block uses it. It has no Tag, so it adds no features of its own.
				treeRootNode = new TreeNode { Text = Resources.TRRootNodeTextTracingResult };
				TreeView.Nodes.Add(treeRootNode);

                // Build the actual tree.
                for (int index = 0; index < ids.Length; index++)
                {
                    //Retrieve features belonging to one featureclass.
                    long featureclassId = ids[index];
                    String caption = captions[index];
                    ICollection<Feature> features = featureClassIdToFeatures[featureclassId];
                    Feature[] featureArray = new Feature[features.Count];
                    // Copying into an array lets the features be sorted by FID without changing
                    // the stored list.
                    features.CopyTo(featureArray, 0);
                    // Sort by fid.
                    Array.Sort(featureArray, new FidComparer());

                    // Create node for featureclass
                    TreeNode featureClassNode = new TreeNode { Tag = featureArray[0].FeatureClass, Text = string.Format(Resources.TreeNodeCategoryFormat, caption, features.Count) };
                    treeRootNode.Nodes.Add(featureClassNode);
                    // Add all features.
                    foreach (Feature feature in featureArray)
                    {
                        TreeNode featureNode = new TreeNode { Tag = feature, Text = feature.GetStringForUser() };
                        featureClassNode.Nodes.Add(featureNode);
                    }
                }
                TreeView.SelectedNode = treeRootNode;
                treeRootNode.Expanded = true;
            }
            finally
            {
                // These steps run even if building fails. If an exception is thrown before
                // treeRootNode is assigned, AssignNodeClickable receives whatever root was there
                // before.
                RefreshTreeView();
                AssignContextMenu();
                // Every node, from the root down, is made clickable so any of them can be
                // selected.
                AssignNodeClickable(treeRootNode);
                // This makes sure there is a selection before the actions are adapted below.
                if (TreeView.SelectedNode == null)
                {
                    TreeView.SelectedNode = treeRootNode;
                }
                // Each action is told about the current selection so its enabled state and icon
                // match the new tree right away.
                foreach (Action current in Actions)
                {
                    current.OnAdaptActionToSelection(new SelectionEventArgs(TreeView.SelectedNode, this));
                }

            }
		}

        #region Actions

        /// <summary>
        /// Execute the Open action by forwarding it to
        /// <see cref="OpenGenericDialog(TreeNode)"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void openGenericAction_Execute(Object sender, SelectionEventArgs e)
        {
            TreeNode tn = e.TreeNode as TreeNode;
            OpenGenericDialog(tn);
        }

        /// <summary>
        /// Execute the Highlight action by forwarding it to
        /// <see cref="Highlight(TreeNode)"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void highlightAction_Execute(Object sender, SelectionEventArgs e)
        {
            TreeNode tn = e.TreeNode as TreeNode;
            Highlight(tn);
        }

        private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
		{
			Action action = sender as Action;
			if (action == null)
			{
				return;
			}
			if (e.TreeNode == null)
			{
				action.Enabled = false;
				return;
			}

			// A Tag is matched only if it is a feature key in featureToHighlight, so the count
			// covers only highlight features with geometry below the selected node.
			FeatureList highlightFeatures = GetHighlightFeaturesForTreeNode(e.TreeNode as TreeNode, true);
			if (highlightFeatures.Count == 0)
			{
				action.Enabled = false;
			}
			else
			{
				action.Enabled = true;
			}
			// The .gif name shows whether one or several features would be highlighted. It is also
			// set when the action is disabled, where the count is 0.
			if (highlightFeatures.Count < 2)
			{
				action.ImagePath = HIGHLIGHTFEATURE + WEBEXTENSION;
			}
			else
			{
				action.ImagePath = HIGHLIGHTALL + WEBEXTENSION;
			}
		}

		/// <summary>
		/// Execute the Unhighlight action by removing all highlights from the map.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The EventArgs.</param>
		private void unhighlightAction_Execute(Object sender, SelectionEventArgs e)
        {
            // This removes all highlights from the map, not only the ones from this trace.
            Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Execute the ZoomTo action by forwarding it to
        /// <see cref="ZoomTo(TreeNode)"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void zoomToAction_Execute(Object sender, SelectionEventArgs e)
        {
            TreeNode tn = e.TreeNode as TreeNode;
            ZoomTo(tn);
        }

        /// <summary>
        /// Adapt the <see cref="AbstractWebFeatureExplorerController.ZoomToAction"/> depending on the selection.
        /// </summary>
        /// <param name="sender">The <see cref="Action"/> to adapt.</param>
        /// <param name="e">The event arguments.</param>
        private void zoomToAction_AdaptActionToSelection(Object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode);
        }

        #endregion

        #region Implementations

        /// <summary>
        /// Open a dialog containing queried features.
        /// </summary>
        /// <param name="treeNode">A <see cref="Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.TreeNode"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="treeNode"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException"><see cref="Document">Document</see> is not yet initialized.</exception>
        private void OpenGenericDialog(TreeNode treeNode)
        {
			if (treeNode == null)
			{
				throw new ArgumentNullException("treeNode");
            }
            // Open takes every tracing feature in the subtree, including those without geometry.
            FeatureList fl = GetFeaturesForTreeNode(treeNode, false);
            if (fl.Count <= 0)
            {
                return;
            }
            Document.OpenDialog(fl);
        }

        private void Highlight(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            // When there is no map connection, highlighting is skipped quietly.
            if (!CheckConnectedToMap())
            {
                return;
            }
            // Only highlight features with geometry are passed on, since those without a location
            // cannot be drawn.
            FeatureList fl = GetHighlightFeaturesForTreeNode(treeNode, true);
            if (fl.Count > 0)
            {
                Document.Map.HighlightFeatures(fl, HighlightModes.Highlight, true);
            }
        }

		private FeatureList GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures)
        {
            FeatureList res = new FeatureList();
            GetFeaturesForTreeNode(treeNode, res, onlyGeometryFeatures);
            return res;
        }

		private void GetFeaturesForTreeNode(TreeNode treeNode, Rows resultList, bool onlyGeometryFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            Feature f = treeNode.Tag as Feature;
            if (f != null)
            {
				// A feature without geometry is dropped only when onlyGeometryFeatures is true.
				if ((!onlyGeometryFeatures) || (f.Geometry != null))
				{
					resultList.Add(f);
				}
            }
            // This visits the whole subtree depth first, so a class node or the root gathers all
            // of its features.
            foreach (TreeNode node in treeNode.Nodes)
            {
				GetFeaturesForTreeNode(node, resultList, onlyGeometryFeatures);
            }
        }

		private FeatureList GetHighlightFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures)
		{
			FeatureList res = new FeatureList();
			GetHighlightFeaturesForTreeNode(treeNode, res, onlyGeometryFeatures);
			return res;
		}

		private void GetHighlightFeaturesForTreeNode(TreeNode treeNode, Rows resultList, bool onlyGeometryFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            Feature f = treeNode.Tag as Feature;
            ICollection<Feature> featureToHighlights;
            // The lookup uses the Tag feature as the key into the map of tracing features to
            // highlights.
            if (f != null && featureToHighlight.TryGetValue(f, out featureToHighlights))
            {
                // Get all highlights.
                foreach (Feature feature in featureToHighlights)
                {
					if ((!onlyGeometryFeatures) || (feature.Geometry != null))
					{
						resultList.Add(feature);
					}
				}
			}
            foreach (TreeNode node in treeNode.Nodes)
            {
                GetHighlightFeaturesForTreeNode(node, resultList, onlyGeometryFeatures);
            }
        }

        private void ZoomTo(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

			// The filter for geometry guarantees that feature.Geometry.Bounds below does not hit a
			// null geometry.
			FeatureList featureList = GetHighlightFeaturesForTreeNode(treeNode, true);
            // No procedure needed if empty.
            if (featureList.Count <= 0)
            {
                return;
            }

			// Compute bounding box with complete dimension.
			BoundingCube boundingCube = new BoundingCube();
			foreach (Feature feature in featureList)
			{
				boundingCube.UpdateBounds(feature.Geometry.Bounds);
			}

			// Zoom to bounding box.
			Document.Map.ZoomGoTo(new Point(boundingCube.MinX, boundingCube.MinY), new Point(boundingCube.MaxX, boundingCube.MaxY));
		}

		private void AdaptActionToSelection(Action action, object treeNode)
		{
			if (treeNode == null)
			{
				action.Enabled = false;
				return;
			}

			// This enables ZoomTo under the same rule as Highlight.
			FeatureList resultingList = GetHighlightFeaturesForTreeNode(treeNode as TreeNode, true);
			if (resultingList.Count == 0)
			{
				action.Enabled = false;
			}
			else
			{
				action.Enabled = true;
			}
		}

		/// <summary>
		/// Marks the given node and all its descendants as clickable.
		/// </summary>
		/// <param name="node"><see cref="T:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.TreeNode"/> to assign the <see cref="P:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.TreeNode.Clickable"/> property.</param>
		protected void AssignNodeClickable(TreeNode node)
		{
			// The recursion covers every descendant, and it throws if node is null.
			node.Clickable = true;
			foreach (TreeNode child in node.Nodes)
			{
				AssignNodeClickable(child);
			}
		}
		#endregion

		private class FidComparer : IComparer<Feature>
		{
			public int Compare(Feature x, Feature y)
			{
				// Comparing FIDs as Int64 orders features by ascending id. Null features are
				// filtered out before sorting.
				return Comparers.Int64Comparer.Instance.Compare(x.FID, y.FID);
			}
		}
	}
}
