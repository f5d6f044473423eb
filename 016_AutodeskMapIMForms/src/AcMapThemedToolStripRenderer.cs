/*
 * Paints tool strips with colors from the current AcMap theme instead of the professional
 * defaults. Both constructors scale three pixel metrics for high DPI once and turn off rounded
 * edges, and the paint overrides read these metrics and the theme colors each time a part is
 * drawn. Checked buttons, pressed drop-down buttons, vertical separators and the enabled overflow
 * button are drawn here, most other cases go to the base renderer, and the strip border is never
 * drawn.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using AcMapThemeUtilMgd;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
	public class AcMapThemedToolStripRenderer : ToolStripProfessionalRenderer
	{
		/// <summary>
		/// Trimmed from the top and bottom of a vertical separator that sits on a strip rather than
		/// a drop-down; 3 pixels before DPI scaling.
		/// </summary>
		private readonly int verticalOffset;

		/// <summary>
		/// Extra inset taken from the top and bottom of a vertical separator, only when it is tall
		/// enough.
		/// </summary>
		private readonly int verticalInflation;

		/// <summary>
		/// Pen width of the checked-button outline, also subtracted from the outline rectangle so
		/// the right and bottom edges stay inside the item.
		/// </summary>
		private readonly int borderWidth;

		public AcMapThemedToolStripRenderer()
			: base(new AcMapToolStripThemeColorTable())
		{
			this.verticalOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
			this.verticalInflation = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			this.borderWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
			this.RoundedEdges = false;
		}

		/// <summary>
		/// Same scaling as the default constructor, but with colors supplied by the caller.
		/// </summary>
		public AcMapThemedToolStripRenderer(ProfessionalColorTable colors)
			: base(colors)
		{
			this.verticalOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
			this.verticalInflation = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			this.borderWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
			this.RoundedEdges = false;
		}

		/// <summary>
		/// Left empty so no border is drawn around the strip.
		/// </summary>
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
		}

		/// <summary>
		/// Arrows of items that are not drop-down items are not drawn at all, because the base call
		/// sits inside the check.
		/// </summary>
		protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
		{
			ToolStripDropDownItem toolStripDropDownItem = e.Item as ToolStripDropDownItem;
			if (toolStripDropDownItem != null) {
				e.ArrowColor = ((!toolStripDropDownItem.Enabled) ? AcMapCurrentTheme.ControlDisabledTextColor : AcMapCurrentTheme.ControlTextColor);
				base.OnRenderArrow(e);
			}
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			object button = e.Item as ToolStripButton;
			if (button != null) {
				// Only an enabled and checked button gets the themed look; other buttons go to the
				// base renderer, and items that are not buttons draw nothing.
				if (Conversions.ToBoolean(NewLateBinding.LateGet(button, null, "Enabled", new object[0], null, null, null)) && Conversions.ToBoolean(NewLateBinding.LateGet(button, null, "Checked", new object[0], null, null, null))) {
					Rectangle rectangle = (Rectangle)NewLateBinding.LateGet(button, null, "Bounds", new object[0], null, null, null);
					// For a 24x24 button with a border width of 1 this gives a 23x23 rectangle at
					// the item's own origin.
					Rectangle rect = new Rectangle(0, 0, rectangle.Size.Width - this.borderWidth, rectangle.Size.Height - this.borderWidth);
					// A checked button under the pointer uses the hover color; otherwise it uses
					// the toggled color.
					Color color = (Color)RuntimeHelpers.GetObjectValue(Microsoft.VisualBasic.Interaction.IIf(Conversions.ToBoolean(NewLateBinding.LateGet(button, null, "Selected", new object[0], null, null, null)), AcMapCurrentTheme.ButtonHoverBackgroundColor, AcMapCurrentTheme.SquareButtonToggledBackgroundColor));
					Color squareButtonToggledBorderColor = AcMapCurrentTheme.SquareButtonToggledBorderColor;
					using (Pen pen = new Pen(squareButtonToggledBorderColor, (float)this.borderWidth)) {
						using (SolidBrush solidBrush = new SolidBrush(color))
						{
							e.Graphics.FillRectangle(solidBrush, rect);
							e.Graphics.DrawRectangle(pen, rect);
						}
					}
					return;
				}
				base.OnRenderButtonBackground(e);
			}
		}

		protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item != null && e.Item.Pressed) {
				// Fills the item's whole drawing surface with the click color.
				e.Graphics.Clear(AcMapCurrentTheme.ButtonClickBackgroundColor);
			}
			else {
				base.OnRenderDropDownButtonBackground(e);
			}
		}

		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			if (e.Vertical) {
				RenderVerticalSeparator(e.Graphics, e.Item, new Rectangle(Point.Empty, e.Item.Size));
			}
			else {
				base.OnRenderSeparator(e);
			}
		}

		protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
		{
			object overflowButton = e.ToolStrip.OverflowButton;
			if (overflowButton != null) {
				if (Conversions.ToBoolean(NewLateBinding.LateGet(overflowButton, null, "Enabled", new object[0], null, null, null))) {
					if (Conversions.ToBoolean(NewLateBinding.LateGet(overflowButton, null, "Pressed", new object[0], null, null, null))) {
						using (SolidBrush solidBrush = new SolidBrush(AcMapCurrentTheme.ButtonClickBackgroundColor)) {
							// Fills the current clip area rather than the item bounds.
							e.Graphics.FillRectangle(solidBrush, e.Graphics.ClipBounds);
						}
					}
					else if (Conversions.ToBoolean(NewLateBinding.LateGet(overflowButton, null, "Selected", new object[0], null, null, null))) {
						using (SolidBrush solidBrush2 = new SolidBrush(AcMapCurrentTheme.ButtonHoverBackgroundColor)) {
							e.Graphics.FillRectangle(solidBrush2, e.Graphics.ClipBounds);
						}
					}
					// Drawn after any background, at the top-left corner and at the image's own
					// size, without centering.
					Image image = Autodesk.Map.IM.ImageResources.Tiff.TiffFactory.GetImage(Autodesk.Map.IM.ImageResources.Tiff.TiffNames.LayerControlComboOverflow, true, true);
					Rectangle destRect = new Rectangle(0, 0, checked(image.Width), checked(image.Height));
					Rectangle srcRect = new Rectangle(0, 0, image.Width, image.Height);
					e.Graphics.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
				}
				else {
					base.OnRenderOverflowButtonBackground(e);
				}
			}
		}

		private void RenderVerticalSeparator(Graphics g, ToolStripItem item, Rectangle bounds)
		{
			if (item != null) {
				using (Pen pen = new Pen(AcMapCurrentTheme.ComboBoxSeparatorColor)) {
					// The double negation means this applies only to separators that are not on a
					// drop-down.
					if (!(!(item is ToolStripSeparator) || item.IsOnDropDown)) {
						bounds.Y = checked(bounds.Y + this.verticalOffset);
						// For a height of 25 and an offset of 3, Y becomes 3 and the height
						// becomes 19; the height never drops below 0.
						bounds.Height = Math.Max(0, checked(bounds.Height - 2 * this.verticalOffset));
					}
					// A negative inflate shrinks both ends, so 19 becomes 15 with Y moving to 5;
					// this is skipped when the height is below twice the inset, which would make
					// it negative.
					if (bounds.Height >= checked(2 * this.verticalInflation)) {
						bounds.Inflate(0, checked(0 - this.verticalInflation));
					}
					// Math.Round rounds halves to even, so a width of 7 puts the line at x 4 and a
					// width of 5 puts it at x 2.
					int middleX = checked((int)Math.Round(unchecked((double)bounds.Width / 2.0)));
					g.DrawLine(pen, middleX, bounds.Top, middleX, bounds.Bottom);
				}
			}
		}
	}
}
