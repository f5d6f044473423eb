/*
 * Collects contour-generation options in a single shared dialog and stores them in a
 * ContourSetting object. Callers get the dialog from GetInstance, can seed it through the
 * write-only properties, which update both the setting and the matching control, and then read
 * ContourSetting back after the dialog closes. On OK, FillInContourSettingParameters checks the
 * controls in a fixed order and copies them into the setting, and the form closes only if every
 * check passes. Because the instance is reused, control text and the setting object keep their
 * values between showings unless a caller overwrites them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Utils = Autodesk.Spatial.Studio.UI.StyleEditor.StyleUIUtil;
using IOUtil = System.IO;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public class ContourSettingDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The one shared instance handed out by GetInstance; the constructor is private, so this
        /// is the only way to get the dialog.
        /// </summary>
        private static ContourSettingDialog _instance;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// The object that OK fills in; a caller can replace it through the ContourSetting property
        /// before showing the dialog.
        /// </summary>
        private ContourSetting contourSetting = new ContourSetting();
        private Button browseLocationButton;
        private ComboBox contourFileLocationComboBox;
        private Label label5;
        private ComboBox contourTypeComboBox;
        private Label label4;
        private CheckBox labelElevCheckBox;
        private ComboBox majorComboBox;
        private Label label3;
        private ComboBox unitComboBox;
        private ComboBox intervalComboBox;
        private Label label2;
        private ComboBox layerNameComboBox;
        private Label label1;
        /// <summary>
        /// Layer name remembered by GridLayerName so that DwgLocation can build the default file
        /// name from it.
        /// </summary>
        private string gridLayerName = "";
        private string errorMessageCaption = LocalizedStringsS.GetString("GridLayer.ErrorMessageCaption");

        //Generate an instance which can't create outside.
        private ContourSettingDialog()
        {
            InitializeComponent();
            // Each of these lists starts on its first entry; for the unit and type lists, index 0
            // matches METER_UNIT and POLYLINE_CONTOUR.
            unitComboBox.SelectedIndex = 0;
            contourTypeComboBox.SelectedIndex = 0;
            majorComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Creates the dialog on the first call and returns that same object on every later call.
        /// </summary>
        public static ContourSettingDialog GetInstance()
        {
            if (null == _instance)
            {
                _instance = new ContourSettingDialog();
            }
            return _instance;
        }

        public ContourSetting ContourSetting
        {
            get
            {
                return contourSetting;
            }
            set
            {
                contourSetting = value;
            }
        }

        public double MinorDistance
        {
            set
            {
                contourSetting.MinorDistance = value;
                intervalComboBox.Text = value.ToString();
            }
        }

        public int MinorsPerMajor
        {
            set
            {
                contourSetting.MinorsPerMajor = value;
                majorComboBox.Text = value.ToString();
            }
        }

        /// <summary>
        /// Also proposes a contour layer name, which is the grid name plus the localized suffix.
        /// </summary>
        public string GridLayerName
        {
            set
            {
                gridLayerName = value;
                layerNameComboBox.Text = GenerateContourLayerName(value);
            }
        }

        /// <summary>
        /// Expects a folder-style prefix and appends the contour layer name and extension to it. It
        /// reads gridLayerName, so GridLayerName must be set first, or the file name is built from
        /// an empty layer name.
        /// </summary>
        public string DwgLocation
        {
            set
            {
                contourFileLocationComboBox.Text = value +
                            GenerateContourLayerName(gridLayerName) +
                            "."+LocalizedStringsS.GetString("ContourSettingDialog.ContourFileExtName");
            }
        }

        private string GenerateContourLayerName(string gridLayerName)
        {
            return gridLayerName + LocalizedStringsS.GetString("ContourSettingDialog.CounterNameSuffix");
        }
        private void okButton_Click(object sender, System.EventArgs e)
        {
            // The dialog stays open with the offending control focused when any check fails.
            if (FillInContourSettingParameters())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void AppendRecentList()
        {
            layerNameComboBox.Items.Add(layerNameComboBox.Text);
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel, so the dialog reports
            // Cancel.
            this.Close();

        }

        /// <summary>
        /// Validates the controls and writes them into contourSetting, returning false at the first
        /// failure. Fields written before a failure, such as the contour name, keep their new
        /// values.
        /// </summary>
        private bool FillInContourSettingParameters()
        {
            //Contour Name
            if (string.Compare(layerNameComboBox.Text, "", StringComparison.Ordinal) == 0)
            {
                Utils.HandleError(LocalizedStringsS.GetString("ContourSettingDialog.EmptyContourLayerNameMessage"));
                layerNameComboBox.Focus();
                return false;
            }
            contourSetting.CoutourName = layerNameComboBox.Text;

            //Contour file location
            if (string.Compare(contourFileLocationComboBox.Text, "", StringComparison.Ordinal) == 0)
            {
                Utils.HandleError(LocalizedStringsS.GetString("ContourSettingDialog.EmptyLocationMessage"));
                contourFileLocationComboBox.Focus();
                return false;
            }
            // An existing file is allowed only if the user answers Yes to the overwrite prompt.
            if (System.IO.File.Exists(contourFileLocationComboBox.Text))
            {
                if (MessageBox.Show(LocalizedStringsS.GetString("ContourSettingDialog.FileExistsMessage"), LocalizedStringsS.GetString("GridLayer.HintMessageCaption"), MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    contourFileLocationComboBox.Focus();
                    return false;
                }
            }

            //minor interval
            CancelEventArgs c = new CancelEventArgs();
            this.intervalComboBox_Validating(this, c);
            if (c.Cancel)
            {
                return false;
            }
            double intervalValue;
            // The text was already parsed successfully by the validating handler, so the ignored
            // TryParse result cannot be false here.
            double.TryParse(intervalComboBox.Text, out intervalValue);
            contourSetting.MinorDistance = intervalValue;

            //major non-negative integer
            this.majorComboBox_Validating(this, c);
            if (c.Cancel)
            {
                return false;
            }

            int majorValue;
            int.TryParse(majorComboBox.Text, out majorValue);
            contourSetting.MinorsPerMajor = majorValue;

            contourSetting.SdfLocation = contourFileLocationComboBox.Text;

            contourSetting.LabelTheElevation = labelElevCheckBox.Checked;

            // The stored values are list positions; they line up with
            // POLYLINE_CONTOUR/POLYGON_CONTOUR and METER_UNIT/FEET_UNIT only while the list items
            // stay in that order.
            contourSetting.ContourType = contourTypeComboBox.SelectedIndex;

            contourSetting.DistanceUnit = unitComboBox.SelectedIndex;

            return true;
        }

        /// <summary>
        /// The interval must parse as a double greater than zero: "2.5" is accepted, but "0" and
        /// "abc" are rejected with a message. On success it also stores the value in
        /// contourSetting.
        /// </summary>
        private void intervalComboBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double temp;
            if (!double.TryParse(intervalComboBox.Text, out temp))
            {
                Utils.HandleError(LocalizedStringsS.GetString("ContourSettingDialog.InvalidIntervalFormat"));
                e.Cancel = true;
                return;
            }

            if (temp <= 0.0)
            {
                Utils.HandleError(LocalizedStringsS.GetString("ContourSettingDialog.InvalidIntervalValue"));
                e.Cancel = true;
                return;
            }
            contourSetting.MinorDistance = temp;
            e.Cancel = false;
        }

        /// <summary>
        /// The major count must parse as an int of zero or more: "0" and "5" are accepted, while
        /// "-1" and "2.5" are rejected. On success it also stores the value in contourSetting.
        /// </summary>
        private void majorComboBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int temp;
            if (!int.TryParse(majorComboBox.Text, out temp))
            {
                Utils.HandleError(LocalizedStringsS.GetString("ContourSettingDialog.InvalidMajorlFormat"));
                e.Cancel = true;
                return;
            }
            if (temp < 0)
            {
                Utils.HandleError(LocalizedStringsS.GetString("ContourSettingDialog.InvalidMajorlValue"));
                e.Cancel = true;
                return;
            }
            contourSetting.MinorsPerMajor = temp;
            e.Cancel = false;
        }

        private void browseLocationButton_Click(object sender, EventArgs e)
        {
            // The chosen path replaces the location text only when the user confirms the save
            // dialog.
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = LocalizedStringsS.GetString("ContourSettingDialog.ContourFileSaveFilterString");
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                contourFileLocationComboBox.Text = saveDialog.FileName;

            }

        }

        private void helpButton_Click(object sender, System.EventArgs e)
        {
            // The form's HelpRequested event is also wired to this handler, so pressing F1 opens
            // the same help topic.
            if (helpProvider != null)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "autodesk_map_contour_dialog_box");
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContourSettingDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.browseLocationButton = new System.Windows.Forms.Button();
            this.contourFileLocationComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.contourTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.labelElevCheckBox = new System.Windows.Forms.CheckBox();
            this.majorComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.unitComboBox = new System.Windows.Forms.ComboBox();
            this.intervalComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.layerNameComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // browseLocationButton
            // 
            resources.ApplyResources(this.browseLocationButton, "browseLocationButton");
            this.browseLocationButton.Name = "browseLocationButton";
            this.helpProvider.SetShowHelp(this.browseLocationButton, ((bool)(resources.GetObject("browseLocationButton.ShowHelp"))));
            this.browseLocationButton.UseVisualStyleBackColor = true;
            this.browseLocationButton.Click += new System.EventHandler(this.browseLocationButton_Click);
            // 
            // contourFileLocationComboBox
            // 
            this.contourFileLocationComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.contourFileLocationComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.contourFileLocationComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.contourFileLocationComboBox, "contourFileLocationComboBox");
            this.contourFileLocationComboBox.Name = "contourFileLocationComboBox";
            this.helpProvider.SetShowHelp(this.contourFileLocationComboBox, ((bool)(resources.GetObject("contourFileLocationComboBox.ShowHelp"))));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProvider.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // contourTypeComboBox
            // 
            this.contourTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contourTypeComboBox.FormattingEnabled = true;
            this.contourTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("contourTypeComboBox.Items"),
            resources.GetString("contourTypeComboBox.Items1")});
            resources.ApplyResources(this.contourTypeComboBox, "contourTypeComboBox");
            this.contourTypeComboBox.Name = "contourTypeComboBox";
            this.helpProvider.SetShowHelp(this.contourTypeComboBox, ((bool)(resources.GetObject("contourTypeComboBox.ShowHelp"))));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.helpProvider.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
            // 
            // labelElevCheckBox
            // 
            resources.ApplyResources(this.labelElevCheckBox, "labelElevCheckBox");
            this.labelElevCheckBox.Name = "labelElevCheckBox";
            this.helpProvider.SetShowHelp(this.labelElevCheckBox, ((bool)(resources.GetObject("labelElevCheckBox.ShowHelp"))));
            this.labelElevCheckBox.UseVisualStyleBackColor = true;
            // 
            // majorComboBox
            // 
            this.majorComboBox.FormattingEnabled = true;
            this.majorComboBox.Items.AddRange(new object[] {
            resources.GetString("majorComboBox.Items"),
            resources.GetString("majorComboBox.Items1"),
            resources.GetString("majorComboBox.Items2")});
            resources.ApplyResources(this.majorComboBox, "majorComboBox");
            this.majorComboBox.Name = "majorComboBox";
            this.helpProvider.SetShowHelp(this.majorComboBox, ((bool)(resources.GetObject("majorComboBox.ShowHelp"))));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // unitComboBox
            // 
            this.unitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitComboBox.FormattingEnabled = true;
            this.unitComboBox.Items.AddRange(new object[] {
            resources.GetString("unitComboBox.Items"),
            resources.GetString("unitComboBox.Items1")});
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            // 
            // intervalComboBox
            // 
            this.intervalComboBox.FormattingEnabled = true;
            this.intervalComboBox.Items.AddRange(new object[] {
            resources.GetString("intervalComboBox.Items"),
            resources.GetString("intervalComboBox.Items1"),
            resources.GetString("intervalComboBox.Items2"),
            resources.GetString("intervalComboBox.Items3"),
            resources.GetString("intervalComboBox.Items4"),
            resources.GetString("intervalComboBox.Items5"),
            resources.GetString("intervalComboBox.Items6")});
            resources.ApplyResources(this.intervalComboBox, "intervalComboBox");
            this.intervalComboBox.Name = "intervalComboBox";
            this.helpProvider.SetShowHelp(this.intervalComboBox, ((bool)(resources.GetObject("intervalComboBox.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // layerNameComboBox
            // 
            this.layerNameComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.layerNameComboBox, "layerNameComboBox");
            this.layerNameComboBox.Name = "layerNameComboBox";
            this.helpProvider.SetShowHelp(this.layerNameComboBox, ((bool)(resources.GetObject("layerNameComboBox.ShowHelp"))));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // ContourSettingDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.browseLocationButton);
            this.Controls.Add(this.contourFileLocationComboBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.contourTypeComboBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelElevCheckBox);
            this.Controls.Add(this.majorComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.unitComboBox);
            this.Controls.Add(this.intervalComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.layerNameComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpButton_Click);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContourSettingDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }

    /// <summary>
    /// A plain holder for contour options with no validation of its own. It defaults to a minor
    /// interval of 10, no minors per major, no elevation labels, and index 0 for the type and unit.
    /// </summary>
    public class ContourSetting
    {
        private string contourName = "";
        private int contourType;
        /// <summary>
        /// These constant pairs give the meaning of the integer ContourType and DistanceUnit values
        /// that the dialog stores.
        /// </summary>
        public const int POLYLINE_CONTOUR = 0;
        public const int POLYGON_CONTOUR = 1;
        private double minorDistance = 10;
        private int minorsPerMajor = 0;
        private bool labelTheElevation = false;
        private string sdfLocation = "";
        private int distanceUnit = 0;
        public const int METER_UNIT = 0;
        public const int FEET_UNIT = 1;

        public ContourSetting() { }

        public string CoutourName
        {
            get
            {
                return contourName;
            }
            set
            {
                contourName = value;
            }
        }

        public int ContourType
        {
            get
            {
                return contourType;
            }
            set
            {
                contourType = value;
            }
        }

        public double MinorDistance
        {
            get
            {
                return minorDistance;
            }
            set
            {
                minorDistance = value;
            }
        }

        public bool LabelTheElevation
        {
            get
            {
                return labelTheElevation;
            }
            set
            {
                labelTheElevation = value;
            }
        }

        public int MinorsPerMajor
        {
            get
            {
                return minorsPerMajor;
            }
            set
            {
                minorsPerMajor = value;
            }
        }

        public string SdfLocation
        {
            get
            {
                return sdfLocation;
            }
            set
            {
                sdfLocation = value;
            }
        }

        public int DistanceUnit
        {
            get
            {
                return distanceUnit;
            }
            set
            {
                distanceUnit = value;
            }
        }

    }

}
