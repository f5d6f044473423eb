/*
 * Base grid cell for columns whose value is edited by clicking rather than typing. It paints a
 * themed edit button in the bottom-right corner and fills the background in selection-aware
 * colors. It then hands the remaining area to PaintContent, which subclasses override to draw
 * their text. The cell registers with the idle manager on construction and unregisters on dispose.
 * A subclass that shows a wait cursor sets waitCursorSet, and the next idle callback puts the
 * arrow back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;
using AcMapThemeUtilMgd;
using System.Resources;
using System.ComponentModel;
namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewClickalbeCell : DataGridViewCell, IdleInterface
    {
        /// <summary>
        /// Button height is the font height times this ratio, and the width is that height times
        /// RATIO_WIDTH_HEIGHT. A 15 px font gives 18 px tall and Convert.ToInt32(20.25) = 20 px
        /// wide.
        /// </summary>
        const double RATIO_BUTTON_FONT = 1.2;
        const double RATIO_WIDTH_HEIGHT = 1.125;

        /// <summary>
        /// Set by subclasses after they show the wait cursor; cleared by Application_Idle once it
        /// restores the arrow.
        /// </summary>
        protected bool waitCursorSet;

        /// <summary>
        /// Starting sizes only; every Paint recomputes both from the grid font.
        /// </summary>
        private int buttonWidth = 18;
        private int buttonHeight = 16;

        /// <summary>
        /// Gap between content and button: 4 px scaled by the vertical DPI factor, read once per
        /// cell, so 6 px at 150%.
        /// </summary>
        int spaceControls = Convert.ToInt32(4 * HiDpi.GetMonitorDpiYScale(IntPtr.Zero));

        public DataGridViewClickalbeCell()
            : base()
        {
            IdleManager.Instance().AddIdle(this,0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
            }
            base.Dispose(disposing);
        }

        protected virtual void PaintContent(Graphics g, Rectangle contentBounds,
                    object value, object formattedValue, string errorText,
                    DataGridViewCellStyle cellStyle, Color foreColor, Color backColor)
        {
            //To be overwritten by child classes
        }

        #region IdleInterface Members

        public bool IdleRequested { get; set; }

        public int Priority { get; set; }

        public void Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridView, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
        #endregion

        /// <summary>
        /// No editing control type, so the grid never opens an in-place editor; interaction comes
        /// through clicks handled by subclasses.
        /// </summary>
        public override Type EditType
        {
            get
            {
                return null;
            }
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            //RATIO between height and font size (it is how the button looks for this control in theme)
            buttonHeight = Convert.ToInt32((DataGridView).Font.Height * RATIO_BUTTON_FONT);
            buttonWidth = Convert.ToInt32(buttonHeight * RATIO_WIDTH_HEIGHT);
            #region SELECTION_AWARE
            DataGridViewCell currentCell = DataGridView.CurrentCell;
            // Without a current cell nothing beyond the base paint is drawn, not even the button.
            if (currentCell == null)
                return;

            Color foreColor;
            Color backColor;
            // Selection colors apply when the cell's row is selected or when this cell is the
            // current cell.
            if (DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) || (currentCell.RowIndex == rowIndex && currentCell.ColumnIndex == ColumnIndex))
            {
                foreColor = cellStyle.SelectionForeColor;
                backColor = cellStyle.SelectionBackColor;
            }
            else
            {
                foreColor = cellStyle.ForeColor;
                backColor = cellStyle.BackColor;
            }
            #endregion
            using (SolidBrush br = new SolidBrush(backColor))
            {
                //Background = full cellBounds
                g.FillRectangle(br, cellBounds);
                //Border = cellBounds
                this.PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                Rectangle buttonRect = new Rectangle(cellBounds.Right - buttonWidth,
                        cellBounds.Bottom - buttonHeight, buttonWidth, buttonHeight);
                // The pressed image is used while the cell is selected; the image is loaded
                // through the theme-aware loader on every paint.
                Image buttonImage = AcMapTifImage.LoadFromResourceThemeAware(new ComponentResourceManager(typeof(DataGridViewClickalbeCell)), Selected ? "uigridpressededitbutton" : "uigrideditbutton", null, false);
                g.DrawImage(buttonImage, buttonRect);
                // Content is inset 2 px at the left and top and loses 4 px of height, and its
                // width leaves room for the gap and the button. A 100 px cell at 100% with a 20 px
                // button gets 100 − 4 − 20 = 76 px.
                Rectangle contentRect = new Rectangle(
                    cellBounds.X + 2,
                    cellBounds.Y + 2,
                    cellBounds.Width - spaceControls - buttonWidth,
                    cellBounds.Height - 4);
                PaintContent(g, contentRect, value, formattedValue, errorText, cellStyle, foreColor, backColor);
            }
        }
    }
}
