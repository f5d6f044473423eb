/*
 * Per-node hooks for editing a property tree node in a grid: initialize the node, name the editing
 * control type, prepare that control, then validate, parse and format values.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    using System;
    using System.Windows.Forms;

    public interface IPropertyTreeViewHandler
    {
        void Intialize(PropertyTreeNode node);
        Type ConstructEditingType(PropertyTreeNode node);
        void InitializeEditingControl(Control ctrl, PropertyTreeNode node,
            object initialFormattedValue, DataGridViewCellStyle cellStyle);
        bool Validate(PropertyTreeNode node, object value);
        object ParseValue(PropertyTreeNode node, IDataGridViewEditingControl ctrl);
        void FormatValue(PropertyTreeNode node, DataGridViewCellFormattingEventArgs e);

    }
}
