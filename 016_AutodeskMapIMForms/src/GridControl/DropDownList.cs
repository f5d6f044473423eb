using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.GridControl
{
    /// <summary>
    /// The one-column list that drops down under the list combo boxes (ComboBoxList, ModelBoxList,
    /// the DialogControls list). It holds no data: it asks its owner for the text of each row it
    /// shows through ReadData, so that a long list is read only as far as it is scrolled. Rows are
    /// numbered from 1; SelectedRow stays within 1 and Rows and is kept in view.
    /// </summary>
    [ToolboxItem(false)]
    internal class DropDownList : UserControl
    {
        public delegate void RowClickedEventHandler(long Row);

        public delegate void ReadDataEventHandler(long row, ref string value);

        public event RowClickedEventHandler RowClicked;

        public event ReadDataEventHandler ReadData;

        private readonly VScrollBar mScrollBar = new VScrollBar();
        private long mRows;
        private long mSelectedRow = 1;
        private long mTopRow = 1;

        public DropDownList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            mScrollBar.Dock = DockStyle.Right;
            mScrollBar.Minimum = 1;
            mScrollBar.Scroll += ScrollBar_Scroll;
            Controls.Add(mScrollBar);
        }

        /// <summary>
        /// The number of rows. Setting it shows the list from its first row again.
        /// </summary>
        public long Rows
        {
            get { return mRows; }
            set
            {
                mRows = Math.Max(0, value);
                mTopRow = 1;
                mSelectedRow = Clamp(mSelectedRow);
                UpdateScrollBar();
                Invalidate();
            }
        }

        /// <summary>
        /// The selected row; a value outside 1 to Rows is taken as the nearest end.
        /// </summary>
        public long SelectedRow
        {
            get { return mSelectedRow; }
            set
            {
                mSelectedRow = Clamp(value);
                if (mSelectedRow < mTopRow)
                    mTopRow = mSelectedRow;
                else if (mSelectedRow >= mTopRow + VisibleRows)
                    mTopRow = Math.Max(1, mSelectedRow - VisibleRows + 1);
                UpdateScrollBar();
                Invalidate();
            }
        }

        /// <summary>
        /// How many whole rows the list shows at once (at least one).
        /// </summary>
        public int VisibleRows
        {
            get { return Math.Max(1, ClientSize.Height / RowHeight); }
        }

        private int RowHeight
        {
            get { return Font.Height + 2; }
        }

        private long Clamp(long row)
        {
            if (row > mRows)
                row = mRows;
            return row < 1 ? 1 : row;
        }

        private void UpdateScrollBar()
        {
            long lastTop = Math.Max(1, mRows - VisibleRows + 1);
            mScrollBar.Maximum = (int)Math.Min(int.MaxValue - VisibleRows, lastTop + VisibleRows - 1);
            mScrollBar.LargeChange = VisibleRows;
            mScrollBar.Value = (int)Math.Min(mTopRow, lastTop);
            mScrollBar.Visible = mRows > VisibleRows;
        }

        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            mTopRow = e.NewValue;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = ClientSize.Width - (mScrollBar.Visible ? mScrollBar.Width : 0);
            for (int i = 0; i < VisibleRows && mTopRow + i <= mRows; i++)
            {
                long row = mTopRow + i;
                string text = "";
                ReadData?.Invoke(row, ref text);
                Rectangle bounds = new Rectangle(0, i * RowHeight, width, RowHeight);
                bool selected = row == mSelectedRow;
                if (selected)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                TextRenderer.DrawText(e.Graphics, text, Font, bounds, selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            long lastTop = Math.Max(1, mRows - VisibleRows + 1);
            mTopRow = Math.Min(lastTop, Math.Max(1, mTopRow - Math.Sign(e.Delta) * SystemInformation.MouseWheelScrollLines));
            UpdateScrollBar();
            Invalidate();
        }

        /// <summary>
        /// A click on a row selects it and tells the owner.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            long row = mTopRow + e.Y / RowHeight;
            if (row > mRows)
                return;
            SelectedRow = row;
            RowClicked?.Invoke(row);
        }
    }
}
