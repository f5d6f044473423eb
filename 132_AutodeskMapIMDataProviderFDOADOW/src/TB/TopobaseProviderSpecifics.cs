/*
 * Specialises parameter binding for providers whose names start with the Topobase prefix. Boolean
 * parameters are rebound as Int32 1 or 0 on both the FDO and MisaLor paths. Sometimes binding
 * throws NotSupportedException for an Oracle spatial value whose geometry is a bounding cube. In
 * that case the parameter's placeholder in the SQL text is replaced by that value's SQL string
 * instead of being bound. For stored-procedure commands, the procedure name is wrapped in a BEGIN
 * ... END; block that calls it with colon placeholders. The text is then passed through
 * DbCommandHelper.UpdateStoredProcedureTextForBoolean.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using OSGeo.FDO.Commands.SQL;
using OSGeo.FDO.Connections;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.TB
{
    internal class TopobaseProviderSpecifics : ProviderSpecifics
    {
        /// <summary>
        /// Binds parameters itself rather than calling the base method, so each parameter can fall
        /// back on its own. fdoCommand is kept past the try so the stored-procedure step can
        /// rewrite its SQLStatement.
        /// </summary>
        internal override ISQLCommand CreateFdoParameterCommand(Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo.FdoDbCommand command)
        {
            IConnection connection = command.Connection.FdoConnection;

            ISQLCommand fdoCommand = null;
            try
            {
                fdoCommand = (ISQLCommand)connection.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_SQLCommand);
                fdoCommand.SQLStatement = command.CommandText;

                if (command.Parameters.Count > 0)
                {
                    using (OSGeo.FDO.Commands.ParameterValueCollection paramVals = fdoCommand.ParameterValues)
                    {
                        foreach (Parameter param in command.Parameters)
                        {
                            try
                            {
                                ProcessFdoDataParameter(command, param.ParameterName, param.DbDataType, param.DbType, param.Value, param.Direction, paramVals);
                            }
                            catch (NotSupportedException)
                            {
                                // The fallback applies only when the value is an
                                // OracleSpatialDatabaseValues whose BuildGeometry result is a
                                // BoundingCube. Any other NotSupportedException is rethrown,
                                // including one from an unknown direction.
                                if ((param.Value is Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues
                                    && ((Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues)param.Value).BuildGeometry() is Autodesk.Map.IM.Graphic.BoundingCube))
                                {
                                    Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues spatial = (Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues)param.Value;
                                    // Every occurrence of ":" plus the parameter name is replaced
                                    // by the value's SQL text, and the parameter itself stays
                                    // unbound; e.g. with the name BOX, each ":BOX" becomes that
                                    // text.
                                    fdoCommand.SQLStatement = fdoCommand.SQLStatement.Replace(":" + param.ParameterName, spatial.ConvertToSqlString());
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // As in the base class, a failure while creating or binding disposes the command
                // before rethrowing.
                if (fdoCommand != null)
                    fdoCommand.Dispose();
                throw;
            }

            // The rewrite runs only after binding has succeeded, and it treats the statement as
            // the procedure name.
            if (command.CommandType == CommandType.StoredProcedure)
            {
                //we need to convert the command to an SQL statement format to here and build the parameters
                List<IDbDataParameter> returnParameters = new List<IDbDataParameter>();
                List<IDbDataParameter> arguments = new List<IDbDataParameter>();
                // Parameters are split by direction: a ReturnValue parameter becomes the
                // assignment target, and all others, in collection order, become the call
                // arguments.
                foreach (IDbDataParameter parameter in command.Parameters)
                {
                    if (parameter.Direction == ParameterDirection.ReturnValue)
                    {
                        returnParameters.Add(parameter);
                    }
                    else
                    {
                        arguments.Add(parameter);
                    }
                }

                StringBuilder commandBuilder = new StringBuilder();
                commandBuilder.Append("BEGIN ");
                if (returnParameters.Count > 0)
                {
                    //can't handle multiple return parameters at this time.
                    if (returnParameters.Count > 1)
                    {
                        throw new System.ArgumentException("More than one return parameter is not valid.", "command");
                    }

                    commandBuilder.Append(':');
                    commandBuilder.Append(returnParameters[0].ParameterName);
                    commandBuilder.Append(" := ");
                }
                // Example: statement PKG.CALC with return R and arguments A and B gives "BEGIN :R
                // := PKG.CALC(:A,:B); END;". With no parameters it gives "BEGIN PKG.CALC(); END;".
                commandBuilder.Append(fdoCommand.SQLStatement);
                commandBuilder.Append('(');
                if (arguments.Count > 0)
                {
                    foreach (IDbDataParameter parameter in arguments)
                    {
                        commandBuilder.Append(':');
                        commandBuilder.Append(parameter.ParameterName);
                        commandBuilder.Append(',');
                    }
                    commandBuilder.Length--; //remove last comma.
                }
                commandBuilder.Append("); END;");

                string newSqlStatement = commandBuilder.ToString();
                // The finished text passes through
                // DbCommandHelper.UpdateStoredProcedureTextForBoolean with the command's
                // parameters before it replaces the statement.
                DbCommandHelper.UpdateStoredProcedureTextForBoolean(command.Parameters, newSqlStatement, out newSqlStatement);

                fdoCommand.SQLStatement = newSqlStatement;
            }
            return fdoCommand;
        }

        /// <summary>
        /// Booleans are rebound as Int32: true becomes 1 and false becomes 0. Null or DBNull stays
        /// null, so the base binds an empty Int32Value. All other types go to the base unchanged.
        /// </summary>
        protected override void ProcessFdoDataParameter(Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo.FdoDbCommand command, string name, DbDataType type, DbType dbType, object value, ParameterDirection direction, OSGeo.FDO.Commands.ParameterValueCollection parameters)
        {
            if (type == DbDataType.Boolean)
            {
                int? intValue = null;
                if (value != null && (System.DBNull.Value != value))
                {
                    intValue = Convert.ToBoolean(value) ? 1 : 0;
                }
                base.ProcessFdoDataParameter(command, name, DbDataType.Int32, DbType.Int32, intValue, direction, parameters);
            }
            else
            {
                base.ProcessFdoDataParameter(command, name, type, dbType, value, direction, parameters);
            }
        }

        /// <summary>
        /// MisaLor counterpart of CreateFdoParameterCommand, with the same per-parameter fallback
        /// and stored-procedure rewrite. Both are applied to a local string, which is returned,
        /// while the parameters come back through the out argument.
        /// </summary>
        internal override string CreateMgParameterQuery(DbCommand command, out MgParameterCollection parameterCollection)
        {
            string commandText = command.CommandText;
            // With no parameters the collection is null, yet a stored-procedure command is still
            // rewritten below, e.g. to "BEGIN PKG.CALC(); END;".
            if (command.Parameters.Count == 0)
            {
                parameterCollection = null;
            }
            else
            {

                parameterCollection = new MgParameterCollection();

                foreach (Parameter param in command.Parameters)
                {
                    try
                    {
                        ProcessMgDataParameter(command, param.ParameterName, param.DbDataType, param.DbType, param.Value, param.Direction, parameterCollection);
                    }
                    catch (NotSupportedException)
                    {
                        if ((param.Value is Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues
                                && ((Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues)param.Value).BuildGeometry() is Autodesk.Map.IM.Graphic.BoundingCube))
                        {
                            Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues spatial = (Autodesk.Map.IM.Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues)param.Value;
                            // Same substitution as on the FDO path; the substituted text is what
                            // the stored-procedure step below builds on.
                            commandText = commandText.Replace(":" + param.ParameterName, spatial.ConvertToSqlString());
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

            }

            if (command.CommandType == CommandType.StoredProcedure)
            {
                //we need to convert the command to an SQL statement format to here and build the parameters
                List<IDbDataParameter> returnParameters = new List<IDbDataParameter>();
                List<IDbDataParameter> arguments = new List<IDbDataParameter>();
                // The return and argument lists are built exactly as on the FDO path, so both
                // paths produce the same block for the same command.
                foreach (IDbDataParameter parameter in command.Parameters)
                {
                    if (parameter.Direction == ParameterDirection.ReturnValue)
                    {
                        returnParameters.Add(parameter);
                    }
                    else
                    {
                        arguments.Add(parameter);
                    }
                }

                StringBuilder commandBuilder = new StringBuilder();
                commandBuilder.Append("BEGIN ");
                if (returnParameters.Count > 0)
                {
                    //can't handle multiple return parameters at this time.
                    if (returnParameters.Count > 1)
                    {
                        throw new System.ArgumentException("More than one return parameter is not valid.", "command");
                    }

                    commandBuilder.Append(':');
                    commandBuilder.Append(returnParameters[0].ParameterName);
                    commandBuilder.Append(" := ");
                }
                commandBuilder.Append(commandText);
                commandBuilder.Append('(');
                if (arguments.Count > 0)
                {
                    foreach (IDbDataParameter parameter in arguments)
                    {
                        commandBuilder.Append(':');
                        commandBuilder.Append(parameter.ParameterName);
                        commandBuilder.Append(',');
                    }
                    commandBuilder.Length--; //remove last comma.
                }
                commandBuilder.Append("); END;");

                commandText = commandBuilder.ToString();
                // The Boolean text update runs here as well, so the returned text matches what the
                // FDO path assigns to its statement.
                DbCommandHelper.UpdateStoredProcedureTextForBoolean(command.Parameters, commandText, out commandText);
            }

            return commandText;
        }

        /// <summary>
        /// Same Boolean-to-Int32 mapping as on the FDO path; for a null value the base then flags
        /// its 0 placeholder as null.
        /// </summary>
        protected override void ProcessMgDataParameter(DbCommand command, string name, DbDataType type, DbType dbType, object value, ParameterDirection direction, MgParameterCollection parameters)
        {
            if (type == DbDataType.Boolean)
            {
                int? intValue = null;
                if (value != null && (System.DBNull.Value != value))
                {
                    intValue = Convert.ToBoolean(value) ? 1 : 0;
                }
                base.ProcessMgDataParameter(command, name, DbDataType.Int32, DbType.Int32, intValue, direction, parameters);
            }
            else
            {
                base.ProcessMgDataParameter(command, name, type, dbType, value, direction, parameters);
            }
        }
    }
}
