/*
 * Hosts a watermark preview beside a task panel that shows scale ranges and a background colour
 * picker. The two views are linked through events. A scale change in the preview updates the
 * scale-range list, a zoom request from the list sets the preview's scale, and a watermark reload
 * refreshes the ranges. The splitter position is read from preferences at construction and written
 * back whenever the splitter moves. The WatermarkEditor property must be set to connect the
 * preview and the scale ranges to a watermark.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.MapEditor;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    [ToolboxItem(false)]
    public class WatermarkEditorPreview : System.Windows.Forms.UserControl
    {
        #region Constructor

        public WatermarkEditorPreview()
        {
            InitializeComponent();

            //hook-up events
            this.watermarkPreview.MapScaleChanged += new MapScaleChangedEventHandler(this.watermarkPreview_MapScaleChanged);
            this.watermarkPreview.WatermarkReloaded += new WatermarkReloadedEventHandler(this.watermarkPreview_WatermarkReloaded);
            this.zoomScaleRanges.ZoomToScale += new ZoomToScaleEventHandler(this.zoomScaleRanges_ZoomToScale);

            this.backgroundColorBox.Color = this.watermarkPreview.BackgroundColor;

            // If the stored preference cannot be read, the exception is swallowed and a fixed
            // width of 225 is used.
            try
            {
                int splitPos = Preference.WatermarkEditor.WatermarkEditorPreview.SplitPosition.Value;
                this.splitter.SplitPosition = splitPos;
            }
            catch (Exception e)
            {
                //fall back to the default splitter position
                this.splitter.SplitPosition = 225;
            }
        }
        #endregion

        #region Properties

        private System.Windows.Forms.Panel taskPanel;
        private System.Windows.Forms.Panel watermarkTaskPanel;
        private ZoomScaleRanges zoomScaleRanges;
        private System.Windows.Forms.Splitter splitter;
        private WatermarkPreview watermarkPreview;
        private Label bkColorTitleLabel;
        private GroupBox groupBox;
        private ColorComboBox backgroundColorBox;

        /// <summary>
        /// The setter always forwards the value to the preview, even when it is null. It updates
        /// the scale-range source only for a non-null editor, so setting null leaves the previous
        /// source in place.
        /// </summary>
        [Browsable(false)]
        public WatermarkEditor WatermarkEditor
        {
            get { return this.watermarkEditor; }
            set
            {
                this.watermarkPreview.WatermarkEditor = value;
                this.watermarkEditor = value;

                //associate the watermark with the scale ranges
                if (this.watermarkEditor != null)
                {
                    this.zoomScaleRanges.Source = this.watermarkEditor.Watermark;
                }
            }
        }

        #endregion

        #region Event Handlers

        private void watermarkPreview_MapScaleChanged(double mapScale)
        {
            //update our current scale
            this.zoomScaleRanges.MapScale = mapScale;
        }

        /// <summary>
        /// -1 is treated as a request to fit the whole watermark. Any other value is applied as the
        /// preview's map scale.
        /// </summary>
        private void zoomScaleRanges_ZoomToScale(double mapScale)
        {
            if (mapScale != -1)
            {
                this.watermarkPreview.MapScale = mapScale;
            }
            else
            {
                this.watermarkPreview.ZoomToFit();
            }
        }

        private void watermarkPreview_WatermarkReloaded()
        {
            //synchronize the scale ranges with the reloaded watermark
            this.zoomScaleRanges.UpdateScaleRanges();
        }

        /// <summary>
        /// The equality check avoids a redundant reload. When the constructor copies the preview's
        /// colour into the box, this handler runs with equal colours and does nothing.
        /// </summary>
        private void backgroundColorBox_ColorChanged(object sender, EventArgs e)
        {
            if (this.watermarkPreview != null &&
                this.watermarkPreview.BackgroundColor != this.backgroundColorBox.Color)
            {
                this.watermarkPreview.BackgroundColor = this.backgroundColorBox.Color;
                this.watermarkPreview.ReloadPreview();
            }
        }

        /// <summary>
        /// Writes the preference on every move, so the next instance opens at the last position.
        /// </summary>
        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Save the splitter position
            Preference.WatermarkEditor.WatermarkEditorPreview.SplitPosition.Value = this.splitter.SplitPosition;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Returns a 0,0,0,0 box when there is no preview. Otherwise it returns whatever the
        /// preview reports for the given coordinate system.
        /// </summary>
        public MdfBox2D GetExtents(string coordsys)
        {
            MdfBox2D box = new MdfBox2D(0, 0, 0, 0);
            if (this.watermarkPreview != null)
            {
                box = this.watermarkPreview.GetExtents(coordsys);
            }

            return box;
        }

        #endregion

        #region Private Members

        private WatermarkEditor watermarkEditor;
        private System.ComponentModel.Container components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(WatermarkEditorPreview));
            this.taskPanel = new System.Windows.Forms.Panel();
            this.zoomScaleRanges = new ZoomScaleRanges();
            this.watermarkTaskPanel = new System.Windows.Forms.Panel();
            this.backgroundColorBox = new ColorComboBox();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.bkColorTitleLabel = new System.Windows.Forms.Label();
            this.splitter = new System.Windows.Forms.Splitter();
            this.watermarkPreview = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkPreview();
            this.taskPanel.SuspendLayout();
            this.watermarkTaskPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskPanel
            // 
            this.taskPanel.Controls.Add(this.zoomScaleRanges);
            this.taskPanel.Controls.Add(this.watermarkTaskPanel);
            resources.ApplyResources(this.taskPanel, "taskPanel");
            this.taskPanel.Name = "taskPanel";
            // 
            // zoomScaleRanges
            // 
            this.zoomScaleRanges.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.zoomScaleRanges, "zoomScaleRanges");
            this.zoomScaleRanges.MapScale = 0;
            this.zoomScaleRanges.Name = "zoomScaleRanges";
            this.zoomScaleRanges.Source = null;
            // 
            // watermarkTaskPanel
            // 
            this.watermarkTaskPanel.BackColor = System.Drawing.Color.White;
            this.watermarkTaskPanel.Controls.Add(this.backgroundColorBox);
            this.watermarkTaskPanel.Controls.Add(this.groupBox);
            this.watermarkTaskPanel.Controls.Add(this.bkColorTitleLabel);
            resources.ApplyResources(this.watermarkTaskPanel, "watermarkTaskPanel");
            this.watermarkTaskPanel.Name = "watermarkTaskPanel";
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
            // groupBox
            // 
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // bkColorTitleLabel
            // 
            resources.ApplyResources(this.bkColorTitleLabel, "bkColorTitleLabel");
            this.bkColorTitleLabel.Name = "bkColorTitleLabel";
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(208)))), ((int)(((byte)(214)))));
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // watermarkPreview
            // 
            this.watermarkPreview.BackColor = System.Drawing.Color.White;
            this.watermarkPreview.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.watermarkPreview, "watermarkPreview");
            this.watermarkPreview.Map = null;
            this.watermarkPreview.MapEditor = null;
            this.watermarkPreview.MapScale = -1;
            this.watermarkPreview.Name = "watermarkPreview";
            this.watermarkPreview.WatermarkEditor = null;
            // 
            // WatermarkEditorPreview
            // 
            this.Controls.Add(this.watermarkPreview);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.taskPanel);
            this.Name = "WatermarkEditorPreview";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.WatermarkEditorPreview_Paint);
            this.taskPanel.ResumeLayout(false);
            this.watermarkTaskPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Draws a one-pixel border in the same grey as the splitter.
        /// </summary>
        private void WatermarkEditorPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.FromArgb(206, 208, 214), ButtonBorderStyle.Solid);
        }

        #endregion

        /// <summary>
        /// Only flags the preview as closing. Nothing is disposed here.
        /// </summary>
        public void Close()
        {
            this.watermarkPreview.IsClosing = true;
        }
    }
}
