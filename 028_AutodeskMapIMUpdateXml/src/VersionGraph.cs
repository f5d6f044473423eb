using System;

using System.Collections;

using System.Collections.Generic;

using System.Collections.Specialized;

using System.ComponentModel;

using System.Data;

using System.Diagnostics;

using System.Drawing.Design;

using System.IO;

using System.Linq;

using System.Reflection;

using System.Runtime.Serialization;

using System.Security.Permissions;

using System.Text;


using System.Windows.Forms;

using System.Xml;

using System.Xml.Linq;

using System.Xml.Serialization;



using Autodesk.Map.IM.Collections;

using Autodesk.Map.IM.Collections.Generic;


using Autodesk.Map.IM.Update.Xml.Properties;




using JetBrains.Annotations;
using Version = System.Version;

using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Exception;

using Autodesk.Map.IM.Update.Xml.Utils;

using log4net;




namespace Autodesk.Map.IM.Update.Xml

{
    /// <summary>

    /// Represents the graph of one Data Model. It corresponds to the content of the XML file for one Data Model that

    /// is located in DataModel.XML directory. In case it is serialized out into one file then normally all available

    /// nodes and attributes will be serialized. That means also all values that correspond to their default values.

    /// </summary>

    [Serializable()]

    [DebuggerDisplay("VersionGraph: DMC = {DataModelCode.ToString(),nq}; Description = {Description.Text}")]

    [XmlRoot(Namespace = null, ElementName = "StructureVersioning")]

    public sealed partial class VersionGraph : XmlUpdateNode, IWithChildren, IDataModelInfo, IDisposable

    {
        private const string commonNodeOwnerTag = "COMMONNODE:";
        private const string DESCRIPTION_ELEMENT_NAME = "Description";
        private const string LOCALIZATION_RESOURCE_FILE_NAME = "LocalizationResourceFileName";
        private const string VERSION_ELEMENT_NAME = "Version";
        private bool graphAlreadyCleanedUp;
        private DMCodeNumber dataModelCode;
        private DateTime modifiedDate = DateTime.Now;
        private ObservableCollection<UpdateVersionNode> updateVersions;
        private ResourceElement description;
        private System.Collections.ObjectModel.ObservableCollection<DMCodeNumber> requiredDataModelCodes;
        private Version version;
        private const string CAPTION_PREFIX_FALLBACK_ELEMENT_NAME = "CaptionPrefixFallback";
        private const string DATA_MODEL_CODE_ELEMENT_NAME = "DataModelCode";
        private const string REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME = "RequiredDataModelCodes";
        private const string UPDATE_VERSION_COLLECTION_ELEMENT_NAME = "UpdateVersions";
        private string captionPrefixFallback;
        private string localizationResourceFileName;
        private string modifiedBy;
        private string templateFileName;


        /// <summary>

        /// The latest supported XML file version. This member should be increased at least on any upcoming version

        /// of Autodesk Infrastructure Map.

        /// </summary>

        [NotNull]

        public static readonly Version LatestXmlFileVersion = new Version(2, 6, 0, 0);



        /// <summary>

        /// Default file extension of Data Models without any dot.

        /// </summary>

        public static readonly string DefaultFileExtension = "genx";



        /// <summary>

        /// A logger which can be used by the whole library and its descendants.

        /// </summary>

        private static readonly Lazy<ILog> logger =
            new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));



        /// <summary>

        /// New line character sequence used by all Data Models including the main Featureclasses and Tables.xml file.

        /// </summary>

        public static readonly string NewLine = "\r\n";



        /// <summary>

        /// Creates a new instance of the VersionGraph class.

        /// </summary>

        public VersionGraph()

            : this(false)

        {

            // nothing further

        }



        /// <summary>

        /// Creates a new instance of the VersionGraph class.

        /// </summary>

        /// <param name="automaticUpdateEnabled">Indicates whether automatic updates are enabled. If this is <c>true</c>

        /// then the automatic update will one time delete all removed features and tables from the graph.</param>

        public VersionGraph(bool automaticUpdateEnabled)

        {

            // The version is always the latest supported one. The setter of VersionElement ignores
            // input, so a version read from a file is never kept.
            this.version = LatestXmlFileVersion;

            this.modifiedDate = DateTime.Now;



            RequiredDataModelCodes = new System.Collections.ObjectModel.ObservableCollection<DMCodeNumber>();

            // The collection is created with this graph as its parent.
            UpdateVersions = new ObservableCollection<UpdateVersionNode>((IWithChildren)this);



            AutomaticUpdateEnabled = automaticUpdateEnabled;

        }



        /// <summary>

        /// This constructor is important for deserialization.

        /// </summary>

        /// <param name="info">the serialization info</param>

        /// <param name="context">the streaming context</param>

        private VersionGraph([NotNull] SerializationInfo info, StreamingContext context)

            : base(info, context)

        {

            // The same version is set for serialization-based construction, because the other
            // constructor does not run on this path. The modified date's default is a field
            // initializer, which runs before the base constructor restores the stored date.
            this.version = LatestXmlFileVersion;

        }



        #region IDisposable

#pragma warning disable S3881 // Manual because attaching to events is done in different places, but should be detached here

        void IDisposable.Dispose()

