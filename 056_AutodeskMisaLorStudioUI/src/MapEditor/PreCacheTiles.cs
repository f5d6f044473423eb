/*
 * Builds the base-map tile pre-caching panel of the map editor: a tree of base layer groups and
 * their finite display scales, thread and order options, and an optional bounding box drawn on a
 * preview map. Assigning MapDefInfo hooks the map's change events, and every relevant change
 * rebuilds the tree and/or regenerates a flattened temporary session map that feeds the bounds
 * preview. The bounds are picked by a 300 ms timer that polls the preview viewer and writes the
 * box into the bounds text box. Generate and Save Script both first check that the map is saved
 * and the options are valid, then build one argument string and either start the command-line tool
 * or write it into a batch file.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    [ToolboxItem(false)]
    public partial class PreCacheTiles : UserControl
    {
        /// <summary>
        /// Creates the designer controls, then places a SelectBoundsViewer inside the viewer
        /// container. The viewer's Select button is disabled, so the only way to get bounds from it
        /// is the draw-bounds flow driven by timerBounds.
        /// </summary>
        public PreCacheTiles()
        {
            InitializeComponent();
            //bugfix 785009
            numericUpDown_ThreadCount.LostFocus += new EventHandler(numericUpDown_ThreadCount_LostFocus);
            //create boundsViewer
            boundsViewer = new SelectBoundsViewer();
            //init boundsViewer
            boundsViewer.Dock = DockStyle.Fill;
            boundsViewer.SetButtonState(SelectBoundsViewerButton.Select, false);
            tbx_ViewerContainer.Controls.Add(boundsViewer);
        }

        //bugfix 785009
        private void numericUpDown_ThreadCount_LostFocus(object sender, EventArgs e)
        {
            // A lone minus sign can be left in the up-down text when focus leaves; it is replaced
            // with "1", the control's minimum, so the thread count never stays blank or negative.
            if (numericUpDown_ThreadCount.Text.Equals("-"))
                numericUpDown_ThreadCount.Text = "1";
        }

        #region variables
        /// <summary>
        /// Hosts the preview map, is drawn on to pick bounds, and is polled by timerBounds_Tick for
        /// the rectangle.
        /// </summary>
        private SelectBoundsViewer boundsViewer;
        //properties in the UI layer
        private MapDefInfo mapDefInfo;
        /// <summary>
        /// Map resource whose site connection and ID feed the command-line arguments;
        /// GenereateOptions may replace it with the enclosing MapEditor's resource.
        /// </summary>
        private ResourceInfo mapResourceInfo;
        /// <summary>
        /// Session map definition produced by SetTempMapResource and shown by boundsViewer; a new
        /// session resource is created on every regeneration.
        /// </summary>
        private TeltaTro tempMapResourceInfo;

        /// <summary>
        /// Last bounds copied from boundsViewer; btn_DrawBounds_Click zeroes all four so the timer
        /// can detect when a new rectangle appears.
        /// </summary>
        private double minX, minY; //Bounds.BottomLeft  X, Y
        private double maxX, maxY; //Bounds.TopRight X, Y
        #endregion

        #region set properties
        /// <summary>
        /// Setting this moves event subscriptions from the old map to the new one, then rebuilds
        /// the whole panel.
        /// </summary>
        public MapDefInfo MapDefInfo
        {
            get { return mapDefInfo; }
            set
            {
                //Do not set propertyChanged here, since preview must be clear, no need inited.
                #region clear old one
                if (mapDefInfo != null && mapDefInfo.Map != null)
                {
                    // The "-= new handler" form removes the earlier subscription because delegates
                    // compare equal by target and method. Each group's BaseMapLayers collection is
                    // unsubscribed too, since BaseMap_CollectionChanged adds per-group handlers.
                    mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(Map_ModelChanged);
                    mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged -= new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
                    foreach (MdfBaseMapLayerGroup bmlGroup in mapDefInfo.Map.BaseMapLayerGroups)
                    {
                        bmlGroup.BaseMapLayers.CollectionChanged -= new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
                    }
                    mapDefInfo.Map.FiniteDisplayScales.CollectionChanged -= new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);//FiniteDisplayScales
                }
                #endregion
                mapDefInfo = value;

                //observer mapDefInfo.Map's property change event
                #region region registe with new one
                if (mapDefInfo != null && mapDefInfo.Map != null)
                {
                    // The handler set subscribed here must mirror the one removed above, or the
                    // old map would keep calling into this panel.
                    mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(Map_ModelChanged);
                    mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
                    foreach (MdfBaseMapLayerGroup bmlGroup in mapDefInfo.Map.BaseMapLayerGroups)
                    {
                        bmlGroup.BaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
                    }
                    mapDefInfo.Map.FiniteDisplayScales.CollectionChanged += new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);    
                }
                #endregion
                //actually I do not expect to call RebuildUI here, but I can not find a way to avoid this
                RebuildUI();
            }
        }

        /// <summary>
        /// Order matters: ShowRightUIStatus fills or clears the tree, SetTempMapResource builds the
        /// map, and LoadBoundsPreview shows that map. Without the middle step the preview would
        /// show a stale or null resource.
        /// </summary>
        public void RebuildUI()
        {
            //display warning message, or enable function controls based on mapDefInfo's values
            ShowRightUIStatus();
            //generate tempMapResourceInfo with current context before populate bounds,
            //because we need to present a previewImage for setting bounds
            SetTempMapResource();
            LoadBoundsPreview();
        }

        /// <summary>
        /// Dispatches map change notifications by source type and event data. Map extents,
        /// coordinate system, background, layer insert/remove and layer resource changes only
        /// regenerate the preview. A group rename just updates its tree node text, and anything
        /// else is ignored. Structural base-map changes arrive through BaseMap_CollectionChanged
        /// instead.
        /// </summary>
        private void Map_ModelChanged(object pSource, MapDefinitionChangedEventArgs pArgs)
        {
            //It is really a pity that I can write such stupid ifs
            //please feel free to add what properties need to be watched on
            if (pSource is MdfMapDefinition && pArgs.EventData is PropertyData)
            {
                PropertyData pdata = pArgs.EventData as PropertyData;
                switch (pdata.PropertyName)
                {
                    case "Extents":
                    case "CoordinateSystem":
                    case "BackgroundColor":
                        SetTempMapResource();
                        LoadBoundsPreview();
                        return;
                    default:
                        break;
                }
            }

            // Only Insert/Remove calls whose owner is the map's layer collection count here;
            // method calls on other collections fall through.
            if (pSource is MdfMapDefinition && pArgs.EventData is MethodData && pArgs.EventData.Owner is MdfMapLayerCollection)
            {
                MethodData pmethod = pArgs.EventData as MethodData;
                switch (pmethod.MethodName)
                {
                    case "Remove": //i.e.: delete one layer
                    case "Insert": //i.e.: add one layer
                        SetTempMapResource();
                        LoadBoundsPreview();
                        return;
                    default:
                        break;
                }
            }

            if (pSource is MdfMapLayer && pArgs.EventData is PropertyData)
            {
                PropertyData pdata = pArgs.EventData as PropertyData;
                switch (pdata.PropertyName)
                {
                    case "LayerResourceID":
                        SetTempMapResource();
                        LoadBoundsPreview();
                        return;
                    default:
                        break;
                }
            }

            if (pSource is MdfBaseMapLayerGroup && pArgs.EventData is PropertyData)
            {
                PropertyData pdata = pArgs.EventData as PropertyData;
                switch (pdata.PropertyName)
                {
                    //layer group name changed
                    case "Name":
                        // FindNode matches the group object against the top-level node tags, which
                        // InitializeTreeViewScaleList set to the group instances, so the rename
                        // reaches the right node without rebuilding the tree and losing the user's
                        // check marks.
                        TreeNode node = FindNode(treeView_ScaleList.Nodes, pSource);
                        if (node != null && pSource is MdfBaseMapLayerGroup)
                            node.Text = (pSource as MdfBaseMapLayerGroup).Name;
                        break;
                    default:
                        break;
                }
                return;
            }


            if (pSource is MdfBaseMapLayer && pArgs.EventData is PropertyData)
            {
                PropertyData pdata = pArgs.EventData as PropertyData;
                switch (pdata.PropertyName)
                {
                    case "LayerResourceID":
                        SetTempMapResource();
                        LoadBoundsPreview();
                        break;
                    default:
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Handles changes to the group list, to a group's base layer list, and to the finite
        /// display scales. Any such change triggers a full RebuildUI, which re-checks every node
        /// and clears the bounds text.
        /// </summary>
        private void BaseMap_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            if (pSource is MdfBaseMapLayerGroupCollection && pArgs.Change == MdfCollectionChange.insert)
            {
                MdfBaseMapLayerGroupCollection bmlgc = pSource as MdfBaseMapLayerGroupCollection;
                // Removing before adding keeps exactly one handler on the group collection. The
                // newly inserted group at pArgs.Index then gets its own BaseMapLayers handler so
                // that later layer edits inside it are seen.
                bmlgc.CollectionChanged -= new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
                bmlgc.CollectionChanged += new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
                (bmlgc[pArgs.Index] as MdfBaseMapLayerGroup).BaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(BaseMap_CollectionChanged);
            }
            RebuildUI();
        }

        public ResourceInfo MapResourceInfo
        {
            get { return mapResourceInfo; }
            set { mapResourceInfo = value; }
        }
        #endregion

        //generate a new temporary mapdefinition, which contains the map's layers and base layers as plain layers
        private void SetTempMapResource()
        {
            // With nothing to pre-cache, an empty "Temp" map is still saved to a new session
            // resource so the viewer has a valid, blank map to show instead of the previous map.
            if (!MapCanBePreCached())
            {
                tempMapResourceInfo = MisaLorStudio.GetInstance().SiteConnection.NewSessionResourceInfo(ResourceType.MapDefinition) as TeltaTro;
                MdfMapDefinition mdfMapDefinition = new MdfMapDefinition("Temp", "");
                MapEditor.SaveMap(mdfMapDefinition, tempMapResourceInfo);
                return;
            }

            try
            {
                // Copies the map's name, coordinate system, background, extents and metadata, then
                // flattens every layer into one plain layer list. Both ordinary layers and base
                // layers from each group become ungrouped, legend-visible, non-selectable layers
                // labelled with their resource ID. For example, one ordinary layer plus a group
                // holding two base layers gives a temporary map with three plain layers.
                MdfMapDefinition mdfMapDefinition = new MdfMapDefinition(mapDefInfo.Map.Name, mapDefInfo.Map.CoordinateSystem);
                mdfMapDefinition.BackgroundColor = mapDefInfo.Map.BackgroundColor;
                mdfMapDefinition.Extents = mapDefInfo.Map.Extents;
                mdfMapDefinition.Metadata = mapDefInfo.Map.Metadata;

                //Combine w/w/o group baselayers
                //no group baseMapLayer
                foreach (MdfMapLayer layer in mapDefInfo.Map.Layers)
                {
                    MdfMapLayer baseMapLayerClone = new MdfMapLayer(layer.Name, layer.LayerResourceID);
                    baseMapLayerClone.Group = null;
                    baseMapLayerClone.ShowInLegend = true;
                    baseMapLayerClone.LegendLabel = layer.LayerResourceID;
                    baseMapLayerClone.Selectable = false;
                    mdfMapDefinition.Layers.Add(baseMapLayerClone);
                }

                //baseMapLayers in groups
                foreach (MdfBaseMapLayerGroup baseMapGroup in mapDefInfo.Map.BaseMapLayerGroups)
                {
                    foreach (MdfBaseMapLayer baseMapLayer in baseMapGroup.BaseMapLayers)
                    {
                        MdfMapLayer baseMapLayerClone = new MdfMapLayer(baseMapLayer.Name, baseMapLayer.LayerResourceID);
                        baseMapLayerClone.Group = null;
                        baseMapLayerClone.ShowInLegend = true;
                        baseMapLayerClone.LegendLabel = baseMapLayer.LayerResourceID;
                        baseMapLayerClone.Selectable = false;
                        mdfMapDefinition.Layers.Add(baseMapLayerClone);
                    }
                }
                tempMapResourceInfo = MisaLorStudio.GetInstance().SiteConnection.NewSessionResourceInfo(ResourceType.MapDefinition) as TeltaTro;
                MapEditor.SaveMap(mdfMapDefinition, tempMapResourceInfo);
            }
            catch (Exception ex)
            {
                // Errors go to the site explorer's handler. An exception raised before the new
                // session resource is created leaves tempMapResourceInfo pointing at the previous
                // one.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        #region tree view status switch, UI's related methods here
        //Do not modify using Visual Studio designer. Panel's width and height is not handled by framework
        private readonly int functionControlsPanelTop = 8;
        /// <summary>
        /// Layout sizes applied in code; DisableControls moves the function panel down by
        /// panelOffset to make room for the warning panel above it.
        /// </summary>
        private readonly int functionControlsPanelHeight = 689;
        private readonly int mapViewerPanelHeight = 389;
        private readonly int panelOffset = 49;

        /// <summary>
        /// Clearing the bounds text here means any change that regenerates the preview also drops a
        /// previously chosen extent, since the old rectangle may not match the new map.
        /// </summary>
        private void LoadBoundsPreview()
        {
            tbx_Bounds.Text = string.Empty;
            boundsViewer.MapResource = tempMapResourceInfo;
            boundsViewer.ReloadRequired = true;
            boundsViewer.ReloadPreview();
        }

        /// <summary>
        /// When the map qualifies, the warning is hidden and the tree is rebuilt. Otherwise the
        /// options are reset to defaults, the warning is shown, and the panel is disabled.
        /// </summary>
        private void ShowRightUIStatus()
        {
            if (MapCanBePreCached())
            {
                HideWarningMessage();
                EnableControls();
                InitializeTreeViewScaleList();
            }
            else
            {
                ResetUIControlsValue();
                DisplayWarningMessage(); //show warning info
                DisableControls();
            }
        }


        private void ResetUIControlsValue()
        {
            treeView_ScaleList.Nodes.Clear();
            tbx_Bounds.Text = string.Empty;
            // 1 is the minimum the designer sets on this up-down; its maximum is 10.
            numericUpDown_ThreadCount.Value = 1;
            cbx_RandomizeOrder.Checked = false;
        }

        private void DisplayWarningMessage()
        {
            panel_warningMessage.Visible = true;
        }

        private void HideWarningMessage()
        {
            panel_warningMessage.Visible = false;
        }

        private void EnableControls()
        {
            panel_FunctionControls.Enabled = true;
            // Enabled layout: top 8, panel height 689, viewer height 389.
            panel_FunctionControls.Top = functionControlsPanelTop;
            panel_FunctionControls.Height = functionControlsPanelHeight;
            panel_Viewer.Height = mapViewerPanelHeight;
        }

        private void DisableControls()
        {
            panel_FunctionControls.Enabled = false;
            // Disabled layout shifts by 49: top 57, panel height 640, viewer height 340, leaving
            // space for the warning panel.
            panel_FunctionControls.Top = functionControlsPanelTop + panelOffset;
            panel_FunctionControls.Height = functionControlsPanelHeight - panelOffset;

            panel_Viewer.Height = mapViewerPanelHeight - panelOffset;
        }

        /// <summary>
        /// Map can be pre-cached when:
        /// 1. MdfBaseMapLayerGroupCollection is not null
        /// 2. MdfBaseMapLayerGroupCollection is not empty
        /// 3. MdfBaseMapLayerGroup has a baselayer
        /// 4. FiniteDisplayScales is not null, and has at least one displayscale
        /// </summary>
        /// <returns></returns>
        private bool MapCanBePreCached()
        {
            //mapDefInfo can not be null, and mapDefInfo.Map.BaseMapLayerGroups should at least has one BaseMapLayerGroup with one BaseMapLayer
            if (mapDefInfo != null
                && mapDefInfo.Map.BaseMapLayerGroups != null
                && mapDefInfo.Map.FiniteDisplayScales != null
                && mapDefInfo.Map.FiniteDisplayScales.Count != 0)
            {
                /* Set Precache tiles to work only with base map layers: set via id 779898 */
                foreach (MdfBaseMapLayerGroup blg in mapDefInfo.Map.BaseMapLayerGroups)
                    if (blg.BaseMapLayers.Count > 0)
                        return true;
            }
            // Reached when mapDefInfo is null, there are zero finite scales, or every group has no
            // base layers. For example, two groups that are both empty make the map ineligible
            // even with scales defined.
            return false;
        }

        /// <summary>
        /// Rebuilds the tree from scratch with every node checked. Groups with no base layers are
        /// skipped. Each group node's Tag is the group object and each scale child's Tag is its
        /// Int32 index in FiniteDisplayScales; AfterCheck and GenereateOptions tell the node kinds
        /// apart by these Tag types.
        /// </summary>
        private void InitializeTreeViewScaleList()
        {
            treeView_ScaleList.Nodes.Clear();

            //1. Add group as node, and mark its' Tag
            if (this.MapDefInfo.Map.BaseMapLayerGroups != null)
            {
                foreach (MdfBaseMapLayerGroup baseMapLayerGroup in this.MapDefInfo.Map.BaseMapLayerGroups)
                {
                    if (baseMapLayerGroup.BaseMapLayers.Count == 0)
                        continue;
                    TreeNode groupNode = new TreeNode(baseMapLayerGroup.Name);
                    groupNode.Tag = baseMapLayerGroup;
                    groupNode.Checked = true;
                    treeView_ScaleList.Nodes.Add(groupNode);

                    //2. add displayScales as node of respective group, and mark its own Tag
                    if (this.MapDefInfo.Map.FiniteDisplayScales != null)
                    {
                        for (int i = 0; i < this.MapDefInfo.Map.FiniteDisplayScales.Count; i++)
                        {
                            double scale = (this.MapDefInfo.Map.FiniteDisplayScales[i] as MdfDisplayScale).Scale;
                            // The node text is the scale value formatted in the current culture;
                            // only the index in Tag is passed to the command line.
                            TreeNode scaleNode = new TreeNode(scale.ToString());
                            scaleNode.Tag = i;
                            scaleNode.Checked = true;
                            groupNode.Nodes.Add(scaleNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Since GroupName is unique, and different scale is unique, we can use it for quick access
        /// </summary>
        /// <param name="nodes">Collection of TreeNode</param>
        /// <param name="id">unique identity</param>
        /// <returns></returns>
        private TreeNode FindNode(TreeNodeCollection nodes, object id)
        {
            // Searches only the top level, where group nodes live, and compares Tag by reference,
            // so a scale node's boxed Int32 tag never matches a group.
            TreeNode findResult = null;
            if (nodes != null && id != null)
            {
                //do not use RECURSIVE for current application
                foreach (TreeNode item in nodes)
                {
                    if (item.Tag == id)
                    {
                        findResult = item;
                        break;
                    }
                }
            }
            return findResult;
        }

        /// <summary>
        /// Keeps group and scale check marks consistent. Checked changes made in code raise
        /// AfterCheck with action Unknown, so returning early stops this handler's own assignments
        /// from cascading. For example, checking a scale sets its parent checked without
        /// re-checking all of that parent's other scales.
        /// </summary>
        private void treeView_ScaleList_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action == TreeViewAction.Unknown) return;
            if (e.Node.Tag is MdfBaseMapLayerGroup) //check according the state of group node, NOTE group node may has no displayScaleNode
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    // Each child assignment raises AfterCheck with action Unknown and returns
                    // immediately, so the parent state is not recomputed midway through the loop.
                    node.Checked = e.Node.Checked;
                }
            }
            else if (e.Node.Tag is Int32)
            {
                if (e.Node.Checked)
                {
                    //if displayScaleNode is checked, its' group is checked too.
                    e.Node.Parent.Checked = true;
                }
                else
                {
                    //if displayScaleNode is unchecked, we need to check if group node still has one checked displayScale
                    // Only when other scales in the group are unselected clear the parents' selection too
                    bool noOtherScalesSelected = true;
                    // The unchecked node is already false here, so the loop finds any remaining
                    // checked sibling. For example, with scales 0 and 2 checked, unchecking 2
                    // leaves the group checked, and unchecking 0 afterwards clears it.
                    foreach(TreeNode node in e.Node.Parent.Nodes)
                    {
                        if (node.Checked)
                        {
                            noOtherScalesSelected = false;
                            break;
                        }
                    }
                    e.Node.Parent.Checked = (!noOtherScalesSelected);                                        
                }
            }
        }
        #endregion

        /// <summary>
        /// An empty bounds text means no --extent option is generated.
        /// </summary>
        private void btn_ClearBounds_Click(object sender, EventArgs e)
        {
            tbx_Bounds.Text = string.Empty;
            boundsViewer.ClearRect();
        }

        /// <summary>
        /// Saves the map if needed and validates the options before building arguments.
        /// GenereateOptions relies on CheckOptions having accepted the bounds text. The tool is
        /// started with no window and is not waited on; any startup exception, such as a missing
        /// executable, is shown in a message box.
        /// </summary>
        private void btn_Generate_Click(object sender, EventArgs e)
        {
            #region check options
            //try to save current mapDef first
            if (!IsMapSaved())
                return;

            if (!CheckOptions())
                return;
            #endregion

            string pcproc_path = @"Autodesk.MisaLor.Studio.PreCacheTilesCommandLine.exe";
            pcproc_path = Path.Combine(Application.StartupPath, pcproc_path);

            string arguments = GenereateOptions();
            arguments += " --showgui"; //indicate that the UI should be shown for PreCacheTiles

            try
            {
                Process pcProc = new Process()
                {
                    StartInfo = 
                    {
                        FileName = pcproc_path,
                        Arguments = arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };
                pcProc.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName);
            }
        }

        /// <summary>
        /// Writes a batch file that switches to the tool's folder, runs the tool with the same
        /// options as Generate minus --showgui, and returns to the previous folder.
        /// </summary>
        private void btn_SaveScript_Click(object sender, EventArgs e)
        {
            #region check controls
            //first save map
            if (!IsMapSaved())
                return;

            if (!CheckOptions())
                return;
            #endregion

            if (saveBatchFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string pcproc_path = @"Autodesk.MisaLor.Studio.PreCacheTilesCommandLine.exe";
                pcproc_path = Path.Combine(Application.StartupPath, pcproc_path);

                string batName = Path.GetFileName(pcproc_path);
                string batFolder = Path.GetDirectoryName(pcproc_path);

                using (StreamWriter sw = new StreamWriter(saveBatchFileDialog.FileName))
                {
                    sw.WriteLine("@echo off");
                    sw.WriteLine("pushd \"" + batFolder + "\"");
                    sw.Write(batName); //util_PreCacheTilesUtility
                    sw.Write(" ");
                    #region make options
                    string options = GenereateOptions();
                    #endregion
                    //percent signs must be doubled in batch files to stay literal
                    sw.Write(options.Replace("%", "%%"));
                    sw.WriteLine(); //start a new line
                    sw.WriteLine("popd");
                }
            }
        }

        /// <summary>
        /// Builds a space-separated argument string. Site URL, user name, the EncryptPassword value
        /// and the map resource string are each quoted after EscapeOptionValue. Then come one
        /// --basegroups option per checked group, the thread count, the randomize flag, and the
        /// extent when bounds are set.
        /// </summary>
        private string GenereateOptions()
        {
            //in case outer program invoke this method alone
            ResourceControl rc = ResourceControl.FindResourceControl(this);
            // If this panel sits inside a MapEditor whose resource differs from the stored one,
            // that editor's resource replaces it, so the arguments always name the map being
            // edited.
            if (rc is MapEditor && rc.ResourceInfo != null && rc.ResourceInfo != MapResourceInfo)
            {
                mapResourceInfo = rc.ResourceInfo;
            }


            StringBuilder sb = new StringBuilder();
            //--siteurl|-s
            sb.AppendFormat("--siteurl=\"{0}\" ", EscapeOptionValue(this.MapResourceInfo.SiteConnection.SiteUrl));
            //--username|-u
            sb.AppendFormat("--username=\"{0}\" ", EscapeOptionValue(this.MapResourceInfo.SiteConnection.UserName));
            //--password|-p
            sb.AppendFormat("--password=\"{0}\" ", EscapeOptionValue(this.MapResourceInfo.SiteConnection.EncryptPassword));
            //--mapdefinitions|-m
            sb.AppendFormat("--mapdefinitions=\"{0}\" ", EscapeOptionValue(this.MapResourceInfo.ToString()));

            //--basegroups|-b
            foreach (TreeNode node in treeView_ScaleList.Nodes)
            {
                if ((node.Tag is MdfBaseMapLayerGroup) && node.Checked) //this node is a baseMapLayerGroup
                {
                    // Each checked group becomes, for example, --basegroups="Roads"$scaleindex=0,2
                    // followed by a space, where 0 and 2 are the checked scales' indexes in
                    // FiniteDisplayScales.
                    sb.AppendFormat("--basegroups=\"{0}\"$scaleindex=", EscapeOptionValue((node.Tag as MdfBaseMapLayerGroup).Name));// group name
                    foreach (TreeNode scaleNode in node.Nodes)
                    {
                        if (scaleNode.Checked)
                            sb.Append(scaleNode.Tag + ",");
                    }
                    // Replace over the last character only turns a trailing comma into the
                    // separating space, e.g. "=0,2," becomes "=0,2 ".
                    sb.Replace(',', ' ', sb.Length - 1, 1);
                }
            }

            //--threadcount|-t
            sb.AppendFormat("--threadcount=\"{0}\" ", numericUpDown_ThreadCount.Value);
            //--randomrize|-r
            if (cbx_RandomizeOrder.Checked)
                sb.Append("--randomrize ");

            //--extent|-e
            string bounds = tbx_Bounds.Text.Trim();
            if (!string.IsNullOrEmpty(bounds))
            {
                // Strips the enclosing angle brackets without checking them; CheckOptions has
                // already required the "<" and ">" form. For example, "<1.00, 2.00, 3.00, 4.00>"
                // becomes "1.00, 2.00, 3.00, 4.00".
                sb.AppendFormat("--extent=\"{0}\" ", bounds.Substring(1, bounds.Length - 2));
            }
            return sb.ToString();
        }

        //a double quote inside a quoted option value would end the value and let the rest act as further options or commands
        private static string EscapeOptionValue(object value)
        {
            // Null becomes empty, and every double quote is dropped, e.g. a"b becomes ab, so a
            // value cannot close its surrounding quotes.
            return value == null ? string.Empty : value.ToString().Replace("\"", string.Empty);
        }

        /// <summary>
        /// Returns true when there is nothing to save or the user answers Yes and the resource is
        /// saved. Any other answer returns false and cancels the caller.
        /// </summary>
        private bool IsMapSaved()
        {
            ResourceControl rc = FindResourceControl(this);
            if (rc.NeedsSave)
            {
                PreCacheTilesConfirmDialog d = new PreCacheTilesConfirmDialog();
                DialogResult result = d.ShowDialog(this);
                if (result == DialogResult.Yes)
                {
                    MisaLorStudio.GetInstance().SaveResource(rc);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        //In case that this function is invoked by MisaLor Studio's Site Explorer by selecting map definition
        private ResourceControl FindResourceControl(Control control)
        {
            // Walks up the Parent chain to the nearest ResourceControl, returning null when none
            // encloses the control.
            ResourceControl rc = null;

            while (control != null)
            {
                if (control is ResourceControl)
                    break;
                control = control.Parent;
            }
            if (control != null)
                rc = control as ResourceControl;

            return rc;
        }

        /// <summary>
        /// Requires at least one checked group node. Empty bounds are accepted. Otherwise the text
        /// must be "&lt;" and "&gt;" around exactly four numbers split by the culture's list
        /// separator, with min not greater than max on each axis.
        /// </summary>
        private bool CheckOptions()
        {
            #region check BaseLayerGroup selection
            bool groupSelected = false;
            foreach (TreeNode node in this.treeView_ScaleList.Nodes)
            {
                if (node.Checked)
                {
                    groupSelected = true;
                    break;
                }
            }
            if (!groupSelected)
            {
                MessageBox.Show(LocalizedStrings.GetString("PreCacheTiles.BaseLayerGroupSelectionErrorMessage"),
                                LocalizedStrings.GetString("PreCacheTiles.BaseLayerGroupSelectionErrorCaption"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            #endregion

            #region check bounding box
            bool boundsValid = false;
            string bounds = tbx_Bounds.Text.Trim();
            if (string.IsNullOrEmpty(bounds))
                return true;

            IFormatProvider culture = System.Globalization.CultureInfo.CurrentCulture;
            char sep = GetNumericListSeparator(culture);

            if (bounds.StartsWith("<") && bounds.EndsWith(">"))
            {
                bounds = bounds.Substring(1, bounds.Length - 2);
                string[] boundsArr = bounds.Split(sep);
                if (boundsArr.Length == 4)
                {
                    try
                    {
                        double minx = Convert.ToDouble(boundsArr[0]);
                        double miny = Convert.ToDouble(boundsArr[1]);
                        double maxx = Convert.ToDouble(boundsArr[2]);
                        double maxy = Convert.ToDouble(boundsArr[3]);
                        if (minx <= maxx && miny <= maxy)
                            boundsValid = true;
                    }
                    catch { }
                }
            }

            if (!boundsValid)
            {
                MessageBox.Show(LocalizedStrings.GetString("PreCacheTiles.BoundingBoxErrorMessage"),
                                LocalizedStrings.GetString("PreCacheTiles.BoundingBoxErrorCaption"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Runs every 300 ms while drawing is active. The first time the viewer's bounds differ
        /// from the stored ones, they are copied, formatted into the text box, drawn as a
        /// rectangle, and drawing stops. While the bounds are unchanged, polling continues until
        /// the viewer stops digitizing.
        /// </summary>
        private void timerBounds_Tick(object sender, EventArgs e)
        {

            if (minX == boundsViewer.GetBounds().MinX
                && minY == boundsViewer.GetBounds().MinY
                && maxX == boundsViewer.GetBounds().MaxX
                && maxY == boundsViewer.GetBounds().MaxY)
            {
                if (!boundsViewer.IsDigitizing())
                {
                    timerBounds.Enabled = false;
                    boundsViewer.EndDrawBounds();
                    btn_DrawBounds.Checked = false;
                }

            }
            else
            {
                minX = boundsViewer.GetBounds().MinX;
                minY = boundsViewer.GetBounds().MinY;
                maxX = boundsViewer.GetBounds().MaxX;
                maxY = boundsViewer.GetBounds().MaxY;

                IFormatProvider culture = System.Globalization.CultureInfo.CurrentCulture;
                char sep = GetNumericListSeparator(culture);
                // The ".00" format keeps two decimals and omits a leading zero, e.g. 12.3456 gives
                // "12.35" and 0.5 gives ".50". The result is a string like "<12.35, .50, 40.00,
                // 41.25>".
                tbx_Bounds.Text = ("<" + minX.ToString(".00", culture) +
                                    sep + " " + minY.ToString(".00", culture) +
                                    sep + " " + maxX.ToString(".00", culture) +
                                    sep + " " + maxY.ToString(".00", culture) +
                                    ">");
                timerBounds.Enabled = false;
                boundsViewer.DrawRect(new MdfBox2D(this.minX, this.minY, this.maxX, this.maxY));
                boundsViewer.EndDrawBounds();
                btn_DrawBounds.Checked = false;
            }
        }


        /// <summary>
        /// Returns ',' unless the culture's decimal separator starts with ',', in which case ';' is
        /// used. For example, a culture with "." decimals gives ',' and one with "," decimals gives
        /// ';', so the bounds text can still be split unambiguously.
        /// </summary>
        internal static char GetNumericListSeparator(IFormatProvider provider)
        {
            char sep = ',';
            System.Globalization.NumberFormatInfo numInfo = System.Globalization.NumberFormatInfo.GetInstance(provider);
            if ((numInfo.NumberDecimalSeparator.Length > 0) && (sep == numInfo.NumberDecimalSeparator[0]))
            {
                sep = ';';
            }
            return sep;
        }

        /// <summary>
        /// Clears any old rectangle and zeroes the stored bounds before starting the timer, so the
        /// first real rectangle from the viewer counts as a change in timerBounds_Tick.
        /// </summary>
        private void btn_DrawBounds_Click(object sender, EventArgs e)
        {
            boundsViewer.ClearRect();
            minX = minY = maxX = maxY = 0;
            timerBounds.Enabled = true;
            boundsViewer.DrawBounds();
        }




    }
}
