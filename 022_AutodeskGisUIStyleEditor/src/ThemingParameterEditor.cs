/*
 * Edits one style parameter either as a pair of values, shown as second editor, arrow and first
 * editor, or as a single expression, and writes the result by reflection into a string property on
 * each of two caller-supplied objects. SetContents must run first: it binds the two properties,
 * creates value editors suited to the DataType, lays them out in this tool strip or, for colors,
 * in a hosted panel with a transparency slider, and then calls AcceptNewValue. Editor ValueChanged
 * events go through UpdateValue into FirstValue and SecondValue. AcceptNewValue then switches the
 * display between the constant editors and the expression label according to ValueIsExpression.
 * The expression button opens a cached expression dialog or, while an expression is set, offers to
 * reset both values to DefaultValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.Utility;
using Autodesk.Gis.Forms;
using Autodesk.Gis.Map.HiPPI;
using LengthUnit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit;


namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Tool strip row for one parameter; SetContents lays out its item list, and tab handling is
    /// split between the strip itself and its hosted editors.
    /// </summary>
    internal class ThemingParameterEditor : BorderlessToolStrip
    {
        public ThemingParameterEditor()
        {
            InitializeComponent();

            // HiDPI support
            EDITOR_WIDTH = Convert.ToInt32(EDITOR_WIDTH * dpiScalingValue);
            // Each instance scales its width fields once for the current DPI; Convert.ToInt32
            // rounds half to even, so at 150% scaling 115 becomes 172 and 20 becomes 30.
            MIN_DISPLAY_WIDTH = Convert.ToInt32(MIN_DISPLAY_WIDTH * dpiScalingValue);
            // Icons are 16 pixels times the scale, e.g. 24 at 150%; the color layout reuses this
            // size for unitPanel.
            imageSize = Convert.ToInt32(16 * dpiScalingValue);
            ImageScalingSize = new Size(imageSize, imageSize);

            // The button starts with the edit-expression icon; AcceptNewValue swaps it for the
            // remove icon while an expression is set.
            threeDToolStripButtonExpression.Image = HiDpi.StretchBitmap(global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Expression_Builder_16x16, imageSize, imageSize);
            threeDToolStripButtonExpression.AutoSize = true;
            threeDToolStripButtonExpression.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            threeDToolStripButtonExpression.Width = imageSize;

            // The arrow image comes from the designer resources; SetContents clears it when the
            // data type has only one real editor.
            toolStripLabelArrow.Image = HiDpi.StretchBitmap(toolStripLabelArrow.Image, imageSize, imageSize);
            toolStripLabelArrow.AutoSize = true;
            toolStripLabelArrow.ImageScaling = ToolStripItemImageScaling.SizeToFit;
           
        }

        public LengthUnit Unit
        {
            // Write-only; forwards the unit to whichever editors exist. Before SetContents both
            // are null, so the setter does nothing.
            set
            {
                // Notify the editors that the unit changed.
                if (this.firstEditor != null)
                    firstEditor.Unit = value;

                if (this.secondEditor != null)
                    secondEditor.Unit = value;
            }
        }

        public string DefaultValue
        {
            // The value both properties fall back to when the user removes an expression; starts
            // as an empty string.
            set { this.defaultValue = value; }
        }


        /// <summary>
        /// Brings the visible state in line with the current property values. SetContents must have
        /// run, since this reads FirstValue and uses both editors. The alreadyAccepting flag stops
        /// re-entry: setting an editor's Value can raise ValueChanged, which goes through
        /// UpdateValue back here, and that nested call returns at once.
        /// </summary>
        public void AcceptNewValue()
        {
            if (!this.alreadyAccepting)
            {
                this.alreadyAccepting = true;
                // In expression mode FirstValue and SecondValue hold the same text, because
                // UpdateValue writes one expression into both.
                if (ValueIsExpression())
                {
                    // Switch on the expression representation.

                    this.toolStripLabelExpression.Text = FirstValue; // The same value as "SecondValue".

                    this.toolStripLabelExp.Visible = true;
                    this.toolStripLabelExpression.Visible = true;
                    (this.firstEditor as ToolStripItem).Visible = false;

                    // With the arrow hidden and the second editor disabled, the expression label
                    // is the only active display.
                    this.toolStripLabelArrow.DisplayStyle = ToolStripItemDisplayStyle.None;
                    (this.secondEditor as ToolStripItem).Enabled = false;

                    this.threeDToolStripButtonExpression.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Remove_expression_16x16;
                    this.threeDToolStripButtonExpression.ToolTipText = LocalizedStrings.GetString("ConstantParameterEditor.DeleteExpression");
                }
                else
                {
                    // Switch off the expression representation.

                    if (this.firstEditor.Value != FirstValue)
                        this.firstEditor.Value = FirstValue;

                    // Values are assigned only when they differ, so an editor that already shows
                    // the value raises no extra ValueChanged.
                    if (this.secondEditor.Value != SecondValue)
                        this.secondEditor.Value = SecondValue;

                    this.toolStripLabelExp.Visible = false;
                    this.toolStripLabelExpression.Visible = false;
                    (this.firstEditor as ToolStripItem).Visible = true;

                    this.toolStripLabelArrow.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    (this.secondEditor as ToolStripItem).Enabled = true;

                    this.threeDToolStripButtonExpression.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Expression_Builder_16x16;
                    this.threeDToolStripButtonExpression.ToolTipText = LocalizedStrings.GetString("ConstantParameterEditor.EditExpression");
                }
                // Cleared only after both editors and all labels are updated, so nested calls from
                // change events raised above skip the display switch.
                this.alreadyAccepting = false;
            }
        }

        /// <summary>
        /// Reads and writes the bound property on firstInstance through the PropertyInfo found in
        /// SetContents; the getter casts, so the property must hold a string.
        /// </summary>
        private string FirstValue
        {
            get { return (string)firstPropertyInfo.GetValue(firstInstance, null); }
            set { firstPropertyInfo.SetValue(firstInstance, value, null); }
        }

        /// <summary>
        /// Same as FirstValue, for the property bound on secondInstance.
        /// </summary>
        private string SecondValue
        {
            get { return (string)secondPropertyInfo.GetValue(secondInstance, null); }
            set { secondPropertyInfo.SetValue(secondInstance, value, null); }
        }

        /// <summary>
        /// Editor callbacks; each writes only its own property and then refreshes the display.
        /// </summary>
        private void OnFirstValueChanged(object sender)
        {
            UpdateValue(true, false, false);
        }

        private void OnSecondValueChanged(object sender)
        {
            UpdateValue(false, true, false);
        }

        /// <summary>
        /// Copies editor or expression values into the bound properties, then refreshes the
        /// display. first and second choose which property is written from its editor. bExpression
        /// overrides both flags and writes the expression dialog's value into both properties.
        /// </summary>
        private void UpdateValue(bool first, bool second, bool bExpression)
        {
            if (bExpression)
            {
                FirstValue = ExpressionEditor.ExpressionValue;
                SecondValue = ExpressionEditor.ExpressionValue;

                // TransparencySlider exists only after a color layout; for other types this check
                // skips the disable.
                if (TransparencySlider != null)
                {
                    TransparencySlider.Enabled = false;
                    transparencyEditor.Enabled = false;
                }
            }
            else
            {
                if (first)
                {
                    // Color values carry the slider's alpha: the editor supplies R, G and B and
                    // the slider supplies A. This depends on SetContents having built the slider
                    // for these same color types.
                    if ((dataType == DataType.Color) || (dataType == DataType.ColorDef) || (dataType == DataType.ColorDefSize))
                    {                    
                        TrackBar bar = TransparencySlider.Control as TrackBar;
                        // Worked example: slider at 25 gives (100 - 25) / 100.0 * 255 = 191.25,
                        // truncated to 191.
                        uint opacity = ((uint)(((100 - bar.Value) / 100.0) * 255));  //Bar is inverted
                        Color color = DataConversion.StringToColor(firstEditor.Value);
                        // Any alpha in the editor's own color string is replaced by the slider's
                        // value.
                        color = Color.FromArgb((byte)opacity, (int)color.R, (int)color.G, (int)color.B);
                        FirstValue = DataConversion.ColorToString(color);
                        TransparencySlider.Enabled = true;
                        transparencyEditor.Enabled = true;
                    }
                    else
                    {
                        // Other data types store the editor's string unchanged.
                        FirstValue = firstEditor.Value;
                    }
                }
                if (second)
                {
                    if ((dataType == DataType.Color) || (dataType == DataType.ColorDef) || (dataType == DataType.ColorDefSize))
                    {
                        TrackBar bar = TransparencySlider.Control as TrackBar;
                        uint opacity = ((uint)(((100 - bar.Value) / 100.0) * 255));  //Bar is inverted
                        Color color = DataConversion.StringToColor(secondEditor.Value);
                        color = Color.FromArgb((byte)opacity, (int)color.R, (int)color.G, (int)color.B);
                        // Same alpha merge as for the first value, so both colors share the
                        // slider's transparency.
                        SecondValue = DataConversion.ColorToString(color);
                        TransparencySlider.Enabled = true;
                        transparencyEditor.Enabled = true;
                    }
                    else
                    {
                        SecondValue = secondEditor.Value;
                    }
                }

            }

            // Runs after every write so the display follows the new values, whether they now form
            // an expression or a constant.
            AcceptNewValue();
        }

        /// <summary>
        /// Binds the editor to two objects and property names, creates the editors for dataType and
        /// lays them out. It can be called again for a new parameter; the cached expression dialog
        /// is dropped first because its result type depends on dataType.
        /// </summary>
        public void SetContents(IStyleEditorContext context,
            object firstInstance, string firstProperty,
            object secondInstance, string secondProperty,
            string name, DataType dataType, string description,
            LengthUnit unit)
        {
            // Something changed, expression may no longer be valid. Force a rebuild when ExpressionEditor next invoked.
            expressionEditor = null;

            this.context = context;

            this.firstInstance = firstInstance;
            // GetProperty finds a public property by its exact name; FirstValue and SecondValue
            // then read and write it as a string.
            this.firstPropertyInfo = firstInstance.GetType().GetProperty(firstProperty);
            this.secondInstance = secondInstance;
            this.secondPropertyInfo = secondInstance.GetType().GetProperty(secondProperty);
            this.dataType = dataType;
            this.toolStripLabelName.Text = name;

            this.toolStripLabelName.ToolTipText = description;

            // Reset so that the single-editor types below fall through to the EmptyEditor branch.
            this.secondEditor = null;
            // Colors, line thickness, rotation, distances and font height get two editors of the
            // same kind; every other type gets only a first editor.
            switch (dataType)
            {
                case DataType.Color:
                case DataType.ColorDef:
                case DataType.ColorDefSize:
                    this.firstEditor = new ColorEditor() { Context = this.context };
                    this.secondEditor = new ColorEditor() { Context = this.context };
                    break;

                case DataType.LineThickness:
                    this.firstEditor = new LineThicknessEditor();
                    this.secondEditor = new LineThicknessEditor();
                    break;

                case DataType.Rotation:
                    this.firstEditor = new RotationEditor();
                    this.secondEditor = new RotationEditor();
                    break;

                case DataType.HorizontalAlignment:
                    this.firstEditor = new HorizontalAlignmentEditor();
                    break;

                case DataType.VerticalAlignment:
                    this.firstEditor = new VerticalAlignmentEditor();
                    break;

                case DataType.Markup:
                    this.firstEditor = new MarkupEditor();
                    break;

                case DataType.Angle:
                case DataType.Double:
                    this.firstEditor = new RealEditor();
                    break;

                case DataType.Distance:
                case DataType.Distance_Feet:
                case DataType.Distance_Inch:
                case DataType.SizeContext_Feet:
                case DataType.SizeContext_Inch:
                    this.firstEditor = new MillimeterEditor();
                    this.secondEditor = new MillimeterEditor();
                    break;

                case DataType.Integer32:
                    this.firstEditor = new IntegerEditor();
                    break;

                case DataType.Boolean:
                    this.firstEditor = new BooleanEditor();
                    break;

                case DataType.FontName:
                    this.firstEditor = new FontNameEditor();
                    break;

                case DataType.FontHeight:
                    this.firstEditor = new FontHeightEditor();
                    this.secondEditor = new FontHeightEditor();
                    break;

                default:
                    this.firstEditor = new StringEditor();
                    break;
            }

            // Single-valued types pair their editor with an EmptyEditor, so the code below can
            // treat secondEditor as non-null. The arrow image is dropped because there is no pair
            // to point between.
            if (this.secondEditor == null)
            {
                this.secondEditor = new EmptyEditor();
                this.toolStripLabelArrow.Image = null; // remove the arrow
            }

            this.firstEditor.Unit = unit;
            // Each call subscribes to freshly created editors; Dispose unsubscribes whichever
            // editors are current.
            this.firstEditor.ValueChanged += OnFirstValueChanged;

            this.secondEditor.Unit = unit;
            this.secondEditor.ValueChanged += OnSecondValueChanged;


            // The designer adds five items and the default layout inserts two editors, giving
            // seven. A count of seven means a previous default layout's editors are still present
            // and must be removed.
            if (Items.Count == NUM_ITEMS_WHEN_INITIALIZED)
            {
                // These items are added in the SetContents() method (and are not
                // present in the UI) so remove before adding them

                // Layout is: [<name>] [<2nd editor>] [left align button] [<1st editor>] [<expression> update]

                Items.RemoveAt(FIRST_EDITOR_INDEX);
                // Index 3 is removed before index 0 because the first editor sits at 3 only while
                // the second is still at 0. Removing 0 first would shift it to 2. Worked: [2nd,
                // arrow, button, 1st, ...] loses 3, then 0.
                Items.RemoveAt(SECOND_EDITOR_INDEX);
            }
            switch (dataType)
            {
                case DataType.Color:
                case DataType.ColorDef:
                case DataType.ColorDefSize:
                    // Colors use their own layout: a fixed-size panel, hosted as the strip's only
                    // item, holding a transparency strip and a unit strip with the editors and
                    // labels.
                    Panel colorPanel = new Panel();

                    // Layout the panel
                    colorPanel.Location = new System.Drawing.Point(0, 0);
                    colorPanel.AutoSize = false;
                    colorPanel.Size = new System.Drawing.Size(Convert.ToInt32(390 * dpiScalingValue), Convert.ToInt32(70 * dpiScalingValue));
                    colorPanel.MinimumSize = new System.Drawing.Size(Convert.ToInt32(390 * dpiScalingValue), Convert.ToInt32(70 * dpiScalingValue));
                    colorPanel.Padding = new Padding(0);

                    ToolStripControlHost controlHost = new ToolStripControlHost(colorPanel);

                    // Leaves the hosted panel as this strip's only item; the designer items are
                    // added to unitPanel below instead.
                    Items.Clear();
                    Items.Add(controlHost);

                    //Create the transparency bar on the left side of the panel.
                    BorderlessToolStrip transparencyPanel = new BorderlessToolStrip();
                    this.TransparencySlider = new TransparencyEditor();
                    ToolStripLabel transparencyLabel = new ToolStripLabel(LocalizedStrings.GetString("TransparencyLabel"));
                    this.transparencyEditor = new IntegerEditor();

                    //Convert alpha bytes (0-255) to percentile
                    Color color = DataConversion.StringToColor(FirstValue);
                    // Converts the first value's alpha to a 0-100 transparency: A = 191 gives (255
                    // - 191) / 255.0 * 100 = 25.1, truncated to 25, which matches the opacity
                    // UpdateValue computes from 25. An empty color, as for an expression, starts
                    // at 0.
                    int transparency;
                    if (color.IsEmpty)
                        transparency = 0;
                    else
                        transparency = (int)(((255 - color.A) / 255.0) * 100);
     
                    //Layout transparency panel
                    transparencyPanel.GripStyle = ToolStripGripStyle.Hidden;
                    this.TransparencySlider.Alignment = ToolStripItemAlignment.Right;
                    this.TransparencySlider.Margin = new Padding(0, 0, 0, 0);
                    this.TransparencySlider.ToolTipText = LocalizedStrings.GetString("TransparencyDescription");
                    this.TransparencySlider.Value = transparency;
                    transparencyPanel.Items.Add(this.TransparencySlider);
                    transparencyPanel.Items.Add(transparencyLabel);
                    transparencyPanel.TabIndex = 1;

                    //Transparency label layout
                    this.transparencyEditor.Width = Convert.ToInt32(37 * dpiScalingValue);
                    // The numeric box is limited to 0-100 to match the slider's percentage scale.
                    this.transparencyEditor.MinValue = 0;
                    this.transparencyEditor.MaxValue = 100;
                    this.transparencyEditor.Value = transparency.ToString();
                    this.transparencyEditor.Alignment = ToolStripItemAlignment.Right;
                    // UpdateValue here still reads the slider's old position. Setting the slider
                    // below raises its ValueChanged, whose handler rewrites both colors with the
                    // new value and writes the box back. The exchange ends because setting a
                    // TrackBar to the value it already has raises no event.
                    this.transparencyEditor.ValueChanged += (object sender) =>
                    {
                        UpdateValue(true, true, false);

                        this.TransparencySlider.Value = DataConversion.LocaleIndependentStringToInteger(this.transparencyEditor.Value);

                        //Upgrade colors here due to slider
                        ((ColorEditor)this.firstEditor).Control.Refresh();
                        ((ColorEditor)this.secondEditor).Control.Refresh(); 

                    };
                    // Inserted at index 0 so the numeric box comes before the slider and its
                    // label.
                    transparencyPanel.Items.Insert(0, this.transparencyEditor);
                    colorPanel.Controls.Add(transparencyPanel);
                  
                    //Create the rest of the panel on the right side
                    BorderlessToolStrip unitPanel = new BorderlessToolStrip();

                    // Set image size
                    unitPanel.ImageScalingSize = new Size(imageSize, imageSize);

                    // layout the toolstrip depend on if name (Defualt Value) field is available
                    if (string.IsNullOrEmpty(name))
                    {
                        // With no name, the name label is left out of unitPanel and so is not
                        // shown in the color layout.
                        unitPanel.Items.AddRange(new ToolStripItem[] { toolStripLabelArrow, threeDToolStripButtonExpression,
                                                                                 toolStripLabelExpression, toolStripLabelExp });
                    }
                    else
                    {
                        unitPanel.Items.AddRange(new ToolStripItem[] { toolStripLabelArrow, threeDToolStripButtonExpression,
                                                                                 toolStripLabelExpression, toolStripLabelExp, toolStripLabelName });
                    }
                    unitPanel.TabIndex = 0;
                    unitPanel.GripStyle = ToolStripGripStyle.Hidden;


                    // Add and layout the first editor
                    ToolStripItem firstEditorItem = this.secondEditor as ToolStripItem;  // changed sides in one of the styles, weird
                    // Here the variable names are crossed: firstEditorItem holds secondEditor and
                    // goes to SECOND_EDITOR_INDEX, while secondEditorItem holds firstEditor and
                    // goes to FIRST_EDITOR_INDEX. This gives the same item order as the default
                    // layout.
                    firstEditorItem.Alignment = ToolStripItemAlignment.Right;
                    firstEditorItem.Margin = new Padding(0, 0, 0, 0);
                    firstEditorItem.AutoSize = false;
                    // Color editors are EDITOR_WIDTH - 20 wide, e.g. 95 pixels at 100% scaling.
                    firstEditorItem.Width = EDITOR_WIDTH - 20;
                    firstEditorItem.ToolTipText = description;
                    unitPanel.Items.Insert(SECOND_EDITOR_INDEX, this.secondEditor as ToolStripItem); // [2nd editor]


                    // Add and layout the second editor
                    ToolStripItem secondEditorItem = this.firstEditor as ToolStripItem;
                    secondEditorItem.Alignment = ToolStripItemAlignment.Right;
                    secondEditorItem.Margin = new Padding(0, 0, 6, 0);
                    secondEditorItem.AutoSize = false;
                    secondEditorItem.Width = EDITOR_WIDTH - 20;
                    secondEditorItem.ToolTipText = description;
                    unitPanel.Items.Insert(FIRST_EDITOR_INDEX, this.firstEditor as ToolStripItem); // [1st editor]

                    // Prevent item clicked on blank space because of slider 
                    unitPanel.ItemClicked += ThemingParameterEditor_ItemClicked;

                    // Add the toolstrips to the panel
                    colorPanel.Controls.Add(unitPanel);

                    // layout the toolstrip depend on if the display width too small
                    if (unitPanel.Items[5].Width > EDITOR_WIDTH - MIN_DISPLAY_WIDTH)
                    {
                        // After both inserts the items are [2nd editor, arrow, button, 1st editor,
                        // expression label, exp label, optional name], so index 5 is
                        // toolStripLabelExp. At 100% scaling it is capped at 115 - 20 = 95 pixels.
                        unitPanel.Items[5].AutoSize = false;
                        unitPanel.Items[5].Width = EDITOR_WIDTH - MIN_DISPLAY_WIDTH;
                    }
                    // toolStripLabelExpression at index 4 gets what remains of EDITOR_WIDTH, so
                    // the two labels together span EDITOR_WIDTH.
                    unitPanel.Items[4].Width = EDITOR_WIDTH - unitPanel.Items[5].Width;

                    //Hook into transparency bar
                    TrackBar bar = (TrackBar)this.TransparencySlider.Control;
                    // Moving the slider rewrites both colors with the new alpha and mirrors the
                    // value into the numeric box.
                    bar.ValueChanged += (object obj, EventArgs args) =>
                    {
                        UpdateValue(true, true, false);

                        this.transparencyEditor.Value = bar.Value.ToString();

                        //Upgrade colors here due to slider - must manually refresh bitmap for the toolstrip item
                        ((ColorEditor)this.firstEditor).Control.Refresh();
                        ((ColorEditor)this.secondEditor).Control.Refresh();
                    };

                    //layout the transparencyPanel to hold the other controls
                    bar.Width = Convert.ToInt32(430 * dpiScalingValue) - unitPanel.Items[5].Width - unitPanel.Items[4].Width - Convert.ToInt32(200 * dpiScalingValue);
                    // The bar gets the scaled 430 minus both label widths and the scaled 200. With
                    // the labels summing to EDITOR_WIDTH at 100% scaling, that is 430 - 115 - 200
                    // = 115 pixels. The transparency label takes the combined width of the two
                    // display labels.
                    transparencyLabel.Width = unitPanel.Items[5].Width + unitPanel.Items[4].Width;
                    
                    break;
                // All other types insert their editors straight into this strip among the designer
                // items. The strip then holds seven items, which the Items.Count check above
                // depends on in the next call.
                default:
                    // Layout the editing area
                    // Layout is: [<name>] [<2nd editor>] [left align button] [<1st editor>] [<expression> update]
                    ToolStripItem secondEditorItemPackage = this.secondEditor as ToolStripItem;
                    secondEditorItemPackage.Alignment = ToolStripItemAlignment.Right;
                    secondEditorItemPackage.Margin = new Padding(0, 0, 6, 0);
                    secondEditorItemPackage.AutoSize = false;
                    // Full EDITOR_WIDTH here, unlike the color layout.
                    secondEditorItemPackage.Width = EDITOR_WIDTH;
                    secondEditorItemPackage.ToolTipText = description;
                    this.Items.Insert(SECOND_EDITOR_INDEX, this.secondEditor as ToolStripItem); // [2nd editor]

                    ToolStripItem firstEditorItemPackage = this.firstEditor as ToolStripItem;
                    firstEditorItemPackage.Alignment = ToolStripItemAlignment.Right;
                    firstEditorItemPackage.Margin = new Padding(0, 0, 6, 0);
                    firstEditorItemPackage.AutoSize = false;
                    firstEditorItemPackage.Width = EDITOR_WIDTH;
                    firstEditorItemPackage.ToolTipText = description;
                    this.Items.Insert(FIRST_EDITOR_INDEX, this.firstEditor as ToolStripItem); // [1st editor]

                    // Prevent too long display string
                    if (this.Items[5].Width > EDITOR_WIDTH - MIN_DISPLAY_WIDTH)
                    {
                        this.Items[5].AutoSize = false;
                        this.Items[5].Width = EDITOR_WIDTH - MIN_DISPLAY_WIDTH;
                    }
                    // As in the color layout, indexes 4 and 5 together span EDITOR_WIDTH after
                    // index 5 is capped.
                    this.Items[4].Width = EDITOR_WIDTH - this.Items[5].Width;
                    break;
            }

            // Wire-up to control tab order
            if (this.firstEditor is ToolStripControlHost)
                (this.firstEditor as ToolStripControlHost).Control.PreviewKeyDown += new PreviewKeyDownEventHandler(FirstControl_PreviewKeyDown);
            // Shift+Tab from the first editor and Tab from the second both return focus to the
            // strip itself; see the PreviewKeyDown handlers below.
            if (this.secondEditor is ToolStripControlHost)
                (this.secondEditor as ToolStripControlHost).Control.PreviewKeyDown += new PreviewKeyDownEventHandler(LastControl_PreviewKeyDown);

            // Sets the initial constant or expression display from the bound values.
            AcceptNewValue();
        }

        /// <summary>
        /// Decides whether FirstValue holds an expression rather than a constant of dataType. Only
        /// FirstValue is tested, because expressions are written to both properties. An empty
        /// string is never an expression.
        /// </summary>
        private bool ValueIsExpression()
        {
            // Ignore cases which have no value (eg FontName)
            if (FirstValue == "")
                return false;

            switch (dataType)
            {
                case DataType.Boolean:
                case DataType.Bold:
                case DataType.Italic:
                case DataType.Underlined:
                case DataType.Overlined:
                    // The comparison is ordinal, so only the exact lowercase "true" and "false"
                    // count as constants; "True" or "1" count as expressions.
                    return (string.Compare(FirstValue, "true", StringComparison.Ordinal) != 0) && (string.Compare(FirstValue, "false", StringComparison.Ordinal) != 0);

                case DataType.Color:
                case DataType.ColorDef:
                case DataType.ColorDefSize:
                case DataType.ColorDefSizeRequired:
                case DataType.TextColor:
                case DataType.GhostColor:
                case DataType.FrameLineColor:
                    // Any string that StringToColor maps to Color.Empty is treated as an
                    // expression.
                    Color color = DataConversion.StringToColor(FirstValue);
                    return (color == Color.Empty);

                case DataType.Integer32:
                    // must not be an integer value
                    int i;
                    // Invariant culture with NumberStyles.Integer: "42" and " -7 " are constants,
                    // while "4.2" or a field name is an expression.
                    return !int.TryParse(FirstValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out i);

                case DataType.Angle:
                case DataType.Distance:
                case DataType.Distance_Feet:
                case DataType.Distance_Inch:
                case DataType.Double:
                case DataType.FontHeight:
                case DataType.LineThickness:
                case DataType.Rotation:
                case DataType.SizeContext:
                case DataType.SizeContext_Feet:
                case DataType.SizeContext_Inch:
                    // must not be a double value
                    double r;
                    // NumberStyles.Float with invariant culture accepts "1.5" and "1e3" but not
                    // "1,5" or "1,000", which count as expressions.
                    return !double.TryParse(FirstValue, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out r);

                default:
                    // Remaining types, such as strings and font names, are tested with
                    // FdoExpressionParser.
                    bool b = FdoExpressionParser.IsExpression(FirstValue);
                    return b;
            }
        }

        /// <summary>
        /// Returns the expression dialog, built on first use from the context and reused until
        /// SetContents clears it. Each access reapplies the expected result type for dataType and
        /// rebuilds the dialog's UI, showing a wait cursor on the top-level control meanwhile.
        /// Types the switch does not list keep whatever settings the dialog already has.
        /// </summary>
        private ExpressionEditorUI ExpressionEditor
        {
            get
            {
                if (TopLevelControl != null){
                    TopLevelControl.Cursor = Cursors.WaitCursor;
                }
                
                if (expressionEditor == null)
                {
                    expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);
                }

                switch (dataType)
                {
                    case DataType.Boolean:
                    case DataType.Bold:
                    case DataType.Italic:
                    case DataType.Underlined:
                    case DataType.Overlined:
                        // Boolean-like types expect a filter-style result.
                        expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter; // Boolean result

                        // Operators tab only
                        expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;

                        break;

                    case DataType.Angle:
                    case DataType.Double:
                    case DataType.Distance:
                    case DataType.Distance_Feet:
                    case DataType.Distance_Inch:
                    case DataType.Integer32:
                    case DataType.LineThickness:
                    case DataType.Rotation:
                    case DataType.FontHeight:
                    case DataType.SizeContext:
                    case DataType.SizeContext_Feet:
                    case DataType.SizeContext_Inch:
                    // Color types request a numeric result, like the numeric group above them.
                    case DataType.Color:
                    case DataType.ColorDef:
                    case DataType.ColorDefSize:
                    case DataType.ColorDefSizeRequired:
                    case DataType.TextColor:
                    case DataType.GhostColor:
                    case DataType.FrameLineColor:
                        expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Number; // Numeric result

                        // Functions + Operators tab only
                        expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;

                        break;

                    case DataType.Unknown:
                    case DataType.Markup:
                    case DataType.FontName:
                    case DataType.HorizontalAlignment:
                    case DataType.VerticalAlignment:
                    case DataType.StringProperty:
                        expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text; // String result

                        // Functions + Operators tab only
                        expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;

                        break;

                    // Float is listed separately but gets the same settings as the numeric group.
                    case DataType.Float:
                        expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Number; // Float result

                        // Functions + Operators tab only
                        expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;

                        break;
                }

                // Called on every access so that a reused dialog picks up the settings just
                // assigned.
                this.expressionEditor.ForceRebuildUserInterface();
                if (TopLevelControl != null)
                {
                    TopLevelControl.Cursor = Cursors.Arrow;
                }
                return this.expressionEditor;
            }
        }

        /// <summary>
        /// Handles clicks on this strip and, in the color layout, on unitPanel. While an expression
        /// is set, the expression button removes it. Otherwise the button or the expression label
        /// opens the expression dialog.
        /// </summary>
        private void ThemingParameterEditor_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if ((e.ClickedItem == this.threeDToolStripButtonExpression) && ValueIsExpression())
            {
                DialogResult confirm = DialogResult.Yes;
                // nagDelete is static, so turning off the dialog's keep-nagging option skips the
                // confirmation in every instance for the rest of the process.
                if (nagDelete == true)
                {
                    DeleteExpression expPop = new DeleteExpression();
                    confirm = expPop.ShowDialog();
                    nagDelete = expPop.KeepNagging;
                }
                if (confirm == DialogResult.Yes)
                {
                    //Set to default value if accepted.
                    FirstValue = defaultValue;
                    // Properties and editors are all set to the default before UpdateValue reads
                    // the editors back, so the constant display then shows the default.
                    SecondValue = defaultValue;
                    this.firstEditor.Value = defaultValue;
                    this.secondEditor.Value = defaultValue;

                    UpdateValue(true, true, false);
                }
            }
            else if ((e.ClickedItem == this.threeDToolStripButtonExpression) || (e.ClickedItem == this.toolStripLabelExpression))
            {
                ExpressionEditorUI dialog = this.ExpressionEditor;
                // The dialog opens on the current first value, so an existing constant can be
                // edited into an expression.
                dialog.ExpressionValue = FirstValue;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // On OK the dialog's expression goes into both properties, and any
                    // transparency controls are disabled.
                    this.UpdateValue(true, true, true);                    
                }                
            }
        }

        /// <summary>
        /// While focus is inside, the strip drops its own tab stop so Tab moves among the hosted
        /// editors; Leave restores it.
        /// </summary>
        private void ThemingParameterEditor_Enter(object sender, EventArgs e)
        {
            this.TabStop = false;
        }

        private void ThemingParameterEditor_Leave(object sender, EventArgs e)
        {
            this.TabStop = true;
        }

        /// <summary>
        /// In expression mode the first editor is hidden and the second disabled, so Tab keeps the
        /// strip itself as a tab stop.
        /// </summary>
        private void ThemingParameterEditor_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
			// Tab on a constant editor has been pressed
            if ((e.KeyValue == ((int)Keys.Tab)) && this.ValueIsExpression())
            {
                this.TabStop = true;     
            }
        }

        /// <summary>
        /// Attached by SetContents to the first editor's control only.
        /// </summary>
        private void FirstControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
			// Tab + ShiftKey on the first editor pressed
            if ((e.KeyValue == ((int)Keys.Tab)) && e.Shift)
            {
                this.TabStop = true;     // Turn on tab prior to moving focus
                this.Focus();           // Provide control to the constant (or expression) field
            }
        }

        /// <summary>
        /// Attached by SetContents to the second editor's control, which for single-valued types is
        /// the EmptyEditor if it hosts a control.
        /// </summary>
        private void LastControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
			// Tab is pressed on the last editor
            if ((e.KeyValue == ((int)Keys.Tab)) && !e.Shift)
            {
                this.TabStop = true;     // Turn on tab prior to moving focus
                this.Focus();           // Provide control to the constant (or expression) field
            }
        }

        /// <summary>
        /// Detaches the handlers SetContents attached to the current editors and drops the
        /// references. Removing a newly created delegate works because delegates compare equal by
        /// target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (this.firstEditor != null)
            {
                // Cleanup the previous control
                if (this.firstEditor is ToolStripControlHost)
                    (this.firstEditor as ToolStripControlHost).Control.PreviewKeyDown -= new PreviewKeyDownEventHandler(FirstControl_PreviewKeyDown);

                this.firstEditor.ValueChanged -= OnFirstValueChanged;
                this.firstEditor = null;
            }

            if (this.secondEditor != null)
            {
                // Cleanup the previous control
                this.secondEditor.ValueChanged -= OnSecondValueChanged;
                if (this.secondEditor is ToolStripControlHost)
                    (this.secondEditor as ToolStripControlHost).Control.PreviewKeyDown -= new PreviewKeyDownEventHandler(LastControl_PreviewKeyDown);

                this.secondEditor = null;
            }

            // Designer components are disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the five fixed items in the order arrow, expression button, expression label,
        /// exp label, name, all right-aligned except the name. It also hooks the strip's focus,
        /// click and key handlers. SetContents later inserts the value editors among these items.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingParameterEditor));
            this.toolStripLabelExp = new System.Windows.Forms.ToolStripLabel();
            this.threeDToolStripButtonExpression = new Autodesk.Gis.Forms.ThreeDToolStripButton();
            this.toolStripLabelExpression = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelArrow = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelName = new ToolStripStretchingLabel();
            this.SuspendLayout();
            // 
            // toolStripLabelExp
            // 
            this.toolStripLabelExp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelExp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripLabelExp, "toolStripLabelExp");
            this.toolStripLabelExp.Name = "toolStripLabelExp";
            // 
            // threeDToolStripButtonExpression
            // 
            this.threeDToolStripButtonExpression.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.threeDToolStripButtonExpression.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.threeDToolStripButtonExpression, "threeDToolStripButtonExpression");
            this.threeDToolStripButtonExpression.Name = "threeDToolStripButtonExpression";
            // 
            // toolStripLabelExpression
            // 
            this.toolStripLabelExpression.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripLabelExpression, "toolStripLabelExpression");
            this.toolStripLabelExpression.BackColor = System.Drawing.SystemColors.ControlDark;
            this.toolStripLabelExpression.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLabelExpression.Margin = new System.Windows.Forms.Padding(0, 1, 6, 2);
            this.toolStripLabelExpression.Name = "toolStripLabelExpression";
            // 
            // toolStripLabelArrow
            // 
            this.toolStripLabelArrow.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripLabelArrow, "toolStripLabelArrow");
            this.toolStripLabelArrow.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripLabelArrow.Name = "toolStripLabelArrow";
            // 
            // toolStripLabelName
            // 
            this.toolStripLabelName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripLabelName, "toolStripLabelName");
            this.toolStripLabelName.Margin = new System.Windows.Forms.Padding(2, 1, 6, 2);
            this.toolStripLabelName.Name = "toolStripLabelName";
            this.toolStripLabelName.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            // 
            // ThemingParameterEditor
            // 
            this.AllowMerge = false;
            this.CanOverflow = false;
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelArrow,
            this.threeDToolStripButtonExpression,
            this.toolStripLabelExpression,
            this.toolStripLabelExp,
            this.toolStripLabelName});
            resources.ApplyResources(this, "$this");
            this.TabStop = true;
            this.Leave += new System.EventHandler(this.ThemingParameterEditor_Leave);
            this.Enter += new System.EventHandler(this.ThemingParameterEditor_Enter);
            this.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ThemingParameterEditor_ItemClicked);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ThemingParameterEditor_PreviewKeyDown);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Positions in the item list: the second editor is inserted at 0, which puts the first
        /// editor at 3, after the arrow and the expression button.
        /// </summary>
        private const int FIRST_EDITOR_INDEX = 3;		// Position of the 1st editor
        private const int SECOND_EDITOR_INDEX = 0;		// Position of the 2nd editor
        /// <summary>
        /// 4 and 5 are the positions SetContents addresses as Items[4] and Items[5] when it sizes
        /// the display labels.
        /// </summary>
        private const int DISPLAY_INDEX = 4;
        private const int LABEL_INDEX = 5;
        /// <summary>
        /// Five designer items plus the two inserted editors.
        /// </summary>
        private const int NUM_ITEMS_WHEN_INITIALIZED = 7;	// Number of used to detect SetContents() has been called previously

        private object firstInstance;
        private object secondInstance;
        private PropertyInfo firstPropertyInfo;
        private PropertyInfo secondPropertyInfo;
        private Autodesk.Gis.ObjectModels.SymbolDefinition.DataType dataType;
        /// <summary>
        /// Recreated on each SetContents call; secondEditor is an EmptyEditor for single-valued
        /// types.
        /// </summary>
        private ValueEditor firstEditor;
        private ValueEditor secondEditor;
        private IStyleEditorContext context;
        private ExpressionEditorUI expressionEditor;
        /// <summary>
        /// Empty until DefaultValue is set.
        /// </summary>
        private string defaultValue = "";
        private bool alreadyAccepting;
        /// <summary>
        /// Created only by the color layout and null otherwise, which UpdateValue checks before
        /// disabling it.
        /// </summary>
        private TransparencyEditor TransparencySlider;
        private IntegerEditor transparencyEditor;
        /// <summary>
        /// Read once per instance when it is created.
        /// </summary>
        private double dpiScalingValue = HiDpi.GetDpiScalingValue();
        private int imageSize = 16;

        /// <summary>
        /// Not const because the constructor scales these for DPI.
        /// </summary>
        private int EDITOR_WIDTH = 115;
        private int MIN_DISPLAY_WIDTH = 20;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripLabel toolStripLabelExp;
        private Autodesk.Gis.Forms.ThreeDToolStripButton threeDToolStripButtonExpression;
        private System.Windows.Forms.ToolStripLabel toolStripLabelExpression;
        private ToolStripStretchingLabel toolStripLabelName;
        private System.Windows.Forms.ToolStripLabel toolStripLabelArrow;

        /// <summary>
        /// Shared by all instances of the editor.
        /// </summary>
        private static bool nagDelete = true;
    }
}
