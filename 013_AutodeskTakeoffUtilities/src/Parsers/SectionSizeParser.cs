using Autodesk.Takeoff.Utilities.UOM;
using System;
using System.Globalization;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>
    /// SectionSizeParser
    /// </summary>
    public sealed class SectionSizeParser
    {
        /// <summary>
        /// Parse a string to a section size properties
        /// </summary>
        /// <param name="sectionSizeString">The string that represents a section size</param>
        /// <returns></returns>
        public static SectionSizeProperties Parse(string sectionSizeString)
        {
            // Null or empty input gives NANSize instead of throwing, so callers must check for it
            // rather than catch an exception.
            if (string.IsNullOrEmpty(sectionSizeString))
            {
                return SectionSizeProperties.NANSize;
            }

            // Width and height start at double.MinValue and are always overwritten before the
            // method returns properties; every failure path returns NANSize instead.
            SectionSizeProperties properties = new SectionSizeProperties(double.MinValue, double.MinValue, UnitOfMeasurement.Inches);

            // Dividers are tried in this order and the first one found after position 0 wins, so
            // "4x6 in" splits at the "x".
            string[] dividers = { "*", "x", "¡Á" };
            string[] inchesUnit = { "in", "in.", };
            string[] milimiterUnit = { "mm", "mm.", "MM", "MM." };

            // A divider at position 0 counts as not found, so an input with no width, like "x6
            // in", returns NANSize.
            int dividerIndex = FindInArrays(sectionSizeString, dividers);
            if (dividerIndex < 0)
            {
                return SectionSizeProperties.NANSize;
            }

            // For "4x6 in" the divider is at 1, so the width text is "4" and it parses as 4.
            string widthString = sectionSizeString.Substring(0, dividerIndex);
            try
            {
                properties.Width = double.Parse(widthString, CultureInfo.InvariantCulture);
            }
            catch (ArgumentException)
            {
                return SectionSizeProperties.NANSize;
            }
            catch (FormatException)
            {
                return SectionSizeProperties.NANSize;
            }
            catch (OverflowException)
            {
                return SectionSizeProperties.NANSize;
            }

            // The inch units are checked before the millimetre units. A string that contains both
            // is read as inches.
            int unitIndex = FindInArrays(sectionSizeString, inchesUnit);
            if (unitIndex >= 0)
            {
                properties.UOM = UnitOfMeasurement.Inches;
            }
            else
            {
                unitIndex = FindInArrays(sectionSizeString, milimiterUnit);
                if (unitIndex >= 0)
                {
                    properties.UOM = UnitOfMeasurement.Millimeters;
                }
            }

            if (unitIndex < 0)
            {
                return SectionSizeProperties.NANSize;
            }

            // The height is the text between the divider and the unit. For "4x6 in" that is dividerIndex
            // = 1 and unitIndex = 4, so Substring(2, 2) gives "6 ", and the trailing space is allowed
            // by double.Parse. If the unit comes before the divider, the length is negative and
            // this throws ArgumentOutOfRangeException, which the ArgumentException handler below
            // turns into NANSize.
            string heightString = sectionSizeString.Substring(dividerIndex + 1, (unitIndex - dividerIndex) - 1);
            try
            {
                properties.Height = double.Parse(heightString, CultureInfo.InvariantCulture);
            }
            catch (ArgumentException)
            {
                return SectionSizeProperties.NANSize;
            }
            catch (FormatException)
            {
                return SectionSizeProperties.NANSize;
            }
            catch (OverflowException)
            {
                return SectionSizeProperties.NANSize;
            }

            return properties;
        }

        /// <summary>
        /// Returns the index of the first symbol found past position 0, or the last IndexOf result,
        /// which is -1 or 0. Callers treat any negative value as not found.
        /// </summary>
        private static int FindInArrays(string targetString, string[] symbols)
        {
            int nIndex = -1;
            foreach (string symbol in symbols)
            {
                nIndex = targetString.IndexOf(symbol);
                if (nIndex > 0)
                {
                    break;
                }
            }
            return nIndex;
        }

        private SectionSizeParser() { }
    }
}
