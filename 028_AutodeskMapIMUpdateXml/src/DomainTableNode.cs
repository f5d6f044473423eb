#region Using directives.

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

#endregion

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Represents a domain table in XML structure.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("DomainTable: Name={Name}; Op={Operation,nq}")]
    public class DomainTableNode :
        StructureNode,
        IWithParent,
        IWithChildren,
        IEquatable<string>
    {
        private const string DOMAIN_TABLE_SUFFIX = "_TBD";
        private ObservableCollection<DomainEntryNode> domainEntries;
        private ResourceElement caption;
        private UpdateVersionNode parent;
        private const string NAME_ATTRIBUTE_NAME = "Name";
        private string name;

        #region Ctors.

        /// <summary>
        /// Basic ctor.
        /// </summary>
        public DomainTableNode()
        {
            // The collection is created with this table as owner, so DomainEntries is never null
            // after the basic ctor.
            DomainEntries = new ObservableCollection<DomainEntryNode>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainTableNode"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> object that holds the serialized object data.</param>
        /// <param name="context">The <see cref="StreamingContext"/> structure that contains the source and destination of the serialized stream associated with the object.</param>
        protected DomainTableNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region DomainEntries collection changed handling.

        /// <summary>
        /// Occurs when the <see cref="DomainEntries"/> collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler DomainEntriesCollectionChanged;

        private void OnDomainEntriesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            // The handler is invoked only when subscribers exist, so a collection change with no
            // listeners does nothing here.
            if (DomainEntriesCollectionChanged != null)
            {
                DomainEntriesCollectionChanged(this, e);
            }
        }

        #endregion

        #region Properties.

        // Note: Name is the first line in the class, because it's the most important value.
        /// <summary>
        /// Gets or sets the primary key for a domain.
        /// </summary>
        /// <value>A string containing the domain's name, which serves as unique identification at the same time.</value>
        [XmlAttribute("Name"), CanBeNull]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        public string Name
        {
            get { return name; }
            set
            {
                // Names are normalized to upper case on assignment, so "roads_tbd" is stored as
                // "ROADS_TBD".
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Caption"/> is specified.
        /// </summary>
        /// <remarks>
        /// This property is introduced to serialize nodes containing a caption
        /// with all attributes, but no content without an empty start/end-element-pair.
        /// So this property wouldn't be needed in general <br />
        /// There should be a better approach to do this.<br />
        /// This only has an effect on XML Serialization and is always required.
        /// </remarks>
        [XmlIgnore, DiffIgnore, Browsable(false), Obsolete("Only for XML serializer")]
        public bool CaptionSpecified
        {
            // The serializer writes the Caption element only when the resource element reports
            // that it needs serialization.
            get { return Caption.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets or sets a resource element containing the user-facing caption corresponding to the domain.
        /// </summary>
        /// <value>A resource element containing the field content.</value>
        [NotNull]
        [XmlElement]
        public ResourceElement Caption
        {
            get
            {
                if (caption == null)
                {
                    ReplaceResourceElement(ref caption, new ResourceElement(),
                                           Caption_PropertyChanged,
                                           "Caption", null);
                }
                return caption;
            }
            set
            {
                // Unlike Value in DomainEntryNode, there is no same-reference check here, so
                // reassigning the current caption still goes through ReplaceResourceElement.
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged,
                           "Caption", "Caption");
            }
        }

        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Caption");
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="DomainEntries"/> is specified.
        /// </summary>
        /// <remarks>
        /// This property is introduced to serialize nodes containing an empty but specified DomainEntries-list
        /// since there's no other way to get this information in XmlSerialization. This only has an effect on
        /// XmlSerialization.
        /// </remarks>
        [XmlIgnore, DiffIgnore, Browsable(false), Obsolete("Only for XML serializer")]
        public bool DomainEntriesSpecified
        {
            // An empty entry list is never written to XML, because this flag is false whenever the
            // collection has no items.
            get { return DomainEntries.Count > 0; }
            set { }
        }


        /// <summary>
        /// Gets or sets the domain entries that are part of this domain.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if the collection is null.</exception>
        [NotNull, XmlArray]
        public ObservableCollection<DomainEntryNode> DomainEntries
        {
            get { return domainEntries; }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming",
                "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.Object",
                Justification = "args exactly copies the delegate signature"), DelegationMethod]
            set
            {
                // Collection-level changes are forwarded through DomainEntriesCollectionChanged
                // and reported as a change of the DomainEntries property.
                ReplaceCollection(ref domainEntries, value, (sender, args) => OnDomainEntriesCollectionChanged(args),
                    "DomainEntries");
            }
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Deletes this node from its parent.
        /// </summary>
        /// <returns><c>true</c> if the node could be deleted; otherwise, <c>false</c>.</returns>
        public override bool Delete()
        {
            // A table without a parent version cannot be removed, so the method returns false.
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// Compares the current <see cref="DomainTableNode"/> with another one.
        /// </summary>
        /// <param name="other">
        /// Another <see cref="StructureNode"/> that is to be compared to the current <see cref="DomainTableNode"/>.
        /// </param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and <code>other</code>. This instance is
        /// less than <code>other</code> if the return value is negative, greater than <code>other</code> if the
        /// return value is positive, and equal to <code>other</code> if the return value is zero (<code>0</code>).
        /// </returns>
        /// <seealso cref="IComparable"/>
        /// <seealso cref="DomainTableNode.CompareTo(DomainTableNode)"/>
        public override int CompareTo(StructureNode other)
        {
            var castOther = other as DomainTableNode;
            if (castOther == null)
            {
                // Any node that is not a domain table, null included, sorts before this table.
                return -1;
            }
            return CompareTo(castOther);
        }

        /// <summary>
        /// Determines whether this <see cref="DomainTableNode"/> instance is equal to another by comparing
        /// the name.
        /// </summary>
        /// <param name="other">A <see cref="String"/> used for determining equality.</param>
        /// <returns><c>true</c> if the objects are considered equal; otherwise, <c>false</c>.</returns>
        public bool Equals([CanBeNull] string other)
        {
            // Name matching ignores case, consistent with CompareTo, so "roads_tbd" equals
            // "ROADS_TBD".
            return string.Equals(Name, other, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets the hash code for this <see cref="DomainTableNode"/>.
        /// </summary>
        /// <returns>A hash code including the primary key value.</returns>
        public override int GetHashCode()
        {
            // Null and empty names share the hash 0.
            if (string.IsNullOrEmpty(Name))
            {
                return 0;
            }
            // Ordinal hashing is safe alongside case-insensitive equality only because the setter
            // upper-cases Name; this holds while NormalizeToUpper stays in place.
            return Name.GetHashCode();
        }

        /// <summary>
        /// Determines whether this <see cref="DomainTableNode"/> instance is equal to another by comparing
        /// the name.
        /// </summary>
        /// <param name="other">A <see cref="DomainTableNode"/> used for determining equality.</param>
        /// <returns><c>true</c> if the objects are considered equal; otherwise, <c>false</c>.</returns>
        public bool Equals([CanBeNull] DomainTableNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares the name of the current <see cref="DomainTableNode"/> with another one.
        /// </summary>
        /// <param name="other">
        /// Another <see cref="DomainTableNode"/> that is to be compared to the current <see cref="DomainTableNode"/>.
        /// </param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and <code>other</code>. This instance is
        /// less than <code>other</code> if the return value is negative, greater than <code>other</code> if the
        /// return value is positive, and equal to <code>other</code> if the return value is zero (<code>0</code>).
        /// </returns>
        /// <seealso cref="IComparable"/>
        /// <seealso cref="Comparer{DomainTableNode}.Compare(DomainTableNode,DomainTableNode)"/>
        public int CompareTo([CanBeNull] DomainTableNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // A null name sorts before any non-null name under string.Compare.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines whether the specified item is part of the tree below and including this <see cref="DomainTableNode"/>.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the specified item is part of this part of the tree; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <code>item</code> is an empty reference (<code>null</code>).</exception>
        public bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Only domain entries can be children; any other IWithParent type gives false rather
            // than an exception.
            return item is DomainEntryNode && Contains((DomainEntryNode)item);
        }

        /// <summary>
        /// Gets the collection containing items of the specified type.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>The collection containing items of the specified type.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <code>itemType</code> is an empty reference (<code>null</code>).</exception>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (typeof(DomainEntryNode).IsAssignableFrom(itemType))
            {
                return DomainEntries;
            }
            // Unsupported item types get an empty array rather than null, matching the NotNull
            // contract.
            return new IWithParent[0];
        }

        /// <summary>
        /// Deletes the child node that is referenced by the specified node's <see cref="IWithParent.Parent"/> property.
        /// </summary>
        /// <param name="item">The object that is referenced by the child node to delete.</param>
        /// <returns>True if the node could be deleted; otherwise, false</returns>
        /// <exception cref="ArgumentNullException">Thrown if <code>item</code> is an empty reference (<code>null</code>).</exception>
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item is DomainEntryNode)
            {
                return DeleteChild((DomainEntryNode)item);
            }

            // Unlike Contains, an unsupported child type throws here rather than returning false.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether this node contains the specified domain entry.
        /// </summary>
        /// <param name="item">The item to locate in this node.</param>
        /// <returns>
        /// <c>true</c> if item is found in this node; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if <code>item</code> is an empty reference (<code>null</code>).</exception>
        public bool Contains([NotNull] DomainEntryNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Contains goes through Equals by Id, so another entry with the same Id counts as
            // present.
            return DomainEntries.Contains(item);
        }

        /// <summary>
        /// Removes the specified domain entry from the collection of domain entries.
        /// </summary>
        /// <param name="item">The domain entry to delete.</param>
        /// <returns>
        /// <c>true</c> if item is successfully removed; otherwise, <c>false</c>. This method also returns 
        /// <c>false</c> if item was not found in the original <see cref="DomainEntries"/> collection.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if <code>item</code> is an empty reference (<code>null</code>).</exception>
        public bool DeleteChild([NotNull] DomainEntryNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Remove also matches by Id, so it may remove a different instance that shares the Id
            // with the given item.
            return DomainEntries.Remove(item);
        }

        #endregion

        #region Implementation of IWithParent.

        /// <summary>
        /// Gets or sets the node that contains this node.
        /// </summary>
        /// <value>
        /// The parent node.
        /// </value>
        [XmlIgnore, DiffIgnore, Browsable(false)]
        public UpdateVersionNode Parent
        {
            get { return parent; }
            set { ReplaceParent(ref parent, value, "Parent"); }
        }

        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException if a non-version node is assigned through the
            // interface.
            set { Parent = (UpdateVersionNode)value; }
        }

        #endregion

        /// <summary>
        /// Checks the values in this instance and initializes values that 
        /// would produce a validation error.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Tables marked for deletion keep their name, because the name identifies the existing
            // domain to remove.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // The generated name ends with DOMAIN_TABLE_SUFFIX, so it passes ValidateName.
            Name = "DOMAIN_TABLE_" + randomGeneratorForDefaultValues.Next(1, 999999) + DOMAIN_TABLE_SUFFIX;
        }

        /// <summary>
        /// Validates this node.
        /// </summary>
        /// <param name="newDirectParent">Node that will become the parent with this new child.</param>
        /// <returns>A validation result.</returns>
        public override ValidationResult ValidateNode([CanBeNull] object newDirectParent)
        {
            // Only the name is checked here; newDirectParent is not used.
            return ValidateMultiple(new[] { ValidateName(Name) });
        }

        /// <summary>
        /// Validates the name in respect of the update feature.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>A validation result.</returns>
        [NotNull]
        protected virtual ValidationResult ValidateName([CanBeNull] string value)
        {
            // The suffix is matched without regard to case; null or empty names fail the same
            // check.
            if (string.IsNullOrEmpty(value)
                || !value.EndsWith(DOMAIN_TABLE_SUFFIX, StringComparison.OrdinalIgnoreCase))
            {
                return new ValidationResult(ValidationError.DomainNameMustEndWithTBD, null, value, NAME_ATTRIBUTE_NAME);
            }
            return ValidationResult.Empty;
        }
    }
}
