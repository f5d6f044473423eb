/*
 * Builds a three-row status report for a SQLite system user, covering the file name, the file's
 * data model version and the client data model version. The rows are first seeded from the
 * identifier and from the latest known data model version. They are then refined by opening a
 * SysConnection. A successful open marks the file Ok and compares its stored version with the
 * client version, while a DatabaseException marks every row for attention.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Map.IM.DataModel.SqLite.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.Exception.DbException;

#endregion

namespace Autodesk.Map.IM.DataModel.SqLite
{
    internal class SqLiteDatabaseInformation : CommonDatabaseInformation
    {
        public override SystemUserInfo GetSystemUserInfo(Connection adminConnection, ConnectionIdentifier systemUserIdentifier)
        {
            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }

            if (!(systemUserIdentifier is ConnectionIdentifier.SQLite))
            {
                throw new ArgumentException("Only SQLite connection identifiers are valid.", "systemUserIdentifier");
            }
            var id = (ConnectionIdentifier.SQLite)systemUserIdentifier;

            // Fill in all the available information.
            var rows = new ObservableCollection<InformationCollectionEntry>(new List<InformationCollectionEntry>(2));
            // Rows are inserted in the order 0, 1, 2, so the indexes used below are fixed: 0 is
            // the file name, 1 the file version and 2 the client version. The collection grows
            // past its initial capacity of two.
            rows.Insert(index: 0, item: new InformationCollectionEntry { Key = Resources.SystemUserInfoFileName });
            rows.Insert(index: 1, item: new InformationCollectionEntry { Key = Resources.SystemUserInfoFileVersion });
            rows.Insert(index: 2, item: new InformationCollectionEntry { Key = Resources.SystemUserClientVersion });
            rows[0].Value = id.FileName;
            // The client version is the newest version the system user data model knows, so a file
            // is reported Ok only when it matches that latest version.
            var clientVersion = (VersionNumber)SystemUserDataModel.GetLatestDataModelVersion();
            var info = new SystemUserInfo(clientVersion, rows);
            rows[2].Value = clientVersion.ToString();
            rows[2].Status = InformationStatus.Ok;

            #region Connect to the database

            using (var connection = new SysConnection(systemUserIdentifier))
            {
                try
                {
                    // A DatabaseException from Open or from reading the version is handled below;
                    // exceptions of any other type leave this method.
                    connection.Open();

                    // This will have thrown an exception if there were no rights to connect to the database, so we're fine
                    // about it now...
                    rows[0].Status = InformationStatus.Ok;
                    rows[2].Value = clientVersion.ToString();
                    rows[2].Status = InformationStatus.Ok;

                    // Check the version number.
                    var version = connection.CurrentDataModelVersion;
                    // The file's version is stored in info even when it does not match the client
                    // version.
                    info.CurrentDataModelVersion = version;
                    if (clientVersion.Equals(version))
                    {
                        rows[1].Status = InformationStatus.Ok;
                        rows[1].Value = version.ToString();
                    }
                    else
                    {
                        rows[1].Status = InformationStatus.Attention;
                        // For example, when the file's version is lower than the client's,
                        // CompareTo returns -1 and the older text is used; for any other mismatch
                        // the newer text is used.
                        rows[1].Value = string.Format(
                            Resources.SystemUserVersionIncorrect,
                            (version.CompareTo(clientVersion) == -1) ? Resources.SystemUserVersionOlder : Resources.SystemUserVersionNewer);
                    }
                }
                catch (DatabaseException)
                {
                    // On failure row 0 keeps the file name as its value, rows 1 and 2 get failure
                    // texts, and info.CurrentDataModelVersion is not assigned.
                    rows[0].Status = InformationStatus.Attention;
                    rows[1].Status = InformationStatus.Attention;
                    rows[1].Value = Resources.SystemUserInvalidFile;
                    rows[2].Status = InformationStatus.Attention;
                    rows[2].Value = Resources.SystemUserVersionNotFound;
                }
            }

            #endregion

            return info;
        }
    }
}
