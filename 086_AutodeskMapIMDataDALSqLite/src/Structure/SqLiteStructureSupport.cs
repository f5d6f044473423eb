/*
 * Implements the structure operations the data layer needs from a SQLite database: sequences,
 * spatial metadata and spatial reference systems, plus stubs for spatial indexes, jobs and grants.
 * Sequence calls go to SqLiteSequence with the stored connection. Spatial metadata is kept in the
 * geometry-columns and spatial-ref-sys catalog tables, and each change runs in a single
 * transaction covering the column's table and its dependent views and synonyms. Coordinate systems
 * are mapped to SRIDs through a cache of the spatial-ref-sys rows attached to the connection, and
 * every method that inserts or rewrites such a row removes that cache so the next lookup reloads
 * it.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite.Structure
{
    using System.Data;
    using System.Linq;

    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.DAL.Queries;
    using Autodesk.Map.IM.Data.DAL.Queries.Support;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.DAL.SqLite.Schema;
    using Autodesk.Map.IM.Data.DAL.SqLite.Spatial;
    using Autodesk.Map.IM.Data.DAL.SqLite.Sys;
    using Autodesk.Map.IM.Data.DAL.Structure;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Graphic;
    using SysMath = System.Math;
    using Autodesk.Map.IM.Tools.Delegates;

    using DataFactory = Autodesk.Map.IM.Data.DAL.Queries.Expression;
    using IDocumentSettings = Autodesk.Map.IM.Data.DAL.Sys.IDocumentSettings;

    public class SqLiteStructureSupport : IStructureSupport
    {
        /// <summary>
        /// The key under which the SRS cache is attached to a connection; because it is static,
        /// every instance working on the same connection finds the same cache entry.
        /// </summary>
        private static object cachedSpatialRefSysKey = new object();
        private readonly Connection connection;

        public SqLiteStructureSupport(Connection connection)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }
            this.connection = connection;
        }

        /// <summary>
        /// SQLite keeps no grants: whoever opens the file may run every operation on its objects.
        /// </summary>
        public System.Collections.Generic.ICollection<PrivilegeType> GetPrivileges(string objectName)
        {
            // The objectName argument is ignored; the array of all enum values serves directly as
            // the collection.
            return (PrivilegeType[])System.Enum.GetValues(typeof(PrivilegeType));
        }

        [DelegationMethod]
        public void CreateSequence(string name, long value)
        {
            SqLiteSequence.CreateSequence(this.connection, name, value);
        }

        [DelegationMethod]
        public void DropSequence(string name)
        {
            SqLiteSequence.DropSequence(this.connection, name);
        }

        [DelegationMethod]
        public bool ExistsSequence(string name)
        {
            return SqLiteSequence.ExistsSequence(this.connection, name);
        }

        [DelegationMethod]
        public System.Collections.Generic.ICollection<string> GetSequenceNames()
        {
            return SqLiteSequence.GetSequenceNames(this.connection);
        }

        [DelegationMethod]
        public long GetSequenceValueAndIncrement(string name)
        {
            // Always advances the sequence by a step of one.
            return SqLiteSequence.GetSequenceValueAndIncrement(this.connection, name, 1);
        }

        [DelegationMethod]
        public void ResetSequence(string name, long minValue)
        {
            SqLiteSequence.ResetSequence(this.connection, name, minValue);
        }

        #region SpatialMetaData

        /// <summary>
        /// A constant false, whatever the catalog tables contain.
        /// </summary>
        public bool HasSpatialMetaData
        {
            get { return false; }
        }

        /// <summary>
        /// Reads the document's stored spatial settings and does nothing when none are found;
        /// otherwise it passes their dimension, coordinate system and tolerance (cast to decimal)
        /// with no min/max range.
        /// </summary>
        public void CreateOrReplaceSpatialMetaData(IAttribute attribute)
        {
            Autodesk.Map.IM.Data.DAL.SqLite.Schema.SqLiteAttribute attr = (SqLiteAttribute)attribute;

            SqLiteDocumentSettings docSettings = this.connection.ReadDocumentSettings();
            if (!docSettings.SqLiteSpatialSettings.NoSpatialSettingsFound)
            {
                CreateOrReplaceSpatialMetaData(attr, docSettings.SqLiteSpatialSettings.Dimension, null, docSettings.SqLiteSpatialSettings.CoordinateSystem, (decimal)docSettings.SqLiteSpatialSettings.SpatialTolerance);
            }
        }

        /// <summary>
        /// Writes the SRID for this column, then for each dependent view or synonym, and then sets
        /// the XY tolerance on that SRID's spatial-ref-sys row, all in one transaction. The new
        /// SpatialMetaData is attached to the attribute just before the commit. numberOfDimensions
        /// and minMaxValues are not read. The cast throws InvalidCastException if the attribute is
        /// not a SqLiteAttribute.
        /// </summary>
        public void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, System.Collections.Generic.KeyValuePair<double, double>[] minMaxValues, ICsDescription coordinateSystem, decimal tolerance)
        {
            Autodesk.Map.IM.Data.DAL.SqLite.Schema.SqLiteAttribute attr = (SqLiteAttribute)attribute;

            // A null coordinate system maps to SRID 0, the same id GetSrid uses for its "Default"
            // row.
            long srid = coordinateSystem == null ? 0 : coordinateSystem.Id;

            using (Transaction transaction = this.connection.BeginTransaction())
            {
                ITable tableGeometryColumns = this.connection.GetSchemaInfo().GetTable(SqLiteConstants.GeometryColumnsTableName);

                tableGeometryColumns.Update(
                    new IAttribute[] { tableGeometryColumns.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName) },
                    new object[] { srid },
                    SqLiteConstants.GeometryColumnsTableFTableNameColumnName + " = :tableName and " +
                        SqLiteConstants.GeometryColumnsFGeometryColumnColumnName + " = :columnName",
                    new DataParameter[] {
                        new DataParameter("tableName", DbDataType.String, attribute.Table.Name, ParameterDirection.Input),
                        new DataParameter("columnName", DbDataType.String, attribute.Name, ParameterDirection.Input)
                    });

                // Update all dependent views.

                foreach (SqLiteTable table in attr.Table.DependentViewsAndSynonyms)
                {
                    // View rows are matched on table name alone, so every geometry column of a
                    // view receives this same SRID.
                    tableGeometryColumns.Update(
                        new IAttribute[] { tableGeometryColumns.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName) },
                        new object[] { srid },
                        SqLiteConstants.GeometryColumnsTableFTableNameColumnName + " = :tableName",
                        new DataParameter[] {
                            new DataParameter("tableName", DbDataType.String, table.Name, ParameterDirection.Input)
                         });
                }

                // Update spatial reference tolerance.

                ITable tableSpatialRefSys = this.connection.GetSchemaInfo().GetTable(SqLiteConstants.SpatialRefSysTableName);

                // Changes the tolerance of the whole SRID row, so every column that shares this
                // coordinate system sees the new value; the SRID is bound as Double here.
                tableSpatialRefSys.Update(
                    new IAttribute[] { tableSpatialRefSys.GetAttribute(SqLiteConstants.SpatialRefSysSrXYTolColumnName) },
                    new object[] { tolerance },
                    SqLiteConstants.SpatialRefSysSridColumnName + " = :coordinateSystemId",
                    new DataParameter[] {
                        new DataParameter("coordinateSystemId", DbDataType.Double, srid, ParameterDirection.Input)
                    });

                SpatialMetaData spatialMetaData = new SpatialMetaData(attribute.Table.Name, attribute.Name, coordinateSystem, tolerance);

                // Attached inside the transaction, before Commit is called.
                attr.SpatialMetaData = spatialMetaData;

                transaction.Commit();
            }
        }

        public void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, ICsDescription coordinateSystem, decimal tolerance)
        {
            // Same as the main overload, with no min/max range.
            this.CreateOrReplaceSpatialMetaData(attribute, numberOfDimensions, null, coordinateSystem, tolerance);
        }
        /// <summary>
        /// Sets the SRID to null for every geometry column of the table and of each dependent view
        /// or synonym, in one transaction; the spatial-ref-sys rows are left as they are.
        /// </summary>
        public void DropSpatialMetaData(ITable table)
        {
            using (Transaction transaction = this.connection.BeginTransaction())
            {
                ITable tableGeometryColumns = this.connection.GetSchemaInfo().GetTable(SqLiteConstants.GeometryColumnsTableName);

                tableGeometryColumns.Update(
                    new IAttribute[] { tableGeometryColumns.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName) },
                    new object[] { null },
                    SqLiteConstants.GeometryColumnsTableFTableNameColumnName + " = :tableName",
                    new DataParameter[] {
                        new DataParameter("tableName", DbDataType.String, table.Name, ParameterDirection.Input)
                    });

                // Update all dependent views.

                foreach (ITable dependentTable in table.DependentViewsAndSynonyms)
                {
                    tableGeometryColumns.Update(
                        new IAttribute[] { tableGeometryColumns.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName) },
                        new object[] { null },
                        SqLiteConstants.GeometryColumnsTableFTableNameColumnName + " = :tableName",
                        new DataParameter[] {
                            new DataParameter("tableName", DbDataType.String, dependentTable.Name, ParameterDirection.Input)
                        });
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Clears only this column's row on its own table, but clears every column of the dependent
        /// views and synonyms, because those rows are matched by table name only.
        /// </summary>
        public void DropSpatialMetaData(IAttribute attribute)
        {
            using (Transaction transaction = this.connection.BeginTransaction())
            {
                ITable tableGeometryColumns = this.connection.GetSchemaInfo().GetTable(SqLiteConstants.GeometryColumnsTableName);

                tableGeometryColumns.Update(
                    new IAttribute[] { tableGeometryColumns.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName) },
                    new object[] { null },
                    SqLiteConstants.GeometryColumnsTableFTableNameColumnName + " = :tableName and " +
                        SqLiteConstants.GeometryColumnsFGeometryColumnColumnName + " = :columnName",
                    new DataParameter[] {
                        new DataParameter("tableName", DbDataType.String, attribute.Table.Name, ParameterDirection.Input),
                        new DataParameter("columnName", DbDataType.String, attribute.Name, ParameterDirection.Input)
                    });

                // Update all dependent views.

                foreach (ITable dependentTable in attribute.Table.DependentViewsAndSynonyms)
                {
                    tableGeometryColumns.Update(
                        new IAttribute[] { tableGeometryColumns.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName) },
                        new object[] { null },
                        SqLiteConstants.GeometryColumnsTableFTableNameColumnName + " = :tableName",
                        new DataParameter[] {
                            new DataParameter("tableName", DbDataType.String, dependentTable.Name, ParameterDirection.Input)
                        });
                }

                transaction.Commit();
            }
        }

        #endregion

        #region SpatialIndex

        /// <summary>
        /// Checks the argument and then always reports no index; the create and drop methods below
        /// do nothing.
        /// </summary>
        public bool HasSpatialIndex(IAttribute attribute)
        {
            if (attribute == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            return false;
        }

        public void CreateOrReplaceSpatialIndex(IAttribute attribute)
        {
        }

        public void DropSpatialIndex(IAttribute attribute)
        {
        }

        #endregion

        #region SpatialReferenceSystem

        /// <summary>
        /// Returns null for SRID 0 and for any id not found among the cached rows; rows with a null
        /// SRID were skipped when the cache was built.
        /// </summary>
        public ICsDescription GetCoordinateSystem(long srid)
        {
            if (srid == 0)
            {
                return null;
            }

            // Get options from cache to avoid retreiving them several times

            var cachedSrs = this.GetCachedRefSys();

            if (!cachedSrs.lookupById.TryGetValue(srid, out var coordinateSystem))
            {
                return null;
            }

            return coordinateSystem;
        }

        /// <summary>
        /// Finds or creates the spatial-ref-sys row for a coordinate system. Null maps to 0,
        /// inserting a "Default" row with SRID 0 if it is absent. Otherwise the method tries a
        /// direct cache hit, then compares WKT text with each cached entry, and only if nothing
        /// matches does it insert a new row at a free SRID.
        /// </summary>
        public long GetSrid(ICsDescription coordinateSystem)
        {
            // Get options from cache to avoid retreiving them several times

            var cachedSrs = this.GetCachedRefSys();

            if (coordinateSystem == null)
            {
                // Row 0 is created only on demand, with the document's XY tolerance and no WKT.
                if (!cachedSrs.lookupById.ContainsKey(0))
                {
                    SqLiteTable dataTableForSrsMetaData = new SqLiteTable(this.connection, SqLiteConstants.SpatialRefSysTableName);
                    IAttribute[] attrsTable = new IAttribute[] 
                        {
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSridColumnName),
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysAuthSridColumnName),
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSrNameColumnName),
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysAuthNameColumnName),
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSrtextColumnName),
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSrXYTolColumnName),
                            dataTableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSrZTolColumnName)
                        };
                    object[] valuesTable = new object[]
                        {
                            0,
                            0,
                            "Default",
                            null,
                            null,
                            this.connection.ReadDocumentSettings().SqLiteSpatialSettings.SpatialTolerance,
                            null
                        };

                    dataTableForSrsMetaData.Insert(attrsTable, valuesTable);

                    // The cache read above lacks the new row, so it is removed and the next call
                    // reloads it.
                    this.connection.RemoveAttachedData(cachedSpatialRefSysKey); // Reset cached SRS Descriptions
                }

                return 0;
            }

            // A set lookup that relies on whatever equality ICsDescription defines.
            if (cachedSrs.descriptions.TryGetItem(coordinateSystem, out var existing))
            {
                return existing.Id;
            }

            // we don't know this one,
            // it has to be inserted into the database

            long srid;

            foreach (ICsDescription description in cachedSrs.descriptions)
            {
                // An exact ordinal WKT match returns the stored SRID at once.
                if (string.Equals(description.Wkt, coordinateSystem.Wkt, System.StringComparison.Ordinal))
                {
                    return description.Id;
                }

                // Somme SRS UWKTs reference Bessel with different values of inverse flattening. We must consider all of them as being the same CS.
                // Otherwise we re-create a new CS in the table, even if it so fundamentaly the same.
                string existingWkt = description.Wkt;
                // Only a local copy of the stored WKT is rewritten, for this comparison; the
                // cached description itself is unchanged.
                if (!string.IsNullOrEmpty(existingWkt) && existingWkt.Contains("SPHEROID[\"BESSEL\"", System.StringComparison.OrdinalIgnoreCase))
                {
                    existingWkt = existingWkt.Replace("299.15281535", "299.15281280");
                }
                var tempCoordSys = coordinateSystem.Wkt;
                if (!string.IsNullOrEmpty(tempCoordSys))
                {
                    // When False_Easting or False_Northing is present, one character is dropped
                    // before the closing bracket of each; for example, "False_Easting",500000.01]
                    // becomes "False_Easting",500000.0].
                    if (tempCoordSys.Contains("\"False_Easting\",", System.StringComparison.OrdinalIgnoreCase) ||
                        tempCoordSys.Contains("\"False_Northing\",", System.StringComparison.OrdinalIgnoreCase))
                    {
                        tempCoordSys = this.UpdateWktElementPrecisionDecreaseOne(tempCoordSys, "\"False_Easting\",");
                        tempCoordSys = this.UpdateWktElementPrecisionDecreaseOne(tempCoordSys, "\"False_Northing\",");
                    }
                }
                // A case-insensitive match with the adjusted incoming WKT counts as the same
                // system: the stored row's text is replaced with the incoming WKT and its SRID is
                // reused.
                if (string.Equals(existingWkt, tempCoordSys, System.StringComparison.OrdinalIgnoreCase))
                {
                    var tableForSrsMetaData = new SqLiteTable(this.connection, SqLiteConstants.SpatialRefSysTableName);
                    var attrsTable = new System.Collections.Generic.List<IAttribute>() { tableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSrtextColumnName) };
                    var valuesTable = new System.Collections.Generic.List<object>() { coordinateSystem.Wkt };

                    var attrSRID = tableForSrsMetaData.GetAttribute(SqLiteConstants.SpatialRefSysSridColumnName);
                    // Confirms that a row with this SRID exists before updating it.
                    bool edoKey = new Query()
                            .Select(Autodesk.Map.IM.Data.DAL.Queries.Expression.Constant(1, Autodesk.Map.IM.Data.Provider.DbDataType.Int64))
                            .From(new QTable(tableForSrsMetaData))
                            .Where(new QField(attrSRID) == description.Id)
                            .Execute(this.connection).Any();
                    if (edoKey)
                    {
                        var sqlBuilder = this.connection.CreateSqlBuilder();
                        DataParameter valHandler;
                        // Builds the parameterised srid condition, binding the SRID as Double, as
                        // the tolerance update does.
                        string query = sqlBuilder.BuildSingleCondition(SqLiteConstants.SpatialRefSysSridColumnName, Autodesk.Map.IM.Data.Provider.DbDataType.Double, description.Id, "srid", new Lazy<IAttribute>(() => attrSRID), out valHandler);
                        tableForSrsMetaData.Update(attrsTable.ToArray(), valuesTable.ToArray(), query, new DataParameter[] { valHandler });
                        this.connection.RemoveAttachedData(cachedSpatialRefSysKey);
                        // The cached document settings are removed along with the SRS cache, so
                        // both are read again on next use.
                        this.connection.RemoveAttachedData(typeof(Autodesk.Map.IM.Data.DAL.Sys.IDocumentSettings));
                    }
                    // Returned whether or not a row was found and updated.
                    return description.Id;
                }
            }

            // The preferred SRID is the system's own id raised to at least 1, so 0 stays the
            // default row's id.
            long nextSrid = SysMath.Max(coordinateSystem.Id, 1);
            // Picks the preferred id if it is unused, else 1 if unused, else one more than the
            // smallest used id whose successor is free. Example: with rows 0, 1, 2, 5 and the
            // preferred id taken, 1 is taken, r=0 and r=1 have successors, and r=2 lacks 3, so the
            // result is 3. The values are formatted straight into the SQL text.
            using (Command cmd = new Command(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "select\r\ncase when not exists (select 1 from {1} where {2} = {0}) then {0}\r\nwhen not exists (select 1 from {1} where {2} = 1) then 1\r\nelse (select min({2}) + 1 from {1} r where not exists (select 1 from {1} where {2} = r.{2} + 1))\r\nend",
                    nextSrid, SqLiteConstants.SpatialRefSysTableName, SqLiteConstants.SpatialRefSysSridColumnName), this.connection))
            {
                srid = System.Convert.ToInt64(cmd.ExecuteScalar());
            }

            SqLiteTable tableForSrsMetaData2 = new SqLiteTable(this.connection, SqLiteConstants.SpatialRefSysTableName);
            IAttribute[] attrsTable2 = new IAttribute[] 
                {
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysSridColumnName),
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysAuthSridColumnName),
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysSrNameColumnName),
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysAuthNameColumnName),
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysSrtextColumnName),
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysSrXYTolColumnName),
                    tableForSrsMetaData2.GetAttribute(SqLiteConstants.SpatialRefSysSrZTolColumnName)
                };
            // The name fills both name columns and the SRID both id columns; the XY tolerance
            // comes from the document settings and the Z tolerance is null.
            object[] valuesTable2 = new object[]
                {
                    srid,
                    srid,
                    coordinateSystem.Name,
                    coordinateSystem.Name,
                    coordinateSystem.Wkt,
                    this.connection.ReadDocumentSettings().SqLiteSpatialSettings.SpatialTolerance,
                    null
                };

            tableForSrsMetaData2.Insert(attrsTable2, valuesTable2);

            this.connection.RemoveAttachedData(cachedSpatialRefSysKey); // Reset cached SRS Descriptions

            return srid;
        }

        /// <summary>
        /// Drops one character from the text between the first case-insensitive occurrence of
        /// element and the next ']'; if either is missing, wkt is returned unchanged. Only the
        /// first occurrence is changed.
        /// </summary>
        private string UpdateWktElementPrecisionDecreaseOne(string wkt, string element)
        {
            var newWkt = wkt;
            int position = newWkt.IndexOf(element, System.StringComparison.OrdinalIgnoreCase);
            if (position != -1)
            {
                string left = newWkt.Substring(0, position + element.Length);
                string right = newWkt.Substring(position + element.Length);
                int positionOfClosingSquareBracket = right.IndexOf("]", System.StringComparison.OrdinalIgnoreCase);
                if (positionOfClosingSquareBracket != -1)
                {
                    string closingSquareBracket = right.Substring(positionOfClosingSquareBracket);
                    string numbers = right.Substring(0, positionOfClosingSquareBracket);
                    // reduce precision by one decimal
                    string reducedPrecision = numbers.Substring(0, positionOfClosingSquareBracket - 1);

                    newWkt = left + reducedPrecision + closingSquareBracket;
                }
            }

            return newWkt;
        }

        /// <summary>
        /// A per-connection snapshot of the spatial-ref-sys rows: the set serves lookups by
        /// description and the map serves lookups by SRID, and both hold the same objects.
        /// </summary>
        private class CachedSpatialRefSys
        {
            internal readonly HashSet<ICsDescription> descriptions = new HashSet<ICsDescription>();
            internal readonly HashMap<long, ICsDescription> lookupById = new HashMap<long, ICsDescription>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);

            public CachedSpatialRefSys()
            {
                
            }
        }
        /// <summary>
        /// Returns the cache attached to the connection, or reads every spatial-ref-sys row with a
        /// non-null SRID into a new cache and attaches it.
        /// </summary>
        private CachedSpatialRefSys GetCachedRefSys()
        {
            if (this.connection.TryGetAttachedData(cachedSpatialRefSysKey, out var cache))
            {
                return (CachedSpatialRefSys)cache;
            }

            var refSys = new CachedSpatialRefSys();
            var cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "select {0}, {1}, {2} from {3}", 
                SqLiteConstants.SpatialRefSysSridColumnName, SqLiteConstants.SpatialRefSysSrNameColumnName, SqLiteConstants.SpatialRefSysSrtextColumnName, SqLiteConstants.SpatialRefSysTableName);
            using (Command command = new Command(cmd, this.connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (reader.IsDBNull(0)) continue;
                    long id = reader.GetInt64(0);
                    string name = reader.GetString(1);
                    string wkt = reader.GetString(2);
                    // The WKT is already read; the Lazy only wraps that value.
                    var sys = new SqLiteCsDescription(id, name, new Lazy<string>(() => wkt));
                    refSys.descriptions.Put(sys);
                    refSys.lookupById.Put(sys.Id, sys);
                }
            }
            this.connection.AttachData(cachedSpatialRefSysKey, refSys, false);
            return refSys;
        }

        #endregion

        #region Jobs

        public bool SupportJobs()
        {
            return false;
        }

        #endregion

        #region Grants

        /// <summary>
        /// The DBA connection is not used.
        /// </summary>
        public void CreateGrants(Connection dbaConnection)
        {
            // Nothing to do.
        }

        #endregion
    }
}
