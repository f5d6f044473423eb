/*
 * Builds SQL Server stored-procedure calls for two paths, an FDO ISQLCommand and an Mg query text
 * with an MgParameterCollection, and defers to the base class for any other command type. Both
 * paths split the command's parameters into return-value and other parameters. They register one
 * output parameter first, then append the procedure name followed by a parenthesised list of
 * colon-prefixed input names, registering each input as they go. For example, CommandText "dbo.P"
 * with inputs ":a" and "b" yields "dbo.P(:a,:b)". The two Process methods strip a leading colon
 * from each name and add a companion Int32 "_SRID" parameter after each non-null SQL Server
 * geometry value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo;
using Autodesk.Map.IM.Data.DAL.SqlServer.Spatial;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.SQL;
using OSGeo.MisaLor;
using CommandType = System.Data.CommandType;
using ParameterDirection = System.Data.ParameterDirection;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.SqlServer
{
    /// <summary>
    /// This class provides access to provider database engine specific values and behavior
    /// for SQLServer
    /// </summary>
    internal class SqlServerProviderSpecifics : ProviderSpecifics
    {
        #region FDO Data Command

        /// <summary>
        /// Create FDO parameter command object.
        /// Note: parameters are resolved in command text order not the order of definition
        /// </summary>
        [NotNull]
        internal override ISQLCommand CreateFdoParameterCommand([NotNull] FdoDbCommand command)
        {
            if (command.CommandType != CommandType.StoredProcedure)
            {
                return base.CreateFdoParameterCommand(command);
            }
            // Return-value parameters are kept apart because they are registered as output and
            // never appear in the argument list.
            var returnParameters = new List<Parameter>();
            var inputParameters = new List<Parameter>();
            foreach (Parameter parameter in command.Parameters)
            {
                if (parameter.Direction == ParameterDirection.ReturnValue)
                {
                    returnParameters.Add(parameter);
                }
                else
                {
                    inputParameters.Add(parameter);
                }
            }
            OSGeo.FDO.Connections.IConnection connection = command.Connection.FdoConnection;
            ISQLCommand dataCommand = null;
            try
            {
                dataCommand = (ISQLCommand)connection.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_SQLCommand);
                var sql = new StringBuilder();
                using (ParameterValueCollection parameters = dataCommand.ParameterValues)
                {
                    // When there are inputs but no return parameter, a synthetic Int32 output
                    // named "return_value" is registered so the return slot is still filled; with
                    // neither inputs nor a return parameter, nothing is registered and the SQL is
                    // the bare command text.
                    if (inputParameters.Count > 0 && returnParameters.Count == 0)
                    {
                        ProcessFdoDataParameter(command, "return_value", DbDataType.Int32, DbType.Int32, 0, ParameterDirection.Output, parameters);
                    }
                    else if (returnParameters.Count > 0)
                    {
                        if (returnParameters.Count != 1)
                        {
                            // More than one return parameter is rejected; the command created
                            // above is disposed by the catch block below.
                            throw new ArgumentException("More than one return parameter is not valid.", "command");
                        }
                        // The declared return parameter keeps its name, types and value but is
                        // always registered as Output.
                        ProcessFdoDataParameter(command, returnParameters[0].ParameterName, returnParameters[0].DbDataType, returnParameters[0].DbType, returnParameters[0].Value, ParameterDirection.Output, parameters);
                    } 
                    sql.Append(command.CommandText);
                    if (inputParameters.Count > 0)
                    {
                        sql.Append('(');
                        foreach (Parameter parameter in inputParameters)
                        {
                            ProcessFdoDataParameter(command, parameter.ParameterName, parameter.DbDataType, parameter.DbType, parameter.Value, parameter.Direction, parameters);
                            sql.Append(':');
                            // The colon is stripped before re-adding it, so ":a" and "a" both
                            // become ":a" in the text.
                            sql.Append(!string.IsNullOrEmpty(parameter.ParameterName) && parameter.ParameterName[0] == ':' ? parameter.ParameterName.Substring(1) : parameter.ParameterName);
                            sql.Append(',');
                        }
                        // Removes the trailing comma; this is safe because this branch runs only
                        // when there is at least one input.
                        sql.Length--;
                        sql.Append(')');
                    }
                }
                dataCommand.SQLStatement = sql.ToString();
                return dataCommand;
            }
            catch (System.Exception)
            {
                // On failure the half-built command is disposed before rethrowing; on success the
                // caller owns the returned command.
                if (dataCommand != null)
                {
                    dataCommand.Dispose();
                }
                throw;
            }
        }

        /// <summary>
        /// Process an FDO data parameter of command
        /// </summary>
        protected override void ProcessFdoDataParameter([NotNull] FdoDbCommand command, string name, DbDataType type, DbType dbType, object value, ParameterDirection direction, [NotNull] ParameterValueCollection parameters)
        {
            if (!string.IsNullOrEmpty(name) && name[0] == ':')
            {
                // Names are registered without the colon, matching the ":name" placeholders
                // written into the SQL text.
                name = name.Substring(1);
            }
            base.ProcessFdoDataParameter(command, name, type, dbType, value, direction, parameters);
            if (type == DbDataType.Geometry)
            {
                var geometry = value as SqlServerFgfDatabaseValues;
                // Null geometries get no SRID parameter, so the parameter count depends on the
                // values.
                if (geometry != null && !geometry.IsNullGeometry)
                {
                    // A missing coordinate system gives SRID 0; a geometry named ":geom" whose
                    // coordinate system Id is 7 yields parameters "geom" and "geom_SRID" = 7.
                    int srid = geometry.CoordinateSystem == null ? 0 : (int)geometry.CoordinateSystem.Id;
                    // The SRID parameter uses the same direction as the geometry parameter and is
                    // registered directly after it.
                    base.ProcessFdoDataParameter(command, name + "_SRID", DbDataType.Int32, DbType.Int32, srid, direction, parameters);
                }
            }
        }
        #endregion


        #region MgParameterCommand
        /// <remarks>
        /// Note: parameters are resolved in command text order not the order of definition
        /// </remarks>
        [NotNull]
        internal override string CreateMgParameterQuery(DbCommand command, [NotNull] out MgParameterCollection parameterCollection)
        {
            if (command.CommandType != CommandType.StoredProcedure)
            {
                return base.CreateMgParameterQuery(command, out parameterCollection);
            }
            var returnParameters = new List<Parameter>();
            var inputParameters = new List<Parameter>();
            foreach (Parameter parameter in command.Parameters)
            {
                if (parameter.Direction == ParameterDirection.ReturnValue)
                {
                    returnParameters.Add(parameter);
                }
                else
                {
                    inputParameters.Add(parameter);
                }
            }

            // The collection is assigned before any validation, so the out parameter is set even
            // when the ArgumentException below is thrown.
            parameterCollection = new MgParameterCollection();
            if (inputParameters.Count > 0 && returnParameters.Count == 0)
            {
                // Same synthetic Int32 "return_value" output as the FDO path, registered ahead of
                // the inputs.
                ProcessMgDataParameter(command, "return_value", DbDataType.Int32, DbType.Int32, 0, ParameterDirection.Output, parameterCollection);
            }
            else if (returnParameters.Count > 0)
            {
                if (returnParameters.Count != 1)
                {
                    throw new ArgumentException("More than one return parameter is not valid.", "command");
                }
                ProcessMgDataParameter(command, returnParameters[0].ParameterName, returnParameters[0].DbDataType, returnParameters[0].DbType, returnParameters[0].Value, ParameterDirection.Output, parameterCollection);
            }
            var sql = new StringBuilder();
            sql.Append(command.CommandText);
            if (inputParameters.Count > 0)
            {
                sql.Append('(');
                foreach (Parameter parameter in inputParameters)
                {
                    ProcessMgDataParameter(command, parameter.ParameterName, parameter.DbDataType, parameter.DbType, parameter.Value, parameter.Direction, parameterCollection);
                    sql.Append(':');
                    sql.Append(!string.IsNullOrEmpty(parameter.ParameterName) && parameter.ParameterName[0] == ':' ? parameter.ParameterName.Substring(1) : parameter.ParameterName);
                    sql.Append(',');
                }
                // The inputs list is non-empty here, so the last character is always the trailing
                // comma.
                sql.Length--;
                sql.Append(')');
            }
            return sql.ToString();
        }

        /// <summary>
        /// Process a data parameter of command
        /// </summary>
        /// <param name="command">Database command object</param>
        /// <param name="name">Parameter name</param>
        /// <param name="type">Call specific data type</param>
        /// <param name="dbType">Database specific data type</param>
        /// <param name="value">Parameter value</param>
        /// <param name="direction">Parameter direction</param>
        /// <param name="parameters">Parameter collection object</param>
        protected override void ProcessMgDataParameter(DbCommand command, string name, DbDataType type, DbType dbType, object value, ParameterDirection direction, MgParameterCollection parameters)
        {
            if (!string.IsNullOrEmpty(name) && name[0] == ':')
            {
                // Stripping the colon keeps registered names matching the ":name" placeholders
                // built in CreateMgParameterQuery.
                name = name.Substring(1);
            }
            base.ProcessMgDataParameter(command, name, type, dbType, value, direction, parameters);
            if (type == DbDataType.Geometry)
            {
                var geometry = value as SqlServerFgfDatabaseValues;
                if (geometry != null && !geometry.IsNullGeometry)
                {
                    // As in the FDO path, a geometry without a coordinate system gets SRID 0.
                    int srid = geometry.CoordinateSystem == null ? 0 : (int)geometry.CoordinateSystem.Id;
                    base.ProcessMgDataParameter(command, name + "_SRID", DbDataType.Int32, DbType.Int32, srid, direction, parameters);
                }
            }
        }
        #endregion
    }
}
