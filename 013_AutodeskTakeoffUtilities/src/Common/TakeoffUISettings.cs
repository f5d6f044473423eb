/*
 * Holds fixed UI defaults as read-only static properties, grouped into nested static classes:
 * colors, a shared highlight brush, symbol and line defaults, hatch-scale limits and numeric
 * format strings. No setters exist, so nothing can be changed at run time. Each value comes from a
 * static field, a literal or a small calculation. Brushs builds its brush from Colors.Highlight
 * during its own static initialization. NumberDisplayFormat builds a standard .NET numeric format
 * string on each call.
 */
using Autodesk.Takeoff.Utilities.Color;
using System.Drawing;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// This static class defines all the default takeoff settings.
    /// Such settings should be treated as static too rather than instance variables
    /// </summary>
    public static class TakeoffUISettings
    {
        public static class Colors
        {
            private static System.Drawing.Color mHighlight = System.Drawing.Color.FromArgb(255, 0x31, 0x6a, 0xc5);
            private static System.Drawing.Color mHighlightText = System.Drawing.Color.White;
            private static System.Drawing.Color mText = System.Drawing.Color.Black;
            private static System.Drawing.Color mPartialSelection = System.Drawing.Color.DarkGray;
            /// <summary>
            /// This must stay declared above mDefaultColor, because static fields initialize in
            /// textual order; if it were moved below, mDefaultColor would be built with an alpha of
            /// 0.
            /// </summary>
            private static int mDefaultAlhpa = 179;
            /// <summary>
            /// Red at alpha 179 out of 255, so the default color is partly transparent.
            /// </summary>
            private static System.Drawing.Color mDefaultColor = System.Drawing.Color.FromArgb(mDefaultAlhpa, System.Drawing.Color.Red);
            private static System.Drawing.Color mBorderColor = System.Drawing.Color.FromArgb(192, 192, 192);

            public static System.Drawing.Color Highlight
            {
                get { return mHighlight; }
            }

            public static System.Drawing.Color HighlightText
            {
                get { return mHighlightText; }
            }

            public static System.Drawing.Color Text
            {
                get { return mText; }
            }
            
            public static System.Drawing.Color PartialSelection
            {
                get { return mPartialSelection; }
            }

            public static System.Drawing.Color DefaultColor
            {
                get { return mDefaultColor; }
            }

            public static System.Drawing.Color DefaultBorderColor
            {
                get { return mBorderColor; }
            }

            public static int DefaultAlpha
            {
                get { return mDefaultAlhpa; }
            }

            /// <summary>
            /// Default opacity derived from the default alpha value.
            /// </summary>
            public static int DefaultOpacity
            {
                // The cast to byte loses nothing, because the alpha stays within 0 to 255.
                get { return OpacityConvertor.AlphaToOpacity((byte)mDefaultAlhpa); }
            }


        }

        public static class Brushs
        {
            /// <summary>
            /// Every caller shares this one brush instance, so disposing it would break each later
            /// use of Highlight.
            /// </summary>
            private static SolidBrush mHighlight = new SolidBrush(Colors.Highlight);
            public static SolidBrush Highlight
            {
                get { return mHighlight; }
            }

        }

        public static class Symbols
        {
            private static int mDefaultSymbol = 0;
            private static int mDefaultSymbolSize = 8;

            public static int DefaultSymbol
            {
                get { return mDefaultSymbol; }
            }

            public static int DefaultSymbolSize
            {
                get { return mDefaultSymbolSize; }
            }
        }

        public static class LineWidth
        {
            private static int mDefaultWidth = 1;

            public static int DefaultLineWidth
            {
                get { return mDefaultWidth; }
            }
        }

        public static class HatchScale
        {
            public static double MinScale
            {
                get { return 0.05; }
            }
            public static int MinScaleInPercentage
            {
                // The int cast truncates: 0.05 times 100 gives 5, MaxScaleInPercentage gives 1000
                // and DefaultScaleInPercentage gives 100.
                get { return (int)(MinScale * DoubleToPercentageScale); }
            }
            
            public static double MaxScale
            {
                get { return 10.0; }
            }
            public static int MaxScaleInPercentage
            {
                get { return (int)(MaxScale * DoubleToPercentageScale); }
            }

            public static double DefaultScale
            {
                get { return 1; }
            }
            public static int DefaultScaleInPercentage
            {
                get { return (int)(DefaultScale * DoubleToPercentageScale); }
            }

            /// <summary>
            /// All three percentage properties use this factor, so changing it changes them
            /// together.
            /// </summary>
            private static int DoubleToPercentageScale
            {
                get { return 100; }
            }
        }

        public static class NumberDisplayFormat
        {
            /// <summary>
            /// Prefix of the standard numeric format; the digit appended after it sets the number
            /// of decimals.
            /// </summary>
            private const string mNumberSign = "n";

            /// <summary>
            /// Get the number display format string. The return string can be used in string.format(xxxx)
            /// </summary>
            /// <param name="x">
            /// 0: no decimal places
            /// Others: x decimal places
            /// </param>
            /// <returns>A string which is used in string.format, such as s.format("{0:n}", 3.33337f);
            /// output 3.33337 as 3.33
            ///</returns>
            public static string GetFormatWithXDecimalPlaces(int x)
            {
                // Any count outside 0 to 6 falls back to 3 places: 2 gives n2, while -1 or 7 both
                // give n3.
                if (x < 0 || x > 6)
                {
                    x = 3;
                }
                // The invariant culture keeps the appended digit plain ASCII, so the result is a
                // valid standard format such as n2, which formats with group separators and that
                // many decimals.
                return mNumberSign + x.ToString(System.Globalization.CultureInfo.InvariantCulture);

            }
            public static string NoneDecimalPlaces
            {
                get
                {
                    return GetFormatWithXDecimalPlaces(0);
                }
            }
            public static string TwoDecimalPlaces
            {
                get
                {
                    return GetFormatWithXDecimalPlaces(2);
                }
            }
            public static string ThreeDecimalPlaces
            {
                get
                {
                    return GetFormatWithXDecimalPlaces(3);
                }
            }
        }
    }    
}
