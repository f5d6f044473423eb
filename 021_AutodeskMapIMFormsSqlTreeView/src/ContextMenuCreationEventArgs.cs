namespace Autodesk.Map.IM.Forms.SqlTreeView
{
    using System;

    /// <summary>
    /// Provides data for a <see cref="SqlTreeViewWeb.ContextMenuCreation"/> event.
    /// </summary>
    public class ContextMenuCreationEventArgs : EventArgs
    {
        private readonly TreeNode _node;
        private readonly Menu _contextMenu;

        internal ContextMenuCreationEventArgs(TreeNode node, Menu contextMenu)
        {
            _node = node;
            _contextMenu = contextMenu;
        }

        /// <summary>
        /// Gets the <see cref="TreeNode"/> whose context menu is about to be shown.
        /// </summary>
        public TreeNode Node
        {
            get
            {
                return _node;
            }
        }

        /// <summary>
        /// Gets the context menu that will be shown.
        /// </summary>
        public Menu ContextMenu
        {
            get
            {
                return _contextMenu;
            }
        }
    }
}
