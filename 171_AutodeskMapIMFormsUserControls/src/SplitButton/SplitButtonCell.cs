/*
 * A DataGridView button cell that paints a drop-down arrow strip at its right edge and opens the
 * cell's ContextMenuStrip when the Down key is pressed or a mouse-down lands in that strip; other
 * mouse-downs raise buttonClicked with an empty string. Paint stores the strip rectangle in
 * DataGridView client coordinates for the hit test, and skipNextOpen stops a menu-closing click
 * from reopening it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms.VisualStyles;

namespace Autodesk.Map.IM.Forms.UserControls.SplitButton
{
    public class SplitButtonCell : DataGridViewButtonCell
    {
        public delegate void ButtonClick(object sender, string e);

        /// <summary>
        /// Raised from OnMouseDown for presses outside the strip, with an empty string as the
        /// argument.
        /// </summary>
        public event ButtonClick buttonClicked; 

        #region fields

        // Padding
        private static int BorderSize = SystemInformation.Border3DSize.Width * 2;

        /// <summary>
        /// Set by ContextMenuStrip_Closing when the menu closed because of a click on this cell's
        /// strip, and cleared by the next ShowContextMenuStrip call.
        /// </summary>
        private bool skipNextOpen;
        private const int PushButtonWidth = 14;
        /// <summary>
        /// Last painted strip rectangle, in the grid's client coordinates; it is empty until the
        /// cell is painted.
        /// </summary>
        private Rectangle dropDownRectangle;

        #endregion fields

        #region constructors

        public SplitButtonCell()
            : base()
        { }

        #endregion constructors

        #region interceptor methods
        protected override void OnKeyDown(KeyEventArgs kevent, int rowIndex)
        {
            if (kevent.KeyCode.Equals(Keys.Down))
                ShowContextMenuStrip();

            base.OnKeyDown(kevent, rowIndex);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);    

            // The live cursor, converted to grid coordinates, is compared with the rectangle from
            // the last paint, after the base handler has run.
            if (dropDownRectangle.Contains(DataGridView.PointToClient(Cursor.Position)))
            {
                ShowContextMenuStrip();
            }
            
            else if (buttonClicked != null)
            {
                buttonClicked(this, "");
            }
        }

        #endregion interceptor methods

        private void ShowContextMenuStrip()
        {
            if (skipNextOpen)
            {
                // we were called because we're closing the context menu strip
                // when clicking the dropdown button.
                skipNextOpen = false;
                return;
            }
            if ((this.ContextMenuStrip != null) && this.DataGridView != null)
            {
                ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
                // The menu opens at the cursor position, not at the cell edge.
                ContextMenuStrip.Show(this.DataGridView, this.DataGridView.PointToClient(Cursor.Position),
                                                        ToolStripDropDownDirection.BelowRight);
            }
        }

        private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (cms != null)
            {
                cms.Closing -= new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
            }
            //didn't auto close, so user must have clicked the parent DropDownButtom
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked && this.DataGridView != null)
            {
                // Only clicks elsewhere in the application that land on the strip set the flag;
                // other close reasons leave it unchanged.
                skipNextOpen = dropDownRectangle.Contains(DataGridView.PointToClient(Cursor.Position));
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            Graphics g = graphics;
            Rectangle cliBound = cellBounds;
            // For a cell at X 0, Y 20 and 100 wide, the strip starts at X 85 and Y 23 and is 14
            // wide; it is 2 x BorderSize shorter than the cell. It is computed before the base
            // paint so the hit test uses the current layout.
            dropDownRectangle = new Rectangle(cliBound.Right - PushButtonWidth - 1, cellBounds.Y + 3, PushButtonWidth, cliBound.Height - BorderSize * 2);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // The arrow and split lines are drawn after the base paint so they appear on top of
            // the button face.
            PaintArrow(g, dropDownRectangle);

            g.DrawLine(SystemPens.ButtonShadow, cliBound.Right - PushButtonWidth, cellBounds.Y,
                                                cliBound.Right - PushButtonWidth, cellBounds.Y + cliBound.Height - BorderSize);
            g.DrawLine(SystemPens.ButtonFace, cliBound.Right - PushButtonWidth - 1, cellBounds.Y,
                                                cliBound.Right - PushButtonWidth - 1, cellBounds.Y + cliBound.Height - BorderSize);
        }

        private void PaintArrow(Graphics g, Rectangle dropDownRect)
        {
            // For a strip at X 85, Y 23, 14 wide and 16 high, the centre is (92, 31), the even
            // width adds nothing, and the arrow points are (90, 30), (95, 30) and (92, 33).
            Point point = new Point(Convert.ToInt32(dropDownRect.Left + dropDownRect.Width / 2), Convert.ToInt32(dropDownRect.Top + dropDownRect.Height / 2));

            // if the width is odd - favor pushing it over one pixel right.
            point.X += (dropDownRect.Width % 2);

            Point[] arrow = new[] { new Point(point.X - 2, point.Y - 1), new Point(point.X + 3, point.Y - 1), new Point(point.X, point.Y + 2) };

            g.FillPolygon(SystemBrushes.ControlText, arrow);
        }
    }
}
