/*
 * Shows an expandable panel where the user enters a plot scale and an origin as plain text,
 * exposed through string properties and through the text boxes themselves. The select button hides
 * the host form, asks the connected map for a point, and writes its X and Y into the origin boxes.
 * A DPI scale factor reported through ScaleControl is remembered, so button sizes set later are
 * scaled by that factor. Expanding or collapsing the panel raises a resize so the host can lay
 * itself out again. The file also holds a read-only record of scale and origin numbers and an
 * event-args type carrying one island object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Forms.UserControls.ExpandablePanel;

namespace Autodesk.Map.IM.Plot.Components
{
    #pragma warning disable CS1591
    public class PltCreateAdvancedSettingsExControl : UserControl, IPltUiControllable
    {
        /// <summary>
        /// Assigned only through PlotConnection. It must be set before the select button is
        /// clicked, because the click handler reads the map from its document.
        /// </summary>
        private IPlotConnection plotConnection;
        /// <summary>
        /// Keeps the unscaled size, so the getter returns what the caller set rather than the
        /// scaled size.
        /// </summary>
        private Size logicalButtonSize;
        private IContainer components;
        private ExpandablePanel pnlAdvancedSettings;
        private Label label8;
        private Label lblScaleHeading;
        private Label lblEasting;
        private Label lblScaleNumerator;
        private Label lblHeading;
        internal Button btnSelect;
        internal Label lblNorthing;
        private TextBox txtOriginY;
        private TextBox txtOriginX;
        private TextBox txtScale;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// Starts at 1,1, so button sizes set before any DPI scaling is reported are passed with an
        /// identity factor.
        /// </summary>
        private SizeF currentScaleFactor = new SizeF(1.0f, 1.0f);

        public PltCreateAdvancedSettingsExControl()
        {
            InitializeComponent();
          
            pnlAdvancedSettings.ExpandImage = (ImageResources.Desktop.IconAsImage.ExpanderExpand);
            pnlAdvancedSettings.CollapseImage = (ImageResources.Desktop.IconAsImage.ExpanderCollapse);

        }

        public IPlotConnection PlotConnection
        {
            set { plotConnection = value; }
        }

        /// <summary>
        /// Passes the text through unchanged; no parsing happens here.
        /// </summary>
        public string MapScale
        {
            get { return txtScale.Text; }
            set { txtScale.Text = value; }
        }

        public string MapOriginX
        {
            get { return txtOriginX.Text; }
            set { txtOriginX.Text = value; }
        }

        public string MapOriginY
        {
            get { return txtOriginY.Text; }
            set { txtOriginY.Text = value; }
        }

        public bool Expanded
        {
            get { return pnlAdvancedSettings.Expanded; }
            set { pnlAdvancedSettings.Expanded = value; }
        }

        public Size ButtonSizes
        {
            get { return logicalButtonSize; }
            set
            {
                // set sizes of buttons.   
                logicalButtonSize = value;
                
                // An empty size (0,0) leaves the button at the size its designer resources gave
                // it.
                if ( ! logicalButtonSize.IsEmpty )
                {
                    // Uses whatever factor ScaleControl last stored, so the result depends on
                    // whether scaling has happened yet.
                    btnSelect.SetControlSizeScaled(logicalButtonSize, true, currentScaleFactor);
                }
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so a form hosting this control does not write this
        /// text box's settings into its own code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ReadOnly(true)]
        public TextBox TxtNorthing => txtOriginY;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ReadOnly(true)]
        public TextBox TxtEasting => txtOriginX;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ReadOnly(true)]
        public TextBox TxtScale => txtScale;

        /// <summary>
        /// Getting notified by the UI framework that the control has been scaled.
        /// The scale factor is remembered for sizing the buttons.
        /// </summary>
        /// <param name="factor">factor.</param>
        /// <param name="specified">specified.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            
            //Workaround: BoundsSpecified doesn't seem to work right so I'm checking the height/width instead.
            //The code may not gracefully handle resizing over native resolution 
            //(which shouldn't occur on most machines with current Windows High DPI settings)
            if (1f == factor.Height && 1f == factor.Width)
                return;
            
            currentScaleFactor = factor;
        }
       

        private void HandleAfterCollapse(object sender, EventArgs e)
        {
            // Lets parent layouts react to the panel's changed height.
            this.OnResize(new EventArgs());
        }

        private void HandleAfterExpand(object sender, EventArgs e)
        {
                this.OnResize(new EventArgs());
        }

        private void OnSelectButtonClicked(object sender, EventArgs e)
        {
            var map = plotConnection.Document.Map;
            if (!map.IsConnected(false)) // true = throw an error if not connected
            {
                PltTools.ShowError(Resources.msg_NoTopobaseDwg);
                return;
            }

            var parentForm = ParentForm;
            // Without a parent form there is nothing to hide, so no point is requested.
            if (null == parentForm)
                return;
            
            try
            {
                // Hidden so the user can pick a point in the map behind the dialog.
                parentForm.Visible = false;
                var status = MapPromptStatus.GeneralCancel;
                var result = map.GetPoint(Resources.msg_SelectInsertionPoint, out status);
                // Only an OK status writes coordinates; on a cancel the previous origin text
                // stays.
                if (status == MapPromptStatus.OK)
                {
                    // ToString formats with the current culture, so parsers of MapOriginX must use
                    // the same culture.
                    txtOriginX.Text = result.X.ToString();
                    txtOriginY.Text = result.Y.ToString();
                }
            }
            finally
            {
                // Runs even if GetPoint throws, so the form never stays hidden.
                parentForm.Visible = true;
            }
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
        /// Layout is suspended on every container before resources are applied and resumed
        /// afterwards, so layout runs once. The Dpi mode with a 96 base is what makes the framework
        /// call ScaleControl on other screen settings.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PltCreateAdvancedSettingsExControl));
            this.pnlAdvancedSettings = new ExpandablePanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.lblScaleHeading = new Label();
            this.label8 = new Label();
            this.lblScaleNumerator = new Label();
            this.txtScale = new TextBox();
            this.txtOriginY = new TextBox();
            this.lblEasting = new Label();
            this.lblNorthing = new Label();
            this.txtOriginX = new TextBox();
            this.btnSelect = new Button();
            this.lblHeading = new Label();
            this.panel2 = new Panel();
            this.pnlAdvancedSettings.PanelContent.SuspendLayout();
            this.pnlAdvancedSettings.PanelTitle.SuspendLayout();
            this.pnlAdvancedSettings.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAdvancedSettings
            // 
            resources.ApplyResources(this.pnlAdvancedSettings, "pnlAdvancedSettings");
            this.pnlAdvancedSettings.MinimumSize = new Size(0, 0);
            this.pnlAdvancedSettings.Name = "pnlAdvancedSettings";
            // 
            // pnlAdvancedSettings.PanelContent
            // 
            resources.ApplyResources(this.pnlAdvancedSettings.PanelContent, "pnlAdvancedSettings.PanelContent");
            this.pnlAdvancedSettings.PanelContent.Controls.Add(this.tableLayoutPanel1);
            this.pnlAdvancedSettings.PanelContent.Name = "PanelContent";
            // 
            // pnlAdvancedSettings.PanelTitle
            // 
            resources.ApplyResources(this.pnlAdvancedSettings.PanelTitle, "pnlAdvancedSettings.PanelTitle");
            this.pnlAdvancedSettings.PanelTitle.Controls.Add(this.lblHeading);
            this.pnlAdvancedSettings.PanelTitle.Name = "PanelTitle";
            this.pnlAdvancedSettings.AfterCollapse += new EventHandler(this.HandleAfterCollapse);
            this.pnlAdvancedSettings.AfterExpand += new EventHandler(this.HandleAfterExpand);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.lblScaleHeading);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.lblScaleNumerator);
            this.panel1.Controls.Add(this.txtScale);
            this.panel1.Controls.Add(this.txtOriginY);
            this.panel1.Controls.Add(this.lblEasting);
            this.panel1.Controls.Add(this.lblNorthing);
            this.panel1.Controls.Add(this.txtOriginX);
            this.panel1.Name = "panel1";
            // 
            // lblScaleHeading
            // 
            resources.ApplyResources(this.lblScaleHeading, "lblScaleHeading");
            this.lblScaleHeading.Name = "lblScaleHeading";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblScaleNumerator
            // 
            resources.ApplyResources(this.lblScaleNumerator, "lblScaleNumerator");
            this.lblScaleNumerator.Name = "lblScaleNumerator";
            // 
            // txtScale
            // 
            resources.ApplyResources(this.txtScale, "txtScale");
            this.txtScale.Name = "txtScale";
            // 
            // txtOriginY
            // 
            resources.ApplyResources(this.txtOriginY, "txtOriginY");
            this.txtOriginY.Name = "txtOriginY";
            // 
            // lblEasting
            // 
            resources.ApplyResources(this.lblEasting, "lblEasting");
            this.lblEasting.Name = "lblEasting";
            // 
            // lblNorthing
            // 
            resources.ApplyResources(this.lblNorthing, "lblNorthing");
            this.lblNorthing.Name = "lblNorthing";
            // 
            // txtOriginX
            // 
            resources.ApplyResources(this.txtOriginX, "txtOriginX");
            this.txtOriginX.Name = "txtOriginX";
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new EventHandler(this.OnSelectButtonClicked);
            // 
            // lblHeading
            // 
            resources.ApplyResources(this.lblHeading, "lblHeading");
            this.lblHeading.Name = "lblHeading";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.btnSelect);
            this.panel2.Name = "panel2";
            // 
            // PltCreateAdvancedSettingsExControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlAdvancedSettings);
            this.Name = "PltCreateAdvancedSettingsExControl";
            this.pnlAdvancedSettings.PanelContent.ResumeLayout(false);
            this.pnlAdvancedSettings.PanelContent.PerformLayout();
            this.pnlAdvancedSettings.PanelTitle.ResumeLayout(false);
            this.pnlAdvancedSettings.PanelTitle.PerformLayout();
            this.pnlAdvancedSettings.ResumeLayout(false);
            this.pnlAdvancedSettings.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #pragma warning restore CS1591

    /// <summary>
    /// Immutable: the three values are fixed at construction and only exposed through getters.
    /// </summary>
    internal class AdvancedPlotSettings
    {
        private double scale;
        private double originX;
        private double originY;

        public AdvancedPlotSettings(double scale, double originX, double originY)
        {
            this.scale = scale;
            this.originX = originX;
            this.originY = originY;
        }

        public double Scale
        {
            get { return scale; }
        }

        public double OriginX
        {
            get { return originX; }
        }

        public double OriginY
        {
            get { return originY; }
        }
    }


    /// <summary>
    /// Carries one PltIslandTeltaTro to handlers; its constructor is internal, so only this
    /// assembly can create it.
    /// </summary>
    public class PltIslandMapEventArgs : EventArgs
    {
        PltIslandTeltaTro islandTeltaTro;

        internal PltIslandMapEventArgs(PltIslandTeltaTro islandTeltaTro)
        {
            this.islandTeltaTro = islandTeltaTro;
        }

        public PltIslandTeltaTro IslandTeltaTro
        {
            get { return islandTeltaTro; }
        }
    }
}
