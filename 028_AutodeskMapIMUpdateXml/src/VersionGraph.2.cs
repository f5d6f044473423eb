/*
 * Holds a data model's structure versioning: header properties that serialize as XML elements,
 * plus an ordered list of update version nodes that each describe the changes for one version.
 * GetFullVersion merges the updates in list order into one node. It can also rewrite the stored
 * updates as minimal diffs and copy common-node attributes into each feature class and table.
 * SaveFullVersionAsDiff reverses this: it strips those copies again, diffs an edited full version
 * against the merged history, and either appends a new update or replaces the last one. Loading
 * first passes the XML through an updater that converts it to the current format, and a nested
 * catcher collects the serializer's unknown-node messages. Saving sorts every update's children
 * and writes indented UTF-8 XML behind a comment banner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic.IO;
using Autodesk.Map.IM.Update.Xml.Properties;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;
using Version = System.Version;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [XmlRoot("StructureVersioning")]
    [DebuggerDisplay("VersionGraph: DMC = {DataModelCode.ToString(),nq}; Description = {Description.Text}")]
    public sealed partial class VersionGraph : XmlUpdateNode, IWithChildren, IDataModelInfo, IDisposable
    {
        /// <summary>
        /// The logger is only obtained from log4net the first time a message is logged through
        /// logger.Value.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Every graph reports this format version. The public constructor assigns it, and
        /// VersionElement writes it to the XML, so a loaded file is always written back in this
        /// format.
        /// </summary>
        [NotNull]
        public static readonly Version LatestXmlFileVersion = new Version(1, 6, 0, 0);

        /// <summary>
        /// The extension has no leading dot.
        /// </summary>
        [NotNull]
        public static readonly string DefaultFileExtension = "genx";

        /// <summary>
        /// Save passes this to the XmlWriter as NewLineChars, and with NewLineHandling.Replace the
        /// line breaks inside written content are also converted to this sequence.
        /// </summary>
        [NotNull] 
        public static readonly string NewLine = "\r\n";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create graphs during Load.
        /// Automatic updates start disabled.
        /// </summary>
        public VersionGraph()
            : this(false)
        {
        }

        /// <summary>
        /// Starts with the latest format version, the current local time as the modified date, and
        /// empty collections. UpdateVersions receives this graph as its IWithChildren parent.
        /// </summary>
        public VersionGraph(bool automaticUpdateEnabled)
        {
            version = LatestXmlFileVersion;
            modifiedDate = DateTime.Now;
            RequiredDataModelCodes = new System.Collections.ObjectModel.ObservableCollection<DMCodeNumber>();
            // Assigning through the property setter, not the field, attaches
            // UpdateVersions_CollectionChanged to the new collection.
            UpdateVersions = new ObservableCollection<UpdateVersionNode>((IWithChildren)this);
            AutomaticUpdateEnabled = automaticUpdateEnabled;
        }

        /// <summary>
        /// Used by runtime serialization. The base constructor restores the other state from info.
        /// </summary>
        private VersionGraph([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Deserialized graphs also report the latest format, because the loaded XML has
            // already been brought up to date.
            // The modified date was restored by the base constructor and is kept.
            version = LatestXmlFileVersion;
        }

        /// <summary>
        /// There is nothing to release. The explicit implementation only lets callers wrap a graph
        /// in a using block.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Raised with the collection's own event arguments for every add, remove or replace in
        /// UpdateVersions, including the in-place replacements made by SaveFullVersionAsDiff and by
        /// the graph clean-up.
        /// </summary>
        public event NotifyCollectionChangedEventHandler UpdateVersionsCollectionChanged;

        private void OnUpdateVersionsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            NotifyCollectionChangedEventHandler handlers = UpdateVersionsCollectionChanged;
            if (handlers != null) handlers(this, e);
        }

        /// <summary>
        /// This is the handler that the UpdateVersions setter hands to ReplaceCollection. It
        /// forwards the arguments unchanged, so subscribers see this graph as the sender rather
        /// than the collection.
        /// </summary>
        private void UpdateVersions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            OnUpdateVersionsCollectionChanged(args);
        }

        #region XmlSerialization Property

        /// <summary>
        /// Read-only. The XML uses VersionElement instead.
        /// </summary>
        [NotNull]
        [XmlIgnore]
        [ReadOnly(true)]
        public Version Version
        {
            get { return version; }
        }

        [NotNull]
        [XmlElement("Version")]
        [Browsable(false)]
        public string VersionElement
        {
            get { return version.ToString(); }
            set
            {
                // DO NOTHING - Never set the version from outside.
            }
        }

        [CanBeNull]
        [XmlElement("DataModelCode")]
        public DMCodeNumber DataModelCode
        {
            get { return dataModelCode; }
            set { ReplaceValue(ref dataModelCode, value, DATA_MODEL_CODE_ELEMENT_NAME); }
        }

        /// <summary>
        /// Serialized as a RequiredDataModelCodes wrapper element with one DataModelCode element
        /// per item.
        /// </summary>
        [NotNull]
        [XmlArray("RequiredDataModelCodes")]
        [XmlArrayItem("DataModelCode", typeof(DMCodeNumber))]
        public System.Collections.ObjectModel.ObservableCollection<DMCodeNumber> RequiredDataModelCodes
        {
            get { return requiredDataModelCodes; }
            [DelegationMethod]
            set
            {
                // The delegate raises PropertyChanged for the whole property whenever the
                // collection reports a change, so edits to the list's items count as changes to
                // the graph.
                ReplaceCollection(ref requiredDataModelCodes, value, delegate
                                                                         {
                                                                             OnPropertyChanged(REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME);
                                                                         }, REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// This uses the XmlSerializer "Specified" convention. When the property returns false,
        /// RequiredDataModelCodes is not written, so an empty list leaves no element behind. The
        /// setter is empty because the value is derived.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool RequiredDataModelCodesSpecified
        {
            get { return RequiredDataModelCodes.Count > 0; }
            set { }
        }

        [CanBeNull]
        [XmlElement("CaptionPrefixFallback")]
        public string CaptionPrefixFallback
        {
            get { return captionPrefixFallback; }
            set { ReplaceValue(ref captionPrefixFallback, value, CAPTION_PREFIX_FALLBACK_ELEMENT_NAME); }
        }


        /// <summary>
        /// Same convention: the Description element is written only when the resource element says
        /// it needs serialization.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool DescriptionSpecified
        {
            get { return Description.RequiresSerialization; }
            set { }
        }

        [NotNull]
        [XmlElement("Description")]
        public ResourceElement Description
        {
            // Created on first read, so Description never returns null. CloneProperties and
            // DescriptionSpecified rely on this to dereference it without a check.
            // Description_PropertyChanged is passed along so that changes inside the element
            // surface as a Description change on the graph.
            get
            {
                if (description == null)
                {
                    ReplaceResourceElement(ref description, new ResourceElement(), Description_PropertyChanged, null, null);
                }
                System.Diagnostics.Debug.Assert(description != null, "description != null");
                return description;
            }
            set
            {
                ReplaceResourceElement(ref description, value, Description_PropertyChanged, null, DESCRIPTION_ELEMENT_NAME);
            }
        }

        [XmlElement("LocalizationResourceFileName")]
        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
        [CanBeNull]
        [ReadOnly(true)]
        public string LocalizationResourceFileName
        {
            get { return localizationResourceFileName; }
            // Null or empty clears the value without checks. A rooted path such as
            // "C:\res\model.resx" is rejected. So is "res\", because it ends in a separator and
            // has no file name. "res\model.resx" is accepted.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (Path.IsPathRooted(value))
                    {
                        throw new ArgumentException("Only relative paths are allowed.", "value");
                    }
                    if (string.IsNullOrEmpty(Path.GetFileName(value)))
                    {
                        throw new ArgumentException("No file name found in the path.", "value");
                    }
                }

                ReplaceValue(ref localizationResourceFileName, value, LOCALIZATION_RESOURCE_FILE_NAME);
            }
        }

        /// <summary>
        /// Unlike LocalizationResourceFileName, the value is stored without any path check.
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public string TemplateFileName
        {
            get { return templateFileName; }
            set { ReplaceValue(ref templateFileName, value, "TemplateFileName"); }
        }

        [ReadOnly(true)]
        [XmlElement]
        [CanBeNull]
        public string ModifiedBy
        {
            get { return modifiedBy; }
            set { ReplaceValue(ref modifiedBy, value, "ModifiedBy"); }
        }

        /// <summary>
        /// The public constructor sets this to DateTime.Now. Save does not change it.
        /// </summary>
        [XmlElement]
        [ReadOnly(true)]
        public DateTime ModifiedDate
        {
            get { return modifiedDate; }
            set { ReplaceValue(ref modifiedDate, value, "ModifiedDate"); }
        }

        /// <summary>
        /// Derived value: the highest update version as a string, or null when there are no
        /// updates, in which case XmlSerializer writes no element. The empty setter lets the
        /// serializer accept the element on load while the value is always recomputed.
        /// </summary>
        [Browsable(false)]
        [XmlElement("MaxUpdateVersion")]
        [CanBeNull]
        public string MaxUpdateVersion
        {
            get
            {
                Version max = ((IDataModelInfo)this).MaxVersion;
                return null == max ? (string)null : max.ToString();
            }
            set
            {
            }
        }

        /// <summary>
        /// The order of this list matters. GetMergedVersion uses index 0 as the base and stops at
        /// the first version at or above a bound, and SaveFullVersionAsDiff compares only against
        /// the last entry, so entries are expected in ascending version order.
        /// </summary>
        [NotNull]
        [XmlArray("UpdateVersions")]
        [Browsable(false)]
        public ObservableCollection<UpdateVersionNode> UpdateVersions
        {
            get
            {
                return updateVersions;
            }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref updateVersions, value, UpdateVersions_CollectionChanged, UPDATE_VERSION_COLLECTION_ELEMENT_NAME);
            }
        }
        #endregion

        /// <summary>
        /// Gets the data model in a single version merged from all updates.
        /// </summary>
        /// <param name="enableAutomaticUpdates">if set to <c>true</c> automatic updates will be enabled; <c>false</c> otherwise.</param>
        /// <param name="cleanUpGraph">
        ///     If <paramref name="cleanUpGraph"/> is <c>true</c>,
        ///     a diff of the current version to the previous one is performed.
        ///     This means that attributes, etc, which are identical in two versions are removed from the 
        ///     higher version and thus remain for the next higher version, if not changed.
        ///     So if an object is renamed back from name A to name B, the attribute will not appear in 
        ///     version number 2 (with name A), for example.
        /// </param>
        /// <param name="copyCommonNodeAttributes">
        ///     Copies the common node attributes into every individual feature class / table,
        ///     setting the owner of each common attribute to a specific owner.
        /// </param>
        /// <returns>A new update version node containing all updates merged together.</returns>
        [CanBeNull]
        public UpdateVersionNode GetFullVersion(bool enableAutomaticUpdates, bool cleanUpGraph = false, bool copyCommonNodeAttributes = false)
        {
            logger.Value.DebugFormat("Called GetFullVersion({0}) with UpdateVersions.Count = {1}.", enableAutomaticUpdates, UpdateVersions.Count);
            // Checked here because GetMergedVersion indexes UpdateVersions[0] without a count
            // check.
            if (UpdateVersions.Count == 0)
            {
                // NOTE: Nothing is merged, so the result would be empty.
                return null;
            }

            // Merges every update with no exclusion bound. When cleanUpGraph is true, this also
            // rewrites the stored updates in place as minimal diffs, as a side effect.
            UpdateVersionNode result = GetMergedVersion(null, cleanUpGraph);
            // The copies go only into the merged clone. The stored updates keep common attributes
            // solely in their common nodes, and SaveFullVersionAsDiff removes these copies before
            // diffing.
            if ( copyCommonNodeAttributes )
            {
                CopyCommonNodeAttributesToIndividualNodes(result);
            }

            if (enableAutomaticUpdates)
            {
                // GetMergedVersion clears the flag on its result, so the assert holds and only the
                // returned node gets the flag.
                Debug.Assert(false == result.AutomaticUpdateEnabled, "The merged version shouldn't have the automatic update flag");
                result.AutomaticUpdateEnabled = true;

                // The handler stays attached to the returned node until its Version property
                // changes. It then runs once and moves old identifications into history.
                result.PropertyChanged += CopyOldIdentificationToHistoryOnVersionChanged;
            }

            return result;
        }

        /// <summary>
        /// Workaround: Only the history of the class/table itself is preserved.
        /// all attributes will overtake their old identification to history only.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void CopyOldIdentificationToHistoryOnVersionChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // The cast holds because GetFullVersion subscribes this handler only to
            // UpdateVersionNode instances.
            UpdateVersionNode updateVersionNode = (UpdateVersionNode) sender;
            // Other property changes leave the handler attached and do nothing.
            if (string.Equals(VERSION_ELEMENT_NAME, e.PropertyName))
            {
                // The handler unsubscribes before doing its work, so a second version change does
                // not move identifications again.
                updateVersionNode.PropertyChanged -= CopyOldIdentificationToHistoryOnVersionChanged;

                // For every renamable item in the node, a non-null OldIdentification is appended
                // to IdentificationHistory and then cleared. An attribute with old identification
                // "A" ends with "A" in its history and no old identification.
                updateVersionNode.EnumerateOverItem<IRenamable>(delegate(IRenamable item, object[] parameters)
                                                                    {
                                                                        if (item.OldIdentification != null)
                                                                        {                                                                            
                                                                            item.IdentificationHistory.Add(item.OldIdentification);
                                                                            item.OldIdentification = null;
                                                                        }
                                                                    });
            }
        }

        /// <summary>
        /// Saves the full version as one update.
        /// </summary>
        /// <param name="fullVersion">The full version.</param>
        /// <returns><c>true</c> if the version was saved; <c>false</c> if there wasn't any changes and nothing was saved.</returns>
        /// <seealso cref="GetFullVersion"/>
        /// <exception cref="System.ArgumentException">The version of <paramref name="fullVersion"/> is less than the latest update version.</exception>
        public bool SaveFullVersionAsDiff([NotNull] UpdateVersionNode fullVersion)
        {
            if (fullVersion == null) throw new ArgumentNullException("fullVersion");
            if (null == fullVersion.Version) throw new ArgumentException("The given version doesn't have set a Version", "fullVersion");

            logger.Value.DebugFormat("Called SaveFullVersionAsDiff({0}), UpdateVersions.Count = {1}", fullVersion.Version, UpdateVersions.Count);

            // Works on a clone so that the removal of common copies and the clearing of
            // identifications below do not touch the caller's node. The clone, or a diff made from
            // it, is what gets stored.
            fullVersion = (UpdateVersionNode)fullVersion.Clone();
            // Common attributes are stripped first, so an attribute that a class only inherits
            // from a common node is not recorded as a change of that class.
            RemoveCommonNodeAttributeCopiesFromIndividualNodes(fullVersion);

            // With no history at all, the whole stripped full version becomes the first update.
            if (UpdateVersions.Count == 0)
            {
                UpdateVersions.Add(fullVersion);
                return true;
            }

            // Only the last entry is compared, which relies on the list being in ascending version
            // order.
            Version lastNodeVersion = UpdateVersions[UpdateVersions.Count - 1].Version;
            if (fullVersion.Version < lastNodeVersion)
            {
                throw new ArgumentException("The new full version version needs equal or higher to the last update version in the list.", "fullVersion");
            }
            else if (fullVersion.Version > lastNodeVersion)
            {
                // A newer version is compared with the merge of all existing updates, and only the
                // differences are appended. For example, with updates 1.0 and 1.2 and a full
                // version 1.3, the diff is added after 1.2. A null diff means nothing changed, so
                // nothing is stored and false is returned.
                var oldFullVersion = GetMergedVersion(null, false);
                // The base of the comparison is stripped the same way as the full version, so both
                // sides of the diff look alike.
                RemoveCommonNodeAttributeCopiesFromIndividualNodes(oldFullVersion);

                var diff = (UpdateVersionNode)oldFullVersion.Diff(fullVersion);
                if (null == diff)
                {
                    return false;
                }
                // The diff is stripped again before it is stored.
                RemoveCommonNodeAttributeCopiesFromIndividualNodes(diff);
                UpdateVersions.Add(diff);
                return true;
            }
            else // fullVersion.Version == lastNodeVersion
            {
                UpdateVersionNode diff;
                // For the same version, the last update is replaced. If it is also the only
                // update, there is no earlier state to diff against, so the full version itself
                // becomes the update. Its old identifications are cleared because nothing earlier
                // can be renamed from.
                if (1 == UpdateVersions.Count)
                {   
                    diff = fullVersion;

                    // All the old identification gets overwritten on diff.
                    diff.EnumerateOverItem<IRenamable>(delegate(IRenamable item, object[] parameters)
                                                                    {
                                                                        item.OldIdentification = null;
                                                                    });
                }
                else
                {
                    // Otherwise everything before the last update is merged, excluding
                    // lastNodeVersion itself, and the full version is diffed against that. With
                    // updates 1.0, 1.1 and 1.2 and a full version 1.2, the merge of 1.0 and 1.1 is
                    // the base and the diff replaces 1.2.
                    var previousFullVersion = GetMergedVersion(lastNodeVersion, false);
                    RemoveCommonNodeAttributeCopiesFromIndividualNodes(previousFullVersion);

                    diff = (UpdateVersionNode) previousFullVersion.Diff(fullVersion);
                    // A null diff returns false and leaves the existing last update as it was.
                    if (null == diff)
                    {
                        return false;
                    }

                    RemoveCommonNodeAttributeCopiesFromIndividualNodes(diff);
                }

                // Replacing by index raises a collection replace notification through
                // UpdateVersionsCollectionChanged.
                UpdateVersions[UpdateVersions.Count - 1] = diff;                

                return true;
            }
        }

        /// <summary>
        /// Merges all update versions to one update version.
        /// </summary>
        /// <param name="firstVersionToExclude">The first version to exclude, may be <c>null</c>.</param>
        /// <param name="cleanUpGraph">
        ///     If <paramref name="cleanUpGraph"/> is <c>true</c>,
        ///     a diff of the current version to the previous one is performed.
        ///     This means that attributes, etc, which are identical in two versions are removed from the 
        ///     higher version and thus remain for the next higher version, if not changed.
        ///     So if an object is renamed back from name A to name B, the attribute will not appear in 
        ///     version number 2 (with name A), for example.
        /// </param>
        /// <returns>A new update version node containing all updates merged together.</returns>
        [NotNull]
        private UpdateVersionNode GetMergedVersion([CanBeNull] Version firstVersionToExclude, bool cleanUpGraph)
        {
            logger.Value.DebugFormat("Called GetMergedVersion({0})", firstVersionToExclude);
            // The first update is always the base of the merge, so an exclusion bound must lie
            // above its version. With a first version of 1.0, a bound of 1.0 throws. An empty list
            // fails on the index, which is why the callers check the count first.
            if (null != firstVersionToExclude && UpdateVersions[0].Version >= firstVersionToExclude)
            {
                throw new ArgumentException("The first version to exclude is less or equal to the first version.", "firstVersionToExclude");
            }

            // Merging works on a clone, so the stored first update is never modified. The flag is
            // cleared so that a merged result never carries automatic updates.
            UpdateVersionNode result = (UpdateVersionNode)UpdateVersions[0].Clone();
            result.AutomaticUpdateEnabled = false;

            // Clean-up runs at most once per graph instance. Later requests are ignored because
            // the stored updates are already minimal.
            if (graphAlreadyCleanedUp)
            {
                cleanUpGraph = false;
            }
            UpdateVersionNode lastWithOnlyPreviousVersionNodes = null;
            if (cleanUpGraph)
            {
                logger.Value.InfoFormat("The data model file will be cleaned up.");
                // This second clone accumulates only the cleaned diffs, so it always holds what
                // the earlier versions alone produce.
                lastWithOnlyPreviousVersionNodes = (UpdateVersionNode)result.Clone();
            }

            for (int i = 1; i < UpdateVersions.Count; i++)
            {
                UpdateVersionNode currentNode = UpdateVersions[i];
                // Stops at the first update whose version reaches the bound. An early return here
                // skips setting graphAlreadyCleanedUp.
                if (null != firstVersionToExclude && currentNode.Version >= firstVersionToExclude)
                {
                    return result;
                }

                logger.Value.DebugFormat("GetMergedVersion(): Call UpdateVersionNode(version = {0}).MergeWith({1})", result.Version, currentNode.Version);
                result.MergeWith(currentNode);

                if (cleanUpGraph)
                {
                    // Diffing the earlier versions' state against the new merged result leaves
                    // only what this update really changes. An object renamed back to its earlier
                    // name produces no entry. A null result is logged as a suspicious version and
                    // replaced by an empty node, so that the version step itself is kept.
                    var realDiffNode = (UpdateVersionNode)lastWithOnlyPreviousVersionNodes.Diff(result);
                    if (null == realDiffNode)
                    {
                        logger.Value.WarnFormat("Invalid version {0} found in the data model. Check especially the version numbers of the different steps.", result.Version);
                        realDiffNode = new UpdateVersionNode();
                    }

                    // The original update's description and version are copied onto the
                    // replacement, so the step keeps its place and meaning in the list. Each
                    // replacement raises a collection change notification.
                    realDiffNode.Description = currentNode.Description.Clone();
                    realDiffNode.Version = (Version)currentNode.Version.Clone();
                    UpdateVersions[i] = realDiffNode;

                    // The accumulation advances by the cleaned diff, not the original update, so
                    // the next comparison is based on the cleaned history.
                    lastWithOnlyPreviousVersionNodes.MergeWith(realDiffNode);
                }
            }

            if (cleanUpGraph)
            {
                // Set only after a full pass, so a run stopped early by an exclusion bound does
                // not mark the graph as cleaned.
                graphAlreadyCleanedUp = true;
            }

            return result;
        }

        /// <summary>
        /// A helper registered with this graph decides which common attributes apply to each node.
        /// The callback runs for each FeatureClassNode under Topics and each TableNode under
        /// Tables, and receives the helper and the property name "Attributes" as its parameters.
        /// </summary>
        private void CopyCommonNodeAttributesToIndividualNodes([NotNull] UpdateVersionNode versionNode)
        {
            CommonNodeHelper commonNodeHelper = new CommonNodeHelper();
            commonNodeHelper.RegisterDataModelInfo(this);

            versionNode.Topics.EnumerateOverItem<FeatureClassNode>(CopyCommonNodeAttributesToNode<FeatureClassNode>, commonNodeHelper, "Attributes");
            versionNode.Tables.EnumerateOverItem<TableNode>(CopyCommonNodeAttributesToNode<TableNode>, commonNodeHelper, "Attributes");
        }

        /// <summary>
        /// parameters[0] is the helper and parameters[1] is the name of the attribute list
        /// property, which is read by reflection. The node's own attributes are edited in place.
        /// </summary>
        private static void CopyCommonNodeAttributesToNode<TNode>([NotNull] TNode currentNode, [NotNull] object[] parameters) where TNode : StructureNode, IWithChildren<TableAttributeNode>, new()
        {
            CommonNodeHelper commonNodeHelper = (CommonNodeHelper) parameters[0];
            string attributesListName = (string) parameters[1];

            IEnumerable<TableAttributeNode> commonNodes;
            // The dispatch uses the runtime type because the helper has separate overloads for
            // feature classes and tables. Any other node type throws.
            if (currentNode is FeatureClassNode)
            {
                commonNodes = commonNodeHelper.GetCommonAttributes(currentNode as FeatureClassNode);
            }
            else if (currentNode is TableNode)
            {
                commonNodes = commonNodeHelper.GetCommonAttributes(currentNode as TableNode);
            }
            else
            {
                throw new InvalidOperationException(string.Format("Not supported node type: {0}", typeof(TNode).FullName));
            }

            // The common attributes are cloned so that setting Owner and caption data below never
            // changes the common node itself. Each attribute's parent is cast to CommonNode.
            var commonAttributes = commonNodes.Select(attr => new { attr, parent = (CommonNode)attr.Parent }).Select(e => new { CommonNodeName = e.parent.Name, Attr = (TableAttributeNode)e.attr.Clone() }).ToList();
            if (commonAttributes.Count == 0)
            {
                return;
            }

            // TNode must expose a property with this name that returns an IList of
            // TableAttributeNode.
            PropertyInfo attributesPropertyInfo = currentNode.GetType().GetProperty(attributesListName);
            IList<TableAttributeNode> attributesList = (IList<TableAttributeNode>) attributesPropertyInfo.GetValue(currentNode, null);

            int index = 0;
            // Maps each existing attribute name to its position and node. ToDictionary uses the
            // default case-sensitive string comparison and throws on duplicate or null names.
            var attributesDictionary = attributesList.ToDictionary(attr => attr.Name, attr => new { Index = index++, Attr = attr });
            // Names already applied are compared case-insensitively, so "Status" and "STATUS"
            // coming from two common nodes count as a duplicate and only the first is used.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> processedCommonAttributes = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var commonAttributeWrapper in commonAttributes)
            {
                TableAttributeNode commonAttibute = commonAttributeWrapper.Attr;
                // Marks the copy's owner as the tag prefix plus the common node's name, which the
                // removal step sets in the same way.
                commonAttibute.Owner = string.Concat(commonNodeOwnerTag, commonAttributeWrapper.CommonNodeName);

                if (string.IsNullOrEmpty(commonAttibute.Name))
                {
                    logger.Value.WarnFormat("Empty attribute name found in common node '{0}'", commonAttributeWrapper.CommonNodeName);
                    continue;
                }

                // When Put returns false the name was already applied, and the later attribute is
                // skipped with a warning.
                if (!processedCommonAttributes.Put(commonAttibute.Name))
                {
                    logger.Value.WarnFormat("Duplicated attribute names found in common node '{0}'", commonAttributeWrapper.CommonNodeName);
                    continue;
                }

                // Gives the out variable the anonymous type of the dictionary values, so it can be
                // passed to TryGetValue.
                var shadowAttributeInfo = CastingByExample.DefaultValue(attributesDictionary);
                // A common attribute that the node does not have yet is appended at the end of the
                // list.
                if (!attributesDictionary.TryGetValue(commonAttibute.Name, out shadowAttributeInfo))
                {
                    // If not present at all, insert the node.
                    attributesList.Add(commonAttibute);
                } 
                else
                {
                    // When the node already has an attribute of that name, its caption,
                    // description and relations are kept on the common copy, which then takes the
                    // local attribute's index. A local "Status" at index 3 with its own caption
                    // becomes the common Status copy with that caption, still at index 3.
                    if (shadowAttributeInfo.Attr.Caption != null)
                    {
                        commonAttibute.Caption = shadowAttributeInfo.Attr.Caption.Clone();
                    }
                    if (shadowAttributeInfo.Attr.Description != null)
                    {
                        commonAttibute.Description = shadowAttributeInfo.Attr.Description.Clone();
                    }
                    commonAttibute.Relations = CloneCollection<ObservableCollection<RelationNode>, RelationNode>(shadowAttributeInfo.Attr.Relations);
                    attributesList[shadowAttributeInfo.Index] = commonAttibute;
                }
            }
        }

        /// <summary>
        /// This is the reverse of CopyCommonNodeAttributesToIndividualNodes and goes through the
        /// same helper and enumeration. It must run before any diff so that copies are not stored
        /// as per-class changes.
        /// </summary>
        private void RemoveCommonNodeAttributeCopiesFromIndividualNodes([NotNull] UpdateVersionNode versionNode)
        {
            CommonNodeHelper commonNodeHelper = new CommonNodeHelper();
            commonNodeHelper.RegisterDataModelInfo(this);

            versionNode.Topics.EnumerateOverItem<FeatureClassNode>(RemoveCommonNodeAttributesFromNode<FeatureClassNode>, commonNodeHelper, "Attributes");
            versionNode.Tables.EnumerateOverItem<TableNode>(RemoveCommonNodeAttributesFromNode<TableNode>, commonNodeHelper, "Attributes");
        }

        private static void RemoveCommonNodeAttributesFromNode<TNode>([NotNull] TNode currentNode, [NotNull] object[] parameters) where TNode : StructureNode, IWithChildren<TableAttributeNode>, new()
        {
            CommonNodeHelper commonNodeHelper = (CommonNodeHelper)parameters[0];
            string attributesListName = (string)parameters[1];

            IEnumerable<TableAttributeNode> commonNodes;
            if (currentNode is FeatureClassNode)
            {
                commonNodes = commonNodeHelper.GetCommonAttributes(currentNode as FeatureClassNode);
            }
            else if (currentNode is TableNode)
            {
                commonNodes = commonNodeHelper.GetCommonAttributes(currentNode as TableNode);
            }
            else
            {
                throw new InvalidOperationException(string.Format("Not supported node type: {0}", typeof(TNode).FullName));
            }

            // Cloned and owner-tagged exactly as in the copy step, so that a copy compares equal
            // to its common attribute wherever nothing was customised.
            var commonAttributes = commonNodes.Select(attr => new { attr, parent = (CommonNode)attr.Parent }).Select(e => new { CommonNodeName = e.parent.Name, Attr = (TableAttributeNode)e.attr.Clone()}).ToList();
            if (commonAttributes.Count == 0)
            {
                return;
            }

            // Case-insensitive lookup. On a duplicate name the first attribute stays and later
            // ones are skipped with a warning.
            HashMap<string, TableAttributeNode> commonAttributesDictionary = new HashMap<string, TableAttributeNode>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var commonAttributeWrapper in commonAttributes)
            {
                commonAttributeWrapper.Attr.Owner = string.Concat(commonNodeOwnerTag, commonAttributeWrapper.CommonNodeName);

                if (string.IsNullOrEmpty(commonAttributeWrapper.Attr.Name))
                {
                    logger.Value.WarnFormat("Empty attribute name found in common node '{0}'", commonAttributeWrapper.CommonNodeName);
                    continue;
                }

                if (!commonAttributesDictionary.Put(commonAttributeWrapper.Attr.Name, commonAttributeWrapper.Attr))
                {
                    logger.Value.WarnFormat("Duplicated attribute names found in common node {0}", commonAttributeWrapper.CommonNodeName);
                    continue;
                }
            }

            PropertyInfo attributesPropertyInfo = currentNode.GetType().GetProperty(attributesListName);
            IList<TableAttributeNode> attributesList = (IList<TableAttributeNode>)attributesPropertyInfo.GetValue(currentNode, null);

            // The throwaway node is only used to obtain an empty list of the correct concrete type
            // from the same property. A fresh list is built and assigned back, so the original
            // list is not edited while it is being enumerated.
            TNode dummy = new TNode();
            IList<TableAttributeNode> newAttributesList = (IList<TableAttributeNode>)attributesPropertyInfo.GetValue(dummy, null);
            foreach (var attr in attributesList)
            {
                TableAttributeNode commonAttribute;
                // An attribute matching a common name, ignoring case, is reduced to its local
                // differences. A clone of the common attribute receives the local caption,
                // description and relations, and is then diffed against the common attribute. A
                // null diff drops the attribute entirely. An attribute with a null name is kept as
                // a clone.
                if (attr.Name != null && commonAttributesDictionary.TryGetValue(attr.Name, out commonAttribute))
                {
                    TableAttributeNode clone = (TableAttributeNode)commonAttribute.Clone();
                    if (attr.Caption != null)
                    {
                        clone.Caption = attr.Caption.Clone();
                    }
                    if (attr.Description != null)
                    {
                        clone.Description = attr.Description.Clone();
                    }
                    clone.Relations = CloneCollection<ObservableCollection<RelationNode>, RelationNode>(attr.Relations);

                    var attrDiff = (TableAttributeNode) commonAttribute.Diff(clone);
                    if (attrDiff != null)
                    {
                        newAttributesList.Add(attrDiff);
                    }
                }
                else
                {
                    // Attributes that do not come from a common node are copied unchanged.
                    newAttributesList.Add((TableAttributeNode) attr.Clone());
                }
            }

            // Needs a public setter on the attribute list property.
            attributesPropertyInfo.SetValue(currentNode, newAttributesList, null);
        }

        /// <summary>
        /// Clones only the properties of this instance but no child tables/classes.
        /// </summary>
        /// <returns>A clone of this instance but no child tables/classes.</returns>
        [NotNull]
        public VersionGraph CloneProperties()
        {
            // Copies only the header properties. The new graph has an empty UpdateVersions list
            // and, from its constructor, the latest format version. ModifiedDate here overwrites
            // the current time that the constructor sets.
            var clone = new VersionGraph
                            {
                                BelongsToExternalDataModel = this.BelongsToExternalDataModel,
                                CaptionPrefixFallback = this.CaptionPrefixFallback,
                                DataModelCode = (this.DataModelCode == null) ? null : (DMCodeNumber)this.DataModelCode.Clone(),
                                Description = this.Description.Clone(),
                                LocalizationResourceFileName = this.LocalizationResourceFileName,
                                ModifiedBy = this.ModifiedBy,
                                ModifiedDate = this.ModifiedDate,
                                RequiredDataModelCodes = CloneCollection<System.Collections.ObjectModel.ObservableCollection<DMCodeNumber>, DMCodeNumber>(this.RequiredDataModelCodes),
                                TemplateFileName = this.TemplateFileName,
                                UnknownAttributes = CloneCollection<List<XmlAttribute>, XmlAttribute>(this.UnknownAttributes),
                                UnknownElements = CloneCollection<List<XmlElement>, XmlElement>(this.UnknownElements),
                            };
            clone.AutomaticUpdateEnabled = this.AutomaticUpdateEnabled;
            return clone;
        }

        /// <summary>
        /// Any property change inside the description, whatever its name, is reported as a
        /// Description change of the graph.
        /// </summary>
        private void Description_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(DESCRIPTION_ELEMENT_NAME));
        }

        #region Serialization

        [NotNull]
        private static XmlSerializer GetXmlSerializer()
        {
            // The default namespace is empty, and a new serializer is created for each load or
            // save.
            var xmlSerializer = new XmlSerializer(typeof (VersionGraph), string.Empty);
            return xmlSerializer;
        }

        #region Load methods

        [NotNull]
        [DelegationMethod]
        public static VersionGraph Load([NotNull] string fileName)
        {
            // An empty name is reported as ArgumentNullException, just like null.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // FileShare.ReadWrite allows other handles to keep the file open for writing while it
            // is read. The stream is disposed after loading.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var result = Load(stream);

                return result;
            }
        }

        [DelegationMethod]
        [NotNull]
        public static VersionGraph Load([NotNull] XDocument xmlDocument)
        {
            if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

            // Each call of the delegate creates a fresh reader over the document, so the updater
            // can read it more than once.
            return Load(delegate { return xmlDocument.CreateReader(); });
        }

        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="stream">The stream to load.</param>
        /// <returns>A data model graph object.</returns>
        /// <exception cref="InvalidXmlDataModelException">Invalid XML Data Model</exception>
        [NotNull]
        [DelegationMethod]
        public static VersionGraph Load([NotNull] Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");

            List<string> serializationErrors;
            return Load(stream, out serializationErrors);
        }

        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="stream">The stream to load.</param>
        /// <param name="serializationErrors">A list of messages about problems during loading.</param>
        /// <returns>A data model graph object.</returns>
        /// <exception cref="InvalidXmlDataModelException">Invalid XML Data Model</exception>
        [NotNull]
        [DelegationMethod]
        public static VersionGraph Load([NotNull] Stream stream, [NotNull] out List<string> serializationErrors)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            // Seeking is required because the reader creator rewinds the stream to the start on
            // every call.
            if (!stream.CanSeek || !stream.CanRead) throw new ArgumentException("The stream must allow seeking and reading.", "stream");
            
            VersionGraphUpdater.CreateXmlReader readerCreator = delegate
                                             {                                                 
                                                 stream.Seek(0, SeekOrigin.Begin); // In case that we try a second time and can't detect the version the first time or fail in another way.

                                                 // Workaround: XmlDocument performance strongly depends on Seek being enabled 
                                                 // (insanely, very linear!?) so we disable it for the reading operation
                                                 if (stream is CachedReadingStream)
                                                 {
                                                     try
                                                     {
                                                         ((CachedReadingStream) stream).SeekEnabled = false;
                                                         return XmlReader.Create(stream);
                                                     } finally
                                                     {
                                                         ((CachedReadingStream) stream).SeekEnabled = true;
                                                     }
                                                 }
                                                 return XmlReader.Create(stream);
                                             };

            // The errors come from the final deserialization only, not from earlier reading
            // attempts by the updater.
            return Load(readerCreator, out serializationErrors);
        }

        [NotNull]
        [DelegationMethod]
        private static VersionGraph Load([NotNull] VersionGraphUpdater.CreateXmlReader xmlReaderCreator)
        {
            if (xmlReaderCreator == null) throw new ArgumentNullException("xmlReaderCreator");

            List<string> serializationErrors;
            return Load(xmlReaderCreator, out serializationErrors);
        }


        [NotNull]
        private static VersionGraph Load([NotNull] VersionGraphUpdater.CreateXmlReader xmlReaderCreator, [NotNull] out List<string> serializationErrors)
        {
            if (xmlReaderCreator == null) throw new ArgumentNullException("xmlReaderCreator");

            try
            {
                // The updater receives the creator so that it can open readers as it needs them.
                // GetUpToDateXmlReader returns XML already converted to the current format, which
                // the serializer then reads.
                VersionGraphUpdater versionGraphUpdater = new VersionGraphUpdater(xmlReaderCreator);

                XmlReader xmlReader = versionGraphUpdater.GetUpToDateXmlReader();
                var xmlSerializer = GetXmlSerializer();
                // The catcher listens to the serializer's unknown-node events only during
                // deserialization. Its message list stays usable after Dispose removes the
                // handlers.
                using (SerializationErrorCatcher errorCatcher = new SerializationErrorCatcher(xmlSerializer))
                {
                    VersionGraph result = (VersionGraph) xmlSerializer.Deserialize(xmlReader);
                    serializationErrors = errorCatcher.errorMessages;
                    return result;                    
                }
            }
            catch (InvalidXmlDataModelException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                throw new InvalidXmlDataModelException(e);
            }
        }

        /// <summary>
        /// Loads simple data model informations without parsing the whole file but only
        /// the minimum required informations to be used with caching.
        /// </summary>
        /// <param name="fileName">The filename to load informations from.</param>
        /// <param name="dataModelInfo">If this method returns <c>true</c>,
        /// informations about the data model version. If the result is <c>false</c>, the out parameter
        /// has no meaning and <c>null</c> should be assigned to this parameter.</param>
        /// <returns><c>True</c> if the version information could be processed; <c>false</c> otherwise.</returns>
        [DelegationMethod]
        public static bool TryLoadSimple([NotNull] string fileName, [CanBeNull] out IDataModelInfo dataModelInfo)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // The stream is not in a using block. The overload below disposes it when no
            // information is found or an exception occurs.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            return TryLoadSimple(fs, out dataModelInfo);
        }

        [DelegationMethod]
        public static bool TryLoadSimple([NotNull] Stream stream, [CanBeNull] out IDataModelInfo dataModelInfo)
        {
            if (stream == null) throw new ArgumentNullException("stream");

            try
            {
                // A false result disposes the stream and returns false. The out value then has no
                // meaning, as documented above. An exception also disposes the stream and is then
                // rethrown unchanged.
                if (!DataModelInfo.TryGetDataModelInfo(stream, out dataModelInfo))
                {
                    stream.Dispose();
                    return false;
                }
            }
            catch
            {
                stream.Dispose();
                throw;
            }
            return true;
        }

        #endregion

        #region Save methods

        /// <summary>
        /// Saves the specified filename.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <exception cref="System.IO.IOException"> There are a problems occurred while writing from the file.</exception>
        /// <exception cref="System.UnauthorizedAccessException"> Writing to file not allowed - ReadOnlyException.</exception>
        /// <exception cref="System.ArgumentNullException"> <paramref name="fileName"/> is <c>null</c>.</exception>
        public void Save([NotNull] string fileName)
        {
            // An empty name is reported as ArgumentNullException, just like null.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // FileMode.Create truncates an existing file before writing.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                Save(stream);
            }
        }

        [DelegationMethod]
        public void Save([NotNull] Stream stream)
        {
            List<string> serializationErrors;
            Save(stream, out serializationErrors);
        }

        public void Save([NotNull] Stream stream, [NotNull] out List<string> serializationErrors)
        {
            if (stream == null) throw new ArgumentNullException("stream");

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
                                                      {
                                                          CloseOutput = false, // other operations might happen on the stream.
                                                          Encoding = Encoding.UTF8, // The encoding could be set from outside and we could then set the header according to the encoding, but the tooling doesn't support ANSI files at the writing at all so we stay with creating always UTF8 files.
                                                          NewLineChars = NewLine,
                                                          NewLineHandling = NewLineHandling.Replace,
                                                          Indent = true,
                                                          IndentChars = "\t"
                                                      };
            // Disposing the writer flushes it but leaves the caller's stream open, because
            // CloseOutput is false.
            using (XmlWriter writer = XmlWriter.Create(stream, xmlWriterSettings))
            {
                writer.WriteStartDocument();
                // The banner comes before the root element, directly after the XML declaration.
                writer.WriteComment(Resources.WarningBannerInXmlFile);

                var xmlSerializer = GetXmlSerializer();
                using (SerializationErrorCatcher errorCatcher = new SerializationErrorCatcher(xmlSerializer))
                {
                    // The children are sorted on the live update nodes, not on copies, before
                    // serialization.
                    foreach (UpdateVersionNode update in UpdateVersions)
                    {
                        update.SortChildren();
                    }

                    xmlSerializer.Serialize(writer, this);
                    serializationErrors = errorCatcher.errorMessages;
                }

                // Closes any open elements and ends the document before the writer is disposed.
                writer.WriteEndDocument();
            }
        }

        #endregion
        #endregion

        #region IWithChildren Members

        /// <summary>
        /// Null throws, while an item that is not an UpdateVersionNode just returns false.
        /// </summary>
        public bool Contains(IWithParent item)
        {
            if (item == null) throw new ArgumentNullException("item");

            return item is UpdateVersionNode && Contains((UpdateVersionNode)item);
        }

        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null) throw new ArgumentNullException("itemType");

            // Any type assignable to UpdateVersionNode gets the live collection, so changes
            // through it affect the graph. Other types get an empty array that callers can still
            // iterate.
            if (typeof(UpdateVersionNode).IsAssignableFrom(itemType))
            {
                return UpdateVersions;
            }

            return new IWithParent[0];
        }

        public bool DeleteChild(IWithParent item)
        {
            if (item == null) throw new ArgumentNullException("item");

            if (item is UpdateVersionNode)
            {
                return DeleteChild((UpdateVersionNode)item);
            }

            // Unlike Contains, any other item type throws instead of returning false.
            throw new NotSupportedException();
        }

        #endregion

        #region Typesafe IWithChildren Members

        public bool Contains(UpdateVersionNode item)
        {
            if (item == null) throw new ArgumentNullException("item");

            // Membership uses the collection's own equality check.
            return UpdateVersions.Contains(item);
        }

        public bool DeleteChild(UpdateVersionNode item)
        {
            if (item == null) throw new ArgumentNullException("item");

            // Returns false when the item is not in the list. A removal raises
            // UpdateVersionsCollectionChanged.
            return UpdateVersions.Remove(item);
        }

        #endregion

        #region IDataModelInfo Membbers

        [XmlIgnore]
        [Browsable(false)]
        DMCodeNumber IDataModelInfo.DataModelCode
        {
            get { return DataModelCode; }
        }

        [Browsable(false)]
        [XmlIgnore]
        string IDataModelInfo.CaptionPrefixFallback
        {
            get { return CaptionPrefixFallback; }
        }

        [XmlIgnore]
        [Browsable(false)]
        ICollection<DMCodeNumber> IDataModelInfo.RequiredDataModelCodes
        {
            get { return RequiredDataModelCodes; }
        }

        [Browsable(false)]
        [XmlIgnore]
        ResourceElement IDataModelInfo.DataModelDescription
        {
            get { return Description; }
        }

        [XmlIgnore]
        [Browsable(false)]
        Version IDataModelInfo.MaxVersion
        {
            get
            {
                // With no updates there is no maximum, so null is returned. This also avoids Max
                // throwing on an empty sequence.
                if (0 == UpdateVersions.Count)
                {
                    return null;
                }
                return UpdateVersions.Select(node => node.Version).Max();
            }
        }

        IEnumerable<KeyValuePair<Version, ResourceElement>> IDataModelInfo.GetVersions()
        {
            // Versions are yielded in list order, not sorted, and each keeps its own description.
            return UpdateVersions.Select(node => new KeyValuePair<Version, ResourceElement>(node.Version, node.Description));
        }

        /// <summary>
        /// Returns this instance, not a copy.
        /// </summary>
        VersionGraph IDataModelInfo.GetVersionGraph()
        {
            return this;
        }

        #endregion

        /// <summary>
        /// Collects the serializer's complaints as text during one load or save. The constructor
        /// subscribes to four serializer events, and Dispose must run to remove the handlers from
        /// the serializer again.
        /// </summary>
        private class SerializationErrorCatcher : IDisposable
        {
            [NotNull]
            private readonly XmlSerializer serializer;

            [NotNull]
            [ItemNotNull]
            internal readonly List<string> errorMessages;

            internal SerializationErrorCatcher([NotNull] XmlSerializer serializer)
            {
                errorMessages = new List<string>();

                this.serializer = serializer;
                this.serializer.UnknownAttribute += Serializer_UnknownAttribute;
                this.serializer.UnknownElement += Serializer_UnknownElement;
                this.serializer.UnknownNode += Serializer_UnknownNode;
                this.serializer.UnreferencedObject += Serializer_UnreferencedObject;
            }

            public void Dispose()
            {
                serializer.UnknownAttribute -= Serializer_UnknownAttribute;
                serializer.UnknownElement -= Serializer_UnknownElement;
                serializer.UnknownNode -= Serializer_UnknownNode;
                serializer.UnreferencedObject -= Serializer_UnreferencedObject;
            }

            private void Serializer_UnknownAttribute(
                [NotNull] object sender, [NotNull] XmlAttributeEventArgs e)
            {
                // Each message ends with the line number and position in parentheses.
                errorMessages.Add(
                    string.Format("XML Unknown Element: {0} ({1}, {2})", e.Attr.Name, e.LineNumber, e.LinePosition));
            }

            private void Serializer_UnknownElement(
                [NotNull] object sender, [NotNull] XmlElementEventArgs e)
            {
                errorMessages.Add(
                    string.Format("XML Unknown Element: {0} ({1}, {2})", e.Element.Name, e.LineNumber, e.LinePosition));
            }

            private void Serializer_UnknownNode(
                [NotNull] object sender, [NotNull] XmlNodeEventArgs e)
            {
                // White-space ignorance (created by spaces or indent-setting-XmlWriter in between tags)
                if (e.NodeType == XmlNodeType.Text)
                {
                    bool onlyWhiteSpace = true;
                    foreach (char c in e.Text)
                    {
                        if (!char.IsWhiteSpace(c))
                        {
                            onlyWhiteSpace = false;
                        }
                    }
                    if (onlyWhiteSpace)
                    {
                        return;
                    }
                }

                // The node type is placed first in the message through format index 4.
                errorMessages.Add(string.Format("XML Unknown Node of Type: {4}, {0} ({1}, {2}): {3} ", e.Name, e.LineNumber, e.LinePosition, e.Text, e.NodeType));
            }

            private void Serializer_UnreferencedObject([NotNull] object sender, [NotNull] UnreferencedObjectEventArgs e)
            {
                // Records the id of an object that was deserialized but never referenced, together
                // with the object itself.
                errorMessages.Add(string.Format("Unreferenced object: {0} - {1}", e.UnreferencedId, e.UnreferencedObject));
            }
        }
    }
}
