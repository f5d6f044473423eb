/*
 * Tool strip renderer that draws several items in colours from AcMapCurrentTheme and leaves the
 * remaining cases to AcMapToolStripBaseRenderer. The pixel sizes are computed once per instance
 * through ControlHiPPIHelper. Checked buttons get a filled, bordered box, and pressed drop-down
 * and overflow buttons get the click colour. Arrows are coloured by enabled state, and vertical
 * separators become one trimmed line drawn by RenderVerticalSeparator.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Tiff;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms
{
	public class AcMapToolStripThemeRenderer : AcMapToolStripBaseRenderer
	{
		private readonly int verticalOffset;           // 分隔符垂直位移
		/// <summary>
		/// Amount cut from each end of a vertical separator when it is tall enough.
		/// </summary>
		private readonly int verticalInflation;
		private readonly int borderWidth;

		/// <summary>
		/// Both constructors set the same three sizes and turn off rounded edges; this one supplies
		/// the theme's colour table.
		/// </summary>
		public AcMapToolStripThemeRenderer() : base(new AcMapThemeUtilMgd.AcMapToolStripThemeColorTable())
		{
			verticalOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
			verticalInflation = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			borderWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
			RoundedEdges = false;
		}

		public AcMapToolStripThemeRenderer(ProfessionalColorTable colors) : base(colors)
		{
			verticalOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
			verticalInflation = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			borderWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
			RoundedEdges = false;
		}

		protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
		{
			var button = e.Item as ToolStripDropDownItem;
			if (button != null)
			{
				// arg is the same object as e, so the colour set here is the one the base call
				// draws with; items that are not drop-down items get no arrow.
				ToolStripArrowRenderEventArgs arg = e;
				arg.ArrowColor = (Color)Microsoft.VisualBasic.Interaction.IIf(button.Enabled, AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor, AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor);
				base.OnRenderArrow(e);
			}
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			var button = e.Item as ToolStripButton;
			if (button != null)
			{
				if (button.Enabled && button.Checked)
				{
					Rectangle bounds = button.Bounds;
					// Width and height lose borderWidth because DrawRectangle reaches one pixel
					// past the rectangle: a 24 by 24 button with borderWidth 1 gets a 23 by 23
					// rect whose border ends on pixel 23, inside the item.
					Rectangle rect = new Rectangle(0, 0, checked(bounds.Size.Width - borderWidth), checked(bounds.Size.Height - borderWidth));
					// A checked button under the mouse shows the hover colour instead of the
					// toggled colour.
					Color innerColor = (Color)Microsoft.VisualBasic.Interaction.IIf(button.Selected, AcMapThemeUtilMgd.AcMapCurrentTheme.ButtonHoverBackgroundColor, AcMapThemeUtilMgd.AcMapCurrentTheme.SquareButtonToggledBackgroundColor);
					Color borderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SquareButtonToggledBorderColor;
					using (Pen borderPen = new Pen(borderColor, borderWidth))
					{
						using (SolidBrush fillBrush = new SolidBrush(innerColor))
						{
							e.Graphics.FillRectangle(fillBrush, rect);
							e.Graphics.DrawRectangle(borderPen, rect);
						}
					}
				}
				else
				{
					base.OnRenderButtonBackground(e);
				}
			}
		}

		protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item != null && e.Item.Pressed)
			{
				// Clear paints the whole item surface, not just a rectangle.
				e.Graphics.Clear(AcMapThemeUtilMgd.AcMapCurrentTheme.ButtonClickBackgroundColor);
			}
			else
			{
				base.OnRenderDropDownButtonBackground(e);
			}
		}

		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			if (!e.Vertical)
			{
				base.OnRenderSeparator(e);
			}
			else
			{
				RenderVerticalSeparator(e.Graphics, e.Item, new Rectangle(Point.Empty, e.Item.Size));
			}
		}

		protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
		{
			var item = e.ToolStrip.OverflowButton;
			if (item != null)
			{
				if (item.Enabled)
				{
					if (item.Pressed)
					{
						using (SolidBrush pressedBrush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ButtonClickBackgroundColor))
						{
							e.Graphics.FillRectangle(pressedBrush, e.Graphics.ClipBounds);
						}
					}
					else if (item.Selected)
					{
						using (SolidBrush hotBrush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ButtonHoverBackgroundColor))
						{
							e.Graphics.FillRectangle(hotBrush, e.Graphics.ClipBounds);
						}
					}
					// The MORE image is drawn at the item's origin at its own pixel size, whether
					// the button is pressed, hovered or idle.
					Image img = TiffFactory.GetImage(TiffNames.MORE, true, true);
					Rectangle destRect = new Rectangle(0, 0, img.Width, img.Height);
					Rectangle srcRect = new Rectangle(0, 0, img.Width, img.Height);
					e.Graphics.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
				}
				else
				{
					base.OnRenderOverflowButtonBackground(e);
				}
			}
		}

		private void RenderVerticalSeparator(Graphics g, ToolStripItem item, Rectangle bounds)
		{
			if (item != null)
			{
				using (Pen separatorPen = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxSeparatorColor))
				{
					if (item is ToolStripSeparator && !item.IsOnDropDown)
					{
						// Only separators on the strip itself, not on a drop-down, lose
						// verticalOffset at top and bottom, and the height is clamped at zero.
						bounds.Y = checked(bounds.Y + verticalOffset);
						bounds.Height = Math.Max(0, checked(bounds.Height - 2 * verticalOffset));
					}
					// Example with verticalOffset 3, verticalInflation 2 and a 6 by 25 item: y
					// becomes 3 and height 19, then Inflate makes y 5 and height 15, and the line
					// runs from 5 to 20.
					if (bounds.Height >= checked(2 * verticalInflation))
					{
						bounds.Inflate(0, checked(0 - verticalInflation));
					}
					// Math.Round rounds halves to even, so a width of 6 gives x 3 and a width of 5
					// gives x 2.
					int middleX = checked((int)Math.Round((double)bounds.Width / 2.0));
					g.DrawLine(separatorPen, middleX, bounds.Top, middleX, bounds.Bottom);
				}
			}
		}
	}
}
