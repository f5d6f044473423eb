/*
 * Turns a committed property-grid edit into a rename when the focused row is the label row. Any
 * other row yields an empty NameChange.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
	public class NameChangeFromProperty
	{
		internal static NameChange GetNameChange(DevExpress.XtraVerticalGrid.PropertyGridControl pgc, BaseContainerValidateEditorEventArgs e) {
			// The cell still holds the value from before the edit, which becomes the old name.
			object previous = pgc.GetCellValue(pgc.FocusedRow, pgc.FocusedRecordCellIndex);
			if (pgc.FocusedRow.Name == "rowLabel") {
				return new NameChange(previous.ToString(), e.Value.ToString());
			}
			return new NameChange();
		}
	}
}
