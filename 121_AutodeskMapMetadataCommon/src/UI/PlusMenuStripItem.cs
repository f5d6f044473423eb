/*
 * Paints a menu strip item as a plus sign, with a filled, bordered highlight while the pointer is
 * over it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
	public class PlusMenuStripItem : BaseMenuStripItem
	{
        public PlusMenuStripItem(Control owner)
            : base(owner)
        { }

		public override void DrawGlyph(Graphics g)
        {
            if (_isMouseOver)
            {
                Color highlightColor = System.Windows.Forms.ProfessionalColors.ButtonSelectedHighlight;                
                g.FillRectangle(new SolidBrush(highlightColor), _bounds);
                Rectangle borderRectangle = _bounds;
                borderRectangle.Width--;
                borderRectangle.Height--;
                g.DrawRectangle(System.Drawing.SystemPens.Highlight, borderRectangle);
            }

            // The centre lines use integer halves of the width and height, so on 15-pixel bounds
            // the strokes sit 7 pixels in. Each stroke is two pixels thick and stops three pixels
            // short of both edges.
            using (Pen pe = new Pen(Color.Black, 2.0f))
			{
				// Paint the '+'
				g.DrawLine(pe, _bounds.Left + _bounds.Width /2, _bounds.Top + 3, _bounds.Left + _bounds.Width /2 , _bounds.Bottom - 3);
				g.DrawLine(pe, _bounds.Left + 3, _bounds.Top + _bounds.Height/2, _bounds.Right - 3, _bounds.Top + _bounds.Height / 2);			
			};
		}
	}
}
