namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	using System;

	/// <summary>
	/// Provides data for actions that are executed after the selection of an action.
	/// </summary>
	public class SelectionEventArgs : EventArgs {
		#region fields
		private readonly object _treeNode;
		private readonly AbstractFeatureExplorerController _controller;
		#endregion
		#region con-/destructors
		/// <summary>
		/// Creates a new selection event argument object for storing the action properties.
		/// </summary>
		/// <param name="treeNode">Currently selected treenode object</param>
		/// <param name="controller">FE controller</param>
		public SelectionEventArgs(object treeNode, AbstractFeatureExplorerController controller) {
			// Both the node and the controller are required. This means an adapt or execute call
			// always receives a node, even though the handlers that receive it still check for
			// null.
			if (treeNode == null) {
				throw new ArgumentNullException("treeNode");
			}
			if (controller == null) {
				throw new ArgumentNullException("controller");
			}
			_treeNode = treeNode;
			_controller = controller;
		}
		#endregion
		#region properties

		/// <summary>
		/// Gets TreeView node of the action.
		/// </summary>
		public virtual object TreeNode {
			get {
				return _treeNode;
			}
		}

		/// <summary>
		/// Returns the corresponding controller
		/// </summary>
		public AbstractFeatureExplorerController Controller {
			get { return _controller; }
		}
		#endregion
	}
}
