using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// This class provides access to the database table <see cref="TbSettingsCollection"/>.
    /// </summary>
    public class TbSettingsCollectionList : MetaDataList<TbSettingsCollection>
    {
        /// <summary>
        /// Specifies the logical name of the database table containing the settings collection values.
        /// </summary>
        public const string TABLE_NAME = "TB_SETTINGS_COLLECTION";
        
        // RadEdit Sequences
        /// <summary>
        /// Specifies the logical name of the database sequence containing the settings collection ids.
        /// </summary>
        public static readonly string SETTINGS_COLLECTION_SEQUENCE_NAME = "TB_SETTINGS_COLLECTION_S1";

        private readonly DBTable table;

        /// <summary>
        /// Initializes a new <see cref="TbSettingsCollectionList"/> instance.
        /// </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="connection"/> is <see langword="null" />.</exception>
        public TbSettingsCollectionList([NotNull] Connection connection)
            : base(() => new TbSettingsCollection())
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            table = new DBTable(connection, TABLE_NAME);
        }

        /// <summary>
        /// Gets the exact table associated to this <see cref="MetaDataList{TbSettingsCollection}"/>.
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
        protected override object GetPrimaryKeyValue(TbSettingsCollection entry)
        {
            // New collection rows take their key from their own sequence, separate from the one
            // used for settings.
            return table.Connection.GetNextID(SETTINGS_COLLECTION_SEQUENCE_NAME);
        }

        /// <summary>
        ///   Gets all the values from the collection table that are stored for the specified <see cref="TbSetting"/>.
        /// </summary>
        /// <param name="tbSetting"> The setting the collection values are stored for. </param>
        /// <returns> Returns an ICollection of TbSettingsCollection values. </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="tbSetting"/> is <see langword="null" />.</exception>
        [NotNull]
        public ICollection<TbSettingsCollection> GetSetting([NotNull] TbSetting tbSetting)
        {
            if (tbSetting == null) throw new ArgumentNullException(nameof(tbSetting));
            
            // Collection rows are linked to their setting through SETTING_ID, so a setting that
            // has not been saved yet, with ID -1, finds none.
            if (TryGetWithIndex("SETTING_ID", tbSetting.ID, out ICollection<TbSettingsCollection> tbSettingsCollection))
            {
                return tbSettingsCollection;
            }
            return new List<TbSettingsCollection>();
        }
        
        /// <summary>
        /// Returns the <see cref="TbSettingsCollection"/> instance for the given settings id.
        /// </summary>
        /// <param name="id">Id of the settings collection</param>
        /// <param name="item">the setting with the given id</param>
        /// <returns><see langword="true"/> if the corresponding setting exists, <see langword="false"/> otherwise.</returns>
        public bool TryGet(long id, out TbSettingsCollection item)
        {
            return TryGetWithIndex("ID", id, out item);
        }
        
        /// <summary>
        /// Deletes all settings collection values, that belong to the given setting.
        /// </summary>
        /// <param name="parentTbSettingRow">setting to delete all corresponding collection values for</param>
        /// <returns>number of deleted values</returns>
        /// <exception cref="ArgumentNullException"> <paramref name="parentTbSettingRow"/> is <see langword="null" />.</exception>
        public int DeleteSettingValues([NotNull] TbSetting parentTbSettingRow)
        {
            if (parentTbSettingRow == null) throw new ArgumentNullException(nameof(parentTbSettingRow));

            int ret = 0;
            // This assumes the indexed collection is separate from the live list, since rows are
            // removed from the list during the loop.
            var rows = GetSetting(parentTbSettingRow);
            foreach (var row in rows)
            {
                // Only removals that succeed are counted, so the result can be lower than the
                // number of rows found.
                if (Remove(row))
                {
                    ret++;
                }
            }
            return ret;
        }
    }
}
