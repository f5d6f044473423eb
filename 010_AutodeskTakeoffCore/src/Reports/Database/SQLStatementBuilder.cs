/*
 * Builds INSERT, UPDATE and SELECT statement text from name/value pairs collected on one shared
 * instance. Callers get the instance through Builder, call ClearProperties, set TableName, then
 * add SET or insert values, WHERE pairs or output columns before reading InsertStatement,
 * UpdateStatement or SelectStatement. Each statement property rebuilds its text from the current
 * state on every read and leaves that state untouched. Column names are quoted and values are
 * written inline as literals. The table name goes into the text as given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Autodesk.Takeoff.Core.Reports.Database
{
    internal class SQLStatementBuilder
    {
        private Dictionary<string, object> mProperties;
        private Dictionary<string, object> mConditions;
        private List<string> mSelectedColumns;
        private string mTableName;

        /// <summary>
        /// This is the single shared instance. Every caller changes the same collections, so
        /// whatever one caller leaves behind is used by the next unless ClearProperties runs first.
        /// </summary>
        private static SQLStatementBuilder msBuilder;

        private SQLStatementBuilder()
        {
            // Only the properties map exists from the start. Conditions and selected columns stay
            // null until their first insert, and update and select treat null as missing.
            mProperties = new Dictionary<string, object>();
        }

        public static SQLStatementBuilder Builder
        {
            get
            {
                // The instance is created on first access and reused from then on.
                if (msBuilder == null)
                {
                    msBuilder = new SQLStatementBuilder();
                }

                return msBuilder;
            }
        }
        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <value>The insert statement.</value>
        public string InsertStatement
        {
            get
            {
                return BuildInsertProperties();
            }
        }
        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <value>The update statement.</value>
        public string UpdateStatement
        {
            get
            {
                return BuildUpdateProperties();
            }
        }
        /// <summary>
        /// Gets the select statement.
        /// </summary>
        /// <value>The select statement.</value>
        public string SelectStatement
        {
            get
            {
                return BuildSelectProperties();
            }
        }
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public string TableName
        {
            get
            {
                return mTableName;
            }
            set
            {
                mTableName = value;
            }
        }
        /// <summary>
        /// Insert sql property
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        public void InsertProperties(string columnName, object value)
        {
            if (mProperties == null)
            {
                mProperties = new Dictionary<string, object>();
            }
            // Adding a column again replaces its earlier value, so the last call wins. A null
            // value is kept and later written as the literal null.
            if (mProperties.ContainsKey(columnName))
            {
                mProperties.Remove(columnName);
            }

            mProperties.Add(columnName, value);
        }
        /// <summary>
        /// Inserts the condition.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="value">The value.</param>
        public void InsertCondition(string columnName, object value)
        {
            if (mConditions == null)
            {
                mConditions = new Dictionary<string, object>();
            }
            // Empty names and null values are dropped silently, so no condition can compare a
            // column with null.
            if (string.IsNullOrEmpty(columnName)
                || value == null)
            {
                return;
            }
            if (mConditions.ContainsKey(columnName))
            {
                mConditions.Remove(columnName);
            }

            mConditions.Add(columnName, value);
        }
        /// <summary>
        /// Inserts the selected columns.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        public void InsertSelectedColumns(string columnName)
        {
            if (mSelectedColumns == null)
            {
                mSelectedColumns = new List<string>();
            }
            if (string.IsNullOrEmpty(columnName))
            {
                return;
            }
            // Duplicate names are ignored, so each column appears once, in the order it was first
            // added.
            if (mSelectedColumns.Contains(columnName))
            {
                return;
            }
            mSelectedColumns.Add(columnName);
        }
        /// <summary>
        /// Clears the properties.
        /// </summary>
        public void ClearProperties()
        {
            if (mProperties != null)
            {
                mProperties.Clear();
            }

            if (mConditions != null)
            {
                mConditions.Clear();
            }

            if (mSelectedColumns != null)
            {
                mSelectedColumns.Clear();
            }

            // Resetting the table name makes every statement property return an empty string until
            // TableName is set again.
            mTableName = string.Empty;
        }
        /// <summary>
        /// Builds the sql.
        /// </summary>
        /// <returns></returns>
        private string BuildInsertProperties()
        {
            // Unlike update and select, an insert with no properties is still built, giving INSERT
            // INTO T () VALUES ().
            if (string.IsNullOrEmpty(mTableName))
            {
                return string.Empty;
            }
            StringBuilder columnStr = new StringBuilder();
            StringBuilder valueStr = new StringBuilder();
            columnStr.Append('(');
            valueStr.Append('(');
            int idx = 0;
            int cnt = mProperties.Count;
            // Columns and values are appended in the same pass, so the nth column pairs with the
            // nth value. For example, Name="O'Neil" and Qty=null on table T give INSERT INTO T
            // (`Name`,`Qty`) VALUES ('O''Neil',null).
            foreach (KeyValuePair<string, object> kv in mProperties)
            {
                ++idx;
                columnStr.Append(QuoteIdentifier(kv.Key));
                valueStr.Append(FormatValue(kv.Value));
                // idx is incremented before this test, so the separator goes after every item
                // except the last.
                if (idx != cnt)
                {
                    //append split.
                    columnStr.Append(',');
                    valueStr.Append(',');
                }
            }
            columnStr.Append(')');
            valueStr.Append(')');

            //build sql.
            return string.Format("INSERT INTO {0} {1} VALUES {2}", mTableName, columnStr.ToString(), valueStr.ToString());
        }

        private string BuildUpdateProperties()
        {
            // An update needs both a SET list and at least one WHERE condition; otherwise the
            // result is an empty string.
            if (string.IsNullOrEmpty(mTableName) ||
                mProperties == null ||
                mProperties.Count < 1 ||
                mConditions == null ||
                mConditions.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder columnStr = new StringBuilder();
            int idx = 0;
            int cnt = mProperties.Count;
            foreach (KeyValuePair<string, object> kv in mProperties)
            {
                ++idx;
                columnStr.Append(QuoteIdentifier(kv.Key) + "=");
                // SET values go through FormatValue, so numbers are quoted too: Qty=5 becomes
                // `Qty`='5'.
                columnStr.Append(FormatValue(kv.Value));
                if (idx != cnt)
                {
                    columnStr.Append(',');
                }
            }

            #region Conditions
            StringBuilder valueStr = new StringBuilder();
            idx = 0;
            cnt = mConditions.Count;
            foreach (KeyValuePair<string, object> kv in mConditions)
            {
                ++idx;
                valueStr.Append(QuoteIdentifier(kv.Key) + "=");
                // WHERE values use FormatConditionValue, so numbers stay bare: Id=7 and Name="A"
                // give `Id`=7 AND `Name`='A'.
                valueStr.Append(FormatConditionValue(kv.Value));

                if (idx != cnt)
                {
                    valueStr.Append(" AND ");
                }
            }
            #endregion

            return string.Format("UPDATE {0} SET {1} WHERE {2}", mTableName, columnStr.ToString(), valueStr.ToString());
        }
        /// <summary>
        /// Builds the select properties.
        /// </summary>
        /// <returns></returns>
        private string BuildSelectProperties()
        {
            // A select also requires at least one condition, so a query without a WHERE clause is
            // never built.
            if (string.IsNullOrEmpty(mTableName) ||
                mSelectedColumns == null ||
                mSelectedColumns.Count < 1 ||
                mConditions == null ||
                mConditions.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder columnStr = new StringBuilder();
            int idx = 0;
            int cnt = mSelectedColumns.Count;
            foreach (string str in mSelectedColumns)
            {
                ++idx;
                // A lone asterisk is passed through unquoted so it still means all columns.
                if (str.Equals("*"))
                {
                    columnStr.Append(str);
                }
                else
                {
                    columnStr.Append(QuoteIdentifier(str));
                }
                if (idx != cnt)
                {
                    columnStr.Append(',');
                }
            }
            #region Conditions
            StringBuilder valueStr = new StringBuilder();
            idx = 0;
            cnt = mConditions.Count;
            foreach (KeyValuePair<string, object> kv in mConditions)
            {
                ++idx;
                valueStr.Append(QuoteIdentifier(kv.Key) + "=");
                valueStr.Append(FormatConditionValue(kv.Value));

                if (idx != cnt)
                {
                    valueStr.Append(" AND ");
                }
            }
            #endregion
            //build sql.
            return string.Format("SELECT {0} FROM {1} WHERE {2}", columnStr.ToString(), mTableName, valueStr.ToString());
        }

        private static string QuoteIdentifier(string name)
        {
            // Embedded backticks are doubled so they stay part of the name: a`b becomes `a``b`.
            return "`" + name.Replace("`", "``") + "`";
        }

        private static string FormatValue(object value)
        {
            if (value == null)
            {
                return "null";
            }
            // Any non-null value is rendered with ToString and wrapped in single quotes, with
            // inner quotes doubled: It's becomes 'It''s'.
            return "'" + value.ToString().Replace("'", "''") + "'";
        }

        private static string FormatConditionValue(object value)
        {
            // Numeric primitives, bool and decimal are written bare using the invariant culture,
            // so 2.5 stays 2.5 and true becomes True. Char, strings, dates and null fall through
            // to FormatValue instead.
            if (value != null && !(value is char) &&
                (value.GetType().IsPrimitive || value is decimal))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return FormatValue(value);
        }
    }
}
