/*
 * Edits the text label style of a themed range by keeping two text symbols, the range's first and
 * last, in step with one panel of controls. Layer fills the feature-property and alignment combos
 * and has to be set before FirstSymbol, which loads most controls from the first symbol;
 * FirstSymbol in turn has to come before LastSymbol, which loads only the per-end size, colours
 * and rotation. FeatureTypeStyle enables the controls that apply to point-as-text, line or other
 * styles. Event handlers write each edit back into the symbols: font, size context, units,
 * bold/italic/underline, text, alignment and background style go to both symbols, while colours,
 * and size and rotation while they stay constant numbers, can differ between the two ends. The
 * shared reactToChanges flag is cleared whenever the code itself sets controls, so most handlers
 * neither write those values back nor reopen the expression dialog.
 */
namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using Autodesk.Gis.ObjectModels.LayerDefinition;
    using HorizontalAlignment = Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment;
    using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;

    /// <summary>
    /// Hidden from the designer toolbox; the control works only after its Layer, FirstSymbol and
    /// LastSymbol setters have run, because the handlers write straight into the layer's symbols.
    /// </summary>
    [ToolboxItem(false)]
    public class ThemeTextSymbolEditor : UserControl
    {
        private StudioCaptionBar styleCaptionBar;
        private Label rotationLabel;
        private ColorComboBox textColorComboBox;
        private IContainer components;
        private Label expressionLabel;
        private Label fontLabel;
        private Label textColorLabel;
        private Label sizeLabel;
        private Label formatLabel;
        private ComboBox fontComboBox;
        private SizeComboBox sizeComboBox;
        private ToolBar formatToolBar;
        private ToolBarButton boldButton;
        private ToolBarButton italicButton;
        private ToolBarButton underlinedButton;
        private ImageList imageList;
        private Label horizontalLabel;
        private Label backgroundColorLabel;
        private GroupBox horizontalLine1;
        private Label verticalLabel;
        private Label backgroundStyleLabel;
        private GroupBox horizontalLine2;
        private ComboBox backgroundStyleComboBox;
        private Autodesk.Gis.Forms.DividerComboBox horizontalComboBox;
        private Autodesk.Gis.Forms.DividerComboBox verticalComboBox;
        private ColorComboBox backgroundColorComboBox;
        private Label toLabel;
        private Label fromLabel;
        private ImageList imageList5x10;
        private ImageList imageList20x12;
        /// <summary>
        /// The "last" size, colour and rotation combos edit lastSymbol; their unprefixed twins edit
        /// firstSymbol.
        /// </summary>
        private SizeComboBox lastSizeComboBox;
        private ColorComboBox lastTextColorComboBox;
        private ColorComboBox lastBackgroundColorComboBox;
        private Label sizeArrowLabel;
        private Label textColorArrowLabel;
        private Label backgroundColorArrowLabel;
        private Label rotationArrowLabel;
        private ComboBox contextComboBox;
        private Label contextLabel;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitsComboBox;
        private Label unitsLabel;
        private RotationComboBox rotationComboBox;
        private RotationComboBox lastRotationComboBox;
        /// <summary>
        /// Cleared while the code sets controls itself, so the Changed handlers skip writing back;
        /// every path that clears it sets it back to true before returning.
        /// </summary>
        private bool reactToChanges = true;
        /// <summary>
        /// Created on first use by the ExpressionEditor property, shared by the text and both
        /// alignment combos, and disposed in Dispose.
        /// </summary>
        private Autodesk.Gis.UI.ExpressionEditor.ExpressionEditorUI expressionEditor;
        /// <summary>
        /// Holds feature property names, then the expression item, then a last slot that shows the
        /// current custom expression.
        /// </summary>
        private Autodesk.Gis.Forms.DividerComboBox comboBoxProperty;
        private Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition layer;
        /// <summary>
        /// The symbol edited by the unprefixed combos; also the source of the shared values that
        /// the handlers copy into lastSymbol.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.TextSymbol firstSymbol;
        private Autodesk.Gis.ObjectModels.LayerDefinition.TextSymbol lastSymbol;
        private RadioButton radioButtonAdvanced;
        private RadioButton radioButtonStandard;
        private ToolTip toolTip;
        /// <summary>
        /// Set in OnLoad to the nearest Form among the control's ancestors.
        /// </summary>
        private Control topParent;

        /// <summary>
        /// Builds the designer controls, registers localized display text for the enum values, then
        /// fills the fixed combos and the font list.
        /// </summary>
        public ThemeTextSymbolEditor()
        {
            this.InitializeComponent();

            //
            // Hide text in format tool bar
            this.formatToolBar.ButtonSize = Size.Empty;

            ////
            //// Localize the combo descriptions
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Ghosted, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Ghosted"));
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Opaque, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Opaque"));
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Transparent, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Transparent"));
            EnumLocalizer.SetDisplayValue(HorizontalAlignment.Center, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Center"));
            EnumLocalizer.SetDisplayValue(HorizontalAlignment.Left, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Left"));
            EnumLocalizer.SetDisplayValue(HorizontalAlignment.Right, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Right"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Baseline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Baseline"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Bottom, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Bottom"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Capline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Capline"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Halfline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Halfline"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Top, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Top"));
            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

            // The combo holds display strings only; backgroundStyleComboBox_SelectedIndexChanged
            // turns the chosen text back into a BackgroundStyle through
            // EnumLocalizer.GetEnumValue.
            this.backgroundStyleComboBox.Items.AddRange(new object[]{
				EnumLocalizer.GetDisplayValue(BackgroundStyle.Ghosted),
				EnumLocalizer.GetDisplayValue(BackgroundStyle.Opaque),
				EnumLocalizer.GetDisplayValue(BackgroundStyle.Transparent)
			});

            this.horizontalComboBox.Items.Clear();
            // Layout relied on by the alignment handlers: enum display values first, then the
            // expression item at Count-2, then a slot at Count-1 for the current custom
            // expression. With three enum values that is 5 items, so index 3 opens the editor and
            // index 4 holds the expression.
            this.horizontalComboBox.Items.AddRange(new object[]{
				EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
				EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
				EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right),
				LocalizedStrings.GetString("TextSymbolEditor.ComboExpressionItem"),
				"" 
			});


            this.verticalComboBox.Items.Clear();
            // Same layout with five enum values, so 7 items: 0 to 4 are fixed alignments, 5 opens
            // the expression editor and 6 holds the custom expression.
            this.verticalComboBox.Items.AddRange(new object[]{
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Top),
				LocalizedStrings.GetString("TextSymbolEditor.ComboExpressionItem"),
				"" 
			});


            // Item order matters: index 0 is MapUnits and index 1 DeviceUnits, which both
            // FirstSymbol and contextComboBox_SelectedIndexChanged assume.
            this.contextComboBox.Items.AddRange(new object[]{
				EnumLocalizer.GetDisplayValue(SizeContext.MapUnits), 
				EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)});

            //
            // Fonts list 
            FontFamily[] families = FontFamily.Families;
            // Copies the installed family names so that FirstSymbol can select by the FontName
            // string and the font handler can cast the selected item back to string.
            string[] fontNames = new string[families.Length];
            for (int i = 0; i < families.Length; i++)
            {
                fontNames[i] = families[i].Name;
            }
            this.fontComboBox.Items.AddRange(fontNames);
        }

        /// <summary>
        /// This is the object that is the parent of the FeatureTypeStyle. The object will provide
        /// the needed feature source id and name for fields previews.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            // Wires the layer into the size and rotation combos, rebuilds both alignment combos
            // with dividers, and, when the layer has a resource id, lists its feature properties
            // in comboBoxProperty. It has to run before FirstSymbol, which looks up the symbol
            // text among these items.
            set
            {
                this.layer = value;
                this.sizeComboBox.Layer = this.layer;
                this.lastSizeComboBox.Layer = this.layer;
                this.rotationComboBox.Layer = this.layer;
                this.lastRotationComboBox.Layer = this.layer;

                // Add the text style properties, with divider
                //      We need only the expression choice
                this.horizontalComboBox.Items.Clear();
                this.horizontalComboBox.Items.AddRange(new object[]{
				EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
				EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
				EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right),
				LocalizedStrings.GetString("TextSymbolEditor.ComboExpressionItem"),
				"" });
                // Divider under index 2, the last horizontal enum value, separating the fixed
                // alignments from the expression item.
                this.horizontalComboBox.AddDividerUnderIndex(2);

                this.verticalComboBox.Items.Clear();
                this.verticalComboBox.Items.AddRange(new object[]{
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
				EnumLocalizer.GetDisplayValue(VerticalAlignment.Top),
				LocalizedStrings.GetString("TextSymbolEditor.ComboExpressionItem"),
				"" });
                // Divider under index 4, the last vertical enum value.
                this.verticalComboBox.AddDividerUnderIndex(4);

                // Add the text properties
                this.comboBoxProperty.Items.Clear();
                // With an empty resource id comboBoxProperty stays empty, and FirstSymbol then
                // skips filling its custom slot because Count is 0.
                if (this.layer.ResourceId.Length > 0)
                {
                    FeatureSourceHelper fs = new FeatureSourceHelper(this.layer.ResourceId, this.layer.FeatureName);
                    // Properties of the listed data types, including the enum's default value, are
                    // left out of the text choices.
                    ICollection collection = fs.GetPropertiesExclusive(this.layer.FeatureName, new Feature.FeatureDataType[] { Feature.FeatureDataType.DataType_BLOB, Feature.FeatureDataType.DataType_Clob, Feature.FeatureDataType.DataType_Double, default(Feature.FeatureDataType) });

                    foreach (Feature.FeatureProperty property in collection)
                    {
                        // Names are listed without surrounding quotes;
                        // comboBoxProperty_SelectedIndexChanged adds double quotes when storing
                        // one as symbol text.
                        this.comboBoxProperty.Items.Add(StripQuotes(property.Name));
                    }

                    // The divider goes under the last property, before the two trailing items
                    // appended below, which gives the same last-two layout the handlers test with
                    // Count-3.
                    this.comboBoxProperty.AddDividerUnderIndex(this.comboBoxProperty.Items.Count - 1);

                    this.comboBoxProperty.Items.Add(LocalizedStrings.GetString("TextSymbolEditor.ComboExpressionItem"));
                    this.comboBoxProperty.Items.Add("");

                    FormsUtilities.SetComboBoxDropdownWidth(this.comboBoxProperty);
                }
            }
        }

        public FeatureTypeStyle FeatureTypeStyle
        {
            // Picks one of three control states. A point style shown as text gets alignment and
            // rotation but no placement choice; a line style gets placement and vertical alignment
            // only; any other style, or null, gets only rotation.
            set
            {
                PointTypeStyle pt = value as PointTypeStyle;

                if (pt != null && pt.DisplayAsText == true)
                {
                    this.radioButtonStandard.Enabled = false;
                    this.radioButtonAdvanced.Enabled = false;
                    this.horizontalLabel.Enabled = true;
                    this.verticalLabel.Enabled = true;
                    this.horizontalComboBox.Enabled = true;
                    this.verticalComboBox.Enabled = true;
                    this.rotationLabel.Enabled = true;
                    this.rotationComboBox.Enabled = true;
                    this.lastRotationComboBox.Enabled = true;
                }
                else if (value is LineTypeStyle)
                {
                    this.radioButtonStandard.Enabled = true;
                    this.radioButtonAdvanced.Enabled = true;
                    this.horizontalLabel.Enabled = false;
                    this.verticalLabel.Enabled = true;
                    this.horizontalComboBox.Enabled = false;
                    this.verticalComboBox.Enabled = true;
                    this.rotationLabel.Enabled = false;
                    this.rotationComboBox.Enabled = false;
                    this.lastRotationComboBox.Enabled = false;
                }
                else
                {
                    this.radioButtonStandard.Enabled = false;
                    this.radioButtonAdvanced.Enabled = false;
                    this.horizontalLabel.Enabled = false;
                    this.verticalLabel.Enabled = false;
                    this.horizontalComboBox.Enabled = false;
                    this.verticalComboBox.Enabled = false;
                    this.rotationLabel.Enabled = true;
                    this.rotationComboBox.Enabled = true;
                    this.lastRotationComboBox.Enabled = true;
                }
            }
        }

        public TextSymbol FirstSymbol
        {
            // Loads every shared control from the symbol with reactToChanges off, so the control
            // assignments do not write back. A missing AdvancedPlacement is created on the symbol
            // itself with ScaleLimit 0.5.
            set
            {
                this.reactToChanges = false;
                this.firstSymbol = value;

                if (this.firstSymbol.AdvancedPlacement == null)
                {
                    this.firstSymbol.AdvancedPlacement = new AdvancedPlacement();
                    this.firstSymbol.AdvancedPlacement.ScaleLimit = 0.5;
                }

                // A ScaleLimit of zero or less counts as standard placement and anything positive
                // as advanced; checking a radio here also runs
                // radioButtonPlacement_CheckedChanged, which is not gated by reactToChanges.
                if (this.firstSymbol.AdvancedPlacement.ScaleLimit <= 0)
                {
                    this.radioButtonStandard.Checked = true;
                }
                else
                {
                    this.radioButtonAdvanced.Checked = true;
                }

                // Plain property text is stored in double quotes, so stripping lets it match a
                // listed name, for example "NAME" becomes NAME. Text that matches no item, such as
                // an expression, is put into the last slot so that the selection can show it.
                string text = StripQuotes(this.firstSymbol.Text);
                if (this.comboBoxProperty.Items.Count > 0 && !this.comboBoxProperty.Items.Contains(text))
                {
                    this.comboBoxProperty.Items[this.comboBoxProperty.Items.Count - 1] = text;
                }

                this.comboBoxProperty.SelectedItem = text;

                this.fontComboBox.SelectedItem = this.firstSymbol.FontName;

                // Any context other than MapUnits selects index 1, DeviceUnits.
                this.contextComboBox.SelectedIndex = this.firstSymbol.SizeContext == SizeContext.MapUnits ? 0 : 1;
                this.unitsComboBox.SelectedItem = this.firstSymbol.Unit;
                // SizeY is a string, so it can hold a number or an expression; the units and size
                // handlers parse it with the invariant culture.
                this.sizeComboBox.Value = this.firstSymbol.SizeY;

                // Format flags are strings; only a case-insensitive "true" pushes a button, and
                // any other value leaves it up.
                this.boldButton.Pushed = String.Compare(this.firstSymbol.Bold, "true", true) == 0;
                this.italicButton.Pushed = String.Compare(this.firstSymbol.Italic, "true", true) == 0;
                this.underlinedButton.Pushed = String.Compare(this.firstSymbol.Underlined, "true", true) == 0;

                this.textColorComboBox.Color = Conversion.StringToColor(this.firstSymbol.ForegroundColor);

                // The combo holds localized display strings, so this selects by the display text.
                this.backgroundStyleComboBox.SelectedItem = EnumLocalizer.GetDisplayValue(this.firstSymbol.BackgroundStyle);

                // A Transparent background has no colour to choose, so the colour label and combo
                // are disabled for it.
                bool isBackgroundColorEnabled = this.firstSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                this.backgroundColorComboBox.Enabled = isBackgroundColorEnabled;
                this.backgroundColorLabel.Enabled = isBackgroundColorEnabled;
                this.backgroundColorComboBox.Color = Conversion.StringToColor(this.firstSymbol.BackgroundColor);

                //
                // If it the first symbol is using an expression the combo will have 1 more item.
                // We want to remove the last item because we don't know if the other symbols are using an expression.
                if (this.horizontalComboBox.Items.Count > Enum.GetValues(typeof(HorizontalAlignment)).Length + 2)
                {
                    this.horizontalComboBox.Items.RemoveAt(this.horizontalComboBox.Items.Count - 1);
                }
                // SetAlignmentSelection maps the stored quoted enum name or expression to a combo
                // item.
                SetAlignmentSelection(this.horizontalComboBox, this.firstSymbol.HorizontalAlignment, typeof(HorizontalAlignment));

                if (this.verticalComboBox.Items.Count > Enum.GetValues(typeof(VerticalAlignment)).Length + 2)
                {
                    this.verticalComboBox.Items.RemoveAt(this.verticalComboBox.Items.Count - 1);
                }
                SetAlignmentSelection(this.verticalComboBox, this.firstSymbol.VerticalAlignment, typeof(VerticalAlignment));

                this.rotationComboBox.Rotation = this.firstSymbol.Rotation;
                // Turned back on only after every control is loaded, so the selections made above
                // never reach the handlers.
                this.reactToChanges = true;
            }
        }

        public TextSymbol LastSymbol
        {
            set
            {
                // Loads only the four per-end values from the last symbol; the other controls keep
                // showing firstSymbol's values. It reads firstSymbol's background style, so
                // FirstSymbol has to be set first.
                this.reactToChanges = false;
                this.lastSymbol = value;
                this.lastSizeComboBox.Value = this.lastSymbol.SizeY;
                this.lastTextColorComboBox.Color = Conversion.StringToColor(this.lastSymbol.ForegroundColor);

                bool isBackgroundColorEnabled = this.firstSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                this.lastBackgroundColorComboBox.Enabled = isBackgroundColorEnabled;
                this.lastBackgroundColorComboBox.Color = Conversion.StringToColor(this.lastSymbol.BackgroundColor);

                this.lastRotationComboBox.Rotation = this.lastSymbol.Rotation;
                this.reactToChanges = true;
            }
        }

        /// <summary>
        /// Removes one pair of enclosing quotes when the string is longer than two characters, the
        /// first character is a single or double quote, and the next occurrence of that same quote
        /// is the last character. For example, 'Left' becomes Left, but 'a'b' stays unchanged
        /// because its second quote is at index 2, not 4; a bare pair of quotes is also left as it
        /// is. Input must be non-null.
        /// </summary>
        private string StripQuotes(string input)
        {
            if (input.Length > 2)
            {
                if (input.IndexOf("'") == 0 && input.IndexOf("'", 1) == input.Length - 1)
                {
                    input = input.Substring(1, input.Length - 2);
                }
                else if (input.IndexOf("\"") == 0 && input.IndexOf("\"", 1) == input.Length - 1)
                {
                    input = input.Substring(1, input.Length - 2);
                }

            }

            return input;
        }

        /// <summary>
        /// Creates the editor on first use from the layer's resource id and feature name, showing a
        /// wait cursor meanwhile, and limits results to text. It needs Layer to be set before the
        /// first access.
        /// </summary>
        private Autodesk.Gis.UI.ExpressionEditor.ExpressionEditorUI ExpressionEditor
        {
            get
            {
                if (this.expressionEditor == null)
                {
                    this.TopLevelControl.Cursor = Cursors.WaitCursor;

                    FeatureSourceHelper fs = new FeatureSourceHelper(this.layer.ResourceId, this.layer.FeatureName);
                    EvaluatorContextImp ec = new EvaluatorContextImp(fs, this.layer.FeatureName);
                    ec.UIOptions = Gis.UI.ExpressionEditor.OptionsInterfaceType.All;

                    //Strings Only!
                    ec.ExpectedResultType = Gis.UI.ExpressionEditor.ExpectedResultType.Text;
                    this.expressionEditor = new Autodesk.Gis.UI.ExpressionEditor.ExpressionEditorUI(ec);

                    this.TopLevelControl.Cursor = Cursors.Arrow;
                }

                return this.expressionEditor;
            }
        }

        /// <summary>
        /// Walks up the Parent chain until it reaches a Form and keeps that form in topParent.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Control parent = this;

            while (!(parent is System.Windows.Forms.Form))
            {
                parent = parent.Parent;
            }

            this.topParent = parent;
        }

        /// <summary>
        /// Also disposes the lazily made expression editor, which is not in the components
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.expressionEditor != null)
                {
                    this.expressionEditor.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeTextSymbolEditor));
            this.horizontalLabel = new System.Windows.Forms.Label();
            this.backgroundColorLabel = new System.Windows.Forms.Label();
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.rotationLabel = new System.Windows.Forms.Label();
            this.expressionLabel = new System.Windows.Forms.Label();
            this.fontLabel = new System.Windows.Forms.Label();
            this.textColorLabel = new System.Windows.Forms.Label();
            this.verticalLabel = new System.Windows.Forms.Label();
            this.imageList5x10 = new System.Windows.Forms.ImageList(this.components);
            this.sizeLabel = new System.Windows.Forms.Label();
            this.formatLabel = new System.Windows.Forms.Label();
            this.fontComboBox = new System.Windows.Forms.ComboBox();
            this.formatToolBar = new System.Windows.Forms.ToolBar();
            this.boldButton = new System.Windows.Forms.ToolBarButton();
            this.italicButton = new System.Windows.Forms.ToolBarButton();
            this.underlinedButton = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundStyleLabel = new System.Windows.Forms.Label();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.backgroundStyleComboBox = new System.Windows.Forms.ComboBox();
            this.toLabel = new System.Windows.Forms.Label();
            this.fromLabel = new System.Windows.Forms.Label();
            this.sizeArrowLabel = new System.Windows.Forms.Label();
            this.imageList20x12 = new System.Windows.Forms.ImageList(this.components);
            this.textColorArrowLabel = new System.Windows.Forms.Label();
            this.backgroundColorArrowLabel = new System.Windows.Forms.Label();
            this.rotationArrowLabel = new System.Windows.Forms.Label();
            this.contextComboBox = new System.Windows.Forms.ComboBox();
            this.contextLabel = new System.Windows.Forms.Label();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.comboBoxProperty = new Autodesk.Gis.Forms.DividerComboBox();
            this.unitsComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.horizontalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.verticalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.radioButtonAdvanced = new System.Windows.Forms.RadioButton();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lastBackgroundColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.lastTextColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.lastSizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
            this.styleCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.textColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.sizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
            this.backgroundColorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.rotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
            this.lastRotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
            this.SuspendLayout();
            // 
            // horizontalLabel
            // 
            resources.ApplyResources(this.horizontalLabel, "horizontalLabel");
            this.horizontalLabel.Name = "horizontalLabel";
            // 
            // backgroundColorLabel
            // 
            resources.ApplyResources(this.backgroundColorLabel, "backgroundColorLabel");
            this.backgroundColorLabel.Name = "backgroundColorLabel";
            // 
            // horizontalLine1
            // 
            resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.TabStop = false;
            // 
            // rotationLabel
            // 
            resources.ApplyResources(this.rotationLabel, "rotationLabel");
            this.rotationLabel.Name = "rotationLabel";
            // 
            // expressionLabel
            // 
            resources.ApplyResources(this.expressionLabel, "expressionLabel");
            this.expressionLabel.Name = "expressionLabel";
            // 
            // fontLabel
            // 
            resources.ApplyResources(this.fontLabel, "fontLabel");
            this.fontLabel.Name = "fontLabel";
            // 
            // textColorLabel
            // 
            resources.ApplyResources(this.textColorLabel, "textColorLabel");
            this.textColorLabel.Name = "textColorLabel";
            // 
            // verticalLabel
            // 
            resources.ApplyResources(this.verticalLabel, "verticalLabel");
            this.verticalLabel.Name = "verticalLabel";
            this.imageList5x10.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList5x10.ImageStream")));
            this.imageList5x10.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList5x10.Images.SetKeyName(0, "arrowPopup.gif");
            // 
            // sizeLabel
            // 
            resources.ApplyResources(this.sizeLabel, "sizeLabel");
            this.sizeLabel.Name = "sizeLabel";
            // 
            // formatLabel
            // 
            resources.ApplyResources(this.formatLabel, "formatLabel");
            this.formatLabel.Name = "formatLabel";
            // 
            // fontComboBox
            // 
            resources.ApplyResources(this.fontComboBox, "fontComboBox");
            this.fontComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontComboBox.Name = "fontComboBox";
            this.fontComboBox.SelectedIndexChanged += new System.EventHandler(this.fontComboBox_SelectedIndexChanged);
            // 
            // formatToolBar
            // 
            resources.ApplyResources(this.formatToolBar, "formatToolBar");
            this.formatToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.boldButton,
            this.italicButton,
            this.underlinedButton});
            this.formatToolBar.Divider = false;
            this.formatToolBar.ImageList = this.imageList;
            this.formatToolBar.Name = "formatToolBar";
            this.formatToolBar.TabStop = true;
            this.formatToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.formatToolBar_ButtonClick);
            // 
            // boldButton
            // 
            resources.ApplyResources(this.boldButton, "boldButton");
            this.boldButton.Name = "boldButton";
            this.boldButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // italicButton
            // 
            resources.ApplyResources(this.italicButton, "italicButton");
            this.italicButton.Name = "italicButton";
            this.italicButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // underlinedButton
            // 
            resources.ApplyResources(this.underlinedButton, "underlinedButton");
            this.underlinedButton.Name = "underlinedButton";
            this.underlinedButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            // 
            // backgroundStyleLabel
            // 
            resources.ApplyResources(this.backgroundStyleLabel, "backgroundStyleLabel");
            this.backgroundStyleLabel.Name = "backgroundStyleLabel";
            // 
            // horizontalLine2
            // 
            resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.TabStop = false;
            // 
            // backgroundStyleComboBox
            // 
            resources.ApplyResources(this.backgroundStyleComboBox, "backgroundStyleComboBox");
            this.backgroundStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backgroundStyleComboBox.Name = "backgroundStyleComboBox";
            this.backgroundStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundStyleComboBox_SelectedIndexChanged);
            // 
            // toLabel
            // 
            resources.ApplyResources(this.toLabel, "toLabel");
            this.toLabel.Name = "toLabel";
            // 
            // fromLabel
            // 
            resources.ApplyResources(this.fromLabel, "fromLabel");
            this.fromLabel.Name = "fromLabel";
            // 
            // sizeArrowLabel
            // 
            resources.ApplyResources(this.sizeArrowLabel, "sizeArrowLabel");
            this.sizeArrowLabel.ImageList = this.imageList20x12;
            this.sizeArrowLabel.Name = "sizeArrowLabel";
            this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
            this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20x12.Images.SetKeyName(0, "arrowrTheme.gif");
            // 
            // textColorArrowLabel
            // 
            resources.ApplyResources(this.textColorArrowLabel, "textColorArrowLabel");
            this.textColorArrowLabel.ImageList = this.imageList20x12;
            this.textColorArrowLabel.Name = "textColorArrowLabel";
            // 
            // backgroundColorArrowLabel
            // 
            resources.ApplyResources(this.backgroundColorArrowLabel, "backgroundColorArrowLabel");
            this.backgroundColorArrowLabel.ImageList = this.imageList20x12;
            this.backgroundColorArrowLabel.Name = "backgroundColorArrowLabel";
            // 
            // rotationArrowLabel
            // 
            resources.ApplyResources(this.rotationArrowLabel, "rotationArrowLabel");
            this.rotationArrowLabel.ImageList = this.imageList20x12;
            this.rotationArrowLabel.Name = "rotationArrowLabel";
            // 
            // contextComboBox
            // 
            resources.ApplyResources(this.contextComboBox, "contextComboBox");
            this.contextComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contextComboBox.Name = "contextComboBox";
            this.contextComboBox.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);
            // 
            // contextLabel
            // 
            resources.ApplyResources(this.contextLabel, "contextLabel");
            this.contextLabel.Name = "contextLabel";
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            // 
            // comboBoxProperty
            // 
            resources.ApplyResources(this.comboBoxProperty, "comboBoxProperty");
            this.comboBoxProperty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProperty.Name = "comboBoxProperty";
            this.comboBoxProperty.SelectedIndexChanged += new System.EventHandler(this.comboBoxProperty_SelectedIndexChanged);
            // 
            // unitsComboBox
            // 
            resources.ApplyResources(this.unitsComboBox, "unitsComboBox");
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Pixels;
            this.unitsComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitsComboBox.Tooltip = "";
            this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);
            // 
            // horizontalComboBox
            // 
            resources.ApplyResources(this.horizontalComboBox, "horizontalComboBox");
            this.horizontalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.horizontalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.horizontalComboBox.Name = "horizontalComboBox";
            this.horizontalComboBox.SelectedIndexChanged += new System.EventHandler(this.horizontalComboBox_SelectedIndexChanged);
            // 
            // verticalComboBox
            // 
            resources.ApplyResources(this.verticalComboBox, "verticalComboBox");
            this.verticalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.verticalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verticalComboBox.Name = "verticalComboBox";
            this.verticalComboBox.SelectedIndexChanged += new System.EventHandler(this.verticalComboBox_SelectedIndexChanged);
            // 
            // radioButtonAdvanced
            // 
            resources.ApplyResources(this.radioButtonAdvanced, "radioButtonAdvanced");
            this.radioButtonAdvanced.Checked = true;
            this.radioButtonAdvanced.Name = "radioButtonAdvanced";
            this.radioButtonAdvanced.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonAdvanced, resources.GetString("radioButtonAdvanced.ToolTip"));
            this.radioButtonAdvanced.UseVisualStyleBackColor = true;
            this.radioButtonAdvanced.CheckedChanged += new System.EventHandler(this.radioButtonPlacement_CheckedChanged);
            // 
            // radioButtonStandard
            // 
            resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.toolTip.SetToolTip(this.radioButtonStandard, resources.GetString("radioButtonStandard.ToolTip"));
            this.radioButtonStandard.UseVisualStyleBackColor = true;
            this.radioButtonStandard.CheckedChanged += new System.EventHandler(this.radioButtonPlacement_CheckedChanged);
            // 
            // lastBackgroundColorComboBox
            // 
            resources.ApplyResources(this.lastBackgroundColorComboBox, "lastBackgroundColorComboBox");
            this.lastBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.lastBackgroundColorComboBox.Name = "lastBackgroundColorComboBox";
            this.lastBackgroundColorComboBox.ShowDefault = false;
            this.lastBackgroundColorComboBox.ShowTransparent = false;
            this.lastBackgroundColorComboBox.Tooltip = "";
            this.lastBackgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastBackgroundColorComboBox_SelectedIndexChanged);
            // 
            // lastTextColorComboBox
            // 
            resources.ApplyResources(this.lastTextColorComboBox, "lastTextColorComboBox");
            this.lastTextColorComboBox.Color = System.Drawing.Color.Empty;
            this.lastTextColorComboBox.Name = "lastTextColorComboBox";
            this.lastTextColorComboBox.ShowDefault = false;
            this.lastTextColorComboBox.ShowTransparent = false;
            this.lastTextColorComboBox.Tooltip = "";
            this.lastTextColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastTextColorComboBox_SelectedIndexChanged);
            // 
            // lastSizeComboBox
            // 
            resources.ApplyResources(this.lastSizeComboBox, "lastSizeComboBox");
            this.lastSizeComboBox.Name = "lastSizeComboBox";
            this.lastSizeComboBox.ShowPoints = false;
            this.lastSizeComboBox.Tooltip = "";
            this.lastSizeComboBox.Value = "";
            this.lastSizeComboBox.ValueChanged += new System.EventHandler(this.sizeComboBox_ValueChanged);
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemeLabelEditor.htm";
            this.styleCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.c" +
                "hm";
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.styleCaptionBar.TabStop = false;
            // 
            // textColorComboBox
            // 
            resources.ApplyResources(this.textColorComboBox, "textColorComboBox");
            this.textColorComboBox.Color = System.Drawing.Color.Empty;
            this.textColorComboBox.Name = "textColorComboBox";
            this.textColorComboBox.ShowDefault = false;
            this.textColorComboBox.ShowTransparent = false;
            this.textColorComboBox.Tooltip = "";
            this.textColorComboBox.SelectedIndexChanged += new System.EventHandler(this.textColorComboBox_SelectedIndexChanged);
            // 
            // sizeComboBox
            // 
            resources.ApplyResources(this.sizeComboBox, "sizeComboBox");
            this.sizeComboBox.Name = "sizeComboBox";
            this.sizeComboBox.ShowPoints = false;
            this.sizeComboBox.Tooltip = "";
            this.sizeComboBox.Value = "";
            this.sizeComboBox.ValueChanged += new System.EventHandler(this.sizeComboBox_ValueChanged);
            // 
            // backgroundColorComboBox
            // 
            resources.ApplyResources(this.backgroundColorComboBox, "backgroundColorComboBox");
            this.backgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.backgroundColorComboBox.Name = "backgroundColorComboBox";
            this.backgroundColorComboBox.ShowDefault = false;
            this.backgroundColorComboBox.ShowTransparent = false;
            this.backgroundColorComboBox.Tooltip = "";
            this.backgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundColorCombobox_SelectedIndexChanged);
            // 
            // rotationComboBox
            // 
            resources.ApplyResources(this.rotationComboBox, "rotationComboBox");
            this.rotationComboBox.Name = "rotationComboBox";
            this.rotationComboBox.Rotation = "";
            this.rotationComboBox.Tooltip = "";
            this.rotationComboBox.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // lastRotationComboBox
            // 
            resources.ApplyResources(this.lastRotationComboBox, "lastRotationComboBox");
            this.lastRotationComboBox.Name = "lastRotationComboBox";
            this.lastRotationComboBox.Rotation = "";
            this.lastRotationComboBox.Tooltip = "";
            this.lastRotationComboBox.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // ThemeTextSymbolEditor
            // 
            this.Controls.Add(this.radioButtonAdvanced);
            this.Controls.Add(this.radioButtonStandard);
            this.Controls.Add(this.comboBoxProperty);
            this.Controls.Add(this.unitsComboBox);
            this.Controls.Add(this.unitsLabel);
            this.Controls.Add(this.contextComboBox);
            this.Controls.Add(this.contextLabel);
            this.Controls.Add(this.lastBackgroundColorComboBox);
            this.Controls.Add(this.lastTextColorComboBox);
            this.Controls.Add(this.lastSizeComboBox);
            this.Controls.Add(this.rotationArrowLabel);
            this.Controls.Add(this.backgroundColorArrowLabel);
            this.Controls.Add(this.textColorArrowLabel);
            this.Controls.Add(this.sizeArrowLabel);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.fromLabel);
            this.Controls.Add(this.backgroundColorComboBox);
            this.Controls.Add(this.verticalComboBox);
            this.Controls.Add(this.horizontalComboBox);
            this.Controls.Add(this.backgroundStyleComboBox);
            this.Controls.Add(this.horizontalLine2);
            this.Controls.Add(this.backgroundStyleLabel);
            this.Controls.Add(this.horizontalLine1);
            this.Controls.Add(this.formatToolBar);
            this.Controls.Add(this.sizeComboBox);
            this.Controls.Add(this.fontComboBox);
            this.Controls.Add(this.formatLabel);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.textColorComboBox);
            this.Controls.Add(this.textColorLabel);
            this.Controls.Add(this.verticalLabel);
            this.Controls.Add(this.styleCaptionBar);
            this.Controls.Add(this.horizontalLabel);
            this.Controls.Add(this.backgroundColorLabel);
            this.Controls.Add(this.rotationLabel);
            this.Controls.Add(this.expressionLabel);
            this.Controls.Add(this.fontLabel);
            this.Controls.Add(this.rotationComboBox);
            this.Controls.Add(this.lastRotationComboBox);
            this.Name = "ThemeTextSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Items above Count-3 are the two trailing ones. For example, with four properties Count
        /// is 6, so index 4, the expression item, opens an empty editor and index 5 opens it with
        /// the current expression. Any other item stores the property name in double quotes on both
        /// symbols.
        /// </summary>
        private void comboBoxProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                if (this.comboBoxProperty.SelectedIndex > this.comboBoxProperty.Items.Count - 3)
                {
                    if (this.comboBoxProperty.SelectedIndex == this.comboBoxProperty.Items.Count - 2)
                    {
                        this.ExpressionEditor.ExpressionValue = "";
                    }
                    else
                    {
                        this.ExpressionEditor.ExpressionValue = this.comboBoxProperty.SelectedItem.ToString();
                    }

                    // reactToChanges is cleared only after the dialog closes, so the selection
                    // changes that follow do not reopen it.
                    DialogResult DR = FormsUtilities.SetupDialog(this.ExpressionEditor);
                    this.reactToChanges = false;
                    if (DR == DialogResult.OK)
                    {
                        // An edited expression is stored unquoted on both symbols and shown in the
                        // last slot. On cancel, the selection returns to the item matching
                        // firstSymbol's stripped text.
                        this.firstSymbol.Text = this.ExpressionEditor.ExpressionValue;
                        this.lastSymbol.Text = this.ExpressionEditor.ExpressionValue;
                        this.comboBoxProperty.Items[this.comboBoxProperty.Items.Count - 1] = this.firstSymbol.Text;
                        this.comboBoxProperty.SelectedIndex = this.comboBoxProperty.Items.Count - 1;
                    }
                    else
                    {
                        this.comboBoxProperty.SelectedItem = StripQuotes(this.firstSymbol.Text);
                    }
                    this.reactToChanges = true;
                }
                else
                {
                    this.firstSymbol.Text = '"' + this.comboBoxProperty.SelectedItem.ToString() + '"';
                    this.lastSymbol.Text = '"' + this.comboBoxProperty.SelectedItem.ToString() + '"';
                }
            }
        }

        private void fontComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                this.firstSymbol.FontName = (string)this.fontComboBox.SelectedItem;
                this.lastSymbol.FontName = (string)this.fontComboBox.SelectedItem;
            }
        }

        /// <summary>
        /// Maps index 0 to MapUnits and any other to DeviceUnits, and updates both symbols and the
        /// units combo only when the context really changes.
        /// </summary>
        private void contextComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                //
                // Set the size context
                SizeContext context = this.contextComboBox.SelectedIndex == 0 ? SizeContext.MapUnits : SizeContext.DeviceUnits;
                if (this.firstSymbol.SizeContext != context)
                {
                    this.firstSymbol.SizeContext = context;
                    this.lastSymbol.SizeContext = context;
                    this.unitsComboBox.SizeContext = context;
                }
            }
        }

        /// <summary>
        /// On a real unit change, each numeric SizeY is converted through meters from its symbol's
        /// old unit to the new one and written back with the invariant culture. A SizeY that does
        /// not parse, such as an expression, keeps its text. The new unit is assigned only after
        /// the conversions, because the conversions read each symbol's old Unit.
        /// </summary>
        private void unitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                //
                // Set the units
                LengthUnit newUnit = this.unitsComboBox.SelectedItem;
                if (newUnit != this.firstSymbol.Unit)
                {
                    this.reactToChanges = false;
                    // Both size combos get the points display only when the new unit is Points.
                    this.sizeComboBox.ShowPoints = newUnit == LengthUnit.Points;
                    this.lastSizeComboBox.ShowPoints = newUnit == LengthUnit.Points;
                    //
                    // Units have changed, so we need to update the firstsymbol to reflect the change
                    //  and recalculate the length units
                    double lengthUnits;
                    if (double.TryParse(this.firstSymbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out lengthUnits))
                    {
                        lengthUnits = Gis.Utility.LengthConversion.UnitToMeters(this.firstSymbol.Unit, lengthUnits);
                        lengthUnits = Gis.Utility.LengthConversion.MetersToUnit(newUnit, lengthUnits);
                        this.firstSymbol.SizeY = lengthUnits.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        this.sizeComboBox.Value = this.firstSymbol.SizeY; //Make sure we have updated the combo with the new units.
                    }
                    if (double.TryParse(this.lastSymbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out lengthUnits))
                    {
                        lengthUnits = Gis.Utility.LengthConversion.UnitToMeters(this.lastSymbol.Unit, lengthUnits);
                        lengthUnits = Gis.Utility.LengthConversion.MetersToUnit(newUnit, lengthUnits);
                        this.lastSymbol.SizeY = lengthUnits.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        this.lastSizeComboBox.Value = this.lastSymbol.SizeY; //Make sure we have updated the combo with the new units.
                    }
                    // The size combos were updated while reactToChanges was off, so
                    // sizeComboBox_ValueChanged did not write the converted values a second time.
                    this.reactToChanges = true;
                    this.firstSymbol.Unit = newUnit;
                    this.lastSymbol.Unit = newUnit;
                }
            }
        }

        /// <summary>
        /// Serves both size combos and picks the symbol by sender. wasConstant tests firstSymbol's
        /// size before the edit. When the first size was an expression or the new value is not
        /// constant, the value is copied to the other end too. For example, first "10" with an
        /// expression typed into either combo gives both symbols that expression and disables
        /// lastSizeComboBox. A constant typed over a constant changes only that end.
        /// </summary>
        private void sizeComboBox_ValueChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                SizeComboBox sizeCombo = sender as SizeComboBox;
                TextSymbol symbol = sizeCombo == this.sizeComboBox ? this.firstSymbol : this.lastSymbol;
                double size;
                bool wasConstant = double.TryParse(this.firstSymbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out size);

                symbol.SizeY = sizeCombo.Value;
                if ((wasConstant == true && sizeCombo.ValueIsConstant == false) || wasConstant == false)
                {
                    SizeComboBox otherCombo = sizeCombo == this.sizeComboBox ? this.lastSizeComboBox : this.sizeComboBox;
                    TextSymbol otherSymbol = otherCombo == this.sizeComboBox ? this.firstSymbol : this.lastSymbol;
                    otherSymbol.SizeY = sizeCombo.Value;
                    this.reactToChanges = false;
                    otherCombo.Value = sizeCombo.Value;
                    this.reactToChanges = true;
                }
                this.lastSizeComboBox.Enabled = sizeCombo.ValueIsConstant;
            }
        }

        /// <summary>
        /// Case-insensitive "true" becomes "false"; any other text, including an empty one, becomes
        /// "true".
        /// </summary>
        private string ToggleBooleanString(string text)
        {
            if (text.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "true")
                return "false";

            return "true";
        }

        /// <summary>
        /// Each toggle is computed from firstSymbol's flag and assigned to both symbols, so they
        /// stay equal even if they differed before. The button's pushed state changes by itself
        /// because the buttons are toggle buttons.
        /// </summary>
        private void formatToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == this.boldButton)
            {
                this.firstSymbol.Bold = this.lastSymbol.Bold = ToggleBooleanString(this.firstSymbol.Bold);
            }
            else if (e.Button == this.italicButton)
            {
                this.firstSymbol.Italic = this.lastSymbol.Italic = ToggleBooleanString(this.firstSymbol.Italic);
            }
            else if (e.Button == this.underlinedButton)
            {
                this.firstSymbol.Underlined = this.lastSymbol.Underlined = ToggleBooleanString(this.firstSymbol.Underlined);
            }
        }

        /// <summary>
        /// Text colour is kept per end: this combo writes only firstSymbol, and
        /// lastTextColorComboBox writes only lastSymbol.
        /// </summary>
        private void textColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                string color = Conversion.ColorToString(this.textColorComboBox.Color);
                this.firstSymbol.ForegroundColor = color;
            }
        }

        private void lastTextColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                string color = Conversion.ColorToString(this.lastTextColorComboBox.Color);
                this.lastSymbol.ForegroundColor = color;
            }
        }

        /// <summary>
        /// Converts the display string back to the enum, sets it on both symbols and enables both
        /// ends' colour combos unless the style is Transparent.
        /// </summary>
        private void backgroundStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                BackgroundStyle style = (BackgroundStyle)EnumLocalizer.GetEnumValue(typeof(BackgroundStyle), (string)this.backgroundStyleComboBox.SelectedItem);
                this.firstSymbol.BackgroundStyle = style;
                this.lastSymbol.BackgroundStyle = style;

                bool enable = this.firstSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                this.backgroundColorLabel.Enabled = enable;
                this.backgroundColorComboBox.Enabled = enable;
                this.lastBackgroundColorComboBox.Enabled = enable;
            }
        }

        /// <summary>
        /// Only the first end's background colour; the last end has its own combo.
        /// </summary>
        private void backgroundColorCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                string color = Conversion.ColorToString(this.backgroundColorComboBox.Color);
                this.firstSymbol.BackgroundColor = color;
            }
        }

        private void lastBackgroundColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                string color = Conversion.ColorToString(this.lastBackgroundColorComboBox.Color);
                this.lastSymbol.BackgroundColor = color;
            }
        }

        /// <summary>
        /// Uses the same last-two test as the text combo. A fixed choice stores the enum member
        /// name in single quotes on both symbols, for example Left as 'Left'. An edited expression
        /// is stored unquoted and shown in the last slot, and a cancelled dialog restores the
        /// selection from firstSymbol.
        /// </summary>
        private void horizontalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                if (this.horizontalComboBox.SelectedIndex > this.horizontalComboBox.Items.Count - 3)
                {
                    DialogResult DR;
                    if (this.horizontalComboBox.SelectedIndex == this.horizontalComboBox.Items.Count - 2)
                    {
                        this.ExpressionEditor.ExpressionValue = "";
                    }
                    else
                    {
                        this.ExpressionEditor.ExpressionValue = this.horizontalComboBox.SelectedItem.ToString();
                    }

                    DR = FormsUtilities.SetupDialog(this.ExpressionEditor);
                    this.reactToChanges = false;
                    if (DR == DialogResult.OK)
                    {
                        this.firstSymbol.HorizontalAlignment = this.ExpressionEditor.ExpressionValue;
                        this.lastSymbol.HorizontalAlignment = this.firstSymbol.HorizontalAlignment;
                        this.horizontalComboBox.Items[this.horizontalComboBox.Items.Count - 1] = this.firstSymbol.HorizontalAlignment;
                        this.horizontalComboBox.SelectedIndex = this.horizontalComboBox.Items.Count - 1;
                    }
                    else
                    {
                        SetAlignmentSelection(this.horizontalComboBox, this.firstSymbol.HorizontalAlignment, typeof(HorizontalAlignment));
                    }
                    this.reactToChanges = true;
                }
                else
                {
                    // GetEnumValue maps the localized display text to the enum, and ToString then
                    // gives the member name, not the localized text.
                    Enum align = EnumLocalizer.GetEnumValue(typeof(HorizontalAlignment), (string)this.horizontalComboBox.SelectedItem);
                    this.firstSymbol.HorizontalAlignment = "'" + align.ToString() + "'";
                    this.lastSymbol.HorizontalAlignment = this.firstSymbol.HorizontalAlignment;
                }
            }
        }

        /// <summary>
        /// Mirrors the horizontal handler for vertical alignment. With 7 items, indexes 5 and 6
        /// open the expression editor and the rest store a quoted enum name such as 'Top'.
        /// </summary>
        private void verticalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                if (this.verticalComboBox.SelectedIndex > this.verticalComboBox.Items.Count - 3)
                {
                    DialogResult DR;
                    if (this.verticalComboBox.SelectedIndex == this.verticalComboBox.Items.Count - 2)
                    {
                        this.ExpressionEditor.ExpressionValue = "";
                    }
                    else
                    {
                        this.ExpressionEditor.ExpressionValue = this.verticalComboBox.SelectedItem.ToString();
                    }

                    DR = FormsUtilities.SetupDialog(this.ExpressionEditor);
                    this.reactToChanges = false;
                    if (DR == DialogResult.OK)
                    {
                        this.firstSymbol.VerticalAlignment = this.ExpressionEditor.ExpressionValue;
                        this.lastSymbol.VerticalAlignment = this.firstSymbol.VerticalAlignment;
                        this.verticalComboBox.Items[this.verticalComboBox.Items.Count - 1] = this.firstSymbol.VerticalAlignment;
                        this.verticalComboBox.SelectedIndex = this.verticalComboBox.Items.Count - 1;
                    }
                    else
                    {
                        SetAlignmentSelection(this.verticalComboBox, this.firstSymbol.VerticalAlignment, typeof(VerticalAlignment));
                    }
                    this.reactToChanges = true;
                }
                else
                {
                    Enum align = EnumLocalizer.GetEnumValue(typeof(VerticalAlignment), (string)this.verticalComboBox.SelectedItem);
                    this.firstSymbol.VerticalAlignment = "'" + align.ToString() + "'";
                    this.lastSymbol.VerticalAlignment = this.firstSymbol.VerticalAlignment;
                }
            }
        }

        /// <summary>
        /// A stripped value already in the list is selected directly. Otherwise, a value
        /// EnumLocalizer resolves to an enum selects that value's display text. For example, 'Left'
        /// strips to Left, and if the localized item text differs it is found through GetEnumValue.
        /// When nothing resolves, the unstripped value is written into the last slot and selected.
        /// </summary>
        private void SetAlignmentSelection(Autodesk.Gis.Forms.DividerComboBox alignmentComboBox, string alignment, Type alignmentEnumType)
        {
            string strippedAlignment = StripQuotes(alignment);

            if (alignmentComboBox.Items.IndexOf(strippedAlignment) == -1)
            {
                Enum align = EnumLocalizer.GetEnumValue(alignmentEnumType, StripQuotes(alignment));
                if (align == null)
                {
                    alignmentComboBox.Items[alignmentComboBox.Items.Count - 1] = alignment;
                }
                else
                {
                    alignment = EnumLocalizer.GetDisplayValue(align);
                }
            }
            else
            {
                alignment = strippedAlignment;
            }

            alignmentComboBox.SelectedItem = alignment;
        }

        /// <summary>
        /// Mirrors sizeComboBox_ValueChanged for rotation. Expressions are copied to both ends, a
        /// constant changes only its own end, and lastRotationComboBox is enabled only while the
        /// rotation is constant.
        /// </summary>
        private void rotationComboBox_RotationChanged(object sender, EventArgs e)
        {
            if (this.reactToChanges)
            {
                RotationComboBox rotationCombo = sender as RotationComboBox;
                TextSymbol symbol = rotationCombo == this.rotationComboBox ? this.firstSymbol : this.lastSymbol;
                double rotation;
                bool wasConstant = double.TryParse(this.firstSymbol.Rotation, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out rotation);

                symbol.Rotation = rotationCombo.Rotation;
                if ((wasConstant == true && rotationCombo.RotationIsConstant == false) || wasConstant == false)
                {
                    RotationComboBox otherCombo = rotationCombo == this.rotationComboBox ? this.lastRotationComboBox : this.rotationComboBox;
                    TextSymbol otherSymbol = otherCombo == this.rotationComboBox ? this.firstSymbol : this.lastSymbol;
                    otherSymbol.Rotation = rotationCombo.Rotation;
                    this.reactToChanges = false;
                    otherCombo.Rotation = rotationCombo.Rotation;
                    this.reactToChanges = true;
                }
                this.lastRotationComboBox.Enabled = rotationCombo.RotationIsConstant;
            }
        }

        /// <summary>
        /// Both radios share this handler; whichever fires, the result depends only on
        /// radioButtonStandard. Standard stores ScaleLimit 0 and advanced 0.5, matching the
        /// zero-or-less test in FirstSymbol. Only firstSymbol's placement is changed.
        /// </summary>
        private void radioButtonPlacement_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonStandard.Checked == true)
            {
                this.firstSymbol.AdvancedPlacement.ScaleLimit = 0;
            }
            else
            {
                this.firstSymbol.AdvancedPlacement.ScaleLimit = 0.5;
            }
        }
    }
}
