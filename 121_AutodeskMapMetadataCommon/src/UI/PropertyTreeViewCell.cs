/*
 * A grid cell that picks its editor from the tree node bound to its owning row, and fills that
 * editor once the grid has created it. EditType first raises a pre-editing event on the node's
 * tree view, so handlers can name an editor type. Otherwise it maps the node's data type to an
 * editing control, or returns null for read-only and unknown nodes. ValueType reports the custom
 * value type only for Custom nodes. InitializeEditingControl stores the row index on the node,
 * raises an initialization event, then copies the cell value into the custom or popup text editor.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeViewCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get
            {
                // The cast throws InvalidCastException if the cell sits in any row other than a
                // PropertyTreeViewRow.
                PropertyTreeNode node = ((PropertyTreeViewRow)OwningRow).Node;

                PropertyTreeNodeEventArgs preArgs = new PropertyTreeNodeEventArgs(PropertyTreeNodeAction.Edit, node);
                node.PropertyTreeView.FirePreNodeEditing(node.PropertyTreeView, preArgs);
                // A handler-supplied type wins over every rule below, even for a read-only or
                // unknown node.
                if (preArgs.EditType != null)
                {
                    return preArgs.EditType;
                }

                // Checked before ReadOnly, so a read-only Custom node still gets the custom
                // editor.
                if (node.DataType == PropertyTreeNodeDataType.Custom)
                {
                    return typeof(DataGridViewCustomEditingControl);
                }

                if (node.ReadOnly || node.DataType == PropertyTreeNodeDataType.Unknow)
                {
                    // With no editing control type, the grid has nothing to host, so these nodes
                    // show their value without an editor.
                    return null;
                }

                switch (node.DataType)
                {
                    case PropertyTreeNodeDataType.Boolean:
                    // Boolean and Enum share the combo box editor.
                    case PropertyTreeNodeDataType.Enum:
                        return typeof(DataGridViewComboBoxFEditingControl);
                    case PropertyTreeNodeDataType.Custom:
                        return typeof(DataGridViewTextBoxEditingControl);
                    case PropertyTreeNodeDataType.Text:
                        return typeof(DataGridViewPopupTextBoxEditingControl);
                    case PropertyTreeNodeDataType.Integer:
                        return typeof(DataGridViewIntegerEditingControl);
                    case PropertyTreeNodeDataType.Double:
                        return typeof(DataGridViewDoubleEditingControl);
                    default:
                        return typeof(DataGridViewTextBoxEditingControl);
                }
            }
        }

        public override Type ValueType
        {
            get
            {
                PropertyTreeNode node = ((PropertyTreeViewRow)OwningRow).Node;
                if (node.DataType == PropertyTreeNodeDataType.Custom)
                {
                    return typeof(DataGridViewCustomEditingValue);
                }
                else
                {
                    return typeof(string);
                }
            }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            PropertyTreeNode node = ((PropertyTreeViewRow)OwningRow).Node;
            // Stored before the event fires, so handlers of FireInitializeEditingControl can read
            // the node's current row.
            node.RowIndex = rowIndex;

            PropertyTreeViewInitializeEditingControlEventArgs args = new PropertyTreeViewInitializeEditingControlEventArgs(node, initialFormattedValue, dataGridViewCellStyle);
            // Handlers run after the base setup, and the value copy below runs after them.
            node.PropertyTreeView.FireInitializeEditingControl(node.PropertyTreeView, args);

            // Runs after the base setup and the handlers. It only applies when EditType chose the
            // matching control for Custom and Text nodes.
            if (node.DataType == PropertyTreeNodeDataType.Custom)
            {
                // The as-cast yields null when a pre-editing handler chose another control, and
                // the copy is then skipped.
                DataGridViewCustomEditingControl editingControl = DataGridView.EditingControl as DataGridViewCustomEditingControl;
                if (editingControl != null)
                    editingControl.CustomEditingValue = (DataGridViewCustomEditingValue)Value;
            }
            else if (node.DataType == PropertyTreeNodeDataType.Text)
            {
                DataGridViewPopupTextBoxEditingControl editingControl = DataGridView.EditingControl as DataGridViewPopupTextBoxEditingControl;
                if (editingControl != null)
                    editingControl.EditingControlFormattedValue = Value as string;
            }
        }
    }
}
