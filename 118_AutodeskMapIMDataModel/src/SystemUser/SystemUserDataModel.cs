/*
 * Maintains the version state of the system user database by hooking data migrations into the base
 * data model's update run, with the model taken from an embedded .genx.gz resource.
 * AttachVersionEvents binds handlers that run before or after particular structure versions, and
 * GetConventionalUpdateSteps lists per-version methods, most of them empty. StoreVersionInDatabase
 * records each step's version in the VERSION table. After the base run, RunUpdates seeds a default
 * user in the ADMIN group on a fresh database and then writes the latest caption. All migrations
 * work through SysConnection and share the class logger.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Update;
using Version = System.Version;
using User = Autodesk.Map.IM.Data.Sys.User;

namespace Autodesk.Map.IM.DataModel.SystemUser
{
    /// <summary>
    /// Data model for the system user schema; it supplies the embedded model, its resources,
    /// version handlers and the way versions are stored.
    /// </summary>
    public class SystemUserDataModel : BaseDataModel
    {
        /// <summary>
        /// Shared by all instances; used to report the outcome of the 8.0.12 user-group migration.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // ReSharper disable InconsistentNaming

        private const string systemUserDatamodelXmlFileName = "SystemUser.genx.gz";

        /// <summary>
        /// Base name of the embedded resource set that GetResourceManager loads from this assembly.
        /// </summary>
        private const string systemUserDatamodelResourceFileName = "Autodesk.Map.IM.DataModel.SystemUser.SystemUserDBResources";

        /// <summary>
        /// Key used to look up the user group that the seeded default user joins in RunUpdates.
        /// </summary>
        private const string adminUserGroupName = "ADMIN";

        /// <summary>
        /// Fixed id of the seeded default user, so every freshly created database gets the same
        /// user id.
        /// </summary>
        private const string newTopobaseUserId = "4c251b33-6181-4162-ad00-dd3a29f349b4";

        /// <summary>
        /// First of the two TB_DOCUMENT fill statements; it only touches rows whose NAME is still
        /// null.
        /// </summary>
        private const string updateTbDocumentUsername = "update TB_DOCUMENT set NAME = USERNAME where NAME is null";

        /// <summary>
        /// Runs after the USERNAME fill, so it only reaches rows whose USERNAME was null as well.
        /// </summary>
        private const string updateTbDocumentUsernameFallback = "update TB_DOCUMENT set NAME = ID where NAME is null";

        // ReSharper restore InconsistentNaming

        private readonly string newTopobaseUserName = ProductInfo.DefaultEnterpriseUserName;

        /// <summary>
        /// Created lazily on the first GetResourceManager call and reused after that.
        /// </summary>
        private ResourceManager cachedResourceManager;

        /// <summary>
        /// Used only by GetLatestDataModelVersion to build a connectionless instance for reading
        /// the latest version.
        /// </summary>
        private SystemUserDataModel()
        {
        }

        /// <summary>
        /// Hands the system connection to the base class and keeps it typed as SysConnection;
        /// adminConnection may be null.
        /// </summary>
        [DelegationMethod]
        protected internal SystemUserDataModel(
            [CanBeNull] Connection adminConnection, [NotNull] SysConnection connection, [CanBeNull] ILogger log)
            : base(connection, log)
        {
            // Stored here and exposed through the property; no other member shown here reads it.
            AdminConnection = adminConnection;
            // The typed connection that every migration, version write and default user creation
            // below goes through.
            SysConnection = connection;
        }

        [CanBeNull]
        public Connection AdminConnection { get; private set; }

        [NotNull]
        public SysConnection SysConnection { get; private set; }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a version it does not hold, so
        /// every version used here must already be a key. The 3.0.0 entry gets a handler that does
        /// nothing.
        /// </summary>
        protected override void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            versionEvents[new Version(3, 0, 0)].AfterStructureUpdate += (a, e) =>
                {
                };
            versionEvents[new Version(8, 0, 12)].AfterStructureUpdate += AfterVersion080012;
            versionEvents[new Version(8, 0, 51)].AfterStructureUpdate += AfterVersion080051;
            // Unlike the others, this handler runs before the 9.0.25 structure change, so it sees
            // TB_DOCUMENT as it was before that step.
            versionEvents[new Version(9, 0, 25)].BeforeStructureUpdate += BeforeVersion090025;
            versionEvents[new Version(10, 0, 1)].AfterStructureUpdate += AfterVersion100001;
        }

        /// <summary>
        /// Each entry pairs a target version, a localized description and the method to run for
        /// that version. Most of the listed methods have empty bodies.
        /// </summary>
        [CanBeNull]
        protected override List<SimpleConventionalUpdateStep> GetConventionalUpdateSteps()
        {
            List<SimpleConventionalUpdateStep> steps = new List<SimpleConventionalUpdateStep>
                {
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 25),
                        Resources.SystemVersion080025Description,
                        Version080025),
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 27),
                        Resources.SystemVersion080027Description,
                        Version080027),
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 32),
                        Resources.SystemVersion080032Description,
                        Version080032),
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 37),
                        Resources.SystemVersion080037Description,
                        Version080037),
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 43),
                        Resources.SystemVersion080043Description,
                        Version080043),
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 45),
                        Resources.SystemVersion080045Description,
                        Version080045),
                    new SimpleConventionalUpdateStep(
                        new Version(8, 0, 46),
                        Resources.SystemVersion080046Description,
                        Version080046),
                    new SimpleConventionalUpdateStep(
                        new Version(9, 0, 44),
                        Resources.SystemVersion090044Description,
                        Version090044),
                    new SimpleConventionalUpdateStep(
                        new Version(10, 0, 2),
                        Resources.SystemVersion100002Description,
                        Version100002),
                    new SimpleConventionalUpdateStep(
                        new Version(10, 0, 6),
                        Resources.SystemVersion100006Description,
                        Version100006),
                    new SimpleConventionalUpdateStep(
                        new Version(10, 0, 7),
                        Resources.SystemVersion100007Description,
                        Version100007),
                    new SimpleConventionalUpdateStep(
                        new Version(10, 0, 8),
                        Resources.SystemVersion100008Description,
                        Version100008),
                    new SimpleConventionalUpdateStep(
                        new Version(10, 0, 9),
                        Resources.SystemVersion100009Description,
                        Version100009),
                    new SimpleConventionalUpdateStep(
                        new Version(10, 2, 0),
                        Resources.SystemVersion100200Description,
                        Version100200),
                    new SimpleConventionalUpdateStep(
                        new Version(11, 0, 0),
                        Resources.SystemVersion110000Description,
                        Version110000),
                    new SimpleConventionalUpdateStep(
                        new Version(11, 0, 1),
                        Resources.SystemVersion110001Description,
                        Version110001),
                    new SimpleConventionalUpdateStep(
                        new Version(11, 1, 0),
                        Resources.SystemVersion110100Description,
                        Version110001),
                    new SimpleConventionalUpdateStep(
                        new Version(11, 2, 0),
                        Resources.SystemVersion110200Description,
                        Version110200),
                    new SimpleConventionalUpdateStep(
                        new Version(11, 3, 0),
                        Resources.SystemVersion110300Description,
                        Version110300)
                };
            return steps;
        }

        /// <summary>
        /// Includes a step whose version is equal to or above currentVersion. For example, with
        /// currentVersion 10.0.6, step 10.0.6 gives true and step 10.0.2 gives false.
        /// </summary>
        protected override bool IncludeVersionInUpdate(Version currentVersion, Version versionToCheck)
        {
            return versionToCheck >= currentVersion;
        }

        /// <summary>
        /// Leaves the file null and names only an embedded resource. The resource name is the
        /// namespace plus the file name, which gives
        /// "Autodesk.Map.IM.DataModel.SystemUser.SystemUser.genx.gz".
        /// </summary>
        protected override void GetReferenceToXmlDataModel(
            out FileInfo xmlDataModelFile, out Assembly assemblyContainingDataModelResource, out string fullQualifiedXmlDataModelResourceName)
        {
            xmlDataModelFile = null;
            Type thisType = typeof(SystemUserDataModel);
            assemblyContainingDataModelResource = thisType.Assembly;
            fullQualifiedXmlDataModelResourceName = thisType.Namespace + "." + systemUserDatamodelXmlFileName;
        }

        /// <summary>
        /// Always reports a null culture. The manager is built once and the same instance is
        /// returned on every later call.
        /// </summary>
        protected override ResourceManager GetResourceManager(out CultureInfo resourceCulture)
        {
            resourceCulture = null;
            if (cachedResourceManager != null)
            {
                return cachedResourceManager;
            }
            cachedResourceManager = new ResourceManager(systemUserDatamodelResourceFileName, typeof(SystemUserDataModel).Assembly);
            return cachedResourceManager;
        }

        /// <summary>
        /// Keeps the VERSION table at one row holding the step's version, formatted through
        /// VersionNumber. Its CAPTION is set to null when that column exists, and RunUpdates fills
        /// it in at the end.
        /// </summary>
        protected override void StoreVersionInDatabase([NotNull] SimpleStructureUpdateStep updateStep)
        {
            if (updateStep == null)
            {
                throw new ArgumentNullException("updateStep");
            }
            ITable versionTable;
            // Throws if the VERSION table is absent, because there is nowhere to record progress.
            if (!SysConnection.GetSchemaInfo().TryGetTable("VERSION", out versionTable))
            {
                throw new InvalidOperationException("Can't find the VERSION table to store the version number.");
            }
            // Becomes the table's row count: the COUNT query returns one record, and the loop
            // reads it and then stops.
            int continueMarker = 0;
            foreach (Record record in new Query().Select(Expression.Count).From(new QTable(versionTable)).Execute(SysConnection))
            {
                continueMarker = record.GetInt32(0).Value;
                break;
            }
            IAttribute[] attributes;
            IAttribute captionAttribute;
            string[] values;
            // Older schemas may lack CAPTION, so the column list and the value list are built to
            // match the columns that exist.
            if (versionTable.TryGetAttribute("CAPTION", out captionAttribute))
            {
                attributes = new[] { versionTable.GetAttribute("VERSION_NUMBER"), captionAttribute };
                values = new[] { ((VersionNumber)updateStep.Version).ToString(), null };
            }
            else
            {
                attributes = new[] { versionTable.GetAttribute("VERSION_NUMBER") };
                values = new[] { ((VersionNumber)updateStep.Version).ToString() };
            }
            // With exactly one row, that row is updated in place. The null arguments are passed
            // for both the condition and its values.
            if (continueMarker == 1)
            {
                versionTable.Update(attributes, values, null, null);
                return;
            }
            // With several rows the table is emptied before the insert. For example, a count of 3
            // leads to a truncate and one insert, and a count of 0 leads to the insert alone.
            if (continueMarker > 0)
            {
                versionTable.Truncate();
            }
            versionTable.Insert(attributes, values);
        }

        /// <summary>
        /// Runs the base update first, then seeds the default user and sets the version caption.
        /// </summary>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public override void RunUpdates(Version oldVersion, IStatusDisplay status)
        {
            base.RunUpdates(oldVersion, status);

            // An old version of 0.0.0 marks a newly created database, and only then is the default
            // user seeded.
            if (oldVersion == new Version(0, 0, 0))
            {
                Users users = new Users(SysConnection);
                // Checking by name keeps the seeding from adding a second user on a repeated run.
                if (!users.Contains(newTopobaseUserName))
                {
                    UserGroups userGroups = new UserGroups(SysConnection);
                    userGroups.Load();
                    // Looked up after Load; the default user is created as a member of this group.
                    UserGroup userGroup = userGroups[adminUserGroupName];
                    // Built from the fixed id, the configured default name and that name in upper
                    // case. The true argument is passed as given.
                    User user = new User(
                        SysConnection,
                        new Guid(newTopobaseUserId),
                        newTopobaseUserName,
                        newTopobaseUserName.ToUpper(),
                        true,
                        userGroup);
                    users.Add(user);
                }
            }

            // set the latest version caption explicitly
            SetVersionNumberCaption();
        }

        /// <summary>
        /// Builds a temporary instance that has no connection, reads the latest version from it and
        /// disposes it before returning.
        /// </summary>
        [NotNull]
        public static Version GetLatestDataModelVersion()
        {
            using (SystemUserDataModel temporaryDataModel = new SystemUserDataModel())
            {
                return temporaryDataModel.GetLatestVersion();
            }
        }

        /// <summary>
        /// Writes the latest model caption into CAPTION, passing null for both the condition and
        /// its values. It throws if VERSION is missing, and it expects the CAPTION column to exist.
        /// </summary>
        private void SetVersionNumberCaption()
        {
            ITable versionTable;
            if (!SysConnection.GetSchemaInfo().TryGetTable("VERSION", out versionTable))
            {
                throw new InvalidOperationException("Can't find the VERSION table to store the version number.");
            }
            IAttribute[] attributes = { versionTable.GetAttribute("CAPTION") };
            string[] values = { GetLatestDataModelCaption() };
            versionTable.Update(attributes, values, null, null);
        }

        /// <summary>
        /// Copies each user's single USERGROUP_ID into the TB_USER_USERGROUP link table. The user's
        /// ID is reused as the link ID and the priority is 0. It runs only while TB_USER still has
        /// the USERGROUP_ID column.
        /// </summary>
        private void AfterVersion080012([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            ITable userTable;
            IAttribute userGroupAttribute;
            if (SysConnection.GetSchemaInfo().TryGetTable("TB_USER", out userTable)
                && userTable.TryGetAttribute("USERGROUP_ID", out userGroupAttribute))
            {
                // Update user-group data

                using (Command command = SysConnection.CreateCommand())
                {
                    // no conditions because of unique constraint TB_USER_USERGROUP_U1
                    command.CommandText = "insert into TB_USER_USERGROUP (ID, USER_ID, USERGROUP_ID, PRIORITY)\r\nselect ID, ID, USERGROUP_ID, 0 from TB_USER where USERGROUP_ID is not null";
                    // The command text above contains a CR/LF line break, and this call is made on
                    // it before execution.
                    command.FixWhiteSpaceInCommandText();
                    try
                    {
                        // Returns the number of inserted rows, one for each user that has a group,
                        // and that number is logged.
                        var resultCode = command.ExecuteNonQuery();
                        logger.InfoFormat("Inserted {0} rows into table '{1}' in version '8.00.12'", resultCode, "TB_USER_USERGROUP");
                    }
                    catch (UniqueConstraintViolatedException exception)
                    {
                        // A unique violation is taken to mean the rows were copied by an earlier
                        // run. It is logged rather than rethrown, so the update continues.
                        logger.Info("User group migration of version 8.00.12 has been already run, probably.", exception);
                    }
                }

            }
        }

        protected virtual void Version080025([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080027([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080032([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080037([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080043([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080045([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version080046([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void AfterVersion080051([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
        }

        /// <summary>
        /// The two statements must run in this order. If the ID fallback ran first, it would fill
        /// every null NAME and the USERNAME fill would then match nothing.
        /// </summary>
        protected virtual void BeforeVersion090025([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // fill the NAME column of TB_DOCUMENT for entries where no NAME got inserted earlier (Topobase Client <= 9.24.X)

            using (Command fillTbDocumentNameCommand = SysConnection.CreateCommand())
            {
                fillTbDocumentNameCommand.CommandText = updateTbDocumentUsername;
                fillTbDocumentNameCommand.FixWhiteSpaceInCommandText();
                // Sets NAME from USERNAME wherever NAME is null; rows whose USERNAME is also null
                // keep a null NAME.
                fillTbDocumentNameCommand.ExecuteNonQuery();
            }

            using (Command fillTbDocumentNameCommand = SysConnection.CreateCommand())
            {
                fillTbDocumentNameCommand.CommandText = updateTbDocumentUsernameFallback;
                fillTbDocumentNameCommand.FixWhiteSpaceInCommandText();
                // Rows still without a NAME get their ID, so once both statements run, no NAME is
                // null.
                fillTbDocumentNameCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each tuple names a table, its ID column and the sequence, and the set is passed to
        /// UpdateSequences for TB_SETTINGS and TB_SETTINGS_COLLECTION.
        /// </summary>
        protected virtual void Version090044([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            Tuple<string, string, string>[] sequencesToReset = new[]
                                                               {
                                                                   Tuple.Create("TB_SETTINGS", "ID", "TB_SETTINGS_S1"),
                                                                   Tuple.Create("TB_SETTINGS_COLLECTION", "ID", "TB_SETTINGS_COLLECTION_S1")
                                                               };
            UpdateSequences(sequencesToReset);
        }

        /// <summary>
        /// Fills the workspace document list from the older workspace and document-view tables, but
        /// only while the list is empty. This stops a repeated run from adding the same entries
        /// twice.
        /// </summary>
        protected virtual void AfterVersion100001([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            WorkspaceDocumentList workspaceDocuments = new WorkspaceDocumentList(SysConnection);
            if (workspaceDocuments.Count == 0)
            {
                QTable workspaceDocumentViewTable = new QTable("TB_DOCUMENT_VIEW");
                QField idField = new QField(workspaceDocumentViewTable, "ID");
                QField documentIdField = new QField(workspaceDocumentViewTable, "DOCUMENT_ID");

                QTable workspaceVariantOrGroupDocumentsTable = new QTable("TB_WORKSPACE_DOCUMENT_VIEW");
                QField workspaceVariantOrGroupDocumentsId = new QField(workspaceVariantOrGroupDocumentsTable, "ID");
                QField documentViewIdField = new QField(workspaceVariantOrGroupDocumentsTable, "DOCUMENT_VIEW_ID");
                QField workspaceIdField = new QField(workspaceVariantOrGroupDocumentsTable, "WORKSPACE_ID");
                QField priorityField = new QField(workspaceVariantOrGroupDocumentsTable, "PRIORITY");

                // Joins each workspace document-view link to its document view on DOCUMENT_VIEW_ID
                // = ID. The link's own ID, workspace and priority are kept, and the view is
                // replaced by the document it points to.
                Query query = new Query();
                query.Select(
                        workspaceVariantOrGroupDocumentsId,
                        documentIdField,
                        workspaceIdField,
                        priorityField)
                    .From(workspaceVariantOrGroupDocumentsTable)
                    .InnerJoin(workspaceDocumentViewTable, Condition.Equals(idField, documentViewIdField));

                try
                {
                    // Runs on Connection, while the new entries are written through SysConnection.
                    foreach (Record resultRecord in query.Execute(Connection))
                    {
                        Guid id = resultRecord.GetGuid(0);
                        Guid documentId = resultRecord.GetGuid(1);
                        Guid workspaceId = resultRecord.GetGuid(2);
                        // Reads the nullable priority through .Value, so the value must be present
                        // on each row.
                        int priority = resultRecord.GetInt32(3).Value;

                        // Each new entry keeps the old link's ID, so the copied rows can be traced
                        // back to their source.
                        workspaceDocuments.Add(new WorkspaceDocument(SysConnection, id, workspaceId, documentId, priority));
                    }
                }
                catch (TableViewNotExistsException)
                {
                }
            }
        }

        protected virtual void Version100002([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100006([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        /// <summary>
        /// Applies four namespace renaming updates through SysConnection, one each for the system
        /// toolbar, form location, flyin and menu tables.
        /// </summary>
        protected virtual void Version100007([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
            NamespaceRenamingHelper.UpdateSystemGenericToolBarTables(SysConnection);
            NamespaceRenamingHelper.UpdateSystemFormLocationTables(SysConnection);
            NamespaceRenamingHelper.UpdateSystemFlyinTables(SysConnection);
            NamespaceRenamingHelper.UpdateSystemMenuTables(SysConnection);
        }

        protected virtual void Version100008([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100009([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version100200([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version110000([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version110001([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version110100([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version110200([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }

        protected virtual void Version110300([NotNull] SimpleStructureUpdateStep step, [NotNull] IStatusDisplay status)
        {
        }
    }
}
