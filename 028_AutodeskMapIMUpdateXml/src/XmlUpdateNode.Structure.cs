/*
 * Defines two nodes of the XML update structure tree: topics, which hold nested topics and feature
 * classes, and indexes, which hang under a table or feature class. Both are shaped for
 * XmlSerializer. Each XxxSpecified property decides whether Xxx is written, and its empty setter
 * ignores what the serializer assigns. Property setters route through ReplaceValue,
 * ReplaceCollection and ReplaceParent so that changes raise notifications and child collections
 * keep their handlers. Node identity and ordering come from Name, compared case-insensitively with
 * the invariant culture. InitWithValidatingValues fills in a random placeholder name unless the
 * node describes a delete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Commands;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay("Topic: Name={Name}; Op={Operation,nq}")]
    public partial class TopicNode : StructureNode, IWithParent<UpdateVersionNode>, IWithParent<TopicNode>, IWithChildren
    {
        /// <summary>
        /// Both collections are assigned through their property setters, so ReplaceCollection
        /// attaches the change handlers from the start. The node itself is passed to each
        /// collection's constructor.
        /// </summary>
        public TopicNode()
        {
            FeatureClasses = new ObservableCollection<FeatureClassNode>(this);
            Topics = new ObservableCollection<TopicNode>(this);
        }

        protected TopicNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }

        #region Events

        public event NotifyCollectionChangedEventHandler TopicsChanged;
        public event NotifyCollectionChangedEventHandler FeatureClassesChanged;

        #endregion Events

        #region Public properties

        /// <summary>
        /// The setter passes NormalizeToUpper to ReplaceValue, and that same value is the one
        /// checked by ValidateName.
        /// </summary>
        [CanBeNull]
        [XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public string Name
        {
            get { return name; }
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool CaptionSpecified
        {
            // The caption element is written only when the ResourceElement reports that it needs
            // serialization.
            get { return Caption.RequiresSerialization; }
            set { }
        }
        [NotNull]
        [XmlElement]
        public ResourceElement Caption
        {
            // The caption is created lazily, so the property never returns null.
            // "get_Caption".Substring(4) yields "Caption" as the property name. The getter passes
            // null where the setter passes that name.
            get
            {
                if (caption == null)
                {
                    var propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged,
                                           propertyName, null);
                }
                return caption;
            }
            set { var propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, propertyName, propertyName); }
        }

        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        [Browsable(false)]
        public virtual bool TopicsSpecified
        {
            // An empty Topics list is left out of the XML instead of being written as an empty
            // array.
            get { return Topics.Count > 0; }
            set { }
        }

        [NotNull]
        [XmlArray]
        public ObservableCollection<TopicNode> Topics
        {
            get { return topics; }
            [DelegationMethod]
            set
            {
                // "set_Topics".Substring(4) gives "Topics". Changes to whichever collection is
                // current are re-raised through the TopicsChanged event.
                this.ReplaceCollection(ref topics, value,
                                       (sender, args) => OnTopicsCollectionChanged(args),
                                       MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public virtual bool FeatureClassesSpecified
        {
            get { return FeatureClasses.Count > 0; }
            set { }
        }

        [XmlArray("FeatureClasses")]
        [NotNull]
        public ObservableCollection<FeatureClassNode> FeatureClasses
        {
            get { return featureClasses; }
            [DelegationMethod]
            set
            {
                // Uses the element-name constant instead of the method name. Changes are re-raised
                // through FeatureClassesChanged.
                this.ReplaceCollection(ref featureClasses, value,
                                       (sender, args) => OnFeatureClassesCollectionChanged(args),
                                       FEATURE_CLASSES_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Any change inside the caption element is reported as a change of the Caption property
        /// itself.
        /// </summary>
        void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Caption");
        }

        void OnFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = FeatureClassesChanged;
            if (handler != null) handler(this, e);
        }
        void OnTopicsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            var handler = TopicsChanged;
            if (handler != null) handler(this, e);
        }

        #endregion Public properties

        #region Public Methods

        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public IWithChildren Parent
        {
            get { return parent; }
            // ReplaceParent receives "Parent" as the property name, which it gets from
            // "set_Parent".
            set { this.ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        UpdateVersionNode IWithParent<UpdateVersionNode>.Parent
        {
            // If the parent is not an UpdateVersionNode, for example a TopicNode, the typed view
            // returns null instead of throwing.
            get { return Parent as UpdateVersionNode; }
            set { Parent = value; }
        }

        TopicNode IWithParent<TopicNode>.Parent
        {
            get { return Parent as TopicNode; }
            set { Parent = value; }
        }

        public override bool Delete()
        {
            // A detached node cannot be removed and reports false. Otherwise the parent's
            // DeleteChild overloads remove this node from the matching collection.
            if (Parent == null) return false;
            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            // Any other node kind, including null, sorts before this topic.
            if (!(other is TopicNode))
                return -1;

            return CompareTo((TopicNode)other);
        }

        public override int GetHashCode()
        {
            return string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode();
        }

        public bool Equals([CanBeNull] TopicNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// A null argument gives -1. string.Compare treats a null Name as smaller than any string
        /// and two null names as equal, so "road" and "ROAD" compare as 0.
        /// </summary>
        public int CompareTo([CanBeNull] TopicNode other)
        {
            if (other == null) return -1;

            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Children of any other type are never considered contained; this returns false rather
            // than throwing.
            if (item is TopicNode) return Contains((TopicNode)item);
            if (item is FeatureClassNode) return Contains((FeatureClassNode)item);

            return false;
        }
        [NotNull]
        public System.Collections.ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }
            // IsAssignableFrom lets subclasses of the child types map to the same collection. An
            // unrelated type gets a new empty array, never null.
            if (typeof(TopicNode).IsAssignableFrom(itemType))
            {
                return Topics;
            }
            if (typeof(FeatureClassNode).IsAssignableFrom(itemType))
            {
                return FeatureClasses;
            }
            return new IWithParent[0];
        }
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item is TopicNode)
            {
                return DeleteChild((TopicNode)item);
            }
            if (item is FeatureClassNode)
            {
                return DeleteChild((FeatureClassNode)item);
            }

            // Unlike Contains, an unknown child type is treated as an error here.
            throw new NotSupportedException();
        }
        public bool Contains([NotNull] FeatureClassNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            return FeatureClasses.Contains(item);
        }

        public bool Contains([NotNull] TopicNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return Topics.Contains(item);
        }

        /// <summary>
        /// Returns false when the item is not in the list.
        /// </summary>
        public bool DeleteChild(TopicNode item)
        {
            return Topics.Remove(item);
        }

        public bool DeleteChild(FeatureClassNode item)
        {
            return FeatureClasses.Remove(item);
        }

        #endregion Public Methods

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes that describe a deletion keep their existing name.
            if (Operation == StructureOperation.Delete)
                return;

            // Next(1, 999999) returns a number from 1 to 999998, giving for example "TOPIC_4217".
            // The value passes through the Name setter and its normalization.
            Name = "TOPIC_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }

        public override ValidationResult ValidateNode([CanBeNull] object newDirectParent)
        {
            // The proposed new parent is ignored; a topic is valid as long as its name is not
            // null.
            return ValidateName(Name);
        }

        ValidationResult ValidateName([CanBeNull] string value)
        {
            return ValidateNotNull(value, NAME_ATTRIBUTE_NAME);
        }

     }

    [Serializable]
    [DebuggerDisplay("Index {Name,nq}, Unique = {IsUniqueIndex}, Attr Count = {AttributeNames.Count}")]
    public partial class IndexNode : StructureNode, IWithParent<TableNode>, IWithParent<FeatureClassNode>, IEquatable<string>
    {
        /// <summary>
        /// New indexes are unique by default. A fresh names list is assigned through the setter so
        /// that its change handler is attached.
        /// </summary>
        public IndexNode()
        {
            isUniqueIndex = true;
            AttributeNames = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        /// <summary>
        /// The deserialization path leaves the unique flag and AttributeNames for the base class or
        /// serializer to set.
        /// </summary>
        protected IndexNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has already restored the stored flag; it is not reset here.
        }

        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        [CanBeNull]
        [XmlAttribute("Name")]
        public string Name
        {
            get { return name; }
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
        }

        [XmlAttribute]
        public bool IsUniqueIndex
        {
            get { return isUniqueIndex; }
            // "set_IsUniqueIndex".Substring(4) gives "IsUniqueIndex" as the notified property
            // name.
            set { this.ReplaceValue(ref isUniqueIndex, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool AttributeNamesSpecified
        {
            // The attribute list is left out of the XML for delete operations even when it holds
            // names, as well as when it is empty.
            get { return AttributeNames.Count > 0 && Operation != StructureOperation.Delete; }
            set { }
        }

        [NotNull]
        [XmlArray]
        [XmlArrayItem("AttributeNames", typeof(String))]
        public System.Collections.ObjectModel.ObservableCollection<string> AttributeNames
        {
            get{ return attributeNames; }
            [DelegationMethod]
            set
            {
                var propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                // Adding or removing a name raises PropertyChanged for "AttributeNames" instead of
                // a dedicated collection event.
                this.ReplaceCollection(ref attributeNames, value, (sender, args) => OnPropertyChanged(propertyName), propertyName);
            }
        }

        public override bool Delete()
        {
            // Same rule as for topics: a node without a parent returns false.
            if (Parent == null) return false;
            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            if (!(other is IndexNode))
                return -1;

            return CompareTo((IndexNode)other);
        }

        public override int GetHashCode()
        {
            return string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode();
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public IWithChildren Parent
        {
            get { return parent; }
            set { this.ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        TableNode IWithParent<TableNode>.Parent
        {
            // A parent that is not a TableNode yields null here, and the FeatureClassNode view
            // below works the same way.
            get { return Parent as TableNode; }
            set { Parent = value; }
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get { return Parent as FeatureClassNode; }
            set { Parent = value; }
        }

        #region IEquatable<string> Members

        public bool Equals([CanBeNull] IndexNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Ordering ignores case and culture, just as it does for topics, and a null argument gives
        /// -1.
        /// </summary>
        public int CompareTo([CanBeNull] IndexNode other)
        {
            if (other == null) return -1;

            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool Equals([CanBeNull] String other)
        {
            // Unlike the node comparison, this check against a plain string is ordinal and
            // case-sensitive. An index named "IDX" is not equal to "idx", although it compares
            // equal to an IndexNode named "idx".
            return string.Equals(Name, other);
        }

        #endregion

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            if (Operation == StructureOperation.Delete)
                return;

            // Produces a placeholder such as "INDEX_512", unless the index describes a deletion.
            Name = "INDEX_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
