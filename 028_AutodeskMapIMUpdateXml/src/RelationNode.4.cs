/*
 * Models one relation in the XML update structure, identified by a parent table and a parent
 * column. Its property setters pass each new value and its XML element or property name to
 * ReplaceValue, and the name properties also pass NormalizeToUpper. Equality, ordering and the
 * uniqueness key are all based on the ParentColumn and ParentTable pair. The owning
 * TableAttributeNode is held in Parent, which Delete and GetFullName rely on.
 * InitWithValidatingValues fills in placeholder names unless the node's operation is Delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Relations
    /// </summary>
    [Serializable]
    [DefaultProperty("InfoText")]
    [DebuggerDisplay("Relation: Table: {ParentTable}, Column: {ParentColumn}; Op={Operation,nq}")]
    public partial class RelationNode : StructureNode, IWithUniqueConstraints, IWithParent
    {
        public RelationNode()
        {
            // Both constructors set active to true, so a relation counts as active unless Active
            // is later set to false.
            active = true;
        }
        protected RelationNode([NotNull]SerializationInfo info,StreamingContext context)
            :base(info,context)
        {
            active = true;
        }

        /// <summary>
        /// The table referenced by the parent column.
        /// </summary>
        [CanBeNull]
        [XmlElement("ParentTable")]
        [UniqueConstraintProperty(UniqueConstraintType.UsedForExtendedCheck)]
        public string ParentTable
        {
            get { return parentTable; }
            set
            {
                // The backing field, the new value, the element name and NormalizeToUpper all go
                // to ReplaceValue, which stores the result in the field.
                ReplaceValue(ref parentTable, value, PARENT_TABLE_ELEMENT_NAME, NormalizeToUpper);
            }
        }
        /// <summary>
        /// The column enforcing integrity.
        /// </summary>
        [CanBeNull]
        [XmlElement("ParentColumn")]
        [UniqueConstraintProperty(UniqueConstraintType.UsedForExtendedCheck)]
        public string ParentColumn
        {
            get { return parentColumn; }
            set
            {
                ReplaceValue(ref parentColumn, value, PARENT_COLUMN_ELEMENT_NAME,NormalizeToUpper);
            }
        }
        /// <summary>
        /// The type of relation created.
        /// </summary>
        [XmlElement("RelationType")]
        [TypeConverter(typeof (LocalizedEnumConverter))]
        [Editor(typeof (LocalizedEnumEditor),typeof(UITypeEditor))]
        public RelationTypeEnum RelationType
        {
            get { return relationType; }
            set
            {
                this.ReplaceValue(ref relationType, value, RELATION_TYPE_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// How to split rows in source feature class when renaming attribute value or if explicitly specified
        /// </summary>
        [DefaultValue(RelationSplitMode.None)]
        [XmlElement("SplitMode")]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        public RelationSplitMode SplitMode
        {
            get { return splitMode; }
            set
            {
                this.ReplaceValue(ref splitMode, value, SPLIT_MODE_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// How to merge features when renaming attribute value or if explicitly specified.
        /// </summary>
        [DefaultValue(RelationMergeMode.None)]
        [XmlElement("MergeMode")]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        public RelationMergeMode MergeMode
        {
            get { return mergeMode; }
            set
            {
                this.ReplaceValue(ref mergeMode, value, MERGE_MODE_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Whether the relation is active or not.
        /// </summary>
        [ModifiableByDataModelExtensions]
        [XmlElement("Active")]
        public bool Active
        {
            get { return active; }
            set
            {
                this.ReplaceValue(ref active, value, ACTIVE_ELEMENT_NAME);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [NotNull]
        public string InfoText
        {
            // string.Format turns a null argument into an empty string, so a null table with
            // column "ID" shows as ".ID".
            get { return string.Format("{0}.{1}", ParentTable, ParentColumn); }
        }
        [UsedImplicitly]
        [NotNull]
        public string GetFullName()
        {
            // The result has the form "table.column:owner.attribute". With no parent it ends in
            // ":.", for example "ROADS.ID:." for table ROADS and column ID. Under attribute
            // FID_ROAD of feature class PIPES it gives "ROADS.ID:PIPES.FID_ROAD". A grandparent
            // that is neither a FeatureClassNode nor a TableNode raises NotSupportedException.
            if (Parent == null)
            {
                return string.Format("{0}.{1}:.", ParentTable, ParentColumn);
            }
            else if (Parent.Parent is FeatureClassNode)
            {
                FeatureClassNode parent2 = Parent.Parent as FeatureClassNode;
                return string.Format("{0}.{1}:{2}.{3}", ParentTable, ParentColumn, parent2.Name, Parent.Name);
            }
            else if (Parent.Parent is TableNode)
            {
                TableNode parent2 = Parent.Parent as TableNode;
                return string.Format("{0}.{1}:{2}.{3}", ParentTable, ParentColumn, parent2.Name, Parent.Name);
            }
            throw new NotSupportedException();
        }


        /// <summary>
        /// A detached relation reports false; otherwise the parent's DeleteChild does the removal
        /// and supplies the result.
        /// </summary>
        public override bool Delete()
        {
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        /// <returns>A signed number indicating the relative values of this instance and a specified object.</returns>
        public override int CompareTo(StructureNode other)
        {
            // Any StructureNode that is not a RelationNode, including null, yields -1. Otherwise
            // the typed overload compares column and table.
            RelationNode typedOther = other as RelationNode;
            if(typedOther == null)
            {
                return -1;
            }
            return CompareTo(typedOther);
        }

        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The seed is int.MinValue and each non-empty name XORs in its string hash. A missing
            // table or a missing column rotates the value instead, by 18 and 27 respectively, so a
            // node lacking only its table hashes differently from one lacking only its column.
            int result = int.MinValue;
            if(!String.IsNullOrEmpty(ParentTable))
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
            // This is true only when CompareTo returns 0, meaning both names match ignoring case.
            // A null argument gives -1 and therefore false.
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull]RelationNode other)
        {
            if(other == null)
            {
                return -1;
            }
            // The column is compared first and the table only breaks ties, so a sorted list groups
            // relations by parent column.
            int result = String.Compare(ParentColumn, other.ParentColumn, StringComparison.InvariantCultureIgnoreCase);
            if (result != 0)
            {
                return result;
            }
            result = String.Compare(ParentTable, other.ParentTable, StringComparison.InvariantCultureIgnoreCase);
            return result;
        }

        #region IWithChildren & IWithParent implementation

        /// <summary>
        /// The explicit interface setter casts the value, so a parent of any type other than
        /// TableAttributeNode throws InvalidCastException, while null passes through.
        /// </summary>
        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = (TableAttributeNode)value;
            }
        }

        [DiffIgnore]
        [XmlIgnore]
        [Browsable(false)]
        public TableAttributeNode Parent
        {
            get { return parent; }
            // The setter's method name is "set_Parent", and dropping its first four characters
            // gives the property name "Parent".
            set { this.ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }
        #endregion

        [NotNull]
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        ICollection<UniqueConstraint> IWithUniqueConstraints.Constraints
        {
            get
            {
                // There is a single UniquePerParent constraint. Its key is built by a lambda, so
                // it reads the current "TABLE.COLUMN" values each time it is evaluated rather than
                // when the array is created.
                return new UniqueConstraint[]
                           {
                               new UniqueConstraint(UniqueConstraintType.UniquePerParent,
                                   ()=>ParentTable + "." + ParentColumn)
                           };
            }
        }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Base initialisation still runs for a Delete, but no placeholder names are assigned.
            if (Operation == StructureOperation.Delete)
            {
                // no check when deleting, currently
                return;
            }

            // An existing ParentTable is kept, but ParentColumn is always replaced. Random.Next(1,
            // 999999) excludes its upper bound, so the suffix ranges from 1 to 999998, for example
            // "PARENT_COLUMN_4711".
            if (string.IsNullOrEmpty(ParentTable))
            {
                ParentTable = "PARENT_TABLE_" + randomGeneratorForDefaultValues.Next(1, 999999);
            }
            ParentColumn = "PARENT_COLUMN_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
