/*
 * Paints a status strip in the current theme's palette tab background colour. OnPaint fills the
 * area being repainted with that colour, lets the base draw the items, then draws Text and, if
 * SizingGrip is set, the grip on top.
 */
using System.Drawing;
using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms
{
	public class AcMapThemedStatusBar : StatusStrip
	{
		private Color mBackColor;

		public AcMapThemedStatusBar()
		{
			mBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabBackgroundColor;
			// With UserPaint enabled, the control's own OnPaint does the drawing.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

		public Color BackColor
		{
			get
			{
				return mBackColor;
			}

			set
			{
				mBackColor = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(new SolidBrush(BackColor), e.ClipRectangle);
			base.OnPaint(e);
			e.Graphics.DrawString(this.Text, Font, new SolidBrush(ForeColor), e.ClipRectangle.X, e.ClipRectangle.Y);
			if (SizingGrip)
			{
				ControlPaint.DrawSizeGrip(e.Graphics, BackColor, ClientRectangle);
			}
		}
	}
}
