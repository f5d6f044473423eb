using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UnitComboBox = Autodesk.Gis.UI.StyleEditor.UnitComboBox;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public class AreaEditor : System.Windows.Forms.Form
    {
        private ColorComboBox borderColorComboBox;
        private LineWeightComboBox borderThicknessComboBox;
        private ColorComboBox fillForegroundColorComboBox;
        private ColorComboBox fillBackgroundColorComboBox;
        private FillPatternComboBox fillPatternComboBox;
        private System.Windows.Forms.Label borderColorLabel;
        private System.Windows.Forms.Label borderPatternLabel;
        private System.Windows.Forms.Label borderThicknessLabel;
        private System.Windows.Forms.Label fillBackgroundLabel;
        private System.Windows.Forms.Label fillForegroundLabel;
        private System.Windows.Forms.Label fillPatternLabel;
        private LineStyleComboBox borderPatternComboBox;
        private System.Windows.Forms.Label unitsLabel;
        private UnitComboBox unitComboBox;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Panel panelFill;
        private Autodesk.Gis.Forms.CaptionBar captionBarFill;
        private System.Windows.Forms.Panel panelBorder;
        private Autodesk.Gis.Forms.CaptionBar captionBarBorder;
        private System.Windows.Forms.Panel previewPanel;
        private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;
        private SymbolizationPreview symbolizationPreview;
        private System.Windows.Forms.Panel lastPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel panelFillCaption;
        private System.Windows.Forms.Panel panelBorderCaption;
        private System.Windows.Forms.Label labelTransparency;
        private System.Windows.Forms.TrackBar trackBarTransparency;
        private System.Windows.Forms.TextBox textBoxTransparency;
        private System.Windows.Forms.Panel panelTransparency;
        private System.Windows.Forms.Label labelMinTransparency;
        private System.Windows.Forms.Label labelMaxTransparency;
        private System.Windows.Forms.Panel panelBackgroundColor;

        private AreaRule oldRule;
        private AreaRule newRule;
        private Fill newFill;
        private Stroke newEdge;
        private bool hasChanged;
        private const string SOLID = "Solid";
        private CommandHandler commandHandler;

        private int transparency;

        /// <summary>
        /// To perform AutoCAD style Help, call InvokeHelp method in captionbar helpbutton click handler.
        /// </summary>
        public AreaEditor(CommandHandler commandHandler)
        {
            InitializeComponent();
            AcceptButton = okButton;
            CancelButton = cancelButton;
            captionBarFill.HelpButtonClick += captionBar_HelpButtonClick;
            this.commandHandler = commandHandler;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                captionBarFill.HelpButtonClick -= captionBar_HelpButtonClick;
                borderThicknessComboBox.SelectedIndexChanged -= borderThicknessComboBox_SelectedIndexChanged;
                fillPatternComboBox.SelectedIndexChanged -= fillPatternComboBox_SelectedIndexChanged;
                borderPatternComboBox.SelectedIndexChanged -= borderPatternComboBox_SelectedIndexChanged;
                oldRule = null;
                newRule = null;
                newEdge = null;
                newFill = null;
            }
            base.Dispose(disposing);
        }

        private void captionBar_HelpButtonClick(object sender, System.EventArgs e)
        {
            Application.InvokeHelp(null, "style_polygons_dialog_box");
        }

        public AreaRule Rule
        {
            set
            {
                oldRule = value;
                newRule = oldRule.Clone() as AreaRule;

                hasChanged = false;

                // Set the default symbolization if it was missing.
                AreaSymbolizationFill symbolization = newRule.AreaSymbolization2D;
                if (symbolization is null)
                {
                    newRule.AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
                    hasChanged = true;
                    symbolization = newRule.AreaSymbolization2D;
                }

                if (null != symbolization.Fill)
                {
                    newFill = symbolization.Fill;
                }
                else
                {
                    newFill = new Fill();
                }

                if (null != symbolization.Stroke)
                {
                    newEdge = symbolization.Stroke;
                }
                else
                {
                    newEdge = new Stroke();
                }

                System.Drawing.Color foregroundColor = Conversion.StringToColor(newFill.ForegroundColor);
                transparency = (int)System.Math.Round(((255 - foregroundColor.A) * 100) / 255.0);

                symbolizationPreview.Object = newRule;

                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            AreaSymbolizationFill symbolization = newRule.AreaSymbolization2D;
            if (symbolization != null)
            {
                captionBarFill.Checked = symbolization.Fill != null;
            }
            captionBarFill.Checked = symbolization.Fill != null;
            fillForegroundColorComboBox.Color = System.Drawing.Color.FromArgb(255, Conversion.StringToColor(newFill.ForegroundColor));
            fillPatternComboBox.Pattern = newFill.FillPattern;
            panelTransparency.Enabled = newFill.FillPattern == SOLID;
            trackBarTransparency.Value = transparency;
            textBoxTransparency.Text = transparency.ToString();
            panelBackgroundColor.Enabled = newFill.FillPattern != SOLID;
            fillBackgroundColorComboBox.Color = Conversion.StringToColor(newFill.BackgroundColor);

            if (symbolization != null)
            {
                captionBarBorder.Checked = symbolization.Stroke != null;
            }

            borderColorComboBox.Color = Conversion.StringToColor(newEdge.Color);
            unitComboBox.SelectedItem = newEdge.Unit;
            borderThicknessComboBox.Unit = newEdge.Unit;
            if (double.TryParse(newEdge.Thickness, System.Globalization.NumberStyles.Float,
                System.Globalization.NumberFormatInfo.InvariantInfo, out double thickness))
            {
                borderThicknessComboBox.LineWeight = thickness;
            }
            borderPatternComboBox.Style = newEdge.LineStyle;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Spatial.Studio.UI.StyleEditor.AreaEditor));
            this.borderColorLabel = new System.Windows.Forms.Label();
            this.borderPatternLabel = new System.Windows.Forms.Label();
            this.borderThicknessLabel = new System.Windows.Forms.Label();
            this.panelFill = new System.Windows.Forms.Panel();
            this.panelBackgroundColor = new System.Windows.Forms.Panel();
            this.fillBackgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.fillBackgroundLabel = new System.Windows.Forms.Label();
            this.panelTransparency = new System.Windows.Forms.Panel();
            this.labelMaxTransparency = new System.Windows.Forms.Label();
            this.labelMinTransparency = new System.Windows.Forms.Label();
            this.trackBarTransparency = new System.Windows.Forms.TrackBar();
            this.textBoxTransparency = new System.Windows.Forms.TextBox();
            this.labelTransparency = new System.Windows.Forms.Label();
            this.fillPatternComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.FillPatternComboBox();
            this.fillPatternLabel = new System.Windows.Forms.Label();
            this.fillForegroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.fillForegroundLabel = new System.Windows.Forms.Label();
            this.captionBarFill = new Autodesk.Gis.Forms.CaptionBar();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.borderThicknessComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.borderColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.borderPatternComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.captionBarBorder = new Autodesk.Gis.Forms.CaptionBar();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.symbolizationPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.panelFillCaption = new System.Windows.Forms.Panel();
            this.panelBorderCaption = new System.Windows.Forms.Panel();
            this.panelFill.SuspendLayout();
            this.panelBackgroundColor.SuspendLayout();
            this.panelTransparency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTransparency)).BeginInit();
            this.panelBorder.SuspendLayout();
            this.previewPanel.SuspendLayout();
            this.lastPanel.SuspendLayout();
            this.panelFillCaption.SuspendLayout();
            this.panelBorderCaption.SuspendLayout();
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
            // panelFill
            // 
            this.panelFill.Controls.Add(this.panelBackgroundColor);
            this.panelFill.Controls.Add(this.panelTransparency);
            this.panelFill.Controls.Add(this.fillPatternComboBox);
            this.panelFill.Controls.Add(this.fillPatternLabel);
            this.panelFill.Controls.Add(this.fillForegroundColorComboBox);
            this.panelFill.Controls.Add(this.fillForegroundLabel);
            resources.ApplyResources(this.panelFill, "panelFill");
            this.panelFill.Name = "panelFill";
            this.helpProvider.SetShowHelp(this.panelFill, ((bool)(resources.GetObject("panelFill.ShowHelp"))));
            // 
            // panelBackgroundColor
            // 
            this.panelBackgroundColor.Controls.Add(this.fillBackgroundColorComboBox);
            this.panelBackgroundColor.Controls.Add(this.fillBackgroundLabel);
            resources.ApplyResources(this.panelBackgroundColor, "panelBackgroundColor");
            this.panelBackgroundColor.Name = "panelBackgroundColor";
            this.helpProvider.SetShowHelp(this.panelBackgroundColor, ((bool)(resources.GetObject("panelBackgroundColor.ShowHelp"))));
            // 
            // fillBackgroundColorComboBox
            // 
            this.fillBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.fillBackgroundColorComboBox.ColorIndex = -2;
            resources.ApplyResources(this.fillBackgroundColorComboBox, "fillBackgroundColorComboBox");
            this.fillBackgroundColorComboBox.Name = "fillBackgroundColorComboBox";
            this.fillBackgroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.fillBackgroundColorComboBox, ((bool)(resources.GetObject("fillBackgroundColorComboBox.ShowHelp"))));
            this.fillBackgroundColorComboBox.ShowTransparent = true;
            this.fillBackgroundColorComboBox.Tooltip = "";
            this.fillBackgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.fillBackgroundColorComboBox_SelectedIndexChanged);
            // 
            // fillBackgroundLabel
            // 
            resources.ApplyResources(this.fillBackgroundLabel, "fillBackgroundLabel");
            this.fillBackgroundLabel.Name = "fillBackgroundLabel";
            this.helpProvider.SetShowHelp(this.fillBackgroundLabel, ((bool)(resources.GetObject("fillBackgroundLabel.ShowHelp"))));
            // 
            // panelTransparency
            // 
            this.panelTransparency.Controls.Add(this.labelMaxTransparency);
            this.panelTransparency.Controls.Add(this.labelMinTransparency);
            this.panelTransparency.Controls.Add(this.trackBarTransparency);
            this.panelTransparency.Controls.Add(this.textBoxTransparency);
            this.panelTransparency.Controls.Add(this.labelTransparency);
            resources.ApplyResources(this.panelTransparency, "panelTransparency");
            this.panelTransparency.Name = "panelTransparency";
            this.helpProvider.SetShowHelp(this.panelTransparency, ((bool)(resources.GetObject("panelTransparency.ShowHelp"))));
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
            // textBoxTransparency
            // 
            this.textBoxTransparency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxTransparency, "textBoxTransparency");
            this.textBoxTransparency.Name = "textBoxTransparency";
            this.helpProvider.SetShowHelp(this.textBoxTransparency, ((bool)(resources.GetObject("textBoxTransparency.ShowHelp"))));
            this.textBoxTransparency.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTransparency_Validating);
            // 
            // labelTransparency
            // 
            resources.ApplyResources(this.labelTransparency, "labelTransparency");
            this.labelTransparency.Name = "labelTransparency";
            this.helpProvider.SetShowHelp(this.labelTransparency, ((bool)(resources.GetObject("labelTransparency.ShowHelp"))));
            // 
            // fillPatternComboBox
            // 
            resources.ApplyResources(this.fillPatternComboBox, "fillPatternComboBox");
            this.fillPatternComboBox.Name = "fillPatternComboBox";
            this.fillPatternComboBox.Pattern = "";
            this.helpProvider.SetShowHelp(this.fillPatternComboBox, ((bool)(resources.GetObject("fillPatternComboBox.ShowHelp"))));
            this.fillPatternComboBox.SelectedIndexChanged += new System.EventHandler(this.fillPatternComboBox_SelectedIndexChanged);
            // 
            // fillPatternLabel
            // 
            resources.ApplyResources(this.fillPatternLabel, "fillPatternLabel");
            this.fillPatternLabel.Name = "fillPatternLabel";
            this.helpProvider.SetShowHelp(this.fillPatternLabel, ((bool)(resources.GetObject("fillPatternLabel.ShowHelp"))));
            // 
            // fillForegroundColorComboBox
            // 
            this.fillForegroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.fillForegroundColorComboBox.ColorIndex = 1002;
            resources.ApplyResources(this.fillForegroundColorComboBox, "fillForegroundColorComboBox");
            this.fillForegroundColorComboBox.Name = "fillForegroundColorComboBox";
            this.fillForegroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.fillForegroundColorComboBox, ((bool)(resources.GetObject("fillForegroundColorComboBox.ShowHelp"))));
            this.fillForegroundColorComboBox.ShowTransparent = false;
            this.fillForegroundColorComboBox.Tooltip = "";
            this.fillForegroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.fillForegroundColorComboBox_SelectedIndexChanged);
            // 
            // fillForegroundLabel
            // 
            resources.ApplyResources(this.fillForegroundLabel, "fillForegroundLabel");
            this.fillForegroundLabel.Name = "fillForegroundLabel";
            this.helpProvider.SetShowHelp(this.fillForegroundLabel, ((bool)(resources.GetObject("fillForegroundLabel.ShowHelp"))));
            // 
            // captionBarFill
            // 
            resources.ApplyResources(this.captionBarFill, "captionBarFill");
            this.captionBarFill.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarFill.CheckBoxVisible = true;
            this.captionBarFill.Checked = true;
            this.captionBarFill.HelpButtonVisible = true;
            this.captionBarFill.HelpKeyword = "HelpID_StyleEditor_AreaEditor.htm";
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
            // borderThicknessComboBox
            // 
            resources.ApplyResources(this.borderThicknessComboBox, "borderThicknessComboBox");
            this.borderThicknessComboBox.LineWeight = 0D;
            this.borderThicknessComboBox.Name = "borderThicknessComboBox";
            this.helpProvider.SetShowHelp(this.borderThicknessComboBox, ((bool)(resources.GetObject("borderThicknessComboBox.ShowHelp"))));
            this.borderThicknessComboBox.Tooltip = "";
            this.borderThicknessComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            this.borderThicknessComboBox.SelectedIndexChanged += new System.EventHandler(this.borderThicknessComboBox_SelectedIndexChanged);
            // 
            // unitComboBox
            // 
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Inches;
            this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.MapUnits;
            this.unitComboBox.Tooltip = "";
            this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
            // 
            // borderColorComboBox
            // 
            this.borderColorComboBox.Color = System.Drawing.Color.Empty;
            this.borderColorComboBox.ColorIndex = 1002;
            resources.ApplyResources(this.borderColorComboBox, "borderColorComboBox");
            this.borderColorComboBox.Name = "borderColorComboBox";
            this.borderColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.borderColorComboBox, ((bool)(resources.GetObject("borderColorComboBox.ShowHelp"))));
            this.borderColorComboBox.ShowTransparent = false;
            this.borderColorComboBox.Tooltip = "";
            this.borderColorComboBox.SelectedIndexChanged += new System.EventHandler(this.borderColorComboBox_SelectedIndexChanged);
            // 
            // borderPatternComboBox
            // 
            resources.ApplyResources(this.borderPatternComboBox, "borderPatternComboBox");
            this.borderPatternComboBox.Name = "borderPatternComboBox";
            this.helpProvider.SetShowHelp(this.borderPatternComboBox, ((bool)(resources.GetObject("borderPatternComboBox.ShowHelp"))));
            this.borderPatternComboBox.Style = "";
            this.borderPatternComboBox.SelectedIndexChanged += new System.EventHandler(this.borderPatternComboBox_SelectedIndexChanged);
            // 
            // panelBorder
            // 
            this.panelBorder.Controls.Add(this.borderColorLabel);
            this.panelBorder.Controls.Add(this.borderThicknessComboBox);
            this.panelBorder.Controls.Add(this.unitComboBox);
            this.panelBorder.Controls.Add(this.borderPatternLabel);
            this.panelBorder.Controls.Add(this.borderColorComboBox);
            this.panelBorder.Controls.Add(this.unitsLabel);
            this.panelBorder.Controls.Add(this.borderPatternComboBox);
            this.panelBorder.Controls.Add(this.borderThicknessLabel);
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.Name = "panelBorder";
            this.helpProvider.SetShowHelp(this.panelBorder, ((bool)(resources.GetObject("panelBorder.ShowHelp"))));
            // 
            // captionBarBorder
            // 
            resources.ApplyResources(this.captionBarBorder, "captionBarBorder");
            this.captionBarBorder.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarBorder.CheckBoxVisible = true;
            this.captionBarBorder.Checked = true;
            this.captionBarBorder.HelpKeyword = null;
            this.captionBarBorder.Name = "captionBarBorder";
            this.helpProvider.SetShowHelp(this.captionBarBorder, ((bool)(resources.GetObject("captionBarBorder.ShowHelp"))));
            this.captionBarBorder.CheckedChanged += new System.EventHandler(this.captionBarBorder_CheckedChanged);
            // 
            // previewPanel
            // 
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
            this.previewCaptionBar.HelpKeyword = null;
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // symbolizationPreview
            // 
            this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.symbolizationPreview, "symbolizationPreview");
            this.symbolizationPreview.Name = "symbolizationPreview";
            this.helpProvider.SetShowHelp(this.symbolizationPreview, ((bool)(resources.GetObject("symbolizationPreview.ShowHelp"))));
            // 
            // lastPanel
            // 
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
            // panelFillCaption
            // 
            this.panelFillCaption.Controls.Add(this.captionBarFill);
            resources.ApplyResources(this.panelFillCaption, "panelFillCaption");
            this.panelFillCaption.Name = "panelFillCaption";
            this.helpProvider.SetShowHelp(this.panelFillCaption, ((bool)(resources.GetObject("panelFillCaption.ShowHelp"))));
            // 
            // panelBorderCaption
            // 
            this.panelBorderCaption.Controls.Add(this.captionBarBorder);
            resources.ApplyResources(this.panelBorderCaption, "panelBorderCaption");
            this.panelBorderCaption.Name = "panelBorderCaption";
            this.helpProvider.SetShowHelp(this.panelBorderCaption, ((bool)(resources.GetObject("panelBorderCaption.ShowHelp"))));
            // 
            // AreaEditor
            //
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(lastPanel);
            this.Controls.Add(previewPanel);
            this.Controls.Add(panelBorder);
            this.Controls.Add(this.panelBorderCaption);
            this.Controls.Add(panelFill);
            this.Controls.Add(this.panelFillCaption);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AreaEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AreaEditor_HelpRequested);
            this.panelFill.ResumeLayout(false);
            this.panelBackgroundColor.ResumeLayout(false);
            this.panelTransparency.ResumeLayout(false);
            this.panelTransparency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTransparency)).EndInit();
            this.panelBorder.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.panelFillCaption.ResumeLayout(false);
            this.panelBorderCaption.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void AreaEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            captionBar_HelpButtonClick(sender, hlpevent);
        }

        private void captionBarFill_CheckedChanged(object sender, System.EventArgs e)
        {
            panelFill.Enabled = captionBarFill.Checked;
            AreaSymbolizationFill symbolization = newRule.AreaSymbolization2D;

            if (null != symbolization)
            {
                if (captionBarFill.Checked)
                {
                    symbolization.Fill = newFill;
                }
                else
                {
                    symbolization.Fill = null;
                }
            }

            hasChanged = true;
        }

        private void captionBarBorder_CheckedChanged(object sender, System.EventArgs e)
        {
            panelBorder.Enabled = captionBarBorder.Checked;
            AreaSymbolizationFill symbolization = newRule.AreaSymbolization2D;

            if (null != symbolization)
            {
                if (captionBarBorder.Checked)
                {
                    symbolization.Stroke = newEdge;
                }
                else
                {
                    symbolization.Stroke = null;
                }
            }

            hasChanged = true;
        }

        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            AreaSymbolizationFill symbolization = DefaultSymbolizations.DefaultAreaSymbolization();
            newFill = symbolization.Fill;
            newEdge = symbolization.Stroke;

            AreaSymbolizationFill currentSymbolization = newRule.AreaSymbolization2D;
            if (null != currentSymbolization)
            {
                if (currentSymbolization.Fill is null)
                {
                    symbolization.Fill = null;
                }

                if (currentSymbolization.Stroke is null)
                {
                    symbolization.Stroke = null;
                }
            }

            newRule.AreaSymbolization2D = symbolization;

            captionBarFill.Checked = true;
            captionBarBorder.Checked = true;
            UpdateUI();
            hasChanged = true;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            AreaSymbolizationFill symbolization = newRule.AreaSymbolization2D;

            if (hasChanged)
            {
                commandHandler.AddCommand(new ApplyAreaSymbolizationCommand(oldRule, symbolization));
            }

            Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void borderColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(borderColorComboBox.Color);
            newEdge.Color = color;
            hasChanged = true;
        }

        private void unitComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            LengthUnit newUnit = unitComboBox.SelectedItem;
            if (newUnit != newEdge.Unit)
            {
                if (double.TryParse(newEdge.Thickness, System.Globalization.NumberStyles.Float,
                    System.Globalization.NumberFormatInfo.InvariantInfo, out double thickness))
                {
                    thickness = LengthConversion.UnitToMeters(newEdge.Unit, thickness);
                    thickness = LengthConversion.MetersToUnit(newUnit, thickness);
                    newEdge.Thickness = thickness.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                    borderThicknessComboBox.Unit = newUnit;
                    borderThicknessComboBox.LineWeight = thickness;
                }
                newEdge.Unit = newUnit;
                hasChanged = true;
            }
        }

        private void borderThicknessComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string thickness = borderThicknessComboBox.LineWeight.ToString(CultureInfo.InvariantCulture);
            newEdge.Thickness = thickness;
            hasChanged = true;
        }

        private void borderPatternComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            newEdge.LineStyle = borderPatternComboBox.Style;
            hasChanged = true;
        }


        private void fillPatternComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            newFill.FillPattern = fillPatternComboBox.Pattern;
            panelTransparency.Enabled = newFill.FillPattern == SOLID;
            panelBackgroundColor.Enabled = newFill.FillPattern != SOLID;
            UpdateFillForegroundColor();
            hasChanged = true;
        }

        private void fillForegroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateFillForegroundColor();
            hasChanged = true;
        }

        private void fillBackgroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(fillBackgroundColorComboBox.Color);
            newFill.BackgroundColor = color;
            hasChanged = true;
        }

        private void trackBarTransparency_Scroll(object sender, System.EventArgs e)
        {
            transparency = trackBarTransparency.Value;
            textBoxTransparency.Text = transparency.ToString();
            UpdateFillForegroundColor();
            hasChanged = true;
        }

        private void textBoxTransparency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {            
            bool valid = double.TryParse(textBoxTransparency.Text, NumberStyles.Integer, null, out double result);
            valid &= result >= 0 && result <= 100;
            if (valid)
            {
                transparency = (int)result;
                trackBarTransparency.Value = (int)result;
                UpdateFillForegroundColor();
                hasChanged = true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this, LocalizedStringsS.GetString("AreaEditor.TransparencyPrompt"),
                    LocalizedStringsS.GetString("AreaEditor.InvalidValue"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                textBoxTransparency.Text = transparency.ToString();
                textBoxTransparency.SelectionStart = 0;
                textBoxTransparency.SelectionLength = textBoxTransparency.Text.Length;
                textBoxTransparency.Focus();
            }
        }

        private void UpdateFillForegroundColor()
        {
            var color = fillForegroundColorComboBox.Color;

            if (newFill.FillPattern == SOLID)
            {
                color = System.Drawing.Color.FromArgb((int)(System.Math.Round((100 - transparency) / 100.0 * 255)), color);
            }

            newFill.ForegroundColor = Conversion.ColorToString(color);
        }

        public class ApplyAreaSymbolizationCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private AreaRule rule;
            private AreaSymbolizationFill original;
            private AreaSymbolizationFill changed;

            public ApplyAreaSymbolizationCommand(AreaRule rule, AreaSymbolizationFill changed) : base(LocalizedStringsS.GetString("AreaEditor.ApplySymbolization"))
            {
                this.rule = rule;
                AreaSymbolizationFill symbolization = rule.AreaSymbolization2D;
                if (symbolization != null)
                {
                    this.original = symbolization.Clone() as AreaSymbolizationFill;
                }
                if (changed != null)
                {
                    this.changed = changed.Clone() as AreaSymbolizationFill;
                }
            }

            public override void Execute()
            {
                base.Execute();
                rule.AreaSymbolization2D = changed?.Clone() as AreaSymbolizationFill;
            }

            public override void Undo()
            {
                base.Undo();
                rule.AreaSymbolization2D = original?.Clone() as AreaSymbolizationFill;
            }
        }
    }
}
