/*
 * Maps each LabelStyle value to its localized display string and back, using one static dictionary
 * filled once from the resource strings in the static constructor; both lookups and the list of
 * all display strings read that same dictionary.
 */
namespace Autodesk.Takeoff.Common.Data
{
    using Autodesk.Takeoff.Common.Properties;
    using System;
    using System.Collections.Generic;

    public class LabelStyleConverter
    {
        private static IDictionary<LabelStyle, string> msValues;

        static LabelStyleConverter()
        {
            msValues = new Dictionary<LabelStyle, string>();
            msValues.Add(LabelStyle.WBSAndQuantity1, Resources.STR_LABEL_STYLE_WBS_QUANTITY1);
            msValues.Add(LabelStyle.WBSAndQuantity2, Resources.STR_LABEL_STYLE_WBS_QUANTITY2);
            msValues.Add(LabelStyle.WBSOnly, Resources.STR_LABEL_STYLE_WBS_ONLY);
            msValues.Add(LabelStyle.Quantity1Only, Resources.STR_LABEL_STYLE_QUANTITY1);
            msValues.Add(LabelStyle.Quantity2Only, Resources.STR_LABEL_STYLE_QUANTITY2);
            msValues.Add(LabelStyle.None, Resources.STR_LABEL_STYLE_NONE);
        }

        public static string LabelStyleToUIString(LabelStyle type)
        {
            // A style with no entry, such as an integer cast to LabelStyle, yields an empty string
            // rather than an exception.
            if (msValues.ContainsKey(type))
            {
                return msValues[type];
            }
            return string.Empty;
        }

        /// <summary>
        /// Linear search using a current-culture, case-insensitive match; unmatched or null text
        /// also returns LabelStyle.None, so None is the answer for bad input too.
        /// </summary>
        public static LabelStyle UIStringToLabelStyle(string value)
        {
            foreach (KeyValuePair<LabelStyle, string> pair in msValues)
            {
                if (string.Equals(pair.Value, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return pair.Key;
                }
            }
            return LabelStyle.None;
        }

        public static System.Collections.Generic.ICollection<string> AllLabelStyleUIStrings
        {
            get
            {
                // Returns the dictionary's live value collection, not a copy.
                return msValues.Values;
            }
        }
    }
}
