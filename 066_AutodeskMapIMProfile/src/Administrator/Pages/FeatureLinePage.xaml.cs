/*
 * Edits the connector-line and vertical-line settings of each profile definition. On load, the
 * page builds a read-only WinForms grid with one row per DefinitionDetail, storing the detail
 * object in the title cell's Tag. It then fills both line feature class combos and selects the
 * first tagged row. Selecting a row binds that detail to `container`, enables every editor, and
 * UpdateTextBoxState then disables those whose earlier choice is still empty. Picking a feature
 * class loads and enables its attribute combo, and picking an attribute enables its value field.
 * Modified is cleared at the end of loading and set by Reset or by binding target updates.
 */
using Autodesk.Map.IM.Profile.API;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WinForms=System.Windows.Forms;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
    /// <summary>
    /// Interaction logic for FeatureLinePage.xaml
    /// </summary>
    public partial class FeatureLinePage : System.Windows.Controls.Page, IDesignerPage
    {
        /// <summary>
        /// Only event wiring happens here. Grid rows and combo contents are built later in
        /// PageLoaded, from UiContextData.
        /// </summary>
        public FeatureLinePage()
        {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(PageLoaded);
            profileFeatureList.SelectionChanged += new System.EventHandler(profileFeatureSelectionChanged);
            featureClassConnectorLine.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ConnectorLineSelectionChanged);
            featureClassVerticalLine.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(VerticalLineSelectionChanged);
            AttributeConnectorLine.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(AttributeConnectorLine_SelectionChanged);
            AttributeVerticalLine.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(AttributeVerticalLine_SelectionChanged);
            this.SizeChanged += new SizeChangedEventHandler(FeatureLinePage_SizeChanged);
        }

        /// <summary>
        /// Enables the vertical-line value editor once an attribute is chosen. A null selection
        /// does not disable it; only Reset, UpdateTextBoxState and ChangeUIControlsState turn it
        /// off.
        /// </summary>
        private void AttributeVerticalLine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            if (box != null)
            {
                if (box.SelectedValue != null)
                {
                    this.ValueVL.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Same rule for the connector line: choosing an attribute enables the value editor, and
        /// clearing the choice leaves it as it was.
        /// </summary>
        private void AttributeConnectorLine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            if (box != null)
            {
                if (box.SelectedValue != null)
                {
                    this.ValueConnectorLine.IsEnabled = true;
                }
            }
        }

        #region IDesignerPage implementation

        /// <summary>
        /// Direct cast of the page's DataContext. A DataContext of another type throws
        /// InvalidCastException, and a null one yields null, so callers that reach `.Document` need
        /// it set.
        /// </summary>
        public UiContextData UiContextData
        {
            get { return (UiContextData)DataContext; }
        }

        /// <summary>
        /// Clears the line settings of the detail bound to `container`, and does nothing when no
        /// detail is bound. Combo selections are cleared only on enabled controls, while the
        /// attribute names and values on the detail are emptied unconditionally.
        /// </summary>
        public void Reset()
        {
            if (this.container.DataContext != null)
            {
                DefinitionDetail dd = this.container.DataContext as DefinitionDetail;
                if (this.featureClassConnectorLine.IsEnabled)
                {
                    featureClassConnectorLine.SelectedItem = null;
                }

                if (this.AttributeConnectorLine.IsEnabled)
                {
                    AttributeConnectorLine.SelectedItem = null;
                }

                // Written straight to the detail, so they are emptied even when the attribute
                // combos are disabled and were not cleared above.
                dd.ConnectionLineAttributeName = String.Empty;
                dd.ConnectionLineAttributeValue =System.String.Empty;

                if (this.ValueConnectorLine.IsEnabled)
                {
                    ValueConnectorLine.IsEnabled = false;
                }

                if (this.featureClassVerticalLine.IsEnabled)
                {
                    featureClassVerticalLine.SelectedItem = null;
                }
                if (this.AttributeVerticalLine.IsEnabled)
                {
                    AttributeVerticalLine.SelectedItem = null;
                }
                dd.VerticalLineAttributeName = String.Empty;
                dd.VerticalLineAttributeValue = String.Empty;
                if (this.ValueVL.IsEnabled)
                {
                    ValueVL.IsEnabled = false;
                }

                // The offset is nulled only while its editor is enabled, which
                // VerticalLineSelectionChanged or ChangeUIControlsState(true) sets.
                if (this.numericOffset.IsEnabled)
                {
                    dd.VerticalLineOriginOffset = null;
                    numericOffset.IsEnabled = false;
                }
                // Set even if every field was already empty, so any Reset marks the page dirty.
                this.Modified = true;
            }
        }

        /// <summary>
        /// No checks are made, so every state of this page passes.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Uses the runtime type name, so a derived page would report its own class name.
        /// </summary>
        public String Identity
        {
            get { return this.GetType().Name; }
        }

        public bool Modified
        {
            get;
            private set;
        }

        /// <summary>
        /// Any TargetUpdated notification routed here marks the page dirty. PageLoaded clears the
        /// flag after its own population.
        /// </summary>
        private void OnTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs args)
        {
            Modified = true;
        }

        #endregion

        #region methods related to data grid.

        /// <summary>
        /// Queries the connection for the line feature class list; InitialVerticalLineFC makes the
        /// same call separately for the other combo.
        /// </summary>
        private void InitialConnectorLineFC()
        {
            featureClassConnectorLine.ItemsSource = AdminUtility.GetProfileLineFCList(UiContextData.Document.Connection);            
        }

        private void InitialVerticalLineFC()
        {
            featureClassVerticalLine.ItemsSource = AdminUtility.GetProfileLineFCList(UiContextData.Document.Connection);            
        }

        #endregion



        #region Events

        /// <summary>
        /// Order matters: all editors are disabled first, then the grid is rebuilt and filled, then
        /// the combos get their sources. Only after that is a row selected. Modified is cleared
        /// last so changes made during population don't count as user edits.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            ChangeUIControlsState(false);
            // Clearing first keeps a repeated Loaded from adding the DetailTitle and
            // ProfileFeature columns a second time.
            profileFeatureList.Columns.Clear();
            InitalReadOnlyGridView(profileFeatureList);
            AddDefinitionDetailIntoDataGrid(UiContextData.ProfileDetailsFeatures, profileFeatureList, UiContextData.Document.Connection);
            InitialConnectorLineFC();
            InitialVerticalLineFC();            
            SelectFirstRow(profileFeatureList);
            Modified = false;
        }

        /// <summary>
        /// Every editor is disabled first. They are re-enabled only when the row's first cell,
        /// which is the DetailTitle column added first by InitalReadOnlyGridView, carries a
        /// DefinitionDetail.
        /// </summary>
        void profileFeatureSelectionChanged(object sender, System.EventArgs e)
        {
            ChangeUIControlsState(false);
            if (profileFeatureList.SelectedRows.Count == 0)
            {
                return;
            }
                WinForms.DataGridViewRow row = profileFeatureList.SelectedRows[0];
                DefinitionDetail dd = row.Cells[0].Tag as DefinitionDetail;
                // Assigned even when dd is null, which unbinds the editors from the previous
                // detail.
                this.container.DataContext = dd;
            if (dd!=null)
                {
                ChangeUIControlsState(true);
                UpdateTextBoxState(dd);
                }

            }

        /// <summary>
        /// Connector line featureclass selection event.
        /// </summary>
        private void ConnectorLineSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Clearing the combo, as Reset does, raises this event with no added items, so the
            // attribute list keeps its previous items.
            if (e.AddedItems.Count > 0)
            {        
                    if (!AttributeConnectorLine.IsEnabled)
                    {
                        AttributeConnectorLine.IsEnabled = true;
                    }
                            
                    // The selected item's ToString is passed as the feature class name whose
                    // attributes are listed.
                    AttributeConnectorLine.ItemsSource = AdminUtility.GetFeatureClassAttributes(UiContextData.Document.Connection,e.AddedItems[0].ToString());
            }
        }

        /// <summary>
        /// Like the connector line, but it also enables the origin offset editor, since the offset
        /// belongs to the vertical line.
        /// </summary>
        private void VerticalLineSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                if (!numericOffset.IsEnabled)
                {
                    numericOffset.IsEnabled = true;
                }
                if (!AttributeVerticalLine.IsEnabled)
                {
                    AttributeVerticalLine.IsEnabled = true;
                }
                AttributeVerticalLine.ItemsSource = AdminUtility.GetFeatureClassAttributes(UiContextData.Document.Connection, e.AddedItems[0].ToString());
                
            }
        }

        /// <summary>
        /// Column widths are recomputed whenever the page is resized.
        /// </summary>
        private void FeatureLinePage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdminUtility.SetColumnWidthDataGrid(profileFeatureList);
        }

        #endregion


        #region Util


        /// <summary>
        /// Binds the first row whose DetailTitle tag is a DefinitionDetail, enables the editors,
        /// then trims them with UpdateTextBoxState. If no row qualifies, nothing is bound and the
        /// editors stay disabled from PageLoaded.
        /// </summary>
        private void SelectFirstRow(WinForms.DataGridView gridView)
        {
            foreach (WinForms.DataGridViewRow row in gridView.Rows)
            {
                if (row.Cells["DetailTitle"].Tag!=null && row.Cells["DetailTitle"].Tag is DefinitionDetail)
                {
                    DefinitionDetail dd = row.Cells["DetailTitle"].Tag as DefinitionDetail;
                    row.Selected = true;
                    container.DataContext = dd;
                    ChangeUIControlsState(true);
                    UpdateTextBoxState(dd);
                    break;
                }
            }
        }

        /// <summary>
        /// Only disables controls and never enables them, so it must follow
        /// ChangeUIControlsState(true). Example: VerticalLineFeatureClassName "X" with an empty
        /// VerticalLineAttributeName leaves the vertical attribute combo and offset enabled, but
        /// disables ValueVL.
        /// </summary>
        private void UpdateTextBoxState(DefinitionDetail detail)
        {
            if (string.IsNullOrEmpty(detail.ConnectionLineFeatureClassName))
            {
                AttributeConnectorLine.IsEnabled = false;
                ValueConnectorLine.IsEnabled = false;
            }
            if (string.IsNullOrEmpty(detail.VerticalLineFeatureClassName))
            {
                AttributeVerticalLine.IsEnabled = false;
                numericOffset.IsEnabled = false;
                ValueVL.IsEnabled = false;
            }
            if (string.IsNullOrEmpty(detail.VerticalLineAttributeName))
            {
                ValueVL.IsEnabled = false;
            }
        }

        /// <summary>
        /// Switches all seven editors together; callers then narrow the set with UpdateTextBoxState
        /// or specific assignments.
        /// </summary>
        private void ChangeUIControlsState(bool enabled)
            {        
            featureClassConnectorLine.IsEnabled = enabled;
            AttributeConnectorLine.IsEnabled = enabled;
            ValueConnectorLine.IsEnabled = enabled;
            featureClassVerticalLine.IsEnabled = enabled;
            AttributeVerticalLine.IsEnabled = enabled;
            ValueVL.IsEnabled = enabled;
            numericOffset.IsEnabled = enabled;
            }

        /// <summary>
        /// Shared with FeaturePolygonPage. The column names "DetailTitle" and "ProfileFeature" are
        /// the keys the row code looks up. Single full-row selection means SelectedRows[0] is the
        /// only selected row.
        /// </summary>
        internal static void InitalReadOnlyGridView(WinForms.DataGridView grid)
        {
            grid.ReadOnly = true;
            grid.MultiSelect = false;
            grid.RowHeadersVisible = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = WinForms.DataGridViewSelectionMode.FullRowSelect;
            grid.AllowUserToResizeRows = false;
            WinForms.DataGridViewTextBoxColumn titleColumn = new WinForms.DataGridViewTextBoxColumn();
            titleColumn.HeaderText = Properties.Resources.AdminDataGridHeaderDetailHeader;
            titleColumn.Name = "DetailTitle";
            grid.Columns.Add(titleColumn);
            WinForms.DataGridViewTextBoxColumn profileFeatureClassColumn = new WinForms.DataGridViewTextBoxColumn();
            profileFeatureClassColumn.HeaderText = Properties.Resources.AdminDataGridHeaderProfileFeatureClass;
            profileFeatureClassColumn.Name = "ProfileFeature";
            grid.Columns.Add(profileFeatureClassColumn);
            grid.ColumnHeadersHeightSizeMode = WinForms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.AutoResizeRows();
        }

        /// <summary>
        /// Adds a row for every detail without filtering. The Tag keeps the detail object so
        /// selection handlers can recover it from the row.
        /// </summary>
        internal static void AddDefinitionDetailIntoDataGrid(ICollection<DefinitionDetail> details, WinForms.DataGridView gridView, Data.TBConnection connection)
        {
            foreach (DefinitionDetail detail in details)
            {
                int rowIndex = gridView.Rows.Add();
                WinForms.DataGridViewRow newRow = gridView.Rows[rowIndex];
                newRow.Cells["DetailTitle"].Value = detail.Title;
                newRow.Cells["DetailTitle"].Tag = detail;
                newRow.Cells["ProfileFeature"].Value = detail.ProfileFeatureClassName;
            }
            AdminUtility.SetColumnWidthDataGrid(gridView);       
        }
        #endregion



    }
}
