/*
 * Builds a set of color rules that theme a grid surface by height, slope or aspect, and applies
 * them to a grid color stylization as one undoable step. SetContents gives the dialog a layer, a
 * grid, a band and the live stylization. The condition, distribution, rule count, style or
 * palette, and legend settings then drive a preview copy (tempFts) whose rules are interpolated
 * between a first and a last rule. On OK, Apply computes class breaks by equal interval, standard
 * deviation, quantile or Jenks, writes range filters onto clones of the preview rules, and
 * rebuilds the live rules through remove and insert commands grouped in one composite command.
 * Idle callbacks re-run the color interpolation after a style change, and per-condition min and
 * max values are cached until the band changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Autodesk.Gis;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using ProgressBar = Autodesk.Spatial.Studio.Fdo.ProgressBar;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    public partial class GisGridThemingDialog : System.Windows.Forms.Form, IdleInterface
    {
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel symbolPanel;
        private System.Windows.Forms.Panel legendLabelPanel;
        private System.Windows.Forms.Panel conditionPanel;
        /// <summary>
        /// These three choose where Apply puts new rules. Replace removes the existing filtered
        /// rules. End appends after the existing rules, but before a trailing rule with an empty
        /// filter. Beginning inserts from index 0.
        /// </summary>
        private System.Windows.Forms.RadioButton endRadioButton;
        private System.Windows.Forms.RadioButton replaceRadioButton;
        private System.Windows.Forms.RadioButton beginningRadioButton;
        /// <summary>
        /// Its Validating handler commits the rule count, so a typed number takes effect only when
        /// focus leaves the box.
        /// </summary>
        private System.Windows.Forms.TextBox numberRulesTextBox;
        private System.Windows.Forms.ComboBox conditionComboBox;
        private System.Windows.Forms.ComboBox distributionComboBox;
        private System.Windows.Forms.Label distributionLabel;
        private System.Windows.Forms.TextBox maximumTextBox;
        private System.Windows.Forms.TextBox minimumTextBox;
        private System.Windows.Forms.Label maximumLabel;
        private System.Windows.Forms.Label minimumLabel;
        private System.Windows.Forms.Label conditionLabel;
        private System.Windows.Forms.ComboBox legendFormatComboBox;
        private System.Windows.Forms.Label legendFormatLabel;
        private System.Windows.Forms.TextBox legendNameTextBox;
        private System.Windows.Forms.Label legendNameLabel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label createLabel;
        /// <summary>
        /// Shows tempFts; NumRules and ProcessFeatureTypeStyle rebind it each time they build a new
        /// tempFts.
        /// </summary>
        private GridThemeColorPreview stylePreview;
        private System.Windows.Forms.Button editSymbolButton;
        private System.Windows.Forms.Label rulesLabel;
        private System.Windows.Forms.GroupBox rulesGroupBox;
        private System.Windows.Forms.GroupBox horizontalLine;
        private Autodesk.Gis.Forms.CaptionBar rulesCaptionBar;
        private Autodesk.Gis.Forms.CaptionBar conditionCaptionBar;
        private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
        private Autodesk.Gis.Forms.CaptionBar legendLabelCaptionBar;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button buttonReset;
        /// <summary>
        /// With styleRadio checked, rules take interpolated colors and the count is typed. With
        /// paletteRadio checked, the selected ramp fixes both the count and the colors.
        /// </summary>
        private System.Windows.Forms.ComboBox paletteCombo;
        private System.Windows.Forms.RadioButton paletteRadio;
        private System.Windows.Forms.RadioButton styleRadio;

        /// <summary>
        /// Layer from the last SetContents; a different instance by reference makes SetContents
        /// reset the condition, distribution and legend format selections.
        /// </summary>
        GridLayerDefinition gridLayer;
        /// <summary>
        /// Supplies the height range, mean, deviation, distinct values and cell values; its
        /// SlopeBand and AspectBand are read instead when slope or aspect is the condition.
        /// </summary>
        MgdGisBand gisBand = null;
        MgdGisGrid gisGrid = null;
        /// <summary>
        /// Holds the three condition properties in combo box order, so a conditionComboBox index is
        /// also an index here and into minValues, maxValues and propertyValues.
        /// </summary>
        System.Collections.ArrayList properties; // FeatureProperty
        // Provides access to the array of property values for each of the properties
        // queried in properties above.
        PropertyArrayCollection propertyValues;

        /// <summary>
        /// The live stylization from SetContents; Apply changes it only through commands on
        /// commandHandler, so the result can be undone.
        /// </summary>
        GridColorStylization colorStyle = null; // FeatureTypeStyle to hold ColorRules (aka FeatureTypeRules in theme editor)
        /// <summary>
        /// Preview working copy holding NumRules rules interpolated from firstRule to lastRule;
        /// Apply clones its rules as the template for each new class.
        /// </summary>
        GridColorStylization tempFts = null;

        /// <summary>
        /// Endpoints of the color interpolation, created once per dialog by
        /// ProcessFeatureTypeStyle; their ModelChanged events set styleChanged so the idle handler
        /// re-interpolates.
        /// </summary>
        GridColorRule firstRule = null;
        GridColorRule lastRule = null;
        /// <summary>
        /// Set by rule changes and by styleRadio, and cleared by Application_Idle after it has
        /// looked at it.
        /// </summary>
        bool styleChanged = false;

        /// <summary>
        /// When set, the next idle callback sets NumRules to the count of distinct values inside
        /// the current min and max.
        /// </summary>
        bool numUniquesChanged = false;

        CommandHandler commandHandler;
        /// <summary>
        /// True once Apply has opened a composite command. Apply resets it first and closes the
        /// group only if it was opened, so an apply that adds no command leaves no empty group.
        /// </summary>
        bool compositeCommand = false;


        /// <summary>
        /// The following two arrays store the upper and lower inclusive bounds category
        /// for each property that is queried.  They are used because to avoid re-querying
        /// for these values if queried within the same instance of this dialog.
        /// If null for a specific property, then that property is re-queried.
        /// </summary>
        double minValue, maxValue;
        /// <summary>
        /// Boxed doubles per condition index. SetContents nulls every entry when the band changes,
        /// so a new band is never shown with the previous band's range.
        /// </summary>
        object[] minValues;
        object[] maxValues;

        #region Constants
        //Theming values
        private const double MINASPECT = 0.0;
        /// <summary>
        /// Aspect is bounded to 0 to 360 and slope to 0 to 90. These bounds seed the min and max
        /// when those conditions are chosen, and PropertyValueIsValid rejects typed values outside
        /// them.
        /// </summary>
        private const double MAXASPECT = 360;
        private const double MINSLOPE = 0;
        private const double MAXSLOPE = 90;
        #endregion

        /// <summary>
        /// Filled by LoadRamps with one slot per palette file. It stays null when no ramp folder is
        /// returned, and the palette code then skips its color changes.
        /// </summary>
        Color[][] colorRamps = null;
        /// <summary>
        /// okButton_Click runs Apply only while this is true; the SettingsChanged setter keeps it
        /// false whenever NumRules is zero or less.
        /// </summary>
        bool settingsChanged = true; // true because we want to init the preview

        /// <summary>
        /// Rule count behind NumRules; its setter rebuilds tempFts whenever it is assigned.
        /// </summary>
        int numRules = 5;
        int previousNumRules = 5;

        /// <summary>
        /// Band name placed inside every filter string, as in Height(bandName); it keeps its last
        /// value when SetContents gets a null band.
        /// </summary>
        private string bandName = "";

        #region Idle
        /// <summary>
        /// Exposed through IdleInterface.IdleRequested; StyleOrLabelChanged and
        /// styleRadio_CheckedChanged set it after a style change.
        /// </summary>
        bool m_bIdleRequested = false;
        int m_iPriority = 0;

        bool IdleInterface.IdleRequested
        {
            get => m_bIdleRequested;
            set => m_bIdleRequested = value;
        }

        int IdleInterface.Priority
        {
            get => m_iPriority;
            set => m_iPriority = value;
        }
        #endregion Idle

        /// <summary>
        /// Returns the raw text box text, which may still be the prompt string the constructor puts
        /// there.
        /// </summary>
        public string LabelText
        {
            get => this.legendNameTextBox.Text;
        }

        /// <summary>
        /// Index into the three legend formats added by InitializeLegendFormatList, or -1 when
        /// nothing is selected.
        /// </summary>
        public int LabelFormat
        {
            get => this.legendFormatComboBox.SelectedIndex;
        }

        // map the condition property to correct calculate value
        string[] distMethods = new string[] { "EQUAL_DIST", "STDEV_DIST", "QUANT_DIST", "JENK_DIST" };
        /// <summary>
        /// Localized display names shown in conditionComboBox and matched against its text. The
        /// *_PROPERTY names below are the fixed names that SetRangeRule writes into range filters
        /// instead.
        /// </summary>
        string HEIGHT_CONDITION = LocalizedStringsS.GetString("GisGridThemingDialog.Height");
        string ASPECT_CONDITION = LocalizedStringsS.GetString("GisGridThemingDialog.Aspect");
        string SLOPE_CONDITION = LocalizedStringsS.GetString("GisGridThemingDialog.Slope");
        string HEIGHT_PROPERTY = "Height";
        string ASPECT_PROPERTY = "Aspect";
        string SLOPE_PROPERTY = "Slope";
        string DEFAULT_COLOR = LocalizedStringsS.GetString("GisGridThemingDialog.DefaultRuleColor");

        #region Constructors


        /// <summary>
        /// Registers with the idle manager, which Dispose undoes, then loads palette ramps and the
        /// three conditions. The dialog has no band or stylization until SetContents is called.
        /// </summary>
        public GisGridThemingDialog(CommandHandler commandHandler)
        {
            IdleManager.Instance().AddIdle(this, 1);
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // LoadRamps fills paletteCombo, so it has to follow InitializeComponent.
            LoadRamps();

            properties = new ArrayList();

            legendNameTextBox.Text = LocalizedStringsS.GetString("GisGridThemingDialog.LegendLabelPrompt");
            // The designer sets these caption bars checked before the handlers are attached here,
            // so the handlers first run on a later change.
            conditionCaptionBar.CheckedChanged += ConditionCheckedChanged;
            styleCaptionBar.CheckedChanged += StyleCheckedChanged;
            legendLabelCaptionBar.CheckedChanged += LegendLabelCheckedChanged;
            rulesCaptionBar.HelpButtonClick += captionBar_HelpButtonClick;
            // Adds the condition items but selects none, so the min and max query waits until
            // SetContents selects one.
            InitPropertyArray();

            this.commandHandler = commandHandler;
        }

        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "theme_surface");
        }

        /// <summary>
        /// Setting this also writes the round-trip ("R") text into the minimum box and marks the
        /// settings changed, so code that updates the field refreshes the UI as well.
        /// </summary>
        private double MinProperyValue
        {
            get => this.minValue;
            set
            {
                this.minValue = value;
                this.minimumTextBox.Text = value.ToString("R");
                this.SettingsChanged = true;
            }
        }

        /// <summary>
        /// Upper-bound counterpart of MinProperyValue, writing to the maximum box.
        /// </summary>
        private double MaxPropertyValue
        {
            get => this.maxValue;
            set
            {
                this.maxValue = value;
                this.maximumTextBox.Text = value.ToString("R");
                this.SettingsChanged = true;
            }
        }

        /// <summary>
        /// Creates Height, Slope and Aspect as double properties, in that order, so combo index 0
        /// is height. The caches are sized from properties.Count, so this runs before any condition
        /// is selected.
        /// </summary>
        void InitPropertyArray()
        {
            FeatureProperty p1 = new FeatureProperty();
            p1.Name = HEIGHT_CONDITION;
            p1.DataType = FeatureDataType.DataType_Double;
            FeatureProperty p2 = new FeatureProperty();
            p2.Name = SLOPE_CONDITION;
            p2.DataType = FeatureDataType.DataType_Double;
            FeatureProperty p3 = new FeatureProperty();
            p3.Name = ASPECT_CONDITION;
            p3.DataType = FeatureDataType.DataType_Double;

            properties.Add(p1);
            // The combo shows the quoted form when a localized name has a space, while properties
            // keeps the plain name.
            conditionComboBox.Items.Add(this.AddQuotesIfNeeded(p1.Name));
            properties.Add(p2);
            conditionComboBox.Items.Add(this.AddQuotesIfNeeded(p2.Name));
            properties.Add(p3);
            conditionComboBox.Items.Add(this.AddQuotesIfNeeded(p3.Name));

            // PropertyArrayCollection reads properties in its constructor, so it is created only
            // after all three are added.
            this.propertyValues = new PropertyArrayCollection(this, this.properties.Count);
            this.minValues = new object[this.properties.Count];
            this.maxValues = new object[this.properties.Count];
        }
        #endregion

        #region Public Members


        /// <summary>
        /// Returns the RuleCollection containing the rules for the specified
        /// settings in UI.
        /// </summary>

        public GridColorStylization ColorStyle
        {
            get
            {
                return this.colorStyle;
            }
        }

        /// <summary>
        /// Sets the contents for this dialog.
        /// </summary>
        /// <param name="layer">The grid layer definition that contains this data.</param>
        /// <param name="fts">The color stylization for this layer.</param>
        public void SetContents(GridLayerDefinition layer, MgdGisGrid gisGrid, MgdGisBand gisBand, GridColorStylization fts)
        {
            // Tracks whether the selections must be reset: either a new layer object or a
            // different band triggers it.
            bool resetUI = false;
            if (!ReferenceEquals(this.gridLayer, layer))
            {
                this.gridLayer = layer;
                resetUI = true;
            }

            // Stash the Band name.  all we should need from here.
            if (gisBand != null)
                this.bandName = gisBand.Name;

            // A null current band always counts as changed, so the first call clears the caches.
            if (this.gisBand == null || !this.gisBand.Equals(gisBand))
            {
                // clear cached property values
                for (int i = 0; i < this.conditionComboBox.Items.Count; i++)
                {
                    // Loops over the combo box count, which equals properties.Count because both
                    // are filled together.
                    this.minValues[i] = this.maxValues[i] = null;
                }
                this.gisBand = gisBand;
                resetUI = true;
            }

            // ProcessFeatureTypeStyle binds the preview to gisGrid and labels rules from
            // gridLayer, so both are set before it runs.
            this.gisGrid = gisGrid;
            this.colorStyle = fts;
            this.ProcessFeatureTypeStyle();

            if (resetUI && this.gridLayer != null)
            {
                if (conditionComboBox.Items.Count > 0)
                {
                    // Selecting -1 and then 0 raises SelectedIndexChanged even when index 0 was
                    // already selected, so the min and max are reloaded for the new band.
                    this.conditionComboBox.SelectedIndex = -1;
                    this.conditionComboBox.SelectedIndex = 0;
                }
                // Index 0 is equal distribution, and the first legend format.
                this.distributionComboBox.SelectedIndex = 0;
                this.legendFormatComboBox.SelectedIndex = 0;
            }
        }
        #endregion Public Members

        #region Private Members
        /// <summary>
        /// Example: a name "Slope Angle" is returned wrapped in double quotes, while "Height" is
        /// returned unchanged.
        /// </summary>
        private string AddQuotesIfNeeded(string name)
        {
            if (name.IndexOf(" ", System.StringComparison.Ordinal) > -1)
                name = "\"" + name + "\"";

            return name;
        }

        /// <summary>
        /// Creates the endpoint rules and the preview copy only while they are still null, so later
        /// calls keep the user's edits.
        /// </summary>
        private void ProcessFeatureTypeStyle()
        {
            if (this.firstRule == null)
            {
                firstRule = new GridColorRule();
                GridColor thecolor = new GridColor();
                thecolor.ExplicitColor = Conversion.ColorToString(Autodesk.Spatial.Studio.UI.Forms.ColorComboBox.colors[12]);
                firstRule.Color = thecolor;
                firstRule.Label = DefaultSymbolizations.DefaultTextSymbol();
                firstRule.Label.Text = DefaultSymbolizations.DefaultLabelText(gridLayer);                firstRule.ModelChanged += StyleOrLabelChanged;
            }

            if (this.lastRule == null)
            {
                // The last rule starts as a clone of the first and then gets its own color and
                // label.
                lastRule = firstRule.Clone() as GridColorRule;
                GridColor thecolor = new GridColor();
                thecolor.ExplicitColor = Conversion.ColorToString(Autodesk.Spatial.Studio.UI.Forms.ColorComboBox.colors[14]);
                lastRule.Color = thecolor;
                lastRule.Label = DefaultSymbolizations.DefaultTextSymbol();
                lastRule.Label.Text = DefaultSymbolizations.DefaultLabelText(gridLayer);
                lastRule.ModelChanged += StyleOrLabelChanged;
            }

            // Shows the current count in the box before the preview is built.
            this.numberRulesTextBox.Text = this.NumRules.ToString();

            // Set up the tempFts
            if (this.tempFts == null)
            {
                tempFts = new GridColorStylization();
                // The preview is bound before its rules are added. The loop then adds NumRules
                // clones of firstRule, and the two interpolator calls spread colors and labels
                // from firstRule to lastRule across them.
                stylePreview.SetContents(tempFts, gisGrid);
                for (int i = 0; i < this.NumRules; i++)
                    tempFts.ColorRules.Add(this.firstRule.Clone() as GridColorRule);
                GridThemeStyleInterpolator.InterpolateSymbolizations(firstRule, lastRule, tempFts);
                GridThemeStyleInterpolator.InterpolateLabelSymbol(firstRule, lastRule, tempFts);
            }
        }

        /// <summary>
        /// Write-only. A true value sticks only when NumRules is positive. The edit button is
        /// enabled only for a positive count with styleRadio checked.
        /// </summary>
        bool SettingsChanged
        {
            set
            {
                this.settingsChanged = value && this.NumRules > 0;
                this.editSymbolButton.Enabled = this.NumRules > 0 && this.styleRadio.Checked;
            }
        }


        /// <summary>
        /// Rebuilds the three format choices and selects the first one, which raises
        /// legendFormatComboBox_SelectedIndexChanged.
        /// </summary>
        void InitializeLegendFormatList()
        {
            this.legendFormatComboBox.Items.Clear();
            this.legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("GisGridThemingDialog.RangeOptionTo"));
            this.legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("GisGridThemingDialog.RangeOptionHyphenated"));
            this.legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("GisGridThemingDialog.RangeOptionMathematical"));
            this.legendFormatComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Handles ModelChanged from the endpoint rules. It only sets flags and leaves the
        /// re-interpolation to the next idle callback.
        /// </summary>
        private void StyleOrLabelChanged(object source, EventArgs e)
        {
            SettingsChanged = true;
            styleChanged = true;
            m_bIdleRequested = true;
        }
        #endregion Private Members

        #region Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>


        protected override void Dispose(bool disposing)
        {
            // Removes the idle registration and the rule handlers on an explicit dispose, so the
            // idle manager and the rules stop calling into a disposed form.
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
                if (components != null)
                    components.Dispose();
                if (firstRule != null)
                    firstRule.ModelChanged -= StyleOrLabelChanged;
                if (lastRule != null)
                    lastRule.ModelChanged -= StyleOrLabelChanged;
            }
            base.Dispose(disposing);
        }
        #endregion Disposal

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GisGridThemingDialog));
            this.numberRulesTextBox = new System.Windows.Forms.TextBox();
            this.conditionPanel = new System.Windows.Forms.Panel();
            this.minimumTextBox = new System.Windows.Forms.TextBox();
            this.maximumTextBox = new System.Windows.Forms.TextBox();
            this.distributionComboBox = new System.Windows.Forms.ComboBox();
            this.minimumLabel = new System.Windows.Forms.Label();
            this.distributionLabel = new System.Windows.Forms.Label();
            this.maximumLabel = new System.Windows.Forms.Label();
            this.conditionLabel = new System.Windows.Forms.Label();
            this.conditionComboBox = new System.Windows.Forms.ComboBox();
            this.beginningRadioButton = new System.Windows.Forms.RadioButton();
            this.endRadioButton = new System.Windows.Forms.RadioButton();
            this.createLabel = new System.Windows.Forms.Label();
            this.replaceRadioButton = new System.Windows.Forms.RadioButton();
            this.legendFormatComboBox = new System.Windows.Forms.ComboBox();
            this.legendFormatLabel = new System.Windows.Forms.Label();
            this.legendNameTextBox = new System.Windows.Forms.TextBox();
            this.legendNameLabel = new System.Windows.Forms.Label();
            this.legendLabelPanel = new System.Windows.Forms.Panel();
            this.symbolPanel = new System.Windows.Forms.Panel();
            this.styleRadio = new System.Windows.Forms.RadioButton();
            this.paletteCombo = new System.Windows.Forms.ComboBox();
            this.paletteRadio = new System.Windows.Forms.RadioButton();
            this.editSymbolButton = new System.Windows.Forms.Button();
            this.stylePreview = new Autodesk.Spatial.Studio.UI.StyleEditor.Theming.GridThemeColorPreview();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.rulesLabel = new System.Windows.Forms.Label();
            this.rulesGroupBox = new System.Windows.Forms.GroupBox();
            this.horizontalLine = new System.Windows.Forms.GroupBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.legendLabelCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.conditionCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.rulesCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.conditionPanel.SuspendLayout();
            this.legendLabelPanel.SuspendLayout();
            this.symbolPanel.SuspendLayout();
            this.rulesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // numberRulesTextBox
            // 
            resources.ApplyResources(this.numberRulesTextBox, "numberRulesTextBox");
            this.numberRulesTextBox.Name = "numberRulesTextBox";
            this.helpProvider.SetShowHelp(this.numberRulesTextBox, ((bool)(resources.GetObject("numberRulesTextBox.ShowHelp"))));
            this.numberRulesTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.numberRulesTextBox_TextChanged);
            // 
            // conditionPanel
            // 
            resources.ApplyResources(this.conditionPanel, "conditionPanel");
            this.conditionPanel.Controls.Add(this.minimumTextBox);
            this.conditionPanel.Controls.Add(this.maximumTextBox);
            this.conditionPanel.Controls.Add(this.distributionComboBox);
            this.conditionPanel.Controls.Add(this.minimumLabel);
            this.conditionPanel.Controls.Add(this.distributionLabel);
            this.conditionPanel.Controls.Add(this.maximumLabel);
            this.conditionPanel.Controls.Add(this.conditionLabel);
            this.conditionPanel.Controls.Add(this.conditionComboBox);
            this.conditionPanel.Name = "conditionPanel";
            this.helpProvider.SetShowHelp(this.conditionPanel, ((bool)(resources.GetObject("conditionPanel.ShowHelp"))));
            // 
            // minimumTextBox
            // 
            resources.ApplyResources(this.minimumTextBox, "minimumTextBox");
            this.minimumTextBox.Name = "minimumTextBox";
            this.helpProvider.SetShowHelp(this.minimumTextBox, ((bool)(resources.GetObject("minimumTextBox.ShowHelp"))));
            this.minimumTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.minimumTextBox_TextChanged);
            // 
            // maximumTextBox
            // 
            resources.ApplyResources(this.maximumTextBox, "maximumTextBox");
            this.maximumTextBox.Name = "maximumTextBox";
            this.helpProvider.SetShowHelp(this.maximumTextBox, ((bool)(resources.GetObject("maximumTextBox.ShowHelp"))));
            this.maximumTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.maximumTextBox_TextChanged);
            // 
            // distributionComboBox
            // 
            resources.ApplyResources(this.distributionComboBox, "distributionComboBox");
            this.distributionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.distributionComboBox.Items.AddRange(new object[] {
            resources.GetString("distributionComboBox.Items"),
            resources.GetString("distributionComboBox.Items1"),
            resources.GetString("distributionComboBox.Items2"),
            resources.GetString("distributionComboBox.Items3")});
            this.distributionComboBox.Name = "distributionComboBox";
            this.helpProvider.SetShowHelp(this.distributionComboBox, ((bool)(resources.GetObject("distributionComboBox.ShowHelp"))));
            this.distributionComboBox.SelectedIndexChanged += new System.EventHandler(this.distributionComboBox_SelectedIndexChanged);
            // 
            // minimumLabel
            // 
            resources.ApplyResources(this.minimumLabel, "minimumLabel");
            this.minimumLabel.Name = "minimumLabel";
            this.helpProvider.SetShowHelp(this.minimumLabel, ((bool)(resources.GetObject("minimumLabel.ShowHelp"))));
            // 
            // distributionLabel
            // 
            resources.ApplyResources(this.distributionLabel, "distributionLabel");
            this.distributionLabel.Name = "distributionLabel";
            this.helpProvider.SetShowHelp(this.distributionLabel, ((bool)(resources.GetObject("distributionLabel.ShowHelp"))));
            // 
            // maximumLabel
            // 
            resources.ApplyResources(this.maximumLabel, "maximumLabel");
            this.maximumLabel.Name = "maximumLabel";
            this.helpProvider.SetShowHelp(this.maximumLabel, ((bool)(resources.GetObject("maximumLabel.ShowHelp"))));
            // 
            // conditionLabel
            // 
            resources.ApplyResources(this.conditionLabel, "conditionLabel");
            this.conditionLabel.Name = "conditionLabel";
            this.helpProvider.SetShowHelp(this.conditionLabel, ((bool)(resources.GetObject("conditionLabel.ShowHelp"))));
            // 
            // conditionComboBox
            // 
            resources.ApplyResources(this.conditionComboBox, "conditionComboBox");
            this.conditionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.conditionComboBox.Name = "conditionComboBox";
            this.helpProvider.SetShowHelp(this.conditionComboBox, ((bool)(resources.GetObject("conditionComboBox.ShowHelp"))));
            this.conditionComboBox.SelectedIndexChanged += new System.EventHandler(this.conditionComboBox_SelectedIndexChanged);
            // 
            // beginningRadioButton
            // 
            resources.ApplyResources(this.beginningRadioButton, "beginningRadioButton");
            this.beginningRadioButton.Name = "beginningRadioButton";
            this.helpProvider.SetShowHelp(this.beginningRadioButton, ((bool)(resources.GetObject("beginningRadioButton.ShowHelp"))));
            // 
            // endRadioButton
            // 
            resources.ApplyResources(this.endRadioButton, "endRadioButton");
            this.endRadioButton.Name = "endRadioButton";
            this.helpProvider.SetShowHelp(this.endRadioButton, ((bool)(resources.GetObject("endRadioButton.ShowHelp"))));
            // 
            // createLabel
            // 
            resources.ApplyResources(this.createLabel, "createLabel");
            this.createLabel.Name = "createLabel";
            this.helpProvider.SetShowHelp(this.createLabel, ((bool)(resources.GetObject("createLabel.ShowHelp"))));
            // 
            // replaceRadioButton
            // 
            this.replaceRadioButton.Checked = true;
            resources.ApplyResources(this.replaceRadioButton, "replaceRadioButton");
            this.replaceRadioButton.Name = "replaceRadioButton";
            this.helpProvider.SetShowHelp(this.replaceRadioButton, ((bool)(resources.GetObject("replaceRadioButton.ShowHelp"))));
            this.replaceRadioButton.TabStop = true;
            // 
            // legendFormatComboBox
            // 
            resources.ApplyResources(this.legendFormatComboBox, "legendFormatComboBox");
            this.legendFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.legendFormatComboBox.Name = "legendFormatComboBox";
            this.helpProvider.SetShowHelp(this.legendFormatComboBox, ((bool)(resources.GetObject("legendFormatComboBox.ShowHelp"))));
            this.legendFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.legendFormatComboBox_SelectedIndexChanged);
            // 
            // legendFormatLabel
            // 
            resources.ApplyResources(this.legendFormatLabel, "legendFormatLabel");
            this.legendFormatLabel.Name = "legendFormatLabel";
            this.helpProvider.SetShowHelp(this.legendFormatLabel, ((bool)(resources.GetObject("legendFormatLabel.ShowHelp"))));
            // 
            // legendNameTextBox
            // 
            resources.ApplyResources(this.legendNameTextBox, "legendNameTextBox");
            this.legendNameTextBox.Name = "legendNameTextBox";
            this.helpProvider.SetShowHelp(this.legendNameTextBox, ((bool)(resources.GetObject("legendNameTextBox.ShowHelp"))));
            this.legendNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.legendNameTextBox_TextChanged);
            // 
            // legendNameLabel
            // 
            resources.ApplyResources(this.legendNameLabel, "legendNameLabel");
            this.legendNameLabel.Name = "legendNameLabel";
            this.helpProvider.SetShowHelp(this.legendNameLabel, ((bool)(resources.GetObject("legendNameLabel.ShowHelp"))));
            // 
            // legendLabelPanel
            // 
            resources.ApplyResources(this.legendLabelPanel, "legendLabelPanel");
            this.legendLabelPanel.Controls.Add(this.legendFormatComboBox);
            this.legendLabelPanel.Controls.Add(this.legendNameTextBox);
            this.legendLabelPanel.Controls.Add(this.legendFormatLabel);
            this.legendLabelPanel.Controls.Add(this.legendNameLabel);
            this.legendLabelPanel.Name = "legendLabelPanel";
            this.helpProvider.SetShowHelp(this.legendLabelPanel, ((bool)(resources.GetObject("legendLabelPanel.ShowHelp"))));
            // 
            // symbolPanel
            // 
            resources.ApplyResources(this.symbolPanel, "symbolPanel");
            this.symbolPanel.Controls.Add(this.styleRadio);
            this.symbolPanel.Controls.Add(this.paletteCombo);
            this.symbolPanel.Controls.Add(this.paletteRadio);
            this.symbolPanel.Controls.Add(this.editSymbolButton);
            this.symbolPanel.Controls.Add(this.stylePreview);
            this.symbolPanel.Name = "symbolPanel";
            this.helpProvider.SetShowHelp(this.symbolPanel, ((bool)(resources.GetObject("symbolPanel.ShowHelp"))));
            // 
            // styleRadio
            // 
            this.styleRadio.Checked = true;
            resources.ApplyResources(this.styleRadio, "styleRadio");
            this.styleRadio.Name = "styleRadio";
            this.helpProvider.SetShowHelp(this.styleRadio, ((bool)(resources.GetObject("styleRadio.ShowHelp"))));
            this.styleRadio.TabStop = true;
            this.styleRadio.CheckedChanged += new System.EventHandler(this.styleRadio_CheckedChanged);
            // 
            // paletteCombo
            // 
            this.paletteCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.paletteCombo, "paletteCombo");
            this.paletteCombo.Name = "paletteCombo";
            this.helpProvider.SetShowHelp(this.paletteCombo, ((bool)(resources.GetObject("paletteCombo.ShowHelp"))));
            this.paletteCombo.SelectedIndexChanged += new System.EventHandler(this.paletteCombo_SelectedIndexChanged);
            // 
            // paletteRadio
            // 
            resources.ApplyResources(this.paletteRadio, "paletteRadio");
            this.paletteRadio.Name = "paletteRadio";
            this.helpProvider.SetShowHelp(this.paletteRadio, ((bool)(resources.GetObject("paletteRadio.ShowHelp"))));
            this.paletteRadio.CheckedChanged += new System.EventHandler(this.paletteRadio_CheckedChanged);
            // 
            // editSymbolButton
            // 
            resources.ApplyResources(this.editSymbolButton, "editSymbolButton");
            this.editSymbolButton.Name = "editSymbolButton";
            this.helpProvider.SetShowHelp(this.editSymbolButton, ((bool)(resources.GetObject("editSymbolButton.ShowHelp"))));
            this.editSymbolButton.Click += new System.EventHandler(this.editSymbolButton_Click);
            // 
            // stylePreview
            // 
            resources.ApplyResources(this.stylePreview, "stylePreview");
            this.stylePreview.Name = "stylePreview";
            this.helpProvider.SetShowHelp(this.stylePreview, ((bool)(resources.GetObject("stylePreview.ShowHelp"))));
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // rulesLabel
            // 
            resources.ApplyResources(this.rulesLabel, "rulesLabel");
            this.rulesLabel.Name = "rulesLabel";
            this.helpProvider.SetShowHelp(this.rulesLabel, ((bool)(resources.GetObject("rulesLabel.ShowHelp"))));
            // 
            // rulesGroupBox
            // 
            resources.ApplyResources(this.rulesGroupBox, "rulesGroupBox");
            this.rulesGroupBox.Controls.Add(this.endRadioButton);
            this.rulesGroupBox.Controls.Add(this.beginningRadioButton);
            this.rulesGroupBox.Controls.Add(this.replaceRadioButton);
            this.rulesGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rulesGroupBox.Name = "rulesGroupBox";
            this.helpProvider.SetShowHelp(this.rulesGroupBox, ((bool)(resources.GetObject("rulesGroupBox.ShowHelp"))));
            this.rulesGroupBox.TabStop = false;
            // 
            // horizontalLine
            // 
            resources.ApplyResources(this.horizontalLine, "horizontalLine");
            this.horizontalLine.Name = "horizontalLine";
            this.helpProvider.SetShowHelp(this.horizontalLine, ((bool)(resources.GetObject("horizontalLine.ShowHelp"))));
            this.horizontalLine.TabStop = false;
            // 
            // legendLabelCaptionBar
            // 
            resources.ApplyResources(this.legendLabelCaptionBar, "legendLabelCaptionBar");
            this.legendLabelCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.legendLabelCaptionBar.CheckBoxVisible = true;
            this.legendLabelCaptionBar.Checked = true;
            this.legendLabelCaptionBar.HelpKeyword = null;
            this.legendLabelCaptionBar.Name = "legendLabelCaptionBar";
            this.helpProvider.SetShowHelp(this.legendLabelCaptionBar, ((bool)(resources.GetObject("legendLabelCaptionBar.ShowHelp"))));
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.CheckBoxVisible = true;
            this.styleCaptionBar.Checked = true;
            this.styleCaptionBar.HelpKeyword = null;
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            // 
            // conditionCaptionBar
            // 
            resources.ApplyResources(this.conditionCaptionBar, "conditionCaptionBar");
            this.conditionCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.conditionCaptionBar.CheckBoxVisible = true;
            this.conditionCaptionBar.Checked = true;
            this.conditionCaptionBar.HelpKeyword = null;
            this.conditionCaptionBar.Name = "conditionCaptionBar";
            this.helpProvider.SetShowHelp(this.conditionCaptionBar, ((bool)(resources.GetObject("conditionCaptionBar.ShowHelp"))));
            // 
            // rulesCaptionBar
            // 
            resources.ApplyResources(this.rulesCaptionBar, "rulesCaptionBar");
            this.rulesCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.rulesCaptionBar.HelpButtonVisible = true;
            this.rulesCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_GisGridThemingDialog.htm";
            this.rulesCaptionBar.Name = "rulesCaptionBar";
            this.helpProvider.SetShowHelp(this.rulesCaptionBar, ((bool)(resources.GetObject("rulesCaptionBar.ShowHelp"))));
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.horizontalLine);
            this.Controls.Add(this.legendLabelCaptionBar);
            this.Controls.Add(this.styleCaptionBar);
            this.Controls.Add(this.conditionCaptionBar);
            this.Controls.Add(this.rulesGroupBox);
            this.Controls.Add(this.rulesLabel);
            this.Controls.Add(this.rulesCaptionBar);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.numberRulesTextBox);
            this.Controls.Add(this.createLabel);
            this.Controls.Add(this.conditionPanel);
            this.Controls.Add(this.symbolPanel);
            this.Controls.Add(this.legendLabelPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GisGridThemingDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GisGridThemingDialog_HelpRequested);
            this.conditionPanel.ResumeLayout(false);
            this.conditionPanel.PerformLayout();
            this.legendLabelPanel.ResumeLayout(false);
            this.legendLabelPanel.PerformLayout();
            this.symbolPanel.ResumeLayout(false);
            this.rulesGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Private members


        private void GisGridThemingDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            captionBar_HelpButtonClick(sender, hlpevent);
        }


        /// <summary>
        /// Unchecking the condition also unchecks the legend label, because SetScalarRule and
        /// SetRangeRule write legend labels only inside their condition branch.
        /// </summary>
        void ConditionCheckedChanged(object sender, System.EventArgs e)
        {
            this.conditionPanel.Enabled = this.conditionCaptionBar.Checked;
            if (!this.conditionCaptionBar.Checked)
                this.legendLabelCaptionBar.Checked = false;
            this.SettingsChanged = true;
        }


        void StyleCheckedChanged(object sender, System.EventArgs e)
        {
            this.symbolPanel.Enabled = this.styleCaptionBar.Checked;
            this.stylePreview.Enabled = this.styleCaptionBar.Checked;
            this.SettingsChanged = true;
        }

        void LegendLabelCheckedChanged(object sender, System.EventArgs e)
        {
            this.legendLabelPanel.Enabled = this.legendLabelCaptionBar.Checked;
            this.SettingsChanged = true;
        }

        /// <summary>
        /// Each set, even to the same value, discards tempFts and builds a new one from firstRule
        /// clones. Per-rule edits made in the editor therefore do not survive a count change.
        /// firstRule must already exist. A value of 0 gives an empty tempFts, and SettingsChanged
        /// then stays false.
        /// </summary>
        public int NumRules
        {
            get => this.numRules;
            set
            {
                this.numRules = value;

                // Update tempFts
                this.tempFts = new GridColorStylization();
                this.stylePreview.SetContents(tempFts, gisGrid);
                for (int i = 0; i < this.NumRules; i++)
                    this.tempFts.ColorRules.Add(this.firstRule.Clone() as GridColorRule);
                GridThemeStyleInterpolator.InterpolateSymbolizations(firstRule, lastRule, tempFts);
                GridThemeStyleInterpolator.InterpolateLabelSymbol(firstRule, lastRule, tempFts);
                SettingsChanged = true;
                // Writes the count back in the current culture, so the box always shows the
                // accepted value.
                this.numberRulesTextBox.Text = this.numRules.ToString(NumberFormatInfo.CurrentInfo);
            }
        }

        /// <summary>
        /// Runs on Validating. A positive integer in the current culture becomes the new NumRules.
        /// Zero, negatives or text that does not parse show an error, restore the last count and
        /// cancel validation so focus stays in the box. Example: "0" parses but fails i &gt; 0, so
        /// the box returns to the previous count.
        /// </summary>
        void numberRulesTextBox_TextChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int i;
            if (int.TryParse(numberRulesTextBox.Text, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out i))
            {
                if (i > 0)
                {
                    NumRules = i;
                    previousNumRules = i;
                }
                else
                {
                    StyleUIUtil.HandleError(LocalizedStringsS.GetString("GisGridThemingDialog.ErrorRuleNumber"));
                    numberRulesTextBox.Text = NumRules.ToString(NumberFormatInfo.CurrentInfo);
                    numberRulesTextBox.Focus();
                    e.Cancel = true;
                }
            }
            else
            {
                StyleUIUtil.HandleError(LocalizedStringsS.GetString("GisGridThemingDialog.ErrorRuleNumberFormat"));
                numberRulesTextBox.Text = NumRules.ToString(NumberFormatInfo.CurrentInfo);
                numberRulesTextBox.Focus();
                e.Cancel = true;
            }

            // Normalizes the text on every path, so "007" is shown as "7" after a successful
            // parse.
            numberRulesTextBox.Text = NumRules.ToString(NumberFormatInfo.CurrentInfo);
        }


        /// <summary>
        /// All three conditions are DataType_Double, so for them this is always true.
        /// </summary>
        bool IsNumericalProperty(FeatureProperty property)
        {
            return property.DataType == FeatureDataType.DataType_Byte
                    || property.DataType == FeatureDataType.DataType_Decimal
                    || property.DataType == FeatureDataType.DataType_Double
                    || property.DataType == FeatureDataType.DataType_Int16
                    || property.DataType == FeatureDataType.DataType_Int32
                    || property.DataType == FeatureDataType.DataType_Int64
                    || property.DataType == FeatureDataType.DataType_Single;
        }


        /// <summary>
        /// Counts the cached distinct values of the selected condition that fall inside the current
        /// min and max, inclusive. Reading propertyValues may run the distinct-value query on first
        /// use. Example: distinct values {1, 2, 5, 9} with min 2 and max 5 give 2.
        /// </summary>
        int NumberOfUniquesInRange()
        {
            int uniqueCount = 0;
            if (conditionComboBox.SelectedIndex >= 0)
            {
                FeatureProperty p = (FeatureProperty)properties[conditionComboBox.SelectedIndex];
                if (IsNumericalProperty(p))
                {
                    double[] values = (double[])propertyValues[conditionComboBox.SelectedIndex];
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] >= MinProperyValue && values[i] <= MaxPropertyValue)
                            uniqueCount++;
                    }
                }
                else if (p.DataType == FeatureDataType.DataType_String)
                {
                    string[] values = (string[])propertyValues[conditionComboBox.SelectedIndex];
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (string.Compare(values[i], minimumTextBox.Text, StringComparison.OrdinalIgnoreCase) >= 0
                            && string.Compare(values[i], maximumTextBox.Text, StringComparison.OrdinalIgnoreCase) <= 0)
                            uniqueCount++;
                    }
                }
            }
            return uniqueCount;
        }


        // Queries theMin/Max value of the propertyindexd'property'from the given property store.
        void ExecuteQueryMinMax(string alias, out double min, out double max)
        {
            StartWaitCursor();
            // Both outputs start at 0, so they are assigned even when no branch matches or the
            // band read throws.
            min = 0;
            max = 0;

            try
            {
                // map the condition property to correct calculate value
                if (string.Compare(alias, this.HEIGHT_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Height takes its range from the band's MinZ and MaxZ; without a band it
                    // stays 0 to 0.
                    if (this.gisBand != null)
                    {
                        min = this.gisBand.MinZ;
                        max = this.gisBand.MaxZ;
                    }
                }
                else if (string.Compare(alias, this.ASPECT_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Aspect and slope need no query; their fixed ranges are used.
                    min = MINASPECT;
                    max = MAXASPECT;
                }
                else if (string.Compare(alias, this.SLOPE_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    min = MINSLOPE;
                    max = MAXSLOPE;
                }

            }
            catch (Exception exp)
            {
                // Errors are reported and the outputs stay 0; the cursor is restored after the
                // catch.
                StyleUIUtil.HandleError(exp);
            }
            EndWaitCursor();

        }
        // Queries all the distinct values of the propertyindexd'property'from the given property store.
        // Returns these in an array
        List<double> ExecuteQueryDistinct(string property)
        {
            // Starts empty, so callers get an empty list rather than null when there is no band or
            // the query throws.
            List<double> distinctValues = new List<double>();
            StartWaitCursor();
            ProgressBar progressBar = new ProgressBar(LocalizedStringsS.GetString("StyleUIStarter.ValidateProgressCaption"),
                                                      LocalizedStringsS.GetString("StyleUIStarter.ValidateProgressText"), false);

            // map the condition property to correct calculate value
            if (this.gisBand != null)
            {
                try
                {
                    MgdGisBand gridBand = this.gisBand;
                    // The band is picked from the condition combo box text. Slope and aspect read
                    // the derived SlopeBand and AspectBand; anything else reads the height band
                    // itself.
                    if (string.Compare(this.conditionComboBox.Text, this.SLOPE_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        gridBand = this.gisBand.SlopeBand;
                    }
                    else if (string.Compare(this.conditionComboBox.Text, this.ASPECT_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        gridBand = this.gisBand.AspectBand;
                    }

                    distinctValues = gridBand.GetDistinctValues();
                }
                catch (Exception exp)
                {
                    StyleUIUtil.HandleError(exp);
                }
            }

            // The progress bar is closed and the cursor reset on both paths, since the catch does
            // not rethrow.
            progressBar.Done();
            EndWaitCursor();
            return distinctValues;
        }

        // Queries all the values of the property 'property' from the given property store.
        // Returns these in an array
        List<double> ExecuteQueryAll(string property) // Extremely inefficient and slow, but now its too late to change the hole thing
        {
            // Collects every non-NaN cell of the band chosen by the property name, with columns in
            // the outer loop and rows in the inner one. The result is unsorted; Quantile and Jenks
            // sort it themselves.
            List<double> allValues = new List<double>();
            StartWaitCursor();
            ProgressBar progressBar = new ProgressBar(LocalizedStringsS.GetString("GisGridThemingDialog.LoadingProgressBarCaption"),
                                                      LocalizedStringsS.GetString("GisGridThemingDialog.LoadingProgressBarText"), false);

            // map the condition property to correct calculate value
            if (this.gisBand != null)
            {
                try
                {
                    MgdGisBand gridBand = this.gisBand;
                    if (string.Compare(property, this.SLOPE_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        gridBand = this.gisBand.SlopeBand;
                    }
                    else if (string.Compare(property, this.ASPECT_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        gridBand = this.gisBand.AspectBand;
                    }

                    for (uint nCol = 0; nCol < gridBand.XCount; nCol++)
                    {
                        // The progress bar is ticked once per column.
                        progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.LoadingProgressBarText"), 0);
                        for (uint nRow = 0; nRow < gridBand.YCount; nRow++)
                        {
                            double value = gridBand.GetValueAsDouble(nRow, nCol);
                            // double.Equals, unlike ==, is true for NaN against NaN, so this test
                            // drops NaN cells.
                            if (!value.Equals(double.NaN))
                                allValues.Add(value);
                        }
                    }
                }
                catch (Exception exp)
                {
                    StyleUIUtil.HandleError(exp);
                }
            }

            progressBar.Done();
            EndWaitCursor();
            return allValues;
        }

        /// <summary>
        /// On a real selection, takes the min and max for that condition from the cache. When
        /// either slot is null it calls ExecuteQueryMinMax instead and stores the results boxed for
        /// next time. The setters refresh both text boxes. Index -1, used to force a later
        /// reselect, does nothing.
        /// </summary>
        void conditionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (conditionComboBox.SelectedIndex > -1)
            {
                FeatureProperty p = (FeatureProperty)properties[conditionComboBox.SelectedIndex];

                if (IsNumericalProperty(p))
                {
                    if (minValues[conditionComboBox.SelectedIndex] == null || maxValues[conditionComboBox.SelectedIndex] == null)
                    {
                        double localMin;
                        double localMax;
                        ExecuteQueryMinMax(conditionComboBox.SelectedItem as string, out localMin, out localMax);
                        if (p.DataType == FeatureDataType.DataType_Double
                             || p.DataType == FeatureDataType.DataType_Single)
                        {
                            MinProperyValue = localMin;
                            minValues[conditionComboBox.SelectedIndex] = localMin;
                            MaxPropertyValue = localMax;
                            maxValues[conditionComboBox.SelectedIndex] = localMax;
                        }
                        else
                        {
                            this.MinProperyValue = localMin;
                            minValues[conditionComboBox.SelectedIndex] = localMin;
                            this.MaxPropertyValue = localMax;
                            maxValues[conditionComboBox.SelectedIndex] = localMax;
                        }
                    }
                    else
                    {
                        // Cached values are boxed doubles, so the casts unbox them.
                        this.MinProperyValue = (double)minValues[conditionComboBox.SelectedIndex];
                        this.MaxPropertyValue = (double)maxValues[conditionComboBox.SelectedIndex];
                    }
                    this.distributionComboBox.Enabled = true;
                }
                SettingsChanged = true;
            }
        }

        /// <summary>
        /// Bounds check for typed min and max values: aspect must lie in 0 to 360 and slope in 0 to
        /// 90, both inclusive; height and any other name pass. Example: 95 for slope fails and 90
        /// passes.
        /// </summary>
        private bool PropertyValueIsValid(double value, string propertyName)
        {
            if (string.Compare(propertyName, ASPECT_CONDITION, StringComparison.Ordinal) == 0)
                return value >= MINASPECT && value <= MAXASPECT;
            else if (string.Compare(propertyName, SLOPE_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                return value >= MINSLOPE && value <= MAXSLOPE;
            return true;
        }

        /// <summary>
        /// Validating handler. A number in the current culture within the condition's bounds
        /// becomes the new minimum. Otherwise it shows an error, restores the last good value and
        /// cancels so focus stays. It does not compare against the maximum; InputDataIsValid does
        /// that when OK is pressed.
        /// </summary>
        void minimumTextBox_TextChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FeatureProperty p = (FeatureProperty)properties[conditionComboBox.SelectedIndex];
            if (IsNumericalProperty(p))
            {
                double val;
                string textBoxText = this.minimumTextBox.Text;
                if (double.TryParse(textBoxText, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out val) && PropertyValueIsValid(val, conditionComboBox.Text))
                {
                    MinProperyValue = val;
                }
                else
                {
                    StyleUIUtil.HandleError(LocalizedStringsS.GetString("GisGridThemingDialog.InvalidMinimumValue"));
                    minimumTextBox.Text = MinProperyValue.ToString(NumberFormatInfo.CurrentInfo);
                    minimumTextBox.Focus();
                    e.Cancel = true;
                    return;
                }
            }
            SettingsChanged = true;
        }

        /// <summary>
        /// Mirror of minimumTextBox_TextChanged for the upper bound.
        /// </summary>
        void maximumTextBox_TextChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FeatureProperty p = (FeatureProperty)properties[conditionComboBox.SelectedIndex];
            if (IsNumericalProperty(p))
            {
                double val;
                string textBoxText = this.maximumTextBox.Text;
                if (double.TryParse(textBoxText, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out val) && PropertyValueIsValid(val, conditionComboBox.Text))
                {
                    MaxPropertyValue = val;
                }
                else
                {
                    StyleUIUtil.HandleError(LocalizedStringsS.GetString("GisGridThemingDialog.InvalidMaximumValue"));
                    maximumTextBox.Text = MaxPropertyValue.ToString(NumberFormatInfo.CurrentInfo);
                    maximumTextBox.Focus();
                    e.Cancel = true;
                    return;
                }
            }
            SettingsChanged = true;
        }

        /// <summary>
        /// Changing the method rebuilds the legend format list, so the format returns to the first
        /// choice.
        /// </summary>
        void distributionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Load legend format dropdown
            InitializeLegendFormatList();

            SettingsChanged = true;
        }

        /// <summary>
        /// Hands the color editor tempFts itself rather than a copy, then repaints the preview
        /// after the editor closes to show any change.
        /// </summary>
        void editSymbolButton_Click(object sender, EventArgs e)
        {
            GridThemeColorEditor gte = new GridThemeColorEditor();
            gte.SetRules(tempFts);
            FormsUtilities.SetupDialog(gte);
            gte.Dispose();
            stylePreview.Refresh();
        }

        void editLabelButton_Click(object sender, EventArgs e)
        {

        }

        void legendNameTextBox_TextChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SettingsChanged = true;
        }

        void legendFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsChanged = true;
        }


        /// <summary>
        /// Returns a clone of preview rule i with its label dropped. When a palette is active, its
        /// color is replaced by ramp entry i modulo the ramp length; for example, rule 6 on a
        /// 5-color ramp takes entry 1. Rules whose explicit color is empty keep their color.
        /// </summary>
        GridColorRule CopyRuleSymbolizationsAndLabel(int i)
        {
            GridColorRule src = tempFts.ColorRules[i];
            GridColorRule rule = src.Clone() as GridColorRule;

            // Only do this if custom color ramps is selected.
            if (paletteRadio.Checked && colorRamps != null && colorRamps.Length > 0 &&
                paletteCombo.SelectedIndex > -1 && colorRamps.Length > paletteCombo.SelectedIndex)
            {
                Color[] colorRamp = colorRamps[paletteCombo.SelectedIndex];
                if (rule.Color.ExplicitColor != "")
                    rule.Color.ExplicitColor = GridThemeColorEditor.ColorToExplicitColor(colorRamp[i % colorRamp.Length]);
            }
            rule.Label = null;
            return rule;
        }




        /// <summary>
        /// The prompt text counts as no name. With format 0 the label is the name, a space and the
        /// value; for example, name "Elev" and value "12" give "Elev 12".
        /// </summary>
        string CreateScalarLegendLabel(string val)
        {
            string retval = "";

            string lengendName = legendNameTextBox.Text == LocalizedStringsS.GetString("GisGridThemingDialog.LegendLabelPrompt") ? "" : legendNameTextBox.Text;
            int legendFormat = legendFormatComboBox.SelectedIndex;
            switch (legendFormat)
            {
                case 0:
                    retval = lengendName + " " + val;
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }

            return retval;
        }


        /// <summary>
        /// When the condition section is checked, writes an equality filter of the form
        /// (&lt;condition text&gt;(&lt;band&gt;) = 12). It also writes a legend label when the
        /// legend section is checked.
        /// </summary>
        void SetScalarRule(GridColorRule rule, string val)
        {
            if (this.conditionCaptionBar.Checked)
            {
                rule.Filter = "(" + this.conditionComboBox.Text + "(" + this.bandName + ") = " + val + ")";
                if (this.legendLabelCaptionBar.Checked)
                    rule.LegendLabel = CreateScalarLegendLabel(val);
            }
        }

        /// <summary>
        /// Writes nothing when the condition section is unchecked, so the filter stays as cloned.
        /// Equal bounds give one equality test using the combo text. Otherwise the localized
        /// condition is mapped to Height, Slope or Aspect and a half-open range is written, closed
        /// at the top only for the last rule, so adjacent classes do not share a value. Example:
        /// min 0, max 25, not last, band B gives (Height(B) &gt;= 0) AND (Height(B) &lt; 25).
        /// </summary>
        void SetRangeRule(GridColorRule rule, double min, double max, bool last)
        {
            if (this.conditionCaptionBar.Checked)
            {
                if (min == max)
                {
                    rule.Filter = this.conditionComboBox.Text + "(" + this.bandName + ")=" + min.ToString("R", CultureInfo.InvariantCulture); // "R" will round trip and print number correctly
                    if (this.legendLabelCaptionBar.Checked)
                        rule.LegendLabel = CreateScalarLegendLabel(min.ToString("R"));
                }
                else
                {
                    string property = this.conditionComboBox.Text;

                    if (string.Compare(this.conditionComboBox.Text, this.SLOPE_CONDITION, StringComparison.Ordinal) == 0)
                    {
                        property = this.SLOPE_PROPERTY;
                    }
                    else if (string.Compare(this.conditionComboBox.Text, this.HEIGHT_CONDITION, StringComparison.Ordinal) == 0)
                    {
                        property = this.HEIGHT_PROPERTY;
                    }
                    else if (string.Compare(this.conditionComboBox.Text, this.ASPECT_CONDITION, StringComparison.Ordinal) == 0)
                    {
                        property = this.ASPECT_PROPERTY;
                    }

                    // InvariantCulture keeps a decimal point in the filter whatever the UI
                    // culture, so 2.5 is never written as 2,5.
                    rule.Filter = "(" + property + "(" + this.bandName + ") >= " + min.ToString("R", CultureInfo.InvariantCulture) + ") AND ";
                    if (last)
                        rule.Filter += "(" + property + "(" + this.bandName + ") <= " + max.ToString("R", CultureInfo.InvariantCulture) + ")";
                    else
                        rule.Filter += "(" + property + "(" + this.bandName + ") < " + max.ToString("R", CultureInfo.InvariantCulture) + ")";
                    if (this.legendLabelCaptionBar.Checked)
                        rule.LegendLabel = CreateRangeLegendLabel(min, max, this.legendNameTextBox.Text, this.legendFormatComboBox.SelectedIndex);
                }
            }
        }

        void CreateRemoveCommand(int index)
        {
            // The command is added before the composite command is opened, which starts at the
            // current command, so the first command falls inside the group.
            this.commandHandler.AddCommand(new GridBandDetailEditor.RemoveRuleCommand(this.colorStyle.ColorRules, index));
            if (!compositeCommand)
            {
                compositeCommand = true;
                // The composite command is opened once per apply, and Apply closes it.
                this.commandHandler.StartCompositeCommand(LocalizedStringsS.GetString("GisGridThemingDialog.ThemingApplied"));
            }
        }

        /// <summary>
        /// Same pattern as CreateRemoveCommand, for inserting a rule at index. Whichever of the two
        /// runs first in an apply opens the composite command.
        /// </summary>
        void CreateInsertCommand(GridColorRule rule, int index)
        {
            this.commandHandler.AddCommand(new GridFeatureTypeStyleEditor.InsertRuleCommand(this.colorStyle.ColorRules, index, rule));
            if (!compositeCommand)
            {
                compositeCommand = true;
                this.commandHandler.StartCompositeCommand(LocalizedStringsS.GetString("GisGridThemingDialog.ThemingApplied"));
            }
        }

        /// <summary>
        /// Rejects a maximum below the minimum. It also rejects equal bounds with more than one
        /// rule, since every class would then share one value. Equal bounds with one rule pass, and
        /// SetRangeRule then writes an equality filter.
        /// </summary>
        private bool InputDataIsValid()
        {
            if (this.MaxPropertyValue < this.MinProperyValue)
            {
                StyleUIUtil.HandleError(LocalizedStringsS.GetString("GisGridThemingDialog.InvalidMaxMinData"));
                return false;
            }
            if (this.MaxPropertyValue == this.MinProperyValue && this.NumRules > 1)
            {
                StyleUIUtil.HandleError(LocalizedStringsS.GetString("GisGridThemingDialog.MoreThanOneRuleWithEqualMinAndMaxBounds"));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Recomputes class breaks for the chosen distribution and rebuilds the live rules from
        /// them. It clears or trims the existing rules as the options ask, and builds the new rules
        /// in the clone tfts at offset count. The boundary sweep then adjusts them. Finally it
        /// removes every live rule, inserts all tfts rules by command, and closes the composite
        /// group if any command was added.
        /// </summary>
        void Apply()
        {
            compositeCommand = false;
            if (colorStyle.ColorRules.Count > 0)
            { // for some reasons color rules were empty
                // When the first live rule carries any color setting (explicit color, bands or
                // band), all live rules are removed before the placement options are read, so the
                // code below then sees an empty collection. The loop ends only because each added
                // command removes its rule from ColorRules at once.
                if (colorStyle.ColorRules[0].Color.ExplicitColor != "" || colorStyle.ColorRules[0].Color.Bands != null  || colorStyle.ColorRules[0].Color.Band != "")
                    while (colorStyle.ColorRules.Count > 0)
                        CreateRemoveCommand(0);
            }

            int count;

            if (replaceRadioButton.Checked)
            {
                // Replace keeps only rules with an empty filter. j advances only past kept rules,
                // because a removal shifts the next rule into slot j. Example: filters {a, "", b}
                // leave only the "" rule.
                int n = colorStyle.ColorRules.Count;
                if (n > 0)
                {
                    int j = 0;
                    while (j < ColorStyle.ColorRules.Count)
                    {
                        if (ColorStyle.ColorRules[j].Filter == string.Empty)
                            j++;
                        else
                            CreateRemoveCommand(j);
                    }
                }
            }

            count = 0;

            // For end placement, new rules go after the existing ones but before a final rule with
            // an empty filter; with 4 rules whose last filter is empty, count is 3. Beginning and
            // replace keep count at 0.
            if (this.endRadioButton.Checked && this.colorStyle.ColorRules.Count > 0)
            {
                if (this.colorStyle.ColorRules[this.colorStyle.ColorRules.Count - 1].Filter == string.Empty)
                {
                    count = colorStyle.ColorRules.Count - 1;
                }
                else
                    count = colorStyle.ColorRules.Count;
            }


            FeatureProperty property = (FeatureProperty)properties[conditionComboBox.SelectedIndex];
            // tfts is cloned after the removals above, so it holds only the rules that remain. New
            // rules are inserted into it, and the live collection is rebuilt from it at the end.
            GridColorStylization tfts = ColorStyle.Clone() as GridColorStylization;

            List<double> data = new List<double>();
            // Quantile (2) and Jenks (3) need every cell value. Equal interval and standard
            // deviation do not, which avoids the full grid read.
            if (2 == distributionComboBox.SelectedIndex || 3 == distributionComboBox.SelectedIndex)
                data = ExecuteQueryAll(conditionComboBox.SelectedItem.ToString());
            // N classes need N + 1 breaks.
            int numRulesPlusOne = NumRules + 1;
            double[] categoryValues = null;

            switch (distributionComboBox.SelectedIndex)
            {
                // Example: min 0, max 100 and 4 rules give increment 25 and breaks {0, 25, 50, 75,
                // 100}. The last break is set to the max directly, so repeated adding cannot leave
                // it slightly off.
                case 0: // Equal Distribution
                    double localMinValue;
                    double localMaxValue;

                    localMinValue = MinProperyValue;
                    localMaxValue = MaxPropertyValue;
                    double increment;
                    increment = (localMaxValue - localMinValue) / NumRules;
                    categoryValues = new double[numRulesPlusOne];
                    for (int i = 0; i < numRulesPlusOne; i++)
                    {
                        categoryValues[i] = localMinValue;
                        localMinValue += increment;
                    }
                    categoryValues[numRulesPlusOne - 1] = localMaxValue;
                    break;
                case 1: //Standard Deviation
                    StartWaitCursor();
                    // Without a band, categoryValues stays null and no rules are built.
                    if (this.gisBand != null)
                    {
                        MgdGisBand gridBand = this.gisBand;
                        if (string.Compare(this.conditionComboBox.Text, this.SLOPE_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            gridBand = this.gisBand.SlopeBand;
                        }
                        else if (string.Compare(this.conditionComboBox.Text, this.ASPECT_CONDITION, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            gridBand = this.gisBand.AspectBand;
                        }
                        // The class count is passed, and up to that count plus one breaks come
                        // back. The band mean and deviation come from the chosen height, slope or
                        // aspect band, while the clipping uses the user's min and max.
                        categoryValues = this.CreateSTDevCategories(MinProperyValue, MaxPropertyValue, numRulesPlusOne - 1, gridBand.GetMean(), gridBand.GetDeviation());
                    }
                    EndWaitCursor();
                    break;
                case 2: //Quantiles
                    StartWaitCursor();
                    categoryValues = CreateQuantileCategories(data, MinProperyValue, MaxPropertyValue, numRulesPlusOne - 1);
                    EndWaitCursor();
                    break;
                case 3: //Jenks
                    StartWaitCursor();
                    categoryValues = GetJenksCategories(data, MinProperyValue, MaxPropertyValue, numRulesPlusOne - 1);
                    EndWaitCursor();
                    break;
            }

            // A null or empty break list skips rule building. The composite group is still closed
            // below if the removals above opened it.
            if (categoryValues != null && categoryValues.Length > 0)
            {
                // Each consecutive pair of breaks becomes one rule, with the last pair closed at
                // the top. With k breaks, k - 1 rules are inserted at positions count through
                // count + k - 2.
                for (int i = 0; i < categoryValues.Length - 1; i++)
                {
                    // Every method returns at most NumRules + 1 breaks, so i stays below the
                    // number of tempFts rules that CopyRuleSymbolizationsAndLabel indexes.
                    GridColorRule rule = CopyRuleSymbolizationsAndLabel(i);
                    if (i == categoryValues.Length - 2)
                        SetRangeRule(rule, categoryValues[i], categoryValues[i + 1], true);
                    else
                        SetRangeRule(rule, categoryValues[i], categoryValues[i + 1], false);

                    tfts.ColorRules.Insert(i + count, rule);

                }

                // Sweep function for the 3 boundary cases
                GisGridColorRuleParser parser = new GisGridColorRuleParser();
                // The sweep gets the start offset and the number of new rules, so it works on just
                // the inserted block.
                GisGridColorRules newRules = parser.Parse(tfts.ColorRules, false);

                GisGridColorRules.EliminateOverlappedBoundaries(count, categoryValues.Length - 1, newRules, tfts.ColorRules);
                parser.Parse(tfts.ColorRules);

                // The live rules are removed and rebuilt from tfts through remove and insert
                // commands, so that the whole result can be undone as one composite step.
                while (this.colorStyle.ColorRules.Count > 0)
                    CreateRemoveCommand(0);

                // Each rule is inserted as a clone at its own index k, so the live order matches
                // tfts.
                for (int k = 0; k < tfts.ColorRules.Count; k++)
                {
                    CreateInsertCommand(tfts.ColorRules[k].Clone() as GridColorRule, k);
                }
            }

            // Closes the group opened by the first remove or insert command of this apply.
            if (compositeCommand)
            {
                this.commandHandler.EndCompositeCommand();
            }
        }



        /// <summary>
        /// Validates the bounds first and keeps the dialog open on failure. Apply runs only when a
        /// setting changed. Any exception it throws, including a canceled Jenks calculation, is
        /// reported and the dialog stays open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (!this.InputDataIsValid())
            {
                return;
            }
            try
            {
                if (settingsChanged)
                    Apply();

                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (System.Exception exp)
            {
                EndWaitCursor(); // don't forget to reset the cursor!!!
                StyleUIUtil.HandleError(exp.Message);
            }
        }


        /// <summary>
        /// Closes without applying; the designer gives this button a Cancel DialogResult.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }




        #region reset
        /// <summary>
        /// Restores the default choices: replace placement, condition enabled with the first
        /// condition reloaded, equal distribution with 5 rules, the prompt as legend name, the
        /// first legend format, style colors, and every section checked.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {

            firstRule.ModelChanged -= StyleOrLabelChanged;

            lastRule.ModelChanged -= StyleOrLabelChanged;

            // Both firstRule and lastRule can not be null, otherwise stylePreview.SetContents used below crash.
            this.ProcessFeatureTypeStyle();

            this.replaceRadioButton.Checked = true;

            this.conditionCaptionBar.Checked = true;
            // Selecting -1 and then 0 reloads the min and max even when the first condition was
            // already selected.
            this.conditionComboBox.SelectedIndex = -1;
            this.conditionComboBox.SelectedIndex = 0;
            FeatureProperty selectedProperty = (FeatureProperty)properties[conditionComboBox.SelectedIndex];
            if (this.IsNumericalProperty(selectedProperty))
            {
                this.distributionComboBox.SelectedIndex = 0;
                // Setting NumRules rebuilds tempFts from firstRule.
                NumRules = 5;
            }

            this.legendNameTextBox.Text = LocalizedStringsS.GetString("GisGridThemingDialog.LegendLabelPrompt");
            this.legendFormatComboBox.SelectedIndex = 0;

            this.styleCaptionBar.Checked = true;
            // Unchecking paletteRadio and then checking styleRadio runs styleRadio_CheckedChanged,
            // which re-enables the count box and the edit button.
            this.paletteRadio.Checked = false;
            this.styleRadio.Checked = true;

            this.legendLabelCaptionBar.Checked = true;

        }
        #endregion

        #endregion

        #region CursorHelpers



        private void StartWaitCursor()
        {
            WaitCursorHandler.SetCursor(this, System.Windows.Forms.Cursors.WaitCursor);
        }

        private void EndWaitCursor()
        {
            WaitCursorHandler.SetCursor(this, System.Windows.Forms.Cursors.Arrow);
        }
        #endregion CursorHelpers

        #region IdleInterface
        /// <summary>
        /// Does the work that handlers defer to idle time: it recounts distinct values into
        /// NumRules, and it re-interpolates the preview colors after a style change.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            // if numUniquesChanged is set we have valid minValue/ maxValue.. now extracting
            // number of unique entries from there.

            if (numUniquesChanged)
            {
                StartWaitCursor();
                int numUnique = NumberOfUniquesInRange();
                NumRules = numUnique;
                numUniquesChanged = false;
                EndWaitCursor();
            }

            // The colors are re-interpolated only while the style section is checked, but
            // styleChanged is cleared either way, so a change made with the section unchecked is
            // not replayed later.
            if (this.styleChanged)
            {
                // Update the Symbolizations and labels of tempFts.
                if (this.styleCaptionBar.Checked)
                {
                    GridThemeStyleInterpolator.InterpolateSymbolizations(this.firstRule, this.lastRule, this.tempFts);
                }
                this.styleChanged = false;
            }
        }

        #endregion  IdleInterface

        #region jenks


        /// <summary>
        /// Sorts values in place and splits them into numCats classes whose sizes differ by at most
        /// one. Each inner break sits halfway between the last value of one class and the first of
        /// the next. The outer breaks sit a small margin outside the data and are clipped to
        /// dataMin and dataMax. Needs at least one value and numCats of at least 1.
        /// </summary>
        public double[] CreateQuantileCategories(List<double> values, double dataMin, double dataMax, int numCats)
        {
            ProgressBar progressBar = new ProgressBar(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarCaption"),
                                                      LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), false);
            values.Sort();
            int n = values.Count;
            // Example: n = 10 and numCats = 3 round 3.33 to numInCat 3. The next two lines then
            // give 2 and 1.
            int numInCat = (int)Math.Round((double)n / numCats);
            // Rounding can overshoot: n = 11, numCats = 2 rounds 5.5 to 6, and since 12 > 11 it
            // drops back to 5.
            if (numInCat * numCats > n)
                numInCat--;
            int numCatsWith1More = numCats - (n - numInCat * numCats);
            int numCatsWith1Less = numCats - numCatsWith1More;
            // The margin is 0.0001 of the data range, so for values 10 to 20 it is 0.001, keeping
            // the extreme values strictly inside the outer breaks unless clipping pulls them back.
            double delta = 0.0001 * (values[n - 1] - values[0]);
            double[] categoryValues = new double[numCats + 1];
            categoryValues[0] = values[0] - delta;
            if (categoryValues[0] < dataMin)
                categoryValues[0] = dataMin;
            categoryValues[numCats] = values[n - 1] + delta;
            if (categoryValues[numCats] > dataMax)
                categoryValues[numCats] = dataMax;
            int index = -1;
            for (int j = 1; j < numCats; j++)
            {
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);
                // While the first counter exceeds the second, a class takes numInCat values;
                // otherwise it takes numInCat + 1. Tracing n = 10, numCats = 3: index goes to 2,
                // then 6. Breaks fall between values[2] and values[3] and between values[6] and
                // values[7], giving classes of 3, 4 and 3 values.
                bool isMoreThanEqual = numCatsWith1More > numCatsWith1Less;
                index += isMoreThanEqual ? numInCat : numInCat + 1;
                categoryValues[j] = 0.5 * (values[index] + values[index + 1]);
                if (isMoreThanEqual)
                    numCatsWith1More--;
                else
                    numCatsWith1Less--;
            }
            progressBar.Done();
            return categoryValues;
        }

        /// <summary>
        /// Main function to call. Takes in values array and returns calculated values.
        /// </summary>
        /// <param name="inputData"></param>
        /// <param name="numPartsRequested"></param>
        /// <returns></returns>
        private double[] GetJenksCategories(List<double> inputData, double dataMin, double dataMax, int numPartsRequested)
        {
            // Natural breaks by dynamic programming over the sorted values. For each prefix length
            // l and class count j it keeps the smallest total squared deviation and the 1-based
            // start of the last class. It then walks back from the full data to find class starts.
            // It returns the minimum, the top value of each class except the last, and the
            // maximum. It throws if the progress bar is canceled.
            ProgressBar progressBar = new ProgressBar(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarCaption"),
                                                      LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), false);
            List<double> outData = new List<double>();
            int g = 0;
            int j = 0;
            int m = 0;

            // Sorts the caller's list in place; the index arithmetic below relies on that order.
            inputData.Sort();
            // get the length of inputData
            int nInputSize = inputData.Count;

            // create new array as data container ( 1 index array )
            ArrayList data = new ArrayList(); // objects

            // manually init
            data.Add(0f);

            // copy values to local data field
            data.AddRange(inputData); // OBJECTS

            // create BestIndexMatrix
            int[,] bestIndexMatrix = new int[nInputSize + 1, numPartsRequested + 1];

            // create BestValueMatrix
            double[,] bestValueMatrix = new double[nInputSize + 1, numPartsRequested + 1];
            // For every class count, prefixes of 2 or more values start at double.MaxValue, so the
            // first candidate split always wins the >= test; a one-value prefix starts its last
            // class at index 1.
            for (g = 1; g <= numPartsRequested; g++)
            {
                bestIndexMatrix[1, g] = 1;
                // populate matrix with summed squared distance values from mean

                for (j = 2; j <= nInputSize; j++)
                {
                    bestValueMatrix[j, g] = double.MaxValue;
                }
            }

            // create array of array ids
            ArrayList groupIndices = new ArrayList();
            // uninit first position
            groupIndices.Add(-2); // -2 stands for disabled
            for (g = 1; g <= numPartsRequested; g++)
            {
                groupIndices.Add(-1); // -1 means uninitialized
            }

            // data is 1-based: slot 0 is a placeholder, and iiUpper = l - m + 1 never drops below
            // 1, so it is never read. For each prefix length l, the inner loop grows the last
            // class backwards from value l to value 1, keeping a running sum and sum of squares.
            for (int l = 2; l <= nInputSize; l++)
            {

                // current sum of the difference of data points from mean
                double sumD = 0;
                // current summed sqared difference
                double sumD2 = 0;
                // dynamic mean (mean used) with each iteration
                double meanD = 0;
                // amount of data points used
                int witLen = 0;
                if (progressBar.IsCanceled())
                    throw new Exception(LocalizedStringsS.GetString("GisGridThemingDialog.CancelCalculation"));
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);
                for (m = 1; m <= l; m++)
                {
                    // calculating upper bound index
                    int iiUpper = l - m + 1;                               // recalculating upper bound
                    // refreshing val
                    double val = (double)data[iiUpper];
                    // squareing val
                    sumD2 += val * val;
                    // adding val to sumD
                    sumD += val;
                    // increasing counter
                    witLen += 1;
                    // squaring sumD
                    // dividing by windowlen
                    // calculating dynamic standard deviation
                    meanD = sumD2 - sumD * sumD / witLen;

                    // meanD is the window's squared deviation, the sum of squares minus the
                    // squared sum over the count; values 2 and 4 give 20 - 36 / 2 = 2. For every j
                    // of 2 or more, a split before iiUpper adds this to the best (j - 1)-class
                    // cost of the first lowerBound values.
                    int lowerBound = iiUpper - 1;

                    // populating variance matrix -
                    if (lowerBound > 0)
                    {
                        // populating lower bound (represents lower bound in variance matrix)
                        for (j = 2; j <= numPartsRequested; j++)
                        {
                            // calculating sum of lowerBoundVariance and iiVariance
                            double summedStDev = meanD + bestValueMatrix[lowerBound, j - 1];
                            // if currently looked at group is bigger than summed variance
                            if (bestValueMatrix[l, j] >= summedStDev)
                            {
                                // populate additional best index matrix position
                                bestIndexMatrix[l, j] = iiUpper;
                                // populate additional best group matrix position New standard Dev
                                bestValueMatrix[l, j] = summedStDev;
                            }
                        }
                    }
                }

                // The one-class cost of prefix l is the deviation of the whole window, which the
                // inner loop ends on when m = l.
                bestIndexMatrix[l, 1] = 1;
                // calculate arbitrarily close to 0 value.

                // populate first group with sum of squared variance
                bestValueMatrix[l, 1] = meanD;
            }

            // reset position for last (positionally same as number of data points) position
            // in id array
            //GISWin--9971
            int groupId = nInputSize;
            // initialize iterator for 2 dimentional data representation
            int posV = numPartsRequested;

            // iterate over number of enabled (uninitialized) group ids
            for (; posV >= 1; posV--)
            {
                // will always run for v = numPartsRequested
                // as long as data is not null
                if (groupId >= 0 && groupId <= nInputSize)
                {
                    // current groudId is accessed with two element value representation
                    // groupID = lower bound-total number of groups
                    groupIndices[posV] = (int)bestIndexMatrix[groupId, posV];
                    // The last class of prefix groupId starts at the stored index, so the earlier
                    // classes cover the values before it. Example: {1, 2, 3, 10, 11, 12} in 2
                    // classes stores start 4 for class 2 and then start 1 for class 1.
                    groupId = (int)bestIndexMatrix[groupId, posV] - 1;
                }
            }
            // Index Tanslation
            // BACKREFS
            ArrayList backRefs = new ArrayList();
            // backRefs starts with 0. For each class from the second, it holds the 0-based index
            // of the class's first value (start minus one), kept only when it exceeds the last
            // kept entry; in the example above it becomes {0, 3}.
            backRefs.Add(0);
            for (g = 2; g <= numPartsRequested; g++)
            {
                if (progressBar.IsCanceled())
                    throw new Exception(LocalizedStringsS.GetString("GisGridThemingDialog.CancelCalculation"));
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);

                // bacause ArrayList contains objects we need to cast them.
                int interIndex = ((int)groupIndices[g]) - 1;
                if (interIndex > (int)backRefs[backRefs.Count - 1])
                {
                    backRefs.Add(interIndex);
                }
            }
            // FixGroups drops repeated indices and indices whose value equals the previous one, so
            // no break value is emitted twice.
            FixGroups(inputData, backRefs);
            // this output must transform indices back to actual data
            // first GroupValue == MinDataBoundValue
            double prospectValue = 0.0;
            int tempIndex = 0;

            int backRefCount = backRefs.Count;
            // backRefs[g] - 1 is the last value of the previous class, so each entry adds that
            // class's top value. In the example, data[2] = 3 is added, then 12 closes the last
            // class and 1 is put in front, giving {1, 3, 12}.
            for (g = 1; g < backRefCount; g++)
            {
                // Bacause indice are stored as integers we have to cast them accordingly
                tempIndex = (int)backRefs[g] - 1;
                prospectValue = (double)inputData[tempIndex];
                outData.Add(prospectValue);

            }
            // the last value closes the last group
            tempIndex = nInputSize - 1;
            prospectValue = (double)inputData[tempIndex];
            outData.Add(prospectValue);

            int outCount = outData.Count;
            int inCount = inputData.Count;
            if (outCount > 0 && inCount > 0)
            {
                if (progressBar.IsCanceled())
                    throw new Exception(LocalizedStringsS.GetString("GisGridThemingDialog.CancelCalculation"));
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);
                // The minimum is prepended unless the first break already equals it within the
                // tolerance of DoublesEqual.
                if (!DoublesEqual(outData[0], (double)inputData[0]))
                    outData.Insert(0, (double)inputData[0]);
            }
            progressBar.Done();
            return outData.ToArray();
        }

        /// <summary>
        /// Lays out numCats + 1 breaks one deviation apart around the mean, then clips them to
        /// dataMin and dataMax. An even count puts a break at the mean; an odd count centers the
        /// middle class from mean - 0.5 deviation to mean + 0.5 deviation. Example: mean 50,
        /// deviation 10 and numCats 4 give {30, 40, 50, 60, 70}.
        /// </summary>
        public double[] CreateSTDevCategories(double dataMin, double dataMax, int numCats, double mean, double deviation)
        {
            ProgressBar progressBar = new ProgressBar(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarCaption"),
                                                      LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), false);
            // Without a band it returns numCats zeros.
            if (gisBand == null)
                return new double[numCats];
            double mind = Double.MaxValue;
            double maxd = Double.MinValue;
            double[] catgeories = new double[numCats + 1];
            int half1, half2;
            if (numCats % 2 == 0)
            {
                half1 = numCats / 2;
                half2 = half1;
                catgeories[half1] = mean;
            }
            else
            {
                half1 = (numCats - 1) / 2;
                half2 = half1 + 1;
                catgeories[half1] = mean - 0.5 * deviation;
                catgeories[half2] = mean + 0.5 * deviation;
            }
            for (int i = half1 - 1; i >= 0; i--)
            {
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);
                catgeories[i] = catgeories[i + 1] - deviation;
            }
            // The upward loop starts at half2 and recomputes that slot from its lower neighbour,
            // which gives the value already set above.
            for (int i = half2; i <= numCats; i++)
            {
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);
                catgeories[i] = catgeories[i - 1] + deviation;
            }

            if (dataMin != Double.NegativeInfinity)
                mind = dataMin;
            if (dataMax != Double.PositiveInfinity)
                maxd = dataMax;
            List<double> ret = new List<double>();
            // Breaks below the minimum are dropped, except that the minimum is added where the
            // next break rises above it. Breaks above the maximum are dropped, after one copy of
            // the maximum is added where the previous break lies below it. Example: {30, 40, 50,
            // 60, 70} with min 35 and max 65 becomes {35, 40, 50, 60, 65}.
            for (int i = 0; i <= numCats; i++)
            {
                progressBar.UpdateProgress(LocalizedStringsS.GetString("GisGridThemingDialog.CalculatingProgressBarText"), 0);
                if (catgeories[i] < mind)
                {
                    if (i < catgeories.Length - 2 && catgeories[i + 1] > mind)
                        ret.Add(mind);
                }
                else if (catgeories[i] > maxd)
                {
                    if (i > 0 && catgeories[i - 1] < maxd)
                        ret.Add(maxd);
                }
                else
                {
                    ret.Add(catgeories[i]);
                }
            }
            progressBar.Done();
            return ret.ToArray();
        }

        /// <summary>
        /// Returns on the uncheck event, so the work runs once per switch. Switching to style
        /// colors re-enables the count box and editor, and asks the idle handler to re-interpolate
        /// the preview colors.
        /// </summary>
        private void styleRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!styleRadio.Checked)
                return;

            paletteRadio.Checked = false;
            editSymbolButton.Enabled = true;
            paletteCombo.Enabled = false;
            numberRulesTextBox.Enabled = true;
            styleChanged = true;
            m_bIdleRequested = true;
        }

        /// <summary>
        /// Switching to a palette locks the count box and the editor, since the ramp's length then
        /// sets the count.
        /// </summary>
        private void paletteRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!paletteRadio.Checked)
                return;
            styleRadio.Checked = false;
            editSymbolButton.Enabled = false;
            paletteCombo.Enabled = true;
            numberRulesTextBox.Enabled = false;
            setNumRulesFromPalette();
        }

        /// <summary>
        /// Sets NumRules to the selected ramp's length, which rebuilds tempFts. It then gives each
        /// rule with a non-empty explicit color the next ramp color in order. Because the count
        /// equals the ramp length, the ramp index cannot run past its end. Does nothing when no
        /// palette is selected or the ramp slot is null.
        /// </summary>
        private void setNumRulesFromPalette()
        {
            if (!paletteRadio.Checked)
                return;
            int index = paletteCombo.SelectedIndex;
            if (colorRamps != null && index >= 0 && index < colorRamps.Length)
            {
                Color[] nextRamp = colorRamps[index];
                if (nextRamp != null)
                {
                    NumRules = nextRamp.Length;
                    int i = 0;
                    foreach (GridColorRule rule in tempFts.ColorRules)
                        if (rule.Color.ExplicitColor != "")
                            rule.Color.ExplicitColor = Conversion.ColorToString(nextRamp[i++]);
                }
            }
        }

        /// <summary>
        /// Reads every .pf file in the ramp folder. A file is used only when its first line is the
        /// version header shown below. It must then have an author line, a title line, and color
        /// lines of decimal R,G,B with an optional A, read up to the first empty line or the end of
        /// the file.
        /// </summary>
        private void LoadRamps()
        {
            paletteCombo.Items.Clear();

            string rampPath = Autodesk.Spatial.Studio.Fdo.FdoUtil.GetStyleRampPath();
            if (rampPath == null)
                return;
            // colorRamps has one slot for each file, while the combo box gets an entry only for
            // files in the old format. Each ramp is stored at its combo box index, so unused
            // slots at the end stay null.
            string[] pfiles = System.IO.Directory.GetFiles(rampPath, "*.pf");
            colorRamps = new Color[pfiles.Length][];
            for (int i = 0; i < pfiles.Length; i++)
            {
                string file = pfiles[i];
                System.IO.StreamReader sr = System.IO.File.OpenText(file);
                string version = sr.ReadLine();
                if (version != null && version.Trim().Equals(";AECIPALETTEVER 1")) // Old palette version.
                {
                    string author = sr.ReadLine();
                    string rampTitle = sr.ReadLine();
                    if (rampTitle == null)
                        continue;
                    // Example: ";Title: Earth" becomes "Earth", since the prefix is 7 characters
                    // long.
                    if (rampTitle.StartsWith(";Title:", StringComparison.Ordinal))
                        rampTitle = rampTitle.Substring(7).Trim();
                    paletteCombo.Items.Add(rampTitle);

                    // Note that PF files have ------pixel color--------rgb------  (e.g.  ff000000,ff,ff,ff
                    // so are always opaque.  This should not be translated to 'alpha' values.
                    ArrayList al = new ArrayList();
                    string line = sr.ReadLine();
                    while (line != null && line.Length > 0)
                    {
                        string[] splits = line.Split(new Char[] { ',' });
                        int R = 0;
                        int G = 0;
                        int B = 0;
                        int A = 255;
                        // A component that fails to parse stops the parsing of that line. It and
                        // the later components keep 0, or 255 for alpha, and the color is still
                        // added.
                        try
                        {
                            R = Convert.ToInt16(splits[0]);
                            G = Convert.ToInt16(splits[1]);
                            B = Convert.ToInt16(splits[2]);
                            if (splits.Length > 3)
                                A = Convert.ToInt16(splits[3]);
                        }
                        catch (Exception)
                        {
                        }
                        al.Add(Color.FromArgb(A, R, G, B));
                        line = sr.ReadLine();
                    }
                    // The ramp goes in the slot of the combo item just added, so ramp and combo
                    // indices match.
                    colorRamps[paletteCombo.Items.Count - 1] = (Color[])al.ToArray(typeof(Color));
                }
            }
            // Setting index 0 on an empty combo box throws, so it is only set when the folder has
            // files in the old palette format.
            if (paletteCombo.SelectedIndex < 0 && paletteCombo.Items.Count > 0)
                paletteCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// This function eliminates duplicate values contained in the indexList by
        /// cataloging the index that represents the upper bound min/max value of a
        /// group to be used by jenks calculations.
        /// This function also eliminates indices whose values are equal.
        /// </summary>
        /// <param name="indices">
        /// The index defined outlining the top values of a given jenks set.
        /// </param>
        private bool FixGroups(List<double> data, ArrayList indices)
        {
            // This returns true if the indices list contained duplicates, so that the value
            // list can also be updated.
            bool dupRet = FixDuplicateIndices(indices);
            // The index check runs before the value check, and both always run, because both
            // results are computed before the ||.
            bool valRet = FixIndicesByValue(data, indices);
            return dupRet || valRet;
        }

        /// <summary>
        /// This function eliminates any duplicate indices found in the given index list.
        /// Because the positions of the indices point to boundary values of particular
        /// jenks data sets, finding doubles assumes that the given data set does not
        /// need to contain a particular data set, and allows for containment of any
        /// other available data set in a contiguous form. This allows the Jenks
        /// calculation approximation to assume the grouping of only one value in a given
        /// data set.
        /// </summary>
        /// <param name="indices">
        /// an ArrayList reference containing the indices of each data upper bound
        /// caclulated by the
        /// Jenks calculation.
        /// </param>
        /// <returns>
        /// returns true if the list contained duplicate indices
        /// </returns>
        private bool FixDuplicateIndices(ArrayList indices)
        {
            // make sure this index array contains more than one value.
            if (indices.Count <= 1)
                return false;
            // Example: {0, 3, 3, 5} becomes {0, 3, 5} and the method returns true. Only neighbours
            // are compared, which is enough because backRefs is built in increasing order.
            ArrayList newIndices = new ArrayList();
            // if it does contain more than one, add the first to the newIndices array
            newIndices.Add(indices[0]);

            // For each other item in the given index array, if contiguously duplicate,
            // do not add to the newIndices array. Because they are all VALUE types, 
            // they are declared as OBJECTS, and they wont compare unless cast as int 
            for (int i = 1; i < indices.Count; i++)
                if ((int)indices[i] != (int)indices[i - 1])
                    newIndices.Add(indices[i]);

            bool ret = !(newIndices.Count == indices.Count);
            // if something changed, clear them and add all from the new array.
            if (ret)
            {
                indices.Clear();
                indices.AddRange(newIndices);
            }
            return ret;
        }

        /// <summary>
        /// This fuction limits index contiguousity by value. Used in conjunction with
        /// the FixDuplicateIndices method in order to erradicate "double" duplicates.
        /// </summary>
        /// <param name="data">
        /// The list containing the source values at the given indices.
        /// </param>
        /// <param name="indices">
        /// The list containing the jenks group interval indices.
        /// </param>
        /// <returns>
        /// True if any empty boundary groups were removed.
        /// </returns>
        private bool FixIndicesByValue(List<double> data, ArrayList indices)
        {
            // you don't need to do anything if there's 1 or less in the array
            if (indices.Count <= 1)
                return false;

            // Compares the value at each index with the value at the previous index of the
            // original list. For example, indices {0, 3, 5} over data where data[3] equals data[5]
            // become {0, 3}.
            ArrayList newIndices = new ArrayList();
            // add first to new array
            newIndices.Add(indices[0]);

            // the indice is a number type, so declared as an object, so cast them as ints
            for (int i = 1; i < indices.Count; i++)
                if (!DoublesEqual((double)data[(int)indices[i]], (double)data[(int)indices[i - 1]]))
                    newIndices.Add(indices[i]);

            bool ret = !(newIndices.Count == indices.Count);
            // if something changed, clear it and add all from the new array.
            if (ret)
            {
                indices.Clear();
                indices.AddRange(newIndices);
            }
            return ret;
        }

        /// <summary>
        /// Will compare doubles by summed difference.
        /// </summary>
        /// <param name="d1">
        /// Double one to be compared
        /// </param>
        /// <param name="d2">
        /// Double two to be compared
        /// </param>
        /// <returns>
        /// Whether the doubles are equal enough, beyond miniscule rounding errors.
        /// </returns>
        private bool DoublesEqual(double d1, double d2)
        {
            // Absolute tolerance of 1e-12, applied the same way whatever the magnitude of the
            // values.
            double x = Math.Abs(d2 - d1);
            return x < 0.000000000001;
        }





        #endregion

        #region Palette
        /// <summary>
        /// A new ramp resets the count and colors, but only while paletteRadio is checked.
        /// </summary>
        private void paletteCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            setNumRulesFromPalette();
        }
        #endregion Palette

        /// <summary>
        /// Per-condition cache of distinct values, one slot per property in properties order, each
        /// starting as an empty array of the property's kind. A numeric slot is filled on its first
        /// read by ExecuteQueryDistinct and kept after that. An empty result leaves the slot empty,
        /// so the query runs again on the next read.
        /// </summary>
        internal class PropertyArrayCollection : System.Collections.CollectionBase
        {
            GisGridThemingDialog parentDialog = null;
            internal PropertyArrayCollection(GisGridThemingDialog parentDialog, int count)
            {
                this.parentDialog = parentDialog;
                for (int i = 0; i < count; i++)
                    if (this.parentDialog.IsNumericalProperty((FeatureProperty)this.parentDialog.properties[i]))
                        List.Add(new double[0]);
                    else if (((FeatureProperty)this.parentDialog.properties[i]).DataType == FeatureDataType.DataType_String)
                        List.Add(new string[0]);
                    else
                        List.Add(new object[0]);
            }
            public object this[int index]
            {
                get
                {
                    if (parentDialog.IsNumericalProperty((FeatureProperty)parentDialog.properties[index])
                            && ((double[])List[index]).Length == 0)
                    {
                        ArrayList values = new ArrayList();
                        // The query uses the combo box's current item, and NumberOfUniquesInRange
                        // reads the slot at that same selected index.
                        List<double> list = parentDialog.ExecuteQueryDistinct(parentDialog.conditionComboBox.SelectedItem.ToString());

                        if (list != null)
                            List[index] = list.ToArray();
                    }
                    return List[index];
                }
                set { List[index] = value; }
            }
        }

        /// <summary>
        /// Replaces the handler that receives the remove and insert commands from Apply.
        /// </summary>
        internal void SetCommandHandler(CommandHandler commandHandler)
        {
            this.commandHandler = commandHandler;
        }
    }
}
