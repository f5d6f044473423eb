namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    partial class ShpEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShpEditor));
            this.collapsiblePanelFeatureSource = new CollapsiblePanel();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.dataFilesEditControl = new DataFilesEditControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelJoin = new CollapsiblePanel();
            this.joinControl = new JoinControl();
            this.collapsiblePanelCoordinateSystemOverride = new CollapsiblePanel();
            this.spatialContextCoordSysControl1 = new SpatialContextCoordSysControl();
            this.dataFilesEditControl1 = new DataFilesEditControl();
            this.collapsiblePanelFeatureSource.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.collapsiblePanelCoordinateSystemOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelFeatureSource
            // 
            this.collapsiblePanelFeatureSource.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelFeatureSource.Controls.Add(this.labelDataFiles);
            this.collapsiblePanelFeatureSource.Controls.Add(this.dataFilesEditControl);
            resources.ApplyResources(this.collapsiblePanelFeatureSource, "collapsiblePanelFeatureSource");
            this.collapsiblePanelFeatureSource.HelpKeyword = "HelpID_FeatureSourceEditors_ShpEditor.htm";
            this.collapsiblePanelFeatureSource.Name = "collapsiblePanelFeatureSource";
            this.collapsiblePanelFeatureSource.UncollapsedSize = new System.Drawing.Size(600, 228);
            // 
            // labelDataFiles
            // 
            resources.ApplyResources(this.labelDataFiles, "labelDataFiles");
            this.labelDataFiles.Name = "labelDataFiles";
            // 
            // dataFilesEditControl
            // 
            this.dataFilesEditControl.DataFilesBuffer = null;
            resources.ApplyResources(this.dataFilesEditControl, "dataFilesEditControl");
            this.dataFilesEditControl.Name = "dataFilesEditControl";
            this.dataFilesEditControl.ReadOnly = true;
            this.dataFilesEditControl.SaveFileDialogFilter = "";
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(600, 625);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // collapsiblePanelCoordinateSystemOverride
            // 
            this.collapsiblePanelCoordinateSystemOverride.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelCoordinateSystemOverride.Controls.Add(this.spatialContextCoordSysControl1);
            resources.ApplyResources(this.collapsiblePanelCoordinateSystemOverride, "collapsiblePanelCoordinateSystemOverride");
            this.collapsiblePanelCoordinateSystemOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.collapsiblePanelCoordinateSystemOverride.Name = "collapsiblePanelCoordinateSystemOverride";
            this.collapsiblePanelCoordinateSystemOverride.UncollapsedSize = new System.Drawing.Size(600, 170);
            // 
            // spatialContextCoordSysControl1
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
            this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
            // 
            // dataFilesEditControl1
            // 
            this.dataFilesEditControl1.DataFilesBuffer = null;
            resources.ApplyResources(this.dataFilesEditControl1, "dataFilesEditControl1");
            this.dataFilesEditControl1.Name = "dataFilesEditControl1";
            this.dataFilesEditControl1.ReadOnly = true;
            this.dataFilesEditControl1.SaveFileDialogFilter = "";
            // 
            // ShpEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordinateSystemOverride);
            this.Controls.Add(this.collapsiblePanelFeatureSource);
            this.Name = "ShpEditor";
            this.Resize += new System.EventHandler(this.ShpEditor_Resize);
            this.collapsiblePanelFeatureSource.ResumeLayout(false);
            this.collapsiblePanelFeatureSource.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordinateSystemOverride.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private CollapsiblePanel collapsiblePanelFeatureSource;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelDataFiles;
        private DataFilesEditControl dataFilesEditControl;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordinateSystemOverride;
        private DataFilesEditControl dataFilesEditControl1;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;
    }
}
