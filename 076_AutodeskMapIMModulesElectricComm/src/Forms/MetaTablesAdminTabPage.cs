/*
 * Builds an admin tab page with two grids over the electric feature classes: one assigns each
 * class a device type, the other picks a primary and an optional secondary voltage attribute.
 * ActivateFirstTime loads the classes once and fills the device grid, then the voltage grid. Each
 * row's Tag holds its backing record, a DeviceClass or a VoltageAttribute, and CellValueChanged
 * handlers write cell edits back to it through Update. Filling the voltage grid can itself add or
 * update records when no usable primary is stored, and it reports classes with no voltage
 * candidates in one dialog. Column widths are stretched to fill each grid on load and on every
 * resize.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Tools.Localization;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    using TabPage = System.Windows.Forms.TabPage;
    /// <summary>
    /// Electric Meta Tables admin dataGridView and edit controls.
    /// </summary>
    internal class MetaTablesAdminTabPage : TabPage, IElectricExplorerAdminTabPage
    {
        public MetaTablesAdminTabPage()
        {
            InitializeComponent();
        }

        #region IExplorerAdminTabPage Members

        /// <summary>
        /// Must be set before ActivateFirstTime, because both grid initializers read
        /// Document.Connection.
        /// </summary>
        public Autodesk.Map.IM.Forms.Document Document { get; set; }

        public void ActivateFirstTime()
        {
            ElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection) as ElectricHelper;

            IList<FeatureClass> devicefeatureClasses = electricHelper.GetElectricalFeatureClasses();

            // The device grid is filled first, so it is already populated if the voltage grid
            // throws FeatureClassNotFoundException.
            InitDeviceClassGridView(devicefeatureClasses);
            InitVoltageAttributeGridView(devicefeatureClasses);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Set datagrid view columns, rows.
        /// </summary>
        private void InitDeviceClassGridView(IList<FeatureClass> deviceFeatureClasses)
        {
            // Initialize Device Type column
            InitDeviceTypeColumn();

            // Create DeviceClasses object
            DeviceClasses deviceClasses = new DeviceClasses(Document.Connection);

            // One row is added per feature class, and the grid is sorted only after every row
            // exists.
            foreach (FeatureClass featureClass in deviceFeatureClasses)
            {
                // Add a row and get reference to it for later manipulation
                int newRowIndex = dataGridViewDeviceClasses.Rows.Add();
                DataGridViewRow dataRow = dataGridViewDeviceClasses.Rows[newRowIndex];

                // Fill in valeus for Feature Class and Device Type
                dataRow.Cells[0].Value = featureClass.Caption;
                // The indexer is keyed by feature class ID; the null check below covers classes
                // without a device class record.
                DeviceClass deviceClass = deviceClasses[featureClass.ID];
                // A missing record or NotSupported leaves the cell null, so the column's
                // NullValue, an empty caption, is shown.
                if (deviceClass == null || deviceClass.DeviceType == DeviceType.NotSupported)
                {
                    dataRow.Cells[1].Value = null;
                }
                else
                {
                    dataRow.Cells[1].Value = deviceClass.DeviceType;
                }

                // Remember the device class object
                dataRow.Tag = deviceClass;
            }

            // Sorting by caption moves the rows with their Tag, so each row keeps its record.
            dataGridViewDeviceClasses.Sort(columnFeatureClassDeviceClass, System.ComponentModel.ListSortDirection.Ascending);

            AdjustColumnWidthDataGrid(dataGridViewDeviceClasses);

            // The handler is attached only after the initial values are set, so filling the grid
            // does not write anything back.
            dataGridViewDeviceClasses.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewDeviceClasses_CellValueChanged);
        }

        private void InitVoltageAttributeGridView(IList<FeatureClass> deviceFeatureClasses)
        {
            // Without the voltage attribute table nothing can be shown, so the whole page fails
            // with that table name.
            VoltageAttributes voltageAttribute = VoltageAttributesExtension.GetVoltageAttributes(Document.Connection);
            if (voltageAttribute == null)
            {
                throw new FeatureClassNotFoundException("EL_VOLTAGE_ATTRIBUTE");
            }

            // Items are Attribute objects that show their Caption; at load a cell's Value is an
            // Attribute, while after an edit it may be the Name string, which the change handler
            // checks for.
            columnFirstVotageAttribute.DisplayMember = "Caption";
            columnFirstVotageAttribute.ValueMember = "Name";

            columnSecondaryVoltageAttribute.DisplayMember = "Caption";
            columnSecondaryVoltageAttribute.ValueMember = "Name";
            // Makes the blank entry added to each secondary list appear as an empty cell.
            columnSecondaryVoltageAttribute.DefaultCellStyle.NullValue = string.Empty;

            // Collects the caption of each class that has no voltage candidates, one per line, for
            // the error dialog.
            StringBuilder invalidFCs = new StringBuilder();

            foreach (var featureClass in deviceFeatureClasses)
            {
                var voltageAttributeForFC = voltageAttribute[featureClass.ID];

                bool isNewVoltageAttribute = false;
                bool modified = false;

                // The new record exists only in memory here; it is saved by Add further down and
                // only if the class has candidates.
                if (voltageAttributeForFC == null)
                {
                    voltageAttributeForFC = new VoltageAttribute(Document.Connection)
                    {
                        FeatureClassId = featureClass.ID
                    };

                    isNewVoltageAttribute = true;
                }

                int newRowIndex = dataGridViewVotageAttribute.Rows.Add();
                DataGridViewRow dataRow = dataGridViewVotageAttribute.Rows[newRowIndex];

                var fc = Document.Connection.FeatureClasses.Get(voltageAttributeForFC.FeatureClassId);
                dataRow.Tag = voltageAttributeForFC;
                dataRow.Cells[0].Value = fc.Caption;

                var candidates = GetVoltageAttributes(fc);

                DataGridViewComboBoxCell primaryVoltagCell = dataRow.Cells[1] as DataGridViewComboBoxCell;

                // With no candidates, the row keeps empty combo boxes and a new record is never
                // added.
                if (candidates.Count < 1)
                {
                    invalidFCs.AppendLine(fc.Caption);
                }
                else
                {
                    foreach (var candidate in candidates)
                    {
                        primaryVoltagCell.Items.Add(candidate);
                    }

                    // A stored primary is kept only if the class still has that attribute.
                    // Otherwise the first candidate replaces it and the record is flagged as
                    // modified. For example, if the stored name no longer exists, candidates[0]
                    // becomes the primary and is saved.
                    if (!string.IsNullOrEmpty(voltageAttributeForFC.PrimaryVoltageName) &&
                        fc.Attributes.Contains(voltageAttributeForFC.PrimaryVoltageName))
                    {
                        primaryVoltagCell.Value = fc.Attributes[voltageAttributeForFC.PrimaryVoltageName];
                    }
                    else
                    {
                        modified = true;
                        voltageAttributeForFC.PrimaryVoltageName = candidates[0].Name;
                        primaryVoltagCell.Value = candidates[0];
                    }

                    DataGridViewComboBoxCell secondVoltagCell = dataRow.Cells[2] as DataGridViewComboBoxCell;

                    // The secondary list leaves out the current primary, compared
                    // case-insensitively, so the same attribute cannot be chosen for both.
                    foreach (var candidate in candidates)
                    {
                        if (!candidate.Name.Equals(voltageAttributeForFC.PrimaryVoltageName, StringComparison.OrdinalIgnoreCase))
                        {
                            secondVoltagCell.Items.Add(candidate);
                        }
                    }

                    // The trailing empty string lets the user select no secondary voltage.
                    secondVoltagCell.Items.Add(string.Empty);

                    if (!string.IsNullOrEmpty(voltageAttributeForFC.SecondaryVoltageName))
                    {
                        secondVoltagCell.Value = fc.Attributes[voltageAttributeForFC.SecondaryVoltageName];
                    }
                    else
                    {
                        secondVoltagCell.Value = string.Empty;
                    }

                    // A new record is added. An existing record is saved only when its primary was
                    // replaced above.
                    if (isNewVoltageAttribute)
                    {
                        voltageAttribute.Add(voltageAttributeForFC);
                    }
                    else if (modified)
                    {
                        voltageAttributeForFC.Update();
                    }
                }
            }

            dataGridViewVotageAttribute.Sort(columnFeataureClassVoltageAttribute, System.ComponentModel.ListSortDirection.Ascending);

            AdjustColumnWidthDataGrid(dataGridViewVotageAttribute);

            // The handler is attached after filling, as for the device grid.
            dataGridViewVotageAttribute.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewVotageAttribute_CellValueChanged);

            // The dialog appears once, after both grids are ready, and lists every class that had
            // no candidates.
            if (invalidFCs.Length > 0)
            {
                TaskDialog.Show(null, Electric.Common.Properties.Resources.ConfigureVoltageAttributesErrorMainInstruction,
                    Electric.Common.Properties.Resources.ConfigureVoltageAttributesErrorTitle,
                    Electric.Common.Properties.Resources.ConfigureVoltageAttributesErrorMessage, TaskDialogButtons.OK,
                    TaskDialogIcons.Error, invalidFCs.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the attributes of the class that are child columns of relations whose parent
        /// domain is EL_VOLTAGE_TBD, compared case-insensitively. The list follows the order of the
        /// relations, so the first such relation supplies the default primary. It returns an empty
        /// list when no relation matches.
        /// </summary>
        private List<Autodesk.Map.IM.Data.Attribute> GetVoltageAttributes(FeatureClass featureClass)
        {
            var attributes = new List<Autodesk.Map.IM.Data.Attribute>();

            var relations = Document.Connection.Relations[featureClass.Name, false, true];

            foreach (var relation in relations)
            {
                if (relation.ParentDomain != null &&
                    relation.ParentDomain.Name.Equals("EL_VOLTAGE_TBD", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        attributes.Add(featureClass.Attributes.Get(relation.ChildColumnName));
                    }
                    catch (AttributeNotFoundException ex)
                    {
                        // A relation that names a column missing from the class is reported as an
                        // InvalidRelationException that wraps the lookup error.
                        throw new InvalidRelationException(relation, ex);
                    }
                }
            }

            return attributes;
        }

        /// <summary>
        /// Initialize Device Type grid view column
        /// </summary>
        private void InitDeviceTypeColumn()
        {
            // Builds display-name and DeviceType pairs from the EL_Device_Type domain. Entries
            // whose ID is not a defined DeviceType value are skipped, and an empty domain value
            // falls back to the enum's localized description.
            List<KeyValuePair<string, DeviceType>> deviceTypeList = new List<KeyValuePair<string, DeviceType>>();

            Domain deviceTypeDomain = Document.Connection.Domains.Get("EL_Device_Type");
            foreach (DomainEntry domain in deviceTypeDomain.Entries)
            {
                if (Enum.IsDefined(typeof(DeviceType), domain.ID))
                {
                    DeviceType deviceType = (DeviceType)domain.ID;
                    string name = domain.Value;
                    if (string.IsNullOrEmpty(name))
                    {
                        name = EnumLocalize.GetEnumDescription(deviceType);
                    }

                    deviceTypeList.Add(new KeyValuePair<string, DeviceType>(name, deviceType));
                }
            }

            columnDeviceType.DataSource = deviceTypeList;
            columnDeviceType.DisplayMember = "Key";
            columnDeviceType.ValueMember = "Value";
            // Pairs NotSupported with empty text, so rows without a usable device type show a
            // blank cell.
            columnDeviceType.DefaultCellStyle.NullValue = new KeyValuePair<string, DeviceType>(string.Empty, DeviceType.NotSupported);
        }

        private void dataGridViewDeviceClasses_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView != null)
            {
                DataGridViewRow dataRow = dataGridView.Rows[e.RowIndex];

                DeviceClass deviceClass = dataRow.Tag as DeviceClass;
                if (deviceClass != null)
                {
                    DataGridViewCell changedCell = dataRow.Cells[e.ColumnIndex];
                    object value = changedCell.Value;
                    // Only a DeviceType value is written back; a cleared cell holds no DeviceType
                    // and is ignored. Rows whose Tag is null were never saved, so edits to them
                    // are dropped.
                    if (value is DeviceType)
                    {
                        DeviceType deviceType = (DeviceType)value;
                        // The enum value is stored as its numeric ID before Update persists the
                        // record.
                        deviceClass.DeviceTypeID = (long)deviceType;
                        deviceClass.Update();
                    }
                }
            }
        }

        private void dataGridViewVotageAttribute_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView != null)
            {
                DataGridViewRow dataRow = dataGridView.Rows[e.RowIndex];

                VoltageAttribute voltageAttribute = dataRow.Tag as VoltageAttribute;
                if (voltageAttribute != null)
                {
                    var selectedCell = dataRow.Cells[e.ColumnIndex] as DataGridViewComboBoxCell;

                    if (selectedCell != null)
                    {
                        var selectedName = selectedCell.Value as string;
                        switch (e.ColumnIndex)
                        {
                            // Changing the primary rebuilds the secondary list from the primary's
                            // own items without the new primary. For example, with candidates A,
                            // B, C, primary A and secondary B, picking B as primary leaves the
                            // secondary list as A, C and blank, and resets the secondary to blank.
                            case 1: // Primary
                                {
                                    voltageAttribute.PrimaryVoltageName = selectedName;

                                    DataGridViewComboBoxCell secondVoltagCell = dataRow.Cells[2] as DataGridViewComboBoxCell;
                                    // The secondary value may be a Name string after an edit or an
                                    // Attribute object from loading, so both forms are reduced to
                                    // a name.
                                    var secondName = secondVoltagCell.Value as string;
                                    var secondAttribute = secondVoltagCell.Value as Autodesk.Map.IM.Data.Attribute;
                                    if (secondAttribute != null)
                                    {
                                        secondName = secondAttribute.Name;
                                    }

                                    secondVoltagCell.Items.Clear();

                                    foreach (Autodesk.Map.IM.Data.Attribute item in selectedCell.Items)
                                    {
                                        if (!item.Name.Equals(selectedName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            secondVoltagCell.Items.Add(item);
                                        }
                                    }

                                    secondVoltagCell.Items.Add(string.Empty);

                                    if (!string.IsNullOrEmpty(secondName) &&
                                        secondName.Equals(selectedName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Setting this value raises CellValueChanged again for
                                        // column 2, which stores the empty secondary name and
                                        // calls Update.
                                        secondVoltagCell.Value = string.Empty;
                                    }
                                }
                                break;
                            case 2: // Secondary
                                {
                                    voltageAttribute.SecondaryVoltageName = selectedName;
                                }
                                break;
                        }

                        // Runs for both columns, so each primary or secondary change is saved at
                        // once.
                        voltageAttribute.Update();
                    }
                }
            }
        }

        private void MetaTablesAdminTabPage_Resize(object sender, EventArgs e)
        {
            AdjustColumnWidthDataGrid(dataGridViewDeviceClasses);
            AdjustColumnWidthDataGrid(dataGridViewVotageAttribute);
        }

        /// <summary>
        /// Reference http://support.microsoft.com/kb/929025/en-us
        /// </summary>
        /// <param name="dataGridView"></param>
        private static void AdjustColumnWidthDataGrid(DataGridView dataGridView)
        {
            // Sizes columns to their content, then widens them proportionally to fill the client
            // area. The target width is the grid width minus 2 border pixels, minus the row
            // headers if shown, and minus a scroll bar when the visible rows are taller than the
            // space below the headers.
            dataGridView.AutoResizeColumns();

            int columnTotalWidth = dataGridView.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);

            int targetHorizontalClientWidth = dataGridView.Width - 2;

            if (dataGridView.RowHeadersVisible)
            {
                targetHorizontalClientWidth -= dataGridView.RowHeadersWidth;
            }

            int targetVerticalClientHeight = dataGridView.Height - 2 - (dataGridView.ColumnHeadersVisible ? dataGridView.ColumnHeadersHeight : 0);
            if (dataGridView.Rows.GetRowsHeight(DataGridViewElementStates.Visible) > targetVerticalClientHeight)
            {
                targetHorizontalClientWidth -= SystemInformation.VerticalScrollBarWidth;
            }

            // Columns are only ever widened. A total of zero is skipped so the division below
            // cannot divide by zero.
            if (columnTotalWidth < targetHorizontalClientWidth && columnTotalWidth > 0)
            {
                // For example, columns of 100 and 150 in a 502-pixel grid with no headers or
                // scroll bar give a target of 500 and a factor of 2.0, so the widths become 200
                // and 300. The int cast can leave the total a few pixels short.
                float widthFactor = (float)targetHorizontalClientWidth / (float)columnTotalWidth;

                for (int i = 0; i < dataGridView.Columns.Count; i++)
                {
                    dataGridView.Columns[i].Width = (int)(dataGridView.Columns[i].Width * widthFactor);
                }
            }
        }

        #endregion

        #region Designer Components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetaTablesAdminTabPage));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.dataGridViewDeviceClasses = new System.Windows.Forms.DataGridView();
            this.columnFeatureClassDeviceClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDeviceType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.labelDeviceClass = new System.Windows.Forms.Label();
            this.dataGridViewVotageAttribute = new System.Windows.Forms.DataGridView();
            this.columnFeataureClassVoltageAttribute = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnFirstVotageAttribute = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.columnSecondaryVoltageAttribute = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.labelVotageAttribute = new System.Windows.Forms.Label();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeviceClasses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVotageAttribute)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Panel1.Controls.Add(this.dataGridViewDeviceClasses);
            this.splitContainerMain.Panel1.Controls.Add(this.labelDeviceClass);
            this.splitContainerMain.Panel2.Controls.Add(this.dataGridViewVotageAttribute);
            this.splitContainerMain.Panel2.Controls.Add(this.labelVotageAttribute);
            // 
            // dataGridViewDeviceClasses
            // 
            this.dataGridViewDeviceClasses.AllowUserToAddRows = false;
            this.dataGridViewDeviceClasses.AllowUserToDeleteRows = false;
            this.dataGridViewDeviceClasses.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewDeviceClasses, "dataGridViewDeviceClasses");
            this.dataGridViewDeviceClasses.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewDeviceClasses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDeviceClasses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnFeatureClassDeviceClass,
            this.columnDeviceType});
            this.dataGridViewDeviceClasses.MultiSelect = false;
            this.dataGridViewDeviceClasses.Name = "dataGridViewDeviceClasses";
            this.dataGridViewDeviceClasses.RowHeadersVisible = false;
            this.dataGridViewDeviceClasses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewDeviceClasses.Dock = DockStyle.Fill;
            // 
            // columnFeatureClassDeviceClass
            // 
            resources.ApplyResources(this.columnFeatureClassDeviceClass, "columnFeatureClassDeviceClass");
            this.columnFeatureClassDeviceClass.Name = "columnFeatureClassDeviceClass";
            this.columnFeatureClassDeviceClass.ReadOnly = true;
            // 
            // columnDeviceType
            // 
            resources.ApplyResources(this.columnDeviceType, "columnDeviceType");
            this.columnDeviceType.Name = "columnDeviceType";
            // 
            // labelDeviceClass
            // 
            resources.ApplyResources(this.labelDeviceClass, "labelDeviceClass");
            this.labelDeviceClass.Name = "labelDeviceClass";
            // 
            // dataGridViewVotageAttribute
            // 
            this.dataGridViewVotageAttribute.AllowUserToAddRows = false;
            this.dataGridViewVotageAttribute.AllowUserToDeleteRows = false;
            this.dataGridViewVotageAttribute.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewVotageAttribute, "dataGridViewVotageAttribute");
            this.dataGridViewVotageAttribute.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewVotageAttribute.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewVotageAttribute.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnFeataureClassVoltageAttribute,
            this.columnFirstVotageAttribute,
            this.columnSecondaryVoltageAttribute});
            this.dataGridViewVotageAttribute.MultiSelect = false;
            this.dataGridViewVotageAttribute.Name = "dataGridViewVotageAttribute";
            this.dataGridViewVotageAttribute.RowHeadersVisible = false;
            this.dataGridViewVotageAttribute.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewVotageAttribute.Dock = DockStyle.Fill;
            // 
            // columnFeataureClassVoltageAttribute
            // 
            resources.ApplyResources(this.columnFeataureClassVoltageAttribute, "columnFeataureClassVoltageAttribute");
            this.columnFeataureClassVoltageAttribute.Name = "columnFeataureClassVoltageAttribute";
            this.columnFeataureClassVoltageAttribute.ReadOnly = true;
            // 
            // columnFirstVotageAttribute
            // 
            resources.ApplyResources(this.columnFirstVotageAttribute, "columnFirstVotageAttribute");
            this.columnFirstVotageAttribute.Name = "columnFirstVotageAttribute";
            // 
            // columnSecondaryVoltageAttribute
            // 
            resources.ApplyResources(this.columnSecondaryVoltageAttribute, "columnSecondaryVoltageAttribute");
            this.columnSecondaryVoltageAttribute.Name = "columnSecondaryVoltageAttribute";
            // 
            // labelVotageAttribute
            // 
            resources.ApplyResources(this.labelVotageAttribute, "labelVotageAttribute");
            this.labelVotageAttribute.Name = "labelVotageAttribute";
            // 
            // MetaTablesAdminTabPage
            // 
            this.Controls.Add(this.splitContainerMain);
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.MetaTablesAdminTabPage_Resize);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            this.splitContainerMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeviceClasses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVotageAttribute)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainerMain;

        private System.Windows.Forms.DataGridView dataGridViewDeviceClasses;

        private System.Windows.Forms.Label labelDeviceClass;

        private System.Windows.Forms.DataGridView dataGridViewVotageAttribute;

        private System.Windows.Forms.Label labelVotageAttribute;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFeatureClassDeviceClass;
        private System.Windows.Forms.DataGridViewComboBoxColumn columnDeviceType;
        private DataGridViewTextBoxColumn columnFeataureClassVoltageAttribute;
        private DataGridViewComboBoxColumn columnFirstVotageAttribute;
        private DataGridViewComboBoxColumn columnSecondaryVoltageAttribute;
        #endregion
    }
}
