/*
 * Edits the cross-section options on the shared Settings object: LoadSettings copies stored values
 * into the controls, and SaveSettings checks the typed numbers and writes them back. The
 * constructor wires the handlers and tags each position-number radio button with the enum value it
 * stands for. Both load and save match those tags against Settings.PositionNumberText.
 * UpdateAutoCreateCrossSectionStatus serves two paths: loading calls it with isInit true to copy
 * the stored confirm flag and threshold, and the two auto-create radio handlers call it with
 * isInit false so that it only toggles which controls are enabled.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage
{
    public class ElectricExplorerCrossSectionTabPage : ElectricExplorerTabPage
    {
        /// <summary>
        /// Subtracted from the page width in AdjustUIPositions; for example Width 500 and a radio
        /// button at X 10 give a width of 500 - 10 - 125 = 365.
        /// </summary>
        private const int AdjustWidthValue = 125;

        private Label labelDefaultCSScaleFactorTitle;
        private TextBox textBoxDefaultScaleFactor;
        private RadioButton radioButtonAutoMirror;
        private RadioButton radioButtonPreserveLayout;
        private RadioButton radioButtonAutomaticallyCreate;
        private RadioButton radioButtonNotAutomaticallyCreate;
        private CheckBox checkBoxAskSegmentShorter;
        private TextBox textBoxMeter;
        private Label labelMeter;
        private Label labelOffset;
        private TextBox textBoxOffset;
        private Label labelOffsetUnit;
        private RadioButton radioButtonPositionNumberSequence;
        private RadioButton radioButtonPositionNumberOrder;
        private RadioButton radioButtonPositionNumberNone;
        private PictureBox pictureBoxReadability;
        private PictureBox pictureBoxLayout;
        private GroupBox groupPositionNumber;
        private GroupBox groupReadability;
        private GroupBox groupGeneralSettings;


        public ElectricExplorerCrossSectionTabPage(DocumentOptionPage optionPage)
            : base(optionPage)
        {
            InitializeComponent();
            Load += ElectricExplorerCrossSectionTabPage_Load;
            // InitializeComponent leaves these flags null or false, so the constructor sets them
            // true before it attaches its own handlers.
            radioButtonAutomaticallyCreate.AllowCheckedChangedEvent = true;
            radioButtonAutomaticallyCreate.CheckedChanged += radioButtonAutomaticallyCreate_CheckedChanged;
            radioButtonNotAutomaticallyCreate.AllowCheckedChangedEvent = true;
            radioButtonNotAutomaticallyCreate.CheckedChanged += radioButtonNotAutomaticallyCreate_CheckedChanged;
            checkBoxAskSegmentShorter.AllowClickEvent = true;
            checkBoxAskSegmentShorter.Click += checkBoxAskSegmentShorter_Click;
            // LoadSettings and SaveSettings cast Tag back to the enum. Any radio button placed in
            // groupPositionNumber therefore needs such a tag, because unboxing a null Tag throws.
            radioButtonPositionNumberSequence.Tag = ElectricExplorerSettings.PositionNumberTextOption.SimpleSequenceNumber;
            radioButtonPositionNumberOrder.Tag = ElectricExplorerSettings.PositionNumberTextOption.PositionOrder;
            radioButtonPositionNumberNone.Tag = ElectricExplorerSettings.PositionNumberTextOption.None;
            // On desktop the icons are fixed at 32x32, and the readability group is shortened so
            // that the position-number group can sit directly below it.
            if (IsDesktop)
            {
                pictureBoxReadability.Size = new System.Drawing.Size(32, 32);
                pictureBoxLayout.Size = new System.Drawing.Size(32, 32);
                groupReadability.Height = 100;
                groupPositionNumber.Location = new System.Drawing.Point(8, 390);
            }
            pictureBoxReadability.PictureFile = "Poles";
            pictureBoxLayout.PictureFile = "RotateLeft";
        }

        private void ElectricExplorerCrossSectionTabPage_Load(object sender, EventArgs e)
        {
            ReLayoutUnderHiPPI();

            Text = Modules.Electric.Common.Properties.Resources.OptionPageTabTitle_CrossSection;
        }

        private void radioButtonAutomaticallyCreate_CheckedChanged(object sender, EventArgs e)
        {
            // Both handlers pass the state of the automatic radio button, so whichever of the pair
            // fires, the result is the same. Passing false keeps any threshold the user has typed.
            UpdateAutoCreateCrossSectionStatus(radioButtonAutomaticallyCreate.Checked,false);
        }

        private void radioButtonNotAutomaticallyCreate_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAutoCreateCrossSectionStatus(radioButtonAutomaticallyCreate.Checked, false);
        }

        private void checkBoxAskSegmentShorter_Click(object sender, EventArgs e)
        {
            // Turning the box on while it is empty refills it from the stored threshold, so the
            // save path never has to parse blank text.
            textBoxMeter.Enabled = checkBoxAskSegmentShorter.Checked;
            if (textBoxMeter.Enabled && String.IsNullOrEmpty(textBoxMeter.Text))
            {
                textBoxMeter.Text = Settings.AutoCreateCrossSectionThreshold.ToString();
            }
        }

        protected override void LoadSettings()
        {

            // UpdateAutoCreateCrossSectionStatus with isInit true must run before the enabling
            // decision. It loads the stored checkbox state, and the threshold box's Enabled
            // depends on that state.
            radioButtonAutomaticallyCreate.Checked = Settings.AutoCreateCrossSection;
            radioButtonNotAutomaticallyCreate.Checked = !Settings.AutoCreateCrossSection;
            UpdateAutoCreateCrossSectionStatus(Settings.AutoCreateCrossSection,true);
            textBoxDefaultScaleFactor.Text = Settings.DefaultCSScaleFactor.ToString(CultureInfo.CurrentCulture);
            textBoxOffset.Text = Settings.CrossSectionOffset.ToString(CultureInfo.CurrentCulture);
            radioButtonAutoMirror.Checked = Settings.AutoMirrorCrossSection;
            radioButtonPreserveLayout.Checked = !Settings.AutoMirrorCrossSection;
            // Only the first radio button whose tag equals the stored option is checked. If none
            // matches, every button in the group is left unchecked.
            foreach (Control crlControl in groupPositionNumber.Controls)
            {
                if(crlControl is RadioButton && Settings.PositionNumberText == (ElectricExplorerSettings.PositionNumberTextOption)crlControl.Tag)
                {
                    var radioBtn = crlControl as RadioButton;

                    radioBtn.Checked = true;
                    break;
                }
            }
            UpdateLabelWithUnitSetting();
            AdjustUIPositions();
        }
        protected override void SaveSettings()
        {
            // Each numeric field is checked on its own. A rejected value shows a message and
            // leaves its old setting in place, but the other fields are still stored and
            // Settings.Save still runs.
            Settings.AutoCreateCrossSection = radioButtonAutomaticallyCreate.Checked;
            Settings.AutoMirrorCrossSection = radioButtonAutoMirror.Checked;
            // The confirm flag is written only while the checkbox is enabled, that is, only when
            // automatic creation is chosen. Otherwise the stored flag is kept.
            if(checkBoxAskSegmentShorter.Enabled)
            {
                Settings.AutoCreateCrossSectionConfirmNeeded = checkBoxAskSegmentShorter.Checked;
            }
            if (textBoxMeter.Enabled)
            {
                double length;
                // The threshold must be strictly positive, so "0" or "-1" is rejected and keeps
                // the previous threshold.
                if (double.TryParse(textBoxMeter.Text, System.Globalization.NumberStyles.Number, CultureInfo.CurrentCulture, out length)
                    && length > 0)
                {
                    Settings.AutoCreateCrossSectionThreshold = length;
                }
                else
                {
                    OptionPage.Application.MessageBox(string.Format(Modules.Electric.Common.Properties.Resources.Exception_InvalidValueLength, textBoxMeter.Text), Modules.Electric.Common.Properties.Resources.ModuleName);
                }
            }
            double scaleFactor;
            // The scale factor must lie strictly between 0 and 1000000000, so "0" is rejected. The
            // offset check below accepts 0.
            if(double.TryParse(textBoxDefaultScaleFactor.Text, System.Globalization.NumberStyles.Number, CultureInfo.CurrentCulture, out scaleFactor) 
                && scaleFactor > 0 
                && scaleFactor < 1000000000)
            {
                Settings.DefaultCSScaleFactor = scaleFactor;
            }
            else
            {
                OptionPage.Application.MessageBox(string.Format(Modules.Electric.Common.Properties.Resources.Exception_InvalidValueDefaultScaleFactor,textBoxDefaultScaleFactor.Text), Modules.Electric.Common.Properties.Resources.ModuleName);
            }
            double offset;
            if(double.TryParse(textBoxOffset.Text,System.Globalization.NumberStyles.Number,CultureInfo.CurrentCulture, out offset) 
                && offset>=0 
                && offset < 1000000000)
            {
                Settings.CrossSectionOffset = offset;
            }
            else
            {
                OptionPage.Application.MessageBox(string.Format(Modules.Electric.Common.Properties.Resources.Exception_InvalidOffsetValue, textBoxOffset.Text), Modules.Electric.Common.Properties.Resources.ModuleName);
            }
            // The first checked radio button decides the value. If none is checked,
            // PositionNumberText keeps its previous value.
            foreach (Control crlControl in groupPositionNumber.Controls)
            {
                var radioBtn = crlControl as RadioButton;
                if (radioBtn != null)
                {
                    if (radioBtn.Checked)
                    {
                        Settings.PositionNumberText = (ElectricExplorerSettings.PositionNumberTextOption)radioBtn.Tag;
                        break;
                    }
                }
            }
            // The settings are written with the AllUsers dependency.
            Settings.Save(Autodesk.Map.IM.Settings.Dependency.AllUsers);
        }

        private void UpdateLabelWithUnitSetting()
        {
            // The length unit comes from the document's connection, and its default symbol is
            // wrapped in brackets; a symbol "m" would give "[m]" on both unit labels.
            var unitSetting = OptionPage.Document.Connection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length);
            var unitDef = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(unitSetting);
            string unitStr = string.Format("[{0}]", unitDef.DefaultSymbol);
            labelMeter.Text = unitStr;
            labelOffsetUnit.Text = unitStr;
        }

        private void AdjustUIPositions()
        {
            // Each radio button is stretched to the page width minus its own X and the fixed
            // margin, so its label width follows the page size at load time.
            radioButtonAutomaticallyCreate.Width = Width - radioButtonAutomaticallyCreate.Position.X - AdjustWidthValue;
            radioButtonNotAutomaticallyCreate.Width = Width - radioButtonNotAutomaticallyCreate.Position.X - AdjustWidthValue;
        }

        private void UpdateAutoCreateCrossSectionStatus(bool enabled,bool isInit)
        {
            // On load, the checkbox and threshold text are refreshed from Settings. Calls from the
            // radio handlers skip this step so the user's edits survive.
            if (isInit)
            {
                checkBoxAskSegmentShorter.Checked = Settings.AutoCreateCrossSectionConfirmNeeded;
                textBoxMeter.Text = Settings.AutoCreateCrossSectionThreshold.ToString(CultureInfo.CurrentCulture);
            }
            checkBoxAskSegmentShorter.Enabled = enabled;
            // The threshold box is editable only when automatic creation is on and the
            // confirmation box is checked. With automatic creation off, both controls are
            // disabled, but their values stay.
            textBoxMeter.Enabled = enabled && checkBoxAskSegmentShorter.Checked;
        }

        /// <summary>
        /// Builds the controls and applies their resource layout. groupPositionNumber receives only
        /// the three position-number radio buttons, which is what the tag loops in LoadSettings and
        /// SaveSettings depend on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage.ElectricExplorerCrossSectionTabPage));
            this.labelDefaultCSScaleFactorTitle = new Autodesk.Map.IM.Forms.Label();
            this.textBoxDefaultScaleFactor = new Autodesk.Map.IM.Forms.TextBox();
            this.radioButtonAutoMirror = new Autodesk.Map.IM.Forms.RadioButton();
            this.radioButtonPreserveLayout = new Autodesk.Map.IM.Forms.RadioButton();
            this.radioButtonAutomaticallyCreate = new Autodesk.Map.IM.Forms.RadioButton();
            this.radioButtonNotAutomaticallyCreate = new Autodesk.Map.IM.Forms.RadioButton();
            this.checkBoxAskSegmentShorter = new Autodesk.Map.IM.Forms.CheckBox();
            this.textBoxMeter = new Autodesk.Map.IM.Forms.TextBox();
            this.labelMeter = new Autodesk.Map.IM.Forms.Label();
            this.labelOffset = new Autodesk.Map.IM.Forms.Label();
            this.textBoxOffset = new Autodesk.Map.IM.Forms.TextBox();
            this.labelOffsetUnit = new Autodesk.Map.IM.Forms.Label();
            this.pictureBoxReadability = new Autodesk.Map.IM.Forms.PictureBox();
            this.pictureBoxLayout = new Autodesk.Map.IM.Forms.PictureBox();
            this.radioButtonPositionNumberSequence = new Autodesk.Map.IM.Forms.RadioButton();
            this.radioButtonPositionNumberOrder = new Autodesk.Map.IM.Forms.RadioButton();
            this.radioButtonPositionNumberNone = new Autodesk.Map.IM.Forms.RadioButton();
            this.groupPositionNumber = new Autodesk.Map.IM.Forms.GroupBox();
            this.groupReadability = new Autodesk.Map.IM.Forms.GroupBox();
            this.groupGeneralSettings = new Autodesk.Map.IM.Forms.GroupBox();
            resources.ApplyResources(this.labelDefaultCSScaleFactorTitle, "labelDefaultCSScaleFactorTitle");
            this.textBoxDefaultScaleFactor.AllowDoubleClickEvent = null;
            this.textBoxDefaultScaleFactor.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.textBoxDefaultScaleFactor, "textBoxDefaultScaleFactor");
            this.textBoxDefaultScaleFactor.MaxLength = 32767;
            this.textBoxDefaultScaleFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.radioButtonAutoMirror.AllowCheckedChangedEvent = null;
            this.radioButtonAutoMirror.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonAutoMirror, "radioButtonAutoMirror");
            this.radioButtonPreserveLayout.AllowCheckedChangedEvent = null;
            this.radioButtonPreserveLayout.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonPreserveLayout, "radioButtonPreserveLayout");
            this.radioButtonAutomaticallyCreate.AllowCheckedChangedEvent = null;
            this.radioButtonAutomaticallyCreate.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonAutomaticallyCreate, "radioButtonAutomaticallyCreate");
            this.radioButtonNotAutomaticallyCreate.AllowCheckedChangedEvent = null;
            this.radioButtonNotAutomaticallyCreate.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonNotAutomaticallyCreate, "radioButtonNotAutomaticallyCreate");
            this.checkBoxAskSegmentShorter.AllowClickEvent = false;
            resources.ApplyResources(this.checkBoxAskSegmentShorter, "checkBoxAskSegmentShorter");
            this.textBoxMeter.AllowDoubleClickEvent = null;
            this.textBoxMeter.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.textBoxMeter, "textBoxMeter");
            this.textBoxMeter.MaxLength = 32767;
            this.textBoxMeter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(this.labelMeter, "labelMeter");
            resources.ApplyResources(this.labelOffset, "labelOffset");
            this.textBoxOffset.AllowDoubleClickEvent = null;
            this.textBoxOffset.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.textBoxOffset, "textBoxOffset");
            this.textBoxOffset.MaxLength = 32767;
            this.textBoxOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(this.labelOffsetUnit, "labelOffsetUnit");
            resources.ApplyResources(this.pictureBoxReadability, "pictureBoxReadability");
            this.pictureBoxReadability.IconSize = 32;
            this.pictureBoxReadability.IsIcon = true;
            this.pictureBoxReadability.PictureFile = null;
            resources.ApplyResources(this.pictureBoxLayout, "pictureBoxLayout");
            this.pictureBoxLayout.IconSize = 32;
            this.pictureBoxLayout.IsIcon = true;
            this.pictureBoxLayout.PictureFile = null;
            this.radioButtonPositionNumberSequence.AllowCheckedChangedEvent = null;
            this.radioButtonPositionNumberSequence.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonPositionNumberSequence, "radioButtonPositionNumberSequence");
            this.radioButtonPositionNumberOrder.AllowCheckedChangedEvent = null;
            this.radioButtonPositionNumberOrder.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonPositionNumberOrder, "radioButtonPositionNumberOrder");
            this.radioButtonPositionNumberNone.AllowCheckedChangedEvent = null;
            this.radioButtonPositionNumberNone.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonPositionNumberNone, "radioButtonPositionNumberNone");
            resources.ApplyResources(this.groupPositionNumber, "groupPositionNumber");
            this.groupPositionNumber.Controls.Add(this.radioButtonPositionNumberSequence);
            this.groupPositionNumber.Controls.Add(this.radioButtonPositionNumberOrder);
            this.groupPositionNumber.Controls.Add(this.radioButtonPositionNumberNone);
            resources.ApplyResources(this.groupReadability, "groupReadability");
            this.groupReadability.Controls.Add(this.radioButtonAutoMirror);
            this.groupReadability.Controls.Add(this.radioButtonPreserveLayout);
            this.groupReadability.Controls.Add(this.pictureBoxReadability);
            this.groupReadability.Controls.Add(this.pictureBoxLayout);
            resources.ApplyResources(this.groupGeneralSettings, "groupGeneralSettings");
            this.groupGeneralSettings.Controls.Add(this.textBoxMeter);
            this.groupGeneralSettings.Controls.Add(this.radioButtonAutomaticallyCreate);
            this.groupGeneralSettings.Controls.Add(this.radioButtonNotAutomaticallyCreate);
            this.groupGeneralSettings.Controls.Add(this.checkBoxAskSegmentShorter);
            this.groupGeneralSettings.Controls.Add(this.labelMeter);
            this.groupGeneralSettings.Controls.Add(this.labelOffset);
            this.groupGeneralSettings.Controls.Add(this.textBoxOffset);
            this.groupGeneralSettings.Controls.Add(this.labelOffsetUnit);
            this.groupGeneralSettings.Controls.Add(this.labelDefaultCSScaleFactorTitle);
            this.groupGeneralSettings.Controls.Add(this.textBoxDefaultScaleFactor);
            resources.ApplyResources(this, "$this");
            this.ContainerName = "groupGeneralSettings";
            this.Controls.Add(this.groupPositionNumber);
            this.Controls.Add(this.groupReadability);
            this.Controls.Add(this.groupGeneralSettings);
        }
    }
}
