/*
 * A modal property-grid editor that picks a column of the SqlTextBox's detail table from a list
 * and writes it into the edited property. With no detail table set, it only shows a message and
 * changes nothing.
 */
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.My.Resources;
using global::Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class SqlTextBoxColumnEditor : UITypeEditor
{
	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		SqlTextBox sqlTextBox = (SqlTextBox)context.Instance;
		ListDialog listDialog = new ListDialog(sqlTextBox.Application);
		if (Operators.CompareString(sqlTextBox.DetailTable, "", TextCompare: false) != 0)
		{
			// The list is cleared before filling so it holds only this table's columns.
			listDialog.List.Items.Clear();
			sqlTextBox.Dialog.ConnectionTools.FillList(listDialog.List, sqlTextBox.DetailTable, FillStyle.DBColumns);
			listDialog.Text = Resources.sColumns;
			if (listDialog.Show())
			{
				string selectedValue = listDialog.List.SelectedValue;
				// Sets the property by its descriptor name through late binding, so the same
				// editor serves any string property of the SqlTextBox.
				NewLateBinding.LateSetComplex(RuntimeHelpers.GetObjectValue(context.Instance), null, context.PropertyDescriptor.Name, new object[1] { selectedValue }, null, null, OptimisticSet: false, RValueBase: true);
				sqlTextBox.DesignTimePropertyChanged();
			}
		}
		else
		{
			sqlTextBox.Dialog.ApplicationObject.MessageBox(Resources.msgSelectDetailTaleFirst);
		}
		// Returns null on every path, as the change has already been applied directly.
		return null;
	}
}
