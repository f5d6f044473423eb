/*
 * Edits one Relate on a feature source extension: the secondary feature source, its attribute
 * class, the relate name, and the pairs of key properties that link the primary class to the
 * secondary one. Setting Relate registers the name box with the command handler, subscribes to
 * schema-change events of the extension's feature source, and pulls the model into the controls
 * through UpdateProperties. User edits go through the CommandHandler as undoable commands
 * (SetPropertyCommand and the three private command classes) rather than being written to the
 * model. Grid row i mirrors relate property i, and one extra trailing row is always kept for
 * entering a new pair. Resize handlers keep the text fields, browse button and grid headers
 * aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox. Set JoinControl before
    /// Relate: the Relate setter runs UpdateProperties, which calls JoinControl.GetFeatureClass
    /// once both class names are known.
    /// </summary>
    [ToolboxItem(false)]
    public class RelateProperties_old : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxRelate;
        private System.Windows.Forms.Label labelSecondarySource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSecondaryClass;
        private System.Windows.Forms.Label labelSecondaryClass;
        private System.Windows.Forms.Button buttonSelectSource;
        /// <summary>
        /// Read-only, so only the browse button or a drag-and-drop changes the secondary source. It
        /// shows hint text while the relate has no ResourceId.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxDataSource;
        private System.Windows.Forms.Label labelResultOfJoin;
        private System.Windows.Forms.TextBox textBoxName;
        /// <summary>
        /// Each row holds two combo boxes: ComboBox1 lists primary class properties and ComboBox2
        /// lists secondary class properties.
        /// </summary>
        private ComboBoxGrid comboBoxGridJoinProperties;
        private System.Windows.Forms.Panel panelColumnHeaders;
        private System.Windows.Forms.Label labelSecondaryColumn;
        private System.Windows.Forms.Label labelPrimaryColumn;
        private System.Windows.Forms.Label labelKeyProperties;
        private System.Windows.Forms.Panel panelColumnComboboxes;
        /// <summary>
        /// Read-only display of Relate.Extension.FeatureClass.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxPrimaryTable;
        private System.Windows.Forms.Label labelPrimaryTable;
        private System.Windows.Forms.Label label;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and applies localized text and layout from the resource file. It
        /// hooks the handlers that drive the editing logic below. Layout is suspended for the whole
        /// build and resumed at the end, so the nested panels are laid out once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelateProperties_old));
            this.groupBoxRelate = new System.Windows.Forms.GroupBox();
            this.label = new System.Windows.Forms.Label();
            this.labelPrimaryTable = new System.Windows.Forms.Label();
            this.textBoxPrimaryTable = new System.Windows.Forms.TextBox();
            this.panelColumnComboboxes = new System.Windows.Forms.Panel();
            this.comboBoxGridJoinProperties = new ComboBoxGrid();
            this.labelKeyProperties = new System.Windows.Forms.Label();
            this.panelColumnHeaders = new System.Windows.Forms.Panel();
            this.labelSecondaryColumn = new System.Windows.Forms.Label();
            this.labelPrimaryColumn = new System.Windows.Forms.Label();
            this.labelResultOfJoin = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxSecondaryClass = new System.Windows.Forms.ComboBox();
            this.labelSecondaryClass = new System.Windows.Forms.Label();
            this.buttonSelectSource = new System.Windows.Forms.Button();
            this.textBoxDataSource = new System.Windows.Forms.TextBox();
            this.labelSecondarySource = new System.Windows.Forms.Label();
            this.groupBoxRelate.SuspendLayout();
            this.panelColumnComboboxes.SuspendLayout();
            this.panelColumnHeaders.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRelate
            // 
            this.groupBoxRelate.Controls.Add(this.label);
            this.groupBoxRelate.Controls.Add(this.labelPrimaryTable);
            this.groupBoxRelate.Controls.Add(this.textBoxPrimaryTable);
            this.groupBoxRelate.Controls.Add(this.panelColumnComboboxes);
            this.groupBoxRelate.Controls.Add(this.panelColumnHeaders);
            this.groupBoxRelate.Controls.Add(this.labelResultOfJoin);
            this.groupBoxRelate.Controls.Add(this.textBoxName);
            this.groupBoxRelate.Controls.Add(this.label1);
            this.groupBoxRelate.Controls.Add(this.comboBoxSecondaryClass);
            this.groupBoxRelate.Controls.Add(this.labelSecondaryClass);
            this.groupBoxRelate.Controls.Add(this.buttonSelectSource);
            this.groupBoxRelate.Controls.Add(this.textBoxDataSource);
            this.groupBoxRelate.Controls.Add(this.labelSecondarySource);
            resources.ApplyResources(this.groupBoxRelate, "groupBoxRelate");
            this.groupBoxRelate.Name = "groupBoxRelate";
            this.groupBoxRelate.TabStop = false;
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label.Name = "label";
            // 
            // labelPrimaryTable
            // 
            resources.ApplyResources(this.labelPrimaryTable, "labelPrimaryTable");
            this.labelPrimaryTable.Name = "labelPrimaryTable";
            // 
            // textBoxPrimaryTable
            // 
            resources.ApplyResources(this.textBoxPrimaryTable, "textBoxPrimaryTable");
            this.textBoxPrimaryTable.Name = "textBoxPrimaryTable";
            this.textBoxPrimaryTable.ReadOnly = true;
            // 
            // panelColumnComboboxes
            // 
            resources.ApplyResources(this.panelColumnComboboxes, "panelColumnComboboxes");
            this.panelColumnComboboxes.Controls.Add(this.comboBoxGridJoinProperties);
            this.panelColumnComboboxes.Controls.Add(this.labelKeyProperties);
            this.panelColumnComboboxes.Name = "panelColumnComboboxes";
            // 
            // comboBoxGridJoinProperties
            // 
            resources.ApplyResources(this.comboBoxGridJoinProperties, "comboBoxGridJoinProperties");
            this.comboBoxGridJoinProperties.Name = "comboBoxGridJoinProperties";
            this.comboBoxGridJoinProperties.Load += new System.EventHandler(this.comboBoxGridJoinProperties_Load);
            this.comboBoxGridJoinProperties.Resize += new System.EventHandler(this.comboBoxGridJoinProperties_Resize);
            // 
            // labelKeyProperties
            // 
            resources.ApplyResources(this.labelKeyProperties, "labelKeyProperties");
            this.labelKeyProperties.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelKeyProperties.Name = "labelKeyProperties";
            // 
            // panelColumnHeaders
            // 
            resources.ApplyResources(this.panelColumnHeaders, "panelColumnHeaders");
            this.panelColumnHeaders.Controls.Add(this.labelSecondaryColumn);
            this.panelColumnHeaders.Controls.Add(this.labelPrimaryColumn);
            this.panelColumnHeaders.Name = "panelColumnHeaders";
            this.panelColumnHeaders.Resize += new System.EventHandler(this.panelColumnHeaders_Resize);
            // 
            // labelSecondaryColumn
            // 
            resources.ApplyResources(this.labelSecondaryColumn, "labelSecondaryColumn");
            this.labelSecondaryColumn.Name = "labelSecondaryColumn";
            // 
            // labelPrimaryColumn
            // 
            resources.ApplyResources(this.labelPrimaryColumn, "labelPrimaryColumn");
            this.labelPrimaryColumn.Name = "labelPrimaryColumn";
            // 
            // labelResultOfJoin
            // 
            this.labelResultOfJoin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelResultOfJoin, "labelResultOfJoin");
            this.labelResultOfJoin.Name = "labelResultOfJoin";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxSecondaryClass
            // 
            resources.ApplyResources(this.comboBoxSecondaryClass, "comboBoxSecondaryClass");
            this.comboBoxSecondaryClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecondaryClass.FormattingEnabled = true;
            this.comboBoxSecondaryClass.Name = "comboBoxSecondaryClass";
            this.comboBoxSecondaryClass.Sorted = true;
            this.comboBoxSecondaryClass.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecondaryClass_SelectedIndexChanged);
            // 
            // labelSecondaryClass
            // 
            resources.ApplyResources(this.labelSecondaryClass, "labelSecondaryClass");
            this.labelSecondaryClass.Name = "labelSecondaryClass";
            // 
            // buttonSelectSource
            // 
            resources.ApplyResources(this.buttonSelectSource, "buttonSelectSource");
            this.buttonSelectSource.Name = "buttonSelectSource";
            this.buttonSelectSource.UseVisualStyleBackColor = true;
            this.buttonSelectSource.Click += new System.EventHandler(this.buttonSelectSource_Click);
            // 
            // textBoxDataSource
            // 
            this.textBoxDataSource.AllowDrop = true;
            resources.ApplyResources(this.textBoxDataSource, "textBoxDataSource");
            this.textBoxDataSource.Name = "textBoxDataSource";
            this.textBoxDataSource.ReadOnly = true;
            this.textBoxDataSource.DragOver += new System.Windows.Forms.DragEventHandler(this.textBoxDataSource_DragOver);
            this.textBoxDataSource.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxDataSource_DragDrop);
            // 
            // labelSecondarySource
            // 
            resources.ApplyResources(this.labelSecondarySource, "labelSecondarySource");
            this.labelSecondarySource.Name = "labelSecondarySource";
            // 
            // RelateProperties_old
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRelate);
            this.Name = "RelateProperties_old";
            this.Resize += new System.EventHandler(this.RelateProperties_Resize);
            this.groupBoxRelate.ResumeLayout(false);
            this.groupBoxRelate.PerformLayout();
            this.panelColumnComboboxes.ResumeLayout(false);
            this.panelColumnComboboxes.PerformLayout();
            this.panelColumnHeaders.ResumeLayout(false);
            this.panelColumnHeaders.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Entry in the property drop-downs. displayName is shown, and identity properties carry a
        /// trailing '*'. Commands and lookups use realName, so the marker never reaches the model.
        /// Index 0 of each list is a blank entry with both names empty.
        /// </summary>
        private class ComboBoxItem
        {
            public string displayName;      //Contains display name and may also contain * for identity property
            public string realName;     //Just the name.

            public ComboBoxItem(string displayName, string realName)
            {
                this.displayName = displayName;
                this.realName = realName;
            }

            /// <summary>
            /// The ComboBox shows ToString, so comboBox.Text returns the display name, marker
            /// included.
            /// </summary>
            public override string ToString()
            {
                return displayName;
            }
        }

        /// <summary>
        /// The relate, join control and source all stay null until a caller assigns them.
        /// </summary>
        public RelateProperties_old()
        {
            InitializeComponent();
            relate = null;
            joinControl = null;
            currentFeatureSource = null;
        }

        /// <summary>
        /// Resolves FeatureClass objects by resource id and class name. The primary class is looked
        /// up with a null resource id.
        /// </summary>
        private JoinControl_old joinControl;
        public JoinControl_old JoinControl
        {
            get { return joinControl; }
            set { joinControl = value; }
        }

        private Relate relate;

        /// <summary>
        /// Replacing the relate first undoes the old wiring. The name box is deregistered and the
        /// FeatureSourceChanged handler is removed, so the control stops reacting to the previous
        /// relate's source. Assigning null clears the text fields through UpdateProperties.
        /// </summary>
        public Relate Relate
        {
            get { return relate; }
            set
            {
                if (relate != null)
                {
                    DeregisterControls();
                    currentFeatureSource.FeatureSourceChanged -= new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                    currentFeatureSource = null;
                }
                relate = value;
                if (relate != null)
                {
                    RegisterControls();
                    // The source is kept in a field so that unsubscribing targets the same object
                    // it subscribed to, even if relate.Extension changes later.
                    currentFeatureSource = relate.Extension.FeatureSource;
                    currentFeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                }
                UpdateProperties();
            }
        }

        private FeatureSource currentFeatureSource;
        /// <summary>
        /// Only changes to classes, properties or identity properties re-sync the controls; every
        /// other change type is ignored.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.IdentityPropertyAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.IdentityPropertyRemoved:
                    UpdateProperties();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies model state into the controls. A control is written only when its value differs,
        /// so the class list is reloaded only when the ResourceId differs from the text shown.
        /// </summary>
        private void UpdateProperties()
        {
            if (Relate != null)
            {
                if (textBoxPrimaryTable.Text != Relate.Extension.FeatureClass)
                {
                    textBoxPrimaryTable.Text = Relate.Extension.FeatureClass;
                }
                // The hint text never equals a real id, so the next non-empty ResourceId always
                // differs from it and reloads the classes.
                if (Relate.ResourceId == string.Empty)
                {
                    textBoxDataSource.Text = LocalizedStrings.GetString("RelateProperties.SecondaryDataSourceHintText");
                    comboBoxSecondaryClass.Items.Clear();
                }
                else if (textBoxDataSource.Text != Relate.ResourceId)
                {
                    textBoxDataSource.Text = Relate.ResourceId;
                    UpdateClasses();
                }
                // A relate with no attribute class gets the first class in the sorted list. That
                // class is written straight to the model, outside the command handler. The name
                // box defaults to the class's Name, and UpdateFeatureClassProperties copies that
                // name into Relate.Name, so the name check below finds the two equal and keeps it.
                if (Relate.AttributeClass == string.Empty)
                {
                    if (comboBoxSecondaryClass.Items.Count > 0)
                    {
                        //Relate must have an attribute class
                        comboBoxSecondaryClass.SelectedIndex = 0;
                        Relate.AttributeClass = comboBoxSecondaryClass.Text;
                        textBoxName.Text = JoinControl.GetFeatureClass(Relate.ResourceId, Relate.AttributeClass).Name;
                        UpdateFeatureClassProperties();
                    }
                }
                else if (comboBoxSecondaryClass.Text != Relate.AttributeClass)
                {
                    if (Relate.AttributeClass == string.Empty)
                    {
                        comboBoxSecondaryClass.SelectedIndex = -1;
                    }
                    else
                    {
                        // On a DropDownList combo, setting Text selects the item with matching
                        // text.
                        comboBoxSecondaryClass.Text = Relate.AttributeClass;
                    }
                }
                if (textBoxName.Text != Relate.Name)
                {
                    textBoxName.Text = Relate.Name;
                }
                // Rebuilds the key-property grid on every sync, so it runs a second time on the
                // default-class path.
                UpdateFeatureClassProperties();
            }
            else
            {
                textBoxDataSource.Text = String.Empty;
                comboBoxSecondaryClass.Text = String.Empty;
                textBoxName.Text = String.Empty;
            }

        }

        /// <summary>
        /// Reloads the secondary class list from the feature source editor that owns this control,
        /// using the classes' qualified names. Sorted is set on the combo, so index 0 is the
        /// alphabetically first class. A null or empty ResourceId, or a null class list, leaves the
        /// combo empty.
        /// </summary>
        private void UpdateClasses()
        {
            comboBoxSecondaryClass.Items.Clear();

            if (Relate.ResourceId != null && Relate.ResourceId != string.Empty)
            {
                List<FeatureClass> featureClasses = FeatureSourceEditor.FindFeatureSourceEditor(this).GetFeatureClasses(Relate.ResourceId, null);

                if (featureClasses != null)
                {
                    foreach (FeatureClass fc in featureClasses)
                    {
                        comboBoxSecondaryClass.Items.Add(fc.QualifiedName);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the relate's property pairs. It needs both the primary class name
        /// and the attribute class; without them it shows one row with empty drop-downs.
        /// </summary>
        private void UpdateFeatureClassProperties()
        {
            if (Relate.Extension != null &&
                Relate.Extension.FeatureClass != null &&
                Relate.Extension.FeatureClass != string.Empty &&
                Relate.AttributeClass != null &&
                Relate.AttributeClass != string.Empty)
            {
                FeatureClass primaryFeatureClass = JoinControl.GetFeatureClass(null, Relate.Extension.FeatureClass);
                FeatureClass secondaryFeatureClass = JoinControl.GetFeatureClass(Relate.ResourceId, Relate.AttributeClass);

                //set the join name
                Relate.Name = textBoxName.Text;

                // The column header shows only the text after the last colon: "Schema1:Parcels"
                // gives "Parcels". With no colon, LastIndexOf returns -1 and Substring(0) keeps
                // the whole name.
                int count = Relate.AttributeClass.LastIndexOf(":");
                string suffix = Relate.AttributeClass.Substring(count + 1);

                labelSecondaryColumn.Text = string.Format(LocalizedStrings.GetString("RelateProperties.SecondaryColumnLabel"), suffix);
                try
                {
                    // Rows are added inside a batch. The finally block ends the batch even if a
                    // lookup or fill throws.
                    comboBoxGridJoinProperties.StartBatchAdd();
                    comboBoxGridJoinProperties.Clear();

                    if (Relate.GetRelatePropertiesCount() > 0)
                    {
                        // One row per existing pair, in list order, so row index equals property
                        // index; FindCorrespondingRelate depends on this. A name not found in a
                        // list gives index -1, which leaves that combo unselected.
                        foreach (RelateProperty relateProperty in relate.GetRelateProperties())
                        {
                            ComboBoxGridRow gridRow = CreateGridRow(primaryFeatureClass, secondaryFeatureClass);

                            //select the correct items from the drop down lists
                            gridRow.ComboBox1.SelectedIndex = FindPropertyIndex(gridRow.ComboBox1, relateProperty.FeatureClassProperty);
                            gridRow.ComboBox2.SelectedIndex = FindPropertyIndex(gridRow.ComboBox2, relateProperty.AttributeClassProperty);
                            comboBoxGridJoinProperties.AddRow(gridRow);
                        }
                    }
                    // A trailing row is always appended for entering a new pair.
                    comboBoxGridJoinProperties.AddRow(CreateGridRow(primaryFeatureClass, secondaryFeatureClass));
                }
                finally
                { comboBoxGridJoinProperties.EndBatchAdd(); }
            }
            else
            {
                comboBoxGridJoinProperties.Clear();
                comboBoxGridJoinProperties.AddRow(CreateGridRow(null, null));
            }
        }

        /// <summary>
        /// Lists a class's properties sorted by display name, skipping BLOB and CLOB properties.
        /// For properties "ID" (identity), "Area" and "Shape" (BLOB), the items become "", "Area",
        /// "ID*". SortedList.Add throws ArgumentException if two properties produce the same
        /// display name.
        /// </summary>
        private void FillComboBox(ComboBox comboBox, FeatureClass featureClass)
        {
            SortedList<string, string> propertyNames = new SortedList<string, string>();

            string name;
            foreach (FeatureProperty featureProperty in featureClass.FeatureProperties)
            {
                name = featureProperty.Name;
                if (featureProperty.IsIdentity)
                {
                    name += "*";
                }

                if (featureProperty.DataType != FeatureDataType.DataType_BLOB &&
                    featureProperty.DataType != FeatureDataType.DataType_Clob)
                {
                    propertyNames.Add(name, featureProperty.Name);
                }
            }

            comboBox.Items.Clear();
            // Choosing this blank first entry is how the user removes a pair (see the
            // SelectionChangeCommitted handlers).
            comboBox.Items.Add(new ComboBoxItem(string.Empty, string.Empty));

            foreach (string propertyName in propertyNames.Keys)
            {
                comboBox.Items.Add(new ComboBoxItem(propertyName, propertyNames[propertyName]));
            }
        }

        /// <summary>
        /// Matches on realName, so the '*' marker is ignored. It returns -1 when no item matches.
        /// An empty name matches the blank entry at index 0.
        /// </summary>
        private int FindPropertyIndex(System.Windows.Forms.ComboBox comboBox, string propertyName)
        {
            int index = -1;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                ComboBoxItem item = (comboBox.Items[i] as ComboBoxItem);
                if (item.realName == propertyName)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Gives the grid one empty row when it loads, before any Relate has been assigned.
        /// </summary>
        private void comboBoxGridJoinProperties_Load(object sender, EventArgs e)
        {
            ComboBoxGridRow gridRow = CreateGridRow(null, null);
            comboBoxGridJoinProperties.AddRow(gridRow);
        }

        /// <summary>
        /// If either class is null, both lists are left empty.
        /// </summary>
        private ComboBoxGridRow CreateGridRow(FeatureClass primary, FeatureClass secondary)
        {
            ComboBoxGridRow gridRow = new ComboBoxGridRow();
            if (primary != null && secondary != null)
            {
                FillComboBox(gridRow.ComboBox1, primary);
                FillComboBox(gridRow.ComboBox2, secondary);
            }

            // SelectionChangeCommitted fires only on user selection, so the programmatic
            // SelectedIndex changes made while rebuilding the grid do not create commands.
            gridRow.ComboBox1.SelectionChangeCommitted += new EventHandler(ComboBoxGrid1_SelectionChangeCommitted);
            gridRow.ComboBox2.SelectionChangeCommitted += new EventHandler(ComboBoxGrid2_SelectionChangeCommitted);

            return gridRow;
        }

        //This method adds AddRelatePropertyCommands or RemoveRelatePropertyCommands to the command handler,
        //depending on which item was selected from the combobox.
        private void ComboBoxGrid1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // The row position identifies the relate property. Null means the combo belongs to the
            // trailing new-pair row.
            RelateProperty relateProperty = FindCorrespondingRelate(comboBox);

            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            //The user selected blank
            if (comboBox.Text == string.Empty)
            {
                if (relateProperty != null)
                {
                    //Remove the corresponding relate property
                    commandHandler.AddCommand(new RemoveRelatePropertyCommand(relate, relateProperty));
                }
            }
            else
            {
                // realName drops the identity '*' before it goes into a command.
                string realName = (comboBox.SelectedItem as ComboBoxItem).realName;
                if (relateProperty == null)
                {
                    // A new pair also needs a secondary side, so it takes the first real entry
                    // (index 1, after the blank) of the first row's secondary list. For the list
                    // "", "ClassId", "Name", that gives "ClassId".
                    string secondary = (comboBoxGridJoinProperties.GetRow(0).ComboBox2.Items[1] as ComboBoxItem).realName;
                    commandHandler.AddCommand(new AddRelatePropertyCommand(relate, realName, secondary));
                }
                else
                {
                    // Passing null for the secondary side keeps its current value (see the
                    // UpdateRelateProperty constructor).
                    commandHandler.AddCommand(new UpdateRelateProperty(relate, relateProperty, realName, null));
                }
            }
        }

        /// <summary>
        /// Mirrors the primary-side handler with the sides swapped: this combo supplies the
        /// secondary property.
        /// </summary>
        private void ComboBoxGrid2_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            RelateProperty relateProperty = FindCorrespondingRelate(comboBox);

            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            //The user selected blank
            if (comboBox.Text == string.Empty)
            {
                if (relateProperty != null)
                {
                    //Remove the corresponding relate property
                    commandHandler.AddCommand(new RemoveRelatePropertyCommand(relate, relateProperty));
                }
            }
            else
            {
                string realName = (comboBox.SelectedItem as ComboBoxItem).realName;
                if (relateProperty == null)
                {
                    // The default primary side is the first real entry of the first row's primary
                    // list.
                    string primary = (comboBoxGridJoinProperties.GetRow(0).ComboBox1.Items[1] as ComboBoxItem).realName;
                    commandHandler.AddCommand(new AddRelatePropertyCommand(relate, primary, realName));
                }
                else
                {
                    commandHandler.AddCommand(new UpdateRelateProperty(relate, relateProperty, null, realName));
                }
            }
        }

        /// <summary>
        /// Finds the row that owns the combo and maps it to the pair at the same index. With two
        /// pairs, the grid has rows 0, 1 and 2, and a combo in row 2 gives null, which means a new
        /// pair.
        /// </summary>
        private RelateProperty FindCorrespondingRelate(ComboBox comboBox)
        {
            RelateProperty relateProperty = null;
            int index = -1;
            ComboBoxGridRow row;
            for (int i = 0; i < comboBoxGridJoinProperties.RowCount; i++)
            {
                row = comboBoxGridJoinProperties.GetRow(i);
                if (row.ComboBox1 == comboBox || row.ComboBox2 == comboBox)
                {
                    index = (int)i;
                    break;
                }
            }

            relateProperty =
                (index >= relate.GetRelatePropertiesCount()) ? null : relate.GetRelateProperties()[index];

            return relateProperty;
        }

        /// <summary>
        /// Undoable edit of one pair. The old values are captured at construction, so Undo restores
        /// the state from before the first Execute.
        /// </summary>
        private class UpdateRelateProperty : Command.Command
        {
            private RelateProperty relateProperty;
            private string oldPrimaryProperty;
            private string oldSecondaryProperty;
            private string primaryProperty;
            private string secondaryProperty;

            public UpdateRelateProperty(Relate relate, RelateProperty relateProperty, string primaryProperty, string secondaryProperty) :
                base(LocalizedStrings.GetString("Join.RelateProperties.UndoUpdateJoinProperty"))
            {
                this.relateProperty = relateProperty;

                this.oldPrimaryProperty = relateProperty.FeatureClassProperty;
                this.oldSecondaryProperty = relateProperty.AttributeClassProperty;

                // A null argument keeps that side unchanged, so one command can edit just one
                // side.
                this.primaryProperty = (primaryProperty == null) ? this.oldPrimaryProperty : primaryProperty;
                this.secondaryProperty = (secondaryProperty == null) ? this.oldSecondaryProperty : secondaryProperty;
            }

            public override void Execute()
            {
                base.Execute();

                relateProperty.FeatureClassProperty = primaryProperty;
                relateProperty.AttributeClassProperty = secondaryProperty;
            }

            public override void Undo()
            {
                base.Undo();

                relateProperty.FeatureClassProperty = oldPrimaryProperty;
                relateProperty.AttributeClassProperty = oldSecondaryProperty;
            }
        }

        /// <summary>
        /// The pair object is created once in the constructor. Each Execute appends that same
        /// instance at the end, and Undo removes it by reference.
        /// </summary>
        private class AddRelatePropertyCommand : Command.Command
        {
            private Relate relate;
            private RelateProperty relateProperty;

            public AddRelatePropertyCommand(Relate relate, string primaryProperty, string secondaryProperty) :
                base(LocalizedStrings.GetString("Join.RelateProperties.UndoAddJoinProperty"))
            {
                this.relate = relate;

                relateProperty = new RelateProperty();
                relateProperty.FeatureClassProperty = primaryProperty;
                relateProperty.AttributeClassProperty = secondaryProperty;
            }

            public override void Execute()
            {
                base.Execute();

                relate.InsertRelateProperty(relate.GetRelatePropertiesCount(), relateProperty);
            }

            public override void Undo()
            {
                base.Undo();

                relate.RemoveRelateProperty(relateProperty);
            }
        }

        /// <summary>
        /// Undoable removal of one pair. Undo reinserts it where it was, so the pair order, and
        /// with it the grid rows, stays as before.
        /// </summary>
        private class RemoveRelatePropertyCommand : Command.Command
        {
            private Relate relate;
            private RelateProperty relateProperty;
            private int position;

            public RemoveRelatePropertyCommand(Relate relate, RelateProperty relateProperty) :
                base(LocalizedStrings.GetString("Join.RelateProperties.UndoRemoveJoinProperty"))
            {
                this.relate = relate;
                this.relateProperty = relateProperty;
                // The index is taken at construction, before Execute removes the pair. Removing
                // the second of three pairs stores 1.
                this.position = this.relate.GetRelateProperties().IndexOf(relateProperty);
            }

            public override void Execute()
            {
                base.Execute();

                relate.RemoveRelateProperty(relateProperty);
            }

            public override void Undo()
            {
                base.Undo();

                relate.InsertRelateProperty(position, relateProperty);
            }
        }

        /// <summary>
        /// Opens a resource dialog filtered to feature sources. If a source is already set, the
        /// dialog starts in its folder (when that folder exists) with its name preselected. Any
        /// exception is reported through SiteExplorer.HandleError instead of leaving the click
        /// handler.
        /// </summary>
        private void buttonSelectSource_Click(object sender, EventArgs e)
        {
            try
            {
                string filterFeatureSource = LocalizedStrings.GetString("MisaLorStudio.FilterFeatureSource");

                ResourceType[] filterTypes = { ResourceType.FeatureSource };
                string filterString = OpenResourceDialogForm.GetFilterString(filterFeatureSource, filterTypes);

                OpenResourceDialogForm openResourceDialog = new OpenResourceDialogForm();
                openResourceDialog.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;

                string resourceName = string.Empty;
                if (Relate.ResourceId != string.Empty)
                {
                    string folderName = ResourcePath.GetFolderPath(Relate.ResourceId);
                    if (MisaLorStudio.GetInstance().SiteConnection.NewFolderInfo(folderName).Exists)
                    {
                        openResourceDialog.InitialFolder = folderName;
                    }
                    resourceName = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(Relate.ResourceId).FullName;
                }

                openResourceDialog.Filter = filterString;
                openResourceDialog.FilterIndex = 0;

                if (resourceName != "")
                {
                    openResourceDialog.ResourceName = resourceName;
                }
                DialogResult result = FormsUtilities.SetupDialog(openResourceDialog);
                if (result == DialogResult.OK)
                {
                    // Choosing a different source first clears AttributeClass and then sets
                    // ResourceId, as two commands, so the new source is never paired with a class
                    // from the old one.
                    if (openResourceDialog.ResourceName != Relate.ResourceId)
                    {
                        //Clear comboBoxSecondaryClass items
                        comboBoxSecondaryClass.Items.Clear();

                        CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(Relate, "AttributeClass", string.Empty,
                            LocalizedStrings.GetString("Join.RelateProperties.UndoSecondaryClassChange")));

                        ResourceInfo resourceInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(
                            openResourceDialog.ResourceName, ResourceType.FeatureSource);
                        CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(
                            Relate, "ResourceId", ((ResourceInfo)resourceInfo).ToString(),
                            LocalizedStrings.GetString("Join.RelateProperties.UndoJoinSecondaryResourceIdChange")));
                    }
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Edits in the name box become SetPropertyCommands on Relate.Name in the command handler
        /// found for this control.
        /// </summary>
        private void RegisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ch.RegisterTextBoxControl(textBoxName,
                                                                new SetPropertyCommand(Relate, "Name",
                                                                                     LocalizedStrings.GetString("Join.RelateProperties.UndoJoinNameChange")));
        }

        /// <summary>
        /// Undoes RegisterControls, so the name box stops writing to a relate that is being
        /// replaced.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ch.DeregisterControl(textBoxName);
        }

        /// <summary>
        /// This event also fires on programmatic selection. The text comparison skips it when the
        /// model already holds that class, and the Executing check skips it while a command runs,
        /// for example during undo. Otherwise it records the class change, defaults the name to the
        /// class's Name and rebuilds the grid.
        /// </summary>
        private void comboBoxSecondaryClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            if (comboBoxSecondaryClass.Text != Relate.AttributeClass && !ch.Executing)
            {
                ch.AddCommand(new SetPropertyCommand(Relate, "AttributeClass", comboBoxSecondaryClass.Text,
                LocalizedStrings.GetString("Join.RelateProperties.UndoSecondaryClassChange")));
                textBoxName.Text = JoinControl.GetFeatureClass(Relate.ResourceId, Relate.AttributeClass).Name;
                UpdateFeatureClassProperties();
            }
        }

        private void panelColumnHeaders_Resize(object sender, EventArgs e)
        {
            Point labelSecondaryColumnLocation = labelSecondaryColumn.Location;
            // Keeps the secondary column header starting at the horizontal middle of the header
            // panel.
            labelSecondaryColumn.Location = new Point(panelColumnHeaders.Width / 2, labelSecondaryColumnLocation.Y);
        }

        /// <summary>
        /// Keeps the key-properties note just under the grid as rows are added or removed.
        /// </summary>
        private void comboBoxGridJoinProperties_Resize(object sender, EventArgs e)
        {
            Point location = comboBoxGridJoinProperties.Location;
            //top of labelKeyPropertiesLocation should be at bottom of comboBoxGridJoinPropertiesLocation, and contain the value
            location.Y += comboBoxGridJoinProperties.Height;
            //small offset
            location.Y += 4;
            labelKeyProperties.Location = location;
        }

        /// <summary>
        /// The group box is never narrower than the fields' left offset plus the minimum field
        /// width and the right margin. Text fields fill the remaining width up to
        /// MaxTextFieldWidth. For example, a group box 400 wide, a margin of 10 and the name box at
        /// x=120 give 270, unless that exceeds the maximum.
        /// </summary>
        private void RelateProperties_Resize(object sender, EventArgs e)
        {
            int minWidth = (textBoxName.Location.X - groupBoxRelate.Location.X) + MisaLorStudio.MinTextFieldWidth + MisaLorStudio.TextFieldRightMargin;
            groupBoxRelate.Width = Math.Max(minWidth,this.Width-5);

            int maxTextFieldWidth = groupBoxRelate.Width - MisaLorStudio.TextFieldRightMargin - textBoxName.Location.X;
            if (maxTextFieldWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                maxTextFieldWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            textBoxPrimaryTable.Width = maxTextFieldWidth;
            textBoxName.Width = maxTextFieldWidth;
            comboBoxSecondaryClass.Width = maxTextFieldWidth;

            // The data source box gives up the button's width plus spacing, and the button sits
            // just to its right.
            textBoxDataSource.Width = maxTextFieldWidth - buttonSelectSource.Width - MisaLorStudio.BrowseButtonSpacing;
            buttonSelectSource.Left = textBoxDataSource.Right + MisaLorStudio.BrowseButtonSpacing;

            // The header panel takes the grid's width, then the header label is repositioned by
            // calling its resize handler directly.
            panelColumnHeaders.Width = comboBoxGridJoinProperties.Width;
            panelColumnHeaders_Resize(sender, e);
        }

        /// <summary>
        /// Takes the dropped Site Explorer resources and accepts exactly one. It then records the
        /// same two commands as the browse button: clear AttributeClass, then set ResourceId.
        /// </summary>
        private void textBoxDataSource_DragDrop(object sender, DragEventArgs e)
        {
            System.Collections.ArrayList transferResources = (System.Collections.ArrayList)((SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData")).transferResources;

            if (transferResources.Count > 1)
            {
                MessageBox.Show(LocalizedStrings.GetString("JoinControlTree.OnlyOneFeatureSource"));
                return;
            }

            ResourceInfo ri = (ResourceInfo)transferResources[0];
            string resourceId = ((ResourceInfo)ri).ToString();

            if (resourceId != Relate.ResourceId)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(Relate, "AttributeClass", string.Empty,
                    LocalizedStrings.GetString("Join.RelateProperties.UndoSecondaryClassChange")));
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(
                Relate, "ResourceId", resourceId, "change secondary source"));
            }
        }

        /// <summary>
        /// Shows the Link effect only for data holding a feature source resource. Any other data
        /// gets None, so it cannot be dropped.
        /// </summary>
        private void textBoxDataSource_DragOver(object sender, DragEventArgs e)
        {
            if (JoinControl_old.ContainsFeatureSourceResource(e.Data))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
    }
}
