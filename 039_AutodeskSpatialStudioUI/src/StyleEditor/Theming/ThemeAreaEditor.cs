/*
 * A modal WinForms dialog that edits a themed set of area rules through the first and last rule
 * only. SetRules clones the caller's rules into the private working style fts, and UpdateUI copies
 * the two end rules into the controls. Each control handler writes into rule 0 or the last rule
 * and then calls SymbolizationChanged, which interpolates across all rules. In palette mode, it
 * then overwrites the foreground colors from a ramp that LoadRamps read from .pf files.
 * Transparency is kept as a percentage and folded into the alpha of solid-fill foreground colors.
 * OK copies the working rules back into the caller's style only when something changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.IO;
using Autodesk.Gis.Utility;
using System.Globalization;
using System.Collections;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UnitComboBox = Autodesk.Gis.UI.StyleEditor.UnitComboBox;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using RuleInterpolator = Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.RuleInterpolator;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// For editing Area style ranges
    /// </summary>
    public class ThemeAreaEditor : Form
    {
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox borderColorComboBox;
        private LineWeightComboBox borderThicknessComboBox;
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox fillBackgroundColorComboBox;
        private FillPatternComboBox fillPatternComboBox;
        private Label borderColorLabel;
        private Label borderPatternLabel;
        private Label borderThicknessLabel;
        private Label fillBackgroundLabel;
        private Label fillForegroundLabel;
        private Label fillPatternLabel;
        private Autodesk.Gis.Forms.CaptionBar captionBarFill;
        /// <summary>
        /// Style handed in by SetRules; it is written only when OK is pressed after a change, so
        /// Cancel leaves it as it was.
        /// </summary>
        private AreaTypeStyle oldFts;
        /// <summary>
        /// Working copy that the controls and the preview edit; it holds clones, so edits reach
        /// oldFts only through OK.
        /// </summary>
        private AreaTypeStyle fts;
        /// <summary>
        /// Rule count asked for by the caller; SetRules builds exactly this many rules and
        /// SetThemeFromPalette colors this many.
        /// </summary>
        private int numRules;
        /// <summary>
        /// Set by SymbolizationChanged and SetThemeFromPalette, cleared by SetRules; OK copies back
        /// only when it is true.
        /// </summary>
        private bool hasChanged;
        private Button okButton;
        private Button buttonReset;
        private LineStyleComboBox borderPatternComboBox;
        private Button cancelButton;
        private ImageList imageList;
        private System.ComponentModel.IContainer components;
        private Label thicknessArrowLabel;
        private Label borderColorArrowLabel;
        /// <summary>
        /// The last* combo boxes edit the final rule, while their unprefixed partners edit rule 0;
        /// the rules between are filled in by interpolation from these two ends.
        /// </summary>
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastBorderColorComboBox;
        private LineWeightComboBox lastBorderThicknessComboBox;
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastFillForegroundColorComboBox;
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastFillBackgroundColorComboBox;
        private Label foregroundColorArrowLabel;
        private Label backgroundColorArrowLabel;
        private UnitComboBox unitComboBox;
        /// <summary>
        /// Transparency in percent, 0 to 100, shared by the track bar, the text box and the alpha
        /// of solid foreground colors.
        /// </summary>
        private int transparency;
        private Label unitsLabel;
        private HelpProvider helpProvider;
        private Panel previewPanel, panelTitle, panelFill, panelBorderTitle, panelBorder, panelLast, panelTransparency, panelBackground;
        private SymbolizationPreview ftsPreview;
        private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;
        private Autodesk.Gis.Forms.CaptionBar captionBarBorder;
        private Panel lastPanel;
        private Label labelFillTo, labelFillFrom, labelMaxTransparency, labelMinTransparency;
        private TrackBar trackBarTransparency;
        private RadioButton colorRampRadio;
        private RadioButton colorPaletteRadio;
        private GroupBox horizontalLine;
        private GroupBox horizontalLine2;
        private TextBox textBoxTransparency;
        private ComboBox paletteCombo;
        private Label labelTransparency;
        private Label labelBorderTo, labelBorderFrom;

        /// <summary>
        /// Fill pattern name compared exactly against FillPattern; only this pattern takes
        /// transparency, and any other pattern enables the background color instead.
        /// </summary>
        private const string SOLID = "Solid";
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox fillForegroundColorComboBox;

        #region Convenience Properties

        /// <summary>
        /// These properties index rule 0 and the last rule of fts, so fts must hold at least one
        /// rule; with a single rule First and Last are the same object.
        /// </summary>
        private Fill FirstFill
        {
            get { return fts.AreaRules[0].AreaSymbolization2D.Fill; }
        }

        private Fill LastFill
        {
            get { return fts.AreaRules[fts.AreaRules.Count - 1].AreaSymbolization2D.Fill; }
        }

        private Stroke FirstEdge
        {
            get { return fts.AreaRules[0].AreaSymbolization2D.Stroke; }
        }

        private Stroke LastEdge
        {
            get { return fts.AreaRules[fts.AreaRules.Count - 1].AreaSymbolization2D.Stroke; }
        }

        private AreaSymbolizationFill FirstSymbolization
        {
            get { return fts.AreaRules[0].AreaSymbolization2D; }
        }

        private AreaSymbolizationFill LastSymbolization
        {
            get { return fts.AreaRules[fts.AreaRules.Count - 1].AreaSymbolization2D; }
        }

        private AreaRule FirstRule
        {
            get { return fts.AreaRules[0]; }
        }

        private AreaRule LastRule
        {
            get { return fts.AreaRules[fts.AreaRules.Count - 1]; }
        }

        #endregion


        public ThemeAreaEditor()
        {
            InitializeComponent();

            // Must follow InitializeComponent because it fills paletteCombo and selects its first
            // ramp.
            LoadRamps();

            // the default length unit combo box behaves as width unit combo box
            unitComboBox.SizeContext = SizeContext.DeviceUnits;

            // renew the AreaTypeStyle so each new tag dialog will have its own AreaTypeStyle rather than the one hold by the layer
            fts = new AreaTypeStyle();

            // The caption bar's help button and the form's HelpRequested event both open the same
            // help topic.
            captionBarFill.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);
        }

        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_polygons_dialog_box");
        }

        #region Public Accessors

        /// <summary>
        /// Loads the caller's style into the working copy and refreshes the dialog; call it before
        /// showing the form, since UpdateUI and the preview read fts. If numRules matches the
        /// caller's rule count each rule is cloned; otherwise rule 0 is cloned numRules times, so a
        /// 2-rule style asked for 5 rules yields five copies of its first rule.
        /// </summary>
        public void SetRules(AreaTypeStyle setFts, int numRules)
        {
            // need the count to initialize all future ones.
            oldFts = setFts;
            this.numRules = numRules;

            // A fresh load counts as unchanged, so OK without edits leaves oldFts alone.
            hasChanged = false;

            // reset fts
            fts.AreaRules.Clear();
            if (this.numRules == oldFts.AreaRules.Count)
            {
                for (int i = 0; i < this.numRules; i++)
                {
                    fts.AreaRules.Add(oldFts.AreaRules[i].Clone() as AreaRule);
                }
            }
            else
            {
                for (int i = 0; i < this.numRules; i++)
                {
                    fts.AreaRules.Add(oldFts.AreaRules[0].Clone() as AreaRule);
                }
            }

            if (FirstFill != null)
            {
                // Transparency is recovered from the alpha of the first foreground color: alpha
                // 255 gives 0, alpha 0 gives 100, and alpha 128 gives round(127 * 100 / 255) =
                // round(49.8) = 50.
                byte a = Conversion.StringToColor(FirstFill.ForegroundColor).A;
                transparency = (int)Math.Round((255 - a) * 100.0 / 255);
            }
            else
            {
                transparency = 0;
            }

            UpdateUI();
            // The preview shows the working copy, not oldFts.
            ftsPreview.Object = fts;
        }

        #endregion


        /// <summary>
        /// Copies the first and last rule's fill and stroke into the controls. A missing fill or
        /// stroke is shown through a default Fill or Stroke so the controls still get values, while
        /// the caption bars record whether rule 0 has them.
        /// </summary>
        private void UpdateUI()
        {
            captionBarFill.Checked = FirstFill != null;

            Fill firstFill = new Fill();
            Fill lastFill = new Fill();
            if (FirstFill != null)
                firstFill = FirstFill;
            if (LastFill != null)
                lastFill = LastFill;

            // When the first foreground combo and the last background combo hold the same index,
            // the foreground pair is moved to the fixed indices 12 and 14.
            if (fillForegroundColorComboBox.ColorIndex == lastFillBackgroundColorComboBox.ColorIndex)
            {
                fillForegroundColorComboBox.ColorIndex = 12;
                lastFillForegroundColorComboBox.ColorIndex = 14;
            }

            // Pattern, unit and line style are read from rule 0 only; the handlers write each of
            // these to both ends, so the ends normally agree.
            fillPatternComboBox.Pattern = firstFill.FillPattern;

            // enable transparency panel if the solid pattern is being used
            panelTransparency.Enabled = (firstFill.FillPattern == SOLID);
            trackBarTransparency.Value = transparency;
            textBoxTransparency.Text = transparency.ToString(NumberFormatInfo.CurrentInfo);

            // enable the background color combo if the pattern is not solid
            panelBackground.Enabled = (firstFill.FillPattern != SOLID);
            fillBackgroundColorComboBox.Color = Conversion.StringToColor(firstFill.BackgroundColor);
            lastFillBackgroundColorComboBox.Color = Conversion.StringToColor(lastFill.BackgroundColor);

            captionBarBorder.Checked = FirstEdge != null;

            Stroke firstEdge = new Stroke();
            Stroke lastEdge = new Stroke();
            if (FirstEdge != null)
                firstEdge = FirstEdge;
            if (LastEdge != null)
                lastEdge = LastEdge;
            borderColorComboBox.Color = Conversion.StringToColor(firstEdge.Color);
            lastBorderColorComboBox.Color = Conversion.StringToColor(lastEdge.Color);

            unitComboBox.SelectedItem = firstEdge.Unit;
            borderThicknessComboBox.Unit = firstEdge.Unit;
            lastBorderThicknessComboBox.Unit = lastEdge.Unit;

            // the value may not be valid, in that case, keep it as 0
            double thickness;
            // Thickness is stored as an invariant-culture string such as "0.5", so it parses the
            // same on any locale; a failed parse leaves the combo's previous weight.
            if (Double.TryParse(firstEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out thickness))
            {
                borderThicknessComboBox.LineWeight = thickness;
            }
            if (Double.TryParse(lastEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out thickness))
            {
                lastBorderThicknessComboBox.LineWeight = thickness;
            }

            borderPatternComboBox.Style = firstEdge.LineStyle;
        }


        #region Private Code

        /// <summary>
        /// Most layout and text come from the form's resources; each editing control's change event
        /// is wired here to a handler below that writes into fts.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ThemeAreaEditor));
            borderColorLabel = new Label();
            borderPatternLabel = new Label();
            borderThicknessLabel = new Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.captionBarFill = new Autodesk.Gis.Forms.CaptionBar();
            unitsLabel = new Label();
            backgroundColorArrowLabel = new Label();
            imageList = new ImageList(components);
            foregroundColorArrowLabel = new Label();
            thicknessArrowLabel = new Label();
            borderColorArrowLabel = new Label();
            labelFillTo = new Label();
            labelFillFrom = new Label();
            fillPatternLabel = new Label();
            fillBackgroundLabel = new Label();
            fillForegroundLabel = new Label();
            helpProvider = new HelpProvider();
            previewPanel = new Panel();
            ftsPreview = new SymbolizationPreview();
            previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            panelFill = new Panel();
            this.paletteCombo = new System.Windows.Forms.ComboBox();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.horizontalLine = new System.Windows.Forms.GroupBox();
            this.colorPaletteRadio = new System.Windows.Forms.RadioButton();
            this.colorRampRadio = new System.Windows.Forms.RadioButton();
            panelTransparency = new System.Windows.Forms.Panel();
            textBoxTransparency = new TextBox();
            labelMaxTransparency = new Label();
            labelMinTransparency = new Label();
            trackBarTransparency = new TrackBar();
            labelTransparency = new Label();
            panelBackground = new System.Windows.Forms.Panel();
            lastFillBackgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            fillBackgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            fillPatternComboBox = new FillPatternComboBox();
            lastFillForegroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            fillForegroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            panelBorderTitle = new Panel();
            captionBarBorder = new Autodesk.Gis.Forms.CaptionBar();
            panelBorder = new Panel();
            this.labelBorderTo = new System.Windows.Forms.Label();
            this.labelBorderFrom = new System.Windows.Forms.Label();
            unitComboBox = new UnitComboBox();
            borderThicknessComboBox = new LineWeightComboBox();
            lastBorderThicknessComboBox = new LineWeightComboBox();
            borderColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            lastBorderColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            borderPatternComboBox = new LineStyleComboBox();
            okButton = new Button();
            buttonReset = new Button();
            cancelButton = new Button();
            lastPanel = new Panel();
            panelTitle.SuspendLayout();
            previewPanel.SuspendLayout();
            panelFill.SuspendLayout();
            panelTransparency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(trackBarTransparency)).BeginInit();
            panelBackground.SuspendLayout();
            panelBorderTitle.SuspendLayout();
            panelBorder.SuspendLayout();
            lastPanel.SuspendLayout();
            SuspendLayout();
            // 
            // borderColorLabel
            // 
            resources.ApplyResources(borderColorLabel, "borderColorLabel");
            borderColorLabel.Name = "borderColorLabel";
            helpProvider.SetShowHelp(borderColorLabel, ((bool)(resources.GetObject("borderColorLabel.ShowHelp"))));
            // 
            // borderPatternLabel
            // 
            resources.ApplyResources(borderPatternLabel, "borderPatternLabel");
            borderPatternLabel.Name = "borderPatternLabel";
            helpProvider.SetShowHelp(borderPatternLabel, ((bool)(resources.GetObject("borderPatternLabel.ShowHelp"))));
            // 
            // borderThicknessLabel
            // 
            resources.ApplyResources(borderThicknessLabel, "borderThicknessLabel");
            borderThicknessLabel.Name = "borderThicknessLabel";
            helpProvider.SetShowHelp(borderThicknessLabel, ((bool)(resources.GetObject("borderThicknessLabel.ShowHelp"))));
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.captionBarFill);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            helpProvider.SetShowHelp(this.panelTitle, ((bool)(resources.GetObject("panelTitle.ShowHelp"))));
            this.panelTitle.TabStop = true;
            // 
            // captionBarFill
            // 
            resources.ApplyResources(this.captionBarFill, "captionBarFill");
            this.captionBarFill.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarFill.CheckBoxVisible = true;
            this.captionBarFill.Checked = true;
            this.captionBarFill.HelpButtonVisible = true;
            this.captionBarFill.HelpKeyword = "HelpID_StyleEditor_Theming_ThemeAreaEditor.htm";
            this.captionBarFill.Name = "captionBarFill";
            helpProvider.SetShowHelp(this.captionBarFill, ((bool)(resources.GetObject("captionBarFill.ShowHelp"))));
            this.captionBarFill.TabStop = false;
            this.captionBarFill.CheckedChanged += new System.EventHandler(this.captionBarFill_CheckedChanged);
            // 
            // unitsLabel
            // 
            resources.ApplyResources(unitsLabel, "unitsLabel");
            unitsLabel.Name = "unitsLabel";
            helpProvider.SetShowHelp(unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
            // 
            // backgroundColorArrowLabel
            // 
            resources.ApplyResources(backgroundColorArrowLabel, "backgroundColorArrowLabel");
            backgroundColorArrowLabel.ImageList = imageList;
            backgroundColorArrowLabel.Name = "backgroundColorArrowLabel";
            helpProvider.SetShowHelp(backgroundColorArrowLabel, ((bool)(resources.GetObject("backgroundColorArrowLabel.ShowHelp"))));
            // 
            // imageList
            // 
            imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "");
            // 
            // foregroundColorArrowLabel
            // 
            resources.ApplyResources(foregroundColorArrowLabel, "foregroundColorArrowLabel");
            foregroundColorArrowLabel.ImageList = imageList;
            foregroundColorArrowLabel.Name = "foregroundColorArrowLabel";
            helpProvider.SetShowHelp(foregroundColorArrowLabel, ((bool)(resources.GetObject("foregroundColorArrowLabel.ShowHelp"))));
            // 
            // thicknessArrowLabel
            // 
            resources.ApplyResources(thicknessArrowLabel, "thicknessArrowLabel");
            thicknessArrowLabel.ImageList = imageList;
            thicknessArrowLabel.Name = "thicknessArrowLabel";
            helpProvider.SetShowHelp(thicknessArrowLabel, ((bool)(resources.GetObject("thicknessArrowLabel.ShowHelp"))));
            // 
            // borderColorArrowLabel
            // 
            resources.ApplyResources(borderColorArrowLabel, "borderColorArrowLabel");
            borderColorArrowLabel.ImageList = imageList;
            borderColorArrowLabel.Name = "borderColorArrowLabel";
            helpProvider.SetShowHelp(borderColorArrowLabel, ((bool)(resources.GetObject("borderColorArrowLabel.ShowHelp"))));
            // 
            // labelFillTo
            // 
            resources.ApplyResources(labelFillTo, "labelFillTo");
            labelFillTo.Name = "labelFillTo";
            helpProvider.SetShowHelp(labelFillTo, ((bool)(resources.GetObject("labelFillTo.ShowHelp"))));
            resources.ApplyResources(labelFillFrom, "labelFillFrom");
            labelFillFrom.Name = "labelFillFrom";
            helpProvider.SetShowHelp(labelFillFrom, ((bool)(resources.GetObject("labelFillFrom.ShowHelp"))));
            // 
            // fillPatternLabel
            // 
            resources.ApplyResources(fillPatternLabel, "fillPatternLabel");
            fillPatternLabel.Name = "fillPatternLabel";
            helpProvider.SetShowHelp(fillPatternLabel, ((bool)(resources.GetObject("fillPatternLabel.ShowHelp"))));
            // 
            // fillBackgroundLabel
            // 
            resources.ApplyResources(fillBackgroundLabel, "fillBackgroundLabel");
            fillBackgroundLabel.Name = "fillBackgroundLabel";
            helpProvider.SetShowHelp(fillBackgroundLabel, ((bool)(resources.GetObject("fillBackgroundLabel.ShowHelp"))));
            // 
            // fillForegroundLabel
            // 
            resources.ApplyResources(fillForegroundLabel, "fillForegroundLabel");
            fillForegroundLabel.Name = "fillForegroundLabel";
            helpProvider.SetShowHelp(fillForegroundLabel, ((bool)(resources.GetObject("fillForegroundLabel.ShowHelp"))));
            // 
            // previewPanel
            // 
            previewPanel.Controls.Add(ftsPreview);
            previewPanel.Controls.Add(previewCaptionBar);
            resources.ApplyResources(previewPanel, "previewPanel");
            previewPanel.Name = "previewPanel";
            helpProvider.SetShowHelp(previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            previewPanel.TabStop = true;
            // 
            // ftsPreview
            // 
            resources.ApplyResources(ftsPreview, "ftsPreview");
            ftsPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            ftsPreview.Name = "ftsPreview";
            helpProvider.SetShowHelp(ftsPreview, ((bool)(resources.GetObject("ftsPreview.ShowHelp"))));
            // 
            // previewCaptionBar
            // 
            resources.ApplyResources(previewCaptionBar, "previewCaptionBar");
            previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            previewCaptionBar.HelpKeyword = null;
            previewCaptionBar.Name = "previewCaptionBar";
            helpProvider.SetShowHelp(previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            previewCaptionBar.TabStop = false;
            // 
            // panelFill
            // 
            panelFill.Controls.Add(this.paletteCombo);
            panelFill.Controls.Add(this.horizontalLine2);
            panelFill.Controls.Add(this.horizontalLine);
            panelFill.Controls.Add(this.colorPaletteRadio);
            panelFill.Controls.Add(this.colorRampRadio);
            panelFill.Controls.Add(panelTransparency);
            panelFill.Controls.Add(panelBackground);
            panelFill.Controls.Add(fillPatternLabel);
            panelFill.Controls.Add(fillPatternComboBox);
            panelFill.Controls.Add(labelFillTo);
            panelFill.Controls.Add(labelFillFrom);
            panelFill.Controls.Add(lastFillForegroundColorComboBox);
            panelFill.Controls.Add(foregroundColorArrowLabel);
            panelFill.Controls.Add(fillForegroundLabel);
            panelFill.Controls.Add(fillForegroundColorComboBox);
            resources.ApplyResources(panelFill, "panelFill");
            panelFill.Name = "panelFill";
            helpProvider.SetShowHelp(panelFill, ((bool)(resources.GetObject("panelFill.ShowHelp"))));
            // 
            // paletteCombo
            // 
            resources.ApplyResources(this.paletteCombo, "paletteCombo");
            this.paletteCombo.FormattingEnabled = true;
            this.paletteCombo.Name = "paletteCombo";
            helpProvider.SetShowHelp(this.paletteCombo, ((bool)(resources.GetObject("paletteCombo.ShowHelp"))));
            this.paletteCombo.SelectedIndexChanged += new System.EventHandler(this.paletteCombo_SelectedIndexChanged);
            // 
            // horizontalLine2
            // 
            resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
            this.horizontalLine2.Name = "horizontalLine2";
            helpProvider.SetShowHelp(this.horizontalLine2, ((bool)(resources.GetObject("horizontalLine2.ShowHelp"))));
            this.horizontalLine2.TabStop = false;
            // 
            // horizontalLine
            // 
            resources.ApplyResources(this.horizontalLine, "horizontalLine");
            this.horizontalLine.Name = "horizontalLine";
            helpProvider.SetShowHelp(this.horizontalLine, ((bool)(resources.GetObject("horizontalLine.ShowHelp"))));
            this.horizontalLine.TabStop = false;
            // 
            // colorPaletteRadio
            // 
            resources.ApplyResources(this.colorPaletteRadio, "colorPaletteRadio");
            this.colorPaletteRadio.Name = "colorPaletteRadio";
            helpProvider.SetShowHelp(this.colorPaletteRadio, ((bool)(resources.GetObject("colorPaletteRadio.ShowHelp"))));
            this.colorPaletteRadio.UseVisualStyleBackColor = true;
            this.colorPaletteRadio.CheckedChanged += new System.EventHandler(this.colorPaletteRadio_CheckedChanged);
            // 
            // colorRampRadio
            // 
            resources.ApplyResources(this.colorRampRadio, "colorRampRadio");
            this.colorRampRadio.Checked = true;
            this.colorRampRadio.Name = "colorRampRadio";
            helpProvider.SetShowHelp(this.colorRampRadio, ((bool)(resources.GetObject("colorRampRadio.ShowHelp"))));
            this.colorRampRadio.TabStop = true;
            this.colorRampRadio.UseVisualStyleBackColor = true;
            this.colorRampRadio.CheckedChanged += new System.EventHandler(this.colorRampRadio_CheckedChanged);
            // 
            // panelTransparency
            // 
            resources.ApplyResources(panelTransparency, "panelTransparency");
            panelTransparency.Controls.Add(textBoxTransparency);
            panelTransparency.Controls.Add(labelMaxTransparency);
            panelTransparency.Controls.Add(labelMinTransparency);
            panelTransparency.Controls.Add(trackBarTransparency);
            panelTransparency.Controls.Add(labelTransparency);
            panelTransparency.Name = "panelTransparency";
            helpProvider.SetShowHelp(panelTransparency, ((bool)(resources.GetObject("panelTransparency.ShowHelp"))));
            textBoxTransparency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(textBoxTransparency, "textBoxTransparency");
            textBoxTransparency.Name = "textBoxTransparency";
            helpProvider.SetShowHelp(textBoxTransparency, ((bool)(resources.GetObject("textBoxTransparency.ShowHelp"))));
            textBoxTransparency.Validating += new System.ComponentModel.CancelEventHandler(textBoxTransparency_Validating);
            // 
            // labelMaxTransparency
            // 
            resources.ApplyResources(labelMaxTransparency, "labelMaxTransparency");
            labelMaxTransparency.Name = "labelMaxTransparency";
            helpProvider.SetShowHelp(labelMaxTransparency, ((bool)(resources.GetObject("labelMaxTransparency.ShowHelp"))));
            // 
            // labelMinTransparency
            // 
            resources.ApplyResources(labelMinTransparency, "labelMinTransparency");
            labelMinTransparency.Name = "labelMinTransparency";
            helpProvider.SetShowHelp(labelMinTransparency, ((bool)(resources.GetObject("labelMinTransparency.ShowHelp"))));
            // 
            // trackBarTransparency
            // 
            resources.ApplyResources(trackBarTransparency, "trackBarTransparency");
            trackBarTransparency.Maximum = 100;
            trackBarTransparency.Name = "trackBarTransparency";
            helpProvider.SetShowHelp(trackBarTransparency, ((bool)(resources.GetObject("trackBarTransparency.ShowHelp"))));
            trackBarTransparency.TickFrequency = 25;
            trackBarTransparency.Scroll += new System.EventHandler(this.trackBarTransparency_Scroll);
            // 
            // labelTransparency
            // 
            resources.ApplyResources(labelTransparency, "labelTransparency");
            labelTransparency.Name = "labelTransparency";
            helpProvider.SetShowHelp(labelTransparency, ((bool)(resources.GetObject("labelTransparency.ShowHelp"))));
            // 
            // panelBackground
            // 
            resources.ApplyResources(panelBackground, "panelBackground");
            panelBackground.Controls.Add(lastFillBackgroundColorComboBox);
            panelBackground.Controls.Add(fillBackgroundColorComboBox);
            panelBackground.Controls.Add(backgroundColorArrowLabel);
            panelBackground.Controls.Add(fillBackgroundLabel);
            panelBackground.Name = "panelBackground";
            helpProvider.SetShowHelp(panelBackground, ((bool)(resources.GetObject("panelBackground.ShowHelp"))));
            // 
            // lastFillBackgroundColorComboBox
            // 
            resources.ApplyResources(lastFillBackgroundColorComboBox, "lastFillBackgroundColorComboBox");
            lastFillBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
            lastFillBackgroundColorComboBox.Name = "lastFillBackgroundColorComboBox";
            lastFillBackgroundColorComboBox.ShowDefault = false;
            helpProvider.SetShowHelp(lastFillBackgroundColorComboBox, ((bool)(resources.GetObject("lastFillBackgroundColorComboBox.ShowHelp"))));
            lastFillBackgroundColorComboBox.ShowTransparent = true;
            lastFillBackgroundColorComboBox.Tooltip = "";
            lastFillBackgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(lastFillBackgroundColorComboBox_SelectedIndexChanged);
            // 
            // fillBackgroundColorComboBox
            // 
            resources.ApplyResources(fillBackgroundColorComboBox, "fillBackgroundColorComboBox");
            fillBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
            fillBackgroundColorComboBox.Name = "fillBackgroundColorComboBox";
            fillBackgroundColorComboBox.ShowDefault = false;
            helpProvider.SetShowHelp(fillBackgroundColorComboBox, ((bool)(resources.GetObject("fillBackgroundColorComboBox.ShowHelp"))));
            fillBackgroundColorComboBox.ShowTransparent = true;
            fillBackgroundColorComboBox.Tooltip = "";
            fillBackgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(firstFillBackgroundColorComboBox_SelectedIndexChanged);
            // 
            // fillPatternComboBox
            // 
            resources.ApplyResources(fillPatternComboBox, "fillPatternComboBox");
            fillPatternComboBox.Name = "fillPatternComboBox";
            fillPatternComboBox.Pattern = "";
            helpProvider.SetShowHelp(fillPatternComboBox, ((bool)(resources.GetObject("fillPatternComboBox.ShowHelp"))));
            fillPatternComboBox.SelectedIndexChanged += new System.EventHandler(fillPatternComboBox_SelectedIndexChanged);
            // 
            // lastFillForegroundColorComboBox
            // 
            resources.ApplyResources(lastFillForegroundColorComboBox, "lastFillForegroundColorComboBox");
            lastFillForegroundColorComboBox.Color = System.Drawing.Color.Empty;
            lastFillForegroundColorComboBox.Name = "lastFillForegroundColorComboBox";
            lastFillForegroundColorComboBox.ShowDefault = false;
            helpProvider.SetShowHelp(lastFillForegroundColorComboBox, ((bool)(resources.GetObject("lastFillForegroundColorComboBox.ShowHelp"))));
            lastFillForegroundColorComboBox.ShowTransparent = true;
            lastFillForegroundColorComboBox.Tooltip = "";
            lastFillForegroundColorComboBox.SelectedIndexChanged += new System.EventHandler(lastFillForegroundColorComboBox_SelectedIndexChanged);
            // 
            // fillForegroundColorComboBox
            // 
            resources.ApplyResources(fillForegroundColorComboBox, "fillForegroundColorComboBox");
            fillForegroundColorComboBox.Color = System.Drawing.Color.Empty;
            fillForegroundColorComboBox.Name = "fillForegroundColorComboBox";
            fillForegroundColorComboBox.ShowDefault = false;
            helpProvider.SetShowHelp(fillForegroundColorComboBox, ((bool)(resources.GetObject("fillForegroundColorComboBox.ShowHelp"))));
            fillForegroundColorComboBox.ShowTransparent = true;
            fillForegroundColorComboBox.Tooltip = "";
            fillForegroundColorComboBox.SelectedIndexChanged += new System.EventHandler(firstFillForegroundColorComboBox_SelectedIndexChanged);
            // 
            // panelBorderTitle
            // 
            panelBorderTitle.Controls.Add(captionBarBorder);
            resources.ApplyResources(panelBorderTitle, "panelBorderTitle");
            panelBorderTitle.Name = "panelBorderTitle";
            helpProvider.SetShowHelp(panelBorderTitle, ((bool)(resources.GetObject("panelBorderTitle.ShowHelp"))));
            // 
            // captionBarBorder
            // 
            resources.ApplyResources(captionBarBorder, "captionBarBorder");
            captionBarBorder.BackColor = System.Drawing.SystemColors.ActiveCaption;
            captionBarBorder.CheckBoxVisible = true;
            captionBarBorder.Checked = true;
            captionBarBorder.HelpKeyword = null;
            captionBarBorder.Name = "captionBarBorder";
            helpProvider.SetShowHelp(captionBarBorder, ((bool)(resources.GetObject("captionBarBorder.ShowHelp"))));
            captionBarBorder.CheckedChanged += new System.EventHandler(this.captionBarBorder_CheckedChanged);
            // 
            // panelBorder
            // 
            panelBorder.Controls.Add(this.labelBorderTo);
            panelBorder.Controls.Add(this.labelBorderFrom);
            panelBorder.Controls.Add(unitComboBox);
            panelBorder.Controls.Add(unitsLabel);
            panelBorder.Controls.Add(borderThicknessComboBox);
            panelBorder.Controls.Add(lastBorderThicknessComboBox);
            panelBorder.Controls.Add(borderColorComboBox);
            panelBorder.Controls.Add(lastBorderColorComboBox);
            panelBorder.Controls.Add(thicknessArrowLabel);
            panelBorder.Controls.Add(borderColorArrowLabel);
            panelBorder.Controls.Add(borderThicknessLabel);
            panelBorder.Controls.Add(borderPatternComboBox);
            panelBorder.Controls.Add(borderColorLabel);
            panelBorder.Controls.Add(borderPatternLabel);
            resources.ApplyResources(panelBorder, "panelBorder");
            panelBorder.Name = "panelBorder";
            helpProvider.SetShowHelp(panelBorder, ((bool)(resources.GetObject("panelBorder.ShowHelp"))));
            // 
            // labelBorderTo
            // 
            resources.ApplyResources(this.labelBorderTo, "labelBorderTo");
            this.labelBorderTo.Name = "labelBorderTo";
            helpProvider.SetShowHelp(this.labelBorderTo, ((bool)(resources.GetObject("labelBorderTo.ShowHelp"))));
            resources.ApplyResources(this.labelBorderFrom, "labelBorderFrom");
            this.labelBorderFrom.Name = "labelBorderFrom";
            helpProvider.SetShowHelp(this.labelBorderFrom, ((bool)(resources.GetObject("labelBorderFrom.ShowHelp"))));
            // 
            // unitComboBox
            // 
            resources.ApplyResources(unitComboBox, "unitComboBox");
            unitComboBox.Name = "unitComboBox";
            unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Millimeters;
            helpProvider.SetShowHelp(unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            unitComboBox.Tooltip = "";
            unitComboBox.SelectedIndexChanged += new System.EventHandler(unitComboBox_SelectedIndexChanged);
            // 
            // borderThicknessComboBox
            // 
            resources.ApplyResources(borderThicknessComboBox, "borderThicknessComboBox");
            borderThicknessComboBox.LineWeight = 1D;
            borderThicknessComboBox.Name = "borderThicknessComboBox";
            helpProvider.SetShowHelp(borderThicknessComboBox, ((bool)(resources.GetObject("borderThicknessComboBox.ShowHelp"))));
            borderThicknessComboBox.Tooltip = "";
            borderThicknessComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            borderThicknessComboBox.SelectedIndexChanged += new System.EventHandler(firstBorderThicknessComboBox_SelectedIndexChanged);
            // 
            // lastBorderThicknessComboBox
            // 
            resources.ApplyResources(lastBorderThicknessComboBox, "lastBorderThicknessComboBox");
            lastBorderThicknessComboBox.LineWeight = 1D;
            lastBorderThicknessComboBox.Name = "lastBorderThicknessComboBox";
            helpProvider.SetShowHelp(lastBorderThicknessComboBox, ((bool)(resources.GetObject("lastBorderThicknessComboBox.ShowHelp"))));
            lastBorderThicknessComboBox.Tooltip = "";
            lastBorderThicknessComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            lastBorderThicknessComboBox.SelectedIndexChanged += new System.EventHandler(lastBorderThicknessComboBox_SelectedIndexChanged);
            // 
            // borderColorComboBox
            // 
            resources.ApplyResources(borderColorComboBox, "borderColorComboBox");
            borderColorComboBox.Color = System.Drawing.Color.Empty;
            borderColorComboBox.Name = "borderColorComboBox";
            borderColorComboBox.ShowDefault = false;
            helpProvider.SetShowHelp(borderColorComboBox, ((bool)(resources.GetObject("borderColorComboBox.ShowHelp"))));
            borderColorComboBox.ShowTransparent = false;
            borderColorComboBox.Tooltip = "";
            borderColorComboBox.SelectedIndexChanged += new System.EventHandler(firstBorderColorComboBox_SelectedIndexChanged);
            // 
            // lastBorderColorComboBox
            // 
            resources.ApplyResources(lastBorderColorComboBox, "lastBorderColorComboBox");
            lastBorderColorComboBox.Color = System.Drawing.Color.Empty;
            lastBorderColorComboBox.Name = "lastBorderColorComboBox";
            lastBorderColorComboBox.ShowDefault = false;
            helpProvider.SetShowHelp(lastBorderColorComboBox, ((bool)(resources.GetObject("lastBorderColorComboBox.ShowHelp"))));
            lastBorderColorComboBox.ShowTransparent = false;
            lastBorderColorComboBox.Tooltip = "";
            lastBorderColorComboBox.SelectedIndexChanged += new System.EventHandler(lastBorderColorComboBox_SelectedIndexChanged);
            // 
            // borderPatternComboBox
            // 
            resources.ApplyResources(borderPatternComboBox, "borderPatternComboBox");
            borderPatternComboBox.Name = "borderPatternComboBox";
            helpProvider.SetShowHelp(borderPatternComboBox, ((bool)(resources.GetObject("borderPatternComboBox.ShowHelp"))));
            borderPatternComboBox.Style = "";
            borderPatternComboBox.SelectedIndexChanged += new System.EventHandler(borderPatternComboBox_SelectedIndexChanged);
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Name = "okButton";
            helpProvider.SetShowHelp(okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            okButton.Click += new System.EventHandler(okButton_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(buttonReset, "buttonReset");
            buttonReset.Name = "buttonReset";
            helpProvider.SetShowHelp(buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            buttonReset.Click += new System.EventHandler(buttonReset_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            helpProvider.SetShowHelp(cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            cancelButton.Click += new System.EventHandler(cancelButton_Click);
            // 
            // lastPanel
            // 
            lastPanel.Controls.Add(cancelButton);
            lastPanel.Controls.Add(buttonReset);
            lastPanel.Controls.Add(okButton);
            resources.ApplyResources(lastPanel, "lastPanel");
            lastPanel.Name = "lastPanel";
            helpProvider.SetShowHelp(lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
            lastPanel.TabStop = true;
            // 
            // ThemeAreaEditor
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(lastPanel);
            Controls.Add(previewPanel);
            Controls.Add(panelBorder);
            Controls.Add(panelBorderTitle);
            Controls.Add(panelFill);
            Controls.Add(this.panelTitle);
            ForeColor = System.Drawing.SystemColors.InfoText;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ThemeAreaEditor";
            helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.HelpRequested += new HelpEventHandler(ThemeAreaEditor_HelpRequested);
            this.panelTitle.ResumeLayout(false);
            previewPanel.ResumeLayout(false);
            panelFill.ResumeLayout(false);
            panelFill.PerformLayout();
            panelTransparency.ResumeLayout(false);
            panelTransparency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(trackBarTransparency)).EndInit();
            panelBackground.ResumeLayout(false);
            panelBorderTitle.ResumeLayout(false);
            panelBorder.ResumeLayout(false);
            lastPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Help requested on the form goes to the same help topic as the caption bar's help button.
        /// </summary>
        private void ThemeAreaEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            captionBar_HelpButtonClick(sender, hlpevent);
        }

        /// <summary>
        /// Central step after every edit. The two end rules are cloned, so the interpolator's
        /// inputs are separate objects from the rules held in fts. In palette mode,
        /// SetThemeFromPalette then overwrites the foreground colors, so the palette takes
        /// precedence over interpolated colors.
        /// </summary>
        private void SymbolizationChanged()
        {
            // create temporary rules
            AreaRule first = FirstRule.Clone() as AreaRule;
            AreaRule last = LastRule.Clone() as AreaRule;
            if (colorPaletteRadio.Checked || colorRampRadio.Checked)
            {
                RuleInterpolator.InterpolateAreaSymbolization(first, last, fts);
            }

            if (colorPaletteRadio.Checked)
            {
                SetThemeFromPalette();
            }

            hasChanged = true;
        }

        /// <summary>
        /// Border handlers do nothing while the border caption bar is unchecked, which keeps every
        /// stroke null in that state; otherwise they create a missing stroke on the end they edit
        /// before writing to it.
        /// </summary>
        private void firstBorderColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarBorder.Checked) return;

            string borderColor = Conversion.ColorToString(borderColorComboBox.Color);
            if (FirstEdge == null)
            {
                FirstSymbolization.Stroke = new Stroke();
            }
            FirstEdge.Color = borderColor;

            SymbolizationChanged();
        }

        private void lastBorderColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarBorder.Checked) return;

            string borderColor = Conversion.ColorToString(lastBorderColorComboBox.Color);
            if (LastEdge == null)
            {
                LastSymbolization.Stroke = new Stroke();
            }
            LastEdge.Color = borderColor;

            SymbolizationChanged();
        }

        /// <summary>
        /// The single pattern combo writes the same line style to both the first and last stroke.
        /// </summary>
        private void borderPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarBorder.Checked) return;

            if (FirstEdge == null)
            {
                FirstSymbolization.Stroke = new Stroke();
            }
            if (LastEdge == null)
            {
                LastSymbolization.Stroke = new Stroke();
            }
            FirstEdge.LineStyle = borderPatternComboBox.Style;
            LastEdge.LineStyle = borderPatternComboBox.Style;

            SymbolizationChanged();
        }

        /// <summary>
        /// Changing the unit rescales both end thicknesses so the drawn width stays the same. Each
        /// value is converted to meters from its old unit, then to the new unit, and written back
        /// as an invariant string along with the thickness combo's unit and weight.
        /// </summary>
        private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarBorder.Checked) return;

            LengthUnit unit = unitComboBox.SelectedItem;
            if (FirstEdge == null)
            {
                FirstSymbolization.Stroke = new Stroke();
            }
            if (LastEdge == null)
            {
                LastSymbolization.Stroke = new Stroke();
            }
            // Nothing is converted or marked changed when the selection equals the first edge's
            // current unit; a thickness that fails to parse keeps its text but still gets the new
            // unit.
            if (unit != FirstEdge.Unit)
            {
                double width;
                if (Double.TryParse(FirstEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out width))
                {
                    width = LengthConversion.UnitToMeters(FirstEdge.Unit, width);
                    width = LengthConversion.MetersToUnit(unit, width);
                    FirstEdge.Thickness = width.ToString(NumberFormatInfo.InvariantInfo);
                    borderThicknessComboBox.Unit = unit;
                    borderThicknessComboBox.LineWeight = width;
                }
                if (Double.TryParse(LastEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out width))
                {
                    width = LengthConversion.UnitToMeters(LastEdge.Unit, width);
                    width = LengthConversion.MetersToUnit(unit, width);
                    LastEdge.Thickness = width.ToString(NumberFormatInfo.InvariantInfo);
                    lastBorderThicknessComboBox.Unit = unit;
                    lastBorderThicknessComboBox.LineWeight = width;
                }
                FirstEdge.Unit = unit;
                LastEdge.Unit = unit;
                SymbolizationChanged();
            }
        }

        /// <summary>
        /// Writes the combo's weight into rule 0 as an invariant-culture string, so 0.25 becomes
        /// "0.25" on any locale.
        /// </summary>
        private void firstBorderThicknessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarBorder.Checked) return;

            string borderLineWeight = borderThicknessComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
            if (FirstEdge == null)
            {
                FirstSymbolization.Stroke = new Stroke();
            }
            FirstEdge.Thickness = borderLineWeight;

            SymbolizationChanged();
        }

        private void lastBorderThicknessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarBorder.Checked) return;

            string borderLineWeight = lastBorderThicknessComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
            if (LastEdge == null)
            {
                LastSymbolization.Stroke = new Stroke();
            }
            LastEdge.Thickness = borderLineWeight;

            SymbolizationChanged();
        }

        /// <summary>
        /// The pattern is shared by both ends. After setting it, the panels are toggled and both
        /// foreground colors are rewritten, because the transparency alpha applies only to solid
        /// fills.
        /// </summary>
        private void fillPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarFill.Checked) return;

            if (FirstFill == null)
            {
                FirstSymbolization.Fill = new Fill();
            }
            if (LastFill == null)
            {
                LastSymbolization.Fill = new Fill();
            }
            FirstFill.FillPattern = fillPatternComboBox.Pattern;
            LastFill.FillPattern = fillPatternComboBox.Pattern;

            // enable transparency panel if the solid pattern is being used
            panelTransparency.Enabled = (FirstFill.FillPattern == SOLID);
            // enable the background color combo if the pattern is not solid
            panelBackground.Enabled = (FirstFill.FillPattern != SOLID);

            UpdateFirstFillForegroundColor();
            UpdateLastFillForegroundColor();

            SymbolizationChanged();
        }

        /// <summary>
        /// Foreground edits go through UpdateFirstFillForegroundColor so the current transparency
        /// is folded into the stored color.
        /// </summary>
        private void firstFillForegroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarFill.Checked) return;

            UpdateFirstFillForegroundColor();

            SymbolizationChanged();
        }

        private void lastFillForegroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarFill.Checked) return;

            UpdateLastFillForegroundColor();

            SymbolizationChanged();
        }

        /// <summary>
        /// Background colors link the two ends. Picking Transparent on one end forces the other to
        /// Transparent, and picking a real color fills the other end only if it was Transparent;
        /// otherwise the other end keeps its own color.
        /// </summary>
        private void firstFillBackgroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarFill.Checked) return;

            string fillBgColor = Conversion.ColorToString(fillBackgroundColorComboBox.Color);
            if (FirstSymbolization.Fill == null)
            {
                FirstSymbolization.Fill = new Fill();
            }
            FirstFill.BackgroundColor = fillBgColor;

            // in case of changing the color of the custom one, don't change the other color 
            //unless it is transparent
            if (fillBackgroundColorComboBox.Color.Equals(Color.Transparent))
            {
                lastFillBackgroundColorComboBox.Color = Color.Transparent;
            }
            else if (lastFillBackgroundColorComboBox.Color.Equals(Color.Transparent))
            {
                lastFillBackgroundColorComboBox.Color = fillBackgroundColorComboBox.Color;
            }

            SymbolizationChanged();
        }

        private void lastFillBackgroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!captionBarFill.Checked) return;

            if (LastSymbolization.Fill == null)
            {
                LastSymbolization.Fill = new Fill();
            }

            string fillBgColor = Conversion.ColorToString(lastFillBackgroundColorComboBox.Color);
            LastFill.BackgroundColor = fillBgColor;

            // in case of changing the color of the custom one, don't change 
            //the other color unless it is transparent
            if (lastFillBackgroundColorComboBox.Color.Equals(Color.Transparent))
            {
                fillBackgroundColorComboBox.Color = Color.Transparent;
            }
            else if (fillBackgroundColorComboBox.Color.Equals(Color.Transparent))
            {
                fillBackgroundColorComboBox.Color = lastFillBackgroundColorComboBox.Color;
            }

            SymbolizationChanged();
        }

        /// <summary>
        /// On OK with changes, the caller's rule list is emptied and refilled with clones of the
        /// working rules, so later edits in this dialog cannot reach it.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (hasChanged)
            {
                oldFts.AreaRules.Clear();
                foreach (AreaRule rule in fts.AreaRules)
                {
                    oldFts.AreaRules.Add(rule.Clone() as AreaRule);
                }
            }
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Resets both end rules to the default symbolization and interpolates the rules between.
        /// It then runs the normal change path, which marks the dialog changed, and reloads the
        /// controls from the rules.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            FirstRule.AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
            LastRule.AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
            AreaRule first = FirstRule.Clone() as AreaRule;
            AreaRule last = LastRule.Clone() as AreaRule;
            RuleInterpolator.InterpolateAreaSymbolization(first, last, fts);

            SymbolizationChanged();
            UpdateUI();
        }

        /// <summary>
        /// Unchecking the fill bar removes the fill from every rule, not only the ends; checking it
        /// creates fills only on rule 0 and the last rule and leaves the rest to
        /// SymbolizationChanged.
        /// </summary>
        private void captionBarFill_CheckedChanged(object sender, EventArgs e)
        {
            panelFill.Enabled = captionBarFill.Checked;
            if (captionBarFill.Checked)
            {
                if (FirstSymbolization.Fill == null)
                {
                    FirstSymbolization.Fill = new Fill();
                }
                if (LastSymbolization.Fill == null)
                {
                    LastSymbolization.Fill = new Fill();
                }
            }
            else
            {
                foreach (AreaRule rule in fts.AreaRules)
                {
                    rule.AreaSymbolization2D.Fill = null;
                }
            }
            SymbolizationChanged();
        }

        /// <summary>
        /// Same pattern as the fill caption bar, applied to strokes.
        /// </summary>
        private void captionBarBorder_CheckedChanged(object sender, EventArgs e)
        {
            panelBorder.Enabled = captionBarBorder.Checked;
            if (captionBarBorder.Checked)
            {
                if (FirstSymbolization.Stroke == null)
                {
                    FirstSymbolization.Stroke = new Stroke();
                }
                if (LastSymbolization.Stroke == null)
                {
                    LastSymbolization.Stroke = new Stroke();
                }
            }
            else
            {
                foreach (AreaRule rule in fts.AreaRules)
                {
                    rule.AreaSymbolization2D.Stroke = null;
                }
            }
            SymbolizationChanged();
        }

        /// <summary>
        /// The track bar runs from 0 to 100, so its value goes straight into transparency. The text
        /// box is then synced, and both end foreground colors get the new alpha.
        /// </summary>
        private void trackBarTransparency_Scroll(object sender, System.EventArgs e)
        {
            transparency = trackBarTransparency.Value;
            textBoxTransparency.Text = transparency.ToString(NumberFormatInfo.CurrentInfo);

            UpdateFirstFillForegroundColor();
            UpdateLastFillForegroundColor();

            SymbolizationChanged();
        }

        /// <summary>
        /// Accepts only an integer from 0 to 100 in the current culture's format, such as "40".
        /// Input like "150", "-5" or "4.5" fails, shows a warning, and restores the last good
        /// value, selected, with focus back in the box.
        /// </summary>
        private void textBoxTransparency_Validating(object sender, CancelEventArgs e)
        {
            // validate the transparency
            double newTransparency;
            bool isValid = Double.TryParse(textBoxTransparency.Text, NumberStyles.Integer, null, out newTransparency);
            isValid &= ((newTransparency >= 0) && (newTransparency <= 100));
            if (isValid)
            {
                transparency = (int)newTransparency;
                trackBarTransparency.Value = (int)newTransparency;

                UpdateFirstFillForegroundColor();
                UpdateLastFillForegroundColor();

                SymbolizationChanged();
            }
            else
            {
                MessageBox.Show(
                    this, 
                    LocalizedStringsS.GetString("AreaEditor.TransparencyPrompt"),
                    LocalizedStringsS.GetString("AreaEditor.InvalidValue"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                textBoxTransparency.Text = transparency.ToString(NumberFormatInfo.CurrentInfo);
                textBoxTransparency.SelectionStart = 0;
                textBoxTransparency.SelectionLength = textBoxTransparency.Text.Length;
                textBoxTransparency.Focus();
            }
        }

        /// <summary>
        /// Builds rule 0's foreground color from its combo. For the solid pattern the alpha is
        /// round((100 - transparency) * 255 / 100), so 0 gives 255, 100 gives 0 and 50 gives
        /// round(127.5) = 128, matching the reverse formula in SetRules. Other patterns keep the
        /// combo's own alpha. FirstFill must exist.
        /// </summary>
        private void UpdateFirstFillForegroundColor()
        {
            Color foreColor = fillForegroundColorComboBox.Color;
            if (FirstFill.FillPattern == SOLID)
            {
                foreColor = Color.FromArgb((int)Math.Round((100.0 - transparency) * 255.0 / 100.0), foreColor);
            }
            FirstFill.ForegroundColor = Conversion.ColorToString(foreColor);
        }

        /// <summary>
        /// Same as UpdateFirstFillForegroundColor for the last rule, using the last foreground
        /// combo and the last fill's pattern.
        /// </summary>
        private void UpdateLastFillForegroundColor()
        {
            Color backColor = lastFillForegroundColorComboBox.Color;
            if (LastFill.FillPattern == SOLID)
            {
                backColor = Color.FromArgb((int)Math.Round((100.0 - transparency) * 255.0 / 100.0), backColor);
            }
            LastFill.ForegroundColor = Conversion.ColorToString(backColor);
        }

        /// <summary>
        /// Reads color ramps from the .pf files in the style ramp folder into colorRamps and lists
        /// their titles in paletteCombo; without a folder path the combo stays empty and colorRamps
        /// stays null.
        /// </summary>
        void LoadRamps()
        {
            paletteCombo.Items.Clear();

            string styleRampPath = Autodesk.Spatial.Studio.Fdo.FdoUtil.GetStyleRampPath();
            if (styleRampPath == null)
            {
                return;
            }
            // Each .pf file gets a slot, but only files whose first line matches the header add a
            // combo item. Each ramp is stored at its combo index, so unused slots at the end stay
            // null.
            string[] rampFiles = Directory.GetFiles(styleRampPath, "*.pf");
            colorRamps = new Color[rampFiles.Length][];
            for (int i = 0; i < rampFiles.Length; i++)
            {
                string rampPath = rampFiles[i];
                StreamReader sr = File.OpenText(rampPath);
                string pfType = sr.ReadLine();
                // A file must start with this exact header line after trimming; files without it
                // are closed without adding anything.
                if (pfType != null && pfType.Trim().Equals(";AECIPALETTEVER 1"))
                {
                    // The line after the header is read past; the third line is the title, and a
                    // file that ends before it adds no item.
                    string version = sr.ReadLine();
                    string title = sr.ReadLine();
                    if (title == null)
                    {
                        sr.Close();
                        continue;
                    }
                    if (title.StartsWith(";Title:", StringComparison.Ordinal))
                    {
                        // The prefix is 7 characters long, so ";Title: Warm" becomes "Warm"; a
                        // title line without the prefix is used as it is.
                        title = title.Substring(7).Trim();
                    }
                    paletteCombo.Items.Add(title);
                    ArrayList colors = new ArrayList();
                    string colorRange = sr.ReadLine();
                    // Color lines are read until an empty line or the end of the file.
                    while (colorRange != null && colorRange.Length > 0)
                    {
                        // Each line is "r,g,b" or "r,g,b,a", and alpha defaults to 255, so
                        // "10,20,30" gives Color.FromArgb(255, 10, 20, 30).
                        string[] values = colorRange.Split(',');
                        int r = 0, g = 0, b = 0, a = 255;
                        // A value that fails to convert stops parsing of its line, and values not
                        // yet set keep their defaults: "10,x,30" gives red 10, green 0, blue 0,
                        // alpha 255. A line with fewer than three values lands in the catch too.
                        try
                        {
                            r = Convert.ToInt16(values[0]);
                            g = Convert.ToInt16(values[1]);
                            b = Convert.ToInt16(values[2]);
                            if (values.Length > 3)
                            {
                                a = Convert.ToInt16(values[3]);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        colors.Add(Color.FromArgb(a, r, g, b));
                        colorRange = sr.ReadLine();
                    }
                    // The ramp goes into the slot of the item just added, so colorRamps[k] belongs
                    // to combo item k.
                    colorRamps[paletteCombo.Items.Count - 1] = (Color[])colors.ToArray(typeof(Color));
                }
                sr.Close();
            }
            // Selecting the first ramp raises SelectedIndexChanged, which does nothing here
            // because palette mode is off at construction.
            if (paletteCombo.SelectedIndex < 0 && paletteCombo.Items.Count > 0)
            {
                paletteCombo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Back in ramp mode, the foreground colors are first rewritten from the two combos,
        /// replacing colors a palette wrote to the ends; then the combos are enabled again.
        /// </summary>
        private void colorRampRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (colorRampRadio.Checked)
            {
                UpdateFirstFillForegroundColor();
                UpdateLastFillForegroundColor();

                colorPaletteRadio.Checked = false;
                paletteCombo.Enabled = false;
                fillForegroundColorComboBox.Enabled = true;
                lastFillForegroundColorComboBox.Enabled = true;
                SymbolizationChanged();
            }
        }

        /// <summary>
        /// Palette mode disables the foreground combos, because SetThemeFromPalette sets every
        /// rule's foreground color from the ramp.
        /// </summary>
        private void colorPaletteRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (colorPaletteRadio.Checked)
            {
                colorRampRadio.Checked = false;
                paletteCombo.Enabled = true;
                fillForegroundColorComboBox.Enabled = false;
                lastFillForegroundColorComboBox.Enabled = false;
                SymbolizationChanged();
            }
        }

        /// <summary>
        /// One color array per combo item, indexed like paletteCombo; slots past the last listed
        /// ramp stay null.
        /// </summary>
        Color[][] colorRamps;

        /// <summary>
        /// Colors rules 0 to numRules - 1 by cycling through the ramp: with 3 ramp colors and 5
        /// rules, the rules get ramp colors 0, 1, 2, 0, 1. For the solid pattern, the transparency
        /// alpha replaces the ramp's own alpha. Nothing happens outside palette mode, with no valid
        /// selection, or when the last rule has no fill.
        /// </summary>
        private void SetThemeFromPalette()
        {
            if (!colorPaletteRadio.Checked)
            {
                return;
            }
            int index = paletteCombo.SelectedIndex;
            if (colorRamps != null && index >= 0 && index < colorRamps.Length)
            {
                Color[] rampColors = colorRamps[index];
                if (rampColors != null && LastFill != null)
                {
                    for (int i = 0; i < numRules; i++)
                    {
                        Color fillColor = rampColors[i % rampColors.Length];
                        if (LastFill.FillPattern == SOLID)
                        {
                            fillColor = Color.FromArgb((int)Math.Round((100.0 - transparency) * 255.0 / 100.0), fillColor);
                        }
                        // Every rule has a Fill here; when the fill caption bar is unchecked
                        // all fills are null and this loop is skipped.
                        fts.AreaRules[i].AreaSymbolization2D.Fill.ForegroundColor = Conversion.ColorToString(fillColor);
                    }
                    hasChanged = true;
                }
            }
        }

        /// <summary>
        /// A new ramp choice matters only in palette mode, where it reruns interpolation and
        /// recoloring.
        /// </summary>
        private void paletteCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (colorPaletteRadio.Checked)
            {
                SymbolizationChanged();
            }
        }
        #endregion
    }
}
