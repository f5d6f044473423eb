/*
 * Creates and drops an Oracle user that serves as the store for a Topobase connection. The user
 * name and password come from the Oracle identifier of the connection given to the constructor,
 * while the DDL runs on a separate DBA connection. Values are written inside double quotes with
 * inner quotes doubled. Failures while dropping are translated through the connection's exception
 * factory.
 */
using System;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.Data.Provider.FDO.SqlServer;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.FDO.TB
{
    public class TopobaseProviderSpecifics : CommonProviderSpecifics
    {

        /// <summary>
        /// Store connection whose Oracle identifier supplies the user name and password for
        /// CreateUser and DropUser.
        /// </summary>
        private readonly CommonConnection fdoConnection;

        public TopobaseProviderSpecifics(CommonConnection commonConnection)
        {
            fdoConnection = commonConnection;
        }

        protected string DatabaseType
        {
            get { return "Oracle"; }
        }


        public override void CreateUser(CommonConnection dbaConnection, DAL.Sys.IDatabaseSettings databaseSettings)
        {
            // The connection must be an FdoConnection and the settings OracleDatabaseSettings, or
            // the casts throw InvalidCastException; nulls pass through to the checks in the
            // overload.
            CreateUser(((FdoConnection)dbaConnection),(OracleDatabaseSettings)databaseSettings);
        }

        internal void CreateUser(FdoConnection dbaConnection, OracleDatabaseSettings databaseSettings)
        {
            if (dbaConnection == null)
            {
                throw new ArgumentNullException("dbaConnection");
            }

            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            ValidationExceptions errExceptions;
            var identifier = (ConnectionIdentifier.Oracle)fdoConnection.Identifier;

            // The user name must pass DBName validation before it goes into the statement.
            if (!ValidationFactory.Instance.Validate(identifier.UserName, ValidationTarget.DBName, out errExceptions))
            {
                throw new IMException(Exception.IMExceptionType.IllegalUserName, identifier.UserName);
            }

            // Each appended keyword opens with the quote that closes the previous value. For user
            // SCOTT, password ab"c and no tablespaces the text is: CREATE USER "SCOTT" IDENTIFIED
            // BY "ab""c" PROFILE DEFAULT ACCOUNT UNLOCK.
            StringBuilder queryText = new StringBuilder();
            queryText.Append("CREATE USER \"");
            queryText.Append(identifier.UserName.Replace("\"", "\"\""));
            queryText.Append("\" IDENTIFIED BY \"");
            queryText.Append(identifier.Password.Replace("\"", "\"\""));
            // Tablespace clauses are left out when the setting is null or empty.
            if (!string.IsNullOrEmpty(databaseSettings.DefaultTablespace))
            {
                queryText.Append("\" DEFAULT TABLESPACE \"");
                queryText.Append(databaseSettings.DefaultTablespace.Replace("\"", "\"\""));
            }
            if (!string.IsNullOrEmpty(databaseSettings.TemporaryTablespace))
            {
                queryText.Append("\" TEMPORARY TABLESPACE \"");
                queryText.Append(databaseSettings.TemporaryTablespace.Replace("\"", "\"\""));
            }
            //Use default profile (with mandatory statement after user name)
            queryText.Append("\" PROFILE DEFAULT ACCOUNT UNLOCK");

            using (var command = new FdoCommand(queryText.ToString(), dbaConnection))
            {
                command.ExecuteNonQuery();
            }
        }



        public override void DropUser([CanBeNull] CommonConnection dbaConnection)
        {
            FdoConnection connection = dbaConnection as FdoConnection;
            if (connection == null)
            {
                throw new ArgumentException(Properties.Resources.ExceptionTextInvalidConnectionType, "dbaConnection");
            }

            var oraIdentifier = fdoConnection.Identifier as ConnectionIdentifier.Oracle;
            // The name is quoted as given, matching the case-preserving name used by CreateUser.
            string queryText = string.Format(CultureInfo.CurrentCulture, "DROP USER \"{0}\" CASCADE", oraIdentifier.UserName.Replace("\"", "\"\""));

            try
            {
                using (var command = new FdoCommand(queryText, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (System.Exception exc)
            {
                // The exception is mapped by the factory of this store's identifier; a mapped
                // exception replaces the original, otherwise throw; rethrows the original with its
                // stack trace kept.
                System.Exception specificException = (fdoConnection.Identifier).Factory.GetSpecificException(exc, connection);
                if (specificException != null)
                {
                    throw specificException;
                }
                throw;
            }
        }



        public override string GetFdoSchemaName(DAL.Schema.ITable table)
        {
            // Reads the user name from the table's own connection, not from this instance's store
            // connection.
            var id = (ConnectionIdentifier.Oracle) table.Connection.Identifier;
            return id.UserName;
        }
    }
}
