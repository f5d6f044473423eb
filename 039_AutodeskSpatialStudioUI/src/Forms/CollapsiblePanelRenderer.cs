/*
 * Fills a header bar's clipped-corner outline with one color and, when asked, overlays three
 * elliptical radial gradients, each fading from SystemColors.Control at its center to the bar
 * color at its rim, painted only within that outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    public class CollapsiblePanelRenderer
	{
		/// <summary>
		/// Paints the background of a header bar with rounded corners, optionally with gradient highlights
		/// </summary>
        internal static void DrawHeaderBackground(Rectangle headerRectangle, Graphics g, Color titleBarColor, bool fancy)
        {
            SolidBrush brush = new SolidBrush(titleBarColor);
            
            //create the border corners
            GraphicsPath p = new GraphicsPath();
            // Each edge stops a pixel or two short of the corners; the path joins consecutive
            // lines, so the corners become short diagonals.
            p.AddLine(headerRectangle.X + 1, headerRectangle.Y, headerRectangle.X + headerRectangle.Width - 1, headerRectangle.Y);
            p.AddLine(headerRectangle.X + headerRectangle.Width, headerRectangle.Y + 1, headerRectangle.X + headerRectangle.Width, headerRectangle.Y + headerRectangle.Height - 2);
            p.AddLine(headerRectangle.X + headerRectangle.Width - 2, headerRectangle.Y + headerRectangle.Height, headerRectangle.X + 1, headerRectangle.Y + headerRectangle.Height);
            p.AddLine(headerRectangle.X, headerRectangle.Y + headerRectangle.Height - 2, headerRectangle.X, headerRectangle.Y + 1);
            p.CloseFigure();

            g.FillPath(brush, p);

            if(fancy)
            {
                // Sizes the right and left highlights; a 200-wide, 20-high header gives 20,
                // putting the right ellipse at X+168, Y-25, 80 by 50, and the left one at X-24, 40
                // by 25.
                int MULTIPLIER = headerRectangle.Width/10;

                BrushIt(new Rectangle(headerRectangle.X, headerRectangle.Y + (headerRectangle.Height / 4), headerRectangle.Width, headerRectangle.Height * 2),
                    g, titleBarColor, p);
                BrushIt(new Rectangle(headerRectangle.X + headerRectangle.Width - (int)((MULTIPLIER * 2) * 0.8), headerRectangle.Y - headerRectangle.Height - 5,
                    MULTIPLIER * 4, (headerRectangle.Height * 2) + 10), g, titleBarColor, p);
                BrushIt(new Rectangle(headerRectangle.X - (MULTIPLIER + ((int)(MULTIPLIER * 0.2))), headerRectangle.Y,
                    MULTIPLIER * 2, headerRectangle.Height + 5), g, titleBarColor, p);
            }
            p.Dispose();
            brush.Dispose();
        }

        private static void BrushIt(Rectangle rect, Graphics g, Color color, GraphicsPath outerPath)
        {
            // A header under 10 pixels wide gives MULTIPLIER 0, so the last two highlights have
            // zero width and are skipped here.
            if(rect.Width == 0 || rect.Height == 0)
                return;

            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(rect);

            PathGradientBrush pgb = new PathGradientBrush(gp);
            pgb.CenterColor = SystemColors.Control;
            pgb.CenterPoint = new PointF(rect.X + rect.Width / 2.0f, rect.Y + rect.Height / 2.0f);
            pgb.SurroundColors = new Color[] { color };
            // Zero focus scales make the center color a single point that blends out to the rim.
            pgb.FocusScales = new PointF(0.0f, 0.0f);
           
            g.FillPath(pgb, outerPath);

            gp.Dispose();
            pgb.Dispose();

        }
    }
}
