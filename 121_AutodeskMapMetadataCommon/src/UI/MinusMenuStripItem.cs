/*
 * Paints a menu strip item as a diagonal cross, with a filled, bordered highlight while the
 * pointer is over it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
	public class MinusMenuStripItem : BaseMenuStripItem
	{
        public MinusMenuStripItem(Control owner)
            : base(owner)
        { }

		public override void DrawGlyph(Graphics g)
        {
            if (_isMouseOver)
            {
                Color highlightColor = System.Windows.Forms.ProfessionalColors.ButtonSelectedHighlight;
                g.FillRectangle(new SolidBrush(highlightColor), _bounds);
                Rectangle borderRectangle  = _bounds;
                borderRectangle.Width--;
                borderRectangle.Height--;
                g.DrawRectangle(System.Drawing.SystemPens.Highlight, borderRectangle);
            }

            using (Pen pe = new Pen(Color.Black, 1.6f))
			{
				// The lines are inset three pixels at the left and top but five and four at the
				// right and bottom, so on bounds 0,0,16,16 they span x 3 to 11 and y 3 to 12.
				g.DrawLine(pe, _bounds.Left + 3, _bounds.Top + 3, _bounds.Right - 5, _bounds.Bottom - 4);
				g.DrawLine(pe, _bounds.Right - 5, _bounds.Top + 3, _bounds.Left + 3, _bounds.Bottom - 4);
			}
		}
	}
}
