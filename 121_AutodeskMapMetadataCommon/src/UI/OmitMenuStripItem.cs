/*
 * Paints a menu strip item as three small filled blocks in a row, with a hover highlight while the
 * pointer is over it. The block positions and sizes are computed once from DpiScalingValue, so
 * they grow with it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class OmitMenuStripItem : BaseMenuStripItem
    {
        /// <summary>
        /// Convert.ToInt32 rounds halves to even: at a scaling of 1.5 the offsets become 6, 10
        /// (from 10.5) and 15, offsetY becomes 12, and the blocks are 3 by 4 (from 4.5).
        /// </summary>
        private static readonly int firstOffsetX = Convert.ToInt32(4.0 * DpiScalingValue);
        private static readonly int secondOffsetX = Convert.ToInt32(7.0 * DpiScalingValue);
        private static readonly int thirdOffsetX = Convert.ToInt32(10.0 * DpiScalingValue);

        private static readonly int offsetY = Convert.ToInt32(8.0 * DpiScalingValue);

        private static readonly int width = Convert.ToInt32(2.0 * DpiScalingValue);
        private static readonly int height = Convert.ToInt32(3.0 * DpiScalingValue);

        public OmitMenuStripItem(Control owner)
            : base(owner)
        {
        }

        public override void DrawGlyph(Graphics g)
        {
            if (_isMouseOver)
            {
                Color highlightColor = System.Windows.Forms.ProfessionalColors.ButtonSelectedHighlight;
                // The using block disposes the brush as soon as the fill is done.
                using (SolidBrush sb = new SolidBrush(highlightColor))
                    g.FillRectangle(sb, _bounds);

                Rectangle borderRectangle = _bounds;
                borderRectangle.Width--;
                borderRectangle.Height--;
                g.DrawRectangle(System.Drawing.SystemPens.Highlight, borderRectangle);
            }

            // At a scaling of 1.0 the blocks are 2 by 3 pixels, starting 4, 7 and 10 pixels from
            // the left edge and 8 pixels down, which leaves a one-pixel gap between neighbours.
            g.FillRectangle(Brushes.Black, new Rectangle(_bounds.Left + firstOffsetX, _bounds.Top + offsetY, width, height));
            g.FillRectangle(Brushes.Black, new Rectangle(_bounds.Left + secondOffsetX, _bounds.Top + offsetY, width, height));
            g.FillRectangle(Brushes.Black, new Rectangle(_bounds.Left + thirdOffsetX, _bounds.Top + offsetY, width, height));
		}
	}
}
