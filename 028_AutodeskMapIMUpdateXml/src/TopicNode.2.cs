/*
 * Represents one topic in a tree of update structure nodes that is read from and written to XML.
 * Each topic has a name, a localizable caption and two child collections, holding nested topics
 * and feature classes. Changes to those collections are forwarded as the TopicsChanged and
 * FeatureClassesChanged events. Two topics count as equal when their names match, ignoring case.
 * Deletion is done through the parent, and validation only requires the name to be set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Resources;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	[Serializable]
	[DebuggerDisplay("Topic: Name={Name}; Op={Operation,nq}")]
	public partial class TopicNode : StructureNode, IWithParent, IWithChildren
	{
		/// <summary>
		/// Gives each collection this node as its owner so that both child lists exist before any
		/// property is read, as their NotNull contracts require.
		/// </summary>
		public TopicNode()
		{
			this.FeatureClasses = new ObservableCollection<FeatureClassNode>(this);
			this.Topics = new ObservableCollection<TopicNode>(this);
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one does not create the two collections
		/// itself and leaves all restoring to the base.
		/// </summary>
		protected TopicNode([NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

        #region Events

		public event NotifyCollectionChangedEventHandler TopicsChanged;

		public event NotifyCollectionChangedEventHandler FeatureClassesChanged;

        #endregion
		#region Properties

		/// <summary>
		/// NAME attribute.
		/// </summary>
		[PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
		[CanBeNull]
		[System.Xml.Serialization.XmlAttribute("Name")]
		public string Name {
			get { 
                return this.name; 
            }
			set { 
                // The new value goes through ReplaceValue together with NAME_ATTRIBUTE_NAME and
                // the NormalizeToUpper delegate, rather than being stored directly.
                ReplaceValue<string>(ref this.name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); 
            }
		}

		[System.Obsolete("Only for XML serializer")]
		[System.ComponentModel.Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public bool CaptionSpecified {
			// The XML serializer writes the Caption element only when the caption reports
			// RequiresSerialization. The setter is empty, so the serializer can assign to it
			// without effect.
			get { return this.Caption.RequiresSerialization; }
			set {}
		}
		
		[System.Xml.Serialization.XmlElement]
		[NotNull]
		public ResourceElement Caption {
			get {
                // Creates the caption on first read, so the getter never returns null. Unlike the
                // setter, it passes null as the last argument.
                if (this.caption == null)
                {
                    ReplaceResourceElement(ref this.caption, new ResourceElement { }, Caption_PropertyChanged, "Caption", null);
                }
                return this.caption;
			}
            set
            {
                ReplaceResourceElement(ref this.caption, value, Caption_PropertyChanged, "Caption", "Caption");
            }
		}

		[System.Xml.Serialization.XmlIgnore]
		[System.ComponentModel.Browsable(false)]
		[System.Obsolete("Only for XML serializer")]
		public virtual bool TopicsSpecified
		{
			// An empty Topics list is left out of the XML instead of being written as an empty
			// array.
			get { return Topics.Count > 0; }
			set {}
		}
		
		[NotNull]
		[System.Xml.Serialization.XmlArray]
		public ObservableCollection<TopicNode> Topics {
			get { return this.topics; }
			// Replacing the collection also registers a handler that passes every change to the
			// new list on to TopicsChanged.
			[DelegationMethod] set { ReplaceCollection(ref this.topics, value, (sender, args) => OnTopicsCollectionChanged(args), "Topics"); }
		}

		[System.ComponentModel.Browsable(false)]
		[System.Obsolete("Only for XML serializer")]
		[System.Xml.Serialization.XmlIgnore]
		public virtual bool FeatureClassesSpecified
		{
			get { return FeatureClasses.Count > 0; }
			set {}
		}

		[System.Xml.Serialization.XmlArray("FeatureClasses")]
		[NotNull]
		public ObservableCollection<FeatureClassNode> FeatureClasses
		{
			get { return this.featureClasses; }
			[DelegationMethod] set { ReplaceCollection(ref this.featureClasses, value, (sender, args) => OnFeatureClassesCollectionChanged(args), FEATURE_CLASSES_ELEMENT_NAME); }
		}
	
		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			// Any property change inside the caption element is reported as a change of the
			// Caption property itself.
			OnPropertyChanged("Caption");
		}
		
		private void OnFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			// The handler is copied first, so a subscriber removed between the null check and the
			// call cannot cause a null invocation.
			var handler = FeatureClassesChanged;
			if (handler != null) handler(this, e);
		}

		private void OnTopicsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			var handler = TopicsChanged;
			if (handler != null) handler(this, e);
		}
	
		#endregion
		#region System.Object Overrides

		public override int GetHashCode()
		{
			// A null or empty name hashes to 0.
			return string.IsNullOrEmpty(this.Name) ? 0 : this.Name.GetHashCode();
		}

		#endregion
		#region IWithParent Implementation

		[System.ComponentModel.Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public IWithChildren Parent {
			get { return this.parent; }
			set { this.ReplaceParent(ref this.parent, value, "Parent"); }
		}

		UpdateVersionNode IWithParent<UpdateVersionNode>.Parent
		{
			// If the parent is of another type, these explicit views return null. Setting either
			// one assigns the general Parent.
			get { return this.Parent as UpdateVersionNode; }
			set { this.Parent = value; }
		}

		TopicNode IWithParent<TopicNode>.Parent
		{
			get { return this.Parent as TopicNode; }
			set { this.Parent = value; }
		}
		
		public override bool Delete()
		{
			// A node with no parent cannot remove itself and returns false.
			if (Parent == null) return false;
			return Parent.DeleteChild(this);
		}

		#endregion
		#region IComparable Implementation

		public override int CompareTo(StructureNode other)
		{
			// Any node that is not a topic gets -1, so this topic sorts before it.
			var otherTopic = other as TopicNode;
			if (otherTopic == null) return -1;
			return CompareTo(otherTopic);
		}
		
		#endregion
		#region IEquatable<TopicNode> Implementation

	    public bool Equals([CanBeNull] TopicNode other)
		{
			return CompareTo(other) == 0;
		}
		
		#endregion
		#region IComparable<TopicNode> Implementation

	    public int CompareTo([CanBeNull] TopicNode other)
		{
			// Names are compared with the invariant culture, ignoring case. For example, "Roads"
			// and "ROADS" give 0, which makes Equals true.
			if (other == null) return -1;
			return String.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
		}

		#endregion
		#region IWithChildren Implementation

		public bool Contains([NotNull] IWithParent item)
		{
			if (item == null) throw new ArgumentNullException("item");
			// Dispatches on the runtime type. Items that are neither topics nor feature classes
			// are never contained and give false.
			if (item is TopicNode) return Contains((TopicNode) item);
			if (item is FeatureClassNode) return Contains((FeatureClassNode) item);
			return false;
		}

		[NotNull]
		public System.Collections.ICollection GetCollectionFromType([NotNull] Type itemType)
		{
			if (itemType == null) throw new ArgumentNullException("itemType");
			// IsAssignableFrom maps subclasses to the same list. An unknown type gets an empty
			// array instead of null.
			if (typeof(TopicNode).IsAssignableFrom(itemType)) return this.Topics;
			if (typeof(FeatureClassNode).IsAssignableFrom(itemType)) return this.FeatureClasses;
			return new IWithParent[0];
		}

		public bool DeleteChild([NotNull] IWithParent item)
		{
			if (item == null) throw new ArgumentNullException("item");
			if (item is TopicNode) return DeleteChild((TopicNode) item);
			if (item is FeatureClassNode) return DeleteChild((FeatureClassNode) item);
			// Unlike Contains, an unsupported item type throws here instead of returning false.
			throw new NotSupportedException();
		}

		public bool Contains([NotNull] FeatureClassNode item)
		{
			if (item == null) throw new ArgumentNullException("item");
			return this.FeatureClasses.Contains(item);
		}

		public bool Contains([NotNull] TopicNode item)
		{
			if (item == null) throw new ArgumentNullException("item");
			return this.Topics.Contains(item);
		}

		public bool DeleteChild(TopicNode item)
		{
			// Returns false when the item is not in the list.
			return this.Topics.Remove(item);
		}

		public bool DeleteChild(FeatureClassNode item)
		{
			return this.FeatureClasses.Remove(item);
		}

		#endregion
		#region ISupportInitialize Implementation

		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();
			// Nodes marked for deletion keep their name. Any other node gets a random name such as
			// "TOPIC_4821", drawn from 1 to 999998, since the upper bound of Next is exclusive.
			if (this.Operation == StructureOperation.Delete) return;
			this.Name = "TOPIC_" + randomGeneratorForDefaultValues.Next(1, 999999);
		}

		#endregion
		#region INodeValidation Implementation

		public override ValidationResult ValidateNode([CanBeNull] object newDirectParent)
		{
			// The name check is the only rule applied, and newDirectParent is not used.
			return ValidateName(this.Name);
		}

        #region Validations

        private ValidationResult ValidateName([CanBeNull] string value)
        {
            return ValidateNotNull(value, NAME_ATTRIBUTE_NAME);
        }
    
        #endregion

        #endregion
	}
}
