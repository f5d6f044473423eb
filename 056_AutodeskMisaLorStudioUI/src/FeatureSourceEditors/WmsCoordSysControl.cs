/*
 * Shows the layers of a WMS feature source in a tree grid and lets the user set, per layer, an
 * image format, style, server coordinate system code, coordinate system override and transparent
 * background. RefreshListSchema connects through FDO using the feature source's server and login
 * parameters, reads stored overrides, builds layer items and their tree (cached per server) and
 * fills the columns. Embedded combo box, picker and check box controls write edits into the
 * WMSLayerItem held in each row's Tag, and CreateConfigDocument serializes those items. Overrides
 * are supplemental spatial contexts on the feature source, changed through undoable commands.
 * SetContext must run before any refresh.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using Autodesk.MisaLor.Studio.Site;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Providers.WMS;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Providers.WMS.Override;
using Autodesk.MisaLor.Studio.UI.CoordSys;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Common.Xml;
using System.IO;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class WmsCoordSysControl : UserControl
    {
        #region Private member variables

        /// <summary>
        /// Column positions start at -1 in the constructor and are set to 1 through 5 by
        /// GetSchemaListViewColumns. Every cell lookup and every comparison with m_ColHit goes
        /// through these fields, so they must agree with the order in which the headers are
        /// inserted there.
        /// </summary>
        private int m_idxMatchingCSColumn;
        private int m_idxStyleColumn;
        private int m_idxFormatColumn;
        private int m_idxEPSGColumn;
        private int m_idxBackgroundColumn;
        /// <summary>
        /// Cell under the last mouse-up in the grid, -1 when there is none. OnMouseUp sets both;
        /// the combo box handlers read them to know which cell to save; RemoveComboBoxFromCell
        /// resets both to -1, after which comboBox_SelectedValueChanged saves nothing.
        /// </summary>
        private int m_ColHit = -1;
        private int m_RowHit = -1;
        /// <summary>
        /// Replaced by a new WMS connection on each RefreshListSchema. Helper methods open it when
        /// it is not open and close it in their finally blocks, so it is left closed between calls.
        /// It is null until the first refresh, so the format, style and code lists and
        /// CreateConfigDocument depend on a refresh having run.
        /// </summary>
        private OSGeo.FDO.Connections.IConnection conn;
        private string helpContextID;
        /// <summary>
        /// Cache from server string, compared case-insensitively, to the schema-name-to-layer-items
        /// dictionary built for it. A server seen before reuses its items instead of describing the
        /// schema again, so pressing Refresh for the same server does not reload its layers from
        /// the server.
        /// </summary>
        private IDictionary m_FeatureServerToRFIs = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Item_Info lists cached under the same server keys as m_FeatureServerToRFIs. Both are
        /// written together in RefreshListSchema and must stay in step, because rows find their
        /// Item_Info by the layer item's IndexKey.
        /// </summary>
        private IDictionary m_FeatureServerToRFIsWithTree = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
        private IDictionary _EPSGCodes = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
        private CustomEditorBase customEditorBase;
        private Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource;
        /// <summary>
        /// Class overrides read by GetSchemaMapping from the mapping stored with the feature
        /// source; they supply image format, style, transparency and spatial context association.
        /// The field is only assigned when a mapping with at least one entry is read, otherwise it
        /// keeps its previous value, null at first.
        /// </summary>
        private OvClassCollection overrideClassCollection;
        private FeatureSourceInfo featureSourceInfo;
        private FeatureSourceEditor featureSourceEditor;
        /// <summary>
        /// A single dialog reused for every override; OverrideCoordinateSystem sets its
        /// CoordinateSystem before each ShowDialog and reads it back after OK.
        /// </summary>
        private CoordinateSystemSelector coordinateSystemSelectorDialog;
        /// <summary>
        /// Spatial contexts reported by the server. createRasterFileItems clears it, and
        /// GetSpatialContextInfoFromProperty fills it on the first raster property that needs it,
        /// so one schema description fetches them once.
        /// </summary>
        private List<SpatialContextInfo> spatialContextInfoListFromWMSServer;
        /// <summary>
        /// Item_Info entries for the layer items, holding ParentIndex, Level and ChildrenCount.
        /// Lookups use a layer item's IndexKey as the list position, which assumes position equals
        /// the class index it was built from.
        /// </summary>
        private ArrayList m_RFIsWithTree;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private WMSListView listViewSchema;
        private System.Windows.Forms.GroupBox groupBoxForWmsListView;
        private System.Windows.Forms.ImageList imageListSchemaState;
        private System.Windows.Forms.ImageList imageListSchemaCheckBox;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor. Create componentes and sets up events handlers
        /// </summary>
        public WmsCoordSysControl()
        {
            //set column's index
            m_idxMatchingCSColumn = -1;
            m_idxStyleColumn = -1;
            m_idxFormatColumn = -1;
            m_idxEPSGColumn = -1;
            m_idxBackgroundColumn = -1;

            // Must run before CreateAndAddListViewSchema, which adds the grid to
            // groupBoxForWmsListView and uses the image lists created here.
            InitializeComponent();

            spatialContextInfoListFromWMSServer = new List<SpatialContextInfo>();
            // The lookup field has no initializer, so it is created here before any refresh can
            // add check boxes to it.
            transparentCheckBoxDict = new Dictionary<CheckBox, int>();

            // One shared combo box edits the format, style and server code cells. It starts hidden
            // and is only attached to a cell and subscribed to by AddComboBoxToCell.
            comboBox = new ComboBoxInputKey();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.FormattingEnabled = true;
            comboBox.Location = new System.Drawing.Point(1, 1);
            comboBox.Name = "comboBox";
            comboBox.Size = new System.Drawing.Size(45, 21);
            this.TabIndex = 10;
            comboBox.Visible = false;

            coordinateSystemSelectorDialog = new CoordinateSystemSelector();

            csPicker = new CSPicker();
            csPicker.Visible = false;
            // The picker's button opens the same override dialog as the Edit toolbar button.
            csPicker.Button.Click += new EventHandler(csPicker_Click);

            // The grid is built in code as a TreeGrid and stored in the WMSListView field; methods
            // that need tree members cast it back.
            CreateAndAddListViewSchema();

            //Add columns to the tree control
            listViewSchema.Columns.AddRange(GetSchemaListViewColumns());

            //Add events handlers
            this.Load += new EventHandler(OnLoad);
            listViewSchema.MouseUp += new MouseEventHandler(OnMouseUp);
            listViewSchema.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
            listViewSchema.GotFocus += new EventHandler(OnGotFocus);
            listViewSchema.LostFocus += new EventHandler(OnLostFocus);

            // The control starts empty and disabled; only a refresh that yields rows enables the
            // grid again.
            DisableCoordSysControl();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Sets the context of the coordinate system control
        /// </summary>
        /// <param name="ceb">The custom editor holding the feature source</param>
        /// <param name="helpContextID">The help context id</param>
        public void SetContext(CustomEditorBase ceb, string helpContextID)
        {
            customEditorBase = ceb;
            // The feature source and editor stored here are used by every refresh, override and
            // remove; featureSourceInfo stays null if ResourceInfo is not a FeatureSourceInfo, and
            // later code reads it again when needed.
            featureSource = ceb.FeatureSource;
            featureSourceEditor = ceb.FeatureSourceEditor;
            featureSourceInfo = featureSourceEditor.ResourceInfo as FeatureSourceInfo;

            // Each call adds one more subscription; nothing in this class removes it.
            featureSource.FeatureSourceChanged += OnFeatureSourceChanged;

            this.helpContextID = helpContextID;
        }

        #endregion

        #region FeatureSource event handlers

        /// <summary>
        /// Sets up the images for the schema.
        /// This cannot be done in the constructor because the context is
        /// not set up there.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">the event arguments</param>
        private void OnLoad(object sender, EventArgs e)
        {
            //Set up the images.
            listViewSchema.SetColumnImage();
        }

        /// <summary>
        /// Saves selected listViewSchema so we can retrieve the value
        /// at openning the context menu
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">the event arguments</param>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Both hits are cleared first so an early return leaves no stale cell for the combo
            // box handlers.
            m_RowHit = m_ColHit = -1;
            ListViewItem item = listViewSchema.GetItemAt(e.X, e.Y);

            // in case user clicked in the checkbox column where there's an item 
            // this might happen if you collapse a tree node with its children sticking 
            // out to the checkbox column.
            if (item != null)
            {
                // When a row is under the pointer it is read again at x = 25 at the same height,
                // so the row is taken from the first column even when the click landed on a tree
                // node's child cell sticking out elsewhere.
                item = listViewSchema.GetItemAt(25, e.Y);
            }

            if (item == null)
            {
                toolStripButtonEdit.Enabled = false;
                toolStripButtonRemove.Enabled = false;
                return;
            }

            // Finds the sub-item whose bounds contain the click; iCol stays -1 when none does, for
            // example a click to the right of the last column, and bounds then holds the last cell
            // tested.
            int iCol = -1;
            Rectangle bounds = Rectangle.Empty;
            for (int i = 0; i < item.SubItems.Count; i++)
            {
                bounds = listViewSchema.GetSubItemBounds(item, i);
                if (bounds.Contains(e.X, e.Y))
                {
                    iCol = i;
                    break;
                }
            }

            m_ColHit = iCol;
            m_RowHit = item.Index;

            if (m_RowHit != -1)
            {
                toolStripButtonEdit.Enabled = true;
                toolStripButtonRemove.Enabled = true;
            }

            // Only non-abstract rows in the format (1), server code (2) and style (4) columns get
            // the combo box; iCol -1 never matches.
            if (IsColumnComboBoxEditable(iCol, item.Index))
            {
                listViewSchema.ScrollRectVisible(bounds);
                DisplayColumnComboBox(comboBox, m_ColHit, m_RowHit);
            }

            if (m_RowHit == -1 || m_ColHit == -1)
            {
                return;
            }

            // Abstract rows are schema or grouping nodes and get no coordinate system picker.
            WMSLayerItem layerItemNew = (WMSLayerItem)listViewSchema.Items[m_RowHit].Tag;
            if (layerItemNew.IsAbstract)
            {
                return;
            }

            TreeGridNode hitNode = (TreeGridNode)listViewSchema.Items[m_RowHit];

            // The layer coordinate system column (3) gets the picker, seeded with the cell text.
            // It is embedded only if not already present, and the Leave handler added here is
            // removed again in csPicker_Leave so handlers do not pile up.
            if (m_ColHit == m_idxMatchingCSColumn)
            {
                csPicker.Visible = true;
                csPicker.Value = hitNode.SubItems[m_ColHit].Text;
                if (!listViewSchema.ContainsEmbeddedControl(csPicker))
                {
                    listViewSchema.AddEmbeddedControl(csPicker, m_ColHit, m_RowHit);
                    csPicker.Leave += new EventHandler(csPicker_Leave);
                    csPicker.BringToFront();
                    csPicker.Focus();
                }

            }
        }

        /// <summary>
        /// Update toolbar buttons
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">EventArgs parameters</param>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Updates toolstrip buttons on Got Focus
        /// </summary>
        /// <param name="sender"> sender object</param>
        /// <param name="e">list's EventArgs</param>
        private void OnGotFocus(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Disables toolstrip buttons
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">list's EventArgs</param>
        private void OnLostFocus(object sender, EventArgs e)
        {
            // UpdateStatus enables the buttons again when the grid regains focus or its selection
            // changes.
            toolStripButtonEdit.Enabled = false;
            toolStripButtonRemove.Enabled = false;
        }


        /// <summary>
        /// Called when the feature source changes.
        /// Refreshes the coordinate system display so it uses the new
        /// coordinate system.
        /// </summary>
        /// <param name="source">sender object</param>
        /// <param name="arg">Event object send with this event</param>
        private void OnFeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Events raised while the editor sets IgnoreModelEvents are skipped entirely.
            if (customEditorBase.IgnoreModelEvents)
            {
                return;
            }

            // Only the two spatial context cases read sci; for other change types Data may not be
            // a SpatialContext and sci is then null.
            SpatialContext sci = arg.Data as SpatialContext;
            switch (arg.ChangeType)
            {
                //supplemented feature class information add
                case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextAdded:
                    // Supplemental spatial contexts are named after a layer's server code
                    // (LayerEPSGCode), so the update reaches every row whose code equals the
                    // context name.
                    UpdateCooordSysTable(sci.Name, sci.CoordinateSystem);
                    return;

                //coordinate system of a spatial context changed
                case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated:
                    UpdateCooordSysTable(sci.Name, sci.CoordinateSystem);
                    return;

                //refreshes schema listview
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceConfiguration:

                    // Old check boxes are detached first because
                    // RefreshCoordinateSystemsInSchemaListView embeds a new one in every
                    // background cell; otherwise each cell would hold two and the lookup would
                    // keep stale entries.
                    ClearTransparentCheckBoxes();
                    RefreshCoordinateSystemsInSchemaListView();
                    return;

                //schema changes disable the control
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassAdded:
                // Any class add, rename or removal falls through to clear and disable the grid
                // until the user refreshes; other change types are ignored.
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassNameChanged:
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassRemoved:
                    break;

                default:
                    return;
            }

            DisableCoordSysControl();
        }
        #endregion

        #region Column comboBox event handlers

        /// <summary>
        /// Saves the value selected in the combobox
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event Arguments</param>
        private void comboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // m_ColHit is -1 once the box has been detached, so a late value change does not write
            // to a cell.
            if (-1 != m_ColHit)
            {
                // Runs before the save so that choosing a server code also updates the coordinate
                // system column of the same row.
                OnComboxSelectedValueChanged();
                SaveColumnComboBox(comboBox, m_ColHit, m_RowHit);
            }
        }

        /// <summary>
        /// remove comboBox from the cell
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event Arguments</param>
        private void comboBox_Leave(object sender, EventArgs e)
        {
            RemoveComboBoxFromCell(comboBox);
        }

        /// <summary>
        /// Cancel or save changes to the combobox
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">key event arguments</param>
        private void comboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Escape only detaches the box; a selection made before it has already been saved
                // by comboBox_SelectedValueChanged.
                case (Char)(int)Keys.Escape:
                    RemoveComboBoxFromCell(comboBox);
                    return;

                case (Char)(int)Keys.Enter:
                    // Saves before detaching because RemoveComboBoxFromCell resets m_ColHit and
                    // m_RowHit to -1, and the save needs them.
                    SaveColumnComboBox(comboBox, m_ColHit, m_RowHit);
                    RemoveComboBoxFromCell(comboBox);
                    return;
            }
        }

        /// <summary>
        /// For EPSG combopox update Coordinate system column with the corresponding coordinateSystem
        /// </summary>
        private void OnComboxSelectedValueChanged()
        {
            //check which column's value has changed
            if (m_ColHit == m_idxEPSGColumn)
            {
                //get the current value
                string epsgCodeStr = comboBox.SelectedItem.ToString();
                // A value such as "EPSG:4326" is split at the first colon and "4326" is passed to
                // EPSGCodeToMentorCode; text with no colon, or ending in one, leaves the row
                // unchanged.
                if (!string.IsNullOrEmpty(epsgCodeStr))
                {
                    //get the corresponding epsgCode
                    int index = epsgCodeStr.IndexOf(":");
                    if (index >= 0 && index + 1 < epsgCodeStr.Length)
                    {
                        string epsgCode = epsgCodeStr.Substring(index + 1);
                        string wktString = CoordSysUtils.EPSGCodeToMentorCode(epsgCode);

                        WMSLayerItem wmsItem =
                            (WMSLayerItem)listViewSchema.Items[m_RowHit].Tag;

                        // No mapped coordinate system shows the localized Unknown text in black
                        // and flags the item as unknown; a mapped one is shown in gray and clears
                        // the flag.
                        if (string.IsNullOrEmpty(wktString))
                        {
                            wktString = LocalizedStrings.GetString("WmsCoordSysControl.Unknown");
                            wmsItem.IsCSUnknown = true;

                            //update color
                            listViewSchema.Items[m_RowHit].SubItems[m_idxMatchingCSColumn].ForeColor =
                                Color.Black;
                        }
                        else
                        {
                            wmsItem.IsCSUnknown = false;
                            listViewSchema.Items[m_RowHit].SubItems[m_idxMatchingCSColumn].ForeColor =
                                Color.Gray;
                        }

                        listViewSchema.Items[m_RowHit].SubItems[m_idxMatchingCSColumn].Text = wktString;
                    }
                }
            }
        }

        #endregion

        #region Column csPicker event handlers

        /// <summary>
        /// Overrides the coordinate system of the selected layer
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event Arguments</param>
        private void csPicker_Click(object sender, EventArgs e)
        {
            OverrideCoordinateSystem();
        }

        /// <summary>
        /// Remove the CSPicker control from the cell
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event Arguments</param>
        private void csPicker_Leave(object sender, EventArgs e)
        {
            // Unsubscribing here keeps OnMouseUp from adding a second Leave handler the next time
            // the picker is embedded.
            csPicker.Leave -= new EventHandler(csPicker_Leave);
            listViewSchema.RemoveEmbeddedControl(csPicker);
            csPicker.Visible = false;
        }

        #endregion

        /// <summary>
        /// Handles a background check box: the row index recorded when the box was embedded picks
        /// the row, checked means transparent and unchecked blue, and that color is written to the
        /// node's cell, the layer item's color, its background string and its Transparent flag.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {

            CheckBox checkTransparent = (CheckBox)sender as CheckBox;
            // The indexer throws if the box is not in the dictionary; for a stored row the
            // nullable conversion returns that same int.
            int rowIndex = transparentCheckBoxDict[checkTransparent] as int? ?? default(int);
            Color itemColor;
            if (checkTransparent.Checked) { itemColor = Color.Transparent; }
            else { itemColor = Color.Blue; }


            WMSLayerItem layerItem = (WMSLayerItem)listViewSchema.Items[rowIndex].Tag;
            TreeGridNode node = (TreeGridNode)listViewSchema.Items[rowIndex];
            node.ColorSubItemValue = itemColor;
            layerItem.ItemColor = itemColor;

            // Color.Transparent has R, G and B of 255 and becomes "0xFFFFFF"; Color.Blue becomes
            // "0x0000FF".
            layerItem.LayerBackgroundColor = convertColorFormat(itemColor);
            layerItem.Transparent = checkTransparent.Checked;
        }

        #region Event handlers

        /// <summary>
        /// Refreshes the coordinate system list
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            this.Focus();
            RefreshListSchema();
        }

        /// <summary>
        /// Overrides the selected coordinate system
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            OverrideCoordinateSystem();
        }

        /// <summary>
        /// Removes the selected coordinate system
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            // All removals from one click go into one composite command so they are handled as a
            // single step.
            CompositeCommand cc = new CompositeCommand(LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemRemove"));

            List<Autodesk.MisaLor.Studio.Feature.SpatialContext> spatialContextInfoList =
                                featureSource.GetSupplementalSpatialContextInfos();

            WMSLayerItem layerItem;
            foreach (ListViewItem lvi in listViewSchema.SelectedItems)
            {
                foreach (SpatialContext sci in spatialContextInfoList)
                {
                    layerItem = (WMSLayerItem)lvi.Tag;
                    // Supplemental contexts are matched by name against the row's server code, and
                    // only those with a non-empty coordinate system are removed; the first match
                    // ends the search for that row.
                    if (sci.Name == layerItem.LayerEPSGCode && sci.CoordinateSystem != string.Empty)
                    {
                        cc.AddCommand(new RemoveSupplementalSpatialContextCommand(
                            featureSource,
                            sci,
                            LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemRemove")));
                        break;
                    }
                }
            }

            // An empty composite, when no selected row had an override, is not handed to the
            // command handler.
            if (!cc.Empty)
            {
                ch.AddCommand(cc);
            }
        }
        #endregion

        /// <summary>
        /// Updates the coordinate system column of the layers that use the given spatial context
        /// </summary>
        /// <param name="spatialContext">Spatial context name</param>
        /// <param name="coordSys">New coordinate system</param>
        private void UpdateCooordSysTable(string spatialContext, string coordSys)
        {
            WMSLayerItem layerItem;
            foreach (ListViewItem lvi in listViewSchema.Items)
            {
                layerItem = (WMSLayerItem)lvi.Tag;
                // A row without a layer item ends the whole loop, and UpdateStatus is then not
                // called.
                if (layerItem == null)
                {
                    return;
                }
                if (layerItem.LayerEPSGCode == spatialContext)
                {
                    // The display name comes from GetCoordinateSystemDisplayName with
                    // returnUnknown true, so an empty coordinate system shows the Unknown text.
                    lvi.SubItems[m_idxMatchingCSColumn].Text = GetCoordinateSystemDisplayName(coordSys, true);
                }
            }
            UpdateStatus();
        }

        /// <summary>
        /// Lets the user pick a coordinate system that overrides the one of the selected layer
        /// </summary>
        private void OverrideCoordinateSystem()
        {
            // With nothing selected the first row is selected and edited; the grid is expected to
            // hold at least one row here.
            if (listViewSchema.SelectedItems.Count == 0)
            {
                listViewSchema.Items[0].Selected = true;
            }

            // Only the first selected row is edited; its server code is also the supplemental
            // spatial context name written by the command.
            WMSLayerItem layerItem = (WMSLayerItem)listViewSchema.SelectedItems[0].Tag;
            string spatialContextName = layerItem.LayerEPSGCode;

            List<Autodesk.MisaLor.Studio.Feature.SpatialContext> spatialContextInfoList =
                featureSource.GetSupplementalSpatialContextInfos();
            // The current override is looked up first; an empty result means the layer has none
            // yet.
            string currentCoordSys = "";
            foreach (Autodesk.MisaLor.Studio.Feature.SpatialContext sci in spatialContextInfoList)
            {
                if (sci.Name == spatialContextName)
                {
                    currentCoordSys = sci.CoordinateSystem;
                    break;
                }
            }

            //no override, use the coordinate system of the data source
            if (currentCoordSys == string.Empty)
            {
                // Without an override, the coordinate system WKT of the same-named context in the
                // data source's own spatial context XML is used as the starting value.
                if (featureSourceInfo == null)
                {
                    featureSourceInfo = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
                }
                if (featureSourceInfo != null)
                {
                    MemoryStream stream = new MemoryStream();
                    try
                    {
                        featureSourceInfo.GetSpatialContexts(stream);
                        System.Xml.Serialization.XmlSerializer serializer =
                            new System.Xml.Serialization.XmlSerializer(typeof(FdoSpatialContextList));
                        System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
                        // No external resources are resolved while parsing the spatial context
                        // XML.
                        reader.XmlResolver = null;
                        FdoSpatialContextList contextList = (FdoSpatialContextList)serializer.Deserialize(reader);
                        if (contextList.SpatialContext != null)
                        {
                            foreach (FdoSpatialContextListSpatialContext context in contextList.SpatialContext)
                            {
                                if (context.Name == spatialContextName)
                                {
                                    currentCoordSys = context.CoordinateSystemWkt;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        stream.Close();
                    }
                }
            }

            // When nothing was found the dialog opens on a local non-earth system in meters.
            coordinateSystemSelectorDialog.CoordinateSystem = string.IsNullOrEmpty(currentCoordSys)
                ? "LOCAL_CS[\"Non-Earth (Meter)\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\", 1],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]"
                : currentCoordSys;

            // Only OK creates a command; it records currentCoordSys, the value shown when the
            // dialog opened, as the value for Undo.
            if (coordinateSystemSelectorDialog.ShowDialog() == DialogResult.OK)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ChangeSupplementalSpatialContextCommand command = new ChangeSupplementalSpatialContextCommand(
                    featureSource,
                    spatialContextName,
                    coordinateSystemSelectorDialog.CoordinateSystem,
                    currentCoordSys,
                    LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemChange"));
                ch.AddCommand(command);
                listViewSchema.Focus();
            }
        }

        /// <summary>
        /// Gets the schema list view columns
        /// </summary>
        /// <returns>column headers for schema listView</returns>
        private ColumnHeader[] GetSchemaListViewColumns()
        {
            // The resulting order is name (0), image format (1), server code (2), layer coordinate
            // system (3), style (4) and background (5).
            ColumnHeaderEx header0 = new ColumnHeaderEx();
            header0.Text = LocalizedStrings.GetString("WmsCoordSysControl.Schema");
            header0.Width = 200;

            ColumnHeaderEx header1 = new ColumnHeaderEx();
            header1.Text = LocalizedStrings.GetString("WmsCoordSysControl.ImageFormat");
            header1.Width = 100;
            m_idxFormatColumn = 1;

            ColumnHeaderEx header2 = new ColumnHeaderEx();
            header2.Text = LocalizedStrings.GetString("WmsCoordSysControl.ServerCSCode");
            header2.Width = 130;
            header2.HasAutoHideColumn = true;
            m_idxEPSGColumn = 2;

            ColumnHeaderEx header3 = new ColumnHeaderEx();
            header3.Text = LocalizedStrings.GetString("WmsCoordSysControl.LayerCSCode");
            header3.Width = 160;
            m_idxMatchingCSColumn = 3;

            ColumnHeaderEx header4 = new ColumnHeaderEx();
            header4.Text = LocalizedStrings.GetString("WmsCoordSysControl.Style");
            header4.Width = 130;
            m_idxStyleColumn = 4;

            ColumnHeaderEx header5 = new ColumnHeaderEx();
            header5.Text = LocalizedStrings.GetString("WmsCoordSysControl.Background");
            header5.Width = 130;
            m_idxBackgroundColumn = 5;

            ((TreeGrid)listViewSchema).ColorColumnIndex = m_idxBackgroundColumn;

            // Each Insert uses an index equal to the list's current count, so the headers end up
            // in index order; changing one index field means changing the others, since Insert
            // past Count throws.
            List<ColumnHeader> listViewSchemaColumns = new List<ColumnHeader>(6);
            listViewSchemaColumns.Insert(0, header0);
            listViewSchemaColumns.Insert(m_idxFormatColumn, header1);
            listViewSchemaColumns.Insert(m_idxEPSGColumn, header2);
            listViewSchemaColumns.Insert(m_idxMatchingCSColumn, header3);
            listViewSchemaColumns.Insert(m_idxStyleColumn, header4);
            listViewSchemaColumns.Insert(m_idxBackgroundColumn, header5);

            return listViewSchemaColumns.ToArray();
        }



        /// <summary>
        /// Create/add the schema listView to the WMS Editor
        /// if the schema listView exists do nothing
        /// this users might called it several times
        /// </summary>
        private bool CreateAndAddListViewSchema()
        {
            // Returns false and changes nothing when the grid already exists; the constructor
            // ignores the result.
            if (listViewSchema != null)
            {
                return false;
            }
            listViewSchema = new TreeGrid();
            listViewSchema.AllowColumnReorder = false;
            listViewSchema.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | AnchorStyles.Left)));
            listViewSchema.CheckBoxes = false;
            listViewSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewSchema.FullRowSelect = true;
            listViewSchema.Name = "listViewSchema";
            listViewSchema.ShowItemToolTips = true;
            listViewSchema.Sorting = System.Windows.Forms.SortOrder.None;
            listViewSchema.TabIndex = 0;
            listViewSchema.UseCompatibleStateImageBehavior = false;
            listViewSchema.View = System.Windows.Forms.View.Details;
            groupBoxForWmsListView.Controls.Add(listViewSchema);
            ((TreeGrid)listViewSchema).CheckBoxImageList = imageListSchemaCheckBox;
            ((TreeGrid)listViewSchema).TreeImageList = imageListSchemaState;

            return true;
        }
        /// <summary>
        /// Checks if a giving schema class is abstract or it's type FEATURE_CLASS
        /// </summary>
        /// <param name="schema">Schema that contains the class</param>
        /// <param name="className">Class name</param>
        /// <returns>True if all conditions are ok, otherwise returns false</returns>
        private bool IsClassVisible(FeatureSchema schema, string className)
        {
            // The name is looked up again in the schema's class collection; an empty name, a null
            // collection, an unknown name, an abstract class or any class type other than a
            // feature class gives false, and createRasterFileItems turns such classes into
            // grouping rows.
            if (string.IsNullOrEmpty(className))
            {
                return false;
            }

            ClassCollection classes = schema.Classes;
            if (null == classes)
            {
                return false;
            }

            OSGeo.FDO.Schema.ClassDefinition classDef = classes[className];
            if (null == classDef)
            {
                return false;
            }

            if (classDef.IsAbstract)
            {
                return false;
            }

            if (OSGeo.FDO.Schema.ClassType.ClassType_FeatureClass != classDef.ClassType)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets all the raster file items.
        /// </summary>
        /// <returns>a dictionary of schema names to lists of WMSLayerItems</returns>
        private IDictionary createRasterFileItems(FeatureSourceInfo featureSourceInfo)
        {
            // Describes every schema over conn and returns a Hashtable from schema name to an
            // ArrayList of WMSLayerItems, one per non-feature class and one per feature class with
            // a spatial context, while filling m_RFIsWithTree with their tree structure.
            try
            {
                // Cleared so GetSpatialContextInfoFromProperty asks the current server for its
                // spatial contexts again.
                spatialContextInfoListFromWMSServer.Clear();
                if (conn.ConnectionState != OSGeo.FDO.Connections.ConnectionState.ConnectionState_Open)
                {
                    conn.Open();
                }

                //describe the schema
                OSGeo.FDO.Commands.Schema.IDescribeSchema describeSchema =
                    (OSGeo.FDO.Commands.Schema.IDescribeSchema)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_DescribeSchema);
                OSGeo.FDO.Schema.FeatureSchemaCollection schemas = describeSchema.Execute();

                // A null schema collection returns null, which RefreshListSchema turns into a
                // failure that disables the grid; the finally block still closes the connection.
                if (null == schemas)
                {
                    return null;
                }

                //layer items by schema name to be returned
                IDictionary ewlis = new Hashtable();

                //go through schemas
                int schemaCount = schemas.Count;
                for (int i = 0; i < schemaCount; i++)
                {
                    OSGeo.FDO.Schema.FeatureSchema schema = schemas[i];
                    if (null == schema)
                    {
                        continue;
                    }

                    string schemaName = schema.Name;
                    ArrayList layerslList = new System.Collections.ArrayList();
                    // Adding a second schema with the same name throws.
                    ewlis.Add(schemaName, layerslList);
                    // A new list is started for each schema, so after the loop the field holds the
                    // last schema's entries, and that list is what RefreshListSchema caches and
                    // reads.
                    m_RFIsWithTree
                        = new ArrayList();

                    ClassCollection classes = schema.Classes;

                    //go through each class
                    int classCount = classes.Count;
                    for (int j = 0; j < classCount; j++)
                    {
                        OSGeo.FDO.Schema.ClassDefinition classDef = classes[j];
                        if (null == classDef)
                        {
                            continue;
                        }

                        string className = classDef.Name;
                        string originalName = classDef.QualifiedName;
                        if (!IsClassVisible(schema, className))
                        {
                            //production class
                            string description = classDef.Description;

                            if (string.IsNullOrEmpty(description))
                            {
                                description = classDef.Name;
                            }
                            WMSLayerItem wmsLayerItem = new WMSLayerItem(description);
                            // IndexKey is the class position j; Item_Info.IndexKey copies it and
                            // later lookups use it as the list position.
                            wmsLayerItem.IndexKey = j;

                            Item_Info itemInfo = new Item_Info();
                            itemInfo.IndexKey = wmsLayerItem.IndexKey;
                            // The first class is the root (ParentIndex -1); any other class points
                            // at its base class's position. For classes [Root, A based on Root, B
                            // based on A] the parents are -1, 0 and 1.
                            if (itemInfo.IndexKey == 0)
                            {
                                itemInfo.ParentIndex = -1;
                            }
                            else
                            {

                                OSGeo.FDO.Schema.ClassDefinition baseClassDef = classDef.BaseClass;

                                int response = classes.IndexOf(baseClassDef);
                                itemInfo.ParentIndex = response;
                            }
                            wmsLayerItem.LayerOriginalName = className;

                            // Marked abstract so the row gets blank style and background cells, no
                            // editors and no check box.
                            wmsLayerItem.IsAbstract = true;//production class is like an abstract class(to be root of the tree)
                            itemInfo.IsCollpased = false;
                            m_RFIsWithTree.Add(itemInfo);

                            layerslList.Add(wmsLayerItem);
                        }
                        else
                        {
                            string description = classDef.Description;
                            if (string.IsNullOrEmpty(description))
                            {
                                description = classDef.Name;
                            }

                            //get full names of this class and its ancestors
                            StringBuilder fullClassName = new StringBuilder(className);
                            StringBuilder fullDescription = new StringBuilder(description);

                            OSGeo.FDO.Schema.ClassDefinition currentClass = classDef.BaseClass;
                            while (null != currentClass)
                            {
                                fullClassName.Insert(0, '.');
                                fullClassName.Insert(0, currentClass.Name);
                                if (currentClass.Description != null)
                                {
                                    fullDescription.Insert(0, '.');
                                    fullDescription.Insert(0, currentClass.Description);
                                }
                                currentClass = currentClass.BaseClass;
                            }

                            string classPathName = fullClassName.ToString();
                            string fullDescriptionString = fullDescription.ToString();
                            WMSLayerItem wmsLayerItem = null;

                            // A feature class gets a row only when one of its raster properties
                            // resolves to a spatial context; otherwise it is left out of both
                            // lists.
                            SpatialContextInfo sci = GetFdoClassSpatialContextInfo(classDef);
                            if (sci != null)
                            {
                                // The item is named by the qualified name; LayerOriginalName feeds
                                // the style and code queries, LayerName is matched against
                                // override class names.
                                wmsLayerItem = new WMSLayerItem(originalName, sci);
                                wmsLayerItem.LayerOriginalName = className;
                                wmsLayerItem.IsAbstract = false;

                                wmsLayerItem.Description = description;
                                wmsLayerItem.FullDescription = fullDescriptionString;
                                wmsLayerItem.HasPosition = true;

                                wmsLayerItem.ClassPathName = classPathName;

                                //get item structure
                                wmsLayerItem.IndexKey = j;

                                Item_Info itemInfo = new Item_Info();
                                itemInfo.IndexKey = wmsLayerItem.IndexKey;
                                if (itemInfo.IndexKey == 0)
                                {
                                    itemInfo.ParentIndex = -1;
                                }
                                else
                                {
                                    currentClass = classDef.BaseClass;

                                    int response = classes.IndexOf(currentClass);

                                    itemInfo.ParentIndex = response;
                                }
                                itemInfo.Checked = false;
                                m_RFIsWithTree.Add(itemInfo);
                                wmsLayerItem.LayerName = className;

                                layerslList.Add(wmsLayerItem);
                            }
                        }
                    }

                    // Second pass setting Level and ChildrenCount; a parent's entry must come
                    // before its children for its Level to be set. With parents -1, 0, 1 the
                    // levels are 0, 1, 2 and the first two entries each get one child.
                    if (m_RFIsWithTree.Count > 0)
                    {
                        for (int RFIWCCi = 0; RFIWCCi < m_RFIsWithTree.Count; RFIWCCi++)
                        {
                            Item_Info tempItem = (Item_Info)m_RFIsWithTree[RFIWCCi];
                            tempItem.IsCollpased = false;
                            if (RFIWCCi == 0)
                            {
                                tempItem.Level = 0;
                            }
                            else
                            {
                                Item_Info parent = (Item_Info)m_RFIsWithTree[tempItem.ParentIndex];
                                tempItem.Level = parent.Level + 1;
                                parent.ChildrenCount = parent.ChildrenCount + 1;

                                // Remove at old index before inserting
                                m_RFIsWithTree.RemoveAt(parent.IndexKey);
                                m_RFIsWithTree.Insert(parent.IndexKey, parent);

                                // Remove at old index before inserting
                                m_RFIsWithTree.RemoveAt(tempItem.IndexKey);
                                m_RFIsWithTree.Insert(tempItem.IndexKey, tempItem);
                            }
                        }
                    }
                }
                return ewlis;
            }
            catch (OSGeo.FDO.Common.Exception ev)
            {
                // FDO errors are rethrown to RefreshListSchema, which clears and disables the
                // grid; the finally block closes the connection on every path.
                throw ev;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Adds "missing cells" to item.
        /// This is need when using collapse or
        /// tht subitems counter will be different for each row
        /// </summary>
        /// <param name="item">Item to add</param>
        private void AddSubItems(ListViewItem item)
        {
            // Adds the five cells after the name so every row has six cells matching the six
            // columns; abstract rows get blank style and background cells, other rows the
            // localized default style and Transparent texts.
            if (item == null)
            {
                return;
            }
            WMSLayerItem wmsLayerItem = (WMSLayerItem)item.Tag;
            //Column format
            item.SubItems.Add(string.Empty);

            //Column server coordinate system code
            item.SubItems.Add(string.Empty);

            //Column layer coordinate system
            item.SubItems.Add(string.Empty);

            //Column Layer Style
            if (!wmsLayerItem.IsAbstract)
            {
                item.SubItems.Add(LocalizedStrings.GetString("WmsCoordSysControl.DefaultLayerStyle"));
            }
            else
            {
                item.SubItems.Add(string.Empty);
            }

            //Column Background
            if (!wmsLayerItem.IsAbstract)
            {
                item.SubItems.Add(LocalizedStrings.GetString("WmsCoordSysControl.Transparent"));
            }
            else
            {
                item.SubItems.Add(string.Empty);
            }
        }

        /// <summary>
        /// Recursively attaches children in pre-order: RFIs must list each node directly followed
        /// by its descendants. For [Root with 2 children, A with 1 child, A1, B], Root takes A, the
        /// recursion takes A1 and returns 2, then Root takes B; 3, the last index used, is
        /// returned.
        /// </summary>
        private int initRoot(ArrayList RFIs, TreeGridNode root, ListViewGroup groupSchema, int currentIndex)
        {
            WMSLayerItem rws = (WMSLayerItem)RFIs[currentIndex];// get root address
            Item_Info ii = (Item_Info)m_RFIsWithTree[rws.IndexKey];
            for (int i = 0; i < ii.ChildrenCount; i++)
            {
                currentIndex++;

                TreeGridNode rwqec = new TreeGridNode();
                WMSLayerItem rws2 = (WMSLayerItem)RFIs[currentIndex];
                Item_Info ii2 = (Item_Info)m_RFIsWithTree[rws2.IndexKey];
                rwqec.Text = rws2.Description;
                rwqec.Level = ii2.Level;
                rwqec.Group = groupSchema;

                // Non-abstract children start transparent, with background "0xFFFFFF", Order -1
                // and an enabled check box; abstract ones get a disabled check box.
                if (!rws2.IsAbstract)
                {
                    rwqec.ColorSubItemValue = Color.Transparent;

                    rws2.LayerBackgroundColor = convertColorFormat(rwqec.ColorSubItemValue);

                    rws2.Order = -1;
                    rws2.Transparent = true;
                    rwqec.IsCheckBoxDisabled = false;
                }
                else
                {
                    rwqec.IsCheckBoxDisabled = true;
                }

                rwqec.Tag = rws2;
                AddSubItems(rwqec);
                root.Children.Add(rwqec);

                if (ii2.ChildrenCount > 0)
                {
                    currentIndex = initRoot(RFIs, rwqec, groupSchema, currentIndex);
                }
            }

            return currentIndex;
        }

        private SpatialContextInfo GetSpatialContextInfo(ListViewItem lvi)
        {
            // Returns null for a missing row or a row without a layer item.
            if (lvi != null && lvi.Tag != null)
            {
                WMSLayerItem item = (WMSLayerItem)lvi.Tag;
                return item.SpatialContextInfo;
            }
            return null;
        }

        /// <summary>
        /// Refresh the coordinate system for the schema list view
        /// </summary>
        private void RefreshCoordinateSystemsInSchemaListView()
        {
            // Rewrites the server code, coordinate system, style and background cells of every
            // non-abstract row from the feature source's overrides and the stored mapping.
            foreach (ListViewItem lvi in listViewSchema.Items)
            {
                WMSLayerItem layerItem = (WMSLayerItem)lvi.Tag;
                if (!layerItem.IsAbstract)
                {
                    SpatialContextInfo sci = GetSpatialContextInfo(lvi);
                    //get display name for coordinate system based on Feature Source's override
                    string crsWkt = GetCoordinateSystemWithOverrideForSpatialContext(featureSource, sci);
                    
                    //no coordinate system found
                    if (string.IsNullOrEmpty(crsWkt))
                    {
                        crsWkt = LocalizedStrings.GetString("WmsCoordSysControl.Unknown");
                    }

                    ListViewItem.ListViewSubItem item =
                        lvi.SubItems[m_idxMatchingCSColumn];
                    item.Text = crsWkt;

                    lvi.SubItems[m_idxEPSGColumn].Text = sci.CoordinateSystem;

                    // Makes sure that we catch the change that the user has made before saving down to the FeatureSource.
                    layerItem.LayerEPSGCode = lvi.SubItems[m_idxEPSGColumn].Text;
                    if (overrideClassCollection != null)
                    {
                        foreach (OvClassDefinition c in overrideClassCollection)
                        {
                            // A stored override class with the same layer name supplies the style,
                            // the name of its first raster layer's style, and the Transparent
                            // flag; a failure reading the style is ignored.
                            if (layerItem.LayerName.Equals(c.Name))
                            {
                                try
                                {
                                    layerItem.LayerStyle = ((PhysicalElementMapping)c.RasterDefinition.Layers[0].Style).Name;
                                }
                                catch (Exception)
                                {
                                }
                                layerItem.Transparent = c.RasterDefinition.Transparent;//check if background is transparent
                                break;
                            }
                        }
                    }
                    // Items with no style, or from a failed style read, fall back to the localized
                    // default style text.
                    if (string.IsNullOrEmpty(layerItem.LayerStyle))
                    {
                        layerItem.LayerStyle = LocalizedStrings.GetString("WmsCoordSysControl.DefaultLayerStyle");//Default style
                    }

                    lvi.SubItems[m_idxStyleColumn].Text = layerItem.LayerStyle;
                    // Embeds a new check box in every call, so callers detach the old ones first
                    // with ClearTransparentCheckBoxes.
                    this.AddCheckBoxToCell(m_idxBackgroundColumn, listViewSchema.Items.IndexOf(lvi), layerItem.Transparent);
                }
            }
        }

        /// <summary>
        /// Refresh's tool tips for schema list view
        /// </summary>
        private void RefreshTooltipsInSchemaListView()
        {
            // Each tooltip is three lines: the row name, a coordinate system label with the value,
            // and the spatial context name or Unknown.
            foreach (ListViewItem lvi in listViewSchema.Items)
            {
                WMSLayerItem wmsLayerItem = (WMSLayerItem)lvi.Tag;

                // Update the tooltips.
                StringBuilder tooltip = new StringBuilder(lvi.Text);

                ListViewItem.ListViewSubItem lvsi = lvi.SubItems[m_idxMatchingCSColumn];
                string crs = lvsi.Text;

                string tooltipLabel;
                // When the column shows Unknown, the tooltip shows the server's raw coordinate
                // system name, or its WKT when the name is empty, under the unknown label.
                if (crs.Equals(LocalizedStrings.GetString("WmsCoordSysControl.Unknown")))
                {
                    tooltipLabel = LocalizedStrings.GetString("WmsCoordSysControl.CoordinateSystemUnknown");
                    if (wmsLayerItem.SpatialContextInfo != null)
                    {
                        if (!string.IsNullOrEmpty(wmsLayerItem.SpatialContextInfo.CoordinateSystem))
                        {
                            crs = wmsLayerItem.SpatialContextInfo.CoordinateSystem;
                        }
                        else if (!string.IsNullOrEmpty(wmsLayerItem.SpatialContextInfo.CoordinateSystemWkt)) //Wkt
                        {
                            crs = wmsLayerItem.SpatialContextInfo.CoordinateSystemWkt;
                        }
                    }
                }
                else
                {
                    tooltipLabel = LocalizedStrings.GetString("WmsCoordSysControl.CoordinateSystemTooltip");
                }

                tooltip.Append("\n");
                tooltip.Append(tooltipLabel);
                tooltip.Append(" ");
                tooltip.Append(crs);

                // Also add in the spatial context
                tooltip.Append("\n");
                tooltip.Append(LocalizedStrings.GetString("WmsCoordSysControl.SpatialContextName"));
                tooltip.Append(" ");
                if (wmsLayerItem.SpatialContextInfo != null
                    && !string.IsNullOrEmpty(wmsLayerItem.SpatialContextInfo.Name))
                {
                    tooltip.Append(wmsLayerItem.SpatialContextInfo.Name);
                }
                else
                {
                    tooltip.Append(LocalizedStrings.GetString("WmsCoordSysControl.Unknown"));
                }

                lvi.ToolTipText = tooltip.ToString();
            }
        }

        /// <summary>
        /// Resize schema columns
        /// </summary>
        private void ResizeSchemaListViewColumns()
        {
            if (listViewSchema != null)
            {
                foreach (ColumnHeader columnHeader in listViewSchema.Columns)
                {
                    // Measures the header width first, then sizes to content with -1 and keeps the
                    // wider value: a header of 120 and content of 80 gives 120. With no rows the
                    // header width is kept.
                    columnHeader.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    int colSize = columnHeader.Width;

                    columnHeader.AutoResize(ColumnHeaderAutoResizeStyle.None);

                    if (listViewSchema.Items.Count > 0)
                    {
                        columnHeader.Width = -1;

                        //Resize width by it's column
                        if (columnHeader.Width < colSize)
                        {
                            columnHeader.Width = colSize;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid: connects to the server from the feature source parameters, reads
        /// stored overrides, gets or builds the layer items, builds the tree per schema, then fills
        /// formats, coordinate systems, styles, check boxes and tooltips. Any exception clears and
        /// disables the grid.
        /// </summary>
        public void RefreshListSchema()
        {
            try
            {

                //Get a new copy
                featureSourceInfo = featureSourceEditor.GetSessionFeatureSourceInfo();
                if (featureSourceInfo == null)
                {
                    featureSourceInfo = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
                }
                string server = string.Empty;
                string userName = string.Empty;
                string password = string.Empty;

                List<NameValuePair> parameters = featureSource.GetParameters();
                // Parameter names are matched exactly; any that are missing stay empty strings.
                foreach (NameValuePair nvp in parameters)
                {
                    if (nvp.Name == "FeatureServer")
                    {
                        server = nvp.Value;
                    }
                    if (nvp.Name == "Username")
                    {
                        userName = nvp.Value;
                    }
                    if (nvp.Name == "Password")
                    {
                        password = nvp.Value;
                    }
                }

                OSGeo.FDO.ClientServices.IConnectionManager connectionManager =
                    OSGeo.FDO.ClientServices.FeatureAccessManager.GetConnectionManager();
                // A new provider connection replaces the previous one, so later helper calls talk
                // to the server configured now.
                conn =
                    connectionManager.CreateConnection("OSGeo.WMS.3.6");

                OSGeo.FDO.Connections.IConnectionInfo connectionInfo =
                    conn.ConnectionInfo;
                OSGeo.FDO.Connections.IConnectionPropertyDictionary connectionProperties =
                    connectionInfo.ConnectionProperties;

                // Fill in login paramters
                connectionProperties.SetProperty("UserName", userName); //username
                connectionProperties.SetProperty("Password", password);//password
                connectionProperties.SetProperty("FeatureServer", server);

                // Rows and embedded check boxes are cleared before drawing is suspended; EndUpdate
                // in the finally block resumes drawing even on failure.
                listViewSchema.Items.Clear();
                ClearTransparentCheckBoxes();
                
                listViewSchema.BeginUpdate();

                // Must run before createRasterFileItems, because the override classes it loads set
                // the spatial context association of raster properties there.
                GetSchemaMapping();

                IDictionary groupOfRFIs = null;
                if (m_FeatureServerToRFIs.Contains(server))
                {
                    groupOfRFIs = (IDictionary)m_FeatureServerToRFIs[server];
                    m_RFIsWithTree =
                       (ArrayList)m_FeatureServerToRFIsWithTree[server];
                }
                else
                {
                    groupOfRFIs = createRasterFileItems(featureSourceInfo);
                    if (groupOfRFIs == null)
                    {
                        // Turned into an exception so the catch below clears and disables the
                        // grid.
                        throw new OSGeo.FDO.Common.Exception();
                    }
                    m_FeatureServerToRFIs[server] = groupOfRFIs;
                    m_FeatureServerToRFIsWithTree[server] =
                            m_RFIsWithTree;
                }

                foreach (string schemaName in groupOfRFIs.Keys)
                {
                    ListViewGroup schemaGroup = null;
                    schemaGroup = new ListViewGroup(schemaName, System.Windows.Forms.HorizontalAlignment.Left);
                    listViewSchema.Groups.Add(schemaGroup);

                    ArrayList rasterFileItems =
                        (ArrayList)groupOfRFIs[schemaName];

                    TreeGrid tree = (TreeGrid)listViewSchema;
                    // The tree root is cleared and rebuilt for each schema group; the first layer
                    // item becomes the root, assumed to be the top of the pre-order list, and
                    // initRoot attaches the rest.
                    tree.ClearRoot();

                    if (rasterFileItems.Count > 0)
                    {
                        WMSLayerItem rws = (WMSLayerItem)rasterFileItems[0];
                        Item_Info ii = (Item_Info)m_RFIsWithTree[rws.IndexKey];
                        tree.Root.Text = rws.Description;
                        tree.Root.Level = ii.Level;
                        tree.Root.Group = schemaGroup;
                        if (!rws.IsAbstract)
                        {
                            tree.Root.ColorSubItemValue = Color.Transparent;
                            rws.LayerBackgroundColor = convertColorFormat(tree.Root.ColorSubItemValue);

                            rws.Order = -1;
                            rws.Transparent = true;
                            tree.Root.IsCheckBoxDisabled = false;
                        }
                        else
                        {
                            tree.Root.IsCheckBoxDisabled = true;
                        }
                        tree.Root.Tag = rws;

                        AddSubItems(tree.Root);

                        initRoot(rasterFileItems, tree.Root, schemaGroup, 0);

                    }
                    tree.AddRoot(tree.Root);

                    foreach (WMSLayerItem rws in rasterFileItems)
                    {
                        ListViewItem item =
                            new ListViewItem(rws.Description);

                        item.Group = schemaGroup;
                        item.Tag = rws;
                        AddSubItems(item);
                        item.ImageIndex = 0;

                        Item_Info iif = (Item_Info)m_RFIsWithTree[rws.IndexKey];

                        item.IndentCount = iif.Level;
                        if (iif.ChildrenCount > 0)
                        {
                            item.StateImageIndex = 1;
                        }
                    }
                }

                // Formats come from the server; the default is the first one starting with "png",
                // otherwise the first in the list. For ["jpeg", "png; mode=8bit"] the default is
                // index 1. An empty list makes the default lookup throw and the grid is disabled.
                ArrayList formatList = GetSupportedFormat();

                int indexofDesiredFormat = 0;
                for (int i = 0; i < formatList.Count; i++)
                {
                    if (formatList[i].ToString().StartsWith("png", StringComparison.CurrentCultureIgnoreCase))
                    {
                        indexofDesiredFormat = i;
                        break;
                    }
                }

                foreach (ListViewItem item in listViewSchema.Items)
                {
                    WMSLayerItem rws = (WMSLayerItem)item.Tag;
                    if (!rws.IsAbstract)
                    {
                        ListViewItem.ListViewSubItem lvqf
                            = item.SubItems[m_idxFormatColumn];
                        // A stored override format has "image/" removed, so "image/png" shows as
                        // "png"; layers without one, or with no earlier format, get the default.
                        if (overrideClassCollection != null)
                        {
                            foreach (OvClassDefinition c in overrideClassCollection)
                            {
                                if (c.Name.Equals(rws.LayerName))
                                {
                                    string imageFormat = c.RasterDefinition.ImageFormat.Replace("image/", "");
                                    lvqf.Text = imageFormat;
                                    rws.LayerFormat = lvqf.Text;
                                    break;
                                }
                            }
                        }
                        if (string.IsNullOrEmpty(rws.LayerFormat))
                        {
                            lvqf.Text = formatList[indexofDesiredFormat].ToString();
                            rws.LayerFormat = lvqf.Text;
                        }
                    }
                }

                // Coordinate systems are filled before tooltips because the tooltips read the
                // coordinate system column.
                RefreshCoordinateSystemsInSchemaListView();

                RefreshTooltipsInSchemaListView();

                // A grid with a single row has that row checked.
                if (listViewSchema.Items.Count == 1)
                {
                    listViewSchema.Items[0].Checked = true;
                }

                ColumnHeaderEx header3 = (ColumnHeaderEx)listViewSchema.Columns[m_idxMatchingCSColumn];
                listViewSchema.Columns[0].Width = 200;


                if (listViewSchema.Items.Count > 0)
                {
                    // The grid is enabled only when rows were produced.
                    listViewSchema.Enabled = true;
                }
            }
            catch (Exception)
            {
                listViewSchema.Items.Clear();
                DisableCoordSysControl();
            }
            finally
            {
                listViewSchema.EndUpdate();
            }
        }

        /// <summary>
        /// Serializes every row's item as a RasterFileItem, abstract rows included, together with
        /// the connection's spatial contexts; returns null when the grid has no rows. It relies on
        /// conn from an earlier refresh.
        /// </summary>
        public byte[] CreateConfigDocument()
        {
            try
            {

                // Create the XmlDocument.
                WmsConfigDocument configDoc = new WmsConfigDocument();

                if (listViewSchema.Items.Count > 0)
                {
                    //Create and initialze the collection class
                    // .NET Classes as objects
                    List<RasterFileItem> rasterItems =
                        new List<RasterFileItem>();
                    foreach (ListViewItem item in listViewSchema.Items)
                    {
                        RasterFileItem rfi =
                            (RasterFileItem)item.Tag;
                        rasterItems.Add(rfi);
                    }

                    configDoc.AddSpatialContext(conn);
                    configDoc.AddClassAndMapping(rasterItems);

                    // Return the document as XML.
                    return configDoc.ToXML();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return null;
        }
        /// <summary>
        /// Updates the state of the toolbar buttons
        /// </summary>
        private void UpdateStatus()
        {
            // Enabled when the grid has rows and at most one is selected; with none selected, Edit
            // picks the first row. Two selected rows disable both buttons.
            toolStripButtonEdit.Enabled = (listViewSchema.Items.Count > 0)
                && !(listViewSchema.SelectedItems.Count > 1);

            toolStripButtonRemove.Enabled = toolStripButtonEdit.Enabled;
        }

        /// <summary>
        /// Disables the contrls if screeen is not avaliable
        /// </summary>
        private void DisableCoordSysControl()
        {
            // The grid stays visible but is emptied and disabled, along with the Edit and Remove
            // buttons.
            listViewSchema.Items.Clear();
            listViewSchema.Enabled = false;
            toolStripButtonEdit.Enabled = false;
            toolStripButtonRemove.Enabled = false;
            listViewSchema.Visible = true;
        }

        /// <summary>
        /// Gets and sets any schema mapping that might exist in the feature source
        /// </summary>
        void GetSchemaMapping()
        {
            OvPhysicalSchemaMapping ovphysicalSchemaMapping = null;
            // The feature source's resource data is written to a temporary file whose ".tmp" is
            // replaced by ".xml", then read back with the FDO XML reader.
            string mappingFile = System.IO.Path.GetTempFileName().Replace(".tmp", ".xml");
            FileStream fs = System.IO.File.Create(mappingFile);
            featureSourceInfo.GetResourceData(fs);
            // Empty resource data means no stored mapping; the method returns and
            // overrideClassCollection keeps its previous value.
            if (fs.Length == 0)
            {
                fs.Close();
                return;
            }
            fs.Close();
            XmlReader xmlReader = new XmlReader(mappingFile);
            PhysicalSchemaMappingCollection physicalSchemaMappingCollection = new PhysicalSchemaMappingCollection();
            physicalSchemaMappingCollection.ReadXml(xmlReader);
            if (physicalSchemaMappingCollection.Count != 0)
            {
                // Only the first physical schema mapping is used.
                ovphysicalSchemaMapping = new OvPhysicalSchemaMapping(physicalSchemaMappingCollection[0],
                    false);
                overrideClassCollection = ovphysicalSchemaMapping.Classes;
            }
        }

        private void ClearTransparentCheckBoxes()
        {
            // Detaches every embedded check box and empties the lookup so the next fill can embed
            // fresh ones.
            if (transparentCheckBoxDict.Count == 0)
            {
                return;
            }
            foreach (CheckBox checkBox in transparentCheckBoxDict.Keys)
            {
                listViewSchema.RemoveEmbeddedControl(checkBox);
            }
            transparentCheckBoxDict.Clear();
        }

        /// <summary>
        /// Gets a display name for the coordinate system
        /// </summary>
        /// <param name="coordinateSystem">Coordinate system</param>
        /// <param name="returnUnknown">If true returns the word "Unknown", otherwise
        /// an empty string</param>
        /// <returns>Display name for the selected coordinate system or the word "Unknown" if the
        /// coordinate system could not be found.</returns>
        private string GetCoordinateSystemDisplayName(string coordinateSystem, bool returnUnknown)
        {
            // A non-empty value is parsed as a coordinate system and shown as "<Code>
            // (<Description>)"; if parsing throws, the raw string is shown. An empty or null value
            // gives the Unknown text when returnUnknown is true, otherwise an empty string.
            string csDisplayName = string.Empty;
            string crsWkt = string.IsNullOrEmpty(coordinateSystem) ? string.Empty : coordinateSystem;

            if (crsWkt != string.Empty)
            {
                try
                {
                    Autodesk.Gis.CoordinateSystems.MapCoordinateSystem mapCs =
                        new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem(crsWkt);
                    if (mapCs != null)
                    {
                        csDisplayName = mapCs.Code + " (" + mapCs.Description + ")";
                    }
                }
                catch (Exception)
                {
                    csDisplayName = crsWkt;
                }
            }
            else if (returnUnknown)
            {
                csDisplayName =
                    LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown");
            }

            return csDisplayName;
        }

        /// <summary>
        /// Gets a list of spatial context info objects
        /// for a Feature Data Interface (FDI) connection.
        /// </summary>
        /// <param name="conn">Connection object</param>
        /// <returns>List of sapatial context info objects or null if there
        /// is no connection</returns>
        private IList GetFdoConnectionSpatialContextInfo(OSGeo.FDO.Connections.IConnection conn)
        {
            // Reads every spatial context, active or not, from an already open connection;
            // contexts without a name are dropped and a null connection returns null.
            ArrayList spatialContextInfoList = new ArrayList();

            if (conn == null)
            {
                return null;
            }

            try
            {
                OSGeo.FDO.Commands.SpatialContext.IGetSpatialContexts getSpatialContext =
                    (OSGeo.FDO.Commands.SpatialContext.IGetSpatialContexts)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_GetSpatialContexts);
                getSpatialContext.ActiveOnly = false;
                OSGeo.FDO.Commands.SpatialContext.ISpatialContextReader spatialContextReader =
                    getSpatialContext.Execute();
                while (spatialContextReader.ReadNext())
                {
                    SpatialContextInfo sci =
                        new SpatialContextInfo(spatialContextReader);
                    // No need to serialize anything that does not have a name
                    if (!string.IsNullOrEmpty(sci.Name))
                    {
                        spatialContextInfoList.Add(sci);
                    }
                }
            }
            catch (OSGeo.FDO.Common.Exception e)
            {
                throw e;
            }
            return spatialContextInfoList;
        }

        /// <summary>
        /// Gets the spatial context using the given class definition
        /// </summary>
        /// <param name="classDef">Class definition whose spatial context you want to get</param>
        /// <returns>SpatialContextInfo object or null if none exists</returns>
        private SpatialContextInfo GetFdoClassSpatialContextInfo(OSGeo.FDO.Schema.ClassDefinition classDef)
        {
            // Own properties are searched before inherited ones, and the first property that
            // resolves to a spatial context wins; null means none did.
            OSGeo.FDO.Schema.PropertyDefinitionCollection properties = classDef.Properties;
            OSGeo.FDO.Schema.ReadOnlyPropertyDefinitionCollection baseProperties = classDef.GetBaseProperties();
            OSGeo.FDO.Schema.PropertyDefinitionCollection allProperties = new OSGeo.FDO.Schema.PropertyDefinitionCollection(null);
            
            foreach (OSGeo.FDO.Schema.PropertyDefinition pDef in properties)
            {
                allProperties.Add(pDef);
            }
            foreach (OSGeo.FDO.Schema.PropertyDefinition pDef in baseProperties)
            {
                allProperties.Add(pDef);
            }
            
            foreach (OSGeo.FDO.Schema.PropertyDefinition pDef in allProperties)
            {
                SpatialContextInfo sci =
                    GetSpatialContextInfoFromProperty(pDef, classDef);

                if (sci != null)
                {
                    return sci;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a SpatialContextInfo object from a schema's property
        /// </summary>
        /// <param name="prop">Property from an FDO schema</param>
        /// <returns>SpatialContextInfo object.  It might be
        /// populated with any or all of the properties.  Null if
        /// there is no spatial context reference in the property.</returns>
        private SpatialContextInfo GetSpatialContextInfoFromProperty(OSGeo.FDO.Schema.PropertyDefinition prop, OSGeo.FDO.Schema.ClassDefinition classDef)
        {
            SpatialContextInfo sciToReturn = null;
            // Only raster properties carry a spatial context association here; any other property
            // returns null.
            if (prop.PropertyType == OSGeo.FDO.Schema.PropertyType.PropertyType_RasterProperty)
            {
                OSGeo.FDO.Schema.RasterPropertyDefinition rasterProp =
                    (OSGeo.FDO.Schema.RasterPropertyDefinition)prop;
                // A stored override class with the same name replaces the raster property's
                // spatial context association before it is read.
                if (overrideClassCollection != null)
                {
                    foreach (OvClassDefinition c in overrideClassCollection)
                    {
                        if (c.Name.Equals(classDef.Name))
                        {
                            rasterProp.SpatialContextAssociation = c.RasterDefinition.SpatialContextName;
                            break;
                        }
                    }
                }
                string spatialContextName =
                    rasterProp.SpatialContextAssociation;
                // Need to match the property name of the class with
                // the spatial context name in the SDF file
                if (!string.IsNullOrEmpty(spatialContextName))
                {
                    //Get MG spatial contexts from the feature source
                    List<Autodesk.MisaLor.Studio.Feature.SpatialContext> spatialContextInfoListFromMgResource = featureSource.GetSupplementalSpatialContextInfos();
                    // Supplemental contexts stored on the feature source take priority over the
                    // server's contexts when names match.
                    bool useMgResourceSpatialContext = spatialContextInfoListFromMgResource.Count > 0;


                    // Server contexts are fetched once per cleared list; the connection is opened
                    // if closed and closed afterwards, even when the caller is
                    // createRasterFileItems, which opened it.
                    if (spatialContextInfoListFromWMSServer.Count == 0)
                    {
                        try
                        {
                            if (conn.ConnectionState == OSGeo.FDO.Connections.ConnectionState.ConnectionState_Closed)
                            {
                                conn.Open();
                            }
                            OSGeo.FDO.Commands.SpatialContext.IGetSpatialContexts getSpatialContext =
                                (OSGeo.FDO.Commands.SpatialContext.IGetSpatialContexts)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_GetSpatialContexts);
                            OSGeo.FDO.Commands.SpatialContext.ISpatialContextReader spatialContextReader =
                                getSpatialContext.Execute();

                            while (spatialContextReader.ReadNext())
                            {
                                spatialContextInfoListFromWMSServer.Add(
                                    new SpatialContextInfo(spatialContextReader));
                            }
                        }
                        catch (OSGeo.FDO.Common.Exception e)
                        {
                            throw e;
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }

                    //go through spatial contexts
                    for (int i = 0; i < spatialContextInfoListFromWMSServer.Count; i++)
                    {
                        //Locate the spaital conetxt information from 
                        // information from MG resource
                        if (useMgResourceSpatialContext)
                        {
                            //Note spatialContextInfoListFromMgResource will update whenever users change it
                            foreach (Autodesk.MisaLor.Studio.Feature.SpatialContext item in spatialContextInfoListFromMgResource)
                            {
                                if (spatialContextName.Equals(item.Name))
                                {
                                    sciToReturn = new SpatialContextInfo(item.Name, string.Empty);
                                    sciToReturn.CoordinateSystem = item.Name;
                                    sciToReturn.CoordinateSystemWkt = item.CoordinateSystem;
                                    return sciToReturn;
                                }
                            }
                        }

                        //If we cnanot find the related supplemental spatial context in MG resource
                        //use the supplemental spatial context got from WMS server
                        if (spatialContextName.Equals(spatialContextInfoListFromWMSServer[i].Name)) //match name
                        {
                            return spatialContextInfoListFromWMSServer[i];
                        }
                    }
                }
            }
            return sciToReturn;
        }



        /// <summary>
        /// Gets the display name of the coordinate system set by the user in the
        /// feature source, otherwise the one of the spatial context.
        /// </summary>
        /// <param name="featueSource">Feature source</param>
        /// <param name="sci">Spatial context information object</param>
        /// <returns>Display name of the coordinate system</returns>
        private string GetCoordinateSystemWithOverrideForSpatialContext(
            FeatureSource featueSource,
            SpatialContextInfo sci)
        {
            // Resolves the text for the layer coordinate system column: an override stored under
            // the context's name wins, otherwise the server's WKT is used.
            if (featureSource == null)
            {
                return null;
            }

            // Without a spatial context, only an override stored under the localized default
            // context name is used; none gives null, shown as Unknown by the caller.
            if (sci == null)
            {

                string spatialContextName = LocalizedStrings.GetString("WmsCoordSysControl.DefaultName");
                string overritedCoordinateSystemWktString = GetSSCICoordinateSystem(featureSource, spatialContextName);
                if (!string.IsNullOrEmpty(overritedCoordinateSystemWktString))
                {
                    //return user defined coor info
                    return GetCoordinateSystemDisplayName(overritedCoordinateSystemWktString, true);
                }
                else
                {
                    return null;
                }
            }

            //get display name
            string displayName = GetSSCICoordinateSystem(featureSource, sci.Name);
            if (!string.IsNullOrEmpty(displayName))
            {
                // set by user, use it
                return GetCoordinateSystemDisplayName(displayName, true);
            }
            else
            {
                return GetCoordinateSystemDisplayName(sci.CoordinateSystemWkt, true);
            }
        }

        /// <summary>
        /// Gets the coordinate system for a given spatial context.
        /// 
        /// Spaitial context information overrides coordinate system information
        /// </summary>
        /// <param name="sci">Spatial context information object</param>
        /// <returns>coordinate system string</returns>
        private string GetCoordinateSystemForSpatialContext(
            Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource,
            SpatialContextInfo sci)
        {
            // Turns a spatial context into a coordinate system in this order: the WKT mapped by
            // FdoWKTStringMapsToMentorCS; an "EPSG:" name mapped by its code, so "EPSG:4326"
            // passes "4326"; a bare name accepted by IsValidMentorCS; otherwise an empty string.
            // Null inputs return null.
            if (featureSource == null || sci == null)
            {
                return null;
            }

            string coordinateSystem = string.Empty;

            string crs = CoordSysUtils.FdoWKTStringMapsToMentorCS(sci.CoordinateSystemWkt);

            if (!string.IsNullOrEmpty(crs))
            {
                coordinateSystem = crs;
            }
            else
            {
                string bCrs = sci.CoordinateSystem;

                if (!string.IsNullOrEmpty(bCrs))
                {
                    if (bCrs.StartsWith("EPSG:"))
                    {
                        int index = bCrs.IndexOf(":");
                        if (index >= 0 && index + 1 < bCrs.Length)
                        {
                            string epsgCode = bCrs.Substring(index + 1);
                            crs = CoordSysUtils.EPSGCodeToMentorCode(epsgCode);
                            if (!string.IsNullOrEmpty(crs))
                            {
                                coordinateSystem = crs;
                            }
                        }
                    }
                    else
                    {
                        // Text containing a double quote, as WKT does, is not tried as a bare
                        // code.
                        if ((bCrs.IndexOf('"') == -1
                            && CoordSysUtils.IsValidMentorCS(bCrs)))
                        {
                            coordinateSystem = bCrs;
                        }
                    }
                }
            }
            return coordinateSystem;
        }

        /// <summary>
        /// Gets the coordinate system set by the user in the feature source for
        /// this resource
        /// </summary>
        /// <param name="featureSource">Feature source</param>
        /// <param name="name">Spatial context name</param>
        /// <returns>String object representing the coordinate 
        /// system or null if not specified in the feature source</returns>
        private string GetSSCICoordinateSystem(
            Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource,
            string name)
        {
            // A null feature source or empty name throws. The first context whose name matches
            // exactly returns its coordinate system, which may itself be empty; no match returns
            // null.
            if (featureSource == null || string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }

            List<Autodesk.MisaLor.Studio.Feature.SpatialContext> spatialContextInfoList =
                featureSource.GetSupplementalSpatialContextInfos();
            foreach (Autodesk.MisaLor.Studio.Feature.SpatialContext sci in spatialContextInfoList)
            {
                if (sci.Name.Equals(name))
                {
                    return sci.CoordinateSystem;
                }
            }

            return null;
        }

        #region drawing combobox and comboBox/CSPicker event handlers

        /// <summary>
        /// Makes targetted combobox to be visible and to drop down its list
        /// </summary>
        /// <param name="comboBox">The target combobox</param>
        /// <param name="iCol">index of the column</param>
        /// <param name="iRow">index of the row</param>
        private void DisplayColumnComboBox(
            ComboBox comboBox,
            int iCol,
            int iRow)
        {
            // Items are loaded before the box is attached, so setting the current value does not
            // reach the save handlers when they are subscribed afterwards, then the list is
            // dropped down.
            LoadColumnComboBox(comboBox, iCol, iRow);
            AddComboBoxToCell(comboBox, iCol, iRow);
            comboBox.DroppedDown = true;
        }

        /// <summary>
        /// Check if the input column is editable
        /// </summary>
        /// <param name="iCol">item counter</param>
        /// <param name="iRow">column counter</param>
        /// <returns>true if the column is editable</returns>
        private bool IsColumnComboBoxEditable(int iCol, int iRow)
        {
            //Abstract classes are not editable
            WMSLayerItem item = (WMSLayerItem)listViewSchema.Items[iRow].Tag;
            TreeGridNode treeGridNode = (TreeGridNode)listViewSchema.Items[iRow];

            // Column 3 is edited with the picker and column 5 with the check box, so they are not
            // combo box columns.
            if (!item.IsAbstract)
            {
                if (iCol == m_idxStyleColumn
                    || iCol == m_idxFormatColumn
                    || iCol == m_idxEPSGColumn)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loads a combobox for the cell in the target column to turn it into a _comboBoxColumn__
        /// </summary>
        /// <param name="comboBox">the combobox of _ComboBoxInput_ that is to be loaded</param>
        /// <param name="iCol">the counter of the column</param>
        /// <param name="iRow">the counter of the row</param>
        private void LoadColumnComboBox(
            ComboBox comboBox,
            int iCol,
            int iRow)
        {
            ListViewItem lvi = listViewSchema.Items[iRow];
            string currentValue = lvi.SubItems[iCol].Text;

            // The list is rebuilt on every open, and the style and code lists query the server
            // each time.
            comboBox.BeginUpdate();
            comboBox.Items.Clear();
            {
                //class Style column edit
                if (iCol == m_idxStyleColumn)
                {
                    ArrayList styleList = GetSupportedStyle(lvi);

                    //add it to the combobox
                    comboBox.Items.AddRange(styleList.ToArray());
                }
                //class Format column edit
                else if (iCol == m_idxFormatColumn)
                {
                    ArrayList formatList = GetSupportedFormat();
                    comboBox.Items.AddRange(formatList.ToArray());
                }
                //class coordinateSysytem(EPSG) column edit
                else if (iCol == m_idxEPSGColumn)
                {
                    ArrayList epsgList = GetSupportedEPSG(lvi);
                    comboBox.Items.AddRange(epsgList.ToArray());
                }
            }
            // With DropDownList style, setting Text selects the item equal to the cell's current
            // value when the list contains it.
            comboBox.Text = currentValue;
            comboBox.EndUpdate();
        }

        /// <summary>
        /// Add target combobox to value cell 
        /// </summary>
        /// <param name="comboBox">target combobox</param>
        /// <param name="iCol">counter of the column that will change</param>
        /// <param name="iRow">counter of the row that will be changed</param>
        private void AddComboBoxToCell(
            ComboBox comboBox,
            int iCol,
            int iRow)
        {
            // Out-of-range rows or columns, such as -1 after a reset, are ignored.
            if (iRow < 0 || iRow >= listViewSchema.Items.Count)
            {
                return;
            }
            if (iCol < 0 || iCol >= listViewSchema.Columns.Count)
            {
                return;
            }
            // Handlers are added only when the box is not yet embedded, and RemoveComboBoxFromCell
            // removes the same three, so each attach has one set of handlers.
            if (!listViewSchema.ContainsEmbeddedControl(comboBox))
            {
                listViewSchema.AddEmbeddedControl(comboBox, iCol, iRow);
                comboBox.SelectedValueChanged += new EventHandler(comboBox_SelectedValueChanged);
                comboBox.Leave += new EventHandler(comboBox_Leave);
                comboBox.KeyPress += new KeyPressEventHandler(comboBox_KeyPress);
                comboBox.Visible = true;
                comboBox.BringToFront();
                comboBox.Focus();
            }
        }

        /// <summary>
        /// Save the comboBox in the cell
        /// </summary>
        /// <param name="comboBox">target combobox</param>
        /// <param name="iCol">counter of the column that will be changed</param>
        /// <param name="iRow">counter of the row that will be changed</param>
        private void SaveColumnComboBox(ComboBox comboBox, int iCol, int iRow)
        {
            if (iRow < 0 || iRow >= listViewSchema.Items.Count)
            {
                return;
            }
            if (iCol < 0 || iCol >= listViewSchema.Columns.Count)
            {
                return;
            }

            ListViewItem lvi = listViewSchema.Items[iRow];

            if (iCol >= lvi.SubItems.Count)
            {
                return;
            }

            string newValue = string.Empty;
            // No selection saves an empty string into the cell and the item field.
            if (comboBox.SelectedIndex != -1)
            {
                newValue = comboBox.SelectedItem.ToString();
            }

            lvi.SubItems[iCol].Text = newValue;

            WMSLayerItem rws = (WMSLayerItem)lvi.Tag;

            // The column decides which layer field receives the value; other columns only change
            // the cell text.
            if (iCol == m_idxFormatColumn)
            {
                rws.LayerFormat = newValue;
            }
            else if (iCol == m_idxEPSGColumn)
            {
                rws.LayerEPSGCode = newValue;
            }
            else if (iCol == m_idxStyleColumn)
            {
                rws.LayerStyle = newValue;
            }

            listViewSchema.Focus();
        }

        /// <summary>
        /// Remove the combobox from the cell
        /// </summary>
        /// <param name="comboBox">combobox to remove</param>
        private void RemoveComboBoxFromCell(ComboBox comboBox)
        {
            // A box that is not embedded is left alone, so a second removal, for example after
            // Enter, does nothing.
            if (comboBox == null)
            {
                return;
            }

            if (listViewSchema.ContainsEmbeddedControl(comboBox))
            {
                comboBox.Visible = false;
                comboBox.SelectedValueChanged -= new EventHandler(comboBox_SelectedValueChanged);
                comboBox.Leave -= new EventHandler(comboBox_Leave);
                comboBox.KeyPress -= new KeyPressEventHandler(comboBox_KeyPress);
                listViewSchema.RemoveEmbeddedControl(comboBox);
                // Resetting the hit cell stops comboBox_SelectedValueChanged from saving until the
                // next mouse-up.
                m_ColHit = m_RowHit = -1;

                listViewSchema.Focus();
            }
        }

        #region Column background combobox event handlers
        // Keep a dictionary of CheckBoxes for lookup
        // when we get the click event.
        private Dictionary<CheckBox, int> transparentCheckBoxDict;

        private void AddCheckBoxToCell(
            int iCol,
            int iRow, 
            bool isChecked)
        {
            // Checked is set before the handler is subscribed, so the initial state does not run
            // checkBox_CheckedChanged.
            CheckBox checkTransparent = new CheckBox();
            checkTransparent.Text = LocalizedStrings.GetString("WmsCoordSysControl.Transparent");
            checkTransparent.Checked = isChecked;

            checkTransparent.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
            // The row index recorded here is what checkBox_CheckedChanged uses to find the layer.
            transparentCheckBoxDict.Add(checkTransparent, iRow);


            listViewSchema.AddEmbeddedControl(checkTransparent, iCol, iRow);
        }
        #endregion

        #region Get supported methhods

        /// <summary>
        /// Gets list of supported styles for the WMS data connection
        /// </summary>
        /// <param name="item"> item that contains the name of the class</param>
        /// <returns>A list containing all the styles</returns>
        private ArrayList GetSupportedStyle(ListViewItem item)
        {
            ArrayList formatList = new ArrayList();
            WMSLayerItem wmsLayerItem = (WMSLayerItem)item.Tag;

            try
            {
                if (conn.ConnectionState != OSGeo.FDO.Connections.ConnectionState.ConnectionState_Open)
                {
                    conn.Open();
                }

                // A provider-specific command created from a numeric command type is wrapped to
                // ask the server for the styles of this layer's original class name.
                OSGeo.FDO.Commands.ICommand command =
                    conn.CreateCommand((OSGeo.FDO.Commands.CommandType)1855);
                GetFeatureClassStylesCommand getFeatureClassStylesCommand
                    = new GetFeatureClassStylesCommand(command, false)
                { FeatureClassName = wmsLayerItem.LayerOriginalName };
                OSGeo.FDO.Common.StringCollection commandResponse
                    = getFeatureClassStylesCommand.Execute();

                // The localized default style is always the first entry once the query succeeds,
                // followed by the server's styles.
                formatList.Add(
                    LocalizedStrings.GetString("WmsCoordSysControl.DefaultLayerStyle"));//Default style
                for (int i = 0; i < commandResponse.Count; i++)
                {
                    string style = commandResponse.get_String(i);
                    formatList.Add(style);
                }
            }
            catch (OSGeo.FDO.Common.Exception ev)
            {
                // An FDO error is shown in a message box and the list built so far is returned,
                // which may be empty.
                MessageBox.Show(ev.Message);
            }
            finally
            {
                conn.Close();
            }

            return formatList;
        }

        /// <summary>
        /// Gets list of supported formats for the WMS data connection
        /// </summary>
        /// <returns>A list containing all the formts</returns>
        private ArrayList GetSupportedFormat()
        {
            ArrayList formatList = new ArrayList();

            try
            {
                if (conn.ConnectionState != OSGeo.FDO.Connections.ConnectionState.ConnectionState_Open)
                {
                    conn.Open();
                }

                // A provider-specific command created from a numeric command type is wrapped to
                // list the server's image formats.
                OSGeo.FDO.Commands.ICommand command =
                    conn.CreateCommand((OSGeo.FDO.Commands.CommandType)1854);
                GetImageFormatsCommand getImageFormatsCommand
                    = new GetImageFormatsCommand(command, false);
                OSGeo.FDO.Common.StringCollection responses
                    = getImageFormatsCommand.Execute();
                int rspCount = responses.Count;
                for (int rspI = 0; rspI < rspCount; rspI++)
                {
                    string rsp = responses.get_String(rspI);
                    // Keeps the text after the first slash and tests the part before any
                    // semicolon: "image/png; mode=8bit" is tested as "png" and added as "png;
                    // mode=8bit". Only jpeg, png, gif and tiff are kept, compared
                    // case-insensitively.
                    int slashIndex = rsp.IndexOf("/");
                    rsp = rsp.Substring(slashIndex + 1);
                    int semicolonIndex = rsp.IndexOf(";");
                    string response = rsp;
                    if (semicolonIndex != -1)
                    {
                        response = rsp.Substring(0, semicolonIndex);
                    }
                    if (response.Equals("jpeg", StringComparison.CurrentCultureIgnoreCase)
                        || response.Equals("png", StringComparison.CurrentCultureIgnoreCase)
                        || response.Equals("gif", StringComparison.CurrentCultureIgnoreCase)
                        || response.Equals("tiff", StringComparison.CurrentCultureIgnoreCase))
                    {
                        formatList.Add(rsp);
                    }

                }
            }
            catch (OSGeo.FDO.Common.Exception ev)
            {
                // Errors go to the caller; RefreshListSchema then disables the grid.
                throw ev;
            }
            finally
            {
                conn.Close();
            }

            return formatList;
        }

        /// <summary>
        /// Gets a list supported EPSG for the WMS connection.
        /// </summary>
        /// <param name="item">selected layers</param>
        /// <returns>A list containing the supported coordinate system codes</returns>
        private ArrayList GetSupportedEPSG(ListViewItem item)
        {
            ArrayList formatList = new ArrayList();
            WMSLayerItem wmsLayerItem = (WMSLayerItem)item.Tag;
            try
            {
                if (conn.ConnectionState != OSGeo.FDO.Connections.ConnectionState.ConnectionState_Open)
                {
                    conn.Open();
                }

                // A provider-specific command created from a numeric command type is wrapped to
                // list the code names the server offers for this layer.
                OSGeo.FDO.Commands.ICommand command =
                   conn.CreateCommand((OSGeo.FDO.Commands.CommandType)1856);
                GetFeatureClassCRSNamesCommand getFeatureClassCRSNamesCommand
                     = new GetFeatureClassCRSNamesCommand(command, false)
                 {
                     FeatureClassName = wmsLayerItem.LayerOriginalName
                 };
                OSGeo.FDO.Common.StringCollection responses
                    = getFeatureClassCRSNamesCommand.Execute();

                // Offered names are kept only when a server spatial context has that coordinate
                // system; a name shared by two contexts is added twice.
                IList spatialContextInfoListFromWMS = GetFdoConnectionSpatialContextInfo(conn);
                if (spatialContextInfoListFromWMS != null)
                {
                    for (int responsesI = 0; responsesI < responses.Count; responsesI++)
                    {
                        string response = responses.get_String(responsesI);
                        foreach (SpatialContextInfo sci in spatialContextInfoListFromWMS)
                        {
                            if (sci.CoordinateSystem.Equals(response))
                            {
                                formatList.Add(response);
                            }
                        }
                    }
                }
            }
            catch (OSGeo.FDO.Common.Exception ev)
            {
                throw ev;
            }
            finally
            {
                conn.Close();
            }

            return formatList;
        }
        #endregion

        /// <summary>
        /// Converts RGB color format into HTML format
        /// for use in RFI structure and WebDataBinding
        /// <param name="RGBColor">RGB format color</param>
        /// returns HTML format color (0x********)
        /// </summary>
        private string convertColorFormat(Color RGBColor)
        {
            // Writes R, G and B as two hex digits each after "0x", dropping alpha: R 10, G 200, B
            // 5 gives "0x0AC805".
            string HTMLColor = null;
            // Preceed single digit color values with a "0"
            // to keep character count the same per component
            HTMLColor = "0x" +
                      (RGBColor.R < 16 ? "0" : "") + RGBColor.R.ToString("X") +
                      (RGBColor.G < 16 ? "0" : "") + RGBColor.G.ToString("X") +
                      (RGBColor.B < 16 ? "0" : "") + RGBColor.B.ToString("X");
            return HTMLColor;
        }

        #endregion

        /// <summary>
        /// Embeddable combobox used to edit the format, style and coordinate system cells
        /// </summary>
        private ComboBoxInputKey comboBox;

        /// <summary>
        /// Embeddable control that allows the csPicker be toggled whenever ur want it
        /// </summary>
        private CSPicker csPicker;

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components registered with the designer container are disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar and the empty group box; the grid itself is created later by
        /// CreateAndAddListViewSchema and added to the group box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WmsCoordSysControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.groupBoxForWmsListView = new System.Windows.Forms.GroupBox();
            this.imageListSchemaState = new System.Windows.Forms.ImageList(this.components);
            this.imageListSchemaCheckBox = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripButtonRefresh,
                this.toolStripSeparator1,
                this.toolStripButtonEdit,
                this.toolStripButtonRemove});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;

            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");

            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);

            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);

            resources.ApplyResources(this.groupBoxForWmsListView, "groupBoxForWmsListView");
            this.groupBoxForWmsListView.Name = "groupBoxForWmsListView";
            this.groupBoxForWmsListView.TabStop = false;

            this.imageListSchemaState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSchemaState.ImageStream")));
            this.imageListSchemaState.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSchemaState.Images.SetKeyName(0, "Collapsed.ico");
            this.imageListSchemaState.Images.SetKeyName(1, "Expanded.ico");

            this.imageListSchemaCheckBox.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSchemaCheckBox.ImageStream")));
            this.imageListSchemaCheckBox.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSchemaCheckBox.Images.SetKeyName(0, "feature_class.ico");
            this.imageListSchemaCheckBox.Images.SetKeyName(1, "feature_class.ico");
            this.imageListSchemaCheckBox.Images.SetKeyName(2, "feature_class.ico");

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxForWmsListView);
            this.Controls.Add(this.toolStrip1);
            this.Name = "WmsSpatialContextCoordSysControl";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Undoable change of a layer's coordinate system override, stored as a supplemental
        /// spatial context named after the layer's server code.
        /// </summary>
        private class ChangeSupplementalSpatialContextCommand : DataCommand
        {
            private string spatialContext;
            private Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource;

            public ChangeSupplementalSpatialContextCommand(Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource, string spatialContext, string newValue, string oldValue, string description)
                : base(newValue, oldValue, description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }

            public override void Execute()
            {
                base.Execute();

                List<Autodesk.MisaLor.Studio.Feature.SpatialContext> SpatialContextInfoList =
                    featureSource.GetSupplementalSpatialContextInfos();
                // Any existing context with the same name is removed before the new one is added,
                // so at most one carries that name after Execute.
                foreach (Autodesk.MisaLor.Studio.Feature.SpatialContext sci in SpatialContextInfoList)
                {
                    if (sci.Name == spatialContext)
                    {
                        featureSource.RemoveSupplementalSpatialContextInfo(sci);
                        break;
                    }
                }

                Autodesk.MisaLor.Studio.Feature.SpatialContext newSci =
                        new Autodesk.MisaLor.Studio.Feature.SpatialContext();
                newSci.Name = spatialContext;
                newSci.CoordinateSystem = NewValue as string;
                featureSource.AddSupplementalSpatialContextInfo(newSci);
                
            }

            /// <summary>
            /// Undo does not remove the context Execute added; it sets that context's coordinate
            /// system back to OldValue, the value shown when the dialog opened, which may have come
            /// from the data source or be empty.
            /// </summary>
            public override void Undo()
            {
                base.Undo();

                List<Autodesk.MisaLor.Studio.Feature.SpatialContext> SpatialContextInfoList =
                    featureSource.GetSupplementalSpatialContextInfos();
                foreach (Autodesk.MisaLor.Studio.Feature.SpatialContext sci in SpatialContextInfoList)
                {
                    if (sci.Name == spatialContext)
                    {
                        sci.CoordinateSystem = OldValue as string;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Undoable removal of one supplemental spatial context, matched by name.
        /// </summary>
        private class RemoveSupplementalSpatialContextCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            Autodesk.MisaLor.Studio.Feature.SpatialContext spatialContext;
            Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource;

            public RemoveSupplementalSpatialContextCommand(Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource, Autodesk.MisaLor.Studio.Feature.SpatialContext spatialContext, string description)
                : base(description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }

            public override void Execute()
            {
                base.Execute();
                List<Autodesk.MisaLor.Studio.Feature.SpatialContext> SpatialContextInfoList =
                      featureSource.GetSupplementalSpatialContextInfos();
                // The first context with the captured name is removed, which may be a different
                // instance from the one captured.
                foreach (Autodesk.MisaLor.Studio.Feature.SpatialContext sci in SpatialContextInfoList)
                {
                    if (sci.Name == spatialContext.Name)
                    {
                        featureSource.RemoveSupplementalSpatialContextInfo(sci);
                        break;
                    }
                }
            }

            public override void Undo()
            {
                base.Undo();

                // Undo adds back the instance captured when the command was created.
                featureSource.AddSupplementalSpatialContextInfo(
                    spatialContext);
            }
        }
    }
}
