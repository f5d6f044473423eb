/*
 * Holds a set of node types in one of four modes, chosen by which constructor argument is
 * non-null: children of a node type, types linked to a statement, types linked to a category, or
 * every row of TB_EXPLORER_NODE_TYPE. LoadNodeTypes fills two sorted lists, one keyed by ID and
 * one keyed by case-insensitive name, and they are kept in step. Enumeration and integer indexing
 * follow ID order. In a scoped mode, Insert and Remove delegate to the explorer-wide collections
 * or link lists. Only the unscoped root mode writes table rows and raises Added and Removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Explorer.Events;

namespace Autodesk.Map.IM.Data.Explorer
{
    public class TreeNodeTypes : IEnumerable, IList, ICollection
    {
        internal const string TABLE_NAME = "TB_EXPLORER_NODE_TYPE";

        #region private fields

        private readonly TreeExplorer _explorer;
        private readonly TBConnection _connection;
        private readonly TreeNodeType _nodeType;
        private readonly TreeStatement _statement;
        private readonly TreeCategory _category;
        private readonly DBTable _table;
        /// <summary>
        /// Name-keyed view using CaseInsensitiveComparer, so lookups such as this["abc"] find
        /// "ABC".
        /// </summary>
        private readonly SortedList _nodeTypesForName;
        /// <summary>
        /// ID-keyed list that defines Count, enumeration order and integer indexes.
        /// </summary>
        private readonly SortedList _nodeTypesForID;

        #endregion

        #region constructors

        public TreeNodeTypes(TreeExplorer explorer) : this(explorer, null, null, null)
        {
            ;
        }

        public TreeNodeTypes(TreeExplorer explorer, TreeCategory category) : this(explorer, null, category, null)
        {
            ;
        }

        public TreeNodeTypes(TreeExplorer explorer, TreeStatement statement) : this(explorer, statement, null, null)
        {
            ;
        }

        public TreeNodeTypes(TreeExplorer explorer, TreeNodeType nodeType) : this(explorer, null, null, nodeType)
        {
            ;
        }

        /// <summary>
        /// When several arguments are set, LoadNodeTypes gives them this precedence: nodeType, then
        /// statement, then category. A DBTable is created for every instance, even scoped ones.
        /// </summary>
        public TreeNodeTypes(TreeExplorer explorer, TreeStatement statement, TreeCategory category,
            TreeNodeType nodeType)
        {
            _nodeTypesForID = new SortedList();
            _nodeTypesForName = new SortedList(new CaseInsensitiveComparer());
            _explorer = explorer;
            _connection = _explorer.Connection;
            _nodeType = nodeType;
            _statement = statement;
            _category = category;
            _table = new DBTable(_connection, TABLE_NAME);
        }

        #endregion

        public void LoadNodeTypes()
        {
            // Both maps are cleared first, so a reload drops entries whose links were removed.
            _nodeTypesForID.Clear();
            _nodeTypesForName.Clear();
            if (_nodeType != null)
            {
                foreach (TreeNodeType row in _explorer.NodeTypes)
                {
                    // Picks every global node type whose parent name equals this node type's Name,
                    // ignoring case.
                    if (String.Compare(row.ParentNodeTypeName, _nodeType.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        _nodeTypesForID[row.ID] = row;
                        _nodeTypesForName[row.Name] = row;
                    }
                }
            }
            else if (_statement != null)
            {
                foreach (TreeStmtType row in _explorer.StmtTypes)
                {
                    // Keeps the link rows for this statement; a link whose type name resolves to
                    // no node type throws with the statement ID and the type name.
                    if (row.StatementID == _statement.ID)
                    {
                        TreeNodeType nodeType = row.NodeType;
                        if (nodeType == null)
                        {
                            throw new Exception.IMException(Exception.IMExceptionType.ExplorerNodeTypeNotFound,
                                new[]
                                {
                                    row.StatementID.ToString(),
                                    row.TypeName
                                });
                        }
                        _nodeTypesForID[nodeType.ID] = nodeType;
                        _nodeTypesForName[nodeType.Name] = nodeType;
                    }
                }
            }
            else if (_category != null)
            {
                foreach (TreeCatType row in _explorer.CatTypes)
                {
                    // Handles category links the same way as statement links.
                    if (row.CategoryID == _category.ID)
                    {
                        TreeNodeType nodeType = row.NodeType;
                        if (nodeType == null)
                        {
                            throw new Exception.IMException(Exception.IMExceptionType.ExplorerNodeTypeNotFound,
                                new[]
                                {
                                    row.CategoryID.ToString(),
                                    row.TypeName
                                });
                        }
                        _nodeTypesForID[nodeType.ID] = nodeType;
                        _nodeTypesForName[nodeType.Name] = nodeType;
                    }
                }
            }
            else
            {
                // Root mode builds new TreeNodeType objects from the table rows, so each call
                // replaces previous instances. If two names differ only in case, the later row
                // overwrites the first in the name map, but both stay in the ID list.
                foreach (Row row in _table.GetRows(null, "NAME"))
                {
                    TreeNodeType nodeType = new TreeNodeType(_explorer, row);
                    _nodeTypesForID[nodeType.ID] = nodeType;
                    _nodeTypesForName[nodeType.Name] = nodeType;
                }
            }
        }

        /// <summary>
        /// Changes memory only: no table write and no event. An existing key is not replaced, so
        /// adding a duplicate ID or name keeps the earlier object in that map.
        /// </summary>
        public void AddSimple(TreeNodeType nodeType)
        {
            if (!_nodeTypesForID.ContainsKey(nodeType.ID))
                _nodeTypesForID[nodeType.ID] = nodeType;
            if (!_nodeTypesForName.ContainsKey(nodeType.Name))
                _nodeTypesForName[nodeType.Name] = nodeType;
        }

        public void AddRangeSimple(TreeNodeTypes nodeTypes)
        {
            foreach (TreeNodeType nodeType in nodeTypes)
                AddSimple(nodeType);
        }

        internal void RemoveSimple(TreeNodeType nodeType)
        {
            // Lookup is by value rather than by key, so the entry is still found after the node
            // type's Name or ID has changed.
            var index = _nodeTypesForID.IndexOfValue(nodeType);
            if (index != -1)
                _nodeTypesForID.RemoveAt(index);

            index = _nodeTypesForName.IndexOfValue(nodeType);
            if (index != -1)
                _nodeTypesForName.RemoveAt(index);
        }


        #region public members of pseudo property

        #region Table

        public DBTable Table
        {
            get { return _table; }
        }

        #endregion

        #endregion

        #region IEnumerable

        public IEnumerator GetEnumerator()
        {
            // Values of a SortedList come out in ascending ID order.
            return _nodeTypesForID.Values.GetEnumerator();
        }

        #endregion

        #region IList

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            // The index is resolved in ID order before removing; an out-of-range index yields null
            // from the indexer.
            Remove(this[index]);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, value as TreeNodeType);
        }

        /// <summary>
        /// The index is ignored, because order is always by ID. Each scoped mode makes sure that
        /// the node type exists globally, then adds a link or sets the parent. These branches do
        /// not touch this collection's own maps.
        /// </summary>
        public bool Insert(int index, TreeNodeType nodeType)
        {
            if (_statement != null)
            {
                // A node type that is not yet known globally is first inserted through the root
                // collection; a failed insert aborts before any link is created.
                if (!_explorer.NodeTypes.Contains(nodeType))
                {
                    if (_explorer.NodeTypes.Add(nodeType) == -1)
                        return false;
                }
                TreeStmtType stmtType = new TreeStmtType(_explorer, _statement.ID, nodeType.Name);
                _explorer.StmtTypes.Add(stmtType);
                return true;
            }
            else if (_category != null)
            {
                if (!_explorer.NodeTypes.Contains(nodeType))
                {
                    if (_explorer.NodeTypes.Add(nodeType) == -1)
                        return false;
                }
                TreeCatType catType = new TreeCatType(_explorer, _category.ID, nodeType.Name);
                _explorer.CatTypes.Add(catType);
                return true;
            }
            else if (_nodeType != null)
            {
                // Child mode links by writing the parent's name into the new type, then lets the
                // root collection insert it.
                nodeType.ParentNodeTypeName = _nodeType.Name;
                return (_explorer.NodeTypes.Add(nodeType) != -1) ? true : false;
            }
            Row row = nodeType.Row;
            // Root mode is the only one that inserts a table row. Reset adopts the stored row and
            // clears the modified flags before the maps are updated and Added is raised.
            if (_table.InsertRow(ref row))
            {
                nodeType.Reset(row);
                _nodeTypesForID[nodeType.ID] = nodeType;
                _nodeTypesForName[nodeType.Name] = nodeType;
                OnAdded(new NodeTypeEventArgs(nodeType));
                return true;
            }
            return false;
        }

        void IList.Remove(object value)
        {
            Remove(value as TreeNodeType);
        }

        public void Remove(TreeNodeType nodeType)
        {
            // Scoped modes only drop the link or delegate to the root; the node-type row survives.
            if (_statement != null)
            {
                _explorer.StmtTypes.Remove(nodeType);
                return;
            }
            if (_category != null)
            {
                _explorer.CatTypes.Remove(nodeType);
                return;
            }
            if (_nodeType != null)
            {
                _explorer.NodeTypes.Remove(nodeType);
                return;
            }
            // Links to statements and categories are removed before the row, so no link is left
            // pointing at a deleted type.
            _explorer.StmtTypes.Remove(nodeType);
            _explorer.CatTypes.Remove(nodeType);
            // Deletes by case-insensitive name; ToUpper on both sides and doubled single quotes
            // keep the SQL literal well formed. A delete that matches nothing throws instead of
            // returning.
            if (_table.DeleteRow("Upper(Name)='" + nodeType.Name.ToUpper().Replace("'", "''") + "'"))
            {
                _nodeTypesForID.Remove(nodeType.ID);
                _nodeTypesForName.Remove(nodeType.Name);
                OnRemoved(new NodeTypeEventArgs(nodeType));
            }
            else
                throw new Exception.IMException(Exception.IMExceptionType.ExplorerNodeTypeNotFound, nodeType.Name);
        }

        bool IList.Contains(object value)
        {
            return Contains(value as TreeNodeType);
        }

        public bool Contains(TreeNodeType nodeType)
        {
            // Membership is decided by name, not by reference or ID; null is never contained.
            return (nodeType != null) && Contains(nodeType.Name);
        }

        public bool Contains(string name)
        {
            return _nodeTypesForName.ContainsKey(name);
        }

        public bool Contains(long ID)
        {
            return _nodeTypesForID.ContainsKey(ID);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as TreeNodeType);
        }

        public int IndexOf(TreeNodeType nodeType)
        {
            return IndexOf(nodeType.Name);
        }

        public int IndexOf(string name)
        {
            // Gives the position in ID order. A missing name makes the name indexer return null,
            // and IndexOfValue(null) then yields -1.
            return _nodeTypesForID.IndexOfValue(_nodeTypesForName[name]);
        }

        public int IndexOf(long id)
        {
            return _nodeTypesForID.IndexOfKey(id);
        }

        int IList.Add(object value)
        {
            return Add(value as TreeNodeType);
        }

        public TreeNodeType Add(string name, string designer)
        {
            TreeNodeType nodeType = new TreeNodeType(_explorer, name, designer);
            if (Add(nodeType) == -1)
                return null;
            return nodeType;
        }

        public TreeNodeType Add(long id, string name, string designer)
        {
            TreeNodeType nodeType = new TreeNodeType(_explorer, id, name, designer);
            if (Add(nodeType) == -1)
                return null;
            return nodeType;
        }

        public int Add(TreeNodeType nodeType)
        {
            // Returns -1 on failure, otherwise the current Count rather than the insertion
            // position. In a scoped mode Count may be unchanged, so for example an empty statement
            // collection returns 0 on success.
            if (!Insert(Count, nodeType))
                return -1;
            return Count;
        }

        public void Clear()
        {
            // Walks backwards so that each removal does not shift the indexes still to be visited.
            for (int i = Count - 1; i >= 0; i--)
            {
                Remove(this[i]);
            }
        }

        public void Reset()
        {
            LoadNodeTypes();
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        public TreeNodeType this[int index]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing.
                if (index >= Count || index < 0)
                    return null;
                return _nodeTypesForID.GetByIndex(index) as TreeNodeType;
            }
        }

        public TreeNodeType this[long id]
        {
            // A missing key returns null, because the SortedList indexer does so.
            get { return _nodeTypesForID[id] as TreeNodeType; }
        }

        public TreeNodeType this[string name]
        {
            // Name lookup ignores case through the name map's comparer.
            get { return _nodeTypesForName[name] as TreeNodeType; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        #endregion

        #region ICollection

        public void CopyTo(Array array, int index)
        {
            // Copying and synchronization queries are not supported and throw.
            throw new NotSupportedException();
        }

        public bool IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return _nodeTypesForID.Count; }
        }

        public object SyncRoot
        {
            get { return _nodeTypesForID.SyncRoot; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event is raised after a <see cref="TreeNodeType"/> is added to the <see cref="TreeNodeTypes"/> collection.
        /// </summary>
        public event EventHandler<NodeTypeEventArgs> Added;

        /// <summary>
        /// Event is raised after a <see cref="TreeNodeType"/> is updated.
        /// </summary>
        public event EventHandler<NodeTypeEventArgs> Updated;

        /// <summary>
        /// Event is raised after a <see cref="TreeNodeType"/> is removed from the  <see cref="TreeNodeTypes"/> collection.
        /// </summary>
        public event EventHandler<NodeTypeEventArgs> Removed;

        protected void OnAdded(NodeTypeEventArgs e)
        {
            if (Added != null)
                Added(this, e);
        }

        /// <summary>
        /// Internal so that TreeNodeType.Update can raise Updated on the explorer's collection
        /// after a successful write.
        /// </summary>
        internal void OnUpdated(NodeTypeEventArgs e)
        {
            if (Updated != null)
                Updated(this, e);
        }

        protected void OnRemoved(NodeTypeEventArgs e)
        {
            if (Removed != null)
                Removed(this, e);
        }

        #endregion
    }
}
