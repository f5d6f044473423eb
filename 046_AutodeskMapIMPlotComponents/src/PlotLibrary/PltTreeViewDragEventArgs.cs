using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary
{
    /// <summary>
    /// Provides data for th Drag and Drop functionality of the plot library @see 
    /// PltTreeView
    /// </summary>
    public class PltTreeViewDragEventArgs : EventArgs
    {
        /// <summary>
        /// Drag action constants for copy link, copy or move
        /// </summary>
        public enum PltTreeViewDragAction
        { Copy, CopyLink, Move }

        /// <summary>
        /// Util variable to store the data
        /// </summary>
        private ICollection<PltTreeNode> selectedTreeNodes;

        /// <summary>
        /// Util variable to store the data
        /// </summary>
        private PltTreeViewDragAction action;

        /// <summary>
        /// Util variable to store the data
        /// </summary>
        private PltTreeNode destination;

        /// <summary>
        /// Util variable to store the data
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Util variable to store the data
        /// </summary>
        private PltTreeNodeTag.DragPosition position;

        /// <summary>
        /// Gets or sets a value determines whether the event raiser is need do cancel
        /// drag and drop action.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// Gets or sets top level destination node where dragging drops.
        /// </summary>
        /// <value>The destination.</value>
        public PltTreeNode Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        /// <summary>
        /// Gets or sets specific action while move drag tree view nodes
        /// </summary>
        /// <value>The action.</value>
        public PltTreeViewDragAction Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// Gets or sets multiple tree view nodes to be drag&dropped.
        /// </summary>
        /// <value>The selected tree nodes.</value>
        public  ICollection<PltTreeNode>  SelectedTreeNodes
        {
            get { return selectedTreeNodes; }
            set { selectedTreeNodes = value; }
        }

        /// <summary>
        /// Gets or sets the position of the dropping action origins from top level node.
        /// </summary>
        /// <value>The position.</value>
        public PltTreeNodeTag.DragPosition Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltTreeViewDragEventArgs"/> class.
        /// </summary>
        public PltTreeViewDragEventArgs()
        {
        }
    }
}
