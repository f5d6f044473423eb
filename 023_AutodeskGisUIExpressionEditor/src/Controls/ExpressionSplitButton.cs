/*
 * Drop-down button whose menu switches to a table layout with a set number of columns when it
 * opens, if there are more items than columns.
 */
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor.Controls
{
    /// <summary>
    /// A tool strip drop-down button whose drop-down lays its items out in DropDownColumnCount
    /// columns.
    /// </summary>
    public class ExpressionSplitButton : ToolStripDropDownButton
    {
        private int dropDownColumnCount = 1;

        public int DropDownColumnCount
        {
            get { return dropDownColumnCount; }
            // Values below 1 are stored as 1, so 0 or -2 give a single column.
            set { dropDownColumnCount = value < 1 ? 1 : value; }
        }

        protected override void OnDropDownShow(System.EventArgs e)
        {
            ToolStripDropDownMenu menu = DropDown as ToolStripDropDownMenu;
            // With one column, or no more items than columns, the menu keeps its default layout;
            // e.g. 3 columns and 7 items give a three-column table.
            if (menu != null && dropDownColumnCount > 1 && DropDownItems.Count > dropDownColumnCount)
            {
                menu.LayoutStyle = ToolStripLayoutStyle.Table;
                TableLayoutSettings settings = (TableLayoutSettings)menu.LayoutSettings;
                settings.ColumnCount = dropDownColumnCount;
            }
            base.OnDropDownShow(e);
        }
    }
}
