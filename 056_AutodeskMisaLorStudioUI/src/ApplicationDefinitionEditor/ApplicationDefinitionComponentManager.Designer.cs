namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    partial class ApplicationDefinitionComponentManager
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionComponentManager));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelSelectComponent = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonToggleProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonIcons = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelFilter = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxFilter = new System.Windows.Forms.ToolStripComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listControl = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentListControl();
            this.applicationDefinitionComponentEditorBuilder1 = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentEditorBuilder();
            this.buttonClose = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.addToolStripMenuItem,
                this.deleteToolStripMenuItem,
                this.toolStripSeparator3,
                this.propertiesToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.CheckOnClick = true;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.CheckedChanged += new System.EventHandler(this.propertiesToolStripMenuItem_CheckedChanged);
            // 
            // labelSelectComponent
            // 
            resources.ApplyResources(this.labelSelectComponent, "labelSelectComponent");
            this.labelSelectComponent.Name = "labelSelectComponent";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripButtonNew,
                this.toolStripButtonDelete,
                this.toolStripButtonToggleProperties,
                this.toolStripSeparator1,
                this.toolStripButtonDetails,
                this.toolStripButtonIcons,
                this.toolStripSeparator2,
                this.toolStripLabelFilter,
                this.toolStripComboBoxFilter});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonNew
            // 
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonDelete
            // 
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonToggleProperties
            // 
            this.toolStripButtonToggleProperties.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonToggleProperties, "toolStripButtonToggleProperties");
            this.toolStripButtonToggleProperties.Name = "toolStripButtonToggleProperties";
            this.toolStripButtonToggleProperties.Click += new System.EventHandler(this.toolStripButtonToggleProperties_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonDetails
            // 
            this.toolStripButtonDetails.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonDetails.CheckOnClick = true;
            resources.ApplyResources(this.toolStripButtonDetails, "toolStripButtonDetails");
            this.toolStripButtonDetails.Name = "toolStripButtonDetails";
            this.toolStripButtonDetails.Click += new System.EventHandler(this.toolStripButtonDetails_Click);
            // 
            // toolStripButtonIcons
            // 
            this.toolStripButtonIcons.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonIcons.CheckOnClick = true;
            resources.ApplyResources(this.toolStripButtonIcons, "toolStripButtonIcons");
            this.toolStripButtonIcons.Name = "toolStripButtonIcons";
            this.toolStripButtonIcons.Click += new System.EventHandler(this.toolStripButtonIcons_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripLabelFilter
            // 
            this.toolStripLabelFilter.Name = "toolStripLabelFilter";
            resources.ApplyResources(this.toolStripLabelFilter, "toolStripLabelFilter");
            // 
            // toolStripComboBoxFilter
            // 
            this.toolStripComboBoxFilter.Items.AddRange(new object[] {
                resources.GetString("toolStripComboBoxFilter.Items"),
                resources.GetString("toolStripComboBoxFilter.Items1"),
                resources.GetString("toolStripComboBoxFilter.Items2")});
            this.toolStripComboBoxFilter.Name = "toolStripComboBoxFilter";
            resources.ApplyResources(this.toolStripComboBoxFilter, "toolStripComboBoxFilter");
            this.toolStripComboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFilter_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.applicationDefinitionComponentEditorBuilder1);
            this.splitContainer1.Panel2Collapsed = true;
            // 
            // listControl
            // 
            this.listControl.ApplicationDefinition = null;
            this.listControl.ContainerFilter = null;
            this.listControl.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.listControl, "listControl");
            this.listControl.MultiSelect = true;
            this.listControl.Name = "listControl";
            this.listControl.ShowContainerInfo = false;
            this.listControl.ShowContainers = true;
            this.listControl.ShowWidgetInfo = false;
            this.listControl.ShowWidgets = true;
            this.listControl.TypeFilterSetting = Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentListControl.TypeFilter.All;
            this.listControl.View = System.Windows.Forms.View.Details;
            this.listControl.WidgetSet = null;
            this.listControl.ItemActivated += new System.EventHandler(this.listControl_ItemActivated);
            this.listControl.SelectionChanged += new System.EventHandler(this.listViewControls_SelectedIndexChanged);
            // 
            // applicationDefinitionComponentEditorBuilder1
            // 
            this.applicationDefinitionComponentEditorBuilder1.AllowNameEdit = true;
            this.applicationDefinitionComponentEditorBuilder1.ApplicationDefinition = null;
            resources.ApplyResources(this.applicationDefinitionComponentEditorBuilder1, "applicationDefinitionComponentEditorBuilder1");
            this.applicationDefinitionComponentEditorBuilder1.Control = null;
            this.applicationDefinitionComponentEditorBuilder1.EmptyComponentMessage = "";
            this.applicationDefinitionComponentEditorBuilder1.Name = "applicationDefinitionComponentEditorBuilder1";
            this.applicationDefinitionComponentEditorBuilder1.PanelId = null;
            this.applicationDefinitionComponentEditorBuilder1.ShowWidgetsInContainerEditor = true;
            this.applicationDefinitionComponentEditorBuilder1.ShowXmlEditButton = true;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.labelSelectComponent);
            this.Name = "ApplicationDefinitionComponentManager";
            this.ShowIcon = false;
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelSelectComponent;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripButton toolStripButtonToggleProperties;
        private ApplicationDefinitionComponentEditorBuilder applicationDefinitionComponentEditorBuilder1;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private ApplicationDefinitionComponentListControl listControl;
        private System.Windows.Forms.ToolStripButton toolStripButtonDetails;
        private System.Windows.Forms.ToolStripButton toolStripButtonIcons;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabelFilter;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFilter;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
    }
}
