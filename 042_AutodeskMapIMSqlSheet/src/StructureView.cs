/*
 * Shows the database structure of the SQL sheet in three linked controls: a topic combo box, a
 * tree that loads its children only when expanded, and a column detail list. Actions on these
 * controls become SQL commands or text in the editor. Refresh rebuilds the topic list from what
 * the database-specific layer supports. Choosing a topic runs that topic's parameterless fill
 * delegate, which loads names into the tree through Fill and FillNodes. Expanding a node builds
 * its child categories the first time, passing the parent name through shared fields, and
 * selecting a node runs its click type's delegate, which loads columns into the detail list and
 * stores the table node in the list's Tag. Menu handlers read the tree's selected node or the
 * list's selected items, then either execute a command through the SqlSheetControl or append text
 * to its input box.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Forms.Desktop.SqlDialogs;

namespace Autodesk.Map.IM.SqlSheet
{
	/// <summary>
	/// StructureView is responsible for the Selection between different 
	/// database designs as well as selection of the current table.
	/// </summary>
	internal class StructureView
	{
		/// <summary>
		/// The owning sheet. Every command, connection, option, status update and the input text
		/// box are reached through it.
		/// </summary>
		SqlSheetControl _sqlControl;
		TreeView		_treeView;
		ComboBox		_listTopic;
		/// <summary>
		/// _listDetail and _textDetail are not constructor arguments. The constructor takes them
		/// from the ColumnInfoControl as its column list and data type box.
		/// </summary>
		ListBox  		_listDetail;
		TextBox  		_textDetail;
		ColumnInfoControl _columnInfoCtrl;
		DetailInfoControl _detailInfoCtrl;

		/// <summary>
		/// Wires everything up once. It fills each context menu, subscribes every menu item, and
		/// hooks the tree, topic, detail list and info controls. Until Refresh fills the topic
		/// combo box, the tree stays empty.
		/// </summary>
		public StructureView(SqlSheetControl sqlControl, 
							 ComboBox listTopic,
							 TreeView treeView,
							 ColumnInfoControl columnInfoCtrl,
							 DetailInfoControl detailInfoCtrl
							)
		{
			_sqlControl		= sqlControl;
			_treeView		= treeView;
			_listTopic      = listTopic;
			_columnInfoCtrl = columnInfoCtrl;
			_detailInfoCtrl = detailInfoCtrl;
			_listDetail     = columnInfoCtrl.listColumns;
			_textDetail     = columnInfoCtrl.textBoxDataType;
			// Items appear in the order they are added. The ASCII, SQL and SQL*Loader export items
			// are sub-items of menuItemTableExport, not entries of the table menu itself.
			contextMenuTable.Items.Add(menuItemTableSelect);
			contextMenuTable.Items.Add(menuItemTableGrid);
		    contextMenuTable.Items.Add(menuItemTableExcel);
			contextMenuTable.Items.Add(menuItemTableExport);
			menuItemTableExport.DropDownItems.Add(menuItemTableAsciiFile);
			menuItemTableExport.DropDownItems.Add(menuItemTableSqlFile);
			menuItemTableExport.DropDownItems.Add(menuItemTableSqlLoaderFile);
			contextMenuTable.Items.Add(menuItemTableDef);
			contextMenuTable.Items.Add(menuItemTableRelationWizzard);
			contextMenuTable.Items.Add(menuItemTableDropSeparator);
			contextMenuTable.Items.Add(menuItemTableDrop);
			contextMenuIndex.Items.Add(menuItemIndexDef);
			contextMenuIndex.Items.Add(menuItemIndexDrop);
			contextMenuTrigger.Items.Add(menuItemTriggerDef);
			contextMenuTrigger.Items.Add(menuItemTriggerDrop);
			contextMenuSequence.Items.Add(menuItemSequenceDef);
			contextMenuSequence.Items.Add(menuItemSequenceDrop);
			contextMenuView.Items.Add(menuItemViewSelect);
			contextMenuView.Items.Add(menuItemViewGrid);
			contextMenuView.Items.Add(menuItemViewExcel);
			contextMenuView.Items.Add(menuItemViewDef);
            contextMenuView.Items.Add(menuItemViewModify);
			contextMenuView.Items.Add(menuItemViewDropSeparator);
			contextMenuView.Items.Add(menuItemViewDrop);
			contextMenuSynonym.Items.Add(menuItemSynonymSelect);			
			contextMenuSynonym.Items.Add(menuItemSynonymDef);			
			contextMenuSynonym.Items.Add(menuItemSynonymGrid);			
			contextMenuSynonym.Items.Add(menuItemSynonymExcel);			
			contextMenuSynonym.Items.Add(menuItemSynonymDropSeparator);			
			contextMenuSynonym.Items.Add(menuItemSynonymDrop);			
			contextMenuUser.Items.Add(menuItemUserConnect);
			contextMenuUser.Items.Add(menuItemUserExport);
			contextMenuUser.Items.Add(menuItemUserDropSeparator);
			contextMenuUser.Items.Add(menuItemUserDrop);
			contextMenuSession.Items.Add(menuItemSessionKill);
			contextMenuTablespaceFile.Items.Add(menuItemTablespaceFileChangeSize);
		    contextMenuColumn.Items.Add(menuItemColumnSelect);
		    contextMenuColumn.Items.Add(menuItemColumnSelectAlias);					
			contextMenuColumn.Items.Add(menuItemColumnCreateIndex);					
			contextMenuColumn.Items.Add(menuItemColumnRename);					
            contextMenuColumn.Items.Add(menuItemColumnDropSeparator);
    		contextMenuColumn.Items.Add(menuItemColumnDrop);
        
			// Column handlers work on the selected items of the detail list, not on the tree
			// selection.
			menuItemColumnSelect.Click += new EventHandler(menuItemColumnSelect_Click);
			menuItemColumnSelectAlias.Click += new EventHandler(menuItemColumnSelectAlias_Click);
			menuItemColumnCreateIndex.Click += new EventHandler(menuItemColumnCreateIndex_Click);
			menuItemColumnDrop.Click += new EventHandler(menuItemColumnDrop_Click);
			menuItemColumnRename.Click += new EventHandler(menuItemColumnRename_Click);
			menuItemTableSelect.Click += new EventHandler(menuItemTableSelect_Click);
			menuItemTableGrid.Click		+= new EventHandler(menuItemTableGrid_Click);
			menuItemTableDef.Click		+= new EventHandler(menuItemTableDef_Click);
			menuItemTableExcel.Click    += new EventHandler(menuItemTableExcel_Click);
		    menuItemTableAsciiFile.Click += new EventHandler(menuItemTableAsciiFile_Click);
			menuItemTableSqlFile.Click   += new EventHandler(menuItemTableSqlFile_Click);
			menuItemTableSqlLoaderFile.Click   += new EventHandler(menuItemTableSqlLoaderFile_Click);
			menuItemTableRelationWizzard.Click += new EventHandler(menuItemTableRelationWizzard_Click);
			menuItemTableDrop.Click		+= new EventHandler(menuItemTableDrop_Click);
			menuItemIndexDrop.Click		+= new EventHandler(menuItemIndexDrop_Click);
			menuItemIndexDef.Click		+= new EventHandler(menuItemIndexDef_Click);
			menuItemTriggerDef.Click	+= new EventHandler(menuItemTriggerDef_Click);
			menuItemTriggerDrop.Click	+= new EventHandler(menuItemTriggerDrop_Click);
			// View and synonym items for select, grid and Excel reuse the table handlers. This
			// works because those handlers only read SelectedNode.ItemName, whatever kind of
			// object the node holds.
			menuItemViewSelect.Click	+= new EventHandler(menuItemTableSelect_Click);
			menuItemViewGrid.Click		+= new EventHandler(menuItemTableGrid_Click);
			menuItemViewDef.Click		+= new EventHandler(menuItemTableDef_Click);
			menuItemViewExcel.Click     += new EventHandler(menuItemTableExcel_Click);
			menuItemViewDrop.Click		+= new EventHandler(menuItemViewDrop_Click);
			menuItemViewModify.Click	+= new EventHandler(menuItemViewModify_Click);
			menuItemSynonymSelect.Click	+= new EventHandler(menuItemTableSelect_Click);
			menuItemSynonymGrid.Click	+= new EventHandler(menuItemTableGrid_Click);
			menuItemSynonymDef.Click	+= new EventHandler(menuItemSynonymDef_Click);
			menuItemSynonymExcel.Click	+= new EventHandler(menuItemTableExcel_Click);
			menuItemSynonymDrop.Click	+= new EventHandler(menuItemSynonymDrop_Click);
			menuItemSequenceDef.Click	+= new EventHandler(menuItemSequenceDef_Click);
			menuItemSequenceDrop.Click	+= new EventHandler(menuItemSequenceDrop_Click);
			menuItemUserDrop.Click		+= new EventHandler(menuItemUserDrop_Click);
			menuItemUserConnect.Click	+= new EventHandler(menuItemUserConnect_Click);
			menuItemUserExport.Click	+= new EventHandler(menuItemUserExport_Click);
			menuItemSessionKill.Click   += new EventHandler(menuItemSessionKill_Click);
			menuItemTablespaceFileChangeSize.Click	+= new EventHandler(menuItemTablespaceFileChangeSize_Click);
			
		    // These tree events drive lazy loading. BeforeExpand builds child categories,
		    // AfterSelect loads the column list, and MouseUp moves the selection under the pointer
		    // so menu handlers see the clicked node.
		    _treeView.BeforeExpand += new TreeViewCancelEventHandler(treeView_BeforeExpand);
			_treeView.DoubleClick  += new EventHandler(treeView_DoubleClick);
			_treeView.MouseUp	   += new MouseEventHandler(treeView_MouseUp);
		    _treeView.AfterSelect  += new TreeViewEventHandler(treeView_AfterSelect);
		    _listTopic.SelectedIndexChanged += new EventHandler(listTopic_SelectedIndexChanged);
			_listDetail.SelectedIndexChanged+= new EventHandler(listColumns_SelectedIndexChanged);
			_listDetail.MouseUp			+= new MouseEventHandler(listDetail_MouseUp);
			_listDetail.DoubleClick		+= new EventHandler(listDetail_DoubleClick);
			// The picture and the label both start the same value query for the selected column.
			_columnInfoCtrl.pictureGetValues.Click += new EventHandler(buttonQuery_Click);
			_columnInfoCtrl.labelGetValues.Click += new EventHandler(buttonQuery_Click);
			_columnInfoCtrl.listValues.DoubleClick += new EventHandler(listValues_DoubleClick);
            _detailInfoCtrl.listFunctions.DoubleClick += new EventHandler(listFunctions_DoubleClick);
            _detailInfoCtrl.dataGridViewParameters.DoubleClick += new EventHandler(dataGridViewParameters_DoubleClick);
        }

		#region Menus
		Hashtable _SqlList = new Hashtable();
		Hashtable _Menus   = new Hashtable();

		#region Variables
		/// <summary>
		/// One context menu per kind of object. FillNodes and FillDetailList attach them to items
		/// through the node type's ContextMenu.
		/// </summary>
		ContextMenuStrip contextMenuTable   = new ContextMenuStrip();
		ContextMenuStrip contextMenuView    = new ContextMenuStrip();
		ContextMenuStrip contextMenuUser    = new ContextMenuStrip();
		ContextMenuStrip contextMenuSession = new ContextMenuStrip();
		ContextMenuStrip contextMenuTablespaceFile = new ContextMenuStrip();
		ContextMenuStrip contextMenuIndex   = new ContextMenuStrip();
	  	ContextMenuStrip contextMenuTrigger = new ContextMenuStrip();
		ContextMenuStrip contextMenuColumn  = new ContextMenuStrip();
		ContextMenuStrip contextMenuSequence= new ContextMenuStrip();
		ContextMenuStrip contextMenuSynonym = new ContextMenuStrip();
		/// <summary>
		/// These two captions are literal text. The other items take their captions from resources.
		/// </summary>
		ToolStripMenuItem menuItemColumnSelect	    = new ToolStripMenuItem("Select ? from table");
		ToolStripMenuItem menuItemColumnSelectAlias	= new ToolStripMenuItem("Select table.? from table");
		ToolStripMenuItem menuItemColumnCreateIndex	= new ToolStripMenuItem("Create Index");
		ToolStripMenuItem menuItemColumnRename   	= new ToolStripMenuItem(Properties.Resources.RenameColumn);
		ToolStripSeparator menuItemColumnDropSeparator  = new ToolStripSeparator();
		ToolStripMenuItem menuItemColumnDrop   		= new ToolStripMenuItem(Properties.Resources.DropColumn);
		ToolStripMenuItem menuItemTableSelect		= new ToolStripMenuItem(Properties.Resources.Select);
		ToolStripMenuItem menuItemTableDef	    	= new ToolStripMenuItem(Properties.Resources.Def);
		ToolStripMenuItem menuItemTableGrid		    = new ToolStripMenuItem(Properties.Resources.Grid);
		ToolStripMenuItem menuItemTableExcel		= new ToolStripMenuItem(Properties.Resources.Excel);
		ToolStripMenuItem menuItemTableExport		= new ToolStripMenuItem(Properties.Resources.Export);
		ToolStripMenuItem menuItemTableAsciiFile    = new ToolStripMenuItem(Properties.Resources.AsciiFile);
		ToolStripMenuItem menuItemTableSqlFile      = new ToolStripMenuItem(Properties.Resources.SqlFile);
		ToolStripMenuItem menuItemTableSqlLoaderFile= new ToolStripMenuItem(Properties.Resources.SqlLoaderFile);
		ToolStripMenuItem menuItemTableRelationWizzard = new ToolStripMenuItem(Properties.Resources.TableRelationWizzard);

		ToolStripSeparator menuItemTableDropSeparator  = new ToolStripSeparator();
		ToolStripMenuItem menuItemTableDrop	    	    = new ToolStripMenuItem(Properties.Resources.DropTable);
		ToolStripMenuItem menuItemIndexDef	    	    = new ToolStripMenuItem(Properties.Resources.Def);
		ToolStripMenuItem menuItemIndexDrop	    		= new ToolStripMenuItem(Properties.Resources.DropIndex);
		ToolStripMenuItem menuItemTriggerDef	    	= new ToolStripMenuItem(Properties.Resources.Def);
		ToolStripMenuItem menuItemTriggerDrop	    	= new ToolStripMenuItem(Properties.Resources.DropTrigger);
		ToolStripMenuItem menuItemViewSelect	    	= new ToolStripMenuItem(Properties.Resources.Select);
		ToolStripMenuItem menuItemViewDef		    	= new ToolStripMenuItem(Properties.Resources.Def);
		ToolStripMenuItem menuItemViewModify            = new ToolStripMenuItem(Properties.Resources.ModifyView);
		ToolStripMenuItem menuItemViewGrid		    	= new ToolStripMenuItem(Properties.Resources.Grid);
		ToolStripMenuItem menuItemViewExcel		    	= new ToolStripMenuItem(Properties.Resources.Excel);
		ToolStripSeparator menuItemViewDropSeparator    = new ToolStripSeparator();
		ToolStripMenuItem menuItemViewDrop		    	= new ToolStripMenuItem(Properties.Resources.DropView);
		ToolStripMenuItem menuItemSequenceDef	    	= new ToolStripMenuItem(Properties.Resources.Def);
		ToolStripMenuItem menuItemSequenceDrop	    	= new ToolStripMenuItem(Properties.Resources.DropSequence);
		ToolStripMenuItem menuItemSynonymSelect    	    = new ToolStripMenuItem(Properties.Resources.Select);
		ToolStripMenuItem menuItemSynonymDef            = new ToolStripMenuItem(Properties.Resources.Def);
		ToolStripMenuItem menuItemSynonymGrid           = new ToolStripMenuItem(Properties.Resources.Grid);
		ToolStripMenuItem menuItemSynonymExcel          = new ToolStripMenuItem(Properties.Resources.Excel);
		ToolStripSeparator menuItemSynonymDropSeparator = new ToolStripSeparator();
		ToolStripMenuItem menuItemSynonymDrop           = new ToolStripMenuItem(Properties.Resources.DropSynonym);
		ToolStripMenuItem menuItemTablespaceFileChangeSize = new ToolStripMenuItem(Properties.Resources.ChangeSize);
		  
		ToolStripMenuItem menuItemUserConnect	    	= new ToolStripMenuItem(Properties.Resources.Connect);
		ToolStripSeparator menuItemUserDropSeparator    = new ToolStripSeparator();
		/// <summary>
		/// These two items are internal, so other classes in the assembly can reach them. Refresh
		/// recomputes their Enabled flag from database support.
		/// </summary>
		internal ToolStripMenuItem menuItemUserDrop	    = new ToolStripMenuItem(Properties.Resources.DropUser);
		internal ToolStripMenuItem menuItemUserExport	= new ToolStripMenuItem(Properties.Resources.DumpExport);

		ToolStripMenuItem menuItemSessionKill           = new ToolStripMenuItem(Properties.Resources.KillSession);
#endregion  //Variables

		/// <summary>
		/// Copies the control's read-only state into the Enabled flag of the drop, modify, rename
		/// and create-index items and two separators. A read-only sheet therefore shows them greyed
		/// out. Refresh narrows some of these flags further.
		/// </summary>
		public void RefreshMenus()
		{
			menuItemTableDrop.Enabled		= !_sqlControl.ReadOnly;
			menuItemIndexDrop.Enabled		= !_sqlControl.ReadOnly;
			menuItemTriggerDrop.Enabled		= !_sqlControl.ReadOnly;
			menuItemViewModify.Enabled		= !_sqlControl.ReadOnly;
			menuItemViewDropSeparator.Enabled		= !_sqlControl.ReadOnly;
			menuItemViewDrop.Enabled		= !_sqlControl.ReadOnly;
			menuItemUserDrop.Enabled		= !_sqlControl.ReadOnly;
			menuItemColumnCreateIndex.Enabled	= !_sqlControl.ReadOnly;
			menuItemColumnDropSeparator.Enabled = !_sqlControl.ReadOnly;
			menuItemColumnDrop.Enabled			= !_sqlControl.ReadOnly;
			menuItemColumnRename.Enabled		= !_sqlControl.ReadOnly;
		}
		#endregion
		#region Methods
		/// <summary>
		/// Rebuilds the topic list and empties the tree. Each topic is a StructureViewNodeType
		/// holding its caption, context menu, fill delegate, click type, child types and whether it
		/// runs on the system connection. With no connection, both controls are left empty.
		/// </summary>
		public	void Refresh(bool keepTopic)
		{
			// The index is read before the items are cleared and is checked against the old item
			// count. For example, no selection (-1) becomes 1, so the second topic is chosen when
			// keepTopic is set. Because the index is a position, a different set of supported
			// topics can land on a different topic.
			int topic = _listTopic.SelectedIndex;
			if(topic == -1) topic = 1;
			if(topic > _listTopic.Items.Count-1) topic = 0;
			_treeView.Nodes.Clear();
			_listTopic.Items.Clear();
			if(Connection != null)
			{
				// These support checks run after RefreshMenus and are combined with the read-only
				// state it uses for the drop user, drop column and rename column items.
				menuItemUserDrop.Enabled   = !_sqlControl.ReadOnly && this.DbSpecific.IsSupported( DbDependent.SupportedType.DropUser   );
				menuItemUserExport.Enabled = this.DbSpecific.IsSupported( DbDependent.SupportedType.ExportDump );
				menuItemColumnDrop.Enabled = !_sqlControl.ReadOnly && this.DbSpecific.IsSupported( DbDependent.SupportedType.DropColumn );
				menuItemColumnRename.Enabled= !_sqlControl.ReadOnly && this.DbSpecific.IsSupported( DbDependent.SupportedType.RenameColumn );
				// The users topic needs both the extra system connection and database support.
				// IsSystem marks it so FillNodes reads through the system connection.
				if(_sqlControl.SysConnection != null && this.DbSpecific.IsSupported( DbDependent.SupportedType.Users ))
				{
					StructureViewNodeType type= new StructureViewNodeType();
					type.Text = Properties.Resources.StructViewItemUsers;
					type.ContextMenu   = contextMenuUser;
					type.ItemDelegate  = new SimpleDelegate(this.FillUsers);
					type.IsSystem = true;
					_listTopic.Items.Add(type);
				}
				// The TB_RELATIONS table is looked up once per refresh. Its presence enables the
				// relation wizard and adds the relations category under each table topic.
				bool relationTable = _sqlControl.Engine.ConnectionTools.ObjectExists("TB_RELATIONS");
				menuItemTableRelationWizzard.Enabled = relationTable;
				// These four types are shared by every table topic, so all table lists show the
				// same columns, indexes, triggers and relations behaviour. Relations have no
				// context menu.
				StructureViewNodeType colType    = new StructureViewNodeType();
				colType.Text   = Properties.Resources.StructViewItemColumns;
				colType.ContextMenu    = contextMenuColumn;
				colType.ItemDelegate   = new SimpleDelegate(this.FillColumns);
				StructureViewNodeType indexType  = new StructureViewNodeType();
				indexType.Text = Properties.Resources.StructViewItemIndexesTable;
				indexType.ContextMenu  = contextMenuIndex;
				indexType.ItemDelegate = new SimpleDelegate(this.FillTableIndexes);
				StructureViewNodeType triggerType= new StructureViewNodeType();
				triggerType.Text   = Properties.Resources.StructViewItemTriggersTable;
				triggerType.ContextMenu= contextMenuTrigger;
				triggerType.ItemDelegate=new SimpleDelegate(this.FillTableTriggers);
				StructureViewNodeType relationType= new StructureViewNodeType();
				relationType.Text   = Properties.Resources.StructViewItemRelations;
				relationType.ContextMenu= null;
				relationType.ItemDelegate=new SimpleDelegate(this.FillTableRelations);
				// All table topics follow one pattern. ClickType = colType makes selecting a table
				// load its columns. Each supported child type makes table nodes expandable into
				// that category.
				StructureViewNodeType tableAllType=new StructureViewNodeType();
				tableAllType.Text  = Properties.Resources.StructViewItemTablesAll;
				tableAllType.ContextMenu= contextMenuTable;
				tableAllType.ItemDelegate=new SimpleDelegate(this.FillTablesAll);
				tableAllType.ClickType  = colType;
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
					tableAllType.ChildTypes.Add(indexType);
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
  					tableAllType.ChildTypes.Add(triggerType);
				if(relationTable)
  					tableAllType.ChildTypes.Add(relationType);
				_listTopic.Items.Add(tableAllType);
				// The topic for tables with data is only built where per-table record amounts are
				// supported. It is only listed when the ShowRecordAmount option is on.
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.RecordAmountPerTable ))
				{
					StructureViewNodeType tableAllWithDataType=new StructureViewNodeType();
					tableAllWithDataType.Text  = Properties.Resources.StructViewItemTablesUsertablesData;
					tableAllWithDataType.ContextMenu= contextMenuTable;
					tableAllWithDataType.ItemDelegate=new SimpleDelegate(this.FillTablesUsertablesWithData);
					tableAllWithDataType.ClickType  = colType;
					if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
						tableAllWithDataType.ChildTypes.Add(indexType);
					if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
						tableAllWithDataType.ChildTypes.Add(triggerType);
					if(relationTable)
						tableAllWithDataType.ChildTypes.Add(relationType);
					if(_sqlControl.Options.ShowRecordAmount)
						_listTopic.Items.Add(tableAllWithDataType);
				}
				StructureViewNodeType tableAllWithoutTopotableType=new StructureViewNodeType();
				tableAllWithoutTopotableType.Text  = Properties.Resources.StructViewItemTablesUsertablesAll;
				tableAllWithoutTopotableType.ContextMenu= contextMenuTable;
				tableAllWithoutTopotableType.ItemDelegate=new SimpleDelegate(this.FillTablesUsertablesAll);
				tableAllWithoutTopotableType.ClickType  = colType;
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
					tableAllWithoutTopotableType.ChildTypes.Add(indexType);
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
					tableAllWithoutTopotableType.ChildTypes.Add(triggerType);
				if(relationTable)
					tableAllWithoutTopotableType.ChildTypes.Add(relationType);
				_listTopic.Items.Add(tableAllWithoutTopotableType);
				// The variable is reused for each further topic. Every topic gets a new instance,
				// so entries already in the list are not changed.
				tableAllType=new StructureViewNodeType();
				tableAllType.Text  = Properties.Resources.StructViewItemTablesTopobaseSystem;
				tableAllType.ContextMenu= contextMenuTable;
				tableAllType.ItemDelegate=new SimpleDelegate(this.FillTablesTBOnly);
				tableAllType.ClickType  = colType;
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
					tableAllType.ChildTypes.Add(indexType);
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
					tableAllType.ChildTypes.Add(triggerType);
				if(relationTable)
					tableAllType.ChildTypes.Add(relationType);
				_listTopic.Items.Add(tableAllType);
				tableAllType=new StructureViewNodeType();
				tableAllType.Text  = Properties.Resources.StructViewItemTablesDollar;
				tableAllType.ContextMenu= contextMenuTable;
				tableAllType.ItemDelegate=new SimpleDelegate(this.FillTablesDollarOnly);
				tableAllType.ClickType  = colType;
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
					tableAllType.ChildTypes.Add(indexType);
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
					tableAllType.ChildTypes.Add(triggerType);
				if(relationTable)
					tableAllType.ChildTypes.Add(relationType);
				_listTopic.Items.Add(tableAllType);
				tableAllType=new StructureViewNodeType();
				tableAllType.Text  = Properties.Resources.TablesFiltered;
				tableAllType.ContextMenu= contextMenuTable;
				tableAllType.ItemDelegate=new SimpleDelegate(this.FillTablesFiltered);
				tableAllType.ClickType  = colType;
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
					tableAllType.ChildTypes.Add(indexType);
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
					tableAllType.ChildTypes.Add(triggerType);
				if(relationTable)
					tableAllType.ChildTypes.Add(relationType);
				_listTopic.Items.Add(tableAllType);
				// Views get a click type but no child types. Selecting a view loads its columns,
				// but view nodes cannot be expanded.
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Views ) )
				{
					tableAllType = new StructureViewNodeType();
					tableAllType.Text = Properties.Resources.StructViewItemViews;
					tableAllType.ContextMenu   = contextMenuView;
					tableAllType.ItemDelegate  = new SimpleDelegate(this.FillViews);
					tableAllType.ClickType     = colType;
					_listTopic.Items.Add(tableAllType);
				}
				// Synonyms, sequences, indexes, triggers and dictionary tables have no ClickType.
				// Selecting one of these nodes loads nothing into the detail list.
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Synonyms ) )
				{
					tableAllType = new StructureViewNodeType();
					tableAllType.Text = Properties.Resources.StructViewItemSynonyms;
					tableAllType.ContextMenu   =contextMenuSynonym;
					tableAllType.ItemDelegate = new SimpleDelegate(this.FillSynonyms);
					_listTopic.Items.Add(tableAllType);
				}
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Sequences ) )
				{
					tableAllType = new StructureViewNodeType();
					tableAllType.Text = Properties.Resources.StructViewItemSequences;
					tableAllType.ContextMenu   =contextMenuSequence;
					tableAllType.ItemDelegate = new SimpleDelegate(this.FillSequences);
					_listTopic.Items.Add(tableAllType);
				}
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Indexes ) )
				{
					StructureViewNodeType type= new StructureViewNodeType();
					type.Text = Properties.Resources.StructViewItemIndexes;
					type.ContextMenu   = contextMenuIndex;
					type.ItemDelegate=new SimpleDelegate(this.FillIndexes);
					_listTopic.Items.Add(type);
				}
				if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Triggers ) )
				{
					StructureViewNodeType type= new StructureViewNodeType();
					type.Text = Properties.Resources.StructViewItemTriggers;
					type.ContextMenu   = contextMenuTrigger;
					type.ItemDelegate = new SimpleDelegate(this.FillTriggers);
					_listTopic.Items.Add(type);
				}
				
				tableAllType=new StructureViewNodeType();
				tableAllType.Text = Properties.Resources.StructViewItemDict;
				tableAllType.ItemDelegate = new SimpleDelegate(this.FillDictionaryTables);
				tableAllType.ContextMenu  = contextMenuTable;
				_listTopic.Items.Add(tableAllType);

				// Sessions, user spaces and tablespaces are only offered when a separate system
				// connection exists. They are flagged IsSystem.
				if(_sqlControl.SysConnection != null )
				{
					//session on extra System-Connection
					if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Sessions ))
					{
						tableAllType=new StructureViewNodeType();
						tableAllType.Text   = Properties.Resources.StructViewItemSessions;
						tableAllType.ItemDelegate=new SimpleDelegate(this.FillSessions);
						tableAllType.IsSystem = true;
						tableAllType.ContextMenu = contextMenuSession;
						_listTopic.Items.Add(tableAllType);
					}
					if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Userspaces ))
					{
						tableAllType=new StructureViewNodeType();
						tableAllType.Text = Properties.Resources.StructViewItemUserspaces;
						tableAllType.ItemDelegate=new SimpleDelegate(this.FillUserSpaces);
						tableAllType.ContextMenu   = contextMenuUser;
						tableAllType.IsSystem = true;
						_listTopic.Items.Add(tableAllType);
					}
					// Tablespaces get no topic menu, because FillTablespaces attaches the file
					// menu to the nodes it creates.
					if(this.DbSpecific.IsSupported( DbDependent.SupportedType.Tablespaces ))
					{
  						tableAllType=new StructureViewNodeType();
						tableAllType.Text   = Properties.Resources.StructViewItemTablespaces;
						tableAllType.ItemDelegate=new SimpleDelegate(this.FillTablespaces);
						tableAllType.IsSystem = true;
						_listTopic.Items.Add(tableAllType);
					}
				}
				// Setting SelectedIndex raises listTopic_SelectedIndexChanged, which refills the
				// tree. Without keepTopic nothing is selected and the tree stays empty.
				if(keepTopic)
					_listTopic.SelectedIndex = topic;
			}
		}
		#endregion Methods
		/// <summary>
		/// Read from the engine on every access, so calls always use the engine's current
		/// database-specific helper.
		/// </summary>
		private DbDependent.DbSpecific DbSpecific
		{
			get {return _sqlControl.Engine.DbSpecific;}
		}
		/// <summary>
		/// Asks for confirmation, executes the drop statement from the database-specific layer,
		/// then removes the node from the tree's top-level nodes.
		/// </summary>
		private void menuItemViewDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string viewName  = node.ItemName;

			if(MessageBox.Show(String.Format( System.Globalization.CultureInfo.CurrentCulture,Properties.Resources.DropViewNow,viewName), Properties.Resources.DropView, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_sqlControl.Execute( DbSpecific.GetCommandDropView(viewName));
				_treeView.Nodes.Remove(node);
			}
		}
		/// <summary>
		/// Same confirm, execute and remove sequence as dropping a view, using the synonym drop
		/// statement.
		/// </summary>
		private void menuItemSynonymDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string synonymName  = node.ItemName;			
			if(MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,Properties.Resources.DropSynonymNow,synonymName), Properties.Resources.DropSynonym, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_sqlControl.Execute( DbSpecific.GetCommandDropSynonym(synonymName));
				_treeView.Nodes.Remove(node);
			}
		}
		/// <summary>
		/// Sends the sheet's own def command with the name in upper case.
		/// </summary>
		private void menuItemSynonymDef_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string synonymName  = node.ItemName.ToUpper();
			_sqlControl.Execute("def " + synonymName);
		}
		/// <summary>
		/// The confirmation text is formatted without an explicit culture, unlike the view and
		/// synonym prompts.
		/// </summary>
		private void menuItemTableDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string tableName  = node.ItemName;
			if(MessageBox.Show(string.Format(Properties.Resources.DropTableNow,tableName), Properties.Resources.DropTable, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_sqlControl.Execute( DbSpecific.GetCommandDropTable(tableName) );
				_treeView.Nodes.Remove(node);
			}
		}
		private void menuItemIndexDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string indexName  = node.ItemName;			
			if(MessageBox.Show(string.Format(Properties.Resources.DropIndexNow,indexName), Properties.Resources.DropIndex, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// The second argument true is passed to Execute here. The node is only removed
				// when IndexExists reports that the index is gone, so the tree matches the actual
				// outcome.
				_sqlControl.Execute( DbSpecific.GetCommandDropIndex(indexName) ,true);
				if(! this.IndexExists(indexName) )
				{
					_treeView.Nodes.Remove(node);
				}
			}
		}
		private void menuItemIndexDef_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string indexName  = node.ItemName;			
			_sqlControl.Execute( "DEF " + indexName);
		}
		/// <summary>
		/// Upper-cases the name and checks it against the full index list from the
		/// database-specific layer. The list is fetched again on every call.
		/// </summary>
		private bool IndexExists( string objectName )
		{
			objectName = objectName.ToUpper();	
			return this.DbSpecific.GetIndexes().Contains( objectName );
		}
		private void menuItemTriggerDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string triggerName  = node.ItemName;			
			if(MessageBox.Show(string.Format(Properties.Resources.DropTriggerNow,triggerName), Properties.Resources.DropTrigger, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_sqlControl.Execute( DbSpecific.GetCommandDropTrigger(triggerName) );
				_treeView.Nodes.Remove(node);
			}
		}
		private void menuItemTriggerDef_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string triggerName = node.ItemName;
			_sqlControl.Execute("def " + triggerName);
		}
		/// <summary>
		/// The sheet's current user connection. The sheet owns it; this class only reads it.
		/// </summary>
		public	Connection Connection
		{
			get {return _sqlControl.Connection;}
		}
		/// <summary>
		/// Connects as the user held by the selected node.
		/// </summary>
		private void menuItemUserConnect_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			// The system connection's identifier is cast to the Oracle identifier to read its
			// service name, which is used as the database name.
			ConnectionIdentifier.Oracle identifier= (ConnectionIdentifier.Oracle) _sqlControl.SysConnection.Identifier;
			string user     = node.ItemName;
			string dbName   = identifier.ServiceName;
			string password = _sqlControl.LoginUsers.GetPassword(user, dbName);
			// When a stored password exists, a CONNECT user/password@service command is executed.
			// Otherwise the engine connects with the user name alone.
			if(password.Length > 0)
			{
				_sqlControl.Execute("CONNECT " + user + "/" + password + "@" + dbName);  
			}
			else
			{
				_sqlControl.Engine.Connect(user);   
			}
		}
		/// <summary>
		/// Starts a dump export of the selected schema through the database-specific layer, with an
		/// empty second argument and false.
		/// </summary>
		private void menuItemUserExport_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string schemaName = node.ItemName;
			_sqlControl.Engine.DbSpecific.ExecuteExportDump( schemaName, "", false );
		}
		/// <summary>
		/// Kills the session whose id is stored in the node's ItemName.
		/// </summary>
		private void menuItemSessionKill_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string sid  = node.ItemName;			
			// The prompt shows the node's display text, but the kill uses ItemName. On success a
			// SQL comment line is written to the output; any exception is shown in a message box.
			if(MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,Properties.Resources.KillSessionNow,node.Text), Properties.Resources.KillSession, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				ConnectionTools ct = new ConnectionTools( _sqlControl.SysConnection);
				try
				{
					this.DbSpecific.KillSession(sid);
					_sqlControl.WriteLineOutput("-- Session '" + sid + "' killed.");
				}
				catch(System.Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}
		/// <summary>
		/// Same confirm, execute and remove sequence, using the sequence drop statement.
		/// </summary>
		private void menuItemSequenceDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string sequenceName    = node.ItemName;			
			if(MessageBox.Show(string.Format(Properties.Resources.DropSequenceNow,sequenceName), Properties.Resources.DropSequence, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_sqlControl.Execute( this.DbSpecific.GetCommandDropSequence(sequenceName) );
				_treeView.Nodes.Remove(node);
			}
		}
		private void menuItemSequenceDef_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node = this.SelectedNode;
			string sequenceName  = node.ItemName;			
			_sqlControl.Execute( "DEF " + sequenceName.ToUpper());
		}
		/// <summary>
		/// Drops the selected user after two checks: the name is not a protected system account,
		/// and the user confirms.
		/// </summary>
		private void menuItemUserDrop_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node   = this.SelectedNode;
			StructureViewNode parent = (StructureViewNode)this.SelectedNode.Parent;
			string user              = node.ItemName;

			// The comparison is exact and case-sensitive. For example, "SYS" is refused but "sys"
			// passes this check.
			ArrayList users = new ArrayList();
			users.Add("SYSTEM");
			users.Add("SYS");
			users.Add("SYSMAN");
			users.Add("INTERNAL");
			if(users.Contains( user ))
			{
				MessageBox.Show(Properties.Resources.DoNotDropSystemUser);
				return;
			}
			if(MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,Properties.Resources.DropUserNow,user), Properties.Resources.DropUser, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// After the drop, the whole topic list is rebuilt and the same topic index is
				// reselected, which reloads the tree.
				this.DbSpecific.DropUser( user , _sqlControl);
			    this.Refresh(true);
			}
		}
		/// <summary>
		/// Right-clicking does not change the tree selection by itself. Selecting the node under
		/// the pointer makes SelectedNode the node the context menu handlers act on.
		/// </summary>
		private void treeView_MouseUp(object sender, MouseEventArgs e)
		{
			TreeNode node=_treeView.GetNodeAt(e.X, e.Y);
			if(node!=null) _treeView.SelectedNode=node;
		}
		/// <summary>
		/// Casts the selection. Every node this class adds to the tree is a StructureViewNode.
		/// </summary>
		internal StructureViewNode SelectedNode
		{
			get { return (StructureViewNode) _treeView.SelectedNode;}
		}
		private void menuItemTableSelect_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			if(tableName.StartsWith("PRAGMA ", StringComparison.Ordinal)){
				// PRAGMA is the only case, where table_name can contain whitespace, so we don't escape this
				_sqlControl.Execute(tableName);
				return;
			}
			// Otherwise Tools.AppendTableName writes the name for the current connection after the
			// select prefix. For example, table ROADS yields a select * from command for ROADS.
			StringBuilder command = new StringBuilder("select * from ");
			Tools.AppendTableName(command, this.Connection, tableName);			
			_sqlControl.Execute(command.ToString());
		}
		/// <summary>
		/// Sends the sheet's grid command followed by the raw item name.
		/// </summary>
		private void menuItemTableGrid_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			_sqlControl.Execute("grid " + tableName);
		}
		/// <summary>
		/// Same as the select handler, but prefixed with the sheet's excel command.
		/// </summary>
		private void menuItemTableExcel_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			StringBuilder command = new StringBuilder("excel select * from ");
			Tools.AppendTableName(command, this.Connection, tableName);	
			_sqlControl.Execute(command.ToString());
		}
		/// <summary>
		/// Returns the installation's temporary directory. The export handlers write their files
		/// there.
		/// </summary>
		private string CreateTempPath()
		{
			return Autodesk.Map.IM.Config.InstallationInfo.TempDirectory;
		}
		/// <summary>
		/// Builds the sheet command that writes the table's rows as a SQL*Loader file. For example,
		/// table ROADS gives sqlloaderfile &lt;temp&gt;\ROADS.ctl followed by a select of ROADS.
		/// </summary>
		private void menuItemTableSqlLoaderFile_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			string path = Path.Combine(this.CreateTempPath(), tableName + ".ctl");
			StringBuilder command = new StringBuilder();
			command.Append("sqlloaderfile ");
			command.Append(path);
			command.Append (" select * from ");
			Tools.AppendTableName(command, this.Connection, tableName);
			_sqlControl.Execute(command.ToString());
		}
		/// <summary>
		/// Same pattern as the SQL*Loader export, with the sqlfile command and a .sql file.
		/// </summary>
		private void menuItemTableSqlFile_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			string path = Path.Combine(this.CreateTempPath(), tableName + ".sql");
			StringBuilder command = new StringBuilder();
			command.Append("sqlfile ");
			command.Append(path);
			command.Append(" select * from ");
			Tools.AppendTableName(command, this.Connection, tableName);
			_sqlControl.Execute(command.ToString());
		}
		/// <summary>
		/// Same pattern, with the asciifile command and a .txt file.
		/// </summary>
		private void menuItemTableAsciiFile_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			string path = Path.Combine(this.CreateTempPath(), tableName + ".txt");
			StringBuilder command = new StringBuilder();
			command.Append ("asciifile ");
			command.Append(path);
			command.Append(" select * from ");
			Tools.AppendTableName(command, this.Connection, tableName);
			_sqlControl.Execute(command.ToString());
		}
		/// <summary>
		/// Kept as a field so the help handler can be attached to and removed from the wizard
		/// instance that is currently open.
		/// </summary>
		SqlRelationWizzard _RelationWizzard;
		/// <summary>
		/// Opens the relation wizard for the selected table. If the dialog returns OK, the
		/// generated SQL is appended to the input on a new line; it is not executed.
		/// </summary>
		private void menuItemTableRelationWizzard_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			_RelationWizzard = new SqlRelationWizzard( this.Connection, tableName);
			_RelationWizzard.RelationWizzardHelpRequested += new EventHandler(_RelationWizzard_RelationWizzardHelpRequested);
			if(_RelationWizzard.ShowDialog() == DialogResult.OK)
			{
				_sqlControl.InputTextBox.AppendText(Environment.NewLine);
				_sqlControl.InputTextBox.AppendText(_RelationWizzard.Sql);
			}
			// Removing the handler after the modal dialog closes keeps the wizard from holding a
			// reference back to this view.
			_RelationWizzard.RelationWizzardHelpRequested -= new EventHandler(_RelationWizzard_RelationWizzardHelpRequested);
		}

		private void _RelationWizzard_RelationWizzardHelpRequested(object sender, EventArgs e)
		{
			HelpUtility.ShowDesktopHelp( _sqlControl, Properties.Resources.HelpRelationWizzard );
		}

		private void menuItemTableDef_Click(object sender, System.EventArgs e)
		{
			string tableName = this.SelectedNode.ItemName;
			_sqlControl.Execute("def " + tableName);
		}
		/// <summary>
		/// Puts the stored definition text of the selected view into the input, so it can be edited
		/// and run again.
		/// </summary>
		private void menuItemViewModify_Click(object sender, System.EventArgs e)
		{
			string tableName= this.SelectedNode.ItemName;
			string text     = _sqlControl.Engine.DbSpecific.GetViewText( tableName );
			_sqlControl.WriteLineInput(text);
		}
		/// <summary>
		/// Asks for a table name pattern and lists matching tables under the currently selected
		/// topic type. If the dialog is cancelled, the cleared tree stays empty.
		/// </summary>
		private void FillTablesFiltered()
		{
			_treeView.Nodes.Clear();
			StructureViewNodeType searchString =(StructureViewNodeType) _listTopic.SelectedItem;
			FindForm findform  = new FindForm();
			findform.textBoxWhat.Text = "TB%";
			if(findform.ShowDialog() == DialogResult.OK)
			{
				// The text is trimmed and upper-cased, "%" is appended, then "*" becomes "%". For
				// example, "tb*" gives "TB*%" and then "TB%%", and the default "TB%" gives "TB%%".
				string search = findform.textBoxWhat.Text.Trim().ToUpper() + "%";
				search = search.Replace("*","%");
				this.FillNodes(_treeView.Nodes, searchString, this.DbSpecific.GetTablesFiltered(search) );
			}
		}
		/// <summary>
		/// Runs only from treeView_BeforeExpand, which sets _FillNode, _FillItemType and
		/// _FillItemName just before invoking it. The relations and triggers fillers rely on the
		/// same fields.
		/// </summary>
		private void FillTableIndexes()
		{
			this.FillNodes(_FillNode.Nodes, _FillItemType, this.DbSpecific.GetTableIndexes(_FillItemName));
		}
		private void FillTableTriggers()
		{
			this.FillNodes(_FillNode.Nodes, _FillItemType, this.DbSpecific.GetTableTriggers(_FillItemName));
		}
		private void FillTableRelations()
		{
			this.FillNodes(_FillNode.Nodes, _FillItemType, this.DbSpecific.GetTableRelations(_FillItemName));
		}
		/// <summary>
		/// Loads the columns of the selected table into the detail list. The table's click type
		/// (the columns type) becomes the item type, so column items carry the column context menu.
		/// </summary>
		private void FillColumns()
		{
			StructureViewNode node = (StructureViewNode) _treeView.SelectedNode;
			this.FillDetailList( node, node.ItemType.ClickType, this.DbSpecific.GetTableCols(node.ItemName));
		}
		/// <summary>
		/// Each topic filler fetches one list from the database-specific layer and passes it to
		/// Fill, which uses the selected topic as the node type.
		/// </summary>
		private void FillTriggers()
		{
			this.Fill( this.DbSpecific.GetTriggers() );
		}
		private void FillUsers()
		{
  			this.Fill( this.DbSpecific.GetUsers() );

		}
		private void FillDictionaryTables()
		{
			this.Fill(this.DbSpecific.GetDictionaryTables());
		}
		private void FillSessions()
		{
  			this.Fill( this.DbSpecific.GetSessions() );
		}
		private void FillSequences()
		{
			this.Fill( this.DbSpecific.GetSequences() );
		}
		private void FillUserSpaces()
		{
  			this.Fill( this.DbSpecific.GetUserspaces() );
		}
		private void FillIndexes()
		{
  			this.Fill( this.DbSpecific.GetIndexes() );
		}
		private void FillSynonyms()
		{
  			this.Fill( this.DbSpecific.GetSynonyms() );
		}
		/// <summary>
		/// The ShowRecordAmount option is passed to the table queries, so those table lists can
		/// include record amounts.
		/// </summary>
		private void FillTablesAll()
		{
			this.Fill( this.DbSpecific.GetTablesAll( _sqlControl.Options.ShowRecordAmount ) );
		}
		private void FillTablesUsertablesWithData()
		{
			this.Fill( this.DbSpecific.GetTablesWithData());
		}
		private void FillTablesUsertablesAll()
		{
			this.Fill( this.DbSpecific.GetTablesWithoutTBTables(_sqlControl.Options.ShowRecordAmount));
		}
		private void FillTablesTBOnly()
		{
			this.Fill( this.DbSpecific.GetTablesTBOnly(_sqlControl.Options.ShowRecordAmount));
		}
		private void FillTablesDollarOnly()
		{
			this.Fill( this.DbSpecific.GetTablesDollarOnly(_sqlControl.Options.ShowRecordAmount) );
		}
		private void FillViews()
		{
			this.Fill( this.DbSpecific.GetViews() );

		}
		/// <summary>
		/// Replaces the top-level tree nodes with the given names. BeginUpdate and EndUpdate keep
		/// the tree from repainting for each added node.
		/// </summary>
		private void Fill( System.Collections.Generic.List<string> items )
		{
			StructureViewNodeType node= (StructureViewNodeType) _listTopic.SelectedItem;
			_treeView.BeginUpdate();
			_treeView.Nodes.Clear();
			this.FillNodes(_treeView.Nodes, node, items);
			_treeView.EndUpdate();
		}
		/// <summary>
		/// Same as the string overload, for items whose display text and name can differ.
		/// </summary>
		private void Fill( System.Collections.Generic.List<TextNameItem> items )
		{
			StructureViewNodeType node= (StructureViewNodeType) _listTopic.SelectedItem;
			_treeView.BeginUpdate();
			_treeView.Nodes.Clear();
			this.FillNodes(_treeView.Nodes, node, items);
			_treeView.EndUpdate();
		}
		/// <summary>
		/// Asks for a new size for the selected tablespace file. The entered text is passed on
		/// unchanged as a string.
		/// </summary>
		private void menuItemTablespaceFileChangeSize_Click(object sender, System.EventArgs e)
		{
			StructureViewNode node  = this.SelectedNode;
			string filename = node.ItemName;
			string newSize = Microsoft.VisualBasic.Interaction.InputBox(string.Format(Properties.Resources.NewSize,filename),Properties.Resources.ChangeSize);
			// InputBox returns an empty string when cancelled, so nothing is changed. On success
			// the topics are rebuilt; on failure the exception message is shown.
			if(newSize != "")
			{
				try
				{
					this.DbSpecific.ChangeTablespaceFileSize( filename, newSize);
					MessageBox.Show(Properties.Resources.SizeChanged);
					this.Refresh(true);
				}
				catch(System.Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}
		/// <summary>
		/// The database-specific layer fills the tree itself and attaches the tablespace file menu
		/// to the nodes it creates.
		/// </summary>
		private void FillTablespaces()
		{
			this.DbSpecific.GetTablespaces( _treeView, contextMenuTablespaceFile);
		}
		/// <summary>
		/// Inserts the column name plus a space at the caret, replacing any selected text, then
		/// returns focus to the input box.
		/// </summary>
		private void listDetail_DoubleClick(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				_sqlControl.InputTextBox.SelectedText = _listDetail.SelectedItem.ToString() + " ";
				_sqlControl.InputTextBox.Focus();
				_sqlControl.InputTextBox.ScrollToCaret();
			}
		}

		/// <summary>
		/// Inserts the node's ItemName at the caret, then toggles expansion. Expanding may trigger
		/// the lazy load in BeforeExpand.
		/// </summary>
		private void treeView_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.SelectedNode != null)
			{
				_sqlControl.InputTextBox.SelectedText = this.SelectedNode.ItemName + " ";
				_sqlControl.InputTextBox.Focus();
				_sqlControl.InputTextBox.ScrollToCaret();
				if(this.SelectedNode.IsExpanded)
					this.SelectedNode.Collapse();
				else
					this.SelectedNode.Expand();
			}
		}

		/// <summary>
		/// Runs the fill delegate of the selected node's click type, for example FillColumns for a
		/// table node. Category and placeholder nodes have no ItemType and are skipped.
		/// </summary>
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			StructureViewNode node = (StructureViewNode) e.Node;
			_treeView.SelectedNode = node;
			if(node.ItemType != null && node.ItemType.ClickType != null)
			{
				StructureViewNodeType type = node.ItemType.ClickType;
				if(type.ItemDelegate != null)
					type.ItemDelegate.DynamicInvoke();
			}
		}
		/// <summary>
		/// State shared by BeforeExpand and the parameterless child fillers: the parent item's
		/// name, the child category type, and the category node to fill.
		/// </summary>
		string  _FillItemName;
		StructureViewNodeType _FillItemType;
		StructureViewNode _FillNode;
		
		/// <summary>
		/// Builds the child categories of a node the first time it is expanded. ItemInitialized
		/// makes this happen only once, and Clear removes the "null" placeholder left by FillNodes.
		/// </summary>
		private void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			StructureViewNode node = (StructureViewNode) e.Node;
			_treeView.SelectedNode = node;
			if(! node.ItemInitialized)
			{
				node.ItemInitialized = true;
				node.Nodes.Clear();
				// For example, with index and trigger support, expanding table ROADS adds an index
				// category and a trigger category. The shared fields are set before each delegate
				// call, so each category is filled with that category's objects for ROADS.
				foreach(StructureViewNodeType type in node.ItemType.ChildTypes)
				{
					StructureViewNode child = new StructureViewNode(type.Text);
					child.ItemInitialized = true;
					node.Nodes.Add(child);
					if(type.ItemDelegate != null)
					{
						_FillItemName = node.ItemName;
						_FillItemType = type;
						_FillNode	  = child;
						type.ItemDelegate.DynamicInvoke();
					}
				}
			}
		}
		/// <summary>
		/// A new topic clears the tree, the column list and the data type text, then runs the
		/// topic's fill delegate to load the tree.
		/// </summary>
		private void listTopic_SelectedIndexChanged(object sender, EventArgs e)
		{
			StructureViewNodeType node  = (StructureViewNodeType)_listTopic.SelectedItem;
			_treeView.Nodes.Clear();
			_listDetail.Items.Clear();
			_textDetail.Text = "";
			if(node.ItemDelegate != null) node.ItemDelegate.DynamicInvoke();
		}
		
		/// <summary>
		/// Fills the detail list with one StructureViewNode per column. The parent table node is
		/// stored in Tag, which every column handler later reads for the table name.
		/// </summary>
		private void FillDetailList(StructureViewNode parentNode, StructureViewNodeType nodeType, System.Collections.Generic.List<string> items)
		{
			_listDetail.Items.Clear();
			_listDetail.Tag =  parentNode;
			foreach(string item in items)
			{
				StructureViewNode subitem= new StructureViewNode();
				subitem.ItemType = nodeType;
				subitem.Text     = item;
				subitem.ItemName = item;
				subitem.ItemInitialized = true;
				subitem.ContextMenuStrip   = nodeType.ContextMenu;
				_listDetail.Items.Add(subitem);
			}
			// Sorted is set after the items are added, so the list is sorted in a single pass.
			_listDetail.Sorted = true;
			// The relation tree for the table is only refreshed when the assistant tools are shown
			// and the TB_RELATIONS table exists.
			if (_sqlControl.ShowAssistentTools && _sqlControl.Engine.ConnectionTools.ObjectExists("TB_RELATIONS")) {
				_detailInfoCtrl.RelationTree.Refresh(this.Connection, parentNode.ItemName);
			}
		}
		/// <summary>
		/// On a right click with a selection, shows the first selected item's type menu at the
		/// pointer. The list has no ContextMenuStrip of its own.
		/// </summary>
		private void listDetail_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right & _listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode node = (StructureViewNode) _listDetail.SelectedItem;
				if(node.ItemType.ContextMenu != null)
					node.ItemType.ContextMenu.Show(_listDetail, e.X, e.Y);
			}
		}

		/// <summary>
		/// Adds one node per row of the query result. Column 0 becomes the display text and column
		/// 1 the ItemName. System topics read through the system connection.
		/// </summary>
		private void FillNodes(System.Windows.Forms.TreeNodeCollection parentNodes,  StructureViewNodeType nodeType, string sql)
		{
			Connection connection   = this.Connection;
			if(nodeType.IsSystem)
				connection  = _sqlControl.SysConnection;
			TreeNode tableNode = null;
			// Matching against the sheet's default table ignores case. If several rows match, the
			// last match becomes the node that is selected.
			string defaultTable = _sqlControl.DefaultTable.ToUpper();
			RecordReader reader = new RecordReader(connection);
			reader.Open(sql);
			while(reader.Read())
			{
				StructureViewNode child = new StructureViewNode();
				child.ItemType = nodeType;
				child.Text     = reader.StrValue(0);
				child.ItemName = reader.StrValue(1);
				if(defaultTable == child.ItemName.ToUpper())
				  tableNode = child;
				child.ItemInitialized = true;
				child.ContextMenuStrip  = nodeType.ContextMenu;
				parentNodes.Add(child);
				// Types with child categories get a "null" placeholder child and ItemInitialized =
				// false. The placeholder makes the tree draw an expand sign, and the flag makes
				// BeforeExpand replace it.
				if(nodeType.ChildTypes.Count > 0)
				{
   					child.ItemInitialized = false;
					StructureViewNode dummyNode = new StructureViewNode();
					dummyNode.Text = "null";
					child.Nodes.Add(dummyNode);
				}
			}
			reader.Close();
			// Selecting the default table raises AfterSelect, which also loads its columns.
			// EnsureVisible scrolls the node into view.
			if(tableNode != null)
			{
				_treeView.SelectedNode = tableNode;
				_treeView.SelectedNode.EnsureVisible();
			}
		}

		/// <summary>
		/// Turns plain names into items whose display text and name are the same, then uses the
		/// list overload.
		/// </summary>
		private void FillNodes(System.Windows.Forms.TreeNodeCollection parentNodes, StructureViewNodeType nodeType, System.Collections.Generic.List<string> items)
		{
			System.Collections.Generic.List<TextNameItem> list = new System.Collections.Generic.List<TextNameItem>();
			foreach(string name in items)
			{
				list.Add(new TextNameItem(name,name));
			}
			this.FillNodes( parentNodes, nodeType, list );
		}
		/// <summary>
		/// Works like the query-based overload, but takes display text and name from each
		/// TextNameItem. The default-table selection and the placeholder rule are the same.
		/// </summary>
		private void FillNodes(System.Windows.Forms.TreeNodeCollection parentNodes, StructureViewNodeType nodeType, System.Collections.Generic.List<TextNameItem> items)
		{
			Connection connection   = this.Connection;
			if(nodeType.IsSystem)
				connection  = _sqlControl.SysConnection;
			TreeNode tableNode = null;
			string defaultTable = _sqlControl.DefaultTable.ToUpper();
			foreach(TextNameItem item in items)
			{
				StructureViewNode child = new StructureViewNode();
				child.ItemType = nodeType;
				child.Text     = item.Text;
				child.ItemName = item.Name;
				if(defaultTable == child.ItemName.ToUpper())
					tableNode = child;
				child.ItemInitialized = true;
				child.ContextMenuStrip  = nodeType.ContextMenu;
				parentNodes.Add(child);
				if(nodeType.ChildTypes.Count > 0)
				{
					child.ItemInitialized = false;
					StructureViewNode dummyNode = new StructureViewNode();
					dummyNode.Text = "null";
					child.Nodes.Add(dummyNode);
				}
			}
			if(tableNode != null)
			{
				_treeView.SelectedNode = tableNode;
				_treeView.SelectedNode.EnsureVisible();
			}
		}

		/// <summary>
		/// Shows the definition of the selected column, looked up using the table node stored in
		/// the list's Tag.
		/// </summary>
		private void listColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode tableNode = (StructureViewNode) _listDetail.Tag;
				StructureViewNode columnNode = (StructureViewNode) _listDetail.SelectedItem;
				_textDetail.Text = _sqlControl.Engine.DbSpecific.GetColumnDef( tableNode.ItemName, columnNode.ItemName);
			}
		}
		/// <summary>
		/// Set while a value query runs, so a second click during the query is ignored.
		/// </summary>
		bool _QueryRunning = false;
		/// <summary>
		/// Clears the value list, then runs a LIST command built by the database-specific layer for
		/// the selected table and column. The status bar shows "Query..." while it runs.
		/// </summary>
		private void buttonQuery_Click(object sender, System.EventArgs e)
		{
			if(! _QueryRunning)
			{
				_QueryRunning = true;
				System.Windows.Forms.ListBox.ObjectCollection rows = _columnInfoCtrl.listValues.Items;
				rows.Clear();
				if(_listDetail.SelectedItems.Count > 0)
				{
					StructureViewNode tableNode = (StructureViewNode) _listDetail.Tag;
					StructureViewNode columnNode = (StructureViewNode) _listDetail.SelectedItem;
					string table  = tableNode.ItemName;
					string column = columnNode.ItemName;
					_sqlControl.Engine.SetStatus("Query...");
					_sqlControl.Execute("LIST " + this.DbSpecific.GetCommandQueryButton(table,column), true);
					_sqlControl.Engine.SetStatus("");
				}
				_QueryRunning = false;
			}
		}
		private void listValues_DoubleClick(object sender, System.EventArgs e)
		{
			if(_columnInfoCtrl.listValues.SelectedItems.Count > 0)
			{
				string value = _columnInfoCtrl.listValues.SelectedItem.ToString();
				_sqlControl.InputTextBox.SelectedText = value + " ";
				_sqlControl.InputTextBox.Focus();
				_sqlControl.InputTextBox.ScrollToCaret();
			}
		}
		/// <summary>
		/// Appends a create index statement to the input instead of executing it. The index name is
		/// built as KEY_&lt;table&gt;_&lt;column&gt;; for example, ROADS and ID give KEY_ROADS_ID.
		/// </summary>
		private void menuItemColumnCreateIndex_Click(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode tableNode = (StructureViewNode) _listDetail.Tag;
				StructureViewNode columnNode = (StructureViewNode) _listDetail.SelectedItem;
				_sqlControl.InputTextBox.AppendText(this.DbSpecific.GetCommandCreateIndex("KEY_" +  tableNode.ItemName +"_"+ columnNode.ItemName, tableNode.ItemName, columnNode.ItemName));
			}
		}
		/// <summary>
		/// After confirmation, executes the column drop and removes the column from the detail
		/// list.
		/// </summary>
		private void menuItemColumnDrop_Click(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode tableNode  = (StructureViewNode) _listDetail.Tag;
				StructureViewNode columnNode = (StructureViewNode) _listDetail.SelectedItem;
				string table  = tableNode.ItemName;
				string column = columnNode.ItemName;
				if(MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,Properties.Resources.DropColumnOfTableNow,column,table), Properties.Resources.DropColumn, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					_sqlControl.Execute( DbSpecific.GetCommandDropColumn(table, column) );
					_listDetail.Items.Remove(columnNode);
				}
			}
		}
		/// <summary>
		/// Appends the rename statement from the database-specific layer to the input for the user
		/// to complete and run.
		/// </summary>
		private void menuItemColumnRename_Click(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode tableNode  = (StructureViewNode) _listDetail.Tag;
				StructureViewNode columnNode = (StructureViewNode) _listDetail.SelectedItem;
				string table  = tableNode.ItemName;
				string column = columnNode.ItemName;
				_sqlControl.InputTextBox.AppendText(this.DbSpecific.GetCommandRenameColumn(table,column));
			}
		}
		/// <summary>
		/// Builds a select of every selected column qualified by the table name, and appends it to
		/// the input.
		/// </summary>
		private void menuItemColumnSelectAlias_Click(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode tableNode  = (StructureViewNode) _listDetail.Tag;
				string text="";
				foreach(StructureViewNode columnNode in _listDetail.SelectedItems)
				{
				text += "," + tableNode.ItemName +"."+ columnNode.ItemName;
				}
				// Each column adds a leading comma, and Substring(1) drops the first one. For
				// example, ID and NAME of ROADS give "select ROADS.ID,ROADS.NAME from ROADS". The
				// count check above guarantees the string is not empty.
				text = "select " + text.Substring(1) + " from " + tableNode.ItemName;
				_sqlControl.InputTextBox.AppendText(text);
			}
		}
		/// <summary>
		/// Same as the qualified version without the table prefix. For example, ID and NAME of
		/// ROADS give "select ID,NAME from ROADS".
		/// </summary>
		private void menuItemColumnSelect_Click(object sender, System.EventArgs e)
		{
			if(_listDetail.SelectedItems.Count > 0)
			{
				StructureViewNode tableNode  = (StructureViewNode) _listDetail.Tag;
				string text="";
				foreach(StructureViewNode columnNode in _listDetail.SelectedItems)
				{
				text += "," + columnNode.ItemName;
				}
				text = "select " + text.Substring(1) + " from " + tableNode.ItemName;
				_sqlControl.InputTextBox.AppendText(text);
			}
		}
		/// <summary>
		/// Appends the function name with an opening parenthesis, ready for arguments.
		/// </summary>
		private void listFunctions_DoubleClick(object sender, EventArgs e)
		{
			if (_detailInfoCtrl.listFunctions.SelectedItems.Count > 0)
			{
				this._sqlControl.InputTextBox.AppendText(_detailInfoCtrl.listFunctions.SelectedItem.ToString() + "(");
			}
		}
		/// <summary>
		/// Appends the first cell of the current parameter row, cast to string, followed by a
		/// space.
		/// </summary>
		private void dataGridViewParameters_DoubleClick(object sender, EventArgs e)
		{
			DataGridViewRow row = _detailInfoCtrl.dataGridViewParameters.CurrentRow;
			if (row != null)
			{
				string value = ((string) row.Cells[0].Value);
				this._sqlControl.InputTextBox.AppendText(value + " ");
			}
		}
		/// <summary>
		/// Parameterless signature stored in each node type's ItemDelegate and called through
		/// DynamicInvoke. Fillers therefore take their input from the selection or the shared fill
		/// fields.
		/// </summary>
		public delegate void SimpleDelegate();
	}
}
