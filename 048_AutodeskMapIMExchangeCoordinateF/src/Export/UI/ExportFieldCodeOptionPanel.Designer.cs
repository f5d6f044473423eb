namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    public partial class ExportFieldCodeOptionPanel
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
            if (disposing)
            {
                // The survey application outlives the panel, so its handlers are removed here.
                surveyApp_Closed(this, System.EventArgs.Empty);
                if (IsThemeSupportable)
                {
                    Unregister();
                }
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportFieldCodeOptionPanel));
            this.comboBoxProjects = new System.Windows.Forms.ComboBox();
            this.comboBoxProjectGroups = new System.Windows.Forms.ComboBox();
            this.comboBoxDocuments = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            CreateThemeAwareControls();
            this.groupBoxFieldCodeOption.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFieldCodeOption
            // 
            resources.ApplyResources(this.groupBoxFieldCodeOption, "groupBoxFieldCodeOption");
            this.groupBoxFieldCodeOption.Controls.Add(this.comboBoxProjects);
            this.groupBoxFieldCodeOption.Controls.Add(this.comboBoxProjectGroups);
            this.groupBoxFieldCodeOption.Controls.Add(this.comboBoxDocuments);
            this.groupBoxFieldCodeOption.Controls.Add(this.buttonOpenSurvey);
            this.groupBoxFieldCodeOption.Controls.Add(this.labelSelectProject);
            this.groupBoxFieldCodeOption.Controls.Add(this.labelSelectProjectGroup);
            this.groupBoxFieldCodeOption.Controls.Add(this.labelSelectDocument);
            this.groupBoxFieldCodeOption.Name = "groupBoxFieldCodeOption";
            this.groupBoxFieldCodeOption.TabStop = false;
            // 
            // comboBoxProjects
            // 
            resources.ApplyResources(this.comboBoxProjects, "comboBoxProjects");
            this.comboBoxProjects.DisplayMember = "Name";
            this.comboBoxProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProjects.FormattingEnabled = true;
            this.comboBoxProjects.Name = "comboBoxProjects";
            this.comboBoxProjects.SelectedIndexChanged += new System.EventHandler(this.comboBoxProjects_SelectedIndexChanged);
            // 
            // comboBoxProjectGroups
            // 
            resources.ApplyResources(this.comboBoxProjectGroups, "comboBoxProjectGroups");
            this.comboBoxProjectGroups.DisplayMember = "Name";
            this.comboBoxProjectGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProjectGroups.FormattingEnabled = true;
            this.comboBoxProjectGroups.Name = "comboBoxProjectGroups";
            this.comboBoxProjectGroups.SelectedIndexChanged += new System.EventHandler(this.comboBoxProjectGroups_SelectedIndexChanged);
            // 
            // comboBoxDocuments
            // 
            resources.ApplyResources(this.comboBoxDocuments, "comboBoxDocuments");
            this.comboBoxDocuments.DisplayMember = "Name";
            this.comboBoxDocuments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDocuments.FormattingEnabled = true;
            this.comboBoxDocuments.Name = "comboBoxDocuments";
            // 
            // buttonOpenSurvey
            // 
            resources.ApplyResources(this.buttonOpenSurvey, "buttonOpenSurvey");
            this.buttonOpenSurvey.Name = "buttonOpenSurvey";
            this.toolTip.SetToolTip(this.buttonOpenSurvey, resources.GetString("buttonOpenSurvey.ToolTip"));
            this.buttonOpenSurvey.UseVisualStyleBackColor = true;
            this.buttonOpenSurvey.Click += new System.EventHandler(this.buttonOpenSurvey_Click);
            // 
            // labelSelectProject
            // 
            resources.ApplyResources(this.labelSelectProject, "labelSelectProject");
            this.labelSelectProject.Name = "labelSelectProject";
            // 
            // labelSelectProjectGroup
            // 
            resources.ApplyResources(this.labelSelectProjectGroup, "labelSelectProjectGroup");
            this.labelSelectProjectGroup.Name = "labelSelectProjectGroup";
            // 
            // labelSelectDocument
            // 
            resources.ApplyResources(this.labelSelectDocument, "labelSelectDocument");
            this.labelSelectDocument.Name = "labelSelectDocument";
            // 
            // ExportFieldCodeOptionPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBoxFieldCodeOption);
            resources.ApplyResources(this, "$this");
            this.Name = "ExportFieldCodeOptionPanel";
            this.groupBoxFieldCodeOption.ResumeLayout(false);
            this.groupBoxFieldCodeOption.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxFieldCodeOption;
        private System.Windows.Forms.ComboBox comboBoxProjects;
        private System.Windows.Forms.ComboBox comboBoxProjectGroups;
        private System.Windows.Forms.ComboBox comboBoxDocuments;
        private System.Windows.Forms.Button buttonOpenSurvey;
        private System.Windows.Forms.Label labelSelectProject;
        private System.Windows.Forms.Label labelSelectProjectGroup;
        private System.Windows.Forms.Label labelSelectDocument;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
