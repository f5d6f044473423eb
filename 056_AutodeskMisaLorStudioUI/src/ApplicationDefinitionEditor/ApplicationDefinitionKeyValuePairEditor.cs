/*
 * Lists the key/value pairs of a parameter pair collection in a DataGrid and lets the user add and
 * remove pairs. The grid is bound to a private DataTable, which is rebuilt in full from the
 * collection whenever the collection or one of its items raises a change event. Each row keeps the
 * pair object itself in a third, unstyled column, so a row maps back to its pair. Add and remove
 * are sent as commands to the command handler found for this control instead of changing the
 * collection here, and the grid follows through those events. A newly added pair is selected;
 * otherwise the previous selection is kept when that pair is still present.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Text;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    [ToolboxItem(false)]
	public class ApplicationDefinitionKeyValuePairEditor : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Column and table names are shared by the DataTable, the grid table style and the lookup
        /// in OnSizeChanged; the table style applies only while KEYVALUE_PARAMS matches the table's
        /// name.
        /// </summary>
        private static string COLUMN_KEY = "Key";
        private static string COLUMN_VALUE = "Value";
        private static string COLUMN_PAIR ="Pair";
        private static string KEYVALUE_PARAMS = "KeyValueParams";

        /// <summary>
        /// Display copy of the collection; its rows are thrown away and rebuilt on every
        /// UpdateGrid.
        /// </summary>
        private System.Data.DataTable _dataTable;
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ImageList imageListToolbar;
        private System.Windows.Forms.ToolBarButton toolBarButtonAdd;
        private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem menuItemAdd;
        private System.Windows.Forms.MenuItem menuItemRemove;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// The collection being edited; while it is non-null this control is subscribed to its item
        /// and collection change events.
        /// </summary>
        private Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionParameterPairCollection _keyValuePairs; 

		public ApplicationDefinitionKeyValuePairEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            this.toolBar.ButtonSize = System.Drawing.Size.Empty;

            InitializeGrid();
		}

        public Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionParameterPairCollection KeyValuePairs
        {
            get
            {
                return _keyValuePairs;
            }
            // Handlers are removed before the field changes, so the old collection stops notifying
            // this control; the grid is then filled and the new collection watched. Assigning the
            // same instance does nothing.
            set
            {
                if (_keyValuePairs != value)
                {
                    DeregisterControls();

                    _keyValuePairs = value;
                    UpdateGrid();
                    RegisterControls();
                }
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionKeyValuePairEditor));
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AllowSorting = false;
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.ContextMenu = this.contextMenu;
            this.dataGrid.DataMember = "";
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAdd,
            this.menuItemRemove});
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 0;
            resources.ApplyResources(this.menuItemAdd, "menuItemAdd");
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Index = 1;
            resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonAdd,
            this.toolBarButtonRemove});
            this.toolBar.Divider = false;
            this.toolBar.ImageList = this.imageListToolbar;
            this.toolBar.Name = "toolBar";
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // toolBarButtonAdd
            // 
            resources.ApplyResources(this.toolBarButtonAdd, "toolBarButtonAdd");
            // 
            // toolBarButtonRemove
            // 
            resources.ApplyResources(this.toolBarButtonRemove, "toolBarButtonRemove");
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "new_generic.png");
            this.imageListToolbar.Images.SetKeyName(1, "remove.png");
            // 
            // ApplicationDefinitionKeyValuePairEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.toolBar);
            this.Name = "ApplicationDefinitionKeyValuePairEditor";
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Deregisters first so that calling this twice does not leave duplicate subscriptions.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();

            if (_keyValuePairs != null)
            {
                _keyValuePairs.ItemPropertyChanged += new Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionObjectPropertyChangeEventHandler(keyValuePairs_ItemPropertyChanged);
                _keyValuePairs.CollectionChanged += new Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionObjectCollectionChangeEventHandler(keyValuePairs_CollectionChanged);
            }

        }

        private void DeregisterControls()
        {
            if (_keyValuePairs != null)
            {
                _keyValuePairs.ItemPropertyChanged -= new Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionObjectPropertyChangeEventHandler(keyValuePairs_ItemPropertyChanged);
                _keyValuePairs.CollectionChanged -= new Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionObjectCollectionChangeEventHandler(keyValuePairs_CollectionChanged);
            }
        }

        /// <summary>
        /// Remove is enabled only when the current row maps to a pair; GetPair returns null for a
        /// CurrentRowIndex of -1 or one past the last row.
        /// </summary>
        private void UpdateControlAvailability()
        {
            this.toolBarButtonRemove.Enabled = menuItemRemove.Enabled = (this.GetPair(this.dataGrid.CurrentRowIndex) != null);
        }

        private void keyValuePairs_ItemPropertyChanged(object sender, Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Only an Add whose affected object is a pair selects that pair; removals and other
        /// changes fall back to keeping the current selection.
        /// </summary>
        private void keyValuePairs_CollectionChanged(object sender, Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            ApplicationDefinitionParameterPair pairToSelect = null;
            if (e.ChangeType == Autodesk.Gis.ObjectModels.ApplicationDefinition.CollectionChangeType.Add &&
                e.AffectedObject is ApplicationDefinitionParameterPair)
            {
                pairToSelect = e.AffectedObject as ApplicationDefinitionParameterPair;
            }

            UpdateGrid(pairToSelect);
        }

        /// <summary>
        /// The pair column gets no column style, so the grid shows only key and value while each
        /// row still carries its object. AllowNew and AllowDelete are off, so rows change only
        /// through the add and remove commands.
        /// </summary>
        private void InitializeGrid()
        {
            _dataTable = new DataTable(KEYVALUE_PARAMS);

            _dataTable.Columns.Add(new DataColumn(COLUMN_KEY, typeof(string)));
            _dataTable.Columns.Add(new DataColumn(COLUMN_VALUE, typeof(string)));
            _dataTable.Columns.Add(new DataColumn(COLUMN_PAIR, typeof(Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionParameterPair)));
            _dataTable.DefaultView.AllowNew = false;
            _dataTable.DefaultView.AllowDelete = false;

            DataGridTableStyle tableStyle = new DataGridTableStyle();
            tableStyle.MappingName = KEYVALUE_PARAMS;
            tableStyle.AllowSorting = false;

            ApplicationDefinitionKeyColumnStyle keyStyle = new ApplicationDefinitionKeyColumnStyle(this);
            keyStyle.HeaderText = LocalizedStrings.GetString("ApplicationDefinition.KeyColumnName");
            keyStyle.MappingName = COLUMN_KEY;
            keyStyle.NullText = "";
            tableStyle.GridColumnStyles.Add(keyStyle);

            ApplicationDefinitionValueColumnStyle valueStyle = new ApplicationDefinitionValueColumnStyle(this);
            valueStyle.HeaderText = LocalizedStrings.GetString("ApplicationDefinition.ValueColumnName");
            valueStyle.MappingName = COLUMN_VALUE;
            valueStyle.NullText = "";
            tableStyle.GridColumnStyles.Add(valueStyle);

            this.dataGrid.TableStyles.Add(tableStyle);

            this.dataGrid.DataSource = _dataTable;
            this.dataGrid.CaptionVisible = false;
        }

        private void UpdateGrid()
        {
            UpdateGrid(null);
        }

        private void UpdateGrid(ApplicationDefinitionParameterPair pairToSelect)
        {
            // Currently selected pair is to be reselected after the update:
            if (pairToSelect == null)
            {
                pairToSelect = this.GetPair(this.dataGrid.CurrentRowIndex);
            }

            _dataTable.Rows.Clear();

            int id = 0;
            if (_keyValuePairs != null)
            foreach (ApplicationDefinitionParameterPair pair in _keyValuePairs)
            {
                _dataTable.Rows.Add(new object[] {
                                                                pair.Key,
                                                                pair.Value,
                                                                pair
                                                            });

                id++;
            }

            Select(pairToSelect);

            UpdateControlAvailability();
        }

        /// <summary>
        /// Compares the pair column by reference and selects the first row holding that object; if
        /// no row matches, nothing is selected.
        /// </summary>
        private void Select(ApplicationDefinitionParameterPair pair)
        {
            int index = 0;
            foreach (DataRow row in _dataTable.Rows)
            {
                if (row.ItemArray[2] as ApplicationDefinitionParameterPair == pair)
                {
                    this.dataGrid.Select(index);
                    break;
                }
                index ++;
            }
        }

        /// <summary>
        /// Gives the value column the width left after the row header, the key column and 25
        /// pixels. For example, a 400 pixel grid with a 40 pixel row header and a 100 pixel key
        /// column leaves 235 for values.
        /// </summary>
        private void OnSizeChanged(object sender, System.EventArgs e)
        {
            DataGridTableStyle tableStyle = this.dataGrid.TableStyles[KEYVALUE_PARAMS];
            tableStyle.GridColumnStyles[1].Width = this.dataGrid.Width - this.dataGrid.RowHeaderWidth - tableStyle.GridColumnStyles[0].Width - 25;
        }

        /// <summary>
        /// Maps a grid row number to its pair through the third column; any number outside the
        /// table, including -1 for no current row, returns null.
        /// </summary>
        public ApplicationDefinitionParameterPair GetPair(int rowNum)
        {
            ApplicationDefinitionParameterPair pair = null;
            if (rowNum >= 0 && rowNum < _dataTable.Rows.Count)
            {
                pair = _dataTable.Rows[rowNum].ItemArray[2] as ApplicationDefinitionParameterPair;
            }
            return pair;
        }

        private void menuItemAdd_Click(object sender, System.EventArgs e)
        {
            this.dataGrid.Focus();
            AddItem();
        }

        private void menuItemRemove_Click(object sender, System.EventArgs e)
        {
            this.dataGrid.Focus();
            RemoveSelectedItem();
        }
        /// <summary>
        /// Sends an add command with a localized default key and value. The grid is not changed
        /// here; it is rebuilt, with the new pair selected, when the collection raises
        /// CollectionChanged for the add.
        /// </summary>
        private void AddItem()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(this._keyValuePairs,
                                                                          new ApplicationDefinitionParameterPair(LocalizedStrings.GetString("ApplicationDefinition.DefaultParameterKey"), LocalizedStrings.GetString("ApplicationDefinition.DefaultParameterValue")),
                                                                          LocalizedStrings.GetString("ApplicationDefinition.AddNewParameter")));
        }

        /// <summary>
        /// Does nothing when the current row maps to no pair; otherwise the remove command goes to
        /// the command handler and the grid follows through CollectionChanged.
        /// </summary>
        private void RemoveSelectedItem()
        {
            int selIndex = this.dataGrid.CurrentRowIndex;
            ApplicationDefinitionParameterPair pair = GetPair(selIndex);
            if (pair != null)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(this._keyValuePairs, pair, LocalizedStrings.GetString("ApplicationDefinition.RemoveParameter")));
            }
        }

        /// <summary>
        /// The toolbar and the context menu both call AddItem and RemoveSelectedItem, so each path
        /// sends the same commands.
        /// </summary>
        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            this.dataGrid.Focus();
            if (e.Button == this.toolBarButtonAdd)
            {
                AddItem();
            }
            else if (e.Button == this.toolBarButtonRemove)
            {
                RemoveSelectedItem();
            }
        }

        /// <summary>
        /// Keeps the remove button and menu item in step with the row the user moves to.
        /// </summary>
        private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            UpdateControlAvailability();
        }
	}
}
