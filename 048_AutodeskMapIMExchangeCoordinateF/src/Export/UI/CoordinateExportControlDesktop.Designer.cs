using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    partial class CoordinateExportControlDesktop
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordinateExportControlDesktop));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.exportIntoFileRadioButton = new global::Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI.ExportIntoFileRadioButton(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
            this.generateReportRadioButton = new global::Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI.GenerateReportRadioButton(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.exportIntoFileRadioButton, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.generateReportRadioButton, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // exportIntoFileRadioButton
            // 
            resources.ApplyResources(this.exportIntoFileRadioButton, "exportIntoFileRadioButton");
            this.exportIntoFileRadioButton.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.exportIntoFileRadioButton.Name = "exportIntoFileRadioButton";
            // 
            // generateReportRadioButton
            // 
            this.generateReportRadioButton.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            resources.ApplyResources(this.generateReportRadioButton, "generateReportRadioButton");
            this.generateReportRadioButton.Name = "generateReportRadioButton";
            // 
            // CoordinateExportControlDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(global::Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, global::Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CoordinateExportControlDesktop";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private GenerateReportRadioButton generateReportRadioButton;
        private ExportIntoFileRadioButton exportIntoFileRadioButton;
    }
}
