/*
 * Converts between object arrays, string arrays and ArrayList, and builds display text for lists.
 * Each element becomes text through its own ToString, so a null element throws.
 * ArrayListEtc_ToString sends an ArrayList to ArrayList_ToString, returns a string unchanged and
 * turns any other object into its own text.
 */
using System;
using System.Collections;

namespace iLogic
{
    /// <summary>
    /// Methods for converting between a string array and an array list and related things.
    /// </summary>
    public static class StringArrayUtil
    {
        /// <summary>
        /// Utility for converting an array of anonymous objects into strings.
        /// </summary>
        public static string[] ObjectArrayToStringArray(object[] objArray)
        {
            // An empty input returns null rather than an empty array, while a null input throws on
            // Length.
            if (objArray.Length == 0)
            {
                return null;
            }
            string[] strAr = new string[objArray.Length];
            for (int kc = 0; kc < objArray.Length; kc++)
            {
                strAr[kc] = objArray[kc].ToString();
            }
            return strAr;
        }

        //--------------------------------------------------
        public static string ArrayList_ToString(ArrayList ar, string title)
        {
            // Builds the title followed by the items in parentheses; for title "L" and items 1 and
            // 2 the result is "L(1, 2)", and an empty list gives "L()".
            string listText = title + "(";
            int kc = 0;
            foreach (var item in ar)
            {
                // kc counts the items already written, so the separator goes only between items.
                if (kc > 0)
                {
                    listText += ", ";
                }
                listText += item.ToString();
                kc++;
            }
            return listText + ")";
        }

        //--------------------------------------------------
        public static string ArrayListEtc_ToString(object obj, string title)
        {
            ArrayList theAr = obj as ArrayList;
            if (theAr != null)
            {
                return ArrayList_ToString(theAr, title);
            }
            string str = obj as string;
            if (str != null)
            {
                return str;
            }
            return obj.ToString();
        }
        //--------------------------------------------------
        // Convert the given Array List to an Array of Strings.
        //
        public static string[] ArrayList_ToStringArray(IList aList)
        {
            int alLength = 0;
            // A null list gives an empty array rather than null, unlike ObjectArrayToStringArray.
            if (aList != null)
            {
                alLength = aList.Count;
            }
            string[] theStrArray = new string[alLength];
            if (aList != null)
            {
                for (int kc = 0; kc < alLength; kc++)
                {
                    theStrArray[kc] = aList[kc].ToString();
                }
            }
            return theStrArray;
        }
        //--------------------------------------------------
        // Convert the given Array of Strings to an Array List.
        //
        public static ArrayList StringArray_ToArrayList(string[] strAr)
        {
            // A null array maps to null; otherwise each string is added in order, nulls included.
            if (strAr == null)
            {
                return null;
            }
            ArrayList theAr = new ArrayList();
            foreach (var str in strAr)
            {
                theAr.Add(str);
            }
            return theAr;
        }
    }
}
