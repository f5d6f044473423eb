/*
 * Translates standard area, line and point pattern names into mapped pattern names, and looks up
 * their repeat values and dash/dot counts. Three static hashtables keyed by upper-cased name are
 * each built on the first query of their kind. The area and line tables come from parsing
 * comma-separated resource text row by row, and the point table comes from localized point-symbol
 * strings. Every query treats a null or empty name as a miss. Unknown names fall back to a default
 * pattern, or to zeroed outputs with a false result.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Private access (Friend) class for this Assembly only to encapsulate Std/Enh pattern name, optionally repeats and other utility queries
    /// </summary>
    class StyleMapping
    {
        /// <summary>
        /// Null until the first query of its kind. The area table holds StyleMap values, and every
        /// line table entry is a LineStyleMap, so line entries can also answer dash/dot queries.
        /// </summary>
        private static Hashtable _hashtableAreaPatterns = null;
        private static Hashtable _hashtableLinePatterns = null;
        /// <summary>
        /// Values here are plain localized strings rather than StyleMap objects, which is why the
        /// point query casts to string.
        /// </summary>
        private static Hashtable _hashtablePointPatterns = null;

        #region Public Queries

        /// <summary>
        /// A hit returns the Pattern text exactly as written in the resource row's second field,
        /// surrounding quotes included, since parsing only trims whitespace.
        /// </summary>
        public static string GetMappedAreaPatternName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            if (_hashtableAreaPatterns == null)
                InitializeAreaStyleMapping();

            const string standardDefaultAreaPatternNameForSolid = "SOLID";
            string standardAreaPatternName = standardDefaultAreaPatternNameForSolid;

            bool containsKey = _hashtableAreaPatterns.Contains(name.ToUpper());
            if (containsKey)
                standardAreaPatternName = (_hashtableAreaPatterns[name.ToUpper()] as StyleMap).Pattern;

            return standardAreaPatternName;
        }

        /// <summary>
        /// Same lookup as the area query but against the line table; unknown names also fall back
        /// to "SOLID".
        /// </summary>
        public static string GetMappedLinePatternName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            if (_hashtableLinePatterns == null)
                InitializeLineStyleMapping();

            const string standardDefaultLinePatternNameForSolid = "SOLID";
            string standardLinePatternName = standardDefaultLinePatternNameForSolid;

            bool containsKey = _hashtableLinePatterns.Contains(name.ToUpper());
            if (containsKey)
                standardLinePatternName = (_hashtableLinePatterns[name.ToUpper()] as StyleMap).Pattern;

            return standardLinePatternName;
        }

        public static string GetMappedPointPatternName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            if (_hashtablePointPatterns == null)
                InitializePointStyleMapping();

            // Because the fallback is the localized square name, an unknown block name such as
            // "Hexagon" gives the same result as "Square".
            string standardDefaultPointPatternName = LocalizedStrings.GetString("PointSymbol.Square");
            string standardPointPatternName = standardDefaultPointPatternName;

            bool containsKey = _hashtablePointPatterns.Contains(name.ToUpper());
            if (containsKey)
                standardPointPatternName = _hashtablePointPatterns[name.ToUpper()] as string;

            return standardPointPatternName;
        }

        /// <summary>
        /// Unlike the area pattern query, a miss gives false with both repeats 0 instead of a
        /// default, so callers must check the result before using the outputs.
        /// </summary>
        public static bool GetStandardAreaRepeat(string name, out double repeatX, out double repeatY)
        {
            repeatX = repeatY = 0.0;

            if (string.IsNullOrEmpty(name))
                return false;

            if (_hashtableAreaPatterns == null)
                InitializeAreaStyleMapping();

            bool containsKey = _hashtableAreaPatterns.Contains(name.ToUpper());
            if (containsKey)
            {
                StyleMap mappedItem = _hashtableAreaPatterns[name.ToUpper()] as StyleMap;
                repeatX = mappedItem.RepeatX;
                repeatY = mappedItem.RepeatY;
            }

            return containsKey;
        }

        public static bool GetStandardLineRepeat(string name, out double repeatX, out double repeatY)
        {
            repeatX = repeatY = 0.0;

            if (string.IsNullOrEmpty(name))
                return false;

            if (_hashtableLinePatterns == null)
                InitializeLineStyleMapping();

            bool containsKey = _hashtableLinePatterns.Contains(name.ToUpper());
            if (containsKey)
            {
                StyleMap mappedItem = _hashtableLinePatterns[name.ToUpper()] as StyleMap;
                // Line entries are built through the LineStyleMap constructor that passes RepeatY
                // 0, so repeatY is 0 for every line hit even when the resource row had a fourth
                // field.
                repeatX = mappedItem.RepeatX;
                repeatY = mappedItem.RepeatY;
            }

            return containsKey;
        }

        public static bool GetDashDotCount(string name, out int dashCount, out int dotCount)
        {
            dashCount = dotCount = 0;

            if (string.IsNullOrEmpty(name))
                return false;

            if (_hashtableLinePatterns == null)
                InitializeLineStyleMapping();

            bool containsKey = _hashtableLinePatterns.Contains(name.ToUpper());
            if (containsKey)
            {
                // The as-cast cannot give null for a found key, because ParseText2Hashtable stores
                // only LineStyleMap objects in the line table.
                LineStyleMap mappedItem = _hashtableLinePatterns[name.ToUpper()] as LineStyleMap;
                dashCount = mappedItem.DashCount;
                dotCount = mappedItem.DotCount;
            }

            return containsKey;
        }

        #endregion

        #region Implementation

        private static void InitializeAreaStyleMapping()
        {
            string text = StyleMappingRes.AreaStylesAndRepeats;
            // Area rows are stored with both repeats; a row ending ",2.0,3.0" gives RepeatX 2 and
            // RepeatY 3.
            ParseText2Hashtable(/*in*/text, ref _hashtableAreaPatterns, false/*text does not contain line styles*/);
        }

        private static void InitializeLineStyleMapping()
        {
            string text = StyleMappingRes.LineStylesAndRepeats;
            ParseText2Hashtable(/*in*/text, ref _hashtableLinePatterns, true/*text contains line styles*/);
        }

        /// <summary>
        /// Used to map from an "external" block name to one of "six" point-pattern names
        /// localized as PointSymbol.* strings.
        /// </summary>
        private static void InitializePointStyleMapping()
        {
            Hashtable ht = new Hashtable();
            // Keys are upper-cased English names so they match the ToUpper form of the query name;
            // values are the localized display names.
            ht.Add("Square".ToUpper(), LocalizedStrings.GetString("PointSymbol.Square"));
            ht.Add("Circle".ToUpper(), LocalizedStrings.GetString("PointSymbol.Circle"));
            ht.Add("Triangle".ToUpper(), LocalizedStrings.GetString("PointSymbol.Triangle"));
            ht.Add("Star".ToUpper(), LocalizedStrings.GetString("PointSymbol.StandardStar"));
            ht.Add("Cross".ToUpper(), LocalizedStrings.GetString("PointSymbol.StandardCross"));
            ht.Add("X".ToUpper(), LocalizedStrings.GetString("PointSymbol.StandardX"));

            _hashtablePointPatterns = ht;
        }

        /// <summary>
        /// Fills ht from the resource text and replaces any earlier content. Rows that fail
        /// ParseLine are skipped without error, so a malformed row leaves its name unmapped.
        /// </summary>
        private static void ParseText2Hashtable(string text, ref Hashtable ht, bool textContainsLineStyles)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (ht == null) ht = new Hashtable(); else ht.Clear();

            // Splitting only on '\n' leaves a '\r' from Windows line endings, which the per-field
            // Trim in ParseLine removes.
            string[] lines = text.Split(new char[] { '\n' },
                                StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                string standardPatternName, enhancedPatternName;
                double standardRepeatX, standardRepeatY;
                int dashCount, dotCount;
                if (ParseLine(line, out standardPatternName, out enhancedPatternName,
                                out standardRepeatX, out standardRepeatY,
                                out dashCount, out dotCount))
                {
                    standardPatternName = standardPatternName.ToUpper();
                    // If a name appears twice, the first parsed row wins and later rows are
                    // ignored.
                    bool containsKey = ht.ContainsKey(standardPatternName);
                    if (!containsKey)
                    {
                        if (textContainsLineStyles)
                            ht.Add(standardPatternName, new LineStyleMap(enhancedPatternName,
                                                                        standardRepeatX,
                                                                        dashCount, dotCount));
                        else
                            ht.Add(standardPatternName, new StyleMap(enhancedPatternName,
                                                                        standardRepeatX,
                                                                        standardRepeatY));
                    }
                }
            }
        }

        // Load from multi-row SM Line styles / repeat text Res file:
        //   Pattern Name,Pattern Name,Standard Repeat Value
        // e.g., 'CENTER 2X,"<AECC_ENH_CENTER2X>",2.50'
        //
        // Special handling for new "_DASHCOUNT" and "_DOTCOUNT":
        //   Pattern Name,Pattern Name,Standard Repeat X,Standard Repeat Y,{DashCount,DotCount}
        // e.g., 'OnePeriod_DashCount,"ONEPERIOD_STDDASH_ENH",0.75,1018.08/6.786,0,1'
        //
        private static bool ParseLine(
                    string line,
                    out string standardPattern,
                    out string enhancedPattern,
                    out double standardRepeatX,
                    out double standardRepeatY,
                    out int dashCount,
                    out int dotCount)
        {
            // Outputs get defaults first (repeatX 1, repeatY 0, counts 0), so optional trailing
            // fields that are absent keep these values.
            bool success = false;
            standardPattern = enhancedPattern = string.Empty;
            standardRepeatX = 1.0;
            standardRepeatY = 0.0;
            dashCount = dotCount = 0;

            // Rows whose first non-blank characters are "//" are treated as comments in the
            // resource text.
            if (string.IsNullOrEmpty(line) || line.TrimStart().StartsWith("//", StringComparison.Ordinal))
                return success;

            // Empty fields are dropped, so "A,,B,1" yields three values and shifts the later
            // fields left.
            string[] values = line.Split(new char[] { ',' },
                                StringSplitOptions.RemoveEmptyEntries);

            // Fewer than three fields fails the row. For the DashCount example above, the row
            // gives repeatX 0.75, repeatY about 150.03, dashCount 0 and dotCount 1.
            if (values.Length >= 3)
            {
                standardPattern = values[0].Trim();
                enhancedPattern = values[1].Trim();
                // The invariant culture makes "2.50" parse as 2.5 whatever the current locale is.
                // A repeat Y written as a division like "1018.08/6.786" is evaluated as that
                // quotient.
                success = double.TryParse(values[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out standardRepeatX);
                // Each optional field is parsed only if the previous one succeeded. A bad later
                // field fails the whole row, even though the earlier outputs are already set.
                if (success && values.Length >= 4)
                {
                    success = TryParseRepeat(values[3].Trim(), out standardRepeatY);
                    if (success && values.Length >= 5)
                    {
                        // Counts are parsed with the current culture, unlike the repeat values.
                        success = int.TryParse(values[4].Trim(), out dashCount);
                        if (success && values.Length >= 6)
                            success = int.TryParse(values[5].Trim(), out dotCount);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Accepts a plain number or exactly one "numerator/denominator" pair. "1/2/3" or an
        /// unparsable part returns false, and a zero denominator gives infinity or NaN through
        /// double division rather than failing.
        /// </summary>
        private static bool TryParseRepeat(string text, out double value)
        {
            value = 0.0;
            string[] parts = text.Split('/');
            double numerator, denominator;
            if (!double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out numerator))
                return false;
            if (parts.Length == 1)
            {
                value = numerator;
                return true;
            }
            if (parts.Length != 2 || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out denominator))
                return false;
            value = numerator / denominator;
            return true;
        }

        /// <summary>
        /// Holds a mapped pattern name and its X/Y repeats; the protected setters let only this
        /// class and LineStyleMap assign them.
        /// </summary>
        private class StyleMap
        {
            public StyleMap(string pattern, double repeatX)
                : this(pattern, repeatX, 0.0)
            {; }
            public StyleMap(string pattern, double repeatX, double repeatY)
            {
                Pattern = pattern;
                RepeatX = repeatX;
                RepeatY = repeatY;
            }
            /// <summary>
            /// Returning Pattern makes a map print as its mapped name.
            /// </summary>
            public override string ToString()
            {
                return Pattern;
            }
            public string Pattern
            {
                get;
                protected set;
            }
            public double RepeatX
            {
                get;
                protected set;
            }
            public double RepeatY
            {
                get;
                protected set;
            }
        }

        // Derived class for storing Dash/Dot counts:

        private class LineStyleMap : StyleMap
        {
            // ctors for setting these new request values:
            public LineStyleMap(string pattern, double repeatX, int dashCount, int dotCount)
                : this(pattern, repeatX, 0.0, dashCount, dotCount)
            {; }
            /// <summary>
            /// Both LineStyleMap constructors end here; the four-argument one supplies RepeatY 0
            /// and is the one ParseText2Hashtable calls.
            /// </summary>
            public LineStyleMap(string pattern, double repeatX, double repeatY,
                                int dashCount, int dotCount)
                : base(pattern, repeatX, repeatY)
            {
                DashCount = dashCount;
                DotCount = dotCount;
            }
            public int DashCount
            {
                get;
                protected set;
            }
            public int DotCount
            {
                get;
                protected set;
            }
        }

        #endregion
    }
}
