/*
 * Wraps one row of the TB_EXPLORER_NODE_TYPE table as a node type and exposes its ID, NAME,
 * DESIGNER and PARENT_NODE_TYPE_NAME columns as properties. Child types and the ancestor chain are
 * built lazily from the explorer's global NodeTypes collection and are then cached. The name held
 * before a rename is remembered, so that Update can move category-type links from the old name to
 * the new one inside one transaction. After a successful write, the instance is re-registered in
 * the explorer's NodeTypes and the Updated event is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Explorer.Events;

namespace Autodesk.Map.IM.Data.Explorer
{
    public class TreeNodeType
    {
        #region Private fields

        /// <summary>
        /// The default value for the <see cref="Designer"/>-Attribute
        /// </summary>
        private readonly string DefaultDesignerName = Config.ProductInfo.ClientProductName;

        private TreeExplorer _explorer;
        private Row _row;
        private TreeNodeTypes _nodeTypes;
        private TreeNodeTypes _parentNodeTypes;
        /// <summary>
        /// NAME value captured on the first rename since the last successful Update; null means the
        /// name is unchanged, and Update uses it as the rename flag.
        /// </summary>
        private object _oldName;

        #endregion

        internal TreeNodeType(TreeExplorer explorer, Row row)
        {
            _explorer = explorer;
            _row = row;
        }

        /// <summary>
        /// Passing -1 as the id makes the main constructor generate a new key.
        /// </summary>
        public TreeNodeType(TreeExplorer explorer, string typeName, string designer) : this(explorer, -1, typeName, designer) { ; }

        public TreeNodeType(TreeExplorer explorer, long id, string typeName, string designer)
        {
            _explorer = explorer;
            // -1 is the sentinel for "generate"; the next key comes from the node-type table with
            // the greater-than-10000 option.
            if (id == -1)
                id = Convert.ToInt64(_explorer.NodeTypes.Table.GetNextKey(Provider.Connection.UseIDGreaterThan10000.True));
            // Uniqueness is checked by ID against the explorer-wide NodeTypes collection, so a
            // taken ID throws before any row is created.
            if (_explorer.NodeTypes.Contains(id))
                throw new Exception.IMException(Exception.IMExceptionType.ExplorerNodeTypeIDAlreadyExists, id.ToString());
            _row = _explorer.NodeTypes.Table.CreateRow(id);
            Name = typeName;
            Designer = designer;
        }

        public long ID
        {
            get { return _row.Attributes.Get("ID").ValueLong; }
            set { _row.Attributes.Get("ID").Value = value; }
        }

        [Data.DataValidation.AttributeValidationRule("TB_EXPLORER_NODE_TYPE", "NAME")]
        public string Name
        {
            get { return _row.Attributes.Get("NAME").ValueString; }
            set
            {
                Attribute nameAttribute = _row.Attributes.Get("NAME");
                // Only the first assignment stores the previous value; later ones keep it. For
                // example, renaming A to B and then to C still leaves _oldName as A, so Update
                // relinks rows named A.
                _oldName = (_oldName == null) ? nameAttribute.Value : _oldName;
                nameAttribute.Value = value;
            }
        }

        [Data.DataValidation.AttributeValidationRule("TB_EXPLORER_NODE_TYPE", "DESIGNER")]
        public string Designer
        {
            // A DBNull column is returned as null, so IsTopobaseNodeType and callers can test for
            // null directly.
            get { return _row.Attributes.IsDBNull("DESIGNER") ? null : _row.Attributes.Get("DESIGNER").ValueString; }
            set { _row.Attributes.Get("DESIGNER").Value = value; }
        }

        [Data.DataValidation.AttributeValidationRule("TB_EXPLORER_NODE_TYPE", "PARENT_NODE_TYPE_NAME")]
        public string ParentNodeTypeName
        {
            get
            {
                // A DBNull parent name becomes null, which ParentNodeType and GetParentNodeTypes
                // treat as "no parent".
                return _row.Attributes.IsDBNull("PARENT_NODE_TYPE_NAME")
                    ? null
                    : _row.Attributes.Get("PARENT_NODE_TYPE_NAME").ValueString;
            }
            set { _row.Attributes.Get("PARENT_NODE_TYPE_NAME").Value = value; }
        }

        internal Row Row
        {
            get { return _row; }
        }

        public bool Modified
        {
            get
            {
                // True as soon as any attribute of the row reports a change; an unchanged row
                // makes Update return early.
                foreach (Attribute attribute in _row.Attributes)
                {
                    if (attribute.Modified)
                        return true;
                }
                return false;
            }
            set
            {
                // Setting the flag applies it to every attribute, which clears or marks the whole
                // row at once.
                foreach (Attribute attribute in _row.Attributes)
                {
                    attribute.Modified = value;
                }
            }
        }

        public TreeNodeTypes ChildNodeTypes
        {
            get
            {
                // Built and loaded once, as the types whose parent name matches this Name; this
                // class does not reload it later.
                if (_nodeTypes == null)
                {
                    _nodeTypes = new TreeNodeTypes(_explorer, this);
                    _nodeTypes.LoadNodeTypes();
                }
                return _nodeTypes;
            }
        }

        public TreeNodeType ParentNodeType
        {
            get
            {
                if (ParentNodeTypeName != null)
                    return _explorer.NodeTypes[ParentNodeTypeName];
                return null;
            }
        }

        public TreeNodeTypes ParentNodeTypes
        {
            get
            {
                // Built on first access only, nearest parent first. A later change to
                // ParentNodeTypeName is not reflected until a new instance is created.
                if (_parentNodeTypes == null)
                {
                    _parentNodeTypes = new TreeNodeTypes(_explorer);
                    GetParentNodeTypes(this);
                }
                return _parentNodeTypes;
            }
        }
        private void GetParentNodeTypes(TreeNodeType nodeType)
        {
            // Follows the chain upward by name lookup in the explorer's NodeTypes and stops at the
            // first type with no parent name.
            if (nodeType.ParentNodeType != null)
            {
                _parentNodeTypes.AddSimple(nodeType.ParentNodeType);
                GetParentNodeTypes(nodeType.ParentNodeType);
            }
        }

        public TBConnection Connection
        {
            get { return _explorer.Connection; }
        }

        /// <summary>
        /// Gets a value indicating if this <see cref="TreeNodeType"/> is defined by Topobase.
        /// </summary>
        public bool IsTopobaseNodeType
        {
            get
            {
                // The comparison ignores case, so a designer that differs only in letter case from
                // the product name still counts.
                if (String.Compare(Designer, DefaultDesignerName, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
                return false;
            }
        }

        public bool IsChildFrom(TreeNodeType parent)
        {
            // Tests the whole ancestor chain, not only the direct parent; Contains matches by
            // name, and a null parent gives false.
            return ParentNodeTypes.Contains(parent);
        }

        public bool Update()
        {
            // Nothing to write, so this counts as success without touching the database.
            if (!Modified)
                return true;

            bool nameChanged = (_oldName != null);
            Provider.Transaction transaction = null;
            // A transaction is opened only for a rename, because the row update and the link
            // updates must then succeed together.
            if (nameChanged)
                transaction = _explorer.Connection.BeginTransaction();
            try
            {
                if (_explorer.NodeTypes.Table.UpdateRow(ref _row))
                {
                    if (nameChanged)
                    {
                        // Matches are collected first and changed afterwards, so CatTypes is not
                        // changed while it is being enumerated.
                        IList<TreeCatType> toBeUpdated = new List<TreeCatType>();
                        foreach (TreeCatType row in _explorer.CatTypes)
                        {
                            if (row.TypeName.Equals(_oldName))
                                toBeUpdated.Add(row);
                        }
                        foreach (TreeCatType row in toBeUpdated)
                        {
                            row.TypeName = Name;
                            row.Update();
                        }
                        _oldName = null;
                    }
                    // The flags are cleared and the transaction is committed, then set to null so
                    // that the finally block does not roll it back.
                    Modified = false;
                    if (transaction != null)
                    {
                        transaction.Commit();
                        transaction.Dispose();
                        transaction = null;
                    }
                    // need to refresh the list
                    _explorer.NodeTypes.RemoveSimple(this);
                    // Remove and re-add refresh the name key after a rename; RemoveSimple finds
                    // the entry by object value, so a stale name key does not prevent its removal.
                    _explorer.NodeTypes.AddSimple(this);
                    _explorer.NodeTypes.OnUpdated(new NodeTypeEventArgs(this));
                    return true;
                }
            }
            finally
            {
                if (transaction != null)
                {
                    // This is reached when UpdateRow returns false or an exception was thrown, so
                    // any partial relinking is undone.
                    transaction.Rollback();
                    transaction.Dispose();
                }
            }

            return false;
        }

        public void Reset()
        {
            // Reloads the stored row by ID, which discards unsaved edits. The pending _oldName is
            // not cleared here.
            Reset(_explorer.NodeTypes.Table.GetRow(ID));
        }

        internal void Reset(Row row)
        {
            // Also used after an insert, to adopt the row returned by the table and mark it clean.
            _row = row;
            Modified = false;
        }
    }
}
