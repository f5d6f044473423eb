/*
 * Translates attribute values into FDO property-value expressions and checks whether a table can
 * be reached through an FDO connection, for commands that reuse one instance across many calls.
 * CanExecute first checks that the table's TBConnection lists the table as a feature class. It
 * then asks the FDO schema for the table's class and caches the last table that matched.
 * UpdateSetProperties and CreateProperties fill a PropertyValueCollection, both routing each value
 * through the SQL builder's binding conversion and then CreateOrUpdateProperty. EnsureTransaction
 * lets a subclass join the connection's open transaction or start its own.
 */
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider.Common;
using Common = Autodesk.Map.IM.Data.Provider.Common;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Commands.SQL;
using OSGeo.FDO.Common;
using OSGeo.FDO.Expression;
using OSGeo.MisaLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Delegates = Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// A command that periodically can be disposed, but is re-usable
    /// </summary>
    internal abstract class StandaloneFeatureServiceCommand : CommandBase
    {
        /// <summary>
        /// IDb connection management class for FDO connections
        /// </summary>
        protected Common.CommonConnection commonConnection;

        /// <summary>
        /// IDbConnection counter-part for the FDO connection being used
        /// </summary>
        protected IFdoBasedDbConnection fdoBasedDbConnection;

        /// <summary>
        /// The last table this command was found to be executable against
        /// </summary>
        private CommonTable table;

        /// <summary>
        /// Sets up the connection fields
        /// </summary>
        /// <param name="commonConnection"></param>
        /// <param name="adoNetConnection"></param>
        protected StandaloneFeatureServiceCommand(Common.CommonConnection commonConnection, IFdoBasedDbConnection adoNetConnection)
        {
            this.commonConnection = commonConnection;
            fdoBasedDbConnection = adoNetConnection;
        }

        /// <summary>
        /// Determines if this command can execute against the specified table
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        virtual public bool CanExecute(CommonTable table)
        {
            // The table must belong to a TBConnection whose feature class list names it; any other
            // connection type, or a connection with no feature class list, rejects the table
            // without querying FDO.
            var tbConn = table.Connection as TBConnection;
            if (tbConn == null || tbConn.FeatureClasses == null || !tbConn.FeatureClasses.Contains(table.Name))
            {
                return false;
            }

            //Fast-path for the same table
            if (this.table == table)
                return true;

            // Past the reference-equality fast path, the schema is described live. Only a
            // successful match updates the cached table, so a table that fails is queried again on
            // every call.
            var fdoConn = FdoConnection;
            using (var descCmd = (IDescribeSchema)fdoConn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_DescribeSchema))
            {
                // Restricting DescribeSchema to the table's own class and schema keeps the reply
                // to the relevant class instead of the whole datastore.
                var classNames = new StringCollection();
                var className = new StringElement(GetTableClassName(table));
                classNames.Add(className);
                descCmd.ClassNames = classNames;
                classNames.Dispose();
                className.Dispose();
                classNames.Dispose();
                descCmd.SchemaName = GetTableSchemaName(table);
                using (var schemas = descCmd.Execute())
                {
                    // Each schema and its class collection are disposed as the loop advances,
                    // including on the early return. The match is made on table.Name, not on the
                    // class name sent in the request.
                    for (int i = 0; i < schemas.Count; i++)
                    using (var schema = schemas[i])
                    using (var classes = schema.Classes)
                    {
                        if (classes.Contains(table.Name))
                        {
                            this.table = table;
                            return true;
                        }
                    }
                }
            }
            // No described schema held the class; the cached table is left as it was.
            return false;
        }

        /// <summary>
        /// Sets up a collection of properties
        /// </summary>
        /// <param name="table"></param>
        /// <param name="properties"></param>
        /// <param name="attributes"></param>
        /// <param name="values"></param>
        protected void UpdateSetProperties(CommonTable table, PropertyValueCollection properties, IAttribute[] attributes, object[] values)
        {
            // The SQL builder comes from the connection's own factory, so values are first shaped
            // the way that provider binds parameters, before being turned into FDO values.
            var sqlBuilder = Factory.GetInstance(table.Connection).CreateSqlBuilder(table.Connection);
            // propSize is the collection's count before any additions, and updated counts how many
            // attributes found an existing entry by name; together they show whether stale entries
            // remain.
            int propSize = properties.Count;
            int updated = 0;
            for (int i = 0; i < attributes.Length; i++)
            {
                var attribute = attributes[i];
                // The attribute local is declared inside the loop, so each lambda captures its own
                // attribute and not the last one.
                object paramValue = sqlBuilder.GetParameterBindingValue(values[i], attribute.DbDataType, new Delegates.Lazy<IAttribute>(() => attribute ));
                PropertyValue prop = null;
                ValueExpression valExpr = null;
                try
                {
                    // An existing entry with this attribute's name is reused, and its current
                    // value expression is handed to CreateOrUpdateProperty to be overwritten in
                    // place rather than replaced.
                    prop = properties.FindItem(attribute.Name);
                    bool hasProp = (prop != null);
                    if (hasProp)
                    {
                        updated++;
                        valExpr = prop.Value;
                    }

                    // When valExpr is still null a new expression of the attribute's type is
                    // created; otherwise the existing one is cast to that type and reassigned.
                    CreateOrUpdateProperty(attribute, paramValue, ref valExpr);

                    // Only attributes with no existing entry are appended, so calling this
                    // repeatedly on the same collection does not grow it.
                    if (!hasProp)
                    {
                        prop = new PropertyValue(attribute.Name, valExpr);
                        properties.Add(prop);
                    }
                }
                finally
                {
                    // The local wrappers are released every iteration, whether the value was
                    // reused, added or an exception was thrown.
                    if (valExpr != null)
                        valExpr.Dispose();
                    if (prop != null)
                        prop.Dispose();
                }
            }
            // Example: properties hold A, B, C (propSize 3) and attributes are A, D; A is reused
            // (updated 1) and D appended, so 3 differs from 1 and B and C are removed, leaving A
            // and D. With no attributes, every existing entry is removed.
            if (propSize != updated)
            {
                //We have leftovers. Cull them out of the property collection

                //NOTE: Due to the way PropertyValueCollection.__getitem(System.Int32 index) is implemented, we need
                //to grab the 'PropertyValue' object for every index element it goes over. So do be sure to dispose them
                //after we're done using them

                //Build a table of our attributes for rapid lookup
                var attribHash = new HashSet<string>(StringComparer.Ordinal);
                // Ordinal comparison makes the culling match names case-sensitively, exactly as
                // written.
                for (int i = 0; i < attributes.Length; i++ )
                {
                    attribHash.Add(attributes[i].Name);
                }

                // Walking from the end means RemoveAt only shifts entries already visited, so no
                // index is skipped.
                for (int i = properties.Count - 1; i >= 0; i--)
                {
                    PropertyValue prop = null;
                    try
                    {
                        prop = properties.GetItem(i);
                        if (!attribHash.Contains(prop.Name))
                            properties.RemoveAt(i);
                    }
                    finally
                    {
                        if (prop != null)
                            prop.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Sets up a collection of properties
        /// </summary>
        /// <param name="table"></param>
        /// <param name="properties"></param>
        /// <param name="attributes"></param>
        /// <param name="values"></param>
        protected void CreateProperties(CommonTable table, PropertyValueCollection properties, IAttribute[] attributes, object[] values)
        {
            // Unlike UpdateSetProperties, every attribute is appended without a name lookup, so
            // the collection is expected to start empty; pre-existing entries stay.
            var sqlBuilder = Factory.GetInstance(table.Connection).CreateSqlBuilder(table.Connection);
            for (int i = 0; i < attributes.Length; i++)
            {
                var attribute = attributes[i];
                object paramValue = sqlBuilder.GetParameterBindingValue(values[i], attribute.DbDataType, new Delegates.Lazy<IAttribute>(() => attribute ));
                PropertyValue prop = null;
                ValueExpression valExpr = null;
                try
                {
                    // Passing a null expression makes CreateOrUpdateProperty always build a fresh
                    // typed value here.
                    CreateOrUpdateProperty(attribute, paramValue, ref valExpr);
                    prop = new PropertyValue(attribute.Name, valExpr);
                    properties.Add(prop);
                }
                finally
                {
                    // Both local handles are released in all cases, including when conversion
                    // throws.
                    if (valExpr != null)
                        valExpr.Dispose();

                    if (prop != null)
                        prop.Dispose();
                }
            }
        }

        protected void CreateOrUpdateProperty(IAttribute attribute, object value, ref ValueExpression valueExpression)
        {
            // DBNull is folded into null so every branch below has a single null check.
            if (DBNull.Value == value)
                value = null;
            // Each case follows one pattern: a null value becomes a null typed expression, either
            // new or by SetNull on the given one, and any other value is converted and assigned. A
            // given expression of a different FDO type throws InvalidCastException.
            switch (attribute.DbDataType)
            {
                case DbDataType.BLOB:
                    {
                        // BLOB also accepts raw bytes already in FGF form; a DatabaseValues
                        // is turned into FGF bytes, and a null geometry becomes a null blob.
                        if (value is DatabaseValues)
                        {
                            DatabaseValues geom = (DatabaseValues)value;
                            value = geom.IsNullGeometry ? null : geom.BuildFgfGeometry();
                        }
                        
                        // After the DatabaseValues step, null covers DBNull, a null input and a
                        // null geometry alike.
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new BLOBValue();
                            else
                                ((BLOBValue)valueExpression).SetNull();
                        }
                        else 
                        {
                            // Any non-null value that is not a DatabaseValues must already be a
                            // byte array, or the cast throws.
                            byte[] fgf = (byte[])value;
                            if (valueExpression == null)
                                valueExpression = new BLOBValue(fgf);
                            else
                                ((BLOBValue)valueExpression).Data = fgf;
                        }
                    }
                    break;
                // A Boolean attribute maps to an FDO boolean, so any nonzero number becomes true.
                case DbDataType.Boolean:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new BooleanValue();
                            else
                                ((BooleanValue)valueExpression).SetNull();
                        }
                        else
                        {
                            if (valueExpression == null)
                                valueExpression = new BooleanValue(Convert.ToBoolean(value));
                            else
                                ((BooleanValue)valueExpression).Boolean = Convert.ToBoolean(value);
                        }
                    }
                    break;
                // A Byte attribute maps to an FDO byte; Convert.ToByte throws for values outside 0
                // to 255.
                case DbDataType.Byte:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new ByteValue();
                            else
                                ((ByteValue)valueExpression).SetNull();
                        }
                        else
                        {
                            if (valueExpression == null)
                                valueExpression = new ByteValue(Convert.ToByte(value));
                            else
                                ((ByteValue)valueExpression).Byte = Convert.ToByte(value);
                        }
                    }
                    break;
                // CLOB and String share one branch, since both map to an FDO string value.
                case DbDataType.CLOB:
                case DbDataType.String:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new StringValue();
                            else
                                ((StringValue)valueExpression).SetNull();
                        }
                        else
                        {
                            // Non-string values are formatted with the invariant culture, so the
                            // double 3.5 becomes "3.5" whatever the thread culture.
                            string str = value as string;
                            if (str == null)
                                str = string.Format(CultureInfo.InvariantCulture, "{0}", value);

                            if (valueExpression == null)
                                valueExpression = new StringValue(str);
                            else
                                ((StringValue)valueExpression).String = str;
                        }
                    }
                    break;
                case DbDataType.DateTime:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new DateTimeValue();
                            else
                                ((DateTimeValue)valueExpression).SetNull();
                        }
                        else
                        {
                            // Convert.ToDateTime parses a string using the current culture, so a
                            // string's meaning depends on the thread.
                            if (valueExpression == null)
                                valueExpression = new DateTimeValue(Convert.ToDateTime(value));
                            else
                                ((DateTimeValue)valueExpression).DateTime = Convert.ToDateTime(value);
                        }
                    }
                    break;
                case DbDataType.Double:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new DoubleValue();
                            else
                                ((DoubleValue)valueExpression).SetNull();
                        }
                        else 
                        {
                            if (valueExpression == null)
                                valueExpression = new DoubleValue(Convert.ToDouble(value));
                            else
                                ((DoubleValue)valueExpression).Double = Convert.ToDouble(value);
                        }
                    }
                    break;
                case DbDataType.Geometry:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new GeometryValue();
                            else
                                ((GeometryValue)valueExpression).SetNull();
                        }
                        else
                        {
                            // GEOMETRY requires a DatabaseValues here; raw bytes are accepted only
                            // for BLOB.
                            DatabaseValues geom = (DatabaseValues)value;
                            // A DatabaseValues flagged as a null geometry is written exactly like
                            // a null value.
                            if (geom.IsNullGeometry)
                            {
                                if (valueExpression == null)
                                    valueExpression = new GeometryValue();
                                else
                                    ((GeometryValue)valueExpression).SetNull();
                            }
                            else
                            {
                                var blob = geom.BuildFgfGeometry();
                                if (valueExpression == null)
                                    valueExpression = new GeometryValue(blob);
                                else
                                    ((GeometryValue)valueExpression).Geometry = blob;
                            }
                        }
                    }
                    break;
                case DbDataType.Int16:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new Int16Value();
                            else
                                ((Int16Value)valueExpression).SetNull();
                        }
                        else
                        {
                            // Convert.ToInt16 throws OverflowException outside -32768 to 32767;
                            // for example 40000 fails rather than wrapping.
                            if (valueExpression == null)
                                valueExpression = new Int16Value(Convert.ToInt16(value));
                            else
                                ((Int16Value)valueExpression).Int16 = Convert.ToInt16(value);
                        }
                    }
                    break;
                case DbDataType.Int32:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new Int32Value();
                            else
                                ((Int32Value)valueExpression).SetNull();
                        }
                        else 
                        {
                            // Same as Int16, with the Int32 range; a double like 2.5 is rounded by
                            // Convert to the even value 2.
                            if (valueExpression == null)
                                valueExpression = new Int32Value(Convert.ToInt32(value));
                            else
                                ((Int32Value)valueExpression).Int32 = Convert.ToInt32(value);
                        }
                    }
                    break;
                case DbDataType.Int64:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new Int64Value();
                            else
                                ((Int64Value)valueExpression).SetNull();
                        }
                        else 
                        {
                            // Int64 follows the same create-or-assign rule as the other numeric
                            // cases.
                            if (valueExpression == null)
                                valueExpression = new Int64Value(Convert.ToInt64(value));
                            else
                                ((Int64Value)valueExpression).Int64 = Convert.ToInt64(value);
                        }
                    }
                    break;
                case DbDataType.Raster:
                    // Raster attributes cannot be written through this path; the caller gets an
                    // exception before any value is set.
                    throw new NotSupportedException();
                case DbDataType.Single:
                    {
                        if (value == null)
                        {
                            if (valueExpression == null)
                                valueExpression = new SingleValue();
                            else
                                ((SingleValue)valueExpression).SetNull();
                        }
                        else
                        {
                            // Convert.ToSingle may lose precision when narrowing a double.
                            if (valueExpression == null)
                                valueExpression = new SingleValue(Convert.ToSingle(value));
                            else
                                ((SingleValue)valueExpression).Single = Convert.ToSingle(value);
                        }
                    }
                    break;
                default:
                    // Any type not listed above fails, with the type name in the message.
                    throw new NotSupportedException("Unsupported parameter binding type " + attribute.DbDataType.ToString());
            }
        }

        /// <summary>
        /// Gets the connection of FDO type
        /// </summary>
        protected OSGeo.FDO.Connections.IConnection FdoConnection
        {
            // Every FDO command is created on the connection held by the ADO.NET-style wrapper, so
            // both share one underlying FDO session.
            get { return fdoBasedDbConnection.FdoConnection; }
        }

        /// <summary>
        /// Ensures a transaction is active
        /// </summary>
        /// <param name="transaction">Out param, the ensured transaction</param>
        /// <param name="transactionCreated">Whether the transaction was created by this call</param>
        protected void EnsureTransaction(out IDbTransaction transaction, out bool transactionCreated)
        {
            // An open transaction on the connection is joined; a caller must commit or dispose
            // only when transactionCreated is true, so it never ends a transaction it did not
            // start.
            transaction = commonConnection.Transaction;
            transactionCreated = false;
            if (transaction == null)
            {
                // A transaction begun here is owned by the caller from this point.
                transaction = commonConnection.BeginTransaction();
                transactionCreated = true;
            }
        }
    }
}
