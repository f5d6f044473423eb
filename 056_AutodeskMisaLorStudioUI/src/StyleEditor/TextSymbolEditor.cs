/*
 * Edits a vector layer's TextSymbol in place. The host sets Layer first, which fills the
 * field-name lists from the layer's feature source. It may then set FeatureTypeStyle, which
 * enables the controls that fit points shown as text, lines, or any other style. It then sets
 * Symbol, which loads every control from that symbol. Each change handler writes into the same
 * symbol object, so a caller holding it sees edits at once. reactToChanges is cleared while code
 * fills or rewrites controls so those changes are not copied back; constants are stored in single
 * quotes and field names in double quotes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;
using Autodesk.Gis.Utility;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    [ToolboxItem(false)]
    public partial class TextSymbolEditor : UserControl
    {
        public TextSymbolEditor()
        {
            InitializeComponent();

            // Resets the toolbar's button size to its default, overriding any size applied from
            // resources.
            formatToolBar.ButtonSize = System.Drawing.Size.Empty;

            //localize the enumerated combo boxes
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Ghosted,  LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Ghosted"));
            // Registers the display texts that GetDisplayValue and GetEnumValue later map in both
            // directions. Each text must be distinct within its enum, or the handlers could not
            // map a selected text back to one value.
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Opaque, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Opaque") );
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Transparent, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Transparent"));

            EnumLocalizer.SetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Center, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Center"));
            EnumLocalizer.SetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Left, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Left"));
            EnumLocalizer.SetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Right, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Right"));

            EnumLocalizer.SetDisplayValue(VerticalAlignment.Baseline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Baseline"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Bottom, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Bottom"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Capline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Capline"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Halfline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Halfline"));
            EnumLocalizer.SetDisplayValue(VerticalAlignment.Top, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Top"));

            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

            // Background styles are later selected and read back by display text, not by index, so
            // the order of these items is free.
            backgroundStyleComboBox.Items.AddRange(new object[] {
                    EnumLocalizer.GetDisplayValue(BackgroundStyle.Ghosted),
                    EnumLocalizer.GetDisplayValue(BackgroundStyle.Opaque),
                    EnumLocalizer.GetDisplayValue(BackgroundStyle.Transparent)
                });

            // The constants must come first: the alignment handler treats any index below the
            // enum's member count as a constant and any later index as a field name.
            this.horizontalComboBox.Items.AddRange(new object[] {
                    EnumLocalizer.GetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Center),
                    EnumLocalizer.GetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Left),
                    EnumLocalizer.GetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Right)
                });

            // Same rule as the horizontal list: the five constants occupy indexes 0 to 4, and
            // field names follow them.
            this.verticalComboBox.Items.AddRange(new object[] {
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Top)
               });

            // The order matters. Index 0 is MapUnits and index 1 is DeviceUnits, both in the
            // Symbol setter and in the context handler.
            this.contextComboBox.Items.AddRange(new object[] {
                    EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                    EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)
                });

            // Lists installed font families by name. A symbol's FontName is selected only if it
            // matches one of these names exactly.
            System.Drawing.FontFamily[] families = System.Drawing.FontFamily.Families;
            string[] fontNames = new string[families.Length];
            for (int i = 0; i < families.Length; i++)
            {
                fontNames[i] = families[i].Name;
            }
            this.fontComboBox.Items.AddRange(fontNames);
        }

        /// <summary>
        /// Write-only. It must be set before Symbol, because Symbol looks up the text and
        /// alignments in the lists built here. Expects a non-null layer with a non-null ResourceId.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            set
            {
                // Kept for ExpressionEditor, which builds its feature source from this layer the
                // first time it is used.
                this.layer = value;

                // The rotation and size combos receive the same layer so they can offer their own
                // choices based on it.
                rotationComboBox.Layer = this.layer;
                sizeComboBox.Layer = this.layer;

                // Horizontal Alignment Field Expression
                this.horizontalComboBox.Items.Clear();
                // The lists are rebuilt rather than appended to, so fields of a previous layer do
                // not linger after the constants.
                this.horizontalComboBox.Items.AddRange(new object[] {
                    EnumLocalizer.GetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Center),
                    EnumLocalizer.GetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Left),
                    EnumLocalizer.GetDisplayValue(Gis.ObjectModels.LayerDefinition.HorizontalAlignment.Right)
                });

                // Puts a divider after index 2, the last of the three constants, separating them
                // from field names appended below.
                this.horizontalComboBox.AddDividerUnderIndex(2);

                // Vertical Alignment Field Expression
                this.verticalComboBox.Items.Clear();
                this.verticalComboBox.Items.AddRange(new object[] {
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                    EnumLocalizer.GetDisplayValue(VerticalAlignment.Top)
               });

                // Divider after index 4, the last of the five vertical constants.
                this.verticalComboBox.AddDividerUnderIndex(4);

                // Label Property and corresponding expression
                this.comboBoxProperty.Items.Clear();

                // With an empty ResourceId no fields are queried and comboBoxProperty stays empty.
                // The Symbol setter checks for that empty list before writing into the custom
                // slot.
                if (layer.ResourceId.Length > 0)
                {
                    FeatureSourceHelper fsHelper = new FeatureSourceHelper(this.layer.ResourceId, this.layer.FeatureName);

                    // Field types in this array are left out of every list, including the enum's
                    // default value.
                    FeatureDataType[] filter = new FeatureDataType[] { default(FeatureDataType), FeatureDataType.DataType_Raster, FeatureDataType.DataType_Clob, FeatureDataType.DataType_BLOB };

                    // Returns only properties whose data type is not in the filter.
                    List<FeatureProperty> fsProperties = fsHelper.GetPropertiesExclusive(layer.FeatureName, filter);

                    foreach (FeatureProperty prop in fsProperties)
                    {
                        // Names are stored without quotes so they compare equal to StripQuotes
                        // applied to the symbol's Text.
                        this.comboBoxProperty.Items.Add(StripQuotes(prop.Name));

                        // String properties may also supply the horizontal and vertical alignment.
                        if (prop.DataType == FeatureDataType.DataType_String)
                        {
                            // Only string fields can act as alignment sources; they follow the
                            // constants in both alignment lists.
                            this.horizontalComboBox.Items.Add(StripQuotes(prop.Name));
                            this.verticalComboBox.Items.Add(StripQuotes(prop.Name));
                        }
                    }

                    // Divider after the last field name, above the two trailing entries.
                    comboBoxProperty.AddDividerUnderIndex(comboBoxProperty.Items.Count - 1);

                    // Two trailing entries follow the fields. The first, at index Count-2, opens
                    // the expression editor empty. The second, at Count-1, is a slot that shows a
                    // custom text or expression. The label handler relies on exactly this layout.
                    comboBoxProperty.Items.Add(LocalizedStrings.GetString("TextSymbolEditor.ComboExpressionItem"));
                    comboBoxProperty.Items.Add("");
                    // Widens the drop-down to fit the longest entry, such as a long expression
                    // placed in the custom slot.
                    FormsUtilities.SetComboBoxDropdownWidth(comboBoxProperty);
                }
            }
        }

        /// <summary>
        /// Write-only. Enables or disables controls by the kind of style being labelled; it changes
        /// no symbol data.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle FeatureTypeStyle
        {
            set
            {
                // A point style counts as text only when DisplayAsText is set; any other point
                // style falls through to the last branch.
                Autodesk.Gis.ObjectModels.LayerDefinition.PointTypeStyle pointTypeStyle = value as Autodesk.Gis.ObjectModels.LayerDefinition.PointTypeStyle;
                // Points shown as text can use both alignments and rotation. The placement radios
                // have no meaning here.
                if (pointTypeStyle != null && pointTypeStyle.DisplayAsText)
                {
                    radioButtonStandard.Enabled = false;
                    radioButtonAdvanced.Enabled = false;
                    horizontalLabel.Enabled = true;
                    verticalLabel.Enabled = true;
                    horizontalComboBox.Enabled = true;
                    verticalComboBox.Enabled = true;
                    rotationLabel.Enabled = true;
                    rotationComboBox.Enabled = true;
                }
                else if (value is Autodesk.Gis.ObjectModels.LayerDefinition.LineTypeStyle)
                {
                    // Line labels get the standard/advanced placement choice and vertical
                    // alignment only; horizontal alignment and rotation stay disabled.
                    radioButtonStandard.Enabled = true;
                    radioButtonAdvanced.Enabled = true;
                    horizontalLabel.Enabled = false;
                    verticalLabel.Enabled = true;
                    horizontalComboBox.Enabled = false;
                    verticalComboBox.Enabled = true;
                    rotationLabel.Enabled = false;
                    rotationComboBox.Enabled = false;
                }
                else
                {
                    // Any other style, including null and point styles without DisplayAsText,
                    // allows rotation only.
                    radioButtonStandard.Enabled = false;
                    radioButtonAdvanced.Enabled = false;
                    horizontalLabel.Enabled = false;
                    verticalLabel.Enabled = false;
                    horizontalComboBox.Enabled = false;
                    verticalComboBox.Enabled = false;
                    rotationLabel.Enabled = true;
                    rotationComboBox.Enabled = true;
                }
                
            }
        }

        /// <summary>
        /// Write-only. It loads every control from the symbol and keeps the object for the handlers
        /// to write into. Set it after Layer.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.TextSymbol Symbol
        {
            set
            {
                currentSymbol = value;

                // Guarantees AdvancedPlacement exists, because the placement radio handler writes
                // its ScaleLimit without a null check. 0.5 is the same value that handler uses for
                // advanced placement.
                if (currentSymbol.AdvancedPlacement == null)
                {
                    currentSymbol.AdvancedPlacement = new Autodesk.Gis.ObjectModels.LayerDefinition.AdvancedPlacement();
                    currentSymbol.AdvancedPlacement.ScaleLimit = 0.5;
                }

                // Stops the guarded handlers from copying the values being loaded back into the
                // symbol until the end of this setter.
                reactToChanges = false;
                
                // A ScaleLimit of zero or less means standard placement. The radio handler does
                // not check reactToChanges, so a change of checked state here writes 0.0 or 0.5
                // back into ScaleLimit; for example, -1 becomes 0.
                if (currentSymbol.AdvancedPlacement.ScaleLimit <= 0.0)
                {
                    radioButtonStandard.Checked = true;
                }
                else
                {
                    radioButtonAdvanced.Checked = true;
                }

                // For a field reference such as "NAME", the quotes are stripped so it matches the
                // unquoted field name in the list.
                string propName = StripQuotes(currentSymbol.Text);
                if (comboBoxProperty.Items.Count > 0 && !comboBoxProperty.Items.Contains( propName ))
                {
                    // A text value that matches no field is shown in the trailing custom slot,
                    // overwriting whatever was there. The slot only exists after Layer has been
                    // set with a non-empty ResourceId; otherwise the list is empty and is left so.
                    comboBoxProperty.Items[comboBoxProperty.Items.Count - 1] = propName;
                }
                // A value missing from the list and not placed in the slot, such as any text when
                // the list is empty, selects nothing.
                comboBoxProperty.SelectedItem = propName;
                // The font handler does not check reactToChanges, so selecting a font here also
                // writes the selected item back to FontName.
                fontComboBox.SelectedItem = currentSymbol.FontName;
                // Any size context other than MapUnits shows as DeviceUnits.
                contextComboBox.SelectedIndex = currentSymbol.SizeContext == SizeContext.MapUnits ? 0 : 1;
                unitsComboBox.SelectedItem = currentSymbol.Unit;
                sizeComboBox.Value = currentSymbol.SizeY;

                // Toggle states are read from string flags with a case-insensitive compare, so
                // "True" and "TRUE" also push the button. Any other text, including empty, leaves
                // it up.
                boldButton.Pushed = (string.Compare(currentSymbol.Bold, "true", true) == 0);
                italicButton.Pushed = (string.Compare(currentSymbol.Italic, "true", true) == 0);
                underlinedButton.Pushed = (string.Compare(currentSymbol.Underlined, "true", true) == 0);

                // Colors are stored as strings and converted through Conversion in both
                // directions.
                textColorComboBox.Color = Conversion.StringToColor(currentSymbol.ForegroundColor);

                // The combo holds localized display strings, so this selects by the display text.
                backgroundStyleComboBox.SelectedItem = EnumLocalizer.GetDisplayValue(currentSymbol.BackgroundStyle);
                // A transparent background has no color to pick, so the color picker and its label
                // are disabled. The background style handler applies the same rule on later
                // changes.
                bool enabled = currentSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                backgroundColorComboBox.Enabled = enabled;
                backgroundColorLabel.Enabled = enabled;
                backgroundColorComboBox.Color = Conversion.StringToColor(currentSymbol.BackgroundColor);

                string alignment;
                int index;

                // Enum.IsDefined compares names case-sensitively, so 'left' is not treated as a
                // constant and is looked up as typed.
                alignment = StripQuotes(currentSymbol.HorizontalAlignment);
                // StripQuotes makes both 'Left' and "Field" match their plain list entries. The
                // list holds localized display text, so a constant is mapped to its display text
                // before the lookup.
                if (Enum.IsDefined(typeof(Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment), alignment))
                {
                    alignment = EnumLocalizer.GetDisplayValue((Enum)Enum.Parse(typeof(Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment), alignment));
                }
                // The lookup is by text. For example, 'Left' becomes the display text for Left,
                // and "ROAD" matches a string field named ROAD.
                index = horizontalComboBox.Items.IndexOf(alignment);
                // Found: select it. Not found and nothing selected yet: show the first constant,
                // leaving the symbol's own value unchanged. Not found while something is selected:
                // the selected constant is written into the symbol.
                if (index > -1)
                {
                    horizontalComboBox.SelectedIndex = index;
                }
                else if (horizontalComboBox.SelectedIndex < 0)
                {
                    horizontalComboBox.SelectedIndex = 0;
                }
                else
                {

                    // The horizontalComboBox is not empty and therefore the current value set by the
                    // user is the expression and must be added back.
                    Enum horizontalValue = EnumLocalizer.GetEnumValue(typeof(Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment), horizontalComboBox.SelectedItem.ToString());
                    currentSymbol.HorizontalAlignment = "'" + horizontalValue.ToString() + "'";
                }

                // The same three-way lookup as for horizontal alignment, applied to the vertical
                // list.
                alignment = StripQuotes(currentSymbol.VerticalAlignment);
                if (Enum.IsDefined(typeof(VerticalAlignment), alignment))
                {
                    alignment = EnumLocalizer.GetDisplayValue((Enum)Enum.Parse(typeof(VerticalAlignment), alignment));
                }
                // For example, with a vertical value of 'Top', the constant's display text is
                // found at index 4 and selected.
                index = verticalComboBox.Items.IndexOf(alignment);
                if (index > -1)
                {
                    verticalComboBox.SelectedIndex = index;
                }
                else if (verticalComboBox.SelectedIndex < 0)
                {
                    verticalComboBox.SelectedIndex = 0;
                }
                else
                {
                    // The verticalComboBox is not empty and therefore the current value set by the
                    // user is the expression and must be added back.
                    Enum verticalValue = EnumLocalizer.GetEnumValue(typeof(VerticalAlignment), verticalComboBox.SelectedItem.ToString());
                    currentSymbol.VerticalAlignment = "'" + verticalValue.ToString() + "'";
                }

                // The rotation combo receives the raw rotation string, which it shows as-is.
                rotationComboBox.Rotation = currentSymbol.Rotation;

                // From here on, user changes in the guarded handlers write into currentSymbol.
                reactToChanges = true;
            }
        }

        /// <summary>
        /// Removes one pair of matching single or double quotes that wrap the whole string, only
        /// when the text is longer than two characters. 'Left' becomes Left. '' and "x" stay as
        /// they are. 'a'b' is kept because a second single quote appears before the last character.
        /// The input must not be null.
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
        /// Built on first use and then reused for every later call, so a later Layer change does
        /// not rebuild it with the new feature source. The field is disposed in Dispose.
        /// </summary>
        private ExpressionEditorUI ExpressionEditor
        {
            get
            {
                if (expressionEditor == null)
                {
                    // Needs the control to be inside a top-level control; the wait cursor covers
                    // the time taken to read the feature source.
                    this.TopLevelControl.Cursor = Cursors.WaitCursor;

                    FeatureSourceHelper props = new FeatureSourceHelper(this.layer.ResourceId, this.layer.FeatureName);

                    // Create a context to wrap our desired functionality
                    EvaluatorContextImp context = new EvaluatorContextImp(props, layer.FeatureName);
                    // OptionsInterfaceType.None is set on the context before the editor is
                    // constructed from it.
                    context.UIOptions = OptionsInterfaceType.None;
                    // The result type for label text is set to Text here, and the editor is
                    // built with that setting.
                    context.ExpectedResultType = ExpectedResultType.Text;
                    expressionEditor = new ExpressionEditorUI(context);
                    this.TopLevelControl.Cursor = Cursors.Arrow;
                }

                return expressionEditor;
            }
        }

        /// <summary>
        /// Walks up the parent chain to the nearest Form and stores it in topParent. The control
        /// must sit inside a Form, or the walk reaches a null parent.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Control.TopLevelControl returns null since the control is not yet sited, so we have to do this the hard way.
            Control topParent = this;
            while (!(topParent is Form))
                topParent = topParent.Parent;

            this.topParent = topParent;
        }

        /// <summary>
        /// Field entries write a double-quoted field name into Text. The two trailing entries open
        /// the expression editor. Its result is written to Text and to the custom slot on OK; on
        /// Cancel, the entry for the previous Text is selected again.
        /// </summary>
        private void comboBoxProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // Only the last two indexes pass this test. With 5 fields, Count is 7 and Count-3
                // is 4, so only index 5 (the expression entry) and index 6 (the custom slot) open
                // the editor.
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

                    // Shows the dialog through FormsUtilities.SetupDialog and returns its result.
                    DialogResult result = FormsUtilities.SetupDialog(this.ExpressionEditor);

                    // The list is rewritten below, which would re-enter this handler and reopen
                    // the editor unless reactToChanges is cleared first.
                    reactToChanges = false;

                    if (result == DialogResult.OK)
                    {
                        this.currentSymbol.Text = this.ExpressionEditor.ExpressionValue;
                        // The custom slot now shows the new expression, so a later Symbol load
                        // finds Text in the list.
                        this.comboBoxProperty.Items[this.comboBoxProperty.Items.Count - 1] = this.currentSymbol.Text;
                    }
                    else
                    {
                        // On Cancel, the selection returns to the entry for the unchanged Text, or
                        // to nothing if no entry matches.
                        this.comboBoxProperty.SelectedItem = StripQuotes(this.currentSymbol.Text);
                    }

                    reactToChanges = true;

                    return;
                }

                // Field references are stored in double quotes, the form StripQuotes removes again
                // when Symbol is loaded.
                this.currentSymbol.Text = "\"" + this.comboBoxProperty.SelectedItem.ToString() + "\"";
            }
        }

        /// <summary>
        /// Unlike most handlers here it ignores reactToChanges, so it also writes while Symbol is
        /// loading.
        /// </summary>
        private void fontComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.currentSymbol.FontName = (string)fontComboBox.SelectedItem;
        }

        private void contextComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // Index 0 is MapUnits and anything else is DeviceUnits, matching the order the
                // constructor used.
                SizeContext sizeContext = contextComboBox.SelectedIndex == 0 ? SizeContext.MapUnits : SizeContext.DeviceUnits;
                if (currentSymbol.SizeContext != sizeContext)
                {
                    currentSymbol.SizeContext = sizeContext;
                    // The units combo is told the new context so its unit choices follow it; the
                    // size value itself is not converted here.
                    unitsComboBox.SizeContext = sizeContext;
                }
            }
        }

        /// <summary>
        /// Converts the size into the newly chosen unit by going through meters from the old one.
        /// Unit is stored only after the conversion, because the conversion reads the old unit from
        /// the symbol.
        /// </summary>
        private void unitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                LengthUnit unit = unitsComboBox.SelectedItem;
                if (unit != this.currentSymbol.Unit)
                {

                    // The size combo shows points only while the chosen unit is Points.
                    sizeComboBox.ShowPoints = unit == LengthUnit.Points;

                    double value;
                    
                    // Parsed with the invariant culture. If SizeY is not a plain number, such as
                    // an expression, it is kept unchanged and only the unit changes.
                    if (double.TryParse(this.currentSymbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out value))
                    {
                        // convert to meters
                        value = LengthConversion.UnitToMeters(this.currentSymbol.Unit, value);

                        // convert to a specific unit
                        value = LengthConversion.MetersToUnit(unit, value);

                        // Writing to the size combo would raise ValueChanged; with reactToChanges
                        // cleared, that event does not write the value back again.
                        reactToChanges = false;

                        // set cached value
                        this.currentSymbol.SizeY = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        sizeComboBox.Value = this.currentSymbol.SizeY;

                        reactToChanges = true;
                    }

                    currentSymbol.Unit = unit;
                }
            }
        }

        private void sizeComboBox_ValueChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // Copies the size text exactly as the combo reports it, so it may be a number or
                // an expression.
                this.currentSymbol.SizeY = sizeComboBox.Value;
            }
        }

        /// <summary>
        /// Returns "false" only for a case-insensitive "true"; anything else, such as "false", "",
        /// or "1", gives "true". The input must not be null.
        /// </summary>
        private string ToggleBooleanString(string text)
        {
            if (text.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "true")
            {
                return "false";
            }
            else
            {
                return "true";
            }
        }

        /// <summary>
        /// Flips the symbol's own stored flag rather than reading the button's Pushed state. The
        /// two stay in step because the Symbol setter pushes each button from the same flag.
        /// </summary>
        private void formatToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == boldButton)
            {
                currentSymbol.Bold = this.ToggleBooleanString(currentSymbol.Bold);
            }
            else if (e.Button == italicButton)
            {
                currentSymbol.Italic = this.ToggleBooleanString(currentSymbol.Italic);
            }
            else if (e.Button == underlinedButton)
            {
                currentSymbol.Underlined = this.ToggleBooleanString(currentSymbol.Underlined);
            }
        }

        private void textColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // The color is converted back to the same string form that the Symbol setter reads
                // with StringToColor.
                string colorAbgr = Conversion.ColorToString(textColorComboBox.Color);
                this.currentSymbol.ForegroundColor = colorAbgr;
            }
        }

        private void backgroundStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // Maps the selected display text back to the enum value through the texts
                // registered in the constructor.
                currentSymbol.BackgroundStyle = (BackgroundStyle)EnumLocalizer.GetEnumValue(typeof(BackgroundStyle), this.backgroundStyleComboBox.SelectedItem.ToString());
                bool enabled = currentSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                backgroundColorComboBox.Enabled = enabled;
                backgroundColorLabel.Enabled = enabled;
            }
        }

        private void backgroundColorCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                string colorAbgr = Conversion.ColorToString(backgroundColorComboBox.Color);
                this.currentSymbol.BackgroundColor = colorAbgr;
            }
        }

        private void horizontalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // The constants fill the first indexes, one per enum member. Any index from the
                // member count up is a string field name. With Center, Left, Right and a field
                // ROAD, index 3 stores "ROAD" in double quotes, while index 1 stores 'Left'.
                int aligmentCount = Enum.GetValues(typeof(Gis.ObjectModels.LayerDefinition.HorizontalAlignment)).Length;
                if (this.horizontalComboBox.SelectedIndex >= aligmentCount)
                {
                    this.currentSymbol.HorizontalAlignment = "\"" + this.horizontalComboBox.SelectedItem.ToString() + "\"";
                }
                else
                {
                    Enum value = EnumLocalizer.GetEnumValue(typeof(Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment), this.horizontalComboBox.SelectedItem.ToString());
                    currentSymbol.HorizontalAlignment = "'" + value.ToString() + "'";
                }
            }
        }

        private void verticalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // Same split as for horizontal alignment. Indexes 0 to 4 are the vertical
                // constants, and any later index is a field name.
                int aligmentCount = Enum.GetValues(typeof(VerticalAlignment)).Length;
                if (this.verticalComboBox.SelectedIndex >= aligmentCount)
                {
                    this.currentSymbol.VerticalAlignment = "\"" + this.verticalComboBox.SelectedItem.ToString() + "\"";
                }
                else
                {
                    Enum value = EnumLocalizer.GetEnumValue(typeof(VerticalAlignment), this.verticalComboBox.SelectedItem.ToString());
                    currentSymbol.VerticalAlignment = "'" + value.ToString() + "'";
                }
            }
        }

        private void rotationComboBox_RotationChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                // Copies the rotation string as the combo reports it.
                currentSymbol.Rotation = rotationComboBox.Rotation;
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so one click runs it for each button whose state
        /// changes. Standard writes a ScaleLimit of 0 and advanced writes 0.5; the Symbol setter
        /// reads these back as standard (&lt;= 0) and advanced. The designer checks Advanced before
        /// wiring this handler, so that initial state does not trigger it.
        /// </summary>
        private void radioButtonPlacement_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonStandard.Checked)
            {
                currentSymbol.AdvancedPlacement.ScaleLimit = 0.0f;
            }
            else 
            {
                currentSymbol.AdvancedPlacement.ScaleLimit = 0.5f;
            }
        }

        /// <summary>
        /// Created lazily by ExpressionEditor and disposed in Dispose.
        /// </summary>
        private Autodesk.Gis.UI.ExpressionEditor.ExpressionEditorUI expressionEditor = null;
        private Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition layer = null;
        /// <summary>
        /// The symbol being edited. Handlers write into this object directly, so it must be set
        /// through Symbol before any user interaction.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.TextSymbol currentSymbol = null;
        private System.Windows.Forms.RadioButton radioButtonStandard;
        private System.Windows.Forms.RadioButton radioButtonAdvanced;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// When false, the guarded handlers skip writing to currentSymbol. Code that fills or
        /// rewrites controls clears it and sets it back afterwards.
        /// </summary>
        private bool reactToChanges = true;

        /// <summary>
        /// The Form found by OnLoad when it walks up the parent chain.
        /// </summary>
        private Control topParent = null;
    }
}
