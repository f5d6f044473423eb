/*
 * Edits the polygon settings (where clause, polygon feature class and depth) of profile
 * definitions whose profile feature class is a polygon class. Loading reuses
 * FeatureLinePage.InitalReadOnlyGridView, adds rows only for polygon-type details, fills the
 * polygon feature class combo and selects the first row. Selecting a row binds its detail to
 * `container` and enables the editors, with depth enabled only once a polygon feature class is
 * set. Where clause checking and editing are delegated to FeatureSettingPage helpers, with the
 * result shown in StatusWhere. Modified is cleared after loading and set by Reset or binding
 * target updates.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WinForms=System.Windows.Forms;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
    /// <summary>
    /// Interaction logic for FeaturePolygonPage.xaml
    /// </summary>
    public partial class FeaturePolygonPage : System.Windows.Controls.Page, IDesignerPage
    {
        public FeaturePolygonPage()
        {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(PageLoaded);
            profileFeatureList.SelectionChanged += new System.EventHandler(profileFeatureSelectionChanged);
            btnWhereAssistant.Click += new RoutedEventHandler(btnWhereAssistant_Click);
            btnWhereValidate.Click += new RoutedEventHandler(btnWhereValidate_Click);
            this.SizeChanged += new SizeChangedEventHandler(FeaturePolygonPage_SizeChanged);
            FeatuerClassComboBox.SelectionChanged += new SelectionChangedEventHandler(FeatuerClassComboBox_SelectionChanged);
        }

        /// <summary>
        /// Acts only while the dropdown is open. Code-driven changes, such as the null assignments
        /// in InitialFeatureClassList and Reset, therefore leave numericDepth's state to the other
        /// methods.
        /// </summary>
        private void FeatuerClassComboBox_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            if (this.FeatuerClassComboBox.IsDropDownOpen)
            {
                this.numericDepth.IsEnabled = FeatuerClassComboBox.SelectedItem == null ? false : true;
            }
        }

        #region IDesignerPage implementation

        public UiContextData UiContextData
        {
            get { return (UiContextData)DataContext; }
        }

        /// <summary>
        /// Clears the polygon settings of the bound detail, and does nothing when no detail is
        /// bound. The where clause is emptied on the detail itself, while feature class and depth
        /// are cleared through their controls, each only when enabled.
        /// </summary>
        public void Reset()
        {
            if (this.container.DataContext != null)
            {
                DefinitionDetail dd = this.container.DataContext as DefinitionDetail;
                if (this.WhereClause.IsEnabled)
                {
                    dd.PolygonWhereClause = String.Empty;
                }
                if (this.FeatuerClassComboBox.IsEnabled)
                {
                    FeatuerClassComboBox.SelectedItem = null;
                }
                if (this.numericDepth.IsEnabled)
                {
                    numericDepth.Text = null;
                }
                this.Modified = true;
            }
        }

        public bool Validate()
        {
            return true;
        }

        public String Identity
        {
            get { return this.GetType().Name; }
        }

        public bool Modified
        {
            get;
            private set;
        }

        private void OnTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs args)
        {
            Modified = true;
        }

        #endregion

        #region methods related to data grid.

        /// <summary>
        /// A detail gets a row only if its profile feature class name is non-empty, exists in
        /// UiContextData.Document.Connection, and has type Polygon. A detail on a line feature
        /// class is therefore left out of this grid.
        /// </summary>
        private void AddDefinitionDetailIntoDataGrid(ICollection<DefinitionDetail> details, WinForms.DataGridView gridView, Data.TBConnection connection)
        {
            foreach (DefinitionDetail detail in details)
            {
                if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName))
                {
                    if (UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
                    {
                        Autodesk.Map.IM.Data.FeatureClass fc = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);
                        if (fc.Type==FeatureClassType.Polygon)
                        {
                            int rowIndex = gridView.Rows.Add();
                            WinForms.DataGridViewRow newRow = gridView.Rows[rowIndex];
                            newRow.Cells["DetailTitle"].Value = detail.Title;
                            newRow.Cells["DetailTitle"].Tag = detail;
                            newRow.Cells["ProfileFeature"].Value = detail.ProfileFeatureClassName;
                        }
                    }
                }
            }
            AdminUtility.SetColumnWidthDataGrid(gridView);
        }

        /// <summary>
        /// The selection is cleared while the dropdown is closed, so the change handler leaves
        /// depth alone.
        /// </summary>
        private void InitialFeatureClassList()
        {
            FeatuerClassComboBox.ItemsSource = AdminUtility.GetPolygonFCList(UiContextData.Document.Connection);
            FeatuerClassComboBox.SelectedItem = null;
        }

        private void ChangeUIControlsState(bool enabled)
        {
            WhereClause.IsEnabled = enabled;
            FeatuerClassComboBox.IsEnabled = enabled;
            numericDepth.IsEnabled = enabled;
            btnWhereAssistant.IsEnabled = enabled;
            btnWhereValidate.IsEnabled = enabled;
        }

        /// <summary>
        /// Stops at the first tagged row. Depth stays enabled only when PolygonFeatureClassName is
        /// set; otherwise it is disabled before breaking.
        /// </summary>
        private void SelectFirstRow(WinForms.DataGridView gridView)
        {
            foreach (WinForms.DataGridViewRow row in gridView.Rows)
            {
                if (row.Cells["DetailTitle"].Tag != null && row.Cells["DetailTitle"].Tag is DefinitionDetail)
                {
                    DefinitionDetail dd = row.Cells["DetailTitle"].Tag as DefinitionDetail;
                    row.Selected = true;
                    ChangeUIControlsState(true);
                    container.DataContext = dd;
                    if (!String.IsNullOrEmpty(dd.PolygonFeatureClassName))
                    {
                            break;
                        }
                    this.numericDepth.IsEnabled = false;
                    break;
                }
            }
        }
        #endregion

        #region Events process
        /// <summary>
        /// Same sequence as the line page: disable, rebuild the grid with polygon rows, fill the
        /// combo, select a row, then clear Modified last.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            ChangeUIControlsState(false);
            profileFeatureList.Columns.Clear();
            FeatureLinePage.InitalReadOnlyGridView(profileFeatureList);
            AddDefinitionDetailIntoDataGrid(UiContextData.ProfileDetailsFeatures, profileFeatureList, UiContextData.Document.Connection);
            InitialFeatureClassList();            
            SelectFirstRow(profileFeatureList);
            Modified = false;
        }

        /// <summary>
        /// Editors are disabled first and re-enabled only for a row tagged with a detail. Depth
        /// again depends on PolygonFeatureClassName.
        /// </summary>
        void profileFeatureSelectionChanged(object sender, System.EventArgs e)
        {
            ChangeUIControlsState(false);            
            if (profileFeatureList.SelectedRows.Count == 0)
            {
                return;
            }
                WinForms.DataGridViewRow row = profileFeatureList.SelectedRows[0];
                DefinitionDetail detail = row.Cells[0].Tag as DefinitionDetail;
            if (detail!=null)
                    {
                this.container.DataContext = detail;
                ChangeUIControlsState(true);
                this.numericDepth.IsEnabled = !String.IsNullOrEmpty(detail.PolygonFeatureClassName);
                    }
            // Reached only when a row is selected, so an emptied selection keeps the previous
            // validation message.
            this.StatusWhere.Text = String.Empty;
            }

        #region related to where clause

        /// <summary>
        /// Validates the trimmed where clause against the bound detail. Both styles come from page
        /// resources, and each is null if its entry is not a Style.
        /// </summary>
        private void btnWhereValidate_Click(object sender, RoutedEventArgs e)
        {
                FeatureSettingPage.ValidateWhereClause(UiContextData.Document.Connection, this.container.DataContext as DefinitionDetail, this.WhereClause.Text.Trim()
                    , this.StatusWhere, this.Resources["FailStatusStyle"] as Style, this.Resources["PassStatusStyle"] as Style);
            }

        /// <summary>
        /// The where clause text is replaced by whatever the assistant dialog returns, starting
        /// from the current text.
        /// </summary>
        private void btnWhereAssistant_Click(object sender, RoutedEventArgs e)
            {
            this.WhereClause.Text = FeatureSettingPage.ShowUpSqlAssistantDialog(this.WhereClause.Text, UiContextData.Document.Connection);
            }
        #endregion

        /// <summary>
        /// Keeps grid column widths in step with the page size.
        /// </summary>
        private void FeaturePolygonPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdminUtility.SetColumnWidthDataGrid(profileFeatureList);
        }        
        #endregion       
    }
}
