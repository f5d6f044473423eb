/*
 * A modal dialog that edits the strokes of a line rule on a clone and turns the result into an
 * undoable command when OK is pressed. Setting Rule clones the given rule, adds a default stroke
 * if it has none, and listens to the clone's stroke collection so any add or remove marks the edit
 * as changed. Selecting a stroke in the collection editor loads it into the style controls with
 * ignoreChanges raised; later edits in those controls write straight into that stroke. OK hands
 * ApplyLineSymbolizationsCommand to the command handler only when hasChanged is set, and the
 * command keeps cloned copies of the original and edited strokes for Execute and Undo.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public class LineEditor : Form
    {
        private Panel panelTop;
        private StudioCaptionBar captionBarApply;
        private LinkLabel linkLabelComposite;
        private SymbolizationCollectionEditor symbolizationCollectionEditor;
        private Panel stylePanel;
        private GroupBox horizontalLine2;
        private Gis.UI.StyleEditor.UnitComboBox unitComboBox;
        private Label unitsLabel;
        private Dialogs.LineStyleComboBox styleComboBox;
        private ColorComboBox colorComboBox;
        private Dialogs.LineWeightComboBox lineWeightComboBox;
        private Label thicknessLabel;
        private Label colorLabel;
        private Label styleLabel;
        private Panel previewPanel;
        private StudioCaptionBar previewCaptionBar;
        private SymbolizationPreview symbolizationPreview;
        private Panel lastPanel;
        private Button cancelButton;
        private Button buttonReset;
        private Button okButton;
        private HelpProvider helpProvider;
        /// <summary>
        /// True when the multi-stroke collection editor is shown; UpdateCompositeUI reads it to
        /// pick the layout and link text.
        /// </summary>
        private bool compositeShowing;
        /// <summary>
        /// The rule passed in through Rule; the dialog never edits it directly, and it only becomes
        /// the target of the command built on OK.
        /// </summary>
        private LineRule oldRule;
        /// <summary>
        /// Working clone of oldRule that all controls and handlers edit.
        /// </summary>
        private LineRule newRule;
        /// <summary>
        /// The stroke that the style controls write into, assigned by the Symbolization setter when
        /// a stroke is selected.
        /// </summary>
        private Stroke currentSymbolization;
        /// <summary>
        /// Copy of the working rule's strokes, used to refill the rule when the apply check box is
        /// checked again after being cleared.
        /// </summary>
        private ArrayList newSymbolizations;
        /// <summary>
        /// Decides on OK whether a command is created at all.
        /// </summary>
        private bool hasChanged;
        private CommandHandler commandHandler;     
        private Label sizeContextLabel;
        private ComboBox comboBoxSizeContext;
        /// <summary>
        /// Raised while the Symbolization setter loads a stroke, so the controls' change events do
        /// not write the loaded values back or set hasChanged.
        /// </summary>
        private bool ignoreChanges;
        /// <summary>
        /// True only while comboBoxSizeContext_SelectedIndexChanged switches a stroke from map
        /// units to device units; unitComboBox_SelectedIndexChanged reads it.
        /// </summary>
        private bool sizeContextChangedToDeviceUnits;
               

        /// <summary>
        /// Starts in the single-stroke layout; the size-context combo gets two entries in the order
        /// MapUnits, DeviceUnits, and the code elsewhere relies on index 0 meaning MapUnits and
        /// index 1 meaning DeviceUnits.
        /// </summary>
        public LineEditor(CommandHandler commandHandler)
        {
            InitializeComponent();

            this.compositeShowing = false;
            UpdateCompositeUI();
            this.symbolizationCollectionEditor.SymbolizationSelectionChanged += OnSymbolizationSelection;
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            this.commandHandler = commandHandler;

            this.newSymbolizations = new ArrayList();
                       
            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));           

            comboBoxSizeContext.Items.AddRange(new Object[] {EnumLocalizer.GetDisplayValue(SizeContext.MapUnits), 
                                                            EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)});           
        }

        #region Public Properties

        public LineRule Rule
        {
            set
            {
                this.oldRule = value;

                // Unhooks the previous clone's collection so reassigning Rule leaves no stale
                // handler setting hasChanged from an old collection.
                if (this.newRule != null)
                {
                    //de-register event handler
                    RuleCollection<Stroke> currentLineSymbolization = this.newRule.LineSymbolization2Ds;
                    currentLineSymbolization.CollectionChanged -= SymbolizationCollectionChanged;
                }

                // Edits happen on this clone; the original rule is changed only when the command
                // runs.
                this.newRule = this.oldRule.Clone() as LineRule;                

                this.hasChanged = false;

                //add a default symbolization if nessesary
                if (this.newRule.LineSymbolization2Ds.Count == 0)
                {
                    // A rule with no strokes gets one default stroke and counts as changed, so OK
                    // stores that stroke even if nothing else is touched.
                    this.newRule.LineSymbolization2Ds.Add(DefaultSymbolizations.DefaultStroke());
                    this.hasChanged = true;
                }

                //register event handler
                RuleCollection<Stroke> newLineSymbolization = this.newRule.LineSymbolization2Ds;
                // Hooked after the default stroke is added, so that addition does not trigger the
                // handler; hasChanged was already set above.
                newLineSymbolization.CollectionChanged += SymbolizationCollectionChanged;

                // Snapshot taken so captionBarApply_CheckedChanged has the current strokes to
                // restore.
                this.newSymbolizations.Clear();
                foreach (Stroke symbolization in newLineSymbolization)
                {
                    this.newSymbolizations.Add(symbolization);
                }

                this.symbolizationPreview.Object = this.newRule;
                this.symbolizationCollectionEditor.Rule = this.newRule;

                this.stylePanel.Enabled = (this.newRule.LineSymbolization2Ds.Count > 0);

                // The collection editor is shown only for more than one stroke: three strokes give
                // the composite layout, one stroke gives the single layout.
                this.compositeShowing = (this.newRule.LineSymbolization2Ds.Count > 1);
                this.UpdateCompositeUI();
            }
        }

        private void OnSymbolizationSelection(object sender, EventArgs e)
        {
            // Loads the newly selected stroke into the style controls.
            this.Symbolization = this.symbolizationCollectionEditor.SelectedSymbolization;
        }

        /// <summary>
        /// Runs for every add, remove or clear on the working rule's strokes, including those done
        /// by this form's own handlers.
        /// </summary>
        private void SymbolizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.hasChanged = true;

            this.stylePanel.Enabled = (this.newRule.LineSymbolization2Ds.Count > 0);
        }

        /// <summary>
        /// currentSymbolization is assigned before any control is touched, because the controls'
        /// change handlers read it. Unit is set on the weight combo before its weight, so the
        /// weight is shown in the stroke's unit. If Thickness does not parse as an invariant
        /// number, the weight combo keeps its previous value.
        /// </summary>
        private Stroke Symbolization
        {
            set
            {
                this.ignoreChanges = true;

                this.currentSymbolization = value;

                this.comboBoxSizeContext.SelectedIndex = (this.currentSymbolization.SizeContext == SizeContext.MapUnits) ? 0 : 1;
                this.unitComboBox.SelectedItem = this.currentSymbolization.Unit;

                this.lineWeightComboBox.Unit = this.currentSymbolization.Unit;
                double weight;
                if (double.TryParse(this.currentSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out weight))
                {
                    this.lineWeightComboBox.LineWeight = weight;
                }

                this.colorComboBox.Color = Conversion.StringToColor(this.currentSymbolization.Color); ;
                this.styleComboBox.Style = this.currentSymbolization.LineStyle;

                this.ignoreChanges = false;
            }
        }

        #endregion Public Properties

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls from resources and wires each control's change event to the handlers
        /// below; the unit combo starts in the device-unit size context.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineEditor));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelTop = new System.Windows.Forms.Panel();
            this.linkLabelComposite = new System.Windows.Forms.LinkLabel();
            this.captionBarApply = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.symbolizationCollectionEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationCollectionEditor();
            this.stylePanel = new System.Windows.Forms.Panel();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.styleComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox();
            this.colorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.lineWeightComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.thicknessLabel = new System.Windows.Forms.Label();
            this.colorLabel = new System.Windows.Forms.Label();
            this.styleLabel = new System.Windows.Forms.Label();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.symbolizationPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.sizeContextLabel = new System.Windows.Forms.Label();
            this.comboBoxSizeContext = new System.Windows.Forms.ComboBox();
            this.panelTop.SuspendLayout();
            this.stylePanel.SuspendLayout();
            this.previewPanel.SuspendLayout();
            this.lastPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.Controls.Add(this.linkLabelComposite);
            this.panelTop.Controls.Add(this.captionBarApply);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            this.helpProvider.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
            // 
            // linkLabelComposite
            // 
            this.linkLabelComposite.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.linkLabelComposite, "linkLabelComposite");
            this.linkLabelComposite.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabelComposite.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelComposite.Name = "linkLabelComposite";
            this.helpProvider.SetShowHelp(this.linkLabelComposite, ((bool)(resources.GetObject("linkLabelComposite.ShowHelp"))));
            this.linkLabelComposite.TabStop = true;
            this.linkLabelComposite.UseCompatibleTextRendering = true;
            this.linkLabelComposite.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelComposite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelComposite_LinkClicked);
            // 
            // captionBarApply
            // 
            resources.ApplyResources(this.captionBarApply, "captionBarApply");
            this.captionBarApply.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarApply.CheckBoxVisible = true;
            this.captionBarApply.Checked = true;
            this.captionBarApply.HelpButtonVisible = true;
            this.captionBarApply.HelpKeyword = "HelpID_StyleEditor_LineEditor.htm";
            this.captionBarApply.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
            this.captionBarApply.Name = "captionBarApply";
            this.helpProvider.SetShowHelp(this.captionBarApply, ((bool)(resources.GetObject("captionBarApply.ShowHelp"))));
            this.captionBarApply.TabStop = false;
            this.captionBarApply.CheckedChanged += new System.EventHandler(this.captionBarApply_CheckedChanged);
            // 
            // symbolizationCollectionEditor
            // 
            this.symbolizationCollectionEditor.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.symbolizationCollectionEditor, "symbolizationCollectionEditor");
            this.helpProvider.SetHelpKeyword(this.symbolizationCollectionEditor, resources.GetString("symbolizationCollectionEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.symbolizationCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolizationCollectionEditor.HelpNavigator"))));
            this.symbolizationCollectionEditor.Name = "symbolizationCollectionEditor";
            this.helpProvider.SetShowHelp(this.symbolizationCollectionEditor, ((bool)(resources.GetObject("symbolizationCollectionEditor.ShowHelp"))));
            // 
            // stylePanel
            // 
            this.stylePanel.BackColor = System.Drawing.SystemColors.Control;
            this.stylePanel.Controls.Add(this.comboBoxSizeContext);
            this.stylePanel.Controls.Add(this.sizeContextLabel);
            this.stylePanel.Controls.Add(this.horizontalLine2);
            this.stylePanel.Controls.Add(this.unitComboBox);
            this.stylePanel.Controls.Add(this.unitsLabel);
            this.stylePanel.Controls.Add(this.styleComboBox);
            this.stylePanel.Controls.Add(this.colorComboBox);
            this.stylePanel.Controls.Add(this.lineWeightComboBox);
            this.stylePanel.Controls.Add(this.thicknessLabel);
            this.stylePanel.Controls.Add(this.colorLabel);
            this.stylePanel.Controls.Add(this.styleLabel);
            resources.ApplyResources(this.stylePanel, "stylePanel");
            this.stylePanel.Name = "stylePanel";
            this.helpProvider.SetShowHelp(this.stylePanel, ((bool)(resources.GetObject("stylePanel.ShowHelp"))));
            // 
            // horizontalLine2
            // 
            resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
            this.horizontalLine2.Name = "horizontalLine2";
            this.helpProvider.SetShowHelp(this.horizontalLine2, ((bool)(resources.GetObject("horizontalLine2.ShowHelp"))));
            this.horizontalLine2.TabStop = false;
            // 
            // unitComboBox
            // 
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
            this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            this.unitComboBox.SizeContext = SizeContext.DeviceUnits;
            this.unitComboBox.Tooltip = "";
            this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
            // 
            // styleComboBox
            // 
            resources.ApplyResources(this.styleComboBox, "styleComboBox");
            this.styleComboBox.Name = "styleComboBox";
            this.helpProvider.SetShowHelp(this.styleComboBox, ((bool)(resources.GetObject("styleComboBox.ShowHelp"))));
            this.styleComboBox.Style = "";
            this.styleComboBox.SelectedIndexChanged += new System.EventHandler(this.styleComboBox_SelectedIndexChanged);
            // 
            // colorComboBox
            // 
            resources.ApplyResources(this.colorComboBox, "colorComboBox");
            this.colorComboBox.Color = System.Drawing.Color.Empty;
            this.colorComboBox.Name = "colorComboBox";
            this.colorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.colorComboBox, ((bool)(resources.GetObject("colorComboBox.ShowHelp"))));
            this.colorComboBox.ShowTransparent = false;
            this.colorComboBox.Tooltip = "";
            this.colorComboBox.SelectedIndexChanged += new System.EventHandler(this.colorComboBox_SelectedIndexChanged);
            // 
            // lineWeightComboBox
            // 
            resources.ApplyResources(this.lineWeightComboBox, "lineWeightComboBox");
            this.lineWeightComboBox.LineWeight = 0;
            this.lineWeightComboBox.Name = "lineWeightComboBox";
            this.helpProvider.SetShowHelp(this.lineWeightComboBox, ((bool)(resources.GetObject("lineWeightComboBox.ShowHelp"))));
            this.lineWeightComboBox.Tooltip = "";
            this.lineWeightComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            this.lineWeightComboBox.SelectedIndexChanged += new System.EventHandler(this.lineWeightComboBox_SelectedIndexChanged);
            // 
            // thicknessLabel
            // 
            resources.ApplyResources(this.thicknessLabel, "thicknessLabel");
            this.thicknessLabel.Name = "thicknessLabel";
            this.helpProvider.SetShowHelp(this.thicknessLabel, ((bool)(resources.GetObject("thicknessLabel.ShowHelp"))));
            // 
            // colorLabel
            // 
            resources.ApplyResources(this.colorLabel, "colorLabel");
            this.colorLabel.Name = "colorLabel";
            this.helpProvider.SetShowHelp(this.colorLabel, ((bool)(resources.GetObject("colorLabel.ShowHelp"))));
            // 
            // styleLabel
            // 
            resources.ApplyResources(this.styleLabel, "styleLabel");
            this.styleLabel.Name = "styleLabel";
            this.helpProvider.SetShowHelp(this.styleLabel, ((bool)(resources.GetObject("styleLabel.ShowHelp"))));
            // 
            // previewPanel
            // 
            this.previewPanel.BackColor = System.Drawing.SystemColors.Control;
            this.previewPanel.Controls.Add(this.previewCaptionBar);
            this.previewPanel.Controls.Add(this.symbolizationPreview);
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Name = "previewPanel";
            this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            this.previewPanel.TabStop = true;
            // 
            // previewCaptionBar
            // 
            resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
            this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.previewCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // symbolizationPreview
            // 
            resources.ApplyResources(this.symbolizationPreview, "symbolizationPreview");
            this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.symbolizationPreview.Name = "symbolizationPreview";
            this.helpProvider.SetShowHelp(this.symbolizationPreview, ((bool)(resources.GetObject("symbolizationPreview.ShowHelp"))));
            // 
            // lastPanel
            // 
            this.lastPanel.BackColor = System.Drawing.SystemColors.Control;
            this.lastPanel.Controls.Add(this.cancelButton);
            this.lastPanel.Controls.Add(this.buttonReset);
            this.lastPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.lastPanel, "lastPanel");
            this.lastPanel.Name = "lastPanel";
            this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // sizeContextLabel
            // 
            resources.ApplyResources(this.sizeContextLabel, "sizeContextLabel");
            this.sizeContextLabel.Name = "sizeContextLabel";
            // 
            // comboBoxSizeContext
            // 
            resources.ApplyResources(this.comboBoxSizeContext, "comboBoxSizeContext");
            this.comboBoxSizeContext.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxSizeContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSizeContext.ForeColor = System.Drawing.SystemColors.InfoText;
            this.comboBoxSizeContext.FormattingEnabled = true;
            this.comboBoxSizeContext.Name = "comboBoxSizeContext";
            this.comboBoxSizeContext.SelectedIndexChanged += new System.EventHandler(this.comboBoxSizeContext_SelectedIndexChanged);
            // 
            // LineEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.lastPanel);
            this.Controls.Add(this.previewPanel);
            this.Controls.Add(this.stylePanel);
            this.Controls.Add(this.symbolizationCollectionEditor);
            this.Controls.Add(this.panelTop);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LineEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelTop.ResumeLayout(false);
            this.stylePanel.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code

        /// <summary>
        /// Removes the handler from the working clone's collection so the collection no longer
        /// calls back into a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.newRule != null)
                {
                    //de-register event handler
                    RuleCollection<Stroke> currentLineSymbolization = this.newRule.LineSymbolization2Ds;
                    currentLineSymbolization.CollectionChanged -= SymbolizationCollectionChanged;
                }
            }
            
            base.Dispose(disposing);
        }

        #region User Inteface Update Methods

        /// <summary>
        /// Sizes the form to the sum of the visible panel heights plus the non-client frame height
        /// (Height minus ClientSize.Height). For example, a frame of 30 with panels of 40, 120, 100
        /// and 50 gives 340, plus the collection editor's height only when it is shown.
        /// </summary>
        private void UpdateCompositeUI()
        {
            this.symbolizationCollectionEditor.Visible = this.compositeShowing;

            int barHeight;

            if (this.compositeShowing)
            {
                barHeight = this.Height - ClientSize.Height;
                this.Height = barHeight + this.panelTop.Height + this.symbolizationCollectionEditor.Height + this.stylePanel.Height + this.previewPanel.Height + this.lastPanel.Height;

                this.linkLabelComposite.Text = LocalizedStrings.GetString("LineEditor.ToSingleText");
            }
            else
            {
                barHeight = this.Height - ClientSize.Height;
                this.Height = barHeight + this.panelTop.Height + this.stylePanel.Height + this.previewPanel.Height + this.lastPanel.Height;

                this.linkLabelComposite.Text = LocalizedStrings.GetString("LineEditor.ToCompositeText");
            }
        }

        #endregion User Inteface Update Methods

        #region Event Handlers

        /// <summary>
        /// Switching to composite changes only the layout. Switching back with one stroke just
        /// hides the editor, but with more than one stroke the user must confirm. Yes removes index
        /// 0 until one stroke remains, so the last stroke survives: with three strokes, two
        /// removals leave the former third. No keeps the composite layout.
        /// </summary>
        private void linkLabelComposite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.compositeShowing)
            {
                if (this.newRule.LineSymbolization2Ds.Count > 1)
                {
                    //Warn the user since this will remove all other symbilizations
                    Studio.UI.FormsUtilities.AssertDialogOwner(this);
                    DialogResult result = MessageBox.Show(this, LocalizedStrings.GetString("LineEditor.CompositeClickText"), LocalizedStrings.GetString("LineEditor.CompositeButtonTip"), MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        //removes all symbolizations except the last one.
                        while(this.newRule.LineSymbolization2Ds.Count > 1)
                        {
                            this.newRule.LineSymbolization2Ds.RemoveAt(0);
                        }

                        // Each RemoveAt also sets hasChanged through
                        // SymbolizationCollectionChanged; this line sets it explicitly as well.
                        this.hasChanged = true;
                        this.compositeShowing = false;
                    }
                } 
                else
                {
                    this.compositeShowing = false;
                }
            }
            else
            {
                this.compositeShowing = true;
            }

            this.UpdateCompositeUI();
        }

        /// <summary>
        /// Clearing the check box moves the strokes into newSymbolizations and empties the rule, so
        /// OK in that state records a rule with no strokes. Checking it again adds the saved
        /// strokes back. Both paths fire CollectionChanged and set hasChanged, and the style
        /// controls stay disabled while the box is clear.
        /// </summary>
        private void captionBarApply_CheckedChanged(object sender, EventArgs e)
        {
            if (this.captionBarApply.Checked)
            {
                foreach (Stroke stroke in this.newSymbolizations)
                {
                    this.newRule.LineSymbolization2Ds.Add(stroke);
                }
            }
            else
            {
                this.newSymbolizations.Clear();
                foreach (Stroke stroke in this.newRule.LineSymbolization2Ds)
                {
                    this.newSymbolizations.Add(stroke);
                }
                this.newRule.LineSymbolization2Ds.Clear();
            }

            this.linkLabelComposite.Enabled = this.captionBarApply.Checked;
            this.symbolizationCollectionEditor.Enabled = this.captionBarApply.Checked;
            this.stylePanel.Enabled = this.captionBarApply.Checked;

            this.compositeShowing = (this.newRule.LineSymbolization2Ds.Count > 1);
            this.UpdateCompositeUI();
        }

        /// <summary>
        /// Replaces every stroke with one default stroke and keeps the snapshot in step, so a later
        /// uncheck and recheck of the apply box restores this single stroke.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            Stroke symbolization = DefaultSymbolizations.DefaultStroke();

            this.newRule.LineSymbolization2Ds.Clear();
            this.newRule.LineSymbolization2Ds.Add(symbolization);
            this.newSymbolizations.Clear();
            this.newSymbolizations.Add(symbolization);

            this.hasChanged = true;
        }

        /// <summary>
        /// Without any change the dialog closes without adding a command. The command's constructor
        /// clones the edited strokes, so later changes to newRule do not alter it.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (this.hasChanged)
            {
                this.commandHandler.AddCommand(new ApplyLineSymbolizationsCommand(this.oldRule, this.newRule.LineSymbolization2Ds));
            }

            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Stores the chosen color as a string on the current stroke.
        /// </summary>
        private void colorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While applying changes to the currently selected symbolization
            // this event processing is ignored to prevent unwanted renderings of the preview area.
            if (!this.ignoreChanges)
            {
                string color = Conversion.ColorToString(this.colorComboBox.Color);

                this.currentSymbolization.Color = color;
                this.hasChanged = true;
            }
        }

        /// <summary>
        /// Converts the thickness through meters so the line keeps its length in the new unit. For
        /// example, a thickness of 2 in the old unit becomes MetersToUnit(new, UnitToMeters(old,
        /// 2)). If Thickness does not parse, only Unit changes.
        /// </summary>
        private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            LengthUnit newUnit = this.unitComboBox.SelectedItem;

            // If there is a change in the unit and also we are not processing a change due to the newly selected
            // symbolization, then this distance value conversion needed.
            if ((newUnit != this.currentSymbolization.Unit) && (!this.ignoreChanges))
            {
                double value;
                if (double.TryParse(this.currentSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                {
                    // Converting the value to meters initially
                    value = LengthConversion.UnitToMeters(this.currentSymbolization.Unit, value);
                    
                    // The flag is true only while the size-context handler updates the unit combo,
                    // so this branch applies to a unit change raised during a switch to device
                    // units. A converted thickness above 0.01 m, such as 5 m, is reset to 0, while
                    // 0.005 m is converted normally.
                    if (this.sizeContextChangedToDeviceUnits && value > 0.01)
                    {
                        // If the size context is being changed to device units and the value
                        // is larger than 0.01 meters, then value is set to zero
                        value = 0;
                    }
                    else
                    {
                        // Then we will convert it to units based upon the selected index of the UnitComboBox
                        value = LengthConversion.MetersToUnit(newUnit, value);
                    }

                    // Setting the currentSymbolization object and the weight value in points combobox
                    this.currentSymbolization.Thickness = value.ToString(NumberFormatInfo.InvariantInfo);
                    this.lineWeightComboBox.Unit = newUnit;
                    this.lineWeightComboBox.LineWeight = value;
                }

                this.currentSymbolization.Unit = newUnit;

                this.hasChanged = true;
            }
        }

        /// <summary>
        /// The weight is stored as an invariant string, so 0.5 becomes "0.5" whatever the current
        /// culture.
        /// </summary>
        private void lineWeightComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While applying changes to the currently selected symbolization
            // this event processing is ignored to prevent unwanted renderings of the preview area.
            if (!this.ignoreChanges)
            {
                string weight = this.lineWeightComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);

                this.currentSymbolization.Thickness = weight;
                this.hasChanged = true;
            }
        }

        /// <summary>
        /// Copies the chosen line style onto the current stroke.
        /// </summary>
        private void styleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While applying changes to the currently selected symbolization
            // this event processing is ignored to prevent unwanted renderings of the preview area.
            if (!this.ignoreChanges)
            {
                this.currentSymbolization.LineStyle = this.styleComboBox.Style;
                this.hasChanged = true;
            }
        }

        /// <summary>
        /// Index 0 maps to MapUnits and any other index to DeviceUnits, matching the order set in
        /// the constructor.
        /// </summary>
        private void comboBoxSizeContext_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.ignoreChanges)
            {
                SizeContext newSizeContext = (this.comboBoxSizeContext.SelectedIndex == 0) ? SizeContext.MapUnits : SizeContext.DeviceUnits;
                if (this.currentSymbolization.SizeContext != newSizeContext)
                {
                    if ((this.currentSymbolization.SizeContext == SizeContext.MapUnits) && (newSizeContext == SizeContext.DeviceUnits))
                    {
                        // Set only for a map-to-device switch, so the unit handler can reset large
                        // thicknesses during the unit combo update below.
                        this.sizeContextChangedToDeviceUnits = true;                        
                    }
                    
                    this.currentSymbolization.SizeContext = newSizeContext;
                    this.unitComboBox.SizeContext = newSizeContext;
                    // Cleared right after the unit combo's size context is changed, so later unit
                    // changes convert normally.
                    this.sizeContextChangedToDeviceUnits = false;
                    this.hasChanged = true;
                }
            }
        }

        #endregion Event Handlers

        #region ApplyLineSymbolizationsCommand class

        /// <summary>
        /// An undoable command that holds the live rule together with two cloned stroke lists, one
        /// for the state before the edit and one for after it.
        /// </summary>
        public class ApplyLineSymbolizationsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            LineRule rule;
            ArrayList originals;
            ArrayList changes;

            /// <summary>
            /// The originals are cloned from the rule as it stands when the command is built, which
            /// on OK is still the unedited rule, so Undo restores the strokes from before the
            /// dialog.
            /// </summary>
            public ApplyLineSymbolizationsCommand(LineRule rule, IList changes)
                : base(LocalizedStrings.GetString("LineEditor.ApplySymbolization"))                       
            {
                this.rule = rule;

                this.originals = new ArrayList();
                foreach (Stroke stroke in rule.LineSymbolization2Ds)
                {
                    this.originals.Add(stroke.Clone());
                }

                this.changes = new ArrayList();

                foreach (Stroke stroke in changes)
                {
                    this.changes.Add(stroke.Clone());
                }
            }

            /// <summary>
            /// Clears the rule and adds fresh clones of the stored changes, so repeated Execute and
            /// Undo cycles never share stroke objects with the stored lists.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                rule.LineSymbolization2Ds.Clear();

                foreach (Stroke symbolization in this.changes)
                {
                    rule.LineSymbolization2Ds.Add(symbolization.Clone() as Stroke);
                }
            }

            /// <summary>
            /// Same clear-and-clone pattern as Execute, but with the strokes captured at
            /// construction.
            /// </summary>
            public override void Undo()
            {
                base.Undo();

                rule.LineSymbolization2Ds.Clear();

                foreach (Stroke symbolization in this.originals)
                {
                    rule.LineSymbolization2Ds.Add(symbolization.Clone() as Stroke);
                }
            }
        }

        #endregion ApplyLineSymbolizationsCommand class
    }
}
