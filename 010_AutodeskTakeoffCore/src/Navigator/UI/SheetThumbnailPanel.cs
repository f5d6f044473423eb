/*
 * Draws a one-pixel black border just inside the panel's edges, after the base panel's own
 * drawing.
 */
using System.Drawing;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Navigator.UI
{
    public class SheetThumbnailPanel : BasePanel
    {
        protected override void Draw(Graphics g)
        {
            base.Draw(g);
            g.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
        }
    }
}
