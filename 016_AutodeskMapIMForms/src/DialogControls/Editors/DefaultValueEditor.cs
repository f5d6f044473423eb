/*
 * Property-grid editor that opens DefaultValueDialog modally for one control or for a
 * multi-selection of controls. The first non-null selected control is edited. After OK, the dialog
 * is re-initialised and shown again while that control reports itself invalid, and a cancel
 * restores the value saved before editing. The resulting default is then copied to every other
 * selected control, and null is returned because the value is written straight to the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class DefaultValueEditor : UITypeEditor
{
    public DefaultValueEditor()
    {
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        UITypeEditorEditStyle result = UITypeEditorEditStyle.Modal;
        return result;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        List<Control> list = new List<Control>();
        DefaultValueDialog defaultValueDialog = new DefaultValueDialog();
        // A multi-selection arrives as a Control array, and null entries are dropped.
        if (Information.IsArray(RuntimeHelpers.GetObjectValue(context.Instance)))
        {
            Control[] selectedControls = (Control[])context.Instance;
            for (int i = 0; i < selectedControls.Length; i = checked(i + 1))
            {
                Control control = selectedControls[i];
                if (!Information.IsNothing(control))
                {
                    list.Add(control);
                }
            }
        }
        else
        {
            list.Add((Control)context.Instance);
        }
        // An array holding only nulls leaves nothing to edit.
        if (!list.Any())
        {
            return null;
        }
        Control editedControl = list[0];
        // Saved because an earlier OK in the loop may already have written a rejected value, which
        // a later cancel must undo.
        string savedDefault = editedControl.ValueDefault;
        while (true)
        {
            defaultValueDialog.Init(editedControl);
            if (defaultValueDialog.ShowDialog() != DialogResult.OK)
            {
                editedControl.ValueDefault = savedDefault;
                break;
            }
            // After OK the control may still reject its new state. The message is shown and the
            // loop reopens the dialog, with Init reloading from the control's current value.
            if (editedControl is IValidatableControl validatableControl && !validatableControl.IsValidControl)
            {
                System.Windows.Forms.MessageBox.Show(validatableControl.FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                continue;
            }
            break;
        }
        // Copies the final value, or the restored one after a cancel, to the other selected
        // controls.
        foreach (Control item in list)
        {
            if (!Information.IsNothing(item) && !editedControl.Equals(item))
            {
                item.ValueDefault = editedControl.ValueDefault;
            }
        }
        return null;
    }
}
