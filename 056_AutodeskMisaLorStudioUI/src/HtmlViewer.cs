using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// The map viewer of the site's web pages (the "Ajax" viewer of Viewer and the bounds picker of
    /// SelectBoundsViewer): a browser showing the site's page for a map, and the view that the
    /// studio keeps beside it (centre, scale, the view history, the current tool, hidden layers
    /// and the rectangle being drawn).
    /// </summary>
    [ToolboxItem(false)]
    public class HtmlViewer : UserControl, IViewer
    {
        private const double MetersPerPixel = 0.0254 / 96.0;

        private WebBrowser browser;
        private string siteUrl = "";
        private string mapResourceId = "";
        private Point2D mapCenter = new Point2D(0.0, 0.0);
        private double mapScale = -1.0;
        private bool showLegend;
        private bool isUsingFlexibleViewer = true;
        private bool digitizing;
        private MdfBox2D? drawnRect;
        private EMapViewerCommand currentTool = EMapViewerCommand.Select;
        private Point2D initialCenter;
        private double initialScale;
        private readonly List<KeyValuePair<Point2D, double>> history = new List<KeyValuePair<Point2D, double>>();
        private int historyIndex = -1;
        private readonly HashSet<string> hiddenLayers = new HashSet<string>();

        public event MapScaleChangedEventHandler MapScaleChanged;
        public event EventHandler Initialized;

        /// <summary>True for the flexible (page template) viewer, false for the basic one.</summary>
        [Browsable(false)]
        public bool IsUsingFlexibleViewer
        {
            get { return isUsingFlexibleViewer; }
            set { isUsingFlexibleViewer = value; }
        }

        [Browsable(false)]
        public string SiteUrl { get { return siteUrl; } }

        [Browsable(false)]
        public string MapResourceId { get { return mapResourceId; } }

        /// <summary>The tool the last command chose (Select, Pan, Zoom or ZoomRect).</summary>
        [Browsable(false)]
        public EMapViewerCommand CurrentTool { get { return currentTool; } }

        /// <summary>Shows the map: a scale of 0 or less starts at scale 1 around the given centre.</summary>
        public void SetMap(string siteUrl, string mapResourceId, Point2D center, double scale, bool showLegend)
        {
            this.siteUrl = siteUrl ?? "";
            this.mapResourceId = mapResourceId ?? "";
            this.showLegend = showLegend;
            initialCenter = center;
            initialScale = scale > 0 ? scale : 1.0;
            history.Clear();
            historyIndex = -1;
            hiddenLayers.Clear();
            drawnRect = null;
            SetView(initialCenter, initialScale, true);
            Navigate();
            if (Initialized != null)
                Initialized(this, EventArgs.Empty);
        }

        public void ClearMap()
        {
            mapResourceId = "";
            history.Clear();
            historyIndex = -1;
            drawnRect = null;
            if (browser != null)
                browser.Navigate("about:blank");
        }

        /// <summary>The ground shown: the control's size at the current scale, around the centre.</summary>
        [Browsable(false)]
        public MdfBox2D Extents
        {
            get
            {
                double halfWidth = Width * MetersPerPixel * mapScale / 2.0;
                double halfHeight = Height * MetersPerPixel * mapScale / 2.0;
                return new MdfBox2D(mapCenter.X - halfWidth, mapCenter.Y - halfHeight, mapCenter.X + halfWidth, mapCenter.Y + halfHeight);
            }
        }

        [Browsable(false)]
        [DefaultValue(-1.0)]
        public double MapScale
        {
            get { return mapScale; }
            set { SetView(mapCenter, value, true); }
        }

        [Browsable(false)]
        public Point2D MapCenter
        {
            get { return mapCenter; }
            set { SetView(value, mapScale, true); }
        }

        public void ExecuteCommand(EMapViewerCommand command)
        {
            switch (command)
            {
                case EMapViewerCommand.ZoomIn:
                    SetView(mapCenter, mapScale / 2.0, true);
                    break;
                case EMapViewerCommand.ZoomOut:
                    SetView(mapCenter, mapScale * 2.0, true);
                    break;
                case EMapViewerCommand.InitialMapView:
                    SetView(initialCenter, initialScale, true);
                    break;
                case EMapViewerCommand.PreviousView:
                    if (historyIndex > 0)
                    {
                        historyIndex--;
                        SetView(history[historyIndex].Key, history[historyIndex].Value, false);
                    }
                    break;
                case EMapViewerCommand.NextView:
                    if (historyIndex < history.Count - 1)
                    {
                        historyIndex++;
                        SetView(history[historyIndex].Key, history[historyIndex].Value, false);
                    }
                    break;
                default:
                    currentTool = command;
                    break;
            }
        }

        /// <summary>Starts drawing a bounds rectangle; the rectangle drawn so far is dropped.</summary>
        public void DrawBounds()
        {
            digitizing = true;
            drawnRect = null;
        }

        public void EndDrawBounds()
        {
            digitizing = false;
        }

        public bool IsDigitizing()
        {
            return digitizing;
        }

        /// <summary>The rectangle drawn (DrawRect), or the shown extents when none is.</summary>
        public MdfBox2D GetBounds()
        {
            return drawnRect ?? Extents;
        }

        public void DrawRect(MdfBox2D rect)
        {
            drawnRect = rect;
            digitizing = false;
        }

        public void ClearRect()
        {
            drawnRect = null;
        }

        /// <summary>The viewer's id of a layer: its display name.</summary>
        public string GetObjectId(string layerDisplayName)
        {
            return layerDisplayName;
        }

        public void MakeLayerVisible(string layerObjectId, bool isVisible)
        {
            if (isVisible)
                hiddenLayers.Remove(layerObjectId);
            else
                hiddenLayers.Add(layerObjectId);
            Navigate();
        }

        /// <summary>True unless MakeLayerVisible hid the layer.</summary>
        public bool IsLayerVisible(string layerObjectId)
        {
            return !hiddenLayers.Contains(layerObjectId);
        }

        private void SetView(Point2D center, double scale, bool record)
        {
            bool scaleChanged = scale != mapScale;
            mapCenter = center;
            mapScale = scale;
            if (record && mapResourceId.Length != 0)
            {
                history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
                history.Add(new KeyValuePair<Point2D, double>(center, scale));
                historyIndex = history.Count - 1;
            }
            if (scaleChanged && MapScaleChanged != null)
                MapScaleChanged(scale);
        }

        /// <summary>Points the browser at the site's page for the map and view.</summary>
        private void Navigate()
        {
            if (siteUrl.Length == 0 || mapResourceId.Length == 0)
                return;
            if (browser == null)
            {
                browser = new WebBrowser();
                browser.Dock = DockStyle.Fill;
                browser.ScriptErrorsSuppressed = true;
                Controls.Add(browser);
            }
            string url = string.Format(CultureInfo.InvariantCulture, "{0}?MAPDEFINITION={1}&X={2}&Y={3}&SCALE={4}&LEGEND={5}&HIDE={6}",
                siteUrl, Uri.EscapeDataString(mapResourceId), mapCenter.X, mapCenter.Y, mapScale, showLegend ? 1 : 0,
                Uri.EscapeDataString(string.Join(",", new List<string>(hiddenLayers).ToArray())));
            browser.Navigate(url);
        }
    }
}
