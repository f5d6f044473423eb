/*
 * Contract for a custom editor in a grid cell: StartEdit begins editing, EditStart and EditEnd
 * signal it, and ValueChanged with ReturnValue expose the outcome.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    using System;
    using System.Windows.Forms;

    public interface IDataGridViewCustomEditingHandler
    {
        bool ValueChanged { get; }
        DataGridViewCustomEditingValue ReturnValue { get; }
        
        void StartEdit(DataGridViewCustomEditingControl editingControl, DataGridViewCustomEditingValue editValue, int ndx);

        event EventHandler EditEnd;
        event EventHandler EditStart;
    }
}
