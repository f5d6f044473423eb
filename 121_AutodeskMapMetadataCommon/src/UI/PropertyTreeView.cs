/*
 * Presents a tree of PropertyTreeNode objects as a two-column grid of property names and values,
 * drawn on a DataGridView that runs in virtual mode. Each row is a PropertyTreeViewRow that
 * carries its node. The grid pulls display text through CellValueNeeded and hands committed edits
 * back through CellValuePushed. The name column is painted by hand with indentation, connector
 * lines and plus/minus boxes, and clicks on those boxes expand or collapse nodes. Grid events are
 * passed on through virtual On* hooks and public events, and an optional IPropertyTreeViewHandler
 * decides edit types, validation, parsing and formatting. Dragging a name cell shows a floating
 * bitmap and starts a drag-drop, and hovering over a row starts a timer that asks subscribers for
 * overview text to show in a tooltip.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Map.Metadata.Common.UI
{
	public partial class PropertyTreeView : UserControl
	{
		#region Consts

		protected const int TOP_ROW_GAP = 5;

		#endregion

		#region Attributes

		/// <summary>
		/// Both values come from the HiDpi helper once per instance, when the control is
		/// constructed.
		/// </summary>
		readonly bool isHiPPIMode = HiDpi.IsHiPPIMode();
		readonly double dpiScale = HiDpi.GetDpiScalingValue();
		/// <summary>
		/// Sizes in pixels at normal DPI; in high-DPI mode the constructor rescales these three,
		/// e.g. 15 at scale 1.5 becomes Convert.ToInt32(22.5) = 22 because Convert rounds halves to
		/// even, while 8 becomes 12 and 16 becomes 24.
		/// </summary>
		readonly int rowTextOffset = 15;
		readonly int expandSize = 8;
		readonly int imagesSize = 16;

		/// <summary>
		/// Created in InitializeMember at ImagesSize x ImagesSize; kept protected so derived views
		/// can draw it.
		/// </summary>
		protected Bitmap _warningIcon;

		private int _maskRowIndex = -1;
		/// <summary>
		/// Cleared in CellBeginEdit and set again in CellEndEdit, so it is false only while a cell
		/// is being edited.
		/// </summary>
		private bool _showMaskRowForm = true;
		/// <summary>
		/// Row that last armed the hover timer; -1 means none. It stops the timer from being
		/// re-armed while the mouse stays on the same row.
		/// </summary>
		private int _oldToolTipRowIndex = -1;
		/// <summary>
		/// Set by a left press on a name cell when CanDrag is true, and cleared when the button is
		/// found released, or when the drag drops or is cancelled.
		/// </summary>
		private bool _dragStart;
		private Point _dragStartPoint;

		/// <summary>
		/// Source row of the pending drag, and the small box around the press point that the mouse
		/// must leave before the drag really starts.
		/// </summary>
		private int _dragRowIndex;
		private Rectangle _dragBounds;
		/// <summary>
		/// _dragForm shows the picture of the dragged cell under the cursor; _maskRowForm is hidden
		/// on mouse leave and when editing begins.
		/// </summary>
		private FloatingWindow _dragForm;
		private FloatingWindow _maskRowForm;
		private PopupWindow _contentWindow;
		private PopupHtmlOverview _contentOverview;
		private ToolTip _tooltipContent;

		/// <summary>
		/// Hidden node at Level -1 whose children are the visible top-level rows at Level 0.
		/// </summary>
		private PropertyTreeNode _rootNode;

		private bool _showGridLines = true;
		private bool _showLines = true;
		private bool _showPlusMinus = true;
		/// <summary>
		/// Pixels of indentation per tree level, used by GetNodeIndent.
		/// </summary>
		private int _nodeIndent = 15;
		private bool _canDrag;

		/// <summary>
		/// Optional; with no handler every hook below keeps the grid's default behavior.
		/// </summary>
		private IPropertyTreeViewHandler _handler;

		/// <summary>
		/// Built in the constructor and attached to the grid; subscribers add items, and an empty
		/// menu is stopped from opening.
		/// </summary>
		private ContextMenuStrip _contextMenu;

		#endregion

		#region Events

		#region Notify events

		/// <summary>
		/// Raised through the internal Fire* methods, always after the matching virtual On* hook
		/// has run.
		/// </summary>
		public event PropertyTreeNodeEventHandler AfterAdd;
		public event PropertyTreeNodeEventHandler AfterRemove;
		public event PropertyTreeNodeEventHandler AfterCollapse;
		public event PropertyTreeNodeEventHandler AfterExpand;

		public event PropertyTreeNodeEventHandler BeforeAdd;
		public event PropertyTreeNodeEventHandler BeforeRemove;
		public event PropertyTreeNodeEventHandler BeforeCollapse;
		public event PropertyTreeNodeEventHandler BeforeExpand;

		public event PropertyTreeNodeEventHandler PreNodeEditing;
		public event PropertyTreeViewInitializeEditingControlEventHandler InitializeEditingControl;

		#endregion

		#region Data grid events

		/// <summary>
		/// For painting, validating, parsing and formatting, these subscribers run before the
		/// built-in hook and can skip it by setting Handled, Cancel, ParsingApplied or
		/// FormattingApplied.
		/// </summary>
		public event DataGridViewRowPrePaintEventHandler NodeRowPrePaint;
		public event DataGridViewCellPaintingEventHandler NodeCellPainting;
		public event DataGridViewCellValidatingEventHandler NodeCellValidating;
		public event DataGridViewCellParsingEventHandler NodeCellParsing;
		public event DataGridViewCellFormattingEventHandler NodeCellFormatting;

		public event EventHandler CurrentNodeCellChanged;

		public event DataGridViewCellEventHandler NodeCellClick;
		public event DataGridViewCellEventHandler NodeCellDoubleClick;

		public event DataGridViewCellContextMenuStripNeededEventHandler NodeCellContextMenuStripNeeded;

		/// <summary>
		/// Raised from the hover timer with the node under the cursor; the subscriber fills in
		/// Content.
		/// </summary>
		public event PropertyTreeViewNodeOverviewContentNeededEventHandler NodeOverviewContentNeeded;

		public event DataGridViewCellToolTipTextNeededEventHandler NodeCellToolTipNeeded;

		/// <summary>
		/// Raised after an edited value has been written into its node, and also when the grid
		/// pushes a value for any other column.
		/// </summary>
		public event DataGridViewCellValueEventHandler NodeValueChanged;

		#endregion

		#endregion

		#region Construct

		public PropertyTreeView()
		{
			// Scaling must happen before InitializeMember, which builds the warning icon from
			// ImagesSize.
			if (IsHiPPIMode)
			{
				rowTextOffset = Convert.ToInt32(rowTextOffset * DpiScale);
				expandSize = Convert.ToInt32(expandSize * DpiScale);
				imagesSize = Convert.ToInt32(imagesSize * DpiScale);
			}			

			InitializeComponent();
			InitializeMember();

			_tooltipContent = new ToolTip();

			// The grid always has this menu, and _contextMenu_Opening cancels it while it holds no
			// items.
			_contextMenu = new ContextMenuStrip();
			_contextMenu.Opening += new CancelEventHandler(_contextMenu_Opening);
			_dataGridView.ContextMenuStrip = _contextMenu;
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// These protected accessors give derived classes the DPI-adjusted sizes.
		/// </summary>
		protected bool IsHiPPIMode
		{
			get
			{
				return isHiPPIMode;
			}
		}

		protected double DpiScale
		{
			get
			{
				return dpiScale;
			}
		}

		protected int RowTextOffset
		{
			get
			{
				return rowTextOffset;
			}
		}

		protected int ExpandSize
		{
			get
			{
				return expandSize;
			}
		}

		protected int ImagesSize
		{
			get
			{
				return imagesSize;
			}
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Swapping roots detaches the old root's children, then prepares the new root as the
		/// hidden Level -1 node, collapsed and unloaded, and finally calls Expand on it. The value
		/// must not be null, because it is dereferenced right away.
		/// </summary>
		public PropertyTreeNode RootNode
		{
			get
			{
				return _rootNode;
			}
			set
			{
				if (_rootNode != null)
				{
					foreach (PropertyTreeNode node in _rootNode.Nodes)
					{
						_rootNode.Nodes.Remove(node);
					}

					_rootNode = null;
				}

				_rootNode = value;
				_rootNode.PropertyTreeView = this;
				_rootNode.Level = -1;
				_rootNode.IsExpanded = false;
				_rootNode.IsLoaded = false;

				_rootNode.Expand();
			}
		}

		public bool CanDrag
		{
			get
			{
				return _canDrag;
			}
			set
			{
				_canDrag = value;
			}
		}

		public virtual bool MultiSelect
		{
			get
			{
				return DataGridView.MultiSelect;
			}
			set
			{
				DataGridView.MultiSelect = value;
			}
		}

		/// <summary>
		/// Builds a new collection on every call from the grid's SelectedRows, casting each row to
		/// PropertyTreeViewRow.
		/// </summary>
		public virtual PropertyTreeNodeCollection SelectedNodes
		{
			get
			{
				PropertyTreeNodeCollection nodes = new PropertyTreeNodeCollection();
				foreach (PropertyTreeViewRow row in DataGridView.SelectedRows)
				{
					nodes.Add(row.Node);
				}
				return nodes;
			}
		}

		/// <summary>
		/// Columns 0 and 1 are the property and value columns, in the order InitializeComponent
		/// adds them; the handlers below rely on these indexes.
		/// </summary>
		public PropertyTreeViewColumn PropertyColumn
		{
			get
			{
				return (PropertyTreeViewColumn)DataGridView.Columns[0];
			}
		}

		public PropertyTreeViewColumn ValueColumn
		{
			get
			{
				return (PropertyTreeViewColumn)DataGridView.Columns[1];
			}
		}

		public virtual bool ColumnHeadersVisible
		{
			get
			{
				return DataGridView.ColumnHeadersVisible;
			}
			set
			{
				DataGridView.ColumnHeadersVisible = value;
			}
		}

		public virtual Color GridLineColor
		{
			get
			{
				return DataGridView.GridColor;
			}
			set
			{
				DataGridView.GridColor = value;
			}
		}

		/// <summary>
		/// These flags are read only while painting, so changing one does not repaint the grid by
		/// itself.
		/// </summary>
		public virtual bool ShowGridLines
		{
			get
			{
				return _showGridLines;
			}
			set
			{
				_showGridLines = value;
			}
		}

		public virtual bool ShowLines
		{
			get
			{
				return _showLines;
			}
			set
			{
				_showLines = value;
			}
		}

		public virtual bool ShowPlusMinus
		{
			get
			{
				return _showPlusMinus;
			}
			set
			{
				_showPlusMinus = value;
			}
		}

		public virtual int NodeIndent
		{
			get
			{
				return _nodeIndent;
			}
			set
			{
				_nodeIndent = value;
			}
		}

		/// <summary>
		/// Top-level nodes, meaning the children of the hidden root.
		/// </summary>
		public virtual PropertyTreeNodeCollection Nodes
		{
			get
			{
				return _rootNode.Nodes;
			}
		}

		public virtual System.Windows.Forms.DataGridView DataGridView
		{
			get
			{
				return _dataGridView;
			}
		}

		public virtual IPropertyTreeViewHandler Handler
		{
			get
			{
				return _handler;
			}
			set
			{
				_handler = value;
			}
		}

		public virtual ContextMenuStrip ContextMenu
		{
			get
			{
				return _contextMenu;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Runs ExpandAll on each top-level node; the hidden root is left as it is.
		/// </summary>
		public void Expand()
		{
			foreach (PropertyTreeNode node in Nodes)
			{
				node.ExpandAll();
			}
		}

		public void Collapse()
		{
			foreach (PropertyTreeNode node in Nodes)
			{
				node.CollapseAll();
			}
		}

		/// <summary>
		/// x and y are in the grid's client coordinates.
		/// </summary>
		public DataGridView.HitTestInfo HitTest(int x, int y)
		{
			return DataGridView.HitTest(x, y);
		}

		/// <summary>
		/// Returns null for any index outside 0..RowCount-1, including -1 for the header row. As a
		/// side effect it stores the index in node.RowIndex, and DrawPropertyCell reads that value
		/// to find the neighboring rows.
		/// </summary>
		public PropertyTreeNode GetPropertyTreeNode(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex > DataGridView.RowCount - 1)
			{
				return null;
			}

			PropertyTreeViewRow row = (PropertyTreeViewRow)DataGridView.Rows[rowIndex];
			PropertyTreeNode node = row.Node;
			node.RowIndex = rowIndex;

			return node;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The Fire* methods call the virtual hook first, so a derived class or the Handler (for
		/// example in OnBeforeAdd) has acted on the node before outside subscribers see it.
		/// </summary>
		internal void FireAfterAdd(object sender, PropertyTreeNodeEventArgs e)
		{
			OnAfterAdd(sender, e);

			if (AfterAdd != null)
			{
				AfterAdd(sender, e);
			}
		}

		internal void FireAfterRemove(object sender, PropertyTreeNodeEventArgs e)
		{
			OnAfterRemove(sender, e);

			if (AfterRemove != null)
			{
				AfterRemove(sender, e);
			}
		}

		internal void FireBeforeAdd(object sender, PropertyTreeNodeEventArgs e)
		{
			OnBeforeAdd(sender, e);

			if (BeforeAdd != null)
			{
				BeforeAdd(sender, e);
			}
		}

		internal void FireBeforeRemove(object sender, PropertyTreeNodeEventArgs e)
		{
			OnBeforeRemove(sender, e);

			if (BeforeRemove != null)
			{
				BeforeRemove(sender, e);
			}
		}

		internal void FireAfterExpand(object sender, PropertyTreeNodeEventArgs e)
		{
			OnAfterExpand(sender, e);

			if (AfterExpand != null)
			{
				AfterExpand(sender, e);
			}
		}

		internal void FireAfterCollapse(object sender, PropertyTreeNodeEventArgs e)
		{
			OnAfterCollapse(sender, e);

			if (AfterCollapse != null)
			{
				AfterCollapse(sender, e);
			}
		}

		internal void FireBeforeExpand(object sender, PropertyTreeNodeEventArgs e)
		{
			OnBeforeExpand(sender, e);

			if (BeforeExpand != null)
			{
				BeforeExpand(sender, e);
			}
		}

		internal void FireBeforeCollapse(object sender, PropertyTreeNodeEventArgs e)
		{
			OnBeforeCollapse(sender, e);

			if (BeforeCollapse != null)
			{
				BeforeCollapse(sender, e);
			}
		}

		/// <summary>
		/// OnPreNodeEditing fills e.EditType from the Handler first, so subscribers see that choice
		/// and can still replace it.
		/// </summary>
		internal void FirePreNodeEditing(object sender, PropertyTreeNodeEventArgs e)
		{
			OnPreNodeEditing(sender, e);

			if (PreNodeEditing != null)
			{
				PreNodeEditing(sender, e);
			}
		}

		internal void FireInitializeEditingControl(object sender, PropertyTreeViewInitializeEditingControlEventArgs e)
		{
			OnInitializeEditingControl(sender, e);

			if (InitializeEditingControl != null)
			{
				InitializeEditingControl(sender, e);
			}
		}

		#endregion

		#region Protected Methods

		protected virtual void OnNodeCellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
		{

		}

		protected virtual void OnAfterAdd(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		protected virtual void OnAfterRemove(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		protected virtual void OnAfterCollapse(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		protected virtual void OnAfterExpand(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		/// <summary>
		/// Lets the Handler set up a node before it is added; the member is spelled Intialize.
		/// </summary>
		protected virtual void OnBeforeAdd(object sender, PropertyTreeNodeEventArgs e)
		{
			if (Handler != null)
			{
				Handler.Intialize(e.Node);
			}
		}

		protected virtual void OnBeforeRemove(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		protected virtual void OnBeforeCollapse(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		protected virtual void OnBeforeExpand(object sender, PropertyTreeNodeEventArgs e)
		{

		}

		protected virtual void OnCurrentNodeChanged(object sender, PropertyTreeNodeEventArgs e)
		{
			
		}

		protected virtual void OnPreNodeEditing(object sender, PropertyTreeNodeEventArgs e)
		{			
			if (Handler != null)
			{
				e.EditType = Handler.ConstructEditingType(e.Node);				
			}
		}

		/// <summary>
		/// Passes the editing control, the node, the initial text and the style to the Handler so
		/// it can configure the editor.
		/// </summary>
		protected virtual void OnInitializeEditingControl(object sender, PropertyTreeViewInitializeEditingControlEventArgs e)
		{
			if (Handler != null)
			{
				Handler.InitializeEditingControl(e.EditingControl, e.Node, e.InitialFormattedValue, e.CellStyle);
			}
		}		

		/// <summary>
		/// A click in the name column toggles the node only if the mouse lies inside the plus/minus
		/// box. The box is placed exactly where DrawPropertyCell draws it: cell X + 3 + indent,
		/// cell Y + 3, ExpandSize square. At level 2, NodeIndent 15, cell X 0 and ExpandSize 8, it
		/// covers x 33 to 40.
		/// </summary>
		protected virtual void OnNodeCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				PropertyTreeNode node = this.GetPropertyTreeNode(e.RowIndex);

				if (e.ColumnIndex == 0) // Name Column
				{
					DataGridView.SuspendLayout();

					// DataGridViewCellEventArgs carries no coordinates, so the current mouse
					// position is read and converted to grid coordinates.
					Point currentMousePostion = DataGridView.PointToClient(Control.MousePosition);
					Rectangle cellBounds = DataGridView.GetCellDisplayRectangle(0, e.RowIndex, false);
					Rectangle plusBounds = new Rectangle(cellBounds.X + 3 + GetNodeIndent(node), cellBounds.Y + 3, ExpandSize, ExpandSize);

					if (plusBounds.Contains(currentMousePostion))
					{
						if (node.IsExpanded)
						{
							node.Collapse();
						}
						else
						{
							node.Expand();
						}
					}

					DataGridView.ResumeLayout(true);
				}
				else if (e.ColumnIndex == 1) // Value Column
				{
					// A single click on an editable value cell makes it current and opens the
					// editor with all text selected.
					if (!node.ReadOnly)
					{							
						this.DataGridView.CurrentCell = this.DataGridView[e.ColumnIndex, e.RowIndex];
						this.DataGridView.BeginEdit(true);
					}
				}
			}
		}

		/// <summary>
		/// A double click on any data row expands or collapses the whole subtree, not just one
		/// level.
		/// </summary>
		protected virtual void OnNodeCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				DataGridView.SuspendLayout();

				PropertyTreeNode node = this.GetPropertyTreeNode(e.RowIndex);
				if (node.IsExpanded)
				{
					node.CollapseAll();
				}
				else
				{
					node.ExpandAll();
				}

				DataGridView.ResumeLayout(true);
			}
		}

		protected virtual void OnCurrentNodeCellChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Custom nodes are checked against the editing control's CustomEditingValue while an
		/// editor is open, or otherwise against the node's stored Value and Data; other nodes are
		/// checked against the formatted text. Setting Cancel keeps the cell from being committed.
		/// </summary>
		protected virtual void OnNodeCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (Handler != null)
			{
				PropertyTreeNode node = this.GetPropertyTreeNode(e.RowIndex);

				if (node.DataType == PropertyTreeNodeDataType.Custom)
				{
					if (DataGridView.EditingControl != null)
					{
						e.Cancel = !Handler.Validate(node, ((DataGridViewCustomEditingControl)DataGridView.EditingControl).CustomEditingValue);
					}
					else
					{
						e.Cancel = !Handler.Validate(node, new DataGridViewCustomEditingValue(node.Value, node.Data));
					}
				}
				else
				{
					e.Cancel = !Handler.Validate(node, e.FormattedValue);
				}
			}
		}

		/// <summary>
		/// The Handler gets the first chance to parse, and a null result counts as not parsed.
		/// Custom nodes then fall back to the editor's CustomEditingValue; other types are left to
		/// the grid's default parsing.
		/// </summary>
		protected virtual void OnNodeCellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			if (Handler != null)
			{
				PropertyTreeNode node = GetPropertyTreeNode(e.RowIndex);
				object value = Handler.ParseValue(node, (IDataGridViewEditingControl)DataGridView.EditingControl);
				if (value != null)
				{
					e.Value = value;
					e.ParsingApplied = true;
				}
			}

			if (!e.ParsingApplied)
			{
				PropertyTreeNode node = this.GetPropertyTreeNode(e.RowIndex);
				if (node.DataType == PropertyTreeNodeDataType.Custom)
				{					
					e.Value = ((DataGridViewCustomEditingControl)DataGridView.EditingControl).CustomEditingValue;
					e.ParsingApplied = true;
				}
			}
		}

		/// <summary>
		/// Reached only for value cells in data rows, and only when no subscriber has already
		/// applied formatting.
		/// </summary>
		protected virtual void OnNodeCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (Handler != null)
			{
				PropertyTreeNode node = this.GetPropertyTreeNode(e.RowIndex);
				Handler.FormatValue(node, e);
			}
		}

		protected virtual void OnNodeCellToolTipNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
		{
			
		}

		protected virtual void OnNodeCellValidated(object sender, DataGridViewCellEventArgs e)
		{			
		}

		protected virtual void OnNodeRowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{			
		}

		protected virtual void OnNodeRowValidated(object sender, DataGridViewCellEventArgs e)
		{				
		}

		protected virtual void OnNodeRowPrePainting(object sender, DataGridViewRowPrePaintEventArgs e)
		{
		}

		protected virtual void OnNodeRowPostPainting(object sender, DataGridViewRowPostPaintEventArgs e)
		{			
		}

		/// <summary>
		/// Only name cells in data rows are painted here, using the selection colors when the cell
		/// is selected. Compound nodes get no vertical line on the right edge of the cell. Handled
		/// suppresses the grid's own painting of that cell.
		/// </summary>
		protected virtual void OnNodeCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.ColumnIndex == 0 && e.RowIndex >= 0) // Name Column
			{
				if ((e.State & DataGridViewElementStates.Selected) != 0)
				{
					DrawPropertyCell(e.Graphics, e.CellStyle.SelectionBackColor, e.CellStyle.SelectionForeColor, e.CellStyle.Font, e.CellBounds, GetPropertyTreeNode(e.RowIndex), true);
				}
				else
				{
					DrawPropertyCell(e.Graphics, e.CellStyle.BackColor, e.CellStyle.ForeColor, e.CellStyle.Font, e.CellBounds, GetPropertyTreeNode(e.RowIndex), false);
				}

				// draw grid
				if (ShowGridLines)
				{
					using (Pen pen = new Pen(this.DataGridView.GridColor))
					{
						e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
						if (this.GetPropertyTreeNode(e.RowIndex).NodeType != PropertyTreeNodeType.Compound)
						{
							e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
						}
					}
				}

				e.Handled = true;
			}
		}

		protected virtual void OnNodeCellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{			
			// A drag that was armed but whose left button has since been released is dropped.
			if (_dragStart && (e.Button & MouseButtons.Left) == 0)
			{
				_dragStart = false;
			}

			if (_dragStart)
			{				
				// Once the mouse leaves _dragBounds, the floating window is sized and filled, then
				// DoDragDrop runs. It returns only after the drop or cancel, which
				// QueryContinueDrag handles.
				if (!_dragBounds.Contains(e.Location))
				{
					Rectangle cellDisplayBounds = _dataGridView.GetCellDisplayRectangle(0, e.RowIndex, false);
					Rectangle cellScreenBounds = _dataGridView.RectangleToScreen(cellDisplayBounds);

					_dragForm.UpdateLocation(new Point(Cursor.Position.X, Cursor.Position.Y - 5));
					// The cursor offset is stored so QueryContinueDrag can keep the window at the
					// same position relative to the cursor.
					_dragForm.CursorXDifference = Cursor.Position.X - _dragForm.Location.X;
					_dragForm.CursorYDifference = Cursor.Position.Y - _dragForm.Location.Y;
					_dragForm.BackColor = _dataGridView.BackColor;
					// The window must be resized before the bitmap is made, because
					// CreateCellDisplayBitmap sizes it from the window's client area.
					_dragForm.ChangeSize(cellScreenBounds.Size);
					_dragForm.DisplayBitmap = CreateCellDisplayBitmap(e.RowIndex);
					_dragForm.ShowForm();

					PropertyTreeNode node = GetPropertyTreeNode(e.RowIndex);
					// DragOver looks up the node by this same format name.
					_dataGridView.DoDragDrop(new DataObject("PropertyTreeNode_Move", node), DragDropEffects.Copy | DragDropEffects.Move);
				}
			}
			else if (e.RowIndex != _oldToolTipRowIndex && e.RowIndex > -1)
			{
				Rectangle rowBounds = _dataGridView.GetRowDisplayRectangle(e.RowIndex, false);
				rowBounds = _dataGridView.RectangleToScreen(rowBounds);

				Rectangle rowBoundsTwo = rowBounds;
				// The row is shrunk by 3 pixels on every side, e.g. 100x20 becomes 94x14. The
				// timer starts only well inside an unselected row, and the tooltip is hidden on
				// the 3-pixel border.
				rowBoundsTwo.Inflate(-3, -3);

				if (rowBoundsTwo.Contains(Cursor.Position))
				{
					if ((_dataGridView.Rows[e.RowIndex].State & DataGridViewElementStates.Selected) == 0)
					{
						_oldToolTipRowIndex = e.RowIndex;

						_contentTimer.Enabled = true;
					}
				}
				else if (rowBounds.Contains(Cursor.Position))
				{
					_tooltipContent.Hide((IWin32Window)FindForm());
				}
			}
		}

		protected virtual void OnNodeMouseMove(object sender, MouseEventArgs e)
		{
		}

		protected virtual void OnNodeValueChanged(object sender, DataGridViewCellValueEventArgs e)
		{
		}

		/// <summary>
		/// At the default NodeIndent of 15, level 0 gives 0 and level 2 gives 30; the hidden root
		/// at level -1 would give -15.
		/// </summary>
		protected virtual int GetNodeIndent(PropertyTreeNode node)
		{
			return node.Level * NodeIndent;
		}

		#endregion

		#region Private Methods - Event Handlers

		/// <summary>
		/// The wrappers for click, double-click, current-cell change and context menu run the
		/// virtual hook before the public event.
		/// </summary>
		private void _dataGridView_CurrentCellChanged(object sender, EventArgs e)
		{
			OnCurrentNodeCellChanged(sender, e);

			if (CurrentNodeCellChanged != null)
			{
				CurrentNodeCellChanged(sender, e);
			}
		}

		private void _dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			OnNodeCellClick(sender, e);

			if (NodeCellClick != null)
			{
				NodeCellClick(sender, e);
			}
		}

		private void _dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			OnNodeCellDoubleClick(sender, e);

			if (NodeCellDoubleClick != null)
			{
				NodeCellDoubleClick(sender, e);
			}
		}

		/// <summary>
		/// A subscriber that sets Handled replaces the built-in name-cell painting.
		/// </summary>
		private void _dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (NodeCellPainting != null)
			{
				NodeCellPainting(sender, e);
				if (e.Handled)
				{
					return;
				}
			}

			OnNodeCellPainting(sender, e);
		}

		private void _dataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			if (NodeRowPrePaint != null)
			{
				NodeRowPrePaint(sender, e);
				if (e.Handled)
				{
					return;
				}
			}

			OnNodeRowPrePainting(sender, e);
		}

		/// <summary>
		/// In virtual mode the grid requests each displayed value. Column 0 shows DisplayName, and
		/// column 1 shows Value, or for Custom nodes a DataGridViewCustomEditingValue that carries
		/// both Value and Data to the editor. Rows with no node stay blank.
		/// </summary>
		private void _dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			PropertyTreeNode node = ((PropertyTreeViewRow)DataGridView.Rows[e.RowIndex]).Node;
			if (node == null)
			{
				return;
			}

			switch (e.ColumnIndex)
			{
				case 0:
					e.Value = node.DisplayName;
					break;
				case 1:
					if (node.DataType == PropertyTreeNodeDataType.Custom)
					{
						e.Value = new DataGridViewCustomEditingValue(node.Value, node.Data);
					}
					else
					{
						e.Value = node.Value;
					}
					break;
			}
		}

		/// <summary>
		/// Only column 1 is written back. Custom values are split into Data (EditValue) and Value
		/// (DisplayValue), and other types are cast to string, so parsing must produce a string.
		/// </summary>
		private void _dataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			PropertyTreeNode node = ((PropertyTreeViewRow)DataGridView.Rows[e.RowIndex]).Node;
			if (node == null)
			{
				return;
			}

			int colIndex = e.ColumnIndex;
			switch (colIndex)
			{
				case 1:
					if (node.DataType == PropertyTreeNodeDataType.Custom)
					{
						node.Data = ((DataGridViewCustomEditingValue)e.Value).EditValue;
						node.Value = ((DataGridViewCustomEditingValue)e.Value).DisplayValue;
					}
					else
					{
						node.Value = (string)e.Value;
					}
					break;
			}

			OnNodeValueChanged(sender, e);

			if (NodeValueChanged != null)
			{
				NodeValueChanged(sender, e);
			}
		}

		/// <summary>
		/// Handling DataError keeps the grid from showing its default error dialog; the message is
		/// only written to the console.
		/// </summary>
		private void _dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			System.Console.WriteLine(e.Exception.Message);
		}

		private void _dataGridView_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			if (NodeCellParsing != null)
			{
				NodeCellParsing(sender, e);
				if (e.ParsingApplied)
				{
					return;
				}
			}

			OnNodeCellParsing(sender, e);
		}

		private void _dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (NodeCellValidating != null)
			{
				NodeCellValidating(sender, e);
				if (e.Cancel)
				{
					return;
				}
			}

			OnNodeCellValidating(sender, e);
		}

		/// <summary>
		/// Formatting hooks run only for the value column and never for the header row.
		/// </summary>
		private void _dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex == 1 && e.RowIndex > -1)
			{
				if (NodeCellFormatting != null)
				{
					NodeCellFormatting(sender, e);
					if (e.FormattingApplied)
					{
						return;
					}
				}

				OnNodeCellFormatting(sender, e);
			}
		}

		/// <summary>
		/// Unlike the other wrappers, any subscriber here replaces the virtual hook entirely.
		/// </summary>
		private void _dataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (NodeCellToolTipNeeded != null)
			{
				NodeCellToolTipNeeded(sender, e);
			}
			else
			{
				OnNodeCellToolTipNeeded(sender, e);
			}
		}

		private void _dataGridView_DragDrop(object sender, DragEventArgs e)
		{
			// The destination is the row under the drop point and the source is the row stored at
			// mouse down; dropping on the same row does nothing.
			Point clientCordinates = _dataGridView.PointToClient(new Point(e.X, e.Y));
			DataGridView.HitTestInfo info = _dataGridView.HitTest(clientCordinates.X, clientCordinates.Y);
			int srcIndex = _dragRowIndex;
			int dstIndex = info.RowIndex;

			if (srcIndex == dstIndex)
			{
				return;
			}

			PropertyTreeNode srcNode = GetPropertyTreeNode(srcIndex);
			PropertyTreeNode dstNode = GetPropertyTreeNode(dstIndex);
		}

		/// <summary>
		/// A move is allowed only onto a different node at the same level that is either top-level
		/// or shares the source's parent. Two children of one parent give Move, while a child over
		/// its own parent gives None because their levels differ.
		/// </summary>
		private void _dataGridView_DragOver(object sender, DragEventArgs e)
		{
			PropertyTreeNode srcNode = (PropertyTreeNode)e.Data.GetData("PropertyTreeNode_Move");
			if (srcNode != null)
			{
				Point cursorPoint = _dataGridView.PointToClient(new Point(e.X, e.Y));
				DataGridView.HitTestInfo info = _dataGridView.HitTest(cursorPoint.X, cursorPoint.Y);
				PropertyTreeNode dstNode = GetPropertyTreeNode(info.RowIndex);
				if (dstNode != null)
				{
					if (srcNode == dstNode)
					{
						e.Effect = DragDropEffects.None;
						return;
					}

					if (srcNode.Level == dstNode.Level)
					{
						if (srcNode.Level == 0)
						{
							e.Effect = DragDropEffects.Move;
						}
						else
						{
							if (srcNode.Parent == dstNode.Parent)
							{
								e.Effect = DragDropEffects.Move;
							}
							else
							{
								e.Effect = DragDropEffects.None;
							}
						}
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// While a move or copy is possible the arrow cursor is forced, since the floating window
		/// already shows what is being dragged.
		/// </summary>
		private void _dataGridView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if (e.Effect == DragDropEffects.Move || e.Effect == DragDropEffects.Copy)
			{
				e.UseDefaultCursors = false;
				Cursor.Current = Cursors.Arrow;
			}
			else
			{
				e.UseDefaultCursors = true;
			}
		}

		/// <summary>
		/// On drop or cancel the floating window is hidden and the drag flag cleared; otherwise the
		/// window follows the cursor using the stored offsets.
		/// </summary>
		private void _dataGridView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			if (e.Action == DragAction.Drop || e.Action == DragAction.Cancel)
			{
				_dragForm.Hide();
				_dragStart = false;
			}
			else
			{
				_dragForm.Location = new Point(Cursor.Position.X - _dragForm.CursorXDifference, Cursor.Position.Y - _dragForm.CursorYDifference);
			}
		}

		private void _dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{	
			// A drag is armed only for a left press on a data row's name cell when CanDrag is set.
			// With a 4x4 DragSize and a press at (50,10), _dragBounds spans (46,6) with size 8x8.
			if (CanDrag && e.RowIndex > -1 && e.Button == MouseButtons.Left && e.ColumnIndex == 0) // Name Column
			{
				_dragStart = true;
				_dragStartPoint = e.Location;
				_dragRowIndex = e.RowIndex;

				// creat a rectangle around the mouse poistion
				_dragBounds = new Rectangle(e.X - SystemInformation.DragSize.Width, e.Y - SystemInformation.DragSize.Height, SystemInformation.DragSize.Width * 2, SystemInformation.DragSize.Height * 2);
			}
		}

		private void _dataGridView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{
			OnNodeCellMouseMove(sender, e);
		}

		private void _dataGridView_MouseLeave(object sender, EventArgs e)
		{		
			_maskRowForm.Visible = false;
		}

		private void _dataGridView_MouseMove(object sender, MouseEventArgs e)
		{
			OnNodeMouseMove(sender, e);
		}

		private void _dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// The mask window is hidden while a cell is being edited.
			_showMaskRowForm = false;
			_maskRowForm.Visible = false;
		}

		private void _dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			_showMaskRowForm = true;
		}

		private void _dataGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
		{
			OnNodeCellContextMenuStripNeeded(sender, e);
			if (NodeCellContextMenuStripNeeded != null)
			{
				NodeCellContextMenuStripNeeded(sender, e);
			}
		}

		private void _contextMenu_Opening(object sender, CancelEventArgs e)
		{
			// Cancelling here stops an empty context menu from appearing.
			if (_contextMenu.Items.Count == 0)
			{
				e.Cancel = true;
			}
		}

		private void _toolTipTimer_Tick(object sender, EventArgs e)
		{
			// The timer is one-shot: it disables itself and is re-armed by OnNodeCellMouseMove.
			_contentTimer.Enabled = false;

			if (NodeOverviewContentNeeded != null)
			{
				Point mouseLocation = DataGridView.PointToClient(Cursor.Position);
				// The row is found again from the current cursor, which may no longer be the row
				// that armed the timer.
				DataGridView.HitTestInfo info = DataGridView.HitTest(mouseLocation.X, mouseLocation.Y);
				if (info.RowIndex > -1)
				{
					PropertyTreeNode node = ((PropertyTreeViewRow)DataGridView.Rows[info.RowIndex]).Node;
					PropertyTreeViewNodeOverviewContentNeededEventArgs args = new PropertyTreeViewNodeOverviewContentNeededEventArgs(node);
					NodeOverviewContentNeeded(this, args);

					string content = args.Content;
					// Content that is null or only whitespace is not shown, and nothing is shown
					// unless the control sits on a form. The tooltip is placed 5 pixels right of
					// and 50 pixels below the cursor.
					if (content != null && !string.IsNullOrEmpty(content.Trim()))
					{
                        if (FindForm() != null)
                        {
						    _tooltipContent.Show(content, (IWin32Window)FindForm(), ((Control)FindForm()).PointToClient(new Point(Control.MousePosition.X + 5, Control.MousePosition.Y + 50)));
						}
					}
				}
			}
		}

		#endregion

		#region Private Methods - General

		private void InitializeMember()
		{
			// The default root starts expanded and loaded, unlike one assigned through RootNode,
			// so Nodes can be used before any root is assigned.
			_rootNode = new PropertyTreeNode(this);
			_rootNode.Level = -1;
			_rootNode.IsExpanded = true;
			_rootNode.IsLoaded = true;

			_dragForm = new FloatingWindow();
			_maskRowForm = new FloatingWindow();
			_contentWindow = new PopupWindow();
			_contentOverview = new PopupHtmlOverview();
			_contentWindow.PopupControl = _contentOverview;

			// The icon size follows ImagesSize, e.g. 16 pixels at normal DPI or 24 at scale 1.5.
			_warningIcon = (new Icon(CommonRes.display_errors, new Size(ImagesSize, ImagesSize))).ToBitmap();
		}

		/// <summary>
		/// Paints the row's name cell into a bitmap the size of the drag window, using the grid's
		/// default unselected colors, and always adds both the bottom and right grid lines.
		/// </summary>
		private Bitmap CreateCellDisplayBitmap(int rowIndex)
		{
			Rectangle bounds = _dragForm.ClientRectangle;
			Bitmap displayBitmap = new Bitmap(bounds.Size.Width, bounds.Size.Height);

			using (Graphics g = Graphics.FromImage(displayBitmap))
			{
				DrawPropertyCell(g, _dataGridView.DefaultCellStyle.BackColor, _dataGridView.DefaultCellStyle.ForeColor, _dataGridView.DefaultCellStyle.Font, bounds, GetPropertyTreeNode(rowIndex), false);

				// draw grid
				using (Pen pen = new Pen(_dataGridView.GridColor))
				{
					g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
					g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom);
				}
			}

			return displayBitmap;
		}

		/// <summary>
		/// Returns a bitmap the size of bounds, filled blue and outlined in white.
		/// </summary>
		private Bitmap CreateMaskBitmap(Rectangle bounds)
		{
			Bitmap maskBitmap = new Bitmap(bounds.Size.Width, bounds.Size.Height);

			using (Graphics g = Graphics.FromImage(maskBitmap))
			{
				g.FillRectangle(Brushes.Blue, bounds);
				g.DrawRectangle(Pens.White, bounds);
			}

			return maskBitmap;
		}

		/// <summary>
		/// Paints the background, then the tree connector lines, the plus/minus box and the name.
		/// Connector x positions sit 10 pixels left of the node's indent, and neighbors are found
		/// from node.RowIndex, which the caller's GetPropertyTreeNode has just refreshed.
		/// </summary>
		private void DrawPropertyCell(Graphics g, Color backColor, Color foreColor, Font font, Rectangle cellBounds, PropertyTreeNode node, bool isSelected)
		{
			using (Brush backBrush = new SolidBrush(backColor))
			using (Brush foreBrush = new SolidBrush(foreColor))
			using (Pen backPen = new Pen(backColor))
			using (Pen forePen = new Pen(foreColor))
			{
				// draw cell background
				g.FillRectangle(backBrush, cellBounds);

				if (node == null)
				{
					return;
				}

				int x = cellBounds.X;
				int y = cellBounds.Y;
				int indentX = GetNodeIndent(node);
				int txtStartPos = indentX + RowTextOffset;

				// At level 1 with indent 15, p1-p2 is a vertical at x 5 from the row top down to
				// y+7, and p2-p4 runs across to x 18. p5 = (22, y+11) is the bottom centre of an
				// 8-pixel box drawn at 18..26.
				Point p1 = new Point(indentX - 10, y);
				Point p2 = new Point(indentX - 10, y + 3 + 4);
				Point p3 = new Point(indentX - 10, y + cellBounds.Height);
				Point p4 = new Point(indentX + 3, y + 3 + 4);
				Point p5 = new Point(indentX + 3 + 4, y + 3 + 8);
				Point p6 = new Point(indentX + 3 + 4, y + cellBounds.Height);

				// draw lines
				if (ShowLines)
				{
					if (node.Level > 0)
					{
						// connect to previous row
						PropertyTreeNode prevRow = GetPropertyTreeNode(node.RowIndex - 1);
						if (prevRow != null)
						{
							if (prevRow.Level == node.Level)
							{
								g.DrawLine(forePen, p1, p2);
								g.DrawLine(forePen, p2, p4);
							}
							else
							{
								g.DrawLine(forePen, p1, p2);
								g.DrawLine(forePen, p2, p4);							
							}
						}

						// connect to next row
						PropertyTreeNode nextRow = GetPropertyTreeNode(node.RowIndex + 1);
						if (nextRow != null)
						{
							if (nextRow.Level == node.Level)
							{
								g.DrawLine(forePen, p2, p3);
							}
							else if (nextRow.Level > node.Level)
							{
								if (nextRow.Visible)
								{
									g.DrawLine(forePen, p5, p6);
								}
							}
						}

						// Walks from the node up through its ancestors and draws a full-height
						// vertical at each one's connector column when that one has a following
						// sibling, so lines to later siblings pass through this row.
						PropertyTreeNode parent = node;
						do
						{
							PropertyTreeNode next = parent.NextSiblingNode;
							if (next != null)
							{
								g.DrawLine(forePen, new Point(this.GetNodeIndent(parent) - 10, y), new Point(this.GetNodeIndent(parent) - 10, y + cellBounds.Height));
							}

							parent = parent.Parent;
						} while (parent != null);
					}
					else if (node.Level == 0)
					{
						PropertyTreeNode nextRow = GetPropertyTreeNode(node.RowIndex + 1);
						if (nextRow != null)
						{
							if (nextRow.Level > node.Level)
							{
								if (nextRow.Visible)
								{
									g.DrawLine(forePen, p5, p6);
								}
							}
						}
					}
				}
									
				// A box is drawn only for nodes with children: a minus when expanded, a plus when
				// collapsed.
				if (ShowPlusMinus && node.Nodes.Count > 0)
				{
					if (node.IsExpanded)
					{
						DrawMinus(g, forePen, new Rectangle(x + 3 + indentX, y + 3, ExpandSize, ExpandSize));
					}
					else
					{
						DrawPlus(g, forePen, new Rectangle(x + 3 + indentX, y + 3, ExpandSize, ExpandSize));
					}
				}
				
				// draw name
				if (node.DisplayName != null)
				{
					// The text starts at cell X + 2 + indent + RowTextOffset, e.g. 0 + 2 + 15 + 15
					// = 32 for a level-1 node.
					g.DrawString(node.DisplayName, font, foreBrush, cellBounds.X + 2 + txtStartPos, cellBounds.Y + 2, StringFormat.GenericDefault);
				}
			}
		}

		/// <summary>
		/// For an 8x8 box at (3,3), the bar runs from x 5 to 9 at y 7.
		/// </summary>
		protected void DrawMinus(Graphics g, Pen pen, Rectangle rect)
		{
			g.DrawRectangle(pen, rect);
			g.DrawLine(pen, new Point(rect.X + rect.Width/4, rect.Y + rect.Height/2), new Point(rect.X + rect.Width/4 + rect.Width/2, rect.Y + rect.Height/2));
		}

		/// <summary>
		/// Adds a vertical bar to the minus shape; for the same 8x8 box at (3,3) it runs at x 7
		/// from y 5 to 9.
		/// </summary>
		protected void DrawPlus(Graphics g, Pen pen, Rectangle rect)
		{
			g.DrawRectangle(pen, rect);
			g.DrawLine(pen, new Point(rect.X + rect.Width/4, rect.Y + rect.Height/2), new Point(rect.X + rect.Width/4 + rect.Width/2, rect.Y + rect.Height/2));
			g.DrawLine(pen, new Point(rect.X + rect.Width/2, rect.Y + rect.Height/4), new Point(rect.X + rect.Width/2, rect.Y + rect.Height/4 + rect.Height/2));
		}

		#endregion
	}
}
