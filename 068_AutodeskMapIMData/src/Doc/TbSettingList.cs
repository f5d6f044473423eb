using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// This class provides access to the database table <see cref="TbSetting"/>.
    /// </summary>
    public class TbSettingList : MetaDataList<TbSetting>
    {
        /// <summary>
        /// Specifies the logical name of the database table containing the settings.
        /// </summary>
        public const string TABLE_NAME = "TB_SETTINGS";
        
        // RadEdit Sequences
        /// <summary>
        /// Specifies the logical name of the database sequence containing the settings ids.
        /// </summary>
        public static readonly string SETTINGS_SEQUENCE_NAME = "TB_SETTINGS_S1";

        private readonly DBTable table;

        /// <summary>
        /// Initializes a new <see cref="TbSettingList"/> instance.
        /// </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="connection"/> is <see langword="null"/>.</exception>
        public TbSettingList([NotNull] Connection connection)
            : base(() => new TbSetting())
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            table = new DBTable(connection, TABLE_NAME);
        }

        /// <summary>
        /// Gets the exact table associated to this <see cref="MetaDataList{TbSetting}"/>.
        /// </summary>
        /// <value>
        /// The associated <see cref="Table"/>.
        /// </value>
        [NotNull]
        protected override Table Table
        {
            get
            {
                return table;
            }
        }
        
        /// <inheritdoc />
        protected override object GetPrimaryKeyValue(TbSetting entry)
        {
            // Each new row takes its key from the TB_SETTINGS_S1 sequence, so IDs never come from
            // the entry itself.
            return table.Connection.GetNextID(SETTINGS_SEQUENCE_NAME);
        }
        

        /// <summary>
        ///   Gets the specified setting.
        /// </summary>
        /// <param name="userId"> The user id value under which the value is stored. </param>
        /// <param name="theme"> The thema the setting is stored for. </param>
        /// <param name="key"> The key name of the value that should be returned. </param>
        /// <param name="machineId">The machine id the setting value belongs to. If null value will be applied globally</param>
        /// <returns>
        ///   Returns the requested value.
        /// </returns>
        [CanBeNull]
        public TbSetting GetSetting([NotNull] string theme, [NotNull] string key, [NotNull] string userId, [CanBeNull] string machineId)
        {
            if (theme == null) throw new ArgumentNullException(nameof(theme));
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (userId == null) throw new ArgumentNullException(nameof(userId));
            
            // Firstly, any existing theme in TB_SETTINGS must match.
            if (TryGetWithIndex(TbSetting.ATTR_ITEMTHEMA, theme, out ICollection<TbSetting> settings))
            {
                // Secondly, any existing key name in TB_SETTINGS must match.
                // Thirdly, any existing userID in TB_SETTINGS must match.
                // Fourthly, the existing machine id has to match
                foreach (TbSetting item in settings)
                {
                    // String.Equals counts two nulls as equal, so a null machineId matches only
                    // rows whose machine ID is null. Machine-specific rows are never returned as a
                    // fallback for it.
                    if ((String.Equals(item.Key, key, StringComparison.InvariantCultureIgnoreCase)) && (String.Equals(item.UserId, userId, StringComparison.InvariantCultureIgnoreCase)) && (String.Equals(item.MachineId, machineId, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Only the first match is returned, so the order of any duplicate rows
                        // decides which one wins.
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///   Gets all the settings located at the specified section. item.
        /// </summary>
        /// <param name="theme"> The section (sub setting group) the values are stored in.</param>
        /// <returns>
        ///   Returns an ICollection of TbSetting values.
        /// </returns>
        [NotNull]
        public ICollection<TbSetting> GetThemeSettings([NotNull] string theme)
        {
            if (theme == null) throw new ArgumentNullException(nameof(theme));
            
            if (TryGetWithIndex(TbSetting.ATTR_ITEMTHEMA, theme, out ICollection<TbSetting> tbSettings))
            {
                return tbSettings;
            }
            // An unknown theme yields a new empty list rather than null, so adding to it does not
            // affect the stored settings.
            return new List<TbSetting>();
        }

        /// <summary>
        /// Returns the <see cref="TbSetting"/> instance for the given settings id.
        /// </summary>
        /// <param name="id">Id of the setting</param>
        /// <param name="item">the setting with the given id</param>
        /// <returns><see langword="true"/> if the corresponding setting exists, <see langword="false"/> otherwise.</returns>
        public bool TryGet(long id, out TbSetting item)
        {
            return TryGetWithIndex("ID", id, out item);
        }
    }
}
