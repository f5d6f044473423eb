/*
 * Builds a themed set of composite style rules for one property of a vector layer: the user picks
 * a property, a value range, a classification method and a rule count, and sees a live preview.
 * SetContents reads the layer's schema into the property list and the condition combo box, and a
 * nested collection fetches and caches each property's sorted distinct values the first time they
 * are read. Changing the rule count rebuilds a preview style whose first rule is the template and
 * whose last rule is the end of the colour ramp. After range edits, an idle callback recounts the
 * unique values. OK hands the settings to Apply, which writes one filter and legend label per
 * class and submits the remove and insert operations through the command handler as one composite
 * command; the categorizing methods at the end compute the class breaks.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI.Command;
using FDO = Autodesk.MisaLor.Studio.Feature;
using FdoHelper = Autodesk.MisaLor.Studio.UI.StyleEditor.FdoHelper;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    /// <summary>
	/// Summary description for CompositeThemingDialog.
	/// </summary>
	public class CompositeThemingDialog : Form , IdleInterface
	{

        #region IdleInterface Members

        /// <summary>
        /// The backing flag is raised by range, rule-count and preview model edits; the idle
        /// manager reads and resets it through this explicit interface implementation.
        /// </summary>
        bool IdleInterface.IdleRequested
        {
            get
            {
               return m_bIdleRequested;
            }
            set
            {
                m_bIdleRequested = value;
            }
        }

        /// <summary>
        /// Stores whatever priority the idle manager assigns; nothing else in the dialog reads
        /// m_iPriority.
        /// </summary>
        int IdleInterface.Priority
        {
            get
            {
                return m_iPriority;
            }
            set
            {
                m_iPriority = value;
            }
        }

        #endregion

        internal class PropertyArrayCollection : System.Collections.CollectionBase
        {
            private CompositeThemingDialog parentDialog;

            /// <summary>
            /// Must run after properties has been filled, because slot i reads properties[i] for
            /// every i below count. Each slot starts as an empty array whose element type records
            /// the property kind: double[] for numeric, string[] for strings, object[] for anything
            /// else. The indexer later casts the slot back to that type.
            /// </summary>
            internal PropertyArrayCollection(CompositeThemingDialog parentDialog, int count)
            {
                this.parentDialog = parentDialog;
                for (int i = 0; i < count; i++)
                {
                    if (this.parentDialog.IsNumericalProperty((FDO.FeatureProperty)this.parentDialog.properties[i]))
                        List.Add(new double[0]);
                    else if (((FDO.FeatureProperty)this.parentDialog.properties[i]).DataType == FDO.FeatureDataType.DataType_String)
                        List.Add(new string[0]);
                    else
                        List.Add(new object[0]);
                }
            }

            /// <summary>
            /// Loads lazily: an empty numeric or string slot means not yet loaded, so the first
            /// read runs a distinct query and stores the sorted result. The query uses the property
            /// selected in conditionComboBox rather than the index, so callers pass
            /// conditionComboBox.SelectedIndex. A property with no values stays empty and is
            /// queried again on the next read; object[] slots are returned untouched.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (parentDialog.IsNumericalProperty((FDO.FeatureProperty)parentDialog.properties[index]))
                    {
                        if (((double[])List[index]).Length == 0)
                        {
                            ArrayList dataTable = new ArrayList();
                            ArrayList results = parentDialog.ExecuteQueryDistinct(parentDialog.conditionComboBox.SelectedItem.ToString());
                            if (results != null)
                            {
                                ArrayList tempDataTable = new ArrayList();
                                // Null values are skipped and the rest converted to double, then
                                // sorted ascending, so element 0 is the smallest value and the
                                // last is the largest. Example: distinct results "7", null, "2"
                                // give {2, 7}.
                                foreach (object distinctValue in results)
                                    if (distinctValue != null)
                                        tempDataTable.Add(Convert.ToDouble(distinctValue));
                                tempDataTable.Sort();
                                List[index] = tempDataTable.ToArray(typeof(double));
                            }
                            else
                            {
                                List[index] = new double[0];
                            }


                        }
                    }
                    else if (((FDO.FeatureProperty)parentDialog.properties[index]).DataType == FDO.FeatureDataType.DataType_String)
                    {
                        if (((string[])List[index]).Length == 0)
                        {
                            ArrayList dataTable = new ArrayList();
                            ArrayList results = parentDialog.ExecuteQueryDistinct(parentDialog.conditionComboBox.SelectedItem.ToString());
                            if (results != null)
                            {
                                // Items that are not strings become null through the as cast.
                                // After sorting, an empty string can only sit ahead of the
                                // non-empty strings, so one leading "" is removed, e.g. {"", "A",
                                // "B"} becomes {"A", "B"}.
                                for (int i = results.Count, j = 0; j < i; j++)
                                {
                                    string distinctValue = results[j] as string;
                                    dataTable.Add(distinctValue);
                                }
                                dataTable.Sort();
                                if (dataTable.Count > 0 && "" == (string)dataTable[0])
                                    dataTable.RemoveAt(0);
                            }
                            // The sorted list is copied into a new string[] stored back in the
                            // slot, so later reads return the cached array without querying.
                            List[index] = new string[dataTable.Count];
                            for (int i = 0; i < dataTable.Count; i++)
                                ((string[])List[index])[i] = (string)dataTable[i];
                        }
                    }


                    return List[index];
                }
                set
                {
                    List[index] = value;
                }
            }
        }

        #region controls

		private Button cancelButton;
		private Button okButton;
        private Panel symbolPanel;
        private Panel mapLabelPanel;
        private Panel legendLabelPanel;
        private Panel conditionPanel;
        private TextBox numberRulesTextBox;
        private ComboBox conditionComboBox;
        private ComboBox distributionComboBox;
        private Label distributionLabel;
        private TextBox maximumTextBox;
        private TextBox minimumTextBox;
        private Label maximumLabel;
        private Label minimumLabel;
        private Label conditionLabel;
        private ComboBox legendFormatComboBox;
        private Label legendFormatLabel;
        private TextBox legendNameTextBox;
        private Label legendNameLabel;
		private Container components;
        private Label createLabel;
        private Label featureLabelLabel;
        private SymbolizationPreview stylePreview;
		private Button editSymbolButton;
		private GroupBox horizontalLine;
		private Autodesk.Gis.Forms.CaptionBar rulesCaptionBar;
		private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
		private Autodesk.Gis.Forms.CaptionBar featureLabelCaptionBar;
		private Autodesk.Gis.Forms.CaptionBar legendLabelCaptionBar;
        private SymbolizationPreview labelPreview;
		private Button editLabelButton;
		private HelpProvider helpProvider;
		private Button buttonReset;

        #endregion

        #region data members

        /// <summary>
        /// Read by okButton_Click to decide whether Apply runs; it is written only through the
        /// SettingsChanged setter, which also requires a positive rule count and a selected
        /// property.
        /// </summary>
        private bool settingsChanged = true;
        private int numRules = 5;   //the number of rules that the user wants set
        /// <summary>
        /// distributionComboBox_SelectedIndexChanged restores the rule box from this value when the
        /// user leaves the one-rule-per-value choice.
        /// </summary>
        private int previousNumRules = 5;   //the number used for when changing the number of rules by anything other than the user changing the number in the textbox
        private string[] distMethods = { "EQUAL_DIST", "STDEV_DIST", "QUANT_DIST", "JENK_DIST" };

        private CompositeThemingEditor editor;
        private IStyleEditorContext context;
        private VectorLayerDefinition featureLayer;
        private List<ColorPalette> palettes;
		private ArrayList properties;
        private CompositeTypeStyle featureTypeStyle;
        /// <summary>
        /// Preview style: rule 0 is the template copied from the edited style, and once there are
        /// two or more rules the last holds the end colour, with the rules between regenerated by
        /// interpolation. Apply copies symbol instances from preview rule i into the i-th new rule.
        /// </summary>
        private CompositeTypeStyle tempFts = null;
        /// <summary>
        /// Holds the instances flagged DrawLast, kept apart from the themed instances so they are
        /// added unchanged to every generated rule when the feature label bar is checked.
        /// </summary>
        private CompositeRule labelRule;
        /// <summary>
        /// Set when the range or property changes in one-rule-per-value mode; Application_Idle
        /// consumes it by recounting values and then clears it.
        /// </summary>
        private bool numUniquesChanged = false;

        private CommandHandler commandHandler;
        /// <summary>
        /// Becomes true once the current Apply has opened a composite command, so the first remove
        /// or insert opens it and the end of Apply closes it exactly once.
        /// </summary>
        private bool compositeCommand;

        private ToolTip tooltip;
        /// <summary>
        /// Numeric range parsed from the minimum and maximum text boxes; it is used to count unique
        /// values and serves as the outer class limits in Apply.
        /// </summary>
        private double minValue;
        private double maxValue;
        /// <summary>
        /// Per-property cache of the data minimum and maximum, indexed like properties; a null
        /// entry means not yet filled. It holds the data bounds, not the user's edits, so
        /// reselecting a property restores its full range.
        /// </summary>
        private object[] minValues;
        private object[] maxValues;
        private bool m_bIdleRequested;
        private int m_iPriority;
		private System.Windows.Forms.CheckBox replaceCheckBox;
		private System.Windows.Forms.Label label1;
        PropertyArrayCollection propertyValues;

        #endregion

        #region initialization & cleanup

        public CompositeThemingDialog(CommandHandler commandHandler)
		{
            #region idle management

            // Registers with the idle manager; Dispose removes the registration, so the two calls
            // must stay paired.
            IdleManager.Instance().AddIdle(this, 1);

            #endregion

			InitializeComponent();
            tooltip = new ToolTip();

            properties = new ArrayList();
            distributionComboBox.SelectedIndex = 0;

            legendNameTextBox.Text = LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt");

            legendFormatComboBox.SelectedIndex = 0;

            styleCaptionBar.CheckedChanged += new EventHandler(StyleCheckedChanged);
            legendLabelCaptionBar.CheckedChanged += new EventHandler(LegendLabelCheckedChanged);

            rulesCaptionBar.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);

            this.commandHandler = commandHandler;

            LoadColorPalettes();

            // OK stays disabled until a property is selected and the SettingsChanged setter
            // re-evaluates it.
            okButton.Enabled = false;

            // The preview style starts with one empty rule, so ProcessFeatureTypeStyle and
            // numberRulesTextBox_TextChanged find a rule 0.
            tempFts = new CompositeTypeStyle();
            tempFts.CompositeRules.Add(new CompositeRule());

            labelRule = new CompositeRule();

            // Any edit the style editor makes to these preview objects raises the idle request
            // flag.
            tempFts.ModelChanged += new EventHandler(StyleOrLabelChanged);
            labelRule.ModelChanged += new EventHandler(StyleOrLabelChanged);

		}

        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
           //Open the composite themes help topic.
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "theme_dialog_box");
        }

        public void SetFeatureTypeStyle(CompositeTypeStyle fts)
        {
            featureTypeStyle = fts;
        }

        public void SetContents(VectorLayerDefinition layer, CompositeTypeStyle fts, IStyleEditorContext context)
        {
            featureTypeStyle = fts;
            featureLayer = layer;
            this.context = context;

            // properties, conditionComboBox items and propertyValues slots share the same index,
            // so they are cleared or rebuilt together.
            this.properties.Clear();

            conditionComboBox.Items.Clear();
            // The preview is rebuilt from the new style first, so it holds the right template
            // before the rule-count handler at the end regenerates its rules.
            ProcessFeatureTypeStyle();

            // Add all values for combo box for filter property; only bind to active schema if connected to feature source
            if (featureLayer != null && featureLayer.ResourceId.Trim().Length > 0)
            {
                ArrayList fsProperties = new ArrayList();
                new FdoHelper(featureLayer).ReadSchema(fsProperties);
                foreach (FDO.FeatureClass fclass in fsProperties)
                {
                    foreach (FDO.FeatureProperty property in fclass.FeatureProperties)
                    {
                        // Properties with the default data type or the raster type are left out,
                        // so they never appear as theming conditions.
                        if (property.DataType != default(FDO.FeatureDataType) 
                            && property.DataType != FDO.FeatureDataType.DataType_Raster)
                        {
                            properties.Add(property);
                            conditionComboBox.Items.Add(property.Name);
                        }
                    }
                    // Rebuilt after each feature class, so the final collection and bound caches
                    // are sized for the properties of every class read so far.
                    propertyValues = new PropertyArrayCollection(this, properties.Count);
                    minValues = new object[properties.Count];
                    maxValues = new object[properties.Count];
                }

                FormsUtilities.SetComboBoxDropdownWidth(conditionComboBox);

                if (conditionComboBox.Items.Count > 0) // Calls changed index event
                    conditionComboBox.SelectedIndex = 0;            

                // Regenerates the preview with the current rule count; the handler does not read
                // its sender or event args.
                numberRulesTextBox_TextChanged(this, null);
            }
        }

		/// <summary>
		/// Drops the cached distinct values and bounds for every property so the next read queries
		/// the layer again, then re-runs the selection handler to refill the range boxes for the
		/// current property.
		/// </summary>
		public void UpdateFilter()
		{
			propertyValues = new PropertyArrayCollection(this, properties.Count);
			minValues = new object[properties.Count];
			maxValues = new object[properties.Count];
			conditionComboBox_SelectedIndexChanged(this, null);
		}

        /// <summary>
        /// Resets the preview to its first rule with no symbol instances, then clones each instance
        /// of the edited style's first rule into it. Instances with DrawLast set go to labelRule
        /// instead. Cloning leaves the edited style untouched until Apply, and the style must have
        /// at least one rule.
        /// </summary>
        private void ProcessFeatureTypeStyle()
        {
            if (tempFts.CompositeRules.Count != 0)
            {
                foreach (CompositeRule cRule in tempFts.CompositeRules)
                    cRule.CompositeSymbolization.SymbolInstances.Clear();
                CompositeRule cr = tempFts.CompositeRules[0];
                tempFts.CompositeRules.Clear();
                if (cr != null)
                    tempFts.CompositeRules.Add(cr);
            }

            labelRule.CompositeSymbolization.SymbolInstances.Clear();
            foreach (SymbolInstance si in featureTypeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances)
                if (!DataConversion.StringToBool(si.DrawLast))
                    tempFts.CompositeRules[0].CompositeSymbolization.SymbolInstances.Add(si.Clone() as SymbolInstance);
                else
                    labelRule.CompositeSymbolization.SymbolInstances.Add(si.Clone() as SymbolInstance);
            this.Text = LocalizedStringsS.GetString("ThemingDialog.ThemeComposite");
            styleCaptionBar.CaptionText = LocalizedStringsS.GetString("ThemingDialog.ThemeTheComposite");
            stylePreview.Object = tempFts;
            labelPreview.Object = labelRule;
            labelPreview.ShowSymbolsFor = ShowSymbolsFor.LabelsOnly;
        }

		/// <summary>
		/// Write-only gate: assigning true marks settings as changed only when numRules is positive
		/// and a property is selected, and the same condition enables the range boxes, edit buttons
		/// and OK. Example: a rule count of 0 makes settingsChanged false and disables OK even
		/// though true was assigned.
		/// </summary>
		private bool SettingsChanged
		{
			set
			{
                settingsChanged = value && numRules > 0 && conditionComboBox.SelectedIndex != -1;
                minimumTextBox.Enabled = !(numRules <= 0 || conditionComboBox.SelectedIndex == -1);
                maximumTextBox.Enabled = !(numRules <= 0 || conditionComboBox.SelectedIndex == -1);
				editLabelButton.Enabled = !(numRules <= 0 || conditionComboBox.SelectedIndex == -1);
				editSymbolButton.Enabled = !(numRules <= 0 || conditionComboBox.SelectedIndex == -1);
                okButton.Enabled = !(numRules <= 0 || conditionComboBox.SelectedIndex == -1);
            }
		}

        /// <summary>
        /// Reads every .pf file in the style ramp folder into a named palette; a missing folder
        /// leaves the list empty. A file is used only if its first line matches the version header.
        /// The second line is skipped, the third is the title, and colour lines follow until a
        /// blank line or end of file.
        /// </summary>
        private void LoadColorPalettes()
        {
            palettes = new List<ColorPalette>();

            string dirPath = Autodesk.Spatial.Studio.Fdo.FdoUtil.GetStyleRampPath();

            if (dirPath == null) 
                return;

            string[] files = Directory.GetFiles(dirPath, @"*.pf");
            foreach (string fileName in files)
            {
                StreamReader page0File;
                page0File = File.OpenText(fileName);
                //read the palette version
                string paletteVersion = page0File.ReadLine();
                if (paletteVersion != null && paletteVersion.Trim().Equals(";AECIPALETTEVER 1"))
                {
                    //read palette group
                    string line = page0File.ReadLine();

                    //read title
                    string paletteTitle = page0File.ReadLine();
                    if (paletteTitle == null)
                        continue;
                    // Substring(7) drops the seven characters of the ";Title:" prefix, so ";Title:
                    // Warm" becomes "Warm".
                    if (paletteTitle.StartsWith(";Title:", StringComparison.Ordinal))
                        paletteTitle = paletteTitle.Substring(7).Trim();

                    ColorPalette palette = new ColorPalette(paletteTitle);

                    //read color entries
                    line = page0File.ReadLine();
                    while (line != null && line.Length > 0)
                    {
                        // Each colour line is red,green,blue with an optional alpha. Parsing stops
                        // at the first bad or missing token, and the entry is still added with the
                        // values read so far: "10,x,30" gives red 10 with green and blue 0. A
                        // missing alpha means 255, fully opaque.
                        string[] tokens = line.Split(',');
                        int r = 0, g = 0, b = 0;
                        int transparency = 255;
                        try
                        {
                            r = Convert.ToInt16(tokens[0]);
                            g = Convert.ToInt16(tokens[1]);
                            b = Convert.ToInt16(tokens[2]);
                            if (tokens.Length > 3)
                                transparency = Convert.ToInt16(tokens[3]);
                        }
                        catch (Exception)
                        {
                        }
                        palette.Add(DataConversion.ColorToString(System.Drawing.Color.FromArgb(transparency, r, g, b)));
                        line = page0File.ReadLine();
                    }

                    palettes.Add(palette);
                }
            }
        }

        /// <summary>
        /// The last distribution choice is the one-rule-per-value mode, which offers only a single
        /// value format. Other choices offer three range formats whose positions match the cases in
        /// CreateRangeLegendLabel. Both paths reset the selection to the first entry.
        /// </summary>
        private void InitializeLegendFormatList()
        {
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                legendFormatComboBox.Items.Clear();
                legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.LabelTextValueString"));
                legendFormatComboBox.SelectedIndex = 0;
                return;
            }
            legendFormatComboBox.Items.Clear();
            legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.RangeOptionTo"));
            legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.RangeOptionHyphenated"));
            legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.RangeOptionMathematical"));
            legendFormatComboBox.SelectedIndex = 0;
        }

        private void StyleOrLabelChanged(object source, EventArgs e)
        {
            m_bIdleRequested = true;
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Undoes the subscriptions made in the constructor and in the edit button handlers,
			// and removes the idle registration so the manager stops calling back into a disposed
			// form.
			if( disposing )
			{
                #region idle management

                IdleManager.Instance().RemoveIdle(this);

                #endregion

                if (components != null) 
				{
					components.Dispose();
				}

                styleCaptionBar.CheckedChanged -= new EventHandler(StyleCheckedChanged);
                legendLabelCaptionBar.CheckedChanged -= new EventHandler(LegendLabelCheckedChanged);

                rulesCaptionBar.HelpButtonClick -= new EventHandler(captionBar_HelpButtonClick);

                if (tempFts != null)
                    tempFts.ModelChanged -= new EventHandler(StyleOrLabelChanged);
                if (labelRule != null)
                    labelRule.ModelChanged -= new EventHandler(StyleOrLabelChanged);

                if (editor != null)
                {
                    editor.HelpButtonClickEventHandler -= new OnHelpButtonClick(editor_HelpButtonClickEventHandler);
                    editor.Dispose();
                }
            }
			base.Dispose( disposing );
		}

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositeThemingDialog));
			this.numberRulesTextBox = new System.Windows.Forms.TextBox();
			this.conditionPanel = new System.Windows.Forms.Panel();
			this.replaceCheckBox = new System.Windows.Forms.CheckBox();
			this.minimumTextBox = new System.Windows.Forms.TextBox();
			this.maximumTextBox = new System.Windows.Forms.TextBox();
			this.distributionComboBox = new System.Windows.Forms.ComboBox();
			this.minimumLabel = new System.Windows.Forms.Label();
			this.distributionLabel = new System.Windows.Forms.Label();
			this.maximumLabel = new System.Windows.Forms.Label();
			this.conditionLabel = new System.Windows.Forms.Label();
			this.conditionComboBox = new System.Windows.Forms.ComboBox();
			this.createLabel = new System.Windows.Forms.Label();
			this.legendFormatComboBox = new System.Windows.Forms.ComboBox();
			this.legendFormatLabel = new System.Windows.Forms.Label();
			this.legendNameTextBox = new System.Windows.Forms.TextBox();
			this.legendNameLabel = new System.Windows.Forms.Label();
			this.legendLabelPanel = new System.Windows.Forms.Panel();
			this.mapLabelPanel = new System.Windows.Forms.Panel();
			this.labelPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
			this.editLabelButton = new System.Windows.Forms.Button();
			this.featureLabelLabel = new System.Windows.Forms.Label();
			this.symbolPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.stylePreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
			this.editSymbolButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.rulesCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.featureLabelCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.legendLabelCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.horizontalLine = new System.Windows.Forms.GroupBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.conditionPanel.SuspendLayout();
			this.legendLabelPanel.SuspendLayout();
			this.mapLabelPanel.SuspendLayout();
			this.symbolPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// numberRulesTextBox
			// 
			resources.ApplyResources(this.numberRulesTextBox, "numberRulesTextBox");
			this.numberRulesTextBox.Name = "numberRulesTextBox";
			this.helpProvider.SetShowHelp(this.numberRulesTextBox, ((bool)(resources.GetObject("numberRulesTextBox.ShowHelp"))));
			this.numberRulesTextBox.TextChanged += new System.EventHandler(this.numberRulesTextBox_TextChanged);
			// 
			// conditionPanel
			// 
			resources.ApplyResources(this.conditionPanel, "conditionPanel");
			this.conditionPanel.Controls.Add(this.replaceCheckBox);
			this.conditionPanel.Controls.Add(this.minimumTextBox);
			this.conditionPanel.Controls.Add(this.maximumTextBox);
			this.conditionPanel.Controls.Add(this.distributionComboBox);
			this.conditionPanel.Controls.Add(this.minimumLabel);
			this.conditionPanel.Controls.Add(this.distributionLabel);
			this.conditionPanel.Controls.Add(this.maximumLabel);
			this.conditionPanel.Controls.Add(this.conditionLabel);
			this.conditionPanel.Controls.Add(this.conditionComboBox);
			this.conditionPanel.Controls.Add(this.createLabel);
			this.conditionPanel.Controls.Add(this.numberRulesTextBox);
			this.conditionPanel.Name = "conditionPanel";
			this.helpProvider.SetShowHelp(this.conditionPanel, ((bool)(resources.GetObject("conditionPanel.ShowHelp"))));
			// 
			// replaceCheckBox
			// 
			resources.ApplyResources(this.replaceCheckBox, "replaceCheckBox");
			this.replaceCheckBox.Checked = true;
			this.replaceCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.replaceCheckBox.Name = "replaceCheckBox";
			this.replaceCheckBox.UseVisualStyleBackColor = true;
			// 
			// minimumTextBox
			// 
			resources.ApplyResources(this.minimumTextBox, "minimumTextBox");
			this.minimumTextBox.Name = "minimumTextBox";
			this.helpProvider.SetShowHelp(this.minimumTextBox, ((bool)(resources.GetObject("minimumTextBox.ShowHelp"))));
			this.minimumTextBox.TextChanged += new System.EventHandler(this.minimumTextBox_TextChanged);
			// 
			// maximumTextBox
			// 
			resources.ApplyResources(this.maximumTextBox, "maximumTextBox");
			this.maximumTextBox.Name = "maximumTextBox";
			this.helpProvider.SetShowHelp(this.maximumTextBox, ((bool)(resources.GetObject("maximumTextBox.ShowHelp"))));
			this.maximumTextBox.TextChanged += new System.EventHandler(this.maximumTextBox_TextChanged);
			// 
			// distributionComboBox
			// 
			resources.ApplyResources(this.distributionComboBox, "distributionComboBox");
			this.distributionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.distributionComboBox.Items.AddRange(new object[] {
            resources.GetString("distributionComboBox.Items"),
            resources.GetString("distributionComboBox.Items1"),
            resources.GetString("distributionComboBox.Items2"),
            resources.GetString("distributionComboBox.Items3"),
            resources.GetString("distributionComboBox.Items4")});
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
			// createLabel
			// 
			resources.ApplyResources(this.createLabel, "createLabel");
			this.createLabel.Name = "createLabel";
			this.helpProvider.SetShowHelp(this.createLabel, ((bool)(resources.GetObject("createLabel.ShowHelp"))));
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
			this.legendNameTextBox.TextChanged += new System.EventHandler(this.legendNameTextBox_TextChanged);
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
			// mapLabelPanel
			// 
			resources.ApplyResources(this.mapLabelPanel, "mapLabelPanel");
			this.mapLabelPanel.Controls.Add(this.labelPreview);
			this.mapLabelPanel.Controls.Add(this.editLabelButton);
			this.mapLabelPanel.Controls.Add(this.featureLabelLabel);
			this.mapLabelPanel.Name = "mapLabelPanel";
			this.helpProvider.SetShowHelp(this.mapLabelPanel, ((bool)(resources.GetObject("mapLabelPanel.ShowHelp"))));
			// 
			// labelPreview
			// 
			resources.ApplyResources(this.labelPreview, "labelPreview");
			this.labelPreview.Name = "labelPreview";
			this.helpProvider.SetShowHelp(this.labelPreview, ((bool)(resources.GetObject("labelPreview.ShowHelp"))));
			// 
			// editLabelButton
			// 
			resources.ApplyResources(this.editLabelButton, "editLabelButton");
			this.editLabelButton.Name = "editLabelButton";
			this.helpProvider.SetShowHelp(this.editLabelButton, ((bool)(resources.GetObject("editLabelButton.ShowHelp"))));
			this.editLabelButton.Click += new System.EventHandler(this.editLabelButton_Click);
			// 
			// featureLabelLabel
			// 
			resources.ApplyResources(this.featureLabelLabel, "featureLabelLabel");
			this.featureLabelLabel.Name = "featureLabelLabel";
			this.helpProvider.SetShowHelp(this.featureLabelLabel, ((bool)(resources.GetObject("featureLabelLabel.ShowHelp"))));
			// 
			// symbolPanel
			// 
			resources.ApplyResources(this.symbolPanel, "symbolPanel");
			this.symbolPanel.Controls.Add(this.label1);
			this.symbolPanel.Controls.Add(this.stylePreview);
			this.symbolPanel.Controls.Add(this.editSymbolButton);
			this.symbolPanel.Name = "symbolPanel";
			this.helpProvider.SetShowHelp(this.symbolPanel, ((bool)(resources.GetObject("symbolPanel.ShowHelp"))));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// stylePreview
			// 
			resources.ApplyResources(this.stylePreview, "stylePreview");
			this.stylePreview.Name = "stylePreview";
			this.helpProvider.SetShowHelp(this.stylePreview, ((bool)(resources.GetObject("stylePreview.ShowHelp"))));
			// 
			// editSymbolButton
			// 
			resources.ApplyResources(this.editSymbolButton, "editSymbolButton");
			this.editSymbolButton.Name = "editSymbolButton";
			this.helpProvider.SetShowHelp(this.editSymbolButton, ((bool)(resources.GetObject("editSymbolButton.ShowHelp"))));
			this.editSymbolButton.Click += new System.EventHandler(this.editSymbolButton_Click);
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
			// rulesCaptionBar
			// 
			resources.ApplyResources(this.rulesCaptionBar, "rulesCaptionBar");
			this.rulesCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.rulesCaptionBar.HelpButtonVisible = true;
			this.rulesCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemingDialog.htm";
			this.rulesCaptionBar.Name = "rulesCaptionBar";
			this.helpProvider.SetShowHelp(this.rulesCaptionBar, ((bool)(resources.GetObject("rulesCaptionBar.ShowHelp"))));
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
			// featureLabelCaptionBar
			// 
			resources.ApplyResources(this.featureLabelCaptionBar, "featureLabelCaptionBar");
			this.featureLabelCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.featureLabelCaptionBar.CheckBoxVisible = true;
			this.featureLabelCaptionBar.HelpKeyword = null;
			this.featureLabelCaptionBar.Name = "featureLabelCaptionBar";
			this.helpProvider.SetShowHelp(this.featureLabelCaptionBar, ((bool)(resources.GetObject("featureLabelCaptionBar.ShowHelp"))));
			this.featureLabelCaptionBar.CheckedChanged += new System.EventHandler(this.featureLabelCaptionBar_CheckedChanged);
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
			// horizontalLine
			// 
			resources.ApplyResources(this.horizontalLine, "horizontalLine");
			this.horizontalLine.Name = "horizontalLine";
			this.helpProvider.SetShowHelp(this.horizontalLine, ((bool)(resources.GetObject("horizontalLine.ShowHelp"))));
			this.horizontalLine.TabStop = false;
			// 
			// CompositeThemingDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.horizontalLine);
			this.Controls.Add(this.legendLabelCaptionBar);
			this.Controls.Add(this.featureLabelCaptionBar);
			this.Controls.Add(this.styleCaptionBar);
			this.Controls.Add(this.rulesCaptionBar);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.conditionPanel);
			this.Controls.Add(this.symbolPanel);
			this.Controls.Add(this.mapLabelPanel);
			this.Controls.Add(this.legendLabelPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CompositeThemingDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ThemingDialog_HelpRequested);
			this.conditionPanel.ResumeLayout(false);
			this.conditionPanel.PerformLayout();
			this.legendLabelPanel.ResumeLayout(false);
			this.legendLabelPanel.PerformLayout();
			this.mapLabelPanel.ResumeLayout(false);
			this.symbolPanel.ResumeLayout(false);
			this.symbolPanel.PerformLayout();
			this.ResumeLayout(false);

		}
        #endregion

        #region event handlers

		//Shows help when F1 is pressed on the form
		private void ThemingDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
      
            // F1 on the form opens the same topic as the rules caption bar's help button.
            captionBar_HelpButtonClick(sender, hlpevent);
		}
		
		/// <summary>
		/// Each caption bar checkbox enables its panel and marks settings as changed. The checked
		/// states also decide what CopyRuleSymbolizations copies and whether SetScalarRule or
		/// SetRangeRule sets a legend label.
		/// </summary>
		private void StyleCheckedChanged(object sender, EventArgs e)
        {
            symbolPanel.Enabled = styleCaptionBar.Checked;
            SettingsChanged = true;
        }

        private void LegendLabelCheckedChanged(object sender, EventArgs e)
        {
            legendLabelPanel.Enabled = legendLabelCaptionBar.Checked;
            SettingsChanged = true;
        }

        private void featureLabelCaptionBar_CheckedChanged(object sender, EventArgs e)
        {
            mapLabelPanel.Enabled = featureLabelCaptionBar.Checked;
            SettingsChanged = true;
        }

        /// <summary>
        /// Rebuilds the preview rules whenever the count text changes. Only whole numbers parse,
        /// and a leading sign is allowed, so "-2" gives numRules -2; the preview then shrinks to
        /// one rule and SettingsChanged disables OK. Text that does not parse keeps the old count
        /// and is overwritten with it below.
        /// </summary>
        private void numberRulesTextBox_TextChanged(object sender, EventArgs e)
        {
            double n;
            if (Double.TryParse(numberRulesTextBox.Text, 
				NumberStyles.Integer, 
				NumberFormatInfo.CurrentInfo,
                out n))
            {
                // The cap applies only while the user is typing, so counts set from code, such as
                // the unique-value count, are used as given. Example: typing 12 with 8 distinct
                // values in range gives 8 rules.
                if (numberRulesTextBox.Focused)
                {
                    double params_count = NumberOfUniquesInRange();
                    if (n > params_count) n = params_count;
                }
                
                // previousNumRules is updated on every accepted change, which is why
                // distributionComboBox_SelectedIndexChanged saves and restores it around its own
                // text change.
                previousNumRules = numRules;
                numRules = (int)n;

                // A single-rule preview is first split into a start rule and an end rule: the
                // clone becomes rule 1. The first line or fill colour override of each is set to
                // two fixed entries of the colour table, so interpolation has two ends to blend
                // between.
                if (tempFts.CompositeRules.Count == 1)
                {
                    tempFts.CompositeRules.Add((tempFts.CompositeRules[0].Clone() as CompositeRule));
                    SymbolInstance siStroke = tempFts.CompositeRules[0].CompositeSymbolization.SymbolInstances[0];
                    SymbolInstance siFill = tempFts.CompositeRules[1].CompositeSymbolization.SymbolInstances[0];

                    // Collects the data type of each override of the first instance by matching
                    // its symbol name and parameter identifier against the symbol definitions that
                    // instance uses. Position i in overrideTypes is then taken as override i,
                    // which lines up while each override matches exactly one parameter.
                    List<SimpleSymbolDefinition> symbolDefinitions;
                    symbolDefinitions = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, siStroke);
                    List<DataType> overrideTypes = new List<DataType>();
                    foreach (Autodesk.Gis.ObjectModels.LayerDefinition.Override o in siStroke.ParameterOverrides.Overrides)
                    {
                        foreach (SimpleSymbolDefinition sd in symbolDefinitions)
                        {
                            if (sd.Name == o.SymbolName)
                            {
                                foreach (Parameter pSD in sd.ParameterDefinition.Parameters)
                                {
                                    if (pSD.Identifier == o.ParameterIdentifier)
                                    {
                                        overrideTypes.Add(pSD.DataType);
                                    }
                                }
                            }
                        }
                    }

                    for (int i = 0; i < overrideTypes.Count; i++)
                    {
                        // Line or unspecified geometry themes the line colour and area geometry
                        // themes the fill colour; only the first matching override is changed.
                        if (((siStroke.GeometryContext == GeometryContextType.Line || siStroke.GeometryContext == GeometryContextType.Unspecified) && overrideTypes[i] == DataType.LineColor) || (siStroke.GeometryContext == GeometryContextType.Area && overrideTypes[i] == DataType.FillColor))
                        {
                            siStroke.ParameterOverrides.Overrides[i].ParameterValue = Conversion.ColorToString(ColorComboBox.colors[12]);
                            siFill.ParameterOverrides.Overrides[i].ParameterValue = Conversion.ColorToString(ColorComboBox.colors[14]);
                            break;
                        }
                    }

                }
                m_bIdleRequested = true;

                // Start the progress indicator.
                ProgressIndicator pi = new ProgressIndicator();
                pi.Start(LocalizedStringsS.GetString("ThemingDialog.ProgressBuildingModel"), LocalizedStringsS.GetString("ThemingDialog.ProgressBuildingModel"), 1, this);

                // Rules are removed from and inserted at index 1, so rule 0 (the template and
                // start) and the last rule (the end) survive. Example: going from 2 to 4 rules
                // inserts two clones at 1, giving start, clone, clone, end; going from 5 to 3
                // removes index 1 twice.
                while (tempFts.CompositeRules.Count > numRules && tempFts.CompositeRules.Count > 1)
                    tempFts.CompositeRules.RemoveAt(1);
                while (tempFts.CompositeRules.Count < numRules)
                {
                    CompositeRule extraRule = tempFts.CompositeRules[0].Clone() as CompositeRule;
                    tempFts.CompositeRules.Insert(1, extraRule);
                }

                // Fills the rules between the two ends by interpolating their symbol values,
                // drawing on the loaded palettes.
                CompositeRuleInterpolator.InterpolateAllInstances(tempFts.CompositeRules, context, palettes);

                // End the progress indicator.
                pi.End();
            }
			// Writes back the count actually used, so a capped or rejected entry shows the real
			// number, and moves the caret to the end.
			numberRulesTextBox.Text = numRules.ToString(NumberFormatInfo.CurrentInfo);
			numberRulesTextBox.SelectionStart = numberRulesTextBox.Text.Length;
			numberRulesTextBox.SelectionLength = 0;

			SettingsChanged = true;
        }

        /// <summary>
        /// Integer, floating, decimal and byte types count as numeric; DateTime does not, so it
        /// never gets a double[] slot.
        /// </summary>
        private bool IsNumericalProperty(FDO.FeatureProperty property)
        {
            return (property.DataType == FDO.FeatureDataType.DataType_Int16
                || property.DataType == FDO.FeatureDataType.DataType_Int32
                || property.DataType == FDO.FeatureDataType.DataType_Int64
                || property.DataType == FDO.FeatureDataType.DataType_Single
                || property.DataType == FDO.FeatureDataType.DataType_Double
                || property.DataType == FDO.FeatureDataType.DataType_Decimal
                || property.DataType == FDO.FeatureDataType.DataType_Byte);
        }

        /// <summary>
        /// Counts cached distinct values inside the current range, inclusive at both ends; reading
        /// propertyValues may run the distinct query first. Numeric values are compared with
        /// minValue and maxValue, e.g. {1, 2, 5, 9} with range 2 to 8 gives 2. Strings are compared
        /// with the text box contents, ordinal and case-insensitive. No selection, or any other
        /// data type, gives 0.
        /// </summary>
        private int NumberOfUniquesInRange()
        {
            int numUniques = 0;
            if (conditionComboBox.SelectedIndex >= 0)
            {
                FDO.FeatureProperty property = (FDO.FeatureProperty)this.properties[conditionComboBox.SelectedIndex];
                if (IsNumericalProperty(property))
                {
                    double[] data = (double[])this.propertyValues[conditionComboBox.SelectedIndex];
                    for (int i = 0; i < data.Length; i++)
                        if (data[i] >= this.minValue && data[i] <= this.maxValue)
                            numUniques++;
                }
                else if (property.DataType == FDO.FeatureDataType.DataType_String)
                {
                    string min = minimumTextBox.Text;
                    string max = maximumTextBox.Text;
                    string[] data = (string[])this.propertyValues[conditionComboBox.SelectedIndex];
                    for (int i = 0; i < data.Length; i++)
                        if (string.Compare(data[i], min, StringComparison.OrdinalIgnoreCase) >= 0 && string.Compare(data[i], max, StringComparison.OrdinalIgnoreCase) <= 0)
                            numUniques++;
                }
            }
            return numUniques;
        }

        /// <summary>
        /// Runs one aggregate query for the two aliases and returns its first two results as min
        /// and max. On any exception the message is shown and both stay 0; the wait cursor is
        /// restored in both cases.
        /// </summary>
        private void ExecuteQueryMinMax(string alias, out double min, string alias2, out double max)
        {
            StartWaitCursor();

            min = 0;
            max = 0;

			try
			{
				double[] dataTable = new FdoHelper(featureLayer).SelectAggregate(alias, alias2);
				min = dataTable[0];
				max = dataTable[1];
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.StackTrace, ex.Message);
			}

			EndWaitCursor();
        }

        /// <summary>
        /// Returns the distinct values of a property as strings and never returns null; a failed
        /// query shows the error and returns an empty list. The progress bar and wait cursor are
        /// closed after the try, so a failure still ends them.
        /// </summary>
        private ArrayList ExecuteQueryDistinct(string property)
        {
            ArrayList dataTable = new ArrayList();
			StartWaitCursor();
			Autodesk.Spatial.Studio.Fdo.ProgressBar progressBar = new Autodesk.Spatial.Studio.Fdo.ProgressBar(LocalizedStringsS.GetString("ThemingDialog.ProgressLoadingData"), LocalizedStringsS.GetString("ThemingDialog.ProgressLoading"), false);

            try
            {
                List<string> values = new List<string>();
                new FdoHelper(featureLayer).SelectDistinct(property, values);
                dataTable.AddRange(values);
            }
            catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.StackTrace, ex.Message);
			}
            progressBar.Done();
			EndWaitCursor();

			return dataTable;
        }

        /// <summary>
        /// Returns every value of the property, one per feature and including nulls, for the
        /// class-break calculations in Apply. Errors are reported the same way and leave the list
        /// holding whatever SelectAll added before failing.
        /// </summary>
        private ArrayList ExecuteQueryAll(string property)
        {
            ArrayList results = new ArrayList();
			StartWaitCursor();
			Autodesk.Spatial.Studio.Fdo.ProgressBar progressBar = new Autodesk.Spatial.Studio.Fdo.ProgressBar(LocalizedStringsS.GetString("ThemingDialog.ProgressLoadingData"), LocalizedStringsS.GetString("ThemingDialog.ProgressLoading"), false);
            try
            {
                new FdoHelper(featureLayer).SelectAll(property, results);
            }
            catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.StackTrace, ex.Message);
			}

			progressBar.Done();
			EndWaitCursor();

			return results;
        }

        /// <summary>
        /// Refreshes the range boxes and distribution choice for the newly selected property.
        /// Setting the minimum and maximum text runs their TextChanged handlers, which parse
        /// minValue and maxValue, so the bounds update as a side effect. A cleared selection only
        /// disables OK.
        /// </summary>
        private void conditionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (conditionComboBox.SelectedIndex > -1)
            {
                tooltip.SetToolTip(conditionComboBox, conditionComboBox.SelectedItem.ToString());

                #region update distribution combobox

                okButton.Enabled = !(numRules <= 0 || conditionComboBox.SelectedIndex == -1);

                FDO.FeatureProperty property = (FDO.FeatureProperty)this.properties[conditionComboBox.SelectedIndex];
                if (IsNumericalProperty(property)
                    || property.DataType == FDO.FeatureDataType.DataType_DateTime)
                {
                    // Bounds are read from the data once per property, and later selections reuse
                    // the cached bounds, so edits to the range boxes are not remembered when
                    // switching properties.
                    if (minValues[conditionComboBox.SelectedIndex] == null || maxValues[conditionComboBox.SelectedIndex] == null)
                    {
                        if (IsNumericalProperty(property))
                        {
                            double[] dataTable = ((double[])this.propertyValues[conditionComboBox.SelectedIndex]);
                            if (dataTable.Length == 0)
                            {
                                //nothing in database
                                minimumTextBox.Text = "";
                                maximumTextBox.Text = "";
                                distributionComboBox.Enabled = false;
                            }
                            else
                            {
                                // The cached array is sorted, so its first and last elements are
                                // the data minimum and maximum.
                                minimumTextBox.Text = dataTable[0].ToString(NumberFormatInfo.CurrentInfo);
                                minValues[conditionComboBox.SelectedIndex] = dataTable[0];

                                maximumTextBox.Text = dataTable[dataTable.Length - 1].ToString(NumberFormatInfo.CurrentInfo);
                                maxValues[conditionComboBox.SelectedIndex] = dataTable[dataTable.Length - 1];

                                // If a string property had disabled the distribution list,
                                // re-enabling it resets to the first method with a remembered
                                // count of 5, which the index change then puts into the rule box.
                                if (distributionComboBox.Enabled == false)
                                {
                                    distributionComboBox.Enabled = true;
                                    previousNumRules = 5;
                                    distributionComboBox.SelectedIndex = 0;
                                }
                            }
                        }
                        else if (property.DataType == FDO.FeatureDataType.DataType_String)
                        {
                            string[] dataTable = (string[])this.propertyValues[conditionComboBox.SelectedIndex];
                            if (dataTable.Length == 0)
                            {
                                //nothing in database
                                minimumTextBox.Text = "";
                                maximumTextBox.Text = "";
                            }
                            else
                            {
                                minimumTextBox.Text = (string)dataTable[0];
                                minValues[conditionComboBox.SelectedIndex] = dataTable[0];

                                maximumTextBox.Text = (string)dataTable[dataTable.Length - 1];
                                maxValues[conditionComboBox.SelectedIndex] = dataTable[dataTable.Length - 1];

                                distributionComboBox.Enabled = true;
                                distributionComboBox.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        minimumTextBox.Text = minValues[conditionComboBox.SelectedIndex].ToString();
                        maximumTextBox.Text = maxValues[conditionComboBox.SelectedIndex].ToString();
                        if (distributionComboBox.Enabled == false)
                        {
                            distributionComboBox.Enabled = true;
                            previousNumRules = 5;
                            distributionComboBox.SelectedIndex = 0;
                        }
                    }
                    m_bIdleRequested = true;
                }
                else if (property.DataType == FDO.FeatureDataType.DataType_String)
                {
                    string[] dataTable = (string[])this.propertyValues[conditionComboBox.SelectedIndex];
                    if (dataTable.Length == 0)
                    {
                        //nothing in database
                        minimumTextBox.Text = "";
                        maximumTextBox.Text = "";
                    }
                    else
                    {
                        minimumTextBox.Text = dataTable[0].ToString();
                        maximumTextBox.Text = dataTable[dataTable.Length - 1].ToString();
                    }
                    distributionComboBox.SelectedIndex = distributionComboBox.Items.Count - 1;
                    distributionComboBox.Enabled = false;
                }

                // In one-rule-per-value mode the rule count depends on the range, so a recount is
                // queued for the idle handler.
                if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
                {
                    numUniquesChanged = true;
                    m_bIdleRequested = true;
                }

                #endregion

                SettingsChanged = true;
                return;
            }
            okButton.Enabled = false;
        }

        /// <summary>
        /// Assumes a property is selected. For numeric properties a valid float becomes minValue
        /// and invalid text is replaced with the last good value, e.g. typing "abc" after 10
        /// restores "10". String properties keep the raw text, which the counting and Apply read
        /// directly.
        /// </summary>
        private void minimumTextBox_TextChanged(object sender, EventArgs e)
        {
            FDO.FeatureProperty property = (FDO.FeatureProperty)this.properties[conditionComboBox.SelectedIndex];
            if (IsNumericalProperty(property))
            {
                double n;
                if (Double.TryParse(minimumTextBox.Text,
                    NumberStyles.Float,
                    NumberFormatInfo.CurrentInfo,
                    out n))
                {
                    minValue = n;
                }
                else
                {
                    minimumTextBox.Text = minValue.ToString(NumberFormatInfo.CurrentInfo);
                }
            }

            // In one-rule-per-value mode, range edits queue a recount of the values in range.
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                numUniquesChanged = true;
                m_bIdleRequested = true;
            }

            SettingsChanged = true;
        }

        /// <summary>
        /// Mirrors the minimum handler, for maxValue and the upper box.
        /// </summary>
        private void maximumTextBox_TextChanged(object sender, EventArgs e)
        {
            FDO.FeatureProperty property = (FDO.FeatureProperty)this.properties[conditionComboBox.SelectedIndex];
            if (IsNumericalProperty(property))
            {
                double n;
                if (Double.TryParse(maximumTextBox.Text,
                    NumberStyles.Float,
                    NumberFormatInfo.CurrentInfo,
                    out n))
                {
                    maxValue = n;
                }
                else
                {
                    maximumTextBox.Text = maxValue.ToString(NumberFormatInfo.CurrentInfo);
                }
            }

            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                numUniquesChanged = true;
                m_bIdleRequested = true;
            }

            SettingsChanged = true;
        }

        /// <summary>
        /// Choosing the last entry fixes the rule count at the number of distinct values in range
        /// and locks the rule box; any other entry restores the count saved before. Example: with 7
        /// rules and 12 distinct values, choosing the last entry shows 12, and switching back shows
        /// 7 again.
        /// </summary>
        private void distributionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
			{
			    // Setting the rule box runs numberRulesTextBox_TextChanged, which overwrites
			    // previousNumRules, so the value is saved and restored around the change.
			    int prev = previousNumRules;
                int nunique = NumberOfUniquesInRange();
				numberRulesTextBox.Text = nunique.ToString(NumberFormatInfo.CurrentInfo);
				numberRulesTextBox.Enabled = false;
				previousNumRules = prev;
			}
			else
			{
				numberRulesTextBox.Text = previousNumRules.ToString(NumberFormatInfo.CurrentInfo);
                numberRulesTextBox.Enabled = true;
			}
            InitializeLegendFormatList();
            SettingsChanged = true;
        }

        /// <summary>
        /// One editor is created on first use and then reused. It receives the preview objects
        /// themselves, so edits change tempFts and labelRule directly and raise their ModelChanged
        /// events. Dispose removes the help subscription.
        /// </summary>
        private void editSymbolButton_Click(object sender, EventArgs e)
        {
            if (editor == null)
            {
                editor = new CompositeThemingEditor();
                editor.HelpButtonClickEventHandler += new OnHelpButtonClick(editor_HelpButtonClickEventHandler);
            }
            editor.SetContents(context, featureLayer, tempFts, labelRule, SymbolizationType.Style, this.palettes);
				FormsUtilities.SetupDialog(editor);

        }

        /// <summary>
        /// Opens the same shared editor on the label symbolization instead of the style.
        /// </summary>
        private void editLabelButton_Click(object sender, EventArgs e)
        {
            if (editor == null)
            {
                editor = new CompositeThemingEditor();
                editor.HelpButtonClickEventHandler += new OnHelpButtonClick(editor_HelpButtonClickEventHandler);
            }
            editor.SetContents(context, featureLayer, tempFts, labelRule, SymbolizationType.TextLabel, this.palettes);
            FormsUtilities.SetupDialog(editor);
        }

        private void editor_HelpButtonClickEventHandler(object sender, System.EventArgs e)
		{
		    //Open the map style and label editor dialog box help topic.
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "map_style_and_label_editor_dialog_box");
		}


        private void legendNameTextBox_TextChanged(object sender, EventArgs e)
        {
            SettingsChanged = true;
        }

        private void legendFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsChanged = true;
        }

        /// <summary>
        /// Builds a new rule from clones of preview rule i's instances when the style bar is
        /// checked, plus the label instances when the feature label bar is checked; with both
        /// unchecked the rule has no instances. i must be below the preview rule count.
        /// </summary>
        private Rule CopyRuleSymbolizations(int i)
        {
            CompositeRule cRule = new CompositeRule();

            if (styleCaptionBar.Checked)
            {
                foreach (SymbolInstance si in tempFts.CompositeRules[i].CompositeSymbolization.SymbolInstances)
                    cRule.CompositeSymbolization.SymbolInstances.Add(si.Clone() as SymbolInstance);
            }

            if (featureLabelCaptionBar.Checked)
            {
                foreach (SymbolInstance si in labelRule.CompositeSymbolization.SymbolInstances)
                    cRule.CompositeSymbolization.SymbolInstances.Add(si.Clone() as SymbolInstance);
            }

            return cRule;
        }

        /// <summary>
        /// The prompt text counts as no name. Only format 0 produces text, and it is the single
        /// format offered in one-rule-per-value mode. Example: name "Type" and value "Road" give
        /// "Type Road"; with the prompt left in place the result is " Road".
        /// </summary>
        private string CreateScalarLegendLabel(string val)
        {
            string result = "";

            string legendName = (legendNameTextBox.Text == LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt")) ?
                "" : legendNameTextBox.Text;

            int index = legendFormatComboBox.SelectedIndex;
            if (index == 0) // {legendname} + " " + num1
                result = legendName + " " + val;

            return result;
        }

        /// <summary>
        /// Numbers are formatted in the current culture for display, unlike filters, which use the
        /// invariant culture. Example with name "Pop" and the range 0 to 10: "Pop 0 to 10", "Pop 0
        /// - 10" or "0 &lt;= Pop &lt; 10". Any other index gives an empty label.
        /// </summary>
        private string CreateRangeLegendLabel(double min, double max)
        {
            string result = "";

            string legendName = (legendNameTextBox.Text == LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt")) ?
                "" : legendNameTextBox.Text;

            int index = legendFormatComboBox.SelectedIndex;
            switch (index)
            {
                case 0: //{legendname} + " " + num1 + " to " + num2
                    result = legendName + " " + 
                        min.ToString(NumberFormatInfo.CurrentInfo) + " to " + 
                        max.ToString(NumberFormatInfo.CurrentInfo);
                    break;
                case 1: //{legendname} + " " + num1 + " - " + num2
                    result = legendName + " " + 
                        min.ToString(NumberFormatInfo.CurrentInfo) + " - " + 
                        max.ToString(NumberFormatInfo.CurrentInfo);
                    break;
                case 2: //num1 + " <= " + legendname + " < " + num2
                    result = min.ToString(NumberFormatInfo.CurrentInfo) + " <= " + legendName + " < " + 
                        max.ToString(NumberFormatInfo.CurrentInfo);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The property name is double-quoted in the filter. Numbers are compared unquoted, so
        /// callers pass them in invariant form; strings are single-quoted with embedded quotes
        /// doubled, e.g. O'Neil gives 'O''Neil'. A legend label is set only when the legend bar is
        /// checked.
        /// </summary>
        private void SetScalarRule(Rule rule, string val, bool isNumber)
        {
            if (isNumber)
                rule.Filter = "\"" + conditionComboBox.Text + "\" = " + val;
            else
                rule.Filter = "\"" + conditionComboBox.Text + "\" = '" + (val == null ? val : val.Replace("'", "''")) + "'";

            if (legendLabelCaptionBar.Checked)
                rule.LegendLabel = CreateScalarLegendLabel(val);
        }

        /// <summary>
        /// Each class is a half-open interval, minimum inclusive and maximum exclusive, except the
        /// last, which includes its maximum so the top value is not lost. Example for property POP,
        /// 0 and 10, not last: "POP" &gt;= 0 AND "POP" &lt; 10.
        /// </summary>
        private void SetRangeRule(Rule rule, double min, double max, bool last)
        {
            rule.Filter = "\"" + conditionComboBox.Text + "\" >= " + min.ToString(NumberFormatInfo.InvariantInfo) + " AND ";
            if (last)
                rule.Filter += "\"" + conditionComboBox.Text + "\" <= " + max.ToString(NumberFormatInfo.InvariantInfo);
            else
                rule.Filter += "\"" + conditionComboBox.Text + "\" < " + max.ToString(NumberFormatInfo.InvariantInfo);

            if (legendLabelCaptionBar.Checked)
                rule.LegendLabel = CreateRangeLegendLabel(min, max);
        }

        /// <summary>
        /// Each call queues removal of the rule at index 0 of the edited style. The first command
        /// of an Apply also opens the composite command, so everything Apply queues is grouped
        /// under one name.
        /// </summary>
        private void CreateRemoveCommand()
        {
            commandHandler.AddCommand(new FeatureTypeStyleEditor.RemoveRuleCommand(featureTypeStyle.CompositeRules, 0));
            
            if (!compositeCommand)
            {
                compositeCommand = true;
                commandHandler.StartCompositeCommand(LocalizedStringsS.GetString("ThemingDialog.ThemingApplied"));
            }
        }

        /// <summary>
        /// Queues insertion of the rule at index, opening the composite command if this is the
        /// first command of the Apply.
        /// </summary>
        private void CreateInsertCommand(Rule rule, int index)
        {
            commandHandler.AddCommand(new FeatureTypeStyleEditor.InsertRuleCommand(featureTypeStyle.CompositeRules, index, rule));

            if (!compositeCommand)
            {
                compositeCommand = true;
                commandHandler.StartCompositeCommand(LocalizedStringsS.GetString("ThemingDialog.ThemingApplied"));
            }
        }

        /// <summary>
        /// Turns the dialog settings into rules on the edited style through commands: optional
        /// removal of existing rules, then one inserted rule per distinct value or per class. The
        /// first command opens the composite command, and it is closed at the end only if one was
        /// opened.
        /// </summary>
        private void Apply()
        {
            compositeCommand = false;

            #region remove rules if replace

            if (replaceCheckBox.Checked)
            {
                int count = featureTypeStyle.CompositeRules.Count;
                // Removal targets index 0 each time, so count calls would remove every rule; the
                // last call is skipped when the rule at index 0 has an empty filter.
                for (int i = 0; i < count; i++)
                {
                    // Don't remove the last remaining rule if it is filter free.
                    // replaceCheckBox will be checked by users because they just want new theme and this check is to prevent theme theming again.
                    if (i == count - 1 && featureTypeStyle.CompositeRules[0].Filter == string.Empty)
                        continue;

                    CreateRemoveCommand();
                }
            }

            # endregion

            #region create new rules

            int index;
            // New rules go before a trailing filter-free rule so it stays last; e.g. with three
            // rules whose last has no filter, insertion starts at index 2.
            if (featureTypeStyle.CompositeRules.Count > 0 && featureTypeStyle.CompositeRules[featureTypeStyle.CompositeRules.Count - 1].Filter == string.Empty)
                index = featureTypeStyle.CompositeRules.Count - 1;
            else
                index = featureTypeStyle.CompositeRules.Count;

            // OK is enabled only with a property selected, so SelectedIndex is a valid index into
            // properties here.
            FDO.FeatureProperty property = (FDO.FeatureProperty)this.properties[conditionComboBox.SelectedIndex];
            
            #region default number of rules
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                if (IsNumericalProperty((FDO.FeatureProperty)property))
                {
                    // j counts only values inside the range, so rule j takes the symbols of
                    // preview rule j and lands at index + j. The preview holds one rule per
                    // counted value when the rule count matches the unique count.
                    int j = 0;
                    double[] dataTable = (double[])this.propertyValues[conditionComboBox.SelectedIndex];
                    for (int i = 0; i < dataTable.Length; i++)
                    {
                        if (dataTable[i] >= minValue && dataTable[i] <= maxValue)
                        {
                            Rule rule = null;
                            rule = CopyRuleSymbolizations(j);
                            // Invariant formatting keeps the decimal separator a "." in the
                            // filter, whatever the user's culture.
                            SetScalarRule(rule, dataTable[i].ToString(NumberFormatInfo.InvariantInfo), true);

							CreateInsertCommand(rule, index + j);
							
                            j++;
                        }
                    }
                }
                else if (property.DataType == FDO.FeatureDataType.DataType_String)
                {
                    string[] dataTable = (string[])this.propertyValues[conditionComboBox.SelectedIndex];
					int k = 0;
                    for (int i = 0; i < dataTable.Length; i++)
                    {
                        // OrdinalIgnoreCase comparison is used here, as in NumberOfUniquesInRange,
                        // so the generated rule count matches the preview count.
                        if (string.Compare(dataTable[i], minimumTextBox.Text, System.StringComparison.OrdinalIgnoreCase) >= 0 &&
                            string.Compare(dataTable[i], maximumTextBox.Text, System.StringComparison.OrdinalIgnoreCase) <= 0)
                        {
                            Rule rule = null;
							rule = CopyRuleSymbolizations(k);
                            
							SetScalarRule(rule, dataTable[i], false);

							CreateInsertCommand(rule, index + k);
						
							k++;
                        }
                    }
                }
            }
           	#endregion

            #region custom number of rules
            
            else
            {
  
                // Every value is loaded, not just distinct ones, so the statistical methods weigh
                // each value by how many features have it; null values count as 0.
                ArrayList temp = ExecuteQueryAll(conditionComboBox.SelectedItem.ToString());
			
                double[] results = new double[temp.Count];
                
                //cast arraylist to array of doubles and replace any null database values with 0
                for (int i = 0; i < temp.Count; i++)
                {
                    double dblValue;
                    if (temp[i] == null)
                        dblValue = 0.0;
                    else
                        dblValue = Convert.ToDouble(temp[i]);
                        
                        results[i] = dblValue;
                 }
						    
                // numRules classes need numRules + 1 boundaries; boundaries i and i + 1 bound
                // class i.
                int catCount = numRules + 1;
                double[] dataCat = new double[catCount];

                switch (distributionComboBox.SelectedIndex)
                {
                    // Equal steps divide the range evenly. Example: minValue 0, maxValue 100 and 4
                    // rules give step 25 and boundaries 0, 25, 50, 75, 100.
                    case 0:    //equal steps
                        double start = minValue;
                        double end = maxValue;

                        double step = (end - start) / (catCount - 1);

                        for (int i = 0; i < catCount; i++)
                        {
                            dataCat[i] = start;
                            start += step;
                        }
                        break;
                    case 1:    //standard deviation
                        dataCat = CreateSTDevCategories(results, minValue, maxValue, catCount - 1);
                        // The top boundary is forced to the user's maximum, so the last, closed
                        // class ends exactly there.
                        dataCat[catCount - 1] = maxValue;
                        break;
                    case 2:    //equal counts
                        dataCat = CreateQuantileCategories(results, minValue, maxValue, catCount - 1);
                        dataCat[catCount - 1] = maxValue;
                        break;
                    case 3:    //Natural Breaks (Jenks)
                        dataCat = GetJenksCategories(results, catCount, minValue, maxValue);
                        dataCat[catCount - 1] = maxValue;
                        break;
                }

                // Only the last rule uses a closed upper bound, so a value equal to maxValue falls
                // into it.
                for (int i = 0; i < numRules; i++)
                {
                    Rule rule = CopyRuleSymbolizations(i);
                    
					if (i == numRules - 1)
                    {
						SetRangeRule(rule, dataCat[i], dataCat[i + 1], true);	
					}
                    else
                    {
						SetRangeRule(rule, dataCat[i], dataCat[i + 1], false);
		            }

                    CreateInsertCommand(rule, index + i);
                }
            }
            #endregion
            
			# endregion

            if (compositeCommand)
                commandHandler.EndCompositeCommand();
        }

        /// <summary>
        /// Apply runs only while settingsChanged is true; the dialog closes either way.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (settingsChanged)
                Apply();

            #region close
            Close();
            #endregion
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            #region close
            Close();
            #endregion
        }

        /// <summary>
        /// Returns the dialog to the edited style's state. It rebuilds the preview from the style,
        /// checks the replace option and reselects the first property. Numeric properties go back
        /// to equal steps with 5 rules. Finally it regenerates the preview rules and restores the
        /// legend and caption bar defaults.
        /// </summary>
        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            tempFts.ModelChanged -= new EventHandler(StyleOrLabelChanged);
            labelRule.ModelChanged -= new EventHandler(StyleOrLabelChanged);
            ProcessFeatureTypeStyle();

            replaceCheckBox.Checked = true;
            // Going through -1 forces a selection change event even when the first property was
            // already selected, so its bounds and distribution are refreshed.
            conditionComboBox.SelectedIndex = -1;
            conditionComboBox.SelectedIndex = 0;

            FDO.FeatureProperty property = (FDO.FeatureProperty)this.properties[conditionComboBox.SelectedIndex];
            if (IsNumericalProperty(property))
            {
                distributionComboBox.SelectedIndex = 0;
                numberRulesTextBox.Text = "5";
            }
            // Called directly so the preview is rebuilt even when the text assignment above raised
            // no change.
            numberRulesTextBox_TextChanged(this, null);

            legendNameTextBox.Text = LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt");
            legendFormatComboBox.SelectedIndex = 0;

            styleCaptionBar.Checked = true;
            featureLabelCaptionBar.Checked = false;
            legendLabelCaptionBar.Checked = true;
        }
        #endregion

        #region misc

        private void StartWaitCursor()
		{
			WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
		}

		private void EndWaitCursor()
		{
			WaitCursorHandler.SetCursor(this, Cursors.Arrow);
		}

        #endregion
        #region IdleInterface Members

        /// <summary>
        /// Runs deferred work when the idle manager calls back. After range or property changes in
        /// one-rule-per-value mode, it recounts the distinct values in range and writes the count
        /// into the rule box, whose handler rebuilds the preview. Clearing the flag means a burst
        /// of edits costs a single recount.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
                // Throw up wait cursor
                if (numUniquesChanged)
                {
                    StartWaitCursor();

                    int nunique = NumberOfUniquesInRange();
                    if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
                        numberRulesTextBox.Text = nunique.ToString(NumberFormatInfo.CurrentInfo);

                    numUniquesChanged = false;

                    // Return to normal cursor
                    EndWaitCursor();
                }
           
        }
        #endregion

        #region categorizing methods

        /// <summary>
        /// Builds equal-count classes. The values are sorted in place, so the caller's array is
        /// reordered, and each inner boundary sits halfway between the last value of one class and
        /// the first of the next. Class sizes differ by at most one. The outer boundaries sit 0.01%
        /// of the data span beyond the extremes, clamped to dataMin and dataMax.
        /// </summary>
        public double[] CreateQuantileCategories(double[] values, double dataMin, double dataMax, int numCats)
        {
            Array.Sort(values);

            int numItemsInArray = values.Length;
            // Example: for 19 values in 5 classes, 19 / 5 = 3.8 rounds to 4, but 4 × 5 exceeds 19,
            // so the base size drops to 3.
            int numItemsPerCategory = (int)Math.Round((double)numItemsInArray / (double)numCats);

            if (numItemsPerCategory * numCats > numItemsInArray)
                --numItemsPerCategory;

            //I've created the category in order to create an even number of elements in each category.
            //it is possible that some elements will be left over - this will be the case when
            //numItemsInArray is not an even multiple of
            //5 (or whatever number of categories I choose).  In that case, I might
            //have 19 items over 5 categories, which means that there will be 1 item left over.
            //anyway, in order to even out the number of items in each category, I'll create
            //some categories with greater number of elements than others. this is okay
            //because it will only be off by 1 item per category.

            int spareElements = numCats - (numItemsInArray - numItemsPerCategory * numCats);
            // Continuing 19 values over 5 classes with base size 3: spareElements = 5 - (19 - 15)
            // = 1 class of 3 values, and extraElements = 4 classes of 4 values.
            int extraElements = numCats - spareElements;

            double minRange = 0.0001 * (values[numItemsInArray - 1] - values[0]);

            double[] categories = new double[numCats + 1];

            categories[0] = values[0] - minRange;

            if (categories[0] < dataMin)
                categories[0] = dataMin;

            categories[numCats] = values[numItemsInArray - 1] + minRange;

            if (categories[numCats] > dataMax)
                categories[numCats] = dataMax;

            // index tracks the position of the last value of the class just filled. Each step
            // takes a base-size class while spareElements exceeds extraElements, otherwise a class
            // one larger. For 19 values the loop takes four classes of 4, putting boundaries
            // between positions 3 and 4, 7 and 8, 11 and 12, and 15 and 16, and leaves 3 values
            // for the top class.
            int index = -1;
            for (int i = 1; i < numCats; i++)
            {
                bool useMore = (spareElements > extraElements); // should I use the category with fewer or greater number of items?

                index += (useMore) ? numItemsPerCategory : numItemsPerCategory + 1;

                categories[i] = 0.5 * (values[index] + values[index + 1]);

                if (useMore)
                    --spareElements;
                else
                    --extraElements;
            }
            return categories;
        }

        /// <summary>
        /// Builds boundaries one population standard deviation apart, centred on the mean, then
        /// clamps them into the given range, so any boundary outside it is pulled to the nearest
        /// bound.
        /// </summary>
        public double[] CreateSTDevCategories(double[] values, double dataMin, double dataMax, int numCats)
        {
            double localMin = Double.MaxValue;
            double localMax = Double.MinValue;
            double mean = 0.0;

            foreach (double val in values)
            {
                if (val > localMax)
                    localMax = val;

                if (val < localMin)
                    localMin = val;

                mean += val;
            }

            // Pads the data range by 0.01% of its span; the padded range is used for clamping only
            // when dataMin or dataMax is infinite.
            double minRange = 0.0001 * (localMax - localMin);
            localMin -= minRange;
            localMax += minRange;

            double count = values.Length;
            mean = mean / count;

            double squaredSum = 0.0;

            foreach (double value in values)
            {
                squaredSum += (value - mean) * (value - mean);
            }

            double dev = Math.Sqrt(squaredSum / count);

            double[] categories = new double[numCats + 1];

            int eitherSide, oneMore;

            // An even number of classes puts the mean on the middle boundary; an odd number
            // centres the middle class on the mean, half a deviation each way. Example with mean
            // 50 and deviation 10: 4 classes give 30, 40, 50, 60, 70, and 3 classes give 35, 45,
            // 55, 65.
            if (numCats % 2 == 0)
            {
                eitherSide = numCats / 2;
                oneMore = eitherSide;
                categories[eitherSide] = mean;
            }
            else
            {
                eitherSide = (numCats - 1) / 2;
                oneMore = eitherSide + 1;
                categories[eitherSide] = mean - 0.5 * dev;
                categories[oneMore] = mean + 0.5 * dev;
            }

            for (int i = eitherSide - 1; i >= 0; i--)
                categories[i] = categories[i + 1] - dev;

            // The upward loop starts at oneMore and recomputes that boundary from the one below,
            // which gives the value already set above, up to rounding.
            for (int i = oneMore; i <= numCats; i++)
                categories[i] = categories[i - 1] + dev;

            if (dataMin != Double.NegativeInfinity)
                localMin = dataMin;

            if (dataMax != Double.PositiveInfinity)
                localMax = dataMax;

            for (int i = 0; i <= numCats; i++)
            {
                if (categories[i] < localMin)
                    categories[i] = localMin;
                else if (categories[i] > localMax)
                    categories[i] = localMax;
            }

            return categories;
        }

        /// <summary>
        /// Finds natural breaks by dynamic programming over the sorted values. For each prefix of l
        /// values and each class count j, mat1 keeps the smallest total squared deviation found and
        /// LC the 1-based start of the last class. Walking LC back from the full data gives the
        /// breaks, which are merged where they coincide and returned as boundary values. The result
        /// can hold fewer than numPartsRequested + 1 entries, and inputData is sorted in place.
        /// </summary>
        private double[] GetJenksCategories(double[] inputData, int numPartsRequested, double dataMin, double dataMax)
        {
            ArrayList allCats = new ArrayList();

            int i = 0;
            int j = 0;
            int m = 0;

            Array.Sort(inputData);
            int N = inputData.Length;
            
            // lData is a 1-based copy of the sorted values; slot 0 is a placeholder that the loops
            // never read.
            ArrayList lData = new ArrayList();
            lData.Add(0.0f);
            
            lData.AddRange(inputData);
            
            int[,] LC = new int[N + 1, numPartsRequested + 1];
            
            double[,] mat1 = new double[N + 1, numPartsRequested + 1];
            
            // For every class count the first class can start at value 1. Prefixes of two or more
            // values start with an unbounded cost, so any real split replaces it.
            for (i = 1; i <= numPartsRequested; i++)
            {
                LC[1, i] = 1;
                for (j = 2; j <= N; j++)
                    mat1[j, i] = Double.MaxValue;
            }

            
            ArrayList kClasses = new ArrayList();
            kClasses.Add(-2);
            for (i = 1; i <= numPartsRequested; i++)
            {
                kClasses.Add(-1);
            }

            for (int l = 2; l <= N; l++)
            {
                double s1 = 0.0, s2 = 0.0, ssd = 0.0;

                int v = 0;
                // m grows the last class downward from value l while keeping running sums s1 and
                // s2, so ssd = s2 - s1²/v is the squared deviation of values lowerClassLimit..l
                // without a second pass. Example: values 2 and 4 give s1 6, s2 20, v 2 and ssd 20
                // - 18 = 2.
                for (m = 1; m <= l; m++)
                {
                    int lowerClassLimit = l - m + 1;
                    double val = (double)lData[lowerClassLimit];
                    s2 += val * val;
                    s1 += val;
                    v++;

                    ssd = s2 - (s1 * s1) / v;
                    int i3 = lowerClassLimit - 1;
                    // A split is possible only when values remain before the last class; its cost
                    // is ssd plus the best cost of those earlier values in one fewer class.
                    if (i3 > 0)
                        for (j = 2; j <= numPartsRequested; j++)
                        {
                            double val2 = ssd + mat1[i3, (j - 1)];
                            if (mat1[l, j] >= val2)
                            {
                                LC[l, j] = lowerClassLimit;
                                mat1[l, j] = val2;
                            }
                        }
                }
                // With one class the only choice is all l values starting at 1, so its cost is the
                // full ssd.
                LC[l, 1] = 1;
                mat1[l, 1] = ssd;
            }
            // Backtracking: starting from all N values, class j starts at LC[k, j], and the values
            // before that start are then solved for j - 1 classes.
            int k = N;
            
            for (j = numPartsRequested; j >= 1; j--)
            {
                if (k >= 0 && k <= N)
                {
                    kClasses[j] = LC[k, j];
                    k = LC[k, j] - 1;
                }
            }
            // Here we've found the break points that indicate the locations in dataArray that form the boundary for each category
            // we'll create another arraylist that holds the data values that indicate the upper and lower boundaries for each category
            ArrayList finalPartIndices = new ArrayList();
            finalPartIndices.Add(0);
            
            // Class starts become 0-based indices; a start that does not move past the previous
            // one is skipped, so the indices strictly increase.
            for (j = 2; j <= numPartsRequested; j++)
            {
                int i2 = (int)kClasses[j] - 1;
                if (i2 > (int)finalPartIndices[finalPartIndices.Count - 1])
                    finalPartIndices.Add(i2);
            }
            
            FixGroups(inputData, finalPartIndices);

            double val3 = 0.0;
            int ind = 0;
            int numClasses = finalPartIndices.Count;
			// For each class after the first, the boundary is the last value of the class before
			// it, one index below its start.
			for (j = 1; j < numClasses; j++)
            {
                ind = (int)finalPartIndices[j] - 1;
                val3 = (double)inputData[ind];
                allCats.Add(val3);
            }

			ind = N - 1;
            val3 = (int)inputData[ind];
            allCats.Add(val3);

			int count = allCats.Count;
            int length = inputData.Length;
            // If the first boundary differs from the smallest value, the smallest value is put in
            // front so the boundaries begin at the data minimum.
            if (count > 0 && length > 0 && !DoublesEqual((double)allCats[0], (double)inputData[0]))
                allCats.Insert(0, (double)inputData[0]);
            
            return (double[])allCats.ToArray(typeof(double));
        }


        /// <summary>
        /// Uses an absolute tolerance of 1e-12, so two values closer than that count as equal
        /// regardless of their magnitude.
        /// </summary>
        private bool DoublesEqual(double d1, double d2)
        {
            double delta = Math.Abs(d2 - d1);
            return (delta < 0.000000000001);
        }

        /// <summary>
        /// Both passes run, first removing repeated indices and then indices whose value equals the
        /// previous one; true means either pass changed the list.
        /// </summary>
        private bool FixGroups(double[] data, ArrayList indices)
        {
            bool res1 = FixDuplicateIndices(indices);
            bool res2 = FixIndicesByValue(data, indices);
            return (res1 || res2);
        }

        /// <summary>
        /// Keeps an index only when it differs from the one before it in the input, e.g. [0, 3, 3,
        /// 7] becomes [0, 3, 7]. The list is changed in place, and true is returned only if
        /// something was removed.
        /// </summary>
        private bool FixDuplicateIndices(ArrayList indices)
        {
            if (indices.Count <= 1)
                return false;

            ArrayList tempIndices = new ArrayList();
            tempIndices.Add(indices[0]);

            for (int i = 1; i < indices.Count; i++)
            {
                if ((int)indices[i] != (int)indices[i - 1])
                    tempIndices.Add(indices[i]);
            }

            bool modificationsMade = (tempIndices.Count != indices.Count);
            if (modificationsMade)
            {
                indices.Clear();
                indices.AddRange(tempIndices);
            }
            return modificationsMade;
        }

        /// <summary>
        /// Drops an index whose data value matches, within DoublesEqual, the value at the preceding
        /// index of the input list, even if that preceding index is itself dropped. Example: values
        /// 1, 1, 5 at indices [0, 3, 7] give [0, 7], so a boundary inside a run of equal values is
        /// removed.
        /// </summary>
        private bool FixIndicesByValue(double[] data, ArrayList indices)
        {
            if (indices.Count <= 1)
                return false;

            ArrayList tempIndices = new ArrayList();
            tempIndices.Add(indices[0]);
            
            for (int i = 1; i < indices.Count; i++)
            {
                if (!DoublesEqual((double)data[(int)indices[i]],
                    (double)data[(int)indices[i - 1]]))
                    tempIndices.Add(indices[i]);
            }
            
            bool modificationsMade = (tempIndices.Count != indices.Count);
            if (modificationsMade)
            {
                indices.Clear();
                indices.AddRange(tempIndices);
            }
            return modificationsMade;
        }

        #endregion
    }
}
