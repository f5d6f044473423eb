/*
 * Lists toolbar filter entries stored in TB_GN_TOOLBAR_FILTER. Entries can be fetched by position
 * or by ID. The table object is created only when Table is first read.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    public class ToolBarItemFilterList : MetaData.MetaDataList<ToolBarItemFilter>
    {

        public const string TABLE_NAME = "TB_GN_TOOLBAR_FILTER";

        private readonly Connection connection;

        /// <summary>
        /// Stays null until the first Table read creates it. After that it is reused for every
        /// later read.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// ToolBarItemFilterList 
        /// </summary>
        /// <param name="connection">The connection on which the table is queried.</param>
        public ToolBarItemFilterList(Connection connection)
            : base(() => new ToolBarItemFilter())
        {
            // Rejects a null connection at construction time instead of at the first table access.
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
                // Creates the DBTable on the first call and returns the cached one on every call
                // after it.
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
        /// Gets a ToolBarItemFilter by index.
        /// </summary>
        /// <value>The ToolBarItemFilter.</value>
        public ToolBarItemFilter this[int index]
        {
            [DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        public ToolBarItemFilter this[string ID]
        {
            get
            {
                ToolBarItemFilter result;
                // Looks the ID up through the unique index that ToolBarItemFilter declares on its
                // ID field. A missing ID yields null rather than an exception.
                if (TryGetWithIndex(ToolBarItemFilter.ATTR_ID, ID, out result))
                    return result;

                return null;
            }
        }
#endregion
    }
}
