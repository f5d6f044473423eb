/*
 * Models one domain table in an update document as a node that serializes to XML, with a name, a
 * caption and a list of domain entries beneath a parent update version. Name changes go through
 * ReplaceValue with NormalizeToUpper, and name comparisons and equality ignore case, so a table is
 * identified by its name alone. Changes to the entries collection are re-raised through
 * DomainEntriesCollectionChanged. Removal is routed through the parent's DeleteChild. Validation
 * only checks that the name ends with DOMAIN_TABLE_SUFFIX, and InitWithValidatingValues generates
 * a name that passes that check.
 */
namespace Autodesk.Map.IM.Update.Xml {
    // * Usings *
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Exception;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    // NON-API PUBLIC INTERFACE

    /// <summary>
    /// Specifies a domain table in the workspace.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("DomainTable: Name={Name}; Op={Operation,nq}")]
    public partial class DomainTableNode: StructureNode, IWithParent, IWithChildren, IEquatable<String> {
        // * Events *
        public event NotifyCollectionChangedEventHandler DomainEntriesCollectionChanged;

        /// <summary>
        /// Does nothing when there are no subscribers; otherwise the event is raised with this
        /// table as the sender.
        /// </summary>
        private void OnDomainEntriesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e) {
            if (DomainEntriesCollectionChanged != null) {
                DomainEntriesCollectionChanged(this, e);
            }
        }

        // * Constructors *

        public DomainTableNode() {
            // Every instance built this way starts with an empty entry list, owned by this table,
            // so the getter is non-null after construction.
            DomainEntries = new ObservableCollection<DomainEntryNode>(this);
        }

        protected DomainTableNode([NotNull] SerializationInfo info, StreamingContext context): base(info, context) {}

