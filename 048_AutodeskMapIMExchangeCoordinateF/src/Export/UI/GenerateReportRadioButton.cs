/*
 * The "generate report" counterpart of the file-export control: a radio button and a combo box of
 * the reports from the shared CoordinateExportData. InitUI binds the report list. When there are
 * no reports, it forces ExportType to ExportIntoFile, disables the whole control and skips the
 * binding. UpdateUI copies ExportType and SelectedReport into the controls, detaching the
 * selection handler while it does so, and the handlers write user changes back to the data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    public partial class GenerateReportRadioButton : UserControl
    {
        /// <summary>
        /// Shared export settings, set by InitUI.
        /// </summary>
        private CoordinateExportData data;

        public GenerateReportRadioButton(bool isThemeSupportable)
        {
            // Stored before InitializeComponent, whose call to CreateThemeAwareControls reads it.
            this.IsThemeSupportable = isThemeSupportable;
            InitializeComponent();

            // Owner draw lets comboBoxReports_DrawItem paint the items in theme colours.
            if (IsThemeSupportable)
            {
                //make sure that the combobox ownerdraw is set to true
                this.comboBoxReports.DrawMode = DrawMode.OwnerDrawFixed;
                this.comboBoxReports.DrawItem += new DrawItemEventHandler(this.comboBoxReports_DrawItem);
            }
        }
        public GenerateReportRadioButton() : this(false) { }

        bool RadioButtonGenerateReportChecked
        {
            get
            {
                return radioButtonGenerateReport.Checked;
            }
            set
            {
                this.radioButtonGenerateReport.Checked = value;
            }
        }

        /// <summary>
        /// Null when nothing is selected or the item is not a Report.
        /// </summary>
        Autodesk.Map.IM.Forms.Report.Report ComboBoxReportsSelectedItem
        {
            get
            {
                return comboBoxReports.SelectedItem as Autodesk.Map.IM.Forms.Report.Report;
            }
            set
            {
                comboBoxReports.SelectedItem = value;
            }
        }

        public bool IsThemeSupportable { get; }

        public void InitUI(CoordinateExportData data)
        {
            this.data = data;

            //disable the whole control if no reports are existing
            if (this.data.Reports.Count == 0)
            {
                //force the selection to export into file
                this.data.ExportType = ExportType.ExportIntoFile;
                // With zero reports the method returns before the data source is set and before
                // the handler is hooked, so this control never sets SelectedReport.
                this.Enabled = false;
                return;
            }

            // As with the exporter list, the selection is cleared before the handler is attached,
            // so binding writes nothing into data.SelectedReport.
            this.comboBoxReports.DataSource = data.Reports;
            this.ComboBoxReportsSelectedItem = null;
            this.comboBoxReports.SelectedIndexChanged += new EventHandler(comboBoxReports_SelectedIndexChanged);
        }

        public void UpdateUI()
        {
            // The check-state handler writes back the same ExportType this line reads, so it stays
            // attached.
            this.RadioButtonGenerateReportChecked = data.ExportType == ExportType.GenerateReport;

            if (data.ExportType == ExportType.GenerateReport)
            {
                // With no SelectedReport in the data, the combo box keeps its current selection.
                if (data.SelectedReport != null)
                {
                    if (data.SelectedReport != ComboBoxReportsSelectedItem)
                    {
                        // Handler detached so that syncing the combo box does not write back into
                        // data.SelectedReport.
                        comboBoxReports.SelectedIndexChanged -= new EventHandler(comboBoxReports_SelectedIndexChanged);
                        this.ComboBoxReportsSelectedItem = data.SelectedReport;
                        comboBoxReports.SelectedIndexChanged += new EventHandler(comboBoxReports_SelectedIndexChanged);
                    }
                }
            }
            else
            {
                // Outside report mode the shown selection is cleared, but data.SelectedReport
                // keeps its value because the handler is detached.
                comboBoxReports.SelectedIndexChanged -= new EventHandler(comboBoxReports_SelectedIndexChanged);
                this.ComboBoxReportsSelectedItem = null;
                comboBoxReports.SelectedIndexChanged += new EventHandler(comboBoxReports_SelectedIndexChanged);
            }

            // The list can be used only while report mode is active.
            comboBoxReports.Enabled = data.ExportType == ExportType.GenerateReport;
        }

        /// <summary>
        /// Called from InitializeComponent; chooses themed or standard radio button and label, and
        /// the themed label wraps its text at word boundaries.
        /// </summary>
        private void CreateThemeAwareControls()
        {
            if (this.IsThemeSupportable)
            {
                this.radioButtonGenerateReport = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
                this.labelSelectReport = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel();
                ((Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel)this.labelSelectReport).TextFlags = System.Windows.Forms.TextFormatFlags.WordBreak;
            }
            else
            {
                this.radioButtonGenerateReport = new System.Windows.Forms.RadioButton();
                this.labelSelectReport = new System.Windows.Forms.Label();
            }
        }

        private void radioButtonGenerateReport_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking switches the data to ExportIntoFile, the value the file-export control
            // reads.
            data.ExportType = this.RadioButtonGenerateReportChecked ? ExportType.GenerateReport : ExportType.ExportIntoFile;
        }

        /// <summary>
        /// Same drawing rules as the exporter combo box, but the text is the report's Caption,
        /// matching the DisplayMember.
        /// </summary>
        private void comboBoxReports_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox senderBox = sender as ComboBox;

            if (senderBox == null)
            {
                return;
            }

            if (e.Index < 0)
            {
                return;
            }

            // Draw the background of the item.
            e.DrawBackground();

            // Create a new Brush and initialize to a Color
            Color bgColor = senderBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            Color textColor = senderBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;

            using (SolidBrush hoverBrush = new SolidBrush(bgColor))
            {
                // Set the Brush to ComboBox ForeColor to maintain any ComboBox color settings Assumes Brush is solid

                // Determine if mouse is hovering over the item being drawn
                if (senderBox.DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    hoverBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
                }

                // Draw the background
                e.Graphics.FillRectangle(hoverBrush, e.Bounds);
            }

            using (SolidBrush sb = new SolidBrush(textColor))
            {
                Report item = (senderBox.Items[e.Index] as Report);
                if (item != null)
                {
                    e.Graphics.DrawString(item.Caption, e.Font, sb, e.Bounds.X, e.Bounds.Y);
                }
            }
            // If the ComboBox has focus, draw the focus rectangle around the selected item.
            e.DrawFocusRectangle();
        }

        private void comboBoxReports_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores null when the selection is empty or not a Report.
            data.SelectedReport = ComboBoxReportsSelectedItem;
        }
    }
}
