using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// Metadata list over the toolbar table, keyed by a numeric ID.
    /// </summary>
    public class ToolBarList : MetaData.MetaDataList<ToolBar>
    {
        public const string TABLE_NAME = "TB_GN_TOOLBAR";

        private readonly Connection connection;

        private DBTable table;

        /// <summary>
        /// ToolBarList 
        /// </summary>
        /// <param name="connection">The connection on which the table is queried.</param>
        public ToolBarList(Connection connection)
            : base(() => new ToolBar())
        {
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
        /// Gets a ToolBar by index.
        /// </summary>
        /// <value>The ToolBar.</value>
        public ToolBar this[int index]
        {
            [DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Unlike the other lists, the key here is a long and the ID column name is written as a
        /// literal.
        /// </summary>
        public ToolBar this[long ID]
        {
            get
            {
                ToolBar result;
                if (TryGetWithIndex("ID", ID, out result))
                    return result;

                return null;
            }
        }
#endregion
    }
}
