/*
 * Holds one parent/child relation as the child table and column, the parent table and column, the
 * relation type, the split and merge modes and the RelationNode it came from. The constructor
 * fills every field except CurrentTableName, the only value that can change afterwards. Equals and
 * CompareTo identify or order relations by the four table and column names, with Equals also
 * treating two objects built from the same RelationNode as equal. Clone gives a shallow copy, so
 * the copy and the original share the same source RelationNode.
 */
using System;
using System.Diagnostics;
using System.Reflection;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	[DebuggerDisplay("RelationInfo: Parent: {ParentTable}.{ParentColumn}, Child: {ChildTable}.{ChildColumn}")]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class RelationInformation : ICloneable
	{
		private RelationNode sourceRelationNode;
		private bool childColumnNullable;

		private RelationTypeEnum relationType;
		private string childColumn;
		private string childTable;
		private string currentTableName;
		private string parentColumn;
		private string parentTable;

		/// <summary>
		/// The child table, the child column and the source node are required, while the parent
		/// table and parent column may be null.
		/// </summary>
		public RelationInformation([NotNull]string childTable, [NotNull]string childColumn, bool childColumnNullable, [CanBeNull]string parentTable,
									   [CanBeNull]string parentColumn, RelationTypeEnum relationType, Data.RelationSplitMode splitMode, Data.RelationMergeMode mergeMode,
			[NotNull] RelationNode sourceRelationNode)
		{
			if (childTable == null)
			{
				throw new ArgumentNullException("childTable");
			}
			if (childColumn == null)
			{
				throw new ArgumentNullException("childColumn");
			}
			if (sourceRelationNode == null)
			{
				throw new ArgumentNullException("sourceRelationNode");
			}

			this.childTable = childTable;
			this.childColumnNullable = childColumnNullable;
			this.childColumn = childColumn;
			this.parentTable = parentTable;
			this.parentColumn = parentColumn;
			this.relationType = relationType;
			this.SplitMode = splitMode;
			this.MergeMode = mergeMode;
			this.sourceRelationNode = sourceRelationNode;
		}

		/// <summary>
		/// Gets how the relations are handled when a feature is split.
		/// </summary>
		public Data.RelationSplitMode SplitMode { get; private set; }

		/// <summary>
		/// Gets how the relations are handled when features are merged.
		/// </summary>
		public Data.RelationMergeMode MergeMode { get; private set; }

		public string ChildTable
		{
			get
			{
				return childTable;
			}
		}

		public string ChildColumn
		{
			get
			{
				return childColumn;
			}
		}

		public bool ChildColumnNullable
		{
			get
			{
				return this.childColumnNullable;
			}
		}

		public string ParentTable
		{
			get
			{
				return parentTable;
			}
		}

		public string ParentColumn
		{
			get
			{
				return parentColumn;
			}
		}

		public RelationTypeEnum RelationType
		{
			get
			{
				return relationType;
			}
		}

		public RelationNode SourceRelationNode
		{
			get
			{
				return this.sourceRelationNode;
			}
		}


		/// <summary>
		/// Not set by the constructor, so it stays null until assigned.
		/// </summary>
		public string CurrentTableName
		{
			get
			{
				return currentTableName;
			}

			set
			{
				currentTableName = value;
			}
		}

		public string GetParentFullName()
		{
			// A null part concatenates as empty, so ParentTable "ROADS" with ParentColumn "FID"
			// gives "ROADS.FID", and two nulls give ".".
			return ParentTable + "." + ParentColumn;
		}

		public string GetChildFullName()
		{
			return ChildTable + "." + ChildColumn;
		}


		public bool Equals(RelationInformation other)
		{
			// The same source node counts as equal without comparing names; otherwise all four
			// names must match ordinally, which is case-sensitive.
			if (this.sourceRelationNode == other.sourceRelationNode)
			{
				return true;
			}

			return string.Equals(ParentTable, other.ParentTable) && string.Equals(ParentColumn, other.ParentColumn) && string.Equals(ChildTable, other.ChildTable) && string.Equals(ChildColumn, other.ChildColumn);
		}

		/// <summary>
		/// Sorts by child table and column, then by parent table and column. When the parent tables
		/// differ, the result comes from the child names first, so this is not a plain ordering by
		/// parent name. All comparisons are ordinal.
		/// </summary>
		public int CompareTo(RelationInformation other)
		{
			int compareResult = string.Compare(this.ParentTable, other.ParentTable, StringComparison.Ordinal);
		
			// Example: parents "B" and "A" with children "X" and "Y". The parents differ, so the
			// else branch compares "X" with "Y", and the first relation sorts first even though
			// its parent name is greater.
			if (compareResult == 0)
			{
				compareResult = string.Compare(this.ChildTable, other.ChildTable, StringComparison.Ordinal);

				if (compareResult == 0)
				{
					compareResult = string.Compare(this.ChildColumn, other.ChildColumn, StringComparison.Ordinal);
				}

				if (compareResult == 0)
				{
					compareResult = string.Compare(this.ParentColumn, other.ParentColumn, StringComparison.Ordinal);
				}
			}
			else
			{
				compareResult = string.Compare(this.ChildTable, other.ChildTable, StringComparison.Ordinal);

				if (compareResult == 0)
				{
					compareResult = string.Compare(this.ChildColumn, other.ChildColumn, StringComparison.Ordinal);
				}

				if (compareResult == 0)
				{
					// This comparison runs only when the child names are equal. The parent tables
					// already differ in this branch, so it returns nonzero and the branch never
					// yields 0.
					compareResult = string.Compare(this.ParentTable, other.ParentTable, StringComparison.Ordinal);
				}

				if (compareResult == 0)
				{
					compareResult = string.Compare(this.ParentColumn, other.ParentColumn, StringComparison.Ordinal);
				}
			}

			if (compareResult == 0)
			{
				compareResult = string.Compare(this.ChildTable, other.ChildTable, StringComparison.Ordinal);
			}

			if (compareResult == 0)
			{
				compareResult = string.Compare(this.ChildColumn, other.ChildColumn, StringComparison.Ordinal);
			}

			return compareResult;
		}

		public object Clone()
		{
			// Shallow copy: the strings and the RelationNode reference are shared, and a later
			// CurrentTableName change affects only the copy it is made on.
			return this.MemberwiseClone();
		}

	}
}
