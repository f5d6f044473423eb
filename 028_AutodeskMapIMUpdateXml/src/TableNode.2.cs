using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Implementation of table node.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Table: Name={Name}; Op={Operation,nq}")]
    public partial class TableNode : StructureNode, IWithParent, IWithChildren, IEquatable<string>, IDiff, IMerge, IOperation
    {
        /// <summary>
        /// Default ctor.
        /// </summary>
        public TableNode()
        {
            // Each collection is created with this table as its owner, so the XML deserializer
            // appends into ready instances and the Specified getters never meet a null collection.
            CommonTables = new ObservableCollection<CommonNodeReference>(this);
            Attributes = new ObservableCollection<TableAttributeNode>(this);
            Indexes = new ObservableCollection<IndexNode>(this);
            DataRows = new ObservableCollection<RowNode>(this);
        }

        /// <summary>
        /// Constructor used on deserialization process (called by .NET framework itself).
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TableNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Raised when <see cref="Attributes"/> or any of it childs is changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler AttributesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="Indexes"/> or any of it childs is changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler IndexesCollectionChanged;

        /// <summary>
        /// Raised when <see cref="DataRows"/> or any of it childs is changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler DataRowsCollectionChanged;

        /// <summary>
        /// Real name of feature class to create eventually in database.
        /// This name must be unique among all objects (tables, feature classes, views)
        /// in whole database.
        /// </summary>
        [PrimaryKeyProperty(Autodesk.Map.IM.Data.UniqueConstraintType.GlobalUniqueObjectName)]
        [XmlAttribute("Name")]
        [CanBeNull]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // The stored name is normalized to upper case, so the getter may return a
                // different casing than was assigned; comparisons elsewhere ignore case.
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Serialization compatibility for <see cref="CommonTables"/> property.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool CommonTablesSpecified
        {
            get
            {
                // The XML serializer reads this Specified flag and writes no empty CommonTables
                // element when the list has no items; the setter ignores what the deserializer
                // passes.
                return CommonTables.Count > 0;
            }

            set
            { }
        }

        /// <summary>
        /// The list of common tables to be used.
        /// </summary>
        [NotNull]
        [XmlArray("CommonTables")]
        public ObservableCollection<CommonNodeReference> CommonTables
        {
            get
            {
                return commonTables;
            }

            [DelegationMethod]
            set
            {
                // Changes to common table references are reported only as a generic property
                // change, not through a dedicated collection event.
                ReplaceCollection(ref commonTables, value, (sender, args) => OnPropertyChanged(COMMON_TABLES_ELEMENT_NAME), COMMON_TABLES_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Serialization compatibility for <see cref="Attributes"/> property.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public virtual bool AttributesSpecified
        {
            get
            {
                // An empty attribute list writes no Attributes element, which keeps the XML short;
                // the value set on deserialization is ignored.
                return Attributes.Count > 0;
            }

            set
            { }
        }

        /// <summary>
        /// The collection of attributes stored in this table.
        /// </summary>
        [NotNull]
        [XmlArray("Attributes")]
        public ObservableCollection<TableAttributeNode> Attributes
        {
            get
            {
                return attributes;
            }

            [DelegationMethod]
            set
            {
                // Replacing the collection rewires the change handler, so
                // AttributesCollectionChanged keeps firing for the new list as it did for the old
                // one.
                ReplaceCollection(ref attributes, value, (sender, args) => OnAttributesCollectionChanged(args), ATTRIBUTES_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Serialization compatibility for <see cref="Indexes"/> property.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool IndexesSpecified
        {
            get
            {
                return Indexes.Count > 0;
            }

            set
            { }
        }

        /// <summary>
        /// The collection of indexes to add to target table.
        /// Each index could contain several subindexes
        /// over different attributes of this table.
        /// </summary>
        [NotNull]
        [XmlArray]
        public ObservableCollection<IndexNode> Indexes
        {
            get
            {
                return indexes;
            }

            [DelegationMethod]
            set
            {
                // The property name is derived from the setter's own method name by cutting the
                // four-character "set_" prefix, giving "Indexes"; renaming the property changes
                // the reported name.
                ReplaceCollection(ref indexes, value, (sender, args) => OnIndexesCollectionChanged(args), MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Serialization compatibility for <see cref="DataRows"/> property.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool DataRowsSpecified
        {
            get
            {
                return DataRows.Count > 0;
            }

            set
            { }
        }

        /// <summary>
        /// Collection of static data rows for this table.
        /// </summary>
        [NotNull]
        [XmlArray]
        [XmlArrayItem("DataRow")]
        public ObservableCollection<RowNode> DataRows
        {
            get
            {
                return dataRows;
            }

            [DelegationMethod]
            set
            {
                // Same derivation as for Indexes: "set_DataRows" minus four characters gives
                // "DataRows".
                ReplaceCollection(ref dataRows, value, (sender, args) => OnDataRowsCollectionChanged(args), MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Selects from <see cref="Attributes"/> collection all nodes where <see cref="TableAttributeNode.IsPrimaryKey"/> is true.
        /// </summary>
        [NotNull]
        public IEnumerable<TableAttributeNode> GetPrimaryKeyNodes()
        {
            // The query is lazy, so it reflects the attributes at enumeration time, not at the
            // time of the call.
            return Attributes.Where(node => node.IsPrimaryKey);
        }

        /// <summary>
        /// Collects all relations with this table that exist from this node.
        /// </summary>
        /// <returns>The list of relations existing to/from this table.</returns>
        [NotNull]
        [Obfuscation(Exclude = true)]
        internal IList<RelationInformation> GetAllRelations()
        {
            var result = new List<RelationInformation>();
            // Relations are found by walking the whole update document, so a table that is not
            // attached under an UpdateVersionNode has no relations at all.
            var updateNode = this.GetTopMost<UpdateVersionNode>();
            if (updateNode == null)
            {
                return result;
            }

            foreach (var relationNode in updateNode.GetAllRelationNodes())
            {
                // A relation node with no owning attribute cannot name its source table, so it is
                // skipped.
                if (relationNode.Parent == null)
                {
                    continue;
                }

                // The grandparent is the table or feature class that declares the referencing
                // column; any other owner leaves tableName null, so only the ParentTable test can
                // match.
                var parent = relationNode.Parent.Parent;
                string tableName = null;
                if (parent is FeatureClassNode)
                {
                    tableName = ((FeatureClassNode)parent).Name;
                }
                else if (parent is TableNode)
                {
                    tableName = ((TableNode)parent).Name;
                }

                // A relation is kept when this table is either its source or its target, both
                // compared without regard to case, so a self-reference is added once, not twice.
                if (string.Equals(tableName, Name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(relationNode.ParentTable, Name, StringComparison.OrdinalIgnoreCase))
                {
                    var relation = new RelationInformation(
                                                tableName
                                                , relationNode.Parent.Name
                                                , relationNode.Parent.Nullable
                                                , relationNode.ParentTable
                                                , relationNode.ParentColumn
                                                , relationNode.RelationType
                                                , relationNode.SplitMode
                                                , relationNode.MergeMode
                                                , relationNode);
                    // The current table name tells consumers which side of the relation this table
                    // is on.
                    relation.CurrentTableName = Name;
                    result.Add(relation);
                }
            }

            // The list is sorted before it is returned, so callers get a stable order whatever
            // order the document stores relations in.
            result.Sort();

            return result;
        }

        /// <summary>
        /// The method fired when <see cref="Attributes"/> collection
        /// or any of its children is changed.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        private void OnAttributesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs args)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null test and the call cannot cause a NullReferenceException.
            var temp = AttributesCollectionChanged;
            if (temp != null)
            {
                temp(this, args);
            }
        }

        /// <summary>
        /// The method fired when <see cref="Indexes"/> collection or any of its children is changed.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        private void OnIndexesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs args)
        {
            var temp = IndexesCollectionChanged;
            if (temp != null)
            {
                temp(this, args);
            }
        }

        /// <summary>
        /// The method fired when <see cref="DataRows"/> collection or any of its children is changed.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        private void OnDataRowsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs args)
        {
            var temp = DataRowsCollectionChanged;
            if (temp != null)
            {
                temp(this, args);
            }
        }

        /// <summary>
        /// Method to delete this table (if it's possible) from parent collection.
        /// </summary>
        /// <returns>True, if this table was deleted, false - otherwise.</returns>
        public override bool Delete()
        {
            if (Parent == null)
            {
                return false;
            }

            // The parent decides whether the removal happens, and its result is returned
            // unchanged.
            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// Method to compare this object with another <see cref="StructureNode"/>.
        /// </summary>
        /// <param name="other">Another node to compare with.</param>
        /// <returns>The comparison result. If types are not the same - -1 is always returned.</returns>
        public override int CompareTo(StructureNode other)
        {
            var tableNode = other as TableNode;
            if (tableNode == null)
            {
                // A node of any other type always sorts before this one, so the comparison is not
                // symmetric across node types.
                return -1;
            }

            return CompareTo(tableNode);
        }

        /// <summary>
        /// Calculates this object hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash uses the exact name while equality ignores case, so two tables that differ
            // only in name casing compare equal yet may hash differently.
            if (string.IsNullOrEmpty(Name))
            {
                return 0;
            }

            return Name.GetHashCode();
        }

        /// <summary>
        /// Indicates when this node must be serialized with 'resource strings' always at string table or
        /// just raw binary data.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public override bool StripResourcesOnSerialize
        {
            set
            {
                // The flag is pushed to every attribute before the base value is set, so children
                // follow even when this node's own value is already the same.
                var attributes = Attributes;
                foreach (var attribute in attributes)
                {
                    attribute.StripResourcesOnSerialize = value;
                }

                if (value != base.StripResourcesOnSerialize)
                {
                    base.StripResourcesOnSerialize = value;
                }
            }
        }

        /// <summary>
        /// Implements the diff operation on another <see cref="StructureNode"/> object. Names of related
        /// structure nodes must be the same.
        /// </summary>
        /// <param name="other">The <see cref="StructureNode"/> object to perform diff with.</param>
        /// <returns>In <see cref="StructureNode"/> object will return non-null object if difference between
        /// two structure nodes is found.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="other"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="other"/> is not the same type as current structure node.</exception>
        [DelegationMethod]
        [CanBeNull]
        public override StructureNode Diff(StructureNode other)
        {
            if (other == null)
            {
                throw new System.ArgumentNullException("other");
            }

            var otherTableNode = other as TableNode;
            if (otherTableNode == null)
            {
                throw new System.ArgumentException("Diff works only with another TableNode instance.", "other");
            }

            return Diff(otherTableNode);
        }

        /// <summary>
        /// A strongly typed wrapper for <see cref="Diff(Autodesk.Map.IM.Update.Xml.StructureNode)"/>.
        /// </summary>
        /// <param name="other">The <see cref="StructureNode"/> object to perform diff with.</param>
        /// <returns> Returns null if difference between <see cref="StructureNode"/> objects is absent.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="other"/> is null.</exception>
        [CanBeNull]
        public TableNode Diff(TableNode other)
        {
            if (other == null)
            {
                throw new System.ArgumentNullException("other");
            }

            TableNode result = (TableNode)base.Diff(other);
            if (result == null)
            {
                return result;
            }

            // A diff holding data rows but no attribute declarations could not be applied, so
            // every attribute of this table is copied into the result as unchanged.
            if (result.Attributes.Count == 0 && result.DataRows.Count > 0)
            {
                // so we have some data, but no declaration of attributes!
                // clone the missing attributes and add them
                foreach (TableAttributeNode node in Attributes)
                {
                    // Clones carry the None operation, so they describe the rows' columns without
                    // asking for any schema change.
                    TableAttributeNode clonedNode = (TableAttributeNode)CloneValue(node, StructureOperation.None);
                    result.Attributes.Add(clonedNode);
                }
            }

            return result;
        }

        /// <summary>
        /// Merges the current structure node with another object.
        /// </summary>
        /// <param name="other">The structure node to merge with. Must be of the same type as target structure node.</param>
        /// <returns>
        /// True - if there were some modifications on target from another.
        /// False - otherwise.
        /// </returns>
        [DelegationMethod]
        public override bool MergeWith(StructureNode other)
        {
            if (other == null)
            {
                throw new System.ArgumentNullException("other");
            }

            var otherTableNode = other as TableNode;
            if (otherTableNode == null)
            {
                throw new System.ArgumentException("MergeWith works only with another TableNode instance.", "other");
            }

            return MergeWith(otherTableNode);
        }

        /// <summary>
        /// Merges the current structure node with another object.
        /// </summary>
        /// <param name="other">The structure node to merge with. Must be of the same type as target structure node.</param>
        /// <returns>
        /// True - if there were some modifications on target from another.
        /// False - otherwise.
        /// </returns>
        public bool MergeWith(TableNode other)
        {
            // When exactly one side has no attributes, it is first filled with clones of the other
            // side's attributes, so the base merge lines up the columns.
            if (Attributes.Count != other.Attributes.Count)
            {
                TableNode reduced = null;
                System.Collections.Generic.ICollection<TableAttributeNode> sourceNodes = null;
                if (Attributes.Count == 0)
                {
                    sourceNodes = other.Attributes;

                    reduced = this;
                }
                else if (other.Attributes.Count == 0)
                {
                    sourceNodes = Attributes;

                    // The other table is cloned before it is filled, so the caller's object is
                    // never changed by this merge.
                    reduced = (TableNode)other.Clone();
                    other = reduced;
                }

                if (reduced != null)
                {
                    foreach (TableAttributeNode node in sourceNodes)
                    {
                        TableAttributeNode clonedNode = (TableAttributeNode)CloneValue(node, StructureOperation.None);
                        reduced.Attributes.Add(clonedNode);
                    }
                }
            }

            // When both sides have attributes, or the counts match, the base merge receives both
            // tables unchanged.
            return base.MergeWith(other);
        }

        /// <summary>
        /// Checks whether this table node equals another table node.
        /// </summary>
        public bool Equals([CanBeNull]TableNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares this table node with another one.
        /// </summary>
        /// <param name="other">Another table node object to compare current with.</param>
        /// <returns>Result comparison which means:
        /// 0 - if objects are the same,
        /// -1 - if current object is less then compared,
        /// 1 - if current object is greater then compared.
        ///</returns>
        public int CompareTo([CanBeNull]TableNode other)
        {
            if (other == null)
            {
                // A null table always sorts before this one.
                return -1;
            }

            // Comparison ignores case, so "ROADS" and "roads" count as the same table.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Checks whether the passed child belongs to this table.
        /// </summary>
        /// <param name="item">Item to check existance for.</param>
        /// <returns>True, if item belons to attributes, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown when item is null.</exception>
        public bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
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

            // Items of unknown type are reported as absent; DeleteChild throws for the same input
            // instead.
            return false;
        }

        /// <summary>
        /// Gets the target collection for passed type.
        /// </summary>
        /// <param name="itemType">The type of item to search.</param>
        /// <returns>Appropriate collection for passed type. Empty collection is returned if no collections matches passed type.</returns>
        /// <exception cref="ArgumentNullException">Thrown is <paramref name="itemType"/> is null.</exception>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new System.ArgumentNullException("itemType");
            }

            if (typeof(TableAttributeNode).IsAssignableFrom(itemType))
            {
                return this.Attributes;
            }

            if (typeof(IndexNode).IsAssignableFrom(itemType))
            {
                return this.Indexes;
            }

            if (typeof(RowNode).IsAssignableFrom(itemType))
            {
                return this.DataRows;
            }

            if (typeof(CommonNodeReference).IsAssignableFrom(itemType))
            {
                return CommonTables;
            }

            // An empty array, not null, is returned, so callers can enumerate the result without a
            // check.
            return new IWithParent[0];
        }

        /// <summary>
        /// Deletes passed child.
        /// </summary>
        /// <param name="item">Item to delete.</param>
        /// <returns>True, if item was removed, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown when item is null.</exception>
        /// <exception cref="NotSupportedException">Thrown when item has unknown type.</exception>
        [DelegationMethod]
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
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

            // Unknown child types throw here, while Contains returns false for them.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Checks whether passed child belongs to this table.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if table contains that attribute child, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        public bool Contains([NotNull] TableAttributeNode item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return Attributes.Contains(item);
        }

        /// <summary>
        /// Checks whether passed child belongs to this table.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if table contains that attribute child, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        public bool Contains([NotNull] RowNode item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return DataRows.Contains(item);
        }

        /// <summary>
        /// Checks whether passed child belongs to this table.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if table contains that attribute child, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        public bool Contains([NotNull] IndexNode item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return Indexes.Contains(item);
        }

        /// <summary>
        /// Checks whether passed child belongs to this table.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if table contains that attribute child, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        public bool Contains([NotNull] CommonNodeReference item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return CommonTables.Contains(item);
        }
        
        /// <summary>
        /// Deletes passed child.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if item was removed, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        [DelegationMethod]
        public bool DeleteChild([NotNull] TableAttributeNode item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return Attributes.Remove(item);
        }

        /// <summary>
        /// Deletes passed child.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if item was removed, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        [DelegationMethod]
        public bool DeleteChild([NotNull] IndexNode item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return Indexes.Remove(item);
        }

        /// <summary>
        /// Deletes passed child.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True, if item was removed, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case item is null.</exception>
        [DelegationMethod]
        public bool DeleteChild([NotNull] RowNode item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return DataRows.Remove(item);
        }

        /// <summary>
        /// Removes a common table reference; returns false when the reference was not in the list.
        /// </summary>
        [DelegationMethod]
        public bool DeleteChild([NotNull] CommonNodeReference item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return CommonTables.Remove(item);
        }

        /// <summary>
        /// Component container.
        /// </summary>
        [DiffIgnore]
        [XmlIgnore]
        [Browsable(false)]
        public new UpdateVersionNode Parent
        {
            get
            {
                return parent;
            }

            set
            {
                // Substring(4) drops "set_" from the setter name, giving "Parent" for the change
                // notification.
                ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <seealso cref="IWithParent"/>
        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }

            set
            {
                // The cast throws InvalidCastException when the new container is not an
                // UpdateVersionNode.
                Parent = (UpdateVersionNode)value;
            }
        }

        /// <summary>
        /// Implementation of <see cref="IEquatable{T}"/> interface.
        /// </summary>
        /// <seealso cref="IEquatable{T}.Equals"/>
        public bool Equals([CanBeNull] string other)
        {
            // Unlike CompareTo, this string comparison is ordinal and case-sensitive, so "roads"
            // does not equal a table named "ROADS".
            return string.Equals(Name, other);
        }

        /// <seealso cref="IInitWithValidatingValues"/>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // A table marked for deletion keeps its name, since that name identifies the table to
            // drop.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // Random names run from TABLE_1 to TABLE_999998, since Next excludes its upper bound;
            // the same name can come up twice, and the setter converts it to upper case.
            Name = "TABLE_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
