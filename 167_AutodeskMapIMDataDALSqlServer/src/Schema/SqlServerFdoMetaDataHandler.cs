using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.DAL.SqlServer.Structure;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    /// <summary>
    /// Handles the FDO metadata for a database schema.
    /// </summary>
    public class SqlServerFdoMetaDataHandler
    {
        /// <summary>
        /// Statement text to determine whether the FDO metadata tables exist. Parameters are {0}: sys prefix.
        /// </summary>
        private const string checkForMetaDataTables =
            @"select case when (select count(*) from {0}sys.objects where type in ('U', 'V', 'SN') and name in ('f_classtype', 'f_classdefinition', 'f_schemainfo', 'f_attributedefinition', 'f_spatialcontext', 'f_spatialcontextgroup', 'f_spatialcontextgeom')) >= 7 then 1 else 0 end";

        /// <summary>
        /// Statement text to select the class type ID. Parameters are {0}: object prefix.
        /// </summary>
        private const string selectClassType =
            @"select classtype from {0}f_classtype where classtypename = 'Class'";

        /// <summary>
        /// Statement text to select the class type ID for feature classes. Parameters are {0}: object prefix.
        /// </summary>
        private const string selectFeatureClassType =
            @"select classtype from {0}f_classtype where classtypename = 'Feature'";

        /// <summary>
        /// Statement text to register a schema info. Parameters are {0}: object prefix, {1}: schema name literal.
        /// </summary>
        private const string registerSchema =
            @"merge into {0}f_schemainfo as target using (values ({1}, {1}, system_user, current_timestamp, 4)) as source (schemaname, description, owner, creationdate, schemaversionid) on target.schemaname = source.schemaname when not matched then insert (schemaname, description, owner, creationdate, schemaversionid) values (source.schemaname, source.description, source.owner, source.creationdate, source.schemaversionid);";

        /// <summary>
        /// Statement text to register a table. Parameters are {0}: object prefix, {1}: table name literal, {2}: schema name literal, {3}: class type literal, {4}: description literal, {5}: geometry property name literal.
        /// </summary>
        private const string registerTable =
            @"merge into {0}f_classdefinition as target using (values ({1}, {2}, {3}, {4}, {5})) as source (tablename, schemaname, classtype, description, geometryproperty) on target.schemaname = source.schemaname and target.tablename = source.tablename when matched then update set tablename = source.tablename, classname = source.tablename, classtype = source.classtype, description = source.description, geometryproperty = source.geometryproperty when not matched by target then insert (classname, schemaname, tablename, classtype, description, isabstract, isfixedtable, istablecreator, geometryproperty) values (source.tablename, source.schemaname, source.tablename, source.classtype, source.description, 0, 0, 1, source.geometryproperty);";

        /// <summary>
        /// Statement text to unregister a table. Parameters are {0}: object prefix, {1}: schema name literal, and {2}: table name literal.
        /// </summary>
        private const string unregisterTable =
            @"delete from {0}f_classdefinition where schemaname = {1} and tablename = {2}";

        /// <summary>
        /// Statement text to select an SRID and the spatial context name for a WKT. Parameters are {0}: object prefix and {1}: WKT parameter.
        /// </summary>
        private const string selectSridNameForWkt =
            @"select top 1 srid, crsname from {0}f_spatialcontextgroup where crswkt = {1}";

        /// <summary>
        /// Statement text to select a WKT and the spatial context name for an SRID. Parameters are {0}: object prefix and {1}: SRID parameter.
        /// </summary>
        private const string selectWktNameForSrid =
            @"select top 1 crswkt, crsname from {0}f_spatialcontextgroup where srid = {1}";

        /// <summary>
        /// Statement text to select a spatial context. Parameters are {0}: object prefix, {1}: IT_SSRI_SRID parameter, and {2}: XTolerance parameter.
        /// </summary>
        private const string selectSpatialContext =
          @"select top 1 g.scgid, c.scid from {0}f_spatialcontextgroup g left outer join {0}f_spatialcontext c on (g.scgid = c.scgid) where srid = {1} and xtolerance = {2}";

        /// <summary>
        /// Statement text to create a spatial context group. Parameters are {0}: object prefix, {1}: name literal, {2}: description literal, {3}: IT_SSRI_SRID literal, {4}: SpXMin parameter, {5}: SpYMin parameter, {6}: SpXMax parameter, {7}: SpYMax parameter, and {8}: XTolerance parameter.
        /// </summary>
        private const string createSpatialContextGroup =
            @"insert into {0}f_spatialcontextgroup (crsname, crswkt, srid, xmin, ymin, xmax, ymax, xtolerance, ztolerance, extenttype) values ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {8}, 'D')";

        /// <summary>
        /// Statement text to read the next free SRID. Parameters are {0}: object prefix.
        /// </summary>
        private const string readNextFreeSrid =
            @"select case when (select coalesce(max(srid),0)+1 from {0}f_spatialcontextgroup) < 100000 then 100000 else (select coalesce(max(srid),0)+1 from {0}f_spatialcontextgroup) end";

        /// <summary>
        /// Statement text to create a spatial context. Parameters are {0}: object prefix, {1}: name literal, {2}: description literal, and {3}: spatial context group ID literal.
        /// </summary>
        private const string createSpatialContext =
            @"insert into {0}f_spatialcontext (scname, description, scgid) values ({1}, {2}, {3})";

        /// <summary>
        /// Statement text to register a table with a spatial context. Parameters are {0}: object prefix, {1}: spatial context ID literal, {2}: table name literal, {3}: geometry column name literal, and {4}: dimensionality literal.
        /// </summary>
        private const string registerTableWithSpatialContext =
            @"merge into {0}f_spatialcontextgeom as target using (values ({1}, {2}, {3}, {4})) as source (scid, tablename, columnname, dimensionality) on target.geomtablename = source.tablename and target.geomcolumnname = source.columnname when matched then update set scid = source.scid, geomtablename = source.tablename, geomcolumnname = source.columnname, dimensionality = source.dimensionality when not matched by target then insert (scid, geomtablename, geomcolumnname, dimensionality) values (source.scid, source.tablename, source.columnname, source.dimensionality);";

        /// <summary>
        /// Statement text to unregister a table from any spatial context. Parameters are {0}: object prefix and {1}: name literal.
        /// </summary>
        private const string unregisterTableWithSpatialContext =
            @"delete from {0}f_spatialcontextgeom where geomtablename = {1}";

        /// <summary>
        /// Statement text to unregister a table column from any spatial context. Parameters are {0}: object prefix, {1}: name literal, and {2}: column name literal.
        /// </summary>
        private const string unregisterTableColumnWithSpatialContext =
            @"delete from {0}f_spatialcontextgeom where geomtablename = {1} and geomcolumnname = {2}";

        /// <summary>
        /// Statement text to read spatial meta data. Parameters are {0}: object prefix and {1}: table name parameter.
        /// </summary>
        private const string selectSpatialMetaData =
            @"select g.geomcolumnname, g.dimensionality, cg.srid, cg.xtolerance from {0}f_spatialcontextgeom g inner join {0}f_spatialcontext c on (g.scid = c.scid) inner join {0}f_spatialcontextgroup cg on (c.scgid = cg.scgid) where g.geomtablename = :tableName";

        /// <summary>
        /// Name of the table name statement parameter.
        /// </summary>
        private const string parameterTableName = "tableName";

        /// <summary>
        /// Statement text to register an attribute of a table. Parameters are {0}: object prefix, {1}: attribute name literal, {2}: ID position, {3}: column type literal, {4}: column size literal, {5}: column scale literal, {6}: FDO attribute type literal, {7}: FDO geometry type literal, {8}: isnullable literal, {9}: is auto-generated literal, {10}: description literal, {11}: hasElevation literal, {12}: table schema name literal, and {13}: table name name literal.
        /// </summary>
        private const string registerAttribute =
            @"merge into {0}f_attributedefinition as target using (select tablename, classid, {1} as columnname, {2} as idposition, {3} as columntype, {4} as columnsize, {5} as columnscale, {6} as attributetype, {7} as geometrytype, {8} as isnullable, {9} as isautogenerated, {10} as description, null as rootobjectname, {11} as haselevation from {0}f_classdefinition where schemaname = {12} and tablename = {13}) as source on target.classid = source.classid and target.columnname = source.columnname when matched then update set tablename = source.tablename, attributename = source.columnname, idposition = source.idposition, columntype = source.columntype, columnsize = source.columnsize, columnscale = source.columnscale, attributetype = source.attributetype, geometrytype = source.geometrytype, isnullable = source.isnullable, isfeatid = 0, issystem = 0, isreadonly = 0, isautogenerated = source.isautogenerated, isrevisionnumber = null, sequencename = null, owner = system_user, description = source.description, rootobjectname = source.rootobjectname, isfixedcolumn = 0, iscolumncreator = 0, haselevation = source.haselevation, hasmeasure = null when not matched then insert (tablename, classid, columnname, attributename, idposition, columntype, columnsize, columnscale, attributetype, geometrytype, isnullable, isfeatid, issystem, isreadonly, isautogenerated, isrevisionnumber, sequencename, owner, description, rootobjectname, isfixedcolumn, iscolumncreator, haselevation, hasmeasure) values (source.tablename, source.classid, source.columnname, source.columnname, source.idposition, source.columntype, source.columnsize, source.columnscale, source.attributetype, source.geometrytype, source.isnullable, 0, 0, 0, source.isautogenerated, null, null, system_user, source.description, source.rootobjectname, 0, 0, source.haselevation, null);";

        /// <summary>
        /// Statement text to remove a registered attribute. Parameters are {0}: object prefix, {1}: table schema name literal, {2}: table name name literal, and {3}: column name.
        /// </summary>
        private const string unregisterAttribute =
            @"delete from {0}f_attributedefinition where columnname = {3} and classid in (select classid from {0}f_classdefinition where schemaname = {1} and tablename = {2})";

        /// <summary>
        /// Statement text to remove all registered attributes from a table. Parameters are {0}: object prefix, {1}: table schema name literal, and {2}: table name name literal.
        /// </summary>
        private const string unregisterTableAttributes =
            @"delete from {0}f_attributedefinition where classid in (select classid from {0}f_classdefinition where schemaname = {1} and tablename = {2})";

        /// <summary>
        /// Schema info.
        /// </summary>
        private readonly SqlServerSchemaInfo schemaInfo;

        /// <summary>
        /// Whether the FDO properties have been read already.
        /// </summary>
        private bool fdoPropertiesRead;

        /// <summary>
        /// Whether FDO metadata exists in the database.
        /// </summary>
        private bool fdoMetaTablesExist;

        /// <summary>
        /// FDO class type ID for regular tables.
        /// </summary>
        private int? fdoClassType;

        /// <summary>
        /// FDO class type ID for feature classes.
        /// </summary>
        private int? fdoFeatureClassType;

        /// <summary>
        /// The schema names for the FDO metadata tables.
        /// </summary>
        private static readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> FdoSchemaTableNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerFdoMetaDataHandler"/> class.
        /// </summary>
        /// <param name="schemaInfo">Corresponding schema info.</param>
        public SqlServerFdoMetaDataHandler([NotNull] SqlServerSchemaInfo schemaInfo)
        {
            // The schema info supplies the connection, database name and schema name for every
            // statement built here.
            if (schemaInfo == null)
            {
                throw new ArgumentNullException("schemaInfo");
            }

            this.schemaInfo = schemaInfo;
        }

        /// <summary>
        /// Gets a value indicating whether FDO metadata exists in the database.
        /// </summary>
        public bool FdoMetaTablesExist
        {
            // Loads the metadata state once, on first use of any of these properties. Later
            // changes in the database are not seen by this instance.
            get
            {
                if (!this.fdoPropertiesRead)
                {
                    this.ReadFdoProperties();
                }

                return this.fdoMetaTablesExist;
            }
        }

        /// <summary>
        /// Gets FDO class type ID for regular tables.
        /// </summary>
        public int? FdoClassType
        {
            get
            {
                if (!this.fdoPropertiesRead)
                {
                    this.ReadFdoProperties();
                }

                return this.fdoClassType;
            }
        }

        /// <summary>
        /// Gets FDO class type ID for feature classes.
        /// </summary>
        public int? FdoFeatureClassType
        {
            get
            {
                if (!this.fdoPropertiesRead)
                {
                    this.ReadFdoProperties();
                }

                return this.fdoFeatureClassType;
            }
        }

        /// <summary>
        /// Registers a table in the FDO metadata.
        /// </summary>
        /// <param name="table">Table to register.</param>
        /// <param name="description">Description for the table.</param>
        /// <param name="geometryPropertyName">Geometry property name, or <c>null</c> if it is a non-spatial table.</param>
        /// <returns><c>true</c> if the table has been registered. <c>false</c> if it is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="table"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="table"/> is virtual.</exception>
        public bool RegisterTable(
            [NotNull] SqlServerTable table, [CanBeNull] string description, [CanBeNull] string geometryPropertyName)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            if (table.IsVirtual)
            {
                throw new ArgumentOutOfRangeException("table", "Table must not be virtual.");
            }

            // Missing metadata tables are not an error here; the method simply reports that
            // nothing was registered.
            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            // A null geometry property name registers a plain class. Any other value, even an
            // empty one, registers a feature class. If the matching class type row is missing,
            // nothing is written.
            int? type = geometryPropertyName == null ? this.FdoClassType : this.FdoFeatureClassType;
            if (type == null)
            {
                return false;
            }

            // An empty or null description falls back to the table name.
            description = string.IsNullOrEmpty(description) ? table.Name : description;

            string schema = table.ObjectName.Schema;
            // A table without an explicit schema is registered under the schema of this handler's
            // schema info.
            if (string.IsNullOrEmpty(schema))
            {
                schema = this.schemaInfo.SchemaName;
            }

            // The schema row is merged in before the table row and inserted only if missing, so
            // registering several tables of one schema adds it once.
            this.ExecuteNonQuery(registerSchema, this.GetPrefix(), this.GetLiteral(schema));
            int result = this.ExecuteNonQuery(
                registerTable,
                this.GetPrefix(), this.GetLiteral(table.Name), this.GetLiteral(schema), this.GetLiteral(type.Value), this.GetLiteral(description), this.GetLiteral(geometryPropertyName));

            // The merge touches exactly one row whether it updates or inserts. Any other count,
            // including none, reports failure.
            return result == 1;
        }

        /// <summary>
        /// Unregisters a table from the FDO metadata.
        /// </summary>
        /// <param name="schemaName">Schema name.</param>
        /// <param name="name">FDO-style name of the table.</param>
        /// <returns><c>true</c> if the table has been unregistered. <c>false</c> if it is not known.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="schemaName"/> is <c>null</c>, or <paramref name="name"/> is <c>null</c>.</exception>
        public bool UnregisterTable([NotNull] string schemaName, [NotNull] string name)
        {
            // Empty strings are rejected like null ones.
            if (string.IsNullOrEmpty(schemaName))
            {
                throw new ArgumentNullException("schemaName");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            int result = this.ExecuteNonQuery(
                unregisterTable,
                this.GetPrefix(), this.GetLiteral(schemaName), this.GetLiteral(name));

            return result == 1;
        }

        /// <summary>
        /// Reads SRID and spatial context name for the given WKT from the database.
        /// </summary>
        /// <param name="wkt">WKT to read. May be <c>null</c>.</param>
        /// <param name="csName">Receives spatial context name, or <c>null</c> if it cannot be determined.</param>
        /// <returns>SRID, or <c>null</c>, if it cannot be determined.</returns>
        public long? ReadSridNameForWkt([CanBeNull] string wkt, out string csName)
        {
            long? result;

            if (!this.FdoMetaTablesExist)
            {
                csName = null;
                result = null;
                return result;
            }

            // An empty WKT is treated as null and emitted as the literal null.
            if (string.IsNullOrEmpty(wkt))
            {
                wkt = null;
            }

            string query = string.Format(
                selectSridNameForWkt,
                this.GetPrefix(),
                this.GetLiteral(wkt));

            using (Command command = new Command(query, this.schemaInfo.Connection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        // Only the first matching group is read, because the query uses top 1.
                        csName = dataReader.GetString(1);
                        result = dataReader.IsDBNull(0) ? null : (long?)dataReader.GetInt64(0);
                        return result;
                    }
                }
            }

            csName = null;
            return null;
        }

        /// <summary>
        /// Reads WKT and spatial context name for the given SRID from the database.
        /// </summary>
        /// <param name="srid">SRID to read.</param>
        /// <param name="csName">Receives spatial context name, or <c>null</c> if it cannot be determined.</param>
        /// <returns>WKT, or <c>null</c>, if it cannot be determined.</returns>
        public string ReadWktNameForSrid(long srid, out string csName)
        {
            if (!this.FdoMetaTablesExist)
            {
                csName = null;
                return null;
            }

            string query = string.Format(
                selectWktNameForSrid,
                this.GetPrefix(),
                this.GetLiteral(srid));

            using (Command command = new Command(query, this.schemaInfo.Connection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        // Only the first group with this SRID is read, because the query uses top
                        // 1.
                        csName = dataReader.GetString(1);
                        return dataReader.GetString(0);
                    }
                }
            }

            csName = null;
            return null;
        }

        /// <summary>
        /// <para>If a spatial context for the given coordinate system has been defined in the database, it is selected and <paramref name="srid"/> has its numeric SRID. </para>
        /// <para>If there is no such spatial context, one is created if there is no coordinate system group (FDO) for the given numeric (or lacking such a number, for the WKT's name).</para>
        /// <para>Returns the ID of the spatial context for the SRID, or <c>null</c> in case of a failure.</para>
        /// </summary>
        /// <param name="srid">SRID or <c>null</c>; is updated with the SRID if both SRID or WKT and spatial context name are known but neither the combination nor an SRID alone.</param>
        /// <param name="tolerance">Tolerance of the context to use or to create, if it does not yet exist.</param>
        /// <param name="getContextName">Function delivering the name of the spatial context for a new one if one must be created. The function is not called if there is no need to create a new spatial context.</param>
        /// <param name="getCsName">Function delivering the name of the coordinate system group for a new one if one must be created. The function is not called if there is no need to create a new spatial context group.</param>
        /// <param name="getWkt">Function delivering the WKT of the coordinate system group for a new one if one must be created. The function is not called if there is no need to create a new spatial context group.</param>
        /// <returns>ID of the spatial context, or <c>null</c> if there is no such context for the given SRID or if a new one could not be created.</returns>
        public long? CreateOrSelectSpatialContext(
            ref long? srid, decimal tolerance, [NotNull] Func<string> getContextName,
            [NotNull] Func<string> getCsName, [NotNull] Func<string> getWkt)
        {
            if (getContextName == null)
            {
                throw new ArgumentNullException("getContextName");
            }

            if (getCsName == null)
            {
                throw new ArgumentNullException("getCsName");
            }

            if (getWkt == null)
            {
                throw new ArgumentNullException("getWkt");
            }

            if (!this.FdoMetaTablesExist)
            {
                return null;
            }

            // Check for existing spatial context or SRID
            long? csId = null;
            long? csgId = null;
            // Each pass creates at most one missing row and then looks again. Pass 0 creates the
            // group if it is missing, pass 1 creates the context under that group, and pass 2
            // finds the context and returns. The guards below stop the loop if an inserted row is
            // not found again, so it cannot run forever.
            for (int i = 0;; i++)
            {
                if (srid != null)
                {
                    // FDO: FdoCommonUtil.DALSpatialSchemaUtil.FindSpatialContext
                    string query = string.Format(
                        selectSpatialContext,
                        this.GetPrefix(),
                        this.GetLiteral(srid),
                        this.GetLiteral(tolerance));

                    using (Command command = new Command(query, this.schemaInfo.Connection))
                    {
                        using (DataReader dataReader = command.ExecuteReader())
                        {
                            if (dataReader.Read())
                            {
                                // The left outer join returns a group even when it has no context
                                // yet. That gives a group ID with a null context ID, which leads
                                // to the "create context" branch.
                                csgId = dataReader.IsDBNull(0) ? null : (long?)dataReader.GetInt64(0);
                                csId = dataReader.IsDBNull(1) ? null : (long?)dataReader.GetInt64(1);
                            }
                        }
                    }
                }

                // Runs only when the caller passed no SRID, so only on the first pass. Later
                // passes reuse the SRID generated here, so the group created below is found by
                // that SRID. The caller receives it through the ref parameter.
                if (srid == null)
                {
                    // FDO: FdoCommonUtil.DALSpatialSchemaUtil.GenerateNextSRID
                    srid = this.ExecuteScalar(r => r.GetInt64(0), readNextFreeSrid, this.GetPrefix());
                }

                // Get fitting SRID value
                if (csId != null)
                {
                    return csId;
                }

                if (csgId == null)
                {
                    // Create context group if SRID value has no matching group and no matching spatial context
                    if (i > 0)
                    {
                        // Should not happen
                        return null;
                    }

                    // FDO: FdoCommonUtil.DALSpatialSchemaUtil.AddNewSpatialContextGroupRec
                    SqlServerSpatialSettings settings = schemaInfo.Connection.ReadDocumentSettings().SqlServerSpatialSettings;
                    this.ExecuteNonQuery(
                        createSpatialContextGroup,
                        this.GetPrefix(),
                        this.GetLiteral(getCsName()),
                        this.GetLiteral(getWkt()),
                        this.GetLiteral(srid),
                        this.GetLiteral(settings.MinX),
                        this.GetLiteral(settings.MinY),
                        this.GetLiteral(settings.MaxX),
                        this.GetLiteral(settings.MaxY),
                        this.GetLiteral(tolerance));
                }
                else
                {
                    // Create spatial context if SRID value has matching group but no matching spatial context
                    if (i > 1)
                    {
                        // Should not happen
                        return null;
                    }

                    // FDO: FdoCommonUtil.DALSpatialSchemaUtil.AddNewSpatialContextRec
                    string contextName = getContextName();
                    this.ExecuteNonQuery(
                        createSpatialContext,
                        this.GetPrefix(), this.GetLiteral(contextName), this.GetLiteral(contextName), this.GetLiteral(csgId.Value));
                }
            }
        }

        /// <summary>
        /// Registers a table in the FDO metadata with spatial context.
        /// </summary>
        /// <param name="spatialContextId">ID of spatial context to use.</param>
        /// <param name="name">FDO-style name of the table.</param>
        /// <param name="geomPropertyName">Name of the geometry property.</param>
        /// <param name="noDimensions">Number of dimensions (2 or 3).</param>
        /// <returns><c>true</c> if the table has been registered. <c>false</c> if it is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>, or <paramref name="geomPropertyName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The number of dimensions is not 2 or 3.</exception>
        public bool RegisterTableWithSpatialContext(
            long spatialContextId, [NotNull] string name, [NotNull] string geomPropertyName,
            int noDimensions)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(geomPropertyName))
            {
                throw new ArgumentNullException("geomPropertyName");
            }

            // The stored dimensionality is 0 for two dimensions and 1 for three.
            int dim;
            switch (noDimensions)
            {
                case 2:
                    dim = 0;
                    break;
                case 3:
                    dim = 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("noDimensions", noDimensions, "Number of dimensions must be 2 or 3.");
            }

            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            // The merge matches on table and column name only, so registering a column again moves
            // it to the given spatial context.
            int result = this.ExecuteNonQuery(
                registerTableWithSpatialContext,
                this.GetPrefix(), this.GetLiteral(spatialContextId), this.GetLiteral(name), this.GetLiteral(geomPropertyName), this.GetLiteral(dim));

            return result == 1;
        }

        /// <summary>
        /// Unregisters the coordinate system for a table or one of its columns from the FDO metadata.
        /// </summary>
        /// <param name="name">FDO-style name of the table.</param>
        /// <param name="geomPropertyName">Name of the table column or <c>null</c>.</param>
        /// <returns><c>true</c> if the table column has been unregistered. <c>false</c> if it is not known.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>.</exception>
        public bool UnregisterTableWithSpatialContext([NotNull] string name, [CanBeNull] string geomPropertyName)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            int result;
            if (string.IsNullOrEmpty(geomPropertyName))
            {
                result = this.ExecuteNonQuery(
                    unregisterTableWithSpatialContext,
                    this.GetPrefix(), this.GetLiteral(name));
                // Removing by table alone may delete several geometry columns, so any count above
                // zero is success. Removing one column expects exactly one row.
                return result > 0;
            }
            else
            {
                result = this.ExecuteNonQuery(
                    unregisterTableColumnWithSpatialContext,
                    this.GetPrefix(), this.GetLiteral(name), this.GetLiteral(geomPropertyName));
                return result == 1;
            }
        }

        /// <summary>
        /// Reads meta data of the geometry columns of the spatial metadata for a given table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>Dictionary of columns and their respective spatial meta data.</returns>
        public IDictionary<string, SqlServerAttribute.SqlServerSpatialMetaData> ReadSpatialMetaData([NotNull] string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }

            // Keys ignore case, so column names differing only in case map to one entry.
            HashMap<string, SqlServerAttribute.SqlServerSpatialMetaData> result =
                new HashMap<string, SqlServerAttribute.SqlServerSpatialMetaData>(StringComparer.OrdinalIgnoreCase);

            if (this.FdoMetaTablesExist)
            {
                // A single structure support instance serves the coordinate system lookups for all
                // rows of this call.
                SqlServerStructureSupport structureSupport = new SqlServerStructureSupport(this.schemaInfo.Connection);

                string query = string.Format(selectSpatialMetaData, this.GetPrefix());
                using (Command command = new Command(query, this.schemaInfo.Connection))
                {
                    // Set up parameters
                    command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, tableName, System.Data.ParameterDirection.Input));

                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // BLOB IGeometry (geometryPropertyName) gets a table column
                            string columnName = dataReader.GetString(0);
                            int noDimensions = 2;
                            int dimensionality = dataReader.GetInt32(1); // 0 -> 2D  1 -> 3D
                            // Only bit 0 of the stored value decides the count: 0 gives 2
                            // dimensions and 1 gives 3. This mirrors the 2 -> 0 and 3 -> 1 mapping
                            // in RegisterTableWithSpatialContext.
                            if ((dimensionality & 1) != 0)
                            {
                                noDimensions = 3;
                            }

                            // A group without an SRID is looked up as coordinate system 0.
                            long csId = dataReader.IsDBNull(2) ? 0 : dataReader.GetInt64(2);
                            ICsDescription cs = structureSupport.GetCoordinateSystem(csId);

                            // The tolerance is the group's x tolerance; z tolerance is not read.
                            decimal tolerance = dataReader.GetDecimal(3);

                            // Add colum to list
                            result.Put(
                                columnName,
                                new SqlServerAttribute.SqlServerSpatialMetaData(noDimensions, cs, tolerance));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Registers an attribute of a table in the FDO metadata.
        /// </summary>
        /// <param name="attribute">Attribute to register.</param>
        /// <param name="description">Description for the attribute.</param>
        /// <param name="geometryType">FDO geometry type of the attribute, of it shall be a geometry.</param>
        /// <param name="primaryKeyPosition">Position in the primary key. Used if <paramref name="attribute"/> is now yet own to the table. Must be a non-negative number or <c>null</c>.</param>
        /// <param name="isAutoGenerated">Whether the value is auto-generated by the DBMS.</param>
        /// <returns><c>true</c> if the attribute has been registered. <c>false</c> if it is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="attribute"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="attribute"/> is not attached to a table, or <paramref name="attribute"/> is attached to a virtual table.</exception>
        public bool RegisterAttribute(
            [NotNull] SqlServerAttribute attribute, [CanBeNull] string description,
            FeatureClassType? geometryType, int? primaryKeyPosition, bool isAutoGenerated)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }

            if (attribute.Table == null)
            {
                throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a table.");
            }

            if (attribute.Table.IsVirtual)
            {
                throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a non-virtual table.");
            }

            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            string prefix = this.GetPrefix();

            string schema = attribute.Table.ObjectName.Schema;
            if (string.IsNullOrEmpty(schema))
            {
                schema = this.schemaInfo.SchemaName;
            }

            string tableName = attribute.Table.Name;
            string attributeName = attribute.Name;
            int? position;
            if (primaryKeyPosition != null)
            {
                // The stored position is 1-based. Key position 0 becomes 1 and 2 becomes 3, and
                // any negative value stores null, meaning "not in the key".
                position = primaryKeyPosition >= 0 ? primaryKeyPosition + 1 : (int?)null;
            }
            else
            {
                // Without an explicit position, the attribute's place in the table's primary key
                // list is used. An attribute not in the key, or a table without a key, gets null.
                List<SqlServerAttribute> primaryKey = attribute.Table.PrimaryKey;
                // IndexOf depends on the key list holding this same attribute.
                int index = primaryKey == null ? -1 : primaryKey.IndexOf(attribute);
                position = index == -1 ? (int?)null : index + 1;
            }

            string columnType, fdoAttributeType, fdoGeometryType;
            int columnSize, columnScale;
            this.GetAttributeDetails(attribute, geometryType, out columnType, out columnSize, out columnScale, out fdoAttributeType, out fdoGeometryType);

            // The flag is stored as 1 for a nullable column and 0 otherwise.
            int? nullable = attribute.Nullable ? 1 : 0;
            description = string.IsNullOrEmpty(description) ? attributeName : description;
            // The stored description is cut to its first 255 characters.
            if (description.Length > 255)
            {
                description = description.Substring(0, 255);
            }

            int? hasElevation = null;
            if (attribute.DbDataType == DbDataType.Geometry)
            {
                // Only geometry columns get an elevation flag: 0 for 2 dimensions, 1 for any other
                // count. Other columns store null.
                hasElevation = attribute.NumberOfDimensions == 2 ? 0 : 1;
            }

            int result = this.ExecuteNonQuery(
                registerAttribute,
                prefix, this.GetLiteral(attributeName), this.GetLiteral(position), this.GetLiteral(columnType), this.GetLiteral(columnSize), this.GetLiteral(columnScale), this.GetLiteral(fdoAttributeType), this.GetLiteral(fdoGeometryType), this.GetLiteral(nullable), this.GetLiteral(isAutoGenerated ? 1 : 0), this.GetLiteral(description), this.GetLiteral(hasElevation), this.GetLiteral(schema), this.GetLiteral(tableName));

            return result == 1;
        }

        /// <summary>
        /// Unregisters an attribute of a table from the FDO metadata.
        /// </summary>
        /// <param name="attribute">Attribute to unregister.</param>
        /// <returns><c>true</c> if the attribute has been unregistered. <c>false</c> if it is not known.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="attribute"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="attribute"/> is not attached to a table, or <paramref name="attribute"/> is attached to a virtual table.</exception>
        public bool UnregisterAttribute([NotNull] SqlServerAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }

            if (attribute.Table == null)
            {
                throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a table.");
            }

            if (attribute.Table.IsVirtual)
            {
                throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a non-virtual table.");
            }

            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            string prefix = this.GetPrefix();

            string schema = attribute.Table.ObjectName.Schema;
            if (string.IsNullOrEmpty(schema))
            {
                schema = this.schemaInfo.SchemaName;
            }

            string tableName = attribute.Table.Name;
            string attributeName = attribute.Name;

            int result = this.ExecuteNonQuery(
                unregisterAttribute,
                prefix, this.GetLiteral(schema), this.GetLiteral(tableName),
                this.GetLiteral(attributeName));

            // Any number of deleted rows counts as success, because the same column name may match
            // more than one class definition of that schema and table.
            return result > 0;
        }

        /// <summary>
        /// Unregisters all attributes of a table from the FDO metadata.
        /// </summary>
        /// <param name="schemaName">Schema name.</param>
        /// <param name="name">FDO-style name of the table.</param>
        /// <returns><c>true</c> if the attribute has been unregistered. <c>false</c> if it is not known.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="schemaName"/> is <c>null</c>, or <paramref name="name"/> is <c>null</c>.</exception>
        public bool UnregisterTableAttributes([NotNull] string schemaName, [NotNull] string name)
        {
            if (string.IsNullOrEmpty(schemaName))
            {
                throw new ArgumentNullException("schemaName");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (!this.FdoMetaTablesExist)
            {
                return false;
            }

            string prefix = this.GetPrefix();

            int result = this.ExecuteNonQuery(
                unregisterTableAttributes,
                prefix, this.GetLiteral(schemaName), this.GetLiteral(name));

            // A table with no registered attributes yields false even though the call itself
            // succeeded.
            return result > 0;
        }

        /// <summary>
        /// Tells whether a table belongs to FDO metadata.
        /// </summary>
        /// <param name="name">Name of the table.</param>
        /// <returns><c>true</c> if it is a meta table, <c>false</c> otherwise.</returns>
        public static bool IsFdoMetaDataTable(string name)
        {
            return FdoSchemaTableNames.Contains(name);
        }

        /// <summary>
        /// Reads FDO properties from the database.
        /// </summary>
        private void ReadFdoProperties()
        {
            // The metadata counts as present only when all seven tables, views or synonyms are
            // found in sys.objects. The class type IDs are read only in that case and stay null
            // otherwise.
            this.fdoMetaTablesExist = this.ExecuteScalar(r => r.GetBoolean(0), checkForMetaDataTables, this.schemaInfo.GetSysPrefix());
            if (this.fdoMetaTablesExist)
            {
                this.fdoClassType = this.ExecuteScalar(r => r.IsDBNull(0) ? null : (int?)r.GetInt32(0), selectClassType, this.GetPrefix());
                this.fdoFeatureClassType = this.ExecuteScalar(r => r.IsDBNull(0) ? null : (int?)r.GetInt32(0), selectFeatureClassType, this.GetPrefix());
            }

            // The flag is set last. If a query above throws, the next property access tries again
            // instead of caching partial results.
            this.fdoPropertiesRead = true;
        }

        /// <summary>
        /// Returns the prefix for all FdoSchemaManager objects in the current database.
        /// </summary>
        /// <returns>Prefix string.</returns>
        private string GetPrefix()
        {
            StringBuilder result = new StringBuilder();

            // Produces "[database].[schema]." with a trailing dot, so table names can be appended
            // directly in the statement texts.
            SqlServerObjectName.AppendIdentifier(this.schemaInfo.DatabaseName, result);
            result.Append('.');

            SqlServerObjectName.AppendIdentifier(this.schemaInfo.SchemaName, result);
            result.Append('.');

            return result.ToString();
        }

        /// <summary>
        /// Gets a string literal to emit into SQL statements. <see langword="null"/> is returned for <see langword="null"/>, and the text is quoted.
        /// </summary>
        private string GetLiteral(string value)
        {
            // A null value is emitted as the bare SQL keyword null, not as a quoted string.
            if (value == null)
            {
                return "null";
            }

            StringBuilder result = new StringBuilder();

            result.Append('\'');
            // Single quotes are doubled inside the literal, so "it's" becomes 'it''s'.
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                result.Append(c);
                if ('\'' == c)
                {
                    result.Append(c);
                }
            }

            result.Append('\'');
            return result.ToString();
        }

        /// <summary>
        /// Gets a numeric literal to emit into SQL statements. <see langword="null"/> is returned for <see langword="null"/>.
        /// </summary>
        private string GetLiteral(int? value)
        {
            if (!value.HasValue)
            {
                return "null";
            }

            // The invariant culture keeps a dot as decimal separator and adds no group separators,
            // whatever the thread culture is.
            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a numeric literal to emit into SQL statements. <see langword="null"/> is returned for <see langword="null"/>.
        /// </summary>
        private string GetLiteral(long? value)
        {
            if (!value.HasValue)
            {
                return "null";
            }

            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a numeric literal to emit into SQL statements. <see langword="null"/> is returned for <see langword="null"/>.
        /// </summary>
        private string GetLiteral(decimal? value)
        {
            if (!value.HasValue)
            {
                return "null";
            }

            // The invariant culture keeps a dot as decimal separator, so a tolerance of 0.5 is
            // written as 0.5 and not as 0,5.
            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a numeric literal to emit into SQL statements. <see langword="null"/> is returned for <see langword="null"/>.
        /// </summary>
        private string GetLiteral(double? value)
        {
            if (!value.HasValue)
            {
                return "null";
            }

            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a command from a statement with the given parameters, executes it and returns its scalar result.
        /// </summary>
        /// <typeparam name="T">Result type.</typeparam>
        /// <param name="getter">A function returning the result instance from the reader.</param>
        /// <param name="command">SQL statement. May use <see cref="string.Format(string,object[])"/> placeholders.</param>
        /// <param name="parameters">Parameter values to format the statement with.</param>
        /// <returns>The result value, or default(T) if there was none.</returns>
        private T ExecuteScalar<T>([NotNull] Func<DataReader, T> getter, string command, params string[] parameters)
        {
            // The parameters are inserted verbatim into the text, so callers must pass them
            // already formatted as literals or prefixes.
            string query = string.Format(command, parameters);
            using (Command statement = new Command(query, this.schemaInfo.Connection))
            {
                using (DataReader dataReader = statement.ExecuteReader())
                {
                    // When there is no row, default(T) is returned: false for bool and null for
                    // nullable types.
                    return dataReader.Read() ? getter(dataReader) : default(T);
                }
            }
        }

        /// <summary>
        /// Creates a non-query command from a statement with the given parameters and executes it.
        /// </summary>
        /// <param name="command">SQL statement. May use <see cref="string.Format(string,object[])"/> placeholders.</param>
        /// <param name="parameters">Parameter values to format the statement with.</param>
        /// <returns>The number of affected records.</returns>
        private int ExecuteNonQuery(string command, params string[] parameters)
        {
            // The parameters are inserted verbatim into the text, so callers must pass them
            // already formatted as literals or prefixes.
            string query = string.Format(command, parameters);
            using (Command statement = new Command(query, this.schemaInfo.Connection))
            {
                // Returns the row count reported by the provider, which callers compare to decide
                // success.
                return statement.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Retrieves FDO attribute or geometry type and of a column and the column's storage details from a generic attribute, as well as from DataStudio geometry type.
        /// </summary>
        /// <param name="attribute">Attribute to parse.</param>
        /// <param name="topobaseGeometryType">Type of a TopoBase feature attribute, or <c>null</c> if not applicable. Required to calculate <paramref name="fdoGeometryType"/>.</param>
        /// <param name="columnType">Receives the type name.</param>
        /// <param name="columnSize">Receives the size facet, or 0 if there is none.</param>
        /// <param name="columnScale">Receives the scale facet, or 0 if there is none.</param>
        /// <param name="fdoAttributeType">Receives the type number appropriate for the FDO metadata.</param>
        /// <param name="fdoGeometryType">Receives the basic type (point, curve, surface or solid) number, if <paramref name="attribute"/> is a geometry, or <c>null</c> if it is not. Required <paramref name="topobaseGeometryType"/> is not <c>null</c>; for solids, polyhedrons with polygonal cross-sections are assumed here.</param>
        private void GetAttributeDetails(
            [NotNull] SqlServerAttribute attribute, FeatureClassType? topobaseGeometryType,
            out string columnType, out int columnSize, out int columnScale, out string fdoAttributeType, out string fdoGeometryType)
        {
            // Splits a SQL type such as "decimal(10, 2)" into type "decimal", size 10 and scale 2.
            // With ExplicitCapture only the named groups are numbered, so groups 1, 2 and 3 are
            // type, size and scale. A facet that is not an integer, such as "max" in
            // "nvarchar(max)", fails TryParse below and becomes 0.
            Regex regex = new Regex(@"^\s*(?<type>[^(]+)(\((?<size>[^),]+)(,(?<scale>[^),]+))?\))?\s*$", RegexOptions.ExplicitCapture);
            Match matches = regex.Match(attribute.DataType);
            if (matches.Success)
            {
                columnType = matches.Groups[1].Value.Trim();
                if (!string.IsNullOrEmpty(matches.Groups[2].Value))
                {
                    // Surrounding blanks are allowed, so "10, 2" parses the scale " 2" as 2.
                    if (!int.TryParse(matches.Groups[2].Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out columnSize))
                    {
                        columnSize = 0;
                    }

                    if (!string.IsNullOrEmpty(matches.Groups[3].Value))
                    {
                        if (!int.TryParse(matches.Groups[3].Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out columnScale))
                        {
                            columnScale = 0;
                        }
                    }
                    else
                    {
                        columnScale = 0;
                    }
                }
                else
                {
                    columnSize = 0;
                    columnScale = 0;
                }
            }
            else
            {
                // If the type text does not match the pattern, it is stored as it stands, with no
                // size or scale.
                columnType = attribute.DataType;
                columnSize = 0;
                columnScale = 0;
            }

            fdoGeometryType = null;
            switch (attribute.DbDataType)
            {
                case DbDataType.BLOB:
                    fdoAttributeType = "blob";
                    break;
                case DbDataType.Boolean:
                    fdoAttributeType = "boolean";
                    break;
                case DbDataType.Byte:
                    fdoAttributeType = "byte";
                    break;
                case DbDataType.String:
                case DbDataType.CLOB:
                    fdoAttributeType = "string";
                    break;
                case DbDataType.DateTime:
                    fdoAttributeType = "datetime";
                    break;
                case DbDataType.Double:
                    fdoAttributeType = "double";
                    break;
                case DbDataType.Geometry:
                    // A missing feature class type is treated as a polyhedron. Feature class types
                    // not listed below throw.
                    switch (topobaseGeometryType ?? FeatureClassType.Polyhedron)
                    {
                        // Simple types from corresponding FdoGeometryType members
                        case FeatureClassType.LineString:
                        case FeatureClassType.CompoundLineString:
                        case FeatureClassType.CadLine:
                            fdoAttributeType = "1";
                            fdoGeometryType = "64";
                            break;
                        case FeatureClassType.Polygon:
                        case FeatureClassType.CadPolygon:
                            fdoAttributeType = "2";
                            fdoGeometryType = "8320";
                            break;
                        case FeatureClassType.Point:
                        case FeatureClassType.CadPoint:
                            fdoAttributeType = "4";
                            fdoGeometryType = "84224";
                            break;
                        case FeatureClassType.Polyhedron:
                        case FeatureClassType.CadPolyhedron:
                        case FeatureClassType.Collection:
                            fdoAttributeType = "7";
                            fdoGeometryType = "131008";
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("topobaseGeometryType");
                    }

                    break;
                case DbDataType.Int16:
                    fdoAttributeType = "int16";
                    break;
                case DbDataType.Int32:
                    fdoAttributeType = "int32";
                    break;
                case DbDataType.Int64:
                    fdoAttributeType = "int64";
                    break;
                case DbDataType.Single:
                    fdoAttributeType = "float";
                    break;
                default:
                    throw new NotSupportedException(string.Format("DbDataType type {0} is not supported here.", attribute.DbDataType));
            }
        }

        /// <summary>
        /// Initializes the the static fields.
        /// </summary>
        static SqlServerFdoMetaDataHandler()
        {
            // Names are compared without regard to case, so "F_ClassType" counts as a metadata
            // table as well.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> result = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            result.Add("f_attributedefinition");
            result.Add("f_classdefinition");
            result.Add("f_classtype");
            result.Add("f_schemainfo");
            result.Add("f_spatialcontext");
            result.Add("f_spatialcontextgeom");
            result.Add("f_spatialcontextgroup");

            // This is the same seven names that the existence check counts.
            FdoSchemaTableNames = result;
        }
    }
}
