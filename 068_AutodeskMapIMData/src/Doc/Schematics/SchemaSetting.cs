using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Schematics
{
    #region Attribute Documentation

    /// <summary>
    /// Represent a schematic setting
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_SCHEMA_PLAN_ID, typeof(long))]
    [Field(ATTR_SCHEMA_TYPE, typeof(int))]
    [Field(ATTR_KEY, typeof(string))]
    [Field(ATTR_CAPTION, typeof(string))]
    [Field(ATTR_VALUE, typeof(string))]
    [Field(ATTR_SETTING_TYPE, typeof(string))]
    [Field(ATTR_UNIT_TYPE_ID, typeof(int))]
    [Field(ATTR_DESCRIPTION, typeof(string))]

    #endregion

    public class SchemaSetting : MetaDataEntry
    {
        #region constants
        /// <summary>
        /// Column names of TB_SCHEMA_SETTINGS; the Field attributes and the validation rules refer
        /// to these strings, so renaming one must match the table.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_SCHEMA_PLAN_ID = "SCHEMA_PLAN_ID";
        public const string ATTR_SCHEMA_TYPE = "SCHEMA_TYPE";
        public const string ATTR_KEY = "KEY";
        public const string ATTR_CAPTION = "CAPTION";
        public const string ATTR_VALUE = "VALUE";
        public const string ATTR_SETTING_TYPE = "SETTING_TYPE";
        public const string ATTR_UNIT_TYPE_ID = "UNIT_TYPE_ID";
        public const string ATTR_DESCRIPTION = "DESCRIPTION";
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaSetting"/> class.
        /// </summary>
        public SchemaSetting()
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="SchemaSetting"/> class.
        ///</summary>
        ///<param name="schemaPlanID">The schema plan id of the setting.</param>
        ///<param name="key">The key of the setting.</param>
        ///<param name="caption">The caption of the setting.</param>
        ///<param name="value">The value of the setting.</param>
        ///<param name="settingType">The setting type of the setting.</param>
        ///<param name="unitTypeID">The unit type id of the setting.</param>
        ///<param name="description">The description (usage).</param>
        public SchemaSetting(long schemaPlanID, string key, string caption, string value, string settingType, int? unitTypeID, string description)
            : this(schemaPlanID, null, key, caption, value, settingType, unitTypeID, description)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="SchemaSetting"/> class.
        ///</summary>
        ///<param name="schemaType">The schema type of the setting.</param>
        ///<param name="key">The key of the setting.</param>
        ///<param name="caption">The caption of the setting.</param>
        ///<param name="value">The value of the setting.</param>
        ///<param name="settingType">The setting type of the setting.</param>
        ///<param name="unitTypeID">The unit type id of the setting.</param>
        ///<param name="description">The description (usage).</param>
        public SchemaSetting(int schemaType, string key, string caption, string value, string settingType, int? unitTypeID, string description)
            : this(null, schemaType, key, caption, value, settingType, unitTypeID, description)
        {
        }

        /// <summary>
        /// Exactly one of the two public overloads fills the plan ID or the schema type and passes
        /// null for the other, so a setting belongs either to one plan or to a whole schema type.
        /// </summary>
        public SchemaSetting(long? schemaPlanID, int? schemaType, string key, string caption, string value, string settingType, int? unitTypeID, string description)
        {
            SchemaPlanID = schemaPlanID;
            SchemaType = schemaType;
            Key = key;
            Caption = caption;
            Value = value;
            SettingType = settingType;

            // A null unit type is stored as 0, the same default the UnitTypeID getter returns for
            // a missing value, so a caller cannot tell a null unit from an explicit 0.
            if (unitTypeID.HasValue)
            {
                UnitTypeID = unitTypeID.Value;
            }
            else
            {
                UnitTypeID = 0;
            }

            Description = description;
        }
        #endregion

        #region property

        ///<summary>
        ///Gets the ID.
        ///</summary>
        public long ID
        {
            // Returns -1 until the row has been stored and given an ID, so -1 marks an entry that
            // is not yet persisted.
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        ///<summary>
        ///Gets or sets the plan ID.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_SCHEMA_PLAN_ID)]
        public long? SchemaPlanID
        {
            // Null here means the setting is bound to a schema type rather than a plan.
            get { return GetNullable<long>(ATTR_SCHEMA_PLAN_ID); }
            set { this[ATTR_SCHEMA_PLAN_ID] = value; }
        }

        ///<summary>
        ///Gets or sets the type.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_SCHEMA_TYPE)]
        public int? SchemaType
        {
            get { return GetNullable<int>(ATTR_SCHEMA_TYPE); }
            set { this[ATTR_SCHEMA_TYPE] = value; }
        }

        ///<summary>
        ///Gets or sets the key.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_KEY)]
        public string Key
        {
            get { return GetObject<string>(ATTR_KEY); }
            set { this[ATTR_KEY] = value; }
        }

        ///<summary>
        ///Gets or sets the caption.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_CAPTION)]
        public string Caption
        {
            get { return GetObject<string>(ATTR_CAPTION); }
            set { this[ATTR_CAPTION] = value; }
        }

        ///<summary>
        ///Gets or sets the value.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_VALUE)]
        public string Value
        {
            get { return GetObject<string>(ATTR_VALUE); }
            set { this[ATTR_VALUE] = value; }
        }

        ///<summary>
        ///Gets or sets the setting type.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_SETTING_TYPE)]
        public string SettingType
        {
            get { return GetObject<string>(ATTR_SETTING_TYPE); }
            set { this[ATTR_SETTING_TYPE] = value; }
        }

        ///<summary>
        ///Gets or sets the unit type id.
        ///</summary>
        ///<value>The value.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", ATTR_UNIT_TYPE_ID)]
        public int UnitTypeID
        {
            // A missing column value reads as 0, the same value the constructor writes for a null
            // unit type.
            get { return GetValueType<int>(ATTR_UNIT_TYPE_ID, 0); }
            set { this[ATTR_UNIT_TYPE_ID] = value; }
        }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        /// <value>The description.</value>
        [AttributeValidationRule("TB_SCHEMA_SETTINGS", "DESCRIPTION")]
        public string Description
        {
            get { return GetObject<string>(ATTR_DESCRIPTION); }
            set { this[ATTR_DESCRIPTION] = value; }
        }

        #endregion

        public override string ToString()
        {
            return "TBD";
        }
    }
}
