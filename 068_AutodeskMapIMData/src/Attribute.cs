using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
// ReSharper disable UnusedMemberInSuper.Global

namespace Autodesk.Map.IM.Data
{
    #region Attribute

    [System.Diagnostics.DebuggerDisplay("Value: {Value}, Name: {Name}, Type: {Type} p: {Precision} s: {Scale}, Nullable: {Nullable}, IsNull: {IsDBNull")]
    public class Attribute
    {
        #region Constructors by name

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with the default decorations for the data type.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="type">The type of the attribute.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, DataType type)
            : this(table, name, null, null, MeasuringUnitType.Unknown, MeasuringUnit.Unknown, type, DefaultLength, DefaultScale, DefaultNullable, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with a length decoration for the data type.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="length">The length of the attribute.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, DataType type, int length)
            : this(table, name, null, null, MeasuringUnitType.Unknown, MeasuringUnit.Unknown, type, length, 0, DefaultNullable, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with a length decoration and nullable flag for the data type.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="length">The length of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> [nullable].</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, DataType type, int length, bool nullable, [CanBeNull] object defaultValue)
            : this(table, name, null, null, MeasuringUnitType.Unknown, MeasuringUnit.Unknown, type, length, 0, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with a precision and scale decoration for the data type.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="precision">The precision of the attribute.</param>
        /// <param name="scale">The scale of the attribute.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, DataType type, int precision, int scale)
            : this(table, name, null, null, MeasuringUnitType.Unknown, MeasuringUnit.Unknown, type, precision, scale, DefaultNullable, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with a precision and scale decoration for the data type.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="precision">The precision of the attribute.</param>
        /// <param name="scale">The scale of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> [nullable].</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, DataType type, int precision, int scale, bool nullable,
            [CanBeNull] object defaultValue)
            : this(table, name, null, null, MeasuringUnitType.Unknown, MeasuringUnit.Unknown, type, precision, scale, nullable, defaultValue)
        {
        }

        #endregion Constructors by name

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with full set of information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="caption">The caption of this attribute.</param>
        /// <param name="description">The description of this attribute.</param>
        /// <param name="unitType">The type of the unit.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="precision">The precision of the attribute.</param>
        /// <param name="scale">The scale of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> [nullable].</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, string description,
            MeasuringUnitType unitType, DataType type, int precision, int scale, bool nullable, [CanBeNull] object defaultValue)
            : this(table, name, caption, description, unitType, MeasuringUnit.Unknown, type, precision, scale, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with full set of information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="caption">The caption of this attribute.</param>
        /// <param name="description">The description of this attribute.</param>
        /// <param name="unit">The unit, TBU_DB_UNIT is default.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="precision">The precision of the attribute.</param>
        /// <param name="scale">The scale of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> is nullable. if set to <c>false</c> is not nullable.</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description,
            MeasuringUnit unit, DataType type, int precision, int scale, bool nullable, [CanBeNull] object defaultValue)
            : this(table, name, caption, description, MeasuringUnitType.Unknown, unit, type, precision, scale, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with only the basic information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="nullable">if set to <c>true</c> is nullable. if set to <c>false</c> is not nullable.</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, DataType type, bool nullable, [CanBeNull] object defaultValue)
            : this(table, name, null, null, MeasuringUnitType.Unknown, MeasuringUnit.Unknown, type, DefaultLength, DefaultScale, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with only the basic information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="caption">The caption of this attribute.</param>
        /// <param name="description">The description of this attribute.</param>
        /// <param name="unitType">The type of the unit.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> is nullable. if set to <c>false</c> is not nullable.</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description,
            MeasuringUnitType unitType, DataType type, bool nullable, [CanBeNull] object defaultValue)
            : this(table, name, caption, description, unitType, MeasuringUnit.Unknown, type, DefaultLength, DefaultScale, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with only the basic information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="caption">The caption of this attribute.</param>
        /// <param name="description">The description of this attribute.</param>
        /// <param name="unit">The unit, TBU_DB_UNIT is default.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> is nullable. if set to <c>false</c> is not nullable.</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description,
            MeasuringUnit unit, DataType type, bool nullable, [CanBeNull] object defaultValue)
            : this(table, name, caption, description, MeasuringUnitType.Unknown, unit, type, DefaultLength, DefaultScale, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with a length decoration, and basic information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="caption">The caption of this attribute.</param>
        /// <param name="description">The description of this attribute.</param>
        /// <param name="unitType">The type of the unit.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="length">The length of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> is nullable. if set to <c>false</c> is not nullable.</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description,
            MeasuringUnitType unitType, DataType type, int length, bool nullable, object defaultValue)
            : this(table, name, caption, description, unitType, MeasuringUnit.Unknown, type, length, 0, nullable, defaultValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attribute"/> class with a length decoration, and basic information.
        /// </summary>
        /// <param name="table">The table that this attribute belongs to.</param>
        /// <param name="name">The name of this attribute.</param>
        /// <param name="caption">The caption of this attribute.</param>
        /// <param name="description">The description of this attribute.</param>
        /// <param name="unit">The unit, TBU_DB_UNIT is default.</param>
        /// <param name="type">The type of the attribute.</param>
        /// <param name="length">The length of the attribute.</param>
        /// <param name="nullable">if set to <c>true</c> is nullable. if set to <c>false</c> is not nullable.</param>
        /// <param name="defaultValue">The default value.</param>
        public Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description,
            MeasuringUnit unit, DataType type, int length, bool nullable, object defaultValue)
            : this(table, name, caption, description, MeasuringUnitType.Unknown, unit, type, length, 0, nullable, defaultValue)
        {
        }

