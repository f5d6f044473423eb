/*
 * Lets the designer edit a combo box control's detail settings in a modal dialog and roll them
 * back if the user cancels. EditValue saves the six Detail* properties first. It then reopens the
 * dialog until the user either cancels or confirms a state the control accepts as valid. Only
 * cancelling restores the saved values.
 */
using Autodesk.Map.IM.Config;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class ComboBoxEditor : UITypeEditor
{
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        => UITypeEditorEditStyle.Modal;

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        ComboBoxDialog dialog = new ComboBoxDialog();
        ComboBox control = (ComboBox)context.Instance;
        string detailDocument = control.DetailDocument;
        string detailTable = control.DetailTable;
        string detailFieldName = control.DetailFieldName;
        string detailList = control.DetailList;
        string detailOrderBy = control.DetailOrderBy;
        string detailFilter = control.DetailFilter;

        // The dialog is set up again from the control on each pass, so after a validation error
        // the user sees the edits made so far, not the saved values.
        while (true)
        {
            dialog.Init(control);
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                break;
            }

            if (control is IValidatableControl validatableControl && !validatableControl.IsValidControl)
            {
                MessageBox.Show(
                    validatableControl.FormattedErrorMessage,
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
            else
            {
                return null;
            }
        }

        // Reached only by cancelling; puts back the values saved before the first pass.
        control.DetailDocument = detailDocument;
        control.DetailTable = detailTable;
        control.DetailFieldName = detailFieldName;
        control.DetailList = detailList;
        control.DetailOrderBy = detailOrderBy;
        control.DetailFilter = detailFilter;
        return null;
    }
}
