// Stands in for the feature data access library (OSGeo.FDO): commands, parameter values and the
// SQL command with its reader.
using System;
using System.Collections;
using System.Collections.Generic;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Commands
{
    public enum CommandType
    {
        CommandType_Select,
        CommandType_Insert,
        CommandType_Delete,
        CommandType_Update,
        CommandType_DescribeSchema,
        CommandType_ApplySchema,
        CommandType_SQLCommand,
        CommandType_CreateDataStore,
        CommandType_DestroyDataStore,
        CommandType_GetSpatialContexts
    }

    public enum ParameterDirection
    {
        ParameterDirection_Input,
        ParameterDirection_InputOutput,
        ParameterDirection_Output,
        ParameterDirection_Return
    }

    public partial interface ICommand : IDisposable
    {
        IConnection Connection { get; }
        ITransaction Transaction { get; set; }
        ParameterValueCollection ParameterValues { get; }
    }

    public partial class ParameterValue : IDisposable
    {
        public ParameterValue(string name, LiteralValue value)
        {
            Name = name;
            Value = value;
            Direction = ParameterDirection.ParameterDirection_Input;
        }

        public string Name { get; set; }
        public LiteralValue Value { get; set; }
        public ParameterDirection Direction { get; set; }

        /// <summary>
        /// This Dispose, like the collection's, does nothing, unlike the library, whose Dispose
        /// releases the native FDO object the wrapper holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public partial class ParameterValueCollection : IDisposable, IEnumerable
    {
        private readonly List<ParameterValue> items = new List<ParameterValue>();

        public int Count => items.Count;

        public ParameterValue this[int index] => items[index];

        public ParameterValue this[string name] => items.Find(p => p.Name == name);

        public int Add(ParameterValue value)
        {
            items.Add(value);
            return items.Count - 1;
        }

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }
}

namespace OSGeo.FDO.Commands.SQL
{
    public partial interface ISQLCommand : ICommand
    {
        string SQLStatement { get; set; }
        int FetchSize { get; set; }
        int ExecuteNonQuery();
        ISQLDataReader ExecuteReader();
    }

    public partial interface ISQLDataReader : IDisposable
    {
        int GetColumnCount();
        string GetColumnName(int index);
        int GetColumnIndex(string columnName);
        DataType GetColumnType(string columnName);
        DataType GetColumnType(int index);
        PropertyType GetPropertyType(string columnName);
        PropertyType GetPropertyType(int index);
        bool ReadNext();
        bool IsNull(string columnName);
        bool IsNull(int index);
        bool GetBoolean(string columnName);
        bool GetBoolean(int index);
        byte GetByte(string columnName);
        byte GetByte(int index);
        DateTime GetDateTime(string columnName);
        DateTime GetDateTime(int index);
        double GetDouble(string columnName);
        double GetDouble(int index);
        short GetInt16(string columnName);
        short GetInt16(int index);
        int GetInt32(string columnName);
        int GetInt32(int index);
        long GetInt64(string columnName);
        long GetInt64(int index);
        float GetSingle(string columnName);
        float GetSingle(int index);
        string GetString(string columnName);
        string GetString(int index);
        LOBValue GetLOB(string columnName);
        LOBValue GetLOB(int index);
        byte[] GetGeometry(string columnName);
        byte[] GetGeometry(int index);
        void Close();
    }
}

namespace OSGeo.FDO.Commands.DataStore
{
    public partial interface IDataStorePropertyDictionary
    {
        void SetProperty(string name, string value);
        string GetProperty(string name);
    }

    public partial interface ICreateDataStore : ICommand
    {
        IDataStorePropertyDictionary DataStoreProperties { get; }
        void Execute();
    }
}
