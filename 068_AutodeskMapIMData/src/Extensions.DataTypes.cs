using System;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <content>
    /// Extention methods to convert types to and from objects which are used in <see cref="Provider"/>.
    /// </content>
    public static partial class Extensions
    {
        /// <summary>
        /// Extension method to transform a <see cref="DataType"/>instance in a <see cref="ParameterType"/> instance.
        /// </summary>
        /// <param name="value"><see cref="DataType"/> to transformed.</param>
        /// <returns><see cref="ParameterType"/> instance transformed<see cref="DataType"/> instance.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is not part of enum anymore.</exception>
        /// <exception cref="NotImplementedException"><paramref name="value"/> is not implemented.</exception>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public static ParameterType ToParameterType(this DataType value)
        {
            // The mapping is deliberately lossy: several database types fold into one parameter
            // type, so the conversion cannot be reversed.
            switch (value)
            {
                case DataType.Array:
                case DataType.BFile:
                    // Array and BFile have no parameter type here and throw
                    // NotImplementedException, while values outside the enum throw
                    // ArgumentOutOfRangeException.
                    throw new NotImplementedException();
                case DataType.Blob:
                // Long is treated as binary in this mapping, whereas GetDbDataType maps it to
                // CLOB, so the two conversions do not agree for this type.
                case DataType.Long:
                case DataType.Raw:
                    return ParameterType.Binary;
                case DataType.Boolean:
                    return ParameterType.Boolean;
                case DataType.Number:
                    return ParameterType.Number;
                case DataType.Char:
                case DataType.Clob:
                case DataType.NChar:
                case DataType.NClob:
                case DataType.NVarchar2:
                case DataType.Varchar2:
                    return ParameterType.String;
                case DataType.Date:
                case DataType.TimeStamp:
                    return ParameterType.DateTime;
                case DataType.Geometry:
                    return ParameterType.Geometry;
                case DataType.RowID:
                    return ParameterType.RowID;
                case DataType.Table:
                    return ParameterType.Table;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Extension method to transform a <see cref="DataType"/> instance in a <see cref="DbDataType"/> instance.
        /// </summary>
        /// <param name="type"><see cref="DataType"/>to be transformed in a <see cref="DbDataType"/> instance.</param>
        /// <returns><see cref="DbDataType"/> instance transformed from a <see cref="DataType"/> instance.</returns>
        [Obsolete("Please use DbDataType directly for data parameters.")]
        public static DbDataType GetDbDataType(this DataType type)
        {
            // Unlike ToParameterType this never throws: unmapped or unknown values all fall back
            // to Other.
            switch (type)
            {
                case DataType.Array:
                    return DbDataType.Other;
                case DataType.BFile:
                case DataType.Blob:
                    return DbDataType.BLOB;
                case DataType.Boolean:
                    return DbDataType.Boolean;
                case DataType.Char:
                    return DbDataType.String;
                case DataType.Clob:
                    return DbDataType.CLOB;
                case DataType.Date:
                    return DbDataType.DateTime;
                case DataType.Geometry:
                    return DbDataType.Geometry;
                case DataType.Long:
                    return DbDataType.CLOB;
                case DataType.NChar:
                    return DbDataType.String;
                case DataType.NClob:
                    return DbDataType.CLOB;
                case DataType.Number:
                    // Number always becomes Double, whatever its precision or scale.
                    return DbDataType.Double;
                case DataType.NVarchar2:
                    return DbDataType.String;
                case DataType.Raw:
                    return DbDataType.BLOB;
                case DataType.RowID:
                    // RowID is passed as a string here rather than as a dedicated type.
                    return DbDataType.String;
                case DataType.Table:
                    return DbDataType.Other;
                case DataType.TimeStamp:
                    return DbDataType.DateTime;
                case DataType.Varchar2:
                    return DbDataType.String;
                default:
                    return DbDataType.Other;
            }
        }
    }
}
