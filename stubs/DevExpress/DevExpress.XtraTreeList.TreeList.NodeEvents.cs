// Stands in for the DevExpress WinForms suite: the node button and indicator events of
// DevExpress.XtraTreeList.TreeList on the WinForms tree view (members part 010's preferences tree list calls).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;
        public event CustomDrawNodeIndicatorEventHandler CustomDrawNodeIndicator;

        /// <summary>The indent of one node level.</summary>
        public int TreeLevelWidth { get { return Indent; } }

        /// <summary>
        /// Raised as a node is painted: CustomDrawNodeButton over the expand button of a node with children (when buttons
        /// show), CustomDrawNodeIndicator over the indicator, the strip one level wide at the row's left (when it shows).
        /// </summary>
        private void RaiseCustomDrawNodeParts(DrawTreeNodeEventArgs e)
        {
            var node = e.Node as TreeListNode;
            if (node == null || e.Bounds.IsEmpty)
            {
                return;
            }
            int top = node.Bounds.Top;
            CustomDrawNodeButtonEventHandler button = CustomDrawNodeButton;
            if (button != null && ShowPlusMinus && node.Nodes.Count > 0)
            {
                int size = Math.Min(Indent, ItemHeight);
                int left = node.Bounds.Left - Indent + (Indent - size) / 2;
                button(this, new CustomDrawNodeButtonEventArgs(e.Graphics, new Rectangle(left, top + (ItemHeight - size) / 2, size, size), node));
            }
            CustomDrawNodeIndicatorEventHandler indicator = CustomDrawNodeIndicator;
            if (indicator != null && OptionsView.ShowIndicator)
            {
                indicator(this, new CustomDrawNodeIndicatorEventArgs(e.Graphics, new Rectangle(0, top, Indent, ItemHeight), node));
            }
        }
    }

    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);

    public delegate void CustomDrawNodeIndicatorEventHandler(object sender, CustomDrawNodeIndicatorEventArgs e);

    /// <summary>A node's expand button about to be painted; a handler that paints it sets Handled.</summary>
    public class CustomDrawNodeButtonEventArgs : EventArgs
    {
        public CustomDrawNodeButtonEventArgs(Graphics graphics, Rectangle bounds, TreeListNode node)
        {
            Graphics = graphics;
            Bounds = bounds;
            Node = node;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TreeListNode Node { get; private set; }
        public bool Expanded { get { return Node.IsExpanded; } }
        public bool Handled { get; set; }
    }

    /// <summary>A node's indicator cell (left of the row) about to be painted; a handler that paints it sets Handled.</summary>
    public class CustomDrawNodeIndicatorEventArgs : EventArgs
    {
        public CustomDrawNodeIndicatorEventArgs(Graphics graphics, Rectangle bounds, TreeListNode node)
        {
            Graphics = graphics;
            Bounds = bounds;
            Node = node;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TreeListNode Node { get; private set; }
        public bool Handled { get; set; }
    }
}
