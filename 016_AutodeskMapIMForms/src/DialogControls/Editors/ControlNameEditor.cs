/*
 * Lets the designer fill the property being edited with the name of a control on the same dialog,
 * picked from a list. The chosen name is written back by late-bound assignment to the property the
 * descriptor names, so the same editor serves whichever property it is attached to.
 */
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class ControlNameEditor : UITypeEditor
{
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        Control control = (Control)context.Instance;
        ListDialog listDialog = new ListDialog(control.Dialog.ApplicationObject);
        // Cleared first so the list offers only this dialog's control names, in its control order.
        listDialog.List.Items.Clear();
        IEnumerator enumerator = control.Dialog.Controls.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                Control dialogControl = (Control)enumerator.Current;
                listDialog.List.Items.Add(dialogControl.Name);
            }
        }
        finally
        {
            if (enumerator is IDisposable)
            {
                (enumerator as IDisposable).Dispose();
            }
        }

        listDialog.Text = Resources.sControls;
        if (listDialog.Show())
        {
            string controlName = listDialog.List.SelectedValue;
            // CallType.Let sets the property named by the descriptor on the edited instance.
            // DesignTimePropertyChanged then tells the control that its design-time state changed.
            Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), context.PropertyDescriptor.Name, CallType.Let, new object[1] { controlName });
            control.DesignTimePropertyChanged();
        }

        return null;
    }
}
