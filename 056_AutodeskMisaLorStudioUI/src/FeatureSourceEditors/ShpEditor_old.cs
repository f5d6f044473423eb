/*
 * Feature-source editor panel with two collapsible sections: a read-only DataFilesEditControl over
 * the feature source's data files, and a JoinControl_old bound to the same feature source. Because
 * the list is read-only, only downloading files is offered.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Load;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class ShpEditor_old : CustomEditorBase
    {
        private System.ComponentModel.IContainer components;
        private CollapsiblePanel collapsiblePanelFeatureSource;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelDataFiles;
        private DataFilesEditControl dataFilesEditControl;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl_old joinControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShpEditor_old));
            this.collapsiblePanelFeatureSource = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.dataFilesEditControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.DataFilesEditControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl_old();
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
            this.collapsiblePanelFeatureSource.HelpKeyword = "HelpID_FeatureSourceEditors_ShpEditor.htm";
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
            // ShpEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelFeatureSource);
            this.Name = "ShpEditor";
            this.collapsiblePanelFeatureSource.ResumeLayout(false);
            this.collapsiblePanelFeatureSource.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public ShpEditor_old(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Sets the filter for the single-file save dialog.
            dataFilesEditControl.SaveFileDialogFilter = LocalizedStrings.GetString("ShpEditor.ShpFilesFilter");

            // Assigning the buffer subscribes to its changes and fills the list at once.
            dataFilesEditControl.DataFilesBuffer = FeatureSourceData.DataFiles;
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            joinControl.SetFeatureSource(FeatureSource);

        }


        #region CustomEditor Members

        /// <summary>
        /// This editor always reports that it cannot create a session copy.
        /// </summary>
        public override bool CanCreateSessionCopy
        {
            get { return false; }
        }


        #endregion
    }
}