#pragma warning restore S3881

        {

            // NOP

        }

        #endregion



        #region events



        /// <summary>

        /// Raises when the collection of updates versions changes.

        /// </summary>

        public event NotifyCollectionChangedEventHandler UpdateVersionsCollectionChanged;



        /// <summary>

        /// Raises the <see cref="UpdateVersionsCollectionChanged"/> event.

        /// </summary>

        /// <param name="e">An argument which contains informations about the change.</param>

        private void OnUpdateVersionsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)

        {

            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            NotifyCollectionChangedEventHandler handler = UpdateVersionsCollectionChanged;



            if (handler != null)

            {

                handler(this, e);

            }

        }



        private void RequiredDataModelCodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)

        {

            OnPropertyChanged(REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME);

        }



        private void UpdateVersions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)

        {

            OnUpdateVersionsCollectionChanged(args);

        }

        #endregion



        #region properties



        /// <summary>

        /// The XML file version for this graph which corresponds to the XML element <see cref="VersionElement"/>.

        /// </summary>

        [NotNull]

        [XmlIgnore()]

        [ReadOnly(true)]

        public Version Version { get { return version; } }



        /// <summary>

        /// The string representation of the file version. Needs to be invariant using the dot as many language

        /// settings use other character. Direct usage of this property is only for the XML serialization engine.

        /// </summary>

        [NotNull]

        [DiffIgnore()]

        [System.ComponentModel.Browsable(false)]

        [XmlElement(ElementName = "Version", Namespace = null)]

        public string VersionElement { get { return version.ToString(); } set { } }



        /// <summary>

        /// Gets or sets the Data Model code for this graph.

        /// </summary>

        [CanBeNull]

        [XmlElement(ElementName = "DataModelCode", Namespace = null)]

        public DMCodeNumber DataModelCode

        {

            get { return dataModelCode; }

            set

            {

                ReplaceValue(ref dataModelCode,

                             value,

                             DATA_MODEL_CODE_ELEMENT_NAME);

            }

        }



        /// <summary>

        /// Gets a collection of other Data Models (their Data Model codes) that need to be homed in the same project

        /// if this Data Model is homed in the project.

        /// </summary>

        [NotNull]

        [XmlArray(ElementName = "RequiredDataModelCodes", Namespace = null)]

        [XmlArrayItem("DataModelCode", typeof(DMCodeNumber))]

        public System.Collections.ObjectModel.ObservableCollection<DMCodeNumber> RequiredDataModelCodes

        {

            get { return requiredDataModelCodes; }

            [DelegationMethod()]

            set

            {

                ReplaceCollection(ref requiredDataModelCodes,

                                  value,

                                  RequiredDataModelCodes_CollectionChanged,

                                  REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME);
            }

        }



        /// <summary>

        /// Gets or sets a value indicating whether the Data Model codes that are required to have this Data Model loaded

        /// should be serialized.

        /// </summary>

        [XmlIgnore()]

        [DiffIgnore()]

        [System.ComponentModel.Browsable(false)]

        [Obsolete("Only for XML serializer")]

        public bool RequiredDataModelCodesSpecified

        {

            // The XML serializer writes the element only when at least one code is present. The
            // empty setter lets deserialization pass.
            get { return RequiredDataModelCodes.Count > 0; }

            set { }

        }



        /// <summary>

        /// Gets or sets a valid XML identifier string that should be used as prefix for Featureclass and Table captions

        /// so that one can sort the Featureclass or Table not only by its caption but also by Data Model irrespective

        /// of its name.

        /// </summary>

        [CanBeNull]

        [XmlElement(ElementName = "CaptionPrefixFallback", Namespace = null)]

        public string CaptionPrefixFallback

        {

            get { return captionPrefixFallback; }

            set { ReplaceValue(ref captionPrefixFallback, value, CAPTION_PREFIX_FALLBACK_ELEMENT_NAME); }

        }



        /// <summary>

        /// Specifies whether the description should be serialized. This is needed by the XML serialization framework.

        /// </summary>

        [XmlIgnore()]

        [DiffIgnore()]

        [System.ComponentModel.Browsable(false)]

        [Obsolete("Only for XML serializer")]

        public bool DescriptionSpecified { get { return Description.RequiresSerialization; } set { } }



        /// <summary>

        /// Gets or sets the user-readable description of this Data Model.

        /// </summary>

        [NotNull]

        [XmlElement(ElementName = "Description", Namespace = null)]

        public ResourceElement Description

        {

            get

            {

                // The description is created on first access, so this getter never returns null.
                if (description == null)

                {

                    ReplaceResourceElement(ref description,

                                           new ResourceElement(),

                                           Description_PropertyChanged,

                                           null,

                                           null);

                }

                return description;

            }

            set

            {

                ReplaceResourceElement(ref description,

                                       value,

                                       Description_PropertyChanged,

                                       null,

                                       DESCRIPTION_ELEMENT_NAME);

            }

        }



        /// <summary>

        /// Gets or sets the file name relative to the Data Model directory that is located beneath

        /// "\DataModel.XML_english_(US)". It is used to fill the ObjectInfoLocalizationResourceFile.

        /// Normally this file name is empty which corresponds to the file Localization.resx. But for example for the

        /// building Data Model this path is "Building/Language/Localization.resx".

        /// </summary>

        [CanBeNull]

        [ReadOnly(true)]

        [XmlElement(ElementName = "LocalizationResourceFileName", Namespace = null)]

        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]

        public string LocalizationResourceFileName

        {

            get { return localizationResourceFileName; }

            set

            {

                //It is possible that there are no localization resources => empty string.

                if (!string.IsNullOrEmpty(value))

                {

                    if (Path.IsPathRooted(value))

                    {

                        throw new ArgumentException("Only relative paths are allowed.", "value");

                    }



                    // This rejects paths without a file name. For example, "Building/Language/" is
                    // rejected, while "Building/Language/Localization.resx" is accepted.
                    if (string.IsNullOrEmpty(Path.GetFileName(value)))

                    {

                        throw new ArgumentException("No file name found in the path.", "value");

                    }

                }



                ReplaceValue(ref localizationResourceFileName, value, LOCALIZATION_RESOURCE_FILE_NAME);

            }

        }



        /// <summary>

        /// Gets or sets the name of the database file (Microsoft Access database file or SQL script) that should be used

        /// to create the schema in the database.

        /// </summary>

        [CanBeNull]

        [XmlElement()]

        public string TemplateFileName

        {

            get { return templateFileName; }

            set { ReplaceValue(ref templateFileName, value, "TemplateFileName"); }

        }



        /// <summary>

        /// Gets or sets the user name of the person who last modified the Data Model XML file.

        /// </summary>

        [CanBeNull]

        [ReadOnly(true)]

        [XmlElement()]

        public string ModifiedBy

        {

            get

            {

                return modifiedBy;

            }

            set

            {

                ReplaceValue(ref modifiedBy, value, "ModifiedBy");

            }

        }



        /// <summary>

        /// Gets or sets the date the Data Model was last modified.

        /// </summary>

        [ReadOnly(true)]

        [XmlElement()]

        public DateTime ModifiedDate

        {

            get { return modifiedDate; }

            set { ReplaceValue(ref modifiedDate, value, "ModifiedDate"); }

        }



        /// <summary>

        /// Gets the version of the Data Model that is easy to use for the platform.

        /// </summary>

        [XmlElement("MaxUpdateVersion")]

        [System.ComponentModel.Browsable(false)]

        [CanBeNull]

        public string MaxUpdateVersion

        {

            get

            {

                var version = ((IDataModelInfo)this).MaxVersion;

                // This value is computed from the steps and is written for other readers. Its
                // setter ignores input, so a value read from a file has no effect.
                return version == null ? null : version.ToString();

            }

            set

            {

                // dummy for XML serialization

            }

        }



        /// <summary>

        /// Gets the collection of updates update versions.

        /// </summary>

        [NotNull]

        [XmlArray(ElementName = "UpdateVersions", Namespace = null)]

        [System.ComponentModel.Browsable(false)]

        public ObservableCollection<UpdateVersionNode> UpdateVersions

        {

            get { return updateVersions; }

            [DelegationMethod()]

            set

            {

                ReplaceCollection(ref updateVersions,

                                  value,

                                  UpdateVersions_CollectionChanged,

                                  UPDATE_VERSION_COLLECTION_ELEMENT_NAME);
            }

        }

        #endregion



        #region public methods



        /// <summary>

        /// Calculates a full version of the current graph.

        /// </summary>

        /// <param name="enableAutomaticUpdates"><c>true</c> if the automatic update mechanism should be enabled;

        /// <c>false</c> otherwise.</param>

        /// <param name="cleanUpGraph">If this parameter is <c>true</c> then the complete graph will be rewritten

        /// instead of only returning a full XML version (a normal step). Call this method normally only once before

        /// adding further updates.</param>

        /// <param name="copyCommonNodeAttributes">If this parameter is <c>true</c> then copies will be created from the

        /// values in the node <see cref="UpdateVersionNode.CommonNodes"/> for all individual Featureclasses and

        /// Tables. This means that the logic is reversed to that of the method <see cref="SaveFullVersionAsDiff"/>.</param>

        /// <returns>the currently available graph information or null</returns>

        [CanBeNull]

        public UpdateVersionNode GetFullVersion(bool enableAutomaticUpdates,

            bool cleanUpGraph = false, bool copyCommonNodeAttributes = false)

        {

            logger.Value.DebugFormat("Called GetFullVersion({0}) with UpdateVersions.Count = {1}.",

                enableAutomaticUpdates, UpdateVersions.Count);



            // With no steps there is nothing to merge, so null is returned.
            if (UpdateVersions.Count == 0)

            {

                return null;

            }



            UpdateVersionNode versionNode = GetMergedVersion(null, cleanUpGraph);



            if (copyCommonNodeAttributes)

            {

                CopyCommonNodeAttributesToIndividualNodes(versionNode);

            }



            if (enableAutomaticUpdates)

            {

                versionNode.AutomaticUpdateEnabled = true;

                // The handler stays attached until the caller changes the version of the full
                // node. At that point the pending renames are recorded.
                versionNode.PropertyChanged += CopyOldIdentificationToHistoryOnVersionChanged;

            }



            return versionNode;

        }



        private void CopyOldIdentificationToHistoryOnVersionChanged([NotNull] object sender,

            [NotNull] PropertyChangedEventArgs e)

        {

            var node = (UpdateVersionNode)sender;



            if (string.Equals(VERSION_ELEMENT_NAME, e.PropertyName))

            {

                // The handler detaches itself first, so the renames are moved into the history
                // only once, even if the version changes again.
                node.PropertyChanged -= CopyOldIdentificationToHistoryOnVersionChanged;



                RecursiveHelper.EnumerateOverItem<IRenamable>(node,

                    delegate(IRenamable item, object[] parameters)

                    {

                        if (item.OldIdentification != null)

                        {

                            // The old identification moves into the history and is then cleared,
                            // so the same rename is never added twice.
                            item.IdentificationHistory.Add(item.OldIdentification);

                            item.OldIdentification = null;

                        }

                    });

            }

        }



        /// <summary>

        /// Saves the given full version node as a diff to the latest full version node.

        /// </summary>

        /// <param name="fullVersion">The new full version node.</param>

        /// <returns><c>true</c> if there were changes; <c>false</c> otherwise.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="fullVersion"/> is null.</exception>

        /// <exception cref="ArgumentException">The parameter doesn't specify a version.</exception>

        public bool SaveFullVersionAsDiff([NotNull] UpdateVersionNode fullVersion)

        {

            if (fullVersion == null)

            {

                throw new ArgumentNullException("fullVersion");

            }



            if (null == fullVersion.Version)

            {

                throw new ArgumentException("The given version doesn't have set a Version", "fullVersion");

            }



            logger.Value.DebugFormat("Called SaveFullVersionAsDiff({0}), UpdateVersions.Count = {1}",

                fullVersion.Version, UpdateVersions.Count);



            //This copy action should always be done on external version graphs. The indicator for this fact is set

            //when the data model was loaded. Caller need to copy this property as well.

            fullVersion = (UpdateVersionNode)fullVersion.Clone();



            //Need to remove the common nodes, otherwise the Diff method will store them in the update node

            //collection of each node.

            RemoveCommonNodeAttributeCopiesFromIndividualNodes(fullVersion);



            if (UpdateVersions.Count == 0)

            {

                // The first saved version is stored as a complete node. It becomes the base that
                // every later step is merged onto.
                UpdateVersions.Add(fullVersion);

                return true;

            }



            var latestVersion = UpdateVersions[UpdateVersions.Count - 1].Version;

            // The list is kept in ascending version order, and its last step is the latest. A
            // lower version would break that order, so it is rejected.
            if (fullVersion.Version < latestVersion)

            {

                throw new ArgumentException("The new full version version needs equal or higher to the " +

                    "last update version in the list.", "fullVersion");

            }



            //Only the second part of the following equation makes sense to check. If the version is lower then

            //the exception above would have been thrown.

            if (fullVersion.Version > latestVersion)

            {

                // A higher version is stored as a new step that holds only the difference to the
                // current full version.
                var currentVersion = GetMergedVersion(null, false);



                // The common node cannot be compared using the Diff method. This method needs to be isolated

                //because this common node doesn't provide values as usual XML and because it is readonly.

                RemoveCommonNodeAttributeCopiesFromIndividualNodes(currentVersion);



                // A null difference means the new full version matches the current one. Nothing is
                // added, and false is returned.
                var diffVersion = (UpdateVersionNode)currentVersion.Diff(fullVersion);

                if (diffVersion == null)

                {

                    return false;

                }



                // The difference can still contain attribute copies from the common node, so they
                // are stripped once more before the step is stored.
                RemoveCommonNodeAttributeCopiesFromIndividualNodes(diffVersion);



                UpdateVersions.Add(diffVersion);

            }

            else

            {

                UpdateVersionNode diffWithLastVersion;

                // With only the base step there is nothing earlier to diff against, so the new
                // full version replaces the base outright.
                if (UpdateVersions.Count == 1)

                {

                    // NOTE: The new update version node shouldn't have identifications! Otherwise this

                    //update step would be applied again. Retain the old identification is done in

                    //'GetFullVersion'.

                    diffWithLastVersion = fullVersion;

                    // Identifications are cleared so that a rename is not applied a second time
                    // from the new base. GetFullVersion moves them into the history beforehand.
                    RecursiveHelper.EnumerateOverItem<IRenamable>(diffWithLastVersion,

                        delegate(IRenamable item, object[] parameters)

                        {

                            item.OldIdentification = null;

                        }, null);

                }

                else

                {

                    // An equal version replaces the last step. It is therefore diffed against the
                    // merge of all steps before the last one, not against the current full
                    // version.
                    var secondLastFullVersion = GetMergedVersion(latestVersion, false);

                    // The common node cannot be compared using the Diff method. This method needs to be isolated

                    //because this common node doesn't provide values as usual XML and because it is readonly.

                    RemoveCommonNodeAttributeCopiesFromIndividualNodes(secondLastFullVersion);



                    diffWithLastVersion = (UpdateVersionNode)secondLastFullVersion.Diff(fullVersion);

                    if (diffWithLastVersion == null)

                    {

                        // The new full version equals the merge before the last step, so the last
                        // step becomes an empty node that keeps its version and description.
                        var lastStep = UpdateVersions[UpdateVersions.Count - 1];

                        diffWithLastVersion = new UpdateVersionNode();

                        diffWithLastVersion.Description = lastStep.Description.Clone();

                        diffWithLastVersion.Version = (Version)lastStep.Version.Clone();

                    }



                    RemoveCommonNodeAttributeCopiesFromIndividualNodes(diffWithLastVersion);

                    //The description will stay the same and the version also!

                }



                // The last step is overwritten in place, so the step count and the latest version
                // stay the same.
                UpdateVersions[UpdateVersions.Count - 1] = diffWithLastVersion;

            }



            return true;

        }



        [NotNull]

        private UpdateVersionNode GetMergedVersion([CanBeNull] Version firstVersionToExclude, bool cleanUpGraph)

        {

            logger.Value.DebugFormat("Called GetMergedVersion({0})", firstVersionToExclude);

            // The excluded version must be above the first step, because the first step is always
            // part of the result. This also means UpdateVersions must not be empty, and the shown
            // callers check that before calling.
            if (null != firstVersionToExclude && UpdateVersions[0].Version >= firstVersionToExclude)

            {

                throw new ArgumentException("The first version to exclude is less or equal to the first version.",

                                            "firstVersionToExclude");

            }



            // MergeWith changes the node it is called on, so the first step is cloned to leave the
            // stored base untouched.
            var mergedVersion = (UpdateVersionNode)UpdateVersions[0].Clone();

            // The merged copy must not start the automatic update while it is being built.
            // GetFullVersion switches it on again when asked to.
            mergedVersion.AutomaticUpdateEnabled = false;



            //We normally clean up only once otherwise we slow down the performance.

            if (graphAlreadyCleanedUp)

            {

                // Once the graph has been rewritten, later calls only merge. Rewriting it again
                // would give the same steps at extra cost.
                cleanUpGraph = false;

            }



            UpdateVersionNode updateGraph = null;



            //Do please note that we do not need to clone the version here. Only the UpdateVersions list will be altered.

            if (cleanUpGraph)

            {

                logger.Value.InfoFormat("The data model file will be cleaned up.");

                updateGraph = (UpdateVersionNode)mergedVersion.Clone();

            }



            for (int i = 1; i < UpdateVersions.Count; ++i)

            {

                var versionNode = UpdateVersions[i];

                //Need to exclude the latest version so that we get the version before.

                if (null != firstVersionToExclude && versionNode.Version >= firstVersionToExclude)

                {

                    // This returns the merge of all steps below the given version. For example,
                    // with steps 1.0, 2.0 and 3.0 and an excluded version of 3.0, the result is
                    // 1.0 merged with 2.0. The clean-up at the end is then skipped.
                    return mergedVersion;

                }



                logger.Value.DebugFormat("GetMergedVersion(): Call UpdateVersionNode(version = {0}).MergeWith({1})",

                    mergedVersion.Version, versionNode.Version);

                mergedVersion.MergeWith(versionNode);



                if (cleanUpGraph)

                {

                    // updateGraph holds the merge of the rewritten steps so far, and mergedVersion
                    // holds the merge of the stored steps. Diffing the two gives only what this
                    // step really changes.
                    var diff = (UpdateVersionNode)updateGraph.Diff(mergedVersion);

                    if (diff == null)

                    {

                        logger.Value.WarnFormat("Invalid version {0} found in the data model. " +

                            "Check especially the version numbers of the different steps.", mergedVersion.Version);



                        // A null difference means this step changed nothing. An empty node is
                        // stored instead of dropping the step, so its version number and
                        // description stay in the list.
                        diff = new UpdateVersionNode();

                    }



                    diff.Description = versionNode.Description.Clone();

                    diff.Version = (Version)versionNode.Version.Clone();



                    // The step is rewritten as the difference to everything merged before it, so a
                    // later load that merges the steps in order gives the same full version. For
                    // example, with steps 1.0, 1.1 and 1.2, step 1.2 is stored as what changed
                    // after 1.0 and 1.1 were merged.
                    UpdateVersions[i] = diff;

                    // Merging the rewritten step keeps updateGraph in line with mergedVersion for
                    // the next iteration.
                    updateGraph.MergeWith(diff);

                }

            }



            if (cleanUpGraph)

            {

                // The flag is set only after every step was rewritten. An early return with an
                // excluded version never reaches it.
                graphAlreadyCleanedUp = true;

            }



            return mergedVersion;

        }



        private void CopyCommonNodeAttributesToIndividualNodes([NotNull] UpdateVersionNode versionNode)

        {

            var commonNodeHelper = new CommonNodeHelper();

            commonNodeHelper.RegisterDataModelInfo(this);



            RecursiveHelper.EnumerateOverItem<FeatureClassNode>(versionNode.Topics,

                                              CopyCommonNodeAttributesToNode,

                                              commonNodeHelper,

                                              "Attributes");



            RecursiveHelper.EnumerateOverItem<TableNode>(versionNode.Tables,

                                              CopyCommonNodeAttributesToNode,

                                              commonNodeHelper,

                                              "Attributes");

        }



        private static void CopyCommonNodeAttributesToNode<TNode>([NotNull] TNode currentNode,

                                                                  [NotNull] object[] parameters)

            where TNode : StructureNode, IWithChildren<TableAttributeNode>, new()

        {

            var commonNodeHelper = (CommonNodeHelper)parameters[0];

            var owningPropertyName = (string)parameters[1];



            IEnumerable<TableAttributeNode> commonAttributes;

            if (currentNode is FeatureClassNode)

            {

                commonAttributes = commonNodeHelper.GetCommonAttributes(currentNode as FeatureClassNode);

            }

            else if (currentNode is TableNode)

            {

                commonAttributes = commonNodeHelper.GetCommonAttributes(currentNode as TableNode);

            }

            else

            {

                // Only Featureclass and Table nodes have common attributes. Any other type is an
                // error.
                throw new InvalidOperationException(

                    string.Format("Not supported node type: {0}", typeof(TNode).FullName));

            }



            var preparedAttributes = commonAttributes

                .Select(attr => new { attr = attr, parent = (CommonNode)attr.Parent })

                .Select(e => new { CommonNodeName = e.parent.Name, Attr = (TableAttributeNode)e.attr.Clone() })

                .ToList();



            // Nodes that get nothing from a common node are left as they are.
            if (preparedAttributes.Count == 0)

            {

                return;

            }



            var owningProperty = currentNode.GetType().GetProperty(owningPropertyName);



            var currentAttributes = (IList<TableAttributeNode>)owningProperty.GetValue(currentNode, null);

            int index = 0;

            // Attributes sharing a name, ignoring case, give one entry for the first of them; a
            // null name still makes ToDictionary throw. The index records the original position of
            // each attribute.
            var currentAttributesByName = currentAttributes.Select(attr => new { Index = index++, Attr = attr })
                                                           .GroupBy(e => e.Attr.Name, StringComparer.InvariantCultureIgnoreCase)
                                                           .ToDictionary(g => g.Key, g => g.First(), StringComparer.InvariantCultureIgnoreCase);

            var definedAttributes = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (var preparedAttribute in preparedAttributes)

            {

                var fc = preparedAttribute.Attr;

                // The owner tag marks the attribute as a copy from the named common node. Removing
                // the copies later relies on this tag.
                fc.Owner = commonNodeOwnerTag + preparedAttribute.CommonNodeName;



                if (string.IsNullOrEmpty(fc.Name))

                {

                    logger.Value.WarnFormat("Empty attribute name found in common node '{0}'",

                        preparedAttribute.CommonNodeName);

                }

                else

                {

                    // Put returns false for a name that was already seen, ignoring case. The first
                    // common attribute with that name wins, and later ones are only logged.
                    if (!definedAttributes.Put(fc.Name))

                    {

                        logger.Value.WarnFormat("Duplicated attribute names found in common node '{0}'",

                            preparedAttribute.CommonNodeName);

                    }

                    else

                    {

                        // This only fixes the anonymous element type for the out variable. Its
                        // value is overwritten by TryGetValue.
                        var current = CastingByExample.DefaultValue(currentAttributesByName);

                        //If no current attribute exists, then we can add the common node.

                        if (!currentAttributesByName.TryGetValue(fc.Name, out current))

                        {

                            // An attribute that only the common node defines is appended at the
                            // end of the list.
                            currentAttributes.Add(fc);

                        }

                        else

                        {

                            if (current.Attr.Caption != null)

                            {

                                // The node's own caption, description and relations are kept. Only
                                // the other values come from the common node.
                                fc.Caption = current.Attr.Caption.Clone();

                            }



                            if (current.Attr.Description != null)

                            {

                                fc.Description = current.Attr.Description.Clone();

                            }



                            fc.Relations = CloneCollection<ObservableCollection<RelationNode>, RelationNode>(current.Attr.Relations);



                            // The copy is written at the index of the attribute it replaces, so
                            // the attribute order is kept.
                            currentAttributes[current.Index] = fc;

                        }

                    }

                }

            }

            //No need to set anything at the current node, because our changes to 'currentAttributes' will

            //affect 'currentNode' automatically. Set it again will also throw away the index used in 'Xml_MoveOption'

            //fields.

        }



        /// <summary>

        /// Computes a difference to the individual version nodes in the given node by using the attributes in the

        /// common node.

        /// </summary>

        /// <param name="versionNode">a version node that includes a common node</param>

        private void RemoveCommonNodeAttributeCopiesFromIndividualNodes([NotNull] UpdateVersionNode versionNode)

        {

            var commonNodeHelper = new CommonNodeHelper();

            commonNodeHelper.RegisterDataModelInfo(this);



            RecursiveHelper.EnumerateOverItem<FeatureClassNode>(versionNode.Topics,

                                              RemoveCommonNodeAttributesFromNode,

                                              commonNodeHelper, "Attributes");



            RecursiveHelper.EnumerateOverItem<TableNode>(versionNode.Tables,

                                              RemoveCommonNodeAttributesFromNode,

                                              commonNodeHelper, "Attributes");

        }



        /// <summary>

        /// Replaces the attributes of the given node that are defined in a common node by their differences to the

        /// common node attributes.

        /// </summary>

        private static void RemoveCommonNodeAttributesFromNode<TNode>([NotNull] TNode currentNode,

                                                                      [NotNull] object[] parameters)

            where TNode : StructureNode, IWithChildren<TableAttributeNode>, new()

        {

            var commonNodeHelper = (CommonNodeHelper)parameters[0];

            var owningPropertyName = (string)parameters[1];



            IEnumerable<TableAttributeNode> commonAttributes;

            if (currentNode is FeatureClassNode)

            {

                commonAttributes = commonNodeHelper.GetCommonAttributes(currentNode as FeatureClassNode);

            }

            else if (currentNode is TableNode)

            {

                commonAttributes = commonNodeHelper.GetCommonAttributes(currentNode as TableNode);

            }

            else

            {

                throw new InvalidOperationException(

                    string.Format("Not supported node type: {0}", typeof(TNode).FullName));

            }



            var preparedAttributes = commonAttributes

                .Select(attr => new { attr = attr, parent = (CommonNode)attr.Parent })

                .Select(e => new { CommonNodeName = e.parent.Name, Attr = (TableAttributeNode)e.attr.Clone() })

                .ToList();



            //Do not try to calculate a difference for Featureclasses and tables that don't have any attributes

            //in the common node.

            if (preparedAttributes.Count == 0)

            {

                return;

            }



            var commonAttributesOwningHashMap = new HashMap<string, TableAttributeNode>(StringComparer.InvariantCultureIgnoreCase);

            foreach (var preparedAttribute in preparedAttributes)

            {

                preparedAttribute.Attr.Owner = commonNodeOwnerTag + preparedAttribute.CommonNodeName;

                if (string.IsNullOrEmpty(preparedAttribute.Attr.Name))

                {

                    logger.Value.WarnFormat("Empty attribute name found in common node '{0}'",

                        preparedAttribute.CommonNodeName);

                }

                else

                {

                    // A duplicated name keeps the first common attribute. Later ones are only
                    // logged.
                    if (!commonAttributesOwningHashMap.Put(preparedAttribute.Attr.Name, preparedAttribute.Attr))

                    {

                        logger.Value.WarnFormat("Duplicated attribute names found in common node {0}",

                            preparedAttribute.CommonNodeName);

                    }

                }

            }



            // Search for the common attributes and call 'Diff' on individual attributes.

            // This must be done only for attributes having the common node as owner.

            var owningProperty = currentNode.GetType().GetProperty(owningPropertyName);

            var currentAttributes = (IList<TableAttributeNode>)owningProperty.GetValue(currentNode, null);



            // Use this temporarily because 'currentNode' could be a clone of a real node.

            var dummyCloneNode = new TNode();

            var dummyCloneAttributes = (IList<TableAttributeNode>)owningProperty.GetValue(dummyCloneNode, null);



            foreach (var currentAttribute in currentAttributes)

            {

                //Diff only attributes that really are defined in the common node.

                TableAttributeNode commonAttribute;

                // Attributes with no name, or with a name no common node defines, are copied
                // unchanged.
                if (currentAttribute.Name == null

                    || !commonAttributesOwningHashMap.TryGetValue(currentAttribute.Name, out commonAttribute))

                {

                    dummyCloneAttributes.Add((TableAttributeNode)currentAttribute.Clone());

                }

                else

                {

                    //Make a difference to the attribute by calling diff.

                    var commonAttributeClone = (TableAttributeNode)commonAttribute.Clone();



                    //Only perform the operation if there are changed i18n (captions, descriptions and tooltips)

                    //resources.

                    if (currentAttribute.Caption != null)

                    {

                        commonAttributeClone.Caption = currentAttribute.Caption.Clone();

                    }



                    if (currentAttribute.Description != null)

                    {

                        commonAttributeClone.Description = currentAttribute.Description.Clone();

                    }



                    commonAttributeClone.Relations = CloneCollection<ObservableCollection<RelationNode>, RelationNode>(currentAttribute.Relations);



                    // Only what differs from the common attribute is kept. A null difference means
                    // the attribute equals its template, so it is dropped from the node entirely.
                    var difference = (TableAttributeNode)commonAttribute.Diff(commonAttributeClone);

                    if (difference != null)

                    {

                        dummyCloneAttributes.Add(difference);

                    }

                }

            }



            // Replace all attributes of 'currentNode' by the calculated version of 'dummyCloneNode'.

            owningProperty.SetValue(currentNode, dummyCloneAttributes, null);

        }



        /// <summary>

        /// Creates a clone of this <see cref="VersionGraph"/> that contains no children but all properties,

        /// except the read-only properties <see cref="VersionElement"/> and

        /// <see cref="Xml.UpdateNode.ChildrenWaitingForDeletion"/>.

        /// </summary>

        /// <returns>A new graph node including all properties, but no children.</returns>

        [NotNull]

        public VersionGraph CloneProperties()

        {

            return new VersionGraph

            {

                BelongsToExternalDataModel = BelongsToExternalDataModel,

                CaptionPrefixFallback = CaptionPrefixFallback,

                DataModelCode = DataModelCode == null ? null : (DMCodeNumber)DataModelCode.Clone(),

                Description = Description.Clone(),

                LocalizationResourceFileName = LocalizationResourceFileName,

                ModifiedBy = ModifiedBy,

                ModifiedDate = ModifiedDate,

                RequiredDataModelCodes = CloneCollection<System.Collections.ObjectModel.ObservableCollection<DMCodeNumber>, DMCodeNumber>(RequiredDataModelCodes),

                TemplateFileName = TemplateFileName,

                UnknownAttributes = CloneCollection<List<XmlAttribute>, XmlAttribute>(UnknownAttributes),

                UnknownElements = CloneCollection<List<XmlElement>, XmlElement>(UnknownElements),

                //IMPORTANT: This need to be the last statement because this will start the automatic update mechanism.

                AutomaticUpdateEnabled = AutomaticUpdateEnabled

            };

        }



        /// <summary>

        /// Handles the PropertyChanged event of the description property value.

        /// </summary>

        /// <param name="sender">The object which raises the event.</param>

        /// <param name="e">The event argument.</param>

        private void Description_PropertyChanged([CanBeNull] object sender, [CanBeNull] PropertyChangedEventArgs e)

        {

            OnPropertyChanged(new PropertyChangedEventArgs(DESCRIPTION_ELEMENT_NAME));

        }

        #endregion



        #region static methods



        [NotNull]

        private static XmlSerializer GetXmlSerializer()

        {

            // An empty default namespace matches the Namespace = null mapping on the elements.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(VersionGraph), string.Empty);

            return xmlSerializer;

        }



        /// <summary>

        /// Load the <see cref="VersionGraph"/> from the specified file.

        /// </summary>

        /// <param name="fileName">The name of the file to read from.</param>

        /// <returns>The new <see cref="VersionGraph"/> instance.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="fileName"/> is null.</exception>

        /// <exception cref="InvalidXmlDataModelException">The XML file is not valid.</exception>

        [NotNull()]

        [DelegationMethod()]

        public static VersionGraph Load([NotNull] string fileName)

        {

            if (string.IsNullOrEmpty(fileName))

            {

                // An empty name is also rejected, with the same exception type as null.
                throw new ArgumentNullException("fileName");

            }



            using (var fileReader = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))

            {

                return Load(fileReader);

            }

        }



        /// <summary>

        /// Load the <see cref="VersionGraph"/> from the specified file.

        /// </summary>

        /// <param name="xmlDocument">The LINQ to XML document containing the data to load.</param>

        /// <returns>The new <see cref="VersionGraph"/> instance.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="xmlDocument"/> is null.</exception>

        /// <exception cref="InvalidXmlDataModelException">The XML file is not valid.</exception>

        [NotNull]

        [DelegationMethod()]

        public static VersionGraph Load([NotNull] XDocument xmlDocument)

        {

            if (xmlDocument == null)

            {

                throw new ArgumentNullException("xmlDocument");

            }



            // Each call creates a fresh reader over the same document, so the document can be read
            // again.
            return Load(new VersionGraphUpdater.CreateXmlReader(() => xmlDocument.CreateReader()));

        }



        /// <summary>

        /// Load the <see cref="VersionGraph"/> from the specified file.

        /// </summary>

        /// <param name="stream">The stream to read from.</param>

        /// <returns>The new <see cref="VersionGraph"/> instance.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="stream"/> is null.</exception>

        /// <exception cref="InvalidXmlDataModelException">The XML file is not valid.</exception>

        [NotNull()]

        [DelegationMethod()]

        public static VersionGraph Load([NotNull] Stream stream)

        {

            if (stream == null)

            {

                throw new ArgumentNullException("stream");

            }



            List<string> serializationErrors;

            return Load(stream, out serializationErrors);

        }



        /// <summary>

        /// Load the <see cref="VersionGraph"/> from the specified file.

        /// </summary>

        /// <param name="stream">The stream to read from.</param>

        /// <param name="serializationErrors">a list of serialization errors if there were any</param>

        /// <returns>The new <see cref="VersionGraph"/> instance.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="stream"/> is null.</exception>

        /// <exception cref="InvalidXmlDataModelException">The XML file is not valid.</exception>

        [NotNull()]

        [DelegationMethod()]

        public static VersionGraph Load([NotNull] Stream stream, [NotNull] out List<string> serializationErrors)

        {

            if (stream == null)

            {

                throw new ArgumentNullException("stream");

            }



            // Required for moving around in the stream.

            if (!stream.CanSeek || !stream.CanRead)

            {

                // The reader creator can be called more than once. It rewinds the stream each
                // time, so the stream must be seekable.
                throw new ArgumentException("The stream must allow seeking and reading.", "stream");

            }



            var xmlReaderCreator = new VersionGraphUpdater.CreateXmlReader(

                delegate

                {

                    // Every new reader starts at the beginning of the stream.
                    stream.Seek(0, SeekOrigin.Begin);

                    if (stream is CachedReadingStream)

                    {

                        try

                        {

                            ((CachedReadingStream)stream).SeekEnabled = false;

                            return XmlReader.Create(stream);

                        }

                        finally

                        {

                            ((CachedReadingStream)stream).SeekEnabled = true;

                        }

                    }



                    // No caching available: Simple reading.

                    return XmlReader.Create(stream);

                });



            return Load(xmlReaderCreator, out serializationErrors);

        }



        /// <summary>

        /// Load the <see cref="VersionGraph"/> from the specified file.

        /// </summary>

        /// <param name="xmlReaderCreator">a delegate that's able to create a new XmlStreamReader</param>

        /// <returns>The new <see cref="VersionGraph"/> instance.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="xmlReaderCreator"/> is null.</exception>

        /// <exception cref="InvalidXmlDataModelException">The XML file is not valid.</exception>

        [NotNull()]

        [DelegationMethod()]

        private static VersionGraph Load(

            [NotNull] VersionGraphUpdater.CreateXmlReader xmlReaderCreator)

        {

            if (xmlReaderCreator == null)

            {

                throw new ArgumentNullException("xmlReaderCreator");

            }



            List<string> serializationErrors;

            return Load(xmlReaderCreator, out serializationErrors);

        }



        /// <summary>

        /// Load the <see cref="VersionGraph"/> from the specified file.

        /// </summary>

        /// <param name="xmlReaderCreator">a delegate that's able to create a new XmlStreamReader</param>

        /// <param name="serializationErrors">a list of serialization errors if there were any</param>

        /// <returns>The new <see cref="VersionGraph"/> instance.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="xmlReaderCreator"/> is null.</exception>

        /// <exception cref="InvalidXmlDataModelException">The XML file is not valid.</exception>

        [NotNull()]

        private static VersionGraph Load(

            [NotNull] VersionGraphUpdater.CreateXmlReader xmlReaderCreator,

            [NotNull] out List<string> serializationErrors)

        {

            if (xmlReaderCreator == null)

            {

                throw new ArgumentNullException("xmlReaderCreator");

            }



            try

            {

                VersionGraphUpdater updater = new VersionGraphUpdater(xmlReaderCreator);

                // The updater supplies a reader over the content in its up-to-date form, and that
                // is what gets deserialized.
                var xmlReader = updater.GetUpToDateXmlReader();



                XmlSerializer serializer = GetXmlSerializer();

                using (var catcher = new SerializationErrorCatcher(serializer))

                {

                    VersionGraph tempVersionGraph = (VersionGraph)serializer.Deserialize(xmlReader);



                    // Unknown XML content is collected here instead of failing the load.
                    serializationErrors = catcher.errorMessages;



                    return tempVersionGraph;

                }

            }

            catch (InvalidXmlDataModelException)

            {

                // This is rethrown as it is, so that it is not wrapped twice.
                throw;

            }

            catch (System.Exception exc)

            {

                // Every other failure, including file and XML errors, reaches callers as
                // InvalidXmlDataModelException.
                throw new InvalidXmlDataModelException(exc);

            }

        }



        /// <summary>

        /// Try to load the basic version information from the given Data Model XML file. Does the same as

        /// <see cref="Load(string)"/> but handles exceptions and return false in this case. If true is returned then

        /// the file stream is not disposed. This can be helpful when a serialization error occurred and you want

        /// to directly show the file in an editor to the user. But then <see cref="Load(string)"/> also
        /// threw an exception which we cannot return here.

        /// </summary>

        /// <param name="fileName">The XML file of the Data Model.</param>

        /// <param name="dataModelInfo">Basic version information of the loaded Data Model.</param>

        /// <returns>True if the file could be loaded.</returns>

        [DelegationMethod()]

        public static bool TryLoadSimple([NotNull] string fileName, [CanBeNull] out IDataModelInfo dataModelInfo)

        {

            if (string.IsNullOrEmpty(fileName))

            {

                throw new ArgumentNullException("fileName");

            }



            // The stream is deliberately left open when true is returned, and the caller then owns
            // it.
            var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            return TryLoadSimple(fileStream, out dataModelInfo);

        }



        /// <summary>

        /// Try to load the basic version information from the given Data Model XML file. Does the same as

        /// <see cref="Load(string)"/> but handles exceptions and return false in this case. If true is returned then

        /// the file stream is not disposed. This can be helpful when a serialization error occurred and you want

        /// to directly show the file in an editor to the user. But then <see cref="Load(string)"/>  also

        /// threw an exception which we cannot return here.

        /// </summary>

        /// <param name="stream">The XML file of the Data Model.</param>

        /// <param name="dataModelInfo">Basic version information of the loaded Data Model.</param>

        /// <returns>True if the file could be loaded.</returns>

        [DelegationMethod()]

        public static bool TryLoadSimple([NotNull] Stream stream, [CanBeNull] out IDataModelInfo dataModelInfo)

        {

            if (stream == null)

            {

                throw new ArgumentNullException("stream");

            }



            try

            {

                if (!DataModelInfo.TryGetDataModelInfo(stream, out dataModelInfo))

                {

                    // On false, and on any exception, the stream is disposed here, so the caller
                    // owns it only after true.
                    stream.Dispose();

                    return false;

                }



                return true;

            }

            catch

            {

                stream.Dispose();

                throw;

            }

        }



        /// <summary>

        /// Saves this <see cref="VersionGraph"/> into the specified file.

        /// </summary>

        /// <param name="fileName">The name of the file to write to.</param>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="fileName"/> is null.</exception>

        public void Save([NotNull] string fileName)

        {

            if (string.IsNullOrEmpty(fileName))

            {

                throw new ArgumentNullException("fileName");

            }



            using (var fileWriter = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))

            {

                Save(fileWriter);

            }

        }



        /// <summary>

        /// Saves this <see cref="VersionGraph"/> into the specified stream.

        /// </summary>

        /// <param name="stream">The stream to write to.</param>

        [DelegationMethod()]

        public void Save([NotNull] Stream stream)

        {

            List<string> serializationErrors;

            Save(stream, out serializationErrors);

        }



        /// <summary>

        /// Saves this <see cref="VersionGraph"/> into the specified stream.

        /// </summary>

        /// <param name="stream">The stream to write to.</param>

        /// <param name="serializationErrors">a list of serialization errors if there were any</param>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="stream"/> is null.</exception>

        public void Save([NotNull] Stream stream, [NotNull] out List<string> serializationErrors)

        {

            if (stream == null)

            {

                throw new ArgumentNullException("stream");

            }



            var settings = new XmlWriterSettings

            {

                CloseOutput = false,

                Encoding = Encoding.UTF8,

                NewLineChars = NewLine,

                NewLineHandling = NewLineHandling.Replace,

                Indent = true,

                IndentChars = "\t"

            };



            using (var xmlWriter = XmlWriter.Create(stream, settings))

            {

                xmlWriter.WriteStartDocument();

                // The warning comment is written before the root element.
                xmlWriter.WriteComment(Resources.WarningBannerInXmlFile);



                XmlSerializer serializer = GetXmlSerializer();

                using (var catcher = new SerializationErrorCatcher(serializer))

                {

                    foreach (UpdateVersionNode updateVersion in UpdateVersions)

                    {

                        // Children are sorted before serializing, so the same model always gives
                        // the same file content.
                        updateVersion.SortChildren();

                    }



                    serializer.Serialize(xmlWriter, this);



                    serializationErrors = catcher.errorMessages;

                }



                xmlWriter.WriteEndDocument();

            }

        }



        private partial class SerializationErrorCatcher : IDisposable

        {
            internal List<string> errorMessages;
            private XmlSerializer serializer;


            /// <summary>
            /// The handlers catch content that the serializer skips and record it as messages.
            /// </summary>
            internal SerializationErrorCatcher([NotNull] XmlSerializer serializer)

            {

                errorMessages = new List<string>();

                this.serializer = serializer;



                this.serializer.UnknownAttribute += Serializer_UnknownAttribute;

                this.serializer.UnknownElement += Serializer_UnknownElement;

                this.serializer.UnknownNode += Serializer_UnknownNode;

                this.serializer.UnreferencedObject += Serializer_UnreferencedObject;

            }



            #region IDisposable

            /// <summary>
            /// The handlers are detached so the serializer holds no reference to this catcher after
            /// use.
            /// </summary>
            public void Dispose()

            {

                serializer.UnknownAttribute -= Serializer_UnknownAttribute;

                serializer.UnknownElement -= Serializer_UnknownElement;

                serializer.UnknownNode -= Serializer_UnknownNode;

                serializer.UnreferencedObject -= Serializer_UnreferencedObject;

            }

            #endregion



            private void Serializer_UnknownAttribute([NotNull] object sender, [NotNull] XmlAttributeEventArgs e)

            {

                errorMessages.Add(string.Format("XML Unknown Element: {0} ({1}, {2})", e.Attr.Name, e.LineNumber, e.LinePosition));

            }



            private void Serializer_UnknownElement([NotNull] object sender, [NotNull] XmlElementEventArgs e)

            {

                errorMessages.Add(string.Format("XML Unknown Element: {0} ({1}, {2})", e.Element.Name, e.LineNumber, e.LinePosition));

            }



            private void Serializer_UnknownNode([NotNull] object sender, [NotNull] XmlNodeEventArgs e)

            {

                // Whitespace-only text comes from indentation and is not reported.
                if (e.NodeType == XmlNodeType.Text)

                {

                    bool onlyWhitespaceCharacters = true;

                    string text = e.Text;

                    for (int i = 0; i < text.Length; ++i)

                    {

                        var chr = text[i];

                        if (!char.IsWhiteSpace(chr))

                        {

                            onlyWhitespaceCharacters = false;

                        }

                    }



                    if (onlyWhitespaceCharacters)

                    {

                        return;

                    }

                }



                errorMessages.Add(string.Format("XML Unknown Node of Type: {4}, {0} ({1}, {2}): {3} ",

                        e.Name, e.LineNumber, e.LinePosition, e.Text, e.NodeType));

            }



            private void Serializer_UnreferencedObject([NotNull] object sender, [NotNull] System.Xml.Serialization.UnreferencedObjectEventArgs e)

            {

                errorMessages.Add(string.Format("Unreferenced object: {0} - {1}", e.UnreferencedId, e.UnreferencedObject));

            }

        }

        #endregion



        #region IWithChildren

        /// <summary>

        /// Checks whether the version graph contains the given update version node.

        /// </summary>

        /// <param name="item">the item to look for</param>

        /// <returns>true if the structure node was found, false otherwise</returns>

        public bool Contains(IWithParent item)

        {

            if (item == null)

            {

                throw new ArgumentNullException("item");

            }



            // Items that are not update version nodes return false and do not throw.
            return (item is UpdateVersionNode) && Contains((UpdateVersionNode)item);

        }



        /// <summary>

        /// Retrieves all nodes of the current node that are assignable to the given type <paramref name="itemType"/>

        /// and converts the resulting list into an array of <see cref="StructureNode"/>.

        /// </summary>

        /// <remarks>

        /// <para>This method also disregards any criteria set in attribute <see cref="XmlIgnoreAttribute"/>.</para>

        /// <para>Only <see cref="UpdateVersionNode"/> can be returned from this method.</para>

        /// </remarks>

        /// <param name="itemType">The item type to lookup.</param>

        /// <returns>Returns the collection of values for the matching collection properties of this

        /// object or an empty collection if nothing found.</returns>

        public ICollection GetCollectionFromType([NotNull] Type itemType)

        {

            if (itemType == null)

            {

                throw new ArgumentNullException("itemType");

            }



            if (typeof(UpdateVersionNode).IsAssignableFrom(itemType))

            {

                return UpdateVersions;

            }



            // Any other item type gets an empty array, never null.
            return new IWithParent[] { };

        }



        /// <summary>

        /// Removes an update version node from the internal update version collection. If the specified

        /// parameter is not an update version node then an exception will be thrown.

        /// </summary>

        /// <param name="item">The instance that should be removed.</param>

        /// <returns>True if the instance was found, or false otherwise.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="item"/> is null.</exception>

        /// <exception cref="NotSupportedException">The parameter <paramref name="item"/> is not

        /// an update version node.</exception>

        public bool DeleteChild(IWithParent item)

        {

            if (item == null)

            {

                throw new ArgumentNullException("item");

            }



            if (item is UpdateVersionNode)

            {

                return DeleteChild((UpdateVersionNode)item);

            }





            // Only update version nodes can be children of the graph.
            throw new NotSupportedException();

        }



        /// <summary>

        /// Checks whether the version graph contains the given update version node.

        /// </summary>

        /// <param name="item">the item to look for</param>

        /// <returns>true if the structure node was found, false otherwise</returns>

        public bool Contains(UpdateVersionNode item)

        {

            if (item == null)

            {

                throw new ArgumentNullException("item");

            }



            return UpdateVersions.Contains(item);

        }



        /// <summary>

        /// Removes an update version node from the internal update version collection.

        /// </summary>

        /// <param name="item">The item to remove.</param>

        /// <returns>True if the item was removed, false otherwise.</returns>

        /// <exception cref="ArgumentNullException">The parameter <paramref name="item"/> is null.</exception>

        public bool DeleteChild(UpdateVersionNode item)

        {

            if (item == null)

            {

                throw new ArgumentNullException("item");

            }



            return UpdateVersions.Remove(item);

        }

        #endregion



        #region IDataModelInfo



        /// <summary>

        /// Gets or sets the Data Model code for this graph.

        /// </summary>

        [XmlIgnore]

        [DiffIgnore]

        [System.ComponentModel.Browsable(false)]

        DMCodeNumber IDataModelInfo.DataModelCode

        {

            get { return DataModelCode; }

        }



        /// <summary>

        /// Gets or sets a valid XML identifier string that should be used as prefix for Featureclass and Table captions

        /// so that one can sort the Featureclass or Table not only by its caption but also by Data Model irrespective

        /// of its name.

        /// </summary>

        [XmlIgnore]

        [DiffIgnore]

        [System.ComponentModel.Browsable(false)]

        string IDataModelInfo.CaptionPrefixFallback

        {

            get { return CaptionPrefixFallback; }

        }



        /// <summary>

        /// Gets a collection of other Data Models (their Data Model codes) that need to be homed in the same project

        /// if this Data Model is homed in the project.

        /// </summary>

        [XmlIgnore]

        [DiffIgnore]

        [System.ComponentModel.Browsable(false)]

        ICollection<DMCodeNumber> IDataModelInfo.RequiredDataModelCodes

        {

            get { return RequiredDataModelCodes; }

        }



        /// <summary>

        /// Gets or sets the user-readable description of this Data Model.

        /// </summary>

        [XmlIgnore]

        [DiffIgnore]

        [System.ComponentModel.Browsable(false)]

        ResourceElement IDataModelInfo.DataModelDescription

        {

            get { return Description; }

        }



        /// <summary>

        /// Get the highest version of this data model.

        /// </summary>

        [XmlIgnore]

        [System.ComponentModel.Browsable(false)]

        [DiffIgnore]

        Version IDataModelInfo.MaxVersion

        {

            get

            {

                // This returns null when there are no steps. Otherwise it returns the highest step
                // version, whatever the list order.
                return UpdateVersions.Count == 0 ? null : (from node in UpdateVersions select node.Version).Max();

            }

        }



        /// <summary>

        /// Gets all versions of this data model.

        /// </summary>

        /// <returns>The collection of versions.</returns>

        IEnumerable<KeyValuePair<Version, ResourceElement>> IDataModelInfo.GetVersions()

        {

            return from node in UpdateVersions

                   select new KeyValuePair<Version,ResourceElement>(node.Version, node.Description);

        }



        /// <summary>

        /// Gets the underlying graph.

        /// </summary>

        /// <returns>The graph.</returns>

        VersionGraph IDataModelInfo.GetVersionGraph()

        {

            return this;

        }

        #endregion

    }

}
