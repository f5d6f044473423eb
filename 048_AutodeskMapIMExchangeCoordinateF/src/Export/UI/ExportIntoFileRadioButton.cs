/*
 * A user control for the "export into a file" choice: a radio button, a combo box of coordinate
 * exporters, a slot for the chosen exporter's own properties control, and the field-code and
 * append-to-file options, all backed by one shared CoordinateExportData object. InitUI must run
 * first, because it stores the data object, binds the exporter list and hooks the format handler.
 * UpdateUI then copies the data's state into the controls, and the event handlers copy user
 * changes back into the data. While UpdateUI sets a control from code, it detaches that control's
 * handler so the refresh does not write back into the data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    public partial class ExportIntoFileRadioButton : UserControl
    {
        /// <summary>
        /// Shared export settings, set by InitUI; UpdateUI and every handler read or write it.
        /// </summary>
        private CoordinateExportData data;

        /// <summary>
        /// Key under which the exporter's properties control is added to tableLayoutPanel1, so
        /// UpdateUI can look it up, show it, hide it or remove it by name.
        /// </summary>
        internal const string exporterPropertiesControlName = "exporterPropertiesControlName";

        /// <summary>
        /// Exporter whose properties control was built last; UpdateUI compares against it so that
        /// control is rebuilt only when the selection changes, not on every refresh.
        /// </summary>
        private CoordinateExporter lastSelectedCoordinateExporter;

        public ExportIntoFileRadioButton(bool isThemeSupportable)
        {
            // Must be stored before InitializeComponent, because InitializeComponent calls
            // CreateThemeAwareControls, which reads IsThemeSupportable to choose between themed
            // and standard control classes.
            this.IsThemeSupportable = isThemeSupportable;

            InitializeComponent();

            // In themed mode the combo box is owner-drawn, so comboBoxExportFormats_DrawItem
            // paints every item in the current theme's colours instead of the system ones.
            if (IsThemeSupportable)
            {
                //make sure that the combobox ownerdraw is set to true
                this.comboBoxExportFormats.DrawMode = DrawMode.OwnerDrawFixed;
                this.comboBoxExportFormats.DrawItem += new DrawItemEventHandler(comboBoxExportFormats_DrawItem);
            }
        }
        /// <summary>
        /// The parameterless form builds the control with standard, unthemed child controls.
        /// </summary>
        public ExportIntoFileRadioButton() : this(false) { }

        bool RadioButtonExportIntoFileChecked
        {
            get
            {
                return radioButtonExportIntoFile.Checked;
            }
            set
            {
                this.radioButtonExportIntoFile.Checked = value;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or when the selected item is not a
        /// CoordinateExporter.
        /// </summary>
        CoordinateExporter ComboBoxExportFormatsSelectedItem
        {
            get
            {
                return comboBoxExportFormats.SelectedItem as CoordinateExporter;
            }
            set
            {
                comboBoxExportFormats.SelectedItem = value;
            }
        }

        bool CheckBoxExportFieldCodeChecked
        {
            get
            {
                return checkBoxExportFieldCode.Checked;
            }
            set
            {
                checkBoxExportFieldCode.Checked = value;
            }
        }

        private ExportFieldCodeOptionPanel ExportFieldCodeOptionPanel
        {
            get
            {
                return this.exportFieldCodeOptionPanel;
            }
        }

        bool CheckBoxAppendExistingFileChecked
        {
            get
            {
                return checkBoxAppendExistingFile.Checked;
            }
            set
            {
                this.checkBoxAppendExistingFile.Checked = value;
            }
        }

        public bool IsThemeSupportable { get; }

        /// <summary>
        /// Binds the control to the shared data; call it before UpdateUI.
        /// </summary>
        public void InitUI(CoordinateExportData data)
        {
            this.data = data;

            //reset fieldcode only when there are not any docs selectd
            if (this.data.DocsWithSurvey.Count == 0)
            {
                // ExportFieldCode is forced to false only when DocsWithSurvey is empty; otherwise
                // the stored value is kept.
                this.data.ExportFieldCode = false;
            }

            // Binding a data source can change the combo box selection, so the selection is
            // cleared afterwards and the handler is hooked only then; neither step writes an
            // exporter into data.SelectedCoordinateExporter.
            this.comboBoxExportFormats.DataSource = data.CoordinateExporters;
            this.ComboBoxExportFormatsSelectedItem = null;
            this.comboBoxExportFormats.SelectedIndexChanged += new EventHandler(comboBoxExportFormats_SelectedIndexChanged);

            // The field-code option panel shares the same data object.
            this.ExportFieldCodeOptionPanel.InitUI(this.data);
        }

        /// <summary>
        /// Brings every control into line with the data: in file mode it enables the group and
        /// applies the selected exporter's capabilities, and in report mode it disables or hides
        /// them.
        /// </summary>
        public void UpdateUI()
        {
            // Setting Checked can raise radioButtonExportIntoFile_CheckedChanged; the handler
            // writes back ExportIntoFile or GenerateReport to match the check state, which agrees
            // with the value just read, so it stays attached.
            this.RadioButtonExportIntoFileChecked = (data.ExportType == ExportType.ExportIntoFile);

            if (data.ExportType == ExportType.ExportIntoFile)
            {
                this.groupBoxFileInfo.Enabled = true;

                this.comboBoxExportFormats.Enabled = true;

                // The properties control exists only after an exporter with HasPropertiesControl
                // has been chosen, hence the null check.
                if (this.tableLayoutPanel1.Controls[exporterPropertiesControlName] != null)
                {
                    this.tableLayoutPanel1.Controls[exporterPropertiesControlName].Visible = true;
                }

                checkBoxExportFieldCode.Visible = true;

                if (data.SelectedCoordinateExporter != null)
                {
                    checkBoxAppendExistingFile.Enabled = true;
                    checkBoxExportFieldCode.Enabled = true;

                    // The selection is set with the handler detached, so matching the combo box to
                    // the data raises no write back into it.
                    if (data.SelectedCoordinateExporter != ComboBoxExportFormatsSelectedItem)
                    {
                        this.comboBoxExportFormats.SelectedIndexChanged -= new EventHandler(comboBoxExportFormats_SelectedIndexChanged);
                        this.ComboBoxExportFormatsSelectedItem = data.SelectedCoordinateExporter;
                        comboBoxExportFormats.SelectedIndexChanged += new EventHandler(comboBoxExportFormats_SelectedIndexChanged);
                    }

                    // For example, switching from exporter A to B removes A's control and adds
                    // B's, if B has one, at column 0, row 1; a later refresh with B still selected
                    // keeps the existing control and the values entered in it.
                    if (data.SelectedCoordinateExporter != lastSelectedCoordinateExporter)
                    {
                        lastSelectedCoordinateExporter = data.SelectedCoordinateExporter;
                        if (data.SelectedCoordinateExporter.HasPropertiesControl)
                        {
                            // Removing by key before adding keeps at most one properties control
                            // in row 1.
                            this.tableLayoutPanel1.Controls.RemoveByKey(exporterPropertiesControlName);
                            Control c = data.SelectedCoordinateExporter.CreatePropertiesControl(data, IsThemeSupportable);
                            c.Dock = DockStyle.Fill;
                            c.Name = exporterPropertiesControlName;
                            this.tableLayoutPanel1.Controls.Add(c, 0, 1);
                        }
                        else
                        {
                            this.tableLayoutPanel1.Controls.RemoveByKey(exporterPropertiesControlName);
                        }
                    }

                    // Same detach, set, reattach pattern, so copying ExportFieldCode into the
                    // check box does not raise a write back into the data.
                    this.checkBoxExportFieldCode.CheckedChanged -= new EventHandler(checkBoxExportFieldCode_CheckedChanged);
                    this.CheckBoxExportFieldCodeChecked = data.ExportFieldCode;
                    this.checkBoxExportFieldCode.CheckedChanged += new EventHandler(checkBoxExportFieldCode_CheckedChanged);

                    // The option panel is refreshed first; the SupportsFieldCodes rules below then
                    // decide whether the check box is shown and editable.
                    this.ExportFieldCodeOptionPanel.UpdateUI();
                    // NotSupported hides the check box. Mandatory requires a document with the
                    // survey module and shows the box but disables it. Any other value shows and
                    // enables it only when such documents exist, and hides it otherwise.
                    if (data.SelectedCoordinateExporter.SupportsFieldCodes == Dependency.NotSupported)
                    {
                        checkBoxExportFieldCode.Visible = false;
                    }
                    else if (data.SelectedCoordinateExporter.SupportsFieldCodes == Dependency.Mandatory)
                    {
                        // With a mandatory field code and no document carrying the survey module,
                        // UpdateUI throws InvalidOperationException with the NoDocWithSurvey
                        // resource text, and the call that triggered the refresh receives it.
                        if (!ExportFieldCodeOptionPanel.DocumentsWithSurveyModuleAvailable())
                            throw new InvalidOperationException(Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.NoDocWithSurvey);

                        checkBoxExportFieldCode.Visible = true;
                        // The box is visible but cannot be edited; its checked state still
                        // reflects data.ExportFieldCode set above.
                        checkBoxExportFieldCode.Enabled = false;
                    }
                    else
                    {
                        if (!ExportFieldCodeOptionPanel.DocumentsWithSurveyModuleAvailable())
                        {
                            checkBoxExportFieldCode.Visible = false;
                        }
                        else
                        {
                            checkBoxExportFieldCode.Visible = true;
                            checkBoxExportFieldCode.Enabled = true;                            
                        }
                    }

                    // The checked state is copied from the data even when the box ends up
                    // disabled.
                    this.checkBoxAppendExistingFile.CheckedChanged -= new EventHandler(checkBoxAppendExistingFile_CheckedChanged);
                    this.CheckBoxAppendExistingFileChecked = data.AppendExistingFile;
                    this.checkBoxAppendExistingFile.CheckedChanged += new EventHandler(checkBoxAppendExistingFile_CheckedChanged);
                    // Appending is offered only when the exporter reports SupportsFileExpanding.
                    this.checkBoxAppendExistingFile.Enabled = data.SelectedCoordinateExporter.SupportsFileExpanding;

                }
                else
                {
                    // No exporter chosen yet, so both options stay disabled until a format is
                    // picked.
                    checkBoxAppendExistingFile.Enabled = false;
                    checkBoxExportFieldCode.Enabled = false;
                }

            }
            else
            {
                // In report mode the visible selection is cleared with the handler detached, so
                // data.SelectedCoordinateExporter keeps its value.
                this.comboBoxExportFormats.SelectedIndexChanged -= new EventHandler(comboBoxExportFormats_SelectedIndexChanged);
                this.ComboBoxExportFormatsSelectedItem = null;
                this.comboBoxExportFormats.SelectedIndexChanged += new EventHandler(comboBoxExportFormats_SelectedIndexChanged);

                // Format choice, field-code box, option panel and any properties control are
                // disabled or hidden together with the group box.
                this.comboBoxExportFormats.Enabled = false;
                this.checkBoxExportFieldCode.Visible = false;
                this.ExportFieldCodeOptionPanel.Visible = false;
                if (this.tableLayoutPanel1.Controls[exporterPropertiesControlName] != null)
                {
                    this.tableLayoutPanel1.Controls[exporterPropertiesControlName].Visible = false;
                }
                this.groupBoxFileInfo.Enabled = false;
            }
        }

        /// <summary>
        /// Creates the theme aware controls which are used in this UserControl
        /// </summary>
        private void CreateThemeAwareControls()
        {
            // Called from InitializeComponent before any layout code; the fields created here are
            // the ones InitializeComponent then configures. The option panel is always created and
            // receives the theme flag itself.
            this.exportFieldCodeOptionPanel = new ExportFieldCodeOptionPanel(this.IsThemeSupportable);

            if (this.IsThemeSupportable)
            {
                // Themed variants of the group box, check boxes, label and radio button; the
                // themed label also wraps its text at word boundaries.
                this.groupBoxFileInfo = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
                this.checkBoxExportFieldCode = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcmapThemedCheckBox();
                this.checkBoxAppendExistingFile = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcmapThemedCheckBox();
                this.labelSelectExportFormat = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel();
                ((Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel)this.labelSelectExportFormat).TextFlags = System.Windows.Forms.TextFormatFlags.WordBreak;

                this.radioButtonExportIntoFile = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
            }
            else
            {
                this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
                this.checkBoxExportFieldCode = new System.Windows.Forms.CheckBox();
                this.checkBoxAppendExistingFile = new System.Windows.Forms.CheckBox();
                this.labelSelectExportFormat = new System.Windows.Forms.Label();

                this.radioButtonExportIntoFile = new System.Windows.Forms.RadioButton();
            }
        }

        private void radioButtonExportIntoFile_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking switches the data to GenerateReport, the value the report control's
            // UpdateUI reads.
            data.ExportType = this.RadioButtonExportIntoFileChecked ? ExportType.ExportIntoFile : ExportType.GenerateReport;
        }

        private void comboBoxExportFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only comboBoxExportFormats raises this handler; an empty selection stores null.
            data.SelectedCoordinateExporter = (sender as ComboBox).SelectedItem as CoordinateExporter;
        }

        /// <summary>
        /// Skips drawing when the sender is not a combo box or e.Index is negative, which is the
        /// case when no item is being drawn. The background uses theme colours, switching to the
        /// hover colour for the selected item while the list is open. The text is the exporter's
        /// Name, drawn at the item's top-left corner.
        /// </summary>
        private void comboBoxExportFormats_DrawItem(object sender, DrawItemEventArgs e)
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

            // Create a new Brush and initialize to a color
            Color bgColor = senderBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            // A disabled combo box uses the theme's disabled background and text colours.
            Color textColor = senderBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;

            using (SolidBrush sb = new SolidBrush(bgColor))
            {
                // Set the Brush to ComboBox ForeColor to maintain any ComboBox color settings
                // Assumes Brush is solid

                // Determine if mouse is hovering over the item being drawn
                if (senderBox.DroppedDown && ((e.State & DrawItemState.Selected) == DrawItemState.Selected))
                {
                    sb.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
                }

                // Draw the background
                e.Graphics.FillRectangle(sb, e.Bounds);
            }

            using (SolidBrush sb = new SolidBrush(textColor))
            {
                CoordinateExporter item = (senderBox.Items[e.Index] as CoordinateExporter);
                if (item != null)
                {
                    // Name matches the DisplayMember set for the standard, non-owner-drawn combo
                    // box.
                    e.Graphics.DrawString(item.Name, e.Font, sb, e.Bounds.X, e.Bounds.Y);
                }
            }
            // If the ComboBox has focus, draw the focus rectangle around the selected item.
            e.DrawFocusRectangle();
        }

        private void checkBoxExportFieldCode_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the user's choice into the data; UpdateUI detaches this handler while it sets
            // the box from code.
            data.ExportFieldCode = (sender as CheckBox).Checked;
        }

        private void checkBoxAppendExistingFile_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern for the append option.
            data.AppendExistingFile = (sender as CheckBox).Checked;
        }
    }
}
