using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Autodesk.Map.IM.Exception;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Defines an Index. It is defined by the containing attributes
    /// </summary>
    /// <remarks>
    /// This class mirrors a FSK index
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("Index {Name,nq}, Unique = {IsUniqueIndex}, Attr Count = {AttributeNames.Count}")]
    public partial class IndexNode : StructureNode, IWithParent, IEquatable<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexNode"/> class.
        /// </summary>
        public IndexNode()
        {
            // New indexes start out as unique.
            isUniqueIndex = true;
            AttributeNames = new ObservableCollection<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexNode" /> class from serialization.
        /// </summary>
        /// <param name="info">
        /// The serialization info to use to serialize or deserialize this node.
        /// </param>
        /// <param name="context">A description of the source or destination of <paramref name="info" />.</param>
        protected IndexNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has already applied the serialized values, so the flag is not
            // reset to the normal constructor's default here.
        }

        /// <summary>
        /// Gets or sets the name of the Index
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
                // Names are stored upper case, so "idx_a" is stored as "IDX_A".
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets if this Index is unique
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
                this.ReplaceValue(ref isUniqueIndex, value, "IsUniqueIndex");
            }
        }

        /// <summary>
        /// Gets or sets if a value is needed for property <see cref="AttributeNames" />
        /// <remarks>
        /// Returns <c>true</c> if there are attribute names and the node is not deleted.
        /// Setting a value has no effect.
        /// </remarks>
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool AttributeNamesSpecified
        {
            get
            {
                // Deleted nodes and empty lists are left out of the XML, so no AttributeNames
                // element is written for them.
                return (AttributeNames.Count > 0) && (!(Operation == StructureOperation.Delete));
            }
            // ReSharper disable once ValueParameterNotUsed
            set
            {
                //not used
            }
        }

        /// <summary>
        /// Gets all the attribute names defining this Index
        /// </summary>
        [NotNull]
        [XmlArray]
        [XmlArrayItem("AttributeNames", typeof(string))]
        public ObservableCollection<string> AttributeNames
        {
            get
            {
                return attributeNames;
            }
            [DelegationMethodAttribute]
            set
            {
                // Changes inside the new collection raise a change event for AttributeNames, not
                // only replacing the whole collection.
                this.ReplaceCollection(ref attributeNames, value, (sender, args) => OnPropertyChanged("AttributeNames"), "AttributeNames");
            }
        }

        #region Implementation of IStructureNode

        /// <summary>
        /// Deletes the IndexNode from it´s parent (<see cref="TableNode.Indexes"/>).
        /// </summary>
        /// <returns><c>true</c> if this instance is successfully deleted; otherwise <c>false</c>.</returns>
        public override bool Delete()
        {
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// COMPARE.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>The relative order. Zero if both are equal</returns>
        public override int CompareTo(StructureNode other)
        {
            var otherAsIndexNode = other as IndexNode;
            if (otherAsIndexNode == null)
            {
                // Any node that is not an index sorts after this one.
                return -1;
            }
            return CompareTo(otherAsIndexNode);
        }

        /// <summary>
        /// Gets a hash code based on the <see cref="Name"/>
        /// </summary>
        /// <returns>The hash code of the name, or zero if there is none</returns>
        public override int GetHashCode()
        {
            // Hash codes use the exact name while CompareTo ignores case, so names differing only
            // by case can be equal and still hash differently.
            return string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Gets or sets the parent generalized
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IWithChildren Parent
        {
            get
            {
                return parent;
            }
            set
            {
                this.ReplaceParent(ref parent, value, "Parent");
            }
        }

        #region Implementation of IWithParent<TableNode>

        /// <summary>
        /// Gets or sets the parent as a <see cref="TableNode" />.
        /// </summary>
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

        #endregion

        #region Implementation of IWithParent<FeatureClassNode>

        /// <summary>
        /// Gets or sets the parent as a <see cref="FeatureClassNode" />.
        /// </summary>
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

        #endregion

        #region Implementation of IEquatable<IndexNode>

        /// <summary>
        /// Comparing this instance with <paramref name="other"/> for equality 
        /// </summary>
        /// <param name="other">An <see cref="IndexNode"/> to compare</param>
        /// <returns><c>True</c> if this index has the same name as <paramref name="other"/></returns>
        public bool Equals([CanBeNull] IndexNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Comparing <see cref="Name"/> for <paramref name="other"/>
        /// </summary>
        /// <param name="other">IndexNode to compare</param>
        /// <returns>Integer that indicates whether the other Index precedes, follows, or occurs in the same position in the sort order </returns>
        public int CompareTo([CanBeNull] IndexNode other)
        {
            if (other == null)
            {
                // A null other gives -1, so Equals(null) is false.
                return -1;
            }
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #region Implementation of IEquatable<string>

        /// <summary>
        /// Comparing this instance with <paramref name="other"/> for equality 
        /// </summary>
        /// <param name="other">A <see cref="string"/> to compare</param>
        /// <returns><c>True</c> if this index has the <paramref name="other"/> name</returns>
        public bool Equals([CanBeNull] string other)
        {
            // This compare is ordinal and case-sensitive, unlike Equals(IndexNode), which ignores
            // case.
            return string.Equals(Name, other);
        }

        #endregion

        /// <summary>
        /// Initializes this instance.
        /// Make sure that after this method exit, all the required values are initialized.
        /// <remarks>
        /// Caution loading from a xml file your own Init method should call the base method.
        /// </remarks>
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // A node marked for deletion keeps its name, because the name identifies what to
            // delete.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // The default name is "INDEX_" plus a random number from 1 to 999998, e.g.
            // "INDEX_4711"; two nodes can draw the same number.
            Name = "INDEX_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }

        private void OnAttributeNamesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            OnPropertyChanged("AttributeNames");
        }
    }
}
