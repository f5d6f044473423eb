using System;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Schematics
{
    /// <summary>
    /// Typed list over TB_SCHEMA_SETTINGS that creates an empty SchemaSetting for each row it
    /// loads.
    /// </summary>
    public class SchemaSettingList : MetaDataList<SchemaSetting>
    {
        /// <summary>
        /// The name of the associated table.
        /// </summary>
        public const string TABLE_NAME = "TB_SCHEMA_SETTINGS";

        private readonly TBConnection connection;
        private readonly DBTable table;

        ///<summary>
        ///Initializes a new instance of the <see cref="SchemaSettingList"/> class.
        ///</summary>
        ///<param name="connection">The connection.</param>
        public SchemaSettingList(TBConnection connection)
            : base(delegate() { return new SchemaSetting(); })
        {
            if (connection == null)
            {
                // The string is passed as the parameter name, so the exception reports it as the
                // offending parameter rather than as a message.
                throw new ArgumentNullException("TBConnection is null.");
            }

            this.connection = connection;
            // The table object is bound to this connection once and reused for every load and save
            // of the list.
            table = new DBTable(connection, TABLE_NAME);
        }


        /// <summary>
        /// Gets the <see cref="TBConnection"/> of this entry list.
        /// </summary>
        public TBConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Provides access to the entry objects in this list by zero-based index.
        /// </summary>
        /// <param name="index">Zero-based index of the requested entry object.</param>
        /// <returns>The instance of the requested entry object.</returns>
        /// <exception cref="IndexOutOfRangeException">The <see paramref="index"/> is out of bounds.</exception>
        public new SchemaSetting this[int index]
        {
            // The int overload is positional and throws when out of range, while the long overload
            // below is a key lookup that returns null.
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Provides access to the entry objects in this list by its <see cref="Int64"/> id.
        /// </summary>
        /// <param name="ID">The ID of the associated entry object.</param>
        /// <returns>The instance of the requested entry object or <see langword="null"/> if its corresponding
        /// entry object is not found in this list.</returns>
        public SchemaSetting this[long ID]
        {
            get
            {
                SchemaSetting settings;

                // Looks up through the unique ID index declared on SchemaSetting; a miss returns
                // null instead of throwing, unlike the int indexer.
                if (TryGetWithIndex("ID", ID, out settings))
                {
                    return settings;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets this <c>DataCatalog</c>s corresponding <see cref="MetaData.Table"/>-object.
        /// </summary>
        /// <remarks>
        /// For internal use by framework administration classes, only.
        /// </remarks>
        protected override Table Table
        {
            get { return table; }
        }
    }
}
