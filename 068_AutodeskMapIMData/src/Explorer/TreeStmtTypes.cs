using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// Collection of statement-to-node-type assignments stored in TB_EXPLORER_STMT_TYPE.
    /// </summary>
    public class TreeStmtTypes : MetaDataList<TreeStmtType>
    {
        internal const string TABLE_NAME = "TB_EXPLORER_STMT_TYPE";

        private TreeExplorer _explorer;
        private TBConnection _connection;
        private DBTable _table;


        internal TreeStmtTypes(TreeExplorer explorer)
            : base(() => new TreeStmtType(explorer))
        {
            _explorer = explorer;
            _connection = _explorer.Connection;
        }


        /// <summary>
        /// Created on first access, then reused.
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
        /// All statement types, which have the NodeType will be automatically delete as well.
        /// </summary>
        /// <param name="nodeType">NodeType</param>
        new public void Remove(TreeNodeType nodeType)
        {
            // Removing while enumerating the index result is only sound if that result is a
            // separate collection from the list being changed.
            foreach (TreeStmtType stmtType in this[nodeType.Name])
            {
                Remove(stmtType);
            }
        }

        /// <summary>
        /// Does the instance contain a TreeStmtType with the id.
        /// </summary>
        /// <param name="ID">ID of the TreeStmtType.</param>
        public bool Contains(long ID)
        {
            // Checks the assignment ID, not a statement ID.
            return (this[ID] != null);
        }


        /// <summary>
        /// Access the stmtTypes directly with the raw index.
        /// </summary>
        /// <param name="index">raw index.</param>
        /// <returns>Null, if not valid index.</returns>
        new public TreeStmtType this[int index]
        {
            get
            {
                TreeStmtType stmtType;
                // Null for an index out of range.
                TryGetItemByIndex(index, out stmtType);
                return stmtType;
            }
        }


        /// <summary>
        /// Access the stmtTypes via their ID.
        /// </summary>
        /// <param name="id">ID of the stmtType.</param>
        /// <returns>Null, if not exists.</returns>
        public TreeStmtType this[long id]
        {
            get
            {
                TreeStmtType stmtType;
                // ID is a unique index, so at most one entry is returned.
                TryGetWithIndex("ID", id, out stmtType);
                return stmtType;
            }
        }


        /// <summary>
        /// Access the stmtTypes via their name.
        /// </summary>
        /// <param name="typeName">Name of the stmtType.</param>
        /// <returns>Collection of stmtTypes.</returns>
        public ICollection<TreeStmtType> this[string typeName]
        {
            get
            {
                ICollection<TreeStmtType> stmtTypes;
                // Matched through an upper-case normaliser, so "road" and "ROAD" find the same
                // entries.
                TryGetWithIndex("TYPE_NAME", typeName, out stmtTypes);
                // Never returns null; an unknown name yields an empty list.
                return stmtTypes ?? new List<TreeStmtType>();
            }
        }
    }
}
