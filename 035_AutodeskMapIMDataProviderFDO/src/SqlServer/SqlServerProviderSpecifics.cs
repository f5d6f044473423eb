/*
 * Creates and drops a SQL Server database for a store. The DDL runs through a separate DBA
 * connection, while the store's own connection supplies the database name. CreateUser may also
 * fill in the store's login from the DBA connection, and DropUser closes and disposes the store's
 * own connection before dropping.
 */
using System;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.Data.Provider.FDO.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Data.Provider.FDO.SqlServer
{
    public class SqlServerProviderSpecifics : CommonProviderSpecifics
    {
        /// <summary>
        /// Store connection given to the constructor; its identifier holds the catalog name and
        /// CreateUser may update it in place.
        /// </summary>
        private readonly CommonConnection fdoConnection;

        public SqlServerProviderSpecifics(CommonConnection commonConnection)
        {
            fdoConnection = commonConnection;
        }


        public override void CreateUser(CommonConnection dbaConnection, IDatabaseSettings databaseSettings)
        {
            // A dbaConnection of another type throws InvalidCastException here; a null one passes
            // through and is rejected by the overload.
            CreateUser(((FdoConnection)dbaConnection), databaseSettings);
        }

        internal void CreateUser(FdoConnection dbaConnection, IDatabaseSettings databaseSettings)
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
            var identifier = (ConnectionIdentifier.SqlServer)fdoConnection.Identifier;

            // The catalog name must pass DBName validation before it is used in DDL; failure
            // throws IMException with IllegalUserName.
            if (!ValidationFactory.Instance.Validate(identifier.InitialCatalog, ValidationTarget.DBName, out errExceptions))
            {
                throw new IMException(Exception.IMExceptionType.IllegalUserName,
                         identifier.UserName);
            }

            var queryText = new StringBuilder();
            queryText.Append("create database ");
            DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(identifier.InitialCatalog, queryText);

            using (var command = new FdoCommand(queryText.ToString(), dbaConnection))
            {
                command.ExecuteNonQuery();
            }

            // Use login
            if (identifier.AuthenticationMode == null)
            {
                // With no authentication mode set, the store identifier takes the DBA connection's
                // mode, user name and password, so it carries the same login as the DBA
                // connection.
                var conIdentifier = (ConnectionIdentifier.SqlServer)dbaConnection.Identifier;
                identifier.AuthenticationMode = conIdentifier.AuthenticationMode;
                identifier.UserName = conIdentifier.UserName;
                identifier.Password = conIdentifier.Password;
            }
        }


        public override void DropUser(CommonConnection dbaConnection)
        {
            FdoConnection connection = dbaConnection as FdoConnection;
            if (connection == null)
            {
                throw new ArgumentException(Resources.ExceptionTextInvalidConnectionType, "dbaConnection");
            }

            // The catalog name is read from a clone made before the store's own connection is
            // closed and disposed.
            var queryIdentifier = (ConnectionIdentifier.SqlServer)fdoConnection.Identifier.Clone();

            // The store's own connection is closed so it does not hold the database open during
            // the drop; the drop itself runs on the DBA connection.
            if (fdoConnection.IsOpen)
            {
                fdoConnection.Close();
                fdoConnection.Dispose();
            }

            var queryText = new StringBuilder();
            queryText.Append("drop database ");
            DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(queryIdentifier.InitialCatalog, queryText);


            using (var command = new FdoCommand(queryText.ToString(), connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public override string GetFdoSchemaName(DAL.Schema.ITable table)
        {
            // The FDO schema name is the table's owner.
            return table.Owner;
        }
    }
}
