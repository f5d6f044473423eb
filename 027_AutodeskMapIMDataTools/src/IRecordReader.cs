using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Tools
{
    /// <summary>
    /// Data Reading class
    /// </summary>
    public interface IRecordReader
    {
        /// <summary>
        /// Gets the sql string
        /// </summary>
        string Sql { get; }
        
        /// <summary>
        /// Opens the recordset readers
        /// </summary>
        /// <param name="query"></param>
        void Open(string query);

        /// <summary>
        /// CLoses reader
        /// </summary>
        void Close();

        /// <summary>
        /// Reads the current record
        /// </summary>
        /// <returns></returns>
        bool Read();
        
        /// <summary>
        /// Strings the column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        string StrValue(string columnName);

        /// <summary>
        /// Gets string column from the index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string StrValue(int index);

        /// <summary>
        /// Long column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        long LngValue(string columnName);

        /// <summary>
        /// Long return by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        long LngValue(int index);

        /// <summary>
        /// Int value by column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        int IntValue(string columnName);

        /// <summary>
        /// gets the int by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        int IntValue(int index);

        /// <summary>
        /// Bool return by columnname
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        bool BoolValue(string columnName);

        /// <summary>
        /// Bool return by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        bool BoolValue(int index);

        /// <summary>
        /// Double from column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        double DblValue(string columnName);

        /// <summary>
        /// Double from index position
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        double DblValue(int index);

        /// <summary>
        /// Date value pby columnn name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        DateTime DateValue(string columnName);
        
        /// <summary>
        /// Date value by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DateTime DateValue(int index);

        /// <summary>
        /// Geometry by column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        Geometry GeometryValue(string columnName);

        /// <summary>
        /// Geometry by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Geometry GeometryValue(int index);

        /// <summary>
        /// Checks to see if it contains the column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        bool Contains(string columnName);

        /// <summary>
        /// Gets the column name
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        string GetName(int i);

        /// <summary>
        /// Number of columns
        /// </summary>
        int FieldCount { get; }

        /// <summary>
        /// Returns the data types
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        DataType DataType(string columnName);

        /// <summary>
        /// Returns the datatype
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DataType DataType(int index);

        /// <summary>
        /// Gets the index of a column
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        int GetIndex(string columnName);

        /// <summary>
        /// Checks the null value
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        bool IsDBNull(string columnName);

        /// <summary>
        /// Checks to see if its possible to do a db null
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        bool IsDBNull(int index);

        /// <summary>
        /// Gets the values
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        object Value(string columnName);

        /// <summary>
        /// Gets the values from the reade
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        object Value(int index);
    }
}
