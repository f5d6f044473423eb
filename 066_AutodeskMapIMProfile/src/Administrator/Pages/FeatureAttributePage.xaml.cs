/*
 * Edits up to five attribute/value pairs for each profile definition detail. A read-only WinForms
 * grid lists the details that name a profile feature class, and five WPF combo box and text box
 * rows show the selected detail's pairs, with each combo listing that class's attributes. Loading
 * fills the grid and shows the first detail. Changing the grid selection writes the rows back into
 * the detail being left, then loads the next one, and every later combo or text edit rewrites the
 * shown detail's attribute list at once. While code fills or clears the rows, the row handlers are
 * detached and isSavedValue is false, so those changes are not written back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.API;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGridView = System.Windows.Forms.DataGridView;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;

namespace Autodesk.Map.IM.Profile.Administrator.Pages {
    /// <summary>
    /// Interaction logic for FeatureAttributePage.xaml
    /// </summary>
    public partial class FeatureAttributePage : Page, IDesignerPage {
        /// <summary>
        /// The detail currently shown in the five rows. Edits are saved into it, and on a grid
        /// selection change it is the detail being left.
        /// </summary>
        private DefinitionDetail previousSelected = null;
        /// <summary>
        /// When false, the combo and text change handlers do not save. It is false while the page
        /// or a selection change is loading rows.
        /// </summary>
        private bool isSavedValue = false;

        public FeatureAttributePage() {
            InitializeComponent();
            this.Loaded += PageLoaded;
            // The grid is a WinForms control, so its SelectionChanged passes plain
            // System.EventArgs.
            profileFeatureList.SelectionChanged += profileFeatureSelectionChanged;

            this.SizeChanged += FeatureAttributePage_SizeChanged;
        }

        #region Public property
        /// <summary>
        /// Casts DataContext, so a DataContext of any other type makes this throw.
        /// </summary>
        public UiContextData UiContextData => (UiContextData)this.DataContext;
        #endregion

        #region public methods

        /// <summary>
        /// Clears only the enabled rows, then gives the shown detail an empty attribute list and
        /// marks the page modified. The row handlers stay attached, so clearing may also save the
        /// partly emptied rows into that detail before the list is replaced.
        /// </summary>
        public void Reset() {
            for (var index = 1; index < 6; index++) {
                var cbAttribute = GetComboxByIndex(index);
                var tbValue = GetTextBoxByIndex(index);
                if (cbAttribute != null && tbValue != null) {
                    if (cbAttribute.IsEnabled) {
                        cbAttribute.SelectedItem = null;
                    }
                    if (tbValue.IsEnabled) {
                        tbValue.Text = string.Empty;
                    }
                }
            }

            if(previousSelected != null) {
                // The selected detail keeps no attributes, matching the cleared rows.
                var definitionAttributes = new List<API.Definition.Attribute>();
                previousSelected.Attributes = definitionAttributes;
            }
            Modified = true;
        }

        public string Identity => GetType().Name;

        public bool Validate() {
            return true;
        }

        /// <summary>
        /// Set by every save into a detail and by Reset; cleared only at the end of PageLoaded.
        /// </summary>
        public bool Modified { get; private set; }


        #endregion

        #region private methods

        private void AssignAttributeValueHandlers() {
            cbAttribute1.SelectionChanged += attributeSelectionChanged;
            cbAttribute2.SelectionChanged += attributeSelectionChanged;
            cbAttribute3.SelectionChanged += attributeSelectionChanged;
            cbAttribute4.SelectionChanged += attributeSelectionChanged;
            cbAttribute5.SelectionChanged += attributeSelectionChanged;

            tbValue1.TextChanged += attributeValueChanged;
            tbValue2.TextChanged += attributeValueChanged;
            tbValue3.TextChanged += attributeValueChanged;
            tbValue4.TextChanged += attributeValueChanged;
            tbValue5.TextChanged += attributeValueChanged;
        }

        private void UnassignAttributeValueHandlers() {
            cbAttribute1.SelectionChanged -= attributeSelectionChanged;
            cbAttribute2.SelectionChanged -= attributeSelectionChanged;
            cbAttribute3.SelectionChanged -= attributeSelectionChanged;
            cbAttribute4.SelectionChanged -= attributeSelectionChanged;
            cbAttribute5.SelectionChanged -= attributeSelectionChanged;

            tbValue1.TextChanged -= attributeValueChanged;
            tbValue2.TextChanged -= attributeValueChanged;
            tbValue3.TextChanged -= attributeValueChanged;
            tbValue4.TextChanged -= attributeValueChanged;
            tbValue5.TextChanged -= attributeValueChanged;
        }

        /// <summary>
        /// Does nothing when the detail names no feature class or the connection lacks it.
        /// Otherwise each combo lists that class's attributes by Name, and row n shows the detail's
        /// attribute n-1 and its value. For example, a detail with two attributes fills rows 1 and
        /// 2 and leaves rows 3 to 5 empty, and attributes past the fifth are not shown.
        /// </summary>
        private void InitialFieldsWithDetail(DefinitionDetail detail) {
            if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName)) {
                var featureClass = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);
                for (var index = 1; index < 6; index++) {
                    var cbAttribute = GetComboxByIndex(index);
                    var tbValue = GetTextBoxByIndex(index);
                    if (cbAttribute != null && tbValue != null) {
                        cbAttribute.ItemsSource = featureClass.Attributes;
                        cbAttribute.DisplayMemberPath = "Name";
                        cbAttribute.SelectedItem = null;
                        tbValue.Text = string.Empty;
                        if (detail.Attributes.Count > index - 1) {
                            var groupingAttribute = detail.Attributes[index - 1];
                            cbAttribute.SelectedItem = featureClass.Attributes[groupingAttribute.Name];
                            tbValue.Text = groupingAttribute.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the detail's attribute list with a new one built from the rows in order,
        /// skipping rows with no attribute chosen and trimming values. For example, choices only in
        /// rows 1 and 3 give a two-item list, which reloads into rows 1 and 2.
        /// </summary>
        private void SaveFieldsToDetail(DefinitionDetail detail) {
            Modified = true;

            var attributes = new List<API.Definition.Attribute>();
            for (var index = 1; index < 6; index++) {
                var cbAttribute = GetComboxByIndex(index);
                var tbValue = GetTextBoxByIndex(index);
                if (cbAttribute != null && tbValue != null && cbAttribute.SelectedItem != null) {
                    var attribute = cbAttribute.SelectedItem as Data.Attribute;

                    attributes.Add(new API.Definition.Attribute(attribute.Name, tbValue.Text.Trim()));
                }
            }
            detail.Attributes = attributes;
        }

        /// <summary>
        /// Looks up the XAML-named control cbAttribute1 to cbAttribute5. An index outside 1 to 5,
        /// or a missing or non-ComboBox element, gives null, which callers skip.
        /// </summary>
        private ComboBox GetComboxByIndex(int index) {
            ComboBox cbAttribute = null;
            if (index > 0 && index <= 5) {
                var comboName = string.Format(@"cbAttribute{0}", index);
                var comboBox = FindName(comboName);
                if (comboBox != null && comboBox is ComboBox) {
                    cbAttribute = comboBox as ComboBox;
                }
            }
            return cbAttribute;
        }

        /// <summary>
        /// Uses the same lookup for tbValue1 to tbValue5, with the same null cases.
        /// </summary>
        private System.Windows.Controls.TextBox GetTextBoxByIndex(int index) {
            System.Windows.Controls.TextBox textBox = null;
            if (index > 0 && index <= 5) {
                var textName = string.Format(@"tbValue{0}", index);
                var tbValue = FindName(textName);
                if (tbValue != null && tbValue is System.Windows.Controls.TextBox) {
                    textBox = tbValue as System.Windows.Controls.TextBox;
                }
            }
            return textBox;
        }

        /// <summary>
        /// Index 0 yields no controls and is skipped. Disabling also clears each row, which raises
        /// the row change events, so callers detach the handlers or clear isSavedValue first.
        /// </summary>
        private void ChangeUIControlsState(bool enabled) {
            for (var index = 0; index < 6; index++) {
                var cbAttribute = GetComboxByIndex(index);
                var tbValue = GetTextBoxByIndex(index);
                if (cbAttribute != null && tbValue != null) {
                    if (!enabled) {
                        cbAttribute.SelectedItem = null;
                        tbValue.Text = string.Empty;
                    }
                    cbAttribute.IsEnabled = enabled;
                    tbValue.IsEnabled = enabled;
                }
            }
        }

        /// <summary>
        /// Shows the first row whose title cell is tagged with a detail. The handlers are detached
        /// while the rows are filled so that loading is not saved back.
        /// </summary>
        private void SelectFirstRow(DataGridView gridView) {
            UnassignAttributeValueHandlers();
            foreach (DataGridViewRow row in gridView.Rows) {
                if (row.Cells["DetailTitle"].Tag != null && row.Cells["DetailTitle"].Tag is DefinitionDetail) {
                    var detail = row.Cells["DetailTitle"].Tag as DefinitionDetail;
                    row.Selected = true;
                    previousSelected = detail;
                    ChangeUIControlsState(true);
                    InitialFieldsWithDetail(detail);
                    break;
                }
            }
            AssignAttributeValueHandlers();
        }

        /// <summary>
        /// Adds one row per detail that names a feature class. The detail itself goes in the title
        /// cell's Tag, which the selection code reads back.
        /// </summary>
        private void AddDefinitionDetailIntoDataGrid(ICollection<DefinitionDetail> details, DataGridView gridView, TBConnection connection) {
            foreach (var detail in details) {
                if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName)) {
                    var index = gridView.Rows.Add();
                    var row = gridView.Rows[index];
                    row.Cells["DetailTitle"].Value = detail.Title;
                    row.Cells["DetailTitle"].Tag = detail;
                    row.Cells["ProfileFeature"].Value = detail.ProfileFeatureClassName;
                }
            }

            AdminUtility.SetColumnWidthDataGrid(gridView);
        }

        #endregion

        #region events

        /// <summary>
        /// Rebuilds the grid from the context's details each time the page loads. It then enables
        /// saving and clears Modified, so loading does not count as an edit.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e) {
            isSavedValue = false;
            previousSelected = null;
            ChangeUIControlsState(false);

            profileFeatureList.Columns.Clear();
            FeatureLinePage.InitalReadOnlyGridView(profileFeatureList);
            AddDefinitionDetailIntoDataGrid(UiContextData.ProfileDetailsFeatures, profileFeatureList, UiContextData.Document.Connection);

            SelectFirstRow(profileFeatureList);
            isSavedValue = true;
            Modified = false;
        }

        /// <summary>
        /// Order matters here: the rows are saved into the detail being left before
        /// ChangeUIControlsState(false) clears them. Clearing first would write empty rows into
        /// that detail.
        /// </summary>
        private void profileFeatureSelectionChanged(object sender, System.EventArgs e) {
            isSavedValue = false;
            UnassignAttributeValueHandlers();
            if (previousSelected != null) {
                SaveFieldsToDetail(previousSelected);
            }
            ChangeUIControlsState(false);

            // With no selected rows nothing is loaded and the controls stay disabled. Column 0 is
            // expected to be the DetailTitle cell whose Tag holds the DefinitionDetail.
            var row = profileFeatureList.SelectedRows.Count > 0 ? profileFeatureList.SelectedRows[0] : null;
            previousSelected = row?.Cells[0].Tag as DefinitionDetail;
            if (previousSelected != null) {
                ChangeUIControlsState(true);
                InitialFieldsWithDetail(previousSelected);
            }
            isSavedValue = true;
            AssignAttributeValueHandlers();
        }

        /// <summary>
        /// Keeps each attribute in at most one row. Picking one that another row holds clears that
        /// row; for example, choosing X in row 3 while row 1 shows X empties row 1. That clearing
        /// raises this handler again with no added item, and the nested call only saves.
        /// </summary>
        private void attributeSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems.Count > 0) {
                var value = e.AddedItems[0] as Data.Attribute;
                for (var index = 1; index < 6; index++) {
                    var comboBox = GetComboxByIndex(index);
                    if (sender != comboBox) {
                        var attribute = comboBox.SelectedItem as Data.Attribute;

                        if (attribute != null && value != null && attribute.Name.Equals(value.Name)) {
                            comboBox.SelectedItem = null;
                        }
                    }
                }
            }
            // Saves on every change, deselection included, once loading has finished.
            if (isSavedValue && previousSelected != null) {
                SaveFieldsToDetail(previousSelected);
            }
        }

        /// <summary>
        /// Saves on each text change, so the detail follows every keystroke.
        /// </summary>
        private void attributeValueChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            if (previousSelected != null && isSavedValue) {
                SaveFieldsToDetail(previousSelected);
            }
        }
        #endregion


        /// <summary>
        /// Recomputes the grid column widths whenever the page is resized.
        /// </summary>
        private void FeatureAttributePage_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            AdminUtility.SetColumnWidthDataGrid(profileFeatureList);
        }
    }
}
