/*
 * Collects column values and key values for one named table, then writes them as a database insert
 * or update or turns them into SQL text. Callers fill the record with the Write, WriteAs, WriteKey
 * and WriteNext methods, or from a DataRow or from reflected object properties, and then call
 * Update, Insert or UpdateOrInsert, or read GetInsertSql or GetUpdateSql. Value columns, key
 * columns and auto-numbered columns are held in separate maps under trimmed, upper-cased names,
 * and every output step reads all three. Update builds a parameterised condition from the keys,
 * while the SQL text properties splice in each item's GetStringValue text. Nothing is reset
 * between writes unless Clear is called, so one instance can be reused for a series of records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Tools
{
    public class RecordWriter
    {
        /// <summary>
        /// Tells how a stored value was produced and how it is handled on output; Undefined comes
        /// only from WriteCustom, Geometry only from the geometry Write overloads, and WriteAs
        /// ignores both.
        /// </summary>
        public enum TargetDataType : int
        {
            Undefined = 0,
            String = 1,
            Long = 2,
            Integer = 3,
            Date = 4,
            Boolean = 5,
            Double = 6,
            Geometry = 7
        }

        /// <summary>
        /// Key columns, upper-cased; they form the WHERE part of updates and are appended to
        /// inserts when not already set as a value or auto column.
        /// </summary>
        private HashMap<string, RecordItem> mKeys = new HashMap<string, RecordItem>();
        /// <summary>
        /// Value columns to be set, upper-cased by AddValue so that "name " and "NAME" share one
        /// entry and the later write wins.
        /// </summary>
        private HashMap<string, RecordItem> mColumns = new HashMap<string, RecordItem>();
        /// <summary>
        /// Columns that receive a generated number on insert, mapped to a sequence name; an empty
        /// sequence name means the next value is taken per table and column.
        /// </summary>
        private HashMap<string, string> mAutoInsertColumns = new HashMap<string, string>();
        private Connection mConnection;
        /// <summary>
        /// When true, GetInsertSql leaves out value columns whose text is NULL; Insert and Update
        /// do not read it.
        /// </summary>
        private bool mOptimize = false;
        private string mTablename;
        /// <summary>
        /// Column name to data type cache for the table, filled on the first Write(DataRow) and
        /// kept after that, since Clear does not reset it.
        /// </summary>
        private Hashtable mStructure = null;
        private ConnectionTools mConnectionTools;
        public RecordWriter(Connection connection, string tablename)
        {
            this.mConnection = connection;
            this.mTablename = tablename;
        }
        public Autodesk.Map.IM.Data.Provider.Connection Connection
        {
            get
            {
                return this.mConnection;
            }
        }
        /// <summary>
        /// Empties values, keys and auto columns so the instance can build a new record for the
        /// same table; the cached table structure and the Optimize setting are kept.
        /// </summary>
        public void Clear()
        {
            this.mKeys.Clear();
            this.mColumns.Clear();
            this.mAutoInsertColumns.Clear();
        }

        public bool Optimize
        {
            get
            {
                return this.mOptimize;
            }
            set
            {
                this.mOptimize = value;
            }
        }
        /// <summary>
        /// Joins each value column as "NAME=text" with a leading comma, so Mid from position 2
        /// removes only the first comma; for example A=1 and B=2 give "UPDATE T SET A=1,B=2" plus
        /// the WHERE text. Returns an empty string when no value column is set.
        /// </summary>
        public string GetUpdateSql
        {
            get
            {
                if (this.mColumns.Count == 0)
                    return "";

                string columns = "";
                foreach (RecordItem item in this.mColumns.Values)
                {
                    columns += "," + item.ColumnName + "=" + item.GetStringValue();
                }
                columns = Strings.Mid(columns, 2);

                return "UPDATE " + this.mTablename + " SET " + columns + GetWhereCondition;
            }
        }

        /// <summary>
        /// Each key adds " AND (NAME=text)", or " AND (NAME is null)" when its text is exactly
        /// NULL, and Mid from position 5 drops the leading " AND"; keys K=5 and L=NULL give " WHERE
        /// (K=5) AND (L is null)".
        /// </summary>
        public string GetWhereCondition
        {
            get
            {
                string keys = "";
                foreach (RecordItem item in this.mKeys.Values)
                {
                    if (Strings.StrComp(item.GetStringValue(), "NULL", CompareMethod.Binary) == 0)
                    {
                        keys += " AND (" + item.ColumnName + " is null)";
                    }
                    else
                    {
                        keys += " AND (" + item.ColumnName + "=" + item.GetStringValue() + ")";
                    }
                }
                keys = " WHERE " + Strings.Mid(keys, 5);

                return keys;
            }
        }

        /// <summary>
        /// Builds the column list and the value list side by side in the order value columns, auto
        /// columns, then keys, so each name lines up with its value; both lists start with a comma
        /// that Mid removes at the end.
        /// </summary>
        public string GetInsertSql
        {
            get
            {
                string keys = "";
                string values = "";
                if (this.Optimize)
                {
                    foreach (RecordItem item in this.mColumns.Values)
                    {
                        if (Strings.StrComp(item.GetStringValue(), "NULL", CompareMethod.Binary) != 0)
                        {
                            keys = keys + "," + item.ColumnName;
                            values = values + "," + item.GetStringValue();
                        }
                    }
                }
                else
                {
                    foreach (RecordItem item in this.mColumns.Values)
                    {
                        keys = keys + "," + item.ColumnName;
                        values = values + "," + item.GetStringValue();
                    }
                }

                // Automatisch Inserts
                foreach (KeyValuePair<string, string> item in this.mAutoInsertColumns)
                {
                    // An empty sequence name, as stored by WriteNext(columnName), means the next
                    // value is asked for the table and column; otherwise the named sequence is
                    // used.
                    string seqname = item.Value;
                    string nextValue;
                    if (Strings.StrComp(seqname, "", CompareMethod.Binary) == 0)
                    {
                        nextValue = NextValueSql(mTablename, item.Key);
                    }
                    else
                    {
                        nextValue = NextValueSql(seqname);
                    }
                    keys = keys + "," + item.Key;
                    values = values + "," + nextValue;
                }

                // A key column is only added when it was not already written as a value or auto
                // column, so a column never appears twice in the INSERT list.
                foreach (RecordItem item in this.mKeys.Values)
                {
                    if (!this.mColumns.ContainsKey(item.ColumnName) && !this.mAutoInsertColumns.ContainsKey(item.ColumnName))
                    {
                        keys = keys + "," + item.ColumnName;
                        values = values + "," + item.GetStringValue();
                    }
                }

                keys = Strings.Mid(keys, 2);
                values = Strings.Mid(values, 2);

                String sql;

                // When no column of any kind was collected, the result is an empty string instead
                // of an INSERT with empty brackets.
                if (Strings.StrComp(keys.Trim(), "", CompareMethod.Binary) == 0)
                {
                    sql = "";
                }
                else
                {
                    sql = "INSERT INTO " + this.mTablename + " (" + keys + ") VALUES (" + values + ")";
                }

                return sql;
            }
        }

        /// <summary>Updates a Record.</summary>
        public void Update()
        {
            long recordsAffected = 0;
            this.Update(ref recordsAffected);
        }

        /// <summary>Updates a Record, if Primary Key Column values are not found, an recordsAffected is 0.</summary>
        public void Update(ref long recordsAffected)
        {
            if (this.mColumns.Count > 0)
            {
                // The table schema supplies one attribute for each column, and the attributes and
                // values lists stay in the same order so that index i in one matches index i in
                // the other.
                ITable table = this.Connection.GetSchemaInfo().GetTable(this.mTablename);

                List<IAttribute> attributes = new List<IAttribute>();
                List<object> values = new List<object>();
                foreach (RecordItem item in this.mColumns.Values)
                {
                    attributes.Add(table.GetAttribute(item.ColumnName));
                    object objValue = item.ColumnValue;
                    // An empty string is stored as null, so writing "" to a column clears it
                    // instead of storing an empty text.
                    if (objValue is string && String.IsNullOrEmpty(Convert.ToString(objValue)))
                    {
                        objValue = null;
                    }
                    values.Add(objValue);
                }

                string condition = null;
                ICollection<DataParameter> parameters = new List<DataParameter>();

                if (this.mKeys.Count > 0)
                {
                    ISqlBuilder sqlBuilder = this.Connection.CreateSqlBuilder();
                    System.Text.StringBuilder temp_condition = new System.Text.StringBuilder();

                    // The counter starts at 0 and is raised before use, so parameters are named
                    // w1, w2 and so on, and " AND " is only put in front of the second and later
                    // conditions.
                    int index = 0;
                    foreach (RecordItem item in this.mKeys.Values)
                    {
                        IAttribute attribute = table.GetAttribute(item.ColumnName);
                        index++;
                        DataParameter dataParameter = null;
                        string parameterName = "w" + index.ToString();
                        object value = null;
                        switch (item.TargetDataType)
                        {
                            case TargetDataType.String:
                                // For a string key an empty text leaves value null, so the builder
                                // gets a null value for that key instead of an empty string.
                                if (Operators.ConcatenateObject(item.ColumnValue, "") != "")
                                {
                                    value = item.ColumnValue;
                                }
                                break;
                            case TargetDataType.Date:
                                value = item.ColumnValue;
                                break;
                            case TargetDataType.Boolean:
                                value = item.ColumnValue;
                                break;
                            case TargetDataType.Double:
                                value = item.ColumnValue;
                                break;
                            case TargetDataType.Integer:
                                value = item.ColumnValue;
                                break;
                            case TargetDataType.Long:
                                value = item.ColumnValue;
                                break;
                            default:
                                value = item.ColumnValue;
                                break;
                        }
                        if (index > 1)
                        {
                            temp_condition.Append(" AND ");
                        }
                        temp_condition.Append(sqlBuilder.BuildSingleCondition(attribute, value, parameterName, out dataParameter));
                        // The builder may return no parameter for a condition, so only the
                        // parameters it does return are passed to the update.
                        if (dataParameter != null)
                        {
                            parameters.Add(dataParameter);
                        }
                    }
                    condition = temp_condition.ToString();
                }

                try
                {
                    recordsAffected = table.Update(attributes.ToArray(), values.ToArray(), condition, parameters);
                }
                catch (Autodesk.Map.IM.Exception.DbException.DatabaseException ex)
                {
                    System.Exception dbException = TryToImproveExceptionMessage(ex);
                    if (dbException != null)
                    {
                        throw dbException;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            else
            {
                recordsAffected = 0;
            }
        }

        /// <summary>
        /// Inserts one row from value columns, auto columns and key columns in that order, using
        /// the same empty-string-to-null rule as Update; unlike GetInsertSql it ignores Optimize
        /// and the stored sequence name and takes each auto number from table.GetNextID.
        /// </summary>
        public void Insert()
        {
            ITable table = this.Connection.GetSchemaInfo().GetTable(this.mTablename);

            List<IAttribute> attributes = new List<IAttribute>();
            List<object> values = new List<object>();
            foreach (RecordItem item in this.mColumns.Values)
            {
                attributes.Add(table.GetAttribute(item.ColumnName));
                object objValue = item.ColumnValue;
                if (objValue is string && String.IsNullOrEmpty(Convert.ToString(objValue)))
                {
                    objValue = null;
                }
                values.Add(objValue);
            }
            foreach (KeyValuePair<string, string> item in this.mAutoInsertColumns)
            {
                attributes.Add(table.GetAttribute(item.Key));
                values.Add(table.GetNextID(item.Key, Connection.UseIDGreaterThan10000.Ignore));
            }
            foreach (RecordItem item in this.mKeys.Values)
            {
                // Keys that are also value or auto columns were already added above, so skipping
                // them keeps each attribute in the insert once.
                if (!this.mColumns.ContainsKey(item.ColumnName) && !this.mAutoInsertColumns.ContainsKey(item.ColumnName))
                {
                    attributes.Add(table.GetAttribute(item.ColumnName));
                    object objValue = item.ColumnValue;
                    if (objValue is string && String.IsNullOrEmpty(Convert.ToString(objValue)))
                    {
                        objValue = null;
                    }
                    values.Add(objValue);
                }
            }

            try
            {
                table.Insert(attributes.ToArray(), values.ToArray());
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException ex)
            {
                System.Exception dbException = TryToImproveExceptionMessage(ex);
                if (dbException != null)
                {
                    throw dbException;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>Updates or inserts a record. First try is update, if no record found, the second try is insert.</summary>
        public void UpdateOrInsert()
        {
            long recordsAffected = 0;
            this.Update(ref recordsAffected);
            if (recordsAffected == 0)
                this.Insert();
        }

        /// <summary>
        /// Finds the first value column whose current value fails the schema validation and returns
        /// a new exception of the same type as the one caught, carrying that validation message,
        /// the original exception and its command text; returns null for any other exception type
        /// or when every column validates.
        /// </summary>
        private System.Exception TryToImproveExceptionMessage(System.Exception ex)
        {
            if (ex is ValueTooLargeException || ex is NotNullException)
            {
                foreach (RecordItem item in this.mColumns.Values)
                {
                    Attribute attribute;
                    try
                    {
                        // Columns that the attribute cache cannot find are skipped, so a single
                        // unknown column does not stop the search through the rest.
                        attribute = AttributeCache.GetAttribute(this.Connection, this.mTablename, item.ColumnName);
                    }
                    catch (AttributeNotFoundException)
                    {
                        continue;
                    }
                    AttributeValidationResult attributeValidationResult = attribute.IsValid(item.ColumnValue);
                    if (attributeValidationResult != AttributeValidationResult.Succeed)
                    {
                        string errorMessage = attribute.GetValidationErrorMessage(attributeValidationResult, true, false);
                        if (ex is ValueTooLargeException)
                        {
                            return new ValueTooLargeException(errorMessage, ex, ((ValueTooLargeException)ex).CommandText);
                        }
                        else if (ex is NotNullException)
                        {
                            return new NotNullException(errorMessage, ex, ((NotNullException)ex).CommandText);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>Writes all public Properties in Object "value" to Columns, where the according Custom Property
        /// is True.</summary>
        /// <remarks>For this to work, a class needs to have public Properties marked with a &lt; DbSerializable &gt; attribute.
        /// DbSerializable Attributes may be interited.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void WriteProperties(object value)
        {
            // Holds the names of properties already handled, because GetProperties on a derived
            // type already returns inherited public properties and the walk up the base types
            // meets them again.
            ArrayList writtenProperties = new ArrayList();
            writtenProperties.Clear();
            Type type = value.GetType();
            Type inheritType = type;
            // Walks from the object's own type up through every base type until BaseType is null,
            // checking the public properties at each level.
            while (true)
            {
                PropertyInfo[] properties = inheritType.GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo p = properties[i];
                    if (p.CanRead)
                    {
                        // Inherited attributes are not asked for here; a property declared on a
                        // base type is found when the walk reaches that base type.
                        object[] attr = p.GetCustomAttributes(typeof(DbSerializable), false);
                        for (int j = 0; j < attr.Length; j++)
                        {
                            DbSerializable a = (DbSerializable)attr[j];
                            // A property written at a lower level of the hierarchy is not written
                            // again.
                            if (writtenProperties.Contains(p.Name)) continue;

                            bool doIt;
                            if (Strings.StrComp(a.SwitchPropertyName, "", CompareMethod.Binary) == 0)
                            {
                                doIt = true;
                            }
                            else
                            {
                                // Check Custom Attribute
                                doIt = Conversions.ToLong(Interaction.CallByName(value, a.SwitchPropertyName, CallType.Get, new object[0])) != 0;
                            }
                            // Only the first DbSerializable attribute of a property decides; the
                            // break at the end of this loop body stops after it.
                            if (!doIt) break;

                            string colName;
                            // Any non-empty ColumnName compares greater than the empty string and
                            // is used as the column; otherwise the property name is the column.
                            if (Strings.StrComp(a.ColumnName, "", CompareMethod.Binary) > 0)
                            {
                                colName = a.ColumnName;
                            }
                            else
                            {
                                colName = p.Name;
                            }

                            writtenProperties.Add(p.Name);

                            switch (p.PropertyType.FullName)
                            {
                                // Integer properties are widened to long and written as text
                                // through WriteAs, which parses the text back into a long value.
                                case "System.Int16":
                                    WriteAs(colName, Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])).ToString(), TargetDataType.Long);
                                    break;
                                case "System.Int32":
                                    WriteAs(colName, Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])).ToString(), TargetDataType.Long);
                                    break;
                                case "System.Int64":
                                    WriteAs(colName, Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])).ToString(), TargetDataType.Long);
                                    break;
                                case "System.String":
                                    WriteAs(colName, Conversions.ToString(Operators.ConcatenateObject(Interaction.CallByName(value, p.Name, CallType.Get, new object[0]), "")), TargetDataType.String);
                                    break;
                                case "System.Double":
                                    // The double is turned into text first; WriteAs then swaps a
                                    // comma for a dot and parses it with Conversion.Val, so "1,5"
                                    // is stored as 1.5.
                                    WriteAs(colName, Conversions.ToString(Operators.ConcatenateObject(Interaction.CallByName(value, p.Name, CallType.Get, new object[0]), "")), TargetDataType.Double);
                                    break;
                                case "System.Boolean":
                                    // Converting a Boolean to long gives -1 for true and 0 for
                                    // false, and WriteAs treats "0" as false and any other text
                                    // such as "-1" as true.
                                    WriteAs(colName, Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])).ToString(), TargetDataType.Boolean);
                                    break;
                                default:
                                    // Enums are written as their numeric value; every other type,
                                    // including one without a base type, raises an error that
                                    // names the type, the object's type and the property.
                                    if (p.PropertyType.BaseType == null)
                                    {
                                        Information.Err().Raise(-2147221503, null, "Can not serialize Type " + p.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + p.Name, null, null);
                                    }
                                    else if (Strings.StrComp(p.PropertyType.BaseType.FullName, "System.Enum", CompareMethod.Binary) == 0)
                                    {
                                        WriteAs(colName, Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])).ToString(), TargetDataType.Long);
                                    }
                                    else
                                    {
                                        Information.Err().Raise(-2147221503, null, "Can not serialize Type " + p.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + p.Name, null, null);
                                    }
                                    break;
                            }
                            break;
                        }
                    }
                }
                if (inheritType.BaseType == null)
                {
                    break;
                }
                inheritType = inheritType.BaseType;
            }
        }

        /// <summary>Writes all public Properties in Object "value" to Columns, where the according Custom Property
        /// is True, This ones are written into the serialized column</summary>
        /// <remarks>For this to work, a class needs to have public Properties marked with a &lt; DbSerializable &gt; attribute.
        /// DbSerializable Attributes may be interited.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void WriteCustomProperties(object index, object value)
        {
            // Builds a single text of "Name|value|" pairs from the DbCustomSerializable properties
            // of the object and writes it as a string into the column whose name is index; Width
            // 2.5 and Visible true give "Width|2.5|Visible|-1|".
            ArrayList writtenProperties = new ArrayList();
            string v;
            string st = "";
            writtenProperties.Clear();
            Type type = value.GetType();
            Type inheritType = type;
            while (true)
            {
                PropertyInfo[] properties = inheritType.GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo p = properties[i];
                    object[] attr = p.GetCustomAttributes(typeof(DbCustomSerializable), false);
                    // A property is taken when it carries at least one DbCustomSerializable
                    // attribute, can be read and was not already taken lower in the hierarchy, so
                    // each name appears once in the output text.
                    if ((attr.Length > 0) && p.CanRead && (!writtenProperties.Contains(p.Name)))
                    {
                        writtenProperties.Add(p.Name);
                        switch (p.PropertyType.FullName)
                        {
                            case "System.Int16":
                                v = Conversions.ToString(Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])));
                                break;
                            case "System.Int32":
                                v = Conversions.ToString(Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])));
                                break;
                            case "System.Int64":
                                v = Conversions.ToString(Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])));
                                break;
                            case "System.String":
                                v = Conversions.ToString(Operators.ConcatenateObject(Interaction.CallByName(value, p.Name, CallType.Get, new object[0]), ""));
                                break;
                            case "System.Double":
                                v = Conversions.ToString(Operators.ConcatenateObject(Interaction.CallByName(value, p.Name, CallType.Get, new object[0]), ""));
                                // The comma is replaced by a dot, so the text for a double does
                                // not depend on the culture using a comma as decimal separator.
                                v = v.Replace(",", ".");
                                break;
                            case "System.Boolean":
                                v = Conversions.ToString(Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])));
                                break;
                            default:
                                {
                                    v = "";
                                    if (p.PropertyType.BaseType == null)
                                    {
                                        Information.Err().Raise(-2147221503, null, "Can not serialize Type " + p.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + p.Name, null, null);
                                    }
                                    else if (Strings.StrComp(p.PropertyType.BaseType.FullName, "System.Enum", CompareMethod.Binary) == 0)
                                    {
                                        v = Conversions.ToString(Conversions.ToLong(Interaction.CallByName(value, p.Name, CallType.Get, new object[0])));
                                    }
                                    else
                                    {
                                        Information.Err().Raise(-2147221503, null, "Can not serialize Type " + p.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + p.Name, null, null);
                                    }
                                    break;
                                }
                        }
                        // Each value is passed through StringToProp, so separator characters
                        // inside a value cannot be taken for the pipes between pairs.
                        st = st + p.Name + "|" + StringToProp(v) + "|";
                    }
                }
                if (inheritType.BaseType == null)
                {
                    break;
                }
                inheritType = inheritType.BaseType;
            }

            // The index object is turned into text to name the target column, and the whole pair
            // text goes in through Write(string, string).
            this.Write(Conversions.ToString(index), st);
        }

        /// <summary>
        /// Escapes pipe as #0 and hash as #1 so values can sit between pipe separators; newline
        /// becomes #2 and carriage return #3, but the whole pass only runs when the text holds a
        /// pipe or a hash, so "a|b" becomes "a#0b" while "a\nb" is returned as it is.
        /// </summary>
        private string StringToProp(string value)
        {
            if (Strings.InStr(value, "|", CompareMethod.Binary) > 0 || Strings.InStr(value, "#", CompareMethod.Binary) > 0)
            {
                string org = value;
                value = "";
                string ch;
                foreach (char c in org)
                {
                    ch = Conversions.ToString(c);
                    switch (ch)
                    {
                        case "|":
                            value += "#0";
                            break;
                        case "#":
                            value += "#1";
                            break;
                        case "\n":
                            value += "#2";
                            break;
                        case "\r":
                            value += "#3";
                            break;
                        default:
                            value += ch;
                            continue;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Creates the ConnectionTools for this connection on the first call and returns the same
        /// instance after that; the two NextValueSql methods get it through here.
        /// </summary>
        public ConnectionTools ConnectionTools()
        {
            if (this.mConnectionTools == null)
            {
                mConnectionTools = new ConnectionTools(mConnection);
            }
            return mConnectionTools;
        }

        /// <summary>
        /// Returns the next value for a table and column as text, for splicing into the INSERT text
        /// that GetInsertSql builds.
        /// </summary>
        private string NextValueSql(string tableName, string columnName)
        {
            string retValue = Conversions.ToString(this.ConnectionTools().NextValue(tableName, columnName));
            return retValue;
        }

        private string NextValueSql(string sequenceName)
        {
            string retValue = ConnectionTools().NextValue(sequenceName).ToString();
            return retValue;
        }

        /// <summary>
        /// Replaces the value and data type of a column already present, so a later write of the
        /// same column overrides both; a new column gets an entry with SRID 0.
        /// </summary>
        private void AddValue(string columnName, TargetDataType dataType, object columnValue)
        {
            columnName = columnName.Trim().ToUpper();
            if (this.mColumns.ContainsKey(columnName))
            {
                RecordItem item = this.mColumns[columnName];
                item.ColumnValue = columnValue;
                item.TargetDataType = dataType;
            }
            else
            {
                this.mColumns.Add(columnName, new RecordItem(this, columnName, dataType, columnValue, 0));
            }
        }

        /// <summary>
        /// For an existing column only the geometry value is replaced, and the data type and SRID
        /// stored with the first write are kept.
        /// </summary>
        private void AddValue(string columnName, TargetDataType dataType, Geometry columnValue, int srid)
        {
            columnName = columnName.Trim().ToUpper();
            if (this.mColumns.ContainsKey(columnName))
            {
                RecordItem item = this.mColumns[columnName];
                item.ColumnValue = columnValue;
            }
            else
            {
                this.mColumns.Add(columnName, new RecordItem(this, columnName, dataType, columnValue, srid));
            }
        }

        /// <summary>
        /// Hands this writer to the buffer, whose Save call decides which values are written.
        /// </summary>
        public void BufferValue(RecordBuffer value)
        {
            value.Save(this);
        }

        /// <summary>
        /// Copies the non-null values of a DataRow into value columns, converted by the data type
        /// the target table reports for each column with the same upper-cased name.
        /// </summary>
        public void Write(System.Data.DataRow row)
        {
            // The table structure is read once by opening "select * from" the table and recording
            // each field's upper-cased name and data type.
            if (mStructure == null)
            {
                mStructure = new Hashtable();
                using (RecordReader reader = new RecordReader(this.mConnection))
                {
                    reader.Open("select * from " + mTablename);
                    int ubound = reader.FieldCount - 1;
                    for (int i = 0; i <= ubound; i++)
                    {
                        this.mStructure.Add(reader.GetName(i).ToUpper(), reader.DataType(i));
                    }
                }
            }

            foreach (System.Data.DataColumn column in row.Table.Columns)
            {
                string col_name = column.ColumnName.ToUpper();

                // Row columns the table does not have are skipped, and so are database types with
                // no case below.
                if (this.mStructure.Contains(col_name))
                {
                    switch (Conversions.ToInteger(this.mStructure[col_name]))
                    {
                        case (int)DataType.Date:
                            // A null cell writes nothing, so any value set earlier for that column
                            // stays in place.
                            if (row.IsNull(col_name))
                                break;

                            WriteAs(col_name, Conversions.ToString(row[col_name]), TargetDataType.Date);
                            break;
                        case (int)DataType.Boolean:
                            if (row.IsNull(col_name))
                                break;

                            WriteAs(col_name, Conversions.ToString(row[col_name]), TargetDataType.Boolean);
                            break;
                        case (int)DataType.Number:
                        // Number and Double both pass through WriteAs with the Double target,
                        // which parses the text with the comma-to-dot rule.
                        case (int)DataType.Double:
                            if (row.IsNull(col_name))
                                break;

                            WriteAs(col_name, Conversions.ToString(row[col_name]), TargetDataType.Double);
                            break;
                        case (int)DataType.Varchar2:
                        case (int)DataType.Clob:
                            if (row.IsNull(col_name))
                                break;

                            // The value goes in as a string through a late-bound call to Write,
                            // which the runtime resolves to Write(string, string); the first
                            // argument is marked for copy-back, so col_name is read back
                            // afterwards.
                            object[] args1 = new object[] { col_name, Operators.ConcatenateObject(row[col_name], "") };
                            object[] vrArgs = args1;
                            bool[] argsCopybacks = new bool[] { true, false };
                            bool[] vrCopyBack = argsCopybacks;
                            Microsoft.VisualBasic.CompilerServices.NewLateBinding.LateCall(this, null, "Write", args1, null, null, argsCopybacks, true);
                            if (vrCopyBack[0])
                            {
                                col_name = (string)Conversions.ChangeType(vrArgs[0], typeof(string));
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns text into a typed value for the given target and stores it through AddValue; an
        /// empty text becomes null for Boolean, Date, Integer, Long and Double, while Undefined and
        /// Geometry targets are ignored.
        /// </summary>
        public void WriteAs(string columnName, string value, TargetDataType targetDataType)
        {
            switch (targetDataType)
            {
                default:
                    return;
                case TargetDataType.String:
                    this.AddValue(columnName, TargetDataType.String, value);
                    return;
                case TargetDataType.Boolean:
                    // Boolean text is read as follows: "" gives null, "true" or "false" in any
                    // case give that value, "0" gives false, and any other text, such as "-1" or
                    // "yes", gives true.
                    if (Strings.StrComp(value, "", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Boolean, null);
                        return;
                    }
                    if (Strings.StrComp(value.ToUpper(), "TRUE", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Boolean, true);
                        return;
                    }
                    if (Strings.StrComp(value.ToUpper(), "FALSE", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Boolean, false);
                        return;
                    }
                    if (Strings.StrComp(value, "0", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Boolean, false);
                        return;
                    }
                    this.AddValue(columnName, TargetDataType.Boolean, true);
                    return;
                case TargetDataType.Date:
                    if (Strings.StrComp(value, "", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Date, null);
                        return;
                    }
                    // Conversions.ToDate parses by the current culture and throws when the text is
                    // not a date.
                    this.AddValue(columnName, TargetDataType.Date, Conversions.ToDate(value));
                    return;
                case TargetDataType.Integer:
                    if (Strings.StrComp(value, "", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Integer, null);
                        return;
                    }
                    this.AddValue(columnName, TargetDataType.Integer, Conversions.ToInteger(value));
                    return;
                case TargetDataType.Long:
                    if (Strings.StrComp(value, "", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Long, null);
                        return;
                    }
                    this.AddValue(columnName, TargetDataType.Long, Conversions.ToLong(value));
                    return;
                case TargetDataType.Double:
                    if (Strings.StrComp(value, "", CompareMethod.Binary) == 0)
                    {
                        this.AddValue(columnName, TargetDataType.Double, null);
                    }
                    else
                    {
                        // The comma becomes a dot before Conversion.Val, which reads only a
                        // leading number, so "2,75" gives 2.75 and "12abc" gives 12.
                        double dtemp = Conversion.Val(value.Replace(",", "."));
                        this.AddValue(columnName, TargetDataType.Double, dtemp);
                    }
                    return;
            }
        }

        /// <summary>
        /// Maps a database data type to a WriteAs target: Number goes to Double, Boolean and Date
        /// map to themselves, and Clob and every other type are written as strings with a null
        /// value turned into "".
        /// </summary>
        public void Write(string columnName, string value, Autodesk.Map.IM.Data.DataType targetType)
        {
            switch (targetType)
            {
                case DataType.Boolean:
                    this.WriteAs(columnName, value, TargetDataType.Boolean);
                    break;
                case DataType.Date:
                    this.WriteAs(columnName, value, TargetDataType.Date);
                    break;
                case DataType.Number:
                    this.WriteAs(columnName, value, TargetDataType.Double);
                    break;
                case DataType.Clob:
                    this.WriteAs(columnName, value ?? "", TargetDataType.String);
                    break;
                default:
                    this.WriteAs(columnName, value ?? "", TargetDataType.String);
                    break;
            }
        }

        /// <summary>
        /// Stores the string without the empty or null handling of WriteAs; the
        /// empty-string-to-null rule is applied later by Update and Insert.
        /// </summary>
        public void Write(string columnName, string value)
        {
            this.AddValue(columnName, TargetDataType.String, value);
        }

        public void Write(string columnName, double value)
        {
            this.AddValue(columnName, TargetDataType.Double, value);
        }

        public void Write(string columnName, long value)
        {
            this.AddValue(columnName, TargetDataType.Long, value);
        }

        public void Write(string columnName, int value)
        {
            this.AddValue(columnName, TargetDataType.Integer, value);
        }

        public void Write(string columnName, DateTime value)
        {
            this.AddValue(columnName, TargetDataType.Date, value);
        }

        public void Write(string columnName, bool value)
        {
            this.AddValue(columnName, TargetDataType.Boolean, value);
        }

        /// <summary>
        /// The Undefined type marks a column whose text is used as given; WriteAs never produces
        /// this type.
        /// </summary>
        public void WriteCustom(string columnName, string value)
        {
            AddValue(columnName, TargetDataType.Undefined, value);
        }

        /// <summary>
        /// A null geometry is ignored, so it does not clear a geometry column already set; the
        /// value is stored with SRID 0.
        /// </summary>
        public void Write(string columnName, Geometry value)
        {
            if (value != null)
                this.AddValue(columnName, TargetDataType.Geometry, value, 0);
        }

        /// <summary>
        /// The checked cast throws an OverflowException when the SRID does not fit in an int.
        /// </summary>
        public void Write(string columnName, long srid, Geometry value)
        {
            if (value != null)
                this.AddValue(columnName, TargetDataType.Geometry, value, checked((int)srid));
        }

        /// <summary>
        /// Key names are trimmed and upper-cased like value columns, so the insert paths can see
        /// whether the same column is also a value or an auto column.
        /// </summary>
        public void WriteKey(string columnName, long value)
        {
            columnName = columnName.Trim().ToUpper();
            RecordItem keyItem = new RecordItem(this, columnName, TargetDataType.Long, value);
            this.mKeys.Add(columnName, keyItem);
        }

        public void WriteKey(string columnName, int value)
        {
            columnName = columnName.Trim().ToUpper();
            this.mKeys.Add(columnName, new RecordItem(this, columnName, TargetDataType.Integer, value));
        }

        public void WriteKey(string columnName, double value)
        {
            columnName = columnName.Trim().ToUpper();
            this.mKeys.Add(columnName, new RecordItem(this, columnName, TargetDataType.Double, value));
        }

        public void WriteKey(string columnName, string value)
        {
            columnName = columnName.Trim().ToUpper();
            this.mKeys.Add(columnName, new RecordItem(this, columnName, TargetDataType.String, value));
        }

        /// <summary>
        /// Joins each entry as "key|escaped value|", where a null value becomes "", in the order
        /// the Hashtable enumerates, and writes the text into the column named by index.
        /// </summary>
        public void Write(object index, Hashtable value)
        {
            DictionaryEntry de;
            string temp = "";
            foreach (DictionaryEntry entry in value)
            {
                de = entry;
                temp = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(temp, de.Key), "|"), StringToProp(Conversions.ToString(Operators.ConcatenateObject(de.Value, "")))), "|"));
            }
            this.Write(Conversions.ToString(index), temp);
        }

        /// <summary>
        /// Marks the column for a generated number with an empty sequence name, so GetInsertSql
        /// asks for the next value by table and column and Insert uses table.GetNextID.
        /// </summary>
        public void WriteNext(string columnName)
        {
            columnName = columnName.Trim().ToUpper();
            mAutoInsertColumns.Add(columnName, "");
        }

        /// <summary>
        /// Stores the sequence name for the column; GetInsertSql draws the next value from that
        /// sequence, while Insert takes its number from table.GetNextID.
        /// </summary>
        public void WriteNext(string sequenceName, string columnName)
        {
            columnName = columnName.Trim().ToUpper();
            mAutoInsertColumns.Add(columnName, sequenceName);
        }
    }
}
