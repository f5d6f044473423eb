using System;
using System.Collections;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools
{
    /// <summary>
    /// Serves as a buffer to hold the content of a single record read from a data source and provides type safe access to it.
    /// Without specifying a type the values are returned as strings for an easy display. 
    /// If the record isn't available then empty values will be returned.
    /// </summary>
    public class RecordBuffer
    {
        /// <summary>
        /// Keys are column names in upper case with spaces trimmed; mItemTypes holds the data type
        /// under the same key.
        /// </summary>
        private Hashtable mItems;
        private Hashtable mItemTypes;
        private bool mIsRecordAvailable;
        private Hashtable mBufferItems;

        /// <summary>
        /// Creates a new, empty buffer instance.
        /// </summary>
        public RecordBuffer()
        {
            mItems = new Hashtable();
            mItemTypes = new Hashtable();
            mIsRecordAvailable = false;
        }

        /// <summary>
        /// Removes all the buffered column values.
        /// </summary>
        internal void Clear()
        {
            // The values and their stored types are cleared together.
            mItems.Clear();
            mItemTypes.Clear();
        }

        /// <summary>
        /// Adds an item to the internal buffer.
        /// </summary>
        /// <param name="key">The column name.</param>
        /// <param name="value">The column value.</param>
        internal void Add(string key, string value, DataType dataType)
        {
            key = key.ToUpper().Trim();
            // Add throws on a duplicate column name, including names that differ only in case or
            // surrounding spaces.
            mItems.Add(key, value);
            mItemTypes.Add(key, dataType);
        }

        /// <summary>
        /// Adds all buffered column values to the specified record writer.
        /// </summary>
        /// <param name="writer">The writer which should write the values.</param>
        internal void Save(RecordWriter writer)
        {
            foreach (var item in mItems)
            {
                var pair = (System.Collections.DictionaryEntry)item;
                string column = Conversions.ToString(pair.Key);
                string columnValue = Conversions.ToString(pair.Value);
                // Types not listed, and all character types, are written as strings.
                switch ((DataType)Conversions.ToInteger(mItemTypes[pair.Key]))
                {
                    case DataType.DateTime:
                        writer.WriteAs(column, columnValue, RecordWriter.TargetDataType.Date);
                        break;
                    case DataType.Number:
                        writer.WriteAs(column, columnValue, RecordWriter.TargetDataType.Double);
                        break;
                    case DataType.NChar:
                    case DataType.NVarchar2:
                    case DataType.Char:
                    case DataType.Varchar2:
                        writer.WriteAs(column, columnValue, RecordWriter.TargetDataType.String);
                        break;
                    default:
                        writer.WriteAs(column, columnValue, RecordWriter.TargetDataType.String);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the column value for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="value">The value.</param>
        internal void SetData(string columnName, string value, DataType dataType)
        {
            columnName = columnName.ToUpper().Trim();
            if (mItems.ContainsKey(columnName))
            {
                // The stored type of an existing column is kept; the new dataType is ignored.
                mItems[columnName] = value;
            }
            else
            {
                mItems.Add(columnName, value);
                mItemTypes.Add(columnName, dataType);
            }
        }

        /// <summary>
        /// Gets the column value for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value as a string.</returns>
        internal string GetData(string columnName)
        {
            columnName = columnName.ToUpper().Trim();
            // An unknown column gives an empty string, not an error.
            string returnValue = Conversions.ToString(Operators.ConcatenateObject(mItems[columnName], ""));
            return returnValue;
        }
        /// <summary>
        /// Gets the column value as a string for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value as a string.</returns>
        public string StrValue(string columnName)
        {
            string returnValue = GetData(columnName);

            return returnValue;
        }

        /// <summary>
        /// Gets the column value as a string for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="defaultValue">The value if no record is available.</param>
        /// <returns> The column value as a string.</returns>
        public string StrValue(string columnName, string defaultValue)
        {
            string returnValue;
            if (this.IsRecordAvailable)
            {
                returnValue = this.StrValue(columnName);
            }
            else
            {
                returnValue = defaultValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as an integer for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value as an integer.</returns>
        public int IntValue(string columnName)
        {
            // Val reads only the leading number, so "12abc" gives 12 and text with no number gives
            // 0; the checked cast throws when the result does not fit.
            int returnValue = checked((int)Math.Round(Conversion.Val(GetData(columnName))));
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as an integer for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="defaultValue">The value if no record is available.</param>
        /// <returns>The column value as an integer.</returns>
        public int IntValue(string columnName, int defaultValue)
        {
            int returnValue;
            if (this.IsRecordAvailable)
            {
                returnValue = this.IntValue(columnName);
            }
            else
            {
                returnValue = defaultValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as an long for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value as a long.</returns>
        public long LngValue(string columnName)
        {
            long returnValue = checked((long)Math.Round(Conversion.Val(GetData(columnName))));
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as a long for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="defaultValue">The value if no record is available.</param>
        /// <returns>The column value as a long.</returns>
        public long LngValue(string columnName, long defaultValue)
        {
            long returnValue;
            if (this.IsRecordAvailable)
            {
                returnValue = this.LngValue(columnName);
            }
            else
            {
                returnValue = defaultValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as a double for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value as a double.</returns>
        public double DblValue(string columnName)
        {
            double returnValue;
            string strValue = GetData(columnName);
            // An empty value gives 0.
            if (Operators.CompareString(strValue, "", false) == 0)
            {
                returnValue = Conversions.ToDouble("0");
            }
            else
            {
                // Commas are turned into points because Val only accepts a point as the decimal
                // mark; "1,5" gives 1.5.
                returnValue = Conversion.Val(strValue.Replace(",", "."));
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as a double for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="defaultValue">The value if no record is available.</param>
        /// <returns>The column value as a double.</returns>
        public double DblValue(string columnName, double defaultValue)
        {
            double returnValue;
            if (this.IsRecordAvailable)
            {
                returnValue = this.DblValue(columnName);
            }
            else
            {
                returnValue = defaultValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as a boolean for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value as a boolean.</returns>
        public bool BoolValue(string columnName)
        {
            // Any non-zero number is true; text with no leading number reads as false.
            bool returnValue = LngValue(columnName) != 0L;
            return returnValue;
        }

        /// <summary>
        /// Gets the column value as a boolean for the given column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="defaultValue">The value if no record is available.</param>
        /// <returns>The column value as a boolean.</returns>
        public bool BoolValue(string columnName, bool defaultValue)
        {
            bool returnValue;
            if (this.IsRecordAvailable)
            {
                returnValue = (LngValue(columnName) != 0L);
            }
            else
            {
                returnValue = defaultValue;
            }
            return returnValue;
        }
        /// <summary>
        /// Indicates whether the value of the database column is DBNull.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        public bool IsDBNull(string columnName)
        {
            // Empty text counts as null, so an unknown column, a null value and an empty string
            // all report true.
            bool returnValue = Operators.CompareString(GetData(columnName) ?? "", "", false) == 0;
            return returnValue;
        }

        /// <summary>
        /// Gets the boolean indicator whether a database record has been loaded into this buffer.
        /// </summary>
        public bool IsRecordAvailable
        {
            get { return mIsRecordAvailable; }
        }

        /// <summary>
        /// Sets the <see cref="IsRecordAvailable"/> boolean indicator
        /// </summary>
        /// <value>indicates whether a database record has been loaded or not</value>
        internal bool SetIsRecordAvailable
        {
            set
            {
                mIsRecordAvailable = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="RecordBufferItem" />.
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <returns>The <see cref="RecordBufferItem" /> for the provided column name.</returns>
        public RecordBufferItem this[string columnName]
        {
            get
            {
                // Items are created lazily and cached, so the same name always returns the same
                // item.
                if (null == mBufferItems)
                    mBufferItems = new Hashtable();

                // Normalised like the other lookups, so " name " and "NAME" share one item.
                columnName = columnName.Trim().ToUpper();
                if (mBufferItems.ContainsKey(columnName))
                    return (RecordBufferItem)mBufferItems[columnName];

                var item = new RecordBufferItem(this, columnName);
                mBufferItems.Add(columnName, item);
                return item;
            }
        }
    }

    public class RecordBufferItem
    {
        private RecordBuffer mRecordBuffer;
        private string mColumnName;

        internal RecordBufferItem(RecordBuffer recordBuffer, string columnName)
        {
            this.mRecordBuffer = recordBuffer;
            this.mColumnName = columnName;
        }
        public string StrValue
        {
            get { return mRecordBuffer.StrValue(mColumnName); }
            // Setting null stores an empty string, which later reads back as DBNull.
            set { mRecordBuffer.SetData(mColumnName, value ?? "", DataType.Varchar2); }
        }

        public long LngValue
        {
            get { return mRecordBuffer.LngValue(mColumnName); }
            set { mRecordBuffer.SetData(mColumnName, Conversions.ToString(value), DataType.Number); }
        }

        public double DblValue
        {
            get { return mRecordBuffer.DblValue(mColumnName); }
            // Commas are replaced so the stored text always uses a point as the decimal mark, as
            // DblValue expects.
            set { mRecordBuffer.SetData(mColumnName, Conversions.ToString(value).Replace(",", "."), DataType.Number); }
        }

        public bool BoolValue
        {
            get { return mRecordBuffer.BoolValue(mColumnName); }
            // True is stored as -1, which BoolValue reads back as true because any non-zero value
            // counts.
            set { this.LngValue = value ? -1 : 0; }
        }
    }
}
