using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.Forms;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    /// <summary>
    /// Part of Engineering Desktop point number administrator UI: Raster Plan point number layer specific settings.
    /// </summary>
    public class AdvancedSettingsRasterPlanPointNumberType : UserControl
    {
        private readonly PointNumberManageLayer pointNumberManageLayer;

        private IContainer components;
        private AdvancedSettingsIncrementSizeExceptionPrefix advancedSettingsIncrementSizeExceptionPrefix;
        private AdvancedSettingsRasterPlanGrid advancedSettingsRasterPlanGrid1;
        private Label lblBoundingBoxTitle;

        #region  --- Init and cleanup ---

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingsRasterPlanPointNumberType"/> class.
        /// </summary>
        /// <param name="pointNumberManageLayer">The point number manager layer.</param>
        /// <exception cref="ArgumentNullException"><paramref name="pointNumberManageLayer"/> is <see langword="null" />.</exception>
        public AdvancedSettingsRasterPlanPointNumberType(PointNumberManageLayer pointNumberManageLayer)
        {
            if (pointNumberManageLayer == null)
                throw new ArgumentNullException(nameof(pointNumberManageLayer));

            this.pointNumberManageLayer = pointNumberManageLayer;

            InitializeComponent();

            // Must follow InitializeComponent, which creates the grid and the prefix control used
            // here.
            this.advancedSettingsRasterPlanGrid1.ReLayoutUnderHiPPI();
            this.advancedSettingsIncrementSizeExceptionPrefix.Initialize(this.pointNumberManageLayer);
            // PNRasterPlanLayer throws InvalidOperationException unless the manage layer's active
            // layer is a PNRasterPlanLayer, so this control can only be built while such a layer
            // is active.
            this.advancedSettingsRasterPlanGrid1.RasterPlanLayer = PNRasterPlanLayer;
        }

        /// <summary>
        /// Handles the Load event of the AdvancedSettingsRasterPlanPointNumberType control.
        /// Set dynamic dialog layout (like dpi awareness).
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void AdvancedSettingsRasterPlanPointNumberType_Load(object sender, EventArgs e)
        {
            // In the designer the stored location is kept instead of the scaled one.
            if (DesignMode)
                return;

            // The offset (10, 20) is in standard-DPI pixels and is scaled to the current DPI.
            this.Location = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(new Point(10, 20));
        }
        #endregion

        #region --- Properties ---

        /// <summary>
        /// Gets the point number layer.
        /// </summary>
        /// <value>The point number layer.</value>
        private Layer.PointNumberLayer PointNumberLayer
        {
            get { return this.pointNumberManageLayer.PointNumberLayer; }
        }

        /// <summary>
        /// Gets the point number raster plan layer.
        /// </summary>
        /// <value>The point number raster plan layer.</value>
        /// <exception cref="InvalidOperationException">Don't call the property 'AdvancedSettingsRasterPlanPointNumberType.PNRasterPlanLayer' when no active point number layer is set.</exception>
        private PNRasterPlanLayer PNRasterPlanLayer
        {
            get
            {
                // The cast gives null both when no layer is active and when another layer type is
                // active, and both cases throw below.
                PNRasterPlanLayer layer = this.PointNumberLayer.ActiveLayer as PNRasterPlanLayer;
                if (layer == null)
                    throw new InvalidOperationException("Don't call the property 'AdvancedSettingsRasterPlanPointNumberType.PNRasterPlanLayer' when no active point number layer is set.");
                return layer;
            }
        }

        #endregion

        /// <summary>
        /// Call this method in order to validate control's content even when the control doesn't have focus yet.
        /// </summary>
        public void ValidateContent()
        {
            if (this.advancedSettingsIncrementSizeExceptionPrefix != null)
                this.advancedSettingsIncrementSizeExceptionPrefix.ValidateContent();
        }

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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdvancedSettingsRasterPlanPointNumberType));
            this.lblBoundingBoxTitle = new Label();
            this.advancedSettingsRasterPlanGrid1 = new AdvancedSettingsRasterPlanGrid();
            this.advancedSettingsIncrementSizeExceptionPrefix = new AdvancedSettingsIncrementSizeExceptionPrefix();
            this.SuspendLayout();
            // 
            // lblBoundingBoxTitle
            // 
            resources.ApplyResources(this.lblBoundingBoxTitle, "lblBoundingBoxTitle");
            this.lblBoundingBoxTitle.Name = "lblBoundingBoxTitle";
            // 
            // advancedSettingsRasterPlanGrid1
            // 
            resources.ApplyResources(this.advancedSettingsRasterPlanGrid1, "advancedSettingsRasterPlanGrid1");
            this.advancedSettingsRasterPlanGrid1.Name = "advancedSettingsRasterPlanGrid1";
            // 
            // advancedSettingsIncrementSizeExceptionPrefix
            // 
            resources.ApplyResources(this.advancedSettingsIncrementSizeExceptionPrefix, "advancedSettingsIncrementSizeExceptionPrefix");
            this.advancedSettingsIncrementSizeExceptionPrefix.Name = "advancedSettingsIncrementSizeExceptionPrefix";
            // 
            // AdvancedSettingsRasterPlanPointNumberType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lblBoundingBoxTitle);
            this.Controls.Add(this.advancedSettingsRasterPlanGrid1);
            this.Controls.Add(this.advancedSettingsIncrementSizeExceptionPrefix);
            this.Name = "AdvancedSettingsRasterPlanPointNumberType";
            this.Load += new EventHandler(this.AdvancedSettingsRasterPlanPointNumberType_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
