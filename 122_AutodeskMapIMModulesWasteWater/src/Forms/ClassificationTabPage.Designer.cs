using Props = Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class ClassificationTabPage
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassificationTabPage));
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel2 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbxErrorTolerance = new System.Windows.Forms.TextBox();
            this.cbxEnableToleranceInspectionLengthCheck = new System.Windows.Forms.CheckBox();
            this.cboxClassifier = new System.Windows.Forms.ComboBox();
            this.errorProviderForTolerance = new System.Windows.Forms.ErrorProvider(this.components);
            this.minSectionLabel = new System.Windows.Forms.Label();
            this.tbxMinSectionLength = new System.Windows.Forms.TextBox();
            this.cbxEnableMinSectionLengthInspectionLengthCheck = new System.Windows.Forms.CheckBox();
            this.errorProviderForMinLength = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderForTolerance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderForMinLength)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lineLabel1
            // 
            resources.ApplyResources(this.lineLabel1, "lineLabel1");
            this.lineLabel1.LineColor = System.Drawing.SystemColors.ControlLight;
            this.lineLabel1.LineWidth = 1F;
            this.lineLabel1.Name = "lineLabel1";
            this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // lineLabel2
            // 
            resources.ApplyResources(this.lineLabel2, "lineLabel2");
            this.lineLabel2.LineColor = System.Drawing.SystemColors.ControlLight;
            this.lineLabel2.LineWidth = 1F;
            this.lineLabel2.Name = "lineLabel2";
            this.lineLabel2.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel2.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.AutoSize = false;
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbxErrorTolerance
            // 
            resources.ApplyResources(this.tbxErrorTolerance, "tbxErrorTolerance");
            this.tbxErrorTolerance.Name = "tbxErrorTolerance";
            this.tbxErrorTolerance.Leave += new System.EventHandler(this.tbxErrorTolerance_Leave);
            // 
            // cbxEnableToleranceInspectionLengthCheck
            // 
            resources.ApplyResources(this.cbxEnableToleranceInspectionLengthCheck, "cbxEnableToleranceInspectionLengthCheck");
            this.cbxEnableToleranceInspectionLengthCheck.Name = "cbxEnableToleranceInspectionLengthCheck";
            this.cbxEnableToleranceInspectionLengthCheck.UseVisualStyleBackColor = true;
            // 
            // cboxClassifier
            // 
            this.cboxClassifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxClassifier.FormattingEnabled = true;
            resources.ApplyResources(this.cboxClassifier, "cboxClassifier");
            this.cboxClassifier.Name = "cboxClassifier";
            // 
            // errorProviderForTolerance
            // 
            this.errorProviderForTolerance.ContainerControl = this;
            // 
            // minSectionLabel
            // 
            resources.ApplyResources(this.minSectionLabel, "minSectionLabel");
            this.minSectionLabel.Name = "minSectionLabel";
            // 
            // tbxMinSectionLength
            // 
            resources.ApplyResources(this.tbxMinSectionLength, "tbxMinSectionLength");
            this.tbxMinSectionLength.Name = "tbxMinSectionLength";
            this.tbxMinSectionLength.Leave += new System.EventHandler(this.tbxMinSectionLength_Leave);
            // 
            // cbxEnableMinSectionLengthInspectionLengthCheck
            // 
            resources.ApplyResources(this.cbxEnableMinSectionLengthInspectionLengthCheck, "cbxEnableMinSectionLengthInspectionLengthCheck");
            this.cbxEnableMinSectionLengthInspectionLengthCheck.Name = "cbxEnableMinSectionLengthInspectionLengthCheck";
            this.cbxEnableMinSectionLengthInspectionLengthCheck.UseVisualStyleBackColor = true;
            // 
            // errorProviderForMinLength
            // 
            this.errorProviderForMinLength.ContainerControl = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lineLabel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbxErrorTolerance, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.cbxEnableToleranceInspectionLengthCheck, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.cboxClassifier, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lineLabel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tbxMinSectionLength, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.minSectionLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cbxEnableMinSectionLengthInspectionLengthCheck, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // ClassificationTabPage
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this, "$this");
            this.Name = "ClassificationTabPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderForTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderForMinLength)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbxErrorTolerance;
        private System.Windows.Forms.CheckBox cbxEnableToleranceInspectionLengthCheck;
        private System.Windows.Forms.ComboBox cboxClassifier;
        private System.Windows.Forms.ErrorProvider errorProviderForTolerance;
        private System.Windows.Forms.CheckBox cbxEnableMinSectionLengthInspectionLengthCheck;
        private System.Windows.Forms.TextBox tbxMinSectionLength;
        private System.Windows.Forms.Label minSectionLabel;
        private System.Windows.Forms.ErrorProvider errorProviderForMinLength;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
