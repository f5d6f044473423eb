/*
 * Draws a small filled black down-pointing triangle inside its bounds, with a highlighted
 * background and border while the mouse is over it. The triangle offsets are scaled by
 * DpiScalingValue once, when the type is first used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// A custom menu strip item : DownArrowMenuStripItem
    /// </summary>
    public class DownArrowMenuStripItem:BaseMenuStripItem
    {
        /// <summary>
        /// At a scale of 1, the triangle runs from (5, 6) to (11, 6) relative to the item's
        /// top-left, with its tip at (8, 9): six pixels wide and three tall.
        /// </summary>
        private readonly static int leftTopPointOffsetX = Convert.ToInt32(5 * DpiScalingValue);
        private readonly static int rightTopPointOffsetX = Convert.ToInt32(11 * DpiScalingValue);
        private readonly static int topPointOffsetY = Convert.ToInt32(6 * DpiScalingValue);
        private readonly static int bottomMidPointOffsetX = Convert.ToInt32(8 * DpiScalingValue);
        private readonly static int bottomMidPointOffsetY = Convert.ToInt32(9 * DpiScalingValue);

        public DownArrowMenuStripItem(Control owner)
            : base(owner)
        {
        }
   
        public override void DrawGlyph(Graphics g)
        {
            if (_isMouseOver)
            {
                Color clr = ProfessionalColors.ButtonSelectedHighlight;
                g.FillRectangle(new SolidBrush(clr), _bounds);
                Rectangle rc = _bounds;
                // Shrinking by one keeps the outline's right and bottom edges inside the filled
                // area, because DrawRectangle draws one pixel past Width and Height.
                rc.Width -= 1;
                rc.Height -= 1;
                g.DrawRectangle(SystemPens.Highlight, rc);
            }

            using (SolidBrush brush = new SolidBrush(System.Drawing.Color.Black))
            {
                Point startPoint = new Point(Bounds.Left + leftTopPointOffsetX, Bounds.Top + topPointOffsetY);
                Point rightPoint = new Point(Bounds.Left + rightTopPointOffsetX, Bounds.Top + topPointOffsetY);
                Point midPoint = new Point(Bounds.Left + bottomMidPointOffsetX, Bounds.Top + bottomMidPointOffsetY);

                Point[] ptArray = { startPoint, rightPoint, midPoint };

                g.FillPolygon(brush, ptArray);
            }
             
        }
    }
}
