/*
 * Builds feature-service property collections from attribute values and submits feature commands
 * under the global multithreading lock. CanExecute decides whether a table can be handled at all.
 * GetPropertyTypes reads the class definition into a map from property name to type code.
 * CreateProperties and UpdateSetProperties use that map, through CreateOrUpdateProperty, to build
 * new properties or refill existing ones. Execute runs a command collection in the connection's
 * open transaction, or in one it begins and ends itself, and for the Map service type it also
 * records undo history in a manager attached to the connection.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System;
using Autodesk.Gis.Map.Platform;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.DwgBoundFeatureSourceCache;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Services;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// Abstract base: derived commands share the two connections and the feature service that the
    /// constructor captures.
    /// </summary>
    internal abstract class FeatureServiceCommand : CommandBase
    {
        /// <summary>
        /// Key under which the undo history manager is attached to the common connection, so every
        /// command built on that connection reaches the same manager.
        /// </summary>
        private const string UndoHistoryKey = "UNDO_HISTORY_MANAGER";

        protected CommonConnection commonConnection;
        protected IFeatureServiceBasedDbConnection featureServiceBasedDbConnection;
        /// <summary>
        /// Taken from the factory's current feature service when the command is built, so
        /// IsMapFeatureService and CanExecute judge that service rather than whatever is current
        /// later.
        /// </summary>
        protected IFeatureService cmdFeatureService;

        /// <summary>
        /// The second argument is stored as featureServiceBasedDbConnection.
        /// </summary>
        protected FeatureServiceCommand(CommonConnection commonConnection, IFeatureServiceBasedDbConnection adoNetConnection)
        {
            this.commonConnection = commonConnection;
            this.featureServiceBasedDbConnection = adoNetConnection;
            this.cmdFeatureService = FeatureServiceManagerFactory.Instance.CurrentFeatureService;
        }

        /// <summary>
        /// Returns true only when four things hold: the table's connection is a TBConnection, its
        /// FeatureClasses is not null, the table name is listed in it, and the table's feature
        /// source resolves and has the class. A null feature source identifier counts as "cannot
        /// execute", not as an error.
        /// </summary>
        public virtual bool CanExecute(CommonTable table)
        {
            TBConnection table_Connection = table.Connection as TBConnection;

            if (null == table_Connection)
                return false;

            if (null == table_Connection.FeatureClasses)
                return false;

            // Cheap local checks come first, so no feature-service call is made for tables the
            // connection does not know.
            if (table_Connection.FeatureClasses.Contains(table.Name) == false)
                return false;

            // Services other than MapFeatureService are checked by listing the class names in the
            // table's schema. A MapFeatureService is checked by fetching the class definition
            // instead, in the block below.
            if (false == this.IsMapFeatureService)
            {
                MgStringCollection fsClasses = null;
                MgResourceIdentifier fsId = null;
                try
                {
                    // Both the identifier lookup and the class query run under the global lock.
                    // The finally block disposes the native collection and the identifier even
                    // when a return leaves the lock early.
                    using (MultiThreadingLock.LockGlobal())
                    {
                        fsId = this.GetFeatureSourceIdentifer(table);
                        if (null == fsId)
                            return false;

                        MgFeatureService featureService = this.cmdFeatureService.FeatureService;
                        fsClasses = featureService.GetClasses(fsId, GetTableSchemaName(table));
                        if (fsClasses.Contains(table.Name))
                            return true;
                    }
                }
                finally
                {
                    // Cleanup FDO objects
                    if (null != fsClasses)
                        fsClasses.Dispose();

                    if (null != fsId)
                        fsId.Dispose();
                }

                // Reached when the identifier resolved but the class name was not in the returned
                // list.
                return false;
            }

            {
                MgClassDefinition classDef = null;
                MgResourceIdentifier fsId = null;
                try
                {
                    using (MultiThreadingLock.LockGlobal())
                    {
                        fsId = this.GetFeatureSourceIdentifer(table);
                        if (null == fsId)
                            return false;

                        // A non-null class definition is taken as proof that the class exists in
                        // that feature source.
                        MgFeatureService featureService = this.cmdFeatureService.FeatureService; classDef = featureService.GetClassDefinition(fsId, GetTableSchemaName(table), table.Name);
                        if (null != classDef)
                            return true;
                    }
                }
                finally
                {
                    // Cleanup FDO objects
                    if (null != classDef)
                        classDef.Dispose();

                    if (null != fsId)
                        fsId.Dispose();
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the connection's feature source through the feature service's own translation.
        /// The result can be null, which CanExecute treats as "cannot execute".
        /// </summary>
        protected MgResourceIdentifier GetFeatureSourceIdentifer(CommonTable table)
        {
            return this.cmdFeatureService.GetTranslatedFeatureSourceIdentifer(table.Connection.FeatureSource);
        }

        /// <summary>
        /// Maps each property name of the table's class to a type code. Data properties keep their
        /// own data type, geometric ones get Geometry, raster ones get Raster, and any other kind
        /// gets int.MinValue, which CreateOrUpdateProperty rejects. For example, a class with ID
        /// (Int32) and SHAPE (geometric) yields {ID: Int32, SHAPE: Geometry}. A repeated name would
        /// make Dictionary.Add throw. Unlike CanExecute, this method takes no lock itself.
        /// </summary>
        protected Dictionary<string, int> GetPropertyTypes(MgResourceIdentifier fsId, CommonTable table)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            MgFeatureService featureService = this.cmdFeatureService.FeatureService;
            MgStringCollection tables = null;
            MgClassDefinition mgClassDef = null;
            MgPropertyDefinitionCollection mgPropDefs = null;

            try
            {
                tables = new MgStringCollection(new StringCollection() { table.Name });
                mgClassDef = featureService.GetClassDefinition(fsId, GetTableSchemaName(table), table.Name);
                mgPropDefs = mgClassDef.GetProperties();
                // The count is read once, before the loop starts.
                for (int index = 0, count = mgPropDefs.Count; index < count; index++)
                {
                    MgPropertyDefinition mgPropDef = mgPropDefs[index];
                    MgDataPropertyDefinition mgDataPropDef = mgPropDef as MgDataPropertyDefinition;
                    if (null != mgDataPropDef)
                    {
                        result.Add(mgDataPropDef.GetName(), mgDataPropDef.GetDataType());
                        // Each definition is disposed once its name and type are copied, so the
                        // returned dictionary holds only managed strings and ints.
                        mgDataPropDef.Dispose();
                        continue;
                    }

                    MgGeometricPropertyDefinition mgGeometryPropDef = mgPropDef as MgGeometricPropertyDefinition;
                    if (null != mgGeometryPropDef)
                    {
                        result.Add(mgGeometryPropDef.GetName(), MgPropertyType.Geometry);
                        mgGeometryPropDef.Dispose();
                        continue;
                    }

                    MgRasterPropertyDefinition mgRasterPropDef = mgPropDef as MgRasterPropertyDefinition;
                    if (null != mgRasterPropDef)
                    {
                        result.Add(mgRasterPropDef.GetName(), MgPropertyType.Raster);
                        mgRasterPropDef.Dispose();
                        continue;
                    }

                    // int.MinValue marks an unknown kind of property. It only fails later, in the
                    // default branch, if an attribute with that name is written.
                    result.Add(mgPropDef.GetName(), int.MinValue);
                    mgPropDef.Dispose();
                    continue;
                }
            }
            finally
            {
                // Cleanup FDO objects
                if (null != mgPropDefs)
                    mgPropDefs.Dispose();

                if (null != mgClassDef)
                    mgClassDef.Dispose();

                if (null != tables)
                    tables.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Refills an existing property collection with the given values; values[j] belongs to
        /// attributes[j]. A property with the attribute's name is reused in place, and otherwise a
        /// new one is appended. If fewer existing properties were matched than the collection first
        /// held, names not among the attributes are then removed. Example: the collection holds
        /// {A,B,C} and the attributes are {A,B,D}. Two are matched out of three, so D is appended
        /// and C removed, leaving {A,B,D}.
        /// </summary>
        protected void UpdateSetProperties(Dictionary<string, int> propertyTypes, CommonTable table, MgPropertyCollection properties, IAttribute[] attributes, object[] values)
        {
            ISqlBuilder sqlBuilder = (ISqlBuilder)Factory.GetInstance(table.Connection).CreateSqlBuilder(table.Connection);

            int nInitialProps = properties.Count;
            int nIcommingProps = 0;
            for (int j = 0; j < attributes.Length; j++)
            {
                IAttribute attribute = attributes[j];
                // Converts the raw value to the binding value for the attribute's database type.
                // The Lazy lets the builder reach the attribute only if it needs it.
                Object value = sqlBuilder.GetParameterBindingValue(values[j], attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
                MgNullableProperty prop = null;
                try
                {
                    int propertyIndex = properties.IndexOf(attribute.Name);
                    if (propertyIndex >= 0)
                    {
                        // Existing properties must be nullable properties; any other kind fails
                        // this cast.
                        prop = (MgNullableProperty)properties.GetItem(propertyIndex);
                        nIcommingProps++;
                    }

                    // Passing prop by ref lets the method create a property when none was found,
                    // or change the found one in place.
                    CreateOrUpdateProperty(propertyTypes, attribute, value, ref prop);

                    // Only newly created properties are added; a reused one was already changed
                    // inside the collection.
                    if (propertyIndex < 0) 
                        properties.Add(prop);
                }
                finally
                {
                    // Cleanup FDO objects
                    if (null != prop)
                        prop.Dispose();
                }
            }

            // Check whether we have a name mismatch among the 
            // attribute collection passed and the initial feature
            // set property collection
            // This error can randomly occur (due to data corruptions)
            // during SQL INSERT..SELECT
            if (nInitialProps != nIcommingProps)
            {
                // Ordinal comparison, so names that differ only in case count as different and are
                // removed.
                HashSet<string> propertyNames = new HashSet<string>(StringComparer.Ordinal);
                for (int j = 0; j < attributes.Length; j++)
                {
                    propertyNames.Add(attributes[j].Name);
                }

                // Walking backwards keeps RemoveAt from shifting the items that are still to be
                // visited.
                for (int index = properties.Count - 1; index >= 0; index--)
                {
                    MgProperty prop = null;
                    try
                    {
                        prop = properties.GetItem(index);
                        if (false == propertyNames.Contains(prop.Name))
                        {
                            properties.RemoveAt(index);
                        }
                    }
                    finally
                    {
                        // Cleanup FDO objects
                        if (null != prop)
                            prop.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new collection with one property per attribute, in attribute order, pairing
        /// values[j] with attributes[j]. The caller receives the collection and is responsible for
        /// disposing it.
        /// </summary>
        protected MgPropertyCollection CreateProperties(Dictionary<string, int> propertyTypes, CommonTable table, IAttribute[] attributes, object[] values)
        {
            ISqlBuilder sqlBuilder = (ISqlBuilder)Factory.GetInstance(table.Connection).CreateSqlBuilder(table.Connection);
            MgPropertyCollection properties = new MgPropertyCollection();

            for (int j = 0; j < attributes.Length; j++)
            {
                IAttribute attribute = attributes[j];
                Object value = sqlBuilder.GetParameterBindingValue(values[j], attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
                MgNullableProperty prop = null;

                try
                {
                    CreateOrUpdateProperty(propertyTypes, attribute, value, ref prop);
                    properties.Add(prop);
                }
                finally
                {
                    // Cleanup FDO objects
                    if (null != prop)
                        prop.Dispose();
                }
            }
            return properties;
        }

        /// <summary>
        /// Sets one property from a value, or creates it when property is null. DBNull is treated
        /// as null. The attribute's type code selects the branch, and an attribute missing from the
        /// map throws ArgumentOutOfRangeException. A null value creates a property with a
        /// placeholder default and then marks it null, or marks a reused property null. Any other
        /// value creates the property with that value, or clears the null flag and sets the value.
        /// A reused property must be of the class that its branch casts to.
        /// </summary>
        protected void CreateOrUpdateProperty(Dictionary<string, int> propertyTypes, IAttribute attribute, Object value, ref MgNullableProperty property)
        {
            if (Convert.IsDBNull(value))
                value = null;

            int propertyType;
            if (false == propertyTypes.TryGetValue(attribute.Name, out propertyType))
            {
                throw new ArgumentOutOfRangeException("attribute", attribute.Name, "Attribute not found in property types.");
            }

            switch (propertyType)
            {
                // A DatabaseValues value becomes FGF bytes unless it marks a null geometry, in
                // which case it is treated as null. Any other non-null value must already be a
                // byte[].
                case (int)MgPropertyType.Blob:
                    {
                        bool isNullGeometry = false;
                        if (value is DatabaseValues)
                        {
                            DatabaseValues dbValues = (DatabaseValues)value;
                            isNullGeometry = dbValues.IsNullGeometry;
                            value = !isNullGeometry ? dbValues.BuildFgfGeometry() : null;
                        }

                        if (null == value)
                        {
                            if (null == property)
                                property = new MgBlobProperty(attribute.Name, null);
                            property.SetNull(true);
                            return;
                        }

                        byte[] geometry = (byte[])value;
                        MgByteReader geomBytes = null;
                        try
                        {
                            // The reader wraps the whole array and is disposed in the finally
                            // block after it has been handed to the property.
                            geomBytes = new MgByteReader(geometry, geometry.Length, "text/xml");
                            if (null == property)
                            {
                                property = new MgBlobProperty(attribute.Name, geomBytes);
                            }
                            else
                            {
                                property.SetNull(false);
                                ((MgBlobProperty)property).SetValue(geomBytes);
                            }
                        }
                        finally
                        {
                            if (null != geomBytes) 
                                geomBytes.Dispose();
                        }
                        break;
                    }
                case (int)MgPropertyType.Boolean:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgBooleanProperty(attribute.Name, false);
                            property.SetNull(true);
                            return;
                        }

                        // A new property is built already holding the value and not null, so it
                        // returns at once. A reused property needs SetNull(false) before SetValue,
                        // because it may have been marked null earlier. The same pattern repeats
                        // in the scalar branches below.
                        if (null == property)
                        {
                            property = new MgBooleanProperty(attribute.Name, Convert.ToBoolean(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgBooleanProperty)property).SetValue(Convert.ToBoolean(value));
                        break;
                    }
                case (int)MgPropertyType.Byte:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgByteProperty(attribute.Name, (byte)0);
                            property.SetNull(true);
                            return;
                        }

                        if (null == property)
                        {
                            property = new MgByteProperty(attribute.Name, Convert.ToByte(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgByteProperty)property).SetValue(Convert.ToByte(value));
                        break;
                    }
                // Non-string values are formatted with the invariant culture. The text is then
                // encoded as UTF-16 little-endian without a byte order mark, so "Ab" becomes four
                // bytes.
                case (int)MgPropertyType.Clob:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgClobProperty(attribute.Name, null);
                            property.SetNull(true);
                            return;
                        }

                        String sValue = value as String;
                        if (null == sValue)
                            sValue = String.Format(CultureInfo.InvariantCulture, "{0}", value);

                        UnicodeEncoding enc = new UnicodeEncoding(false, false);
                        byte[] byteArray = enc.GetBytes(sValue);
                        MgByteReader clob = null;
                        try
                        {
                            clob = new MgByteReader(byteArray, byteArray.Length, "text/xml");
                            if (null == property)
                            {
                                property = new MgClobProperty(attribute.Name, clob);
                            }
                            else
                            {
                                property.SetNull(false);
                                ((MgClobProperty)property).SetValue(clob);
                            }
                        }
                        finally
                        {
                            if (null != clob) 
                                clob.Dispose();
                        }
                        break;
                    }
                case (int)MgPropertyType.DateTime:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgDateTimeProperty(attribute.Name, null);
                            property.SetNull(true);
                            return;
                        }

                        MgDateTime mgDateTime = null;
                        try
                        {
                            DateTime systemFdoDateTime = Convert.ToDateTime(value);
                            // A tick is 100 ns, so ticks modulo TicksPerSecond gives the fraction
                            // of a second, from 0 to 9,999,999. Dividing by 10 gives microseconds.
                            // For example, 12:00:01.2345678 has 2,345,678 ticks past the second,
                            // which gives 234,567 µs; the last tick digit is dropped.
                            int microSecond = (int)(systemFdoDateTime.Ticks % TimeSpan.TicksPerSecond) / 10;
                            // The date parts are copied as they stand; the DateTime's Kind is not
                            // used, so no time-zone conversion happens.
                            mgDateTime = new MgDateTime((short)systemFdoDateTime.Year, (short)systemFdoDateTime.Month, (short)systemFdoDateTime.Day,
                                (short)systemFdoDateTime.Hour, (short)systemFdoDateTime.Minute, (short)systemFdoDateTime.Second, microSecond);
                            if (null == property)
                            {
                                property = new MgDateTimeProperty(attribute.Name, mgDateTime);;
                            }
                            else
                            {
                                property.SetNull(false);
                                ((MgDateTimeProperty)property).SetValue(mgDateTime);
                            }
                        }
                        finally
                        {
                            if (null != mgDateTime) 
                                mgDateTime.Dispose();
                        }
                        break;
                    }
                case (int)MgPropertyType.Double:
                case (int)MgPropertyType.Decimal:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgDoubleProperty(attribute.Name, (double)0.0);
                            property.SetNull(true);
                            return;
                        }

                        if (null == property)
                        {
                            property = new MgDoubleProperty(attribute.Name, Convert.ToDouble(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgDoubleProperty)property).SetValue(Convert.ToDouble(value));
                        break;
                    }
                // A non-null value here must be a DatabaseValues, or the cast throws. A value
                // marked as a null geometry is written the same way as null.
                case (int)MgPropertyType.Geometry:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgGeometryProperty(attribute.Name, null);
                            property.SetNull(true);
                            return;
                        }

                        DatabaseValues dbValues = (DatabaseValues)value;
                        if (dbValues.IsNullGeometry)
                        {
                            if (null == property)
                                property = new MgGeometryProperty(attribute.Name, null);
                            property.SetNull(true);
                            return;
                        }

                        byte[] geometry = dbValues.BuildFgfGeometry();
                        MgByteReader geomBytes = null;
                        try
                        {
                            geomBytes = new MgByteReader(geometry, geometry.Length, "text/xml");
                            if (null == property)
                            {
                                property = new MgGeometryProperty(attribute.Name, geomBytes);
                            }
                            else
                            {
                                property.SetNull(false);
                                ((MgGeometryProperty)property).SetValue(geomBytes);
                            }
                        }
                        finally
                        {
                            if (null != geomBytes) 
                                geomBytes.Dispose();
                        }
                        break;
                    }
                case (int)MgPropertyType.Int16:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgInt16Property(attribute.Name, (short)0);
                            property.SetNull(true);
                            return;
                        }

                        if (null == property)
                        {
                            property = new MgInt16Property(attribute.Name, Convert.ToInt16(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgInt16Property)property).SetValue(Convert.ToInt16(value));
                        break;
                    }
                case (int)MgPropertyType.Int32:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgInt32Property(attribute.Name, 0);
                            property.SetNull(true);
                            return;
                        }

                        if (null == property)
                        {
                            property = new MgInt32Property(attribute.Name, Convert.ToInt32(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgInt32Property)property).SetValue(Convert.ToInt32(value));
                        break;
                    }
                case (int)MgPropertyType.Int64:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgInt64Property(attribute.Name, 0L);
                            property.SetNull(true);
                            return;
                        }

                        if (null == property)
                        {
                            property = new MgInt64Property(attribute.Name, Convert.ToInt64(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgInt64Property)property).SetValue(Convert.ToInt64(value));
                        break;
                    }
                case (int)MgPropertyType.Single:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgSingleProperty(attribute.Name, (float)0.0);
                            property.SetNull(true);
                            return;
                        }

                        if (null == property)
                        {
                            property = new MgSingleProperty(attribute.Name, Convert.ToSingle(value));
                            return;
                        }

                        property.SetNull(false);
                        ((MgSingleProperty)property).SetValue(Convert.ToSingle(value));
                        break;
                    }
                // Non-string values are formatted with the invariant culture, so 3.5 is written as
                // "3.5" whatever the current culture is.
                case (int)MgPropertyType.String:
                    {
                        if (null == value)
                        {
                            if (null == property)
                                property = new MgStringProperty(attribute.Name, String.Empty);
                            property.SetNull(true);
                            return;
                        }

                        String sValue = value as String;
                        if (null == sValue)
                            sValue = String.Format(CultureInfo.InvariantCulture, "{0}", value);

                        if (null == property)
                        {
                            property = new MgStringProperty(attribute.Name, sValue);
                            return;
                        }

                        property.SetNull(false);
                        ((MgStringProperty)property).SetValue(sValue);
                        break;
                    }
                // Reached for the int.MinValue marker from GetPropertyTypes, or for any other type
                // code that no case handles.
                default:
                    {
                        throw new NotSupportedException("Unsupported property type: " + propertyType);
                    }
            }
        }

        /// <summary>
        /// Runs the commands under the global lock. It uses the connection's open transaction if
        /// there is one, and otherwise one it begins itself. The Map branch is chosen from the
        /// factory's current service type at call time. A transaction this method began is
        /// committed and disposed on success, or rolled back and disposed on any exception before
        /// rethrowing. A transaction that already existed is left open for its owner to finish.
        /// </summary>
        protected MgPropertyCollection Execute(MgFeatureService featureService, MgResourceIdentifier fsId, MgFeatureCommandCollection commands)
        {
            using (MultiThreadingLock.LockGlobal()) // DataReader should not update a table while reading records - avoids loop 
            {                
                IFeatureServiceBasedDbTransaction transaction;
                bool transactionCreated;

                this.EnsureTransaction(out transaction, out transactionCreated);
                MgPropertyCollection retVal;
                try
                {
                    if (FeatureServiceManagerFactory.Instance.CurrentFeatureServiceType == FeatureServiceType.Map)
                    {
                        retVal = this.ExecuteOverMapFeatureServiceApi(featureService,fsId, commands,transaction.MgBasedTransaction.MgTransaction);
                    }
                    else
                    {
                        retVal = featureService.UpdateFeatures(fsId,commands, transaction.MgBasedTransaction.MgTransaction);
                    }

                    // Only a transaction begun here is committed, so a caller's transaction can
                    // still span several commands.
                    if (transactionCreated)
                    {
                        transaction.Commit();
                        transaction.Dispose();
                    }
                }
                catch(System.Exception)
                {
                    if (transactionCreated)
                    {
                        transaction.Rollback();
                        transaction.Dispose();
                    }
                    throw;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns the value of an Int32 property when the collection holds exactly one property
        /// and it is of that type; otherwise it returns 0. For example, a single Int32 of 5 gives
        /// 5, while an empty collection, two properties, or a single string property give 0.
        /// </summary>
        protected virtual long UnpackReturnValue(MgPropertyCollection coll)
        {
            long retVal = 0;
            if (coll.Count == 1)
            {
                MgProperty prop = coll[0];
                MgInt32Property intProperty = prop as MgInt32Property;
                if (null != intProperty)
                {
                    retVal = intProperty.Value;
                }
                prop.Dispose();
            }
            return retVal;
        }

        // If there is a transaction created in the connection, lets just use it
        // if there is not transaction, we create one and commit/rollback here in the feature insert/update/delete
        protected void EnsureTransaction(out IFeatureServiceBasedDbTransaction transaction, out bool transactionCreated)
        {
            // The connection's current transaction must be a feature-service transaction, or this
            // cast throws.
            transaction = (IFeatureServiceBasedDbTransaction)this.commonConnection.Transaction;
            transactionCreated = false;
            if (null == transaction)
            {
                transaction = (IFeatureServiceBasedDbTransaction)this.commonConnection.BeginTransaction();
                transactionCreated = true;
            }
        }

        /// <summary>
        /// Works out whether this update goes on the undo record. That happens only when an undo
        /// service is registered and undo recording is enabled, and then it follows
        /// RecordingForUndo. The feature source is noted in the connection's undo history unless
        /// recording is temporarily disabled, and the same flag is passed to UpdateFeatures.
        /// </summary>
        private MgPropertyCollection ExecuteOverMapFeatureServiceApi(MgFeatureService featureService, 
            MgResourceIdentifier fsId, 
            MgFeatureCommandCollection commands,
            MgTransaction mgTransaction)
        {
            // This is only called for the Map service type, so the service is cast to
            // AcMapFeatureService.
            var mapfeatureService = (AcMapFeatureService) featureService;

            bool addToUndoRecords = false;
            IUndoService undoService;
            if (ExtensionMethod.TryGetUndoService(ServiceRegistry.Active, out undoService))
            {
                if(undoService.UndoRecordingEnabled.Value == true)
                {
                    addToUndoRecords = undoService.RecordingForUndo;

                    if (undoService.IsUndoRecordingTemporarilyDisabled == false)
                    {
                        this.UndoHistoryManager.Record(fsId, addToUndoRecords);
                    }
                }
            }

            return mapfeatureService.UpdateFeatures(fsId, commands, mgTransaction, addToUndoRecords, false);
        }

        /// <summary>
        /// True when the service captured at construction is a MapFeatureService or a class derived
        /// from it.
        /// </summary>
        private bool IsMapFeatureService
        {
            get
            {
                MapFeatureService mapFeatureService = this.cmdFeatureService as MapFeatureService;
                return mapFeatureService != null;
            }
        }
        
        /// <summary>
        /// Creates the manager on first use and attaches it to the connection under UndoHistoryKey;
        /// later reads return that same attached instance.
        /// </summary>
        private IUndoHistoryManager UndoHistoryManager {
            get
            {
                object historyManager;
                if (this.commonConnection.TryGetAttachedData(UndoHistoryKey, out historyManager) == false)
                {
                    historyManager = UndoHistoryManagerFactory.CreateInstance();
                    this.commonConnection.AttachData(UndoHistoryKey, historyManager, true);
                }

                return (IUndoHistoryManager)historyManager;
            }
        }
    }
}
