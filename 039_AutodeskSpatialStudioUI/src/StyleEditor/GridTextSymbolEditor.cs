/*
 * A Windows Forms user control that edits a TextSymbol for grid layers, with one control per
 * symbol setting. The constructor fills the fixed lists, the Layer setter builds the alignment
 * lists and the label-source list, and the Symbol setter loads a symbol's values into the
 * controls. Each control's change handler then writes straight back to that same symbol object.
 * All handlers share the reactToChanges flag, which is turned off whenever code rather than the
 * user moves a control, so that loading a symbol does not rewrite it. The label source can also be
 * an expression, edited in a lazily built expression editor that needs StyleEditorContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.Utility;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UnitComboBox = Autodesk.Gis.UI.StyleEditor.UnitComboBox;
using EnumLocalizer = Autodesk.MisaLor.Studio.UI.StyleEditor.EnumLocalizer;
using DividerComboBox = Autodesk.Gis.Forms.DividerComboBox;
using Autodesk.MisaLor.Studio.Feature;
using HorizontalAlignment = Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment;
using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public class GridTextSymbolEditor : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label rotationLabel;
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox textColorComboBox;
        private System.Windows.Forms.Label fontLabel;
        private System.Windows.Forms.Label textColorLabel;
        private System.Windows.Forms.Label formatLabel;
        private System.Windows.Forms.ComboBox fontComboBox;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitsComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox sizeComboBox;
        private System.Windows.Forms.ToolBar formatToolBar;
        private System.Windows.Forms.ToolBarButton boldButton;
        private System.Windows.Forms.ToolBarButton italicButton;
        private System.Windows.Forms.ToolBarButton underlinedButton;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label horizontalLabel;
        private System.Windows.Forms.Label backgroundColorLabel;
        private System.Windows.Forms.GroupBox horizontalLine1;
        private System.Windows.Forms.Label verticalLabel;
        private System.Windows.Forms.Label backgroundStyleLabel;
        private System.Windows.Forms.GroupBox horizontalLine2;
        private System.Windows.Forms.ComboBox backgroundStyleComboBox;
        private Autodesk.Gis.Forms.DividerComboBox horizontalComboBox;
        private Autodesk.Gis.Forms.DividerComboBox verticalComboBox;
        private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox backgroundColorComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox rotationComboBox;
        private System.Windows.Forms.Label unitsLabel;
        private System.Windows.Forms.Label contextLabel;
        private System.Windows.Forms.ComboBox contextComboBox;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label labelProperty;
        private Autodesk.Gis.Forms.DividerComboBox comboBoxProperty;
        /// <summary>
        /// Supplies the expression editor context; it must be set before the expression option is
        /// chosen, since ExpressionEditor reads it when first building the editor.
        /// </summary>
        private IStyleEditorContext context = null;

        private GridLayerDefinition layer = null;
        /// <summary>
        /// The symbol being edited; handlers change it in place, so the caller sees edits at once
        /// without any apply step.
        /// </summary>
        private TextSymbol currentSymbol = null;
        /// <summary>
        /// Built on first use by the ExpressionEditor property and kept for later calls.
        /// </summary>
        private ExpressionEditorUI expressionEditor = null;
        private Control topParent = null;
        /// <summary>
        /// When false, change handlers ignore control events; it is cleared while values are pushed
        /// into controls by code and set again afterwards.
        /// </summary>
        private bool reactToChanges = true;

        public GridTextSymbolEditor()
        {
            // Runs first so the combo boxes exist before the lines below fill them; the button
            // size set next replaces the one loaded from resources here.
            InitializeComponent();

            formatToolBar.ButtonSize = Size.Empty;

            // Registers localized display text for each enum value in the EnumLocalizer; the combo
            // items below are those display strings, and handlers later map a selected string back
            // to its enum through the same table.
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

            // Item order matters: the Symbol setter and handlers find enum values by display text,
            // not index, so this order is only what the user sees.
            backgroundStyleComboBox.Items.AddRange(
                new object[] { EnumLocalizer.GetDisplayValue(BackgroundStyle.Ghosted),
                             EnumLocalizer.GetDisplayValue(BackgroundStyle.Opaque),
                             EnumLocalizer.GetDisplayValue(BackgroundStyle.Transparent)});

            horizontalComboBox.Items.AddRange(
                new object[] { EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
                             EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
                             EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right)});

            verticalComboBox.Items.AddRange(
                new object[] { EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Top)});

            // Index 0 is map units and index 1 device units; the Symbol setter and
            // contextComboBox_SelectedIndexChanged both rely on that order.
            contextComboBox.Items.AddRange(
                new object[] { EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                               EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)});
            // Fills the font list with the family names installed on the machine, so a symbol's
            // FontName that is not installed selects nothing.
            FontFamily[] fonts = FontFamily.Families;
            string[] fontNames = new string[fonts.Length];
            for (int i = 0; i < fonts.Length; ++i)
            {
                fontNames[i] = fonts[i].Name;
            }

            this.fontComboBox.Items.AddRange(fontNames);
        }

        public IStyleEditorContext StyleEditorContext
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
                // 056's rotation and size boxes make their expression context from Layer.
            }
        }

        /// <summary>
        /// Setting the layer rebuilds the alignment lists and the label-source list; Symbol should
        /// be set after this, because it writes into the last slot of the list built here.
        /// </summary>
        public GridLayerDefinition Layer
        {
            set
            {
                this.layer = value;

                horizontalComboBox.Items.Clear();
                horizontalComboBox.Items.AddRange(
                new object[] { EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
                             EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
                             EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right)});
                // Draws a divider under the last of the three horizontal items.
                horizontalComboBox.AddDividerUnderIndex(2);

                verticalComboBox.Items.Clear();
                verticalComboBox.Items.AddRange(
                new object[] { EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                             EnumLocalizer.GetDisplayValue(VerticalAlignment.Top)});
                // Draws a divider under the fifth and last vertical item, index 4.
                verticalComboBox.AddDividerUnderIndex(4);

                comboBoxProperty.Items.Clear();

                ArrayList properties = new ArrayList();
                FeatureProperty heightProp = new FeatureProperty();
                heightProp.Name = "Height";
                heightProp.DataType = FeatureDataType.DataType_String;

                FeatureProperty slopeProp = new FeatureProperty();
                slopeProp.Name = "Slope";
                slopeProp.DataType = FeatureDataType.DataType_String;

                FeatureProperty aspectProp = new FeatureProperty();
                aspectProp.Name = "Aspect";
                aspectProp.DataType = FeatureDataType.DataType_String;


                // The list ends as Height, Slope, Aspect, a divider, "Expression..." and a
                // trailing blank slot, five items in all; these names carry no quotes, so
                // StripQuotesIfConstant returns them unchanged.
                comboBoxProperty.Items.Add(StripQuotesIfConstant(heightProp.Name));
                comboBoxProperty.Items.Add(StripQuotesIfConstant(slopeProp.Name));
                comboBoxProperty.Items.Add(StripQuotesIfConstant(aspectProp.Name));
                // With three names added, Count - 1 is 2, so the divider falls under Aspect, just
                // above the expression entry.
                comboBoxProperty.AddDividerUnderIndex(comboBoxProperty.Items.Count - 1);

                //Adds Expression Editor option
                comboBoxProperty.Items.Add("Expression...");
                // The blank last item holds the symbol's current custom expression; the Symbol
                // setter and the expression handler overwrite it.
                comboBoxProperty.Items.Add("");
            }
        }

        public GridColorStylization FeatureTypeStyle
        {
            set
            {

            }
        }

        /// <summary>
        /// Removes one pair of single quotes wrapping the whole string: "'Left'" becomes "Left".
        /// "''" stays as is because the length must exceed 2, and "'a'b'" stays because its second
        /// quote is at index 2, not at the end.
        /// </summary>
        private string StripQuotesIfConstant(string input)
        {
            if ((input.Length > 2) && (input.IndexOf("'") == 0) && (input.IndexOf("'", 1) == input.Length - 1))
            {
                input = input.Substring(1, input.Length - 2);
            }
            return input;
        }

        public TextSymbol Symbol
        {
            set
            {
                // reactToChanges is cleared before any control is touched, since each assignment
                // below raises that control's change event.
                this.currentSymbol = (TextSymbol)value;
                reactToChanges = false;

                // A label text that matches none of the list items is placed in the blank last
                // slot so it can be shown selected.
                if (comboBoxProperty.Items.Contains(currentSymbol.Text) == false)
                {
                    comboBoxProperty.Items[comboBoxProperty.Items.Count - 1] = currentSymbol.Text;
                }

                comboBoxProperty.SelectedItem = currentSymbol.Text;
                this.fontComboBox.SelectedItem = currentSymbol.FontName;
                // Maps the enum to the fixed item order from the constructor: MapUnits to index 0,
                // anything else to 1.
                this.contextComboBox.SelectedIndex = (currentSymbol.SizeContext == SizeContext.MapUnits) ? 0 : 1;
                this.unitsComboBox.SelectedItem = currentSymbol.Unit;
                this.sizeComboBox.Value = currentSymbol.SizeY;
                // The style flags are strings; the comparison ignores case, so "True" or "TRUE"
                // push the button and any other text leaves it up.
                this.boldButton.Pushed = (string.Compare(currentSymbol.Bold, "true", true) == 0);
                this.italicButton.Pushed = (string.Compare(currentSymbol.Italic, "true", true) == 0);
                this.underlinedButton.Pushed = (string.Compare(currentSymbol.Underlined, "true", true) == 0);
                this.textColorComboBox.Color = Conversion.StringToColor(currentSymbol.ForegroundColor);
                this.backgroundStyleComboBox.SelectedItem = EnumLocalizer.GetDisplayValue(currentSymbol.BackgroundStyle);

                // A transparent background has no colour to pick, so the colour box and its label
                // are disabled.
                bool backgroundsEnabled = currentSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                this.backgroundColorComboBox.Enabled = backgroundsEnabled;
                this.backgroundColorLabel.Enabled = backgroundsEnabled;

                this.backgroundColorComboBox.Color = Conversion.StringToColor(currentSymbol.BackgroundColor);

                // Ensures some item is selected, the first one, so the fallback below has an item
                // to read.
                if (horizontalComboBox.SelectedIndex < 0)
                {
                    horizontalComboBox.SelectedIndex = 0;
                }
                // Stored values are quoted enum names, e.g. "'Right'", which is stripped to
                // "Right" and then turned into its localized display text to match the list items.
                string horizValue = StripQuotesIfConstant(currentSymbol.HorizontalAlignment);
                // A stored enum name, such as Right, is shown as its localized item.
                Enum hStored = EnumLocalizer.GetEnumValueMatchingKey(typeof(HorizontalAlignment), horizValue);
                if (hStored != null)
                {
                    horizValue = EnumLocalizer.GetDisplayValue(hStored);
                }
                // If the stored value matches no item, the symbol is given the selected item's
                // enum name in quotes instead, e.g. "'Center'" after the default above; this write
                // happens while change events are suppressed.
                if (horizontalComboBox.Items.IndexOf(horizValue) == -1)
                {
                    Enum hEnum = EnumLocalizer.GetEnumValue(typeof(HorizontalAlignment), (string)horizontalComboBox.SelectedItem);
                    currentSymbol.HorizontalAlignment = '\'' + hEnum.ToString() + '\'';
                }
                else
                {
                    horizontalComboBox.SelectedItem = horizValue;
                }

                if (verticalComboBox.SelectedIndex < 0)
                {
                    verticalComboBox.SelectedIndex = 0;
                }

                // Same matching as for the horizontal alignment: strip quotes, map a stored enum
                // name to its display text, and either select it or write back the selected item's
                // quoted enum name.
                string vertValue = StripQuotesIfConstant(currentSymbol.VerticalAlignment);
                Enum vStored = EnumLocalizer.GetEnumValueMatchingKey(typeof(VerticalAlignment), vertValue);
                if (vStored != null)
                {
                    vertValue = EnumLocalizer.GetDisplayValue(vStored);
                }
                if (verticalComboBox.Items.IndexOf(vertValue) == -1)
                {
                    Enum vEnum = EnumLocalizer.GetEnumValue(typeof(VerticalAlignment), (string)verticalComboBox.SelectedItem);
                    currentSymbol.VerticalAlignment = '\'' + vEnum.ToString() + '\'';
                }
                else
                {
                    verticalComboBox.SelectedItem = vertValue;
                }

                this.rotationComboBox.Rotation = currentSymbol.Rotation;

                // Turned back on only after every control has been loaded.
                reactToChanges = true;
            }
        }

        /// <summary>
        /// Returns the shared expression editor set up for text results: it is built on first use
        /// from context, rebuilt if its options changed, and otherwise just has its expected result
        /// type reset.
        /// </summary>
        private ExpressionEditorUI ExpressionEditor
        {
            get
            {
                OptionsInterfaceType options = OptionsInterfaceType.None; // sans symbol (this version's expression editor has no label symbol option)
                if (expressionEditor == null)
                {
                    // Building the editor can take a moment, so the wait cursor is shown on the
                    // top-level control until it is done.
                    this.TopLevelControl.Cursor = Cursors.WaitCursor;

                    context.ExpressionEditorContext.UIOptions = options;
                    context.ExpressionEditorContext.ExpectedResultType = ExpectedResultType.Text;

                    expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);
                    this.TopLevelControl.Cursor = Cursors.Arrow;
                }
                else if (expressionEditor.EvaluatorContext.UIOptions != options)
                {
                    expressionEditor.EvaluatorContext.UIOptions = options;
                    expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
                    expressionEditor.ForceRebuildUserInterface();
                }
                else
                    expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
                return expressionEditor;
            }
        }

        /// <summary>
        /// Walks up the parent chain from this control and keeps the first Form found in topParent.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            Control parent = this;
            while (!(parent is System.Windows.Forms.Form))
                parent = parent.Parent;
            topParent = parent;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the image list, and then the
            // base control.
            if (disposing && components != null)
            {
                components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridTextSymbolEditor));
            this.horizontalLabel = new System.Windows.Forms.Label();
            this.backgroundColorLabel = new System.Windows.Forms.Label();
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.rotationLabel = new System.Windows.Forms.Label();
            this.labelProperty = new System.Windows.Forms.Label();
            this.fontLabel = new System.Windows.Forms.Label();
            this.textColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.textColorLabel = new System.Windows.Forms.Label();
            this.verticalLabel = new System.Windows.Forms.Label();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.contextLabel = new System.Windows.Forms.Label();
            this.formatLabel = new System.Windows.Forms.Label();
            this.fontComboBox = new System.Windows.Forms.ComboBox();
            this.unitsComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.sizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
			this.contextComboBox = new System.Windows.Forms.ComboBox();
            this.formatToolBar = new System.Windows.Forms.ToolBar();
            this.boldButton = new System.Windows.Forms.ToolBarButton();
            this.italicButton = new System.Windows.Forms.ToolBarButton();
            this.underlinedButton = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundStyleLabel = new System.Windows.Forms.Label();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.backgroundStyleComboBox = new System.Windows.Forms.ComboBox();
            this.horizontalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.verticalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.backgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.rotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.comboBoxProperty = new Autodesk.Gis.Forms.DividerComboBox();
            this.SuspendLayout();
            // 
            // horizontalLabel
            // 
            this.horizontalLabel.AccessibleDescription = resources.GetString("horizontalLabel.AccessibleDescription");
            this.horizontalLabel.AccessibleName = resources.GetString("horizontalLabel.AccessibleName");
            this.horizontalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalLabel.Anchor")));
            this.horizontalLabel.AutoSize = ((bool)(resources.GetObject("horizontalLabel.AutoSize")));
            this.horizontalLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalLabel.Dock")));
            this.horizontalLabel.Enabled = ((bool)(resources.GetObject("horizontalLabel.Enabled")));
            this.horizontalLabel.Font = ((System.Drawing.Font)(resources.GetObject("horizontalLabel.Font")));
            this.horizontalLabel.Image = ((System.Drawing.Image)(resources.GetObject("horizontalLabel.Image")));
            this.horizontalLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("horizontalLabel.ImageAlign")));
            this.horizontalLabel.ImageIndex = ((int)(resources.GetObject("horizontalLabel.ImageIndex")));
            this.horizontalLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalLabel.ImeMode")));
            this.horizontalLabel.Location = ((System.Drawing.Point)(resources.GetObject("horizontalLabel.Location")));
            this.horizontalLabel.Name = "horizontalLabel";
            this.horizontalLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalLabel.RightToLeft")));
            this.horizontalLabel.Size = ((System.Drawing.Size)(resources.GetObject("horizontalLabel.Size")));
            this.horizontalLabel.TabIndex = ((int)(resources.GetObject("horizontalLabel.TabIndex")));
            this.horizontalLabel.Text = resources.GetString("horizontalLabel.Text");
            this.horizontalLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("horizontalLabel.TextAlign")));
            this.horizontalLabel.Visible = ((bool)(resources.GetObject("horizontalLabel.Visible")));
            // 
            // backgroundColorLabel
            // 
            this.backgroundColorLabel.AccessibleDescription = resources.GetString("backgroundColorLabel.AccessibleDescription");
            this.backgroundColorLabel.AccessibleName = resources.GetString("backgroundColorLabel.AccessibleName");
            this.backgroundColorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("backgroundColorLabel.Anchor")));
            this.backgroundColorLabel.AutoSize = ((bool)(resources.GetObject("backgroundColorLabel.AutoSize")));
            this.backgroundColorLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("backgroundColorLabel.Dock")));
            this.backgroundColorLabel.Enabled = ((bool)(resources.GetObject("backgroundColorLabel.Enabled")));
            this.backgroundColorLabel.Font = ((System.Drawing.Font)(resources.GetObject("backgroundColorLabel.Font")));
            this.backgroundColorLabel.Image = ((System.Drawing.Image)(resources.GetObject("backgroundColorLabel.Image")));
            this.backgroundColorLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("backgroundColorLabel.ImageAlign")));
            this.backgroundColorLabel.ImageIndex = ((int)(resources.GetObject("backgroundColorLabel.ImageIndex")));
            this.backgroundColorLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("backgroundColorLabel.ImeMode")));
            this.backgroundColorLabel.Location = ((System.Drawing.Point)(resources.GetObject("backgroundColorLabel.Location")));
            this.backgroundColorLabel.Name = "backgroundColorLabel";
            this.backgroundColorLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("backgroundColorLabel.RightToLeft")));
            this.backgroundColorLabel.Size = ((System.Drawing.Size)(resources.GetObject("backgroundColorLabel.Size")));
            this.backgroundColorLabel.TabIndex = ((int)(resources.GetObject("backgroundColorLabel.TabIndex")));
            this.backgroundColorLabel.Text = resources.GetString("backgroundColorLabel.Text");
            this.backgroundColorLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("backgroundColorLabel.TextAlign")));
            this.backgroundColorLabel.Visible = ((bool)(resources.GetObject("backgroundColorLabel.Visible")));
            // 
            // horizontalLine1
            // 
            this.horizontalLine1.AccessibleDescription = resources.GetString("horizontalLine1.AccessibleDescription");
            this.horizontalLine1.AccessibleName = resources.GetString("horizontalLine1.AccessibleName");
            this.horizontalLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalLine1.Anchor")));
            this.horizontalLine1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizontalLine1.BackgroundImage")));
            this.horizontalLine1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalLine1.Dock")));
            this.horizontalLine1.Enabled = ((bool)(resources.GetObject("horizontalLine1.Enabled")));
            this.horizontalLine1.Font = ((System.Drawing.Font)(resources.GetObject("horizontalLine1.Font")));
            this.horizontalLine1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalLine1.ImeMode")));
            this.horizontalLine1.Location = ((System.Drawing.Point)(resources.GetObject("horizontalLine1.Location")));
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalLine1.RightToLeft")));
            this.horizontalLine1.Size = ((System.Drawing.Size)(resources.GetObject("horizontalLine1.Size")));
            this.horizontalLine1.TabIndex = ((int)(resources.GetObject("horizontalLine1.TabIndex")));
            this.horizontalLine1.TabStop = false;
            this.horizontalLine1.Text = resources.GetString("horizontalLine1.Text");
            this.horizontalLine1.Visible = ((bool)(resources.GetObject("horizontalLine1.Visible")));
            // 
            // rotationLabel
            // 
            this.rotationLabel.AccessibleDescription = resources.GetString("rotationLabel.AccessibleDescription");
            this.rotationLabel.AccessibleName = resources.GetString("rotationLabel.AccessibleName");
            this.rotationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rotationLabel.Anchor")));
            this.rotationLabel.AutoSize = ((bool)(resources.GetObject("rotationLabel.AutoSize")));
            this.rotationLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rotationLabel.Dock")));
            this.rotationLabel.Enabled = ((bool)(resources.GetObject("rotationLabel.Enabled")));
            this.rotationLabel.Font = ((System.Drawing.Font)(resources.GetObject("rotationLabel.Font")));
            this.rotationLabel.Image = ((System.Drawing.Image)(resources.GetObject("rotationLabel.Image")));
            this.rotationLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rotationLabel.ImageAlign")));
            this.rotationLabel.ImageIndex = ((int)(resources.GetObject("rotationLabel.ImageIndex")));
            this.rotationLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rotationLabel.ImeMode")));
            this.rotationLabel.Location = ((System.Drawing.Point)(resources.GetObject("rotationLabel.Location")));
            this.rotationLabel.Name = "rotationLabel";
            this.rotationLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rotationLabel.RightToLeft")));
            this.rotationLabel.Size = ((System.Drawing.Size)(resources.GetObject("rotationLabel.Size")));
            this.rotationLabel.TabIndex = ((int)(resources.GetObject("rotationLabel.TabIndex")));
            this.rotationLabel.Text = resources.GetString("rotationLabel.Text");
            this.rotationLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rotationLabel.TextAlign")));
            this.rotationLabel.Visible = ((bool)(resources.GetObject("rotationLabel.Visible")));
            // 
            // labelProperty
            // 
            this.labelProperty.AccessibleDescription = resources.GetString("labelProperty.AccessibleDescription");
            this.labelProperty.AccessibleName = resources.GetString("labelProperty.AccessibleName");
            this.labelProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelProperty.Anchor")));
            this.labelProperty.AutoSize = ((bool)(resources.GetObject("labelProperty.AutoSize")));
            this.labelProperty.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelProperty.Dock")));
            this.labelProperty.Enabled = ((bool)(resources.GetObject("labelProperty.Enabled")));
            this.labelProperty.Font = ((System.Drawing.Font)(resources.GetObject("labelProperty.Font")));
            this.labelProperty.Image = ((System.Drawing.Image)(resources.GetObject("labelProperty.Image")));
            this.labelProperty.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelProperty.ImageAlign")));
            this.labelProperty.ImageIndex = ((int)(resources.GetObject("labelProperty.ImageIndex")));
            this.labelProperty.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelProperty.ImeMode")));
            this.labelProperty.Location = ((System.Drawing.Point)(resources.GetObject("labelProperty.Location")));
            this.labelProperty.Name = "labelProperty";
            this.labelProperty.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelProperty.RightToLeft")));
            this.labelProperty.Size = ((System.Drawing.Size)(resources.GetObject("labelProperty.Size")));
            this.labelProperty.TabIndex = ((int)(resources.GetObject("labelProperty.TabIndex")));
            this.labelProperty.Text = resources.GetString("labelProperty.Text");
            this.labelProperty.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelProperty.TextAlign")));
            this.labelProperty.Visible = ((bool)(resources.GetObject("labelProperty.Visible")));
            // 
            // fontLabel
            // 
            this.fontLabel.AccessibleDescription = resources.GetString("fontLabel.AccessibleDescription");
            this.fontLabel.AccessibleName = resources.GetString("fontLabel.AccessibleName");
            this.fontLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fontLabel.Anchor")));
            this.fontLabel.AutoSize = ((bool)(resources.GetObject("fontLabel.AutoSize")));
            this.fontLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fontLabel.Dock")));
            this.fontLabel.Enabled = ((bool)(resources.GetObject("fontLabel.Enabled")));
            this.fontLabel.Font = ((System.Drawing.Font)(resources.GetObject("fontLabel.Font")));
            this.fontLabel.Image = ((System.Drawing.Image)(resources.GetObject("fontLabel.Image")));
            this.fontLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("fontLabel.ImageAlign")));
            this.fontLabel.ImageIndex = ((int)(resources.GetObject("fontLabel.ImageIndex")));
            this.fontLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fontLabel.ImeMode")));
            this.fontLabel.Location = ((System.Drawing.Point)(resources.GetObject("fontLabel.Location")));
            this.fontLabel.Name = "fontLabel";
            this.fontLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fontLabel.RightToLeft")));
            this.fontLabel.Size = ((System.Drawing.Size)(resources.GetObject("fontLabel.Size")));
            this.fontLabel.TabIndex = ((int)(resources.GetObject("fontLabel.TabIndex")));
            this.fontLabel.Text = resources.GetString("fontLabel.Text");
            this.fontLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("fontLabel.TextAlign")));
            this.fontLabel.Visible = ((bool)(resources.GetObject("fontLabel.Visible")));
            // 
            // textColorComboBox
            // 
            this.textColorComboBox.AccessibleDescription = resources.GetString("textColorComboBox.AccessibleDescription");
            this.textColorComboBox.AccessibleName = resources.GetString("textColorComboBox.AccessibleName");
            this.textColorComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textColorComboBox.Anchor")));
            this.textColorComboBox.AutoScroll = ((bool)(resources.GetObject("textColorComboBox.AutoScroll")));
            this.textColorComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("textColorComboBox.AutoScrollMargin")));
            this.textColorComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("textColorComboBox.AutoScrollMinSize")));
            this.textColorComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textColorComboBox.BackgroundImage")));
            this.textColorComboBox.Color = System.Drawing.Color.Empty;
            this.textColorComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textColorComboBox.Dock")));
            this.textColorComboBox.Enabled = ((bool)(resources.GetObject("textColorComboBox.Enabled")));
            this.textColorComboBox.Font = ((System.Drawing.Font)(resources.GetObject("textColorComboBox.Font")));
            this.textColorComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textColorComboBox.ImeMode")));
            this.textColorComboBox.Location = ((System.Drawing.Point)(resources.GetObject("textColorComboBox.Location")));
            this.textColorComboBox.Name = "textColorComboBox";
            this.textColorComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textColorComboBox.RightToLeft")));
            this.textColorComboBox.ShowDefault = false;
            this.textColorComboBox.ShowTransparent = false;
            this.textColorComboBox.Size = ((System.Drawing.Size)(resources.GetObject("textColorComboBox.Size")));
            this.textColorComboBox.TabIndex = ((int)(resources.GetObject("textColorComboBox.TabIndex")));
            this.textColorComboBox.Tooltip = "";
            this.textColorComboBox.Visible = ((bool)(resources.GetObject("textColorComboBox.Visible")));
            this.textColorComboBox.SelectedIndexChanged += new System.EventHandler(this.textColorComboBox_SelectedIndexChanged);
            // 
            // textColorLabel
            // 
            this.textColorLabel.AccessibleDescription = resources.GetString("textColorLabel.AccessibleDescription");
            this.textColorLabel.AccessibleName = resources.GetString("textColorLabel.AccessibleName");
            this.textColorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textColorLabel.Anchor")));
            this.textColorLabel.AutoSize = ((bool)(resources.GetObject("textColorLabel.AutoSize")));
            this.textColorLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textColorLabel.Dock")));
            this.textColorLabel.Enabled = ((bool)(resources.GetObject("textColorLabel.Enabled")));
            this.textColorLabel.Font = ((System.Drawing.Font)(resources.GetObject("textColorLabel.Font")));
            this.textColorLabel.Image = ((System.Drawing.Image)(resources.GetObject("textColorLabel.Image")));
            this.textColorLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("textColorLabel.ImageAlign")));
            this.textColorLabel.ImageIndex = ((int)(resources.GetObject("textColorLabel.ImageIndex")));
            this.textColorLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textColorLabel.ImeMode")));
            this.textColorLabel.Location = ((System.Drawing.Point)(resources.GetObject("textColorLabel.Location")));
            this.textColorLabel.Name = "textColorLabel";
            this.textColorLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textColorLabel.RightToLeft")));
            this.textColorLabel.Size = ((System.Drawing.Size)(resources.GetObject("textColorLabel.Size")));
            this.textColorLabel.TabIndex = ((int)(resources.GetObject("textColorLabel.TabIndex")));
            this.textColorLabel.Text = resources.GetString("textColorLabel.Text");
            this.textColorLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("textColorLabel.TextAlign")));
            this.textColorLabel.Visible = ((bool)(resources.GetObject("textColorLabel.Visible")));
            // 
            // verticalLabel
            // 
            this.verticalLabel.AccessibleDescription = resources.GetString("verticalLabel.AccessibleDescription");
            this.verticalLabel.AccessibleName = resources.GetString("verticalLabel.AccessibleName");
            this.verticalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("verticalLabel.Anchor")));
            this.verticalLabel.AutoSize = ((bool)(resources.GetObject("verticalLabel.AutoSize")));
            this.verticalLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("verticalLabel.Dock")));
            this.verticalLabel.Enabled = ((bool)(resources.GetObject("verticalLabel.Enabled")));
            this.verticalLabel.Font = ((System.Drawing.Font)(resources.GetObject("verticalLabel.Font")));
            this.verticalLabel.Image = ((System.Drawing.Image)(resources.GetObject("verticalLabel.Image")));
            this.verticalLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("verticalLabel.ImageAlign")));
            this.verticalLabel.ImageIndex = ((int)(resources.GetObject("verticalLabel.ImageIndex")));
            this.verticalLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("verticalLabel.ImeMode")));
            this.verticalLabel.Location = ((System.Drawing.Point)(resources.GetObject("verticalLabel.Location")));
            this.verticalLabel.Name = "verticalLabel";
            this.verticalLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("verticalLabel.RightToLeft")));
            this.verticalLabel.Size = ((System.Drawing.Size)(resources.GetObject("verticalLabel.Size")));
            this.verticalLabel.TabIndex = ((int)(resources.GetObject("verticalLabel.TabIndex")));
            this.verticalLabel.Text = resources.GetString("verticalLabel.Text");
            this.verticalLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("verticalLabel.TextAlign")));
            this.verticalLabel.Visible = ((bool)(resources.GetObject("verticalLabel.Visible")));
            // 
            // unitsLabel
            // 
            this.unitsLabel.AccessibleDescription = resources.GetString("unitsLabel.AccessibleDescription");
            this.unitsLabel.AccessibleName = resources.GetString("unitsLabel.AccessibleName");
            this.unitsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("unitsLabel.Anchor")));
            this.unitsLabel.AutoSize = ((bool)(resources.GetObject("unitsLabel.AutoSize")));
            this.unitsLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("unitsLabel.Dock")));
            this.unitsLabel.Enabled = ((bool)(resources.GetObject("unitsLabel.Enabled")));
            this.unitsLabel.Font = ((System.Drawing.Font)(resources.GetObject("unitsLabel.Font")));
            this.unitsLabel.Image = ((System.Drawing.Image)(resources.GetObject("unitsLabel.Image")));
            this.unitsLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("unitsLabel.ImageAlign")));
            this.unitsLabel.ImageIndex = ((int)(resources.GetObject("unitsLabel.ImageIndex")));
            this.unitsLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unitsLabel.ImeMode")));
            this.unitsLabel.Location = ((System.Drawing.Point)(resources.GetObject("unitsLabel.Location")));
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unitsLabel.RightToLeft")));
            this.unitsLabel.Size = ((System.Drawing.Size)(resources.GetObject("unitsLabel.Size")));
            this.unitsLabel.TabIndex = ((int)(resources.GetObject("unitsLabel.TabIndex")));
            this.unitsLabel.Text = resources.GetString("unitsLabel.Text");
            this.unitsLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("unitsLabel.TextAlign")));
            this.unitsLabel.Visible = ((bool)(resources.GetObject("unitsLabel.Visible")));
            // 
            // contextLabel
            // 
            this.contextLabel.AccessibleDescription = resources.GetString("contextLabel.AccessibleDescription");
            this.contextLabel.AccessibleName = resources.GetString("contextLabel.AccessibleName");
            this.contextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("contextLabel.Anchor")));
            this.contextLabel.AutoSize = ((bool)(resources.GetObject("contextLabel.AutoSize")));
            this.contextLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("contextLabel.Dock")));
            this.contextLabel.Enabled = ((bool)(resources.GetObject("contextLabel.Enabled")));
            this.contextLabel.Font = ((System.Drawing.Font)(resources.GetObject("contextLabel.Font")));
            this.contextLabel.Image = ((System.Drawing.Image)(resources.GetObject("contextLabel.Image")));
            this.contextLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("contextLabel.ImageAlign")));
            this.contextLabel.ImageIndex = ((int)(resources.GetObject("contextLabel.ImageIndex")));
            this.contextLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("contextLabel.ImeMode")));
            this.contextLabel.Location = ((System.Drawing.Point)(resources.GetObject("contextLabel.Location")));
            this.contextLabel.Name = "contextLabel";
            this.contextLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextLabel.RightToLeft")));
            this.contextLabel.Size = ((System.Drawing.Size)(resources.GetObject("contextLabel.Size")));
            this.contextLabel.TabIndex = ((int)(resources.GetObject("contextLabel.TabIndex")));
            this.contextLabel.Text = resources.GetString("contextLabel.Text");
            this.contextLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("contextLabel.TextAlign")));
            this.contextLabel.Visible = ((bool)(resources.GetObject("contextLabel.Visible")));
            // 
            // formatLabel
            // 
            this.formatLabel.AccessibleDescription = resources.GetString("formatLabel.AccessibleDescription");
            this.formatLabel.AccessibleName = resources.GetString("formatLabel.AccessibleName");
            this.formatLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("formatLabel.Anchor")));
            this.formatLabel.AutoSize = ((bool)(resources.GetObject("formatLabel.AutoSize")));
            this.formatLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("formatLabel.Dock")));
            this.formatLabel.Enabled = ((bool)(resources.GetObject("formatLabel.Enabled")));
            this.formatLabel.Font = ((System.Drawing.Font)(resources.GetObject("formatLabel.Font")));
            this.formatLabel.Image = ((System.Drawing.Image)(resources.GetObject("formatLabel.Image")));
            this.formatLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("formatLabel.ImageAlign")));
            this.formatLabel.ImageIndex = ((int)(resources.GetObject("formatLabel.ImageIndex")));
            this.formatLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("formatLabel.ImeMode")));
            this.formatLabel.Location = ((System.Drawing.Point)(resources.GetObject("formatLabel.Location")));
            this.formatLabel.Name = "formatLabel";
            this.formatLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("formatLabel.RightToLeft")));
            this.formatLabel.Size = ((System.Drawing.Size)(resources.GetObject("formatLabel.Size")));
            this.formatLabel.TabIndex = ((int)(resources.GetObject("formatLabel.TabIndex")));
            this.formatLabel.Text = resources.GetString("formatLabel.Text");
            this.formatLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("formatLabel.TextAlign")));
            this.formatLabel.Visible = ((bool)(resources.GetObject("formatLabel.Visible")));
            // 
            // fontComboBox
            // 
            this.fontComboBox.AccessibleDescription = resources.GetString("fontComboBox.AccessibleDescription");
            this.fontComboBox.AccessibleName = resources.GetString("fontComboBox.AccessibleName");
            this.fontComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fontComboBox.Anchor")));
            this.fontComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fontComboBox.BackgroundImage")));
            this.fontComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fontComboBox.Dock")));
            this.fontComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontComboBox.Enabled = ((bool)(resources.GetObject("fontComboBox.Enabled")));
            this.fontComboBox.Font = ((System.Drawing.Font)(resources.GetObject("fontComboBox.Font")));
            this.fontComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fontComboBox.ImeMode")));
            this.fontComboBox.IntegralHeight = ((bool)(resources.GetObject("fontComboBox.IntegralHeight")));
            this.fontComboBox.ItemHeight = ((int)(resources.GetObject("fontComboBox.ItemHeight")));
            this.fontComboBox.Location = ((System.Drawing.Point)(resources.GetObject("fontComboBox.Location")));
            this.fontComboBox.MaxDropDownItems = ((int)(resources.GetObject("fontComboBox.MaxDropDownItems")));
            this.fontComboBox.MaxLength = ((int)(resources.GetObject("fontComboBox.MaxLength")));
            this.fontComboBox.Name = "fontComboBox";
            this.fontComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fontComboBox.RightToLeft")));
            this.fontComboBox.Size = ((System.Drawing.Size)(resources.GetObject("fontComboBox.Size")));
            this.fontComboBox.TabIndex = ((int)(resources.GetObject("fontComboBox.TabIndex")));
            this.fontComboBox.Text = resources.GetString("fontComboBox.Text");
            this.fontComboBox.Visible = ((bool)(resources.GetObject("fontComboBox.Visible")));
            this.fontComboBox.SelectedIndexChanged += new System.EventHandler(this.fontComboBox_SelectedIndexChanged);
            // 
            // unitsComboBox
            // 
            this.unitsComboBox.AccessibleDescription = resources.GetString("unitsComboBox.AccessibleDescription");
            this.unitsComboBox.AccessibleName = resources.GetString("unitsComboBox.AccessibleName");
            this.unitsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("unitsComboBox.Anchor")));
            this.unitsComboBox.AutoScroll = ((bool)(resources.GetObject("unitsComboBox.AutoScroll")));
            this.unitsComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("unitsComboBox.AutoScrollMargin")));
            this.unitsComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("unitsComboBox.AutoScrollMinSize")));
            this.unitsComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("unitsComboBox.BackgroundImage")));
            this.unitsComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("unitsComboBox.Dock")));
            this.unitsComboBox.Enabled = ((bool)(resources.GetObject("unitsComboBox.Enabled")));
            this.unitsComboBox.Font = ((System.Drawing.Font)(resources.GetObject("unitsComboBox.Font")));
            this.unitsComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unitsComboBox.ImeMode")));
            this.unitsComboBox.Location = ((System.Drawing.Point)(resources.GetObject("unitsComboBox.Location")));
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unitsComboBox.RightToLeft")));
			this.unitsComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Feet;
            this.unitsComboBox.Size = ((System.Drawing.Size)(resources.GetObject("unitsComboBox.Size")));
			this.unitsComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitsComboBox.TabIndex = ((int)(resources.GetObject("unitsComboBox.TabIndex")));
            this.unitsComboBox.Tooltip = "";
            this.unitsComboBox.Visible = ((bool)(resources.GetObject("unitsComboBox.Visible")));
			this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);
            // 
            // sizeComboBox
            // 
            this.sizeComboBox.AccessibleDescription = resources.GetString("sizeComboBox.AccessibleDescription");
            this.sizeComboBox.AccessibleName = resources.GetString("sizeComboBox.AccessibleName");
            this.sizeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("sizeComboBox.Anchor")));
            this.sizeComboBox.AutoScroll = ((bool)(resources.GetObject("sizeComboBox.AutoScroll")));
            this.sizeComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("sizeComboBox.AutoScrollMargin")));
            this.sizeComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("sizeComboBox.AutoScrollMinSize")));
            this.sizeComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sizeComboBox.BackgroundImage")));
            this.sizeComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("sizeComboBox.Dock")));
            this.sizeComboBox.Enabled = ((bool)(resources.GetObject("sizeComboBox.Enabled")));
            this.sizeComboBox.Font = ((System.Drawing.Font)(resources.GetObject("sizeComboBox.Font")));
            this.sizeComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("sizeComboBox.ImeMode")));
            this.sizeComboBox.Location = ((System.Drawing.Point)(resources.GetObject("sizeComboBox.Location")));
            this.sizeComboBox.Name = "sizeComboBox";
            this.sizeComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sizeComboBox.RightToLeft")));
            this.sizeComboBox.ShowPoints = false;
            this.sizeComboBox.Size = ((System.Drawing.Size)(resources.GetObject("sizeComboBox.Size")));
            this.sizeComboBox.TabIndex = ((int)(resources.GetObject("sizeComboBox.TabIndex")));
            this.sizeComboBox.Tooltip = "";
            this.sizeComboBox.Value = "";
            this.sizeComboBox.Visible = ((bool)(resources.GetObject("sizeComboBox.Visible")));
            this.sizeComboBox.ValueChanged += new System.EventHandler(this.sizeComboBox_ValueChanged);
            // 
            // contextComboBox
            // 
            this.contextComboBox.AccessibleDescription = resources.GetString("contextComboBox.AccessibleDescription");
            this.contextComboBox.AccessibleName = resources.GetString("contextComboBox.AccessibleName");
            this.contextComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("contextComboBox.Anchor")));
            this.contextComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("contextComboBox.BackgroundImage")));
            this.contextComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("contextComboBox.Dock")));
            this.contextComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contextComboBox.Enabled = ((bool)(resources.GetObject("contextComboBox.Enabled")));
            this.contextComboBox.Font = ((System.Drawing.Font)(resources.GetObject("contextComboBox.Font")));
            this.contextComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("contextComboBox.ImeMode")));
            this.contextComboBox.IntegralHeight = ((bool)(resources.GetObject("contextComboBox.IntegralHeight")));
            this.contextComboBox.ItemHeight = ((int)(resources.GetObject("contextComboBox.ItemHeight")));
            this.contextComboBox.Location = ((System.Drawing.Point)(resources.GetObject("contextComboBox.Location")));
            this.contextComboBox.MaxDropDownItems = ((int)(resources.GetObject("contextComboBox.MaxDropDownItems")));
            this.contextComboBox.MaxLength = ((int)(resources.GetObject("contextComboBox.MaxLength")));
			this.contextComboBox.Name = "contextComboBox";
			this.contextComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextComboBox.RightToLeft")));
			this.contextComboBox.Size = ((System.Drawing.Size)(resources.GetObject("contextComboBox.Size")));
			this.contextComboBox.TabIndex = ((int)(resources.GetObject("contextComboBox.TabIndex")));
			this.contextComboBox.Text = resources.GetString("contextComboBox.Text");
			this.contextComboBox.Visible = ((bool)(resources.GetObject("contextComboBox.Visible")));
			this.contextComboBox.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);
            // 
            // formatToolBar
            // 
            this.formatToolBar.AccessibleDescription = resources.GetString("formatToolBar.AccessibleDescription");
            this.formatToolBar.AccessibleName = resources.GetString("formatToolBar.AccessibleName");
            this.formatToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("formatToolBar.Anchor")));
            this.formatToolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("formatToolBar.Appearance")));
            this.formatToolBar.AutoSize = ((bool)(resources.GetObject("formatToolBar.AutoSize")));
            this.formatToolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("formatToolBar.BackgroundImage")));
            this.formatToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.boldButton,
            this.italicButton,
            this.underlinedButton});
            this.formatToolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("formatToolBar.ButtonSize")));
            this.formatToolBar.Divider = false;
            this.formatToolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("formatToolBar.Dock")));
            this.formatToolBar.DropDownArrows = ((bool)(resources.GetObject("formatToolBar.DropDownArrows")));
            this.formatToolBar.Enabled = ((bool)(resources.GetObject("formatToolBar.Enabled")));
            this.formatToolBar.Font = ((System.Drawing.Font)(resources.GetObject("formatToolBar.Font")));
            this.formatToolBar.ImageList = this.imageList;
            this.formatToolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("formatToolBar.ImeMode")));
            this.formatToolBar.Location = ((System.Drawing.Point)(resources.GetObject("formatToolBar.Location")));
            this.formatToolBar.Name = "formatToolBar";
            this.formatToolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("formatToolBar.RightToLeft")));
            this.formatToolBar.ShowToolTips = ((bool)(resources.GetObject("formatToolBar.ShowToolTips")));
            this.formatToolBar.Size = ((System.Drawing.Size)(resources.GetObject("formatToolBar.Size")));
            this.formatToolBar.TabIndex = ((int)(resources.GetObject("formatToolBar.TabIndex")));
            this.formatToolBar.TabStop = true;
            this.formatToolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("formatToolBar.TextAlign")));
            this.formatToolBar.Visible = ((bool)(resources.GetObject("formatToolBar.Visible")));
            this.formatToolBar.Wrappable = ((bool)(resources.GetObject("formatToolBar.Wrappable")));
            this.formatToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.formatToolBar_ButtonClick);
            // 
            // boldButton
            // 
            this.boldButton.Enabled = ((bool)(resources.GetObject("boldButton.Enabled")));
            this.boldButton.ImageIndex = ((int)(resources.GetObject("boldButton.ImageIndex")));
            this.boldButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.boldButton.Text = resources.GetString("boldButton.Text");
            this.boldButton.ToolTipText = resources.GetString("boldButton.ToolTipText");
            this.boldButton.Visible = ((bool)(resources.GetObject("boldButton.Visible")));
            // 
            // italicButton
            // 
            this.italicButton.Enabled = ((bool)(resources.GetObject("italicButton.Enabled")));
            this.italicButton.ImageIndex = ((int)(resources.GetObject("italicButton.ImageIndex")));
            this.italicButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.italicButton.Text = resources.GetString("italicButton.Text");
            this.italicButton.ToolTipText = resources.GetString("italicButton.ToolTipText");
            this.italicButton.Visible = ((bool)(resources.GetObject("italicButton.Visible")));
            // 
            // underlinedButton
            // 
            this.underlinedButton.Enabled = ((bool)(resources.GetObject("underlinedButton.Enabled")));
            this.underlinedButton.ImageIndex = ((int)(resources.GetObject("underlinedButton.ImageIndex")));
            this.underlinedButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.underlinedButton.Text = resources.GetString("underlinedButton.Text");
            this.underlinedButton.ToolTipText = resources.GetString("underlinedButton.ToolTipText");
            this.underlinedButton.Visible = ((bool)(resources.GetObject("underlinedButton.Visible")));
            // 
            // imageList
            // 
            this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // backgroundStyleLabel
            // 
            this.backgroundStyleLabel.AccessibleDescription = resources.GetString("backgroundStyleLabel.AccessibleDescription");
            this.backgroundStyleLabel.AccessibleName = resources.GetString("backgroundStyleLabel.AccessibleName");
            this.backgroundStyleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("backgroundStyleLabel.Anchor")));
            this.backgroundStyleLabel.AutoSize = ((bool)(resources.GetObject("backgroundStyleLabel.AutoSize")));
            this.backgroundStyleLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("backgroundStyleLabel.Dock")));
            this.backgroundStyleLabel.Enabled = ((bool)(resources.GetObject("backgroundStyleLabel.Enabled")));
            this.backgroundStyleLabel.Font = ((System.Drawing.Font)(resources.GetObject("backgroundStyleLabel.Font")));
            this.backgroundStyleLabel.Image = ((System.Drawing.Image)(resources.GetObject("backgroundStyleLabel.Image")));
            this.backgroundStyleLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("backgroundStyleLabel.ImageAlign")));
            this.backgroundStyleLabel.ImageIndex = ((int)(resources.GetObject("backgroundStyleLabel.ImageIndex")));
            this.backgroundStyleLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("backgroundStyleLabel.ImeMode")));
            this.backgroundStyleLabel.Location = ((System.Drawing.Point)(resources.GetObject("backgroundStyleLabel.Location")));
            this.backgroundStyleLabel.Name = "backgroundStyleLabel";
            this.backgroundStyleLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("backgroundStyleLabel.RightToLeft")));
            this.backgroundStyleLabel.Size = ((System.Drawing.Size)(resources.GetObject("backgroundStyleLabel.Size")));
            this.backgroundStyleLabel.TabIndex = ((int)(resources.GetObject("backgroundStyleLabel.TabIndex")));
            this.backgroundStyleLabel.Text = resources.GetString("backgroundStyleLabel.Text");
            this.backgroundStyleLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("backgroundStyleLabel.TextAlign")));
            this.backgroundStyleLabel.Visible = ((bool)(resources.GetObject("backgroundStyleLabel.Visible")));
            // 
            // horizontalLine2
            // 
            this.horizontalLine2.AccessibleDescription = resources.GetString("horizontalLine2.AccessibleDescription");
            this.horizontalLine2.AccessibleName = resources.GetString("horizontalLine2.AccessibleName");
            this.horizontalLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalLine2.Anchor")));
            this.horizontalLine2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizontalLine2.BackgroundImage")));
            this.horizontalLine2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalLine2.Dock")));
            this.horizontalLine2.Enabled = ((bool)(resources.GetObject("horizontalLine2.Enabled")));
            this.horizontalLine2.Font = ((System.Drawing.Font)(resources.GetObject("horizontalLine2.Font")));
            this.horizontalLine2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalLine2.ImeMode")));
            this.horizontalLine2.Location = ((System.Drawing.Point)(resources.GetObject("horizontalLine2.Location")));
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalLine2.RightToLeft")));
            this.horizontalLine2.Size = ((System.Drawing.Size)(resources.GetObject("horizontalLine2.Size")));
            this.horizontalLine2.TabIndex = ((int)(resources.GetObject("horizontalLine2.TabIndex")));
            this.horizontalLine2.TabStop = false;
            this.horizontalLine2.Text = resources.GetString("horizontalLine2.Text");
            this.horizontalLine2.Visible = ((bool)(resources.GetObject("horizontalLine2.Visible")));
            // 
            // backgroundStyleComboBox
            // 
            this.backgroundStyleComboBox.AccessibleDescription = resources.GetString("backgroundStyleComboBox.AccessibleDescription");
            this.backgroundStyleComboBox.AccessibleName = resources.GetString("backgroundStyleComboBox.AccessibleName");
            this.backgroundStyleComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("backgroundStyleComboBox.Anchor")));
            this.backgroundStyleComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backgroundStyleComboBox.BackgroundImage")));
            this.backgroundStyleComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("backgroundStyleComboBox.Dock")));
            this.backgroundStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backgroundStyleComboBox.Enabled = ((bool)(resources.GetObject("backgroundStyleComboBox.Enabled")));
            this.backgroundStyleComboBox.Font = ((System.Drawing.Font)(resources.GetObject("backgroundStyleComboBox.Font")));
            this.backgroundStyleComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("backgroundStyleComboBox.ImeMode")));
            this.backgroundStyleComboBox.IntegralHeight = ((bool)(resources.GetObject("backgroundStyleComboBox.IntegralHeight")));
            this.backgroundStyleComboBox.ItemHeight = ((int)(resources.GetObject("backgroundStyleComboBox.ItemHeight")));
            this.backgroundStyleComboBox.Location = ((System.Drawing.Point)(resources.GetObject("backgroundStyleComboBox.Location")));
            this.backgroundStyleComboBox.MaxDropDownItems = ((int)(resources.GetObject("backgroundStyleComboBox.MaxDropDownItems")));
            this.backgroundStyleComboBox.MaxLength = ((int)(resources.GetObject("backgroundStyleComboBox.MaxLength")));
            this.backgroundStyleComboBox.Name = "backgroundStyleComboBox";
            this.backgroundStyleComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("backgroundStyleComboBox.RightToLeft")));
            this.backgroundStyleComboBox.Size = ((System.Drawing.Size)(resources.GetObject("backgroundStyleComboBox.Size")));
            this.backgroundStyleComboBox.TabIndex = ((int)(resources.GetObject("backgroundStyleComboBox.TabIndex")));
            this.backgroundStyleComboBox.Text = resources.GetString("backgroundStyleComboBox.Text");
            this.backgroundStyleComboBox.Visible = ((bool)(resources.GetObject("backgroundStyleComboBox.Visible")));
            this.backgroundStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundStyleComboBox_SelectedIndexChanged);
            // 
            // horizontalComboBox
            // 
            this.horizontalComboBox.AccessibleDescription = resources.GetString("horizontalComboBox.AccessibleDescription");
            this.horizontalComboBox.AccessibleName = resources.GetString("horizontalComboBox.AccessibleName");
            this.horizontalComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalComboBox.Anchor")));
            this.horizontalComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizontalComboBox.BackgroundImage")));
            this.horizontalComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalComboBox.Dock")));
            this.horizontalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.horizontalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.horizontalComboBox.Enabled = ((bool)(resources.GetObject("horizontalComboBox.Enabled")));
            this.horizontalComboBox.Font = ((System.Drawing.Font)(resources.GetObject("horizontalComboBox.Font")));
            this.horizontalComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalComboBox.ImeMode")));
            this.horizontalComboBox.IntegralHeight = ((bool)(resources.GetObject("horizontalComboBox.IntegralHeight")));
            this.horizontalComboBox.ItemHeight = ((int)(resources.GetObject("horizontalComboBox.ItemHeight")));
            this.horizontalComboBox.Location = ((System.Drawing.Point)(resources.GetObject("horizontalComboBox.Location")));
            this.horizontalComboBox.MaxDropDownItems = ((int)(resources.GetObject("horizontalComboBox.MaxDropDownItems")));
            this.horizontalComboBox.MaxLength = ((int)(resources.GetObject("horizontalComboBox.MaxLength")));
            this.horizontalComboBox.Name = "horizontalComboBox";
            this.horizontalComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalComboBox.RightToLeft")));
            this.horizontalComboBox.Size = ((System.Drawing.Size)(resources.GetObject("horizontalComboBox.Size")));
            this.horizontalComboBox.TabIndex = ((int)(resources.GetObject("horizontalComboBox.TabIndex")));
            this.horizontalComboBox.Text = resources.GetString("horizontalComboBox.Text");
            this.horizontalComboBox.Visible = ((bool)(resources.GetObject("horizontalComboBox.Visible")));
            this.horizontalComboBox.SelectedIndexChanged += new System.EventHandler(this.horizontalComboBox_SelectedIndexChanged);
            // 
            // verticalComboBox
            // 
            this.verticalComboBox.AccessibleDescription = resources.GetString("verticalComboBox.AccessibleDescription");
            this.verticalComboBox.AccessibleName = resources.GetString("verticalComboBox.AccessibleName");
            this.verticalComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("verticalComboBox.Anchor")));
            this.verticalComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("verticalComboBox.BackgroundImage")));
            this.verticalComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("verticalComboBox.Dock")));
            this.verticalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.verticalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verticalComboBox.Enabled = ((bool)(resources.GetObject("verticalComboBox.Enabled")));
            this.verticalComboBox.Font = ((System.Drawing.Font)(resources.GetObject("verticalComboBox.Font")));
            this.verticalComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("verticalComboBox.ImeMode")));
            this.verticalComboBox.IntegralHeight = ((bool)(resources.GetObject("verticalComboBox.IntegralHeight")));
            this.verticalComboBox.ItemHeight = ((int)(resources.GetObject("verticalComboBox.ItemHeight")));
            this.verticalComboBox.Location = ((System.Drawing.Point)(resources.GetObject("verticalComboBox.Location")));
            this.verticalComboBox.MaxDropDownItems = ((int)(resources.GetObject("verticalComboBox.MaxDropDownItems")));
            this.verticalComboBox.MaxLength = ((int)(resources.GetObject("verticalComboBox.MaxLength")));
            this.verticalComboBox.Name = "verticalComboBox";
            this.verticalComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("verticalComboBox.RightToLeft")));
            this.verticalComboBox.Size = ((System.Drawing.Size)(resources.GetObject("verticalComboBox.Size")));
            this.verticalComboBox.TabIndex = ((int)(resources.GetObject("verticalComboBox.TabIndex")));
            this.verticalComboBox.Text = resources.GetString("verticalComboBox.Text");
            this.verticalComboBox.Visible = ((bool)(resources.GetObject("verticalComboBox.Visible")));
            this.verticalComboBox.SelectedIndexChanged += new System.EventHandler(this.verticalComboBox_SelectedIndexChanged);
            // 
            // backgroundColorComboBox
            // 
            this.backgroundColorComboBox.AccessibleDescription = resources.GetString("backgroundColorComboBox.AccessibleDescription");
            this.backgroundColorComboBox.AccessibleName = resources.GetString("backgroundColorComboBox.AccessibleName");
            this.backgroundColorComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("backgroundColorComboBox.Anchor")));
            this.backgroundColorComboBox.AutoScroll = ((bool)(resources.GetObject("backgroundColorComboBox.AutoScroll")));
            this.backgroundColorComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("backgroundColorComboBox.AutoScrollMargin")));
            this.backgroundColorComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("backgroundColorComboBox.AutoScrollMinSize")));
            this.backgroundColorComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backgroundColorComboBox.BackgroundImage")));
            this.backgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.backgroundColorComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("backgroundColorComboBox.Dock")));
            this.backgroundColorComboBox.Enabled = ((bool)(resources.GetObject("backgroundColorComboBox.Enabled")));
            this.backgroundColorComboBox.Font = ((System.Drawing.Font)(resources.GetObject("backgroundColorComboBox.Font")));
            this.backgroundColorComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("backgroundColorComboBox.ImeMode")));
            this.backgroundColorComboBox.Location = ((System.Drawing.Point)(resources.GetObject("backgroundColorComboBox.Location")));
            this.backgroundColorComboBox.Name = "backgroundColorComboBox";
            this.backgroundColorComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("backgroundColorComboBox.RightToLeft")));
            this.backgroundColorComboBox.ShowDefault = false;
            this.backgroundColorComboBox.ShowTransparent = false;
            this.backgroundColorComboBox.Size = ((System.Drawing.Size)(resources.GetObject("backgroundColorComboBox.Size")));
            this.backgroundColorComboBox.TabIndex = ((int)(resources.GetObject("backgroundColorComboBox.TabIndex")));
            this.backgroundColorComboBox.Tooltip = "";
            this.backgroundColorComboBox.Visible = ((bool)(resources.GetObject("backgroundColorComboBox.Visible")));
            this.backgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundColorCombobox_SelectedIndexChanged);
            // 
            // rotationComboBox
            // 
            this.rotationComboBox.AccessibleDescription = resources.GetString("rotationComboBox.AccessibleDescription");
            this.rotationComboBox.AccessibleName = resources.GetString("rotationComboBox.AccessibleName");
            this.rotationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rotationComboBox.Anchor")));
            this.rotationComboBox.AutoScroll = ((bool)(resources.GetObject("rotationComboBox.AutoScroll")));
            this.rotationComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("rotationComboBox.AutoScrollMargin")));
            this.rotationComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("rotationComboBox.AutoScrollMinSize")));
            this.rotationComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rotationComboBox.BackgroundImage")));
            this.rotationComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rotationComboBox.Dock")));
            this.rotationComboBox.Enabled = ((bool)(resources.GetObject("rotationComboBox.Enabled")));
            this.rotationComboBox.Font = ((System.Drawing.Font)(resources.GetObject("rotationComboBox.Font")));
            this.rotationComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rotationComboBox.ImeMode")));
            this.rotationComboBox.Location = ((System.Drawing.Point)(resources.GetObject("rotationComboBox.Location")));
            this.rotationComboBox.Name = "rotationComboBox";
            this.rotationComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rotationComboBox.RightToLeft")));
            this.rotationComboBox.Rotation = "";
            this.rotationComboBox.Size = ((System.Drawing.Size)(resources.GetObject("rotationComboBox.Size")));
            this.rotationComboBox.TabIndex = ((int)(resources.GetObject("rotationComboBox.TabIndex")));
            this.rotationComboBox.Tooltip = "";
            this.rotationComboBox.Visible = ((bool)(resources.GetObject("rotationComboBox.Visible")));
            this.rotationComboBox.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // sizeLabel
            // 
            this.sizeLabel.AccessibleDescription = resources.GetString("sizeLabel.AccessibleDescription");
            this.sizeLabel.AccessibleName = resources.GetString("sizeLabel.AccessibleName");
            this.sizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("sizeLabel.Anchor")));
            this.sizeLabel.AutoSize = ((bool)(resources.GetObject("sizeLabel.AutoSize")));
            this.sizeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("sizeLabel.Dock")));
            this.sizeLabel.Enabled = ((bool)(resources.GetObject("sizeLabel.Enabled")));
            this.sizeLabel.Font = ((System.Drawing.Font)(resources.GetObject("sizeLabel.Font")));
            this.sizeLabel.Image = ((System.Drawing.Image)(resources.GetObject("sizeLabel.Image")));
            this.sizeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("sizeLabel.ImageAlign")));
            this.sizeLabel.ImageIndex = ((int)(resources.GetObject("sizeLabel.ImageIndex")));
            this.sizeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("sizeLabel.ImeMode")));
            this.sizeLabel.Location = ((System.Drawing.Point)(resources.GetObject("sizeLabel.Location")));
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sizeLabel.RightToLeft")));
            this.sizeLabel.Size = ((System.Drawing.Size)(resources.GetObject("sizeLabel.Size")));
            this.sizeLabel.TabIndex = ((int)(resources.GetObject("sizeLabel.TabIndex")));
            this.sizeLabel.Text = resources.GetString("sizeLabel.Text");
            this.sizeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("sizeLabel.TextAlign")));
            this.sizeLabel.Visible = ((bool)(resources.GetObject("sizeLabel.Visible")));
            // 
            // comboBoxProperty
            // 
            this.comboBoxProperty.AccessibleDescription = resources.GetString("comboBoxProperty.AccessibleDescription");
            this.comboBoxProperty.AccessibleName = resources.GetString("comboBoxProperty.AccessibleName");
            this.comboBoxProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxProperty.Anchor")));
            this.comboBoxProperty.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxProperty.BackgroundImage")));
            this.comboBoxProperty.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxProperty.Dock")));
            this.comboBoxProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProperty.Enabled = ((bool)(resources.GetObject("comboBoxProperty.Enabled")));
            this.comboBoxProperty.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxProperty.Font")));
            this.comboBoxProperty.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxProperty.ImeMode")));
            this.comboBoxProperty.IntegralHeight = ((bool)(resources.GetObject("comboBoxProperty.IntegralHeight")));
            this.comboBoxProperty.ItemHeight = ((int)(resources.GetObject("comboBoxProperty.ItemHeight")));
            this.comboBoxProperty.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxProperty.Location")));
            this.comboBoxProperty.MaxDropDownItems = ((int)(resources.GetObject("comboBoxProperty.MaxDropDownItems")));
            this.comboBoxProperty.MaxLength = ((int)(resources.GetObject("comboBoxProperty.MaxLength")));
            this.comboBoxProperty.Name = "comboBoxProperty";
            this.comboBoxProperty.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxProperty.RightToLeft")));
            this.comboBoxProperty.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxProperty.Size")));
            this.comboBoxProperty.TabIndex = ((int)(resources.GetObject("comboBoxProperty.TabIndex")));
            this.comboBoxProperty.Text = resources.GetString("comboBoxProperty.Text");
            this.comboBoxProperty.Visible = ((bool)(resources.GetObject("comboBoxProperty.Visible")));
            this.comboBoxProperty.SelectedIndexChanged += new System.EventHandler(this.comboBoxProperty_SelectedIndexChanged);
            // 
            // GridTextSymbolEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.comboBoxProperty);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.rotationComboBox);
            this.Controls.Add(this.backgroundColorComboBox);
            this.Controls.Add(this.verticalComboBox);
            this.Controls.Add(this.horizontalComboBox);
            this.Controls.Add(this.backgroundStyleComboBox);
            this.Controls.Add(this.horizontalLine2);
            this.Controls.Add(this.backgroundStyleLabel);
            this.Controls.Add(this.horizontalLine1);
            this.Controls.Add(this.formatToolBar);
			this.Controls.Add(this.contextComboBox);
            this.Controls.Add(this.sizeComboBox);
            this.Controls.Add(this.unitsComboBox);
            this.Controls.Add(this.fontComboBox);
            this.Controls.Add(this.formatLabel);
			this.Controls.Add(this.contextLabel);
            this.Controls.Add(this.unitsLabel);
            this.Controls.Add(this.textColorComboBox);
            this.Controls.Add(this.textColorLabel);
            this.Controls.Add(this.verticalLabel);
            this.Controls.Add(this.horizontalLabel);
            this.Controls.Add(this.backgroundColorLabel);
            this.Controls.Add(this.rotationLabel);
            this.Controls.Add(this.labelProperty);
            this.Controls.Add(this.fontLabel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TextSymbolEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Handles a pick in the label-source list; items with index above Count - 3 are the
        /// expression entries, and the others are feature property names.
        /// </summary>
        private void comboBoxProperty_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                // With the five items from the Layer setter, Count - 3 is 2, so index 3
                // ("Expression...") and index 4 (the last slot) go to the editor.
                if (comboBoxProperty.SelectedIndex > comboBoxProperty.Items.Count-3)
                {
                    // "Expression..." opens the editor empty, while the last slot opens it with
                    // that expression so it can be edited.
                    if (comboBoxProperty.SelectedIndex == comboBoxProperty.Items.Count-2)
                    {
                        ExpressionEditor.ExpressionValue = "";
                    }
                    else
                    {
                        ExpressionEditor.ExpressionValue = comboBoxProperty.SelectedItem.ToString();
                    }

                    // Shows the editor as a dialog and waits for the result; events are then
                    // suppressed because the list is changed by code below.
                    DialogResult result = FormsUtilities.SetupDialog(ExpressionEditor);
                    reactToChanges = false;
                    if (result == DialogResult.OK)
                    {
                        // On OK the new expression becomes the label text and replaces the last
                        // slot, so it stays selectable.
                        this.currentSymbol.Text = ExpressionEditor.ExpressionValue;
                        comboBoxProperty.Items[comboBoxProperty.Items.Count - 1] = currentSymbol.Text;
                    }
                    else
                    {
                        // On cancel the selection goes back to the symbol's unchanged text,
                        // undoing the user's pick.
                        comboBoxProperty.SelectedItem = currentSymbol.Text;
                    }
                    reactToChanges = true;
                }
                else
                {
                    // A property name is stored wrapped in double quotes, e.g. Height becomes
                    // "\"Height\"".
                    currentSymbol.Text = "\"" + comboBoxProperty.SelectedItem.ToString() + "\"";
                }
            }
        }
    
        private void fontComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                this.currentSymbol.FontName = (string)this.fontComboBox.SelectedItem;
            }
        }

		/// <summary>
		/// Index 0 means map units and 1 device units; the units box is told the new context as
		/// well, and nothing is written if the context is unchanged.
		/// </summary>
		private void contextComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(reactToChanges)
			{
				SizeContext newContext = (contextComboBox.SelectedIndex == 0) ? SizeContext.MapUnits : SizeContext.DeviceUnits;
				if(currentSymbol.SizeContext != newContext)
				{
					currentSymbol.SizeContext = newContext;
					unitsComboBox.SizeContext = newContext;
				}
			}
		}

        /// <summary>
        /// On a unit change the size is converted so the rendered size stays the same, and the
        /// Points flag of the size box follows the new unit.
        /// </summary>
        private void unitsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                LengthUnit newUnit = (LengthUnit)unitsComboBox.SelectedItem;
                if (newUnit != currentSymbol.Unit)
                {
                    sizeComboBox.ShowPoints = (newUnit == LengthUnit.Points);

                    double sizeValue;
                    // The size parses only as a plain invariant-culture number, e.g. "2.5"; an
                    // expression or "2,5" fails, so the size text is kept as it is while the unit
                    // still changes.
                    if (double.TryParse(currentSymbol.SizeY, System.Globalization.NumberStyles.Float,
                                        System.Globalization.NumberFormatInfo.InvariantInfo, out sizeValue))
                    {
                        // Converts in two steps through meters: old unit to meters, then meters to
                        // the new unit.
                        sizeValue = LengthConversion.UnitToMeters(currentSymbol.Unit, sizeValue);
                        sizeValue = LengthConversion.MetersToUnit(newUnit, sizeValue);
                        // Events are suppressed so that setting the size box does not run
                        // sizeComboBox_ValueChanged and write SizeY a second time.
                        reactToChanges = false;
                        currentSymbol.SizeY = sizeValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        sizeComboBox.Value = currentSymbol.SizeY;
                        reactToChanges = true;
                    }
                    // The unit is stored last, since the conversion above reads the old unit from
                    // the symbol.
                    currentSymbol.Unit = newUnit;
                }
            }
        }

        private void sizeComboBox_ValueChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                currentSymbol.SizeY  = sizeComboBox.Value;                
            }
        }

        /// <summary>
        /// Flips a boolean stored as text: "true" in any case gives "false", and every other value,
        /// e.g. "" or "no", gives "true".
        /// </summary>
        private string ToggleBooleanString(string text)
        {
            if (text.ToLower() == "true")
            {
                return "false";
            }
            else
            {
                return "true";
            }
        }

        /// <summary>
        /// Unlike the other handlers this one does not check reactToChanges, so each click toggles
        /// the matching style flag on the symbol.
        /// </summary>
        private void formatToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == boldButton)
            {
                currentSymbol.Bold = ToggleBooleanString(currentSymbol.Bold);
            }
            else if (e.Button == italicButton)
            {
                currentSymbol.Italic  = ToggleBooleanString(currentSymbol.Italic);
            }
            else if (e.Button == underlinedButton)
            {
                currentSymbol.Underlined = ToggleBooleanString(currentSymbol.Underlined);
            }
        }
        private void textColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // The chosen colour is stored as the text form from Conversion, the same form the
                // Symbol setter reads back with StringToColor.
                string newColor = Conversion.ColorToString(this.textColorComboBox.Color);
                currentSymbol.ForegroundColor = newColor;
            }
        }


        private void backgroundStyleComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                // Maps the selected display string back to its enum through the EnumLocalizer,
                // then updates whether the background colour can be edited.
                currentSymbol.BackgroundStyle = (BackgroundStyle)EnumLocalizer.GetEnumValue(typeof(BackgroundStyle),
                    (string)backgroundStyleComboBox.SelectedItem);
                bool backgroundsEnabled = currentSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                this.backgroundColorComboBox.Enabled = backgroundsEnabled;
                this.backgroundColorLabel.Enabled = backgroundsEnabled;
            }
        }

        private void backgroundColorCombobox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                string newColor = Conversion.ColorToString(backgroundColorComboBox.Color);
                currentSymbol.BackgroundColor = newColor;
            }
        }

        private void horizontalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                // Items at or past the enum's value count are taken as expressions and stored as
                // is; earlier items are stored as the quoted enum name, e.g. "'Left'".
                int numEnums = Enum.GetValues(typeof(HorizontalAlignment)).Length;
                if (horizontalComboBox.SelectedIndex >= numEnums)
                {
                    currentSymbol.HorizontalAlignment = horizontalComboBox.SelectedItem.ToString();
                }
                else
                {
                    Enum enumValue = EnumLocalizer.GetEnumValue(typeof(HorizontalAlignment), (string)horizontalComboBox.SelectedItem);
                    currentSymbol.HorizontalAlignment = '\'' + enumValue.ToString() + '\'';
                }
            }
        }

        private void verticalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                // Same rule as horizontal alignment: indexes from the enum's value count on are
                // stored as raw text, lower ones as the quoted enum name.
                int numEnums = Enum.GetValues(typeof(VerticalAlignment)).Length;
                if (verticalComboBox.SelectedIndex >= numEnums)
                {
                    currentSymbol.VerticalAlignment = verticalComboBox.SelectedItem.ToString();
                }
                else
                {
                    Enum enumValue = EnumLocalizer.GetEnumValue(typeof(VerticalAlignment), (string)verticalComboBox.SelectedItem);
                    currentSymbol.VerticalAlignment = '\'' + enumValue.ToString() + '\'';
                }
            }
        }

        private void rotationComboBox_RotationChanged(object sender, System.EventArgs e)
        {
            if (reactToChanges)
            {
                // The rotation box's text, a number or an expression, is stored as given.
                currentSymbol.Rotation = rotationComboBox.Rotation;
            }
        }

    }
}
