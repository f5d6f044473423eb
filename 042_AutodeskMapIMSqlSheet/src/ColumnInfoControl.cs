/*
 * Builds the column pane entirely in code, with no designer layout. Each child is placed by
 * docking, and WinForms docks the last-added control of a collection first. So the order of the
 * Controls.Add calls sets the layout: the right panel takes the right edge, the splitter sits to
 * its left, the columns list takes the left edge, the data type box takes the top of what remains,
 * and the values list fills the rest.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// The column pane of the sheet: the columns of the selected table, the selected column's
    /// definition and values; on the right the "get values" picture and label that fill the
    /// values, and the help button.
    /// </summary>
    internal class ColumnInfoControl : UserControl
    {
        internal ListBox listColumns;
        internal TextBox textBoxDataType;
        internal ListBox listValues;
        internal Splitter splitterVertical;
        internal Panel panelRight;
        internal Panel panelButtons;
        internal PictureBox pictureGetValues;
        internal Label labelGetValues;
        internal new Button HelpButton;

        public ColumnInfoControl()
        {
            // IntegralHeight is off so the list can stretch to any height instead of snapping to
            // whole rows.
            listColumns = new ListBox { Name = "listColumns", Dock = DockStyle.Left, Width = 160, IntegralHeight = false };
            textBoxDataType = new TextBox { Name = "textBoxDataType", Dock = DockStyle.Top, ReadOnly = true };
            listValues = new ListBox { Name = "listValues", Dock = DockStyle.Fill, IntegralHeight = false };
            // A Splitter resizes the control docked just before it on the same edge, here
            // panelRight, because panelRight is added after it.
            splitterVertical = new Splitter { Name = "splitterVertical", Dock = DockStyle.Right };
            panelRight = new Panel { Name = "panelRight", Dock = DockStyle.Right, Width = 120 };
            panelButtons = new Panel { Name = "panelButtons", Dock = DockStyle.Top, Height = 24 };
            pictureGetValues = new PictureBox { Name = "pictureGetValues", Dock = DockStyle.Left, Width = 20, Cursor = Cursors.Hand };
            labelGetValues = new Label { Name = "labelGetValues", Dock = DockStyle.Fill, Text = "Get values", Cursor = Cursors.Hand };
            HelpButton = new Button { Name = "HelpButton", Dock = DockStyle.Bottom, Text = "?" };

            // The Fill label is added before the Left picture, so the picture docks first and the
            // label takes the rest of the strip.
            panelButtons.Controls.Add(labelGetValues);
            panelButtons.Controls.Add(pictureGetValues);
            panelRight.Controls.Add(HelpButton);
            panelRight.Controls.Add(panelButtons);
            // The Fill list is added first so that it docks last, into the space the other
            // controls leave.
            Controls.Add(listValues);
            Controls.Add(textBoxDataType);
            Controls.Add(listColumns);
            Controls.Add(splitterVertical);
            Controls.Add(panelRight);
        }
    }
}
