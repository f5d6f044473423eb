/*
 * Lists toolbar item entries stored in TB_GN_TOOLBAR_ITEM. Entries can be fetched by position or
 * by string ID. Only the first read of Table creates the table object.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    public class ToolBarItemList : MetaData.MetaDataList<ToolBarItem>
    {
        public const string TABLE_NAME = "TB_GN_TOOLBAR_ITEM";

        private readonly Connection connection;

        /// <summary>
        /// Null until Table is first read. From then on every read returns this same instance.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// ToolBarItemList 
        /// </summary>
        /// <param name="connection">The connection on which the table is queried.</param>
        public ToolBarItemList(Connection connection)
            : base(() => new ToolBarItem())
        {
            // A null connection is refused here, so the lazy Table getter can assume one exists.
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            this.connection = connection;
        }

        /// <summary>
        /// Gets the underlying connection.
        /// </summary>
        /// <value>The connection.</value>
        /// <remarks>
        /// Gets the underlying connection.
        /// </remarks>
        public Connection Connection => connection;

        protected override Table Table
        {
            get
            {
                // The first read builds the DBTable on the stored connection, and later reads skip
                // creation.
                if (table == null)
                {
                    table = new DBTable(Connection, TABLE_NAME);
                    return table;
                }

                return table;
            }
        }

#region Indexers

        /// <summary>
        /// Gets a ToolBarItem by index.
        /// </summary>
        /// <value>The ToolBarItem.</value>
        public ToolBarItem this[int index]
        {
            [DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        public ToolBarItem this[string ID]
        {
            get
            {
                ToolBarItem result;
                // Uses the unique index that ToolBarItem declares on ID. An ID with no entry
                // returns null instead of throwing.
                if (TryGetWithIndex(ToolBarItem.ATTR_ID, ID, out result))
                    return result;

                return null;
            }
        }
#endregion
    }
}
