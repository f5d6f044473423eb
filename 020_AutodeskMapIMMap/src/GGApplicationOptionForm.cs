/*
 * An options page that edits viewport defaults through a zoom factor control, and display model
 * repository settings through DisplayModelControl. On Load it reads height, width and zooming
 * ratio from a MapSettings built on the application settings, and reads path and drawing options
 * from the ISettings service. On Unload, unless cancelled, it writes them back. The stored ratio
 * and the shown magnification factor convert as 100 divided by the other, so a ratio of 50 shows
 * as 2 and saves back as 50. Load must run before Unload because it creates the settings field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Display.Settings;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Map
{
    public class GGApplicationOptionForm : ApplicationOptionPage
    {
        private System.Windows.Forms.GroupBox groupBoxMain;
        /// <summary>
        /// Created in Load and written in Unload; null until Load runs.
        /// </summary>
        private MapSettings settings;
        private ZoomFactorControl zoomFactorControl1;
        private DisplayModelControl displayModelControl;
        private TableLayoutPanel tableLayoutPanel1;
        private System.ComponentModel.Container components = null; 

        /// <summary>
        /// Constructor.
        /// </summary>
        public GGApplicationOptionForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GGApplicationOptionForm));
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.zoomFactorControl1 = new Autodesk.Map.IM.Map.ZoomFactorControl();
            this.displayModelControl = new Autodesk.Map.IM.Map.DisplayModelControl();
            this.zoomFactorControl1.SuspendLayout();
            this.displayModelControl.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.MinimumSize = new System.Drawing.Size(512, 600);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.zoomFactorControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.displayModelControl, 0, 1);
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(493, 578);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // zoomFactorControl1
            // 
            resources.ApplyResources(this.zoomFactorControl1, "zoomFactorControl1");
            this.zoomFactorControl1.MagnificationFactor = 2D;
            this.zoomFactorControl1.Name = "zoomFactorControl1";
            this.zoomFactorControl1.ZoomPointHeight = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.zoomFactorControl1.ZoomPointWidth = new decimal(new int[] {
            400,
            0,
            0,
            0});
            // 
            // displayModelControl
            // 
            this.displayModelControl.DrawingOptions = Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Reuse;
            resources.ApplyResources(this.displayModelControl, "displayModelControl");
            this.displayModelControl.Name = "displayModelControl";
            this.displayModelControl.PathChanged = false;
            this.displayModelControl.RepositoryBasePath = "";
            // 
            // GGApplicationOptionForm
            // 
            this.Controls.Add(this.groupBoxMain);
            this.MinimumSize = new System.Drawing.Size(515, 600);
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "GGApplicationOptionForm";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.GGApplicationOptionForm_Load);
            this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.GGApplicationOptionForm_Unload);
            this.zoomFactorControl1.ResumeLayout(false);
            this.zoomFactorControl1.PerformLayout();
            this.displayModelControl.ResumeLayout(false);
            this.displayModelControl.PerformLayout();
            this.groupBoxMain.ResumeLayout(false);
            this.groupBoxMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// Handle the main dialog box load event.
        /// </summary>
        private void GGApplicationOptionForm_Load(object sender, System.EventArgs e)
        {
            // With no active document, the length unit label keeps its previous text.
            Document document = Application.Documents.Active;
            // Get viewport size unit label.
            if (null != document)
            {
                MeasuringUnit unit = document.Connection.GetUnit(MeasuringUnitType.Length);
                UnitDefinition unitDefinition =  UnitDefinitions.UnitDef(unit);
                zoomFactorControl1.LengthUnitText = string.Format(Autodesk.Map.IM.Map.Properties.Resources.sLengthLabelText, unitDefinition.DefaultSymbol);
            }
            // Set caption.
            this.Text = Autodesk.Map.IM.Map.Properties.Resources.GenerateGraphic_Text;
            groupBoxMain.Text = this.Text;
            this.HelpContext = Autodesk.Map.IM.Map.Properties.Resources.help_GGApplicationOptionForm;
            // Initialize viewport size controls.
            this.zoomFactorControl1.ConfigurationPointText = Autodesk.Map.IM.Map.Properties.Resources.msgViewportSizeDefinedWidthHeight;
            this.zoomFactorControl1.ConfigurationText = Autodesk.Map.IM.Map.Properties.Resources.msgViewportSizeComputedByMagnificationFactor;
            this.zoomFactorControl1.Title = Autodesk.Map.IM.Map.Properties.Resources.titleViewport;
            // Initialize display model repository controls.
            this.displayModelControl.Title = Autodesk.Map.IM.Map.Properties.Resources.titleDisplayModel;
            this.displayModelControl.FileBrowserCaption = Autodesk.Map.IM.Map.Properties.Resources.captionBrowserDisplayModelRepository;
            // Set initial value for viewport size.
            HelpContext = Autodesk.Map.IM.Map.Properties.Resources.help_GGApplicationOptionForm;
            // Kept in the field so that Unload writes to the same object it read from.
            settings = new MapSettings(Application.Settings);
            this.zoomFactorControl1.ZoomPointHeight = (decimal)settings.ViewportDefaultHeight;
            this.zoomFactorControl1.ZoomPointWidth = (decimal)settings.ViewportDefaultWidth;
            double zoomFactor = settings.ViewportZoomingRatio;
            this.zoomFactorControl1.MagnificationFactor = 1.0;

            // A ratio of 0 stays 0, a positive ratio r becomes 100/r (25 gives 4.0), and a
            // negative ratio shows 1.0.
            if (0 == zoomFactor)
                this.zoomFactorControl1.MagnificationFactor = 0;
            else if (zoomFactor > 0)
                this.zoomFactorControl1.MagnificationFactor = (100.0 / zoomFactor);
            else
                this.zoomFactorControl1.MagnificationFactor = 1.0;

            // Initialize Display Model Repository.
            ISettings _settings = Application.Services.GetService<ISettings>();
            // A missing service aborts Load after the viewport controls are already filled.
            if (_settings == null)
                throw new System.InvalidOperationException("ISettings service must be registered.");

            displayModelControl.RepositoryBasePath = _settings.RepositoryPath;
            // Work mode is applied after the stored values, so hiding the Close button does not
            // change which option is checked.
            displayModelControl.DrawingOptions = _settings.DrawingOptions;
            // Set work mode depending on whether the connection is in EnterpriseMode
            displayModelControl.InitializeWorkMode(Application.Connection.EnterpriseMode);
        }

        /// <summary>
        /// Handle the main dialog box close event.
        /// </summary>
        private void GGApplicationOptionForm_Unload(object sender, CancelEventArgs e)
        {
            // A cancelled unload saves nothing.
            if (e.Cancel == false)
            {
                // save viewport height value
                try
                {
                    // Decimal.ToInt32 truncates toward zero, so 400.7 is saved as 400. An
                    // out-of-range value throws OverflowException, which is caught, leaving the
                    // previous setting in place.
                    double height = Decimal.ToInt32(this.zoomFactorControl1.ZoomPointHeight);
                    this.settings.ViewportDefaultHeight = height;

                }
                catch (OverflowException)
                {}

                // save viewport width value
                try
                {
                    double width = Decimal.ToInt32(this.zoomFactorControl1.ZoomPointWidth);
                    this.settings.ViewportDefaultWidth = width;
                }
                catch (OverflowException)
                {}

                // save zoom factor
                double zoomPercent = this.zoomFactorControl1.MagnificationFactor;
                // A factor f is saved as 100/f (2 gives 50) and 0 as 0. A negative factor leaves
                // the stored ratio unchanged.
                if(0 == zoomPercent)
                    this.settings.ViewportZoomingRatio = zoomPercent;
                else if (zoomPercent > 0 )
                    this.settings.ViewportZoomingRatio = 100.0 / zoomPercent;

                // Viewport values are persisted before the ISettings lookup, so they stay saved
                // even if that lookup throws.
                this.settings.Write(Application.Settings, true);

                // save display model repository options
                Autodesk.Map.IM.Display.Settings.ISettings settings = Application.Services.GetService<Autodesk.Map.IM.Display.Settings.ISettings>();
                if (settings == null)
                    throw new System.InvalidOperationException("ISettings service must be registered.");

                // The path is written only when the control flagged a change. Drawing options are
                // written only when they differ from the stored value.
                if( displayModelControl.PathChanged )
                    settings.WriteRepositoryPath(displayModelControl.RepositoryBasePath);

                if ( displayModelControl.DrawingOptions != settings.DrawingOptions )
                    settings.WriteDrawingOptions(displayModelControl.DrawingOptions);
            
            }
        }

        private void zoomFactorControl1_Load(object sender, EventArgs e)
        {

        }



    }
}
