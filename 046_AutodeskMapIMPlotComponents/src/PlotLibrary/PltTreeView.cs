using Autodesk.Map.IM.Plot.Components.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary
{
    /// <summary>
    /// TreeView used in the plot library to visualize it. Enables drag/drop functionality.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TreeView))]
    public class PltTreeView : TreeView
    {
        /// <summary>
        /// Gets or sets a value indicating whether is theme supportable.
        /// </summary>
        /// <value><c>true</c> if it is; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        public bool IsThemeSupportable { get; set; }
        /// <summary>
        /// WM_PAINT is intercepted in WndProc so custom draw notifications can be tied to an active
        /// paint pass.
        /// </summary>
        internal const int WM_PAINT = 0xf;
        /// <summary>
        /// This is the reflected WM_NOTIFY value; WndProc reads its header to pick out custom draw
        /// notifications.
        /// </summary>
        internal const int WM_NOTIFY = 0x204e;

        /// <summary>
        /// Saves the actual clicked node into variable
        /// </summary>
        private TreeNode sameClickNode;

        /// <summary>
        /// Saves the node that is dragged around
        /// </summary>
        private TreeNode draggedNode;

        /// <summary>
        /// Is dropping flag.
        /// </summary>
        private bool bIsDropping;

        /// <summary>
        /// Defines which objects are asconsumers of nodes of type names collected in a collection
        /// </summary>
        private IDictionary<Type, ICollection<Type>> dragAsChildren = new Dictionary<Type, ICollection<Type>>();

        /// <summary>
        /// Gets or sets the dictionary of definitions to which objects units of a collection of 
        /// object types can be added as children using drag and drop.
        /// </summary>
        /// <value>The drag as children.</value>
        [Browsable(false)]
        [ReadOnly(true)]
        public IDictionary<Type, ICollection<Type>> DragAsChildren
        {
            get { return dragAsChildren; }
            set { dragAsChildren = value; }
        }

        /// <summary>
        /// Defines the time frist treenode expanding because of drag&drop in milliseconds.
        /// </summary>
        private int dragTreeViewExpandDelay = 500;

        /// <summary>
        /// Gets or sets the drag tree view expand delay.
        /// </summary>
        /// <value>The drag tree view expand delay.</value>
        public int DragTreeViewExpandDelay
        {
            get { return dragTreeViewExpandDelay; }
            set
            {
                dragTreeViewExpandDelay = value;
                if (value > 0)
                {
                    treeNodeExpandTimer.Interval = value;
                }
            }
        }

        /// <summary>
        /// Defines dragging destination color.
        /// </summary>
        private Color dragColor = SystemColors.GradientInactiveCaption;

        /// <summary>
        /// Gets or sets the color of the drag.
        /// </summary>
        /// <value>The color of the drag.</value>
        public Color DragColor
        {
            get { return dragColor; }
            set { dragColor = value; }
        }

        /// <summary>
        /// Sets the drawing flag ture if the drawing rectangle is needed.
        /// </summary>
       private bool bIsDrawDragRect = false;

        /// <summary>
        /// Is expanding drag flag allowed.
        /// </summary>
        private bool dragAllowed = true;

        /// <summary>
        /// Is multiselect flag.
        /// </summary>
        private bool multiSelect = true;

        /// <summary>
        /// Saves the selected nodes.
        /// </summary>
        protected ICollection<TreeNode> m_selectedNodes;

        /// <summary>
        /// Saves the last selected node when in multiselect state
        /// </summary>
        private TreeNode m_lastNode;

        /// <summary>
        /// Saves the first selection when in multiselect state.
        /// </summary>
        private TreeNode m_firstNode;

        /// <summary>
        /// Timer for expanding the nodes while draging
        /// </summary>
        private Timer treeNodeExpandTimer;

        /// <summary>
        /// Occurs after the tree order has been changed by drag and drop.
        /// </summary>
        public event TreeOrderChangeHandler TreeOrderAfterChanged;

        /// <summary>
        /// Occurs before the tree order is changed by drag and drop.
        /// </summary>
        public event TreeOrderChangeHandler TreeOrderBeforeChanged;

        /// <summary>
        /// Occurs when the selected nodes have changed.
        /// </summary>
        public event EventHandler<PltSelectionChangedEventArgs<ICollection<TreeNode>>> SelectionChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Plot.Components.PlotLibrary.PltTreeView"/> class.
        /// </summary>
        public PltTreeView()
        {
            m_selectedNodes = new List<TreeNode>();

            treeNodeExpandTimer = new Timer();
            treeNodeExpandTimer.Interval = dragTreeViewExpandDelay;
            treeNodeExpandTimer.Enabled = false;
            treeNodeExpandTimer.Tick += new System.EventHandler(this.TreeNodeExpand_Tick);

            // Owner-drawing the text lets OnDrawNode paint several highlighted nodes, since the
            // native control marks only one node as selected.
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            // Double buffering with all painting in WM_PAINT keeps the frequent Refresh calls
            // during a drag from flickering.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        private bool isInWmPaintMsg;
        /// <summary>
        /// Lets custom draw notifications pass only while a paint message is being processed.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PAINT:
                    {
                        // The flag is set only for the duration of the base paint call, so custom
                        // draw notifications arriving outside it are dropped further down.
                        isInWmPaintMsg = true;
                        base.WndProc(ref m);
                        isInWmPaintMsg = false;
                        break;
                    }
                case WM_NOTIFY:
                    //if it isn't a custom draw notification, process normally
                    var targetHDR = (IM.Forms.UserControls.AcMapThemedControls.NMHDR)m.GetLParam(typeof(IM.Forms.UserControls.AcMapThemedControls.NMHDR));
                    // A code of -12 marks a custom draw notification; every other notification is
                    // passed on unchanged.
                    if (targetHDR.code != -12)
                        base.WndProc(ref m);
                    else//if it is a custom draw notification, process it only while painting.
                        if (this.isInWmPaintMsg)
                            base.WndProc(ref m);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }


        }

        /// <summary>
        /// Call this after the host theme changes; it updates the line and drag colours but does
        /// not repaint.
        /// </summary>
        public void RefreshForTheme() {
            this.LineColor = AcMapThemeUtilMgd.AcMapCurrentTheme.TreeControlLineColor;
            this.DragColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SquareButtonToggledBackgroundColor;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the selected nodes.
        /// </summary>
        /// <value>The selected nodes.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICollection<TreeNode> SelectedNodes
        {
            get 
            {
                return m_selectedNodes; 
            }
            set
            {
                // The highlight is cleared on the old collection before it is replaced, otherwise
                // its tags would stay marked.
                UnhighlightSelectedNodes();
                // The old collection is emptied too, so a caller still holding that instance sees
                // it cleared.
                m_selectedNodes.Clear();
                // A null assignment becomes an empty list, so m_selectedNodes is never null.
                m_selectedNodes = value != null ? value : new List<TreeNode>();
                HighlightSelectedNodes();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        /// <value>The root node.</value>
        public TreeNode RootNode
        {
            get 
            {
                // A tree with zero roots or with more than one root has no single root, so null is
                // returned.
                return Nodes.Count != 1 ? null : Nodes[0]; 
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [multi select].
        /// </summary>
        /// <value><c>true</c> if [multi select]; otherwise, <c>false</c>.</value>
        public bool MultiSelect
        {
            get 
            {
                return multiSelect; 
            }
            set 
            {
                multiSelect = value; 
            }
        }

        #endregion // Public properties

        #region Protected methods

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.DrawNode"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.DrawTreeNodeEventArgs"/> that contains event data.</param>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);
            PltTreeNodeTag tag = e.Node.Tag as PltTreeNodeTag;
            // Nodes that are scrolled out of view or collapsed can arrive with empty bounds; they
            // are skipped.
            if (e.Bounds.Width > 0 && e.Bounds.Height > 0)
            {
                Color fore;
                Color back = Color.Empty;
                Color highLightBackColor = e.Node.TreeView.Focused ? AcMapThemeUtilMgd.AcMapCurrentTheme.TreeControlSelectActiveBackgroundColor :
                    AcMapThemeUtilMgd.AcMapCurrentTheme.TreeControlSelectInactiveBackgroundColor;
                Rectangle rect = Rectangle.Empty;

                if (tag != null)
                {
                    // A tagged node's highlight state comes from its tag, and a selection
                    // highlight takes priority over a drop-target mark.
                    if (tag.IsHighlighted)
                    {
                        back = IsThemeSupportable ? highLightBackColor : SystemColors.Highlight;
                        rect = e.Node.Bounds;
                    }
                    else if (tag.DragHighlightRectangle != Rectangle.Empty)
                    {
                        // This flag is read after the fill to add a themed border and is reset
                        // there, so it affects only this node.
                        bIsDrawDragRect = true;
                        back = dragColor;
                        rect = tag.DragHighlightRectangle;
                    }

                }
                else
                {
                    // Untagged nodes have no highlight state of their own, so selection membership
                    // decides.
                    if (m_selectedNodes.Contains(e.Node))
                    {
                        back = IsThemeSupportable ? highLightBackColor : SystemColors.Highlight;
                        rect = e.Node.Bounds;
                    }
                }

                if (Color.Empty != back)
                {
                    using (Brush brush = new SolidBrush(back))
                        e.Graphics.FillRectangle(brush, rect);

                    if (IsThemeSupportable && bIsDrawDragRect)
                    {
                        using (Pen pen = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.SquareButtonToggledBorderColor))
                        {
                            Rectangle tRect = rect;
                            // The rectangle is shrunk by 1 so the border's right and bottom edges
                            // stay inside the filled area.
                            tRect.Inflate(-1, -1);
                            e.Graphics.DrawRectangle(pen, tRect);
                        }

                        bIsDrawDragRect = false;
                    }

                }

                    if (IsThemeSupportable)
                    {
                        fore = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
                    }
                    else
                    {
                        if (tag != null)
                            fore = (tag.IsHighlighted || e.Node.IsSelected) ? SystemColors.HighlightText : ForeColor;
                        else
                            fore = m_selectedNodes.Contains(e.Node) ? SystemColors.HighlightText : ForeColor;
                    }
                    // The text is drawn over the fill in every case, because OwnerDrawText leaves
                    // the text to this method.
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, e.Bounds, fore, TextFormatFlags.Default);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.DragDrop"/> event.
        /// </summary>
        /// <param name="drgevent">A <see cref="T:System.Windows.Forms.DragEventArgs"/> that contains the event data.</param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            PltTreeViewDragEventArgs args = drgevent.Data.GetData(typeof (PltTreeViewDragEventArgs)) as PltTreeViewDragEventArgs;
            if (args == null)
            {
                return;
            }

            // A drop onto the node that is already marked as the drop target while also selected
            // is ignored.
            if (!m_selectedNodes.Contains(draggedNode))
            {
                try
                {
                    TreeNode destinationNode = GetNodeAt(PointToClient(new Point(drgevent.X, drgevent.Y)));

                    // A drop on empty space or onto the dragged selection itself does nothing.
                    if (null == destinationNode || m_selectedNodes.Contains(destinationNode))
                    {
                        return;
                    }

                    PltTreeNodeTag dt = destinationNode.Tag as PltTreeNodeTag;
                    if (null != dt)
                    {
                        // The position recorded during the last DragOver on this node is passed on
                        // to listeners.
                        args.Position = dt.DragPos;
                    }

                    // Ctrl alone means Copy, Shift alone means CopyLink, and anything else,
                    // including both keys together, means Move.
                    args.Action = ModifierKeys == Keys.Control ? PltTreeViewDragEventArgs.PltTreeViewDragAction.Copy : (ModifierKeys == Keys.Shift ? PltTreeViewDragEventArgs.PltTreeViewDragAction.CopyLink : PltTreeViewDragEventArgs.PltTreeViewDragAction.Move);

                    // Only a move needs confirmation; answering No ends the drop before any
                    // listener is told.
                    if (PltTreeViewDragEventArgs.PltTreeViewDragAction.Move == args.Action &&
                        DialogResult.No ==
                        MessageBox.Show(Resources.command_DragDrop_Confirm, Resources.command_DragDrop_Caption,
                                        MessageBoxButtons.YesNo))
                    {
                        return;
                    }

                    args.Destination = new PltTreeNode(destinationNode);

                    // A listener may set Cancel to stop the drop, and the tree is then left
                    // unchanged.
                    if (null != TreeOrderBeforeChanged)
                    {
                        TreeOrderBeforeChanged(this, args);
                        if (args.Cancel)
                        {
                            return;
                        }
                    }

                    // This flag keeps OnBeforeSelect and OnAfterSelect from rebuilding the
                    // multi-selection while nodes are removed and reinserted.
                    bIsDropping = true;
                    TreeNode selectedNode = SelectedNode;

                    // Nodes are inserted into the destination's parent collection using the
                    // destination's index. For Child, the node is appended to the destination.
                    foreach (PltTreeNode treeNode in args.SelectedTreeNodes)
                    {
                        TreeNode parentNode = treeNode.TreeNode.Parent;
                        TreeNode insertNode = args.Action == PltTreeViewDragEventArgs.PltTreeViewDragAction.Move ? treeNode.TreeNode : (TreeNode)treeNode.TreeNode.Clone();
                        TreeNodeCollection siblingNodes = null != destinationNode.Parent ? destinationNode.Parent.Nodes : Nodes;

                        if (null != parentNode)
                        {
                            // For Copy or CopyLink the node is not removed first; a clone of it is
                            // inserted instead.
                            if (args.Action == PltTreeViewDragEventArgs.PltTreeViewDragAction.Move)
                            {
                                parentNode.Nodes.Remove(treeNode.TreeNode);
                            }

                            if (null != dt)
                            {
                                switch (dt.DragPos)
                                {
                                    case PltTreeNodeTag.DragPosition.Next:
                                        // destinationNode.Index is read again for each node, so it
                                        // reflects any earlier removals from the same parent.
                                        siblingNodes.Insert(destinationNode.Index + 1, insertNode);
                                        break;

                                    case PltTreeNodeTag.DragPosition.Previous:
                                        siblingNodes.Insert(destinationNode.Index, insertNode);
                                        break;
                                    case PltTreeNodeTag.DragPosition.Child:
                                        destinationNode.Nodes.Add(insertNode);
                                        break;
                                }
                            }
                            else
                            {
                                parentNode.Nodes.Add(insertNode);
                            }
                        }
                    }

                    // The node that was focused before the drop is selected again, because removal
                    // and insertion can change it.
                    SelectedNode = selectedNode;

                    if (null != TreeOrderAfterChanged)
                    {
                        TreeOrderAfterChanged(this, args);
                    }
                }
                finally
                {
                    // This runs on every exit path, including cancel and the confirmation refusal,
                    // so the highlight and the dropping flag are always reset.
                    RestoreDrag();
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.DragOver"/> event.
        /// </summary>
        /// <param name="drgevent">A <see cref="T:System.Windows.Forms.DragEventArgs"/> that contains the event data.</param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            bool redraw = false;
            // The effect starts as None, so each early return below refuses the drop.
            drgevent.Effect = DragDropEffects.None;
            PltTreeViewDragEventArgs args = drgevent.Data.GetData(typeof (PltTreeViewDragEventArgs)) as PltTreeViewDragEventArgs;
            if (args == null)
            {
                return;
            }

            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
            TreeNode destinationNode = GetNodeAt(p);

            if (null == destinationNode)
            {
                // dragging over the "free" area of the TreeView.
                return;
            }

            // Hovering over one of the dragged nodes is refused, so a node can never be dropped
            // onto itself.
            foreach (PltTreeNode treeNode in args.SelectedTreeNodes)
            {
                if (treeNode.TreeNode == destinationNode)
                {
                    return;
                }
            }

            // When the pointer moves to another node, the mark on the previous target is cleared.
            if (null != draggedNode && draggedNode != destinationNode)
            {
                PltTreeNodeTag tag = draggedNode.Tag as PltTreeNodeTag;
                if (null != tag)
                {
                    tag.DragHighlightRectangle = Rectangle.Empty;
                    redraw = true;
                }
            }

            // When first time inside then store node.. 
            PltTreeNodeTag destinationTag = destinationNode.Tag as PltTreeNodeTag;
            if (null != destinationTag)
            {
                draggedNode = destinationNode;
                Rectangle bounds = destinationNode.Bounds;
                Rectangle markRect = Rectangle.Empty;
                int counter = bounds.Height;
                // The row is split into thirds. For example, with a height of 18 and diff 5,
                // onethird is 6 and twothird is 12, so 5 falls into the top third and gives
                // Previous.
                int diff = p.Y - bounds.Y;
                int onethird = counter/3;
                int twothird = counter - onethird;

                // check modifier Manipulate to get the right sign for effect
                drgevent.Effect = (ModifierKeys == Keys.Control) ? DragDropEffects.Copy : DragDropEffects.Move;

                if (diff < onethird)
                {
                    // can drag over root only at object itself
                    if (null == destinationNode.Parent)
                    {
                        drgevent.Effect = DragDropEffects.None;
                    }


                    // mark above
                    else if (NodePermittsDragBeforOrAfter(destinationTag, args.SelectedTreeNodes))
                    {
                        markRect = new Rectangle(bounds.Location, new Size(bounds.Width, onethird));
                        destinationTag.DragPos = PltTreeNodeTag.DragPosition.Previous;
                    }
                    else
                    {
                        drgevent.Effect = DragDropEffects.None;
                    }
                }


                else if (diff > twothird)
                {
                    // mark below
                    if (NodePermittsDragBeforOrAfter(destinationTag, args.SelectedTreeNodes))
                    {
                        markRect = new Rectangle(bounds.X, bounds.Y + twothird, bounds.Width, counter - twothird);
                        destinationTag.DragPos = PltTreeNodeTag.DragPosition.Next;
                    }
                    else
                    {
                        drgevent.Effect = DragDropEffects.None;
                    }
                }


                else
                {
                    // Expand Node when dragging/hover over non expanded node
                    if (!draggedNode.IsExpanded && !treeNodeExpandTimer.Enabled)
                    {
                        treeNodeExpandTimer.Enabled = false;
                        treeNodeExpandTimer.Stop();
                        treeNodeExpandTimer.Enabled = true;
                        treeNodeExpandTimer.Start();
                    }


                    // mark inside
                    if (NodePermittsChildren(destinationTag.NodeItem, args.SelectedTreeNodes))
                    {
                        markRect = bounds;
                        destinationTag.DragPos = PltTreeNodeTag.DragPosition.Child;
                    }
                    else
                    {
                        drgevent.Effect = DragDropEffects.None;
                    }
                }

                // A repaint happens only when the mark changes, because DragOver fires
                // continuously.
                if (destinationTag.DragHighlightRectangle != markRect)
                {
                    destinationTag.DragHighlightRectangle = markRect;
                    redraw = true;
                }
            }

            if (redraw)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.DragLeave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            RestoreDrag();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragAllowed = true;


            TreeNode destinationNode = GetNodeAt(e.X, e.Y);
            if (destinationNode != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Ctrl-clicking a selected node when more than one is selected removes it, and
                    // the focus moves to another remaining member.
                    if ((ModifierKeys == Keys.Control) && (m_selectedNodes.Count > 1) && m_selectedNodes.Contains(destinationNode))
                    {
                        UnhighlightSelectedNodes();
                        m_selectedNodes.Remove(destinationNode);
                        IEnumerator<TreeNode> nodeEnum = m_selectedNodes.GetEnumerator();
                        if (nodeEnum.MoveNext())
                        {
                            // sameClickNode makes the next OnBeforeSelect cancel any selection of
                            // a different node, such as the one the native click then tries to
                            // select.
                            sameClickNode = nodeEnum.Current;
                        }
                        m_selectedNodes.Remove(sameClickNode);
                        SelectedNode = sameClickNode;
                    }
                    else
                    {
                        SelectedNode = destinationNode;
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right-click inside the current selection keeps it, so a context menu can
                    // act on all of the selected nodes.
                    if (!m_selectedNodes.Contains(destinationNode))
                    { 
                        //Simulate left mouse down to highlight the selected node. 
                        UnhighlightSelectedNodes();
                        m_selectedNodes.Clear();
                        SelectedNode = destinationNode;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);


            if (e.Button == MouseButtons.Left && dragAllowed)
            {
                TreeNode destinationNode = GetNodeAt(e.X, e.Y);

                // A drag starts only when the pointer is not over a selected node; GetNodeAt can
                // also return null here.
                if (!SelectedNodes.Contains(destinationNode))
                {
                    PltTreeViewDragEventArgs args = new PltTreeViewDragEventArgs();
                    ICollection<PltTreeNode> nodes = new List<PltTreeNode>(m_selectedNodes.Count);

                    foreach (TreeNode node in m_selectedNodes)
                    {
                        nodes.Add(new PltTreeNode(node));
                    }

                    args.SelectedTreeNodes = nodes;
                    DoDragDrop(args, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.QueryContinueDrag"/> event.
        /// </summary>
        /// <param name="qcdevent">A <see cref="T:System.Windows.Forms.QueryContinueDragEventArgs"/> that contains the event data.</param>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag(qcdevent);
            if (qcdevent.Action == DragAction.Drop || qcdevent.Action == DragAction.Cancel)
            {
                // After a drop or cancel, OnMouseMove stays blocked until the next mouse down, so
                // a held button does not start a second drag.
                dragAllowed = false;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.BeforeSelect"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.TreeViewCancelEventArgs"/> that contains the event data.</param>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (!bIsDropping)
            {
                if (sameClickNode!=null&&sameClickNode!=e.Node)
                {
                    sameClickNode = null;
                    e.Cancel = true;
                }
                // A Ctrl-select of a node that is already selected is turned into a deselect, and
                // the native selection is cancelled.
                if ((ModifierKeys == Keys.Control) && m_selectedNodes.Contains(e.Node))
                {
                    e.Cancel = true;
                    UnhighlightSelectedNodes();
                    m_selectedNodes.Remove(e.Node);
                    HighlightSelectedNodes();
                    return;
                }
                m_lastNode = e.Node;

                // if not multiselect with shift (selects all between)
                if (ModifierKeys != Keys.Shift)
                {
                    m_firstNode = e.Node;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.TreeView.AfterSelect"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.TreeViewEventArgs"/> that contains the event data.</param>
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (!bIsDropping)
            {
                if (multiSelect)
                {
                    if (ModifierKeys == Keys.Control)
                    {
                        bool alreadyContained = false;
                        foreach (TreeNode node in m_selectedNodes)
                        {
                            // Nodes are matched by tag equality, so two nodes whose tags are equal
                            // count as the same item.
                            if (node.Tag != null && node.Tag.Equals(e.Node.Tag))
                            {
                                alreadyContained = true;
                            }
                        }
                        if (!alreadyContained)
                        {
                            m_selectedNodes.Add(e.Node);
                        }
                        else
                        {
                            if (m_selectedNodes.Count > 1)
                            {
                                UnhighlightSelectedNodes();
                                m_selectedNodes.Remove(e.Node);
                            }
                        }
                    }
                    else if (ModifierKeys == Keys.Shift)
                    {
                        UnhighlightSelectedNodes();
                        m_selectedNodes.Clear();

                        TreeNode toplevel = m_firstNode;
                        TreeNode bottomlevel = e.Node;
                        // The two ends are swapped so that toplevel is whichever one comes first
                        // in depth-first order.
                        if (toplevel != First(bottomlevel, toplevel))
                        {
                            TreeNode tmp = bottomlevel;
                            bottomlevel = toplevel;
                            toplevel = tmp;
                        }

                        if (!SelectNodes(toplevel, bottomlevel))
                        {
                            // If the range is not reached below toplevel, the walk continues
                            // through its following siblings and their expanded descendants.
                            TreeNode toplevelnext = toplevel.NextNode;
                            while (toplevelnext != null)
                            {
                                if (!SelectNodes(toplevelnext, bottomlevel))
                                {
                                    toplevelnext = toplevelnext.NextNode;
                                }
                                else
                                {
                                    toplevelnext = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_selectedNodes.Count > 0)
                        {
                            UnhighlightSelectedNodes();
                            m_selectedNodes.Clear();
                        }
                        m_selectedNodes.Add(e.Node);
                    }
                }
                else
                {
                    UnhighlightSelectedNodes();
                    m_selectedNodes.Clear();
                    m_selectedNodes.Add(e.Node);
                }
                HighlightSelectedNodes();
                if (SelectionChanged != null)
                {
                    // Listeners receive the live collection, not a copy.
                    SelectionChanged(this, new PltSelectionChangedEventArgs<ICollection<TreeNode>>(m_selectedNodes));
                }
            }
        }


        #endregion // Protected methods

        #region Private methods

        /// <summary>
        /// Marks the selected nodes of the PltTreeView as highlighted
        /// </summary>
        protected void HighlightSelectedNodes()
        {
            foreach (TreeNode node in m_selectedNodes)
            {
                PltTreeNodeTag tag = node.Tag as PltTreeNodeTag;
                if (tag != null)
                {
                    tag.IsHighlighted = true;
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Removes the highlight from the selected nodes of the PltTreeView
        /// </summary>
        protected void UnhighlightSelectedNodes()
        {
            foreach (TreeNode node in m_selectedNodes)
            {
                PltTreeNodeTag tag = node.Tag as PltTreeNodeTag;
                if (tag != null)
                {
                    tag.IsHighlighted = false;
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Recursive function for selecting nodes from top down
        /// </summary>
        /// <param name="uppernode"></param>
        /// <param name="bottomnode"></param>
        /// <returns>true if done.</returns>
        private Boolean SelectNodes(TreeNode uppernode, TreeNode bottomnode)
        {
            // uppernode null, when not in the same hierachie
            if (uppernode != null && bottomnode != null)
            {
                if (!m_selectedNodes.Contains(uppernode))
                {
                    m_selectedNodes.Add(uppernode);
                }

                if (uppernode == bottomnode)
                {
                    return true;
                }

                // Collapsed nodes are not descended into, so a range only runs through visible
                // nodes and returns false at a collapsed node.
                if (uppernode.IsExpanded)
                {
                    foreach (TreeNode node in uppernode.Nodes)
                    {
                        // Children are added without a Contains check, so the collection can end
                        // up holding duplicates.
                        m_selectedNodes.Add(node);
                        if (node == bottomnode)
                        {
                            return true;
                        }
                        else
                        {
                            // subnodes
                            if (SelectNodes(node, bottomnode))
                            {
                                return true;
                            }
                        }

                    }
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Search which from firstnode and secondnode appears first in the tree
        /// </summary>
        /// <param name="firstNode"></param>
        /// <param name="secondNode"></param>
        /// <returns>treenode which appears first</returns>
        private TreeNode First(TreeNode firstNode, TreeNode secondNode)
        {
            TreeNode retval = null;

            // search in the hierachie
            foreach (TreeNode node in Nodes)
            {
                // stop when found
                retval = First(node, firstNode, secondNode);
                if (retval != null)
                    return retval;
            }
            return retval;
        }


        /// <summary>
        /// Recursive helper of @see First(TreeNode, TreeNode) that finds the right node
        /// </summary>
        /// <param name="currentNode"></param>
        /// <param name="firstNode"></param>
        /// <param name="secondNode"></param>
        /// <returns></returns>
        private TreeNode First(TreeNode currentNode, TreeNode firstNode, TreeNode secondNode)
        {
            TreeNode retval = null;
            if (currentNode != null)
            {
                if (currentNode == firstNode)
                {
                    return firstNode;
                }
                else if (currentNode == secondNode)
                {
                    return secondNode;
                }

                // search subnodes from current node
                foreach (TreeNode node in currentNode.Nodes)
                {
                    retval = First(node, firstNode, secondNode);
                    if (retval != null)
                        return retval;
                }
            }
            return retval;
        }

        /// <summary>
        /// Expands node after delay time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeNodeExpand_Tick(object sender, EventArgs e)
        {
            if (null != draggedNode)
            {
                draggedNode.Expand();
            }

            // The timer fires only once per hover; OnDragOver starts it again when needed.
            treeNodeExpandTimer.Stop();
            treeNodeExpandTimer.Enabled = false;
        }

        /// <summary>
        /// Returns true if object dragDestination may be parent object to any object in collection
        /// selected nodes.
        /// </summary>
        /// <param name="dragDestination"></param>
        /// <param name="selectedNodes"></param>
        /// <returns></returns>
        private bool NodePermittsChildren(object dragDestination, ICollection<PltTreeNode> selectedNodes)
        {
            foreach (KeyValuePair<Type, ICollection<Type>> pair in dragAsChildren)
            {
                // Only the first dictionary key that matches the destination's type is used, so
                // the order of the entries matters when types overlap.
                if (pair.Key.IsAssignableFrom(dragDestination.GetType()))
                {
                    bool retval = false;
                    foreach (Type childType in pair.Value)
                    {
                        foreach (PltTreeNode item in selectedNodes)
                        {
                            // One matching dragged item is enough to allow a drop as a child; not
                            // every item has to match.
                            if (childType.IsAssignableFrom(item.PlotLibraryItem.GetType()))
                            {
                                retval = true;
                            }
                        }
                    }

                    return retval;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if all objects in collection selected nodes may be placed
        /// before or after the destination node.
        /// </summary>
        /// <param name="destinationNode"></param>
        /// <param name="selectedNodes"></param>
        /// <returns></returns>
        private bool NodePermittsDragBeforOrAfter(PltTreeNodeTag destinationNode, ICollection<PltTreeNode> selectedNodes)
        {
            bool retval = true;

            // Every dragged item must have exactly the destination's runtime type, and a template
            // group that is not a subgroup never accepts siblings.
            foreach (PltTreeNode item in selectedNodes)
            {
                retval &= item.PlotLibraryItem.GetType().Equals(destinationNode.NodeItem.GetType())
                              && !(destinationNode.NodeItem is Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup &&
                                   !(destinationNode.NodeItem is Autodesk.Map.IM.Plot.Data.IPlotTemplateSubGroup));
            }

            return retval;
        }

        /// <summary>
        /// Undos all visible drag&drop effects in the tree view.
        /// </summary>
        private void RestoreDrag()
        {
            if (null != draggedNode)
            {
                PltTreeNodeTag tag = draggedNode.Tag as PltTreeNodeTag;
                if (null != tag)
                {
                    tag.DragHighlightRectangle = Rectangle.Empty;
                }
                Invalidate();
            }

            // This is cleared even when the node had no tag, so the next drag starts fresh.
            draggedNode = null;
            bIsDropping = false;
        }
        #endregion // Private methods
    }
}
