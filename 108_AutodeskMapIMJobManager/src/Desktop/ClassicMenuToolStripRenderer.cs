/*
 * Paints menus and tool strips in a flat classic style using system colours. Backgrounds are
 * filled with the Menu colour, hovered drop-down items get the Highlight colour, and hovered or
 * pressed menu-bar items get a 3D frame. Separators and drop-down borders are drawn with
 * ButtonHighlight and ButtonShadow pens. Each override calls the base renderer first and then
 * paints over its output, so these colours win.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    internal class ClassicMenuToolStripRenderer : ToolStripRenderer
    {
        private SolidBrush myHighlightBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
        private SolidBrush myMenuBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Menu));
        private SolidBrush myMenuBarBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Menu));
        private Pen mySeparatorPenLight = new Pen(Color.FromKnownColor(KnownColor.ButtonHighlight));
        private Pen mySeparatorPenDark = new Pen(Color.FromKnownColor(KnownColor.ButtonShadow));

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBackground(e);
            // Both brushes hold the Menu colour, so the bar and drop-downs look the same; changing
            // one field restyles only that kind of strip.
            e.Graphics.FillRectangle(e.ToolStrip.IsDropDown ? myMenuBrush : myMenuBarBrush, e.AffectedBounds);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderMenuItemBackground(e);

            // Items that are neither hovered nor pressed get nothing beyond the base rendering.
            if (e.Item.Selected || e.Item.Pressed)
            {
                if (!e.ToolStrip.IsDropDown)
                {
                    // A hovered item gets light pens top-left and dark pens bottom-right, which
                    // looks raised; a pressed item swaps them and looks sunken.
                    Pen penCornerLeft = e.Item.Pressed ? mySeparatorPenDark : mySeparatorPenLight;
                    Pen penCornerRight = e.Item.Pressed ? mySeparatorPenLight : mySeparatorPenDark;

                    // The frame's bottom edge sits at Height - 3, so a 20 px item gets its bottom
                    // line at y = 17.
                    e.Graphics.DrawLine(penCornerLeft, 0, e.Item.Height - 3, 0, 0);
                    e.Graphics.DrawLine(penCornerLeft, 0, 0, e.Item.Width - 1, 0);
                    e.Graphics.DrawLine(penCornerRight, e.Item.Width - 1, 0, e.Item.Width - 1, e.Item.Height - 3);
                    e.Graphics.DrawLine(penCornerRight, e.Item.Width - 1, e.Item.Height - 3, 0, e.Item.Height - 3);
                }
                else
                {
                    e.Graphics.FillRectangle(myHighlightBrush, e.ToolStrip.ClientRectangle);
                }
            }
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            base.OnRenderSeparator(e);

            // For a separator 7 px high, center is 3, so the dark line is drawn at y = 2 and the
            // light line at y = 3; both stop 6 px short of the right edge.
            int center = e.Item.Bounds.Height / 2;
            e.Graphics.DrawLine(mySeparatorPenDark, e.Item.Bounds.Left, center - 1, e.Item.Bounds.Right - 6, center - 1);
            e.Graphics.DrawLine(mySeparatorPenLight, e.Item.Bounds.Left, center, e.Item.Bounds.Right - 6, center);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBorder(e);
            // Only drop-downs get this raised frame, light on the left and top and dark on the
            // right and bottom; the menu bar keeps the base border.
            if (e.ToolStrip.IsDropDown)
            {
                e.Graphics.DrawLine(mySeparatorPenLight, 0, e.ToolStrip.Height - 1, 0, 0);
                e.Graphics.DrawLine(mySeparatorPenLight, 0, 0, e.ToolStrip.Width - 1, 0);
                e.Graphics.DrawLine(mySeparatorPenDark, e.ToolStrip.Width - 1, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
                e.Graphics.DrawLine(mySeparatorPenDark, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1, 0, e.ToolStrip.Height - 1);
            }
        }
    }
}
