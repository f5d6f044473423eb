/*
 * Shows a modal picker of coordinate systems grouped by category and hands back the chosen one as
 * a WKT string. The constructor fills the category combo box and seeds CoordinateSystem from the
 * stored default, and a caller may overwrite it before showing the form. On first display,
 * SelectCoordinateSystem turns that WKT into a code and picks its category, which repopulates the
 * list view through SelectedIndexChanged, then highlights the matching row. OK or a double-click
 * converts the selected code back to WKT through UpdateCoordSysResult, which also saves it as the
 * new default.
 */
namespace Autodesk.MisaLor.Studio.UI.CoordSys
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Autodesk.Gis.CoordinateSystems;

    using Autodesk.Gis.Forms;

    public class CoordinateSystemSelector : Form
    {
        private System.Windows.Forms.ComboBox categories_combobox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button ok_button;
        private System.Windows.Forms.Button cancel_button;
        private System.Windows.Forms.Button help_button;
        private System.Windows.Forms.ListView coordsys_listview;
        private System.Windows.Forms.ColumnHeader description_columnHeader;
        /// <summary>
        /// WKT text of the current choice; it is read when the form is first shown and replaced
        /// after a successful OK or double-click.
        /// </summary>
        private string coordinateSystem;

        public string CoordinateSystem
        {
            get { return coordinateSystem; }
            set { coordinateSystem = value; }
        }

        private System.Windows.Forms.ColumnHeader projection_columnHeader;
        private System.Windows.Forms.ColumnHeader datum_columnHeader;
        private System.Windows.Forms.ColumnHeader code_columnHeader;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// Compares rows by SortColumn in Order; installed as the list view's item sorter and
        /// changed by column clicks.
        /// </summary>
        private ListViewColumnSorter columnSorter;
        private System.ComponentModel.Container components;

        public CoordinateSystemSelector()
        {
            InitializeComponent();

            // Rows start sorted ascending on column 0, the code column.
            columnSorter = new ListViewColumnSorter();
            columnSorter.SortColumn = 0;
            columnSorter.Order = SortOrder.Ascending;
            coordsys_listview.ListViewItemSorter = columnSorter;
            
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            RefreshViews();

            //Set the default coord sys. 
            //We shouldn't neeed to null check as this value should 
            //have been init in the constructor
            this.CoordinateSystem = Preference.DefaultCoordinateSystem.Value;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordinateSystemSelector));
            this.categories_combobox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.help_button = new System.Windows.Forms.Button();
            this.coordsys_listview = new System.Windows.Forms.ListView();
            this.code_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.description_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.projection_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.datum_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // categories_combobox
            // 
            resources.ApplyResources(this.categories_combobox, "categories_combobox");
            this.categories_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categories_combobox.Name = "categories_combobox";
            this.helpProvider.SetShowHelp(this.categories_combobox, ((bool)(resources.GetObject("categories_combobox.ShowHelp"))));
            this.categories_combobox.SelectedIndexChanged += new System.EventHandler(this.categories_combobox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // ok_button
            // 
            resources.ApplyResources(this.ok_button, "ok_button");
            this.ok_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_button.Name = "ok_button";
            this.helpProvider.SetShowHelp(this.ok_button, ((bool)(resources.GetObject("ok_button.ShowHelp"))));
            this.ok_button.Click += new System.EventHandler(this.ok_button_Click);
            // 
            // cancel_button
            // 
            resources.ApplyResources(this.cancel_button, "cancel_button");
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Name = "cancel_button";
            this.helpProvider.SetShowHelp(this.cancel_button, ((bool)(resources.GetObject("cancel_button.ShowHelp"))));
            // 
            // help_button
            // 
            resources.ApplyResources(this.help_button, "help_button");
            this.help_button.Name = "help_button";
            this.helpProvider.SetShowHelp(this.help_button, ((bool)(resources.GetObject("help_button.ShowHelp"))));
            this.help_button.Click += new System.EventHandler(this.help_button_Click);
            // 
            // coordsys_listview
            // 
            this.coordsys_listview.AllowColumnReorder = true;
            resources.ApplyResources(this.coordsys_listview, "coordsys_listview");
            this.coordsys_listview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.code_columnHeader,
            this.description_columnHeader,
            this.projection_columnHeader,
            this.datum_columnHeader});
            this.coordsys_listview.FullRowSelect = true;
            this.coordsys_listview.HideSelection = false;
            this.coordsys_listview.MultiSelect = false;
            this.coordsys_listview.Name = "coordsys_listview";
            this.helpProvider.SetShowHelp(this.coordsys_listview, ((bool)(resources.GetObject("coordsys_listview.ShowHelp"))));
            this.coordsys_listview.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.coordsys_listview.UseCompatibleStateImageBehavior = false;
            this.coordsys_listview.View = System.Windows.Forms.View.Details;
            this.coordsys_listview.DoubleClick += new System.EventHandler(this.coordsys_listview_DoubleClick);
            this.coordsys_listview.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.coordsys_listview_ColumnClick);
            // 
            // code_columnHeader
            // 
            resources.ApplyResources(this.code_columnHeader, "code_columnHeader");
            // 
            // description_columnHeader
            // 
            resources.ApplyResources(this.description_columnHeader, "description_columnHeader");
            // 
            // projection_columnHeader
            // 
            resources.ApplyResources(this.projection_columnHeader, "projection_columnHeader");
            // 
            // datum_columnHeader
            // 
            resources.ApplyResources(this.datum_columnHeader, "datum_columnHeader");
            // 
            // CoordinateSystemSelector
            // 
            this.AcceptButton = this.ok_button;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel_button;
            this.Controls.Add(this.help_button);
            this.Controls.Add(this.coordsys_listview);
            this.Controls.Add(this.cancel_button);
            this.Controls.Add(this.ok_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.categories_combobox);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CoordinateSystemSelector";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.CoordinateSystemSelector_Shown);
            this.ResumeLayout(false);

        }
        #endregion
        #region Event Handlers

        private void ok_button_Click(object sender, EventArgs e)
        {
            bool selectionMade = UpdateCoordSysResult();
            if (!selectionMade)
            {
                // Overrides the button's DialogResult of OK so the form stays open when no row is
                // selected or the code could not be converted to WKT.
                this.DialogResult= DialogResult.None;
            }
        }

        private void help_button_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider.HelpNamespace,
                helpProvider.GetHelpKeyword(this));
        } 
        #endregion

        /// <summary>
        /// Each Add runs with Sorted on, which re-sorts every item, so the two fixed entries are
        /// pushed up again after each add; Sorted is turned off first because an Insert into a
        /// sorted combo box ignores its index. Because it is pushed last, "Arbitrary X-Y Coordinate
        /// Systems" ends at index 0 and "Lat Longs" at index 1 when both exist.
        /// </summary>
        private void RefreshViews()
        {
            categories_combobox.Items.Clear();

            // load the categories
            ArrayList categories = MapCoordinateSystem.GetCategories();
            foreach (string category in categories)
            {
                //Temporarily turn on sorting
                this.categories_combobox.Sorted = true;
                this.categories_combobox.Items.Add(category);
                this.categories_combobox.Sorted = false;

                //Lat longs need to come up at the top
                PushToTop("Lat Longs");

                //Arbitray XY needs to come up second
                PushToTop("Arbitrary X-Y Coordinate Systems");
            }
        }

        /// <summary>
        /// Move the specified entry to the top of the combo box
        /// disregarding sorting
        /// </summary>
        /// <param name="catName"/>
        private void PushToTop(string catName)
        {
            // Not found gives -1 and an item already first gives 0; both leave the list unchanged.
            int index = this.categories_combobox.Items.IndexOf(catName);
            if (index > 0)
            {
                this.categories_combobox.Items.RemoveAt(index);
                this.categories_combobox.Items.Insert(0, catName);
            }
        }
        /// <summary>
        /// The four strings follow the column order code, description, projection, datum, so column
        /// 0 holds the code that the other methods match and convert. Also runs when
        /// SelectCoordinateSystem assigns SelectedItem.
        /// </summary>
        private void categories_combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            coordsys_listview.Items.Clear();
            string category = (string)categories_combobox.SelectedItem;
            foreach (Autodesk.Gis.CoordinateSystems.MapCoordinateSystemEntry entry in MapCoordinateSystem.GetCoordinateSystemEntries(category))
            {
                ListViewItem item = new ListViewItem(new string[] { entry.Code, entry.Description, entry.ProjectionDescription, entry.DatumDescription }, 0);
                coordsys_listview.Items.Add( item );
            }

            // Preselecting the first row lets OK succeed at once; an empty category leaves nothing
            // selected.
            if ( coordsys_listview.Items.Count > 0 )
            {
                coordsys_listview.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// A null, empty, unparsable or code-less string falls back to LL84 with a matching fixed
        /// WKT, so the second MapCoordinateSystem gets a definition with a category. Example: null
        /// becomes empty, parsing is skipped, and the LL84 category and row are selected.
        /// </summary>
        private void SelectCoordinateSystem(string wktString)
        {
            if (wktString == null)
            {
                wktString = string.Empty;
            }

            string coordinateSytemKey = null;
            MapCoordinateSystem mapCoordSys;
            if (!wktString.Equals(string.Empty))
            {
                try
                {
                    mapCoordSys = new MapCoordinateSystem(wktString);
                    if (mapCoordSys != null)
                    {
                        coordinateSytemKey = mapCoordSys.Code;
                    }
                }
                catch(Exception)
                {
                    //Could not find the matching key
                    //so just fall through to LL84.
                }
            }

            if ((coordinateSytemKey == null) || (coordinateSytemKey == ""))
            {
                // The coordinate system is not recognized by the system, so just set
                // it to latitude/longitude, and don't disable the combo box.
                coordinateSytemKey = "LL84";
                wktString = "GEOGCS[\"LL84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.25722293287],TOWGS84[0,0,0,0,0,0,0]],PRIMEM[\"Greenwich\",0],UNIT[\"Degrees\",0.01745329252]]";
            }

            MapCoordinateSystem coordinateSystem = new MapCoordinateSystem(wktString);

            // Setting SelectedItem raises SelectedIndexChanged when the index changes, filling the
            // list view before the loop searches it; MultiSelect is off, so selecting the match
            // drops the first-row preselection.
            categories_combobox.SelectedItem = coordinateSystem.Category;
            foreach (ListViewItem item in coordsys_listview.Items)
            {
                if (item.Text == coordinateSytemKey)
                {
                    item.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns false without a message when nothing is selected. Otherwise converts the column
        /// 0 code to WKT and stores it in the field and as the default; a conversion failure shows
        /// a localized message and returns false.
        /// </summary>
        private bool UpdateCoordSysResult()
        {
            bool success = false;
            if (coordsys_listview.SelectedItems.Count == 0)
            {
                return success;
            }
            string coordinateSystemKey = coordsys_listview.SelectedItems[0].SubItems[0].Text;
            try
            {
                this.coordinateSystem = MapCoordinateSystem.ConvertCoordinateSystemCodeToWkt(coordinateSystemKey);

                //Set the default coord sys. 
                Preference.DefaultCoordinateSystem.Value = this.CoordinateSystem;

                success = true;
            }
            catch (Exception)
            {
                string message = LocalizedStrings.GetString("CoordinateSystemSelector.CantFindWktString");
                MessageBox.Show(message, Application.ProductName);
            }

            return success;
        }

        private void coordsys_listview_DoubleClick(object sender, EventArgs e)
        {
            if (coordsys_listview.SelectedItems != null && coordsys_listview.SelectedItems[0] != null)
            {
                bool success = UpdateCoordSysResult();
                if (success)
                {
                    // A double-click involves no button, so DialogResult must be set here to close
                    // the form.
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Clicking the sorted column flips its direction; clicking another column sorts it
        /// ascending. Example: sorted on column 0 ascending, a click on 0 gives descending, then a
        /// click on 2 gives column 2 ascending.
        /// </summary>
        private void coordsys_listview_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is 
            // being sorted
            if (e.Column == this.columnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column
                if (this.columnSorter.Order == SortOrder.Ascending)
                {
                    this.columnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.columnSorter.Order = SortOrder.Ascending;
                }
            }
            else  // set the sort column to the column clicked on
            {
                columnSorter.SortColumn = e.Column;
                columnSorter.Order = SortOrder.Ascending;
            }
            coordsys_listview.Sort();
        }

        /// <summary>
        /// Runs on first display, so a CoordinateSystem set after construction but before showing
        /// is what gets preselected.
        /// </summary>
        private void CoordinateSystemSelector_Shown(object sender, EventArgs e)
        {
            SelectCoordinateSystem(this.coordinateSystem);
            if (coordsys_listview.SelectedItems.Count > 0)
            {
                // Scrolls the list so the preselected row is in view.
                coordsys_listview.SelectedItems[0].EnsureVisible();
            }
        }
    }
}
