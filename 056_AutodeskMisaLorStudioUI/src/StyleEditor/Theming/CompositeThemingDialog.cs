/*
 * Builds a set of filtered thematic rules for a composite feature style from one property of a
 * vector layer. SetContents reads the layer schema into a list of properties. It then splits the
 * caller's first rule into tempFts, which holds normal symbol instances, and labelRule, which
 * holds those marked DrawLast. The user picks a property, a value range, a distribution and a rule
 * count. numberRulesTextBox_TextChanged keeps tempFts at that many rules for the preview, and
 * Application_Idle recounts unique values after range edits. On OK, Apply turns tempFts into
 * filtered rules and pushes remove and insert commands through the command handler, grouped as one
 * composite command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using Autodesk.Gis.UI;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.Utility;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.UI.CoordinateSystem;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Forms;
using Autodesk.Gis.StylePreview;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.Palettes;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Site;
using LocalizedStringsS = Autodesk.MisaLor.Studio.UI.LocalizedStrings;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// The caller's featureTypeStyle is changed only through command objects passed to
    /// commandHandler in Apply. Everything else works on the tempFts and labelRule copies.
    /// </summary>
    public class CompositeThemingDialog : Form
    {
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel symbolPanel;
        private System.Windows.Forms.Panel mapLabelPanel;
        private System.Windows.Forms.Panel legendLabelPanel;
        private System.Windows.Forms.Panel conditionPanel;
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
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label createLabel;
        private System.Windows.Forms.Label featureLabelLabel;
        private SymbolizationPreview stylePreview;
        private System.Windows.Forms.Button editSymbolButton;
        private System.Windows.Forms.GroupBox horizontalLine;
        private CaptionBar rulesCaptionBar;
        private CaptionBar styleCaptionBar;
        private CaptionBar featureLabelCaptionBar;
        private CaptionBar legendLabelCaptionBar;
        private SymbolizationPreview labelPreview;
        private System.Windows.Forms.Button editLabelButton;
        private System.Windows.Forms.HelpProvider helpProvider;
        private Button buttonReset;
        /// <summary>
        /// Created on the first edit click and reused for both style and label edits. It is
        /// disposed with the dialog.
        /// </summary>
        private CompositeThemingEditor editor;
        private IStyleEditorContext context;
        /// <summary>
        /// Supplies the schema in SetContents and the data source for every FdoHelper query.
        /// </summary>
        private VectorLayerDefinition featureLayer;
        /// <summary>
        /// Filled once in the constructor. It is passed to the interpolator and to the editor.
        /// </summary>
        private List<ColorPalette> palettes;
        /// <summary>
        /// FeatureProperty entries whose positions match conditionComboBox items, propertyValues,
        /// minValues and maxValues. So a combo SelectedIndex can index all four directly.
        /// </summary>
        ArrayList properties;
        /// <summary>
        /// The caller's style. Its first rule is read by ProcessFeatureTypeStyle, and its rule list
        /// is the target of the commands built in Apply.
        /// </summary>
        private CompositeTypeStyle featureTypeStyle;
        /// <summary>
        /// Working style shown in stylePreview. Rule i supplies the symbols for generated rule i in
        /// Apply, so its rule count follows numRules.
        /// </summary>
        private CompositeTypeStyle tempFts;
        /// <summary>
        /// Holds the DrawLast instances. They are copied into every generated rule when feature
        /// labels are enabled.
        /// </summary>
        private CompositeRule labelRule;
        /// <summary>
        /// Set by handlers whose change can alter the unique count. Application_Idle reads and
        /// clears it.
        /// </summary>
        private bool numUniquesChanged;
        private CommandHandler commandHandler;
        /// <summary>
        /// True once StartCompositeCommand has run during the current Apply, so EndCompositeCommand
        /// is called only when a group was opened.
        /// </summary>
        private bool compositeCommand;
        private ToolTip tooltip;

        /// <summary>
        /// Last parsed numeric bounds from the minimum and maximum boxes. String properties do not
        /// use these; their bounds are read straight from the text boxes.
        /// </summary>
        private double minValue, maxValue;
        /// <summary>
        /// Per-property cache of the smallest and largest distinct value. A null entry means the
        /// bounds have not been loaded for that property yet.
        /// </summary>
        private Object[] minValues, maxValues;
        /// <summary>
        /// Set wherever the count or range changes; IdleRequested exposes it.
        /// </summary>
        private bool m_bIdleRequested;

        private bool IdleRequested
        {
            get { return this.m_bIdleRequested; }
            set
            {
                this.m_bIdleRequested = value;
            }
        }

        /// <summary>
        /// okButton_Click runs Apply only when this is true. The SettingsChanged setter forces it
        /// false when there are no rules or no selected property.
        /// </summary>
        private bool settingsChanged = true;

        /// <summary>
        /// numRules is the current rule count. previousNumRules is the count before the last
        /// change, which distributionComboBox_SelectedIndexChanged restores when leaving
        /// unique-values mode.
        /// </summary>
        private int numRules = 5;
        private int previousNumRules = 5;

        private string[] distMethods = {"EQUAL_DIST", "STDEV_DIST",
                                      "QUANT_DIST", "JENK_DIST"
                                     };

        private System.Windows.Forms.CheckBox replaceCheckBox;
        private System.Windows.Forms.Label label1;
        private PropertyArrayCollection propertyValues; // collection of double[]'s or string[]'s

        /// <summary>
        /// Lazy cache of sorted distinct values, one array per property. Each entry starts as an
        /// empty array typed by the property kind, and the indexer fills it on first read.
        /// </summary>
        internal class PropertyArrayCollection : CollectionBase
        {
            CompositeThemingDialog parentDialog;

            /// <summary>
            /// count is used to index parentDialog.properties, so it must not exceed that list's
            /// size.
            /// </summary>
            internal PropertyArrayCollection(CompositeThemingDialog parentDialog, int count)
            {
                this.parentDialog = parentDialog;
                
                // Numeric properties get double[], strings get string[], and any other type gets
                // object[]. The indexer never fills object[] entries, so those stay empty.
                for (int i = 0; i < count; i++)
                {
                    if (this.parentDialog.IsNumericalProperty((FeatureProperty)parentDialog.properties[i]))
                        List.Add(new double[0]);
                    else if (((FeatureProperty)parentDialog.properties[i]).DataType == FeatureDataType.DataType_String)
                        List.Add(new string[0]);
                    else
                        List.Add(new object[0]);
                }
            }
            /// <summary>
            /// On a read of a numeric or string entry that is still empty, the getter runs a
            /// distinct query, sorts the result and stores it. Later reads return the stored array.
            /// An entry whose query yields nothing stays empty and is queried again on the next
            /// read.
            /// </summary>
            public Object this[int index]
            {
                get
                {
                    if (parentDialog.IsNumericalProperty((FeatureProperty)parentDialog.properties[index]))
                    {
                        if (((double[])List[index]).Length == 0)
                        {
                            ArrayList values = new ArrayList();

                            // The query names the property currently selected in
                            // conditionComboBox, so a selection must exist and callers read the
                            // index of that selected property.
                            IList<string> temp = parentDialog.ExecuteQueryDistinct(parentDialog.conditionComboBox.SelectedItem.ToString());
                            if (temp != null)
                            {
                                ArrayList doubleValues = new ArrayList();
                                foreach (object distinctValue in temp)
                                {
                                    if (distinctValue != null)
                                    {
                                        doubleValues.Add(Convert.ToDouble(distinctValue));
                                    }
                                }

                                // Sorting numerically puts the minimum at index 0 and the maximum
                                // last; conditionComboBox_SelectedIndexChanged depends on this.
                                // For example, "10","2","7" becomes 2, 7, 10, not string order.
                                doubleValues.Sort();
                                List[index] = doubleValues.ToArray(typeof(double));
                            }
                            else
                            {
                                List[index] = new double[0];
                            }
                        }
                    }
                    else if (((FeatureProperty)parentDialog.properties[index]).DataType == FeatureDataType.DataType_String)
                    {
                        // Same lazy fill for string properties, with the values kept as text.
                        if (((string[])List[index]).Length == 0)
                        {
                            ArrayList values = new ArrayList();

                            IList<string> temp = parentDialog.ExecuteQueryDistinct(parentDialog.conditionComboBox.SelectedItem.ToString());

                            if (temp != null)
                            {
                                for (int j = temp.Count, i = 0; i < j; ++ i)
                                {
                                    string value = temp[i];
                                    values.Add(value);
                                }

                                // ArrayList.Sort uses the default comparer, so an empty string
                                // sorts first. Distinct results hold at most one, so checking
                                // index 0 alone removes it.
                                values.Sort();
                                if (values.Count > 0 && "" == (string)values[0])
                                    values.RemoveAt(0);
                            }

                            // Copies into a string[] of exact size. With no values the entry stays
                            // length 0 and will be queried again.
                            List[index] = new string[values.Count];

                            for (int i = 0; i < values.Count; ++ i)
                                ((string[])List[index])[i] = (string)values[i];

                        }
                    }

                    return List[index];
                }
                // Replaces the cached array outright, with no type check against the property
                // kind.
                set
                {
                    List[index] = value;
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run before any control is touched. tempFts and labelRule are
        /// built here, once, and later reset in place by ProcessFeatureTypeStyle rather than
        /// replaced.
        /// </summary>
        public CompositeThemingDialog(CommandHandler commandHandler)
        {
            InitializeComponent();
            tooltip = new ToolTip();

            properties = new ArrayList();
            distributionComboBox.SelectedIndex = 0;
            this.legendNameTextBox.Text = LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt");
            this.legendFormatComboBox.SelectedIndex = 0;
            styleCaptionBar.CheckedChanged += new EventHandler(StyleCheckedChanged);
            legendLabelCaptionBar.CheckedChanged += new EventHandler(LegendLabelCheckedChanged);
            this.rulesCaptionBar.HelpButtonClick += new EventHandler(this.captionBar_HelpButtonClick);
            this.commandHandler = commandHandler;
            this.LoadColorPalettes();
            okButton.Enabled = false;

            // tempFts starts with one empty rule, so numberRulesTextBox_TextChanged always has a
            // rule 0 to clone from.
            tempFts = new CompositeTypeStyle();
            tempFts.CompositeRules.Add(new CompositeRule());
            labelRule = new CompositeRule();
            tempFts.ModelChanged += new EventHandler(StyleOrLabelChanged);
            labelRule.ModelChanged += new EventHandler(StyleOrLabelChanged);
            // Application.Idle is a static event that holds a reference to this form until Dispose
            // removes the handler.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// Empty. The rules caption bar's help button and the form's HelpRequested both arrive here
        /// and do nothing further in this class.
        /// </summary>
        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Must be called before the dialog is used. featureTypeStyle is stored before
        /// ProcessFeatureTypeStyle, which reads its first rule. With a null layer or a blank
        /// ResourceId, the property list and combo stay empty, nothing is selected and OK stays
        /// disabled.
        /// </summary>
        public void SetContents(VectorLayerDefinition layer, CompositeTypeStyle fts, IStyleEditorContext context)
        {
            featureLayer = layer;
            this.context = context;
            // Both lists are cleared together so their positions stay parallel.
            properties.Clear();
            conditionComboBox.Items.Clear();
            this.featureTypeStyle = fts;
            this.ProcessFeatureTypeStyle();

            if (featureLayer != null && featureLayer.ResourceId.Trim().Length > 0)
            {
                ArrayList classes = new ArrayList();
                FdoHelper helper = new FdoHelper(featureLayer);
                helper.ReadSchema(classes);

                foreach (FeatureClass fc in classes)
                {
                    foreach (FeatureProperty fp in fc.FeatureProperties)
                    {
                        // Properties whose type is the enum's default value, and raster
                        // properties, are left out. This keeps them out of the combo and the
                        // caches.
                        if (fp.DataType != default(FeatureDataType) && fp.DataType != FeatureDataType.DataType_Raster)
                        {
                            properties.Add(fp);
                            conditionComboBox.Items.Add(fp.Name);
                        }
                    }

                    // Rebuilt after each class, sized to the running total of properties, so after
                    // the last class every cache covers all properties.
                    propertyValues = new PropertyArrayCollection(this, properties.Count);
                    minValues = new Object[properties.Count];
                    maxValues = new Object[properties.Count];

                }

                FormsUtilities.SetComboBoxDropdownWidth(conditionComboBox);
                // Selecting index 0 runs conditionComboBox_SelectedIndexChanged, which reads
                // propertyValues and minValues, so those arrays must exist before this line.
                if(conditionComboBox.Items.Count > 0)
                    conditionComboBox.SelectedIndex = 0;
                // Called directly because the rule box text may not change, and only this handler
                // rebuilds tempFts to the current count.
                numberRulesTextBox_TextChanged(this, null);
            }
        }

        /// <summary>
        /// Discards every cached distinct value and bound for all properties. It then re-runs the
        /// selection handler, which queries the selected property again and rewrites the minimum
        /// and maximum boxes. SetContents must have filled properties first.
        /// </summary>
        public void UpdateFilter()
        {
            // recreate the propertyValues collection in order to refresh the list of unique values

            propertyValues = new PropertyArrayCollection(this, properties.Count);
            // Null entries make the selection handler reload the bounds instead of using stale
            // ones.
            minValues = new Object[properties.Count];
            maxValues = new Object[properties.Count];

            // This will force it to update the min and max text boxes with the new values
            conditionComboBox_SelectedIndexChanged(this, null);

        }

        /// <summary>
        /// Resets the working copies from the caller's style. tempFts keeps only its first rule,
        /// emptied, and labelRule is emptied. Then clones of the first caller rule's instances are
        /// split by DrawLast. Because they are clones, editing previews never alters the caller's
        /// instances. featureTypeStyle must hold at least one rule.
        /// </summary>
        private void ProcessFeatureTypeStyle()
        {
            if (tempFts.CompositeRules.Count != 0)
            {
                // Every rule is emptied before the list is cut back to rule 0.
                foreach (CompositeRule rule in tempFts.CompositeRules)
                {
                    rule.CompositeSymbolization.SymbolInstances.Clear();
                }
                // Rule 0 is kept as the object that later clones copy from; the other rules are
                // discarded.
                CompositeRule tempRule = tempFts.CompositeRules[0];
                tempFts.CompositeRules.Clear();
                if (tempRule != null)
                    tempFts.CompositeRules.Add(tempRule);
            }
            this.labelRule.CompositeSymbolization.SymbolInstances.Clear();

            foreach (SymbolInstance symInst in this.featureTypeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances)
            {
                // DrawLast is stored as text and converted with DataConversion.StringToBool.
                // Instances where it is true go to labelRule, all others to rule 0 of tempFts.
                if (!DataConversion.StringToBool(symInst.DrawLast))
                {
                    tempFts.CompositeRules[0].CompositeSymbolization.SymbolInstances.Add(symInst.Clone() as SymbolInstance);
                }
                else
                {
                    this.labelRule.CompositeSymbolization.SymbolInstances.Add(symInst.Clone() as SymbolInstance);
                }
            }

            this.Text = LocalizedStringsS.GetString("ThemingDialog.ThemeComposite");
            this.styleCaptionBar.CaptionText = LocalizedStringsS.GetString("ThemingDialog.ThemeTheComposite");

            // The previews show tempFts and labelRule directly, so later changes to those objects
            // are what the user sees.
            stylePreview.Object = tempFts;
            labelPreview.Object = labelRule;

            // The label preview draws only label symbols from labelRule.
            labelPreview.ShowSymbolsFor = ShowSymbolsFor.LabelsOnly;
        }

        /// <summary>
        /// Write-only. The stored flag and the enabled state of the range boxes, both edit buttons
        /// and OK all require numRules &gt; 0 and a selected property. For example, with numRules =
        /// 0, setting true still stores false and disables OK.
        /// </summary>
        private bool SettingsChanged
        {
            set
            {
                settingsChanged = value && numRules > 0 && conditionComboBox.SelectedIndex != -1;
                minimumTextBox.Enabled = numRules > 0 && conditionComboBox.SelectedIndex != -1;
                maximumTextBox.Enabled = numRules > 0 && conditionComboBox.SelectedIndex != -1;
                editLabelButton.Enabled = numRules > 0 && conditionComboBox.SelectedIndex != -1;
                editSymbolButton.Enabled = numRules > 0 && conditionComboBox.SelectedIndex != -1;
                okButton.Enabled = numRules > 0 && conditionComboBox.SelectedIndex != -1;
            }
        }

        #region Color Palette Functions
        // Loads our default color palettes
        private void LoadColorPalettes()
        {
            // Reads each named palette from the resource table. The expected text has a version
            // header, one ignored line, a title line, then one "r,g,b" or "r,g,b,a" line per
            // colour, up to a blank line or the end. Missing resources and resources with another
            // header are skipped.
            this.palettes = new List<ColorPalette>();

            string[] palArr = {"Aspect", "AutoCAD", "Blackbody", "Blue", "Blue_Red", 
							"Contour", "Cyan", "Depth1", "Depth2", "Depth3", "Grayscale", "Green", 
							"Land_Cover1", "Land_Cover2", "Land_Cover3", "Land_Use1", "Red", "Slope", 
							"Spectrum", "Std_Dev_6", "USGS_DEM", "USGS_DRG", "USGS_National_Map", 
							"WebSafe", "Yellow"};

            // Palette order in the list follows palArr.
            for (int i = 0; i < palArr.Length; i++)
            {
                string filename = palArr[i];
                // GetObject returns null for a name the resource table lacks, and that palette is
                // then skipped.
                byte[] resArr = (byte[])PaletteResource.ResourceManager.GetObject(filename);

                if (resArr != null)
                {
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(resArr);
                    System.IO.StreamReader reader = new System.IO.StreamReader(ms);

                    string line = reader.ReadLine();

                    // Only the exact header text, after trimming, is accepted.
                    if (line.Trim().Equals(";AECIPALETTEVER 1"))
                    {
                        // The second line is read and discarded.
                        reader.ReadLine();

                        string paletteName = reader.ReadLine();

                        // The prefix is seven characters, so ";Title: Blue" becomes "Blue" after
                        // Substring(7) and Trim.
                        if (paletteName.StartsWith(";Title:"))
                        {
                            paletteName = paletteName.Substring(7).Trim();
                        }

                        Autodesk.Gis.UI.StyleEditor.ColorPalette current = new ColorPalette(paletteName);

                        // Colour lines run until ReadLine returns null at the end or an empty line
                        // ends the list.
                        string line1 = reader.ReadLine();
                        while (line1 != null && line1.Length > 0)
                        {
                            string[] list = line1.Split(',');

                            // Alpha defaults to 255, fully opaque, when a line gives only three
                            // fields.
                            int r = 0, g = 0, b = 0, a = 255;
                            try
                            {
                                r = Convert.ToInt16(list[0]);
                                g = Convert.ToInt16(list[1]);
                                b = Convert.ToInt16(list[2]);

                                if (list.Length > 3)
                                {
                                    a = Convert.ToInt16(list[3]);
                                }
                            }
                            catch (Exception) { }

                            // A line that fails part way keeps the fields parsed so far and zero
                            // for the rest. For example, "10,abc,30" yields r=10, g=0, b=0 because
                            // the throw at g skips b. Convert.ToInt16 accepts surrounding spaces,
                            // so "10, 20, 30" parses.
                            current.Add(DataConversion.ColorToString(Color.FromArgb(a, r, g, b)));

                            line1 = reader.ReadLine();
                        }

                        // Only palettes with a valid header are added, possibly with no colours.
                        this.palettes.Add(current);
                    }
                }
            }
        }
        #endregion

        #region Private Functions
        // Makes the legend format combo box display the appropriate choices
        private void InitializeLegendFormatList()
        {
            // The last distribution entry is unique values, which gets a single format. The three
            // range formats' indices 0, 1 and 2 match the cases in CreateRangeLegendLabel. Setting
            // SelectedIndex fires legendFormatComboBox_SelectedIndexChanged.
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1) // unique values case
            {
                legendFormatComboBox.Items.Clear();
                legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.LabelTextValueString"));
                legendFormatComboBox.SelectedIndex = 0;
            }
            else // all other cases
            {
                // Items are cleared first so the index always refers to the current list.
                legendFormatComboBox.Items.Clear();
                legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.RangeOptionTo"));
                legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.RangeOptionHyphenated"));
                legendFormatComboBox.Items.Add(LocalizedStringsS.GetString("ThemingDialog.RangeOptionMathematical"));
                legendFormatComboBox.SelectedIndex = 0;
            }
        }

        // Listener for Style object's ModelChanged event
        private void StyleOrLabelChanged(object source, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Removes the handlers added in the constructor and in SetContents. Removal works with new
        /// delegate instances because delegates compare equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this, the static Idle event would keep calling Application_Idle on a
                // disposed form.
                Application.Idle -= new EventHandler(Application_Idle);
                if (components != null)
                {
                    components.Dispose();
                }
                styleCaptionBar.CheckedChanged -= new EventHandler(StyleCheckedChanged);
                legendLabelCaptionBar.CheckedChanged -= new EventHandler(LegendLabelCheckedChanged);
                this.rulesCaptionBar.HelpButtonClick -= new EventHandler(this.captionBar_HelpButtonClick);
                if (tempFts != null)
                {
                    tempFts.ModelChanged -= new EventHandler(StyleOrLabelChanged);
                }
                if (labelRule != null)
                {
                    labelRule.ModelChanged -= new EventHandler(StyleOrLabelChanged);
                }
                if (editor != null)
                    editor.Dispose();
            }
            // Base disposal runs last so the controls still exist while their handlers are removed
            // above.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CompositeThemingDialog));
            numberRulesTextBox = new TextBox();
            conditionPanel = new Panel();
            replaceCheckBox = new CheckBox();
            minimumTextBox = new TextBox();
            maximumTextBox = new TextBox();
            distributionComboBox = new ComboBox();
            minimumLabel = new Label();
            distributionLabel = new Label();
            maximumLabel = new Label();
            conditionLabel = new Label();
            conditionComboBox = new ComboBox();
            createLabel = new Label();
            legendFormatComboBox = new ComboBox();
            legendFormatLabel = new Label();
            legendNameTextBox = new TextBox();
            legendNameLabel = new Label();
            legendLabelPanel = new Panel();
            mapLabelPanel = new Panel();
            labelPreview = new SymbolizationPreview();
            editLabelButton = new Button();
            featureLabelLabel = new Label();
            symbolPanel = new Panel();
            label1 = new Label();
            stylePreview = new SymbolizationPreview();
            editSymbolButton = new Button();
            cancelButton = new Button();
            okButton = new Button();
            buttonReset = new Button();
            rulesCaptionBar = new CaptionBar();
            styleCaptionBar = new CaptionBar();
            featureLabelCaptionBar = new CaptionBar();
            legendLabelCaptionBar = new CaptionBar();
            horizontalLine = new GroupBox();
            helpProvider = new HelpProvider();
            conditionPanel.SuspendLayout();
            legendLabelPanel.SuspendLayout();
            mapLabelPanel.SuspendLayout();
            symbolPanel.SuspendLayout();
            SuspendLayout();
            // 
            // numberRulesTextBox
            // 
            resources.ApplyResources(numberRulesTextBox, "numberRulesTextBox");
            numberRulesTextBox.Name = "numberRulesTextBox";
            helpProvider.SetShowHelp(numberRulesTextBox, ((bool)(resources.GetObject("numberRulesTextBox.ShowHelp"))));
            numberRulesTextBox.TextChanged += new EventHandler(numberRulesTextBox_TextChanged);
            // 
            // conditionPanel
            // 
            resources.ApplyResources(conditionPanel, "conditionPanel");
            conditionPanel.Controls.Add(this.replaceCheckBox);
            conditionPanel.Controls.Add(minimumTextBox);
            conditionPanel.Controls.Add(maximumTextBox);
            conditionPanel.Controls.Add(distributionComboBox);
            conditionPanel.Controls.Add(minimumLabel);
            conditionPanel.Controls.Add(distributionLabel);
            conditionPanel.Controls.Add(maximumLabel);
            conditionPanel.Controls.Add(conditionLabel);
            conditionPanel.Controls.Add(conditionComboBox);
            conditionPanel.Controls.Add(createLabel);
            conditionPanel.Controls.Add(numberRulesTextBox);
            conditionPanel.Name = "conditionPanel";
            helpProvider.SetShowHelp(conditionPanel, ((bool)(resources.GetObject("conditionPanel.ShowHelp"))));
            // 
            // replaceCheckBox
            // 
            resources.ApplyResources(replaceCheckBox, "replaceCheckBox");
            replaceCheckBox.Checked = true;
            replaceCheckBox.CheckState = CheckState.Checked;
            replaceCheckBox.Name = "replaceCheckBox";
            replaceCheckBox.UseVisualStyleBackColor = true;
            // 
            // minimumTextBox
            // 
            resources.ApplyResources(minimumTextBox, "minimumTextBox");
            minimumTextBox.Name = "minimumTextBox";
            helpProvider.SetShowHelp(minimumTextBox, ((bool)(resources.GetObject("minimumTextBox.ShowHelp"))));
            minimumTextBox.TextChanged += new EventHandler(minimumTextBox_TextChanged);
            // 
            // maximumTextBox
            // 
            resources.ApplyResources(maximumTextBox, "maximumTextBox");
            maximumTextBox.Name = "maximumTextBox";
            helpProvider.SetShowHelp(maximumTextBox, ((bool)(resources.GetObject("maximumTextBox.ShowHelp"))));
            maximumTextBox.TextChanged += new EventHandler(maximumTextBox_TextChanged);
            // 
            // distributionComboBox
            // 
            resources.ApplyResources(distributionComboBox, "distributionComboBox");
            distributionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            distributionComboBox.Items.AddRange(new object[] {
            resources.GetString("distributionComboBox.Items"),
            resources.GetString("distributionComboBox.Items1"),
            resources.GetString("distributionComboBox.Items2"),
            resources.GetString("distributionComboBox.Items3"),
            resources.GetString("distributionComboBox.Items4")});
            distributionComboBox.Name = "distributionComboBox";
            helpProvider.SetShowHelp(distributionComboBox, ((bool)(resources.GetObject("distributionComboBox.ShowHelp"))));
            distributionComboBox.SelectedIndexChanged += new EventHandler(distributionComboBox_SelectedIndexChanged);
            // 
            // minimumLabel
            // 
            resources.ApplyResources(minimumLabel, "minimumLabel");
            minimumLabel.Name = "minimumLabel";
            helpProvider.SetShowHelp(minimumLabel, ((bool)(resources.GetObject("minimumLabel.ShowHelp"))));
            // 
            // distributionLabel
            // 
            resources.ApplyResources(distributionLabel, "distributionLabel");
            distributionLabel.Name = "distributionLabel";
            helpProvider.SetShowHelp(distributionLabel, ((bool)(resources.GetObject("distributionLabel.ShowHelp"))));
            // 
            // maximumLabel
            // 
            resources.ApplyResources(maximumLabel, "maximumLabel");
            maximumLabel.Name = "maximumLabel";
            helpProvider.SetShowHelp(maximumLabel, ((bool)(resources.GetObject("maximumLabel.ShowHelp"))));
            // 
            // conditionLabel
            // 
            resources.ApplyResources(conditionLabel, "conditionLabel");
            conditionLabel.Name = "conditionLabel";
            helpProvider.SetShowHelp(conditionLabel, ((bool)(resources.GetObject("conditionLabel.ShowHelp"))));
            // 
            // conditionComboBox
            // 
            resources.ApplyResources(conditionComboBox, "conditionComboBox");
            conditionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            conditionComboBox.Name = "conditionComboBox";
            helpProvider.SetShowHelp(conditionComboBox, ((bool)(resources.GetObject("conditionComboBox.ShowHelp"))));
            conditionComboBox.SelectedIndexChanged += new EventHandler(conditionComboBox_SelectedIndexChanged);
            // 
            // createLabel
            // 
            resources.ApplyResources(createLabel, "createLabel");
            createLabel.Name = "createLabel";
            helpProvider.SetShowHelp(createLabel, ((bool)(resources.GetObject("createLabel.ShowHelp"))));
            // 
            // legendFormatComboBox
            // 
            resources.ApplyResources(legendFormatComboBox, "legendFormatComboBox");
            legendFormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            legendFormatComboBox.Name = "legendFormatComboBox";
            helpProvider.SetShowHelp(legendFormatComboBox, ((bool)(resources.GetObject("legendFormatComboBox.ShowHelp"))));
            legendFormatComboBox.SelectedIndexChanged += new EventHandler(legendFormatComboBox_SelectedIndexChanged);
            // 
            // legendFormatLabel
            // 
            resources.ApplyResources(legendFormatLabel, "legendFormatLabel");
            legendFormatLabel.Name = "legendFormatLabel";
            helpProvider.SetShowHelp(legendFormatLabel, ((bool)(resources.GetObject("legendFormatLabel.ShowHelp"))));
            // 
            // legendNameTextBox
            // 
            resources.ApplyResources(legendNameTextBox, "legendNameTextBox");
            legendNameTextBox.Name = "legendNameTextBox";
            helpProvider.SetShowHelp(legendNameTextBox, ((bool)(resources.GetObject("legendNameTextBox.ShowHelp"))));
            legendNameTextBox.TextChanged += new EventHandler(legendNameTextBox_TextChanged);
            // 
            // legendNameLabel
            // 
            resources.ApplyResources(legendNameLabel, "legendNameLabel");
            legendNameLabel.Name = "legendNameLabel";
            helpProvider.SetShowHelp(legendNameLabel, ((bool)(resources.GetObject("legendNameLabel.ShowHelp"))));
            // 
            // legendLabelPanel
            // 
            resources.ApplyResources(legendLabelPanel, "legendLabelPanel");
            legendLabelPanel.Controls.Add(legendFormatComboBox);
            legendLabelPanel.Controls.Add(legendNameTextBox);
            legendLabelPanel.Controls.Add(legendFormatLabel);
            legendLabelPanel.Controls.Add(legendNameLabel);
            legendLabelPanel.Name = "legendLabelPanel";
            helpProvider.SetShowHelp(legendLabelPanel, ((bool)(resources.GetObject("legendLabelPanel.ShowHelp"))));
            // 
            // mapLabelPanel
            // 
            resources.ApplyResources(mapLabelPanel, "mapLabelPanel");
            mapLabelPanel.Controls.Add(labelPreview);
            mapLabelPanel.Controls.Add(editLabelButton);
            mapLabelPanel.Controls.Add(featureLabelLabel);
            mapLabelPanel.Name = "mapLabelPanel";
            helpProvider.SetShowHelp(mapLabelPanel, ((bool)(resources.GetObject("mapLabelPanel.ShowHelp"))));
            // 
            // labelPreview
            // 
            resources.ApplyResources(labelPreview, "labelPreview");
            labelPreview.Name = "labelPreview";
            helpProvider.SetShowHelp(labelPreview, ((bool)(resources.GetObject("labelPreview.ShowHelp"))));
            // 
            // editLabelButton
            // 
            resources.ApplyResources(editLabelButton, "editLabelButton");
            editLabelButton.Name = "editLabelButton";
            helpProvider.SetShowHelp(editLabelButton, ((bool)(resources.GetObject("editLabelButton.ShowHelp"))));
            editLabelButton.Click += new EventHandler(editLabelButton_Click);
            // 
            // featureLabelLabel
            // 
            resources.ApplyResources(featureLabelLabel, "featureLabelLabel");
            featureLabelLabel.Name = "featureLabelLabel";
            helpProvider.SetShowHelp(featureLabelLabel, ((bool)(resources.GetObject("featureLabelLabel.ShowHelp"))));
            // 
            // symbolPanel
            // 
            resources.ApplyResources(symbolPanel, "symbolPanel");
            symbolPanel.Controls.Add(label1);
            symbolPanel.Controls.Add(stylePreview);
            symbolPanel.Controls.Add(editSymbolButton);
            symbolPanel.Name = "symbolPanel";
            helpProvider.SetShowHelp(symbolPanel, ((bool)(resources.GetObject("symbolPanel.ShowHelp"))));
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // stylePreview
            // 
            resources.ApplyResources(stylePreview, "stylePreview");
            stylePreview.Name = "stylePreview";
            helpProvider.SetShowHelp(stylePreview, ((bool)(resources.GetObject("stylePreview.ShowHelp"))));
            // 
            // editSymbolButton
            // 
            resources.ApplyResources(editSymbolButton, "editSymbolButton");
            editSymbolButton.Name = "editSymbolButton";
            helpProvider.SetShowHelp(editSymbolButton, ((bool)(resources.GetObject("editSymbolButton.ShowHelp"))));
            editSymbolButton.Click += new EventHandler(editSymbolButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            helpProvider.SetShowHelp(cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            cancelButton.Click += new EventHandler(cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.Name = "okButton";
            helpProvider.SetShowHelp(okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(buttonReset, "buttonReset");
            buttonReset.Name = "buttonReset";
            helpProvider.SetShowHelp(buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            buttonReset.Click += new EventHandler(this.buttonReset_Click);
            // 
            // rulesCaptionBar
            // 
            resources.ApplyResources(rulesCaptionBar, "rulesCaptionBar");
            rulesCaptionBar.BackColor = SystemColors.ActiveCaption;
            rulesCaptionBar.HelpButtonVisible = true;
            rulesCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemingDialog.htm";
            rulesCaptionBar.HelpNamespace = MisaLorStudio.HelpNamespace;
            rulesCaptionBar.Name = "rulesCaptionBar";
            helpProvider.SetShowHelp(rulesCaptionBar, ((bool)(resources.GetObject("rulesCaptionBar.ShowHelp"))));
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(styleCaptionBar, "styleCaptionBar");
            styleCaptionBar.BackColor = SystemColors.ActiveCaption;
            styleCaptionBar.CheckBoxVisible = true;
            styleCaptionBar.Checked = true;
            styleCaptionBar.HelpKeyword = null;
            styleCaptionBar.Name = "styleCaptionBar";
            helpProvider.SetShowHelp(styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            // 
            // featureLabelCaptionBar
            // 
            resources.ApplyResources(featureLabelCaptionBar, "featureLabelCaptionBar");
            featureLabelCaptionBar.BackColor = SystemColors.ActiveCaption;
            featureLabelCaptionBar.CheckBoxVisible = true;
            featureLabelCaptionBar.HelpKeyword = null;
            featureLabelCaptionBar.Name = "featureLabelCaptionBar";
            helpProvider.SetShowHelp(featureLabelCaptionBar, ((bool)(resources.GetObject("featureLabelCaptionBar.ShowHelp"))));
            featureLabelCaptionBar.CheckedChanged += new EventHandler(featureLabelCaptionBar_CheckedChanged);
            // 
            // legendLabelCaptionBar
            // 
            resources.ApplyResources(legendLabelCaptionBar, "legendLabelCaptionBar");
            legendLabelCaptionBar.BackColor = SystemColors.ActiveCaption;
            legendLabelCaptionBar.CheckBoxVisible = true;
            legendLabelCaptionBar.Checked = true;
            legendLabelCaptionBar.HelpKeyword = null;
            legendLabelCaptionBar.Name = "legendLabelCaptionBar";
            helpProvider.SetShowHelp(legendLabelCaptionBar, ((bool)(resources.GetObject("legendLabelCaptionBar.ShowHelp"))));
            // 
            // horizontalLine
            // 
            resources.ApplyResources(horizontalLine, "horizontalLine");
            horizontalLine.Name = "horizontalLine";
            helpProvider.SetShowHelp(horizontalLine, ((bool)(resources.GetObject("horizontalLine.ShowHelp"))));
            horizontalLine.TabStop = false;
            // 
            // CompositeThemingDialog
            // 
            AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            CancelButton = this.cancelButton;
            Controls.Add(horizontalLine);
            Controls.Add(legendLabelCaptionBar);
            Controls.Add(featureLabelCaptionBar);
            Controls.Add(styleCaptionBar);
            Controls.Add(rulesCaptionBar);
            Controls.Add(buttonReset);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(conditionPanel);
            Controls.Add(symbolPanel);
            Controls.Add(mapLabelPanel);
            Controls.Add(legendLabelPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CompositeThemingDialog";
            helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            HelpRequested += new HelpEventHandler(this.ThemingDialog_HelpRequested);
            conditionPanel.ResumeLayout(false);
            conditionPanel.PerformLayout();
            legendLabelPanel.ResumeLayout(false);
            legendLabelPanel.PerformLayout();
            mapLabelPanel.ResumeLayout(false);
            symbolPanel.ResumeLayout(false);
            symbolPanel.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Routes F1 help to the same handler as the caption bar's help button.
        /// </summary>
        private void ThemingDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.captionBar_HelpButtonClick(sender, hlpevent);
        }

        /// <summary>
        /// The caption bar's check enables its panel. CopyRuleSymbolizations reads the same check
        /// to decide whether style instances are copied.
        /// </summary>
        private void StyleCheckedChanged(object sender, EventArgs e)
        {
            symbolPanel.Enabled = styleCaptionBar.Checked;
            SettingsChanged = true;
        }

        /// <summary>
        /// Legend labels are written by SetScalarRule and SetRangeRule only while this bar is
        /// checked.
        /// </summary>
        private void LegendLabelCheckedChanged(object sender, EventArgs e)
        {
            legendLabelPanel.Enabled = legendLabelCaptionBar.Checked;
            SettingsChanged = true;
        }

        /// <summary>
        /// Feature label instances from labelRule are added to generated rules only while this bar
        /// is checked.
        /// </summary>
        private void featureLabelCaptionBar_CheckedChanged(object sender, EventArgs e)
        {
            mapLabelPanel.Enabled = featureLabelCaptionBar.Checked;
            SettingsChanged = true;
        }

        /// <summary>
        /// Parses the count as an integer in the current culture. Only while the user types in the
        /// box is it capped at the number of unique values in range; for example, typing 8 with 3
        /// uniques gives 3. Text that does not parse leaves numRules unchanged, and the last line
        /// writes it back. Zero or a negative count leaves one rule in tempFts and disables OK
        /// through SettingsChanged.
        /// </summary>
        private void numberRulesTextBox_TextChanged(object sender, EventArgs e)
        {
            double ruleCount;
            // Parsed into a double and then cast, so the cap comparison and the cast share one
            // value.
            if (double.TryParse(numberRulesTextBox.Text, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.CurrentInfo, out ruleCount))
            {
                // Counts set from code, such as the unique count, are not capped here.
                if (numberRulesTextBox.Focused)
                {
                    double numUniques = this.NumberOfUniquesInRange();
                    if (ruleCount > numUniques)
                    {
                        ruleCount = numUniques;
                    }
                }
                // Saved before overwriting so distributionComboBox_SelectedIndexChanged can
                // restore a count.
                this.previousNumRules = numRules;
                this.numRules = (int)ruleCount;

                // The first time tempFts has exactly one rule, a second rule is cloned and the two
                // get different colour values. Rule 0 must then hold at least one symbol instance.
                if (tempFts.CompositeRules.Count == 1)
                {
                    tempFts.CompositeRules.Add(tempFts.CompositeRules[0].Clone() as CompositeRule);
                    // tempInst2 belongs to the clone, so the colour written below differs only in
                    // rule 1.
                    SymbolInstance tempInst = (SymbolInstance)tempFts.CompositeRules[0].CompositeSymbolization.SymbolInstances[0];
                    SymbolInstance tempInst2 = (SymbolInstance)tempFts.CompositeRules[1].CompositeSymbolization.SymbolInstances[0];
                    // Retrieve the symbol definitions included by this selection
                    List<SimpleSymbolDefinition> symList = SymbolizationHelper.GetSymbolsUsedByInstance(this.context.UtilityContext, tempInst);
                    // For each override, the data type of every parameter with the same identifier
                    // in a symbol of the same name is appended. Overrides[i] is later treated as
                    // having type paramTypes[i], which matches when each override finds exactly
                    // one parameter.
                    List<DataType> paramTypes = new List<DataType>();
                    // Go through the symbol instance overrides
                    // When we find an override with a matching symbol name, we look at the parameter
                    // identifier, and attempt to determine its type
                    foreach (Override symOverride in tempInst.ParameterOverrides.Overrides)
                    {
                        // The symbol definitions come from SymbolizationHelper for the instance,
                        // using the utility context.
                        foreach (SimpleSymbolDefinition sym in symList)
                        {
                            if (sym.Name == symOverride.SymbolName)
                            {
                                foreach (Parameter param in sym.ParameterDefinition.Parameters)
                                {
                                    if (param.Identifier == symOverride.ParameterIdentifier)
                                    {
                                        paramTypes.Add(param.DataType);
                                    }
                                }
                            }
                        }
                    }
                    // Only the first override that qualifies is changed: a LineColor in a line or
                    // unspecified context, or a FillColor in a polygon context. It gets entry 12
                    // of ColorComboBox.colors in rule 0 and entry 14 in rule 1.
                    for (int i = 0; i < paramTypes.Count; i++)
                    {
                        // Type Unknown, but it's a DrawSymbol; assume color and modify
                        if ((tempInst.GeometryContext == GeometryContextType.Unspecified || tempInst.GeometryContext == GeometryContextType.Line) && paramTypes[i] == DataType.LineColor)
                        {
                            // Both instances share the same override order because rule 1 was
                            // cloned from rule 0 just above.
                            tempInst.ParameterOverrides.Overrides[i].ParameterValue = Conversion.ColorToString(ColorComboBox.colors[12]);
                            tempInst2.ParameterOverrides.Overrides[i].ParameterValue = Conversion.ColorToString(ColorComboBox.colors[14]);
                            // If there's more than one that meets this condition, which one do we
                            //'guess' corresponds to the color, anyway? Break out of the loop;
                            // only change the first one
                            break;
                        }
                        else if (tempInst.GeometryContext == GeometryContextType.Polygon && paramTypes[i] == DataType.FillColor)
                        {
                            tempInst.ParameterOverrides.Overrides[i].ParameterValue = Conversion.ColorToString(ColorComboBox.colors[12]);
                            tempInst2.ParameterOverrides.Overrides[i].ParameterValue = Conversion.ColorToString(ColorComboBox.colors[14]);
                            break;
                        }
                    }
                }

                // Marks that a refresh was requested after the rule set changed.
                m_bIdleRequested = true;

                // Removing at index 1 keeps rule 0 and the last rule. For example, five rules cut
                // to three leave the original rules 0, 3 and 4.
                while (tempFts.CompositeRules.Count > numRules && tempFts.CompositeRules.Count > 1)
                {
                    tempFts.CompositeRules.RemoveAt(1);
                }
                // New clones of rule 0 are inserted at index 1, so the last rule stays last. For
                // example, two rules grown to four become R0, copy, copy, R1.
                while (tempFts.CompositeRules.Count < numRules)
                {
                    CompositeRule tempRule = tempFts.CompositeRules[0].Clone() as CompositeRule;
                    tempFts.CompositeRules.Insert(1, tempRule); // generic copy for the rest		
                }

                // Every rule is then handed with the context and palettes to the interpolator,
                // which sets the per-rule values the preview shows.
                CompositeRuleInterpolator.InterpolateAllInstances(this.tempFts.CompositeRules, this.context, this.palettes);
            }
            // Writing the same text raises no TextChanged event. A capped or rejected value
            // changes the text and runs this handler once more with a valid count.
            numberRulesTextBox.Text = numRules.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
            // Places the caret at the end so typing continues after the rewrite.
            numberRulesTextBox.SelectionStart = numberRulesTextBox.Text.Length;
            numberRulesTextBox.SelectionLength = 0;
            SettingsChanged = true;
        }

        // is it a numerical property

        private bool IsNumericalProperty(FeatureProperty property)
        {
            // Seven numeric types, Decimal among them, count as numeric. DateTime, string and
            // other types do not, so they never take the range or equal-interval paths as numbers.
            return property.DataType == FeatureDataType.DataType_Byte
                || property.DataType == FeatureDataType.DataType_Decimal
                || property.DataType == FeatureDataType.DataType_Double
                || property.DataType == FeatureDataType.DataType_Int16
                || property.DataType == FeatureDataType.DataType_Int32
                || property.DataType == FeatureDataType.DataType_Int64
                || property.DataType == FeatureDataType.DataType_Single;
        }

        /// <summary>
        /// Counts cached distinct values inside the current range, inclusive at both ends. With no
        /// selection, or a type that is neither numeric nor string, the count is 0.
        /// </summary>
        private int NumberOfUniquesInRange()
        {
            int numUniques = 0;

            if (this.conditionComboBox.SelectedIndex >= 0)
            {

                // the selected property
                FeatureProperty property = (FeatureProperty)properties[this.conditionComboBox.SelectedIndex];

                if (this.IsNumericalProperty(property))
                {
                    // Numeric bounds come from the minValue and maxValue fields. Values 1, 2, 5, 9
                    // with bounds 2 and 5 count 2.
                    double[] values = (double[])propertyValues[this.conditionComboBox.SelectedIndex];

                    for (int i = 0; i < values.Length; ++i)
                        if (values[i] >= minValue && values[i] <= maxValue)
                            ++numUniques;
                }
                else if (property.DataType == FeatureDataType.DataType_String)
                {
                    // String bounds are read straight from the text boxes and compared ignoring
                    // case. For "apple", "Banana", "cherry" with bounds "b" and "c", only "Banana"
                    // counts, because "cherry" sorts after "c".
                    string minValue = minimumTextBox.Text;
                    string maxValue = maximumTextBox.Text;
                    string[] values = (string[])propertyValues[conditionComboBox.SelectedIndex];

                    // Reading propertyValues above may run a distinct query if the entry is still
                    // empty.
                    for (int i = 0; i < values.Length; ++i)
                        if (String.Compare(values[i], minValue, true) >= 0
                            && String.Compare(values[i], maxValue, true) <= 0)
                            ++numUniques;
                }
            }
            return numUniques;
        }

        /// <summary>
        /// Reads the two aggregate results from FdoHelper. On any exception it shows a message box
        /// and leaves both outputs at 0. The wait cursor is set for the duration of the query.
        /// </summary>
        private void ExecuteQueryMinMax(string alias, out double min, string alias2, out double max)
        {
            this.StartWaitCursor();

            min = 0;
            max = 0;

            try
            {
                FdoHelper helper = new FdoHelper(this.featureLayer);
                // The first returned element becomes min and the second becomes max.
                double[] values = helper.SelectAggregate(alias, alias2);
                min = values[0];
                max = values[1];
            }
            catch (System.Exception ex)
            {
                // The stack trace is shown as the message text, with the exception message as the
                // caption.
                MessageBox.Show(ex.StackTrace, ex.Message);
            }

            this.EndWaitCursor();
        }

        /// <summary>
        /// Never returns null. On failure it shows a message box and returns the list as it stands,
        /// possibly empty. The PropertyArrayCollection indexer then treats an empty result as
        /// nothing to cache.
        /// </summary>
        private IList<string> ExecuteQueryDistinct(string property)
        {
            List<string> list = new List<string>();

            this.StartWaitCursor();

            try
            {
                FdoHelper helper = new FdoHelper(this.featureLayer);
                // FdoHelper fills the supplied list in place.
                helper.SelectDistinct(property, list);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.StackTrace, ex.Message);
            }

            this.EndWaitCursor();

            return list;
        }

        /// <summary>
        /// Fetches the property's values into an ArrayList. Apply converts each entry to a double
        /// for the distribution methods, and on failure it gets the list as it stands after a
        /// message box.
        /// </summary>
        private ArrayList ExecuteQueryAll(string property)
        {
            ArrayList list = new ArrayList();

            this.StartWaitCursor();

            try
            {
                FdoHelper helper = new FdoHelper(this.featureLayer);
                // Each call builds a new FdoHelper on the current layer.
                helper.SelectAll(property, list);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.StackTrace, ex.Message);
            }

            this.EndWaitCursor();

            return list;
        }

        // Occurs when a new item in the condition combo box is selected
        private void conditionComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With no selection, OK is disabled and nothing else changes. Otherwise the range
            // boxes are filled for the new property, which fires their TextChanged handlers and
            // updates minValue and maxValue for numeric properties.
            if (conditionComboBox.SelectedIndex > -1)
            {
                // The tooltip repeats the selected name.
                tooltip.SetToolTip(conditionComboBox, conditionComboBox.SelectedItem.ToString());
                okButton.Enabled = numRules > 0 && conditionComboBox.SelectedIndex != -1;

                FeatureProperty property = (FeatureProperty)properties[conditionComboBox.SelectedIndex];

                // A DateTime property enters this branch, but its bounds are never cached here, so
                // the range boxes keep their previous text.
                if (IsNumericalProperty(property) || property.DataType == FeatureDataType.DataType_DateTime)
                {
                    // On the first visit the bounds come from the sorted distinct values, first
                    // and last, and are cached. Later visits use the cached values.
                    if (minValues[conditionComboBox.SelectedIndex] == null
                        || maxValues[conditionComboBox.SelectedIndex] == null)
                    {
                        if (IsNumericalProperty(property))
                        {
                            double[] values = (double[])propertyValues[conditionComboBox.SelectedIndex];
                            if (values.Length > 0)
                            {
                                // Writing the box text runs minimumTextBox_TextChanged, which
                                // parses it into minValue.
                                minimumTextBox.Text = values[0].ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                                minValues[conditionComboBox.SelectedIndex] = values[0];
                                maximumTextBox.Text = values[values.Length - 1].ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                                maxValues[conditionComboBox.SelectedIndex] = values[values.Length - 1];
                                // Re-enabling after a string or empty property resets
                                // previousNumRules to 5 and selects the first distribution.
                                if (!distributionComboBox.Enabled)
                                {
                                    distributionComboBox.Enabled = true;
                                    this.previousNumRules = 5;
                                    distributionComboBox.SelectedIndex = 0;
                                }
                            }
                            else
                            {
                                // A numeric property with no values clears both boxes and disables
                                // the distribution choice.
                                minimumTextBox.Text = "";
                                maximumTextBox.Text = "";
                                distributionComboBox.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // Cached bounds are formatted with ToString() in the current culture,
                        // which the TextChanged handlers parse back.
                        minimumTextBox.Text = ((double)minValues[conditionComboBox.SelectedIndex]).ToString();
                        maximumTextBox.Text = ((double)maxValues[conditionComboBox.SelectedIndex]).ToString();
                        if (!distributionComboBox.Enabled)
                        {
                            distributionComboBox.Enabled = true;
                            this.previousNumRules = 5;
                            distributionComboBox.SelectedIndex = 0;
                        }
                    }
                    m_bIdleRequested = true;
                }
                else if (property.DataType == FeatureDataType.DataType_String)
                {
                    // String properties use the alphabetically first and last values as default
                    // bounds.
                    string[] values = (string[])propertyValues[conditionComboBox.SelectedIndex];
                    if (values.Length > 0)
                    {
                        minimumTextBox.Text = values[0];
                        maximumTextBox.Text = values[values.Length - 1];
                    }
                    else
                    {
                        minimumTextBox.Text = "";
                        maximumTextBox.Text = "";
                    }
                    // Only the unique-values distribution applies to strings, because the other
                    // distributions convert every value to a number in Apply. The combo is locked
                    // to that entry.
                    distributionComboBox.SelectedIndex = distributionComboBox.Items.Count - 1;
                    distributionComboBox.Enabled = false;
                }
                // In unique-values mode the count depends on the new range, so a recount is queued
                // for Application_Idle.
                if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
                {
                    this.numUniquesChanged = true;
                    m_bIdleRequested = true;
                }
                SettingsChanged = true;
            }
            else
            {
                okButton.Enabled = false;
            }
        }

        // Occurs when text is changed in the minimum text box
        private void minimumTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Requires a selected property, since it indexes properties by SelectedIndex.
            FeatureProperty property = (FeatureProperty)properties[conditionComboBox.SelectedIndex];

            if (IsNumericalProperty(property))
            {
                    double minimum;
                    // Text that does not parse as a number in the current culture is replaced with
                    // the last good minValue. That raises this handler again with parseable text,
                    // so a box holding "1x" returns to "1".
                    if (double.TryParse(minimumTextBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out minimum))
                    {
                        this.minValue = minimum;
                    }
                    else
                    {
                        // For string properties nothing is parsed; the text itself is the bound.
                        this.minimumTextBox.Text = this.minValue.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                    }
            }
            // Queues an idle recount rather than counting on every keystroke.
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                this.numUniquesChanged = true;
                m_bIdleRequested = true;
            }
            SettingsChanged = true;
        }

        // Occurs when text is changed in the maximum text box
        private void maximumTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Mirrors minimumTextBox_TextChanged for the upper bound, using maxValue.
            FeatureProperty property = (FeatureProperty)properties[conditionComboBox.SelectedIndex];

            if (IsNumericalProperty(property))
            {
                double maximum;
                // Invalid text is replaced with the last good maxValue.
                if (double.TryParse(maximumTextBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out maximum))
                {
                    this.maxValue = maximum;
                }
                else
                {
                    this.maximumTextBox.Text = this.maxValue.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                }
            }
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                this.numUniquesChanged = true;
                m_bIdleRequested = true;
            }
            SettingsChanged = true;
        }

        // Occurs when a new entry is selected in the distribution combo box
        private void distributionComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Unique values set the count to the number of uniques in range and lock the rule box.
            // Any other distribution restores previousNumRules and unlocks it. Either path
            // rebuilds the legend format list.
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
            {
                // Writing the rule box runs numberRulesTextBox_TextChanged, which overwrites
                // previousNumRules. The value is saved here and put back below.
                int prevNumRules = this.previousNumRules;
                int numUniques = NumberOfUniquesInRange();
                numberRulesTextBox.Text = numUniques.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                numberRulesTextBox.Enabled = false;
                // previousNumRules is restored to what it was before the write above.
                this.previousNumRules = prevNumRules;
            }
            else
            {
                // Writing this text rebuilds tempFts to the restored count.
                numberRulesTextBox.Text = this.previousNumRules.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                numberRulesTextBox.Enabled = true;
            }
            // Format choices depend on whether the distribution gives scalar or range labels.
            InitializeLegendFormatList();

            SettingsChanged = true;
        }

        // Occurs when the edit button for the feature style is clicked
        private void editSymbolButton_Click(object sender, System.EventArgs e)
        {
            // The editor is given the working copies tempFts and labelRule, not the caller's
            // style, so its edits change only the previews and the rules Apply will copy.
            if (editor == null)
            {
                editor = new CompositeThemingEditor();
            }

            // SymbolizationType.Style selects the style side of the shared editor.
            this.editor.SetContents(this.context, this.featureLayer, this.tempFts, this.labelRule,
                                    SymbolizationType.Style, this.palettes);
            FormsUtilities.SetupDialog(editor);
        }

        // Occurs when the edit button for the label style is clicked
        private void editLabelButton_Click(object sender, System.EventArgs e)
        {
            // Same editor as editSymbolButton_Click, opened on the label side with
            // SymbolizationType.TextLabel.
            if (editor == null)
            {
                editor = new CompositeThemingEditor();
            }

            this.editor.SetContents(this.context, this.featureLayer, this.tempFts, this.labelRule,
                                    SymbolizationType.TextLabel, this.palettes);
            FormsUtilities.SetupDialog(editor);
        }

        // Occurs when the text in the legend label text box is changed
        private void legendNameTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Any legend text change marks the settings changed and refreshes the enabled state.
            SettingsChanged = true;
        }

        // Occurs when a new selection is made in the legend format combo box
        private void legendFormatComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The format index is read when Apply builds legend labels.
            SettingsChanged = true;
        }

        // Creates a new rule holding copies of the symbol instances of the rule at the given index
        // and, if feature labels are enabled, copies of the label symbol instances
        // i is the index of the rule to copy
        // returns the new rule
        private Rule CopyRuleSymbolizations(int i)
        {
            // The index must be below tempFts rule count. Style instances come from tempFts rule i
            // only when the style bar is checked. Label instances from labelRule are appended to
            // every rule when the feature label bar is checked. With both unchecked the rule has
            // no instances.
            CompositeRule newFeatRule = new CompositeRule();

            // Clones keep generated rules independent of the working copies.
            if (this.styleCaptionBar.Checked)
            {
                // Copy the style symbol instances into the new rule
                foreach (SymbolInstance symInst in this.tempFts.CompositeRules[i].CompositeSymbolization.SymbolInstances)
                {
                    newFeatRule.CompositeSymbolization.SymbolInstances.Add(symInst.Clone() as SymbolInstance);
                }
            }

            if (this.featureLabelCaptionBar.Checked)
            {
                // Copy the label symbol instances into the new rule
                foreach (SymbolInstance symInst in this.labelRule.CompositeSymbolization.SymbolInstances)
                {
                    newFeatRule.CompositeSymbolization.SymbolInstances.Add(symInst.Clone() as SymbolInstance);
                }
            }

            return newFeatRule;
        }

        // Creates a legend label that is a scalar value, such as in unique
        // value theming
        // val is the value, as a string
        // returns the legend label text
        private string CreateScalarLegendLabel(string val)
        {
            // Only format 0 yields text; any other index returns an empty label. With prefix
            // "Zone" and value "A" the result is "Zone A". An untouched prompt counts as no
            // prefix, giving " A".
            string legend = "";
            // The localized prompt text counts as an empty prefix, so the prompt never appears in
            // labels.
            string legendPrefix = this.legendNameTextBox.Text == LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt") ? "" : this.legendNameTextBox.Text;
            int legendFormat = this.legendFormatComboBox.SelectedIndex;
            if (legendFormat == 0)
            {
                legend = legendPrefix + " " + val;
            }
            return legend;
        }

        // Creates a legend label that is a range, such as in quantile and std deviation theming
        // min is the range minimum
        // max is the range maximum
        // returns the legend label text
        private string CreateRangeLegendLabel(double min, double max)
        {
            // Bounds use the current culture for display. With prefix "Pop" and bounds 10 and 20,
            // format 0 gives "Pop 10 to 20", format 1 "Pop 10 - 20" and format 2 "10 <= Pop < 20".
            // An index outside 0 to 2 returns an empty label.
            string legend = "";
            string legendPrefix = this.legendNameTextBox.Text == LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt") ? "" : this.legendNameTextBox.Text;
            int legendFormat = this.legendFormatComboBox.SelectedIndex;
            switch (legendFormat)
            {
                case 0:
                    legend = legendPrefix + " " + min.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) + " to " + max.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                    break;
                case 1:
                    legend = legendPrefix + " " + min.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) + " - " + max.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                    break;
                case 2:
                    // Format 2 places the prefix between the bounds, as in a half-open inequality.
                    legend = min.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) + " <= " + legendPrefix + " < " + max.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                    break;
            }
            return legend;
        }

        // Sets properties of the rule for the scalar case
        // rule is the rule to edit
        // val is the display value, as a string
        // isNumber is true of the value consists of numbers, false if it contains chars or other symbols
        private void SetScalarRule(Rule rule, string val, bool isNumber)
        {
            // The property name is wrapped in double quotes. Numbers go in as given; Apply passes
            // invariant text, so the decimal point is always "." whatever the locale.
            if (isNumber)
            {
                rule.Filter = "\"" + conditionComboBox.Text + "\" = " + val;
            }
            else
            {
                // Strings are single-quoted with embedded single quotes doubled, and null becomes
                // empty. For property "Road" and value O'Hara the filter is "Road" = 'O''Hara'.
                rule.Filter = "\"" + conditionComboBox.Text + "\" = '" + (val ?? string.Empty).Replace("'", "''") + "'";
            }

            // With the legend bar unchecked, LegendLabel keeps whatever the new rule already
            // holds.
            if (legendLabelCaptionBar.Checked)
            {
                rule.LegendLabel = CreateScalarLegendLabel(val);
            }
        }

        // Sets properties of the given rule for range-style cases
        // rule is the rule to edit
        // min is the range minimum
        // max is the range maximum
        // last is true if the range includes its maximum
        private void SetRangeRule(Rule rule, double min, double max, bool last)
        {
            // Ranges are half-open, min <= value < max, so a value equal to a shared break falls
            // in exactly one rule. Invariant formatting keeps the filter text the same on every
            // locale.
            rule.Filter = "\"" + conditionComboBox.Text + "\" >= " + min.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + " AND ";
            // Only the last range includes its maximum, so the top value is covered. For example:
            // "Pop" >= 10 AND "Pop" <= 20.
            if (last)
            {
                rule.Filter += "\"" + conditionComboBox.Text + "\" <= " + max.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            else
            {
                rule.Filter += "\"" + conditionComboBox.Text + "\" < " + max.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            }

            if (legendLabelCaptionBar.Checked)
            {
                rule.LegendLabel = CreateRangeLegendLabel(min, max);
            }
        }

        // Creates the undo command for removing the rule
        private void CreateRemoveCommand()
        {
            // Every remove command targets index 0. The composite command is opened on the first
            // call within an Apply, after that call's AddCommand.
            this.commandHandler.AddCommand(new FeatureTypeStyleEditor.RemoveRuleCommand(this.featureTypeStyle.CompositeRules, 0));
            if (!compositeCommand)
            {
                compositeCommand = true;
                this.commandHandler.StartCompositeCommand(LocalizedStringsS.GetString("ThemingDialog.ThemingApplied"));
            }
        }

        // Creates the undo command for inserting the rule
        private void CreateInsertCommand(Rule rule, int index)
        {
            // index is the insertion position in the caller's rule list, from startIndex plus the
            // rule's order.
            this.commandHandler.AddCommand(new FeatureTypeStyleEditor.InsertRuleCommand(this.featureTypeStyle.CompositeRules, index, rule));
            if (!compositeCommand)
            {
                compositeCommand = true;
                this.commandHandler.StartCompositeCommand(LocalizedStringsS.GetString("ThemingDialog.ThemingApplied"));
            }
        }

        // Applies the theming settings
        private void Apply()
        {
            // Resetting the flag lets the first command of this Apply open a new composite group.
            this.compositeCommand = false;
            // Remove all rules, enclose in a command
            // Only if we're replacing style
            if (replaceCheckBox.Checked)
            {
                // One remove command is added per existing rule. On the last pass a remove is
                // added only if the rule then at index 0 has a non-empty filter, so an unfiltered
                // rule can remain.
                int end = featureTypeStyle.CompositeRules.Count;
                for (int i = 0; i < end; i++)
                {
                    // Make sure we don't remove a footnote
                    if (i < end - 1 || featureTypeStyle.CompositeRules[0].Filter != string.Empty)
                    {
                        // The commands go to commandHandler, which owns their execution and undo.
                        CreateRemoveCommand();
                    }
                }
            }

            // Insert the new rules before a trailing rule without filter, if there is one
            int startIndex = 0;
            // If the last rule has an empty filter, new rules go before it. For example, with
            // three rules and an unfiltered last one, startIndex is 2 and the new rules push it to
            // the end.
            if (featureTypeStyle.CompositeRules.Count > 0 && featureTypeStyle.CompositeRules[featureTypeStyle.CompositeRules.Count - 1].Filter == string.Empty)
            {
                startIndex = featureTypeStyle.CompositeRules.Count - 1;
            }
            else
            {
                startIndex = featureTypeStyle.CompositeRules.Count;
            }

            // Add in the new rules
            FeatureProperty property = (FeatureProperty)properties[conditionComboBox.SelectedIndex];

            // Unique values give one scalar rule per cached value in range. j counts rules made
            // and picks the tempFts rule to copy, so tempFts must hold at least as many rules as
            // values in range, which the unique-mode count keeps.
            if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1) // unique values selected
            {
                if (IsNumericalProperty(property))
                {
                    // Numeric values use the same inclusive bounds as NumberOfUniquesInRange.
                    int j = 0;

                    double[] values = (double[])propertyValues[conditionComboBox.SelectedIndex];
                    for (int i = 0; i < values.Length; ++i)
                    {
                        if (values[i] >= this.minValue && values[i] <= this.maxValue)
                        {
                            Rule newRule = null;
                            newRule = CopyRuleSymbolizations(j);
                            // Invariant formatting keeps the filter value as, for example, 3.5
                            // rather than 3,5 on comma locales.
                            SetScalarRule(newRule, values[i].ToString(System.Globalization.NumberFormatInfo.InvariantInfo), true);
                            this.CreateInsertCommand(newRule, startIndex + j);
                            ++j;
                        }
                    }
                }
                else if (property.DataType == FeatureDataType.DataType_String)
                {
                    // String values come from the cached sorted array and are compared against the
                    // box text.
                    string[] values = (string[])propertyValues[conditionComboBox.SelectedIndex];
                    int j = 0;

                    for (int i = 0; i < values.Length; ++i)
                    {
                        // This comparison ignores case, as NumberOfUniquesInRange does, so both
                        // count the same values for the same range.
                        if (string.Compare(values[i], this.minimumTextBox.Text, true) >= 0
                            && string.Compare(values[i], this.maximumTextBox.Text, true) <= 0)
                        {
                            Rule newRule = null;
                            newRule = CopyRuleSymbolizations(j);
                            SetScalarRule(newRule, values[i], false);
                            this.CreateInsertCommand(newRule, startIndex + j);
                            ++j;
                        }
                    }
                }
            }
            else
            {
                ArrayList values = this.ExecuteQueryAll((string)this.conditionComboBox.SelectedItem);
                double[] dVals = new double[values.Count];
                for (int i = 0; i < values.Count; ++i)
                {
                    double val;
                    // Null entries count as 0 in the distribution.
                    if (values[i] == null)
                    {
                        val = 0;
                    }
                    else
                    {
                        // A value that cannot convert throws here.
                        val = Convert.ToDouble(values[i]);
                    }
                    dVals[i] = val;
                }

                // Get the category boundaries for the selected distribution
                int numBreaks = numRules + 1;
                // numRules rules need numRules + 1 boundaries. For example, 4 rules need 5 breaks.
                double[] breaks = new double[numBreaks];
                switch (distributionComboBox.SelectedIndex)
                {
                    case 0: // Equal interval
                        {
                            // Equal interval: with bounds 0 and 100 and 4 rules the increment is
                            // 25, giving breaks 0, 25, 50, 75, 100.
                            double start = minValue;
                            double end = maxValue;
                            double increment = (end - start) / (numBreaks - 1);

                            for (int i = 0; i < numBreaks; ++i)
                            {
                                breaks[i] = start;
                                start += increment;
                            }
                        }
                        break;
                    case 1: // STD dev
                        // The last break is forced to maxValue so the final inclusive range ends
                        // at the user's maximum.
                        breaks = CreateSTDevCategories(dVals, minValue, maxValue, numBreaks - 1);
                        breaks[numBreaks - 1] = maxValue;
                        break;
                    case 2: // Quantile
                        // CreateQuantileCategories sorts dVals in place; Array.Sort does not copy.
                        breaks = CreateQuantileCategories(dVals, minValue, maxValue, numBreaks - 1);
                        breaks[numBreaks - 1] = maxValue;
                        break;
                    case 3: // Jenks
                        // Jenks receives numBreaks as its parts count, and its last entry is
                        // replaced by maxValue.
                        breaks = GetJenksCategories(dVals, numBreaks, minValue, maxValue);
                        breaks[numBreaks - 1] = maxValue;
                        break;
                }

                // Rule i takes its symbols from tempFts rule i and its range from breaks i and i +
                // 1.
                for (int i = 0; i < numRules; ++i)
                {
                    Rule newRule = CopyRuleSymbolizations(i);
                    // Only the final range is closed at the top.
                    if (i == numRules - 1)
                        SetRangeRule(newRule, breaks[i], breaks[i + 1], true);
                    else
                        SetRangeRule(newRule, breaks[i], breaks[i + 1], false);
                    this.CreateInsertCommand(newRule, startIndex + i);
                }
            }

            // Ends the group opened by the first command. If no command was added, nothing was
            // opened.
            if (this.compositeCommand)
            {
                commandHandler.EndCompositeCommand();
            }
        }

        // Occurs when the user clicks the OK button
        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Apply runs only when settingsChanged is true; the dialog closes either way.
            if (settingsChanged)
            {
                Apply();
            }
            Close();
        }

        // Occurs when the user clicks the cancel button
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Closes without touching the caller's style; the working copies are simply dropped.
            Close();
        }

        // Occurs when the user clicks the Reset button
        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            // Rebuilds the working copies from the caller's style and restores the default
            // choices. Requires at least one property, since it selects index 0.
            tempFts.ModelChanged -= new EventHandler(StyleOrLabelChanged);
            labelRule.ModelChanged -= new EventHandler(StyleOrLabelChanged);
            this.ProcessFeatureTypeStyle();

            replaceCheckBox.Checked = true;
            // Going through -1 makes the selection event fire even if index 0 was already
            // selected.
            conditionComboBox.SelectedIndex = -1;
            conditionComboBox.SelectedIndex = 0;
            FeatureProperty property = (FeatureProperty)properties[conditionComboBox.SelectedIndex];
            // Numeric properties return to the first distribution with five rules.
            if (IsNumericalProperty(property))
            {
                distributionComboBox.SelectedIndex = 0;
                numberRulesTextBox.Text = "5";
            }
            // Called directly so tempFts is rebuilt even when the text did not change.
            numberRulesTextBox_TextChanged(this, null);
            legendNameTextBox.Text = LocalizedStringsS.GetString("ThemingDialog.LegendLabelPrompt");
            legendFormatComboBox.SelectedIndex = 0;
            // restore the default check states of the sections
            styleCaptionBar.Checked = true;
            // Setting each caption bar's Checked raises its CheckedChanged handler, which enables
            // or disables the matching panel.
            featureLabelCaptionBar.Checked = false;
            legendLabelCaptionBar.Checked = true;
        }

        /// <summary>
        /// The cursor is set on the top-level window so it shows over the whole dialog during
        /// queries.
        /// </summary>
        private void StartWaitCursor()
        {
            this.TopLevelControl.Cursor = Cursors.WaitCursor;
        }

        private void EndWaitCursor()
        {
            this.TopLevelControl.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Runs whenever the message queue empties. It recounts only when flagged, so a burst of
        /// edits in the range boxes leads to one recount.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // The count is recomputed from the cached values and the current bounds.
            if (this.numUniquesChanged)
            {
                this.StartWaitCursor();

                int numUniques = NumberOfUniquesInRange();

                if (distributionComboBox.SelectedIndex == distributionComboBox.Items.Count - 1)
                {
                    // In unique-values mode, writing the count runs
                    // numberRulesTextBox_TextChanged, which rebuilds tempFts to match.
                    numberRulesTextBox.Text = numUniques.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                }

                this.numUniquesChanged = false;

                this.EndWaitCursor();
            }
        }

        /// <summary>
        /// Creates array of category boundaries for a 'Quantiles' distribution type. This
        /// method handles division inexactness by going the quotient as close to the max as possible
        /// but going slightly over when insufficient values remain to go into the last category.
        /// Additionally, after the ranges have been generated, this method will extend the first
        /// and last ranges, such that the minimum and maximum values will be included within
        /// some range, if they are not already.
        /// </summary>
        /// <param name="values">array of numbers, MUST BE SORTED</param>
        /// <param name="dataMin">the bounds for the data</param>
        /// <param name="dataMax"></param>
        /// <param name="numCats">number of categories desired</param>
        /// <returns>boundaries - array of boundary values between categories, inclusive of min and max</returns>
        public double[] CreateQuantileCategories(double[] values, double dataMin, double dataMax, int numCats)
        {
            // explicity sort values to guarantee sorted order
            Array.Sort(values);

            // Needs at least one value and a positive numCats. The sort above reorders the
            // caller's array in place.
            int numVals = values.Length;
            // Math.Round rounds halves to even. With 10 values and 4 categories, 2.5 becomes 2;
            // with 11 and 4, 2.75 becomes 3, then drops to 2 because 3 * 4 > 11.
            int itemsPerCat = (int)Math.Round((double)numVals / (double)numCats);

            // if too many items per category, subtract one from the value

            if (itemsPerCat * numCats > numVals) // "<=" only handles supraexact cases (double)numVals/numCats % 0.5 = 0
                itemsPerCat--; // "fudge" for division inexactness

            // numEqual categories take itemsPerCat values and numDiff categories take
            // itemsPerCat + 1 values, so together they hold every value when itemsPerCat * numCats <=
            // numVals.
            int numEqual = numCats - (numVals - itemsPerCat * numCats);
            // With 10 values in 4 categories, numEqual = 4 - (10 - 8) = 2 and numDiff = 2, so the
            // sizes are 2, 2, 3, 3. With 11 values they are one of 2 and three of 3.
            int numDiff = numCats - numEqual;

            // + ~0.01% as a bit of insurance to make sure the maximum value will be included
            double overMinMax = (0.0001) * (values[numVals - 1] - values[0]);

            // allocate boundary array and populate ends
            // the maximum boundary included in the range defined will always be at least slightly greater
            // than the maximum data value
            double[] boundaries = new double[numCats + 1];
            // The ends extend by 0.01% of the data span, then are clamped to dataMin and dataMax.
            // For data 0 to 200 the ends become -0.02 and 200.02 before clamping.
            boundaries[0] = values[0] - overMinMax;
            if (boundaries[0] < dataMin)
                boundaries[0] = dataMin;
            // Apply replaces this end with maxValue.
            boundaries[numCats] = values[numVals - 1] + overMinMax;
            if (boundaries[numCats] > dataMax)
                boundaries[numCats] = dataMax;

            // pos tracks the index of the last value in the current category, starting before the
            // array.
            int pos = -1;
            for (int i = 1; i < numCats; i++)
            {
                // While numDiff is larger than numEqual the larger size is used; after that the
                // loop alternates, which spreads the larger categories instead of grouping them at
                // one end.
                bool hasMore = (numDiff > numEqual);
                // For 10 values in 4 categories, pos goes 1, 4, 6 with sizes 2, 3, 2, so the
                // categories hold indices 0-1, 2-4, 5-6 and 7-9.
                pos += (hasMore ? (itemsPerCat + 1) : itemsPerCat);
                // Each inner break is the midpoint between the last value of one category and the
                // first of the next.
                boundaries[i] = .5 * (values[pos] + values[pos + 1]);

                if (hasMore)
                    numDiff--;
                else
                    numEqual--;
            }

            return boundaries;
        }


        /// <summary>
        /// Creates an array of boundary values for a standard deviation distribution. Numbers are averaged and
        /// standard deviation is computed. After determining whether there are an odd or even number of categories,
        /// item is added above and below the mean at increments equal to deviation. Hence the mean is always
        /// the limit in an odd numbered scheme, or the central value in an even scheme. The value of the method
        /// is that the range on either side of the mean can be expressed in units of standard deviation.
        /// This code calls for double data type as a parameter so boundaries need not necessarily be integers. It is left
        /// up to the client code to determine whether the data type is appropriate.
        /// </summary>
        /// <param name="values">array of numbers - need not be sorted</param>
        /// <param name="numCats">number of categories desired, must have positive value</param>
        /// <returns>array of boundary values</returns>
        public double[] CreateSTDevCategories(double[] values, double dataMin, double dataMax, int numCats)
        {
            // Uses the population standard deviation, dividing by n. contMin and contMax are
            // widened by 0.01% of the span and later replaced by dataMin and dataMax unless those
            // are infinite. Apply passes finite bounds, so the clamp uses them.
            double contMin = double.MaxValue;
            double contMax = double.MinValue;
            double sum = 0.0;
            foreach (double ex in values)
            {
                double val = (double)ex;
                if (val > contMax)
                    contMax = val;
                if (val < contMin)
                    contMin = val;
                sum += val;
            }

            // Modification for 603987
            double overMinMax = (0.0001) * (contMax - contMin);

            // The margin only matters when a bound passed in is infinite.
            contMin -= overMinMax;
            contMax += overMinMax;
            double numValues = values.Length;
            // For values 2, 4, 4, 4, 5, 5, 7, 9 the mean is 5 and the deviation is 2.
            double mean = sum / numValues;
            sum = 0.0;
            foreach (double ex in values)
            {
                double val = (double)ex;
                sum += (val - mean) * (val - mean);
            }
            // Dividing by the count gives the population deviation, not the sample deviation.
            double stDev = Math.Sqrt(sum / numValues);

            double[] boundaries = new double[numCats + 1];

            int pivotIndex;
            int maxUpDev;
            // With an even count the mean is a break. With 4 categories and the data above, the
            // breaks are 1, 3, 5, 7, 9.
            if (numCats % 2 == 0)
            {
                // in even numbered schemes, boundary is put in location numCats/2
                // through integer floor operation, and the mean is the max possible deviation, so to speak
                pivotIndex = numCats / 2;
                maxUpDev = pivotIndex;
                boundaries[pivotIndex] = mean;
            }
            else
            {
                // With an odd count the mean sits at the centre of the middle category. With 3
                // categories the breaks are 2, 4, 6, 8.
                pivotIndex = (numCats - 1) / 2;
                maxUpDev = pivotIndex + 1;
                boundaries[pivotIndex] = mean - .5 * stDev;
                boundaries[maxUpDev] = mean + .5 * stDev;
            }

            // Breaks below the pivot step down one deviation each.
            for (int i = pivotIndex - 1; i >= 0; i--)
                boundaries[i] = boundaries[i + 1] - stDev;

            // Starting at maxUpDev recomputes that entry to the same value, then steps up one
            // deviation per break.
            for (int i = maxUpDev; i <= numCats; i++)
                boundaries[i] = boundaries[i - 1] + stDev;

            // clip the boundaries to the min/max within the final list.
            // this is necessary because if extra ranges are computed outside the
            // bounds of the graph, an extra symbol will be rendered when only
            // numCats symbols are desired.
            if (dataMin != double.NegativeInfinity)
            {
                // Finite bounds from the caller replace the widened data extent.
                contMin = dataMin;
            }
            if (dataMax != double.PositiveInfinity)
            {
                contMax = dataMax;
            }
            // Breaks are clamped to the bounds, so several may collapse onto the same value at
            // either end.
            for (int i = 0; i <= numCats; i++)
            {
                if (boundaries[i] < contMin) // changed from code 1-4-06
                    boundaries[i] = contMin;
                else if (boundaries[i] > contMax)
                    boundaries[i] = contMax;
            }

            return boundaries;

        }

        /// <summary>
        /// Based on 'Universal Model for Determining the Number
        /// of Desired Distribution Groups'.
        /// Henceforth, referred to as the Excel algorithm
        /// </summary>
        /// <param name="inputData">sorted input data</param>
        /// <param name="numPartsRequested"> desired number of groups</param>
        /// <param name="dataMin"> minimum bound for data</param>
        /// <param name="dataMax"> maximum bound for data</param>
        /// <returns>category bounds for ranges</returns>
        private double[] GetJenksCategories(double[] inputData, int numPartsRequested, double dataMin, double dataMax)
        {
            // A dynamic-programming form of Jenks natural breaks. v_matrix[m,l] holds the least
            // within-class sum of squared deviations for the first m values in l classes, and
            // k_matrix[m,l] holds the 1-based start of the last class in that best split. Breaks
            // are then read back from the last value.
            ArrayList breaks = new ArrayList();
            int k = 0;
            int l = 0;
            int lastIndex = 0;
            // Sorting in place reorders the caller's array.
            Array.Sort(inputData);
            int theSize = inputData.Length;
            ArrayList newList = new ArrayList();
            // newList is a 1-based copy: index 0 holds a placeholder that is never read, so
            // newList[i] is inputData[i - 1].
            newList.Add((float)0.00);
            newList.AddRange(inputData);

            // these only need the indices so they'll be integer
            int[,] k_matrix = new int[theSize + 1, numPartsRequested + 1];
            // Row and column 0 are unused, so indices follow the 1-based counts.
            double[,] v_matrix = new double[theSize + 1, numPartsRequested + 1];

            // Costs for two or more values start at MaxValue, so any real cost replaces them. A
            // single value always starts its class at 1.
            for (k = 1; k <= numPartsRequested; k++)
            {
                k_matrix[1, k] = 1;
                for (l = 2; l <= theSize; l++)
                    v_matrix[l, k] = double.MaxValue;
            }

            ArrayList kmatrix = new ArrayList();
            // kmatrix is 1-based like the matrices; entries not reached by the back-trace below
            // stay -1.
            kmatrix.Add((int)-2);
            for (k = 1; k <= numPartsRequested; k++)
                kmatrix.Add((int)-1);

            // For each prefix length m, the last class is grown backward from value m to value 1.
            for (int m = 2; m <= theSize; m++)
            {
                double s1 = 0.0;
                double s2 = 0.0;
                double w = 0.0;
                int q = 0;
                for (int i3 = 1; i3 <= m; i3++)
                {
                    // i4 is the 1-based start of the candidate last class i4..m.
                    int i4 = m - i3 + 1;
                    double val1 = (double)newList[i4];

                    s2 += (double)(val1 * val1);
                    s1 += val1;
                    q++;
                    // w is the within-class squared deviation of values i4..m. For 3 and 2: s1 =
                    // 5, s2 = 13, q = 2, so w = 13 - 25/2 = 0.5.
                    w = s2 - (s1 * s1) / q;
                    int k3 = i4 - 1;
                    // A split needs at least one value before the last class.
                    if (k3 > 0)
                    {
                        for (l = 2; l <= numPartsRequested; l++)
                        {
                            // Ties also take the newer candidate, because the comparison is >=.
                            double val = w + v_matrix[k3, l - 1];
                            if (v_matrix[m, l] >= val)
                            {
                                k_matrix[m, l] = i4;
                                v_matrix[m, l] = val;
                            }
                        }
                    }
                }
                // One class always starts at value 1 and costs the full w.
                k_matrix[m, 1] = 1;
                v_matrix[m, 1] = w;
            }

            // load K MATRIX VALUES INTO 4 to K COLUMN OF SPREADSHEET
            // reverse the classification sheet indices when
            // writing to the K array so they are in the correct order
            lastIndex = theSize;
            // Walking back from the full data, each class's start is stored and the walk moves to
            // the end of the class before it. Once lastIndex leaves 0..theSize, the remaining
            // entries stay -1.
            for (l = numPartsRequested; l >= 1; l--)
            {
                // After the first class, lastIndex becomes k_matrix[0,l] - 1 = -1, which stops the
                // walk.
                if ((lastIndex >= 0) && (lastIndex <= theSize))
                {
                    kmatrix[l] = k_matrix[lastIndex, l];
                    lastIndex = k_matrix[lastIndex, l] - 1;
                }
            }

            //uniqueBreaks -- don't want to pick the same value twice
            // in the case of a 0-length /zero-width category
            ArrayList uniqueBreaks = new ArrayList();
            // Index 0 stands for the first class. Each later class start becomes a 0-based index,
            // kept only if it exceeds the last one kept.
            uniqueBreaks.Add((int)0);
            for (k = 2; k <= numPartsRequested; k++)
            {
                // A 1-based start s becomes s - 1, the 0-based index of that class's first value.
                int transformedIndex = (int)kmatrix[k] - 1;
                if (transformedIndex > (int)(uniqueBreaks[uniqueBreaks.Count - 1]))
                {
                    uniqueBreaks.Add(transformedIndex);
                }
            }

            // 'correct' the indices if -- 
            // they are duplicates, none
            // or if the two values are equal,
            // thus not valid for
            // use as actual boundaries in the final stage
            FixGroups(inputData, uniqueBreaks);

            double aval = (double)0.0;
            int sis = 0;
            int cnt = uniqueBreaks.Count;
            // Each kept index i after the first gives the value at i - 1, the top of the class
            // below. For data 1, 2, 3, 10, 11, 12 in two parts the second class starts at index 3,
            // giving break 3.
            for (k = 1; k < cnt; k++)
            {
                // sis is the 0-based position of the lower class's last value.
                sis = (int)(uniqueBreaks[k]) - 1;
                aval = (double)inputData[sis];
                breaks.Add(aval);
            }
            // add in the final classification, which will be
            // the maximum value (should by definition be an exclusive
            // boundary)
            sis = theSize - 1;
            // The final entry is the largest data value cast to int. Apply replaces this entry
            // with maxValue.
            aval = (int)(inputData[sis]);
            breaks.Add(aval);


            int s = breaks.Count;
            int n = inputData.Length;
            // The lowest value is put first when it is not already, so the example yields 1, 3,
            // 12.
            if (s > 0 && n > 0 && !DoublesEqual((double)breaks[0], (double)inputData[0]))
            {
                breaks.Insert(0, (double)(inputData[0]));
            }
            return (double[])breaks.ToArray(typeof(double));
        }

        /// <summary>
        /// Absolute tolerance of 1e-12. For example, 0.1 + 0.2 and 0.3 differ by about 5.5e-17 and
        /// count as equal.
        /// </summary>
        private bool DoublesEqual(double d1, double d2)
        {
            double diff = Math.Abs(d2 - d1);
            return diff < 1.0e-12;
        }

        // this is considered "required" resulting from the 
        // idiosynchrasies of the Excel Algorithm
        // we are modifying our list such that we get
        // the correct number of break values that are unique
        // and also don't have two values in the data set
        // that are identical. It compares the item in the data set
        // with the item following it in the data set.
        private bool FixGroups(double[] data, ArrayList indices)
        {
            // Both steps always run. Duplicates are removed first so the value check compares
            // distinct indices, and the result is true if either step changed the list.
            bool dupes = FixDuplicateIndices(indices);
            bool equalsSeq = FixIndicesByValue(data, indices);
            return dupes || equalsSeq;
        }

        // simple step that eliminates any indices that are 
        // the same in succession. Function returns true if 
        // the array was modified. It doesn't make sense to
        // have two indices identical, although any number of
        // data values can fit into one category (common in the case
        // of small data sets).
        private bool FixDuplicateIndices(ArrayList indices)
        {
            // Drops only adjacent repeats, so [0, 3, 3, 5] becomes [0, 3, 5]. The list is replaced
            // in place only when something was dropped.
            if (indices.Count <= 1)
                return false;

            ArrayList newList = new ArrayList();
            newList.Add(indices[0]);
            for (int i = 1; i < indices.Count; i++)
            {
                // Indices are compared as boxed ints, so the list must hold ints.
                if ((int)indices[i] != (int)indices[i - 1])
                {
                    newList.Add(indices[i]);
                }
            }

            // A shorter new list means at least one repeat was removed.
            bool changed = !(newList.Count == indices.Count);

            if (changed)
            {
                indices.Clear();
                indices.AddRange(newList);
            }

            return changed;
        }

        // simple step that eliminates a given index if the
        // value in the data set at that index is the same
        // as the value in the data set at the _previous_ index.
        // Function returns true if the array was modified.
        // This addresses the need to pick distinct breaking values
        // between categories.
        private bool FixIndicesByValue(double[] data, ArrayList indices)
        {
            // Each index is kept only if its data value differs from the value at the index just
            // before it in the original list, not the last one kept. For data 1, 1, 1, 4 with
            // indices [0, 1, 2, 3] the result is [0, 3].
            if (indices.Count <= 1)
                return false;

            ArrayList newList = new ArrayList();
            newList.Add(indices[0]);
            for (int i = 1; i < indices.Count; i++)
            {
                // Every index must be a valid position in data.
                if (!DoublesEqual((double)data[(int)indices[i]],
                                (double)data[(int)indices[i - 1]]))
                {
                    newList.Add(indices[i]);
                }
            }

            bool changed = !(newList.Count == indices.Count);

            if (changed)
            {
                indices.Clear();
                indices.AddRange(newList);
            }

            return changed;
        }
    }
}
