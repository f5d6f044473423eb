/*
 * Lets a user edit a themed line style from its first and last rules. SetRules builds a working
 * LineTypeStyle of numRules rules and fills each stroke of the in-between rules by interpolating
 * from the first rule toward the last. The preview and the collection editor are bound to that
 * working copy. The color, weight and style handlers write into the current first and last stroke
 * and reinterpolate that stroke index across all rules, so every handler depends on SetRules
 * having run. A selection in the collection editor is only flagged, then applied on the next
 * Application.Idle. OK copies the edited first and last stroke lists back to the caller's rules as
 * clones.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

using Controls = Autodesk.Gis.ObjectModels.LayerDefinition;
using System.Collections.Generic;
using System.Text;

using Autodesk.Gis.UI.StyleEditor;
using System.Drawing;
using Autodesk.Gis.Utility;
using System.Globalization;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using System.Drawing.Text;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// The ThemeLineEditor supports editing of a theme fts, using a preview
    /// and splitting of composites
    /// </summary>
    public class ThemeLineEditor : Form
    {
        private StudioCaptionBar styleCaptionBar;
        private ImageList imageList;
        private System.ComponentModel.IContainer components;
        private LinkLabel linkLabelComposite;
        private Panel panelTop;
        private ThemeSymbolizationCollectionEditor ruleCollectionEditor;
        private Panel stylePanel;
        private GroupBox groupBox1;
        private UnitComboBox unitComboBox;
        private Label unitsLabel;
        private Label thicknessArrowLabel;
        private Label colorArrowLabel;
        private Label toLabel;
        private Label fromLabel;
        private LineWeightComboBox lastLineWeightComboBox;
        private ColorComboBox lastColorComboBox;
        private LineStyleComboBox styleComboBox;
        private Label thicknessLabel;
        private Label colorLabel;
        private Label styleLabel;
        private Panel previewPanel;
        private SymbolizationPreview ftsPreview;
        private StudioCaptionBar previewCaptionBar;
        private Panel lastPanel;
        private Button cancelButton;
        private Button buttonReset;
        private Button okButton;
        private HelpProvider helpProvider;
        private ColorComboBox firstColorComboBox;
        private LineWeightComboBox firstLineWeightComboBox;

        /// <summary>
        /// True while the per-stroke collection editor is shown; UpdateCompositeUI reads it to set
        /// that editor's visibility, the form height and the link text.
        /// </summary>
        private bool compositeShowing;

        /// <summary>
        /// Working copy edited by the dialog, bound to the preview and the collection editor; its
        /// first and last rules are held in newFirstRule and newLastRule.
        /// </summary>
        private LineTypeStyle fts;
        /// <summary>
        /// The caller's rules; they are written only in okButton_Click, and only when hasChanged is
        /// true.
        /// </summary>
        private LineRule oldFirstRule;
        private LineRule oldLastRule;
        /// <summary>
        /// First and last rules inside fts; when numRules is 1 both refer to the same rule.
        /// </summary>
        private LineRule newFirstRule;
        private LineRule newLastRule;
        private int numRules;
        /// <summary>
        /// Strokes at the same index in newFirstRule and newLastRule that the controls edit;
        /// SymbolizationChanged finds that index from firstSymbolization.
        /// </summary>
        private Stroke firstSymbolization;
        private Stroke lastSymbolization;
        /// <summary>
        /// Set by edits, stroke list changes and reset; decides whether OK copies strokes back.
        /// </summary>
        private bool hasChanged;
        private Label labelSizeContext;
        private ComboBox comboBoxSizeContext;
        /// <summary>
        /// Set by the collection editor's selection event and consumed in Application_Idle.
        /// </summary>
        private bool selectionChanged;
        /// <summary>
        /// Set when the size context goes from map units to device units; while set, the unit
        /// handler zeroes any thickness above 0.01 meters instead of converting it.
        /// </summary>
        private bool sizeContextChangedToDeviceUnits;

        /// <summary>
        /// Initializes a new instance of the ThemeLineEditor class.
        /// </summary>
        public ThemeLineEditor()
        {
            this.InitializeComponent();

            this.compositeShowing = false;
            // Starts in the single-stroke layout: the collection editor is hidden and the form is
            // sized without it.
            this.UpdateCompositeUI();

            this.ruleCollectionEditor.SymbolizationSelectionChanged += new EventHandler(OnSymbolizationSelection);

            this.unitComboBox.SizeContext = SizeContext.DeviceUnits;
            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));
            // Items are added MapUnits first and DeviceUnits second; UpdateUI and
            // comboBoxSizeContext_SelectedIndexChanged rely on index 0 meaning MapUnits and index
            // 1 meaning DeviceUnits.
            this.comboBoxSizeContext.Items.AddRange(new object[]{ 
                EnumLocalizer.GetDisplayValue(SizeContext.MapUnits), 
                EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits) });

            // Empty style whose rules SetRules fills; this same instance stays bound to the
            // preview and the collection editor.
            this.fts = new LineTypeStyle();
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // Application.Idle is a static event, so this handler keeps the form reachable until
            // Dispose removes it.
            System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
        }
        
        /// <summary>
        /// Sets the rules.
        /// </summary>
        /// <param name="firstRule">The first rule.</param>
        /// <param name="lastRule">The last rule.</param>
        /// <param name="numRules">The num rules.</param>
        public void SetRules(LineRule firstRule, LineRule lastRule, int numRules)
        {
            this.oldFirstRule = firstRule;
            this.oldLastRule = lastRule;
            this.numRules = numRules;

            // Detaches from the previous working first rule, so repeated calls don't leave a
            // handler on a stale collection.
            if (this.newFirstRule != null)
                this.newFirstRule.LineSymbolization2Ds.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SymbolizationCollectionChanged);

            // Every rule starts as a clone of firstRule, so all rules have the same number of
            // strokes. The loop below then overwrites stroke i of each rule with values
            // interpolated between firstRule and lastRule. Example: numRules 5 with two strokes
            // gives 5 rules of two strokes each, interpolated twice.
            this.fts.LineRules.Clear();
            for (int i = 0; i < this.numRules; i++)
                this.fts.LineRules.Add(firstRule.Clone() as LineRule);
            for (int i = 0; i < firstRule.LineSymbolization2Ds.Count; i++)
                RuleInterpolator.InterpolateLineSymbolization(firstRule, lastRule, this.fts, i);

            // Editing starts on stroke 0 of the first and last working rules; this indexing
            // expects at least one rule and one stroke.
            this.newFirstRule = this.fts.LineRules[0];
            this.firstSymbolization = newFirstRule.LineSymbolization2Ds[0];
            this.newLastRule = this.fts.LineRules[this.fts.LineRules.Count - 1];
            this.lastSymbolization = this.newLastRule.LineSymbolization2Ds[0];

            // Set everything
            this.ftsPreview.Object = this.fts;
            this.ruleCollectionEditor.FeatureTypeStyle = this.fts;

            // The handler is attached after the rules are filled, so only later additions or
            // removals of strokes count as changes.
            this.newFirstRule.LineSymbolization2Ds.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SymbolizationCollectionChanged);

            this.stylePanel.Enabled = this.newFirstRule.LineSymbolization2Ds.Count > 0;
            // More than one stroke selects the composite layout, so every stroke can be picked in
            // the collection editor.
            this.compositeShowing = this.newFirstRule.LineSymbolization2Ds.Count > 1;
            this.UpdateCompositeUI();
            this.hasChanged = false;
        }

        private void OnSymbolizationSelection(object sender, EventArgs e)
        {
            // Only flags the change; Application_Idle reads the selected stroke later, outside
            // this event.
            this.selectionChanged = true;
        }

        private void SymbolizationCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Fires for the first working rule's stroke list only. The style controls stay enabled
            // only while at least one stroke exists.
            this.hasChanged = true;
            this.stylePanel.Enabled = this.newFirstRule.LineSymbolization2Ds.Count > 0;
        }

        private void UpdateUI()
        {
            // A thickness that fails invariant parsing leaves that weight box at its previous
            // value. The unit box shows the first stroke's unit only.
            firstColorComboBox.Color = Conversion.StringToColor(firstSymbolization.Color);
            lastColorComboBox.Color = Conversion.StringToColor(lastSymbolization.Color);
            styleComboBox.Style = firstSymbolization.LineStyle;

            unitComboBox.SelectedItem = firstSymbolization.Unit;
            firstLineWeightComboBox.Unit = firstSymbolization.Unit;
            double weight;
            if (double.TryParse(
                firstSymbolization.Thickness, 
                NumberStyles.Float, 
                NumberFormatInfo.InvariantInfo, 
                out weight))
            {
                firstLineWeightComboBox.LineWeight = weight;
            }
            
            lastLineWeightComboBox.Unit = lastSymbolization.Unit;

            if (double.TryParse(
                lastSymbolization.Thickness, 
                NumberStyles.Float, 
                NumberFormatInfo.InvariantInfo, 
                out weight))
            {
                lastLineWeightComboBox.LineWeight = weight;
            }

            // Index 0 for MapUnits and 1 for any other context, matching the constructor's item
            // order.
            comboBoxSizeContext.SelectedIndex = 
                firstSymbolization.SizeContext == SizeContext.MapUnits ? 
                0 : 
                1;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeLineEditor));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.styleCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.linkLabelComposite = new System.Windows.Forms.LinkLabel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.ruleCollectionEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemeSymbolizationCollectionEditor();
            this.stylePanel = new System.Windows.Forms.Panel();
            this.comboBoxSizeContext = new System.Windows.Forms.ComboBox();
            this.labelSizeContext = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.thicknessArrowLabel = new System.Windows.Forms.Label();
            this.colorArrowLabel = new System.Windows.Forms.Label();
            this.toLabel = new System.Windows.Forms.Label();
            this.fromLabel = new System.Windows.Forms.Label();
            this.lastLineWeightComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.lastColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.styleComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox();
            this.firstColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.firstLineWeightComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.thicknessLabel = new System.Windows.Forms.Label();
            this.colorLabel = new System.Windows.Forms.Label();
            this.styleLabel = new System.Windows.Forms.Label();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.ftsPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.panelTop.SuspendLayout();
            this.stylePanel.SuspendLayout();
            this.previewPanel.SuspendLayout();
            this.lastPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "arrowr_theme.gif");
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemeLineEditor.htm";
            this.styleCaptionBar.HelpNamespace = global::Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            this.styleCaptionBar.TabStop = false;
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
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.Controls.Add(this.styleCaptionBar);
            this.panelTop.Controls.Add(this.linkLabelComposite);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            this.helpProvider.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
            // 
            // ruleCollectionEditor
            // 
            this.ruleCollectionEditor.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ruleCollectionEditor, "ruleCollectionEditor");
            this.helpProvider.SetHelpKeyword(this.ruleCollectionEditor, resources.GetString("ruleCollectionEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.ruleCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("ruleCollectionEditor.HelpNavigator"))));
            this.ruleCollectionEditor.Name = "ruleCollectionEditor";
            this.helpProvider.SetShowHelp(this.ruleCollectionEditor, ((bool)(resources.GetObject("ruleCollectionEditor.ShowHelp"))));
            // 
            // stylePanel
            // 
            this.stylePanel.BackColor = System.Drawing.SystemColors.Control;
            this.stylePanel.Controls.Add(this.comboBoxSizeContext);
            this.stylePanel.Controls.Add(this.labelSizeContext);
            this.stylePanel.Controls.Add(this.groupBox1);
            this.stylePanel.Controls.Add(this.unitComboBox);
            this.stylePanel.Controls.Add(this.unitsLabel);
            this.stylePanel.Controls.Add(this.thicknessArrowLabel);
            this.stylePanel.Controls.Add(this.colorArrowLabel);
            this.stylePanel.Controls.Add(this.toLabel);
            this.stylePanel.Controls.Add(this.fromLabel);
            this.stylePanel.Controls.Add(this.lastLineWeightComboBox);
            this.stylePanel.Controls.Add(this.lastColorComboBox);
            this.stylePanel.Controls.Add(this.styleComboBox);
            this.stylePanel.Controls.Add(this.firstColorComboBox);
            this.stylePanel.Controls.Add(this.firstLineWeightComboBox);
            this.stylePanel.Controls.Add(this.thicknessLabel);
            this.stylePanel.Controls.Add(this.colorLabel);
            this.stylePanel.Controls.Add(this.styleLabel);
            resources.ApplyResources(this.stylePanel, "stylePanel");
            this.stylePanel.Name = "stylePanel";
            this.helpProvider.SetShowHelp(this.stylePanel, ((bool)(resources.GetObject("stylePanel.ShowHelp"))));
            // 
            // comboBoxSizeContext
            // 
            this.comboBoxSizeContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSizeContext.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSizeContext, "comboBoxSizeContext");
            this.comboBoxSizeContext.Name = "comboBoxSizeContext";
            this.comboBoxSizeContext.SelectedIndexChanged += new System.EventHandler(this.comboBoxSizeContext_SelectedIndexChanged);
            // 
            // labelSizeContext
            // 
            resources.ApplyResources(this.labelSizeContext, "labelSizeContext");
            this.labelSizeContext.Name = "labelSizeContext";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // unitComboBox
            // 
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Unknown;
            this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitComboBox.Tooltip = "";
            this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
            // 
            // thicknessArrowLabel
            // 
            resources.ApplyResources(this.thicknessArrowLabel, "thicknessArrowLabel");
            this.thicknessArrowLabel.ImageList = this.imageList;
            this.thicknessArrowLabel.Name = "thicknessArrowLabel";
            this.helpProvider.SetShowHelp(this.thicknessArrowLabel, ((bool)(resources.GetObject("thicknessArrowLabel.ShowHelp"))));
            // 
            // colorArrowLabel
            // 
            resources.ApplyResources(this.colorArrowLabel, "colorArrowLabel");
            this.colorArrowLabel.ImageList = this.imageList;
            this.colorArrowLabel.Name = "colorArrowLabel";
            this.helpProvider.SetShowHelp(this.colorArrowLabel, ((bool)(resources.GetObject("colorArrowLabel.ShowHelp"))));
            // 
            // toLabel
            // 
            resources.ApplyResources(this.toLabel, "toLabel");
            this.toLabel.Name = "toLabel";
            this.helpProvider.SetShowHelp(this.toLabel, ((bool)(resources.GetObject("toLabel.ShowHelp"))));
            // 
            // fromLabel
            // 
            resources.ApplyResources(this.fromLabel, "fromLabel");
            this.fromLabel.Name = "fromLabel";
            this.helpProvider.SetShowHelp(this.fromLabel, ((bool)(resources.GetObject("fromLabel.ShowHelp"))));
            // 
            // lastLineWeightComboBox
            // 
            resources.ApplyResources(this.lastLineWeightComboBox, "lastLineWeightComboBox");
            this.lastLineWeightComboBox.LineWeight = 0;
            this.lastLineWeightComboBox.Name = "lastLineWeightComboBox";
            this.helpProvider.SetShowHelp(this.lastLineWeightComboBox, ((bool)(resources.GetObject("lastLineWeightComboBox.ShowHelp"))));
            this.lastLineWeightComboBox.Tooltip = "";
            this.lastLineWeightComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Pixels;
            this.lastLineWeightComboBox.SelectedIndexChanged += new System.EventHandler(this.lastLineWeightComboBox_SelectedIndexChanged);
            // 
            // lastColorComboBox
            // 
            resources.ApplyResources(this.lastColorComboBox, "lastColorComboBox");
            this.lastColorComboBox.Color = System.Drawing.Color.Empty;
            this.lastColorComboBox.Name = "lastColorComboBox";
            this.lastColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.lastColorComboBox, ((bool)(resources.GetObject("lastColorComboBox.ShowHelp"))));
            this.lastColorComboBox.ShowTransparent = false;
            this.lastColorComboBox.Tooltip = "";
            this.lastColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastColorComboBox_SelectedIndexChanged);
            // 
            // styleComboBox
            // 
            resources.ApplyResources(this.styleComboBox, "styleComboBox");
            this.styleComboBox.Name = "styleComboBox";
            this.helpProvider.SetShowHelp(this.styleComboBox, ((bool)(resources.GetObject("styleComboBox.ShowHelp"))));
            this.styleComboBox.Style = "";
            this.styleComboBox.SelectedIndexChanged += new System.EventHandler(this.styleComboBox_SelectedIndexChanged);
            // 
            // firstColorComboBox
            // 
            resources.ApplyResources(this.firstColorComboBox, "firstColorComboBox");
            this.firstColorComboBox.Color = System.Drawing.Color.Empty;
            this.firstColorComboBox.Name = "firstColorComboBox";
            this.firstColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.firstColorComboBox, ((bool)(resources.GetObject("firstColorComboBox.ShowHelp"))));
            this.firstColorComboBox.ShowTransparent = false;
            this.firstColorComboBox.Tooltip = "";
            this.firstColorComboBox.SelectedIndexChanged += new System.EventHandler(this.firstColorComboBox_SelectedIndexChanged);
            // 
            // firstLineWeightComboBox
            // 
            resources.ApplyResources(this.firstLineWeightComboBox, "firstLineWeightComboBox");
            this.firstLineWeightComboBox.LineWeight = 0;
            this.firstLineWeightComboBox.Name = "firstLineWeightComboBox";
            this.helpProvider.SetShowHelp(this.firstLineWeightComboBox, ((bool)(resources.GetObject("firstLineWeightComboBox.ShowHelp"))));
            this.firstLineWeightComboBox.Tooltip = "";
            this.firstLineWeightComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Pixels;
            this.firstLineWeightComboBox.SelectedIndexChanged += new System.EventHandler(this.firstLineWeightComboBox_SelectedIndexChanged);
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
            this.previewPanel.Controls.Add(this.ftsPreview);
            this.previewPanel.Controls.Add(this.previewCaptionBar);
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Name = "previewPanel";
            this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            this.previewPanel.TabStop = true;
            // 
            // ftsPreview
            // 
            resources.ApplyResources(this.ftsPreview, "ftsPreview");
            this.ftsPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ftsPreview.Name = "ftsPreview";
            this.helpProvider.SetShowHelp(this.ftsPreview, ((bool)(resources.GetObject("ftsPreview.ShowHelp"))));
            // 
            // previewCaptionBar
            // 
            resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
            this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.previewCaptionBar.HelpNamespace = global::Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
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
            // ThemeLineEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.lastPanel);
            this.Controls.Add(this.previewPanel);
            this.Controls.Add(this.stylePanel);
            this.Controls.Add(this.ruleCollectionEditor);
            this.Controls.Add(this.panelTop);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemeLineEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelTop.ResumeLayout(false);
            this.stylePanel.ResumeLayout(false);
            this.stylePanel.PerformLayout();
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method.
                System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
                if (this.newFirstRule != null)
                {
                    this.newFirstRule.LineSymbolization2Ds.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SymbolizationCollectionChanged);
                }
            }
            base.Dispose( disposing );
        }

        private void UpdateCompositeUI()
        {
            this.ruleCollectionEditor.Visible = compositeShowing;

            int offset;
            if (compositeShowing)
            {
                // offset is the non-client height, so the client area ends up exactly the sum of
                // the stacked panels; the collection editor's height counts only in the composite
                // layout.
                offset = this.Height - this.ClientSize.Height;
                this.Height = offset +
                    this.panelTop.Height +
                    this.ruleCollectionEditor.Height +
                    this.stylePanel.Height +
                    this.previewPanel.Height +
                    this.lastPanel.Height;
                this.linkLabelComposite.Text = LocalizedStrings.GetString("ThemeLineEditor.ToSingleText");
            }
            else
            {
                offset = this.Height - this.ClientSize.Height;
                this.Height = offset +
                    this.panelTop.Height +
                    this.stylePanel.Height +
                    this.previewPanel.Height +
                    this.lastPanel.Height;
                this.linkLabelComposite.Text = LocalizedStrings.GetString("ThemeLineEditor.ToCompositeText");
            }
        }

        private void linkLabelComposite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.compositeShowing)
            {
                // Leaving composite mode with several strokes asks before discarding them; with
                // one stroke it just switches layout, and answering No keeps the composite layout.
                if (this.newFirstRule.LineSymbolization2Ds.Count > 1)
                {
                    FormsUtilities.AssertDialogOwner(this);
                    DialogResult result = MessageBox.Show(
                        this,
                        LocalizedStrings.GetString("ThemeLineEditor.DiscardStylesDialogText"),
                        LocalizedStrings.GetString("ThemeLineEditor.DiscardStylesDialogCaption"),
                        MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        // Each pass removes index 0 from every rule until one stroke is left, so
                        // the highest-indexed stroke survives: strokes A, B, C become C. Each
                        // removal from the first rule also raises SymbolizationCollectionChanged.
                        while (this.newFirstRule.LineSymbolization2Ds.Count > 1)
                            foreach (LineRule rule in this.fts.LineRules)
                                rule.LineSymbolization2Ds.RemoveAt(0);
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

        private void SymbolizationChanged()
        {
            // Recomputes the edited stroke index in every rule of fts from the first rule's stroke
            // to the last rule's. If firstSymbolization is no longer in the first rule, IndexOf
            // returns -1 and nothing is recomputed or marked changed.
            int index = this.newFirstRule.LineSymbolization2Ds.IndexOf(this.firstSymbolization);
            if (index >= 0)
            {
                RuleInterpolator.InterpolateLineSymbolization(this.newFirstRule, this.newLastRule, this.fts, index);
                hasChanged = true;
            }
        }

        private void firstColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The color is stored as a string, and the first stroke's index is then reinterpolated
            // for the middle rules.
            string color = Conversion.ColorToString(firstColorComboBox.Color);
            firstSymbolization.Color = color;
            SymbolizationChanged();
        }

        private void lastColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string color = Conversion.ColorToString(lastColorComboBox.Color);
            this.lastSymbolization.Color = color;
            SymbolizationChanged();
        }

        private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            LengthUnit unit = this.unitComboBox.SelectedItem;
            // Only an actual unit change converts anything; selecting the same unit again does
            // nothing.
            if (unit != firstSymbolization.Unit)
            {
                double weight;
                if (double.TryParse(
                    firstSymbolization.Thickness,
                    NumberStyles.Float,
                    NumberFormatInfo.InvariantInfo,
                    out weight))
                {
                    // Thickness goes through meters, from the old unit to meters and then to the
                    // new unit. After a switch to device units, a value above 0.01 meters is set
                    // to 0 instead: 0.5 m becomes 0, while 0.005 m is converted.
                    weight = LengthConversion.UnitToMeters(firstSymbolization.Unit, weight);
                    if (this.sizeContextChangedToDeviceUnits && weight > 0.01)
                    {
                        weight = 0;
                    }
                    else
                    {
                        weight = LengthConversion.MetersToUnit(unit, weight);
                    }
                    firstSymbolization.Thickness = weight.ToString(NumberFormatInfo.InvariantInfo);
                    firstLineWeightComboBox.Unit = unit;
                    firstLineWeightComboBox.LineWeight = weight;
                }
                // Same conversion for the last stroke; a thickness that fails to parse stays as it
                // is while the unit below still changes.
                if (double.TryParse(
                    lastSymbolization.Thickness, 
                    NumberStyles.Float, 
                    NumberFormatInfo.InvariantInfo, 
                    out weight))
                {
                    weight = LengthConversion.UnitToMeters(lastSymbolization.Unit, weight);

                    if (this.sizeContextChangedToDeviceUnits && weight > 0.01)
                    {
                        weight = 0;
                    }
                    else
                    {
                        weight = LengthConversion.MetersToUnit(unit, weight);
                    }                        
                    lastSymbolization.Thickness = weight.ToString(NumberFormatInfo.InvariantInfo);
                    lastLineWeightComboBox.Unit = unit;
                    lastLineWeightComboBox.LineWeight = weight;
                }
                // Units are assigned only after both conversions, because UnitToMeters reads each
                // stroke's old unit.
                firstSymbolization.Unit = unit;
                lastSymbolization.Unit = unit;
                hasChanged = true;
            }
        }

        
        private void firstLineWeightComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored as an invariant-culture string, matching the invariant parsing in UpdateUI
            // and the unit handler.
            string weight = firstLineWeightComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
            firstSymbolization.Thickness = weight;
            SymbolizationChanged();
        }

        private void lastLineWeightComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string weight = lastLineWeightComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
            lastSymbolization.Thickness = weight;
            SymbolizationChanged();
        }

        private void styleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // One line style goes on both ends, so every interpolated rule shares it.
            firstSymbolization.LineStyle = styleComboBox.Style;
            lastSymbolization.LineStyle = styleComboBox.Style;
            SymbolizationChanged();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (hasChanged)
            {
                // Only the first and last rules are written back, and as clones, so the caller's
                // rules share no Stroke objects with fts; the interpolated middle rules stay in
                // the working copy.
                this.oldFirstRule.LineSymbolization2Ds.Clear();
                foreach (Stroke stroke in this.newFirstRule.LineSymbolization2Ds)
                {
                    this.oldFirstRule.LineSymbolization2Ds.Add(stroke.Clone() as Stroke);
                }

                this.oldLastRule.LineSymbolization2Ds.Clear();
                foreach (Stroke stroke in this.newLastRule.LineSymbolization2Ds)
                {
                    this.oldLastRule.LineSymbolization2Ds.Add(stroke.Clone() as Stroke);
                }
            }
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The caller's rules were never modified, so closing discards all edits.
            this.Close();
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Every rule is cut to one default stroke. The clear and add on the first rule raise
            // SymbolizationCollectionChanged, which also re-enables the style panel.
            foreach (LineRule rule in this.fts.LineRules)
            {
                rule.LineSymbolization2Ds.Clear();
                rule.LineSymbolization2Ds.Add(DefaultSymbolizations.DefaultStroke());
            }
            // The old stroke references point at removed strokes, so they are read again from
            // index 0 before the controls are refreshed.
            this.firstSymbolization = this.newFirstRule.LineSymbolization2Ds[0];
            this.lastSymbolization = this.newLastRule.LineSymbolization2Ds[0];
            this.UpdateUI();
            this.hasChanged = true;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            if (this.selectionChanged)
            {
                Stroke symbolization = this.ruleCollectionEditor.SelectedSymbolization;
                // The selected stroke is found by position in the first rule, and the same
                // position is used in the last rule. This relies on every rule keeping parallel
                // stroke lists.
                int index = this.fts.LineRules[0].LineSymbolization2Ds.IndexOf(symbolization);
                this.firstSymbolization = this.newFirstRule.LineSymbolization2Ds[index];
                this.lastSymbolization = this.newLastRule.LineSymbolization2Ds[index];
                this.UpdateUI();
                // Cleared after handling, so each selection is applied only once.
                this.selectionChanged = false;
            }
        }

        private void comboBoxSizeContext_SelectedIndexChanged(object sender, EventArgs e)
        {
            SizeContext sizeContext =
                this.comboBoxSizeContext.SelectedIndex == 0 ?
                SizeContext.MapUnits :
                SizeContext.DeviceUnits;

            if (this.firstSymbolization.SizeContext != sizeContext)
            {
                // Only a map-to-device switch sets the flag that the unit handler checks.
                if (this.firstSymbolization.SizeContext == SizeContext.MapUnits &&
                    sizeContext == SizeContext.DeviceUnits)
                {
                    // Unpleasant but necessary hack.
                    this.sizeContextChangedToDeviceUnits = true;
                }
                // Both ends and the unit box take the new context; thickness values change only
                // later, when the unit selection changes.
                this.firstSymbolization.SizeContext = sizeContext;
                this.lastSymbolization.SizeContext = sizeContext;
                this.unitComboBox.SizeContext = sizeContext;
            }
        }
    }
}
