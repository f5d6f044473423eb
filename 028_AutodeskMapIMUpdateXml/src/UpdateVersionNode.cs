/*
 * Models one version in a version graph. It holds ten typed child collections, such as tables,
 * topics and sequences, each behind a property whose setter passes the collection to
 * ReplaceCollection with a handler that re-raises changes through a matching event. Identity is
 * the Version value alone: comparison, Equals(UpdateVersionNode) and the hash code all read it,
 * while Operation and BelongsToExternalDataModel are fixed. Contains, DeleteChild and
 * GetCollectionFromType pick the target collection by testing the item's runtime type in a fixed
 * order. MergeWith records the pre-merge version and description, and the GetAll methods collect
 * descendant nodes through RecursiveHelper, with relations optionally cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml;

/// <summary>
/// Represents one version of a Version Graph
/// </summary>
[Serializable]
[DebuggerDisplay(
    "UpdateVersion = {Version.ToString(),nq}; Description = {Description.Text}; Op={Operation,nq}")]
public partial class UpdateVersionNode : StructureNode, IWithParent, IWithChildren
{
    /// <summary>
    /// Version and description pairs of nodes merged into this one, appended by MergeWith in merge
    /// order; duplicates are not filtered.
    /// </summary>
    private List<KeyValuePair<Version, ResourceElement>> mergedVersions;
    private ObservableCollection<CommonClassNode> commonClasses;
    private ObservableCollection<CommonTableNode> commonTables;
    private ObservableCollection<DomainTableNode> domainTables;
    private ObservableCollection<IntersectionNode> intersections;
    private ObservableCollection<LinearReferenceSystemNode> linearReferenceSystems;
    private ObservableCollection<SequenceNode> sequences;
    private ObservableCollection<TableNode> tables;
    private ObservableCollection<TopicNode> topics;
    private ObservableCollection<TopologyNode> topologies;
    private ObservableCollection<UtilityModelNode> utilityModels;
    private ResourceElement description;
    /// <summary>
    /// Gives every instance a non-null version before any constructor body runs, including the
    /// serialization constructor, which never assigns it.
    /// </summary>
    private Version version = new Version();
    private VersionGraph parent;
    /// <summary>
    /// Names passed to the Replace helpers and to OnPropertyChanged; they match the XML names used
    /// for those members, while the other collections pass inline strings equal to their property
    /// names.
    /// </summary>
    private const string COMMON_CLASSES_ELEMENT_NAME = "CommonClasses";
    private const string COMMON_TABLES_ELEMENT_NAME = "CommonTables";
    private const string DESCRIPTION_ELEMENT_NAME = "Description";
    private const string LINEAR_REFERENCING_SYSTEM_ELEMENT_NAME = "LinearReferenceSystems";
    private const string VERSION_ATTRIBUTE_NAME = "Version";

    #region Events


    /// <summary>
    /// Each event is raised by its On...CollectionChanged helper with this node as sender, so a
    /// handler can tell which version's collection changed but receives no reference to the
    /// collection itself.
    /// </summary>
    public event NotifyCollectionChangedEventHandler CommonClassesCollectionChanged;
    public event NotifyCollectionChangedEventHandler CommonTablesCollectionChanged;
    public event NotifyCollectionChangedEventHandler TopicsCollectionChanged;
    public event NotifyCollectionChangedEventHandler DomainTablesCollectionChanged;
    public event NotifyCollectionChangedEventHandler TablesCollectionChanged;
    public event NotifyCollectionChangedEventHandler UtilityModelsCollectionChanged;
    public event NotifyCollectionChangedEventHandler TopologiesCollectionChanged;
    public event NotifyCollectionChangedEventHandler IntersectionsCollectionChanged;
    public event NotifyCollectionChangedEventHandler SequencesCollectionChanged;
    public event NotifyCollectionChangedEventHandler LinearReferenceSystemCollectionChanged;

    #endregion


    #region Constructors

    /// <summary>
    /// The collections are assigned through the property setters rather than the fields, so each
    /// one is wired to its change event by ReplaceCollection exactly as a later replacement would
    /// be.
    /// </summary>
    public UpdateVersionNode()
    {
        version = new Version();
        mergedVersions = new List<KeyValuePair<Version, ResourceElement>>();
        CommonClasses = new ObservableCollection<CommonClassNode>(this);
        CommonTables = new ObservableCollection<CommonTableNode>(this);
        Topics = new ObservableCollection<TopicNode>(this);
        DomainTables = new ObservableCollection<DomainTableNode>(this);
        Tables = new ObservableCollection<TableNode>(this);
        UtilityModels = new ObservableCollection<UtilityModelNode>(this);
        Topologies = new ObservableCollection<TopologyNode>(this);
        Intersections = new ObservableCollection<IntersectionNode>(this);
        Sequences = new ObservableCollection<SequenceNode>(this);
        LinearReferenceSystems = new ObservableCollection<LinearReferenceSystemNode>(this);
    }

    /// <summary>
    /// Only the merged list is set here; the version's default is a field initializer, in place
    /// before the base constructor restores the stored version, so neither starts as null.
    /// </summary>
    protected UpdateVersionNode([NotNull] SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Runs after the base constructor, so the merge history always starts empty after
        // deserialization, whatever the stream held.
        mergedVersions = new List<KeyValuePair<Version, ResourceElement>>();
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// A version node never counts as part of an external data model; the setter discards
    /// assignments, so the getter stays false.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public override bool BelongsToExternalDataModel
    {
        get { return false; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Because this is always false, XmlSerializer never writes the Operation attribute, even
    /// though Operation carries XmlAttribute.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public override bool OperationSpecified
    {
        get { return false; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Always None, and assignments are ignored, so a node read back from XML or built in code
    /// reports no structure operation.
    /// </summary>
    [DiffIgnore]
    [Browsable(false)]
    [XmlAttribute]
    public override StructureOperation Operation
    {
        get { return StructureOperation.None; }
        set
        {
        } //Do nothing.
    }


    /// <summary>
    /// The version of the graph version.
    /// </summary>
    [NotNull]
    [XmlIgnore]
    [ReadOnly(true)]
    public Version Version
    {
        get { return version; }
        set
        {
            // Rejecting null here keeps the [NotNull] promise that VersionElement, GetHashCode and
            // CompareTo depend on when they call into the version without checks.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            ReplaceValue(ref version, value, VERSION_ATTRIBUTE_NAME);
        }
    }

    /// <summary>
    /// String form of Version used as the XML attribute; reading it formats the current version,
    /// and writing it parses the text and routes the result through the Version setter.
    /// </summary>
    [NotNull]
    [DiffIgnore]
    [Browsable(false)]
    [XmlAttribute("Version")]
    public String VersionElement
    {
        get { return version.ToString(); }
        set
        {
            // Parsing happens before any comparison, so text that Version cannot parse throws here
            // and leaves the current version unchanged.
            var v = new Version(value);
            // Equal versions return early, so setting "2.1" on a node whose version already equals
            // the parsed 2.1 raises no notification at all; a different value raises whatever the
            // Version setter reports, then a change for VersionElement.
            if (v.Equals(version)) return;
            Version = v;
            OnPropertyChanged(nameof(VersionElement));
        }
    }

    /// <summary>
    /// Versions in the Graph that have been merged into this one.
    /// </summary>
    [NotNull]
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public List<KeyValuePair<Version, ResourceElement>> MergedVersions
    {
        // Returns the live list rather than a copy, so callers that add or remove entries change
        // this node's merge history directly.
        get { return mergedVersions; }
    }

    /// <summary>
    /// Description of this version
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool DescriptionSpecified
    {
        // Reading Description creates an empty ResourceElement on first use, so even asking
        // whether to serialize it allocates and attaches one.
        get
        {
            return Description.RequiresSerialization;
        }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Description of this version
    /// </summary>
    [NotNull]
    [XmlElement("Description")]
    public ResourceElement Description
    {
        get
        {
            // The lazily created default passes null as the last argument, whereas the setter
            // passes the element name, so a first read is reported differently from an explicit
            // assignment.
            if (description == null)
            {
                ReplaceResourceElement(ref description, new ResourceElement(),
                    Description_PropertyChanged, DESCRIPTION_ELEMENT_NAME, null);
            }
            return description;
        }
        set
        {
            // Description_PropertyChanged is handed over with the new element, so edits made
            // inside the description later surface as a Description change on this node.
            ReplaceResourceElement(ref description, value, Description_PropertyChanged,
                DESCRIPTION_ELEMENT_NAME, DESCRIPTION_ELEMENT_NAME);
        }
    }

    #region CommonClasses\Classes

    /// <summary>
    /// Common Classes
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool CommonClassesSpecified
    {
        // XmlSerializer consults this flag to decide whether to write the CommonClasses array, so
        // an empty collection is left out of the XML. The other collection flags below follow the
        // same rule, and their setters ignore what the serializer assigns.
        get { return CommonClasses.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Common Classes
    /// </summary>
    [NotNull]
    [XmlArray("CommonClasses")]
    public ObservableCollection<CommonClassNode> CommonClasses
    {
        get { return commonClasses; }
        [DelegationMethod]
        set
        {
            // The lambda drops the collection's sender and forwards only the arguments, so
            // CommonClassesCollectionChanged reports this node as sender; every other collection
            // setter follows the same pattern.
            ReplaceCollection(ref commonClasses, value,
                (sender, args) => OnCommonClassesCollectionChanged(args),
                COMMON_CLASSES_ELEMENT_NAME);
        }
    }

    #endregion

    #region Common Tables

    /// <summary>
    /// Common Tables
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool CommonTablesSpecified
    {
        get { return CommonTables.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Common Tables.
    /// </summary>
    [NotNull]
    [XmlArray("CommonTables")]
    public ObservableCollection<CommonTableNode> CommonTables
    {
        get { return commonTables; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref commonTables, value,
                (sender, args) => OnCommonTablesCollectionChanged(args), COMMON_TABLES_ELEMENT_NAME);
        }
    }

    #endregion

    #region Topics\Tasks

    /// <summary>
    /// Workflow topics, a.k.a. tasks
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool TopicsSpecified
    {
        get { return Topics.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Workflow Structure.
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<TopicNode> Topics
    {
        get { return topics; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref topics, value,
                (sender, args) => OnTopicsCollectionChanged(args), "Topics");
        }
    }

    #endregion

    #region DomainTables

    /// <summary>
    /// Domain Tables.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool DomainTablesSpecified
    {
        get { return DomainTables.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Domain Tables.
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<DomainTableNode> DomainTables
    {
        get { return domainTables; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref domainTables, value,
                (sender, args) => OnDomainTablesCollectionChanged(args), "DomainTables");
        }
    }

    #endregion


    #region Tables

    /// <summary>
    /// Tables.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool TablesSpecified
    {
        get { return Tables.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Tables.
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<TableNode> Tables
    {
        get { return tables; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref tables, value,
                (sender, args) => OnTablesCollectionChanged(args), "Tables");
        }
    }

    #endregion

    #region Utility Models

    /// <summary>
    /// Utility Models.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool UtilityModelsSpecified
    {
        get { return UtilityModels.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Utility Models.
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<UtilityModelNode> UtilityModels
    {
        get { return utilityModels; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref utilityModels, value,
                (sender, args) => OnUtilityModelsCollectionChanged(args), "UtilityModels");
        }
    }

    #endregion

    #region Topologies


    /// <summary>
    /// Topologies
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool TopologiesSpecified
    {
        get { return Topologies.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Topologies
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<TopologyNode> Topologies
    {
        get { return topologies; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref topologies, value,
                (sender, args) => OnTopologiesCollectionChanged(args), "Topologies");
        }
    }

    #endregion

    #region Intersections

    /// <summary>
    /// Intersections
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool IntersectionsSpecified
    {
        get { return Intersections.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Intersections
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<IntersectionNode> Intersections
    {
        get { return intersections; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref intersections, value,
                (sender, args) => OnIntersectionsCollectionChanged(args), "Intersections");
        }
    }

    #endregion

    #region Sequences

    /// <summary>
    /// Sequences
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool SequencesSpecified
    {
        get { return Sequences.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Sequences
    /// </summary>
    [NotNull]
    [XmlArray]
    public ObservableCollection<SequenceNode> Sequences
    {
        get { return sequences; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref sequences, value,
                (sender, args) => OnSequencesCollectionChanged(args), "Sequences");
        }
    }

    #endregion

    #region Linear Reference Systems

    /// <summary>
    /// Linear Reference Systems
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool LinearReferenceSystemsSpecified
    {
        get { return LinearReferenceSystems.Count > 0; }
        set
        {
        } //Nothing to do
    }

    /// <summary>
    /// Linear Reference Systems
    /// </summary>
    [NotNull]
    [XmlArray("LinearReferenceSystems")]
    public ObservableCollection<LinearReferenceSystemNode> LinearReferenceSystems
    {
        get { return linearReferenceSystems; }
        [DelegationMethod]
        set
        {
            ReplaceCollection(ref linearReferenceSystems, value,
                (sender, args) => OnLinearReferenceSystemCollectionChanged(args),
                LINEAR_REFERENCING_SYSTEM_ELEMENT_NAME);
        }
    }

    #endregion

    #endregion

    #region Public Methods

    /// <summary>
    /// Version nodes cannot delete themselves; removal has to go through whatever owns the graph.
    /// </summary>
    public override bool Delete()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Any node that is not an UpdateVersionNode, null included, sorts as -1, meaning this version
    /// always orders before it.
    /// </summary>
    public override int CompareTo(StructureNode other)
    {
        return other is UpdateVersionNode version ? CompareTo(version) : -1;
    }

    /// <summary>
    /// Derived from Version alone, matching CompareTo, so two nodes with equal versions hash alike;
    /// changing Version afterwards changes the hash as well.
    /// </summary>
    public override int GetHashCode()
    {
        return Version.GetHashCode();
    }

    /// <summary>
    /// Equal means same version number only; the child collections and the description are not
    /// compared, and a null argument yields false because CompareTo returns -1.
    /// </summary>
    public bool Equals([CanBeNull] UpdateVersionNode other)
    {
        return CompareTo(other) == 0;
    }

    /// <summary>
    /// A null argument returns -1; otherwise the result is the versions' own comparison, so nodes
    /// sort by version number.
    /// </summary>
    public int CompareTo([CanBeNull] UpdateVersionNode other)
    {
        if (other == null)
        {
            return -1;
        }
        return Version.CompareTo(other.Version);
    }

    #endregion


    /// <summary>
    /// Checks for subscribers before invoking, because raising an event that has none would throw
    /// NullReferenceException.
    /// </summary>
    private void OnCommonClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (CommonClassesCollectionChanged != null)
        {
            CommonClassesCollectionChanged(this, e);
        }
    }

    private void OnCommonTablesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (CommonTablesCollectionChanged != null)
        {
            CommonTablesCollectionChanged(this, e);
        }
    }

    private void OnTopicsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (TopicsCollectionChanged != null)
        {
            TopicsCollectionChanged(this, e);
        }
    }

    private void OnDomainTablesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (DomainTablesCollectionChanged != null)
        {
            DomainTablesCollectionChanged(this, e);
        }
    }

    private void OnTablesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (TablesCollectionChanged != null)
        {
            TablesCollectionChanged(this, e);
        }
    }

    private void OnUtilityModelsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (UtilityModelsCollectionChanged != null)
        {
            UtilityModelsCollectionChanged(this, e);
        }
    }

    private void OnTopologiesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (TopologiesCollectionChanged != null)
        {
            TopologiesCollectionChanged(this, e);
        }
    }

    /// <summary>
    /// Notifies listeners of a change in the Intersections collection.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    private void OnIntersectionsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (IntersectionsCollectionChanged != null)
        {
            IntersectionsCollectionChanged(this, e);
        }
    }

    private void OnSequencesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (SequencesCollectionChanged != null)
        {
            SequencesCollectionChanged(this, e);
        }
    }

    private void OnLinearReferenceSystemCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
        if (LinearReferenceSystemCollectionChanged != null)
        {
            LinearReferenceSystemCollectionChanged(this, e);
        }
    }

    /// <summary>
    /// Whatever property changed inside the description, this node reports a single change named
    /// Description.
    /// </summary>
    private void Description_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
        OnPropertyChanged(DESCRIPTION_ELEMENT_NAME);
    }

    /// <summary>
    /// The version and description are captured before the base merge, so the recorded pair keeps
    /// the values this node had going in, even if the merge replaces them. A failed merge returns
    /// false and leaves MergedVersions untouched; each successful merge appends one pair.
    /// </summary>
    public override bool MergeWith(StructureNode other)
    {
        //Save the version and description to add to the merged versions info.
        var ver = Version;
        var descr = Description;
        if (!base.MergeWith(other))
        {
            return false;
        }

        // The pair holds the description object itself, so later edits to that ResourceElement are
        // visible in the history.
        MergedVersions.Add(new KeyValuePair<Version, ResourceElement>(ver, descr));

        return true;
    }

    /// <summary>
    /// Dispatches to the typed overload for the first matching node type, so order matters only if
    /// one of these types derives from another. An unrecognised type gives false, unlike
    /// DeleteChild, which throws.
    /// </summary>
    public bool Contains([NotNull] IWithParent item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        if (item is CommonClassNode node1)
        {
            return Contains(node1);
        }
        if (item is CommonTableNode node2)
        {
            return Contains(node2);
        }
        if (item is TopicNode node3)
        {
            return Contains(node3);
        }
        if (item is DomainTableNode node4)
        {
            return Contains(node4);
        }
        if (item is UtilityModelNode node5)
        {
            return Contains(node5);
        }
        if (item is TopologyNode node6)
        {
            return Contains(node6);
        }
        if (item is IntersectionNode node7)
        {
            return Contains(node7);
        }
        if (item is TableNode node8)
        {
            return Contains(node8);
        }
        if (item is SequenceNode node9)
        {
            return Contains(node9);
        }
        // The last type is tested inline; any other item falls through to false instead of an
        // exception.
        return item is LinearReferenceSystemNode node10 && Contains(node10);
    }

    /// <summary>
    /// Uses IsAssignableFrom, so a type deriving from one of the node types maps to that type's
    /// collection, with earlier checks winning. A type matching none of them, typeof(string) for
    /// example, gets a new empty IWithParent array, so callers can enumerate the result without a
    /// null check.
    /// </summary>
    [NotNull]
    public ICollection GetCollectionFromType([NotNull] Type itemType)
    {
        if (itemType == null)
        {
            throw new ArgumentNullException(nameof(itemType));
        }
        if (typeof(CommonClassNode).IsAssignableFrom(itemType))
        {
            return CommonClasses;
        }
        if (typeof(CommonTableNode).IsAssignableFrom(itemType))
        {
            return CommonTables;
        }
        if (typeof(TopicNode).IsAssignableFrom(itemType))
        {
            return Topics;
        }
        if (typeof(DomainTableNode).IsAssignableFrom(itemType))
        {
            return DomainTables;
        }
        if (typeof(UtilityModelNode).IsAssignableFrom(itemType))
        {
            return UtilityModels;
        }
        if (typeof(TopologyNode).IsAssignableFrom(itemType))
        {
            return Topologies;
        }
        if (typeof(IntersectionNode).IsAssignableFrom(itemType))
        {
            return Intersections;
        }
        if (typeof(TableNode).IsAssignableFrom(itemType))
        {
            return Tables;
        }
        if (typeof(SequenceNode).IsAssignableFrom(itemType))
        {
            return Sequences;
        }
        if (typeof(LinearReferenceSystemNode).IsAssignableFrom(itemType))
        {
            return LinearReferenceSystems;
        }
        // The empty array is a fresh object on each call, so any collection changes a caller
        // attempts on it never reach this node.
        return new IWithParent[0];
    }

    #region Delete/Contains by collection

    /// <summary>
    /// Same type order as Contains, but an unrecognised item throws NotSupportedException instead
    /// of returning false.
    /// </summary>
    [DelegationMethod]
    public bool DeleteChild([NotNull] IWithParent item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        if (item is CommonClassNode node1)
        {
            return DeleteChild(node1);
        }
        if (item is CommonTableNode node2)
        {
            return DeleteChild(node2);
        }
        if (item is TopicNode node3)
        {
            return DeleteChild(node3);
        }
        if (item is DomainTableNode node4)
        {
            return DeleteChild(node4);
        }
        if (item is UtilityModelNode node5)
        {
            return DeleteChild(node5);
        }
        if (item is TopologyNode node6)
        {
            return DeleteChild(node6);
        }
        if (item is IntersectionNode node7)
        {
            return DeleteChild(node7);
        }
        if (item is TableNode node8)
        {
            return DeleteChild(node8);
        }
        if (item is SequenceNode node9)
        {
            return DeleteChild(node9);
        }
        if (item is LinearReferenceSystemNode node10)
        {
            return DeleteChild(node10);
        }
        throw new NotSupportedException();
    }


    /// <summary>
    /// Each typed Contains rejects null and then defers to the collection's own Contains, so the
    /// result depends on how that node type defines equality.
    /// </summary>
    public bool Contains([NotNull] CommonClassNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return CommonClasses.Contains(item);
    }

    public bool Contains([NotNull] CommonTableNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return CommonTables.Contains(item);
    }

    public bool Contains([NotNull] TopicNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Topics.Contains(item);
    }

    public bool Contains([NotNull] DomainTableNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return DomainTables.Contains(item);
    }

    public bool Contains([NotNull] UtilityModelNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return UtilityModels.Contains(item);
    }

    public bool Contains([NotNull] TopologyNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Topologies.Contains(item);
    }

    public bool Contains([NotNull] TableNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Tables.Contains(item);
    }

    public bool Contains([NotNull] IntersectionNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Intersections.Contains(item);
    }

    public bool Contains([NotNull] SequenceNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Sequences.Contains(item);
    }

    public bool Contains([NotNull] LinearReferenceSystemNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return LinearReferenceSystems.Contains(item);
    }

    /// <summary>
    /// Each typed DeleteChild rejects null and returns the collection's Remove result, which is
    /// false when the item is not present; nothing is removed from the other collections.
    /// </summary>
    [DelegationMethod]
    public bool DeleteChild([NotNull] CommonClassNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return CommonClasses.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] CommonTableNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return CommonTables.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] TopicNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Topics.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] DomainTableNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return DomainTables.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] UtilityModelNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return UtilityModels.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] TopologyNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Topologies.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] IntersectionNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Intersections.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] TableNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Tables.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] SequenceNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return Sequences.Remove(item);
    }

    [DelegationMethod]
    public bool DeleteChild([NotNull] LinearReferenceSystemNode item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }
        return LinearReferenceSystems.Remove(item);
    }

    #endregion

    #region IWithParent Members

    /// <summary>
    /// The explicit interface setter casts to VersionGraph, so assigning any other IWithChildren
    /// throws InvalidCastException, while null passes through and detaches the node.
    /// </summary>
    IWithChildren IWithParent.Parent { get => Parent; set => Parent = (VersionGraph)value; }

    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public VersionGraph Parent
    {
        get { return parent; }
        // Goes through ReplaceParent with the property name, so parent changes are reported under
        // Parent.
        set { ReplaceParent(ref parent, value, nameof(Parent)); }
    }

    #endregion

    #region Recursive help methods

    /// <summary>
    /// Builds a new list on each call from every FeatureClassNode that
    /// RecursiveHelper.EnumerateOverItem reports under this node, in the order the helper visits
    /// them; GetAllTopicNodes works the same way for topics.
    /// </summary>
    [NotNull]
    public List<FeatureClassNode> GetAllFeatureClassNodes()
    {
        var allFoundNodes = new List<FeatureClassNode>();
        RecursiveHelper.EnumerateOverItem(this,
            delegate(FeatureClassNode node, object[] parameters) { allFoundNodes.Add(node); });
        return allFoundNodes;
    }

    [NotNull]
    public List<TopicNode> GetAllTopicNodes()
    {
        var allFoundNodes = new List<TopicNode>();
        RecursiveHelper.EnumerateOverItem(this,
            delegate(TopicNode node, object[] parameters) { allFoundNodes.Add(node); });
        return allFoundNodes;
    }

    /// <summary>
    /// Gets or sets whether <see cref="GetAllRelationNodes"/> keeps the list it built for later calls.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public bool TemporaryCacheRelations { get; set; }

    /// <summary>
    /// Excluded from binary serialization, so a deserialized node always starts with no relation
    /// cache and rebuilds on first use.
    /// </summary>
    [NonSerialized]
    private List<RelationNode> cachedRelations;

    /// <summary>
    /// With TemporaryCacheRelations off, each call walks the structure and returns a new list. With
    /// it on, the first call builds and stores the list, and later calls return that same instance,
    /// which does not reflect structure changes made after it was built.
    /// </summary>
    [NotNull]
    public List<RelationNode> GetAllRelationNodes()
    {
        // Used for performance and memory optimizations.
        if (TemporaryCacheRelations && cachedRelations != null)
        {
            // Callers receive the cached list itself, so adding to or removing from it changes
            // what every later caller gets.
            return cachedRelations;
        }
        var allFoundNodes = new List<RelationNode>();
        RecursiveHelper.EnumerateOverItem(this,
            delegate(RelationNode node, object[] parameters) { allFoundNodes.Add(node); });
        // Turning the flag off drops the cache on the next call, and turning it back on makes the
        // following call rebuild, so switching it off and on again refreshes the cached relations.
        cachedRelations = TemporaryCacheRelations ? allFoundNodes : null;
        return allFoundNodes;
    }

    #endregion
}
