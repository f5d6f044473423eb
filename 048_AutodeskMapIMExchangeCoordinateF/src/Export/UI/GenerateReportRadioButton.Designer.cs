#nullable disable
namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    partial class GenerateReportRadioButton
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateReportRadioButton));
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxReports = new System.Windows.Forms.ComboBox();

            this.CreateThemeAwareControls();

            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonGenerateReport
            // 
            resources.ApplyResources(this.radioButtonGenerateReport, "radioButtonGenerateReport");
            this.radioButtonGenerateReport.Name = "radioButtonGenerateReport";
            this.radioButtonGenerateReport.TabStop = true;
            this.radioButtonGenerateReport.UseVisualStyleBackColor = true;
            this.radioButtonGenerateReport.CheckedChanged += new System.EventHandler(this.radioButtonGenerateReport_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxReports);
            this.panel1.Controls.Add(this.labelSelectReport);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // comboBoxReports
            // 
            resources.ApplyResources(this.comboBoxReports, "comboBoxReports");
            this.comboBoxReports.DisplayMember = "Caption";
            this.comboBoxReports.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReports.Name = "comboBoxReports";
            // 
            // labelSelectReport
            // 
            resources.ApplyResources(this.labelSelectReport, "labelSelectReport");
            this.labelSelectReport.Name = "labelSelectReport";
            // 
            // GenerateReportRadioButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.radioButtonGenerateReport);
            this.Name = "GenerateReportRadioButton";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonGenerateReport;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox comboBoxReports;
        private System.Windows.Forms.Label labelSelectReport;
    }
}
