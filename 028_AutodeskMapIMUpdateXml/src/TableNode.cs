using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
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
	/// <b>- CommonTable.CommonTableName</b> - a name of the referenced common table node.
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
	/// After the source object (table node from the original Cache) is modified to match the changes from the target nodes, all other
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
	/// Name of the table node is the key attribute that provide uniqueness of the table node instance across all
	/// common table nodes in system.
	/// <i>The situation described above can be described in more details with the following example:</i>
	/// <br />
	/// Let's say there is a common table with the name BAR. This table also belongs to many feature class nodes in system.
	/// An automated coordinator update is performed also this table node will be present in the target update version node.
	/// <br />
	/// Let's assume that on the same iteration the renaming of the common table node BAR has been performed on the
	/// client (update server) side. So now this common table node from the initial version will have two counterparts with
	/// the same key attributes in target update version nodes. The first counterpart will be the one with the name BAR
	/// (and it will be the counterpart with Operation = <see cref="StructureOperation.Delete"/>),
	/// the second counterpart will be the one with
	/// the new name "NEWBAR" (and it will be the counterpart with the Operation = <see cref="StructureOperation.Insert"/>).
	/// <br />
	/// Tha means that the update process (if there is no error appears during update) connect to the initial node essentially two
	/// parts operation: delete the node that shares the same key attribute with the initial node and add a new node
	/// with the new key attributes. In case of common table node - it will be essentially delete common table node BAR and create
	/// new common table node with the name NEWBAR.
	/// </content>
	[Serializable]
	[DebuggerDisplay("Table: Name={" + nameof(Name) + "}; Op={" + nameof(Operation) + ",nq}")]
	public class TableNode : StructureNode, IWithParent, IWithChildren, IWithChildren<TableAttributeNode>, IEquatable<string>, IDiff, IOperation, IMerge
	{
		private ObservableCollection<CommonNodeReference> commonTables;
		private ObservableCollection<IndexNode> indexes;
		private ObservableCollection<RowNode> dataRows;
		private ObservableCollection<TableAttributeNode> attributes;
		private UpdateVersionNode parent;
		private const string ATTRIBUTES_ELEMENT_NAME = "Attributes";
		private const string COMMON_TABLES_ELEMENT_NAME = "CommonTables";
		private const string NAME_ATTRIBUTE_NAME = "Name";
		private string name;

		/// <summary>
		/// Each collection is created with this node as owner, so the getters never return null and
		/// the *Specified getters can read Count without a null check.
		/// </summary>
		public TableNode()
		{
			CommonTables = new ObservableCollection<CommonNodeReference>(this);
			Attributes = new ObservableCollection<TableAttributeNode>(this);
			Indexes = new ObservableCollection<IndexNode>(this);
			DataRows = new ObservableCollection<RowNode>(this);
		}

		protected TableNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public event NotifyCollectionChangedEventHandler AttributesCollectionChanged;
		public event NotifyCollectionChangedEventHandler IndexesCollectionChanged;
		public event NotifyCollectionChangedEventHandler DataRowsCollectionChanged;

		/// <summary>
		///     Gets or sets the name of the table.
		/// </summary>
		[CanBeNull]
		[XmlAttribute("Name")]
		[PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
		public string Name
		{
			get { return name; }
			// Values are stored upper-cased through NormalizeToUpper, so a read may differ in case
			// from what was assigned; equality and ordering elsewhere ignore case anyway.
			set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "CommonTables" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="CommonTables" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="CommonTables" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CommonTablesSpecified
		{
			// Drives XmlSerializer: an empty collection writes no CommonTables element at all. The
			// setter must exist for the serializer but ignores its value.
			get { return CommonTables.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets the references to the common tables associated with current table node.
		/// </summary>
		/// <value>
		///     Collection of references to the associated common tables. The collection is never <see langword="null" />.
		/// </value>
		[NotNull, XmlArray("CommonTables")]
		public ObservableCollection<CommonNodeReference> CommonTables
		{
			get { return commonTables; }
			[DelegationMethod]
			set
			{
				// Any change to the reference list is reported only as a property change of the
				// CommonTables element, not through a dedicated collection event as the other
				// three collections are.
				ReplaceCollection(
					ref commonTables,
					value,
					(sender, args) => OnPropertyChanged(COMMON_TABLES_ELEMENT_NAME),
					COMMON_TABLES_ELEMENT_NAME);
			}
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "Attributes" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="Attributes" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="Attributes" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public virtual bool AttributesSpecified
		{
			get { return Attributes.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets the collection of table attributes.
		/// </summary>
		/// <value>Collection of table attributes. The collection is never <see langword="null" />.</value>
		[NotNull, XmlArray("Attributes")]
		public ObservableCollection<TableAttributeNode> Attributes
		{
			get { return attributes; }
			[DelegationMethod]
			set
			{
				ReplaceCollection(
					ref attributes,
					value,
					(sender, args) => OnAttributesCollectionChanged(args),
					ATTRIBUTES_ELEMENT_NAME);
			}
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "Indexes" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="Indexes" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="Indexes" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool IndexesSpecified
		{
			get { return Indexes.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets the collection of table indexes.
		/// </summary>
		/// <value>Collection of table indexes. The collection is never <see langword="null" />.</value>
		[NotNull]
		[XmlArray]
		public ObservableCollection<IndexNode> Indexes
		{
			get { return indexes; }
			[DelegationMethod]
			set
			{
				ReplaceCollection(
					ref indexes,
					value,
					(sender, args) => OnIndexesCollectionChanged(args),
					"Indexes");
			}
		}

		/// <summary>
		///     Gets or sets a flag indicating whether the "DataRows" XML element should be serialized or not.
		/// </summary>
		/// <value>
		///     <see langword="true" /> if <see cref="DataRows" /> collection should be serialized, <see langword="false" /> otherwise.
		/// </value>
		/// <remarks>
		///     The logic behind this property is that if the property is set to <see langword="true" />, then collection
		///     is not-<see langword="null" /> and is not empty. Unless it is explicitly changed by the user.
		/// </remarks>
		/// <seealso cref="DataRows" />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool DataRowsSpecified
		{
			get { return DataRows.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		///     Gets or sets the collection of table data rows.
		/// </summary>
		/// <value>Collection of table data rows. The collection is never <see langword="null" />.</value>
		[NotNull]
		[XmlArray, XmlArrayItem("DataRow")]
		public ObservableCollection<RowNode> DataRows
		{
			get { return dataRows; }
			[DelegationMethod]
			set
			{
				ReplaceCollection(
					ref dataRows,
					value,
					(sender, args) => OnDataRowsCollectionChanged(args),
					"DataRows");
			}
		}

		/// <summary>
		///     Gets primary key attribute nodes.
		/// </summary>
		/// <returns>List of primary key attributes. <see langword="null" /> is never returned.</returns>
		[NotNull]
		public IEnumerable<TableAttributeNode> GetPrimaryKeyNodes()
		{
			// Lazy query over the live collection: it is evaluated on each enumeration, so
			// attributes added later show up in it.
			return Attributes.Where(node => node.IsPrimaryKey);
		}

		/// <summary>
		///     Gets all feature class and table node relations for the top-most update version node.
		/// </summary>
		/// <returns>All relations. <see langword="null" /> is never returned.</returns>
		[NotNull]
		[Obfuscation(Exclude = true)]
		internal IList<RelationInformation> GetAllRelations()
		{
			var relationInformation = new List<RelationInformation>();

			// A table not yet attached under an update version yields an empty list rather than
			// null.
			var updateVersion = GetTopMost<UpdateVersionNode>();

			if (updateVersion == null)
			{
				return relationInformation;
			}

			foreach (var relation in updateVersion.GetAllRelationNodes())
			{
				// Relations with no parent attribute are skipped, since both the owning table name
				// and the column name come from that parent.
				if (relation.Parent != null)
				{
					// The relation's parent is an attribute; its own parent is the owning feature
					// class or table, and any other owner type leaves parentTableName null.
					IWithChildren parent = relation.Parent.Parent;

					string parentTableName = null;
					if (parent is FeatureClassNode)
					{
						parentTableName = ((FeatureClassNode)parent).Name;
					}
					else if (parent is TableNode)
					{
						parentTableName = ((TableNode)parent).Name;
					}

					// A relation is kept when this table either owns it or is the table it points
					// to, so one relation can be listed under two tables. Names compare ignoring
					// case, so "bar" matches stored "BAR".
					if (string.Equals(parentTableName, Name, StringComparison.OrdinalIgnoreCase) ||
						string.Equals(relation.ParentTable, Name, StringComparison.OrdinalIgnoreCase))
					{
						var ri = new RelationInformation(
							parentTableName,
							relation.Parent.Name,
							relation.Parent.Nullable,
							relation.ParentTable,
							relation.ParentColumn,
							relation.RelationType,
							relation.SplitMode,
							relation.MergeMode,
							relation)
						{
							CurrentTableName = Name
						};

						relationInformation.Add(ri);
					}
				}
			}

			// Sorted so callers get a stable order that uses the ordering RelationInformation
			// defines.
			relationInformation.Sort();

			return relationInformation;
		}

		/// <summary>
		///     Raises the <see cref="AttributesCollectionChanged" /> event.
		/// </summary>
		/// <param name="e"><see cref="NotifyCollectionChangedEventArgs" /> that actually stores the arguments of the event.</param>
		private void OnAttributesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			// Copying to a local first keeps a handler removed on another thread from turning into
			// a null call between the check and the invoke.
			var handler = AttributesCollectionChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>
		///     Raises the <see cref="IndexesCollectionChanged" /> event.
		/// </summary>
		/// <param name="e"><see cref="NotifyCollectionChangedEventArgs" /> that actually stores the arguments of the event.</param>
		private void OnIndexesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			var handler = IndexesCollectionChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>
		///     Raises the <see cref="DataRowsCollectionChanged" /> event.
		/// </summary>
		/// <param name="e"><see cref="NotifyCollectionChangedEventArgs" /> that actually stores the arguments of the event.</param>
		private void OnDataRowsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			var handler = DataRowsCollectionChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>
		/// A detached node reports false instead of throwing; otherwise removal and its result are
		/// left to the parent.
		/// </summary>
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
			var structureNode = other as TableNode;
			if (structureNode == null)
			{
				// Any non-table, null included, sorts before this node, so mixed node types never
				// compare equal.
				return -1; // defines non-null object is always greater then the null
			}

			return CompareTo(structureNode);
		}

		public override int GetHashCode()
		{
			// Null and empty names share hash 0. The hash uses the default ordinal comparison,
			// while CompareTo ignores case under the invariant culture.
			return string.IsNullOrEmpty(Name)
				? 0
				: Name.GetHashCode();
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public override bool StripResourcesOnSerialize
		{
			set
			{
				// The flag is pushed to every attribute before the base value is compared, so
				// children get it even when this node's own value is unchanged.
				var tableAttributeNodes = Attributes;
				foreach (TableAttributeNode node in tableAttributeNodes)
				{
					node.StripResourcesOnSerialize = value;
				}

				// The base setter is only called on a real change, which avoids a redundant
				// assignment and whatever notification it raises.
				if (value != base.StripResourcesOnSerialize)
				{
					base.StripResourcesOnSerialize = value;
				}
			}
		}

		[CanBeNull]
		[DelegationMethod]
		public override StructureNode Diff(StructureNode other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			var structureNode = other as TableNode;
			if (structureNode == null)
			{
				// Diff of unlike node types is refused rather than reported as a full difference.
				throw new ArgumentException("Diff works only with another TableNode instance.", "other");
			}

			return Diff(structureNode);
		}

		[CanBeNull]
		public TableNode Diff([NotNull] TableNode other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			// A null result from the base diff means no difference, and it is returned unchanged.
			var tableNode = (TableNode)base.Diff(other);
			if (tableNode == null)
			{
				return tableNode;
			}

			// A diff holding data rows but no attributes would give rows with no column
			// definitions, so the current attributes are copied into it with Operation None,
			// leaving them as context rather than changes.
			if (tableNode.Attributes.Count == 0 && tableNode.DataRows.Count > 0)
			{ // copy attributes from current node
				foreach (TableAttributeNode node in Attributes)
				{
					var attributeNode = (TableAttributeNode)CloneValue(node, StructureOperation.None);
					tableNode.Attributes.Add(attributeNode);
				}
			}

			return tableNode;
		}

		[DelegationMethod]
		public override bool MergeWith(StructureNode other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			var structureNode = other as TableNode;
			if (structureNode == null)
			{
				throw new ArgumentException("MergeWith works only with another TableNode instance.", "other");
			}

			return MergeWith(structureNode);
		}

		/// <summary>
		///     Merges another <see cref="TableNode" /> instance into this one.
		/// </summary>
		/// <param name="other">The value of another node.</param>
		/// <returns>
		///     <see langword="true" /> if the value of any merged attribute has changed because of the action, <see langword="false" /> otherwise.
		/// </returns>
		public bool MergeWith([NotNull] TableNode other)
		{
			// Only the case where one side has no attributes at all is patched. Two non-empty
			// lists of different length go to the base merge untouched.
			if (Attributes.Count != other.Attributes.Count)
			{ // correct base merge logic: merge will handle Operations - so only not empty tables will be added
				TableNode tableToCopyTo = null;
				ICollection<TableAttributeNode> attributes = null;
				// This node is empty, so it receives copies of the other side's attributes before
				// merging.
				if (Attributes.Count == 0)
				{
					attributes = other.Attributes;
					tableToCopyTo = this;
				}
				else if (other.Attributes.Count == 0)
				{
					// The other side is cloned before it is filled, so the caller's instance is
					// never changed; the clone replaces it for the base merge.
					attributes = Attributes;
					tableToCopyTo = (TableNode)other.Clone();
					other = tableToCopyTo;
				}

				if (tableToCopyTo != null)
				{
					foreach (TableAttributeNode node in attributes)
					{
						// Copies are marked None so the merge does not read them as inserts.
						var attributeNode = (TableAttributeNode)CloneValue(node, StructureOperation.None);
						tableToCopyTo.Attributes.Add(attributeNode);
					}
				}
			}

			return base.MergeWith(other);
		}

		public bool Equals(TableNode other)
		{
			return CompareTo(other) == 0;
		}

		public int CompareTo(TableNode other)
		{
			// Same null rule as the override above. Names compare with the invariant culture
			// ignoring case, so "bar" and "BAR" are equal.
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

			if (item is TableAttributeNode)
			{
				return Contains((TableAttributeNode)item);
			}

			if (item is IndexNode)
			{
				return Contains((IndexNode)item);
			}

			if (item is RowNode)
			{
				return Contains((RowNode)item);
			}

			if (item is CommonNodeReference)
			{
				return Contains((CommonNodeReference)item);
			}

			return false;
		}

		[NotNull]
		public System.Collections.ICollection GetCollectionFromType([NotNull] Type itemType)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

			if (typeof(TableAttributeNode).IsAssignableFrom(itemType))
			{
				return Attributes;
			}

			if (typeof(IndexNode).IsAssignableFrom(itemType))
			{
				return Indexes;
			}

			if (typeof(RowNode).IsAssignableFrom(itemType))
			{
				return DataRows;
			}

			if (typeof(CommonNodeReference).IsAssignableFrom(itemType))
			{
				return CommonTables;
			}

			// Unknown child types get an empty read-only array instead of null, so callers can
			// always enumerate the result.
			return new IWithParent[0];
		}

		[DelegationMethod]
		public bool DeleteChild([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			if (item is TableAttributeNode)
			{
				return DeleteChild((TableAttributeNode)item);
			}

			if (item is IndexNode)
			{
				return DeleteChild((IndexNode)item);
			}

			if (item is RowNode)
			{
				return DeleteChild((RowNode)item);
			}

			if (item is CommonNodeReference)
			{
				return DeleteChild((CommonNodeReference)item);
			}

			// Unlike Contains, which answers false for an unknown type, deleting one throws.
			throw new NotSupportedException();
		}

		public bool Contains([NotNull] TableAttributeNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return Attributes.Contains(item);
		}

		public bool Contains([NotNull] RowNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return DataRows.Contains(item);
		}

		public bool Contains([NotNull] IndexNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return Indexes.Contains(item);
		}

		public bool Contains([NotNull] CommonNodeReference item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return CommonTables.Contains(item);
		}

		[DelegationMethod]
		public bool DeleteChild([NotNull] TableAttributeNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return Attributes.Remove(item);
		}

		[DelegationMethod]
		public bool DeleteChild([NotNull] IndexNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return Indexes.Remove(item);
		}

		[DelegationMethod]
		public bool DeleteChild([NotNull] RowNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return DataRows.Remove(item);
		}

		[DelegationMethod]
		public bool DeleteChild([NotNull] CommonNodeReference item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return CommonTables.Remove(item);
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
			// The cast throws InvalidCastException when the parent given through the interface is
			// not an UpdateVersionNode.
			set { Parent = (UpdateVersionNode)value; }
		}

		public bool Equals(string other)
		{
			// Unlike CompareTo, this is an ordinal, case-sensitive match against the stored
			// upper-cased name, so "bar" does not equal a stored "BAR".
			return string.Equals(Name, other);
		}

		/// <summary>
		///     Initializes the node and all its children according the current values.
		/// </summary>
		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();

			// Nodes marked for deletion keep their name so they can still be matched by key.
			if (Operation == StructureOperation.Delete)
			{
				return;
			}

			// Gives a placeholder name from 1 to 999998, for example "TABLE_4711". Two nodes can
			// draw the same number.
			Name = "TABLE_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
		}
	}
}
