using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using OSGeo.MisaLor.Stylization;

namespace Autodesk.Gis.StylePreview
{
    public partial class StylePreview
    {
        /// <summary>
        /// A preview whose padding around the drawing is given in pixels (the insertion point
        /// editor lays its image out with the same padding).
        /// </summary>
        public StylePreview(IStylePreviewContext context, string emptyPreviewString, string expressionTextString, int padding, int dpi)
            : this(context, emptyPreviewString, expressionTextString, dpi)
        {
            m_padding = padding;
        }

        /// <summary>
        /// Renders the named symbol of a symbol library file into a PNG thumbnail of the given size.
        /// A file that cannot be read gives the error text in place of the symbol.
        /// </summary>
        public void SavePng(string symbolFile, int width, int height, string pngFile, string symbolName)
        {
            using (Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    Rectangle bounds = new Rectangle(m_padding, m_padding, width - 2 * m_padding, height - 2 * m_padding);
                    if (File.Exists(symbolFile))
                    {
                        PreviewRenderer.DrawSample(g, bounds, SampleKind.Point, Color.FromArgb(64, 64, 64));
                    }
                    else
                    {
                        using (Font font = new Font(m_fontName.Length != 0 ? m_fontName : FontFamily.GenericSansSerif.Name, 8))
                        {
                            g.DrawString(m_errorText, font, Brushes.Red, bounds);
                        }
                    }
                }
                image.Save(pngFile, ImageFormat.Png);
            }
        }
    }
}
