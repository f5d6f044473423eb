/*
 * Treats one SQLite file as the database store: creating a user creates the file and dropping a
 * user deletes it. The file name comes from the identifier of the connection passed to the
 * constructor.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.Data.Provider.FDO.SqlServer;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO.SqLite
{
    public class SqLiteProviderSpecifics : CommonProviderSpecifics
    {
        /// <summary>
        /// Connection whose identifier names the file; CreateUser and DropUser both act on it and
        /// ignore the DBA connection and settings they receive.
        /// </summary>
        private readonly CommonConnection fdoConnection;

        public SqLiteProviderSpecifics(CommonConnection commonConnection)
        {
            fdoConnection = commonConnection;
        }


        public override void CreateUser(CommonConnection dbaConnection, DAL.Sys.IDatabaseSettings databaseSettings)
        {
            FdoSQLiteConnectionIdentifier id = (FdoSQLiteConnectionIdentifier)fdoConnection.Identifier;
            // An existing file is never overwritten; it ends in NameAlreadyUsedException.
            if (File.Exists(id.FileName))
            {
                throw new NameAlreadyUsedException("File already exists", new ArgumentException("File already exists"));
            }

            DbCreateDataStore.Create(id.FileName);   
        }

        public override void DropUser(CommonConnection dbaConnection)
        {
            FdoSQLiteConnectionIdentifier id = (FdoSQLiteConnectionIdentifier)fdoConnection.Identifier;
            // The store is its file: this store's own connection is closed before the file goes.
            if (fdoConnection.IsOpen)
            {
                fdoConnection.Close();
            }

            // File.Delete raises no error when the file is already gone.
            File.Delete(id.FileName);
        }

        public override string GetFdoSchemaName(DAL.Schema.ITable table)
        {
            // Every table maps to the same FDO schema name.
            return "Default";   
        }

    }
}
