using Autodesk.MisaLor.Studio.UI.MapEditor;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    partial class LayerEditorPreview
    {
        #region Component Declarations

        private System.Windows.Forms.Panel taskPanel;
        private System.Windows.Forms.Panel layerTaskPanel;
        private ZoomScaleRanges zoomScaleRanges1;
        private System.Windows.Forms.Splitter splitter1;
        private LayerPreview layerPreview1;
        private System.Windows.Forms.Label bkColorTitleLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private ColorComboBox backgroundColorBox;
        private System.ComponentModel.Container components = null;

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerEditorPreview));
            this.taskPanel = new System.Windows.Forms.Panel();
            this.zoomScaleRanges1 = new ZoomScaleRanges();
            this.layerTaskPanel = new System.Windows.Forms.Panel();
            this.backgroundColorBox = new ColorComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bkColorTitleLabel = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.layerPreview1 = new LayerPreview();
            this.taskPanel.SuspendLayout();
            this.layerTaskPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskPanel
            // 
            this.taskPanel.Controls.Add(this.zoomScaleRanges1);
            this.taskPanel.Controls.Add(this.layerTaskPanel);
            resources.ApplyResources(this.taskPanel, "taskPanel");
            this.taskPanel.Name = "taskPanel";
            // 
            // zoomScaleRanges1
            // 
            this.zoomScaleRanges1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.zoomScaleRanges1, "zoomScaleRanges1");
            this.zoomScaleRanges1.MapScale = 0;
            this.zoomScaleRanges1.Name = "zoomScaleRanges1";
            this.zoomScaleRanges1.Source = null;
            // 
            // layerTaskPanel
            // 
            this.layerTaskPanel.BackColor = System.Drawing.Color.White;
            this.layerTaskPanel.Controls.Add(this.backgroundColorBox);
            this.layerTaskPanel.Controls.Add(this.groupBox1);
            this.layerTaskPanel.Controls.Add(this.bkColorTitleLabel);
            resources.ApplyResources(this.layerTaskPanel, "layerTaskPanel");
            this.layerTaskPanel.Name = "layerTaskPanel";
            // 
            // backgroundColorBox
            // 
            this.backgroundColorBox.Color = System.Drawing.Color.Empty;
            resources.ApplyResources(this.backgroundColorBox, "backgroundColorBox");
            this.backgroundColorBox.Name = "backgroundColorBox";
            this.backgroundColorBox.ShowDefault = false;
            this.backgroundColorBox.ShowTransparent = false;
            this.backgroundColorBox.Tooltip = "";
            this.backgroundColorBox.ColorChanged += new System.EventHandler(this.backgroundColorBox_ColorChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // bkColorTitleLabel
            // 
            resources.ApplyResources(this.bkColorTitleLabel, "bkColorTitleLabel");
            this.bkColorTitleLabel.Name = "bkColorTitleLabel";
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(208)))), ((int)(((byte)(214)))));
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // layerPreview1
            // 
            this.layerPreview1.BackColor = System.Drawing.Color.White;
            this.layerPreview1.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.layerPreview1, "layerPreview1");
            this.layerPreview1.LayerEditor = null;
            this.layerPreview1.Map = null;
            this.layerPreview1.MapEditor = null;
            this.layerPreview1.MapScale = -1;
            this.layerPreview1.Name = "layerPreview1";
            // 
            // LayerEditorPreview
            // 
            this.Controls.Add(this.layerPreview1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.taskPanel);
            this.Name = "LayerEditorPreview";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LayerEditorPreview_Paint);
            this.taskPanel.ResumeLayout(false);
            this.layerTaskPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
