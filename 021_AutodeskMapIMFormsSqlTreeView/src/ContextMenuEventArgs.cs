namespace Autodesk.Map.IM.Forms.SqlTreeView
{
    using System.Windows.Forms;

    /// <summary>
    /// Provides data for contextmenu events.
    /// </summary>
    public class ContextMenuEventArgs : System.EventArgs
    {
        private readonly ContextMenuStrip contextMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuEventArgs"/> class.
        /// </summary>
        /// <param name="contextMenuStrip">The <see cref="ContextMenuStrip"/> we want to use in an event.</param>
        public ContextMenuEventArgs(ContextMenuStrip contextMenuStrip)
        {
            contextMenu = contextMenuStrip;
        }

        /// <summary>
        /// Gets the <see cref="ContextMenuStrip"/> used in an event.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return contextMenu;
            }
        }
    }
}
