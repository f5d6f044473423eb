using System;
using System.Drawing;
using System.Globalization;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using Autodesk.Gis.Utility;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// Form for editing the display properties of an AreaRule.
    /// </summary>
    public class ThemeAreaEditor : System.Windows.Forms.Form
    {
        private const string SOLID = "Solid";
        private ColorComboBox borderColorComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox borderThicknessComboBox;
        private ColorComboBox fillForegroundColorComboBox;
        private ColorComboBox fillBackgroundColorComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.FillPatternComboBox fillPatternComboBox;
        private System.Windows.Forms.Label borderColorLabel;
        private System.Windows.Forms.Label borderPatternLabel;
        private System.Windows.Forms.Label borderThicknessLabel;
        private System.Windows.Forms.Label fillBackgroundLabel;
        private System.Windows.Forms.Label fillForegroundLabel;
        private System.Windows.Forms.Label fillPatternLabel;
        private StudioCaptionBar styleCaptionBar;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox borderPatternComboBox;
        private System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label thicknessArrowLabel;
        private System.Windows.Forms.Label borderColorArrowLabel;
        private ColorComboBox lastBorderColorComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox lastBorderThicknessComboBox;
        private ColorComboBox lastFillForegroundColorComboBox;
        private ColorComboBox lastFillBackgroundColorComboBox;
        private System.Windows.Forms.Label foregroundColorArrowLabel;
        private System.Windows.Forms.Label backgroundColorArrowLabel;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitComboBox;
        private System.Windows.Forms.Label unitsLabel;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Panel previewPanel;
        private SymbolizationPreview ftsPreview;
        private StudioCaptionBar previewCaptionBar;
        private System.Windows.Forms.Panel lastPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Panel panelFill;
        private System.Windows.Forms.Panel panelBorderTitle;
        private System.Windows.Forms.Panel panelBorder;
        private System.Windows.Forms.Panel panelTransparency;
        private System.Windows.Forms.Panel panelBackground;

        //Listed rules
        private AreaTypeStyle fts;
        private AreaRule oldFirstRule;
        private AreaRule oldLastRule;
        private AreaRule newFirstRule;
        private AreaRule newLastRule;
        private int numRules;

        //Symbolizations
        private AreaSymbolizationFill firstSymbolization;
        private AreaSymbolizationFill lastSymbolization;

        private Fill firstFill;
        private Stroke firstEdge;
        private Fill lastFill;
        private Stroke lastEdge;

        private bool hasChanged;
        private int transparency;
        private Autodesk.Gis.Forms.CaptionBar captionBarBorder;
        private Autodesk.Gis.Forms.CaptionBar captionBarFill;
        private System.Windows.Forms.Label labelFillTo;
        private System.Windows.Forms.Label labelFillFrom;
        private System.Windows.Forms.Label labelMaxTransparency;
        private System.Windows.Forms.Label labelMinTransparency;
        private System.Windows.Forms.TrackBar trackBarTransparency;
        private System.Windows.Forms.TextBox textBoxTransparency;
        private System.Windows.Forms.Label labelTransparency;
        private System.Windows.Forms.Label labelBorderTo;
        private System.Windows.Forms.Label labelBorderFrom;
        private System.Windows.Forms.ComboBox comboBoxSizeContext;
        private System.Windows.Forms.Label labelSizeContext;
        private bool sizeContextChangedToDeviceUnits;

        /// <summary>
        /// Initializes a new instance of the ThemeAreaEditor class.
        /// </summary>
        public ThemeAreaEditor()
        {
            //Required for Windows Form Designer support
            InitializeComponent();

            this.unitComboBox.SizeContext = SizeContext.DeviceUnits;

            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

            comboBoxSizeContext.Items.AddRange(new object[]{
                EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)});

            this.fts = new Autodesk.Gis.ObjectModels.LayerDefinition.AreaTypeStyle();
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        /// <summary>
        /// Sets the first and last rules. These get copied; the originals are only
        /// updated when the dialog is confirmed with OK.
        /// </summary>
        /// <param name="firstRule">The smallest-scale rule to show.</param>
        /// <param name="lastRule">The largest-scale rule to show.</param>
        /// <param name="numRules">The number of rules that will be interpolated between.</param>
        public void SetRules(AreaRule firstRule, AreaRule lastRule, int numRules)
        {
            this.oldFirstRule = firstRule;
            this.oldLastRule = lastRule;
            this.newFirstRule = this.oldFirstRule.Clone() as AreaRule;
            this.newLastRule = this.oldLastRule.Clone() as AreaRule;
            this.numRules = numRules;
            this.hasChanged = false;

            this.fts.AreaRules.Clear();
            for (int i = 0; i < this.numRules; i++)
            {
                this.fts.AreaRules.Add(this.newFirstRule.Clone() as AreaRule);
            }

            this.firstSymbolization = this.newFirstRule.AreaSymbolization2D;
            this.lastSymbolization = this.newLastRule.AreaSymbolization2D;
            
            //Create pseudo-rules to operate on, which skips over the
            //extra level of tree structure.
            if (this.firstSymbolization.Fill == null)
            {
                this.firstFill = new Fill();
                this.lastFill = new Fill();
            }
            else
            {
                this.firstFill = this.firstSymbolization.Fill;
                this.lastFill = this.lastSymbolization.Fill;
            }

            if (this.firstSymbolization.Stroke == null)
            {
                this.firstEdge = new Stroke();
                this.lastEdge = new Stroke();
            }
            else
            {
                this.firstEdge = this.firstSymbolization.Stroke;
                this.lastEdge = this.lastSymbolization.Stroke;
            }

            Color color = Conversion.StringToColor(this.firstFill.ForegroundColor);
            int minTransparency = color.A;

            this.transparency = (int)Math.Round(((255 - minTransparency) * 100) / (double)255);

            this.UpdateUI();

            RuleInterpolator.InterpolateAreaSymbolization(firstRule, lastRule, fts);
            this.ftsPreview.Object = fts;
        }

        /// <summary>
        /// Updates the UI based on the current symbolization.
        /// </summary>
        private void UpdateUI()
        {
            this.captionBarFill.Checked = (this.firstSymbolization.Fill != null) ? true : false;
            
            this.fillForegroundColorComboBox.Color = Color.FromArgb(255, Conversion.StringToColor(this.firstFill.ForegroundColor));
            this.lastFillForegroundColorComboBox.Color = Color.FromArgb(255, Conversion.StringToColor(this.lastFill.ForegroundColor));
            this.fillPatternComboBox.Pattern = this.firstFill.FillPattern;
            this.panelTransparency.Enabled = this.firstFill.FillPattern == SOLID;
            this.trackBarTransparency.Value = this.transparency;
            this.textBoxTransparency.Text = this.transparency.ToString();

            this.panelBackground.Enabled = this.firstFill.FillPattern != SOLID;
            this.fillBackgroundColorComboBox.Color = Conversion.StringToColor(this.firstFill.BackgroundColor);
            this.lastFillBackgroundColorComboBox.Color = Conversion.StringToColor(this.lastFill.BackgroundColor);


            this.captionBarBorder.Checked = (this.firstSymbolization.Stroke != null) ? true : false;

            this.borderColorComboBox.Color = Conversion.StringToColor(this.firstEdge.Color);
            this.lastBorderColorComboBox.Color = Conversion.StringToColor(this.lastEdge.Color);

            this.unitComboBox.SelectedItem = this.firstEdge.Unit;
            this.borderThicknessComboBox.Unit = this.firstEdge.Unit;
            this.lastBorderThicknessComboBox.Unit = this.lastEdge.Unit;
            double weight;
            if (Double.TryParse(this.firstEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out weight))
            {
                this.borderThicknessComboBox.LineWeight = weight;
            }
            if (Double.TryParse(this.lastEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out weight))
            {
                this.lastBorderThicknessComboBox.LineWeight = weight;
            }
            this.borderPatternComboBox.Style = this.firstEdge.LineStyle;

            this.comboBoxSizeContext.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeAreaEditor));
            this.borderColorLabel = new System.Windows.Forms.Label();
            this.borderPatternLabel = new System.Windows.Forms.Label();
            this.borderThicknessLabel = new System.Windows.Forms.Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.captionBarFill = new Autodesk.Gis.Forms.CaptionBar();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.backgroundColorArrowLabel = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.foregroundColorArrowLabel = new System.Windows.Forms.Label();
            this.thicknessArrowLabel = new System.Windows.Forms.Label();
            this.borderColorArrowLabel = new System.Windows.Forms.Label();
            this.labelFillTo = new System.Windows.Forms.Label();
            this.labelFillFrom = new System.Windows.Forms.Label();
            this.fillPatternLabel = new System.Windows.Forms.Label();
            this.fillBackgroundLabel = new System.Windows.Forms.Label();
            this.fillForegroundLabel = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.panelFill = new System.Windows.Forms.Panel();
            this.panelTransparency = new System.Windows.Forms.Panel();
            this.textBoxTransparency = new System.Windows.Forms.TextBox();
            this.labelMaxTransparency = new System.Windows.Forms.Label();
            this.labelMinTransparency = new System.Windows.Forms.Label();
            this.trackBarTransparency = new System.Windows.Forms.TrackBar();
            this.labelTransparency = new System.Windows.Forms.Label();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.panelBorderTitle = new System.Windows.Forms.Panel();
            this.captionBarBorder = new Autodesk.Gis.Forms.CaptionBar();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.labelBorderTo = new System.Windows.Forms.Label();
            this.labelBorderFrom = new System.Windows.Forms.Label();
            this.labelSizeContext = new System.Windows.Forms.Label();
            this.comboBoxSizeContext = new System.Windows.Forms.ComboBox();
            this.ftsPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.borderThicknessComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.lastBorderThicknessComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.borderColorComboBox = new ColorComboBox();
            this.lastBorderColorComboBox = new ColorComboBox();
            this.styleCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.lastFillBackgroundColorComboBox = new ColorComboBox();
            this.lastFillForegroundColorComboBox = new ColorComboBox();
            this.borderPatternComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox();
            this.fillPatternComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.FillPatternComboBox();
            this.fillBackgroundColorComboBox = new ColorComboBox();
            this.fillForegroundColorComboBox = new ColorComboBox();
            this.panelTitle.SuspendLayout();
            this.previewPanel.SuspendLayout();
            this.lastPanel.SuspendLayout();
            this.panelFill.SuspendLayout();
            this.panelTransparency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTransparency)).BeginInit();
            this.panelBackground.SuspendLayout();
            this.panelBorderTitle.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderColorLabel
            // 
            resources.ApplyResources(this.borderColorLabel, "borderColorLabel");
            this.borderColorLabel.Name = "borderColorLabel";
            this.helpProvider.SetShowHelp(this.borderColorLabel, ((bool)(resources.GetObject("borderColorLabel.ShowHelp"))));
            // 
            // borderPatternLabel
            // 
            resources.ApplyResources(this.borderPatternLabel, "borderPatternLabel");
            this.borderPatternLabel.Name = "borderPatternLabel";
            this.helpProvider.SetShowHelp(this.borderPatternLabel, ((bool)(resources.GetObject("borderPatternLabel.ShowHelp"))));
            // 
            // borderThicknessLabel
            // 
            resources.ApplyResources(this.borderThicknessLabel, "borderThicknessLabel");
            this.borderThicknessLabel.Name = "borderThicknessLabel";
            this.helpProvider.SetShowHelp(this.borderThicknessLabel, ((bool)(resources.GetObject("borderThicknessLabel.ShowHelp"))));
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.captionBarFill);
            this.panelTitle.Controls.Add(this.styleCaptionBar);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            this.helpProvider.SetShowHelp(this.panelTitle, ((bool)(resources.GetObject("panelTitle.ShowHelp"))));
            this.panelTitle.TabStop = true;
            // 
            // captionBarFill
            // 
            resources.ApplyResources(this.captionBarFill, "captionBarFill");
            this.captionBarFill.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarFill.CheckBoxVisible = true;
            this.captionBarFill.Checked = true;
            this.captionBarFill.HelpKeyword = "";
            this.captionBarFill.HelpNamespace = null;
            this.captionBarFill.Name = "captionBarFill";
            this.helpProvider.SetShowHelp(this.captionBarFill, ((bool)(resources.GetObject("captionBarFill.ShowHelp"))));
            this.captionBarFill.TabStop = false;
            this.captionBarFill.CheckedChanged += new System.EventHandler(this.captionBarFill_CheckedChanged);
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
            // 
            // backgroundColorArrowLabel
            // 
            resources.ApplyResources(this.backgroundColorArrowLabel, "backgroundColorArrowLabel");
            this.backgroundColorArrowLabel.ImageList = this.imageList;
            this.backgroundColorArrowLabel.Name = "backgroundColorArrowLabel";
            this.helpProvider.SetShowHelp(this.backgroundColorArrowLabel, ((bool)(resources.GetObject("backgroundColorArrowLabel.ShowHelp"))));
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "arrowr_theme.gif");
            // 
            // foregroundColorArrowLabel
            // 
            resources.ApplyResources(this.foregroundColorArrowLabel, "foregroundColorArrowLabel");
            this.foregroundColorArrowLabel.ImageList = this.imageList;
            this.foregroundColorArrowLabel.Name = "foregroundColorArrowLabel";
            this.helpProvider.SetShowHelp(this.foregroundColorArrowLabel, ((bool)(resources.GetObject("foregroundColorArrowLabel.ShowHelp"))));
            // 
            // thicknessArrowLabel
            // 
            resources.ApplyResources(this.thicknessArrowLabel, "thicknessArrowLabel");
            this.thicknessArrowLabel.ImageList = this.imageList;
            this.thicknessArrowLabel.Name = "thicknessArrowLabel";
            this.helpProvider.SetShowHelp(this.thicknessArrowLabel, ((bool)(resources.GetObject("thicknessArrowLabel.ShowHelp"))));
            // 
            // borderColorArrowLabel
            // 
            resources.ApplyResources(this.borderColorArrowLabel, "borderColorArrowLabel");
            this.borderColorArrowLabel.ImageList = this.imageList;
            this.borderColorArrowLabel.Name = "borderColorArrowLabel";
            this.helpProvider.SetShowHelp(this.borderColorArrowLabel, ((bool)(resources.GetObject("borderColorArrowLabel.ShowHelp"))));
            // 
            // labelFillTo
            // 
            resources.ApplyResources(this.labelFillTo, "labelFillTo");
            this.labelFillTo.Name = "labelFillTo";
            this.helpProvider.SetShowHelp(this.labelFillTo, ((bool)(resources.GetObject("labelFillTo.ShowHelp"))));
            // 
            // labelFillFrom
            // 
            resources.ApplyResources(this.labelFillFrom, "labelFillFrom");
            this.labelFillFrom.Name = "labelFillFrom";
            this.helpProvider.SetShowHelp(this.labelFillFrom, ((bool)(resources.GetObject("labelFillFrom.ShowHelp"))));
            // 
            // fillPatternLabel
            // 
            resources.ApplyResources(this.fillPatternLabel, "fillPatternLabel");
            this.fillPatternLabel.Name = "fillPatternLabel";
            this.helpProvider.SetShowHelp(this.fillPatternLabel, ((bool)(resources.GetObject("fillPatternLabel.ShowHelp"))));
            // 
            // fillBackgroundLabel
            // 
            resources.ApplyResources(this.fillBackgroundLabel, "fillBackgroundLabel");
            this.fillBackgroundLabel.Name = "fillBackgroundLabel";
            this.helpProvider.SetShowHelp(this.fillBackgroundLabel, ((bool)(resources.GetObject("fillBackgroundLabel.ShowHelp"))));
            // 
            // fillForegroundLabel
            // 
            resources.ApplyResources(this.fillForegroundLabel, "fillForegroundLabel");
            this.fillForegroundLabel.Name = "fillForegroundLabel";
            this.helpProvider.SetShowHelp(this.fillForegroundLabel, ((bool)(resources.GetObject("fillForegroundLabel.ShowHelp"))));
            // 
            // previewPanel
            // 
            this.previewPanel.Controls.Add(this.ftsPreview);
            this.previewPanel.Controls.Add(this.previewCaptionBar);
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Name = "previewPanel";
            this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            this.previewPanel.TabStop = true;
            // 
            // lastPanel
            // 
            this.lastPanel.Controls.Add(this.cancelButton);
            this.lastPanel.Controls.Add(this.buttonReset);
            this.lastPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.lastPanel, "lastPanel");
            this.lastPanel.Name = "lastPanel";
            this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
            this.lastPanel.TabStop = true;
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
            // panelFill
            // 
            this.panelFill.Controls.Add(this.panelTransparency);
            this.panelFill.Controls.Add(this.panelBackground);
            this.panelFill.Controls.Add(this.fillPatternLabel);
            this.panelFill.Controls.Add(this.fillPatternComboBox);
            this.panelFill.Controls.Add(this.labelFillTo);
            this.panelFill.Controls.Add(this.labelFillFrom);
            this.panelFill.Controls.Add(this.lastFillForegroundColorComboBox);
            this.panelFill.Controls.Add(this.foregroundColorArrowLabel);
            this.panelFill.Controls.Add(this.fillForegroundLabel);
            this.panelFill.Controls.Add(this.fillForegroundColorComboBox);
            resources.ApplyResources(this.panelFill, "panelFill");
            this.panelFill.Name = "panelFill";
            this.helpProvider.SetShowHelp(this.panelFill, ((bool)(resources.GetObject("panelFill.ShowHelp"))));
            // 
            // panelTransparency
            // 
            resources.ApplyResources(this.panelTransparency, "panelTransparency");
            this.panelTransparency.Controls.Add(this.textBoxTransparency);
            this.panelTransparency.Controls.Add(this.labelMaxTransparency);
            this.panelTransparency.Controls.Add(this.labelMinTransparency);
            this.panelTransparency.Controls.Add(this.trackBarTransparency);
            this.panelTransparency.Controls.Add(this.labelTransparency);
            this.panelTransparency.Name = "panelTransparency";
            this.helpProvider.SetShowHelp(this.panelTransparency, ((bool)(resources.GetObject("panelTransparency.ShowHelp"))));
            // 
            // textBoxTransparency
            // 
            this.textBoxTransparency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxTransparency, "textBoxTransparency");
            this.textBoxTransparency.Name = "textBoxTransparency";
            this.helpProvider.SetShowHelp(this.textBoxTransparency, ((bool)(resources.GetObject("textBoxTransparency.ShowHelp"))));
            this.textBoxTransparency.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTransparency_Validating);
            // 
            // labelMaxTransparency
            // 
            resources.ApplyResources(this.labelMaxTransparency, "labelMaxTransparency");
            this.labelMaxTransparency.Name = "labelMaxTransparency";
            this.helpProvider.SetShowHelp(this.labelMaxTransparency, ((bool)(resources.GetObject("labelMaxTransparency.ShowHelp"))));
            // 
            // labelMinTransparency
            // 
            resources.ApplyResources(this.labelMinTransparency, "labelMinTransparency");
            this.labelMinTransparency.Name = "labelMinTransparency";
            this.helpProvider.SetShowHelp(this.labelMinTransparency, ((bool)(resources.GetObject("labelMinTransparency.ShowHelp"))));
            // 
            // trackBarTransparency
            // 
            resources.ApplyResources(this.trackBarTransparency, "trackBarTransparency");
            this.trackBarTransparency.Maximum = 100;
            this.trackBarTransparency.Name = "trackBarTransparency";
            this.helpProvider.SetShowHelp(this.trackBarTransparency, ((bool)(resources.GetObject("trackBarTransparency.ShowHelp"))));
            this.trackBarTransparency.TickFrequency = 25;
            this.trackBarTransparency.Scroll += new System.EventHandler(this.trackBarTransparency_Scroll);
            // 
            // labelTransparency
            // 
            resources.ApplyResources(this.labelTransparency, "labelTransparency");
            this.labelTransparency.Name = "labelTransparency";
            this.helpProvider.SetShowHelp(this.labelTransparency, ((bool)(resources.GetObject("labelTransparency.ShowHelp"))));
            // 
            // panelBackground
            // 
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.Controls.Add(this.lastFillBackgroundColorComboBox);
            this.panelBackground.Controls.Add(this.fillBackgroundColorComboBox);
            this.panelBackground.Controls.Add(this.backgroundColorArrowLabel);
            this.panelBackground.Controls.Add(this.fillBackgroundLabel);
            this.panelBackground.Name = "panelBackground";
            this.helpProvider.SetShowHelp(this.panelBackground, ((bool)(resources.GetObject("panelBackground.ShowHelp"))));
            // 
            // panelBorderTitle
            // 
            this.panelBorderTitle.Controls.Add(this.captionBarBorder);
            resources.ApplyResources(this.panelBorderTitle, "panelBorderTitle");
            this.panelBorderTitle.Name = "panelBorderTitle";
            this.helpProvider.SetShowHelp(this.panelBorderTitle, ((bool)(resources.GetObject("panelBorderTitle.ShowHelp"))));
            // 
            // captionBarBorder
            // 
            resources.ApplyResources(this.captionBarBorder, "captionBarBorder");
            this.captionBarBorder.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarBorder.CheckBoxVisible = true;
            this.captionBarBorder.Checked = true;
            this.captionBarBorder.HelpNamespace = null;
            this.captionBarBorder.Name = "captionBarBorder";
            this.helpProvider.SetShowHelp(this.captionBarBorder, ((bool)(resources.GetObject("captionBarBorder.ShowHelp"))));
            this.captionBarBorder.CheckedChanged += new System.EventHandler(this.captionBarBorder_CheckedChanged);
            // 
            // panelBorder
            // 
            this.panelBorder.Controls.Add(this.comboBoxSizeContext);
            this.panelBorder.Controls.Add(this.labelSizeContext);
            this.panelBorder.Controls.Add(this.labelBorderTo);
            this.panelBorder.Controls.Add(this.labelBorderFrom);
            this.panelBorder.Controls.Add(this.unitComboBox);
            this.panelBorder.Controls.Add(this.unitsLabel);
            this.panelBorder.Controls.Add(this.borderThicknessComboBox);
            this.panelBorder.Controls.Add(this.lastBorderThicknessComboBox);
            this.panelBorder.Controls.Add(this.borderColorComboBox);
            this.panelBorder.Controls.Add(this.lastBorderColorComboBox);
            this.panelBorder.Controls.Add(this.thicknessArrowLabel);
            this.panelBorder.Controls.Add(this.borderColorArrowLabel);
            this.panelBorder.Controls.Add(this.borderThicknessLabel);
            this.panelBorder.Controls.Add(this.borderPatternComboBox);
            this.panelBorder.Controls.Add(this.borderColorLabel);
            this.panelBorder.Controls.Add(this.borderPatternLabel);
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.Name = "panelBorder";
            this.helpProvider.SetShowHelp(this.panelBorder, ((bool)(resources.GetObject("panelBorder.ShowHelp"))));
            // 
            // labelBorderTo
            // 
            resources.ApplyResources(this.labelBorderTo, "labelBorderTo");
            this.labelBorderTo.Name = "labelBorderTo";
            this.helpProvider.SetShowHelp(this.labelBorderTo, ((bool)(resources.GetObject("labelBorderTo.ShowHelp"))));
            // 
            // labelBorderFrom
            // 
            resources.ApplyResources(this.labelBorderFrom, "labelBorderFrom");
            this.labelBorderFrom.Name = "labelBorderFrom";
            this.helpProvider.SetShowHelp(this.labelBorderFrom, ((bool)(resources.GetObject("labelBorderFrom.ShowHelp"))));
            // 
            // labelSizeContext
            // 
            resources.ApplyResources(this.labelSizeContext, "labelSizeContext");
            this.labelSizeContext.Name = "labelSizeContext";
            this.helpProvider.SetShowHelp(this.labelSizeContext, ((bool)(resources.GetObject("labelSizeContext.ShowHelp"))));
            // 
            // comboBoxSizeContext
            // 
            this.comboBoxSizeContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSizeContext.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSizeContext, "comboBoxSizeContext");
            this.comboBoxSizeContext.Name = "comboBoxSizeContext";
            this.helpProvider.SetShowHelp(this.comboBoxSizeContext, ((bool)(resources.GetObject("comboBoxSizeContext.ShowHelp"))));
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
            this.previewCaptionBar.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // unitComboBox
            // 
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
            this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitComboBox.Tooltip = "";
            this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
            // 
            // borderThicknessComboBox
            // 
            resources.ApplyResources(this.borderThicknessComboBox, "borderThicknessComboBox");
            this.borderThicknessComboBox.LineWeight = 1;
            this.borderThicknessComboBox.Name = "borderThicknessComboBox";
            this.helpProvider.SetShowHelp(this.borderThicknessComboBox, ((bool)(resources.GetObject("borderThicknessComboBox.ShowHelp"))));
            this.borderThicknessComboBox.Tooltip = "";
            this.borderThicknessComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            this.borderThicknessComboBox.SelectedIndexChanged += new System.EventHandler(this.firstBorderThicknessComboBox_SelectedIndexChanged);
            // 
            // lastBorderThicknessComboBox
            // 
            resources.ApplyResources(this.lastBorderThicknessComboBox, "lastBorderThicknessComboBox");
            this.lastBorderThicknessComboBox.LineWeight = 1;
            this.lastBorderThicknessComboBox.Name = "lastBorderThicknessComboBox";
            this.helpProvider.SetShowHelp(this.lastBorderThicknessComboBox, ((bool)(resources.GetObject("lastBorderThicknessComboBox.ShowHelp"))));
            this.lastBorderThicknessComboBox.Tooltip = "";
            this.lastBorderThicknessComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            this.lastBorderThicknessComboBox.SelectedIndexChanged += new System.EventHandler(this.lastBorderThicknessComboBox_SelectedIndexChanged);
            // 
            // borderColorComboBox
            // 
            resources.ApplyResources(this.borderColorComboBox, "borderColorComboBox");
            this.borderColorComboBox.Color = System.Drawing.Color.Empty;
            this.borderColorComboBox.Name = "borderColorComboBox";
            this.borderColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.borderColorComboBox, ((bool)(resources.GetObject("borderColorComboBox.ShowHelp"))));
            this.borderColorComboBox.ShowTransparent = false;
            this.borderColorComboBox.Tooltip = "";
            this.borderColorComboBox.SelectedIndexChanged += new System.EventHandler(this.firstBorderColorComboBox_SelectedIndexChanged);
            // 
            // lastBorderColorComboBox
            // 
            resources.ApplyResources(this.lastBorderColorComboBox, "lastBorderColorComboBox");
            this.lastBorderColorComboBox.Color = System.Drawing.Color.Empty;
            this.lastBorderColorComboBox.Name = "lastBorderColorComboBox";
            this.lastBorderColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.lastBorderColorComboBox, ((bool)(resources.GetObject("lastBorderColorComboBox.ShowHelp"))));
            this.lastBorderColorComboBox.ShowTransparent = false;
            this.lastBorderColorComboBox.Tooltip = "";
            this.lastBorderColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastBorderColorComboBox_SelectedIndexChanged);
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemeAreaEditor.htm";
            this.styleCaptionBar.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            this.styleCaptionBar.TabStop = false;
            // 
            // lastFillBackgroundColorComboBox
            // 
            resources.ApplyResources(this.lastFillBackgroundColorComboBox, "lastFillBackgroundColorComboBox");
            this.lastFillBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.lastFillBackgroundColorComboBox.Name = "lastFillBackgroundColorComboBox";
            this.lastFillBackgroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.lastFillBackgroundColorComboBox, ((bool)(resources.GetObject("lastFillBackgroundColorComboBox.ShowHelp"))));
            this.lastFillBackgroundColorComboBox.ShowTransparent = true;
            this.lastFillBackgroundColorComboBox.Tooltip = "";
            this.lastFillBackgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastFillBackgroundColorComboBox_SelectedIndexChanged);
            // 
            // lastFillForegroundColorComboBox
            // 
            resources.ApplyResources(this.lastFillForegroundColorComboBox, "lastFillForegroundColorComboBox");
            this.lastFillForegroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.lastFillForegroundColorComboBox.Name = "lastFillForegroundColorComboBox";
            this.lastFillForegroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.lastFillForegroundColorComboBox, ((bool)(resources.GetObject("lastFillForegroundColorComboBox.ShowHelp"))));
            this.lastFillForegroundColorComboBox.ShowTransparent = true;
            this.lastFillForegroundColorComboBox.Tooltip = "";
            this.lastFillForegroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastFillForegroundColorComboBox_SelectedIndexChanged);
            // 
            // borderPatternComboBox
            // 
            resources.ApplyResources(this.borderPatternComboBox, "borderPatternComboBox");
            this.borderPatternComboBox.Name = "borderPatternComboBox";
            this.helpProvider.SetShowHelp(this.borderPatternComboBox, ((bool)(resources.GetObject("borderPatternComboBox.ShowHelp"))));
            this.borderPatternComboBox.Style = "";
            this.borderPatternComboBox.SelectedIndexChanged += new System.EventHandler(this.borderPatternComboBox_SelectedIndexChanged);
            // 
            // fillPatternComboBox
            // 
            resources.ApplyResources(this.fillPatternComboBox, "fillPatternComboBox");
            this.fillPatternComboBox.Name = "fillPatternComboBox";
            this.fillPatternComboBox.Pattern = "";
            this.helpProvider.SetShowHelp(this.fillPatternComboBox, ((bool)(resources.GetObject("fillPatternComboBox.ShowHelp"))));
            this.fillPatternComboBox.SelectedIndexChanged += new System.EventHandler(this.fillPatternComboBox_SelectedIndexChanged);
            // 
            // fillBackgroundColorComboBox
            // 
            resources.ApplyResources(this.fillBackgroundColorComboBox, "fillBackgroundColorComboBox");
            this.fillBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.fillBackgroundColorComboBox.Name = "fillBackgroundColorComboBox";
            this.fillBackgroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.fillBackgroundColorComboBox, ((bool)(resources.GetObject("fillBackgroundColorComboBox.ShowHelp"))));
            this.fillBackgroundColorComboBox.ShowTransparent = true;
            this.fillBackgroundColorComboBox.Tooltip = "";
            this.fillBackgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.firstFillBackgroundColorComboBox_SelectedIndexChanged);
            // 
            // fillForegroundColorComboBox
            // 
            resources.ApplyResources(this.fillForegroundColorComboBox, "fillForegroundColorComboBox");
            this.fillForegroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.fillForegroundColorComboBox.Name = "fillForegroundColorComboBox";
            this.fillForegroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.fillForegroundColorComboBox, ((bool)(resources.GetObject("fillForegroundColorComboBox.ShowHelp"))));
            this.fillForegroundColorComboBox.ShowTransparent = true;
            this.fillForegroundColorComboBox.Tooltip = "";
            this.fillForegroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.firstFillForegroundColorComboBox_SelectedIndexChanged);
            // 
            // ThemeAreaEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.lastPanel);
            this.Controls.Add(this.previewPanel);
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this.panelBorderTitle);
            this.Controls.Add(this.panelFill);
            this.Controls.Add(this.panelTitle);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemeAreaEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelTitle.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.panelFill.ResumeLayout(false);
            this.panelTransparency.ResumeLayout(false);
            this.panelTransparency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTransparency)).EndInit();
            this.panelBackground.ResumeLayout(false);
            this.panelBorderTitle.ResumeLayout(false);
            this.panelBorder.ResumeLayout(false);
            this.panelBorder.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Updates the displayed symbolization.
        /// </summary>
        private void SymbolizationChanged()
        {
            RuleInterpolator.InterpolateAreaSymbolization(newFirstRule, newLastRule, fts);
            hasChanged = true;
        }

        private void firstBorderColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(this.borderColorComboBox.Color);

            this.firstSymbolization.Stroke.Color = color;

            SymbolizationChanged();
        }

        private void lastBorderColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(this.lastBorderColorComboBox.Color);

            this.lastSymbolization.Stroke.Color = color;

            SymbolizationChanged();
        }

        private void borderPatternComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.firstSymbolization.Stroke.LineStyle = this.borderPatternComboBox.Style;
            this.lastSymbolization.Stroke.LineStyle = this.borderPatternComboBox.Style;

            SymbolizationChanged();
        }

        private void unitComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            LengthUnit newUnit = this.unitComboBox.SelectedItem;
            LengthUnit oldUnit = this.newFirstRule.AreaSymbolization2D.Stroke.Unit;
            if (newUnit != oldUnit)
            {
                double thickness;
                if (Double.TryParse(this.newFirstRule.AreaSymbolization2D.Stroke.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out thickness))
                {
                    thickness = LengthConversion.UnitToMeters(oldUnit, thickness);
                    if (this.sizeContextChangedToDeviceUnits && thickness > 0.01)
                    {
                        thickness = 0;
                    }
                    else
                    {
                        thickness = LengthConversion.MetersToUnit(newUnit, thickness);
                    }
                    this.newFirstRule.AreaSymbolization2D.Stroke.Thickness = thickness.ToString(NumberFormatInfo.InvariantInfo);

                    this.borderThicknessComboBox.Unit = newUnit;
                    this.borderThicknessComboBox.LineWeight = thickness;
                }
                if (Double.TryParse(this.newLastRule.AreaSymbolization2D.Stroke.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out thickness))
                {
                    thickness = LengthConversion.UnitToMeters(this.newLastRule.AreaSymbolization2D.Stroke.Unit, thickness);
                    if (this.sizeContextChangedToDeviceUnits && thickness > 0.01)
                    {
                        thickness = 0;
                    }
                    else
                    {
                        thickness = LengthConversion.MetersToUnit(newUnit, thickness);
                    }
                    this.newLastRule.AreaSymbolization2D.Stroke.Thickness = thickness.ToString(NumberFormatInfo.InvariantInfo);

                    this.lastBorderThicknessComboBox.Unit = newUnit;
                    this.lastBorderThicknessComboBox.LineWeight = thickness;
                }
                this.newFirstRule.AreaSymbolization2D.Stroke.Unit = newUnit;
                this.newLastRule.AreaSymbolization2D.Stroke.Unit = newUnit;

                SymbolizationChanged();
            }
        }

        private void firstBorderThicknessComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string lineWeight = this.borderThicknessComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);

            this.firstSymbolization.Stroke.Thickness = lineWeight;

            SymbolizationChanged();
        }

        private void lastBorderThicknessComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string lineWeight = this.lastBorderThicknessComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);

            this.lastSymbolization.Stroke.Thickness = lineWeight;

            SymbolizationChanged();
        }

        private void fillPatternComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.firstSymbolization.Fill.FillPattern = this.fillPatternComboBox.Pattern;
            this.lastSymbolization.Fill.FillPattern = this.fillPatternComboBox.Pattern;

            this.panelTransparency.Enabled = this.firstFill.FillPattern == SOLID;
            this.panelBackground.Enabled = this.firstFill.FillPattern != SOLID;

            this.UpdateFirstFillForegroundColor();
            this.UpdateLastFillForegroundColor();
            SymbolizationChanged();
        }

        private void firstFillForegroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.UpdateFirstFillForegroundColor();

            SymbolizationChanged();
        }

        private void lastFillForegroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.UpdateLastFillForegroundColor();

            SymbolizationChanged();
        }

        private void firstFillBackgroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(this.fillBackgroundColorComboBox.Color);

            this.firstSymbolization.Fill.BackgroundColor = color;

            Color tempColor = this.fillBackgroundColorComboBox.Color;
            if (tempColor.Equals(Color.Transparent))
            {
                this.lastFillBackgroundColorComboBox.Color = Color.Transparent;
            }
            else if (this.lastFillBackgroundColorComboBox.Color.Equals(Color.Transparent))
            {
                this.lastFillBackgroundColorComboBox.Color = this.fillBackgroundColorComboBox.Color;
            }

            SymbolizationChanged();
        }

        private void lastFillBackgroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(this.lastFillBackgroundColorComboBox.Color);

            this.lastSymbolization.Fill.BackgroundColor = color;

            Color tempColor = this.lastFillBackgroundColorComboBox.Color;
            if (tempColor.Equals(Color.Transparent))
            {
                this.fillBackgroundColorComboBox.Color = Color.Transparent;
            }
            else if (this.fillBackgroundColorComboBox.Color.Equals(Color.Transparent))
            {
                this.fillBackgroundColorComboBox.Color = this.lastFillBackgroundColorComboBox.Color;
            }
            SymbolizationChanged();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (this.hasChanged)
            {
                this.oldFirstRule.AreaSymbolization2D = newFirstRule.AreaSymbolization2D.Clone() as AreaSymbolizationFill;
                this.oldLastRule.AreaSymbolization2D = newLastRule.AreaSymbolization2D.Clone() as AreaSymbolizationFill;
            }
            this.Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            this.firstSymbolization = DefaultSymbolizations.DefaultAreaSymbolization();
            this.newFirstRule.AreaSymbolization2D = firstSymbolization;

            this.lastSymbolization = DefaultSymbolizations.DefaultAreaSymbolization();
            this.newLastRule.AreaSymbolization2D = lastSymbolization;

            this.firstFill = (this.firstSymbolization.Fill != null) ? this.firstSymbolization.Fill : new Fill();
            this.lastFill = (this.lastSymbolization.Fill != null) ? this.lastSymbolization.Fill : new Fill();
            this.firstEdge = (this.firstSymbolization.Stroke != null) ? this.firstSymbolization.Stroke : new Stroke();
            this.lastEdge = (this.lastSymbolization.Stroke != null) ? this.lastSymbolization.Stroke : new Stroke();
            this.transparency = (int)Math.Round(((255 - Conversion.StringToColor(this.firstFill.ForegroundColor).A) * 100) / (double)255);

            RuleInterpolator.InterpolateAreaSymbolization(newFirstRule, newLastRule, fts);
            SymbolizationChanged();
            UpdateUI();
        }

        private void captionBarFill_CheckedChanged(object sender, System.EventArgs e)
        {
            this.panelFill.Enabled = this.captionBarFill.Checked;
            if (this.captionBarFill.Checked)
            {
                this.firstSymbolization.Fill = this.firstFill;
                this.lastSymbolization.Fill = this.lastFill;
            }
            else
            {
                this.firstSymbolization.Fill = null;
                this.lastSymbolization.Fill = null;
            }
            SymbolizationChanged();
        }

        private void captionBarBorder_CheckedChanged(object sender, System.EventArgs e)
        {
            this.panelBorder.Enabled = this.captionBarBorder.Checked;
            if (this.captionBarBorder.Checked)
            {
                this.firstSymbolization.Stroke = this.firstEdge;
                this.lastSymbolization.Stroke = this.lastEdge;
            }
            else
            {
                this.firstSymbolization.Stroke = null;
                this.lastSymbolization.Stroke = null;
            }
            SymbolizationChanged();
        }

        private void trackBarTransparency_Scroll(object sender, System.EventArgs e)
        {
            this.transparency = this.trackBarTransparency.Value;
            this.textBoxTransparency.Text = this.transparency.ToString();

            this.UpdateFirstFillForegroundColor();
            this.UpdateLastFillForegroundColor();
            SymbolizationChanged();
        }

        private void textBoxTransparency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double newTransparency;
            bool isNumber = Double.TryParse(this.textBoxTransparency.Text, NumberStyles.Integer, null, out newTransparency);
            isNumber &= newTransparency >= 0 && newTransparency <= 100;
            if (isNumber)
            {
                this.transparency = (int)newTransparency;
                this.trackBarTransparency.Value = (int)newTransparency;

                this.UpdateFirstFillForegroundColor();
                this.UpdateLastFillForegroundColor();
                SymbolizationChanged();
            }
            else
            {
                MessageBox.Show(this, LocalizedStrings.GetString("AreaEditor.TransparencyPrompt"), LocalizedStrings.GetString("AreaEditor.InvalidValue"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.textBoxTransparency.Text = this.transparency.ToString();

                this.textBoxTransparency.SelectionStart = 0;
                this.textBoxTransparency.SelectionLength = this.textBoxTransparency.Text.Length;
                this.textBoxTransparency.Focus();
            }
        }

        private void UpdateFirstFillForegroundColor()
        {
            Color color = this.fillForegroundColorComboBox.Color;
            if (this.firstSymbolization.Fill.FillPattern == SOLID)
            {
                color = Color.FromArgb((int)Math.Round(((100 - this.transparency) * 255) / (double)100), color);
            }
            this.firstFill.ForegroundColor = Conversion.ColorToString(color);
        }

        private void UpdateLastFillForegroundColor()
        {
            Color color = this.lastFillForegroundColorComboBox.Color;
            if (this.lastSymbolization.Fill.FillPattern == SOLID)
            {
                color = Color.FromArgb((int)Math.Round(((100 - this.transparency) * 255) / (double)100), color);
            }
            this.lastFill.ForegroundColor = Conversion.ColorToString(color);
        }
    }
}
