/*
 * Event payloads for the property tree. PropertyTreeNodeEventArgs carries a node and the kind of
 * change to handlers of add, remove, expand and collapse notifications. Its IsCancelled flag is
 * read back by the raiser after the "before" handlers run, so a handler can veto the change.
 * PropertyTreeViewInitializeEditingControlEventArgs bundles a node with the grid's current editing
 * control, the starting value and the cell style when editing begins.
 */
using System;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeNodeEventArgs : EventArgs
    {
        #region Member
        private PropertyTreeNodeAction _action = PropertyTreeNodeAction.Unknow;
        private PropertyTreeNode _node;
        /// <summary>
        /// A handler of a "before" notification sets this to true; the collection and node code
        /// check it afterwards and abandon the add, remove, expand or collapse.
        /// </summary>
        private bool _isCancelled;
        private Type _editType;
        #endregion
        #region Property
        public PropertyTreeNodeAction Action
        {
            get
            {
                return _action;
            }
        }
        public PropertyTreeNode Node
        {
            get
            {
                return _node;
            }
        }
        public bool IsCancelled
        {
            get
            {
                return _isCancelled;
            }
            set
            {
                _isCancelled = value;
            }
        }
        public Type EditType
        {
            get
            {
                return _editType;
            }
            set
            {
                _editType = value;
            }
        }
        #endregion
        #region Constructor
        public PropertyTreeNodeEventArgs(PropertyTreeNodeAction action
                                   , PropertyTreeNode node)
        {
            _action = action;
            _node = node;
        }
        #endregion
    }
    public class PropertyTreeViewInitializeEditingControlEventArgs : EventArgs
    {
        #region Member
        private PropertyTreeNode _node;
        private System.Windows.Forms.Control _editingControl;
        private object _initialFormattedValue;
        private System.Windows.Forms.DataGridViewCellStyle _cellStyle;
        #endregion
        #region Property
        public PropertyTreeNode Node
        {
            get { return _node; }
        }
        public System.Windows.Forms.Control EditingControl
        {
            get { return _editingControl; }
        }
        public object InitialFormattedValue
        {
            get { return _initialFormattedValue; }
        }
        public System.Windows.Forms.DataGridViewCellStyle CellStyle
        {
            get { return _cellStyle; }
            set { _cellStyle = value; }
        }
        #endregion Property
        public PropertyTreeViewInitializeEditingControlEventArgs(
                                                          PropertyTreeNode node
                                                         , object initialFormattedValue
                                                         , System.Windows.Forms.DataGridViewCellStyle cellStyle)
        {
            _node = node;
            _initialFormattedValue = initialFormattedValue;
            _cellStyle = cellStyle;
            // The editing control is read from the grid when this object is built. The node must
            // therefore already belong to a view that has a grid, and the control is whatever the
            // grid is editing at that moment.
            _editingControl = node.PropertyTreeView.DataGridView.EditingControl;
        }
    }
}
