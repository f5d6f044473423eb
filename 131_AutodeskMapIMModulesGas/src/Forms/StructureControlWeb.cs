/*
 * Web workflow control that lets the user either pick an existing structure from a combo box or
 * type a name for a new one, and pushes each choice into the shared StructureData. The constructor
 * fills the combo box, then reads a per-user setting that decides which radio button starts
 * checked and which inputs are visible. The radio click handlers swap that visibility, set or
 * clear the data's new name, and write the choice back to the same setting. StructureData keeps
 * the two choices exclusive: setting a name clears the selected structure, and selecting a
 * structure clears the name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
    /// <summary>
    /// UserControl for selecting an Existing structure ( or creating one if it does not exist ) during the creation of 
    /// a Facility 
    /// </summary>
    internal class StructureControlWeb : WorkflowUserControlWeb
    {
        /// <summary>
        /// Shared workflow data; every user choice is forwarded here rather than kept in the
        /// control.
        /// </summary>
        private StructureData _data;
        /// <summary>
        /// Theme and key locate the stored mode. Only the value ExistingStructure selects
        /// existing-structure mode; any other stored value, or none, falls through to create mode.
        /// </summary>
        private const string SettingsThema = "Autodesk.Map.IM.Module.Gas.Workflows";
        private const string FacilityCreationSettingsKey = "FacilityCreation";
        private const string ChooseExistingStructureSetting = "ExistingStructure";
        private const string CreateNewStructureSetting = "NewStructure";
        /// <summary>
        /// Assigned CurrentUser in the constructor, so the remembered mode is kept per user.
        /// </summary>
        private Settings.Dependency settingsDependency;
        private IContainer components;
        private GroupBox groupBox1;
        private ComboBox cbxStructures;
        private TextBox _txtNewStructureName;
        private Button btnSave;
        private RadioButton chooseExistingStructureRadio;
        private RadioButton createStructureRadio;

        #region STRUCTORS

        /// <summary>
        /// a structurecontrol containing a structure data
        /// </summary>
        /// <param name="data"></param>
        internal StructureControlWeb(StructureData data) :
            base(data)
        {
            // Controls must exist before FillComboboxItems and the visibility code below touch
            // them.
            InitializeComponent();

            _data = data;
            //load the existing settings
            _data.RetrieveSettings();
            // Keeps the control's Enabled state in step with the data's ControlEnabled whenever
            // the data reports a change.
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
            // Filling happens before the DesignMode check, so the combo box is populated in the
            // designer too.
            FillComboboxItems();
            if (DesignMode)
            {
                return;
            }
            Enabled = _data.ControlEnabled;

            settingsDependency = Settings.Dependency.CurrentUser;
            chooseExistingStructureRadio.ManagedByServer = true;
            createStructureRadio.ManagedByServer = true;

            // The stored mode decides both the checked radio button and which inputs start
            // visible.
            string settingValue = Document.Settings.ReadString(SettingsThema, FacilityCreationSettingsKey, settingsDependency);
            if (settingValue == ChooseExistingStructureSetting)
            {
                chooseExistingStructureRadio.Checked = true;
                // The -1 guard matters because SetSelectedStructure throws for an FID that is not
                // in the structure list.
                if (GetSelectedStructureID() != -1)
                {
                    _data.SetSelectedStructure(GetSelectedStructureID());
                }
                cbxStructures.Visible = true;
                _txtNewStructureName.Visible = false;
                btnSave.Visible = false;                
            }
            else
            {
                createStructureRadio.Checked = true;
                // The box's current text is pushed even if empty. An empty name leaves
                // CreateStructure false, so mandatory data stays incomplete until a name is saved.
                _data.SetNewStructureName(_txtNewStructureName.Text);
                cbxStructures.Visible = false;
                _txtNewStructureName.Visible = true;
                btnSave.Visible = true;                
            }
        }


        #endregion STRUCTORS

        #region internal

        /// <summary>
        /// Get the name of the structure that should be created
        /// </summary>
        internal string NewStructureName
        {
            get { return _txtNewStructureName.Text; }
        }

        private void FillComboboxItems()
        {
            FeatureList structures = _data.Structures;
            foreach (Feature feature in structures)
            {
                Autodesk.Map.IM.Data.Attribute att = feature.Attributes["NAME_NUMBER"];
                if (att.IsDBNull)
                {
                    // Features with a null NAME_NUMBER get an item that shows only the FID.
                    cbxStructures.Items.Add(new StructureListBoxItem(feature.FID));
                }
                else
                {
                    cbxStructures.Items.Add(new StructureListBoxItem(feature.FID, att.ValueString));
                }
            }
            if (cbxStructures.Items.Count > 0)
            {
                // Calls the handler directly with null arguments so the data reflects the initial
                // combo selection.
                cbxStructures_SelectionChanged(null, null);
            }
        }
        #endregion internal

        #region private

        #endregion private

        #region events

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        private void cbxStructures_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            // Selecting a structure in the data also clears any pending new name there.
            _data.SetSelectedStructure(GetSelectedStructureID());
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A null or empty name only shows a message box; the data keeps its previous state.
            if (String.IsNullOrEmpty(_txtNewStructureName.Text))
            {
                Application.MessageBox(Resources.NoStructureNameDefined, Resources.ModuleName);
            }
            else
            {
                _data.SetNewStructureName(_txtNewStructureName.Text);
            }
        }

        private void CreateStructureRadioClicked(object sender, EventArgs e)
        {
            cbxStructures.Visible = false;
            _txtNewStructureName.Visible = true;
            btnSave.Visible = true;

            // SetNewStructureName also clears the data's selected structure, so switching to
            // create mode drops the combo choice.
            _data.SetNewStructureName(_txtNewStructureName.Text);

            //store the result for the next time
            Document.Settings.Write(SettingsThema, FacilityCreationSettingsKey, settingsDependency, CreateNewStructureSetting);
        }

        private void ChooseExistingStructureRadioClicked(object sender, EventArgs e)
        {
            cbxStructures.Visible = true;
            _txtNewStructureName.Visible = false;
            btnSave.Visible = false;

            // An empty string clears the pending name, so CreateStructure becomes false before the
            // combo's item is reselected.
            _data.SetNewStructureName(String.Empty);
            if (GetSelectedStructureID() != -1)
            {
                _data.SetSelectedStructure(GetSelectedStructureID());
            }

            //store the result for the next time
            Document.Settings.Write(SettingsThema, FacilityCreationSettingsKey, settingsDependency, ChooseExistingStructureSetting);
        }

        /// <summary>
        /// Returns -1 as a sentinel when nothing, or a non-structure item, is selected.
        /// </summary>
        private long GetSelectedStructureID()
        {
            StructureListBoxItem selectedItem = cbxStructures.Items.SelectedItem as StructureListBoxItem;
            if (selectedItem != null)
            {
                return selectedItem.FID;
            } 
            return -1;
        }
        #endregion events

        #region designer

        /// <summary>
        /// Releases the resources used by the control
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StructureControlWeb));
            groupBox1 = new GroupBox();
            cbxStructures = new ComboBox();
            _txtNewStructureName = new TextBox();
            btnSave = new Button();
            chooseExistingStructureRadio = new RadioButton();
            createStructureRadio = new RadioButton();

            groupBox1.Controls.Add(cbxStructures);
            groupBox1.Controls.Add(_txtNewStructureName);
            groupBox1.Controls.Add(btnSave);
            groupBox1.Controls.Add(chooseExistingStructureRadio);
            groupBox1.Controls.Add(createStructureRadio);
            resources.ApplyResources(groupBox1, "groupBox1");

            cbxStructures.AllowSelectionChangedEvent = true;
            resources.ApplyResources(cbxStructures, "cbxStructures");
            cbxStructures.TabIndex = 11;
            cbxStructures.SelectionChanged += new ComboBoxEventHandler(cbxStructures_SelectionChanged);

            resources.ApplyResources(_txtNewStructureName, "_txtNewStructureName");
            _txtNewStructureName.TabIndex = 8;

            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Click += new EventHandler(btnSave_Click);

            chooseExistingStructureRadio.AllowClickEvent = true;
            resources.ApplyResources(chooseExistingStructureRadio, "chooseExistingStructureRadio");
            chooseExistingStructureRadio.Click += new EventHandler(ChooseExistingStructureRadioClicked);

            createStructureRadio.AllowClickEvent = true;
            resources.ApplyResources(createStructureRadio, "createStructureRadio");
            createStructureRadio.Click += new EventHandler(CreateStructureRadioClicked);

            ContainerName = "chooseExistingStructureRadio";
            Controls.Add(groupBox1);
            resources.ApplyResources(this, "$this");
        }

        #endregion designer

        #region inner class
        /// <summary>
        /// Combo-box entry pairing a structure's FID with its optional display name.
        /// </summary>
        internal class StructureListBoxItem
        {
            private long _fid;
            private string _name;

            internal StructureListBoxItem(long fid) : this(fid, null)
            { }

            internal StructureListBoxItem(long fid, string name)
            {
                _fid = fid;
                _name = name;
            }

            internal long FID
            {
                get { return _fid; }
            }

            /// <summary>
            /// ToString override to display the correct item in the combobox
            /// </summary>
            public override string ToString()
            {
                // With no name, the item shows the FID alone. Otherwise the resource format string
                // receives the name as its first argument and the FID as its second.
                if (String.IsNullOrEmpty(_name))
                {
                    return _fid.ToString( CultureInfo.CurrentCulture);
                }
                return String.Format( CultureInfo.CurrentCulture, Resources.StructureNameFormater, _name, _fid);
            }
        }
        #endregion
    }
}
