/*
 * Draws the light-theme OK, Cancel and Apply glyphs on demand as 16 by 16 bitmaps of dark gray
 * two-pixel strokes, each built once and cached in a static field.
 */
using System.Drawing;

namespace Autodesk.iLogic.CommonUI.Resources
{
    /// <summary>The glyphs the program's buttons show in the light theme.</summary>
    public static class CommonLightImages
    {
        private static Bitmap ok;
        private static Bitmap cancel;
        private static Bitmap apply;

        /// <summary>
        /// The ??= draws the bitmap on the first read only; later reads return the same shared
        /// Bitmap, so callers must not dispose it.
        /// </summary>
        public static Bitmap NGxGlyphOk => ok ??= Glyph(new[] { new Point(3, 8), new Point(7, 12), new Point(13, 4) });
        public static Bitmap NGxGlyphCancel => cancel ??= Glyph(new[] { new Point(4, 4), new Point(12, 12) }, new[] { new Point(12, 4), new Point(4, 12) });
        public static Bitmap NGxGlyphApply => apply ??= Glyph(new[] { new Point(2, 9), new Point(5, 12), new Point(9, 6) }, new[] { new Point(7, 9), new Point(10, 12), new Point(14, 4) });

        private static Bitmap Glyph(params Point[][] strokes)
        {
            var bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var pen = new Pen(Color.FromArgb(60, 60, 60), 2f))
            {
                foreach (Point[] stroke in strokes)
                    graphics.DrawLines(pen, stroke);
            }
            return bitmap;
        }
    }
}
