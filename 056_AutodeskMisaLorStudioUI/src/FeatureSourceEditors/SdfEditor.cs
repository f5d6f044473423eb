/*
 * A Windows Forms editor for SDF feature source connections, laid out as three collapsible panels:
 * data files, joins and a coordinate system override. The constructor builds the designer layout,
 * then connects the data files control to the feature source's file buffer, hands the feature
 * source to the join control, and passes this editor and its help keyword to the coordinate system
 * control. On each resize, the data files box is stretched to the free width, up to a maximum, and
 * the coordinate system control is widened to match that row.
 */
using System;
using System.Windows.Forms;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using Autodesk.MisaLor.Studio.UI;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
	/// <summary>
	/// Editor control designed for editing SDF feature source connections.
	/// </summary>
	public class SdfEditor : CustomEditorBase
	{
        #region Private Fields

        /// <summary>
        /// Property key that Initialize writes on a feature source.
        /// </summary>
        private const string READONLY       = "ReadOnly";

        #endregion
        #region Component Designer generated code
        
        private System.ComponentModel.IContainer components;
		
        private CollapsiblePanel collapsiblePanelFeatureSource;
		private HelpProvider helpProvider;
        private Label labelDataFiles;
        private DataFilesEditControl dataFilesEditControl;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordSysOverride;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;

        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SdfEditor));
            this.collapsiblePanelFeatureSource = new CollapsiblePanel();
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
            this.collapsiblePanelFeatureSource.HelpKeyword = "HelpID_FeatureSourceEditors_SDFEditor.htm";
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
            // SdfEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordSysOverride);
            this.Controls.Add(this.collapsiblePanelFeatureSource);
            this.Name = "SdfEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.SdfEditor_Resize);
            this.collapsiblePanelFeatureSource.ResumeLayout(false);
            this.collapsiblePanelFeatureSource.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Constructor

		/// <summary>
		/// Constructs a new SdfEditor.
		/// </summary>
		public SdfEditor(FeatureSourceEditor featureSourceEditor) : base(featureSourceEditor)
		{
			InitializeComponent();

            this.dataFilesEditControl.SaveFileDialogFilter = LocalizedStrings.GetString("SdfEditor.SdfFilesFilter");
            // Replaces the null buffer set by the designer, so file edits go straight into the
            // feature source's data.
            this.dataFilesEditControl.DataFilesBuffer = FeatureSourceData.DataFiles;
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            this.joinControl.SetFeatureSource(this.FeatureSource);

            // The help namespace has already been set by this point, so the keyword passed here
            // resolves against it.
            this.spatialContextCoordSysControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));
		}

        #endregion

        #region CustomEditorBase Implementation

        ///<summary>
		/// Gets whether or not the feature source being edited supports feature source copies.
		///</summary>
		public override bool CanCreateSessionCopy
		{
			get
			{
				return true;
			}
		}

        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }

        #endregion

        #region Implementation

        private void SdfEditor_Resize(object sender, EventArgs e)
        {
            // Reserves 21 pixels, plus 17 more when a vertical scroll bar is showing, giving 38.
            int verticalScrollBarSlack = this.VScroll ? 17 + 21 : 21;
            // When the content is wider than the visible area, the scroll minimum width is used so
            // the box follows the content.
            int parentWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            int dataFilesControlWidth = parentWidth - (this.dataFilesEditControl.Location.X + MisaLorStudio.TextFieldRightMargin + verticalScrollBarSlack);

            if (dataFilesControlWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                dataFilesControlWidth = MisaLorStudio.MaxTextFieldWidth;
            }

            this.dataFilesEditControl.Width = dataFilesControlWidth;

            // Spans from the label's left edge to the data box's right edge; 24 pixels are added
            // on top.
            int widestControlWidth = this.dataFilesEditControl.Bounds.Right - this.labelDataFiles.Bounds.Left;
            this.spatialContextCoordSysControl1.Width = widestControlWidth + 24;
        }

		#endregion

        #region Class Methods

        /// <summary>
        /// Initializes the SDF/T feature source.
        /// </summary>
        /// <param name="featureSource">The feature source.</param>
        public static void Initialize(Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource)
        {
            // Stores the string "FALSE", not a boolean, under the ReadOnly key.
            featureSource[READONLY] = "FALSE";
        }

        #endregion
    }
}
