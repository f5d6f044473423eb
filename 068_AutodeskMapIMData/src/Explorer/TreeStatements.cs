using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// Collection of tree statements stored in TB_EXPLORER_STMT; re-sorted after every add or
    /// update so enumeration order follows TreeStatement.CompareTo.
    /// </summary>
    public class TreeStatements : MetaDataList<TreeStatement>
    {
        internal const string TABLE_NAME = "TB_EXPLORER_STMT";
        internal const string TABLE_NAME_DS = "TB_EXPLORER_DEF_STMT";

        private TreeExplorer _explorer;
        private TBConnection _connection;
        private DBTable _table;


        public TreeStatements(TreeExplorer explorer)
            : base(() => new TreeStatement(explorer))
        {
            _explorer = explorer;
            _connection = _explorer.Connection;
            // Both handlers are needed: a renamed or reprioritised statement must be moved just
            // like a new one.
            AfterAdd += StatementUpdated;
            AfterUpdate += StatementUpdated;
        }


        private void StatementUpdated(object sender, MetaTableEventArgs e)
        {
            Sort();
        }


        /// <summary>
        /// Orders the entries by TreeStatement.CompareTo; called automatically after each add or
        /// update.
        /// </summary>
        public void Sort()
        {
            SortEntries((x, y) => x.CompareTo(y));
        }


        /// <summary>
        /// Created on first access, then reused for the lifetime of this collection.
        /// </summary>
        [NotNull]
        protected override Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DBTable(_connection, TABLE_NAME);
                }
                return _table;
            }
        }


        /// <summary>
        /// Names are not unique, so this is true when at least one statement carries the name.
        /// </summary>
        public bool Contains(string name)
        {
            return this[name].Count > 0;
        }


        public bool Contains(long ID)
        {
            return (this[ID] != null);
        }


        /// <summary>
        /// Builds the statement, stores it and returns it; the add triggers a re-sort, so its index
        /// may differ from Count - 1.
        /// </summary>
        public TreeStatement Add(string name, string designer, string selectStatement)
        {
            TreeStatement statement = new TreeStatement(_explorer, name, designer, selectStatement);
            Add(statement);
            return statement;
        }


        public TreeStatement Add(long id, string name, string designer, string selectStatement)
        {
            TreeStatement statement = new TreeStatement(_explorer, id, name, designer, selectStatement);
            Add(statement);
            return statement;
        }


        /// <summary>
        /// Access the raw entries with an index (index &lt; Count).
        /// </summary>
        /// <param name="index">Index in the raw entries.</param>
        /// <returns>TreeStatement if successful, null if not.</returns>
        public new TreeStatement this[int index]
        {
            // Returns null instead of throwing when the index is out of range.
            get
            {
                TreeStatement statement;
                TryGetItemByIndex(index, out statement);
                return statement;
            }
        }


        /// <summary>
        /// Access the unique statements using their ID. 
        /// </summary>
        /// <param name="id">ID of the statement to access.</param>
        /// <returns>TreeStatement if successful, null if not.</returns>
        public TreeStatement this[long id]
        {
            get
            {
                TreeStatement statement;
                // ID is a unique index, so at most one statement matches.
                TryGetWithIndex("ID", id, out statement);
                return statement;
            }
        }


        /// <summary>
        /// Access the sub set of statements, which have a certain name. 
        /// </summary>
        /// <param name="name">Name of the statements to access.</param>
        /// <returns>A collection of statements.</returns>
        public ICollection<TreeStatement> this[string name]
        {
            get
            {
                ICollection<TreeStatement> statements;
                TryGetWithIndex("NAME", name, out statements);
                // Never returns null; an unknown name yields an empty list.
                return statements ?? new List<TreeStatement>();
            }
        }



        /// <summary>
        /// Orders nulls first, then by name using ordinal comparison, so case matters.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            // Null object is lesser
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            // Otherwise, let's compare on names
            TreeStatement? stmtX = x as TreeStatement;
            TreeStatement? stmtY = y as TreeStatement;
            // A non-null argument that is not a TreeStatement becomes null after the cast and
            // throws here.
            return string.Compare(stmtX!.Name, stmtY!.Name, StringComparison.Ordinal);
        }
    }
}
