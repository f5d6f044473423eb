/*
 * Shows and edits one map layer group's name, parent group, visibility, legend label and legend
 * flags in a WinForms panel. Setting MapDefInfo subscribes to the map's ModelChanged event, so
 * changes made elsewhere refresh the fields. Setting Group reloads every control through
 * UpdateProperties. UpdateProperties removes the text box bindings, fills the controls from the
 * group, then binds them again. User edits become SetPropertyCommand or RenameGroupCommand
 * objects, which are handed to the CommandHandler found for this control rather than written to
 * the group directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    [ToolboxItem(false)]
    public class GroupProperties : UserControl
    {
        /// <summary>
        /// Model property names. MapDefChanged matches them against PropertyData.PropertyName, and
        /// the handlers pass them to SetPropertyCommand, so they must equal the group's property
        /// names.
        /// </summary>
        const string PROP_NAME               = "Name";
        const string PROP_GROUP              = "Group";
        const string PROP_VISIBLE            = "Visible";
        const string PROP_LEGENDLABEL        = "LegendLabel";
        const string PROP_SHOWINLEGEND       = "ShowInLegend";
        const string PROP_EXPANDINLEGEND     = "ExpandInLegend";

        private TextBox groupLabel_textbox;
        private TextBox groupName_textbox;
        private CheckBox groupVisibleInLegend_checkbox;
        private CheckBox groupVisible_checkbox;
        private ComboBox groupGroup_combobox;
        private System.ComponentModel.Container components = null;
        private Label parentGroupLabel;
        private Label legendLabelLabel;
        private Label nameLabel;
        private CheckBox legendExpandedCheckbox;
        private GroupBox groupSettingsGroupBox;

        private MapDefInfo mapDefInfo;

        /// <summary>
        /// Map whose groups fill the parent combo box and whose ModelChanged event keeps the fields
        /// current.
        /// </summary>
        public MapDefInfo MapDefInfo
        {
            get { return mapDefInfo; }
            set 
            { 
                // The handler is removed from the old map before the field is replaced. Otherwise
                // the old map would keep calling MapDefChanged for groups no longer shown.
                if (mapDefInfo != null && mapDefInfo.Map != null)
                    mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(MapDefChanged);

                mapDefInfo = value; 

                if (mapDefInfo != null && mapDefInfo.Map != null)
                    mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(MapDefChanged);

                UpdateProperties();
            }
        }

        private string NONE = LocalizedStrings.GetString("GroupProperties.None");
        /// <summary>
        /// Localized descriptions given to each command created below.
        /// </summary>
        private string CHANGE_NAME = LocalizedStrings.GetString("GroupProperties.NameChanged");
        private string CHANGE_GROUP = LocalizedStrings.GetString("GroupProperties.GroupChanged");
        private string CHANGE_VISIBLE = LocalizedStrings.GetString("GroupProperties.VisibleChanged");
        private string CHANGE_LEGENDLABEL = LocalizedStrings.GetString("GroupProperties.LegendLabelChanged");
        private string CHANGE_SHOWINLEGEND = LocalizedStrings.GetString("GroupProperties.ShowInLegendChanged");
        private string CHANGE_EXPANDINLEGEND = LocalizedStrings.GetString("GroupProperties.ExpandInLegendChanged");

        private MdfMapLayerGroup group;
        /// <summary>
        /// Reacts only to property changes on layer groups. It refreshes the fields only when the
        /// changed group is the one on display, judged by the name shown in groupName_textbox.
        /// </summary>
        private void MapDefChanged(object source, MapDefinitionChangedEventArgs arg)
        {
            if (source is MdfMapLayerGroup && arg.EventData is PropertyData)
            {
                PropertyData pdata = arg.EventData as PropertyData;
                switch (pdata.PropertyName)
                {
                    case PROP_NAME:
                        // If the group name has been changed, and the group
                        // property browser is still showing the group, reset
                        // the group name field to avoid errors when attempting
                        // to change the group name. 
                        if (this.groupName_textbox.Text == (string)pdata.OldValue)
                        {
                            groupName_textbox.Text = ((MdfMapLayerGroup)source).Name;
                        }
                        groupSettingsGroupBox.Text = string.Format(
                            LocalizedStrings.GetString("GroupProperties.CaptionFormat"), 
                            ((MdfMapLayerGroup)source).Name);
                        break;
                    case PROP_GROUP:
                    case PROP_VISIBLE:
                    case PROP_LEGENDLABEL:
                    case PROP_SHOWINLEGEND:
                    case PROP_EXPANDINLEGEND:
                        // Example: a visibility change on group "Water" reloads the panel only
                        // while the name box reads "Water". Changes to other groups are ignored.
                        if (groupName_textbox.Text == ((MdfMapLayerGroup)source).Name)
                        {
                            UpdateProperties();
                        }
                        break;
                }
            }
        }

        public MdfMapLayerGroup Group
        {
            get { return group; }
            set 
            {
                // Validation runs while the field still holds the old group, so a half-typed name
                // is checked by groupName_textbox_Validating against the group it was typed for.
                this.Validate();
                group = value; 
                UpdateProperties();
            }
        }

        public GroupProperties()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            // The map keeps a reference to this handler, so it is detached on disposal to stop
            // events reaching a disposed control.
            if (mapDefInfo != null && mapDefInfo.Map != null)
                mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(MapDefChanged);

            mapDefInfo = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Layout and text come from the resource file. The two combo items set here are discarded,
        /// because UpdateGroupComboBox clears the list on every reload.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GroupProperties));
            this.groupLabel_textbox = new System.Windows.Forms.TextBox();
            this.groupName_textbox = new System.Windows.Forms.TextBox();
            this.parentGroupLabel = new System.Windows.Forms.Label();
            this.legendLabelLabel = new System.Windows.Forms.Label();
            this.groupVisibleInLegend_checkbox = new System.Windows.Forms.CheckBox();
            this.groupVisible_checkbox = new System.Windows.Forms.CheckBox();
            this.groupGroup_combobox = new System.Windows.Forms.ComboBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.groupSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.legendExpandedCheckbox = new System.Windows.Forms.CheckBox();
            this.groupSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupLabel_textbox
            // 
            this.groupLabel_textbox.AccessibleDescription = resources.GetString("groupLabel_textbox.AccessibleDescription");
            this.groupLabel_textbox.AccessibleName = resources.GetString("groupLabel_textbox.AccessibleName");
            this.groupLabel_textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupLabel_textbox.Anchor")));
            this.groupLabel_textbox.AutoSize = ((bool)(resources.GetObject("groupLabel_textbox.AutoSize")));
            this.groupLabel_textbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupLabel_textbox.BackgroundImage")));
            this.groupLabel_textbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupLabel_textbox.Dock")));
            this.groupLabel_textbox.Enabled = ((bool)(resources.GetObject("groupLabel_textbox.Enabled")));
            this.groupLabel_textbox.Font = ((System.Drawing.Font)(resources.GetObject("groupLabel_textbox.Font")));
            this.groupLabel_textbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupLabel_textbox.ImeMode")));
            this.groupLabel_textbox.Location = ((System.Drawing.Point)(resources.GetObject("groupLabel_textbox.Location")));
            this.groupLabel_textbox.MaxLength = ((int)(resources.GetObject("groupLabel_textbox.MaxLength")));
            this.groupLabel_textbox.Multiline = ((bool)(resources.GetObject("groupLabel_textbox.Multiline")));
            this.groupLabel_textbox.Name = "groupLabel_textbox";
            this.groupLabel_textbox.PasswordChar = ((char)(resources.GetObject("groupLabel_textbox.PasswordChar")));
            this.groupLabel_textbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupLabel_textbox.RightToLeft")));
            this.groupLabel_textbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("groupLabel_textbox.ScrollBars")));
            this.groupLabel_textbox.Size = ((System.Drawing.Size)(resources.GetObject("groupLabel_textbox.Size")));
            this.groupLabel_textbox.TabIndex = ((int)(resources.GetObject("groupLabel_textbox.TabIndex")));
            this.groupLabel_textbox.Text = resources.GetString("groupLabel_textbox.Text");
            this.groupLabel_textbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("groupLabel_textbox.TextAlign")));
            this.groupLabel_textbox.Visible = ((bool)(resources.GetObject("groupLabel_textbox.Visible")));
            this.groupLabel_textbox.WordWrap = ((bool)(resources.GetObject("groupLabel_textbox.WordWrap")));
            // 
            // groupName_textbox
            // 
            this.groupName_textbox.AccessibleDescription = resources.GetString("groupName_textbox.AccessibleDescription");
            this.groupName_textbox.AccessibleName = resources.GetString("groupName_textbox.AccessibleName");
            this.groupName_textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupName_textbox.Anchor")));
            this.groupName_textbox.AutoSize = ((bool)(resources.GetObject("groupName_textbox.AutoSize")));
            this.groupName_textbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupName_textbox.BackgroundImage")));
            this.groupName_textbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupName_textbox.Dock")));
            this.groupName_textbox.Enabled = ((bool)(resources.GetObject("groupName_textbox.Enabled")));
            this.groupName_textbox.Font = ((System.Drawing.Font)(resources.GetObject("groupName_textbox.Font")));
            this.groupName_textbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupName_textbox.ImeMode")));
            this.groupName_textbox.Location = ((System.Drawing.Point)(resources.GetObject("groupName_textbox.Location")));
            this.groupName_textbox.MaxLength = ((int)(resources.GetObject("groupName_textbox.MaxLength")));
            this.groupName_textbox.Multiline = ((bool)(resources.GetObject("groupName_textbox.Multiline")));
            this.groupName_textbox.Name = "groupName_textbox";
            this.groupName_textbox.PasswordChar = ((char)(resources.GetObject("groupName_textbox.PasswordChar")));
            this.groupName_textbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupName_textbox.RightToLeft")));
            this.groupName_textbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("groupName_textbox.ScrollBars")));
            this.groupName_textbox.Size = ((System.Drawing.Size)(resources.GetObject("groupName_textbox.Size")));
            this.groupName_textbox.TabIndex = ((int)(resources.GetObject("groupName_textbox.TabIndex")));
            this.groupName_textbox.Text = resources.GetString("groupName_textbox.Text");
            this.groupName_textbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("groupName_textbox.TextAlign")));
            this.groupName_textbox.Visible = ((bool)(resources.GetObject("groupName_textbox.Visible")));
            this.groupName_textbox.WordWrap = ((bool)(resources.GetObject("groupName_textbox.WordWrap")));
            this.groupName_textbox.Validating += new System.ComponentModel.CancelEventHandler(this.groupName_textbox_Validating);
            this.groupName_textbox.TextChanged += new System.EventHandler(this.groupName_textbox_TextChanged);
            // 
            // parentGroupLabel
            // 
            this.parentGroupLabel.AccessibleDescription = resources.GetString("parentGroupLabel.AccessibleDescription");
            this.parentGroupLabel.AccessibleName = resources.GetString("parentGroupLabel.AccessibleName");
            this.parentGroupLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("parentGroupLabel.Anchor")));
            this.parentGroupLabel.AutoSize = ((bool)(resources.GetObject("parentGroupLabel.AutoSize")));
            this.parentGroupLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("parentGroupLabel.Dock")));
            this.parentGroupLabel.Enabled = ((bool)(resources.GetObject("parentGroupLabel.Enabled")));
            this.parentGroupLabel.Font = ((System.Drawing.Font)(resources.GetObject("parentGroupLabel.Font")));
            this.parentGroupLabel.Image = ((System.Drawing.Image)(resources.GetObject("parentGroupLabel.Image")));
            this.parentGroupLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("parentGroupLabel.ImageAlign")));
            this.parentGroupLabel.ImageIndex = ((int)(resources.GetObject("parentGroupLabel.ImageIndex")));
            this.parentGroupLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("parentGroupLabel.ImeMode")));
            this.parentGroupLabel.Location = ((System.Drawing.Point)(resources.GetObject("parentGroupLabel.Location")));
            this.parentGroupLabel.Name = "parentGroupLabel";
            this.parentGroupLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("parentGroupLabel.RightToLeft")));
            this.parentGroupLabel.Size = ((System.Drawing.Size)(resources.GetObject("parentGroupLabel.Size")));
            this.parentGroupLabel.TabIndex = ((int)(resources.GetObject("parentGroupLabel.TabIndex")));
            this.parentGroupLabel.Text = resources.GetString("parentGroupLabel.Text");
            this.parentGroupLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("parentGroupLabel.TextAlign")));
            this.parentGroupLabel.Visible = ((bool)(resources.GetObject("parentGroupLabel.Visible")));
            // 
            // legendLabelLabel
            // 
            this.legendLabelLabel.AccessibleDescription = resources.GetString("legendLabelLabel.AccessibleDescription");
            this.legendLabelLabel.AccessibleName = resources.GetString("legendLabelLabel.AccessibleName");
            this.legendLabelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("legendLabelLabel.Anchor")));
            this.legendLabelLabel.AutoSize = ((bool)(resources.GetObject("legendLabelLabel.AutoSize")));
            this.legendLabelLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("legendLabelLabel.Dock")));
            this.legendLabelLabel.Enabled = ((bool)(resources.GetObject("legendLabelLabel.Enabled")));
            this.legendLabelLabel.Font = ((System.Drawing.Font)(resources.GetObject("legendLabelLabel.Font")));
            this.legendLabelLabel.Image = ((System.Drawing.Image)(resources.GetObject("legendLabelLabel.Image")));
            this.legendLabelLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("legendLabelLabel.ImageAlign")));
            this.legendLabelLabel.ImageIndex = ((int)(resources.GetObject("legendLabelLabel.ImageIndex")));
            this.legendLabelLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("legendLabelLabel.ImeMode")));
            this.legendLabelLabel.Location = ((System.Drawing.Point)(resources.GetObject("legendLabelLabel.Location")));
            this.legendLabelLabel.Name = "legendLabelLabel";
            this.legendLabelLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("legendLabelLabel.RightToLeft")));
            this.legendLabelLabel.Size = ((System.Drawing.Size)(resources.GetObject("legendLabelLabel.Size")));
            this.legendLabelLabel.TabIndex = ((int)(resources.GetObject("legendLabelLabel.TabIndex")));
            this.legendLabelLabel.Text = resources.GetString("legendLabelLabel.Text");
            this.legendLabelLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("legendLabelLabel.TextAlign")));
            this.legendLabelLabel.Visible = ((bool)(resources.GetObject("legendLabelLabel.Visible")));
            // 
            // groupVisibleInLegend_checkbox
            // 
            this.groupVisibleInLegend_checkbox.AccessibleDescription = resources.GetString("groupVisibleInLegend_checkbox.AccessibleDescription");
            this.groupVisibleInLegend_checkbox.AccessibleName = resources.GetString("groupVisibleInLegend_checkbox.AccessibleName");
            this.groupVisibleInLegend_checkbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupVisibleInLegend_checkbox.Anchor")));
            this.groupVisibleInLegend_checkbox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("groupVisibleInLegend_checkbox.Appearance")));
            this.groupVisibleInLegend_checkbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupVisibleInLegend_checkbox.BackgroundImage")));
            this.groupVisibleInLegend_checkbox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("groupVisibleInLegend_checkbox.CheckAlign")));
            this.groupVisibleInLegend_checkbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupVisibleInLegend_checkbox.Dock")));
            this.groupVisibleInLegend_checkbox.Enabled = ((bool)(resources.GetObject("groupVisibleInLegend_checkbox.Enabled")));
            this.groupVisibleInLegend_checkbox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("groupVisibleInLegend_checkbox.FlatStyle")));
            this.groupVisibleInLegend_checkbox.Font = ((System.Drawing.Font)(resources.GetObject("groupVisibleInLegend_checkbox.Font")));
            this.groupVisibleInLegend_checkbox.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.groupVisibleInLegend_checkbox.Image = ((System.Drawing.Image)(resources.GetObject("groupVisibleInLegend_checkbox.Image")));
            this.groupVisibleInLegend_checkbox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("groupVisibleInLegend_checkbox.ImageAlign")));
            this.groupVisibleInLegend_checkbox.ImageIndex = ((int)(resources.GetObject("groupVisibleInLegend_checkbox.ImageIndex")));
            this.groupVisibleInLegend_checkbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupVisibleInLegend_checkbox.ImeMode")));
            this.groupVisibleInLegend_checkbox.Location = ((System.Drawing.Point)(resources.GetObject("groupVisibleInLegend_checkbox.Location")));
            this.groupVisibleInLegend_checkbox.Name = "groupVisibleInLegend_checkbox";
            this.groupVisibleInLegend_checkbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupVisibleInLegend_checkbox.RightToLeft")));
            this.groupVisibleInLegend_checkbox.Size = ((System.Drawing.Size)(resources.GetObject("groupVisibleInLegend_checkbox.Size")));
            this.groupVisibleInLegend_checkbox.TabIndex = ((int)(resources.GetObject("groupVisibleInLegend_checkbox.TabIndex")));
            this.groupVisibleInLegend_checkbox.Text = resources.GetString("groupVisibleInLegend_checkbox.Text");
            this.groupVisibleInLegend_checkbox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("groupVisibleInLegend_checkbox.TextAlign")));
            this.groupVisibleInLegend_checkbox.Visible = ((bool)(resources.GetObject("groupVisibleInLegend_checkbox.Visible")));
            this.groupVisibleInLegend_checkbox.CheckedChanged += new System.EventHandler(this.groupVisibleInLegend_checkbox_CheckedChanged);
            // 
            // groupVisible_checkbox
            // 
            this.groupVisible_checkbox.AccessibleDescription = resources.GetString("groupVisible_checkbox.AccessibleDescription");
            this.groupVisible_checkbox.AccessibleName = resources.GetString("groupVisible_checkbox.AccessibleName");
            this.groupVisible_checkbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupVisible_checkbox.Anchor")));
            this.groupVisible_checkbox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("groupVisible_checkbox.Appearance")));
            this.groupVisible_checkbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupVisible_checkbox.BackgroundImage")));
            this.groupVisible_checkbox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("groupVisible_checkbox.CheckAlign")));
            this.groupVisible_checkbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupVisible_checkbox.Dock")));
            this.groupVisible_checkbox.Enabled = ((bool)(resources.GetObject("groupVisible_checkbox.Enabled")));
            this.groupVisible_checkbox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("groupVisible_checkbox.FlatStyle")));
            this.groupVisible_checkbox.Font = ((System.Drawing.Font)(resources.GetObject("groupVisible_checkbox.Font")));
            this.groupVisible_checkbox.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.groupVisible_checkbox.Image = ((System.Drawing.Image)(resources.GetObject("groupVisible_checkbox.Image")));
            this.groupVisible_checkbox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("groupVisible_checkbox.ImageAlign")));
            this.groupVisible_checkbox.ImageIndex = ((int)(resources.GetObject("groupVisible_checkbox.ImageIndex")));
            this.groupVisible_checkbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupVisible_checkbox.ImeMode")));
            this.groupVisible_checkbox.Location = ((System.Drawing.Point)(resources.GetObject("groupVisible_checkbox.Location")));
            this.groupVisible_checkbox.Name = "groupVisible_checkbox";
            this.groupVisible_checkbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupVisible_checkbox.RightToLeft")));
            this.groupVisible_checkbox.Size = ((System.Drawing.Size)(resources.GetObject("groupVisible_checkbox.Size")));
            this.groupVisible_checkbox.TabIndex = ((int)(resources.GetObject("groupVisible_checkbox.TabIndex")));
            this.groupVisible_checkbox.Text = resources.GetString("groupVisible_checkbox.Text");
            this.groupVisible_checkbox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("groupVisible_checkbox.TextAlign")));
            this.groupVisible_checkbox.Visible = ((bool)(resources.GetObject("groupVisible_checkbox.Visible")));
            this.groupVisible_checkbox.CheckedChanged += new System.EventHandler(this.groupVisible_checkbox_CheckedChanged);
            // 
            // groupGroup_combobox
            // 
            this.groupGroup_combobox.AccessibleDescription = resources.GetString("groupGroup_combobox.AccessibleDescription");
            this.groupGroup_combobox.AccessibleName = resources.GetString("groupGroup_combobox.AccessibleName");
            this.groupGroup_combobox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupGroup_combobox.Anchor")));
            this.groupGroup_combobox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupGroup_combobox.BackgroundImage")));
            this.groupGroup_combobox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupGroup_combobox.Dock")));
            this.groupGroup_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupGroup_combobox.Enabled = ((bool)(resources.GetObject("groupGroup_combobox.Enabled")));
            this.groupGroup_combobox.Font = ((System.Drawing.Font)(resources.GetObject("groupGroup_combobox.Font")));
            this.groupGroup_combobox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupGroup_combobox.ImeMode")));
            this.groupGroup_combobox.IntegralHeight = ((bool)(resources.GetObject("groupGroup_combobox.IntegralHeight")));
            this.groupGroup_combobox.ItemHeight = ((int)(resources.GetObject("groupGroup_combobox.ItemHeight")));
            this.groupGroup_combobox.Items.AddRange(new object[] {
                                                                     resources.GetString("groupGroup_combobox.Items"),
                                                                     resources.GetString("groupGroup_combobox.Items1")});
            this.groupGroup_combobox.Location = ((System.Drawing.Point)(resources.GetObject("groupGroup_combobox.Location")));
            this.groupGroup_combobox.MaxDropDownItems = ((int)(resources.GetObject("groupGroup_combobox.MaxDropDownItems")));
            this.groupGroup_combobox.MaxLength = ((int)(resources.GetObject("groupGroup_combobox.MaxLength")));
            this.groupGroup_combobox.Name = "groupGroup_combobox";
            this.groupGroup_combobox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupGroup_combobox.RightToLeft")));
            this.groupGroup_combobox.Size = ((System.Drawing.Size)(resources.GetObject("groupGroup_combobox.Size")));
            this.groupGroup_combobox.TabIndex = ((int)(resources.GetObject("groupGroup_combobox.TabIndex")));
            this.groupGroup_combobox.Text = resources.GetString("groupGroup_combobox.Text");
            this.groupGroup_combobox.Visible = ((bool)(resources.GetObject("groupGroup_combobox.Visible")));
            this.groupGroup_combobox.SelectionChangeCommitted += new System.EventHandler(this.groupGroup_combobox_SelectionChangeCommitted);
            // 
            // nameLabel
            // 
            this.nameLabel.AccessibleDescription = resources.GetString("nameLabel.AccessibleDescription");
            this.nameLabel.AccessibleName = resources.GetString("nameLabel.AccessibleName");
            this.nameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nameLabel.Anchor")));
            this.nameLabel.AutoSize = ((bool)(resources.GetObject("nameLabel.AutoSize")));
            this.nameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nameLabel.Dock")));
            this.nameLabel.Enabled = ((bool)(resources.GetObject("nameLabel.Enabled")));
            this.nameLabel.Font = ((System.Drawing.Font)(resources.GetObject("nameLabel.Font")));
            this.nameLabel.Image = ((System.Drawing.Image)(resources.GetObject("nameLabel.Image")));
            this.nameLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("nameLabel.ImageAlign")));
            this.nameLabel.ImageIndex = ((int)(resources.GetObject("nameLabel.ImageIndex")));
            this.nameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nameLabel.ImeMode")));
            this.nameLabel.Location = ((System.Drawing.Point)(resources.GetObject("nameLabel.Location")));
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nameLabel.RightToLeft")));
            this.nameLabel.Size = ((System.Drawing.Size)(resources.GetObject("nameLabel.Size")));
            this.nameLabel.TabIndex = ((int)(resources.GetObject("nameLabel.TabIndex")));
            this.nameLabel.Text = resources.GetString("nameLabel.Text");
            this.nameLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("nameLabel.TextAlign")));
            this.nameLabel.Visible = ((bool)(resources.GetObject("nameLabel.Visible")));
            // 
            // groupSettingsGroupBox
            // 
            this.groupSettingsGroupBox.AccessibleDescription = resources.GetString("groupSettingsGroupBox.AccessibleDescription");
            this.groupSettingsGroupBox.AccessibleName = resources.GetString("groupSettingsGroupBox.AccessibleName");
            this.groupSettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupSettingsGroupBox.Anchor")));
            this.groupSettingsGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupSettingsGroupBox.BackgroundImage")));
            this.groupSettingsGroupBox.Controls.Add(this.legendExpandedCheckbox);
            this.groupSettingsGroupBox.Controls.Add(this.nameLabel);
            this.groupSettingsGroupBox.Controls.Add(this.parentGroupLabel);
            this.groupSettingsGroupBox.Controls.Add(this.legendLabelLabel);
            this.groupSettingsGroupBox.Controls.Add(this.groupVisibleInLegend_checkbox);
            this.groupSettingsGroupBox.Controls.Add(this.groupVisible_checkbox);
            this.groupSettingsGroupBox.Controls.Add(this.groupName_textbox);
            this.groupSettingsGroupBox.Controls.Add(this.groupGroup_combobox);
            this.groupSettingsGroupBox.Controls.Add(this.groupLabel_textbox);
            this.groupSettingsGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupSettingsGroupBox.Dock")));
            this.groupSettingsGroupBox.Enabled = ((bool)(resources.GetObject("groupSettingsGroupBox.Enabled")));
            this.groupSettingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupSettingsGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("groupSettingsGroupBox.Font")));
            this.groupSettingsGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupSettingsGroupBox.ImeMode")));
            this.groupSettingsGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("groupSettingsGroupBox.Location")));
            this.groupSettingsGroupBox.Name = "groupSettingsGroupBox";
            this.groupSettingsGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupSettingsGroupBox.RightToLeft")));
            this.groupSettingsGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("groupSettingsGroupBox.Size")));
            this.groupSettingsGroupBox.TabIndex = ((int)(resources.GetObject("groupSettingsGroupBox.TabIndex")));
            this.groupSettingsGroupBox.TabStop = false;
            this.groupSettingsGroupBox.Text = resources.GetString("groupSettingsGroupBox.Text");
            this.groupSettingsGroupBox.Visible = ((bool)(resources.GetObject("groupSettingsGroupBox.Visible")));
            // 
            // legendExpandedCheckbox
            // 
            this.legendExpandedCheckbox.AccessibleDescription = resources.GetString("legendExpandedCheckbox.AccessibleDescription");
            this.legendExpandedCheckbox.AccessibleName = resources.GetString("legendExpandedCheckbox.AccessibleName");
            this.legendExpandedCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("legendExpandedCheckbox.Anchor")));
            this.legendExpandedCheckbox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("legendExpandedCheckbox.Appearance")));
            this.legendExpandedCheckbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("legendExpandedCheckbox.BackgroundImage")));
            this.legendExpandedCheckbox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("legendExpandedCheckbox.CheckAlign")));
            this.legendExpandedCheckbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("legendExpandedCheckbox.Dock")));
            this.legendExpandedCheckbox.Enabled = ((bool)(resources.GetObject("legendExpandedCheckbox.Enabled")));
            this.legendExpandedCheckbox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("legendExpandedCheckbox.FlatStyle")));
            this.legendExpandedCheckbox.Font = ((System.Drawing.Font)(resources.GetObject("legendExpandedCheckbox.Font")));
            this.legendExpandedCheckbox.Image = ((System.Drawing.Image)(resources.GetObject("legendExpandedCheckbox.Image")));
            this.legendExpandedCheckbox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("legendExpandedCheckbox.ImageAlign")));
            this.legendExpandedCheckbox.ImageIndex = ((int)(resources.GetObject("legendExpandedCheckbox.ImageIndex")));
            this.legendExpandedCheckbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("legendExpandedCheckbox.ImeMode")));
            this.legendExpandedCheckbox.Location = ((System.Drawing.Point)(resources.GetObject("legendExpandedCheckbox.Location")));
            this.legendExpandedCheckbox.Name = "legendExpandedCheckbox";
            this.legendExpandedCheckbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("legendExpandedCheckbox.RightToLeft")));
            this.legendExpandedCheckbox.Size = ((System.Drawing.Size)(resources.GetObject("legendExpandedCheckbox.Size")));
            this.legendExpandedCheckbox.TabIndex = ((int)(resources.GetObject("legendExpandedCheckbox.TabIndex")));
            this.legendExpandedCheckbox.Text = resources.GetString("legendExpandedCheckbox.Text");
            this.legendExpandedCheckbox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("legendExpandedCheckbox.TextAlign")));
            this.legendExpandedCheckbox.Visible = ((bool)(resources.GetObject("legendExpandedCheckbox.Visible")));
            this.legendExpandedCheckbox.CheckedChanged += new System.EventHandler(this.legendExpandedCheckbox_CheckedChanged);
            // 
            // GroupProperties
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.groupSettingsGroupBox);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "GroupProperties";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.GroupProperties_Resize);
            this.groupSettingsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Bindings are removed before the fields are filled, so loading values from the model does
        /// not mark the resource as needing a save or feed the text box commands. The checkbox
        /// handlers stay attached, but they add a command only when the box differs from the model,
        /// so loading adds none. With a null group the controls keep their previous contents and
        /// nothing is bound again.
        /// </summary>
        public void UpdateProperties()
        {
            DeregisterControls();

            if (this.group != null)
            {
                // update group combo - exclude any groups contained within
                // the group being shown
                UpdateGroupComboBox(group.Name);

                // update defaults
                groupName_textbox.Text = group.Name;
                groupLabel_textbox.Text = group.LegendLabel;
                groupSettingsGroupBox.Text = string.Format(
                    LocalizedStrings.GetString("GroupProperties.CaptionFormat"), 
                    group.Name);

                groupVisible_checkbox.Checked = group.Visible;
                groupVisibleInLegend_checkbox.Checked = group.ShowInLegend;
                legendExpandedCheckbox.Checked = group.ExpandInLegend;

                // Index 0 is the "None" entry that UpdateGroupComboBox always adds first. A group
                // with no parent, whether its parent is null or empty, selects it.
                if ((this.group.Group == null)||(this.group.Group.Length == 0))
                {
                    this.groupGroup_combobox.SelectedIndex = 0;
                }
                else
                {
                    this.groupGroup_combobox.SelectedItem = this.group.Group;
                }
            }
            RegisterControls();
        }

        private void RegisterControls()
        {
            if (this.group != null)
            {
                // A null handler leaves the text boxes without commands, but the save-flag
                // handlers below are still attached.
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                if (h != null)
                {
                    // Use special command to register group name rename command - this eliminates the possibility of multiple undo/redo
                    h.RegisterTextBoxControl(groupName_textbox, new RenameGroupCommand(Group, CHANGE_NAME));
                    h.RegisterTextBoxControl(groupLabel_textbox, new SetPropertyCommand(Group, PROP_LEGENDLABEL, CHANGE_LEGENDLABEL));
                }

                // register events for text boxes so that we can update base property when
                // the text changes
                groupName_textbox.TextChanged += new EventHandler(this.textbox_TextChanged);
                groupLabel_textbox.TextChanged += new EventHandler(this.textbox_TextChanged);
            }
        }

        /// <summary>
        /// Removing a handler that was never added does nothing in C#. So this is harmless on the
        /// first call, before anything was registered.
        /// </summary>
        private void DeregisterControls()
        {
            // deregister controls
            CommandHandler h = CommandHandler.FindCommandHandler(this);
            if (h != null)
            {
                h.DeregisterControl(this.groupName_textbox);
                h.DeregisterControl(this.groupLabel_textbox);
            }

            // deregister events for text boxes so that we can update base property when
            // the text changes
            if (this.group != null)
            {
                groupName_textbox.TextChanged -= new EventHandler(this.textbox_TextChanged);
                groupLabel_textbox.TextChanged -= new EventHandler(this.textbox_TextChanged);
            }
        }

        /// <summary>
        /// Updates the list of groups the currently selected group can be contained in.
        /// </summary>
        /// <param name="restrictedGroup">restricted group name - this is to prevent selecting a group
        /// that is contained within this group</param>
        private void UpdateGroupComboBox(string restrictedGroup)
        {
            groupGroup_combobox.Items.Clear();
            groupGroup_combobox.Items.Add(LocalizedStrings.GetString("GroupProperties.None"));

            if (this.MapDefInfo != null && this.MapDefInfo.LayerGroups != null)
            {
                bool isContainedInGroup;
                MdfMapLayerGroup g;
                foreach (MdfMapLayerGroup lg in this.MapDefInfo.LayerGroups)
                {
                    isContainedInGroup = false;
                    if (restrictedGroup != null)
                    {
                        // Walks from each group up through its parents with GetGroup. A group is
                        // excluded if the restricted name appears anywhere on that chain,
                        // including the group itself. Example: with A, B under A and C under B,
                        // showing B keeps only None and A, because B's chain and C's chain both
                        // reach B.
                        for (g = lg; g != null; g = this.MapDefInfo.GetGroup(g.Group))
                        {
                            if (g.Name.Equals(restrictedGroup))
                            {
                                isContainedInGroup = true;
                                break;
                            }
                        }
                    }

                    if (!isContainedInGroup)
                    {
                        this.groupGroup_combobox.Items.Add(lg.Name);                    
                    }
                }
            }
        }

        /// <summary>
        /// Any typed change to the name or legend label flags the open resource as unsaved.
        /// </summary>
        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            ResourceControl.FindResourceControl(this).NeedsSave = true;
        }

        private void groupGroup_combobox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Choosing "None" (index 0) stores an empty parent name.
            string groupGroup = "";
            if ((this.groupGroup_combobox.SelectedIndex != 0)
                && (this.groupGroup_combobox.Text.Length > 0))
            {
                groupGroup = this.groupGroup_combobox.Text;
            }
            // A command is added only when the choice differs from the model, so reselecting the
            // current parent adds nothing.
            if (this.Group.Group != groupGroup)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(this.Group, PROP_GROUP, groupGroup, CHANGE_GROUP));
            }
        }

        private void groupVisible_checkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Comparing with the model keeps UpdateProperties, which sets Checked from the group,
            // from producing a command.
            if (this.Group.Visible != groupVisible_checkbox.Checked)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new SetPropertyCommand(this.Group, PROP_VISIBLE, 
                    groupVisible_checkbox.Checked, CHANGE_VISIBLE));
            }
        }

        private void groupVisibleInLegend_checkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.Group.ShowInLegend != groupVisibleInLegend_checkbox.Checked)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new SetPropertyCommand(this.Group, PROP_SHOWINLEGEND,
                                           groupVisibleInLegend_checkbox.Checked, CHANGE_SHOWINLEGEND));
            }
            
            // enable or disable options intelligently
            legendLabelLabel.Enabled = groupVisibleInLegend_checkbox.Checked;
            groupLabel_textbox.Enabled = groupVisibleInLegend_checkbox.Checked;
            legendExpandedCheckbox.Enabled = groupVisibleInLegend_checkbox.Checked;
        }

        private void legendExpandedCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // "ExpandInLegend" here has the same value as PROP_EXPANDINLEGEND.
            if (this.Group.ExpandInLegend != legendExpandedCheckbox.Checked)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new SetPropertyCommand(this.Group, "ExpandInLegend",
                                      legendExpandedCheckbox.Checked, CHANGE_EXPANDINLEGEND));
            }
        }

        private void groupName_textbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The map definition decides whether the new name is acceptable, for example whether
            // it is unused.
            if (!mapDefInfo.ValidateGroupNameChange(group.Name, groupName_textbox.Text))
            {
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this, LocalizedStrings.GetString("LayersByGroup.InvalidGroupNameMessage"), LocalizedStrings.GetString("LayersByGroup.InvalidGroupNameCaption"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On rejection the old name is restored, and Cancel keeps focus in the box.
                groupName_textbox.Text = group.Name;
                e.Cancel = true;
            }
        }

        #region SET_FIELD_WIDTHS
        /// <summary>
        /// Widens the settings box to the panel, never below the width that fits the name box at
        /// its minimum. The three fields then share a width up to MaxTextFieldWidth. Example: name
        /// box at X 100, box at X 0, minimum 150, margin 10 and panel 400 give a box width of
        /// max(260, 395) = 395. The fields then get 395 - 10 - 100 = 285, unless the maximum is
        /// lower.
        /// </summary>
        private void GroupProperties_Resize(object sender, System.EventArgs e)
        {
            // resize group settings box to fit on panel
            int groupSettingsGroupBoxWidth, newWidth;
            Point p = groupName_textbox.Location;
            groupSettingsGroupBoxWidth = p.X - groupSettingsGroupBox.Location.X 
                + MisaLorStudio.MinTextFieldWidth + MisaLorStudio.TextFieldRightMargin;
            groupSettingsGroupBox.Width = Math.Max(groupSettingsGroupBoxWidth, this.Width-5); // make sure we can resize down a bit

            // size textboxes to fix inside resized box
            // has to be between a minimum (MinTextFieldWidth) and max (MaxTextFieldWidth)
            newWidth = groupSettingsGroupBox.Width - MisaLorStudio.TextFieldRightMargin - groupName_textbox.Location.X;
            if (newWidth > MisaLorStudio.MaxTextFieldWidth)
                newWidth = MisaLorStudio.MaxTextFieldWidth;
            groupName_textbox.Width = newWidth;
            groupLabel_textbox.Width = newWidth;
            groupGroup_combobox.Width = newWidth;
        }

        #endregion

        private void groupName_textbox_TextChanged(object sender, System.EventArgs e)
        {
            // While the group has no legend label of its own, the label box follows the name as it
            // is typed.
            if (group.LegendLabel == null || group.LegendLabel.Length == 0)
                groupLabel_textbox.Text = groupName_textbox.Text;
        }
    }
}
