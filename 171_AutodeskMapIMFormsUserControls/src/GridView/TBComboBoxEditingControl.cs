/*
 * Grid editing control for TBComboBoxCell: a panel holding a label that shows the formatted text
 * and a dropdown button that opens a KeyValueDataDropDownList of choices.
 * PrepareEditingControlForEdit loads the current value and its text. A button click builds the
 * list from IDynamicChoice.GetChoices in initDataSource. When the list closes without Cancel, the
 * chosen key and text are stored and the grid is told the cell is dirty. The grid then reads
 * GetEditingControlFormattedValue, which returns the selected key, and TBComboBoxCell passes it to
 * SetValue. Double-clicking opens a dialog on the parent record the value refers to.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.DropDownList;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    using Panel = System.Windows.Forms.Panel;
    public class TBComboBoxEditingControl : Panel, IDataGridViewEditingControl, IThemeChange
	{
        /// <summary>
        /// Re-entry guard for initDataSource. It is true only while the choice list is being
        /// loaded.
        /// </summary>
        bool initData = false;

        /// <summary>
        /// The list is rebuilt on each button click. It stays null until the first click.
        /// </summary>
        KeyValueDataDropDownList<object> dropDownList = null;

        private AcMapThemedDropdownButton btnDropDown;
        private AcMapThemedLabel lblText;

        /// <summary>
        /// Style the grid last applied, kept so a normal selection can undo the gray italic look.
        /// </summary>
        private DataGridViewCellStyle dataGridViewCellStyle = null;
        private DataGridView editingControlDataGridView = null;
        /// <summary>
        /// Raw key of the current value: the stored value after preparation, or the chosen key
        /// after a selection.
        /// </summary>
        private Object editingControlValue = null;
        private int editingControlRowIndex = -1;
        private bool editingControlValueChanged = false;

		public TBComboBoxEditingControl()
		{
            Register();

            InitializeComponent();
		}

        internal DataGridView DataGridView
        {
            get { return EditingControlDataGridView; }
        }

        public DynamicPropertyItem DataBoundItem
        {
            get
            {
                var grid = DataGridView;
                BindingList<DynamicPropertyItem> bindingList = null;

                if (grid != null && EditingControlRowIndex > -1)
                {
                    // The grid's data source is expected to be a BindingList of
                    // DynamicPropertyItem. The row index is bounds-checked against it, so a row
                    // past the end gives null.
                    bindingList = (BindingList<DynamicPropertyItem>)grid.DataSource;

                    if (bindingList != null && bindingList.Count > 0 && bindingList.Count > EditingControlRowIndex)
                    {
                        return bindingList[EditingControlRowIndex];
                    }
                    return null;
                }

                return null;
            }
        }

        public String PropertyName
        {
            get
            {
                if (this.DataGridView == null)
                {
                    return null;
                }
                else
                {
                    // The name comes from the grid's current cell, which is the cell being edited
                    // while this control is shown.
                    return this.DataGridView.CurrentCell.OwningColumn.Name;
                }
            }
        }


        private void initDataSource()
        {
            if (initData)
            {
                return;
            }

            // Label text, font and color are saved so the finally block can restore them after the
            // temporary loading message.
            string formattedValue = (string)EditingControlFormattedValue;
            Font font = lblText.Font;
            Color foreColor = lblText.ForeColor;

            try
            {
                initData = true;

                lblText.Text = Autodesk.Map.IM.Forms.UserControls.Properties.Resources.ComboBox_InfoText_LoadingData;
                lblText.Font = new Font(this.Font, FontStyle.Italic);
                lblText.ForeColor = SystemColors.GrayText;
                // Refresh repaints at once, so the loading text is visible before the possibly
                // slow GetChoices call runs.
                this.Refresh();

                if (dropDownList != null)
                {
                    // The previous list is disposed before a new one is created, so only one list
                    // exists per control.
                    dropDownList.Dispose();
                    dropDownList = null;
                }
                dropDownList = new KeyValueDataDropDownList<object>(this);
                dropDownList.Deactivate += new EventHandler(dropDownList_Deactivate);

                PropertyDescriptor descriptor = DataBoundItem.GetPropertyDescriptor(this.PropertyName);
                // The descriptor must implement IDynamicChoice, and GetChoices must return a List
                // of key/text pairs.
                IDynamicChoice choiceSelector = (IDynamicChoice)descriptor;

                List<KeyValuePair<object, string>> keyValueCollection = (List<KeyValuePair<object, string>>)choiceSelector.GetChoices(this.DataBoundItem);
                // long.MinValue stands for no current data when selecting in the list.
                // TBComboBoxCell.SetValue maps that key back to null.
                long indexOfCurrentData = long.MinValue;
                if (this.EditingControlValue != null && !DBNull.Value.Equals(this.EditingControlValue))
                {
                    indexOfCurrentData = Convert.ToInt64(EditingControlValue);
                }

                dropDownList.DataSource = keyValueCollection;
                dropDownList.SelectedKey = indexOfCurrentData;
            }
            finally
            {
                // The finally block restores the label even when loading throws, so the loading
                // text never stays on screen.
                initData = false;

                lblText.Text = formattedValue;
                lblText.ForeColor = foreColor;
                lblText.Font = font;
                this.Refresh();
            }
        }

        void NotifyDataGridViewOfValueChange()
        {
            // Notify the DataGridView that the contents of the cell
            // have changed.
            editingControlValueChanged = true;
            this.DataGridView.NotifyCurrentCellDirty(true);
        }
        
        void dropDownList_Deactivate(object sender, EventArgs e)
        {
            // A Cancel result leaves the stored value alone and marks the control unchanged. Any
            // other close takes the selected item.
            if (dropDownList.DialogResult != DialogResult.Cancel)
            {
                KeyValuePair<object, string> data = dropDownList.SelectedItem;

                EditingControlFormattedValue = data.Value;
                EditingControlValue = data.Key;
                // The grid must be told the cell is dirty, or it will not commit the new key when
                // editing ends.
                NotifyDataGridViewOfValueChange();
                // A selection with no text is resolved here. The long.MinValue key leaves the
                // label empty. Any other key, for example 42, shows "(42)" in gray italics.
                if (String.IsNullOrEmpty((string)EditingControlFormattedValue) && EditingControlValue != null && !DBNull.Value.Equals(EditingControlValue))
                {
                    if ((long)EditingControlValue == long.MinValue)
                    {
                        EditingControlFormattedValue = null;
                    }
                    else
                    {
                        EditingControlFormattedValue = String.Format("({0})", EditingControlValue);
                        lblText.ForeColor = SystemColors.GrayText;
                        lblText.Font = new Font(lblText.Font, FontStyle.Italic);
                    }
                }
                else
                {
                    // A selection that has text goes back to the grid's style, removing any gray
                    // italic look set earlier.
                    ApplyCellStyleToEditingControl(dataGridViewCellStyle);
                }
            }
            else
            {
                editingControlValueChanged = false;
            }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.lblText.BackColor = dataGridViewCellStyle.BackColor;
            this.lblText.ForeColor = dataGridViewCellStyle.ForeColor;
            this.lblText.Font = dataGridViewCellStyle.Font;
            // The style is stored for reuse when a later selection needs the normal look again.
            this.dataGridViewCellStyle = dataGridViewCellStyle;
        }

        #region IDataGridViewEditingControl Members

		public DataGridView EditingControlDataGridView
		{
            get { return editingControlDataGridView; }
            set { editingControlDataGridView = (DataGridView)value; }
		}

		public Object EditingControlFormattedValue
		{
            get { return this.lblText.Text; }
            // The formatted value is the label text, and null is shown as an empty string.
            set { this.lblText.Text = value == null ? String.Empty : value.ToString(); }
		}

		public Object EditingControlValue
		{
            get { return editingControlValue; }
			set { editingControlValue = value; }
		}

		public int EditingControlRowIndex
		{
			get { return editingControlRowIndex; }
			set { editingControlRowIndex = value; }
		}

		public bool EditingControlValueChanged
		{
            get { return editingControlValueChanged; }
            set { editingControlValueChanged = value; }
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// Returning false leaves every key to the grid. The control reacts only to the mouse.
			return false;
        }

        public Cursor EditingPanelCursor
        {
            get { return this.Cursor; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        /// <summary>
        /// Prepare editing control to edit
        /// </summary>
        /// <param name="selectAll">passed in but ignored</param>
		public void PrepareEditingControlForEdit(bool selectAll)
		{
            // Nothing is prepared when there is no row item, so the label keeps whatever it showed
            // before.
            if (DataBoundItem == null)
            {
                return;
            }

            string name = this.PropertyName;
            DynamicPropertyItem propertyItem = DataBoundItem;
            PropertyDescriptor descriptor = propertyItem.GetPropertyDescriptor(name);

			if (descriptor != null)
			{
                    // Keep the original value so that we can check if it's changed
                    EditingControlValue = descriptor.GetValue(propertyItem);

                // The descriptor is assumed to be an IDynamicChoice. The value stored just above
                // is formatted through it for the label.
                IDynamicChoice choiceSelector = (IDynamicChoice)descriptor;
                EditingControlFormattedValue = choiceSelector.GetFormattedValue(EditingControlValue, propertyItem);

                // A value with no text but a real key gets the same "(key)" gray italic form as in
                // the cell, for example "(42)". A null or DBNull value stays empty.
                if (!String.IsNullOrEmpty((string)EditingControlFormattedValue) || EditingControlValue == null || DBNull.Value.Equals(EditingControlValue))
                    return;

                EditingControlFormattedValue = String.Format("({0})", EditingControlValue);
                lblText.ForeColor = SystemColors.GrayText;
                lblText.Font = new Font(lblText.Font, FontStyle.Italic);
            }
		}

		public Object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
            // The grid receives the selected key, not the label text. It is null until the list
            // has been built once.
            return this.dropDownList == null ? null : this.dropDownList.SelectedKey;
		}
        #endregion

        private void dropDownButton_Click(object sender, EventArgs e)
        {
            initDataSource();
            if (EditingControlValue != null && !DBNull.Value.Equals(EditingControlValue) )
            {
                // initDataSource already selects the current key. It is set again here from
                // EditingControlValue before the list is shown below this control.
                dropDownList.SelectedKey = Convert.ToInt64(EditingControlValue);
            }
            dropDownList.Show(this);
        }

        #region Designer Code
        private void InitializeComponent()
        {
            btnDropDown = new AcMapThemedDropdownButton();
            lblText = new AcMapThemedLabel();
            SuspendLayout();
            // 
            // btnDropDown
            // 
            btnDropDown.BackgroundImageLayout = ImageLayout.Center;
            btnDropDown.Dock = DockStyle.Right;
            btnDropDown.FlatAppearance.BorderSize = 0;
            btnDropDown.FlatStyle = FlatStyle.Flat;
            btnDropDown.Location = new Point(185, 0);
            btnDropDown.Name = "btnDropDown";
            btnDropDown.Size = new Size(15, 100);
            btnDropDown.TabIndex = 0;
            btnDropDown.TextImageRelation = TextImageRelation.ImageAboveText;
            btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.dropDownButton_Click);
            // 
            // lblText
            // 
            lblText.Cursor = Cursors.Default;
            lblText.Dock = DockStyle.Fill;
            lblText.FlatStyle = FlatStyle.Flat;
            lblText.Location = new Point(0, 0);
            lblText.Name = "lblText";
            lblText.Size = new Size(200, 100);
            lblText.TabIndex = 0;
            lblText.TextAlign = ContentAlignment.MiddleLeft;
            this.lblText.DoubleClick += new System.EventHandler(this.lblText_DoubleClick);
            // 
            // TBComboBoxEditingControl
            // 
            Controls.Add(btnDropDown);
            Controls.Add(lblText);
            ResumeLayout(false);

        }

        /// <summary>
        /// The label fills the panel, so its double clicks are forwarded to the panel's own
        /// handler.
        /// </summary>
        private void lblText_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        protected override void OnDoubleClick([JetBrains.Annotations.NotNull]EventArgs e)
        {
            base.OnDoubleClick(e);

            Autodesk.Map.IM.Data.TBConnection connection = null;

            try
            {
                // Only feature items can lead to a parent record. Any other item, or a missing or
                // null attribute, does nothing.
                FeaturePropertyItem item = this.DataBoundItem as FeaturePropertyItem;
                if (item == null)
                {
                    return;
                }
                connection = item.Feature.FeatureClass.Connection;
                Autodesk.Map.IM.Data.Attribute attribute = item.Feature.Attributes[this.PropertyName];
                if (attribute == null || attribute.IsDBNull)
                {
                    return;
                }
                // The attribute holds the feature id of the referenced parent record.
                long fid = attribute.ValueLong;
                string tableName = null;
                string columnName = null;
                // Get the target form to receive this data.  If this is in response to being the parent of an R1 relation then.
                List<Autodesk.Map.IM.Data.Relation> relationData = item.Feature.FeatureClass.ParentRelations;
                // First remove any relation that doesn't point to our child column
                for (int i = relationData.Count - 1; i >= 0; i--)
                {
                    // Only parent relations whose child column is this attribute are kept. Names
                    // are compared without regard to case.
                    if (!String.Equals(relationData[i].ChildColumnName, attribute.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        relationData.RemoveAt(i);
                    }
                }

                // With one matching relation, its parent table and column are used directly. With
                // zero or several, the owner of the id decides.
                if (relationData.Count == 1)
                {
                    // Easy and obvious case.
                    Autodesk.Map.IM.Data.Relation relation = relationData[0];
                    tableName = relation.ParentTableName;
                    columnName = relation.ParentColumnName;
                }
                else
                {
                    try
                    {
                        // We have to ask who responds to this FID.
                        Autodesk.Map.IM.Data.FeatureClass classResponsible = item.Feature.FeatureClass.Connection.FeatureClasses.GetFeatureClassWithFID(fid);

                        // The name of the table that would be the parent for the featureClass that responds to this value.
                        tableName = classResponsible.Name;

                        // The relation is chosen whose parent table is the feature class that owns
                        // the id. If none matches, columnName stays null and nothing opens.
                        foreach (Autodesk.Map.IM.Data.Relation relation in relationData)
                        {
                            // Use OrdinalIgnoreCase for database name with locale-specific rules but highly efficient ASCII-specific
                            if (String.Equals(relation.ParentTableName,
                                              tableName,
                                              StringComparison.OrdinalIgnoreCase) &&
                                String.Equals(relation.ChildColumnName,
                                              attribute.Name,
                                              StringComparison.OrdinalIgnoreCase))
                            {
                                tableName = relation.ParentTableName;
                                columnName = relation.ParentColumnName;
                                break;
                            }


                        }
                    }
                    catch (Autodesk.Map.IM.Data.InvalidFIDException)
                    {
                        // Try to narrow the scope of possibility.
                        // Remove all complicated data that we dont need.  Only if we get one combination of tableName and columnName should we take any action.

                        for (int i = relationData.Count - 1; i >= 0; i--)
                        {
                            // When the id resolves to no feature class, relations without a parent
                            // feature class are dropped. Exactly one survivor is used; otherwise
                            // the exception is rethrown.
                            if (relationData[i].ParentFeatureClass == null)
                            {
                                relationData.RemoveAt(i);
                            }
                        }

                        if (relationData.Count == 1)
                        {
                            tableName = relationData[0].ParentTableName;
                            columnName = relationData[0].ParentColumnName;
                        }
                        else
                        {
                            // Something is wrong, we shouldn't have had more than one FC responding to the FID.
                            throw;
                        }

                    }
                }

                // An empty table or column means no single target was found, so no dialog opens.
                if (String.IsNullOrEmpty(tableName) || String.IsNullOrEmpty(columnName))
                {
                    return;
                }

                // We must open the document in some way.  We have collected enough information for us to determine our fate.
                Document document = connection.GetDocument();
                if (document == null)
                {
                    return;
                }

                // The dialog is filtered on the parent column. For example, column "FID" and id 57
                // give "FID=57".
                document.OpenDialog(tableName, String.Format("{0}={1}", columnName, fid));
            }
            catch (System.Exception exception)
            {
                // Errors go to the document's handler when one can be reached. If it reports the
                // error as handled, the error is dropped; otherwise it is rethrown.
                if (connection != null)
                {
                    Document document = connection.GetDocument();
                    if (document != null)
                    {
                        if (exception.HandleException(document, null))
                        {
                            // expected, don't throw
                            return;
                        }
                    }
                }

                throw;
            }
        }

        #endregion

        #region ISupportTheme
        public void Register()
        {
            // The control is registered with the theme reactor, which then calls OnThemeChanged on
            // theme switches.
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }
        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }
        public void OnThemeChanged()
        {
            RefreshForTheme();
        }
        /// <summary>
        /// The panel's back color is set from the theme. Register runs before InitializeComponent,
        /// so btnDropDown can still be null when this is called.
        /// </summary>
        protected virtual void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);
            this.BackColor = AcMapCurrentTheme.ListBoxBorderColor;
            if (btnDropDown != null)
            {
                btnDropDown.SetThemeColor();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing lets the theme reactor stop holding this control after it is
                // disposed.
                Unregister();
            }
            base.Dispose(disposing);
        }
    }
}
