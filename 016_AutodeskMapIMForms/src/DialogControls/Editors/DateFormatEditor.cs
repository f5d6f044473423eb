/*
 * Edits the date format of one or more selected text box controls at once. The selected instances
 * are gathered, and only the first one's column type is checked. If that column holds dates, the
 * format dialog edits the first control, and its resulting DateFormat is then copied to every
 * other selected control.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class DateFormatEditor : UITypeEditor
{
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        => UITypeEditorEditStyle.Modal;
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        DateFormatDialog dateFormatDialog = new DateFormatDialog();
        List<TextBox> list = new System.Collections.Generic.List<TextBox>();
        // With several controls selected the designer passes an array. Null entries are skipped,
        // and each entry must be a TextBox for the cast to succeed.
        if (Information.IsArray(context.Instance))
        {
            Control[] selectedControls = (Control[])context.Instance;
            int lastIndex = (selectedControls).Length - 1;
            for (int i = 0; i <= lastIndex; i++)
            {
                TextBox textBox = (TextBox)selectedControls[i];
                if (!Information.IsNothing(textBox))
                {
                    list.Add(textBox);
                }
            }
        }
        else
        {
            list.Add((TextBox)context.Instance);
        }
        if (!list.Any())
        {
            return null;
        }
        TextBox firstTextBox = list[0];
        // Init returns only after the modal dialog closes, so the copy below sees the final
        // format.
        if (firstTextBox.ColumnDefinition.Type == DataType.Date)
        {
            dateFormatDialog.Init(firstTextBox);
        }
        else
        {
            Microsoft.VisualBasic.Interaction.MsgBox(Resources.UseOnlyForOracleDateType, MsgBoxStyle.Information, Resources.Information);
            return null;
        }
        // This loop also runs when the user cancels, so the other controls then take the first
        // control's existing format. For example, with three controls selected and "d" chosen, the
        // other two also get "d".
        List<TextBox>.Enumerator enumerator = list.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                TextBox item = enumerator.Current;
                if (Information.IsNothing(item) || firstTextBox.Equals(item))
                {
                    continue;
                }
                item.DateFormat = firstTextBox.DateFormat;
            }
        }
        finally
        {
            enumerator.Dispose();
        }
        return null;
    }
}
