/*
 * Checks the pixels the watermark preview draws for an image watermark. A stub model supplies only
 * an image and its placement. The preview renders into its single picture box, and the tests read
 * that bitmap back. A centred image must sit in the middle and vanish at full transparency; a
 * tiled one must repeat at the tile size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class WatermarkAppearancePreviewTests
    {
        /// <summary>
        /// A model that is always image content and never raises PropertyChanged; its add and
        /// remove do nothing. So the preview is driven only by setting Model and Transparency.
        /// </summary>
        private sealed class ImageWatermark : IWatermarkPreviewable
        {
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public bool IsTextContent => false;
            public Image Image { get; set; }
            public string Text => null;
            public bool IsBold => false;
            public bool IsItalic => false;
            public bool IsUnderlined => false;
            public TextHorizontalAlignment TextAlignment => TextHorizontalAlignment.Center;
            public Font TextFont => null;
            public Color TextColor => Color.Black;
            public int Rotation => 0;
            public int Transparency => 0;
            public bool IsXYPosition { get; set; }
            public int TileSize { get; set; }
        }

        /// <summary>
        /// A solid red square, so any drawn pixel of the image reads as opaque red.
        /// </summary>
        private static Bitmap Red(int size)
        {
            var bitmap = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bitmap))
                g.Clear(Color.Red);
            return bitmap;
        }

        /// <summary>
        /// The preview must hold exactly one PictureBox; Single fails otherwise.
        /// </summary>
        private static Bitmap Shown(WatermarkAppearancePreview preview)
        {
            return (Bitmap)preview.Controls.OfType<PictureBox>().Single().Image;
        }

        [Fact]
        public void CentredImage_IsDrawnInTheMiddle_AndFadesWithTransparency()
        {
            using (var preview = new WatermarkAppearancePreview())
            {
                preview.Model = new ImageWatermark { Image = Red(10), IsXYPosition = true };
                var shown = Shown(preview);
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(shown.Width / 2, shown.Height / 2).ToArgb());
                // A corner pixel with zero alpha shows that the area around the centred image is
                // left transparent.
                Assert.Equal(0, shown.GetPixel(1, 1).A);

                // Transparency is set on the preview itself, since the stub's is fixed at 0; 100
                // fades the image out completely.
                preview.Transparency = 100;
                shown = Shown(preview);
                Assert.Equal(0, shown.GetPixel(shown.Width / 2, shown.Height / 2).A);
            }
        }

        [Fact]
        public void TiledImage_RepeatsEveryTileSize()
        {
            using (var preview = new WatermarkAppearancePreview())
            {
                // With a 10 pixel image and a tile size of 20, each 20 pixel cell starts with 10
                // red pixels. So (5, 5) and (25, 25) fall inside images, while (15, 5) falls in
                // the gap.
                preview.Model = new ImageWatermark { Image = Red(10), IsXYPosition = false, TileSize = 20 };
                var shown = Shown(preview);
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(5, 5).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(25, 25).ToArgb());
                Assert.Equal(0, shown.GetPixel(15, 5).A);
            }
        }
    }
}
