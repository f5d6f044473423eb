/*
 * Writes relations between feature classes into TB_RELATIONS one row at a time. Insert(Relation)
 * checks for null and forwards the relation's fields to the field-wise Insert. That method draws
 * the next id from the TB_RELATIONS_S sequence through the connection's factory, creates a row for
 * that id, fills the columns and inserts the row. It returns the stored ID, or null when the row
 * could not be created or inserted.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure
{
    /// <summary>
    /// The table of the relations between feature classes (TB_RELATIONS), written row by row.
    /// </summary>
    internal class TBRelationsTable : DBTable
    {
        /// <summary>
        /// Passed to the DBTable base, so every row operation goes to this table.
        /// </summary>
        public const string TABLE_NAME = "TB_RELATIONS";
        /// <summary>
        /// The sequence the new relation ids come from.
        /// </summary>
        public const string SEQUENCE_NAME = "TB_RELATIONS_S";

        internal TBRelationsTable([NotNull] Connection connection)
            : base(connection, TABLE_NAME)
        {
        }

        /// <summary>Stores <paramref name="relation"/>; returns the new ID or null.</summary>
        internal long? Insert([NotNull] Relation relation)
        {
            // Only a null relation throws; failures further on come back as a null result.
            if (relation == null) throw new ArgumentNullException("relation");
            return Insert(relation.ParentTableName, relation.ParentColumnName, relation.ChildTableName, relation.ChildColumnName,
                relation.RelationType, relation.SplitMode, relation.MergeMode, relation.Active);
        }

        /// <summary>Stores a relation; returns the new ID or null.</summary>
        internal long? Insert([NotNull] string parentTableName, [NotNull] string parentColumnName, [NotNull] string childTableName,
            [NotNull] string childColumnName, [NotNull] string relationType, RelationSplitMode splitMode, RelationMergeMode mergeMode, bool active)
        {
            // The id is drawn before the row exists, and nothing gives it back, so a later null
            // result leaves that sequence value unused.
            object nextId = Factory.GetInstance(Connection).CreateStructureSupport(Connection).GetSequenceValueAndIncrement(SEQUENCE_NAME);
            // CreateRow can return null, in which case no column is written and the method returns
            // null.
            Row row = CreateRow(nextId);
            if (row == null)
                return null;
            row.Attributes.Get("PARENT_TABLE_NAME").Value = parentTableName;
            row.Attributes.Get("PARENT_COLUMN_NAME").Value = parentColumnName;
            row.Attributes.Get("CHILD_TABLE_NAME").Value = childTableName;
            row.Attributes.Get("CHILD_COLUMN_NAME").Value = childColumnName;
            // The relation type string goes into the DELETE_CHILD column.
            row.Attributes.Get("DELETE_CHILD").Value = relationType;
            // Split and merge modes are stored as the strings from GetAsString, not as enum
            // numbers.
            row.Attributes.Get("SPLIT_MODE").Value = splitMode.GetAsString();
            row.Attributes.Get("MERGE_MODE").Value = mergeMode.GetAsString();
            // ACTIVE holds a number: active true stores 1, false stores 0.
            row.Attributes.Get("ACTIVE").Value = active ? 1 : 0;
            // The row is passed by ref, so InsertRow can hand back a different row; the ID below
            // is read from whatever row comes back.
            if (!InsertRow(ref row))
                return null;
            // The ID is read back from the inserted row rather than from nextId.
            return row.Attributes.Get("ID").ValueLong;
        }
    }
}
