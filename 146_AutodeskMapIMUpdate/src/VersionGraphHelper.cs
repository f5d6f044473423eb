using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.Xml;
using Version = System.Version;

using JetBrains.Annotations;

using log4net;


namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// A helper class for the version graph.
    /// </summary>
    public class VersionGraphHelper : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VersionGraphHelper"/> class.
        /// </summary>
        /// <param name="versionGraph">The version graph.</param>
        /// <seealso cref="VersionGraphHelper(string)"/>
        /// <seealso cref="VersionGraphHelper(Stream)"/>
        public VersionGraphHelper([NotNull] VersionGraph versionGraph)
        {
            if (versionGraph == null)
            {
                // Only null is rejected here; the graph is kept as is and is not copied.
                throw new ArgumentNullException("versionGraph");
            }

            this.versionGraph = versionGraph;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionGraphHelper"/> class.
        /// </summary>
        /// <param name="fileName">The name of the version graph file.</param>
        /// <seealso cref="VersionGraphHelper(VersionGraph)"/>
        /// <seealso cref="VersionGraphHelper(Stream)"/>
        public VersionGraphHelper([NotNull] string fileName)
        {
            // An empty string is rejected along with null, although the exception type reports it
            // as a null argument.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // FileShare.ReadWrite lets other processes keep the file open for writing while it is
            // read here.
            var fileStreamPackage = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // On success only dataModelInfo is set; versionGraph stays null until GetVersionGraph
            // builds it from this info.
            if (!VersionGraph.TryLoadSimple(fileStreamPackage, out dataModelInfo))
            {
                throw new ArgumentException("The file provided doesn't contain a valid VersionGraph XML tree", "fileName");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionGraphHelper"/> class.
        /// </summary>
        /// <param name="xmlStream">The XML stream of the version graph file.</param>
        /// <seealso cref="VersionGraphHelper(VersionGraph)"/>
        /// <seealso cref="VersionGraphHelper(string)"/>
        public VersionGraphHelper([NotNull] Stream xmlStream)
        {
            if (xmlStream == null)
            {
                throw new ArgumentNullException("xmlStream");
            }

            // The caller keeps ownership of the stream; this constructor does not dispose it.
            if (!VersionGraph.TryLoadSimple(xmlStream, out dataModelInfo))
            {
                throw new ArgumentException("The XML stream provided doesn't contain a valid VersionGraph XML tree", "xmlStream");
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The validator is disposed first; the finally block still releases the data model
                // info and plug-ins if this throws.
                DisposeEditingVersionValidator();
            }
            finally
            {
                // Each field is copied and cleared before it is disposed, so a second Dispose call
                // finds null and does nothing.
                var dataModelInfo = this.dataModelInfo;
                this.dataModelInfo = null;

                if (dataModelInfo != null)
                {
                    dataModelInfo.Dispose();
                }

                var availableXmlDataModelPlugIns = this.availableXmlDataModelPlugIns;
                this.availableXmlDataModelPlugIns = null;

                if (availableXmlDataModelPlugIns != null)
                {
                    // The map holds only plug-ins that won their code; duplicates were already
                    // disposed when the map was filled.
                    foreach (var pair in availableXmlDataModelPlugIns)
                    {
                        pair.Value.Dispose();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the version data has been modified.
        /// </summary>
        /// <value><c>true</c> if the version data has been modified; otherwise, <c>false</c>.</value>
        public bool DataModified
        {
            get
            {
                // Reports false whenever no validator exists, which is the case until
                // GetEditingVersion runs with validation enabled.
                return editingVersionValidator != null && editingVersionValidator.TreeModified;
            }

            set
            {
                // Without a validator the value is dropped and only logged, so setting this before
                // validation starts has no effect.
                if (editingVersionValidator == null)
                {
                    logger.ErrorFormat("Tried to set the property {0} without having a XmlUpdateNodeTreeValidator instance.", "DataModified");
                    return;
                }

                editingVersionValidator.TreeModified = value;
            }
        }

        /// <summary>
        /// Gets the data model information.
        /// </summary>
        /// <returns>The <see cref="IDataModelInfo"/>. Never <c>null</c>.</returns>
        [NotNull]
        public IDataModelInfo GetDataModelInfo()
        {
            // A loaded graph takes precedence, because GetVersionGraph disposes and clears
            // dataModelInfo once it has built the graph.
            if (versionGraph != null)
            {
                return versionGraph;
            }

            if (dataModelInfo == null)
            {
                throw new InvalidOperationException("The internal variable dataModelInfo is not set.");
            }

            return dataModelInfo;
        }

        /// <summary>
        /// Gets the version graph.
        /// </summary>
        /// <returns>The <see cref="VersionGraph"/>. Never <c>null</c>.</returns>
        [NotNull]
        public VersionGraph GetVersionGraph()
        {
            if (versionGraph == null)
            {
                if (dataModelInfo == null)
                {
                    throw new InvalidOperationException("The internal variable dataModelInfo is not set.");
                }

                // This conversion happens only once; after it, dataModelInfo is null and only
                // versionGraph is used.
                versionGraph = dataModelInfo.GetVersionGraph();

                // clears the file stream or underlying object,
                // so that the version graph file is not locked in a strange mood
                dataModelInfo.Dispose();
                this.dataModelInfo = null;
            }

            return versionGraph;
        }

        /// <summary>
        /// Loads required base data models. Will do nothing if it is already called.
        /// Must be called before <see cref="GetEditingVersion()"/> is called for the first time.
        /// </summary>
        public void LoadRequiredBaseDataModels()
        {
            // A non-null merged model marks a completed run; the early returns below leave it
            // null, so a later call repeats those checks.
            if (mergedBaseDataModels != null)
            {
                // method is already called
                return;
            }

            var versionGraph = GetVersionGraph();

            // A graph with no required codes needs no merge, so the plug-in lookup is skipped
            // altogether.
            if (versionGraph.RequiredDataModelCodes.Count == 0)
            {
                return;
            }

            LoadAvailableXmlDataModels();

            if (availableXmlDataModelPlugIns.Count == 0)
            {
                logger.Warn("Unable to find required data models to use as extension data model.");
                return;
            }

            // merge all required base data models into 1 version
            var baseDataModel = GetBaseDataModelsAsOneVersion() ?? new UpdateVersionNode();

            baseDataModel.Version = mergedBaseVersionNumber;
            baseDataModel.Description.Text = Properties.Resources.TempVersionUpdateStepDescriptionForExtensions;
            baseDataModel.MergedVersions.Clear();
            // Every node of the merged model is flagged as external, so AddResourceCallback later
            // excludes it from the translation workload.
            RecursiveHelper.EnumerateOverItem<XmlUpdateNode>(
                baseDataModel,
                (item, parameters) => item.BelongsToExternalDataModel = true);
            baseDataModel.AutomaticUpdateEnabled = true;

            // The check comes after the merge so the error only arises when a merged model would
            // actually be produced.
            if (editingVersion != null)
            {
                throw new InvalidOperationException("Loading the required base data models have to be called before the method GetEditingVersion() is run.");
            }

            mergedBaseDataModels = baseDataModel;
        }

        /// <summary>
        /// Gets the editing version and reconstructs it, if it isn't available yet.
        /// The resulting version is stored internally <see cref="StoreEditingVersionInGraph"/>.
        /// Validation results are available in the validationResults item.
        /// </summary>
        /// <returns>The fully reconstructed <see cref="UpdateVersionNode"/>.</returns>
        [NotNull]
        public UpdateVersionNode GetEditingVersion()
        {
            IList<ValidationResult> dummy;

            return GetEditingVersion(false, out dummy);
        }

        /// <summary>
        /// Gets the editing version and reconstructs it, if it isn't available yet.
        /// The resulting version is stored internally <see cref="StoreEditingVersionInGraph"/>.
        /// Validation results are available in the validationResults item.
        /// </summary>
        /// <param name="enableValidation">if set to <c>true</c> [enable validation].</param>
        /// <param name="validationResults">The validation results.</param>
        /// <returns>The fully reconstructed <see cref="UpdateVersionNode"/>.</returns>
        [NotNull]
        public UpdateVersionNode GetEditingVersion(bool enableValidation, [NotNull] out IList<ValidationResult> validationResults)
        {
            // The version is rebuilt only on first use or after StoreEditingVersionInGraph has
            // cleared it; the previous validator would refer to an outdated tree.
            if (editingVersion == null)
            {
                DisposeEditingVersionValidator();

                var versionGraph = GetVersionGraph();

                if (mergedBaseDataModels != null)
                {
                    // A clone is inserted at index 0, so the base content precedes every real
                    // update version. StoreEditingVersionInGraph removes it again at the same
                    // index.
                    versionGraph.UpdateVersions.Insert(0, (UpdateVersionNode)mergedBaseDataModels.Clone());
                }

                editingVersion = versionGraph.GetFullVersion(true, true, true);
            }

            if (editingVersion == null)
            {
                throw new NoVersionFoundInVersionGraphException(GetVersionGraph());
            }

            // A validator is created only once; later calls with validation enabled get an empty
            // result list, even if the earlier validation reported problems.
            if (enableValidation && editingVersionValidator == null)
            {
                editingVersionValidator = new XmlUpdateNodeTreeValidator(editingVersion, out validationResults);
            }
            else
            {
                validationResults = new ValidationResult[0];
            }

            return editingVersion;
        }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        /// <returns>The readonly collection of <see cref="ResourceElement"/>s. Never <c>null</c>.</returns>
        [NotNull]
        public ICollection<ResourceElement> GetResources()
        {
            var versionGraph = GetVersionGraph();
            // The comparer compares Text, Comment and Key, so equal resources coming from
            // different nodes are counted once.
            var contentList = new Autodesk.Map.IM.Collections.Generic.HashSet<ResourceElement>(ResourceElementComparer.Instance);

            if (!string.IsNullOrEmpty(versionGraph.Description.Key) && !string.IsNullOrEmpty(versionGraph.Description.Text))
            {
                contentList.Add(versionGraph.Description);
            }

            // Without a version being edited, a full version is built here only for reading; it is
            // not stored in the field.
            var editingVersion = this.editingVersion ?? versionGraph.GetFullVersion(true, false, false);
            if (editingVersion != null)
            {
                RecursiveHelper.EnumerateOverItem<ResourceElement>(
                    editingVersion,
                    AddResourceCallback,
                    contentList);

                // The full version's own description is left out; graph and update version
                // descriptions are added separately.
                contentList.Remove(editingVersion.Description);
            }

            foreach (var updateVersionNode in versionGraph.UpdateVersions)
            {
                // The synthetic merged base node is skipped so that its description text is not
                // offered for translation.
                if (updateVersionNode.Version != mergedBaseVersionNumber
                    && !string.IsNullOrEmpty(updateVersionNode.Description.Key)
                    && !string.IsNullOrEmpty(updateVersionNode.Description.Text))
                {
                    contentList.Put(updateVersionNode.Description);
                }
            }

            return contentList;
        }

        /// <summary>
        /// Stores the editing version in the graph.
        /// </summary>
        public void StoreEditingVersionInGraph()
        {
            if (editingVersion != null)
            {
                DisposeEditingVersionValidator();

                var versionGraph = GetVersionGraph();

                // The validator is disposed before the edited tree is written back as a diff.
                // Clearing editingVersion makes the next GetEditingVersion call rebuild the
                // version.
                versionGraph.SaveFullVersionAsDiff(editingVersion);
                editingVersion = null;

                if (mergedBaseDataModels != null)
                {
                    // This removes the merged base clone inserted at index 0 by GetEditingVersion,
                    // so it is not saved into the file.
                    versionGraph.UpdateVersions.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Saves the data model.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="updateModificationEntries">if set to <c>true</c> [update modification entries].</param>
        public void SaveDataModel([NotNull] FileInfo fileName, bool updateModificationEntries)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // Refresh discards cached file state, so the existence and read-only checks reflect
            // the disk at this moment.
            fileName.Refresh();

            if (fileName.Exists && fileName.IsReadOnly)
            {
                throw new ReadOnlyException(string.Format(Properties.Resources.ErrorMessageTheFile0IsReadOnly, fileName.FullName));
            }

            // Pending edits are written into the graph first; otherwise the saved file would lack
            // them.
            StoreEditingVersionInGraph();
            var versionGraph = GetVersionGraph();
            if (updateModificationEntries)
            {
                versionGraph.ModifiedDate = DateTime.Now;
                versionGraph.ModifiedBy = Environment.UserName;
            }

            versionGraph.Save(fileName.FullName);
        }

        /// <summary>
        /// Disposes the editing version validator.
        /// </summary>
        private void DisposeEditingVersionValidator()
        {
            if (editingVersionValidator != null)
            {
                editingVersionValidator.Dispose();
                editingVersionValidator = null;
            }
        }

        /// <summary>
        /// Loads the available XML data models.
        /// </summary>
        private void LoadAvailableXmlDataModels()
        {
            if (availableXmlDataModelPlugIns != null)
            {
                // method already run
                return;
            }

            // The map is created before the directory check, so a failed lookup still counts as a
            // completed load and is not retried.
            availableXmlDataModelPlugIns = new HashMap<DMCodeNumber, XmlBasedDocumentStructureUpdatePlugIn>();

            if (string.IsNullOrEmpty(Config.InstallationInfo.BinDirectory.FullName))
            {
                logger.ErrorFormat("Unable to load the base data model. Can't find the location of the assemblies.");
                return;
            }

            var plugIns =
                UpdatePlugInHandler.GetUpdatePlugIns(
                    (DocumentStructureUpdatePlugIn plugIn) =>
                        {
                            var xmlPlugIn = plugIn as XmlBasedDocumentStructureUpdatePlugIn;
                            return xmlPlugIn != null && xmlPlugIn.DataModelCode != null;
                        },
                    (ex) =>
                        {
                            logger.Warn("At least one plug-in could not be loaded.", ex);
                            // Returning true lets loading go on after a plug-in fails, so one
                            // broken plug-in does not block the others.
                            return true;
                        }).Cast<XmlBasedDocumentStructureUpdatePlugIn>();

            foreach (var plugIn in plugIns)
            {
                // When two plug-ins have the same code, the first one stays and later ones are
                // disposed at once.
                if (!availableXmlDataModelPlugIns.Put(plugIn.DataModelCode, plugIn))
                {
                    logger.WarnFormat("More than one data model found with data model code = {0}", plugIn.DataModelCode);
                    plugIn.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the base data models as one version.
        /// </summary>
        /// <returns>One update node containing all base data models (using merges, if necessary). May be <c>null</c>.</returns>
        [CanBeNull]
        private UpdateVersionNode GetBaseDataModelsAsOneVersion()
        {
            var versionGraph = GetVersionGraph();
            var versionGraphStack = new Stack<VersionGraph>();
            // The set starts with the graph's own code, so a dependency cycle back to it is never
            // loaded.
            var versionGraphDictionary = new Autodesk.Map.IM.Collections.Generic.HashSet<DMCodeNumber>();

            // collect all base data models in a stack, using breadth first search
            versionGraphDictionary.Add(versionGraph.DataModelCode);

            var versionGraphQueue =
                new Queue<DMCodeNumber>(versionGraph.RequiredDataModelCodes);
            while (versionGraphQueue.Count > 0)
            {
                DMCodeNumber dataModelCode = versionGraphQueue.Dequeue();

                // check if the version graph is already loaded
                if (versionGraphDictionary.Contains(dataModelCode))
                {
                    continue;
                }

                XmlBasedDocumentStructureUpdatePlugIn plugIn;

                // load the version graph
                if (availableXmlDataModelPlugIns.TryGetValue(dataModelCode, out plugIn))
                {
                    // Codes with no matching plug-in are skipped without a warning, so the merge
                    // may be missing required models.
                    VersionGraph requiredVersionGraph = plugIn.DataModelInfo.GetVersionGraph();

                    versionGraphDictionary.Add(dataModelCode);
                    versionGraphStack.Push(requiredVersionGraph);

                    foreach (var subcode in requiredVersionGraph.RequiredDataModelCodes)
                    {
                        versionGraphQueue.Enqueue(subcode);
                    }
                }
            }

            // pop all graphs in an order to combine them to a new graph
            // this extends the lowest graph (first in stack) with all following graphs
            UpdateVersionNode resultArchetype = null;
            // The stack pops the deepest dependencies first, and those become the base that later
            // graphs are merged into.
            while (versionGraphStack.Count > 0)
            {
                VersionGraph nextGraph = versionGraphStack.Pop();

                // get the full base data model
                var nextArchetype = nextGraph.GetFullVersion(false, false, false);

                if (nextArchetype == null)
                {
                    logger.WarnFormat("The version graph with data model code = {0} doesn't contain an element in <{1}>", nextGraph.DataModelCode, "UpdateVersions");
                }
                else
                {
                    // Text is localized with the owning plug-in's translator before merging, so
                    // the merged model holds translated strings.
                    LocalizeNode(nextGraph.DataModelCode, nextArchetype);

                    if (resultArchetype == null)
                    {
                        resultArchetype = nextArchetype;
                    }
                    else
                    {
                        if (!resultArchetype.MergeWith(nextArchetype))
                        {
                            logger.InfoFormat("No difference between two base data models found.");
                        }
                    }
                }
            }

            return resultArchetype;
        }

        /// <summary>
        /// Adds the resource callback. Used to create a unique translation workload.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="parameters">Must contain one <see cref="HashSet{T}"/> which will be filled with the translation tasks.</param>
        private static void AddResourceCallback([NotNull] ResourceElement item, [NotNull] params object[] parameters)
        {
            // Resources whose parent is a Delete operation are skipped.
            if (item.Parent is IOperation && ((IOperation)item.Parent).Operation == StructureOperation.Delete)
            {
                // deleted elements don't need any translation
                return;
            }

            if (item.BelongsToExternalDataModel)
            {
                // resources belonging to external data models must not be in application update localization dictionaries
                return;
            }

            // parameters[0] must be the HashSet built in GetResources; any other type makes this
            // cast throw.
            var contentList = (Autodesk.Map.IM.Collections.Generic.HashSet<ResourceElement>)parameters[0];
            if (!string.IsNullOrEmpty(item.Key) && !string.IsNullOrEmpty(item.Text))
            {
                contentList.Put(item);
            }
        }

        /// <summary>
        /// Localizes the specified node.
        /// </summary>
        /// <param name="dmCodeNumber">The data model code number.</param>
        /// <param name="updateVersionNode">The update version node.</param>
        private void LocalizeNode(DMCodeNumber dmCodeNumber, UpdateVersionNode updateVersionNode)
        {
            XmlBasedDocumentStructureUpdatePlugIn plugIn;
            // Without a plug-in for the code the node keeps its original texts.
            if (!availableXmlDataModelPlugIns.TryGetValue(dmCodeNumber, out plugIn))
            {
                return;
            }

            var resourceTranslator = plugIn.DataModelResourceTranslator;

            updateVersionNode
                .EnumeratePropertiesOfType<ResourceElement>()
                .ForEach(
                    re =>
                        {
                            string localizedString;
                            if (resourceTranslator.TryGetLocalizedString(re, out localizedString))
                            {
                                re.Text = localizedString;
                            }
                        });
        }

        /// <summary>
        /// A <see cref="IEqualityComparer{T}"/> for <see cref="ResourceElement"/>s.
        /// </summary>
        private class ResourceElementComparer : IEqualityComparer<ResourceElement>
        {
            /// <summary>
            /// Singleton implementation.
            /// </summary>
            private static ResourceElementComparer singletonInstance;

            /// <summary>
            /// Initializes a new instance of the <see cref="ResourceElementComparer"/> class.
            /// </summary>
            private ResourceElementComparer()
            {
            }

            /// <summary>
            /// Gets the instance of the singleten object.
            /// </summary>
            /// <value>The instance.</value>
            [NotNull]
            internal static ResourceElementComparer Instance
            {
                get
                {
                    // The lazy initialization has no lock, so concurrent first calls may create
                    // separate instances; they behave identically.
                    if (singletonInstance == null)
                    {
                        singletonInstance = new ResourceElementComparer();
                    }

                    return singletonInstance;
                }
            }

            #region IEqualityComparer<ResourceElement> Members

            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <param name="x">The first object to compare.</param>
            /// <param name="y">The second object to compare.</param>
            /// <returns><c>true</c> if the specified objects are equal. <c>false</c> otherwise.</returns>
            public bool Equals([CanBeNull] ResourceElement x, [CanBeNull] ResourceElement y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                // Comparison is ordinal and case-sensitive. Two null values count as equal here.
                bool equals = string.Equals(x.Text, y.Text, StringComparison.Ordinal);
                if (equals)
                {
                    equals = string.Equals(x.Comment, y.Comment, StringComparison.Ordinal);
                }

                if (equals)
                {
                    equals = string.Equals(x.Key, y.Key, StringComparison.Ordinal);
                }

                return equals;
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <param name="obj">The object for which the hash code is calculated.</param>
            /// <returns>The calculated hash code.</returns>
            public int GetHashCode([CanBeNull] ResourceElement obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                int h;

                if (!string.IsNullOrEmpty(obj.Text))
                {
                    h = obj.Text.GetHashCode();
                }
                else
                {
                    h = 0;
                }

                if (!string.IsNullOrEmpty(obj.Comment))
                {
                    h ^= obj.Comment.GetHashCode();
                }
                else
                {
                    // The rotated result is thrown away, so empty Comment or Key fields leave the
                    // hash unchanged. Equal elements still get equal hashes.
                    XmlUpdateNode.RotateHashCode(h, 8);
                }

                if (!string.IsNullOrEmpty(obj.Key))
                {
                    h ^= obj.Key.GetHashCode();
                }
                else
                {
                    XmlUpdateNode.RotateHashCode(h, 16);
                }

                return h;
            }

            #endregion
        }

        /// <summary>
        /// The log4net logger.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The version number of the merged base data model.
        /// </summary>
        private static readonly Version mergedBaseVersionNumber = new Version(0, 0, 0, 0);

        /// <summary>
        /// The <see cref="VersionGraph"/>. May be <c>null</c>.
        /// </summary>
        [CanBeNull]
        private VersionGraph versionGraph;

        /// <summary>
        /// The <see cref="IDataModelInfo"/>. May be <c>null</c>.
        /// </summary>
        [CanBeNull]
        private IDataModelInfo dataModelInfo;

        /// <summary>
        /// The edited version of the <see cref="VersionGraph"/>. May be <c>null</c>.
        /// </summary>
        private UpdateVersionNode editingVersion;

        /// <summary>
        /// The <see cref="XmlUpdateNodeTreeValidator"/> for the currently edited version. May be <c>null</c>.
        /// </summary>
        private XmlUpdateNodeTreeValidator editingVersionValidator;

        /// <summary>
        /// The available data model plug-ins.
        /// </summary>
        private HashMap<DMCodeNumber, XmlBasedDocumentStructureUpdatePlugIn> availableXmlDataModelPlugIns;

        /// <summary>
        /// The merged base data models. May be <c>null</c>.
        /// </summary>
        private UpdateVersionNode mergedBaseDataModels;
    }
}
