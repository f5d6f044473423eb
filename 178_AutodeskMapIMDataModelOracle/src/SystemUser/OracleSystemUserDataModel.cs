/* DESCRIPTION */

/*Contains the OracleSystemUserDataModel class. It is the DataModel
 * meant for creating and operating with ORACLE databases created on the basis of an existing structure.
 * It contains the SQL that is needed to perform the respective operations.*/



#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DataModel.Oracle.Properties;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Update;

using log4net;

using JetBrains.Annotations;
using Version = System.Version;

#endregion

namespace Autodesk.Map.IM.DataModel.Oracle.SystemUser
{
     /// <summary>
     /// Oracle-specific system-user data model. RunUpdates redeploys the Java server package, fixes
     /// grants and runs the server-side TbSysStructure update before handing over to the base
     /// XML-driven updates. AttachVersionEvents hooks extra handlers onto versions 3.0.0 and
     /// 7.0.37. The Version… and AfterVersion… overrides rebuild stored objects through Java-backed
     /// procedures, create synonyms for restricted main users and adjust Oracle grants. Statements
     /// run on SysConnection, except grant changes that go through AdminConnection.
     /// </summary>
     class OracleSystemUserDataModel : SystemUserDataModel
    {
        #region Constants
        /// <summary>
        /// Grant templates applied one at a time by UpdateGrantsToSysUser over the admin
        /// connection. {0} becomes the upper-cased system user name inside double quotes. Oracle
        /// compares quoted identifiers case-sensitively, so without the upper-casing a name stored
        /// in upper case would not match. Example: user "tbsys" gives GRANT CREATE VIEW TO "TBSYS"
        /// WITH ADMIN OPTION.
        /// </summary>
        private static readonly string[] updateTbsysGrantsCommands = new[]
            {
                "GRANT CREATE ANY SYNONYM TO \"{0}\"",
                "GRANT CREATE JOB TO \"{0}\" WITH ADMIN OPTION",
                "GRANT CREATE PROCEDURE TO \"{0}\" WITH ADMIN OPTION",
                "GRANT CREATE SEQUENCE TO \"{0}\" WITH ADMIN OPTION",
                "GRANT CREATE SYNONYM TO \"{0}\" WITH ADMIN OPTION",
                "GRANT CREATE TABLE TO \"{0}\" WITH ADMIN OPTION",
                "GRANT CREATE TRIGGER TO \"{0}\" WITH ADMIN OPTION",
                "GRANT CREATE VIEW TO \"{0}\" WITH ADMIN OPTION",
                "GRANT SELECT ON SYS.V_$SESSION TO \"{0}\""
            };

        /// <summary>
        /// PL/SQL package whose two procedures map to static Java methods; AUTHID CURRENT_USER runs
        /// them with the caller's rights. AfterVersion030000 installs it, AfterVersion070037 calls
        /// CreateStructure, and RunServerSideStructureUpdate calls UpdateStructure, so those calls
        /// fail unless this package exists.
        /// </summary>
        private const string createOrReplaceTbsysStructurePackage =
            @"CREATE OR REPLACE PACKAGE TbSysStructure AUTHID CURRENT_USER AS
PROCEDURE UpdateStructure AS LANGUAGE JAVA
  NAME 'topobase.management.Structure.updateTbSysStructure()';
PROCEDURE CreateStructure AS LANGUAGE JAVA
  NAME 'topobase.management.Structure.createTBSYSStructure()';
END TbSysStructure;";

        /// <summary>
        /// Java-backed procedure called by RecreateObject. Its parameter names must match the names
        /// that method binds. Version080025 and Version080037 create or replace it before it is
        /// used.
        /// </summary>
        private const string recreateObjectSql = @"CREATE OR REPLACE PROCEDURE RecreateObject(propertyFileName in VARCHAR2, objectName in VARCHAR2) AUTHID CURRENT_USER AS LANGUAGE JAVA
  NAME 'topobase.management.PropertyFile.recreateObject(java.lang.String, java.lang.String)';";

