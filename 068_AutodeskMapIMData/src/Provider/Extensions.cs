using System;
using System.Data;

namespace Autodesk.Map.IM.Data.Provider
{
#pragma warning disable 0618
    /// <summary>
    /// Conversions between the obsolete <see cref="ParameterType"/> and the parameter types in use.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The <see cref="DbDataType"/> of a parameter type. Numbers become doubles; row ids,
        /// guids and dates are passed as strings and date-times; tables have no own type.
        /// </summary>
        public static DbDataType ToDbDataType(this ParameterType value)
        {
            switch (value)
            {
                case ParameterType.Binary: return DbDataType.BLOB;
                case ParameterType.Boolean: return DbDataType.Boolean;
                case ParameterType.Date:
                case ParameterType.DateTime: return DbDataType.DateTime;
                case ParameterType.Geometry: return DbDataType.Geometry;
                case ParameterType.Guid:
                case ParameterType.RowID:
                case ParameterType.String: return DbDataType.String;
                case ParameterType.Number: return DbDataType.Double;
                case ParameterType.Table: return DbDataType.Other;
                default: throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>The parameter type of a <see cref="DbDataType"/>; all numbers are Number.</summary>
        public static ParameterType ToParameterType(this DbDataType value)
        {
            switch (value)
            {
                case DbDataType.BLOB:
                case DbDataType.Raster: return ParameterType.Binary;
                case DbDataType.Boolean: return ParameterType.Boolean;
                case DbDataType.DateTime: return ParameterType.DateTime;
                case DbDataType.Geometry: return ParameterType.Geometry;
                case DbDataType.CLOB:
                case DbDataType.String: return ParameterType.String;
                case DbDataType.Byte:
                case DbDataType.Int16:
                case DbDataType.Int32:
                case DbDataType.Int64:
                case DbDataType.Single:
                case DbDataType.Double: return ParameterType.Number;
                case DbDataType.Other: return ParameterType.Table;
                default: throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// The <see cref="DbType"/> a parameter of <paramref name="dbDataType"/> is bound with.
        /// Geometries and unknown types are bound as objects, large texts as strings and large
        /// binaries and rasters as binaries.
        /// </summary>
        public static DbType GetDbType(this DbDataType dbDataType)
        {
            switch (dbDataType)
            {
                case DbDataType.Boolean: return DbType.Boolean;
                case DbDataType.BLOB: return DbType.Binary;
                case DbDataType.Byte: return DbType.Byte;
                case DbDataType.CLOB: return DbType.String;
                case DbDataType.DateTime: return DbType.DateTime;
                case DbDataType.Double: return DbType.Double;
                case DbDataType.Int16: return DbType.Int16;
                case DbDataType.Int32: return DbType.Int32;
                case DbDataType.Int64: return DbType.Int64;
                case DbDataType.Single: return DbType.Single;
                case DbDataType.String: return DbType.String;
                case DbDataType.Raster: return DbType.Binary;
                default: return DbType.Object;
            }
        }

        /// <summary>
        /// Records on <paramref name="exception"/> which database it came from: the database type
        /// and the connection properties (secret ones encrypted, as stored).
        /// </summary>
        public static void SetConnectionProperties(this Autodesk.Map.IM.Exception.DbException.DatabaseException exception, ConnectionIdentifier identifier)
        {
            if (exception == null) throw new ArgumentNullException("exception");
            if (identifier == null) return;
            exception.DatabaseType = identifier.DatabaseType;
            exception.ConnectionProperties = identifier.ConvertToKeysValues();
        }

        /// <summary>The parameter type of a <see cref="DbType"/>.</summary>
        public static ParameterType ToParameterType(this DbType value)
        {
            switch (value)
            {
                case DbType.Binary: return ParameterType.Binary;
                case DbType.Boolean: return ParameterType.Boolean;
                case DbType.Date: return ParameterType.Date;
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.DateTimeOffset: return ParameterType.DateTime;
                case DbType.Guid: return ParameterType.Guid;
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Xml: return ParameterType.String;
                case DbType.Object: return ParameterType.Geometry;
                default: return ParameterType.Number;
            }
        }
    }
#pragma warning restore 0618
}
