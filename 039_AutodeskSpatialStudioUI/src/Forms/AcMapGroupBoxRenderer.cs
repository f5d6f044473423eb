/*
 * Draws a group-box caption, then a one-pixel frame with a gap in its top edge where the caption
 * sits. DrawGroupBoxWithText draws the text and passes the same text, font, bounds and location to
 * DrawGroupBoxBorder, which measures the text again to place the frame.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    public static class AcMapGroupBoxRenderer
    {
        public static void DrawGroupBoxWithText(Graphics g, Color textColor, Color borderColor, string text,
            Font font, Rectangle bounds, Point textLocation)
        {
            using (var textBrush = new SolidBrush(textColor))
            {
                // Draw text
                g.DrawString(text, font, textBrush, textLocation);
            }

            DrawGroupBoxBorder(g, borderColor, text, font, bounds, textLocation);
        }

        public static void DrawGroupBoxBorder(Graphics g, Color borderColor, string text,
            Font font, Rectangle bounds, Point textLocation)   
        {
            using (var borderPen = new Pen(borderColor))
            {
                // The frame's top edge runs through the caption's vertical middle; bounds
                // 0,0,200,100 with a 14-pixel-high caption give a rectangle at y 7, 199 wide and
                // 92 high, keeping the right and bottom lines inside bounds.
                var textSize = g.MeasureString(text, font);

                // Add some height for text
                var borderRect = new Rectangle(bounds.X, bounds.Y + (int)(textSize.Height / 2),
                    bounds.Width - 1, bounds.Height - (int)(textSize.Height / 2) - 1);

                // Draw the border
                g.DrawLine(borderPen, borderRect.Location, new Point(borderRect.X, borderRect.Y + borderRect.Height));
                
                g.DrawLine(borderPen, new Point(borderRect.X + borderRect.Width, borderRect.Y),
                    new Point(borderRect.X + borderRect.Width, borderRect.Y + borderRect.Height));
                g.DrawLine(borderPen, new Point(borderRect.X, borderRect.Y + borderRect.Height),
                    new Point(borderRect.X + borderRect.Width, borderRect.Y + borderRect.Height));

                // Draw text border (excluding width of text)
                g.DrawLine(borderPen, new Point(borderRect.X, borderRect.Y),
                    new Point(borderRect.X + textLocation.X, borderRect.Y));
                // The gap starts textLocation.X from the frame's left edge and spans the measured
                // width; text at X 5 measuring 40 leaves top lines from 0 to 5 and from 45 to 199.
                g.DrawLine(borderPen, new Point(borderRect.X + textLocation.X + (int)textSize.Width, borderRect.Y),
                    new Point(borderRect.X + borderRect.Width, borderRect.Y));
            }
        }
    }
}