        /// <summary>
        /// Java-backed procedure called by the RedeployPackage method with a single packageName
        /// parameter. Version080037 creates it and grants EXECUTE on it to PUBLIC.
        /// </summary>
        private const string redeployPackageSql = @"CREATE OR REPLACE PROCEDURE RedeployPackage(packageName in VARCHAR2) AUTHID CURRENT_USER AS LANGUAGE JAVA
  NAME 'topobase.management.PropertyFilePackage.deployPackage(java.lang.String)';";

        /// <summary>
        /// {0} is the privilege, {1} the object and {2} the grantee. For example, ("EXECUTE",
        /// "RecreateObject", "PUBLIC") gives GRANT EXECUTE ON RecreateObject TO PUBLIC.
        /// </summary>
        private const string grantToPattern = @"GRANT {0} ON {1} TO {2}";

        /// <summary>
        /// Counts Java classes in the connected schema whose lower-cased name starts with
        /// topobase/. ReDeployJarFile treats a zero count as a failed deployment.
        /// </summary>
        private const string countTopobaseJavaClasses = "SELECT COUNT(*) FROM USER_OBJECTS WHERE OBJECT_TYPE = 'JAVA CLASS' AND LOWER(OBJECT_NAME) LIKE 'topobase/%'";
        #endregion
        /// <summary>
        /// Static class logger, used only for the informational message about an existing synonym.
        /// Progress and warnings go through the instance Log or the passed ILogger instead.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);



        #region Other methods

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="adminConnection">The <see cref="Connection"/> to the database. Must not be <c>null</c>.</param>
        /// <param name="connection">The <see cref="SysConnection"/> to a topobase database as a system user.</param>
        /// <param name="log">Optional logger.</param>
        /// <exception cref="ArgumentNullException"><paramref name="adminConnection"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="connection"/> is no connection to a Oracle
        /// database.</exception>
        internal OracleSystemUserDataModel([NotNull] Connection adminConnection, [NotNull] SysConnection connection, [CanBeNull] ILogger log)
            : base(adminConnection, connection, log)
        {
            // This check runs only after the base constructor has already received the arguments.
            if (adminConnection == null)
                throw new ArgumentNullException("adminConnection");

            // Later code casts both identifiers to ConnectionIdentifier.Oracle, so the type is
            // enforced here rather than failing with a cast error during an update.
            if (!(connection.Identifier is ConnectionIdentifier.Oracle))
                throw new ArgumentException("Can't support databases other than Oracle.", "connection");

            if (!(adminConnection.Identifier is ConnectionIdentifier.Oracle))
                throw new ArgumentException("Can't support databases other than Oracle.", "adminConnection");
        }



        /// <summary>
        /// Attaches the structure update events for this data model version.
        /// </summary>
        /// <param name="versionEvents"><see cref="IDictionary{TKey,TValue}"/>.</param>
        /// <exception cref="ArgumentNullException"><c>null</c> parameters are not allowed here.</exception>
        protected override void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // Base handlers are attached first. The dictionary indexer throws KeyNotFoundException
            // if entry 3.0.0 or 7.0.37 is missing.
            base.AttachVersionEvents(versionEvents);

            versionEvents[new Version(3, 0, 0)].
                AfterStructureUpdate += AfterVersion030000;

            versionEvents[new Version(7, 0, 37)].
                AfterStructureUpdate += AfterVersion070037;
        }



