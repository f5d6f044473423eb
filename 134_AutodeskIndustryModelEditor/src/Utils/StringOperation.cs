/*
 * Turns database table and column names into identifier-style names: RemoveHeading and the regexes
 * strip short prefixes, Cameleon builds the casing, and ToClassName, ToPropertyName and
 * ToRelationName combine these for classes, properties and relation lists. All methods are static
 * and keep no state.
 */
using Autodesk.Map.IM.Data;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Autodesk.IndustryModelEditor.Utils
{
    public static class StringOperation
    {
        /// <summary>Returns the Name of the relation as a child</summary>
        /// <param name="relation">Relation Child</param>
        /// <returns>Name of the relation as a child</returns>
        public static string ToChildRelationName(Relation relation)
        {
            return ToRelationName(relation.ChildTableName, relation.ChildColumnName);
        }

        /// <summary>Converts a table/column name to a relation name</summary>
        /// <param name="relatedTable">The related Table</param>
        /// <param name="relatedColumn">The related column</param>
        /// <returns>Relation name</returns>
        public static string ToRelationName(string relatedTable, string relatedColumn)
        {
            string relationFullName = String.Empty;

            string table = RemoveHeading(relatedTable);
            string column = RemoveHeading(relatedColumn);

            // When the stripped column starts with the stripped table, the remainder names the
            // relation, e.g. "AB_PIPE" and "AB_PIPE_VALVE" give "PIPE" and "PIPE_VALVE", remainder
            // "_VALVE", then "Valve".
            if (column.StartsWith(table, StringComparison.InvariantCultureIgnoreCase))
            {
                relationFullName = column.Substring(table.Length);
                relationFullName = Cameleon(relationFullName);
            }

            relatedColumn = null; // Hotfix null relation name bug 01/08/2016
            // Falls back to a name built from the table name when no remainder was found.
            if (string.IsNullOrEmpty(relationFullName))
            {
                relationFullName = ToClassName(relatedTable) + ToPropertyName(relatedColumn);
            }

            // Replace non-alphabet.
            relationFullName = Regex.Replace(relationFullName, "[^A-Za-z]", "");

            // Continuing the example, the result is "ValveList".
            return relationFullName + "List";
        }

        /// <summary>Removes table or column name heading</summary>
        /// <param name="text">table or column text</param>
        /// <returns>The clean name</returns>
        public static string RemoveHeading(string text)
        {
            // Two or three characters then an underscore, so "ABC_PIPE" and "AB_PIPE" both give
            // "PIPE"; without a match the text comes back unchanged.
            string pattern = "^.{2,3}_";
            string replacement = "";
            string newText = Regex.Replace(text, pattern, replacement);
            return newText;
        }

        /// <summary>Converts a table name to a class name</summary>
        public static string ToClassName(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // replace prefix
            string tmpText = text.ToLower();
            string pattern = "^.{2}_";
            string newText = Regex.Replace(tmpText, pattern, "");

            // "wa_pipe_tbl" becomes "pipe_tbl", then "pipe_label", then "PipeLabel"; Replace
            // changes every "_tbl" in the text.
            if (newText.EndsWith("_tbl", StringComparison.Ordinal))
            {
                newText = newText.Replace("_tbl", "_label");
            }
            return Cameleon(newText);
        }

        /// <summary>Converts a column name to a property name</summary>
        public static string ToPropertyName(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            string newText = text;
            Match match;

            // Case-sensitive prefix and suffix checks move the ID marker to the end: "FID_PIPE"
            // gives "PipeFID" and "PIPE_ID" gives "PipeID"; "FID" in any case is kept as is.
            if ((match = Regex.Match(text, "^(FID_|ID_)")).Success)
            {
                newText = Regex.Replace(text, "^(FID_|ID_)", "");
                newText = Cameleon(newText) + match.Value.Trim('_');
            }
            else if ((match = Regex.Match(text, "_ID$")).Success)
            {
                newText = Regex.Replace(text, "_ID$", "");
                newText = Cameleon(newText) + match.Value.Trim('_');
            }
            else if (!text.Equals("FID", StringComparison.InvariantCultureIgnoreCase))
            {
                newText = Cameleon(newText);
            }

            return newText;
        }

        /// <summary>Cameleon style</summary>
        public static string Cameleon(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var arr = text.ToLower().ToCharArray();
            // Lower-cases everything, then upper-cases the first character and, in the loop, the
            // character after each underscore; ++i also skips that character.
            arr[0] = Char.ToUpper(arr[0]);

            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == '_' && i + 1 < arr.Length)
                {
                    arr[++i] = Char.ToUpper(arr[i]);
                }
            }

            string result = new string(arr);
            // Removes one leading digit and every character that is not a letter or digit, so
            // "pipe_valve" ends as "PipeValve".
            result = Regex.Replace(result, "(^[0-9])|[^A-Za-z0-9]", "");
            return result;
        }
    }
}
