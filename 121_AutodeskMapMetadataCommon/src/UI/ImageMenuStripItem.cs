/*
 * Draws a menu strip item as a caller-supplied picture, set through MenuImage. Nothing at all is
 * painted while MenuImage is null, not even the hover highlight.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Autodesk.Map.Metadata.Common.UI
{
	public class ImageMenuStripItem : BaseMenuStripItem
	{
		private System.Drawing.Imaging.ImageAttributes _imageAttributes;
        private Image _menuImage; 

		public ImageMenuStripItem(Control owner) : base(owner)
		{
			_imageAttributes = new ImageAttributes();
			_imageAttributes.SetColorKey( Color.White, Color.White );
		}

        public Image MenuImage
        {
            get { return _menuImage; }
            set { this._menuImage = value; }
        }

        public override void DrawGlyph(Graphics g)
		{	
			if (_menuImage != null)
			{
				if(_isMouseOver)
				{
					Color highlightColor = System.Windows.Forms.ProfessionalColors.ButtonSelectedHighlight;
					g.FillRectangle(new SolidBrush(highlightColor), _bounds);
					Rectangle borderRectangle = _bounds;
					// DrawRectangle outlines one pixel past the width and height, so shrinking
					// both by one keeps the border inside the bounds.
					borderRectangle.Width--;
					borderRectangle.Height--;
					g.DrawRectangle( System.Drawing.SystemPens.Highlight, borderRectangle );
				}

				Rectangle bounds = _bounds;
				// Inflating by minus two pulls each side in by two pixels, so the image is scaled
				// into a frame four pixels smaller than the bounds.
				bounds.Inflate(-2, -2);

				g.DrawImage(_menuImage,  bounds);

			}
		}
		
	}
}
