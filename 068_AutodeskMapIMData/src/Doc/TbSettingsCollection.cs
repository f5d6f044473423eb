using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// One value of a setting that holds a list of values, with its position in the list.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, SettingId = {SettingId}, Value = {Value}, Priority = {Priority}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_SETTING_ID, typeof(long), HasIndex = true)]
    [Field(ATTR_VALUE, typeof(string))]
    [Field(ATTR_PRIORITY, typeof(long))]
    public class TbSettingsCollection : MetaDataEntry
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_SETTING_ID = "SETTING_ID";
        public const string ATTR_VALUE = "VALUE";
        public const string ATTR_PRIORITY = "PRIORITY";

        public TbSettingsCollection() {}

        /// <param name="settingId">The ID of the <see cref="TbSetting"/> the value belongs to.</param>
        /// <param name="value">The value.</param>
        /// <param name="priority">The position of the value in the list.</param>
        public TbSettingsCollection(long settingId, [CanBeNull] string value, long priority)
        {
            SettingId = settingId;
            Value = value;
            Priority = priority;
        }

        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }

        [AttributeValidationRule(TbSettingsCollectionList.TABLE_NAME, ATTR_SETTING_ID)]
        public long SettingId
        {
            get { return GetValueType(ATTR_SETTING_ID, -1L); }
            set { this[ATTR_SETTING_ID] = value; }
        }

        [CanBeNull]
        [AttributeValidationRule(TbSettingsCollectionList.TABLE_NAME, ATTR_VALUE)]
        public string Value
        {
            get { return GetObject<string>(ATTR_VALUE); }
            set { this[ATTR_VALUE] = value; }
        }

        [AttributeValidationRule(TbSettingsCollectionList.TABLE_NAME, ATTR_PRIORITY)]
        public long Priority
        {
            get { return GetValueType(ATTR_PRIORITY, 0L); }
            set { this[ATTR_PRIORITY] = value; }
        }
    }
}
