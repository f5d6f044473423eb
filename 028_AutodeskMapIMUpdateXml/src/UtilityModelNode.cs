using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc;
using JetBrains.Annotations;
using System.Collections.Specialized;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using System.Xml.Serialization;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// This class represents an updater utility model node, which stores the data necessary to create
	/// the utility model during the update.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("UtilityModel: Name={Name}; Op={Operation,nq}")]
	public partial class UtilityModelNode : StructureNode, IWithParent
	{
		private ResourceElement topologyCaption;
		private System.Collections.ObjectModel.ObservableCollection<string> lineAttrFcNames;
		private System.Collections.ObjectModel.ObservableCollection<string> pointAttrFcNames;
		private UpdateVersionNode parent;
		private const string NAME_ATTRIBUTE_NAME = "Name";
		private double defaultPointSnap = 0.05;
		private string lineFcName;
		private string name;
		private string pointFcName;
		private string topologyName;

		/// <summary>
		/// Element name passed to change notification for LineFcName; it differs from the other
		/// properties, which pass a literal.
		/// </summary>
		private const string LINE_FC_NAME_ELEMENT_NAME = "LineFcName";

		/// <summary>
		/// Initializes a new instance of the <see cref="UtilityModelNode"/> class.
		/// </summary>
		public UtilityModelNode()
		{
			// The field initializer holds the same value, so that a node built by either path starts
			// with the same snap default of 0.05.
			defaultPointSnap = 0.05;
			// Both collections exist before any caller or the XML serializer touches them; the
			// Specified getters read Count and would fail on null.
			LineAttrFcNames = new System.Collections.ObjectModel.ObservableCollection<string>();
			PointAttrFcNames = new System.Collections.ObjectModel.ObservableCollection<string>();
		}

		/// <summary>
		/// Serialization constructor.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		[UsedImplicitly]
		protected UtilityModelNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// This path does not create the attribute collections; the snap default comes from the
			// field initializer, which runs before the base constructor restores the stored values.
		}

		/// <summary>
		/// Gets or sets the name of the utility model.
		/// </summary>
		/// <value>The name.</value>
		[CanBeNull]
		[XmlAttribute("Name")]
		[PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
		public string Name
		{
			get { return name; }
			set
			{
				// Names are normalized to upper case on assignment, so "water" is stored as
				// "WATER".
				ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
			}
		}

		/// <summary>
		/// Gets or sets the default point snap.
		/// </summary>
		/// <value>The default point snap.</value>
		[XmlAttribute]
		public double DefaultPointSnap
		{
			get { return defaultPointSnap; }
			set
			{
				this.ReplaceValue(ref defaultPointSnap, value, "DefaultPointSnap");
			}
		}

		/// <summary>
		/// Gets or sets the name of the feature class containing the line features of the utility.
		/// </summary>
		/// <value>The name of the line feature class.</value>
		[CanBeNull]
		[XmlAttribute]
		public string LineFcName
		{
			get { return lineFcName; }
			set
			{
				ReplaceValue(ref lineFcName, value, LINE_FC_NAME_ELEMENT_NAME, NormalizeToUpper);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="LineAttrFcNames"/> element is specified which means it has none zero elements.
		/// Used only for XML serialization.
		/// </summary>
		/// <remarks>Do not use, only the XML serializer needs this property.</remarks>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool LineAttrFcNamesSpecified
		{
			// The XML serializer omits the array when this is false, so empty lists and deleted
			// nodes write no LineAttrFcNames element.
			get { return LineAttrFcNames.Count > 0 && Operation != StructureOperation.Delete; }
			// Empty setter exists only because the serializer pattern expects a settable Specified
			// property.
			set { }
		}

		/// <summary>
		/// Gets or sets the names of feature classes containing the attribute data of the utility's line features.
		/// </summary>
		/// <value>The names of the line attribute feature classes.</value>
		[NotNull]
		[XmlArray]
		[XmlArrayItem("FeatureClass")]
		public System.Collections.ObjectModel.ObservableCollection<string> LineAttrFcNames
		{
			get { return lineAttrFcNames; }
			[DelegationMethod]
			set
			{
				// Replacing the collection moves the change handler to the new instance, so item
				// edits keep raising LineAttrFcNames changes.
				ReplaceCollection(ref lineAttrFcNames, value, OnLineAttrFcNamesChanged, "LineAttrFcNames");
			}
		}

		/// <summary>
		/// Gets or sets the name of the feature class containing the point features of the utility.
		/// </summary>
		/// <value>The name of the point feature class.</value>
		[CanBeNull]
		[XmlAttribute]
		public string PointFcName
		{
			get { return pointFcName; }
			set
			{
				ReplaceValue(ref pointFcName, value, "PointFcName", NormalizeToUpper);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="PointAttrFcNames"/> element is specified which means it has none zero elements.
		/// </summary>
		/// <remarks>Do not use, only the XML serializer needs this property.</remarks>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool PointAttrFcNamesSpecified
		{
			// Same rule as the line list: nothing is written when empty or when the node is being
			// deleted.
			get { return PointAttrFcNames.Count > 0 && Operation != StructureOperation.Delete; }
			set { }
		}

		/// <summary>
		/// Gets the names of feature classes containing the attribute data of the utility's point features.
		/// </summary>
		/// <value>The names of the point attribute feature classes.</value>
		[NotNull]
		[XmlArray]
		[XmlArrayItem("FeatureClass")]
		public System.Collections.ObjectModel.ObservableCollection<string> PointAttrFcNames
		{
			get { return pointAttrFcNames; }
			[DelegationMethod]
			set
			{
				// Keeps item-level changes of the new collection forwarded as a PointAttrFcNames
				// property change.
				ReplaceCollection(ref pointAttrFcNames, value, OnPointAttrFcNamesChanged, "PointAttrFcNames");
			}
		}

		/// <summary>
		/// Gets or sets the name of the topology which contains the utility's features.
		/// </summary>
		/// <value>The name of the topology.</value>
		[CanBeNull]
		[XmlAttribute]
		public string TopologyName
		{
			get { return topologyName; }
			set
			{
				ReplaceValue(ref topologyName, value, "TopologyName", NormalizeToUpper);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the topology caption is specified.
		/// </summary>
		/// <remarks>Do not use, only the XML serializer needs this method.</remarks>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool TopologyCaptionSpecified
		{
			// The caption element is written only when the resource element reports it needs
			// serialization.
			get { return TopologyCaption.RequiresSerialization; }
			set { }
		}

		/// <summary>
		/// Gets or sets the caption of the topology.
		/// </summary>
		/// <value>The topology caption.</value>
		[NotNull]
		[XmlElement]
		public ResourceElement TopologyCaption
		{
			get
			{
				// Created lazily so the getter never returns null, matching the NotNull contract;
				// the null last argument raises no property change for this implicit creation.
				if (topologyCaption == null)
				{
					ReplaceResourceElement(ref topologyCaption,
					                       new ResourceElement(),
					                       TopologyCaption_PropertyChanged,
					                       "TopologyCaption",
					                       null);
				}
				return topologyCaption;
			}
			set
			{
				ReplaceResourceElement(ref topologyCaption,
				                       value,
				                       TopologyCaption_PropertyChanged,
				                       "TopologyCaption",
				                       "TopologyCaption");
			}
		}

		/// <summary>
		/// Handles the property changed event of the topology caption to foward it.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void TopologyCaption_PropertyChanged([NotNull] object sender,
		                                             [NotNull] PropertyChangedEventArgs e)
		{
			// Forwards any inner caption change as a change of the whole TopologyCaption property.
			OnPropertyChanged("TopologyCaption");
		}

		/// <summary>
		/// Deletes the node from the <see cref="UpdateVersionNode"/> instance which owns it.
		/// </summary>
		/// <returns><c>true</c> if the node was found as a child and was deleted; otherwise <c>false</c></returns>
		public override bool Delete()
		{
			// A node without an owner cannot be removed and reports false.
			if (Parent == null)
			{
				return false;
			}
			return Parent.DeleteChild(this);
		}

		/// <summary>
		/// Compares the current <see cref="UtilityModelNode"/> to the <paramref name="other"/> <see cref="StructureNode"/>
		/// </summary>
		/// <param name="other">The other <see cref="StructureNode"/> to compare against.</param>
		/// <returns>
		/// A sort order that indicates the relative position of this instance and the <paramref name="other"/> instance.<br/>
		/// Less than zero: This node is considered 'less than' the <paramref name="other"/> instance.<br/>
		/// Zero: This node is equal to <paramref name="other"/> instance.<br/>
		/// Greater than zero: This node is considered 'greater than' the <paramref name="other"/> instance.
		/// </returns>
		public override int CompareTo(StructureNode other)
		{
			// Any node of another type sorts after this one.
			var updateVersionNode = other as UtilityModelNode;
			if (updateVersionNode == null)
			{
				return -1;
			}
			return CompareTo(updateVersionNode);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Null and empty names share hash 0.
			if (string.IsNullOrEmpty(Name))
			{
				// Equality compares names case-insensitively, so a culture-sensitive hash could
				// still differ for names that compare equal.
				return 0;
			}
			return Name.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object is equal to the current object; otherwise, false.
		/// </returns>
		public bool Equals([CanBeNull] UtilityModelNode other)
		{
			// Null is never equal, because CompareTo returns -1 for null.
			return CompareTo(other) == 0;
		}

		/// <summary>
		/// Compares the <see cref="UtilityModelNode"/> to another <see cref="UtilityModelNode"/>.
		/// </summary>
		/// <param name="other">The other node.</param>
		/// <returns>
		/// A value indicating the relative sort order.<br/>
		/// <br/>
		/// Zero: The nodes are equal.<br/>
		/// Less than zero: Node is less than <paramref name="other"/>.<br/>
		/// Greater than zero: Node is greater than <paramref name="other"/>.
		/// </returns>
		public int CompareTo([CanBeNull] UtilityModelNode other)
		{
			if (other == null)
			{
				return -1;
			}
			// Ordering and equality ignore case, so "Water" and "WATER" are the same utility
			// model.
			return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Gets or sets the <see cref="UpdateVersionNode"/> instance which owns this node.
		/// </summary>
		/// <value>
		/// The parent.
		/// </value>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public UpdateVersionNode Parent
		{
			get { return parent; }
			set
			{
				this.ReplaceParent(ref parent, value, "Parent");
			}
		}

		IWithChildren IWithParent.Parent
		{
			get { return Parent; }
			// The cast throws if a parent other than an UpdateVersionNode is assigned through the
			// interface.
			set { Parent = (UpdateVersionNode) value; }
		}


		/// <summary>
		/// Calls <see cref="XmlUpdateNode.InitWithValidatingValues"/>, which creates new instances for every value that needs to be specified.
		/// In addition, creates default values for all properties which can be automatically generated.<br/>
		/// <br/>
		/// The name will be generated using a <see cref="Random"/> instance.<br/>
		/// The <see cref="TopologyName"/> will be set to the new <see cref="Name"/>.
		/// </summary>
		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();

			// Deleted nodes keep only the base values; no name is generated for them.
			if (Operation == StructureOperation.Delete)
			{
				return;
			}

			// Example result: "UTILITY_42817". The number lies in 1..999998 because the upper
			// bound of Next is exclusive.
			Name = "UTILITY_" + randomGeneratorForDefaultValues.Next(1, 999999);
			// Reads back the normalized Name so both values match.
			TopologyName = Name;
		}

		private void OnLineAttrFcNamesChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			OnPropertyChanged("LineAttrFcNames");
		}

		private void OnPointAttrFcNamesChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			OnPropertyChanged("PointAttrFcNames");
		}
	}
}
