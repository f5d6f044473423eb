/*
 * Draws a watermark preview over a stretched world map image and shows it in a PictureBox. A model
 * attached through Model supplies the content, font, colour, alignment, position mode and tile
 * size. Transparency, rotation and text are copied into caches that the separate setters can also
 * overwrite. Every change calls UpdateImage, which builds a fresh bitmap and has DrawGraphic place
 * the content either once at the centre or as a rotated tiled grid. DrawText or DrawImage is
 * passed in as the callback that draws each placement.
 */
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using System;
using System.ComponentModel;
using System.Drawing;
using Autodesk.MisaLor.Studio.UI.Properties;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Math = System.Math;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public partial class WatermarkAppearancePreview : UserControl
    {
        /// <summary>
        /// When null, the control is disabled and only the base map is drawn.
        /// </summary>
        private IWatermarkPreviewable mModel;

        private readonly Image mBaseImage;

        /// <summary>
        /// These caches are reloaded from the model on attach and on every PropertyChanged, so a
        /// value pushed through a setter below lasts only until the model next raises that event.
        /// </summary>
        private int mTransparencyCache;
        private int mRotationCache;
        private string mTextCache;

        public WatermarkAppearancePreview()
        {
            this.InitializeComponent();

            this.mBaseImage = Resources.worldmap;
        }

        ~WatermarkAppearancePreview()
        {
            if (mModel != null)
            {
                mModel.PropertyChanged -= Model_PropertyChanged;
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public IWatermarkPreviewable Model
        {
            set
            {
                // Reassigning the same model returns early, which prevents subscribing the handler
                // twice.
                if (this.mModel == value)
                {
                    return;
                }

                // The previous model is unsubscribed first so that its later changes no longer
                // redraw this control.
                if (this.mModel != null)
                {
                    this.mModel.PropertyChanged -= Model_PropertyChanged;
                }

                this.mModel = value;
                if (this.mModel != null)
                {
                    this.mTransparencyCache = this.mModel.Transparency;
                    this.mRotationCache = this.mModel.Rotation;
                    this.mTextCache = this.mModel.Text;

                    this.mModel.PropertyChanged += Model_PropertyChanged;
                }

                // The redraw also runs when the model is cleared, which leaves just the base map.
                this.UpdateImage();

                this.Enabled = this.mModel != null;
            }
        }

        /// <summary>
        /// All three caches are re-read whichever property changed, so any model change discards
        /// values set directly through the setters.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.mTransparencyCache = this.mModel.Transparency;
            this.mRotationCache = this.mModel.Rotation;
            this.mTextCache = this.mModel.Text;

            this.UpdateImage();
        }

        public int Transparency
        {
            set
            {
                this.mTransparencyCache = value;
                this.UpdateImage();
            }
        }

        public int Rotation
        {
            set
            {
                this.mRotationCache = value;
                this.UpdateImage();
            }
        }

        public string TextContent
        {
            set
            {
                this.mTextCache = value;
                this.UpdateImage();
            }
        }

        private void UpdateImage()
        {
            // The old bitmap is disposed only after the PictureBox holds the new one, so it is
            // never left showing a disposed image.
            var oldImage = previewBox.Image;

            var width = previewBox.Width;
            var height = previewBox.Height;

            var bitmap = new Bitmap(width, height);

            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(this.mBaseImage, 0, 0, width, height);

                if (this.mModel != null)
                {
                    if (this.mModel.IsTextContent)
                    {
                        var font = this.mModel.TextFont;

                        var format = new StringFormat(StringFormatFlags.NoClip)
                        {
                            LineAlignment = StringAlignment.Near,
                        };
                        switch (this.mModel.TextAlignment)
                        {
                            case TextHorizontalAlignment.Left:
                                format.Alignment = StringAlignment.Near;
                                break;
                            case TextHorizontalAlignment.Right:
                                format.Alignment = StringAlignment.Far;
                                break;
                            case TextHorizontalAlignment.Center:
                            default:
                                format.Alignment = StringAlignment.Center;
                                break;
                        }

                        // Alpha is scaled by the remaining opacity percent with integer division:
                        // alpha 200 at transparency 25 gives 200*75/100 = 150. Transparency
                        // outside 0–100 produces an alpha outside 0–255, which Color.FromArgb
                        // rejects.
                        var brush = new SolidBrush(Color.FromArgb(this.mModel.TextColor.A * (100 - this.mTransparencyCache) / 100, this.mModel.TextColor));

                        // An Int32.MaxValue layout width stops wrapping. The measured size drives
                        // both the tile offsets and DrawText's positioning.
                        var size = g.MeasureString(this.mTextCache, font, Int32.MaxValue, format);

                        this.DrawGraphic(g, size.Width, size.Height, (gra, isCenter) => this.DrawText(gra, isCenter, font, format, brush, size));
                    }
                    else if (this.mModel.Image != null)
                    {
                        this.DrawGraphic(g, this.mModel.Image.Width, this.mModel.Image.Height, this.DrawImage);
                    }
                }
            }

            previewBox.Image = bitmap;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        private void DrawGraphic(Graphics g, float width, float height, Action<Graphics, bool> draw)
        {
            var viewportWidth = previewBox.Width;
            var viewportHeight = previewBox.Height;

            // RotateTransform takes degrees; radians are needed only for the tile offset
            // trigonometry. The negated angle makes positive values turn counterclockwise on
            // screen.
            var rotationArc = this.mRotationCache * Math.PI / 180;
            if (this.mModel.IsXYPosition)
            {
                // In XY position mode the content is drawn once, centred on the viewport. The
                // transforms are undone in reverse order to restore the Graphics state.
                g.TranslateTransform(viewportWidth / 2f, viewportHeight / 2f);
                g.RotateTransform(-this.mRotationCache);

                draw.Invoke(g, true);

                g.RotateTransform(this.mRotationCache);
                g.TranslateTransform(-viewportWidth / 2f, -viewportHeight / 2f);
            }
            else
            {
                // Each quadrant shifts the tile origin so the rotated content's bounding box
                // begins at the tile's top-left. For example, at 30° with width 100, the right end
                // rises by 100*sin30 = 50, so initialY = 50. Angles are assumed to be in 0–360:
                // negative angles fall into the first branch, and 360 or more fall into the last.
                double initialX;
                double initialY;
                if (this.mRotationCache < 90)
                {
                    initialX = 0;
                    initialY = width * Math.Sin(rotationArc);
                }
                else if (this.mRotationCache < 180)
                {
                    initialX = -width * Math.Cos(rotationArc);
                    initialY = width * Math.Sin(rotationArc) - height * Math.Cos(rotationArc);
                }
                else if (this.mRotationCache < 270)
                {
                    initialX = -width * Math.Cos(rotationArc) - height * Math.Sin(rotationArc);
                    initialY = -height * Math.Cos(rotationArc);
                }
                else
                {
                    initialX = -height * Math.Sin(rotationArc);
                    initialY = 0;
                }

                var tileSize = this.mModel.TileSize;
                // Integer division plus one always overshoots the viewport. A 500-pixel width with
                // a tile size of 200 gives 3 columns covering 0–600.
                var horizontalTileCount = viewportWidth / tileSize + 1;
                var verticalTileCount = viewportHeight / tileSize + 1;
                for (var yTile = 0; yTile < verticalTileCount; yTile++)
                {
                    var cy = (float)(yTile * tileSize + initialY);
                    for (var xTile = 0; xTile < horizontalTileCount; xTile++)
                    {
                        var cx = (float)(xTile * tileSize + initialX);
                        // The translate and rotate are undone after each tile, so every tile
                        // starts from the untransformed origin.
                        g.TranslateTransform(cx, cy);
                        g.RotateTransform(-this.mRotationCache);

                        draw.Invoke(g, false);

                        g.RotateTransform(this.mRotationCache);
                        g.TranslateTransform(-cx, -cy);
                    }
                }
            }
        }

        /// <summary>
        /// The x value is the anchor that StringFormat aligns against. Near starts at 0, Far ends
        /// at size.Width, and Center centres on size.Width/2, so in every case the text spans 0 to
        /// size.Width. When isCenter is true, half the size is subtracted so the text box is
        /// centred on the origin.
        /// </summary>
        private void DrawText(Graphics g, bool isCenter, Font font, StringFormat format, Brush brush, SizeF size)
        {
            float x;
            float y = 0;
            switch (format.Alignment)
            {
                case StringAlignment.Near:
                    x = 0;
                    break;
                case StringAlignment.Far:
                    x = size.Width;
                    break;
                case StringAlignment.Center:
                default:
                    x = size.Width / 2;
                    break;
            }

            if (isCenter)
            {
                x -= size.Width / 2;
                y -= size.Height / 2;
            }

            g.DrawString(this.mTextCache, font, brush, x, y, format);
        }

        private void DrawImage(Graphics g, bool isCenter)
        {
            var image = this.mModel.Image;

            var width = image.Width;
            var height = image.Height;

            // The matrix leaves colour channels untouched and multiplies alpha by 1 −
            // transparency/100. For example, 40 gives 0.6 opacity.
            var colorMatrix = new ColorMatrix(new[]
            {
                new[] {1f,0,0,0,0},
                new[] {0,1f,0,0,0},
                new[] {0,0,1f,0,0},
                new[] {0,0,0,1f-this.mTransparencyCache/100f,0},
                new[] {0,0,0,0,1f},
            });
            var attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            // The destination's top-left corner is at minus half the size when centred and at the
            // origin otherwise. The whole source image in pixels is drawn at its natural size.
            g.DrawImage(
                image,
                isCenter ? new Rectangle((int)(-width) / 2, (int)(-height) / 2, (int)width, (int)height) : new Rectangle(0, 0, (int)width, (int)height),
                0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel,
                attributes);
        }
    }
}
