/*
 * Lists menu filter entries stored in TB_GN_MENU_FILTER. Entries are looked up by position or by
 * ID. The table object is made on first use of Table and then reused.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    public class MenuItemFilterList : MetaData.MetaDataList<MenuItemFilter>
    {
        public const string TABLE_NAME = "TB_GN_MENU_FILTER";

        private readonly Connection connection;

        /// <summary>
        /// Left null until Table is first read, so constructing the list creates no table object.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// MenuItemFilterList 
        /// </summary>
        /// <param name="connection">The connection on which the table is queried.</param>
        public MenuItemFilterList(Connection connection)
            : base(() => new MenuItemFilter())
        {
            // A null connection fails here rather than later, when Table is first read.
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
                // Only the first read creates the DBTable. Later reads return the same instance.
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
        /// Gets a MenuItemFilter by index.
        /// </summary>
        /// <value>The MenuItemFilter.</value>
        public MenuItemFilter this[int index]
        {
            [DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Returns null, not an exception, when no entry has this ID. The lookup uses the unique
        /// index that MenuItemFilter declares on its ID field.
        /// </summary>
        public MenuItemFilter this[string ID]
        {
            get
            {
                MenuItemFilter result;
                if (TryGetWithIndex(MenuItemFilter.ATTR_ID, ID, out result))
                    return result;

                return null;
            }
        }
#endregion
    }
}
