/*
 * Builds a set of single-attribute thematic rules for a point, line or area style and applies them
 * as undoable commands. SetContents loads the layer's properties into the condition list, and
 * ProcessFeatureTypeStyle builds a preview copy of the style whose rules lie between two endpoint
 * rules. Choosing a condition fetches its minimum, maximum and sorted unique values through the
 * lazy PropertyArrayCollection cache. Edits to the bounds, distribution and rule count set flags,
 * and Application_Idle acts on those flags by recounting values and re-interpolating the preview.
 * On OK, Apply issues remove and insert commands inside one composite command. SetContents has to
 * run before any condition handler, because those handlers index the properties list and the
 * per-property arrays it creates.
 */
#region "Imports"
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Autodesk.Gis.ObjectModels.LayerDefinition;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Site;
#endregion

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// Form for performing single-attribute thematic styling on point, line, and area FeatureTypeStyles
    /// </summary>
	public class ThemingDialog : System.Windows.Forms.Form
	{
        #region Fields

        /// <summary>
        /// Designer-created controls. InitializeComponent creates and lays them out, and every
        /// handler below reads them.
        /// </summary>
        private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel symbolPanel;
		private System.Windows.Forms.Panel mapLabelPanel;
		private System.Windows.Forms.Panel legendLabelPanel;
		private System.Windows.Forms.Panel conditionPanel;
		private System.Windows.Forms.RadioButton endRadioButton;
		private System.Windows.Forms.RadioButton replaceRadioButton;
		private System.Windows.Forms.RadioButton beginningRadioButton;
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
		/// The layer whose feature source supplies the properties, aggregates and filter. It is
		/// also handed to the default label text and to the point and label editors.
		/// </summary>
		private VectorLayerDefinition featureLayer;
        private FeatureSourceHelper featureSourceHelper;
        /// <summary>
        /// The layer's properties returned by GetPropertiesExclusive, in the same order as
        /// conditionComboBox items. Every lookup here indexes this list, minNumberValues,
        /// maxNumberValues and propertyValues with conditionComboBox.SelectedIndex.
        /// </summary>
        private List<FeatureProperty> properties;

		/// <summary>
		/// The style being themed. Apply changes it only through remove and insert commands given
		/// to commandHandler.
		/// </summary>
		private FeatureTypeStyle featureTypeStyle;
		/// <summary>
		/// A clone of the style used only for the two previews. Its rule list holds numRules rules
		/// interpolated between firstRule and lastRule, and Apply copies those rules by index into
		/// the real style.
		/// </summary>
		private FeatureTypeStyle tempFts;
		/// <summary>
		/// Endpoints of the interpolation. The symbol and label editors receive these objects, and
		/// their ModelChanged events set styleChanged.
		/// </summary>
		private Rule firstRule, lastRule;

		//were the style settings changed so that when OK is clicked, we should do something
		private bool settingsChanged = true;
		//were the style changes and label changes made that we should regenerate the rules
		private bool styleChanged = false;

		//number of uniques for enums changed, label needs recalculating
		private bool numUniquesChanged = false;

        /// <summary>
        /// Receives every remove and insert command that Apply creates.
        /// </summary>
        private CommandHandler commandHandler;
		/// <summary>
		/// Becomes true once Apply has started a composite command, so that StartCompositeCommand
		/// runs at most once per Apply and EndCompositeCommand runs only when one was started.
		/// </summary>
		private bool compositeCommand = false;

		/// <summary>
		/// Set when an editor is first constructed under a wait cursor. Application_Idle restores
		/// the arrow cursor on the next idle pass and clears the flag.
		/// </summary>
		private bool waitCursorSet = false;

		/// <summary>
		/// Drives the size of tempFts's rule list, the count passed to the editors, and, through
		/// SettingsChanged, whether the edit buttons are enabled.
		/// </summary>
		private int numRules = 8; //default number to 8
		//previousNumRules stores the number of rules in the style, fore restoration if we hit "All"
		private int previousNumRules = 8;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label createLabel;
		private System.Windows.Forms.Label featureLabelLabel;
		private SymbolizationPreview stylePreview;

		/// <summary>
		/// Each editor is created on the first click of its edit button, reused afterwards, and
		/// disposed in Dispose.
		/// </summary>
		private ThemeAreaEditor areaEditor = null;
		private ThemeLineEditor lineEditor = null;
		private ThemePointEditor pointEditor = null;
		private ThemeLabelEditor labelEditor = null;

		private System.Windows.Forms.Label symbolLabel;
		private System.Windows.Forms.Button editSymbolButton;
		private System.Windows.Forms.Label rulesLabel;
		private System.Windows.Forms.GroupBox rulesGroupBox;
		private System.Windows.Forms.GroupBox horizontalLine;
		private StudioCaptionBar rulesCaptionBar;
		private StudioCaptionBar conditionCaptionBar;
		private StudioCaptionBar styleCaptionBar;
		private StudioCaptionBar featureLabelCaptionBar;
		private StudioCaptionBar legendLabelCaptionBar;
		private SymbolizationPreview labelPreview;
		private System.Windows.Forms.Button editLabelButton;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button buttonReset;

		/// <summary>
		/// Numeric bounds parsed from the minimum and maximum text boxes. Counting, enumerated rule
		/// creation and the distribution expression all read them.
		/// </summary>
		private double minNumberValue = 0;
		private double maxNumberValue = 0;
		/// <summary>
		/// Per-property caches of the MINIMUM and MAXIMUM aggregate results, indexed like
		/// properties. A null entry means that property has not been queried yet.
		/// </summary>
		private object[] minNumberValues;
		private object[] maxNumberValues;
		/// <summary>
		/// Bounds for string and date properties. For dates they hold the value returned by
		/// LocalizedToFdo, not the text shown in the box.
		/// </summary>
		private string minStringValue = "";
		private string maxStringValue = "";

		/// <summary>
		/// Lazily loaded, sorted unique values for each property. It is rebuilt by SetContents and
		/// UpdateFilter, which discards earlier query results.
		/// </summary>
		private PropertyArrayCollection propertyValues;
		/// <summary>
		/// Aggregate function names indexed by distributionComboBox.SelectedIndex. The combo has
		/// five items, and the last one is the enumerated mode, so only indices 0 to 3 reach this
		/// array.
		/// </summary>
		private string[] distMethods = { "EQUAL_DIST", "STDEV_DIST", "QUANT_DIST", "JENK_DIST" };
        #endregion

        #region UI Events

        /// <summary>
        /// Creates a new instance of ThemingDialog
        /// </summary>
        /// <param name="commandHandler">The CommandHandler for generating undoable edit commands</param>
		public ThemingDialog(CommandHandler commandHandler)
		{
			// The controls must exist before the following lines set their selection and text.
			InitializeComponent();
            this.distributionComboBox.SelectedIndex = 0;
			this.legendNameTextBox.Text = LocalizedStrings.GetString("ThemingDialog.LegendLabelPrompt");
			this.legendFormatComboBox.SelectedIndex = 0;

			// Application.Idle is a static event, so Dispose must remove this handler. Idle passes
			// carry out the deferred preview and rule-count updates.
			Application.Idle += new EventHandler(this.Application_Idle);
			conditionCaptionBar.CheckedChanged += new EventHandler(ConditionCheckedChanged);
			styleCaptionBar.CheckedChanged += new EventHandler(StyleCheckedChanged);
			featureLabelCaptionBar.CheckedChanged += new EventHandler(FeatureLabelCheckedChanged);
			legendLabelCaptionBar.CheckedChanged += new EventHandler(LegendLabelCheckedChanged);

            // Points the help provider at the application's help namespace.
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.commandHandler = commandHandler;
		}

        /// <summary>
        /// Sets the FeatureTypeStyle to be used for themeing
        /// </summary>
		public FeatureTypeStyle FeatureTypeStyle
		{
			// Replaces the style and rebuilds the preview rules. Unlike SetContents, it does not
			// reload properties or reset the condition list.
			set
			{
				this.featureTypeStyle = value;
				ProcessFeatureTypeStyle();
			}
		}

        /// <summary>
        /// Sets the VectorLayerDefinition and FeatureTypeStyle properties
        /// </summary>
        /// <param name="layer">The current layer</param>
        /// <param name="fts">The FeatureTypeStyle to be used for themeing</param>
		public void SetContents(VectorLayerDefinition layer, FeatureTypeStyle fts)
		{
			// The layer is stored before ProcessFeatureTypeStyle runs, because the default label
			// text is built from it.
			this.featureLayer			= layer;
			// The list is cleared first, so no stale condition remains even when the new layer has
			// no resource id.
			this.conditionComboBox.Items.Clear();
			this.featureTypeStyle = fts;
			ProcessFeatureTypeStyle();

			// Properties, caches and the helper are rebuilt only for a layer with a non-blank
			// resource id; otherwise they keep their earlier values.
			if (this.featureLayer != null && this.featureLayer.ResourceId.Trim().Length > 0)
			{
                this.featureSourceHelper = new FeatureSourceHelper(this.featureLayer.ResourceId, this.featureLayer.FeatureName);

                // The type list handed to GetPropertiesExclusive. It names the Clob and BLOB types
                // alongside three default(FeatureDataType) entries.
                FeatureDataType[] types = {
			                                      default(FeatureDataType), 
			                                      default(FeatureDataType),
			                                      default(FeatureDataType),
			                                      FeatureDataType.DataType_Clob,
			                                      FeatureDataType.DataType_BLOB
		                                      };
                this.properties = this.featureSourceHelper.GetPropertiesExclusive(this.featureLayer.FeatureName, types);

                // Items are added in the same order as properties, and every SelectedIndex lookup
                // depends on that alignment.
                foreach (FeatureProperty property in this.properties)
                {
                    this.conditionComboBox.Items.Add(property.Name);
                }

                // This must follow the assignment of properties, because the constructor reads
                // parentDialog.properties to size each entry.
                this.propertyValues = new PropertyArrayCollection(this, this.properties.Count);

                // Fresh arrays start with all entries null, which forces new MINIMUM and MAXIMUM
                // queries for each condition.
                this.minNumberValues = new object[this.properties.Count];
                this.maxNumberValues = new object[this.properties.Count];

                FormsUtilities.SetComboBoxDropdownWidth(this.conditionComboBox);
                // Selecting index 0 raises conditionComboBox_SelectedIndexChanged, which fills the
                // bounds for the first property.
                if (this.conditionComboBox.Items.Count > 0)
                {
                    this.conditionComboBox.SelectedIndex = 0;
                }
			}
		}

        /// <summary>
        /// Forces a reload and revalidation of the current selected condition
        /// </summary>
        public void UpdateFilter()
        {
            // Discarding the caches forces the next lookups to query again with the layer's
            // current filter. The handler is then called directly; it ignores its arguments and
            // reloads the selected condition. This requires properties to have been loaded by
            // SetContents.
            this.propertyValues = new PropertyArrayCollection(this, this.properties.Count);

            this.minNumberValues = new object[this.properties.Count];
            this.maxNumberValues = new object[this.properties.Count];

            conditionComboBox_SelectedIndexChanged(this, null);
        }

		/// <summary>
		/// Creates new rule objects for the FeatureTypeStyle
		/// </summary>
		private void ProcessFeatureTypeStyle()
		{
			//Creates a new first and last rule based on the featureTypeStyle  
			//Creates new TextSymbols for the rules
			if (this.featureTypeStyle is AreaTypeStyle)
			{
				// Both endpoints begin with the default symbolization, because lastRule is a clone
				// of firstRule. Interpolation therefore gives identical rules until an editor
				// changes one of them.
				this.firstRule = new AreaRule();
				((this.firstRule as AreaRule) as AreaRule).AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();

				this.lastRule = (this.firstRule.Clone() as AreaRule);
			}
			else if (this.featureTypeStyle is LineTypeStyle)
			{
				this.firstRule = new LineRule();
				((this.firstRule as LineRule).LineSymbolization2Ds).Add(DefaultSymbolizations.DefaultStroke());
				// The clone is taken before the label is assigned below, so each endpoint receives
				// its own TextSymbol.
				this.lastRule = (this.firstRule.Clone() as LineRule);
			}
			else if (this.featureTypeStyle is PointTypeStyle)
			{
				this.firstRule = new PointRule();
				(this.firstRule as PointRule).PointSymbolization2D = DefaultSymbolizations.DefaultPointSymbolization2D();

				this.lastRule = (this.firstRule.Clone() as PointRule);
			}
			else
			{
				//Unknown a feature type style - we do not support themeing CompositeTypeStyles
				return;
			}

			// Labels are set only after a supported style was matched. For any other style the
			// early return leaves firstRule, lastRule and tempFts as they were.
			this.firstRule.Label					= DefaultSymbolizations.DefaultTextSymbol();
			this.firstRule.Label.Text			    = DefaultSymbolizations.DefaultLabelText(this.featureLayer);
			this.lastRule.Label					    = DefaultSymbolizations.DefaultTextSymbol();
			this.lastRule.Label.Text			    = DefaultSymbolizations.DefaultLabelText(this.featureLayer);

			//create a temporary featuretypestyle that we'll use as a basis for the preview
			//the tempFts rules are in sync with the featureTypeStyle rules
			this.tempFts = this.featureTypeStyle.Clone() as FeatureTypeStyle;

			// Both previews render the same tempFts; labelPreview is set to show labels only in
			// InitializeComponent.
			this.stylePreview.Object = this.tempFts;
            this.labelPreview.Object = this.tempFts;


			//Create space for new rules
			IList rulesList = RuleInterpolator.Rules(this.tempFts);
			// The clone's existing rules are replaced by numRules copies of firstRule. No
			// interpolation happens here, so the preview shows plain copies until a rule-count or
			// style change re-interpolates them.
			rulesList.Clear();
			for (int i = 0; i < numRules; i++)
			{
				//note: we create copies of the first rule
				rulesList.Add(this.firstRule.Clone());
			}

            // These subscriptions are removed by buttonReset_Click before it calls this method
            // again, and by Dispose.
            this.firstRule.ModelChanged += new EventHandler(this.StyleOrLabelChanged);
            this.lastRule.ModelChanged += new EventHandler(this.StyleOrLabelChanged);
		}

		/// <summary>
		/// Sets whether or not the settings are changed so we remember to do something when OK is clicked
		/// </summary>
		private bool SettingsChanged
		{
			// A rule count of zero forces settingsChanged to false, so OK applies nothing, and it
			// also disables both edit buttons. For example, numRules 0 with value true stores
			// false.
			set
			{
				this.settingsChanged = value && numRules > 0;
				this.editLabelButton.Enabled = this.numRules > 0;
				this.editSymbolButton.Enabled = this.numRules > 0;
			}
		}

		/// <summary>
		/// Style or label was changed - we must regenerate the new fts and subsequently, the preview image
		/// </summary>
		/// <param name="source">unused</param>
		/// <param name="e">unused</param>
		private void StyleOrLabelChanged(object source, EventArgs e)
		{
			// Marks the preview for re-interpolation on the next idle pass, and marks the settings
			// for Apply.
			this.SettingsChanged = true;
			this.styleChanged = true;
		}

        #region Initialization and Cleanup

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Application would otherwise keep a reference to this form through the static
				// Idle event and keep calling its handler.
				Application.Idle -= new EventHandler(this.Application_Idle);

                //remember to remove the event handlers from the original rules to avoid restyling/relabelling needlessly
				if (this.firstRule != null)
                {
                    // Removing with a new delegate works because delegates compare equal when
                    // their target and method match.
                    this.firstRule.ModelChanged -= new EventHandler(this.StyleOrLabelChanged);
                }
				if (this.lastRule != null)
                {
                    this.lastRule.ModelChanged -= new EventHandler(this.StyleOrLabelChanged);
                }

				//the editors are only created once their edit button has been clicked
				if (this.areaEditor != null)
				{
					// Editors that were never opened are still null, so each is disposed only if
					// it was created.
					this.areaEditor.Dispose();
				}
				if (this.lineEditor != null)
				{
					this.lineEditor.Dispose();
				}
				if (this.pointEditor != null)
				{
					this.pointEditor.Dispose();
				}
				if (this.labelEditor != null)
				{
					this.labelEditor.Dispose();
				}
            }
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        
        /// <summary>
        /// Initializes the UI fields
        /// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingDialog));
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
			this.mapLabelPanel = new System.Windows.Forms.Panel();
			this.labelPreview = new SymbolizationPreview();
			this.editLabelButton = new System.Windows.Forms.Button();
			this.featureLabelLabel = new System.Windows.Forms.Label();
			this.symbolPanel = new System.Windows.Forms.Panel();
			this.stylePreview = new SymbolizationPreview();
			this.symbolLabel = new System.Windows.Forms.Label();
			this.editSymbolButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.rulesCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
			this.rulesLabel = new System.Windows.Forms.Label();
			this.rulesGroupBox = new System.Windows.Forms.GroupBox();
			this.conditionCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
			this.styleCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
			this.featureLabelCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
			this.legendLabelCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
			this.horizontalLine = new System.Windows.Forms.GroupBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.conditionPanel.SuspendLayout();
			this.legendLabelPanel.SuspendLayout();
			this.mapLabelPanel.SuspendLayout();
			this.symbolPanel.SuspendLayout();
			this.rulesGroupBox.SuspendLayout();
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
			this.labelPreview.ShowSymbolsFor = Autodesk.Gis.StylePreview.ShowSymbolsFor.LabelsOnly;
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
			this.symbolPanel.Controls.Add(this.stylePreview);
			this.symbolPanel.Controls.Add(this.symbolLabel);
			this.symbolPanel.Controls.Add(this.editSymbolButton);
			this.symbolPanel.Name = "symbolPanel";
			this.helpProvider.SetShowHelp(this.symbolPanel, ((bool)(resources.GetObject("symbolPanel.ShowHelp"))));
			// 
			// stylePreview
			// 
			resources.ApplyResources(this.stylePreview, "stylePreview");
			this.stylePreview.Name = "stylePreview";
			this.helpProvider.SetShowHelp(this.stylePreview, ((bool)(resources.GetObject("stylePreview.ShowHelp"))));
			// 
			// symbolLabel
			// 
			resources.ApplyResources(this.symbolLabel, "symbolLabel");
			this.symbolLabel.Name = "symbolLabel";
			this.helpProvider.SetShowHelp(this.symbolLabel, ((bool)(resources.GetObject("symbolLabel.ShowHelp"))));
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
			this.rulesCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
			this.rulesCaptionBar.Name = "rulesCaptionBar";
			this.helpProvider.SetShowHelp(this.rulesCaptionBar, ((bool)(resources.GetObject("rulesCaptionBar.ShowHelp"))));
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
			// conditionCaptionBar
			// 
			resources.ApplyResources(this.conditionCaptionBar, "conditionCaptionBar");
			this.conditionCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.conditionCaptionBar.CheckBoxVisible = true;
			this.conditionCaptionBar.Checked = true;
			this.conditionCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
			this.conditionCaptionBar.Name = "conditionCaptionBar";
			this.helpProvider.SetShowHelp(this.conditionCaptionBar, ((bool)(resources.GetObject("conditionCaptionBar.ShowHelp"))));
			this.conditionCaptionBar.CheckedChanged += new System.EventHandler(this.ConditionCheckedChanged);
			// 
			// styleCaptionBar
			// 
			resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
			this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.styleCaptionBar.CheckBoxVisible = true;
			this.styleCaptionBar.Checked = true;
			this.styleCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
			this.styleCaptionBar.Name = "styleCaptionBar";
			this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
			this.styleCaptionBar.CheckedChanged += new System.EventHandler(this.StyleCheckedChanged);
			// 
			// featureLabelCaptionBar
			// 
			resources.ApplyResources(this.featureLabelCaptionBar, "featureLabelCaptionBar");
			this.featureLabelCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.featureLabelCaptionBar.CheckBoxVisible = true;
			this.featureLabelCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
			this.featureLabelCaptionBar.Name = "featureLabelCaptionBar";
			this.helpProvider.SetShowHelp(this.featureLabelCaptionBar, ((bool)(resources.GetObject("featureLabelCaptionBar.ShowHelp"))));
			this.featureLabelCaptionBar.CheckedChanged += new System.EventHandler(this.FeatureLabelCheckedChanged);
			// 
			// legendLabelCaptionBar
			// 
			resources.ApplyResources(this.legendLabelCaptionBar, "legendLabelCaptionBar");
			this.legendLabelCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.legendLabelCaptionBar.CheckBoxVisible = true;
			this.legendLabelCaptionBar.Checked = true;
			this.legendLabelCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
			this.legendLabelCaptionBar.Name = "legendLabelCaptionBar";
			this.helpProvider.SetShowHelp(this.legendLabelCaptionBar, ((bool)(resources.GetObject("legendLabelCaptionBar.ShowHelp"))));
			this.legendLabelCaptionBar.CheckedChanged += new System.EventHandler(this.LegendLabelCheckedChanged);
			// 
			// horizontalLine
			// 
			resources.ApplyResources(this.horizontalLine, "horizontalLine");
			this.horizontalLine.Name = "horizontalLine";
			this.helpProvider.SetShowHelp(this.horizontalLine, ((bool)(resources.GetObject("horizontalLine.ShowHelp"))));
			this.horizontalLine.TabStop = false;
			// 
			// ThemingDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.horizontalLine);
			this.Controls.Add(this.legendLabelCaptionBar);
			this.Controls.Add(this.featureLabelCaptionBar);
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
			this.Controls.Add(this.mapLabelPanel);
			this.Controls.Add(this.legendLabelPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ThemingDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.conditionPanel.ResumeLayout(false);
			this.conditionPanel.PerformLayout();
			this.legendLabelPanel.ResumeLayout(false);
			this.legendLabelPanel.PerformLayout();
			this.mapLabelPanel.ResumeLayout(false);
			this.symbolPanel.ResumeLayout(false);
			this.rulesGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        #endregion

        /// <summary>
        /// Legend labels are written only inside the filter branches of SetScalarRule and
        /// SetRangeRule, so turning off the condition also turns off the legend label bar.
        /// </summary>
        private void ConditionCheckedChanged(object sender, EventArgs e)
		{
			conditionPanel.Enabled = conditionCaptionBar.Checked;
			if (!conditionCaptionBar.Checked)
			{
				legendLabelCaptionBar.Checked = false;
			}
			SettingsChanged = true;
		}

		/// <summary>
		/// Enabling follows the check box. CopyRuleSymbolizationsAndLabel strips symbolizations
		/// from the applied rules when it is unchecked.
		/// </summary>
		private void StyleCheckedChanged(object sender, EventArgs e)
		{
			symbolPanel.Enabled = styleCaptionBar.Checked;
			stylePreview.Enabled = styleCaptionBar.Checked;
			SettingsChanged = true;
		}

		/// <summary>
		/// This bar starts unchecked in the designer and after a reset, so applied rules carry no
		/// labels unless the user enables it.
		/// </summary>
		private void FeatureLabelCheckedChanged(object sender, EventArgs e)
		{
			mapLabelPanel.Enabled = featureLabelCaptionBar.Checked;
			labelPreview.Enabled = featureLabelCaptionBar.Checked;
			SettingsChanged = true;
		}

		/// <summary>
		/// Only the panel follows this box. SetScalarRule and SetRangeRule read the box itself when
		/// deciding whether to write legend labels.
		/// </summary>
		private void LegendLabelCheckedChanged(object sender, EventArgs e)
		{
			legendLabelPanel.Enabled = legendLabelCaptionBar.Checked;
			SettingsChanged = true;
		}

		/// <summary>
		/// Parses the count with the Integer style into a double. If parsing fails, numRules keeps
		/// its old value and the text is restored below.
		/// </summary>
		private void numberRulesTextBox_TextChanged(object sender, EventArgs e)
		{
			double newNum;
			if (double.TryParse(numberRulesTextBox.Text, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out newNum))
			{
				//if the textbox has the focus and this function is called, it means the output was modified by the user, not by us
				if (numberRulesTextBox.Focused)
				{
					// A focused box means the user typed the value, so it is capped at the number
					// of unique values in range. For example, with five values in range, typing 12
					// gives 5. The cap applies in every distribution mode.
					double numberOfRangeUniques = this.NumberOfUniquesInRange();
					if (newNum > numberOfRangeUniques)
					{
						newNum = numberOfRangeUniques;
					}    
				}
				numRules = (int)newNum;
				//remember previous number of rules for toggling between all and numeric for enums
				previousNumRules = (int)newNum;
				//clear out the old rules
				IList rulesList = RuleInterpolator.Rules(tempFts);
				// Rebuilds tempFts's rule list at the new size from copies of firstRule.
				rulesList.Clear();
				for (int i = 0; i < numRules; i++)
				{
					//note: we create copies of the first rule
					rulesList.Add(firstRule.Clone());
				}
				//re-interpolate and generate preview image
				if (numRules > 0)
				{
					// Interpolation runs only when there is at least one rule. Both symbols and
					// labels are interpolated here whatever the caption bars show, unlike in
					// Application_Idle.
					RuleInterpolator.InterpolateSymbolizations(firstRule, lastRule, tempFts);
                    RuleInterpolator.InterpolateLabelSymbol(firstRule, lastRule, tempFts);
				}
			}
			//on a bad input, just worry about resetting numRules to the correct number;
			numberRulesTextBox.Text = numRules.ToString(NumberFormatInfo.CurrentInfo);
			SettingsChanged = true;
		}

		/// <summary>
		/// number of uniques in the allowed range (min and max)
		/// </summary>
		/// <returns>number of uniques</returns>
		private int NumberOfUniquesInRange()
		{
			// Counts cached unique values that lie inside the current bounds, with both ends
			// inclusive. Indexing propertyValues may run a UNIQUE query first. Properties of other
			// types, or no selection, give 0.
			int numUniquesInRange = 0;
			if (this.conditionComboBox.SelectedIndex >= 0)
			{
                FeatureProperty property = this.properties[this.conditionComboBox.SelectedIndex];
				
                if (FeatureSourceHelper.IsNumericalProperty(property))
				{
                    // For example, with values {1, 3, 5, 7}, minimum 2 and maximum 6, the count is
                    // 2.
                    double[] curPropValues = (double[])this.propertyValues[this.conditionComboBox.SelectedIndex];

					for (int i = 0; i < curPropValues.Length; ++i)
					{
						if (curPropValues[i] >= this.minNumberValue && curPropValues[i] <= this.maxNumberValue)
						{
							++numUniquesInRange;
						}
					}
				}
                else if (property.DataType == FeatureDataType.DataType_String)
				{
                    // Strings are compared against the text boxes directly, ignoring case. For
                    // strings, those boxes hold the same text that minStringValue and
                    // maxStringValue store.
                    string[] curPropValues = (string[])this.propertyValues[this.conditionComboBox.SelectedIndex];
					for (int i = 0; i < curPropValues.Length; ++i)
					{
						if (string.Compare(curPropValues[i], this.minimumTextBox.Text, true) >= 0 &&
                            string.Compare(curPropValues[i], this.maximumTextBox.Text, true) <= 0)
                        {
							++numUniquesInRange;
						}
					}
				}
                else if (property.DataType == FeatureDataType.DataType_DateTime)
				{
                    // Dates are compared as text, ignoring case, against the stored data-source
                    // format strings rather than the localized box text.
                    string[] curPropValues = (string[])this.propertyValues[this.conditionComboBox.SelectedIndex];
					for (int i = 0; i < curPropValues.Length; ++i)
					{
						if (string.Compare(curPropValues[i], this.minStringValue, true) >= 0 &&
                            string.Compare(curPropValues[i], this.maxStringValue, true) <= 0)
						{
							++numUniquesInRange;
						}
					}
				}
			}
			return numUniquesInRange;
		}

		/// <summary>
        /// When the condition combobox's index changes, re-retrieves all the values for the new condition and updates the class members
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void conditionComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			//if the attribute (fdo property) changes, reset min and max to the min and max of the attribute
			if (this.conditionComboBox.SelectedIndex > -1)
			{
                // Index -1, which buttonReset_Click sets briefly, is skipped by the enclosing
                // test.
                FeatureProperty property = this.properties[this.conditionComboBox.SelectedIndex];

                if (FeatureSourceHelper.IsNumericalProperty(property))
                {
					//if the datatype is numeric: clear out the minimum and maximum text boxes and get a new min and max number based on the new condition
					if (this.minNumberValues[this.conditionComboBox.SelectedIndex] == null
						|| this.maxNumberValues[this.conditionComboBox.SelectedIndex] == null)
					{
						//only need to select min and max of property field once per condition
                        string expression = string.Concat("MINIMUM(\"", conditionComboBox.SelectedItem, "\")");
    
                        // Each aggregate is queried with the layer's own filter, so the bounds
                        // reflect only features the layer shows. The property name is placed
                        // inside double quotes in the expression.
                        PropertySetType propSet = this.featureSourceHelper.SelectAggregates(
						    this, this.featureLayer.FeatureName, expression, this.featureLayer.Filter);

						expression = string.Concat("MAXIMUM(\"", conditionComboBox.SelectedItem, "\")");
                        PropertySetType propSet2 = this.featureSourceHelper.SelectAggregates(
						    this, this.featureLayer.FeatureName, expression, this.featureLayer.Filter);

						//id0 becomes 0 if just the parse fails
						if (propSet != null && propSet2 != null)
						{
                            // The first property of each result holds the aggregate value, which
                            // is parsed with the invariant culture. A failed parse leaves 0,
                            // because TryParse sets its output to 0.
                            PropertyType propertyType = propSet.Properties.PropertyCollection[0].Property;
                            double id0 = 0;
                            double.TryParse(propertyType.Value, NumberStyles.Float,
								NumberFormatInfo.InvariantInfo, out id0);
							// Setting the text raises minimumTextBox_TextChanged, which parses the
							// text back with the current culture and updates minNumberValue. The
							// cache keeps the double so later selections can skip the query.
							this.minimumTextBox.Text = id0.ToString(NumberFormatInfo.CurrentInfo);
							this.minNumberValues[this.conditionComboBox.SelectedIndex] = id0;

                            propertyType = propSet2.Properties.PropertyCollection[0].Property;
                            double.TryParse(propertyType.Value, NumberStyles.Float,
								NumberFormatInfo.InvariantInfo, out id0);
							// The same path through maximumTextBox_TextChanged updates
							// maxNumberValue.
							this.maximumTextBox.Text = id0.ToString(NumberFormatInfo.CurrentInfo);
							this.maxNumberValues[this.conditionComboBox.SelectedIndex] = id0;
						}
					}
					else
					{
						// Cached bounds are shown again without a query, and their TextChanged
						// handlers reparse them into the numeric fields.
						this.minimumTextBox.Text = this.minNumberValues[this.conditionComboBox.SelectedIndex].ToString();
						this.maximumTextBox.Text = this.maxNumberValues[this.conditionComboBox.SelectedIndex].ToString();
					}

					// The combo is disabled only after a string property was chosen. Moving back
					// to a numeric property restores a count of 8 and the first method, and that
					// selection change refreshes the rule count text through the distribution
					// handler.
					if (!this.distributionComboBox.Enabled)
					{
						this.distributionComboBox.Enabled = true;
						this.previousNumRules = 8;
                        this.distributionComboBox.SelectedIndex = 0;
					}
				}
                else if (property.DataType == FeatureDataType.DataType_String || property.DataType == FeatureDataType.DataType_DateTime)
                {
					//if the collection of select property values has at least one value, set min and max of the string-type condition to first and last elements of collection
                    string[] propArrayCollection = (string[])this.propertyValues[this.conditionComboBox.SelectedIndex];

                    if (propArrayCollection.Length > 0)
                    {
                        if (property.DataType == FeatureDataType.DataType_DateTime)
                        {
                            this.minimumTextBox.Text = DateTimeUtilities.FdoToLocalized(propArrayCollection[0]);
                            this.maximumTextBox.Text = DateTimeUtilities.FdoToLocalized(propArrayCollection[propArrayCollection.Length - 1]);
                        }
                        else
                        {
                            this.minimumTextBox.Text = propArrayCollection[0];
                            this.maximumTextBox.Text = propArrayCollection[propArrayCollection.Length - 1];
                        }
                    }
                    else
                    {
                        this.minimumTextBox.Text = "";
                        this.maximumTextBox.Text = "";
                    }
                    
                    if (property.DataType == FeatureDataType.DataType_String)
					{
						// Strings are locked into the last, enumerated mode, because the range
						// methods build their expressions from the numeric bounds.
						this.distributionComboBox.SelectedIndex = this.distributionComboBox.Items.Count - 1; // = index of last item in distComboBox, which should be BY_ENUM
						this.distributionComboBox.Enabled = false;
					}
					else
					{
						this.distributionComboBox.Enabled = true;
					}
				}
				//the list of legend formats changes between value param and range params, so fill it in again
				if (this.distributionComboBox.SelectedIndex == this.distributionComboBox.Items.Count - 1)
				{
					// The count of unique values depends on the new bounds, so Application_Idle is
					// asked to recount it.
					this.numUniquesChanged = true;
                }
                this.SettingsChanged = true;
            }
		}

		private void minimumTextBox_TextChanged(object sender, EventArgs e)
		{
            // This reads the selected property, so it assumes a condition is selected when the
            // text changes.
            FeatureProperty prop = this.properties[this.conditionComboBox.SelectedIndex];

            if (FeatureSourceHelper.IsNumericalProperty(prop))
            {
				double minVal;
				if (double.TryParse(this.minimumTextBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out minVal))
				{
					this.minNumberValue = minVal;
				}
				else
				{
					// Invalid text reverts to the last good value. That write raises this handler
					// again, which then parses successfully, so the reverts stop.
					this.minimumTextBox.Text = this.minNumberValue.ToString(NumberFormatInfo.CurrentInfo);
				}
			}
            else if (prop.DataType == FeatureDataType.DataType_DateTime)
			{
                // An empty result from LocalizedToFdo counts as unparsable, and the box reverts to
                // the last stored date.
                string minFdoDateTime = DateTimeUtilities.LocalizedToFdo(this.minimumTextBox.Text);
                if (minFdoDateTime != "")
                {
					this.minStringValue = minFdoDateTime;
				}
				else
				{
                    this.minimumTextBox.Text = DateTimeUtilities.FdoToLocalized(this.minStringValue);
				}
            }
            else
            {
                // String bounds are stored exactly as typed. Comparisons elsewhere ignore case.
                this.minStringValue = this.minimumTextBox.Text;
            }
            
            // In enumerated mode a new bound changes the number of rules, so the idle handler
            // recounts.
            if (this.distributionComboBox.SelectedIndex == this.distributionComboBox.Items.Count - 1)
			{ 
				this.numUniquesChanged = true;
			}
			this.SettingsChanged = true;
		}

		private void maximumTextBox_TextChanged(object sender, EventArgs e)
		{
            // This mirrors minimumTextBox_TextChanged for the upper bound, with the same reverting
            // behaviour on invalid numbers and dates.
            FeatureProperty prop = this.properties[this.conditionComboBox.SelectedIndex];
            if (FeatureSourceHelper.IsNumericalProperty(prop))
            {
                double maxVal;
                if (double.TryParse(this.maximumTextBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out maxVal))
				{
					this.maxNumberValue = maxVal;
				}
				else
				{
					this.maximumTextBox.Text = this.maxNumberValue.ToString(NumberFormatInfo.CurrentInfo);
				}
			}
            else if (prop.DataType == FeatureDataType.DataType_DateTime)
			{
                string maxFdoDateTime = DateTimeUtilities.LocalizedToFdo(this.maximumTextBox.Text);
                if (maxFdoDateTime != "")
                {
					this.maxStringValue = maxFdoDateTime;
				}
				else
				{
                    this.maximumTextBox.Text = DateTimeUtilities.FdoToLocalized(this.maxStringValue);
				}
            }
            else
            {
                this.maxStringValue = this.maximumTextBox.Text;
            }

            if (this.distributionComboBox.SelectedIndex == this.distributionComboBox.Items.Count - 1)
			{ 
				this.numUniquesChanged = true; 
			}
			this.SettingsChanged = true;
		}

		/// <summary>
        /// Method called when value of distributionComboBox changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void distributionComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			//last item should always be BY_ENUM
			if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
			{
				//remember how many rules was in the legend previously, and set the# rules textbox to the number of uniques in the range
				int tempNumRules = previousNumRules;
                // Setting the text below raises numberRulesTextBox_TextChanged, which overwrites
                // previousNumRules, so the saved value is put back afterwards. For example, with a
                // previous count of 8 and 5 values in range, the box shows 5 and is disabled;
                // switching to a range method shows 8 again.
                int numUniquesInRange = this.NumberOfUniquesInRange();

                numberRulesTextBox.Text = numUniquesInRange.ToString(NumberFormatInfo.CurrentInfo);
				// The box is not focused during this write, so the count is not capped; it already
				// equals the number of values in range.
				numberRulesTextBox.Enabled = false;
				previousNumRules = tempNumRules;
			}
			else
			{
				numberRulesTextBox.Text = previousNumRules.ToString(NumberFormatInfo.CurrentInfo);
				numberRulesTextBox.Enabled = true;
			}
			// The legend formats on offer differ between single values and ranges.
			this.InitializeLegendFormatList();
            this.SettingsChanged = true;
		}

		private void editSymbolButton_Click(object sender, EventArgs e)
		{
            // The editor type follows the style type. Each editor receives the same firstRule and
            // lastRule objects whose ModelChanged this dialog listens to, plus the current rule
            // count.
            if (this.featureTypeStyle is AreaTypeStyle)
			{
				if (this.areaEditor == null)
				{
					// Constructing an editor shows a wait cursor, which Application_Idle clears on
					// the next idle pass through waitCursorSet.
					this.TopLevelControl.Cursor = Cursors.WaitCursor;
					this.waitCursorSet = true;
					this.areaEditor = new ThemeAreaEditor();
				}
				this.areaEditor.SetRules(this.firstRule as AreaRule, this.lastRule as AreaRule, this.numRules);
				FormsUtilities.SetupDialog(areaEditor);
			}
			else if (this.featureTypeStyle is LineTypeStyle)
			{
				if (this.lineEditor == null)
				{
					this.TopLevelControl.Cursor = Cursors.WaitCursor;
					this.waitCursorSet = true;
					this.lineEditor = new ThemeLineEditor();
				}
				this.lineEditor.SetRules(this.firstRule as LineRule, this.lastRule as LineRule, this.numRules);
				FormsUtilities.SetupDialog(lineEditor);
			}
			else if (this.featureTypeStyle is PointTypeStyle)
			{
				if (this.pointEditor == null)
				{
					this.TopLevelControl.Cursor = Cursors.WaitCursor;
					this.waitCursorSet = true;
					this.pointEditor = new ThemePointEditor();
				}
				// The point editor also needs the layer, which is set before the rules.
				this.pointEditor.Layer = this.featureLayer;
				this.pointEditor.SetRules(this.firstRule as PointRule, this.lastRule as PointRule, this.numRules);
				FormsUtilities.SetupDialog(pointEditor);
			}
		}

		private void editLabelButton_Click(object sender, System.EventArgs e)
		{
			// There is a single label editor for every style type. It also receives the layer and
			// the style before the endpoint rules.
			if (this.labelEditor == null)
			{
				this.TopLevelControl.Cursor = Cursors.WaitCursor;
				this.waitCursorSet = true;
				this.labelEditor = new ThemeLabelEditor();
			}
			this.labelEditor.Layer = this.featureLayer;
			this.labelEditor.FeatureTypeStyle = this.featureTypeStyle;
			this.labelEditor.SetRules(this.firstRule, this.lastRule, this.numRules);
			FormsUtilities.SetupDialog(labelEditor);
		}

        #endregion

        #region Legend Label

        private void legendNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Any edit to the legend name counts as a setting change for OK.
            this.SettingsChanged = true;
        }

        private void legendFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SettingsChanged = true;
        }

        private void InitializeLegendFormatList()
        {
            // Enumerated mode offers one format and range mode offers three. The positions match
            // the indices handled by CreateScalarLegendLabel and CreateRangeLegendLabel. Setting
            // SelectedIndex raises legendFormatComboBox_SelectedIndexChanged.
            if (this.distributionComboBox.SelectedIndex == this.distributionComboBox.Items.Count - 1)
            {
                // distribution = uniqueValue
                this.legendFormatComboBox.Items.Clear();
                this.legendFormatComboBox.Items.Add(LocalizedStrings.GetString("ThemingDialog.LabelTextValueString"));
                this.legendFormatComboBox.SelectedIndex = 0;
            }
            else
            {              // distribution = proportional
                this.legendFormatComboBox.Items.Clear();
                this.legendFormatComboBox.Items.Add(LocalizedStrings.GetString("ThemingDialog.RangeOptionTo"));
                this.legendFormatComboBox.Items.Add(LocalizedStrings.GetString("ThemingDialog.RangeOptionHyphenated"));
                this.legendFormatComboBox.Items.Add(LocalizedStrings.GetString("ThemingDialog.RangeOptionMathematical"));
                this.legendFormatComboBox.SelectedIndex = 0;
            }
        }

        #endregion

        #region Create Rule Output
        /// <summary>
        /// Clones rule i of the preview style, so the applied rule keeps the interpolated look.
        /// Index i must stay below tempFts's rule count; in enumerated mode that count was set from
        /// the same in-range count that drives the caller's counter.
        /// </summary>
        private Rule CopyRuleSymbolizationsAndLabel(int i)
		{
            Rule aRule = RuleInterpolator.GetRule(this.tempFts, i);
			Rule result = (aRule.Clone() as Rule);

			// With the style bar off, the symbolization is removed from the copy, leaving only its
			// filter, legend and label.
			if (!styleCaptionBar.Checked)
			{
                if (aRule is LineRule)
                {
                    (result as LineRule).LineSymbolization2Ds.Clear();
                }
                else if (aRule is AreaRule)
                {
                    (result as AreaRule).AreaSymbolization2D = null;
                }
                else if (aRule is PointRule)
                {
                    (result as PointRule).PointSymbolization2D = null;
                }
			}

			if (!featureLabelCaptionBar.Checked)
			{
				// With the feature label bar off, the copy carries no label.
				result.Label = null;
            }

			return result;
		}

        private string CreateScalarLegendLabel(string val)
        {
            string legendLabel = "";

            // The placeholder prompt counts as no name.
            string tmp = (this.legendNameTextBox.Text == LocalizedStrings.GetString("ThemingDialog.LegendLabelPrompt")) ? ""
                : this.legendNameTextBox.Text;

            int i = this.legendFormatComboBox.SelectedIndex;
            // Only format 0 yields text. For example, the name Depth with value 3 gives "Depth 3",
            // and the untouched prompt gives " 3". Any other index returns an empty label.
            if (i == 0)
            {  // Value to Value
                legendLabel = tmp + " " + val;
            }

            return legendLabel;
        }

        private string CreateRangeLegendLabel(string min, string max)
        {
            string legendLabel = "";

            string tmp = (this.legendNameTextBox.Text == LocalizedStrings.GetString("ThemingDialog.LegendLabelPrompt")) ? ""
                : this.legendNameTextBox.Text;

            int i = this.legendFormatComboBox.SelectedIndex;
            // For example, with the name Depth, minimum 1.5 and maximum 6, the formats give "Depth
            // 1.5 to 6", "Depth 1.5 - 6" and "1.5 <= Depth < 6".
            switch (i)
            {
                case 0:
                    legendLabel = tmp + " " + min + " to " + max;
                    break;
                case 1:
                    legendLabel = tmp + " " + min + " - " + max;
                    break;
                case 2:
                    legendLabel = min + " <= " + tmp + " < " + max;
                    break;
            }
            return legendLabel;
        }

        private void SetScalarRule(Rule rule, string invariantVal, string currentVal)
        {
            // With the condition bar off, the cloned rule keeps whatever filter it already had and
            // no legend label is written.
            if (this.conditionCaptionBar.Checked)
            {
                // The filter uses the value prepared for the data source, and the legend uses the
                // display form. For example, the text it's becomes 'it''s' in the filter and
                // 'it's' in the legend.
                rule.Filter = '"' + this.conditionComboBox.Text
                    + "\" = " + invariantVal;
                if (legendLabelCaptionBar.Checked)
                {
                    rule.LegendLabel = CreateScalarLegendLabel(currentVal);
                }
            }
        }

        private void SetScalarRule(Rule rule, double val)
        {
            if (this.conditionCaptionBar.Checked)
            {
                // The filter is written with the invariant culture and the legend with the current
                // culture, so a decimal comma shows only in the legend.
                rule.Filter = '"' + this.conditionComboBox.Text
                    + "\" = " + val.ToString(NumberFormatInfo.InvariantInfo);
                if (legendLabelCaptionBar.Checked)
                {
                    rule.LegendLabel = CreateScalarLegendLabel(
                        val.ToString(NumberFormatInfo.CurrentInfo));
                }
            }
        }

        private void SetRangeRule(Rule rule, string invariantMin, string currentMin, string invariantMax, string currentMax, bool last)
        {
            if (this.conditionCaptionBar.Checked)
            {
                // Each range is half-open, except that the last range also includes its upper
                // bound. For example, boundaries 0, 10 and 20 give ">= 0 AND < 10" and ">= 10 AND
                // <= 20", so the maximum value is still covered.
                rule.Filter = '"' + this.conditionComboBox.Text
                    + "\" >= " + invariantMin + " AND ";

                if (last)
                {
                    rule.Filter += '"'
                        + this.conditionComboBox.Text
                        + "\" <= " + invariantMax;
                }
                else
                {
                    rule.Filter += '"'
                        + this.conditionComboBox.Text
                        + "\" < " + invariantMax;
                }
                if (legendLabelCaptionBar.Checked)
                {
                    rule.LegendLabel = CreateRangeLegendLabel(currentMin, currentMax);
                }

            }
        }

		private void CreateRemoveCommand()
		{
			// Always removes the rule at index 0, so n calls remove rules from the front.
			this.commandHandler.AddCommand(new FeatureTypeStyleEditor.RemoveRuleCommand(
				RuleInterpolator.Rules(this.featureTypeStyle), 0));

			// The composite is opened at most once per Apply, and Apply closes it at the end.
			if (!this.compositeCommand)
			{
				this.compositeCommand = true;
				this.commandHandler.StartCompositeCommand(LocalizedStrings.GetString("ThemingDialog.ThemingApplied"));
			}
		}

        /// <summary>
        /// Adds a new rule to the feature style
        /// </summary>
        /// <param name="rule">The syle element to add</param>
        /// <param name="index">The position where to add the element</param>
		private void CreateInsertCommand(Rule rule, int index)
		{
			// Inserts at the given index in the real style's rule list. Apply passes consecutive
			// indices so the new rules keep their order.
			this.commandHandler.AddCommand(new FeatureTypeStyleEditor.InsertRuleCommand(
				RuleInterpolator.Rules(this.featureTypeStyle), index, rule));

			if (!this.compositeCommand)
			{
				this.compositeCommand = true;
				this.commandHandler.StartCompositeCommand(LocalizedStrings.GetString("ThemingDialog.ThemingApplied"));
			}
		}

        /// <summary>
        /// Execute the command
        /// </summary>
		private void Apply()
		{
			// Clearing the flag makes each Apply start its own composite command.
			this.compositeCommand = false;
			
            //if "replace" is selected
			if (this.replaceRadioButton.Checked)
			{
                // Every pass removes index 0. On the last pass, the test reads whatever rule now
                // sits at index 0, and that rule is kept if its filter is empty. For example, two
                // filtered rules followed by a catch-all issue two removals.
                int numOldRules = RuleInterpolator.RuleCount(this.featureTypeStyle);

                for (int i = 0; i < numOldRules; ++i)
				{
                    //if it's not the last rule that we're deleting, delete it
                    //or if it is, make sure the one we're deleting is not a column-less rule
					if (i < numOldRules - 1 || RuleInterpolator.GetRule(this.featureTypeStyle, 0).Filter != string.Empty)
					{
						this.CreateRemoveCommand();
                    }
			    }
		    }

			// Replace and beginning modes both insert from index 0, so in replace mode the new
			// rules come before any catch-all rule that was kept.
			int index = 0; //index we'll be appending rules to in beginning or end mode
			if (this.endRadioButton.Checked)
			{ //"append rules at the end"
				// Appended rules go before a trailing rule with an empty filter, keeping that
				// catch-all last; otherwise they go after the last rule. An empty rule list would
				// make lastRuleIndex -1 here, and they go at 0.
				int lastRuleIndex = RuleInterpolator.RuleCount(this.featureTypeStyle) - 1;
                //if the last rule isn't column-less, then append after the last rule
				if (lastRuleIndex >= 0 && RuleInterpolator.GetRule(this.featureTypeStyle, lastRuleIndex).Filter == string.Empty)
                {
					index = RuleInterpolator.RuleCount(this.featureTypeStyle) - 1;
                }
				else
                {
					index = RuleInterpolator.RuleCount(this.featureTypeStyle);
                }
            }

            // The selected property determines how the cached values are read and how filters are
            // formatted.
            FeatureProperty prop = this.properties[this.conditionComboBox.SelectedIndex];
			if (this.distributionComboBox.SelectedIndex == this.distributionComboBox.Items.Count - 1) //this is BY_ENUM
			{
                if (FeatureSourceHelper.IsNumericalProperty(prop))
                {
					// The counter is both the tempFts rule index and the insert offset. For
					// example, values {1, 3, 5} with bounds 2 to 6 produce one rule, "Cond" = 3,
					// at index.
					int counter = 0;

					double[] propertyCollection = (double[])this.propertyValues[this.conditionComboBox.SelectedIndex];

					for (int i = 0; i < propertyCollection.Length; ++i)
					{
						if (propertyCollection[i] >= this.minNumberValue && propertyCollection[i] <= this.maxNumberValue)
						{
							Rule aRule = CopyRuleSymbolizationsAndLabel(counter);

							this.SetScalarRule(aRule, propertyCollection[i]);

							this.CreateInsertCommand(aRule, index + counter);
							++counter;
						}
					}
				}
                else if (prop.DataType == FeatureDataType.DataType_String)
				{
                    // Strings are bounded by minStringValue and maxStringValue, which mirror the
                    // text boxes.
                    string[] propertyCollection = (string[])this.propertyValues[this.conditionComboBox.SelectedIndex];

					int counter = 0;
					for (int i = 0; i < propertyCollection.Length; ++i)
					{
						// This comparison ignores case, as NumberOfUniquesInRange does, so the
						// counted rule number and the rules created agree for mixed-case text.
						if (string.Compare(propertyCollection[i], this.minStringValue, true) >= 0 &&
                            string.Compare(propertyCollection[i], this.maxStringValue, true) <= 0)
						{
							Rule aRule = CopyRuleSymbolizationsAndLabel(counter);

							string curString = propertyCollection[i];
							string val = "'" + curString + "'";
							// Single quotes inside the value are doubled for the filter literal,
							// and a null value becomes ''. The legend form keeps the raw text.
							string filterVal = "'" + (curString ?? "").Replace("'", "''") + "'";

							this.SetScalarRule(aRule, filterVal, val);

							this.CreateInsertCommand(aRule, index + counter);
							++counter;
						}
					}
				}
                else if (prop.DataType == FeatureDataType.DataType_DateTime)
                {
					// Dates are compared case-sensitively here. NumberOfUniquesInRange ignores
					// case, so the two counts can differ for values that differ only in case.
					string[] propertyCollection = (string[])this.propertyValues[this.conditionComboBox.SelectedIndex];

					int counter = 0;
					for (int i = 0; i < propertyCollection.Length; ++i)
					{
						string fdoValue = propertyCollection[i];

						if (string.Compare(fdoValue, this.minStringValue) >= 0 &&
                            string.Compare(fdoValue, this.maxStringValue) <= 0)
						{
							Rule aRule = CopyRuleSymbolizationsAndLabel(counter);

							//the legend shows the localized date time
                            string curFdoString = DateTimeUtilities.FdoToLocalized((propertyCollection[i]));

							// The stored data-source string becomes the filter value, and its
							// localized form becomes the legend text.
							this.SetScalarRule(aRule, fdoValue, curFdoString);

							this.CreateInsertCommand(aRule, index + counter);
							++counter;
						}
					}
				}
			}
			else
			{
				//create the command for deleting the old rules and insert the new rules
				string method = this.distMethods[this.distributionComboBox.SelectedIndex];

                // expression like
                //  EQUAL_DIST("Depth", 4, 1.5, 19.5)
                //
                string expression = string.Concat(
                    method, "(\"",
                    this.conditionComboBox.SelectedItem, 
                    "\",",
                    this.numberRulesTextBox.Text, 
                    ",",
                    this.minNumberValue.ToString(NumberFormatInfo.InvariantInfo), 
                    ",", 
                    this.maxNumberValue.ToString(NumberFormatInfo.InvariantInfo), ")");

				//Select the aggregate over the given feature
                PropertySetType propSet = this.featureSourceHelper.SelectAggregates(
                    this, this.featureLayer.FeatureName,
                    expression, this.featureLayer.Filter);

				// Without a result no range rules are inserted. Removals issued in replace mode
				// still stand, and the composite is closed below.
				if (propSet != null)
				{
                    // The arrays are sized numRules + 1, one boundary more than the number of
                    // rules; for example, four rules need five boundaries b0 to b4. The loop runs
                    // over as many boundaries as the result returns.
                    int numRuleBoundaries = propSet.Properties.PropertyCollection.Length; //one more boundary than the number of rules, including the last boundary
                    string[] propertyCollection = new string[numRules + 1];
					string[] infoCollection = new string[numRules + 1];

                    for (int i = 0; i < numRuleBoundaries; i++)
					{
                        PropertyType propertyType = propSet.Properties.PropertyCollection[i].Property;
                        if (prop.DataType == FeatureDataType.DataType_DateTime)
                        {
                            propertyCollection[i] = propertyType.Value;
                            infoCollection[i] = DateTimeUtilities.FdoToLocalized(propertyCollection[i]);
                        }
                        else
                        {
                            // A failed parse yields 0, because TryParse overwrites this starting
                            // value.
                            double val = this.minNumberValue;
                            double.TryParse(propertyType.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val);

                            // Each boundary is kept twice: in invariant form for the filter and in
                            // current-culture form for the legend.
                            propertyCollection[i] = val.ToString(NumberFormatInfo.InvariantInfo);
                            infoCollection[i] = val.ToString(NumberFormatInfo.CurrentInfo);
                        }
                    }

                    // Rule i spans boundary i to boundary i + 1. Only the last rule includes its
                    // upper bound.
                    for (int i = 0; i < numRules; ++i)
					{
						Rule aRule = CopyRuleSymbolizationsAndLabel(i);

						if (i == numRules - 1)
						{
							this.SetRangeRule(aRule, propertyCollection[i], infoCollection[i],
                                propertyCollection[i + 1], infoCollection[i + 1], true);
						}
						else
						{
							this.SetRangeRule(aRule, propertyCollection[i], infoCollection[i],
                                propertyCollection[i + 1], infoCollection[i + 1], false);
						}

						this.CreateInsertCommand(aRule, index + i); //insert rules at the index, which depends on beginning/end/replace mode
					}				
				}
			}

			// The composite is closed only if one was opened. When nothing was removed or
			// inserted, no command is issued at all.
			if (this.compositeCommand)
			{
				this.commandHandler.EndCompositeCommand();
			}
        }
        #endregion

        #region OK/Cancel/Reset
        /// <summary>
        /// If the OK button is clicked, perform a theming operation based on the given properties if any of the settings were changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // settingsChanged starts true, so OK applies the theme even without edits, unless the
            // rule count is zero.
            if (this.settingsChanged)
            {
                this.Apply();
            }
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel. Closing without Apply issues no
            // commands.
            this.Close();
        }

        /// <summary>
        /// Do this when the reset button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // The old endpoint rules are unsubscribed before ProcessFeatureTypeStyle replaces
            // them, so discarded rules no longer set the change flags.
            this.firstRule.ModelChanged -= new EventHandler(this.StyleOrLabelChanged);
            this.lastRule.ModelChanged -= new EventHandler(this.StyleOrLabelChanged);
            //first reinitialize data members
            ProcessFeatureTypeStyle();

            this.replaceRadioButton.Checked = true;

            //Setting to -1 and back to 0 should cause stuff to auto-reinitialize
            this.conditionComboBox.SelectedIndex = -1;
            // Index -1 is ignored by the handler; going back to 0 reloads the first property,
            // using its cached bounds if they were queried before.
            this.conditionComboBox.SelectedIndex = 0;

            FeatureProperty prop = this.properties[this.conditionComboBox.SelectedIndex];

            if (FeatureSourceHelper.IsNumericalProperty(prop))
            {   // number
                // Only numeric conditions go back to the first method with 8 rules. String
                // conditions stay in the enumerated mode set by the condition handler.
                this.distributionComboBox.SelectedIndex = 0;
                this.numberRulesTextBox.Text = "8";
            }

            this.legendNameTextBox.Text = LocalizedStrings.GetString("ThemingDialog.LegendLabelPrompt");
            this.legendFormatComboBox.SelectedIndex = 0;

            this.styleCaptionBar.Checked = true;
            // These check states match the designer defaults. Each change raises its
            // CheckedChanged handler, which re-enables the matching panel.
            this.featureLabelCaptionBar.Checked = false;
            this.legendLabelCaptionBar.Checked = true;
        }
        #endregion

        #region Application Events

        #region cursor change
        private void StartWaitCursor()
        {
            // Sets the cursor on the top-level form, so it covers every control on the dialog.
            this.TopLevelControl.Cursor = Cursors.WaitCursor;
        }

        private void EndWaitCursor()
        {
            this.TopLevelControl.Cursor = Cursors.Arrow;
        }
        #endregion

        /// <summary>
        /// obligatory idling event handler
        /// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			// Recounting is deferred to idle time, so several bound edits cost one UNIQUE lookup
			// and count. The wait cursor covers a possible query.
			if (this.numUniquesChanged)
			{
				this.StartWaitCursor();

				int numUniquesInRange = this.NumberOfUniquesInRange();

				//set the number of rules to the new number of uniques, working from min to max value for Enums
				if (this.distributionComboBox.SelectedIndex == this.distributionComboBox.Items.Count - 1)
				{
					// Writing the text raises numberRulesTextBox_TextChanged, which resizes and
					// re-interpolates tempFts. The box is disabled in this mode, so the count is
					// not capped again.
					this.numberRulesTextBox.Text = numUniquesInRange.ToString(NumberFormatInfo.CurrentInfo);
				}

				this.numUniquesChanged = false;

				this.EndWaitCursor();
			}

			if (this.styleChanged)
			{
				if (styleCaptionBar.Checked)
				{
                    // Each line rule's stroke list is rebuilt from clones of firstRule's strokes
                    // before interpolation, so every preview rule starts from firstRule's stroke
                    // set.
                    if (this.tempFts is LineTypeStyle)
                    {
                        foreach (LineRule curRule in (this.tempFts as LineTypeStyle).LineRules)
                        {
                            curRule.LineSymbolization2Ds.Clear();

                            foreach (Stroke stroke in (this.firstRule as LineRule).LineSymbolization2Ds)
                            {
                                curRule.LineSymbolization2Ds.Add(
                                    stroke.Clone() as Stroke);
                            }
                        }                        
                    }

					// Symbols and labels are re-interpolated only for the parts whose caption bars
					// are checked.
					RuleInterpolator.InterpolateSymbolizations(this.firstRule, this.lastRule, this.tempFts);
				}
				if (featureLabelCaptionBar.Checked)
				{
                    RuleInterpolator.InterpolateLabelSymbol(this.firstRule, this.lastRule, this.tempFts);
				}
				this.styleChanged = false;
			}

			if (this.waitCursorSet)
			{
				// Restores the cursor that was set when an editor was constructed.
				this.TopLevelControl.Cursor = Cursors.Arrow;
				this.waitCursorSet = false;
			}
		}

        #endregion

        #region nested classes
        
        /// <summary>
        /// Caches sorted unique values for each property and loads them on first access. The
        /// constructor adds one empty array for each numeric, string or date property; a property
        /// of any other type adds no entry.
        /// </summary>
        internal class PropertyArrayCollection : CollectionBase
        {
            private ThemingDialog parentDialog;

            internal PropertyArrayCollection(ThemingDialog parentDialog, int count)
            {
                this.parentDialog = parentDialog;

                for (int i = 0; i < count; ++i)
                {
                    FeatureProperty property = this.parentDialog.properties[i];

                    if (FeatureSourceHelper.IsNumericalProperty(property))
                    {
                        List.Add(new double[0]);
                    }
                    else if (property.DataType == FeatureDataType.DataType_String || property.DataType == FeatureDataType.DataType_DateTime)
                    {
                        List.Add(new string[0]);
                    }
                }    
            }

            public object this[int index]
            {
                get
                {
                    FeatureProperty property = this.parentDialog.properties[index];

                    if (FeatureSourceHelper.IsNumericalProperty(property))
                    {
                        // An empty array means not yet loaded. A property whose query returns
                        // nothing stays empty and is queried again on every access.
                        if (((double[])List[index]).Length == 0)
                        {
                            ArrayList valueArray = new ArrayList();

                            // The query names the combo's selected item rather than
                            // properties[index]; every caller in this dialog passes
                            // conditionComboBox.SelectedIndex.
                            string expression = string.Concat(
                                "UNIQUE(\"", 
                                this.parentDialog.conditionComboBox.SelectedItem,
                                "\")");

                            PropertySetType propSet = parentDialog.featureSourceHelper.SelectAggregates(
                                                                this.parentDialog,
                                                                this.parentDialog.featureLayer.FeatureName,
                                                                expression, 
                                                                this.parentDialog.featureLayer.Filter);

                            if (propSet != null)
                            {
                                int count = propSet.Properties.PropertyCollection.Length;
                                for (int i = 0; i < count; ++i)
                                {
                                    PropertyType propertyType = propSet.Properties.PropertyCollection[i].Property;

                                    double val;
                                    // Values that cannot be parsed are stored as 0, so they can
                                    // affect counts and rules.
                                    if (double.TryParse(propertyType.Value,
                                        NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
                                    {
                                        valueArray.Add(val);
                                    }
                                    else
                                    {
                                        valueArray.Add(0d);
                                    }
                                }
                                // Sorting in ascending order lets callers take the first and last
                                // entries as the smallest and largest values, and keeps enumerated
                                // rules in value order.
                                valueArray.Sort();
                            }

                            List[index] = new double[valueArray.Count];
                            
                            for (int i = 0; i < valueArray.Count; i++)
                            {
                                (List[index] as double[])[i] = (double)valueArray[i];
                            }
                        }
                    }
                    else if (property.DataType == FeatureDataType.DataType_String
                        || property.DataType == FeatureDataType.DataType_DateTime)
                    {
                        if (((string[])List[index]).Length == 0)
                        {
                            ArrayList valueArray = new ArrayList();

                            string expression = string.Concat(
                                            "UNIQUE(\"",
                                            this.parentDialog.conditionComboBox.SelectedItem,
                                            "\")");

                            PropertySetType propSet = parentDialog.featureSourceHelper.SelectAggregates(
                                this.parentDialog,
                                this.parentDialog.featureLayer.FeatureName,
                                expression,
                                this.parentDialog.featureLayer.Filter);

                            if (propSet != null)
                            {
                                int count = propSet.Properties.PropertyCollection.Length;
                                for (int i = 0; i < count; ++i)
                                {
                                    PropertyType propertyType = propSet.Properties.PropertyCollection[i].Property;

                                    // String and date values are kept as returned by the data
                                    // source, so the sort below orders dates by their text.
                                    valueArray.Add(propertyType.Value);
                                }
                                valueArray.Sort();

                                // An empty string is removed only when it sorts first. At most one
                                // entry is removed.
                                if (property.DataType == FeatureDataType.DataType_String && valueArray.Count > 0)
                                {
                                    // if it's a string, remove empty strings if it's the first one
                                    if ("" == ((string)valueArray[0]))
                                    {
                                        valueArray.RemoveAt(0);
                                    }
                                }

                                if (property.DataType == FeatureDataType.DataType_DateTime && valueArray.Count > 0)
                                {
                                    // if it's a date, remove the invalid date if it's the last or the first one
                                    DateTime invalidDate = new DateTime(1582, 10, 15); //Gregorian calendar epoch

                                    // A placeholder date is removed from the end, or failing that
                                    // from the start. At most one entry is removed.
                                    if (DateTimeUtilities.FdoToDateTime((string)valueArray[valueArray.Count - 1]) == invalidDate)
                                    {
                                        valueArray.RemoveAt(valueArray.Count - 1);
                                    }
                                    else if (DateTimeUtilities.FdoToDateTime((string)valueArray[0]) == invalidDate)
                                    {
                                        valueArray.RemoveAt(0);
                                    }
                                }
                            }

                            List[index] = new string[valueArray.Count];
                            
                            for (int i = 0; i < valueArray.Count; i++)
                            {
                                (List[index] as string[])[i] = (string)valueArray[i];
                            }
                        }
                    }
                    // Returns the cached array; callers cast it to double[] or string[] according
                    // to the property type.
                    return List[index];
                }
                set
                {
                    // Replaces the cached entry directly, without any type check.
                    List[index] = value;
                }
            }
        }
        #endregion
	}
}
