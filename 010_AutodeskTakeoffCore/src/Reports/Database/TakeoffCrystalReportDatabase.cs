using System;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces;
using System.Collections.Generic;
using ADOX;
using Autodesk.Takeoff.Core.Reports.Database;
using System.Data;

namespace Autodesk.Takeoff.Core.Reports.Database
{
    /// <summary>
    /// Builds a temporary Jet database file for one report and keeps the DataTables that were
    /// filled for it. Each instance uses its own random file name, so separate reports do not share
    /// a file.
    /// </summary>
    public class TakeoffCrystalReportDatabase
    {
        private string mConnectionString;
        private string mDataSourcePath;
        private List<ColumnInfo> mSelectedColumns;
        private List<ITakeoffEntity> mSelectedEntities;
        private Catalog mCatalog;
        private ITakeoffInstance mTakeoffInstance;
        private List<DataTable> mDataTables;

        public TakeoffCrystalReportDatabase(ITakeoffInstance takeoffInstance)
        {
            // The data source path.
            mDataSourcePath = System.IO.Path.GetTempPath() + Path.GetRandomFileName() + "QTO.Temp.mdb";
            // Jet 4.0 provider with Engine Type 5, which is the Jet 4.x file format. The same
            // string is used to create the file and is exposed for the report data source.
            mConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data source = " + mDataSourcePath + "; Jet OLEDB:Engine Type=5";
            mTakeoffInstance = takeoffInstance;
        }

        /// <summary>
        /// Gets the connect string used to consturct the crystal report data source.
        /// </summary>
        public string ConnectString
        {
            get
            {
                return mConnectionString;
            }
        }

        /// <summary>
        /// Gets the tables created for the report.
        /// </summary>
        public System.Collections.Generic.IList<DataTable> Tables
        {
            get
            {
                return mDataTables;
            }
        }

        /// <summary>
        /// Creates the tables used for a report based on the entities passed in, and a set of columns.
        /// These tables will be saved as a temporary Access database.
        /// </summary>
        /// <returns>True if the operation is successful.</returns>
        public bool Create(List<ITakeoffEntity> selectedEntities, List<ColumnInfo> selectedColumns, int labelStyle, bool includeParentGroup, bool isMaterials)
        {
            // Null inputs leave the previous tables and the database file untouched.
            if(selectedEntities == null || selectedColumns == null)
            {
                return false;
            }

            mSelectedEntities = selectedEntities;
            mSelectedColumns = selectedColumns;

            bool created = CreateDatabase();
            if(created)
            {
                CreateTables(labelStyle, includeParentGroup, isMaterials);
            }
            else if(mDataTables != null)
            {
                mDataTables.Clear();
            }

            // This makes sure that we close the connection
            // so that the database can be deleted correctly later on.
            CloseConnection();

            return created;
        }

        /// <summary>
        /// Defaults isMaterials to false.
        /// </summary>
        public bool Create(List<ITakeoffEntity> selectedEntities, List<ColumnInfo> selectedColumns, int labelStyle, bool includeParentGroup)
        {
            return Create(selectedEntities, selectedColumns, labelStyle, includeParentGroup, false);
        }

        /// <summary>
        /// Defaults includeParentGroup to true.
        /// </summary>
        public bool Create(List<ITakeoffEntity> selectedEntities, List<ColumnInfo> selectedColumns, int labelStyle)
        {
            return Create(selectedEntities, selectedColumns, labelStyle, true);
        }

        /// <summary>
        /// Defaults labelStyle to 0.
        /// </summary>
        public bool Create(List<ITakeoffEntity> selectedEntities, List<ColumnInfo> selectedColumns)
        {
            return Create(selectedEntities, selectedColumns, 0);
        }

        /// <summary>
        /// Closes the connection to the database.
        /// This is needed so that we can remove the temporary database when the report is done.
        /// </summary>
        private void CloseConnection()
        {
            // Catalog.Create leaves an open ADODB connection on the catalog. Closing it releases
            // the file lock.
            ADODB.Connection conn = mCatalog.ActiveConnection as ADODB.Connection;

            if(conn != null)
            {
                conn.Close();
            }

            mCatalog.ActiveConnection = null;
            // Dropping the catalog means a later Create call builds a new CatalogClass and a new
            // file.
            mCatalog = null;
        }

        /// <summary>
        /// Creates the report tables.
        /// </summary>
        private void CreateTables(int labelStyle, bool includeParentGroup, bool isMaterials)
        {
            DataTableFactory factory = new DataTableFactory(mTakeoffInstance, mCatalog);
            factory.LabelStyle = labelStyle;
            factory.IncludeParentGroup = includeParentGroup;
            factory.IsMaterials = isMaterials;

            // The tables must exist before InsertData writes rows into them.
            factory.CreateTable(mSelectedColumns);
            factory.InsertData(mSelectedEntities);
            // Tables returns this same list, so callers holding it see only the tables from the
            // latest Create.
            if(mDataTables == null )
            {
                mDataTables = new List<DataTable>();
            }
            else
            {
                mDataTables.Clear();
            }
            mDataTables.AddRange(factory.Tables);
        }

        /// <summary>
        /// Creates a temporary Access database that we can use for crystal.
        /// </summary>
        private bool CreateDatabase()
        {
            if (mCatalog == null)
            {
                mCatalog = new CatalogClass();
            }

            // Catalog.Create fails if the target file already exists, so any old file with this
            // path is removed first.
            if (File.Exists(mDataSourcePath))
            {
                try
                {
                    File.Delete(mDataSourcePath);
                }
                catch (System.IO.IOException)
                {
                    // The existing file could not be deleted, for example because it is in use.
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    // We got here because the file by the same name already exists, we can't use this name.
                    return false;
                }
            }

            mCatalog.Create(mConnectionString);
            return true;
        }
    }
}
