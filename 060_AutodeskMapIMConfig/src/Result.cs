/*
 * Wraps a setting value as its string form and converts it to text, a boolean or an integer, or
 * splits a list of quoted strings into one Result per item.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.Config
{
    public class Result
    {
        private object? obj;

        internal Result(object? o)
        {
            // Only the string form is kept, so every conversion parses text.
            obj = o != null ? o.ToString() : null;
        }
        public new string ToString()
        {
            return Convert.ToString(obj);
        }
        public bool ToBoolean()
        {
            return Convert.ToBoolean(obj);
        }
        public int ToInt32()
        {
            return Convert.ToInt32(obj);
        }
        /// <summary>
        /// used especially to handle array results
        /// </summary>
        /// <returns>a list containing each item in the array</returns>
        public ICollection<Result>? ToList()
        {
            if (obj == null)
                return null;

            var str = obj.ToString();
            List<Result> list = new List<Result>();
            string word = "";
            // Characters outside quotes, such as brackets and commas, are skipped, and an odd
            // quote count means the scan is inside an item. For ["a", "b"], the closing quote of a
            // makes the count 2, so a is added, and b follows at 4.
            for (int i = 0, doubleQuotesCounter = 0; i < str!.Length; i++)
            {
                //use doubleQuotesCounter to ignore comma within the string
                if (str[i] == '"' || doubleQuotesCounter % 2 != 0)
                {
                    word += str[i];
                    if (str[i] == '"')
                        doubleQuotesCounter++;
                    if (doubleQuotesCounter % 2 == 0)
                    {
                        list.Add(new Result(Regex.Unescape(word.Trim('"'))));
                        word = "";
                    }
                }
            }
            return list;

        }
    }
}
