/*
 * A modal property-grid editor for SQL text. It reads the edited property by name through late
 * binding and shows the control's own SQL dialog or the shared one. It loops until the SQL passes
 * the control's validation or the user cancels, then writes the result and signals a design-time
 * change.
 */
using Autodesk.Map.IM.Config;
using global::Autodesk.Map.IM.Forms.Interfaces;
using global::Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class SqlEditor : UITypeEditor
{
	private Control mCtrlItem;

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		string sql = "";
		mCtrlItem = (Control)context.Instance;
		// Concatenating with "" turns a null property value into an empty string.
		sql = Conversions.ToString(Operators.ConcatenateObject(NewLateBinding.LateGet(mCtrlItem, null, context.PropertyDescriptor.Name, new object[0], null, null, null), ""));
		string originalSql = sql;
		while (true)
		{
			// Controls implementing ISqlControl supply their own dialog; all others use the shared
			// Tools.SqlDialog.
			string editedSql = (!(mCtrlItem is ISqlControl)) ? Autodesk.Map.IM.Forms.DialogControls.Tools.SqlDialog(mCtrlItem.Dialog, sql, false) : ((ISqlControl)mCtrlItem).ShowSqlDialog(sql);
			// The literal "NULL" is the cancel signal: the original SQL is restored and the loop
			// ends.
			if (Operators.CompareString(editedSql, "NULL", TextCompare: false) != 0)
			{
				sql = editedSql;
			}
			else
			{
				sql = originalSql;
				break;
			}
			if (!(mCtrlItem is IValidatableControl))
			{
				break;
			}
			IValidatableControl validatableControl = mCtrlItem;
			// The SQL is written before validating, because IsValidControl checks the control's
			// current state. If it is invalid, the error is shown and the dialog reopens with the
			// edited SQL.
			NewLateBinding.LateSetComplex(mCtrlItem, null, context.PropertyDescriptor.Name, new object[1] { sql }, null, null, OptimisticSet: false, RValueBase: true);
			if (validatableControl.IsValidControl)
			{
				break;
			}
			MessageBox.Show(validatableControl.FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		// Writes the final value, original or edited, on every exit.
		NewLateBinding.LateSetComplex(mCtrlItem, null, context.PropertyDescriptor.Name, new object[1] { sql }, null, null, OptimisticSet: false, RValueBase: true);
		mCtrlItem.DesignTimePropertyChanged();
		return null;
	}
}
