/*
 * A dialog edits a cloned copy of a point rule's 2D symbolization and, on OK, hands the change to
 * a command handler as an undoable command. Setting Rule clones the incoming rule, picks its
 * symbolization or a default square mark, passes that to the mark symbol editor and the rule clone
 * to the preview, and subscribes to ModelChanged so edits set a dirty flag. The caption bar
 * checkbox attaches or detaches the symbolization on the clone, and Reset swaps in a fresh
 * default. OK builds an ApplyPointSymbolizationCommand against the caller's original rule only
 * when the dirty flag is set. The nested command holds its own clones of the before and after
 * symbolizations so Execute and Undo can each reapply one.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The point editor form. It can hold one point symbol definition.
    /// It has unit support.
    /// </summary>
    public class PointEditor : System.Windows.Forms.Form
    {
        private HelpProvider helpProvider;
        private System.Windows.Forms.Panel stylePanel;
        private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
        private Autodesk.Spatial.Studio.UI.StyleEditor.MarkSymbolEditor markSymbolEditor;
        private System.Windows.Forms.Panel previewPanel;
        private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;
        private Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview symbolizationPreview;
        private System.Windows.Forms.Panel lastPanel;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;

        /// <summary>
        /// Stored here and forwarded to the mark symbol editor by the property setter.
        /// </summary>
        private Autodesk.Gis.UI.StyleEditor.IStyleEditorContext context;
        /// <summary>
        /// The caller's rule; the form never edits it directly, it is only the target of the
        /// command built on OK.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.PointRule oldRule;
        /// <summary>
        /// Working clone that the checkbox and Reset modify.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.PointRule newRule;
        /// <summary>
        /// Symbolization shown in the editor; kept even while the checkbox detaches it from
        /// newRule, so checking again restores the user's edits.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.PointSymbolization2D newSymbolization;

        /// <summary>
        /// Receives the apply command built on OK.
        /// </summary>
        private Autodesk.MisaLor.Studio.UI.Command.CommandHandler commandHandler;

        /// <summary>
        /// Set by checkbox changes, Reset and model edits, cleared when a new rule is set; OK adds
        /// no command while it is false.
        /// </summary>
        private bool hasChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="commandHandler">The command handler for the parent map.</param>
        public PointEditor(Autodesk.MisaLor.Studio.UI.Command.CommandHandler commandHandler)
        {
            // Must run first, because the lines below use controls created there.
            InitializeComponent();
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.styleCaptionBar.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);
            this.commandHandler = commandHandler;
        }

        private void captionBar_HelpButtonClick(object sender, System.EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_points_dialog_box");
        }

        /// <summary>
        /// The style editor context
        /// </summary>
        public Autodesk.Gis.UI.StyleEditor.IStyleEditorContext
            StyleEditorContext
        {
            get { return (this.context); }
            set
            {
                this.context = value;
                // The value is forwarded to the mark symbol editor each time it is set.
                this.markSymbolEditor.StyleEditorContext = this.context;
            }
        }

        /// <summary>
        /// The layer that contains the rule symbolized here.
        /// We need it for mesaurement infromration.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            set
            {
                // Write-only; the layer is passed straight to the mark symbol editor.
                this.markSymbolEditor.Layer = value;
            }
        }

        /// <summary>
        /// This sets a new rule and a new symbolization to this form.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.PointRule Rule
        {
            set
            {
                oldRule = value;
                // Detaches from the previous rule's symbolization so its edits no longer mark this
                // form as changed; removal works because delegates with the same target and method
                // compare equal.
                if (null != newSymbolization)
                    newSymbolization.ModelChanged -= new System.EventHandler(OnSymbolChanged);

                // The value must be non-null since Clone is called on it; editing the clone keeps
                // the caller's rule untouched until the command runs.
                newRule = oldRule.Clone() as PointRule;
                hasChanged = false;

                PointSymbolization2D pSym = newRule.PointSymbolization2D;
                // A rule without a symbolization gets a default square mark that is not attached
                // to newRule; the checkbox below starts unchecked, so it stays detached unless the
                // user checks it.
                if (pSym == null)
                {
                    newSymbolization = DefaultSymbolizations.DefaultPointSymbolization2D();
                    newSymbolization.Symbol = new MarkSymbol();
                    (newSymbolization.Symbol as MarkSymbol).Shape = Autodesk.Gis.ObjectModels.LayerDefinition.Shape.Square; // default assignment for PreviewWidth/Height calculation
                }
                else
                    newSymbolization = pSym;

                styleCaptionBar.Checked = pSym != null;
                symbolizationPreview.Object = newRule;
                markSymbolEditor.Symbolization = newSymbolization;
                // Subscribed after the editor receives the symbolization, so every later edit
                // through it sets hasChanged.
                newSymbolization.ModelChanged += new System.EventHandler(OnSymbolChanged);

                EnableButtons();
            }
        }

        /// <summary>
        /// Both buttons are enabled unconditionally, whatever hasChanged holds.
        /// </summary>
        private void EnableButtons()
        {
            okButton.Enabled = true;
            cancelButton.Enabled = true;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PointEditor));
            this.stylePanel = new System.Windows.Forms.Panel();
            this.markSymbolEditor = new Autodesk.Spatial.Studio.UI.StyleEditor.MarkSymbolEditor();
            this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.symbolizationPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
            this.buttonReset = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.stylePanel.SuspendLayout();
            this.previewPanel.SuspendLayout();
            this.lastPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // stylePanel
            // 
            this.stylePanel.AccessibleDescription = resources.GetString("stylePanel.AccessibleDescription");
            this.stylePanel.AccessibleName = resources.GetString("stylePanel.AccessibleName");
            this.stylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stylePanel.Anchor")));
            this.stylePanel.AutoScroll = ((bool)(resources.GetObject("stylePanel.AutoScroll")));
            this.stylePanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("stylePanel.AutoScrollMargin")));
            this.stylePanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("stylePanel.AutoScrollMinSize")));
            this.stylePanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stylePanel.BackgroundImage")));
            this.stylePanel.Controls.Add(this.markSymbolEditor);
            this.stylePanel.Controls.Add(this.styleCaptionBar);
            this.stylePanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stylePanel.Dock")));
            this.stylePanel.Enabled = ((bool)(resources.GetObject("stylePanel.Enabled")));
            this.stylePanel.Font = ((System.Drawing.Font)(resources.GetObject("stylePanel.Font")));
            this.helpProvider.SetHelpKeyword(this.stylePanel, resources.GetString("stylePanel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.stylePanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("stylePanel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.stylePanel, resources.GetString("stylePanel.HelpString"));
            this.stylePanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stylePanel.ImeMode")));
            this.stylePanel.Location = ((System.Drawing.Point)(resources.GetObject("stylePanel.Location")));
            this.stylePanel.Name = "stylePanel";
            this.stylePanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stylePanel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.stylePanel, ((bool)(resources.GetObject("stylePanel.ShowHelp"))));
            this.stylePanel.Size = ((System.Drawing.Size)(resources.GetObject("stylePanel.Size")));
            this.stylePanel.TabIndex = ((int)(resources.GetObject("stylePanel.TabIndex")));
            this.stylePanel.Text = resources.GetString("stylePanel.Text");
            this.stylePanel.Visible = ((bool)(resources.GetObject("stylePanel.Visible")));
            // 
            // markSymbolEditor
            // 
            this.markSymbolEditor.AccessibleDescription = resources.GetString("markSymbolEditor.AccessibleDescription");
            this.markSymbolEditor.AccessibleName = resources.GetString("markSymbolEditor.AccessibleName");
            this.markSymbolEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("markSymbolEditor.Anchor")));
            this.markSymbolEditor.AutoScroll = ((bool)(resources.GetObject("markSymbolEditor.AutoScroll")));
            this.markSymbolEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("markSymbolEditor.AutoScrollMargin")));
            this.markSymbolEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("markSymbolEditor.AutoScrollMinSize")));
            this.markSymbolEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("markSymbolEditor.BackgroundImage")));
            this.markSymbolEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("markSymbolEditor.Dock")));
            this.markSymbolEditor.Enabled = ((bool)(resources.GetObject("markSymbolEditor.Enabled")));
            this.markSymbolEditor.Font = ((System.Drawing.Font)(resources.GetObject("markSymbolEditor.Font")));
            this.markSymbolEditor.ForeColor = System.Drawing.SystemColors.InfoText;
            this.helpProvider.SetHelpKeyword(this.markSymbolEditor, resources.GetString("markSymbolEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.markSymbolEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("markSymbolEditor.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.markSymbolEditor, resources.GetString("markSymbolEditor.HelpString"));
            this.markSymbolEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("markSymbolEditor.ImeMode")));
            this.markSymbolEditor.Location = ((System.Drawing.Point)(resources.GetObject("markSymbolEditor.Location")));
            this.markSymbolEditor.Name = "markSymbolEditor";
            this.markSymbolEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("markSymbolEditor.RightToLeft")));
            this.helpProvider.SetShowHelp(this.markSymbolEditor, ((bool)(resources.GetObject("markSymbolEditor.ShowHelp"))));
            this.markSymbolEditor.Size = ((System.Drawing.Size)(resources.GetObject("markSymbolEditor.Size")));
            this.markSymbolEditor.TabIndex = ((int)(resources.GetObject("markSymbolEditor.TabIndex")));
            this.markSymbolEditor.Visible = ((bool)(resources.GetObject("markSymbolEditor.Visible")));
            // 
            // styleCaptionBar
            // 
            this.styleCaptionBar.AccessibleDescription = resources.GetString("styleCaptionBar.AccessibleDescription");
            this.styleCaptionBar.AccessibleName = resources.GetString("styleCaptionBar.AccessibleName");
            this.styleCaptionBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("styleCaptionBar.Anchor")));
            this.styleCaptionBar.AutoScroll = ((bool)(resources.GetObject("styleCaptionBar.AutoScroll")));
            this.styleCaptionBar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("styleCaptionBar.AutoScrollMargin")));
            this.styleCaptionBar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("styleCaptionBar.AutoScrollMinSize")));
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("styleCaptionBar.BackgroundImage")));
            this.styleCaptionBar.CaptionText = resources.GetString("styleCaptionBar.CaptionText");
            this.styleCaptionBar.CheckBoxVisible = true;
            this.styleCaptionBar.Checked = true;
            this.styleCaptionBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("styleCaptionBar.Dock")));
            this.styleCaptionBar.Enabled = ((bool)(resources.GetObject("styleCaptionBar.Enabled")));
            this.styleCaptionBar.Font = ((System.Drawing.Font)(resources.GetObject("styleCaptionBar.Font")));
            this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_PointEditor.htm";
            this.helpProvider.SetHelpKeyword(this.styleCaptionBar, resources.GetString("styleCaptionBar.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.styleCaptionBar, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("styleCaptionBar.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.styleCaptionBar, resources.GetString("styleCaptionBar.HelpString"));
            this.styleCaptionBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("styleCaptionBar.ImeMode")));
            this.styleCaptionBar.Location = ((System.Drawing.Point)(resources.GetObject("styleCaptionBar.Location")));
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.styleCaptionBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("styleCaptionBar.RightToLeft")));
            this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            this.styleCaptionBar.Size = ((System.Drawing.Size)(resources.GetObject("styleCaptionBar.Size")));
            this.styleCaptionBar.TabIndex = ((int)(resources.GetObject("styleCaptionBar.TabIndex")));
            this.styleCaptionBar.TabStop = false;
            this.styleCaptionBar.Visible = ((bool)(resources.GetObject("styleCaptionBar.Visible")));
            this.styleCaptionBar.CheckedChanged += new System.EventHandler(this.styleCaptionBar_CheckedChanged);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = resources.GetString("helpProvider.HelpNamespace");
            // 
            // previewPanel
            // 
            this.previewPanel.AccessibleDescription = resources.GetString("previewPanel.AccessibleDescription");
            this.previewPanel.AccessibleName = resources.GetString("previewPanel.AccessibleName");
            this.previewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("previewPanel.Anchor")));
            this.previewPanel.AutoScroll = ((bool)(resources.GetObject("previewPanel.AutoScroll")));
            this.previewPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("previewPanel.AutoScrollMargin")));
            this.previewPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("previewPanel.AutoScrollMinSize")));
            this.previewPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("previewPanel.BackgroundImage")));
            this.previewPanel.Controls.Add(this.previewCaptionBar);
            this.previewPanel.Controls.Add(this.symbolizationPreview);
            this.previewPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("previewPanel.Dock")));
            this.previewPanel.Enabled = ((bool)(resources.GetObject("previewPanel.Enabled")));
            this.previewPanel.Font = ((System.Drawing.Font)(resources.GetObject("previewPanel.Font")));
            this.helpProvider.SetHelpKeyword(this.previewPanel, resources.GetString("previewPanel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.previewPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("previewPanel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.previewPanel, resources.GetString("previewPanel.HelpString"));
            this.previewPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("previewPanel.ImeMode")));
            this.previewPanel.Location = ((System.Drawing.Point)(resources.GetObject("previewPanel.Location")));
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("previewPanel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            this.previewPanel.Size = ((System.Drawing.Size)(resources.GetObject("previewPanel.Size")));
            this.previewPanel.TabIndex = ((int)(resources.GetObject("previewPanel.TabIndex")));
            this.previewPanel.TabStop = true;
            this.previewPanel.Text = resources.GetString("previewPanel.Text");
            this.previewPanel.Visible = ((bool)(resources.GetObject("previewPanel.Visible")));
            // 
            // previewCaptionBar
            // 
            this.previewCaptionBar.AccessibleDescription = resources.GetString("previewCaptionBar.AccessibleDescription");
            this.previewCaptionBar.AccessibleName = resources.GetString("previewCaptionBar.AccessibleName");
            this.previewCaptionBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("previewCaptionBar.Anchor")));
            this.previewCaptionBar.AutoScroll = ((bool)(resources.GetObject("previewCaptionBar.AutoScroll")));
            this.previewCaptionBar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.AutoScrollMargin")));
            this.previewCaptionBar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.AutoScrollMinSize")));
            this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.previewCaptionBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("previewCaptionBar.BackgroundImage")));
            this.previewCaptionBar.CaptionText = resources.GetString("previewCaptionBar.CaptionText");
            this.previewCaptionBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("previewCaptionBar.Dock")));
            this.previewCaptionBar.Enabled = ((bool)(resources.GetObject("previewCaptionBar.Enabled")));
            this.previewCaptionBar.Font = ((System.Drawing.Font)(resources.GetObject("previewCaptionBar.Font")));
            this.previewCaptionBar.HelpKeyword = null;
            this.helpProvider.SetHelpKeyword(this.previewCaptionBar, resources.GetString("previewCaptionBar.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.previewCaptionBar, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("previewCaptionBar.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.previewCaptionBar, resources.GetString("previewCaptionBar.HelpString"));
            this.previewCaptionBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("previewCaptionBar.ImeMode")));
            this.previewCaptionBar.Location = ((System.Drawing.Point)(resources.GetObject("previewCaptionBar.Location")));
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.previewCaptionBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("previewCaptionBar.RightToLeft")));
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.Size = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.Size")));
            this.previewCaptionBar.TabIndex = ((int)(resources.GetObject("previewCaptionBar.TabIndex")));
            this.previewCaptionBar.TabStop = false;
            this.previewCaptionBar.Visible = ((bool)(resources.GetObject("previewCaptionBar.Visible")));
            // 
            // symbolizationPreview
            // 
            this.symbolizationPreview.AccessibleDescription = resources.GetString("symbolizationPreview.AccessibleDescription");
            this.symbolizationPreview.AccessibleName = resources.GetString("symbolizationPreview.AccessibleName");
            this.symbolizationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("symbolizationPreview.Anchor")));
            this.symbolizationPreview.AutoSize = ((bool)(resources.GetObject("symbolizationPreview.AutoSize")));
            this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.symbolizationPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("symbolizationPreview.Dock")));
            this.symbolizationPreview.Enabled = ((bool)(resources.GetObject("symbolizationPreview.Enabled")));
            this.symbolizationPreview.Font = ((System.Drawing.Font)(resources.GetObject("symbolizationPreview.Font")));
            this.helpProvider.SetHelpKeyword(this.symbolizationPreview, resources.GetString("symbolizationPreview.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.symbolizationPreview, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolizationPreview.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.symbolizationPreview, resources.GetString("symbolizationPreview.HelpString"));
            this.symbolizationPreview.Image = ((System.Drawing.Image)(resources.GetObject("symbolizationPreview.Image")));
            this.symbolizationPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolizationPreview.ImageAlign")));
            this.symbolizationPreview.ImageIndex = ((int)(resources.GetObject("symbolizationPreview.ImageIndex")));
            this.symbolizationPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("symbolizationPreview.ImeMode")));
            this.symbolizationPreview.Location = ((System.Drawing.Point)(resources.GetObject("symbolizationPreview.Location")));
            this.symbolizationPreview.Name = "symbolizationPreview";
            this.symbolizationPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("symbolizationPreview.RightToLeft")));
            this.helpProvider.SetShowHelp(this.symbolizationPreview, ((bool)(resources.GetObject("symbolizationPreview.ShowHelp"))));
            this.symbolizationPreview.Size = ((System.Drawing.Size)(resources.GetObject("symbolizationPreview.Size")));
            this.symbolizationPreview.TabIndex = ((int)(resources.GetObject("symbolizationPreview.TabIndex")));
            this.symbolizationPreview.Text = resources.GetString("symbolizationPreview.Text");
            this.symbolizationPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolizationPreview.TextAlign")));
            this.symbolizationPreview.Visible = ((bool)(resources.GetObject("symbolizationPreview.Visible")));
            // 
            // buttonReset
            // 
            this.buttonReset.AccessibleDescription = resources.GetString("buttonReset.AccessibleDescription");
            this.buttonReset.AccessibleName = resources.GetString("buttonReset.AccessibleName");
            this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonReset.Anchor")));
            this.buttonReset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonReset.BackgroundImage")));
            this.buttonReset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonReset.Dock")));
            this.buttonReset.Enabled = ((bool)(resources.GetObject("buttonReset.Enabled")));
            this.buttonReset.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonReset.FlatStyle")));
            this.buttonReset.Font = ((System.Drawing.Font)(resources.GetObject("buttonReset.Font")));
            this.helpProvider.SetHelpKeyword(this.buttonReset, resources.GetString("buttonReset.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonReset, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonReset.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonReset, resources.GetString("buttonReset.HelpString"));
            this.buttonReset.Image = ((System.Drawing.Image)(resources.GetObject("buttonReset.Image")));
            this.buttonReset.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonReset.ImageAlign")));
            this.buttonReset.ImageIndex = ((int)(resources.GetObject("buttonReset.ImageIndex")));
            this.buttonReset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonReset.ImeMode")));
            this.buttonReset.Location = ((System.Drawing.Point)(resources.GetObject("buttonReset.Location")));
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonReset.RightToLeft")));
            this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            this.buttonReset.Size = ((System.Drawing.Size)(resources.GetObject("buttonReset.Size")));
            this.buttonReset.TabIndex = ((int)(resources.GetObject("buttonReset.TabIndex")));
            this.buttonReset.Text = resources.GetString("buttonReset.Text");
            this.buttonReset.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonReset.TextAlign")));
            this.buttonReset.Visible = ((bool)(resources.GetObject("buttonReset.Visible")));
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = resources.GetString("cancelButton.AccessibleDescription");
            this.cancelButton.AccessibleName = resources.GetString("cancelButton.AccessibleName");
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cancelButton.Anchor")));
            this.cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelButton.BackgroundImage")));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cancelButton.Dock")));
            this.cancelButton.Enabled = ((bool)(resources.GetObject("cancelButton.Enabled")));
            this.cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cancelButton.FlatStyle")));
            this.cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("cancelButton.Font")));
            this.helpProvider.SetHelpKeyword(this.cancelButton, resources.GetString("cancelButton.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cancelButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cancelButton.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cancelButton, resources.GetString("cancelButton.HelpString"));
            this.cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelButton.Image")));
            this.cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.ImageAlign")));
            this.cancelButton.ImageIndex = ((int)(resources.GetObject("cancelButton.ImageIndex")));
            this.cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cancelButton.ImeMode")));
            this.cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("cancelButton.Location")));
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cancelButton.RightToLeft")));
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("cancelButton.Size")));
            this.cancelButton.TabIndex = ((int)(resources.GetObject("cancelButton.TabIndex")));
            this.cancelButton.Text = resources.GetString("cancelButton.Text");
            this.cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.TextAlign")));
            this.cancelButton.Visible = ((bool)(resources.GetObject("cancelButton.Visible")));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = resources.GetString("okButton.AccessibleDescription");
            this.okButton.AccessibleName = resources.GetString("okButton.AccessibleName");
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okButton.Anchor")));
            this.okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okButton.BackgroundImage")));
            this.okButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("okButton.Dock")));
            this.okButton.Enabled = ((bool)(resources.GetObject("okButton.Enabled")));
            this.okButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("okButton.FlatStyle")));
            this.okButton.Font = ((System.Drawing.Font)(resources.GetObject("okButton.Font")));
            this.helpProvider.SetHelpKeyword(this.okButton, resources.GetString("okButton.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.okButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("okButton.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.okButton, resources.GetString("okButton.HelpString"));
            this.okButton.Image = ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
            this.okButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.ImageAlign")));
            this.okButton.ImageIndex = ((int)(resources.GetObject("okButton.ImageIndex")));
            this.okButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("okButton.ImeMode")));
            this.okButton.Location = ((System.Drawing.Point)(resources.GetObject("okButton.Location")));
            this.okButton.Name = "okButton";
            this.okButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("okButton.RightToLeft")));
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Size = ((System.Drawing.Size)(resources.GetObject("okButton.Size")));
            this.okButton.TabIndex = ((int)(resources.GetObject("okButton.TabIndex")));
            this.okButton.Text = resources.GetString("okButton.Text");
            this.okButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.TextAlign")));
            this.okButton.Visible = ((bool)(resources.GetObject("okButton.Visible")));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // lastPanel
            // 
            this.lastPanel.AccessibleDescription = resources.GetString("lastPanel.AccessibleDescription");
            this.lastPanel.AccessibleName = resources.GetString("lastPanel.AccessibleName");
            this.lastPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lastPanel.Anchor")));
            this.lastPanel.AutoScroll = ((bool)(resources.GetObject("lastPanel.AutoScroll")));
            this.lastPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("lastPanel.AutoScrollMargin")));
            this.lastPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("lastPanel.AutoScrollMinSize")));
            this.lastPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lastPanel.BackgroundImage")));
            this.lastPanel.Controls.Add(this.buttonReset);
            this.lastPanel.Controls.Add(this.okButton);
            this.lastPanel.Controls.Add(this.cancelButton);
            this.lastPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lastPanel.Dock")));
            this.lastPanel.Enabled = ((bool)(resources.GetObject("lastPanel.Enabled")));
            this.lastPanel.Font = ((System.Drawing.Font)(resources.GetObject("lastPanel.Font")));
            this.helpProvider.SetHelpKeyword(this.lastPanel, resources.GetString("lastPanel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lastPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lastPanel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lastPanel, resources.GetString("lastPanel.HelpString"));
            this.lastPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lastPanel.ImeMode")));
            this.lastPanel.Location = ((System.Drawing.Point)(resources.GetObject("lastPanel.Location")));
            this.lastPanel.Name = "lastPanel";
            this.lastPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lastPanel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
            this.lastPanel.Size = ((System.Drawing.Size)(resources.GetObject("lastPanel.Size")));
            this.lastPanel.TabIndex = ((int)(resources.GetObject("lastPanel.TabIndex")));
            this.lastPanel.Text = resources.GetString("lastPanel.Text");
            this.lastPanel.Visible = ((bool)(resources.GetObject("lastPanel.Visible")));
            // 
            // PointEditor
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
            this.Controls.Add(this.lastPanel);
            this.Controls.Add(this.previewPanel);
            this.Controls.Add(this.stylePanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PointEditor_HelpRequested);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "PointEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.stylePanel.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// F1 opens the same help topic as the caption bar's help button.
        /// </summary>
        private void PointEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            captionBar_HelpButtonClick(sender, hlpevent);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // newRule and newSymbolization are assigned together by the Rule setter, so checking
            // newRule tells whether a handler was ever attached.
            if (disposing && null != newRule)
            {
                newSymbolization.ModelChanged -= new System.EventHandler(OnSymbolChanged);
            }
            base.Dispose(disposing);
        }

        private void styleCaptionBar_CheckedChanged(object sender, System.EventArgs e)
        {
            // The editor is greyed out while no symbolization is applied.
            this.markSymbolEditor.Enabled = this.styleCaptionBar.Checked;

            // Unchecking only clears the clone's reference; newSymbolization keeps its state for a
            // later re-check.
            if (this.styleCaptionBar.Checked)
                newRule.PointSymbolization2D = newSymbolization;
            else
                newRule.PointSymbolization2D = null;
            hasChanged = true;
        }

        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            // Detach from the symbolization being replaced before creating the new default.
            newSymbolization.ModelChanged -= new System.EventHandler(OnSymbolChanged);
            newSymbolization = DefaultSymbolizations.DefaultPointSymbolization2D();

            if (null != newRule)
                newRule.PointSymbolization2D = newSymbolization;

            markSymbolEditor.Symbolization = newSymbolization;
            newSymbolization.ModelChanged += new System.EventHandler(OnSymbolChanged);
            this.styleCaptionBar.Checked = true; // green checkbox will make sure that label appears again
            hasChanged = true;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (hasChanged)
            {
                // Null when the checkbox is unchecked, in which case the command clears the
                // original rule's symbolization.
                PointSymbolization2D pSym = newRule.PointSymbolization2D;
                // The command targets oldRule, so the change lands on the caller's rule rather
                // than on the working clone.
                commandHandler.AddCommand(new ApplyPointSymbolizationCommand(oldRule, pSym));
            }
            this.Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Closing without a command discards the working clone.
            this.Close();
        }

        /// <summary>
        /// Raised by the current newSymbolization whenever the editor changes it.
        /// </summary>
        private void OnSymbolChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            EnableButtons();
        }

        /// <summary>
        /// This is the command for point symbolization changes.
        /// </summary>
        public class ApplyPointSymbolizationCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            /// <summary>
            /// Rule whose symbolization Execute and Undo replace.
            /// </summary>
            PointRule rule = null;
            /// <summary>
            /// Snapshot from before the change; null when the rule had no symbolization.
            /// </summary>
            PointSymbolization2D original = null;
            /// <summary>
            /// Snapshot of the new symbolization; null means Execute removes it.
            /// </summary>
            PointSymbolization2D changed = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="rule">The rule we are working on.</param>
            /// <param name="changed">The new symbolzation of the rule.</param>
            public ApplyPointSymbolizationCommand(
                    PointRule rule, PointSymbolization2D changed)
                : base(LocalizedStringsS.GetString("PointEditor.ApplySymbolization"))
            {
                this.rule = rule;
                // Captured at construction, so Undo restores the state the rule had when the
                // command was created.
                PointSymbolization2D pSym = rule.PointSymbolization2D;
                if (null != pSym)
                    original = pSym.Clone() as PointSymbolization2D;
                // Cloning here keeps later edits in the dialog from altering what this command
                // applies.
                if (null == changed)
                    this.changed = null;
                else
                    this.changed = changed.Clone() as PointSymbolization2D;
            }

            /// <summary>
            /// Sets the newly created symbolization to the rule.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                // A fresh clone per call means the rule never shares an instance with the stored
                // snapshot, so repeated Execute after Undo applies the same values.
                if (null == changed)
                    rule.PointSymbolization2D = null;
                else
                    rule.PointSymbolization2D = changed.Clone() as PointSymbolization2D;
            }

            /// <summary>
            /// Undoes the changes we've made.
            /// </summary>
            public override void Undo()
            {
                base.Undo();

                // Mirrors Execute: restores a fresh clone of the snapshot, or null if the rule had
                // no symbolization before.
                if (null == original)
                    rule.PointSymbolization2D = null;
                else
                    rule.PointSymbolization2D = original.Clone() as PointSymbolization2D;
            }
        }
    }
}
