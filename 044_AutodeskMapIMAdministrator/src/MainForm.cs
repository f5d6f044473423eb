/*
 * Fills a tree-and-detail administration form: the left tree (TbtTreeView) selects an object, and
 * the right panel shows either a read-only DataGridView describing it or, for an LRS node, a
 * hosted asset-management control. InitConnection takes the document's connection, rebuilds the
 * tree and grid, refreshes the job status and then subscribes to the connection's meta-table
 * events; Dispose unsubscribes from them. UpdateDataGridView is the single entry point for the
 * right side. It clears the grid and dispatches on the type of the selected node's Tag to one fill
 * method. StateWorking and StateReady bracket that work with the wait cursor and status-bar text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using Autodesk.Map.IM;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.DataModels.LRS;

using log4net;
using WinForm = System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator
{
    [SuppressMessage("Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling", Justification = "Will not be fixed.")]
    [SuppressMessage("Microsoft.Maintainability",
        "CA1502:AvoidExcessiveComplexity", Justification = "Will not be fixed.")]
    public partial class MainForm : TBTreeForm
    {
        #region Fields

        /// <summary>
        /// Keys passed to DataGridView.Columns.Add for the feature-class attribute grid; the
        /// visible header text comes from resources, so these names only identify columns in code.
        /// </summary>
        private const string GRID_COL_FC_NAME = "GridFcName";
        private const string GRID_COL_FC_CAPTION = "GridFcCaption";
        private const string GRID_COL_FC_UNIT = "GridFcUnit";
        private const string GRID_COL_FC_DATA_TYPE = "GridFcDataType";
        private const string GRID_COL_FC_LENGTH_PRECISION = "GridFcLengthPrecision";
        private const string GRID_COL_FC_SCALE = "GridFcScale";
        private const string GRID_COL_FC_OPTIONAL = "GridFcOptional";
        private const string GRID_COL_FC_DEFAULT = "GridFcDefault";
        private const string GRID_COL_FC_RELATIONS = "GridFcRelations";

        /// <summary>
        /// Column keys for the domain value grid, following the same key-versus-header split as the
        /// feature-class keys.
        /// </summary>
        private const string GRID_COL_DOMAIN_KEY = "GridDomainKey";
        private const string GRID_COL_DOMAIN_VALUE = "GridDomainValue";
        private const string GRID_COL_DOMAIN_SHORTVAL = "GridDomainShortVal";
        private const string GRID_COL_DOMAIN_ACTIVE = "GridDomainActive";

        /// <summary>
        /// Column keys for the topic grid built in UpdateDataGridTopic, one column per feature
        /// class property shown: ID, name and type.
        /// </summary>
        private const string GRID_COL_TOPIC_ID = "GridTopicId";
        private const string GRID_COL_TOPIC_FC_NAME = "GridTopicFcName";
        private const string GRID_COL_TOPIC_TYPE = "GridTopicType";

        private const bool _showLabelDefinitionsInTree = true;

        private ConnectionListenerForm _connectionListenerForm;
        /// <summary>
        /// Created in the constructor with Active false, so it shows nothing until some code
        /// switches it on.
        /// </summary>
        private readonly ToolTip _listViewToolTip;
        private readonly ToolTip _lrsToolTip;
        /// <summary>
        /// Exposed through UpdateTreeAfterMetaTablesLoaded; it starts true.
        /// </summary>
        private bool _updateTreeAfterMetaTablesLoaded = true;
        private readonly ILog logger = LogManager.GetLogger(typeof(MainForm));

        private Autodesk.Map.IM.Forms.Application _application;
        private Autodesk.Map.IM.Forms.Document _document;
        private Autodesk.Map.IM.Forms.Desktop.StatusForm<PurgeJobData> _purgeJobProgressForm;
        /// <summary>
        /// Gate checked by UpdateDataGridView: while false, the grid is cleared but no branch fills
        /// it, whatever node is selected.
        /// </summary>
        private bool metaTablesLoaded = true;
        private int _metaTablesReloading;
        /// <summary>
        /// Holds the WPF host for the LRS asset control; UpdateDataGridView replaces it with a new
        /// instance on each LRS selection.
        /// </summary>
        private ElementHost _elementHost;

        private IContainer components;
        private Splitter splitter;
        private ToolStripSeparator menuItem8;
        private AdminContextMenu cmTopics;
        private AdminContextMenu cmTopic;
        private AdminContextMenu cmFeatureClass;
        private AdminContextMenu cmTopobase;
        private AdminMenuItem miCreateTopic;
        private AdminMenuItem miDropTopic;
        private AdminMenuItem miCreateFeatureClass;
        private AdminMenuItem miCreateDomain;
        private AdminMenuItem miDropFeatureClass;
        private AdminMenuItem miAddColumn;
        private AdminMenuItem miResetFIDSequence;
        private AdminContextMenu cmTopologies;
        private AdminMenuItem miCreateTopology;
        private AdminContextMenu cmTopology;
        private AdminMenuItem miDropTology;
        private AdminMenuItem miDeleteTopology;
        private AdminMenuItem miInitTopology;
        private ToolStripSeparator menuItem5;
        private AdminMenuItem miUpdateLabelTextsInTopic;
        private AdminMenuItem miUpdateLabelTextsInFeatureClass;
        private AdminMenuItem miUpdateLabelTexts;
        private WinForm.Timer statusBarTimer;
        private AdminContextMenu cmLabelDefinition;
        private AdminMenuItem miLabelProperties;
        private AdminMenuItem miCreateLabelDefinition;
        private AdminMenuItem miDropLabelDefinition;
        private AdminMenuItem miCreateTopicSubTopic;
        private ToolStripSeparator menuItem6;
        private AdminContextMenu cmDomains;
        private AdminContextMenu cmDomain;
        private AdminMenuItem miDropDomain;
        private AdminMenuItem miEmptyTB;
        private AdminMenuItem miEmptyTopic;
        private AdminMenuItem miEmptyFeatureClass;
        private AdminMenuItem miCreateFeatureClassSubFeatureClass;
        private ToolStripSeparator menuItem7;
        private AdminMenuItem miRenameTopic;
        private AdminMenuItem miRenameFeatureClass;
        private AdminMenuItem miRenameDomain;
        private ToolStripSeparator menuItem3;
        private AdminMenuItem miPropertiesTopology;
        private ToolStripSeparator menuItem12;
        private StatusStrip _statusBar;
        private ToolStripStatusLabel sbpText;
        private ToolStripStatusLabel sbpJob;
        private ToolStripStatusLabel sbpTime;
        private ToolStripStatusLabel sbpInfo;
        private AdminMenuItem miDropSpatialIndexInFeatureClass;
        private AdminMenuItem miCreateOrReplaceSpatialIndexInFeatureClass;
        private AdminMenuItem miCreateOrReplaceAllSpatialIndices;
        private AdminMenuItem miDropAllSpatialIndices;
        private AdminMenuItem miTriggers;
        private AdminMenuItem miCreateOrReplaceAllTriggers;
        private AdminMenuItem miTriggersInFeatureClass;
        private AdminMenuItem miCreateOrReplaceTriggersInFeatureClass;
        private AdminMenuItem miCreateAreaTopology;
        private AdminMenuItem miUpdateLengthInFeatureClass;
        private AdminMenuItem miUpdateAreaInFeatureClass;
        private AdminContextMenu cmIntersections;
        private AdminMenuItem miCreateIntersection;
        private AdminContextMenu cmIntersection;
        private AdminMenuItem miIntersectIntersection;
        private AdminMenuItem miDropIntersection;
        private AdminMenuItem miPropertiesIntersection;
        private AdminMenuItem miIntersectInFeatureClass;
        private ToolStripSeparator menuItem14;
        private ToolStripSeparator menuItem15;
        private ToolStripSeparator menuItem16;
        private AdminMenuItem miEnableCompoundTrigger;
        private AdminMenuItem miDisableCompoundTrigger;
        private ToolStripSeparator menuItem20;
        private AdminMenuItem miEnableTriggers;
        private AdminMenuItem miDisableTriggers;
        private ToolStripSeparator menuItem19;
        private AdminMenuItem miCompoundInFeatureClass;
        private ToolStripSeparator menuItem18;
        private AdminMenuItem miEliminateCompoundInFC;
        private ToolStripSeparator menuItem17;
        private AdminMenuItem miBuildCompoundSurfaces;
        private AdminMenuItem miEnableAllTriggers;
        private AdminMenuItem miDisableAllTriggers;
        private ToolStripSeparator menuItem22;
        private AdminMenuItem miEnableAllCompoundTriggers;
        private AdminMenuItem miDisableAllCompoundTriggers;
        private AdminMenuItem miVersionEnabledInFC;
        private ToolStripSeparator menuItem26;
        private AdminMenuItem miBuildCompoundsInFC;
        private AdminMenuItem miInsertOrUpdateSdoGeomMetaData;
        private AdminMenuItem miConvertToCompoundInFC;
        private AdminMenuItem miVersioningTopic;
        private AdminMenuItem miEditFeatureClass;
        private AdminMenuItem miAnalyzeTableAndComputeStatistics;
        private AdminMenuItem miOptimization;
        private AdminMenuItem miOptimizationInTB;
        private AdminMenuItem miAnalyzeTableAndComputeStatisticsInTB;
        private AdminMenuItem miVersioningTB;
        private AdminMenuItem miChooseJob;
        private AdminMenuItem miGatherStatsForTopobase;
        private AdminMenuItem miEditFeatureRules;
        private ToolStripSeparator menuItem28;
        private ToolStripSeparator menuItem11;
        private AdminMenuItem miCreateGrants;
        private AdminMenuItem miSetEnvironmentVariables;
        private ToolStripSeparator menuItem25;
        private AdminMenuItem miCompunds;
        private AdminMenuItem miSpatial;
        private ToolStripSeparator menuItem21;
        private AdminMenuItem miSpatialSystemTables;
        private ToolStripSeparator menuItem30;
        private AdminMenuItem miSpatialInFeatureClass;
        private AdminMenuItem miAnalyzeSystemTableAndComputeStatisticsInTB;
        private ToolStripSeparator menuItem29;
        private AdminMenuItem miUFID;
        private ToolStripSeparator menuItem31;
        private AdminMenuItem miCleanupUFID;
        private AdminMenuItem miRestoreUFID;
        private ToolStripSeparator menuItem32;
        private AdminMenuItem miCreateAutoLabelsInFeatureClass;
        private Panel pnlRightSide;
        private AdminContextMenu cmUtilities;
        private AdminMenuItem miCreateUtilityModel;
        private AdminContextMenu cmUtility;
        private AdminMenuItem miDropUtilityModel;
        private AdminContextMenu cmConditions;
        private AdminContextMenu cmCondition;
        private AdminMenuItem miCreateCondition;
        private AdminMenuItem miDropCondition;
        private AdminMenuItem miConditionProperties;
        private AdminContextMenu cmTemplates;
        private AdminMenuItem miCreateTemplate;
        private AdminContextMenu cmTemplate;
        private AdminMenuItem miDropTemplate;
        private AdminMenuItem miTemplateProperties;
        private AdminMenuItem miEditUtilityModel;
        private AdminMenuItem miEraseJobHistory;
        private ToolStripSeparator miSeparator1;
        private AdminMenuItem miSqlProtocol;
        private ToolStripSeparator miSeparator2;
        private AdminMenuItem menuItem34;
        private AdminMenuItem miOpenFormDesigner;
        private ToolStripSeparator miSeparator3;
        private ToolStripSeparator miSeparator4;
        private AdminMenuItem miOpenFormDesignerDomain;
        private DataGridView dataGridView;
        private AdminContextMenu cmsLVFeatureClasses;
        private ToolStripMenuItem dropFeatureClassToolStripMenuItem;
        private AdminContextMenu cmsLVAttributes;
        private ToolStripMenuItem editAttributeToolStripMenuItem;
        private ToolStripMenuItem dropAttributeToolStripMenuItem;
        private AdminContextMenu cmsLVDomain;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem createToolStripMenuItem;
        private ToolStripSeparator menuItem2;
        private AdminMenuItem miCreateLogicalTopology;
        private AdminMenuItem miConvertTable;
        private ToolStripSeparator miSeparator5;
        private AdminMenuItem miRoundAllGeometries;
        private ToolStripSeparator menuItem4;
        private AdminMenuItem miRoundGeometries;
        private AdminContextMenu cmRepresentation;
        private AdminContextMenu cmGeneralization;
        private AdminMenuItem miCreateGeneralization;
        private AdminMenuItem miEmptyGeneralization;
        private AdminMenuItem miDropGeneralization;
        private AdminMenuItem miEditGeneralization;
        private ToolStripSeparator toolStripSeparator1;
        private AdminContextMenu cmSchematic;
        private AdminMenuItem miCreateSchema;
        private AdminMenuItem miEditSchema;
        private AdminMenuItem miEmptySchema;
        private AdminMenuItem miDropSchema;
        private ToolStripSeparator miSeparator;
        private AdminContextMenu cmLrs;
        private ToolStripMenuItem miCreateNewLrsToolStripMenuItem;
        private AdminContextMenu cmLrsDef;
        private ToolStripMenuItem miEditLrsCaptionToolStripMenuItem;
        private ToolStripMenuItem miDeleteLrsDefinitionToolStripMenuItem;
        private ToolStripSeparator miLrsDefSeparator;

        #endregion

        #region Properties

        private Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return _application;
            }
        }

        /// <summary>
        /// Reads through _application, so it needs _application to have been assigned before first
        /// use.
        /// </summary>
        private SysConnection SysConnection
        {
            get
            {
                return _application.Connection;
            }
        }

        /// <summary>
        /// Lets other code inside the assembly switch the tree refresh after meta tables load on or
        /// off.
        /// </summary>
        internal bool UpdateTreeAfterMetaTablesLoaded
        {
            get
            {
                return _updateTreeAfterMetaTablesLoaded;
            }
            set
            {
                _updateTreeAfterMetaTablesLoaded = value;
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Builds the designer controls first, because the grid and tree configured below come from
        /// InitializeComponent. Grid auto-sizing is turned off so that row heights and column
        /// widths change only at the end of UpdateDataGridView (AutoResizeRows, then
        /// SetColumnWidthDataGrid), not on every added row.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            _listViewToolTip = new ToolTip();
            // Delays are in milliseconds: the tip appears after 300 ms, moves between items with
            // no delay and hides after 5000 ms.
            _listViewToolTip.InitialDelay = 300;
            _listViewToolTip.ReshowDelay = 0;
            _listViewToolTip.AutoPopDelay = 5000;
            _listViewToolTip.Active = false;

            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

            _lrsToolTip = new ToolTip();
            _lrsToolTip.AutoPopDelay = 5000;
            // The LRS tip waits 1000 ms, takes 500 ms to switch between items, and with ShowAlways
            // it shows even when the form is not the active window.
            _lrsToolTip.InitialDelay = 1000;
            _lrsToolTip.ReshowDelay = 500;
            _lrsToolTip.ShowAlways = true;

            // The tree's mouse movement goes to TbtTreeView_MouseMove, the natural place to drive
            // the tooltips created above.
            TbtTreeView.MouseMove += TbtTreeView_MouseMove;
        }

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Beyond the designer components, it detaches the two handlers attached in InitConnection,
        /// so the connection's events no longer reference this form after it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                Connection.MetaTablesLoaded -= MetaTablesLoaded;
                Connection.MetaTablesCleared -= Connection_MetaTablesCleared;
            }
            base.Dispose(disposing);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Sets the wait cursor and the "working" status text; it finds the status label by its
        /// index in the strip's item collection.
        /// </summary>
        private void StateWorking()
        {
            WinForm.Cursor.Current = WinForm.Cursors.WaitCursor;
            _statusBar.Items[_statusBar.Items.IndexOf(sbpText)].Text = Properties.Resources.MainFormWorking;
        }

        /// <summary>
        /// Undoes StateWorking. DoEvents then processes pending window messages, so the cursor
        /// change and status text are painted before control returns to the caller.
        /// </summary>
        private void StateReady()
        {
            WinForm.Cursor.Current = WinForm.Cursors.Default;
            
            _statusBar.Items[_statusBar.Items.IndexOf(sbpText)].Text = Properties.Resources.MainFormReady;
            
            Focus();
            WinForm.Application.DoEvents();
        }

        /// <summary>
        /// Order matters here. Connection is assigned first because the structure check, tree
        /// rebuild, grid refresh and job check all read it. The meta-table handlers are attached
        /// only after the initial build, so that build does not trigger them.
        /// </summary>
        private void InitConnection()
        {
            Connection = _document.Connection;

            CheckForStructureUpdate();

            // Update TreeNodes etc.
            UpdateTBTree(true);
            UpdateDataGridView();

            CheckForJobs();

            Connection.MetaTablesLoaded += MetaTablesLoaded;
            Connection.MetaTablesCleared += Connection_MetaTablesCleared;

            // Without job support the versioning menu entries and their separators are hidden, not
            // just disabled, so they stay out of the menus for the whole session.
            if (!_document.Connection.SupportsJobs)
            {
                miSeparator3.Visible = false;
                miVersionEnabledInFC.Visible = false;
                menuItem18.Visible = false;
                miVersioningTopic.Visible = false;
                miVersioningTB.Visible = false;
            }
        }

        /// <summary>
        /// Derives the job UI from the connection. For example, an open, job-enabled connection
        /// enables versioning, job choice and history erasure, and the status reads the job prefix
        /// plus the selected job. An open connection without jobs still enables versioning but
        /// shows the no-jobs text. A null or closed connection disables all three entries.
        /// </summary>
        private void CheckForJobs()
        {
            bool jobEnabled = false;
            if (Connection != null && Connection.IsOpen)
            {
                miVersioningTB.Enabled = true;
                jobEnabled = Connection.IsJobEnabled;
            }
            else
            {
                miVersioningTB.Enabled = false;
            }

            if (jobEnabled)
            {
                sbpJob.Text = Properties.Resources.MainFormJob+Connection.Jobs.Selected;
            }
            else
            {
                sbpJob.Text = Properties.Resources.MainFormNoJobs;
            }
            miChooseJob.Enabled = jobEnabled;
            miEraseJobHistory.Enabled = jobEnabled;
        }

        /// <summary>
        /// Rebuilds the right panel from scratch for the current tree selection. Every call clears
        /// columns, rows, Tag, context menu and the info text, so each fill method starts from an
        /// empty grid. It finishes by resizing rows and columns and restoring the ready state.
        /// </summary>
        internal void UpdateDataGridView()
        {
            StateWorking();

            // The LRS branch below clears the panel and puts a control host there, so a later call
            // must put the grid back before filling it.
            if(!pnlRightSide.Controls.Contains(dataGridView))
            {
                pnlRightSide.Controls.Clear();
                pnlRightSide.Controls.Add(dataGridView);
            }

            // cleanup DataGridView fields
            dataGridView.Columns.Clear();
            dataGridView.Rows.Clear();
            dataGridView.Tag = null;
            dataGridView.ContextMenuStrip = null;
            _statusBar.Items[_statusBar.Items.IndexOf(sbpInfo)].Text = String.Empty;

            // With no selection, or while meta tables are not loaded, the panel keeps the
            // just-cleared empty grid.
            if (TbtTreeView.SelectedNode != null && metaTablesLoaded)
            {
                // The checks run in sequence and the first match wins. The representation node is
                // matched by identity, not by Tag type, and the order decides which branch handles
                // a Tag that matches more than one test.
                if (TbtTreeView.SelectedNode.Tag is FeatureClass)
                {
                    var selectedFC = (FeatureClass)TbtTreeView.SelectedNode.Tag;
                    UpdateDataGridViewFc(selectedFC);
                }
                else if (TbtTreeView.SelectedNode.Tag is Domain)
                {
                    var domain = (Domain)TbtTreeView.SelectedNode.Tag;
                    UpdateDataGridDomain(domain);
                }
                else if(TbtTreeView.SelectedNode.Tag is LabelDef)
                {
                    var tagObj = (LabelDef)TbtTreeView.SelectedNode.Tag;
                    UpdateDataGridLabelDef(tagObj);
                }
                else if (TbtTreeView.SelectedNode.Tag is Topology)
                {
                    Topology selectedItem = (Topology)TbtTreeView.SelectedNode.Tag;
                    UpdateDataGridTopology(selectedItem);
                }
                else if (TbtTreeView.SelectedNode.Equals(RepresentationNode))
                {
                    UpdateDataGridSchematics();
                }
                else if (TbtTreeView.SelectedNode.Tag is SchemaPlan)
                {
                    var tagSchema = (SchemaPlan)TbtTreeView.SelectedNode.Tag;
                    UpdateDataGridSchema(tagSchema);
                }
                else if (TbtTreeView.SelectedNode.Tag is Topic)
                {
                    Topic topic = (Topic)TbtTreeView.SelectedNode.Tag;
                    UpdateDataGridTopic(topic);
                }
                else if (TbtTreeView.SelectedNode.Tag is Autodesk.Map.IM.Data.Doc.Lrs.Lrs)
                {
                    // For an LRS definition the grid is replaced by the WPF ManageAssetsControl
                    // inside an ElementHost.
                    var nodeLrsAssetView = TbtTreeView.SelectedNode;
                    // Clearing the panel removes the grid as well; the next call to
                    // UpdateDataGridView finds the grid missing from the panel's controls and puts
                    // the grid back.
                    pnlRightSide.Controls.Clear();

                    // A fresh host is made each time; the previous one was dropped from the panel
                    // by the Clear above.
                    _elementHost = new ElementHost();

                    _elementHost.Dock = DockStyle.Fill;

                    try
                    {
                        Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition lrsDef;

                        // TryGet looks up the definition by the LRS prefix. If it returns false,
                        // nothing is added and the panel stays empty until another selection.
                        if (Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition.TryGet(Connection,
                            (TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.Doc.Lrs.Lrs).Prefix, out lrsDef))
                        {
                            // The filter keeps only feature classes that are not views and whose
                            // type is Polygon or Point, the asset classes of the LRS asset editor. It keeps topics that still
                            // contain at least one feature class or subtopic after filtering, and
                            // it accepts every other object.
                            Func<object, bool> filter = (o) =>
                                {
                                    if (o is FeatureClass)
                                    {
                                        var fc = (FeatureClass)o;
                                        return !fc.IsView() &&
                                               (fc.Type == FeatureClassType.Polygon ||
                                                fc.Type == FeatureClassType.Point);
                                    }
                                    if (o is Autodesk.Map.IM.LRS.DataModel.Forms.Topic)
                                    {
                                        var topic = (Autodesk.Map.IM.LRS.DataModel.Forms.Topic)o;
                                        return topic.FeatureClasses.Count > 0 ||
                                               topic.Topics.Count > 0;
                                    }
                                    return true;
                                };

                            // Only root topics (no parent topic) are wrapped, with the filter
                            // passed into each wrapper. Root topics left with no feature class and
                            // no subtopic after filtering are dropped, so the control shows no
                            // empty branches.
                            var topics =
                                Connection.Topics.OfType<Autodesk.Map.IM.Data.Topic>()
                                          .Where(t => !t.HasParentTopic)
                                          .Select(t => new Autodesk.Map.IM.LRS.DataModel.Forms.Topic(null, t, filter))
                                          .Where(t => t != null)
                                          .Where(t => t.FeatureClasses.Count > 0 || t.Topics.Count > 0)
                                          .ToList();

                            // Each configured asset and segment of the definition is wrapped in
                            // its form-side model before the three lists are passed to Init.
                            var assets =
                                lrsDef.Assets.Select(
                                    ac => new Autodesk.Map.IM.LRS.DataModel.Forms.Asset(ac))
                                      .ToList();

                            var segments =
                                lrsDef.Segments.Select(
                                    sc => new Autodesk.Map.IM.LRS.DataModel.Forms.Segment(sc))
                                    .ToList();

                            var control = new Autodesk.Map.IM.LRS.DataModel.Forms.ManageAssetsControl();

                            control.Init(topics, assets, segments);

                            _elementHost.Child = control;
                            // Saving asset configuration in the control calls
                            // updateTreeAfterAssetsChanged, which keeps the tree in step with the
                            // definition.
                            control.ConfigurationChanged += (s, e) => updateTreeAfterAssetsChanged();

                            pnlRightSide.Controls.Add(_elementHost);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception while building the LRS view goes first to the shared
                        // handler; only if it reports the exception as not handled is the
                        // exception dialog shown over this form.
                        if(!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, _application, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName))
                        {
                            Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
                        }
                    }
                }
            }

            // Runs for every branch, including the empty and LRS cases, because auto-sizing was
            // turned off in the constructor.
            dataGridView.AutoResizeRows();
            SetColumnWidthDataGrid();

            StateReady();
        }

        /// <summary>
        /// Shows the topic's feature classes as read-only rows selected as whole rows. The grid's
        /// Tag keeps the selected topic for code that later acts on the grid. For example, a topic
        /// with caption "Water" and name "WA" gives an info text of the topic prefix followed by
        /// "Water (WA)".
        /// </summary>
        private void UpdateDataGridTopic(Topic topic)
        {
            dataGridView.Tag = TbtTreeView.SelectedNode.Tag;
            dataGridView.ReadOnly = true;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Columns are added only for a non-null topic, so a null topic leaves a grid with no
            // columns.
            if (topic != null)
            {
                _statusBar.Items[_statusBar.Items.IndexOf(sbpInfo)].Text = Properties.Resources.MainFormTopic + topic.Caption + " (" + topic.Name + ")";

                dataGridView.Columns.Add(GRID_COL_TOPIC_ID, Properties.Resources.MainFormID);
                dataGridView.Columns.Add(GRID_COL_TOPIC_FC_NAME, Properties.Resources.MainFormFeatureClassName);
                dataGridView.Columns.Add(GRID_COL_TOPIC_TYPE, Properties.Resources.MainFormType);

                FillListViewWithFeatureClassesDataGrid(topic);
            }
        }

        /// <summary>
        /// Lists the topology's member feature classes, one read-only row each with caption and
        /// localized type.
        /// </summary>
        private void UpdateDataGridTopology(Topology topology)
        {
            dataGridView.Tag = TbtTreeView.SelectedNode.Tag;
            dataGridView.ReadOnly = true;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Both columns get an empty key, so they can be reached by index only, not by name.
            // Unlike the topic grid, they are added even when topology is null.
            dataGridView.Columns.Add("", Properties.Resources.MainFormFeatureClassName);
            dataGridView.Columns.Add("", Properties.Resources.MainFormFeatureClassType);

            if (topology != null)
            {
                _statusBar.Items[_statusBar.Items.IndexOf(sbpInfo)].Text = Properties.Resources.MainFormTopology + topology.Name;

                foreach (FeatureClass fc in topology.FeatureClasses)
                {
                    // The type cell holds the enum's description from EnumLocalize, not the raw
                    // enum name, so the text follows the localized description.
                    dataGridView.Rows.Add(new object[]{
							fc.Caption,
                            EnumLocalize.GetEnumDescription(fc.Type)});
                }
            }
        }
        #endregion Private
        #endregion Method
    }
}
