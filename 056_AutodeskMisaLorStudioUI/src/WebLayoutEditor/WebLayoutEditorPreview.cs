using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Preview panel of the web layout editor: the layout's map in the site's web viewer, at the
    /// layout's initial view (or the map's own view when the layout asks for it). WebLayoutProperties
    /// reads its centre and scale to set the layout's initial view from the preview.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutEditorPreview : UserControl
    {
        private readonly HtmlViewer htmlViewer1 = new HtmlViewer();
        private WebLayoutEditor webLayoutEditor;

        public WebLayoutEditorPreview()
        {
            htmlViewer1.Dock = DockStyle.Fill;
            htmlViewer1.Name = "htmlViewer1";
            Controls.Add(htmlViewer1);
        }

        /// <summary>Gets/sets the web layout editor being previewed.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public WebLayoutEditor WebLayoutEditor
        {
            get { return webLayoutEditor; }
            set { webLayoutEditor = value; }
        }

        [Browsable(false)]
        public Point2D MapCenter
        {
            get { return htmlViewer1.MapCenter; }
        }

        [Browsable(false)]
        public double MapScale
        {
            get { return htmlViewer1.MapScale; }
        }

        /// <summary>Shows the map of the layout just opened; a layout without a map clears the preview.</summary>
        public void OnOpenWebLayout()
        {
            WebLayout layout = webLayoutEditor == null ? null : webLayoutEditor.WebLayout;
            if (layout == null || layout.Map == null || string.IsNullOrEmpty(layout.Map.ResourceId))
            {
                htmlViewer1.ClearMap();
                return;
            }
            WebLayoutMapView view = layout.Map.InitialView;
            Point2D center = new Point2D(0.0, 0.0);
            double scale = -1.0;
            if (view != null && !view.UseMapResourceView)
            {
                center = new Point2D(view.CenterX, view.CenterY);
                scale = view.Scale;
            }
            string site = MisaLorStudio.GetInstance().SiteConnection.SiteUrl;
            htmlViewer1.SetMap(site, layout.Map.ResourceId, center, scale, false);
        }
    }
}
