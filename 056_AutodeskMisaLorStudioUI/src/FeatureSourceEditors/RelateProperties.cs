/*
 * Edits one Relate (a join from the extension's primary feature class to a class in a secondary
 * feature source) through a user control. The Relate setter ties the control to the relate and its
 * feature source, then UpdateProperties copies the model into the text boxes, the class list and
 * the radio buttons. UpdateFeatureClassProperties rebuilds the grid of key-property combobox
 * pairs: one row per RelateProperty, plus a trailing blank row. User edits are not written
 * straight to the model; they go as undoable commands to the CommandHandler found from this
 * control. The selection handlers map a grid row index to the RelateProperty at the same index, so
 * row order and the relate's property order must stay in step.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using static Autodesk.MisaLor.Studio.Site.UI.SiteExplorer;
using TreeNode = System.Windows.Forms.TreeNode;
using ComboBox = System.Windows.Forms.ComboBox;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using OSGeo.MisaLor.Schema.FeatureSource;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI.FeatureSourceEditors;
using Autodesk.MisaLor.Studio.Feature.Xml;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [ToolboxItem(false)]
    public partial class RelateProperties : UserControl
    {
        //The object being worked on
        private Relate relate;
        /// <summary>
        /// Feature source of the relate's extension. Its change event is subscribed while a relate
        /// is set, and the field is kept so the handler can be detached from the same object when
        /// the relate is replaced.
        /// </summary>
        private FeatureSource currentFeatureSource;
        //To get the feature source editor
        private JoinControl joinControl;
        //To track which row in the combobox grid is being used;
        private int currentComboBoxIndex;

        /// <summary>
        /// An item of the join property comboboxes that pairs the displayed
        /// name with the real property name
        /// </summary>
        private class ComboBoxItem
        {
            /// <summary>
            /// The displayed text may carry a trailing "*" for identity properties or a
            /// "relateName." prefix for chained ones. realName is the value stored in a
            /// RelateProperty and compared during lookups.
            /// </summary>
            public string displayName;
            public string realName;

            public ComboBoxItem(string displayName, string realName)
            {
                this.displayName = displayName;
                this.realName = realName;
            }

            /// <summary>
            /// The combobox shows whatever ToString returns, so users see displayName while
            /// FindPropertyIndex and FilterItems work on realName.
            /// </summary>
            public override string ToString()
            {
                return displayName;
            }
        }

        //used for inserting a new row
        private void comboBoxGridJoinProperties_Load(object sender, EventArgs e)
        {

            // No classes are passed, so the row's comboboxes stay empty; the grid shows one blank
            // pair before any relate is set.
            ComboBoxGridRow row = CreateGridRow(null, null);
            comboBoxGridJoinProperties.AddRow(row);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RelateProperties()
        {
            this.InitializeComponent();

            this.relate = null;
            this.joinControl = null;
            this.currentFeatureSource = null;
            // -1 means no grid row has been touched yet. FindCorrespondingRelate sets it to the
            // row of the combobox the user last committed a choice in.
            this.currentComboBoxIndex = -1;
        }
        /// <summary>
        /// Public Access
        /// </summary>
        public JoinControl JoinControl
        {
            // UpdateProperties and UpdateFeatureClassProperties call this without a null check, so
            // it must be assigned before a relate with a secondary class is shown.
            get { return this.joinControl; }
            set { this.joinControl = value; }
        }

        /// <summary>
        /// The object that is being worked on
        /// identifies when a new object is set and updates the user interface based on the values contained.
        /// </summary>
        public Relate Relate
        {
            get { return this.relate; }
            set
            {
                //If a feature source is being processed
                if (this.relate != null)
                {
                    // The name-box registration and the change subscription belong to the previous
                    // relate, so they are removed before the field is overwritten. Otherwise edits
                    // to the name box would keep going to the old relate.
                    DeregisterControls();
                    this.currentFeatureSource.FeatureSourceChanged -= FeatureSource_FeatureSourceChanged;
                    this.currentFeatureSource = null;
                }

                this.relate = value;

                if (this.relate != null)
                {
                    // RegisterControls reads this.Relate, so the field must already hold the new
                    // value when it runs.
                    RegisterControls();
                    this.currentFeatureSource = this.relate.Extension.FeatureSource;
                    this.currentFeatureSource.FeatureSourceChanged += FeatureSource_FeatureSourceChanged;
                }

                // Also runs when the new value is null; that branch blanks the editable fields.
                UpdateProperties();
            }
        }

        void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Only changes to class or property structure can alter the combobox lists, so only
            // those six change types refresh the UI; all other types are ignored.
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassNameChanged:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyNameChanged:
                    UpdateProperties();
                    break;
            }
        }

        /// <summary>
        /// Updates all of the comboboxes and relavant information from the Relate object
        /// </summary>
        private void UpdateProperties()
        {
            if (this.Relate != null && this.Relate.Extension != null)
            {
                // Each text is assigned only when it differs from the model value.
                if (this.textBoxPrimaryTable.Text != this.Relate.Extension.FeatureClass)
                    this.textBoxPrimaryTable.Text = this.Relate.Extension.FeatureClass;
                // An empty ResourceId means no secondary source has been chosen: the hint text is
                // shown and the class list is emptied. Only a different id reloads the classes,
                // because UpdateClasses queries the feature source editor.
                if (Relate.ResourceId == string.Empty)
                {
                    this.textBoxDataSource.Text = LocalizedStrings.GetString("RelateProperties.SecondaryDataSourceHintText");
                    this.comboBoxSecondaryClass.Items.Clear();
                }
                else if (this.textBoxDataSource.Text != Relate.ResourceId)
                {
                    this.textBoxDataSource.Text = this.Relate.ResourceId;
                    UpdateClasses();
                }
                //Set the display for the Secondary class
                if (this.Relate.AttributeClass == string.Empty)
                {
                    if (this.comboBoxSecondaryClass.Items.Count > 0)
                    {
                        // An unset attribute class defaults to the first entry of the sorted class
                        // list. Setting SelectedIndex raises
                        // comboBoxSecondaryClass_SelectedIndexChanged before AttributeClass is
                        // assigned on the next line. The model is then written directly, not
                        // through a command.
                        this.comboBoxSecondaryClass.SelectedIndex = 0;
                        this.Relate.AttributeClass = this.comboBoxSecondaryClass.Text;
                        textBoxName.Text = this.JoinControl.GetFeatureClass(this.Relate.ResourceId, this.Relate.AttributeClass).Name;
                        UpdateFeatureClassProperties();

                    }
                }
                else if (this.comboBoxSecondaryClass.Text != Relate.AttributeClass)
                {
                    if (Relate.AttributeClass == string.Empty)
                    {
                        this.comboBoxSecondaryClass.SelectedIndex = -1;
                    }
                    else
                    {
                        // On a DropDownList combobox, setting Text selects the item with that text
                        // rather than typing free text.
                        this.comboBoxSecondaryClass.Text = this.Relate.AttributeClass;
                    }

                }

                //Fill Name
                if (this.textBoxName.Text != this.Relate.Name)
                {
                    this.textBoxName.Text = this.Relate.Name;
                }

                //Fill Join Type
                if (Relate.RelateType == RelateTypeEnum.LeftOuter)
                    this.radioButtonLeftOuterJoin.Checked = true;
                else if (RelateTypeEnum.Inner == Relate.RelateType)
                    this.radioButtonInnerJoin.Checked = true;

                // The CheckedChanged handlers add a command only when a button's state differs
                // from the model, so mirroring the model here adds none.
                if (Relate.ForceOneToOne)
                    radioButtonOneToOne.Checked = true;
                else
                    radioButtonOneToMany.Checked = true;

                // Runs last, after the name box is filled, because UpdateFeatureClassProperties
                // copies textBoxName into Relate.Name.
                UpdateFeatureClassProperties();
            }
            else
            {
                // With no relate, only these three fields are blanked; the primary table box and
                // the grid keep their last contents.
                this.textBoxDataSource.Text = string.Empty;
                this.comboBoxSecondaryClass.Text = string.Empty;
                this.textBoxName.Text = string.Empty;
               
            }
        }
        /// <summary>
        /// Update the secondary classes based on the Relate object.  This should only
        /// be called when a new Resource Id is selected.
        /// </summary>
        private void UpdateClasses()
        {
            // The list is emptied first, so it stays empty when there is no ResourceId or the
            // editor returns null.
            this.comboBoxSecondaryClass.Items.Clear();
            if (Relate.ResourceId != null && Relate.ResourceId != string.Empty)
            {
                FeatureSourceEditor editor = FeatureSourceEditor.FindFeatureSourceEditor(this);
                List<FeatureClass> classes = editor.GetFeatureClasses(this.Relate.ResourceId, null);
                if (classes != null)
                {
                    foreach (FeatureClass fc in classes)
                    {
                        // The combobox is Sorted, so entries appear in name order, not in the
                        // order the source returns them.
                        this.comboBoxSecondaryClass.Items.Add(fc.QualifiedName);
                    }
                }
            }
        }
        /// <summary>
        /// Update the feature class dependant properties based on the Relate object.
        /// </summary>
        private void UpdateFeatureClassProperties()
        {
            // Filling the grid needs both the primary class name and the secondary class name. If
            // either is missing, the else branch resets the grid to a single blank row.
            if ( this.Relate.Extension != null && this.Relate.Extension.FeatureClass != null &&
                this.Relate.Extension.FeatureClass != string.Empty &&
                this.Relate.AttributeClass != null&& this.Relate.AttributeClass != string.Empty )
            {
                // A null resource id asks the JoinControl for a class of the primary feature
                // source. chainedClasses holds the classes of the other relates, keyed by relate
                // name.
                FeatureClass primaryClass = this.JoinControl.GetFeatureClass(null, this.Relate.Extension.FeatureClass);
                SortedList chainedClasses = this.JoinControl.GetChainedFeatureClasses();
                FeatureClass secondaryClass = this.JoinControl.GetFeatureClass(this.Relate.ResourceId,
                    this.Relate.AttributeClass);

                // Writes the name box into the model directly, outside the command handler.
                this.Relate.Name = textBoxName.Text;

                //parse the Secondary class
                int dot = this.Relate.AttributeClass.LastIndexOf(":");
                // Keeps only the part after the last colon for the column header: "Schema:Parcels"
                // gives "Parcels". With no colon, LastIndexOf returns -1 and Substring(0) keeps
                // the whole name.
                string secondatyName = this.Relate.AttributeClass.Substring(dot+1);
                this.labelSecondaryColumn.Text = string.Format(LocalizedStrings.GetString("RelateProperties.SecondaryColumnLabel"),
                    secondatyName);
                try
                {
                    // StartBatchAdd and EndBatchAdd bracket the rebuild. The finally block makes
                    // sure EndBatchAdd and FilterItems run even if filling a row throws.
                    this.comboBoxGridJoinProperties.StartBatchAdd();
                    this.comboBoxGridJoinProperties.Clear();

                    if (this.Relate.GetRelatePropertiesCount() > 0)
                    {
                        ComboBoxGridRow row;
                        // Row i is built for relate property i, which FindCorrespondingRelate
                        // relies on. A stored name that is not in a row's list gives SelectedIndex
                        // -1, which shows an empty selection.
                        foreach (RelateProperty rp in this.relate.GetRelateProperties())
                        { 
                            row = CreateGridRow(primaryClass, secondaryClass, chainedClasses);
                            row.ComboBox1.SelectedIndex = this.FindPropertyIndex(row.ComboBox1, rp.FeatureClassProperty);
                            row.ComboBox2.SelectedIndex = this.FindPropertyIndex(row.ComboBox2, rp.AttributeClassProperty);
                            this.comboBoxGridJoinProperties.AddRow(row);
                        }
                    }
                    // The trailing row has nothing selected; a choice made in it adds a new
                    // RelateProperty.
                    this.comboBoxGridJoinProperties.AddRow(CreateGridRow(primaryClass, secondaryClass, chainedClasses));
                }
                finally
                {
                    this.comboBoxGridJoinProperties.EndBatchAdd();
                    this.FilterItems();
                }
            }
            else
            {
                // Same blank placeholder as the Load handler: the comboboxes have no items.
                this.comboBoxGridJoinProperties.Clear();
                this.comboBoxGridJoinProperties.AddRow(CreateGridRow(null, null));
            }
        }

        /// <summary>
        /// Use the feature properties to fill in a comboBox
        /// </summary>
        /// <param name="comboBox">the combobox to populate</param>
        /// <param name="featureClass">the featureClass that holds the properties</param>
        private void FillComboBox(System.Windows.Forms.ComboBox comboBox, FeatureClass featureClass)
        {
            // Keys are display names and values are real names. SortedList orders the items
            // alphabetically by display name, including any trailing "*". SortedList.Add throws
            // ArgumentException if a display name appears twice. BLOB and CLOB properties are left
            // out.
            SortedList<string, string> propertyList = new SortedList<string, string>();

            string pname;

            //Create a sorted list of properties
            foreach (FeatureProperty fp in featureClass.FeatureProperties)
            {
                pname = fp.Name;

                //Indicate the main key in the combo box
                if (fp.IsIdentity)
                    pname += "*";

                if (fp.DataType != FeatureDataType.DataType_BLOB &&
                    fp.DataType != FeatureDataType.DataType_Clob)

                    //Add the name
                    propertyList.Add(pname, fp.Name);
            }

            // Index 0 is always the blank item. The selection handlers treat an empty Text as
            // removing the pair, and the add path takes index 1 as the first real property of the
            // other combobox.
            comboBox.Items.Clear();
            //Add a blank item
            comboBox.Items.Add(new ComboBoxItem(string.Empty, string.Empty));

            //Add the rest of the items
            foreach (string key in propertyList.Keys)
            {
                comboBox.Items.Add(new ComboBoxItem(key, propertyList[key]));
            }   
        }

        /// <summary>
        /// Filter out all items from the comboboxes which are already being used in a join.
        /// </summary>
        private void FilterItems()
        {
            // Removes from each combobox every item whose real name is already used by a pair on
            // the same side, except the item that combobox itself has selected, so a property
            // cannot be picked for two pairs. Nothing is filtered when the relate has no
            // properties.
            if (this.Relate.GetRelatePropertiesCount() > 0)
            {
                for (int i = 0; i < comboBoxGridJoinProperties.RowCount; i++)
                {
                    ComboBoxGridRow currentRow = comboBoxGridJoinProperties.GetRow(i);

                    //Combobox1
                    for (int j = 0; j < currentRow.ComboBox1.Items.Count; j++)
                    {
                        ComboBoxItem currentItem = currentRow.ComboBox1.Items[j] as ComboBoxItem;

                        //find out if the item is selected
                        if (currentItem != currentRow.ComboBox1.SelectedItem)
                        {

                            if (this.AlreadyExists(currentItem.realName, 0))
                            {
                                //remove from from list
                                currentRow.ComboBox1.Items.Remove(currentItem);
                                // Removing an item shifts the later items down one place, so j is
                                // stepped back to examine the item that moved into slot j.
                                j--;

                            }
                        }

                    }
                    //Combobox2
                    for (int j = 0; j < currentRow.ComboBox2.Items.Count; j++)
                    {
                        ComboBoxItem currentItem = currentRow.ComboBox2.Items[j] as ComboBoxItem;

                        //find out if the item is selected
                        if (currentItem != currentRow.ComboBox2.SelectedItem)
                        {

                            // Index 1 checks the names on the secondary side.
                            if (this.AlreadyExists(currentItem.realName, 1))
                            {
                                //remove from from list
                                currentRow.ComboBox2.Items.Remove(currentItem);
                                j--;

                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Determine if the string exists in the property list.
        /// </summary>
        /// <param name="strProperty">the string to check</param>
        /// <param name="index">the direction of the join.</param>
        /// <returns>If the string already exists</returns>
        private bool AlreadyExists(string strProperty, int index)
        {
            // index 0 checks FeatureClassProperty, and any other value checks
            // AttributeClassProperty. string.Equals makes the match exact and case-sensitive.
            // Returns false when the relate has no properties.
            bool bExists = false;
            if (this.Relate.GetRelatePropertiesCount() > 0)
            {
                string propertyName;

                foreach (RelateProperty rp in this.Relate.GetRelateProperties())
                {
                    propertyName = null;

                    //I pass which property to check
                    if (index == 0)
                        propertyName = rp.FeatureClassProperty;
                    else
                        propertyName = rp.AttributeClassProperty;

                    //If the property is used, return true
                    if (propertyName.Equals(strProperty))
                    {
                        bExists = true;
                        break;
                    }

                }
            }
            return bExists;
        }

        /// <summary>
        /// Fills in the sorted combobox with the right feature class
        /// </summary>
        /// <param name="comboBox">the combobox to fill in</param>
        /// <param name="chainedClasses">the classes of the other joins, keyed by join name</param>
        /// <param name="primaryFeatureClass">the primary feature class</param>
        private void FillComboBoxChained(System.Windows.Forms.ComboBox comboBox, 
            SortedList chainedClasses, FeatureClass primaryFeatureClass)
        {
            // Builds the primary-side list from two parts. First come the primary class's own
            // properties. Then, for each other relate, its class's properties are added with the
            // relate name as a prefix: relate "Owners" with property "Id" becomes "Owners.Id".
            SortedList<string, string> propertyList = new SortedList<string, string>();

            string pname;

            //Create a sorted list of properties
            foreach (FeatureProperty fp in primaryFeatureClass.FeatureProperties)
            {
                pname = fp.Name;

                //Indicate the main key in the combo box
                if (fp.IsIdentity)
                    pname += "*";

                if (fp.DataType != FeatureDataType.DataType_BLOB &&
                    fp.DataType != FeatureDataType.DataType_Clob)

                    //Add the name
                    propertyList.Add(pname, fp.Name);
            }

            //Now add only the properties whose names aren't part dependecies on the 
            //one the user is currently made.
            string pname2;
            ArrayList dependentJoins = new ArrayList();
            // Collects the relates that use this relate's name as a prefix, directly or through a
            // chain. Their properties are kept out of the list so a pair cannot point at a relate
            // that itself builds on this one.
            dependentJoins = FindChainJoinDependencies(this.Relate.Extension, this.Relate.Name, dependentJoins);

            //each relate
            for (int i = 0; i < chainedClasses.Count; i++)
            {
                // Each value in chainedClasses is itself a SortedList; only the FeatureClass in
                // its first entry is used.
                string relateName = (string)chainedClasses.GetKey(i);
                SortedList temp = (SortedList)chainedClasses.GetByIndex(i);
                FeatureClass propertyClass = (FeatureClass)temp.GetByIndex(0);

                foreach (FeatureProperty fp in propertyClass.FeatureProperties)
                {
                    

                    pname2 = fp.Name;

                    //Indicate the main key in the combo box
                    if (fp.IsIdentity)
                        pname2 += "*";

                    // The relate being edited is skipped by name, and so are BLOB and CLOB
                    // properties.
                    if (fp.DataType != FeatureDataType.DataType_BLOB &&
                        fp.DataType != FeatureDataType.DataType_Clob
                        && relateName!=Relate.Name)             
                        if (!dependentJoins.Contains(relateName))
                        {
                            //Add the name
                            propertyList.Add(relateName + "." + pname2, relateName + "." + fp.Name);
                        }


                }

                // The combobox is rebuilt after each relate from the list gathered so far, so the
                // final pass holds every entry. If chainedClasses is empty, the items FillComboBox
                // added remain.
                comboBox.Items.Clear();
                //Add a blank item
                comboBox.Items.Add(new ComboBoxItem(string.Empty, string.Empty));

                //Add the rest of the items
                foreach (string key in propertyList.Keys)
                {
                    comboBox.Items.Add(new ComboBoxItem(key, propertyList[key]));
                }
            }
        }

        /// <summary>
        /// Walks every relate of the extension. When a primary-side property starts with
        /// "relateName.", that relate is recorded and the search recurses on its name, which
        /// gathers the transitive set. Example: if B uses "A.Id" and C uses "B.Code", calling with
        /// "A" yields [B, C]. Each name is added once, into the list passed in, which is also
        /// returned.
        /// </summary>
        public static ArrayList FindChainJoinDependencies(Extension extension, string relateName, ArrayList dependentJoins)
        {
            string property;
            foreach (Relate r in extension.GetAttributeRelates())
            {
                foreach (RelateProperty rp in r.GetRelateProperties())
                {
                    property = rp.FeatureClassProperty;
                    if (property.Contains("."))
                    {
                        string prefix = property.Substring(0,property.IndexOf("."));
                        if (prefix == relateName)
                        {
                            if (!dependentJoins.Contains(r.Name))
                                dependentJoins.Add(r.Name);
                            FindChainJoinDependencies(extension, r.Name, dependentJoins);
                        }

                    }
                }
            }
            return dependentJoins;
        }
        

        /// <summary>
        /// Determines the index of a comboboxitem that correspond to a string
        /// </summary>
        /// <param name="comboBox">the combobox to search</param>
        /// <param name="propertyName">the string to check for</param>
        /// <returns>the index of the item, or -1 if none matches</returns>
        private int FindPropertyIndex(System.Windows.Forms.ComboBox comboBox, string propertyName)
        {
            // Compares realName, so the "*" marker and the display prefix do not affect the match.
            // Returns the first matching index, or -1.
            int bIndex = -1;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                ComboBoxItem item = comboBox.Items[i] as ComboBoxItem;
                if (item.realName == propertyName)
                {
                    bIndex = i;
                    break;
                }
            }
            return bIndex;
        }



        //Creates the comboboxes
        private ComboBoxGridRow CreateGridRow(FeatureClass primary, FeatureClass secondary)
        {
            // Without both classes, the row's comboboxes stay empty. The commit handlers are
            // attached in every case, so even placeholder rows report selections.
            ComboBoxGridRow row = new ComboBoxGridRow();

            //If the new row was added fill in its values
            if (primary != null && secondary != null)
            {
                FillComboBox(row.ComboBox1, primary);
                FillComboBox(row.ComboBox2, secondary);
            }

            row.ComboBox1.SelectionChangeCommitted += new EventHandler(ComboBoxGrid1_SelectionChangeCommitted);
            row.ComboBox2.SelectionChangeCommitted += new EventHandler(ComboBoxGrid2_SelectionChangeCommitted);


            return row;
        }
        /// <summary>
        /// Like the two-argument overload, except that when chained classes are given, the primary
        /// combobox is refilled by FillComboBoxChained, replacing the list FillComboBox just built.
        /// </summary>
        private ComboBoxGridRow CreateGridRow(FeatureClass primary, FeatureClass secondary, SortedList chained)
        {
            ComboBoxGridRow row = new ComboBoxGridRow();

            //If the new row was added fill in its values
            if (primary != null && secondary != null)
            {
                FillComboBox(row.ComboBox1, primary);
                FillComboBox(row.ComboBox2, secondary);
                if (chained != null)
                {
                    FillComboBoxChained(row.ComboBox1, chained, primary);
                }
            }

            row.ComboBox1.SelectionChangeCommitted += new EventHandler(ComboBoxGrid1_SelectionChangeCommitted);
            row.ComboBox2.SelectionChangeCommitted += new EventHandler(ComboBoxGrid2_SelectionChangeCommitted);


            return row;
        }

        private void ComboBoxGrid1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
            // Besides returning this row's pair, FindCorrespondingRelate sets currentComboBoxIndex
            // to this row, and the code below depends on that index.
            RelateProperty rp = FindCorrespondingRelate(comboBox);
            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            // Otherwise, which item is selected
            if (comboBox.Text == string.Empty)
            {
                // Choosing the blank item removes this row's pair. On the trailing row there is no
                // pair, so nothing happens.
                if (rp != null)
                    handler.AddCommand(new RemoveRelatePropertyCommand(this.relate, rp));
            }
            else
            {
                //select the realName
                string primaryPropertyName = (comboBox.SelectedItem as ComboBoxItem).realName;
                // The trailing row has no pair yet. A new one is added using the first real item
                // (index 1, after the blank) of this row's secondary combobox as its partner. If
                // that list holds only the blank item, nothing is added.
                if (rp == null)
                {
                    if (comboBoxGridJoinProperties.GetRow(this.currentComboBoxIndex).ComboBox2.Items.Count > 1)
                    {
                        string secondaryPropertyName = (comboBoxGridJoinProperties.GetRow(currentComboBoxIndex).ComboBox2.Items[1] as ComboBoxItem).realName;
                        handler.AddCommand(new AddRelatePropertyCommand(this.relate,
                            primaryPropertyName, secondaryPropertyName));
                     }
                }
                else
                {
                    // An existing pair changes only its primary side; passing null keeps the old
                    // secondary value.
                    handler.AddCommand(new UpdateRelateProperty(this.relate,
                        rp, primaryPropertyName, null));

                }
            }

            //Focus back on this combobox
            this.comboBoxGridJoinProperties.GetRow(this.currentComboBoxIndex).ComboBox1.Focus();
        }

        private void ComboBoxGrid2_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
            RelateProperty rp = FindCorrespondingRelate(comboBox);

            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            // Otherwise, which item is selected
            if (comboBox.Text == string.Empty)
            {
                // Choosing the blank item removes this row's pair; on the trailing row nothing
                // happens.
                if (rp != null)
                    handler.AddCommand(new RemoveRelatePropertyCommand(this.relate, rp));
            }
            else
            {
                //select the realName
                string secondaryPropertyName = (comboBox.SelectedItem as ComboBoxItem).realName;
                if (rp == null)
                {
                    if (comboBoxGridJoinProperties.GetRow(this.currentComboBoxIndex).ComboBox1.Items.Count > 1)
                    {
                        // Mirrors the primary handler: the first real item of this row's primary
                        // combobox becomes the partner of the new pair.
                        string primaryPropertyName = 
                            (comboBoxGridJoinProperties.GetRow(currentComboBoxIndex).ComboBox1.Items[1] as ComboBoxItem).realName;
                        handler.AddCommand(new AddRelatePropertyCommand(this.relate,
                            primaryPropertyName, secondaryPropertyName));
                    }
                }
                else
                {
                    // Only the secondary side changes; passing null keeps the old primary value.
                    handler.AddCommand(new UpdateRelateProperty(this.relate, rp,
                        null, secondaryPropertyName));
                }
            }
            //Focus back on this combobox
            this.comboBoxGridJoinProperties.GetRow(this.currentComboBoxIndex).ComboBox2.Focus();
        }
        /// <summary>
        /// Finds the grid row that owns the combobox and maps its index to the relate property at
        /// the same index. Example: with two pairs, rows 0 and 1 return them, and row 2, the
        /// trailing blank row, gives null.
        /// </summary>
        private RelateProperty FindCorrespondingRelate(ComboBox comboBox)
        {
            int index = -1;
            ComboBoxGridRow row;
            for (int i = 0; i < comboBoxGridJoinProperties.RowCount; i++)
            {
                row = comboBoxGridJoinProperties.GetRow(i);
                if (row.ComboBox1 == comboBox || row.ComboBox2 == comboBox)
                {
                    index = i;
                    this.currentComboBoxIndex = i;
                    break;
                }
            }

            RelateProperty rp = null;
            try 
            { 
                // An index at or beyond the property count gives null. Any exception thrown by the
                // lookup is swallowed, and null is returned.
                rp = (index >= this.relate.GetRelatePropertiesCount() ? null : 
                    this.relate.GetRelateProperties()[this.currentComboBoxIndex]);
            }
            catch
            {}
            return rp;
        }
        /// <summary>
        /// Provide the user with a FeatureSource file open dialog, and then sets the
        /// selection to the Relates's ResourceId. Sends a command to the CommandHandler.
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void buttonSelectSource_Click(object sender, EventArgs e)
        {
            // If the current source's folder exists, the dialog opens there, and the current
            // resource is preselected.
            MisaLorStudio app = MisaLorStudio.GetInstance();

            try
            {
                // Select the title for the UI to use
                string title = LocalizedStrings.GetString("MisaLorStudio.FilterFeatureSource");

                // Open the tile Dialog to determine which Feature Source is referenced
                string filterString = OpenResourceDialogForm.GetFilterString(title,
                          new ResourceType[] { ResourceType.FeatureSource });
                OpenResourceDialogForm open = new OpenResourceDialogForm();
                open.SiteExplorer = app.SiteExplorer;
                string resourceName = string.Empty;

                if (this.Relate.ResourceId != string.Empty)
                {
                    string folderPath = ResourcePath.GetFolderPath(this.Relate.ResourceId);
                    if (app.SiteConnection.NewFolderInfo(folderPath).Exists)
                    {
                        open.InitialFolder = folderPath;
                    }
                    resourceName = app.SiteConnection.NewResourceInfo(this.Relate.ResourceId).FullName;
                }

                open.Filter = filterString;

                // Set the starting index to "Feature Sources"
                open.FilterIndex = 0;

                // If the relate has an id associated with it, select it
                if (resourceName != "")
                {
                    open.ResourceName = resourceName;
                }

                DialogResult result = FormsUtilities.SetupDialog(open);
                if (result == DialogResult.OK && open.ResourceName != Relate.ResourceId)
                {
                    //Changing the resource name will make the valid attribute classes 
                    //invalid and unavaialble so clear and restart. Note the core attribute classes
                    //are unchanged.
                    comboBoxSecondaryClass.Items.Clear();
                    // Cleared by its own command, before the ResourceId command, so that on the next
                    // UpdateProperties the class counts as unset and the first class of the new
                    // source is picked.
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(this.Relate, "AttributeClass", string.Empty,
                        LocalizedStrings.GetString("Join.RelateProperties.UndoSecondaryClassChange")));

                    // The chosen resource name is wrapped as a FeatureSource ResourceInfo, and its
                    // string form becomes the new ResourceId.
                    ResourceInfo ri = app.SiteConnection.NewResourceInfo(open.ResourceName, ResourceType.FeatureSource);
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(this.Relate,
                        "ResourceId", ri.ToString(), LocalizedStrings.GetString("Join.RelateProperties.UndoJoinSecondaryResourceIdChange")));
                }
            }
            catch (Exception exception)
            {
                // A failure while opening or applying the dialog is reported through the site
                // explorer instead of propagating.
                app.SiteExplorer.HandleError(this, exception);
            }
        }
        /// <summary>
        /// Registers all of the controls with the Control handler
        /// </summary>
        private void RegisterControls()
        {
            // Only the name box is bound. The handler turns its edits into SetPropertyCommands on
            // the Name of the relate that is current at registration time, which is why the Relate
            // setter re-registers whenever the relate changes.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            //Register the controls
            handler.RegisterTextBoxControl(this.textBoxName,
                new SetPropertyCommand(this.Relate, "Name",
                LocalizedStrings.GetString("Join.RelateProperties.UndoJoinNameChange")));
            
        }
        /// <summary>
        /// Deregister all of the controls from the command handler
        /// </summary>
        private void DeregisterControls()
        {
            //deregister all of the controls

            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            // Must undo exactly what RegisterControls set up.
            handler.DeregisterControl(this.textBoxName);
           
        }
        /// <summary>
        /// The second name has changed send a command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxSecondaryClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No command is added while the handler is executing one, or when the combobox already
            // shows the model's class. So refreshing the combobox from the model does not queue an
            // edit.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
                
            // Only change the attribute class if the selection has changed
            // and no command is being executed
            if ((this.comboBoxSecondaryClass.Text != this.Relate.AttributeClass)
                && !handler.Executing)
            {
               handler.AddCommand(new SetPropertyCommand(this.Relate,
                        "AttributeClass", this.comboBoxSecondaryClass.Text,
                        LocalizedStrings.GetString("Join.RelateProperties.UndoSecondaryClassChange")));
               // The name box is set to the Name of the class that JoinControl returns for the
               // relate's source and class, and then the grid is rebuilt; that rebuild also copies
               // the name into Relate.Name.
               textBoxName.Text = this.JoinControl.GetFeatureClass(this.Relate.ResourceId, this.Relate.AttributeClass).Name;
               UpdateFeatureClassProperties();
            }

        }

        #region resizing

        ///<summary>
        /// Resize the headers of the comboBox grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelColumnHeaders_Resize(object sender, EventArgs e)
        {
            Point p = this.labelSecondaryColumn.Location;
            // Places the secondary header at the panel's midpoint: a 400-pixel panel puts it at x
            // = 200. The vertical position is kept.
            this.labelSecondaryColumn.Location = new Point(panelColumnHeaders.Width/2, p.Y);

        }

        ///<summary>
        /// Resize the headers of the comboBox grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxGridJoinProperties_Resize(object sender, EventArgs e)
        {
            // Keeps the key-properties hint 4 pixels below the grid's bottom edge whenever the
            // grid resizes.
            Point p = this.comboBoxGridJoinProperties.Location;
            p.Y += this.comboBoxGridJoinProperties.Height;
            p.Y += 4;
            this.labelKeyProperties.Location = p;
        }

        private void RelateProperties_Resize(object sender, EventArgs e)
        {
            int minGroupBoxWidth;

            // The group box is never narrower than the name box's left offset plus the minimum
            // field width and right margin. Otherwise it takes the control's width less 30 pixels.
            minGroupBoxWidth = this.textBoxName.Location.X - this.groupBoxRelate.Location.X +
                + MisaLorStudio.MinTextFieldWidth + MisaLorStudio.TextFieldRightMargin;

            this.groupBoxRelate.Width = Math.Max(minGroupBoxWidth, (this.Width-30));

            // The text fields share one width, capped at MaxTextFieldWidth. The data source box
            // gives up room for the browse button and its spacing, and the button is placed just
            // to its right.
            int newTextWidth = this.groupBoxRelate.Width - MisaLorStudio.TextFieldRightMargin -
                this.textBoxName.Location.X;

            if (newTextWidth > MisaLorStudio.MaxTextFieldWidth)
                newTextWidth = MisaLorStudio.MaxTextFieldWidth;

            this.textBoxPrimaryTable.Width = newTextWidth;
            this.textBoxName.Width = newTextWidth;
            this.comboBoxSecondaryClass.Width = newTextWidth;
            this.textBoxDataSource.Width = newTextWidth - this.buttonSelectSource.Width
                - MisaLorStudio.BrowseButtonSpacing;
            this.buttonSelectSource.Left = this.textBoxDataSource.Right + MisaLorStudio.BrowseButtonSpacing;

            //For the left and right the panel will be offset a few pixels
            int newPanelWidth = this.groupBoxRelate.Width-5;
            //Move the Picture boxes
            int picBoxleft = newPanelWidth - this.pictureBoxLeftOuterJoin.Width - 10;

            //Panel Column Headers
            panelColumnHeaders.Width = newPanelWidth;
            // The nested resize handlers are called directly, so the header label and the hint
            // follow the new widths.
            this.panelColumnHeaders_Resize(sender, e);
            //Panel Column Combo boxes
            comboBoxGridJoinProperties.Width = newPanelWidth;
            this.comboBoxGridJoinProperties_Resize(sender, e);
            panelColumnComboboxes.Width = newPanelWidth;
            //Panel Type Of Join
            this.groupTypeOfJoin.Width = newPanelWidth;
            // All four pictures are right-aligned 10 pixels inside the panel width. The left-outer
            // picture's width is used for all of them.
            this.pictureBoxLeftOuterJoin.Left = picBoxleft;
            this.pictureBoxInnerJoin.Left = picBoxleft;
            //one to one
            this.groupBoxOneToMany.Width = newPanelWidth;
            this.pictureBoxOneToOne.Left = picBoxleft;
            this.pictureBoxOneToMany.Left = picBoxleft;
        }
        #endregion

        private void textBoxDataSource_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // The dropped data is read as TransferData. More than one resource is refused with a
            // message. A different source queues the same two commands as the browse button, with
            // the class reset first.
            ArrayList resources = ((TransferData)e.Data.GetData(typeof(TransferData))).transferResources;
            if (resources.Count > 1)
            {
                System.Windows.Forms.MessageBox.Show(LocalizedStrings.GetString(
                            "JoinControlTree.OnlyOneFeatureSource"));
            }
            else
            {
               
                ResourceInfo ri = (ResourceInfo)resources[0];
                string dataSource = ri.ToString();
                if (dataSource != this.Relate.ResourceId)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(this.Relate, "AttributeClass", string.Empty,
                        LocalizedStrings.GetString("Join.RelateProperties.UndoSecondaryClassChange")));
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new SetPropertyCommand(this.Relate, "ResourceId", dataSource, "change secondary source"));
                }
                 
            }
        }

        private void textBoxDataSource_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Offers a Link effect only when JoinControl finds a feature source resource in the
            // dragged data; otherwise the drop is refused.
            if (JoinControl.ContainsFeatureSourceResource(e.Data))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Both old values are captured when the command is constructed, so Undo restores the pair
        /// as it was then. A null argument keeps that side unchanged on Execute.
        /// </summary>
        private class UpdateRelateProperty :Command.Command
        {
            private RelateProperty relateProperty;
            private string oldPrimaryProperty;
            private string oldSecondaryProperty;

            private string primaryProperty;
            private string secondaryProperty;

            public UpdateRelateProperty(Relate relate, RelateProperty relateProperty, 
                string primaryProperty, string secondaryProperty) :
                base(LocalizedStrings.GetString("Join.RelateProperties.UndoUpdateJoinProperty"))
            {
                this.relateProperty = relateProperty;
                this.oldPrimaryProperty = relateProperty.FeatureClassProperty;
                this.oldSecondaryProperty = relateProperty.AttributeClassProperty;

                this.primaryProperty = (primaryProperty == null) ? this.oldPrimaryProperty : primaryProperty;

                this.secondaryProperty = (secondaryProperty == null) ? this.oldSecondaryProperty : secondaryProperty;
            }

            public override void Execute()
            {
                base.Execute();
                this.relateProperty.FeatureClassProperty = this.primaryProperty;
                this.relateProperty.AttributeClassProperty = this.secondaryProperty;
            }

            public override void Undo()
            {
                base.Undo();
                this.relateProperty.FeatureClassProperty = this.oldPrimaryProperty;
                this.relateProperty.AttributeClassProperty = this.oldSecondaryProperty;
            }

        }

        /// <summary>
        /// The RelateProperty is created once, in the constructor, so every Execute reinserts the
        /// same object and Undo can remove it by reference. Execute appends it at the end, matching
        /// the trailing grid row that created it.
        /// </summary>
        private class AddRelatePropertyCommand: Command.Command
        {
            private Relate relate;
            private RelateProperty relateProperty;

            public AddRelatePropertyCommand(Relate relate, string primaryProperty, string secondaryProperty) :
                base(LocalizedStrings.GetString("Join.RelateProperties.UndoAddJoinProperty"))
            {
                this.relate = relate;
                this.relateProperty = new RelateProperty();
                this.relateProperty.FeatureClassProperty = primaryProperty;
                this.relateProperty.AttributeClassProperty = secondaryProperty;
            }

            public override void Execute()
            {
                base.Execute();
                this.relate.InsertRelateProperty(this.relate.GetRelatePropertiesCount(), this.relateProperty);
            }

            public override void Undo()
            {
                base.Undo();
                this.relate.RemoveRelateProperty(this.relateProperty);
            }

        }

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
                // The position is recorded at construction, so Undo reinserts the pair at its
                // original index, and grid rows keep lining up with properties.
                this.position = this.relate.GetRelateProperties().IndexOf(relateProperty);
            }
            public override void Execute()
            {
                base.Execute();
                this.relate.RemoveRelateProperty(this.relateProperty);
            }

            public override void Undo()
            {
                base.Undo();
                this.relate.InsertRelateProperty(this.position, this.relateProperty);
            }

        }

        /// <summary>
        /// Only the left-outer button is wired. Because the two buttons are exclusive, its Checked
        /// state alone gives the type: checked means LeftOuter, unchecked means Inner.
        /// </summary>
        private void radioButtonLeftOuterJoin_CheckedChanged(object sender, EventArgs e)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            if (this.Relate.RelateType != (radioButtonLeftOuterJoin.Checked ? RelateTypeEnum.LeftOuter : RelateTypeEnum.Inner)
                && !handler.Executing)
            {
                handler.AddCommand(new SetPropertyCommand(this.Relate,
                        "RelateType", radioButtonLeftOuterJoin.Checked ? RelateTypeEnum.LeftOuter : RelateTypeEnum.Inner,
                        LocalizedStrings.GetString("Join.RelateProperties.UndoRelateTypeChange")));
                // The grid is rebuilt after the type change is queued.
                this.UpdateFeatureClassProperties();
            }
            
        }

        /// <summary>
        /// Same pattern for ForceOneToOne, wired only on the one-to-one button; its Checked state
        /// is the new value.
        /// </summary>
        private void radioButtonOneToOne_CheckedChanged(object sender, EventArgs e)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            if (this.Relate.ForceOneToOne != radioButtonOneToOne.Checked
                && !handler.Executing)
            {
                handler.AddCommand(new SetPropertyCommand(this.Relate,
                        "ForceOneToOne", radioButtonOneToOne.Checked,
                        LocalizedStrings.GetString("Join.RelateProperties.UndoForceOneToOneChange")));
                this.UpdateFeatureClassProperties();
            }
        }
    }
}
