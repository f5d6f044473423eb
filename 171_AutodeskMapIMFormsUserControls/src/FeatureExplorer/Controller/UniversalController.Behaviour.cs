using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	/// <summary>
	/// Universal interface for controls that are intended for working with data possibly stored as a tree.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The controller is meant to provide a layer of abstraction over what data are displayed by
	/// controls and how should be each control action behave.
	/// </para>
	/// <para>
	/// Specific behaviour of controller actions should be defined by creating a descendant of this class.
	/// To save time on implementing the basic actions it's recommended to rely on the default action behaviour provided
	/// by virtual methods. In such a case the user of the controller only needs to fill up the <c>Nodes</c> collection
	/// to fill up the tree, override the <c>GetSelectedFcFidPairs</c> method to determine how the selected data should be returned,
	/// and possibly reimplement <c>CreateActions</c> method, so the controller provides an appropriate actions to manipulate
	/// the data.
	/// </para>
	/// <para>
	/// Note that the controller is not a wrapper around any specific control implementation. On the other hand
	/// a control implementation should provide a wrapper that creates a descendant of this class containing a
	/// reference to the control itself. In such a case the overriden methods of the controller can call what is needed
	/// on the underlying control.
	/// </para>
	/// <para>
	/// Class requires .NET 4.0 or later.
	/// </para>
	/// <para>
	/// <c>UniversalController</c> is not thread-safe.
	/// </para>
	/// </remarks>
	/// <seealso cref="System.Collections.Generic.List&lt;T&gt;.Sort(IComparer&lt;T&gt;)"/>
	/// <seealso cref="System.Linq.Enumerable.OrderBy&lt;TSource, TKey&gt;(IEnumerable&lt;TSource&gt;,Func&lt;TSource, TKey&gt;,IComparer&lt;TKey&gt;)"/>
	public partial class UniversalController
	{

		#region Private Methods

		#region SortNodes

		/// <summary>
		/// Sorts a node collection and, depth first, every subnode collection below it, using the
		/// given comparer. Lists are sorted in place; any other collection is rebuilt in comparer
		/// order. Callers pass a non-null comparer.
		/// </summary>
		private static void SortNodes([NotNull] ICollection<INodeInformation> nodesToSort, [NotNull] IComparer<INodeInformation> comparer)
		{

			// An empty collection has nothing to order and no subnodes to visit, so recursion
			// stops here.
			if (nodesToSort.Count == 0)
				return;

			// A List can be sorted in place, which keeps the same collection instance that the
			// tree and other callers already hold.
			List<INodeInformation> nodesToSortAsList = nodesToSort as List<INodeInformation>;

			if (nodesToSortAsList != null)
			{

				// List.Sort is not stable, so nodes the comparer ranks as equal may swap places
				// between refreshes.
				nodesToSortAsList.Sort(comparer);

				foreach (INodeInformation nodeToSort in nodesToSort)
				{
					// Only nodes reporting subnodes are descended into, so leaf nodes are never
					// asked for a subnode collection.
					if (nodeToSort.HasSubnodes)
						SortNodes(nodeToSort.GetSubnodes(), comparer);
				}

				return;

			}

			// The sorted copy must be materialised before Clear, because OrderBy is lazy and would
			// otherwise read a collection that has already been emptied.
			List<INodeInformation> sortedNodes =
				nodesToSort.OrderBy(tmpNode => tmpNode, comparer).ToList();

			// The collection is emptied and refilled so that callers holding this same instance
			// see the new order.
			nodesToSort.Clear();

			foreach (INodeInformation sortedNode in sortedNodes)
			{
				// Each child collection is sorted before its parent is re-added, so the whole
				// subtree is ordered once the loop ends.
				if (sortedNode.HasSubnodes)
					SortNodes(sortedNode.GetSubnodes(), comparer);
				nodesToSort.Add(sortedNode);
			}

		}

		#endregion

		#region ConfirmDelete

		/// <summary>
		/// Asks the feature explorer to confirm a deletion. The delegate runs only if the user
		/// confirms. The node may be null when nothing is selected.
		/// </summary>
		protected virtual void ConfirmDelete(
			[CanBeNull] INodeInformation node, [NotNull] IList<FcFidPair> features,
			[NotNull] GenericDelegate<INodeInformation, IList<FcFidPair>> deleteConfirmed)
		{

			if (features == null)
				throw new ArgumentNullException("features");
			if (deleteConfirmed == null)
				throw new ArgumentNullException("deleteConfirmed");

			featureExplorerController.ConfirmDelete(node, features, deleteConfirmed);

		}

		#endregion

		#region IsDeleteExceptionCausedByDataModel

		/// <summary>
		/// Determines whether has occurred an exception showing that operation could not be performed
		/// because of a restriction given by a runtime data model file.
		/// </summary>
		/// <param name="ex">Caught exception.</param>
		/// <param name="message">In case this method returns <c>true</c>, contains a message caused by this restriction.</param>
		/// <returns><c>true</c> if has occurred an exception showing that operation could not be performed
		/// because of a restriction given by a runtime data model file; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="ex"/> is <c>null</c>.
		/// </exception>
		protected virtual bool IsDeleteExceptionCausedByDataModel([NotNull] System.Exception ex, [CanBeNull] out string message)
		{

			if (ex == null)
				throw new ArgumentNullException("ex");

			// A database operation exception is taken as the data-model restriction itself, and
			// its message is shown to the user unchanged.
			if (IndustryModelException.IsDatabaseOperationException(ex))
			{
				message = ex.Message;
				return true;
			}

			// Failures raised on a background thread arrive wrapped, so the inner exception is
			// checked the same way. A null inner exception leads to ArgumentNullException from the
			// recursive call.
			BackgroundThreadException backgroundThreadException = ex as BackgroundThreadException;

			if (backgroundThreadException != null)
				return IsDeleteExceptionCausedByDataModel(backgroundThreadException.InnerException, out message);

			// The out parameter must be assigned on every path; null means no data-model reason
			// was found.
			message = null;
			return false;

		}

		#endregion

		#endregion

		#region Protected Methods

		#region OpenInGenericForm

		/// <summary>
		/// Makes the <c>action</c> adapt to the currently selected entry inside the tree.
		/// </summary>
		/// <param name="controller">Controller managing the tree.</param>
		/// <param name="action">Action that should be adapted</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void AdaptOpenInGenericForm([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// A selected node may take over enabling the action; the default rule applies only
			// when it declines.
			INodeInformation selectedNode = controller.Selected;
			if (selectedNode != null && selectedNode.TryAdaptAction(controller, action))
				return;

			NodeInformation.Amount amount = controller.GetAmountOfSelectedFeatures();
			// The action is enabled for one feature or several, and disabled only when no feature
			// is selected.
			action.Enabled = (amount != NodeInformation.Amount.NoFeatures);

		}

		/// <summary>
		/// Opens the generic windows form window to allow the attributes of currently selected features to
		/// be edited.
		/// </summary>
		/// <param name="controller">Controller managing the control.</param>
		/// <param name="action">Action that should be performed.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void OpenInGenericForm([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			IList<FcFidPair> fcFidPairs = controller.GetSelectedFcFidPairs();

			// No form is opened for an empty selection.
			if (fcFidPairs.Count > 0)
				controller.OpenInGenericForm(fcFidPairs);

		}

		/// <summary>
		/// Opens a generic windows form with specified features selected. In fact method opens as many
		/// generic forms as there are feature classes in the input collection. The generic forms contain only
		/// features from one feature class.
		/// </summary>
		/// <param name="features"></param>
		/// <exception cref="ArgumentNullException"><paramref name="features"/> is <c>null</c>.</exception>
		protected virtual void OpenInGenericForm([NotNull] IList<FcFidPair> features)
		{

			if (features == null)
				throw new ArgumentNullException("features");

			// construct a map of fc-fid pairs per fc
			Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			// Groups the pairs by feature class so that one generic form opens per class. For
			// example, pairs A:1, A:2, B:5 open two forms, one with two features and one with one.
			HashMap<FeatureClass, List<FcFidPair>> mapFc2FcFidPairs
				= new HashMap<FeatureClass, List<FcFidPair>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);

			foreach (FcFidPair fcFidPair in features)
			{

				// Null feature pairs have no feature to show and are left out of every form.
				if (fcFidPair.IsNullFeaturePair)
					continue; // skip null features
				// Duplicates are detected by fid alone across all classes, so a fid already seen
				// in another class is also skipped.
				if (!fids.Put(fcFidPair.Fid))
					continue; // skip duplicities (should not happen)

				List<FcFidPair> selectedFeatures;
				if (!mapFc2FcFidPairs.TryGetValue(fcFidPair.FeatureClass, out selectedFeatures))
				{
					selectedFeatures = new List<FcFidPair>();
					mapFc2FcFidPairs.Add(fcFidPair.FeatureClass, selectedFeatures);
				}

				selectedFeatures.Add(fcFidPair);
			}

			// open generic forms with selected features
			foreach (KeyValuePair<FeatureClass, List<FcFidPair>> keyValuePair in mapFc2FcFidPairs)
				this.Document.OpenDialog(keyValuePair.Value);

		}

		#endregion

		#region Highlight

		/// <summary>
		/// Adapts the highlight action. Enables the action only when there's a selected feature within the controller.
		/// </summary>
		/// <param name="controller">Controller managing the tree.</param>
		/// <param name="action">Action that should be adapted</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void AdaptHighlight([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			// Same argument checks as the other adapt handlers.
			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// only adapt action to selected node if map is connected
			if (!Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.HighlightFeatures) || !Document.Map.IsConnected(false))
				action.Enabled = false;
			else
			{
				// This code is reached only when the highlight theme API is valid and the map is
				// connected; otherwise the action stays disabled whatever is selected.
				INodeInformation selectedNode = controller.Selected;
				if (selectedNode != null && selectedNode.TryAdaptAction(controller, action))
					return; // action has been adapted by the selected node

				NodeInformation.Amount amount = controller.GetAmountOfSelectedHighlightOrZoomFeatures();
				action.Enabled = (amount != NodeInformation.Amount.NoFeatures);

				// One feature gets the single-feature icon and tooltip. Several features, and also
				// none (when the action is disabled anyway), get the plural forms.
				if (amount == NodeInformation.Amount.OneFeature)
				{
					action.ToolbarImageName = "HighlightFeature";
					action.TooltipText = Resources.HighlightTheSelectedFeature;
				}
				else
				{
					action.ToolbarImageName = "HighlightAll";
					action.TooltipText = Resources.HighlightTheSelectedFeatures;
				}
			}
		}

		/// <summary>
		/// Highlights the currently selected features when executed from the universal controller.
		/// </summary>
		/// <param name="controller">Controller managing the control.</param>
		/// <param name="action">Action that should be performed.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void Highlight([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// Highlighting uses the highlight/zoom subset of the selection, which can differ from
			// the set used for forms and deletion.
			IList<FcFidPair> fcFidPairs = controller.GetSelectedHighlightOrZoomFcFidPairs();

			if (fcFidPairs.Count > 0)
				Highlight(fcFidPairs);

		}

		/// <summary>
		/// Highlights the specified features.
		/// </summary>
		/// <param name="features"></param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="features"/> is <c>null</c>.
		/// </exception>
		protected void Highlight([NotNull] IList<FcFidPair> features)
		{

			if (features == null)
				throw new ArgumentNullException("features");

			this.featureExplorerController.Highlight(features);
			// Highlighting can move focus to the map, so the explorer is raised again when
			// KeepInFront is set.
			if (this.keepInFront)
				this.featureExplorerController.BringToFront();

		}

		#endregion

		#region Unhighlight

		/// <summary>
		/// Adapts the unhighlight action.
		/// </summary>
		/// <param name="controller">Controller managing the tree.</param>
		/// <param name="action">Action that should be adapted</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void AdaptUnhighlight([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// only adapt action to selected node if map is connected
			if (!Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.UnhighlightFeatures) || !Document.Map.IsConnected(false))
				action.Enabled = false;
			else
			{
				INodeInformation selectedNode = controller.Selected;
				if (selectedNode != null && selectedNode.TryAdaptAction(controller, action))
					return; // action has been adapted by the selected node

				// Unhighlight clears everything that is highlighted, so unlike the other actions
				// it does not depend on a selection.
				action.Enabled = true;
			}

		}

		/// <summary>
		/// Unhighlights the selected features.
		/// </summary>
		/// <param name="controller">Controller managing the control.</param>
		/// <param name="action">Action that should be performed.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void Unhighlight([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// Both arguments are only checked; unhighlighting does not depend on the selection.
			Unhighlight();

		}

		/// <summary>
		/// Unhighlights the highlighted features.
		/// </summary>
		protected void Unhighlight()
		{

			this.featureExplorerController.Unhighlight();
			if (this.keepInFront)
				this.featureExplorerController.BringToFront();

		}

		#endregion

		#region Delete

		/// <summary>
		/// Adapts the delete action. Enables the action only when there's a selected feature within the controller.
		/// </summary>
		/// <param name="controller">Controller managing the tree.</param>
		/// <param name="action">Action that should be adapted</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void AdaptDelete([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// A selected node may take over enabling the action; the default rule applies only
			// when it declines.
			INodeInformation selectedNode = controller.Selected;
			if (selectedNode != null && selectedNode.TryAdaptAction(controller, action))
				return; // action has been adapted by the selected node

			NodeInformation.Amount amount = controller.GetAmountOfSelectedFeatures();
			// The permission checks are not done here but when the action runs, so the action can
			// be enabled for features that later turn out not to be deletable.
			action.Enabled = (amount != NodeInformation.Amount.NoFeatures);

		}

		/// <summary>
		/// Determines whether also all <paramref name="features"/> can be deleted and in case this method
		/// returns <c>false</c> gives an error message from the runtime data model.
		/// </summary>
		/// <param name="features">Features to be deleted.</param>
		/// <param name="errorMessage">In case this method returns <c>false</c> contains a message why the features
		/// cannot be deleted.</param>
		/// <returns><c>true</c> if <paramref name="features"/> all can be deleted; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="features"/> is <c>null</c>.
		/// </exception>
		/// <retstrips>For <c>false</c> value see <paramref name="errorMessage"/> parameter.</retstrips>
		protected virtual bool CanBeDeleted([NotNull] IList<FcFidPair> features, [CanBeNull] out string errorMessage)
		{

			if (features == null)
				throw new System.ArgumentNullException("features");

			// create a set of feature classes from features
			Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> featureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
			// Permissions are granted per feature class, so each class is checked once however
			// many of its features are selected.
			foreach (FcFidPair fcFidPair in features)
				featureClasses.Put(fcFidPair.FeatureClass);

			// determine whether also all parent feature classes can be deleted
			foreach (FeatureClass fc in featureClasses)
			{

				// first check whether data model allows such an operation
				if (!fc.IsDatabaseOperationAllowed(new[] { PrivilegeType.Update }, out errorMessage))
					return false;

				// only feature classes modifiable in the selected job can be deleted
				if (!fc.ModifiableInSelectedJob)
				{
					// The first class that fails stops the check, so only one reason is reported
					// even when several classes are blocked.
					errorMessage = string.Format(Resources.CanNotDeleteNotModifiableInJob, fc.Caption);
					return false;
				}

			}

			// Null means all classes passed, matching the out-parameter contract.
			errorMessage = null;
			return true;

		}

		/// <summary>
		/// Deletes the selected features when executed from the universal controller.
		/// </summary>
		/// <param name="controller">Controller managing the control.</param>
		/// <param name="action">Action that should be performed.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void Delete([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// The node is captured now and passed through confirmation, so the node that is
			// removed is the one selected when Delete was invoked.
			INodeInformation selectedNode = controller.Selected;
			IList<FcFidPair> features = controller.GetSelectedFcFidPairs();

			if (features.Count > 0)
			{

				string errorMessage;
				if (this.CanBeDeleted(features, out errorMessage))
				{

					// confirm deletion and let user to decide whether really delete or not
					controller.ConfirmDelete(
						selectedNode, features,
						delegate(INodeInformation nodeInfo, IList<FcFidPair> pairsToDelete)
							{

								// Runs only after the user confirms.
								try
								{

									// delete the features
									Delete(nodeInfo, pairsToDelete);

								}
								catch (System.Exception ex)
								{

									// try to recognize whether the exception is caused by the data model
									string message;

									// Data-model refusals are shown as a message box. Any other
									// exception is rethrown with its stack trace kept.
									if (IsDeleteExceptionCausedByDataModel(ex, out message))
									{
										ShowErrorMessage(caption: Resources.Delete, text: message);
										return;
									}

									throw;

								}

							});

				}
				else
				{
					// The deletion is refused before any confirmation is asked for, and the data
					// model's reason is shown.
					ShowErrorMessage(caption: Resources.Delete, text: errorMessage);
				}

			}

		}

		/// <summary>
		/// Deletes the specified node from the controller.
		/// </summary>
		/// <param name="node">Node to delete.</param>
		/// <param name="features">Associated selected features.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="node"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="features"/> is <c>null</c>.
		/// </exception>
		protected virtual void Delete([NotNull] INodeInformation node, [NotNull] IList<FcFidPair> features)
		{

			if (node == null)
				throw new System.ArgumentNullException("node");
			if (features == null)
				throw new System.ArgumentNullException("features");

			// delete the selected features
			Delete(features);

			// remove the node from the tree and from the nodes itself
			RemoveNodeFromTree(node);
			// Features are deleted first; if that throws, the node stays in both the tree and
			// Nodes, so the view still matches the data.
			RemoveNodeFromNodes(node);

		}

		/// <summary>
		/// Deletes the specified features.
		/// </summary>
		/// <param name="features"></param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="features"/> is <c>null</c>.
		/// </exception>
		protected virtual void Delete([NotNull] IList<FcFidPair> features)
		{

			if (features == null)
				throw new System.ArgumentNullException("features");

			// NOTE that there's no need to lock the drawing shared lock as deleting features
			// automatically causes shared lock to be present

			IDictionary<FeatureClass, ICollection<long>> mapFcToFids = features.ToFcFidMap();

			// Drawing updates are held back and topology work is batched for every affected class
			// until both scopes are disposed. The using order means the topology burst ends before
			// the draw burst.
			using (Document.Map.InitiateDrawBurst(setWaitCursor: false))
			using (Document.Connection.StartTopologyBurst(mapFcToFids.Keys))
			{

				// Deletion is done per feature class, using the fid groups built by ToFcFidMap.
				foreach (KeyValuePair<FeatureClass, ICollection<long>> keyValuePair in mapFcToFids)
					keyValuePair.Key.DeleteFeatures(keyValuePair.Value);

			}

		}

		#endregion

		#region ZoomTo

		/// <summary>
		/// Adapts the zoom to action. Enables the action only when there's a selected feature within the controller.
		/// </summary>
		/// <param name="controller">Controller managing the tree.</param>
		/// <param name="action">Action that should be adapted</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void AdaptZoomTo([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			// only adapt action if map is connected
			if (!Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.ZoomGoTo) || !Document.Map.IsConnected(false))
				action.Enabled = false;
			else
			{
				INodeInformation selectedNode = controller.Selected;
				if (selectedNode != null && selectedNode.TryAdaptAction(controller, action))
					return; // action has been adapted by the selected node

				// Zoom targets use the highlight/zoom subset of the selection, not all selected
				// features.
				NodeInformation.Amount amount = controller.GetAmountOfSelectedHighlightOrZoomFeatures();

				action.Enabled = (amount != NodeInformation.Amount.NoFeatures);

				// Tooltip only: unlike highlight, the toolbar image is left as it is.
				if (amount == NodeInformation.Amount.OneFeature)
					action.TooltipText = Resources.ZoomToTheSelectedFeature;
				else
					action.TooltipText = Resources.ZoomToTheSelectedFeatures;
			}

		}

		/// <summary>
		/// Zooms to the selected features when executed from the universal controller.
		/// </summary>
		/// <param name="controller">Controller managing the control.</param>
		/// <param name="action">Action that should be performed.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="action"/> is <c>null</c>.
		/// </exception>
		protected virtual void ZoomTo([NotNull] UniversalController controller, [NotNull] UniversalAction action)
		{

			if (controller == null)
				throw new System.ArgumentNullException("controller");
			if (action == null)
				throw new System.ArgumentNullException("action");

			IList<FcFidPair> featuresForZoom = controller.GetSelectedHighlightOrZoomFcFidPairs();

			// Nothing is zoomed for an empty selection.
			if (featuresForZoom.Count > 0)
				controller.ZoomTo(featuresForZoom);

		}

		/// <summary>
		/// Zooms to the specified features.
		/// </summary>
		/// <param name="features"></param>
		public virtual void ZoomTo([NotNull] IList<FcFidPair> features)
		{

			if (features == null)
				throw new System.ArgumentNullException("features");

			this.featureExplorerController.ZoomTo(features);
			// Zooming can move focus to the map, so the explorer is raised again when KeepInFront
			// is set.
			if (this.keepInFront)
				this.featureExplorerController.BringToFront();

		}

		/// <summary>
		/// Zooms to the specified bounds.
		/// </summary>
		/// <param name="bounds">Bounds to zoom to.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="bounds"/> is <c>null</c>.
		/// </exception>
		protected void ZoomTo([NotNull] BoundingCube bounds)
		{

			if (bounds == null)
				throw new ArgumentNullException("bounds");

			this.featureExplorerController.ZoomTo(bounds);
			if (this.keepInFront)
				this.featureExplorerController.BringToFront();

		}

		#endregion

		#region Other Methods

		/// <summary>
		/// Gets the document associated with the controller.
		/// </summary>
		[NotNull]
		public Document Document
		{
			get { return this.document; }
		}

		/// <summary>
		/// Displays the error message to the user.
		/// </summary>
		/// <param name="caption">Message caption.</param>
		/// <param name="text">Message to show.</param>
		public void ShowErrorMessage([CanBeNull] string caption, [CanBeNull] string text)
		{

			this.featureExplorerController.ShowErrorMessage(caption, text);

		}

		/// <summary>
		/// Gets or sets whether the explorer is brought to front after highlighting or zooming.
		/// </summary>
		public bool KeepInFront
		{
			get { return this.keepInFront; }
			set { this.keepInFront = value; }
		}

		/// <summary>
		/// Brings the explorer to front.
		/// </summary>
		protected void BringToFront()
		{

			this.featureExplorerController.BringToFront();

		}

		#endregion

		#endregion
	}
} // namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
