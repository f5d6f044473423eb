using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Converter;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Update.Forms;
using System.Linq;
using Autodesk.Map.IM.AreaTopology;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Forms.WpfControls;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// MainForm contains the functions and events for the administrator application.
    /// </summary>
    public partial class MainForm : TBTreeForm 
    {
        //******************************************************************************
        #region (MainForm - InitializeComponent)

        /// <summary>
        /// Creates the tree, grid, status bar and context menus of the main
        /// administrator window.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmTopobase = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miEmptyTB = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.miCreateGrants = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSetEnvironmentVariables = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem31 = new System.Windows.Forms.ToolStripSeparator();
            this.miCompunds = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miBuildCompoundSurfaces = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miUFID = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miResetFIDSequence = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem32 = new System.Windows.Forms.ToolStripSeparator();
            this.miCleanupUFID = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miRestoreUFID = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSpatial = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miInsertOrUpdateSdoGeomMetaData = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.miCreateOrReplaceAllSpatialIndices = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropAllSpatialIndices = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem30 = new System.Windows.Forms.ToolStripSeparator();
            this.miSpatialSystemTables = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miRoundAllGeometries = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateOrReplaceAllTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miEnableAllTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDisableAllTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.miEnableAllCompoundTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDisableAllCompoundTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miOptimizationInTB = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miGatherStatsForTopobase = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem29 = new System.Windows.Forms.ToolStripSeparator();
            this.miAnalyzeSystemTableAndComputeStatisticsInTB = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miAnalyzeTableAndComputeStatisticsInTB = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.miUpdateLabelTexts = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem26 = new System.Windows.Forms.ToolStripSeparator();
            this.miChooseJob = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miVersioningTB = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miEraseJobHistory = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miConvertTable = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.miSqlProtocol = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem34 = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this._statusBar = new System.Windows.Forms.StatusStrip();
            this.sbpText = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpJob = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.cmTopics = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.splitter = new System.Windows.Forms.Splitter();
            this.statusBarTimer = new System.Windows.Forms.Timer(this.components);
            this.cmTopic = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateTopicSubTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.miRenameTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miEmptyTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.miUpdateLabelTextsInTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.miVersioningTopic = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmDomains = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateDomain = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmFeatureClass = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateFeatureClassSubFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateLabelDefinition = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateAutoLabelsInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.miAddColumn = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miRenameFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miEmptyFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditFeatureRules = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem28 = new System.Windows.Forms.ToolStripSeparator();
            this.miCompoundInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miConvertToCompoundInFC = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miEliminateCompoundInFC = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.miBuildCompoundsInFC = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.miSpatialInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateOrReplaceSpatialIndexInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropSpatialIndexInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.miRoundGeometries = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miTriggersInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateOrReplaceTriggersInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miEnableTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDisableTriggers = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.miEnableCompoundTrigger = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDisableCompoundTrigger = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miOptimization = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miAnalyzeTableAndComputeStatistics = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.miUpdateLabelTextsInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miUpdateLengthInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miUpdateAreaInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.miIntersectInFeatureClass = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.miOpenFormDesigner = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.miVersionEnabledInFC = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmTopologies = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateTopology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateAreaTopology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateLogicalTopology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmTopology = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miInitTopology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDeleteTopology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropTology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miPropertiesTopology = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmLabelDefinition = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miLabelProperties = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropLabelDefinition = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmDomain = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miDropDomain = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miRenameDomain = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.miOpenFormDesignerDomain = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmIntersections = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateIntersection = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmIntersection = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miIntersectIntersection = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropIntersection = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miPropertiesIntersection = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmUtilities = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateUtilityModel = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmUtility = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miEditUtilityModel = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropUtilityModel = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmConditions = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateCondition = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmCondition = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miDropCondition = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miConditionProperties = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmTemplates = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateTemplate = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmTemplate = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miDropTemplate = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miTemplateProperties = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.pnlRightSide = new System.Windows.Forms.Panel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cmsLVFeatureClasses = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.dropFeatureClassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsLVAttributes = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.editAttributeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropAttributeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsLVDomain = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRepresentation = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateSchema = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miCreateGeneralization = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmSchematic = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miEditSchema = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.miEmptySchema = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropSchema = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmGeneralization = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miEditGeneralization = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miEmptyGeneralization = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.miDropGeneralization = new Autodesk.Map.IM.Administrator.AdminMenuItem();
            this.cmLrs = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miCreateNewLrsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmLrsDef = new Autodesk.Map.IM.Administrator.AdminContextMenu(this.components);
            this.miEditLrsCaptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeleteLrsDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miLrsDefSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cmTopobase.SuspendLayout();
            this.cmTopics.SuspendLayout();
            this.cmTopic.SuspendLayout();
            this.cmDomains.SuspendLayout();
            this.cmFeatureClass.SuspendLayout();
            this.cmTopologies.SuspendLayout();
            this.cmTopology.SuspendLayout();
            this.cmLabelDefinition.SuspendLayout();
            this.cmDomain.SuspendLayout();
            this.cmIntersections.SuspendLayout();
            this.cmIntersection.SuspendLayout();
            this.cmUtilities.SuspendLayout();
            this.cmUtility.SuspendLayout();
            this.cmConditions.SuspendLayout();
            this.cmCondition.SuspendLayout();
            this.cmTemplates.SuspendLayout();
            this.cmTemplate.SuspendLayout();
            this.pnlRightSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.cmsLVFeatureClasses.SuspendLayout();
            this.cmsLVAttributes.SuspendLayout();
            this.cmsLVDomain.SuspendLayout();
            this.cmRepresentation.SuspendLayout();
            this.cmSchematic.SuspendLayout();
            this.cmGeneralization.SuspendLayout();
            this.cmLrs.SuspendLayout();
            this.cmLrsDef.SuspendLayout();
            this.SuspendLayout();
            // 
            // TbtTreeView (Continued from base)
            // 
            resources.ApplyResources(this.TbtTreeView, "TbtTreeView");
            this.TbtTreeView.HideSelection = false;
            this.TbtTreeView.LabelEdit = true;
            this.TbtTreeView.LineColor = System.Drawing.Color.Black;
            this.TbtTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TbtTreeView_BeforeLabelEdit);
            this.TbtTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TbtTreeView_AfterLabelEdit);
            this.TbtTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TbtTreeView_AfterSelect);
            this.TbtTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TbtTreeView_KeyUp);
            this.TbtTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TbtTreeView_MouseUp);
            // 
            // cmTopobase
            // 
            this.cmTopobase.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEmptyTB,
            this.menuItem25,
            this.miCreateGrants,
            this.miSetEnvironmentVariables,
            this.menuItem31,
            this.miCompunds,
            this.miUFID,
            this.miSpatial,
            this.miTriggers,
            this.miOptimizationInTB,
            this.menuItem17,
            this.miUpdateLabelTexts,
            this.menuItem26,
            this.miChooseJob,
            this.miVersioningTB,
            this.miSeparator1,
            this.miConvertTable,
            this.miSeparator5,
            this.miSqlProtocol,
            this.miSeparator2,
            this.menuItem34});
            this.cmTopobase.Name = "cmTopobase";
            resources.ApplyResources(this.cmTopobase, "cmTopobase");
            this.cmTopobase.Opening += new System.ComponentModel.CancelEventHandler(this.cmTopobase_Popup);
            // 
            // miEmptyTB
            // 
            this.miEmptyTB.Index = 0;
            this.miEmptyTB.Name = "miEmptyTB";
            resources.ApplyResources(this.miEmptyTB, "miEmptyTB");
            this.miEmptyTB.Click += new System.EventHandler(this.miEmptyTB_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.Name = "menuItem25";
            resources.ApplyResources(this.menuItem25, "menuItem25");
            // 
            // miCreateGrants
            // 
            this.miCreateGrants.Index = 2;
            this.miCreateGrants.Name = "miCreateGrants";
            resources.ApplyResources(this.miCreateGrants, "miCreateGrants");
            this.miCreateGrants.Click += new System.EventHandler(this.miCreateGrants_Click);
            // 
            // miSetEnvironmentVariables
            // 
            this.miSetEnvironmentVariables.Index = 3;
            this.miSetEnvironmentVariables.Name = "miSetEnvironmentVariables";
            resources.ApplyResources(this.miSetEnvironmentVariables, "miSetEnvironmentVariables");
            this.miSetEnvironmentVariables.Click += new System.EventHandler(this.miSetEnvironmentVariables_Click);
            // 
            // menuItem31
            // 
            this.menuItem31.Name = "menuItem31";
            resources.ApplyResources(this.menuItem31, "menuItem31");
            // 
            // miCompunds
            // 
            this.miCompunds.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miBuildCompoundSurfaces});
            this.miCompunds.Index = 5;
            this.miCompunds.Name = "miCompunds";
            resources.ApplyResources(this.miCompunds, "miCompunds");
            // 
            // miBuildCompoundSurfaces
            // 
            this.miBuildCompoundSurfaces.Index = 0;
            this.miBuildCompoundSurfaces.Name = "miBuildCompoundSurfaces";
            resources.ApplyResources(this.miBuildCompoundSurfaces, "miBuildCompoundSurfaces");
            this.miBuildCompoundSurfaces.Click += new System.EventHandler(this.miBuildCompounds_Click);
            // 
            // miUFID
            // 
            this.miUFID.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miResetFIDSequence,
            this.menuItem32,
            this.miCleanupUFID,
            this.miRestoreUFID});
            this.miUFID.Index = 6;
            this.miUFID.Name = "miUFID";
            resources.ApplyResources(this.miUFID, "miUFID");
            // 
            // miResetFIDSequence
            // 
            this.miResetFIDSequence.Index = 0;
            this.miResetFIDSequence.Name = "miResetFIDSequence";
            resources.ApplyResources(this.miResetFIDSequence, "miResetFIDSequence");
            this.miResetFIDSequence.Click += new System.EventHandler(this.miResetFIDSequence_Click);
            // 
            // menuItem32
            // 
            this.menuItem32.Name = "menuItem32";
            resources.ApplyResources(this.menuItem32, "menuItem32");
            // 
            // miCleanupUFID
            // 
            this.miCleanupUFID.Index = 2;
            this.miCleanupUFID.Name = "miCleanupUFID";
            resources.ApplyResources(this.miCleanupUFID, "miCleanupUFID");
            this.miCleanupUFID.Click += new System.EventHandler(this.miCleanupUFID_Click);
            // 
            // miRestoreUFID
            // 
            this.miRestoreUFID.Index = 3;
            this.miRestoreUFID.Name = "miRestoreUFID";
            resources.ApplyResources(this.miRestoreUFID, "miRestoreUFID");
            this.miRestoreUFID.Click += new System.EventHandler(this.miRestoreUFID_Click);
            // 
            // miSpatial
            // 
            this.miSpatial.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miInsertOrUpdateSdoGeomMetaData,
            this.menuItem21,
            this.miCreateOrReplaceAllSpatialIndices,
            this.miDropAllSpatialIndices,
            this.menuItem30,
            this.miSpatialSystemTables,
            this.menuItem2,
            this.miRoundAllGeometries});
            this.miSpatial.Index = 7;
            this.miSpatial.Name = "miSpatial";
            resources.ApplyResources(this.miSpatial, "miSpatial");
            // 
            // miInsertOrUpdateSdoGeomMetaData
            // 
            this.miInsertOrUpdateSdoGeomMetaData.Index = 0;
            this.miInsertOrUpdateSdoGeomMetaData.Name = "miInsertOrUpdateSdoGeomMetaData";
            resources.ApplyResources(this.miInsertOrUpdateSdoGeomMetaData, "miInsertOrUpdateSdoGeomMetaData");
            this.miInsertOrUpdateSdoGeomMetaData.Click += new System.EventHandler(this.miInsertOrUpdateSdoGeomMetaData_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Name = "menuItem21";
            resources.ApplyResources(this.menuItem21, "menuItem21");
            // 
            // miCreateOrReplaceAllSpatialIndices
            // 
            this.miCreateOrReplaceAllSpatialIndices.Index = 2;
            this.miCreateOrReplaceAllSpatialIndices.Name = "miCreateOrReplaceAllSpatialIndices";
            resources.ApplyResources(this.miCreateOrReplaceAllSpatialIndices, "miCreateOrReplaceAllSpatialIndices");
            this.miCreateOrReplaceAllSpatialIndices.Click += new System.EventHandler(this.miCreateOrReplaceAllSpatialIndices_Click);
            // 
            // miDropAllSpatialIndices
            // 
            this.miDropAllSpatialIndices.Index = 3;
            this.miDropAllSpatialIndices.Name = "miDropAllSpatialIndices";
            resources.ApplyResources(this.miDropAllSpatialIndices, "miDropAllSpatialIndices");
            this.miDropAllSpatialIndices.Click += new System.EventHandler(this.miDropAllSpatialIndices_Click);
            // 
            // menuItem30
            // 
            this.menuItem30.Name = "menuItem30";
            resources.ApplyResources(this.menuItem30, "menuItem30");
            // 
            // miSpatialSystemTables
            // 
            this.miSpatialSystemTables.Index = 5;
            this.miSpatialSystemTables.Name = "miSpatialSystemTables";
            resources.ApplyResources(this.miSpatialSystemTables, "miSpatialSystemTables");
            this.miSpatialSystemTables.Click += new System.EventHandler(this.miSpatialSystemTables_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Name = "menuItem2";
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // miRoundAllGeometries
            // 
            this.miRoundAllGeometries.Index = 9;
            this.miRoundAllGeometries.Name = "miRoundAllGeometries";
            resources.ApplyResources(this.miRoundAllGeometries, "miRoundAllGeometries");
            this.miRoundAllGeometries.Click += new System.EventHandler(this.miRoundAllGeometries_Click);
            // 
            // miTriggers
            // 
            this.miTriggers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateOrReplaceAllTriggers,
            this.miEnableAllTriggers,
            this.miDisableAllTriggers,
            this.menuItem22,
            this.miEnableAllCompoundTriggers,
            this.miDisableAllCompoundTriggers});
            this.miTriggers.Index = 8;
            this.miTriggers.Name = "miTriggers";
            resources.ApplyResources(this.miTriggers, "miTriggers");
            // 
            // miCreateOrReplaceAllTriggers
            // 
            this.miCreateOrReplaceAllTriggers.Index = 0;
            this.miCreateOrReplaceAllTriggers.Name = "miCreateOrReplaceAllTriggers";
            resources.ApplyResources(this.miCreateOrReplaceAllTriggers, "miCreateOrReplaceAllTriggers");
            this.miCreateOrReplaceAllTriggers.Click += new System.EventHandler(this.miCreateOrReplaceAllTriggers_Click);
            // 
            // miEnableAllTriggers
            // 
            this.miEnableAllTriggers.Index = 1;
            this.miEnableAllTriggers.Name = "miEnableAllTriggers";
            resources.ApplyResources(this.miEnableAllTriggers, "miEnableAllTriggers");
            this.miEnableAllTriggers.Click += new System.EventHandler(this.miEnableAllTriggers_Click);
            // 
            // miDisableAllTriggers
            // 
            this.miDisableAllTriggers.Index = 2;
            this.miDisableAllTriggers.Name = "miDisableAllTriggers";
            resources.ApplyResources(this.miDisableAllTriggers, "miDisableAllTriggers");
            this.miDisableAllTriggers.Click += new System.EventHandler(this.miDisableAllTriggers_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Name = "menuItem22";
            resources.ApplyResources(this.menuItem22, "menuItem22");
            // 
            // miEnableAllCompoundTriggers
            // 
            this.miEnableAllCompoundTriggers.Index = 4;
            this.miEnableAllCompoundTriggers.Name = "miEnableAllCompoundTriggers";
            resources.ApplyResources(this.miEnableAllCompoundTriggers, "miEnableAllCompoundTriggers");
            this.miEnableAllCompoundTriggers.Click += new System.EventHandler(this.miEnableAllCompoundTriggers_Click);
            // 
            // miDisableAllCompoundTriggers
            // 
            this.miDisableAllCompoundTriggers.Index = 5;
            this.miDisableAllCompoundTriggers.Name = "miDisableAllCompoundTriggers";
            resources.ApplyResources(this.miDisableAllCompoundTriggers, "miDisableAllCompoundTriggers");
            this.miDisableAllCompoundTriggers.Click += new System.EventHandler(this.miDisableAllCompoundTriggers_Click);
            // 
            // miOptimizationInTB
            // 
            this.miOptimizationInTB.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miGatherStatsForTopobase,
            this.menuItem29,
            this.miAnalyzeSystemTableAndComputeStatisticsInTB,
            this.miAnalyzeTableAndComputeStatisticsInTB});
            this.miOptimizationInTB.Index = 9;
            this.miOptimizationInTB.Name = "miOptimizationInTB";
            resources.ApplyResources(this.miOptimizationInTB, "miOptimizationInTB");
            // 
            // miGatherStatsForTopobase (In miOptimizationInTB)
            // 
            this.miGatherStatsForTopobase.Index = 0;
            this.miGatherStatsForTopobase.Name = "miGatherStatsForTopobase";
            resources.ApplyResources(this.miGatherStatsForTopobase, "miGatherStatsForTopobase");
            this.miGatherStatsForTopobase.Click += new System.EventHandler(this.miGatherStatsForTopobase_Click);
            // 
            // menuItem29
            // 
            this.menuItem29.Name = "menuItem29";
            resources.ApplyResources(this.menuItem29, "menuItem29");
            // 
            // miAnalyzeSystemTableAndComputeStatisticsInTB
            // 
            this.miAnalyzeSystemTableAndComputeStatisticsInTB.Index = 2;
            this.miAnalyzeSystemTableAndComputeStatisticsInTB.Name = "miAnalyzeSystemTableAndComputeStatisticsInTB";
            resources.ApplyResources(this.miAnalyzeSystemTableAndComputeStatisticsInTB, "miAnalyzeSystemTableAndComputeStatisticsInTB");
            this.miAnalyzeSystemTableAndComputeStatisticsInTB.Click += new System.EventHandler(this.miAnalyzeSystemTableAndComputeStatisticsInTB_Click);
            // 
            // miAnalyzeTableAndComputeStatisticsInTB
            // 
            this.miAnalyzeTableAndComputeStatisticsInTB.Index = 3;
            this.miAnalyzeTableAndComputeStatisticsInTB.Name = "miAnalyzeTableAndComputeStatisticsInTB";
            resources.ApplyResources(this.miAnalyzeTableAndComputeStatisticsInTB, "miAnalyzeTableAndComputeStatisticsInTB");
            this.miAnalyzeTableAndComputeStatisticsInTB.Click += new System.EventHandler(this.miAnalyzeTableAndComputeStatisticsInTB_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Name = "menuItem17";
            resources.ApplyResources(this.menuItem17, "menuItem17");
            // 
            // miUpdateLabelTexts
            // 
            this.miUpdateLabelTexts.Index = 11;
            this.miUpdateLabelTexts.Name = "miUpdateLabelTexts";
            resources.ApplyResources(this.miUpdateLabelTexts, "miUpdateLabelTexts");
            this.miUpdateLabelTexts.Click += new System.EventHandler(this.miUpdateLabelTexts_Click);
            // 
            // menuItem26
            // 
            this.menuItem26.Name = "menuItem26";
            resources.ApplyResources(this.menuItem26, "menuItem26");
            // 
            // miChooseJob
            // 
            resources.ApplyResources(this.miChooseJob, "miChooseJob");
            this.miChooseJob.Index = 13;
            this.miChooseJob.Name = "miChooseJob";
            this.miChooseJob.Click += new System.EventHandler(this.miChooseJob_Click);
            // 
            // miVersioningTB
            // 
            this.miVersioningTB.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEraseJobHistory});
            this.miVersioningTB.Index = 14;
            this.miVersioningTB.Name = "miVersioningTB";
            resources.ApplyResources(this.miVersioningTB, "miVersioningTB");
            // 
            // miEraseJobHistory (In miVersioningTB)
            // 
            this.miEraseJobHistory.Index = 2;
            this.miEraseJobHistory.Name = "miEraseJobHistory";
            resources.ApplyResources(this.miEraseJobHistory, "miEraseJobHistory");
            this.miEraseJobHistory.Click += new System.EventHandler(this.miEraseJobHistory_Click);
            // 
            // miSeparator1
            // 
            this.miSeparator1.Name = "miSeparator1";
            resources.ApplyResources(this.miSeparator1, "miSeparator1");
            // 
            // miConvertTable
            // 
            this.miConvertTable.Index = 16;
            this.miConvertTable.Name = "miConvertTable";
            resources.ApplyResources(this.miConvertTable, "miConvertTable");
            this.miConvertTable.Click += new System.EventHandler(this.miConvertTable_Click);
            // 
            // miSeparator5
            // 
            this.miSeparator5.Name = "miSeparator5";
            resources.ApplyResources(this.miSeparator5, "miSeparator5");
            // 
            // miSqlProtocol
            // 
            this.miSqlProtocol.Index = 18;
            this.miSqlProtocol.Name = "miSqlProtocol";
            resources.ApplyResources(this.miSqlProtocol, "miSqlProtocol");
            this.miSqlProtocol.Click += new System.EventHandler(this.miSqlProtocol_Click);
            // 
            // miSeparator2
            // 
            this.miSeparator2.Name = "miSeparator2";
            resources.ApplyResources(this.miSeparator2, "miSeparator2");
            // 
            // menuItem34
            // 
            this.menuItem34.Index = 21;
            this.menuItem34.Name = "menuItem34";
            resources.ApplyResources(this.menuItem34, "menuItem34");
            this.menuItem34.Click += new System.EventHandler(this.miRefresh);
            // 
            // _statusBar
            // 
            resources.ApplyResources(this._statusBar, "_statusBar");
            this._statusBar.Name = "_statusBar";
            this._statusBar.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this._statusBar.Height);
            this._statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbpText,
            this.sbpInfo,
            this.sbpJob,
            this.sbpTime});
            this._statusBar.SizingGrip = false;
            // 
            // sbpText
            // 
            this.sbpText.AutoSize = false;
            this.sbpText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sbpText.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            resources.ApplyResources(this.sbpText, "sbpText");
            // 
            // sbpInfo
            // 
            this.sbpInfo.AutoSize = false;
            this.sbpInfo.Spring = true;
            this.sbpInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sbpInfo.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            resources.ApplyResources(this.sbpInfo, "sbpInfo");
            // 
            // sbpJob
            // 
            this.sbpJob.AutoSize = true;
            this.sbpJob.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sbpJob.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            resources.ApplyResources(this.sbpJob, "sbpJob");
            // 
            // sbpTime
            // 
            this.sbpTime.AutoSize = true;
            this.sbpTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            resources.ApplyResources(this.sbpTime, "sbpTime");
            // 
            // cmTopics
            // 
            this.cmTopics.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateTopic});
            this.cmTopics.Name = "cmTopics";
            resources.ApplyResources(this.cmTopics, "cmTopics");
            // 
            // miCreateTopic
            // 
            this.miCreateTopic.Index = 0;
            this.miCreateTopic.Name = "miCreateTopic";
            resources.ApplyResources(this.miCreateTopic, "miCreateTopic");
            this.miCreateTopic.Click += new System.EventHandler(this.miCreateTopic_Click);
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // statusBarTimer
            // 
            this.statusBarTimer.Enabled = true;
            this.statusBarTimer.Interval = 1000;
            this.statusBarTimer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // cmTopic
            // 
            this.cmTopic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateTopicSubTopic,
            this.miCreateFeatureClass,
            this.menuItem6,
            this.miRenameTopic,
            this.miEmptyTopic,
            this.miDropTopic,
            this.menuItem8,
            this.miUpdateLabelTextsInTopic,
            this.menuItem18,
            this.miVersioningTopic});
            this.cmTopic.Name = "cmTopic";
            resources.ApplyResources(this.cmTopic, "cmTopic");
            // 
            // miCreateTopicSubTopic
            // 
            this.miCreateTopicSubTopic.Index = 0;
            this.miCreateTopicSubTopic.Name = "miCreateTopicSubTopic";
            resources.ApplyResources(this.miCreateTopicSubTopic, "miCreateTopicSubTopic");
            this.miCreateTopicSubTopic.Click += new System.EventHandler(this.miCreateTopicSubTopic_Click);
            // 
            // miCreateFeatureClass
            // 
            this.miCreateFeatureClass.Index = 1;
            this.miCreateFeatureClass.Name = "miCreateFeatureClass";
            resources.ApplyResources(this.miCreateFeatureClass, "miCreateFeatureClass");
            this.miCreateFeatureClass.Click += new System.EventHandler(this.miCreateFeatureClass_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Name = "menuItem6";
            resources.ApplyResources(this.menuItem6, "menuItem6");
            // 
            // miRenameTopic
            // 
            this.miRenameTopic.Index = 5;
            this.miRenameTopic.Name = "miRenameTopic";
            this.miRenameTopic.ShortcutKeys = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.miRenameTopic, "miRenameTopic");
            this.miRenameTopic.Click += new System.EventHandler(this.miRenameTopic_Click);
            // 
            // miEmptyTopic
            // 
            this.miEmptyTopic.Index = 6;
            this.miEmptyTopic.Name = "miEmptyTopic";
            resources.ApplyResources(this.miEmptyTopic, "miEmptyTopic");
            this.miEmptyTopic.Click += new System.EventHandler(this.miEmptyTopic_Click);
            // 
            // miDropTopic
            // 
            this.miDropTopic.Index = 7;
            this.miDropTopic.Name = "miDropTopic";
            resources.ApplyResources(this.miDropTopic, "miDropTopic");
            this.miDropTopic.Click += new System.EventHandler(this.miDropTopic_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Name = "menuItem8";
            resources.ApplyResources(this.menuItem8, "menuItem8");
            // 
            // miUpdateLabelTextsInTopic
            // 
            this.miUpdateLabelTextsInTopic.Index = 9;
            this.miUpdateLabelTextsInTopic.Name = "miUpdateLabelTextsInTopic";
            resources.ApplyResources(this.miUpdateLabelTextsInTopic, "miUpdateLabelTextsInTopic");
            this.miUpdateLabelTextsInTopic.Click += new System.EventHandler(this.miUpdateLabelTextsInTopic_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Name = "menuItem18";
            resources.ApplyResources(this.menuItem18, "menuItem18");
            // 
            // miVersioningTopic (In cmTopic)
            // 
            resources.ApplyResources(this.miVersioningTopic, "miVersioningTopic");
            this.miVersioningTopic.Index = 11;
            this.miVersioningTopic.Name = "miVersioningTopic";
            // 
            // cmDomains
            // 
            this.cmDomains.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateDomain});
            this.cmDomains.Name = "cmDomains";
            resources.ApplyResources(this.cmDomains, "cmDomains");
            // 
            // miCreateDomain
            // 
            this.miCreateDomain.Index = 0;
            this.miCreateDomain.Name = "miCreateDomain";
            resources.ApplyResources(this.miCreateDomain, "miCreateDomain");
            this.miCreateDomain.Click += new System.EventHandler(this.miCreateDomain_Click);
            // 
            // cmFeatureClass
            // 
            this.cmFeatureClass.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateFeatureClassSubFeatureClass,
            this.miCreateLabelDefinition,
            this.miCreateAutoLabelsInFeatureClass,
            this.menuItem5,
            this.miAddColumn,
            this.menuItem7,
            this.miEditFeatureClass,
            this.miRenameFeatureClass,
            this.miEmptyFeatureClass,
            this.miDropFeatureClass,
            this.menuItem11,
            this.miEditFeatureRules,
            this.menuItem28,
            this.miCompoundInFeatureClass,
            this.menuItem15,
            this.miSpatialInFeatureClass,
            this.miTriggersInFeatureClass,
            this.miOptimization,
            this.menuItem12,
            this.miUpdateLabelTextsInFeatureClass,
            this.miUpdateLengthInFeatureClass,
            this.miUpdateAreaInFeatureClass,
            this.menuItem16,
            this.miIntersectInFeatureClass,
            this.menuItem14,
            this.miOpenFormDesigner,
            this.miSeparator3,
            this.miVersionEnabledInFC});
            this.cmFeatureClass.Name = "cmFeatureClass";
            resources.ApplyResources(this.cmFeatureClass, "cmFeatureClass");
            this.cmFeatureClass.Opening += new System.ComponentModel.CancelEventHandler(this.cmFeatureClass_Popup);
            // 
            // miCreateFeatureClassSubFeatureClass
            // 
            this.miCreateFeatureClassSubFeatureClass.Index = 0;
            this.miCreateFeatureClassSubFeatureClass.Name = "miCreateFeatureClassSubFeatureClass";
            resources.ApplyResources(this.miCreateFeatureClassSubFeatureClass, "miCreateFeatureClassSubFeatureClass");
            this.miCreateFeatureClassSubFeatureClass.Click += new System.EventHandler(this.miCreateFeatureClassSubFeatureClass_Click);
            // 
            // miCreateLabelDefinition
            // 
            this.miCreateLabelDefinition.Index = 1;
            this.miCreateLabelDefinition.Name = "miCreateLabelDefinition";
            resources.ApplyResources(this.miCreateLabelDefinition, "miCreateLabelDefinition");
            this.miCreateLabelDefinition.Click += new System.EventHandler(this.miCreateLabelDefinition_Click);
            // 
            // miCreateAutoLabelsInFeatureClass
            // 
            this.miCreateAutoLabelsInFeatureClass.Index = 2;
            this.miCreateAutoLabelsInFeatureClass.Name = "miCreateAutoLabelsInFeatureClass";
            resources.ApplyResources(this.miCreateAutoLabelsInFeatureClass, "miCreateAutoLabelsInFeatureClass");
            this.miCreateAutoLabelsInFeatureClass.Click += new System.EventHandler(this.miCreateAutoLabelsInFeatureClass_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Name = "menuItem5";
            resources.ApplyResources(this.menuItem5, "menuItem5");
            // 
            // miAddColumn
            // 
            this.miAddColumn.Index = 4;
            this.miAddColumn.Name = "miAddColumn";
            resources.ApplyResources(this.miAddColumn, "miAddColumn");
            this.miAddColumn.Click += new System.EventHandler(this.miAddColumn_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Name = "menuItem7";
            resources.ApplyResources(this.menuItem7, "menuItem7");
            // 
            // miEditFeatureClass
            // 
            this.miEditFeatureClass.Index = 6;
            this.miEditFeatureClass.Name = "miEditFeatureClass";
            resources.ApplyResources(this.miEditFeatureClass, "miEditFeatureClass");
            this.miEditFeatureClass.Click += new System.EventHandler(this.miEditFeatureClass_Click);
            // 
            // miRenameFeatureClass
            // 
            this.miRenameFeatureClass.Index = 7;
            this.miRenameFeatureClass.Name = "miRenameFeatureClass";
            this.miRenameFeatureClass.ShortcutKeys = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.miRenameFeatureClass, "miRenameFeatureClass");
            this.miRenameFeatureClass.Click += new System.EventHandler(this.miRenameFeatureClass_Click);
            // 
            // miEmptyFeatureClass
            // 
            this.miEmptyFeatureClass.Index = 8;
            this.miEmptyFeatureClass.Name = "miEmptyFeatureClass";
            resources.ApplyResources(this.miEmptyFeatureClass, "miEmptyFeatureClass");
            this.miEmptyFeatureClass.Click += new System.EventHandler(this.miEmptyFeatureClass_Click);
            // 
            // miDropFeatureClass
            // 
            this.miDropFeatureClass.Index = 9;
            this.miDropFeatureClass.Name = "miDropFeatureClass";
            resources.ApplyResources(this.miDropFeatureClass, "miDropFeatureClass");
            this.miDropFeatureClass.Click += new System.EventHandler(this.miDropFeatureClass_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Name = "menuItem11";
            resources.ApplyResources(this.menuItem11, "menuItem11");
            // 
            // miEditFeatureRules
            // 
            this.miEditFeatureRules.Index = 11;
            this.miEditFeatureRules.Name = "miEditFeatureRules";
            resources.ApplyResources(this.miEditFeatureRules, "miEditFeatureRules");
            this.miEditFeatureRules.Click += new System.EventHandler(this.miEditFeatureRules_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Name = "menuItem28";
            resources.ApplyResources(this.menuItem28, "menuItem28");
            // 
            // miCompoundInFeatureClass
            // 
            this.miCompoundInFeatureClass.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miConvertToCompoundInFC,
            this.miEliminateCompoundInFC,
            this.menuItem19,
            this.miBuildCompoundsInFC});
            this.miCompoundInFeatureClass.Index = 13;
            this.miCompoundInFeatureClass.Name = "miCompoundInFeatureClass";
            resources.ApplyResources(this.miCompoundInFeatureClass, "miCompoundInFeatureClass");
            // 
            // miConvertToCompoundInFC (In miCompoundInFeatureClass)
            // 
            this.miConvertToCompoundInFC.Index = 0;
            this.miConvertToCompoundInFC.Name = "miConvertToCompoundInFC";
            resources.ApplyResources(this.miConvertToCompoundInFC, "miConvertToCompoundInFC");
            this.miConvertToCompoundInFC.Click += new System.EventHandler(this.miConvertToCompoundInFC_Click);
            // 
            // miEliminateCompoundInFC
            // 
            this.miEliminateCompoundInFC.Index = 1;
            this.miEliminateCompoundInFC.Name = "miEliminateCompoundInFC";
            resources.ApplyResources(this.miEliminateCompoundInFC, "miEliminateCompoundInFC");
            this.miEliminateCompoundInFC.Click += new System.EventHandler(this.miEliminateCompoundInFC_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Name = "menuItem19";
            resources.ApplyResources(this.menuItem19, "menuItem19");
            // 
            // miBuildCompoundsInFC
            // 
            this.miBuildCompoundsInFC.Index = 3;
            this.miBuildCompoundsInFC.Name = "miBuildCompoundsInFC";
            resources.ApplyResources(this.miBuildCompoundsInFC, "miBuildCompoundsInFC");
            this.miBuildCompoundsInFC.Click += new System.EventHandler(this.miBuildCompoundsInFC_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Name = "menuItem15";
            resources.ApplyResources(this.menuItem15, "menuItem15");
            // 
            // miSpatialInFeatureClass
            // 
            this.miSpatialInFeatureClass.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateOrReplaceSpatialIndexInFeatureClass,
            this.miDropSpatialIndexInFeatureClass,
            this.menuItem4,
            this.miRoundGeometries});
            this.miSpatialInFeatureClass.Index = 15;
            this.miSpatialInFeatureClass.Name = "miSpatialInFeatureClass";
            resources.ApplyResources(this.miSpatialInFeatureClass, "miSpatialInFeatureClass");
            // 
            // miCreateOrReplaceSpatialIndexInFeatureClass
            // 
            this.miCreateOrReplaceSpatialIndexInFeatureClass.Index = 0;
            this.miCreateOrReplaceSpatialIndexInFeatureClass.Name = "miCreateOrReplaceSpatialIndexInFeatureClass";
            resources.ApplyResources(this.miCreateOrReplaceSpatialIndexInFeatureClass, "miCreateOrReplaceSpatialIndexInFeatureClass");
            this.miCreateOrReplaceSpatialIndexInFeatureClass.Click += new System.EventHandler(this.miCreateOrReplaceSpatialIndexInFeatureClass_Click);
            // 
            // miDropSpatialIndexInFeatureClass (In miSpatialInFeatureClass)
            // 
            this.miDropSpatialIndexInFeatureClass.Index = 1;
            this.miDropSpatialIndexInFeatureClass.Name = "miDropSpatialIndexInFeatureClass";
            resources.ApplyResources(this.miDropSpatialIndexInFeatureClass, "miDropSpatialIndexInFeatureClass");
            this.miDropSpatialIndexInFeatureClass.Click += new System.EventHandler(this.miDropSpatialIndexInFeatureClass_Click);
            // 
            // menuItem4 (In miSpatialInFeatureClass)
            // 
            this.menuItem4.Name = "menuItem4";
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // miRoundGeometries (In miSpatialInFeatureClass)
            // 
            this.miRoundGeometries.Index = 3;
            this.miRoundGeometries.Name = "miRoundGeometries";
            resources.ApplyResources(this.miRoundGeometries, "miRoundGeometries");
            this.miRoundGeometries.Click += new System.EventHandler(this.miRoundGeometries_Click);
            // 
            // miTriggersInFeatureClass
            // 
            this.miTriggersInFeatureClass.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateOrReplaceTriggersInFeatureClass,
            this.miEnableTriggers,
            this.miDisableTriggers,
            this.menuItem20,
            this.miEnableCompoundTrigger,
            this.miDisableCompoundTrigger});
            this.miTriggersInFeatureClass.Index = 16;
            this.miTriggersInFeatureClass.Name = "miTriggersInFeatureClass";
            resources.ApplyResources(this.miTriggersInFeatureClass, "miTriggersInFeatureClass");
            // 
            // miCreateOrReplaceTriggersInFeatureClass
            // 
            this.miCreateOrReplaceTriggersInFeatureClass.Index = 0;
            this.miCreateOrReplaceTriggersInFeatureClass.Name = "miCreateOrReplaceTriggersInFeatureClass";
            resources.ApplyResources(this.miCreateOrReplaceTriggersInFeatureClass, "miCreateOrReplaceTriggersInFeatureClass");
            this.miCreateOrReplaceTriggersInFeatureClass.Click += new System.EventHandler(this.miCreateOrReplaceTriggersInFeatureClass_Click);
            // 
            // miEnableTriggers
            // 
            this.miEnableTriggers.Index = 1;
            this.miEnableTriggers.Name = "miEnableTriggers";
            resources.ApplyResources(this.miEnableTriggers, "miEnableTriggers");
            this.miEnableTriggers.Click += new System.EventHandler(this.miEnableTriggers_Click);
            // 
            // miDisableTriggers
            // 
            this.miDisableTriggers.Index = 2;
            this.miDisableTriggers.Name = "miDisableTriggers";
            resources.ApplyResources(this.miDisableTriggers, "miDisableTriggers");
            this.miDisableTriggers.Click += new System.EventHandler(this.miDisableTriggers_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Name = "menuItem20";
            resources.ApplyResources(this.menuItem20, "menuItem20");
            // 
            // miEnableCompoundTrigger
            // 
            this.miEnableCompoundTrigger.Index = 4;
            this.miEnableCompoundTrigger.Name = "miEnableCompoundTrigger";
            resources.ApplyResources(this.miEnableCompoundTrigger, "miEnableCompoundTrigger");
            this.miEnableCompoundTrigger.Click += new System.EventHandler(this.miEnableCompoundTrigger_Click);
            // 
            // miDisableCompoundTrigger
            // 
            this.miDisableCompoundTrigger.Index = 5;
            this.miDisableCompoundTrigger.Name = "miDisableCompoundTrigger";
            resources.ApplyResources(this.miDisableCompoundTrigger, "miDisableCompoundTrigger");
            this.miDisableCompoundTrigger.Click += new System.EventHandler(this.miDisableCompoundTrigger_Click);
            // 
            // miOptimization
            // 
            this.miOptimization.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAnalyzeTableAndComputeStatistics});
            this.miOptimization.Index = 17;
            this.miOptimization.Name = "miOptimization";
            resources.ApplyResources(this.miOptimization, "miOptimization");
            // 
            // miAnalyzeTableAndComputeStatistics
            // 
            this.miAnalyzeTableAndComputeStatistics.Index = 0;
            this.miAnalyzeTableAndComputeStatistics.Name = "miAnalyzeTableAndComputeStatistics";
            resources.ApplyResources(this.miAnalyzeTableAndComputeStatistics, "miAnalyzeTableAndComputeStatistics");
            this.miAnalyzeTableAndComputeStatistics.Click += new System.EventHandler(this.miAnalyzeTableAndComputeStatistics_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Name = "menuItem12";
            resources.ApplyResources(this.menuItem12, "menuItem12");
            // 
            // miUpdateLabelTextsInFeatureClass
            // 
            this.miUpdateLabelTextsInFeatureClass.Index = 19;
            this.miUpdateLabelTextsInFeatureClass.Name = "miUpdateLabelTextsInFeatureClass";
            resources.ApplyResources(this.miUpdateLabelTextsInFeatureClass, "miUpdateLabelTextsInFeatureClass");
            this.miUpdateLabelTextsInFeatureClass.Click += new System.EventHandler(this.miUpdateLabelTextsInFeatureClass_Click);
            // 
            // miUpdateLengthInFeatureClass
            // 
            this.miUpdateLengthInFeatureClass.Index = 20;
            this.miUpdateLengthInFeatureClass.Name = "miUpdateLengthInFeatureClass";
            resources.ApplyResources(this.miUpdateLengthInFeatureClass, "miUpdateLengthInFeatureClass");
            this.miUpdateLengthInFeatureClass.Click += new System.EventHandler(this.miUpdateLengthInFeatureClass_Click);
            // 
            // miUpdateAreaInFeatureClass
            // 
            this.miUpdateAreaInFeatureClass.Index = 21;
            this.miUpdateAreaInFeatureClass.Name = "miUpdateAreaInFeatureClass";
            resources.ApplyResources(this.miUpdateAreaInFeatureClass, "miUpdateAreaInFeatureClass");
            this.miUpdateAreaInFeatureClass.Click += new System.EventHandler(this.miUpdateAreaInFeatureClass_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Name = "menuItem16";
            resources.ApplyResources(this.menuItem16, "menuItem16");
            // 
            // miIntersectInFeatureClass
            // 
            this.miIntersectInFeatureClass.Index = 23;
            this.miIntersectInFeatureClass.Name = "miIntersectInFeatureClass";
            resources.ApplyResources(this.miIntersectInFeatureClass, "miIntersectInFeatureClass");
            this.miIntersectInFeatureClass.Click += new System.EventHandler(this.miIntersectInFeatureClass_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Name = "menuItem14";
            resources.ApplyResources(this.menuItem14, "menuItem14");
            // 
            // miOpenFormDesigner
            // 
            this.miOpenFormDesigner.Index = 25;
            this.miOpenFormDesigner.Name = "miOpenFormDesigner";
            resources.ApplyResources(this.miOpenFormDesigner, "miOpenFormDesigner");
            this.miOpenFormDesigner.Click += new System.EventHandler(this.miOpenFormDesigner_Click);
            // 
            // miSeparator3
            // 
            this.miSeparator3.Name = "miSeparator3";
            resources.ApplyResources(this.miSeparator3, "miSeparator3");
            // 
            // miVersionEnabledInFC
            // 
            resources.ApplyResources(this.miVersionEnabledInFC, "miVersionEnabledInFC");
            this.miVersionEnabledInFC.Index = 27;
            this.miVersionEnabledInFC.Name = "miVersionEnabledInFC";
            // 
            // cmTopologies
            // 
            this.cmTopologies.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateTopology});
            this.cmTopologies.Name = "cmTopologies";
            resources.ApplyResources(this.cmTopologies, "cmTopologies");
            // 
            // miCreateTopology
            // 
            this.miCreateTopology.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateAreaTopology,
            this.miCreateLogicalTopology});
            this.miCreateTopology.Index = 0;
            this.miCreateTopology.Name = "miCreateTopology";
            resources.ApplyResources(this.miCreateTopology, "miCreateTopology");
            // 
            // miCreateAreaTopology (In miCreateTopology)
            // 
            this.miCreateAreaTopology.Index = 0;
            this.miCreateAreaTopology.Name = "miCreateAreaTopology";
            resources.ApplyResources(this.miCreateAreaTopology, "miCreateAreaTopology");
            this.miCreateAreaTopology.Click += new System.EventHandler(this.miCreateAreaTopology_Click);
            // 
            // miCreateLogicalTopology (In miCreateTopology)
            // 
            this.miCreateLogicalTopology.Index = 1;
            this.miCreateLogicalTopology.Name = "miCreateLogicalTopology";
            resources.ApplyResources(this.miCreateLogicalTopology, "miCreateLogicalTopology");
            this.miCreateLogicalTopology.Click += new System.EventHandler(this.miCreateLogicalTopology_Click);
            // 
            // cmTopology
            // 
            this.cmTopology.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miInitTopology,
            this.miDeleteTopology,
            this.miDropTology,
            this.miPropertiesTopology});
            this.cmTopology.Name = "cmTopology";
            resources.ApplyResources(this.cmTopology, "cmTopology");
            this.cmTopology.Opening += new System.ComponentModel.CancelEventHandler(this.cmTopology_Popup);
            // 
            // miInitTopology
            // 
            this.miInitTopology.Index = 0;
            this.miInitTopology.Name = "miInitTopology";
            resources.ApplyResources(this.miInitTopology, "miInitTopology");
            this.miInitTopology.Click += new System.EventHandler(this.miInitTopology_Click);
            // 
            // miDeleteTopology
            // 
            this.miDeleteTopology.Index = 1;
            this.miDeleteTopology.Name = "miDeleteTopology";
            resources.ApplyResources(this.miDeleteTopology, "miDeleteTopology");
            this.miDeleteTopology.Click += new System.EventHandler(this.miDeleteTopology_Click);
            // 
            // miDropTology
            // 
            this.miDropTology.Index = 2;
            this.miDropTology.Name = "miDropTology";
            resources.ApplyResources(this.miDropTology, "miDropTology");
            this.miDropTology.Click += new System.EventHandler(this.miDropTopology_Click);
            // 
            // miPropertiesTopology
            // 
            this.miPropertiesTopology.Index = 3;
            this.miPropertiesTopology.Name = "miPropertiesTopology";
            resources.ApplyResources(this.miPropertiesTopology, "miPropertiesTopology");
            this.miPropertiesTopology.Click += new System.EventHandler(this.miPropertiesTopology_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Name = "menuItem3";
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // cmLabelDefinition
            // 
            this.cmLabelDefinition.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLabelProperties,
            this.miDropLabelDefinition});
            this.cmLabelDefinition.Name = "cmLabelDefinition";
            resources.ApplyResources(this.cmLabelDefinition, "cmLabelDefinition");
            // 
            // miLabelProperties
            // 
            this.miLabelProperties.Index = 0;
            this.miLabelProperties.Name = "miLabelProperties";
            resources.ApplyResources(this.miLabelProperties, "miLabelProperties");
            this.miLabelProperties.Click += new System.EventHandler(this.miLabelProperties_Click);
            // 
            // miDropLabelDefinition
            // 
            this.miDropLabelDefinition.Index = 1;
            this.miDropLabelDefinition.Name = "miDropLabelDefinition";
            resources.ApplyResources(this.miDropLabelDefinition, "miDropLabelDefinition");
            this.miDropLabelDefinition.Click += new System.EventHandler(this.miDropLabelDefinition_Click);
            // 
            // cmDomain
            // 
            this.cmDomain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDropDomain,
            this.miRenameDomain,
            this.miSeparator4,
            this.miOpenFormDesignerDomain});
            this.cmDomain.Name = "cmDomain";
            resources.ApplyResources(this.cmDomain, "cmDomain");
            // 
            // miDropDomain
            // 
            this.miDropDomain.Index = 0;
            this.miDropDomain.Name = "miDropDomain";
            resources.ApplyResources(this.miDropDomain, "miDropDomain");
            this.miDropDomain.Click += new System.EventHandler(this.miDropDomain_Click);
            // 
            // miRenameDomain
            // 
            this.miRenameDomain.Index = 1;
            this.miRenameDomain.Name = "miRenameDomain";
            this.miRenameDomain.ShortcutKeys = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.miRenameDomain, "miRenameDomain");
            this.miRenameDomain.Click += new System.EventHandler(this.miRenameDomain_Click);
            // 
            // miSeparator4
            // 
            this.miSeparator4.Name = "miSeparator4";
            resources.ApplyResources(this.miSeparator4, "miSeparator4");
            // 
            // miOpenFormDesignerDomain
            // 
            this.miOpenFormDesignerDomain.Index = 3;
            this.miOpenFormDesignerDomain.Name = "miOpenFormDesignerDomain";
            resources.ApplyResources(this.miOpenFormDesignerDomain, "miOpenFormDesignerDomain");
            this.miOpenFormDesignerDomain.Click += new System.EventHandler(this.miOpenFormDesignerDomain_Click);
            // 
            // cmIntersections
            // 
            this.cmIntersections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateIntersection});
            this.cmIntersections.Name = "cmIntersections";
            resources.ApplyResources(this.cmIntersections, "cmIntersections");
            // 
            // miCreateIntersection
            // 
            this.miCreateIntersection.Index = 0;
            this.miCreateIntersection.Name = "miCreateIntersection";
            resources.ApplyResources(this.miCreateIntersection, "miCreateIntersection");
            this.miCreateIntersection.Click += new System.EventHandler(this.miCreateIntersection_Click);
            // 
            // cmIntersection
            // 
            this.cmIntersection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miIntersectIntersection,
            this.miDropIntersection,
            this.menuItem3,
            this.miPropertiesIntersection});
            this.cmIntersection.Name = "cmIntersection";
            resources.ApplyResources(this.cmIntersection, "cmIntersection");
            // 
            // miIntersectIntersection
            // 
            this.miIntersectIntersection.Index = 0;
            this.miIntersectIntersection.Name = "miIntersectIntersection";
            resources.ApplyResources(this.miIntersectIntersection, "miIntersectIntersection");
            this.miIntersectIntersection.Click += new System.EventHandler(this.miIntersectIntersection_Click);
            // 
            // miDropIntersection
            // 
            this.miDropIntersection.Index = 1;
            this.miDropIntersection.Name = "miDropIntersection";
            resources.ApplyResources(this.miDropIntersection, "miDropIntersection");
            this.miDropIntersection.Click += new System.EventHandler(this.miDropIntersection_Click);
            // 
            // miPropertiesIntersection
            // 
            this.miPropertiesIntersection.Index = 3;
            this.miPropertiesIntersection.Name = "miPropertiesIntersection";
            resources.ApplyResources(this.miPropertiesIntersection, "miPropertiesIntersection");
            this.miPropertiesIntersection.Click += new System.EventHandler(this.miPropertiesIntersection_Click);
            // 
            // cmUtilities
            // 
            this.cmUtilities.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateUtilityModel});
            this.cmUtilities.Name = "cmUtilities";
            resources.ApplyResources(this.cmUtilities, "cmUtilities");
            // 
            // miCreateUtilityModel
            // 
            this.miCreateUtilityModel.Index = 0;
            this.miCreateUtilityModel.Name = "miCreateUtilityModel";
            resources.ApplyResources(this.miCreateUtilityModel, "miCreateUtilityModel");
            this.miCreateUtilityModel.Click += new System.EventHandler(this.miCreateUtilityModel_Click);
            // 
            // cmUtility
            // 
            this.cmUtility.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditUtilityModel,
            this.miDropUtilityModel});
            this.cmUtility.Name = "cmUtility";
            resources.ApplyResources(this.cmUtility, "cmUtility");
            // 
            // miEditUtilityModel
            // 
            this.miEditUtilityModel.Index = 0;
            this.miEditUtilityModel.Name = "miEditUtilityModel";
            resources.ApplyResources(this.miEditUtilityModel, "miEditUtilityModel");
            this.miEditUtilityModel.Click += new System.EventHandler(this.miEditUtilityModel_Click);
            // 
            // miDropUtilityModel
            // 
            this.miDropUtilityModel.Index = 1;
            this.miDropUtilityModel.Name = "miDropUtilityModel";
            resources.ApplyResources(this.miDropUtilityModel, "miDropUtilityModel");
            this.miDropUtilityModel.Click += new System.EventHandler(this.miDropUtilityModel_Click);
            // 
            // cmConditions
            // 
            this.cmConditions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateCondition});
            this.cmConditions.Name = "cmConditions";
            resources.ApplyResources(this.cmConditions, "cmConditions");
            // 
            // miCreateCondition
            // 
            this.miCreateCondition.Index = 0;
            this.miCreateCondition.Name = "miCreateCondition";
            resources.ApplyResources(this.miCreateCondition, "miCreateCondition");
            this.miCreateCondition.Click += new System.EventHandler(this.miCreateCondition_Click);
            // 
            // cmCondition
            // 
            this.cmCondition.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDropCondition,
            this.miConditionProperties});
            this.cmCondition.Name = "cmCondition";
            resources.ApplyResources(this.cmCondition, "cmCondition");
            // 
            // miDropCondition
            // 
            this.miDropCondition.Index = 0;
            this.miDropCondition.Name = "miDropCondition";
            resources.ApplyResources(this.miDropCondition, "miDropCondition");
            this.miDropCondition.Click += new System.EventHandler(this.miDropCondition_Click);
            // 
            // miConditionProperties
            // 
            this.miConditionProperties.Index = 1;
            this.miConditionProperties.Name = "miConditionProperties";
            resources.ApplyResources(this.miConditionProperties, "miConditionProperties");
            this.miConditionProperties.Click += new System.EventHandler(this.miConditionProperties_Click);
            // 
            // cmTemplates
            // 
            this.cmTemplates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateTemplate});
            this.cmTemplates.Name = "cmTemplates";
            resources.ApplyResources(this.cmTemplates, "cmTemplates");
            // 
            // miCreateTemplate
            // 
            this.miCreateTemplate.Index = 0;
            this.miCreateTemplate.Name = "miCreateTemplate";
            resources.ApplyResources(this.miCreateTemplate, "miCreateTemplate");
            this.miCreateTemplate.Click += new System.EventHandler(this.miCreateTemplate_Click);
            // 
            // cmTemplate
            // 
            this.cmTemplate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDropTemplate,
            this.miTemplateProperties});
            this.cmTemplate.Name = "cmTemplate";
            resources.ApplyResources(this.cmTemplate, "cmTemplate");
            // 
            // miDropTemplate
            // 
            this.miDropTemplate.Index = 0;
            this.miDropTemplate.Name = "miDropTemplate";
            resources.ApplyResources(this.miDropTemplate, "miDropTemplate");
            this.miDropTemplate.Click += new System.EventHandler(this.miDropTemplate_Click);
            // 
            // miTemplateProperties
            // 
            this.miTemplateProperties.Index = 1;
            this.miTemplateProperties.Name = "miTemplateProperties";
            resources.ApplyResources(this.miTemplateProperties, "miTemplateProperties");
            this.miTemplateProperties.Click += new System.EventHandler(this.miTemplateProperties_Click);
            // 
            // pnlRightSide
            // 
            this.pnlRightSide.Controls.Add(this.dataGridView);
            resources.ApplyResources(this.pnlRightSide, "pnlRightSide");
            this.pnlRightSide.Name = "pnlRightSide";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
            this.dataGridView.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseMove);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
            this.dataGridView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_DefaultValuesNeeded);
            this.dataGridView.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_RowLeave);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.dataGridView.Resize += new System.EventHandler(this.dataGridView_Resize);
            // 
            // cmsLVFeatureClasses
            // 
            this.cmsLVFeatureClasses.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dropFeatureClassToolStripMenuItem});
            this.cmsLVFeatureClasses.Name = "cmsLVFeatureClasses";
            resources.ApplyResources(this.cmsLVFeatureClasses, "cmsLVFeatureClasses");
            // 
            // dropFeatureClassToolStripMenuItem
            // 
            this.dropFeatureClassToolStripMenuItem.Name = "dropFeatureClassToolStripMenuItem";
            resources.ApplyResources(this.dropFeatureClassToolStripMenuItem, "dropFeatureClassToolStripMenuItem");
            this.dropFeatureClassToolStripMenuItem.Click += new System.EventHandler(this.misLVDropFeatureClass_Click);
            // 
            // cmsLVAttributes
            // 
            this.cmsLVAttributes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editAttributeToolStripMenuItem,
            this.dropAttributeToolStripMenuItem});
            this.cmsLVAttributes.Name = "cmsLVAttributes";
            resources.ApplyResources(this.cmsLVAttributes, "cmsLVAttributes");
            this.cmsLVAttributes.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLVAttributes_Opening);
            // 
            // editAttributeToolStripMenuItem
            // 
            this.editAttributeToolStripMenuItem.Name = "editAttributeToolStripMenuItem";
            resources.ApplyResources(this.editAttributeToolStripMenuItem, "editAttributeToolStripMenuItem");
            this.editAttributeToolStripMenuItem.Click += new System.EventHandler(this.misLVEditColumn_Click);
            // 
            // dropAttributeToolStripMenuItem
            // 
            this.dropAttributeToolStripMenuItem.Name = "dropAttributeToolStripMenuItem";
            resources.ApplyResources(this.dropAttributeToolStripMenuItem, "dropAttributeToolStripMenuItem");
            this.dropAttributeToolStripMenuItem.Click += new System.EventHandler(this.misLVDropColumn_Click);
            // 
            // cmsLVDomain
            // 
            this.cmsLVDomain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.createToolStripMenuItem});
            this.cmsLVDomain.Name = "cmsLVDomain";
            resources.ApplyResources(this.cmsLVDomain, "cmsLVDomain");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // createToolStripMenuItem
            // 
            this.createToolStripMenuItem.Name = "createToolStripMenuItem";
            resources.ApplyResources(this.createToolStripMenuItem, "createToolStripMenuItem");
            this.createToolStripMenuItem.Click += new System.EventHandler(this.createToolStripMenuItem_Click);
            // 
            // cmRepresentation
            // 
            this.cmRepresentation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateSchema,
            this.miCreateGeneralization});
            this.cmRepresentation.Name = "cmSchematics";
            resources.ApplyResources(this.cmRepresentation, "cmRepresentation");
            this.cmRepresentation.Opening += new System.ComponentModel.CancelEventHandler(this.cmRepresentation_Popup);
            // 
            // miCreateSchema
            // 
            this.miCreateSchema.Index = 0;
            this.miCreateSchema.Name = "miCreateSchema";
            resources.ApplyResources(this.miCreateSchema, "miCreateSchema");
            this.miCreateSchema.Click += new System.EventHandler(this.miCreateSchema_Click);
            // 
            // miCreateGeneralization
            // 
            this.miCreateGeneralization.Index = 0;
            this.miCreateGeneralization.Name = "miCreateGeneralization";
            resources.ApplyResources(this.miCreateGeneralization, "miCreateGeneralization");
            this.miCreateGeneralization.Click += new System.EventHandler(this.miCreateGeneralization_Click);
            // 
            // cmSchematic
            // 
            this.cmSchematic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditSchema,
            this.miSeparator,
            this.miEmptySchema,
            this.miDropSchema});
            this.cmSchematic.Name = "cmSchematic";
            resources.ApplyResources(this.cmSchematic, "cmSchematic");
            // 
            // miEditSchema
            // 
            this.miEditSchema.Index = 0;
            this.miEditSchema.Name = "miEditSchema";
            resources.ApplyResources(this.miEditSchema, "miEditSchema");
            this.miEditSchema.Click += new System.EventHandler(this.miEditSchema_Click);
            // 
            // miSeparator
            // 
            this.miSeparator.Name = "miSeparator";
            resources.ApplyResources(this.miSeparator, "miSeparator");
            // 
            // miEmptySchema
            // 
            this.miEmptySchema.Index = 2;
            this.miEmptySchema.Name = "miEmptySchema";
            resources.ApplyResources(this.miEmptySchema, "miEmptySchema");
            this.miEmptySchema.Click += new System.EventHandler(this.miEmptySchema_Click);
            // 
            // miDropSchema
            // 
            this.miDropSchema.Index = 3;
            this.miDropSchema.Name = "miDropSchema";
            resources.ApplyResources(this.miDropSchema, "miDropSchema");
            this.miDropSchema.Click += new System.EventHandler(this.miDropSchema_Click);
            // 
            // cmGeneralization
            // 
            this.cmGeneralization.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditGeneralization,
            this.toolStripSeparator1,
            this.miEmptyGeneralization,
            this.miDropGeneralization});
            this.cmGeneralization.Name = "cmGeneralization";
            resources.ApplyResources(this.cmGeneralization, "cmGeneralization");
            // 
            // miEditGeneralization
            // 
            this.miEditGeneralization.Index = 0;
            this.miEditGeneralization.Name = "miEditGeneralization";
            resources.ApplyResources(this.miEditGeneralization, "miEditGeneralization");
            this.miEditGeneralization.Click += new System.EventHandler(this.miEditGeneralization_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // miEmptyGeneralization
            // 
            this.miEmptyGeneralization.Index = 0;
            this.miEmptyGeneralization.Name = "miEmptyGeneralization";
            resources.ApplyResources(this.miEmptyGeneralization, "miEmptyGeneralization");
            this.miEmptyGeneralization.Click += new System.EventHandler(this.miEmptyGeneralization_Click);
            // 
            // miDropGeneralization
            // 
            this.miDropGeneralization.Index = 0;
            this.miDropGeneralization.Name = "miDropGeneralization";
            resources.ApplyResources(this.miDropGeneralization, "miDropGeneralization");
            this.miDropGeneralization.Click += new System.EventHandler(this.miDropGeneralization_Click);
            // 
            // cmLrs
            // 
            this.cmLrs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateNewLrsToolStripMenuItem});
            this.cmLrs.Name = "cmLrs";
            resources.ApplyResources(this.cmLrs, "cmLrs");
            // 
            // miCreateNewLrsToolStripMenuItem
            // 
            this.miCreateNewLrsToolStripMenuItem.Name = "miCreateNewLrsToolStripMenuItem";
            resources.ApplyResources(this.miCreateNewLrsToolStripMenuItem, "miCreateNewLrsToolStripMenuItem");
            this.miCreateNewLrsToolStripMenuItem.Click += new System.EventHandler(this.miCreateNewLrsToolStripMenuItem_Click);
            // 
            // cmLrsDef
            // 
            this.cmLrsDef.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditLrsCaptionToolStripMenuItem,
            this.miLrsDefSeparator,
            this.miDeleteLrsDefinitionToolStripMenuItem});
            this.cmLrsDef.Name = "cmLrsDef";
            resources.ApplyResources(this.cmLrsDef, "cmLrsDef");
            // 
            // miEditLrsCaptionToolStripMenuItem
            // 
            this.miEditLrsCaptionToolStripMenuItem.Name = "miEditLrsCaptionToolStripMenuItem";
            this.miEditLrsCaptionToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.miEditLrsCaptionToolStripMenuItem, "miEditLrsCaptionToolStripMenuItem");
            this.miEditLrsCaptionToolStripMenuItem.Click += new System.EventHandler(this.miEditLrsCaptionToolStripMenuItem_Click);
            // 
            // miDeleteLrsDefinitionToolStripMenuItem
            // 
            this.miDeleteLrsDefinitionToolStripMenuItem.Name = "miDeleteLrsDefinitionToolStripMenuItem";
            resources.ApplyResources(this.miDeleteLrsDefinitionToolStripMenuItem, "miDeleteLrsDefinitionToolStripMenuItem");
            this.miDeleteLrsDefinitionToolStripMenuItem.Click += new System.EventHandler(this.miDeleteLrsDefinitionToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlRightSide);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this._statusBar);
            this.Name = "MainForm";
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.Controls.SetChildIndex(this._statusBar, 0);
            this.Controls.SetChildIndex(this.TbtTreeView, 0);
            this.Controls.SetChildIndex(this.splitter, 0);
            this.Controls.SetChildIndex(this.pnlRightSide, 0);
            this.cmTopobase.ResumeLayout(false);
            this.cmTopics.ResumeLayout(false);
            this.cmTopic.ResumeLayout(false);
            this.cmDomains.ResumeLayout(false);
            this.cmFeatureClass.ResumeLayout(false);
            this.cmTopologies.ResumeLayout(false);
            this.cmTopology.ResumeLayout(false);
            this.cmLabelDefinition.ResumeLayout(false);
            this.cmDomain.ResumeLayout(false);
            this.cmIntersections.ResumeLayout(false);
            this.cmIntersection.ResumeLayout(false);
            this.cmUtilities.ResumeLayout(false);
            this.cmUtility.ResumeLayout(false);
            this.cmConditions.ResumeLayout(false);
            this.cmCondition.ResumeLayout(false);
            this.cmTemplates.ResumeLayout(false);
            this.cmTemplate.ResumeLayout(false);
            this.pnlRightSide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.cmsLVFeatureClasses.ResumeLayout(false);
            this.cmsLVAttributes.ResumeLayout(false);
            this.cmsLVDomain.ResumeLayout(false);
            this.cmRepresentation.ResumeLayout(false);
            this.cmSchematic.ResumeLayout(false);
            this.cmGeneralization.ResumeLayout(false);
            this.cmLrs.ResumeLayout(false);
            this.cmLrsDef.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformAutoScale();

        }

        #endregion
    }
}
