/*
 * A WinForms user control that edits a WebLayoutInvokeURLCommand: its URL, its list of map layers,
 * its flag for disabling when the selection is empty, and its extra key/value parameters.
 * Assigning Command detaches the old listeners, loads the new command's values into the controls,
 * then binds the URL text box to the CommandHandler found for this control and listens to the
 * command, its layer collection and the layout's map. User edits go back to the model as commands
 * passed to that handler, not as direct assignments, and model events refresh the controls.
 * WebLayout must be set before Command, because only Command's setter subscribes to the map and
 * recomputes whether layer selection is enabled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using static Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    [ToolboxItem(false)]
    public class WebLayoutInvokeURLCommandParams : UserControl
    {
        private Button selectLayersButton;
        private TextBox executeUrlTextbox;
        private Label executeUrlLabel;
        private Label labelAdditionalParams;
        private Label labelLayerList;
        private CheckBox checkBoxDisableWhenNoSelection;
        private TreeView treeViewLayers;
        private WebLayoutKeyValuePairEditor webLayoutKeyValuePairEditor;
        private Container components;

        /// <summary>
        /// Read for the map's ResourceId; a map listener is attached only if this is non-null when
        /// Command is assigned.
        /// </summary>
        private WebLayout webLayout;
        private WebLayoutInvokeURLCommand command;

        #region Constructor

        public WebLayoutInvokeURLCommandParams()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only stores the reference; listeners and enabled states are not touched until the next
        /// Command assignment.
        /// </summary>
        public WebLayout WebLayout
        {
            get { return this.webLayout; }
            set
            {
                if (this.webLayout != value)
                {
                    this.webLayout = value;
                }
            }
        }

        public WebLayoutInvokeURLCommand Command
        {
            get { return this.command; }
            set
            {
                if (this.command != value)
                {
                    // Runs while the field still holds the old command, so its handlers are
                    // removed from the old object and not the new one.
                    this.DeregisterControls();
                    this.command = value;

                    if (this.command != null)
                    {
                        // When the new value is null, the editor keeps whatever pairs it last
                        // showed.
                        this.webLayoutKeyValuePairEditor.KeyValuePairs = this.command.AdditionalParams;
                    }

                    this.UpdateControls();
                    this.RegisterControls();
                }
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(WebLayoutInvokeURLCommandParams));
            this.selectLayersButton = new Button();
            this.labelAdditionalParams = new Label();
            this.executeUrlTextbox = new TextBox();
            this.executeUrlLabel = new Label();
            this.labelLayerList = new Label();
            this.checkBoxDisableWhenNoSelection = new CheckBox();
            this.treeViewLayers = new TreeView();
            this.webLayoutKeyValuePairEditor = new WebLayoutKeyValuePairEditor();
            this.SuspendLayout();
            // 
            // selectLayersButton
            // 
            this.selectLayersButton.AccessibleDescription = resources.GetString("selectLayersButton.AccessibleDescription");
            this.selectLayersButton.AccessibleName = resources.GetString("selectLayersButton.AccessibleName");
            this.selectLayersButton.Anchor = ((AnchorStyles)(resources.GetObject("selectLayersButton.Anchor")));
            this.selectLayersButton.BackgroundImage = ((Image)(resources.GetObject("selectLayersButton.BackgroundImage")));
            this.selectLayersButton.Dock = ((DockStyle)(resources.GetObject("selectLayersButton.Dock")));
            this.selectLayersButton.Enabled = ((bool)(resources.GetObject("selectLayersButton.Enabled")));
            this.selectLayersButton.FlatStyle = ((FlatStyle)(resources.GetObject("selectLayersButton.FlatStyle")));
            this.selectLayersButton.Font = ((Font)(resources.GetObject("selectLayersButton.Font")));
            this.selectLayersButton.Image = ((Image)(resources.GetObject("selectLayersButton.Image")));
            this.selectLayersButton.ImageAlign = ((ContentAlignment)(resources.GetObject("selectLayersButton.ImageAlign")));
            this.selectLayersButton.ImageIndex = ((int)(resources.GetObject("selectLayersButton.ImageIndex")));
            this.selectLayersButton.ImeMode = ((ImeMode)(resources.GetObject("selectLayersButton.ImeMode")));
            this.selectLayersButton.Location = ((Point)(resources.GetObject("selectLayersButton.Location")));
            this.selectLayersButton.Name = "selectLayersButton";
            this.selectLayersButton.RightToLeft = ((RightToLeft)(resources.GetObject("selectLayersButton.RightToLeft")));
            this.selectLayersButton.Size = ((Size)(resources.GetObject("selectLayersButton.Size")));
            this.selectLayersButton.TabIndex = ((int)(resources.GetObject("selectLayersButton.TabIndex")));
            this.selectLayersButton.Text = resources.GetString("selectLayersButton.Text");
            this.selectLayersButton.TextAlign = ((ContentAlignment)(resources.GetObject("selectLayersButton.TextAlign")));
            this.selectLayersButton.Visible = ((bool)(resources.GetObject("selectLayersButton.Visible")));
            this.selectLayersButton.Click += new EventHandler(this.selectLayersButton_Click);
            // 
            // labelAdditionalParams
            // 
            this.labelAdditionalParams.AccessibleDescription = resources.GetString("labelAdditionalParams.AccessibleDescription");
            this.labelAdditionalParams.AccessibleName = resources.GetString("labelAdditionalParams.AccessibleName");
            this.labelAdditionalParams.Anchor = ((AnchorStyles)(resources.GetObject("labelAdditionalParams.Anchor")));
            this.labelAdditionalParams.AutoSize = ((bool)(resources.GetObject("labelAdditionalParams.AutoSize")));
            this.labelAdditionalParams.Dock = ((DockStyle)(resources.GetObject("labelAdditionalParams.Dock")));
            this.labelAdditionalParams.Enabled = ((bool)(resources.GetObject("labelAdditionalParams.Enabled")));
            this.labelAdditionalParams.Font = ((Font)(resources.GetObject("labelAdditionalParams.Font")));
            this.labelAdditionalParams.Image = ((Image)(resources.GetObject("labelAdditionalParams.Image")));
            this.labelAdditionalParams.ImageAlign = ((ContentAlignment)(resources.GetObject("labelAdditionalParams.ImageAlign")));
            this.labelAdditionalParams.ImageIndex = ((int)(resources.GetObject("labelAdditionalParams.ImageIndex")));
            this.labelAdditionalParams.ImeMode = ((ImeMode)(resources.GetObject("labelAdditionalParams.ImeMode")));
            this.labelAdditionalParams.Location = ((Point)(resources.GetObject("labelAdditionalParams.Location")));
            this.labelAdditionalParams.Name = "labelAdditionalParams";
            this.labelAdditionalParams.RightToLeft = ((RightToLeft)(resources.GetObject("labelAdditionalParams.RightToLeft")));
            this.labelAdditionalParams.Size = ((Size)(resources.GetObject("labelAdditionalParams.Size")));
            this.labelAdditionalParams.TabIndex = ((int)(resources.GetObject("labelAdditionalParams.TabIndex")));
            this.labelAdditionalParams.Text = resources.GetString("labelAdditionalParams.Text");
            this.labelAdditionalParams.TextAlign = ((ContentAlignment)(resources.GetObject("labelAdditionalParams.TextAlign")));
            this.labelAdditionalParams.Visible = ((bool)(resources.GetObject("labelAdditionalParams.Visible")));
            // 
            // executeUrlTextbox
            // 
            this.executeUrlTextbox.AccessibleDescription = resources.GetString("executeUrlTextbox.AccessibleDescription");
            this.executeUrlTextbox.AccessibleName = resources.GetString("executeUrlTextbox.AccessibleName");
            this.executeUrlTextbox.Anchor = ((AnchorStyles)(resources.GetObject("executeUrlTextbox.Anchor")));
            this.executeUrlTextbox.AutoSize = ((bool)(resources.GetObject("executeUrlTextbox.AutoSize")));
            this.executeUrlTextbox.BackgroundImage = ((Image)(resources.GetObject("executeUrlTextbox.BackgroundImage")));
            this.executeUrlTextbox.Dock = ((DockStyle)(resources.GetObject("executeUrlTextbox.Dock")));
            this.executeUrlTextbox.Enabled = ((bool)(resources.GetObject("executeUrlTextbox.Enabled")));
            this.executeUrlTextbox.Font = ((Font)(resources.GetObject("executeUrlTextbox.Font")));
            this.executeUrlTextbox.ImeMode = ((ImeMode)(resources.GetObject("executeUrlTextbox.ImeMode")));
            this.executeUrlTextbox.Location = ((Point)(resources.GetObject("executeUrlTextbox.Location")));
            this.executeUrlTextbox.MaxLength = ((int)(resources.GetObject("executeUrlTextbox.MaxLength")));
            this.executeUrlTextbox.Multiline = ((bool)(resources.GetObject("executeUrlTextbox.Multiline")));
            this.executeUrlTextbox.Name = "executeUrlTextbox";
            this.executeUrlTextbox.PasswordChar = ((char)(resources.GetObject("executeUrlTextbox.PasswordChar")));
            this.executeUrlTextbox.RightToLeft = ((RightToLeft)(resources.GetObject("executeUrlTextbox.RightToLeft")));
            this.executeUrlTextbox.ScrollBars = ((ScrollBars)(resources.GetObject("executeUrlTextbox.ScrollBars")));
            this.executeUrlTextbox.Size = ((Size)(resources.GetObject("executeUrlTextbox.Size")));
            this.executeUrlTextbox.TabIndex = ((int)(resources.GetObject("executeUrlTextbox.TabIndex")));
            this.executeUrlTextbox.Text = resources.GetString("executeUrlTextbox.Text");
            this.executeUrlTextbox.TextAlign = ((HorizontalAlignment)(resources.GetObject("executeUrlTextbox.TextAlign")));
            this.executeUrlTextbox.Visible = ((bool)(resources.GetObject("executeUrlTextbox.Visible")));
            this.executeUrlTextbox.WordWrap = ((bool)(resources.GetObject("executeUrlTextbox.WordWrap")));
            // 
            // executeUrlLabel
            // 
            this.executeUrlLabel.AccessibleDescription = resources.GetString("executeUrlLabel.AccessibleDescription");
            this.executeUrlLabel.AccessibleName = resources.GetString("executeUrlLabel.AccessibleName");
            this.executeUrlLabel.Anchor = ((AnchorStyles)(resources.GetObject("executeUrlLabel.Anchor")));
            this.executeUrlLabel.AutoSize = ((bool)(resources.GetObject("executeUrlLabel.AutoSize")));
            this.executeUrlLabel.Dock = ((DockStyle)(resources.GetObject("executeUrlLabel.Dock")));
            this.executeUrlLabel.Enabled = ((bool)(resources.GetObject("executeUrlLabel.Enabled")));
            this.executeUrlLabel.Font = ((Font)(resources.GetObject("executeUrlLabel.Font")));
            this.executeUrlLabel.Image = ((Image)(resources.GetObject("executeUrlLabel.Image")));
            this.executeUrlLabel.ImageAlign = ((ContentAlignment)(resources.GetObject("executeUrlLabel.ImageAlign")));
            this.executeUrlLabel.ImageIndex = ((int)(resources.GetObject("executeUrlLabel.ImageIndex")));
            this.executeUrlLabel.ImeMode = ((ImeMode)(resources.GetObject("executeUrlLabel.ImeMode")));
            this.executeUrlLabel.Location = ((Point)(resources.GetObject("executeUrlLabel.Location")));
            this.executeUrlLabel.Name = "executeUrlLabel";
            this.executeUrlLabel.RightToLeft = ((RightToLeft)(resources.GetObject("executeUrlLabel.RightToLeft")));
            this.executeUrlLabel.Size = ((Size)(resources.GetObject("executeUrlLabel.Size")));
            this.executeUrlLabel.TabIndex = ((int)(resources.GetObject("executeUrlLabel.TabIndex")));
            this.executeUrlLabel.Text = resources.GetString("executeUrlLabel.Text");
            this.executeUrlLabel.TextAlign = ((ContentAlignment)(resources.GetObject("executeUrlLabel.TextAlign")));
            this.executeUrlLabel.Visible = ((bool)(resources.GetObject("executeUrlLabel.Visible")));
            // 
            // labelLayerList
            // 
            this.labelLayerList.AccessibleDescription = resources.GetString("labelLayerList.AccessibleDescription");
            this.labelLayerList.AccessibleName = resources.GetString("labelLayerList.AccessibleName");
            this.labelLayerList.Anchor = ((AnchorStyles)(resources.GetObject("labelLayerList.Anchor")));
            this.labelLayerList.AutoSize = ((bool)(resources.GetObject("labelLayerList.AutoSize")));
            this.labelLayerList.Dock = ((DockStyle)(resources.GetObject("labelLayerList.Dock")));
            this.labelLayerList.Enabled = ((bool)(resources.GetObject("labelLayerList.Enabled")));
            this.labelLayerList.Font = ((Font)(resources.GetObject("labelLayerList.Font")));
            this.labelLayerList.Image = ((Image)(resources.GetObject("labelLayerList.Image")));
            this.labelLayerList.ImageAlign = ((ContentAlignment)(resources.GetObject("labelLayerList.ImageAlign")));
            this.labelLayerList.ImageIndex = ((int)(resources.GetObject("labelLayerList.ImageIndex")));
            this.labelLayerList.ImeMode = ((ImeMode)(resources.GetObject("labelLayerList.ImeMode")));
            this.labelLayerList.Location = ((Point)(resources.GetObject("labelLayerList.Location")));
            this.labelLayerList.Name = "labelLayerList";
            this.labelLayerList.RightToLeft = ((RightToLeft)(resources.GetObject("labelLayerList.RightToLeft")));
            this.labelLayerList.Size = ((Size)(resources.GetObject("labelLayerList.Size")));
            this.labelLayerList.TabIndex = ((int)(resources.GetObject("labelLayerList.TabIndex")));
            this.labelLayerList.Text = resources.GetString("labelLayerList.Text");
            this.labelLayerList.TextAlign = ((ContentAlignment)(resources.GetObject("labelLayerList.TextAlign")));
            this.labelLayerList.Visible = ((bool)(resources.GetObject("labelLayerList.Visible")));
            // 
            // checkBoxDisableWhenNoSelection
            // 
            this.checkBoxDisableWhenNoSelection.AccessibleDescription = resources.GetString("checkBoxDisableWhenNoSelection.AccessibleDescription");
            this.checkBoxDisableWhenNoSelection.AccessibleName = resources.GetString("checkBoxDisableWhenNoSelection.AccessibleName");
            this.checkBoxDisableWhenNoSelection.Anchor = ((AnchorStyles)(resources.GetObject("checkBoxDisableWhenNoSelection.Anchor")));
            this.checkBoxDisableWhenNoSelection.Appearance = ((Appearance)(resources.GetObject("checkBoxDisableWhenNoSelection.Appearance")));
            this.checkBoxDisableWhenNoSelection.BackgroundImage = ((Image)(resources.GetObject("checkBoxDisableWhenNoSelection.BackgroundImage")));
            this.checkBoxDisableWhenNoSelection.CheckAlign = ((ContentAlignment)(resources.GetObject("checkBoxDisableWhenNoSelection.CheckAlign")));
            this.checkBoxDisableWhenNoSelection.Dock = ((DockStyle)(resources.GetObject("checkBoxDisableWhenNoSelection.Dock")));
            this.checkBoxDisableWhenNoSelection.Enabled = ((bool)(resources.GetObject("checkBoxDisableWhenNoSelection.Enabled")));
            this.checkBoxDisableWhenNoSelection.FlatStyle = ((FlatStyle)(resources.GetObject("checkBoxDisableWhenNoSelection.FlatStyle")));
            this.checkBoxDisableWhenNoSelection.Font = ((Font)(resources.GetObject("checkBoxDisableWhenNoSelection.Font")));
            this.checkBoxDisableWhenNoSelection.Image = ((Image)(resources.GetObject("checkBoxDisableWhenNoSelection.Image")));
            this.checkBoxDisableWhenNoSelection.ImageAlign = ((ContentAlignment)(resources.GetObject("checkBoxDisableWhenNoSelection.ImageAlign")));
            this.checkBoxDisableWhenNoSelection.ImageIndex = ((int)(resources.GetObject("checkBoxDisableWhenNoSelection.ImageIndex")));
            this.checkBoxDisableWhenNoSelection.ImeMode = ((ImeMode)(resources.GetObject("checkBoxDisableWhenNoSelection.ImeMode")));
            this.checkBoxDisableWhenNoSelection.Location = ((Point)(resources.GetObject("checkBoxDisableWhenNoSelection.Location")));
            this.checkBoxDisableWhenNoSelection.Name = "checkBoxDisableWhenNoSelection";
            this.checkBoxDisableWhenNoSelection.RightToLeft = ((RightToLeft)(resources.GetObject("checkBoxDisableWhenNoSelection.RightToLeft")));
            this.checkBoxDisableWhenNoSelection.Size = ((Size)(resources.GetObject("checkBoxDisableWhenNoSelection.Size")));
            this.checkBoxDisableWhenNoSelection.TabIndex = ((int)(resources.GetObject("checkBoxDisableWhenNoSelection.TabIndex")));
            this.checkBoxDisableWhenNoSelection.Text = resources.GetString("checkBoxDisableWhenNoSelection.Text");
            this.checkBoxDisableWhenNoSelection.TextAlign = ((ContentAlignment)(resources.GetObject("checkBoxDisableWhenNoSelection.TextAlign")));
            this.checkBoxDisableWhenNoSelection.Visible = ((bool)(resources.GetObject("checkBoxDisableWhenNoSelection.Visible")));
            this.checkBoxDisableWhenNoSelection.CheckedChanged += new EventHandler(this.checkBoxDisableWhenNoSelection_CheckedChanged);
            // 
            // treeViewLayers
            // 
            this.treeViewLayers.AccessibleDescription = resources.GetString("treeViewLayers.AccessibleDescription");
            this.treeViewLayers.AccessibleName = resources.GetString("treeViewLayers.AccessibleName");
            this.treeViewLayers.Anchor = ((AnchorStyles)(resources.GetObject("treeViewLayers.Anchor")));
            this.treeViewLayers.BackgroundImage = ((Image)(resources.GetObject("treeViewLayers.BackgroundImage")));
            this.treeViewLayers.Dock = ((DockStyle)(resources.GetObject("treeViewLayers.Dock")));
            this.treeViewLayers.Enabled = ((bool)(resources.GetObject("treeViewLayers.Enabled")));
            this.treeViewLayers.Font = ((Font)(resources.GetObject("treeViewLayers.Font")));
            this.treeViewLayers.ImageIndex = ((int)(resources.GetObject("treeViewLayers.ImageIndex")));
            this.treeViewLayers.ImeMode = ((ImeMode)(resources.GetObject("treeViewLayers.ImeMode")));
            this.treeViewLayers.Indent = ((int)(resources.GetObject("treeViewLayers.Indent")));
            this.treeViewLayers.ItemHeight = ((int)(resources.GetObject("treeViewLayers.ItemHeight")));
            this.treeViewLayers.Location = ((Point)(resources.GetObject("treeViewLayers.Location")));
            this.treeViewLayers.Name = "treeViewLayers";
            this.treeViewLayers.RightToLeft = ((RightToLeft)(resources.GetObject("treeViewLayers.RightToLeft")));
            this.treeViewLayers.SelectedImageIndex = ((int)(resources.GetObject("treeViewLayers.SelectedImageIndex")));
            this.treeViewLayers.ShowLines = false;
            this.treeViewLayers.ShowPlusMinus = false;
            this.treeViewLayers.ShowRootLines = false;
            this.treeViewLayers.Size = ((Size)(resources.GetObject("treeViewLayers.Size")));
            this.treeViewLayers.Sorted = true;
            this.treeViewLayers.TabIndex = ((int)(resources.GetObject("treeViewLayers.TabIndex")));
            this.treeViewLayers.Text = resources.GetString("treeViewLayers.Text");
            this.treeViewLayers.Visible = ((bool)(resources.GetObject("treeViewLayers.Visible")));
            // 
            // webLayoutKeyValuePairEditor
            // 
            this.webLayoutKeyValuePairEditor.AccessibleDescription = resources.GetString("webLayoutKeyValuePairEditor.AccessibleDescription");
            this.webLayoutKeyValuePairEditor.AccessibleName = resources.GetString("webLayoutKeyValuePairEditor.AccessibleName");
            this.webLayoutKeyValuePairEditor.Anchor = ((AnchorStyles)(resources.GetObject("webLayoutKeyValuePairEditor.Anchor")));
            this.webLayoutKeyValuePairEditor.AutoScroll = ((bool)(resources.GetObject("webLayoutKeyValuePairEditor.AutoScroll")));
            this.webLayoutKeyValuePairEditor.AutoScrollMargin = ((Size)(resources.GetObject("webLayoutKeyValuePairEditor.AutoScrollMargin")));
            this.webLayoutKeyValuePairEditor.AutoScrollMinSize = ((Size)(resources.GetObject("webLayoutKeyValuePairEditor.AutoScrollMinSize")));
            this.webLayoutKeyValuePairEditor.BackgroundImage = ((Image)(resources.GetObject("webLayoutKeyValuePairEditor.BackgroundImage")));
            this.webLayoutKeyValuePairEditor.Dock = ((DockStyle)(resources.GetObject("webLayoutKeyValuePairEditor.Dock")));
            this.webLayoutKeyValuePairEditor.Enabled = ((bool)(resources.GetObject("webLayoutKeyValuePairEditor.Enabled")));
            this.webLayoutKeyValuePairEditor.Font = ((Font)(resources.GetObject("webLayoutKeyValuePairEditor.Font")));
            this.webLayoutKeyValuePairEditor.ImeMode = ((ImeMode)(resources.GetObject("webLayoutKeyValuePairEditor.ImeMode")));
            this.webLayoutKeyValuePairEditor.KeyValuePairs = null;
            this.webLayoutKeyValuePairEditor.Location = ((Point)(resources.GetObject("webLayoutKeyValuePairEditor.Location")));
            this.webLayoutKeyValuePairEditor.Name = "webLayoutKeyValuePairEditor";
            this.webLayoutKeyValuePairEditor.RightToLeft = ((RightToLeft)(resources.GetObject("webLayoutKeyValuePairEditor.RightToLeft")));
            this.webLayoutKeyValuePairEditor.Size = ((Size)(resources.GetObject("webLayoutKeyValuePairEditor.Size")));
            this.webLayoutKeyValuePairEditor.TabIndex = ((int)(resources.GetObject("webLayoutKeyValuePairEditor.TabIndex")));
            this.webLayoutKeyValuePairEditor.Visible = ((bool)(resources.GetObject("webLayoutKeyValuePairEditor.Visible")));
            // 
            // WebLayoutInvokeURLCommandParams
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.webLayoutKeyValuePairEditor);
            this.Controls.Add(this.treeViewLayers);
            this.Controls.Add(this.checkBoxDisableWhenNoSelection);
            this.Controls.Add(this.labelLayerList);
            this.Controls.Add(this.executeUrlTextbox);
            this.Controls.Add(this.executeUrlLabel);
            this.Controls.Add(this.selectLayersButton);
            this.Controls.Add(this.labelAdditionalParams);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((Point)(resources.GetObject("$this.Location")));
            this.Name = "WebLayoutInvokeURLCommandParams";
            this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((Size)(resources.GetObject("$this.Size")));
            this.Resize += new EventHandler(this.WebLayoutInvokeURLCommandParams_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Deregisters first, so calling this twice does not attach each handler twice. If no
        /// handler is found for this control, the URL box is left unbound, but model events are
        /// still subscribed.
        /// </summary>
        private void RegisterControls()
        {
            this.DeregisterControls();

            if (this.command != null)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);

                if (h != null)
                {
                    h.RegisterTextBoxControl(this.executeUrlTextbox, 
                        new SetPropertyCommand(this.command, 
                         WebLayoutInvokeURLCommand.PROP_URL, LocalizedStrings.GetString("WebLayoutActionCommand.UrlDescription")));
                }

                this.command.PropertyChanged += new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
                this.command.Layers.CollectionChanged += new ModelObjectCollectionChangeEventHandler(this.LayerCollectionChanged);
            }

            if (this.webLayout != null)
            {
                this.webLayout.Map.PropertyChanged += new ModelObjectPropertyChangeEventHandler(this.Map_PropertyChanged);
            }
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when their
        /// target and method match.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler h = CommandHandler.FindCommandHandler(this);

            if (h != null)
            {
                h.DeregisterControl(this.executeUrlTextbox);
            }

            if (this.command != null)
            {
                this.command.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
                this.command.Layers.CollectionChanged -= new ModelObjectCollectionChangeEventHandler(this.LayerCollectionChanged);
            }

            if (this.webLayout != null)
            {
                this.webLayout.Map.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(this.Map_PropertyChanged);
            }
        }

        /// <summary>
        /// Any property change on the command reloads every control, including the layer tree.
        /// </summary>
        void CommandChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutInvokeURLCommand)
            {
                this.UpdateControls();
            }
        }

        void LayerCollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            this.UpdateLayerList();
        }


        /// <summary>
        /// With a null command only the enabled states are refreshed, and the fields keep their
        /// previous values.
        /// </summary>
        private void UpdateControls()
        {
            if (this.command != null)
            {
                this.executeUrlTextbox.Text = this.command.URL;
                this.checkBoxDisableWhenNoSelection.Checked = this.command.DisableIfSelectionEmpty;

                this.UpdateLayerList();
            }
            this.UpdateControlAvailability();
        }

        /// <summary>
        /// Layer selection needs a map to choose from, so both controls are enabled only when the
        /// layout's map has a non-empty ResourceId; a ResourceId of "" disables them.
        /// </summary>
        private void UpdateControlAvailability()
        {
            this.selectLayersButton.Enabled = this.treeViewLayers.Enabled = (this.webLayout != null
                && this.webLayout.Map.ResourceId != null 
                && this.webLayout.Map.ResourceId.Length > 0);
        }

        /// <summary>
        /// An empty Layers collection is shown as a single localized "all layers" node rather than
        /// an empty tree. This needs a non-null command.
        /// </summary>
        private void UpdateLayerList()
        {
            this.treeViewLayers.Nodes.Clear();

            if (this.command.Layers.Count > 0)
            {
                foreach (string layer in this.command.Layers)
                {
                    this.treeViewLayers.Nodes.Add(layer);
                }
            }
            else
            {
                this.treeViewLayers.Nodes.Add(LocalizedStrings.GetString("WebLayoutInvokeURLCommandParams.AllLayers"));
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Reachable only while the button is enabled, which requires the map ResourceId checked
        /// above. The current layers are copied into the dialog so it opens with them preselected.
        /// </summary>
        private void selectLayersButton_Click(object sender, EventArgs e)
        {
            WebLayoutSelectMapLayersDialog dlgSelectLayers = new WebLayoutSelectMapLayersDialog(this.webLayout.Map.ResourceId);

            if (this.command.Layers != null && this.command.Layers.Count > 0)
            {
                ArrayList layers = new ArrayList();
                foreach (string layer in this.command.Layers)
                {
                    layers.Add(layer);
                }
                dlgSelectLayers.SelectLayers(layers);
            }

            if (dlgSelectLayers.ShowDialog() == DialogResult.OK)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);

                // Clear collection of layer names
                h.AddCommand(new ClearItemsCommand(this.command.Layers,
                    String.Empty));

                // The clear is issued as its own command, then each selected layer is added inside
                // one composite; finally guarantees the composite is closed even if an add throws.
                try
                {
                    h.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutActionCommand.LayersDescription"));
                    foreach (string layer in dlgSelectLayers.GetSelectedLayers())
                    {
                        h.AddCommand(new AddItemCommand(this.command.Layers,
                            layer, String.Empty));
                    }
                }
                finally
                {
                    h.EndCompositeCommand();
                }
            }
        }

        /// <summary>
        /// w is the space from the text box's left edge to the right margin, capped at
        /// MaxTextFieldWidth. Say w is 300, the button is 75 wide and the spacing is 5: the tree
        /// becomes 220 wide and the button starts 5 past its right edge, so the pair spans exactly
        /// w.
        /// </summary>
        private void WebLayoutInvokeURLCommandParams_Resize(object sender, EventArgs e)
        {
            int w = this.Width - this.executeUrlTextbox.Left - MisaLorStudio.TextFieldRightMargin;
            if (w > MisaLorStudio.MaxTextFieldWidth)
                w = MisaLorStudio.MaxTextFieldWidth;

            this.executeUrlTextbox.Width = w;
            this.webLayoutKeyValuePairEditor.Width = w;

            this.treeViewLayers.Width = w - MisaLorStudio.BrowseButtonSpacing - this.selectLayersButton.Width;
            this.selectLayersButton.Left = this.treeViewLayers.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        private void checkBoxDisableWhenNoSelection_CheckedChanged(object sender, EventArgs e)
        {
            // The comparison with the model stops UpdateControls, which sets Checked from the
            // command, from issuing a command that would write back the same value.
            if (this.command != null && this.checkBoxDisableWhenNoSelection.Checked != this.command.DisableIfSelectionEmpty)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);

                h.AddCommand(new SetPropertyCommand(this.command,
                    WebLayoutInvokeURLCommand.PROP_DISABLEIFSELECTIONEMPTY, this.checkBoxDisableWhenNoSelection.Checked,
                        LocalizedStrings.GetString("WebLayoutInvokeURLCommand.DisableWhenNoSelectionChange")));
            }
        }

        void Map_PropertyChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            // Only ResourceId matters here, since it decides whether layer selection is enabled.
            if (e.Property == WebLayoutResourceReference.PROP_RESOURCEID)
            {
                this.UpdateControls();
            }
        }

        #endregion
    }
}
