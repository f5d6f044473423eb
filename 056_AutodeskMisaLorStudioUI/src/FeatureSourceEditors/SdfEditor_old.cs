/*
 * Editor for a file-based feature source that shows a read-only list of data files and a join
 * panel. The constructor builds the controls, then gives the file control a localized save-dialog
 * filter and the feature source's data file buffer. It also reports that no session copy can be
 * made.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class SdfEditor_old : CustomEditorBase
    {
        private System.ComponentModel.IContainer components = null;
        private CollapsiblePanel collapsiblePanelFeatureSource;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelDataFiles;
        private DataFilesEditControl dataFilesEditControl;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl_old joinControl;

        public SdfEditor_old(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            InitializeComponent();

            dataFilesEditControl.SaveFileDialogFilter = LocalizedStrings.GetString("SdfEditor.SdfFilesFilter");
            // The designer sets DataFilesBuffer to null and the filter to empty, so these
            // assignments must come after InitializeComponent.
            dataFilesEditControl.DataFilesBuffer = FeatureSourceData.DataFiles;

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            joinControl.SetFeatureSource(FeatureSource);
        }


        public override bool CanCreateSessionCopy
        {
            get { return false; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SdfEditor_old));
            this.collapsiblePanelFeatureSource = new CollapsiblePanel();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.dataFilesEditControl = new DataFilesEditControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelJoin = new CollapsiblePanel();
            this.joinControl = new JoinControl_old();
            this.collapsiblePanelFeatureSource.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelFeatureSource
            // 
            this.collapsiblePanelFeatureSource.CollapsedSize = new System.Drawing.Size(641, 18);
            this.collapsiblePanelFeatureSource.Controls.Add(this.labelDataFiles);
            this.collapsiblePanelFeatureSource.Controls.Add(this.dataFilesEditControl);
            resources.ApplyResources(this.collapsiblePanelFeatureSource, "collapsiblePanelFeatureSource");
            this.collapsiblePanelFeatureSource.HelpKeyword = "HelpID_FeatureSourceEditors_SDFEditor.htm";
            this.collapsiblePanelFeatureSource.Name = "collapsiblePanelFeatureSource";
            this.collapsiblePanelFeatureSource.UncollapsedSize = new System.Drawing.Size(641, 228);
            // 
            // labelDataFiles
            // 
            resources.ApplyResources(this.labelDataFiles, "labelDataFiles");
            this.labelDataFiles.Name = "labelDataFiles";
            // 
            // dataFilesEditControl
            // 
            resources.ApplyResources(this.dataFilesEditControl, "dataFilesEditControl");
            this.dataFilesEditControl.DataFilesBuffer = null;
            this.dataFilesEditControl.Name = "dataFilesEditControl";
            this.dataFilesEditControl.ReadOnly = true;
            this.dataFilesEditControl.SaveFileDialogFilter = "";
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(641, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(641, 363);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // SdfEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelFeatureSource);
            this.Name = "SdfEditor";
            this.collapsiblePanelFeatureSource.ResumeLayout(false);
            this.collapsiblePanelFeatureSource.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
