/*
 * A modal property-grid editor that lists the database's tables, views and synonyms and writes the
 * chosen name into the edited property. Unlike the sibling editors, it also returns the name, so
 * the grid receives a value on both paths.
 */
using global::Autodesk.Map.IM.Data.Tools;
using global::Autodesk.Map.IM.Forms.My.Resources;
using global::Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class TableNameEditor : UITypeEditor
{
	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		Control control = (Control)context.Instance;
		ListDialog listDialog = new ListDialog(control.Application);
		control.Dialog.ConnectionTools.FillList(listDialog.List, FillStyleSimple.DBObjects);
		listDialog.Text = Resources.sTablesViewsSynonmys;
		string selectedValue;
		if (listDialog.Show())
		{
			selectedValue = listDialog.List.SelectedValue;
			// On confirmation the property is set directly and a design-time change is signalled,
			// and the same name is returned below.
			NewLateBinding.LateSetComplex(RuntimeHelpers.GetObjectValue(context.Instance), null, context.PropertyDescriptor.Name, new object[1] { selectedValue }, null, null, OptimisticSet: false, RValueBase: true);
			control.DesignTimePropertyChanged();
		}
		else
		{
			// When cancelled, the current value is read back (null becomes "") and returned, so
			// the property keeps its value.
			selectedValue = Conversions.ToString(Operators.ConcatenateObject(NewLateBinding.LateGet(RuntimeHelpers.GetObjectValue(context.Instance), null, context.PropertyDescriptor.Name, new object[0], null, null, null), ""));
		}
		return selectedValue;
	}
}
