using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using System.Globalization;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	// the desktop explorer works on the Windows Forms tree (016's Forms.TreeView is the web/desktop dialog control)
	using TreeView = System.Windows.Forms.TreeView;
	using TreeNode = System.Windows.Forms.TreeNode;
	/// <summary>
	/// The default controller for feature explorers that handles the actions: 
	/// 'open generic dialog', 'highlight', 'zoom to', 'clear' and 'delete'. 
	/// In order to avoid maintainability problems these actions should never 
	/// be overridden directly but instead the related methods 
	/// <see cref="DefaultFeatureExplorerController.AdaptOpenGenericDialog(object, SelectionEventArgs)" />,
	/// <see cref="DefaultFeatureExplorerController.AdaptHighlight(object, SelectionEventArgs)" />, 
	/// <see cref="DefaultFeatureExplorerController.AdaptZoomTo(object, SelectionEventArgs)" />,
	/// <see cref="DefaultFeatureExplorerController.AdaptUnhighlight(object, SelectionEventArgs)" />, 
	/// <see cref="DefaultFeatureExplorerController.AdaptDelete(object, SelectionEventArgs)" /> and
	/// <see cref="DefaultFeatureExplorerController.OpenGenericDialog(System.Windows.Forms.TreeNode)" />,
	/// <see cref="DefaultFeatureExplorerController.Highlight(System.Windows.Forms.TreeNode)" />,
	/// <see cref="DefaultFeatureExplorerController.ZoomTo(System.Windows.Forms.TreeNode)" />,
	/// <see cref="DefaultFeatureExplorerController.Unhighlight(System.Windows.Forms.TreeNode)" />,
	/// <see cref="DefaultFeatureExplorerController.Delete(System.Windows.Forms.TreeNode)" />
	/// should be overridden.
	/// </summary>
	public class DefaultFeatureExplorerController : AbstractDesktopFeatureExplorerController {
		private FeatureExplorerData _data;

		/// <summary>
		/// Creates a new feature explorer controller.
		/// </summary>
		/// <param name="document">Document object associated with the feature explorer.</param>
		/// <param name="data">Extra data for the FE.</param>
		/// <remarks>Instance creation will subscribe to action events for FE controls.</remarks>
		/// <exception cref="System.ArgumentNullException">If document is <code>null</code>.</exception>
		public DefaultFeatureExplorerController(Document document, FeatureExplorerData data) : this(document, data, null, null) {
		}

		/// <summary>
		/// Creates a new feature explorer controller.
		/// </summary>
		/// <param name="document">Document object associated with the feature explorer.</param>
		/// <param name="data">Extra data for the FE.</param>
		/// <param name="settingsThema">Theme of the FE settings.</param>
		/// <param name="settingsKeyZoomOnClick">Key of the mouse click event.</param>
		/// <remarks>Instance creation will subscribe to action events for FE controls.</remarks>
		/// <exception cref="System.ArgumentNullException">If document is <code>null</code>.</exception>
		public DefaultFeatureExplorerController(Document document,
				FeatureExplorerData data, string settingsThema, string settingsKeyZoomOnClick) : base(document, settingsThema, settingsKeyZoomOnClick) {
			_data = data;
		}

		/// <summary>
		/// Gets the extra data of the FE.
		/// </summary>
		public FeatureExplorerData Data {
			get {
				return _data;
			}
		}

		/// <summary>
		/// Use this method to initialize the available actions.
		/// </summary>
		/// <returns>Initialized actions.</returns>
		/// <remarks>This method registers the actions for the event handling.</remarks>
		public override ICollection<Action> InitActions() {
			// Returns the controller's own Actions collection. Handlers are attached only to the
			// five known ids, and calling this twice attaches the handlers twice.
			ICollection<Action> actions = this.Actions;
			foreach (Action action in this.Actions) {
				if (action.Id.Equals(OpenGenericAction)) {
					action.Execute += new EventHandler<SelectionEventArgs>(this.openGenericAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.openGenericAction_AdaptActionToSelection);
				} else if (action.Id.Equals(HighlightAction)) {
					action.Execute += new EventHandler<SelectionEventArgs>(this.highlightAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.highlightAction_AdaptActionToSelection);
				} else if (action.Id.Equals(UnhighlightAction)) {
					action.Execute += new EventHandler<SelectionEventArgs>(this.unhighlightAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.unhighlightAction_AdaptActionToSelection);
				} else if (action.Id.Equals(ZoomToAction)) {
					action.Execute += new EventHandler<SelectionEventArgs>(this.zoomToAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.zoomToAction_AdaptActionToSelection);
				} else if (action.Id.Equals(DeleteAction)) {
					action.Execute += new EventHandler<SelectionEventArgs>(this.deleteAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.deleteAction_AdaptActionToSelection);
				}
			}
			return actions;
		}

		/// <summary>
		/// Initializes the tree by using the features provided in the <see cref="FeatureExplorerData" /> object.
		/// </summary>
		public override void InitTree() {
			// The tree view must be attached before the tree is built.
			if (this.TreeView == null) {
				throw new InvalidOperationException();
			}
			try {
				// clear everything
				TreeView.Nodes.Clear();
				// BeginUpdate is called only after Nodes.Clear, so the clear still repaints.
				// EndUpdate in the finally block balances BeginUpdate.
				TreeView.BeginUpdate();

				// Root node
				TreeNode rootNode = null;
				if (Data.ShowCategories) {
					rootNode = new TreeNode(Data.RootNodeText);
				}

				// implementation note: a tree node object holds either the feature class
				// or the feature as a tag. this is necessary because there could exist
				// features with the same name and a case distinction would fail.

				// maps feature classes to a list of feature IDs which are represented in the FE
				MultiHashMap<FeatureClass, FeatureContainer, List<FeatureContainer>> fClassToContainerMap =
					new MultiHashMap<FeatureClass, FeatureContainer, List<FeatureContainer>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
					ContainerManipulators.ListManipulator<FeatureContainer>.Instance, FeatureContainerComparer.Default);
				// the first step is to divide the features into the categories
				foreach (Category category in Data.CategoryList) {
					foreach (FeatureContainer featureContainer in category.FeatureList) {
						// The map is keyed by feature class, so features of one class from several
						// containers are grouped under a single class node.
						fClassToContainerMap.PutValue(featureContainer.FeatureClass, featureContainer);
					}
					if (Data.ShowCategories) {
						int count = 0;
						// The count is the total number of features in this category, summed over
						// its class nodes. For example, 3 + 2 gives 5, and that value goes into
						// the category caption.
						TreeNode catNode = ConvertFClassMapToTreeNode(fClassToContainerMap, ref count);
						catNode.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TreeNodeCategoryFormat, category.Caption, count);
						catNode.Tag = category;
						rootNode.Nodes.Add(catNode);
						// With categories shown, the map is cleared after each category so no
						// category repeats another's features. Without categories, the map keeps
						// growing across all categories.
						fClassToContainerMap.Clear();
					}
				}
				// in the case that no categories are to be shown we directly build the tree out of the fClassToContainerMap
				if (!Data.ShowCategories) {
					int count = 0;
					rootNode = ConvertFClassMapToTreeNode(fClassToContainerMap, ref count);
					rootNode.Text = Data.RootNodeText;
					fClassToContainerMap.Clear();
				}
				TreeView.Nodes.Add(rootNode);
				if (TreeView.Nodes.Count > 0) {
					// The Count check always passes here because a node was just added.
					TreeView.SelectedNode = rootNode;
				}
				rootNode.Expand();
			} finally {
				TreeView.EndUpdate();
			}
		}

		#region event handlers

		private void openGenericAction_AdaptActionToSelection(object sender, SelectionEventArgs e) {
			AdaptOpenGenericDialog(sender, e);
		}

		private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e) {
			AdaptHighlight(sender, e);
		}

		private void unhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e) {
			AdaptUnhighlight(sender, e);
		}

		private void zoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e) {
			AdaptZoomTo(sender, e);
		}

		private void deleteAction_AdaptActionToSelection(object sender, SelectionEventArgs e) {
			AdaptDelete(sender, e);
		}

		private void openGenericAction_Execute(object sender, SelectionEventArgs e) {
			// If the node is not a TreeNode, the cast gives null, and the Open, Highlight, ZoomTo
			// and Delete methods below throw ArgumentNullException.
			TreeNode treeNode = e.TreeNode as TreeNode;
			OpenGenericDialog(treeNode);
		}

		private void highlightAction_Execute(object sender, SelectionEventArgs e) {
			TreeNode treeNode = e.TreeNode as TreeNode;
			Highlight(treeNode);
		}

		private void unhighlightAction_Execute(object sender, SelectionEventArgs e) {
			TreeNode treeNode = e.TreeNode as TreeNode;
			Unhighlight(treeNode);
		}

		private void zoomToAction_Execute(object sender, SelectionEventArgs e) {
			TreeNode treeNode = e.TreeNode as TreeNode;
			ZoomTo(treeNode);
		}

		private void deleteAction_Execute(object sender, SelectionEventArgs e) {
			try {
				TreeNode treeNode = e.TreeNode as TreeNode;
				Delete(treeNode);
			} catch (System.Exception x) {
				string message;
				// Only data-model or database errors become a message box; any other exception is
				// rethrown with its stack trace preserved.
				if (IsDeleteExceptionCausedByDataModel(x, out message)) {
					Document.ApplicationObject.MessageBox(
						message,
						Properties.Resources.Delete);
				} else {
					throw;
				}
			}
		}

		#endregion
		#region FE extension methods

		/// <summary>
		/// Method for using <see cref="AdaptActionToSelection" />.
		/// Controls the availability of the "open generic dialog"-menu within FE context menu 
		/// according to the selection.
		/// </summary>
		/// <remarks>Overridable.</remarks>
		protected virtual void AdaptOpenGenericDialog(object sender, SelectionEventArgs e) {
			AdaptActionToSelection(sender as Action, e.TreeNode, false);
		}

		/// <summary>
		/// Method for using <see cref="AdaptActionToSelection" />.
		/// Controls the availability of the highlight-menu within the FE context menu 
		/// according to the selection.
		/// </summary>
		/// <remarks>Overridable.</remarks>
		protected virtual void AdaptHighlight(object sender, SelectionEventArgs e) {
			Action highlightAction = sender as Action;
			AdaptActionToSelection(highlightAction, e.TreeNode, true);

			// With no node selected, the single-feature icon is shown.
			TreeNode treeNode = e.TreeNode as TreeNode;
			if (treeNode == null) {
				highlightAction.ImagePath = "HighlightFeature";
				return;
			}
			// Only loaded features that have geometry are counted. More than one gives the "all"
			// icon, so an unloaded group can still show the single icon.
			FeatureList featureList = GetFeaturesForTreeNode(treeNode, true, true);
			if (featureList.Count > 1) {
				highlightAction.ImagePath = "HighlightAll";
			} else {
				highlightAction.ImagePath = "HighlightFeature";
			}
		}

		/// <summary>
		/// Method for using <see cref="AdaptActionToSelection" />.
		/// Controls the availability of the unhighlight-menu within the FE context menu 
		/// according to the selection.
		/// </summary>
		/// <remarks>Overridable.</remarks>
		protected virtual void AdaptUnhighlight(object sender, SelectionEventArgs e) {
			Action unhighlightAction = sender as Action;
			// Always enabled, whatever the selection, because clearing the highlight does not
			// depend on the selected node.
			unhighlightAction.Enabled = true;
		}

		/// <summary>
		/// Method for using <see cref="AdaptActionToSelection" />. 
		/// Controls the availability of the zoom-to-menu within the FE context menu 
		/// according to the selection.
		/// </summary>
		/// <remarks>Overridable.</remarks>
		protected virtual void AdaptZoomTo(object sender, SelectionEventArgs e) {
			AdaptActionToSelection(sender as Action, e.TreeNode, true);
		}

		/// <summary>
		/// Method for using <see cref="AdaptActionToSelection" />.
		/// Controls the availability of the delete-menu within the FE context menu 
		/// according to the selection.
		/// </summary>
		/// <remarks>Overridable.</remarks>
		protected virtual void AdaptDelete(object sender, SelectionEventArgs e) {
			// enable deletion even of nonspatial features
			AdaptActionToSelection(sender as Action, e.TreeNode, false);
		}

		/// <summary>
		/// Method for using <see cref="openGenericAction_Execute" />.
		/// Opens the corresponding dialog.
		/// </summary>
		/// <param name="treeNode">Currently selected treenode.</param>
		/// <remarks>Overridable.</remarks>
		protected virtual void OpenGenericDialog(TreeNode treeNode) {
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			ITbDictionary<FeatureClass, ICollection<long>> fclassIdDict = GetFIDsForTreeNode(treeNode, false);
			// If the node has no features, the method returns without opening a dialog.
			if (fclassIdDict.Count == 0) {
				return;
			}
			Document.OpenDialog(fclassIdDict.ToFcFidList());
		}

		/// <summary>
		/// Method for using <see cref="highlightAction_Execute" />.
		/// Highlights the corresponding features.
		/// </summary>
		/// <param name="treeNode">Currently selected treenode.</param>
		/// <remarks>Overridable.</remarks>
		protected virtual void Highlight(TreeNode treeNode) {
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			if (!CheckConnectedToMap()) {
				return;
			}
			FeatureList featureList = GetFeaturesForTreeNode(treeNode, true, true);
			// HighlightFeatures is called only for a non-empty list of loaded features that have
			// geometry.
			if (featureList.Count > 0) {
				Document.Map.HighlightFeatures(featureList, Map.MapLogic.HighlightModes.Highlight, true);
			}
		}

		/// <summary>
		/// Method for using <see cref="unhighlightAction_Execute" />.
		/// Clears the highlight.
		/// </summary>
		/// <param name="treeNode">Currently selected treenode.</param>
		/// <remarks>Overridable.</remarks>
		protected virtual void Unhighlight(TreeNode treeNode) {
			// The node is ignored, and every highlight on the map is cleared.
			if (!CheckConnectedToMap()) {
				return;
			}
			Document.Map.UnhighlightFeatures();
		}

		/// <summary>
		/// Method for using <see cref="zoomToAction_Execute" />.
		/// Zooms to the corresponding features.
		/// </summary>
		/// <param name="treeNode">Currently selected treenode.</param>
		/// <remarks>Overridable.</remarks>
		protected virtual void ZoomTo(TreeNode treeNode) {
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			if (!CheckConnectedToMap()) {
				return;
			}
			// This overload also uses only features that are already loaded, so features that were
			// never loaded do not widen the zoom extent.
			FeatureList features = GetFeaturesForTreeNode(treeNode, true);
			if (features.Count > 0) {
				var bounds = new Graphic.BoundingCube();
				foreach (Feature feature in features) {
					// Grows a single box that covers every feature's bounds. Its min and max
					// corners become the zoom window.
					bounds.UpdateBounds(feature.Geometry.Bounds);
				}
				Document.Map.ZoomGoTo(new Graphic.Point(bounds.MinX, bounds.MinY), new Graphic.Point(bounds.MaxX, bounds.MaxY));
			}
		}

		/// <summary>
		/// Method for using <see cref="deleteAction_Execute" />.
		/// Deletes the corresponding entries and treenodes.
		/// </summary>
		/// <param name="treeNode">Currently selected treenode.</param>
		/// <remarks>Overridable.</remarks>
		protected virtual void Delete(TreeNode treeNode) {
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			// Nothing is deleted or removed unless the user confirms.
			if (ConfirmDelete(treeNode)) {
				ITbDictionary<FeatureClass, ICollection<long>> fclassIdDict = GetFIDsForTreeNode(treeNode, false);
				foreach (FeatureClass fclass in fclassIdDict.Keys) {
					// Deletes each feature class's ids in a separate call. If a later class fails,
					// the classes already deleted stay deleted and the tree node is not removed.
					fclass.DeleteFeatures(fclassIdDict[fclass]);
				}
				RemoveTreeNode(treeNode);
			}
		}

		/// <summary>
		/// Converts a map with feature classes as keys and lists of FeatureContainers as values
		/// to a <see cref="System.Windows.Forms.TreeNode" />.
		/// </summary>
		/// <returns>A TreeNode that represents the information of the FeatureContainers.</returns>
		protected virtual TreeNode ConvertFClassMapToTreeNode(MultiHashMap<FeatureClass, FeatureContainer, List<FeatureContainer>> fClassIdToFeature, ref int count) {
			TreeNode res = new TreeNode();
			foreach (FeatureClass fcls in fClassIdToFeature.Keys) {
				TreeNode childNode = new TreeNode();
				childNode.Tag = fcls;
				foreach (FeatureContainer featContainer in fClassIdToFeature[fcls]) {
					string text = null;
					long myFid = featContainer.FID;

					// Caption precedence: first the description attribute in the resource format,
					// then the container caption (optionally followed by " - FID"), then the
					// feature's default string.
					if (!string.IsNullOrEmpty(featContainer.DescriptionAttrName)) {
						// try to apply extended attribute to the caption text.
						Feature feature = featContainer.Feature;
						// Reading the Feature property here can load the feature, even though
						// highlight and zoom skip features that are not loaded.
						Autodesk.Map.IM.Data.Attribute textAttrib = feature.Attributes[featContainer.DescriptionAttrName];
						if (textAttrib != null && !textAttrib.IsDBNull) {
							// Builds a template such as "{FID} {NAME}" with the resource format,
							// and GetStringForUser then fills it with the feature's values.
							string format = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TreeNodeFeatureDescriptionFormat,
								"{" + feature.Attributes.PrimaryKey.Name + "}",
								"{" + textAttrib.Name + "}");
							feature.GetStringForUser(format, out text);
						}
					}
					if (text == null) {
						// get caption from precision feature class.
						if (!string.IsNullOrEmpty(featContainer.Caption)) {
							if (featContainer.IncludeFidWithCaption) {
								text = featContainer.Caption + " - " + featContainer.FID;
							} else {
								text = featContainer.Caption;
							}
						}
					}
					if (text == null) {
						// select string of current feature.
						text = featContainer.Feature.GetStringForUser();
					}

					TreeNode child = new TreeNode(text);
					child.Tag = featContainer;
					child.ToolTipText = featContainer.ToolTipText;
					childNode.Nodes.Add(child);
				}
				// The class caption shows the number of child nodes. For example, a class with 4
				// features gets 4.
				childNode.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TreeNodeFeatureClassFormat, fcls.Caption, childNode.Nodes.Count);
				count += childNode.Nodes.Count;
				res.Nodes.Add(childNode);
			}
			return res;
		}

		/// <summary>
		/// Method for using <see cref="AdaptOpenGenericDialog" />.
		/// Controls the availability of a menu within the FE context menu 
		/// according to the selection.
		/// </summary>
		/// <param name="action">Proper action.</param>
		/// <param name="treeNode">Selected tree node.</param>
		/// <param name="geometryFeatures">Determines if the action is restricted to geometry features.</param>
		protected virtual void AdaptActionToSelection(Action action, object treeNode, bool geometryFeatures) {
			// With no selection the action is disabled, not hidden.
			if (treeNode == null) {
				action.Enabled = false;
				return;
			}
			ITbDictionary<FeatureClass, ICollection<long>> fclassIdDict = GetFIDsForTreeNode(treeNode as TreeNode, geometryFeatures);
			if (fclassIdDict.Count == 0) {
				action.Enabled = false;
				return;
			}
			action.Enabled = true;
		}

		/// <summary>
		/// Collects the corresponding feature IDs to/of the specified treenode.
		/// </summary>
		/// <param name="treeNode">Strating point.</param>
		/// <param name="onlyGeometryFeatures">Indicates if only features with geometry are to be returned.</param>
		/// <returns>ID list.</returns>
		protected virtual ITbDictionary<FeatureClass, ICollection<long>> GetFIDsForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures) {
			MultiHashMap<FeatureClass, long, List<long>> fclassIdMap = new MultiHashMap<FeatureClass, long, List<long>>(ContainerManipulators.ListManipulator<long>.Instance);
			GetFIDsForTreeNode(treeNode, fclassIdMap, onlyGeometryFeatures);
			return fclassIdMap;
		}

		/// <summary>
		/// Collects the corresponding features to/of the specified treenode.
		/// </summary>
		/// <param name="treeNode">Starting point.</param>
		/// <param name="onlyGeometryFeatures">Indicates if only features with geometry are to be returned.</param>
		/// <returns>Feature list.</returns>
		protected virtual FeatureList GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures) {
			return GetFeaturesForTreeNode(treeNode, onlyGeometryFeatures, true);
		}

		/// <summary>
		/// Collects the corresponding features to/of the specified treenode.
		/// </summary>
		/// <param name="treeNode">Starting point.</param>
		/// <param name="onlyGeometryFeatures">Indicates if only features with geometry are to be returned.</param>
		/// <param name="onlyLoadedFeatures">Indicates if only features which are already loaded from the database are to be returned.</param>
		/// <returns>Feature list.</returns>
		protected virtual FeatureList GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures, bool onlyLoadedFeatures) {
			FeatureList fList = new FeatureList();
			GetFeaturesForTreeNode(treeNode, fList, onlyGeometryFeatures, onlyLoadedFeatures);
			return fList;
		}

		/// <summary>
		/// This function determines if the exception ex is caused by a problem with the data model,
		/// e.g. insufficient user rights. 
		/// Some data model adapters might catch these exceptions and package them into non descriptive 
		/// generic exceptions that do not allow to determine if they can be handled.
		/// </summary>
		/// <param name="ex">Thrown exception to be checked</param>
		/// <param name="message">Message to describe the database error. Set to be <code>null</code> if there was no database exception.</param>
		/// <returns>True if the message contains a database exception.</returns>
		protected virtual bool IsDeleteExceptionCausedByDataModel(System.Exception ex, out string message) {
			if (IndustryModelException.IsDatabaseOperationException(ex)) {
				message = ex.Message;
				return true;
			}
			// Unwraps background-thread exceptions recursively so that a database error inside
			// them is still recognised.
			BackgroundThreadException threadEx = ex as BackgroundThreadException;
			if (threadEx != null) {
				return IsDeleteExceptionCausedByDataModel(threadEx.InnerException, out message);
			}
			message = null;
			return false;
		}
		#endregion

		#region helper methods

		private void GetFeaturesForTreeNode(TreeNode treeNode, FeatureList resultList, bool onlyGeometryFeatures, bool onlyLoadedFeatures) {
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			FeatureContainer featContainer = treeNode.Tag as FeatureContainer;
			if (featContainer != null) {
				Feature feature = null;
				// When only loaded features are wanted, a feature that is not loaded is skipped
				// rather than fetched.
				if (!onlyLoadedFeatures || featContainer.FeatureIsLoaded) {
					feature = featContainer.Feature;
				}
				if (feature != null) {
					if (!onlyGeometryFeatures || feature.Geometry != null) {
						resultList.Add(feature);
					}
				}
			}
			// Recurses through the whole subtree, so a category or class node collects every
			// feature beneath it.
			foreach (TreeNode child in treeNode.Nodes) {
				GetFeaturesForTreeNode(child, resultList, onlyGeometryFeatures, onlyLoadedFeatures);
			}
		}

		private void GetFIDsForTreeNode(TreeNode treeNode, MultiHashMap<FeatureClass, long, List<long>> resultList, bool onlyGeometryFeatures) {
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			FeatureContainer featContainer = treeNode.Tag as FeatureContainer;
			if (featContainer != null) {
				// FC may not have a geometry - delete option should still be available.
				if (!onlyGeometryFeatures || !featContainer.FeatureClass.IsAttributeTable) {
					resultList.PutValue(featContainer.FeatureClass, featContainer.FID);
				}
			}
			foreach (TreeNode child in treeNode.Nodes) {
				GetFIDsForTreeNode(child, resultList, onlyGeometryFeatures);
			}
		}
		#endregion
	}
}
