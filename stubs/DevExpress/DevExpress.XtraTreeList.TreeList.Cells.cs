// Stands in for the DevExpress WinForms suite: the cells of DevExpress.XtraTreeList.TreeList on the WinForms tree view
// (columns side by side in each row, the focused column, cell values kept through the list's data, the in-place
// editor, hit tests and custom draw; members part 010's properties palette calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : ISupportInitialize
    {
        private TreeListColumn m_focusedColumn;
        private DevExpress.XtraTreeList.Data.TreeListData m_data;
        private DevExpress.XtraEditors.BaseEdit m_activeEditor;
        private DevExpress.XtraEditors.Repository.RepositoryItemCollection m_repositoryItems;
        private TreeListAppearanceCollection m_appearance;
        private TreeListOptionsBehavior m_optionsBehavior;
        private DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo m_viewInfo;
        private TreeListOptionsMenu m_optionsMenu;
        private TreeListOptionsView m_optionsView;
        private TreeListOptionsSelection m_optionsSelection;
        private object m_dataSource;
        private bool m_closingEditor;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler HiddenEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event KeyEventHandler EditorKeyDown;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event EventHandler ShownEditor;

        public TreeListOptionsMenu OptionsMenu
        {
            get { return m_optionsMenu ?? (m_optionsMenu = new TreeListOptionsMenu()); }
        }

        public TreeListOptionsView OptionsView
        {
            get { return m_optionsView ?? (m_optionsView = new TreeListOptionsView(this)); }
        }

        public TreeListOptionsSelection OptionsSelection
        {
            get { return m_optionsSelection ?? (m_optionsSelection = new TreeListOptionsSelection()); }
        }

        /// <summary>How the lines between nodes are drawn: None hides them.</summary>
        public LineStyle TreeLineStyle
        {
            // Only ShowLines is kept, so any style but None reads back as Percent50: setting
            // Solid, for example, gives Percent50. DevExpress keeps the style it was set to.
            get { return ShowLines ? LineStyle.Percent50 : LineStyle.None; }
            set { ShowLines = value != LineStyle.None; }
        }

        /// <summary>Editing while the in-place editor is open, else Regular.</summary>
        public TreeListState State
        {
            // Only Editing and Regular are reported. In DevExpress, State also shows presses,
            // drags and column sizing while they are in progress.
            get { return m_activeEditor != null ? TreeListState.Editing : TreeListState.Regular; }
        }

        protected bool IsAutoWidth { get { return OptionsView.AutoWidth; } }

        public int CalcColumnBestWidth(TreeListColumn column)
        {
            return CalcBestWidth(column);
        }

        /// <summary>Widens the shown column at the index by the units, up to the widest it may be (no limit when not positive).</summary>
        protected virtual void ResizeColumn(int index, int byUnits, int maxPossibleWidth)
        {
            List<TreeListColumn> columns = VisibleColumns;
            if (index < 0 || index >= columns.Count || !columns[index].OptionsColumn.AllowSize)
            {
                return;
            }
            int width = columns[index].Width + byUnits;
            if (maxPossibleWidth > 0)
            {
                width = Math.Min(width, maxPossibleWidth);
            }
            columns[index].Width = width;
        }

        /// <summary>Repaints the column headers; the tree view draws none, so only the list is repainted.</summary>
        public void InvalidateColumnPanel()
        {
            Invalidate(new Rectangle(0, 0, ClientSize.Width, Math.Max(1, ViewInfo.ColumnPanelHeight)));
        }

        public TreeListOptionsBehavior OptionsBehavior
        {
            get { return m_optionsBehavior ?? (m_optionsBehavior = new TreeListOptionsBehavior()); }
        }

        public TreeListAppearanceCollection Appearance
        {
            get { return m_appearance ?? (m_appearance = new TreeListAppearanceCollection()); }
        }

        /// <summary>The editors that columns edit their cells with, found by name.</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems
        {
            get { return m_repositoryItems ?? (m_repositoryItems = new DevExpress.XtraEditors.Repository.RepositoryItemCollection()); }
        }

        public DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo ViewInfo
        {
            get { return m_viewInfo ?? (m_viewInfo = new DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo(this)); }
        }

        /// <summary>The height of the column header panel; the tree view shows no header panel, so it is 0 until set.</summary>
        public int ColumnPanelRowHeight { get; set; }

        public int RowHeight
        {
            get { return ItemHeight; }
            set { ItemHeight = Math.Max(1, value); }
        }

        public object DataSource
        {
            get { return m_dataSource; }
            // Setting the source only stores it and drops the cached data, so the next use of Data
            // calls CreateData again. No nodes are built from the source here, unlike DevExpress,
            // which loads nodes from a bound data source.
            set { m_dataSource = value; m_data = null; }
        }

        protected CurrencyManager CurrencyManager
        {
            get { return m_dataSource == null ? null : BindingContext[m_dataSource] as CurrencyManager; }
        }

        /// <summary>Where cell values go: made by <see cref="CreateData"/> on first use.</summary>
        protected internal DevExpress.XtraTreeList.Data.TreeListData Data
        {
            get { return m_data ?? (m_data = CreateData()); }
        }

        protected virtual DevExpress.XtraTreeList.Data.TreeListData CreateData()
        {
            return new DevExpress.XtraTreeList.Data.UnboundData(new DevExpress.XtraTreeList.Data.TreeListDataHelper(this));
        }

        /// <summary>The shown columns, in their visible order.</summary>
        public List<TreeListColumn> VisibleColumns
        {
            get
            {
                var columns = new List<TreeListColumn>();
                foreach (TreeListColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        columns.Add(column);
                    }
                }
                columns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
                return columns;
            }
        }

        public TreeListColumn FocusedColumn
        {
            get { return m_focusedColumn; }
            set
            {
                if (m_focusedColumn == value)
                {
                    return;
                }
                CloseEditor();
                m_focusedColumn = value;
                Invalidate();
            }
        }

        public DevExpress.XtraEditors.BaseEdit ActiveEditor { get { return m_activeEditor; } }

        public int VisibleNodesCount { get { return VisibleNodes.Count; } }

        public int GetVisibleIndexByNode(TreeListNode node)
        {
            return VisibleNodes.IndexOf(node);
        }

        public TreeListNode GetNodeByVisibleIndex(int index)
        {
            var nodes = VisibleNodes;
            return index >= 0 && index < nodes.Count ? nodes[index] : null;
        }

        /// <summary>Focuses the next shown node and returns the focused node.</summary>
        public TreeListNode MoveNextVisible()
        {
            TreeListNode next = FocusedNode == null ? null : FocusedNode.NextVisibleNode;
            if (next != null)
            {
                FocusedNode = next;
            }
            return FocusedNode;
        }

        public TreeListNode MovePrevVisible()
        {
            TreeListNode prev = FocusedNode == null ? null : FocusedNode.PrevVisibleNode;
            if (prev != null)
            {
                FocusedNode = prev;
            }
            return FocusedNode;
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }

        /// <summary>Sizes every shown column to its caption and widest cell text.</summary>
        public void BestFitColumns()
        {
            foreach (TreeListColumn column in VisibleColumns)
            {
                column.BestFit();
            }
        }

        internal int CalcBestWidth(TreeListColumn column)
        {
            Font font = Appearance.Row.Font;
            int width = TextRenderer.MeasureText(column.Caption ?? string.Empty, Appearance.HeaderPanel.Font).Width;
            foreach (TreeListNode node in VisibleNodes)
            {
                int cell = TextRenderer.MeasureText(node.GetDisplayText(column), font).Width;
                if (column.AbsoluteIndex == 0 || column.VisibleIndex == 0)
                {
                    cell += Indent * (node.Level + 1);
                }
                width = Math.Max(width, cell);
            }
            return width + 8;
        }

        public void InvalidateCell(TreeListNode node, TreeListColumn column)
        {
            Rectangle bounds = ViewInfo.GetCellBounds(node, column);
            if (bounds.IsEmpty)
            {
                Invalidate();
            }
            else
            {
                Invalidate(bounds);
            }
        }

        /// <summary>Drops every column's sort order.</summary>
        public void ClearSorting()
        {
            // Only the sort flags are reset, and the nodes keep the order the last SortByColumn
            // gave them. In DevExpress, clearing the sorting shows the nodes in their unsorted
            // order again.
            foreach (TreeListColumn column in Columns)
            {
                column.SortOrder = SortOrder.None;
            }
        }

        /// <summary>Sorts sibling nodes by the column's values, each pair compared through <see cref="CompareNodeValues"/>.</summary>
        internal void SortByColumn(TreeListColumn column)
        {
            if (column == null || column.SortOrder == SortOrder.None)
            {
                return;
            }
            BeginUpdate();
            try
            {
                SortNodes(base.Nodes, column);
            }
            finally
            {
                EndUpdate();
            }
        }

        private void SortNodes(TreeNodeCollection nodes, TreeListColumn column)
        {
            var list = new List<TreeListNode>();
            foreach (TreeNode node in nodes)
            {
                var listNode = node as TreeListNode;
                if (listNode == null)
                {
                    return;
                }
                list.Add(listNode);
            }
            var ordered = new List<TreeListNode>(list);
            // A stable insertion sort, so that equal nodes keep their order.
            for (int i = 1; i < ordered.Count; i++)
            {
                TreeListNode current = ordered[i];
                int j = i - 1;
                while (j >= 0 && CompareNodes(ordered[j], current, column) > 0)
                {
                    ordered[j + 1] = ordered[j];
                    j--;
                }
                ordered[j + 1] = current;
            }
            nodes.Clear();
            foreach (TreeListNode node in ordered)
            {
                nodes.Add(node);
                SortNodes(((TreeNode)node).Nodes, column);
            }
        }

        private int CompareNodes(TreeListNode node1, TreeListNode node2, TreeListColumn column)
        {
            object value1 = node1.GetValue(column);
            object value2 = node2.GetValue(column);
            var e = new CompareNodeValuesEventArgs(node1, node2, column, value1, value2);
            // The default result compares display text in the current culture, so numbers order as
            // text: 10 sorts before 9 because "1" comes before "9". DevExpress compares the cell
            // values themselves, which puts 9 before 10.
            e.Result = string.Compare(node1.GetDisplayText(column), node2.GetDisplayText(column), StringComparison.CurrentCulture);
            CompareNodeValuesEventHandler handler = CompareNodeValues;
            if (handler != null)
            {
                handler(this, e);
            }
            return column.SortOrder == SortOrder.Descending ? -e.Result : e.Result;
        }

        protected virtual void OnColumnVisibleIndexChanged(TreeListColumn column)
        {
            Invalidate();
        }

        internal void RaiseColumnVisibleIndexChanged(TreeListColumn column)
        {
            OnColumnVisibleIndexChanged(column);
        }

        protected virtual void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            CellValueChangedEventHandler handler = CellValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Opens a text editor over the focused cell, unless the list or the column takes no edits or a ShowingEditor
        /// handler cancels. With no focused cell the focused node's label is edited.
        /// </summary>
        public void ShowEditor()
        {
            if (FocusedColumn == null || Columns.Count == 0)
            {
                if (SelectedNode != null && LabelEdit)
                {
                    SelectedNode.BeginEdit();
                }
                return;
            }
            if (FocusedNode == null || !OptionsBehavior.Editable || !FocusedColumn.OptionsColumn.AllowEdit || m_activeEditor != null)
            {
                return;
            }
            var e = new CancelEventArgs();
            CancelEventHandler handler = ShowingEditor;
            if (handler != null)
            {
                handler(this, e);
            }
            if (e.Cancel)
            {
                return;
            }
            // Every column gets a plain text editor, and ColumnEdit only lends its ReadOnly flag
            // and back color. DevExpress creates the kind of editor the repository item describes,
            // such as a check box or a combo box.
            var editor = new DevExpress.XtraEditors.TextEdit();
            editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            DevExpress.XtraEditors.Repository.RepositoryItem item = FocusedColumn.ColumnEdit;
            if (item != null)
            {
                editor.ReadOnly = item.ReadOnly;
                if (!item.Appearance.BackColor.IsEmpty)
                {
                    editor.BackColor = item.Appearance.BackColor;
                }
            }
            editor.Text = FocusedNode.GetDisplayText(FocusedColumn);
            editor.IsModified = false;
            Rectangle bounds = ViewInfo.GetCellBounds(FocusedNode, FocusedColumn);
            if (!bounds.IsEmpty)
            {
                editor.Bounds = bounds;
            }
            editor.KeyDown += ActiveEditor_KeyDown;
            editor.Leave += ActiveEditor_Leave;
            m_activeEditor = editor;
            Controls.Add(editor);
            if (item == null || item.AllowFocused)
            {
                editor.Focus();
            }
            EventHandler shown = ShownEditor;
            if (shown != null)
            {
                shown(this, EventArgs.Empty);
            }
        }

        /// <summary>Posts the editor's value to the cell and closes the editor.</summary>
        public void CloseEditor()
        {
            if (m_activeEditor == null || m_closingEditor)
            {
                return;
            }
            m_closingEditor = true;
            try
            {
                PostEditor();
                HideEditor();
            }
            finally
            {
                m_closingEditor = false;
            }
        }

        /// <summary>Closes the editor without posting its value.</summary>
        public void HideEditor()
        {
            DevExpress.XtraEditors.BaseEdit editor = m_activeEditor;
            if (editor == null)
            {
                return;
            }
            m_activeEditor = null;
            editor.KeyDown -= ActiveEditor_KeyDown;
            editor.Leave -= ActiveEditor_Leave;
            Controls.Remove(editor);
            editor.Dispose();
            EventHandler handler = HiddenEditor;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            Invalidate();
        }

        /// <summary>Writes a changed editor text into the focused cell and raises CellValueChanged.</summary>
        public virtual void PostEditor()
        {
            if (m_activeEditor == null || !m_activeEditor.IsModified || FocusedNode == null || FocusedColumn == null)
            {
                return;
            }
            m_activeEditor.IsModified = false;
            // The cell gets the editor's text as a string, so a numeric column stores "12" rather
            // than 12. DevExpress posts the editor's typed EditValue.
            string value = m_activeEditor.Text;
            FocusedNode.SetValue(FocusedColumn, value);
            RaiseCellValueChanged(new CellValueChangedEventArgs(FocusedColumn, FocusedNode, value));
        }

        private void ActiveEditor_KeyDown(object sender, KeyEventArgs e)
        {
            KeyEventHandler handler = EditorKeyDown;
            if (handler != null)
            {
                handler(this, e);
            }
            if (e.Handled)
            {
                return;
            }
            if (e.KeyCode == Keys.Return)
            {
                CloseEditor();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                HideEditor();
                e.Handled = true;
            }
        }

        private void ActiveEditor_Leave(object sender, EventArgs e)
        {
            CloseEditor();
        }

        /// <summary>Paints each shown column's cell side by side in the node's row, through CustomDrawNodeCell first.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // The tree view raises DrawNode only when its DrawMode is OwnerDrawText or
            // OwnerDrawAll, so with the Normal mode this method paints no cells. DevExpress always
            // paints its cells itself.
            RaiseCustomDrawNodeParts(e);
            var node = e.Node as TreeListNode;
            List<TreeListColumn> columns = VisibleColumns;
            if (node == null || columns.Count == 0 || e.Bounds.IsEmpty)
            {
                e.DrawDefault = true;
                base.OnDrawNode(e);
                return;
            }
            foreach (TreeListColumn column in columns)
            {
                Rectangle bounds = ViewInfo.GetCellBounds(node, column);
                if (bounds.IsEmpty)
                {
                    continue;
                }
                var args = new CustomDrawNodeCellEventArgs(e.Graphics, bounds, node, column, node.GetDisplayText(column), Appearance.Row);
                CustomDrawNodeCellEventHandler handler = CustomDrawNodeCell;
                if (handler != null)
                {
                    handler(this, args);
                }
                if (!args.Handled)
                {
                    bool focused = node == FocusedNode && column == FocusedColumn;
                    Color fore = focused ? SystemColors.HighlightText : (Appearance.Row.ForeColor.IsEmpty ? ForeColor : Appearance.Row.ForeColor);
                    if (focused)
                    {
                        // The focused cell is filled with the system highlight whatever
                        // OptionsSelection.EnableAppearanceFocusedCell and Appearance.FocusedCell
                        // say. DevExpress paints it with Appearance.FocusedCell, and only when
                        // that option is on.
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                    }
                    TextRenderer.DrawText(e.Graphics, args.CellText, Appearance.Row.Font, bounds, fore, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
            base.OnDrawNode(e);
        }

        /// <summary>What lies under a point: a cell (its node and column), a row past the last column, or empty space.</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            TreeListNode node = ViewInfo.GetNodeAtY(point.Y);
            int visibleIndex = node == null ? -1 : VisibleNodes.IndexOf(node);
            if (node == null)
            {
                return new TreeListHitInfo(null, -1, HitInfoType.Empty, null);
            }
            // Only rows and columns of cells are hit-tested, because the tree view draws no header
            // panel. DevExpress also reports Column, ColumnEdge and the other header parts.
            TreeListColumn column = ViewInfo.GetColumnAtX(point.X);
            if (column == null)
            {
                return new TreeListHitInfo(node, visibleIndex, Columns.Count == 0 ? HitInfoType.Cell : HitInfoType.Row, null);
            }
            return new TreeListHitInfo(node, visibleIndex, HitInfoType.Cell, column);
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            CloseEditor();
            base.OnBeforeSelect(e);
        }
    }

    public partial class TreeListOptionsBehavior
    {
        public bool UseTabKey { get; set; }
        public bool Editable { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool MoveOnEdit { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
        public bool AllowExpandOnDblClick { get; set; } = true;
    }

    public partial class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public partial class TreeListOptionsView
    {
        private readonly TreeList m_treeList;

        public TreeListOptionsView(TreeList treeList)
        {
            m_treeList = treeList;
        }

        /// <summary>Whether the top nodes show their lines and expand buttons.</summary>
        public bool ShowRoot
        {
            get { return m_treeList.ShowRootLines; }
            set { m_treeList.ShowRootLines = value; }
        }

        /// <summary>Whether nodes with children show their expand buttons.</summary>
        public bool ShowButtons
        {
            get { return m_treeList.ShowPlusMinus; }
            set { m_treeList.ShowPlusMinus = value; }
        }

        /// <summary>Whether the column header panel shows; the tree view draws none.</summary>
        public bool ShowColumns { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    public partial class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public enum LineStyle
    {
        None,
        Percent50,
        Solid
    }

    /// <summary>The appearances of a tree list's parts.</summary>
    public partial class TreeListAppearanceCollection
    {
        public TreeListAppearanceCollection()
        {
            FocusedCell = new DevExpress.Utils.AppearanceObject();
            HeaderPanel = new DevExpress.Utils.AppearanceObject();
            Row = new DevExpress.Utils.AppearanceObject();
            Empty = new DevExpress.Utils.AppearanceObject();
            HorzLine = new DevExpress.Utils.AppearanceObject();
            VertLine = new DevExpress.Utils.AppearanceObject();
        }

        public DevExpress.Utils.AppearanceObject Empty { get; private set; }
        public DevExpress.Utils.AppearanceObject HorzLine { get; private set; }
        public DevExpress.Utils.AppearanceObject VertLine { get; private set; }

        public DevExpress.Utils.AppearanceObject FocusedCell { get; private set; }
        public DevExpress.Utils.AppearanceObject HeaderPanel { get; private set; }
        public DevExpress.Utils.AppearanceObject Row { get; private set; }
    }

    public enum HitInfoType
    {
        Empty,
        Cell,
        Row,
        Column,
        ColumnEdge,
        ColumnButton,
        BehindColumn,
        ColumnRightBottom,
        Prefix
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

    /// <summary>Two nodes' values of a column being sorted; a handler may set the result.</summary>
    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, TreeListColumn column, object nodeValue1, object nodeValue2)
        {
            Node1 = node1;
            Node2 = node2;
            Column = column;
            NodeValue1 = nodeValue1;
            NodeValue2 = nodeValue2;
            SortOrder = column == null ? SortOrder.None : column.SortOrder;
        }

        /// <summary>The order the column is being sorted in.</summary>
        public SortOrder SortOrder { get; private set; }

        public TreeListNode Node1 { get; private set; }
        public TreeListNode Node2 { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object NodeValue1 { get; private set; }
        public object NodeValue2 { get; private set; }
        public int Result { get; set; }
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);

    /// <summary>A cell about to be painted; a handler that paints it sets Handled.</summary>
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(Graphics graphics, Rectangle bounds, TreeListNode node, TreeListColumn column, string cellText, DevExpress.Utils.AppearanceObject appearance)
        {
            Graphics = graphics;
            Cache = new DevExpress.Utils.GraphicsCache(graphics);
            Bounds = bounds;
            Node = node;
            Column = column;
            CellText = cellText;
            Appearance = appearance;
        }

        public Graphics Graphics { get; private set; }
        public DevExpress.Utils.GraphicsCache Cache { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public string CellText { get; set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>A column header about to be painted; a handler that paints it sets Handled.</summary>
    public class CustomDrawColumnHeaderEventArgs : EventArgs
    {
        public CustomDrawColumnHeaderEventArgs(Graphics graphics, Rectangle bounds, TreeListColumn column, HitInfoType columnType, DevExpress.Utils.AppearanceObject appearance)
        {
            Graphics = graphics;
            Cache = new DevExpress.Utils.GraphicsCache(graphics);
            Bounds = bounds;
            Column = column;
            ColumnType = columnType;
            Appearance = appearance;
            Painter = new DevExpress.Utils.Drawing.HeaderObjectPainter();
            ObjectArgs = new DevExpress.Utils.Drawing.HeaderObjectInfoArgs();
            SortShapeRect = new Rectangle(bounds.Right - 12, bounds.Top + (bounds.Height - 8) / 2, 8, 8);
        }

        public Graphics Graphics { get; private set; }
        public DevExpress.Utils.GraphicsCache Cache { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TreeListColumn Column { get; private set; }
        public HitInfoType ColumnType { get; private set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }
        public DevExpress.Utils.Drawing.HeaderObjectPainter Painter { get; private set; }
        public DevExpress.Utils.Drawing.HeaderObjectInfoArgs ObjectArgs { get; private set; }
        public Rectangle SortShapeRect { get; private set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>Where a tree list's rows and columns are drawn: rows where the tree view puts its nodes, columns side by side by visible index.</summary>
    public partial class TreeListViewInfo
    {
        private readonly DevExpress.XtraTreeList.TreeList m_treeList;

        public TreeListViewInfo(DevExpress.XtraTreeList.TreeList treeList)
        {
            m_treeList = treeList;
            ColumnsInfo = new ColumnInfoCollection(this);
            RowsInfo = new RowInfoCollection(this);
        }

        public ColumnInfoCollection ColumnsInfo { get; private set; }
        public RowInfoCollection RowsInfo { get; private set; }

        public int ColumnPanelHeight { get { return m_treeList.ColumnPanelRowHeight; } }

        /// <summary>The client area below the last row.</summary>
        public Rectangle EmptyArea
        {
            get
            {
                Rectangle client = m_treeList.ClientRectangle;
                int bottom = 0;
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in VisibleNodes())
                {
                    bottom = Math.Max(bottom, node.Bounds.Top + m_treeList.ItemHeight);
                }
                return new Rectangle(client.Left, bottom, client.Width, Math.Max(0, client.Bottom - bottom));
            }
        }

        private List<DevExpress.XtraTreeList.Nodes.TreeListNode> VisibleNodes()
        {
            var nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
            for (int i = 0; i < m_treeList.VisibleNodesCount; i++)
            {
                nodes.Add(m_treeList.GetNodeByVisibleIndex(i));
            }
            return nodes;
        }

        internal Rectangle GetColumnBounds(DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            int left = 0;
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn shown in m_treeList.VisibleColumns)
            {
                if (shown == column)
                {
                    return new Rectangle(left, 0, column.Width, ColumnPanelHeight);
                }
                left += shown.Width;
            }
            return Rectangle.Empty;
        }

        internal Rectangle GetRowBounds(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node == null || node.TreeView != m_treeList || m_treeList.GetVisibleIndexByNode(node) < 0)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(0, node.Bounds.Top, m_treeList.ClientSize.Width, m_treeList.ItemHeight);
        }

        /// <summary>The cell's rectangle; the first shown column starts after the node's indent.</summary>
        internal Rectangle GetCellBounds(DevExpress.XtraTreeList.Nodes.TreeListNode node, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            Rectangle row = GetRowBounds(node);
            Rectangle col = GetColumnBounds(column);
            if (row.IsEmpty || col.Width <= 0)
            {
                return Rectangle.Empty;
            }
            int left = col.Left;
            int right = col.Right;
            if (col.Left == 0)
            {
                left = Math.Min(Math.Max(left, node.Bounds.Left), right);
            }
            return new Rectangle(left, row.Top, right - left, row.Height);
        }

        internal DevExpress.XtraTreeList.Nodes.TreeListNode GetNodeAtY(int y)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in VisibleNodes())
            {
                Rectangle row = GetRowBounds(node);
                if (y >= row.Top && y < row.Bottom)
                {
                    return node;
                }
            }
            return null;
        }

        internal DevExpress.XtraTreeList.Columns.TreeListColumn GetColumnAtX(int x)
        {
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn column in m_treeList.VisibleColumns)
            {
                Rectangle bounds = GetColumnBounds(column);
                if (x >= bounds.Left && x < bounds.Right)
                {
                    return column;
                }
            }
            return null;
        }

        internal DevExpress.XtraTreeList.TreeList TreeList { get { return m_treeList; } }
    }

    /// <summary>A shown column's header rectangle and state.</summary>
    public partial class ColumnInfo
    {
        public ColumnInfo(DevExpress.XtraTreeList.Columns.TreeListColumn column, Rectangle bounds)
        {
            Column = column;
            Bounds = bounds;
            State = DevExpress.Utils.Drawing.ObjectState.Normal;
        }

        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; private set; }
        public Rectangle Bounds { get; private set; }
        public DevExpress.Utils.Drawing.ObjectState State { get; set; }
    }

    public partial class ColumnInfoCollection
    {
        private readonly TreeListViewInfo m_viewInfo;

        public ColumnInfoCollection(TreeListViewInfo viewInfo)
        {
            m_viewInfo = viewInfo;
        }

        /// <summary>The number of shown columns.</summary>
        public int ColumnsCount { get { return m_viewInfo.TreeList.VisibleColumns.Count; } }

        /// <summary>The shown column's info, or null for a hidden column.</summary>
        public ColumnInfo this[DevExpress.XtraTreeList.Columns.TreeListColumn column]
        {
            get
            {
                if (column == null || !column.Visible || column.TreeList != m_viewInfo.TreeList)
                {
                    return null;
                }
                return new ColumnInfo(column, m_viewInfo.GetColumnBounds(column));
            }
        }
    }

    public partial class RowInfoCollection
    {
        private readonly TreeListViewInfo m_viewInfo;

        public RowInfoCollection(TreeListViewInfo viewInfo)
        {
            m_viewInfo = viewInfo;
        }

        /// <summary>The rows shown, top to bottom.</summary>
        public List<RowInfo> Rows
        {
            get
            {
                var rows = new List<RowInfo>();
                for (int i = 0; i < m_viewInfo.TreeList.VisibleNodesCount; i++)
                {
                    RowInfo row = this[m_viewInfo.TreeList.GetNodeByVisibleIndex(i)];
                    if (row != null)
                    {
                        rows.Add(row);
                    }
                }
                return rows;
            }
        }

        /// <summary>The shown node's row, or null for a node not shown.</summary>
        public RowInfo this[DevExpress.XtraTreeList.Nodes.TreeListNode node]
        {
            get
            {
                Rectangle bounds = m_viewInfo.GetRowBounds(node);
                if (bounds.IsEmpty)
                {
                    return null;
                }
                return new RowInfo(node, m_viewInfo.TreeList.GetVisibleIndexByNode(node)) { Bounds = bounds };
            }
        }
    }

    public partial class RowInfo
    {
        public Rectangle Bounds { get; internal set; }
    }
}

namespace DevExpress.XtraTreeList
{
    /// <summary>The selected nodes of a tree list, in the order they were selected; changes repaint the list.</summary>
    public partial class TreeListMultiSelection : System.Collections.ObjectModel.Collection<TreeListNode>
    {
        private readonly TreeList m_treeList;

        public TreeListMultiSelection(TreeList treeList)
        {
            m_treeList = treeList;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_treeList.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_treeList.Invalidate();
        }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    /// <summary>Resolves a tree list's nodes by id and its columns by column, index or field name.</summary>
    public partial class TreeListDataHelper
    {
        public TreeListDataHelper(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; private set; }
        public TreeListColumnCollection Columns { get { return TreeList.Columns; } }

        internal TreeListNode FindNode(int nodeID)
        {
            return FindNode(((TreeView)TreeList).Nodes, nodeID);
        }

        private static TreeListNode FindNode(TreeNodeCollection nodes, int nodeID)
        {
            foreach (TreeNode node in nodes)
            {
                var listNode = node as TreeListNode;
                if (listNode != null && listNode.Id == nodeID)
                {
                    return listNode;
                }
                TreeListNode found = FindNode(node.Nodes, nodeID);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal int ColumnIndex(object columnID)
        {
            if (columnID is int)
            {
                return (int)columnID;
            }
            var column = columnID as TreeListColumn;
            if (column == null && columnID is string)
            {
                column = Columns[(string)columnID];
            }
            return column == null ? -1 : column.AbsoluteIndex;
        }
    }

    /// <summary>A virtual tree list's data source helper.</summary>
    public partial class TreeListVirtualDataHelper
    {
        public TreeListVirtualDataHelper(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; private set; }
    }

    /// <summary>Where a tree list keeps its cell values: each node's cells, by node id and column.</summary>
    public abstract partial class TreeListData
    {
        protected TreeListData(TreeListDataHelper dataHelper)
        {
            DataHelper = dataHelper;
        }

        public TreeListDataHelper DataHelper { get; private set; }

        public virtual object GetValue(int nodeID, object columnID)
        {
            TreeListNode node = DataHelper.FindNode(nodeID);
            int index = DataHelper.ColumnIndex(columnID);
            return node == null || index < 0 ? null : node.ReadCell(index);
        }

        public bool SetValue(int nodeID, object columnID, object value)
        {
            return SetValueCore(nodeID, columnID, value);
        }

        public void SetValues(int nodeID, object[] values)
        {
            SetValuesCore(nodeID, values);
        }

        protected virtual bool SetValueCore(int nodeID, object columnID, object value)
        {
            TreeListNode node = DataHelper.FindNode(nodeID);
            int index = DataHelper.ColumnIndex(columnID);
            if (node == null || index < 0)
            {
                return false;
            }
            node.StoreCell(index, value);
            return true;
        }

        protected virtual void SetValuesCore(int nodeID, object[] values)
        {
            TreeListNode node = DataHelper.FindNode(nodeID);
            if (node == null || values == null)
            {
                return;
            }
            for (int i = 0; i < values.Length; i++)
            {
                node.StoreCell(i, values[i]);
            }
        }
    }

    /// <summary>The data of a tree list whose nodes are added in code.</summary>
    public partial class UnboundData : TreeListData
    {
        public UnboundData(TreeListDataHelper dataHelper)
            : base(dataHelper)
        {
        }
    }

    /// <summary>The data of a virtual tree list: cells kept as in unbound mode.</summary>
    public partial class TreeListVirtualData : UnboundData
    {
        /// <summary>
        /// Cell values are stored on the nodes. DevExpress virtual mode instead asks the data
        /// source for each cell when that cell is needed.
        /// </summary>
        public TreeListVirtualData(TreeListDataHelper dataHelper, TreeListVirtualDataHelper virtualDataHelper)
            : base(dataHelper)
        {
            VirtualDataHelper = virtualDataHelper;
        }

        public TreeListVirtualDataHelper VirtualDataHelper { get; private set; }
    }

    /// <summary>A tree list bound to a list: a node's cell is the property named by the column's field on the list item at the node's id.</summary>
    public partial class ListData : TreeListData
    {
        public ListData(TreeListDataHelper dataHelper, System.Collections.IList list)
            : base(dataHelper)
        {
            List = list;
        }

        public System.Collections.IList List { get; private set; }

        public override object GetValue(int nodeID, object columnID)
        {
            int index = DataHelper.ColumnIndex(columnID);
            if (nodeID < 0 || nodeID >= List.Count || index < 0)
            {
                return null;
            }
            object row = List[nodeID];
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[DataHelper.Columns[index].FieldName];
            return property == null ? null : property.GetValue(row);
        }
    }

    /// <summary>A tree list bound to a data view: a node's cell is the field of the row at the node's id.</summary>
    public partial class DataViewData : ListData
    {
        public DataViewData(TreeListDataHelper dataHelper, System.Data.DataView view)
            : base(dataHelper, view)
        {
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        /// <summary>Whether an in-place editor made from this item takes the focus when shown.</summary>
        public bool AllowFocused { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors.Container
{
    /// <summary>Checks an editor container's active editor before its value is posted.</summary>
    public static class ContainerHelper
    {
        /// <summary>Runs the active editor's validation; false when it refuses the value.</summary>
        public static bool ValidateEditor(Control container)
        {
            var treeList = container as DevExpress.XtraTreeList.TreeList;
            if (treeList == null || treeList.ActiveEditor == null)
            {
                return true;
            }
            var e = new CancelEventArgs();
            treeList.ActiveEditor.RaiseValidating(e);
            return !e.Cancel;
        }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit
    {
        /// <summary>Whether the user changed the value since the editor was opened or the flag was cleared.</summary>
        public bool IsModified { get; set; }

        internal void RaiseValidating(CancelEventArgs e)
        {
            OnValidating(e);
        }
    }
}

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        public int FontHeight { get { return Font.Height; } }

        /// <summary>A string format for this appearance's horizontal alignment.</summary>
        public StringFormat GetStringFormat()
        {
            var format = new StringFormat();
            // The line alignment is always centered, and TextOptions.VAlignment is not read. In
            // DevExpress, the string format follows the vertical alignment as well.
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center
                : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            return format;
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum HeaderPositionKind
    {
        Left,
        Center,
        Right,
        Special
    }

    /// <summary>A header to paint: its rectangle, state and place among the headers.</summary>
    public partial class HeaderObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
        public DevExpress.Utils.GraphicsCache Cache { get; set; }
        public HeaderPositionKind HeaderPosition { get; set; }
    }

    /// <summary>Paints a header's background, raised while pressed, lighter while hot.</summary>
    public partial class HeaderObjectPainter
    {
        public void DrawObject(HeaderObjectInfoArgs e)
        {
            if (e == null || e.Cache == null || e.Bounds.IsEmpty)
            {
                return;
            }
            Color back = e.State == ObjectState.Hot ? ControlPaint.Light(SystemColors.Control) : SystemColors.Control;
            e.Cache.FillRectangle(back, e.Bounds);
            ControlPaint.DrawBorder3D(e.Cache.Graphics, e.Bounds, e.State == ObjectState.Pressed ? Border3DStyle.Sunken : Border3DStyle.Raised);
        }
    }
}

namespace DevExpress.Utils.Paint
{
    /// <summary>The suite's drawing entry: plain GDI+ calls.</summary>
    public partial class XPaint
    {
        private static readonly XPaint s_graphics = new XPaint();

        public static XPaint Graphics { get { return s_graphics; } }

        public void FillPolygon(System.Drawing.Graphics g, Brush brush, Point[] points)
        {
            g.FillPolygon(brush, points);
        }
    }
}
