/*
 * Specializes the document-user data model for SQL Server connections; the constructor rejects any
 * other kind of connection. The overrides are structure-update steps named after schema versions.
 * Some run SQL from named gzipped resource scripts, passing "go" to the loader. Others edit system
 * tables such as TB_EXPLORER_*, TB_POSITION_FINDER and f_attributedefinition directly, or change
 * database options. PopulateTbInfo adds the SQL Server spatial defaults from the document settings
 * on top of what the base class writes. AttachVersionEvents hooks one extra after-update handler
 * for version 7.0.26.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DataModel.SqlServer.Properties;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Version = System.Version;

namespace Autodesk.Map.IM.DataModel.SqlServer.DocumentUser {
  internal class SqlServerDocumentUserDataModel
    : Autodesk.Map.IM.DataModel.DocumentUser.DocumentUserDataModel {
    internal SqlServerDocumentUserDataModel(
        [NotNull] TBConnection connection, [CanBeNull] IDocumentSettings documentSettings, 
        [CanBeNull] Tools.Logging.ILogger log)
        : base(connection, documentSettings, log) {
      // Only the identifier's runtime type is checked, so any connection whose identifier is not
      // ConnectionIdentifier.SqlServer fails here before the object can be used.
      if (!(connection.Identifier is ConnectionIdentifier.SqlServer))
        throw new ArgumentException("Can't support databases other than MS SQLServer.", "connection");
    }

    protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents) {
      base.AttachVersionEvents(versionEvents);
      // The base handlers are attached first. Reading the dictionary through its indexer requires
      // an entry for 7.0.26 to already exist; a missing key throws instead of adding one.
      versionEvents[new Version(7, 0, 26)].AfterStructureUpdate += AfterVersion070026;
    }

    protected override bool PopulateTbInfo([NotNull] Data.Infos metaTable, Data.Util.IStatusDisplay status) {
      // The spatial defaults below come only from the settings, so without them there is nothing
      // to write.
      if (DocumentSettings == null)
        throw new InvalidOperationException("Can't populate the TB_INFO table without having the settings.");
      bool ret = base.PopulateTbInfo(metaTable, status);
      var documentSettings = SqlServerDocumentSettings.GetSqlServerDocumentSettings(DocumentSettings);
      // Stays 0 when no coordinate system is configured, so DEFAULT_SRID is then stored as 0.
      long default_srid = 0;
      if (documentSettings.SqlServerSpatialSettings.CoordinateSystem != null) {
        IStructureSupport s = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
        default_srid = s.GetSrid(documentSettings.SqlServerSpatialSettings.CoordinateSystem);
      }
      // The non-short-circuit &= makes every entry get written even after one fails. The method
      // returns true only if the base call and all seven entries succeeded.
      ret &= CreateOrUpdateTbInfoEntry(1006, null, documentSettings.SqlServerSpatialSettings.Dimension,
        "DEFAULT_DIMENSION", Resources.TBInfoID1006Commentary, metaTable, status);
      ret &= CreateOrUpdateTbInfoEntry(1004, null, default_srid, "DEFAULT_SRID", Resources.TBInfoID1004Commentary,
        metaTable, status);
      ret &= CreateOrUpdateTbInfoEntry(1005, null, documentSettings.SqlServerSpatialSettings.SpatialTolerance,
        "DEFAULT_SPATIAL_TOLERANCE", Resources.TBInfoID1005Commentary, metaTable, status);
      ret &= CreateOrUpdateTbInfoEntry(1007, null, documentSettings.SqlServerSpatialSettings.MinX,
        "DEFAULT_SPATIAL_MIN_X", Resources.TBInfoID1007Commentary, metaTable, status);
      ret &= CreateOrUpdateTbInfoEntry(1008, null, documentSettings.SqlServerSpatialSettings.MinY,
        "DEFAULT_SPATIAL_MIN_Y", Resources.TBInfoID1008Commentary, metaTable, status);
      ret &= CreateOrUpdateTbInfoEntry(1010, null, documentSettings.SqlServerSpatialSettings.MaxX,
        "DEFAULT_SPATIAL_MAX_X", Resources.TBInfoID1010Commentary, metaTable, status);
      ret &= CreateOrUpdateTbInfoEntry(1011, null, documentSettings.SqlServerSpatialSettings.MaxY,
        "DEFAULT_SPATIAL_MAX_Y", Resources.TBInfoID1011Commentary, metaTable, status);
      return ret;
    }

    #region Starting a new version

    /// <summary>
    /// Lists user tables (type 'U') whose names start with "TB_". The underscore is escaped because
    /// LIKE treats "_" as a single-character wildcard, so an unescaped pattern would also match a
    /// name like "TBX". The same name fills the key, caption and table_name columns.
    /// </summary>
    protected override string SystemTablesQuery {
      get {
        var sc = (ConnectionIdentifier.SqlServer)Connection.Identifier;
        string q = new SqlServerObjectName.WithSchema("sys", "tables").ToString();
        return string.Format(
          "SELECT name as [key], name as caption, name as table_name FROM {0} where type='U' AND name LIKE 'TB\\_%' escape '\\' ORDER BY name",
          q);
      }
    }

    protected override void AfterVersion030000(object sender, XmlBasedStructureVersionEventArgs e) {
      // Settings passed to the constructor take precedence; otherwise they are read from the
      // database. A non-null settings object of another type makes the cast throw.
      SqlServerDocumentSettings documentSettings = (SqlServerDocumentSettings)DocumentSettings
                                                   ?? Connection.ReadDocumentSettings();
      // The FDO meta tables are created before the schema info is used to register a spatial
      // context in them.
      this.LoadAndExecuteManifestBatchSql("FdoMetaTables.sql.gz", "go");
      var schemaInfo = (SqlServerSchemaInfo)Connection.GetSchemaInfo();
      SqlServerFdoMetaDataHandler h = schemaInfo.FdoMetaDataHandler;
      if (documentSettings.SqlServerSpatialSettings.CoordinateSystem == null) {
        // Without a coordinate system, a context named "Default" is requested with id 0, an empty
        // name and no WKT.
        long? id = 0;
        _ = h.CreateOrSelectSpatialContext(ref id,
          (decimal)documentSettings.SqlServerSpatialSettings.SpatialTolerance, () => "Default", () => string.Empty,
          () => null);
      } else {
        var cs = documentSettings.SqlServerSpatialSettings.CoordinateSystem;
        long? id = null;
        // Looks up the SQL Server SRID whose well-known text equals the configured WKT. If no row
        // or a NULL comes back, id stays null when the context is requested.
        using (var cmd = new Command(
                 "select spatial_reference_id from sys.spatial_reference_systems where well_known_text = :wkt",
                 Connection)) {
          cmd.Parameters.Add(new DataParameter("wkt", DbDataType.String, cs.Wkt, ParameterDirection.Input));
          using (var r = cmd.ExecuteReader()) {
            // Only the first matching row is used.
            if (r.Read() && !r.IsDBNull(0))
              id = r.GetInt64(0);
          }
        }

        _ = h.CreateOrSelectSpatialContext(ref id,
          (decimal)documentSettings.SqlServerSpatialSettings.SpatialTolerance, () => "Default", () => cs.Name,
          () => cs.Wkt);
      }

      this.LoadAndExecuteManifestBatchSql("ServerSideExceptions.sql.gz", "go");
      this.LoadAndExecuteManifestBatchSql("SessionContext.sql.gz", "go");
      // The base step runs only after the SQL Server scripts above have been executed.
      base.AfterVersion030000(sender, e);
    }

    /// <summary>
    /// Reruns the feature rules script, then rewrites SELECT_STMT_1 of TB_POSITION_FINDER rows 1
    /// and 2. The new query wraps class names in QUOTENAME and excludes classes of type 'T'. Rows
    /// that do not exist are skipped.
    /// </summary>
    protected virtual void AfterVersion070026(object sender, XmlBasedStructureVersionEventArgs e) {
      this.LoadAndExecuteManifestBatchSql("ServerSideFeatureRules.sql.gz", "go");
      var table = new DBTable(TBConnection, "TB_POSITION_FINDER");
      var row = table.GetRow(1);
      if (row != null) {
        row.Attributes["SELECT_STMT_1"].Value = "select QUOTENAME(f_class_name), caption from TB_Dictionary where f_class_type <> 'T' order by caption";
        table.UpdateRow(ref row, false, false);
      }

      row = table.GetRow(2);
      if (row != null) {
        row.Attributes["SELECT_STMT_1"].Value = "select QUOTENAME(f_class_name), caption from TB_Dictionary where f_class_type <> 'T' order by caption";
        table.UpdateRow(ref row, false, false);
      }
    }

    #endregion Starting a new version

    #region Developing the new version

    /// <summary>
    /// Removes explorer definitions 400–403 and 420, and every statement and link whose ID lies
    /// strictly between 399 and 500. That range is 400 through 499 inclusive.
    /// </summary>
    protected override void Version090003([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status) {
      var tbExplorerDef = new DBTable(Connection, "TB_EXPLORER_DEF");
      tbExplorerDef.DeleteRows("ID in (400, 401, 402, 403, 420)", null);
      var tbExplorerStmt = new DBTable(Connection, "TB_EXPLORER_STMT");
      tbExplorerStmt.DeleteRows("ID>399 and ID<500", null);
      var tbExplorerDefStmt = new DBTable(Connection, "TB_EXPLORER_DEF_STMT");
      tbExplorerDefStmt.DeleteRows("DEF_ID>399 and DEF_ID<500", null);
      var tbExplorerStmtStmt = new DBTable(Connection, "TB_EXPLORER_STMT_STMT");
      tbExplorerStmtStmt.DeleteRows("PARENT_STMT_ID>399 and PARENT_STMT_ID<500", null);
    }

    #endregion Developing the new version

    #region Topology network feature

    protected override void Version100012(SimpleStructureUpdateStep step, IStatusDisplay status) {
      this.LoadAndExecuteManifestBatchSql("SqlServerDisplayModelFunctions.sql.gz", "go");
    }

    protected override void AfterVersion100013(object sender, XmlBasedStructureVersionEventArgs e) {
      base.AfterVersion100013(sender, e);

      // The display model functions script is executed again after the base step, following the
      // run in Version100012.
      this.LoadAndExecuteManifestBatchSql("SqlServerDisplayModelFunctions.sql.gz", "go");
    }

    protected override void Version100015([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status) {
      List<string> tableNames = new List<string>();
      // Only feature classes whose table is flagged as existing are collected. The reader is fully
      // consumed and disposed before any trigger is dropped or created.
      using (var c = new Command("select F_CLASS_NAME" + " from TB_DICTIONARY where TABLE_DOES_NOT_EXIST = 0",
               Connection))
      using (var r = c.ExecuteReader()) {
        while (r.Read())
          tableNames.Add(r.GetString(0));
      }

      var tb = SqlServerTriggerBuilder.Create(Connection);

      var sci = (SqlServerSchemaInfo)Connection.GetSchemaInfo();
      foreach (string tableName in tableNames) {
        // Names the schema info cannot resolve are skipped, as are synonyms and views, so triggers
        // are only rebuilt on real tables.
        if (!sci.TryGetTable(tableName, out SqlServerTable table) || table.IsSynonym || table.IsView)
          continue;
        // Existing triggers are dropped first so that the create call rebuilds them.
        tb.DropFcTriggers(table.Name);
        tb.CreateFcTriggers(table.Name);
      }
    }

    protected override void Version100021(SimpleStructureUpdateStep step, IStatusDisplay status) {
      var schemaInfo = (SqlServerSchemaInfo)Connection.GetSchemaInfo();
      var s = new StringBuilder();
      // The database name is appended as a quoted identifier so it can be embedded in the ALTER
      // DATABASE text.
      SqlServerObjectName.AppendIdentifier(schemaInfo.DatabaseName, s);
      var dbIdentifier = s.ToString();
      // Each option is set with its own command: snapshot isolation is enabled first, then
      // read-committed snapshot.
      using (var c = new Command(
               string.Format(CultureInfo.InvariantCulture,
                 "alter database {0} set ALLOW_SNAPSHOT_ISOLATION ON", dbIdentifier), Connection))
        c.ExecuteNonQuery();

      using (var c = new Command(
               string.Format(CultureInfo.InvariantCulture,
                 "alter database {0} set READ_COMMITTED_SNAPSHOT ON", dbIdentifier), Connection))
        c.ExecuteNonQuery();
    }

    protected override void Version100023([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status) {
      this.LoadAndExecuteManifestBatchSql("ServerSideFeatureRules.sql.gz", "go");
    }

    protected override void Version100024(SimpleStructureUpdateStep step, IStatusDisplay status) {
      const string sql =
        "update f_attributedefinition set isautogenerated = 1 where tablename in (select F_CLASS_NAME from TB_DICTIONARY) and idposition = 1";
      using (var c = new Command(sql, Connection))
        c.ExecuteNonQuery();
    }

    #endregion Topology network feature
  }
}
