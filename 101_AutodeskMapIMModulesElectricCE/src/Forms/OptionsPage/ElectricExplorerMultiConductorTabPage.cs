/*
 * An options tab that shows and edits the multiconductor values held in the option page's
 * ElectricCESettings: start and end decoration layout and radius offset, conductor offset, label
 * offset and label definition, and duct-to-conductor offset. LoadSettings copies the stored values
 * into the controls, fills the label definition list from the EL_CONDUCTOR feature class and shows
 * the connection's length unit beside each distance field. SaveSettings parses the text boxes
 * through ConvertToDouble and writes them back one by one; a parse or range error is shown in a
 * message box instead of propagating. The Load handler sets the tab title.
 */
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage;
using Autodesk.Map.IM.Forms;
using System;
using System.Linq;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE.Forms.OptionsPage
{
    /// <summary>
    /// Providing the options tab for the line and extendedline multiconductor settings
    /// </summary>
    public class ElectricExplorerMultiConductorTabPage : ElectricExplorerTabPage
    {
        private GroupBox grpStartEndDecoration;
        private GroupBox grpFeatureCreation;
        private CheckBox chkAutoHighlight;
        private CheckBox chkAutoZoom;
        private Label label2;
        private TextBox txtConductorOffset;
        private RadioButton rdbNoneLayout;
        private RadioButton rdbRadialLayout;
        private RadioButton rdbOffsetLayout;
        private CheckBox chkApplyOnStructureFeature;
        private PictureBox pbNone;
        private PictureBox pbRadialLayout;
        private PictureBox pbOffsetLayout;
        private Label label1;
        private TextBox txtLayoutRadiusOffset;
        private Label lblUnitDefaultOffsetRadius;
        private Label lblUnitOffsetConductors;
        private GroupBox grpLabel;
        private Label label3;
        private TextBox txtOffsetBetweenLabels;
        private Label lblUnitsOffsetBetweenLabels;
        private ComboBox cmbLabelDefinition;
        private Label label5;
        private GroupBox grpDuct;
        private Label label4;
        private TextBox txtOffsetDuctToConductor;
        private Label lblUnitOffsetToConductors;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectricExplorerMultiConductorTabPage"/> class.
        /// </summary>
        /// <param name="optionPage">The option page.</param>
        public ElectricExplorerMultiConductorTabPage(Autodesk.Map.IM.Forms.OptionPages.DocumentOptionPage optionPage)
            : base(optionPage)
        {
            // InitializeComponent must run first, because the tooltip assignments below
            // dereference the controls it creates.
            InitializeComponent();
            Load += ElectricExplorerMultiConductorTabPage_Load;

            //set tooltips
            chkApplyOnStructureFeature.ToolTipText = Resources.ToolTip_ApplyOnStructureFeature;
            txtLayoutRadiusOffset.ToolTipText = Resources.ToolTip_LayoutRadiusOffset;
            txtConductorOffset.ToolTipText = Resources.ToolTip_ConductorOffset;
            txtOffsetBetweenLabels.ToolTipText = Resources.ToolTip_OffsetBetweenLabels;
            txtOffsetDuctToConductor.ToolTipText = Resources.ToolTip_OffsetDuctToConductor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectricExplorerMultiConductorTabPage"/> class.
        /// </summary>
        protected ElectricExplorerMultiConductorTabPage()
        {
            // needed for visual editor - do not remove
        }

        /// <summary>
        /// Gets the CE settings.
        /// </summary>
        /// <value>The CE settings.</value>
        public ElectricCESettings CESettings
        {
            // The cast throws InvalidCastException if the page was built with an option page of
            // another type, so this property needs an ElectricExplorerDocumentOptionPage.
            get { return ((ElectricExplorerDocumentOptionPage)OptionPage).Settings; }
        }

        /// <summary>
        /// Handles the Load event of the ElectricExplorerMultiConductorTabPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ElectricExplorerMultiConductorTabPage_Load(object sender, EventArgs e)
        {
            ReLayoutUnderHiPPI();

            this.Text = Resources.OptionPageTabTitle_MultiConductor;
        }

        /// <summary>
        /// Load settings from CE Settings
        /// </summary>
        protected override void LoadSettings()
        {
            base.LoadSettings();

            // Values are written with the current culture's ToString, which matches the
            // Double.TryParse used in SaveSettings, so they round-trip unchanged.
            txtLayoutRadiusOffset.Text = CESettings.MultiConductorDefaultDecorationRadiusOffset.ToString();
            txtConductorOffset.Text = CESettings.MultiConductorOffset.ToString();           
            chkApplyOnStructureFeature.Checked = CESettings.MultiConductorApplyStyleOnlyOnStructureFeature;

            // Only the radio button matching the stored layout is checked; for a value outside the
            // three cases, no button is touched.
            switch (CESettings.MultiConductorDecorationType)
            {
                case MultilineStartEndLayout.None:
                    rdbNoneLayout.Checked = true;
                    break;

                case MultilineStartEndLayout.Radial:
                    rdbRadialLayout.Checked = true;
                    break;

                case MultilineStartEndLayout.Offset:
                    rdbOffsetLayout.Checked = true;
                    break;
            }

            txtOffsetBetweenLabels.Text = CESettings.MultiConductorOffsetBetweenLabels.ToString();
            txtOffsetDuctToConductor.Text = CESettings.MultiConductorOffsetConductorToDuct.ToString();

            // The indexer lookup requires the EL_CONDUCTOR feature class to exist in the
            // connection.
            var feasTypeConductor = OptionPage.Document.Connection.FeatureClasses["EL_CONDUCTOR"];

            cmbLabelDefinition.Items.Clear();
            // The first entry has key -1 and empty text, giving an empty choice that SaveSettings
            // stores as -1.
            cmbLabelDefinition.Items.Add("-1", "");

            foreach (Autodesk.Map.IM.Data.LabelDef labelDef in feasTypeConductor.LabelDefinitions)
                cmbLabelDefinition.Items.Add(labelDef.ID.ToString(), labelDef.Name);

            // The stored ID is selected only when a definition with that ID exists; an unknown ID
            // leaves the selection as the freshly cleared list has it.
            if (feasTypeConductor.LabelDefinitions.Any(labelDef => labelDef.ID == CESettings.MultiConductorLabelDefinition))
                cmbLabelDefinition.Items.SelectedKey = CESettings.MultiConductorLabelDefinition.ToString();

            //update units
            Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit modDistance = OptionPage.Document.Connection.GetUnit(MeasuringUnitType.Length);
            Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDef = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(modDistance);

            // All four distance fields share the connection's length unit, so one string, such as
            // [m] for the default symbol m, is assigned to every unit label.
            lblUnitDefaultOffsetRadius.Text = lblUnitOffsetConductors.Text = lblUnitsOffsetBetweenLabels.Text = lblUnitOffsetToConductors.Text = string.Format("[{0}]", unitDef.DefaultSymbol);
        }

        /// <summary>
        /// Save settings to CE Settings
        /// </summary>
        protected override void SaveSettings()
        {
            base.SaveSettings();

            // Fields are written in order, and an exception stops at the first bad value. For
            // example, with a valid radius offset and abc as the conductor offset, the radius
            // offset is already saved while the layout, label and duct values keep their old
            // values.
            try
            {
                // The radius offset passes false for the sign check, so negative values are
                // accepted here, unlike the other three distances.
                CESettings.MultiConductorDefaultDecorationRadiusOffset = ConvertToDouble(txtLayoutRadiusOffset.Text, false, true);
                CESettings.MultiConductorOffset = ConvertToDouble(txtConductorOffset.Text, true, true);
                CESettings.MultiConductorApplyStyleOnlyOnStructureFeature = chkApplyOnStructureFeature.Checked;

                // If no radio button is checked, the stored layout stays as it was; Offset is
                // tested separately and, as the last assignment, wins if checked.
                if (rdbNoneLayout.Checked) CESettings.MultiConductorDecorationType = MultilineStartEndLayout.None;
                else if (rdbRadialLayout.Checked) CESettings.MultiConductorDecorationType = MultilineStartEndLayout.Radial;
                if (rdbOffsetLayout.Checked) CESettings.MultiConductorDecorationType = MultilineStartEndLayout.Offset;

                CESettings.MultiConductorOffsetBetweenLabels = ConvertToDouble(txtOffsetBetweenLabels.Text, true, true);
                CESettings.MultiConductorOffsetConductorToDuct = ConvertToDouble(txtOffsetDuctToConductor.Text, true, true);
                // The selected key is the label definition ID as text, or -1 for the empty entry.
                CESettings.MultiConductorLabelDefinition = long.Parse(cmbLabelDefinition.SelectedKey);
            }
            catch (FormatException exception)
            {
                OptionPage.Document.ApplicationObject.MessageBox(exception.Message, Properties.Resources.ModuleName);
            }
            catch (InvalidOperationException exception)
            {
                OptionPage.Document.ApplicationObject.MessageBox(exception.Message, Properties.Resources.ModuleName);
            }
        }

        /// <summary>
        /// Convert to double.
        /// Checking if value is greater then 0 and value is smaller then maximum of Int32.
        /// Because value which is larger then maximum of Int32 can not be stored.
        /// </summary>
        private double ConvertToDouble(string s, bool greaterThanNull, bool smallerThanMaxInt32)
        {
            double number;
            // TryParse uses the current culture; empty or non-numeric text such as abc throws a
            // FormatException that quotes the text.
            if (!Double.TryParse(s, out number))
            {
                throw new FormatException(String.Format(Resources.Exception_InvalidValue0, s));
            }
            if (greaterThanNull)
            {
                // Zero passes this check; for example, -0.5 throws while 0 is accepted.
                if (number < 0)
                {
                    throw new InvalidOperationException(Resources.exception_ValueMustBeGreaterThanOrEquals0);
                }
            }
            if (smallerThanMaxInt32)
            {
                // The bound is Int32.MaxValue, 2147483647: 2147483647 passes, while 3000000000
                // throws.
                if (number > Int32.MaxValue)
                {
                    throw new InvalidOperationException(Resources.exception_ValueIsToobigToMakeSense);
                }
            }
            return number;
        }

        /// <summary>
        /// This method is required for Visual Editor support - do not modify the content of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectricExplorerMultiConductorTabPage));
            this.chkAutoHighlight = new CheckBox();
            this.chkAutoZoom = new CheckBox();
            this.grpStartEndDecoration = new GroupBox();
            this.rdbNoneLayout = new RadioButton();
            this.rdbRadialLayout = new RadioButton();
            this.rdbOffsetLayout = new RadioButton();
            this.chkApplyOnStructureFeature = new CheckBox();
            this.pbNone = new PictureBox();
            this.pbRadialLayout = new PictureBox();
            this.pbOffsetLayout = new PictureBox();
            this.label1 = new Label();
            this.txtLayoutRadiusOffset = new TextBox();
            this.lblUnitDefaultOffsetRadius = new Label();
            this.grpFeatureCreation = new GroupBox();
            this.label2 = new Label();
            this.txtConductorOffset = new TextBox();
            this.lblUnitOffsetConductors = new Label();
            this.grpLabel = new GroupBox();
            this.label3 = new Label();
            this.txtOffsetBetweenLabels = new TextBox();
            this.lblUnitsOffsetBetweenLabels = new Label();
            this.cmbLabelDefinition = new ComboBox();
            this.label5 = new Label();
            this.grpDuct = new GroupBox();
            this.label4 = new Label();
            this.txtOffsetDuctToConductor = new TextBox();
            this.lblUnitOffsetToConductors = new Label();
            resources.ApplyResources(this.chkAutoHighlight, "chkAutoHighlight");
            this.chkAutoHighlight.TabIndex = 1;
            resources.ApplyResources(this.chkAutoZoom, "chkAutoZoom");
            this.chkAutoZoom.TabIndex = 1;
            this.grpStartEndDecoration.Controls.Add(this.rdbNoneLayout);
            this.grpStartEndDecoration.Controls.Add(this.rdbRadialLayout);
            this.grpStartEndDecoration.Controls.Add(this.rdbOffsetLayout);
            this.grpStartEndDecoration.Controls.Add(this.chkApplyOnStructureFeature);
            this.grpStartEndDecoration.Controls.Add(this.pbNone);
            this.grpStartEndDecoration.Controls.Add(this.pbRadialLayout);
            this.grpStartEndDecoration.Controls.Add(this.pbOffsetLayout);
            this.grpStartEndDecoration.Controls.Add(this.label1);
            this.grpStartEndDecoration.Controls.Add(this.txtLayoutRadiusOffset);
            this.grpStartEndDecoration.Controls.Add(this.lblUnitDefaultOffsetRadius);
            resources.ApplyResources(this.grpStartEndDecoration, "grpStartEndDecoration");
            this.grpStartEndDecoration.TabIndex = 3;
            resources.ApplyResources(this.rdbNoneLayout, "rdbNoneLayout");
            resources.ApplyResources(this.rdbRadialLayout, "rdbRadialLayout");
            resources.ApplyResources(this.rdbOffsetLayout, "rdbOffsetLayout");
            resources.ApplyResources(this.chkApplyOnStructureFeature, "chkApplyOnStructureFeature");
            resources.ApplyResources(this.pbNone, "pbNone");
            this.pbNone.PictureFile = "MultiLineNoneLayout.png";
            resources.ApplyResources(this.pbRadialLayout, "pbRadialLayout");
            this.pbRadialLayout.PictureFile = "MultiLineRadialLayout.png";
            resources.ApplyResources(this.pbOffsetLayout, "pbOffsetLayout");
            this.pbOffsetLayout.PictureFile = "MultiLineOffsetLayout.png";
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.txtLayoutRadiusOffset, "txtLayoutRadiusOffset");
            this.txtLayoutRadiusOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(this.lblUnitDefaultOffsetRadius, "lblUnitDefaultOffsetRadius");
            this.grpFeatureCreation.Controls.Add(this.label2);
            this.grpFeatureCreation.Controls.Add(this.txtConductorOffset);
            this.grpFeatureCreation.Controls.Add(this.lblUnitOffsetConductors);
            resources.ApplyResources(this.grpFeatureCreation, "grpFeatureCreation");
            this.grpFeatureCreation.TabIndex = 4;
            resources.ApplyResources(this.label2, "label2");
            resources.ApplyResources(this.txtConductorOffset, "txtConductorOffset");
            this.txtConductorOffset.TabIndex = 2;
            this.txtConductorOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(this.lblUnitOffsetConductors, "lblUnitOffsetConductors");
            this.grpLabel.Controls.Add(this.label3);
            this.grpLabel.Controls.Add(this.txtOffsetBetweenLabels);
            this.grpLabel.Controls.Add(this.lblUnitsOffsetBetweenLabels);
            this.grpLabel.Controls.Add(this.cmbLabelDefinition);
            this.grpLabel.Controls.Add(this.label5);
            resources.ApplyResources(this.grpLabel, "grpLabel");
            resources.ApplyResources(this.label3, "label3");
            resources.ApplyResources(this.txtOffsetBetweenLabels, "txtOffsetBetweenLabels");
            this.txtOffsetBetweenLabels.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(this.lblUnitsOffsetBetweenLabels, "lblUnitsOffsetBetweenLabels");
            resources.ApplyResources(this.cmbLabelDefinition, "cmbLabelDefinition");
            resources.ApplyResources(this.label5, "label5");
            this.grpDuct.Controls.Add(this.label4);
            this.grpDuct.Controls.Add(this.txtOffsetDuctToConductor);
            this.grpDuct.Controls.Add(this.lblUnitOffsetToConductors);
            resources.ApplyResources(this.grpDuct, "grpDuct");
            resources.ApplyResources(this.label4, "label4");
            resources.ApplyResources(this.txtOffsetDuctToConductor, "txtOffsetDuctToConductor");
            this.txtOffsetDuctToConductor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(this.lblUnitOffsetToConductors, "lblUnitOffsetToConductors");
            this.ContainerName = "txtOffsetDuctToConductor";
            this.Controls.Add(this.grpFeatureCreation);
            this.Controls.Add(this.grpStartEndDecoration);
            this.Controls.Add(this.grpDuct);
            this.Controls.Add(this.grpLabel);
            resources.ApplyResources(this, "$this");
        }
    }
}