        /// <summary>
        /// Runs additional updates such as updating stored procedures and user grants.
        /// </summary>
        /// <param name="oldVersion">Old version.</param>
        /// <param name="status">Optional status display.</param>
        /// <exception cref="ArgumentNullException">Thrown if oldVersion is <c>null</c>.</exception>
        /// <exception cref="ArgumentInvalidException">Thrown if oldVersion is invalid.</exception>
        /// <exception cref="InvalidOperationException">Thrown if call of <c>VersionUtil.IsValid</c> method fails.</exception>
        /// <exception cref="StructureUpdateException">Thrown if call of <c>UpdateProperty</c> method fails.</exception>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public override void RunUpdates(Version oldVersion, IStatusDisplay status)
        {
            // Init
            bool updateTBSYSAndStorecedProcedures = (oldVersion < new Version(8, 0, 0))
                                                    && (oldVersion != new Version(0, 0, 0));
            // Weights for the four tasks: deploy, grants, server-side update and XML updates. From
            // a version below 8.0.0 other than 0.0.0 they are 3, 1, 3, 2, a total of 9. From 0.0.0
            // or any 8.x and later version, the middle two get weight 0, so deployment and the XML
            // updates share the progress in a 3:2 ratio.
            var statusDisplaySequence = new StatusDisplaySequence(status, new[] { 3.0, updateTBSYSAndStorecedProcedures ? 1 : 0, updateTBSYSAndStorecedProcedures ? 3 : 0, 2.0 });
            statusDisplaySequence.Maximum = 100;

            // A cancel request returns quietly at each checkpoint. Steps not yet run are left
            // undone and no exception is raised.
            if (statusDisplaySequence.CancelRequested)
                return;

            statusDisplaySequence.NextTask();

            // Fails the whole update when either the server package deployment reports failure or
            // no topobase Java classes are found afterwards.
            if (!ReDeployJarFile(statusDisplaySequence, Log))
                throw new StructureUpdateException(Resources.UnableToDeployJavaPackages);

            if (statusDisplaySequence.CancelRequested)
                return;

            statusDisplaySequence.NextTask();

            // Grants are refreshed only in the same version range as the server-side update. The
            // bool result of the grant helper is not checked, so a failed grant only produces a
            // logged warning.
            if (updateTBSYSAndStorecedProcedures)
                UpdateGrants(statusDisplaySequence, Log);

            if (statusDisplaySequence.CancelRequested)
                return;

            statusDisplaySequence.NextTask();

            if (updateTBSYSAndStorecedProcedures)
            {
                // The stored procedure may advance the stored version. oldVersion is then re-read
                // from SysConnection, so base.RunUpdates starts from the version the server-side
                // update left behind rather than from the caller's value.
                RunServerSideStructureUpdate(oldVersion);

                oldVersion = (Version)SysConnection.CurrentDataModelVersion;
            }

            if (statusDisplaySequence.CancelRequested)
                return;

            statusDisplaySequence.NextTask();

            // Call base.RunUpdates to run the updates defined in the XML file
            base.RunUpdates(oldVersion, statusDisplaySequence);
            // Forces the display to full once all tasks have run.
            statusDisplaySequence.Value = statusDisplaySequence.Maximum;
        }        


        /// <summary>
        /// Returns true only when DeployServerPackage succeeds and at least one topobase Java class
        /// exists in the schema afterwards.
        /// </summary>
        private bool ReDeployJarFile([NotNull] IStatusDisplay status, [NotNull] ILogger log)
        {
            if (!ProcessCommandSupport.DeployServerPackage(status, log, (ConnectionIdentifier.Oracle)SysConnection.Identifier))
                return false;

            using (Command command = SysConnection.CreateCommand())
            {
                command.CommandText = countTopobaseJavaClasses;
                // The boxed type ExecuteScalar returns for COUNT(*) depends on the provider.
                // Convert.ToInt64 accepts any numeric type.
                long count = Convert.ToInt64(command.ExecuteScalar());

                return (count != 0);
            }
        }

        /// <summary>
        /// Applies the fixed grant list to the system user, using the admin connection to issue the
        /// grants.
        /// </summary>
        private void UpdateGrants([NotNull] IStatusDisplay status, [CanBeNull] ILogger log)
        {
            var adminId = (ConnectionIdentifier.Oracle)AdminConnection.Identifier;
            var sysUserId = (ConnectionIdentifier.Oracle)SysConnection.Identifier;

            UpdateGrantsToSysUser(AdminConnection, sysUserId, status, log);
        }


