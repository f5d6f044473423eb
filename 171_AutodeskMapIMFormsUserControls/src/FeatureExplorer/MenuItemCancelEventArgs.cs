using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	/// <summary>
	/// Provides data for MenuItemOpening events.
	/// </summary>
	public class MenuItemCancelEventArgs : CancelEventArgs {
		/// <summary>
		/// Holds a TreeNode, but is exposed as object. A null selection is accepted.
		/// </summary>
		object _selection;

		/// <summary>
		/// Creates a new CancelEventArgs for opening menu items.
		/// </summary>
		/// <param name="selection">Selected FE item</param>
		public MenuItemCancelEventArgs(System.Windows.Forms.TreeNode selection) {
			// System.Windows.Forms.TreeNode and TreeNode name the same type here, so these two
			// constructors have the same signature.
			_selection = selection;
		}

		/// <summary>
		/// Creates a new CancelEventArgs for opening menu items.
		/// </summary>
		/// <param name="selection">Selected FE item</param>
		public MenuItemCancelEventArgs(TreeNode selection) {
			_selection = selection;
		}

		/// <summary>
		/// Selected FE item
		/// </summary>
		public object Selection {
			get { return _selection; }
		}
	}
}
