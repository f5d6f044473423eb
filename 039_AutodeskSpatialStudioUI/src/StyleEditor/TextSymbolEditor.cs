/*
 * Edits a TextSymbol label style through a Windows Forms user control. Setters for the layer,
 * feature style and symbol fill the combo boxes, toolbar buttons and radio buttons from the model,
 * and each control's change handler writes the user's choice straight back into that same
 * TextSymbol. The Layer setter must run before the Symbol setter: the property, horizontal and
 * vertical lists each end in an expressions entry plus one spare slot, and the Symbol setter and
 * the handlers overwrite that slot with a custom expression. The reactToChanges flag is cleared
 * while code sets controls itself, so most handlers skip writing back during that time. Choosing
 * either of the last two entries of those three lists opens one shared expression editor, built
 * lazily from the style editor context, and its result is stored only on OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using EnumLocalizer = Autodesk.MisaLor.Studio.UI.StyleEditor.EnumLocalizer;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UtilityMgd = Autodesk.Gis.Utility;
using HorizontalAlignment = Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment;
using DividerComboBox = Autodesk.Gis.Forms.DividerComboBox;
using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
	/// <summary>
	/// Summary description for TextSymbolEditor.
	/// </summary>
	public class TextSymbolEditor : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Retieve the current style editor context for this style editor.
        /// </summary>
	    public IStyleEditorContext StyleEditorContext
	    {
	        get { return context; }
	        set
	        {
	            // The ExpressionEditor getter reads context.ExpressionEditorContext only when it
	            // first builds the editor. So this must be set before the user picks any
	            // expressions entry, and replacing it later does not affect an editor that already
	            // exists.
	            context = value;
                // 056's rotation and size boxes make their expression context from Layer.
	        }
	    }

	    /// <summary>
	    /// Write-only. Hands the layer to the rotation and size boxes and rebuilds the list
	    /// contents that depend on it. Call it before Symbol, because Symbol writes into the last
	    /// item of each list.
	    /// </summary>
	    public VectorLayerDefinition Layer 
	    {
            set
            {
                layer = value;
                rotationComboBox.Layer = layer;
                sizeComboBox.Layer = layer;

                // After this the list holds three alignments, a divider below index 2 (Right), the
                // expressions entry at Count-2 and an empty slot at Count-1 for a custom
                // expression. The handlers rely on these last two positions.
                horizontalComboBox.Items.Clear();
                horizontalComboBox.Items.AddRange(new object[]{
                                                                  EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
                                                                  EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
                                                                  EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right),
                                                                  LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
                                                                  ""}); //Extra for divider
                horizontalComboBox.AddDividerUnderIndex(2);


                // Five alignments, a divider below index 4 (Top), the expressions entry at index 5
                // and the custom slot at index 6.
                verticalComboBox.Items.Clear();
                verticalComboBox.Items.AddRange(new object[]{
                                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                                                                EnumLocalizer.GetDisplayValue(VerticalAlignment.Top),
                                                                LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
                                                                ""}); //Extra for divider
                verticalComboBox.AddDividerUnderIndex(4);
                
                // The list is cleared every time but refilled only when the layer has a non-empty
                // resource id. Otherwise it is left with no items at all.
                comboBoxProperty.Items.Clear();
                if (layer.ResourceId.Length > 0)
                {
                    System.Collections.ArrayList schemaSet = new System.Collections.ArrayList();
                    // ReadSchema fills schemaSet with feature classes. Only properties of the
                    // eight data types tested below are offered, and their names are shown without
                    // surrounding quotes.
                    new Autodesk.MisaLor.Studio.UI.StyleEditor.FdoHelper(layer).ReadSchema(schemaSet);
                    foreach( FeatureClass featureClass in schemaSet)
                    {
                        foreach( Autodesk.MisaLor.Studio.Feature.FeatureProperty property in featureClass.FeatureProperties)
                        {
                            if ((property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_String) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Boolean) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Byte) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_DateTime) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Decimal) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Double) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Int16) ||
                                (property.DataType == Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Int32)
                                )
                            {
                                comboBoxProperty.Items.Add(StripQuotes(property.Name));
                            }
                        }
                    }
                    // A divider goes below the last property, then the expressions entry and an
                    // empty custom slot are added. For example, with five properties Count becomes
                    // 7, with the expressions entry at 5 and the slot at 6.
                    comboBoxProperty.AddDividerUnderIndex(comboBoxProperty.Items.Count - 1);
                    comboBoxProperty.Items.Add(LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"));
                    comboBoxProperty.Items.Add("");
                    FormsUtilities.SetComboBoxDropdownWidth(comboBoxProperty);
                }
            }
        }

	    /// <summary>
        /// Sets the feature style of the symbol being edited.
	    /// </summary>
        public FeatureTypeStyle FeatureTypeStyle
	    {
	        // Only enables and disables controls; the style itself is not stored. Points shown as
	        // text get both alignments and rotation. Lines get the placement radios and vertical
	        // alignment. Any other style, including points not shown as text, keeps only rotation
	        // enabled.
	        set
	        {
	            if (value is PointTypeStyle && ((PointTypeStyle) value).DisplayAsText)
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
	            else if (value is LineTypeStyle)
	            {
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
		/// The symbol being edited, modified in place by the handlers, so it must be set before the
		/// user touches any control.
		/// </summary>
		TextSymbol currentSymbol;

		public TextSymbol Symbol
		{
            set
            {
                // Loads every control from the symbol with reactToChanges off, so guarded handlers
                // do not write the displayed values back.
                currentSymbol = value;

                if (currentSymbol.AdvancedPlacement == null)
                {
                    // A missing AdvancedPlacement is created on the symbol itself, so merely
                    // loading a symbol can add it to the model.
                    // radioButtonPlacement_CheckedChanged later relies on it being present.
                    currentSymbol.AdvancedPlacement = new Autodesk.Gis.ObjectModels.LayerDefinition.AdvancedPlacement();
                    // Initialize scale limit to the default value.
                    currentSymbol.AdvancedPlacement.ScaleLimit = 0.0;
                }
                reactToChanges = false;
                 // This function should set the choice for line labeling based on the value of ScaleLimit.
                 // If the value is uninitialized or set to 0, then Regular;
                 // If the value is greater than 0, then Advanced;
                 // 0 the default value for line text scale limit
                 // Once an advanced value is stored for a label with a line layer the value can be removed.  To stop supporting line labeling in the advanced mode the value should be set to 0 not removed.
                if (currentSymbol.AdvancedPlacement.ScaleLimit <= 0)
                    radioButtonStandard.Checked = true;
                else
                    radioButtonAdvanced.Checked = true;


				// Contains tests the raw text, but the stripped text is what gets selected. A
				// property chosen earlier is stored as NAME wrapped in double quotes, which is not
				// an item. So NAME is copied into the last slot, and SelectedItem then picks the
				// first equal item, the property entry itself.
				string text = StripQuotes(currentSymbol.Text);
				if (!comboBoxProperty.Items.Contains(currentSymbol.Text))
				{
					//Put the expression into the last item after the expressions entry
					comboBoxProperty.Items[comboBoxProperty.Items.Count -1] = text;
				}
				comboBoxProperty.SelectedItem = text;
				//Set the list item in the toolTip
                toolTip.SetToolTip(comboBoxProperty, text);
				
				fontComboBox.SelectedItem = currentSymbol.FontName;
                
                // MapUnits maps to index 0 and every other context to index 1, matching the order
                // the constructor fills in.
                contextComboBox.SelectedIndex = (currentSymbol.SizeContext == SizeContext.MapUnits) ? 0 : 1;
                
                unitsComboBox.SelectedItem = currentSymbol.Unit;
				
                sizeComboBox.Value = currentSymbol.SizeY;
				
				// Style flags are strings. Only a case-insensitive "true" checks a button, so
				// null, empty or any other text leaves it unchecked.
				boldButton.Checked = string.Compare(currentSymbol.Bold, "true", StringComparison.OrdinalIgnoreCase) == 0;
				italicButton.Checked = string.Compare(currentSymbol.Italic, "true", StringComparison.OrdinalIgnoreCase) == 0;
				underlinedButton.Checked = string.Compare(currentSymbol.Underlined, "true", StringComparison.OrdinalIgnoreCase) == 0;

				textColorComboBox.Color = Conversion.StringToColor(currentSymbol.ForegroundColor);

				backgroundStyleComboBox.SelectedItem = EnumLocalizer.GetDisplayValue(currentSymbol.BackgroundStyle);
				// The color is loaded even when Transparent disables its combo, so switching the
				// style later shows the stored color.
				bool backgroundVisible = currentSymbol.BackgroundStyle != BackgroundStyle.Transparent;
                backgroundColorComboBox.Enabled = backgroundVisible;
                backgroundColorLabel.Enabled = backgroundVisible;
				backgroundColorComboBox.Color = Conversion.StringToColor(currentSymbol.BackgroundColor);

				// Falls back to the first entry when nothing is selected yet. The flag is off, so
				// this writes nothing to the symbol.
				if (horizontalComboBox.SelectedIndex < 0)
					horizontalComboBox.SelectedIndex = 0;

				SetAlignmentSelection(horizontalComboBox, currentSymbol.HorizontalAlignment, typeof( HorizontalAlignment));

				if (verticalComboBox.SelectedIndex < 0)
					verticalComboBox.SelectedIndex = 0;

				SetAlignmentSelection(verticalComboBox, currentSymbol.VerticalAlignment, typeof( VerticalAlignment));

                rotationComboBox.Rotation = currentSymbol.Rotation;

				// From here on, user changes write to currentSymbol.
				reactToChanges = true;
            }
        }

		/// <summary>
		/// Removes one pair of matching quotes, single or double, only when the string is longer
		/// than two characters and the next quote after index 0 is the last character. For example,
		/// 'Left' gives Left, while 'a'b' and '' stay unchanged. A null input throws on Length.
		/// </summary>
		private string StripQuotes( string input)
		{
			//Strip double or single quotes if they start and end
			if (input.Length > 2)
			{
				if ((input.IndexOf("'", StringComparison.Ordinal) == 0) && (input.IndexOf("'", 1, StringComparison.Ordinal) == input.Length-1))
				{
					input = input.Substring(1, input.Length-2);
				}
				else if ((input.IndexOf("\"", StringComparison.Ordinal) == 0) && (input.IndexOf("\"", 1, StringComparison.Ordinal) == input.Length-1))
				{
					input = input.Substring(1, input.Length-2);
				}
			}
			return input;
		}

		/// <summary>
		/// Lazily creates one editor shared by the property, horizontal and vertical lists, always
		/// configured with no extra UI options and a Text result type. Creation needs
		/// StyleEditorContext to be set. It also sets the wait cursor on the top-level control, so
		/// the control must already sit in a window. Later accesses rebuild the editor's interface
		/// only when its UI options no longer equal None.
		/// </summary>
		private ExpressionEditorUI ExpressionEditor
		{
			get
			{
				OptionsInterfaceType editorUIOptions = OptionsInterfaceType.None;;
				if (this.expressionEditor == null)
				{
					base.TopLevelControl.Cursor = Cursors.WaitCursor;
                    context.ExpressionEditorContext.UIOptions = editorUIOptions;
                    context.ExpressionEditorContext.ExpectedResultType = ExpectedResultType.Text;
					this.expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);
					base.TopLevelControl.Cursor = Cursors.Arrow;
				}
				else if (this.expressionEditor.EvaluatorContext.UIOptions != editorUIOptions)
				{
					this.expressionEditor.EvaluatorContext.UIOptions = editorUIOptions;
                    this.expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
					this.expressionEditor.ForceRebuildUserInterface();
				}
				else
				{
					this.expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
				}
				return this.expressionEditor;
			}

		}
		
		// Find the parent form of this control.
		protected override void OnLoad(EventArgs e)
		{
			this.topParent = this;
			while (!(this.topParent is Form))
				this.topParent = this.topParent.Parent;
		}

        /// <summary>
        /// Disposing components also disposes the tool tip and image list, which were created
        /// inside that container.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Starts true. Setters and the expression branches clear it while setting controls from
		/// code, and guarded handlers return at once while it is false.
		/// </summary>
		private bool reactToChanges = true;

 
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label rotationLabel;
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox textColorComboBox;
		private System.Windows.Forms.Label fontLabel;
		private System.Windows.Forms.Label textColorLabel;
		private System.Windows.Forms.Label formatLabel;
		private System.Windows.Forms.ComboBox fontComboBox;
		private UnitComboBox unitsComboBox;
		private SizeComboBox sizeComboBox;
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
		private DividerComboBox horizontalComboBox;
        private DividerComboBox verticalComboBox;
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox backgroundColorComboBox;
		private RotationComboBox rotationComboBox;
        private System.Windows.Forms.Label unitsLabel;
		private IStyleEditorContext context = null;
        private System.Windows.Forms.Label contextLabel;
        private ComboBox contextComboBox;
        private Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition layer = null;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.Label labelProperty;
		private DividerComboBox comboBoxProperty;
        /// <summary>
        /// Null until the ExpressionEditor getter first builds it, then reused for every later
        /// expression edit.
        /// </summary>
        private Autodesk.Gis.UI.ExpressionEditor.ExpressionEditorUI expressionEditor = null;
		private System.Windows.Forms.Control topParent;
        private System.Windows.Forms.RadioButton radioButtonStandard;
        private System.Windows.Forms.RadioButton radioButtonAdvanced;
        private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Registers localized display text for every background style, alignment and size context
		/// before any list is filled. The lists, the Symbol setter and the handlers all convert
		/// between enum values and these strings. The alignment lists get their items here without
		/// dividers, and the Layer setter rebuilds them.
		/// </summary>
		public TextSymbolEditor()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			EnumLocalizer.SetDisplayValue(BackgroundStyle.Ghosted, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Ghosted"));
			EnumLocalizer.SetDisplayValue(BackgroundStyle.Opaque, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Opaque"));
            EnumLocalizer.SetDisplayValue(BackgroundStyle.Transparent, LocalizedStrings.GetString("TextSymbol.BackgroundStyle.Transparent"));

			EnumLocalizer.SetDisplayValue( HorizontalAlignment.Center, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Center"));
			EnumLocalizer.SetDisplayValue( HorizontalAlignment.Left, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Left"));
			EnumLocalizer.SetDisplayValue( HorizontalAlignment.Right, LocalizedStrings.GetString("TextSymbol.HorizontalAlignment.Right"));

			EnumLocalizer.SetDisplayValue( VerticalAlignment.Baseline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Baseline"));
			EnumLocalizer.SetDisplayValue( VerticalAlignment.Bottom, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Bottom"));
			EnumLocalizer.SetDisplayValue( VerticalAlignment.Capline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Capline"));
			EnumLocalizer.SetDisplayValue( VerticalAlignment.Halfline, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Halfline"));
			EnumLocalizer.SetDisplayValue( VerticalAlignment.Top, LocalizedStrings.GetString("TextSymbol.VerticalAlignment.Top"));

            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));            
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));
            
			backgroundStyleComboBox.Items.AddRange(new object[] {EnumLocalizer.GetDisplayValue(BackgroundStyle.Ghosted),
                                                                EnumLocalizer.GetDisplayValue(BackgroundStyle.Opaque),
                                                                EnumLocalizer.GetDisplayValue(BackgroundStyle.Transparent)
																});

			horizontalComboBox.Items.Clear();
			horizontalComboBox.Items.AddRange(new object[]{
                                                              EnumLocalizer.GetDisplayValue(HorizontalAlignment.Center),
                                                              EnumLocalizer.GetDisplayValue(HorizontalAlignment.Left),
                                                              EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right),
															  LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
															  ""}); //Extra for divider
			
			verticalComboBox.Items.Clear();
			verticalComboBox.Items.AddRange(new object[]{
                                                            EnumLocalizer.GetDisplayValue(VerticalAlignment.Baseline),
                                                            EnumLocalizer.GetDisplayValue(VerticalAlignment.Bottom),
                                                            EnumLocalizer.GetDisplayValue(VerticalAlignment.Capline),
                                                            EnumLocalizer.GetDisplayValue(VerticalAlignment.Halfline),
                                                            EnumLocalizer.GetDisplayValue(VerticalAlignment.Top),
															LocalizedStrings.GetString("TextSymbolEditor.ComboItemExpressions"),
															""}); //Extra for divider
							
			// Index 0 is MapUnits and 1 is DeviceUnits. The Symbol setter and
			// contextComboBox_SelectedIndexChanged both assume this order.
			contextComboBox.Items.AddRange(new object[]{ EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                                                        EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)
                                                        });

            //Fill our fontcombo with the fonts collection
            System.Drawing.FontFamily[] fontCollection = System.Drawing.FontFamily.Families;
            // Lists each installed font family by name. A symbol font that is not installed
            // matches no item, so the Symbol setter cannot select it.
            string[] fonts = new string[fontCollection.Length];
            for (int i = 0; i < fontCollection.Length; i++)
                fonts[i] = fontCollection[i].Name;

            this.fontComboBox.Items.AddRange(fonts);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextSymbolEditor));
            this.horizontalLabel = new System.Windows.Forms.Label();
            this.backgroundColorLabel = new System.Windows.Forms.Label();
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.rotationLabel = new System.Windows.Forms.Label();
            this.labelProperty = new System.Windows.Forms.Label();
            this.fontLabel = new System.Windows.Forms.Label();
            this.textColorLabel = new System.Windows.Forms.Label();
            this.verticalLabel = new System.Windows.Forms.Label();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.contextLabel = new System.Windows.Forms.Label();
            this.formatLabel = new System.Windows.Forms.Label();
            this.fontComboBox = new System.Windows.Forms.ComboBox();
            this.contextComboBox = new System.Windows.Forms.ComboBox();
            this.formatToolBar = new System.Windows.Forms.ToolStrip();
            this.boldButton = new System.Windows.Forms.ToolStripButton();
            this.italicButton = new System.Windows.Forms.ToolStripButton();
            this.underlinedButton = new System.Windows.Forms.ToolStripButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundStyleLabel = new System.Windows.Forms.Label();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.backgroundStyleComboBox = new System.Windows.Forms.ComboBox();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.radioButtonAdvanced = new System.Windows.Forms.RadioButton();
            this.comboBoxProperty = new Autodesk.Gis.Forms.DividerComboBox();
            this.rotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
            this.backgroundColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.verticalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.horizontalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.textColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.unitsComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.sizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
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
            // labelProperty
            // 
            resources.ApplyResources(this.labelProperty, "labelProperty");
            this.labelProperty.Name = "labelProperty";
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
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            // 
            // contextLabel
            // 
            resources.ApplyResources(this.contextLabel, "contextLabel");
            this.contextLabel.Name = "contextLabel";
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
            // contextComboBox
            // 
            resources.ApplyResources(this.contextComboBox, "contextComboBox");
            this.contextComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contextComboBox.Name = "contextComboBox";
            this.contextComboBox.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);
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
            // sizeLabel
            // 
            resources.ApplyResources(this.sizeLabel, "sizeLabel");
            this.sizeLabel.Name = "sizeLabel";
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
            // rotationComboBox
            // 
            resources.ApplyResources(this.rotationComboBox, "rotationComboBox");
            this.rotationComboBox.Name = "rotationComboBox";
            this.rotationComboBox.Rotation = "";
            this.rotationComboBox.Tooltip = "";
            this.rotationComboBox.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // backgroundColorComboBox
            // 
            resources.ApplyResources(this.backgroundColorComboBox, "backgroundColorComboBox");
            this.backgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.backgroundColorComboBox.ColorIndex = ((ushort)(1002));
            this.backgroundColorComboBox.Name = "backgroundColorComboBox";
            this.backgroundColorComboBox.ShowDefault = false;
            this.backgroundColorComboBox.ShowTransparent = false;
            this.backgroundColorComboBox.Tooltip = "";
            this.backgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundColorCombobox_SelectedIndexChanged);
            // 
            // verticalComboBox
            // 
            resources.ApplyResources(this.verticalComboBox, "verticalComboBox");
            this.verticalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.verticalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verticalComboBox.Name = "verticalComboBox";
            this.verticalComboBox.SelectedIndexChanged += new System.EventHandler(this.verticalComboBox_SelectedIndexChanged);
            // 
            // horizontalComboBox
            // 
            resources.ApplyResources(this.horizontalComboBox, "horizontalComboBox");
            this.horizontalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.horizontalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.horizontalComboBox.Name = "horizontalComboBox";
            this.horizontalComboBox.SelectedIndexChanged += new System.EventHandler(this.horizontalComboBox_SelectedIndexChanged);
            // 
            // textColorComboBox
            // 
            resources.ApplyResources(this.textColorComboBox, "textColorComboBox");
            this.textColorComboBox.Color = System.Drawing.Color.Empty;
            this.textColorComboBox.ColorIndex = ((ushort)(1002));
            this.textColorComboBox.Name = "textColorComboBox";
            this.textColorComboBox.ShowDefault = false;
            this.textColorComboBox.ShowTransparent = false;
            this.textColorComboBox.Tooltip = "";
            this.textColorComboBox.SelectedIndexChanged += new System.EventHandler(this.textColorComboBox_SelectedIndexChanged);
            // 
            // unitsComboBox
            // 
            resources.ApplyResources(this.unitsComboBox, "unitsComboBox");
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Millimeters;
            this.unitsComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitsComboBox.Tooltip = "";
            this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);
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
            // TextSymbolEditor
            // 
            this.Controls.Add(this.radioButtonAdvanced);
            this.Controls.Add(this.radioButtonStandard);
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
            this.Name = "TextSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The two highest indexes are the expressions entry (Count-2) and the custom slot
		/// (Count-1). With seven items, for example, indexes 5 and 6 open the editor. It starts
		/// empty for the expressions entry and holds the slot's text for the slot.
		/// </summary>
		private void comboBoxProperty_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.reactToChanges)
				return;

			if (comboBoxProperty.SelectedIndex > comboBoxProperty.Items.Count - 3)
			{
				//Start with an empty expression when the expressions entry is chosen.
				if (comboBoxProperty.SelectedIndex == comboBoxProperty.Items.Count - 2)
					ExpressionEditor.ExpressionValue = string.Empty;
				else
					ExpressionEditor.ExpressionValue = comboBoxProperty.SelectedItem.ToString();

				// After the dialog returns, the flag is cleared so that changing the list's items
				// or selection next does not re-enter this handler.
				DialogResult result = FormsUtilities.SetupDialog( ExpressionEditor);
				this.reactToChanges = false;
				if( result == System.Windows.Forms.DialogResult.OK)
				{
					// On OK the raw expression becomes the label text and replaces the custom
					// slot. On cancel the selection returns to the symbol's text, which only takes
					// effect if that exact string is an item.
					currentSymbol.Text = ExpressionEditor.ExpressionValue;
                    comboBoxProperty.Items[comboBoxProperty.Items.Count - 1] = currentSymbol.Text;
				} else
				{
					//Set the drop down box to the current value of the symbol
					comboBoxProperty.SelectedItem = currentSymbol.Text;
				}
				this.reactToChanges = true;
			}
			else
			{
				// A plain property is stored wrapped in double quotes, so choosing NAME sets Text
				// to NAME with quotes around it. StripQuotes removes them again when the symbol is
				// loaded.
				currentSymbol.Text = "\"" + comboBoxProperty.SelectedItem.ToString() + "\"";
			}

			//Always update the tooltip to be new selection
			toolTip.SetToolTip(comboBoxProperty, comboBoxProperty.SelectedItem.ToString());

		}

        /// <summary>
        /// Not guarded by reactToChanges, so a font selection made by the Symbol setter also writes
        /// the selected name back to the symbol.
        /// </summary>
        private void fontComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            currentSymbol.FontName = (string)fontComboBox.SelectedItem;
        }

		private void contextComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.reactToChanges)
				return;

			// Index 0 means MapUnits and anything else DeviceUnits. Only a real change is written,
			// and the units combo receives the new context as well.
			SizeContext context = ((contextComboBox.SelectedIndex == 0) ? SizeContext.MapUnits : SizeContext.DeviceUnits);
			if (currentSymbol.SizeContext != context)
			{
				currentSymbol.SizeContext = context;
				unitsComboBox.SizeContext = context;
			}
		}

		private void unitsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.reactToChanges)
				return;
			
			// Converting through meters keeps the physical size when the unit changes. For
			// example, 2 in Millimeters becomes 0.002 meters, then that length expressed in the
			// new unit.
			LengthUnit unit = unitsComboBox.SelectedItem;
            if (unit != currentSymbol.Unit)
            {
                sizeComboBox.ShowPoints = (unit == LengthUnit.Points);

                double size = 0d;
                // SizeY is parsed with the invariant culture. If it does not parse as a number,
                // the size is left untouched and only the unit changes.
                if (double.TryParse(currentSymbol.SizeY, System.Globalization.NumberStyles.Float,
                    System.Globalization.NumberFormatInfo.InvariantInfo, out size))
                {
                    size = UtilityMgd.LengthConversion.UnitToMeters(currentSymbol.Unit, size);
                    size = UtilityMgd.LengthConversion.MetersToUnit(unit, size);

					// Clearing the flag keeps sizeComboBox_ValueChanged from writing the converted
					// value a second time.
					this.reactToChanges = false;
					// Don't set the width - the user can't change it.
					currentSymbol.SizeY = size.ToString( System.Globalization.NumberFormatInfo.InvariantInfo);
					sizeComboBox.Value = currentSymbol.SizeY;
					this.reactToChanges = true;
                }

                // The unit is stored last because the conversion above reads the old unit from
                // currentSymbol.Unit.
                currentSymbol.Unit = unit;
            }
		}

		private void sizeComboBox_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.reactToChanges)
				return;
			
            // Only set one of the sizes, because the drop-down will lose track
            // of which one you're adjusting if they're different.

			currentSymbol.SizeY = sizeComboBox.Value;
		}
 
		/// <summary>
		/// Returns "false" only for "true" in any letter case; every other input, empty included,
		/// yields "true". Null throws on ToLower.
		/// </summary>
		private string ToggleBooleanString(string text)
		{
			if(text.ToLower() == "true")
				return "false";
			else
				return "true";
		}
		
		/// <summary>
		/// Each click flips the stored string, while CheckOnClick flips the button's own check
		/// mark. The two stay in step because the Symbol setter checks a button exactly when its
		/// string reads "true".
		/// </summary>
		private void formatToolBar_ButtonClick(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == boldButton)
			{
				currentSymbol.Bold = ToggleBooleanString(currentSymbol.Bold);
			}
			else if (e.ClickedItem == italicButton)
			{
				currentSymbol.Italic = ToggleBooleanString(currentSymbol.Italic);
			}
			else if (e.ClickedItem == underlinedButton)
			{
				currentSymbol.Underlined = ToggleBooleanString(currentSymbol.Underlined);
			}
		}

        private void textColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!reactToChanges)
                return;

            // ColorToString is the counterpart of the StringToColor call the Symbol setter uses on
            // load.
            string colorString = Conversion.ColorToString(textColorComboBox.Color);
            currentSymbol.ForegroundColor = colorString;
		}

        private void backgroundStyleComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!reactToChanges)
				return;

            // The selected display text is mapped back to its enum value. Transparent then
            // disables the background color controls, the same rule the Symbol setter applies.
            currentSymbol.BackgroundStyle = (BackgroundStyle)EnumLocalizer.GetEnumValue(
                typeof(BackgroundStyle), (string)backgroundStyleComboBox.SelectedItem);

            bool backgroundVisible = currentSymbol.BackgroundStyle != BackgroundStyle.Transparent;
            backgroundColorComboBox.Enabled = backgroundVisible;
            backgroundColorLabel.Enabled = backgroundVisible;
		}

        private void backgroundColorCombobox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			if (!this.reactToChanges)
				return;
			
			string colorString = Conversion.ColorToString(backgroundColorComboBox.Color);
            currentSymbol.BackgroundColor = colorString;
		}
		
		/// <summary>
		/// Uses the same layout as the property list. With five items, index 3 opens an empty
		/// editor and index 4 opens it holding the slot's expression.
		/// </summary>
		private void horizontalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.reactToChanges)
				return;
					
			// Check whether the expression items were chosen
			if (horizontalComboBox.SelectedIndex > horizontalComboBox.Items.Count - 3)
			{
                // Read the property once into a local. Every access of ExpressionEditor resets
                // ExpectedResultType to Text, so a second access would undo the
                // alignment type set on the next line.
                ExpressionEditorUI editor = ExpressionEditor;
                editor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
				
				if(horizontalComboBox.SelectedIndex == horizontalComboBox.Items.Count - 2)
                    editor.ExpressionValue = "";
				else
                    editor.ExpressionValue = horizontalComboBox.SelectedItem.ToString();

				DialogResult result = FormsUtilities.SetupDialog(editor);
				
				this.reactToChanges = false;

				if(result == System.Windows.Forms.DialogResult.OK)
				{
                    // On OK the slot is replaced and selected while the flag is off. On cancel,
                    // SetAlignmentSelection brings the list back to the symbol's stored value.
                    currentSymbol.HorizontalAlignment = editor.ExpressionValue;
					// Update the first custom item
                    horizontalComboBox.Items[horizontalComboBox.Items.Count - 1] = currentSymbol.HorizontalAlignment;
                    horizontalComboBox.SelectedIndex = horizontalComboBox.Items.Count - 1;
				} else
				{
                    SetAlignmentSelection(horizontalComboBox, currentSymbol.HorizontalAlignment, typeof( HorizontalAlignment));
				}
                this.reactToChanges = true;                
			}
			else // For non-expression items
			{
				// A fixed choice is stored as the enum member name in single quotes, such as
				// 'Left', not as the localized display text. SetAlignmentSelection maps it back on
				// load.
				Enum alignment = EnumLocalizer.GetEnumValue(typeof( HorizontalAlignment), (string)horizontalComboBox.SelectedItem);
                currentSymbol.HorizontalAlignment = "'" + alignment.ToString() + "'";
			}
		}

		/// <summary>
		/// Mirrors the horizontal handler. With seven items, index 5 is the expressions entry and 6
		/// is the custom slot, and a fixed choice is stored as, for example, 'Top'.
		/// </summary>
		private void verticalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.reactToChanges)
				return;
			
            if(verticalComboBox.SelectedIndex > verticalComboBox.Items.Count - 3)
			{
                ExpressionEditorUI editor = ExpressionEditor;
                editor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
				
				if(verticalComboBox.SelectedIndex == verticalComboBox.Items.Count - 2)
                    editor.ExpressionValue = "";
				else
                    editor.ExpressionValue = verticalComboBox.SelectedItem.ToString();

				DialogResult result = FormsUtilities.SetupDialog(editor);
				
				this.reactToChanges = false;

				if(result == System.Windows.Forms.DialogResult.OK)
				{
                    currentSymbol.VerticalAlignment = editor.ExpressionValue;
					// Update the first custom item
                    verticalComboBox.Items[verticalComboBox.Items.Count - 1] = currentSymbol.VerticalAlignment;
                    verticalComboBox.SelectedIndex = verticalComboBox.Items.Count - 1;
				} else
				{
                    SetAlignmentSelection(verticalComboBox, currentSymbol.VerticalAlignment, typeof( VerticalAlignment));
				}
                this.reactToChanges = true;
			}
			else // For non-expression items
			{
				Enum alignment = EnumLocalizer.GetEnumValue(typeof( VerticalAlignment), (string)verticalComboBox.SelectedItem);
                currentSymbol.VerticalAlignment = "'" + alignment.ToString() + "'";
			}
		}

        /// <summary>
        /// Sets the alignment selection, updating the values in the provided combo box.
        /// </summary>
        /// <param name="alignmentComboBox">The combo box.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="alignmentEnumType">Type of the alignment enum.</param>
        private void SetAlignmentSelection(DividerComboBox alignmentComboBox, string alignment, Type alignmentEnumType)
        {
            // The quote-stripped text is looked up first, so 'Center' selects the item Center
            // directly when the display text equals the member name.
            string editableString = this.StripQuotes(alignment);
            if (alignmentComboBox.Items.IndexOf(editableString) == -1)
            {
                // Otherwise a matching enum member selects its localized display text. Text
                // matching none, such as an expression, is copied with its quotes into the last
                // slot and selected there.
                Enum displayValue = EnumLocalizer.GetEnumValueMatchingKey(alignmentEnumType, editableString);
                if (displayValue == null)
                {
                    alignmentComboBox.Items[alignmentComboBox.Items.Count - 1] = alignment;
                }
                else
                {
                    alignment = EnumLocalizer.GetDisplayValue(displayValue);
                }
            }
            else
            {
                alignment = editableString;
            }
            alignmentComboBox.SelectedItem = alignment;
        }

        /// <summary>
        /// Copies the rotation of the rotation combo box to the symbol.
        /// </summary>
        private void rotationComboBox_RotationChanged(object sender, System.EventArgs e)
        {
            // Skipped while the Symbol setter loads the rotation, so loading does not write it
            // back.
            if(this.reactToChanges)
                currentSymbol.Rotation = rotationComboBox.Rotation;
        }

        /// <summary>
        /// Both radios share this handler, and each switch raises it once per radio. Both calls
        /// read radioButtonStandard and write the same value. 0.0 marks standard placement and 0.5
        /// advanced, matching the Symbol setter's test that a positive ScaleLimit means advanced.
        /// </summary>
        private void radioButtonPlacement_CheckedChanged(object sender, System.EventArgs e)
        {           
            if (!this.reactToChanges)
                return;

            if (radioButtonStandard.Checked)
                currentSymbol.AdvancedPlacement.ScaleLimit = 0.0;
            else
                currentSymbol.AdvancedPlacement.ScaleLimit = 0.5;
        }        
    }
}
