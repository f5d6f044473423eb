/*
 * Editor panel for a SQLite feature source. It shows the source's data files in a read-only file
 * control, along with a join panel and a coordinate-system override panel, and refits their widths
 * whenever the editor resizes. The static Initialize seeds a feature source with UseFdoMetadata
 * set to TRUE.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class SQLiteEditor : CustomEditorBase
    {
        const string USEFDOMETADATA = "UseFdoMetadata";

        private System.ComponentModel.IContainer components;
        private CollapsiblePanel collapsiblePanelFeatureSource;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelDataFiles;
        private DataFilesEditControl dataFilesEditControl;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordSysOverride;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLiteEditor));
            this.collapsiblePanelFeatureSource = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.dataFilesEditControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.DataFilesEditControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl();
            this.collapsiblePanelCoordSysOverride = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.spatialContextCoordSysControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SpatialContextCoordSysControl();
            this.collapsiblePanelFeatureSource.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.collapsiblePanelCoordSysOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelFeatureSource
            // 
            this.collapsiblePanelFeatureSource.CollapsedSize = new System.Drawing.Size(655, 18);
            this.collapsiblePanelFeatureSource.Controls.Add(this.labelDataFiles);
            this.collapsiblePanelFeatureSource.Controls.Add(this.dataFilesEditControl);
            resources.ApplyResources(this.collapsiblePanelFeatureSource, "collapsiblePanelFeatureSource");
            this.collapsiblePanelFeatureSource.HelpKeyword = "HelpID_FeatureSourceEditors_SQLiteEditor.htm";
            this.collapsiblePanelFeatureSource.Name = "collapsiblePanelFeatureSource";
            this.collapsiblePanelFeatureSource.UncollapsedSize = new System.Drawing.Size(655, 257);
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
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(655, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(655, 769);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // collapsiblePanelCoordSysOverride
            // 
            this.collapsiblePanelCoordSysOverride.CollapsedSize = new System.Drawing.Size(655, 18);
            this.collapsiblePanelCoordSysOverride.Controls.Add(this.spatialContextCoordSysControl1);
            resources.ApplyResources(this.collapsiblePanelCoordSysOverride, "collapsiblePanelCoordSysOverride");
            this.collapsiblePanelCoordSysOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.collapsiblePanelCoordSysOverride.Name = "collapsiblePanelCoordSysOverride";
            this.collapsiblePanelCoordSysOverride.UncollapsedSize = new System.Drawing.Size(655, 209);
            // 
            // spatialContextCoordSysControl1
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
            this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
            // 
            // SQLiteEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordSysOverride);
            this.Controls.Add(this.collapsiblePanelFeatureSource);
            this.Name = "SQLiteEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.SQLiteEditor_Resize);
            this.collapsiblePanelFeatureSource.ResumeLayout(false);
            this.collapsiblePanelFeatureSource.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public SQLiteEditor(FeatureSourceEditor featureSourceEditor )
            : base(featureSourceEditor)
        {
            InitializeComponent();

            dataFilesEditControl.SaveFileDialogFilter = LocalizedStrings.GetString("SQLiteEditor.SQLiteFilesFilter");
            // The data control works on the feature source's own data-file buffer.
            // InitializeComponent set its ReadOnly to true, and its save-dialog filter is replaced
            // here by the localized SQLite filter.
            dataFilesEditControl.DataFilesBuffer = FeatureSourceData.DataFiles;

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // Both helper controls are bound to this editor's feature source and help keyword only
            // after InitializeComponent has created them.
            joinControl.SetFeatureSource(this.FeatureSource);
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
        }

        public override bool CanCreateSessionCopy
        {
            get { return true; }
        }

        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }

        private void SQLiteEditor_Resize(object sender, EventArgs e)
        {
            // Reserves 38 pixels on the right while a vertical scrollbar shows, and 21 otherwise.
            int scrollWidth = this.VScroll ? 38 : 21;

            int width = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            // The width is taken as the larger of the editor width and the scroll minimum. For
            // example, with Width 700, data control X 150 and no scrollbar, the control gets 700 -
            // 150 - (TextFieldRightMargin + 21), capped at MaxTextFieldWidth.
            int debtorControlWidth = width - dataFilesEditControl.Location.X - (MisaLorStudio.TextFieldRightMargin + scrollWidth);
            if (debtorControlWidth > MisaLorStudio.MaxTextFieldWidth)
                debtorControlWidth = MisaLorStudio.MaxTextFieldWidth;
            
            dataFilesEditControl.Width = debtorControlWidth;

            int controlWidth = dataFilesEditControl.Bounds.Right - labelDataFiles.Bounds.Left;
            // The coordinate-system control spans from the label's left edge to the resized data
            // control's right edge, plus 24 pixels.
            spatialContextCoordSysControl1.Width = controlWidth + 24;
        }

        public static void Initialize(FeatureSource featureSource)
        {
            featureSource[USEFDOMETADATA] = "TRUE";
        }
    }
}
