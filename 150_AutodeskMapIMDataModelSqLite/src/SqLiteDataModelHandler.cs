/*
 * Adapts the common data model operations to SQLite, where a system user is a single database
 * file. Creating that user needs a writable parent directory, and deleting it removes the file.
 * The properties report no support for main, unlock or spatial users, and the matching create and
 * unlock operations throw NotSupportedException, so callers should check those properties first.
 * The system and document user data models come from SQLite-specific subclasses built around the
 * connections passed in.
 */
#region

using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Logging;

#endregion

namespace Autodesk.Map.IM.DataModel.SqLite
{
    public class SqLiteDataModelHandler : CommonDataModelHandler
    {        
        /// <summary>
        /// Checks the identifier and settings for null and requires a SQLite identifier before it
        /// touches the file system; adminConnection is passed on to CreateUser as given.
        /// </summary>
        protected override bool CreateDatabaseSystemUser(
            Connection adminConnection,
            ConnectionIdentifier systemUserIdentifier,
            IDatabaseSettings databaseSettings,
            IStatusDisplay status,
            ILogger log)
        {
            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }

            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            var id = systemUserIdentifier as ConnectionIdentifier.SQLite;
            if (id == null)
            {
                throw new ArgumentException("Invalid connection identifier passed.", "systemUserIdentifier");
            }

            // The parent directory of the file must exist and be writable before the file can be created.
            var file = new FileInfo(id.FileName);
            var parentDir = file.Directory;
            // Returns false instead of throwing when the file cannot be placed. For example, a
            // FileName of C:\data\model.db is refused if IsWriteable reports C:\data as not
            // writable, and a root path gives a null Directory.
            if (parentDir == null || !parentDir.IsWriteable())
            {
                return false;
            }

            // The connection to the new file is disposed right after CreateUser, so it is closed
            // before the method returns true.
            using (var connection = new Connection(systemUserIdentifier))
            {
                connection.CreateUser(adminConnection, databaseSettings);
            }

            return true;
        }

        /// <summary>
        /// The SQLite system user is the database file itself, so deleting the user deletes that
        /// file.
        /// </summary>
        protected override bool DeleteDatabaseSystemUser(
            Connection adminConnection,
            ConnectionIdentifier identifier,
            out string errorMessage)
        {
            var id = identifier as ConnectionIdentifier.SQLite;
            if (id == null)
            {
                throw new ArgumentException("Invalid connection identifier passed.", "identifier");
            }

            // errorMessage stays empty on success. File.Delete does not fail for a missing file,
            // so deleting an absent database also returns true.
            errorMessage = string.Empty;
            try
            {
                File.Delete(id.FileName);
            }
            catch (IOException e)
            {
                // Only an IOException, such as one raised for a file still in use, becomes a false
                // result carrying its message; other exceptions, such as
                // UnauthorizedAccessException, propagate to the caller.
                errorMessage = e.Message;
                return false;
            }

            return true;
        }

        protected override DataModel.SystemUser.SystemUserDataModel CreateSystemUserDataModelInstance(
            Connection adminConnection,
            SysConnection systemConnection,
            ILogger log)
        {
            return new SystemUser.SqLiteSystemUserDataModel(adminConnection, systemConnection, log);
        }

        /// <inheritdoc />
        public override bool MainUserSupported
        {
            get { return false; }
        }

        protected override bool CreateDatabaseMainUser(
            Connection adminConnection,
            ConnectionIdentifier systemUserIdentifier,
            ConnectionIdentifier newMainUserIdentifier,
            IDatabaseSettings databaseTypeSpecificSettings,
            IStatusDisplay status,
            ILogger log)
        {
            // Always throws; MainUserSupported returning false tells callers this in advance.
            throw new NotSupportedException("The Topobase SQLite implementation doesn't support a main user.");
        }

        [Exception.DelegationMethod]
        protected override DataModel.DocumentUser.DocumentUserDataModel CreateDocumentUserDataModelInstance(
            TBConnection documentConnection,
            IDocumentSettings documentSettings,
            ILogger log)
        {
            return new DocumentUser.SqLiteDocumentUserDataModel(documentConnection, documentSettings, log);
        }

        public override bool UnlockUserSupported
        {
            get { return false; }
        }

        protected override bool UnlockDatabaseUser(
            Connection adminConnection,
            ConnectionIdentifier userIdentifier,
            out string errorMessage)
        {
            // Always throws; UnlockUserSupported returning false tells callers this in advance.
            throw new NotSupportedException("The Topobase SQLite data model implementation doesn't support to unlock a user.");
        }

        /// <inheritdoc />
        public override bool SpatialUserSupported
        {
            get { return false; }
        }
    }
}
