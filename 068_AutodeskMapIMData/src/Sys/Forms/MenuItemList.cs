using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// Metadata list over the menu item table; the table is created lazily from the stored
    /// connection.
    /// </summary>
    public class MenuItemList : MetaData.MetaDataList<MenuItem>
    {
        public const string TABLE_NAME = "TB_GN_MENU_ITEM";

        private readonly Connection connection;

        private DBTable table;

        /// <summary>
        /// MenuItemList 
        /// </summary>
        /// <param name="connection">The connection on which the table is queried.</param>
        public MenuItemList(Connection connection)
            : base(() => new MenuItem())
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
                // The DBTable is created on first use and cached for later reads.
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
        /// Gets a MenuItem by index.
        /// </summary>
        /// <value>The MenuItem.</value>
        public MenuItem this[int index]
        {
            [DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Looks up an item by its unique ID and returns null when it is absent.
        /// </summary>
        public MenuItem this[string ID]
        {
            get
            {
                MenuItem result;
                if (TryGetWithIndex(MenuItem.ATTR_ID, ID, out result))
                    return result;

                return null;
            }
        }
#endregion
    }
}