        // * Properties *
        /// <summary>
        /// Gets or sets the table's name.
        /// </summary>
        [XmlAttribute("Name")]
        [CanBeNull]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        public string Name {
            get { return name; }
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="Caption"/> is required for serialization.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is for XML Serializer.
        /// </para>
        /// </remarks>
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        public bool CaptionSpecified {
            // This follows the XmlSerializer {Name}Specified pattern: the Caption element is
            // written only when the caption has text, a user-defined key or a comment. The setter
            // is empty, so setting it during deserialization has no effect.
            get { return Caption.RequiresSerialization; }
            set {} // Ignore
        }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        [XmlElement]
        [NotNull]
        public ResourceElement Caption {
            get {
                // The caption is created lazily on first read. The last argument is null here,
                // while the setter passes the property name.
                if (caption == null) {
                    const string PROPERTY_NAME = "Caption";
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, PROPERTY_NAME, null);
                }
                return caption;
            }
            set {
                const string PROPERTY_NAME = "Caption";
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, PROPERTY_NAME, PROPERTY_NAME);
            }
        }
        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e) {
            OnPropertyChanged("Caption");
        }

        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="DomainEntries"/> are required for serialization.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is for XML Serializer.
        /// </para>
        /// </remarks>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool DomainEntriesSpecified {
            // An empty entry list produces no DomainEntries element in the XML.
            get { return DomainEntries.Count > 0; }
            set {} // Ignore; see above
        }

        /// <summary>
        /// Gets or sets the table's domain entries collection.
        /// </summary>
        /// <remarks>
        /// <para>
        ///         Changes of the collection are forwarded to <see cref="DomainEntriesCollectionChanged"/>.
        /// </para>
        /// </remarks>
        [XmlArray]
        [NotNull]
        public ObservableCollection<DomainEntryNode> DomainEntries {
            get { return domainEntries; }
            [DelegationMethod]
            set {
                // The setter method is named "set_DomainEntries", so Substring(4) yields
                // "DomainEntries". The lambda forwards each change of the assigned collection to
                // DomainEntriesCollectionChanged.
                ReplaceCollection(ref domainEntries, value,
                                  (sender, args) => OnDomainEntriesCollectionChanged(args),
                                  MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        // * Methods *
        public override bool Delete() {
            // A table with no parent cannot be removed and reports false; otherwise the parent's
            // DeleteChild decides.
            if (Parent == null) {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other) {
            // Any node that is not a domain table, including null, sorts before this one.
            // Otherwise the comparison falls through to the case-insensitive name comparison.
            DomainTableNode domainTable = other as DomainTableNode;
            if (domainTable == null) {
                return -1;
            }
            return CompareTo(domainTable);
        }

        public bool Equals([CanBeNull] string other) {
            // Matches names regardless of case. For example, "abc" equals "ABC", and a null Name
            // equals a null argument.
            return string.Equals(Name, other, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode() {
            // A null or empty name hashes to 0.
            if (string.IsNullOrEmpty(Name)) {
                return 0;
            }

            return Name.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the current object is equal to the <paramref name="other"/> parameter; otherwise, <see langword="false"/>.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals([CanBeNull] DomainTableNode other) {
            // A null argument makes CompareTo return -1, so the result is false.
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull] DomainTableNode other) {
            if (other == null) {
                return -1;
            }
            // Names are compared case-insensitively, so "a_tbd" and "A_TBD" give 0. A null name
            // sorts before any non-null name, and two null names are equal.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #region IWithChildren Members

        public bool Contains([NotNull] IWithParent item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            // Items that are not domain entries give false rather than an exception.
            return item is DomainEntryNode && Contains((DomainEntryNode) item);
        }

        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType) {
            if (itemType == null) {
                throw new ArgumentNullException("itemType");
            }
            // Covers DomainEntryNode and any subtype, and returns the live collection itself, not
            // a copy. Other types get an empty array, never null.
            if (typeof(DomainEntryNode).IsAssignableFrom(itemType)) {
                return DomainEntries;
            }
            return new IWithParent[0];
        }

        public bool DeleteChild([NotNull] IWithParent item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            if (item is DomainEntryNode) {
                return DeleteChild((DomainEntryNode) item);
            }
            // Unlike Contains, which answers false for unknown child types, deleting one of them
            // throws.
            throw new NotSupportedException();
        }

        public bool Contains([NotNull] DomainEntryNode item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            return DomainEntries.Contains(item);
        }

        public bool DeleteChild([NotNull] DomainEntryNode item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            // Returns false when the entry is not in the list.
            return DomainEntries.Remove(item);
        }
        #endregion

        #region IWithParent Members

        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        public UpdateVersionNode Parent {
            get { return parent; }
            // The setter method is named "set_Parent", so Substring(4) yields "Parent".
            set { ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        IWithChildren IWithParent.Parent {
            get { return Parent; }
            // Assigning an IWithChildren that is not an UpdateVersionNode throws
            // InvalidCastException; null passes the cast.
            set { Parent = (UpdateVersionNode) value; }
        }

        #endregion

        public override void InitWithValidatingValues() {
            base.InitWithValidatingValues();

            // Tables marked for deletion keep their existing name after the base initialization.
            if (Operation == StructureOperation.Delete) {
                return;
            }

            // The generated name ends with DOMAIN_TABLE_SUFFIX so that it passes ValidateName.
            Name = "DOMAIN_TABLE_" + randomGeneratorForDefaultValues.Next(1, 999999) + DOMAIN_TABLE_SUFFIX;
        }

        public override ValidationResult ValidateNode([CanBeNull] object newDirectParent) {
            // The proposed new parent is not used; only the name is checked.
            return ValidateMultiple(ValidateName(Name));
        }

        [NotNull]
        protected virtual ValidationResult ValidateName([CanBeNull] string value) {
            // The suffix check is ordinal and ignores case. A null or empty name fails with the
            // same error as a wrong ending.
            if (string.IsNullOrEmpty(value) || !value.EndsWith(DOMAIN_TABLE_SUFFIX, StringComparison.OrdinalIgnoreCase)) {
                return new ValidationResult(ValidationError.DomainNameMustEndWithTBD, null, value, NAME_ATTRIBUTE_NAME);
            }
            return ValidationResult.Empty;
        }
    }
}