        // HD-2248 - Added scale
        private Attribute([NotNull] Table table, [NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, 
            MeasuringUnitType unitType, MeasuringUnit unit, DataType type, int length, int scale, bool nullable, object defaultValue)
            : this(table, DAL.Extensions.GetSchemaInfo(table.Connection).CreateAttribute(
                name.ToUpperInvariant(), nullable, type, length, scale, length, defaultValue), caption, description, unitType, unit)
        {
        }
        
        /// <summary>
        /// Unit resolution order: an explicit unit other than TBU_DB_UNIT wins and ends the
        /// constructor. Otherwise a unit type is looked up only through an open TBConnection. Every
        /// other case falls back to TBU_DB_UNIT.
        /// </summary>
        public Attribute([NotNull] Table table, [NotNull] Autodesk.Map.IM.Data.DAL.Schema.IAttribute dalInfo, [CanBeNull] string caption, [CanBeNull] string description, 
            MeasuringUnitType unitType, MeasuringUnit unit)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            if (dalInfo == null)
                throw new ArgumentNullException("dalInfo");

            _attrsShared = false;
            _attrs = new PossibleSharedAttributes();
            _attrs._table = table;
            _attrs._dalAttr = dalInfo;
            // If no caption is given, the DAL name is used instead. Through the name-based
            // constructors, that name is already upper-cased.
            _attrs._caption = caption ?? _attrs._dalAttr.Name;
            _attrs._description = description;
            if (unit != MeasuringUnit.Unknown)
            {
                _attrs._unitID = (int)unit;
                return;
            }
            else if (unitType != MeasuringUnitType.Unknown)
            {
                TBConnection c = _attrs._table.Connection as TBConnection;
                // A closed or non-TBConnection connection cannot resolve the unit type, so the
                // database unit is used.
                if (c != null && c.IsOpen)
                    _attrs._unitID = (int)c.GetUnit(unitType);
                else
                    _attrs._unitID = (int)MeasuringUnit.Unknown;
            }
            else
                _attrs._unitID = (int)MeasuringUnit.Unknown;
        }

        /// <summary>
        /// Copy constructor. Performs a shallow copy of the provided attribute.
        /// </summary>
        /// <param name="attribute">The attribute to be copied.</param>
        public Attribute([NotNull] Attribute attribute)
            : this(attribute, attribute._value)
        {
        }

        #region Fields

        /// <summary>
        /// Used by the overloads that take no size. The private constructor passes the length both
        /// as precision and as size, and upper-cases the name. For example, ("x", Number, 10, 2)
        /// gives name "X", precision 10, scale 2, size 10.
        /// </summary>
        private const int DefaultLength = 10;
        private const int DefaultScale = 0;
        private const bool DefaultNullable = true;
        public const MeasuringUnit DEFAULT_UNIT_ID = MeasuringUnit.Unknown;

        /// <summary>
        /// Stays true for instances built by the internal copy constructor, which shares _attrs
        /// with its source. The public constructor sets it to false because it allocates its own
        /// details.
        /// </summary>
        private bool _attrsShared = true;
        private object _value = DBNull.Value;

        #endregion

