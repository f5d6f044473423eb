using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MisaLor.Studio.UI
{
    [ToolboxItem(false)]
    public partial class EMapViewerInnerADR : EMapViewerInner
    {
        /// <summary>
        /// Wraps the embedded DWF viewer control and exposes the scale, center, extents and
        /// commands of the map preview.
        /// </summary>
        private EMapViewerADR.CEMapEventRelayerClass mapEventRelayer;
        private System.ComponentModel.IContainer components;
        private AxExpressViewerDll.AxCExpressViewerControl axCExpressViewerControl1;

        #region SetUnhandledExceptionFilter
        [DllImport("kernel32.dll")]
        static extern IntPtr SetUnhandledExceptionFilter(IntPtr lpTopLevelExceptionFilter);
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="System.Exception">Thrown if the EMapViewerADV load fails </exception>
        public EMapViewerInnerADR()
        {
            // Reset the unhandled exception filter to a NULL value since VLIDE uses it
            IntPtr oldFilter = SetUnhandledExceptionFilter(IntPtr.Zero);

            // Initialize the standard Windows Forms Components
            this.InitializeComponent();

            // Reset the unhandled exception filter to the registered value
            SetUnhandledExceptionFilter(oldFilter);

            ExpressViewerDll.IAdDwfViewer aAdDwfOCX;
            aAdDwfOCX = this.axCExpressViewerControl1.GetOcx() as ExpressViewerDll.IAdDwfViewer;
            // Turns off the viewer's own drag-and-drop.
            aAdDwfOCX.DragAndDropEnabled = 0;

            //Disable toolbar
            EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;
            // The toolbar is hidden only when the loaded document is an EMap viewer. Other
            // document handlers keep theirs.
            if (viewer != null)
            {
                viewer.ToolbarVisible = false;
            }

            //Register map events
            this.RegisterEvents();
        }

        private void EMapViewerInnerADV_SizeChanged(object sender, EventArgs e)
        {
            // A zero height is ignored. The child is resized only when its size differs, so
            // repeated events do no work.
            if (this.Size.Height != 0 && this.axCExpressViewerControl1.Size != this.Size)
            {
                this.axCExpressViewerControl1.Size = this.Size;
            }
        }

        #region EMapViewerInnerADRProperties
        /// <summary>
        /// Gets or sets the path to the DWF file to load
        /// </summary>
        [Description("The DWF file to view.")]
        [DefaultValue(null)]
        public override string SourcePath
        {
            get
            {
                return this.axCExpressViewerControl1.SourcePath;
            }

            set
            {
                // Any exception from the viewer is swallowed, so callers get no failure signal
                // from this setter.
                try
                {
                    this.axCExpressViewerControl1.SourcePath = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Gets the current extents of the Map
        /// </summary>
        [Description("The current extents")]
        [DefaultValue(null)]
        public override MdfBox2D Extents
        {
            get
            {
                MdfBox2D extents = new MdfBox2D(0.0, 0.0, 0.0, 0.0);

                // Returns the all-zero box when the document is not an EMap viewer or has no
                // document loaded.
                if (this.axCExpressViewerControl1.DocumentHandler is EMapViewerADR.IAdEMapViewer)
                {
                    EMapViewerADR.IAdEMapViewer viewer = (EMapViewerADR.IAdEMapViewer)this.axCExpressViewerControl1.DocumentHandler;
                    if (viewer.Document != null)
                    {
                        // The viewer's extents are top/left,bottom/right but
                        // Mdf expects min/max
                        double minX = viewer.MapCenter.X - (viewer.MapWidth / 2.0);
                        double maxX = viewer.MapCenter.X + (viewer.MapWidth / 2.0);
                        double minY = viewer.MapCenter.Y - (viewer.MapHeight / 2.0);
                        double maxY = viewer.MapCenter.Y + (viewer.MapHeight / 2.0);

                        // Example: center (100, 50), width 40, height 20 gives min (80, 40) and
                        // max (120, 60).
                        extents = new MdfBox2D(minX,minY,maxX,maxY);
                    }
                }

                return extents;
            }
        }

        /// <summary>
        /// Gets or sets the map scale
        /// </summary>
        public override double MapScale
        {
            get
            {
                // Returns -1.0 when there is no EMap viewer (the null cast result throws and is
                // caught) or the viewer fails. Callers must treat a negative scale as unavailable.
                double scale;
                try
                {
                    EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;
                    scale = viewer.MapScale;
                }
                catch (Exception)
                {
                    scale = -1.0;
                }
                return scale;
            }
            set
            {
                try
                {
                    EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;
                    // Skips the assignment and Refresh when the scale is already equal.
                    if (viewer != null && viewer.MapScale != value)
                    {
                        viewer.MapScale = value;
                        viewer.Refresh();
                    }
                }
                catch (Exception)
                {
                }
            }
       }

        /// <summary>
        /// Gets or sets the current map center
        /// </summary>
        public override Point2D MapCenter
        {
            get
            {
                // Without a viewer this returns (0, 0), which cannot be told apart from a real
                // center at the origin.
                Point2D mapCenter = new Point2D(0.0, 0.0);
                try
                {
                    EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;
                    mapCenter.X = viewer.MapCenter.X;
                    mapCenter.Y = viewer.MapCenter.Y;
                }
                catch (Exception)
                {
                    mapCenter.X = 0.0;
                    mapCenter.Y = 0.0;
                }
                return mapCenter;
            }
            set
            {
                try
                {
                    EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;

                    if (viewer != null)
                    {
                        // A new viewer point is filled in and assigned as a whole.
                        EMapViewerADR.CEMapPoint viewerMapPoint = new EMapViewerADR.CEMapPointClass();

                        viewerMapPoint.X = value.X;
                        viewerMapPoint.Y = value.Y;

                        viewer.MapCenter = viewerMapPoint;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Toggles the legend that's inside the DWF file. This DWF legend is unrelated to the 
        /// legend of the actual map, that tells what layers are visible and what style they're using.
        /// </summary>
        public override bool ShowLegend
        {
            set
            {
                // Set-only. It has no effect unless an EMap viewer is loaded.
                EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;
                if (viewer != null)
                    viewer.NavigationPaneVisible = value;
            }
        }
        /// <summary>
        /// Executes a command in the map viewer
        /// </summary>
        public override void ExecuteCommand(EMapViewerCommand command)
        {
            EMapViewerADR.IAdEMapViewer viewer = this.axCExpressViewerControl1.DocumentHandler as EMapViewerADR.IAdEMapViewer;
            // Commands run only once a source path is set. The enum name is upper-cased with the
            // invariant culture, so ZoomIn always becomes "ZOOMIN" whatever the UI locale.
            if (viewer != null && this.SourcePath != null && this.SourcePath.Length > 0)
            {
                //Convert commands to uppercase
                string viewerCommand = command.ToString().ToUpper(CultureInfo.InvariantCulture);
                //Execute the command
                viewer.ExecuteCommand(viewerCommand);
            }
        }
        #endregion

        #region EMapViewerInnerADRMainCode
        // <Root Component and Windows Forms Designer generated code>
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMapViewerInnerADR));
            this.axCExpressViewerControl1 = new AxExpressViewerDll.AxCExpressViewerControl();
            ((System.ComponentModel.ISupportInitialize)(this.axCExpressViewerControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axCExpressViewerControl1
            // 
            resources.ApplyResources(this.axCExpressViewerControl1, "axCExpressViewerControl1");
            this.axCExpressViewerControl1.Name = "axCExpressViewerControl1";
            this.axCExpressViewerControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCExpressViewerControl1.OcxState")));
            // 
            // EMapViewerInnerADR
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axCExpressViewerControl1);
            this.Name = "EMapViewerInnerADR";
            ((System.ComponentModel.ISupportInitialize)(this.axCExpressViewerControl1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        // </Root Component and Windows Forms Designer generated code>
        #endregion
    }
}
