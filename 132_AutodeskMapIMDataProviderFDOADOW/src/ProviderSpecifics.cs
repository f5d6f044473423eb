/*
 * Turns the parameters of an ADO.NET-style command into bindings for one of two back ends: an FDO
 * SQL command, or a MisaLor MgParameterCollection returned beside the command text. The static
 * factory picks a subclass from the provider name, and subclasses can override the virtual hooks
 * to change field-name casing or how values are bound. For each parameter, the Create methods pass
 * the name, data type, value and direction to a Process method. That method maps DBNull to null,
 * converts the value into the back end's typed value, sets the direction and adds the result to
 * the target collection. Unsupported data types and directions raise NotSupportedException, which
 * callers can catch per parameter.
 */
using System;
using Autodesk.Map.IM.Data;
using System.Data;
using OSGeo.MisaLor;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Commands.SQL;
using System.Globalization;
using Autodesk.Map.IM.Data.DAL.Oracle.Spatial;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// Base behaviour used for every provider name the factory does not recognise.
    /// </summary>
    internal class ProviderSpecifics : IDbSpecificType 
    {
        /// <summary>
        /// Prefix checks are ordinal, so case must match exactly: a name beginning with lowercase
        /// "osgeo.sqlserverspatial" gets this base class, not the SQL Server subclass. The Topobase
        /// prefix is tested first.
        /// </summary>
        internal static ProviderSpecifics Create(string providerName)
        {
            //Tb provider is case sensitive.
            if (providerName.StartsWith("Autodesk.Topobase", System.StringComparison.Ordinal))
            {
                return new TB.TopobaseProviderSpecifics();
            }
            //While OSGeo.SQLServerSpatial providers should be case sensitive since OSGeo follows the .NET conventions.
            else if (providerName.StartsWith("OSGeo.SQLServerSpatial", System.StringComparison.Ordinal))
            {
                return new SqlServer.SqlServerProviderSpecifics();
            }
            else
            {
                return new ProviderSpecifics();
            }
        }

        /// <summary>
        /// Upper-casing uses invariant rules, so the result does not depend on the current culture;
        /// e.g. "featId" becomes "FEATID".
        /// </summary>
        internal virtual string GetFieldName(IDbCommand command, string name)
        {
            return name.ToUpperInvariant();
        }

        /// <summary>
        /// Builds a new FDO SQL command on the command's connection, copies the text unchanged and
        /// binds each parameter in collection order. The caller owns the returned command. If
        /// creation, text assignment or any binding throws, the partly built command is disposed
        /// before the exception is rethrown.
        /// </summary>
        internal virtual ISQLCommand CreateFdoParameterCommand(Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo.FdoDbCommand command)
        {
            IConnection connection = command.Connection.FdoConnection;

            ISQLCommand fdoCommand = null;
            try
            {
                fdoCommand = (ISQLCommand)connection.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_SQLCommand);
                fdoCommand.SQLStatement = command.CommandText;

                // The parameter value collection is fetched only when there is something to bind,
                // and it is disposed right after the loop.
                if (command.Parameters.Count > 0)
                {
                    using (OSGeo.FDO.Commands.ParameterValueCollection paramVals = fdoCommand.ParameterValues)
                    {
                        // The foreach casts each entry to Parameter, so any other entry type
                        // raises InvalidCastException, which the catch below handles like any
                        // other failure.
                        foreach (Parameter param in command.Parameters)
                        {
                            ProcessFdoDataParameter(command, param.ParameterName, param.DbDataType, param.DbType, param.Value, param.Direction, paramVals);
                        }
                    }
                }
                return fdoCommand;
            }
            catch (System.Exception)
            {
                if (fdoCommand != null)
                    fdoCommand.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Converts one value to the FDO expression value for the requested DbDataType, wraps it in
        /// a named ParameterValue, sets its direction and adds it to parameters. For every
        /// supported type, a null value produces that type's parameterless FDO value instead of a
        /// converted one.
        /// </summary>
        protected virtual void ProcessFdoDataParameter(Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo.FdoDbCommand command, string name, DbDataType type, DbType dbType, object value, ParameterDirection direction, OSGeo.FDO.Commands.ParameterValueCollection parameters)
        {
            OSGeo.FDO.Commands.ParameterValue fdoParameter = null;

            try
            {
                //handle if it's DBNull.
                if (System.DBNull.Value == value)
                {
                    // DBNull is folded into null first, so each case below needs only one null
                    // test.
                    value = null;
                }

                switch (type)
                {
                    case DbDataType.BLOB:
                        if (value != null)
                        {
                            // An empty array is bound the same way as null, through the
                            // parameterless BLOBValue; a value that is not a byte array makes this
                            // cast throw InvalidCastException.
                            byte[] blob = (byte[])value;
                            using (OSGeo.FDO.Expression.BLOBValue fdoValue = blob.Length == 0 ? new OSGeo.FDO.Expression.BLOBValue() : new OSGeo.FDO.Expression.BLOBValue(blob))
                            {
                                // The typed value is disposed when its using block ends, here and
                                // in every case below; only fdoParameter is carried on to the
                                // direction and Add steps.
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.BLOBValue fdoValue = new OSGeo.FDO.Expression.BLOBValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Boolean:
                        if (value != null)
                        {
                            // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and
                            // the strings "True" or "False" in any case; other inputs throw.
                            using (OSGeo.FDO.Expression.BooleanValue fdoValue = new OSGeo.FDO.Expression.BooleanValue(Convert.ToBoolean(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.BooleanValue fdoValue = new OSGeo.FDO.Expression.BooleanValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Byte:
                        if (value != null)
                        {
                            // Convert.ToByte throws OverflowException outside 0 to 255, e.g. for
                            // 300 or -1, rather than wrapping.
                            using (OSGeo.FDO.Expression.ByteValue fdoValue = new OSGeo.FDO.Expression.ByteValue(Convert.ToByte(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.ByteValue fdoValue = new OSGeo.FDO.Expression.ByteValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    // Filter and CLOB values are bound exactly like strings.
                    case DbDataType.Filter:
                    case DbDataType.CLOB:
                    case DbDataType.String:
                        //we will convert everything else into a string.
                        if (value != null)
                        {
                            // Strings are used as they are; anything else is formatted with the
                            // invariant culture, e.g. the double 2.5 becomes "2.5" even where the
                            // current culture writes a comma.
                            string text = value as string;

                            if (text == null)
                            {
                                text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                            }

                            using (OSGeo.FDO.Expression.StringValue fdoValue = new OSGeo.FDO.Expression.StringValue(text))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.StringValue fdoValue = new OSGeo.FDO.Expression.StringValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.DateTime:
                        if (value != null)
                        {
                            // Convert.ToDateTime takes a DateTime as it is and parses a string
                            // with the current culture.
                            DateTime dateTime = Convert.ToDateTime(value);
                            using (OSGeo.FDO.Expression.DateTimeValue fdoValue = new OSGeo.FDO.Expression.DateTimeValue(dateTime))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.DateTimeValue fdoValue = new OSGeo.FDO.Expression.DateTimeValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Double:
                        if (value != null)
                        {
                            // Unlike the string case above, a string input here is parsed with the
                            // current culture, so "1.5" and "1,5" can read differently on
                            // different machines.
                            using (OSGeo.FDO.Expression.DoubleValue fdoValue = new OSGeo.FDO.Expression.DoubleValue(Convert.ToDouble(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.DoubleValue fdoValue = new OSGeo.FDO.Expression.DoubleValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Geometry:
                        // Unlike the other cases this one casts directly, so a non-null value of
                        // another type throws InvalidCastException. A null value and a null
                        // geometry both bind an empty GeometryValue.
                        Autodesk.Map.IM.Graphic.DatabaseValues dbValue = (Autodesk.Map.IM.Graphic.DatabaseValues)value;
                        if (dbValue != null)
                        {
                            if (dbValue.IsNullGeometry)
                            {
                                using (OSGeo.FDO.Expression.GeometryValue fdoValue = new OSGeo.FDO.Expression.GeometryValue())
                                {
                                    fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                                }
                            }
                            else
                            {
                                // The geometry reaches FDO as the byte array built by
                                // BuildFgfGeometry, not as an object.
                                byte[] fgf = dbValue.BuildFgfGeometry();
                                using (OSGeo.FDO.Expression.GeometryValue fdoValue = new OSGeo.FDO.Expression.GeometryValue(fgf))
                                {
                                    fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                                }
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.GeometryValue fdoValue = new OSGeo.FDO.Expression.GeometryValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Int16:
                        if (value != null)
                        {
                            // Narrowing conversions throw OverflowException instead of truncating;
                            // e.g. 40000 does not fit Int16.
                            using (OSGeo.FDO.Expression.Int16Value fdoValue = new OSGeo.FDO.Expression.Int16Value(Convert.ToInt16(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.Int16Value fdoValue = new OSGeo.FDO.Expression.Int16Value())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Int32:
                        if (value != null)
                        {
                            using (OSGeo.FDO.Expression.Int32Value fdoValue = new OSGeo.FDO.Expression.Int32Value(Convert.ToInt32(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.Int32Value fdoValue = new OSGeo.FDO.Expression.Int32Value())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Int64:
                        if (value != null)
                        {
                            using (OSGeo.FDO.Expression.Int64Value fdoValue = new OSGeo.FDO.Expression.Int64Value(Convert.ToInt64(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.Int64Value fdoValue = new OSGeo.FDO.Expression.Int64Value())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    case DbDataType.Single:
                        if (value != null)
                        {
                            // Convert.ToSingle rounds a double to the nearest float, so precision
                            // can be lost without any error.
                            using (OSGeo.FDO.Expression.SingleValue fdoValue = new OSGeo.FDO.Expression.SingleValue(Convert.ToSingle(value)))
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        else
                        {
                            using (OSGeo.FDO.Expression.SingleValue fdoValue = new OSGeo.FDO.Expression.SingleValue())
                            {
                                fdoParameter = new OSGeo.FDO.Commands.ParameterValue(name, fdoValue);
                            }
                        }
                        break;
                    default:
                        // Any other DbDataType ends here before a parameter exists; the Topobase
                        // subclass catches this exception type to apply its fallback.
                        throw new NotSupportedException("Unsupported parameter binding type " + type.ToString());
                }

                // Directions map one to one onto the FDO enum. An unknown direction throws after
                // the parameter is built, so the finally block disposes it without adding it.
                switch (direction)
                {
                    case ParameterDirection.Input:
                        fdoParameter.Direction = OSGeo.FDO.Commands.ParameterDirection.ParameterDirection_Input;
                        break;

                    case ParameterDirection.InputOutput:
                        fdoParameter.Direction = OSGeo.FDO.Commands.ParameterDirection.ParameterDirection_InputOutput;
                        break;

                    case ParameterDirection.ReturnValue:
                        fdoParameter.Direction = OSGeo.FDO.Commands.ParameterDirection.ParameterDirection_Return;
                        break;

                    case ParameterDirection.Output:
                        fdoParameter.Direction = OSGeo.FDO.Commands.ParameterDirection.ParameterDirection_Output;
                        break;

                    default:
                        throw new NotSupportedException();
                }
                // Only a fully typed and directed parameter reaches the collection.
                parameters.Add(fdoParameter);
            }
            finally
            {
                // The local ParameterValue is disposed on every path: after Add on success, or
                // after the failure when a conversion or direction step throws.
                if (fdoParameter != null)
                    fdoParameter.Dispose();
            }
        }

        /// <summary>
        /// Returns the command text unchanged. Through the out argument it gives a new
        /// MgParameterCollection filled in collection order, or null when the command has no
        /// parameters, so callers must test for null.
        /// </summary>
        internal virtual string CreateMgParameterQuery(DbCommand command, out MgParameterCollection parameterCollection)
        {
            if (command.Parameters.Count == 0)
            {
                parameterCollection = null;
            }
            else
            {
                parameterCollection = new MgParameterCollection();

                // As on the FDO path, the foreach casts each entry to Parameter.
                foreach (Parameter param in command.Parameters)
                {
                    ProcessMgDataParameter(command, param.ParameterName, param.DbDataType, param.DbType, param.Value, param.Direction, parameterCollection);
                }
            }

            return command.CommandText;
        }

        /// <summary>
        /// MisaLor counterpart of the FDO binding. Value-type properties get a zero or false
        /// placeholder and are then marked null, so the placeholder is never seen as data.
        /// </summary>
        protected virtual void ProcessMgDataParameter(DbCommand command, string name, DbDataType type, DbType dbType, object value, ParameterDirection direction, MgParameterCollection parameters)
        {
            // The four native objects are declared outside the try so the finally block can
            // dispose whichever of them were created, whether or not a later step throws.
            MgNullableProperty mgValue = null;
            MgParameter mgParameter = null;
            MgByteReader reader = null;
            MgDateTime dateTime = null;
            try
            {
                //handle if it's DBNull.
                if (System.DBNull.Value == value)
                {
                    value = null;
                }

                switch (type)
                {
                    case DbDataType.BLOB:
                        if (value != null)
                        {
                            byte[] blob = (byte[])value;
                            // The whole byte array goes to an MgByteReader of its full length, and
                            // the reader is kept in a local so it is disposed together with the
                            // property.
                            reader = new MgByteReader(blob, blob.Length, "text/xml");
                            mgValue = new MgBlobProperty(name, reader);
                        }
                        else
                        {
                            // A null BLOB gets a property with a null reader, which the check
                            // after the switch then flags as null.
                            mgValue = new MgBlobProperty(name, (MgByteReader)null);
                        }
                        break;
                    case DbDataType.Boolean:
                        // Value-type cases build their property in one expression; null picks the
                        // placeholder branch, and null flagging happens once, after the switch.
                        mgValue = new MgBooleanProperty(name, value == null ? false : Convert.ToBoolean(value));
                        break;
                    case DbDataType.Byte:
                        mgValue = new MgByteProperty(name, value == null ? (byte)0 : Convert.ToByte(value));
                        break;
                    // CLOB is not listed here, unlike on the FDO path, so a CLOB parameter reaches
                    // the default case and throws NotSupportedException.
                    case DbDataType.Filter:
                    case DbDataType.String:
                        //we will convert everything else into a string.
                        if (value != null)
                        {
                            string text = value as string;

                            if (text == null)
                            {
                                // The formatting matches the FDO path, so both back ends receive
                                // the same text for a non-string value.
                                text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                            }

                            mgValue = new MgStringProperty(name, text);
                        }
                        else
                        {
                            // Null becomes an empty-string property, which SetNull(true) after the
                            // switch then flags as null.
                            mgValue = new MgStringProperty(name, string.Empty);
                        }
                        break;
                    case DbDataType.DateTime:
                        if (value != null)
                        {
                            // The remainder below is taken in 100-nanosecond ticks and divided by
                            // 10; e.g. a time 0.25 s past the second has 2,500,000 ticks left over
                            // and passes 250,000 as the fraction.
                            DateTime dt = Convert.ToDateTime(value);

                            //Truncate the DateTime.Ticks to MgDateTime.NanoSeconds (accuracy: 100 nanoseconds per tick VS 1 nanosecond per tick).
                            int nanoSeconds = (int)(dt.Ticks % TimeSpan.TicksPerSecond) / 10;
                            // Each calendar and clock field is narrowed to short for the
                            // MgDateTime constructor.
                            dateTime = new MgDateTime((short)dt.Year, (short)dt.Month, (short)dt.Day, (short)dt.Hour, (short)dt.Minute, (short)dt.Second, nanoSeconds);

                            mgValue = new MgDateTimeProperty(name, dateTime);
                        }
                        else
                        {
                            // A null date gets a property with a null MgDateTime, flagged as null
                            // after the switch.
                            mgValue = new MgDateTimeProperty(name, (MgDateTime)null);
                        }
                        break;
                    case DbDataType.Double:
                        mgValue = new MgDoubleProperty(name, value == null ? 0.0 : Convert.ToDouble(value));
                        break;
                    case DbDataType.Geometry:
                        // The as-cast sends a value of another type to the null-reader branch
                        // below; because value itself is not null, the later check does not flag
                        // that property as null.
                        Autodesk.Map.IM.Graphic.DatabaseValues dbValue = value as Autodesk.Map.IM.Graphic.DatabaseValues;
                        if (dbValue != null)
                        {
                            // A null geometry has to be flagged here: value is non-null, so the
                            // check after the switch would skip it.
                            if (dbValue.IsNullGeometry)
                            {
                                mgValue = new MgGeometryProperty(name, (MgByteReader)null);
                                mgValue.SetNull(true);
                            }
                            else
                            {
                                byte[] fgf = dbValue.BuildFgfGeometry();
                                // The FGF bytes are handed over through an MgByteReader, the same
                                // way as BLOB data.
                                reader = new MgByteReader(fgf, fgf.Length, "text/xml");
                                mgValue = new MgGeometryProperty(name, reader);
                            }
                        }
                        else
                        {
                            mgValue = new MgGeometryProperty(name, (MgByteReader)null);
                        }
                        break;
                    case DbDataType.Int16:
                        mgValue = new MgInt16Property(name, value == null ? (short)0 : Convert.ToInt16(value));
                        break;
                    case DbDataType.Int32:
                        mgValue = new MgInt32Property(name, value == null ? (int)0 : Convert.ToInt32(value));
                        break;
                    case DbDataType.Int64:
                        mgValue = new MgInt64Property(name, value == null ? (long)0 : Convert.ToInt64(value));
                        break;
                    case DbDataType.Single:
                        mgValue = new MgSingleProperty(name, value == null ? (float)0 : Convert.ToSingle(value));
                        break;
                    default:
                        throw new NotSupportedException("Unsupported parameter binding type " + type.ToString());
                }

                // This single check also covers the reference-type cases: a null BLOB, string,
                // date or geometry value is flagged here, not in its case.
                if (value == null)
                {
                    mgValue.SetNull(true);
                }

                // The parameter is created only once the property is complete, including its null
                // flag.
                mgParameter = new MgParameter(mgValue);

                // The same one-to-one direction mapping as on the FDO path, passed as the integer
                // value of MgParameterDirection.
                switch (direction)
                {
                    case ParameterDirection.Input:
                        mgParameter.SetDirection((int)MgParameterDirection.Input);
                        break;

                    case ParameterDirection.InputOutput:
                        mgParameter.SetDirection((int)MgParameterDirection.InputOutput);
                        break;

                    case ParameterDirection.ReturnValue:
                        mgParameter.SetDirection((int)MgParameterDirection.ReturnValue);
                        break;

                    case ParameterDirection.Output:
                        mgParameter.SetDirection((int)MgParameterDirection.Output);
                        break;

                    default:
                        throw new NotSupportedException();
                }
                parameters.Add(mgParameter);
            }
            finally
            {
                // All four native objects are disposed on every path, including after a successful
                // Add.
                if (mgValue != null)
                    mgValue.Dispose();
                if (mgParameter != null)
                    mgParameter.Dispose();
                if (reader != null)
                    reader.Dispose();
                if (dateTime != null)
                    dateTime.Dispose();
            }
        }
    }
}
