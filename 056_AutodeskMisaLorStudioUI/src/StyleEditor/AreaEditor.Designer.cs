using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor 
{
    public class AreaEditor : Form
    {
        private const string SOLID = "Solid";

        private ColorComboBox borderColorComboBox;
        private Dialogs.LineWeightComboBox borderThicknessComboBox;
        private ColorComboBox fillForegroundColorComboBox;
        private ColorComboBox fillBackgroundColorComboBox;
        private Dialogs.FillPatternComboBox fillPatternComboBox;
        private Label borderColorLabel;
        private Label borderPatternLabel;
        private Label borderThicknessLabel;
        private Label fillBackgroundLabel;
        private Label fillForegroundLabel;
        private Label fillPatternLabel;
        private Dialogs.LineStyleComboBox borderPatternComboBox;
        private Label unitsLabel;
        private Gis.UI.StyleEditor.UnitComboBox unitComboBox;
        private HelpProvider helpProvider;
        private Panel panelFill;
        private StudioCaptionBar captionBarFill;
        private Panel panelBorder;
        private StudioCaptionBar captionBarBorder;
        private Panel previewPanel;
        private StudioCaptionBar previewCaptionBar;
        private SymbolizationPreview symbolizationPreview;
        private Panel lastPanel;
        private Button cancelButton;
        private Button buttonReset;
        private Button okButton;
        private Panel panelFillCaption;
        private Panel panelBorderCaption;
        private Label labelTransparency;
        private TrackBar trackBarTransparency;
        private TextBox textBoxTransparency;
        private Panel panelTransparency;
        private Label labelMinTransparency;
        private Label labelMaxTransparency;
        private Panel panelBackgroundColor;

        private AreaRule oldRule;
        private AreaRule newRule;
        private Fill newFill;
        private Stroke newStroke;

        private bool hasChanged;

        private Command.CommandHandler commandHandler;

        /// <summary>
        /// Constructs an Area Editor
        /// </summary>
        /// <param name="commandHandler">The command handler to associate changes to this rule witih</param>
        public AreaEditor(Command.CommandHandler commandHandler)
        {
            this.InitializeComponent();

            // Make the Area Editor respond to Enter and Esc
            AcceptButton = okButton;
            CancelButton = cancelButton;

            // Set up the help namespace to work for this dialog
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            this.commandHandler = commandHandler;
        }

        /// <summary>
        /// Set the Area Rule to use to update the UI
        /// </summary>
        public AreaRule Rule
        {
            set
            {
                // get our old rule and clone it to make the new rule
                this.oldRule = value;
                this.newRule = this.oldRule.Clone() as AreaRule;

                // start out not as changed yes and check to make sure our object 
                // is sane and that changes didn't cause the state/UI to change
                this.hasChanged = false;

                if (null == this.newRule.AreaSymbolization2D)
                {
                    // our rule didn't have any symbolization, so let's setup the default
                    this.newRule.AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
                    this.hasChanged = true;
                }

                // check to see if we have fill or not
                if (null == this.newRule.AreaSymbolization2D.Fill)
                {
                    this.newFill = new Fill();
                }
                else
                {
                    this.newFill = this.newRule.AreaSymbolization2D.Fill;
                }

                // check to see if we have an outline or not
                if (null == this.newRule.AreaSymbolization2D.Stroke)
                {
                    this.newStroke = new Stroke();
                }
                else
                {
                    this.newStroke = this.newRule.AreaSymbolization2D.Stroke;
                }

                // compute and cache the transparency value here,
                // in case we need it later (when trackbar/text field updated)
                byte alpha = Conversion.StringToColor(this.newFill.ForegroundColor).A;
                this.transparency = (int)Math.Round((255 - alpha) * 100 / 255f);

                this.symbolizationPreview.Object = this.newRule;
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Updates the UI based on the new rule
        /// </summary>
        void UpdateUI()
        {
            this.captionBarFill.Checked = (null != this.newRule.AreaSymbolization2D.Fill);
            this.fillForegroundColorComboBox.Color = Color.FromArgb(0xff, Conversion.StringToColor(this.newFill.ForegroundColor));
            this.fillPatternComboBox.Pattern = this.newFill.FillPattern;
            this.panelTransparency.Enabled = (this.newFill.FillPattern == SOLID);  // disable transparency if not using Solid
            this.trackBarTransparency.Value = this.transparency;
            this.textBoxTransparency.Text = this.transparency.ToString();
            this.panelBackgroundColor.Enabled = (this.newFill.FillPattern != SOLID); // only used by non-Solid patterns
            this.fillBackgroundColorComboBox.Color = Conversion.StringToColor(this.newFill.BackgroundColor);

            this.captionBarBorder.Checked = (null != this.newRule.AreaSymbolization2D.Stroke);
            this.borderColorComboBox.Color = Conversion.StringToColor(this.newStroke.Color);
            this.unitComboBox.SelectedItem = this.newStroke.Unit;
            this.borderThicknessComboBox.Unit = this.newStroke.Unit;
            double borderWeight;
            if (double.TryParse(this.newStroke.Thickness, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out borderWeight))
            {
                this.borderThicknessComboBox.LineWeight = borderWeight;
            }
            this.borderPatternComboBox.Style = this.newStroke.LineStyle;
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaEditor));
            this.borderColorLabel = new System.Windows.Forms.Label();
            this.borderPatternLabel = new System.Windows.Forms.Label();
            this.borderThicknessLabel = new System.Windows.Forms.Label();
            this.panelFill = new System.Windows.Forms.Panel();
            this.panelBackgroundColor = new System.Windows.Forms.Panel();
            this.fillBackgroundColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.fillBackgroundLabel = new System.Windows.Forms.Label();
            this.panelTransparency = new System.Windows.Forms.Panel();
            this.labelMaxTransparency = new System.Windows.Forms.Label();
            this.labelMinTransparency = new System.Windows.Forms.Label();
            this.trackBarTransparency = new System.Windows.Forms.TrackBar();
            this.textBoxTransparency = new System.Windows.Forms.TextBox();
            this.labelTransparency = new System.Windows.Forms.Label();
            this.fillPatternComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.FillPatternComboBox();
            this.fillPatternLabel = new System.Windows.Forms.Label();
            this.fillForegroundColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.fillForegroundLabel = new System.Windows.Forms.Label();
            this.captionBarFill = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.borderPatternComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox();
            this.borderThicknessComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
            this.borderColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.captionBarBorder = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.symbolizationPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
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
            resources.ApplyResources(this.fillBackgroundColorComboBox, "fillBackgroundColorComboBox");
            this.fillBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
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
            resources.ApplyResources(this.fillForegroundColorComboBox, "fillForegroundColorComboBox");
            this.fillForegroundColorComboBox.Color = System.Drawing.Color.Empty;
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
            this.captionBarFill.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarFill.Name = "captionBarFill";
            this.helpProvider.SetShowHelp(this.captionBarFill, ((bool)(resources.GetObject("captionBarFill.ShowHelp"))));
            this.captionBarFill.TabStop = false;
            this.captionBarFill.CheckedChanged += new System.EventHandler(this.captionBarFill_CheckedChanged);
            // 
            // unitComboBox
            // 
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.SelectedItem = Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
            this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
            this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.MapUnits;
            this.unitComboBox.Tooltip = "";
            this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
            // 
            // borderPatternComboBox
            // 
            resources.ApplyResources(this.borderPatternComboBox, "borderPatternComboBox");
            this.borderPatternComboBox.Name = "borderPatternComboBox";
            this.helpProvider.SetShowHelp(this.borderPatternComboBox, ((bool)(resources.GetObject("borderPatternComboBox.ShowHelp"))));
            this.borderPatternComboBox.Style = "";
            this.borderPatternComboBox.SelectedIndexChanged += new System.EventHandler(this.borderPatternComboBox_SelectedIndexChanged);
            // 
            // borderThicknessComboBox
            // 
            resources.ApplyResources(this.borderThicknessComboBox, "borderThicknessComboBox");
            this.borderThicknessComboBox.LineWeight = 0;
            this.borderThicknessComboBox.Name = "borderThicknessComboBox";
            this.helpProvider.SetShowHelp(this.borderThicknessComboBox, ((bool)(resources.GetObject("borderThicknessComboBox.ShowHelp"))));
            this.borderThicknessComboBox.Tooltip = "";
            this.borderThicknessComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
            this.borderThicknessComboBox.SelectedIndexChanged += new System.EventHandler(this.borderThicknessComboBox_SelectedIndexChanged);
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
            this.borderColorComboBox.SelectedIndexChanged += new System.EventHandler(this.borderColorComboBox_SelectedIndexChanged);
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
            this.captionBarBorder.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.captionBarBorder, "captionBarBorder");
            this.captionBarBorder.CheckBoxVisible = true;
            this.captionBarBorder.Checked = true;
            this.captionBarBorder.HelpNamespace = MisaLorStudio.HelpNamespace;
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
            this.previewCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // symbolizationPreview
            // 
            resources.ApplyResources(this.symbolizationPreview, "symbolizationPreview");
            this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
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
            this.Controls.Add(this.lastPanel);
            this.Controls.Add(this.previewPanel);
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this.panelBorderCaption);
            this.Controls.Add(this.panelFill);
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

        private void captionBarFill_CheckedChanged(object sender, EventArgs e)
        {
            // update our UI and the preview
            this.panelFill.Enabled = this.captionBarFill.Checked;
            if (this.captionBarFill.Checked)
            {
                this.newRule.AreaSymbolization2D.Fill = this.newFill;
            }
            else
            {
                this.newRule.AreaSymbolization2D.Fill = null;
            }

            // mark our state as changed so the command is registered later
            this.hasChanged = true;
        }

        private void captionBarBorder_CheckedChanged(object sender, EventArgs e)
        {
            // update our UI and the preview
            this.panelBorder.Enabled = this.captionBarBorder.Checked;
            if (this.captionBarBorder.Checked)
            {
                this.newRule.AreaSymbolization2D.Stroke = this.newStroke;
            }
            else
            {
                this.newRule.AreaSymbolization2D.Stroke = null;
            }

            // mark our state as changed so the command is registered later
            this.hasChanged = true;
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            AreaSymbolizationFill symbol = DefaultSymbolizations.DefaultAreaSymbolization();
            this.newFill = symbol.Fill;
            this.newStroke = symbol.Stroke;

            if (null == this.newRule.AreaSymbolization2D.Fill)
            {
                symbol.Fill = null;
            }
            if (null == this.newRule.AreaSymbolization2D.Stroke)
            {
                symbol.Stroke = null;
            }

            this.newRule.AreaSymbolization2D = symbol;
            this.UpdateUI();

            // mark state as changed so the proper command is registered
            this.hasChanged = true;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // if the state has changed, register the proper command
            if (this.hasChanged)
            {
                this.commandHandler.AddCommand(new ApplyAreaSymbolizationCommand(this.oldRule, this.newRule.AreaSymbolization2D));
            }
            
            this.Close();
        }


        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void borderColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update our stroke color based upon the combo box change
            string strokeColor = Conversion.ColorToString(borderColorComboBox.Color);
            newStroke.Color = strokeColor;

            this.hasChanged = true;
        }

        private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            LengthUnit newUnit = (LengthUnit)unitComboBox.SelectedItem;
            if (newUnit != newStroke.Unit)
            {
                // convert our stroke to the new units
                double weight;
                if (double.TryParse(this.newStroke.Thickness, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out weight))
                {
                    weight = Gis.Utility.LengthConversion.UnitToMeters(this.newStroke.Unit, weight);
                    weight = Gis.Utility.LengthConversion.MetersToUnit(newUnit, weight);
                    this.newStroke.Thickness = weight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                    this.borderThicknessComboBox.Unit = newUnit;
                    this.borderThicknessComboBox.LineWeight = weight;
                }
                this.newStroke.Unit = newUnit;
                this.hasChanged = true;
            }
        }

        private void borderThicknessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update our thickness
            string thickness = this.borderThicknessComboBox.LineWeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            this.newStroke.Thickness = thickness;
            this.hasChanged = true;
        }

        private void borderPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // line style
            this.newStroke.LineStyle = this.borderPatternComboBox.Style;
            this.hasChanged = true;
        }

        private void fillPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // get the fill pattern
            this.newFill.FillPattern = this.fillPatternComboBox.Pattern;
            this.panelTransparency.Enabled = (this.newFill.FillPattern == SOLID);  // disable transparency if not using Solid
            this.panelBackgroundColor.Enabled = (this.newFill.FillPattern != SOLID); // only used by non-Solid patterns

            // update fill color in case pattern changes the transparncy
            this.UpdateFillForegroundColor();

            this.hasChanged = true;
        }

        private void fillForegroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateFillForegroundColor();
            this.hasChanged = true;
        }

        private void fillBackgroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string backgroundColor = Conversion.ColorToString(this.fillBackgroundColorComboBox.Color);
            this.newFill.BackgroundColor = backgroundColor;

            this.hasChanged = true;
        }

        // cache the transparency value here, in case we need it later
        private int transparency;

        private void trackBarTransparency_Scroll(object sender, EventArgs e)
        {
            // get the transparency value from the slider control
            this.transparency = this.trackBarTransparency.Value;

            // update the UI and the fill color for the preview
            this.textBoxTransparency.Text = transparency.ToString();
            this.UpdateFillForegroundColor();

            this.hasChanged = true;
        }

        private void textBoxTransparency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double val;
            bool valid = double.TryParse(this.textBoxTransparency.Text, System.Globalization.NumberStyles.Integer, null, out val);
            valid &= ((val >= 0) && (val <= 100));
            if (valid)
            {
                // set the tranparency and update the trackbar control
                this.transparency = (int)val;
                this.trackBarTransparency.Value = (int)val;

                // update the preview
                this.UpdateFillForegroundColor();
                this.hasChanged = true;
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

        /// <summary>
        /// Set the current fill foreground color without updating the combo box
        /// </summary>
        private void UpdateFillForegroundColor()
        {
            Color transparentFillColor = this.fillForegroundColorComboBox.Color;
            if (this.newFill.FillPattern == SOLID)
            {
                transparentFillColor = Color.FromArgb((int)Math.Round((100 - this.transparency) * 255 / 100f), transparentFillColor);
            }

            this.newFill.ForegroundColor = Conversion.ColorToString(transparentFillColor);
        }

        public class ApplyAreaSymbolizationCommand : Command.Command
        {
            private AreaRule rule;
            private AreaSymbolizationFill original;
            private AreaSymbolizationFill changed;

            public ApplyAreaSymbolizationCommand(AreaRule rule, AreaSymbolizationFill changed)
                : base(LocalizedStrings.GetString("AreaEditor.ApplySymbolization"))
            {
                this.rule = rule;

                this.original = (null == this.rule.AreaSymbolization2D) ? null : this.rule.AreaSymbolization2D.Clone() as AreaSymbolizationFill;
                this.changed = changed.Clone() as AreaSymbolizationFill;
            }

            public override void Execute()
            {
                base.Execute();

                this.rule.AreaSymbolization2D = this.changed.Clone() as AreaSymbolizationFill;
            }

            public override void Undo()
            {
                base.Undo();

                this.rule.AreaSymbolization2D = (null == this.original) ? null : this.original.Clone() as AreaSymbolizationFill;
            }
        }
    }
}
