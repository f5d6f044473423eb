using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Autodesk.Map.IM.Exception;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <content type="remarks">
	/// <b>Node attributes that might change during update process:</b>
	/// <br />
	/// <b>- Name</b> - name that identifies the node.
	/// <br />
	/// <b>- Caption.DefaultValue</b> - a localized formatted text.
	/// <br />
	/// <br />
	/// <b>Response to change of a non-key attribute:</b>
	/// <br />
	/// The node is updated. All object references to this node remain valid.
	/// <br />
	/// <br />
	/// <b>Response to change of the key attribute:</b>
	/// <br />
	/// The update process will recognize this change as node deletion followed by the creation of a new node with
	/// some additional modifications.
	/// <br />
	/// After the source object (topology node from the original Cache) is modified to match the changes from the target nodes, all other
	/// operations (that were dependent on that key) will require update too in order to be valid.
	/// <br />
	/// If the update process has been completed successfully, all object references of the source node become
	/// invalid and should not be used afterwards. They can be removed from the collections they are part of,
	/// or the reference to them can be replaced with the reference to a newly created node in the particular collection.
	/// <br />
	/// A property that reflects the node's parent must be updated in a proper way (a new parent can be set if the
	/// node has been added to the collection of the new parent's children, or this reference can be removed at all if
	/// the node's parent is now null).
	/// <i>One possible scenario is described in the description of the <see cref="TopicNode.Name" /> property.</i>
	/// <br />
	/// Name of the topology node is the key attribute that provide uniqueness of the topology node instance inside the system database.
	/// <br />
	/// <i>The situation described above can be described in more details with the following example:</i>
	/// <br />
	/// Let's say there is a topology type node that has the name "MyFirstTopologyType". An automated
	/// coordinator update is performed also this node will be
	/// present in the target update version node.
	/// <br />
	/// Let's assume that on the same iteration the renaming of the topology type node "MyFirstTopologyType" has been performed
	/// on the client (update server) side. So now topology type node from the initial version will have two
	/// counterparts with the same key attribute in target update version nodes. The first counterpart will be the one with
	/// the name "MyFirstTopologyType" (and it will be the counterpart with
	/// Operation = <see cref="StructureOperation.Delete"/>), the second counterpart will be the one with
	/// the new name "MyNewTopology" (and it will be the counterpart with the Operation = <see cref="StructureOperation.Insert"/>).
	/// <br />
	/// Tha means that the update process (if there is no error appears during update) connect to the initial node essentially two
	/// parts operation: delete the node that shares the same key attribute with the initial node and add a new node
	/// with the new key attributes. In our example, this means deletion of the topology type node with the name
	/// "MyFirstTopologyType" and creation of the new topology node with the name "MyNewTopology".
	/// </content>
	[Serializable]
	[DebuggerDisplay("Topology: Name={" + nameof(Name) + "}; Op={" + nameof(Operation) + ",nq}")]
	public abstract class TopologyNode : StructureNode, IWithParent
	{
		private ResourceElement caption;
		private UpdateVersionNode parent;
		private const string NAME_ATTRIBUTE_NAME = "Name";
		private string name;

		/// <summary>
		/// Abstract: concrete topology kinds derive from this and inherit its name, caption and
		/// parent handling.
		/// </summary>
		protected TopologyNode()
		{
		}

		protected TopologyNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		///     Gets or sets the name of topology.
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
			// Stored upper-cased, and unique per node type.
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
			// Serialized only when the caption itself reports content worth writing.
			get { return Caption.RequiresSerialization; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets the caption for the topology in Fusion.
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
				// Lazy creation with a null change name, so reading the caption raises no change.
				if (caption == null)
				{
					ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, "Caption", null);
				}
				return caption;
			}
			set { ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, "Caption", "Caption"); }
		}

		public override bool Delete()
		{
			// A detached topology cannot be deleted and returns false.
			if (Parent == null)
			{
				return false;
			}

			return Parent.DeleteChild(this);
		}

		public override int GetHashCode()
		{
			// Null and empty names both hash to 0.
			return string.IsNullOrEmpty(Name)
				? 0
				: Name.GetHashCode();
		}

		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			// Caption edits surface as a change of this node's Caption property.
			OnPropertyChanged("Caption");
		}

		/// <summary>
		///     Gets or sets the parent node.
		/// </summary>
		/// <remarks>
		///     Existing value can be <see langword="null" />.
		/// </remarks>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public UpdateVersionNode Parent
		{
			get { return parent; }
			set { ReplaceParent(ref parent, value, "Parent"); }
		}

		IWithChildren IWithParent.Parent
		{
			get { return Parent; }
			// Setting a parent that is not an UpdateVersionNode through the interface throws
			// InvalidCastException.
			set { Parent = (UpdateVersionNode)value; }
		}
	}
}
