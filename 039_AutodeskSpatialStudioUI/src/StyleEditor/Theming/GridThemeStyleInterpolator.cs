/*
 * Static helpers that spread values linearly across every rule of a GridColorStylization, from a
 * first rule's values to a last rule's. The values are colours, and for labels also sizes and
 * rotations. Each loop starts portion at 0 and adds 1/(count-1) per rule, so the first rule gets
 * the start value and the last rule gets the end value. Colour strings are converted with
 * Conversion and blended one ARGB channel at a time. Numeric strings are parsed and written in the
 * invariant culture, and a value that does not parse is passed through unchanged.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    //This class contains a collection of methods that interpolate between symbolizations
    public class GridThemeStyleInterpolator
    {
        public GridThemeStyleInterpolator()
        {

        }

        /// <summary>
        /// firstRule and lastRule may be rules inside fts; their colour strings are read before the
        /// loop, so overwriting those rules inside it does not move the ends.
        /// </summary>
        public static void InterpolateSymbolizations(GridColorRule firstRule, GridColorRule lastRule, GridColorStylization fts)
        {
            string startColor = firstRule.Color.ExplicitColor;
            string endColor = lastRule.Color.ExplicitColor;

            double portion = 0.0;
            // For 3 rules the division is 0.5 and the portions are 0, 0.5 and 1. With one rule
            // only portion 0 is used, so that rule gets startColor; with no rules nothing changes.
            double division = (fts.ColorRules.Count > 1) ? 1 / (fts.ColorRules.Count - 1.0) : 1.0f;

            for (int i = 0; i < fts.ColorRules.Count; i++)
            {
                GridColorRule rule = fts.ColorRules[i];
                rule.Color.ExplicitColor = InterpolateColor(portion, startColor, endColor);
                portion += division;
            }
        }

        /// <summary>
        /// A rule whose Label is null is skipped without advancing portion, so the next labelled
        /// rule takes the portion the skipped rule would have had.
        /// </summary>
        public static void InterpolateLabelSymbol(GridColorRule firstRule, GridColorRule lastRule, GridColorStylization fts)
        {
            TextSymbol firstTextSymbol = firstRule.Label;
            TextSymbol lastTextSymbol = lastRule.Label;

            double portion = 0.0;
            double division = (fts.ColorRules.Count > 1) ? 1 / (fts.ColorRules.Count - 1.0) : 1.0f;

            for (int i = 0; i < fts.ColorRules.Count; i++)
            {
                TextSymbol ts = fts.ColorRules[i].Label;
                if (ts == null)
                    continue;
                //General properties
                ts.Text = firstTextSymbol.Text;
                // These settings, and Text above, are copied from the first symbol; only size,
                // rotation and colours vary across the rules.
                ts.FontName = firstTextSymbol.FontName;
                ts.SizeY = InterpolateDoubleOrExpression(portion, firstTextSymbol.SizeY, lastTextSymbol.SizeY);
                ts.SizeContext = firstTextSymbol.SizeContext;
                ts.Unit = firstTextSymbol.Unit;
                ts.Bold = firstTextSymbol.Bold;
                ts.Italic = firstTextSymbol.Italic;
                ts.Underlined = firstTextSymbol.Underlined;

                //Foreground
                ts.ForegroundColor = InterpolateColor(portion, firstTextSymbol.ForegroundColor, lastTextSymbol.ForegroundColor);

                //Background
                ts.BackgroundStyle = firstTextSymbol.BackgroundStyle;
                // Colour strings go through InterpolateColor, so an empty colour at either end
                // gives an empty result.
                ts.BackgroundColor = InterpolateColor(portion, firstTextSymbol.BackgroundColor, lastTextSymbol.BackgroundColor);

                // Alignment
                ts.HorizontalAlignment = firstTextSymbol.HorizontalAlignment;
                ts.VerticalAlignment = firstTextSymbol.VerticalAlignment;
                ts.Rotation = InterpolateDoubleOrExpression(portion, firstTextSymbol.Rotation, lastTextSymbol.Rotation);

                portion += division;

            }
        }

        //This method interpolates between doubles; a value that is not a number is passed through
        private static string InterpolateDoubleOrExpression(double portion, string double1, string double2)
        {
            double d1;
            double d2;
            string result;

            // Invariant parsing reads "2.5" the same way in every locale, and the result is
            // written back the same way.
            bool success1 = double.TryParse(double1, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d1);
            bool success2 = double.TryParse(double2, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d2);

            // If the first value is not a number, it is returned for every rule; if only the
            // second fails, the second is returned. For example, "10" to "20" at portion 0.25
            // gives "12.5".
            if (!success1)
            {
                result = double1;
            }
            else if (!success2)
            {
                result = double2;
            }
            else
            {
                result = (d1 + portion * (d2 - d1)).ToString(NumberFormatInfo.InvariantInfo);
            }

            return result;
        }

        //This method interpolates between ColorStrings
        private static string InterpolateColor(double portion, string color1, string color2)
        {
            string result;
            // The ordinal comparison with "" tests for an empty string; an empty end skips
            // blending.
            if (string.Compare(color1, "", StringComparison.Ordinal) == 0 || string.Compare(color2, "", StringComparison.Ordinal) == 0)
            {
                result = "";
            }
            else
            {
                System.Drawing.Color c1 = Conversion.StringToColor(color1);
                double a1 = (double)c1.A;
                double r1 = (double)c1.R;
                double g1 = (double)c1.G;
                double b1 = (double)c1.B;

                System.Drawing.Color c2 = Conversion.StringToColor(color2);
                double a2 = (double)c2.A;
                double r2 = (double)c2.R;
                double g2 = (double)c2.G;
                double b2 = (double)c2.B;

                // Each channel is blended on its own and truncated by the int cast. For example,
                // red 0 to 255 at portion 0.5 gives 127.5, which becomes 127.
                System.Drawing.Color newColor = System.Drawing.Color.FromArgb((int)(a1 + portion * (a2 - a1)), (int)(r1 + portion * (r2 - r1)), (int)(g1 + portion * (g2 - g1)), (int)(b1 + portion * (b2 - b1)));
                result = Conversion.ColorToString(newColor);
            }
            return result;
        }

        /// <summary>
        /// Applies the same per-channel blend and truncation to Color values directly, without the
        /// empty-value check.
        /// </summary>
        private static Color InterpolateColor(double portion, Color rgb1, Color rgb2)
        {
            double a1 = rgb1.A;
            double r1 = rgb1.R;
            double g1 = rgb1.G;
            double b1 = rgb1.B;

            double a2 = rgb2.A;
            double r2 = rgb2.R;
            double g2 = rgb2.G;
            double b2 = rgb2.B;

            return System.Drawing.Color.FromArgb((int)(a1 + portion * (a2 - a1)), (int)(r1 + portion * (r2 - r1)), (int)(g1 + portion * (g2 - g1)), (int)(b1 + portion * (b2 - b1)));
        }
    }
}
