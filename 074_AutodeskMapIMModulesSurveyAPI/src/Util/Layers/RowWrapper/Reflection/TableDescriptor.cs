using System;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection
{
    /// <summary>
    /// Descriptor for a table.
    /// </summary>
    internal class TableDescriptor
    {
        /// <summary>
        /// The lock for the set
        /// </summary>
        private object DataColumnDefinitionSetLock = new object();

        /// <summary>
        /// Column descriptor list.
        /// </summary>
        private List<ColumnDescriptor> columnDescriptors;

        /// <summary>
        /// Type handle.
        /// </summary>
        private RuntimeTypeHandle typeHandle;

        /// <summary>
        /// Index of the primary key.
        /// </summary>
        private int primaryKeyIndex = -1;

        /// <summary>
        /// Index of the primary key in the attribute list.
        /// </summary>
        private int primaryKeyAttributeIndex = -1;

        /// <summary>
        /// Index of the geometry.
        /// </summary>
        private int geometryIndex = -1;

        /// <summary>
        /// If true this class is already set with data column definition, otherwise false.
        /// </summary>
        private bool isDataColumnDefinitionSet;

        /// <summary>
        /// Name of the table.
        /// </summary>
        private string tableName;

        /// <summary>
        /// If true geometry exist, otherwise false.
        /// </summary>
        private bool useGeometry;

        /// <summary>
        /// If true we are in presence of a feature class, otherwise false.
        /// </summary>
        private bool isFeatureClass;

        /// <summary>
        /// Number of column.
        /// </summary>
        private int columnCount = -1;

        /// <summary>
        /// If true the primary key is part of the definition enum, otherwise false.
        /// </summary>
        private bool isPrimaryKeyInDefinition;

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        /// <param name="columnDefinitionEnumType">
        /// Type of the column definition enum.
        /// </param>
        internal TableDescriptor(Type columnDefinitionEnumType)
        {
            if (columnDefinitionEnumType == null)
            {
                throw new ArgumentNullException("columnDefinitionEnumType");
            }

            if (!columnDefinitionEnumType.IsEnum)
            {
                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgColumnDefinitionTypeMustBeAnEnum);
            }

            this.typeHandle = columnDefinitionEnumType.TypeHandle;

            DataTableAttribute[] tableAttributes = (DataTableAttribute[])columnDefinitionEnumType.GetCustomAttributes(
                typeof(DataTableAttribute), false);
            if (tableAttributes.Length == 0)
            {
                throw new RowWrapperException(
                    ResourcesBaseLayers.ExceptionMsgMissingDataTableAttributeOnColumnDefinitionEnum, columnDefinitionEnumType.ToString());
            }

            if (tableAttributes.Length > 1)
            {
                throw new RowWrapperException(
                    ResourcesBaseLayers.ExceptionMsgOnlyOneDataTableAttributeOnColumnDefinitionEnumIsAllowed, columnDefinitionEnumType.ToString());
            }

            DataTableAttribute dataTableAttribute = tableAttributes[0];
            this.tableName = dataTableAttribute.TableName;
            this.useGeometry = dataTableAttribute.UseGeometry;
            this.isFeatureClass = dataTableAttribute.IsFeatureClass;

            // GetFields lists the instance field "value__" first, followed by the enum members.
            FieldInfo[] fieldsInfo = columnDefinitionEnumType.GetFields();
            if (fieldsInfo.Length < 1)
            {
                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgNotDefinedEnum, columnDefinitionEnumType.ToString());
            }

            // The first field is the underlying storage, so its type being int means the enum is
            // int-based.
            if (fieldsInfo[0].FieldType != typeof(int))
            {
                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgUseOnlyAIntegerBasedEnum, columnDefinitionEnumType.ToString());
            }

            // Two fields are needed: the storage field plus at least one member.
            if (fieldsInfo.Length < 2)
            {
                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgNotDefinedEnum, columnDefinitionEnumType.ToString());
            }

            columnDescriptors = new List<ColumnDescriptor>(fieldsInfo.Length - 1);

            // For all fields except first.
            for (int i = 1; i < fieldsInfo.Length; i++)
            {
                ColumnDescriptor columnDescriptor = new ColumnDescriptor(fieldsInfo[i]);
                int enumIntValue = Convert.ToInt32(columnDescriptor.Key);
                // Members must be numbered 0, 1, 2 in declaration order, so that each value equals
                // its position in the list. For example, the third member must have value 2.
                if (enumIntValue != (i - 1))
                {
                    throw new RowWrapperException(
                        ResourcesBaseLayers.ExceptionMsgEnumFieldValueOrderIsNotStandardAndWillBeNotAccepted, columnDefinitionEnumType.ToString());
                }

                columnDescriptors.Add(columnDescriptor);
            }
        }

        /// <summary>
        /// Gets <see cref="ColumnDescriptor" /> at the specified index.
        /// </summary>
        /// <value>
        /// A <see cref="ColumnDescriptor" />.
        /// </value>
        internal ColumnDescriptor this[int index]
        {
            get
            {
                return this.columnDescriptors[index];
            }
        }

        /// <summary>
        /// Gets RuntimeTypeHandle.
        /// </summary>
        /// <value>
        /// The runtime type handle.
        /// </value>
        internal RuntimeTypeHandle RuntimeTypeHandle
        {
            get
            {
                return this.typeHandle;
            }
        }

        /// <summary>
        /// Gets type of the DefinitionType.
        /// </summary>
        /// <value>
        /// The type of the definition.
        /// </value>
        internal Type DefinitionType
        {
            get
            {
                return Type.GetTypeFromHandle(this.typeHandle);
            }
        }

        /// <summary>
        /// Gets ColumnDescriptors.
        /// </summary>
        /// <value>
        /// A collection of column descriptors.
        /// </value>
        internal ICollection<ColumnDescriptor> ColumnDescriptors
        {
            get
            {
                return this.columnDescriptors;
            }
        }

        /// <summary>
        /// Gets TableName.
        /// </summary>
        /// <value>
        /// The name of the table.
        /// </value>
        internal string TableName
        {
            get
            {
                return this.tableName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether UseGeometry.
        /// </summary>
        /// <value>
        ///   <c>true</c> if use geometry; otherwise, <c>false</c>.
        /// </value>
        internal bool UseGeometry
        {
            get
            {
                return this.useGeometry;
            }
        }

        /// <summary>
        /// Gets GeometryIndex.
        /// </summary>
        /// <value>
        /// Index of the geometry.
        /// </value>
        internal int GeometryIndex
        {
            get
            {
                return this.geometryIndex;
            }
        }

        /// <summary>
        /// Gets IsFeatureClass.
        /// </summary>
        /// <value>
        /// A value indicating whether this instance is feature class.
        /// </value>
        internal bool IsFeatureClass
        {
            get
            {
                return this.isFeatureClass;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsDataColumnDefinitionSet.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is data column definition set; otherwise, <c>false</c>.
        /// </value>
        internal bool IsDataColumnDefinitionSet
        {
            get
            {
                return this.isDataColumnDefinitionSet;
            }
        }

        /// <summary>
        /// Gets PrimaryKeyIndex.
        /// </summary>
        /// <value>
        /// Index of the primary key.
        /// </value>
        internal int PrimaryKeyIndex
        {
            get
            {
                return this.primaryKeyIndex;
            }
        }

        /// <summary>
        /// Gets PrimaryKeyAttributeIndex.
        /// </summary>
        /// <value>
        /// Index of the primary key attribute.
        /// </value>
        internal int PrimaryKeyAttributeIndex
        {
            get
            {
                return this.primaryKeyAttributeIndex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsPrimaryKeyInDefinition.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is primary key in definition; otherwise, <c>false</c>.
        /// </value>
        internal bool IsPrimaryKeyInDefinition
        {
            get
            {
                return this.isPrimaryKeyInDefinition;
            }
        }

        /// <summary>
        /// Gets ColumnCount.
        /// </summary>
        /// <value>
        /// Number of columns.
        /// </value>
        internal int ColumnCount
        {
            get
            {
                return columnCount;
            }
        }

        /// <summary>
        /// Sets <see cref="DataColumnDefinition" />.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        internal void SetDataColumnDefinition(Autodesk.Map.IM.Data.Attributes attributes)
        {
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (!this.isDataColumnDefinitionSet)
            {
                // Checked again under the lock, so the attributes are applied once even when
                // several threads call this.
                lock (DataColumnDefinitionSetLock)
                {
                    if (!isDataColumnDefinitionSet)
                    {
                        Data.Attribute primaryKey = attributes.PrimaryKey;
                        if (primaryKey == null)
                        {
                            throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgNoPrimaryKeyExistOnTableFeatureClass, this.tableName);
                        }

                        // Table names are compared without regard to case.
                        if (String.Compare(this.tableName, primaryKey.Table.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgDifferentTableNameThanOnDefinitionEnum,
                                primaryKey.Table.Name, this.tableName, this.DefinitionType.ToString());
                        }

                        String primaryKeyName = primaryKey.Name;
                        foreach (ColumnDescriptor columnDescriptor in this.ColumnDescriptors)
                        {
                            // Every enum column must exist in the table; the first missing one
                            // stops the setup with an exception.
                            Data.Attribute attribute = attributes[columnDescriptor.DataBaseName];
                            if (attribute == null)
                            {
                                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgAttributeDefinedInEnumOnColumnDoesntExistInTable,
                                    this.DefinitionType.ToString(), columnDescriptor.Key.ToString(), this.TableName);
                            }

                            if (primaryKeyName.Equals(columnDescriptor.DataBaseName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                this.primaryKeyIndex = columnDescriptor.Index;
                            }
                        }

                        this.isPrimaryKeyInDefinition = (this.primaryKeyIndex != -1);
                        if (!this.isPrimaryKeyInDefinition)
                        {
                            // If the primary key is not one of the enum columns, it is placed
                            // right after them. With 5 columns, its index is 5.
                            this.primaryKeyIndex = this.ColumnDescriptors.Count;
                        }

                        if (this.UseGeometry)
                        {
                            if (attributes.Geometry == null)
                            {
                                throw new RowWrapperException(ResourcesBaseLayers.ExceptionMsgTableFeatureClassDoesntContainsAGeometryAttribute,
                                    this.tableName, this.DefinitionType.ToString());
                            }

                            if (this.isPrimaryKeyInDefinition)
                            {
                                // Geometry comes after the enum columns, or after the appended
                                // primary key when there is one. With 5 columns, that is index 5
                                // or 6.
                                this.geometryIndex = this.ColumnDescriptors.Count;
                            }
                            else
                            {
                                this.geometryIndex = this.ColumnDescriptors.Count + 1;
                            }
                        }

                        this.primaryKeyAttributeIndex = attributes.IndexOf(primaryKey);
                        
                        // The count is the enum columns, plus one for an appended primary key,
                        // plus one for the geometry. For example, 5 + 1 + 1 = 7.
                        this.columnCount = columnDescriptors.Count;
                        
                        if (!this.IsPrimaryKeyInDefinition)
                        {
                            this.columnCount += 1;
                        }

                        if (this.UseGeometry)
                        {
                            this.columnCount += 1;
                        }

                        // Set last, so that a thrown exception leaves the descriptor unset and the
                        // setup can be tried again.
                        this.isDataColumnDefinitionSet = true;
                    }
                }
            }
        }
    }
}
