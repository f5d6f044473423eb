namespace Autodesk.Map.IM.Validators
{
    public partial class GeometricValidationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometricValidationForm));
            this.lblDocument = new System.Windows.Forms.Label();
            this.lblTopic = new System.Windows.Forms.Label();
            this.lblFeature = new System.Windows.Forms.Label();
            this.grpBFeatures = new System.Windows.Forms.GroupBox();
            this.comboFeatureClass = new System.Windows.Forms.ComboBox();
            this.comboTopic = new System.Windows.Forms.ComboBox();
            this.groupBoxChecks = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdbCustomNbrOfVertices = new System.Windows.Forms.RadioButton();
            this.rdbDefaultNbrOfVertices = new System.Windows.Forms.RadioButton();
            this.lblCustomVerticesTreshold = new System.Windows.Forms.Label();
            this.txtTreshold = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdbDefaultTreshold = new System.Windows.Forms.RadioButton();
            this.txtTresholdTolerance = new System.Windows.Forms.TextBox();
            this.lblCustomShortLineTreshold = new System.Windows.Forms.Label();
            this.rdbCustomTreshold = new System.Windows.Forms.RadioButton();
            this.ckbNoGeom = new System.Windows.Forms.CheckBox();
            this.ckbTooManyVert = new System.Windows.Forms.CheckBox();
            this.ckbShortLineSect = new System.Windows.Forms.CheckBox();
            this.ckbRedunantGeom = new System.Windows.Forms.CheckBox();
            this.ckbSpatialErrors = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBFeatures.SuspendLayout();
            this.groupBoxChecks.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDocument
            // 
            resources.ApplyResources(this.lblDocument, "lblDocument");
            this.lblDocument.Name = "lblDocument";
            // 
            // lblTopic
            // 
            resources.ApplyResources(this.lblTopic, "lblTopic");
            this.lblTopic.Name = "lblTopic";
            // 
            // lblFeature
            // 
            resources.ApplyResources(this.lblFeature, "lblFeature");
            this.lblFeature.Name = "lblFeature";
            // 
            // grpBFeatures
            // 
            resources.ApplyResources(this.grpBFeatures, "grpBFeatures");
            this.grpBFeatures.Controls.Add(this.comboFeatureClass);
            this.grpBFeatures.Controls.Add(this.comboTopic);
            this.grpBFeatures.Controls.Add(this.lblFeature);
            this.grpBFeatures.Controls.Add(this.lblTopic);
            this.grpBFeatures.Controls.Add(this.lblDocument);
            this.grpBFeatures.Name = "grpBFeatures";
            this.grpBFeatures.TabStop = false;
            // 
            // comboFeatureClass
            // 
            resources.ApplyResources(this.comboFeatureClass, "comboFeatureClass");
            this.comboFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFeatureClass.FormattingEnabled = true;
            this.comboFeatureClass.Name = "comboFeatureClass";
            this.comboFeatureClass.SelectedIndexChanged += new System.EventHandler(this.comboFeature_SelectedIndexChanged);
            // 
            // comboTopic
            // 
            resources.ApplyResources(this.comboTopic, "comboTopic");
            this.comboTopic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTopic.FormattingEnabled = true;
            this.comboTopic.Name = "comboTopic";
            this.comboTopic.SelectedIndexChanged += new System.EventHandler(this.comboTopic_SelectedIndexChanged);
            // 
            // groupBoxChecks
            // 
            resources.ApplyResources(this.groupBoxChecks, "groupBoxChecks");
            this.groupBoxChecks.Controls.Add(this.panel2);
            this.groupBoxChecks.Controls.Add(this.panel1);
            this.groupBoxChecks.Controls.Add(this.ckbNoGeom);
            this.groupBoxChecks.Controls.Add(this.ckbTooManyVert);
            this.groupBoxChecks.Controls.Add(this.ckbShortLineSect);
            this.groupBoxChecks.Controls.Add(this.ckbRedunantGeom);
            this.groupBoxChecks.Controls.Add(this.ckbSpatialErrors);
            this.groupBoxChecks.Name = "groupBoxChecks";
            this.groupBoxChecks.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdbCustomNbrOfVertices);
            this.panel2.Controls.Add(this.rdbDefaultNbrOfVertices);
            this.panel2.Controls.Add(this.lblCustomVerticesTreshold);
            this.panel2.Controls.Add(this.txtTreshold);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // rdbCustomNbrOfVertices
            // 
            resources.ApplyResources(this.rdbCustomNbrOfVertices, "rdbCustomNbrOfVertices");
            this.rdbCustomNbrOfVertices.Name = "rdbCustomNbrOfVertices";
            this.rdbCustomNbrOfVertices.UseVisualStyleBackColor = true;
            this.rdbCustomNbrOfVertices.CheckedChanged += new System.EventHandler(this.rdbCustomNbrOfVertices_CheckedChanged);
            // 
            // rdbDefaultNbrOfVertices
            // 
            resources.ApplyResources(this.rdbDefaultNbrOfVertices, "rdbDefaultNbrOfVertices");
            this.rdbDefaultNbrOfVertices.Checked = true;
            this.rdbDefaultNbrOfVertices.Name = "rdbDefaultNbrOfVertices";
            this.rdbDefaultNbrOfVertices.TabStop = true;
            this.rdbDefaultNbrOfVertices.UseVisualStyleBackColor = true;
            // 
            // lblCustomVerticesTreshold
            // 
            resources.ApplyResources(this.lblCustomVerticesTreshold, "lblCustomVerticesTreshold");
            this.lblCustomVerticesTreshold.Name = "lblCustomVerticesTreshold";
            // 
            // txtTreshold
            // 
            resources.ApplyResources(this.txtTreshold, "txtTreshold");
            this.txtTreshold.Name = "txtTreshold";
            this.txtTreshold.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTreshold_KeyPress);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdbDefaultTreshold);
            this.panel1.Controls.Add(this.txtTresholdTolerance);
            this.panel1.Controls.Add(this.lblCustomShortLineTreshold);
            this.panel1.Controls.Add(this.rdbCustomTreshold);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rdbDefaultTreshold
            // 
            resources.ApplyResources(this.rdbDefaultTreshold, "rdbDefaultTreshold");
            this.rdbDefaultTreshold.Checked = true;
            this.rdbDefaultTreshold.Name = "rdbDefaultTreshold";
            this.rdbDefaultTreshold.TabStop = true;
            this.rdbDefaultTreshold.UseVisualStyleBackColor = true;
            // 
            // txtTresholdTolerance
            // 
            resources.ApplyResources(this.txtTresholdTolerance, "txtTresholdTolerance");
            this.txtTresholdTolerance.Name = "txtTresholdTolerance";
            this.txtTresholdTolerance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTresholdTolerance_KeyPress);
            // 
            // lblCustomShortLineTreshold
            // 
            resources.ApplyResources(this.lblCustomShortLineTreshold, "lblCustomShortLineTreshold");
            this.lblCustomShortLineTreshold.Name = "lblCustomShortLineTreshold";
            // 
            // rdbCustomTreshold
            // 
            resources.ApplyResources(this.rdbCustomTreshold, "rdbCustomTreshold");
            this.rdbCustomTreshold.Name = "rdbCustomTreshold";
            this.rdbCustomTreshold.UseVisualStyleBackColor = true;
            this.rdbCustomTreshold.CheckedChanged += new System.EventHandler(this.rdbCustomTreshold_CheckedChanged);
            // 
            // ckbNoGeom
            // 
            resources.ApplyResources(this.ckbNoGeom, "ckbNoGeom");
            this.ckbNoGeom.Checked = true;
            this.ckbNoGeom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbNoGeom.Name = "ckbNoGeom";
            this.ckbNoGeom.UseVisualStyleBackColor = true;
            // 
            // ckbTooManyVert
            // 
            resources.ApplyResources(this.ckbTooManyVert, "ckbTooManyVert");
            this.ckbTooManyVert.Checked = true;
            this.ckbTooManyVert.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbTooManyVert.Name = "ckbTooManyVert";
            this.ckbTooManyVert.UseVisualStyleBackColor = true;
            this.ckbTooManyVert.CheckedChanged += new System.EventHandler(this.ckbTooManyVert_CheckedChanged);
            // 
            // ckbShortLineSect
            // 
            resources.ApplyResources(this.ckbShortLineSect, "ckbShortLineSect");
            this.ckbShortLineSect.Checked = true;
            this.ckbShortLineSect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbShortLineSect.Name = "ckbShortLineSect";
            this.ckbShortLineSect.UseVisualStyleBackColor = true;
            this.ckbShortLineSect.CheckedChanged += new System.EventHandler(this.ckbShortLineSect_CheckedChanged);
            // 
            // ckbRedunantGeom
            // 
            resources.ApplyResources(this.ckbRedunantGeom, "ckbRedunantGeom");
            this.ckbRedunantGeom.Checked = true;
            this.ckbRedunantGeom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbRedunantGeom.Name = "ckbRedunantGeom";
            this.ckbRedunantGeom.UseVisualStyleBackColor = true;
            // 
            // ckbSpatialErrors
            // 
            resources.ApplyResources(this.ckbSpatialErrors, "ckbSpatialErrors");
            this.ckbSpatialErrors.Checked = true;
            this.ckbSpatialErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbSpatialErrors.Name = "ckbSpatialErrors";
            this.ckbSpatialErrors.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // GeometricValidationForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBoxChecks);
            this.Controls.Add(this.grpBFeatures);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GeometricValidationForm";
            this.ShowIcon = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GeometricValidationForm_FormClosed);
            this.grpBFeatures.ResumeLayout(false);
            this.groupBoxChecks.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDocument;
        private System.Windows.Forms.Label lblTopic;
        private System.Windows.Forms.Label lblFeature;
        private System.Windows.Forms.GroupBox grpBFeatures;
        private System.Windows.Forms.ComboBox comboFeatureClass;
        private System.Windows.Forms.ComboBox comboTopic;
        private System.Windows.Forms.GroupBox groupBoxChecks;
        private System.Windows.Forms.CheckBox ckbNoGeom;
        private System.Windows.Forms.CheckBox ckbTooManyVert;
        private System.Windows.Forms.CheckBox ckbShortLineSect;
        private System.Windows.Forms.CheckBox ckbRedunantGeom;
        private System.Windows.Forms.CheckBox ckbSpatialErrors;
        private System.Windows.Forms.RadioButton rdbDefaultTreshold;
        private System.Windows.Forms.RadioButton rdbCustomNbrOfVertices;
        private System.Windows.Forms.RadioButton rdbDefaultNbrOfVertices;
        private System.Windows.Forms.Label lblCustomVerticesTreshold;
        private System.Windows.Forms.TextBox txtTreshold;
        private System.Windows.Forms.Label lblCustomShortLineTreshold;
        private System.Windows.Forms.TextBox txtTresholdTolerance;
        private System.Windows.Forms.RadioButton rdbCustomTreshold;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
