/*
 * Hosts an HtmlViewer map preview in a panel under a toolbar, so that a caller can show a map
 * resource and draw or read rectangular bounds on it. Setting MapResource parses the map
 * definition and marks the preview stale. ReloadPreview then loads the viewer only when a reload
 * is pending, and keeps the current view when the map's extents and coordinate system have not
 * changed. A session change on the site connection drops the resource and marks a reload. Toolbar
 * buttons are enabled only while the viewer has a map id and the caller has not disabled them
 * through SetButtonState.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MisaLor.Studio.UI
{
    public partial class SelectBoundsViewer : UserControl
    {
        private HtmlViewer htmlViewer;
        /// <summary>
        /// Set whenever the resource, the map or the session changes, and cleared only by
        /// ReloadPreview, so repeated ReloadPreview calls with no change in between do nothing.
        /// </summary>
        private bool reloadRequired = false;
        /// <summary>
        /// Parsed map definition; it stays null when no resource is set or when parsing fails.
        /// </summary>
        private MdfMapDefinition map = null;
        private TeltaTro mapResource = null;
        /// <summary>
        /// The coordinate system and extents most recently sent to the viewer, compared on the next
        /// reload to decide whether the current view is kept.
        /// </summary>
        private string previewCoordSys = null;
        private MdfBox2D previewInitialExtent;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolBar toolBarMain;
        private System.Windows.Forms.ToolBarButton selectButton;
        private System.Windows.Forms.ToolBarButton panButton;
        private System.Windows.Forms.ToolBarButton zoomRectButton;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.ToolBarButton zoomInButton;
        private System.Windows.Forms.ToolBarButton zoomOutButton;
        private System.Windows.Forms.ToolBarButton separator3;
        private System.Windows.Forms.ToolBarButton zoomExtentsButton;
        private System.Windows.Forms.ToolBarButton zoomPrevButton;
        private System.Windows.Forms.ToolBarButton zoomNextButton;
        private System.Windows.Forms.ImageList toolbarImageList;
        private System.Windows.Forms.Panel panelViewer;
        private System.Windows.Forms.Label labelInfo;
        #endregion

        /// <summary>
        /// Caller-set permissions for each button. Each one is ANDed with whether the viewer has a
        /// map, so a true flag alone never enables a button.
        /// </summary>
        private bool selectEnable = true;
        private bool panEnable = true;
        private bool zoomRectEnable = true;
        private bool zoomInEnable = true;
        private bool zoomOutEnable = true;
        private bool zoomExtentsEnable = true;
        private bool zoomPrevEnable = true;
        private bool zoomNextEnable = true;

        public SelectBoundsViewer()
        {
            InitializeComponent();
            this.htmlViewer = new HtmlViewer();
            this.htmlViewer.Dock = DockStyle.None;
            this.htmlViewer.Location = new Point(-5, 0);
            // The viewer starts 5 pixels left of the panel and is 5 pixels wider, so its leftmost
            // 5 pixels fall outside the panel and are clipped.
            this.htmlViewer.Size = new Size(this.panelViewer.Width + 5, this.panelViewer.Height);
            this.htmlViewer.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.htmlViewer.IsUsingFlexibleViewer = false;
            panelViewer.Controls.Add(this.htmlViewer);
            reloadRequired = true;
            // The info label is kept behind the viewer until DrawBounds brings it forward.
            labelInfo.SendToBack();

            MisaLorStudio mainApp = MisaLorStudio.GetInstance();
            // GetInstance can return null here; the subscription is made only when it does not,
            // and Dispose removes it under the same check.
            if (mainApp != null)
            {
                MisaLorStudio.GetInstance().SiteConnection.SessionChanged +=
                    new EventHandler(SiteConnection_SessionChanged);
            }
        }

        protected virtual void SiteConnection_SessionChanged(object sender, EventArgs e)
        {
            // A resource from the old session is dropped and the preview marked stale, so the next
            // ReloadPreview sends an empty resource id.
            mapResource = null;
            reloadRequired = true;
            UpdateControlAvailability();
        }

        public bool ReloadRequired
        {
            get { return reloadRequired; }
            set { reloadRequired = value; }
        }

        [Browsable(false)]
        public TeltaTro MapResource
        {
            get { return this.mapResource; }
            set
            {
                // Assigning the instance already held does nothing. A new value is read and
                // parsed; if parsing fails, map stays null, so ReloadPreview skips loading the
                // viewer but still refreshes the buttons.
                if (mapResource != value && value != null)
                {
                    this.mapResource = value;
                    this.map = null;
                    MemoryStream mapStream = new MemoryStream();
                    this.mapResource.Open(mapStream);
                    StreamReader reader = new StreamReader(mapStream);
                    string mapDefinition = reader.ReadToEnd();
                    reader.Close();
                    MdfSax2Parser parser = new MdfSax2Parser();
                    parser.ParseString(mapDefinition);
                    if (parser.Succeeded)
                    {
                        this.map = parser.Map;
                    }
                    reloadRequired = true;
                    UpdateControlAvailability();
                }
                else if (value == null)
                {
                    this.mapResource = null;
                    this.map = null;
                    reloadRequired = true;
                    UpdateControlAvailability();
                }
            }
        }

        public string MapCoordinateSystem
        {
            // Requires a parsed map; map is null until a MapResource whose definition parses
            // successfully has been assigned.
            get { return this.map.CoordinateSystem; }
        }

        public MdfBox2D MapOriginalExtents
        {
            get { return this.map.Extents; }
        }

        private void UpdateControlAvailability()
        {
            // An empty map resource id on the viewer disables every button, whatever its flag
            // says.
            bool controlEnable = (htmlViewer.MapResourceId.Length != 0);
            selectButton.Enabled = controlEnable && selectEnable;
            zoomExtentsButton.Enabled = controlEnable && zoomExtentsEnable;
            zoomInButton.Enabled = controlEnable && zoomInEnable;
            zoomOutButton.Enabled = controlEnable && zoomOutEnable;
            zoomPrevButton.Enabled = controlEnable && zoomPrevEnable;
            zoomNextButton.Enabled = controlEnable && zoomNextEnable;
            zoomRectButton.Enabled = controlEnable && zoomRectEnable;
            panButton.Enabled = controlEnable && panEnable;
        }

        public virtual void ReloadPreview()
        {
            if (reloadRequired)
            {
                // The flag is cleared even when map is null, so a failed parse does not trigger
                // another reload until something marks it again.
                reloadRequired = false;
                
                if (this.map != null)
                {
                    // These defaults are passed to SetMap unless the current view is kept below.
                    Point2D mapCenter = new Point2D(0.0, 0.0);
                    double mapScale = -1.0;

                    if (htmlViewer.MapResourceId.Length != 0)
                    {
                        // The preview map extents are equal to the map extents.
                        // Keep the current preview display without going
                        // back to the initial extents.
                        if (previewInitialExtent.MinX == map.Extents.MinX &&
                            previewInitialExtent.MinY == map.Extents.MinY &&
                            previewInitialExtent.MaxX == map.Extents.MaxX &&
                            previewInitialExtent.MaxY == map.Extents.MaxY &&
                            previewCoordSys == map.CoordinateSystem)
                        {
                            mapCenter = htmlViewer.MapCenter;
                            mapScale = htmlViewer.MapScale;
                        }
                    }

                    // Validate the map resource to make sure it has not been deleted on the repository.
                    if (mapResource != null)
                    {
                        // Opening the resource again throws if it is no longer readable; in that
                        // case it is dropped and the viewer receives an empty resource id.
                        try
                        {
                            MemoryStream mapStream = new MemoryStream();
                            mapResource.Open(mapStream);
                        }
                        catch (Exception)
                        {
                            mapResource = null;
                        }
                    }
                    // Recorded before SetMap so that the next reload compares against what is
                    // being shown now.
                    previewCoordSys = map.CoordinateSystem;
                    previewInitialExtent = map.Extents;

                    string site = MisaLorStudio.GetInstance().SiteConnection.SiteUrl;

                    htmlViewer.SetMap(site, (mapResource == null) ? "" : mapResource.ToString(), mapCenter, mapScale, false);
                }
                UpdateControlAvailability();
            }
        }

        public void DrawBounds()
        {
            htmlViewer.DrawBounds();
            labelInfo.BringToFront();
        }

        /// <summary>
        /// Switches the viewer back to the select command, ends drawing, hides the info label again
        /// and returns focus to the viewer's parent form.
        /// </summary>
        public void EndDrawBounds()
        {
            EMapViewerCommand command = EMapViewerCommand.Select;
            htmlViewer.ExecuteCommand(command);
            htmlViewer.EndDrawBounds();
            labelInfo.SendToBack();
            htmlViewer.ParentForm.Focus();
        }

        public MdfBox2D GetBounds()
        {
            return htmlViewer.GetBounds();
        }

        public string GetObjectId(string layerDisplayName)
        {
            return htmlViewer.GetObjectId(layerDisplayName);
        }

        public void MakeLayerVisible(string layerObjectId, bool isVisible)
        {
            htmlViewer.MakeLayerVisible(layerObjectId, isVisible);
        }

        public void DrawRect(MdfBox2D rect)
        {
            htmlViewer.DrawRect(rect);
        }

        public void ClearRect()
        {
            htmlViewer.ClearRect();
        }

        public bool IsDigitizing()
        {
            return htmlViewer.IsDigitizing();
        }

        public MdfBox2D GetExtents()
        {
            return htmlViewer.Extents;
        }

        private void toolBarMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // selectButton, and any button not matched below, runs the Select command.
            EMapViewerCommand command = EMapViewerCommand.Select;

            if (e.Button == this.zoomInButton)
            {
                command = EMapViewerCommand.ZoomIn;
            }
            else if (e.Button == this.zoomOutButton)
            {
                command = EMapViewerCommand.ZoomOut;
            }
            else if (e.Button == this.zoomPrevButton)
            {
                command = EMapViewerCommand.PreviousView;
            }
            else if (e.Button == this.zoomNextButton)
            {
                command = EMapViewerCommand.NextView;
            }
            else if (e.Button == this.zoomExtentsButton)
            {
                command = EMapViewerCommand.InitialMapView;
            }
            else if (e.Button == this.zoomRectButton)
            {
                command = EMapViewerCommand.ZoomRect;
            }
            else if (e.Button == this.panButton)
            {
                command = EMapViewerCommand.Pan;
            }

            htmlViewer.ExecuteCommand(command);
        }

        /// <summary>
        /// The flag is stored and availability is recomputed at once, so the change takes effect
        /// right away. A value not listed in the switch changes no flag but still refreshes the
        /// buttons.
        /// </summary>
        public void SetButtonState(SelectBoundsViewerButton button, bool enable)
        {
            switch (button)
            {
                case SelectBoundsViewerButton.Select:
                    selectEnable = enable;
                    break;
                case SelectBoundsViewerButton.Pan:
                    panEnable = enable;
                    break;
                case SelectBoundsViewerButton.ZoomRect:
                    zoomRectEnable = enable;
                    break;
                case SelectBoundsViewerButton.ZoomIn:
                    zoomInEnable = enable;
                    break;
                case SelectBoundsViewerButton.ZoomOut:
                    zoomOutEnable = enable;
                    break;
                case SelectBoundsViewerButton.ZoomExtents:
                    zoomExtentsEnable = enable;
                    break;
                case SelectBoundsViewerButton.ZoomPrev:
                    zoomPrevEnable = enable;
                    break;
                case SelectBoundsViewerButton.ZoomNext:
                    zoomNextEnable = enable;
                    break;
            }

            UpdateControlAvailability();
        }
    }
}
