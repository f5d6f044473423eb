namespace Autodesk.Map.IM.Update.Xml
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Update.Xml.Utils;

    using JetBrains.Annotations;

    [Serializable]
    [DebuggerDisplay("Index {Name,nq}, Unique = {IsUniqueIndex}, Attr Count = {AttributeNames.Count}")]
    public partial class IndexNode : StructureNode, IWithParent, IEquatable<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexNode"/> class.
        /// </summary>
        public IndexNode()
        {
            // New indexes are unique by default.
            this.isUniqueIndex = true;
            this.AttributeNames = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        protected IndexNode(
            [NotNull] SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            // Deserialized indexes also start as unique, so an XML element without the
            // IsUniqueIndex attribute is read as unique.
            this.isUniqueIndex = true;
        }

        /// <summary>
        /// Gets or sets the name of the object.  This is primarily used for identifying the object within its collection.
        /// </summary>
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        [CanBeNull]
        [XmlAttribute("Name")]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // The value is normalized to upper case before it is stored, so the name is kept
                // in upper case.
                this.ReplaceValue(ref this.name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the index is a unique index.
        /// </summary>
        [XmlAttribute]
        public bool IsUniqueIndex
        {
            get
            {
                return this.isUniqueIndex;
            }

            set
            {
                this.ReplaceValue(ref this.isUniqueIndex, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        public bool AttributeNamesSpecified
        {
            get
            {
                // Attribute names are not written for empty lists or for indexes marked for
                // deletion, where the name alone identifies the index.
                return this.AttributeNames.Count > 0 && this.Operation != StructureOperation.Delete;
            }

            set
            {
            }
        }

        [XmlArray]
        [XmlArrayItem("AttributeNames", typeof(string))]
        [TypeConverter(typeof(ObservableCollectionElementTypeConverter))]
        [NotNull]
        public System.Collections.ObjectModel.ObservableCollection<string> AttributeNames
        {
            get
            {
                return this.attributeNames;
            }

            [DelegationMethod]
            set
            {
                // Removing the "set_" prefix yields "AttributeNames", which is used both for
                // change tracking and in the change notification.
                string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                // Any add, remove or replace in the list is reported as a change of the
                // AttributeNames property, not as a separate collection event.
                this.ReplaceCollection(
                    ref this.attributeNames,
                    value,
                    (sender, args) => this.OnPropertyChanged(propertyName),
                    propertyName);
            }
        }

        /// <summary>
        /// Attempts to delete this instance based on its relation to its <see cref="Parent"/> that implements <see cref="IWithChildren"/>.
        /// </summary>
        /// <returns>Returns whether or not this instance was deleted within one of its <see cref="Parent"/>'s children.</returns>
        public override bool Delete()
        {
            if (this.Parent == null)
            {
                return false;
            }

            return this.Parent.DeleteChild(this);
        }

        /// <summary>
        /// Compares the current instance to another StructureNode based on the general object string comparison.
        /// </summary>
        /// <param name="other">Any StructureNode instance.</param>
        /// <returns>Returns how this instance should be sorted relative to other.</returns>
        public override int CompareTo([CanBeNull] StructureNode other)
        {
            IndexNode otherNode = other as IndexNode;
            if (otherNode == null)
            {
                // Any node that is not an index, including null, sorts before this one.
                return -1;
            }

            return this.CompareTo(otherNode);
        }

        /// <summary>
        /// Generates the hash code for <see cref="Name"/>.
        /// </summary>
        /// <returns>Returns the hash code for <see cref="Name"/>.</returns>
        public override int GetHashCode()
        {
            // Null and empty names hash to 0; the hash is case-sensitive while CompareTo is not,
            // and upper-casing on set keeps stored names consistent.
            if (string.IsNullOrEmpty(this.Name))
            {
                return 0;
            }

            return this.Name.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the parent of this index.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public IWithChildren Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.ReplaceParent(ref this.parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// An index can belong to a table or to a feature class; each typed view returns null when
        /// the parent is of the other kind.
        /// </summary>
        TableNode IWithParent<TableNode>.Parent
        {
            get
            {
                return this.Parent as TableNode;
            }

            set
            {
                this.Parent = value;
            }
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get
            {
                return this.Parent as FeatureClassNode;
            }

            set
            {
                this.Parent = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object using the general object string comparison on the "Name" field of this object instance.
        /// </summary>
        /// <param name="other">Any object of the correct type.</param>
        /// <returns>Returns whether or not the specified object is equal to the current object using general object string comparison.</returns>
        public bool Equals([CanBeNull] IndexNode other)
        {
            return this.CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares the current instance to another IndexNode based on the general object string comparison of the "Name" field.
        /// </summary>
        /// <param name="other">Any IndexNode instance.</param>
        /// <returns>Returns how this instance should be sorted relative to other.</returns>
        public int CompareTo([CanBeNull] IndexNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // Index names compare case-insensitively, so "IDX_A" and "idx_a" are treated as the
            // same index.
            return string.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object using the general object string comparison.
        /// </summary>
        /// <param name="other">A string instance.</param>
        /// <returns>Returns whether or not the specified object is equal to the current object using general object string comparison.</returns>
        public bool Equals([CanBeNull] string other)
        {
            // Unlike Equals(IndexNode), this comparison is ordinal and case-sensitive, so a
            // lower-case string never matches the upper-cased stored name.
            return string.Equals(this.Name, other);
        }

        /// <summary>
        /// Initializes the values of the node and its children while supplying any default parameter values that are required.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their existing name.
            if (this.Operation == StructureOperation.Delete)
            {
                return;
            }

            // Always overwrites Name, for example with "INDEX_4821", drawn from 1 to 999998;
            // duplicate default names are possible.
            this.Name = "INDEX_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
