using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DataModel.Oracle.Properties;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;
using Version = System.Version;
using Autodesk.Map.IM.Data.DAL.Schema;
using System.Linq;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.DataModel.Oracle.DocumentUser
{
    /// <summary>
    /// The data model for a Document User repository in a Oracle database.
    /// </summary>
    internal class OracleDocumentUserDataModel : DocumentUserDataModel
    {
        #region Private Constants

        /// <summary>
        /// The display model functions are loaded from this compressed manifest resource.
        /// </summary>
        private const string oracleDisplayModelFunctions = "OracleDisplayModelFunctions.sql.gz";

        /// <summary>
        /// Creates or replaces the header of the USER_MGMT package.
        /// </summary>
        private const string userManagementPackageHeaderSql = @"create or replace package USER_MGMT as
  procedure setValue(keyValue in varchar2, value in varchar2);
  function  getValue(keyValue in varchar2) return varchar2;
end USER_MGMT;";

        /// <summary>
        /// Creates or replaces the body of the USER_MGMT package.
        /// </summary>
        private const string userManagementPackageBodySql = @"create or replace package body USER_MGMT as
  procedure setValue(keyValue in varchar2, value in varchar2) is
  begin
    execute immediate 'insert into TB_TMP_MGMT (KEY_NAME, KEY_VALUE) values (:1, :2)' using keyValue, upper(value);
  exception
    when DUP_VAL_ON_INDEX then
      execute immediate 'update TB_TMP_MGMT set KEY_VALUE = :1 where  KEY_NAME = :2' using upper(value), keyValue;
    end;
  function getValue(keyValue in varchar2) return varchar2 is
    cur_value TB_TMP_MGMT.KEY_VALUE%TYPE;
  begin
    execute immediate 'select KEY_VALUE from TB_TMP_MGMT where KEY_NAME = :1 and  :2 is not null' into cur_value using keyValue, keyValue;
    return cur_value;
  exception
    when NO_DATA_FOUND then
      return cur_value;
    end;
end USER_MGMT;";

        #endregion Private Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleDocumentUserDataModel"/> class.
        /// </summary>
        /// <param name="connection">
        /// A database connection (the connection string contains some Document User repository parameters).
        /// </param>
        /// <param name="documentSettings">
        /// The document settings for the new Document User repository.
        /// </param>
        /// <param name="log">
        /// Optional: The object that may log user information if necessary.
        /// </param>
        internal OracleDocumentUserDataModel([NotNull] TBConnection connection,
                                             [CanBeNull] IDocumentSettings documentSettings,
                                             [CanBeNull] ILogger log)
            : base(connection, documentSettings, log)
        {
            // Only Oracle connections are accepted, because every later step calls Oracle-specific
            // packages and views.
            if (!(connection.Identifier is Data.Provider.ConnectionIdentifier.Oracle))
            {
                throw new ArgumentException("Can't support databases other than Oracle.", "connection");
            }
        }

        #endregion Constructors

        #region Package and trigger redeployment methods

        /// <summary>
        /// This method redeploys the JOB3 package in the current Oracle database.
        /// </summary>
        private void RedeployJob3Package()
        {
            // The server packages are owned by the user of the sys connection, so every procedure
            // name is qualified with that schema.
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;

            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "{0}.RedeployPackage", connId.UserName);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("packageName", "JOB3");

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method drops (if it exists) and recreates the on-logon trigger.
        /// </summary>
        private void RedeployOnLogonTrigger()
        {
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;

            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "{0}.STRUCTURE.createOnLogonTrigger", connId.UserName);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method drops (if it exists) and recreates the job triggers.
        /// </summary>
        private void RedeployJobTriggers()
        {
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "{0}.JobEX.createJobTriggers", connId.UserName);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method recreates the FID triggers of all existing feature class tables.
        /// </summary>
        private void RedeployFidTriggers()
        {
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            var spName = connId.UserName + ".FeatureClass.createOrReplaceFIDTrigger";
            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT D.F_CLASS_NAME FROM TB_DICTIONARY D WHERE D.TABLE_DOES_NOT_EXIST = 0";
                ISchemaInfo schema = TBConnection.GetSchemaInfo();
                using (DataReader reader = cmd.ExecuteReader())
                {
                    // The first row is read before the procedure command is built, so an empty
                    // dictionary creates no command. The do-while then handles that already-read
                    // row before reading further.
                    if (reader.Read())
                    {
                        using (Command recreateCmd = new Command(spName, Connection))
                        {
                            recreateCmd.CommandType = CommandType.StoredProcedure;
                            // One prepared command is reused, and only the parameter value changes
                            // for each feature class.
                            DataParameter p = new DataParameter("FeatureClassName", DbDataType.String, ParameterDirection.Input);
                            recreateCmd.Parameters.Add(p);
                            recreateCmd.Prepare();
                            do
                            {
                                string fClassName = reader.GetString(0);
                                ITable oTable;
                                // Classes whose table is not found in the schema, or is a view,
                                // get no FID trigger.
                                if (schema.TryGetTable(fClassName, out oTable) && !oTable.IsView)
                                {
                                    p.Value = fClassName;
                                    recreateCmd.ExecuteNonQuery();
                                }
                            }
                            while (reader.Read());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the stored procedure that re-creates the triggers based on specified rule definition.
        /// </summary>
        /// <param name="id">The ID of rule's definition.</param>
        private void UpdateRuleDefinition(int id)
        {
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            using (var cmd = new Command(connId.UserName + ".Structure.UpdateRuleDefinition", Connection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new DataParameter("id", DbDataType.Int64, id, ParameterDirection.Input));
                cmd.ExecuteNonQuery();
            }
        }

        private void RecreateRuleTriggers(int ruleDefId)
        {
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            var spName = connId.UserName + ".FeatureClass.CreateOrReplaceTrigger";
            using (Command cmd = TBConnection.CreateCommand())
            {
                // This selects only the feature classes that have at least one rule based on the
                // given definition.
                cmd.CommandText = "select d.F_CLASS_NAME from tb_dictionary d where exists (select 1 from tb_rule_base r where r.RULE_DEF_ID = :ruleDefId and r.F_CLASS_ID = d.F_CLASS_ID)";
                cmd.Parameters.Add("ruleDefId", DbDataType.Int64, ruleDefId, ParameterDirection.Input);
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string f_class_name = reader.GetString(0);
                        // Each class is logged before its triggers are recreated, so a failure can
                        // be traced to the class.
                        Log.Log(LogLevel.Info, Resources.LogInfoMsgRecreatingTriggersOfFeatureClass, f_class_name);
                        using (Command recreateCmd = new Command(spName, Connection))
                        {
                            recreateCmd.CommandType = CommandType.StoredProcedure;
                            recreateCmd.Parameters.Add(
                                new DataParameter("FeatureClassName", DbDataType.String, f_class_name,
                                                  ParameterDirection.Input));
                            recreateCmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        #endregion Package and trigger redeployment methods

        #region DocumentUserDataModel implementation

        /// <summary>
        /// Adds event handlers to the <see cref="XmlBasedStructureVersionEvents"/>. Afterwards those handlers
        /// will be called during the respective carrying out of structure updates.
        /// <para>
        /// This will be called right after the creation of the Document User repository structure dictionaries
        /// before a structure update is happening.
        /// </para>
        /// </summary>
        /// <param name="versionEvents">
        /// The structure dictionary that contains the <see cref="XmlBasedStructureVersionEvents"/> to be used.
        /// </param>
        protected override void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            base.AttachVersionEvents(versionEvents);
            // These version-specific handlers run only when the upgrade passes those exact
            // versions.
            versionEvents[new Version(7, 0, 26)].AfterStructureUpdate += AfterVersion070026;
            versionEvents[new Version(9, 0, 12)].BeforeStructureUpdate += BeforeVersion090012;
        }

        /// <summary>
        /// Fills the Document User repository's TB_INFO table with information.
        /// </summary>
        /// <param name="metaTable">
        /// A list of parameters that already exist in the Oracle repository
        /// (may be an empty list if none exists yet, should not be <c>null</c>).
        /// </param>
        /// <param name="status">
        /// Status display information (no cancellation of the operation is supported at this point).
        /// </param>
        /// <returns>
        /// A boolean indicating if the operation was successfull.
        /// </returns>
        protected override bool PopulateTbInfo([NotNull] Infos metaTable, [NotNull] IStatusDisplay status)
        {
            // The settings are required here, even though the constructor accepts null.
            if (DocumentSettings == null)
            {
                throw new InvalidOperationException("Can't populate the TB_INFO table without having the settings.");
            }

            // The base entries are written first. The &= below uses the non-short-circuit &, so
            // every entry is still attempted after an earlier one fails, and the result is false
            // if any failed.
            bool success = base.PopulateTbInfo(metaTable, status);

            var settings = OracleDocumentSettings.GetOracleDocumentSettings(DocumentSettings);

            // The SRID stays 0 when no coordinate system is configured.
            var srid = 0L;
            if (settings.OracleSpatialSettings.CoordinateSystem != null)
            {
                IStructureSupport structure = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                srid = structure.GetSrid(settings.OracleSpatialSettings.CoordinateSystem);
            }

            string userName = ((Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier).UserName;
            success &= CreateOrUpdateTbInfoEntry(1002, userName, null, "TBSYS_NAME", Resources.TBInfoID1002Commentary, metaTable, status);
            // The value is 256 * 1024 * 1024 = 268,435,456 bytes, stored as a number.
            success &= CreateOrUpdateTbInfoEntry(1020, null, (double)(256 * 1024L * 1024L), "JAVA_VM_MEMORY_SIZE", Resources.TBInfoID1020Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1006, null, (double)settings.OracleSpatialSettings.Dimension, "DEFAULT_DIMENSION", Resources.TBInfoID1006Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1004, null, (double)srid, "DEFAULT_SRID", Resources.TBInfoID1004Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1005, null, settings.OracleSpatialSettings.SpatialTolerance, "DEFAULT_SPATIAL_TOLERANCE", Resources.TBInfoID1005Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1007, null, settings.OracleSpatialSettings.MinX, "DEFAULT_SPATIAL_MIN_X", Resources.TBInfoID1007Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1008, null, settings.OracleSpatialSettings.MinY, "DEFAULT_SPATIAL_MIN_Y", Resources.TBInfoID1008Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1009, null, settings.OracleSpatialSettings.MinZ, "DEFAULT_SPATIAL_MIN_Z", Resources.TBInfoID1009Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1010, null, settings.OracleSpatialSettings.MaxX, "DEFAULT_SPATIAL_MAX_X", Resources.TBInfoID1010Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1011, null, settings.OracleSpatialSettings.MaxY, "DEFAULT_SPATIAL_MAX_Y", Resources.TBInfoID1011Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1012, null, settings.OracleSpatialSettings.MaxZ, "DEFAULT_SPATIAL_MAX_Z", Resources.TBInfoID1012Commentary, metaTable, status);
            success &= CreateOrUpdateTbInfoEntry(1003, settings.OracleDatabaseSettings.IndexTablespace, null, "INDEX_TABLESPACE", Resources.TBInfoID1003Commentary, metaTable, status);
            // The locking type is created only when missing, so an existing value is never reset
            // to null.
            if (!metaTable.Contains(1031))
            {
                success &= CreateOrUpdateTbInfoEntry(1031, null, null, "FEATURE_LOCKING_TYPE", Resources.TBInfoID1031Commentary, metaTable, status);
            }

            return success;
        }

        /// <summary>
        /// Runs the structure updates.
        /// </summary>
        /// <param name="oldVersion">
        /// The version of the FDO before the structure was updated:<br/>
        /// - If version is <see cref="Version.Parse(string)">0.0.0</see>, the method should create the structure
        /// of the newest version<br/>
        /// - If version is less than <see cref="Version.Parse(string)">8.0.0</see>, the method should update the
        /// structure from the old version to version 8.x.x first<br/>
        /// - If version is greater or equal to <see cref="Version.Parse(string)">8.0.0</see>, the method should only
        /// do a bit checking and then update the structure from the old 8.x.x version to the newest version normally.
        /// </param>
        /// <param name="status">Status display information.</param>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public override void RunUpdates(Version oldVersion, IStatusDisplay status)
        {
            // Server-side upgrading runs only for an existing repository older than 8.0.0. Version
            // 0.0.0 marks a brand-new document, so it is excluded. For example, 7.5.3 gives true,
            // while 0.0.0 and 8.0.0 give false.
            bool updateServerSideStructure = oldVersion < new Version(8, 0, 0) &&  // the oldest structure version supported by the oracle server-side data model
                                             (new Version(0, 0, 0)) != oldVersion; // this is the version representing a new document

            // The first task gets a weight of 1.0 only when the server-side upgrade will run.
            // Otherwise it gets 0.0, and the whole progress range goes to the client-side updates.
            var updateSequence = new StatusDisplaySequence(status, updateServerSideStructure ? 1.0 : 0.0, 1.0);
            updateSequence.Maximum = 100;

            // Cancelling before any work leaves the repository untouched.
            if (updateSequence.CancelRequested)
            {
                return;
            }

            updateSequence.NextTask();

            if (updateServerSideStructure)
            {
                RunServerSideStructureUpdate(oldVersion);
                // The stored procedure has moved the structure forward, so the version is read
                // again. The base updates then start from the reached version instead of the
                // pre-upgrade one.
                oldVersion = (Version)TBConnection.CurrentDataModelVersion;
            }

            // Cancelling here leaves the server-side upgrade applied and the client-side updates
            // not yet run.
            if (updateSequence.CancelRequested)
            {
                return;
            }

            updateSequence.NextTask();
            // The sequence is passed on so that the base updates report inside the second task's
            // share of progress.
            base.RunUpdates(oldVersion, updateSequence);

            // Progress is forced to its maximum even if the base updates stopped short of it.
            updateSequence.Value = updateSequence.Maximum;
        }

        private void RunServerSideStructureUpdate([NotNull] Version oldVersion)
        {
            bool recordExists = false;
            ITable verTableSubset = TBConnection.GetSchemaInfo().GetTable("TB_VERSION");
            IAttribute id = verTableSubset.GetAttribute("ID");
            // The loop only detects whether the row exists. The row with ID 1001 records the
            // pre-upgrade version once, and later runs never overwrite it.
            foreach (Record row in new Query().Select((AbstractExpression)new QField(id)).From((AbstractQueryTable)new QTable(verTableSubset)).Where(new QField(id) == 1001L).Execute(TBConnection))
            {
                // A record with ID = 1001 already exists (i.e. the Document User repo has been updated for the first time)
                recordExists = true;
            }

            if (!recordExists)
            {
                IAttribute dateOfUpdate = verTableSubset.GetAttribute("VERSION_DATE");
                IAttribute versionNubmer = verTableSubset.GetAttribute("VERSION_NUMBER");

                // The version is stored as text through VersionNumber, next to the local time of
                // the upgrade.
                verTableSubset.Insert(new[] { id, dateOfUpdate, versionNubmer }, new object[] { 1001L, DateTime.Now, ((VersionNumber)oldVersion).ToString() });
            }

            // Only structures at or below 3.1.36 also get a STRUCT_VERSION row in TB_INFO. Newer
            // ones are left as they are.
            if (oldVersion <= new Version(3, 1, 36))
            {
                recordExists = false;
                ITable tbInfoTableSubset = TBConnection.GetSchemaInfo().GetTable("TB_INFO");
                id = tbInfoTableSubset.GetAttribute("ID");
                foreach (Record row in new Query().Select((AbstractExpression)new QField(id)).From((AbstractQueryTable)new QTable(tbInfoTableSubset)).Where(new QField(id) == 1001L).Execute(TBConnection))
                {
                    // A record with ID = 1001 already exists (i.e. the Document User repo has been updated for the first time)
                    recordExists = true;
                }

                if (!recordExists)
                {
                    IAttribute param = tbInfoTableSubset.GetAttribute("PARAM");
                    IAttribute valueChar = tbInfoTableSubset.GetAttribute("VALUE_CHAR");

                    // This is inserted only when absent, so an existing STRUCT_VERSION value is
                    // kept.
                    tbInfoTableSubset.Insert(new[] { id, param, valueChar }, new object[] { 1001L, "STRUCT_VERSION", ((VersionNumber)oldVersion).ToString() });
                }
            }

            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            // The server-side upgrade runs after the version rows above have been written.
            using (var cmd = new Command(connId.UserName + ".Structure.UpdateStructure", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
            }
        }
        #endregion DocumentUserDataModel implementation

        #region Update methods

        private void RecreateObject([NotNull] string propertyFileName, [NotNull] string objectName)
        {
            using (Command cmd = Connection.CreateCommand())
            {
                var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = connId.UserName + ".RecreateObject";
                cmd.Parameters.Add("propertyFileName", propertyFileName);
                cmd.Parameters.Add("objectName", objectName);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method will be hooked up as the result of the
        /// <see cref="DocumentDataModel.AttachVersionEvents(System.Collections.Generic.IDictionary{System.Version,Autodesk.Map.IM.Update.XmlBasedStructureVersionEvents})">AttachVersionEvents</see>
        /// method.
        /// <para>
        /// This method will be executed right after the update to version 3.0.0 has been performed.<br/>
        /// NOTE: do not use caching on the live connection for recognizing classes, sub-classes and attributes.
        /// </para>
        /// </summary>
        /// <param name="sender">
        /// The source of the event, i.e. the <see cref="XmlBasedStructureVersionEvents"/> class.
        /// </param>
        /// <param name="e">
        /// Contains information about the structure environment (i.e. the live connection).
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Specified by event delegate.")]
        protected override void AfterVersion030000([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            base.AfterVersion030000(sender, e);

            using (Command cmd = TBConnection.CreateCommand())
            {
                // The package header must be compiled before its body, because the body depends on
                // it.
                cmd.CommandText = userManagementPackageHeaderSql;
                // The command text is normalized before it is sent, because the SQL literal
                // contains line breaks and indentation.
                cmd.FixWhiteSpaceInCommandText();
                cmd.ExecuteNonQuery();
            }

            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = userManagementPackageBodySql;
                cmd.FixWhiteSpaceInCommandText();
                cmd.ExecuteNonQuery();
            }
        }

        private void AfterVersion070026([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            var connId = (Data.Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "{0}.Structure.CreateStructure", connId.UserName);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Marks the dialog controls bound to non-nullable columns as obligatory.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080004([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Controls whose column is declared NOT NULL become obligatory. JOB_VERSION is
            // excluded from this.
            TBConnection.ExecuteNonQuery(@"update TB_GN_CONTROL set ISOBLIGATE=1 where id in (select c.id from user_tab_columns utc,TB_GN_DIALOG d,TB_GN_CONTROL c where utc.NULLABLE='N' and utc.TABLE_NAME=d.tablename and d.id=c.dialog_id and c.columnname=utc.column_name and c.name <> 'JOB_VERSION')");
        }

        /// <summary>
        /// This method will be executed before performing the structure update to version 8.0.5.
        /// </summary>
        /// <param name="sender"> 
        /// The source of the event, i.e. the <see cref="XmlBasedStructureVersionEvents"/> class.
        /// </param>
        /// <param name="e">
        /// Contains information about the structure environment (i.e. the live connection).
        /// </param>
        protected override void BeforeVersion080005([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            using (Command setTopologyNameCommand = TBConnection.CreateCommand())
            {
                // Blank or null names become TOPOLOGY_ followed by the ID. For example, the
                // topology with ID 7 becomes TOPOLOGY_7.
                setTopologyNameCommand.CommandText = @"update TB_TOPOLOGY
set NAME = 'TOPOLOGY_' || ID
where trim(NAME) = '' or NAME is null";
                setTopologyNameCommand.FixWhiteSpaceInCommandText();
                try
                {
                    setTopologyNameCommand.ExecuteNonQuery();
                }
                catch (UniqueConstraintViolatedException ex)
                {
                    // A unique violation means a generated name is already taken. It is reported
                    // as a structure update failure instead of a raw database error.
                    throw new StructureUpdateException(Resources.UnableToUpdateTopologyNameToNotNullValue, ex);
                }
            }
        }

        /// <summary>
        /// Redeploys the JOB3 package and re-adds the job triggers of all job-enabled feature classes.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080013([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // The package is redeployed before the triggers are added, so the triggers call the
            // current package code.
            RedeployJob3Package();

            using (Command cmd = TBConnection.CreateCommand())
            {
                // Only feature classes listed in the job dictionary get job triggers.
                cmd.CommandText = "select d.F_CLASS_NAME from tb_dictionary d where d.F_CLASS_ID in (select j.F_CLASS_ID from tb_job_dictionary j)";
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string fClassName = reader.GetString(0);
                        using (Command recreateCmd = Connection.CreateCommand())
                        {
                            // This name is not schema-qualified, unlike the other procedure calls,
                            // so it resolves in the session's own schema.
                            recreateCmd.CommandText = "Job3.AddTriggers";
                            recreateCmd.CommandType = CommandType.StoredProcedure;
                            var p = new DataParameter("TableName", DbDataType.String, fClassName, ParameterDirection.Input);
                            recreateCmd.Parameters.Add(p);
                            recreateCmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fixes a spelling error in the compound statement name.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080014([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            using (Command cmd = TBConnection.CreateCommand())
            {
                // Only the name with the doubled parenthesis matches, so running this again
                // changes nothing.
                cmd.CommandText = "update tb_rule_def d set d.NAME = 'Compound Statement (AU)' where d.NAME = 'Compound Statement (AU))'";
                cmd.ExecuteNonQuery();
            }

            using (Command cmd = TBConnection.CreateCommand())
            {
                // The column list is extended only while it is still exactly GEOM, which keeps
                // this step repeatable.
                cmd.CommandText = "update tb_rule_def d set d.EXECUTE_COLUMN = 'GEOM,ORIENTATION' where d.ID = 141 and d.EXECUTE_COLUMN = 'GEOM'";
                cmd.ExecuteNonQuery();
            }

            // The triggers are rebuilt after the definition change, so they use the new column
            // list.
            RecreateRuleTriggers(141);
        }

        /// <summary>
        /// Replaces the server-side code of the delete child features rule.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080019([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // The FDO Base FeatureRules tbp file contains the definitions for the FeatureRule
            // plug-ins holding the server-side code for the corresponding feature rules.

            // ================================================================
            // STEP 1) Determine the path to the Base FeatureRule tbp file
            // ================================================================

            // The tbp file is expected in the folder of the assembly containing the TbpFile class.
            var uri = new Uri(typeof(TbpFile).Assembly.Location);
            // A location that is not a local file cannot be used to find the tbp file next to the
            // assembly.
            if (!uri.IsFile)
            {
                throw new NotSupportedException();
            }

            var file = new FileInfo(uri.LocalPath);
            var folder = file.Directory;

            var tbpFile = new FileInfo(Path.Combine(folder.FullName, "Autodesk.Map.IM.BaseFeatureRules.tbp"));

            // ===========================================================
            // STEP 2) Read the TBP file, determine plug-in definitions
            // ===========================================================

            TbpFile tbp = new TbpFile(tbpFile);
            PlugInDefinition featureRuleDefinition = null;
            foreach (PlugInDefinition definition in tbp.GetPlugInDefinitions(PlugInType.FeatureRulePlugIn))
            {
                // This is an exact, case-sensitive match, and the first matching definition wins.
                if (string.Equals("DeleteChildFeaturesRules", definition.ClassName, StringComparison.Ordinal))
                {
                    featureRuleDefinition = definition;
                    break;
                }
            }

            // Without the plug-in the server-side code cannot be replaced, so the update stops.
            if (featureRuleDefinition == null)
            {
                throw new StructureUpdateException(string.Format(Resources.UnableToFindPlugIn,
                                                                 "Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeaturesRules"));
            }

            // ================================================================
            // STEP 3) Create FeatureRulePlugIn and perform server-side update
            // ================================================================

            Assembly assembly = featureRuleDefinition.GetOrLoadAssembly();
            var plugIn = (FeatureRulePlugIn)featureRuleDefinition.CreateInstance(assembly);
            var update = new ReplaceServerSideRuleUpdate(plugIn);
            // The replacement runs on the step's connection, not on this model's own connection.
            update.PerformReplacement(step.Connection);
        }

        /// <summary>
        /// Re-creates the logon trigger to allow DMX to check if the feature locking strategic has been updated.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080022([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployOnLogonTrigger();
        }

        /// <summary>
        /// Fixes an issue saving RuleInfo to a document using Feature Locking, and fixes some affected Batch Update rules.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080023([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployJob3Package();

            // The definition is updated before the triggers are recreated, so they are built from
            // the new definition.
            UpdateRuleDefinition(26); // update the Batch Update rule definition
            RecreateRuleTriggers(26); // re-create triggers
        }

        /// <summary>
        /// Fixes an issue where ELEVATION would sometimes not be set.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version090001([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployJob3Package();
        }

        /// <summary>
        /// Recreates the TB_TMP_MGMT table
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version080030(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            ITable tbTmpMgmt;
            // A temporary TB_TMP_MGMT table is already in the required form and is kept.
            if (Connection.GetSchemaInfo().TryGetTable("TB_TMP_MGMT", out tbTmpMgmt) && tbTmpMgmt.IsTemporary)
            {
                return;
            }

            // The out value is null when no table was found. In that case there is nothing to drop
            // before it is recreated.
            if (tbTmpMgmt != null)
            {
                tbTmpMgmt.Drop(true);
            }

            // The table is recreated from the named statement in the SqlStatements property file.
            this.RecreateObject("SqlStatements", "createTableTB_Tmp_MGMT");
        }

        /// <summary>
        /// Recreates the FID triggers for Oracle documents.
        /// </summary>
        protected override void Version090006(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            // FID triggers are rebuilt for every existing feature class table.
            RedeployFidTriggers();
        }

        /// <summary>
        /// This method will be executed after performing the structure update to version 9.0.10.
        /// </summary>
        /// <param name="sender">
        ///  The source of the event, i.e. the <see cref="XmlBasedStructureVersionEvents"/> class.
        /// </param>
        /// <param name="e">
        /// Contains information about the structure environment (i.e. the live connection).
        /// </param>
        protected override void AfterVersion090010([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // The base work runs first, then the package, then the logon trigger.
            base.AfterVersion090010(sender, e);

            // Reinstalling the job3 trigger package to eliminate 'invalid object' exceptions
            RedeployJob3Package();

            // Re-creates the logon trigger to work around IS_SESSION_VALID returning a false positive
            RedeployOnLogonTrigger();
        }

        /// <summary>
        /// This method will be executed before performing the structure update to version 9.0.12.
        /// </summary>
        /// <param name="sender">
        ///  The source of the event, i.e. the <see cref="XmlBasedStructureVersionEvents"/> class.
        /// </param>
        /// <param name="e">
        /// Contains information about the structure environment (i.e. the live connection).
        /// </param>
        private void BeforeVersion090012([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Each synonym is dropped only if it exists, so repeated runs do no harm.
            DropSynonym("TB_DOCUMENT_VIEW_VIEWPORT");
            DropSynonym("TB_VIEWPORT");

            DropSynonym("TB_DOCUMENT_VIEW_EXPL_GROUP");

            // Ensure to remove cached schema information.
            TBConnection.ClearCachedSchemaInfo();
        }

        private void DropSynonym([NotNull] string synonymName)
        {
            // Both sides are compared in upper case, so the match ignores case.
            using (var cmd = new Command("SELECT s.synonym_name FROM user_synonyms s WHERE upper(s.synonym_name) = :synonymName", TBConnection))
            {
                cmd.Parameters.Add("synonymName", synonymName.ToUpperInvariant());
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        string name = reader.GetString(0);
                        // The name is quoted with embedded quotes doubled, so the stored name is
                        // used exactly as read.
                        using (var dropCommand = new Command(String.Format("DROP SYNONYM \"{0}\"", name.Replace("\"", "\"\"")), TBConnection))
                        {
                            try
                            {
                                dropCommand.ExecuteNonQuery();
                            }
                            catch (SynonymNotExistException)
                            {
                                // ignore
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recreates Rule Text Replace trigger to use new custom field support.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version090014([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            UpdateRuleDefinition(140); // update the Text Replace rule definition
            RecreateRuleTriggers(140); // re-create triggers
        }

        /// <summary>
        /// Recreates Rule Update Custom Fields trigger to use Text Replace custom field support.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version090015([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            UpdateRuleDefinition(35); // update the Batch Update Custom Fields rule definition
            RecreateRuleTriggers(35); // re-create triggers
        }

        /// <summary>
        /// Adds stroke features to the Connect, Suppress-No Connect, and Suppress-Connect Feature Reference rules if not already supported.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version090047([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Add "S" to tb_rule_fclasstype
            int[] ruleDefIds = { 23, 24 }; // Connect, Suppress-No Connect and Suppress-Connect (labeled "Suppress" in rule definition; there are two plugins)
            foreach (var ruleDefId in ruleDefIds)
            {
                using (var command = TBConnection.CreateCommand())
                {
                    // The new ID is the current maximum plus one, or 1 for an empty table. 'S'
                    // adds stroke features to the rule's feature class types.
                    command.CommandText = "INSERT INTO TB_RULE_FCLASSTYPE(id, rule_def_id, f_class_type) VALUES((SELECT NVL(MAX(id), 0) + 1 FROM TB_RULE_FCLASSTYPE), :ruleDefId, 'S')";
                    command.Parameters.Add("ruleDefId", DbDataType.Int64, ruleDefId, ParameterDirection.Input);
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (UniqueConstraintViolatedException)
                    {
                        // ignored (it means a Stroke entry for the specified rule already exists)
                    }
                }
            }
        }

        /// <summary>
        /// Adds new triggers on job3.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version090048([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployJob3Package();
        }

        /// <summary>
        /// Updates the job3 package.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version100009([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployJob3Package();
        }

        /// <summary>
        /// Updates the job triggers.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version100020([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployJobTriggers();
        }

        /// <summary>
        /// Updates the display model functions to accommodate the new documents.
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version100022(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            // The compressed SQL batch is split into statements at "/" separators.
            this.LoadAndExecuteManifestBatchSql(oracleDisplayModelFunctions, "/");
        }

        /// <summary>
        /// Recreates the FID triggers to account for changes in ACTIVE_AT_FLAG handling
        /// </summary>
        protected override void Version100200(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            RedeployFidTriggers();
        }

        /// <summary>
        /// Adds the TB_JOB_LOCKING table and its sequence
        /// </summary>
        protected override void Version100202(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            var schema = Connection.GetSchemaInfo();
            ITable locking;
            // The table is created only when missing, so an existing table and its rows are kept.
            if (!schema.TryGetTable("TB_JOB_LOCKING", out locking))
            {
                IList<IAttribute> jobLockingAttrs = new List<IAttribute>();

                // The numeric columns allow up to 18 digits, and every column is mandatory.
                jobLockingAttrs.Add(schema.CreateAttribute("ID", false, DataType.Long, 18, null, null, null));
                jobLockingAttrs.Add(schema.CreateAttribute("JOB_ID", false, DataType.Long, 18, null, null, null));
                jobLockingAttrs.Add(schema.CreateAttribute("OS_USER", false, DataType.Varchar2, null, null, 100, null));
                jobLockingAttrs.Add(schema.CreateAttribute("SESSION_ID", false, DataType.Long, 18, null, null, null));
                jobLockingAttrs.Add(schema.CreateAttribute("SERIAL_NUMBER", false, DataType.Long, 18, null, null, null));

                // ID is the primary key, under the constraint name TB_JOB_LOCKING_P.
                locking = schema.CreateTable("TB_JOB_LOCKING", jobLockingAttrs, "TB_JOB_LOCKING_P", new[] { jobLockingAttrs[0] }, null);
            }

            var structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
            // The sequence starts at the table's next ID, so values it issues do not clash with
            // rows already present.
            if (!structureSupport.ExistsSequence("TB_JOB_LOCKING_S"))
            {
                var id = locking.GetNextID("ID", Connection.UseIDGreaterThan10000.Ignore);
                structureSupport.CreateSequence("TB_JOB_LOCKING_S", id);
            }
        }

        /// <summary>
        /// Remove constraint from tb_job_template_def (if for some reason it exists)
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version100203(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            // Only foreign key constraints, with type 'R', on TB_JOB_TEMPLATE_DEF are looked up.
            using (var cmd = new Command(String.Format("select constraint_name from user_constraints where " +
                                "table_name = 'TB_JOB_TEMPLATE_DEF' and constraint_type = 'R'"), TBConnection))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        string name = reader.GetString(0);
                        // The constraint name is quoted with embedded quotes doubled, so its exact
                        // stored spelling is used.
                        using (var dropCommand = new Command(String.Format("ALTER TABLE TB_JOB_TEMPLATE_DEF DROP CONSTRAINT \"{0}\"", name.Replace("\"", "\"\"")), TBConnection))
                        {
                            try
                            {
                                dropCommand.ExecuteNonQuery();
                            }
                            catch (ConstraintNotExistException)
                            {
                                // ignore
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Update job triggers to handle topology points
        /// </summary>
        /// <param name="step">
        /// An object holding the data model and connection needed for the update.
        /// </param>
        /// <param name="status">
        /// Status display information.
        /// </param>
        protected override void Version110100([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            RedeployJob3Package();
        }

        /// <summary>
        /// Recreate FID triggers to account for modified rule
        /// </summary>
        protected override void Version110200(SimpleStructureUpdateStep step, IStatusDisplay status)
        {
            RedeployFidTriggers();
        }

        #endregion Update methods
    }
}
