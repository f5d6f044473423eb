using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// This class provides static methods to get max/min width of strings
    /// </summary>
    public sealed class StringHelper
    {
        /// <summary>
        /// Singleton
        /// </summary>
        private StringHelper() { }
        /// <summary>
        /// The only instance of this class
        /// </summary>
        public static StringHelper Instance
        {
            get { return mStringHelper; }
        }
        /// <summary>
        /// Get max width of strings
        /// </summary>
        /// <param name="measureFont"></param>
        /// <param name="strings"></param>
        /// <returns>If the strings are unavailable, return s_InvalidStringWidth</returns>
        public int GetMaxWidthOfStrings(Font measureFont, params String[] strings)
        {
            List<string> stringList = GetStringListFromStringArray(strings);
            return GetMaxWidthOfStrings(measureFont, stringList);
        }

        /// <summary>
        /// Get max width of strings
        /// </summary>
        /// <param name="measureFont"></param>
        /// <param name="strings"></param>
        /// <returns>If the strings are unavailable, return s_InvalidStringWidth</returns>
        public int GetMaxWidthOfStrings(Font measureFont, List<string> strings)
        {
            // The font is kept for the call's duration because the sort comparer measures with the
            // field rather than a parameter. The finally block clears it even if measuring throws.
            InitFont(measureFont);

            const int s_InvalidStringWidth = -1;
            int maxStringWidth = 0;
            try
            {
                System.Collections.Generic.List<string> sortedStrings;
                if (SortSucceed(strings, out sortedStrings))
                {
                    // After sorting by ascending width, the last item is the widest. Measuring it
                    // again gives the maximum.
                    maxStringWidth = TextRenderer.MeasureText(sortedStrings[sortedStrings.Count - 1], mMeasureFont).Width;
                }
                else
                {
                    maxStringWidth = s_InvalidStringWidth;
                }
            }
            finally
            {
                DisposeFont();
            }
            return maxStringWidth;
        }

        /// <summary>
        /// Get min width of strings
        /// </summary>
        /// <param name="measureFont"></param>
        /// <param name="strings"></param>
        /// <returns>If the strings are unavailable, return s_InvalidStringWidth</returns>
        public int GetMinWidthOfStrings(Font measureFont, params String[] strings)
        {
            List<string> stringList = GetStringListFromStringArray(strings);
            return GetMinWidthOfStrings(measureFont, stringList);
        }

        /// <summary>
        /// Get min width of strings
        /// </summary>
        /// <param name="measureFont"></param>
        /// <param name="strings"></param>
        /// <returns>If the strings are unavailable, return s_InvalidStringWidth</returns>
        public int GetMinWidthOfStrings(Font measureFont, List<string> strings)
        {
            InitFont(measureFont);

            const int s_InvalidStringWidth = -1;
            int minStringWidth = 0;
            try
            {
                System.Collections.Generic.List<string> sortedStrings;
                if (SortSucceed(strings, out sortedStrings))
                {
                    minStringWidth = TextRenderer.MeasureText(sortedStrings[0], mMeasureFont).Width;
                }
                else
                {
                    minStringWidth = s_InvalidStringWidth;
                }
            }
            finally
            {
                DisposeFont();
            }

            return minStringWidth;
        }

         /// <summary>
        /// Determines whether the string srcValue is convertible to a numerical value. The function translates a string representation of a number in a specified culture format into its number equivalent. 
        ///  For US culture - Accepts format as: 150, 1,500,150, 150.03, 1,334,122.50, .31
        /// </summary>
        /// <param name="srcValue">A string</param>
        /// <param name="destValue">A number converted from srcValue</param>
        /// <returns>false if srcValue can not be translated into a number; oytherwise; true.</returns>
        static public bool IsNumber(string srcValue, out double destValue)
        {
            // Parsing is tried first with the current culture. On failure it is retried once with
            // en-US using "." for decimals and "," for grouping. For example, "1,500.25" still
            // parses under a German culture.
            if (!string.IsNullOrEmpty(srcValue))
            {
                bool translated = false;
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                do
                {
                    // The flag flips true then false, so the loop body runs at most twice.
                    translated = !translated;
                    try
                    {
                        if (!String.IsNullOrEmpty(srcValue))
                        {
                            //if the above if statement fails to catch an empty string this will.
                            destValue = Double.Parse(srcValue.ToString(), culture);
                            return true;
                        }
                        else
                        {
                            destValue = 0;
                            return false;
                        }
                    }
                    catch (FormatException fe)
                    {
                        Console.WriteLine(fe.Message);
                    }
                    catch (OverflowException oe)
                    {
                        Console.WriteLine(oe.Message);
                    }
                    catch (InvalidCastException ic)
                    {
                        Console.WriteLine(ic.Message);
                    }
                    catch(ArgumentException ae)
                    {
                        Console.WriteLine(ae.Message);
                    }

                    culture = new System.Globalization.CultureInfo("en-US");
                    culture.NumberFormat.NumberDecimalSeparator = ".";
                    culture.NumberFormat.NumberGroupSeparator = ",";
                    culture.NumberFormat.CurrencyDecimalSeparator = ".";
                    culture.NumberFormat.CurrencyGroupSeparator = ",";
                }
                while (translated);
            }
            destValue = 0;
            return false;
        }


        #region Private Methods
        private List<string> GetStringListFromStringArray(string[] stringArray)
        {
            List<string> stringlist = null;
            if (null != stringArray)
            {
                stringlist = new List<String>(stringArray);
            }
            else
            {
                stringlist = new List<string>();
            }
            return stringlist;
        }

        private void InitFont(Font measureFont)
        {
            mMeasureFont = measureFont;
        }
        private void DisposeFont()
        {
            mMeasureFont = null;
        }

        /// <summary>
        /// Sorts a copy, leaving the caller's list untouched. It fails on a null or empty list, a
        /// missing font, or any null entry, before anything is measured.
        /// </summary>
        private bool SortSucceed(List<string> strings, out List<string> sortedStrnigs)
        {
            bool succeed = false;
            sortedStrnigs = new List<string>();
           
            if (null == strings || 0 == strings.Count || null == mMeasureFont)
            {
                return succeed;
            }
            foreach (string str in strings)
            {
                if (null == str)
                {
                    return succeed;
                }
            }
            foreach (string str in strings)
            {
                sortedStrnigs.Add(str);
            }
            sortedStrnigs.Sort(CompareByStringWidth);
            succeed = true;

            return succeed;
        }

        /// <summary>
        /// Each comparison measures both strings again, so the sort costs two text measurements per
        /// compare.
        /// </summary>
        private int CompareByStringWidth(string firstString, string secondString)
        {
            const int firstIsBigger = 1;
            const int isSameWidth = 0;
            const int smallerOrNull = -1;

            if (null == firstString)
            {
                return smallerOrNull;
            }
            if (null == secondString)
            {
                return firstIsBigger;
            }

            int firstStringWidth;
            int secondStringWidth;
            Size size = TextRenderer.MeasureText(firstString, mMeasureFont);
            firstStringWidth = size.Width;
            secondStringWidth = TextRenderer.MeasureText(secondString, mMeasureFont).Width;
            if (firstStringWidth > secondStringWidth)
            {
                return firstIsBigger;
            }
            else if (firstStringWidth == secondStringWidth)
            {
                return isSameWidth;
            }
            else
            {

                return smallerOrNull;
            }
        }

        #endregion
        #region Member Variables

        private static StringHelper mStringHelper = new StringHelper();
        /// <summary>
        /// Font used to measure the min/max width of some strings.
        /// </summary>
        private Font mMeasureFont;

        #endregion
    }
}
