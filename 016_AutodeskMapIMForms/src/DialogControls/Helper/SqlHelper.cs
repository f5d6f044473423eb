using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.ImageResources;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.DialogControls.Helper
{
	internal class SqlHelper
	{

        #region "Add"

        /// <summary>
        /// A detail table written as "{T1,T2,...}" means several tables merged by UNION ALL.
        /// </summary>
        public static Boolean IsMultiTable(String tableName)
        {
            return tableName.StartsWith("{", StringComparison.Ordinal);
        }

        private static String MangleName(String name, String newName)
        {
            String funcResult = null;
            funcResult = newName;
            // If the column already has the alias's name, XXX becomes XYZ so the alias never
            // equals the column: "keycolxxx" gets "KEYCOLXYZ".
            if (name.Equals(funcResult, StringComparison.CurrentCultureIgnoreCase))
                funcResult = newName.Replace("XXX", "XYZ");
            return funcResult;
        }

        public static string MangleKeyColumn(string column)
        {
            String funcResult = null;
            funcResult = MangleName(column, "KEYCOLXXX");
            return funcResult;
        }

        public static string MangleDisplayColumn(string displayColumn)
        {
            string funcResult = null;
            //A display column could be multiple fields concatenated with || or +.
            //If it is multiple fields we mangle it. One field is just a field.
            if ((displayColumn.Contains("||") || displayColumn.Contains("+")))
            {
                funcResult = MangleName(displayColumn, "DETAILLISTXXX");
            }
            else
            {
                funcResult = displayColumn;
            }
            return funcResult;
        }

        public static string MangleWhere(string whereClause, string table, string keyColumn, string displayColumn)
        {
            string funcResult = null;
            if (!IsMultiTable(table))
            {
                //It is not a multi table
                funcResult = whereClause;
            }
            else
            {
                //It is a multi table so we have mangle it (because of the way the query is created).

                //Only mangle unquoted values.
                funcResult = SaveReplace(whereClause, keyColumn, MangleKeyColumn(keyColumn), displayColumn);
            }
            return funcResult;
        }

        private static string SaveReplace(string stmt, string toBeReplaced, string replaceWith, string ignore)
        {
            // Names are matched without regard to case; the statement keeps its own case, so its
            // quoted literals reach the database as written.
            toBeReplaced = toBeReplaced.ToUpper();
            // The placeholder holds no letter, so no key name is found inside it.
            String placeholder = "\u0001";

            // An empty key name leaves the statement unchanged.
            if (toBeReplaced.Length > 0)
            {
                if ((ignore.ToUpper().Contains(toBeReplaced)))
                {
                    // When the display expression contains the key name, it is swapped out first
                    // so its copy of that name is not aliased. With key "ID" and display "ID ||
                    // NAME", "ID || NAME" stays intact.
                    stmt = Strings.Replace(Strings.Replace(stmt, ignore, placeholder, 1, -1, CompareMethod.Text), toBeReplaced, replaceWith, 1, -1, CompareMethod.Text).Replace(placeholder, ignore);
                }
                else
                {
                    stmt = Strings.Replace(stmt, toBeReplaced, replaceWith, 1, -1, CompareMethod.Text);
                }
            }
            return stmt;
        }

        public static string MangleOrderBy(string orderbyCol)
        {
            return MangleName(orderbyCol, "ORDERBYXXX");
        }

        public static String DetailTableSql(String detailTable, String detailFieldName, String detailList, String detailOrderby)
        {
            String funcResult = null;
            if ((string.IsNullOrEmpty(detailTable)))
            {
                //No detail table at all.
                funcResult = "";
            }
            else if ((IsMultiTable(detailTable)))
            {
                //{T1,T2,...} format.
                string multiTable = Strings.Mid(detailTable, 2);
                // Mid from position 2 drops "{" and Left drops "}", so "{A,B}" splits into A and
                // B.
                string[] tableList = Strings.Split(Strings.Left(multiTable, multiTable.Length - 1), ",", -1, CompareMethod.Binary);
                String result = "";

                foreach (string table in tableList) {
                    // Every branch uses the same aliases, so the outer query can refer to the key
                    // alias, the display alias and ORDERBYXXX.
                    result += " UNION ALL select " + detailFieldName + " as " + MangleKeyColumn(detailFieldName) + "," + detailList + " as " + MangleDisplayColumn(detailList);
                    if (detailOrderby.Length > 0) {
                        result += "," + detailOrderby + " as " + MangleOrderBy(detailOrderby);
                    }
                    result += " from " + table;
                }
                if ((string.Compare(result, "") > 0)) {
                    // Mid from position 12 drops the leading " UNION ALL " (11 characters). The
                    // parentheses let the union be used as a subquery.
                    result = "(" + Strings.Mid(result, 12) + ")";
                }
                funcResult = result;
            }
            else
            {
                //Normal single-table tablename.
                funcResult = detailTable;
            }
            return funcResult;
        }
        #endregion
    }
}
