/*
 * A modal dialog that edits the text label of a grid color rule, working on a copy so the rule
 * itself changes only through an undoable command. Callers set Layer and FeatureTypeStyle before
 * Rule, because the Rule setter builds the working label from them. It clones the rule's existing
 * label, or builds a default one when the rule has none. Edits in the embedded text symbol editor
 * raise ModelChanged on that copy, which sets a change flag, and the caption bar check box
 * switches between keeping a label and having none. On OK, if anything changed, an
 * ApplyLabelCommand holding clones of the old and new labels is passed to the command handler, and
 * its Execute and Undo swap the rule's label.
 */
namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.Gis.ObjectModels.LayerDefinition;
    using Autodesk.Gis.UI.StyleEditor;
    using Autodesk.MisaLor.Studio.UI.Command;
    using Autodesk.Spatial.Studio.UI.Forms;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
    using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;

    public class GridLabelEditor : Form
    {
        /// <summary>
        /// Context allowing access to elements needed to construct styles.
        /// </summary>
        private IStyleEditorContext context;

        /// <summary>
        /// Layer.
        /// </summary>
        private GridLayerDefinition layer;

        /// <summary>
        /// Feature type style to add label to.
        /// </summary>
        private GridColorStylization featureTypeStyle;

        /// <summary>
        /// Rule that the new or edited label will belong to.
        /// </summary>
        private GridColorRule rule;

        /// <summary>
        /// Area rule for symbol preview.
        /// </summary>
        private AreaRule previewRule = new AreaRule();

        /// <summary>
        /// Stores the new label.
        /// </summary>
        private TextSymbol newLabel;

        /// <summary>
        /// Stores the old label.
        /// </summary>
        private TextSymbol backupLabel;

        /// <summary>
        /// Indicates that the label has changed.
        /// </summary>
        private bool hasChanged;

        /// <summary>
        /// Command handler.
        /// </summary>
        private CommandHandler commandHandler;

        private System.Windows.Forms.HelpProvider helpProvider;

        private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;

        private System.Windows.Forms.Panel panelEdit;

        /// <summary>
        /// Edits the same TextSymbol instance as newLabel, and receives the context, layer and
        /// style forwarded by this form's setters.
        /// </summary>
        private Autodesk.Spatial.Studio.UI.StyleEditor.GridTextSymbolEditor textSymbolEditor;

        private System.Windows.Forms.Panel previewPanel;

        /// <summary>
        /// Draws previewRule, whose Label is pointed at the working label so edits show up in the
        /// preview.
        /// </summary>
        private Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview labelPreview;

        private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;

        private System.Windows.Forms.Panel lastPanel;

        private System.Windows.Forms.Button cancelButton;

        private System.Windows.Forms.Button resetButton;

        private System.Windows.Forms.Button okButton;

        /// <summary>
        /// Initializes a new instance of the GridLabelEditor class
        /// </summary>
        /// <param name="commandHandler">Command handler.</param>
        public GridLabelEditor(CommandHandler commandHandler)
        {
            this.InitializeComponent();
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            // The caption bar's help button and the form's HelpRequested event both lead to the
            // same help call.
            this.styleCaptionBar.HelpButtonClick += new System.EventHandler(this.captionBar_HelpButtonClick);
        
            this.commandHandler = commandHandler;
        }

        /// <summary>
        /// Handle help button click.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "01_welcome");
        }

        /// <summary>
        /// Gets or sets the style editor context.
        /// </summary>
        public IStyleEditorContext StyleEditorContext
        {
            set
            {
                this.context = value;
                // Forwarded so the inner text symbol editor has the same access to style-building
                // elements as this form.
                this.textSymbolEditor.StyleEditorContext = this.context;
            }

            get
            {
                return this.context;
            }
        }

        /// <summary>
        /// Sets the layer.
        /// </summary>
        public GridLayerDefinition Layer
        {
            set
            {
                this.layer = value;
                // The Rule setter and the reset button read this field for the default label text,
                // so it must be set before Rule.
                this.textSymbolEditor.Layer = this.layer;
            }
        }

        /// <summary>
        /// Sets the grid color style.
        /// </summary>
        public GridColorStylization FeatureTypeStyle
        {
            set
            {
                this.featureTypeStyle = value;
                // The Rule setter tests the stored style for AreaTypeStyle, so this must also be
                // set before Rule.
                this.textSymbolEditor.FeatureTypeStyle = value;
            }
        }

        /// <summary>
        /// Sets the rule.
        /// </summary>
        public GridColorRule Rule
        {
            set
            {
                // Detaches OnSymbolChanged from the previous rule's label, if there is one, before
                // the field is replaced.
                if (this.rule != null && this.rule.Label != null)
                {
                    this.rule.Label.ModelChanged -= this.OnSymbolChanged;
                }

                this.rule = value;

                // Each newly assigned rule starts unchanged, so pressing OK without any edit adds
                // no command.
                this.hasChanged = false;

                // The assigned rule must not be null, since its Label is read here without a
                // check.
                if (this.rule.Label == null)
                {
                    this.newLabel = DefaultSymbolizations.DefaultTextSymbol();
                    this.newLabel.Text = DefaultSymbolizations.DefaultLabelText(this.layer);

                    if (this.featureTypeStyle is AreaTypeStyle)
                    {
                        // For area styles, a freshly created default label is aligned to the text
                        // baseline.
                        this.newLabel.VerticalAlignment = VerticalAlignment.Baseline.ToString();
                    }
                }
                else
                {
                    // The clone keeps the rule's own label untouched until an ApplyLabelCommand
                    // executes.
                    this.newLabel = this.rule.Label.Clone() as TextSymbol;
                }

                // This subscription is what sets hasChanged when the user edits any property of
                // the working label.
                this.newLabel.ModelChanged += this.OnSymbolChanged;

                // A checked box means the rule is to keep a label, which matches the non-null
                // working label just built.
                this.styleCaptionBar.Checked = true;
                this.previewRule.Label = this.newLabel;
                this.labelPreview.Object = this.previewRule;
                this.textSymbolEditor.Symbol = this.newLabel;
                this.EnableButtons();
            }
        }

        /// <summary>
        /// Enable OK and cancel button.
        /// </summary>
        private void EnableButtons()
        {
            this.okButton.Enabled = true;
            this.cancelButton.Enabled = true;
        }

        /// <summary>
        /// Builds the controls and reads their layout, text and help settings from the resources of
        /// this type, with layout suspended until all properties are set. Checked is set to true
        /// before CheckedChanged is subscribed, so the toggle handler does not run during
        /// construction.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridLabelEditor));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.panelEdit = new System.Windows.Forms.Panel();
            this.textSymbolEditor = new Autodesk.Spatial.Studio.UI.StyleEditor.GridTextSymbolEditor();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.labelPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
            this.previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.resetButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();

            panelEdit.SuspendLayout();
            previewPanel.SuspendLayout();
            lastPanel.SuspendLayout();
            SuspendLayout();

            helpProvider.HelpNamespace = resources.GetString("helpProvider.HelpNamespace");

            styleCaptionBar.AccessibleDescription = resources.GetString("styleCaptionBar.AccessibleDescription");
            styleCaptionBar.AccessibleName = resources.GetString("styleCaptionBar.AccessibleName");
            styleCaptionBar.Anchor = ((AnchorStyles)(resources.GetObject("styleCaptionBar.Anchor")));
            styleCaptionBar.AutoScroll = ((bool)(resources.GetObject("styleCaptionBar.AutoScroll")));
            styleCaptionBar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("styleCaptionBar.AutoScrollMargin")));
            styleCaptionBar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("styleCaptionBar.AutoScrollMinSize")));
            styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            styleCaptionBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("styleCaptionBar.BackgroundImage")));
            styleCaptionBar.CaptionText = resources.GetString("styleCaptionBar.CaptionText");
            styleCaptionBar.CheckBoxVisible = true;
            styleCaptionBar.Checked = true;
            styleCaptionBar.Dock = ((DockStyle)(resources.GetObject("styleCaptionBar.Dock")));
            styleCaptionBar.Enabled = ((bool)(resources.GetObject("styleCaptionBar.Enabled")));
            styleCaptionBar.Font = ((System.Drawing.Font)(resources.GetObject("styleCaptionBar.Font")));
            styleCaptionBar.HelpButtonVisible = true;
            styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_LabelEditor.htm";
            helpProvider.SetHelpKeyword(styleCaptionBar, resources.GetString("styleCaptionBar.HelpKeyword"));
            helpProvider.SetHelpNavigator(styleCaptionBar, ((HelpNavigator)(resources.GetObject("styleCaptionBar.HelpNavigator"))));
            helpProvider.SetHelpString(styleCaptionBar, resources.GetString("styleCaptionBar.HelpString"));
            styleCaptionBar.ImeMode = ((ImeMode)(resources.GetObject("styleCaptionBar.ImeMode")));
            styleCaptionBar.Location = ((System.Drawing.Point)(resources.GetObject("styleCaptionBar.Location")));
            styleCaptionBar.Name = "styleCaptionBar";
            styleCaptionBar.RightToLeft = ((RightToLeft)(resources.GetObject("styleCaptionBar.RightToLeft")));
            helpProvider.SetShowHelp(styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            styleCaptionBar.Size = ((System.Drawing.Size)(resources.GetObject("styleCaptionBar.Size")));
            styleCaptionBar.TabIndex = ((int)(resources.GetObject("styleCaptionBar.TabIndex")));
            styleCaptionBar.TabStop = false;
            styleCaptionBar.Visible = ((bool)(resources.GetObject("styleCaptionBar.Visible")));
            styleCaptionBar.CheckedChanged += styleCaptionBar_CheckedChanged;

            panelEdit.AccessibleDescription = resources.GetString("panelEdit.AccessibleDescription");
            panelEdit.AccessibleName = resources.GetString("panelEdit.AccessibleName");
            panelEdit.Anchor = ((AnchorStyles)(resources.GetObject("panelEdit.Anchor")));
            panelEdit.AutoScroll = ((bool)(resources.GetObject("panelEdit.AutoScroll")));
            panelEdit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelEdit.AutoScrollMargin")));
            panelEdit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelEdit.AutoScrollMinSize")));
            panelEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelEdit.BackgroundImage")));
            panelEdit.Controls.Add(this.styleCaptionBar);
            panelEdit.Controls.Add(this.textSymbolEditor);
            panelEdit.Dock = ((DockStyle)(resources.GetObject("panelEdit.Dock")));
            panelEdit.Enabled = ((bool)(resources.GetObject("panelEdit.Enabled")));
            panelEdit.Font = ((System.Drawing.Font)(resources.GetObject("panelEdit.Font")));
            helpProvider.SetHelpKeyword(panelEdit, resources.GetString("panelEdit.HelpKeyword"));
            helpProvider.SetHelpNavigator(panelEdit, ((HelpNavigator)(resources.GetObject("panelEdit.HelpNavigator"))));
            helpProvider.SetHelpString(panelEdit, resources.GetString("panelEdit.HelpString"));
            panelEdit.ImeMode = ((ImeMode)(resources.GetObject("panelEdit.ImeMode")));
            panelEdit.Location = ((System.Drawing.Point)(resources.GetObject("panelEdit.Location")));
            panelEdit.Name = "panelEdit";
            panelEdit.RightToLeft = ((RightToLeft)(resources.GetObject("panelEdit.RightToLeft")));
            helpProvider.SetShowHelp(panelEdit, ((bool)(resources.GetObject("panelEdit.ShowHelp"))));
            panelEdit.Size = ((System.Drawing.Size)(resources.GetObject("panelEdit.Size")));
            panelEdit.TabIndex = ((int)(resources.GetObject("panelEdit.TabIndex")));
            panelEdit.Text = resources.GetString("panelEdit.Text");
            panelEdit.Visible = ((bool)(resources.GetObject("panelEdit.Visible")));

            textSymbolEditor.AccessibleDescription = resources.GetString("textSymbolEditor.AccessibleDescription");
            textSymbolEditor.AccessibleName = resources.GetString("textSymbolEditor.AccessibleName");
            textSymbolEditor.Anchor = ((AnchorStyles)(resources.GetObject("textSymbolEditor.Anchor")));
            textSymbolEditor.AutoScroll = ((bool)(resources.GetObject("textSymbolEditor.AutoScroll")));
            textSymbolEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("textSymbolEditor.AutoScrollMargin")));
            textSymbolEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("textSymbolEditor.AutoScrollMinSize")));
            textSymbolEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textSymbolEditor.BackgroundImage")));
            textSymbolEditor.Dock = ((DockStyle)(resources.GetObject("textSymbolEditor.Dock")));
            textSymbolEditor.Enabled = ((bool)(resources.GetObject("textSymbolEditor.Enabled")));
            textSymbolEditor.Font = ((System.Drawing.Font)(resources.GetObject("textSymbolEditor.Font")));
            helpProvider.SetHelpKeyword(textSymbolEditor, resources.GetString("textSymbolEditor.HelpKeyword"));
            helpProvider.SetHelpNavigator(textSymbolEditor, ((HelpNavigator)(resources.GetObject("textSymbolEditor.HelpNavigator"))));
            helpProvider.SetHelpString(textSymbolEditor, resources.GetString("textSymbolEditor.HelpString"));
            textSymbolEditor.ImeMode = ((ImeMode)(resources.GetObject("textSymbolEditor.ImeMode")));
            textSymbolEditor.Location = ((System.Drawing.Point)(resources.GetObject("textSymbolEditor.Location")));
            textSymbolEditor.Name = "textSymbolEditor";
            textSymbolEditor.RightToLeft = ((RightToLeft)(resources.GetObject("textSymbolEditor.RightToLeft")));
            helpProvider.SetShowHelp(textSymbolEditor, ((bool)(resources.GetObject("textSymbolEditor.ShowHelp"))));
            textSymbolEditor.Size = ((System.Drawing.Size)(resources.GetObject("textSymbolEditor.Size")));
            textSymbolEditor.TabIndex = ((int)(resources.GetObject("textSymbolEditor.TabIndex")));
            textSymbolEditor.Visible = ((bool)(resources.GetObject("textSymbolEditor.Visible")));

            previewPanel.AccessibleDescription = resources.GetString("previewPanel.AccessibleDescription");
            previewPanel.AccessibleName = resources.GetString("previewPanel.AccessibleName");
            previewPanel.Anchor = ((AnchorStyles)(resources.GetObject("previewPanel.Anchor")));
            previewPanel.AutoScroll = ((bool)(resources.GetObject("previewPanel.AutoScroll")));
            previewPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("previewPanel.AutoScrollMargin")));
            previewPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("previewPanel.AutoScrollMinSize")));
            previewPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("previewPanel.BackgroundImage")));
            previewPanel.Controls.Add(this.labelPreview);
            previewPanel.Controls.Add(this.previewCaptionBar);
            previewPanel.Dock = ((DockStyle)(resources.GetObject("previewPanel.Dock")));
            previewPanel.Enabled = ((bool)(resources.GetObject("previewPanel.Enabled")));
            previewPanel.Font = ((System.Drawing.Font)(resources.GetObject("previewPanel.Font")));
            helpProvider.SetHelpKeyword(previewPanel, resources.GetString("previewPanel.HelpKeyword"));
            helpProvider.SetHelpNavigator(previewPanel, ((HelpNavigator)(resources.GetObject("previewPanel.HelpNavigator"))));
            helpProvider.SetHelpString(previewPanel, resources.GetString("previewPanel.HelpString"));
            previewPanel.ImeMode = ((ImeMode)(resources.GetObject("previewPanel.ImeMode")));
            previewPanel.Location = ((System.Drawing.Point)(resources.GetObject("previewPanel.Location")));
            previewPanel.Name = "previewPanel";
            previewPanel.RightToLeft = ((RightToLeft)(resources.GetObject("previewPanel.RightToLeft")));
            helpProvider.SetShowHelp(previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            previewPanel.Size = ((System.Drawing.Size)(resources.GetObject("previewPanel.Size")));
            previewPanel.TabIndex = ((int)(resources.GetObject("previewPanel.TabIndex")));
            previewPanel.TabStop = true;
            previewPanel.Text = resources.GetString("previewPanel.Text");
            previewPanel.Visible = ((bool)(resources.GetObject("previewPanel.Visible")));

            labelPreview.AccessibleDescription = resources.GetString("labelPreview.AccessibleDescription");
            labelPreview.AccessibleName = resources.GetString("labelPreview.AccessibleName");
            labelPreview.Anchor = ((AnchorStyles)(resources.GetObject("labelPreview.Anchor")));
            labelPreview.AutoSize = ((bool)(resources.GetObject("labelPreview.AutoSize")));
            labelPreview.BorderStyle = BorderStyle.FixedSingle;
            labelPreview.Dock = ((DockStyle)(resources.GetObject("labelPreview.Dock")));
            labelPreview.Enabled = ((bool)(resources.GetObject("labelPreview.Enabled")));
            labelPreview.Font = ((System.Drawing.Font)(resources.GetObject("labelPreview.Font")));
            helpProvider.SetHelpKeyword(labelPreview, resources.GetString("labelPreview.HelpKeyword"));
            helpProvider.SetHelpNavigator(labelPreview, ((HelpNavigator)(resources.GetObject("labelPreview.HelpNavigator"))));
            helpProvider.SetHelpString(labelPreview, resources.GetString("labelPreview.HelpString"));
            labelPreview.Image = ((System.Drawing.Image)(resources.GetObject("labelPreview.Image")));
            labelPreview.ImageAlign = ((ContentAlignment)(resources.GetObject("labelPreview.ImageAlign")));
            labelPreview.ImageIndex = ((int)(resources.GetObject("labelPreview.ImageIndex")));
            labelPreview.ImeMode = ((ImeMode)(resources.GetObject("labelPreview.ImeMode")));
            labelPreview.Location = ((System.Drawing.Point)(resources.GetObject("labelPreview.Location")));
            labelPreview.Name = "labelPreview";
            labelPreview.RightToLeft = ((RightToLeft)(resources.GetObject("labelPreview.RightToLeft")));
            helpProvider.SetShowHelp(labelPreview, ((bool)(resources.GetObject("labelPreview.ShowHelp"))));
            labelPreview.Size = ((System.Drawing.Size)(resources.GetObject("labelPreview.Size")));
            labelPreview.TabIndex = ((int)(resources.GetObject("labelPreview.TabIndex")));
            labelPreview.Text = resources.GetString("labelPreview.Text");
            labelPreview.TextAlign = ((ContentAlignment)(resources.GetObject("labelPreview.TextAlign")));
            labelPreview.Visible = ((bool)(resources.GetObject("labelPreview.Visible")));

            previewCaptionBar.AccessibleDescription = resources.GetString("previewCaptionBar.AccessibleDescription");
            previewCaptionBar.AccessibleName = resources.GetString("previewCaptionBar.AccessibleName");
            previewCaptionBar.Anchor = ((AnchorStyles)(resources.GetObject("previewCaptionBar.Anchor")));
            previewCaptionBar.AutoScroll = ((bool)(resources.GetObject("previewCaptionBar.AutoScroll")));
            previewCaptionBar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.AutoScrollMargin")));
            previewCaptionBar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.AutoScrollMinSize")));
            previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            previewCaptionBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("previewCaptionBar.BackgroundImage")));
            previewCaptionBar.CaptionText = resources.GetString("previewCaptionBar.CaptionText");
            previewCaptionBar.Dock = ((DockStyle)(resources.GetObject("previewCaptionBar.Dock")));
            previewCaptionBar.Enabled = ((bool)(resources.GetObject("previewCaptionBar.Enabled")));
            previewCaptionBar.Font = ((System.Drawing.Font)(resources.GetObject("previewCaptionBar.Font")));
            previewCaptionBar.HelpKeyword = null;
            helpProvider.SetHelpKeyword(previewCaptionBar, resources.GetString("previewCaptionBar.HelpKeyword"));
            helpProvider.SetHelpNavigator(previewCaptionBar, ((HelpNavigator)(resources.GetObject("previewCaptionBar.HelpNavigator"))));
            helpProvider.SetHelpString(previewCaptionBar, resources.GetString("previewCaptionBar.HelpString"));
            previewCaptionBar.ImeMode = ((ImeMode)(resources.GetObject("previewCaptionBar.ImeMode")));
            previewCaptionBar.Location = ((System.Drawing.Point)(resources.GetObject("previewCaptionBar.Location")));
            previewCaptionBar.Name = "previewCaptionBar";
            previewCaptionBar.RightToLeft = ((RightToLeft)(resources.GetObject("previewCaptionBar.RightToLeft")));
            helpProvider.SetShowHelp(previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            previewCaptionBar.Size = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.Size")));
            previewCaptionBar.TabIndex = ((int)(resources.GetObject("previewCaptionBar.TabIndex")));
            previewCaptionBar.TabStop = false;
            previewCaptionBar.Visible = ((bool)(resources.GetObject("previewCaptionBar.Visible")));

            lastPanel.AccessibleDescription = resources.GetString("lastPanel.AccessibleDescription");
            lastPanel.AccessibleName = resources.GetString("lastPanel.AccessibleName");
            lastPanel.Anchor = ((AnchorStyles)(resources.GetObject("lastPanel.Anchor")));
            lastPanel.AutoScroll = ((bool)(resources.GetObject("lastPanel.AutoScroll")));
            lastPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("lastPanel.AutoScrollMargin")));
            lastPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("lastPanel.AutoScrollMinSize")));
            lastPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lastPanel.BackgroundImage")));
            lastPanel.Controls.Add(this.cancelButton);
            lastPanel.Controls.Add(this.resetButton);
            lastPanel.Controls.Add(this.okButton);
            lastPanel.Dock = ((DockStyle)(resources.GetObject("lastPanel.Dock")));
            lastPanel.Enabled = ((bool)(resources.GetObject("lastPanel.Enabled")));
            lastPanel.Font = ((System.Drawing.Font)(resources.GetObject("lastPanel.Font")));
            helpProvider.SetHelpKeyword(lastPanel, resources.GetString("lastPanel.HelpKeyword"));
            helpProvider.SetHelpNavigator(lastPanel, ((HelpNavigator)(resources.GetObject("lastPanel.HelpNavigator"))));
            helpProvider.SetHelpString(lastPanel, resources.GetString("lastPanel.HelpString"));
            lastPanel.ImeMode = ((ImeMode)(resources.GetObject("lastPanel.ImeMode")));
            lastPanel.Location = ((System.Drawing.Point)(resources.GetObject("lastPanel.Location")));
            lastPanel.Name = "lastPanel";
            lastPanel.RightToLeft = ((RightToLeft)(resources.GetObject("lastPanel.RightToLeft")));
            helpProvider.SetShowHelp(lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
            lastPanel.Size = ((System.Drawing.Size)(resources.GetObject("lastPanel.Size")));
            lastPanel.TabIndex = ((int)(resources.GetObject("lastPanel.TabIndex")));
            lastPanel.TabStop = true;
            lastPanel.Text = resources.GetString("lastPanel.Text");
            lastPanel.Visible = ((bool)(resources.GetObject("lastPanel.Visible")));

            cancelButton.AccessibleDescription = resources.GetString("cancelButton.AccessibleDescription");
            cancelButton.AccessibleName = resources.GetString("cancelButton.AccessibleName");
            cancelButton.Anchor = ((AnchorStyles)(resources.GetObject("cancelButton.Anchor")));
            cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelButton.BackgroundImage")));
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = ((DockStyle)(resources.GetObject("cancelButton.Dock")));
            cancelButton.Enabled = ((bool)(resources.GetObject("cancelButton.Enabled")));
            cancelButton.FlatStyle = ((FlatStyle)(resources.GetObject("cancelButton.FlatStyle")));
            cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("cancelButton.Font")));
            helpProvider.SetHelpKeyword(cancelButton, resources.GetString("cancelButton.HelpKeyword"));
            helpProvider.SetHelpNavigator(cancelButton, ((HelpNavigator)(resources.GetObject("cancelButton.HelpNavigator"))));
            helpProvider.SetHelpString(cancelButton, resources.GetString("cancelButton.HelpString"));
            cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelButton.Image")));
            cancelButton.ImageAlign = ((ContentAlignment)(resources.GetObject("cancelButton.ImageAlign")));
            cancelButton.ImageIndex = ((int)(resources.GetObject("cancelButton.ImageIndex")));
            cancelButton.ImeMode = ((ImeMode)(resources.GetObject("cancelButton.ImeMode")));
            cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("cancelButton.Location")));
            cancelButton.Name = "cancelButton";
            cancelButton.RightToLeft = ((RightToLeft)(resources.GetObject("cancelButton.RightToLeft")));
            helpProvider.SetShowHelp(cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("cancelButton.Size")));
            cancelButton.TabIndex = ((int)(resources.GetObject("cancelButton.TabIndex")));
            cancelButton.Text = resources.GetString("cancelButton.Text");
            cancelButton.TextAlign = ((ContentAlignment)(resources.GetObject("cancelButton.TextAlign")));
            cancelButton.Visible = ((bool)(resources.GetObject("cancelButton.Visible")));
            cancelButton.Click += cancelButton_Click;

            // 
            // resetButton
            // 
            resetButton.AccessibleDescription = resources.GetString("resetButton.AccessibleDescription");
            resetButton.AccessibleName = resources.GetString("resetButton.AccessibleName");
            resetButton.Anchor = ((AnchorStyles)(resources.GetObject("resetButton.Anchor")));
            resetButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("resetButton.BackgroundImage")));
            resetButton.Dock = ((DockStyle)(resources.GetObject("resetButton.Dock")));
            resetButton.Enabled = ((bool)(resources.GetObject("resetButton.Enabled")));
            resetButton.FlatStyle = ((FlatStyle)(resources.GetObject("resetButton.FlatStyle")));
            resetButton.Font = ((System.Drawing.Font)(resources.GetObject("resetButton.Font")));
            helpProvider.SetHelpKeyword(resetButton, resources.GetString("resetButton.HelpKeyword"));
            helpProvider.SetHelpNavigator(resetButton, ((HelpNavigator)(resources.GetObject("resetButton.HelpNavigator"))));
            helpProvider.SetHelpString(resetButton, resources.GetString("resetButton.HelpString"));
            resetButton.Image = ((System.Drawing.Image)(resources.GetObject("resetButton.Image")));
            resetButton.ImageAlign = ((ContentAlignment)(resources.GetObject("resetButton.ImageAlign")));
            resetButton.ImageIndex = ((int)(resources.GetObject("resetButton.ImageIndex")));
            resetButton.ImeMode = ((ImeMode)(resources.GetObject("resetButton.ImeMode")));
            resetButton.Location = ((System.Drawing.Point)(resources.GetObject("resetButton.Location")));
            resetButton.Name = "resetButton";
            resetButton.RightToLeft = ((RightToLeft)(resources.GetObject("resetButton.RightToLeft")));
            helpProvider.SetShowHelp(resetButton, ((bool)(resources.GetObject("resetButton.ShowHelp"))));
            resetButton.Size = ((System.Drawing.Size)(resources.GetObject("resetButton.Size")));
            resetButton.TabIndex = ((int)(resources.GetObject("resetButton.TabIndex")));
            resetButton.Text = resources.GetString("resetButton.Text");
            resetButton.TextAlign = ((ContentAlignment)(resources.GetObject("resetButton.TextAlign")));
            resetButton.Visible = ((bool)(resources.GetObject("resetButton.Visible")));
            resetButton.Click += resetButton_Click;

            // 
            // okButton
            // 
            okButton.AccessibleDescription = resources.GetString("okButton.AccessibleDescription");
            okButton.AccessibleName = resources.GetString("okButton.AccessibleName");
            okButton.Anchor = ((AnchorStyles)(resources.GetObject("okButton.Anchor")));
            okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okButton.BackgroundImage")));
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = ((DockStyle)(resources.GetObject("okButton.Dock")));
            okButton.Enabled = ((bool)(resources.GetObject("okButton.Enabled")));
            okButton.FlatStyle = ((FlatStyle)(resources.GetObject("okButton.FlatStyle")));
            okButton.Font = ((System.Drawing.Font)(resources.GetObject("okButton.Font")));
            helpProvider.SetHelpKeyword(okButton, resources.GetString("okButton.HelpKeyword"));
            helpProvider.SetHelpNavigator(okButton, ((HelpNavigator)(resources.GetObject("okButton.HelpNavigator"))));
            helpProvider.SetHelpString(okButton, resources.GetString("okButton.HelpString"));
            okButton.Image = ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
            okButton.ImageAlign = ((ContentAlignment)(resources.GetObject("okButton.ImageAlign")));
            okButton.ImageIndex = ((int)(resources.GetObject("okButton.ImageIndex")));
            okButton.ImeMode = ((ImeMode)(resources.GetObject("okButton.ImeMode")));
            okButton.Location = ((System.Drawing.Point)(resources.GetObject("okButton.Location")));
            okButton.Name = "okButton";
            okButton.RightToLeft = ((RightToLeft)(resources.GetObject("okButton.RightToLeft")));
            helpProvider.SetShowHelp(okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            okButton.Size = ((System.Drawing.Size)(resources.GetObject("okButton.Size")));
            okButton.TabIndex = ((int)(resources.GetObject("okButton.TabIndex")));
            okButton.Text = resources.GetString("okButton.Text");
            okButton.TextAlign = ((ContentAlignment)(resources.GetObject("okButton.TextAlign")));
            okButton.Visible = ((bool)(resources.GetObject("okButton.Visible")));
            okButton.Click += okButton_Click;

            // 
            // GridLabelEditor
            // 
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.cancelButton;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(lastPanel);
            this.Controls.Add(previewPanel);
            this.Controls.Add(panelEdit);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.HelpRequested += new HelpEventHandler(GridLabelEditor_HelpRequested);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "LabelEditor";
            this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = ((FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");

            this.panelEdit.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Pressing F1 on the form opens the same help topic as the caption bar's help button.
        /// </summary>
        private void GridLabelEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.captionBar_HelpButtonClick(sender, hlpevent);
        }
        /// <summary>
        /// Clean up resources.
        /// </summary>
        /// <param name="disposing">True if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enable or disable the label when the check box is toggled.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void styleCaptionBar_CheckedChanged(object sender, EventArgs e)
        {
            // The editor is usable only while the label is switched on.
            this.textSymbolEditor.Enabled = this.styleCaptionBar.Checked;

            if (this.styleCaptionBar.Checked)
            {
                // Re-checking restores a clone of the label saved when the box was last unchecked,
                // re-subscribes to it and points the preview and editor at it.
                this.newLabel = this.backupLabel.Clone() as TextSymbol;
                this.newLabel.ModelChanged += this.OnSymbolChanged;
                this.previewRule.Label = this.newLabel;
                this.textSymbolEditor.Symbol = this.newLabel;
            }
            else
            {
                // Unchecking saves the working label as the backup and leaves newLabel null. For
                // example, if the user unchecks and presses OK, the command is built with a null
                // label, and its Execute removes the rule's label.
                this.backupLabel = this.newLabel;
                this.newLabel.ModelChanged -= this.OnSymbolChanged;
                this.newLabel = null;
            }

            // Toggling in either direction counts as a change, so OK will issue a command.
            this.hasChanged = true;
        }

        /// <summary>
        /// Reset to default values.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void resetButton_Click(object sender, EventArgs e)
        {
            // Detaches from the current label, if there is one, so edits to the discarded label no
            // longer mark the dialog as changed.
            if (this.newLabel != null)
            {
                this.newLabel.ModelChanged -= this.OnSymbolChanged;
            }

            // Builds the same default symbol, with layer-based text, that the Rule setter uses for
            // a rule without a label.
            this.newLabel = DefaultSymbolizations.DefaultTextSymbol();
            this.newLabel.Text = DefaultSymbolizations.DefaultLabelText(this.layer);
            this.textSymbolEditor.Symbol = this.newLabel;
            this.newLabel.ModelChanged += this.OnSymbolChanged;
            this.hasChanged = true;
        }

        /// <summary>
        /// Ok button clicked.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Without a change the dialog closes and the rule is left as it was. Otherwise the
            // command captures the rule's current label as the undo state and the working label as
            // the new one.
            if (this.hasChanged)
            {
                 this.commandHandler.AddCommand(new ApplyLabelCommand(this.rule, this.newLabel));
            }

            // okButton's DialogResult is OK, so a modal caller sees OK after this close.
            this.Close();
        }

        /// <summary>
        /// Cancel button clicked.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Symbol has been modified.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void OnSymbolChanged(object sender, EventArgs e)
        {
            // Any change to the working label marks the dialog as changed and keeps OK and Cancel
            // enabled.
            this.hasChanged = true;
            this.EnableButtons();
        }

        /// <summary>
        /// Apply label command.
        /// </summary>
        public class ApplyLabelCommand : Command
        {
            /// <summary>
            /// Stores the rule.
            /// </summary>
            private GridColorRule rule;

            /// <summary>
            /// Stores the original value.
            /// </summary>
            private TextSymbol original;

            /// <summary>
            /// Stores the changed value.
            /// </summary>
            private TextSymbol changed;

            /// <summary>
            /// Initializes a new instance of the ApplyLabelCommand class.
            /// </summary>
            /// <param name="rule">Rule the label belongs to.</param>
            /// <param name="newLabel">The new label.</param>
            public ApplyLabelCommand(GridColorRule rule, TextSymbol newLabel)
                : base(LocalizedStrings.GetString("LabelEditor.ApplySymbol"))
            {
                // The rule reference is kept so Execute and Undo can set its Label later.
                this.rule = rule;

                if (rule.Label == null)
                {
                    this.original = null;
                }
                else
                {
                    // The label is cloned at construction, before Execute runs, so Undo can
                    // restore the rule's label exactly as it was when OK was pressed.
                    this.original = rule.Label.Clone() as TextSymbol;
                }

                if (newLabel == null)
                {
                    this.changed = null;
                }
                else
                {
                    // Cloning separates the command's record from the dialog's working label, so
                    // later edits in a reused dialog cannot alter what this command applies.
                    this.changed = newLabel.Clone() as TextSymbol;
                }
            }

            /// <summary>
            /// Execute command. Set the label as defined by this command.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                // A null changed label means the user turned the label off, so Execute removes the
                // rule's label.
                if (this.changed == null)
                {
                    this.rule.Label = null;
                }
                else
                {
                    // Each Execute hands the rule a fresh clone, so repeated redo never shares one
                    // instance between the rule and the stored value.
                    this.rule.Label = this.changed.Clone() as TextSymbol;
                }
            }

            /// <summary>
            /// Undo command. Set the label to its value before this command was executed.
            /// </summary>
            public override void Undo()
            {
                base.Undo();

                // A null original means the rule had no label before, so Undo removes the label
                // again.
                if (this.original == null)
                {
                    this.rule.Label = null;
                }
                else
                {
                    // Like Execute, Undo assigns a fresh clone so the stored original stays
                    // unchanged through any number of undo and redo cycles.
                    this.rule.Label = this.original.Clone() as TextSymbol;
                }
            }
        }
    }
}
