/*
 * Shows a modal form that edits a TakeoffReportProperties in place. The constructor copies the
 * name, style, orientation and checked columns into the controls, and OnFormClosing writes them
 * back only when the form closes with OK. The style combo and the Styles array are matched by
 * index, so the combo row chosen picks the style stored. A column is offered for each column ID in
 * the scanned range whose info has a name, and it is checked when the properties already select
 * that ID.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Reports.Database;

namespace Autodesk.Takeoff.Core.Reports.UI
{
    /// <summary>
    /// The report viewer's create-report dialog: the report's name, style, orientation and the
    /// columns it shows, written to the report properties on OK.
    /// </summary>
    internal class CreateReportDlg : Form
    {
        /// <summary>
        /// Must stay in the same order as the strings added to mStyle, because the selected index
        /// is used in both directions; for example, the fifth string maps to
        /// MaterialItemsAndObjects.
        /// </summary>
        private static readonly ReportStyle[] Styles = { ReportStyle.Summary, ReportStyle.GroupItemsOnly, ReportStyle.GroupItemsAndObjects,
            ReportStyle.MaterialItemsOnly, ReportStyle.MaterialItemsAndObjects };

        private readonly TakeoffReportProperties mProperties;
        private readonly TextBox mName = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox mStyle = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox mLandscape = new CheckBox { Dock = DockStyle.Top, Text = "Landscape" };
        private readonly CheckedListBox mColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public CreateReportDlg(TakeoffReportProperties properties)
        {
            mProperties = properties;
            Text = ReportsUI.STR_CREATEREPORT_TITLE;
            mName.Text = properties.ReportName;
            mStyle.Items.AddRange(new object[] { ReportsUI.STR_REPORTTYPE_SUMMARY, ReportsUI.STR_REPORTTYPE_GROUPITEMSONLY,
                ReportsUI.STR_REPORTTYPE_GROUPITEMSANDOBJECTS, ReportsUI.STR_REPORTTYPE_MATERIALITEMSONLY, ReportsUI.STR_REPORTTYPE_MATERIALITEMSANDOBJECTS });
            // A style that is not in Styles makes IndexOf return -1, which Math.Max lifts to 0, so
            // the dialog then opens on Summary.
            mStyle.SelectedIndex = Math.Max(0, Array.IndexOf(Styles, properties.ReportStyle));
            mLandscape.Checked = properties.Landscape;
            for (int id = TakeoffReportColumnsID.kDescriptionColId; id <= TakeoffReportColumnsID.kWBSColId; id++)
            {
                ColumnInfo column = TakeoffReportColumnsID.GetColumnInfo(id);
                if (column.ColumnName != null)
                {
                    // The checked state comes from matching ColumnID. A selected column whose ID
                    // lies outside the loop's range, or whose info has no name, is not listed, and
                    // it is dropped when the user presses OK.
                    mColumns.Items.Add(new ColumnItem(column), properties.SelectedColumns.Exists(c => c.ColumnID == id));
                }
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            // Docking runs from the last control added to the first. Cancel and ok go to the
            // bottom; mName, mStyle and mLandscape stack down from the top; and mColumns, first in
            // the list, fills whatever space is left.
            Controls.AddRange(new Control[] { mColumns, mLandscape, mStyle, mName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                mProperties.ReportName = mName.Text;
                mProperties.ReportStyle = Styles[mStyle.SelectedIndex];
                mProperties.Landscape = mLandscape.Checked;
                // The list is rebuilt in the dialog's column-ID order, not in the earlier order of
                // SelectedColumns.
                mProperties.SelectedColumns.Clear();
                foreach (ColumnItem item in mColumns.CheckedItems)
                {
                    mProperties.SelectedColumns.Add(item.Column);
                }
            }
            base.OnFormClosing(e);
        }

        private sealed class ColumnItem
        {
            public ColumnItem(ColumnInfo column)
            {
                Column = column;
            }

            public ColumnInfo Column { get; private set; }

            public override string ToString()
            {
                return Column.ColumnName;
            }
        }
    }
}
