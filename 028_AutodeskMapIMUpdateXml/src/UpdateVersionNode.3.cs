using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.ExtensionMethods;
using Autodesk.Map.IM.ImageResources;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Xml.ExtensionMethods;
using XmlSerialization = System.Xml.Serialization;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary> Describes changes in the data model made by an update </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay(
        "UpdateVersion = {Version.ToString(),nq}; Description = {Description.Text}; Op={Operation,nq}")]
    public class UpdateVersionNode : StructureNode, IWithParent, IWithChildren
    {
        #region Constructors

        ///<summary>
        /// Initializes an empty instance of the <see cref="UpdateVersionNode"/> class.
        ///</summary>
        public UpdateVersionNode()
        {
            // A new Version() is 0.0, so a node that never gets a version attribute sorts before
            // any versioned node.
            version = new Version();
            // Filled only by MergeWith, one entry per successful merge; it is not serialized.
            mergedVersions = new List<KeyValuePair<Version, ResourceElement>>();

            // Each collection is created with this node as owner so that added children can be
            // linked back to it.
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
        ///  Instantiates an empty instance of the <see cref="UpdateVersionNode"/> class, used for deserialization
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected UpdateVersionNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored version, so it is not reset here.
            mergedVersions = new List<KeyValuePair<Version, ResourceElement>>();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when <see cref="CommonClasses"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler CommonClassesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="CommonTables"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler CommonTablesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="Topics"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler TopicsCollectionChanged;

        /// <summary>
        /// Raised when <see cref="DomainTables"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler DomainTablesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="Tables"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler TablesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="UtilityModels"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler UtilityModelsCollectionChanged;

        /// <summary>
        /// Raised when <see cref="Topologies"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler TopologiesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="Intersections"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler IntersectionsCollectionChanged;

        /// <summary>
        /// Raised when <see cref="Sequences"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler SequencesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="LinearReferenceSystems"/> has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler LinearReferenceSystemCollectionChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Not relevant for this type of node; always false.
        /// </summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        public override bool BelongsToExternalDataModel
        {
            // The setter ignores input, so a version node can never be marked as external.
            get { return false; }
            set { }
        }

        /// <summary>
        /// This member is used in the XML serialization scheme. 
        /// By returning false, it tells the serializer to omit the Operation attribute.
        /// (It would lead to XML schema conflict otherwise.)
        /// </summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public override bool OperationSpecified
        {
            // Returning false keeps the serializer from writing the Operation attribute even
            // though Operation is marked XmlAttribute.
            get { return false; }
            set { }
        }

        /// <summary> Gets or sets a value indicating the type of change </summary>
        [DiffIgnore]
        [Browsable(false)]
        [XmlSerialization.XmlAttribute]
        public override StructureOperation Operation
        {
            // Always None and the setter ignores input, so a read XML attribute can never change
            // the operation of a version node.
            get { return StructureOperation.None; }
            set { }
        }

        /// <summary>
        ///  Gets or sets the version of this node
        /// </summary>
        [XmlSerialization.XmlIgnore]
        [ReadOnly(true)]
        [NotNull]
        public Version Version
        {
            get { return version; }
            set
            {
                // A null version would break CompareTo, GetHashCode and VersionElement, which all
                // dereference it.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // ReplaceValue is given the XML attribute name, so change notification uses that
                // name rather than the property name.
                this.ReplaceValue(ref version, value, VERSION_ATTRIBUTE_NAME);
            }
        }

        #region XmlSerialiation

        /// <summary>
        /// Gets the Version element used for XmlSerialization
        /// </summary>
        [DiffIgnore]
        [Browsable(false)]
        [XmlSerialization.XmlAttribute("Version")]
        [NotNull]
        public string VersionElement
        {
            get { return version.ToString(); }
            set
            {
                // Throws on a null or malformed string (for example "1.a"); a value such as "2.1"
                // gives major 2, minor 1.
                var newVersion = new Version(value);
                // Setting the same version is ignored, so deserializing or re-assigning an equal
                // value raises no change notification.
                if (newVersion.Equals(version))
                    return;
                Version = newVersion;
                // Substring(4) strips the "set_" accessor prefix, so the notified name is
                // "VersionElement".
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name.Substring(4));               
            }
        }
        #endregion

        /// <summary>
        /// Gets the versions merged into this node, together with their descriptions.
        /// </summary>
        [NotNull]
        [Browsable(false)]
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        public List<KeyValuePair<Version, ResourceElement>> MergedVersions
        {
            get { return mergedVersions; }
        }

        #region XmlSerialization

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="Description" /> should be serialized
        ///</summary>
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool DescriptionSpecified
        {
            // Omits the Description element from the XML when the resource element has nothing to
            // write.
            get { return Description.RequiresSerialization; }
            set { }
        }

        /// <summary> Gets the description the changes made by this update </summary>
        [XmlSerialization.XmlElement("Description")]
        [NotNull]
        public ResourceElement Description
        {
            get
            {
                //IMPORTANT!!
                //When the Description is null, it is still supposed to be accessible (auto-created)...
                if (description == null)
                {
                    ReplaceResourceElement(
                        ref description,
                        new ResourceElement(),
                        Description_PropertyChanged,
                        DESCRIPTION_ELEMENT_NAME,
                        null);
                }

                return description;
            }
            set
            {
                // Substring(4) strips the "set_" prefix, giving "Description" as both the property
                // and element name.
                string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);

                ReplaceResourceElement(
                    ref description,
                    value,
                    Description_PropertyChanged,
                    propertyName,
                    propertyName);
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="CommonClasses" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool CommonClassesSpecified
        {
            // Empty collections are left out of the XML instead of being written as empty arrays;
            // the same rule holds for each Specified property below.
            get { return CommonClasses.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of CommonClasses
        /// </summary>
        [XmlSerialization.XmlArray("CommonClasses")]
        [NotNull]
        public ObservableCollection<CommonClassNode> CommonClasses
        {
            get { return commonClasses; }
            [DelegationMethod]
            set
            {
                // Replacing the collection rewires the change handler, so the event keeps
                // reporting changes of the new collection.
                this.ReplaceCollection(
                    ref commonClasses,
                    value,
                    (sender, args) => OnCommonClassesCollectionChanged(args),
                    COMMON_CLASSES_ELEMENT_NAME);
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="CommonTables" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool CommonTablesSpecified
        {
            get { return CommonTables.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of CommonTables
        /// </summary>
        [XmlSerialization.XmlArray("CommonTables")]
        [NotNull]
        public ObservableCollection<CommonTableNode> CommonTables
        {
            get { return commonTables; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref commonTables,
                    value,
                    (sender, args) => OnCommonTablesCollectionChanged(args),
                    COMMON_TABLES_ELEMENT_NAME);
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="Topics" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool TopicsSpecified
        {
            get { return Topics.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of Topics
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<TopicNode> Topics
        {
            get { return topics; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref topics,
                    value,
                    (sender, args) => OnTopicsCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="DomainTables" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool DomainTablesSpecified
        {
            get { return DomainTables.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of DomainTables
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<DomainTableNode> DomainTables
        {
            get { return domainTables; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref domainTables,
                    value,
                    (sender, args) => OnDomainTablesCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="Tables" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool TablesSpecified
        {
            get { return Tables.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of Tables
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<TableNode> Tables
        {
            get { return tables; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref tables,
                    value,
                    (sender, args) => OnTablesCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="UtilityModels" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool UtilityModelsSpecified
        {
            get { return UtilityModels.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of UtilityModels
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<UtilityModelNode> UtilityModels
        {
            get { return utilityModels; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref utilityModels,
                    value,
                    (sender, args) => OnUtilityModelsCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="Topologies" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool TopologiesSpecified
        {
            get { return Topologies.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of Topologies
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<TopologyNode> Topologies
        {
            get { return topologies; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref topologies,
                    value,
                    (sender, args) => OnTopologiesCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="Intersections" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool IntersectionsSpecified
        {
            get { return Intersections.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of Intersections
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<IntersectionNode> Intersections
        {
            get { return intersections; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref intersections,
                    value,
                    (sender, args) => OnIntersectionsCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="Sequences" /> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool SequencesSpecified
        {
            get { return Sequences.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of Sequences
        /// </summary>
        [XmlSerialization.XmlArray]
        [NotNull]
        public ObservableCollection<SequenceNode> Sequences
        {
            get { return sequences; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref sequences,
                    value,
                    (sender, args) => OnSequencesCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        ///<summary>
        /// Gets or sets a value indicating whether <see cref="LinearReferenceSystems"/> should be serialized
        ///</summary>
        [DiffIgnore]
        [XmlSerialization.XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool LinearReferenceSystemsSpecified
        {
            get { return LinearReferenceSystems.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets the list of <see cref="LinearReferenceSystems"/>
        /// </summary>
        [XmlSerialization.XmlArray("LinearReferenceSystems")]
        [NotNull]
        public ObservableCollection<LinearReferenceSystemNode> LinearReferenceSystems
        {
            get { return linearReferenceSystems; }
            [DelegationMethod]
            set
            {
                this.ReplaceCollection(
                    ref linearReferenceSystems,
                    value,
                    (sender, args) => OnLinearReferenceSystemCollectionChanged(args),
                    LINEAR_REFERENCING_SYSTEM_ELEMENT_NAME);
            }
        }

        #endregion
        #endregion

        #region Methods

        /// <summary> Not supported for this type of node. </summary>
        public override bool Delete()
        {
            // A version node cannot delete itself; it is removed through its parent instead.
            throw new NotSupportedException();
        }

        /// <summary>     Compares to.   </summary>
        /// <param name="other">    The other.   </param>
        /// <returns>   An int.   </returns>
        public override int CompareTo(StructureNode other)
        {
            UpdateVersionNode newOther = other as UpdateVersionNode;

            // Any node that is not an UpdateVersionNode, including null, sorts before this one.
            if (newOther == null)
            {
                //other is different type of object -> does not equal
                return -1;
            }

            return CompareTo(newOther);
        }

        /// <summary>     Gets the hash code.   </summary>
        /// <returns>   The hash code.   </returns>
        public override int GetHashCode()
        {
            // same hashcode for equal objects
            return Version.GetHashCode();
        }

        /// <summary>     Evaluates if two objects are equal...   </summary>
        /// <param name="other">    The other.   </param>
        /// <returns>   true if <paramref name="other"/> equals this instance; false otherwise.   </returns>
        public bool Equals([CanBeNull] UpdateVersionNode other)
        {
            // Null gives -1 from CompareTo, so Equals(null) is false.
            return CompareTo(other) == 0;
        }

        /// <summary>     Compare with the other object.   </summary>
        /// <param name="other">    The other object.   </param>
        /// <returns>
        ///     A 32-bit integer that indicates whether this instance precedes, follows, or appears in the same
        ///     position in the sort order as the <paramref name="other" /> parameter. Values less than zero indicate
        ///     that this instance precedes <paramref name="other" />. Zero indicates that this instance occurs in the
        ///     same position in the sort order as <paramref name="other" />. Values greater than zero indicate that
        ///     this instance follows <paramref name="other" />. <paramref name="other" /> is null.
        /// </returns>
        public int CompareTo([CanBeNull] UpdateVersionNode other)
        {
            if (other == null)
            {
                // A null other places this instance first, so null never compares equal.
                return -1;
            }

            // Note: The UpdateVersionNode is compared by the Version number.

            int result = Version.CompareTo(other.Version);

            return result;
        }

        #region Event Handlers

        /// <summary>
        /// Fires the <see cref="CommonClassesCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnCommonClassesCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            // The handler is copied to a local first so a subscriber removed between the null
            // check and the call cannot cause a null invocation; the same holds for the other
            // raisers.
            NotifyCollectionChangedEventHandler localEvent = CommonClassesCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="CommonTablesCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnCommonTablesCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = CommonTablesCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="TopicsCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnTopicsCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = TopicsCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="DomainTablesCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnDomainTablesCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = DomainTablesCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="TablesCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnTablesCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = TablesCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="UtilityModelsCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnUtilityModelsCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = UtilityModelsCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="TopologiesCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnTopologiesCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = TopologiesCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="IntersectionsCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnIntersectionsCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = IntersectionsCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="SequencesCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnSequencesCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = SequencesCollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="LinearReferenceSystemCollectionChanged" /> event handler
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnLinearReferenceSystemCollectionChanged(

            [NotNull]
            NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler localEvent = LinearReferenceSystemCollectionChanged;
            // ReferenceEquals gives the same null test as the other raisers.
            if (!ReferenceEquals(null, localEvent))
            {
                localEvent(this, e);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:Description_PropertyChanged" /> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Description_PropertyChanged(

            [NotNull]
            object sender,

            [NotNull]
            PropertyChangedEventArgs e)
        {
            // Any change inside the description is reported as a change of this node's Description
            // element.
            OnPropertyChanged(DESCRIPTION_ELEMENT_NAME);
        }

        #endregion

        /// <summary>     Merge with the other object.   </summary>
        /// <param name="other">    The other object.   </param>
        /// <returns>
        ///     true if it succeeds, false if it fails. Error may have occurred if other object has the same
        ///     identifier or no merge with this object is possible.
        /// </returns>
        public override bool MergeWith(StructureNode other)
        {
            //book-keeping
            ResourceElement otherDescription = Description;
            // Version and description are read before the base merge, so the recorded pair is this
            // node's state prior to merging.
            Version otherVersion = Version;

            // When the base merge fails, nothing is recorded in MergedVersions.
            if (!base.MergeWith(other))
                return false;

            // One entry is appended per successful merge; repeated merges of the same version add
            // duplicate entries.
            MergedVersions.Add(new KeyValuePair<Version, ResourceElement>(otherVersion, otherDescription));

            return true;
        }

        /// <summary> Indicates if this <seealso cref="UpdateVersionNode"/> has this child node. </summary>
        /// <param name="item"> WithParent node in the given <see cref="UpdateVersionNode" />.   </param>
        /// <returns> true if this <seealso cref="UpdateVersionNode" /> has child node; false otherwise. </returns>
        public bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The first matching type wins, so a node that derives from more than one listed type
            // is checked against the earlier collection only.
            if (item is CommonClassNode)
            {
                return Contains((CommonClassNode)item);
            }

            if (item is CommonTableNode)
            {
                return Contains((CommonTableNode)item);
            }

            if (item is TopicNode)
            {
                return Contains((TopicNode)item);
            }

            if (item is DomainTableNode)
            {
                return Contains((DomainTableNode)item);
            }

            if (item is UtilityModelNode)
            {
                return Contains((UtilityModelNode)item);
            }

            if (item is TopologyNode)
            {
                return Contains((TopologyNode)item);
            }

            if (item is IntersectionNode)
            {
                return Contains((IntersectionNode)item);
            }

            // TableNode is tested after the more specific node types above, so a subtype of
            // TableNode among them is routed to its own collection first.
            if (item is TableNode)
            {
                return Contains((TableNode)item);
            }

            if (item is SequenceNode)
            {
                return Contains((SequenceNode)item);
            }

            if (item is LinearReferenceSystemNode)
            {
                return Contains((LinearReferenceSystemNode)item);
            }

            // An item of an unlisted type is reported as not contained rather than rejected.
            return false;
        }

        /// <summary>
        /// Gets collection of child items that is inherited from the passed <paramref name="itemType"/>...
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns> Collection of child items that is inherited from the passed <paramref name="itemType"/>... </returns>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            // IsAssignableFrom matches itemType and every type derived from it, so a subtype of a
            // listed node type maps to that node's collection; the first match wins.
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

            // An unknown type yields an empty array, never null, so callers can enumerate the
            // result without a check.
            return new IWithParent[0];
        }

        #region Child deletion methods

        /// <summary> Deletes the child described by the passed item. </summary>
        /// <param name="item"> WithParent node in the given <see cref="UpdateVersionNode" />.   </param>
        /// <returns> true if it succeeds, false if it fails. </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item is CommonClassNode)
            {
                return DeleteChild((CommonClassNode)item);
            }

            if (item is CommonTableNode)
            {
                return DeleteChild((CommonTableNode)item);
            }

            if (item is TopicNode)
            {
                return DeleteChild((TopicNode)item);
            }

            if (item is DomainTableNode)
            {
                return DeleteChild((DomainTableNode)item);
            }

            if (item is UtilityModelNode)
            {
                return DeleteChild((UtilityModelNode)item);
            }

            if (item is TopologyNode)
            {
                return DeleteChild((TopologyNode)item);
            }

            if (item is IntersectionNode)
            {
                return DeleteChild((IntersectionNode)item);
            }

            if (item is TableNode)
            {
                return DeleteChild((TableNode)item);
            }

            if (item is SequenceNode)
            {
                return DeleteChild((SequenceNode)item);
            }

            if (item is LinearReferenceSystemNode)
            {
                return DeleteChild((LinearReferenceSystemNode)item);
            }

            // Unlike Contains, an item of an unlisted type is rejected with an exception rather
            // than returning false.
            throw new NotSupportedException();
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="CommonClasses" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] CommonClassNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Membership uses the collection's equality, which for nodes may be value based rather
            // than reference based.
            return CommonClasses.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="CommonTables" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] CommonTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return CommonTables.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="Topics" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] TopicNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topics.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="DomainTables" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] DomainTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return DomainTables.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="UtilityModels" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] UtilityModelNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return UtilityModels.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="Topologies" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] TopologyNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topologies.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="Tables" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] TableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Tables.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="Intersections" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] IntersectionNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Intersections.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="Sequences" /> contains the item; false otherwise </returns>
        public bool Contains([NotNull] SequenceNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Sequences.Contains(item);
        }

        /// <summary> Unfailingly describes the existence of a given child node in this collection </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if <see cref="LinearReferenceSystems"/> contains the item; false otherwise </returns>
        public bool Contains([NotNull] LinearReferenceSystemNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return LinearReferenceSystems.Contains(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="CommonClasses" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] CommonClassNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Returns false when the item was not present; nothing is thrown for a missing child.
            return CommonClasses.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="CommonTables" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] CommonTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return CommonTables.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="Topics" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] TopicNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topics.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="DomainTables" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] DomainTableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return DomainTables.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="UtilityModels" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] UtilityModelNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return UtilityModels.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="Topologies" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] TopologyNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topologies.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="Intersections" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] IntersectionNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Intersections.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="Tables" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] TableNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Tables.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="Sequences" /> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] SequenceNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Sequences.Remove(item);
        }

        /// <summary> Removes the specified child node. </summary>
        /// <param name="item"> The child node in the given <see cref="UpdateVersionNode" /> </param>
        /// <returns> true if the <see cref="LinearReferenceSystems"/> contained the item; false otherwise </returns>
        [DelegationMethod]
        public bool DeleteChild([NotNull] LinearReferenceSystemNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return LinearReferenceSystems.Remove(item);
        }

        #endregion

        #region IWithParent implementation

        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException when the parent is not a VersionGraph; null
            // passes through.
            set { Parent = (VersionGraph)value; }
        }


        /// <summary> Gets or sets the parent. </summary>
        /// <value> The parent. </value>
        [DiffIgnore]
        [Browsable(false)]
        [XmlSerialization.XmlIgnore]
        public VersionGraph Parent
        {
            get { return parent; }
            // Substring(4) strips "set_", so the notified name is "Parent".
            set { this.ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion
        #region Node queries

        /// <summary>
        /// Returns all FeatureClass nodes found recursively in this node.
        /// </summary>
        [NotNull]
        public List<FeatureClassNode> GetAllFeatureClassNodes()
        {
            var allFoundNodes = new List<FeatureClassNode>();

            // The enumeration descends through all child collections, so nested feature classes
            // are included, not only direct children.
            RecursiveHelper.EnumerateOverItem<FeatureClassNode>(this,
                                              (node, parameters) => allFoundNodes.Add(node));
            return allFoundNodes;
        }

        /// <summary>
        /// Returns all Topic nodes found recursively in this node.
        /// </summary>
        [NotNull]
        public List<TopicNode> GetAllTopicNodes()
        {
            var allFoundNodes = new List<TopicNode>();

            RecursiveHelper.EnumerateOverItem<TopicNode>(this,
                                              (node, parameters) => allFoundNodes.Add(node));
            return allFoundNodes;
        }

        /// <summary>
        /// Returns all Relation nodes found recursively in this node and its child nodes.
        /// </summary>
        [NotNull]
        public List<RelationNode> GetAllRelationNodes()
        {
            // While caching is on, the same list instance is returned on every call, so callers
            // must not modify it and later child changes are not reflected.
            if (TemporaryCacheRelations && cachedRelations != null)
            {
                return cachedRelations;
            }

            var allFoundNodes = new List<RelationNode>();

            RecursiveHelper.EnumerateOverItem<RelationNode>(this,
                                              (node, parameters) => allFoundNodes.Add(node));

            // Turning caching off drops the stored list on the next call, so the next call with
            // caching on rebuilds it.
            cachedRelations = TemporaryCacheRelations
                                  ? allFoundNodes
                                  : null;

            return allFoundNodes;
        }

        #endregion
        #endregion
    }
}
