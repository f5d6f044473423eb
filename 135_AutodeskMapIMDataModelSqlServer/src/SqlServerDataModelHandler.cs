/*
 * Runs system-user administration for SQL Server on top of CommonDataModelHandler. Creating a
 * system user is passed on to Connection.CreateUser. Deleting one drops the whole database named
 * by the identifier's InitialCatalog. The data-model objects it hands out are the SQL Server
 * subclasses. Main users, unlocking users and spatial users are reported as unsupported through
 * their flags, and the main-user and unlock operations throw NotSupportedException.
 */
using System;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DataModel.SqlServer.DocumentUser;
using Autodesk.Map.IM.DataModel.SqlServer.SystemUser;

namespace Autodesk.Map.IM.DataModel.SqlServer
{
    /// <summary>
    /// This class provides all methods needed to administrate a Topobase Microsoft SQL Server Instance.
    /// </summary>
    public class SqlServerDataModelHandler : CommonDataModelHandler
    {
        /// <summary>
        /// The identifier and settings must be non-null and the identifier must be a SqlServer
        /// identifier. A temporary Connection built from the identifier exists only to call
        /// CreateUser with the admin connection and settings, and it is disposed afterwards. The
        /// method returns true whenever no exception escapes; status and log are not used here.
        /// </summary>
        protected override bool CreateDatabaseSystemUser(Connection adminConnection, ConnectionIdentifier systemUserIdentifier, IDatabaseSettings databaseSettings, IStatusDisplay status, ILogger log)
        {
            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            var identifier = systemUserIdentifier as ConnectionIdentifier.SqlServer;
            if (identifier == null)
            {
                throw new ArgumentException("Invalid connection identifier passed.", "systemUserIdentifier");
            }

            using (var userconnection = new Connection(systemUserIdentifier))
            {
                userconnection.CreateUser(adminConnection, databaseSettings);
            }

            return true;
        }

        protected override SystemUserDataModel CreateSystemUserDataModelInstance(Connection adminConnection, SysConnection systemConnection, ILogger log)
        {
            return new SqlServerSystemUserDataModel(adminConnection, systemConnection, log);
        }

        protected override bool DeleteDatabaseSystemUser(Connection adminConnection, ConnectionIdentifier identifier, out string errorMessage)
        {
            // Unlike CreateDatabaseSystemUser, the admin connection is checked here because the
            // drop statement runs directly on it.
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            var sqlServerIdentifier = identifier as ConnectionIdentifier.SqlServer;
            if (sqlServerIdentifier == null)
            {
                throw new ArgumentException("identifier");
            }

	        // Set before the command runs so that errorMessage is assigned on the success path
	        // too.
	        errorMessage = string.Empty;
	        // Wraps the catalog name in brackets and doubles any closing bracket inside it, so a]b
	        // becomes [a]]b]. A null catalog becomes [].
	        string quotedDatabaseName = "[" + (sqlServerIdentifier.InitialCatalog ?? string.Empty).Replace("]", "]]") + "]";
	        // The resulting statement removes the entire database, together with everything stored
	        // in it.
	        string sqlString = string.Format(dropUserSqlStatement, quotedDatabaseName);
            using (var command = new Command(sqlString, adminConnection))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (DatabaseException e)
                {
                    errorMessage = e.Message;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// False tells callers not to use CreateDatabaseMainUser, which always throws.
        /// </summary>
        public override bool MainUserSupported { get { return false; } }

        protected override bool CreateDatabaseMainUser(Connection adminConnection, ConnectionIdentifier systemUserIdentifier,
                                                        ConnectionIdentifier newMainUserIdentifier, IDatabaseSettings databaseTypeSpecificSettings,
                                                        IStatusDisplay status, ILogger log)
        {
            throw new NotSupportedException("The Topobase MS SQLServer implementation doesn't support a main user.");
        }


        #region documentUser

        [DelegationMethod]
        protected override DocumentUserDataModel CreateDocumentUserDataModelInstance(TBConnection documentConnection, IDocumentSettings documentSettings, ILogger log)
        {
            return new SqlServerDocumentUserDataModel(documentConnection, documentSettings, log);
        }

        #endregion

        #region unlockUser

        /// <summary>
        /// False tells callers not to use UnlockDatabaseUser, which always throws.
        /// </summary>
        public override bool UnlockUserSupported { get { return false; } }

        protected override bool UnlockDatabaseUser(Connection adminConnection, ConnectionIdentifier userIdentifier, out string errorMessage)
        {
            throw new NotSupportedException("The Topobase MS SQLServer data model implementation doesn't support to unlock a user.");
        }

        #endregion

        #region spatial

        public override bool SpatialUserSupported { get { return false; } }

        #endregion


        /// <summary>
        /// Deletes a database object.
        /// </summary>
        private const string dropUserSqlStatement = "DROP DATABASE {0}";

    }
}
