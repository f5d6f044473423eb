/*
 * Hosts an editor for the decoration details of a profile definition: a WinForms DataGridView
 * lists each DefinitionDetail from UiContextData.ProfileDetailsDecoration, and the selected row's
 * detail becomes container.DataContext for the WPF fields beside it. A feature class chosen in the
 * grid fills the decoration type combo with the point or line type list. The chosen type decides
 * which start and end position fields and which interval field are usable. SaveFieldsToDetail
 * writes field values back to the bound detail; it copies Interval into RepeatedElevation for
 * horizontal types and into RepeatedDistance for vertical types, and rebuilds the five attribute
 * and value pairs. The isSavedValue flag and the detaching of handlers keep programmatic filling
 * of the controls from being saved as edits, so PageLoaded must run before selection or cell edits
 * are handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Forms;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
    /// <summary>
    /// Interaction logic for DecorationPage.xaml
    /// </summary>
    public partial class DecorationPage : System.Windows.Controls.Page, IDesignerPage
    {
        #region Fields....

        /// <summary>
        /// Shared by every grid row that holds a detail; rows get it in
        /// AddDefinitionDetailIntoDataGrid or when a new row first receives a value.
        /// </summary>
        private ContextMenuStrip contextMenuDesigner;
        private ToolStripMenuItem deleteProfileDefinitionToolStripMenuItem;
        /// <summary>
        /// Built in InitialDecorationTypeList on each load and used as the decoration type combo's
        /// ItemsSource when the feature class is a point class; lineTypes is used otherwise.
        /// </summary>
        private List<DecorationType> pointTypes;
        private List<DecorationType> lineTypes;

        /// <summary>
        /// False while fields are being filled from a detail, so the attribute handlers do not
        /// write half-filled controls back; true once filling is done.
        /// </summary>
        private bool isSavedValue;
        
        /// <summary>
        /// Immutable entry for the decoration type combo: its display name, its DecoType, which of
        /// the four position fields it enables and whether it enables the interval field.
        /// </summary>
        private class DecorationType
        {
            /// <summary>
            /// east1/north1 enable the start easting and northing, east2/north2 the end pair and
            /// interval the elevation field; point types pass true, true, false, false, so their
            /// end position fields stay disabled.
            /// </summary>
            public DecorationType(String typeName, DecoType decoType, bool east1, bool north1, bool east2, bool north2, bool interval)
            {
                name = typeName;
                deco = decoType;
                startEastEnabled = east1;
                startNorthEnabled = north1;
                endEastEnabled = east2;
                endNorthEnabled = north2;
                intervalEnabled = interval;
            }

            private readonly String name;

            public String Name
            {
                get { return name; }
            }

            private readonly DecoType deco;

            public DecoType DecoType
            {
                get { return deco; }
            }

            private readonly bool startEastEnabled;

            public bool StartEastEnabled
            {
                get { return startEastEnabled; }
            }

            private readonly bool startNorthEnabled;

            public bool StartNorthEnabled
            {
                get { return startNorthEnabled; }
            }

            private readonly bool endEastEnabled;

            public bool EndEastEnabled
            {
                get { return endEastEnabled; }
            }

            private readonly bool endNorthEnabled;

            public bool EndNorthEnabled
            {
                get { return endNorthEnabled; }
            }

            private readonly bool intervalEnabled;

            public bool IntervalEnabled
            {
                get { return intervalEnabled; }
            }

            /// <summary>
            /// Returning the name lets the combo show a readable label even where DisplayMemberPath
            /// is not set.
            /// </summary>
            public override string ToString()
            {
                return name;
            }
        }

        /// <summary>
        /// InitialFieldsWithDetail picks the list by numeric order: any value above PointSingle (5)
        /// is treated as a line type, so point values must stay at 5 or below and line values above
        /// it.
        /// </summary>
        private enum DecoType
        {
            Unknown = 0,
            PointRepeatedHorizontal = 2,
            PointRepeatedVertical = 4,
            PointSingle = 5,
            LineRepeatedHorizontal = 6,
            LineRepeatedVertical = 8,
            LineSingle = 9
        };

        #endregion

        #region Constructors....

        /// <summary>
        /// CellValueChanged is deliberately not attached here; PageLoaded attaches it after the
        /// rows are filled so that populating cells does not create new details.
        /// </summary>
        public DecorationPage()
        {
            InitializeComponent();
            InitialContextMenu();
            Loaded += PageLoaded;
            Unloaded += PageUnloaded;
            decorationFeatureList.SelectionChanged += gridViewSelectionChanged;
            decorationFeatureList.CellMouseDown += gridViewCellMouseDown;
            decorationType.SelectionChanged += decorationTypeSelectionChanged;
            SizeChanged += DecorationPage_SizeChanged;
        }

        #endregion

        #region Methods....
        /// <summary>
        /// Hard cast of the page's DataContext; a DataContext of any other non-null type throws
        /// InvalidCastException.
        /// </summary>
        public UiContextData UiContextData
        {
            get { return (UiContextData)DataContext; }
        }
        /// <summary>
        /// Clears every position, repeated value and the interval on the detail bound to the
        /// fields, and marks the page modified; nothing happens while no row is selected.
        /// </summary>
        public void Reset()
        {
            if (null != container.DataContext)
            {
                DefinitionDetail detail = container.DataContext as DefinitionDetail;

                detail.StartEasting = null;
                detail.StartNorthing = null;
                detail.EndEasting = null;
                detail.EndNorthing = null;
                detail.AddStartEasting = null;
                detail.AddStartNorthing = null;
                detail.AddEndEasting = null;
                detail.AddEndNorthing = null;

                detail.RepeatedDistance = null;
                detail.RepeatedElevation = null;
                detail.Interval = null;

                // The type combo and elevation text are only cleared when enabled, so disabled
                // controls keep showing what they hold.
                if (decorationType.IsEnabled)
                    decorationType.SelectedItem = null;

                if (numericElevation.IsEnabled)
                    numericElevation.Text = String.Empty;

                Modified = true;
            }
        }

        /// <summary>
        /// The runtime type name, used by Validate as the ValidateTarget that points back at this
        /// page.
        /// </summary>
        public String Identity
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Set by Reset, OnTargetUpdated and every SaveFieldsToDetail call; PageLoaded resets it to
        /// false as its final step.
        /// </summary>
        public Boolean Modified
        {
            get;
            private set;
        }

        /// <summary>
        /// Any binding target update on the page counts as an edit.
        /// </summary>
        private void OnTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs args)
        {
            Modified = true;
        }


        /// <summary>
        /// Walks the details in collection order and stops at the first one with an empty title or
        /// an empty feature class name; the title is checked first, so a detail missing both
        /// reports the title message, and an empty collection is valid.
        /// </summary>
        public bool Validate()
        {
            bool isValid = true;

            foreach (DefinitionDetail detail in UiContextData.ProfileDetailsDecoration)
            {
                if (String.IsNullOrEmpty(detail.Title))
                {
                    isValid = false;
                    UiContextData.ValidateMessage = Properties.Resources.AdminProfileDesignerWarnMessageEmptyTitle;
                    break;
                }

                if (String.IsNullOrEmpty(detail.ProfileFeatureClassName))
                {
                    isValid = false;
                    UiContextData.ValidateMessage = string.Format(Properties.Resources.AdminProfileDesignerWarnMessageEmptyProfileFeatureClassName, detail.Title);
                    break;
                }           
            }

            // Tests the message rather than isValid, so a message already present also sets this
            // page as the target.
            if (!String.IsNullOrEmpty(UiContextData.ValidateMessage))
            {
                UiContextData.ValidateTarget = Identity;
            }

            return isValid;
        }


        /// <summary>
        /// handle datagridview selection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewSelectionChanged(object sender, EventArgs e)
        {
            // Blocks the attribute handlers from saving while the controls are switched to the
            // newly selected detail.
            isSavedValue = false;

            // Handlers are detached before filling the combos and text boxes so the new values are
            // not written into any detail; they are reattached at the end.
            UnassignAttributeValueHandlers(); 
            if (null != (container.DataContext as DefinitionDetail))
            {
                // DataContext still holds the previously selected detail here, so its field values
                // are saved before the binding moves.
                SaveFieldsToDetail(container.DataContext as DefinitionDetail, false);
            }

            // MultiSelect is off and full-row selection is used, so index 0 is the only selection;
            // with no selected row nothing is loaded and the controls stay disabled.
            DataGridViewRow row = decorationFeatureList.SelectedRows.Count > 0 ? decorationFeatureList.SelectedRows[0] : null;

            // Cell 0 is the DetailTitle column whose Tag carries the detail; the user's blank new
            // row has no Tag, which leaves DataContext null and the controls disabled.
            container.DataContext = row?.Cells[0].Tag as DefinitionDetail;

            if (null != (container.DataContext as DefinitionDetail))
            {
                // Controls are enabled before InitialFieldsWithDetail, which then narrows the
                // position fields to the ones the detail's type allows.
                ChangeUIControlsState(true, false);
                InitialFieldsWithDetail(container.DataContext as DefinitionDetail);
            }
            else
            {
                ChangeUIControlsState(false, false);
            }

            isSavedValue = true;
            AssignAttributeValueHandlers(); 
        }

        /// <summary>
        /// Unload event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageUnloaded(object sender, RoutedEventArgs e)
        {
            // Detached on unload because PageLoaded attaches it again; without this a reload would
            // run the handler twice per edit.
            decorationFeatureList.CellValueChanged -= gridViewCellValueChanged;
        }

        /// <summary>
        /// Load event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            isSavedValue = false;

            ChangeUIControlsState(false, false);

            //create the DataGridView, and initial it with datasource
            decorationFeatureList.SelectionChanged -= gridViewSelectionChanged;
            // SelectionChanged is detached around this reset so it does not fire a save against
            // the previously bound detail.
            decorationFeatureList.Columns.Clear();
            decorationFeatureList.SelectionChanged += gridViewSelectionChanged;
            // Columns are created first because AddDefinitionDetailIntoDataGrid addresses cells by
            // the names DetailTitle and ProfileFeature.
            InitalGridView(decorationFeatureList, UiContextData.Document.Connection);
            AddDefinitionDetailIntoDataGrid(UiContextData.ProfileDetailsDecoration, decorationFeatureList, UiContextData.Document.Connection);

            // The type lists are built before SelectFirstRow, whose InitialFieldsWithDetail looks
            // up the bound detail's type in them.
            InitialDecorationTypeList();

            SelectFirstRow(decorationFeatureList);

            // Attached only after the rows and their cells are filled, so filling them does not go
            // through the new-row path.
            decorationFeatureList.CellValueChanged += gridViewCellValueChanged;

            isSavedValue = true;

            // Loading can reach SaveFieldsToDetail, which sets Modified, so it is cleared last to
            // report an unedited page after a load.
            Modified = false;
        }

        /// <summary>
        /// handle gridview cell value changed event,
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Relies on single, full-row selection set in InitalGridView, so the edited cell lies
            // in SelectedRows[0].
            DataGridViewRow row = decorationFeatureList.SelectedRows[0];

            DefinitionDetail detail = row.Cells["DetailTitle"].Tag as DefinitionDetail;

            // A null Tag marks the user's new row: a detail is created through DefinitionDao with
            // the next ID, registered with UiContextData, bound to the fields and stored on the
            // title cell so later edits reuse it.
            if (detail == null)//the new row 
            {
                ChangeUIControlsState(true, false);

                row.ContextMenuStrip = contextMenuDesigner;

                DefinitionDao<DefinitionDetail> DefinitionDetailDao = new DefinitionDao<DefinitionDetail>(UiContextData.Document.Connection);

                detail = DefinitionDetailDao.CreateOne();

                detail.ID = DefinitionDetailDao.NextID().ToString();

                UiContextData.AddDecorationDetail(detail);


                // Lets an Interval change on the new detail be synced into its repeated property
                // by detail_PropertyChanged.
                detail.PropertyChanged += detail_PropertyChanged;

                container.DataContext = detail;
                row.Cells["DetailTitle"].Tag = detail;
            }
            // A cell edited to null leaves the detail unchanged.
            if (row.Cells[e.ColumnIndex].Value != null)
            {
                switch (e.ColumnIndex)
                {
                    // Column 0 is the title; the value is copied and nothing else needs updating.
                    case 0:
                        {
                            detail.Title = row.Cells[e.ColumnIndex].Value.ToString();
                            return;
                        }
                    // Column 1 is the feature class; a name not found in the connection is stored
                    // on the detail but leaves the controls as they are.
                    case 1:
                        {
                            detail.ProfileFeatureClassName = row.Cells[e.ColumnIndex].Value.ToString();
                            if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
                            {
                                FeatureClass featureClass = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);
                                row.Cells["ProfileFeature"].Tag = featureClass;

                                if (featureClass.Type == FeatureClassType.Point)
                                {
                                    decorationType.ItemsSource = pointTypes;
                                }
                                else
                                {
                                    decorationType.ItemsSource = lineTypes;
                                }

                                // Index 0 is the single type in both lists, so changing the
                                // feature class restarts the detail as a single decoration; this
                                // raises decorationTypeSelectionChanged, which clears the repeated
                                // values and saves.
                                decorationType.SelectedIndex = 0;
                                decorationType.DisplayMemberPath = "Name";

                                // The decoration type combo keeps the enabled state it already
                                // has; the other fields are cleared, the filters get the new
                                // attribute list and the positions follow the selected type.
                                ChangeUIControlsState(false, true);
                                // Indices 1 to 5 address the five attribute and value pairs.
                                for (int i = 1; i < 6; i++)
                                {
                                    System.Windows.Controls.ComboBox combo = GetComboxByIndex(i);
                                    System.Windows.Controls.TextBox textBox = GetTextBoxByIndex(i);

                                    if ((combo != null) && (textBox != null))
                                    {
                                        combo.ItemsSource = featureClass.Attributes;
                                        combo.DisplayMemberPath = "Name";
                                        combo.IsEnabled = true;
                                        textBox.IsEnabled = true;
                                    }
                                }
                                // Re-enables only the position and interval fields the selected
                                // type allows, after ChangeUIControlsState disabled them all.
                                DecorationType selectedType = decorationType.SelectedItem as DecorationType;
                                if (selectedType != null)
                                {
                                    UpdateControlState(selectedType);
                                }

                                // The selection is cleared because an attribute of the previous
                                // class would not belong to the new list.
                                distanceAttribute.ItemsSource = AdminUtility.GetFeatureClassAttributes(UiContextData.Document.Connection, detail.ProfileFeatureClassName);
                                distanceAttribute.SelectedItem = null;
                                row.Cells[e.ColumnIndex].Tag = featureClass;

                                // FeatureSettingPage decides, from the feature class, whether the
                                // distance attribute combo is usable.
                                FeatureSettingPage.ChangeDistanceAttributeState(featureClass, distanceAttribute);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// On a type change the old repeated values are cleared, then SaveFieldsToDetail copies
        /// Interval into the property matching the new type; switching from horizontal to vertical
        /// with Interval 10 leaves RepeatedElevation null and RepeatedDistance 10.
        /// </summary>
        private void decorationTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != (container.DataContext as DefinitionDetail))
            {
                System.Windows.Controls.ComboBox combo = sender as System.Windows.Controls.ComboBox;
                DefinitionDetail detail = container.DataContext as DefinitionDetail;
                // Clearing the selection to null adds no items, so it changes nothing on the
                // detail.
                if (e.AddedItems.Count > 0)
                {
                    DecorationType decoType = e.AddedItems[0] as DecorationType;

                    if (null != decoType)
                    {
                        detail.RepeatedDistance = null;
                        detail.RepeatedElevation = null;
                        // IsDropDownOpen is true only while the user picks from the open list;
                        // only then does a single type also clear Interval.
                        SaveFieldsToDetail(detail, combo.IsDropDownOpen);

                        UpdateControlState(decoType);
                    }
                }
            }
        }

        /// <summary>
        /// Each of the four positions is handled alike: a position the type disables loses its text
        /// and its add-profile checkbox, while one it enables keeps what it holds; line types
        /// enable all four and point types only the start pair.
        /// </summary>
        private void UpdateControlState(DecorationType decoType)
        {
            if (!decoType.StartEastEnabled)
            {
                StartEasting.Text = String.Empty;
                // decoType.StartEastEnabled is false in this branch, so this unchecks the box.
                AddProfileWidth1.IsChecked = decoType.StartEastEnabled;
            }
            StartEasting.IsEnabled = decoType.StartEastEnabled;
            AddProfileWidth1.IsEnabled = decoType.StartEastEnabled;

            if (!decoType.StartNorthEnabled)
            {
                StartNorthing.Text = String.Empty;
                AddProfileHeight1.IsChecked = decoType.StartNorthEnabled;
            }
            StartNorthing.IsEnabled = decoType.StartNorthEnabled;
            AddProfileHeight1.IsEnabled = decoType.StartNorthEnabled;

            if (!decoType.EndEastEnabled)
            {
                EndEasting.Text = String.Empty;
                AddProfileWidth2.IsChecked = decoType.EndEastEnabled;
            }
            EndEasting.IsEnabled = decoType.EndEastEnabled;
            AddProfileWidth2.IsEnabled = decoType.EndEastEnabled;

            if (!decoType.EndNorthEnabled)
            {
                EndNorthing.Text = String.Empty;
                AddProfileHeight2.IsChecked = decoType.EndNorthEnabled;
            }
            EndNorthing.IsEnabled = decoType.EndNorthEnabled;
            AddProfileHeight2.IsEnabled = decoType.EndNorthEnabled;

            // Only the repeated types enable the elevation field that holds the interval.
            numericElevation.IsEnabled = decoType.IntervalEnabled;
        }

        /// <summary>
        /// Builds a WinForms context menu with a single delete item, since the grid itself does not
        /// allow row deletion.
        /// </summary>
        private void InitialContextMenu()
        {
            this.contextMenuDesigner = new System.Windows.Forms.ContextMenuStrip();
            this.deleteProfileDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.contextMenuDesigner.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteProfileDefinitionToolStripMenuItem});
            this.contextMenuDesigner.Name = "contextMenuDesigner";
            this.contextMenuDesigner.Size = new System.Drawing.Size(100, 35);

            this.deleteProfileDefinitionToolStripMenuItem.Name = "deleteProfileDefinitionToolStripMenuItem";
            this.deleteProfileDefinitionToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.deleteProfileDefinitionToolStripMenuItem.Text = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridViewDeleteContextMenu;
            this.deleteProfileDefinitionToolStripMenuItem.Click += new System.EventHandler(this.deleteProfileDefinitionToolStripMenuItem_Click);
        }

        /// <summary>
        /// The selected row's first cell carries the detail; the blank new row has none, so
        /// deleting it does nothing.
        /// </summary>
        private void deleteProfileDefinitionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DefinitionDetail detail = decorationFeatureList.SelectedRows[0].Cells[0].Tag as DefinitionDetail;

            if (null != detail)
            {
                string strCaption = string.Format("{0} - {1}", Properties.Resources.ProfileDesignerTitle, Properties.Resources.AdminDataGridViewDeleteCaption);
                // The detail is removed from UiContextData and the grid only after the user
                // answers Yes.
                if (Autodesk.Map.IM.Forms.Desktop.TaskDialogResult.Yes == Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(
                    Properties.Resources.AdminDataGridViewDeleteConfirmMsg,
                    strCaption,
                    Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.YesNo,
                    Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Warning))
                {
                    UiContextData.RemoveDecorationDetail(detail);
                    decorationFeatureList.Rows.Remove(decorationFeatureList.SelectedRows[0]);
                }
            }
        }

        /// <summary>
        /// Row index -1 is the column header, which is ignored.
        /// </summary>
        private void gridViewCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right-click selects the clicked row, so the context menu acts on that row.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && !decorationFeatureList.Rows[e.RowIndex].Selected)
            {
                decorationFeatureList.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Column widths are recomputed whenever the page is resized.
        /// </summary>
        private void DecorationPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdminUtility.SetColumnWidthDataGrid(decorationFeatureList);
        }

        /// <summary>
        /// Must stay paired with UnassignAttributeValueHandlers; attaching twice without a detach
        /// in between would save twice per change.
        /// </summary>
        private void AssignAttributeValueHandlers()
        {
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

        private void UnassignAttributeValueHandlers()
        {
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
        /// Keeps each attribute in at most one of the five combos: picking an attribute clears any
        /// other combo showing the same name, and that clearing raises its own SelectionChanged
        /// with no added items, which only saves.
        /// </summary>
        private void attributeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                Autodesk.Map.IM.Data.Attribute attribute = e.AddedItems[0] as Autodesk.Map.IM.Data.Attribute;

                for (int i = 1; i < 6; i++)
                {
                    System.Windows.Controls.ComboBox combo = GetComboxByIndex(i);

                    if (combo != sender)
                    {
                        Autodesk.Map.IM.Data.Attribute indexedAttribute = combo.SelectedItem as Autodesk.Map.IM.Data.Attribute;

                        if ((indexedAttribute != null) && (attribute != null) && (indexedAttribute.Name.Equals(attribute.Name)))
                        {
                            combo.SelectedItem = null;
                        }
                    }
                }
            }

            // Skipped while isSavedValue is false, so filling combos from a detail is not written
            // back.
            if ((isSavedValue)&& (null != container.DataContext))
            {
                SaveFieldsToDetail(container.DataContext as DefinitionDetail, false);
            }
        }

        /// <summary>
        /// Typing in any value box rebuilds the detail's attribute list from all five pairs.
        /// </summary>
        private void attributeValueChanged(object sender, TextChangedEventArgs e)
        {
            if ((null != container.DataContext) && isSavedValue)
            {
                //only save these value , do not save the position, wait for the interval changed to automatically save the position
                SaveFieldsToDetail(container.DataContext as DefinitionDetail, false);
            }
        }


        /// <summary>
        /// Looks up the named control "cbAttribute" plus the index, for example "cbAttribute3" for
        /// 3; indexes outside 1 to 5, or a name that finds no ComboBox, give null.
        /// </summary>
        private System.Windows.Controls.ComboBox GetComboxByIndex(int index)
        {
            System.Windows.Controls.ComboBox combo = null;

            if (index > 0 && index <= 5)//five pairs of attribute and value
            {
                String comboFieldName = String.Format("cbAttribute{0}", index);

                object comboObject = FindName(comboFieldName);

                if ((comboObject != null) && (comboObject is System.Windows.Controls.ComboBox))
                {
                    combo = comboObject as System.Windows.Controls.ComboBox;
                }
            }

            return combo;
        }

        /// <summary>
        /// Same lookup as GetComboxByIndex for the "tbValue" text boxes, returning null outside 1
        /// to 5.
        /// </summary>
        private System.Windows.Controls.TextBox GetTextBoxByIndex(int index)
        {
            System.Windows.Controls.TextBox textBox = null;

            if (index > 0 && index <= 5)//five pairs of attribute and value
            {
                String textBoxFieldName = String.Format("tbValue{0}", index);

                object textBoxObject = FindName(textBoxFieldName);

                if ((textBoxObject != null) && (textBoxObject is System.Windows.Controls.TextBox))
                {
                    textBox = textBoxObject as System.Windows.Controls.TextBox;
                }
            }

            return textBox;
        }


        /// <summary>
        /// Enables or disables every editor; decorationTypeExcepted leaves the type combo's
        /// selection and enabled state untouched. Disabling also clears the attribute pairs and the
        /// type selection, but position text is left for UpdateControlState to clear.
        /// </summary>
        private void ChangeUIControlsState(bool enabled, bool decorationTypeExcepted)
        {
            if (!enabled && !decorationTypeExcepted)//clear the decoration type field
                decorationType.SelectedItem = null;

            if (!decorationTypeExcepted)
            {
                decorationType.IsEnabled = enabled;
            }

            distanceAttribute.IsEnabled = enabled;
            numericElevation.IsEnabled = enabled;
            StartEasting.IsEnabled = enabled;
            AddProfileWidth1.IsEnabled = enabled;
            StartNorthing.IsEnabled = enabled;
            AddProfileHeight1.IsEnabled = enabled;
            EndEasting.IsEnabled = enabled;
            AddProfileWidth2.IsEnabled = enabled;
            EndNorthing.IsEnabled = enabled;
            AddProfileHeight2.IsEnabled = enabled;

            // Index 0 returns null from both lookups and is skipped, so only pairs 1 to 5 change.
            for (int i = 0; i < 6; i++)
            {
                System.Windows.Controls.ComboBox combo = GetComboxByIndex(i);
                System.Windows.Controls.TextBox textBox = GetTextBoxByIndex(i);

                if ((combo != null) && (textBox != null))
                {
                    if (!enabled)
                    {
                        combo.SelectedItem = null;
                        textBox.Text = string.Empty;
                    }

                    combo.IsEnabled = enabled;
                    textBox.IsEnabled = enabled;
                }
            }
        }

        /// <summary>
        /// Fills the fields from a detail: the type is derived from its stored values, the
        /// attribute combos are filled from the feature class and the matching type entry is then
        /// selected without running the type change handler.
        /// </summary>
        private void InitialFieldsWithDetail(DefinitionDetail detail)
        {
            DecoType decoType = GetDecorationType(detail);

            DecorationType decorationTypeObj = null;
            if (decoType != DecoType.Unknown)
            {
                List<DecorationType> source = null;
                // For example LineRepeatedHorizontal (6) is above PointSingle (5) and takes
                // lineTypes, while PointRepeatedVertical (4) takes pointTypes.
                if (decoType > DecoType.PointSingle)
                {
                    source = lineTypes;
                }
                else
                {
                    source = pointTypes;
                }

                if (source != null)
                {
                    decorationType.ItemsSource = source;
                    decorationType.DisplayMemberPath = "Name";
                    foreach (DecorationType type in source)
                    {
                        if (type.DecoType == decoType)
                        {
                            decorationTypeObj = type;
                            break;
                        }
                    }
                }
            }



            if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
            {
                FeatureClass featureClass = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);

                FeatureSettingPage.InitilComboBoxWithFeatureClassAttributes(distanceAttribute, featureClass, detail.DistanceAttribute);

                //initial the attribute combobox , if detail.Attributes.Count bigger than 0 then init the combobox
                for (int i = 1; i < 6; i++)
                {
                    System.Windows.Controls.ComboBox combo = GetComboxByIndex(i);
                    System.Windows.Controls.TextBox textBox = GetTextBoxByIndex(i);

                    if ((combo != null) && (textBox != null))
                    {
                        combo.ItemsSource = featureClass.Attributes;
                        combo.DisplayMemberPath = "Name";
                        combo.SelectedItem = null;
                        textBox.Text = string.Empty;

                        // Stored attributes fill the combos in order, so a detail with two
                        // attributes fills pairs 1 and 2 and leaves 3 to 5 empty; attributes past
                        // the fifth are not shown.
                        if (detail.Attributes.Count > (i - 1))
                        {
                            Autodesk.Map.IM.Profile.API.Definition.Attribute profileAttribute = detail.Attributes[i - 1];

                            combo.SelectedItem = featureClass.Attributes[profileAttribute.Name];
                            textBox.Text = profileAttribute.Value;
                        }
                    }
                }

            }
            else
            {
                // Without a known feature class there is no attribute list, so the distance
                // attribute is disabled and cleared.
                distanceAttribute.IsEnabled = false;
                distanceAttribute.SelectedItem = null;
            }

            if (null != decorationTypeObj)
            {
                // Detached because decorationTypeSelectionChanged would clear RepeatedDistance and
                // RepeatedElevation, losing the stored repeat value while only displaying it.
                decorationType.SelectionChanged -= decorationTypeSelectionChanged;
                decorationType.SelectedItem = decorationTypeObj;

                // The interval field shows the repeat value for the type: RepeatedElevation for
                // horizontal types and RepeatedDistance for vertical types; single types leave
                // Interval as it is.
                if (decorationTypeObj.DecoType == DecoType.PointRepeatedHorizontal||decorationTypeObj.DecoType == DecoType.LineRepeatedHorizontal)
                {
                    detail.Interval = detail.RepeatedElevation;
                }
                else if (decorationTypeObj.DecoType == DecoType.LineRepeatedVertical || decorationTypeObj.DecoType == DecoType.PointRepeatedVertical)
                {
                    detail.Interval = detail.RepeatedDistance;
                }

                UpdateControlState(decorationTypeObj);

                decorationType.SelectionChanged += decorationTypeSelectionChanged;
            }
        }

        /// <summary>
        /// Marks the page modified, syncs Interval into the repeated property of the selected type,
        /// then replaces the detail's attribute list from the five pairs; with no type selected the
        /// interval is left alone but attributes are still saved.
        /// </summary>
        private void SaveFieldsToDetail(DefinitionDetail detail, bool userAction)
        {
            Modified = true;

            DecorationType decoType = decorationType.SelectedItem as DecorationType;

            //save attributes
            if (decoType != null)
            {
                if ((decoType.DecoType == DecoType.LineSingle) || (decoType.DecoType == DecoType.PointSingle))
                {
                    // Only a user's pick clears the interval, so loading or syncing a single-type
                    // detail keeps its value.
                    if (userAction)//only do that When userAction
                        detail.Interval = null;//clear the interval value,then when user select other interval row, it won't add the single one
                }
                else
                {
                    if ((decoType.DecoType == DecoType.LineRepeatedHorizontal) || (decoType.DecoType == DecoType.PointRepeatedHorizontal))
                    {
                        // With Interval 10 and a horizontal type, RepeatedElevation becomes 10;
                        // RepeatedDistance is left as the type change handler set it.
                        detail.RepeatedElevation = detail.Interval;
                    }
                    else
                    {
                        detail.RepeatedDistance = detail.Interval;
                    }
                }
            }

            // A fresh list each call replaces the whole attribute list; with pairs 1 and 3
            // selected and 2 empty it holds two entries, which reload into pairs 1 and 2.
            List<Autodesk.Map.IM.Profile.API.Definition.Attribute> attributes = new List<Autodesk.Map.IM.Profile.API.Definition.Attribute>();
            for (int i = 1; i < 6; i++)
            {
                System.Windows.Controls.ComboBox combo = GetComboxByIndex(i);
                System.Windows.Controls.TextBox textBox = GetTextBoxByIndex(i);

                if ((combo != null) && (textBox != null) && (combo.SelectedItem != null))
                {
                    Autodesk.Map.IM.Data.Attribute attribute = combo.SelectedItem as Autodesk.Map.IM.Data.Attribute;

                    // Value text is trimmed, so " 12 " is stored as "12".
                    attributes.Add(new Autodesk.Map.IM.Profile.API.Definition.Attribute(attribute.Name, textBox.Text.Trim()));
                }
            }
            detail.Attributes = attributes;

        }

        /// <summary>
        /// Each list starts with its single type, which gridViewCellValueChanged relies on when it
        /// selects index 0; point types enable only the start position, line types both positions,
        /// and the repeated types also enable the interval.
        /// </summary>
        private void InitialDecorationTypeList()
        {
            pointTypes = new List<DecorationType>(3);
            pointTypes.Add(new DecorationType(Autodesk.Map.IM.Profile.Properties.Resources.AdminDecorationTypePointSingle, DecoType.PointSingle, true, true, false, false, false));
            pointTypes.Add(new DecorationType(Autodesk.Map.IM.Profile.Properties.Resources.AdminDecorationTypePointRepeatedHori, DecoType.PointRepeatedHorizontal, true, true, false, false, true));
            pointTypes.Add(new DecorationType(Autodesk.Map.IM.Profile.Properties.Resources.AdminDecorationTypePointRepeatedVert, DecoType.PointRepeatedVertical, true, true, false, false, true));

            lineTypes = new List<DecorationType>(3);
            lineTypes.Add(new DecorationType(Autodesk.Map.IM.Profile.Properties.Resources.AdminDecorationTypeLineSingle, DecoType.LineSingle, true, true, true, true, false));
            lineTypes.Add(new DecorationType(Autodesk.Map.IM.Profile.Properties.Resources.AdminDecorationTypeLineRepeatedHori, DecoType.LineRepeatedHorizontal, true, true, true, true, true));
            lineTypes.Add(new DecorationType(Autodesk.Map.IM.Profile.Properties.Resources.AdminDecorationTypeLineRepeatedVert, DecoType.LineRepeatedVertical, true, true, true, true, true));

        }

        /// <summary>
        /// Selects and fills the first row whose title cell holds a detail; with no such row
        /// nothing is selected and the controls stay disabled from PageLoaded.
        /// </summary>
        private void SelectFirstRow(System.Windows.Forms.DataGridView gridView)
        {
            UnassignAttributeValueHandlers();
            foreach (DataGridViewRow row in gridView.Rows)
            {
                if ((row.Cells["DetailTitle"].Tag != null) && (row.Cells["DetailTitle"].Tag is Autodesk.Map.IM.Profile.API.DefinitionDetail))
                {
                    Autodesk.Map.IM.Profile.API.DefinitionDetail detail = row.Cells["DetailTitle"].Tag as Autodesk.Map.IM.Profile.API.DefinitionDetail;

                    row.Selected = true;
                    ChangeUIControlsState(true, false);
                    container.DataContext = detail;

                    InitialFieldsWithDetail(detail);

                    break;
                }
            }
            AssignAttributeValueHandlers();
        }

        /// <summary>
        /// Single, full-row selection lets handlers read SelectedRows[0]; users add rows through
        /// the grid's new row but delete only through the context menu.
        /// </summary>
        private void InitalGridView(DataGridView grid, TBConnection connection)
        {
            grid.ReadOnly = false;
            grid.MultiSelect = false;
            grid.RowHeadersVisible = false;
            grid.AllowUserToAddRows = true;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            grid.AllowUserToResizeRows = false;

            // Column 0, named DetailTitle, holds the title text and carries the detail in its
            // cells' Tag.
            DataGridViewTextBoxColumn titleColumn = new DataGridViewTextBoxColumn();
            titleColumn.ReadOnly = false;
            titleColumn.HeaderText = Properties.Resources.AdminDataGridHeaderDetailHeader;
            titleColumn.Name = "DetailTitle";
            titleColumn.MaxInputLength = 255;
            grid.Columns.Add(titleColumn);

            // Column 1, named ProfileFeature, offers the feature classes from AdminUtility and
            // stores the chosen class name as the cell value.
            DataGridViewComboBoxColumn profileFeatureClassNameColumn = new DataGridViewComboBoxColumn();
            profileFeatureClassNameColumn.HeaderText = Properties.Resources.AdminDataGridHeaderProfileFeatureClass;
            profileFeatureClassNameColumn.Name = "ProfileFeature";
            profileFeatureClassNameColumn.DataSource = AdminUtility.GetProfileFCListForDetail(connection);
            profileFeatureClassNameColumn.ValueMember = "Name";
            grid.Columns.Add(profileFeatureClassNameColumn);

            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.AutoResizeRows();
        }


        /// <summary>
        /// Adds one row per detail with the context menu, the title and the detail as Tag; the
        /// feature class cell is filled only when the class exists in the connection, otherwise it
        /// stays blank.
        /// </summary>
        private void AddDefinitionDetailIntoDataGrid(System.Collections.Generic.ICollection<DefinitionDetail> details, System.Windows.Forms.DataGridView gridView, TBConnection connection)
        {
            foreach (Autodesk.Map.IM.Profile.API.DefinitionDetail detail in details)
            {
                int rowindex = gridView.Rows.Add();
                System.Windows.Forms.DataGridViewRow row = gridView.Rows[rowindex];

                // Subscribing here makes later Interval changes on loaded details sync into their
                // repeated properties.
                detail.PropertyChanged += detail_PropertyChanged;

                row.ContextMenuStrip = contextMenuDesigner;  //add a context menu to delete

                row.Cells["DetailTitle"].Value = detail.Title;
                row.Cells["DetailTitle"].Tag = detail;

                if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
                {
                    FeatureClass featureClass = connection.FeatureClasses.Get(detail.ProfileFeatureClassName);

                    row.Cells["ProfileFeature"].Value = featureClass.Name;
                    row.Cells["ProfileFeature"].Tag = featureClass;
                }      
            }

            AdminUtility.SetColumnWidthDataGrid(gridView);
        }

        /// <summary>
        /// the PropertyChanged event handler, only the Interval need to be updated, meanings detail item is clicked to the repeated point interval list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void detail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Interval triggers a save, which copies the new interval into RepeatedElevation
            // or RepeatedDistance for the selected type and rebuilds the attribute list.
            if (e.PropertyName.Equals("Interval"))
            {
                Autodesk.Map.IM.Profile.API.DefinitionDetail detail = sender as Autodesk.Map.IM.Profile.API.DefinitionDetail;

                if (detail != null)
                {
                    SaveFieldsToDetail(detail, false);
                }
            }
        }

        /// <summary>
        /// Derives the type from the feature class kind and the stored repeat values, checking
        /// RepeatedElevation before RepeatedDistance; a point class with RepeatedElevation 5 and
        /// RepeatedDistance 10 gives PointRepeatedHorizontal, and with neither it gives
        /// PointSingle.
        /// </summary>
        private DecoType GetDecorationType(DefinitionDetail detail)
        {
            if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
            {
                FeatureClass featureClass = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);

                if (featureClass.Type == FeatureClassType.Point)
                {
                    if (detail.RepeatedElevation != null)
                        return DecoType.PointRepeatedHorizontal;
                    else if (detail.RepeatedDistance != null)
                        return DecoType.PointRepeatedVertical;
                    else
                        return DecoType.PointSingle;
                }
                else if (featureClass.Type == FeatureClassType.LineString)
                {
                    if (detail.RepeatedElevation != null)
                        return DecoType.LineRepeatedHorizontal;
                    else if (detail.RepeatedDistance != null)
                        return DecoType.LineRepeatedVertical;
                    else
                        return DecoType.LineSingle;
                }
            }

            // Reached for an empty or unknown class name and for classes that are neither point
            // nor line string.
            return DecoType.Unknown;
        }
        #endregion
    }
}
