/*
 * Updates a document database: the target structure comes from a gzip-compressed XML data model
 * embedded in this assembly, and versioned hooks adjust data around it. RunUpdates hands the XML
 * structure updates to the base class, which uses the event handlers from AttachVersionEvents and
 * the steps from GetConventionalUpdateSteps. It then runs the domain table updates through a
 * nested plug-in and writes the version caption. Several hooks fill TB_INFO and the unit tables
 * from DocumentSettings, or from values already in TB_INFO when no settings exist. The connection
 * and settings are set once in the constructor and shared by the hooks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using OffsetSystem = Autodesk.Map.IM.Data.Doc.Lrs.OffsetSystem;
using DbDataType = Autodesk.Map.IM.Data.Provider.DbDataType;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Version = System.Version;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Viewport = Autodesk.Map.IM.Data.Doc.Viewport;
namespace Autodesk.Map.IM.DataModel.DocumentUser
{
    /// <summary>
    /// The data model for a document-specific database.
    /// </summary>
    public class DocumentUserDataModel : BaseDataModel
    {
        /// <summary>
        /// This is the name of the gzip-compressed XML file that contains
        /// the description of the structure of the version item tree.
        /// </summary>
        private const string documentUserDatamodelXmlFileName = "DocumentUser.genx.gz";

        /// <summary>
        /// The base name of the resources of this data model.
        /// </summary>
        private const string documentUserDatamodelResourceFileName = "Autodesk.Map.IM.DataModel.DocumentUser.DocumentUserDBResources";

        /// <summary>
        /// The resource key of the localized text that is written to the columns <c>NAME</c> and <c>CAPTION</c>
        /// of the data model entries in the table <c>TB_EXPLORER_ITEM</c>.
        /// </summary>
        private const string resourceKeyTbExplorerItemNameForDataModel = "cellValueNAME_Data_model";

        /// <summary>
        /// This constant returns the table name <code>TB_JOB</code>.
        /// </summary>
        private const string tableNameTbJob = "TB_JOB";

        /// <summary>
        /// This constant returns the column name <code>DATE_CREATED</code>.
        /// </summary>
        private const string columnNameDateCreated = "DATE_CREATED";

        /// <summary>
        /// Contains the SQL statement that sets missing topic names to the topic IDs.
        /// </summary>
        /// <exclude/>
        private const string updateTbTopicName = "update TB_TOPIC set NAME = ID where NAME is null";

        /// <exclude/>
        private const string updateTbTopicCaption = "update TB_TOPIC set CAPTION = NAME where CAPTION is null";

        /// <exclude/>
        private const string updateTbWorkflowCaption = "update TB_WORKFLOW set CAPTION = NAME where CAPTION is null";

        /// <exclude/>
        private const string copyNameToCaption = "update TB_RPT_REPORT set CAPTION = NAME where CAPTION is null";

        /// <summary>
        /// System-database table holding the explorer group selections of a document view;
        /// AfterVersion090009 reads this document's rows from it and then deletes them.
        /// </summary>
        protected const string tableNameTbDocumentViewExplGroup = "TB_DOCUMENT_VIEW_EXPL_GROUP";

        /// <summary>
        /// System-database table that links document views to viewports; AfterVersion090012 reads
        /// the links of this document's view and deletes them afterwards.
        /// </summary>
        protected const string tableNameTbDocumentViewViewport = "TB_DOCUMENT_VIEW_VIEWPORT";

        /// <summary>
        /// System-database viewport table; AfterVersion090012 joins it with the link table to load
        /// the document's viewports and then deletes those viewports by ID.
        /// </summary>
        protected const string tableNameTbDocumentViewport = "TB_VIEWPORT";

        /// <summary>
        /// Type names before the rename: AfterVersion090012 replaces each Sys name with the
        /// matching Doc name in the tree explorer's cat, node and statement types.
        /// </summary>
        private const string sysViewport = "Autodesk.Map.IM.Data.Sys.Viewport";

        private const string sysViewports = "Autodesk.Map.IM.Data.Sys.Viewports";

        /// <summary>
        /// Type names after the rename, paired with the Sys names above: single viewport maps to
        /// Viewport and the plural to ViewportList.
        /// </summary>
        private const string docViewport = "Autodesk.Map.IM.Data.Doc.Viewport";

        private const string docViewportList = "Autodesk.Map.IM.Data.Doc.ViewportList";

        /// <summary>
        /// Created on the first call to GetResourceManager and returned on later calls, so one
        /// manager serves the instance for its whole life.
        /// </summary>
        private ResourceManager cachedResourceManager;

        /// <summary>
        /// Used by GetLatestDataModelVersion, which needs the model's version information but no
        /// database; on such an instance TBConnection and DocumentSettings stay null.
        /// </summary>
        private DocumentUserDataModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentUserDataModel" /> class.
        /// </summary>
        /// <param name="connection">The database connection to be used by this instance.</param>
        /// <param name="documentSettings">The document settings of the document using this document user data model
        /// or <c>null</c> for data migration.</param>
        /// <param name="log">The logger used to write error and debug informations into.</param>
        protected internal DocumentUserDataModel([NotNull] TBConnection connection, [CanBeNull] IDocumentSettings documentSettings, [CanBeNull] ILogger log)
            : base(connection, log)
        {
            // The hooks in this class read the connection through this property as well as through
            // the base class's Connection.
            this.TBConnection = connection;
            // May be null, as for data migration; then PopulateTbInfo throws, AfterVersion030000
            // writes nothing, and PopulateDocumentUnits and Version100014 fall back to values
            // already stored in TB_INFO or to fixed default units.
            this.DocumentSettings = documentSettings;
        }

        /// <summary>
        /// Gets the connection on which this data model instance operates on.
        /// </summary>
        /// <value>The connection on which this data model instance operates on.</value>
        protected TBConnection TBConnection { get; private set; }

        /// <summary>
        /// Gets the document settings of the document using this document user data model.
        /// </summary>
        /// <value>The document settings of the document using this document user data model.</value>
        [CanBeNull]
        protected IDocumentSettings DocumentSettings { get; private set; }

        /// <summary>
        /// Attaches structure update event handlers to the relevant version events in the specified dictionary.
        /// </summary>
        /// <param name="versionEvents">The dictionary mapping version numbers to the version events.</param>
        protected override void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // Each handler is tied to one exact structure version; the dictionary indexer throws
            // KeyNotFoundException when a version listed here has no entry, so these versions must
            // be present in the dictionary. Before handlers are attached to BeforeStructureUpdate,
            // after handlers to AfterStructureUpdate.
            versionEvents[new Version(3, 0, 0)].AfterStructureUpdate += this.AfterVersion030000;
            versionEvents[new Version(8, 0, 5)].BeforeStructureUpdate += this.BeforeVersion080005;
            versionEvents[new Version(8, 0, 10)].AfterStructureUpdate += this.AfterVersion080010;
            versionEvents[new Version(8, 0, 16)].AfterStructureUpdate += this.AfterVersion080016;
            versionEvents[new Version(8, 0, 27)].BeforeStructureUpdate += this.BeforeVersion080027;
            versionEvents[new Version(9, 0, 7)].BeforeStructureUpdate += this.BeforeVersion090007;
            versionEvents[new Version(9, 0, 9)].AfterStructureUpdate += this.AfterVersion090009;
            versionEvents[new Version(9, 0, 10)].AfterStructureUpdate += this.AfterVersion090010;
            versionEvents[new Version(9, 0, 12)].AfterStructureUpdate += this.AfterVersion090012;
            versionEvents[new Version(10, 0, 5)].AfterStructureUpdate += this.AfterVersion100005;
            versionEvents[new Version(10, 0, 13)].AfterStructureUpdate += this.AfterVersion100013;
        }
        /// <summary>
        /// Gets the set of conventional update steps that need to be performed in this data model class.
        /// </summary>
        /// <value>The set of conventional update steps that need to be performed in this data model class.</value>
        [CanBeNull]
        protected override List<SimpleConventionalUpdateStep> GetConventionalUpdateSteps()
        {
            // One step per version, each pairing the version with a description resource and a
            // method taking the step and a status display. Many entries point at empty protected
            // virtual methods, which a derived data model can override to add work at that
            // version.
            var updateSteps = new List<SimpleConventionalUpdateStep>
            {
                new SimpleConventionalUpdateStep(new Version(8, 0, 3), Properties.Resources.DocumentVersion080003Description, this.Version080003),
                new SimpleConventionalUpdateStep(new Version(8, 0, 4), Properties.Resources.DocumentVersion080004Description, this.Version080004),
                new SimpleConventionalUpdateStep(new Version(8, 0, 7), Properties.Resources.DocumentVersion080007Description, this.Version080007),
                new SimpleConventionalUpdateStep(new Version(8, 0, 13), Properties.Resources.DocumentVersion080013Description, this.Version080013),
                new SimpleConventionalUpdateStep(new Version(8, 0, 14), Properties.Resources.DocumentVersion080014Description, this.Version080014),
                new SimpleConventionalUpdateStep(new Version(8, 0, 19), Properties.Resources.DocumentVersion080019Description, this.Version080019),
                new SimpleConventionalUpdateStep(new Version(8, 0, 21), Properties.Resources.DocumentVersion080021Description, this.Version080021),
                new SimpleConventionalUpdateStep(new Version(8, 0, 22), Properties.Resources.DocumentVersion080022Description, this.Version080022),
                new SimpleConventionalUpdateStep(new Version(8, 0, 23), Properties.Resources.DocumentVersion080023Description, this.Version080023),
                new SimpleConventionalUpdateStep(new Version(8, 0, 30), Properties.Resources.DocumentVersion080030Description, this.Version080030),
                new SimpleConventionalUpdateStep(new Version(9, 0, 1), Properties.Resources.DocumentVersion090001Description, this.Version090001),
                new SimpleConventionalUpdateStep(new Version(9, 0, 2), Properties.Resources.DocumentVersion090002Description, this.Version090002),
                new SimpleConventionalUpdateStep(new Version(9, 0, 3), Properties.Resources.DocumentVersion090003Description, this.Version090003),
                new SimpleConventionalUpdateStep(new Version(9, 0, 4), Properties.Resources.DocumentVersion090004Description, this.Version090004),
                new SimpleConventionalUpdateStep(new Version(9, 0, 5), Properties.Resources.DocumentVersion090005Description, this.Version090005),
                new SimpleConventionalUpdateStep(new Version(9, 0, 6), Properties.Resources.DocumentVersion090006Description, this.Version090006),
                new SimpleConventionalUpdateStep(new Version(9, 0, 8), Properties.Resources.DocumentVersion090008Description, this.Version090008),
                new SimpleConventionalUpdateStep(new Version(9, 0, 13), Properties.Resources.DocumentVersion090013Description, this.Version090013),
                new SimpleConventionalUpdateStep(new Version(9, 0, 14), Properties.Resources.DocumentVersion090014Description, this.Version090014),
                new SimpleConventionalUpdateStep(new Version(9, 0, 15), Properties.Resources.DocumentVersion090015Description, this.Version090015),
                new SimpleConventionalUpdateStep(new Version(9, 0, 45), Properties.Resources.DocumentVersion090045Description, this.Version090045),
                new SimpleConventionalUpdateStep(new Version(9, 0, 46), Properties.Resources.DocumentVersion090046Description, this.Version090046),
                new SimpleConventionalUpdateStep(new Version(9, 0, 47), Properties.Resources.DocumentVersion090047Description, this.Version090047),
                new SimpleConventionalUpdateStep(new Version(9, 0, 48), Properties.Resources.DocumentVersion090001Description, this.Version090048),
                new SimpleConventionalUpdateStep(new Version(10, 0, 1), Properties.Resources.DocumentVersion100001Description, this.Version100001),
                new SimpleConventionalUpdateStep(new Version(10, 0, 8), Properties.Resources.DocumentVersion100008Description, this.Version100008),
                new SimpleConventionalUpdateStep(new Version(10, 0, 9), Properties.Resources.DocumentVersion090001Description, this.Version100009),
                new SimpleConventionalUpdateStep(new Version(10, 0, 10), Properties.Resources.DocumentVersion100010Description, this.Version100010),
                new SimpleConventionalUpdateStep(new Version(10, 0, 11), Properties.Resources.DocumentVersion100011Description, this.Version100011),
                new SimpleConventionalUpdateStep(new Version(10, 0, 12), Properties.Resources.DocumentVersion100012Description, this.Version100012),
                new SimpleConventionalUpdateStep(new Version(10, 0, 14), Properties.Resources.DocumentVersion100014Description, this.Version100014),
                new SimpleConventionalUpdateStep(new Version(10, 0, 15), Properties.Resources.DocumentVersion100015Description, this.Version100015),
                new SimpleConventionalUpdateStep(new Version(10, 0, 16), Properties.Resources.DocumentVersion100016Description, this.Version100016),
                new SimpleConventionalUpdateStep(new Version(10, 0, 17), Properties.Resources.DocumentVersion100017Description, this.Version100017),
                new SimpleConventionalUpdateStep(new Version(10, 0, 19), Properties.Resources.DocumentVersion100019Description, this.Version100019),
                new SimpleConventionalUpdateStep(new Version(10, 0, 20), Properties.Resources.DocumentVersion100020Description, this.Version100020),
                new SimpleConventionalUpdateStep(new Version(10, 0, 21), Properties.Resources.DocumentVersion100021Description, this.Version100021),
                new SimpleConventionalUpdateStep(new Version(10, 0, 22), Properties.Resources.DocumentVersion100022Description, this.Version100022),
                new SimpleConventionalUpdateStep(new Version(10, 0, 23), Properties.Resources.DocumentVersion100023Description, this.Version100023),
                new SimpleConventionalUpdateStep(new Version(10, 0, 24), Properties.Resources.DocumentVersion100024Description, this.Version100024),
                new SimpleConventionalUpdateStep(new Version(10, 2, 0), Properties.Resources.DocumentVersion100200Description, this.Version100200),
                new SimpleConventionalUpdateStep(new Version(10, 2, 1), Properties.Resources.DocumentVersion100201Description, this.Version100201),
                new SimpleConventionalUpdateStep(new Version(10, 2, 2), Properties.Resources.DocumentVersion100202Description, this.Version100202),
                new SimpleConventionalUpdateStep(new Version(10, 2, 3), Properties.Resources.DocumentVersion100203Description, this.Version100203),
                new SimpleConventionalUpdateStep(new Version(11, 1, 0), Properties.Resources.DocumentVersion090001Description, this.Version110100),
                new SimpleConventionalUpdateStep(new Version(11, 2, 0), Properties.Resources.DocumentVersion100200Description, this.Version110200),
            };
            // A new list is built on every call, so a caller may change it without affecting later
            // calls.
            return updateSteps;
        }

        /// <summary>
        /// Gets the reference to the XML data model file (*.genx.gz) and the resource name
        /// for the content of an XML data model that is embedded in the assembly.
        /// </summary>
        /// <param name="xmlDataModelFile">Returns the reference to the XML data model file (*.genx.gz).
        /// This <see cref="System.IO.FileInfo" /> can be <c>null</c> if no file is used.</param>
        /// <param name="assemblyContainingDataModelResource">Returns the assembly that contains the embedded XML
        /// data model identified by the specified resource name.</param>
        /// <param name="fullQualifiedXmlDataModelResourceName">Returns the full-qualified resource name of the
        /// XML data model that is embedded in the assembly.</param>
        protected override void GetReferenceToXmlDataModel(out FileInfo xmlDataModelFile, out Assembly assemblyContainingDataModelResource, out string fullQualifiedXmlDataModelResourceName)
        {
            // No file on disk is used; the model is read from the embedded resource whose name is
            // this class's namespace plus the file name, giving
            // Autodesk.Map.IM.DataModel.DocumentUser.DocumentUser.genx.gz.
            xmlDataModelFile = null;
            var type = typeof(DocumentUserDataModel);
            assemblyContainingDataModelResource = type.Assembly;
            fullQualifiedXmlDataModelResourceName = type.Namespace + "." + documentUserDatamodelXmlFileName;
        }

        /// <summary>
        /// Gets the <see cref="ResourceManager"/> instance that is used
        /// to get the culture-specific resources of the data model.
        /// </summary>
        /// <param name="resourceCulture">The culture which is determined by this data model XML resource.</param>
        /// <returns>The resource manager, or <c>null</c> if the data model does not have a resource.</returns>
        protected override ResourceManager GetResourceManager(out CultureInfo resourceCulture)
        {
            // No specific culture is reported: the out value is null whether the manager comes
            // from the cache or is newly created.
            resourceCulture = null;
            if (this.cachedResourceManager != null)
                return this.cachedResourceManager;

            // The base name must match the embedded resources in this assembly; a ResourceManager
            // loads resource sets lazily, so a wrong name surfaces only when a string is first
            // requested.
            this.cachedResourceManager = new System.Resources.ResourceManager(documentUserDatamodelResourceFileName, typeof(DocumentUserDataModel).Assembly);

            return this.cachedResourceManager;
        }

        /// <summary>
        /// Runs the updates on database to bring a document database to a later release.
        /// </summary>
        /// <param name="oldVersion">The old version number of the database structure.</param>
        /// <param name="status">Reference to the status bar in order to display the status of the update process.
        /// The conventional updates and the domain table updates are weighted 10 : 1.</param>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public override void RunUpdates([NotNull] Version oldVersion, [NotNull] IStatusDisplay status)
        {
            #region Verify the contract of this method's parameters

            if (oldVersion == null)
                throw new ArgumentNullException("oldVersion");
            if (status == null)
                throw new ArgumentNullException("status");

            #endregion Verify the contract of this method's parameters

            // Splits the display into two consecutive tasks weighted 10 to 1, so the structure
            // updates take about 10/11 (roughly 91 %) of the progress range and the domain table
            // updates the remaining 1/11.
            var statusDisplaySequence = new StatusDisplaySequence(status, new[]
            {
                10d,
                1d
            });

            // A cancel requested before anything runs returns without touching the database.
            if (statusDisplaySequence.CancelRequested)
                return;

            // Activates the first, 10-weighted task before the base class runs the structure
            // updates against the sequence.
            statusDisplaySequence.NextTask();

            // First conventional XML based updates
            base.RunUpdates(oldVersion, statusDisplaySequence);

            // Switches to the domain table task; the cancel check after the switch means a cancel
            // during the structure updates skips both the domain tables and the caption update.
            statusDisplaySequence.NextTask();
            if (statusDisplaySequence.CancelRequested)
                return;

            // Then domain tables
            this.RunDomainTableUpdate(oldVersion, statusDisplaySequence);

            // Update version name
            this.SetVersionNumberCaption();
        }

        /// <summary>
        /// Stores the version in database.
        /// </summary>
        /// <param name="updateStep">The update step to store in database.</param>
        protected override void StoreVersionInDatabase([NotNull] SimpleStructureUpdateStep updateStep)
        {
            #region Verify the contract of this method's parameters

            if (updateStep == null)
                throw new ArgumentNullException("updateStep");

            #endregion Verify the contract of this method's parameters

            // The version row must be stored in TB_VERSION; if the schema does not list that
            // table, the step fails with InvalidOperationException.
            ITable tableVersion;
            if (!TBConnection.GetSchemaInfo().TryGetTable("TB_VERSION", out tableVersion))
                throw new InvalidOperationException("Can't find the TB_VERSION table to store the version number.");

            // VERSION_NUMBER receives the step's version formatted through VersionNumber,
            // VERSION_DATE the local time at which the step is stored.
            var columns = new List<IAttribute> { tableVersion.GetAttribute("VERSION_NUMBER"), tableVersion.GetAttribute("VERSION_DATE") };
            var columnValues = new List<object> { ((VersionNumber)updateStep.Version).ToString(), DateTime.Now };

            IAttribute attrId = tableVersion.GetAttribute("ID");

            IAttribute attrCaption;
            // CAPTION is written only when the column exists, and is reset to null for each stored
            // step; RunUpdates writes the final caption through SetVersionNumberCaption after all
            // updates.
            if (tableVersion.TryGetAttribute("CAPTION", out attrCaption))
            {
                columns.Add(attrCaption);
                columnValues.Add(null);
            }

            // The fixed ID 1001 identifies this data model's version row; selecting the constant 1
            // merely tests whether that row exists, so the row is updated if present and inserted
            // otherwise.
            bool recordExists = new Query().Select(Expression.Constant(1, DbDataType.Int32)).From(new QTable(tableVersion)).Where((new QField(attrId) == 1001L)).Execute(this.TBConnection).Any();
            if (recordExists)
            {
                DataParameter parameterId;
                // Builds a parameterized ID condition through the connection's SQL builder, so the
                // update touches only row 1001.
                string conditionString = this.TBConnection.CreateSqlBuilder().BuildSingleCondition("ID", Autodesk.Map.IM.Data.Provider.DbDataType.Int64, 1001L, "id", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attrId), out parameterId);
                tableVersion.Update(columns.ToArray(), columnValues.ToArray(), conditionString, new[] { parameterId });
            }
            else
            {
                // Add ID
                columns.Insert(0, attrId);
                // For the insert, ID and its value go to index 0 of both lists, keeping columns
                // and values aligned position by position.
                columnValues.Insert(0, 1001L);

                tableVersion.Insert(columns.ToArray(), columnValues.ToArray());
            }
        }

        /// <summary>
        /// Populates/Updates the TB_INFO table.
        /// </summary>
        /// <param name="metaTable">The meta table for access to the TB_INFO table.</param>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if the method succeeded, otherwise <c>false</c>.</returns>
        /// <exception cref="InvalidOperationException">No document settings specified.</exception>
        protected virtual bool PopulateTbInfo([NotNull] Infos metaTable, [NotNull] IStatusDisplay status)
        {
            // Unlike PopulateDocumentUnits, this method has no fallback to stored values and fails
            // without settings.
            if (this.DocumentSettings == null)
                throw new InvalidOperationException("Can't populate the TB_INFO table without having the settings.");

            // Results are combined with &=, so every entry is still attempted after one returns
            // false; a false result means a cancel was seen, and once it is set later calls
            // normally return false without writing either.
            bool success = true;
            // Entry 1035 stores the document name as a string; the following entries go through
            // the MeasuringUnit overload and store each unit's enum value as a number.
            success &= this.CreateOrUpdateTbInfoEntry(id: 1035, stringValue: this.DocumentSettings.DocumentName, numericValue: null, parameterName: "DOCUMENT_NAME", commentary: Properties.Resources.TBInfoID1035Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1013, unit: this.DocumentSettings.UnitSettings.LengthUnit, parameterName: "DEFAULT_DISTANCE", commentary: Properties.Resources.TBInfoID1013Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1014, unit: this.DocumentSettings.UnitSettings.AngularUnit, parameterName: "DEFAULT_ANGLE", commentary: Properties.Resources.TBInfoID1014Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1015, unit: this.DocumentSettings.UnitSettings.TemperatureUnit, parameterName: "DEFAULT_TEMPERATURE", commentary: Properties.Resources.TBInfoID1015Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1017, unit: this.DocumentSettings.UnitSettings.AreaUnit, parameterName: "DEFAULT_AREA", commentary: Properties.Resources.TBInfoID1017Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1018, unit: this.DocumentSettings.UnitSettings.VoltageUnit, parameterName: "DEFAULT_VOLTAGE", commentary: Properties.Resources.TBInfoID1018Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1019, unit: this.DocumentSettings.UnitSettings.MassUnit, parameterName: "DEFAULT_MASS", commentary: Properties.Resources.TBInfoID1019Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1021, unit: this.DocumentSettings.UnitSettings.VolumeUnit, parameterName: "DEFAULT_VOLUME", commentary: Properties.Resources.TBInfoID1021Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1022, unit: this.DocumentSettings.UnitSettings.PressureUnit, parameterName: "DEFAULT_PRESSURE", commentary: Properties.Resources.TBInfoID1022Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1023, unit: this.DocumentSettings.UnitSettings.CurrentUnit, parameterName: "DEFAULT_EL_CURRENT", commentary: Properties.Resources.TBInfoID1023Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1024, unit: this.DocumentSettings.UnitSettings.PowerUnit, parameterName: "DEFAULT_EL_POWER", commentary: Properties.Resources.TBInfoID1024Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1025, unit: this.DocumentSettings.UnitSettings.EnergyUnit, parameterName: "DEFAULT_EL_ENERGY", commentary: Properties.Resources.TBInfoID1025Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1026, unit: this.DocumentSettings.UnitSettings.ResistanceUnit, parameterName: "DEFAULT_EL_RESISTANCE", commentary: Properties.Resources.TBInfoID1026Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1027, unit: this.DocumentSettings.UnitSettings.ConductivityUnit, parameterName: "DEFAULT_EL_CONDUCTIVITY", commentary: Properties.Resources.TBInfoID1027Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1028, unit: this.DocumentSettings.UnitSettings.ChargeUnit, parameterName: "DEFAULT_EL_CHARGE", commentary: Properties.Resources.TBInfoID1028Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1029, unit: this.DocumentSettings.UnitSettings.CapacitanceUnit, parameterName: "DEFAULT_EL_CAPACITANCE", commentary: Properties.Resources.TBInfoID1029Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1030, unit: this.DocumentSettings.UnitSettings.InductanceUnit, parameterName: "DEFAULT_EL_INDUCTANCE", commentary: Properties.Resources.TBInfoID1030Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1032, unit: this.DocumentSettings.UnitSettings.ForceUnit, parameterName: "DEFAULT_EL_FORCE", commentary: Properties.Resources.TBInfoID1032Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1033, unit: this.DocumentSettings.UnitSettings.ResistancePerLengthUnit, parameterName: "DEFAULT_EL_RESISTANCE_PER_LENGTH", commentary: Properties.Resources.TBInfoID1033Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1034, unit: this.DocumentSettings.UnitSettings.ForcePerLengthUnit, parameterName: "DEFAULT_EL_FORCE_PER_LENGTH", commentary: Properties.Resources.TBInfoID1034Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1036, unit: this.DocumentSettings.UnitSettings.MassPerLengthUnit, parameterName: "DEFAULT_MASS_PER_LENGTH", commentary: Properties.Resources.TBInfoID1036Commentary, metaTable: metaTable, status: status);
            success &= this.CreateOrUpdateTbInfoEntry(id: 1037, unit: this.DocumentSettings.UnitSettings.TorqueUnit, parameterName: "DEFAULT_TORQUE", commentary: Properties.Resources.TBInfoID1037Commentary, metaTable: metaTable, status: status);

            // Old docs might not have the radiant angle unit set!
            double defaultOrientation = Conversion.BetweenAzimuths(0, MeasuringUnit.RadianClockwise, 0, this.DocumentSettings.UnitSettings.AngularUnit, Math.PI/2);
            // Round to integer value for non radiant angle unit
            if (this.DocumentSettings.UnitSettings.AngularUnit != MeasuringUnit.RadianCounterClockwise && this.DocumentSettings.UnitSettings.AngularUnit != MeasuringUnit.RadianClockwise)
                defaultOrientation = Math.Round(defaultOrientation, 0, MidpointRounding.AwayFromZero);
            // The default orientation is π/2 converted from clockwise radians into the document's
            // angular unit by Conversion.BetweenAzimuths; for any non-radian unit it is rounded to
            // a whole number with midpoints away from zero (e.g. 89.9999 becomes 90), while radian
            // units keep the unrounded value. It is stored as a number under ID 1016.
            success &= this.CreateOrUpdateTbInfoEntry(id: 1016, stringValue: null, numericValue: defaultOrientation, parameterName: "DEFAULT_ORIENTATION", commentary: Properties.Resources.TBInfoID1016Commentary, metaTable: metaTable, status: status);

            // True only if no entry saw a cancel.
            return success;
        }

        /// <summary>
        /// Creates or replaces the meta data table entry for the specified parameters.
        /// </summary>
        /// <param name="id">The ID of the meta data entry to create/update.</param>
        /// <param name="unit">The default unit.</param>
        /// <param name="parameterName">The name parameter of the meta data entry to create/update.</param>
        /// <param name="commentary">The commentary of the meta data entry to create/update.</param>
        /// <param name="metaTable">The meta data table containing the info/geometry/... entry to create or replace.</param>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if the operation was not canceled, otherwise <c>false</c>.</returns>
        [DelegationMethod]
        protected bool CreateOrUpdateTbInfoEntry(long id, MeasuringUnit unit, [NotNull] string parameterName, [CanBeNull] string commentary, [NotNull] Infos metaTable, [NotNull] IStatusDisplay status)
        {
            // Stores the unit as its enum value cast to double in VALUE_NUMBER, with no string
            // value.
            return this.CreateOrUpdateTbInfoEntry(id, null, (double)unit, parameterName, commentary, metaTable, status);
        }

        /// <summary>
        /// Creates or replaces the meta data table entry for the specified parameters.
        /// </summary>
        /// <param name="id">The ID of the meta data entry to create/update.</param>
        /// <param name="defaultUnit">The default unit.</param>
        /// <param name="parameterName">The name parameter of the meta data entry to create/update.</param>
        /// <param name="commentary">The commentary of the meta data entry to create/update.</param>
        /// <param name="unitTypesTable">The table containing the unit types.</param>
        /// <param name="infosMetaTable">The meta data table containing the info/geometry/... entry to create or replace.</param>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if the operation was not canceled, otherwise <c>false</c>.</returns>
        private bool CreateOrUpdateTbInfoEntry(long id, MeasuringUnit defaultUnit, [NotNull] string parameterName, [CanBeNull] string commentary, [NotNull] DBTable unitTypesTable, [NotNull] Infos infosMetaTable, [NotNull] IStatusDisplay status)
        {
            // The passed unit is only a fallback: the unit type of that unit is looked up in
            // TB_UNIT_TYPE and, if the row's ID_MAJOR_UNIT is set, that stored major unit is
            // written instead. Example: passing Meter for ID 1013 while the length type's
            // ID_MAJOR_UNIT holds another unit stores that other unit.
            var majorUnitType = UnitDefinitions.UnitDef(defaultUnit).UnitType;
            // Unit type rows are keyed by the numeric value of the UnitType enum; a missing row,
            // missing column or null value keeps the passed unit.
            Row unitTypeRow = unitTypesTable.GetRow((long)majorUnitType);
            if (unitTypeRow != null)
            {
                Attribute attrMajorUnitId = unitTypeRow.Attributes["ID_MAJOR_UNIT"];
                if (attrMajorUnitId != null)
                {
                    if (attrMajorUnitId.ValueNullableLong.HasValue)
                        defaultUnit = (MeasuringUnit)attrMajorUnitId.ValueNullableLong.Value;
                }
            }

            return this.CreateOrUpdateTbInfoEntry(id, null, (double)defaultUnit, parameterName, commentary, infosMetaTable, status);
        }

        /// <summary>
        /// Creates or replaces the meta data table entry for the specified parameters.
        /// </summary>
        /// <param name="id">The ID of the meta data entry to create/update.</param>
        /// <param name="stringValue">The string value (the value of the column VALUE_CHAR) of the meta data entry to create/update.</param>
        /// <param name="numericValue">The numeric value (the value of the column VALUE_NUMBER) of the meta data entry to create/update.</param>
        /// <param name="parameterName">The name parameter of the meta data entry to create/update.</param>
        /// <param name="commentary">The commentary of the meta data entry to create/update.</param>
        /// <param name="metaTable">The meta data table containing the info/geometry/... entry to create or replace.</param>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if the operation was not canceled, otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="parameterName" /> is <c>null</c> or empty string.</exception>
        /// <exception cref="ArgumentException">Only string value or numeric value may to be set - both is not allowed.</exception>
        protected bool CreateOrUpdateTbInfoEntry(long id, [CanBeNull] string stringValue, double? numericValue, [NotNull] string parameterName, [CanBeNull] string commentary, [NotNull] Infos metaTable, [NotNull] IStatusDisplay status)
        {
            // Both null and empty names raise ArgumentNullException.
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentNullException("parameterName");
            // Supplying a non-empty string and a number together is refused; an empty string
            // counts as no string, so an empty string with a number is accepted.
            if (!string.IsNullOrEmpty(stringValue) && numericValue.HasValue)
                throw new ArgumentException("Set either the string value or the numeric value.", "stringValue");

            // The cancel check comes before any read or write; false is the only result besides
            // true, while errors from the table surface as exceptions.
            if (status.CancelRequested)
                return false;

            // A null result for the ID selects the insert branch; an entry with neither value gets
            // only its name and commentary.
            Info infoEntry = metaTable[id];
            if (infoEntry == null)
            {
                // create
                if (numericValue.HasValue)
                    metaTable.Add(new Info(id, parameterName, numericValue.Value, commentary));
                else if (!string.IsNullOrEmpty(stringValue))
                    metaTable.Add(new Info(id, parameterName, stringValue, commentary));
                else
                    metaTable.Add(new Info(id, parameterName) { Commentary = commentary});
            }
            else
            {
                // update
                infoEntry.Param = parameterName;
                // On update the value columns are kept mutually exclusive: setting one clears the
                // other, and with neither given both become null, so a value of the other type
                // does not survive the update.
                if (numericValue.HasValue)
                {
                    infoEntry.ValueChar = null;
                    infoEntry.ValueNumber = numericValue.Value;
                }
                else if (!string.IsNullOrEmpty(stringValue))
                {
                    infoEntry.ValueChar = stringValue;
                    infoEntry.ValueNumber = null;
                }
                else
                {
                    infoEntry.ValueChar = null;
                    infoEntry.ValueNumber = null;
                }

                // The commentary is replaced too, so a null commentary clears an existing one.
                infoEntry.Commentary = commentary;
                // Changes to an existing entry are written through this Update call.
                infoEntry.Update();
            }

            return true;
        }

        /// <summary>
        /// Gets the SQL SELECT-statement to query the existing system tables in the database connection.
        /// </summary>
        /// <value>The SQL SELECT-statement to query the existing system tables in the database connection.</value>
        [NotNull]
        protected virtual string SystemTablesQuery
        {
            get
            {
                // Lists tables and synonyms whose names start with TB_; the underscore is escaped
                // with a backslash because _ is a single-character wildcard in LIKE, so without
                // ESCAPE a name like TBX... would also match. The table name is selected three
                // times to fill a key, a caption and a plain name column. Version080007 writes
                // this text into TB_EXPLORER_STMT.
                return "SELECT TABLE_NAME as key, TABLE_NAME as caption, TABLE_NAME FROM USER_TABLES WHERE TABLE_NAME like 'TB\\_%' ESCAPE '\\' union select synonym_name as key, synonym_name as caption, synonym_name from user_synonyms WHERE synonym_name like 'TB\\_%' ESCAPE '\\'";
            }
        }
        /// <summary>
        /// Creates a connectionless instance through the private constructor, asks it for the
        /// newest version in its XML model, and disposes it when the using block ends.
        /// </summary>
        [NotNull]
        public static Version GetLatestDataModelVersion()
        {
            using (var model = new DocumentUserDataModel())
            {
                return model.GetLatestVersion();
            }
        }
        #region Domain table updates

        /// <summary>
        /// Performs the update of domain tables in this document structure instance.
        /// </summary>
        /// <param name="oldVersion">The old version number of the database structure.</param>
        /// <param name="status">Reference to the status bar in order to display the status of the update process.</param>
        [BlameCallerForException(typeof(StructureUpdateException))]
        private void RunDomainTableUpdate([NotNull] Version oldVersion, [NotNull] IStatusDisplay status)
        {
            // The domain table phase uses a 0 to 100 scale and is set to its maximum at the end,
            // whether or not any version had domain table work.
            status.Maximum = 100;

            // A fresh graph receives copies of just the versions newer than the old one that list
            // domain tables, so the graph handed to the plug-in carries no other nodes.
            var graph = new VersionGraph();

            foreach (var updateVersion in this.GetVersionGraph().UpdateVersions)
            {
                // Only the versions newer than the old version have to be
                // updated; it is even possible that the end-users intentionally
                // don't update the old domain tables...
                if (updateVersion.Version <= oldVersion)
                    continue;

                // Skip the updates that don't change the domain tables
                if (updateVersion.DomainTables.Count <= 0)
                    continue;

                // Example: updating from 9.0.5 skips 9.0.5 and older, and keeps a newer version
                // such as 9.0.7 only if it lists domain tables; each kept version gets cloned
                // domain table nodes instead of the model's own nodes.
                var filteredVersionNode = new UpdateVersionNode() { Version = updateVersion.Version };
                foreach (var domainTable in updateVersion.DomainTables)
                {
                    filteredVersionNode.DomainTables.Add((DomainTableNode)domainTable.Clone());
                }

                graph.UpdateVersions.Add(filteredVersionNode);
            }

            // With nothing left to update, no second connection is opened.
            if (graph.UpdateVersions.Count > 0)
            {
                var culture = CultureInfo.InvariantCulture;
                // The invariant culture assigned above is overwritten by the out argument, which
                // this class's GetResourceManager sets to null.
                var resourceManager = this.GetResourceManager(out culture);

                // The plug-in works on its own TBConnection built from the same identifier and
                // system connection; the connection and plug-in are disposed when the block ends,
                // also after an exception.
                using (var plugIn = new DomainTableUpdatePlugIn(graph, resourceManager, culture))
                using (var connection = new TBConnection(this.TBConnection.Identifier, this.TBConnection.TBSysConnection))
                {
                    try
                    {
                        // A failure to open is rethrown as StructureUpdateException with the
                        // original exception inside, matching the BlameCallerForException
                        // attribute.
                        connection.Open();
                    }
                    catch (OpenTBConnectionFailedException ex)
                    {
                        throw new StructureUpdateException(Properties.Resources.ExceptionUnableToCreateDefaultDocumentDomainTables, ex);
                    }

                    // Connection and helper are assigned before Init, and the update runs last
                    // with the domain-table status display.
                    plugIn.TBConnection = connection;
                    plugIn.CommonNodeHelper = new CommonNodeHelper();
                    plugIn.Init();
                    plugIn.UpdateDocumentStructure(status);
                }
            }

            status.Value = status.Maximum;
        }


        /// <summary>
        /// Provides the plug-in updater for the domain tables.
        /// </summary>
        private class DomainTableUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
        {
            /// <summary>
            /// The manager and culture of the outer data model, handed back through
            /// GetDataModelResourceManager so the plug-in reads its texts from the DocumentUser
            /// resources.
            /// </summary>
            private readonly ResourceManager resourceManager;
            private readonly CultureInfo resourceCulture;

            internal DomainTableUpdatePlugIn([NotNull] VersionGraph versionGraph, [CanBeNull] ResourceManager resourceManager, [CanBeNull] CultureInfo resourceCulture)
                : base(versionGraph)
            {
                if (versionGraph == null)
                    throw new ArgumentNullException("versionGraph");

                this.resourceManager = resourceManager;
                this.resourceCulture = resourceCulture;
            }

            [CanBeNull]
            protected override ResourceManager GetDataModelResourceManager([CanBeNull] out CultureInfo culture)
            {
                culture = this.resourceCulture;
                return this.resourceManager;
            }
            /// <summary>
            /// Reports 0.0.0 as current, so every version in the filtered graph lies above it;
            /// filtering by the real old version was already done in RunDomainTableUpdate.
            /// </summary>
            [NotNull]
            public override VersionNumber GetCurrentVersion()
            {
                return new VersionNumber(0, 0, 0);
            }

            /// <summary>
            /// The reported date is simply the time of the call.
            /// </summary>
            public override DateTime GetCurrentVersionDate()
            {
                return DateTime.Now;
            }

            /// <summary>
            /// This plug-in reports no data model code.
            /// </summary>
            [CanBeNull]
            public override DMCodeNumber DataModelCode
            {
                get { return null; }
            }

            protected override void SetDataModelCodeVersion(DocumentStructure documentStructure, VersionNumber completedVersion)
            {
                // Nothing to do here, because the document data model code has got only the major and minor version (not the build and revision number)
            }
        }

        #endregion Domain table updates

        /// <summary>
        /// Sets the version number to display.
        /// </summary>
        private void SetVersionNumberCaption()
        {
            // Loads the version rows and writes the latest model caption into row 1001, the row
            // StoreVersionInDatabase maintains; because this runs after all steps, it replaces the
            // null caption each stored step leaves behind.
            var dataModelVersions = new Versions(TBConnection);
            Autodesk.Map.IM.Data.Version version = dataModelVersions[1001L];
            version.Caption = GetLatestDataModelCaption();
            version.Update();
        }

        /// <summary>
        /// Updates the unit types and units table to the unit settings of the specified document.
        /// </summary>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if the method succeeded, otherwise <c>false</c> (<c>false</c> is returned if the
        /// operation was canceled).</returns>
        private bool PopulateDocumentUnits([NotNull] IStatusDisplay status)
        {
            // Both tables are passed down to the helpers, which read TB_UNIT to find a unit's type
            // and write the chosen unit into that type's ID_MAJOR_UNIT in TB_UNIT_TYPE.
            var unitTypesTable = new DBTable(this.TBConnection, "TB_UNIT_TYPE");
            var unitsTable = new DBTable(this.TBConnection, "TB_UNIT");

            bool success = true;
            // With settings, the document's own units are written; without them, the units already
            // stored in TB_INFO are used, with a fixed default for each entry missing there.
            if (this.DocumentSettings != null)
            {
                var settings = this.DocumentSettings.UnitSettings;
                success &= this.UpdateTbUnitType(settings.LengthUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.AngularUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.TemperatureUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.AreaUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.VoltageUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.MassUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.VolumeUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.PressureUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.CurrentUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.PowerUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.EnergyUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.ResistanceUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.ConductivityUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.ChargeUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.CapacitanceUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.InductanceUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.ForceUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.ResistancePerLengthUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.ForcePerLengthUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.MassPerLengthUnit, unitTypesTable, unitsTable, status);
                success &= this.UpdateTbUnitType(settings.TorqueUnit, unitTypesTable, unitsTable, status);
            }
            else
            {
                // Each call pairs a TB_INFO ID with the unit used when that ID has no numeric
                // value, e.g. 1013 falls back to Meter and 1014 to DegreeCounterClockwise.
                var infoMetaTable = new Infos(this.TBConnection);
                success &= this.UpdateTbUnitTypeFromTbInfo(1013, MeasuringUnit.Meter, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1014, MeasuringUnit.DegreeCounterClockwise, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1015, MeasuringUnit.Celsius, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1017, MeasuringUnit.SquareMeter, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1018, MeasuringUnit.Volt, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1019, MeasuringUnit.Gram, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1021, MeasuringUnit.Litre, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1022, MeasuringUnit.Bar, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1023, MeasuringUnit.Ampere, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1024, MeasuringUnit.Watt, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1025, MeasuringUnit.Joule, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1026, MeasuringUnit.Ohm, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1027, MeasuringUnit.Siemens, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1028, MeasuringUnit.Coulomb, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1029, MeasuringUnit.Farad, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1030, MeasuringUnit.Henry, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1032, MeasuringUnit.Newton, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1033, MeasuringUnit.OhmPerMeter, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1034, MeasuringUnit.NewtonPerMeter, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1036, MeasuringUnit.KilogramPerMeter, unitTypesTable, unitsTable, infoMetaTable, status);
                success &= this.UpdateTbUnitTypeFromTbInfo(1037, MeasuringUnit.NewtonMeter, unitTypesTable, unitsTable, infoMetaTable, status);
            }

            // Additionally, the unit types of the units without unit and of the coordinate unit have to be set.
            success &= this.UpdateTbUnitType(MeasuringUnit.Unknown, unitTypesTable, unitsTable, status);
            // These two run on both paths after the document units, so any unit type shared with
            // one of the units set above ends with the unit given here as its major unit.
            success &= this.UpdateTbUnitType(MeasuringUnit.DegreeCounterClockwise, unitTypesTable, unitsTable, status);

            return success;
        }

        /// <summary>
        /// Updates the unit types table identified by the specified key with the specified default unit.
        /// </summary>
        /// <param name="measuringUnit">The measuring unit to set for the unit type corresponding to the specified unit.</param>
        /// <param name="unitTypesTable">The table containing the unit types.</param>
        /// <param name="unitsTable">The table containing the units.</param>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if successful.</returns>
        private bool UpdateTbUnitType(MeasuringUnit measuringUnit, [NotNull] DBTable unitTypesTable, [NotNull] DBTable unitsTable, [NotNull] IStatusDisplay status)
        {
            // A cancel returns false before anything is read; every other path returns true,
            // including when the unit row, its type ID or the type row is missing.
            if (status.CancelRequested)
                return false;

            // TB_UNIT rows are keyed by the numeric MeasuringUnit value; the row's ID_UNIT_TYPE
            // leads to the TB_UNIT_TYPE row whose ID_MAJOR_UNIT is replaced by this unit.
            var unitRow = unitsTable.GetRow((long)measuringUnit);
            if (unitRow != null)
            {
                Attribute attrUnitTypeId = unitRow.Attributes["ID_UNIT_TYPE"];
                if (attrUnitTypeId != null)
                {
                    if (attrUnitTypeId.ValueNullableLong.HasValue)
                    {
                        var unitTypeRow = unitTypesTable.GetRow(attrUnitTypeId.ValueNullableLong.Value);
                        if (unitTypeRow != null)
                        {
                            Attribute attrMajorMeasuringUnit = unitTypeRow.Attributes["ID_MAJOR_UNIT"];
                            if (attrMajorMeasuringUnit != null)
                            {
                                attrMajorMeasuringUnit.Value = (long)measuringUnit;
                                // The type row is written back at once, so each call issues its
                                // own update.
                                unitTypesTable.UpdateRow(ref unitTypeRow, false, false);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the unit types table identified by the specified key with the unit merely read from the
        /// connection's meta data table containing the info/geometry/...
        /// </summary>
        /// <param name="key">The key referencing the unit type to update in the unit types table.</param>
        /// <param name="defaultUnit">The default measuring unit to set to the unit type referenced by key.
        /// This value will be emplaced by the value contained in the meta table's corresponding info
        /// (the one that has the same value as specified by <paramref name="key" />).</param>
        /// <param name="unitTypesTable">The table containing the unit types.</param>
        /// <param name="unitsTable">The table containing the units.</param>
        /// <param name="infosMetaTable">The meta data table containing the info data.</param>
        /// <param name="status">Receives the status infos about the progress of the updates taking place within this method.</param>
        /// <returns><c>true</c> if successful.</returns>
        private bool UpdateTbUnitTypeFromTbInfo(long key, MeasuringUnit defaultUnit, [NotNull] DBTable unitTypesTable, [NotNull] DBTable unitsTable, [NotNull] Infos infosMetaTable, [NotNull] IStatusDisplay status)
        {
            if (status.CancelRequested)
                return false;

            // A TB_INFO entry with a numeric value replaces the default; a missing entry, or one
            // holding only a string, keeps the default.
            var tbInfo = infosMetaTable[key];
            if (tbInfo != null)
            {
                if (tbInfo.ValueNumber.HasValue)
                    defaultUnit = (MeasuringUnit)tbInfo.ValueNumber.Value;
            }

            return this.UpdateTbUnitType(defaultUnit, unitTypesTable, unitsTable, status);
        }

        #region AfterVersions

        /// <summary>
        /// Fills TB_INFO from the document settings after the 3.0.0 structure update; without
        /// settings nothing is written.
        /// </summary>
        protected virtual void AfterVersion030000([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            if (this.DocumentSettings != null)
            {
                var metaTable = new Infos(this.TBConnection);
                this.PopulateTbInfo(metaTable, e.Status);
            }
        }

        /// <summary>
        /// Delegates to ReportUpdate on this instance's connection to replace obsolete method
        /// references in the report tables.
        /// </summary>
        private void Version080003([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            var reportUpdate = new ReportUpdate(this.TBConnection);
            reportUpdate.ReplaceObsoleteMethodsInReportTables();
        }

        /// <summary>
        /// Empty step for 8.0.4; a derived data model can override it to add work at this version.
        /// </summary>
        protected virtual void Version080004([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        /// <summary>
        /// Registered before the 8.0.5 structure update and empty here, so only an override adds
        /// work at that point.
        /// </summary>
        protected virtual void BeforeVersion080005([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
        }

        protected virtual void Version080007([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // update the TB_EXPLORER_STMT.SELECT_STMT ... because the statement became too big (>4000 characters)
            var query = new DBTable(this.Connection, "TB_EXPLORER_STMT");
            // Reads the explorer statement with ID 9; any count other than exactly one row leaves
            // the table unchanged.
            Rows rows = query.GetRows(false, "ID = 9");
            if (rows.Count != 1)
                return;

            var row = rows[0];

            var attr = row.Attributes["SELECT_STMT"];
            if (attr == null)
                return;
            // SystemTablesQuery is virtual, so a derived model can supply another statement; the
            // row is rewritten only when its text differs ignoring case.
            string selectStmt = this.SystemTablesQuery;
            if (!string.Equals(attr.ValueString, selectStmt, StringComparison.OrdinalIgnoreCase))
            {
                attr.Value = selectStmt;
                query.UpdateRow(ref row, false, false);
            }

            return;
        }

        private void AfterVersion080010([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            string translatedCellValue;
            // The localized caption is required: a missing resource key aborts the update with
            // StructureUpdateException rather than writing an empty name.
            if (!this.ResourceTranslator.TryGetLocalizedString(resourceKeyTbExplorerItemNameForDataModel, out translatedCellValue))
                throw new StructureUpdateException(string.Format(Properties.Resources.ExceptionTextNoResourceForKeyFound, resourceKeyTbExplorerItemNameForDataModel));

            var dbtableTbExplorerItem = new DBTable(this.TBConnection, "TB_EXPLORER_ITEM");
            var tbTableTbExplorerItem = new QTable(dbtableTbExplorerItem);

            var queryField = new QField(tbTableTbExplorerItem, "CATEGORY_ID");
            var keyField = new QField(tbTableTbExplorerItem, "KEY");
            // Reused as the out target of both TryGet calls on each row.
            Attribute attrValue = null;
            // Matches explorer items with CATEGORY_ID 1 and KEY '0'; NAME and CAPTION are each set
            // only when the row has that column, and each attribute is written by its own Update
            // call.
            foreach (var row in dbtableTbExplorerItem.GetRows(Condition.Equals(queryField, 1) & Condition.Equals(keyField, '0')))
            {
                if (row.Attributes.TryGet("NAME", out attrValue))
                {
                    attrValue.Value = translatedCellValue;
                    attrValue.Update();
                }

                if (row.Attributes.TryGet("CAPTION", out attrValue))
                {
                    attrValue.Value = translatedCellValue;
                    attrValue.Update();
                }
            }
        }

        protected virtual void Version080013([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080014([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        private void AfterVersion080016([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Fills each empty intersection caption from its name with raw SQL on this connection.
            using (var command = this.TBConnection.CreateCommand())
            {
                // This part will set all captions witch are currently null
                command.CommandText = "update TB_INTERSECTION set CAPTION = NAME where CAPTION is null";
                command.ExecuteNonQuery();
            }
        }

        protected virtual void Version080019([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Nothing was changed here
        }

        /// <summary>
        /// Points the rule definitions with IDs 10 and 11 at the DeleteChildFeaturesRules class,
        /// running on the step's own connection.
        /// </summary>
        protected virtual void Version080021([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Control deletion rules were updated
            using (var statement = new Command("UPDATE tb_rule_def SET classname = 'Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures.DeleteChildFeaturesRules' WHERE id IN (10, 11)", step.Connection))
            {
                statement.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Empty step for 8.0.22, kept as an override point.
        /// </summary>
        protected virtual void Version080022([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080023([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void BeforeVersion080027([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            var status = e.Status;
            // The progress range has two steps: reading the duplicates and deleting them.
            status.Maximum = 2;
            status.Minimum = 0;
            if (status.CancelRequested)
                return;

            status.Status = Properties.Resources.ProgressInfoFetchDuplicates;

            Autodesk.Map.IM.Collections.Generic.HashSet<long> duplicatesId;
            using (var command = TBConnection.CreateCommand())
            {
                status.PerformStep();

                // The container names are read in reader order; duplicate detection below depends
                // on that order.
                command.CommandText = "select ID, Name from TB_FCONT";
                var names = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                duplicatesId = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Names are compared ignoring case with the invariant culture; Put returns
                        // false for a name already seen, so the first row with a name is kept and
                        // each later one is collected. Example: rows (1,'Main'), (2,'MAIN'),
                        // (3,'Other') give duplicate ID 2.
                        if (!names.Put(reader.GetString(1)))
                            duplicatesId.Add(reader.GetInt64(0));
                    }
                }
            }

            status.Status = Properties.Resources.ProgressInfoDeleteDuplicates;

            using (var transaction = TBConnection.BeginTransaction())
            {
                // The deletions are committed together after the loop over all duplicate IDs.
                status.PerformStep();

                foreach (long id in duplicatesId)
                {
                    using (var command = TBConnection.CreateCommand())
                    {
                        // First, the map cont foreign key relations have to be deleted.
                        command.Parameters.Add("id", id);

                        // Child rows go first: menu item user group restrictions, then menu items,
                        // then profile restrictions, and finally the container row, so no
                        // remaining row refers to a deleted one. The :id parameter is bound once
                        // and reused by all four statements.
                        string commandText = "delete from TB_FCONT_MENU_ITEM_UG_RESTR where fcont_menu_item_id in\r\n(select id from TB_FCONT_MENU_ITEM where fcont_id in\r\n(select id from tb_fcont where id = :id))";
                        command.CommandText = commandText;
                        command.ExecuteNonQuery();

                        commandText = "delete from TB_FCONT_MENU_ITEM where fcont_id in\r\n(select id from tb_fcont where id = :id)";
                        command.CommandText = commandText;
                        command.ExecuteNonQuery();

                        commandText = "delete from TB_FCONT_FC_PROFILE_RESTR where fcont_id in\r\n(select id from tb_fcont where id = :id)";
                        command.CommandText = commandText;
                        command.ExecuteNonQuery();

                        commandText = @"delete from tb_fcont where id = :id";
                        command.CommandText = commandText;
                        command.ExecuteNonQuery();
                    }
                }

                transaction.Commit();
            }

            status.Value = status.Maximum;
        }

        protected virtual void Version080030([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            ITable table;
            // Drops TB_TMP_MGMT when the schema lists it and does nothing otherwise.
            if (this.Connection.GetSchemaInfo().TryGetTable("TB_TMP_MGMT", out table))
                table.Drop(true);
        }

        /// <summary>
        /// Empty step for 9.0.1; overriding it adds work at this version.
        /// </summary>
        protected virtual void Version090001([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090002([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090003([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090004([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            ISchemaInfo schemaInfo = this.Connection.GetSchemaInfo();
            ITable table;
            // A missing table or column is logged as an error and the step ends without failing
            // the update.
            if (!schemaInfo.TryGetTable(tableNameTbJob, out table))
            {
                Log.Log(LogLevel.Error, Properties.Resources.ErrorTextCantFindTableToUpdateColumnsDefaultValue, tableNameTbJob, columnNameDateCreated);
                return;
            }

            IAttribute attribute;
            if (!table.TryGetAttribute(columnNameDateCreated, out attribute))
            {
                Log.Log(LogLevel.Error, Properties.Resources.ErrorTextCantFindColumnToUpdateItsDefaultValue, tableNameTbJob, columnNameDateCreated);
                return;
            }

            // Redefines DATE_CREATED with the same name, nullability, type, precision, scale and
            // size, but with the server's current timestamp as default, then alters the column in
            // place.
            var timeStamp = schemaInfo.GetServerTimeStamp(TimeStampType.ServerDateTime);
            var newAttribute = schemaInfo.CreateAttribute(attribute.Name, attribute.Nullable, attribute.TopobaseDataType, attribute.Precision, attribute.Scale, attribute.Size, timeStamp);
            attribute.Alter(newAttribute, false, false, true);
        }

        protected virtual void Version090005([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            string docName = null;
            Documents docs = TBConnection.TBSysConnection.Documents;
            // The document name comes from the system connection's document whose connection
            // identifier matches this database; a missing document list or document ends the step
            // with nothing written.
            if (docs == null)
                return;
            Document document = docs.GetDocumentByConnectionIdentifier(this.TBConnection.Identifier);
            if (document == null)
                return;

            docName = document.Name;

            var metaTable = new Infos(TBConnection);
            // Writes the name through the same helper as PopulateTbInfo, replacing any stored
            // value of entry 1035.
            CreateOrUpdateTbInfoEntry(id: 1035, stringValue: docName, numericValue: null, parameterName: "DOCUMENT_NAME", commentary: Properties.Resources.TBInfoID1035Commentary, metaTable: metaTable, status: status);
        }

        protected virtual void Version090006([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void BeforeVersion090007([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // The three statements run in order: topic names are filled from IDs first, so the
            // caption copy that follows sees them and a topic with neither name nor caption ends
            // with both set to its ID; workflow captions come last.
            using (var command = base.Connection.CreateCommand())
            {
                command.CommandText = updateTbTopicName;

                command.FixWhiteSpaceInCommandText();

                command.ExecuteNonQuery();
            }
            using (var command = base.Connection.CreateCommand())
            {
                command.CommandText = updateTbTopicCaption;

                command.FixWhiteSpaceInCommandText();

                command.ExecuteNonQuery();
            }
            using (var command = base.Connection.CreateCommand())
            {
                command.CommandText = updateTbWorkflowCaption;

                command.FixWhiteSpaceInCommandText();

                command.ExecuteNonQuery();
            }
        }

        protected virtual void Version090008([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        private void AfterVersion090009([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Collects explorer group view settings: with a document they come from the system
            // database and the source rows are removed; without one, a default view is added for
            // each explorer group that has none.
            var treeGroupViewList = new TreeGroupViewList(TBConnection);
            // A null document list is handled the same as finding no matching document.
            var document = (this.TBConnection.TBSysConnection.Documents == null) ? null : TBConnection.TBSysConnection.Documents.GetDocumentByConnectionIdentifier(this.TBConnection.Identifier);

            if (document != null)
            {
                // First of all,  we exit if the document id does not exist in the TB_DOCUMENT_VIEW record set
                var tableDocView = new QTable("TB_DOCUMENT_VIEW");
                var fieldId = new QField(tableDocView, "ID");
                var fieldDocId = new QField(tableDocView, "DOCUMENT_ID");
                var queryDocView = new Query();
                queryDocView
                    .Select(fieldId)
                    .From(tableDocView)
                    .Where(fieldDocId == document.ID);
                IList<Record> recordsTableDocview = null;
                try
                {
                    recordsTableDocview = queryDocView.Execute(TBConnection.TBSysConnection).ToList();
                }
                catch (TableViewNotExistsException)
                {
                    return; // special case: no document databases yet
                }

                // Exactly one document view is required; zero or several end the handler.
                if (recordsTableDocview == null || recordsTableDocview.Count != 1)
                    return;

                var docViewId = recordsTableDocview[0].GetGuid(0);

                // Second, we get the explorergroups already available in the TB_DOCUMENT_VIEW_EXPL_GROUP
                // for the document id (it might be empty or not)

                var tableDocViewExplGroup = new QTable(tableNameTbDocumentViewExplGroup);
                var fieldDocviewId = new QField(tableDocViewExplGroup, "DOCUMENT_VIEW_ID");
                var fieldEgroupId1 = new QField(tableDocViewExplGroup, "EXPLORER_GROUP_ID");
                var fieldSelected = new QField(tableDocViewExplGroup, "SELECTED");
                var fieldUserId = new QField(tableDocViewExplGroup, "USER_ID");
                var queryExPlgroups1 = new Query();
                queryExPlgroups1
                    .Select(fieldEgroupId1, fieldSelected, fieldUserId)
                    .From(tableDocViewExplGroup)
                    .Where(fieldDocviewId == docViewId);

                IList<Record> recordsExplgroups1 = queryExPlgroups1.Execute(TBConnection.TBSysConnection).ToList();
                // When the view has explorer group rows, each becomes a TreeGroupView from the
                // group ID, SELECTED converted to bool and the user GUID; the rows are then
                // deleted by document view ID. With no rows the handler ends without adding
                // defaults.
                if (recordsExplgroups1 != null && recordsExplgroups1.Count != 0)
                {
                    TreeGroupView groupView;
                    // We create a new TreeGroupViewList instance, which will contain all TreeGroupViews retrieved from the previous query
                    foreach (var record in recordsExplgroups1)
                    {
                        groupView = new TreeGroupView(TBConnection, record.GetInt64(0).Value, Convert.ToBoolean(record.GetValue(1)), record.GetGuid(2));
                        treeGroupViewList.Add(groupView);
                    }

                    // Finally, we delete from TB_DOCUMENT_VIEW_EXPL_GROUP the previously retrieved TreeGroupViews
                    var table = new DBTable(TBConnection.TBSysConnection, tableNameTbDocumentViewExplGroup);
                    // The view GUID is passed as a string parameter to the delete condition.
                    DataParameter[] parameters1 = { new DataParameter("DocViewId", DbDataType.String, docViewId.ToString(), ParameterDirection.Input) };
                    table.DeleteRows("DOCUMENT_VIEW_ID =:DocViewId", parameters1);
                    return;
                }
            }
            else
            {
                // Without a document, a tree group view is created for each explorer group that has none.
                var explGroups = new DBTable(TBConnection, "TB_EXPLORER_GROUP");
                // The first group lacking a view gets a selected view and later ones unselected
                // views, all with an empty GUID as user.
                bool first = true;
                Attribute attrId = null;
                foreach (var explGroupRow in explGroups)
                {
                    if (explGroupRow.Attributes.TryGet("ID", out attrId))
                    {
                        // The list indexer returns the views for this group ID; an empty result
                        // triggers creation of a view.
                        var treeGroupViews = treeGroupViewList[attrId.ValueLong];
                        if (treeGroupViews.Count == 0)
                        {
                            // In case no tree group view exists for this explorer group, a tree group view is created (in-memory).
                            treeGroupViewList.Add(new TreeGroupView(TBConnection, attrId.ValueLong, first, Guid.Empty));
                            first = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves rows from JOB_SWITCH into TB_JOB_SWITCH; without a JOB_SWITCH table there is
        /// nothing to move.
        /// </summary>
        protected virtual void AfterVersion090010([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            ISchemaInfo schemaInfo = this.Connection.GetSchemaInfo();
            ITable tableJobSwitch;
            if (!schemaInfo.TryGetTable("JOB_SWITCH", out tableJobSwitch))
                return;

            // Keyed by the dotted address string, so several rows producing the same address
            // collapse and the last one read wins.
            var ips = new Dictionary<string, KeyValuePair<DateTime, long>>();
            var select = new Query();
            var records = select.Select(new QField("IP"), new QField("LEASE"), new QField("JOB_ID")).From(new QTable(tableJobSwitch)).Execute(Connection);
            foreach (var record in records)
            {
                // The Value accesses throw InvalidOperationException on a null column, so a null
                // IP, LEASE or JOB_ID aborts the move.
                long integer = record.GetInt64(0).Value;
                DateTime lease = record.GetDateTime(1).Value;
                long job = record.GetInt64(2).Value;

                int[] integerParts = new int[4];
                for (int i = 0; i < integerParts.Length; i++)
                {
                    // The numeric IP is cut into four groups of three decimal digits, lowest
                    // first, and printed in reverse. Example: 192168001010 gives parts 10, 1, 168,
                    // 192 and the string 192.168.1.10.
                    integerParts[i] = (int)(integer % 1000);
                    integer = integer / 1000;
                }

                string ip = string.Format("{0}.{1}.{2}.{3}", integerParts[3], integerParts[2], integerParts[1], integerParts[0]);

                ips[ip] = new KeyValuePair<DateTime, long>(lease, job);
            }

            // GetTable is called without a check; this runs after the 9.0.10 structure update,
            // which TB_JOB_SWITCH is expected to exist after.
            var newTable = schemaInfo.GetTable("TB_JOB_SWITCH");
            var newIpAttribute = newTable.GetAttribute("IP");
            var newLeaseAttribute = newTable.GetAttribute("LEASE");
            var newJobIdAttribute = newTable.GetAttribute("JOB_ID");

            foreach (var item in ips)
            {
                // One insert per distinct address, with the lease and job ID taken from its pair.
                newTable.Insert(new[] { newIpAttribute, newLeaseAttribute, newJobIdAttribute }, new object[] { item.Key, item.Value.Key, item.Value.Value });
            }
        }

        private void AfterVersion090012([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Create an instance of tree explorer helper
            var treeExplorerHelper = new TreeExplorer(this.TBConnection, this.TBConnection.TBSysConnection.SelectedUser);
            // The tree explorer must be loaded before its type collections are indexed below.
            treeExplorerHelper.Load();
            // Update the names of the Types Cat of the tree explorer
            UpdateCatTypes(treeExplorerHelper, sysViewport, docViewport);
            UpdateCatTypes(treeExplorerHelper, sysViewports, docViewportList);

            // Update the names of the Types node of the tree explorer
            UpdateTypeNodes(treeExplorerHelper, sysViewport, docViewport);
            UpdateTypeNodes(treeExplorerHelper, sysViewports, docViewportList);

            // Update the names of the Types Statement of the tree explorer
            UpdateStmtType(treeExplorerHelper, sysViewport, docViewport);
            UpdateStmtType(treeExplorerHelper, sysViewports, docViewportList);

            // The renaming above runs even when no document is found; only the viewport move needs
            // one.
            var docs = this.TBConnection.TBSysConnection.Documents;
            if (docs == null)
                return;
            Document document = docs.GetDocumentByConnectionIdentifier(this.TBConnection.Identifier);
            if (document == null)
                return;

            // First of all,  we exit if the document id does not exist in the TB_DOCUMENT_VIEW record set
            var tableDocView = new QTable("TB_DOCUMENT_VIEW");
            var fieldId = new QField(tableDocView, "ID");
            var fieldDocId = new QField(tableDocView, "DOCUMENT_ID");
            var query = new Query();
            query
                .Select(fieldId)
                .From(tableDocView)
                .Where(fieldDocId == document.ID);

            IList<Record> recordsTableDocview = null;
            try
            {
                recordsTableDocview = query.Execute(this.TBConnection.TBSysConnection).ToList();
            }
            catch (TableViewNotExistsException)
            {
                return; // special case: no document databases yet
            }

            // Exactly one document view is required; zero or several end the handler.
            if (recordsTableDocview == null || recordsTableDocview.Count != 1)
                return;

            var docViewId = recordsTableDocview[0].GetGuid(0);

            // Second, we get the viewports already available in the TB_DOCUMENT_VIEW_VIEWPORT
            // for the document id (it might be empty or not)
            var tableDocViewViewport = new QTable(tableNameTbDocumentViewViewport);
            var fieldDocviewId1 = new QField(tableDocViewViewport, "ID");
            var fieldDocviewId = new QField(tableDocViewViewport, "DOCUMENT_VIEW_ID");
            var fieldSelected = new QField(tableDocViewViewport, "SELECTED");
            var fieldUserId = new QField(tableDocViewViewport, "USER_ID");
            var fieldViewportId = new QField(tableDocViewViewport, "VIEWPORT_ID");
            var queryViewports1 = new Query();
            queryViewports1
                .Select(fieldDocviewId1, fieldViewportId, fieldSelected, fieldUserId)
                .From(tableDocViewViewport)
                .Where(fieldDocviewId == docViewId);

            var recordsViewports1 = queryViewports1.Execute(this.TBConnection.TBSysConnection).ToList();
            // The document view's existing links are read into ViewportView objects before they
            // are deleted further down.
            if (recordsViewports1 != null && recordsViewports1.Count != 0)
            {
                // We create a new ViewportViewList instance, which will contain all ViewportViews retrieved from the
                // previous query.
                var viewportViewList = new ViewportViewList(this.TBConnection);
                foreach (var record in recordsViewports1)
                {
                    var viewportView = new ViewportView(record.GetGuid(0), record.GetGuid(1), Convert.ToBoolean(record.GetValue(2)), record.GetGuid(3));
                    viewportViewList.Add(viewportView);
                }
            }

            // Third, we get the viewports of the document view from the system database.
            var tableDocumentViewport = new QTable(tableNameTbDocumentViewport);
            var fieldId1 = new QField(tableDocumentViewport, "ID");
            var fieldGeometry = new QField(tableDocumentViewport, "GEOM");
            var fieldName = new QField(tableDocumentViewport, "NAME ");
            var fieldPositionFinderId = new QField(tableDocumentViewport, "POSITION_FINDER_ID");
            var fieldPostitionFinderKey1 = new QField(tableDocumentViewport, " POSITION_FINDER_KEY_1");
            var fieldPostitionFinderKey2 = new QField(tableDocumentViewport, " POSITION_FINDER_KEY_2");
            var fieldPostitionFinderKey3 = new QField(tableDocumentViewport, " POSITION_FINDER_KEY_3");
            var fieldPostitionFinderKey4 = new QField(tableDocumentViewport, " POSITION_FINDER_KEY_4");
            var fieldUserId1 = new QField(tableDocumentViewport, " USER_ID");
            var queryViewports = new Query();
            queryViewports
                .Select(fieldId1, fieldGeometry, fieldName, fieldPositionFinderId, fieldPostitionFinderKey1, fieldPostitionFinderKey2, fieldPostitionFinderKey3, fieldPostitionFinderKey4, fieldUserId1)
                .From(tableDocumentViewport, tableDocViewViewport)
                .Where(fieldViewportId == fieldId1 & fieldDocviewId == docViewId);

            // The join of TB_VIEWPORT with TB_DOCUMENT_VIEW_VIEWPORT for this view returns one row
            // per link, so a viewport linked twice appears twice.
            var recordsViewports = queryViewports.Execute(this.TBConnection.TBSysConnection).ToList();
            if (recordsViewports != null && recordsViewports.Count != 0)
            {
                var dupValidationIDHashSet = new Autodesk.Map.IM.Collections.Generic.HashSet<Guid>();

                var viewportList = new ViewportList(this.TBConnection);
                foreach (var record in recordsViewports)
                {
                    Guid id = record.GetGuid(0);
                    // Put returns false for a GUID already seen, so each viewport is built once;
                    // the set also collects the IDs deleted afterwards.
                    var validate = dupValidationIDHashSet.Put(id);
                    if (validate)
                    {
                        var viewport = new Viewport(id)
                        {
                            Geometry = record.GetGeometry(1),
                            Name = record.GetString(2),
                            PositionFinderId = record.GetInt64(3),
                            PositionFinderKey1 = record.GetString(4),
                            PositionFinderKey2 = record.GetString(5),
                            PositionFinderKey3 = record.GetString(6),
                            PositionFinderKey4 = record.GetString(7),
                            UserId = record.GetGuid(8)
                        };

                        viewportList.Add(viewport);
                    }
                }

                // Link rows of this view are deleted first, then the viewports themselves; both
                // deletions happen only when at least one viewport was found.
                var table = new DBTable(this.TBConnection.TBSysConnection, tableNameTbDocumentViewViewport);
                DataParameter[] parameters1 = { new DataParameter("DocViewId", DbDataType.String, docViewId.ToString(), ParameterDirection.Input) };
                table.DeleteRows("DOCUMENT_VIEW_ID =:DocViewId", parameters1);

                // Each pair's key is a condition text over ID and its value the matching
                // parameters; one DELETE runs per pair, so a large ID set may take several
                // statements.
                var docViewInfos = this.TBConnection.BuildMultipleInConditionsEnumerable(DbDataType.String, dupValidationIDHashSet, tableNameTbDocumentViewport, "ID");
                foreach (var pair in docViewInfos)
                {
                    var sql = string.Format("DELETE FROM {0} WHERE {1}", tableNameTbDocumentViewport, pair.Key);
                    using (var command = new Command(sql, this.TBConnection.TBSysConnection))
                    {
                        command.Parameters.AddRange(pair.Value);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// The update for the new and old types.
        /// </summary>
        /// <param name="treeExplorer">The tree explorer.</param>
        /// <param name="oldCatName">The old Cat name.</param>
        /// <param name="newCatName">The new Cat name.</param>
        private static void UpdateCatTypes(TreeExplorer treeExplorer, string oldCatName, string newCatName)
        {
            // Indexing by name returns the cat types with the old name, or null; each is fetched
            // again by ID, renamed and saved.
            var oldCatTypes = treeExplorer.CatTypes[oldCatName];

            if (oldCatTypes != null)
            {
                foreach (var catType in oldCatTypes)
                {
                    var newCatType = treeExplorer.CatTypes[catType.ID];
                    newCatType.TypeName = newCatName;
                    newCatType.Update();
                }
            }
        }

        /// <summary>
        /// The update for the new and old types Node.
        /// </summary>
        /// <param name="treeExplorer">The tree explorer.</param>
        /// <param name="oldTypeNodeName">The old Type node name.</param>
        /// <param name="newTypeNodeName">The new Type node name.</param>
        private static void UpdateTypeNodes(TreeExplorer treeExplorer, string oldTypeNodeName, string newTypeNodeName)
        {
            // Node types are looked up by name as a single entry, renamed in place and saved.
            var oldTypeNode = treeExplorer.NodeTypes[oldTypeNodeName];

            if (oldTypeNode != null)
            {
                oldTypeNode.Name = newTypeNodeName;
                oldTypeNode.Update();
            }
        }

        /// <summary>
        /// The update for the new and old types statement.
        /// </summary>
        /// <param name="treeExplorer">The tree explorer.</param>
        /// <param name="oldStmtTypeName">The old type statement name.</param>
        /// <param name="newStmtTypeName">The new type statement name.</param>
        private static void UpdateStmtType(TreeExplorer treeExplorer, string oldStmtTypeName, string newStmtTypeName)
        {
            // Same pattern as UpdateCatTypes: statement types with the old name are fetched again
            // by ID, renamed and saved.
            var oldStmtTypes = treeExplorer.StmtTypes[oldStmtTypeName];

            if (oldStmtTypes != null)
            {
                foreach (var stmtType in oldStmtTypes)
                {
                    var newStmtType = treeExplorer.StmtTypes[stmtType.ID];
                    newStmtType.TypeName = newStmtTypeName;
                    newStmtType.Update();
                }
            }
        }

        #endregion
        /// <summary>
        /// Empty step for 9.0.13, kept as an override point.
        /// </summary>
        protected virtual void Version090013([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090014([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090015([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090045([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Each tuple names a table, its ID column and the sequence handed to the base class's
            // UpdateSequences.
            var sequences = new[]
                {
                    Tuple.Create("TB_SETTINGS", "ID", "TB_SETTINGS_S1"),
                    Tuple.Create("TB_SETTINGS_COLLECTION", "ID", "TB_SETTINGS_COLLECTION_S1"),
                };
            this.UpdateSequences(sequences);
        }

        protected virtual void Version090046([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090047([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version090048([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100001([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        /// <summary>
        /// Fills each empty report caption from its name on the base connection.
        /// </summary>
        protected virtual void AfterVersion100005(object sender, XmlBasedStructureVersionEventArgs e)
        {
            using (var command = base.Connection.CreateCommand())
            {
                command.CommandText = copyNameToCaption;

                command.FixWhiteSpaceInCommandText();

                command.ExecuteNonQuery();
            }
        }

        protected virtual void Version100008([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Same tuple pattern as Version090045, for the generic control, dialog and user group
            // dialog tables.
            var sequences = new[]
                {
                    Tuple.Create("TB_GN_CONTROL", "ID", "TB_GN_CONTROL_S1"),
                    Tuple.Create("TB_GN_DIALOG", "ID", "TB_GN_DIALOG_S1"),
                    Tuple.Create("TB_GN_USERGROUP_DIALOG", "ID", "TB_GN_USERGROUP_DIALOG_S1"),
                };
            this.UpdateSequences(sequences);
        }

        protected virtual void Version100009([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100010([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Ten renaming passes run in sequence on this connection, covering explorer, generic
            // control, document bar, workflow, report, rule, form location, dialog, flyin and menu
            // tables.
            NamespaceRenamingHelper.UpdateDocumentExplorerTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentGenericControlTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentGenericDocumentBarTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentWorkflowTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentReportTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentRuleDefTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentFormLocationTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentDialogTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentFlyinTables(this.TBConnection);
            NamespaceRenamingHelper.UpdateDocumentMenuTables(this.TBConnection);
        }

        protected virtual void Version100011([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            var qtableTopology = new QTable("TB_TOPOLOGY");
            var qfieldTopologyId = new QField(qtableTopology, "ID");
            var qfieldTypeId = new QField(qtableTopology, "TYPE");
            var qtableTopologyDef = new QTable("TB_TOPOLOGY_DEF");
            var qfieldTopologyId2 = new QField(qtableTopologyDef, "TOPOLOGY_ID");
            var qfieldDefTypeId = new QField(qtableTopologyDef, "DEF_TYPE");
            var qfieldFClassId = new QField(qtableTopologyDef, "F_CLASS_ID");
            var qtableDictionary = new QTable("TB_DICTIONARY");
            var qfieldFClassId2 = new QField(qtableDictionary, "F_CLASS_ID");
            var qfieldFClassName = new QField(qtableDictionary, "F_CLASS_NAME");
            // Joins TB_TOPOLOGY rows of type 'A' with their TB_TOPOLOGY_DEF rows and
            // TB_DICTIONARY, returning topology ID, definition type and feature class name per
            // definition.
            var query = new Query().Select(qfieldTopologyId, qfieldDefTypeId, qfieldFClassName).From(qtableTopology, qtableTopologyDef, qtableDictionary).Where(qfieldTypeId == "A" & qfieldTopologyId2 == qfieldTopologyId & qfieldFClassId == qfieldFClassId2);
            var queryResult = query.Execute(this.TBConnection);

            // Groups the rows by topology ID into lists, so each topology's definitions can be
            // searched by their type letter.
            var featureClasses = new MultiHashMap<long, Record, List<Record>>(ContainerManipulators.ListManipulator<Record>.Instance);

            var topologies = new Relations(this.TBConnection);

            foreach (var record in queryResult)
            {
                featureClasses.PutValue(record.GetInt64(0).Value, record);
            }

            foreach (var featureClass in featureClasses)
            {
                // For each topology, the first feature class with definition type E, S, I, R and H
                // is taken; a type with no definition yields null.
                var edgeFeatureClass = featureClass.Value.Where(record => record.GetString(1) == "E").Select(record => record.GetString(2)).FirstOrDefault();
                var leftAreaFeatureClass = featureClass.Value.Where(record => record.GetString(1) == "S").Select(record => record.GetString(2)).FirstOrDefault();
                var intersectionFeatureClass = featureClass.Value.Where(record => record.GetString(1) == "I").Select(record => record.GetString(2)).FirstOrDefault();
                var rightAreaFeatureClass = featureClass.Value.Where(record => record.GetString(1) == "R").Select(record => record.GetString(2)).FirstOrDefault();
                var hullFeatureClass = featureClass.Value.Where(record => record.GetString(1) == "H").Select(record => record.GetString(2)).FirstOrDefault();

                // Four relations are added when absent: intersection FID_EDGE to edge, hull EAREA
                // and SAREA to the left area class, and right area FID_TSUR to the left area
                // class. Each is looked up first, so a rerun adds no duplicate; the last argument
                // 'L' is passed as given.
                var relation = topologies[intersectionFeatureClass, "FID_EDGE", edgeFeatureClass, "FID"];
                if (relation == null)
                {
                    topologies.Add(intersectionFeatureClass, "FID_EDGE", edgeFeatureClass, "FID", "L");
                }
                relation = topologies[hullFeatureClass, "EAREA", leftAreaFeatureClass, "FID"];
                if (relation == null)
                {
                    topologies.Add(hullFeatureClass, "EAREA", leftAreaFeatureClass, "FID", "L");
                }
                relation = topologies[hullFeatureClass, "SAREA", leftAreaFeatureClass, "FID"];
                if (relation == null)
                {
                    topologies.Add(hullFeatureClass, "SAREA", leftAreaFeatureClass, "FID", "L");
                }
                relation = topologies[rightAreaFeatureClass, "FID_TSUR", leftAreaFeatureClass, "FID"];
                if (relation == null)
                {
                    topologies.Add(rightAreaFeatureClass, "FID_TSUR", leftAreaFeatureClass, "FID", "L");
                }
            }
        }

        protected virtual void Version100012([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void AfterVersion100013([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Runs the unit type population after the 10.0.13 structure update with the event's
            // status display.
            PopulateDocumentUnits(e.Status);
        }

        protected virtual void Version100014([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // If this is no done and the document settings is loaded, the client will crash because of missing TB_INFO values.
            if (this.DocumentSettings == null)
            {
                var unitTypesTable = new DBTable(this.TBConnection, "TB_UNIT_TYPE");
                var infoMetaTable = new Infos(this.TBConnection);
                this.CreateOrUpdateTbInfoEntry(1013, MeasuringUnit.Meter, "DEFAULT_DISTANCE", Properties.Resources.TBInfoID1013Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1014, MeasuringUnit.DegreeCounterClockwise, "DEFAULT_ANGLE", Properties.Resources.TBInfoID1014Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1015, MeasuringUnit.Celsius, "DEFAULT_TEMPERATURE", Properties.Resources.TBInfoID1015Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1017, MeasuringUnit.SquareMeter, "DEFAULT_AREA", Properties.Resources.TBInfoID1017Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1018, MeasuringUnit.Volt, "DEFAULT_VOLTAGE", Properties.Resources.TBInfoID1018Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1019, MeasuringUnit.Gram, "DEFAULT_MASS", Properties.Resources.TBInfoID1019Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1021, MeasuringUnit.Litre, "DEFAULT_VOLUME", Properties.Resources.TBInfoID1021Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1022, MeasuringUnit.Bar, "DEFAULT_PRESSURE", Properties.Resources.TBInfoID1022Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1023, MeasuringUnit.Ampere, "DEFAULT_EL_CURRENT", Properties.Resources.TBInfoID1023Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1024, MeasuringUnit.Watt, "DEFAULT_EL_POWER", Properties.Resources.TBInfoID1024Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1025, MeasuringUnit.Joule, "DEFAULT_EL_ENERGY", Properties.Resources.TBInfoID1025Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1026, MeasuringUnit.Ohm, "DEFAULT_EL_RESISTANCE", Properties.Resources.TBInfoID1026Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1027, MeasuringUnit.Siemens, "DEFAULT_EL_CONDUCTIVITY", Properties.Resources.TBInfoID1027Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1028, MeasuringUnit.Coulomb, "DEFAULT_EL_CHARGE", Properties.Resources.TBInfoID1028Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1029, MeasuringUnit.Farad, "DEFAULT_EL_CAPACITANCE", Properties.Resources.TBInfoID1029Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1030, MeasuringUnit.Henry, "DEFAULT_EL_INDUCTANCE", Properties.Resources.TBInfoID1030Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1032, MeasuringUnit.Newton, "DEFAULT_EL_FORCE", Properties.Resources.TBInfoID1032Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1033, MeasuringUnit.OhmPerMeter, "DEFAULT_EL_RESISTANCE_PER_LENGTH", Properties.Resources.TBInfoID1033Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1034, MeasuringUnit.NewtonPerMeter, "DEFAULT_EL_FORCE_PER_LENGTH", Properties.Resources.TBInfoID1034Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1036, MeasuringUnit.KilogramPerMeter, "DEFAULT_MASS_PER_LENGTH", Properties.Resources.TBInfoID1036Commentary, unitTypesTable, infoMetaTable, status);
                this.CreateOrUpdateTbInfoEntry(1037, MeasuringUnit.NewtonMeter, "DEFAULT_TORQUE", Properties.Resources.TBInfoID1037Commentary, unitTypesTable, infoMetaTable, status);
            }
        }

        protected virtual void Version100015([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        /// <summary>
        /// Marks the attributes of the feature classes of every linear reference system as system attributes
        /// in the table TB_ATTRIBUTE.
        /// </summary>
        /// <param name="step"> Not used. </param>
        /// <param name="status"> Not used. </param>
        protected virtual void Version100016([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            var tableLrs = new DBTable(this.TBConnection, "TB_LRS");
            // Reads NAME and PREFIX of each linear reference system; Get is used without checks,
            // so both columns must exist.
            var lrss = from r in tableLrs.GetRows().OfType<Row>() select new { Name = r.Attributes.Get("NAME").ValueString, Prefix = r.Attributes.Get("PREFIX").ValueString };
            foreach (var lrs in lrss)
            {
                // A temporary LrsDataModel for that name and prefix, with the name also as third
                // argument, supplies the version graph describing its feature class attributes.
                var lrsDataModel = new LrsDataModel(lrs.Name, lrs.Prefix, lrs.Name, OffsetSystem.BetweenStartAndEnd);
                var versionGraph = lrsDataModel.GetVersionGraph();
                var hashMapAttribute = new MultiHashMap<FeatureClassNode, TableAttributeNode, Autodesk.Map.IM.Collections.Generic.HashSet<TableAttributeNode>>(ContainerManipulators.HashSetManipulator<TableAttributeNode>.Instance);
                // Attributes whose parent is a feature class are grouped by that feature class
                // into hash sets, dropping repeated nodes.
                versionGraph.EnumeratePropertiesOfType<TableAttributeNode>().Where(a => a.Parent is FeatureClassNode).ForEach(a => hashMapAttribute.PutValue((FeatureClassNode)a.Parent, a));
                foreach (var item in hashMapAttribute)
                {
                    // Marks the named attributes of each feature class as IS_SYSTEM = 1; the
                    // delegate returns true, so each matched or created row is written.
                    UpdateAttribute(item.Key.Name, item.Value.Select(a => a.Name), r => { r.Attributes.Get("IS_SYSTEM").Value = Convert.ToInt32(true); return true; });
                }
            }
        }

        /// <summary>
        /// Update some of the TB_ATTRIBUTE entries.
        /// </summary>
        /// <param name="tableName">Tablename by which entries will be filtered first.</param>
        /// <param name="attributeNames">Attributenames by which entries will be filtered second.</param>
        /// <param name="update">Action to preform over rows.</param>
        private void UpdateAttribute(string tableName, IEnumerable<string> attributeNames, Func<Row, bool> update)
        {
            // First lookup the classid by tablename.
            DBTable tableDictionary = new DBTable(this.TBConnection, "TB_DICTIONARY");
            Record recordDictionary;
            // The class ID is found by comparing upper-cased names; an unknown table name makes
            // the method return with no change.
            if (!new Query().Select(new QField("F_CLASS_ID")).From(tableDictionary).Where(new QField("F_CLASS_NAME").Upper() == tableName.ToUpper()).Execute(this.TBConnection).TryGetFirst(out recordDictionary))
            {
                return;
            }

            var idTable = recordDictionary.GetInt64(0);

            // Get the attribute list and dictionary to filter entries.
            var tableAttribute = new DBTable(this.TBConnection, "TB_ATTRIBUTE");

            // Names differing only in case collapse into one, and the set later tells which names
            // still lack a row.
            var attributeSet = attributeNames.Distinct(StringComparer.InvariantCultureIgnoreCase).ToHashSet(StringComparer.InvariantCultureIgnoreCase);

            // Loads this class's TB_ATTRIBUTE rows whose upper-cased NAME is in the set, keyed
            // case-insensitively by name; ToDictionary throws ArgumentException if two rows share
            // a name ignoring case.
            var attributeEntries = tableAttribute
                .GetRows((new QField("F_CLASS_ID") == idTable) & new QField("NAME").Upper().In(attributeSet.Select(a => a.ToUpper())))
                .OfType<Row>()
                .ToDictionary(r => r.Attributes.Get("NAME").ValueString, StringComparer.InvariantCultureIgnoreCase);

            // Update all entries.
            foreach (var item in attributeEntries)
            {
                // Removing the found name leaves attributeSet with just the names that have no
                // row; the row is written only when the delegate returns true.
                attributeSet.Remove(item.Key);
                if (update.Invoke(item.Value))
                {
                    var row = item.Value;
                    tableAttribute.UpdateRow(ref row);
                }
            }

            // Add inexisting entries.
            foreach (var attrubuteName in attributeSet)
            {
                // Each missing attribute gets a new row with its name as caption and IS_SYSTEM 0,
                // which the delegate may change before insertion; a false result discards the row.
                var row = tableAttribute.CreateRow();
                row.Attributes.Get("F_CLASS_ID").Value = idTable;
                row.Attributes.Get("NAME").Value = attrubuteName;
                row.Attributes.Get("CAPTION").Value = attrubuteName;
                row.Attributes.Get("IS_SYSTEM").Value = Convert.ToInt32(false);
                if (update.Invoke(row))
                {
                    tableAttribute.InsertRow(ref row);
                }
            }
        }

        protected virtual void Version100017([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Collects the non-empty LRS prefixes; the tables are addressed as
            // LRS_<prefix>_AXIS_ASSET and LRS_<prefix>_AXIS_SEGMENT.
            var uniqueNames = new List<string>();
            foreach (var record in new Query().Select(new QField("PREFIX")).From(new QTable("TB_LRS")).Execute(this.TBConnection))
            {
                var prefix = record.GetString(0);
                if (!string.IsNullOrEmpty(prefix))
                {
                    uniqueNames.Add(prefix);
                }
            }

            var schemaInfo = TBConnection.GetSchemaInfo();
            foreach (var uniqueLrsName in uniqueNames)
            {
                // Axis Asset table with wrong unique constraint which is constraint over fidAxis and fidAsset
                ITable tableAsset;
                if (schemaInfo.TryGetTable(string.Format("LRS_{0}_AXIS_ASSET", uniqueLrsName), out tableAsset))
                {
                    List<string> uniqueStubs = new List<string>();
                    foreach (var stub in tableAsset.UniqueConstraints)
                    {
                        // Selects unique constraints made of exactly the two columns FID_AXIS and
                        // FID_ASSET, compared ignoring case; a constraint with more columns is
                        // kept. Names are collected first and dropped after the loop rather than
                        // during enumeration.
                        if (stub.Value.Count == 2)
                        {
                            if (stub.Value.Any(a => string.Equals("FID_AXIS", a.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                if (stub.Value.Any(a => string.Equals("FID_ASSET", a.Name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    uniqueStubs.Add(stub.Key);
                                }
                            }
                        }
                    }

                    foreach (var name in uniqueStubs)
                    {
                        tableAsset.DropUniqueConstraint(name);
                    }

                    var uniqueIndizes = new List<Autodesk.Map.IM.Data.DAL.Schema.IIndex>();
                    foreach (var index in tableAsset.Indexes)
                    {
                        // The same two-column test is applied to unique indexes, which are
                        // collected and then dropped.
                        if (index.Unique && index.Attributes.Count == 2)
                        {
                            if (index.Attributes.Any(a => string.Equals("FID_AXIS", a.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                if (index.Attributes.Any(a => string.Equals("FID_ASSET", a.Name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    uniqueIndizes.Add(index);
                                }
                            }
                        }
                    }

                    foreach (var index in uniqueIndizes)
                    {
                        index.Drop();
                    }
                }

                // Axis Segment table with wrong unique constraint which is constraint over fidAxis and fidSegment
                if (schemaInfo.TryGetTable(string.Format("LRS_{0}_AXIS_SEGMENT", uniqueLrsName), out tableAsset))
                {
                    // The segment table gets the identical treatment with FID_SEGMENT in place of
                    // FID_ASSET; tableAsset is reused as the out variable.
                    List<string> uniqueStubs = new List<string>();
                    foreach (var stub in tableAsset.UniqueConstraints)
                    {
                        if (stub.Value.Count == 2)
                        {
                            if (stub.Value.Any(a => string.Equals("FID_AXIS", a.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                if (stub.Value.Any(a => string.Equals("FID_SEGMENT", a.Name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    uniqueStubs.Add(stub.Key);
                                }
                            }
                        }
                    }

                    foreach (var name in uniqueStubs)
                    {
                        tableAsset.DropUniqueConstraint(name);
                    }

                    var uniqueIndizes = new List<Autodesk.Map.IM.Data.DAL.Schema.IIndex>();
                    foreach (var index in tableAsset.Indexes)
                    {
                        if (index.Unique && index.Attributes.Count == 2)
                        {
                            if (index.Attributes.Any(a => string.Equals("FID_AXIS", a.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                if (index.Attributes.Any(a => string.Equals("FID_SEGMENT", a.Name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    uniqueIndizes.Add(index);
                                }
                            }
                        }
                    }

                    foreach (var index in uniqueIndizes)
                    {
                        index.Drop();
                    }
                }
            }
        }

        protected virtual void Version100019([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Only used for LRS
            // Using an Query to set default values for tb_lrs attributes of an update with create_lrs = true.
            // This put a default value without triggering the lrs packages.
            var queryLrs = new Query();
            queryLrs.Select(new QField("ID")).From(new QTable("TB_LRS"));
            // Runs only if at least one LRS exists.
            if (queryLrs.Execute(this.TBConnection).Any())
            {
                // The extension is registered under data model code 2.21.0; a TB_VERSION row is
                // added only when none has that code, with version 1.0.8, the current time and an
                // empty caption.
                var versionLrs = new DMCodeNumber(2, 21, 0);
                var queryVersion = new Query();
                queryVersion.Select(new QField("ID")).From(new QTable("TB_VERSION")).Where(new QField("DATA_MODEL_CODE") == versionLrs.ToString());
                if (!queryVersion.Execute(this.TBConnection).Any())
                {
                    var table = new DBTable(this.TBConnection, "TB_VERSION");
                    var row = table.CreateRow();
                    row.Attributes.Get("CAPTION").Value = string.Empty;
                    row.Attributes.Get("DATA_MODEL_CODE").Value = versionLrs.ToString();
                    row.Attributes.Get("MODULE_NAME").Value = Properties.Resources.DocumentUserDataModel_Version100019_TBVersion_Module_Name_LRS_Extension;
                    var newVersion = new VersionNumber(1, 0, 8);
                    row.Attributes.Get("VERSION_NUMBER").Value = newVersion.ToString();
                    row.Attributes.Get("VERSION_DATE").Value = DateTime.Now;
                    table.InsertRow(ref row);
                }

                // The code is also added to TB_DATAMODELCODE when it is not there yet.
                queryVersion.Select(new QField("ID")).From(new QTable("TB_DATAMODELCODE")).Where(new QField("DATA_MODEL_CODE") == versionLrs.ToString());
                if (!queryVersion.Execute(this.TBConnection).Any())
                {
                    var table = new DBTable(this.TBConnection, "TB_DATAMODELCODE");
                    var row = table.CreateRow();
                    row.Attributes.Get("DATA_MODEL_CODE").Value = versionLrs.ToString();
                    table.InsertRow(ref row);
                }
            }
        }

        protected virtual void Version100020([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100021([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100022([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100023([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100024([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100200([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100201([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            // Same tuple pattern as Version090045, for the ID sequence of TB_NET_SCOND_DEF.
            var sequences = new[]
            {
                Tuple.Create("TB_NET_SCOND_DEF", "ID", "TB_NET_SCOND_DEF_S")
            };
            this.UpdateSequences(sequences);
        }

        protected virtual void Version100202([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100203([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version110100([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        /// <summary>
        /// Empty step for 11.2.0, the last conventional step in the list; a derived data model can
        /// override it.
        /// </summary>
        protected virtual void Version110200([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }
    }
}
