/*
 * Represents one entry of a tree that is drawn as flat rows of a DataGridView owned by a
 * PropertyTreeView. Each node keeps its children in a PropertyTreeNodeCollection and handles that
 * collection's before and after events, turning list changes into row inserts and removals and
 * forwarding them to the view. Child rows are created lazily the first time a node is expanded.
 * Until then navigation uses the child list; afterwards it scans grid rows, relying on each node's
 * descendants sitting in the contiguous rows below it with a larger Level. A node's row index is
 * cached and checked against the grid before use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeNode
    {
        #region Member
        private PropertyTreeNodeConditionality _conditionality;
        private object _data;
        private PropertyTreeNodeDataType _dataType = PropertyTreeNodeDataType.String;
        private bool _disabled;
        private string _displayName;
        private bool _isHighlight;
        /// <summary>
        /// Base row height in pixels before DPI scaling; the constructor multiplies it by the
        /// monitor's vertical scale, so at 150% it becomes 33.
        /// </summary>
        private int _height = 22;
        private bool _isExpanded;
        private bool _isInitialized;
        private bool _isLoaded;
        private int _level;
        protected IList<IMenuStripItem> _toolButtons;
        protected string _name;
        private PropertyTreeNodeCollection _nodes;
        private PropertyTreeNodeType _nodeType;
        private PropertyTreeNode _parent;
        protected PropertyTreeView _propertyTreeView;
        private bool _readOnly;
        /// <summary>
        /// Cached grid row of this node; -1 when no row is known. It goes stale when rows above it
        /// are inserted or removed, which is why RowIndex checks it again.
        /// </summary>
        private int _rowIndex = -1;
        private string _value;
        private bool _enabled = true;
        private bool _valid = true;
        private string _errorMessage = string.Empty;
        private Rectangle _errorsBounds = Rectangle.Empty;
        #endregion
        #region Constructor
        public PropertyTreeNode()
            : this(null)
        {
        }

        public PropertyTreeNode(PropertyTreeView propertyTreeView)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even value: at
            // 125% scale, 22 * 1.25 = 27.5 becomes 28.
            _height = Convert.ToInt32(_height * HiDpi.GetMonitorDpiYScale(IntPtr.Zero));
            _propertyTreeView = propertyTreeView;
            _nodes = new PropertyTreeNodeCollection(this);
            // These handlers keep levels, parents, view references and grid rows in step with the
            // child list; setting Parent directly does none of this.
            _nodes.AfterAdd += new PropertyTreeNodeEventHandler(_nodes_AfterAdd);
            _nodes.AfterRemove += new PropertyTreeNodeEventHandler(_nodes_AfterRemove);
            _nodes.BeforeAdd += new PropertyTreeNodeEventHandler(_nodes_BeforeAdd);
            _nodes.BeforeRemove += new PropertyTreeNodeEventHandler(_nodes_BeforeRemove);

            _level = 0;
            _isExpanded = false;
            _isLoaded = false;           
        }
        #endregion
        #region Property
        public virtual PropertyTreeNodeConditionality Conditionality
        {
            get { return _conditionality; }
            set
            {
                _conditionality = value;
                // Setting a child's Conditionality inside UpdateConditionality calls this setter
                // again, so the adjustment cascades through the whole subtree before this row is
                // repainted.
                UpdateConditionality(this);
                if ((PropertyTreeView != null) && PropertyTreeView.Visible && (RowIndex > -1))
                {
                    PropertyTreeView.DataGridView.InvalidateRow(RowIndex);
                }
            }
        }
        public virtual object Data
        {
            get { return _data; }
            set { _data = value; }
        }
        public virtual PropertyTreeNodeDataType DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
        public virtual bool Disabled
        {
            get { return _disabled; }
            set
            {
                _disabled = value;
            }
        }
        public virtual string DisplayName
        {
            get
            {
                // Only null falls back to Name; an empty display name is returned as is.
                if (_displayName == null)
                {
                    return Name;
                }

                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Only a real change propagates. Each child's setter repeats this check, so the
                // cascade stops below any child that already had the new value.
                if (!_enabled.Equals(value))
                {
                    _enabled = value;
                    foreach (PropertyTreeNode item in Nodes)
                    {
                        item.Enabled = value;
                    }

                    if ((PropertyTreeView != null) && PropertyTreeView.Visible && (RowIndex > -1))
                    {
                        PropertyTreeView.DataGridView.InvalidateRow(RowIndex);
                    }
                }
            }
        }
        public virtual PropertyTreeNode FirstChild
        {
            get
            {
                // Before the children have rows, or when there is no view, the child list decides.
                // Once loaded, the row directly below this node's row is the first child only if
                // it is exactly one level deeper; anything else means there is no child row.
                if ((PropertyTreeView == null) || !IsLoaded)
                {
                    if (Nodes.Count > 0)
                    {
                        return Nodes[0];
                    }
                    else
                    {
                        return null;
                    }
                }

                PropertyTreeNode node = PropertyTreeView.GetPropertyTreeNode(RowIndex + 1);
                if ((node == null) || (node.Level != (Level + 1)))
                {
                    return null;
                }
                else
                {
                    return node;
                }
            }
        }
        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                // Also resizes the grid row, so the node needs a row in the view's grid.
                if (PropertyTreeView != null)
                {
                    PropertyTreeView.DataGridView.Rows[RowIndex].Height = value;
                }
            }
        }
        public bool IsHighlight
        {
            get { return _isHighlight; }
            set
            {
                _isHighlight = value;
                if ((PropertyTreeView != null) && PropertyTreeView.Visible && (RowIndex > -1))
                {
                    PropertyTreeView.DataGridView.InvalidateRow(RowIndex);
                }
            }
        }
        public int Index
        {
            get
            {
                if (Parent == null)
                {
                    // Roots have no parent and report -1, which also makes both sibling properties
                    // return null for them.
                    return -1;
                }

                return Parent.Nodes.IndexOf(this);
            }
        }
        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { _isInitialized = value; }
        }
        public virtual bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                // Unloading cascades to every descendant, because a child's rows cannot be present
                // once the parent's child rows are gone. Setting true affects only this node.
                if (value == false)
                {
                    foreach (PropertyTreeNode item in Nodes)
                    {
                        item.IsLoaded = false;
                    }
                }

                _isLoaded = value;
            }
        }
        public virtual PropertyTreeNode LastChild
        {
            get
            {
                if ((PropertyTreeView == null) || !IsLoaded)
                {
                    if (Nodes.Count > 0)
                    {
                        return Nodes[Nodes.Count - 1];
                    }
                    else
                    {
                        return null;
                    }
                }

                // Follows the sibling chain from the first child; first ends up holding the last
                // node visited, or null when there are no children.
                PropertyTreeNode first = null;
                PropertyTreeNode node = FirstChild;
                while (node != null)
                {
                    first = node;
                    node = first.NextSiblingNode;
                }

                return first;
            }
        }
        public int Level
        {
            get { return _level; }
            set
            {
                _level = value;
                foreach (PropertyTreeNode item in Nodes)
                {
                    // Recurses through the setter, so each descendant ends up at its depth below
                    // this node: moving a node to level 2 puts its children at 3 and its
                    // grandchildren at 4.
                    item.Level = Level + 1;
                }
            }
        }
        public virtual IList<IMenuStripItem> ToolButtons
        {
            get
            {
                if (_toolButtons == null)
                {
                    _toolButtons = new List<IMenuStripItem>();
                }

                return _toolButtons;
            }
        }
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public virtual PropertyTreeNode NextSiblingNode
        {
            get
            {
                // Index > Count - 2 means this is the last child: with three children, index 2
                // exceeds 1, so there is no next sibling. A root has Index -1 and also returns
                // null here, before Parent is dereferenced.
                if ((Index < 0) || (Index > Parent.Nodes.Count - 2))
                {
                    return null;
                }

                // Checks the parent's loaded state because this node and its siblings get rows
                // when the parent loads.
                if ((PropertyTreeView == null) || !Parent.IsLoaded)
                {
                    return Parent.Nodes[Index + 1];
                }

                // Deeper rows belong to this node's own subtree and are skipped. The first row at
                // the same level is the next sibling, and a shallower row means the parent's block
                // of rows has ended.
                for (int rowIndex = RowIndex + 1; rowIndex < PropertyTreeView.DataGridView.RowCount; rowIndex++)
                {
                    PropertyTreeNode node = PropertyTreeView.GetPropertyTreeNode(rowIndex);
                    if (node.Level == Level)
                    {
                        return node;
                    }
                    if (node.Level < Level)
                    {
                        return null;
                    }
                }

                return null;
            }
        }
        public virtual PropertyTreeNodeCollection Nodes
        {
            get { return _nodes; }
        }
        public virtual PropertyTreeNodeType NodeType
        {
            get { return _nodeType; }
            set { _nodeType = value; }
        }
        public virtual PropertyTreeNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        public virtual PropertyTreeNode PrevSiblingNode
        {
            get
            {
                // Covers both the first child (Index 0) and a root (Index -1).
                if (Index < 1)
                {
                    return null;
                }

                if ((PropertyTreeView == null) || !Parent.IsLoaded)
                {
                    return Parent.Nodes[Index - 1];
                }

                // Mirror of the forward scan: walking upward skips the subtrees of earlier
                // siblings until it reaches a row at this level. A shallower row is the parent
                // itself, meaning there is no earlier sibling.
                for (int rowIndex = RowIndex - 1; rowIndex > -1; rowIndex--)
                {
                    PropertyTreeNode node = PropertyTreeView.GetPropertyTreeNode(rowIndex);
                    if (node.Level == Level)
                    {
                        return node;
                    }
                    if (node.Level < Level)
                    {
                        return null;
                    }
                }

                return null;
            }
        }
        public PropertyTreeView PropertyTreeView
        {
            get
            {
                // A node created without a view takes its parent's view on first access and keeps
                // it.
                if ((_propertyTreeView == null) && (Parent != null))
                {
                    _propertyTreeView = Parent.PropertyTreeView;
                }

                return _propertyTreeView;
            }
            set
            {
                // Pushed to the whole subtree, so attaching or detaching a node updates every
                // descendant.
                _propertyTreeView = value;
                foreach (PropertyTreeNode node in Nodes)
                {
                    node.PropertyTreeView = value;
                }
            }
        }
        public virtual bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                // The grid row is touched only when the index lies inside the grid, so the flag
                // can be set on a node that has no row yet.
                if ((PropertyTreeView != null)
                    && (RowIndex >= 0)
                    && (RowIndex < PropertyTreeView.DataGridView.Rows.Count))
                {
                    PropertyTreeView.DataGridView.Rows[RowIndex].ReadOnly = value;
                }
            }
        }
        public int RowIndex
        {
            get
            {
                // Checked again on every read, so the value stays correct after other rows were
                // inserted or removed; the fallback is a full scan of the grid.
                if (NeedUpdateRowIndex())
                {
                    UpdateRowIndex();
                }

                return _rowIndex;
            }
            set
            {
                _rowIndex = value;
            }
        }
        public virtual string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public virtual bool Visible
        {
            get
            {
                // False when there is no view; otherwise it reads the grid row, so the node must
                // have one.
                return (PropertyTreeView != null) && PropertyTreeView.DataGridView.Rows[RowIndex].Visible;
            }
            set
            {
                if (PropertyTreeView != null)
                {
                    // Hiding collapses the subtree first so descendant rows are hidden with it.
                    // Collapse clears IsExpanded, so a node hidden through this setter comes back
                    // collapsed when shown again; only a node still marked expanded re-expands to
                    // restore its child rows.
                    if (value.Equals(false))
                    {
                        Collapse();
                    }
                    else if (IsExpanded)
                    {
                        Expand();
                    }
                    PropertyTreeView.DataGridView.Rows[RowIndex].Visible = value;
                }
            }
        }
        public virtual bool Valid
        {
            get { return _valid; }
            set
            {
                _valid = value;
                if ((PropertyTreeView != null) && PropertyTreeView.Visible && (RowIndex > -1))
                {
                    PropertyTreeView.DataGridView.InvalidateRow(RowIndex);
                }
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }

            set { _errorMessage = value; }
        }

        public Rectangle ErrorsBounds
        {
            get { return _errorsBounds; }

            set { _errorsBounds = value; }
        }

        #endregion
        #region Static Method
        public static void Visit(PropertyTreeNode node
                                           , PropertyTreeNodeVisitHandler nodeVisitor)
        {
            // Pre-order: the visitor sees a node before any of its children. It walks child lists
            // rather than grid rows, so unloaded nodes are visited too.
            nodeVisitor(node);
            PropertyTreeNodeCollection children = node.Nodes;
            foreach (PropertyTreeNode child in children)
            {
                Visit(child, nodeVisitor);
            }
        }
        /// <summary>
        /// Works only on direct children, but each change goes through the child's Conditionality
        /// setter, which calls this method again, so the rule spreads down the tree. Example:
        /// making a node Mandatory turns a Conditional child Mandatory, which then upgrades that
        /// child's Conditional children. Values other than Mandatory and Conditional are never
        /// changed.
        /// </summary>
        public static void UpdateConditionality(PropertyTreeNode node)
        {
            if (node.Conditionality == PropertyTreeNodeConditionality.Mandatory)
            {
                foreach (PropertyTreeNode child in node.Nodes)
                {
                    if (child.Conditionality == PropertyTreeNodeConditionality.Conditional)
                    {
                        child.Conditionality = PropertyTreeNodeConditionality.Mandatory;
                    }
                }
            }
            else
            {
                foreach (PropertyTreeNode child in node.Nodes)
                {
                    if (child.Conditionality == PropertyTreeNodeConditionality.Mandatory)
                    {
                        child.Conditionality = PropertyTreeNodeConditionality.Conditional;
                    }
                }
            }
        }
        #endregion
        #region Method
        public virtual void Expand()
        {
            // The cached row index must match the grid before it is used to place or find child
            // rows.
            if (NeedUpdateRowIndex())
            {
                UpdateRowIndex();
            }

            // The first expansion creates grid rows for the direct children, inserted right below
            // this node's row.
            if (!IsLoaded)
            {
                LoadChildNodes();
            }

            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(PropertyTreeNodeAction.Expand, this);
            if (PropertyTreeView != null)
            {
                // Handlers may cancel. Nothing is then shown and IsExpanded stays unchanged,
                // though any rows just created by loading remain.
                PropertyTreeView.FireBeforeExpand(PropertyTreeView, e);
                if (e.IsCancelled)
                {
                    return;
                }
            }

            // Disabled children keep their rows hidden. A child that was expanded before is
            // expanded again, restoring the layout its subtree had when this node was collapsed.
            PropertyTreeNode child = FirstChild;
            while (child != null)
            {
                if (!child.Disabled)
                {
                    PropertyTreeView.DataGridView.Rows[child.RowIndex].Visible = true;
                    if (child.IsExpanded)
                    {
                        child.Expand();
                    }
                }
                child = child.NextSiblingNode;
            }
            IsExpanded = true;
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireAfterExpand(PropertyTreeView, e);
            }
        }
        /// <summary>
        /// Unlike Expand, this recurses into every child that is not disabled, whether or not it
        /// was expanded before, and loads child rows on the way. The whole reachable subtree
        /// becomes visible and marked expanded.
        /// </summary>
        public virtual void ExpandAll()
        {
            if (NeedUpdateRowIndex())
            {
                UpdateRowIndex();
            }

            if (!IsLoaded)
            {
                LoadChildNodes();
            }

            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(PropertyTreeNodeAction.Expand, this);
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireBeforeExpand(PropertyTreeView, e);
                if (e.IsCancelled)
                {
                    return;
                }
            }

            PropertyTreeNode child = FirstChild;
            while (child != null)
            {
                if (!child.Disabled)
                {
                    PropertyTreeView.DataGridView.Rows[child.RowIndex].Visible = true;
                    child.ExpandAll();
                }
                child = child.NextSiblingNode;
            }
            IsExpanded = true;
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireAfterExpand(PropertyTreeView, e);
            }
        }
        public virtual void Collapse()
        {
            if (NeedUpdateRowIndex())
            {
                UpdateRowIndex();
            }
            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(PropertyTreeNodeAction.Expand, this);
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireBeforeCollapse(PropertyTreeView, e);
                if (e.IsCancelled)
                {
                    return;
                }
            }
            // An unloaded node has no descendant rows to hide. Otherwise every following row
            // deeper than this node is hidden, up to the first row at this level or above.
            // Descendants keep their own IsExpanded flags, which Expand later uses to restore
            // them.
            if (IsLoaded)
            {
                for (int rowIndex = RowIndex + 1; rowIndex < PropertyTreeView.DataGridView.RowCount; rowIndex++)
                {
                    PropertyTreeNode node = PropertyTreeView.GetPropertyTreeNode(rowIndex);
                    if (node.Level <= Level)
                    {
                        break;
                    }

                    PropertyTreeView.DataGridView.Rows[rowIndex].Visible = false;
                }
            }
            IsExpanded = false;
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireAfterCollapse(PropertyTreeView, e);
            }
        }
        /// <summary>
        /// Unlike Collapse, this also clears IsExpanded on every loaded descendant, so a later
        /// Expand shows only the direct children.
        /// </summary>
        public virtual void CollapseAll()
        {
            if (NeedUpdateRowIndex())
            {
                UpdateRowIndex();
            }
            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(PropertyTreeNodeAction.Expand, this);
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireBeforeCollapse(PropertyTreeView, e);
                if (e.IsCancelled)
                {
                    return;
                }
            }
            if (IsLoaded)
            {
                PropertyTreeNode child = FirstChild;
                while (child != null)
                {
                    PropertyTreeView.DataGridView.Rows[child.RowIndex].Visible = false;
                    child.CollapseAll();
                    child = child.NextSiblingNode;
                }
            }
            IsExpanded = false;
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireAfterCollapse(PropertyTreeView, e);
            }
        }

        /// <summary>
        /// Overridable hooks for subclasses; each runs before the matching view-level event is
        /// fired.
        /// </summary>
        protected virtual void OnBeforeRemove(object sender, PropertyTreeNodeEventArgs e) { }
        protected virtual void OnAfterRemove(object sender, PropertyTreeNodeEventArgs e) { }
        protected virtual void OnBeforeAdd(object sender, PropertyTreeNodeEventArgs e) { }
        protected virtual void OnAfterAdd(object sender, PropertyTreeNodeEventArgs e) { }
        #endregion
        #region Event Handler
        void _nodes_BeforeRemove(object sender, PropertyTreeNodeEventArgs e)
        {
            OnBeforeRemove(sender, e);

            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireBeforeRemove(sender, e);
            }
        }
        void _nodes_BeforeAdd(object sender, PropertyTreeNodeEventArgs e)
        {
            OnBeforeAdd(sender, e);

            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireBeforeAdd(sender, e);
            }
        }
        void _nodes_AfterRemove(object sender, PropertyTreeNodeEventArgs e)
        {
            // Runs after the node has already left the child list. Its rows are removed only when
            // this parent's children have rows. The deeper rows below the removed node belong to
            // its subtree and are deleted one by one at the same index, since each removal shifts
            // the next row up. Then its own row goes, and the node is detached from this parent
            // and from the view.
            PropertyTreeNode removeNode = e.Node;
            if ((PropertyTreeView != null) && IsLoaded)
            {
                int rowIndex = removeNode.RowIndex + 1;
                while (true)
                {
                    PropertyTreeNode node = PropertyTreeView.GetPropertyTreeNode(rowIndex);
                    if ((node == null) || (node.Level <= removeNode.Level))
                    {
                        break;
                    }

                    PropertyTreeView.DataGridView.Rows.RemoveAt(rowIndex);
                }
                PropertyTreeView.DataGridView.Rows.RemoveAt(removeNode.RowIndex);
                removeNode.CollapseAll();
                removeNode.Parent = null;
                removeNode.PropertyTreeView = null;
            }

            OnAfterRemove(sender, e);

            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireAfterRemove(sender, e);
            }
        }
        void _nodes_AfterAdd(object sender, PropertyTreeNodeEventArgs e)
        {
            PropertyTreeNode addedNode = e.Node;
            // The new node's own children have no rows yet, so it starts unloaded even if it was
            // loaded in another tree. Its level, parent and view are taken from this node.
            addedNode.IsLoaded = false;
            addedNode.Level = Level + 1;
            addedNode.Parent = this;
            addedNode.PropertyTreeView = PropertyTreeView;
            // Same rule as UpdateConditionality, applied to the new child: a Mandatory parent
            // upgrades a Conditional child, and any other parent downgrades a Mandatory one. The
            // child's setter carries the change into its own subtree.
            if (Conditionality == PropertyTreeNodeConditionality.Mandatory)
            {
                if (addedNode.Conditionality == PropertyTreeNodeConditionality.Conditional)
                {
                    addedNode.Conditionality = PropertyTreeNodeConditionality.Mandatory;
                }
            }
            else
            {
                if (addedNode.Conditionality == PropertyTreeNodeConditionality.Mandatory)
                {
                    addedNode.Conditionality = PropertyTreeNodeConditionality.Conditional;
                }
            }

            // A row is inserted only when this parent's children already have rows. A first child
            // goes right below this node's row. A later child goes after the previous sibling's
            // row, past every deeper row of that sibling's subtree, stopping at the first row at
            // the new node's level or above, or at the end of the grid. Example: parent at row 4,
            // previous sibling at row 5 with descendants in rows 6 and 7, and row 8 back at the
            // parent's level: the new row goes to 8.
            int addedIndex = addedNode.Index;
            if ((PropertyTreeView != null) && IsLoaded)
            {
                int rowIndex = RowIndex + 1;
                if (addedIndex > 0)
                {
                    if (addedIndex == Nodes.Count - 1)
                    {
                        rowIndex = Nodes[addedIndex - 1].RowIndex + 1;
                    }
                    else
                    {
                        rowIndex = Nodes[addedIndex - 1].RowIndex + 1;
                    }
                    bool hasFoundInsertedRowIndex = false;
                    for (int i = rowIndex; i < PropertyTreeView.DataGridView.RowCount; i++)
                    {
                        rowIndex = i;
                        PropertyTreeNode node = PropertyTreeView.GetPropertyTreeNode(i);
                        if (node.Level <= addedNode.Level)
                        {
                            hasFoundInsertedRowIndex = true;
                            break;
                        }
                    }

                    if (!hasFoundInsertedRowIndex)
                    {
                        rowIndex = PropertyTreeView.DataGridView.RowCount;
                    }
                }

                PropertyTreeViewRow row = new PropertyTreeViewRow(addedNode);
                // The new row is visible only if this parent is currently expanded.
                row.Visible = IsExpanded;
                if (rowIndex < PropertyTreeView.DataGridView.RowCount)
                {
                    PropertyTreeView.DataGridView.Rows.Insert(rowIndex, row);
                }
                else
                {
                    PropertyTreeView.DataGridView.Rows.Add(row);
                }
            }

            if ((PropertyTreeView != null) && PropertyTreeView.Visible && (RowIndex > -1))
            {
                PropertyTreeView.DataGridView.InvalidateRow(RowIndex);
            }

            OnAfterAdd(sender, e);
            if (PropertyTreeView != null)
            {
                PropertyTreeView.FireAfterAdd(sender, e);
            }
        }
        #endregion
        #region Private Method           
        /// <summary>
        /// The cache is used only when it lies inside the grid and the row there still refers to
        /// this node; rows shift whenever others are inserted or removed above it.
        /// </summary>
        private bool NeedUpdateRowIndex()
        {
            bool needUpdateRowIndex = true;
            if ((PropertyTreeView != null) && (_rowIndex > -1) && (_rowIndex < PropertyTreeView.DataGridView.RowCount))
            {
                PropertyTreeNode node = ((PropertyTreeViewRow)PropertyTreeView.DataGridView.Rows[_rowIndex]).Node;
                if (this == node)
                {
                    needUpdateRowIndex = false;
                }
            }

            return needUpdateRowIndex;
        }
        /// <summary>
        /// Linear scan of all rows. It leaves -1 when the node has no row, for example while its
        /// parent is unloaded.
        /// </summary>
        private void UpdateRowIndex()
        {
            _rowIndex = -1;
            foreach (PropertyTreeViewRow row in PropertyTreeView.DataGridView.Rows)
            {
                if (this == row.Node)
                {
                    _rowIndex = row.Index;
                    break;
                }
            }
        }      
        /// <summary>
        /// Puts one row per direct child directly below this node's row, in list order. With this
        /// node at row 3 and three children, they go to rows 4, 5 and 6; a row is appended when its
        /// position equals the row count. Grandchildren get no rows here; each child loads its own
        /// when it is expanded.
        /// </summary>
        private void LoadChildNodes()
        {
            for (int count = 0; count < Nodes.Count; count++)
            {
                PropertyTreeViewRow row = new PropertyTreeViewRow(Nodes[count]);
                int index = RowIndex + count + 1;
                if (index == PropertyTreeView.DataGridView.RowCount)
                {
                    PropertyTreeView.DataGridView.Rows.Add(row);
                }
                else
                {
                    PropertyTreeView.DataGridView.Rows.Insert(index, row);
                }
            }
            IsLoaded = true;
        }      
        #endregion
    }   
}
