/*
 * Reports on the state of an Oracle database for an industry-model installation: whether a system
 * user exists and can log on, which data model version it holds, which main users point at it, the
 * state of the spatial user, the available tablespaces, and whether an admin account holds the
 * rights needed to create or drop users. Most public methods take an admin connection and query
 * Oracle dictionary views such as DBA_USERS, DBA_SYNONYMS and DBA_ROLE_PRIVS through it.
 * GetSystemUserInfo and GetMdsysUserInfo combine several of the helpers into ordered lists of key,
 * value and status entries for display. The two tablespace fields are shared state that is rebuilt
 * on every call to either tablespace getter, so a collection returned earlier shows the newer
 * contents after the next call. HasRequiredPrivilegesTo needs an open Oracle admin connection and
 * hands off to one of two private checkers, which report the first missing right they find.
 */
namespace Autodesk.Map.IM.DataModel.Oracle
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using JetBrains.Annotations;
    using log4net;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;
    using Autodesk.Map.IM.DataModel.Oracle.Properties;
    using Autodesk.Map.IM.DataModel.SystemUser;
    using DbException = Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.Services;

    /// <summary>
    /// The OracleDatabaseInformation class for Oracle
    /// </summary>
    public class OracleDatabaseInformation : CommonDatabaseInformation
    {
        /// <summary>
        /// Shared log4net logger for the class; the privilege checks write the message of each
        /// caught database exception here, while the caller only gets a generic failure text.
        /// </summary>
        [NotNull]
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The role name of the Main Role for Oracle
        /// </summary>
        internal const string tbMainRoleName = "TBMAIN_ROLE";

        /// <summary>
        /// Finds the main users of a system user: accounts that own a synonym pointing at one of
        /// three tables of that system user (bound as :SystemUser) and that were granted the main
        /// role, with SYS excluded. The {0} to {2} placeholders are filled by string.Format, so any
        /// literal brace added to this text must be doubled. distinct merges an owner with synonyms
        /// to several of the tables into one row, and rows come back sorted by owner.
        /// </summary>
        private const string sqlGetMainUsers = @"select distinct s.OWNER
from dba_synonyms s
where upper(s.TABLE_OWNER) = :SystemUser
and s.OWNER in (
  select rp.GRANTEE
  from dba_roles r, dba_role_privs rp
  where upper(r.ROLE) = 'TBMAIN_ROLE'
  and r.ROLE = rp.GRANTED_ROLE
  and upper(rp.GRANTEE) != 'SYS')
and upper(s.TABLE_NAME) in ('{0}', '{1}', '{2}') order by s.OWNER";

        /// <summary>
        /// Names of PERMANENT tablespaces. The collection is created on first use and later cleared
        /// and refilled in place by LoadAndFillTablespaces, so every caller of
        /// GetDefaultTableSpaceInfo receives this same instance.
        /// </summary>
        private ObservableCollection<string> defaultTableSpaceInfo;

        /// <summary>
        /// Names of TEMPORARY tablespaces. Like the default list, it is kept as one instance that
        /// LoadAndFillTablespaces clears and refills on each call.
        /// </summary>
        private ObservableCollection<string> temporaryTableSpaceInfo;

        /// <summary>
        /// Gets information about a system user
        /// </summary>
        /// <param name="adminConnection">A connection with administrative privileges</param>
        /// <param name="systemUserIdentifier">The connection identifier to connect to the actual user</param>
        /// <returns>Info about the system user</returns>
        public override SystemUserInfo GetSystemUserInfo([NotNull] Connection adminConnection, ConnectionIdentifier systemUserIdentifier)
        {
            // The admin connection is used for the existence, logon and main-user checks. The
            // version, by contrast, is read over a separate connection opened as the system user
            // itself.
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }

            // Null has already been rejected above, so this type test only turns away identifiers
            // for other database kinds; the Oracle subtype is needed because its UserName drives
            // the main-user lookup.
            if (!(systemUserIdentifier is ConnectionIdentifier.Oracle))
            {
                throw new ArgumentException("Only an Oracle connection identifier is valid.", "systemUserIdentifier");
            }

            var oraclIdentifier = systemUserIdentifier as ConnectionIdentifier.Oracle;

            // Five entries are created in advance and then filled in place by index: 0 system
            // user, 1 system package, 2 server version, 3 client version, 4 main users. The
            // branches below address the entries only by these indices, so the order of the
            // inserts must not change.
            var entries = new ObservableCollection<InformationCollectionEntry>(new List<InformationCollectionEntry>(5));
            bool exists;
            entries.Insert(0, new InformationCollectionEntry { Key = Resources.TopobaseSystemUser });
            entries.Insert(1, new InformationCollectionEntry { Key = Resources.TopobaseSystemPackage });
            entries.Insert(2, new InformationCollectionEntry { Key = Resources.TopobaseServerVersion });
            entries.Insert(3, new InformationCollectionEntry { Key = Resources.TopobaseClientVersion });
            entries.Insert(4, new InformationCollectionEntry { Key = Resources.TopobaseMainUser });
            // The newest data model version this client knows. It is passed to SystemUserInfo and
            // compared below with the version read from the server.
            var latestClientVersion = (VersionNumber)SystemUserDataModel.GetLatestDataModelVersion();
            // retVal is created before any query runs. Afterwards only its CurrentDataModelVersion
            // is set; the remaining work fills the entry objects created above.
            var retVal = new SystemUserInfo(latestClientVersion, entries);

            // The client-version entry does not depend on the database. It is Ok in every outcome
            // and is therefore filled before the existence check.
            entries[3].Value = this.LatestVersionReleaseString;
            entries[3].Status = InformationStatus.Ok;
            // Three outcomes follow. If the model is missing, the database entries get
            // not-installed texts. If it exists but the logon fails, the logon error is shown and
            // the rest is Unknown. If it exists and the logon works, the version and main users
            // are read.
            exists = this.IndustryModelExists(adminConnection, systemUserIdentifier);
            if (exists)
            {
                string message;
                // CanConnect first asks the provider whether the account exists and then really
                // opens a connection with the identifier's credentials. message carries the
                // database error text on failure and is null on success.
                bool canConnect = this.CanConnect(adminConnection, oraclIdentifier, out message);
                if (canConnect)
                {
                    entries[0].Status = InformationStatus.Ok;
                    entries[0].Value = Resources.Installed;
                    string serverVersionReleaseString;
                    // Returns null, together with a null release string, when the separate
                    // connection cannot be opened or the read raises a database error.
                    VersionNumber serverVersion = this.GetCurrentTopobaseVersion(oraclIdentifier, out serverVersionReleaseString);
                    retVal.CurrentDataModelVersion = serverVersion;
                    // The release string is kept only when it agrees with the numeric version. If
                    // the numbers differ but the server reports the client's release string, the
                    // string is dropped so the number is shown instead. If the numbers match but
                    // the strings differ, the client's release string is shown. Example: the
                    // server reports the client's release string for a different number, so the
                    // entry later shows serverVersion.ToString().
                    if (latestClientVersion != serverVersion && string.Equals(this.LatestVersionReleaseString, serverVersionReleaseString, StringComparison.CurrentCultureIgnoreCase))
                    {
                        serverVersionReleaseString = null;
                    }
                    else if (latestClientVersion == serverVersion && !string.Equals(this.LatestVersionReleaseString, serverVersionReleaseString, StringComparison.CurrentCultureIgnoreCase))
                    {
                        serverVersionReleaseString = this.LatestVersionReleaseString;
                    }

                    // A null version means it could not be read at all, so the system package
                    // counts as not loaded and the version as not found.
                    if (serverVersion != null)
                    {
                        entries[1].Status = InformationStatus.Ok;
                        entries[1].Value = Resources.Loaded;
                        // The status depends on VersionNumber.CompatibleWith rather than on
                        // equality, so a server version that differs from the client version can
                        // still be shown as Ok.
                        if (VersionNumber.CompatibleWith(latestClientVersion, serverVersion))
                        {
                            entries[2].Status = InformationStatus.Ok;
                        }
                        else
                        {
                            entries[2].Status = InformationStatus.Attention;
                        }

                        // If no release string is left after the checks above, the numeric version
                        // is used instead, so the version entry never shows an empty text.
                        if (string.IsNullOrEmpty(serverVersionReleaseString))
                        {
                            serverVersionReleaseString = serverVersion.ToString();
                        }

                        entries[2].Value = serverVersionReleaseString;
                    }
                    else
                    {
                        entries[1].Status = InformationStatus.Attention;
                        entries[1].Value = Resources.NotLoaded;
                        entries[2].Status = InformationStatus.Attention;
                        entries[2].Value = Resources.VersionNotFound;
                    }

                    // Main users are looked up over the admin connection by the system user's
                    // name; GetMainUserNames upper-cases that name before binding it.
                    var mainUserNames = GetMainUserNames(oraclIdentifier.UserName, adminConnection);
                    // Each name is appended together with a trailing separator, and the else
                    // branch below strips the last one. Example: names A and B build "A, B, ",
                    // which is cut by two characters to "A, B".
                    string mainUsers = string.Empty;
                    foreach (string mainUser in mainUserNames)
                    {
                        mainUsers += mainUser + ", ";
                    }

                    if (mainUserNames.Count == 0)
                    {
                        entries[4].Status = InformationStatus.Attention;
                        entries[4].Value = Resources.NoUserFound;
                    }
                    else
                    {
                        entries[4].Status = InformationStatus.Ok;
                        // This is reached only when at least one name was appended, so the string
                        // is always at least as long as the separator being removed.
                        entries[4].Value = mainUsers.Substring(0, mainUsers.Length - ", ".Length);
                    }
                }
                else
                {
                    entries[0].Status = InformationStatus.Attention;
                    // A null or empty message is shown as an invalid password; any other message
                    // from CanConnect is shown as it came back.
                    if (string.IsNullOrEmpty(message))
                    {
                        entries[0].Value = Resources.ThePasswordIsInvalid;
                    }
                    else
                    {
                        entries[0].Value = message;
                    }

                    // Without a working logon, the package, version and main users are not queried
                    // at all, so their entries read Unknown with Attention status.
                    entries[1].Status = InformationStatus.Attention;
                    entries[1].Value = Resources.Unknown;
                    entries[2].Status = InformationStatus.Attention;
                    entries[2].Value = Resources.Unknown;
                    entries[4].Status = InformationStatus.Attention;
                    entries[4].Value = Resources.Unknown;
                }
            }
            else
            {
                // No model was found, so every database entry gets a not-installed, not-loaded or
                // not-found text, and no further connection is opened.
                entries[0].Status = InformationStatus.Attention;
                entries[0].Value = Resources.NotInstalled;
                entries[1].Status = InformationStatus.Attention;
                entries[1].Value = Resources.NotLoaded;
                entries[2].Status = InformationStatus.Attention;
                entries[2].Value = Resources.VersionNotFound;
                entries[4].Status = InformationStatus.Attention;
                entries[4].Value = Resources.NoUserFound;
            }

            return retVal;
        }

        /// <summary>
        /// Reads the DBA_USERS row for the name and reports three things: whether it exists,
        /// whether a lock date is set, and whether the expiry date is today or earlier. The admin
        /// connection needs read access to DBA_USERS; query errors are not caught here.
        /// </summary>
        public override void SystemUserStatus([NotNull] Connection adminConnection, string userName, out bool exists, out bool locked, out bool passwordExpired)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }

            // All outputs start as false, so when no row matches, the user is reported as not
            // existing, not locked and not expired.
            exists = false;
            locked = false;
            passwordExpired = false;

            using (var command = adminConnection.CreateCommand())
            {
                // Applying upper() to the column and ToUpperInvariant to the bound value makes the
                // name match case-insensitive on both sides.
                command.CommandText = "select USERNAME, LOCK_DATE, EXPIRY_DATE from DBA_USERS where upper(USERNAME) = :UserName";
                command.Parameters.Add("UserName", userName.ToUpperInvariant());
                using (var dataReader = command.ExecuteReader())
                {
                    // If upper-casing makes more than one name match, a flag set by any of those
                    // rows stays set, because no row ever clears one.
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull("USERNAME"))
                        {
                            exists = true;
                        }

                        // Any non-null LOCK_DATE counts as locked; the date itself is never
                        // compared with the current time.
                        if (!dataReader.IsDBNull("LOCK_DATE"))
                        {
                            locked = true;
                        }

                        if (!dataReader.IsDBNull("EXPIRY_DATE"))
                        {
                            // Index 2 is EXPIRY_DATE in the select list above, so reordering those
                            // columns would make this read the wrong field.
                            DateTime expiryDate = dataReader.GetDateTime(2);
                            // An expiry that falls on today already counts as expired. Example: an
                            // expiry today at 23:00, checked at 09:00, has the same date, so
                            // passwordExpired is true. The comparison uses the local clock of the
                            // client machine.
                            if (expiryDate.Date.Equals(DateTime.Now.Date) || expiryDate.Date < DateTime.Now.Date)
                            {
                                passwordExpired = true;
                            }
                        }    
                    }
                }
            }
        }

        /// <summary>
        /// Test if topobase user exists
        /// </summary>
        /// <param name="adminConnection">Connection to admin user</param>
        /// <param name="topobaseUserName">Topobase user name</param>
        /// <returns>
        /// True if the user exists
        /// </returns>
        [Obsolete("Use IndustryModelExists method with ConnectionIdentifier instead")]
        public override bool TopobaseUserExists([NotNull] Connection adminConnection, string topobaseUserName)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            // A null or empty name returns false without any query and without throwing.
            if (string.IsNullOrEmpty(topobaseUserName))
            {
                return false;
            }

            // Wraps the bare name in a new Oracle identifier so the identifier-based
            // IndustryModelExists can be reused. Only UserName is set; every other property keeps
            // the value Create gives it.
            ConnectionIdentifier.Oracle oracleTopobaseConnectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
            oracleTopobaseConnectionIdentifier.UserName = topobaseUserName;
            return this.IndustryModelExists(adminConnection, oracleTopobaseConnectionIdentifier);
        }

        /// <summary>
        /// Gets information about the spatial system user for the specified <paramref name="spatialConnectionIdentifier"/> username
        /// </summary>
        /// <param name="adminConnection">An admin connection</param>
        /// <param name="spatialConnectionIdentifier">A connection identifier used to check the spatial user informations</param>
        /// <returns>An <see cref="InformationCollectionEntry"/> collection of different information fields about the spatial system user and its capabilities</returns>
        [NotNull]
        public ObservableCollection<InformationCollectionEntry> GetMdsysUserInfo([NotNull] Connection adminConnection, [NotNull]ConnectionIdentifier.Oracle spatialConnectionIdentifier)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (spatialConnectionIdentifier == null)
            {
                throw new ArgumentNullException("spatialConnectionIdentifier");
            }

            // Entries are appended in a fixed order: spatial user, locked, password expired, SDO
            // API package, SDO API version. Both branches below produce these same five keys in
            // this order.
            var entries = new ObservableCollection<InformationCollectionEntry>();

            bool exists;
            bool locked;
            bool passwordExpired;
            // Existence, lock state and expiry are all read from DBA_USERS through the admin
            // connection, not through the spatial user's own login.
            this.SystemUserStatus(adminConnection, spatialConnectionIdentifier.UserName, out exists, out locked, out passwordExpired);
            if (exists)
            {
                entries.Add(new InformationCollectionEntry
                {
                    Key = Resources.SpatialSystemUser,
                    Value = Resources.Installed,
                    Status = InformationStatus.Ok
                });
                string errorMessage;
                // The Ok entry is replaced rather than edited. RemoveAt(0) drops the only entry
                // added so far, so Add puts the Attention entry back in first place and the order
                // stays intact.
                if (!this.CanConnect(adminConnection, spatialConnectionIdentifier, out errorMessage))
                {
                    entries.RemoveAt(0);
                    entries.Add(new InformationCollectionEntry
                    {
                        Key = Resources.SpatialSystemUser,
                        Value = Resources.ThePasswordIsInvalid,
                        Status = InformationStatus.Attention
                    });
                }

                if (locked)
                {
                    entries.Add(new InformationCollectionEntry
                    {
                        Key = Resources.UserLocked,
                        Value = Resources.Yes,
                        Status = InformationStatus.Attention
                    });
                }
                else
                {
                    entries.Add(new InformationCollectionEntry
                    {
                        Key = Resources.UserLocked,
                        Value = Resources.No,
                        Status = InformationStatus.Ok
                    });
                }

                if (passwordExpired)
                {
                    entries.Add(new InformationCollectionEntry
                    {
                        Key = Resources.PasswordExpired,
                        Value = Resources.Yes,
                        Status = InformationStatus.Attention
                    });
                }
                else
                {
                    entries.Add(new InformationCollectionEntry
                    {
                        Key = Resources.PasswordExpired,
                        Value = Resources.No,
                        Status = InformationStatus.Ok
                    });
                }

                string sdoApiVersion = null;
                // The SDO API version is queried only when the spatial user is neither locked nor
                // expired, and the query runs on the admin connection.
                if (!locked && !passwordExpired)
                {
                    sdoApiVersion = GetSdoAPIVersion(adminConnection);
                    if (!string.IsNullOrEmpty(sdoApiVersion))
                    {
                        entries.Add(
                            new InformationCollectionEntry
                            {
                                Key = Resources.SdoApiPackage,
                                Value = Resources.Loaded,
                                Status = InformationStatus.Ok
                            });

                        entries.Add(
                            new InformationCollectionEntry
                            {
                                Key = Resources.SdoApiVersion,
                                Value = sdoApiVersion,
                                Status = InformationStatus.Ok
                            });
                    }
                }

                // Reached both when the query was skipped, leaving sdoApiVersion null, and when it
                // returned nothing. Both cases report the package as not loaded and the version as
                // not found.
                if (string.IsNullOrEmpty(sdoApiVersion))
                {
                    entries.Add(
                        new InformationCollectionEntry
                        {
                            Key = Resources.SdoApiPackage,
                            Value = Resources.NotLoaded,
                            Status = InformationStatus.Attention
                        });
                    entries.Add(
                        new InformationCollectionEntry
                        {
                            Key = Resources.SdoApiVersion,
                            Value = Resources.VersionNotFound,
                            Status = InformationStatus.Attention
                        });
                }
            }
            else
            {
                // Without the user, every other field is unknown and is shown as a dash with
                // Attention status, so the list still has five rows.
                entries.Add(
                    new InformationCollectionEntry
                    {
                        Key = Resources.SpatialSystemUser,
                        Value = Resources.NotFound,
                        Status = InformationStatus.Attention
                    });
                entries.Add(
                    new InformationCollectionEntry
                    {
                        Key = Resources.UserLocked,
                        Value = "-",
                        Status = InformationStatus.Attention
                    });
                entries.Add(
                    new InformationCollectionEntry
                    {
                        Key = Resources.PasswordExpired,
                        Value = "-",
                        Status = InformationStatus.Attention
                    });
                entries.Add(
                    new InformationCollectionEntry
                    {
                        Key = Resources.SdoApiPackage,
                        Value = "-",
                        Status = InformationStatus.Attention
                    });
                entries.Add(
                    new InformationCollectionEntry
                    {
                        Key = Resources.SdoApiVersion,
                        Value = "-",
                        Status = InformationStatus.Attention
                    });
            }

            return entries;
        }

        /// <summary>
        /// Gets the current version of the SDO API
        /// </summary>
        /// <param name="privilegedConnection">A connection to a system user with at least read access rights on dba_objects, dba_users and dba_synonyms</param>
        /// <returns>The current version of the SDO API</returns>
        [CanBeNull]
        private static string GetSdoAPIVersion([NotNull]Connection privilegedConnection)
        {
            // Reads SDO_VERSION through DUAL. A MissingOrInvalidColumnNameException from this
            // query is swallowed and reported as null, which GetMdsysUserInfo shows as package not
            // loaded; other database exceptions reach the caller.
            using (var command = new Command("select SDO_VERSION from DUAL", privilegedConnection))
            {
                try
                {
                    object result = command.ExecuteScalar();
                    if (result != null)
                    {
                        return (string)result;
                    }
                }
                catch (DbException.MissingOrInvalidColumnNameException)
                {
                }

                return null;
            }
        }

        /// <summary>
        /// Test if the specified user exists in the database able to connect to the database
        /// </summary>
        /// <param name="adminConnection">A connection with administrative privileges</param>
        /// <param name="oracleConnectionIdentifier">An oracle connection identifier to test against</param>
        /// <returns>
        /// True if the user exists and is able to connect to the database
        /// </returns>
        private static bool DatabaseUserExists([NotNull] Connection adminConnection, [NotNull] ConnectionIdentifier oracleConnectionIdentifier)
        {
            // The provider factory picks the database-info implementation for this connection, so
            // existence is decided there rather than by a query in this class.
            IDatabaseInfo databaseInfo = Factory.GetInstance(adminConnection).CreateDatabaseInfo(adminConnection);
            return databaseInfo.UserExists(oracleConnectionIdentifier);
        }

        /// <summary>
        /// Test if the given user is locked
        /// </summary>
        /// <param name="adminConnection">A <see cref="Connection"/> to an administrator</param>
        /// <param name="identifier">The connection identifier of the system user to test</param>
        /// <returns>True if the user is locked</returns>
        /// <exception cref="ArgumentNullException"><paramref name="adminConnection"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException"><paramref name="identifier"/> is no Oracle connection identifier</exception>
        /// <exception cref="MissingPrivilegesException">The admin connection is not allowed to execute the Sql statement</exception>
        /// <exception cref="DatabaseException">Any other database communcation error</exception>
        public override bool DatabaseUserIsLocked([NotNull] Connection adminConnection, ConnectionIdentifier identifier)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            // A null identifier also fails this type test, so null raises ArgumentException here,
            // not ArgumentNullException.
            if (!(identifier is ConnectionIdentifier.Oracle))
            {
                throw new ArgumentException("Only an Oracle connection identifier is valid.", "identifier");
            }

            var oracleConnectionIdentifier = identifier as ConnectionIdentifier.Oracle;
            bool retVal = false;
            // An empty user name returns false without running a query.
            if (string.IsNullOrEmpty(oracleConnectionIdentifier.UserName))
            {
                return false;
            }

            using (var command = adminConnection.CreateCommand())
            {
                // Uses the same case-insensitive match as SystemUserStatus; any matching row with
                // a non-null LOCK_DATE makes the result true.
                command.CommandText = "select LOCK_DATE from DBA_USERS where upper(USERNAME) = :UserName";
                command.Parameters.Add("UserName", oracleConnectionIdentifier.UserName.ToUpperInvariant());
                using (var dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull("LOCK_DATE"))
                        {
                            retVal = true;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns a collection of all system users using an admin connection.
        /// </summary>
        /// <param name="adminConnection">The admin <see cref="Connection"/>.</param>
        /// <returns>A collection of <see cref="ConnectionIdentifier"/> containing the identifier of the found system users.</returns>
        [NotNull]
        public override ObservableCollection<ConnectionIdentifier> GetSystemUsers([NotNull] Connection adminConnection)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            // A schema counts as a system user only when all four markers exist: a STRUCTURE
            // package, the Java class named below, a VERSION table, and a VERSION_NUMBER column in
            // that table. Because the ALL_* views are read, only schemas whose objects the admin
            // account can see are found.
            using (var command = new Command(
                    @"select distinct USERNAME
from ALL_USERS A
where exists (
  select 1 from ALL_OBJECTS where OWNER = A.USERNAME and OBJECT_NAME = 'STRUCTURE' and OBJECT_TYPE = 'PACKAGE')
and exists (
  select 1 from ALL_OBJECTS where OWNER = A.USERNAME and OBJECT_NAME = 'topobase/management/Structure' and OBJECT_TYPE = 'JAVA CLASS')
and exists (
  select 1 from ALL_TABLES where OWNER = A.USERNAME and TABLE_NAME = 'VERSION')
and exists (
  select 1 from ALL_TAB_COLUMNS where OWNER = A.USERNAME and TABLE_NAME = 'VERSION' and COLUMN_NAME = 'VERSION_NUMBER') order by USERNAME",
                    adminConnection
                    ))
            {
                using (var dataReader = command.ExecuteReader())
                {
                    var retVal = new ObservableCollection<ConnectionIdentifier>();

                    while (dataReader.Read())
                    {
                        // Each result starts as a clone of the admin identifier, so connection
                        // settings carry over; then the user name is replaced and the admin's
                        // password and SYSDBA flag are cleared. The cast throws
                        // InvalidCastException when the admin identifier is not an Oracle one.
                        var identifier = (ConnectionIdentifier.Oracle)adminConnection.Identifier.Clone();
                        identifier.UserName = dataReader.GetString(0);
                        identifier.Password = null;
                        identifier.AsSysDba = false;
                        retVal.Add(identifier);
                    }

                    return retVal;
                }
            }
        }

        /// <summary>
        /// Gets the current version number on the server
        /// </summary>
        /// <param name="systemUserIdentifier">Database connection to get the current version for</param>
        /// <param name="versionReleaseString">The long version string of the exact version or empty if the version can not be retrieved exactly</param>
        /// <returns>The current DataModel version on the server side</returns>
        /// <remarks>
        /// If the current version on the server cannot be retrieved <c>null</c> will be returned
        /// </remarks>
        [CanBeNull]
        internal VersionNumber GetCurrentTopobaseVersion([NotNull] ConnectionIdentifier.Oracle systemUserIdentifier, [CanBeNull] out string versionReleaseString)
        {
            // Opens its own SysConnection with the system user's identifier; the using block
            // disposes it on every exit, including the error paths.
            using (var oracleConnection = new SysConnection(systemUserIdentifier))
            {
                try
                {
                    oracleConnection.Open();
                    if (oracleConnection.IsOpen)
                    {
                        // The version number and the release string are both read through the
                        // system user's connection.
                        var retVal = oracleConnection.GetCurrentDataModelVersion(out versionReleaseString);

                        // When the database holds no release string, a registered data model
                        // service may map the numeric version to a release name. If no such
                        // service is registered, the string stays as it was.
                        if (string.IsNullOrEmpty(versionReleaseString))
                        {
                            IDataModelService dataModelSerivce;
                            if (ServiceRegistry.GlobalServices.TryGetService(out dataModelSerivce))
                            {
                                versionReleaseString = dataModelSerivce.GetLegacyReleaseStringForSystemUserVersion(retVal);
                            }
                        }
                        
                        return retVal;
                    }

                    // Open() returned but the connection is not open, so both outputs become null.
                    versionReleaseString = null;
                    return null;
                }
                catch (DbException.DatabaseException ex)
                {
                    // A database error while opening or reading is turned into a null version, so
                    // GetSystemUserInfo reports the package as not loaded instead of failing.
                    versionReleaseString = null;
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets a list of names of all main users for the specified system user
        /// </summary>
        /// <param name="systemUserName">
        /// A system user name.
        /// </param>
        /// <param name="adminConnection">
        /// A connection with administrative privileges
        /// </param>
        /// <returns>A list of all main user names</returns>
        [NotNull]
        private static List<string> GetMainUserNames([NotNull] string systemUserName, [NotNull] Connection adminConnection)
        {
            using (var command = adminConnection.CreateCommand())
            {
                // Fills the three placeholders with the tables a main user's synonyms must point
                // at; a synonym to any one of them is enough.
                command.CommandText = string.Format(CultureInfo.InvariantCulture, sqlGetMainUsers, "TB_DOCUMENT", "TB_WORKSPACE", "TB_USER");
                // Upper-cased because the query compares upper(TABLE_OWNER) with the bound value.
                command.Parameters.Add("SystemUser", systemUserName.ToUpperInvariant());
                using (var dataReader = command.ExecuteReader())
                {
                    var retVal = new List<string>();
                    while (dataReader.Read())
                    {
                        // Rows arrive sorted by owner, so the returned list keeps that order for
                        // the joined text and for GetRestrictedUsers.
                        retVal.Add((string)dataReader[0]);
                    }

                    return retVal;
                }
            }
        }

        /// <summary>
        /// Gets all the tablespaces from the specified connection and adds them as 
        /// default and temporary tablespaces to the corresponding collections
        /// </summary>
        /// <param name="oracleConnection">
        /// The connection parameters.
        /// </param>
        private void LoadAndFillTablespaces([NotNull] Connection oracleConnection)
        {
            // Both collections keep their identity across calls: each is created once and
            // afterwards only cleared and refilled, so collections handed out earlier reflect
            // every reload.
            if (defaultTableSpaceInfo == null)
            {
                defaultTableSpaceInfo = new ObservableCollection<string>();
            }
            else
            {
                defaultTableSpaceInfo.Clear();
            }

            if (temporaryTableSpaceInfo == null)
            {
                temporaryTableSpaceInfo = new ObservableCollection<string>();
            }
            else
            {
                this.temporaryTableSpaceInfo.Clear();
            }

            // Opens the connection only when needed and leaves it open afterwards; the caller
            // keeps ownership of it.
            if (!oracleConnection.IsOpen)
            {
                oracleConnection.Open();
            }

            // user_tablespaces lists the tablespaces the connected user can see. CONTENTS decides
            // which list a name goes into, and rows with a null column or any other CONTENTS value
            // are skipped.
            using (var command = new Command("select TABLESPACE_NAME, CONTENTS from user_tablespaces order by TABLESPACE_NAME", oracleConnection))
            using (var dataReader = command.ExecuteReader())
            {
                while (dataReader.Read())
                {
                    if (!dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                    {
                        // The ordinal comparison is exact and case-sensitive, so it matches only
                        // the upper-case values written here.
                        if (string.Compare(dataReader.GetString(1), "PERMANENT", StringComparison.Ordinal) == 0)
                        {
                            this.defaultTableSpaceInfo.Add(dataReader.GetString(0));
                        }
                        else if (string.Compare(dataReader.GetString(1), "TEMPORARY", StringComparison.Ordinal) == 0)
                        {
                            this.temporaryTableSpaceInfo.Add(dataReader.GetString(0));
                        }
                    }
                }
            }

            // An empty list gets a single not-found text in its place, so neither collection is
            // ever returned empty.
            if (this.defaultTableSpaceInfo.Count == 0)
            {
                this.defaultTableSpaceInfo.Add(Resources.NoDefaultTablespaceFound);
            }

            if (this.temporaryTableSpaceInfo.Count == 0)
            {
                this.temporaryTableSpaceInfo.Add(Resources.NoTemporaryTablespaceFound);
            }
            else
            {
                this.defaultTableSpaceInfo.Add(Resources.NoDefaultTablespaceFound);
                this.temporaryTableSpaceInfo.Add(Resources.NoTemporaryTablespaceFound);
            }
        }

        /// <summary>
        /// Gets default table spaces
        /// </summary>
        /// <param name="connection">
        /// The connection parameters.
        /// </param>
        /// <returns>
        /// The collection of all default table spaces
        /// </returns>
        [NotNull]
        public ObservableCollection<string> GetDefaultTableSpaceInfo([NotNull] Connection connection)
        {
            // Every call queries both tablespace kinds again, so calling the temporary getter
            // afterwards also rebuilds the collection returned here.
            this.LoadAndFillTablespaces(connection);
            return this.defaultTableSpaceInfo;
        }

        /// <summary>
        /// Gets temporary table spaces
        /// </summary>
        /// <param name="connection">
        /// The connection parameters.
        /// </param>
        /// <returns>
        /// The collection of all temporary table spaces
        /// </returns>
        [NotNull]
        public ObservableCollection<string> GetTemporaryTableSpaceInfo([NotNull] Connection connection)
        {
            // Reloads both lists as well; a collection obtained earlier from
            // GetDefaultTableSpaceInfo is refreshed by this call too.
            this.LoadAndFillTablespaces(connection);
            return this.temporaryTableSpaceInfo;
        }

        /// <summary>
        /// Returns a collection of all restricted users using an admin connection.
        /// </summary>
        /// <param name="systemUserIdentifier">A Oracle connection identifier referring to a system user.</param>
        /// <param name="adminConnection">The admin <see cref="Connection"/>.</param>
        /// <returns>
        /// A collection of <see cref="ConnectionIdentifier"/> containing the identifier of the found restricted
        /// users.
        /// </returns>
        public override ObservableCollection<ConnectionIdentifier> GetRestrictedUsers(ConnectionIdentifier systemUserIdentifier, [NotNull] Connection adminConnection)
        {
            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }

            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            // Null has already been rejected, so this test only turns away identifiers for other
            // database kinds.
            if (!(systemUserIdentifier is ConnectionIdentifier.Oracle))
            {
                throw new ArgumentException("The system connection identifier is not to an Oracle database.", "systemUserIdentifier");
            }

            var oracleSystemUserIdentifier = systemUserIdentifier as ConnectionIdentifier.Oracle;

            var retVal = new ObservableCollection<ConnectionIdentifier>();
            // An empty system user name yields an empty collection without any query.
            if (!string.IsNullOrEmpty(oracleSystemUserIdentifier.UserName))
            {
                foreach (string userName in GetMainUserNames(oracleSystemUserIdentifier.UserName, adminConnection))
                {
                    // Each identifier is created fresh rather than cloned: only the user name and
                    // the system user's service name are set, and no password is carried over.
                    var oracleConnectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
                    oracleConnectionIdentifier.UserName = userName;
                    oracleConnectionIdentifier.Password = null;
                    oracleConnectionIdentifier.ServiceName = oracleSystemUserIdentifier.ServiceName;
                    retVal.Add(oracleConnectionIdentifier);
                }
            }

            return retVal;
        }
        
        /// <summary>
        /// Test if the specified user can connect to the database. 
        /// </summary>
        /// <param name="adminConnection">The administrative connection.</param>
        /// <param name="oracleConnectionIdentifier">
        /// The connection identifier.
        /// </param>
        /// <param name="errorMessage">If the can not be connected a description is listed in this string. If the user can be connected the string is <c>null</c>.</param>
        /// <returns>
        /// True if the user exists and is able to connect to the database
        /// </returns>
        internal bool CanConnect([NotNull] Connection adminConnection, [NotNull] ConnectionIdentifier oracleConnectionIdentifier, [CanBeNull] out string errorMessage)
        {
            // A missing user is reported with a fixed text before any logon is tried, so the
            // database's own logon error appears only for users that exist.
            bool userExists = DatabaseUserExists(adminConnection, oracleConnectionIdentifier);

            if (!userExists)
            {
                errorMessage = Resources.UserNotExists;
                return false;
            }

            try
            {
                // The trial connection is disposed right after it opens; success means the
                // credentials and the account state allowed a logon. Only DatabaseException is
                // caught, so other exception types reach the caller.
                using (var connection = new Connection(oracleConnectionIdentifier))
                {
                    connection.Open();
                    errorMessage = null;
                    return true;
                }
            }
            catch (DbException.DatabaseException ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Tests if the specified <paramref name="documentUserIdentifier"/> connection identifier identifies a guest user
        /// </summary>
        /// <param name="documentUserIdentifier">The connection identifier of the document user</param>
        /// <param name="adminConnection">A connection with administrative privileges</param>
        /// <returns>True if the specified <paramref name="documentUserIdentifier"/> identifies a guest user otherwise false</returns>
        /// <exception cref="ArgumentNullException">adminConnection or  documentUserIdentifier is <c>null</c></exception>
        /// <exception cref="ArgumentException">documentUserIdentifier is no Oracle connection identifier</exception>
        public override bool IsGuestUser(ConnectionIdentifier documentUserIdentifier, [NotNull] Connection adminConnection)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            if (documentUserIdentifier == null)
            {
                throw new ArgumentNullException("documentUserIdentifier");
            }

            if (!(documentUserIdentifier is ConnectionIdentifier.Oracle))
            {
                throw new ArgumentException("Only an Oracle connection identifier is valid.", "documentUserIdentifier");
            }

            ConnectionIdentifier.Oracle oracleUser = documentUserIdentifier as ConnectionIdentifier.Oracle;

            bool isGuestUser;

            using (var command = adminConnection.CreateCommand())
            {
                // First test: a user that owns no table visible in ALL_TABLES counts as a guest,
                // and the CASE returns 1 for that. The bound name is upper-cased so it can match
                // stored owner names.
                command.CommandText = "select case when exists (select 1 from ALL_TABLES where OWNER = :UserName) then 0 else 1 end from DUAL";
                command.Parameters.Add("UserName", oracleUser.UserName.ToUpper());
                // Convert.ToInt32 accepts whichever numeric type the provider returns for the CASE
                // value; any non-zero value means guest.
                isGuestUser = Convert.ToInt32(command.ExecuteScalar()) != 0;
            }

            // A user that owns tables gets a second test: holding the guest security role named in
            // the query also makes it a guest. DBA_ROLE_PRIVS lists only direct grants. Example: a
            // user with tables and that role gets 0 from the first query and 1 from the second, so
            // the result is true.
            if (!isGuestUser)
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = "select case when exists (select 1 from DBA_ROLE_PRIVS where GRANTED_ROLE='TOPOBASE_SECURITY_GUEST' AND GRANTEE = :UserName) then 1 else 0 end from DUAL";
                    command.Parameters.Add("UserName", oracleUser.UserName.ToUpper());
                    isGuestUser = Convert.ToInt32(command.ExecuteScalar()) != 0;
                }
            }

            return isGuestUser;
        }

        /// <summary>
        /// Returns true, when the ClientServer database provider supports a restricted user concept
        /// </summary>
        public override bool SupportsRestrictedUser
        {
            // Constant true for this provider; GetRestrictedUsers supplies the main users of a
            // system user as its restricted users.
            get { return true; }
        }

        /// <summary>
        /// Checks for certain privileges of the user contained in the adminConnection
        /// </summary>
        /// <param name="adminConnection">A connection with administrative privileges to check</param>
        /// <param name="connectionIdentifier">The identifier to connect to the system user</param>
        /// <param name="privilege">the admin user the specified privileges for</param>
        /// <param name="error">The error details if any</param>
        /// <returns>
        /// True, if adminConnection has all requierd privileges for the privilege specified, otherwise false and an message about the missing privileges in error parameter
        /// </returns>
        /// <exception cref="ArgumentNullException">adminConnection is null</exception>
        /// <exception cref="ArgumentException">adminConnection.Identifier is no ConnectionIdentifier.Oracle, because an Oracle connection identifier is required</exception>
        public override bool HasRequiredPrivilegesTo(Connection adminConnection, [CanBeNull] ConnectionIdentifier connectionIdentifier, AdminUserPrivilegeTo privilege, out string error)
        {
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }

            // The Oracle identifier is required because both checkers cast to it and read AsSysDba
            // and UserName from it.
            if (!(adminConnection.Identifier is ConnectionIdentifier.Oracle))
            {
                throw new ArgumentException("connection.Identifier must be a ConnectionIdentifier.Oracle to perform this Operation", "adminConnection");
            }

            // The checkers run their queries on this connection as it is and never open it
            // themselves.
            if (!(adminConnection.IsOpen))
            {
                throw new ArgumentException("connection must be open in order to check for required privileges", "adminConnection");
            }

            switch (privilege)
            {
                case AdminUserPrivilegeTo.CreateSystemUser:
                    return CheckForCreateSystemUserPrivileges(adminConnection, out error);
                case AdminUserPrivilegeTo.DropUser:
                    return CheckForDropUserPrivileges(adminConnection, out error);
                // Any other privilege kind has no check here and succeeds with a null error.
                default:
                    error = null;
                    return true;
            }
        }

        /// <summary>
        /// Decides whether the admin may drop users: a SYSDBA login passes at once. Otherwise the
        /// PROPERTY of the DROP USER row in SYSTEM_PRIVILEGE_MAP must be above zero. Database
        /// errors are logged, and the generic privilege-check failure text is returned.
        /// </summary>
        private static bool CheckForDropUserPrivileges([NotNull] Connection adminConnection, [CanBeNull] out string error)
        {
            var oracleIdentifier = (ConnectionIdentifier.Oracle)adminConnection.Identifier;
            var currentUser = oracleIdentifier.UserName == null ? "" : oracleIdentifier.UserName;

            // SYSDBA logins succeed without running any query.
            if (oracleIdentifier.AsSysDba)
            {
                error = null;
                return true;
            }

            try
            {
                string sql = "select PROPERTY from system_privilege_map where name ='DROP USER' ";
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = sql;

                    using (var dataReader = command.ExecuteReader())
                    {
                        // No row, or a PROPERTY of zero or below, falls through to the drop-user
                        // error text.
                        if (dataReader.Read())
                        {
                            var propertyField = dataReader.GetInt32(0);

                            if (propertyField > 0)
                            {
                                error = null;
                                return true;
                            }
                        }
                    }
                }

                error = Resources.ErrorMessageDropUser;
                return false;
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs a fixed chain of checks and returns at the first failure with its own error text.
        /// In order: public DBMS_RLS synonym, grantable EXECUTE on DBMS_RLS, each listed system
        /// privilege, SYS.V_$SESSION present, grantable SELECT on it, public V$SESSION synonym,
        /// access to DBA_USERS and DBA_ROLES, and the main role with admin option if that role
        /// exists. Each step catches database exceptions, logs the message and returns the generic
        /// failure text.
        /// </summary>
        private static bool CheckForCreateSystemUserPrivileges([NotNull] Connection adminConnection, [CanBeNull] out string error)
        {
            var oracleIdentifier = (ConnectionIdentifier.Oracle)adminConnection.Identifier;
            var currentUser = oracleIdentifier.UserName == null ? "" : oracleIdentifier.UserName;

            // SYSDBA logins skip every check below.
            if (oracleIdentifier.AsSysDba)
            {
                error = null;
                return true;
            }

            // Check for DBMS_RLS synonym
            try
            {
                // A null scalar is taken to mean no row, that is, no PUBLIC synonym named
                // DBMS_RLS, which fails the check with its own message.
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = "select owner from all_objects where object_name = 'DBMS_RLS' and object_type = 'SYNONYM' and owner = 'PUBLIC'";
                    var publicSynonymExists = command.ExecuteScalar();
                    if (publicSynonymExists == null)
                    {
                        error = Resources.ErrorMessageNoPublicDbmsRlsSynonym;
                        return false;
                    }
                }

                // Check for execute right on DBMS_RLS
                string sql = "select 1 from user_tab_privs where privilege = 'EXECUTE' and table_name = 'DBMS_RLS' and grantee = USER and grantable = 'YES'";
                // A direct grantable EXECUTE is looked for first; if none is found, a grantable
                // one through a role granted to the user is tried. Only when both miss is the
                // error formatted with the admin's user name.
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = sql;
                    var selectExecute = command.ExecuteScalar();
                    if (selectExecute == null)
                    {
                        sql = "select 1 from role_tab_privs a, user_role_privs b where a.table_name = 'DBMS_RLS' and a.privilege = 'EXECUTE' and a.grantable = 'YES' and a.role = b.granted_role";
                        command.CommandText = sql;
                        selectExecute = command.ExecuteScalar();
                        if (selectExecute == null)
                        {
                            error = string.Format(Resources.ErrorMessageNoExecuteGrantsOnDbmsRls, currentUser);
                            return false;
                        }
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            // Check for Oracle system privileges
            var requiredPrivileges = new Dictionary<string, bool?>
                                         {
                                             { "ALTER USER", true },
                                             { "CREATE SESSION", true },
                                             { "CREATE ANY CONTEXT", true },
                                             { "CREATE ANY SYNONYM", true },
                                             { "CREATE JOB", true },
                                             { "CREATE PROCEDURE", true },
                                             { "CREATE SEQUENCE", true },
                                             { "CREATE SYNONYM", true },
                                             { "CREATE TABLE", true },
                                             { "CREATE TRIGGER", true },
                                             { "CREATE TYPE", true },
                                             { "CREATE USER", true },
                                             { "CREATE VIEW", true },
                                             { "DROP USER", true },
                                             { "UNLIMITED TABLESPACE", true },
                                             { "CREATE ROLE", null }
                                         };

            // In requiredPrivileges, true requires the privilege with ADMIN OPTION, false would
            // require it without, and null accepts either. Only CREATE ROLE is null here; every
            // other entry needs admin option.
            try
            {
                foreach (KeyValuePair<string, bool?> requiredPrivilege in requiredPrivileges)
                {
                    // admin_option is compared with the literal YES or NO as stored in
                    // user_sys_privs.
                    string sqlBase = "select 1 from user_sys_privs where privilege = :privilege";
                    string sqlWithExplicitCheckForAdminOption = sqlBase + " and admin_option = :admin_option";

                    // 1st try direct privilege
                    using (var command = adminConnection.CreateCommand())
                    {
                        command.Parameters.Add(new DataParameter("privilege", DbDataType.String, requiredPrivilege.Key, ParameterDirection.Input));
                        // A null value leaves out the admin_option filter, so any grant of the
                        // privilege matches.
                        if (requiredPrivilege.Value != null)
                        {
                            command.CommandText = sqlWithExplicitCheckForAdminOption;
                            if (requiredPrivilege.Value.Value)
                            {
                                command.Parameters.Add(new DataParameter("admin_option", DbDataType.String, "YES", ParameterDirection.Input));
                            }
                            else
                            {
                                command.Parameters.Add(new DataParameter("admin_option", DbDataType.String, "NO", ParameterDirection.Input));
                            }
                        }
                        else
                        {
                            command.CommandText = sqlBase;
                        }

                        object result = command.ExecuteScalar();
                        // No direct grant was found, so the same privilege is looked for among the
                        // privileges of roles granted to the user, reusing this command.
                        if (result == null)
                        {
                            // 2nd try privilege from role
                            sqlBase = "select * from user_role_privs a, role_sys_privs b where a.username = user and a.granted_role = b.role and b.privilege = :privilege";
                            sqlWithExplicitCheckForAdminOption = sqlBase + " and b.admin_option = :admin_option";
                            command.Parameters.Add(new DataParameter("privilege", DbDataType.String, requiredPrivilege.Key, ParameterDirection.Input));
                            
                            if (requiredPrivilege.Value != null)
                            {
                                command.CommandText = sqlWithExplicitCheckForAdminOption;
                                if (requiredPrivilege.Value.Value)
                                {
                                    command.Parameters.Add(new DataParameter("admin_option", DbDataType.String, "YES", ParameterDirection.Input));
                                }
                                else
                                {
                                    command.Parameters.Add(new DataParameter("admin_option", DbDataType.String, "NO", ParameterDirection.Input));
                                }
                            }
                            else
                            {
                                command.CommandText = sqlBase;
                            }

                            result = command.ExecuteScalar();
                            if (result == null)
                            {
                                // The error text names the privilege and says whether admin option
                                // is needed. Example: a missing CREATE TABLE (true) uses the
                                // admin-option text, while a missing CREATE ROLE (null) uses the
                                // plain text.
                                error = string.Format(requiredPrivilege.Value.HasValue && requiredPrivilege.Value.Value ? Resources.ErrorMessageUserNeeds0WithAdminOptionPrivilege : Resources.ErrorMessageUserNeeds0Privilege, requiredPrivilege.Key);
                                return false;
                            }
                        }
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            // Check for existence of v_$session
            string query = "select 1 from all_objects where object_name = 'V_$SESSION' and owner = 'SYS'";
            // SYS must own a V_$SESSION object visible in all_objects; the next steps then require
            // a grantable SELECT on it and a public V$SESSION synonym.
            try
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = query;
                    var vSessionExists = command.ExecuteScalar();
                    if (vSessionExists == null)
                    {
                        error = Resources.ErrorMessageViewSysVSessionMissing;
                        return false;
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            // Check for select privileges on v_$session
            query = "select 1 from user_tab_privs where table_name = 'V_$SESSION' and owner = 'SYS' and grantee = USER and privilege = 'SELECT' and grantable = 'YES'";
            // As with DBMS_RLS, a direct grantable SELECT on SYS.V_$SESSION is looked for first
            // and then one through a role granted to the user.
            try
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = query;
                    var selectVSession = command.ExecuteScalar();
                    if (selectVSession == null)
                    {
                        query = "select 1 from role_tab_privs a, user_role_privs b where a.table_name = 'V_$SESSION' and a.owner = 'SYS' and a.privilege = 'SELECT' and a.grantable = 'YES' and a.role = b.granted_role";
                        command.CommandText = query;
                        selectVSession = command.ExecuteScalar();
                        if (selectVSession == null)
                        {
                            error = Resources.ErrorMessageNoGrantableSelectPrivilege;
                            return false;
                        }
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            // Check for the public synonym
            query = "select owner from all_objects where object_name = 'V$SESSION' and object_type = 'SYNONYM' and owner = 'PUBLIC'";
            // Only a PUBLIC synonym counts; a synonym in any other schema does not satisfy this
            // query.
            try
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = query;
                    var publicSynonymExists = command.ExecuteScalar();
                    if (publicSynonymExists == null)
                    {
                        error = Resources.ErrorMessagePublicSynonymVSessionMissing;
                        return false;
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            // The user needs privileges to select from dba_users for queries inside the guest user creation proc
            query = "select 1 from all_tab_privs a, user_role_privs b where a.privilege = 'SELECT' and a.table_name = 'DBA_USERS' and (a.grantor = user or a.grantee = user or (a.grantee = b.granted_role and b.username = user))";
            // Passes when all_tab_privs shows a SELECT grant on DBA_USERS that involves the user,
            // either as grantor, as grantee, or through one of its roles.
            try
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = query;
                    var selectExecute = command.ExecuteScalar();
                    if (selectExecute == null)
                    {
                        // Fallback: reading dba_users directly. If this read raises a database
                        // error, the catch below returns the generic failure text rather than the
                        // specific DBA_USERS message.
                        query = "select 1 from dba_users";
                        command.CommandText = query;
                        selectExecute = command.ExecuteScalar();
                        if (selectExecute == null)
                        {
                            error = Resources.ErrorMessageNoSelectGrantsOnViewDbaUsers;
                            return false;
                        }
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }
            
            // The user needs privileges to grant roles
            query = "select 1 from all_tab_privs a, user_role_privs b where a.table_name = 'DBA_ROLES' and (a.grantor = user or a.grantee = user or (a.grantee = b.granted_role and b.username = user))";
            // The same two-step test for DBA_ROLES, except that the grant query here does not
            // filter on the privilege type.
            try
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = query;
                    var selectExecute = command.ExecuteScalar();
                    if (selectExecute == null)
                    {
                        query = "select 1 from dba_roles";
                        command.CommandText = query;
                        selectExecute = command.ExecuteScalar();
                        if (selectExecute == null)
                        {
                            error = Resources.ErrorMessageCannotAccessViewDbaRoles;
                            return false;
                        }
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            // If the main role exists, it must be grantable with admin option.
            string sqlTbMainRoleExists = string.Format("select 1 from dba_roles where role = '{0}'", tbMainRoleName);
            // The admin-option test below runs only when the main role already exists; when it
            // does not, this step passes.
            bool tbMainRoleExists = false;
            try
            {
                using (var command = adminConnection.CreateCommand())
                {
                    command.CommandText = sqlTbMainRoleExists;
                    var selectExecute = command.ExecuteScalar();
                    if (selectExecute != null)
                    {
                        tbMainRoleExists = true;
                    }
                }
            }
            catch (DbException.DatabaseException ex)
            {
                error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                logger.Error(ex.Message);
                return false;
            }

            if (tbMainRoleExists)
            {
                // user_role_privs lists roles granted directly to the connected user, and the main
                // role must be held there with ADMIN OPTION.
                string sqlGrantTbMainRoleWithAdminOption = string.Format("select 1 from user_role_privs where granted_role = '{0}' and admin_option = 'YES'", tbMainRoleName);
                try
                {
                    using (var command = adminConnection.CreateCommand())
                    {
                        command.CommandText = sqlGrantTbMainRoleWithAdminOption;
                        var selectExecute = command.ExecuteScalar();
                        if (selectExecute == null)
                        {
                            error = Resources.ErrorMessageGrantingTbmainRoleNotPossible;
                            return false;
                        }
                    }
                }
                catch (DbException.DatabaseException ex)
                {
                    error = Resources.ExceptionOccuredWhenCheckingForPrivileges;
                    logger.Error(ex.Message);
                    return false;
                }
            }

            // Reached only when every check above has passed, so error is null.
            error = null;
            return true;
        }
    }
}
