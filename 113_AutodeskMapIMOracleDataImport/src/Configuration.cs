/*
 * Edits one migration mapping definition between a source connection and the target document, with
 * tabs for tables, feature attributes, domains, domain values and an overview. The constructor
 * stores the manager and config item, prepares an AnalyseTables helper over the source connection,
 * sets up drag and drop, captions, bindings, legends and status, and checks the mapping table for
 * incomplete rows first. The heavier work waits for the Shown event, where AnalyseTables.Init runs
 * before RefreshTables. Dragging an item from one list onto its paired list only selects items,
 * then calls the matching link button handler, so a drop and a button click end in the same
 * LinkTables call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.OracleDataImport.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TabControl = System.Windows.Forms.TabControl;
using TabPage = System.Windows.Forms.TabPage;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.OracleDataImport
{
	internal partial class Configuration : DocumentForm
	{
		private ArrayList _LinkedSourceTables = new ArrayList();
		private ArrayList _LinkedTargetTables = new ArrayList();
		private ConnectionTools _SourceConnectionTools;

		private bool _LoadingState;
		private AnalyseTables _AnalyseTables;
		/// <summary>
		/// Starts as true but is always overwritten in the constructor with whether the source
		/// connection has a TB_RELATIONS object.
		/// </summary>
		private readonly bool _TbRelationExists = true;

		private TBConnection _SourceTBConnection;

		/// <summary>
		/// Copied from the config item and concatenated into SQL filters such as the
		/// COMPLETE_DEFINED check in the constructor.
		/// </summary>
		private readonly long _ConfigId;
		private readonly ConfigItem _configItem;
		private readonly MigrationManager _manager;
		/// <summary>
		/// Names of every other mapping definition in TB_MIG_CONFIG; the current item's name is
		/// left out when the list is built.
		/// </summary>
		private List<string> _ConfigNames = new List<string>();
		/// <summary>
		/// The list view that received the last mouse-down, which ListBoxDragDrop treats as the
		/// drag source.
		/// </summary>
		private ListView _DragListBox;

		private string _StateText = "";
		private long _StateIndex;
		private long _StateMax;

		private string _SourceTableName = "";
		private string _TargetTableName = "";
		private Hashtable _SourceItemsList = new Hashtable();
		private Hashtable _TargetItemsList = new Hashtable();
		private DataType _SourceKeyType = DataType.String;
		private DataType _TargetKeyType = DataType.String;

		private Document _TargetDocument;
		private bool _LoadingState2;
		private List<KeyValueItem> _DomainMappingList = new List<KeyValueItem>();
		private DomainSettingsForm _DomainSettingsForm;

		private IContainer components;
		private Button buttonLinkTables;
		private Button buttonLinkColumns;
		private ListView listLinkedTables;
		private ColumnHeader ColumnSourceTable;
		private ColumnHeader ColumnTargetTable;
		private Button buttonTableUp;
		private Button buttonTableDown;
		private ListView listLinkedColumns;
		private ColumnHeader ColumnSourceColumn;
		private ColumnHeader ColumnTargetColumn;
		private Button buttonDeleteTableEntry;
		private Button buttonDeleteColumnEntry;
		private Button buttonColumnDown;
		private Button buttonColumnUp;
		private Button buttonEditTableEntry;
		private Button buttonEditColumnEntry;
		private Button buttonClose;
		private ColumnHeader ColumnProperties;
		private Button buttonMappings;
		private ColumnHeader ColumnRel;
		private Button buttonAutoLinkTables;
		private Button buttonAutoLinkColumns;
		private Button buttonCloneColumn;
		private Button buttonRefreshColumns;
		private Button buttonCloneTable;
		private TabControl tabControlMain;
		private TabPage tabPageTables;
		private TabPage tabPageAttributes;
		private Panel panelBottom;
		private LineLabel lineLabel1;
		private ProgressBar progressBar1;
		private Label labelStatus;
		private LineLabel lineLabel2;
		private Label labelTitle1;
		private Label label13;
		private TextBox textBoxMappingName;
		private Label labelTitle2;
		private TabPage tabPageDomains;
		private TabPage tabPageDomainValues;
		private LineLabel lineLabel4;
		private LineLabel lineLabel7;
		private LineLabel lineLabel6;
		private Button buttonAdvancedSettings;
		private ContextMenuStrip contextMenuStripAdvancedSettings;
		private ToolStripMenuItem preSQLsToolStripMenuItem1;
		private ToolStripMenuItem postSQLsToolStripMenuItem1;
		private ToolStripMenuItem placeholderToolStripMenuItem;
		private ListView listViewSourceTable;
		private ColumnHeader columnHeaderSourceTable;
		private ListView listViewTargetTable;
		private ColumnHeader columnHeaderTargetTable;
		private ErrorProvider errorProvider1;
		private Button buttonHelp;
		private Button buttonImportXML;
		private Button buttonExportXML;
		private Label labelTitle3;
		private Label labelTitle4;
		private Panel panelHostLinkedTables1;
		private Panel panelHostLinkedTables2;
		private ListView listViewTargetColumn;
		private ListView listViewSourceColumn;
		private ColumnHeader columnHeaderTargetColumns;
		private ColumnHeader columnHeaderSourceColumns;
		private Button buttonUnlinkDomainTableWithId;
		private ListView listLinkedDomainTables;
		private ColumnHeader ColumnTableId;
		private ColumnHeader ColumnTableSource;
		private ColumnHeader ColumnTableTarget;
		private Button buttonLinkDomains;
		private Button buttonCopyItem;
		private Button buttonAutoLinkDomanValues;
		private Button buttonItemDown;
		private Button buttonItemUp;
		private Button buttonUnlinkDomainValuesBottom;
		private Button buttonLinkDomainValues;
		private ListView listLinkedDomainValues;
		private ColumnHeader columnItemId;
		private ColumnHeader columnItemOld;
		private ColumnHeader columnItemNew;
		private LineLabel lineLabel5;
		private LineLabel lineLabel3;
		private Panel panelHostLinkedDomains1;
		private Panel panelHostLinkedDomains2;
		private LineLabel lineLabel10;
		private LineLabel lineLabel9;
		private LineLabel lineLabel8;
		private ListView listViewSourceDomainTable;
		private ListView listViewTargetDomainTable;
		private ColumnHeader columnHeaderTargetDomainTable;
		private ColumnHeader columnHeaderSourceDomainTable;
		private ListView listViewTargetDomainItem;
		private ColumnHeader columnHeaderTargetDomainItem;
		private ListView listViewSourceDomainItem;
		private ColumnHeader columnHeaderSourceDomainItem;
		private TabPage tabPagOverview;
		private Label label7;
		private LineLabel lineLabel17;
		private LineLabel lineLabel16;
		private Button buttonViewDomainValues;
		private Button buttonViewAttributes;
		private Button buttonViewDomains;
		private Label labelStatusDomainValues;
		private Label label15;
		private Label labelStatusAttributes;
		private Label label12;
		private Label labelStatusDomains;
		private Label label10;
		private Button buttonViewFeatureClasses;
		private Label labelStatusFeatureClasses;
		private Label label8;
		private Label label2;
		private Label label1;
		private Label label11;
		private Label label9;
		private Button buttonViewPlaceholder;
		private Label labelStatusPlaceholder;
		private Label label17;
		private Button buttonViewPostSQL;
		private Label labelStatusPostSql;
		private Label label18;
		private Label labelStatusPreSql;
		private Label label16;
		private Button buttonViewPreSql;
		private Label label14;
		private Button buttonDomainSettings;
		private Label labelCreatedFrom;
		private Label label3;
		private LegendControl legendTables;
		private LegendControl legendDomains;
		private LegendControl legendFeatureAttributes;
		private LegendControl legendDomainValues;
		private ToolTip toolTip1;
		private ColumnHeader ColumnPriority;
		private Button buttonUnlinkTableEntry;
		private Button buttonCopyDomain;
		private Button buttonUnLinkDomainTable;
		private ColumnHeader ColumnCompleted;
		private Button buttonUnlinkDomainValuesTop;
		private ColumnHeader ColumnTableCompleted;
		private Button buttonUnlinkFeatureAttributesTop;
		private ColumnHeader columnAttributesPriority;
		private LineLabel lineLabel11;
		private Panel panel2;
		private SplitContainer splitContainer1;
		private Panel panel1;
		private Panel panelDomainTables;
		private SplitContainer splitContainer2;
		private Panel panel4;
		private Panel panelButtonsLinkFeatureAttributes;
		private Panel panelLinkAttributes;
		private SplitContainer splitContainer3;
		private Panel panelLinkDomainValues;
		private SplitContainer splitContainer4;
		private Panel panelButtonsDomainValuesLink;
		private Panel panelButtonsLinkFeatureClasses;
		private Panel panelButtonsDomainValues;
		private Panel panelButtonsFeatureAttributes;
		private Panel panel7;
		private Panel panel6;
		private Panel panel5;
		private Panel panel3;
		private Panel panelOverview;
		private Label labelTransformGeometriesNotice;
		private CheckBox checkBoxTransformGeometries;

		/// <summary>
		/// The base form gets the manager's target document, so Document, Document.Connection and
		/// TargetConnectionTools all refer to the target side, while the source side comes from the
		/// manager.
		/// </summary>
		public Configuration(MigrationManager manager, ConfigItem configItem, bool newItem)
			: base(manager.TargetDocument)
		{
			InitializeComponent();
			// Runs after InitializeComponent because errorProvider1 must already exist when it is
			// passed by ref.
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

			InitButtonImages();

			_manager = manager;
			_configItem = configItem;
			_ConfigId = configItem.Id;

			_SourceConnectionTools = manager.SourceConnectionTools;

			// Only constructed here; its Init call is deferred to Configuration_Shown.
			_AnalyseTables = new AnalyseTables(_SourceConnectionTools, this);

			// Counts this config's rows in TB_MIG_MAPPING_TABLE whose COMPLETE_DEFINED is null;
			// one or more such rows triggers FindMissingDefinitions before the form is shown.
			if (base.Document.ConnectionTools.LngValue("select count(*) from TB_MIG_MAPPING_TABLE where CONFIG_ID=" + _ConfigId + " and COMPLETE_DEFINED is null") > 0)
			{
				FindMissingDefinitions();
			}

			_TbRelationExists = _SourceConnectionTools.ObjectExists("TB_RELATIONS");

			InitDragDrop();
			Connection source = _SourceConnectionTools.Connection;
			Connection target = Document.Connection;
			// Captions embed each connection's short connection string; they must be set before
			// the copies into the linked-list column headers further down.
			columnHeaderSourceTable.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.SourceTablesForXY, source.Identifier.ShortConnectionString);
			columnHeaderTargetTable.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.FinalTablesForXY, target.Identifier.ShortConnectionString);
			columnHeaderSourceColumns.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.SourceColumnsForXY, source.Identifier.ShortConnectionString);
			columnHeaderTargetColumns.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.TargetColumnsForXY, target.Identifier.ShortConnectionString);
			columnHeaderSourceDomainTable.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.SourceDomainsForXY, source.Identifier.ShortConnectionString);
			columnHeaderTargetDomainTable.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.TargetDomainsForXY, target.Identifier.ShortConnectionString);
			columnHeaderSourceDomainItem.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.SourceDomainValuesForXY, source.Identifier.ShortConnectionString);
			columnHeaderTargetDomainItem.Text = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources.TargetDomainValuesForXY, target.Identifier.ShortConnectionString);
			columnItemOld.Text = columnHeaderSourceDomainItem.Text;
			columnItemNew.Text = columnHeaderTargetDomainItem.Text;
			ColumnSourceTable.Text = columnHeaderSourceTable.Text;
			ColumnTargetTable.Text = columnHeaderTargetTable.Text;
			ColumnSourceColumn.Text = columnHeaderSourceColumns.Text;
			ColumnTargetColumn.Text = columnHeaderTargetColumns.Text;
			// Every list view shares the one ImageList of legendTables, including the domain,
			// domain value and column lists that have their own legend controls.
			listLinkedTables.SmallImageList = legendTables.ImageList;
			listViewSourceTable.SmallImageList = legendTables.ImageList;
			listViewTargetTable.SmallImageList = legendTables.ImageList;

			listViewTargetDomainTable.SmallImageList = legendTables.ImageList;
			listViewSourceDomainTable.SmallImageList = legendTables.ImageList;
			listLinkedDomainTables.SmallImageList = legendTables.ImageList;
			listViewSourceDomainItem.SmallImageList = legendTables.ImageList;
			listViewTargetDomainItem.SmallImageList = legendTables.ImageList;

			listViewSourceColumn.SmallImageList = legendTables.ImageList;
			listViewTargetColumn.SmallImageList = legendTables.ImageList;

			// Two-way binding, so editing the text box changes _configItem.Name, which
			// LoadConfignames compares against.
			textBoxMappingName.DataBindings.Add("Text", _configItem, "Name");
			labelCreatedFrom.Text = configItem.CreatedFrom;
			// An empty CreatedFrom shows the blank-definition text instead of an empty label.
			if (labelCreatedFrom.Text.Length == 0)
			{
				labelCreatedFrom.Text = Autodesk.Map.IM.OracleDataImport.Properties.Resources.BlankMappingDefinition;
			}

			checkBoxTransformGeometries.DataBindings.Add("Checked", _configItem, "IsTransformGeometries");
			// The notice label's visibility follows the checkbox, which is itself bound to
			// IsTransformGeometries, so the flag, the checkbox and the notice stay in step.
			labelTransformGeometriesNotice.DataBindings.Add("Visible", checkBoxTransformGeometries, "Checked");

			if (newItem)
			{
				Text = Autodesk.Map.IM.OracleDataImport.Properties.Resources.CreateNewMapingDef;
			}
			else
			{
				Text = Autodesk.Map.IM.OracleDataImport.Properties.Resources.EditMappingDefinition;
			}

			listLinkedTables.Dock = DockStyle.Fill;
			listLinkedDomainTables.Dock = DockStyle.Fill;

			InitDomainMapping(Document);
			InitLegends();

			RefreshStatus();

			// Runs after the name binding, so the current item's name as loaded is the one left
			// out of the list.
			LoadConfignames();
			// labelStatus starts empty once all setup calls above have run.
			labelStatus.Text = "";
		}

		/// <summary>
		/// Rebuilds _ConfigNames from TB_MIG_CONFIG on the target connection, skipping any row
		/// equal to the current name; for rows "A", "B", "B" with current name "A" the list becomes
		/// "B", "B", since duplicates are kept.
		/// </summary>
		private void LoadConfignames()
		{
			_ConfigNames.Clear();
			RecordReader rr = new RecordReader(TargetConnection);
			rr.Open("select name from TB_MIG_CONFIG");
			while (rr.Read())
			{
				String name = rr.StrValue("name");
				if (_configItem.Name != name)
				{
					_ConfigNames.Add(name);
				}
			}
			rr.Close();
		}

		/// <summary>
		/// The tables legend shows five states, the feature attributes legend three, and the domain
		/// and domain value legends two each.
		/// </summary>
		private void InitLegends()
		{
			legendTables.Add(ItemState.Linked);
			legendTables.Add(ItemState.NotLinked);
			legendTables.Add(ItemState.EmptyNotLinked);
			legendTables.Add(ItemState.NotActive);
			legendTables.Add(ItemState.View);

			legendDomains.Add(ItemState.Linked);
			legendDomains.Add(ItemState.NotLinked);

			legendFeatureAttributes.Add(ItemState.Linked);
			legendFeatureAttributes.Add(ItemState.NotLinked);
			legendFeatureAttributes.Add(ItemState.EmptyNotLinked);

			legendDomainValues.Add(ItemState.Linked);
			legendDomainValues.Add(ItemState.NotLinked);
		}

		private void Configuration_Load(object sender, EventArgs e)
		{
			Icon = ImageResources.Desktop.Icons.GetWindowIcon(Resources.TopobaseAdminIconName);
		}

		/// <summary>
		/// Refresh repaints the form first so it is drawn before AnalyseTables.Init and the table
		/// refresh run.
		/// </summary>
		private void Configuration_Shown(object sender, EventArgs e)
		{
			Refresh();

			_AnalyseTables.Init();

			SetTransformationGeometriesStatus();

			RefreshTables();
		}

		/// <summary>
		/// The source tools come from the manager and are fixed at construction.
		/// </summary>
		private ConnectionTools SourceConnectionTools
		{
			get
			{
				return _SourceConnectionTools;
			}
		}
		/// <summary>
		/// Read from Document on every access rather than cached.
		/// </summary>
		private ConnectionTools TargetConnectionTools
		{
			get
			{
				return Document.ConnectionTools;
			}
		}


		#region Drag&Drop
		

		/// <summary>
		/// The Tag strings pair the lists: ListBoxDragDrop accepts a drop only when source and
		/// target Tags match, so tables link only to tables and columns only to columns. The Tags
		/// are compared as objects by reference, which holds here because both uses of each string
		/// literal are the same interned instance.
		/// </summary>
		private void InitDragDrop()
		{
			listViewSourceTable.AllowDrop = true;
			listViewSourceTable.Tag = "TABLE";
			listViewTargetTable.AllowDrop = true;
			listViewTargetTable.Tag = "TABLE";

			listViewSourceTable.MouseDown += ListBoxMouseDown;
			listViewSourceTable.DragDrop += TablesDragDrop;
			listViewSourceTable.DragEnter += ListBoxDragEnter;
			listViewTargetTable.MouseDown += ListBoxMouseDown;
			listViewTargetTable.DragDrop += TablesDragDrop;
			listViewTargetTable.DragEnter += ListBoxDragEnter;

			listViewSourceColumn.AllowDrop = true;
			listViewTargetColumn.AllowDrop = true;
			listViewSourceColumn.Tag = "COLUMN";
			listViewTargetColumn.Tag = "COLUMN";

			listViewSourceColumn.MouseDown += ListBoxMouseDown;
			listViewSourceColumn.DragDrop += ColumnsDragDrop;
			listViewSourceColumn.DragEnter += ListBoxDragEnter;
			listViewTargetColumn.MouseDown += ListBoxMouseDown;
			listViewTargetColumn.DragDrop += ColumnsDragDrop;
			listViewTargetColumn.DragEnter += ListBoxDragEnter;
		}

		/// <summary>
		/// Records the pressed list as the drag source and selects only the item under the cursor,
		/// clearing any earlier selection.
		/// </summary>
		private void ListBoxMouseDown(object sender, MouseEventArgs e)
		{
			ListView lb = (ListView)sender;
			_DragListBox = lb;

			ListViewItem lBoxItem = lb.GetItemAt(e.X, e.Y);
			// A click on empty space leaves the list with no selection.
			lb.SelectedItems.Clear();
			if (lBoxItem != null)
				lBoxItem.Selected = true;

			//Override the processing only if it was a right mouse click.
			if (e.Button == MouseButtons.Right)
			{
				// A right click starts the drag from the form itself, even when no item was hit;
				// the "null" payload is never read by the drop handlers shown, which work from
				// _DragListBox and the current selections.
				DoDragDrop("null", DragDropEffects.Link);
			}
			else
			{
				// A left click starts a drag only when it landed on an item.
				if (lb.SelectedItems.Count > 0)
				{
					lb.DoDragDrop("null", DragDropEffects.Link);
				}
			}
		}


		/// <summary>
		/// Any drag entering any of the four lists is shown as a link; whether the drop counts is
		/// decided later in ListBoxDragDrop.
		/// </summary>
		private void ListBoxDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Link;
		}

		/// <summary>
		/// After an accepted drop, the item selected at mouse-down in one list and the item under
		/// the drop point in the other are the current selections, which is what
		/// buttonLinkTables_Click reads; the null arguments are not used there.
		/// </summary>
		private void TablesDragDrop(object sender, DragEventArgs e)
		{
			if (ListBoxDragDrop(sender, e))
			{
				buttonLinkTables_Click(null, null);
			}
		}

		private void ColumnsDragDrop(object sender, DragEventArgs e)
		{
			if (ListBoxDragDrop(sender, e))
			{
				buttonLinkColumns_Click(null, null);
			}
		}

		/// <summary>
		/// Returns false for a drop onto the list the drag began in, when no drag source was
		/// recorded, or when the two lists' Tags differ. Otherwise it converts the screen drop
		/// point to client coordinates and selects the item there. For example, dragging source
		/// table A onto target table B leaves A and B selected, so the caller links A to B. A drop
		/// on empty space still returns true but leaves the target unselected, and the link handler
		/// then does nothing.
		/// </summary>
		private bool ListBoxDragDrop(object sender, DragEventArgs e)
		{
			ListView targetLB = (ListView)sender;

			if (_DragListBox == targetLB)
			{
				return false;
			}

			if (_DragListBox == null || _DragListBox.Tag != targetLB.Tag)
			{
				return false;
			}

			// handle a ListBox copy
			Point ptScreen = new System.Drawing.Point(e.X, e.Y);
			// DragEventArgs coordinates are in screen space, so they must be converted before
			// GetItemAt can hit-test the list.
			Point ptLB = targetLB.PointToClient(ptScreen);
			ListViewItem dropItem = targetLB.GetItemAt(ptLB.X, ptLB.Y);
			targetLB.SelectedItems.Clear();
			if (dropItem != null)
				dropItem.Selected = true;
			return true;
		}

		#endregion

		/// <summary>
		/// Several unlink and delete buttons share the NotLinked icon, and the clone and copy
		/// buttons share LabelDefinition.
		/// </summary>
		private void InitButtonImages()
		{
			buttonLinkTables.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Linked;
			buttonUnlinkTableEntry.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;
			buttonAutoLinkTables.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.AutoLink;
			buttonCloneTable.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.LabelDefinition;
			buttonTableUp.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Up;
			buttonTableDown.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Down;
			buttonDeleteTableEntry.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;
			buttonEditTableEntry.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.EditRecord;

			buttonLinkDomains.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Linked;
			buttonUnLinkDomainTable.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;
			buttonCopyDomain.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.LabelDefinition;
			buttonUnlinkDomainTableWithId.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;

			buttonLinkColumns.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Linked;
			this.buttonUnlinkFeatureAttributesTop.Image = global::Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;
			buttonAutoLinkColumns.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.AutoLink;
			buttonCloneColumn.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.LabelDefinition;
			buttonRefreshColumns.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Refresh;
			buttonColumnUp.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Up;
			buttonColumnDown.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Down;
			buttonEditColumnEntry.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.EditRecord;
			buttonDeleteColumnEntry.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;

			buttonMappings.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Mapping;

			buttonLinkDomainValues.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Linked;
			this.buttonUnlinkDomainValuesTop.Image = global::Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;
			this.buttonUnlinkDomainValuesBottom.Image = global::Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.NotLinked;
			buttonAutoLinkDomanValues.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.AutoLink;
			buttonItemUp.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Up;
			buttonItemDown.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Down;
			buttonCopyItem.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.LabelDefinition;
		}


		
		#region Step1 - Tables

		/// <summary>
		/// Works only when both lists have a selection, and links just the first selected item of
		/// each. The TB2TB AutoLinkMigrationMethodUseTBAPI setting is read for all users with false
		/// as default and passed to both LinkTables calls.
		/// </summary>
		private void buttonLinkTables_Click(object sender, EventArgs e)
		{
			if (listViewSourceTable.SelectedItems.Count > 0 & listViewTargetTable.SelectedItems.Count > 0)
			{
				ColoredListItem source = (ColoredListItem)listViewSourceTable.SelectedItems[0];
				ColoredListItem target = (ColoredListItem)listViewTargetTable.SelectedItems[0];
				Boolean useTbApiForAutoLink = Document.Settings.ReadBoolean("TB2TB", "AutoLinkMigrationMethodUseTBAPI", Autodesk.Map.IM.Settings.Dependency.AllUsers, false);
				// A true result refreshes the tables at once; a false result is answered with the
				// "entry already exists" prompt below.
				if (LinkTables(source.Value, target.Value, true, useTbApiForAutoLink))
				{
					RefreshTables();
				}
				else
				{
					if (Application.ConfirmBox(Autodesk.Map.IM.OracleDataImport.Properties.Resources.EntryAlreadyExistsCreateAnyway, Autodesk.Map.IM.OracleDataImport.Properties.Resources.Information))
					{
						// After the user confirms, the same pair is linked again with false as the
						// third argument, and the tables are refreshed; if the user declines,
						// nothing changes.
						LinkTables(source.Value, target.Value, false, useTbApiForAutoLink);
						RefreshTables();
					}
				}
			}
		}

		#endregion
	}
}
