/*
 * Defines the XML update node for a relation, identified by a parent table and parent column and
 * carrying its type, split and merge modes and an active flag. The node hangs under a
 * TableAttributeNode, whose own parent is a feature class or table node, and GetFullName builds
 * its path from that chain. Ordering, equality, hashing and the unique-per-parent constraint all
 * derive from the table and column pair. The same file adds RecursiveHelper, which walks an object
 * graph through collections and public properties to yield every object of a requested type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DefaultProperty("InfoText")]
    [DebuggerDisplay("Relation: Table: {ParentTable}, Column: {ParentColumn}; Op={Operation,nq}")]
    public class RelationNode : StructureNode, IWithUniqueConstraints, IWithParent
    {
        /// <summary>
        /// New relations start active. The other enums keep their zero defaults.
        /// </summary>
        public RelationNode()
        {
            active = true;
        }

        protected RelationNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has already restored the stored flag; it is not reset here.
        }

        [CanBeNull]
        [XmlElement("ParentTable")]
        [UniqueConstraintProperty(UniqueConstraintType.UsedForExtendedCheck)]
        public string ParentTable
        {
            get { return parentTable; }
            set
            {
                // Reports the change under the PARENT_TABLE_ELEMENT_NAME constant instead of a
                // reflected setter name.
                ReplaceValue(ref parentTable, value, PARENT_TABLE_ELEMENT_NAME, NormalizeToUpper);
            }
        }

        [XmlElement("ParentColumn")]
        [CanBeNull]
        [UniqueConstraintProperty(UniqueConstraintType.UsedForExtendedCheck)]
        public string ParentColumn
        {
            get { return parentColumn; }
            set { ReplaceValue(ref parentColumn, value, PARENT_COLUMN_ELEMENT_NAME, NormalizeToUpper); }
        }

        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [XmlElement("RelationType")]
        public RelationTypeEnum RelationType
        {
            get { return relationType; }
            set { ReplaceValue(ref relationType, value, RELATION_TYPE_ELEMENT_NAME); }
        }

        [DefaultValue(RelationSplitMode.Inherit)]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [XmlElement("SplitMode")]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public RelationSplitMode SplitMode
        {
            get { return splitMode; }
            set { ReplaceValue(ref splitMode, value, SPLIT_MODE_ELEMENT_NAME); }
        }

        [DefaultValue(RelationMergeMode.Inherit)]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [XmlElement("MergeMode")]
        public RelationMergeMode MergeMode
        {
            get { return mergeMode; }
            set { ReplaceValue(ref mergeMode, value, MERGE_MODE_ELEMENT_NAME); }
        }

        [XmlElement("Active")]
        public bool Active
        {
            get { return active; }
            set { ReplaceValue(ref active, value, ACTIVE_ELEMENT_NAME); }
        }

        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        [NotNull]
        public string InfoText
        {
            get
            {
                // String.Format renders null as empty, so a relation with only a column "COL"
                // shows ".COL".
                return string.Format("{0}.{1}", ParentTable, ParentColumn);
            }
        }
        
        [UsedImplicitly, NotNull]
        public string GetFullName()
        {
            // Without a parent the result still ends in ":." so the shape stays
            // "TABLE.COLUMN:owner.attribute", for example "ROADS.ID:.".
            if (Parent == null)
            {
                return string.Format("{0}.{1}:.", ParentTable, ParentColumn);
            }

            // The grandparent is the feature class or table that owns the attribute, giving for
            // example "ROADS.ID:FC_PIPE.ROAD_REF".
            if (Parent.Parent is FeatureClassNode)
            {
                FeatureClassNode fcNode = Parent.Parent as FeatureClassNode;
                return string.Format("{0}.{1}:{2}.{3}", ParentTable, ParentColumn, fcNode.Name, Parent.Name);
            }

            if (Parent.Parent is TableNode)
            {
                TableNode tblNode = Parent.Parent as TableNode;
                return string.Format("{0}.{1}:{2}.{3}", ParentTable, ParentColumn, tblNode.Name, Parent.Name);
            }

            // Any other kind of grandparent, including none, cannot be named and throws.
            throw new NotSupportedException();
        }

        public override bool Delete()
        {
            // A detached relation has nothing to remove it from and reports failure.
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            RelationNode typed = other as RelationNode;

            if (typed == null)
            {
                // Nodes of other types, and null, always sort before relations in this comparison.
                return -1;
            }

            return CompareTo(typed);
        }

        public override int GetHashCode()
        {
            // Starts from Int32.MinValue. Each present part is XORed in; each empty part instead
            // passes the running value through RotateHashCode, with 18 for the table and 27 for
            // the column, so a missing table and a missing column give different hashes.
            int result = Int32.MinValue;

            if (!String.IsNullOrEmpty(ParentTable))
            {
                result ^= ParentTable.GetHashCode();
            }
            else
            {
                result = RotateHashCode(result, 18);
            }

            if (!String.IsNullOrEmpty(ParentColumn))
            {
                result ^= ParentColumn.GetHashCode();
            }
            else
            {
                result = RotateHashCode(result, 27);
            }

            return result;
        }

        public bool Equals([CanBeNull]RelationNode other)
        {
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull]RelationNode other)
        {
            if (other == null)
            {
                return -1;
            }

            int value;

            // The column is compared before the table. For example, "A.X" against "B.W" is decided
            // by X versus W, and the tables are never looked at. Comparisons ignore case and put
            // null first.
            value = String.Compare(ParentColumn, other.ParentColumn, StringComparison.InvariantCultureIgnoreCase);

            if (value != 0)
            {
                return value;
            }

            value = String.Compare(ParentTable, other.ParentTable, StringComparison.InvariantCultureIgnoreCase);

            return value;
        }

        #region Interface implementations

        #region IWithParent

        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // The direct cast accepts null but throws InvalidCastException for any parent that is
            // not a TableAttributeNode.
            set { Parent = (TableAttributeNode) value; }
        }

        /// <summary>
        /// DiffIgnore keeps RecursiveHelper from walking back up the tree through this property,
        /// and XmlIgnore keeps the parent link out of the serialized XML.
        /// </summary>
        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        public TableAttributeNode Parent
        {
            get { return parent; }
            set { ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion
        #region IWithUniqueConstraints

        [Browsable(false)]
        [DiffIgnore]
        [NotNull]
        [XmlIgnore]
        ICollection<UniqueConstraint> IWithUniqueConstraints.Constraints
        {
            get
            {
                // Builds a new one-element array on every read. The delegate reads ParentTable and
                // ParentColumn only when the key is evaluated, so it reflects their current
                // values.
                return new UniqueConstraint[]
                    {
                        new UniqueConstraint(UniqueConstraintType.UniquePerParent,
                                             delegate { return ParentTable + "." + ParentColumn; }),
                    };
            }
        }

        #endregion

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Deletions keep their identifying table and column.
            if (Operation == StructureOperation.Delete)
                return;

            // An existing table is kept, but the column is always regenerated, for example
            // "PARENT_COLUMN_42".
            if (String.IsNullOrEmpty(ParentTable))
            {
                ParentTable = "PARENT_TABLE_" + randomGeneratorForDefaultValues.Next(1, 999999);
            }

            ParentColumn = "PARENT_COLUMN_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
        #endregion
	}

	public static partial class RecursiveHelper
	{
		/// <summary>
		/// Collects every T reachable from item and calls callback once per result, passing the
		/// same parameters array each time.
		/// </summary>
		public static void EnumerateOverItem<T>([NotNull]object item, [NotNull]EnumerateDelegate<T> callback, [CanBeNull]params object[] parameters)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			if (callback == null)
				throw new ArgumentNullException("callback");

			IEnumerable<T> subs = EnumerateItemsOfType<T>(item);
			subs.ForEach(e => callback(e, parameters));
		}

		[NotNull]
		public static IEnumerable<T> EnumerateItemsOfType<T>([CanBeNull]object item)
		{
			// The walk is lazy, so properties are read only as the caller iterates.
			if (object.ReferenceEquals(null, item))
				yield break;

			// A match is returned without looking inside it, so a T nested within another T is not
			// found.
			if (item is T)
			{
				yield return (T)item;
				yield break;
			}

			Type itemType = item.GetType();

			// Primitives are ignored
			if (itemType.IsValueType || item is string)
				yield break;

			if (item is IEnumerable) // Is collection
			{
				// Each element of a collection is searched recursively. A collection that is
				// itself a T was already returned above.
				IEnumerator enumerator = ((IEnumerable)item).GetEnumerator();

				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;

					foreach (T subItem in EnumerateItemsOfType<T>(current))
					{
						yield return subItem;
					}
				}
				yield break;
			}

            // enumerate object properties
            PropertyInfo[] properties = itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            for (int i = 0; i < properties.Length; ++i)
            {
                PropertyInfo property = properties[i];

                // Ignore indexed properties and skip any properties decorated with DiffIgnore
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || property.IsDefinedCached(typeof(DiffIgnoreAttribute), false))
                    continue;

                object subMember = property.GetValue(item, null);

                // A cell's Value is followed only when it holds a ResourceElement. Any other value
                // is skipped.
                if (item is CellNode && property.Name == "Value")
                {
                    if (!(subMember is ResourceElement) || object.ReferenceEquals(null, subMember))
                        continue;
                }

                foreach (T subItem in EnumerateItemsOfType<T>(subMember))
                {
                    yield return subItem;
                }

            }
        }
    }
}
