/*
 * Panel that paints itself double-buffered through a virtual Draw called from OnPaint; subclasses
 * override Draw rather than Paint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Double-buffered panel whose painting is done in <see cref="Draw"/>.
    /// </summary>
    public class BasePanel : Panel
    {
        public BasePanel()
        {
            // ResizeRedraw repaints everything on each resize, so Draw sees the new size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }

        protected virtual void Draw(Graphics g)
        {
        }
    }
}
