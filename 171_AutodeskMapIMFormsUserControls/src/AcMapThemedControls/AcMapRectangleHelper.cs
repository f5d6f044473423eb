using System.Drawing;
using System.Drawing.Drawing2D;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

/// <summary>
/// Rectangle Helper Class for drawing Rounded Rectangle Shape
/// </summary>
public static class AcMapRectangleHelper
{
    /// <summary>
    /// Draw a Rounded Rectangle using the Bounds and Radius.
    /// </summary>
    /// <param name="bounds">The bounds of the required Rounded rectangle</param>
    /// <param name="radius">The radius of the required Rounded Rectangle Corners</param>
    /// <returns>Returns the Rounded Rectangle Path through the GraphicsPAth.</returns>
    public static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
    {
        // Each corner arc uses a square of side 2 × radius; for example, radius 5 gives 10 × 10
        // squares placed in the four corners. A radius of more than half the width or height makes
        // the arcs overlap.
        var diameter = radius * 2;
        var size = new Size(diameter, diameter);
        var rect = new Rectangle(bounds.Location, size);
        var path = new GraphicsPath();

        // A radius of 0 gives a plain rectangle, because arcs with a zero-size rect cannot be
        // added.
        if (radius == 0)
        {
            path.AddRectangle(bounds);
            return path;
        }

        // Top left arc
        path.AddArc(rect, 180,90);

        // Top right arc
        rect.X = bounds.Right - diameter;
        path.AddArc(rect, 270,90);

        // Bottom right arc
        rect.Y = bounds.Bottom - diameter;
        path.AddArc(rect, 0, 90);

        // Bottom left arc
        rect.X = bounds.Left;
        // The arcs go clockwise starting at 180 degrees, and CloseFigure joins the last arc back
        // to the first one.
        path.AddArc(rect, 90,90);

        path.CloseFigure();

        return path;

    }

}
