/*
 * Supplies the parameter filter's fixed captions and draws its funnel icons at run time. Each
 * theme class asks FilterGlyphs.Funnel for a fresh 16×16 bitmap in its own color, and the active
 * variant adds a blue dot.
 */
using System.Drawing;

namespace Autodesk.iLogic.UiBuilder.Resources
{
    /// <summary>The captions of the parameter filter's choices.</summary>
    internal static class ParameterFilterStrings
    {
        public static string All => "All";
        public static string Key => "Key";
        public static string Renamed => "Renamed";
    }

    /// <summary>The parameter filter's funnel glyphs, drawn in one color per theme.</summary>
    internal static class FilterGlyphs
    {
        internal static Bitmap Funnel(Color color, bool active)
        {
            // Every call allocates a new Bitmap, so each read of a theme property returns a
            // separate image.
            var bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                // The six points trace a funnel: a wide top edge at y=3 that narrows to a stem
                // between x=7 and x=9, running down to y=14.
                graphics.FillPolygon(brush, new[] { new Point(2, 3), new Point(14, 3), new Point(9, 9), new Point(9, 14), new Point(7, 13), new Point(7, 9) });
                if (active)
                    graphics.FillEllipse(Brushes.DodgerBlue, 10, 10, 6, 6);
            }
            return bitmap;
        }
    }

    /// <summary>Glyphs for the dark theme.</summary>
    internal static class DarkImages
    {
        public static Bitmap INV_iLogic_ParamFilter => FilterGlyphs.Funnel(Color.Gainsboro, false);
        public static Bitmap INV_iLogic_ParamFilterActive => FilterGlyphs.Funnel(Color.Gainsboro, true);
    }

    /// <summary>Glyphs for the light theme.</summary>
    internal static class LightImages
    {
        public static Bitmap INV_iLogic_ParamFilter => FilterGlyphs.Funnel(Color.DimGray, false);
        public static Bitmap INV_iLogic_ParamFilterActive => FilterGlyphs.Funnel(Color.DimGray, true);
    }
}
