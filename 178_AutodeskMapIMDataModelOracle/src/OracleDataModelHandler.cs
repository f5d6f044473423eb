/*
 * Creates, drops and unlocks Oracle database accounts for the system user and the main user, and
 * builds the Oracle system and document data models. Each create entry point follows the same
 * order. It checks the arguments and casts them to their Oracle types, then rejects names,
 * passwords and tablespaces that contain double quotes or null characters. Next it round-trips the
 * user name through the database to catch character-set loss, and only then runs the SQL through
 * the admin connection. If creation does not succeed, the partly created account is dropped again.
 * The main user depends on the system user, whose schema objects its synonyms and grants point to,
 * and on the TBMAIN_ROLE role. No instance state is kept; only constant SQL templates and a static
 * logger are shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DataModel.Oracle.DocumentUser;
using Autodesk.Map.IM.DataModel.Oracle.SystemUser;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Logging;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.DataModel.SystemUser;

namespace Autodesk.Map.IM.DataModel.Oracle
{
    /// <summary>
    /// Handler class
    /// </summary>
    public class OracleDataModelHandler : CommonDataModelHandler
    {
        #region Private fields

        /// <summary>
        /// Template for dropping an account. {0} is filled by UserNameForStatement, so the name is
        /// quoted only when it is not a plain identifier. CASCADE also drops every object the user
        /// owns.
        /// </summary>
        private const string dropUserSqlStatement = "DROP USER {0} CASCADE";
        /// <summary>
        /// Template for unlocking an account. Like the drop template, {0} comes from
        /// UserNameForStatement and not from QuotedText, so plain names appear without quotes.
        /// </summary>
        private const string unlockUserSqlStatement = "ALTER USER {0} ACCOUNT UNLOCK";

        /// <summary>
        /// List of command to insert with udpate Tbsys01
        /// </summary>
        private static readonly string[] createTbsysCommands = new[]{"ALTER USER \"{0}\" DEFAULT ROLE ALL", 
                                                             "GRANT ALTER USER TO \"{0}\"",
                                                             "GRANT CREATE SESSION TO \"{0}\" WITH ADMIN OPTION", 
                                                             "GRANT CREATE ANY CONTEXT TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE ANY SYNONYM TO \"{0}\"",
                                                             "GRANT CREATE JOB TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE PROCEDURE TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE SEQUENCE TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE SYNONYM TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE TABLE TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE TRIGGER TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT CREATE TYPE TO \"{0}\"",
                                                             "GRANT CREATE USER TO \"{0}\"",
                                                             "GRANT CREATE VIEW TO \"{0}\" WITH ADMIN OPTION",
                                                             "GRANT DROP USER TO \"{0}\"",
                                                             "GRANT EXECUTE ON DBMS_RLS TO \"{0}\" WITH GRANT OPTION",
                                                             "GRANT SELECT ON SYS.V_$SESSION TO \"{0}\"",
                                                             "GRANT UNLIMITED TABLESPACE TO \"{0}\" WITH ADMIN OPTION"};

        /// <summary>
        /// Create for the main user synonyms of tbsys01
        /// </summary>
        private static readonly string[] createTbmainCommands = new[]{"GRANT TBMAIN_ROLE TO \"{0}\"", 
                                                                      "ALTER USER \"{0}\" DEFAULT ROLE TBMAIN_ROLE",
                                                                      "CREATE SYNONYM \"{0}\".Structure FOR \"{1}\".Structure",
                                                                      "CREATE SYNONYM \"{0}\".version FOR \"{1}\".version",
                                                                      "CREATE SYNONYM \"{0}\".\"topobase/management/Structure\" FOR \"{1}\".\"topobase/management/Structure\"",
                                                                      "CREATE SYNONYM \"{0}\".tb_settings FOR \"{1}\".tb_settings",
                                                                      "CREATE SYNONYM \"{0}\".tb_settings_collection FOR \"{1}\".tb_settings_collection",
                                                                      "CREATE SYNONYM \"{0}\".tb_user FOR \"{1}\".tb_user",
                                                                      "CREATE SYNONYM \"{0}\".tb_gn_application_key FOR \"{1}\".tb_gn_application_key",
                                                                      "CREATE SYNONYM \"{0}\".TB_LICENSE FOR \"{1}\".TB_LICENSE",
                                                                      "CREATE SYNONYM \"{0}\".TB_WORKSPACE FOR \"{1}\".TB_WORKSPACE",
                                                                      "CREATE SYNONYM \"{0}\".TB_WORKSPACE_DOCUMENT FOR \"{1}\".TB_WORKSPACE_DOCUMENT",
                                                                      "CREATE SYNONYM \"{0}\".TB_USERGROUP_WORKSPACE FOR \"{1}\".TB_USERGROUP_WORKSPACE",
                                                                      "CREATE SYNONYM \"{0}\".TB_USERGROUP FOR \"{1}\".TB_USERGROUP",
                                                                      "CREATE SYNONYM \"{0}\".TB_USER_USERGROUP FOR \"{1}\".TB_USER_USERGROUP",
                                                                      "CREATE SYNONYM \"{0}\".TB_DOCUMENT_VIEW FOR \"{1}\".TB_DOCUMENT_VIEW",
                                                                      "CREATE SYNONYM \"{0}\".TB_DOCUMENT FOR \"{1}\".TB_DOCUMENT",
                                                                      "CREATE SYNONYM \"{0}\".TB_DOCUMENT_CONNECTION FOR \"{1}\".TB_DOCUMENT_CONNECTION",
                                                                      "CREATE SYNONYM \"{0}\".TB_WORKSPACE_DOCUMENT_VIEW FOR \"{1}\".TB_WORKSPACE_DOCUMENT_VIEW",
                                                                      "CREATE SYNONYM \"{0}\".TB_VIEWPORT FOR \"{1}\".TB_VIEWPORT",
                                                                      "CREATE SYNONYM \"{0}\".TB_DOCUMENT_VIEW_VIEWPORT FOR \"{1}\".TB_DOCUMENT_VIEW_VIEWPORT",
                                                                      "CREATE SYNONYM \"{0}\".TB_DOCUMENT_VIEW_EXPL_GROUP FOR \"{1}\".TB_DOCUMENT_VIEW_EXPL_GROUP",
                                                                      "CREATE SYNONYM \"{0}\".TB_SECURITY_LOG FOR \"{1}\".TB_SECURITY_LOG",
                                                                      "CREATE SYNONYM \"{0}\".TB_FUNCTIONALITEM FOR \"{1}\".TB_FUNCTIONALITEM",
                                                                      "CREATE SYNONYM \"{0}\".TB_FUNCTIONALITEM_FILTER FOR \"{1}\".TB_FUNCTIONALITEM_FILTER",
                                                                      "CREATE SYNONYM \"{0}\".TB_GN_MENU_FILTER FOR \"{1}\".TB_GN_MENU_FILTER",
                                                                      "CREATE SYNONYM \"{0}\".tb_gn_menu_item FOR \"{1}\".tb_gn_menu_item",
                                                                      "CREATE SYNONYM \"{0}\".TB_GN_TOOLBAR FOR \"{1}\".TB_GN_TOOLBAR",
                                                                      "CREATE SYNONYM \"{0}\".TB_GN_TOOLBAR_ITEM FOR \"{1}\".TB_GN_TOOLBAR_ITEM",
                                                                      "CREATE SYNONYM \"{0}\".TB_GN_TOOLBAR_FILTER FOR \"{1}\".TB_GN_TOOLBAR_FILTER",
                                                                      "CREATE SYNONYM \"{0}\".TB_FORM_LOCATION FOR \"{1}\".TB_FORM_LOCATION",
                                                                      "CREATE SYNONYM \"{0}\".TB_WORKSPACE_LICENSE FOR \"{1}\".TB_WORKSPACE_LICENSE",
                                                                      "CREATE SYNONYM \"{0}\".TB_GN_FLYIN_USER FOR \"{1}\".TB_GN_FLYIN_USER",
                                                                      "CREATE SYNONYM \"{0}\".NextFID FOR \"{1}\".NextFID",
                                                                      "CREATE SYNONYM \"{0}\".FeatureClass FOR \"{1}\".FeatureClass",
                                                                      "CREATE SYNONYM \"{0}\".\"topobase/feature/DimensionFactory\" FOR \"{1}\".\"topobase/feature/DimensionFactory\"",
                                                                      "CREATE SYNONYM \"{0}\".TBDIMENSION FOR \"{1}\".TBDIMENSION",
                                                                      "CREATE SYNONYM \"{0}\".NUMARRAY FOR \"{1}\".NUMARRAY",
                                                                      "CREATE SYNONYM \"{0}\".TB_SECURITY_LOG_S for \"{1}\".TB_SECURITY_LOG_S",
                                                                      "CREATE SYNONYM \"{0}\".tb_settings_s1 for \"{1}\".tb_settings_s1",
                                                                      "CREATE SYNONYM \"{0}\".JOBEX for \"{1}\".JOBEX",
                                                                      "CREATE SYNONYM \"{0}\".ResetFidSequence for \"{1}\".ResetFidSequence",
                                                                      "CREATE SYNONYM \"{0}\".TBUTILITY for \"{1}\".TBUTILITY",
                                                                      "CREATE SYNONYM \"{0}\".TBPOINTNUMBER FOR \"{1}\".TBPOINTNUMBER",
                                                                      "CREATE SYNONYM \"{0}\".TB_COLOR_WEB FOR \"{1}\".TB_COLOR_WEB"};

        /// <summary>
        /// List of command to grant extra rights for work after create main partner
        /// </summary>
        private static readonly string[] createTbmainGrantsCommands = new[]{"grant insert on TB_FORM_LOCATION to \"{0}\"", 
                                                                            "grant insert on TB_GN_FLYIN_USER to \"{0}\"",
                                                                            "grant insert on tb_gn_menu_item to \"{0}\"",
                                                                            "grant insert on TB_GN_TOOLBAR to \"{0}\"",
                                                                            "grant insert on TB_GN_TOOLBAR_ITEM to \"{0}\"",
                                                                            "grant insert on TB_LICENSE to \"{0}\"",
                                                                            "grant insert on tb_SECURITY_LOG to \"{0}\"",
                                                                            "grant insert on tb_settings to \"{0}\"",
                                                                            "grant insert on tb_settings_collection to \"{0}\"",
                                                                            "grant select on TB_COLOR_WEB to \"{0}\"",
                                                                            "grant select on TB_DOCUMENT to \"{0}\"",
                                                                            "grant select on TB_DOCUMENT_CONNECTION to \"{0}\"",
                                                                            "grant select on TB_DOCUMENT_VIEW to \"{0}\"",
                                                                            "grant select on TB_DOCUMENT_VIEW_EXPL_GROUP to \"{0}\"",
                                                                            "grant select on TB_DOCUMENT_VIEW_VIEWPORT to \"{0}\"",
                                                                            "grant select on TB_FORM_LOCATION to \"{0}\"",
                                                                            "grant select on TB_FUNCTIONALITEM to \"{0}\"",
                                                                            "grant select on TB_FUNCTIONALITEM_FILTER to \"{0}\"",
                                                                            "grant select on tb_gn_application_key to \"{0}\"",
                                                                            "grant select on TB_GN_FLYIN_USER to \"{0}\"",
                                                                            "grant select on TB_GN_MENU_FILTER to \"{0}\"",
                                                                            "grant select on tb_gn_menu_item to \"{0}\"",
                                                                            "grant select on TB_GN_TOOLBAR to \"{0}\"",
                                                                            "grant select on TB_GN_TOOLBAR_FILTER to \"{0}\"",
                                                                            "grant select on TB_GN_TOOLBAR_ITEM to \"{0}\"",
                                                                            "grant select on TB_LICENSE to \"{0}\"",
                                                                            "grant select on TB_SECURITY_LOG to \"{0}\"",
                                                                            "grant select on TB_SECURITY_LOG_S to \"{0}\"",
                                                                            "grant select on tb_settings to \"{0}\"",
                                                                            "grant select on tb_settings_collection to \"{0}\"",
                                                                            "grant select on tb_settings_s1 to \"{0}\"",
                                                                            "grant select on tb_user to \"{0}\"",
                                                                            "grant select on TB_USERGROUP to \"{0}\"",
                                                                            "grant select on TB_USERGROUP_WORKSPACE to \"{0}\"",
                                                                            "grant select on TB_USER_USERGROUP to \"{0}\"",
                                                                            "grant select on TB_VIEWPORT to \"{0}\"",
                                                                            "grant select on TB_WORKSPACE to \"{0}\"",
                                                                            "grant select on TB_WORKSPACE_DOCUMENT to \"{0}\"",
                                                                            "grant select on TB_WORKSPACE_DOCUMENT_VIEW to \"{0}\"",
                                                                            "grant select on TB_WORKSPACE_LICENSE to \"{0}\"",
                                                                            "grant select on version to \"{0}\"",
                                                                            "grant update on TB_FORM_LOCATION to \"{0}\"",
                                                                            "grant update on TB_GN_FLYIN_USER to \"{0}\"",
                                                                            "grant update on tb_settings to \"{0}\"",
                                                                            "grant update on tb_settings_collection to \"{0}\"",
                                                                            "grant update on TB_USER to \"{0}\""};

        /// <summary>
        /// Placeholders are user name {0}, password {1}, default tablespace {2} and temporary
        /// tablespace {3}. Each is wrapped in double quotes, so Oracle keeps its exact case. The
        /// values must already have passed QuotedText, so none can close the quotes early.
        /// </summary>
        private const string createTbsys01 = "CREATE USER \"{0}\" PROFILE DEFAULT IDENTIFIED BY \"{1}\" DEFAULT TABLESPACE \"{2}\" TEMPORARY TABLESPACE \"{3}\" ACCOUNT UNLOCK";

        /// <summary>
        /// Same placeholders as the system user template ({0} name, {1} password, {2} default
        /// tablespace, {3} temporary tablespace), but the statement ends with PROFILE DEFAULT and
        /// has no ACCOUNT UNLOCK clause.
        /// </summary>
        private const string createTbmain01 = "CREATE USER \"{0}\" IDENTIFIED BY \"{1}\" DEFAULT TABLESPACE \"{2}\"" +
                                               " TEMPORARY TABLESPACE \"{3}\" PROFILE DEFAULT";

        /// <summary>
        /// Static log4net logger, used only by the two role helpers. Every other method writes to
        /// the ILogger passed in by the caller.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the OracleDataModelHandler class
        /// </summary>
        public OracleDataModelHandler()
        {
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Supports unlocking of user
        /// </summary>
        public override bool UnlockUserSupported => true;

        /// <summary>
        /// Supports Spatial users
        /// </summary>
        public override bool SpatialUserSupported => true;

        #endregion Public properties

        #region Private Methods

        /// <summary>
        /// Creates a new oracle system user account with the provided userName and sets the system user's
        /// rights correctly for working with Topobase Client.
        /// </summary>
        /// <param name="adminConnection">
        /// Connection to the database backend using an administrator account. Must have the rights for creating the user.
        /// </param>
        /// <param name="systemUserIdentifier">Info of system user</param>
        /// <param name="databaseSettings">Settings of database</param>
        /// <param name="status">Status display</param>
        /// <param name="log"></param>
        /// <returns>true if the user was created successfully, false otherwise</returns>
        protected override bool CreateDatabaseSystemUser(
            [NotNull] Connection adminConnection,
            ConnectionIdentifier systemUserIdentifier,
            IDatabaseSettings databaseSettings,
            IStatusDisplay status, 
            ILogger log)
        {
            // The null checks run before any database work, so a missing argument throws and never
            // leads to a rollback drop.
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }
            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            // The admin connection, the system user identifier and the settings must all be the
            // Oracle variants. Any other type throws ArgumentException here, still before any SQL
            // runs.
            var oracleAdminUserIdentifier = adminConnection.Identifier as ConnectionIdentifier.Oracle;
            if (oracleAdminUserIdentifier == null)
            {
                throw new ArgumentException("Connection to another database than Oracle is not supported.", "adminConnection");
            }

            var oracleSystemUserIdentifier = systemUserIdentifier as ConnectionIdentifier.Oracle;
            if (oracleSystemUserIdentifier == null)
            {
                throw new ArgumentException("Invalid connection identifier passed.", "systemUserIdentifier");
            }

            var oracleDatabaseSettings = databaseSettings as OracleDatabaseSettings;
            if (oracleDatabaseSettings == null)
            {
                throw new ArgumentException("Invalid database settings passed.", "databaseSettings");
            }

            // The return values are discarded. These calls only validate, so a double quote or
            // null character in any of the four values throws ArgumentException before any
            // statement is built. Null values pass through.
            QuotedText(oracleSystemUserIdentifier.UserName);
            QuotedText(oracleSystemUserIdentifier.Password);
            QuotedText(oracleDatabaseSettings.DefaultTablespace);
            QuotedText(oracleDatabaseSettings.TemporaryTablespace);

            // If the database cannot store the user name's characters unchanged, the account is
            // not created at all.
            if (!CheckCharacterSetWithUserName(oracleSystemUserIdentifier.UserName, adminConnection))
            {
                    string charSet = string.Empty;
                    // Reads the database character set only so it can be named in the error
                    // message.
                    string querySelectNStatement = "select VALUE from NLS_DATABASE_PARAMETERS where parameter = 'NLS_CHARACTERSET'";
                    using (var command = new Command(querySelectNStatement, adminConnection))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            // If no row comes back, charSet stays empty and the message is logged
                            // with an empty character set.
                            if (reader.Read())
                                charSet = reader.GetString(0);
                        }
                    }
                    // Returns false before anything was created, so this path skips the
                    // try/finally rollback below.
                    log.Log(LogLevel.Error, string.Format(Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.WrongCharacterSetLogErrrorMessage, oracleSystemUserIdentifier.SafeConnectionString, charSet));
                    return false;
            }
            // Starts as false so that an exception inside the try leaves it false, and the finally
            // block then drops the account.
            bool result = false;
            try
            {
                // Runs CREATE USER and then the grant list. The result is true only if every
                // statement succeeded.
                result = ExecuteCreateSystemUserSql(adminConnection, oracleAdminUserIdentifier, oracleSystemUserIdentifier, oracleDatabaseSettings, status, log);
            }
            catch (DatabaseException ex)
            {
                // A DatabaseException is logged and not rethrown, so the caller sees only false.
                // Any other exception type still runs the finally rollback and then propagates.
                log.Log(LogLevel.Error, ex.Message);
            }
            finally
            {
                // On any failure the account is dropped, so a user with only part of its grants is
                // not left behind.
                if (!result)
                {
                    try
                    {
                        string errorMessage;
                        // The drop's error message is ignored. The caller learns of the failure
                        // only through the false return value and the log.
                        DeleteDatabaseSystemUser(adminConnection, oracleSystemUserIdentifier, out errorMessage);
                    }
                    catch (DatabaseException)
                    {
                        // Logged when dropping the half-created system user throws a
                        // DatabaseException. The method still returns false.
                        log.Log(LogLevel.Error, string.Format(Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.ErrorRollingBackSystemUser, oracleSystemUserIdentifier.SafeConnectionString));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates and returns an oracle system user data model instance
        /// </summary>
        /// <param name="adminConnection">Admin connection</param>
        /// <param name="systemConnection">System user connection</param>
        /// <param name="log"></param>
        /// <returns>System user data model</returns>
        [DelegationMethod]
        protected override SystemUserDataModel CreateSystemUserDataModelInstance([NotNull] Connection adminConnection, SysConnection systemConnection, ILogger log)
        {
            // Wraps the given admin and system connections in an OracleSystemUserDataModel.
            // Nothing is opened or checked here.
            return new OracleSystemUserDataModel(adminConnection, systemConnection, log);
        }

        /// <summary>
        /// Drops the user completely.
        /// </summary>
        /// <param name="adminConnection">
        /// Connection to the database backend with administrator privileges. Used to drop the user.
        /// </param>
        /// <param name="identifier">identifier of system user</param>
        /// <param name="errorMessage">message to be displayed when an error occurs</param>
        /// <returns>True if the system user will be removed from database, false otherwise.</returns>
        protected override bool DeleteDatabaseSystemUser([NotNull] Connection adminConnection, [NotNull] ConnectionIdentifier identifier, [CanBeNull] out string errorMessage)
        {
            // These checks throw before errorMessage is assigned. Only calls that pass them
            // produce an out value.
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            // The identifier must be the Oracle variant. Any other type throws ArgumentException
            // with the parameter name as its message.
            var oracleIdentifier = identifier as ConnectionIdentifier.Oracle;
            if (oracleIdentifier == null)
            {
                throw new ArgumentException("identifier");
            }

            // Empty means success. The only other value it can take is the database error text set
            // below.
            errorMessage = string.Empty;

            // The name passes through UserNameForStatement. For example, TBSYS gives DROP USER
            // TBSYS CASCADE, while tb-sys gives DROP USER "tb-sys" CASCADE.
            var dropStatement = string.Format(dropUserSqlStatement, UserNameForStatement(oracleIdentifier.UserName));
            using (var command = new Command(dropStatement, adminConnection))
            {
                try
                {
                    // A DatabaseException does not escape. It becomes a false return with the
                    // message, so the rollback callers above rarely reach their own catch blocks.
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
        /// Runs the system user's CREATE USER and then every statement in createTbsysCommands
        /// through the admin connection. It returns false when any of them failed and logs each
        /// failure.
        /// </summary>
        private static bool ExecuteCreateSystemUserSql(Connection adminConnection, ConnectionIdentifier.Oracle adminUserIdentifier, ConnectionIdentifier.Oracle oracleSystemUserIdentifier,
                                                OracleDatabaseSettings oracleDatabaseSettings, IStatusDisplay status, ILogger log)
        {
            if (status == null)
                status = new DummyStatusDisplay(); // never return NULL

            bool returnValue = true;

            // Every value is passed through QuotedText again before it is placed between the
            // double quotes of createTbsys01.
            var createTbsysUserSql = string.Format(CultureInfo.InvariantCulture, createTbsys01, QuotedText(oracleSystemUserIdentifier.UserName), QuotedText(oracleSystemUserIdentifier.Password), QuotedText(oracleDatabaseSettings.DefaultTablespace), QuotedText(oracleDatabaseSettings.TemporaryTablespace));
            using (var command = new Command(createTbsysUserSql, adminConnection))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (DatabaseException e)
                {
                    log.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.ThereWasAnErrorWhenCreatingUser, oracleSystemUserIdentifier.UserName, adminConnection.Identifier.SafeConnectionString, e.Message));
                    returnValue = false;
                }
            }


            // Continue with command default role only after create Tbsys01 was success
            if (returnValue)
            {
                // The grants are tried only after CREATE USER succeeded. Every grant in the list
                // is attempted even after an earlier one fails, and any failure turns the result
                // false so that the caller rolls back.
                foreach (var cmd in createTbsysCommands)
                {
                    // Each template has a single {0}, the quoted system user name.
                    var tbsysCmd = string.Format(CultureInfo.InvariantCulture, cmd, QuotedText(oracleSystemUserIdentifier.UserName));
                    using (var command = new Command(tbsysCmd, adminConnection))
                    {
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (DatabaseException e)
                        {
                            log.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.ThereWasAnErrorWhenCreatingUser, oracleSystemUserIdentifier.UserName, adminConnection.Identifier.SafeConnectionString, e.Message));
                            returnValue = false;
                        }
                    }
                }
            }

            // True only when CREATE USER and every grant succeeded. The caller uses this value to
            // decide whether to drop the account.
            return returnValue;
        }

        /// <summary>
        /// Override for main user supported
        /// </summary>
        public override bool MainUserSupported => true;

        /// <summary>
        /// Create main user based on sys user
        /// </summary>
        /// <param name="adminConnection">admin connection</param>
        /// <param name="systemUserIdentifier">sys user connection</param>
        /// <param name="newMainUserIdentifier">id for new user</param>
        /// <param name="databaseSettings">database settings</param>
        /// <param name="status">status display</param>
        /// <param name="log"></param>
        /// <returns>true if successful</returns>
        protected override bool CreateDatabaseMainUser(
            [NotNull] Connection adminConnection,
            ConnectionIdentifier systemUserIdentifier,
            ConnectionIdentifier newMainUserIdentifier,
            IDatabaseSettings databaseSettings,
            IStatusDisplay status, 
            ILogger log)
        {
            // As for the system user, null arguments throw before any database work. No rollback
            // happens for them.
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }
            if (systemUserIdentifier == null)
            {
                throw new ArgumentNullException("systemUserIdentifier");
            }
            if (newMainUserIdentifier == null)
            {
                throw new ArgumentNullException("newMainUserIdentifier");
            }
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            // All three identifiers and the settings must be the Oracle variants. The system
            // user's name is needed later as the owner in every synonym and as the login for the
            // grants.
            var oracleAdminUserIdentifier = adminConnection.Identifier as ConnectionIdentifier.Oracle;
            if (oracleAdminUserIdentifier == null)
            {
                throw new ArgumentException("Connection to another database than Oracle is not supported.", "adminConnection");
            }

            var oracleSystemUserIdentifier = systemUserIdentifier as ConnectionIdentifier.Oracle;
            if (oracleSystemUserIdentifier == null)
            {
                throw new ArgumentException("Connection to another database than Oracle is not supported.", "systemUserIdentifier");
            }

            var oracleMainUserIdentifier = newMainUserIdentifier as ConnectionIdentifier.Oracle;
            if (oracleMainUserIdentifier == null)
            {
                throw new ArgumentException("Invalid connection identifier passed.", "newMainUserIdentifier");
            }

            // Only OracleDatabaseSettings supplies the tablespace names used in the CREATE USER
            // template.
            var oracleDatabaseSettings = databaseSettings as OracleDatabaseSettings;
            if (oracleDatabaseSettings == null)
            {
                throw new ArgumentException("Invalid database settings passed.", "databaseSettings");
            }

            // Validation only; the results are discarded. Any of the five values containing a
            // double quote or null character throws ArgumentException here, before the role check
            // or any other statement runs.
            QuotedText(oracleSystemUserIdentifier.UserName);
            QuotedText(oracleMainUserIdentifier.UserName);
            QuotedText(oracleMainUserIdentifier.Password);
            QuotedText(oracleDatabaseSettings.DefaultTablespace);
            QuotedText(oracleDatabaseSettings.TemporaryTablespace);

            // TBMAIN_ROLE must exist before createTbmainCommands grants it and makes it the
            // default role. If the role is missing and cannot be created, the method returns false
            // and nothing is rolled back.
            if (!CreateRestrictedUserRoleIfNotExists(adminConnection))
                return false;

            // The main user's name is round-tripped through the database. A name that the
            // character set would alter stops creation here.
            if (!CheckCharacterSetWithUserName(oracleMainUserIdentifier.UserName, adminConnection))
            {
                string charSet = string.Empty;
                string querySelectNStatement = $"select VALUE from NLS_DATABASE_PARAMETERS where parameter = 'NLS_CHARACTERSET'";
                using (var command = new Command(querySelectNStatement, adminConnection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                            charSet = reader.GetString(0);
                    }
                }
                // Unlike the system user path, the main user's plain name, not a connection
                // string, goes into this message.
                log.Log(LogLevel.Error, string.Format(Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.WrongCharacterSetLogErrrorMessage, oracleMainUserIdentifier.UserName, charSet));
                return false;
            }
            // Starts false so that an exception from either step below leaves it false and
            // triggers the drop in finally.
            bool result = false;
            try
            {
                // First step: CREATE USER plus the role grant and the synonyms, all run as the
                // admin.
                result = ExecuteCreateMainUserSql(adminConnection, oracleSystemUserIdentifier, oracleMainUserIdentifier, oracleDatabaseSettings, status, log);
                if (result)
                {
                    result = false;
                    // Second step, run only if the first succeeded: grants on the system user's
                    // objects, issued over a new connection logged in as the system user.
                    result = ExecuteCreateMainUserGrantsSql(oracleSystemUserIdentifier, oracleMainUserIdentifier, status, log);
                }

            }
            catch (DatabaseException ex)
            {
                log.Log(LogLevel.Error, ex.Message);
            }
            finally
            {
                // If either step failed or threw, the main user is dropped.
                // DeleteDatabaseSystemUser drops whichever account it is given, so it is reused
                // here for the main user.
                if (!result)
                {
                    try
                    {
                        string outMessage = "";
                        // The drop's message is discarded. Failure shows only as the false return
                        // and the log entry.
                        DeleteDatabaseSystemUser(adminConnection, oracleMainUserIdentifier, out outMessage);
                    }
                    catch (DatabaseException)
                    {
                        log.Log(LogLevel.Error, string.Format(Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.ErrorRollingBackMainUser, oracleMainUserIdentifier.SafeConnectionString));
                    }
                }
            }
            // True only when the user, its synonyms and all grants were created.
            return result;
        }

        /// <summary>
        /// Role granted to each main user and set as its only default role by the first two entries
        /// of createTbmainCommands.
        /// </summary>
        private const string RestrictedUserRole = "TBMAIN_ROLE";

        /// <summary>
        /// Makes sure TBMAIN_ROLE exists before a main user is created. It returns true when the
        /// role is already visible or was created, and false if any creating statement fails.
        /// </summary>
        private static bool CreateRestrictedUserRoleIfNotExists([NotNull] Connection adminConnection)
        {
            // When the lookup itself fails it returns false, so creation is attempted anyway and
            // reports its own error.
            if (RestrictedUserRoleExists(adminConnection))
                return true;

            // The role is created, then granted session, view-merge and V$SESSION rights. Each
            // main user receives these through the role.
            var createMainRoleCommands = new List<string>
            {
                $"create role {RestrictedUserRole} not identified",
                $"grant create session to {RestrictedUserRole}",
                $"grant merge any view to {RestrictedUserRole}",
                $"grant select on sys.v_$session to {RestrictedUserRole}"
            };

            try
            {
                // The first failing statement throws out of the loop, so later grants are skipped
                // and false is returned. Statements already run are not undone.
                foreach (var createStatement in createMainRoleCommands)
                {
                    using (var command = new Command(createStatement, adminConnection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                // True after all four statements have run.
                return true;
            }
            catch (DatabaseException e)
            {
                // Logged through the static logger, not the caller's ILogger, because this helper
                // has no logger parameter.
                logger.Error(string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.UnableToCreateTheRole, RestrictedUserRole, adminConnection.Identifier.SafeConnectionString), e);
                return false;
            }
        }

        /// <summary>
        /// Reports whether TBMAIN_ROLE is granted to the user of the admin connection, which is
        /// what USER_ROLE_PRIVS lists.
        /// </summary>
        private static bool RestrictedUserRoleExists([NotNull] Connection adminConnection)
        {
            try
            {
                // The role name is a bind parameter, so the value is not spliced into the SQL
                // text.
                using (var command = new Command("select 1 from user_role_privs where granted_role = :mainRoleName", adminConnection))
                {
                    command.Parameters.Add("mainRoleName", RestrictedUserRole);
                    // ExecuteScalar gives null when no row matches, so any returned row means the
                    // role exists.
                    var scalar = command.ExecuteScalar();
                    return scalar != null;
                }
            }
            catch (DatabaseException e)
            {
                // On a query error the result is false, which makes the caller try to create the
                // role.
                logger.Error(string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.UnableToQueryForTheRole, RestrictedUserRole, adminConnection.Identifier.SafeConnectionString), e);
                return false;
            }
        }

        /// <summary>
        /// Creates the main user as the admin, then runs every statement in createTbmainCommands.
        /// It returns false if any statement failed and logs each failure with the admin's
        /// connection string.
        /// </summary>
        private static bool ExecuteCreateMainUserSql(Connection adminConnection, ConnectionIdentifier.Oracle oracleSysUserIdentifier, ConnectionIdentifier.Oracle oracleMainUserIdentifier,
                                                OracleDatabaseSettings oracleDatabaseSettings, IStatusDisplay status, ILogger log)
        {
            if (status == null)
                status = new DummyStatusDisplay(); // never return NULL

            bool returnValue = true;

            // Every value passes through QuotedText before it goes into the quoted placeholders of
            // createTbmain01.
            var createTbmainUserSql = string.Format(CultureInfo.InvariantCulture, createTbmain01, QuotedText(oracleMainUserIdentifier.UserName), QuotedText(oracleMainUserIdentifier.Password), QuotedText(oracleDatabaseSettings.DefaultTablespace), QuotedText(oracleDatabaseSettings.TemporaryTablespace));
            using (var command = new Command(createTbmainUserSql, adminConnection))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (DatabaseException e)
                {
                    returnValue = false;
                    log.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.UnableToCreateUser, oracleMainUserIdentifier.UserName, adminConnection.Identifier.SafeConnectionString, e.Message));
                }
            }

            // The role grant and synonym statements run whatever the CREATE USER result was. A
            // failed CREATE USER has already set the result false.
            foreach (var cmd in createTbmainCommands)
            {
                // {0} is the new main user and {1} the system user. For example, main MAIN1 and
                // system TBSYS give CREATE SYNONYM "MAIN1".TB_USER FOR "TBSYS".TB_USER.
                var tbmainCmd = string.Format(CultureInfo.InvariantCulture, cmd, QuotedText(oracleMainUserIdentifier.UserName), QuotedText(oracleSysUserIdentifier.UserName));
                using (var command = new Command(tbmainCmd, adminConnection))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (DatabaseException e)
                    {
                        returnValue = false;
                        log.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.UnableToCreateUser, oracleMainUserIdentifier.UserName, adminConnection.Identifier.SafeConnectionString, e.Message));
                    }
                }
            }

            // The result is false if CREATE USER or any statement in the list failed, so the
            // caller skips the grants and drops the user.
            return returnValue;
        }

        /// <summary>
        /// Grants the main user rights on the system user's tables. The grants must be issued by
        /// the owner, so a separate connection is opened with the system user's own identifier.
        /// </summary>
        private static bool ExecuteCreateMainUserGrantsSql(ConnectionIdentifier.Oracle oracleSysUserIdentifier, ConnectionIdentifier.Oracle oracleMainUserIdentifier,
                                                IStatusDisplay status, ILogger log)
        {
            bool returnValue = true;
            if (status == null)
                status = new DummyStatusDisplay(); // never return NULL

            // The connection is opened and disposed here. The admin connection is not used for
            // these grants.
            using (var sysConnection = new SysConnection(oracleSysUserIdentifier))
            {
                try
                {
                    // A failed open is logged and turns the result false.
                    sysConnection.Open();
                }
                catch (DatabaseException e)
                {
                    returnValue = false;
                    log.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.UnableToCreateGrantsForUser, oracleMainUserIdentifier.UserName, sysConnection.Identifier.SafeConnectionString, e.Message));
                }

                // The object names in createTbmainGrantsCommands are unqualified, so they resolve
                // in the schema of the logged-in system user.
                foreach (var cmd in createTbmainGrantsCommands)
                {
                    // Each template has only {0}, the quoted main user name.
                    var tbGrantsCmd = string.Format(CultureInfo.InvariantCulture, cmd, QuotedText(oracleMainUserIdentifier.UserName));
                    using (var command = new Command(tbGrantsCmd, sysConnection))
                    {
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (DatabaseException e)
                        {
                            returnValue = false;
                            log.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.DataModel.Oracle.Properties.Resources.UnableToCreateGrantsForUser, oracleMainUserIdentifier.UserName, sysConnection.Identifier.SafeConnectionString, e.Message));
                        }

                    }
                }
                // True only if the connection opened and every grant succeeded.
                return returnValue;
            }
        }
        #endregion Private methods

        #region Protected rewrite methods

        /// <summary>
        /// Create document user data model instance
        /// </summary>
        /// <param name="documentConnection">Document connection</param>
        /// <param name="documentSettings">Document settings</param>
        /// <param name="log"></param>
        /// <returns>DocumentUserDataModel instance</returns>
        [DelegationMethod]
        protected override DocumentUserDataModel CreateDocumentUserDataModelInstance([NotNull] TBConnection documentConnection, IDocumentSettings documentSettings, ILogger log)
        {
            // Wraps the document connection and settings in an OracleDocumentUserDataModel.
            // Nothing is opened here.
            return new OracleDocumentUserDataModel(documentConnection, documentSettings, log);
        }

        /// <summary>
        /// Unlock oracle database user
        /// </summary>
        /// <param name="adminConnection">Connection to the database backend with administrator privileges. Used to drop the user.</param>
        /// <param name="userIdentifier">identifier for the user</param>
        /// <param name="errorMessage">Error messages</param>
        /// <returns>True if succesful, otherwise false</returns>
        protected override bool UnlockDatabaseUser([NotNull] Connection adminConnection, ConnectionIdentifier userIdentifier, out string errorMessage)
        {
            // Null arguments throw. The admin identifier below is used only for its type check.
            if (adminConnection == null)
            {
                throw new ArgumentNullException("adminConnection");
            }
            if (userIdentifier == null)
            {
                throw new ArgumentNullException("userIdentifier");
            }
            var oracleAdminUserIdentifier = adminConnection.Identifier as ConnectionIdentifier.Oracle;
            if (oracleAdminUserIdentifier == null)
            {
                throw new ArgumentException("Connection to another database than Oracle is not supported.", "adminConnection");
            }
            // The identifier must be the Oracle variant, or ArgumentException is thrown.
            var oracleIdentifier = userIdentifier as ConnectionIdentifier.Oracle;
            if (oracleIdentifier == null)
            {
                throw new ArgumentException("Invalid connection identifier passed.", "userIdentifier");
            }

            // The name is written as UserNameForStatement returns it: plain names bare, all others
            // in double quotes.
            var unlockStatement = string.Format(unlockUserSqlStatement, UserNameForStatement(oracleIdentifier.UserName));

            // Set before the statement runs. It stays empty on success.
            errorMessage = string.Empty;
            try
            {
                using (var command = new Command(unlockStatement, adminConnection))
                {
                    // Only the two exception types below become a false return with a message. Any
                    // other DatabaseException propagates to the caller.
                    command.ExecuteNonQuery();
                }
            }
            catch (UserDoesNotExistException e)
            {
                // Raised when the named account does not exist.
                errorMessage = e.Message;
                return false;
            }
            catch (AccountCannotBeUnlockedInPdbException e)
            {
                // Raised when the account cannot be unlocked from the current pluggable database.
                errorMessage = e.Message;
                return false;
            }
            // Reached only when the ALTER USER statement ran without an exception.
            return true;
        }
        #endregion Protected rewrite methods

        /// <summary>
        /// Returns the text for use between double quotation marks in a statement.
        /// Oracle names and passwords cannot contain double quotation marks or the null character.
        /// </summary>
        private static string QuotedText(string value)
        {
            // Null is allowed and returned as is. Only a double quote or a null character throws,
            // because either one would end or break a double-quoted name or password.
            if (value != null && (value.IndexOf('"') >= 0 || value.IndexOf('\0') >= 0))
            {
                throw new ArgumentException("Database names and passwords must not contain double quotation marks or null characters.");
            }
            // The value comes back unchanged, so callers can use it in place while getting the
            // check.
            return value;
        }

        /// <summary>
        /// Returns a user name as written in a statement: plain names as they are, other names in double quotation marks.
        /// </summary>
        private static string UserNameForStatement(string userName)
        {
            // Null or empty names are returned unchanged and go into the statement as they are.
            if (string.IsNullOrEmpty(userName))
                return userName;

            // A name counts as plain only if it starts with a letter. char.IsLetter and
            // IsLetterOrDigit also accept non-ASCII letters.
            bool plain = char.IsLetter(userName[0]);
            foreach (var c in userName)
            {
                // Any character other than a letter, digit, underscore, dollar or hash makes the
                // name non-plain, and the scan stops at the first such character.
                if (!(char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#'))
                {
                    plain = false;
                    break;
                }
            }
            // For example, TBSYS stays TBSYS, while 1abc (leading digit) and tb-sys (hyphen)
            // become "1abc" and "tb-sys". QuotedText throws if a non-plain name contains a double
            // quote.
            return plain ? userName : "\"" + QuotedText(userName) + "\"";
        }

        private static bool CheckCharacterSetWithUserName(string userName, Connection adminConnection)
        {
            // Sends the name as a bind parameter and selects it back from DUAL, so the value
            // passes through the database character set.
            var queryScalar = "SELECT :string FROM DUAL";
            string value = string.Empty;
            using (var command = new Command(queryScalar, adminConnection))
            {
                // The name is bound as an input string parameter, not written into the SQL.
                command.Parameters.Add(new DataParameter("string", DbDataType.String, userName, ParameterDirection.Input));

                using (var reader = command.ExecuteReader())
                {
                    // Only the first row is read. If no row comes back, value stays empty.
                    while (reader.Read())
                    {
                        value = reader.GetString(0);
                        break;
                    }

                }
            }
            // Ordinal comparison. If a character cannot be stored, it comes back altered and the
            // method returns false. A null name never equals the empty fallback, so it also
            // returns false.
            return string.Equals(userName, value);
        }
    }
}
