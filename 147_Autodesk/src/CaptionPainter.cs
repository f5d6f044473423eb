/*
 * Fills the control's invalidated area with orange and draws the caption in black from the
 * control's top-left corner.
 */
using System.Drawing;
using System.Windows.Forms;

internal class CaptionPainter
{
	internal static void PaintCaption(PaintEventArgs e, string caption)
	{
		Rectangle clip = e.ClipRectangle;
		// Nothing is painted when the clip rectangle has zero height or zero width.
		if (clip.Height != 0)
		{
			clip = e.ClipRectangle;
			if (clip.Width != 0)
			{
				Graphics graphics = e.Graphics;
				clip = e.ClipRectangle;
				SolidBrush background = new SolidBrush(Color.Orange);
				graphics.FillRectangle(background, clip);
				Font font = new Font("Ariel", 10f);
				Graphics textGraphics = e.Graphics;
				SolidBrush textBrush = new SolidBrush(Color.Black);
				textGraphics.DrawString(caption, font, textBrush, 0f, 0f);
			}
		}
	}
}
