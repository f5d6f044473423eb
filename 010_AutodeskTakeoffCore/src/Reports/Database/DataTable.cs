using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Takeoff.Core.Reports.Database
{
    /// <summary>
    /// A class representing a DataTable within an Access database.
    /// </summary>
    public class DataTable
    {
        public DataTable(String tableName)
            : this(tableName, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTable" /> class.
        /// </summary>
        /// <param name="tableName">Name of the data table.</param>
        /// <param name="columns">The columns.</param>
        public DataTable(String tableName, IList<ColumnInfo> columns)
        {
            mTableName = tableName;
            if (columns != null)
            {
                mColumns.AddRange(columns);
            }

            // The ADOX table is created with the constructor name; setting TableName later does
            // not rename it.
            mTable = new ADOX.Table();
            mTable.Name = tableName;
        }

        private String mTableName;
        /// <summary>
        /// Name of the data table.
        /// </summary>
        public String TableName
        {
            get
            {
                return mTableName;
            }

            set
            {
                mTableName = value;
            }
        }

        private List<ColumnInfo> mColumns = new List<ColumnInfo>();
        /// <summary>
        /// Gets the columns.
        /// </summary>
        public List<ColumnInfo> Columns
        {
            get
            {
                return (mColumns);
            }
        }

        private String mPrimaryKey;
        /// <summary>
        /// Gets or sets the primary key.
        /// </summary>
        /// <value>The primary key.</value>
        public String PrimaryKey
        {
            get { return mPrimaryKey; }
            set { mPrimaryKey = value; }
        }
               
        private ADOX.Table mTable; 
        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public ADOX.Table Table
        {
            get { return mTable; }
        }

        private Dictionary<String, String> mForeignKeys = new Dictionary<String, String>();
        public IDictionary<String, String> ForeignKeys
        {
            get { return mForeignKeys; }
        }


        private ADOX.Catalog mCatalog;
        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>
        /// True if table was created; otherwise false.
        /// </returns>
        
        public bool CreateTable(ADOX.Catalog catalog)
        {
            // Tables without columns are rejected before the catalog is touched.
            if(Columns.Count == 0)
                return false;
            
            mCatalog = catalog;
            // The catalog must be attached before columns are appended so that provider properties
            // such as Nullable are available.
            mTable.ParentCatalog = mCatalog;

            foreach (ColumnInfo column in Columns)
            {
                // Every column starts nullable; only the primary key column is changed to
                // non-nullable afterwards.
                InsertColumn(column.ColumnName, column.Type, true);
            }

            // Keys are appended after all columns, because they look columns up by name.
            AppendPrimaryKey();
            AppendForeignKey();

            // A failed append is reported as false and the exception is dropped; keys and columns
            // stay on mTable.
            try
            {
                catalog.Tables.Append(mTable);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="type">The type.</param>
        /// <param name="allowEmpty">if set to <c>true</c> [allow empty].</param>
        private void InsertColumn(String columnName, ADOX.DataTypeEnum type, bool allowEmpty)
        {
            ADOX.Column column = new ADOX.Column();
            column.ParentCatalog = mCatalog;
            column.Name = columnName;
            column.Type = type;
            column.Properties["Nullable"].Value = allowEmpty;
            mTable.Columns.Append(column, type, DefineSize(type));
        }

        /// <summary>
        /// Appends the primary key.
        /// </summary>
        private void AppendPrimaryKey()
        {
            if (!String.IsNullOrEmpty(mPrimaryKey))
            {
                // Throws if PrimaryKey names no appended column.
                ADOX.Column column = mTable.Columns[mPrimaryKey] as ADOX.Column;
                column.Properties["Nullable"].Value = false;               
                mTable.Keys.Append("PrimaryKey", ADOX.KeyTypeEnum.adKeyPrimary, mPrimaryKey, null, null);                             
            }
        }

        private void AppendForeignKey()
        {
            if (mForeignKeys != null)
            {
                int counter = 0;
                foreach (KeyValuePair<String, String> foreignKey in mForeignKeys)
                {
                    // Names run ForeignKey, ForeignKey1, ForeignKey2 and so on. Each dictionary
                    // entry maps a local column to a related table, and the related column has the
                    // same name as the local one.
                    String keyName = "ForeignKey" + (counter == 0 ? String.Empty : counter.ToString());                   
                    mTable.Keys.Append(keyName, ADOX.KeyTypeEnum.adKeyForeign, foreignKey.Key, foreignKey.Value, foreignKey.Key);
                    counter++;
                }
            }
        }

        /// <summary>
        /// Text and double columns get size 25; every other type gets 0, which leaves the size to
        /// the provider.
        /// </summary>
        private int DefineSize(ADOX.DataTypeEnum type)
        {
            if (type == ADOX.DataTypeEnum.adWChar || type == ADOX.DataTypeEnum.adDouble)
            {
                return 25;
            }
            if (type == ADOX.DataTypeEnum.adInteger)
            {
                return 0;
            }
            return 0;
        }
    }
}
