using System;
using System.Drawing;
using LD = Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.StylePreview
{
    /// <summary>
    /// The cached preview of one object: its bitmap, the size and background it was drawn for,
    /// and, for a type style, how many of its rule images fit from the left and from the right.
    /// </summary>
    internal class RenderParams : IDisposable
    {
        private readonly object obj;
        private readonly PreviewType objectType;
        private readonly int padding;
        private readonly int dotPadding;
        private readonly int dpi;
        private ShowSymbolsFor showSymbols;
        private int width = -1;
        private int height = -1;
        private int minWidth;
        private Color backgroundColor;
        private Bitmap bitmap;
        private Bitmap image;
        private int imageWidth;
        private int leftImages;
        private int rightImages;

        public RenderParams(object obj, int padding, int dotPadding, int dpi)
            : this(obj, ShowSymbolsFor.Features, padding, dotPadding, dpi)
        {
        }

        public RenderParams(object obj, ShowSymbolsFor showSymbols, int padding, int dotPadding, int dpi)
        {
            this.obj = obj;
            this.showSymbols = showSymbols;
            this.padding = padding;
            this.dotPadding = dotPadding;
            this.dpi = dpi;
            if (obj is LD.LineTypeStyle) objectType = PreviewType.LTS;
            else if (obj is LD.PointTypeStyle) objectType = PreviewType.PTS;
            else if (obj is LD.AreaTypeStyle) objectType = PreviewType.ATS;
            else if (obj is LD.CompositeTypeStyle) objectType = PreviewType.CTS;
            else if (obj is LD.FeatureTypeStyle) objectType = PreviewType.FTS;
            else if (obj is LD.Stroke) objectType = PreviewType.Stroke;
            else if (obj is LD.SymbolInstance) objectType = PreviewType.Symbol;
            else objectType = PreviewType.Rule;
        }

        public object Object { get { return obj; } }
        public PreviewType ObjectType { get { return objectType; } }
        public ShowSymbolsFor ShowSymbols { get { return showSymbols; } }
        public Color BackgroundColor { get { return backgroundColor; } }
        public int Dpi { get { return dpi; } }
        public Bitmap Bitmap { get { return bitmap; } }
        /// <summary>The image one object or rule is drawn into before CacheBitmap places it.</summary>
        public Bitmap Image { get { return image; } }
        public int ImageWidth { get { return imageWidth; } }
        public int LeftImages { get { return leftImages; } }
        public int RightImages { get { return rightImages; } }

        public bool AssignParamsReportChanged(int width, int height, Color color, ShowSymbolsFor showSymbols)
        {
            bool changed = showSymbols != this.showSymbols;
            this.showSymbols = showSymbols;
            return Assign(width, height, color, minWidth) || changed;
        }

        public bool AssignParamsReportChanged(int width, int height, Color color, int minWidth)
        {
            return Assign(width, height, color, minWidth);
        }

        /// <summary>
        /// Copies the last drawn image into the preview at x.
        /// </summary>
        public void CacheBitmap(string name, int x)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImageUnscaled(image, x, 0);
            }
        }

        public void Dispose()
        {
            if (bitmap != null) bitmap.Dispose();
            if (image != null) image.Dispose();
            bitmap = null;
            image = null;
        }

        private bool Assign(int width, int height, Color color, int minWidth)
        {
            if (bitmap != null && width == this.width && height == this.height && color == backgroundColor && minWidth == this.minWidth)
                return false;
            Dispose();
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            this.minWidth = minWidth;
            backgroundColor = color;
            bitmap = new Bitmap(this.width, this.height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }

            int count = RuleCount(obj);
            if (count < 0)
            {
                // One object fills the whole preview.
                imageWidth = this.width;
                leftImages = 1;
                rightImages = 0;
            }
            else
            {
                // Square rule images, no narrower than minWidth. When they do not all fit, the
                // last rule keeps its place at the right and a gap of dots follows the first ones.
                imageWidth = Math.Min(this.width, Math.Max(minWidth, this.height));
                if (count * imageWidth <= this.width)
                {
                    leftImages = count;
                    rightImages = 0;
                }
                else
                {
                    rightImages = 1;
                    leftImages = Math.Max(0, (this.width - imageWidth - padding - dotPadding) / imageWidth);
                }
            }
            image = new Bitmap(imageWidth, this.height);
            return true;
        }

        /// <summary>
        /// The number of rules of a type style; -1 for anything else.
        /// </summary>
        private static int RuleCount(object obj)
        {
            LD.LineTypeStyle lts = obj as LD.LineTypeStyle;
            if (lts != null) return lts.LineRules.Count;
            LD.PointTypeStyle pts = obj as LD.PointTypeStyle;
            if (pts != null) return pts.PointRules.Count;
            LD.AreaTypeStyle ats = obj as LD.AreaTypeStyle;
            if (ats != null) return ats.AreaRules.Count;
            LD.CompositeTypeStyle cts = obj as LD.CompositeTypeStyle;
            if (cts != null) return cts.CompositeRules.Count;
            return obj is LD.FeatureTypeStyle ? 0 : -1;
        }
    }
}
