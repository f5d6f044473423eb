/*
 * Generates a map's list of finite display scales as a geometric series between a nearest and a
 * farthest zoom with a chosen count, and reports which layers' scale ranges that list misses.
 * Assigning MapDefInfo subscribes to the map's scale, layer and base map layer group collections;
 * changes there refresh a per-layer cache of scale ranges and then the text boxes, scale list and
 * messages. Typing in the boxes only previews a list. The map itself changes through undoable
 * commands, which the boxes are registered with on the first idle tick after a command handler is
 * found, and through two link labels that take the current map editor zoom. Each command snapshots
 * the scale collection on its first run and rewrites it through CalculateAndApplyScales, which
 * holds SuspendUpdates so the controls refresh once; Undo puts the snapshot back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// The link labels expect a MapEditor among this control's ancestors, found by GetMapEditor,
    /// and the text boxes expect a CommandHandler reachable through
    /// CommandHandler.FindCommandHandler.
    /// </summary>
    [ToolboxItem(false)]
    public class BaseMapScales : UserControl
    {
        private System.Windows.Forms.GroupBox groupBoxScales;
        private System.Windows.Forms.Label labelCreateAListOfEvenlySpacedScales;
        private System.Windows.Forms.Label labelGeneratedScaleList;
        private System.Windows.Forms.Label labelMessages;
        private System.Windows.Forms.Panel panelScaleEdit;
        private System.Windows.Forms.Panel panelScaleList;
        private System.Windows.Forms.Panel panelMessages;
        private System.Windows.Forms.Label labelNearestZoomIn;
        private System.Windows.Forms.TextBox textBoxNearestZoomIn;
        private System.Windows.Forms.LinkLabel linkLabelNearestZoomIn;
        private System.Windows.Forms.Label labelFarthestZoomOut;
        private System.Windows.Forms.TextBox textBoxFarthestZoomOut;
        private System.Windows.Forms.LinkLabel linkLabelFarthestZoomOut;
        private System.Windows.Forms.Label labelTotalNumberOfScales;
        private System.Windows.Forms.TextBox textBoxTotalNumberOfScales;
        private System.Windows.Forms.TextBox textBoxMessages;
        private System.Windows.Forms.ListView listViewScaleList;
        private System.Windows.Forms.ColumnHeader columnHeaderScales;
        private System.Windows.Forms.ColumnHeader columnHeaderDummy;

        // Class used to store/retrieve scale ranges for all layers
        Dictionary<MdfBaseMapLayer, ArrayList>  scaleRanges;

        // Initialize with NaN to distinguish initial value from a calculated scale of 0
        private double lastStartScale; // used only to preserve nearest zoom so that it does stay the same when generating scales

        public BaseMapScales()
        {
            InitializeComponent();

            scaleRanges = new Dictionary<MdfBaseMapLayer, ArrayList>();
            lastStartScale = double.NaN;

            // The Idle subscription defers RegisterControls until a command handler can be found
            // above this control; Application_Idle drops the subscription once that succeeds.
            Application.Idle += new EventHandler(Application_Idle);
        }

        protected override void Dispose(bool disposing)
        {
            // Removing the handler here covers the case where no command handler was ever found,
            // so idle ticks would otherwise keep reaching a disposed control; removing a handler
            // that is not attached has no effect.
            Application.Idle -= new EventHandler(Application_Idle);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three stacked panels in one group box: the edit boxes, the generated list and the
        /// read-only message box. Layout and text come from the control's resources, and all three
        /// edit boxes share textBox_TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseMapScales));
            this.groupBoxScales = new System.Windows.Forms.GroupBox();
            this.panelScaleEdit = new System.Windows.Forms.Panel();
            this.textBoxTotalNumberOfScales = new System.Windows.Forms.TextBox();
            this.labelTotalNumberOfScales = new System.Windows.Forms.Label();
            this.linkLabelFarthestZoomOut = new System.Windows.Forms.LinkLabel();
            this.textBoxFarthestZoomOut = new System.Windows.Forms.TextBox();
            this.labelFarthestZoomOut = new System.Windows.Forms.Label();
            this.linkLabelNearestZoomIn = new System.Windows.Forms.LinkLabel();
            this.textBoxNearestZoomIn = new System.Windows.Forms.TextBox();
            this.labelNearestZoomIn = new System.Windows.Forms.Label();
            this.labelCreateAListOfEvenlySpacedScales = new System.Windows.Forms.Label();
            this.panelScaleList = new System.Windows.Forms.Panel();
            this.listViewScaleList = new System.Windows.Forms.ListView();
            this.columnHeaderDummy = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderScales = new System.Windows.Forms.ColumnHeader();
            this.labelGeneratedScaleList = new System.Windows.Forms.Label();
            this.panelMessages = new System.Windows.Forms.Panel();
            this.textBoxMessages = new System.Windows.Forms.TextBox();
            this.labelMessages = new System.Windows.Forms.Label();
            this.groupBoxScales.SuspendLayout();
            this.panelScaleEdit.SuspendLayout();
            this.panelScaleList.SuspendLayout();
            this.panelMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxScales
            // 
            resources.ApplyResources(this.groupBoxScales, "groupBoxScales");
            this.groupBoxScales.Controls.Add(this.panelScaleEdit);
            this.groupBoxScales.Controls.Add(this.panelScaleList);
            this.groupBoxScales.Controls.Add(this.panelMessages);
            this.groupBoxScales.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxScales.Name = "groupBoxScales";
            this.groupBoxScales.TabStop = false;
            // 
            // panelScaleEdit
            // 
            resources.ApplyResources(this.panelScaleEdit, "panelScaleEdit");
            this.panelScaleEdit.Controls.Add(this.textBoxTotalNumberOfScales);
            this.panelScaleEdit.Controls.Add(this.labelTotalNumberOfScales);
            this.panelScaleEdit.Controls.Add(this.linkLabelFarthestZoomOut);
            this.panelScaleEdit.Controls.Add(this.textBoxFarthestZoomOut);
            this.panelScaleEdit.Controls.Add(this.labelFarthestZoomOut);
            this.panelScaleEdit.Controls.Add(this.linkLabelNearestZoomIn);
            this.panelScaleEdit.Controls.Add(this.textBoxNearestZoomIn);
            this.panelScaleEdit.Controls.Add(this.labelNearestZoomIn);
            this.panelScaleEdit.Controls.Add(this.labelCreateAListOfEvenlySpacedScales);
            this.panelScaleEdit.Name = "panelScaleEdit";
            // 
            // textBoxTotalNumberOfScales
            // 
            resources.ApplyResources(this.textBoxTotalNumberOfScales, "textBoxTotalNumberOfScales");
            this.textBoxTotalNumberOfScales.Name = "textBoxTotalNumberOfScales";
            this.textBoxTotalNumberOfScales.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelTotalNumberOfScales
            // 
            resources.ApplyResources(this.labelTotalNumberOfScales, "labelTotalNumberOfScales");
            this.labelTotalNumberOfScales.Name = "labelTotalNumberOfScales";
            // 
            // linkLabelFarthestZoomOut
            // 
            this.linkLabelFarthestZoomOut.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelFarthestZoomOut, "linkLabelFarthestZoomOut");
            this.linkLabelFarthestZoomOut.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelFarthestZoomOut.Name = "linkLabelFarthestZoomOut";
            this.linkLabelFarthestZoomOut.TabStop = true;
            this.linkLabelFarthestZoomOut.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelFarthestZoomOut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFarthestZoomOut_LinkClicked);
            // 
            // textBoxFarthestZoomOut
            // 
            resources.ApplyResources(this.textBoxFarthestZoomOut, "textBoxFarthestZoomOut");
            this.textBoxFarthestZoomOut.Name = "textBoxFarthestZoomOut";
            this.textBoxFarthestZoomOut.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelFarthestZoomOut
            // 
            resources.ApplyResources(this.labelFarthestZoomOut, "labelFarthestZoomOut");
            this.labelFarthestZoomOut.Name = "labelFarthestZoomOut";
            // 
            // linkLabelNearestZoomIn
            // 
            this.linkLabelNearestZoomIn.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelNearestZoomIn, "linkLabelNearestZoomIn");
            this.linkLabelNearestZoomIn.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelNearestZoomIn.Name = "linkLabelNearestZoomIn";
            this.linkLabelNearestZoomIn.TabStop = true;
            this.linkLabelNearestZoomIn.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelNearestZoomIn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUseCurrentMapZoomNearest_LinkClicked);
            // 
            // textBoxNearestZoomIn
            // 
            resources.ApplyResources(this.textBoxNearestZoomIn, "textBoxNearestZoomIn");
            this.textBoxNearestZoomIn.Name = "textBoxNearestZoomIn";
            this.textBoxNearestZoomIn.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelNearestZoomIn
            // 
            resources.ApplyResources(this.labelNearestZoomIn, "labelNearestZoomIn");
            this.labelNearestZoomIn.Name = "labelNearestZoomIn";
            // 
            // labelCreateAListOfEvenlySpacedScales
            // 
            resources.ApplyResources(this.labelCreateAListOfEvenlySpacedScales, "labelCreateAListOfEvenlySpacedScales");
            this.labelCreateAListOfEvenlySpacedScales.Name = "labelCreateAListOfEvenlySpacedScales";
            // 
            // panelScaleList
            // 
            resources.ApplyResources(this.panelScaleList, "panelScaleList");
            this.panelScaleList.Controls.Add(this.listViewScaleList);
            this.panelScaleList.Controls.Add(this.labelGeneratedScaleList);
            this.panelScaleList.Name = "panelScaleList";
            // 
            // listViewScaleList
            // 
            resources.ApplyResources(this.listViewScaleList, "listViewScaleList");
            this.listViewScaleList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDummy,
            this.columnHeaderScales});
            this.listViewScaleList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewScaleList.HideSelection = false;
            this.listViewScaleList.MultiSelect = false;
            this.listViewScaleList.Name = "listViewScaleList";
            this.listViewScaleList.TabStop = false;
            this.listViewScaleList.UseCompatibleStateImageBehavior = false;
            this.listViewScaleList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderDummy
            // 
            resources.ApplyResources(this.columnHeaderDummy, "columnHeaderDummy");
            // 
            // columnHeaderScales
            // 
            resources.ApplyResources(this.columnHeaderScales, "columnHeaderScales");
            // 
            // labelGeneratedScaleList
            // 
            resources.ApplyResources(this.labelGeneratedScaleList, "labelGeneratedScaleList");
            this.labelGeneratedScaleList.Name = "labelGeneratedScaleList";
            // 
            // panelMessages
            // 
            resources.ApplyResources(this.panelMessages, "panelMessages");
            this.panelMessages.Controls.Add(this.textBoxMessages);
            this.panelMessages.Controls.Add(this.labelMessages);
            this.panelMessages.Name = "panelMessages";
            // 
            // textBoxMessages
            // 
            resources.ApplyResources(this.textBoxMessages, "textBoxMessages");
            this.textBoxMessages.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxMessages.Name = "textBoxMessages";
            this.textBoxMessages.ReadOnly = true;
            this.textBoxMessages.TabStop = false;
            // 
            // labelMessages
            // 
            resources.ApplyResources(this.labelMessages, "labelMessages");
            this.labelMessages.Name = "labelMessages";
            // 
            // BaseMapScales
            // 
            this.Controls.Add(this.groupBoxScales);
            this.Name = "BaseMapScales";
            resources.ApplyResources(this, "$this");
            this.groupBoxScales.ResumeLayout(false);
            this.panelScaleEdit.ResumeLayout(false);
            this.panelScaleEdit.PerformLayout();
            this.panelScaleList.ResumeLayout(false);
            this.panelScaleList.PerformLayout();
            this.panelMessages.ResumeLayout(false);
            this.panelMessages.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The map whose display scales are edited; it is replaced only through the MapDefInfo
        /// setter so that event subscriptions follow it.
        /// </summary>
        MapDefInfo  mapDefInfo;
        public MapDefInfo MapDefInfo
        {
            get { return mapDefInfo; }
            set
            {
                // If there was an existing object then remove event handler
                if (mapDefInfo != null && mapDefInfo.Map != null)
                {
                    // Handlers are removed with new delegate instances; delegate equality compares
                    // target and method, so these match the ones added below.
                    mapDefInfo.Map.FiniteDisplayScales.CollectionChanged -= new MDFCollectionChangedEventHandler(FiniteDisplayScales_CollectionChanged);
                    mapDefInfo.Map.Layers.CollectionChanged -= new MDFCollectionChangedEventHandler(Layers_CollectionChanged);
                    mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged -= new MDFCollectionChangedEventHandler(BaseMapLayerGroups_CollectionChanged);
                    // Each group's layer collection was subscribed on its own, so it must be
                    // unsubscribed on its own; groups added later are handled by
                    // BaseMapLayerGroups_CollectionChanged.
                    foreach (MdfBaseMapLayerGroup baseMapLayerGroup in mapDefInfo.Map.BaseMapLayerGroups)
                        baseMapLayerGroup.BaseMapLayers.CollectionChanged -= new MDFCollectionChangedEventHandler(Layers_CollectionChanged);
                }

                mapDefInfo = value;

                // update event handlers
                if (mapDefInfo != null && mapDefInfo.Map != null)
                {
                    mapDefInfo.Map.FiniteDisplayScales.CollectionChanged += new MDFCollectionChangedEventHandler(FiniteDisplayScales_CollectionChanged);
                    mapDefInfo.Map.Layers.CollectionChanged += new MDFCollectionChangedEventHandler(Layers_CollectionChanged);
                    mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(BaseMapLayerGroups_CollectionChanged);
                    foreach (MdfBaseMapLayerGroup baseMapLayerGroup in mapDefInfo.Map.BaseMapLayerGroups)
                        baseMapLayerGroup.BaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(Layers_CollectionChanged);
                    // Fills the scale range cache before UpdateProperties, whose coverage summary
                    // reads it.
                    UpdateScaleRanges();
                }

                // properties have likely changed
                UpdateProperties();
            }
        }


        /// <summary>
        /// Called when base map layer groups are added or removed
        /// </summary>
        void BaseMapLayerGroups_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            MdfBaseMapLayerGroup baseMapLayerGroup = pArgs.Element as MdfBaseMapLayerGroup;
            // Keeps per-group subscriptions in step with the group list; other change kinds are
            // ignored. The cached ranges are refreshed later, when the group's layer collection or
            // the map layers raise their own events.
            if (pArgs.Change == MdfCollectionChange.Remove)
            {
                // If layer group removed then remove event handler
                baseMapLayerGroup.BaseMapLayers.CollectionChanged -= new MDFCollectionChangedEventHandler(Layers_CollectionChanged);
            }
            else if (pArgs.Change == MdfCollectionChange.Add)
            {
                baseMapLayerGroup.BaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(Layers_CollectionChanged);
            }
        }

        /// <summary>
        /// Any layer added to or removed from the map or a base map layer group recomputes the
        /// cached ranges first, since the coverage summary built by UpdateProperties depends on
        /// them.
        /// </summary>
        void Layers_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            UpdateScaleRanges();
            UpdateProperties();
        }

        /// <summary>
        /// A change to the scale list needs no range refresh, only the boxes, list and summary.
        /// </summary>
        void FiniteDisplayScales_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Builds the count line, the zoom factor between the first two scales, then the coverage
        /// report. With a geometric list every neighbouring pair has about the same ratio, so the
        /// first pair stands for all.
        /// </summary>
        private void DisplaySummaryMessage(double[] scales)
        {
            string message = string.Empty;

            // total number of scales created
            if (scales.Length == 1)
                message += LocalizedStrings.GetString("BaseMapScales.ScalesCreatedSingular");
            else
                message += string.Format(LocalizedStrings.GetString("BaseMapScales.ScalesCreated"), scales.Length.ToString());

            message += Environment.NewLine;

            // zoom factor
            if (scales.Length > 1 && scales[1] != 0)
            {
                // For 1000, 2000, 4000, 8000, 16000 this gives 2000 / 1000 = 2. A single scale has
                // no second entry, so the line is omitted.
                double zoomFactor = scales[1] / scales[0];
                message += string.Format(LocalizedStrings.GetString("BaseMapScales.ZoomFactor"), zoomFactor.ToString()) + Environment.NewLine;
            }
            message += CheckLayersCoveredByScales(scales);

            textBoxMessages.Text = message;
        }

        /// <summary>
        /// A layer counts as covered only when each of its cached ranges contains at least one of
        /// the scales. Layers with no ranges are never cached, so they appear in neither count. For
        /// example, with scales 1000 and 2000 and a layer with ranges 0–5000 and 5000–50000, if
        /// Contains rejects both scales for the second range, the layer is reported with both
        /// ranges listed.
        /// </summary>
        private string CheckLayersCoveredByScales(double[] scales)
        {
            string message = string.Empty;

            int numLayersCovered = 0;
            int numLayersNotCovered = 0;

            string badLayers = string.Empty;
            foreach (MdfBaseMapLayer baseMapLayer in scaleRanges.Keys)
            {
                bool layerOK = true;

                ArrayList layerRanges = scaleRanges[baseMapLayer];
                foreach(ScaleRange layerRange in layerRanges)
                {
                    bool contained = false;
                    foreach (double scale in scales)
                    {
                        double currScale = (double)scale;
                        if (layerRange.Contains(currScale))
                        {
                            contained = true;
                            break;
                        }
                    }
                    // One range with no scale in it is enough to mark the layer as not covered;
                    // its remaining ranges are not checked.
                    if (!contained)
                    {
                        layerOK = false;
                        break;
                    }
                }

                if (layerOK)
                {
                    numLayersCovered++;
                }
                else
                {
                    numLayersNotCovered++;
                    // Map layers and base map layers get different wording, chosen by the runtime
                    // type of the key.
                    if (baseMapLayer is MdfMapLayer)
                        badLayers += string.Format(LocalizedStrings.GetString("BaseMapScales.BadLayer"), baseMapLayer.Name);
                    else
                        badLayers += string.Format(LocalizedStrings.GetString("BaseMapScales.BadBaseLayer"), baseMapLayer.Name);
                                                
                    // Every range of a failing layer is printed, not only the ones missing a
                    // scale.
                    foreach (ScaleRange layerRange in layerRanges)
                    {
                        badLayers += string.Format(LocalizedStrings.GetString("BaseMapScales.ScaleRange"), layerRange.MinScale.ToString(), layerRange.MaxScale.ToString());
                    }
                    badLayers += Environment.NewLine;
                }
            }

            // say bad layers if they exist
            message = string.Empty;
            // When every cached layer is covered, the counts are not shown at all.
            if (numLayersNotCovered == 0)
            {
                message += LocalizedStrings.GetString("BaseMapScales.AllLayersFullyCovered");
            }
            else
            {
                if (numLayersCovered == 1)
                    message += LocalizedStrings.GetString("BaseMapScales.FullyCoveredLayersSingular");
                else                    
                    message += string.Format(LocalizedStrings.GetString("BaseMapScales.FullyCoveredLayers"), numLayersCovered.ToString());

                message += Environment.NewLine + Environment.NewLine;

                if (numLayersNotCovered == 1)
                    message += LocalizedStrings.GetString("BaseMapScales.NonCoveredLayersSingular");
                else
                    message += string.Format(LocalizedStrings.GetString("BaseMapScales.NonCoveredLayers"), numLayersNotCovered.ToString());

                message += Environment.NewLine;
                message += badLayers;
            }

            return message;
        }

        /// <summary>
        /// Used when the list comes from the map's stored scales; textBox_TextChanged fills the
        /// list itself for previews and leaves the column width unchanged.
        /// </summary>
        private void UpdateScalesList(double[] scales)
        {
            listViewScaleList.SuspendLayout();
            listViewScaleList.Items.Clear();
            for (int i = 0; i < scales.Length; i++)
            {
                ListViewItem item = new ListViewItem();
                // The item's own text fills the first, empty column; this sub item puts the scale
                // into the second column.
                item.SubItems.Add(scales[i].ToString());
                listViewScaleList.Items.Add(item);
            }

            // change column width if scroll bar will be drawn
            if (listViewScaleList.Items.Count > 11)
            {
                listViewScaleList.Columns[1].Width = 144;
            }
            else
            {
                listViewScaleList.Columns[1].Width = 160;
            }
            listViewScaleList.ResumeLayout();
        }

        /// <summary>
        /// suspendUpdates blocks UpdateProperties during batch edits; registered records that the
        /// boxes were handed to the command handler; enableScaleLinks is the extra condition under
        /// which the two link labels become enabled.
        /// </summary>
        bool  suspendUpdates;
        bool  registered;
        bool  enableScaleLinks;

        /// <summary>
        /// Set and get the suspend flag.  When this flag is set to false,
        /// UpdateProperties() is called.
        /// </summary>
        private bool SuspendUpdates
        {
            get { return suspendUpdates; }
            set 
            { 
                // Setting false refreshes once after the batch, catching up on every collection
                // event that was ignored while suspended.
                suspendUpdates = value;
                if (! value)
                    UpdateProperties();
            }
        }

        /// <summary>
        /// Copies the map's scales into the controls: nearest zoom is the first scale, farthest
        /// zoom the last, and the count is the collection size. Does nothing while suspended or
        /// without a map. Changing a box's text raises TextChanged, so textBox_TextChanged
        /// recomputes a preview unless the command handler is executing.
        /// </summary>
        private void UpdateProperties()
        {
            MdfDisplayScale firstScale;
            MdfDisplayScale lastScale;

            if (!SuspendUpdates && this.MapDefInfo != null && this.MapDefInfo.Map != null)
            {
                MdfMapDefinition map = this.MapDefInfo.Map;
                // A nearest zoom separate from the farthest exists only with two or more scales;
                // with one scale the nearest box is disabled and blank, matching the single-scale
                // rule in textBox_TextChanged and GetFormValues.
                if (map.FiniteDisplayScales.Count > 1)
                {
                    this.textBoxNearestZoomIn.Enabled = true;
                    this.linkLabelNearestZoomIn.Enabled = this.enableScaleLinks;
                    firstScale = map.FiniteDisplayScales[0] as MdfDisplayScale;
                    this.textBoxNearestZoomIn.Text = firstScale.Scale.ToString();
                }
                else
                {
                    this.textBoxNearestZoomIn.Enabled = this.linkLabelNearestZoomIn.Enabled = false;
                    this.textBoxNearestZoomIn.Text = string.Empty;
                }

                if (map.FiniteDisplayScales.Count > 0)
                {
                    this.textBoxFarthestZoomOut.Enabled = this.textBoxTotalNumberOfScales.Enabled = true;
                    this.linkLabelFarthestZoomOut.Enabled = this.enableScaleLinks;
                    MdfDisplayScaleCollection   scales = map.FiniteDisplayScales;
                    lastScale = scales[scales.Count-1] as MdfDisplayScale;
                    this.textBoxFarthestZoomOut.Text = lastScale.Scale.ToString();
                    this.textBoxTotalNumberOfScales.Text = scales.Count.ToString();

                    // update scale list
                    double[]    list = new double[scales.Count];
                    for (int i=0; i < scales.Count; i++)
                        list[i] = (scales[i] as MdfDisplayScale).Scale;
                    UpdateScalesList(list);
                    DisplaySummaryMessage(list);

                }
                else
                {
                    // An empty scale list clears every box, the list and the messages.
                    this.textBoxFarthestZoomOut.Enabled = this.linkLabelFarthestZoomOut.Enabled = this.textBoxTotalNumberOfScales.Enabled = false;
                    this.textBoxFarthestZoomOut.Text = this.textBoxMessages.Text = this.textBoxTotalNumberOfScales.Text = "";
                    this.listViewScaleList.Items.Clear();
                }
            }
        }

        // The following 2 methods validate the user input before
        // adding a DataCommand to modify the datasource. They are 
        // called  directly from the the CommandHandler.  They must 
        // throw an exception in the case of an invalid input.  The 
        // exception we be seen in an msg box and the invalid value 
        // reported back to the user again for correction
        private string ScaleValidator(string text)
        {
            try
            {
                // Only whether the text parses as a double is checked here; sign and size are not,
                // so a value such as -5 passes.
                double i = double.Parse(text);
            }
            catch (Exception e)
            {
                string s = string.Format(LocalizedStrings.GetString("BaseMapScales.InvalidScale"), text);
                MessageBox.Show(this.ParentForm, s);
                throw e;
            }
            return text;
        }

        private string NumberOfScalesValidator(string text)
        {
            try
            {
                // Int16.Parse rejects anything outside -32768..32767 with an OverflowException, so
                // counts above 32767 are refused along with counts below 1, such as 0.
                int i = Int16.Parse(text);
                if (i < 1)
                    throw new Exception();
            }
            catch (Exception e)
            {
                string s = string.Format(LocalizedStrings.GetString("BaseMapScales.InvalidNumberOfScales2"), text);
                MessageBox.Show(this.ParentForm, s);
                throw e;
            }
            return text;
        }

        /// <summary>
        /// The farthest zoom and count boxes map to SetScalesCommand. The nearest zoom box maps to
        /// NearestZoomInSetScalesCommand, which also records lastStartScale so that later count
        /// edits keep the typed nearest zoom.
        /// </summary>
        private void RegisterControls()
        {
            // Register the text boxes with the command handler.  In this way the system can keep track of
            // the old "unmodified" value and the new "modified" value that was entered by the user
            CommandHandler  control = CommandHandler.FindCommandHandler(this);
            // With no handler found the boxes stay unregistered; Application_Idle calls this only
            // once a handler exists.
            if (control != null)
            {
                control.RegisterTextBoxControl(textBoxFarthestZoomOut, new SetScalesCommand(this), ScaleValidator);
                control.RegisterTextBoxControl(textBoxNearestZoomIn, new NearestZoomInSetScalesCommand(this), ScaleValidator);
                control.RegisterTextBoxControl(textBoxTotalNumberOfScales, new SetScalesCommand(this), NumberOfScalesValidator);
            }
        }

        /// <summary>
        /// Returns null when every box is acceptable, otherwise the messages for each invalid box
        /// joined together; appending to a null string yields just the appended text. The nearest
        /// box is skipped while disabled, because a single-scale list leaves it blank.
        /// </summary>
        private string CheckScaleValues()
        {
            string  message = null;

            if (textBoxNearestZoomIn.Enabled && ! IsScaleValid(textBoxNearestZoomIn))
                message = LocalizedStrings.GetString("BaseMapScales.InvalidNearestZoomIn") + 
                    Environment.NewLine + Environment.NewLine;

            if (!IsScaleValid(textBoxFarthestZoomOut))
                message += LocalizedStrings.GetString("BaseMapScales.InvalidFarthestZoomOut") +
                    Environment.NewLine + Environment.NewLine;

            try
            {
                // Uses the same Int16 limits and lower bound of 1 as NumberOfScalesValidator.
                if (Int16.Parse(textBoxTotalNumberOfScales.Text) < 1)
                    throw new Exception();
            }
            catch (Exception)
            {
                message += LocalizedStrings.GetString("BaseMapScales.InvalidNumberOfScales");
            }

            return message;
        }
        
        /// <summary>
        /// Checks only that the text parses as a double; with no base map layer groups, any text,
        /// even empty, is accepted.
        /// </summary>
        private bool IsScaleValid(TextBox textBox)
        {
            bool isScaleValid = true;
            try
            {
                // We need to be able to create temporary invalid scales when a user is typing in a valid number, 
                // so we don't check against the min & max scale range unless we actually have a base layer group 
                // to check against.
                if (this.MapDefInfo.Map.BaseMapLayerGroups.Count > 0)
                    double.Parse(textBox.Text);
            }
            catch (Exception)
            {
                isScaleValid = false;
            }
            return isScaleValid;
        }

        /// <summary>
        /// Returns scaleCount values spaced evenly on a base-2 logarithmic axis, with the exact
        /// start and end values kept at both ends. For 1000 to 16000 with 5 scales, the log2 values
        /// are about 9.966 and 13.966, the step is 1, and the result is 1000, 2000, 4000, 8000,
        /// 16000. A count of 1 returns only startScale; a count of 2 returns start and end.
        /// </summary>
        private double[] CalculateScales(double startScale, double endScale, int scaleCount)
        {
            // Calculations must be performed as if dealing with an irregular geometric progression.
            // Because of this, every opportunity is taken to round off the result to 5 decimals.
            // This will avoid cases where the result has an error in the last significative decimal.

            // convert value into format useful for scale calculation
            // this cannot be done with zero, negative, NaN or Infinity
            double startLog = (startScale == 0.0) ? Double.MinValue : Math.Log(startScale, 2.0);
            double endLog = (endScale == 0.0) ? Double.MinValue : Math.Log(endScale, 2.0);
            // The step is signed, so adding it to startLog moves toward endLog whichever end is
            // larger. A scaleCount of 1 divides by zero and gives NaN or Infinity, but the loop
            // below does not run in that case, so the step is never used.
            double log2Factor = (endLog - startLog) / (scaleCount - 1);

            double[] scales = new double[scaleCount];
            double currScale = startLog;

            scales[0] = startScale;

            // Runs scaleCount - 2 times and fills only the interior entries; the ends come from
            // the arguments, so rounding never alters them.
            for (int i = 0; i < (scaleCount - 2); i++)
            {
                currScale += log2Factor;
                double calcScale = Math.Pow(2.0, currScale);
                calcScale = Math.Round(calcScale, 5);
                scales[i + 1] = calcScale;
            }
            if (scaleCount > 1)
                scales[scaleCount - 1] = endScale;

            return scales;
        }

        /// <summary>
        /// Rewrites the map's scale collection with the calculated list. Clear and each Add raise
        /// CollectionChanged, which would call UpdateProperties once per element; with
        /// SuspendUpdates set those calls return at once, and the finally block refreshes a single
        /// time even if an exception escapes.
        /// </summary>
        private void CalculateAndApplyScales(double startScale, double endScale, int scaleCount)
        {
            try
            {
                SuspendUpdates = true;
                double[] scales = CalculateScales(startScale, endScale, scaleCount);

                this.MapDefInfo.Map.FiniteDisplayScales.Clear();
                // Add the scale array to our MdfMapDefinition
                foreach (double scale in scales)
                {
                    double currScale = (double)scale;
                    this.MapDefInfo.Map.FiniteDisplayScales.Add(new MdfDisplayScale(currScale));
                }
            }
            finally
            {
                SuspendUpdates = false;
            }
        }

        /// <summary>
        /// Starts from the map's current first scale, last scale and count, then overrides them
        /// with the box values. Parsing goes count, farthest, nearest. If one fails, the exception
        /// is swallowed: values parsed before it stay, the rest keep the map values, and
        /// AdjustStartScale is not run.
        /// </summary>
        private void GetFormValues(out double nearestZoom, out double farthestZoom, out int numberScales)
        {
            nearestZoom = (this.MapDefInfo.Map.FiniteDisplayScales[0] as MdfDisplayScale).Scale;
            numberScales = this.MapDefInfo.Map.FiniteDisplayScales.Count;
            farthestZoom = (this.MapDefInfo.Map.FiniteDisplayScales[numberScales - 1] as MdfDisplayScale).Scale;

            try
            {
                numberScales = Int32.Parse(textBoxTotalNumberOfScales.Text);
                farthestZoom = Double.Parse(textBoxFarthestZoomOut.Text);
                // With one scale or an empty nearest box, the nearest zoom starts equal to the
                // farthest; in the empty-box case with more than one scale, AdjustStartScale then
                // replaces it.
                nearestZoom = ((numberScales == 1) || (textBoxNearestZoomIn.Text == string.Empty)) ?
                    farthestZoom : Double.Parse(textBoxNearestZoomIn.Text);

                AdjustStartScale(ref nearestZoom, farthestZoom, numberScales);
            }
            catch (Exception)
            {
            }
        }

        // This routine is called when the application is idle, the first time that occurs,
        // the text boxes are registered by making the appropriate call.  This must wait until
        // the point in time that the control has actually been added to the UI.
        private void Application_Idle(object sender, EventArgs e)
        {
            if (CommandHandler.FindCommandHandler(this) != null && ! registered)
            {
                registered = true;
                // Unsubscribing after the first success keeps later idle ticks from doing work;
                // the registered flag also guards against a second registration.
                Application.Idle -= new EventHandler(Application_Idle);
                RegisterControls();
                
            }
        }

        /// <summary>
        /// Walks up the parent chain to the nearest MapEditor ancestor; returns null when there is
        /// none.
        /// </summary>
        private MapEditor GetMapEditor()
        {
            Control parentControl = this.Parent;
            while (parentControl != null && ! (parentControl is MapEditor))
                parentControl = parentControl.Parent;

            return parentControl as MapEditor;
        }

        /// <summary>
        /// Reads the editor's current zoom and pushes an undoable command that rebuilds the scales
        /// with it as the nearest zoom, keeping the farthest zoom and count from the form.
        /// </summary>
        private void linkLabelUseCurrentMapZoomNearest_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MapEditor mapEditor = GetMapEditor();
            double zoomScale = mapEditor.GetCurrentZoomScale();
            CommandHandler.FindCommandHandler(this).AddCommand(new SetNearestZoomCommand(zoomScale, this, LocalizedStrings.GetString("BaseMapScales.UndoSetNearestZoom")));
        }

        /// <summary>
        /// Same as the nearest link, except that the current zoom becomes the farthest zoom.
        /// </summary>
        private void linkLabelFarthestZoomOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MapEditor mapEditor = GetMapEditor();
            double zoomScale = mapEditor.GetCurrentZoomScale();
            CommandHandler.FindCommandHandler(this).AddCommand(new SetFarthestZoomCommand(zoomScale, this, LocalizedStrings.GetString("BaseMapScales.UndoSetFarthestZoom")));
        }

        /// <summary>
        /// Stores the flag and refreshes, since link enablement is applied only inside
        /// UpdateProperties.
        /// </summary>
        public void EnableScaleLinks(bool enable)
        {
            enableScaleLinks = enable;
            UpdateProperties();
        }

        /// <summary>
        /// Chooses a start scale only when more than one scale is wanted and the nearest box is
        /// blank. With no remembered start, it divides the end by 4 once per step: 100000 with 3
        /// scales gives 100000 / 4 / 4 = 6250. Once a nearest zoom has been committed through its
        /// box, lastStartScale holds it and is reused instead, so changing the count keeps that
        /// nearest zoom.
        /// </summary>
        private void AdjustStartScale(ref double startScale, double endScale, int numScales)
        {
            if ((numScales != 1) && (textBoxNearestZoomIn.Text == string.Empty))
            {
                if (Double.IsNaN(lastStartScale))
                {
                    startScale = endScale;
                    for (int i = 0; i < (numScales - 1); i++)
                    {
                        startScale /= 4;
                    }
                }
                else
                {
                    startScale = lastStartScale;
                }
            }
        }

        /// <summary>
        /// Recomputes a preview of the list and summary from the box values without touching the
        /// map; the map changes only through the commands registered in RegisterControls.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // We don't want to modify the list when we're undoing or redoing, since it will modify the
            // datasource if it's a valid value.
            if (!CommandHandler.FindCommandHandler(this).Executing)
            {
                string message = CheckScaleValues();
                if (message != null)
                {
                    // Invalid input shows only the error text and leaves the previous list in
                    // place.
                    textBoxMessages.Text = message;
                    return;
                }

                try
                {
                    double nearestZoom, farthestZoom;
                    int    numberScales;
                    GetFormValues(out nearestZoom, out farthestZoom, out numberScales);
                    double[] values = CalculateScales(nearestZoom, farthestZoom, numberScales);
                    this.SuspendLayout();
                    listViewScaleList.Items.Clear();
                    foreach (double scale in values)
                    {
                        double currScale = (double)scale;
                        ListViewItem item = new ListViewItem();
                        item.SubItems.Add(currScale.ToString());
                        listViewScaleList.Items.Add(item);
                    }
                        
                    // A single scale has no separate nearest zoom, so the box is disabled and
                    // cleared; clearing it raises TextChanged again, and that nested pass skips
                    // the disabled box in CheckScaleValues.
                    if (values.Length == 1)
                    {
                        textBoxNearestZoomIn.Enabled = false;
                        textBoxNearestZoomIn.Text = string.Empty;
                    }
                    else
                    {
                        textBoxNearestZoomIn.Enabled = true;
                        // A blank nearest box is filled with the start chosen by AdjustStartScale,
                        // e.g. 6250 for a farthest zoom of 100000 and 3 scales with no remembered
                        // start.
                        if (textBoxNearestZoomIn.Text == string.Empty)
                        {
                            textBoxNearestZoomIn.Text = nearestZoom.ToString();
                        }
                    }
                    DisplaySummaryMessage(values);
                }
                catch (Exception) 
                { 
                }
                // Reached even when the preview fails, because the exception is swallowed above,
                // so layout is resumed on both paths.
                this.ResumeLayout();
            }
        }

        #region Command Classes
        /// <summary>
        /// Undoable command for the farthest zoom and count boxes. On its first Execute it
        /// snapshots the scale collection as fresh MdfDisplayScale copies and reads the form
        /// values. Later Executes reuse those stored values instead of re-reading the form, so a
        /// redo rebuilds the same list.
        /// </summary>
        class SetScalesCommand : DataCommand
        {
            protected  BaseMapScales baseMapScalesForm;
            private    ArrayList     saveScales;
            private    int           numScales;
            protected  double        nearestZoom;
            private    double        farthestZoom;

            public SetScalesCommand(BaseMapScales baseMapScalesForm)
                : base(null, null, LocalizedStrings.GetString("BaseMapScales.ScaleChange"))
            {
                this.baseMapScalesForm = baseMapScalesForm;
            }

            /// <summary>
            /// if this is the first time the command is executed, save off a copy of the display scales
            /// so that it can be undone.  Then call CalculateAndApplyScales() [which calls Clear] which
            /// will modify the tree
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                if (saveScales == null)
                {
                    saveScales = new ArrayList();
                    MdfDisplayScaleCollection scales = baseMapScalesForm.MapDefInfo.Map.FiniteDisplayScales;
                    foreach (MdfDisplayScale mds in scales)
                        saveScales.Add(new MdfDisplayScale(mds.Scale));
                    //Save the parameters we are going to set
                    baseMapScalesForm.GetFormValues(out nearestZoom, out farthestZoom, out numScales);
                }

                // recalculate scales with current settings
                baseMapScalesForm.CalculateAndApplyScales(nearestZoom, farthestZoom, numScales);
            }

            /// <summary>
            /// Restore the list that was saved off when Execute was first called.  This handles operations
            /// on both the scales list, as well as the nearest scale and last start scale.
            /// </summary>
            public override void Undo()
            {
                // Restores fresh copies of the snapshot, so the saved objects never enter the live
                // collection and stay reusable for a later undo.
                base.Undo();

                // restore the values from the saved list
                MdfDisplayScaleCollection scales = baseMapScalesForm.MapDefInfo.Map.FiniteDisplayScales;
                scales.Clear();
                foreach (MdfDisplayScale mds in saveScales)
                    scales.Add(new MdfDisplayScale(mds.Scale));
            }
        }

        // We need to register the text box holding nearest zoom with the system so that the old and new values are kept and it can be undone.
        // This is a little tricky because of another dependency, see below.
        class NearestZoomInSetScalesCommand : SetScalesCommand
        {
            // variable used to keep track of the last nearest scale
            private double  saveLastStartScale = double.NaN;

            public NearestZoomInSetScalesCommand(BaseMapScales basemapScalesForm)
                : base(basemapScalesForm)
            {
            }

            /// <summary>
            /// Runs the base command first, so nearestZoom holds the value read on the first
            /// execution; then it swaps lastStartScale to that value and keeps the previous one for
            /// Undo.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                // keep track of the last force start scale so that it can be restored when undoing
                saveLastStartScale = baseMapScalesForm.lastStartScale;

                // The last start scale is needed in order to properly restore the last nearest zoom field when
                // you edit then number of zoom levels and then go back in the history to the point where the 
                // nearest zoom scale was entered.  It causes problems when we try to undo/redo to a transition
                // to where when you edit the nearest zoom-in field and then edit the number of scales field.
                // In this case, we don't want to recalculate the nearest scale based on the farthest and number
                // of scales, recalculate only off the nearest scale.
                baseMapScalesForm.lastStartScale = nearestZoom;
            }

            /// <summary>
            /// Restores the scales through the base, then the remembered start that was in place
            /// before this command ran.
            /// </summary>
            public override void Undo()
            {
                base.Undo();

                baseMapScalesForm.lastStartScale = saveLastStartScale;
            }
        }

        /// <summary>
        /// Base for the link-label commands: it snapshots the scale collection on the first Execute
        /// and restores copies on Undo. Unlike SetScalesCommand it stores no form values, so each
        /// subclass Execute reads the form again.
        /// </summary>
        class SetZoomCommandBase : Command.Command
        {
            protected  BaseMapScales baseMapScalesForm;
            private    ArrayList     saveScales;

            public SetZoomCommandBase(BaseMapScales baseMapScalesForm, string description)
                : base(description)
            {
                this.baseMapScalesForm = baseMapScalesForm;
            }

            /// <summary>
            /// if this is the first time the command is executed, save off a copy of the display scales
            /// so that it can be undone.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                if (saveScales == null)
                {
                    saveScales = new ArrayList();
                    MdfDisplayScaleCollection scales = baseMapScalesForm.MapDefInfo.Map.FiniteDisplayScales;
                    foreach (MdfDisplayScale mds in scales)
                        saveScales.Add(new MdfDisplayScale(mds.Scale));
                }
            }

            public override void Undo()
            {
                base.Undo();

                // restore display scales from saved list
                MdfDisplayScaleCollection scales = baseMapScalesForm.MapDefInfo.Map.FiniteDisplayScales;
                scales.Clear();
                foreach (MdfDisplayScale mds in saveScales)
                    scales.Add(new MdfDisplayScale(mds.Scale));
            }
        }

        /// <summary>
        /// Command to set the nearest zoom based on the current map scale
        /// </summary>
        class SetNearestZoomCommand : SetZoomCommandBase
        {
            private   double  nearestZoom;

            public SetNearestZoomCommand(double nearestZoom, BaseMapScales baseMapScalesForm, string description)
                : base(baseMapScalesForm, description)
            {
                this.nearestZoom = nearestZoom;
            }

            /// <summary>
            /// Takes the farthest zoom and count from the form and discards the form's nearest zoom
            /// in favour of the captured editor zoom.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                int numScales;
                double oldNearestZoom;
                double farthestZoom;

                baseMapScalesForm.GetFormValues(out oldNearestZoom, out farthestZoom, out numScales);
                baseMapScalesForm.CalculateAndApplyScales(nearestZoom, farthestZoom, numScales);
            }
        }

        /// <summary>
        /// Command to set the farthest zoom based on the current map scale
        /// </summary>
        class SetFarthestZoomCommand : SetZoomCommandBase
        {
            private   double  farthestZoom;

            public SetFarthestZoomCommand(double farthestZoom, BaseMapScales baseMapScalesForm, string description)
                : base(baseMapScalesForm, description)
            {
                this.farthestZoom = farthestZoom;
            }

            public override void Execute()
            {
                base.Execute();

                int numScales;
                double oldNearestZoom;
                double unusedZoom;

                baseMapScalesForm.GetFormValues(out oldNearestZoom, out unusedZoom, out numScales);
                // With one scale the start and end must match, so the single scale becomes the new
                // farthest zoom.
                if (numScales == 1)
                    oldNearestZoom = farthestZoom;
                baseMapScalesForm.CalculateAndApplyScales(oldNearestZoom, farthestZoom, numScales);
            }
        }
        #endregion

        #region Layer Scale Handling
        /// <summary>
        /// Brings the range cache in line with the map: every map layer and every base map layer is
        /// visited, ranges are fetched only for layers not yet cached, and cached layers no longer
        /// in the map are dropped.
        /// </summary>
        private void UpdateScaleRanges()
        {
            MdfMapDefinition map = mapDefInfo.Map;
            Dictionary<MdfBaseMapLayer, bool> currentMapLayers = new Dictionary<MdfBaseMapLayer, bool>();
            foreach (MdfMapLayer mapLayer in map.Layers)
            {
                currentMapLayers[mapLayer] = true;
                UpdateScaleRanges(mapLayer);
            }
            foreach (MdfBaseMapLayerGroup layerGroup in map.BaseMapLayerGroups)
            {
                foreach (MdfBaseMapLayer baseMapLayer in layerGroup.BaseMapLayers)
                {
                    currentMapLayers[baseMapLayer] = true;
                    UpdateScaleRanges(baseMapLayer);
                }
            }

            // remove deleted entries from dictionary
            ArrayList removeMapLayerList = new ArrayList();
            // Keys are copied first because removing from a Dictionary while enumerating its Keys
            // throws InvalidOperationException.
            foreach (MdfBaseMapLayer mapLayer in scaleRanges.Keys)
                removeMapLayerList.Add(mapLayer);
            foreach (MdfBaseMapLayer mapLayer in removeMapLayerList)
            {
                if (!currentMapLayers.ContainsKey(mapLayer))
                    scaleRanges.Remove(mapLayer);
            }
        }

        /// <summary>
        /// Loads ranges for one layer from its layer resource through the site connection. Layers
        /// whose resource is missing or has no ranges are not stored, so they are looked up again
        /// on the next update and never count in the coverage report.
        /// </summary>
        private void UpdateScaleRanges(MdfBaseMapLayer layer)
        {
            // update dictionary if needed
            if (!scaleRanges.ContainsKey(layer))
            {
                ArrayList currentRangesList = new ArrayList();

                LayerInfo layerInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layer.LayerResourceID) as LayerInfo;
                if (layerInfo.Exists)
                {
                    Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition lydLayer = UI.LayerEditor.LayerEditor.GetLayerFromResource(layerInfo);
                    if (lydLayer != null)
                    {
                        GetScaleRanges(lydLayer, currentRangesList);
                    }
                }

                // only add the layer if it has ranges
                if (currentRangesList.Count > 0)
                    scaleRanges.Add(layer, currentRangesList);
            }
        }

        /// <summary>
        /// Appends to the list passed in, not to the field of the same name. A vector layer adds
        /// one range per vector scale range, a drawing layer adds its single min–max range, and
        /// other definition types add nothing.
        /// </summary>
        private void GetScaleRanges(Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition layer, ArrayList scaleRanges)
        {
            if (layer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition)
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition vecDef = layer.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition;
                foreach (Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange vecScaleRange in vecDef.VectorScaleRanges)
                {
                    ScaleRange currScaleRange = new ScaleRange(vecScaleRange.MinScale, vecScaleRange.MaxScale);
                    scaleRanges.Add(currScaleRange);
                }
            }
            else if (layer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition)
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition drawingDef = layer.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition;
                ScaleRange currScaleRange = new ScaleRange(drawingDef.MinScale, drawingDef.MaxScale);
                scaleRanges.Add(currScaleRange);
            }
        }
        #endregion
    }
}
