/*
 * A Windows Forms user control that shows a profile design on the left as a tree and details of
 * the selected node on the right as a grid. Assigning Connection rebuilds the tree: a root node
 * for the connection, the topic named "Profile", one node per loaded Definition, and under each
 * Definition the topic's feature classes, nested recursively and sorted by caption. Selecting a
 * node rebuilds the grid according to the type of the node's Tag. The grid is filled with the
 * attributes of a FeatureClass or the definition table, a domain's entries, a label definition, or
 * a topic's feature classes with their counts. After the grid is rebuilt, the control raises
 * TreeViewNodeSelected. The context menus only forward clicks as CreateProfileMenuClicked and
 * DeleteProfileMenuClicked, so the host does the actual creating and deleting. The Connection
 * getter throws until a connection has been assigned, so every grid or tree step that reads it
 * needs one set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Profile.API;

using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Tools.Localization;
using System.Runtime.Versioning;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// Left side is a tree docked left, then a splitter, then a panel holding the grid that fills
    /// the rest; the tree's selection alone decides what the grid shows.
    /// </summary>
    internal class ProfileTreeView : UserControl
    {   
        /// <summary>
        /// Backing field for Connection; null until the host assigns one, and while null or closed
        /// the tree shows only a placeholder root.
        /// </summary>
        private TBConnection tbConnection;
        /// <summary>
        /// Root node recreated on every UpdateTreeView call; it never gets a Tag, so selecting it
        /// leaves the grid empty.
        /// </summary>
        private TreeNode rootNode;

        // Holds the table TB_PROFILE_DEFINITION for the design.
        private DBTable defTable;

        // string constants with all DataGrid-Columns names for ProfileDefinitions.
        private const string GRID_COL_FC_NAME               = "GridFcName";
        /// <summary>
        /// UpdateDataGridViewTable adds its columns under these names and then addresses cells by
        /// the same names, so a renamed constant keeps both in step.
        /// </summary>
        private const string GRID_COL_FC_CAPTION            = "GridFcCaption";
        private const string GRID_COL_FC_UNIT               = "GridFcUnit";
        private const string GRID_COL_FC_DATA_TYPE          = "GridFcDataType";
        private const string GRID_COL_FC_LENGTH_PRECISION   = "GridFcLengthPrecision";
        private const string GRID_COL_FC_SCALE              = "GridFcScale";
        private const string GRID_COL_FC_OPTIONAL           = "GridFcOptional";
        private const string GRID_COL_FC_DEFAULT            = "GridFcDefault";
        private const string GRID_COL_FC_RELATIONS          = "GridFcRelations";

        // string constants with all DataGrid-Columns names for a Domain.
        private const string GRID_COL_DOMAIN_KEY               = "GridDomainKey";
        /// <summary>
        /// Used by UpdateDataGridDomain; key cells of loaded rows are set read-only, the other
        /// three stay editable.
        /// </summary>
        private const string GRID_COL_DOMAIN_VALUE             = "GridDomainValue";
        private const string GRID_COL_DOMAIN_SHORTVAL          = "GridDomainShortVal";
        private const string GRID_COL_DOMAIN_ACTIVE            = "GridDomainActive";

        // string constants with all DataGrid-Columns names for a topic.
        private const string GRID_COL_TOPIC_ID       = "GridTopicId";
        /// <summary>
        /// Columns of the topic grid filled by FillListViewWithFeatureClassesDataGrid, one row per
        /// feature class.
        /// </summary>
        private const string GRID_COL_TOPIC_FC_NAME  = "GridTopicFcName";
        private const string GRID_COL_TOPIC_TYPE     = "GridTopicType";

        /// <summary>
        /// Event to notice a selection of a tree node.
        /// </summary>
        public event EventHandler<TreeViewEventArgs> TreeViewNodeSelected;
        /// <summary>
        /// Event to notice a click on the delete profile context menu.
        /// </summary>
        public event EventHandler<TreeViewEventArgs> DeleteProfileMenuClicked;
        /// <summary>
        /// Event to notice a click on the create profile context menu.
        /// </summary>
        public event EventHandler<EventArgs> CreateProfileMenuClicked;

        /// <summary>
        /// Container that owns both context menus created in InitializeComponent; Dispose disposes
        /// it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Its AfterSelect event is the only trigger, besides RefreshTreeView, for rebuilding the
        /// grid.
        /// </summary>
        private TreeView featureTreeView;
        /// <summary>
        /// Replaced after InitializeComponent by the list from TiffImageListProvider, so node image
        /// indexes looked up through that provider match this list.
        /// </summary>
        private ImageList tvImageList;
        private Panel rightPanel;
        /// <summary>
        /// One grid reused for every node type: columns, rows, Tag, context menu and editing flags
        /// are reset or reassigned on each rebuild.
        /// </summary>
        private DataGridView dataGridView;
        private Splitter splitter;
        /// <summary>
        /// Attached to each Definition node and offers both create and delete.
        /// </summary>
        private ContextMenuStrip contextMenuDesigner;
        private ToolStripMenuItem createProfileDefinitionToolStripMenuItem;
        private ToolStripMenuItem deleteProfileDefinitionToolStripMenuItem;
        /// <summary>
        /// Attached to the profile topic node and offers only create.
        /// </summary>
        private ContextMenuStrip profileContextMenu;
        /// <summary>
        /// Routed to the same click handler as the create item of the Definition menu, so both
        /// raise CreateProfileMenuClicked.
        /// </summary>
        private ToolStripMenuItem createProfileDefinitionToolStripMenuItem1;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProfileTreeView ()
        {
            // Must run first, since it creates featureTreeView and the other controls that the
            // next lines configure.
            InitializeComponent();
            // The image list comes from the same provider whose GetImageIndex calls pick every
            // node icon in this class.
            this.tvImageList = TiffImageListProvider.GetImageList(false);
            this.featureTreeView.ImageList = tvImageList;            
        }

        /// <summary>
        /// Gets / Sets the connection
        /// </summary>
        /// <exception cref="System.InvalidOperationException">If Connection is null is trying to get the value</exception>
        public TBConnection Connection
        {
            // Throws instead of returning null, so PrintProfileTopic, the grid builders and the
            // click handlers fail at once when no connection is set.
            get
            {
                if (this.tbConnection == null)
                {
                    throw new System.InvalidOperationException("Connection should be assign value before any operation");
                }
                return this.tbConnection;
            }
            set
            {
                // Any assignment, null included, rebuilds the whole tree immediately; the grid is
                // rebuilt only on a later selection or by RefreshTreeView.
                this.tbConnection = value;
                UpdateTreeView();
            }
        }

        /// <summary>
        /// Gets the Username and Datasourcename as described in the TopbaseConnection.
        /// </summary>
        public string UsernameAndDatasource
        {
            get
            {
                // Text shown on the root node; an empty string when no connection has been
                // assigned.
                if (this.tbConnection != null)
                    return this.tbConnection.Identifier.SafeConnectionString;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Updates the treeview, with the design-tree of the profiles.
        /// </summary>
        private void UpdateTreeView()
        {
            // BeginUpdate and EndUpdate bracket the rebuild so the tree repaints once rather than
            // once per added node.
            featureTreeView.BeginUpdate();
            // Every rebuild starts from nothing; old nodes and their Tags are dropped, so the
            // previous selection does not carry over.
            featureTreeView.Nodes.Clear();

            int rootImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDatabase);

            // A connection that is set but not open is treated like a missing one: the root gets
            // the placeholder caption and no children.
            if ((this.tbConnection == null) || (!tbConnection.IsOpen))
            {
                this.rootNode = new TreeNode(Resources.NoTopobaseAvailable, rootImageIndex, rootImageIndex);
            }
            else
            {
                this.rootNode = new TreeNode(this.UsernameAndDatasource, rootImageIndex, rootImageIndex);
                // Topics are looked up by the fixed name "Profile"; when it returns null, the root
                // has no children.
                Topic profileTopic = Connection.Topics["Profile"];
                if (profileTopic != null)
                {
                    PrintProfileTopic(rootNode, profileTopic);
                }
            }

            // The root is expanded before being added so its first level is visible as soon as the
            // tree shows.
            this.rootNode.Expand();
            featureTreeView.Nodes.Add(rootNode);            
            featureTreeView.EndUpdate();
        }

        /// <summary>
        /// Creates the rootnode for all coming nodes.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="profileTopic"></param>
        private void PrintProfileTopic(TreeNode parentNode, Topic profileTopic)
        {
            // Builds one topic node, then one child per Definition, and under each Definition the
            // topic's root feature classes sorted by caption. For example, two definitions and
            // root classes captioned B and A give two Definition nodes, each listing A then B.
            int topicImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmTopicFolder);

            TreeNode node = new TreeNode(profileTopic.Caption, topicImageIndex, topicImageIndex);
            // The Topic Tag makes UpdateDataGridView show this topic's feature classes when the
            // node is selected.
            node.Tag = profileTopic;
            parentNode.Nodes.Add(node);

            //Adding ContextMenu for profiles
            node.ContextMenuStrip = this.profileContextMenu;

            // Profiles get different context menu
            int imageIndex = TiffImageListProvider.GetImageIndex(IconNames.Report_DesignWindow.ToString());

            // Loads every Definition through the connection; each becomes a node tagged with its
            // Definition, so selecting it shows the definition table's columns.
            DefinitionDao<Definition> helper = new DefinitionDao<Definition>(Connection);
            foreach (Definition def in helper.LoadAll())
            {
                TreeNode defNode = new TreeNode(def.Title, imageIndex, imageIndex);
                defNode.Tag = def;
                // Definition nodes get the menu with delete, so a delete request always comes from
                // a node of this kind or whatever node is selected.
                defNode.ContextMenuStrip = this.contextMenuDesigner;
                node.Nodes.Add(defNode);
                // Sorting a copy keeps the topic's own collection order unchanged; the copy and
                // sort are repeated for each Definition node.
                List<FeatureClass> featureClasses = new List<FeatureClass>(profileTopic.FeatureClasses);
                featureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
                foreach (FeatureClass fc in featureClasses)
                {
                    // Only classes without a parent start a branch here; child classes are added
                    // by the recursion in PrintFeatureClass under their parent.
                    if (!fc.HasParentFeatureClass)
                    {
                        PrintFeatureClass(defNode, fc);
                    }
                }
            }

            // Expands the topic node so the Definition nodes are visible without a click.
            node.Expand();
        }        

        /// <summary>
        /// Gets all childs of the topic and adds this nodes with context sensitve images.
        /// </summary>
        /// <param name="parentNode">the main parent node so this new node will be added someone</param>
        /// <param name="featureClass">the FeatureClass at beginnig is the root FeatureClass to create</param>
        private static void PrintFeatureClass (TreeNode parentNode, FeatureClass featureClass)
        {
            // Adds a node for the class, label definition nodes when it is a label class, then the
            // compound child, then the remaining children sorted by caption, each through a
            // recursive call.
            int imageIndex = GetImageIndex (featureClass.Type);
            
            TreeNode node = new TreeNode(featureClass.Caption, imageIndex, imageIndex);
            // The FeatureClass Tag makes the grid show this class's attributes, since
            // UpdateDataGridView passes it on as a Table.
            node.Tag = featureClass;
            parentNode.Nodes.Add(node);            

            // Only label classes get child nodes for their label definitions; each is tagged
            // LabelDef so selecting it shows the label's select statement.
            if (featureClass.Type.Equals(FeatureClassType.Label))
            {
                foreach (LabelDef labelDef in featureClass.LabelDefinitions)
                {
                    // The label style icon index is the same on every pass; it only overwrites the
                    // class icon index already used above.
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLabelStyle);
                    TreeNode nodeLabelDef = new TreeNode(labelDef.Name, imageIndex, imageIndex);
                    nodeLabelDef.Tag = labelDef;
                    node.Nodes.Add(nodeLabelDef);
                }
            }
            
            // The class node is marked expanded so its nested label, compound and child branches
            // are shown open.
            node.Expand();   

            // Compound Features are additionally sorted from outside the FeatureClass.    
            if (featureClass.CompoundChildFeatureClass != null)
                PrintFeatureClass(node, featureClass.CompoundChildFeatureClass);

            // Sorted on a copy so the class's own child collection keeps its order.
            List<FeatureClass> childFeatureClasses = new List<FeatureClass>(featureClass.ChildFeatureClasses);
            childFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            foreach (FeatureClass childFeatureClass in childFeatureClasses)
            {
                // The compound child was added just above, so it is skipped here to avoid a second
                // node for it; it always sits ahead of the sorted children.
                if (childFeatureClass != featureClass.CompoundChildFeatureClass)
                {
                    PrintFeatureClass(node, childFeatureClass);
                }
            }
        }

        /// <summary>
        /// Return the Tiff-Image for the FeatureClasses
        /// </summary>
        /// <param name="type">the dataType of the FeatureClass</param>
        /// <returns>the image as index for the treeview</returns>
        private static int GetImageIndex (FeatureClassType type)
        {
            // The feature class icon is the fallback for any type not listed in the switch;
            // Attribute sets the same value explicitly.
            int imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmFeatureClass);

            switch (type)
            {
                case FeatureClassType.Attribute:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmFeatureClass);
                    break;

                case FeatureClassType.Dimension:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAnnotationFC);
                    break;

                case FeatureClassType.LineString:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLineFC);
                    break;

                // Compound line strings share the plain line icon, as compound polygons share the
                // area icon below.
                case FeatureClassType.CompoundLineString:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLineFC);
                    break;

                case FeatureClassType.Label:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLabelFC);
                    break;

                case FeatureClassType.Collection:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAllLayers);
                    break;

                case FeatureClassType.Polygon:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAreaFC);
                    break;

                case FeatureClassType.CompoundPolygon:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAreaFC);
                    break;

                case FeatureClassType.View:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmObjectView);
                    break;

                // Point clouds reuse the point feature class icon.
                case FeatureClassType.PointCloud:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmPointFC);
                    break;
            }

            return imageIndex;
        }

        #region DataGridView

        /// <summary>
        /// Wired to SplitterMoved in InitializeComponent but has an empty body, so moving the
        /// splitter relies on docking alone.
        /// </summary>
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the grid from scratch for the selected node and picks the builder by the
        /// runtime type of the node's Tag.
        /// </summary>
        private void UpdateDataGridView()
        {
            // Shows the wait cursor while the grid is built; StateReady at the end restores it.
            StateWorking();

            // Reset columns content
            dataGridView.Columns.Clear();
            // Each builder adds its own columns, so clearing both collections first keeps columns
            // from piling up across selections.
            dataGridView.Rows.Clear();
            // Tag and context menu are reset so a node with no supported Tag, or no selection at
            // all, leaves nothing from the previous grid.
            dataGridView.Tag = null;
            dataGridView.ContextMenuStrip = null;

            if (this.featureTreeView.SelectedNode != null)
            {
                // A FeatureClass is handed to UpdateDataGridViewTable as a Table, the same method
                // used for the definition table below.
                if (this.featureTreeView.SelectedNode.Tag is FeatureClass)
                {
                    FeatureClass selectedFeatureClass = (FeatureClass)this.featureTreeView.SelectedNode.Tag;
                    UpdateDataGridViewTable(selectedFeatureClass);
                }
                else if (this.featureTreeView.SelectedNode.Tag is Domain)
                {
                    Domain domain = (Domain)this.featureTreeView.SelectedNode.Tag;
                    UpdateDataGridDomain(domain);
                }
                else if (this.featureTreeView.SelectedNode.Tag is LabelDef)
                {
                    LabelDef labelDef = (LabelDef)this.featureTreeView.SelectedNode.Tag;
                    UpdateDataGridLabelDef(labelDef);
                }
                else if (this.featureTreeView.SelectedNode.Tag is Topic)
                {
                    Topic topic = (Topic)this.featureTreeView.SelectedNode.Tag;
                    UpdateDataGridTopic(topic);
                }
                else if (this.featureTreeView.SelectedNode.Tag is Definition)
                {
                    // The definition table is opened once and cached in defTable; every Definition
                    // node shows the same table's columns rather than data of its own.
                    if(defTable == null)
                    {
                        defTable = new DBTable(Connection, "TB_PROFILE_DEFINITION");
                    }
                    UpdateDataGridViewTable(defTable);
                }
            }
            // Row heights are fitted to content and column widths set by AdminUtility only after
            // the chosen builder has filled the grid.
            dataGridView.AutoResizeRows();
            AdminUtility.SetColumnWidthDataGrid(dataGridView);

            StateReady();
        }

        /// <summary>
        /// Sets the cursor symbol to wait.
        /// </summary>
        private static void StateWorking()
        {
            // Sets Cursor.Current only, so the wait cursor shows until StateReady resets it or the
            // message loop changes it.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Clears the wait cursor.
        /// </summary>
        private void StateReady()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Returns focus to the control and pumps pending messages so the rebuilt grid paints
            // before control goes back to the caller.
            this.Focus();
            Application.DoEvents();
        }

        /// <summary>
        /// Fills a read-only grid with one row per attribute of the table, except array attributes,
        /// and puts a full tooltip on every cell of the row.
        /// </summary>
        private void UpdateDataGridViewTable(Table table)
        {
            // Assign specified datatypes
            dataGridView.Tag = this.featureTreeView.SelectedNode.Tag;

            // Set DataGrid-Table-Layout
            dataGridView.ReadOnly = true;
            // Attribute rows are for viewing only: no row headers, no adding or deleting, and
            // whole-row selection.
            dataGridView.RowHeadersVisible = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Add columns             
            dataGridView.Columns.Add(GRID_COL_FC_NAME, Resources.MainFormName);
            dataGridView.Columns.Add(GRID_COL_FC_CAPTION, Resources.MainFormCaption);
            dataGridView.Columns.Add(GRID_COL_FC_UNIT, Resources.MainFormUnit);
            dataGridView.Columns.Add(GRID_COL_FC_DATA_TYPE, Resources.MainFormDataType);
            dataGridView.Columns.Add(GRID_COL_FC_LENGTH_PRECISION, Resources.MainFormLengthPrecision);
            dataGridView.Columns.Add(GRID_COL_FC_SCALE, Resources.MainFormScale);
            dataGridView.Columns.Add(GRID_COL_FC_OPTIONAL, Resources.MainFormOptional);
            dataGridView.Columns.Add(GRID_COL_FC_DEFAULT, Resources.MainFormDefault);
            dataGridView.Columns.Add(GRID_COL_FC_RELATIONS, Resources.MainFormRelations);
            
            // With a null table the grid keeps its header columns and has no rows.
            if (table != null)
            {
                // When the table is missing from the database, the tree node turns wheat and the
                // grid keeps only headers; the colour lasts until the tree is rebuilt.
                if (!table.Exists())
                {
                    featureTreeView.SelectedNode.BackColor = Color.Wheat;
                    return;
                }

                // Add a row to the grid for each attribute
                foreach (Autodesk.Map.IM.Data.Attribute attribute in table.Attributes)
                {
                    // Array attributes get no row at all.
                    if (attribute.Type.Equals(DataType.Array))
                        continue;

                    int rowInx = dataGridView.Rows.Add();
                    DataGridViewRow row = dataGridView.Rows[rowInx];
                    // The row's Tag holds the Attribute itself, so code reading the selected row
                    // gets the object and not just its text.
                    row.Tag = attribute;

                    string tooltipText;
                    //read the parent tables and columns into a hashtable
                    Hashtable parentTables = new Hashtable();
                    // Collects the relations in which this attribute is the child column, keyed by
                    // parent table. Only the first parent column per parent table is kept, so
                    // relations to T1.A, T1.B and T2.C become entries T1 to A and T2 to C.
                    List<Relation> relations = Connection.Relations[attribute.Table.Name, attribute.Name];
                    if(relations != null && relations.Count > 0)
                    {
                        foreach(Relation relation in relations)
                        {
                            if(!parentTables.ContainsKey(relation.ParentTableName))
                            {
                                parentTables.Add(relation.ParentTableName, relation.ParentColumnName);
                            }
                        }
                    }

                    // An attribute missing from the attribute metadata gets only a short warning
                    // tooltip instead of the detailed one.
                    if (!attribute.IsFoundInTBAttribute)
                    {
                        tooltipText = string.Format(Resources.MainFormDefinitionOfAttributeNotValid, attribute.Name, Environment.NewLine);
                    }
                    else
                    {
                        // The tooltip is built line by line with "\n", starting with name, caption
                        // and description.
                        tooltipText = Resources.MainFormAttributeName + attribute.Name + "\n" +
                                      Resources.MainFormAttributeCaption + attribute.Caption + "\n" +
                                      Resources.MainFormAttributeDescription + attribute.Description + "\n";

                        // Unit is read only when UnitID is nonzero; zero means no unit line.
                        if (attribute.UnitID != 0)
                        {
                            tooltipText += Resources.MainFormAttributeUnit + attribute.Unit.DefaultCaption + "\n";
                        }

                        tooltipText += Resources.MainFormAttributeDataType + attribute.Type.ToString() + "\n";
                        tooltipText += Resources.MainFormAttributeLengthPrecision;

                        // Number attributes show Precision on the length/precision line, and all
                        // other types show Length, even when it is zero.
                        if (attribute.Type == DataType.Number)
                        {
                            tooltipText += attribute.Precision.ToString();
                        }
                        else
                        {
                            tooltipText += attribute.Length.ToString();
                        }
                        tooltipText += "\n";

                        // The scale line appears only for a positive scale, as the scale cell does
                        // in the grid.
                        if (attribute.Scale > 0)
                        {
                            tooltipText += Resources.MainFormAttributeScale + attribute.Scale.ToString() + "\n";
                        }
                        tooltipText += Resources.MainFormAttributeOptional + attribute.Nullable.ToString();

                        if (attribute.Default != null)
                        {
                            tooltipText += "\n" + Resources.MainFormAttributeDefault + attribute.Default?.ToString();
                        }

                        // AttributeRelations resets the enumerator itself, so a fresh enumerator
                        // gives the same text as the one used for the relations cell.
                        IDictionaryEnumerator parentTablesIterator = parentTables.GetEnumerator();
                        string attributeRelation = AttributeRelations(parentTablesIterator);
                        // An attribute without parent relations gets no relations line in its
                        // tooltip.
                        if(attributeRelation.Length > 0)
                        {
                            tooltipText += "\n" + Resources.MainFormAttributeRelations + attributeRelation;
                        }
                    }

                    // The same tooltip is set on every cell so hovering anywhere on the row shows
                    // it.
                    row.Cells[GRID_COL_FC_NAME].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_CAPTION].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_UNIT].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_DATA_TYPE].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_LENGTH_PRECISION].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_SCALE].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_OPTIONAL].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_DEFAULT].ToolTipText = tooltipText;
                    row.Cells[GRID_COL_FC_RELATIONS].ToolTipText = tooltipText;

                    row.Cells[GRID_COL_FC_NAME].Value = attribute.Name;
                    if (!attribute.IsFoundInTBAttribute && !table.Exists())
                    {
                        row.DefaultCellStyle.BackColor = Color.Wheat;
                    }

                    row.Cells[GRID_COL_FC_CAPTION].Value = attribute.Caption;
                    // The unit cell stays empty when UnitID is zero.
                    if (attribute.UnitID != 0)
                    {
                        row.Cells[GRID_COL_FC_UNIT].Value = attribute.Unit.DefaultCaption;
                    }

                    row.Cells[GRID_COL_FC_DATA_TYPE].Value = attribute.Type.ToString();

                    // Follows the tooltip's rule but leaves the cell empty for a non-number whose
                    // length is zero.
                    if (attribute.Type == DataType.Number)
                    {
                        row.Cells[GRID_COL_FC_LENGTH_PRECISION].Value = attribute.Precision.ToString();
                    }
                    else if (attribute.Length > 0)
                    {
                        row.Cells[GRID_COL_FC_LENGTH_PRECISION].Value = attribute.Length.ToString();
                    }

                    if (attribute.Scale > 0)
                    {
                        row.Cells[GRID_COL_FC_SCALE].Value = attribute.Scale.ToString();
                    }

                    row.Cells[GRID_COL_FC_OPTIONAL].Value = attribute.Nullable.ToString();
                    // A null default is shown as an empty cell rather than left without a value.
                    row.Cells[GRID_COL_FC_DEFAULT].Value = attribute.Default == null ? string.Empty : attribute.Default.ToString();

                    // Gives the relations cell the same text as the tooltip's relations line, for
                    // example "T1.A | T2.C".
                    IDictionaryEnumerator iterator = parentTables.GetEnumerator();
                    string fieldText = AttributeRelations(iterator);
                    row.Cells[GRID_COL_FC_RELATIONS].Value = fieldText;
                }
            }
        }

        /// <summary>
        /// Fill the dataGridView with all columns of the specified item.
        /// </summary>
        /// <param name="domainTable">the domain out of the topbase</param>
        private void UpdateDataGridDomain(Domain domainTable)
        {
            // Assign specified datatypes
            dataGridView.Tag = domainTable;

            // Set DataGrid-Table-Layout
            dataGridView.ReadOnly = false;
            // Unlike the other layouts, the domain grid is editable and lets the user append rows;
            // deleting rows stays off and selection is per cell.
            dataGridView.AllowUserToAddRows = true;
            dataGridView.RowHeadersVisible = true;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;

            //Display Columns that can be modified
            dataGridView.Columns.Add(GRID_COL_DOMAIN_KEY, Resources.MainFormKey);

            // Value input is capped at 255 characters and short value at 20 characters by the two
            // text box columns.
            DataGridViewTextBoxColumn ColumnValue = new DataGridViewTextBoxColumn();
            ColumnValue.HeaderText = Resources.MainFormValue;
            ColumnValue.Name = GRID_COL_DOMAIN_VALUE;
            ColumnValue.MaxInputLength = 255;
            dataGridView.Columns.Add(ColumnValue);

            DataGridViewTextBoxColumn ColumnShortValue = new DataGridViewTextBoxColumn();
            ColumnShortValue.HeaderText = Resources.MainFormShortValue;
            ColumnShortValue.Name = GRID_COL_DOMAIN_SHORTVAL;
            ColumnShortValue.MaxInputLength = 20;
            dataGridView.Columns.Add(ColumnShortValue);

            // Active is shown as a check box bound to the entry's Active flag.
            DataGridViewCheckBoxColumn ColumnActive = new DataGridViewCheckBoxColumn();
            ColumnActive.HeaderText = Resources.MainFormActive;
            ColumnActive.Name = GRID_COL_DOMAIN_ACTIVE;
            dataGridView.Columns.Add(ColumnActive);

            // A null domain leaves the four columns with no rows.
            if (domainTable != null)
            {
                foreach (DomainEntry de in domainTable.Entries)
                {
                    int rowInx = dataGridView.Rows.Add();
                    DataGridViewRow row = dataGridView.Rows[rowInx];
                    // Each loaded row keeps its DomainEntry in Tag, which separates it from rows
                    // the user adds, whose Tag stays null.
                    row.Tag = de;

                    row.Cells[GRID_COL_DOMAIN_KEY].Value = de.ID;
                    row.Cells[GRID_COL_DOMAIN_VALUE].Value = de.Value;
                    row.Cells[GRID_COL_DOMAIN_SHORTVAL].Value = de.ShortValue;
                    row.Cells[GRID_COL_DOMAIN_ACTIVE].Value = de.Active;

                    // Only loaded rows get a read-only key; a row the user appends keeps its key
                    // cell editable.
                    row.Cells[GRID_COL_DOMAIN_KEY].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Fill the dataGridView with all columns of the specified item.
        /// </summary>
        /// <param name="labelDef">the labelDef which every row contains tooltiptexts of all columns</param>
        private void UpdateDataGridLabelDef(LabelDef labelDef)
        {
            // Assign specified datatypes
            dataGridView.Tag = featureTreeView.SelectedNode.Tag;

            // Set DataGrid-Table-Layout
            dataGridView.ReadOnly = true;
            // The label definition layout is read-only, with whole-row selection and no row
            // headers.
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            //Display Columns that can be modified
            dataGridView.Columns.Add("", Resources.MainFormID);
            // Both columns are added with empty names, so the cells below are addressed by index 0
            // and 1.
            dataGridView.Columns.Add("", Resources.MainFormSelectStatement);

            if (labelDef != null)
            {
                // One tooltip carries name, both IDs and the active flag, and is shared by both
                // cells of the single row.
                string tooltipText = Resources.MainFormLabelName + labelDef.Name + "\n" +
                                      Resources.MainFormLabelLabelDefID + labelDef.ID.ToString() + "\n" +
                                      Resources.MainFormLabelID + labelDef.LabelID.ToString() + "\n" +
                                      Resources.MainFormLabelActive + labelDef.Active.ToString();

                // Values follow column order: the label definition ID as text, then its select
                // statement.
                int rowInx = dataGridView.Rows.Add(new Object[] { labelDef.ID.ToString(), labelDef.SelectStatement});
                dataGridView.Rows[rowInx].Tag = labelDef;
                dataGridView.Rows[rowInx].Cells[0].ToolTipText = tooltipText;
                dataGridView.Rows[rowInx].Cells[1].ToolTipText = tooltipText;
            }
        }

        /// <summary>
        /// Fill the dataGridView with all columns of the specified item.
        /// </summary>
        /// <param name="topic">the topic which every row contains tooltiptexts of all columns</param>
        private void UpdateDataGridTopic(Topic topic)
        {
            // The grid's Tag is set to the selected node's Tag, which is the same Topic passed in.
            dataGridView.Tag = featureTreeView.SelectedNode.Tag;

            // The topic layout is read-only with whole-row selection, like the attribute grid.
            dataGridView.ReadOnly = true;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // A null topic leaves the grid with no columns at all.
            if (topic != null)
            {
                //Display Columns that can be modified
                dataGridView.Columns.Add(GRID_COL_TOPIC_ID, Resources.MainFormID);
                dataGridView.Columns.Add(GRID_COL_TOPIC_FC_NAME, Resources.MainFormFeatureClassName);
                dataGridView.Columns.Add(GRID_COL_TOPIC_TYPE, Resources.MainFormType);

                // Fills rows for this topic and, recursively, for all its child topics.
                FillListViewWithFeatureClassesDataGrid(topic);
            }
        }

        /// <summary>
        /// Recursively iterates all topics and appends grid rows for all feature classes.
        /// </summary>
        /// <param name="topic">the topic item of the tree which was clicked</param>
        private void FillListViewWithFeatureClassesDataGrid(Topic topic)
        {
            // Adds one row per feature class of the topic. The feature count is taken only when
            // the class's table exists, and a null count marks a missing table.
            foreach (FeatureClass FeatureClass in topic.FeatureClasses)
            {
                long? nrOfFeatures;
                if (!FeatureClass.Exists())
                {
                    nrOfFeatures = null;
                }
                else
                {
                    // Job-enabled classes are counted through Connection.UFID; others through the
                    // class's own GetFeatureCount with a null argument.
                    if (FeatureClass.IsJobEnabled)
                    {
                        nrOfFeatures = Connection.UFID.GetFeatureCount(FeatureClass);
                    }
                    else
                    {
                        nrOfFeatures = FeatureClass.GetFeatureCount(null);
                    }
                }

                string tooltipText;
                if (nrOfFeatures != null)
                {
                    // The count is formatted with the current culture, so digit grouping follows
                    // the user's settings.
                    tooltipText = Resources.MainFormTopic + FeatureClass.ParentTopic.Caption + "\n" +
                                  Resources.MainFormNumberOfFeatures + nrOfFeatures.Value.ToString(CultureInfo.CurrentCulture);
                    // Attribute and point cloud classes skip the spatial lines; every other type
                    // lists dimension, coordinate system, tolerance and their SDO counterparts.
                    if (FeatureClass.Type != FeatureClassType.Attribute && FeatureClass.Type != FeatureClassType.PointCloud)
                    {
                        // A missing coordinate system is shown as the literal text "Null" rather
                        // than an ID.
                        tooltipText += "\n" + Resources.MainFormDimension + FeatureClass.Dimensions + "\n" +
                                              Resources.MainFormReferenceID + (FeatureClass.CoordinateSystem == null ? "Null" : FeatureClass.CoordinateSystem.Id.ToString()) + "\n" +
                                              Resources.MainFormTolerance + FeatureClass.Tolerance +
                                              "\n" + Resources.MainFormSDODimension + FeatureClass.SDODimensions + "\n" +
                                              Resources.MainFormSDOReferenceID + (FeatureClass.SDOCoordinateSystem == null ? "Null" : FeatureClass.SDOCoordinateSystem.Id.ToString()) +
                                              "\n" + Resources.MainFormSDOTolerance + FeatureClass.SDOTolerance;
                        // The label ID line is appended only when LabelID is zero or more.
                        if (FeatureClass.LabelID >= 0)
                        {
                            tooltipText += string.Format(Resources.MainFormLabelID, Environment.NewLine) + FeatureClass.LabelID.ToString();
                        }
                    }
                }
                else
                {
                    // The warning names the missing table; rows with it are coloured wheat below.
                    tooltipText = string.Format(Resources.TableNotExists, FeatureClass.Name);
                }

                int rowInx = dataGridView.Rows.Add();
                DataGridViewRow row = dataGridView.Rows[rowInx];
                row.Cells[GRID_COL_TOPIC_ID].Value = FeatureClass.ID;
                row.Cells[GRID_COL_TOPIC_FC_NAME].Value = FeatureClass.Caption;
                // The type column shows the localized description of the enum value, not its name.
                row.Cells[GRID_COL_TOPIC_TYPE].Value = EnumLocalize.GetEnumDescription(FeatureClass.Type);
                row.Tag = FeatureClass;

                // Rows of missing tables are coloured wheat, like tree nodes whose table is
                // missing in the attribute grid.
                if (nrOfFeatures == null)
                {
                    row.DefaultCellStyle.BackColor = Color.Wheat;
                }
                
                row.Cells[GRID_COL_TOPIC_ID].ToolTipText = tooltipText;
                row.Cells[GRID_COL_TOPIC_FC_NAME].ToolTipText = tooltipText;
                row.Cells[GRID_COL_TOPIC_TYPE].ToolTipText = tooltipText;                
            }

            // Child topics are walked after the topic's own classes, depth first, so their rows
            // follow those of their parent.
            foreach (Topic childTopic in topic.ChildTopics)
            {
                FillListViewWithFeatureClassesDataGrid(childTopic);
            }
        }

        /// <summary>
        /// Adds the parent tables and columns to the Relations-column of the dataTable.
        /// If there are more than one parentTable-columns found they get to the dataTable with the separator '|'.
        /// </summary>
        /// <param name="parentTables">all parentTables with the involved columns, of one column as each one</param>
        /// <returns>the generated field string out of the specified tables</returns>
        private static string AttributeRelations(IDictionaryEnumerator parentTables)
        {
            // Joins each parent table and column as "table.column" followed by " | ", then trims
            // the trailing separator. For example, entries T1 to A and T2 to C give "T1.A | T2.C",
            // and no entries give an empty string.
            string strRelations = "";
            // Reset lets the method take an enumerator that was already walked and still read
            // every entry.
            parentTables.Reset();
            while (parentTables.MoveNext())
            {
                if(parentTables.Key != null)
                {
                    strRelations += parentTables.Key?.ToString();
                }

                // A null column leaves just the table name for that entry.
                if(parentTables.Value != null)
                {
                    strRelations += "." + parentTables.Value?.ToString();
                }
                strRelations += " | ";
            }
            // Trimming strips every trailing space and pipe, which removes the separator after the
            // last entry.
            strRelations = strRelations.TrimEnd(new char[] { ' ', '|' });

            return strRelations;
        }

        #endregion DataGridView

        /// <summary>
        /// Delegates the event arguments for the selected item.
        /// </summary>
        /// <param name="sender">the treeview in this case</param>
        /// <param name="e">the e.node</param>
        private void featureTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The grid is rebuilt before subscribers are told, so their handlers see the new grid
            // contents.
            UpdateDataGridView();
            //Delegate Event Handling
            EventHandler<TreeViewEventArgs> eh = this.TreeViewNodeSelected;
            // The delegate is copied to a local first, so the list that was checked for null is
            // the one invoked.
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// This event get raised after the request to delete a profile.
        /// </summary>
        /// <param name="sender">the context menu item</param>
        /// <param name="e">the event arguments with selected treeview node</param>
        private void deleteProfileDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EventHandler<TreeViewEventArgs> eh = this.DeleteProfileMenuClicked;
            if (eh != null)
            {
                // Passes the tree's current selection, which can be null if no node is selected.
                TreeViewEventArgs args = new TreeViewEventArgs(this.featureTreeView.SelectedNode);
                eh(this, args);
            }
        }

        /// <summary>
        /// This event call delegates.
        /// </summary>
        /// <param name="sender">the creat context menu item</param>
        /// <param name="e">the event arguments</param>
        private void createProfileDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EventHandler<EventArgs> eh = this.CreateProfileMenuClicked;
            if (eh != null)
            {
                // Both create menu items end here; the original EventArgs is forwarded and carries
                // no node.
                eh(this, e);
            }
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public void RefreshTreeView()
        {
            // Tree first, then grid; the grid is built for whatever node is selected after the
            // tree rebuild.
            UpdateTreeView();
            UpdateDataGridView();
        }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        public TreeNode SelectedNode
        {
            // Null when no node is selected, including right after a tree rebuild.
            get { return this.featureTreeView.SelectedNode; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the two context menus, so disposing it releases them along with the
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls and wires their events. The order of
        /// Controls.Add sets the docking order, which puts the splitter between the left-docked
        /// tree and the panel that fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.featureTreeView = new System.Windows.Forms.TreeView();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.splitter = new System.Windows.Forms.Splitter();
            this.contextMenuDesigner = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createProfileDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteProfileDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createProfileDefinitionToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.rightPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contextMenuDesigner.SuspendLayout();
            this.profileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // featureTreeView
            // 
            this.featureTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.featureTreeView.Location = new System.Drawing.Point(0, 0);
            this.featureTreeView.Name = "featureTreeView";
            this.featureTreeView.Size = new System.Drawing.Size(232, 272);
            this.featureTreeView.TabIndex = 0;
            this.featureTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.featureTreeView_AfterSelect);
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.dataGridView);
            this.rightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightPanel.Location = new System.Drawing.Point(232, 0);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(220, 272);
            this.rightPanel.TabIndex = 1;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(220, 272);
            this.dataGridView.TabIndex = 0;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(232, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(2, 272);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // contextMenuDesigner
            // 
            this.contextMenuDesigner.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createProfileDefinitionToolStripMenuItem,
            this.deleteProfileDefinitionToolStripMenuItem});
            this.contextMenuDesigner.Name = "contextMenuDesigner";
            this.contextMenuDesigner.Size = new System.Drawing.Size(189, 48);
            // 
            // createProfileDefinitionToolStripMenuItem
            // 
            this.createProfileDefinitionToolStripMenuItem.Name = "createProfileDefinitionToolStripMenuItem";
            this.createProfileDefinitionToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.createProfileDefinitionToolStripMenuItem.Text = Resources.AdminProfileDesignerContextMenuCreateProfileDefinition;
            this.createProfileDefinitionToolStripMenuItem.Click += new System.EventHandler(this.createProfileDefinitionToolStripMenuItem_Click);
            // 
            // deleteProfileDefinitionToolStripMenuItem
            // 
            this.deleteProfileDefinitionToolStripMenuItem.Name = "deleteProfileDefinitionToolStripMenuItem";
            this.deleteProfileDefinitionToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.deleteProfileDefinitionToolStripMenuItem.Text = Resources.AdminProfileDesignerContextMenuDeleteProfileDefinition;
            this.deleteProfileDefinitionToolStripMenuItem.Click += new System.EventHandler(this.deleteProfileDefinitionToolStripMenuItem_Click);
            // 
            // profileContextMenu
            // 
            this.profileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createProfileDefinitionToolStripMenuItem1});
            this.profileContextMenu.Name = "profileContextMenu";
            this.profileContextMenu.Size = new System.Drawing.Size(189, 48);
            // 
            // createProfileDefinitionToolStripMenuItem1
            // 
            this.createProfileDefinitionToolStripMenuItem1.Name = "createProfileDefinitionToolStripMenuItem1";
            this.createProfileDefinitionToolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.createProfileDefinitionToolStripMenuItem1.Text = Resources.AdminProfileDesignerContextMenuCreateProfileDefinition;
            this.createProfileDefinitionToolStripMenuItem1.Click += new System.EventHandler(this.createProfileDefinitionToolStripMenuItem_Click);
            // 
            // ProfileTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.featureTreeView);
            this.Name = "ProfileTreeView";
            this.Size = new System.Drawing.Size(452, 272);
            this.rightPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.contextMenuDesigner.ResumeLayout(false);
            this.profileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
