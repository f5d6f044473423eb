/*
 * Provides the takeoff view's properties tree list on top of PropertiesTreeList, with DevExpress
 * tree list hit tests, header drawing and tooltips. The constructor sets colors, builds a hint
 * controller and a Copy / Reset Cell / Properties context menu, and hooks mouse and editor events.
 * A right-click picks the menu from what was hit. A left-click on a child column header cycles its
 * parent's sort order and records the last clicked column, which header drawing reads to place the
 * sort glyph on the merged parent header. Hovering over an overridden value shows a hint, and
 * Reset Cell sends a ResetValueCommand through the core's command event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Control;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils;
using Autodesk.Takeoff.Core.PropertiesPalette.Resources;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.PropertiesPalette.TakeoffProperties
{
    public class TakeoffPropertiesControl : PropertiesTreeList, IPropertiesControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        ITakeoffCore mTakeoffCore;
        /// <summary>
        /// The three menu items are kept so ValidateContextMenu can enable or disable them each
        /// time the cell menu is about to open.
        /// </summary>
        ToolStripMenuItem mCopyItem;
        ToolStripMenuItem mResetCellItem;
        ToolStripMenuItem mPropertiesItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TakeoffPropertiesControl));
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            //
            // TakeoffPropertiesControl
            //
            this.OptionsBehavior.Editable = true;
            this.OptionsBehavior.ImmediateEditor = false;
            this.OptionsBehavior.MoveOnEdit = false;
            this.OptionsBehavior.ShowToolTips = false;
            this.OptionsMenu.EnableColumnMenu = false;
            this.OptionsMenu.EnableFooterMenu = false;
            this.OptionsView.AutoWidth = false;
            this.OptionsView.ShowFocusedFrame = false;
            this.OptionsView.ShowHorzLines = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowVertLines = false;

            this.OptionsSelection.MultiSelect = false;
            this.OptionsSelection.EnableAppearanceFocusedCell = true;
            this.OptionsSelection.EnableAppearanceFocusedRow = false;
            resources.ApplyResources(this, "$this");
            this.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
        public TakeoffPropertiesControl(ITakeoffCore takeoffCore)
            :base(takeoffCore)
        {
            InitializeComponent();

            // These colors are set after InitializeComponent, so they win over any appearance the
            // designer resources applied.
            Appearance.Empty.BackColor = CommonBackColor.Color;
            Appearance.Empty.Options.UseBackColor = true;
            Appearance.HorzLine.BackColor = Color.White;
            Appearance.HorzLine.Options.UseBackColor = true;
            Appearance.Row.BackColor = Color.Gainsboro;
            Appearance.Row.Options.UseBackColor = true;
            Appearance.VertLine.BackColor = Color.White;
            Appearance.VertLine.Options.UseBackColor = true;

            //Show overridden Value with Tip window 
            mOverriddenValueToolTip = new DevExpress.Utils.ToolTipController(new Container());
            mOverriddenValueToolTip.Appearance.BackColor = System.Drawing.Color.LightGoldenrodYellow;

            NoneAvailable = true;

            mTakeoffCore = takeoffCore;
            mEditorContextMenu = new TakeoffContextMenuStrip();
            // Menu order is Copy, Reset Cell, a separator, then Properties.
            mCopyItem = mEditorContextMenu.AddMenuItem(PropertiesPaletteResources.STR_CONTEXT_COPY,
                                                            new EventHandler(OnCopyMenuClick));
            mResetCellItem = mEditorContextMenu.AddMenuItem(PropertiesPaletteResources.STR_CONTEXT_RESETCELL,
                                                                 new EventHandler(OnResetCellMenuClick));
            mEditorContextMenu.AddSeparator();
            mPropertiesItem = mEditorContextMenu.AddMenuItem(PropertiesPaletteResources.STR_CONTEXT_PROPERTIES,
                                                                  new EventHandler(OnPropertiesMenuClick));

            // Opening an in-place editor hides any overridden-value hint so it does not sit over
            // the editor.
            this.ShownEditor += new EventHandler(TakeoffPropertiesControl_ShownEditor);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TakeoffPropertiesControl_MouseDown);
            this.MouseMove += new MouseEventHandler(TakeoffPropertiesControl_MouseMove);
            this.MouseLeave += new System.EventHandler(this.TakeoffPropertiesControl_MouseLeave);
        }

        /// <summary>
        /// The context menu is cleared on every press, so a left-click or a right-click on anything
        /// else leaves no menu. With at least one property row, a right-click on a cell shows the
        /// editor menu after its items are re-enabled, and a right-click on a column header, header
        /// button, edge or corner shows the columns menu.
        /// </summary>
        private void TakeoffPropertiesControl_MouseDown(object sender, MouseEventArgs e)
        {
            ContextMenuStrip = null;

            if (e.Button == MouseButtons.Right)
            {
                DevExpress.XtraTreeList.TreeListHitInfo info;
                info = CalcHitInfo(e.Location);
                // A null hit result means there is nothing to decide on, so no menu is shown.
                if (info == null)
                {
                    return;
                }

                if (PropsCount > 0)
                {
                    if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
                    {
                        ValidateContextMenu();
                        ContextMenuStrip = mEditorContextMenu;
                    }
                    else if ((info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column)
                        || (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnButton)
                        || (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge)
                        || (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnRightBottom))
                    {
                        ContextMenuStrip = ColumnsMenuStrip;
                    }
                }
            }
        }
        private void OnCopyMenuClick(object sender, EventArgs args)
        {
            CopyFromEditorToClipboard();
        }
        /// <summary>
        /// The property editor fills three dictionaries through ref: value types per entity,
        /// quantity types per entity and instance properties per takeoff object. These are wrapped
        /// in a ResetValueCommand from the undoable commands namespace and handed to the core's
        /// command event rather than applied here. If the editor, its core or the takeoff instance
        /// is null, the click does nothing.
        /// </summary>
        private void OnResetCellMenuClick(object sender, EventArgs args)
        {
            IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> valuesDict =
                new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityDict =
                new Dictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>>();
            IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> instancePropertiesDict =
                new Dictionary<ITakeoffObject, ICollection<InstanceDwfProperty>>();
			if (PropertyEditor != null && PropertyEditor.TakeoffCore != null && PropertyEditor.TakeoffCore.TakeoffInstance != null)
			{
				PropertyEditor.GetSelectedValueCells(ref valuesDict, ref quantityDict, ref instancePropertiesDict);
				ResetValueCommand resetCommand = new ResetValueCommand(PropertyEditor.TakeoffCore.TakeoffInstance,
																	   valuesDict, quantityDict, instancePropertiesDict);
				PropertyEditor.TakeoffCore.OnCommandEvent(resetCommand);
			}

        }
        private void OnPropertiesMenuClick(object sender, EventArgs args)
        {
            ShowPropertiesForSelectedCells();
        }


        /// <summary>
        /// Supplies a TakeoffPropertyEditor as this palette's editor, built on the same core passed
        /// to the constructor.
        /// </summary>
        internal override PropertyEditor CreatePropertyEditor(ITakeoffCore takeoffCore)
        {
            return new TakeoffPropertyEditor(takeoffCore);
        }


        private TakeoffContextMenuStrip mEditorContextMenu;
        public override string Title
        {
            get { return PropertiesPaletteResources.STR_TAKEOFFTABNAME; }
        }

        /// <summary>
        /// The properties palette's view: this control shows the takeoff view.
        /// </summary>
        public PropertiesViewType CurrentDocumentViewType { get; set; } = PropertiesViewType.Takeoff;

        /// <summary>
        /// True whenever the control is not visible.
        /// </summary>
        public bool IsHide
        {
            get { return !Visible; }
        }

        /// <summary>
        /// The rows are asked for again from the palette's data vendor.
        /// </summary>
        public void RefreshUI()
        {
            // With no data vendor attached, the refresh is skipped.
            if (DataVendor != null)
            {
                DataVendor.RequestProperties();
            }
        }

        /// <summary>
        /// Header drawing reads this to place the sort glyph. For a child column, the value set on
        /// a click is its parent; for a column without a parent, it is the column itself.
        /// </summary>
        protected TakeoffTreeListColumn LastClickedColumn
        {
            get { return mLastLeftButtonClickedColumn; }
            set { mLastLeftButtonClickedColumn = value; }
        }
        private TakeoffTreeListColumn mLastLeftButtonClickedColumn = null;

        /// <summary>
        /// Only left-clicks on a column header are handled here; everything still goes on to the
        /// base handler. For a child column, the parent's sort order cycles None to Ascending,
        /// Ascending to Descending, and Descending back to Ascending, so a click never returns it
        /// to None. For example, three clicks starting from None give Ascending, Descending,
        /// Ascending.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DevExpress.XtraTreeList.TreeListHitInfo info;
                info = CalcHitInfo(e.Location);
                if (info != null)
                {
                    if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column && info.Column != null)
                    {
                        TakeoffTreeListColumn col = info.Column as TakeoffTreeListColumn;
                        if (col != null && col.Parent != null)
                        {
                            if (col.Parent.SortOrder == SortOrder.None)
                            {
                                col.Parent.SortOrder = SortOrder.Ascending;
                            }
                            else if (col.Parent.SortOrder == SortOrder.Ascending)
                            {
                                col.Parent.SortOrder = SortOrder.Descending;
                            }
                            else
                            {
                                col.Parent.SortOrder = SortOrder.Ascending;
                            }
                            if (LastClickedColumn != col.Parent)
                                LastClickedColumn = col.Parent;
                        }
                        else
                        {
                            // A column without a parent is only recorded; its sorting is left to
                            // the base handler.
                            LastClickedColumn = col;
                        }
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A child column paints its parent's header across the parent's bounds: background, then
        /// the caption centered and trimmed with an ellipsis. Handled is set so the default header
        /// is not drawn over it. Takeoff columns without a parent use the base drawing.
        /// </summary>
        protected override void OnCustomeDrawColumnHeader(DevExpress.XtraTreeList.CustomDrawColumnHeaderEventArgs e)
        {
            TakeoffTreeListColumn col = e.Column as TakeoffTreeListColumn;
            if (col != null && col.Parent != null)
            {
                Graphics g = e.Graphics;
                StringFormat sf = e.Appearance.GetStringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;

                Rectangle bounds = col.Parent.Bounds;
                Point p = this.PointToClient(Cursor.Position);
                DevExpress.Utils.Drawing.ObjectState state = col.Parent.State;
                Point  pnt = new Point(bounds.X + bounds.Width - 13, bounds.Y + bounds.Height - 13);
                this.DrawHeaderBackground(e, bounds, state, DevExpress.Utils.Drawing.HeaderPositionKind.Center);
                Rectangle r = bounds;
                // Offset then Inflate moves the left edge in 3 px and narrows by 4. For example,
                // bounds X 100 and width 80 give a caption rectangle at X 103 with width 76.
                r.Offset(1, 0); r.Inflate(-2, 0);
                g.DrawString(col.Parent.Caption, this.Appearance.HeaderPanel.Font, Brushes.Black, r, sf);
                SortOrder sortOrder = e.Column.SortOrder;
                Point sortPos = e.SortShapeRect.Location;
                TakeoffTreeListColumn lastClickedCol = LastClickedColumn;
                // When IsChild reports the last clicked column for this one, the glyph moves to 10
                // px from the caption rectangle's right edge and 4 px down, and shows that
                // column's order. With the rectangle above, the glyph sits at X 169.
                if (lastClickedCol != null && col.IsChild(lastClickedCol))
                {
                    sortPos = r.Location;
                    sortPos.X += r.Width - 10;
                    sortPos.Y += 4;
                    sortOrder = lastClickedCol.SortOrder;
                }
                this.DrawSortShape(e, sortPos, sortOrder);
                e.Handled = true;
            }
            else if (col != null)
            {
                base.OnCustomeDrawColumnHeader(e);
            }
        }

        /// <summary>
        /// A zero change, or an index past the last resizable visible column, is ignored. When auto
        /// width is on, the last visible column is excluded from that range, and any in-range index
        /// also returns without resizing.
        /// </summary>
        protected override void ResizeColumn(int index, int byUnits, int maxPossibleWidth)
        {
            if (byUnits == 0)
            {
                return;
            }
            if (index < 0 || index > VisibleColumns.Count - (IsAutoWidth ? 2 : 1))
            {
                return;
            }
            DevExpress.XtraTreeList.Columns.TreeListColumn colInfo = VisibleColumns[index];
            if (IsAutoWidth)
            {
                return;
            }

            // A caption-less child column sits under its parent's merged header, so the drag goes
            // to its first sibling instead. For example, a sibling at width 60 dragged by +15
            // becomes 75, and this column is reset to its best width. With no other sibling, the
            // base resize runs.
            if (String.IsNullOrEmpty(colInfo.Caption))
            {
                TakeoffTreeListColumn takeoffColInfo = colInfo as TakeoffTreeListColumn;
                if (takeoffColInfo != null && takeoffColInfo.Parent != null)
                {
                    TakeoffTreeListColumn undrawnColInfo = null;
                    foreach (TakeoffTreeListColumn c in takeoffColInfo.Parent.ChildColumns)
                    {
                        if (c != takeoffColInfo)
                        {
                            undrawnColInfo = c;
                            break;
                        }
                    }
                    if (undrawnColInfo != null)
                    {
                        undrawnColInfo.Width += byUnits;
                        colInfo.Width = CalcColumnBestWidth(colInfo);
                        return;
                    }
                }
            }

            base.ResizeColumn(index, byUnits, maxPossibleWidth);
        }

        /// <summary>
        /// The handler created here is what MouseMove queries for hit tests.
        /// </summary>
        protected override DevExpress.XtraTreeList.Handler.TreeListHandler CreateHandler()
        {
            return new PropertiesTreeListHandler(this);
        }

        /// <summary>
        /// Copy and Properties need at least one property row. Reset Cell starts disabled and is
        /// enabled only when a selector exists and reports that an overridable cell is selected.
        /// </summary>
        private void ValidateContextMenu()
        {
            mCopyItem.Enabled =  PropsCount > 0 ;

            mResetCellItem.Enabled = false;
            if(Selector != null)
                mResetCellItem.Enabled =Selector.IsOverridableCellSelected();

            mPropertiesItem.Enabled = PropsCount > 0;
        }

        DevExpress.Utils.ToolTipController mOverriddenValueToolTip;
        /// <summary>
        /// The hint goes to the right of and above the cell: the cell's screen position moved right
        /// by width plus 4 and up by height plus 4. For example, an 80 by 18 cell puts the hint 84
        /// px right and 22 px up. No hint is shown when the editor returns empty text.
        /// </summary>
        private void ShowOverriddenToolTip(Rectangle bounds, TreeListCell cell)
        {
            Point pnt = this.PointToScreen(bounds.Location);
            pnt.X += bounds.Width + 4;
            pnt.Y -= bounds.Height + 4;

            string hintText = PropertyEditor.MakeToolTipText(cell);
            if (!String.IsNullOrEmpty(hintText))
            {
                mOverriddenValueToolTip.ShowHint(hintText, pnt);
            }
        }

        void TakeoffPropertiesControl_ShownEditor(object sender, EventArgs e)
        {
            mOverriddenValueToolTip.HideHint();
        }
        private void TakeoffPropertiesControl_MouseMove(object sender, MouseEventArgs e)
        {
            bool bNeedtips = false;
	        Point pnt = e.Location;

            DevExpress.XtraTreeList.TreeListHitTest testOnMouse = this.Handler.GetHitTest(e.Location);
            // On the first move there is no earlier hit test, so the current one is used and the
            // comparison below finds them equal.
            if (LastHitTest == null) LastHitTest = testOnMouse;
            // Work is done only when IsEqual reports that the current hit test differs from
            // LastHitTest. The column panel is invalidated so header hover drawing follows the
            // pointer.
            if (!LastHitTest.IsEqual(testOnMouse))
            {
                DevExpress.XtraTreeList.HitInfoType hitType = testOnMouse.HitInfoType;
                InvalidateColumnPanel();
                if (hitType == DevExpress.XtraTreeList.HitInfoType.Column ||
                    hitType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge ||
                    hitType == DevExpress.XtraTreeList.HitInfoType.ColumnButton)
                {
                    // Header hits return before the final hide, so an existing hint stays up.
                    return;
                }
                else if(hitType == DevExpress.XtraTreeList.HitInfoType.Cell)
                {
                    TreeListCell cell = testOnMouse.Node.GetValue(testOnMouse.Column) as TreeListCell;
                    if(cell==null)
                        return;

                    // The cell may lack its column or node; both are filled in from the hit test
                    // before the cell is used for bounds and hint text.
                    if (cell.Column == null)
                        cell.Column = testOnMouse.Column;
                    if (cell.Node == null)
                        cell.Node = testOnMouse.Node;

                    if (cell.DisplayField == PropertyField.OverideNativeValue)
                    {
                        Rectangle cellBounds = cell.Bounds;
                        // The pointer must be strictly inside the cell bounds, not on an edge, and
                        // the control must not be editing.
                        bNeedtips = ((pnt.X - cellBounds.X) > 0) && ((pnt.X - cellBounds.X) < cellBounds.Width) && ((pnt.Y - cellBounds.Y) > 0) && ((pnt.Y - cellBounds.Y) < cellBounds.Height)
                                            && this.State != DevExpress.XtraTreeList.TreeListState.Editing;
                        if (bNeedtips)
                        {
                             ShowOverriddenToolTip(cellBounds, cell);
                        }
                    }
                }
            }

            // Every path that reaches here without showing a hint hides the current one.
            if (!bNeedtips)
            {
                mOverriddenValueToolTip.HideHint();
            }
        }

        private void TakeoffPropertiesControl_MouseLeave(object sender, EventArgs e)
        {
            // Repaints the headers when the pointer leaves, so hover drawing does not linger.
            InvalidateColumnPanel();
        }

        /// <summary>
        /// Builds one menu entry per header as it is drawn: a child column maps to its parent, and
        /// a column already covered is skipped. For example, if parent P has children A and B, A
        /// produces P's entry. If that entry's Tag is P, B is then skipped. Columns that are not
        /// takeoff columns are ignored.
        /// </summary>
        protected override ToolStripItem[] GetColumnToolStripItems()
        {
            List<ToolStripItem> colMenuList = new List<ToolStripItem>();

            
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.Columns)
            {
                TakeoffTreeListColumn takeoffCol = col as TakeoffTreeListColumn;
                if (takeoffCol == null)
                {
                    continue;
                }
                if (ExistInColumnMenuList(colMenuList, takeoffCol))
                    continue;

                ToolStripMenuItem item = null;
                if (takeoffCol.Parent != null)
                {
                    item = GetOneColumnToolStripItem(takeoffCol.Parent);
                }
                else
                {
                    item = GetOneColumnToolStripItem(takeoffCol);
                }
                if (item != null)
                {
                    colMenuList.Add(item);
                }
            }
            return colMenuList.ToArray();
        }

        /// <summary>
        /// Matches the column, or its parent, against the TakeoffTreeListColumn stored in each
        /// item's Tag. A null list, a null column, an empty list, or items with other tags all lead
        /// to false.
        /// </summary>
        private static bool ExistInColumnMenuList(IList<ToolStripItem> menuList, TakeoffTreeListColumn takeoffcolumn)
        {
            if (menuList == null || takeoffcolumn == null) 
                return false;
            if (menuList.Count < 1)
                return false;
            foreach (ToolStripItem toolItem in menuList)
            {
                if (toolItem == null)
                    continue;
                TakeoffTreeListColumn colInfo = toolItem.Tag as TakeoffTreeListColumn;
                if (colInfo == null) continue;
                if (takeoffcolumn.Equals(colInfo))
                    return true;
                if (takeoffcolumn.Parent != null && takeoffcolumn.Parent.Equals(colInfo))
                    return true;
            }
            return false;
        }
    }
}
