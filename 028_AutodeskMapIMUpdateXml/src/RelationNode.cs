/*
 * Models a relation element of the XML update structure. It names the parent table and column, the
 * relation type, the split and merge modes and an active flag, and it sits under a
 * TableAttributeNode. Each setter routes through ReplaceValue with its XML element name, and
 * ParentTable and ParentColumn also pass NormalizeToUpper. Identity follows the parent table and
 * column: CompareTo, Equals, the hash code and the UniquePerParent constraint all use those two
 * names. Parent is XmlIgnore and DiffIgnore, so the node is serialized and walked without going
 * back up to its owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Tools.Localization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{

	[Serializable]
	[DebuggerDisplay("Relation: Table: {ParentTable}, Column: {ParentColumn}; Op={Operation,nq}")]
	[DefaultProperty("InfoText")]
	public partial class RelationNode : StructureNode, IWithUniqueConstraints, IWithParent
	{
		private RelationTypeEnum relationType;
		private bool active = true;
		private RelationSplitMode splitMode;
		private RelationMergeMode mergeMode;
		private TableAttributeNode parent;
		/// <summary>
		/// Element names passed to ReplaceValue; they match the XmlElement names on the properties.
		/// </summary>
		private const string ACTIVE_ELEMENT_NAME = "Active";
		private const string MERGE_MODE_ELEMENT_NAME = "MergeMode";
		private const string PARENT_COLUMN_ELEMENT_NAME = "ParentColumn";
		private const string PARENT_TABLE_ELEMENT_NAME = "ParentTable";
		private const string RELATION_TYPE_ELEMENT_NAME = "RelationType";
		private const string SPLIT_MODE_ELEMENT_NAME = "SplitMode";
		private string parentColumn;
		private string parentTable;

		public RelationNode()
		{
			this.active = true;
		}

		protected RelationNode([NotNull]SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		[CanBeNull]
		[XmlElement("ParentTable")]
		[UniqueConstraintProperty(UniqueConstraintType.UsedForExtendedCheck)]
		public string ParentTable
		{
			get
			{
				return parentTable;
			}

			set
			{
				this.ReplaceValue(ref parentTable, value, PARENT_TABLE_ELEMENT_NAME, NormalizeToUpper);
			}
		}

		[CanBeNull]
		[XmlElement("ParentColumn")]
		[UniqueConstraintProperty(UniqueConstraintType.UsedForExtendedCheck)]
		public string ParentColumn
		{
			get
			{
				return parentColumn;
			}

			set
			{
				this.ReplaceValue(ref parentColumn, value, PARENT_COLUMN_ELEMENT_NAME, NormalizeToUpper);
			}
		}

		[XmlElement("RelationType")]
		[Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedEnumConverter))]
		public RelationTypeEnum RelationType
		{
			get
			{
				return relationType;
			}

			set
			{
				this.ReplaceValue(ref relationType, value, RELATION_TYPE_ELEMENT_NAME);
			}
		}

		[XmlElement("SplitMode")]
		[Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedEnumConverter))]
		[DefaultValue(RelationSplitMode.None)]
		public RelationSplitMode SplitMode
		{
			get
			{
				return this.splitMode;
			}

			set
			{
				this.ReplaceValue(ref this.splitMode, value, SPLIT_MODE_ELEMENT_NAME);
			}
		}

		[XmlElement("MergeMode")]
		[Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedEnumConverter))]
		[DefaultValue(RelationMergeMode.None)]
		public RelationMergeMode MergeMode
		{
			get
			{
				return this.mergeMode;
			}

			set
			{
				this.ReplaceValue(ref this.mergeMode, value, MERGE_MODE_ELEMENT_NAME);
			}
		}

		[XmlElement("Active")]
		public bool Active
		{
			get { return this.active; }
			set { this.ReplaceValue(ref this.active, value, ACTIVE_ELEMENT_NAME); }
		}
		
		[NotNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public string InfoText
		{
			get { return string.Format("{0}.{1}", ParentTable, ParentColumn); }
		}

		[UsedImplicitly] [NotNull]
		public string GetFullName()
		{
			if (Parent == null)
			{
				// With no owner the suffix is just ":.", giving for example "ROADS.FID:.".
				return string.Format("{0}.{1}:.", ParentTable, ParentColumn);
			}


			// Example: ParentTable "ROADS" and ParentColumn "FID" on attribute "FID_PARENT" of
			// table "SEGMENTS" give "ROADS.FID:SEGMENTS.FID_PARENT". An owner above the attribute
			// that is neither a feature class nor a table throws.
			if (Parent.Parent is FeatureClassNode)
			{
				var parentFeatureClassNode = Parent.Parent as FeatureClassNode;
				return string.Format("{0}.{1}:{2}.{3}", ParentTable, ParentColumn, parentFeatureClassNode.Name, Parent.Name);
			}
			else if (Parent.Parent is TableNode)
			{
				var parentTableNode = Parent.Parent as TableNode;
				return string.Format("{0}.{1}:{2}.{3}", ParentTable, ParentColumn, parentTableNode.Name, Parent.Name);
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public override bool Delete()
		{
			if (Parent == null)
			{
				// A detached node reports false; otherwise the result is whatever the owning
				// attribute's DeleteChild returns.
				return false;
			}
			return Parent.DeleteChild(this);
		}

		public override int CompareTo(StructureNode other)
		{
			var otherAsRelationNode = other as RelationNode;
			if (otherAsRelationNode == null)
			{
				// Any node that is not a RelationNode, including null, compares as -1.
				return -1;
			}

			return CompareTo(otherAsRelationNode);
		}


		public override int GetHashCode()
		{
			// hashcode based on properties with UniqueConstraintProperty and folowing
			// 
			// - UniqueConstraintType.UniquePerParent
			// - UniqueConstraintType.UsedForExtendedCheck
			//


			var hashCode = int.MinValue;

			if (!string.IsNullOrEmpty(this.ParentTable))
			{
				hashCode ^= this.ParentTable.GetHashCode();
			}
			else
			{
				hashCode = XmlUpdateNode.RotateHashCode(hashCode, 18);
			}

			if (!string.IsNullOrEmpty(this.ParentColumn))
			{
				hashCode ^= this.ParentColumn.GetHashCode();
			}
			else
			{
				hashCode = XmlUpdateNode.RotateHashCode(hashCode, 27);
			}

			return hashCode;
		}


		public bool Equals([CanBeNull]RelationNode other)
		{
			// Null compares as -1, so Equals(null) is false.
			return CompareTo(other) == 0;
		}

		public int CompareTo([CanBeNull]RelationNode other)
		{
			if (other == null)
			{
				return -1;
			}

			// Compares the column first and then the table, both case-insensitive with the
			// invariant culture, so "roads.fid" equals "ROADS.FID".
			var compareResult = string.Compare(ParentColumn, other.ParentColumn, StringComparison.InvariantCultureIgnoreCase);
			if (compareResult != 0)
			{
				return compareResult;
			}

			compareResult = string.Compare(ParentTable, other.ParentTable, StringComparison.InvariantCultureIgnoreCase);
			return compareResult;
		}

		IWithChildren IWithParent.Parent
		{
			get
			{
				return Parent;
			}

			set
			{
				// A value that is not a TableAttributeNode makes this cast throw
				// InvalidCastException.
				this.Parent = (TableAttributeNode)value;
			}
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public TableAttributeNode Parent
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

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[NotNull]
		ICollection<UniqueConstraint> IWithUniqueConstraints.Constraints
		{
			get
			{
				// Builds a new array on every read. The key lambda reads ParentTable and
				// ParentColumn when it is invoked, so it always reflects the current values.
				return new[]
					   {
						   new UniqueConstraint(UniqueConstraintType.UniquePerParent, () => ParentTable + "." + ParentColumn )
					   };
			}
		}


		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();



			// Nodes marked for deletion keep only what the base initialisation sets.
			if (Operation == StructureOperation.Delete)
			{
				return;
			}


			// An existing ParentTable is kept, but ParentColumn below is replaced every time with
			// a generated name.
			if (string.IsNullOrEmpty(ParentTable))
			{
				ParentTable = string.Format("PARENT_TABLE_{0}", randomGeneratorForDefaultValues.Next(1, 999999));
			}

			ParentColumn = string.Format("PARENT_COLUMN_{0}", randomGeneratorForDefaultValues.Next(1, 999999));
		}
	}
}
