/*
 * Draws a filled downward arrow on a themed button and sets the button's themed face, border,
 * hover and pressed colours. OnPaint lets the base button draw first. It then recomputes the three
 * arrow corners from the current size into fields kept on the instance, and fills the triangle in
 * the control text colour, or in the disabled text colour when the button is disabled.
 */
using AcMapThemeUtilMgd;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.GridView {
    /// <remarks>
    /// Adds an arrow on the button that can be themed
    /// </remarks>
    public class AcMapThemedDropdownButton : AcMapThemedControls.AcMapThemedButton {
        private PointF ArrowTopLeft = new PointF(0, 0);
        private PointF ArrowTopRight = new PointF(0, 0);
        private PointF ArrowBottom = new PointF(0, 0);

        public override void SetThemeColor() {
            BackColor = AcMapCurrentTheme.PaletteTabBackgroundColor;
            FlatAppearance.BorderColor = AcMapCurrentTheme.ListBoxBorderColor;
            FlatAppearance.MouseOverBackColor = AcMapCurrentTheme.ButtonHoverBackgroundColor;
            FlatAppearance.MouseDownBackColor = AcMapCurrentTheme.ButtonClickBackgroundColor;
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            using (var arrowPath = new GraphicsPath())
            using (Brush brush = new SolidBrush(Enabled ? AcMapCurrentTheme.ControlTextColor : AcMapCurrentTheme.ControlDisabledTextColor)) {
                CalculateArrowPosition(Width, Height);

                // Only two edges are added; FillPath closes the figure from the tip back to the
                // top left corner, so the filled shape is a triangle.
                arrowPath.AddLine(ArrowTopLeft, ArrowTopRight);
                arrowPath.AddLine(ArrowTopRight, ArrowBottom);
                e.Graphics.FillPath(brush, arrowPath);
            }
        }

        private void CalculateArrowPosition(int width, int height) {
            if (width < 0 || height < 0) {
                return;
            }

            // The ratio uses integer division, so 90 by 20 (4.5) still takes this branch. For 40
            // by 20 the top corners are at x 10 and 30, y 5, and the tip is at (20, 15).
            if (width / height <= 4) {
                ArrowTopLeft.X = width / 4f;
                ArrowTopRight.X = width * 3 / 4f;
                ArrowTopLeft.Y = ArrowTopRight.Y = Height / 2f - width / 8f;
                ArrowBottom.Y = height / 2f + width / 8f;
            }
            else {
                // On wide buttons the arrow spans the full height and is twice as wide as high.
                // For example, 100 by 20 gives top corners at x 30 and 70, y 0, and the tip at
                // (50, 20).
                ArrowTopLeft.X = width / 2f - height;
                ArrowTopRight.X = width / 2f + height;
                ArrowTopLeft.Y = ArrowTopRight.Y = 0;
                ArrowBottom.Y = height;
            }

            ArrowBottom.X = width / 2f;
        }
    }
}
