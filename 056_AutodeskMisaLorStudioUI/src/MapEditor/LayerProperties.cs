/*
 * Shows and edits the settings of one map layer. Assigning Layer or MapDefInfo calls
 * UpdateProperties, which copies the layer's values into the controls. User edits reach the model
 * only as commands given to the CommandHandler found for this control: the three text boxes are
 * registered with that handler, while the check boxes, the group combo and drag-drop add
 * SetPropertyCommand objects themselves. Model changes announced through the map's ModelChanged
 * event come back through MapDefChanged and refresh the display.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.PreferenceFramework;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    [ToolboxItem(false)]
    public class LayerProperties : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Localized descriptions attached to the commands added below; as instance field
        /// initializers they are looked up each time a control is constructed.
        /// </summary>
        string NONE = LocalizedStrings.GetString("LayerProperties.None");
        string CHANGE_NAME = LocalizedStrings.GetString("LayerProperties.NameChanged");
        string CHANGE_GROUP = LocalizedStrings.GetString("LayerProperties.GroupChanged");
        string CHANGE_VISIBLE = LocalizedStrings.GetString("LayerProperties.VisibleChanged");
        string CHANGE_LAYERRESOURCEID = LocalizedStrings.GetString("LayerProperties.LayerResourceIdChanged");
        string CHANGE_LEGENDLABEL = LocalizedStrings.GetString("LayerProperties.LegendLabelChanged");
        string CHANGE_SHOWINLEGEND = LocalizedStrings.GetString("LayerProperties.ShowInLegendChanged");
        string CHANGE_EXPANDINLEGEND = LocalizedStrings.GetString("LayerProperties.ExpandInLegendChanged");
        string CHANGE_SELECTABLE = LocalizedStrings.GetString("LayerProperties.SelectableChanged");
        string CHANGE_LABELOVERPOST = LocalizedStrings.GetString("LayerProperties.LabelOverpostChanged");

        /// <summary>
        /// Property names given to SetPropertyCommand and compared with PropertyData.PropertyName
        /// in MapDefChanged, so they have to equal the names the model reports.
        /// </summary>
        const string PROP_NAME = "Name";
        const string PROP_GROUP = "Group";
        const string PROP_VISIBLE = "Visible";
        const string PROP_LAYERRESOURCEID = "LayerResourceID";
        const string PROP_LEGENDLABEL = "LegendLabel";
        const string PROP_SHOWINLEGEND = "ShowInLegend"; 
        const string PROP_EXPANDINLEGEND = "ExpandInLegend";
        const string PROP_SELECTABLE = "Selectable";
        const string PROP_LABELOVERPOST = "LabelOverpost";

        private TextBox resource_textbox;
        private TextBox layerLabel_textbox;
        private TextBox layerName_textbox;
        private Label label3;
        private CheckBox featureSelectable_checkbox;
        private CheckBox layerVisibleInLegend_checkbox;
        private CheckBox layerVisible_checkbox;
        private ComboBox layerGroup_combobox;
        private System.ComponentModel.Container components = null;
        private Label resourceLabel;
        private Label legendLabelLabel;
        private Label nameLabel;
        private CheckBox legendExpanded_checkbox;
        private Button selectResource_button;
        private GroupBox layerSettingsGroupBox;
        private LinkLabel linkLabelEditLayer;

        /// <summary>
        /// The map definition being edited: it supplies the group list, layer name validation and
        /// resource lookup, and its Map raises the change events this control handles.
        /// </summary>
        private MapDefInfo mapDefInfo;
        public MapDefInfo MapDefInfo
        {
            get { return this.mapDefInfo; }
            set
            {
                // Unhook from the previous map before switching, so events from a map no longer
                // shown do not refresh this control.
                if (mapDefInfo != null && mapDefInfo.Map != null)
                    mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(MapDefChanged);

                mapDefInfo = value;

                if (mapDefInfo != null && mapDefInfo.Map != null)
                    mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(MapDefChanged);

                // Refresh so the group combo lists the groups of the new map definition.
                UpdateProperties();
            }
        }

        /// <summary>
        /// Handles only property changes raised by layers. A rename updates the name box only while
        /// it still shows the old name, while the caption takes the renamed layer's name. Any other
        /// listed property refreshes the whole panel only when the changed layer's name equals the
        /// name box text, which is how the shown layer is recognized.
        /// </summary>
        private void MapDefChanged(object source, MapDefinitionChangedEventArgs arg)
        {
            if (source is MdfMapLayer && arg.EventData is PropertyData)
            {
                PropertyData data = arg.EventData as PropertyData;
                switch (data.PropertyName)
                {
                    case PROP_NAME:
                        // For example, renaming "Roads" to "Streets" replaces the box text only if
                        // it currently reads "Roads".
                        if (this.layerName_textbox.Text == (string)data.OldValue)
                            this.layerName_textbox.Text = ((MdfMapLayer)source).Name;
                        
                        this.layerSettingsGroupBox.Text = 
                            string.Format(LocalizedStrings.GetString("LayerProperties.CaptionFormat"), 
                                ((MdfMapLayer)source).Name);

                        break;
                    case PROP_GROUP:
                    case PROP_VISIBLE:
                    case PROP_LAYERRESOURCEID:
                    case PROP_LEGENDLABEL:
                    case PROP_SHOWINLEGEND:
                    case PROP_EXPANDINLEGEND:
                    case PROP_SELECTABLE:
                    case PROP_LABELOVERPOST:
                        // The shown layer is matched by name, not by reference.
                        if (this.layerName_textbox.Text == ((MdfMapLayer)source).Name) 
                            UpdateProperties();
                        break;
                    default:
                        break;
                }
            }
        }

        private MdfMapLayer layer;
        public MdfMapLayer Layer
        {
            get { return this.layer; }
            set
            {
                // Validate first so pending edits in the focused box, such as the name check in
                // layerName_textbox_Validating, run against the old layer before it is replaced.
                this.Validate();
                this.layer = value;
                UpdateProperties();
            }
        }

        /// <summary>
        /// Raised by the edit-layer link with the layer's resource info so that a host can open the
        /// resource.
        /// </summary>
        public event ResourceInfoEventHandler ResourceOpen;

        #region constructor/destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public LayerProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Release resources and detach from the map definition.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unhook from the map even when disposing is false, so the map no longer calls back
            // into this control.
            if (mapDefInfo != null && mapDefInfo.Map != null)
                mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(MapDefChanged);

            mapDefInfo = null;

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion constructor/destructor

        #region designer

        /// <summary>
        /// Initialize the control contents.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerProperties));
            this.selectResource_button = new System.Windows.Forms.Button();
            this.resource_textbox = new System.Windows.Forms.TextBox();
            this.resourceLabel = new System.Windows.Forms.Label();
            this.layerLabel_textbox = new System.Windows.Forms.TextBox();
            this.layerName_textbox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.legendLabelLabel = new System.Windows.Forms.Label();
            this.featureSelectable_checkbox = new System.Windows.Forms.CheckBox();
            this.layerVisibleInLegend_checkbox = new System.Windows.Forms.CheckBox();
            this.layerVisible_checkbox = new System.Windows.Forms.CheckBox();
            this.layerGroup_combobox = new System.Windows.Forms.ComboBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.layerSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.linkLabelEditLayer = new System.Windows.Forms.LinkLabel();
            this.legendExpanded_checkbox = new System.Windows.Forms.CheckBox();
            this.layerSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectResource_button
            // 
            resources.ApplyResources(this.selectResource_button, "selectResource_button");
            this.selectResource_button.BackColor = System.Drawing.SystemColors.Control;
            this.selectResource_button.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.selectResource_button.Name = "selectResource_button";
            this.selectResource_button.UseVisualStyleBackColor = false;
            this.selectResource_button.Click += new System.EventHandler(this.selectresource_button_Click);
            // 
            // resource_textbox
            // 
            this.resource_textbox.AllowDrop = true;
            resources.ApplyResources(this.resource_textbox, "resource_textbox");
            this.resource_textbox.Name = "resource_textbox";
            this.resource_textbox.ReadOnly = true;
            this.resource_textbox.DragOver += new System.Windows.Forms.DragEventHandler(this.resource_textbox_DragOver);
            this.resource_textbox.DragDrop += new System.Windows.Forms.DragEventHandler(this.resource_textbox_DragDrop);
            // 
            // resourceLabel
            // 
            resources.ApplyResources(this.resourceLabel, "resourceLabel");
            this.resourceLabel.Name = "resourceLabel";
            // 
            // layerLabel_textbox
            // 
            resources.ApplyResources(this.layerLabel_textbox, "layerLabel_textbox");
            this.layerLabel_textbox.Name = "layerLabel_textbox";
            // 
            // layerName_textbox
            // 
            resources.ApplyResources(this.layerName_textbox, "layerName_textbox");
            this.layerName_textbox.Name = "layerName_textbox";
            this.layerName_textbox.Validating += new System.ComponentModel.CancelEventHandler(this.layerName_textbox_Validating);
            this.layerName_textbox.TextChanged += new System.EventHandler(this.layerName_textbox_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // legendLabelLabel
            // 
            resources.ApplyResources(this.legendLabelLabel, "legendLabelLabel");
            this.legendLabelLabel.Name = "legendLabelLabel";
            // 
            // featureSelectable_checkbox
            // 
            resources.ApplyResources(this.featureSelectable_checkbox, "featureSelectable_checkbox");
            this.featureSelectable_checkbox.Name = "featureSelectable_checkbox";
            this.featureSelectable_checkbox.CheckedChanged += new System.EventHandler(this.featureSelectable_checkbox_CheckedChanged);
            // 
            // layerVisibleInLegend_checkbox
            // 
            resources.ApplyResources(this.layerVisibleInLegend_checkbox, "layerVisibleInLegend_checkbox");
            this.layerVisibleInLegend_checkbox.Name = "layerVisibleInLegend_checkbox";
            this.layerVisibleInLegend_checkbox.CheckedChanged += new System.EventHandler(this.layerVisibleInLegend_checkbox_CheckedChanged);
            // 
            // layerVisible_checkbox
            // 
            resources.ApplyResources(this.layerVisible_checkbox, "layerVisible_checkbox");
            this.layerVisible_checkbox.Name = "layerVisible_checkbox";
            this.layerVisible_checkbox.CheckedChanged += new System.EventHandler(this.layerVisible_checkbox_CheckedChanged);
            // 
            // layerGroup_combobox
            // 
            resources.ApplyResources(this.layerGroup_combobox, "layerGroup_combobox");
            this.layerGroup_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layerGroup_combobox.Items.AddRange(new object[] {
            resources.GetString("layerGroup_combobox.Items"),
            resources.GetString("layerGroup_combobox.Items1")});
            this.layerGroup_combobox.Name = "layerGroup_combobox";
            this.layerGroup_combobox.SelectionChangeCommitted += new System.EventHandler(this.layerGroup_combobox_SelectionChangeCommitted);
            // 
            // nameLabel
            // 
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // layerSettingsGroupBox
            // 
            resources.ApplyResources(this.layerSettingsGroupBox, "layerSettingsGroupBox");
            this.layerSettingsGroupBox.Controls.Add(this.linkLabelEditLayer);
            this.layerSettingsGroupBox.Controls.Add(this.legendLabelLabel);
            this.layerSettingsGroupBox.Controls.Add(this.layerVisibleInLegend_checkbox);
            this.layerSettingsGroupBox.Controls.Add(this.legendExpanded_checkbox);
            this.layerSettingsGroupBox.Controls.Add(this.label3);
            this.layerSettingsGroupBox.Controls.Add(this.featureSelectable_checkbox);
            this.layerSettingsGroupBox.Controls.Add(this.resourceLabel);
            this.layerSettingsGroupBox.Controls.Add(this.layerVisible_checkbox);
            this.layerSettingsGroupBox.Controls.Add(this.nameLabel);
            this.layerSettingsGroupBox.Controls.Add(this.resource_textbox);
            this.layerSettingsGroupBox.Controls.Add(this.layerName_textbox);
            this.layerSettingsGroupBox.Controls.Add(this.selectResource_button);
            this.layerSettingsGroupBox.Controls.Add(this.layerGroup_combobox);
            this.layerSettingsGroupBox.Controls.Add(this.layerLabel_textbox);
            this.layerSettingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.layerSettingsGroupBox.Name = "layerSettingsGroupBox";
            this.layerSettingsGroupBox.TabStop = false;
            // 
            // linkLabelEditLayer
            // 
            resources.ApplyResources(this.linkLabelEditLayer, "linkLabelEditLayer");
            this.linkLabelEditLayer.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelEditLayer.Name = "linkLabelEditLayer";
            this.linkLabelEditLayer.TabStop = true;
            this.linkLabelEditLayer.Click += new System.EventHandler(this.linkLabelEditLayer_Click);
            // 
            // legendExpanded_checkbox
            // 
            resources.ApplyResources(this.legendExpanded_checkbox, "legendExpanded_checkbox");
            this.legendExpanded_checkbox.Name = "legendExpanded_checkbox";
            this.legendExpanded_checkbox.CheckedChanged += new System.EventHandler(this.legendExpanded_checkbox_CheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.layerSettingsGroupBox);
            this.Name = "LayerProperties";
            this.Resize += new System.EventHandler(this.LayerProperties_Resize);
            this.layerSettingsGroupBox.ResumeLayout(false);
            this.layerSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        
        #endregion designer

        #region operations

        /// <summary>
        /// Update the property display.
        /// </summary>
        private void UpdateProperties()
        {
            // The text boxes are detached from the command handler while their Text is set from
            // the layer, and are attached again at the end with commands built for the current
            // layer. The check box handlers still fire during this copy, but they find each box
            // equal to the layer's value and add no command.
            DeregisterControls();

            if (this.layer != null)
            {
                // Rebuild the group list first, because the selection at the end needs the group
                // names to be present.
                UpdateGroupComboBox();
                // Setting the name raises TextChanged, which copies the name into the label box
                // when the layer has no legend label. The next line then sets the label box from
                // the layer in either case.
                this.layerName_textbox.Text = this.layer.Name;
                this.layerLabel_textbox.Text = this.layer.LegendLabel;
                this.layerSettingsGroupBox.Text = string.Format(LocalizedStrings.GetString("LayerProperties.CaptionFormat"), this.layer.Name);
                this.resource_textbox.Text = this.layer.LayerResourceID;
                this.layerVisible_checkbox.Checked = this.layer.Visible;
                this.layerVisibleInLegend_checkbox.Checked = this.layer.ShowInLegend;
                this.featureSelectable_checkbox.Checked = this.layer.Selectable;
                this.legendExpanded_checkbox.Checked = this.layer.ExpandInLegend;

                // A null or empty group selects the NONE entry, which UpdateGroupComboBox always
                // puts at index 0.
                if (this.layer.Group == null || this.layer.Group.Length == 0)
                    this.layerGroup_combobox.SelectedIndex = 0;
                else
                    this.layerGroup_combobox.SelectedItem = this.layer.Group;
            }

            RegisterControls();
        }
        
        /// <summary>
        /// Update to show the layer groups currently part of the mapdef.
        /// </summary>
        private void UpdateGroupComboBox()
        {
            // Index 0 always holds NONE, followed by the map's group names in order; the group
            // handler relies on index 0 meaning no group.
            layerGroup_combobox.Items.Clear();
            layerGroup_combobox.Items.Add(NONE);
            if (this.MapDefInfo != null && this.MapDefInfo.LayerGroups != null)
            {
                foreach (MdfMapLayerGroup group in this.MapDefInfo.LayerGroups)
                {
                    layerGroup_combobox.Items.Add(group.Name);
                }
            }
        }

        #endregion operations

        #region UI events
        /// <summary>
        /// Browsing starts from the current resource id. The box is read-only, so a chosen path is
        /// set from code here, and the handler registration made in RegisterControls for that box
        /// handles it from there.
        /// </summary>
        private void selectresource_button_Click(object sender, System.EventArgs e)
        {
            string path = resource_textbox.Text;
            string caption;
            if (LayerList.BrowseLayerResource(ref path, out caption))
            {
                resource_textbox.Focus();
                resource_textbox.Text = path;
            }
        }

        /// <summary>
        /// A command is added only when the box differs from the layer, so copies made by
        /// UpdateProperties add nothing; the box changes the model only through the command.
        /// </summary>
        private void layerVisible_checkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Layer.Visible != layerVisible_checkbox.Checked)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new SetPropertyCommand(Layer, PROP_VISIBLE, layerVisible_checkbox.Checked, CHANGE_VISIBLE));
            }
        }
        
        /// <summary>
        /// The enabled states below are set on every change, including the changes UpdateProperties
        /// makes, so the legend fields follow the layer's ShowInLegend value when a layer is
        /// loaded.
        /// </summary>
        private void layerVisibleInLegend_checkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Layer.ShowInLegend != layerVisibleInLegend_checkbox.Checked)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new SetPropertyCommand(Layer, PROP_SHOWINLEGEND, layerVisibleInLegend_checkbox.Checked, CHANGE_SHOWINLEGEND));
            }

            //If the layer is not visible in legend, then neither should the legend label or the
            //expand in legend checkboxes be enabled.
            legendExpanded_checkbox.Enabled = layerVisibleInLegend_checkbox.Checked;
            layerLabel_textbox.Enabled = layerVisibleInLegend_checkbox.Checked;
            legendLabelLabel.Enabled = layerVisibleInLegend_checkbox.Checked;
        }

        /// <summary>
        /// Same pattern as the visibility box: a command is added only when the box and the layer
        /// disagree.
        /// </summary>
        private void featureSelectable_checkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Layer.Selectable != featureSelectable_checkbox.Checked)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new SetPropertyCommand(Layer, PROP_SELECTABLE, featureSelectable_checkbox.Checked, CHANGE_SELECTABLE));
            }
        }

        /// <summary>
        /// Same pattern as the visibility box, for ExpandInLegend.
        /// </summary>
        private void legendExpanded_checkbox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Layer.ExpandInLegend != legendExpanded_checkbox.Checked)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new SetPropertyCommand(Layer, PROP_EXPANDINLEGEND, legendExpanded_checkbox.Checked, CHANGE_EXPANDINLEGEND));
            }
        }
        
        /// <summary>
        /// Index 0 (NONE) and empty text both map to the empty string, so "no group" is stored as
        /// "" rather than as the NONE text. For example, choosing NONE for a layer in group "Base"
        /// adds a command that sets Group to "". SelectionChangeCommitted fires only for user
        /// choices, so the selection set by UpdateProperties adds no command.
        /// </summary>
        private void layerGroup_combobox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            string group = "";
            if (layerGroup_combobox.SelectedIndex != 0 && layerGroup_combobox.Text.Length > 0)
                group = layerGroup_combobox.Text;

            if (Layer.Group != group)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new SetPropertyCommand(Layer, PROP_GROUP, group, CHANGE_GROUP));
            }
        }

        /// <summary>
        /// Cancelling keeps focus in the name box. The box is then reset to the layer's current
        /// name, so a rejected name is thrown away instead of being left in the box for correction.
        /// </summary>
        private void layerName_textbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!mapDefInfo.ValidateLayerNameChange(layer.Name, this.layerName_textbox.Text))
            {
                e.Cancel = true;
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this, LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameMessage"), LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                layerName_textbox.Text = layer.Name;
            }
        }

        #endregion UI events

        private void LayerProperties_Resize(object sender, System.EventArgs e)
        {
            const int paneMargin = 5;

            System.Drawing.Point lname = layerName_textbox.Location;

            // Make sure there's always room for our non-resizing elements
            int length = lname.X - layerSettingsGroupBox.Location.X + MisaLorStudio.MinTextFieldWidth + MisaLorStudio.TextFieldRightMargin;
            // The group box takes the control width less 5, but never less than the name box
            // offset plus the minimum field width and right margin. For example, with the name box
            // at X 100, the group box at X 5, a minimum of 150 and a margin of 10, length is 255,
            // so a control 200 wide still gets a group box 255 wide.
            layerSettingsGroupBox.Width = Math.Max(length, this.Width - paneMargin);

            //The separate section actually lines up all the text boxes, so we have to do
            //a few calculations to figure out out layerGroup_combobox's with should
            //be relative to the other textboxes.
            length = layerSettingsGroupBox.Width - MisaLorStudio.TextFieldRightMargin - layerName_textbox.Location.X;
            // Fields fill the group box up to the right margin, capped at MaxTextFieldWidth. For
            // example, a group box 400 wide with a margin of 10 and the name box at X 100 gives
            // 290, unless the maximum is smaller.
            if (length > MisaLorStudio.MaxTextFieldWidth)
                length = MisaLorStudio.MaxTextFieldWidth;

            // Resize the text fields appropriately
            layerName_textbox.Width   = length;
            layerLabel_textbox.Width  = length;
            layerGroup_combobox.Width = length;
            // The resource box gives up room for the browse button and the spacing, and the button
            // is placed just after it. The button's right edge therefore lands at the resource
            // box's left edge plus the common field width.
            resource_textbox.Width    = length - selectResource_button.Width - MisaLorStudio.BrowseButtonSpacing;		// allow for Browse button
            selectResource_button.Left = resource_textbox.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        /// <summary>
        /// This will update the Legend Label to reflect the Layer Name a user types 
        /// so long as label hasn't been set manually.
        /// </summary>
        private void layerName_textbox_TextChanged(object sender, System.EventArgs e)
        {
            if (this.layer.LegendLabel == null || this.layer.LegendLabel.Length == 0)
                this.layerLabel_textbox.Text = this.layerName_textbox.Text;
        }

        #region Drag and Drop
        /// <summary>
        /// Offers a link effect only for data that DragUtil recognizes as a layer resource; for any
        /// other data no drop is allowed.
        /// </summary>
        private void resource_textbox_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragUtil.IsDraggedLayerResource(e))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A null or empty id, or the id the layer already has, is ignored, so dropping the same
        /// resource again adds no command.
        /// </summary>
        private void resource_textbox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (this.layer != null)
            {
                string resId = DragUtil.GetLayerResourceID(e.Data);
                if (resId != null && resId.Length > 0)
                {
                    if (resId != layer.LayerResourceID)
                    {
                        CommandHandler ch = CommandHandler.FindCommandHandler(this);
                        if (ch != null)
                            ch.AddCommand(new SetPropertyCommand(Layer, PROP_LAYERRESOURCEID, resId, CHANGE_LAYERRESOURCEID));
                    }
                }
            }
        }
        #endregion

        #region hyperlinks
        /// <summary>
        /// Looks up the resource through the map definition by the layer's name and raises
        /// ResourceOpen only when the resource exists.
        /// </summary>
        private void linkLabelEditLayer_Click(object sender, EventArgs e)
        {
            Site.ResourceInfo resInfo = this.MapDefInfo.GetLayerResourceInfo(this.Layer.Name);
            if (resInfo != null && resInfo.Exists)
                ResourceOpen(this, new Site.UI.ResourceInfoEventArgs(resInfo, null));
        }
        #endregion

        #region register controls
        /// <summary>
        /// Binds the name box to a RenameLayerCommand and the label and resource boxes to
        /// SetPropertyCommand objects built without a value, all for the current layer. With no
        /// layer nothing is registered, so the boxes stay detached after UpdateProperties.
        /// </summary>
        private void RegisterControls()
        {
            if (this.layer != null)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

                if (commandHandler != null)
                {
                    commandHandler.RegisterTextBoxControl(layerName_textbox, new RenameLayerCommand(Layer, CHANGE_NAME));
                    commandHandler.RegisterTextBoxControl(layerLabel_textbox, new SetPropertyCommand(Layer, PROP_LEGENDLABEL, CHANGE_LEGENDLABEL));
                    commandHandler.RegisterTextBoxControl(resource_textbox, new SetPropertyCommand(Layer, PROP_LAYERRESOURCEID, CHANGE_LAYERRESOURCEID));
                }
            }
        }

        /// <summary>
        /// Runs whether or not a layer is set, so boxes registered for a previous layer are
        /// released before new values are shown.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            if (commandHandler != null)
            {
                commandHandler.DeregisterControl(layerName_textbox);
                commandHandler.DeregisterControl(layerLabel_textbox);
                commandHandler.DeregisterControl(resource_textbox);
            }
        }
        #endregion
    }
}
