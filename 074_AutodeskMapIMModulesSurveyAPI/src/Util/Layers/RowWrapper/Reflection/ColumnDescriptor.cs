using System;
using System.Reflection;

using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection
{
    /// <summary>
    /// Column descriptor for a specific enum column field.
    /// </summary>
    internal class ColumnDescriptor
    {
        /// <summary>
        /// The name of the column in the database.
        /// </summary>
        private string dbName;

        /// <summary>
        /// The converter to use to convert from C# type to database type
        /// and vice versa.
        /// </summary>
        private ISurveyDBConverter converter;

        /// <summary>
        /// The related enum.
        /// </summary>
        private Enum columnEnum;

        /// <summary>
        /// The index in the table.
        /// </summary>
        private int columnIndex;

        /// <summary>
        /// Initializes a new instance of the ColumnDescriptor class.
        /// </summary>
        /// <param name="fieldInfo">The field info of enum field.</param>
        internal ColumnDescriptor(FieldInfo fieldInfo)
        {
            // Check if attribute DataColumnAttribute is defined on current enum field.
            DataColumnAttribute[] columnAttributes = (DataColumnAttribute[])fieldInfo.GetCustomAttributes(
                typeof(DataColumnAttribute), false);
            // Exactly one DataColumnAttribute is required on each enum field.
            if (columnAttributes == null || columnAttributes.Length != 1)
            {
                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgMissingDataColumnAttributeOnColumnDefinitionEnum,
                    fieldInfo.ReflectedType.ToString(), fieldInfo.Name);
            }

            DataColumnAttribute dataColumnAttribute = columnAttributes[0];
            dbName = dataColumnAttribute.ColumnName;
            Type convertType = dataColumnAttribute.ConverterType;

            // Create converter.
            converter = Activator.CreateInstance(convertType) as ISurveyDBConverter;
            if (converter == null)
            {
                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgCouldNotCreateAInstanceOfTheISurveyDBConverter,
                    fieldInfo.ReflectedType.ToString(), fieldInfo.Name);
            }

            // Load enum value.
            columnEnum = (Enum)fieldInfo.GetValue(fieldInfo.FieldType);
            // The enum's integer value becomes the column index that TableDescriptor checks
            // against the field order.
            columnIndex = Convert.ToInt32(columnEnum);
        }

        /// <summary>
        /// Gets Db name.
        /// </summary>
        /// <value>
        /// The name of the data base.
        /// </value>
        internal string DataBaseName
        {
            get
            {
                return this.dbName;
            }
        }

        /// <summary>
        /// Gets converter.
        /// </summary>
        /// <value>
        /// The converter.
        /// </value>
        internal ISurveyDBConverter Converter
        {
            get
            {
                return this.converter;
            }
        }

        /// <summary>
        /// Gets key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        internal Enum Key
        {
            get
            {
                return this.columnEnum;
            }
        }

        /// <summary>
        /// Gets index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        internal int Index
        {
            get
            {
                return this.columnIndex;
            }
        }
    }
}
