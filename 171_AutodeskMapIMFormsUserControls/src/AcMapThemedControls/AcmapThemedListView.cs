/*
 * List view that owner-draws its column headers and the cells of selected rows in Details view,
 * and draws its own grid lines after each native paint. The native GridLines flag is turned off
 * and hidden by a GridLines property of the same name, which WndProc reads before drawing column
 * separators and row lines in GridLinesColor over the finished paint. Text, background and grid
 * line colors come from the theme at construction and on each theme change through the reactor
 * subscription. Other views, and unselected rows, use the default drawing. Users cannot resize
 * columns, and the last column is refit whenever the control's size changes.
 */
using System.Drawing;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcmapThemedListView
    /// </summary>
    public class AcMapThemedListView : ListView, IThemeChange, IDisposable
    {
        #region --- Member variable ---

        /// <summary>
        /// Windows message number for a paint; WndProc waits for it to add the grid lines once the
        /// native paint is done.
        /// </summary>
        private const int WM_PAINT = 0x000F;

        /// <summary>
        /// Width of the strip at the right edge of each header except the last, filled with the
        /// header gap color to separate the columns.
        /// </summary>
        private readonly int headerGap = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);

        /// <summary>
        /// Left indent of the text inside a selected cell.
        /// </summary>
        private readonly int itemOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);

        /// <summary>
        /// The same width is used for the line pen and is cut from each selected cell's fill, so
        /// the fill leaves room for the lines.
        /// </summary>
        private readonly int gridLineWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);

        private readonly int gridLineOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
        #endregion

        #region --- For invoke WINAPI  ---

        /// <summary>
        /// With bar 0 (SB_HORZ) this returns the horizontal scroll position, which is used to shift
        /// the column separators when the list is scrolled.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetScrollPos")]
        private static extern int GetScrollPos(nint hwnd, int nBar);
        #endregion

        #region --- Property ---

        /// <inheritdoc/>
        public new bool GridLines { get; set; } = true;

        /// <summary>
        /// Grid lines color.
        /// </summary>
        public Color GridLinesColor { get; set; }
        #endregion

        #region --- Constructor ---

        /// <summary>
        /// Constructor
        /// </summary>
        public AcMapThemedListView()
        {
            DoubleBuffered = true;
            // Native grid lines are turned off so only the custom lines appear, and OwnerDraw
            // routes header, item and cell drawing through the overrides below.
            base.GridLines = false;
            OwnerDraw = true;
            RefreshForTheme();
            Register();
        }
        #endregion

        #region --- Private Method ---
        private void DrawHeaderBackground(DrawListViewColumnHeaderEventArgs e, Rectangle rcBack, Color backColor)
        {
            using (SolidBrush brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, rcBack);
            }
        }

        private void DrawHeaderText(DrawListViewColumnHeaderEventArgs e, Color foreColor)
        {
            if (!string.IsNullOrEmpty(e.Header.Text))
            {
                TextRenderer.DrawText(e.Graphics, e.Header.Text,
                e.Font ?? e.Header.ListView.Font, e.Bounds, foreColor, TextFormatFlags.VerticalCenter);
            }
        }

        private void DrawListViewSubItem(DrawListViewSubItemEventArgs e, Color backColor, Color foreColor, int offset)
        {
            Graphics graphics = e.Graphics;
            // The fill stops one line width short of the right and bottom edges, leaving those
            // pixels for the lines WndProc draws.
            Rectangle rcBack = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - gridLineWidth, e.Bounds.Height - gridLineWidth);
            // The text rectangle is shifted right and narrowed by offset; for example, a 100-wide
            // cell with offset 3 gives text from X + 3, 97 wide.
            Rectangle rcText = new Rectangle(e.Bounds.X + offset, e.Bounds.Y, e.Bounds.Width - offset, e.Bounds.Height);

            using (SolidBrush brush = new SolidBrush(backColor))
            {
                graphics.FillRectangle(brush, rcBack);
            }

            if (!string.IsNullOrEmpty(e.SubItem.Text))
            {
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font ?? e.Item.ListView.Font,
                    rcText, foreColor, TextFormatFlags.VerticalCenter);
            }
        }

        private void RefreshForTheme()
        {
            ForeColor = AcMapCurrentTheme.ControlTextColor;
            BackColor = AcMapCurrentTheme.PaletteTabBackgroundColor;
            GridLinesColor = AcMapCurrentTheme.ListViewGridLinesColor;
        }
        #endregion

        #region --- Event ---

        /// <inheritdoc/>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);
            // A negative column index draws nothing here.
            if (e.ColumnIndex < 0)
            {
                return;
            }

            if (View != View.Details)
            {
                e.DrawDefault = true;
                return;
            }

            Rectangle rcBack = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - headerGap, e.Bounds.Height);
            Rectangle rcGap = new Rectangle(e.Bounds.Right - headerGap, e.Bounds.Top, headerGap, e.Bounds.Height);

            // The last column gets its background over its full bounds and no gap; every other
            // column draws the gap strip at its right edge and its background up to that strip.
            if (e.ColumnIndex == Columns.Count - 1)
            {
                rcBack = e.Bounds;
            }
            else
            {
                DrawHeaderBackground(e, rcGap, AcMapCurrentTheme.ListViewHeaderGapColor);
            }

            DrawHeaderBackground(e, rcBack, AcMapCurrentTheme.ListViewHeaderBackgroundColor);
            DrawHeaderText(e, AcMapCurrentTheme.ControlTextColor);
        }

        /// <inheritdoc/>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.ItemIndex < 0)
            {
                return;
            }

            if (View != View.Details)
            {
                e.DrawDefault = true;
                return;
            }

            // For selected items nothing is drawn at item level; their cells are painted one by
            // one in OnDrawSubItem.
            if (!e.Item.Selected)
            {
                e.DrawDefault = true;
            }
        }

        /// <inheritdoc/>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            if (e.ItemIndex < 0)
            {
                return;
            }

            if (View != View.Details)
            {
                e.DrawDefault = true;
                return;
            }

            if (e.Item.Selected)
            {
                // The selection background depends on whether the list has focus: active when
                // focused, inactive otherwise.
                if (e.Item.ListView.Focused)
                {
                    DrawListViewSubItem(e, AcMapCurrentTheme.ListViewSelectActiveBackgroundColor, AcMapCurrentTheme.ControlTextColor, itemOffset);
                }
                else
                {
                    DrawListViewSubItem(e, AcMapCurrentTheme.ListViewSelectInactiveBackgroundColor, AcMapCurrentTheme.ControlTextColor, itemOffset);
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <inheritdoc/>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            int col = Columns.Count;
            if (col > 0)
            {
                // Redraw is held off while the width changes; a width of -2 asks the list view to
                // autosize by header, which for the last column stretches it over the remaining
                // client width.
                BeginUpdate();
                Columns[col - 1].Width = -2;
                EndUpdate();
            }
        }

        /// <inheritdoc/>
        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            base.OnColumnWidthChanging(e);
            // Every user resize is cancelled, and the width is kept at its current value.
            e.Cancel = true;
            e.NewWidth = Columns[e.ColumnIndex].Width;
        }

        /// <inheritdoc/>
        protected override void WndProc(ref Message m)
        {
            // The native paint runs first, so the lines drawn next end up on top of it.
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                if (GridLines && Items.Count > 0 && View == View.Details)
                {
                    using (var g = CreateGraphics())
                    {
                        using (var pen = new Pen(GridLinesColor, gridLineWidth))
                        {
                            // x starts at minus the horizontal scroll offset and adds each
                            // column's width, so each separator lands one offset left of a
                            // column's right edge; for example, columns 100 and 80 wide with no
                            // scroll give lines at 99 and 179.
                            int x = -GetScrollPos(this.Handle, 0);
                            foreach (ColumnHeader col in this.Columns)
                            {
                                x += col.Width;
                                g.DrawLine(pen, new Point(x - gridLineOffset, 0),
                                    new Point(x - gridLineOffset, this.ClientSize.Height));
                            }

                            // Row lines start one line width above the first item's bottom edge
                            // and repeat every item height until the control's height, treating
                            // all rows as equal in height; for example, a first item with bottom
                            // 40 and height 17 gives lines at 39, 56, 73 and so on.
                            int itemPad = Items[0].Bounds.Bottom - gridLineWidth;
                            int itemHeight = Items[0].Bounds.Height;
                            for (int y = itemPad; y < Height; y += itemHeight)
                                g.DrawLine(pen, new Point(0, y), new Point(this.ClientSize.Width, y));
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The subscription is removed on managed disposal, so theme changes no longer
                // reach this instance.
                Unregister();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region --- Implement Interface ---

        /// <inheritdoc/>
        public void Register()
        {
            AcMapThemeReactor.Instance.AddSubscriber(this);
        }

        /// <inheritdoc/>
        public void Unregister()
        {
            AcMapThemeReactor.Instance.RemoveSubscriber(this);
        }

        /// <inheritdoc/>
        public void OnThemeChanged()
        {
            RefreshForTheme();
        }
        #endregion
    }
}
