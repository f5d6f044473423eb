namespace Autodesk.Map.IM.Administrator
{
    partial class EditColumnForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditColumnForm));
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblUnittype = new System.Windows.Forms.Label();
            this.tbxAttributeDescription = new System.Windows.Forms.TextBox();
            this.tbxAttributeCaption = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this._relationsGridControl = new RelationsGridControl();
            this.UnitSettingsControl = new UnitSettingsControl();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // lblUnittype
            // 
            this.lblUnittype.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblUnittype, "lblUnittype");
            this.lblUnittype.Name = "lblUnittype";
            // 
            // tbxAttributeDescription
            // 
            resources.ApplyResources(this.tbxAttributeDescription, "tbxAttributeDescription");
            this.tbxAttributeDescription.Name = "tbxAttributeDescription";
            // 
            // tbxAttributeCaption
            // 
            resources.ApplyResources(this.tbxAttributeCaption, "tbxAttributeCaption");
            this.tbxAttributeCaption.Name = "tbxAttributeCaption";
            // 
            // lblDescription
            // 
            this.lblDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblCaption
            // 
            this.lblCaption.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // lineLabel1
            // 
            this.lineLabel1.LineColor = System.Drawing.Color.Black;
            this.lineLabel1.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel1, "lineLabel1");
            this.lineLabel1.Name = "lineLabel1";
            this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // _relationsGridControl
            // 
            resources.ApplyResources(this._relationsGridControl, "_relationsGridControl");
            this._relationsGridControl.Name = "_relationsGridControl";
            this._relationsGridControl.SelectDomain = false;
            this._relationsGridControl.SelectedDomain = null;
            this._relationsGridControl.SelectNoneRelation = true;
            // 
            // UnitSettingsControl
            // 
            resources.ApplyResources(this.UnitSettingsControl, "UnitSettingsControl");
            this.UnitSettingsControl.AttributeUnitType = default(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType);
            this.UnitSettingsControl.EnableUnitComboBox = true;
            this.UnitSettingsControl.EnableUnitTypeComboBox = true;
            this.UnitSettingsControl.IsSystemAttribute = false;
            this.UnitSettingsControl.Name = "UnitSettingsControl";
            this.UnitSettingsControl.TBConnection = null;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // EditColumnForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.lineLabel1);
            this.Controls.Add(this._relationsGridControl);
            this.Controls.Add(this.UnitSettingsControl);
            this.Controls.Add(this.tbxAttributeDescription);
            this.Controls.Add(this.tbxAttributeCaption);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblUnittype);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditColumnForm";
            this.Load += new System.EventHandler(this.EditColumnForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox tbxAttributeCaption;
        private System.Windows.Forms.TextBox tbxAttributeDescription;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Label lblUnittype;
        private RelationsGridControl _relationsGridControl;
        private UnitSettingsControl UnitSettingsControl;
        private System.Windows.Forms.Button buttonHelp;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
