using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;

using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System.Linq;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Holds the relations stored in TB_RELATIONS. The name lookups below go through the indexes
    /// that Relation declares on ID, parent table and child table.
    /// </summary>
    public class Relations : MetaDataList<Relation>
    {
        private DBTable table;

        public const string TABLE_NAME = "TB_RELATIONS";

        #region Fields

        [NotNull]
        private readonly TBConnection connection;

        #endregion Fields

        /// <summary>
        /// The factory lambda captures the connection before the null check runs; a null connection
        /// still throws here before the factory is ever called.
        /// </summary>
        public Relations([NotNull] TBConnection connection)
            : base(() => { return new Relation(connection); })
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
        }

        protected override Table Table
        {
            get
            {
                if (table == null)
                {
                    // Two threads may each build a DBTable, but only the first one stored is kept
                    // and returned to both.
                    Interlocked.CompareExchange(ref table, new DBTable(connection, TABLE_NAME), null);
                }
                return table;
            }
        }

        protected override void InsertInDatabase(Relation entry)
        {
            Autodesk.Map.IM.Data.DAL.Structure.IRelation relation = DAL.Factory.GetInstance(connection).CreateRelation(connection, entry);
            // A null result means the database refused the insert, and this is reported as a
            // cancelled operation.
            long? relationId = relation.Create();

            if (!relationId.HasValue)
            {
                throw new Autodesk.Map.IM.Exception.OperationCanceledException("Unable to create relation.");
            }
            // The ID from the database is written back onto the entry, so lookups by ID work right
            // after Add.
            entry.ID = relationId.Value;
        }

        protected override void UpdateInDatabase(Relation entry)
        {
            Autodesk.Map.IM.Data.DAL.Structure.IRelation relation = DAL.Factory.GetInstance(connection).CreateRelation(connection, entry);
            if (!relation.Update())
            {
                throw new Autodesk.Map.IM.Exception.OperationCanceledException("Unable to update relation.");
            }
        }

        protected override void DeleteFromDatabase(Relation entry)
        {
            Autodesk.Map.IM.Data.DAL.Structure.IRelation relation = DAL.Factory.GetInstance(connection).CreateRelation(connection, entry);
            if (!relation.Drop())
            {
                throw new Autodesk.Map.IM.Exception.OperationCanceledException("Unable to drop relation.");
            }
        }

        /// <summary>
        /// Gets the TB connection used to query for the given relation.
        /// </summary>
        /// <value>
        /// The TB connection.
        /// </value>
        [NotNull]
        public TBConnection TBConnection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Get all relations from a given table and column.
        /// </summary>
        /// <param name="tableName">
        /// The name of the table.
        /// </param>
        /// <param name="columnName">
        /// The name of the column.
        /// </param>
        /// <returns>
        /// All <see cref="Relation"/>s for the given table and column.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// A <see cref="ArgumentNullException"/> exception is thrown, if the given <paramref name="tableName"/> is <c>null</c>.
        /// 
        /// -- or --
        /// 
        /// A <see cref="ArgumentNullException"/> exception is thrown, if the given <paramref name="columnName"/> is <c>null</c>.
        /// </exception>
        [NotNull]
        public List<Relation> this[[NotNull]string tableName, [NotNull]string columnName]
        {
            get
            {
                if (string.IsNullOrEmpty(tableName))
                {
                    throw new ArgumentNullException("tableName");
                }
                if (string.IsNullOrEmpty(columnName))
                {
                    throw new ArgumentNullException("columnName");
                }
                List<Relation> relations = new List<Relation>();
                ICollection<Relation> matchingRelations;
                // The table index uses an invariant upper-case normalizer, and the column is
                // compared ignoring case, so the whole lookup is case-insensitive.
                if (TryGetWithIndex(Relation.ATTR_CHILD_TABLE_NAME, tableName, out matchingRelations))
                {
                    foreach (Relation current in matchingRelations)
                    {
                        if (string.Equals(current.ChildColumnName, columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            relations.Add(current);
                        }
                    }
                }
                return relations;
            }
        }

        /// <summary>
        /// Gets all relations of the given <paramref name="tableName"/>.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <exception cref="System.ArgumentNullException">
        /// A <see cref="ArgumentNullException"/> exception is thrown, if the given <paramref name="tableName"/> is <c>null</c>.
        /// </exception>
        [NotNull]
        [DelegationMethod]
        public List<Relation> this[[NotNull]string tableName]
        {
            get
            {
                return this[tableName, true, true];
            }
        }

        /// <summary>
        /// Gets all parent and referenced relations of the given table name.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="childRelations">if set to <c>true</c> [child relations].</param>
        /// <param name="parentRelations">if set to <c>true</c> [parent relations].</param>
        /// <returns>
        /// All <see cref="Relation"/>s for the given <paramref name="tableName"/>.
        /// In case of <paramref name="childRelations"/> are set to <c>false</c> relations with the given table as child are returned.
        /// In case of <paramref name="parentRelations"/> are set to <c>false</c> relations with the given table as parent are returned.
        /// In case of both <paramref name="childRelations"/> and <paramref name="parentRelations"/> are set to <c>false</c> an empty list will be returned
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// A <see cref="ArgumentNullException"/> exception is thrown, if the given <paramref name="tableName"/> is <c>null</c>.
        /// </exception>
        [NotNull]
        public List<Relation> this[[NotNull]string tableName, bool childRelations, bool parentRelations]
        {
            get
            {
                if (string.IsNullOrEmpty(tableName))
                {
                    throw new ArgumentNullException("tableName");
                }

                List<Relation> resultList = new List<Relation>();
                ICollection<Relation> matchingRelations;

                // parentRelations selects relations where the table is the child; childRelations
                // selects those where it is the parent.
                if (parentRelations && TryGetWithIndex(Relation.ATTR_CHILD_TABLE_NAME, tableName, out matchingRelations))
                {
                    resultList.AddRange(matchingRelations);
                }

                if (childRelations && TryGetWithIndex(Relation.ATTR_PARENT_TABLE_NAME, tableName, out matchingRelations))
                {
                    // The ID set is built only when both sides matched, which happens for a
                    // self-referencing relation.
                    if (resultList.Count != 0)
                    {
                        Autodesk.Map.IM.Collections.Generic.HashSet<long> relationIDs = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, resultList.Select(x => x.ID));
                        foreach (Relation current in matchingRelations)
                        {
                            // A relation can be returned in both matching collections
                            if (relationIDs.Contains(current.ID))
                            {
                                continue;
                            }

                            resultList.Add(current);
                        }
                    }
                    else
                    {
                        resultList.AddRange(matchingRelations);
                    }
                }

                return resultList;
            }
        }

        /// <summary>
        /// Get the specified unique relation from the child table.
        /// </summary>
        /// <param name="childTableName">The name of the child table.</param>
        /// <param name="childColumnName">The name of the child column.</param>
        /// <param name="parentTableName">The name of the parent table.</param>
        /// <param name="parentColumnName">The name of the parent column.</param>
        /// <returns>
        /// The specfied <see cref="Relation"/>; otherwise <c>null</c>.
        /// </returns>
        [CanBeNull]
        public Relation this[
            [NotNull]string childTableName,
            [NotNull]string childColumnName,
            [NotNull]string parentTableName,
            [NotNull]string parentColumnName]
        {
            get
            {
                ICollection<Relation> relations;
                // Returns the first match; a null argument simply finds nothing.
                if (TryGetWithIndex(Relation.ATTR_CHILD_TABLE_NAME, childTableName, out relations))
                {
                    foreach (Relation current in relations)
                    {
                        if (
                            string.Equals(parentTableName, current.ParentTableName, StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(childColumnName, current.ChildColumnName, StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(parentColumnName, current.ParentColumnName, StringComparison.OrdinalIgnoreCase))
                        {
                            return current;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the relation with the specified ID.
        /// </summary>
        /// <value>
        /// The specified <see cref="Relation"/>; otherwise <c>null</c>.
        /// </value>
        [CanBeNull]
        [DelegationMethod]
        public Relation this[long id]
        {
            get
            {
                Relation relation;
                if (TryGetWithIndex(Relation.ATTR_ID, id, out relation))
                {
                    return relation;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the relation at the specified position.
        /// </summary>
        /// <value>
        /// The found <see cref="Relation"/>; otherwise <c>null</c>.
        /// </value>
        [CanBeNull]
        public Relation this[int index]
        {
            get
            {
                Relation relation;
                if (TryGetItemByIndex(index, out relation))
                {
                    return relation;
                }
                return null;
            }
        }

        [DelegationMethod]
        public override int IndexOf([CanBeNull] Relation item)
        {
            if (item == null)
            {
                return -1;
            }

            // Saved items are found by ID. Unsaved ones are matched by their tables and columns,
            // and the position of that stored match is returned.
            if (item.ID > 0)
            {
                return IndexOf(item.ID);
            }

            Relation relation = this[item.ChildTableName, item.ChildColumnName, item.ParentTableName, item.ParentColumnName];
            if (relation != null)
            {
                return IndexOf(relation.ID);
            }

            return -1;
        }

        public int IndexOf(long ldID)
        {
            // Linear scan over the list; -1 when no item has that ID.
            for (int i = 0; i < this.Count; i++)
            {
                if (ldID == this.GetItemByIndex(i).ID)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Create a new relation and insert it to the list
        /// </summary>
        /// <param name="childTableName">Name of the child table.</param>
        /// <param name="childColumnName">Name of the child column.</param>
        /// <param name="parentTableName">Name of the parent table.</param>
        /// <param name="relationType">Type of the relation.</param>
        [CanBeNull]
        public Relation Add([NotNull]string childTableName, [NotNull]string childColumnName, [NotNull]string parentTableName, [NotNull]string relationType)
        {
            // The base Add inserts the relation and assigns its ID. The lookup then returns the
            // instance held by the list, or null if it can't be found by that ID.
            Relation relation = new Relation(this.TBConnection, childTableName, childColumnName, parentTableName, relationType);
            Add(relation);

            if (TryGetWithIndex(Relation.ATTR_ID, relation.ID, out relation))
            {
                return relation;
            }

            return null;
        }

        /// <summary>
        /// Create a new relation and insert it to the list
        /// </summary>
        /// <param name="childTableName">Name of the child table.</param>
        /// <param name="childColumnName">Name of the child column.</param>
        /// <param name="parentTableName">Name of the parent table.</param>
        /// <param name="parentColumnName">Name of the parent column.</param>
        /// <param name="relationType">Type of the relation.</param>
        [CanBeNull]
        public Relation Add([NotNull]string childTableName, [NotNull]string childColumnName, [NotNull]string parentTableName, [NotNull]string parentColumnName, [NotNull]string relationType)
        {
            // Neither split nor merge is set, and the relation is created active.
            return Add(childTableName, childColumnName, parentTableName, parentColumnName, relationType, RelationSplitMode.None, RelationMergeMode.None);
        }

        /// <summary>
        /// Create a new relation and insert it to the list
        /// </summary>
        /// <param name="childTableName">Name of the child table.</param>
        /// <param name="childColumnName">Name of the child column.</param>
        /// <param name="parentTableName">Name of the parent table.</param>
        /// <param name="parentColumnName">Name of the parent column.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="splitMode">The split mode of the relation</param>
        /// <param name="mergeMode">The merge mode of the relation</param>
        [CanBeNull]
        public Relation Add([NotNull]string childTableName, [NotNull]string childColumnName, [NotNull]string parentTableName, [NotNull]string parentColumnName, [NotNull]string relationType, RelationSplitMode splitMode, RelationMergeMode mergeMode)
        {
            Relation relation = new Relation(this.TBConnection, childTableName, childColumnName, parentTableName, parentColumnName, relationType, splitMode, mergeMode);
            Add(relation);

            if (TryGetWithIndex(Relation.ATTR_ID, relation.ID, out relation))
            {
                return relation;
            }

            return null;
        }

        /// <summary>
        /// Create a new relation and insert it to the list
        /// </summary>
        /// <param name="childTableName">Name of the child table.</param>
        /// <param name="childColumnName">Name of the child column.</param>
        /// <param name="parentTableName">Name of the parent table.</param>
        /// <param name="parentColumnName">Name of the parent column.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="active">if set to <c>true</c> [active].</param>
        [CanBeNull]
        public Relation Add([NotNull]string childTableName, [NotNull]string childColumnName, [NotNull]string parentTableName, [NotNull]string parentColumnName, [NotNull]string relationType, bool active)
        {
            return Add(childTableName, childColumnName, parentTableName, parentColumnName, relationType, RelationSplitMode.None, RelationMergeMode.None, active);
        }

        /// <summary>
        /// Create a new relation and insert it to the list
        /// </summary>
        /// <param name="childTableName">Name of the child table.</param>
        /// <param name="childColumnName">Name of the child column.</param>
        /// <param name="parentTableName">Name of the parent table.</param>
        /// <param name="parentColumnName">Name of the parent column.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <param name="splitMode">The split mode of the relation</param>
        /// <param name="mergeMode">The merge mode of the relation</param>
        /// <param name="active">if set to <c>true</c> [active].</param>
        [CanBeNull]
        public Relation Add([NotNull]string childTableName, [NotNull]string childColumnName, [NotNull]string parentTableName, [NotNull]string parentColumnName, [NotNull]string relationType, RelationSplitMode splitMode, RelationMergeMode mergeMode, bool active)
        {
            Relation relation = new Relation(this.TBConnection, childTableName, childColumnName, parentTableName, parentColumnName, relationType, splitMode, mergeMode, active);
            Add(relation);

            if (TryGetWithIndex(Relation.ATTR_ID, relation.ID, out relation))
            {
                return relation;
            }

            return null;
        }
    }
}
