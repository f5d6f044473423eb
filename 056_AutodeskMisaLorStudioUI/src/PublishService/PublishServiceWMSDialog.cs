/*
 * Runs a three-step wizard that edits the WMS service properties of every layer a map references
 * and writes them back to those layers. The constructor parses the map definition, gathers one
 * ServiceProperties per referenced layer, and stops early if any layer grants the current user
 * less than read-write access. It then saves a flattened copy of the map as a session resource for
 * previewing and seeds default titles and geographic bounds. Each step control is built with the
 * dialog itself, which exposes the hashtable, bounds viewer and temp map through public
 * properties. ShowContent swaps steps by index; Finish validates, saves each layer's properties
 * and reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using System.Collections;
using System.Xml;
using Autodesk.MisaLor.Studio.Load.Serializer;
using System.IO;
using Autodesk.MisaLor.Studio.UI.MapEditor;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.MisaLor.Studio.UI.CoordSys;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    public partial class PublishServiceWMSDialog : Form
    {
        /// <summary>
        /// Number of wizard steps; it must match the counts of controls and titles, because
        /// ShowContent indexes both with currentStepIndex and disables Next at STEP_COUNT - 1.
        /// </summary>
        private const int STEP_COUNT = 3;

        /// <summary>
        /// Set in the constructor once a default bounds conversion yields an all-zero box; after
        /// that, the remaining layers get no default title or bounds.
        /// </summary>
        private bool isCSConversionFail;

        // the main sections of the dialog
        private WizardNavigation wizardNavigationCtrl;

        /// <summary>
        /// Preview viewer handed to the steps; its MapCoordinateSystem is the source or target
        /// system for both extent conversions.
        /// </summary>
        private SelectBoundsViewer boundsViewer;
        /// <summary>
        /// Temporary session copy of the map, not the map passed in; Finish reads its referenced
        /// resources to find the layers to update.
        /// </summary>
        private TeltaTro resourceInfo;
        /// <summary>
        /// Maps each layer resource id string to its editable ServiceProperties; the step controls
        /// and Finish all work on these same objects.
        /// </summary>
        private Hashtable serviceProperties;
        /// <summary>
        /// Snapshot of each layer's IsPublished at open time, keyed like serviceProperties, so
        /// Finish can tell a first publish from a modification.
        /// </summary>
        private Hashtable originalPublish = new Hashtable();
        private SiteExplorer siteExplorer;
        /// <summary>
        /// Newline-prefixed list of layer ids the user may not write; non-empty means the
        /// constructor stopped before building the wizard.
        /// </summary>
        private string noPermissionResource = string.Empty;

        private string mapDisplayName;
        private bool isLayerPublish;

        // dialog variables
        private int currentStepIndex;

        /// <summary>
        /// The three step controls in display order, indexed by currentStepIndex in parallel with
        /// titles; Finish reads index 2 as the properties step.
        /// </summary>
        private List<IPublishServiceWMSContent> controls;
        private List<String> titles;

        public PublishServiceWMSDialog(TeltaTro mapResource, SiteExplorer outSiteExplorer)
        {
            InitializeComponent();

            helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;

            this.siteExplorer = outSiteExplorer;

            MdfMapDefinition savedMapDef = null;
            string xml = string.Empty;

            // The map resource content is read into memory as XML text for the parser.
            using (MemoryStream stream = new MemoryStream())
            {
                mapResource.Open(stream);

                //Read Xml content
                using (StreamReader reader = new StreamReader(stream))
                {
                    xml = reader.ReadToEnd();
                    reader.Close();
                }
            }

            // Empty content or a failed parse returns before any wizard state is built, leaving
            // the hashtable, controls, titles and temp map null.
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            //Load Map Definition into MdfMapDefinition
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString(xml);

            if (parser.Succeeded)
            {
                savedMapDef = parser.Map;
            }
            else
            {
                return;
            }
            mapDisplayName = mapResource.Name;

            // other wms related properties
            ResourceInfo[] resourceRefs;
            //Get parameters from MapDefinition into ServiceParameters

            serviceProperties = new Hashtable();

            resourceRefs = mapResource.GetReferencedResources();
            if ((resourceRefs != null) && (resourceRefs.Length > 0))
            {
                for (int i = 0; i < resourceRefs.Length; i++)
                {
                    // Only LayerInfo references are considered; other referenced resource kinds
                    // are skipped.
                    LayerInfo layerResource = resourceRefs[i] as LayerInfo;
                    if (layerResource != null)
                    {
                        // The layer's ToString text is the key; later lookups by LayerResourceID
                        // and by Folder + ResourceName rely on producing the same string.
                        string resourceID = layerResource.ToString();
                        // A layer referenced more than once is checked and added only once.
                        if (!serviceProperties.ContainsKey(resourceID))
                        {
                            bool inherited;
                            Permission[] permissions;
                            layerResource.GetSecurity(out inherited, out permissions);
                            foreach (Permission permission in permissions)
                            {
                                // Only the first permission entry whose user name matches the
                                // connection's user decides; if none matches, the layer is treated
                                // as allowed.
                                if (permission.User.Name == siteExplorer.SiteConnection.UserName)
                                {
                                    // Any access other than read-write counts as denied.
                                    if (permission.ResourceAccess != Autodesk.MisaLor.Studio.Site.ResourceAccess.ReadWrite)
                                    {
                                        noPermissionResource += Environment.NewLine + resourceID;
                                    }
                                    break;
                                }
                            }

                            // This tests the accumulated list, so once one layer is denied no
                            // later layer is added either; with layers A (denied) then B, neither
                            // ends up in the hashtable.
                            if (string.IsNullOrEmpty(noPermissionResource))
                            {
                                ServiceProperties layerProperties = layerResource.GetServiceProperties();
                                serviceProperties.Add(resourceID, layerProperties);

                                //Save the original publish status
                                originalPublish.Add(resourceID, layerProperties.IsPublished);
                            }
                        }
                    }
                }
            }

            // Any denial aborts here; the collected ids stay readable through
            // NoPermissionResource.
            if (!string.IsNullOrEmpty(noPermissionResource))
            {
                return;
            }

            //Create Temp map and transfer
            MdfMapDefinition mdf = new MdfMapDefinition(savedMapDef.Name, savedMapDef.CoordinateSystem);
            // The preview copy keeps the saved map's name, coordinate system, background, extents
            // and metadata.
            mdf.BackgroundColor = savedMapDef.BackgroundColor;
            mdf.Extents = savedMapDef.Extents;
            mdf.Metadata = savedMapDef.Metadata;

            // Each layer is flattened out of its group, listed in the legend under its resource id
            // and made unselectable.
            foreach (MdfMapLayer mapLayer in savedMapDef.Layers)
            {
                MdfMapLayer targetLayer = new MdfMapLayer(mapLayer.Name, mapLayer.LayerResourceID);
                targetLayer.Group = null;
                targetLayer.ShowInLegend = true;
                targetLayer.LegendLabel = mapLayer.LayerResourceID;
                targetLayer.Selectable = false;

                ServiceProperties sp = serviceProperties[mapLayer.LayerResourceID] as ServiceProperties;
                // Visibility mirrors the publish flag, so the preview initially shows only layers
                // that are already published.
                targetLayer.Visible = sp.IsPublished;

                mdf.Layers.Add(targetLayer);
            }

            //Also add BaseMap Layer to map
            foreach (MdfBaseMapLayerGroup mapLayerGroup in savedMapDef.BaseMapLayerGroups)
            {
                // Base map layers become ordinary top-level layers with the same settings, so they
                // appear in the preview alongside the others.
                foreach (MdfBaseMapLayer baseLayer in mapLayerGroup.BaseMapLayers)
                {
                    MdfMapLayer targetLayer = new MdfMapLayer(baseLayer.Name, baseLayer.LayerResourceID);
                    targetLayer.Group = null;
                    targetLayer.ShowInLegend = true;
                    targetLayer.LegendLabel = baseLayer.LayerResourceID;
                    targetLayer.Selectable = false;

                    ServiceProperties sp = serviceProperties[baseLayer.LayerResourceID] as ServiceProperties;
                    targetLayer.Visible = sp.IsPublished;

                    mdf.Layers.Add(targetLayer);
                }
            }

            //If there has watermark, we need to copy it to the temp resourceInfo for saving
            //the resource reference data.
            foreach (MdfWatermarkInstance w in savedMapDef.Watermarks)
            {
                mdf.Watermarks.Add(w.Clone());
            }

            //Save into temprory map
            TeltaTro tempMI_ = MisaLorStudio.GetInstance().SiteConnection.NewSessionResourceInfo(ResourceType.MapDefinition) as TeltaTro;
            // Saving into a new session resource means the wizard previews and edits a copy; the
            // map passed in is not rewritten by this class.
            MapEditor.MapEditor.SaveMap(mdf, tempMI_);

            this.resourceInfo = tempMI_;

            wizardNavigationCtrl = new WizardNavigation();
            List<string> displayItemTitles = new List<string>();
            displayItemTitles.Add(LocalizedStrings.GetString("PublishService.SelectLayers"));
            displayItemTitles.Add(LocalizedStrings.GetString("PublishService.SelectCRS"));
            displayItemTitles.Add(LocalizedStrings.GetString("PublishService.DefineProperties"));
            wizardNavigationCtrl.DisplayItems = displayItemTitles;
            wizardNavigationCtrl.Dock = DockStyle.Fill;

            boundsViewer = new SelectBoundsViewer();
            boundsViewer.Dock = DockStyle.Fill;
            boundsViewer.MapResource = resourceInfo;
            boundsViewer.SetButtonState(SelectBoundsViewerButton.Select, false);

            string[] keys = new string[serviceProperties.Keys.Count];
            serviceProperties.Keys.CopyTo(keys, 0);

            // boundsViewer must exist before this loop, because GetTransferedEPSGExtent reads its
            // MapCoordinateSystem.
            for (int i = 0; i < keys.Length; i++)
            {
                // After one failed conversion the remaining layers are left untouched, so the
                // error box appears at most once: with three untitled layers, a failure on the
                // first leaves the second and third without title or bounds.
                if (IsCSConversionFail == false)
                {
                    ServiceProperties sp = serviceProperties[keys[i]] as ServiceProperties;
                    // Only layers without a title get defaults; titled layers keep their saved
                    // bounds as well.
                    if (String.IsNullOrEmpty(sp.Title))
                    {
                        sp.Title = ResourcePath.GetBaseNameWithoutExtension(keys[i]);

                        //Set default value
                        SRS srs = new SRS();
                        // Default bounds are the map extents converted into EPSG 4326.
                        srs.EPSGCode = "4326";
                        MdfBox2D extent = savedMapDef.Extents;
                        // Passing true selects the initial-setup wording if the conversion fails.
                        MdfBox2D convertEPSGExtent = GetTransferedEPSGExtent(extent, srs.EPSGCode, true);

                        srs.minx = convertEPSGExtent.MinX;
                        srs.miny = convertEPSGExtent.MinY;
                        srs.maxx = convertEPSGExtent.MaxX;
                        srs.maxy = convertEPSGExtent.MaxY;
                        // GetTransferedEPSGExtent returns 0,0,0,0 when its conversion throws,
                        // which is what this test detects; the zero box is still stored below.
                        if ((convertEPSGExtent.MinX == 0) && (convertEPSGExtent.MinY == 0) && (convertEPSGExtent.MaxX == 0) && (convertEPSGExtent.MaxY == 0))
                        {
                            isCSConversionFail = true;
                        }

                        sp.Bounds = ServiceProperties.GetBoundsXML(srs, false);
                    }
                }
            }

            // Set initial state
            currentStepIndex = 0;
            controls = new List<IPublishServiceWMSContent>();
            // Each step control is handed the dialog so it can reach the shared state through the
            // public properties.
            PublishServiceWMSLayerChoose layer = new PublishServiceWMSLayerChoose(this);
            PublishServiceWMSCRS crs = new PublishServiceWMSCRS(this);
            PublishServiceWMSProperties properties = new PublishServiceWMSProperties(this);

            controls.Add(layer);
            controls.Add(crs);
            controls.Add(properties);

            titles = new List<string>();
            // Window titles, one per step, in the same order as controls.
            titles.Add(LocalizedStrings.GetString("PublishWMSDialogTitleChooseLayer"));
            titles.Add(LocalizedStrings.GetString("PublishWMSDialogTitleCRS"));
            titles.Add(LocalizedStrings.GetString("PublishWMSDialogTitleProperties"));
        }

        #region properties

        public bool IsCSConversionFail
        {
            get { return isCSConversionFail; }
        }

        public string NoPermissionResource
        {
            get { return noPermissionResource; }
        }

        public WizardNavigation WizardNavigationCtrl
        {
            get { return wizardNavigationCtrl; }
        }

        public SelectBoundsViewer SelectBoundsViewerCtrl
        {
            get { return boundsViewer; }
        }

        public TeltaTro Resource
        {
            get { return resourceInfo; }
        }

        /// <summary>
        /// Returns the live hashtable, not a copy; edits made through it are what Finish saves.
        /// </summary>
        public Hashtable WMSServiceProperties
        {
            get { return serviceProperties; }
        }

        public SiteExplorer SiteExplorer
        {
            get { return siteExplorer; }
        }

        public string MapDisplayName
        {
            get { return mapDisplayName; }
        }

        public bool IsLayerPublish
        {
            get { return isLayerPublish; }
            set
            {
                isLayerPublish = value;
            }
        }

        public HelpProvider HelpProvider
        {
            get { return helpProvider; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Replaces the content panel with the current step, lets the step refresh itself through
        /// NavigateToCurrent, and resets the preview and its drawn rectangle.
        /// </summary>
        public void ShowContent()
        {
            panelContent.Controls.Clear();
            IPublishServiceWMSContent nextControl = controls[currentStepIndex];
            nextControl.NavigateToCurrent();
            boundsViewer.ReloadPreview();
            boundsViewer.ClearRect();

            UserControl content = nextControl as UserControl;
            content.Dock = DockStyle.Fill;
            panelContent.Controls.Add(content);

            // Back is disabled on step 0 and Next on the last step, which keeps currentStepIndex
            // within 0 to STEP_COUNT - 1 for the Back and Next handlers.
            if (currentStepIndex == 0)
            {
                buttonBack.Enabled = false;
            }
            else
            {
                buttonBack.Enabled = true;
            }
            if (currentStepIndex == (STEP_COUNT - 1))
            {
                buttonNext.Enabled = false;
            }
            else
            {
                buttonNext.Enabled = true;
            }
            this.Text = titles[currentStepIndex];

            #region HelpProvider for Wizard

            string helpKeyword = string.Empty;

            // The form-level help keyword follows the step, so help requested on the form points
            // to the visible step's page.
            switch (currentStepIndex)
            {
                case 0:
                    helpKeyword = "HelpID_PublishWMS_ChooseLayer.htm.htm";
                    break;
                case 1:
                    helpKeyword = "HelpID_PublishWMS_CRS.htm";
                    break;
                case 2:
                    helpKeyword = "HelpID_PublishWMS_Properties.htm";
                    break;
                default:
                    break;
            }
            helpProvider.SetHelpKeyword(this, helpKeyword);

            #endregion
        }

        #endregion

        #region event handler

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Back is disabled at step 0, so the index never drops below zero.
            currentStepIndex--;
            ShowContent();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Next is disabled on the last step, so the index never exceeds STEP_COUNT - 1.
            currentStepIndex++;
            ShowContent();
        }

        private void buttonFinish_Click(object sender, EventArgs e)
        {
            //Validate all selected layers must have title
            string[] keys = new string[serviceProperties.Keys.Count];
            serviceProperties.Keys.CopyTo(keys, 0);

            foreach (string key in keys)
            {
                ServiceProperties sp = serviceProperties[key] as ServiceProperties;
                // Stops at the first published layer with an empty title; unpublished layers may
                // stay untitled.
                if (sp.IsPublished && string.IsNullOrEmpty(sp.Title))
                {
                    MessageBox.Show(LocalizedStrings.GetString("PublishServiceMissingFieldMsg"),
                                    LocalizedStrings.GetString("PublishServiceMissingFieldTitle"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    return;
                }
            }

            //Save Service Properties to Layer
            try
            {
                // Layers are found through the temp map's references and looked up by Folder +
                // ResourceName, which must equal the ToString key built in the constructor.
                ResourceInfo[] resourceRefs = resourceInfo.GetReferencedResources();
                List<LayerInfo> savedLayerList = new List<LayerInfo>();
                bool isNewPublish = false;
                foreach (ResourceInfo res in resourceRefs)
                {
                    LayerInfo layerResource = res as LayerInfo;
                    if (layerResource != null)
                    {
                        ServiceProperties sp = serviceProperties[layerResource.Folder + layerResource.ResourceName] as ServiceProperties;
                        // Every referenced layer gets its properties written, published or not;
                        // only published ones are collected for the watermark step.
                        layerResource.SetServiceProperties(sp);

                        if (sp.IsPublished)
                        {
                            savedLayerList.Add(layerResource);
                        }

                        // isNewPublish turns true when any layer was unpublished at open time and
                        // is published now: with original {A: false, B: true} and final {A: true,
                        // B: true} the first-publish message is shown, while only unpublishing B
                        // gives the modification message.
                        if (!isNewPublish)
                        {
                            if (!(bool)(originalPublish[layerResource.Folder + layerResource.ResourceName]) && (sp.IsPublished))
                            {
                                isNewPublish = true;
                            }
                        }
                    }
                }

                //Save watermark to original map (this is temp, so need to reflect on original map)
                if ((controls[2] as PublishServiceWMSProperties).IsAddWatermark)
                {
                    // Passes the temp map, the published layers and WMS usage to WatermarkUtil,
                    // only when the properties step asks for watermarks.
                    WatermarkUtil.CopyWatermarkInstances(resourceInfo, savedLayerList, Usage.WMS);
                }

                string title = string.Empty;
                string message = string.Empty;
                if (isNewPublish)
                {
                    title = LocalizedStrings.GetString("PublishServiceWMSSuccessTitle");
                    message = string.Format(LocalizedStrings.GetString("PublishServiceWMSSuccessMsg"), this.mapDisplayName);
                }
                else
                {
                    title = LocalizedStrings.GetString("PublishServiceWMSSuccessModifyTitle");
                    message = string.Format(LocalizedStrings.GetString("PublishServiceWMSSuccessModifyMsg"), this.mapDisplayName);
                }

                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Setting OK before Close lets FormClosing skip the lose-changes prompt.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failure while saving shows the error and leaves the dialog open with
                // DialogResult unchanged, so the user can retry; nothing saved earlier in the loop
                // is undone here.
                string title = LocalizedStrings.GetString("PublishServiceWMSFailTitle");
                string message = string.Format(LocalizedStrings.GetString("PublishServiceWMSFailMsg"), this.mapDisplayName, ex.Message);
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void PublishServiceWMSDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close other than a successful Finish or an already confirmed discard asks first.
            if (DialogResult != DialogResult.OK && DialogResult != DialogResult.No)
            {
                string message = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.WMSLoseChange");
                string title = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.LoseChangeTitle");
                // Yes records the discard as DialogResult.No and lets the close proceed; No
                // cancels the close and keeps the edits.
                if (MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.DialogResult = DialogResult.No;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Simulates an F1 keypress so the HelpProvider handles it as an ordinary help request.
            SendKeys.Send("{F1}");
        }

        /// <summary>
        /// Builds a transform from the viewer's coordinate system text to the WKT for the EPSG code
        /// and converts the box; on any exception it shows an error and returns 0,0,0,0, which the
        /// constructor treats as failure.
        /// </summary>
        public MdfBox2D GetTransferedEPSGExtent(MdfBox2D mapExtent, string destEPSGCode, bool initial)
        {
            MdfBox2D convertEPSGExtent = new MdfBox2D(0, 0, 0, 0);
            try
            {
                string EPSGSource = SelectBoundsViewerCtrl.MapCoordinateSystem;
                MapCoordinateSystem mapCS_Source = new MapCoordinateSystem(EPSGSource);

                string EPSGTarget = CoordSysUtils.EPSGCodeToWkt(destEPSGCode);
                MapCoordinateSystem mapCS_Target = new MapCoordinateSystem(EPSGTarget);

                MapCoordinateSystemTransform trans = new MapCoordinateSystemTransform(
                    mapCS_Source, mapCS_Target
                );

                Box2D originBox = new Box2D(
                    mapExtent.MinX, 
                    mapExtent.MinY,
                    mapExtent.MaxX,
                    mapExtent.MaxY
                );
                Box2D converted = trans.Transform(originBox);

                convertEPSGExtent = new MdfBox2D(converted.MinX, converted.MinY, converted.MaxX, converted.MaxY);
            }
            catch (Exception)
            {
                string message = String.Empty;
                // initial picks between the setup-time message and the message for a later change.
                if (initial == true)
                {
                    message = String.Format(LocalizedStrings.GetString("PublishServiceWMS.CSConvertFailInitialMsg"), destEPSGCode);
                }
                else
                {
                    message = String.Format(LocalizedStrings.GetString("PublishServiceWMS.CSConvertFailMsg"), destEPSGCode);
                }

                string title = LocalizedStrings.GetString("PublishServiceWMS.CSConvertFailTitle");
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return convertEPSGExtent;
        }

        /// <summary>
        /// Inverse of GetTransferedEPSGExtent: converts an EPSG box back into the map's coordinate
        /// system; failure shows a warning rather than an error and also returns 0,0,0,0.
        /// </summary>
        public MdfBox2D GetTransferredMapExtent(MdfBox2D epsgExtent, string epsgCode)
        {
            MdfBox2D convertBack = new MdfBox2D(0, 0, 0, 0);
            try
            {
                string EPSGSource = CoordSysUtils.EPSGCodeToWkt(epsgCode);
                MapCoordinateSystem mapCS_Source = new MapCoordinateSystem(EPSGSource);

                string EPSGTarget = SelectBoundsViewerCtrl.MapCoordinateSystem;
                MapCoordinateSystem mapCS_Target = new MapCoordinateSystem(EPSGTarget);

                MapCoordinateSystemTransform trans = new MapCoordinateSystemTransform(
                    mapCS_Source, mapCS_Target
                );
                Box2D originBox = new Box2D(
                    epsgExtent.MinX,
                    epsgExtent.MinY,
                    epsgExtent.MaxX,
                    epsgExtent.MaxY
                );
                Box2D converted = trans.Transform(originBox);

                convertBack = new MdfBox2D(converted.MinX, converted.MinY, converted.MaxX, converted.MaxY);
            }
            catch (Exception)
            {
                string message = string.Format(LocalizedStrings.GetString("PublishServiceWMS.CSBackFailMsg"), epsgCode);
                string title = LocalizedStrings.GetString("PublishServiceWMS.CSConvertFailTitle");
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return convertBack;
        }

        /// <summary>
        /// Writes the same bounds XML to every layer in the hashtable, published or not, replacing
        /// per-layer bounds such as the constructor's defaults.
        /// </summary>
        public void SetWMSServerProperties(string boundsXML)
        {
            //Set all publish layer to same bounds
            string[] keys = new string[serviceProperties.Count];
            serviceProperties.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                ServiceProperties sp = serviceProperties[key] as ServiceProperties;
                sp.Bounds = boundsXML;
            }
        }

        private void PublishServiceWMSDialog_Load(object sender, EventArgs e)
        {
            // The first step is shown on Load, once the form and its controls exist.
            ShowContent();
        }

        /// <summary>
        /// With false, Esc no longer triggers Cancel; clicking the Cancel button still works.
        /// </summary>
        public void SetCancelButtonRespond(bool isRespond)
        {
            if (isRespond == true) 
                this.CancelButton = buttonCancel;
            else
                this.CancelButton = null;
        }
    }
}
