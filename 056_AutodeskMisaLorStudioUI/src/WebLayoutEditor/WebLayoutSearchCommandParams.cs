/*
 * An editor panel that ties a search command's prompt, filter, match limit, layer and result
 * columns to form controls. Setting Command detaches handlers from the old command, fills the
 * controls from the new one, then registers the text boxes with the enclosing command handler so
 * edits are recorded as SetPropertyCommand entries. It also listens for property changes on the
 * command and on the owning web layout. The layer is picked from the web layout map's layer names,
 * and the filter is edited in an expression editor primed with the feature source and class
 * resolved from that layer's definition. The same resolution feeds the result-column editor its
 * property names, cached by map/layer and source/class keys.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Gis.UI.ExpressionEditor;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// ToolboxItem(false) keeps this control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutSearchCommandParams : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The command being edited; while it is null the text boxes keep whatever text they last
        /// held.
        /// </summary>
        private WebLayoutSearchCommand command;
        /// <summary>
        /// Passed to the layer selection dialog; it can be set but not read back.
        /// </summary>
        private string helpContextID;

        private System.Windows.Forms.Label resultCountLabel;
        private System.Windows.Forms.TextBox promptTextbox;
        private System.Windows.Forms.Label featureSourceLabel;
        private System.Windows.Forms.Button filterSyntaxButton;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox resultCountTextBox;
        private System.Windows.Forms.Label filterSyntaxLabel;
        private System.Windows.Forms.TextBox filterSyntaxTextbox;
        private System.Windows.Forms.Button buttonBrowseLayers;
        private System.Windows.Forms.TextBox textboxLayer;
        //
        // Required designer variable.
        //
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Key "source:class" of the feature class whose property names were last pushed into the
        /// result column editor; null forces the first load.
        /// </summary>
        private string lastPropertyUpdateString = null;
        private System.Windows.Forms.Label labelResultColumns;
        private Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutResultColumnEditor webLayoutResultColumnEditor;

        /// <summary>
        /// Key "map:layer" of the last pair resolved by UpdateProperties, with nulls turned into
        /// empty strings, so no map and no layer gives ":".
        /// </summary>
        private string lastPropertyUpdateMapAndLayer = null;

        public WebLayoutSearchCommand Command
        {
            get { return this.command; }
            // Order matters: deregistering first removes the CommandChanged handler from the old
            // command while it is still the current one, and the new values are in the text boxes
            // before the handler starts tracking them.
            set
            {
                // Assigning the same command again does nothing, so no duplicate registrations
                // happen.
                if (this.command != value)
                {
                    DeregisterControls();

                    this.command = value;
                    UpdateControls();

                    RegisterControls();
                }
            }
        }

        public string HelpContextID
        {
            set { this.helpContextID = value; }
        }

        public WebLayoutSearchCommandParams()
        {
            //
            // Required for Windows.Forms Class Composition Designer support.
            //
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebLayoutSearchCommandParams));
            this.labelResultColumns = new System.Windows.Forms.Label();
            this.resultCountTextBox = new System.Windows.Forms.TextBox();
            this.filterSyntaxTextbox = new System.Windows.Forms.TextBox();
            this.filterSyntaxButton = new System.Windows.Forms.Button();
            this.filterSyntaxLabel = new System.Windows.Forms.Label();
            this.promptLabel = new System.Windows.Forms.Label();
            this.promptTextbox = new System.Windows.Forms.TextBox();
            this.buttonBrowseLayers = new System.Windows.Forms.Button();
            this.resultCountLabel = new System.Windows.Forms.Label();
            this.textboxLayer = new System.Windows.Forms.TextBox();
            this.featureSourceLabel = new System.Windows.Forms.Label();
            this.webLayoutResultColumnEditor = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutResultColumnEditor();
            this.SuspendLayout();
            //
            // labelResultColumns
            //
            this.labelResultColumns.AccessibleDescription = resources.GetString("labelResultColumns.AccessibleDescription");
            this.labelResultColumns.AccessibleName = resources.GetString("labelResultColumns.AccessibleName");
            this.labelResultColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelResultColumns.Anchor")));
            this.labelResultColumns.AutoSize = ((bool)(resources.GetObject("labelResultColumns.AutoSize")));
            this.labelResultColumns.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelResultColumns.Dock")));
            this.labelResultColumns.Enabled = ((bool)(resources.GetObject("labelResultColumns.Enabled")));
            this.labelResultColumns.Font = ((System.Drawing.Font)(resources.GetObject("labelResultColumns.Font")));
            this.labelResultColumns.Image = ((System.Drawing.Image)(resources.GetObject("labelResultColumns.Image")));
            this.labelResultColumns.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelResultColumns.ImageAlign")));
            this.labelResultColumns.ImageIndex = ((int)(resources.GetObject("labelResultColumns.ImageIndex")));
            this.labelResultColumns.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelResultColumns.ImeMode")));
            this.labelResultColumns.Location = ((System.Drawing.Point)(resources.GetObject("labelResultColumns.Location")));
            this.labelResultColumns.Name = "labelResultColumns";
            this.labelResultColumns.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelResultColumns.RightToLeft")));
            this.labelResultColumns.Size = ((System.Drawing.Size)(resources.GetObject("labelResultColumns.Size")));
            this.labelResultColumns.TabIndex = ((int)(resources.GetObject("labelResultColumns.TabIndex")));
            this.labelResultColumns.Text = resources.GetString("labelResultColumns.Text");
            this.labelResultColumns.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelResultColumns.TextAlign")));
            this.labelResultColumns.Visible = ((bool)(resources.GetObject("labelResultColumns.Visible")));
            //
            // resultCountTextBox
            //
            this.resultCountTextBox.AccessibleDescription = resources.GetString("resultCountTextBox.AccessibleDescription");
            this.resultCountTextBox.AccessibleName = resources.GetString("resultCountTextBox.AccessibleName");
            this.resultCountTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("resultCountTextBox.Anchor")));
            this.resultCountTextBox.AutoSize = ((bool)(resources.GetObject("resultCountTextBox.AutoSize")));
            this.resultCountTextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("resultCountTextBox.BackgroundImage")));
            this.resultCountTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("resultCountTextBox.Dock")));
            this.resultCountTextBox.Enabled = ((bool)(resources.GetObject("resultCountTextBox.Enabled")));
            this.resultCountTextBox.Font = ((System.Drawing.Font)(resources.GetObject("resultCountTextBox.Font")));
            this.resultCountTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("resultCountTextBox.ImeMode")));
            this.resultCountTextBox.Location = ((System.Drawing.Point)(resources.GetObject("resultCountTextBox.Location")));
            this.resultCountTextBox.MaxLength = ((int)(resources.GetObject("resultCountTextBox.MaxLength")));
            this.resultCountTextBox.Multiline = ((bool)(resources.GetObject("resultCountTextBox.Multiline")));
            this.resultCountTextBox.Name = "resultCountTextBox";
            this.resultCountTextBox.PasswordChar = ((char)(resources.GetObject("resultCountTextBox.PasswordChar")));
            this.resultCountTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("resultCountTextBox.RightToLeft")));
            this.resultCountTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("resultCountTextBox.ScrollBars")));
            this.resultCountTextBox.Size = ((System.Drawing.Size)(resources.GetObject("resultCountTextBox.Size")));
            this.resultCountTextBox.TabIndex = ((int)(resources.GetObject("resultCountTextBox.TabIndex")));
            this.resultCountTextBox.Text = resources.GetString("resultCountTextBox.Text");
            this.resultCountTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("resultCountTextBox.TextAlign")));
            this.resultCountTextBox.Visible = ((bool)(resources.GetObject("resultCountTextBox.Visible")));
            this.resultCountTextBox.WordWrap = ((bool)(resources.GetObject("resultCountTextBox.WordWrap")));
            //
            // filterSyntaxTextbox
            //
            this.filterSyntaxTextbox.AccessibleDescription = resources.GetString("filterSyntaxTextbox.AccessibleDescription");
            this.filterSyntaxTextbox.AccessibleName = resources.GetString("filterSyntaxTextbox.AccessibleName");
            this.filterSyntaxTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("filterSyntaxTextbox.Anchor")));
            this.filterSyntaxTextbox.AutoSize = ((bool)(resources.GetObject("filterSyntaxTextbox.AutoSize")));
            this.filterSyntaxTextbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("filterSyntaxTextbox.BackgroundImage")));
            this.filterSyntaxTextbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("filterSyntaxTextbox.Dock")));
            this.filterSyntaxTextbox.Enabled = ((bool)(resources.GetObject("filterSyntaxTextbox.Enabled")));
            this.filterSyntaxTextbox.Font = ((System.Drawing.Font)(resources.GetObject("filterSyntaxTextbox.Font")));
            this.filterSyntaxTextbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("filterSyntaxTextbox.ImeMode")));
            this.filterSyntaxTextbox.Location = ((System.Drawing.Point)(resources.GetObject("filterSyntaxTextbox.Location")));
            this.filterSyntaxTextbox.MaxLength = ((int)(resources.GetObject("filterSyntaxTextbox.MaxLength")));
            this.filterSyntaxTextbox.Multiline = ((bool)(resources.GetObject("filterSyntaxTextbox.Multiline")));
            this.filterSyntaxTextbox.Name = "filterSyntaxTextbox";
            this.filterSyntaxTextbox.PasswordChar = ((char)(resources.GetObject("filterSyntaxTextbox.PasswordChar")));
            this.filterSyntaxTextbox.ReadOnly = true;
            this.filterSyntaxTextbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("filterSyntaxTextbox.RightToLeft")));
            this.filterSyntaxTextbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("filterSyntaxTextbox.ScrollBars")));
            this.filterSyntaxTextbox.Size = ((System.Drawing.Size)(resources.GetObject("filterSyntaxTextbox.Size")));
            this.filterSyntaxTextbox.TabIndex = ((int)(resources.GetObject("filterSyntaxTextbox.TabIndex")));
            this.filterSyntaxTextbox.Text = resources.GetString("filterSyntaxTextbox.Text");
            this.filterSyntaxTextbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("filterSyntaxTextbox.TextAlign")));
            this.filterSyntaxTextbox.Visible = ((bool)(resources.GetObject("filterSyntaxTextbox.Visible")));
            this.filterSyntaxTextbox.WordWrap = ((bool)(resources.GetObject("filterSyntaxTextbox.WordWrap")));
            //
            // filterSyntaxButton
            //
            this.filterSyntaxButton.AccessibleDescription = resources.GetString("filterSyntaxButton.AccessibleDescription");
            this.filterSyntaxButton.AccessibleName = resources.GetString("filterSyntaxButton.AccessibleName");
            this.filterSyntaxButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("filterSyntaxButton.Anchor")));
            this.filterSyntaxButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("filterSyntaxButton.BackgroundImage")));
            this.filterSyntaxButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("filterSyntaxButton.Dock")));
            this.filterSyntaxButton.Enabled = ((bool)(resources.GetObject("filterSyntaxButton.Enabled")));
            this.filterSyntaxButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("filterSyntaxButton.FlatStyle")));
            this.filterSyntaxButton.Font = ((System.Drawing.Font)(resources.GetObject("filterSyntaxButton.Font")));
            this.filterSyntaxButton.Image = ((System.Drawing.Image)(resources.GetObject("filterSyntaxButton.Image")));
            this.filterSyntaxButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("filterSyntaxButton.ImageAlign")));
            this.filterSyntaxButton.ImageIndex = ((int)(resources.GetObject("filterSyntaxButton.ImageIndex")));
            this.filterSyntaxButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("filterSyntaxButton.ImeMode")));
            this.filterSyntaxButton.Location = ((System.Drawing.Point)(resources.GetObject("filterSyntaxButton.Location")));
            this.filterSyntaxButton.Name = "filterSyntaxButton";
            this.filterSyntaxButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("filterSyntaxButton.RightToLeft")));
            this.filterSyntaxButton.Size = ((System.Drawing.Size)(resources.GetObject("filterSyntaxButton.Size")));
            this.filterSyntaxButton.TabIndex = ((int)(resources.GetObject("filterSyntaxButton.TabIndex")));
            this.filterSyntaxButton.Text = resources.GetString("filterSyntaxButton.Text");
            this.filterSyntaxButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("filterSyntaxButton.TextAlign")));
            this.filterSyntaxButton.Visible = ((bool)(resources.GetObject("filterSyntaxButton.Visible")));
            this.filterSyntaxButton.Click += new System.EventHandler(this.filterSyntaxButton_Click);
            //
            // filterSyntaxLabel
            //
            this.filterSyntaxLabel.AccessibleDescription = resources.GetString("filterSyntaxLabel.AccessibleDescription");
            this.filterSyntaxLabel.AccessibleName = resources.GetString("filterSyntaxLabel.AccessibleName");
            this.filterSyntaxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("filterSyntaxLabel.Anchor")));
            this.filterSyntaxLabel.AutoSize = ((bool)(resources.GetObject("filterSyntaxLabel.AutoSize")));
            this.filterSyntaxLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("filterSyntaxLabel.Dock")));
            this.filterSyntaxLabel.Enabled = ((bool)(resources.GetObject("filterSyntaxLabel.Enabled")));
            this.filterSyntaxLabel.Font = ((System.Drawing.Font)(resources.GetObject("filterSyntaxLabel.Font")));
            this.filterSyntaxLabel.Image = ((System.Drawing.Image)(resources.GetObject("filterSyntaxLabel.Image")));
            this.filterSyntaxLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("filterSyntaxLabel.ImageAlign")));
            this.filterSyntaxLabel.ImageIndex = ((int)(resources.GetObject("filterSyntaxLabel.ImageIndex")));
            this.filterSyntaxLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("filterSyntaxLabel.ImeMode")));
            this.filterSyntaxLabel.Location = ((System.Drawing.Point)(resources.GetObject("filterSyntaxLabel.Location")));
            this.filterSyntaxLabel.Name = "filterSyntaxLabel";
            this.filterSyntaxLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("filterSyntaxLabel.RightToLeft")));
            this.filterSyntaxLabel.Size = ((System.Drawing.Size)(resources.GetObject("filterSyntaxLabel.Size")));
            this.filterSyntaxLabel.TabIndex = ((int)(resources.GetObject("filterSyntaxLabel.TabIndex")));
            this.filterSyntaxLabel.Text = resources.GetString("filterSyntaxLabel.Text");
            this.filterSyntaxLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("filterSyntaxLabel.TextAlign")));
            this.filterSyntaxLabel.Visible = ((bool)(resources.GetObject("filterSyntaxLabel.Visible")));
            //
            // promptLabel
            //
            this.promptLabel.AccessibleDescription = resources.GetString("promptLabel.AccessibleDescription");
            this.promptLabel.AccessibleName = resources.GetString("promptLabel.AccessibleName");
            this.promptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("promptLabel.Anchor")));
            this.promptLabel.AutoSize = ((bool)(resources.GetObject("promptLabel.AutoSize")));
            this.promptLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("promptLabel.Dock")));
            this.promptLabel.Enabled = ((bool)(resources.GetObject("promptLabel.Enabled")));
            this.promptLabel.Font = ((System.Drawing.Font)(resources.GetObject("promptLabel.Font")));
            this.promptLabel.Image = ((System.Drawing.Image)(resources.GetObject("promptLabel.Image")));
            this.promptLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("promptLabel.ImageAlign")));
            this.promptLabel.ImageIndex = ((int)(resources.GetObject("promptLabel.ImageIndex")));
            this.promptLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("promptLabel.ImeMode")));
            this.promptLabel.Location = ((System.Drawing.Point)(resources.GetObject("promptLabel.Location")));
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("promptLabel.RightToLeft")));
            this.promptLabel.Size = ((System.Drawing.Size)(resources.GetObject("promptLabel.Size")));
            this.promptLabel.TabIndex = ((int)(resources.GetObject("promptLabel.TabIndex")));
            this.promptLabel.Text = resources.GetString("promptLabel.Text");
            this.promptLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("promptLabel.TextAlign")));
            this.promptLabel.Visible = ((bool)(resources.GetObject("promptLabel.Visible")));
            //
            // promptTextbox
            //
            this.promptTextbox.AccessibleDescription = resources.GetString("promptTextbox.AccessibleDescription");
            this.promptTextbox.AccessibleName = resources.GetString("promptTextbox.AccessibleName");
            this.promptTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("promptTextbox.Anchor")));
            this.promptTextbox.AutoSize = ((bool)(resources.GetObject("promptTextbox.AutoSize")));
            this.promptTextbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("promptTextbox.BackgroundImage")));
            this.promptTextbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("promptTextbox.Dock")));
            this.promptTextbox.Enabled = ((bool)(resources.GetObject("promptTextbox.Enabled")));
            this.promptTextbox.Font = ((System.Drawing.Font)(resources.GetObject("promptTextbox.Font")));
            this.promptTextbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("promptTextbox.ImeMode")));
            this.promptTextbox.Location = ((System.Drawing.Point)(resources.GetObject("promptTextbox.Location")));
            this.promptTextbox.MaxLength = ((int)(resources.GetObject("promptTextbox.MaxLength")));
            this.promptTextbox.Multiline = ((bool)(resources.GetObject("promptTextbox.Multiline")));
            this.promptTextbox.Name = "promptTextbox";
            this.promptTextbox.PasswordChar = ((char)(resources.GetObject("promptTextbox.PasswordChar")));
            this.promptTextbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("promptTextbox.RightToLeft")));
            this.promptTextbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("promptTextbox.ScrollBars")));
            this.promptTextbox.Size = ((System.Drawing.Size)(resources.GetObject("promptTextbox.Size")));
            this.promptTextbox.TabIndex = ((int)(resources.GetObject("promptTextbox.TabIndex")));
            this.promptTextbox.Text = resources.GetString("promptTextbox.Text");
            this.promptTextbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("promptTextbox.TextAlign")));
            this.promptTextbox.Visible = ((bool)(resources.GetObject("promptTextbox.Visible")));
            this.promptTextbox.WordWrap = ((bool)(resources.GetObject("promptTextbox.WordWrap")));
            //
            // buttonBrowseLayers
            //
            this.buttonBrowseLayers.AccessibleDescription = resources.GetString("buttonBrowseLayers.AccessibleDescription");
            this.buttonBrowseLayers.AccessibleName = resources.GetString("buttonBrowseLayers.AccessibleName");
            this.buttonBrowseLayers.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonBrowseLayers.Anchor")));
            this.buttonBrowseLayers.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonBrowseLayers.BackgroundImage")));
            this.buttonBrowseLayers.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonBrowseLayers.Dock")));
            this.buttonBrowseLayers.Enabled = ((bool)(resources.GetObject("buttonBrowseLayers.Enabled")));
            this.buttonBrowseLayers.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonBrowseLayers.FlatStyle")));
            this.buttonBrowseLayers.Font = ((System.Drawing.Font)(resources.GetObject("buttonBrowseLayers.Font")));
            this.buttonBrowseLayers.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrowseLayers.Image")));
            this.buttonBrowseLayers.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBrowseLayers.ImageAlign")));
            this.buttonBrowseLayers.ImageIndex = ((int)(resources.GetObject("buttonBrowseLayers.ImageIndex")));
            this.buttonBrowseLayers.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonBrowseLayers.ImeMode")));
            this.buttonBrowseLayers.Location = ((System.Drawing.Point)(resources.GetObject("buttonBrowseLayers.Location")));
            this.buttonBrowseLayers.Name = "buttonBrowseLayers";
            this.buttonBrowseLayers.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonBrowseLayers.RightToLeft")));
            this.buttonBrowseLayers.Size = ((System.Drawing.Size)(resources.GetObject("buttonBrowseLayers.Size")));
            this.buttonBrowseLayers.TabIndex = ((int)(resources.GetObject("buttonBrowseLayers.TabIndex")));
            this.buttonBrowseLayers.Text = resources.GetString("buttonBrowseLayers.Text");
            this.buttonBrowseLayers.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBrowseLayers.TextAlign")));
            this.buttonBrowseLayers.Visible = ((bool)(resources.GetObject("buttonBrowseLayers.Visible")));
            this.buttonBrowseLayers.Click += new System.EventHandler(this.buttonBrowseLayers_Click);
            //
            // resultCountLabel
            //
            this.resultCountLabel.AccessibleDescription = resources.GetString("resultCountLabel.AccessibleDescription");
            this.resultCountLabel.AccessibleName = resources.GetString("resultCountLabel.AccessibleName");
            this.resultCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("resultCountLabel.Anchor")));
            this.resultCountLabel.AutoSize = ((bool)(resources.GetObject("resultCountLabel.AutoSize")));
            this.resultCountLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("resultCountLabel.Dock")));
            this.resultCountLabel.Enabled = ((bool)(resources.GetObject("resultCountLabel.Enabled")));
            this.resultCountLabel.Font = ((System.Drawing.Font)(resources.GetObject("resultCountLabel.Font")));
            this.resultCountLabel.Image = ((System.Drawing.Image)(resources.GetObject("resultCountLabel.Image")));
            this.resultCountLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("resultCountLabel.ImageAlign")));
            this.resultCountLabel.ImageIndex = ((int)(resources.GetObject("resultCountLabel.ImageIndex")));
            this.resultCountLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("resultCountLabel.ImeMode")));
            this.resultCountLabel.Location = ((System.Drawing.Point)(resources.GetObject("resultCountLabel.Location")));
            this.resultCountLabel.Name = "resultCountLabel";
            this.resultCountLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("resultCountLabel.RightToLeft")));
            this.resultCountLabel.Size = ((System.Drawing.Size)(resources.GetObject("resultCountLabel.Size")));
            this.resultCountLabel.TabIndex = ((int)(resources.GetObject("resultCountLabel.TabIndex")));
            this.resultCountLabel.Text = resources.GetString("resultCountLabel.Text");
            this.resultCountLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("resultCountLabel.TextAlign")));
            this.resultCountLabel.Visible = ((bool)(resources.GetObject("resultCountLabel.Visible")));
            //
            // textboxLayer
            //
            this.textboxLayer.AccessibleDescription = resources.GetString("textboxLayer.AccessibleDescription");
            this.textboxLayer.AccessibleName = resources.GetString("textboxLayer.AccessibleName");
            this.textboxLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textboxLayer.Anchor")));
            this.textboxLayer.AutoSize = ((bool)(resources.GetObject("textboxLayer.AutoSize")));
            this.textboxLayer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textboxLayer.BackgroundImage")));
            this.textboxLayer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textboxLayer.Dock")));
            this.textboxLayer.Enabled = ((bool)(resources.GetObject("textboxLayer.Enabled")));
            this.textboxLayer.Font = ((System.Drawing.Font)(resources.GetObject("textboxLayer.Font")));
            this.textboxLayer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textboxLayer.ImeMode")));
            this.textboxLayer.Location = ((System.Drawing.Point)(resources.GetObject("textboxLayer.Location")));
            this.textboxLayer.MaxLength = ((int)(resources.GetObject("textboxLayer.MaxLength")));
            this.textboxLayer.Multiline = ((bool)(resources.GetObject("textboxLayer.Multiline")));
            this.textboxLayer.Name = "textboxLayer";
            this.textboxLayer.PasswordChar = ((char)(resources.GetObject("textboxLayer.PasswordChar")));
            this.textboxLayer.ReadOnly = true;
            this.textboxLayer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textboxLayer.RightToLeft")));
            this.textboxLayer.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textboxLayer.ScrollBars")));
            this.textboxLayer.Size = ((System.Drawing.Size)(resources.GetObject("textboxLayer.Size")));
            this.textboxLayer.TabIndex = ((int)(resources.GetObject("textboxLayer.TabIndex")));
            this.textboxLayer.Text = resources.GetString("textboxLayer.Text");
            this.textboxLayer.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textboxLayer.TextAlign")));
            this.textboxLayer.Visible = ((bool)(resources.GetObject("textboxLayer.Visible")));
            this.textboxLayer.WordWrap = ((bool)(resources.GetObject("textboxLayer.WordWrap")));
            //
            // featureSourceLabel
            //
            this.featureSourceLabel.AccessibleDescription = resources.GetString("featureSourceLabel.AccessibleDescription");
            this.featureSourceLabel.AccessibleName = resources.GetString("featureSourceLabel.AccessibleName");
            this.featureSourceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("featureSourceLabel.Anchor")));
            this.featureSourceLabel.AutoSize = ((bool)(resources.GetObject("featureSourceLabel.AutoSize")));
            this.featureSourceLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("featureSourceLabel.Dock")));
            this.featureSourceLabel.Enabled = ((bool)(resources.GetObject("featureSourceLabel.Enabled")));
            this.featureSourceLabel.Font = ((System.Drawing.Font)(resources.GetObject("featureSourceLabel.Font")));
            this.featureSourceLabel.Image = ((System.Drawing.Image)(resources.GetObject("featureSourceLabel.Image")));
            this.featureSourceLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("featureSourceLabel.ImageAlign")));
            this.featureSourceLabel.ImageIndex = ((int)(resources.GetObject("featureSourceLabel.ImageIndex")));
            this.featureSourceLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("featureSourceLabel.ImeMode")));
            this.featureSourceLabel.Location = ((System.Drawing.Point)(resources.GetObject("featureSourceLabel.Location")));
            this.featureSourceLabel.Name = "featureSourceLabel";
            this.featureSourceLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("featureSourceLabel.RightToLeft")));
            this.featureSourceLabel.Size = ((System.Drawing.Size)(resources.GetObject("featureSourceLabel.Size")));
            this.featureSourceLabel.TabIndex = ((int)(resources.GetObject("featureSourceLabel.TabIndex")));
            this.featureSourceLabel.Text = resources.GetString("featureSourceLabel.Text");
            this.featureSourceLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("featureSourceLabel.TextAlign")));
            this.featureSourceLabel.Visible = ((bool)(resources.GetObject("featureSourceLabel.Visible")));
            //
            // webLayoutResultColumnEditor
            //
            this.webLayoutResultColumnEditor.AccessibleDescription = resources.GetString("webLayoutResultColumnEditor.AccessibleDescription");
            this.webLayoutResultColumnEditor.AccessibleName = resources.GetString("webLayoutResultColumnEditor.AccessibleName");
            this.webLayoutResultColumnEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("webLayoutResultColumnEditor.Anchor")));
            this.webLayoutResultColumnEditor.AutoScroll = ((bool)(resources.GetObject("webLayoutResultColumnEditor.AutoScroll")));
            this.webLayoutResultColumnEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("webLayoutResultColumnEditor.AutoScrollMargin")));
            this.webLayoutResultColumnEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("webLayoutResultColumnEditor.AutoScrollMinSize")));
            this.webLayoutResultColumnEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("webLayoutResultColumnEditor.BackgroundImage")));
            this.webLayoutResultColumnEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("webLayoutResultColumnEditor.Dock")));
            this.webLayoutResultColumnEditor.Enabled = ((bool)(resources.GetObject("webLayoutResultColumnEditor.Enabled")));
            this.webLayoutResultColumnEditor.Font = ((System.Drawing.Font)(resources.GetObject("webLayoutResultColumnEditor.Font")));
            this.webLayoutResultColumnEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("webLayoutResultColumnEditor.ImeMode")));
            this.webLayoutResultColumnEditor.Location = ((System.Drawing.Point)(resources.GetObject("webLayoutResultColumnEditor.Location")));
            this.webLayoutResultColumnEditor.Name = "webLayoutResultColumnEditor";
            this.webLayoutResultColumnEditor.ResultColumns = null;
            this.webLayoutResultColumnEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("webLayoutResultColumnEditor.RightToLeft")));
            this.webLayoutResultColumnEditor.Size = ((System.Drawing.Size)(resources.GetObject("webLayoutResultColumnEditor.Size")));
            this.webLayoutResultColumnEditor.TabIndex = ((int)(resources.GetObject("webLayoutResultColumnEditor.TabIndex")));
            this.webLayoutResultColumnEditor.Visible = ((bool)(resources.GetObject("webLayoutResultColumnEditor.Visible")));
            //
            // WebLayoutSearchCommandParams
            //
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.webLayoutResultColumnEditor);
            this.Controls.Add(this.featureSourceLabel);
            this.Controls.Add(this.resultCountLabel);
            this.Controls.Add(this.textboxLayer);
            this.Controls.Add(this.resultCountTextBox);
            this.Controls.Add(this.buttonBrowseLayers);
            this.Controls.Add(this.labelResultColumns);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.promptTextbox);
            this.Controls.Add(this.filterSyntaxTextbox);
            this.Controls.Add(this.filterSyntaxLabel);
            this.Controls.Add(this.filterSyntaxButton);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "WebLayoutSearchCommandParams";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.WebLayoutSearchCommandParams_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Starts by deregistering, so repeated calls leave one subscription of each handler rather
        /// than stacking them.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();

            if (this.command != null)
            {
                UI.Command.CommandHandler cmdHandler = UI.Command.CommandHandler.FindCommandHandler(this);
                if (cmdHandler != null)
                {
                    cmdHandler.RegisterTextBoxControl(this.promptTextbox,
                        new SetPropertyCommand(this.command, "Prompt",
                            LocalizedStrings.GetString("WebLayoutCommand.PromptDescription")));
                    cmdHandler.RegisterTextBoxControl(this.filterSyntaxTextbox,
                        new SetPropertyCommand(this.command, "Filter",
                            LocalizedStrings.GetString("WebLayoutSearchCommand.FilterDescription")));
                    // MatchLimit text goes through ParseLocalizedInt, so non-numeric input raises
                    // a warning and an exception instead of being stored.
                    cmdHandler.RegisterTextBoxControl(this.resultCountTextBox,
                        new SetPropertyCommand(this.command, "MatchLimit",
                            LocalizedStrings.GetString("WebLayoutSearchCommand.MaxResultsDescription")),
                        new CommandHandler.TextBoxConverter(this.ParseLocalizedInt));
                }

                this.command.PropertyChanged +=
                    new ModelObjectPropertyChangeEventHandler(this.CommandChanged);

                // Points the column editor at the command's result columns so it shows and edits
                // those entries.
                this.webLayoutResultColumnEditor.ResultColumns = this.command.ResultColumns;
            }

            // The web layout is subscribed even with no command, so a change of its map still
            // refreshes availability.
            WebLayout webLayout = WebLayoutEditor.GetWebLayout(this);
            if (webLayout != null)
            {
                webLayout.PropertyChanged +=
                    new ModelObjectPropertyChangeEventHandler(this.WebLayout_PropertyChanged);
            }
        }

        /// <summary>
        /// Removing a delegate that was never added has no effect in C#, so this can run before any
        /// registration, as both the Command setter and RegisterControls do.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler != null)
            {
                cmdHandler.DeregisterControl(this.promptTextbox);
                cmdHandler.DeregisterControl(this.filterSyntaxTextbox);
                cmdHandler.DeregisterControl(this.resultCountTextBox);
            }

            if (this.command != null)
            {
                this.command.PropertyChanged -=
                    new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
            }
            WebLayout webLayout = WebLayoutEditor.GetWebLayout(this);
            if (webLayout != null)
            {
                webLayout.PropertyChanged -=
                    new ModelObjectPropertyChangeEventHandler(this.WebLayout_PropertyChanged);
            }
        }

        /// <summary>
        /// Any property change on the command refreshes every control; events whose sender is not a
        /// search command are ignored.
        /// </summary>
        private void CommandChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutSearchCommand)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// With no command, the text boxes are left as they are, but properties and enabled states
        /// are still recomputed.
        /// </summary>
        private void UpdateControls()
        {
            if (this.command != null)
            {
                this.promptTextbox.Text = this.command.Prompt;
                this.filterSyntaxTextbox.Text = this.command.Filter;
                this.resultCountTextBox.Text = this.command.MatchLimit.ToString();
                this.textboxLayer.Text = this.command.Layer;
            }

            UpdateProperties();
            UpdateControlAvailability();            
        }

        /// <summary>
        /// Browse needs a non-empty map resource ID; the filter button and column editor also need
        /// a command with a non-empty layer. For example, map set and layer "" leaves only Browse
        /// enabled.
        /// </summary>
        private void UpdateControlAvailability()
        {
            // Disable all controls
            buttonBrowseLayers.Enabled = false;
            filterSyntaxButton.Enabled = false;
            webLayoutResultColumnEditor.Enabled = false;

            // The only thing we need to check is if we have a valid Mapname
            // can't check for Layer (even if empty '') as it might not have
            // been set, is fixed automatically when selecting a layer so no problem
            string mapName = GetMapResourceID();

            if (mapName != null && mapName.Length > 0)
            {
                // Valid map
                buttonBrowseLayers.Enabled = true;
                if (command != null && command.Layer != null && command.Layer.Length > 0)
                {
                    // Valid layer
                    filterSyntaxButton.Enabled = true;
                    webLayoutResultColumnEditor.Enabled = true;
                }
            }
        }

        private void buttonBrowseLayers_Click(object sender, System.EventArgs e)
        {
            // The dialog lists the map's layer names and preselects the text currently in the
            // layer box.
            SelectionListDialog dialog = new SelectionListDialog(LocalizedStrings.GetString("WebLayoutProperties.SelectLayerCaption"), this.helpContextID);
            string currentLayerName = this.textboxLayer.Text;

            string[] mapLayerNames = WebLayoutSelectMapLayersDialog.GetMapLayerNames(
                WebLayoutEditor.GetWebLayout(this).Map.ResourceId);

            // When the map has no layers, no dialog is shown and nothing changes.
            if (mapLayerNames != null && mapLayerNames.Length > 0)
            {
                dialog.SetItems(mapLayerNames, currentLayerName);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Picking the layer already set adds no command; otherwise the change goes
                    // through the command handler, with a null result stored as an empty string.
                    if (this.command.Layer != dialog.Result)
                    {
                        CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                        cmdHandler.AddCommand(new SetPropertyCommand(this.command, "Layer",
                            (dialog.Result != null ? dialog.Result : ""),
                            LocalizedStrings.GetString("WebLayoutSearchCommand.LayerChange")));

                        // Reloads the column editor's property list for the newly chosen layer.
                        UpdateProperties();
                    }
                }
            }
        }

        /// <summary>
        /// The expression editor opens only when the layer resolves to a vector layer with a
        /// non-empty feature source and class; otherwise the click does nothing.
        /// </summary>
        private void filterSyntaxButton_Click(object sender, EventArgs e)
        {
            MdfMapLayer mapLayer = GetCommandLayer();
            if (mapLayer != null)
            {
                string featureSource;
                string featureClass;
                if (GetLayerFeatureSource(
                        mapLayer.LayerResourceID,
                        out featureSource,
                        out featureClass))
                {
                    if (featureSource!=null && featureSource.Length>0 &&
                        featureClass!=null && featureClass.Length>0)
                    {
                        //
                        // Display the expression editor.
                        //
                        FeatureSourceHelper fsHelper = new FeatureSourceHelper(featureSource, featureClass);
                        EvaluatorContextImp context = new EvaluatorContextImp(fsHelper, featureClass);
                        context.ExpectedResultType = ExpectedResultType.Filter;
                        context.UIOptions = OptionsInterfaceType.None;
                        // Adds a string constant named $USER_VARIABLE that the editor offers on
                        // the values side.
                        context.AddConstantDefinition("$USER_VARIABLE", VisibleType.VisibleOnValuesSide, true, ConstantType.String);
                        ExpressionEditorUI dlg;
                        // An empty or null filter opens a blank editor; otherwise the current
                        // filter is loaded.
                        if (string.IsNullOrEmpty(command.Filter))
                            dlg = new ExpressionEditorUI(context);
                        else
                            dlg = new ExpressionEditorUI(context, command.Filter);

                        // Only OK with a changed expression adds a command, so cancelling or
                        // confirming the same text leaves the command untouched.
                        if (dlg.ShowDialog() == DialogResult.OK && dlg.ExpressionValue != command.Filter)
                        {
                            //
                            // Expression editor changed the expression - update command.
                            //
                            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                            cmdHandler.AddCommand(new SetPropertyCommand(this.command, "Filter",
                                dlg.ExpressionValue,
                                LocalizedStrings.GetString("WebLayoutSearchCommand.FilterDescription")));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no web layout is found for this control.
        /// </summary>
        private string GetMapResourceID()
        {
            string mapName = null;
            //
            // Get the map name
            //
            WebLayout webLayout = WebLayoutEditor.GetWebLayout(this);
            if (webLayout != null)
            {
                mapName = webLayout.Map.ResourceId;
            }
            return mapName;
        }

        /// <summary>
        /// Finds the map layer whose name equals the command's layer exactly, taking the first
        /// match; null when there is no map or no such layer.
        /// </summary>
        private MdfMapLayer GetCommandLayer()
        {
            MdfMapLayer mapLayer = null;

            string mapName = GetMapResourceID();

            if (mapName != null)
            {
                MdfMapLayerCollection mapLayers = WebLayoutSelectMapLayersDialog.GetMapLayers(mapName);
                if (mapLayers != null)
                {
                    foreach (MdfMapLayer layer in mapLayers)
                    {
                        if (layer.Name == command.Layer)
                        {
                            mapLayer = layer;
                            break;
                        }
                    }
                }
            }
            return mapLayer;
        }

        /// <summary>
        /// Returns true only when the resource exists, is a layer definition and has a vector base
        /// definition; in every other case both outputs stay null. The outputs can still be empty
        /// strings, which callers check.
        /// </summary>
        private bool GetLayerFeatureSource(
            string layerResourceID,
            out string featureSource,
            out string featureClass)
        {
            bool result = false;
            featureSource = null;
            featureClass = null;

            if (layerResourceID != null)
            {
                ResourceInfo layerResInfo = MisaLorStudio.GetInstance()
                    .SiteConnection.NewResourceInfo(layerResourceID);
                if (layerResInfo!=null &&
                    layerResInfo.Exists &&
                    layerResInfo.ResourceType == ResourceType.LayerDefinition)
                {
                    VectorLayerDefinition featureLayer = GetFeatureLayer(layerResInfo);
                    if (featureLayer != null)
                    {
                        featureSource = featureLayer.ResourceId;
                        featureClass = featureLayer.FeatureName;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A base definition of any other kind than vector gives null.
        /// </summary>
        private VectorLayerDefinition GetFeatureLayer(ResourceInfo resInfo)
        {
            VectorLayerDefinition result = null;

            if (resInfo.ResourceType == ResourceType.LayerDefinition)
            {
                LayerInfo layerInfo = resInfo as LayerInfo;
                Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition layer = Autodesk.MisaLor.Studio.UI.LayerEditor.LayerEditor.GetLayerFromResource(layerInfo);
                if (layer.BaseLayerDefinition is VectorLayerDefinition)
                {
                    result = layer.BaseLayerDefinition as VectorLayerDefinition;
                }
            }
            return result;
        }

        private void WebLayoutSearchCommandParams_Resize(object sender, EventArgs e)
        {
            {
                //
                // Update textbox size - make textbox with browse button
                // fill the grid column width
                //
                int width = this.ClientSize.Width - textboxLayer.Left - MisaLorStudio.TextFieldRightMargin;
                // The width is capped at MaxTextFieldWidth. For example, with client width 500, textbox
                // Left 120 and margin 10, the width is 370 unless the cap is lower.
                if (width > MisaLorStudio.MaxTextFieldWidth)
                    width = MisaLorStudio.MaxTextFieldWidth;

                promptTextbox.Width = width;
                webLayoutResultColumnEditor.Width = width;
                // The layer and filter boxes shrink by their button width plus spacing, then each
                // button is placed just right of its box, so box and button together span the
                // prompt box width. For example, width 370, button 30, spacing 5 gives a 335-wide
                // box with the button at box Right + 5.
                textboxLayer.Width = width - buttonBrowseLayers.Width - MisaLorStudio.BrowseButtonSpacing;
                filterSyntaxTextbox.Width = width - filterSyntaxButton.Width - MisaLorStudio.BrowseButtonSpacing;

                buttonBrowseLayers.Left = textboxLayer.Right + MisaLorStudio.BrowseButtonSpacing;
                filterSyntaxButton.Left = filterSyntaxTextbox.Right + MisaLorStudio.BrowseButtonSpacing;
            }
        }

        /// <summary>
        /// Two cache levels: the "map:layer" key skips the layer lookup when neither changed, and
        /// the source:class key in the overload skips reloading when a different layer uses the
        /// same feature class. If the key changes but no layer resolves, the column editor keeps
        /// its old property list.
        /// </summary>
        private void UpdateProperties()
        {
            if (this.command != null)
            {
                // GetSafeString turns nulls into empty strings, so map "A" with no layer gives
                // "A:".
                string mapAndLayer = this.GetSafeString(this.GetMapResourceID()) + ":" +
                    GetSafeString(this.command.Layer);

                if (mapAndLayer != this.lastPropertyUpdateMapAndLayer)
                {
                    this.lastPropertyUpdateMapAndLayer = mapAndLayer;

                    MdfMapLayer mapLayer = GetCommandLayer();
                    if (mapLayer != null)
                    {
                        //
                        // Get the feature source and class for the layers
                        //
                        string featureSource;
                        string featureClass;
                        if (GetLayerFeatureSource(mapLayer.LayerResourceID, out featureSource, out featureClass))
                        {
                            this.UpdateProperties(featureSource, featureClass);
                        }
                    }
                }
            }
        }

        private void UpdateProperties(string featureSource, string featureClassName)
        {
            // The "source:class" string decides whether the feature class has to be read again.
            string featureClassString = featureSource + ":" + featureClassName;

            if (featureClassString != this.lastPropertyUpdateString)
            {
                this.lastPropertyUpdateString = featureClassString;

                //
                // Add available properties to feature class.
                //
                System.Collections.ArrayList propertyNames = new ArrayList();
                // If the class is not found, an empty list is still assigned, clearing the
                // editor's properties.
                FeatureClass fclass = GetFeatureClass(featureSource, featureClassName);
                if (fclass != null)
                {
                    foreach (FeatureProperty property in fclass.FeatureProperties)
                    {
                        // Properties with XML or raster data types are left out of the column
                        // choices.
                        if (property.DataType != default(FeatureDataType) &&
                            property.DataType != default(FeatureDataType) &&
                            property.DataType != FeatureDataType.DataType_Xml &&
                            property.DataType != FeatureDataType.DataType_Raster)
                        {
                            propertyNames.Add(property.Name);
                        }
                    }
                }

                webLayoutResultColumnEditor.Properties = propertyNames;
            }
        }

        /// <summary>
        /// A new FeatureSourceHelper is created on each call; nothing is cached here.
        /// </summary>
        public FeatureClass GetFeatureClass(string featureSource, string featureClassName)
        {
            FeatureSourceHelper fsHelper = new FeatureSourceHelper(featureSource, featureClassName);
            FeatureClass fclass = fsHelper.GetFeatureClass(featureClassName);
            return fclass;
        }

        /// <summary>
        /// Returns an empty string in place of null so the cache keys can be built and compared.
        /// </summary>
        private string GetSafeString(string orig)
        {
            if (orig != null)
                return orig;
            return string.Empty;
        }

        /// <summary>
        /// Only a change of the layout's resource ID triggers a refresh; other layout properties
        /// are ignored.
        /// </summary>
        private void WebLayout_PropertyChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (e.Property == WebLayoutResourceReference.PROP_RESOURCEID)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Empty or null text gives 0. Text that fails locale-aware parsing shows a warning naming
        /// the text, then rethrows the exception to the caller.
        /// </summary>
        private object ParseLocalizedInt(string integerText)
        {
            int value = 0;
            if (integerText != null && integerText.Length > 0)
            {
                try
                {
                    value = Conversion.LocaleSpecificStringToInteger(integerText);
                }
                catch (Exception e)
                {
                    string message = String.Format(LocalizedStrings.GetString("TextBox.InvalidIntegerMessage"), integerText);
                    MessageBox.Show(this, message,
                        LocalizedStrings.GetString("TextBox.InvalidIntegerTitle"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    throw e;
                }
            }
            return value;
        }
    }
}
