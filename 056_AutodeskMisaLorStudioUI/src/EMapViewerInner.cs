/*
 * Base user control that defines the map viewer surface the rest of the UI works with: a source
 * path, extents, scale, centre, a legend switch, command execution and a scale-changed event.
 * Every member here is a no-op or returns a placeholder, so real behaviour comes from subclasses
 * that override them.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using OSGeo.FDO.Commands.SpatialContext;
    using OSGeo.FDO.Geometry;

    using Autodesk.Gis.CoordinateSystems;

    using Autodesk.MisaLor.Studio.MdfModel;
    using Autodesk.MisaLor.Studio.Site;

    using AxExpressViewerDll;
    using ExpressViewerDll;
    using EMapViewerADV;


    /// <summary>
    /// Kept out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class EMapViewerInner : UserControl
    {
        public event MapScaleChangedEventHandler MapScaleChanged;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raises MapScaleChanged with the new scale; the null check skips raising when nothing is
        /// subscribed.
        /// </summary>
        protected void OnMapScaleChanged(double dScale)
        {
            // If MapScaleChangedEvent has been subscribed to
            // fire the event
            if (MapScaleChanged != null)
            {
                MapScaleChanged(dScale);
            }
        }

        public EMapViewerInner()
        {
            InitializeComponent();
        }

        #region EMapViewerInner Members

        /// <summary>
        /// Getters on this base return null here, a default box from Extents, NaN from MapScale and
        /// a default point from MapCenter; the setters discard their value.
        /// </summary>
        [Description("The DWF file to view.")]
        public virtual string SourcePath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Description("The current extents")]
        public virtual MdfBox2D Extents
        {
            get
            {
                return default(MdfBox2D);
            }
        }

        public virtual double MapScale
        {
            get
            {
                return double.NaN;
            }
            set
            {
            }
        }

        public virtual Autodesk.Gis.CoordinateSystems.Point2D MapCenter
        {
            get
            {
                return default(Point2D);
            }
            set
            {
            }
        }

        public virtual bool ShowLegend
        {
            set
            {
            }
        }

        public virtual void ExecuteCommand(EMapViewerCommand command)
        {
        }

        #endregion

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMapViewerInner));
            this.SuspendLayout();
            // 
            // EMapViewerInner
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "EMapViewerInner";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
