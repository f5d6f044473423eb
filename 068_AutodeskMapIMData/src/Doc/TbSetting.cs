using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// Represents the settings items stored in the TB settings table TB_SETTINGS.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Theme = {Theme}, Key = {Key}, Value = {Value}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_ITEMKEY, typeof(string))]
    [Field(ATTR_ITEMTHEMA, typeof(string), HasIndex = true,
           IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_ITEMVALUE, typeof(string))]
    [Field(ATTR_MACHINE_ID, typeof(string))]
    [Field(ATTR_USER_ID, typeof(string))]
    public class TbSetting : MetaDataEntry
    {
        /// <summary>
        /// Specifies the name of the table column that identifies the setting value
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// Specifies the name of the table column that identifies the setting key name
        /// </summary>
        public const string ATTR_ITEMKEY = "ITEMKEY";
        /// <summary>
        /// Specifies the name of the table column that identifies the setting
        /// </summary>
        public const string ATTR_ITEMTHEMA = "ITEMTHEMA";
        /// <summary>
        /// Specifies the name of the table column that identifies the setting value
        /// </summary>
        public const string ATTR_ITEMVALUE = "ITEMVALUE";
        /// <summary>
        /// Specifies the name of the table column that identifies the setting machine id
        /// </summary>
        public const string ATTR_MACHINE_ID = "MACHINE_ID";
        /// <summary>
        /// Specifies the name of the table column that identifies the setting user id
        /// </summary>
        public const string ATTR_USER_ID = "USER_ID";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TbSetting() {}

        /// <summary>
        /// Constructor for custom setting instances.
        /// </summary>
        public TbSetting([NotNull] string theme, [NotNull] string key, [NotNull] string userId, [CanBeNull] string machineId, [CanBeNull] string value)
        {
            // Theme, key and user form the lookup identity in TbSettingList.GetSetting, so they
            // must not be null. A null machine ID marks a setting that holds for all machines.
            if (theme == null) throw new ArgumentNullException(nameof(theme));
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (userId == null) throw new ArgumentNullException(nameof(userId));
            Theme = theme;
            Key = key;
            UserId = userId;
            MachineId = machineId;
            Value = value;
        }

        /// <summary>
        /// Gets the data row's ID
        /// </summary>
        public long ID
        {
            get
            {
                // A row that has not been saved yet has no ID, so -1 is returned. The list assigns
                // the real ID from a sequence when the row is stored.
                return GetValueType(ATTR_ID, -1L);
            }
        }

        /// <summary>
        /// The setting group name for usage in the code (THEMA)
        /// </summary>
        [NotNull]
        [AttributeValidationRule("TB_SETTINGS", "ITEMTHEMA")]
        public string Theme
        {
            get { return GetObject<string>(ATTR_ITEMTHEMA); }
            set { this[ATTR_ITEMTHEMA] = value; }
        }

        /// <summary>
        ///   Sets the setting key name (FKEY)
        /// </summary>
        /// <value>The value for the key name to set.</value>
        [NotNull]
        [AttributeValidationRule("TB_SETTINGS", "ITEMKEY")]
        public string Key
        {
            get { return GetObject<string>(ATTR_ITEMKEY); }
            set { this[ATTR_ITEMKEY] = value; }
        }

        /// <summary>
        ///   Sets the value of the setting (FVALUE)
        /// </summary>
        /// <value>The value of the setting to set.</value>
        [CanBeNull]
        [AttributeValidationRule("TB_SETTINGS", "ITEMVALUE")]
        public string Value
        {
            get { return GetObject<string>(ATTR_ITEMVALUE); }
            set { this[ATTR_ITEMVALUE] = value; }
        }

        /// <summary>
        ///   Sets the machine id of the entry (FMACHINE_ID)
        /// </summary>
        [CanBeNull]
        [AttributeValidationRule("TB_SETTINGS", "MACHINE_ID")]
        public string MachineId
        {
            get { return GetObject<string>(ATTR_MACHINE_ID); }
            set { this[ATTR_MACHINE_ID] = value; }
        }

        /// <summary>
        ///   Sets the user ID of the entry (FUSER_ID)
        /// </summary>
        [NotNull]
        [AttributeValidationRule("TB_SETTINGS", "USER_ID")]
        public string UserId
        {
            get { return GetObject<string>(ATTR_USER_ID); }
            set { this[ATTR_USER_ID] = value; }
        }
    }
}
