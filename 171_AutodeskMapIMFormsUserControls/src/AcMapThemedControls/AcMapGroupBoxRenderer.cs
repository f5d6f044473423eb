/*
 * Draws a group-box frame by hand with GDI+: a caption drawn at a given point, then a rectangular
 * border whose top edge runs through the middle of the caption and is broken where the caption
 * sits. DrawGroupBoxWithText paints the text and then calls DrawGroupBoxBorder. The border method
 * measures the same text with the same font, so the gap in the top edge matches the drawn caption.
 */
using System.Drawing;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

public static class AcMapGroupBoxRenderer
{
    public static void DrawGroupBoxWithText(Graphics g, Color textColor, Color borderColor, string text, Font font, Rectangle bounds, Point textLocation)
    {
        using (Brush textBrush = new SolidBrush(textColor))
        {
            // draw the groupbox text
            g.DrawString(text, font, textBrush, textLocation);
        }

        DrawGroupBoxBorder(g, borderColor, text, font, bounds, textLocation);
    }

    public static void DrawGroupBoxBorder(Graphics g, Color borderColor, string text, Font font, Rectangle bounds,
        Point textLocation)
    {
        using (Pen borderPen = new Pen(borderColor))
        {
            var textSize = g.MeasureString(text, font);
            // The top is moved down by half the measured text height, and width and height each
            // lose one pixel so the right and bottom lines stay inside bounds. Example: bounds
            // (0,0,200,100) with text 14 high gives (0,7,199,92), so the bottom line lands at
            // y=99.
            var groupBoxRect = new Rectangle(bounds.X, bounds.Y + (int)(textSize.Height / 2), bounds.Width - 1, bounds.Height - (int)(textSize.Height / 2) - 1);

            // The left, right and bottom edges are drawn in full.
            g.DrawLine(borderPen, groupBoxRect.Location, new Point(groupBoxRect.X, groupBoxRect.Y + groupBoxRect.Height));
            g.DrawLine(borderPen, new Point(groupBoxRect.X + groupBoxRect.Width, groupBoxRect.Y), new Point(groupBoxRect.X + groupBoxRect.Width, groupBoxRect.Y + groupBoxRect.Height));
            g.DrawLine(borderPen, new Point(groupBoxRect.X, groupBoxRect.Y + groupBoxRect.Height), new Point(groupBoxRect.X + groupBoxRect.Width, groupBoxRect.Y + groupBoxRect.Height));
            // The top edge is drawn in two pieces that skip the caption, with textLocation.X taken
            // as an offset from bounds.X. Example: X offset 8 and text width 40 leave a gap from
            // X+8 to X+48.
            g.DrawLine(borderPen, new Point(groupBoxRect.X, groupBoxRect.Y), new Point(groupBoxRect.X + textLocation.X, groupBoxRect.Y));
            g.DrawLine(borderPen, new Point(groupBoxRect.X + textLocation.X + (int)textSize.Width, groupBoxRect.Y), new Point(groupBoxRect.X + groupBoxRect.Width, groupBoxRect.Y));
        }
    }
}
