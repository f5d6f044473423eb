using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
    #region SimpleXmlStructureUpdate
    /// <summary>
    /// A helper which supports the upgrading of a structure (e.g. the Data Model) in 
    /// a simple way implemented for the most
    /// common needs. This class should be derived by an something else typically some
    /// other class which will be able to provide a service to ask the structure for
    /// reading the latest version support and to update the current version to
    /// the latest one.
    /// </summary>
    /// <example>
    /// This sample shows how simple it is to derive an updater class from XmlBasedStructureUpdate.
    /// <code>
    ///    public class IMDataModelStructureUpdater : SimpleXmlStructureUpdate
    ///    {
    ///        // Ctor, which typically passes the connection argument to the base class
    ///        public IMDataModelStructureUpdater([JetBrains.Annotations.NotNull] Connection connection) : base(connection)
    ///        {
    ///        }
    ///
    ///        // Returns a reference to the XML data model which should be used to detect and perform structure update
    ///        protected override void GetReferenceToXmlDataModel(out System.IO.FileInfo xmlDataModelFile,
    ///                                                        out Assembly assemblyContainingDataModelResource,
    ///                                                        out string fullQualifiedXmlDataModelResourceName)
    ///            {
    ///                xmlDataModelFile = null;
    ///                assemblyContainingDataModelResource = typeof (IMDataModelStructureUpdater).Assembly;
    ///                fullQualifiedXmlDataModelResourceName = "IM.DataModel.xml.gz";
    ///            }
    ///
    ///            // Returns MetaInfoForStructureUpdate object which provides name and version of the structure being upgraded.
    ///            // It is used by the wizard when the user wants to manually switch to certain version.
    ///            public override MetaInfoForStructureUpdate GetMetaInfoForStructureUpdate()
    ///            {
    ///                return DataModelInfo.GetMetaInfo();
    ///            }
    ///
    ///            // The rest of the updater defines what should happen (if this was not previously defined in the XML file) when
    ///            // a specific version is previously defined:
    ///            protected override void AttachVersionEvents(IDictionary&lt;Version, XmlBasedStructureVersionEvents&gt; versionEvents)
    ///            {
    ///                XmlBasedStructureVersionEvents versionEvents1 = versionEvents[new Version(0, 7, 0)];
    ///                versionEvents1.AfterStructureUpdateDelegate = delegate(object sender, XmlBasedStructureVersionEventArgs e)
    ///                {
    ///                    // Since there is no hint in the XML file which should add a new column to a table but the update
    ///                    // requires this we will add some additional code to achieve this.
    ///                    SimpleStructure structure = (SimpleStructure) sender;
    ///                    Amendor amendor = new Amendor(structure.Connection);
    ///                    Util.AddTextColumnWithDefaultValueToTable(amendor.Connection, MapTablesNames.MAP_DOMAIN, "SOMECOLUMN",
    ///                                                    "The default value", false, 0, null, e.StatusDisplayToUse);
    ///                    amendor.Dispose();
    ///                };
    ///            }
    ///        }
    /// </code>
    /// </example>
    public abstract class SimpleXmlStructureUpdate : SimpleStructureUpdate
    {
        #region Members

        /// <summary>
        /// Loaded once by GetDataModelInfo and reused for all later calls, so the XML stream is
        /// opened and decompressed only once per instance.
        /// </summary>
        private IDataModelInfo dataModelInfo;
        private ResourceTranslator resourceTranslator;

        #endregion

        #region Structors

        /// <inheritdoc />
        protected SimpleXmlStructureUpdate()
        {
        }

        /// <inheritdoc />
        protected SimpleXmlStructureUpdate([NotNull] Connection connection)
            : base(connection)
        {
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Returns the used ResourceManager for localization support.
        /// </summary>
        /// <param name="resourceCulture">The used culture</param>
        /// <returns></returns>
        [CanBeNull]
        protected abstract ResourceManager GetResourceManager([CanBeNull] out CultureInfo resourceCulture);

        #endregion

        #region Update methods

        /// <summary>
        /// Called by the method <see cref="RunUpdates"/> to store the last updated version.
        /// </summary>
        /// <param name="updateStep">The update step which was performed recently.</param>
        protected abstract void StoreVersionInDatabase(SimpleStructureUpdateStep updateStep);

        #endregion

        #region Resource methods

        /// <summary>
        /// This property is a helper for accessing the <see cref="ResourceTranslator"/> used in this object.
        /// </summary>
        [NotNull]
        protected ResourceTranslator ResourceTranslator
        {
            get
            {
                // GetResourceManager is called only on first access; its results are kept for the
                // life of this instance.
                if (resourceTranslator == null)
                {
                    CultureInfo resourceCulture;
                    // A null culture is passed through to the ResourceTranslator unchanged.
                    ResourceManager rm = GetResourceManager(out resourceCulture);
                    resourceTranslator = new ResourceTranslator(rm, resourceCulture);
                }
                return resourceTranslator;
            }
        }

        #endregion

        #region Interface support

        /// <summary>
        /// Returns the latest Version defined either in the XmlDataModel or by the conventional update steps.
        /// </summary>
        /// <exception cref="InvalidOperationException">No update version is defined at all.</exception>
        [NotNull]
        public override Version GetLatestVersion()
        {
            // First of all get the latest version defined in the xml updater
            Version latestVersion = GetDataModelInfo().MaxVersion;
            // Stays null when no conventional steps exist, so only the XML version counts.
            Version latestMigrationVersion = null;

            List<SimpleConventionalUpdateStep> migrationSteps = GetConventionalUpdateSteps();
            if (migrationSteps != null && migrationSteps.Count > 0)
            {
                // Only the highest conventional version matters; the order of the returned list
                // does not.
                latestMigrationVersion =
                    migrationSteps.Select(step => step.Version).Max();
            }
            // Throws only when neither source defines any version at all.
            if (latestVersion == null && latestMigrationVersion == null)
            {
                throw new InvalidOperationException("The data model needs to contain at least one update version.");
            }
            if (latestVersion == null)
            {
                return latestMigrationVersion;
            }
            if (latestMigrationVersion == null)
            {
                return latestVersion;
            }
            return latestVersion > latestMigrationVersion ? latestVersion : latestMigrationVersion;
        }

        /// <summary>
        /// This method implements the updating part of the class. Calling this method will start the
        /// update of the available data model (e.g. Industry Model Data Model or Asset Framework).
        /// </summary>
        /// 
        /// <param name="oldVersion">The currently installed version of the data model</param>
        /// <param name="status">An optional parameter which receives status information especially about the
        /// progress of the running operation. This parameter is used for reporting a progress and
        /// may be null.</param>
        /// <exception cref="IMException">may be thrown</exception>
        /// <exception cref="InvalidOperationException">Too many updates defined in the XML file.
        /// Some methods needed to support the update have to be implemented first. Or the method
        /// <see cref="GetReferenceToXmlDataModel"/> doesn't work right.
        /// </exception>
        /// <exception cref="Exception{MessageIds}">A step update operation has failed.</exception>
        public override void RunUpdates([NotNull] Version oldVersion,
                                        [NotNull] IStatusDisplay status)
        {
            // Both arguments are checked before the XML is loaded, so a bad call has no side
            // effects.
            if (oldVersion == null)
            {
                throw new ArgumentNullException("oldVersion");
            }
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            // First of all get all version steps which are defined inside the xml.
            List<SimpleXmlStructureUpdateStep> xmlBasedVersions = ConvertVersionGraphToVersionSteps();

            // And then get all conventionally defined update steps.
            List<SimpleConventionalUpdateStep> conventionalVersions = GetConventionalUpdateSteps() ??
                                                                      new List<SimpleConventionalUpdateStep>(0);
            // Now we distribute all steps together into one array by the version number.
            // Note: There is a problem with using VersionA1 and VersionA2 where A1 and A2 are the current version and both
            // store exactly the same version (e.g. first xml and after than more conventional). Because the exact algorithm to
            // solve this problem is a bit tricky to describe, I will describe it using this example: V6.3.0.1 and V6.3.0.2. Because
            // the internal algorithm to merge xml steps around conventional steps uses always a merge from the tail of the
            // two joined parts the result will be always [ most recent xml merge] [single] [single]... where others around
            // a single conventional or multiple conventional step(s) will be: [merged xml] [conv] ... [single conv] [merged xml] [rest xml]...
            // and we have one exception in this system the merged loop which hits a conventional step will be always at the end!
            List<SimpleStructureUpdateStep> allVersions = AssembleUpdateVersions(xmlBasedVersions, conventionalVersions);
            // Keeps only the steps that IncludeVersionInUpdate accepts, and merges runs of XML
            // steps into fewer steps.
            List<SimpleStructureUpdateStep> updateVersions = PrepareVersionsForUpdate(allVersions, oldVersion);
            //and we update them..
            var steps = new StatusDisplaySequence(status);
            // If there is anything to do, take the first step assuming everything has a weight of one then
            steps.AddEqualWeighedTasks(updateVersions.Count, 1.0);
            // now run the update if we are not canceled already
            if (!steps.CancelRequested)
            {
                // Steps run in ascending version order. A later step may rely on the structure
                // left by the earlier ones.
                foreach (SimpleStructureUpdateStep stepToUpdate in updateVersions)
                {
                    // Take the next step
                    steps.NextTask();
                    // If this throws, the loop stops and the version of this step is not stored.
                    // The stored version then stays at the last step that finished.
                    stepToUpdate.RunUpdate(steps);
                    // Checked after the step but before storing, so a canceled step is never
                    // recorded as done.
                    if (steps.CancelRequested)
                    {
                        // Versions of steps already finished remain stored, so a later run resumes
                        // after the last recorded step.
                        return;
                    }
                    // It's time to store the last version number to the database.
                    StoreVersionInDatabase(stepToUpdate);
                }
            }
        }

        #endregion

        #region Dynamic initialization - Load the data model as XML data structure

        /// <summary>
        /// Returns the reference to the internal <see cref="IDataModelInfo"/>.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">Invalid method call</exception>
        [NotNull]
        [BlameCallerForException(typeof(InvalidOperationException))]
        protected IDataModelInfo GetDataModelInfo()
        {
            // Loaded on first use and cached. A failed load throws each time until a load
            // succeeds.
            if (dataModelInfo == null)
            {
                // GetXmlStream throws if GetReferenceToXmlDataModel provides neither a file nor a
                // resource.
                if (!VersionGraph.TryLoadSimple(GetXmlStream(), out dataModelInfo))
                {
                    throw new InvalidOperationException("The method 'GetReferenceToXmlDataModel' didn't returned a valid VersionGraph reference.");
                }
            }

            return dataModelInfo;
        }

        /// <summary>
        /// Returns the reference to the internal <see cref="IDataModelInfo.GetVersionGraph()"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">Invalid method call</exception>
        [NotNull]
        [BlameCallerForException(typeof(InvalidOperationException))]
        protected VersionGraph GetVersionGraph()
        {
            // Loads the data model on first call if needed, and throws under the same conditions
            // as GetDataModelInfo.
            return GetDataModelInfo().GetVersionGraph();
        }

        /// <summary>
        /// This virtual method may be overridden to return a reference to the used XML data model
        /// in this updater in order to load the major and minor version as well as all available
        /// version update descriptions/steps.
        /// </summary>
        /// <param name="xmlDataModelFile">If not null this file will be opened as readable stream.</param>
        /// <param name="assemblyContainingDataModelResource">In this assembly (and its satellite assemblies) the resource
        /// is stored.</param>
        /// <param name="fullQualifiedXmlDataModelResourceName">The full qualified resource name to the XML data model.</param>
        protected virtual void GetReferenceToXmlDataModel([CanBeNull] out FileInfo xmlDataModelFile,
                                                                 [CanBeNull] out Assembly assemblyContainingDataModelResource,
                                                                 [CanBeNull] out string fullQualifiedXmlDataModelResourceName)
        {
            // The default gives no source, so GetXmlStream throws unless a derived class overrides
            // this.
            xmlDataModelFile = null;
            assemblyContainingDataModelResource = null;
            fullQualifiedXmlDataModelResourceName = null;
        }

        /// <summary>
        /// This method can be override in order to setup the version events which belong to
        /// all version which are defined in xml or conventionally.
        /// </summary>
        /// <param name="versionEvents">The events of all versions identified by the version number.</param>
        protected virtual void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
        }

        /// <summary>
        /// Returns the conventional update steps. This can be used for some kind of version steps
        /// which are too complicated to implement in xml or just to prevent strong bindings to xml also.
        /// Please note these migration steps will be run last by design (only until a complete rewriting
        /// of this class).
        /// </summary>
        /// <remarks>This method is used internally in <see cref="GetLatestVersion"/> to calculate the latest
        /// version from either the xml or the conventional defined migration steps. If both have migration
        /// steps for a version (e.g. 4.8.0.731 conventional and 4.8.0.1000 xml) the next bigger will be returned.</remarks>
        [CanBeNull]
        protected virtual List<SimpleConventionalUpdateStep> GetConventionalUpdateSteps()
        {
            // Null is treated as "no conventional steps" by both GetLatestVersion and RunUpdates.
            return null;
        }

        /// <summary>
        /// This method can be used to implement descriptions which version would be updated. However
        /// the check has to be different if you would like to allow downgrades. To do all this you have to 
        /// override this method and manage it on your own. If this method is not overridden than only
        /// updates to newer version are allowed. Allow updates means return true.
        /// </summary>
        /// <remarks>
        /// Overriding this method will fix the design flaw which belonged to the particular version steps
        /// concept as well, which can accidentally break a migration step if one of two or more steps would
        /// not be processed within the current update step.
        /// </remarks>
        protected virtual bool IncludeVersionInUpdate([NotNull] Version currentVersion, [NotNull] Version versionToCheck)
        {
            return (versionToCheck > currentVersion);
        }

        /// <summary>
        /// Resolves where the data model comes from and returns it as a decompressed stream.
        /// </summary>
        [NotNull]
        private Stream GetXmlStream()
        {
            FileInfo xmlDataModelFile;
            Assembly assemblyContainingDataModelResource;
            string fullQualifiedXmlDataModelResourceName;
            GetReferenceToXmlDataModel(out xmlDataModelFile, out assemblyContainingDataModelResource,
                                       out fullQualifiedXmlDataModelResourceName);

            Stream xmlDataStream;
            // A file takes precedence. The resource is used only when no file is given.
            if (xmlDataModelFile != null)
            {
                // FileShare.ReadWrite lets other processes keep the file open for writing while it
                // is read here.
                xmlDataStream = new FileStream(xmlDataModelFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            else if (assemblyContainingDataModelResource != null &&
                     !string.IsNullOrEmpty(fullQualifiedXmlDataModelResourceName))
            {
                // GetManifestResourceStream returns null when the name is not found; that case is
                // caught below.
                xmlDataStream = assemblyContainingDataModelResource.GetManifestResourceStream(fullQualifiedXmlDataModelResourceName);
            }
            else
            {
                // Reached when there is no file and either the assembly or the resource name is
                // missing.
                throw new InvalidOperationException(
                    "The method GetReferenceToXmlDataModel has to set either 'xmlStructureUpdateFileName' or " +
                    "'fullQualifiedXmlStructureUpdateResourceName' in order to work.");
            }
            if (xmlDataStream == null)
            {
                throw new InvalidOperationException(
                    "Can't get a stream from the output parameters of the method GetReferenceToXmlDataModel.");
            }
            // Stream handling from here on belongs to CompressionHelper.DecompressStream.
            return CompressionHelper.DecompressStream(xmlDataStream);
        }

        #endregion

        #region Support methods

        /// <summary>
        /// Adding the values collection of the version graph to the known version list of <see cref="SimpleXmlStructureUpdateStep"/>s.
        /// </summary>
        /// <returns></returns>
        [NotNull]
        private List<SimpleXmlStructureUpdateStep> ConvertVersionGraphToVersionSteps()
        {
            // First get the version list
            List<SimpleXmlStructureUpdateStep> versionList = new List<SimpleXmlStructureUpdateStep>(GetVersionGraph().UpdateVersions.Count);

            // And now identify the start node and add all following merged versions as well.
            foreach (UpdateVersionNode node in GetVersionGraph().UpdateVersions)
            {
                // Each graph node becomes its own step. Merging happens later in
                // PrepareVersionsForUpdate.
                versionList.Add(CreateUpdateStepFromNode(node));
            }
            return versionList;
        }

        /// <summary>
        /// This method will be called each time a step has to be created.
        /// </summary>
        /// <param name="versionNode">The node to wrap.</param>
        /// <returns></returns>
        [NotNull]
        private SimpleXmlStructureUpdateStep CreateUpdateStepFromNode([NotNull] UpdateVersionNode versionNode)
        {
            // Every step, including merged ones, shares this connection and the cached
            // ResourceTranslator.
            return new SimpleXmlStructureUpdateStep(Connection, versionNode, ResourceTranslator);
        }

        /// <summary>
        /// Builds one event slot for each known version, then lets the derived class fill them in
        /// through AttachVersionEvents.
        /// </summary>
        [NotNull]
        private HashMap<Version, XmlBasedStructureVersionEvents> GetVersionEvents([NotNull] IEnumerable<SimpleStructureUpdateStep> fullXmlVersionList)
        {
            // Keys cover every assembled version, including steps below the installed version that
            // will be skipped, so AttachVersionEvents may index any defined version.
            HashMap<Version, XmlBasedStructureVersionEvents> versionEvents = new HashMap<Version, XmlBasedStructureVersionEvents>();
            foreach (SimpleStructureUpdateStep versionStep in fullXmlVersionList)
            {
                // Cloning the Version here is necessary since there is a problem that
                // callers might change the object we pass them, which will alter our dictionary keys...
                Version version = (Version)versionStep.Version.Clone();
                // Versions are unique at this point, because AssembleUpdateVersions rejects
                // duplicates.
                versionEvents.Add(version, new XmlBasedStructureVersionEvents());
            }
            AttachVersionEvents(versionEvents);
            return versionEvents;
        }

        /// <summary>
        /// Combines XML and conventional steps into one ascending list and rejects versions that
        /// occur twice.
        /// </summary>
        [NotNull]
        private List<SimpleStructureUpdateStep> AssembleUpdateVersions([NotNull] List<SimpleXmlStructureUpdateStep> xmlBasedVersions,
                                                                           [NotNull] List<SimpleConventionalUpdateStep> conventionalVersions)
        {
            // This only upcasts each XML step to the common base type; no new step objects are
            // created.
            List<SimpleStructureUpdateStep> allUpdateSteps = xmlBasedVersions.ConvertAll(input =>
            {
                SimpleStructureUpdateStep result = input;
                return result;
            });

            // Each conventional step is wrapped with the same connection as the XML steps.
            allUpdateSteps.AddRange(conventionalVersions.ConvertAll(step => step.ConvertToUpdateStep(Connection)));
            // Returning early avoids indexing element zero of an empty list below.
            if (allUpdateSteps.Count == 0)
            {
                return allUpdateSteps;
            }

            // after we mixed up steps of various origins, the steps need to be sorted to the right order again.
            allUpdateSteps.Sort((x, y) => x.Version.CompareTo(y.Version));

            // After the sort, neighbours can only be equal or ascending, so a result of zero or
            // more means a duplicate. For example, XML 1.2.0 and conventional 1.2.0 both present
            // causes a throw.
            Version lastVersion = allUpdateSteps[0].Version;
            for (int i = 1; i < allUpdateSteps.Count; i++)
            {
                Version currentVersion = allUpdateSteps[i].Version;
                if (lastVersion.CompareTo(currentVersion) >= 0)
                {
                    throw new InvalidOperationException(string.Format("Found version {0} twice or more.", lastVersion));
                }
                lastVersion = currentVersion;
            }

            return allUpdateSteps;
        }

        /// <summary>
        /// Filters by IncludeVersionInUpdate, then folds consecutive XML steps into one merged step
        /// wherever no event forces a boundary.
        /// </summary>
        [NotNull]
        private List<SimpleStructureUpdateStep> PrepareVersionsForUpdate([NotNull] List<SimpleStructureUpdateStep> allUpdateSteps,
                                                                                [NotNull] Version currentVersionNumber)
        {
            // Let's see if we have to distribute some events to the predefined versions..
            HashMap<Version, XmlBasedStructureVersionEvents> versionEvents = GetVersionEvents(allUpdateSteps);
            // Now create a neat list of items as expected for the update.
            // allUpdateSteps ist pre-sorted and ascending.
            // For optimizations take this as a list of memorizer style
            List<SimpleStructureUpdateStep> updateVersions = new List<SimpleStructureUpdateStep>(allUpdateSteps.Count);

            // and create a list of steps which should be updated, forcefully respecting the current version.
            bool hasMergedVersionNode = false;
            // The pending XML node that has not been added yet. It is null when nothing is
            // pending.
            UpdateVersionNode mergingVersionNode = null;

            // This depends on allUpdateSteps being in ascending order, so merges only join
            // versions that follow one another.
            for (int i = 0; i < allUpdateSteps.Count; i++)
            {

                //  Only if the version should be updated, the structure has to be touched..
                if (IncludeVersionInUpdate(currentVersionNumber, allUpdateSteps[i].Version))
                {
                    // Null means the step is a wrapped conventional step, which is never merged.
                    var xmlVersion = allUpdateSteps[i] as SimpleXmlStructureUpdateStep;
                    if (xmlVersion == null)
                    {
                        // We don't have any additional information to handle here so we will have
                        // to use the version as is. First lock it in..
                        SimpleStructureUpdateStep versionNode = allUpdateSteps[i];
                        // Now check if there is anything to update..
                        if (mergingVersionNode != null)
                        {
                            // but lock it in if so
                            updateVersions.Add(CreateUpdateStepFromNode(mergingVersionNode));
                            // Reset so that the next XML step starts a fresh merge.
                            mergingVersionNode = null;
                            hasMergedVersionNode = false;
                        }
                        updateVersions.Add(versionNode);
                    }
                    else
                    {
                        UpdateVersionNode versionNode = xmlVersion.VersionNode;
                        // No node is pending, so this node either goes in by itself or starts a
                        // new merge.
                        if (mergingVersionNode == null)
                        {
                            // the node wasn't merged with others yet.. lock it in? assigned so we are done in this step...
                            if (HasAfterEvent(versionNode, versionEvents))
                            {
                                // A node with an after event cannot absorb later nodes. Otherwise
                                // its event would run after their changes too.
                                updateVersions.Add(CreateUpdateStepFromNode(versionNode));
                            }
                            else
                            {
                                // Kept pending so that following XML nodes without events can be
                                // merged into it.
                                mergingVersionNode = versionNode;
                            }
                        }
                        else
                        {
                            // Before updating the version, we will have to upgrade it respecting the attached events
                            // So first check if the new node has a before event..
                            if (HasBeforeEvent(versionNode, versionEvents))
                            {
                                // lock in the old value..
                                updateVersions.Add(CreateUpdateStepFromNode(mergingVersionNode));
                                // This node starts a new pending merge. It is not cloned yet,
                                // because nothing has been merged into it.
                                mergingVersionNode = versionNode;
                                hasMergedVersionNode = false;
                            }
                            else
                            {
                                // We are merging.. so check first..
                                if (!hasMergedVersionNode)
                                {
                                    // Clone it first..
                                    mergingVersionNode = (UpdateVersionNode)mergingVersionNode.Clone();
                                    // Later merges go into the same clone without cloning again.
                                    hasMergedVersionNode = true;
                                }
                                // For example, with 1.1, 1.2 and 1.3 and no events, all three end
                                // up as one step.
                                mergingVersionNode.MergeWith(versionNode);
                            }

                            // And if we have event or after event, lock it in as well...
                            if (HasAfterEvent(mergingVersionNode, versionEvents))
                            {
                                updateVersions.Add(CreateUpdateStepFromNode(mergingVersionNode));
                                mergingVersionNode = null;
                                hasMergedVersionNode = false;
                            }
                        }
                    }
                }
            }

            // Locking in the version if necessary..
            if (mergingVersionNode != null)
            {
                // Adds the last pending merge when the list ends with XML steps.
                updateVersions.Add(CreateUpdateStepFromNode(mergingVersionNode));
            }
            // And set the version events to the temporary list
            AssignStructureUpdateEvents(updateVersions, versionEvents);
            return updateVersions;
        }

        /// <summary>
        /// The lookup uses the node's own Version as the key. A missing or empty slot counts as "no
        /// event".
        /// </summary>
        private static bool HasBeforeEvent([NotNull] UpdateVersionNode versionNode,
                                                  [NotNull] HashMap<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // The key must come from the assembled versions, since GetVersionEvents creates only
            // those keys.
            XmlBasedStructureVersionEvents eventInfo = versionEvents[versionNode.Version];
            return eventInfo != null && eventInfo.BeforeStructureUpdateDelegate != null;
        }

        private static bool HasAfterEvent([NotNull] UpdateVersionNode versionNode,
                                                 [NotNull] HashMap<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            XmlBasedStructureVersionEvents eventInfo = versionEvents[versionNode.Version];
            return eventInfo != null && eventInfo.AfterStructureUpdateDelegate != null;
        }

        /// <summary>
        /// For a merged node, before events are looked up by the first merged entry and after
        /// events by the node's own Version.
        /// </summary>
        private static void AssignStructureUpdateEvents([NotNull] List<SimpleStructureUpdateStep> versionList,
                                                               [NotNull] HashMap<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            for (int i = 0; i < versionList.Count; i++)
            {
                var xmlVersion = versionList[i] as SimpleXmlStructureUpdateStep;
                if (xmlVersion != null)
                {
                    UpdateVersionNode versionNode = xmlVersion.VersionNode;
                    Version version = versionNode.Version;
                    // With merged versions, the before event belongs to the first merged entry
                    // rather than to the node's own Version.
                    if (versionNode.MergedVersions.Count > 0)
                    {
                        version = versionNode.MergedVersions[0].Key;
                    }

                    XmlBasedStructureVersionEvents versionFeatures;
                    if (versionEvents.TryGetValue(version, out versionFeatures))
                    {
                        // AttachVersionEvents may have replaced a slot with null. That is rejected
                        // here instead of failing later when the event is raised.
                        if (versionFeatures == null)
                        {
                            throw new InvalidOperationException("A null reference was set in the method AttachVersionEvents to the value.");
                        }
                        // If neither delegate is set, adding null leaves the event without
                        // handlers.
                        xmlVersion.BeforeStructureUpdate += versionFeatures.BeforeStructureUpdateDelegate;
                    }

                    // This uses the node's own Version, which can differ from the key used for the
                    // before event above.
                    if (versionEvents.TryGetValue(versionNode.Version, out versionFeatures))
                    {
                        if (versionFeatures == null)
                        {
                            throw new InvalidOperationException("A null reference was set in the method AttachVersionEvents to the value.");
                        }
                        xmlVersion.AfterStructureUpdate += versionFeatures.AfterStructureUpdateDelegate;
                    }
                }
            }
        }

        #endregion
    }

    #endregion

    #region SimpleStructureUpdateStep

    /// <summary>
    /// Represents a step to update an arbitrary version of structure (e.g. the AIM Data Model).
    /// </summary>
    [DebuggerDisplay("Version = {Version.ToString(3)}, Description = {Description}")]
    public abstract class SimpleStructureUpdateStep
    {
        /// <summary>
        /// A structure is created per step and initialised with this step's connection, so steps do
        /// not share a SimpleStructure.
        /// </summary>
        private readonly SimpleStructure simpleStructure;

        /// <summary>
        /// Gets the version number of this update step.
        /// </summary>
        [NotNull]
        public abstract Version Version { get; }

        /// <summary>
        /// Gets the description of this update step.
        /// </summary>
        [NotNull]
        public abstract string Description { get; }

        /// <summary>
        /// Runs the defined update in a derived class.
        /// </summary>
        /// <param name="status">The display where to show the progress of the update.</param>
        /// 
        /// <exception cref="StructureUpdateException">Generic exception for structure update failures.</exception>
        public abstract void RunUpdate([NotNull] IStatusDisplay status);

        /// <summary>
        /// Ctor which sets up the required parameter for the update.
        /// </summary>
        /// <param name="connection"></param>
        protected SimpleStructureUpdateStep([NotNull] Connection connection)
        {
            // Checked before use, because Init below needs a valid connection.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            Connection = connection;
            simpleStructure = new SimpleStructure();
            // The second argument is passed as null here.
            simpleStructure.Init(connection, null);
        }

        /// <summary>
        /// The <see cref="Connection"/> reference to the structure which requires an update.
        /// </summary>
        [NotNull]
        public Connection Connection { get; private set; }
        
        /// <summary>
        /// Returns the structure which should be updated.
        /// </summary>
        [NotNull]
        public SimpleStructure SimpleStructure
        {
            get
            {
                return simpleStructure;
            }
        }
    }

    #endregion

    #region SimpleSimpleConventionalUpdateStep

    /// <summary>
    /// This class contains all information to describe an update step.
    /// </summary>
    public class SimpleConventionalUpdateStep
    {
        /// <summary>
        /// All three fields are required and immutable once constructed; the constructor rejects
        /// nulls.
        /// </summary>
        private readonly Version version;
        private readonly string description;
        private readonly UpdateMethodDelegate updateMethod;

        /// <inheritdoc />
        public SimpleConventionalUpdateStep([NotNull] Version version, [NotNull] string description,
                                     [NotNull] UpdateMethodDelegate updateMethod)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }
            if (updateMethod == null)
            {
                throw new ArgumentNullException("updateMethod");
            }

            this.version = version;
            this.description = description;
            this.updateMethod = updateMethod;
        }

        /// <summary>
        /// Gets the defined version of this update step.
        /// </summary>
        [NotNull]
        public Version Version
        {
            get { return version; }
        }

        /// <summary>
        /// Gets the defined description of this update step.
        /// </summary>
        [NotNull]
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Wraps this step in the base type so that it can be sorted and run together with XML
        /// steps.
        /// </summary>
        [NotNull]
        internal SimpleStructureUpdateStep ConvertToUpdateStep([NotNull] Connection connection)
        {
            return new SimpleStructureUpdateStepWrapper(connection, this);
        }

        // We don't want to expose the SimpleStructureUpdateStep on public level so we have to encapsulate it...
        // so wrap it as SimpleStructureUpdateStep
        private class SimpleStructureUpdateStepWrapper : SimpleStructureUpdateStep
        {
            /// <summary>
            /// Version, Description and the update delegate are all taken from this parent.
            /// </summary>
            private readonly SimpleConventionalUpdateStep parent;

            internal SimpleStructureUpdateStepWrapper([NotNull] Connection connection,
                                                             [NotNull] SimpleConventionalUpdateStep simpleConventionalUpdateStep)
                : base(connection)
            {
                parent = simpleConventionalUpdateStep;
            }

            public override Version Version
            {
                get
                {
                    return parent.Version;
                }
            }

            public override string Description
            {
                get
                {
                    return parent.Description;
                }
            }

            public override void RunUpdate([NotNull] IStatusDisplay status)
            {
                // The wrapper itself is passed, so the delegate can reach Connection and
                // SimpleStructure.
                parent.updateMethod(this, status);
            }
        }

        /// <summary>
        /// Used as a delegate to update a structure to a newer version conventionally, and independently, without the aid of <see cref="VersionGraph"/>.
        /// </summary>
        /// <param name="simpleStructureUpdateStep">Contains the database connection context.</param>
        /// <param name="status">Indicates the current status of the running update.</param>
        /// 
        /// <exception cref="StructureUpdateException">in case we encounter problems or cannot perform this update (e.g. the target version exists already).</exception>
        /// <exception cref="InvalidOperationException">if you have called this wrongly (e.g. if this structure is too old or too new).</exception>
        /// <exception cref="IndustryModelException">All AIM exceptions getting fired here must be a derived class of IndustryModelException at all</exception>
        public delegate void UpdateMethodDelegate(SimpleStructureUpdateStep simpleStructureUpdateStep, IStatusDisplay status);
    }

    #endregion

    #region SimpleXmlStructureUpdateStep

    /// <summary>
    /// Represents a step to update an arbitrary version of structure (e.g. the AIM Data Model).
    /// </summary>
    public class SimpleXmlStructureUpdateStep : SimpleStructureUpdateStep
    {
        /// <summary>
        /// This node may be a merged clone created by PrepareVersionsForUpdate rather than a node
        /// of the graph.
        /// </summary>
        private readonly UpdateVersionNode versionNode;
        private readonly SimpleXmlUpdateHelper updateHelper;

        /// <summary>
        /// Ctor which sets up the required parameter for the update.
        /// </summary>
        /// <param name="connection">The database connection</param>
        /// <param name="versionNode">The version node from the xml file for the particular step.</param>
        /// <param name="resourceTranslator">The resource translator.</param>
        public SimpleXmlStructureUpdateStep([NotNull] Connection connection,
                                                 [NotNull] UpdateVersionNode versionNode,
                                                 [NotNull] ResourceTranslator resourceTranslator)
            : base(connection)
        {
            // The base constructor has already thrown on a null connection, so this check never
            // triggers.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (versionNode == null)
            {
                throw new ArgumentNullException("versionNode");
            }

            this.versionNode = versionNode;
            // The helper is built once per step and holds the node, so the node must not change
            // after construction.
            updateHelper = new SimpleXmlUpdateHelper(versionNode, connection, resourceTranslator, null);
        }

        /// <summary>
        /// Gets the version number of this update step.
        /// </summary>
        [NotNull]
        public override Version Version
        {
            get
            {
                return VersionNode.Version;
            }
        }

        /// <summary>
        /// Gets the description of this update step.
        /// </summary>
        public override string Description
        {
            get
            {
                // The description text is passed through the localizer on each read.
                return updateHelper.GetLocalizedString(VersionNode.Description);
            }
        }

        /// <summary>
        /// Gets the version node of the update.
        /// </summary>
        [NotNull]
        public UpdateVersionNode VersionNode
        {
            get
            {
                return versionNode;
            }
        }

        /// <summary>
        /// Hook for events before update.
        /// <see cref="XmlBasedStructureVersionEvents"/> objects.
        /// </summary>
        public event EventHandler<XmlBasedStructureVersionEventArgs> BeforeStructureUpdate;

        /// <summary>
        /// Hook for events after update.
        /// <see cref="XmlBasedStructureVersionEvents"/> objects.
        /// </summary>
        public event EventHandler<XmlBasedStructureVersionEventArgs> AfterStructureUpdate;

        /// <summary>
        /// Runs the defined update in a derived class.
        /// </summary>
        /// <param name="status">The display where to show the progress of the update.</param>
        /// 
        /// <exception cref="StructureUpdateException">Generic exception for structure update failures.</exception>
        public override void RunUpdate([NotNull] IStatusDisplay status)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            // First prepare the display
            var steps = new StatusDisplaySequence(status) { Maximum = 100 };

            // Task weights are relative. With both events present, 0.1, 0.8 and 0.1 give 10, 80
            // and 10 of the 100 units.
            if (BeforeStructureUpdate != null)
            {
                // A before task is registered only when there are handlers, so no progress is
                // reserved for events that do not exist.
                steps.AddTask(0.1);
            }

            steps.AddTask(0.8);

            if (AfterStructureUpdate != null)
            {
                steps.AddTask(0.1);
            }

            // Before handlers run ahead of the structure changes, and after handlers run once they
            // are done.
            if (BeforeStructureUpdate != null)
            {
                steps.NextTask();
                BeforeStructureUpdate(this, new XmlBasedStructureVersionEventArgs(steps));
            }

            // Take the next step
            steps.NextTask();
            RunXmlStructureUpdate(steps);

            if (AfterStructureUpdate != null)
            {
                steps.NextTask();
                AfterStructureUpdate(this, new XmlBasedStructureVersionEventArgs(steps));
            }
            // Last step always finished..
            steps.Value = steps.Maximum;
        }

        /// <summary>
        /// Progress is reported through the sub-sequence handed in by RunUpdate.
        /// </summary>
        private void RunXmlStructureUpdate([NotNull] IStatusDisplay status)
        {
            updateHelper.RunXmlStructureUpdate(status);
        }
    }
    #endregion
}
