/*
 * Tab page that holds the general wastewater options: the connection-point-to-cover search
 * distance with its unit label, and two validation check boxes. Each property reads or writes its
 * control directly. DocumentOptionPage fills these properties in ReadOptions and reads them in
 * SaveOptions.
 */
using System.ComponentModel;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    internal class GeneralTabPage : TabPage
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxTolerances;
        private Label labelConnectToCoverSearchDistance;
        private TextBox textBoxConnectPointToCoverSearchDistance;
        private Label labelConnectToCoverSearchDistanceUnit;
        private GroupBox groupBoxValidation;
        private CheckBox checkBoxSectionManhole;
        private CheckBox checkBoxSubDrainAreaModel;

        public GeneralTabPage()
        {
            InitializeComponent();

            // The high-DPI relayout runs on Load, after the controls exist and the page is shown.
            Load += GeneralTabPage_Load;
        }

        private void GeneralTabPage_Load(object sender, System.EventArgs args)
        {
            ReLayoutUnderHiPPI();
        }

        /// <summary>
        /// Returns the raw text without checking it. SaveOptions parses it with the current culture
        /// and ignores text that is unparsable or negative.
        /// </summary>
        public string ConnectPointToCoverSearchDistance
        {
            get { return this.textBoxConnectPointToCoverSearchDistance.Text; }
            set { this.textBoxConnectPointToCoverSearchDistance.Text = value; }
        }

        /// <summary>
        /// Display-only label text. ReadOptions sets it from the connection's length unit, and
        /// SaveOptions never reads it back.
        /// </summary>
        public string ConnectPointToCoverSearchDistanceUnit
        {
            get { return this.labelConnectToCoverSearchDistanceUnit.Text; }
            set { this.labelConnectToCoverSearchDistanceUnit.Text = value; }
        }
        /// <summary>
        /// Both check-box properties map straight to the control's Checked state, with no separate
        /// stored value.
        /// </summary>
        public bool SectionManholeValidationEnabled
        {
            get { return this.checkBoxSectionManhole.Checked; }
            set { this.checkBoxSectionManhole.Checked = value; }
        }
        public bool SubDrainAreaModelValidationEnabled
        {
            get { return this.checkBoxSubDrainAreaModel.Checked; }
            set { this.checkBoxSubDrainAreaModel.Checked = value; }
        }
        #region Dispose

        /// <summary>
        /// Disposes the resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralTabPage));
            this.groupBoxTolerances = new GroupBox();
            this.labelConnectToCoverSearchDistance = new Label();
            this.textBoxConnectPointToCoverSearchDistance = new TextBox();
            this.labelConnectToCoverSearchDistanceUnit = new Label();
            this.groupBoxValidation = new GroupBox();
            this.checkBoxSectionManhole = new CheckBox();
            this.checkBoxSubDrainAreaModel = new CheckBox();
            // 
            // groupBoxTolerances
            // 
            this.groupBoxTolerances.Controls.Add(this.labelConnectToCoverSearchDistance);
            this.groupBoxTolerances.Controls.Add(this.textBoxConnectPointToCoverSearchDistance);
            this.groupBoxTolerances.Controls.Add(this.labelConnectToCoverSearchDistanceUnit);
            resources.ApplyResources(this.groupBoxTolerances, "groupBoxTolerances");
            // 
            // labelConnectToCoverSearchDistance
            // 
            resources.ApplyResources(this.labelConnectToCoverSearchDistance, "labelConnectToCoverSearchDistance");
            // 
            // textBoxConnectPointToCoverSearchDistance
            // 
            resources.ApplyResources(this.textBoxConnectPointToCoverSearchDistance, "textBoxConnectPointToCoverSearchDistance");
            // 
            // labelConnectToCoverSearchDistanceUnit
            // 
            resources.ApplyResources(this.labelConnectToCoverSearchDistanceUnit, "labelConnectToCoverSearchDistanceUnit");
            // 
            // groupBoxValidation
            // 
            this.groupBoxValidation.Controls.Add(this.checkBoxSectionManhole);
            this.groupBoxValidation.Controls.Add(this.checkBoxSubDrainAreaModel);
            resources.ApplyResources(this.groupBoxValidation, "groupBoxValidation");
            // 
            // checkBoxSectionManhole
            // 
            resources.ApplyResources(this.checkBoxSectionManhole, "checkBoxSectionManhole");
            // 
            // checkBoxSubDrainAreaModel
            // 
            resources.ApplyResources(this.checkBoxSubDrainAreaModel, "checkBoxSubDrainAreaModel");
            // 
            // GeneralTabPage
            // 
            this.ContainerName = "labelConnectToCoverSearchDistanceUnit";
            this.Controls.Add(this.groupBoxTolerances);
            this.Controls.Add(this.groupBoxValidation);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this, "$this");
        }
    }
}
