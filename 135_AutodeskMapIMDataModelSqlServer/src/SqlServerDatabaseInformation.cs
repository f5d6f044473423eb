/*
 * Answers questions about SQL Server databases for the data model: whether a database holds an
 * industry model, which databases on the server do, what model version a database is at, and
 * whether the admin login may manage it. A database counts as an industry model when it has a user
 * table VERSION with a column VERSION_NUMBER. GetCheckForIMQuery builds that test, and
 * IndustryModelExists and GetSystemUsers run it through the admin connection. GetSystemUserInfo
 * combines the test with GetCurrentTopobaseVersion, which opens its own SysConnection, into a
 * three-row status report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.DataModel.SqlServer.Properties;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Services;


namespace Autodesk.Map.IM.DataModel.SqlServer
{
	internal class SqlServerDatabaseInformation : CommonDatabaseInformation
	{
        /// <summary>
        /// Used only to record database errors raised while checking privileges.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        #region GetSystemUserInfo

        /// <summary>
        /// Both arguments must be non-null, and the identifier must be a SqlServer identifier. The
        /// returned info always has three rows, in this order: system user, server version, client
        /// version. The rows are filled in depending on whether the catalog holds an industry
        /// model.
        /// </summary>
        public override SystemUserInfo GetSystemUserInfo([NotNull] Connection adminConnection, ConnectionIdentifier systemUserIdentifier)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }

            var sqlServerConnectionIdentifier = systemUserIdentifier as ConnectionIdentifier.SqlServer;

            if (sqlServerConnectionIdentifier == null)
            {
                throw new ArgumentException("Only SqlServer connection identifiers are valid.", "systemUserIdentifier");
            }

            // The capacity is set to 3 and the entries are inserted at fixed positions, so later
            // code can address the rows by index 0, 1 and 2.
            ObservableCollection<InformationCollectionEntry> informationCollection = new ObservableCollection<InformationCollectionEntry>(new List<InformationCollectionEntry>(3));
            informationCollection.Insert(0, new InformationCollectionEntry { Key = Resources.MapSystemUser });
            informationCollection.Insert(1, new InformationCollectionEntry { Key = Resources.MapServerVersion });
            informationCollection.Insert(2, new InformationCollectionEntry { Key = Resources.MapClientVersion });

            // This is the version the running application expects. It is compared with the version
            // stored in the database further down.
            VersionNumber applicationDataModelVersion = (VersionNumber)SystemUserDataModel.GetLatestDataModelVersion();

            SystemUserInfo info = new SystemUserInfo(applicationDataModelVersion, informationCollection);

            // The client row is always Ok and always shows the application's latest release
            // string, whatever state the database is in.
            informationCollection[2].Value = LatestVersionReleaseString;
            informationCollection[2].Status = InformationStatus.Ok;

            if (IndustryModelExists(adminConnection, sqlServerConnectionIdentifier))
            {
                informationCollection[0].Status = InformationStatus.Ok;
                informationCollection[0].Value = Resources.Installed;

                string currentDataModelVersionReleaseString;
                // Opens a separate connection as the system user. A null result means the
                // connection could not be opened, the read failed, or no version was stored.
                var currentDataModelVersion = GetCurrentTopobaseVersion(sqlServerConnectionIdentifier, out currentDataModelVersionReleaseString);
                info.CurrentDataModelVersion = currentDataModelVersion;

                // Keeps the release text consistent with the numbers. If the versions differ but
                // the stored text equals the latest release text, the text is discarded so the raw
                // version number is shown instead. If the versions match but the text differs, the
                // latest release text is shown.
                if ((applicationDataModelVersion != currentDataModelVersion) && string.Equals(LatestVersionReleaseString, currentDataModelVersionReleaseString, StringComparison.CurrentCultureIgnoreCase))
                {
                    currentDataModelVersionReleaseString = null;
                }
                else if ((applicationDataModelVersion == currentDataModelVersion) && !string.Equals(LatestVersionReleaseString, currentDataModelVersionReleaseString, StringComparison.CurrentCultureIgnoreCase))
                {
                    currentDataModelVersionReleaseString = LatestVersionReleaseString;
                }

                if (currentDataModelVersion != null)
                {
                    // Compatibility rather than equality decides the server row's status, so a
                    // database at a different but compatible version still reports Ok.
                    if (VersionNumber.CompatibleWith(applicationDataModelVersion, currentDataModelVersion))
                    {
                        informationCollection[1].Status = InformationStatus.Ok;
                    } else
                    {
                        informationCollection[1].Status = InformationStatus.Error;
                    }
                    // Falls back to the numeric version whenever no usable release text is left,
                    // including when the step above cleared it.
                    if (string.IsNullOrEmpty(currentDataModelVersionReleaseString))
                    {
                        currentDataModelVersionReleaseString = (currentDataModelVersion.ToString());
                    }
                    informationCollection[1].Value = currentDataModelVersionReleaseString;
                }
                else
                {
                    informationCollection[1].Status = InformationStatus.Error;
                    informationCollection[1].Value = Resources.VersionNotFound;
                }
            } else
            {
                informationCollection[0].Status = InformationStatus.Error;
                informationCollection[1].Status = InformationStatus.Error;

                // The comparison is ordinal and case-sensitive, so only the exact name master gets
                // the select-a-database hint.
                if(string.Equals(sqlServerConnectionIdentifier.InitialCatalog, "master"))
                {
                    informationCollection[0].Value = Resources.SelectDatabase;
                    informationCollection[1].Value = Resources.SelectDatabase;
                }
                else
                {
                    informationCollection[0].Value = Resources.NotInstalled;
                    // Tells a database that exists but lacks the VERSION table apart from a
                    // catalog that is missing from the server. The name is passed as a parameter
                    // rather than joined into the SQL text.
                    using (Command c = new Command("select 1 from [master].[sys].[databases] where name = :dbname", adminConnection))
                    {
                        c.Parameters.Add(new DataParameter("dbname", DbDataType.String, sqlServerConnectionIdentifier.InitialCatalog, System.Data.ParameterDirection.Input));
                        using (var r = c.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                informationCollection[1].Value = Resources.NotAMapsysDatabase;
                            } else
                            {
                                informationCollection[1].Value = Resources.NotInstalled;
                            }
                        }
                    }
                }
            }

            return info;
        }

        #endregion


        #region GetSystemUsers

        /// <summary>
        /// Returns one identifier for each database on the server that passes the industry-model
        /// test. Each identifier is a clone of the admin identifier with only InitialCatalog
        /// changed. Databases the login cannot read, or that are offline or otherwise unusable, are
        /// skipped silently. Other exceptions end the whole call.
        /// </summary>
        public override ObservableCollection<ConnectionIdentifier> GetSystemUsers([NotNull] Connection adminConnection)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            ObservableCollection<ConnectionIdentifier> connectionIdentifiers = new ObservableCollection<ConnectionIdentifier>();

            IList<string> databaseOnServerList = new List<string>();

            // All names are read first, so this reader is disposed before the per-database
            // commands run on the same connection.
            using (Command c = new Command("select name from [master].[sys].[databases]", adminConnection))
            {
                using (var r = c.ExecuteReader())
                {
                    while (r.Read())
                    {
                        databaseOnServerList.Add(r.GetString(0));
                    }
                }
            }

            foreach (var database in databaseOnServerList)
            {
                string sQlCommand = GetCheckForIMQuery(database);
                try
                {
                    using (Command c = new Command(sQlCommand, adminConnection))
                    {
                        using (var r = c.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                ConnectionIdentifier.SqlServer identifier;

                                identifier = (ConnectionIdentifier.SqlServer)adminConnection.Identifier.Clone();
                                identifier.InitialCatalog = database;

                                connectionIdentifiers.Add(identifier);
                            }
                        }
                    }
                }
                catch (InsufficientDbPrivilegesException)
                {
                    //occurs in case we have no premission to acccess the database
                    continue;
                }
                catch (DatabaseInUnusableStateException)
                {
                    //occurs in case the database is in offline, suspect or other unusable mode
                    continue;
                }
            }


            return connectionIdentifiers;
        }

        #endregion

        #region TopobaseUserExists

        [Obsolete("Use IndustryModelExists method with ConnectionIdentifier instead")]
        public override bool TopobaseUserExists([NotNull] Connection adminConnection, string topobaseUserName)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (string.IsNullOrEmpty(topobaseUserName))
            {
                return false;
            }

            var identifier = ConnectionIdentifier.Create<ConnectionIdentifier.SqlServer>();
            identifier.InitialCatalog = topobaseUserName;

            return IndustryModelExists(adminConnection, identifier);
        }

        /// <summary>
        /// The result is true when the VERSION/VERSION_NUMBER query returns at least one row. The
        /// identifier is cast directly, so an identifier of another kind throws
        /// InvalidCastException instead of ArgumentException.
        /// </summary>
        public override bool IndustryModelExists([NotNull] Connection adminConnection, [NotNull] ConnectionIdentifier connectionIdentifier)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (connectionIdentifier == null)
            {
                throw new ArgumentNullException("connectionIdentifier");
            }

            var sqlServerConnectionIdentifier = (ConnectionIdentifier.SqlServer)connectionIdentifier;

            string sQlCommand = GetCheckForIMQuery(sqlServerConnectionIdentifier.InitialCatalog);

            using (Command c = new Command(sQlCommand, adminConnection))
            {
                using (var r = c.ExecuteReader())
                {
                    return r.Read();
                }
            }
        }

        #endregion

        #region HasRequiredPrivilegesTo

        /// <summary>
        /// The admin connection must be non-null, must carry a SqlServer identifier and must
        /// already be open, or an ArgumentException or ArgumentNullException is thrown. Privileges
        /// without a dedicated check return true with a null error.
        /// </summary>
        public override bool HasRequiredPrivilegesTo(Connection adminConnection, ConnectionIdentifier connectionIdentifier, AdminUserPrivilegeTo privilege, out string error)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (!(adminConnection.Identifier is ConnectionIdentifier.SqlServer))
            {
                throw new ArgumentException("connection.Identifier must be a ConnectionIdentifier.SqlServer to perform this Operation", "adminConnection");
            }

            if (!adminConnection.IsOpen)
            {
                throw new ArgumentException("connection must be open in order to check for required privileges", "adminConnection");
            }

            switch(privilege)
            {
                case AdminUserPrivilegeTo.CreateSystemUser:
                    return CheckForCreateSystemUserPrivileges(adminConnection, connectionIdentifier, out error);
                case AdminUserPrivilegeTo.ManageDatabase:
                    return CheckForManageUserPrivileges(adminConnection, connectionIdentifier, out error);
                default:
                    error = null;
                    return true;
            }
        }

        private bool CheckForCreateSystemUserPrivileges(Connection adminConnection, [NotNull] ConnectionIdentifier connectionIdentifier, out string error)
        {
            // First asks the server version whether industry models are supported at all. If they
            // are not, the reason it supplies becomes the error and no permission query runs.
            IDatabaseVersion databaseVersion = Factory.GetInstance(adminConnection).CreateDatabaseInfo(adminConnection).GetDatabaseVersion();
            if (!databaseVersion.SupportsIndustryModels(out error))
            {
                return false;
            }

            // The CONTROL check is made against the admin connection's own identifier and catalog,
            // not against the identifier passed to this method.
            return CheckForManageUserPrivileges(adminConnection, adminConnection.Identifier, out error);

        }

        /// <summary>
        /// Returns true with a null error when the login holds CONTROL on the target database.
        /// Returns false with a resource message when it does not, or when the query raises a
        /// DatabaseException, which is also logged. A non-SqlServer identifier fails the cast with
        /// InvalidCastException, which is not caught.
        /// </summary>
        private bool CheckForManageUserPrivileges(Connection adminConnection, [NotNull] ConnectionIdentifier connectionIdentifier, out string error)
        {
            if (connectionIdentifier == null)
            {
                throw new ArgumentNullException("connectionIdentifier");
            }


            try
            {
                var identifier = (ConnectionIdentifier.SqlServer)connectionIdentifier;
                StringBuilder builder = new StringBuilder();

                builder.Append("SELECT 1 FROM ");
                // The catalog name is written through AppendIdentifier, so fn_my_permissions is
                // evaluated inside the target database rather than the connection's current one.
                Data.DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(identifier.InitialCatalog, builder);
                builder.Append(".sys.fn_my_permissions(NULL, 'DATABASE') where permission_name = 'CONTROL'");

                using (Command command = adminConnection.CreateCommand())
                {
                    command.CommandText = builder.ToString();

                    using (DataReader r = command.ExecuteReader())
                    {
                        if (r.Read())
                        {
                            error = null;
                            return true;
                        }
                    }
                }

                error = Resources.ErrorMessageManageUser;
                return false;
            }
            catch (DatabaseException e)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(e.Message);
                return false;
            }
        }

        #endregion



        #region private helper functions


        [CanBeNull]
        internal VersionNumber GetCurrentTopobaseVersion([NotNull]ConnectionIdentifier.SqlServer systemUserIdentifier, [CanBeNull] out string versionReleaseString)
        {
            // Uses its own SysConnection built from the system-user identifier, separate from the
            // admin connection. It is disposed when the method returns.
            using (SysConnection connection = new SysConnection(systemUserIdentifier))
            {
                try
                {
                    connection.Open();

                    // A connection that still is not open after Open is treated like a failure:
                    // both the version and the release text are null.
                    if (!connection.IsOpen)
                    {
                        versionReleaseString = null;
                        return null;
                    }

                    VersionNumber version = connection.GetCurrentDataModelVersion(out versionReleaseString);

                    // When the database stores no release text, the text is taken from a
                    // registered IDataModelService if one exists. Otherwise it stays null or empty
                    // and callers fall back to the version number.
                    if (string.IsNullOrEmpty(versionReleaseString))
                    {
                        IDataModelService service;
                        if (ServiceRegistry.GlobalServices.TryGetService(out service))
                        {
                            versionReleaseString = service.GetLegacyReleaseStringForSystemUserVersion(version);
                        }
                    }

                    return version;
                }
                catch (DatabaseException)
                {
                    versionReleaseString = null;
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a query that returns a row only when the named database has a user table VERSION
        /// with a column VERSION_NUMBER. The database name is inserted twice through
        /// AppendIdentifier, once for sys.columns and once for sys.objects, so both catalog views
        /// are read from that database.
        /// </summary>
        private string GetCheckForIMQuery(string databaseName)
        {
            var sb = new StringBuilder();
            sb.Append("select 1 from ");
            Data.DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(databaseName, sb);
            sb.Append(".sys.columns c inner join ");
            Data.DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(databaseName, sb);
            sb.Append(".sys.objects o on (c.object_id = o.object_id) where type = 'U' and o.name = 'VERSION' and c.name = 'VERSION_NUMBER'");
            return sb.ToString();
        }

        #endregion
	}
}
