using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <content type="remarks">
	///		<b>Node attributes that might change during update process:</b>
	///		<br/>
	///		<b>- Name</b>	- name that identifies the node.
	///		<br/>
	///		<b>- Caption.DefaultValue</b>	- a localized formatted text.
	///		<br/>
	///		<br/>
	///		<b>Response to change of a non-key attribute:</b>
	///		<br/>
	///		The node is updated. All object references to this node remain valid.
	///		<br/>
	///		<br/>
	///		<b>Response to change of the key attribute:</b>
	///		<br/>
	///		The update process will recognize this change as node deletion followed by the creation of a new node with
	///		some additional modifications.
	///		<br/>
	///		After the source object (topic node from the original Cache) is modified to match the changes from the target nodes, all other
	///		operations (that were dependent on that key) will require update too in order to be valid.
	///		<br/>
	///		If the update process has been completed successfully, all object references of the source node become
	///		invalid and should not be used afterwards. They can be removed from the collections they are part of,
	///		or the reference to them can be replaced with the reference to a newly created node in the particular collection.
	///		<br/>
	///		Name of the topic node is the key attribute that provide uniqueness of the topic node instance inside its parent node.
	///		<br/>
	///		<i>The situation described above can be described in more details with the following example:</i>
	///		<br/>
	///		Let's say there is a parent topic node that has two child topic nodes. The first child topic node has a name
	///		"FOO" and the second one - "BAR". An automated coordinator update is performed also both these nodes will be
	///		present in the target update version node.
	///		<br/>
	///		Let's assume that on the same iteration the renaming of the second child topic node ("BAR") has been performed
	///		on the client (update server) side. So now second child node from the initial version will have two
	///		counterparts with the same key attribute in target update version nodes (thanks to hierarchical structure of
	///		the update nodes). The first counterpart will be the one with the name BAR (and it will be the counterpart with
	///		Operation = <see cref="StructureOperation.Delete"/>), the second counterpart will be the one with
	///		the new name "NEWBAR" (and it will be the counterpart with the Operation = <see cref="StructureOperation.Insert"/>).
	///		<br/>
	///		Tha means that the update process (if there is no error appears during update) connect to the initial node essentially two
	///		parts operation: delete the node that shares the same key attribute with the initial node and add a new node
	///		with the new key attributes. In our example - this means deletion of the child topic node with the name "BAR" and
	///		creation of the new child topic node with the name "NEWBAR" in the initial topic node ("FOO").
	/// </content>
	[Serializable]
	[DebuggerDisplay("Topic: Name={" + nameof(Name) + "}; Op={" + nameof(Operation) + ",nq}")]
	public class TopicNode : StructureNode, IWithParent, IWithParent<UpdateVersionNode>, IWithParent<TopicNode>, IWithChildren
	{
		private IWithChildren parent;
		private ObservableCollection<FeatureClassNode> featureClasses;
		private ObservableCollection<TopicNode> topics;
		private ResourceElement caption;
		private const string FEATURE_CLASSES_ELEMENT_NAME = "FeatureClasses";
		private const string NAME_ATTRIBUTE_NAME = "Name";
		private string name;

		/// <summary>
		/// Both child collections are owned by this topic, so they are never null.
		/// </summary>
		public TopicNode()
		{
			FeatureClasses = new ObservableCollection<FeatureClassNode>(this);
			Topics = new ObservableCollection<TopicNode>(this);
		}

		protected TopicNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public event NotifyCollectionChangedEventHandler TopicsChanged;
		public event NotifyCollectionChangedEventHandler FeatureClassesChanged;

		/// <summary>
		///     Gets or sets the name.
		/// </summary>
		/// <remarks>
		///     Cannot be <see langword="null" />.
		/// </remarks>
		[CanBeNull]
		[XmlAttribute("Name")]
		[PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
		public string Name
		{
			get { return name; }
			// The name is stored upper-cased; siblings compare it ignoring case.
			set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "Caption" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="Caption" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="Caption" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CaptionSpecified
		{
			// Unlike the collection flags, this depends on the caption's own RequiresSerialization
			// rather than a count.
			get { return Caption.RequiresSerialization; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets the caption for the topic in Fusion.
		/// </summary>
		/// <remarks>
		///     Cannot be <see langword="null" />.
		/// </remarks>
		[NotNull]
		[XmlElement]
		public ResourceElement Caption
		{
			get
			{
				// The caption is created on first read with no change notification name, so a
				// plain read never looks like a user edit.
				if (caption == null)
				{
					ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, "Caption", null);
				}
				return caption;
			}
			// An assignment reports "Caption" as changed, where the lazy creation above reports
			// nothing.
			set { ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, "Caption", "Caption"); }
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "Topics" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="Topics" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="Topics" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public virtual bool TopicsSpecified
		{
			get { return Topics.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets collection of child topics.
		/// </summary>
		/// <value>
		///     Collection of the child topic nodes. This collection is never <see langword="null" />.
		/// </value>
		[NotNull]
		[XmlArray]
		public ObservableCollection<TopicNode> Topics
		{
			get { return topics; }
			[DelegationMethod]
			set
			{
				ReplaceCollection(
					ref topics,
					value,
					(sender, args) => OnTopicsCollectionChanged(args),
					"Topics");
			}
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "FeatureClasses" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="FeatureClasses" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="FeatureClasses" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public virtual bool FeatureClassesSpecified
		{
			get { return FeatureClasses.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets collection of child feature classes.
		/// </summary>
		/// <value>
		///     Collection of the child feature classes nodes. This collection is never <see langword="null" />.
		/// </value>
		[NotNull]
		[XmlArray("FeatureClasses")]
		public ObservableCollection<FeatureClassNode> FeatureClasses
		{
			get { return featureClasses; }
			[DelegationMethod]
			set
			{
				ReplaceCollection(
					ref featureClasses,
					value,
					(sender, args) => OnFeatureClassesCollectionChanged(args),
					FEATURE_CLASSES_ELEMENT_NAME);
			}
		}

		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			// Edits inside the caption are passed on as a change of this node's Caption property.
			OnPropertyChanged("Caption");
		}

		/// <summary>
		///     Raises the <see cref="FeatureClassesChanged" /> event.
		/// </summary>
		/// <param name="e"><see cref="NotifyCollectionChangedEventArgs" /> that actually stores the arguments of the event.</param>
		private void OnFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			var handler = FeatureClassesChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>
		///     Raises the <see cref="TopicsChanged" /> event.
		/// </summary>
		/// <param name="e"><see cref="NotifyCollectionChangedEventArgs" /> that actually stores the arguments of the event.</param>
		private void OnTopicsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			var handler = TopicsChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>
		///     Gets or sets the parent structure node.
		/// </summary>
		/// <remarks>
		///     Existing value can't be <see langword="null" />.
		///     In case of foundation objects the parent node of them: Table node that has the Name = Topology_Types.
		///     In case of pure topic node (beyond foundation) the parent node is:
		///     <see cref="UpdateVersionNode" /> as TopLevelTopicParentNode,
		///     <see cref="TopicNode" />.
		/// </remarks>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public IWithChildren Parent
		{
			// The parent may be an UpdateVersionNode or another TopicNode; the typed views below
			// return null when it is the other kind.
			get { return parent; }
			set { ReplaceParent(ref parent, value, "Parent"); }
		}

		UpdateVersionNode IWithParent<UpdateVersionNode>.Parent
		{
			get { return Parent as UpdateVersionNode; }
			// Through this interface a null or an UpdateVersionNode can be set, replacing any
			// topic parent.
			set { Parent = value; }
		}

		TopicNode IWithParent<TopicNode>.Parent
		{
			get { return Parent as TopicNode; }
			set { Parent = value; }
		}

		public override bool Delete()
		{
			if (Parent == null)
			{
				return false;
			}

			return Parent.DeleteChild(this);
		}

		public override int CompareTo(StructureNode other)
		{
			var structureNode = other as TopicNode;
			if (structureNode == null)
			{
				// Any non-topic, null included, sorts before this node.
				return -1; // defines non-null object is always greater then the null
			}

			return CompareTo(structureNode);
		}

		public override int GetHashCode()
		{
			// The hash uses the default ordinal comparison while equality ignores case.
			return string.IsNullOrEmpty(Name)
						? 0
						: Name.GetHashCode();
		}

		public bool Equals(TopicNode other)
		{
			return CompareTo(other) == 0;
		}

		public int CompareTo(TopicNode other)
		{
			// Names compare with the invariant culture ignoring case.
			return other == null
						? -1  // defines non-null object is always greater then the null
						: string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
		}

		public bool Contains([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			if (item is TopicNode)
			{
				return Contains((TopicNode)item);
			}

			if (item is FeatureClassNode)
			{
				return Contains((FeatureClassNode)item);
			}

			// Unknown child types are reported as absent, while DeleteChild throws for them.
			return false;
		}

		[NotNull]
		public System.Collections.ICollection GetCollectionFromType([NotNull] Type itemType)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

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

			// Any other child type cannot be deleted from a topic.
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
		/// A null item is not checked here; it goes straight to the collection's Remove.
		/// </summary>
		public bool DeleteChild(TopicNode item)
		{
			return Topics.Remove(item);
		}

		public bool DeleteChild(FeatureClassNode item)
		{
			return FeatureClasses.Remove(item);
		}

		/// <summary>
		///     Initializes the node and all its children according the current values.
		/// </summary>
		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();

			if (Operation == StructureOperation.Delete)
			{
				return;
			}

			// Placeholder name from 1 to 999998, for example "TOPIC_12". Collisions are possible.
			Name = "TOPIC_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
		}

		public override ValidationResult ValidateNode(object newDirectParent)
		{
			// Only the name is checked; the proposed new parent is not used.
			return ValidateName(Name);
		}

		private ValidationResult ValidateName(string value)
		{
			return ValidateNotNull(value, NAME_ATTRIBUTE_NAME);
		}
	}
}
