using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Defines xml tags within <c>Index</c> areas.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Index {Name,nq}, Unique = {IsUniqueIndex}, Attr Count = {AttributeNames.Count}")]
    public partial class IndexNode : StructureNode, IWithParent, IWithParent<TableNode>, IWithParent<FeatureClassNode>, IEquatable<string>
    {
        private IWithChildren parent;
        private System.Collections.ObjectModel.ObservableCollection<string> attributeNames;
        private bool isUniqueIndex = true;
        private const string NAME_ATTRIBUTE_NAME = "Name";
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexNode"/> class.
        /// </summary>
        public IndexNode()
        {
            // Indexes default to unique; the field initializer holds the same default for the
            // serialization constructor, so a loaded node that omits the attribute stays unique.
            isUniqueIndex = true;
            AttributeNames = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexNode"/> specific to XML serialization/de-serialization.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected IndexNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets or sets the name of the index.
        /// </summary>
        [CanBeNull]        
        [XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // Names are normalized to upper case on every assignment.
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is unique index (true) or not (false). 
        /// </summary>
        [XmlAttribute]
        public bool IsUniqueIndex
        {
            get
            {
                return isUniqueIndex;
            }

            set
            {
                ReplaceValue(ref isUniqueIndex, value, nameof(IsUniqueIndex));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute names property is specified within the Xml when serializing/de-serializing.
        /// This property is ignored for serialization/de-serialization.
        /// Do not use this to check for a value being specified. Use <see cref="UpdateObject.IsAnyConstraintSpecified"/> instead.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool AttributeNamesSpecified
        {
            get
            {
                // Attribute names are written only when there are some and the node is not being
                // deleted, since a delete needs only the name.
                return AttributeNames.Count > 0 && 
                       Operation != StructureOperation.Delete;
            }

            set
            {
                // ReSharper disable ValueParameterNotUsed
                // ReSharper restore ValueParameterNotUsed
                // IGNORED
            }
        }

        /// <summary>
        /// Gets or sets a collection containing the names of the attributes for this index.
        /// </summary>        
        [NotNull]
        [XmlArray]
        [XmlArrayItem("AttributeNames", typeof(string))]
        public System.Collections.ObjectModel.ObservableCollection<string> AttributeNames
        {
            get
            {
                return attributeNames;
            }

            [Autodesk.Map.IM.Exception.DelegationMethod]
            set
            {
                ReplaceCollection(ref attributeNames, value, (sender, args) => OnPropertyChanged("AttributeNames"), "AttributeNames");
            }
        }

        /// <summary>
        /// Marks this node for deletion and removes it from the parent collection.
        /// The node may possibly be re-inserted (<see cref="StructureNode.Revert" />) at a later time by using the
        /// Revert() method, however keep in mind that the object may not be valid
        /// </summary>
        public override bool Delete()
        {
            // A node that is not attached to a parent cannot be removed and reports false.
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// Returns a sort order integer value that resides between -1 and 1.
        /// </summary>
        /// <param name="other">Another object for which to get a comparison.</param>
        public override int CompareTo(StructureNode other)
        {
            var node = other as IndexNode;
            if (node == null)
            {
                return -1;
            }

            // This calls the IndexNode overload, not itself, so it does not recurse.
            return CompareTo(node);
        }

        /// <summary>
        /// Overrides the <see cref="object.GetHashCode"/> method.
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return 0;
            }

            // GetHashCode uses the case-sensitive hash while comparison ignores case; names are
            // upper-cased on set, so names set through this property hash alike.
            return Name.GetHashCode();
        }
        
        /// <summary>
        /// Gets or sets the parent collection.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public IWithChildren Parent
        {
            get
            {
                return parent;
            }

            set
            {
                ReplaceParent(ref parent, value, "Parent");
            }
        }

        TableNode IWithParent<TableNode>.Parent
        {
            get
            {
                return Parent as TableNode;
            }

            set
            {
                Parent = value;
            }
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get
            {
                return Parent as FeatureClassNode;
            }

            set
            {
                Parent = value;
            }
        }

        #region IEquatable<IndexNode> Members

        /// <summary>
        /// Determines whether the specified <see cref="IndexNode"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="IndexNode"/> to compare with this instance.</param>
        public bool Equals([CanBeNull] IndexNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <inheritdoc />
        public int CompareTo([CanBeNull] IndexNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // Equality through CompareTo ignores case with invariant culture, as does Equals(string)
            // below.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion IEquatable<IndexNode> Members

        #region IEquatable<string> Members        

        /// <summary>
        /// Determines whether the specified <c>string</c> is equal to this instance.
        /// </summary>
        /// <param name="other">The <c>string</c> to compare with this instance.</param>
        public bool Equals([CanBeNull] string other)
        {
            // A string compares with the stored upper-case name ignoring case, so "idx_1" equals an index
            // set as "idx_1".
            return String.Equals(Name, other, StringComparison.InvariantCultureIgnoreCase);
        }        
        #endregion IEquatable<string> Members        

        /// <summary>
        /// Initializes explicit class properties of objects for XML serialization/de-serialization with valid values, 
        /// this is used for class members/properties that are <b>required to have a value</b> for de-serialization after
        /// loading from an XML file. This value is used when a value is not specified in the XML file.
        /// See also <see cref="Autodesk.Map.IM.Exception.ValidationError"/>
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // cancel, when the node should be deleted: delete operation does as least require the name only
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // Any loaded name is replaced with a random one such as INDEX_42; only delete
            // operations keep their name.
            Name = "INDEX_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
