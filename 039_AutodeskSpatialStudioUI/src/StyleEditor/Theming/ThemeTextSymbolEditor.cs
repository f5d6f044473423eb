/*
 * Edits the pair of text symbols that bound a theme range: a first and a last TextSymbol. Font,
 * text, styling, alignment and placement are kept the same on both ends, while text color,
 * background color, size and rotation can differ between them. The host sets StyleEditorContext,
 * Layer and FeatureTypeStyle, then FirstSymbol and then LastSymbol, and each setter fills the
 * controls while reactToChanges is off so the filling is not written back. After that, control
 * event handlers write each user edit into the firstSymbol and lastSymbol fields. The text and
 * alignment lists end with an expressions entry and a final slot; picking either one opens a
 * string-only expression editor that is built on first use.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using MgStudioInterface = Autodesk.MisaLor.Studio.Feature;
using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UnitComboBox = Autodesk.Gis.UI.StyleEditor.UnitComboBox;
using EnumLocalizer = Autodesk.MisaLor.Studio.UI.StyleEditor.EnumLocalizer;
using DividerComboBox = Autodesk.Gis.Forms.DividerComboBox;
using Autodesk.Spatial.Studio.Fdo;
using System.Linq;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Spatial.Studio.UI.Forms;
using HorizontalAlignment = Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment;
using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
   /// <summary>
   /// For setting Text Symbol properties for a Theme's Text Properties
   /// </summary>
   public class ThemeTextSymbolEditor : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Caption bar whose help button opens the label style help topic, the same topic the F1
      /// HelpRequested event opens.
      /// </summary>
      private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
      private System.Windows.Forms.Label rotationLabel;
      private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox textColorComboBox;
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label expressionLabel;
      private System.Windows.Forms.Label fontLabel;
      private System.Windows.Forms.Label textColorLabel;
      private System.Windows.Forms.Label sizeLabel;
      private System.Windows.Forms.Label formatLabel;
      private System.Windows.Forms.ComboBox fontComboBox;
      private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox sizeComboBox;
      private System.Windows.Forms.ToolStrip formatToolBar;
      private System.Windows.Forms.ToolStripButton boldButton;
      private System.Windows.Forms.ToolStripButton italicButton;
      private System.Windows.Forms.ToolStripButton underlinedButton;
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
      private System.Windows.Forms.Label toLabel;
      private System.Windows.Forms.Label fromLabel;
      private System.Windows.Forms.ImageList imageList5x10;
      private System.Windows.Forms.ImageList imageList20x12;
      /// <summary>
      /// Each last* control edits lastSymbol only; its counterpart without the prefix edits
      /// firstSymbol.
      /// </summary>
      private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox lastSizeComboBox;
      private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastTextColorComboBox;
      private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastBackgroundColorComboBox;
      private System.Windows.Forms.Label sizeArrowLabel;
      private System.Windows.Forms.Label textColorArrowLabel;
      private System.Windows.Forms.Label backgroundColorArrowLabel;
      private System.Windows.Forms.Label rotationArrowLabel;
      /// <summary>
      /// Index 0 stands for SizeContext.MapUnits and index 1 for DeviceUnits; the FirstSymbol
      /// setter and contextComboBox_SelectedIndexChanged both depend on this order, which the
      /// constructor sets.
      /// </summary>
      private System.Windows.Forms.ComboBox contextComboBox;
      private System.Windows.Forms.Label contextLabel;
      private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitsComboBox;
      private System.Windows.Forms.Label unitsLabel;
      private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox rotationComboBox;
      private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox lastRotationComboBox;
      /// <summary>
      /// Holds the layer's qualifying property names, then the expressions entry, then a final slot
      /// showing the current text expression; the index arithmetic in
      /// comboBoxProperty_SelectedIndexChanged assumes these last two entries come last.
      /// </summary>
      private Autodesk.Gis.Forms.DividerComboBox comboBoxProperty;
      /// <summary>
      /// Standard and Advanced share one handler, which turns the choice into
      /// AdvancedPlacement.ScaleLimit on firstSymbol.
      /// </summary>
      private System.Windows.Forms.RadioButton radioButtonStandard;
      private System.Windows.Forms.RadioButton radioButtonAdvanced;
      private System.Windows.Forms.ToolTip toolTip;

      /// <summary>
      /// Supplies ExpressionEditorContext to the expression editor, so it must be set before any
      /// expression entry is picked.
      /// </summary>
      private IStyleEditorContext context;
      /// <summary>
      /// Set through the Layer property; an empty ResourceId there means no feature properties are
      /// read.
      /// </summary>
      private VectorLayerDefinition layer;
      /// <summary>
      /// Lower end of the theme range. The FirstSymbol setter fills the shared controls from it,
      /// and the LastSymbol setter also reads its BackgroundStyle.
      /// </summary>
      private TextSymbol firstSymbol;
      /// <summary>
      /// Upper end of the range; the handlers write shared settings to it along with firstSymbol,
      /// and the last* controls write only to it.
      /// </summary>
      private TextSymbol lastSymbol;
      // True if controls in ThemeTextSymbolEditor are to handle changes and send any
      // changes back to the rules themes and create a new theme layer
      private bool reactToChanges = true;
      // Reference to the TopParent form
      private System.Windows.Forms.Control topParent;
      // This expression editor is restricted to string expressions not inccluding attribute fields
      // (same behavior as PlotDialog's expression editor)
      private ExpressionEditorUI expressionEditor;

      /// <summary>
      /// Creates the designer controls, registers a localized display name for each enum value used
      /// here, fills the fixed lists and the font list, and hooks up the help button.
      /// </summary>
      public ThemeTextSymbolEditor()
      {
         InitializeComponent();
         // Set the Enum Display Values first, before the Specialized StringCollections are
         // populated for horizontalComboBox and verticalComboBox
         System.Type enumType = typeof(BackgroundStyle);
         // Display values are registered before any GetDisplayValue call below. The lists hold
         // these localized strings, and the handlers map them back through
         // EnumLocalizer.GetEnumValue, so both directions depend on the same registrations.
         EnumLocalizer.SetDisplayValue(BackgroundStyle.Ghosted,
             LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Ghosted"));
         EnumLocalizer.SetDisplayValue(BackgroundStyle.Opaque,
             LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Opaque"));
         EnumLocalizer.SetDisplayValue(BackgroundStyle.Transparent,
             LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Transparent"));
         enumType = typeof(HorizontalAlignment);
         EnumLocalizer.SetDisplayValue(HorizontalAlignment.Center,
             LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Center"));
         EnumLocalizer.SetDisplayValue(HorizontalAlignment.Left,
             LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Left"));
         EnumLocalizer.SetDisplayValue(HorizontalAlignment.Right,
             LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Right"));
         enumType = typeof(VerticalAlignment);
         EnumLocalizer.SetDisplayValue(VerticalAlignment.Baseline,
             LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Baseline"));
         EnumLocalizer.SetDisplayValue(VerticalAlignment.Bottom,
             LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Bottom"));
         EnumLocalizer.SetDisplayValue(VerticalAlignment.Capline,
             LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Capline"));
         EnumLocalizer.SetDisplayValue(VerticalAlignment.Halfline,
             LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Halfline"));
         EnumLocalizer.SetDisplayValue(VerticalAlignment.Top,
             LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Top"));
         enumType = typeof(SizeContext);
         EnumLocalizer.SetDisplayValue(SizeContext.MapUnits,
             LocalizedStrings.GetString("SizeContext.MappingUnits"));
         EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits,
             LocalizedStrings.GetString("SizeContext.DeviceUnits"));

         enumType = typeof(BackgroundStyle);
         // Only display strings go in, so backgroundStyleComboBox.SelectedItem is always set and
         // read by display value, never by enum value.
         backgroundStyleComboBox.Items.AddRange(new object[] {
            EnumLocalizer.GetDisplayValue(BackgroundStyle.Ghosted),
            EnumLocalizer.GetDisplayValue(BackgroundStyle.Opaque),
            EnumLocalizer.GetDisplayValue(BackgroundStyle.Transparent)
        });

         enumType = typeof(HorizontalAlignment);
         horizontalComboBox.Items.Clear();
         // Five entries: three alignments, the expressions entry and an empty final slot that
         // later holds the current expression. The Layer setter rebuilds this same list and adds a
         // divider.
         horizontalComboBox.Items.AddRange(new object[] 
         {
            EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
            EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
            EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right),
            LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
            ""
         });

         enumType = typeof(VerticalAlignment);
         verticalComboBox.Items.Clear();
         // Seven entries on the same scheme: five alignments, the expressions entry and the empty
         // final slot.
         verticalComboBox.Items.AddRange(new object[] 
         {
            EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
            EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
            EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
            EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
            EnumLocalizer.GetDisplayValue(VerticalAlignment.Top),
            LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
            ""
         });

         enumType = typeof(SizeContext);
         // Order matters here: index 0 is map units and index 1 is device units.
         contextComboBox.Items.AddRange(new object[] 
         {
            EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
            EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)
         });

         // Fonts
         FontFamily[] families = FontFamily.Families;
         // Copies each installed font family name, so fontComboBox holds plain strings;
         // FirstSymbol can then select an item by FontName, and the handler can cast the selection
         // back to string.
         string[] familyNames = new string[families.Length];
         for (int i = 0; i < families.Length; i++)
         {
            familyNames[i] = families[i].Name;
         }
         fontComboBox.Items.AddRange(familyNames);

         // Hooks the caption bar's help button to the help handler.
         styleCaptionBar.HelpButtonClick += new System.EventHandler(this.captionBar_HelpButtonClick);
      }

      private void captionBar_HelpButtonClick(object sender, System.EventArgs e)
      {
         // Opens the help topic for the label style dialog. Both the caption bar button and the F1
         // handler call this.
         Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, @"style_label_dialog_box");
      }

      /// <summary>
      /// Gets or sets the context for the Style editor
      /// </summary>
      public IStyleEditorContext StyleEditorContext
      {
         get
         {
            return context;
         }
         set
         {
            // Only stored here; the ExpressionEditor getter reads it when it builds or reuses the
            // editor.
            context = value;
            // 056's rotation and size boxes make their expression context from Layer.

         }
      }

      /// <summary>
      /// Gets or sets the layer that is currently selected
      /// </summary>
      public VectorLayerDefinition Layer
      {
         set
         {
            // Passes the layer to both size boxes and both rotation boxes, then rebuilds every
            // list that depends on it.
            layer = value;
            sizeComboBox.Layer = layer;
            lastSizeComboBox.Layer = layer;
            rotationComboBox.Layer = layer;
            lastRotationComboBox.Layer = layer;
            // Rebuilt on each assignment, so an expression left in the final slot from an earlier
            // symbol is dropped.
            horizontalComboBox.Items.Clear();
            horizontalComboBox.Items.AddRange(new object[]
                                              {
                                                  EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
                                                  EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
                                                  EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right),
                                                  LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
                                                  ""
                                              });
            // The divider under index 2 separates Right from the expressions entry.
            horizontalComboBox.AddDividerUnderIndex(2);

            verticalComboBox.Items.Clear();
            verticalComboBox.Items.AddRange(new object[]
                                            {
                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Top),
                                                LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
                                                ""
                                            });
            // The divider under index 4 separates Top from the expressions entry.
            verticalComboBox.AddDividerUnderIndex(4);

            // Always cleared, but filled again only when ResourceId is not empty. The FirstSymbol
            // setter writes to this list's last item, so it depends on the list having been filled
            // here.
            comboBoxProperty.Items.Clear();

            // Get class properties
            if (layer.ResourceId.Length > 0)
            {
               ArrayList classList = new ArrayList();
               // ReadSchema fills classList with the layer's feature classes. The properties of
               // every class are added in turn, so a name found in two classes appears twice.
               new Autodesk.MisaLor.Studio.UI.StyleEditor.FdoHelper(layer).ReadSchema(classList);
               foreach (MgStudioInterface.FeatureClass theClass in classList)
               {
                  // Only properties of the listed scalar data types are offered; properties of any
                  // other type are skipped.
                  foreach (MgStudioInterface.FeatureProperty theFeatureProperty in theClass.FeatureProperties)
                  {
                     // support boolean, double, DateTime, Int16, Int32, Int64, Single, String
                     if (theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_Boolean || 
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_Double ||
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_DateTime ||
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_Int16 ||
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_Int32 ||
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_Int64 ||
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_Single ||
                         theFeatureProperty.DataType == MgStudioInterface.FeatureDataType.DataType_String)
                     {// strip any quotes around the property
                         // Names are stored without surrounding quotes; the handler puts double
                         // quotes back when it writes firstSymbol.Text.
                         comboBoxProperty.Items.Add(StripQuotes(theFeatureProperty.Name));
                     }
                  }
               }
               // Put a divider under the feature class properties
               comboBoxProperty.AddDividerUnderIndex(comboBoxProperty.Items.Count - 1);

               // Add the custom expression types
               comboBoxProperty.Items.Add(LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"));
               // Empty final slot; FirstSymbol and the expression branch of the handler replace it
               // with the current text.
               comboBoxProperty.Items.Add("");

               FormsUtilities.SetComboBoxDropdownWidth(comboBoxProperty);
            }
         }
      }

      /// <summary>
      /// Gets the current feature style that is being used to populate this control
      /// </summary>
      public FeatureTypeStyle FeatureTypeStyle
      {
         set
         {
            // Enables controls according to the style kind. A point style shown as text gets both
            // alignments and rotation but no placement choice. A line style gets the placement
            // choice and vertical alignment only, with both rotation boxes disabled while the
            // rotation label stays enabled. Any other value, including null, gets rotation only.
            PointTypeStyle pointStyle = value as PointTypeStyle;
            if (pointStyle != null && pointStyle.DisplayAsText)
            {
               radioButtonStandard.Enabled = false;
               radioButtonAdvanced.Enabled = false;
               horizontalLabel.Enabled = true;
               verticalLabel.Enabled = true;
               horizontalComboBox.Enabled = true;
               verticalComboBox.Enabled = true;
               rotationLabel.Enabled = true;
               rotationComboBox.Enabled = true;
               lastRotationComboBox.Enabled = true;
            }
            else if (value is LineTypeStyle)
            {
               radioButtonStandard.Enabled = true;
               radioButtonAdvanced.Enabled = true;
               horizontalLabel.Enabled = false;
               verticalLabel.Enabled = true;
               horizontalComboBox.Enabled = false;
               verticalComboBox.Enabled = true;
               rotationLabel.Enabled = true;
               rotationComboBox.Enabled = false;
               lastRotationComboBox.Enabled = false;
            }
            else
            {
               radioButtonStandard.Enabled = false;
               radioButtonAdvanced.Enabled = false;
               horizontalLabel.Enabled = false;
               verticalLabel.Enabled = false;
               horizontalComboBox.Enabled = false;
               verticalComboBox.Enabled = false;
               rotationLabel.Enabled = true;
               rotationComboBox.Enabled = true;
               lastRotationComboBox.Enabled = true;
            }
         }
      }

      /// <summary>
      /// Gets or sets the first symbol in a themed collection range.
      /// </summary>
      public TextSymbol FirstSymbol
      {
         set
         {
            // Turned off so that setting the controls below does not run handlers that would write
            // the same values back, or open the expression editor from the text and alignment
            // lists.
            reactToChanges = false;

            firstSymbol = value;

            if (firstSymbol.AdvancedPlacement == null)
            {
               // A missing AdvancedPlacement is created so the placement radios and their handler
               // can always use it.
               firstSymbol.AdvancedPlacement = new AdvancedPlacement();
               firstSymbol.AdvancedPlacement.ScaleLimit = 0.0d; // 0 = always place
            }

            // Any positive ScaleLimit selects Advanced; zero or a negative value selects Standard.
            if (firstSymbol.AdvancedPlacement.ScaleLimit <= 0.0d)
            {
               radioButtonStandard.Checked = true;
            }
            else
            {
               radioButtonAdvanced.Checked = true;
            }

            // add the "Text" to dropdown if it isn't there
            string propValue = StripQuotes(firstSymbol.Text);
            // Text that is not already an item replaces the final slot. For example, a Text of
            // "Name" strips to Name and matches a property item, whereas an expression goes into
            // the slot and becomes the selection.
            if (!comboBoxProperty.Items.Contains(propValue))
            {
               comboBoxProperty.Items[comboBoxProperty.Items.Count - 1] = propValue;
            }

            comboBoxProperty.SelectedItem = propValue;
            toolTip.SetToolTip(comboBoxProperty, propValue);
            
            fontComboBox.SelectedItem = firstSymbol.FontName;
            // MapUnits maps to index 0 and every other context maps to index 1.
            contextComboBox.SelectedIndex = (firstSymbol.SizeContext == SizeContext.MapUnits) ? 0 : 1;
            unitsComboBox.SelectedItem = firstSymbol.Unit;

            // sizeComboBox
            sizeComboBox.Value = firstSymbol.SizeY;

            // boldButton
            boldButton.Checked = 
               (String.Compare(firstSymbol.Bold, "true", StringComparison.OrdinalIgnoreCase) == 0);

            // italicButton
            italicButton.Checked =
               (String.Compare(firstSymbol.Italic, "true", StringComparison.OrdinalIgnoreCase) == 0);

            // underlinedButton
            underlinedButton.Checked =
               (String.Compare(firstSymbol.Underlined, "true", StringComparison.OrdinalIgnoreCase) == 0);

            // textColorComboBox
            textColorComboBox.Color = Conversion.StringToColor(firstSymbol.ForegroundColor);

            // backgroundStyleComboBox
            backgroundStyleComboBox.SelectedItem =
               EnumLocalizer.GetDisplayValue(firstSymbol.BackgroundStyle);

            // Background color can be edited only when the style is not transparent; the
            // background style handler applies the same rule.
            bool backgroundStyle
               = (firstSymbol.BackgroundStyle != BackgroundStyle.Transparent);

            backgroundColorComboBox.Enabled = backgroundStyle;
            backgroundColorLabel.Enabled = backgroundStyle;
            backgroundColorComboBox.Color = Conversion.StringToColor(firstSymbol.BackgroundColor);

            // If the list has grown past the enum's value count plus the expressions entry and the
            // final slot, one trailing item is removed before SetAlignmentSelection reuses the
            // final slot.
            if (horizontalComboBox.Items.Count > Enum.GetValues(typeof(HorizontalAlignment)).Length + 2)
            {
               horizontalComboBox.Items.RemoveAt(horizontalComboBox.Items.Count - 1);
            }
            SetAlignmentSelection(horizontalComboBox, firstSymbol.HorizontalAlignment, typeof(HorizontalAlignment));

            if (verticalComboBox.Items.Count > Enum.GetValues(typeof(VerticalAlignment)).Length + 2)
            {
               verticalComboBox.Items.RemoveAt(verticalComboBox.Items.Count - 1);
            }
            SetAlignmentSelection(verticalComboBox, firstSymbol.VerticalAlignment, typeof(VerticalAlignment));

            // Rotation is given as a string, so an expression is shown as it is stored.
            rotationComboBox.Rotation = firstSymbol.Rotation;

            // Turned back on only after every control holds the new symbol's values.
            reactToChanges = true;
         }
      }

      /// <summary>
      /// Gets or sets the last symbol in a themed collection range
      /// </summary>
      public TextSymbol LastSymbol
      {
         set
         {
            // Turned off for the same reason as in FirstSymbol.
            reactToChanges = false;

            lastSymbol = value;

            // lastSizeComboBox
            lastSizeComboBox.Value = lastSymbol.SizeY;
            // Only a number in invariant-culture format counts as constant. "12.5" enables
            // lastSizeComboBox, while an expression disables it, because the size handler then
            // keeps both ends equal.
            double tempDoubleValue;
            bool valueIsConstant =
               double.TryParse(lastSymbol.SizeY,
                                 System.Globalization.NumberStyles.Float,
                                 NumberFormatInfo.InvariantInfo,
                                 out tempDoubleValue);
            lastSizeComboBox.Enabled = valueIsConstant;

            // lastTextColorComboBox
            lastTextColorComboBox.Color = Conversion.StringToColor(lastSymbol.ForegroundColor);

            // Reads firstSymbol, so FirstSymbol must be assigned first; the last background color
            // follows the background style both ends share.
            bool backgroundStyle
               = (firstSymbol.BackgroundStyle != BackgroundStyle.Transparent);

            lastBackgroundColorComboBox.Enabled = backgroundStyle;
            lastBackgroundColorComboBox.Color = Conversion.StringToColor(lastSymbol.BackgroundColor);

            // lastRotationComboBox
            lastRotationComboBox.Rotation = lastSymbol.Rotation;
            // Same constant test for rotation: a numeric last rotation leaves lastRotationComboBox
            // enabled, and an expression disables it.
            valueIsConstant =
               double.TryParse(lastSymbol.Rotation,
                                 System.Globalization.NumberStyles.Float,
                                 NumberFormatInfo.InvariantInfo,
                                 out tempDoubleValue);
            lastRotationComboBox.Enabled = valueIsConstant;

            reactToChanges = true;
         }
      }

      /// <summary>
      /// StripQuotes
      /// </summary>
      /// <param name="input"></param>
      /// <returns></returns>
      private string StripQuotes(string input)
      {
         // Removes one pair of matching single or double quotes, but only when the string is
         // longer than two characters and the first closing quote after index 0 is the last
         // character. 'Name' becomes Name, while 'a'b' and '' come back unchanged.
         if (input.Length > 2)
         {
            if (input.IndexOf("'", StringComparison.Ordinal) == 0 &&
                input.IndexOf("'", 1, StringComparison.Ordinal) == input.Length - 1)
            {
               input = input.Substring(1, input.Length - 2);
            }
            else if (input.IndexOf("\"", StringComparison.Ordinal) == 0 &&
                     input.IndexOf("\"", 1, StringComparison.Ordinal) == input.Length - 1)
            {
               input = input.Substring(1, input.Length - 2);
            }
         }
         return input;
      }

      /// <summary>
      /// ExpressionEditor property, builds the Expression Editor for the LabelEditorDialog and
      /// rebuild the expression editor when the Layer (and possibly Collection) properties change
      /// </summary>
      private ExpressionEditorUI ExpressionEditor
      {
         get
         {
            // For ExpressionEditorDialog, only allow String expressions and
            // no other options - text field off and no field references
            // (Force the editor to build a monochrome string expression only if the current data source
            // did not specify the attribute identifier allowed node, which in this case makes it invalid for us)
            OptionsInterfaceType myUIOptions = OptionsInterfaceType.None;
            // The editor is built once, on first use, from context.ExpressionEditorContext, with a
            // wait cursor while it is built. This needs context to be set and TopLevelControl to
            // exist. Later calls rebuild its UI only if the options were changed elsewhere, and
            // every call sets the expected result type back to text.
            if (expressionEditor == null)
            {
               TopLevelControl.Cursor = Cursors.WaitCursor;
               context.ExpressionEditorContext.UIOptions = myUIOptions;
               context.ExpressionEditorContext.ExpectedResultType = ExpectedResultType.Text;
               // The options and result type are set on the shared context before the editor is
               // built from it.
               expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);
               TopLevelControl.Cursor = Cursors.Arrow;
            }
            else if (expressionEditor.EvaluatorContext.UIOptions != myUIOptions)
            {
               // The options differ from None, so they are reset and the UI is rebuilt to match.
               expressionEditor.EvaluatorContext.UIOptions = myUIOptions;
               expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
               expressionEditor.ForceRebuildUserInterface();
            }
            else
            {
               expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
            }
            return expressionEditor;
         }
      }


      protected override void OnLoad(EventArgs e)
      {
         // Walks up the Parent chain until it reaches the containing Form and keeps that form in
         // topParent; the control is expected to sit inside a Form.
         Control parentCtrl = this;

         while (!(parentCtrl is Form))
         {
            parentCtrl = parentCtrl.Parent;
         }
         this.topParent = parentCtrl;
      }


      #region Windows Form Designer generated code
      /// <summary>
      /// Disposes the components container, which owns the image lists and the tooltip, and then
      /// the base control.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout and event wiring. Both size boxes share sizeComboBox_ValueChanged, both
      /// rotation boxes share rotationComboBox_RotationChanged, and both placement radios share
      /// radioButtonPlacement_CheckedChanged, so those handlers use sender to tell the ends apart.
      /// The bold, italic and underline buttons use CheckOnClick, so their checked state flips by
      /// itself while formatToolBar_ButtonClick updates the symbols.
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
         this.formatToolBar = new System.Windows.Forms.ToolStrip();
         this.boldButton = new System.Windows.Forms.ToolStripButton();
         this.italicButton = new System.Windows.Forms.ToolStripButton();
         this.underlinedButton = new System.Windows.Forms.ToolStripButton();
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
         this.radioButtonStandard = new System.Windows.Forms.RadioButton();
         this.radioButtonAdvanced = new System.Windows.Forms.RadioButton();
         this.comboBoxProperty = new Autodesk.Gis.Forms.DividerComboBox();
         this.unitsComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
         this.lastBackgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.lastTextColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.lastSizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
         this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
         this.textColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.sizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
         this.horizontalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
         this.verticalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
         this.backgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.rotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
         this.lastRotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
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

         // 
         // imageList5x10
         // 
         this.imageList5x10.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList5x10.ImageStream")));
         this.imageList5x10.TransparentColor = System.Drawing.Color.Transparent;
         this.imageList5x10.Images.SetKeyName(0, "");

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
         this.formatToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.boldButton,
            this.italicButton,
            this.underlinedButton});
         this.formatToolBar.ImageList = this.imageList;
         this.formatToolBar.Name = "formatToolBar";
         this.formatToolBar.TabStop = true;
         this.formatToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.formatToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.formatToolBar_ButtonClick);

         // 
         // boldButton
         // 
         resources.ApplyResources(this.boldButton, "boldButton");
         this.boldButton.Name = "boldButton";
         this.boldButton.CheckOnClick = true;

         // 
         // italicButton
         // 
         resources.ApplyResources(this.italicButton, "italicButton");
         this.italicButton.Name = "italicButton";
         this.italicButton.CheckOnClick = true;

         // 
         // underlinedButton
         // 
         resources.ApplyResources(this.underlinedButton, "underlinedButton");
         this.underlinedButton.Name = "underlinedButton";
         this.underlinedButton.CheckOnClick = true;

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

         // 
         // imageList20x12
         // 
         this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
         this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
         this.imageList20x12.Images.SetKeyName(0, "");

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
         // radioButtonStandard
         // 
         resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
         this.radioButtonStandard.Checked = true;
         this.radioButtonStandard.Name = "radioButtonStandard";
         this.radioButtonStandard.TabStop = true;
         this.toolTip.SetToolTip(this.radioButtonStandard, resources.GetString("radioButtonStandard.ToolTip"));
         this.radioButtonStandard.UseVisualStyleBackColor = true;
         this.radioButtonStandard.CheckedChanged += new System.EventHandler(this.radioButtonPlacement_CheckedChanged);

         // 
         // radioButtonAdvanced
         // 
         resources.ApplyResources(this.radioButtonAdvanced, "radioButtonAdvanced");
         this.radioButtonAdvanced.Name = "radioButtonAdvanced";
         this.toolTip.SetToolTip(this.radioButtonAdvanced, resources.GetString("radioButtonAdvanced.ToolTip"));
         this.radioButtonAdvanced.UseVisualStyleBackColor = true;
         this.radioButtonAdvanced.CheckedChanged += new System.EventHandler(this.radioButtonPlacement_CheckedChanged);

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
         this.unitsComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
         this.unitsComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
         this.unitsComboBox.Tooltip = "";
         this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);

         // 
         // lastBackgroundColorComboBox
         // 
         resources.ApplyResources(this.lastBackgroundColorComboBox, "lastBackgroundColorComboBox");
         this.lastBackgroundColorComboBox.Color = System.Drawing.Color.Empty;
         this.lastBackgroundColorComboBox.ColorIndex = 1002;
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
         this.lastTextColorComboBox.ColorIndex = 1002;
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
         this.styleCaptionBar.Name = "styleCaptionBar";
         this.styleCaptionBar.TabStop = false;

         // 
         // textColorComboBox
         // 
         resources.ApplyResources(this.textColorComboBox, "textColorComboBox");
         this.textColorComboBox.Color = System.Drawing.Color.Empty;
         this.textColorComboBox.ColorIndex = 1002;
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
         // backgroundColorComboBox
         // 
         resources.ApplyResources(this.backgroundColorComboBox, "backgroundColorComboBox");
         this.backgroundColorComboBox.Color = System.Drawing.Color.Empty;
         this.backgroundColorComboBox.ColorIndex = 1002;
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
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ThemeTextSymbolEditor_HelpRequested);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      /// <summary>
      /// F1 help opens the same topic as the caption bar's help button.
      /// </summary>
      void ThemeTextSymbolEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
      {
         captionBar_HelpButtonClick(sender, hlpevent);
      }

      /// <summary>
      /// The last two indices open the expression editor: the expressions entry at Count-2 starts
      /// it empty, and the final slot at Count-1 starts it with the current expression. Any index
      /// at Count-3 or below is a property name and is stored as a field reference.
      /// </summary>
      private void comboBoxProperty_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            if (comboBoxProperty.SelectedIndex > comboBoxProperty.Items.Count - 3)
            {
               if (comboBoxProperty.SelectedIndex == comboBoxProperty.Items.Count - 2)
               {
                  ExpressionEditor.ExpressionValue = "";
               }
               else
               {
                  ExpressionEditor.ExpressionValue = comboBoxProperty.SelectedItem.ToString();
               }
               // SetupDialog shows the editor as a dialog. reactToChanges is cleared afterwards so
               // the item and selection changes below do not run this handler again.
               DialogResult result = FormsUtilities.SetupDialog(ExpressionEditor);
               reactToChanges = false;
               if (result == DialogResult.OK)
               {
                  // An accepted expression is stored as it is on both ends, then copied into the
                  // final slot and selected.
                  firstSymbol.Text = ExpressionEditor.ExpressionValue;
                  lastSymbol.Text = ExpressionEditor.ExpressionValue;

                  //set the current text
                  comboBoxProperty.Items[comboBoxProperty.Items.Count - 1]
                     = firstSymbol.Text;
                  comboBoxProperty.SelectedIndex = comboBoxProperty.Items.Count - 1;
               }
               else
               {
                  // On cancel, the selection is set back to the text firstSymbol already holds.
                  comboBoxProperty.SelectedItem = firstSymbol.Text;
               }

               reactToChanges = true;
            }
            else //field reference
            {
               // A property pick is stored on both ends as its name in double quotes; for example,
               // Name becomes "Name", and StripQuotes in FirstSymbol turns it back into the list
               // item.
               firstSymbol.Text = "\"" + comboBoxProperty.SelectedItem.ToString() + "\"";
               lastSymbol.Text = "\"" + comboBoxProperty.SelectedItem.ToString() + "\"";
            }

            // The tooltip follows the selection, so a long expression can still be read in full.
            toolTip.SetToolTip(comboBoxProperty, comboBoxProperty.SelectedItem.ToString());
         }
      }

      private void fontComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Font is a shared setting, so both ends receive it.
            firstSymbol.FontName = (string)fontComboBox.SelectedItem;
            lastSymbol.FontName = (string)fontComboBox.SelectedItem;
         }
      }

      private void contextComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // 0 = Mapping, 1 = Device
            SizeContext newContext = (contextComboBox.SelectedIndex == 0) ? SizeContext.MapUnits : SizeContext.DeviceUnits;
            // A new context is written only when it differs, to both symbols, and unitsComboBox is
            // given the new context.
            if (firstSymbol.SizeContext != newContext)
            {
               // Set the size context for both first and last symbol
               firstSymbol.SizeContext = newContext;
               lastSymbol.SizeContext = newContext;
               // Update the units combo displayed
               unitsComboBox.SizeContext = newContext;
            }
         }
      }

      private void unitsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            LengthUnit newUnit = unitsComboBox.SelectedItem;
            // If selected unit is valid, perform conversion to the new unit
            if (newUnit != firstSymbol.Unit)
            {// Turn off reaction to control changes
               // Turned off while the size boxes are updated below, so their ValueChanged handler
               // does not also write to the symbols.
               reactToChanges = false;
               //set the point display
               sizeComboBox.ShowPoints = (newUnit == LengthUnit.Points) ? true : false;
               // Both size boxes show points only when the new unit is LengthUnit.Points.
               lastSizeComboBox.ShowPoints = (newUnit == LengthUnit.Points) ? true : false;

               // Conversion for first symbol size
               double doubleResult;
               // Sizes are converted through meters so the physical length stays the same. For
               // example, a first size of "2" in Meters stays 2 meters after UnitToMeters, and
               // MetersToUnit then rescales it for newUnit. A size that does not parse, such as an
               // expression, is left as it is.
               if (Double.TryParse(firstSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out doubleResult))
               {// Convert size to meters using the current unit, then to the new unit
                  doubleResult = LengthConversion.UnitToMeters(firstSymbol.Unit, doubleResult);
                  doubleResult = LengthConversion.MetersToUnit(newUnit, doubleResult);
                  firstSymbol.SizeY = doubleResult.ToString(NumberFormatInfo.InvariantInfo);
                  sizeComboBox.Value = firstSymbol.SizeY;
               }
               // Conversion for last symbol size
               if (Double.TryParse(lastSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out doubleResult))
               { // Convert size to meters using the current unit, then to the new unit
                  doubleResult = LengthConversion.UnitToMeters(lastSymbol.Unit, doubleResult);
                  doubleResult = LengthConversion.MetersToUnit(newUnit, doubleResult);
                  lastSymbol.SizeY = doubleResult.ToString(NumberFormatInfo.InvariantInfo);
                  lastSizeComboBox.Value = lastSymbol.SizeY;
               }
               // Turn on react to changes
               reactToChanges = true;
               // Set the units for both first and last symbol
               firstSymbol.Unit = newUnit;
               // The Unit properties change only after both conversions, because each conversion
               // reads the old unit from its symbol.
               lastSymbol.Unit = newUnit;
            }
         }
      }
      

      /// <summary>
      /// Both size boxes arrive here. A constant-to-constant edit changes only the edited end. If
      /// the new value is an expression, or the first size was not a number before, the other end
      /// and its box get the same value. Example: with first 10 and last 20, typing 15 in the first
      /// box gives 15 and 20, while entering an expression in either box puts it on both and
      /// disables the last box.
      /// </summary>
      private void sizeComboBox_ValueChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Get the sender and set the appropriate size
            SizeComboBox sizeCombo = sender as SizeComboBox;
            // The sender decides which symbol changes: sizeComboBox edits firstSymbol, and any
            // other sender edits lastSymbol.
            TextSymbol symbolToChange = ((sizeCombo == sizeComboBox) ? firstSymbol : lastSymbol);
            // FirstSymbol is always a constant value (not a field reference)
            // Check to see if old value is a constant also, if not old size will use new size and opacity for both
            double doubleResult;
            bool oldValueIsConstant =
               double.TryParse(firstSymbol.SizeY,
                                 System.Globalization.NumberStyles.Float,
                                 NumberFormatInfo.InvariantInfo,
                                 out doubleResult);
            // Update the symbol with new size value
            symbolToChange.SizeY = sizeCombo.Value;
            // If old constant value or the value is not constant, update both first and last symbol with the
            // new size or opacity and set the other sizeComboBox control to the new value
            if ((oldValueIsConstant && !sizeCombo.ValueIsConstant) || !oldValueIsConstant)
            {
               SizeComboBox otherSize = (sizeCombo == sizeComboBox) ? lastSizeComboBox : sizeComboBox;
               TextSymbol otherSymbol = (otherSize == sizeComboBox) ? firstSymbol : lastSymbol;
               otherSymbol.SizeY = sizeCombo.Value;
               // Turned off while the other box is set, so its ValueChanged event does not run
               // this logic a second time.
               reactToChanges = false;
               otherSize.Value = sizeCombo.Value;
               reactToChanges = true;
            }
            // Enable or disable last controls based on value constant
            this.lastSizeComboBox.Enabled = sizeCombo.ValueIsConstant;
         }
      }

      /// <summary>
      /// Case-insensitive: "True" or "TRUE" gives "false", and any other text gives "true".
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

      private void formatToolBar_ButtonClick(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
      {
         // Each click flips the first symbol's flag and writes the result to both ends, so a last
         // symbol that held a different value now matches the first. This runs whatever
         // reactToChanges is.
         if (e.ClickedItem == boldButton)
         {
            firstSymbol.Bold =
            lastSymbol.Bold = ToggleBooleanString(firstSymbol.Bold);
         }
         else if (e.ClickedItem == italicButton)
         {
            firstSymbol.Italic =
            lastSymbol.Italic = ToggleBooleanString(firstSymbol.Italic);
         }
         else if (e.ClickedItem == underlinedButton)
         {
            firstSymbol.Underlined =
            lastSymbol.Underlined = ToggleBooleanString(firstSymbol.Underlined);
         }         
      }

      private void textColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Text color is set per end; this box changes only firstSymbol.
            string colorString =
               Conversion.ColorToString(textColorComboBox.Color);
            // Update first text symbol with new foreground color
            firstSymbol.ForegroundColor = colorString;
         }
      }

      private void lastTextColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            string colorString =
               Conversion.ColorToString(lastTextColorComboBox.Color);
            // Changes only lastSymbol, so the range can blend from one text color to another.
            lastSymbol.ForegroundColor = colorString;
         }
      }

      private void backgroundStyleComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Update first and last text symbols with new background style
            BackgroundStyle style =
               (BackgroundStyle)EnumLocalizer.GetEnumValue(typeof(BackgroundStyle),
                  (String)backgroundStyleComboBox.SelectedItem);
            firstSymbol.BackgroundStyle =
            lastSymbol.BackgroundStyle = style;
            bool backgroundStyle
               = (firstSymbol.BackgroundStyle != BackgroundStyle.Transparent);
            backgroundColorLabel.Enabled = backgroundStyle;
            backgroundColorComboBox.Enabled = backgroundStyle;
            lastBackgroundColorComboBox.Enabled = backgroundStyle;
         }
      }

      private void backgroundColorCombobox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Update first text symbol with new background color
            string colorString =
               Conversion.ColorToString(backgroundColorComboBox.Color);
            // Background color is set per end; this box changes only firstSymbol.
            firstSymbol.BackgroundColor = colorString;
         }
      }

      private void lastBackgroundColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Update last text symbol with new background color
            string colorString =
               Conversion.ColorToString(lastBackgroundColorComboBox.Color);
            // Changes only the last end's background color.
            lastSymbol.BackgroundColor = colorString;
         }
      }

      private void horizontalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Uses the same tail scheme as the text list: Count-2 opens an empty expression, and
            // Count-1 edits the current one.
            if (horizontalComboBox.SelectedIndex > horizontalComboBox.Items.Count - 3)
            {
               if (horizontalComboBox.SelectedIndex == horizontalComboBox.Items.Count - 2)
               {
                  ExpressionEditor.ExpressionValue = "";
               }
               else
               {
                  ExpressionEditor.ExpressionValue = horizontalComboBox.SelectedItem.ToString();
               }

               // The editor is shown first; reactToChanges is cleared afterwards so the list
               // changes below do not run this handler again.
               DialogResult result = FormsUtilities.SetupDialog(ExpressionEditor);
               reactToChanges = false;
               if (result == DialogResult.OK)
               {
                  // The accepted expression is stored on both ends and then placed into the final
                  // slot and selected.
                  firstSymbol.HorizontalAlignment = ExpressionEditor.ExpressionValue;
                  this.lastSymbol.HorizontalAlignment = firstSymbol.HorizontalAlignment;

                  // Set the current expression or constant
                  int index = horizontalComboBox.Items.Count - 1;
                  horizontalComboBox.Items[index] = firstSymbol.HorizontalAlignment;
                  horizontalComboBox.SelectedIndex = index;
               }
               else
               {
                  // On cancel, the selection is rebuilt from the alignment already stored.
                  SetAlignmentSelection(horizontalComboBox, firstSymbol.HorizontalAlignment, typeof(HorizontalAlignment));
               }

               reactToChanges = true;
            }
            else
            {// Update first and last text symbols with new horizontal alignment
               string key = (string)horizontalComboBox.SelectedItem;
               HorizontalAlignment halignment = (HorizontalAlignment)EnumLocalizer.GetEnumValue(typeof(HorizontalAlignment), key);
               // A listed alignment is stored as its enum name in single quotes on both ends, so
               // Left becomes 'Left'; SetAlignmentSelection strips these quotes again when
               // loading.
               firstSymbol.HorizontalAlignment = "'" + halignment.ToString() + "'";
               this.lastSymbol.HorizontalAlignment = firstSymbol.HorizontalAlignment;
            }
         }
      }

      private void verticalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Uses the same tail scheme as the horizontal list, with five alignment entries before
            // the expressions entry.
            if (verticalComboBox.SelectedIndex > verticalComboBox.Items.Count - 3)
            {
               if (verticalComboBox.SelectedIndex == verticalComboBox.Items.Count - 2)
               {
                  ExpressionEditor.ExpressionValue = "";
               }
               else
               {
                  ExpressionEditor.ExpressionValue = verticalComboBox.SelectedItem.ToString();
               }

               DialogResult result = FormsUtilities.SetupDialog(ExpressionEditor);
               reactToChanges = false;
               if (result == DialogResult.OK)
               {
                  // The accepted expression goes to both ends, then into the final slot, which is
                  // then selected.
                  firstSymbol.VerticalAlignment = ExpressionEditor.ExpressionValue;
                  this.lastSymbol.VerticalAlignment = firstSymbol.VerticalAlignment;

                  // Set the current expression or constant
                  int index = verticalComboBox.Items.Count - 1;
                  verticalComboBox.Items[index] = firstSymbol.VerticalAlignment;
                  verticalComboBox.SelectedIndex = index;
               }
               else
               {
                  // On cancel, the selection is rebuilt from the stored vertical alignment.
                  SetAlignmentSelection(verticalComboBox, firstSymbol.VerticalAlignment, typeof(VerticalAlignment));
               }
               reactToChanges = true;
            }
            else
            {// Update first and last text symbols with new vertical alignment
               string key = (string)verticalComboBox.SelectedItem;
               VerticalAlignment valignment = (VerticalAlignment)EnumLocalizer.GetEnumValue(typeof(VerticalAlignment), key);
               // Stored quoted on both ends in the same way, for example 'Top'.
               firstSymbol.VerticalAlignment = "'" + valignment.ToString() + "'";
               this.lastSymbol.VerticalAlignment = firstSymbol.VerticalAlignment;
            }
         }
      }

      /// <summary>
      /// Sets the selection to the given alignment or if not found, add the alignment at the end of the
      /// combobox and select it.  This handles the case where we have an expression for the alignment 
      /// value.
      /// </summary>
      /// <param name="alignmentComboBox"></param> the combobox to set the selection on
      /// <param name="alignment"></param> the alignment to set
      /// <param name="alignmentEnumType"></param> the enum type associated with the alignment
      private void SetAlignmentSelection(DividerComboBox alignmentComboBox, string alignment, Type alignmentEnumType)
      {// Strip quotes from alignment (e.g., 'Center')
         // For example, 'Center' strips to Center. If Center is already an item, it is selected as
         // it is. If not, the stripped key is matched against the enum: a match selects that
         // value's localized display string, and no match is treated as an expression, which
         // replaces the final slot without stripping and is then selected.
         string strippedAlignment = StripQuotes(alignment);
         // determine index and if alignment not found just add it at the end of the combobox
         if (alignmentComboBox.Items.IndexOf(strippedAlignment) == -1)
         {
            // Strip off quotes and convert the text representation to the wanted alignment
            // expressionEditorAlignment aren't wrapped in single quotes '
            Enum enumAlignment = EnumLocalizer.GetEnumValueMatchingKey(alignmentEnumType, strippedAlignment);
            // If we do not have a valid value add the alignment expression to the combobox
            if (enumAlignment == null)
            {  // is not one we created so must be an expression
               alignmentComboBox.Items[alignmentComboBox.Items.Count - 1] = alignment;
            }
            else // we have a valid enum value so get the display version of the text based on the enum
            {
               alignment = EnumLocalizer.GetDisplayValue(enumAlignment);
            }
         }
         else
         {
            // set to version without quotes
            alignment = strippedAlignment;
         }   

         // Select the alignment (using the display representation of the alignment)
         alignmentComboBox.SelectedItem = alignment;
      }

      private void rotationComboBox_RotationChanged(object sender, System.EventArgs e)
      {
         if (reactToChanges)
         {
            // Get the sender and set the appropriate rotation
            RotationComboBox rotationCombo = sender as RotationComboBox;
            // Follows the same syncing rule as size. With first 0 and last 90, changing the first
            // to 45 gives 45 and 90, while an expression is copied to both ends and disables the
            // last box.
            TextSymbol symbolToChange = ((rotationCombo == rotationComboBox) ? firstSymbol : lastSymbol);
            // FirstSymbol is always a constant value (not a field reference)
            // Check to see if old value is a constant also, if not old rotation will use new
            // rotation also
            double doubleResult;
            bool oldValueIsConstant =
               double.TryParse(firstSymbol.Rotation,
                                 System.Globalization.NumberStyles.Float,
                                 NumberFormatInfo.InvariantInfo,
                                 out doubleResult);
            // Update the symbol with new rotation value
            symbolToChange.Rotation = rotationCombo.Rotation;
            // If old constant value or the value is not constant, update both first and last symbol with the
            // new rotation value and set the other rotationComboBox control to the new value
            if ((oldValueIsConstant && !rotationCombo.RotationIsConstant) || !oldValueIsConstant)
            {
               RotationComboBox otherRotation = (rotationCombo == rotationComboBox) ? lastRotationComboBox : rotationComboBox;
               TextSymbol otherSymbol = (otherRotation == rotationComboBox) ? firstSymbol : lastSymbol;
               otherSymbol.Rotation = rotationCombo.Rotation;
               // Turned off while the other box is set, so its RotationChanged event does not run
               // this handler again.
               reactToChanges = false;
               otherRotation.Rotation = rotationCombo.Rotation;
               reactToChanges = true;
            }
            // Enable or disable last controls based on value constant
            this.lastRotationComboBox.Enabled = rotationCombo.RotationIsConstant;
         }
      }

      private void radioButtonPlacement_CheckedChanged(object sender, System.EventArgs e)
      {
         // Runs for both radios on every switch; the result depends only on radioButtonStandard,
         // so running twice stores the same value. Standard stores a ScaleLimit of 0 and Advanced
         // stores 0.5, on firstSymbol only. This handler does not check reactToChanges, so a radio
         // switch made by the FirstSymbol setter also stores one of these values.
         if (radioButtonStandard.Checked)
         {
            firstSymbol.AdvancedPlacement.ScaleLimit = 0.0d; // 0 = always place
         }
         else
         {
            firstSymbol.AdvancedPlacement.ScaleLimit = 0.5d;
         }
      }


   }
}
