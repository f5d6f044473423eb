/*
 * Specializes the document-user data model for SQLite. The constructor rejects other connection
 * types, and PopulateTbInfo adds FDO metadata tables and spatial defaults taken from the SQLite
 * document settings. The VersionNNNNNN overrides carry out schema and content changes for
 * individual data-model versions. They edit TB_ explorer and position-finder tables either as raw
 * rows through DBTable or through a loaded TreeExplorer object model, add tolerance columns to the
 * spatial reference table, and drop redundant unique constraints. Most steps look up what they
 * change and skip it when it is absent, so a database that already has the change passes through
 * unchanged. Schema-changing work then either clears the connection's cached schema info or runs
 * Analyze and Vacuum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Data.DAL.SqLite;
using Autodesk.Map.IM.Data.DAL.SqLite.Sys;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.DataModel.SqLite.Properties;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Sys;

namespace Autodesk.Map.IM.DataModel.SqLite.DocumentUser
{
    /// <summary>
    /// A data model class for user's document data with SqLite as backend.
    /// </summary>
    internal class SqLiteDocumentUserDataModel : Autodesk.Map.IM.DataModel.DocumentUser.DocumentUserDataModel
    {
        private const string DefaultSrName = "Default";
        private const int DefaultSrid = 1;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqLiteDocumentUserDataModel"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="documentSettings">The settings this document should use. It is expected to
        /// have settings for its target provider already such as <see cref="SqLiteDocumentSettings"/>
        /// for <see cref="SqLiteConnection"/>. Passing null is allowed and will result in situations where
        /// settings and overall metadata are not used and thus not managed here.</param>
        /// <param name="log">The log.</param>
        /// <exception cref="System.ArgumentException">Is thrown if an attempt is made to use another
        /// provider type than SqLite</exception>
        internal SqLiteDocumentUserDataModel([NotNull] TBConnection connection, [CanBeNull] IDocumentSettings documentSettings, [CanBeNull] ILogger log)
            : base(connection, documentSettings, log)
        {
            // The check runs after the base constructor has already taken the connection, so a
            // non-SQLite connection fails here with an ArgumentException naming the connection
            // parameter.
            if (connection.Identifier is not ConnectionIdentifier.SQLite)
            {
                throw new ArgumentException("Can't support databases other than SqLite.", nameof(connection));
            }
        }

        #endregion

        #region Data model 9.0 implementation

        ///<inheritdoc/>
        protected override bool PopulateTbInfo(Infos metaTable, IStatusDisplay status)
        {
            // The constructor accepts null settings, but populating TB_INFO needs the SQLite
            // spatial settings read below, so this path fails early with InvalidOperationException
            // instead of failing later.
            if (DocumentSettings == null)
            {
                throw new InvalidOperationException("Can't populate the TB_INFO table without having the settings.");
            }
            // The base class fills the common entries first; this override only adds the
            // SQLite-specific metadata tables and the three spatial default entries.
            var retVal = base.PopulateTbInfo(metaTable, status);

            // Create additional meta data tables
            CreateFdoMetadataTables();

            // The dimension, coordinate system and spatial tolerance stored below all come from
            // this one settings object.
            var spatialSettings = SqLiteDocumentSettings.GetSqLiteDocumentSettings(DocumentSettings).SqLiteSpatialSettings;
            var structureSupport = Data.DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);

            // The configured coordinate system is resolved to a numeric SRID through the
            // provider's structure support, so TB_INFO stores the SRID rather than the
            // coordinate-system value.
            var defaultSRID = structureSupport.GetSrid(spatialSettings.CoordinateSystem);
            // The non-short-circuiting &= still evaluates every CreateOrUpdateTbInfoEntry call
            // after an earlier one returns false, so all entries are attempted and the result is
            // true only if the base step and all three entries succeeded.
            retVal &= CreateOrUpdateTbInfoEntry(1006L, null, spatialSettings.Dimension,
                "DEFAULT_DIMENSION", Resources.TBInfoID1006Commentary, metaTable, status);
            retVal &= CreateOrUpdateTbInfoEntry(1004L, null, defaultSRID,
                "DEFAULT_SRID", Resources.TBInfoID1004Commentary, metaTable, status);
            retVal &= CreateOrUpdateTbInfoEntry(1005L, null, spatialSettings.SpatialTolerance,
                "DEFAULT_SPATIAL_TOLERANCE", Resources.TBInfoID1005Commentary, metaTable, status);

            return retVal;
        }

        /// <inheritdoc/>
        protected override string SystemTablesQuery =>
            "SELECT tbl_name as key, tbl_name as caption, tbl_name as table_name " +
            "FROM sqlite_master where type='table' AND tbl_name LIKE 'TB_%'";

        /// <inheritdoc/>
        protected override void Version090002([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Position finder 2 gets its second select statement rewritten to list a table's
            // columns from FDO_COLUMNS, sorted by column name, with {0} left in the text for the
            // table name.
            var positionFinder = new DBTable(Connection, "TB_POSITION_FINDER");
            var rows = positionFinder.GetRows(false, "ID = 2");
            // Zero or several matching rows leave the table untouched and end the whole step,
            // including the explorer-statement update further down.
            if (rows.Count != 1)
            {
                return;
            }
            var positionFinderRow = rows[0];
            var positionFinderAttribute = positionFinderRow.Attributes["SELECT_STMT_2"];
            if (positionFinderAttribute == null)
            {
                return;
            }
            positionFinderAttribute.Value = "select F_COLUMN_NAME from FDO_COLUMNS where F_TABLE_NAME = '{0}' order by F_COLUMN_NAME";
            // The row is passed by ref, so UpdateRow can hand back the row as stored.
            positionFinder.UpdateRow(ref positionFinderRow);

            var explorerStatement = new DBTable(Connection, "TB_EXPLORER_STMT");
            // Each explorer statement with ID below 9 gets DRAW_ALL_RECORDS set to 1.
            rows = explorerStatement.GetRows(false, "ID < 9");
            foreach (Row row in rows)
            {
                var explorerStatementRow = row;
                var explorerStatementAttribute = explorerStatementRow.Attributes["DRAW_ALL_RECORDS"];
                if (explorerStatementAttribute == null)
                {
                    // A missing DRAW_ALL_RECORDS column ends the method at once, so the remaining
                    // rows are not updated.
                    return;
                }
                explorerStatementAttribute.Value = 1;
                explorerStatement.UpdateRow(ref explorerStatementRow);
            }
        }

        /// <inheritdoc/>
        protected override void Version090003([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            //delete Stuff in TB_EXPLORER_DEF
            var explorerDefinition = new DBTable(Connection, "TB_EXPLORER_DEF");
            // Definitions, statements and the two link tables are each cleared with their own
            // WHERE clause; the ID ranges such as 400 to 499 are exclusive bounds, so 399 and 500
            // are kept. Rows that are already gone simply match nothing.
            explorerDefinition.DeleteRow("ID in (6, 400, 401, 402, 403, 420, 901)");

            var explorerStatement = new DBTable(Connection, "TB_EXPLORER_STMT");
            explorerStatement.DeleteRow("ID>399 and ID<500");

            var explorerDefinitionStatement = new DBTable(Connection, "TB_EXPLORER_DEF_STMT");
            explorerDefinitionStatement.DeleteRow("DEF_ID>399 and DEF_ID<500");

            var explorerStatementStatement = new DBTable(Connection, "TB_EXPLORER_STMT_STMT");
            explorerStatementStatement.DeleteRow("PARENT_STMT_ID>399 and PARENT_STMT_ID<500");
        }

        /// <inheritdoc/>
        protected override void Version090008([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // The schema info is read once and used both to inspect spatial_ref_sys and to build
            // the new attributes.
            var schemaInfo = Connection.GetSchemaInfo();
            // GetTable is used without a Try check, so this step relies on spatial_ref_sys already
            // existing, as CreateFdoMetadataTables ensures when TB_INFO is populated.
            var spatialRefSysTable = schemaInfo.GetTable(SqLiteConstants.SpatialRefSysTableName);

            IAttribute xyTolAttribute = null;
            IAttribute zTolAttribute = null;
            // Each tolerance column is added only when TryGetAttribute does not find it, so
            // re-running the step on an upgraded database changes nothing.
            if (!spatialRefSysTable.TryGetAttribute(SqLiteConstants.SpatialRefSysSrXYTolColumnName, out xyTolAttribute))
            {
                // The XY tolerance column is created as a Float attribute.
                xyTolAttribute = schemaInfo.CreateAttribute(SqLiteConstants.SpatialRefSysSrXYTolColumnName, true,
                    Autodesk.Map.IM.Data.DataType.Float, null, null, null, null);
                spatialRefSysTable.AddAttribute(xyTolAttribute);
            }
            if (!spatialRefSysTable.TryGetAttribute(SqLiteConstants.SpatialRefSysSrZTolColumnName, out zTolAttribute))
            {
                // The Z tolerance column is added the same way, independently of whether the XY
                // column already existed.
                zTolAttribute = schemaInfo.CreateAttribute(SqLiteConstants.SpatialRefSysSrZTolColumnName, true,
                    Autodesk.Map.IM.Data.DataType.Float, null, null, null, null);
                spatialRefSysTable.AddAttribute(zTolAttribute);
            }
        }

        /// <inheritdoc/>
        protected override void Version090013([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // This step works through the TreeExplorer model of the connection's selected user,
            // not through raw SQL on the TB_EXPLORER tables. Load must run first so the
            // collections used by the helpers below are filled.
            var treeExplorer = new TreeExplorer(TBConnection, TBConnection.TBSysConnection.SelectedUser);
            treeExplorer.Load();

            //Delete Definitions
            for (long id = 401; id <= 403; id++)
            {
                // Definitions 401 to 403 are removed by inclusive loop bounds, followed by the
                // three single IDs.
                DeleteDefinition(treeExplorer, id);
            }

            DeleteDefinition(treeExplorer, 420);
            DeleteDefinition(treeExplorer, 720);
            DeleteDefinition(treeExplorer, 901);

            //Delete Statements
            for (long id = 401; id <= 413; id++)
            {
                // Statements 401 to 413 and 421 to 425 are removed, both ranges inclusive,
                // together with the three single IDs that follow.
                DeleteStatement(treeExplorer, id);
            }
            for (long id = 421; id <= 425; id++)
            {
                DeleteStatement(treeExplorer, id);
            }

            DeleteStatement(treeExplorer, 720);
            DeleteStatement(treeExplorer, 721);
            DeleteStatement(treeExplorer, 901);

            //Delete Node Types
            DeleteNodeType(treeExplorer, 401);

            //Delete Categories
            for (long id = 401; id <= 410; id++)
            {
                // Categories 401 to 410 inclusive are removed, then 421, 720 and 901.
                DeleteCategory(treeExplorer, id);
            }

            DeleteCategory(treeExplorer, 421);
            DeleteCategory(treeExplorer, 720);
            DeleteCategory(treeExplorer, 901);
        }

        /// <summary>
        /// The DeleteDefinition, DeleteStatement, DeleteNodeType and DeleteCategory helpers share
        /// one pattern: look up the id in the TreeExplorer collection and remove the entry only
        /// when the lookup gives a non-null item, so an id that is absent or already deleted is
        /// skipped.
        /// </summary>
        private void DeleteDefinition(TreeExplorer treeExplorer, long id)
        {
            var definition = treeExplorer.Definitions[id];
            if (definition != null)
            {
                treeExplorer.Definitions.Remove(definition);
            }
        }

        private void DeleteStatement(TreeExplorer treeExplorer, long id)
        {
            var statement = treeExplorer.Statements[id];
            if (statement != null)
            {
                treeExplorer.Statements.Remove(statement);
            }
        }

        private void DeleteNodeType(TreeExplorer treeExplorer, long id)
        {
            var nodeType = treeExplorer.NodeTypes[id];
            if (nodeType != null)
            {
                treeExplorer.NodeTypes.Remove(nodeType);
            }
        }

        private void DeleteCategory(TreeExplorer treeExplorer, long id)
        {
            var category = treeExplorer.Categories[id];
            if (category != null)
            {
                treeExplorer.Categories.Remove(category);
            }
        }

        /// <inheritdoc/>
        protected override void Version090046([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Analyze is set once any constraint is dropped and decides whether the database is
            // analyzed and vacuumed after the transaction.
            var analyze = false;
            using (var transaction = step.Connection!.BeginTransaction())
            {
                // ToList takes a snapshot of the table list before any constraint is dropped
                // during the loop.
                foreach (var table in step.Connection.GetSchemaInfo().GetAllTables().ToList())
                {
                    if (!table.IsView && !table.IsSynonym)
                    {
                        var primaryKeys = table.PrimaryKey;
                        // Only tables whose primary key is a single INTEGER column are considered;
                        // the type comparison ignores case, so "integer" also qualifies.
                        if (primaryKeys is { Count: 1 } 
                            && string.Equals(primaryKeys[0].DataType, "INTEGER", StringComparison.OrdinalIgnoreCase))
                        {
                            // We have to watch out for a unique constraint that is equal to the primary key
                            var toDropList = new List<String>();
                            // A unique constraint is marked as redundant when it has the same
                            // number of columns as the primary key and contains every primary-key
                            // column. Example: key [ID], a constraint on (ID) is dropped, while
                            // one on (ID, NAME) has two columns and is kept.
                            foreach (var (constraintName, constraint) in table.UniqueConstraints)
                            {
                                if (primaryKeys.Count == constraint.Count)
                                {
                                    if (primaryKeys.All(constraint.Contains))
                                    {
                                        toDropList.Add(constraintName);
                                    }
                                }
                            }

                            // Names are collected first and dropped afterwards, so
                            // table.UniqueConstraints is not modified while it is being
                            // enumerated.
                            foreach (var toDrop in toDropList)
                            {
                                table.DropUniqueConstraint(toDrop);
                                analyze = true;
                            }
                        }
                    }
                }
                
                // The drops for all tables are committed together in this single transaction.
                transaction.Commit();
            }

            // Analyze and Vacuum run after the commit and outside the transaction, since SQLite
            // does not allow VACUUM inside a transaction. They run only when at least one
            // constraint was dropped.
            if (analyze)
            {
                step.Connection.GetSchemaInfo().Analyze();
                step.Connection.GetSchemaInfo().Vacuum();
            }
        }

        /// <inheritdoc/>
        protected override void Version100001([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            var explorerStatement = new DBTable(Connection, "TB_EXPLORER_STMT");
            // Explorer statement 9 gets its SELECT_STMT replaced by the same sqlite_master query
            // as SystemTablesQuery, extended with an ORDER BY on the table name.
            var rows = explorerStatement.GetRows(false, "ID = 9");
            // Zero or several matching rows, or a missing SELECT_STMT column, end the step without
            // changing anything.
            if (rows.Count != 1)
            {
                return;
            }
            var explorerStatementRow = rows[0];
            var explorerStatementAttribute = explorerStatementRow.Attributes["SELECT_STMT"];
            if (explorerStatementAttribute == null)
            {
                return;
            }
            explorerStatementAttribute.Value = "SELECT tbl_name as key, tbl_name as caption, tbl_name as table_name " +
                                               "FROM sqlite_master where type='table' AND tbl_name LIKE 'TB_%' " +
                                               "order by tbl_name";
            explorerStatement.UpdateRow(ref explorerStatementRow);
        }
        #endregion

        /// <summary>
        /// Create geometry and fdo column tables if not exists, also add additional srid columns
        /// </summary>
        private void CreateFdoMetadataTables()
        {
            // The schema info is fetched once, so all three existence checks below see the schema
            // as it was before this method created anything.
            var schemaInfo = Connection.GetSchemaInfo();
            var schemaChanged = false;
            
            // Each CREATE TABLE runs only when its table is missing, so calling this again on a
            // populated database executes no SQL.
            if (!schemaInfo.TryGetTable(SqLiteConstants.GeometryColumnsTableName, out _))
            {
                // SQL to add a "geometry_columns" table if not exists
                using var cmd = Connection.CreateCommand();
                //NOTE: SqLiteConstants.GeometryColumns is not used because they describe current standard which was
                //used to populate 9.0 data but was not applicable for "As Is" upgrade.
                var sql = new StringBuilder();
                // The column list is written out here with explicit SQLite types, building the
                // statement by appending one column definition per line.
                sql.Append($"CREATE TABLE {SqLiteConstants.GeometryColumnsTableName}") 
                    .Append( "( ")
                    .Append($"{SqLiteConstants.GeometryColumnsTableFTableNameColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.GeometryColumnsFGeometryColumnColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.GeometryColumnsGeometryTypeColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.GeometryColumnsGeometryDettypeColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.GeometryColumnsCoordDimensionColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.GeometryColumnsSridColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.GeometryColumnsGeometryFormatColumnName} TEXT)");

                cmd.CommandText = sql.ToString();
                cmd.ExecuteNonQuery();
                schemaChanged = true;
            }
                
            if (!schemaInfo.TryGetTable(SqLiteConstants.FdoColumnsTableName, out _))
            {
                // SQL to add a "fdo_columns" table if not exists
                using var cmd = Connection.CreateCommand();
                //NOTE: SqLiteConstants.FdoColumns is not used because they describe current standard which was
                //used to populate 9.0 data but was not applicable for "As Is" upgrade.
                var sql = new StringBuilder();
                // FDO_COLUMNS is created the same way, with text columns for table, column and
                // description, and integer columns for the FDO type details.
                sql.Append($"CREATE TABLE {SqLiteConstants.FdoColumnsTableName}") 
                    .Append( "( ")
                    .Append($"{SqLiteConstants.FdoColumnsFTableNameColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.FdoColumnsFColumnNameColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.FdoColumnsFColumnDescColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.FdoColumnsFdoDataTypeColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.FdoColumnsFdoDataDetailsColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.FdoColumnsFdoDataLengthColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.FdoColumnsFdoDataPrecisionColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.FdoColumnsFdoDataScaleColumnName} INTEGER)");
                    
                cmd.CommandText = sql.ToString();
                cmd.ExecuteNonQuery();

                schemaChanged = true;
            }

            if (!schemaInfo.TryGetTable(SqLiteConstants.SpatialRefSysTableName, out _))
            {
                // SQL to add a "spatial_ref_sys" table if not exists
                using var cmd = Connection.CreateCommand();
                //NOTE: SqLiteConstants.SpatialRefSys is not used because they describe current standard which was
                //used to populate 9.0 data but was not applicable for "As Is" upgrade.
                var sql = new StringBuilder();
                // The SRID column is INTEGER PRIMARY KEY, which in SQLite makes it an alias of the
                // rowid; the two tolerance columns are REAL.
                sql.Append($"CREATE TABLE {SqLiteConstants.SpatialRefSysTableName}")
                    .Append("( ")
                    .Append($"{SqLiteConstants.SpatialRefSysSridColumnName} INTEGER PRIMARY KEY, ")
                    .Append($"{SqLiteConstants.SpatialRefSysSrNameColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.SpatialRefSysAuthNameColumnName} TEXT, ")
                    .Append($"{SqLiteConstants.SpatialRefSysAuthSridColumnName} INTEGER, ")
                    .Append($"{SqLiteConstants.SpatialRefSysSrtextColumnName} TEXT,")
                    .Append($"{SqLiteConstants.SpatialRefSysSrXYTolColumnName} REAL, ")
                    .Append($"{SqLiteConstants.SpatialRefSysSrZTolColumnName} REAL)");
                       
                cmd.CommandText = sql.ToString();
                cmd.ExecuteNonQuery();
                schemaChanged = true;
            }

            // The cached schema is cleared only when a table was created, so later GetSchemaInfo
            // calls, such as the spatial_ref_sys lookup in Version090008, see the new tables.
            if (schemaChanged)
            {
                Connection.ClearCachedSchemaInfo();
            }
        }
    }
}
