/*
 * Opens the SQL dialog on a select over the detail table with the given where text, and registers
 * a new control row in the forms dialog under a fresh GUID name.
 */
using Autodesk.Map.IM.Data.Doc.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls;

public sealed partial class SqlTextBox
{
	public string ShowSqlDialog(string value)
	{
		string sql = unchecked("select * from " + DetailTable + " where " + value);
		return Tools.SqlDialog(Dialog, sql, allowInputBoxParameters: false, returnWhereStatement: true);
	}

	internal override void AddDatabaseEntry()
	{
		SqlTextBoxControl sqlTextBoxControl = new SqlTextBoxControl(Dialog.DataDocFormsDialog);
		sqlTextBoxControl.Name = System.Guid.NewGuid().ToString();
		Dialog.DataDocFormsDialog.Controls.Add(sqlTextBoxControl);
		mDataDocFormsControl = sqlTextBoxControl;
		Id = sqlTextBoxControl.ID;
	}
}
