#nullable disable
namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    partial class ExportIntoFileRadioButton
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportIntoFileRadioButton));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxExportFormats = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();

            this.CreateThemeAwareControls();

            this.groupBoxFileInfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFileInfo
            // 
            resources.ApplyResources(this.groupBoxFileInfo, "groupBoxFileInfo");
            this.groupBoxFileInfo.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxFileInfo.Name = "groupBoxFileInfo";
            this.groupBoxFileInfo.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxExportFieldCode, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAppendExistingFile, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.exportFieldCodeOptionPanel, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxExportFormats);
            this.panel1.Controls.Add(this.labelSelectExportFormat);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // comboBoxExportFormats
            // 
            resources.ApplyResources(this.comboBoxExportFormats, "comboBoxExportFormats");
            this.comboBoxExportFormats.DisplayMember = "Name";
            this.comboBoxExportFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExportFormats.Name = "comboBoxExportFormats";
            // 
            // labelSelectExportFormat
            // 
            resources.ApplyResources(this.labelSelectExportFormat, "labelSelectExportFormat");
            this.labelSelectExportFormat.Name = "labelSelectExportFormat";
            // 
            // checkBoxExportFieldCode
            // 
            resources.ApplyResources(this.checkBoxExportFieldCode, "checkBoxExportFieldCode");
            this.checkBoxExportFieldCode.Name = "checkBoxExportFieldCode";
            this.checkBoxExportFieldCode.UseVisualStyleBackColor = true;
            this.checkBoxExportFieldCode.CheckedChanged += new System.EventHandler(this.checkBoxExportFieldCode_CheckedChanged);
            // 
            // checkBoxAppendExistingFile
            // 
            resources.ApplyResources(this.checkBoxAppendExistingFile, "checkBoxAppendExistingFile");
            this.checkBoxAppendExistingFile.Name = "checkBoxAppendExistingFile";
            this.checkBoxAppendExistingFile.UseVisualStyleBackColor = true;
            this.checkBoxAppendExistingFile.CheckedChanged += new System.EventHandler(this.checkBoxAppendExistingFile_CheckedChanged);
            // 
            // exportFieldCodeOptionPanel
            // 
            resources.ApplyResources(this.exportFieldCodeOptionPanel, "exportFieldCodeOptionPanel");
            this.exportFieldCodeOptionPanel.Name = "exportFieldCodeOptionPanel";
            // 
            // radioButtonExportIntoFile
            // 
            resources.ApplyResources(this.radioButtonExportIntoFile, "radioButtonExportIntoFile");
            this.radioButtonExportIntoFile.Name = "radioButtonExportIntoFile";
            this.radioButtonExportIntoFile.TabStop = true;
            this.radioButtonExportIntoFile.UseVisualStyleBackColor = true;
            this.radioButtonExportIntoFile.CheckedChanged += new System.EventHandler(this.radioButtonExportIntoFile_CheckedChanged);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.groupBoxFileInfo);
            this.panel2.Name = "panel2";
            // 
            // ExportIntoFileRadioButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            resources.ApplyResources(this, "$this");
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;

            this.Controls.Add(this.panel2);
            this.Controls.Add(this.radioButtonExportIntoFile);
            this.Name = "ExportIntoFileRadioButton";
            this.groupBoxFileInfo.ResumeLayout(false);
            this.groupBoxFileInfo.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxFileInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxExportFieldCode;
        private System.Windows.Forms.CheckBox checkBoxAppendExistingFile;
        private System.Windows.Forms.ComboBox comboBoxExportFormats;
        private System.Windows.Forms.Label labelSelectExportFormat;
        private System.Windows.Forms.RadioButton radioButtonExportIntoFile;
        private ExportFieldCodeOptionPanel exportFieldCodeOptionPanel;
        private System.Windows.Forms.Panel panel2;
    }
}
