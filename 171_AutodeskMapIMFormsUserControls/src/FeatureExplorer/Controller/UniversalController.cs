using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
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
		/// <summary>
		/// Document, the explorer controller and the nodes list are set once in a constructor and
		/// never replaced.
		/// </summary>
		private readonly Document document;
		private readonly IFeatureExplorerController featureExplorerController;
		private readonly List<INodeInformation> nodes;
		/// <summary>
		/// Defaults to true, so highlight, unhighlight and zoom raise the explorer unless a caller
		/// turns this off.
		/// </summary>
		private bool keepInFront = true;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UniversalController"/> class.
		/// </summary>
		/// <param name="document">Document / control that is associated with the control.</param>
		/// <param name="control">Control operated by the controller.</param>
		/// <exception cref="ArgumentNullException"><paramref name="document"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="control"/> is <c>null</c>.</exception>
		public UniversalController([NotNull] Document document, [NotNull] FeatureExplorerUserControl control)
			: this(document, control, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UniversalController"/> class.
		/// </summary>
		/// <param name="document">Document / control that is associated with the control.</param>
		/// <param name="control">Control operated by the controller.</param>
		/// <param name="actionToPerformFirst">Action to perform before calling any other controller action.</param>
		/// <exception cref="ArgumentNullException"><paramref name="document"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="control"/> is <c>null</c>.</exception>
		public UniversalController([NotNull] Document document, [NotNull] FeatureExplorerUserControl control, [CanBeNull] GenericDelegate<UniversalController> actionToPerformFirst)
		{

			if (document == null)
				throw new ArgumentNullException("document");
			if (control == null)
				throw new ArgumentNullException("control");

			this.document = document;
			// The desktop controller is passed whether the control supports themes.
			DesktopFeatureExplorerController controller = new DesktopFeatureExplorerController(this, document, control.IsThemeSupportable);
			this.featureExplorerController = controller;
			this.nodes = new List<INodeInformation>();

			// Runs after document, controller and nodes are set, but before the control is bound
			// and before selection events are wired. The callback therefore sees a usable
			// controller but gets no AfterSelect notifications during its setup.
			if (actionToPerformFirst != null)
				actionToPerformFirst(this);

			control.Controller = controller;

			// Selection changes from the concrete controller are relayed through this class's own
			// AfterSelect event.
			controller.AfterSelect += controller_AfterSelect;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs after another tree's node has been selected.
		/// </summary>
		public event EventHandler<EventArgs> AfterSelect;

		/// <summary>
		/// Raises the <see cref="AfterSelect"/> event.
		/// </summary>
		private void OnAfterSelect()
		{
			// Handlers are checked for null because raising an event with no subscribers would
			// throw.
			if (this.AfterSelect != null)
				this.AfterSelect(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs after the tree was successfully refreshed.
		/// </summary>
		public event EventHandler<EventArgs> TreeRefreshed;

		/// <summary>
		/// Raises the <see cref="TreeRefreshed"/> event.
		/// </summary>
		protected void OnTreeRefreshed()
		{
			if (this.TreeRefreshed != null)
				this.TreeRefreshed(this, EventArgs.Empty);
		}

		#endregion

		#region Public Methods

		#region CaptureNodes

		/// <summary>
		/// Gets an optional size of nodes images shown in the tree.
		/// </summary>
		protected internal virtual int? PreferredNodeImageSize
		{
			get { return null; }
		}

		/// <summary>
		/// Gets a comparer that should by used to sort the nodes inside the tree. <c>null</c> can be returned
		/// as a value, in such a case is used a custom sorting.
		/// </summary>
		[CanBeNull]
		public virtual IComparer<INodeInformation> NodeComparer
		{
			get { return null; }
		}

		/// <summary>
		/// Gets a list of nodes currently contained in the tree.
		/// </summary>
		[NotNull]
		public IList<INodeInformation> Nodes
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// Refreshes the explorer so the list of nodes is refreshed.
		/// </summary>
		public virtual void RefreshExplorer()
		{

			// With no comparer, nodes keep the order in which they were added.
			IComparer<INodeInformation> comparer = this.NodeComparer;
			if (comparer != null)
				SortNodes(this.nodes, comparer);

			// Sorting must finish before the view rebuilds from Nodes, and TreeRefreshed fires
			// only after the rebuild returns.
			this.featureExplorerController.RefreshExplorer();
			this.OnTreeRefreshed();
		}

		#endregion

		#region RemoveNodeFromNodes

		/// <summary>
		/// Removes specified node from <see cref="Nodes"/>.
		/// </summary>
		/// <param name="node">Node to be removed.</param>
		/// <returns><c>true</c> if <paramref name="node"/> was successfully removed; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="node"/> is <c>null</c>.</exception>
		public bool RemoveNodeFromNodes([NotNull] INodeInformation node)
		{

			if (node == null)
				throw new ArgumentNullException("node");

			// Walks the tree without recursion. Each stack entry holds a parent list and the index
			// of the node whose subnodes are being visited.
			Stack<KeyValuePair<IList<INodeInformation>, int>> stack = new Stack<KeyValuePair<IList<INodeInformation>, int>>();

			IList<INodeInformation> currentNodesList = this.Nodes;
			int i = 0;

			for (;;)
			{
				if (i < currentNodesList.Count)
				{

					// Nodes are matched by reference, and only the first match is removed.
					if (currentNodesList[i] == node)
					{

						// node found, delete it
						currentNodesList.RemoveAt(i);
						return true;

					}
					else if (currentNodesList[i].HasSubnodes)
					{

						// remember current index to continue from there in later phases
						stack.Push(new KeyValuePair<IList<INodeInformation>, int>(currentNodesList, i));

						// remember current list of nodes
						currentNodesList = currentNodesList[i].GetSubnodes();

						// clear index as new nodes list will in next loop iteration start with the first item
						i = 0;

					}
					else
					{
						// Leaf nodes that do not match are passed over; a node with subnodes is
						// moved past only once the walk returns to it through the stack.
						++i;
					}

				}
				else
				{

					if (stack.Count == 0)
						break;

					// Resumes in the parent list just after the node whose subtree has been fully
					// visited.
					currentNodesList = stack.Peek().Key;
					i = stack.Pop().Value + 1;

				}
			}

			// The whole tree was searched without a match. Example: in a tree with no such node,
			// every list is visited once and the stack ends empty.
			return false;
		}
		#endregion


		#region RemoveNodeFromTree

		/// <summary>
		/// Removes specified node from tree.
		/// </summary>
		/// <param name="node">Node to be removed.</param>
		/// <returns><c>true</c> if <paramref name="node"/> was successfully removed; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="node"/> is <c>null</c>.</exception>
		public bool RemoveNodeFromTree([NotNull] INodeInformation node)
		{

			if (node == null)
				throw new ArgumentNullException("node");

			return this.featureExplorerController.RemoveNodeFromTree(node);
		}

		#endregion

		#region GetSelectedFcFidPairs

		/// <summary>
		/// Gets or sets the currently selected node. <c>null</c> is returned if there's no node selected.
		/// </summary>
		[DelegationMethod]
		[CanBeNull]
		public INodeInformation Selected
		{
			get
			{
				return this.featureExplorerController.Selected;
			}
			set
			{
				this.featureExplorerController.Selected = value;
			}
		}

		/// <summary>
		/// Gets a collection of features that are currently selected in node.
		/// </summary>
		/// <returns>A collection of features currently selected in node.</returns>
		[NotNull]
		public virtual IList<FcFidPair> GetSelectedFcFidPairs()
		{
			// A new list is returned on every call, so callers may change it freely. With no
			// selection the list is empty, never null.
			List<FcFidPair> fcFidPairs = new List<FcFidPair>();

			INodeInformation selectedNode = this.Selected;
			if (selectedNode != null)
				selectedNode.GetFcFidPairs(fcFidPairs);

			return fcFidPairs;
		}

		/// <summary>
		/// Gets an amount of features selected inside the tree.
		/// </summary>
		/// <returns>Amount of features selected inside the tree.</returns>
		/// <seealso cref="GetSelectedFcFidPairs"/>
		public virtual NodeInformation.Amount GetAmountOfSelectedFeatures()
		{

			INodeInformation selectedNode = this.Selected;
			if (selectedNode != null)
				return selectedNode.GetAmountOfFeatures();

			return NodeInformation.Amount.NoFeatures;
		}

		#endregion

		#region GetSelectedHighlightOrZoomFcFidPairs

		/// <summary>
		/// Gets a collection of features that are currently selected in node that are supposed to be used for highlighting or zooming.
		/// </summary>
		/// <returns>A collection of features currently selected in node.</returns>
		[NotNull]
		public virtual IList<FcFidPair> GetSelectedHighlightOrZoomFcFidPairs()
		{
			// Filled by the node's highlight/zoom variant. Empty when nothing is selected.
			List<FcFidPair> fcFidPairs = new List<FcFidPair>();

			INodeInformation selectedNode = this.Selected;
			if (selectedNode != null)
				selectedNode.GetFcFidPairsForHighlightOrZoom(fcFidPairs);

			return fcFidPairs;
		}

		/// <summary>
		/// Gets an amount of features selected inside the tree and might be zoom or highlight.
		/// </summary>
		/// <returns>Amount of features selected inside the tree.</returns>
		/// <seealso cref="GetSelectedFcFidPairs"/>
		/// <seealso cref="GetSelectedHighlightOrZoomFcFidPairs"/>
		public virtual NodeInformation.Amount GetAmountOfSelectedHighlightOrZoomFeatures()
		{

			INodeInformation selectedNode = this.Selected;
			if (selectedNode != null)
				return selectedNode.GetAmountOfFeaturesForHighlightOrZoom();

			return NodeInformation.Amount.NoFeatures;
		}

		#endregion

		#region controller_AfterSelect

		/// <summary>
		/// Relays the after select event from the controller.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void controller_AfterSelect([NotNull] object sender, [NotNull] EventArgs e)
		{
			this.OnAfterSelect();
		}

		#endregion

		#region CreateActions

		/// <summary>
		/// Creates a list of actions that should be available for the controller.
		/// </summary>
		/// <returns>Actions that should be available for the controller.</returns>
		/// <seealso cref="CreateDefaultActions"/>
		[NotNull]
		public virtual IList<UniversalAction> CreateActions()
		{
			return this.CreateDefaultActions();
		}

		/// <summary>
		/// Creates a default list of actions capable of performing all default tasks. If there's a need
		/// to add custom task it's usually advantageous to call this method from
		/// <see cref="CreateActions"/>, so custom actions are defined as well.
		/// </summary>
		/// <returns>Default list of actions capable of performing all default tasks.</returns>
		[NotNull]
		protected IList<UniversalAction> CreateDefaultActions()
		{

			// The order of this list is the toolbar order, separators included. The adapt handlers
			// change the initial tooltip and image as the selection changes.
			List<UniversalAction> actions = new List<UniversalAction>();

			// show generic
			actions.Add(new UniversalAction(
				"TB_ACT_OPEN_GENERIC",
				Resources.ShowForm,
				Resources.OpenTheGenericDialog,
				"Attributes",
				true,
				AdaptOpenInGenericForm,
				OpenInGenericForm));

			// add separator
			actions.Add(UniversalAction.CreateSeparator());

			// highlight action
			actions.Add(new UniversalAction(
				"TB_ACT_HIGHLIGHT",
				Resources.Highlight,
				Resources.HighlightTheSelectedFeature,
				"HighlightFeature",
				true,
				AdaptHighlight,
				Highlight));

			// unhighlight action
			actions.Add(new UniversalAction(
				"TB_ACT_UNHIGHLIGHT",
				Resources.Unhighlight,
				Resources.UnhiglightAllFeatures,
				"UnHighlightAll",
				true,
				AdaptUnhighlight,
				Unhighlight));

			// zoom to action
			actions.Add(new UniversalAction(
				"TB_ACT_ZOOM_TO",
				Resources.ZoomTo,
				Resources.ZoomToTheSelectedFeature,
				"ZoomInSelected",
				true,
				AdaptZoomTo,
				ZoomTo));

			// add separator
			actions.Add(UniversalAction.CreateSeparator());

			// delete action
			actions.Add(new UniversalAction(
				"TB_ACT_DELETE",
				Resources.Delete,
				Resources.DeleteTheSelectedFeature,
				"DeleteFeature",
				true,
				AdaptDelete,
				Delete));

			// return the actions
			return actions;
		}

		#endregion

		#endregion
	}
}