        /// <summary>
        /// Shares the schema details of the source by reference and only takes a new value. Schema
        /// setters clone the details before they change them, so the source is left as it was.
        /// </summary>
        internal Attribute([NotNull] Attribute attribute, [CanBeNull] object value)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            _attrs = attribute._attrs;
            _value = value;
        }

        #region Properties

        #region Common Properties

        [ValidationFactory((ValidationTarget)1)]
        [AttributeValidationRule("TB_ATTRIBUTE", "NAME")]
        public string Name
        {
            get { return _attrs._dalAttr.Name; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // Renaming that only changes case is a no-op. Any new name is stored upper-cased,
                // so "desc" becomes "DESC".
                if (string.Equals(value, Name, StringComparison.OrdinalIgnoreCase))
                    return;

                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                SetNewDalAttributeKeepDefaultValue(value.ToUpperInvariant(), dal.Nullable, dal.TopobaseDataType, dal.Precision, dal.Scale, dal.Size);
                // Reset after the clone done by SetNewDalAttributeKeepDefaultValue, so only this
                // instance re-evaluates WriteProtected against the new name. Sharing copies keep
                // their cached result.
                _attrs._writeProtection = WriteProtection.Unresolved;
            }
        }

        // DM-17613 Caption & Description of Attributes are not useful for Parameter/Topology/Table/Version Classes.  
        // Those attributes could be just 'hardcoded' in the code, instead of stored in TB_ATTRIBUTE.

        [AttributeValidationRule("TB_ATTRIBUTE", "CAPTION")]
        public string Caption
        {
            get { return _attrs._caption; }
            set
            {
                // Throws for tables that are not feature classes even when the value is unchanged,
                // because this check runs before the equality test. The same holds for the setters
                // below.
                if (!(Table is FeatureClass))
                    throw new NotSupportedException("Table is not a FeatureClass");

                if (!string.Equals(value, Caption, StringComparison.Ordinal))
                {
                    CloneAttrsBeforeModification();
                    _attrs._caption = value;
                }
            }
        }

        [AttributeValidationRule("TB_ATTRIBUTE", "DESCRIPTION")]
        public string Description
        {
            get { return _attrs._description; }
            set
            {
                if (!(Table is FeatureClass))
                    throw new NotSupportedException("Table is not FeatureClass");
                if (!string.Equals(value, Description, StringComparison.Ordinal))
                {
                    CloneAttrsBeforeModification();
                    _attrs._description = value;
                }
            }
        }

        [AttributeValidationRule("TB_ATTRIBUTE", "UNIT_ID")]
        public long UnitID
        {
            get { return _attrs._unitID; }
            set
            {
                if (!(Table is FeatureClass))
                    throw new NotSupportedException("Table is not FeatureClass");

                if (value != UnitID)
                {
                    CloneAttrsBeforeModification();
                    _attrs._unitID = value;
                }
            }
        }

        /// <summary>
        /// Gets the unit definition of this attribute.
        /// Returns a unit definition for the unit id of this attribute. 
        /// </summary>         
        public UnitSupport.UnitDefinition Unit
        {
            get
            {
                // The stored long is narrowed to int before it becomes a unit, so only values in
                // the int range map as stored.
                MeasuringUnit unitId = (MeasuringUnit)(int)_attrs._unitID;
                return UnitSupport.UnitDefinitions.UnitDef(unitId);
            }
        }

        /// <summary> 
        /// This method will tell you if this is a system attribute
        /// </summary>
        [AttributeValidationRule("TB_ATTRIBUTE", "IS_SYSTEM")]
        public bool IsSystemAttribute
        {
            get { return _attrs._isSystemAttribute; }
            set
            {
                if (!(this.Table is FeatureClass))
                    throw new NotSupportedException("Table is not FeatureClass");

                if (value != IsSystemAttribute)
                {
                    CloneAttrsBeforeModification();
                    _attrs._isSystemAttribute = value;
                }
            }
        }

        // HD-4051: Add to distinguish between attributes found in TB_ATTRIBUTE and those just read from table directly.
        public bool IsFoundInTBAttribute
        {
            get { return _attrs._isFoundInTBAttribute; }
            set
            {
                if (!(this.Table is FeatureClass))
                    throw new NotSupportedException("Table is not FeatureClass");

                if (value != IsFoundInTBAttribute)
                {
                    CloneAttrsBeforeModification();
                    _attrs._isFoundInTBAttribute = value;
                }
            }
        }

        #endregion Common Properties

        #region Properties Delegated to DAL Attribute

        public DataType Type
        {
            get { return _attrs._dalAttr.TopobaseDataType; }
            set
            {
                if (value == Type)
                    return;

                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                SetNewDalAttributeKeepDefaultValue(dal.Name, dal.Nullable, value, dal.Precision, dal.Scale, dal.Size);
            }
        }

        public DbDataType DbDataType => _attrs._dalAttr.DbDataType;

        [Obsolete("ParameterType is obsolete, DbDataType instead.", false)]
        public ParameterType ParameterType => _attrs._dalAttr.ParameterType;

        public object Default
        {
            get { return _attrs._dalAttr.GetDefaultValue(); }
            set
            {
                // Setting an equal default is a no-op and does not clone the shared details.
                if (value == null ? Default == null : value.Equals(Default))
                    return;

                CloneAttrsBeforeModification();
                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                // The new default replaces the old one outright, so the default-preserving helper
                // is not used. The check above uses Equals, so a boxed 1 and a boxed 1L count as
                // different and cause a rebuild.
                _attrs._dalAttr = DAL.Extensions.GetSchemaInfo(Table.Connection).CreateAttribute(
                dal.Name, dal.Nullable, dal.TopobaseDataType, dal.Precision, dal.Scale, dal.Size, value);

            }
        }

        public bool Nullable
        {
            get { return _attrs._dalAttr.Nullable; }
            set
            {
                if (value == Nullable)
                    return;

                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                SetNewDalAttributeKeepDefaultValue(dal.Name, value, dal.TopobaseDataType, dal.Precision, dal.Scale, dal.Size);
            }
        }

        public int Length
        {
            // A missing size reads as 0, so setting Length to 0 on such a column is a no-op and
            // keeps the size missing. Precision and Scale behave the same way.
            get { return _attrs._dalAttr.Size.HasValue ? _attrs._dalAttr.Size.Value : 0; }
            set
            {
                if (value == Length)
                    return;

                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                SetNewDalAttributeKeepDefaultValue(dal.Name, dal.Nullable, dal.TopobaseDataType, dal.Precision, dal.Scale, value);
            }
        }

        // Added for HD-2248; not currently used in M4B.
        public AttributeLengthUnit? LengthUnit => _attrs._dalAttr.SizeUnit;

        public int Precision
        {
            get { return _attrs._dalAttr.Precision.HasValue ? _attrs._dalAttr.Precision.Value : 0; }
            set
            {
                if (value == Precision)
                    return;

                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                SetNewDalAttributeKeepDefaultValue(dal.Name, dal.Nullable, dal.TopobaseDataType, value, dal.Scale, dal.Size);
            }
        }

        public int Scale
        {
            get { return _attrs._dalAttr.Scale.HasValue ? _attrs._dalAttr.Scale.Value : 0; }
            set
            {
                if (value == Scale)
                    return;

                Autodesk.Map.IM.Data.DAL.Schema.IAttribute dal = this._attrs._dalAttr;
                SetNewDalAttributeKeepDefaultValue(dal.Name, dal.Nullable, dal.TopobaseDataType, dal.Precision, value, dal.Size);
            }
        }

        #endregion Properties Delegated to DAL Attribute

        #region Value related Properties

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Every assignment marks the attribute as modified, even if the value is the same.
                // SetValuePreserveModifiedFlag skips this.
                _modified = true;
            }
        }

        private bool _modified;

        public bool Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        public Table Table
        {
            get { return _attrs._table; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // Assigning an equal table does not clone the shared details.
                if (value.Equals(this.Table))
                    return;

                CloneAttrsBeforeModification();
                _attrs._table = value;
            }
        }

        public bool IsPrimaryKey
        {
            get
            {
                // With no primary key on the table this throws instead of returning false. Names
                // are compared case-insensitively.
                Attribute pkAttr = Table.Attributes.PrimaryKey;

                if (pkAttr == null)
                    throw new PrimaryKeyNotFoundException(this.Table.Name);

                return string.Equals(pkAttr.Name, Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        [NotNull]
        public string ValueString
        {
            get
            {
                if (IsDBNull)
                    return string.Empty;

                // Geometry has no useful ToString, so its SQL literal is returned instead.
                if (Type == DataType.Geometry)
                    return ValueSql;

                // HD-4286: expand blob data if available, may be stored in a delayed loaded stream as UTF-8 encoded string
                if ((Type == DataType.Blob || Type == DataType.Raw) && _value is byte[] data)
                {
                    // Byte data is decoded as UTF-8. Because byte order mark detection is on, a
                    // leading BOM switches the decoder to the encoding it names.
                    using (var ms = new System.IO.MemoryStream(data))
                    using (var sr = new System.IO.StreamReader(ms, new System.Text.UTF8Encoding(false), true))
                        return sr.ReadToEnd();                    
                }

                // For numbers and dates this uses the current culture, so the text can differ from
                // machine to machine.
                return _value.ToString();
            }
        }

        /// <summary>
        /// Returns 0 for a database null. Use ValueNullableLong to tell null apart from 0.
        /// </summary>
        public long ValueLong
        {
            get
            {
                Nullable<long> value = ValueNullableLong;
                return !value.HasValue ? 0 : value.Value;
            }
        }

        public Nullable<long> ValueNullableLong
        {
            get { return IsDBNull ? null : Convert.ToInt64(_value); }
        }

        public int ValueInt
        {
            get
            {
                Nullable<int> value = ValueNullableInt;
                return !value.HasValue ? 0 : value.Value;
            }
        }

        public Nullable<int> ValueNullableInt
        {
            // Convert.ToInt32 rounds a fractional value to the nearest even number, so 2.5 gives 2
            // and 3.5 gives 4. Values outside the int range throw OverflowException.
            get { return IsDBNull ? null : Convert.ToInt32(_value); }
        }

        public double ValueDouble
        {
            get
            {
                Nullable<double> value = ValueNullableDouble;
                return !value.HasValue ? 0 : value.Value;
            }
        }

        public Nullable<double> ValueNullableDouble
        {
            get { return IsDBNull ? null : Convert.ToDouble(_value); }
        }

        public DateTime ValueDateTime
        {
            get
            {
                Nullable<DateTime> value = ValueNullableDateTime;
                // A null value gives tick 0, equal to DateTime.MinValue, not DateTime.Now.
                return !value.HasValue ? new DateTime(0) : value.Value;
            }
        }

        public Nullable<DateTime> ValueNullableDateTime
        {
            get { return IsDBNull ? null : Convert.ToDateTime(_value); }
        }

        public bool ValueBool
        {
            get
            {
                Nullable<bool> value = ValueNullableBool;
                return !value.HasValue ? false : value.Value;
            }
        }

        public Nullable<bool> ValueNullableBool
        {
            get
            {
                // For Number columns, any non-zero value counts as true, so 2 gives true. Other
                // types go through Convert.ToBoolean, which for strings accepts only "True" or
                // "False", ignoring case.
                if (IsDBNull)
                    return null;
                else if (Type == DataType.Number)
                    return ValueLong != 0;
                else
                    return Convert.ToBoolean(_value);
            }
        }

        public Guid ValueGuid
        {
            get
            {
                Nullable<Guid> value = ValueNullableGuid;
                return !value.HasValue ? Guid.Empty : value.Value;
            }
        }

        public Nullable<Guid> ValueNullableGuid
        {
            get
            {
                if (IsDBNull)
                    return null;

                // Going through ToString accepts both Guid values and their string form. A parse
                // failure is reported with the column and table name.
                string valueStr = _value.ToString();
                try
                {
                    return new Guid(valueStr);
                }
                catch (FormatException)
                {
                    throw new InvalidGuidException(valueStr, Name, Table.Name);
                }
            }
        }

        [CanBeNull]
        public byte[] ValueByteArray
        {
            get
            {
                if (IsDBNull)
                    return null;

                // Returns the stored array itself, not a copy, so changing it changes Value.
                if (_value is byte[])
                    return (byte[])_value;

                if (Type == DataType.Blob || Type == DataType.Raw)
                {
                    // The writer is disposed before ToArray, so all bytes are flushed. The result
                    // is UTF-8 without a BOM. Types other than Blob and Raw give null.
                    using (var ms = new System.IO.MemoryStream())
                    {
                        using (var sw = new System.IO.StreamWriter(ms, new System.Text.UTF8Encoding(false)))
                            sw.Write(ValueString);
                        return ms.ToArray();
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Both null and DBNull count as a database null. Every typed accessor checks this first.
        /// </summary>
        public bool IsDBNull => ReferenceEquals(DBNull.Value, _value) || _value == null;

        [DelegationMethod]
        public object ValueParameterBinding => GetParameterBindingValue(Value);

        [DelegationMethod]
        public string ValueSql => GetSqlLiteral(Value);

        public string GetSqlLiteral(object value)
        {
            Autodesk.Map.IM.Data.Provider.Connection conn = this.Table.Connection;
            Autodesk.Map.IM.Data.DAL.ISqlBuilder queryBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(conn).CreateSqlBuilder(conn);
            // The Lazy reads _attrs._dalAttr only when it is evaluated, so it sees the DAL
            // attribute in place at that moment. A new SQL builder is created on every call.
            return queryBuilder.GetSqlLiteral(value, this._attrs._dalAttr.DbDataType, 
                new Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute>(() => _attrs._dalAttr));
        }

        public object GetParameterBindingValue(object value)
        {
            Autodesk.Map.IM.Data.Provider.Connection conn = this.Table.Connection;
            Autodesk.Map.IM.Data.DAL.ISqlBuilder queryBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(conn).CreateSqlBuilder(conn);
            return queryBuilder.GetParameterBindingValue(value, this._attrs._dalAttr.DbDataType,
                new Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute>(() => _attrs._dalAttr));
        }

        /// <summary>
        /// Set the value of the attribute without changing the modified flag
        /// </summary>
        /// <param name="value">new value</param>
        public void SetValuePreserveModifiedFlag(object value)
        {
            _value = value;
        }
        #endregion Value releated Properties

        internal bool WriteProtected
        {
            get
            {
                // HD-1688
                if (_attrs._writeProtection == 0)
                {
                    Autodesk.Map.IM.Data.Provider.Connection conn = this.Table.Connection;
                    Autodesk.Map.IM.Data.DAL.ISqlBuilder queryBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(conn).CreateSqlBuilder(conn);                    
                    // Compared ordinally and case-sensitively. Names that come in through the DAL
                    // constructor are not upper-cased here, so a lower-case "job_version" counts
                    // as writable.
                    if (string.Equals(Name, queryBuilder.RowIdPseudoColumn, StringComparison.Ordinal) ||
                        string.Equals(Name, "JOB_VERSION", StringComparison.Ordinal))
                    {
                        _attrs._writeProtection = Attribute.WriteProtection.WriteProtected;
                    }
                    else
                    {
                        _attrs._writeProtection = Attribute.WriteProtection.Writable;
                    }
                }
                return _attrs._writeProtection == Attribute.WriteProtection.WriteProtected;
            }
        }

        internal Autodesk.Map.IM.Data.DAL.Schema.IAttribute IAttribute
        {
            get { return _attrs._dalAttr; }
        }

        #endregion Properties

        public static DataType GetDataType([NotNull] Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            if (type == typeof(String))
                return DataType.Varchar2;

            // Every numeric CLR type listed maps to Number. Any type not listed, such as float,
            // bool or Guid, throws.
            if (type == typeof(Int16) || type == typeof(Int32) ||
                type == typeof(Int64) || type == typeof(Double) ||
                type == typeof(decimal))
                return DataType.Number;

            if (type == typeof(DateTime))
                return DataType.Date;

            throw new UnknownDataTypeException(type.ToString());
        }

        public static DataTypeDecoration GetDataTypeDecoration(DataType type)
        {
            switch (type)
            {
                case DataType.Char:
                case DataType.NChar:
                case DataType.NVarchar2:
                case DataType.Varchar2:
                case DataType.Raw:
                    return DataTypeDecoration.Length;
                case DataType.Number:
                    // Number takes both precision and scale. Length-decorated types take only a
                    // size. All other types, Date and Blob among them, take none.
                    return DataTypeDecoration.Scale | DataTypeDecoration.Precision;
            }

            return DataTypeDecoration.None;
        }

        public override string ToString()
        {
            // Can return null if Caption was set to null, because the constructor's fallback to
            // the name only applies there.
            return Caption;
        }

        public string ToSqlString()
        {
            return this._attrs._dalAttr.ToSqlString();
        }

        #region Copy on Write Special Code

        // Implementation of copy on write for those members 
        // that don't need value types and for which everything
        // can be passed into the constructor
        private class PossibleSharedAttributes : ICloneable
        {
            public Table _table;
            public Autodesk.Map.IM.Data.DAL.Schema.IAttribute _dalAttr;
            public string _caption;
            public string _description;
            public long _unitID;
            public bool _isSystemAttribute;
            /// <summary>
            /// Defaults to true, so details built by the public constructor count as found in
            /// TB_ATTRIBUTE until this is set.
            /// </summary>
            public bool _isFoundInTBAttribute = true;
            public WriteProtection _writeProtection;
            
            [NotNull]
            public object Clone()
            {
                // A shallow copy. The DAL attribute reference stays shared, so the code always
                // replaces _dalAttr and never changes the shared one in place.
                PossibleSharedAttributes attrs = new PossibleSharedAttributes();
                attrs._table = this._table;
                attrs._dalAttr = this._dalAttr;
                attrs._caption = this._caption;
                attrs._description = this._description;
                attrs._unitID = this._unitID;
                attrs._isSystemAttribute = this._isSystemAttribute;
                attrs._isFoundInTBAttribute = this._isFoundInTBAttribute;
                attrs._writeProtection = this._writeProtection;
                return attrs;
            }
        }

        private PossibleSharedAttributes _attrs;

        private bool _attrsModified = false;

        private enum WriteProtection
        {
            /// <summary>
            /// Must stay 0: new details start with this default, and WriteProtected checks for 0 to
            /// decide whether to resolve.
            /// </summary>
            Unresolved = 0,
            WriteProtected = 1,
            Writable = 2
        }

        /// <summary>
        /// Copy-on-write guard that every setter of shared schema details calls first. Instances
        /// made by the internal copy constructor start with _attrsShared true and point at the
        /// source's details, so without this step a change would show up in every copy. Both
        /// branches clone only while still shared; the first branch also sets _attrsModified, which
        /// Create and Update clear again.
        /// </summary>
        private void CloneAttrsBeforeModification()
        {
            if (!_attrsModified)
            {
                if (_attrsShared)
                {
                    _attrs = (PossibleSharedAttributes)_attrs.Clone();
                    _attrsShared = false;
                }
                _attrsModified = true;
            }
            else
            {
                if (_attrsShared)
                {
                    _attrs = (PossibleSharedAttributes)_attrs.Clone();
                    _attrsShared = false;
                }
            }
        }

        /// <summary>
        /// Because the Topobase DAL Attribute doesn't actually hold default value, we need a special
        /// method to create new one and keep the default value.
        /// </summary>
        private void SetNewDalAttributeKeepDefaultValue([NotNull] string name, bool nullable, DataType dataType, int? precision,
                                                        int? scale, int? size)
        {
            // The clone has to come first: the new DAL attribute is written into this instance's
            // own details, so other attributes still sharing the old details keep their old column
            // definition.
            CloneAttrsBeforeModification();

            // Need to preserve the Default setting, even if not specified.
            Autodesk.Map.IM.Data.DAL.Schema.IAttribute _current = this._attrs._dalAttr;
            // A non-null DAL default is kept as its raw string, so the rebuilt attribute keeps its
            // data type. An object default could make the DAL adapt the type to the value.
            string dalDefault = _current.Default;
            // It a string value
            if (dalDefault != null)
            {
                // Must use the string constructor to keep default from CONSTANT field,
                // AND make sure the DataType will NOT be changed unexpectedly by specifying a value, 
                // as Topobase will automatically change type of StringLiteral to fit the value.
                _attrs._dalAttr =
                    DAL.Extensions.GetSchemaInfo(Table.Connection).
                        CreateAttributeDatabaseDependent(name, nullable, dataType, precision, scale, size, dalDefault);
                return;
            }

            // Not a string value (maybe an Expression such as "sysdate" or something else?).
            // Must use the object value constructor to handle the actual Default field value.
            // HD-2045 - Retrieve value from the DAL attribute rather than from
            //           the topobase attribute.
            // Can't just get the value from expression either, because it may actually be CONSTANT value too.
            object topobaseDefault = _current.GetDefaultValue();
            _attrs._dalAttr =
                 DAL.Extensions.GetSchemaInfo(Table.Connection).
                    CreateAttribute(name, nullable, dataType, precision, scale, size, topobaseDefault);
        }
        #endregion Copy on Write

        #region Overrides

        public override bool Equals([CanBeNull] object obj)
        {
            if ((obj == null) || !(obj is Attribute))
                return false;

            Attribute attr = (Attribute)obj;

            if (Type != attr.Type)
                return false;

            if (Name != attr.Name)
                return false;

            // A null value and DBNull count as equal. Table, caption and unit are not compared.
            // Name is compared ordinally and case-sensitively, unlike the Name setter.
            if (_value == null || _value is DBNull)
                return (attr._value == null || attr._value is DBNull) ? true : attr._value.Equals(_value);
            else
                return _value.Equals(attr._value);
        }

        public override int GetHashCode()
        {
            return (_value == null) ? Name.GetHashCode() : Name.GetHashCode() ^ _value.GetHashCode();
        }

        public static bool operator ==([CanBeNull] Attribute a1, [CanBeNull] Attribute a2)
        {
            // The casts to object avoid calling these operators again while checking for null.
            return ((object)a1 == null) ? ((object)a2 == null) : a1.Equals(a2);
        }

        public static bool operator !=([CanBeNull] Attribute a1, [CanBeNull] Attribute a2)
        {
            return ((object)a1 == null) ? ((object)a2 != null) : !a1.Equals(a2);
        }

        #endregion Overrides

        internal bool Create([NotNull] Autodesk.Map.IM.Data.Provider.Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            Autodesk.Map.IM.Data.DAL.Schema.ITable dalInfo = Table.ITable;

            // HD-643 - Need to handle feature classes differently
            if (Table is FeatureClass)
            {
                // Feature classes are only created through the feature-class helper, which
                // requires a TBConnection. The other branch uses the table's own DAL info instead
                // of the passed connection.
                TBConnection tbc = connection as TBConnection;
                if (tbc ==null)
                    throw new InvalidOperationException("Connection is not a TBConnection");

                Autodesk.Map.IM.Data.DAL.Structure.IFeatureClass helper = DAL.Factory.GetInstance(tbc).CreateFeatureClass(tbc, Table as FeatureClass);
                helper.CreateAttribute(this, IAttribute);
            }
            else
            {
                // This is for non-feature classes because actually adds the attributes in DB.
                // At there, if a primary key is changed, it would change the primary key name of the table.
                dalInfo.AddAttribute(this._attrs._dalAttr);
            }


            // Need to do this to get the attribute back after the add

            // Clone the attribute so that we get rid of the potential copy on write issues
            CloneAttrsBeforeModification();  // Force a clone if attribute is shared

            // Replaces the local DAL attribute with the one the table now holds, so later Update
            // or Drop calls work on the column as the database created it. Names are matched
            // ordinally and case-sensitively.
            foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute toCheck in dalInfo.Attributes)
            {
                if (string.Equals(toCheck.Name, this._attrs._dalAttr.Name, StringComparison.Ordinal))
                {
                    this._attrs._dalAttr = toCheck;
                    break;
                }
            }

            // Clears the pending-change flag only after the column exists and has been re-read.
            _attrsModified = false;

            return true;
        }

        /// <summary>
        /// This method updates the properties of an attribute on the database according to the new synchronization data and then re-reads the attribute
        /// to get the attribute's current schema after the change.
        /// </summary>
        /// <returns>true if the attribute is successfully updated in the database.</returns>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.DateConversionException"></exception>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.InvalidIdentifierException"></exception>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.NotNullException"></exception>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.TableOrViewNotFoundException"></exception>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.ValueTooLargeException"></exception>
        /// <example>After changing the length of an attribute, the length value will be updated, see example in "<see cref="Autodesk.Map.IM.Data.Attribute.Length"/>" to learn how to alter attribute length,
        /// <code>
        /// Attribute descriptionAttr = myTable.Attributes.GetByName("DESCRIPTION");
        /// if(descriptionAttribute.Length == 20)
        /// {
        ///     descriptionAttribute.Length = 40;
        ///     bool done = descriptionAttribute.Update();
        /// }
        /// descriptionAttribute.Length will be 40
        /// </code>
        /// </example>
        public bool Update()
        {
            Autodesk.Map.IM.Data.DAL.Schema.ITable dalInfo = Table.ITable;

            // HD-643 - Need to handle feature classes differently
            try
            {
                if (Table is FeatureClass)
                {
                    Autodesk.Map.IM.Data.Provider.Connection conn = this.Table.Connection;

                    // A connection that is not a TBConnection throws InvalidCastException here,
                    // unlike Create and Drop, which test the type first.
                    Autodesk.Map.IM.Data.DAL.Structure.IFeatureClass helper = DAL.Factory.GetInstance(conn).CreateFeatureClass((TBConnection)conn, (Table as FeatureClass));
                    helper.UpdateAttribute(this, IAttribute);
                }
                else
                {
                    // Need to use the Topobase DAL to update the attribute
                    // HD-643 - Do NOT save buffered data for sub types as this is taken
                    // care of in the Attribute.Update.
                    foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute toCheck in dalInfo.Attributes)
                    {
                        if (string.Equals(toCheck.Name, this._attrs._dalAttr.Name, StringComparison.Ordinal))
                        {
                            // Only the first column whose name matches exactly is altered.
                            toCheck.Alter(this._attrs._dalAttr, true, true, true);
                            break;
                        }
                    }
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException dbex)
            {
                // Only these two errors are re-checked against the current value. If that value is
                // invalid, the same exception type is thrown again with a readable validation
                // message and keeps the original as inner exception and its command text. In every
                // other case the original is rethrown with its stack intact.
                if (dbex is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException ||
                    dbex is Autodesk.Map.IM.Exception.DbException.NotNullException)
                {
                    Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult avr = IsValid();

                    if (avr != Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult.Succeed)
                    {
                        string validationError = Extensions.GetValidationErrorMessage(this, avr, true, true);

                        if (dbex is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException)
                        {
                            Autodesk.Map.IM.Exception.DbException.ValueTooLargeException vtlex = (Autodesk.Map.IM.Exception.DbException.ValueTooLargeException)dbex;
                            throw new Autodesk.Map.IM.Exception.DbException.ValueTooLargeException(validationError, vtlex, vtlex.CommandText);
                        }

                        if (dbex is Autodesk.Map.IM.Exception.DbException.NotNullException)
                        {
                            Autodesk.Map.IM.Exception.DbException.NotNullException vtlex = (Autodesk.Map.IM.Exception.DbException.NotNullException)dbex;
                            throw new Autodesk.Map.IM.Exception.DbException.NotNullException(validationError, vtlex, vtlex.CommandText);
                        }
                    }
                }

                throw;
            }

            // Clone the attribute so that we get rid of the potential copy on write issues
            CloneAttrsBeforeModification();  // Force a clone if attribute is shared

            // Picks up the column as the database now reports it after the alter. There is no
            // break here, so if several names match, the last one wins.
            foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute toCheck in dalInfo.Attributes)
            {
                if (string.Equals(toCheck.Name, this._attrs._dalAttr.Name, StringComparison.Ordinal))
                {
                    this._attrs._dalAttr = toCheck;
                }
            }

            _attrsModified = false;

            return true;
        }

        internal bool Drop([NotNull] Autodesk.Map.IM.Data.Provider.Connection connection)
        {
            TBConnection tbc = connection as TBConnection;

            // HD-643 - Need to handle feature classes differently
            if (Table is FeatureClass)
            {
                if (tbc == null)
                    throw new ArgumentException("Since the table of this attribute is a feature class the connection needs to be of type TBConnection", "connection");

                Autodesk.Map.IM.Data.DAL.Structure.IFeatureClass helper = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(tbc).CreateFeatureClass(tbc, this.Table as FeatureClass);
                helper.DropAttribute(this, this.IAttribute);
            }
            else
            {
                // Need to use the Topobase DAL to delete the attribute
                Autodesk.Map.IM.Data.DAL.Schema.ITable dalInfo = Table.ITable;

                // When no column name matches, nothing is dropped and the method still returns
                // true.
                foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute toCheck in dalInfo.Attributes)
                {
                    if (string.Equals(toCheck.Name, this._attrs._dalAttr.Name, StringComparison.Ordinal))
                    {
                        toCheck.Drop(false);
                        break;
                    }
                }
            }

            // If attr is dropped in DB successfully, reset relation collection and do event cascade.
            if (tbc != default(TBConnection))
            {
                // HD-3477
                tbc.Relations.Reset();
                // Runs for both branches whenever the connection is a TBConnection. With any other
                // connection, no relation reset and no removal event take place.
                tbc.OnAttributeRemoved(new Autodesk.Map.IM.Events.AttributeEventArgs(Table.Name, Name));
            }

            return true;
        }

        [DelegationMethod]
        public Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult IsValid()
        {
            return IsValid(this._value);
        }

        public Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult IsValid(object value)
        {
            // HD-1692 - added check for possible null table because there is a scenario where an attribute gets created without the table being set
            // E.g. attributes list in Feature wraps the real attributes and has a null table set since the feature belongs to many tables
            if (Table == null)
            {
                // Attributes that wrap columns from several tables have no table and cannot be
                // validated.
                throw new InvalidOperationException("The table is not set for this attribute, only attribute in a database can be validated.");
            }

            return DAL.Extensions.GetAttributeValidator(Table.Connection).IsValueValid(IAttribute, value);
        }

        [DelegationMethod]
        public static implicit operator Autodesk.Map.IM.Data.DAL.Queries.Support.AbstractExpression([CanBeNull] Attribute attribute)
        {
            // A null attribute becomes a null expression. The OrderByExpression conversion below
            // has no such check.
            return attribute == null ? null : new Autodesk.Map.IM.Data.DAL.Queries.QField(attribute);
        }

        [DelegationMethod]
        public static implicit operator DAL.Queries.OrderByExpression([NotNull] Attribute attribute)
        {
            return new Autodesk.Map.IM.Data.DAL.Queries.OrderByExpression(
                new Autodesk.Map.IM.Data.DAL.Queries.QField(attribute));
        }
    }

    #endregion Attribute
}
