/*
 * Hosts a map viewer inside a user control and forwards every map operation, property and event to
 * one inner viewer held as an IViewer. The constructor runs _InitializeComponent, which creates
 * only an HtmlViewer and makes it that inner viewer. Callers then use SetMap, ClearMap,
 * ExecuteCommand and the map properties, each of which simply delegates to the inner viewer.
 */
using Autodesk.Gis.CoordinateSystems;
using Autodesk.Gis.Forms;
using Autodesk.MisaLor.Studio.MdfModel;
using System;
using System.Windows.Forms;

using System.ComponentModel;


namespace Autodesk.MisaLor.Studio.UI
{
    [ToolboxItem(false)]
    public class Viewer : UserControl
    {
        public Viewer()
        {
            // This must run before any other member is used, because every property, method and
            // event below dereferences innerViewer, which is assigned only here.
            _InitializeComponent();
        }

        new public event MapScaleChangedEventHandler MapScaleChanged
        {
            // The handler is attached to the inner viewer itself, so the sender raised to
            // subscribers is that inner viewer, not this control.
            add { innerViewer.MapScaleChanged += value; }
            remove { innerViewer.MapScaleChanged -= value; }
        }

        new public event EventHandler Initialized
        {
            add { innerViewer.Initialized += value; }
            remove { innerViewer.Initialized -= value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer));
            this.htmlViewer1 = new Autodesk.MisaLor.Studio.UI.HtmlViewer();
            this.eMapViewer1 = new Autodesk.MisaLor.Studio.UI.EMapViewer();
            this.SuspendLayout();
            // 
            // htmlViewer1
            // 
            resources.ApplyResources(this.htmlViewer1, "htmlViewer1");
            this.htmlViewer1.Name = "htmlViewer1";
            //
            // eMapViewer1
            //
            resources.ApplyResources(this.eMapViewer1, "eMapViewer1");
            this.eMapViewer1.Name = "eMapViewer1";
            // 
            // Viewer
            // 
            this.Controls.Add(this.eMapViewer1);
            this.Controls.Add(this.htmlViewer1);
            this.Name = "Viewer";
            this.ResumeLayout(false);
        }

        private void _InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer));
            this.htmlViewer1 = new Autodesk.MisaLor.Studio.UI.HtmlViewer();
            this.innerViewer = this.htmlViewer1;
            this.SuspendLayout();
            // 
            // htmlViewer1
            // 
            resources.ApplyResources(this.htmlViewer1, "htmlViewer1");
            this.htmlViewer1.Name = "htmlViewer1";
            // 
            // Viewer
            // 
            this.Controls.Add(this.htmlViewer1);
            this.Name = "Viewer";
            this.ResumeLayout(false);
        }

        #endregion

        private HtmlViewer htmlViewer1;
        private EMapViewer eMapViewer1;
        private IViewer innerViewer;
        private System.ComponentModel.Container components;

        public bool IsUsingAjaxViewer
        {
            get
            {
                return (innerViewer is HtmlViewer);
            }
        }

        public bool IsUsingFlexibleViewer
        {
            get
            {
                // The Ajax check is only a fallback: any non-HtmlViewer inner viewer gives false,
                // and for an HtmlViewer the value is replaced by that viewer's own flag.
                bool bFlex = this.IsUsingAjaxViewer;
                HtmlViewer v = innerViewer as HtmlViewer;
                if (v != null)
                    bFlex = v.IsUsingFlexibleViewer;
                return bFlex;
            }
        }

        public void SetMap(string siteUrl, string mapResourceId, Point2D center, double scale, bool showLegend)
        {
            // Setting a map makes the control visible; ClearMap does not hide it again.
            this.Visible = true;
            innerViewer.SetMap(siteUrl, mapResourceId, center, scale, showLegend);
        }

        public void ClearMap()
        {
            innerViewer.ClearMap();
        }

        [Browsable(false)]
        public string SiteUrl
        {
            get { return innerViewer.SiteUrl; }
        }

        [Browsable(false)]
        public string MapResourceId
        {
            get { return innerViewer.MapResourceId; }
        }

        [Browsable(false)]
        public MdfBox2D Extents
        {
            get { return innerViewer.Extents; }
        }

        [Browsable(false)]
        [DefaultValue(-1.0)]
        public double MapScale
        {
            get
            {
                return innerViewer.MapScale;
            }
            set
            {
                innerViewer.MapScale = value;
            }
        }

        [Browsable(false)]
        public Point2D MapCenter
        {
            get
            {
                return innerViewer.MapCenter;
            }
            set
            {
                innerViewer.MapCenter = value;
            }
        }

        public void ExecuteCommand(EMapViewerCommand command)
        {
            // The command is passed unchanged to whichever viewer is active.
            innerViewer.ExecuteCommand(command);
        }
    }
}
