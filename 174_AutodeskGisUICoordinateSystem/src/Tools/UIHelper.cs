/*
 * Static helpers for the coordinate-system WPF dialogs: they walk the visual tree up or down to
 * find an element by predicate or type, check whether a name is already a key in one of the
 * CSDefinitionLibrary.Instance dictionaries, build file-dialog filter strings for grid file
 * formats, map quadrant numbers to direction text, swap .los/.las extensions, and validate
 * user-entered codes and text by trimmed length, ASCII range and a pattern. The only shared state
 * is the compiled pattern and the delimiter constants, which are read-only, so the methods can be
 * called in any order.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using System.Globalization;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal static class UIHelper
    {
        // at least 1 letter: (?=.*[a-z])
        private static readonly Regex validRegex = new Regex(@"(?=.*[a-z])(^([0-9]*[_a-z])( ?)([-0-9a-z_$:.;~/] ?)*$)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Paired delimiters that IsValidCodeName strips from a code before checking it; only a
        /// matching pair, either both round or both square, is removed.
        /// </summary>
        private const string DFLT_IDNTBEG = "(";
        private const string DFLT_IDNTEND = ")";
        private const string DFLT_REPLBEG = "[";
        private const string DFLT_REPLEND = "]";

        /// <summary>
        /// Tests the starting element itself before its parents, so a matching child returns
        /// itself; climbing stops at the root, where GetParent yields null, and a null start
        /// returns null at once.
        /// </summary>
        public static DependencyObject FindVisualAncestor(DependencyObject childElement, Predicate<DependencyObject> condition)
        {
            var parentObject = childElement;
            while (parentObject != null)
            {
                if (condition(parentObject))
                    return parentObject;
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            return null;
        }

        /// <summary>
        /// Returns the nearest element of type T at or above the start, or null when none exists.
        /// </summary>
        public static T FindVisualAncestorByType<T>(DependencyObject childElement) where T : DependencyObject
        {
            return FindVisualAncestor(childElement, o => o is T) as T;
        }

        /// <summary>
        /// Depth-first, pre-order search: the element itself is tested first, then each child
        /// subtree in child-index order, so the first match in that order wins even if a shallower
        /// match lies in a later branch.
        /// </summary>
        public static DependencyObject FindVisualDescendant(DependencyObject ancestorElement, Predicate<DependencyObject> condition)
        {
            if (ancestorElement != null)
            {
                if (condition(ancestorElement))
                    return ancestorElement;

                int childNum = VisualTreeHelper.GetChildrenCount(ancestorElement);
                for (int i = 0; i < childNum; i++)
                {
                    DependencyObject match = FindVisualDescendant(VisualTreeHelper.GetChild(ancestorElement, i), condition);
                    if (match != null)
                        return match;
                }
            }
            return null;
        }

        public static T FindVisualDescendantByType<T>(DependencyObject ancestorElement) where T : DependencyObject
        {
            return FindVisualDescendant(ancestorElement, o => o is T) as T;
        }

        /// <summary>
        /// The comparison is strict, so a difference exactly equal to the epsilon counts as
        /// unequal; for example (1.0, 1.05, 0.1) gives true and (1.0, 1.1, 0.1) gives false.
        /// </summary>
        public static bool FloatEqual(double d1, double d2, double dEpsilon)
        {
            return Math.Abs(d1 - d2) < dEpsilon;
        }

        public static bool ExistEllipsoid(string name)
        {
            return CSDefinitionLibrary.Instance.Ellipsoids.ContainsKey(name);
        }

        public static bool ExistDatum(string name)
        {
            return CSDefinitionLibrary.Instance.Datums.ContainsKey(name);
        }

        /// <summary>
        /// Only this lookup returns false for a null or empty name before touching the dictionary;
        /// the other Exist methods pass the name straight to ContainsKey.
        /// </summary>
        public static bool ExistCategory(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            return CSDefinitionLibrary.Instance.Categories.ContainsKey(name);
        }

        public static bool ExistCS(string name)
        {
            return CSDefinitionLibrary.Instance.CoordinateSystems.ContainsKey(name);
        }

        public static bool ExistTransform(string name)
        {
            return CSDefinitionLibrary.Instance.Transforms.ContainsKey(name);
        }

        public static bool ExistPath(string name)
        {
            return CSDefinitionLibrary.Instance.Paths.ContainsKey(name);
        }

        /// <summary>
        /// Builds a filter string of description|pattern pairs for a file dialog, with an All Files
        /// pair always last; NADCON accepts both .los and .las in one entry, and an unrecognized
        /// type yields the All Files pair alone.
        /// </summary>
        public static string GetFileExtension(string type)
        {
            if (string.Equals(type, Properties.Resources.ID_GRIDFORMAT_NTV1))
                return string.Format("{0}(*.dac)|*.dac|All Files|*.*", Properties.Resources.ID_GRIDFORMAT_NTV1);
            if (string.Equals(type, Properties.Resources.ID_GRIDFORMAT_NTV2))
                return string.Format("{0}(*.gsb)|*.gsb|All Files|*.*", Properties.Resources.ID_GRIDFORMAT_NTV2);
            if (string.Equals(type, Properties.Resources.ID_GRIDFORMAT_NADCON))
                return string.Format("{0}(*.los;*.las)|*.los;*.las|All Files|*.*", Properties.Resources.ID_GRIDFORMAT_NADCON);
            if (string.Equals(type, Properties.Resources.ID_GRIDFORMAT_RGF93))
                return string.Format("{0}(*.txt)|*.txt|All Files|*.*", Properties.Resources.ID_GRIDFORMAT_RGF93);
            if (string.Equals(type, Properties.Resources.ID_GRIDFORMAT_ATS77))
                return string.Format("{0}(*.dat)|*.dat|All Files|*.*", Properties.Resources.ID_GRIDFORMAT_ATS77);
            if (string.Equals(type, Properties.Resources.ID_GRIDFORMAT_JAPPAR))
                return string.Format("{0}(*.par)|*.par|All Files|*.*", Properties.Resources.ID_GRIDFORMAT_JAPPAR);
            else
                return "All Files|*.*";
        }

        /// <summary>
        /// Maps 0 to East, 1 to South, 2 to West and 3 to North; any other value falls back to
        /// East.
        /// </summary>
        public static string Quardrant2String(int quad)
        {
            switch (quad)
            {
                case 0:
                    return Properties.Resources.East;
                case 1:
                    return Properties.Resources.South;
                case 2:
                    return Properties.Resources.West;
                case 3:
                    return Properties.Resources.North;
                default:
                    return Properties.Resources.East;
            }
        }

        /// <summary>
        /// The extension check ignores case, but the new extension is always written in lower case,
        /// so "grid.LOS" becomes "grid.las"; a name with neither extension comes back unchanged.
        /// </summary>
        public static string GetPairFileName(string name)
        {
            string sPair = name;
            if (name.EndsWith(".los", true, CultureInfo.CurrentCulture))
            {
                sPair = name.Substring(0, name.Length - 4);
                sPair += ".las";
            }
            else if (name.EndsWith(".las", true, CultureInfo.CurrentCulture))
            {
                sPair = name.Substring(0, name.Length - 4);
                sPair += ".los";
            }
            return sPair;
        }

        /// <summary>
        /// Null or empty codes pass here. Coordinate systems, datums and ellipsoids allow 23
        /// characters, paths and transformations 63, categories 127, and any other type is accepted
        /// unchecked.
        /// </summary>
        public static bool IsValidCodeName(string code, DefinitionType type)
        {
            if (string.IsNullOrEmpty(code))
                return true;
            switch (type)
            {
                case DefinitionType.CoordinateSystem:
                case DefinitionType.Datum:
                case DefinitionType.Ellipsoid:

                    return IsValidCodeName(code, 23);
                case DefinitionType.Path:
                case DefinitionType.Transformation:
                    return IsValidCodeName(code, 63);
                case DefinitionType.Category:
                    return IsValidCodeName(code, 127);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Categories are not listed here, so their descriptions fall through to the default and
        /// are always accepted.
        /// </summary>
        public static bool IsValidDescription(string code, DefinitionType type)
        {
            if (string.IsNullOrEmpty(code))
                return true;
            switch (type)
            {
                case DefinitionType.CoordinateSystem:
                case DefinitionType.Datum:
                case DefinitionType.Ellipsoid:
                    return IsValidString(code, 63);
                case DefinitionType.Path:
                case DefinitionType.Transformation:
                    return IsValidString(code, 127);
                default:
                    return true;
            }
        }

        public static bool IsValidSource(string code)
        {
            if (string.IsNullOrEmpty(code))
                return true;
            return IsValidString(code, 63);
        }

        public static bool IsValidCategoryName(string code)
        {
            if (string.IsNullOrEmpty(code))
                return true;
            return IsValidString(code, 127);
        }

        /// <summary>
        /// Works on the trimmed text, so surrounding spaces neither count toward maxSize nor make
        /// the string valid: "   " fails, while "  abc  " with maxSize 3 passes. Any character
        /// above 127, that is anything outside ASCII, rejects the string.
        /// </summary>
        public static bool IsValidString(string code, int maxSize)
        {
            if (string.IsNullOrEmpty(code.Trim()))
                return false;
            string text = code.Trim();

            if (text.Length > maxSize)
                return false;
            foreach (char c in text)
            {
                if (c > 127)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The pattern requires at least one letter; the text starts with optional digits and then
        /// a letter or underscore, and later characters come from a limited set with at most one
        /// space between any two of them. For example, "84WGS" matches, "123" fails for lack of a
        /// letter, and "A  B" fails on the double space.
        /// </summary>
        private static bool IsValidCodeName(string code, int maxSize)
        {
            // must not be empty
            if (code.Trim() == string.Empty)
                return false;

            // trim text
            string text = code.Trim();

            // delete [] or () if exist
            if ((text.StartsWith(DFLT_IDNTBEG, StringComparison.Ordinal) && text.EndsWith(DFLT_IDNTEND, StringComparison.Ordinal)) ||
                (text.StartsWith(DFLT_REPLBEG, StringComparison.Ordinal) && text.EndsWith(DFLT_REPLEND, StringComparison.Ordinal)))
            {
                // Stripping happens before the length check, so a wrapped code may be two
                // characters longer than maxSize. A bare "()" becomes empty and then fails the
                // pattern.
                text = text.Substring(1, text.Length - 2);
            }

            if (text.Length > maxSize)
                return false;

            return (validRegex.IsMatch(text));
        }
    }
}