        /// <summary>
        /// The stored procedure needs a VERSION row to work from. If the table is empty, a row
        /// holding oldVersion is inserted first, and an existing row is left as it is. Example: an
        /// empty table and oldVersion 7.0.37 give one row whose VERSION_NUMBER is the VersionNumber
        /// string for 7.0.37. TbSysStructure.UpdateStructure is called after that.
        /// </summary>
        private void RunServerSideStructureUpdate([NotNull] Version oldVersion)
        {
            var versionTable = new DBTable(SysConnection, "VERSION");

            // A missing VERSION table stops the update before anything is written.
            if (!versionTable.Exists())
                throw new InvalidOperationException("Can't find the VERSION table to store the version number.");

            if (versionTable.GetRowCount(null) == 0)
            {
                Row newVersionRow = versionTable.CreateRow();

                newVersionRow.Attributes["VERSION_NUMBER"].Value = ((VersionNumber)oldVersion).
                                                                       ToString();
                versionTable.InsertRow(ref newVersionRow, false, false);
            }

            // The command text is the procedure name itself. CommandType must be set to
            // StoredProcedure before execution so it runs as a call rather than as SQL text.
            using (var command = new Command("TbSysStructure.UpdateStructure", SysConnection))
            {
                Log.Log(LogLevel.Trace,
                        Resources.LogInfoMsgCallStoredProcedureToUpdateStructure,
                        command.CommandText);

                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Calls the RecreateObject database procedure with a property file name and an object
        /// name. The procedure must already exist in the schema, which Version080025 ensures before
        /// its first call. Database errors propagate to the calling update step.
        /// </summary>
        private void RecreateObject([NotNull] string propertyFileName, [NotNull] string objectName)
        {
            using (Command command = SysConnection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "RecreateObject";

                command.Parameters.Add("propertyFileName", propertyFileName);
                command.Parameters.Add("objectName", objectName);
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Calls the RedeployPackage database procedure created in Version080037, binding the
        /// single packageName parameter.
        /// </summary>
        private void RedeployPackage([NotNull] string packageName)
        {
            using (Command command = SysConnection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "RedeployPackage";

                command.Parameters.Add("packageName", packageName);
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Creates a synonym in the main user's schema pointing at the object in the system schema,
        /// then grants SELECT on that object to the main user. Example: user MAIN1 and
        /// TB_USER_USERGROUP give "create synonym MAIN1.TB_USER_USERGROUP for TB_USER_USERGROUP"
        /// and then "grant select on TB_USER_USERGROUP to MAIN1".
        /// </summary>
        private void CreateSynonymForMainUser([NotNull] string objectName, [NotNull] ConnectionIdentifier.Oracle mainUserIdentifier)
        {
            using (Command command = SysConnection.CreateCommand())
            {
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "create synonym {0}.{1} for {1}", mainUserIdentifier.UserName, objectName);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (IM.Exception.DbException.NameAlreadyUsedException ex)
                {
                    logger.Info(string.Format(Resources.TriedToCreateASynonymWhichAlreadyExists_, objectName), ex);
                }
            }
            using (Command command = SysConnection.CreateCommand())
            {
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "grant select on {1} to {0}", mainUserIdentifier.UserName, objectName);
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Runs every grant template in order and returns true only if none threw a
        /// DatabaseException. A failure is logged as a warning and the loop goes on with the next
        /// grant, so one refused privilege does not block the others.
        /// </summary>
        private static bool UpdateGrantsToSysUser(Connection adminConnection, ConnectionIdentifier.Oracle oracleSystemUserIdentifier, IStatusDisplay status, ILogger log)
        {
            #region Input tests

            if (status == null)
                status = new DummyStatusDisplay();

            #endregion

            bool success = true;

            foreach (string command in updateTbsysGrantsCommands)
            {
                // Each template takes only the upper-cased user name. Example: "mapsys" turns the
                // SYS.V_$SESSION template into GRANT SELECT ON SYS.V_$SESSION TO "MAPSYS".
                string updatedCommand = string.Format(CultureInfo.InvariantCulture, command, oracleSystemUserIdentifier.UserName.ToUpperInvariant());

                using (Command oracleCommand = new Command(updatedCommand, adminConnection))
                {
                    try
                    {
                        oracleCommand.ExecuteNonQuery();
                    }
                    catch (IM.Exception.DbException.DatabaseException ex)
                    {
                        // The warning contains the system user name, the admin connection's
                        // SafeConnectionString and the database message.
                        success = false;
                        log.Log(LogLevel.Warning,
                                string.Format(CultureInfo.InvariantCulture,
                                              Resources.UnableToCreateUser,
                                              oracleSystemUserIdentifier.UserName,
                                              adminConnection.Identifier.
                                                  SafeConnectionString,
                                              ex.Message));
                    }
                }
            }

            return success;
        }

        #region Update methods

        #region StructureUpdateEvents

        /// <summary>
        /// After the 3.0.0 structure update, installs or replaces the TbSysStructure package. The
        /// verbatim literal contains line breaks, so FixWhiteSpaceInCommandText is applied before
        /// execution. A DatabaseException is ignored and the update continues.
        /// </summary>
        private void AfterVersion030000([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // The new TbSysStructure package is installed.
            using (Command command = SysConnection.CreateCommand())
            {
                command.CommandText = createOrReplaceTbsysStructurePackage;
                command.FixWhiteSpaceInCommandText();
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (IM.Exception.DbException.DatabaseException)
                {
                }
            }
        }



        /// <summary>
        /// After the 7.0.37 structure update, runs TbSysStructure.CreateStructure, which depends on
        /// the package installed at 3.0.0. Errors here propagate and stop the update.
        /// </summary>
        private void AfterVersion070037([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            using (Command createJavaClassesCommand = SysConnection.CreateCommand())
            {
                createJavaClassesCommand.CommandText = "TbSysStructure.CreateStructure";
                createJavaClassesCommand.CommandType = System.Data.CommandType.StoredProcedure;
                createJavaClassesCommand.ExecuteNonQuery();
            }
        }

        #endregion

        #region NonStructureUpdates

        /// <summary>
        /// The order matters: the RecreateObject procedure is created or replaced first, and only
        /// then called to rebuild the structure package from sqlTBSysPackages.
        /// </summary>
        protected override void Version080025(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            using (var command = SysConnection.CreateCommand())
            {
                command.CommandText = recreateObjectSql;
                command.FixWhiteSpaceInCommandText();
                command.ExecuteNonQuery();
            }

            RecreateObject("sqlTBSysPackages", "createOrReplacePackageStructure");
        }

        /// <summary>
        /// Fetches the restricted users for this system connection through the admin connection and
        /// gives each one a synonym and SELECT on two tables. The foreach cast requires every
        /// element to be a ConnectionIdentifier.Oracle. An empty list does nothing.
        /// </summary>
        protected override void Version080027(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            var databaseInfo = DataModelFactory.GetInstance(SysConnection).
                                   CreateDatabaseInformation();
            var restrictedUsers = databaseInfo.GetRestrictedUsers(SysConnection.Identifier, AdminConnection);

            foreach (ConnectionIdentifier.Oracle mainUser in restrictedUsers)
            {
                CreateSynonymForMainUser("TB_USER_USERGROUP", mainUser);
                CreateSynonymForMainUser("TB_DOCUMENT_CONNECTION", mainUser);
            }
        }

        /// <summary>
        /// Rebuilds the relation package through the RecreateObject procedure.
        /// </summary>
        protected override void Version080032(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            RecreateObject("sqlTBSysPackages", "createorReplacePackageRelation");
        }

        /// <summary>
        /// Both procedure definitions are created or replaced before EXECUTE is granted on them to
        /// PUBLIC. The GRANT statements need the objects to exist, so the creates must come first.
        /// </summary>
        protected override void Version080037([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            using (var command = SysConnection.CreateCommand())
            {
                command.CommandText = recreateObjectSql;
                command.FixWhiteSpaceInCommandText();
                command.ExecuteNonQuery();
            }

            using (var command = SysConnection.CreateCommand())
            {
                command.CommandText = redeployPackageSql;
                command.FixWhiteSpaceInCommandText();
                command.ExecuteNonQuery();
            }

            using (var command = SysConnection.CreateCommand())
            {
                command.CommandText = string.Format(grantToPattern, "EXECUTE", "RecreateObject", "PUBLIC");
                command.FixWhiteSpaceInCommandText();
                command.ExecuteNonQuery();
            }

            using (var command = SysConnection.CreateCommand())
            {
                command.CommandText = string.Format(grantToPattern, "EXECUTE", "RedeployPackage", "PUBLIC");
                command.FixWhiteSpaceInCommandText();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rebuilds the TBIntersection package through RecreateObject.
        /// </summary>
        protected override void Version080043([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RecreateObject("sqlTBSysPackages", "createOrReplacePackageTBIntersection");
        }

		// Redeployment of feature_pkb
        protected override void Version080045([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // The first argument here names FEATURE_pkb rather than sqlTBSysPackages.
            RecreateObject("FEATURE_pkb", "CreateOrReplacePackageBody_FEATURE");
        }

        /// <summary>
        /// Updates package TBSysStructure.
        /// </summary>
        protected override void Version080046([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Runs the same RecreateObject call that Version080025 makes.
            RecreateObject("sqlTBSysPackages", "createOrReplacePackageStructure");
        }

        /// <summary>
        /// Gives each restricted main user a synonym and SELECT on TB_FUNCTIONALITEM, in the same
        /// way as Version080027.
        /// </summary>
        protected override void AfterVersion080051([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            var databaseInfo = DataModelFactory.GetInstance(SysConnection).
                                   CreateDatabaseInformation();
            var restrictedUsers = databaseInfo.GetRestrictedUsers(SysConnection.Identifier, AdminConnection);

            foreach (ConnectionIdentifier.Oracle mainUser in restrictedUsers)
            {
                CreateSynonymForMainUser("TB_FUNCTIONALITEM", mainUser);
            }
        }

        /// <summary>
        /// Runs the base handler first, then adds the TB_WORKSPACE_DOCUMENT synonym and grant for
        /// each restricted user.
        /// </summary>
        protected override void AfterVersion100001([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            base.AfterVersion100001(sender, e);

            var databaseInfo = DataModelFactory.GetInstance(SysConnection).
                                   CreateDatabaseInformation();
            var restrictedUsers = databaseInfo.GetRestrictedUsers(SysConnection.Identifier, AdminConnection);

            foreach (ConnectionIdentifier.Oracle mainUser in restrictedUsers)
            {
                CreateSynonymForMainUser("TB_WORKSPACE_DOCUMENT", mainUser);
            }
            
        }

        /// <summary>
        /// Requires the admin connection. It checks whether the system user holds the CONNECT role,
        /// revokes the role if found, then grants CREATE SESSION with admin option. Every database
        /// error is wrapped in StructureUpdateException.
        /// </summary>
        protected override void Version100002([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            if (AdminConnection == null)
            {
                throw new ArgumentException("No admin connection available. To run this update we need the admin connection. Checking for grants, adding new grants or revoking grants is not possible without it.");
            }

            var systemUserIdentifier = SysConnection.Identifier as ConnectionIdentifier.Oracle;

            if (systemUserIdentifier == null)
            {
                throw new ArgumentException("The SysConnection.Identifier has to be ConnectionIdentifier.Oracle in this update version!");
            }

            var isConnectRoleToExist = false;

            status.Status = string.Format(Resources.CheckingIfUserHasBeenGrantedTheDeprecatedCONNECTRole, systemUserIdentifier.UserName);

            // dba_role_privs is queried over AdminConnection. The bound parameter is upper-cased
            // and compared with upper(grantee), so the match ignores case. ExecuteScalar returns
            // null when no row matches, which means the role was not found.
            using (var command = new Command("SELECT grantee FROM dba_role_privs WHERE granted_role = 'CONNECT' and upper(grantee) = :MapsysUsername", AdminConnection))
            {
                command.FixWhiteSpaceInCommandText();
                command.Parameters.Add("MapsysUsername", systemUserIdentifier.UserName.ToUpper());
                try
                {
                    var result = command.ExecuteScalar();
                    if (result != null)
                    {
                        isConnectRoleToExist = true;
                        status.Status = Resources.CONNECTRoleFound;
                    }
                    else
                    {
                        status.Status = Resources.CONNECTRoleNotFound;
                    }
                }
                catch (IM.Exception.DbException.DatabaseException e)
                {
                    throw new StructureUpdateException(Resources.DatabaseExceptionWhileCheckingForCONNECTGrant, e);
                }
            }

            if (isConnectRoleToExist)
            {
                // Only runs when the role was found. The user name is placed unquoted into the
                // statement.
                var revokeStatement = string.Format("revoke CONNECT from {0}", systemUserIdentifier.UserName);
                using (var command = new Command(revokeStatement, AdminConnection))
                {
                    try
                    {
                        status.Status = string.Format(Resources.RevokingCONNECTGrantOnUser0, systemUserIdentifier.UserName);
                        command.ExecuteNonQuery();
                    }
                    catch (IM.Exception.DbException.DatabaseException e)
                    {
                        throw new StructureUpdateException(Resources.DatabaseExceptionWhileRevokingDeprecatedCONNECTGrant, e);
                    }
                }
            }

            // CREATE SESSION is granted whether or not CONNECT was revoked, so the system user can
            // still log in after losing the role.
            string sqlStatement = string.Format("grant CREATE SESSION to {0} with admin option", systemUserIdentifier.UserName);

            using (var command = new Command(sqlStatement, AdminConnection))
            {
                try
                {
                    command.CommandText = sqlStatement;
                    command.ExecuteNonQuery();
                }
                catch (IM.Exception.DbException.DatabaseException e)
                {
                    throw new StructureUpdateException(Resources.DatabaseExceptionWhileGrantingCREATESESSIONSysUserPrivilege, e);
                }
            }
        }

        protected override void Version100009([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RecreateObject("JOBEx_pks", "createOrReplacePackageJOBEx");
        }

        protected override void Version110001(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            if (AdminConnection == null)
            {
                throw new ArgumentException("No admin connection available. To run this update we need the admin connection. Checking for grants, adding new grants or revoking grants is not possible without it.");
            }

            // The grantee is the fixed role TBMAIN_ROLE, and the grant goes through
            // AdminConnection.
            string sqlStatement = string.Format("grant SELECT ON SYS.V_$SESSION to {0}", "TBMAIN_ROLE");
            using (var command = new Command(sqlStatement, AdminConnection))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (IM.Exception.DbException.DatabaseException e)
                {
                    // Any other database error aborts the step wrapped in
                    // StructureUpdateException.
                    if (e.Number != 1917) // We can ignore the error "user does not exist".
                    {
                        throw new StructureUpdateException(Resources.DatabaseExceptionWhileGRANTSelectVSession, e);
                    }
                }
            }
        }

        protected override void Version110300(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            // The package step runs before the package body step.
            RecreateObject("FeatureClass_pks", "createOrReplacePackageFeatureClass");
            RecreateObject("FeatureClass_pkb", "createOrReplacePackageBodyFeatureClass");
        }
        #endregion NonStructureUpdates


        #endregion Update methods

        #endregion
    }
}
