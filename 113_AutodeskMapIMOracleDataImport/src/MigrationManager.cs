/*
 * Migrates data from a source connection into the target document's connection, driven by the
 * TB_MIG_* mapping tables of one config. Run locks the temp directory with a marker file, loads
 * parameters and sets up grants between the two connections. It runs pre SQLs, then turns each
 * active table mapping's column rows into a SELECT, INSERT or UPDATE text and sends it down one of
 * four paths: feature handler, row-by-row table insert, loader files or a plain statement.
 * Statistics and post SQLs follow, and a finally block revokes grants and closes the logs. Helpers
 * share the log and error writers and the error counter, which exist only during Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.OracleDataImport.DbDependent.Base;
using DbSpecific = Autodesk.Map.IM.OracleDataImport.DbDependent.Base.DbSpecific;
using Autodesk.Map.IM.OracleDataImport.Events;
using Autodesk.Map.IM.OracleDataImport.Properties;
using JetBrains.Annotations;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// One instance binds a target document to a source connection. Parameters set through
    /// SetParameter are cleared at the end of each Run, so they must be set again before the next
    /// one.
    /// </summary>
    public class MigrationManager
    {
        #region sub-types

        /// <summary>
        /// Pairs the source and target attribute of one select column and carries the coordinate
        /// transformation, if any, applied to geometry read from that column. Items are kept in
        /// select-list order, because the readers look them up by column position.
        /// </summary>
        [DebuggerDisplay("SourceAttribute: {SourceAttribute.Table.Name,nq}.{SourceAttribute.Name,nq}, TargetAttribute =  {TargetAttribute.Table.Name,nq}.{TargetAttribute.Name,nq}")]
        private class AttributeMigrationItem
        {
            #region .ctr

            /// <summary>
            /// Plain pairing: TransformGeometry stays false and Transformation null, so
            /// GeometryTransformation returns geometry unchanged. Run also creates it with two
            /// nulls as a placeholder for extra select columns.
            /// </summary>
            internal AttributeMigrationItem([CanBeNull] IAttribute sourceAttribute, [CanBeNull] IAttribute targetAttribute)
            {
                SourceAttribute = sourceAttribute;
                TargetAttribute = targetAttribute;
            }

            /// <summary>
            /// Builds its own transformation only when both attributes are geometry, both have a
            /// coordinate system and the two systems are different objects (interface operands
            /// compare by reference). If creating it throws, Transformation stays null. Whenever
            /// Transformation ends up null, TransformGeometry is forced back to false, so identical
            /// systems or missing metadata mean no transformation.
            /// </summary>
            internal AttributeMigrationItem([CanBeNull] IAttribute sourceAttribute, [CanBeNull] IAttribute targetAttribute, bool transformGeometry)
            {
                SourceAttribute = sourceAttribute;
                TargetAttribute = targetAttribute;
                TransformGeometry = transformGeometry;

                if (transformGeometry)
                {
                    // can be transformed
                    if (sourceAttribute != null && targetAttribute != null
                        && sourceAttribute.TopobaseDataType == DataType.Geometry
                        && targetAttribute.TopobaseDataType == DataType.Geometry
                        && sourceAttribute.CoordinateSystem != null 
                        && targetAttribute.CoordinateSystem != null
                        && sourceAttribute.CoordinateSystem != targetAttribute.CoordinateSystem)
                    {
                        try
                        {
                            Transformation = sourceAttribute.CoordinateSystem.GetCoordinateSystemTransformation(targetAttribute.CoordinateSystem);
                        }
                        catch (System.Exception)
                        {
                            // no transformation can be created from the source to the target
                            Transformation = null;
                        }
                    }

                    if (Transformation == null)
                    {
                        // not possible! the source and target attributes cannot be transformed
                        TransformGeometry = false;
                    }
                }
            }

            /// <summary>
            /// Takes a transformation that Run cached for the same coordinate-system pair instead
            /// of creating one. It keeps TransformGeometry as given even when the cached value is
            /// null; GeometryTransformation still returns the geometry unchanged then, because it
            /// checks both members.
            /// </summary>
            internal AttributeMigrationItem([CanBeNull] IAttribute sourceAttribute, [CanBeNull] IAttribute targetAttribute, bool transformGeometry, [CanBeNull] ITransformation csTransformation)
            {
                SourceAttribute = sourceAttribute;
                TargetAttribute = targetAttribute;
                TransformGeometry = transformGeometry;

                if (transformGeometry)
                {
                    Transformation = csTransformation;
                }
            }

            #endregion

            #region properties

            [CanBeNull]
            private IAttribute SourceAttribute { get; set; }

            [CanBeNull]
            private IAttribute TargetAttribute { get; set; }

            internal bool TransformGeometry { get; private set; }

            [CanBeNull]
            internal ITransformation Transformation { get; private set; }

            #endregion

            #region object methods

            /// <inheritdoc />
            public override bool Equals([CanBeNull] object obj)
            {
                // Two items are equal only when they hold the very same source and target
                // attribute objects. The transformation is not compared, and two placeholder items
                // with null attributes are equal.
                AttributeMigrationItem attributeMigrationItem = obj as AttributeMigrationItem;
                if (attributeMigrationItem == null)
                {
                    return false;
                }

                return ReferenceEquals(SourceAttribute, attributeMigrationItem.SourceAttribute) &&
                       ReferenceEquals(TargetAttribute, attributeMigrationItem.TargetAttribute);
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                // XOR of the two attribute hashes, with 0 for a null side, which agrees with
                // Equals. Swapped source and target give the same hash without being equal.
                return (SourceAttribute != null ? SourceAttribute.GetHashCode() : 0) ^
                       (TargetAttribute != null ? TargetAttribute.GetHashCode() : 0);
            }

            #endregion
        }

        #endregion

        #region fields

        /// <summary>
        /// Column name looked for in error messages to identify the failing source row; matched
        /// ignoring case.
        /// </summary>
        private const string FIDColumnName = "FID";
        /// <summary>
        /// Marker in mapping rows for an unmapped source value or target column; column rows using
        /// it on either side are skipped, compared ignoring case.
        /// </summary>
        private const string NullValue = "NULL";

        /// <summary>
        /// Replacement parameters keyed by braced names such as {REGION}. SetParameter and
        /// LoadParameters fill it, InsertParameters applies it, and Run empties it at the end.
        /// </summary>
        private readonly Hashtable _Parameters = new Hashtable();
        /// <summary>
        /// Uppercased names of feature classes whose mappings go through the feature handler even
        /// when USE_API is off.
        /// </summary>
        private readonly List<string> _FeatureHandlerFeatureClassNames = new List<string>();
        /// <summary>
        /// REVOKE statements collected while grants are created at the start of Run; Run's finally
        /// block executes them against the target and the source connection respectively.
        /// </summary>
        private readonly List<string> _RevokeTargetGrants = new List<string>();
        private readonly List<string> _RevokeSourceGrants = new List<string>();
        /// <summary>
        /// Messages gathered by the feature handler event handlers. They reach the log only after
        /// Run has called WaitForCompletion.
        /// </summary>
        private readonly List<string> featureHandlerErrorMessages = new List<string>();
        private readonly List<string> featureHandlerWarningMessages = new List<string>();
        /// <summary>
        /// These argument objects are reused for every raise, so a subscriber that keeps a message
        /// must copy its Value. _infoArgs serves AddInfo, SetInfo and AddWarning alike.
        /// </summary>
        private readonly ProgressBarInfoEventArgs _progressBarArgs = new ProgressBarInfoEventArgs();
        private readonly DisplayInfoEventArgs _infoArgs = new DisplayInfoEventArgs();
        private readonly DisplayInfoEventArgs _errorArgs = new DisplayInfoEventArgs();

        /// <summary>
        /// Holds either an empty string or a path ending in a backslash, as the TempDirectory
        /// setter ensures.
        /// </summary>
        private string _TempDirectory = string.Empty;
        /// <summary>
        /// Number of errors in the current Run. A non-zero value selects the 'done with errors'
        /// status and opens the error file in Notepad.
        /// </summary>
        private int _ErrCount;
        /// <summary>
        /// Receives the features built on the API path. It is the bulk inserter made in the
        /// constructor unless SetFeatureHandler replaced it.
        /// </summary>
        private IFeatureHandler _FeatureHandler;
        /// <summary>
        /// Both DbSpecific fields are filled lazily by the SourceConnectionDbSpecific and
        /// TargetConnectionDbSpecific properties.
        /// </summary>
        private DbSpecific _SourceConnectionDbSpecific;
        private DbSpecific _TargetConnectionDbSpecific;

        #endregion

        #region .ctr

        /// <summary>
        /// Throws on null arguments, and through CanBeInstantiated when the target connection lacks
        /// the required data model version. The default feature handler does array inserts on the
        /// target connection. Its error and warning events feed the message lists that Run reports
        /// once the handler has completed.
        /// </summary>
        public MigrationManager([NotNull] Document targetDocument, [NotNull] Connection sourceConnection)
        {
            if (targetDocument == null) throw new ArgumentNullException(nameof(targetDocument));
            if (sourceConnection == null) throw new ArgumentNullException(nameof(sourceConnection));
            string errorMessage;
            if (!CanBeInstantiated(targetDocument.Connection, out errorMessage))
            {
                throw new InvalidOperationException(errorMessage);
            }

            ExcludedTables = new List<string>();
            TargetDocument = targetDocument;
            SourceConnection = sourceConnection;
            SourceConnectionTools = new ConnectionTools(SourceConnection);
            _FeatureHandler = BulkInserter.Create(targetDocument.Connection, BulkInserter.InsertMethod.ArrayInsert);
            _FeatureHandler.ErrorOccurred += FeatureHandler_ErrorOccurred;
            _FeatureHandler.WarningOccurred += FeatureHandler_WarningOccurred;
            ConfigItems = new ConfigItems(this);
            // Statistics gathering is on by default, but Run still skips it in test mode and for
            // non-Oracle targets.
            GatherSchemaStatistics = true;
        }

        #endregion

        #region events

        /// <summary>
        /// Raised by SetProgressBarValue; a subscriber can set Cancel on the args to make Run stop
        /// at its next check.
        /// </summary>
        public event ProgressBarInfoEventHandler UpdateProgressBar;
        /// <summary>
        /// UpdateInfo carries short status text from SetInfo. UpdateList carries list entries from
        /// AddInfo and AddWarning. Error carries every message passed to AddError.
        /// </summary>
        public event DisplayInfoEventHandler UpdateInfo;
        public event DisplayInfoEventHandler Error;
        public event DisplayInfoEventHandler UpdateList;

        #endregion



        #region public properties
        [NotNull]
        public ConfigItems ConfigItems { get; private set; }

        [NotNull]
        public Document TargetDocument { get; private set; }

        [NotNull]
        public Connection SourceConnection { get; private set; }

        [NotNull]
        public ConnectionTools SourceConnectionTools { get; private set; }

        /// <summary>
        /// Both target accessors read through TargetDocument on every call instead of caching a
        /// value.
        /// </summary>
        [NotNull]
        public ConnectionTools TargetConnectionTools { get { return TargetDocument.ConnectionTools; } }

        [NotNull]
        public Connection TargetConnection { get { return TargetDocument.ConnectionTools.Connection; } }

        [NotNull]
        public string TempDirectory
        {
            get { return _TempDirectory; }
            // Appends a trailing backslash so file paths can be built by plain concatenation; for
            // example C:\Temp becomes C:\Temp\. An empty value stays empty, and Run then stops
            // with a message.
            set
            {
                _TempDirectory = value;
                if ((_TempDirectory.Length > 0) && (_TempDirectory.Substring(_TempDirectory.Length - 1, 1) != "\\"))
                {
                    _TempDirectory = _TempDirectory + "\\";
                }
            }
        }

        /// <summary>
        /// Gets or sets (all uppercase) tables, which are excluded from migration.
        /// </summary>
        public List<string> ExcludedTables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether, the database statistics are gathered when migrating to database.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the database statistics are gathered when migrating to database otherwise, <c>false</c>.
        /// </value>
        public bool GatherSchemaStatistics { get; set; }
        #endregion

        #region public functions
        /// <summary>
        /// Replaces the feature handler and the list of feature classes routed to it. Names are
        /// trimmed and uppercased to match the uppercased target table names in Run. The event
        /// subscriptions made in the constructor stay on the handler they were made on.
        /// </summary>
        public void SetFeatureHandler([NotNull] IFeatureHandler featureHandler, [NotNull] IEnumerable<FeatureClass> featureClasses)
        {
            _FeatureHandlerFeatureClassNames.Clear();
            foreach (FeatureClass featureClass in featureClasses)
            {
                _FeatureHandlerFeatureClassNames.Add(featureClass.Name.Trim().ToUpper());
            }

            _FeatureHandler = featureHandler;
        }


        /// <summary>
        /// Normalizes the name to uppercase wrapped in braces, so ' region ' and '{region}' both
        /// become {REGION}, and overwrites any existing value. Because LoadParameters only adds
        /// missing names, a value set here before Run wins over one stored in TB_MIG_PARAMETER.
        /// </summary>
        public void SetParameter([NotNull] string parameterName, [NotNull] string parameterValue)
        {
            parameterName = parameterName.Trim().ToUpper();
            if (!parameterName.StartsWith("{", StringComparison.Ordinal))
            {
                parameterName = "{" + parameterName;
            }
            if (!parameterName.EndsWith("}", StringComparison.Ordinal))
            {
                parameterName += "}";
            }
            if (_Parameters.ContainsKey(parameterName))
            {
                _Parameters[parameterName] = parameterValue;
            }
            else
            {
                _Parameters.Add(parameterName, parameterValue);
            }

        }

        /// <summary>
        /// Adds each Name/Value row of the config from TB_MIG_PARAMETER and keeps any value already
        /// present. Names are used exactly as stored, without the uppercasing and braces that
        /// SetParameter adds, so they only match placeholders written the same way.
        /// </summary>
        private void LoadParameters(long configId)
        {
            RecordReader recordReader = new RecordReader(TargetDocument.Connection);
            recordReader.Open("select * from TB_MIG_PARAMETER where config_id=" + configId);
            while (recordReader.Read())
            {
                string sName = recordReader.StrValue("Name");
                string sValue = recordReader.StrValue("Value");
                if (!_Parameters.ContainsKey(sName))
                {
                    _Parameters.Add(sName, sValue);
                }
            }

            recordReader.Close();
        }

        /// <summary>
        /// Checks the config table and ensures, that no data is present for the provided config.
        /// </summary>
        /// <param name="configItem">Details of the <see cref="ConfigItem"/> to check.</param>
        /// <returns><c>true</c> if the config has no data in the database, otherwise <c>false</c>.</returns>
        public bool IsConfigEmpty([NotNull] ConfigItem configItem)
        {
            // Checks mapping columns, then domains, then tables, and stops at the first table that
            // has a row for this config id.
            long configId = configItem.Id;

            string sqlStmt = string.Format("select count(*) from {0} where config_id = {1}", "TB_MIG_MAPPING_COLUMN", configId);

            if (TargetConnectionTools.LngValue(sqlStmt) > 0)
            {
                // not empty. (the config has mapping columns)
                return false;
            }

            sqlStmt = string.Format("select count(*) from {0} where config_id = {1}", "TB_MIG_MAPPING_DOMAIN", configId);

            if (TargetConnectionTools.LngValue(sqlStmt) > 0)
            {
                // not empty. (the config has mapping domains)
                return false;
            }

            sqlStmt = string.Format("select count(*) from {0} where config_id = {1}", "TB_MIG_MAPPING_TABLE", configId);

            if (TargetConnectionTools.LngValue(sqlStmt) > 0)
            {
                // not empty. (the config has mapping tables)
                return false;
            }

            // nothing found -> empty. 
            return true;
        }

        /// <summary>
        /// Returns true when a precondition fails or the user cancels; otherwise it returns the
        /// cancel flag from the final config post SQLs. The early exits before the main try block
        /// open no log files. Every exit inside that block still passes through the finally block,
        /// which revokes grants, closes the log and error files and clears the parameters.
        /// </summary>
        public bool Run([NotNull] ConfigItem configItem, bool testmode)
        {
            if (configItem == null) throw new ArgumentNullException(nameof(configItem));
            long configId = configItem.Id;

            DateTime dtstart = DateTime.Now;

            // The three checks below show a message box and return true before any file is
            // written.
            if (TempDirectory.Trim().Length == 0)
            {
                MessageBox.Show(Resources.TempDirectoryNotSet, Resources.Error);
                return true;
            }

            if (!Directory.Exists(TempDirectory))
            {
                MessageBox.Show(string.Format(Resources.PathDoesNotExist, TempDirectory), Resources.Error);
                return true;
            }

            // OracleDataImport.run marks the temp directory as in use. It is created below and
            // removed on every exit from the main try block, so a marker left behind blocks later
            // runs until someone deletes it.
            if (File.Exists(TempDirectory + "OracleDataImport.run"))
            {
                MessageBox.Show(Resources.OtherApplicationIsUsingFolder, Resources.Error);
                return true;
            }


            // Loaded here so that filters and every SQL run below see stored parameters as well as
            // those set through SetParameter.
            LoadParameters(configId);

            // POST_SQL texts of column mappings, collected during the table loop and executed
            // after all tables.
            ArrayList postSQLs = new ArrayList();
            bool cancel = false;

            int rowNo = 0;
            int maxRow = 0;
            StreamWriter sw;

            // Deletes old *.bad, *.log and *.err files and writes the run marker. A read-only
            // directory ends the run here.
            try
            {
                // Löschen der Dateien *.log & *.bad & *.err
                foreach (string fileName in Directory.GetFiles(TempDirectory, "*.bad"))
                {
                    File.Delete(fileName);
                }

                foreach (string fileName in Directory.GetFiles(TempDirectory, "*.log"))
                {
                    File.Delete(fileName);
                }

                foreach (string fileName in Directory.GetFiles(TempDirectory, "*.err"))
                {
                    File.Delete(fileName);
                }

                sw = new StreamWriter(TempDirectory + "OracleDataImport.run", false, Encoding.UTF8);
                sw.WriteLine("*Import is running");
                sw.Close();
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(Resources.TempDirectoryIsreadonly, Resources.Error);
                return true;
            }

            // The log and error files are overwritten on each run. They must be open before any
            // helper that writes to them, such as AddError, is called.
            _ErrCount = 0;
            LogFile = new StreamWriter(TempDirectory + "OracleDataImport.log", false, Encoding.UTF8);
            ErrFile = new StreamWriter(TempDirectory + "OracleDataImport.err", false, Encoding.UTF8);

            _RevokeTargetGrants.Clear();
            _RevokeSourceGrants.Clear();

            try
            {
                // Grants are only set up between two different connections whose database kinds
                // both support them. The REVOKE statements collected here run in the finally
                // block.
                if (!SourceConnectionTools.Connection.Equals(TargetConnectionTools.Connection) &&  SourceConnectionDbSpecific.SupportsGrants() && TargetConnectionDbSpecific.SupportsGrants())
                {
                    SourceConnectionDbSpecific.CreateGrants(this, SourceConnectionTools, TargetConnectionTools, _RevokeTargetGrants);
                    SourceConnectionDbSpecific.CreateGrants(this, TargetConnectionTools, SourceConnectionTools, _RevokeSourceGrants);
                }

                // A cancel during the pre SQLs ends the run before any table is touched.
                cancel = RunSqls("TB_MIG_PRE_SQL", configId);
                if (cancel)
                {
                    RemoveRunFile();
                    return true;
                }

                // The progress maximum is the number of active table mappings plus active column
                // mappings with a POST_SQL. For example, 4 tables and 3 post SQLs give 7 steps:
                // one per table and one per post SQL.
                maxRow = (int)TargetConnectionTools.LngValue("select count(*) from TB_MIG_MAPPING_TABLE where config_id=" + configId + " and active=1");
                int idx = (int)TargetConnectionTools.LngValue("select count(*) from TB_MIG_MAPPING_COLUMN where POST_SQL is not null and ACTIVE =1 and TABLE_ID in (select id from TB_MIG_MAPPING_TABLE where config_id=" + configId + " and active=1)");
                maxRow = maxRow + idx;

                // Mappings with 'NULL' as source or target table are left out, and SEQ fixes the
                // order in which tables are migrated.
                string sqlStmt = "select * from TB_MIG_MAPPING_TABLE where SOURCE_TABLE_NAME!='NULL' and TARGET_TABLE_NAME!='NULL' and config_id=" + configId + " and active=1 order by seq";

                // rs2 is reopened for each table's column mappings while rs1 stays open on the
                // table list.
                RecordReader rs1 = new RecordReader(TargetDocument.Connection);
                RecordReader rs2 = new RecordReader(TargetDocument.Connection);

                rs1.Open(sqlStmt);

                using (TargetDocument.Map.InitiateDrawBurst())
                {
                    ISchemaInfo targetSchemaInfo = TargetDocument.Connection.GetSchemaInfo();
                    ISchemaInfo schemaInfo = SourceConnection.GetSchemaInfo();
                    // Caches one transformation per ordered (source, target) coordinate-system
                    // pair for the whole run, including null for pairs that cannot be transformed.
                    // The finally block below disposes every cached transformation.
                    var dict = new Dictionary<OrderedPair<ICsDescription>, ITransformation>(1);
                    try
                    {
                        while (rs1.Read())
                        {
                            // Only the previous table's progress call can have set cancel here, so
                            // this check stops the loop before the next table starts.
                            if (cancel)
                            {
                                RemoveRunFile();
                                return cancel;
                            }

                            int tableID = rs1.IntValue("ID");
                            string sourceTableName = rs1.StrValue("SOURCE_TABLE_NAME").ToUpper();
                            string targetTableName = rs1.StrValue("TARGET_TABLE_NAME").ToUpper();
                            string filteringClause = rs1.StrValue("FILTER");
                            bool useLoader = rs1.BoolValue("USE_LOADER");
                            bool useDistinct = rs1.BoolValue("USE_DISTINCT");
                            bool useUpdate = rs1.BoolValue("USE_UPDATE");
                            string updateFilteringClause = rs1.StrValue("UPDATE_FILTER");

                            bool useApi = rs1.BoolValue("USE_API");
                            bool isMappingToFeatureClass = true;
                            ITable sourceTable = null;
                            ITable targetTable = null;
                            // A missing source or target table counts as an error, and that
                            // mapping is skipped.
                            if (!schemaInfo.TryGetTable(sourceTableName, out sourceTable))
                            {
                                AddError(string.Format(Resources.SourceTableDoesNotExist, sourceTableName));
                            }
                            else if (!targetSchemaInfo.TryGetTable(targetTableName, out targetTable))
                            {
                                AddError(string.Format(Resources.TargetTableDoesNotExist, targetTableName));
                            }
                            else
                            {
                                // When both connections are Oracle the row-by-row table path is
                                // not used, which leaves the loader, the API or a server-side
                                // statement.
                                if ((TargetConnection.Identifier is ConnectionIdentifier.Oracle) && (SourceConnection.Identifier is ConnectionIdentifier.Oracle))
                                {
                                    isMappingToFeatureClass = false;
                                }

                                // A table goes through the feature handler when USE_API is set or
                                // SetFeatureHandler registered its name, but only if it is a
                                // feature class of the target; otherwise a warning is logged.
                                if (useApi == false)
                                {
                                    useApi = _FeatureHandlerFeatureClassNames.Contains(targetTableName);
                                }

                                if (useApi && !TargetDocument.Connection.FeatureClasses.Contains(targetTableName))
                                {
                                    useApi = false;
                                    AddWarning(string.Format(Resources.WarningTargetTableIsNotAFeatureClassItIsNotSupported, targetTableName));
                                }
                                    
                                // Excluded tables are skipped without advancing the progress bar.
                                if (!ExcludedTables.Contains(targetTableName))
                                {
                                    filteringClause = InsertParameters(filteringClause);
                                    updateFilteringClause = InsertParameters(updateFilteringClause);

                                    // An empty filter becomes (1=1) so that the WHERE clause
                                    // appended later is always valid.
                                    if (filteringClause == string.Empty)
                                    {
                                        filteringClause = "(1=1)";
                                    }

                                    rowNo += 1;

                                    cancel = SetProgressBarValue(rowNo, maxRow);
                                    if (cancel)
                                    {
                                        RemoveRunFile();
                                        return cancel;
                                    }

                                    SetInfo(sourceTableName + " -> " + targetTableName);

                                    // build the insert statement
                                    string insert = string.Empty;
                                    string select = string.Empty;
                                    string sikey = string.Empty;
                                    // select, insert and sikey grow in step, each with a leading
                                    // comma that is stripped once all columns are read.
                                    // attributeMigrationItems receives exactly one item per select
                                    // column, in the same order.
                                    List<AttributeMigrationItem> attributeMigrationItems = new List<AttributeMigrationItem>();

                                    sqlStmt = "select * from TB_MIG_MAPPING_COLUMN where TABLE_ID=" + tableID + " and active=1 order by seq";
                                    rs2.Open(sqlStmt);
                                    while (rs2.Read())
                                    {
                                        string sourceColumnValue = rs2.StrValue("SOURCE_COLUMN_VALUE");
                                        string targetColumnName = rs2.StrValue("TARGET_COLUMN_NAME");
                                        // Keeps the configured target column name in case the
                                        // temporary column replaces it below.
                                        string primaryKeyColumn = targetColumnName;
                                        string targetTmpColumnName = rs2.StrValue("TARGET_TMP_COLUMN_NAME");
                                        long domainMapping = rs2.LngValue("DOMAIN_MAPPING_ID");
                                        string postSql = rs2.StrValue("POST_SQL");

                                        // build a array with all post insert statements
                                        if (!string.IsNullOrEmpty(postSql) && !postSql.StartsWith("--", StringComparison.InvariantCulture))
                                        {
                                            // Post SQLs starting with '--' are treated as disabled
                                            // and never collected.
                                            postSQLs.Add(postSql);
                                        }

                                        // A column mapping that uses the NULL marker on either
                                        // side adds nothing to the statements.
                                        if (!string.Equals(sourceColumnValue, NullValue, StringComparison.InvariantCultureIgnoreCase) && !string.Equals(targetColumnName, NullValue, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // check if the target column has to be created
                                            if (!string.IsNullOrEmpty(targetTmpColumnName))
                                            {
                                                // A missing temporary column is created as a
                                                // 10-digit Int32 column, plus an index named IT2T_
                                                // followed by 25 hex digits of a new GUID, 30
                                                // characters in all. An index failure is ignored; a
                                                // column failure is logged as an error.
                                                if (!TargetConnectionTools.ObjectExists(targetTableName, targetTmpColumnName))
                                                {
                                                    // the target column does not exist - so we will create it
                                                    try
                                                    {
                                                        LogFile.WriteLine("add column " + targetTableName + "." + targetTmpColumnName);
                                                        TargetConnectionTools.DataStructure.AddColumn(targetTableName, targetTmpColumnName, DataType.Int32, 10, 0, false);
                                                        try
                                                        {
                                                            TargetConnectionTools.DataStructure.CreateIndex("IT2T_" + Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, 25), targetTableName, targetTmpColumnName, false);
                                                        }
                                                        catch
                                                        {
                                                            // oracle 8 doesn't support indexes with length larger than 30
                                                        }
                                                    }
                                                    catch (System.Exception excep)
                                                    {
                                                        AddError(sqlStmt);
                                                        AddError("Error:" + excep.Message);
                                                    }
                                                }

                                                //now insert the data
                                                targetColumnName = targetTmpColumnName;
                                            }



                                            // check if we have to look up a value in a domain
                                            if (domainMapping > 0)
                                            {
                                                // Both key types default to NUMBER when the domain
                                                // mapping row is missing.
                                                string domainTableSourceColumnType = "NUMBER";
                                                string domainTableTargetColumnType = "NUMBER";
                                                RecordReader rs = new RecordReader(TargetConnectionTools.Connection);
                                                rs.Open("select * from TB_MIG_MAPPING_DOMAIN where ID=" + domainMapping);
                                                if (rs.Read())
                                                {
                                                    domainTableSourceColumnType = rs.StrValue("SOURCE_KEY_COLUMN_TYPE");
                                                    domainTableTargetColumnType = rs.StrValue("TARGET_KEY_COLUMN_TYPE");
                                                }

                                                rs.Close();

                                                // add all domain values to the decodecondition
                                                Dictionary<string, string> decodePairs = new Dictionary<string, string>();
                                                // Only entries whose old and new keys of the
                                                // configured types are not null are read, in SEQ
                                                // order. String keys are quoted and escaped with
                                                // ToSQLValue; numeric keys are inserted as text.
                                                sqlStmt = "select * from TB_MIG_MAPPING_DOMAIN_ENTRY where (table_ID=" + domainMapping + ")";
                                                if (domainTableSourceColumnType == "NUMBER")
                                                {
                                                    sqlStmt += "and (KEY_NUMERIC_OLD is not null)";
                                                }
                                                else
                                                {
                                                    sqlStmt += "and (KEY_VARCHAR_OLD is not null)";
                                                }

                                                if (domainTableTargetColumnType == "NUMBER")
                                                {
                                                    sqlStmt += "and (KEY_NUMERIC_NEW is not null)";
                                                }
                                                else
                                                {
                                                    sqlStmt += "and (KEY_VARCHAR_NEW is not null)";
                                                }

                                                sqlStmt += " order by seq";
                                                rs.Open(sqlStmt);
                                                while (rs.Read())
                                                {
                                                    string whenPart;
                                                    if (domainTableSourceColumnType == "NUMBER")
                                                    {
                                                        whenPart = rs.StrValue("KEY_NUMERIC_OLD");
                                                    }
                                                    else
                                                    {
                                                        whenPart = "'" + rs.StrValue("KEY_VARCHAR_OLD").ToSQLValue() + "'";
                                                    }

                                                    string thenPart;
                                                    if (domainTableTargetColumnType == "NUMBER")
                                                    {
                                                        thenPart = rs.StrValue("KEY_NUMERIC_NEW");
                                                    }
                                                    else
                                                    {
                                                        thenPart = "'" + rs.StrValue("KEY_VARCHAR_NEW").ToSQLValue() + "'";
                                                    }

                                                    // For a repeated old key, the first entry by SEQ
                                                    // wins.
                                                    if (!decodePairs.ContainsKey(whenPart))
                                                    {
                                                        decodePairs.Add(whenPart, thenPart);
                                                    }
                                                }

                                                rs.Close();

                                                // With entries, the source expression becomes a
                                                // decode expression built by the source connection's
                                                // SQL builder, which maps each old key to its new
                                                // key and anything else to null. For example, with
                                                // 1→10 and 2→20, a source value of 3 becomes null.
                                                // Without entries the raw source expression is kept.
                                                if (decodePairs.Count > 0)
                                                {
                                                    sourceColumnValue = SourceConnection.CreateSqlBuilder().BuildDecodeCondition(sourceColumnValue, decodePairs, "null");
                                                }
                                            }

                                            // The source expression itself is used as the
                                            // attribute name. When nothing is found,
                                            // sourceAttribute stays null and the item gets no
                                            // transformation.
                                            IAttribute sourceAttribute = null;
                                            sourceTable.TryGetAttribute(sourceColumnValue, out sourceAttribute);

                                            // try finding attributes in topobase
                                            IAttribute targetAttribute = null;
                                            // A missing target attribute is only reported as an
                                            // error on the API path; the other paths do not check
                                            // it here.
                                            if (!targetTable.TryGetAttribute(targetColumnName, out targetAttribute))
                                            {
                                                if (useApi)
                                                {
                                                    AddError(string.Format(Resources.ErrorTheTargetAttributeDoesNotExist, targetTableName + "." + targetColumnName));
                                                }
                                            }

                                            // When transformation is requested for a table that
                                            // uses neither the API nor the loader, each geometry
                                            // target column gets a warning.
                                            if (configItem.IsTransformGeometries && !(useApi || useLoader))
                                            {
                                                if (targetAttribute != null && targetAttribute.TopobaseDataType == DataType.Geometry)
                                                {
                                                    AddWarning(string.Format(Resources.WarningCoordinateSystemTransformationIsNotSupported, targetTableName, targetColumnName));

                                                }
                                            }

                                            AttributeMigrationItem attributeMigrationItem;
                                            // A transformation is only considered when geometries
                                            // are to be transformed and both sides are geometry
                                            // attributes with known coordinate systems; otherwise
                                            // a plain item is added.
                                            if (configItem.IsTransformGeometries && targetAttribute != null && targetAttribute.TopobaseDataType == DataType.Geometry &&
                                                sourceAttribute != null && sourceAttribute.CoordinateSystem != null && targetAttribute.CoordinateSystem != null)
                                            {
                                                ITransformation transform;
                                                var csInfo = new OrderedPair<ICsDescription>(sourceAttribute.CoordinateSystem, targetAttribute.CoordinateSystem);
                                                if(dict.TryGetValue(csInfo, out transform))
                                                {
                                                    attributeMigrationItem = new AttributeMigrationItem(sourceAttribute, targetAttribute, configItem.IsTransformGeometries, transform);
                                                }
                                                else
                                                {
                                                    // The first use of a pair creates the transformation
                                                    // and caches it, even when it is null. The error for
                                                    // an impossible transformation is therefore reported
                                                    // once per pair, for the first column that needs it.
                                                    attributeMigrationItem = new AttributeMigrationItem(sourceAttribute, targetAttribute, configItem.IsTransformGeometries);
                                                    dict.Add(csInfo, attributeMigrationItem.Transformation);

                                                    if (attributeMigrationItem.Transformation == null && sourceAttribute.CoordinateSystem != targetAttribute.CoordinateSystem)
                                                    {
                                                        AddError(string.Format(Resources.ErrorTheCoordinateSystemTransformationCannotBeApplied, targetTableName + "." + targetColumnName));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                attributeMigrationItem = new AttributeMigrationItem(sourceAttribute, targetAttribute);
                                            }

                                            attributeMigrationItems.Add(attributeMigrationItem);

                                            // Example: mappings A→X then B→Y give select ',A,B',
                                            // insert ',X,Y' and sikey ',A as X,B as Y'.
                                            select = select + "," + sourceColumnValue;
                                            insert = insert + "," + targetColumnName;
                                            sikey = sikey + "," + sourceColumnValue + " as " + targetColumnName;

                                            // On the API path, a temporary column that replaces a
                                            // non-FID target column adds a constant -1 under the
                                            // original column name. A placeholder item is added
                                            // with it so that item positions stay aligned with the
                                            // select columns.
                                            if (!string.IsNullOrEmpty(targetTmpColumnName) && !string.Equals(primaryKeyColumn, FIDColumnName, StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                if (useApi)
                                                {
                                                    select = select + ",-1";
                                                    attributeMigrationItems.Add(new AttributeMigrationItem(null, null));
                                                    insert = insert + ",-1 as " + primaryKeyColumn;
                                                    sikey = sikey + ",-1 as " + primaryKeyColumn;
                                                }
                                            }
                                        }
                                    }

                                    rs2.Close();

                                    // An empty select means no usable column mapping. insert then
                                    // stays empty, and an error is reported below.
                                    if (!string.IsNullOrEmpty(select))
                                    {
                                        select = select.Substring(1);
                                        insert = insert.Substring(1);
                                        sikey = sikey.Substring(1);
                                        // Update form: 'update USER.T t SET (X,Y) = ( SELECT A,B
                                        // FROM S s WHERE updfilter)', to which the main WHERE
                                        // filter is appended below. The target user name is read
                                        // from an Oracle connection identifier.
                                        if (useUpdate)
                                        {
                                            ConnectionIdentifier.Oracle targetConnection = (ConnectionIdentifier.Oracle)TargetDocument.Connection.Identifier;
                                            insert = "update " + targetConnection.UserName + "." + targetTableName + " t SET (" + insert + ") = ";
                                            insert = insert + "( SELECT " + select;
                                            insert = insert + " FROM " + sourceTableName + " s WHERE " + updateFilteringClause + ")";
                                        }
                                        else if (isMappingToFeatureClass | useLoader | useApi)
                                        {
                                            insert = "select ";
                                            if (useDistinct)
                                            {
                                                insert = insert + " distinct ";
                                            }

                                            insert = insert + sikey + " from " + sourceTableName;
                                        }
                                        else
                                        {
                                            ConnectionIdentifier.Oracle targetConnection = (ConnectionIdentifier.Oracle)TargetDocument.Connection.Identifier;
                                            insert = "INSERT into " + targetConnection.UserName + "." + targetTableName + "(" + insert + ") select ";
                                            if (useDistinct)
                                            {
                                                insert = insert + " distinct ";
                                            }

                                            insert = insert + select + " from " + sourceTableName;
                                        }
                                    }

                                    if (string.IsNullOrEmpty(insert))
                                    {
                                        string msg = string.Format(Resources.MissingColumndefinitionForTable, targetTableName);
                                        AddError(msg);
                                    }
                                    else
                                    {
                                        // Test mode appends AND (1=0), so every statement runs but
                                        // selects no rows.
                                        insert = insert + " Where (" + filteringClause + ")";
                                        if (testmode)
                                        {
                                            insert = insert + " AND (1=0)";
                                        }

                                        // insert parameters
                                        insert = InsertParameters(insert);

                                        DateTime dtstart2 = DateTime.Now;

                                        // Paths are tried in a fixed order: API first, then the
                                        // row-by-row path, then the loader, then the plain
                                        // statement.
                                        if (useApi)
                                        {
                                            InsertWithFeatureHandler(sourceTableName, targetTableName, insert, attributeMigrationItems);
                                        }
                                        else if (isMappingToFeatureClass)
                                        {
                                            InsertNoneFeatureClass(sourceTableName, targetTableName, insert, attributeMigrationItems);
                                        }
                                        else if (useLoader)
                                        {
                                            InsertWithLoader(sourceTableName, targetTableName, insert, attributeMigrationItems);
                                        }
                                        else
                                        {
                                            InsertWithInsertInto(sourceTableName, targetTableName, insert);
                                        }

                                        DateTime dtstop2 = DateTime.Now;
                                        TimeSpan ts2 = dtstop2 - dtstart2;
                                        // Each table's elapsed time is written to the log.
                                        LogFile.WriteLine("-- " + string.Format("{0:T}", ts2));
                                    }
                                }
                            }
                        }

                        rs1.Close();
                    }
                    finally
                    {
                        // Transformations that implement IDisposable are released even when the
                        // table loop throws or returns early.
                        foreach (var trans in dict.Values)
                        {
                            (trans as IDisposable)?.Dispose();
                        }
                    }

                    if (cancel)
                    {
                        RemoveRunFile();
                        return cancel;
                    }

                    SetInfo(Resources.CompleteFeatureInsert);

                    // Waits until the feature handler has processed the queued features, then
                    // reports the warnings and errors it collected.
                    _FeatureHandler.WaitForCompletion();
                    HandleFeatureHandlerWarningAndErrorMessages();
                }

                // Statistics for the target user's schema, with cascade, are gathered only outside
                // test mode, only when enabled and only on Oracle.
                if (!testmode && GatherSchemaStatistics)
                {
                    if (TargetConnection.Identifier is ConnectionIdentifier.Oracle)
                    {
                        SetInfo(Resources.GatherSchemaStatistics);
                        sqlStmt = "begin dbms_stats.gather_schema_stats(ownname => user, cascade => true); end;";
                        TargetConnectionTools.Execute(sqlStmt);
                    }
                }

                SetInfo(Resources.RunningPostSQLs);
                // handle post sqls
                foreach (string postSql in postSQLs)
                {
                    // Each post SQL advances progress past the table steps. Statements that are
                    // empty after parameter substitution are skipped, and a failing statement is
                    // logged as an error without stopping the others.
                    rowNo += 1;
                    cancel = SetProgressBarValue(rowNo, maxRow);
                    if (cancel)
                    {
                        RemoveRunFile();
                        return cancel;
                    }

                    if (!postSql.StartsWith("--", StringComparison.Ordinal))
                    {
                        string tmpsql = InsertParameters(postSql);
                        if (tmpsql.Trim().Length > 0)
                        {
                            try
                            {
                                AddInfo(tmpsql);

                                LogFile.WriteLine(tmpsql);

                                DateTime dtstart2 = DateTime.Now;
                                TargetConnectionTools.Execute(tmpsql);
                                DateTime dtstop2 = DateTime.Now;
                                TimeSpan ts2 = dtstop2 - dtstart2;
                                LogFile.WriteLine("-- " + string.Format("{0:T}", ts2));
                            }
                            catch (System.Exception excep)
                            {
                                string errmsg = tmpsql + "\n" + Resources.Error + ":" + excep.Message;
                                AddError(errmsg);
                            }
                        }
                    }
                }



                // Config post SQLs run last, and their cancel result becomes Run's return value.
                cancel = RunSqls("TB_MIG_POST_SQL", configId);
                RemoveRunFile();
            }
            finally
            {
                // Grants are revoked on every exit from the try block: the target-side list on the
                // target connection and the source-side list on the source connection.
                RevokeGrants(TargetConnectionTools, _RevokeTargetGrants);
                RevokeGrants(SourceConnectionTools, _RevokeSourceGrants);

                // A failure to delete the marker is ignored so that the logs still get closed.
                try
                {
                    RemoveRunFile();
                }
                catch
                {
                    // ignored
                }

                DateTime dtstop = DateTime.Now;
                TimeSpan ts = dtstop - dtstart;

                LogFile.WriteLine(string.Format(Resources.MigrationDoneIn, string.Format("{0:T}", ts) + " (" + dtstart + " -> " + dtstop + ")"));

                // Sets the progress bar to full on every exit.
                SetProgressBarValue(maxRow, maxRow);
                LogFile.Close();
                ErrFile.Close();
                if (cancel)
                {
                    SetInfo(Resources.Cancelled);
                }
                else if (_ErrCount > 0)
                {
                    SetInfo(Resources.DoneWithErrors);
                }
                else
                {
                    SetInfo(Resources.Done);
                }

                // Notepad opens the log in test mode or after errors, and opens the error file
                // after errors.
                if (testmode | _ErrCount > 0)
                {
                    Microsoft.VisualBasic.Interaction.Shell("notepad " + TempDirectory + "OracleDataImport.log", Microsoft.VisualBasic.AppWinStyle.NormalFocus);
                }

                if (_ErrCount > 0)
                {
                    Microsoft.VisualBasic.Interaction.Shell("notepad " + TempDirectory + "OracleDataImport.err", Microsoft.VisualBasic.AppWinStyle.NormalFocus);
                }

                // Parameters from SetParameter and from the database do not carry over to the next
                // Run.
                _Parameters.Clear();
            }

            return cancel;
        }

        /// <summary>
        /// Deletes the run marker if it exists. Run calls it on each early return and again in its
        /// finally block.
        /// </summary>
        private void RemoveRunFile()
        {
            if (File.Exists(TempDirectory + "OracleDataImport.run"))
            {
                File.Delete(TempDirectory + "OracleDataImport.run");
            }
        }

        /// <summary>
        /// Runs the INSERT ... SELECT or UPDATE text in one call on the source connection; the
        /// target table in that text is qualified with the target user name. A failure is logged to
        /// both files and counted, and Run moves on to the next table.
        /// </summary>
        void InsertWithInsertInto([NotNull] string sourceTableName, [NotNull] string targetTableName, [NotNull] string insertStatement)
        {
            try
            {
                AddInfo(Resources.Migrate + " " + targetTableName);
                LogFile.WriteLine(insertStatement);

                SourceConnectionTools.Execute(insertStatement);
            }
            catch (System.Exception excep)
            {
                AddInfo(Resources.Error + ": " + excep.Message);
                LogFile.WriteLine(Resources.Error + ":" + excep.Message);
                ErrFile.WriteLine(insertStatement);
                ErrFile.WriteLine(Resources.Error + ":" + excep.Message);
                _ErrCount += 1;
            }
        }

        /// <summary>
        /// Streams the select result from the source connection into loader files in the temp
        /// directory, then runs the loader against the target table. The loader files are kept when
        /// a bad file appears and deleted otherwise. Any exception is logged and counted and does
        /// not stop the run.
        /// </summary>
        void InsertWithLoader([NotNull] string sourceTableName, [NotNull] string targetTableName, [NotNull] string insertStatement, [NotNull] List<AttributeMigrationItem> attributeMigrationItems)
        {
            try
            {
                AddInfo(string.Format(Resources.InfoTextCreateLoaderFile, targetTableName));
                Table targetTable;
                // A feature class registered on a TBConnection supplies the table definition; any
                // other target is described by a DBTable.
                if (TargetConnection is TBConnection && ((TBConnection)TargetConnection).FeatureClasses.Contains(targetTableName))
                {
                    targetTable = ((TBConnection)TargetConnection).FeatureClasses.Get(targetTableName);
                }
                else
                {
                    targetTable = new DBTable(TargetConnection, targetTableName);
                }

                using (SQLLoaderFiles sqlLoaderFiles = new SQLLoaderFiles(new DirectoryInfo(TempDirectory), targetTable))
                {
                    sqlLoaderFiles.Create();

                    using (Command command = SourceConnection.CreateCommand())
                    {
                        command.CommandText = insertStatement;
                        using (DataReader dataReader = command.ExecuteReader())
                        {
                            // The rows are enumerated lazily, so WriteToDataFile consumes them
                            // while the data reader is still open.
                            IEnumerable<IDictionary<string, object>> rows = FetchRowsOfDataReader(sourceTableName, dataReader, attributeMigrationItems);
                            sqlLoaderFiles.WriteToDataFile(rows);
                        }
                    }
                    
                    sqlLoaderFiles.Close();

                    sqlLoaderFiles.ExecuteSqlLoader(rowsInserted => AddInfo(string.Format(Resources.InfoTextCommitedXRowsToDatabase, rowsInserted.ToString())));

                    // Refresh updates the cached file state, which may date from before the loader
                    // ran.
                    sqlLoaderFiles.BadFile.Refresh();
                    if (sqlLoaderFiles.BadFile.Exists)
                    {
                        string errorMessage = string.Format(Resources.LoaderNotSucessfull, targetTableName);
                        LogFile.WriteLine(errorMessage);
                        ErrFile.WriteLine(errorMessage);
                        _ErrCount += 1;
                        AddInfo(errorMessage);
                    }
                    else
                    {
                        sqlLoaderFiles.Delete();
                    }
                }
            }
            catch (System.Exception excep)
            {
                string outstr = Resources.Error + ": " + excep.Message;
                AddInfo(outstr);
                LogFile.WriteLine(outstr);
                ErrFile.WriteLine(outstr);
                _ErrCount += 1;
            }
        }

        /// <summary>
        /// Lazily yields one dictionary per reader row, keyed by field name. Geometry values arrive
        /// as DatabaseValues, are built into geometries and transformed by the item at the same
        /// position. A geometry that cannot be built is reported with the source FID when one is
        /// found. The row flag is not reset within a row, so that column and every later one in the
        /// row are stored as null.
        /// </summary>
        [NotNull, System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "PLease leave this as a member in the case, that this gets the option to log when an exception occurs while building a geometry")]
        private IEnumerable<IDictionary<string, object>> FetchRowsOfDataReader([NotNull] string sourceTableName, [NotNull] DataReader reader, [NotNull] List<AttributeMigrationItem> attributeMigrationItems)
        {
            var fieldInfo = reader.GetFieldInformation();
            object[] values = new object[reader.FieldCount];

            // Position of an FID or T2T_FID column, searched once at the first geometry failure;
            // -1 when none is found.
            int? fidIndex = null;

            while (reader.Read())
            {
                Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.Ordinal);

                // values is reused for every row; only the per-row dictionary leaves the method.
                reader.GetValues(values);

                bool errorOccuredInThisRow = false;
                for (int i = 0; i < values.Length; ++i)
                {
                    string fullName = fieldInfo[i].Name;

                    if (values[i] as DatabaseValues != null)
                    {
                        try
                        {
                            // The value index i doubles as the mapping-item index, so the select
                            // list must be built in the same order as attributeMigrationItems. A
                            // mapping that adds extra select columns must add a placeholder item
                            // for each, as the ",-1 as" key columns do when the API is used.
                            values[i] = GeometryTransformation(((DatabaseValues)values[i]).BuildGeometry(), attributeMigrationItems[i]);
                        }
                        catch (InvalidConversionException)
                        {
                            if (!fidIndex.HasValue)
                            {
                                fidIndex = -1;
                                if (values.Length == fieldInfo.Length)
                                {
                                    for (int idx = 0; idx < fieldInfo.Length; ++idx)
                                    {
                                        if (FIDColumnName.Equals(fieldInfo[idx].Name, StringComparison.OrdinalIgnoreCase) ||
                                            "T2T_FID".Equals(fieldInfo[idx].Name, StringComparison.OrdinalIgnoreCase))
                                        {
                                            fidIndex = idx;
                                            break;
                                        }
                                    }
                                }
                            }

                            string sourceFID = null;
                            if (fidIndex >= 0)
                            {
                                // The FID value, if any, is appended to the message so the failing
                                // source row can be found.
                                sourceFID = values[fidIndex.Value]?.ToString();
                            }

                            string errorMessage = string.Format(Resources.ErrorMigrateValue, sourceTableName, "GEOM");
                            if (!string.IsNullOrEmpty(sourceFID))
                            {
                                errorMessage += Environment.NewLine + "FID=" + sourceFID;
                            }

                            AddError(errorMessage);
                            errorOccuredInThisRow = true;
                        }
                    }

                    row.Add(fullName, errorOccuredInThisRow ? null : values[i]);
                }

                yield return row;
            }
        }

        /// <summary>
        /// Reads the select from the source connection and creates one target feature per row. It
        /// fills the attributes that exist on the feature class, sets the geometry and hands the
        /// feature to the feature handler. A bad value is reported and the feature is still handed
        /// over; a failure of the whole reader is logged and counted. FeatureClassFinished is
        /// called only after every row has been read.
        /// </summary>
        void InsertWithFeatureHandler([NotNull] string sourceTableName, [NotNull] string targetTableName, [NotNull] string selectStatement, [NotNull] List<AttributeMigrationItem> attributeMigrationItems)
        {
            AddInfo(Resources.Migrate + " " + targetTableName + " " + Resources.InsertViaApi);
            LogFile.WriteLine(selectStatement);

            long i = 0;
            int j = 0;

            FeatureClass targetFeatureClass = TargetDocument.Connection.FeatureClasses.Get(targetTableName);

            RecordReader rs = new RecordReader(SourceConnection);
            try
            {
                rs.Open(selectStatement);

                while (rs.Read())
                {
                    i += 1;
                    j += 1;
                    // The status text shows the row count every 101 rows: j reaches 101 at row
                    // 101, is reset to 0, and reaches 101 again at row 202.
                    if (j > 100)
                    {
                        j = 0;
                        SetInfo(i.ToString());
                    }

                    Feature newFeature = targetFeatureClass.CreateFeature();

                    for (int k = 0; k < rs.FieldCount; ++k)
                    {
                        string columnName = rs.GetName(k);

                        // Source columns without a matching feature attribute, and null values,
                        // are skipped, so the new feature keeps its defaults for them.
                        if (newFeature.Attributes.Contains(columnName))
                        {
                            if (!rs.IsDBNull(k))
                            {
                                try
                                {
                                    switch (rs.DataType(k))
                                    {
                                        case DataType.String:
                                        case DataType.Byte:
                                        case DataType.Int16:
                                        case DataType.Int32:
                                        case DataType.Int64:
                                        case DataType.Single:
                                        case DataType.Double:
                                        case DataType.Boolean:
                                        case DataType.DateTime:
                                            // use database specific types
                                            newFeature.Attributes.Get(columnName).Value = rs.DataReader.GetValue(k);
                                            break;

                                        case DataType.Geometry:
                                            // k indexes the reader's columns and
                                            // attributeMigrationItems by the same position. This
                                            // only lines up while every select column has exactly
                                            // one item. The extra "-1" key columns added for API
                                            // tables get a placeholder item of their own.
                                            newFeature.Geometry = GeometryTransformation(rs.GeometryValue(k), attributeMigrationItems[k]);
                                            break;

                                        default:
                                            newFeature.Attributes.Get(columnName).Value = rs.DataReader.GetValue(k);
                                            break;
                                    }
                                }
                                catch (System.Exception exce)
                                {
                                    string errmsg = string.Format(Resources.ErrorMigrateValue, targetFeatureClass.Name, columnName) + ":" + exce.Message;
                                    // The error names the source row by FID or T2T_FID when the
                                    // select contains one.
                                    if (rs.Contains(FIDColumnName))
                                    {
                                        errmsg += Environment.NewLine + "Fid=" + rs.StrValue(FIDColumnName);
                                    }
                                    else if (rs.Contains("T2T_FID"))
                                    {
                                        errmsg += Environment.NewLine + "Fid=" + rs.StrValue("T2T_FID");
                                    }

                                    AddError(errmsg);
                                }
                            }
                        }
                    }

                    try
                    {
                        // Failures raised by the handler's background work arrive as
                        // BackgroundThreadException, and its inner message is reported.
                        _FeatureHandler.HandleFeature(newFeature);
                    }
                    catch (BackgroundThreadException excep)
                    {
                        AddError(Resources.Error + ":" + excep.InnerException.Message);
                    }
                    catch (System.Exception excep)
                    {
                        AddError(Resources.Error + ":" + excep.Message);
                    }
                }

                rs.Close();
                _FeatureHandler.FeatureClassFinished(targetFeatureClass);
            }
            catch (System.Exception excep)
            {
                AddInfo(Resources.Error + ": " + excep.Message);
                LogFile.WriteLine(Resources.Error + ":" + excep.Message);
                ErrFile.WriteLine(selectStatement);
                ErrFile.WriteLine(Resources.Error + ":" + excep.Message);
                _ErrCount += 1;
            }
        }

        /// <summary>
        /// Copies rows into a plain table one by one: reads the select from the source connection,
        /// fills a new DBTable row for each record and inserts it on the target connection. Unlike
        /// the API path, every non-null column is assigned, so a column missing from the target
        /// fails for each value. Each such failure is reported with FID, T2T_FID, ID or T2T_ID when
        /// the select contains one.
        /// </summary>
        void InsertNoneFeatureClass([NotNull] string sourceTableName, [NotNull] string targetTableName, [NotNull] string selectStatement, [NotNull] List<AttributeMigrationItem> attributeMigrationItems)
        {
            AddInfo(Resources.Migrate + " " + targetTableName + " " + Resources.InsertApi);
            LogFile.WriteLine(selectStatement);

            long i = 0;
            int j = 0;
            DBTable targetTable = new DBTable(TargetConnection, targetTableName);
            RecordReader rs = new RecordReader(SourceConnection);
            try
            {
                rs.Open(selectStatement);

                while (rs.Read())
                {
                    i = i + 1;
                    j = j + 1;
                    if (j > 100)
                    {
                        j = 0;
                        // The status text updates every 101 rows, the same as on the API path.
                        SetInfo(i.ToString());
                    }

                    Row newFeature = targetTable.CreateRow();

                    for (int k = 0; k < rs.FieldCount; ++k)
                    {
                        string columnName = rs.GetName(k);

                        if (!rs.IsDBNull(k))
                        {
                            try
                            {
                                switch (rs.DataType(k))
                                {
                                    case DataType.String:
                                    case DataType.Byte:
                                    case DataType.Int16:
                                    case DataType.Int32:
                                    case DataType.Int64:
                                    case DataType.Single:
                                    case DataType.Double:
                                    case DataType.Boolean:
                                    case DataType.DateTime:
                                        // use database specific types
                                        newFeature.Attributes.Get(columnName).Value = rs.DataReader.GetValue(k);
                                        break;

                                    case DataType.Geometry:
                                        newFeature.Geometry = GeometryTransformation(rs.GeometryValue(k), attributeMigrationItems[k]);
                                        break;

                                    default:
                                        newFeature.Attributes.Get(columnName).Value = rs.DataReader.GetValue(k);
                                        break;
                                }
                            }
                            catch (System.Exception exce)
                            {
                                string errmsg = string.Format(Resources.ErrorMigrateValue, targetTable.Name, columnName) + ":" + exce.Message;
                                if (rs.Contains(FIDColumnName))
                                {
                                    errmsg += Environment.NewLine + "Fid=" + rs.StrValue(FIDColumnName);
                                }
                                else if (rs.Contains("T2T_FID"))
                                {
                                    errmsg += Environment.NewLine + "Fid=" + rs.StrValue("T2T_FID");
                                }
                                else if (rs.Contains("ID"))
                                {
                                    errmsg += Environment.NewLine + "Id=" + rs.StrValue("ID");
                                }
                                else if (rs.Contains("T2T_ID"))
                                {
                                    errmsg += Environment.NewLine + "Id=" + rs.StrValue("T2T_ID");
                                }

                                AddError(errmsg);
                            }
                        }
                    }

                    try
                    {
                        targetTable.InsertRow(ref newFeature);
                    }
                    catch (BackgroundThreadException excep)
                    {
                        AddError(Resources.Error + ":" + excep.InnerException.Message);
                    }
                    catch (System.Exception excep)
                    {
                        AddError(Resources.Error + ":" + excep.Message);
                    }
                }

                rs.Close();
            }
            catch (System.Exception excep)
            {
                AddInfo(Resources.Error + ": " + excep.Message);
                LogFile.WriteLine(Resources.Error + ":" + excep.Message);
                ErrFile.WriteLine(selectStatement);
                ErrFile.WriteLine(Resources.Error + ":" + excep.Message);
                _ErrCount += 1;
            }
        }

        /// <summary>
        /// Returns null for null input, the transformed geometry when the item is flagged and holds
        /// a transformation, and the geometry unchanged otherwise.
        /// </summary>
        [CanBeNull]
        private static Geometry GeometryTransformation([CanBeNull] Geometry geometry, [NotNull] AttributeMigrationItem attributeMigrationitem)
        {
            if (geometry == null)
            {
                return null;
            }

            if (attributeMigrationitem.TransformGeometry && attributeMigrationitem.Transformation != null)
            {
                return attributeMigrationitem.Transformation.Transform(geometry);
            }

            return geometry;
        }

        /// <summary>
        /// Ignores warnings without a feature. The message names the source row by T2T_FID when the
        /// feature has that attribute, otherwise by the target primary key. It is stored for later
        /// output and the warning is marked handled.
        /// </summary>
        private void FeatureHandler_WarningOccurred(object sender, FeatureWarningEventArgs e)
        {
            if (e.Feature == null)
            {
                return;
            }

            string msg = string.Format(Resources.WarningMigrateFeatureToFeatureClass, e.Feature.FeatureClass.Name) + ": " + e.Message;

            if (e.Feature.Attributes.Contains("T2T_FID"))
            {
                msg = msg + System.Environment.NewLine + Resources.FidSourceEquals + e.Feature.Attributes["T2T_FID"].ValueString;
            }
            else
            {
                msg = msg + System.Environment.NewLine + Resources.FidEquals + e.Feature.Attributes.PrimaryKey.ValueString;
            }

            featureHandlerWarningMessages.Add(msg);
            e.Handled = true;
        }

        /// <summary>
        /// Only database exceptions on a known feature are collected and marked handled; all other
        /// errors return here without setting Handled.
        /// </summary>
        private void FeatureHandler_ErrorOccurred(object sender, FeatureErrorEventArgs e)
        {
            // only write errors occurred because of database exceptions
            if (e.Feature == null || !(e.Exception is DatabaseException))
            {
                return;
            }

            string msg = string.Format(Resources.ErrorMigrateFeatureToFeatureClass, e.Feature.FeatureClass.Name) + ": " + e.Message;

            if (e.Feature.Attributes.Contains("T2T_FID"))
            {
                msg = msg + System.Environment.NewLine + Resources.FidSourceEquals + e.Feature.Attributes["T2T_FID"].ValueString;
            }
            else
            {
                msg = msg + System.Environment.NewLine + Resources.FidEquals + e.Feature.Attributes.PrimaryKey.ValueString;
            }

            featureHandlerErrorMessages.Add(msg);
            e.Handled = true;
        }

        /// <summary>
        /// Moves the collected messages into the output, warnings first and then errors, and
        /// empties both lists. Each error adds to _ErrCount through AddError.
        /// </summary>
        private void HandleFeatureHandlerWarningAndErrorMessages()
        {
            if (featureHandlerWarningMessages.Count > 0)
            {
                foreach (string msg in featureHandlerWarningMessages)
                {
                    AddWarning(msg);
                }

                featureHandlerWarningMessages.Clear();
            }

            if (featureHandlerErrorMessages.Count > 0)
            {
                foreach (string msg in featureHandlerErrorMessages)
                {
                    AddError(msg);
                }

                featureHandlerErrorMessages.Clear();
            }
        }

        /// <summary>
        /// Concatenates every SQL_TEXT row of the config in SEQ order with no separator, appends
        /// ';' and splits the text with SqlSplitter, so one statement may span several rows. Each
        /// statement has its parameters substituted and is logged and executed. A failure is
        /// reported as an error and the next statement still runs.
        /// </summary>
        private bool RunSqls([NotNull] string tablename, long configId)
        {
            // true sends statements to the target connection and false to the source; it starts on
            // the target. The pseudo-statements USETARGETCONNECTION and USESOURCECONNECTION, in
            // any letter case, switch it and are not executed.
            bool sourceConnectionSelected = true;


            string sqlStmt = "select SQL_TEXT from " + tablename + " where CONFIG_ID=" + configId + " order by SEQ";
            bool cancel = false;

            StringBuilder sqlBuilder = new StringBuilder();
            RecordReader rs = new RecordReader(TargetDocument.Connection);
            rs.Open(sqlStmt);
            while (rs.Read())
            {
                sqlBuilder.Append(rs.StrValue("SQL_TEXT"));
            }

            rs.Close();
            sqlBuilder.Append(";");

            SqlSplitter splitter = new SqlSplitter();

            ArrayList sqlStatements = splitter.SplitSqls(sqlBuilder.ToString());

            int maxSql = sqlStatements.Count;
            int actSql = 0;
            foreach (string sql in sqlStatements)
            {
                actSql++;

                // Progress counts the statements of this table only, for example 3 of 5. The loop
                // does not stop on cancel; only the value from the last statement is returned.
                cancel = SetProgressBarValue(actSql, maxSql);
                string sqltoexecute = InsertParameters(sql);

                try
                {
                    AddInfo(sqltoexecute);

                    LogFile.WriteLine(sqltoexecute);

                    if (sqltoexecute.Trim().ToUpper() == "USETARGETCONNECTION")
                    {
                        sourceConnectionSelected = true;
                    }
                    else if (sqltoexecute.Trim().ToUpper() == "USESOURCECONNECTION")
                    {
                        sourceConnectionSelected = false;
                    }
                    else
                    {
                        DateTime dtstart = DateTime.Now;
                        if (sourceConnectionSelected)
                        {
                            TargetConnectionTools.Execute(sqltoexecute);
                        }
                        else
                        {
                            SourceConnectionTools.Execute(sqltoexecute);
                        }

                        DateTime dtstop = DateTime.Now;
                        TimeSpan ts = dtstop - dtstart;
                        LogFile.WriteLine("-- " + string.Format("{0:T}", ts));
                    }
                }
                catch (System.Exception excep)
                {
                    string errmsg = sqltoexecute + "\n" + Resources.Error + ":" + excep.Message;
                    AddError(errmsg);
                }
            }

            return cancel;
        }

        /// <summary>
        /// Raises Error, writes the message to both the log and error files and counts it. LogFile
        /// and ErrFile must be open, so it is only usable during Run.
        /// </summary>
        private void AddError([NotNull] string msg)
        {
            _errorArgs.Value = msg;
            if (Error != null)
            {
                Error(this, _errorArgs);
            }

            LogFile.WriteLine(msg);
            ErrFile.WriteLine(msg);
            _ErrCount += 1;
        }

        /// <summary>
        /// Warnings go to the list and the log only and do not count as errors.
        /// </summary>
        private void AddWarning([NotNull] string msg)
        {
            _infoArgs.Value = msg;
            UpdateList?.Invoke(this, _infoArgs);
            LogFile.WriteLine(msg);
        }

        /// <summary>
        /// Replaces {SOURCEUSERNAME} and {TARGETUSERNAME} with the Oracle user names of the
        /// connections, then every stored parameter name with its value, by plain case-sensitive
        /// text replacement. For example, with {REGION}=12, 'REGION_ID={REGION}' becomes
        /// 'REGION_ID=12'. A user-name placeholder for a non-Oracle connection stays as written.
        /// </summary>
        [NotNull]
        private string InsertParameters([NotNull] string value)
        {
            if (SourceConnection.Identifier is ConnectionIdentifier.Oracle)
            {
                ConnectionIdentifier.Oracle orSourceConnectionIdentifier = (ConnectionIdentifier.Oracle)SourceConnection.Identifier;
                value = value.Replace("{SOURCEUSERNAME}", orSourceConnectionIdentifier.UserName);
            }

            if (TargetConnection.Identifier is ConnectionIdentifier.Oracle)
            {
                ConnectionIdentifier.Oracle orTargetConnectionIdentifier = (ConnectionIdentifier.Oracle)TargetDocument.Connection.Identifier;
                value = value.Replace("{TARGETUSERNAME}", orTargetConnectionIdentifier.UserName);
            }

            // Hashtable enumeration order is unspecified, so a value that contains another
            // parameter's name may or may not have that name replaced as well.
            foreach (DictionaryEntry item in _Parameters)
            {
                value = value.Replace(item.Key.ToString(), item.Value.ToString());
            }

            return value;
        }

        /// <summary>
        /// Adds a list entry only; nothing is logged.
        /// </summary>
        internal void AddInfo([NotNull] string value)
        {
            _infoArgs.Value = value;
            UpdateList?.Invoke(this, _infoArgs);
        }

        /// <summary>
        /// Sets the status text only; nothing is logged.
        /// </summary>
        internal void SetInfo([NotNull] string value)
        {
            _infoArgs.Value = value;
            UpdateInfo?.Invoke(this, _infoArgs);
        }
        /// <summary>
        /// Both writers are open only during Run; they are null before the first Run.
        /// </summary>
        internal StreamWriter LogFile { get; private set; }
        internal StreamWriter ErrFile { get; private set; }

        /// <summary>
        /// Created from the source connection on first use and reused afterwards; the target
        /// property below works the same way.
        /// </summary>
        [NotNull]
        internal DbSpecific SourceConnectionDbSpecific
        {
            get
            {
                if (_SourceConnectionDbSpecific == null)
                {
                    _SourceConnectionDbSpecific = DbSpecific.CreateInstance(SourceConnection);
                }
                return _SourceConnectionDbSpecific;
            }
        }
        [NotNull]
        internal DbSpecific TargetConnectionDbSpecific
        {
            get
            {
                if (_TargetConnectionDbSpecific == null)
                {
                    _TargetConnectionDbSpecific = DbSpecific.CreateInstance(TargetConnection);
                }
                return _TargetConnectionDbSpecific;
            }
        }

        /// <summary>
        /// Clamps value to max, so 8 of 7 is shown as 7 of 7, then raises UpdateProgressBar and
        /// returns the Cancel flag of the shared args. Cancel is never reset here, so once a
        /// subscriber sets it, every later call reports cancel unless the subscriber clears it.
        /// </summary>
        internal bool SetProgressBarValue(int value, int max)
        {
            if (value > max)
            {
                value = max;
            }

            _progressBarArgs.value = value;
            _progressBarArgs.max = max;

            if (UpdateProgressBar != null)

                UpdateProgressBar(this, _progressBarArgs);

            return _progressBarArgs.Cancel;
        }

        /// <summary>
        /// Executes each collected REVOKE on the given connection. The statement is split around '
        /// ON ' and ' FROM ' only to get the text shown in the RevokeGrantsFrom message. Failures
        /// go to the log and error files but do not count toward _ErrCount.
        /// </summary>
        internal void RevokeGrants([NotNull] ConnectionTools trgCnTools, [NotNull] IEnumerable<string> revokeList)
        {
            foreach (string revokeGrant in revokeList)
            {
                string grantstmt = revokeGrant;
                string tmpstmt = string.Empty;

                Forms.Tools.StrSplit(ref grantstmt, ref tmpstmt, " ON ");
                Forms.Tools.StrSplit(ref tmpstmt, ref grantstmt, " FROM ");

                AddInfo(string.Format(Resources.RevokeGrantsFrom, tmpstmt));
                LogFile.WriteLine(revokeGrant);
                try
                {
                    trgCnTools.Execute(revokeGrant);
                }
                catch (System.Exception excep)
                {
                    ErrFile.WriteLine(revokeGrant);
                    ErrFile.WriteLine(Resources.Error + ":" + excep.Message);
                    LogFile.WriteLine(Resources.Error + ":" + excep.Message);
                }
            }
        }

        /// <summary>
        /// Requires a version entry for code number (2, 18, 0) on the target connection. Without
        /// it, errorMessage explains why and false is returned; otherwise errorMessage is null.
        /// </summary>
        public static bool CanBeInstantiated([NotNull] TBConnection targetConnection, [CanBeNull] out string errorMessage)
        {
            if (targetConnection == null) throw new ArgumentNullException(nameof(targetConnection));

            Autodesk.Map.IM.Data.Version oracleDataImportExtensions = targetConnection.Versions[new DMCodeNumber(2, 18, 0)];
            if (oracleDataImportExtensions == null)
            {
                errorMessage = Resources.ErrorOracleDataImportExtensionRequired;
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Maps any input color to black.
        /// </summary>
        internal static Color UseColor(Color color)
        {
            return Color.Black;
        }

        #endregion
    }
}
