using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Node of a versions graph, containing updates.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("UpdateVersion = {Version.ToString(),nq}; Description = {Description.Text}; Op={Operation,nq}")]
    public partial class UpdateVersionNode : StructureNode, IWithParent, IWithChildren
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateVersionNode" /> class.
        /// </summary>
        public UpdateVersionNode()
        {
            version = new Version();
            mergedVersions = new List<KeyValuePair<Version, ResourceElement>>();
            // Each collection is created with this node as its owner, which ties the child nodes
            // to this version node.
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
        /// Used to deserialize the item.
        /// Required for GetObjectData.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streamimg context.</param>
        protected UpdateVersionNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The deserialization constructor sets only mergedVersions; the base constructor has
            // restored the stored version. The child collections are not created here, so they
            // stay null until the serialization data or a setter assigns them.
            mergedVersions = new List<KeyValuePair<Version, ResourceElement>>();
        }

        /// <summary>
        /// Occurs when [common classes collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CommonClassesCollectionChanged;
        /// <summary>
        /// Occurs when [common tables collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CommonTablesCollectionChanged;

        /// <summary>
        /// Occurs when [topics collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler TopicsCollectionChanged;

        /// <summary>
        /// Occurs when [domain tables collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler DomainTablesCollectionChanged;

        /// <summary>
        /// Occurs when [tables collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler TablesCollectionChanged;

        /// <summary>
        /// Occurs when [utility models collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler UtilityModelsCollectionChanged;

        /// <summary>
        /// Occurs when [topologies collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler TopologiesCollectionChanged;

        /// <summary>
        /// Occurs when [intersections collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler IntersectionsCollectionChanged;

        /// <summary>
        /// Occurs when [sequences collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler SequencesCollectionChanged;

        /// <summary>
        /// Occurs when [linear reference system collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler LinearReferenceSystemCollectionChanged;

        /// <summary>
        /// This node cannot be external.
        /// This node always belongs to internal data model.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool BelongsToExternalDataModel
        {
            // The setter ignores the value, so this node reports as internal whatever the XML or a
            // caller assigns.
            get { return false; }
            set { }
        }

        /// <summary>
        /// <see cref="Operation"/> is never serialized.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [Browsable(false)]
        [XmlIgnore]
        public override bool OperationSpecified
        {
            // This always returns false, so the XML serializer never writes the Operation
            // attribute even though Operation is marked as an XmlAttribute.
            get { return false; }
            set { }
        }

        /// <summary>
        /// This node has no operation. DON'T USE THIS PROPERTY.
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        public override StructureOperation Operation
        {
            // This always returns None, and a value read from XML is discarded.
            get { return StructureOperation.None; }
            set { }
        }

        /// <summary>
        /// Gets or sets the version. Only Major and Minor parts are supported.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [ReadOnly(true)]
        [NotNull]
        [XmlIgnore]
        public Version Version
        {
            get { return version; }
            set
            {
                // A null version is rejected because GetHashCode, CompareTo and VersionElement all
                // call members on it.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                ReplaceValue(ref version, value, VERSION_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the version as a string. Format "xx.yy...".
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [Browsable( false )]
        [XmlAttribute("Version")]
        [NotNull]
        public string VersionElement
        {
            get { return version.ToString(); }
            set
            {
                // Version's string constructor throws on null, empty or badly formed text. For
                // example "2.1" gives Major 2 and Minor 1.
                Version newVersion = new Version( value );
                // When the value is equal to the current version, nothing is assigned and no
                // change notification is raised, so setting the same text twice stays silent.
                if (newVersion.Equals(version))
                {
                    return;
                }

                // This goes through the Version setter, so the change is reported under the
                // version attribute name and then again as VersionElement, both from a single
                // assignment.
                Version = newVersion;
                OnPropertyChanged( "VersionElement" );
            }
        }

        /// <summary>
        /// Gets the list of merged versions, in case it is a required merge.
        /// </summary>
        /// <value>
        /// The merged versions.
        /// </value>
        [Browsable(false)]
        [NotNull]
        [XmlIgnore]
        public List<KeyValuePair<Version, ResourceElement>> MergedVersions
        {
            get { return mergedVersions; }
        }

        /// <summary>
        /// <see cref="Description"/> is serialized only if it requires serialization.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool DescriptionSpecified
        {
            // Reading this property can create an empty Description through the lazy getter.
            get { return Description.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [NotNull]
        [XmlElement("Description")]
        public ResourceElement Description
        {
            get
            {
                // The description is created lazily on first read, so the getter never returns
                // null. It is registered with no element name, unlike the setter, which passes
                // DESCRIPTION_ELEMENT_NAME for both names.
                if (description == null)
                {
                    ReplaceResourceElement(ref description, new ResourceElement(), Description_PropertyChanged, DESCRIPTION_ELEMENT_NAME, null);
                }

                return description;
            }
            set
            {
                ReplaceResourceElement(ref description, value, Description_PropertyChanged, DESCRIPTION_ELEMENT_NAME, DESCRIPTION_ELEMENT_NAME);
            }
        }
        
        /// <summary>
        ///   Serialization should be done only if there are at least 1 common admin entity definitions or updates.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool CommonClassesSpecified
        {
            // An empty collection is left out of the XML, so after a save and load, empty and
            // absent collections cannot be told apart.
            get { return CommonClasses.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the common classes.
        /// </summary>
        /// <value>
        /// The common classes.
        /// </value>
        [XmlArray("CommonClasses")]
        [NotNull]
        public ObservableCollection<CommonClassNode> CommonClasses
        {
            get { return commonClasses; }
            [DelegationMethod]
            set
            {
                // Replacing a collection rewires change notifications to the new instance. This
                // raiser fires only for changes made to the collection currently assigned.
                ReplaceCollection(ref commonClasses, value, (sender, args) => OnCommonClassesCollectionChanged(args), COMMON_CLASSES_ELEMENT_NAME );
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 common admin entity definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool CommonTablesSpecified
        {
            get { return CommonTables.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the common tables.
        /// </summary>
        /// <value>
        /// The common tables.
        /// </value>
        [NotNull]
        [XmlArray("CommonTables")]
        public ObservableCollection<CommonTableNode> CommonTables
        {
            get { return commonTables; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref commonTables, value, (sender, args) => OnCommonTablesCollectionChanged(args), COMMON_TABLES_ELEMENT_NAME);
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 feature topic definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool TopicsSpecified
        {
            get { return Topics.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the topics.
        /// </summary>
        /// <value>
        /// The topics.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<TopicNode> Topics
        {
            get { return topics; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref topics, value, (sender, args) => OnTopicsCollectionChanged(args), "Topics");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 domain table definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool DomainTablesSpecified
        {
            get { return DomainTables.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the domain tables.
        /// </summary>
        /// <value>
        /// The domain tables.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<DomainTableNode> DomainTables
        {
            get { return domainTables; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref domainTables, value, (sender, args) => OnDomainTablesCollectionChanged(args), "DomainTables");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 table definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool TablesSpecified
        {
            get { return Tables.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the tables.
        /// </summary>
        /// <value>
        /// The tables.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<TableNode> Tables
        {
            get { return tables; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref tables, value, (sender, args) => OnTablesCollectionChanged(args), "Tables");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 utility model definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool UtilityModelsSpecified
        {
            get { return UtilityModels.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the utility model.
        /// </summary>
        /// <value>
        /// The utility model.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<UtilityModelNode> UtilityModels
        {
            get { return utilityModels; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref utilityModels, value, (sender, args) => OnUtilityModelsCollectionChanged(args), "UtilityModels");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 topology definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool TopologiesSpecified
        {
            get { return Topologies.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the topology.
        /// </summary>
        /// <value>
        /// The topology.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<TopologyNode> Topologies
        {
            get { return topologies; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref topologies, value, (sender, args) => OnTopologiesCollectionChanged(args), "Topologies");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 intersection definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool IntersectionsSpecified
        {
            get { return Intersections.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the intersections.
        /// </summary>
        /// <value>
        /// The intersections.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<IntersectionNode> Intersections
        {
            get { return intersections; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref intersections, value, (sender, args) => OnIntersectionsCollectionChanged(args), "Intersections");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 sequence definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool SequencesSpecified
        {
            get { return Sequences.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the sequences.
        /// </summary>
        /// <value>
        /// The sequences.
        /// </value>
        [NotNull]
        [XmlArray]
        public ObservableCollection<SequenceNode> Sequences
        {
            get { return sequences; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref sequences, value, (sender, args) => OnSequencesCollectionChanged(args), "Sequences");
            }
        }

        /// <summary>
        ///   Serialization should be done only if there are at least 1 linear reference system definitions or updates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool LinearReferenceSystemsSpecified
        {
            get { return LinearReferenceSystems.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the Linear Referencing System information.
        /// </summary>
        /// <value>
        /// Linear Referencing System information.
        /// </value>
        [NotNull]
        [XmlArray( "LinearReferenceSystems" )]
        public ObservableCollection<LinearReferenceSystemNode> LinearReferenceSystems
        {
            get { return linearReferenceSystems; }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref linearReferenceSystems, value, (sender, args) => OnLinearReferenceSystemCollectionChanged(args), LINEAR_REFERENCING_SYSTEM_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        /// <returns>
        /// <c>true</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        public override bool Delete()
        {
            // Version nodes cannot delete themselves. Removing one has to go through its parent
            // graph.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Compares this object with specified one.
        /// </summary>
        /// <param name="other">Object to be compared with.</param>
        /// <returns>
        /// 1 if this instance follows other; 0 if they are equal, <c>-1</c> otherwise. -1 also if it cannot compare them.
        /// </returns>
        public override int CompareTo(StructureNode other)
        {
            // A node of another StructureNode type sorts before this one, and so does a null node.
            UpdateVersionNode otherUpdVersion = other as UpdateVersionNode;
            if (otherUpdVersion == null)
            {
                return -1;
            }

            return CompareTo(otherUpdVersion);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="object" />.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash depends only on Version, so changing the version of a node that is inside a
            // hash set or used as a dictionary key leaves it in the wrong bucket.
            return Version.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public bool Equals([CanBeNull] UpdateVersionNode other)
        {
            // Two nodes are equal exactly when their versions are equal, whatever their children
            // hold. A null node is never equal.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is follows this instance.
        /// </summary>
        /// <param name="other">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        /// Relative order of this instance and the other: <c>1</c> is this instance goes after the specified object, <c>0</c> if they are equal, otherwise <c>-1</c>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public int CompareTo([CanBeNull] UpdateVersionNode other)
        {
            // Null is ordered before this node. It is not treated as an error.
            if (other == null)
            {
                return -1;
            }

            // System.Version ranks a missing part below zero, so 2.1 orders before 2.1.0.
            return Version.CompareTo(other.Version);
        }

        /// <summary>
        /// Raises the <see cref="E:CommonClassesCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnCommonClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave a null delegate to invoke.
            var handler = CommonClassesCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:CommonTablesCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnCommonTablesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = CommonTablesCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:TopicsCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnTopicsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = TopicsCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:DomainTablesCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnDomainTablesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = DomainTablesCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:TablesCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnTablesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = TablesCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:UtilityModelsCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnUtilityModelsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = UtilityModelsCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:TopologiesCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnTopologiesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = TopologiesCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:IntersectionsCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnIntersectionsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = IntersectionsCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:SequencesCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnSequencesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = SequencesCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:LinearReferenceSystemCollectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnLinearReferenceSystemCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = LinearReferenceSystemCollectionChanged;
            // This has the same effect as the null checks in the other raisers. Copying the
            // handler first keeps a handler that unsubscribes in the meantime from causing a null
            // call.
            if (!ReferenceEquals(null, handler))
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Descriptions the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Description_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Any property change inside the description is reported as a change of the
            // Description element of this node.
            OnPropertyChanged(DESCRIPTION_ELEMENT_NAME);

        }

        /// <summary>
        /// Merges this node with the specified one. Updates only the current view,
        /// parameter content is not modified.
        /// Generic nodes, where no merging is needed, just remain untouched.
        /// </summary>
        /// <param name="other">The node to be merged with.</param>
        /// <returns>
        /// <c>True</c> if something has been merged; <c>False</c> otherwise.
        /// </returns>
        public override bool MergeWith(StructureNode other)
        {
           // Description and Version are read before the base merge because the merge may replace
           // them. Reading them afterwards would record the merged values instead of the ones this
           // node had.
           ResourceElement oldDescription = Description;
           Version oldVersion = Version;
           // When the base merge reports nothing merged, MergedVersions is left unchanged, so it
           // only lists versions that were really absorbed into this node.
           if (!base.MergeWith(other))
                return false;
            // Each successful merge appends one entry, so after merging three other nodes into
            // this one the list holds three pairs, oldest first.
            MergedVersions.Add(new KeyValuePair<Version, ResourceElement>(oldVersion, oldDescription));
            return true;
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Each type is tested in turn and the first match decides which collection is
            // searched. A type that matches none of these gives false rather than throwing.
            if ( item is CommonClassNode )
                return Contains( (CommonClassNode)item );

            if (item is CommonTableNode)
                return Contains((CommonTableNode)item);

            if ( item is TopicNode )
                return Contains( (TopicNode)item );

            if (item is DomainTableNode)
                return Contains((DomainTableNode)item);

            if (item is UtilityModelNode)
                return Contains((UtilityModelNode)item);

            if (item is TopologyNode)
                return Contains((TopologyNode)item);

            if (item is IntersectionNode)
                return Contains((IntersectionNode)item);

            if ( item is TableNode )
                return Contains( (TableNode)item );

            if ( item is SequenceNode )
                return Contains( (SequenceNode)item );

            if (item is LinearReferenceSystemNode)
                return Contains((LinearReferenceSystemNode)item);

            return false;
        }

        /// <summary>
        /// Gets the collection of specified items.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>
        /// Collection containing items of specified type.
        /// </returns>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            // Types are matched with IsAssignableFrom, so a derived node type resolves to the
            // first base type listed here. The order of these checks matters if any of these types
            // derive from one another.
            if ( typeof( CommonClassNode ).IsAssignableFrom( itemType ) )
                return CommonClasses;

            if (typeof(CommonTableNode).IsAssignableFrom(itemType))
                return CommonTables;

            if ( typeof( TopicNode ).IsAssignableFrom( itemType ) )
                return Topics;

            if (typeof(DomainTableNode).IsAssignableFrom(itemType))
                return DomainTables;

            if (typeof(UtilityModelNode).IsAssignableFrom(itemType))
                return UtilityModels;

            if (typeof(TopologyNode).IsAssignableFrom(itemType))
                return Topologies;

            if (typeof(IntersectionNode).IsAssignableFrom(itemType))
                return Intersections;

            if ( typeof( TableNode ).IsAssignableFrom( itemType ) )
                return Tables;

            if ( typeof( SequenceNode ).IsAssignableFrom( itemType ) )
                return Sequences;

            if (typeof(LinearReferenceSystemNode).IsAssignableFrom(itemType))
                return LinearReferenceSystems;

            // An unknown type gets a new empty array instead of null. Adding to it has no effect
            // on this node.
            return new IWithParent[0];
        }

         /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The children.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // An unknown child type throws NotSupportedException here, while Contains returns
            // false for the same input.
            if (item is CommonClassNode)
                return DeleteChild((CommonClassNode)item);

            if (item is CommonTableNode)
                return DeleteChild((CommonTableNode)item);

            if ( item is TopicNode )
                return DeleteChild( (TopicNode)item );

            if (item is DomainTableNode)
                return DeleteChild((DomainTableNode)item);

            if (item is UtilityModelNode)
                return DeleteChild((UtilityModelNode)item);

            if (item is TopologyNode)
                return DeleteChild((TopologyNode)item);

            if (item is IntersectionNode)
                return DeleteChild((IntersectionNode)item);

            if ( item is TableNode )
                return DeleteChild( (TableNode)item );

            if ( item is SequenceNode )
                return DeleteChild( (SequenceNode)item );

            if (item is LinearReferenceSystemNode)
                return DeleteChild((LinearReferenceSystemNode)item);

            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] CommonClassNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return CommonClasses.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] CommonTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return CommonTables.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains( [NotNull] TopicNode item )
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topics.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] DomainTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return DomainTables.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] UtilityModelNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return UtilityModels.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] TopologyNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topologies.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] TableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Tables.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] IntersectionNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Intersections.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] SequenceNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Sequences.Contains(item);
        }

        /// <summary>
        /// Determines whether this container contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if this instance contains the specified item; <c>false</c> otherwise.
        /// </returns>
        public bool Contains([NotNull] LinearReferenceSystemNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return LinearReferenceSystems.Contains(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] CommonClassNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Remove deletes only the first matching entry and returns false when the item is not
            // present.
            return CommonClasses.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] CommonTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return CommonTables.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] TopicNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topics.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] DomainTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return DomainTables.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] UtilityModelNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return UtilityModels.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] TopologyNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topologies.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] IntersectionNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Intersections.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild( [NotNull] TableNode item )
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Tables.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild( [NotNull] SequenceNode item )
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Sequences.Remove(item);
        }

        /// <summary>
        /// Deletes the specified child.
        /// </summary>
        /// <param name="item">The child to be deleted.</param>
        /// <returns>
        /// <c>True</c> if delete was successful; <c>false</c> otherwise.
        /// </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] LinearReferenceSystemNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return LinearReferenceSystems.Remove(item);
        }

        #region IWithParent Members

        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                // The cast throws InvalidCastException when the parent is any IWithChildren other
                // than a VersionGraph. A null value passes through as null.
                Parent = (VersionGraph)value;
            }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [Browsable(false)]
        [XmlIgnore]
        public VersionGraph Parent
        {
            get { return parent; }
            set
            {
                // The parent is set through ReplaceParent with the name "Parent", so the change is
                // reported under that name.
                ReplaceParent(ref parent, value, "Parent");
            }
        }

        /// <summary>
        /// Gets all feature class nodes.
        /// </summary>
        /// <returns>All feature class nodes.</returns>
        [NotNull]
        public List<FeatureClassNode> GetAllFeatureClassNodes()
        {
            List<FeatureClassNode> allFoundNodes = new List<FeatureClassNode>();

            // The whole subtree of this node is walked, not only the top-level collections, so
            // nested feature class nodes are included as well.
            RecursiveHelper.EnumerateOverItem( this,
                                       ( FeatureClassNode node, object[] parameters ) =>
                                       allFoundNodes.Add( node ) );

            return allFoundNodes;
        }

        /// <summary>
        /// Gets all feature topic nodes.
        /// </summary>
        /// <returns>All feature topic nodes.</returns>
        [NotNull]
        public List<TopicNode> GetAllTopicNodes()
        {
            List<TopicNode> allFoundNodes = new List<TopicNode>();

            // Topics nested anywhere below this node are returned, not just the items in the
            // Topics collection.
            RecursiveHelper.EnumerateOverItem( this,
                                       ( TopicNode node, object[] parameters ) =>
                                       allFoundNodes.Add( node ) );

            return allFoundNodes;
        }

        #endregion

        #region IWithRelations Members

        /// <summary>
        /// Gets or sets a value indicating whether to cache relations until caching is enabled.
        /// </summary>
        /// <value><c>true</c> if to cache relations until caching is enabled, <c>false</c> otherwise.</value>
        [XmlIgnore]
        [Browsable(false)]
        public bool TemporaryCacheRelations
        {
            get; set;
        }

        /// <summary>
        /// Gets all relation nodes.
        /// </summary>
        /// <returns>All relation nodes.</returns>
        [NotNull]
        public List<RelationNode> GetAllRelationNodes()
        {
            // The cache is used only while TemporaryCacheRelations is set and a list has already
            // been built. Turning the flag off makes the next call walk the node tree again and
            // drop the cached list.
            if ( TemporaryCacheRelations && cachedRelations != null )
            {
                // The cached list itself is returned, not a copy, so a caller that changes it
                // changes what later calls see until the cache is dropped.
                return cachedRelations;
            }

            List<RelationNode> allFoundNodes = new List<RelationNode>();

            RecursiveHelper.EnumerateOverItem( this,
                                               ( RelationNode node, object[] parameters ) =>
                                               allFoundNodes.Add( node ) );

            // The list is kept only while caching is on. With caching off the field is cleared, so
            // a later switch back on cannot return a list built before children changed.
            cachedRelations = TemporaryCacheRelations ? allFoundNodes : null;

            return allFoundNodes;
        }

        #endregion
    }
}
