/*
 * Hosts an ActiveX map viewer control and implements the base viewer members by forwarding them to
 * the control's document handler when it exposes IAdEMapViewer. The constructor guards the
 * process-wide unhandled exception filter around the control's creation, then turns off drag and
 * drop and the toolbar and registers events. Most members swallow exceptions or return fallbacks
 * such as a zero box, -1 or (0, 0), so callers get values instead of errors when the handler is
 * missing or a call fails.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    using System;
    using System.Globalization;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using OSGeo.FDO.Commands.SpatialContext;
    using OSGeo.FDO.Geometry;

    using Autodesk.Gis.CoordinateSystems;

    using Autodesk.MisaLor.Studio.MdfModel;
    using Autodesk.MisaLor.Studio.Site;

    using AxExpressViewerDll;
    using ExpressViewerDll;
    using EMapViewerADV;


    [ToolboxItem(false)]
    public partial class EMapViewerInnerADV : EMapViewerInner
    {
        private CEMapEventRelayerClass mapEventRelayer;

        private AxExpressViewerDll.AxCExpressViewerControl axCExpressViewerControl1;

        /// <summary>
        /// SetUnhandledExceptionFilter returns the filter it replaces, so the first call reads the
        /// current filter and the second puts it back at once. After InitializeComponent creates
        /// the control, which may install its own filter, the third call reinstates the saved one.
        /// </summary>
        public EMapViewerInnerADV()
        {
            //Clear any exisiting unmanaged C++ exception handler for safeguard
            //Set it to null
            IntPtr dwfOcxPrvExcHandler = SetUnhandledExceptionFilter(IntPtr.Zero);
            //Set the same handler again
            SetUnhandledExceptionFilter(dwfOcxPrvExcHandler);


            InitializeComponent();

            //At this point the ocx has DWF C++ exception handler
            //Previously set C++ exception handler is wiped off so
            //These methods restore it back to the same state
            SetUnhandledExceptionFilter(dwfOcxPrvExcHandler);
            
            //Needed to customize the behaviour
            ExpressViewerDll.IAdDwfViewer ocx = axCExpressViewerControl1.GetOcx() as ExpressViewerDll.IAdDwfViewer;
            // Drag and drop is switched off on the control itself; the toolbar is hidden only when
            // the document handler is the map interface.
            ocx.DragAndDropEnabled = 0;
            IAdEMapViewer eMapViewer = axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
            if (eMapViewer != null)
            {
                eMapViewer.ToolbarVisible = false;
            }
            RegisterEvents();
        }

        /// <summary>
        /// Win32 import; passing IntPtr.Zero removes the current filter and returns the previous
        /// one.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr SetUnhandledExceptionFilter(IntPtr lpTopLevelExceptionFilter);

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EMapViewerInnerADV));
            this.axCExpressViewerControl1 = new AxExpressViewerDll.AxCExpressViewerControl();
            ((System.ComponentModel.ISupportInitialize)(this.axCExpressViewerControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axCExpressViewerControl1
            // 
            this.axCExpressViewerControl1.AccessibleDescription = resources.GetString("axCExpressViewerControl1.AccessibleDescription");
            this.axCExpressViewerControl1.AccessibleName = resources.GetString("axCExpressViewerControl1.AccessibleName");
            this.axCExpressViewerControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("axCExpressViewerControl1.Anchor")));
            this.axCExpressViewerControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("axCExpressViewerControl1.BackgroundImage")));
            this.axCExpressViewerControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("axCExpressViewerControl1.Dock")));
            this.axCExpressViewerControl1.Enabled = ((bool)(resources.GetObject("axCExpressViewerControl1.Enabled")));
            this.axCExpressViewerControl1.Font = ((System.Drawing.Font)(resources.GetObject("axCExpressViewerControl1.Font")));
            this.axCExpressViewerControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("axCExpressViewerControl1.ImeMode")));
            this.axCExpressViewerControl1.Location = ((System.Drawing.Point)(resources.GetObject("axCExpressViewerControl1.Location")));
            this.axCExpressViewerControl1.Name = "axCExpressViewerControl1";
            this.axCExpressViewerControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCExpressViewerControl1.OcxState")));
            this.axCExpressViewerControl1.RightToLeft = ((bool)(resources.GetObject("axCExpressViewerControl1.RightToLeft")));
            this.axCExpressViewerControl1.Size = ((System.Drawing.Size)(resources.GetObject("axCExpressViewerControl1.Size")));
            this.axCExpressViewerControl1.TabIndex = ((int)(resources.GetObject("axCExpressViewerControl1.TabIndex")));
            this.axCExpressViewerControl1.Text = resources.GetString("axCExpressViewerControl1.Text");
            this.axCExpressViewerControl1.Visible = ((bool)(resources.GetObject("axCExpressViewerControl1.Visible")));
            // 
            // EMapViewerInner
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.axCExpressViewerControl1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "EMapViewerInnerADV";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.SizeChanged += new System.EventHandler(this.EMapViewerInnerADV_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.axCExpressViewerControl1)).EndInit();
            this.ResumeLayout(false);

        }

        // Workaround for the graphics being drawn at a particular bound( probably the initial open bounds of the viewer ).
        // This occurs commonly when trying to size the viewer to fit the window as it is being loaded.
        // Issue a size on the underlying viewer so that the bitmaps are properly aligned to match the viewer size.
        private void EMapViewerInnerADV_SizeChanged(object sender, EventArgs e)
        {            
            // Zero-height resizes are not forwarded, and the control is resized only when its size
            // differs.
            if( this.Size.Height != 0 && axCExpressViewerControl1.Size !=this.Size )
                axCExpressViewerControl1.Size = this.Size;
        }

        #region EMapViewerInner Members

        [DefaultValue(null)]
        [Description("The DWF file to view.")]
        override public string SourcePath
        {
            get
            {
                return axCExpressViewerControl1.SourcePath;
            }
            set
            {
                try
                {
                    // Any exception from the control is discarded, so this setter never throws.
                    axCExpressViewerControl1.SourcePath = value;
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        [DefaultValue(null)]
        [Description("The current extents")]
        override public MdfBox2D Extents
        {
            // Derives a box from the centre and the map width and height. Example: centre (100,
            // 50), width 20, height 10 gives min (90, 45) and max (110, 55). Without the map
            // interface or a document the result is the all-zero box.
            get
            {
                MdfBox2D extents = new MdfBox2D(0, 0, 0, 0);
                if(axCExpressViewerControl1.DocumentHandler is IAdEMapViewer )
                {
                    IAdEMapViewer eMapViewer = axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;

                    if (eMapViewer.Document != null)
                    {
                        double minX = eMapViewer.MapCenter.X - (eMapViewer.MapWidth / 2);
                        double maxX = eMapViewer.MapCenter.X + (eMapViewer.MapWidth / 2); 

                        double minY = eMapViewer.MapCenter.Y - (eMapViewer.MapHeight / 2);
                        double maxY = eMapViewer.MapCenter.Y + (eMapViewer.MapHeight / 2);                        
                        extents = new MdfBox2D(minX, minY, maxX, maxY);
                    }
                }
                return extents;
            }
        }


        override public double MapScale
        {
            get
            {
                double scale;
                try
                {
                    IAdEMapViewer eMapViewer = this.axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
                    scale = eMapViewer.MapScale;
                }
                catch (Exception)
                {
                    // Any failure, including a null handler from the as-cast, yields -1 rather
                    // than the base class's NaN.
                    scale = -1;
                }

                return scale;
            }
            set
            {
                try
                {
                    IAdEMapViewer eMapViewer = axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
                    // Setting and refreshing only when the value differs avoids a redraw for an
                    // unchanged scale.
                    if( eMapViewer != null && eMapViewer.MapScale != value )
                    {
                        eMapViewer.MapScale = value;
                        eMapViewer.Refresh();
                    }
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        override public Autodesk.Gis.CoordinateSystems.Point2D MapCenter
        {
            get
            {
                // Stays (0, 0) when the handler is missing or a read fails.
                Point2D ptMapCenter = new Point2D(0.0, 0.0);
                try
                {
                    IAdEMapViewer eMapViewer = this.axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
                    ptMapCenter.X = eMapViewer.MapCenter.X;
                    ptMapCenter.Y = eMapViewer.MapCenter.Y;
                }
                catch (Exception)
                {
                    ptMapCenter.X = 0.0;
                    ptMapCenter.Y = 0.0;
                }

                return ptMapCenter;
            }
            set
            {
                try
                {
                    IAdEMapViewer eMapViewer = axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
                    if (eMapViewer != null)
                    {
                        // The control takes its own point object, so both coordinates are copied
                        // into a new CEMapPoint.
                        CEMapPoint ptCEMapPoint = new CEMapPointClass();
                        ptCEMapPoint.X = value.X;
                        ptCEMapPoint.Y = value.Y;

                        eMapViewer.MapCenter = ptCEMapPoint;
                    }
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        override public bool ShowLegend
        {
            set
            {
                // The legend flag drives the navigation pane; without the map interface the setter
                // does nothing.
                IAdEMapViewer eMapViewer = axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
                if (eMapViewer != null)
                {
                    eMapViewer.NavigationPaneVisible = value;
                }
            }
        }

        override public void ExecuteCommand(EMapViewerCommand command)
        {
            IAdEMapViewer eMapViewer = axCExpressViewerControl1.DocumentHandler as IAdEMapViewer;
            // Commands run only with a map interface and a non-empty SourcePath. The enum member's
            // name is upper-cased with the invariant culture and sent as text, so a member named
            // Refresh would be sent as REFRESH.
            if (eMapViewer != null && SourcePath != null && SourcePath.Length > 0)
            {
                string Mode = command.ToString().ToUpper(CultureInfo.InvariantCulture);
                eMapViewer.ExecuteCommand(Mode);
            }
        }

        #endregion
    }
}
