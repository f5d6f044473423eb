using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Forms;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.OracleDataImport
{
	internal partial class Configuration : DocumentForm
	{
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Configuration));
			buttonLinkTables = new System.Windows.Forms.Button();
			buttonLinkColumns = new System.Windows.Forms.Button();
			listLinkedTables = new System.Windows.Forms.ListView();
			ColumnCompleted = new System.Windows.Forms.ColumnHeader();
			ColumnPriority = new System.Windows.Forms.ColumnHeader();
			ColumnSourceTable = new System.Windows.Forms.ColumnHeader();
			ColumnTargetTable = new System.Windows.Forms.ColumnHeader();
			ColumnProperties = new System.Windows.Forms.ColumnHeader();
			buttonTableDown = new System.Windows.Forms.Button();
			buttonTableUp = new System.Windows.Forms.Button();
			listLinkedColumns = new System.Windows.Forms.ListView();
			columnAttributesPriority = new System.Windows.Forms.ColumnHeader();
			ColumnSourceColumn = new System.Windows.Forms.ColumnHeader();
			ColumnTargetColumn = new System.Windows.Forms.ColumnHeader();
			ColumnRel = new System.Windows.Forms.ColumnHeader();
			buttonDeleteTableEntry = new System.Windows.Forms.Button();
			buttonDeleteColumnEntry = new System.Windows.Forms.Button();
			buttonColumnDown = new System.Windows.Forms.Button();
			buttonColumnUp = new System.Windows.Forms.Button();
			buttonEditTableEntry = new System.Windows.Forms.Button();
			buttonEditColumnEntry = new System.Windows.Forms.Button();
			buttonClose = new System.Windows.Forms.Button();
			buttonMappings = new System.Windows.Forms.Button();
			buttonAutoLinkTables = new System.Windows.Forms.Button();
			buttonAutoLinkColumns = new System.Windows.Forms.Button();
			buttonCloneColumn = new System.Windows.Forms.Button();
			buttonRefreshColumns = new System.Windows.Forms.Button();
			buttonCloneTable = new System.Windows.Forms.Button();
			tabControlMain = new System.Windows.Forms.TabControl();
			tabPagOverview = new System.Windows.Forms.TabPage();
			panelOverview = new System.Windows.Forms.Panel();
			labelTransformGeometriesNotice = new System.Windows.Forms.Label();
			checkBoxTransformGeometries = new System.Windows.Forms.CheckBox();
			labelCreatedFrom = new System.Windows.Forms.Label();
			label14 = new System.Windows.Forms.Label();
			buttonViewPlaceholder = new System.Windows.Forms.Button();
			labelStatusPlaceholder = new System.Windows.Forms.Label();
			label17 = new System.Windows.Forms.Label();
			buttonViewPostSQL = new System.Windows.Forms.Button();
			labelStatusPostSql = new System.Windows.Forms.Label();
			label18 = new System.Windows.Forms.Label();
			labelStatusPreSql = new System.Windows.Forms.Label();
			label16 = new System.Windows.Forms.Label();
			buttonViewPreSql = new System.Windows.Forms.Button();
			label11 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			buttonViewDomainValues = new System.Windows.Forms.Button();
			buttonViewAttributes = new System.Windows.Forms.Button();
			buttonViewDomains = new System.Windows.Forms.Button();
			labelStatusDomainValues = new System.Windows.Forms.Label();
			label15 = new System.Windows.Forms.Label();
			labelStatusAttributes = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			labelStatusDomains = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			buttonViewFeatureClasses = new System.Windows.Forms.Button();
			labelStatusFeatureClasses = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			lineLabel17 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			lineLabel16 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			textBoxMappingName = new System.Windows.Forms.TextBox();
			label7 = new System.Windows.Forms.Label();
			label13 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			tabPageTables = new System.Windows.Forms.TabPage();
			panelButtonsLinkFeatureClasses = new System.Windows.Forms.Panel();
			panel2 = new System.Windows.Forms.Panel();
			splitContainer1 = new System.Windows.Forms.SplitContainer();
			listViewSourceTable = new System.Windows.Forms.ListView();
			columnHeaderSourceTable = new System.Windows.Forms.ColumnHeader();
			listViewTargetTable = new System.Windows.Forms.ListView();
			columnHeaderTargetTable = new System.Windows.Forms.ColumnHeader();
			panel1 = new System.Windows.Forms.Panel();
			buttonUnlinkTableEntry = new System.Windows.Forms.Button();
			panelHostLinkedTables1 = new System.Windows.Forms.Panel();
			lineLabel2 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			labelTitle1 = new System.Windows.Forms.Label();
			lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			tabPageDomains = new System.Windows.Forms.TabPage();
			panelDomainTables = new System.Windows.Forms.Panel();
			splitContainer2 = new System.Windows.Forms.SplitContainer();
			listViewSourceDomainTable = new System.Windows.Forms.ListView();
			columnHeaderSourceDomainTable = new System.Windows.Forms.ColumnHeader();
			listViewTargetDomainTable = new System.Windows.Forms.ListView();
			columnHeaderTargetDomainTable = new System.Windows.Forms.ColumnHeader();
			panel4 = new System.Windows.Forms.Panel();
			buttonCopyDomain = new System.Windows.Forms.Button();
			buttonLinkDomains = new System.Windows.Forms.Button();
			buttonUnLinkDomainTable = new System.Windows.Forms.Button();
			lineLabel3 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			panelHostLinkedDomains1 = new System.Windows.Forms.Panel();
			listLinkedDomainTables = new System.Windows.Forms.ListView();
			ColumnTableCompleted = new System.Windows.Forms.ColumnHeader();
			ColumnTableId = new System.Windows.Forms.ColumnHeader();
			ColumnTableSource = new System.Windows.Forms.ColumnHeader();
			ColumnTableTarget = new System.Windows.Forms.ColumnHeader();
			lineLabel5 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			buttonUnlinkDomainTableWithId = new System.Windows.Forms.Button();
			labelTitle3 = new System.Windows.Forms.Label();
			tabPageAttributes = new System.Windows.Forms.TabPage();
			panelButtonsFeatureAttributes = new System.Windows.Forms.Panel();
			panelLinkAttributes = new System.Windows.Forms.Panel();
			splitContainer3 = new System.Windows.Forms.SplitContainer();
			listViewSourceColumn = new System.Windows.Forms.ListView();
			columnHeaderSourceColumns = new System.Windows.Forms.ColumnHeader();
			listViewTargetColumn = new System.Windows.Forms.ListView();
			columnHeaderTargetColumns = new System.Windows.Forms.ColumnHeader();
			panelButtonsLinkFeatureAttributes = new System.Windows.Forms.Panel();
			buttonUnlinkFeatureAttributesTop = new System.Windows.Forms.Button();
			lineLabel4 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			panelHostLinkedTables2 = new System.Windows.Forms.Panel();
			lineLabel6 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			labelTitle2 = new System.Windows.Forms.Label();
			lineLabel7 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			tabPageDomainValues = new System.Windows.Forms.TabPage();
			panelButtonsDomainValues = new System.Windows.Forms.Panel();
			buttonItemUp = new System.Windows.Forms.Button();
			buttonUnlinkDomainValuesBottom = new System.Windows.Forms.Button();
			buttonItemDown = new System.Windows.Forms.Button();
			panelLinkDomainValues = new System.Windows.Forms.Panel();
			splitContainer4 = new System.Windows.Forms.SplitContainer();
			listViewSourceDomainItem = new System.Windows.Forms.ListView();
			columnHeaderSourceDomainItem = new System.Windows.Forms.ColumnHeader();
			listViewTargetDomainItem = new System.Windows.Forms.ListView();
			columnHeaderTargetDomainItem = new System.Windows.Forms.ColumnHeader();
			panelButtonsDomainValuesLink = new System.Windows.Forms.Panel();
			buttonUnlinkDomainValuesTop = new System.Windows.Forms.Button();
			buttonLinkDomainValues = new System.Windows.Forms.Button();
			buttonAutoLinkDomanValues = new System.Windows.Forms.Button();
			buttonCopyItem = new System.Windows.Forms.Button();
			buttonDomainSettings = new System.Windows.Forms.Button();
			lineLabel8 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			lineLabel10 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			lineLabel9 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			panelHostLinkedDomains2 = new System.Windows.Forms.Panel();
			listLinkedDomainValues = new System.Windows.Forms.ListView();
			columnItemId = new System.Windows.Forms.ColumnHeader();
			columnItemOld = new System.Windows.Forms.ColumnHeader();
			columnItemNew = new System.Windows.Forms.ColumnHeader();
			labelTitle4 = new System.Windows.Forms.Label();
			panelBottom = new System.Windows.Forms.Panel();
			lineLabel11 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			progressBar1 = new System.Windows.Forms.ProgressBar();
			buttonHelp = new System.Windows.Forms.Button();
			buttonImportXML = new System.Windows.Forms.Button();
			buttonExportXML = new System.Windows.Forms.Button();
			buttonAdvancedSettings = new System.Windows.Forms.Button();
			labelStatus = new System.Windows.Forms.Label();
			contextMenuStripAdvancedSettings = new System.Windows.Forms.ContextMenuStrip(components);
			preSQLsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			postSQLsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			placeholderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			panel3 = new System.Windows.Forms.Panel();
			panel5 = new System.Windows.Forms.Panel();
			panel6 = new System.Windows.Forms.Panel();
			panel7 = new System.Windows.Forms.Panel();
			legendTables = new LegendControl();
			legendDomains = new LegendControl();
			legendFeatureAttributes = new LegendControl();
			legendDomainValues = new LegendControl();
			tabControlMain.SuspendLayout();
			tabPagOverview.SuspendLayout();
			panelOverview.SuspendLayout();
			tabPageTables.SuspendLayout();
			panelButtonsLinkFeatureClasses.SuspendLayout();
			panel2.SuspendLayout();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			panel1.SuspendLayout();
			panelHostLinkedTables1.SuspendLayout();
			tabPageDomains.SuspendLayout();
			panelDomainTables.SuspendLayout();
			splitContainer2.Panel1.SuspendLayout();
			splitContainer2.Panel2.SuspendLayout();
			splitContainer2.SuspendLayout();
			panel4.SuspendLayout();
			panelHostLinkedDomains1.SuspendLayout();
			tabPageAttributes.SuspendLayout();
			panelButtonsFeatureAttributes.SuspendLayout();
			panelLinkAttributes.SuspendLayout();
			splitContainer3.Panel1.SuspendLayout();
			splitContainer3.Panel2.SuspendLayout();
			splitContainer3.SuspendLayout();
			panelButtonsLinkFeatureAttributes.SuspendLayout();
			tabPageDomainValues.SuspendLayout();
			panelButtonsDomainValues.SuspendLayout();
			panelLinkDomainValues.SuspendLayout();
			splitContainer4.Panel1.SuspendLayout();
			splitContainer4.Panel2.SuspendLayout();
			splitContainer4.SuspendLayout();
			panelButtonsDomainValuesLink.SuspendLayout();
			panelBottom.SuspendLayout();
			contextMenuStripAdvancedSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
			SuspendLayout();
			//
			// buttonLinkTables
			//
			buttonLinkTables.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonLinkTables, "buttonLinkTables");
			buttonLinkTables.Name = "buttonLinkTables";
			toolTip1.SetToolTip(buttonLinkTables, resources.GetString("buttonLinkTables.ToolTip"));
			buttonLinkTables.UseVisualStyleBackColor = true;
			buttonLinkTables.Click += new System.EventHandler(buttonLinkTables_Click);
			//
			// buttonLinkColumns
			//
			buttonLinkColumns.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonLinkColumns, "buttonLinkColumns");
			buttonLinkColumns.Name = "buttonLinkColumns";
			toolTip1.SetToolTip(buttonLinkColumns, resources.GetString("buttonLinkColumns.ToolTip"));
			buttonLinkColumns.UseVisualStyleBackColor = true;
			buttonLinkColumns.Click += new System.EventHandler(buttonLinkColumns_Click);
			//
			// listLinkedTables
			//
			resources.ApplyResources(listLinkedTables, "listLinkedTables");
			listLinkedTables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ColumnCompleted, ColumnPriority, ColumnSourceTable, ColumnTargetTable, ColumnProperties });
			listLinkedTables.FullRowSelect = true;
			listLinkedTables.GridLines = true;
			listLinkedTables.HideSelection = false;
			listLinkedTables.MultiSelect = false;
			listLinkedTables.Name = "listLinkedTables";
			listLinkedTables.UseCompatibleStateImageBehavior = false;
			listLinkedTables.View = System.Windows.Forms.View.Details;
			listLinkedTables.SelectedIndexChanged += new System.EventHandler(listLinkedTables_SelectedIndexChanged);
			listLinkedTables.SizeChanged += new System.EventHandler(listLinkedTables_SizeChanged);
			listLinkedTables.KeyPress += new System.Windows.Forms.KeyPressEventHandler(listLinkedTables_KeyPress);
			listLinkedTables.KeyUp += new System.Windows.Forms.KeyEventHandler(listLinkedTables_KeyUp);
			//
			// ColumnCompleted
			//
			resources.ApplyResources(ColumnCompleted, "ColumnCompleted");
			//
			// ColumnPriority
			//
			resources.ApplyResources(ColumnPriority, "ColumnPriority");
			//
			// ColumnSourceTable
			//
			resources.ApplyResources(ColumnSourceTable, "ColumnSourceTable");
			//
			// ColumnTargetTable
			//
			resources.ApplyResources(ColumnTargetTable, "ColumnTargetTable");
			//
			// ColumnProperties
			//
			resources.ApplyResources(ColumnProperties, "ColumnProperties");
			//
			// buttonTableDown
			//
			buttonTableDown.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonTableDown, "buttonTableDown");
			buttonTableDown.Name = "buttonTableDown";
			toolTip1.SetToolTip(buttonTableDown, resources.GetString("buttonTableDown.ToolTip"));
			buttonTableDown.UseVisualStyleBackColor = true;
			buttonTableDown.Click += new System.EventHandler(buttonTableDown_Click);
			//
			// buttonTableUp
			//
			buttonTableUp.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonTableUp, "buttonTableUp");
			buttonTableUp.Name = "buttonTableUp";
			toolTip1.SetToolTip(buttonTableUp, resources.GetString("buttonTableUp.ToolTip"));
			buttonTableUp.UseVisualStyleBackColor = true;
			buttonTableUp.Click += new System.EventHandler(buttonTableUp_Click);
			//
			// listLinkedColumns
			//
			resources.ApplyResources(listLinkedColumns, "listLinkedColumns");
			listLinkedColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnAttributesPriority, ColumnSourceColumn, ColumnTargetColumn, ColumnRel });
			listLinkedColumns.FullRowSelect = true;
			listLinkedColumns.GridLines = true;
			listLinkedColumns.HideSelection = false;
			listLinkedColumns.MultiSelect = false;
			listLinkedColumns.Name = "listLinkedColumns";
			listLinkedColumns.UseCompatibleStateImageBehavior = false;
			listLinkedColumns.View = System.Windows.Forms.View.Details;
			listLinkedColumns.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(listLinkedColumns_AfterLabelEdit);
			listLinkedColumns.SelectedIndexChanged += new System.EventHandler(listLinkedColumns_SelectedIndexChanged);
			listLinkedColumns.SizeChanged += new System.EventHandler(listLinkedColumns_SizeChanged);
			listLinkedColumns.KeyUp += new System.Windows.Forms.KeyEventHandler(listLinkedColumns_KeyUp);
			//
			// columnAttributesPriority
			//
			resources.ApplyResources(columnAttributesPriority, "columnAttributesPriority");
			//
			// ColumnSourceColumn
			//
			resources.ApplyResources(ColumnSourceColumn, "ColumnSourceColumn");
			//
			// ColumnTargetColumn
			//
			resources.ApplyResources(ColumnTargetColumn, "ColumnTargetColumn");
			//
			// ColumnRel
			//
			resources.ApplyResources(ColumnRel, "ColumnRel");
			//
			// buttonDeleteTableEntry
			//
			buttonDeleteTableEntry.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonDeleteTableEntry, "buttonDeleteTableEntry");
			buttonDeleteTableEntry.Name = "buttonDeleteTableEntry";
			toolTip1.SetToolTip(buttonDeleteTableEntry, resources.GetString("buttonDeleteTableEntry.ToolTip"));
			buttonDeleteTableEntry.UseVisualStyleBackColor = true;
			buttonDeleteTableEntry.Click += new System.EventHandler(buttonDeleteTableEntry_Click);
			//
			// buttonDeleteColumnEntry
			//
			buttonDeleteColumnEntry.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonDeleteColumnEntry, "buttonDeleteColumnEntry");
			buttonDeleteColumnEntry.Name = "buttonDeleteColumnEntry";
			toolTip1.SetToolTip(buttonDeleteColumnEntry, resources.GetString("buttonDeleteColumnEntry.ToolTip"));
			buttonDeleteColumnEntry.UseVisualStyleBackColor = true;
			buttonDeleteColumnEntry.Click += new System.EventHandler(buttonDeleteColumnEntry_Click);
			//
			// buttonColumnDown
			//
			buttonColumnDown.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonColumnDown, "buttonColumnDown");
			buttonColumnDown.Name = "buttonColumnDown";
			toolTip1.SetToolTip(buttonColumnDown, resources.GetString("buttonColumnDown.ToolTip"));
			buttonColumnDown.UseVisualStyleBackColor = true;
			buttonColumnDown.Click += new System.EventHandler(buttonColumnDown_Click);
			//
			// buttonColumnUp
			//
			buttonColumnUp.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonColumnUp, "buttonColumnUp");
			buttonColumnUp.Name = "buttonColumnUp";
			toolTip1.SetToolTip(buttonColumnUp, resources.GetString("buttonColumnUp.ToolTip"));
			buttonColumnUp.UseVisualStyleBackColor = true;
			buttonColumnUp.Click += new System.EventHandler(buttonColumnUp_Click);
			//
			// buttonEditTableEntry
			//
			buttonEditTableEntry.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonEditTableEntry, "buttonEditTableEntry");
			buttonEditTableEntry.Name = "buttonEditTableEntry";
			toolTip1.SetToolTip(buttonEditTableEntry, resources.GetString("buttonEditTableEntry.ToolTip"));
			buttonEditTableEntry.UseVisualStyleBackColor = true;
			buttonEditTableEntry.Click += new System.EventHandler(buttonEditTableEntry_Click);
			//
			// buttonEditColumnEntry
			//
			buttonEditColumnEntry.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonEditColumnEntry, "buttonEditColumnEntry");
			buttonEditColumnEntry.Name = "buttonEditColumnEntry";
			toolTip1.SetToolTip(buttonEditColumnEntry, resources.GetString("buttonEditColumnEntry.ToolTip"));
			buttonEditColumnEntry.UseVisualStyleBackColor = true;
			buttonEditColumnEntry.Click += new System.EventHandler(buttonEditColumnEntry_Click);
			//
			// buttonClose
			//
			resources.ApplyResources(buttonClose, "buttonClose");
			buttonClose.Name = "buttonClose";
			buttonClose.Click += new System.EventHandler(buttonClose_Click);
			//
			// buttonMappings
			//
			buttonMappings.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonMappings, "buttonMappings");
			buttonMappings.Name = "buttonMappings";
			toolTip1.SetToolTip(buttonMappings, resources.GetString("buttonMappings.ToolTip"));
			buttonMappings.UseVisualStyleBackColor = true;
			buttonMappings.Click += new System.EventHandler(buttonMappings_Click);
			//
			// buttonAutoLinkTables
			//
			buttonAutoLinkTables.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonAutoLinkTables, "buttonAutoLinkTables");
			buttonAutoLinkTables.Name = "buttonAutoLinkTables";
			toolTip1.SetToolTip(buttonAutoLinkTables, resources.GetString("buttonAutoLinkTables.ToolTip"));
			buttonAutoLinkTables.UseVisualStyleBackColor = true;
			buttonAutoLinkTables.Click += new System.EventHandler(buttonAutoLinkTables_Click);
			//
			// buttonAutoLinkColumns
			//
			buttonAutoLinkColumns.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonAutoLinkColumns, "buttonAutoLinkColumns");
			buttonAutoLinkColumns.Name = "buttonAutoLinkColumns";
			toolTip1.SetToolTip(buttonAutoLinkColumns, resources.GetString("buttonAutoLinkColumns.ToolTip"));
			buttonAutoLinkColumns.UseVisualStyleBackColor = true;
			buttonAutoLinkColumns.Click += new System.EventHandler(buttonAutoLinkColumns_Click);
			//
			// buttonCloneColumn
			//
			buttonCloneColumn.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonCloneColumn, "buttonCloneColumn");
			buttonCloneColumn.Name = "buttonCloneColumn";
			toolTip1.SetToolTip(buttonCloneColumn, resources.GetString("buttonCloneColumn.ToolTip"));
			buttonCloneColumn.UseVisualStyleBackColor = true;
			buttonCloneColumn.Click += new System.EventHandler(buttonCloneColumn_Click);
			//
			// buttonRefreshColumns
			//
			buttonRefreshColumns.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonRefreshColumns, "buttonRefreshColumns");
			buttonRefreshColumns.Name = "buttonRefreshColumns";
			toolTip1.SetToolTip(buttonRefreshColumns, resources.GetString("buttonRefreshColumns.ToolTip"));
			buttonRefreshColumns.UseVisualStyleBackColor = true;
			buttonRefreshColumns.Click += new System.EventHandler(buttonRefreshColumns_Click);
			//
			// buttonCloneTable
			//
			buttonCloneTable.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonCloneTable, "buttonCloneTable");
			buttonCloneTable.Name = "buttonCloneTable";
			toolTip1.SetToolTip(buttonCloneTable, resources.GetString("buttonCloneTable.ToolTip"));
			buttonCloneTable.UseVisualStyleBackColor = true;
			buttonCloneTable.Click += new System.EventHandler(buttonCloneTable_Click);
			//
			// tabControlMain
			//
			tabControlMain.Controls.Add(tabPagOverview);
			tabControlMain.Controls.Add(tabPageTables);
			tabControlMain.Controls.Add(tabPageDomains);
			tabControlMain.Controls.Add(tabPageAttributes);
			tabControlMain.Controls.Add(tabPageDomainValues);
			resources.ApplyResources(tabControlMain, "tabControlMain");
			tabControlMain.Name = "tabControlMain";
			tabControlMain.SelectedIndex = 0;
			tabControlMain.SelectedIndexChanged += new System.EventHandler(tabControlMain_SelectedIndexChanged);
			//
			// tabPagOverview
			//
			tabPagOverview.BackColor = System.Drawing.Color.White;
			tabPagOverview.Controls.Add(panelOverview);
			resources.ApplyResources(tabPagOverview, "tabPagOverview");
			tabPagOverview.Name = "tabPagOverview";
			//
			// panelOverview
			//
			resources.ApplyResources(panelOverview, "panelOverview");
			panelOverview.Controls.Add(labelTransformGeometriesNotice);
			panelOverview.Controls.Add(checkBoxTransformGeometries);
			panelOverview.Controls.Add(labelCreatedFrom);
			panelOverview.Controls.Add(label14);
			panelOverview.Controls.Add(buttonViewPlaceholder);
			panelOverview.Controls.Add(labelStatusPlaceholder);
			panelOverview.Controls.Add(label17);
			panelOverview.Controls.Add(buttonViewPostSQL);
			panelOverview.Controls.Add(labelStatusPostSql);
			panelOverview.Controls.Add(label18);
			panelOverview.Controls.Add(labelStatusPreSql);
			panelOverview.Controls.Add(label16);
			panelOverview.Controls.Add(buttonViewPreSql);
			panelOverview.Controls.Add(label11);
			panelOverview.Controls.Add(label9);
			panelOverview.Controls.Add(buttonViewDomainValues);
			panelOverview.Controls.Add(buttonViewAttributes);
			panelOverview.Controls.Add(buttonViewDomains);
			panelOverview.Controls.Add(labelStatusDomainValues);
			panelOverview.Controls.Add(label15);
			panelOverview.Controls.Add(labelStatusAttributes);
			panelOverview.Controls.Add(label12);
			panelOverview.Controls.Add(labelStatusDomains);
			panelOverview.Controls.Add(label10);
			panelOverview.Controls.Add(buttonViewFeatureClasses);
			panelOverview.Controls.Add(labelStatusFeatureClasses);
			panelOverview.Controls.Add(label8);
			panelOverview.Controls.Add(label2);
			panelOverview.Controls.Add(label1);
			panelOverview.Controls.Add(lineLabel17);
			panelOverview.Controls.Add(lineLabel16);
			panelOverview.Controls.Add(textBoxMappingName);
			panelOverview.Controls.Add(label7);
			panelOverview.Controls.Add(label13);
			panelOverview.Controls.Add(label3);
			panelOverview.Name = "panelOverview";
			//
			// labelTransformGeometriesNotice
			//
			resources.ApplyResources(labelTransformGeometriesNotice, "labelTransformGeometriesNotice");
			labelTransformGeometriesNotice.Name = "labelTransformGeometriesNotice";
			//
			// checkBoxTransformGeometries
			//
			resources.ApplyResources(checkBoxTransformGeometries, "checkBoxTransformGeometries");
			checkBoxTransformGeometries.Name = "checkBoxTransformGeometries";
			checkBoxTransformGeometries.UseVisualStyleBackColor = true;
			//
			// labelCreatedFrom
			//
			resources.ApplyResources(labelCreatedFrom, "labelCreatedFrom");
			labelCreatedFrom.Name = "labelCreatedFrom";
			//
			// label14
			//
			resources.ApplyResources(label14, "label14");
			label14.Name = "label14";
			//
			// buttonViewPlaceholder
			//
			buttonViewPlaceholder.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewPlaceholder, "buttonViewPlaceholder");
			buttonViewPlaceholder.Name = "buttonViewPlaceholder";
			buttonViewPlaceholder.UseVisualStyleBackColor = true;
			buttonViewPlaceholder.Click += new System.EventHandler(buttonViewPlaceholder_Click);
			//
			// labelStatusPlaceholder
			//
			resources.ApplyResources(labelStatusPlaceholder, "labelStatusPlaceholder");
			labelStatusPlaceholder.Name = "labelStatusPlaceholder";
			//
			// label17
			//
			resources.ApplyResources(label17, "label17");
			label17.Name = "label17";
			//
			// buttonViewPostSQL
			//
			buttonViewPostSQL.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewPostSQL, "buttonViewPostSQL");
			buttonViewPostSQL.Name = "buttonViewPostSQL";
			buttonViewPostSQL.UseVisualStyleBackColor = true;
			buttonViewPostSQL.Click += new System.EventHandler(buttonViewPostSQL_Click);
			//
			// labelStatusPostSql
			//
			resources.ApplyResources(labelStatusPostSql, "labelStatusPostSql");
			labelStatusPostSql.Name = "labelStatusPostSql";
			//
			// label18
			//
			resources.ApplyResources(label18, "label18");
			label18.Name = "label18";
			//
			// labelStatusPreSql
			//
			resources.ApplyResources(labelStatusPreSql, "labelStatusPreSql");
			labelStatusPreSql.Name = "labelStatusPreSql";
			//
			// label16
			//
			resources.ApplyResources(label16, "label16");
			label16.Name = "label16";
			//
			// buttonViewPreSql
			//
			buttonViewPreSql.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewPreSql, "buttonViewPreSql");
			buttonViewPreSql.Name = "buttonViewPreSql";
			buttonViewPreSql.UseVisualStyleBackColor = true;
			buttonViewPreSql.Click += new System.EventHandler(buttonViewPreSql_Click);
			//
			// label11
			//
			resources.ApplyResources(label11, "label11");
			label11.Name = "label11";
			//
			// label9
			//
			resources.ApplyResources(label9, "label9");
			label9.Name = "label9";
			//
			// buttonViewDomainValues
			//
			buttonViewDomainValues.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewDomainValues, "buttonViewDomainValues");
			buttonViewDomainValues.Name = "buttonViewDomainValues";
			buttonViewDomainValues.UseVisualStyleBackColor = true;
			buttonViewDomainValues.Click += new System.EventHandler(buttonViewDomainValues_Click);
			//
			// buttonViewAttributes
			//
			buttonViewAttributes.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewAttributes, "buttonViewAttributes");
			buttonViewAttributes.Name = "buttonViewAttributes";
			buttonViewAttributes.UseVisualStyleBackColor = true;
			buttonViewAttributes.Click += new System.EventHandler(buttonViewAttributes_Click);
			//
			// buttonViewDomains
			//
			buttonViewDomains.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewDomains, "buttonViewDomains");
			buttonViewDomains.Name = "buttonViewDomains";
			buttonViewDomains.UseVisualStyleBackColor = true;
			buttonViewDomains.Click += new System.EventHandler(buttonViewDomains_Click);
			//
			// labelStatusDomainValues
			//
			resources.ApplyResources(labelStatusDomainValues, "labelStatusDomainValues");
			labelStatusDomainValues.Name = "labelStatusDomainValues";
			//
			// label15
			//
			resources.ApplyResources(label15, "label15");
			label15.Name = "label15";
			//
			// labelStatusAttributes
			//
			resources.ApplyResources(labelStatusAttributes, "labelStatusAttributes");
			labelStatusAttributes.Name = "labelStatusAttributes";
			//
			// label12
			//
			resources.ApplyResources(label12, "label12");
			label12.Name = "label12";
			//
			// labelStatusDomains
			//
			resources.ApplyResources(labelStatusDomains, "labelStatusDomains");
			labelStatusDomains.Name = "labelStatusDomains";
			//
			// label10
			//
			resources.ApplyResources(label10, "label10");
			label10.Name = "label10";
			//
			// buttonViewFeatureClasses
			//
			buttonViewFeatureClasses.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonViewFeatureClasses, "buttonViewFeatureClasses");
			buttonViewFeatureClasses.Name = "buttonViewFeatureClasses";
			buttonViewFeatureClasses.UseVisualStyleBackColor = true;
			buttonViewFeatureClasses.Click += new System.EventHandler(buttonViewFeatureClasses_Click);
			//
			// labelStatusFeatureClasses
			//
			resources.ApplyResources(labelStatusFeatureClasses, "labelStatusFeatureClasses");
			labelStatusFeatureClasses.Name = "labelStatusFeatureClasses";
			//
			// label8
			//
			resources.ApplyResources(label8, "label8");
			label8.Name = "label8";
			//
			// label2
			//
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			//
			// label1
			//
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			//
			// lineLabel17
			//
			resources.ApplyResources(lineLabel17, "lineLabel17");
			lineLabel17.LineColor = System.Drawing.Color.Gray;
			lineLabel17.LineWidth = 1F;
			lineLabel17.Name = "lineLabel17";
			lineLabel17.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel17.TextColor = System.Drawing.Color.Blue;
			//
			// lineLabel16
			//
			resources.ApplyResources(lineLabel16, "lineLabel16");
			lineLabel16.LineColor = System.Drawing.Color.Gray;
			lineLabel16.LineWidth = 1F;
			lineLabel16.Name = "lineLabel16";
			lineLabel16.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel16.TextColor = System.Drawing.Color.Blue;
			//
			// textBoxMappingName
			//
			resources.ApplyResources(textBoxMappingName, "textBoxMappingName");
			textBoxMappingName.Name = "textBoxMappingName";
			textBoxMappingName.TextChanged += new System.EventHandler(textBoxMappingName_TextChanged);
			//
			// label7
			//
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			//
			// label13
			//
			resources.ApplyResources(label13, "label13");
			label13.Name = "label13";
			//
			// label3
			//
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			//
			// tabPageTables
			//
			tabPageTables.BackColor = System.Drawing.Color.White;
			tabPageTables.Controls.Add(panelButtonsLinkFeatureClasses);
			tabPageTables.Controls.Add(panel2);
			tabPageTables.Controls.Add(panelHostLinkedTables1);
			tabPageTables.Controls.Add(lineLabel2);
			tabPageTables.Controls.Add(labelTitle1);
			tabPageTables.Controls.Add(lineLabel1);
			tabPageTables.Controls.Add(legendTables);
			resources.ApplyResources(tabPageTables, "tabPageTables");
			tabPageTables.Name = "tabPageTables";
			//
			// panelButtonsLinkFeatureClasses
			//
			resources.ApplyResources(panelButtonsLinkFeatureClasses, "panelButtonsLinkFeatureClasses");
			panelButtonsLinkFeatureClasses.Controls.Add(buttonTableDown);
			panelButtonsLinkFeatureClasses.Controls.Add(buttonDeleteTableEntry);
			panelButtonsLinkFeatureClasses.Controls.Add(buttonEditTableEntry);
			panelButtonsLinkFeatureClasses.Controls.Add(buttonTableUp);
			panelButtonsLinkFeatureClasses.Name = "panelButtonsLinkFeatureClasses";
			//
			// panel2
			//
			resources.ApplyResources(panel2, "panel2");
			panel2.Controls.Add(splitContainer1);
			panel2.Name = "panel2";
			//
			// splitContainer1
			//
			resources.ApplyResources(splitContainer1, "splitContainer1");
			splitContainer1.Name = "splitContainer1";
			//
			// splitContainer1.Panel1
			//
			splitContainer1.Panel1.Controls.Add(listViewSourceTable);
			//
			// splitContainer1.Panel2
			//
			splitContainer1.Panel2.Controls.Add(listViewTargetTable);
			splitContainer1.Panel2.Controls.Add(panel1);
			//
			// listViewSourceTable
			//
			listViewSourceTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderSourceTable });
			resources.ApplyResources(listViewSourceTable, "listViewSourceTable");
			listViewSourceTable.FullRowSelect = true;
			listViewSourceTable.GridLines = true;
			listViewSourceTable.HideSelection = false;
			listViewSourceTable.MultiSelect = false;
			listViewSourceTable.Name = "listViewSourceTable";
			listViewSourceTable.UseCompatibleStateImageBehavior = false;
			listViewSourceTable.View = System.Windows.Forms.View.Details;
			listViewSourceTable.SizeChanged += new System.EventHandler(listViewSourceTable_SizeChanged);
			listViewSourceTable.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewSourceTable_KeyDown);
			//
			// columnHeaderSourceTable
			//
			resources.ApplyResources(columnHeaderSourceTable, "columnHeaderSourceTable");
			//
			// listViewTargetTable
			//
			listViewTargetTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderTargetTable });
			resources.ApplyResources(listViewTargetTable, "listViewTargetTable");
			listViewTargetTable.FullRowSelect = true;
			listViewTargetTable.GridLines = true;
			listViewTargetTable.HideSelection = false;
			listViewTargetTable.MultiSelect = false;
			listViewTargetTable.Name = "listViewTargetTable";
			listViewTargetTable.UseCompatibleStateImageBehavior = false;
			listViewTargetTable.View = System.Windows.Forms.View.Details;
			listViewTargetTable.SizeChanged += new System.EventHandler(listViewTargetTable_SizeChanged);
			listViewTargetTable.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewTargetTable_KeyDown);
			//
			// columnHeaderTargetTable
			//
			resources.ApplyResources(columnHeaderTargetTable, "columnHeaderTargetTable");
			//
			// panel1
			//
			panel1.Controls.Add(buttonAutoLinkTables);
			panel1.Controls.Add(buttonUnlinkTableEntry);
			panel1.Controls.Add(buttonLinkTables);
			panel1.Controls.Add(buttonCloneTable);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			//
			// buttonUnlinkTableEntry
			//
			buttonUnlinkTableEntry.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonUnlinkTableEntry, "buttonUnlinkTableEntry");
			buttonUnlinkTableEntry.Name = "buttonUnlinkTableEntry";
			toolTip1.SetToolTip(buttonUnlinkTableEntry, resources.GetString("buttonUnlinkTableEntry.ToolTip"));
			buttonUnlinkTableEntry.UseVisualStyleBackColor = true;
			buttonUnlinkTableEntry.Click += new System.EventHandler(buttonUnlinkTableEntry_Click);
			//
			// panelHostLinkedTables1
			//
			resources.ApplyResources(panelHostLinkedTables1, "panelHostLinkedTables1");
			panelHostLinkedTables1.Controls.Add(listLinkedTables);
			panelHostLinkedTables1.Name = "panelHostLinkedTables1";
			//
			// lineLabel2
			//
			resources.ApplyResources(lineLabel2, "lineLabel2");
			lineLabel2.LineColor = System.Drawing.Color.Gray;
			lineLabel2.LineWidth = 1F;
			lineLabel2.Name = "lineLabel2";
			lineLabel2.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel2.TextColor = System.Drawing.Color.Blue;
			//
			// labelTitle1
			//
			resources.ApplyResources(labelTitle1, "labelTitle1");
			labelTitle1.Name = "labelTitle1";
			//
			// lineLabel1
			//
			resources.ApplyResources(lineLabel1, "lineLabel1");
			lineLabel1.LineColor = System.Drawing.Color.Gray;
			lineLabel1.LineWidth = 1F;
			lineLabel1.Name = "lineLabel1";
			lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel1.TextColor = System.Drawing.Color.Blue;
			//
			// tabPageDomains
			//
			tabPageDomains.BackColor = System.Drawing.Color.White;
			tabPageDomains.Controls.Add(panelDomainTables);
			tabPageDomains.Controls.Add(lineLabel3);
			tabPageDomains.Controls.Add(panelHostLinkedDomains1);
			tabPageDomains.Controls.Add(lineLabel5);
			tabPageDomains.Controls.Add(buttonUnlinkDomainTableWithId);
			tabPageDomains.Controls.Add(labelTitle3);
			tabPageDomains.Controls.Add(legendDomains);
			resources.ApplyResources(tabPageDomains, "tabPageDomains");
			tabPageDomains.Name = "tabPageDomains";
			//
			// panelDomainTables
			//
			resources.ApplyResources(panelDomainTables, "panelDomainTables");
			panelDomainTables.Controls.Add(splitContainer2);
			panelDomainTables.Name = "panelDomainTables";
			//
			// splitContainer2
			//
			resources.ApplyResources(splitContainer2, "splitContainer2");
			splitContainer2.Name = "splitContainer2";
			//
			// splitContainer2.Panel1
			//
			splitContainer2.Panel1.Controls.Add(listViewSourceDomainTable);
			//
			// splitContainer2.Panel2
			//
			splitContainer2.Panel2.Controls.Add(listViewTargetDomainTable);
			splitContainer2.Panel2.Controls.Add(panel4);
			//
			// listViewSourceDomainTable
			//
			listViewSourceDomainTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderSourceDomainTable });
			resources.ApplyResources(listViewSourceDomainTable, "listViewSourceDomainTable");
			listViewSourceDomainTable.FullRowSelect = true;
			listViewSourceDomainTable.GridLines = true;
			listViewSourceDomainTable.HideSelection = false;
			listViewSourceDomainTable.MultiSelect = false;
			listViewSourceDomainTable.Name = "listViewSourceDomainTable";
			listViewSourceDomainTable.UseCompatibleStateImageBehavior = false;
			listViewSourceDomainTable.View = System.Windows.Forms.View.Details;
			listViewSourceDomainTable.SizeChanged += new System.EventHandler(listViewSourceDomainTable_SizeChanged);
			listViewSourceDomainTable.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewSourceDomainTable_KeyDown);
			//
			// columnHeaderSourceDomainTable
			//
			resources.ApplyResources(columnHeaderSourceDomainTable, "columnHeaderSourceDomainTable");
			//
			// listViewTargetDomainTable
			//
			listViewTargetDomainTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderTargetDomainTable });
			resources.ApplyResources(listViewTargetDomainTable, "listViewTargetDomainTable");
			listViewTargetDomainTable.FullRowSelect = true;
			listViewTargetDomainTable.GridLines = true;
			listViewTargetDomainTable.HideSelection = false;
			listViewTargetDomainTable.MultiSelect = false;
			listViewTargetDomainTable.Name = "listViewTargetDomainTable";
			listViewTargetDomainTable.UseCompatibleStateImageBehavior = false;
			listViewTargetDomainTable.View = System.Windows.Forms.View.Details;
			listViewTargetDomainTable.SizeChanged += new System.EventHandler(listViewTargetDomainTable_SizeChanged);
			listViewTargetDomainTable.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewTargetDomainTable_KeyDown);
			//
			// columnHeaderTargetDomainTable
			//
			resources.ApplyResources(columnHeaderTargetDomainTable, "columnHeaderTargetDomainTable");
			//
			// panel4
			//
			panel4.Controls.Add(buttonCopyDomain);
			panel4.Controls.Add(buttonLinkDomains);
			panel4.Controls.Add(buttonUnLinkDomainTable);
			resources.ApplyResources(panel4, "panel4");
			panel4.Name = "panel4";
			//
			// buttonCopyDomain
			//
			buttonCopyDomain.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonCopyDomain, "buttonCopyDomain");
			buttonCopyDomain.Name = "buttonCopyDomain";
			toolTip1.SetToolTip(buttonCopyDomain, resources.GetString("buttonCopyDomain.ToolTip"));
			buttonCopyDomain.UseVisualStyleBackColor = true;
			buttonCopyDomain.Click += new System.EventHandler(buttonCopyDomain_Click);
			//
			// buttonLinkDomains
			//
			buttonLinkDomains.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonLinkDomains, "buttonLinkDomains");
			buttonLinkDomains.Name = "buttonLinkDomains";
			toolTip1.SetToolTip(buttonLinkDomains, resources.GetString("buttonLinkDomains.ToolTip"));
			buttonLinkDomains.UseVisualStyleBackColor = true;
			buttonLinkDomains.Click += new System.EventHandler(buttonLinkDomains_Click);
			//
			// buttonUnLinkDomainTable
			//
			buttonUnLinkDomainTable.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonUnLinkDomainTable, "buttonUnLinkDomainTable");
			buttonUnLinkDomainTable.Name = "buttonUnLinkDomainTable";
			toolTip1.SetToolTip(buttonUnLinkDomainTable, resources.GetString("buttonUnLinkDomainTable.ToolTip"));
			buttonUnLinkDomainTable.UseVisualStyleBackColor = true;
			buttonUnLinkDomainTable.Click += new System.EventHandler(buttonUnLinkDomainTable_Click);
			//
			// lineLabel3
			//
			resources.ApplyResources(lineLabel3, "lineLabel3");
			lineLabel3.LineColor = System.Drawing.Color.Gray;
			lineLabel3.LineWidth = 1F;
			lineLabel3.Name = "lineLabel3";
			lineLabel3.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel3.TextColor = System.Drawing.Color.Blue;
			//
			// panelHostLinkedDomains1
			//
			resources.ApplyResources(panelHostLinkedDomains1, "panelHostLinkedDomains1");
			panelHostLinkedDomains1.Controls.Add(listLinkedDomainTables);
			panelHostLinkedDomains1.Name = "panelHostLinkedDomains1";
			//
			// listLinkedDomainTables
			//
			listLinkedDomainTables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ColumnTableCompleted, ColumnTableId, ColumnTableSource, ColumnTableTarget });
			listLinkedDomainTables.FullRowSelect = true;
			listLinkedDomainTables.GridLines = true;
			listLinkedDomainTables.HideSelection = false;
			resources.ApplyResources(listLinkedDomainTables, "listLinkedDomainTables");
			listLinkedDomainTables.MultiSelect = false;
			listLinkedDomainTables.Name = "listLinkedDomainTables";
			listLinkedDomainTables.UseCompatibleStateImageBehavior = false;
			listLinkedDomainTables.View = System.Windows.Forms.View.Details;
			listLinkedDomainTables.SizeChanged += new System.EventHandler(listLinkedDomainTables_SizeChanged);
			//
			// ColumnTableCompleted
			//
			resources.ApplyResources(ColumnTableCompleted, "ColumnTableCompleted");
			//
			// ColumnTableId
			//
			resources.ApplyResources(ColumnTableId, "ColumnTableId");
			//
			// ColumnTableSource
			//
			resources.ApplyResources(ColumnTableSource, "ColumnTableSource");
			//
			// ColumnTableTarget
			//
			resources.ApplyResources(ColumnTableTarget, "ColumnTableTarget");
			//
			// lineLabel5
			//
			resources.ApplyResources(lineLabel5, "lineLabel5");
			lineLabel5.LineColor = System.Drawing.Color.Gray;
			lineLabel5.LineWidth = 1F;
			lineLabel5.Name = "lineLabel5";
			lineLabel5.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel5.TextColor = System.Drawing.Color.Blue;
			//
			// buttonUnlinkDomainTableWithId
			//
			resources.ApplyResources(buttonUnlinkDomainTableWithId, "buttonUnlinkDomainTableWithId");
			buttonUnlinkDomainTableWithId.BackColor = System.Drawing.SystemColors.Control;
			buttonUnlinkDomainTableWithId.Name = "buttonUnlinkDomainTableWithId";
			toolTip1.SetToolTip(buttonUnlinkDomainTableWithId, resources.GetString("buttonUnlinkDomainTableWithId.ToolTip"));
			buttonUnlinkDomainTableWithId.UseVisualStyleBackColor = true;
			buttonUnlinkDomainTableWithId.Click += new System.EventHandler(buttonDelete_Click);
			//
			// labelTitle3
			//
			resources.ApplyResources(labelTitle3, "labelTitle3");
			labelTitle3.Name = "labelTitle3";
			//
			// tabPageAttributes
			//
			tabPageAttributes.BackColor = System.Drawing.Color.White;
			tabPageAttributes.Controls.Add(panelButtonsFeatureAttributes);
			tabPageAttributes.Controls.Add(panelLinkAttributes);
			tabPageAttributes.Controls.Add(lineLabel4);
			tabPageAttributes.Controls.Add(panelHostLinkedTables2);
			tabPageAttributes.Controls.Add(lineLabel6);
			tabPageAttributes.Controls.Add(labelTitle2);
			tabPageAttributes.Controls.Add(listLinkedColumns);
			tabPageAttributes.Controls.Add(lineLabel7);
			tabPageAttributes.Controls.Add(legendFeatureAttributes);
			resources.ApplyResources(tabPageAttributes, "tabPageAttributes");
			tabPageAttributes.Name = "tabPageAttributes";
			//
			// panelButtonsFeatureAttributes
			//
			resources.ApplyResources(panelButtonsFeatureAttributes, "panelButtonsFeatureAttributes");
			panelButtonsFeatureAttributes.Controls.Add(buttonColumnDown);
			panelButtonsFeatureAttributes.Controls.Add(buttonDeleteColumnEntry);
			panelButtonsFeatureAttributes.Controls.Add(buttonMappings);
			panelButtonsFeatureAttributes.Controls.Add(buttonColumnUp);
			panelButtonsFeatureAttributes.Controls.Add(buttonEditColumnEntry);
			panelButtonsFeatureAttributes.Name = "panelButtonsFeatureAttributes";
			//
			// panelLinkAttributes
			//
			resources.ApplyResources(panelLinkAttributes, "panelLinkAttributes");
			panelLinkAttributes.Controls.Add(splitContainer3);
			panelLinkAttributes.Name = "panelLinkAttributes";
			//
			// splitContainer3
			//
			resources.ApplyResources(splitContainer3, "splitContainer3");
			splitContainer3.Name = "splitContainer3";
			//
			// splitContainer3.Panel1
			//
			splitContainer3.Panel1.Controls.Add(listViewSourceColumn);
			//
			// splitContainer3.Panel2
			//
			splitContainer3.Panel2.Controls.Add(listViewTargetColumn);
			splitContainer3.Panel2.Controls.Add(panelButtonsLinkFeatureAttributes);
			//
			// listViewSourceColumn
			//
			listViewSourceColumn.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderSourceColumns });
			resources.ApplyResources(listViewSourceColumn, "listViewSourceColumn");
			listViewSourceColumn.FullRowSelect = true;
			listViewSourceColumn.GridLines = true;
			listViewSourceColumn.HideSelection = false;
			listViewSourceColumn.MultiSelect = false;
			listViewSourceColumn.Name = "listViewSourceColumn";
			listViewSourceColumn.UseCompatibleStateImageBehavior = false;
			listViewSourceColumn.View = System.Windows.Forms.View.Details;
			listViewSourceColumn.SizeChanged += new System.EventHandler(listViewSourceColumn_SizeChanged);
			listViewSourceColumn.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewSourceColumn_KeyDown);
			//
			// columnHeaderSourceColumns
			//
			resources.ApplyResources(columnHeaderSourceColumns, "columnHeaderSourceColumns");
			//
			// listViewTargetColumn
			//
			listViewTargetColumn.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderTargetColumns });
			resources.ApplyResources(listViewTargetColumn, "listViewTargetColumn");
			listViewTargetColumn.FullRowSelect = true;
			listViewTargetColumn.GridLines = true;
			listViewTargetColumn.HideSelection = false;
			listViewTargetColumn.MultiSelect = false;
			listViewTargetColumn.Name = "listViewTargetColumn";
			listViewTargetColumn.UseCompatibleStateImageBehavior = false;
			listViewTargetColumn.View = System.Windows.Forms.View.Details;
			listViewTargetColumn.SizeChanged += new System.EventHandler(listViewTargetColumn_SizeChanged);
			listViewTargetColumn.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewTargetColumn_KeyDown);
			//
			// columnHeaderTargetColumns
			//
			resources.ApplyResources(columnHeaderTargetColumns, "columnHeaderTargetColumns");
			//
			// panelButtonsLinkFeatureAttributes
			//
			panelButtonsLinkFeatureAttributes.Controls.Add(buttonUnlinkFeatureAttributesTop);
			panelButtonsLinkFeatureAttributes.Controls.Add(buttonAutoLinkColumns);
			panelButtonsLinkFeatureAttributes.Controls.Add(buttonCloneColumn);
			panelButtonsLinkFeatureAttributes.Controls.Add(buttonLinkColumns);
			panelButtonsLinkFeatureAttributes.Controls.Add(buttonRefreshColumns);
			resources.ApplyResources(panelButtonsLinkFeatureAttributes, "panelButtonsLinkFeatureAttributes");
			panelButtonsLinkFeatureAttributes.Name = "panelButtonsLinkFeatureAttributes";
			//
			// buttonUnlinkFeatureAttributesTop
			//
			buttonUnlinkFeatureAttributesTop.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonUnlinkFeatureAttributesTop, "buttonUnlinkFeatureAttributesTop");
			buttonUnlinkFeatureAttributesTop.Name = "buttonUnlinkFeatureAttributesTop";
			toolTip1.SetToolTip(buttonUnlinkFeatureAttributesTop, resources.GetString("buttonUnlinkFeatureAttributesTop.ToolTip"));
			buttonUnlinkFeatureAttributesTop.UseVisualStyleBackColor = true;
			buttonUnlinkFeatureAttributesTop.Click += new System.EventHandler(buttonUnlinkFeatureAttributesTop_Click);
			//
			// lineLabel4
			//
			resources.ApplyResources(lineLabel4, "lineLabel4");
			lineLabel4.LineColor = System.Drawing.Color.Gray;
			lineLabel4.LineWidth = 1F;
			lineLabel4.Name = "lineLabel4";
			lineLabel4.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel4.TextColor = System.Drawing.Color.Blue;
			//
			// panelHostLinkedTables2
			//
			resources.ApplyResources(panelHostLinkedTables2, "panelHostLinkedTables2");
			panelHostLinkedTables2.Name = "panelHostLinkedTables2";
			//
			// lineLabel6
			//
			resources.ApplyResources(lineLabel6, "lineLabel6");
			lineLabel6.LineColor = System.Drawing.Color.Gray;
			lineLabel6.LineWidth = 1F;
			lineLabel6.Name = "lineLabel6";
			lineLabel6.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel6.TextColor = System.Drawing.Color.Blue;
			//
			// labelTitle2
			//
			resources.ApplyResources(labelTitle2, "labelTitle2");
			labelTitle2.Name = "labelTitle2";
			//
			// lineLabel7
			//
			resources.ApplyResources(lineLabel7, "lineLabel7");
			lineLabel7.LineColor = System.Drawing.Color.Gray;
			lineLabel7.LineWidth = 1F;
			lineLabel7.Name = "lineLabel7";
			lineLabel7.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel7.TextColor = System.Drawing.Color.Blue;
			//
			// tabPageDomainValues
			//
			tabPageDomainValues.BackColor = System.Drawing.Color.White;
			tabPageDomainValues.Controls.Add(legendDomainValues);
			tabPageDomainValues.Controls.Add(panelButtonsDomainValues);
			tabPageDomainValues.Controls.Add(panelLinkDomainValues);
			tabPageDomainValues.Controls.Add(buttonDomainSettings);
			tabPageDomainValues.Controls.Add(lineLabel8);
			tabPageDomainValues.Controls.Add(lineLabel10);
			tabPageDomainValues.Controls.Add(lineLabel9);
			tabPageDomainValues.Controls.Add(panelHostLinkedDomains2);
			tabPageDomainValues.Controls.Add(listLinkedDomainValues);
			tabPageDomainValues.Controls.Add(labelTitle4);
			resources.ApplyResources(tabPageDomainValues, "tabPageDomainValues");
			tabPageDomainValues.Name = "tabPageDomainValues";
			//
			// panelButtonsDomainValues
			//
			resources.ApplyResources(panelButtonsDomainValues, "panelButtonsDomainValues");
			panelButtonsDomainValues.Controls.Add(buttonItemUp);
			panelButtonsDomainValues.Controls.Add(buttonUnlinkDomainValuesBottom);
			panelButtonsDomainValues.Controls.Add(buttonItemDown);
			panelButtonsDomainValues.Name = "panelButtonsDomainValues";
			//
			// buttonItemUp
			//
			buttonItemUp.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonItemUp, "buttonItemUp");
			buttonItemUp.Name = "buttonItemUp";
			toolTip1.SetToolTip(buttonItemUp, resources.GetString("buttonItemUp.ToolTip"));
			buttonItemUp.UseVisualStyleBackColor = true;
			//
			// buttonUnlinkDomainValuesBottom
			//
			buttonUnlinkDomainValuesBottom.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonUnlinkDomainValuesBottom, "buttonUnlinkDomainValuesBottom");
			buttonUnlinkDomainValuesBottom.Name = "buttonUnlinkDomainValuesBottom";
			toolTip1.SetToolTip(buttonUnlinkDomainValuesBottom, resources.GetString("buttonUnlinkDomainValuesBottom.ToolTip"));
			buttonUnlinkDomainValuesBottom.UseVisualStyleBackColor = true;
			buttonUnlinkDomainValuesBottom.Click += new System.EventHandler(buttonUnlinkDomainValuesBottom_Click);
			//
			// buttonItemDown
			//
			buttonItemDown.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonItemDown, "buttonItemDown");
			buttonItemDown.Name = "buttonItemDown";
			toolTip1.SetToolTip(buttonItemDown, resources.GetString("buttonItemDown.ToolTip"));
			buttonItemDown.UseVisualStyleBackColor = true;
			//
			// panelLinkDomainValues
			//
			resources.ApplyResources(panelLinkDomainValues, "panelLinkDomainValues");
			panelLinkDomainValues.Controls.Add(splitContainer4);
			panelLinkDomainValues.Name = "panelLinkDomainValues";
			//
			// splitContainer4
			//
			resources.ApplyResources(splitContainer4, "splitContainer4");
			splitContainer4.Name = "splitContainer4";
			//
			// splitContainer4.Panel1
			//
			splitContainer4.Panel1.Controls.Add(listViewSourceDomainItem);
			//
			// splitContainer4.Panel2
			//
			splitContainer4.Panel2.Controls.Add(listViewTargetDomainItem);
			splitContainer4.Panel2.Controls.Add(panelButtonsDomainValuesLink);
			//
			// listViewSourceDomainItem
			//
			listViewSourceDomainItem.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderSourceDomainItem });
			resources.ApplyResources(listViewSourceDomainItem, "listViewSourceDomainItem");
			listViewSourceDomainItem.FullRowSelect = true;
			listViewSourceDomainItem.GridLines = true;
			listViewSourceDomainItem.HideSelection = false;
			listViewSourceDomainItem.MultiSelect = false;
			listViewSourceDomainItem.Name = "listViewSourceDomainItem";
			listViewSourceDomainItem.UseCompatibleStateImageBehavior = false;
			listViewSourceDomainItem.View = System.Windows.Forms.View.Details;
			listViewSourceDomainItem.SizeChanged += new System.EventHandler(listViewSourceDomainItem_SizeChanged);
			listViewSourceDomainItem.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewSourceDomainItem_KeyDown);
			//
			// columnHeaderSourceDomainItem
			//
			resources.ApplyResources(columnHeaderSourceDomainItem, "columnHeaderSourceDomainItem");
			//
			// listViewTargetDomainItem
			//
			listViewTargetDomainItem.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderTargetDomainItem });
			resources.ApplyResources(listViewTargetDomainItem, "listViewTargetDomainItem");
			listViewTargetDomainItem.FullRowSelect = true;
			listViewTargetDomainItem.GridLines = true;
			listViewTargetDomainItem.HideSelection = false;
			listViewTargetDomainItem.MultiSelect = false;
			listViewTargetDomainItem.Name = "listViewTargetDomainItem";
			listViewTargetDomainItem.UseCompatibleStateImageBehavior = false;
			listViewTargetDomainItem.View = System.Windows.Forms.View.Details;
			listViewTargetDomainItem.SizeChanged += new System.EventHandler(listViewTargetDomainItem_SizeChanged);
			listViewTargetDomainItem.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewTargetDomainItem_KeyDown);
			//
			// columnHeaderTargetDomainItem
			//
			resources.ApplyResources(columnHeaderTargetDomainItem, "columnHeaderTargetDomainItem");
			//
			// panelButtonsDomainValuesLink
			//
			panelButtonsDomainValuesLink.Controls.Add(buttonUnlinkDomainValuesTop);
			panelButtonsDomainValuesLink.Controls.Add(buttonLinkDomainValues);
			panelButtonsDomainValuesLink.Controls.Add(buttonAutoLinkDomanValues);
			panelButtonsDomainValuesLink.Controls.Add(buttonCopyItem);
			resources.ApplyResources(panelButtonsDomainValuesLink, "panelButtonsDomainValuesLink");
			panelButtonsDomainValuesLink.Name = "panelButtonsDomainValuesLink";
			//
			// buttonUnlinkDomainValuesTop
			//
			buttonUnlinkDomainValuesTop.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonUnlinkDomainValuesTop, "buttonUnlinkDomainValuesTop");
			buttonUnlinkDomainValuesTop.Name = "buttonUnlinkDomainValuesTop";
			toolTip1.SetToolTip(buttonUnlinkDomainValuesTop, resources.GetString("buttonUnlinkDomainValuesTop.ToolTip"));
			buttonUnlinkDomainValuesTop.UseVisualStyleBackColor = true;
			buttonUnlinkDomainValuesTop.Click += new System.EventHandler(buttonUnlinkDomainValuesTop_Click);
			//
			// buttonLinkDomainValues
			//
			buttonLinkDomainValues.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonLinkDomainValues, "buttonLinkDomainValues");
			buttonLinkDomainValues.Name = "buttonLinkDomainValues";
			toolTip1.SetToolTip(buttonLinkDomainValues, resources.GetString("buttonLinkDomainValues.ToolTip"));
			buttonLinkDomainValues.UseVisualStyleBackColor = true;
			buttonLinkDomainValues.Click += new System.EventHandler(buttonLinkDomainValues_Click);
			//
			// buttonAutoLinkDomanValues
			//
			buttonAutoLinkDomanValues.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonAutoLinkDomanValues, "buttonAutoLinkDomanValues");
			buttonAutoLinkDomanValues.Name = "buttonAutoLinkDomanValues";
			toolTip1.SetToolTip(buttonAutoLinkDomanValues, resources.GetString("buttonAutoLinkDomanValues.ToolTip"));
			buttonAutoLinkDomanValues.UseVisualStyleBackColor = true;
			buttonAutoLinkDomanValues.Click += new System.EventHandler(buttonAutoLinkDomanValues_Click);
			//
			// buttonCopyItem
			//
			buttonCopyItem.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(buttonCopyItem, "buttonCopyItem");
			buttonCopyItem.Name = "buttonCopyItem";
			toolTip1.SetToolTip(buttonCopyItem, resources.GetString("buttonCopyItem.ToolTip"));
			buttonCopyItem.UseVisualStyleBackColor = true;
			//
			// buttonDomainSettings
			//
			resources.ApplyResources(buttonDomainSettings, "buttonDomainSettings");
			buttonDomainSettings.BackColor = System.Drawing.SystemColors.Control;
			buttonDomainSettings.Name = "buttonDomainSettings";
			toolTip1.SetToolTip(buttonDomainSettings, resources.GetString("buttonDomainSettings.ToolTip"));
			buttonDomainSettings.UseVisualStyleBackColor = true;
			buttonDomainSettings.Click += new System.EventHandler(buttonDomainSettings_Click);
			//
			// lineLabel8
			//
			resources.ApplyResources(lineLabel8, "lineLabel8");
			lineLabel8.LineColor = System.Drawing.Color.Gray;
			lineLabel8.LineWidth = 1F;
			lineLabel8.Name = "lineLabel8";
			lineLabel8.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel8.TextColor = System.Drawing.Color.Blue;
			//
			// lineLabel10
			//
			resources.ApplyResources(lineLabel10, "lineLabel10");
			lineLabel10.LineColor = System.Drawing.Color.Gray;
			lineLabel10.LineWidth = 1F;
			lineLabel10.Name = "lineLabel10";
			lineLabel10.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel10.TextColor = System.Drawing.Color.Blue;
			//
			// lineLabel9
			//
			resources.ApplyResources(lineLabel9, "lineLabel9");
			lineLabel9.LineColor = System.Drawing.Color.Gray;
			lineLabel9.LineWidth = 1F;
			lineLabel9.Name = "lineLabel9";
			lineLabel9.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			lineLabel9.TextColor = System.Drawing.Color.Blue;
			//
			// panelHostLinkedDomains2
			//
			resources.ApplyResources(panelHostLinkedDomains2, "panelHostLinkedDomains2");
			panelHostLinkedDomains2.Name = "panelHostLinkedDomains2";
			//
			// listLinkedDomainValues
			//
			resources.ApplyResources(listLinkedDomainValues, "listLinkedDomainValues");
			listLinkedDomainValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnItemId, columnItemOld, columnItemNew });
			listLinkedDomainValues.FullRowSelect = true;
			listLinkedDomainValues.GridLines = true;
			listLinkedDomainValues.HideSelection = false;
			listLinkedDomainValues.MultiSelect = false;
			listLinkedDomainValues.Name = "listLinkedDomainValues";
			listLinkedDomainValues.UseCompatibleStateImageBehavior = false;
			listLinkedDomainValues.View = System.Windows.Forms.View.Details;
			listLinkedDomainValues.SizeChanged += new System.EventHandler(listLinkedDomainValues_SizeChanged);
			//
			// columnItemId
			//
			resources.ApplyResources(columnItemId, "columnItemId");
			//
			// columnItemOld
			//
			resources.ApplyResources(columnItemOld, "columnItemOld");
			//
			// columnItemNew
			//
			resources.ApplyResources(columnItemNew, "columnItemNew");
			//
			// labelTitle4
			//
			resources.ApplyResources(labelTitle4, "labelTitle4");
			labelTitle4.Name = "labelTitle4";
			//
			// panelBottom
			//
			panelBottom.Controls.Add(lineLabel11);
			panelBottom.Controls.Add(progressBar1);
			panelBottom.Controls.Add(buttonHelp);
			panelBottom.Controls.Add(buttonImportXML);
			panelBottom.Controls.Add(buttonExportXML);
			panelBottom.Controls.Add(buttonAdvancedSettings);
			panelBottom.Controls.Add(labelStatus);
			panelBottom.Controls.Add(buttonClose);
			resources.ApplyResources(panelBottom, "panelBottom");
			panelBottom.Name = "panelBottom";
			//
			// lineLabel11
			//
			lineLabel11.LineColor = System.Drawing.Color.Gray;
			lineLabel11.LineWidth = 1F;
			resources.ApplyResources(lineLabel11, "lineLabel11");
			lineLabel11.Name = "lineLabel11";
			lineLabel11.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Vertical;
			lineLabel11.TextColor = System.Drawing.SystemColors.ControlText;
			//
			// progressBar1
			//
			resources.ApplyResources(progressBar1, "progressBar1");
			progressBar1.BackColor = System.Drawing.SystemColors.Control;
			progressBar1.Name = "progressBar1";
			progressBar1.Click += new System.EventHandler(progressBar1_Click);
			//
			// buttonHelp
			//
			resources.ApplyResources(buttonHelp, "buttonHelp");
			buttonHelp.Name = "buttonHelp";
			buttonHelp.UseVisualStyleBackColor = true;
			buttonHelp.Click += new System.EventHandler(buttonHelp_Click);
			//
			// buttonImportXML
			//
			resources.ApplyResources(buttonImportXML, "buttonImportXML");
			buttonImportXML.Name = "buttonImportXML";
			toolTip1.SetToolTip(buttonImportXML, resources.GetString("buttonImportXML.ToolTip"));
			buttonImportXML.UseVisualStyleBackColor = true;
			buttonImportXML.Click += new System.EventHandler(buttonImportXML_Click);
			//
			// buttonExportXML
			//
			resources.ApplyResources(buttonExportXML, "buttonExportXML");
			buttonExportXML.Name = "buttonExportXML";
			toolTip1.SetToolTip(buttonExportXML, resources.GetString("buttonExportXML.ToolTip"));
			buttonExportXML.Click += new System.EventHandler(buttonExportXML_Click);
			//
			// buttonAdvancedSettings
			//
			resources.ApplyResources(buttonAdvancedSettings, "buttonAdvancedSettings");
			buttonAdvancedSettings.Name = "buttonAdvancedSettings";
			buttonAdvancedSettings.UseVisualStyleBackColor = true;
			buttonAdvancedSettings.Click += new System.EventHandler(buttonAdvancedSettings_Click);
			//
			// labelStatus
			//
			resources.ApplyResources(labelStatus, "labelStatus");
			labelStatus.Name = "labelStatus";
			//
			// contextMenuStripAdvancedSettings
			//
			contextMenuStripAdvancedSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { preSQLsToolStripMenuItem1, postSQLsToolStripMenuItem1, placeholderToolStripMenuItem });
			contextMenuStripAdvancedSettings.Name = "contextMenuStripAdvancedSettings";
			resources.ApplyResources(contextMenuStripAdvancedSettings, "contextMenuStripAdvancedSettings");
			//
			// preSQLsToolStripMenuItem1
			//
			preSQLsToolStripMenuItem1.Name = "preSQLsToolStripMenuItem1";
			resources.ApplyResources(preSQLsToolStripMenuItem1, "preSQLsToolStripMenuItem1");
			preSQLsToolStripMenuItem1.Click += new System.EventHandler(preSQLsToolStripMenuItem_Click);
			//
			// postSQLsToolStripMenuItem1
			//
			postSQLsToolStripMenuItem1.Name = "postSQLsToolStripMenuItem1";
			resources.ApplyResources(postSQLsToolStripMenuItem1, "postSQLsToolStripMenuItem1");
			postSQLsToolStripMenuItem1.Click += new System.EventHandler(postSQLsToolStripMenuItem_Click);
			//
			// placeholderToolStripMenuItem
			//
			placeholderToolStripMenuItem.Name = "placeholderToolStripMenuItem";
			resources.ApplyResources(placeholderToolStripMenuItem, "placeholderToolStripMenuItem");
			placeholderToolStripMenuItem.Click += new System.EventHandler(parametersToolStripMenuItem_Click);
			//
			// errorProvider1
			//
			errorProvider1.ContainerControl = this;
			//
			// panel3
			//
			resources.ApplyResources(panel3, "panel3");
			panel3.Name = "panel3";
			//
			// panel5
			//
			resources.ApplyResources(panel5, "panel5");
			panel5.Name = "panel5";
			//
			// panel6
			//
			resources.ApplyResources(panel6, "panel6");
			panel6.Name = "panel6";
			//
			// panel7
			//
			resources.ApplyResources(panel7, "panel7");
			panel7.Name = "panel7";
			//
			// legendTables
			//
			resources.ApplyResources(legendTables, "legendTables");
			legendTables.Name = "legendTables";
			//
			// legendDomains
			//
			resources.ApplyResources(legendDomains, "legendDomains");
			legendDomains.Name = "legendDomains";
			//
			// legendFeatureAttributes
			//
			resources.ApplyResources(legendFeatureAttributes, "legendFeatureAttributes");
			legendFeatureAttributes.Name = "legendFeatureAttributes";
			//
			// legendDomainValues
			//
			resources.ApplyResources(legendDomainValues, "legendDomainValues");
			legendDomainValues.Name = "legendDomainValues";
			//
			// $this
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(tabControlMain);
			this.Controls.Add(panel7);
			this.Controls.Add(panel6);
			this.Controls.Add(panel5);
			this.Controls.Add(panel3);
			this.Controls.Add(panelBottom);
			this.KeyPreview = true;
			this.Name = "Configuration";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Configuration_FormClosing);
			this.Load += new System.EventHandler(Configuration_Load);
			this.Shown += new System.EventHandler(Configuration_Shown);
			this.ResizeEnd += new System.EventHandler(Configuration_ResizeEnd);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(Configuration_KeyDown);
			tabControlMain.ResumeLayout(false);
			tabPagOverview.ResumeLayout(false);
			panelOverview.ResumeLayout(false);
			panelOverview.PerformLayout();
			tabPageTables.ResumeLayout(false);
			panelButtonsLinkFeatureClasses.ResumeLayout(false);
			panel2.ResumeLayout(false);
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.ResumeLayout(false);
			panel1.ResumeLayout(false);
			panelHostLinkedTables1.ResumeLayout(false);
			tabPageDomains.ResumeLayout(false);
			panelDomainTables.ResumeLayout(false);
			splitContainer2.Panel1.ResumeLayout(false);
			splitContainer2.Panel2.ResumeLayout(false);
			splitContainer2.ResumeLayout(false);
			panel4.ResumeLayout(false);
			panelHostLinkedDomains1.ResumeLayout(false);
			tabPageAttributes.ResumeLayout(false);
			panelButtonsFeatureAttributes.ResumeLayout(false);
			panelLinkAttributes.ResumeLayout(false);
			splitContainer3.Panel1.ResumeLayout(false);
			splitContainer3.Panel2.ResumeLayout(false);
			splitContainer3.ResumeLayout(false);
			panelButtonsLinkFeatureAttributes.ResumeLayout(false);
			tabPageDomainValues.ResumeLayout(false);
			panelButtonsDomainValues.ResumeLayout(false);
			panelLinkDomainValues.ResumeLayout(false);
			splitContainer4.Panel1.ResumeLayout(false);
			splitContainer4.Panel2.ResumeLayout(false);
			splitContainer4.ResumeLayout(false);
			panelButtonsDomainValuesLink.ResumeLayout(false);
			panelBottom.ResumeLayout(false);
			panelBottom.PerformLayout();
			contextMenuStripAdvancedSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
			ResumeLayout(false);
		}

	}
}
