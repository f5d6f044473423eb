/*
 * Declares a callback type that passes a label's text together with an integer label format.
 */
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor.Dialogs;
using DataGridViewComboBoxColumn = System.Windows.Forms.DataGridViewComboBoxColumn;
using DataGridViewComboBoxEditingControl = System.Windows.Forms.DataGridViewComboBoxEditingControl;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    /// <summary>
    /// Handlers get both values by value and return nothing, so they cannot change what the caller
    /// holds.
    /// </summary>
    public delegate void LabelFormatInfoHandler(string labelText, int labelFormat);
}
