/*
 * Draws a tab control entirely in its own OnPaint using theme colours. The four colours start from
 * the current theme, each setter invalidates the control so it repaints, and SetThemedColor
 * reloads all four from the theme. Each paint fills the client area with the back colour, then
 * paints every tab's background and then its centered caption. The selected tab and the tab under
 * the mouse get the active colour, and the others get the inactive colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
	public class AcMapThemedTabControl : System.Windows.Forms.TabControl
	{
		private Color mBackColor;
		private Color mTabActiveBackColor;
		private Color mTabInactiveBackColor;
		private Color mForeColor;

		/// <summary>
		/// Extra height added above and below the selected tab, from the value 2 passed through
		/// ControlHiPPIHelper.
		/// </summary>
		private int borderSize;

		public AcMapThemedTabControl()
		{
			mBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteContainerBackgroundColor;
			mTabActiveBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabBackgroundColor;
			mTabInactiveBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabInactiveColor;
			mForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
			borderSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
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

		public new Color ForeColor
		{
			get
			{
				return mForeColor;
			}

			set
			{
				mForeColor = value;
				Invalidate();
			}
		}

		public Color TabActiveBackColor
		{
			get
			{
				return mTabActiveBackColor;
			}

			set
			{
				mTabActiveBackColor = value;
				Invalidate();
			}
		}

		public Color TabInactiveBackColor
		{
			get
			{
				return mTabInactiveBackColor;
			}

			set
			{
				mTabInactiveBackColor = value;
				Invalidate();
			}
		}

		private void PaintTabBackground(Graphics graph, int tabIndex)
		{
			// An index outside 0..TabCount-1 draws nothing.
			if (tabIndex < TabCount && tabIndex >= 0)
			{
				Rectangle tabRct = GetTabRect(tabIndex);
				if (tabIndex == SelectedIndex)
				{
					// Inflate grows the top and the bottom by borderSize each, so the selected tab
					// is 2*borderSize taller than its GetTabRect bounds.
					tabRct.Inflate(0, borderSize);
				}
				// IIf evaluates both colours and returns object, hence the cast, and the mouse
				// test gives a hovered tab the same colour as the selected one.
				Color brushColor = (Color)Microsoft.VisualBasic.Interaction.IIf(HitTest(tabIndex) || tabIndex == SelectedIndex, mTabActiveBackColor, mTabInactiveBackColor);
				using (SolidBrush brush = new SolidBrush(brushColor))
				{
					graph.FillRectangle(brush, tabRct);
				}
			}
		}

		private void PaintTabText(Graphics graph, int tabIndex)
		{
			if (tabIndex < TabCount && tabIndex >= 0)
			{
				Rectangle tabRct = GetTabRect(tabIndex);
				string tabText = TabPages[tabIndex].Text;
				using (StringFormat tabStringFormat = new StringFormat())
				{
					tabStringFormat.Alignment = StringAlignment.Center;
					tabStringFormat.LineAlignment = StringAlignment.Center;
					// The caption colour is read from the current theme on every paint.
					using (SolidBrush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor))
					{
						graph.DrawString(tabText, this.Font, brush, tabRct, tabStringFormat);
					}
				}
			}
		}

		private void PaintBackground(Graphics graph, Rectangle rect)
		{
			using (SolidBrush brush = new SolidBrush(mBackColor))
			{
				graph.FillRectangle(brush, rect);
			}
		}

		private bool HitTest(int tabIndex)
		{
			bool result;
			if (tabIndex >= TabCount || tabIndex < 0)
			{
				result = false;
			}
			else
			{
				Rectangle tabRect = GetTabRect(tabIndex);
				// MousePosition is in screen coordinates, so it is converted to client coordinates
				// before it is compared with the tab rectangle.
				Point cursorPt = PointToClient(System.Windows.Forms.Control.MousePosition);
				result = tabRect.Contains(cursorPt);
			}
			return result;
		}

		public void SetThemedColor()
		{
			ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
			BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteContainerBackgroundColor;
			TabActiveBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabBackgroundColor;
			TabInactiveBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabInactiveColor;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Everything below is drawn after the base paint, so the full background fill covers
			// whatever the base produced.
			base.OnPaint(e);
			Rectangle rect = ClientRectangle;
			PaintBackground(e.Graphics, rect);
			int i = 0;
			int loopTo = TabCount - 1;
			for (i = 0; i <= loopTo; i = checked(i + 1))
			{
				PaintTabBackground(e.Graphics, i);
				PaintTabText(e.Graphics, i);
			}
		}
	}
}
