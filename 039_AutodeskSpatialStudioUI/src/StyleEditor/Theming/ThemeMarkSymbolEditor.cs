/*
 * Lets the user edit a theme's start and end point symbolizations: two PointSymbolization2D
 * objects, "first" and "last", shown in paired boxes for size, rotation, fill color and edge
 * color. The host sets Layer, then FirstSymbolization and LastSymbolization. Those setters load
 * the boxes with reactToChanges cleared, so the change handlers don't write the values straight
 * back. After that, each handler edits the symbols in place, and none of them checks for null, so
 * both symbolizations must be set before the user edits anything. Context, units and aspect apply
 * to both symbols, while each color box writes to one. The symbol picker can switch both symbols
 * between mark and block form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UnitComboBox = Autodesk.Gis.UI.StyleEditor.UnitComboBox;
using EnumLocalizer = Autodesk.MisaLor.Studio.UI.StyleEditor.EnumLocalizer;
using Autodesk.Gis.Utility;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
   /// <summary>
   /// Summary description for ThemeMarkSymbolEditor.
   /// </summary>
   public class ThemeMarkSymbolEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Designer-created controls. Each "last" box mirrors its plain counterpart but edits the
		/// last symbolization instead of the first.
		/// </summary>
		private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox fillColorComboBox;
		private System.Windows.Forms.Label fillLabel;
		private System.Windows.Forms.Label rotationLabel;
		private System.Windows.Forms.Label symbolLabel;
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox edgeColorComboBox;
		private System.Windows.Forms.Label edgeLabel;
		private System.Windows.Forms.Button symbolButton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList20x12;
		private System.Windows.Forms.ImageList imageList5x10;
		private System.Windows.Forms.Label toLabel;
		private System.Windows.Forms.Label fromLabel;
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastEdgeColorComboBox;
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox lastFillColorComboBox;
		private System.Windows.Forms.Label fillColorArrowLabel;
		private System.Windows.Forms.Label edgeColorArrowLabel;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox rotationComboBox;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox lastRotationComboBox;
		private System.Windows.Forms.Label rotationArrow;
		private System.Windows.Forms.GroupBox horizontalLine2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label contextLabel;
		private System.Windows.Forms.Label unitsLabel;
		private System.Windows.Forms.Label widthLabel;
		private System.Windows.Forms.Label heightLabel;
		private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitsComboBox;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox widthComboBox;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox lastWidthComboBox;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox heightComboBox;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox lastHeightComboBox;
		private System.Windows.Forms.Label heightArrow;
		private System.Windows.Forms.Label widthArrow;
		private System.Windows.Forms.CheckBox aspectCheckBox;
     private System.Windows.Forms.ComboBox contextComboBox;
     private SymbolizationPreview symbolDisplay;

     /// <summary>
     /// Only stored and returned, never read by the editing code.
     /// </summary>
     private IStyleEditorContext context;
     private VectorLayerDefinition layer;
     /// <summary>
     /// Edited in place by every handler, so changes reach the caller's object without any explicit
     /// apply step.
     /// </summary>
     private PointSymbolization2D firstSymbolization;
     private PointSymbolization2D lastSymbolization;
     /// <summary>
     /// Clones of the mark's edge and fill, taken when a symbolization is loaded.
     /// ChangeSymbolsToMark uses them to bring back stroke and fill details after a switch to block
     /// and back.
     /// </summary>
     private Stroke firstOldStroke;
     private Stroke lastOldStroke;
     private Fill firstOldFill;
     private Fill lastOldFill;
     /// <summary>
     /// Created on the first click of the symbol button, reused after that, and disposed in
     /// Dispose.
     /// </summary>
     private SymbolPicker symbolPicker;

     /// <summary>
     /// A rule used only by the preview. It wraps displaySymbolization and is never written back to
     /// the layer.
     /// </summary>
     private PointRule displayRule;
     private PointSymbolization2D displaySymbolization;

     /// <summary>
     /// Guard flag that every handler checks. It is cleared while code pushes values into controls,
     /// so the events those assignments raise don't edit the symbols.
     /// </summary>
     private bool reactToChanges = true;

      /// <summary>
      /// Constructor for the ThemeMarkSymbolEditor class.
      /// </summary>
      public ThemeMarkSymbolEditor()
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();

         // Localize the context enumerations
         EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
         EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

         // Fill the appropriate comboboxes with data
         this.contextComboBox.Items.AddRange(new object[]
         {
            EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
            EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)
         });

         // Create the symbol display stuff.
         displaySymbolization = new PointSymbolization2D();
         // The preview starts as a square mark in map units. The FirstSymbolization setter and the
         // symbol picker later replace its symbol with a default symbol of the chosen shape or
         // block.
         MarkSymbol markSymbol = new MarkSymbol();
         markSymbol.Shape = Shape.Square;
         markSymbol.Fill = new Fill();
         markSymbol.Edge = new Stroke();
         displaySymbolization.Symbol = markSymbol;
         displaySymbolization.Symbol.SizeContext = SizeContext.MapUnits;

         // The preview control draws a rule, so the symbolization is wrapped in a PointRule before
         // it is handed over.
         displayRule = new PointRule();
         displayRule.PointSymbolization2D = displaySymbolization;
         symbolDisplay.Object = displayRule;
         symbolDisplay.ScaleToFit = true;
         // The caption bar's help button and the F1 handler below both end in the same help topic.
         styleCaptionBar.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);
      }

      private void captionBar_HelpButtonClick(object sender, EventArgs e)
      {
         // Opens the host application's help at a fixed topic key, with no owner window.
         Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_points_dialog_box");
      }

     /// <summary>
     /// The StyleEditorContext exposes the layer, LayerProvider, and
     /// SelectedStyle properties of the parent dialog which contains
     /// this control.
     /// </summary>
     public IStyleEditorContext StyleEditorContext
     {
       get { return context; }
       set 
       { 
         // Only the field is set; the size and rotation boxes get the layer through the Layer
         // setter instead.
         context = value; 
         // Every rotation and size box needs the context to resolve the values it offers.
         // 056's rotation and size boxes make their expression context from Layer.
       }
     }

      /// <summary>
      /// Used to set the FGDO layer
      /// </summary>
      public VectorLayerDefinition Layer
	    {
         // Write-only. It passes the same layer to all six size and rotation boxes, both the first
         // and the last ones.
         set
         {
            layer = value;
            widthComboBox.Layer = layer;
            lastWidthComboBox.Layer = layer;
            heightComboBox.Layer = layer;
            lastHeightComboBox.Layer = layer;
		        rotationComboBox.Layer = layer;
		        lastRotationComboBox.Layer = layer;
	       }
      }

      /// <summary>
      /// Read-only view of the guard. It is false only while a setter or handler is pushing values
      /// into controls.
      /// </summary>
      public bool ReactToChanges
      {
         get {return reactToChanges;}
      }

      /// <summary>
      /// Used to pass in the first symbolization to edit
      /// </summary>
      public PointSymbolization2D FirstSymbolization
      {
         set 
         { 
            // Setting the boxes below raises their change events. With the flag cleared, those
            // events don't copy the values straight back into the symbol being loaded.
            reactToChanges = false;
            firstSymbolization = value;
            
            // A null symbolization or one without a symbol is still stored, but the controls keep
            // their current values.
            if(firstSymbolization != null 
               && firstSymbolization.Symbol != null)
            {
               // Context
               this.contextComboBox.SelectedIndex = (firstSymbolization.Symbol.SizeContext != SizeContext.MapUnits)? 1 : 0;
               
               // Units and size
               unitsComboBox.SelectedItem = firstSymbolization.Symbol.Unit;
               // Sizes are strings and may be expressions, so they go to the boxes unparsed.
               // Context index 0 means map units and any other context selects index 1, matching
               // the order the constructor added the items.
               widthComboBox.Value = firstSymbolization.Symbol.SizeX;
               heightComboBox.Value = firstSymbolization.Symbol.SizeY;
               aspectCheckBox.Checked = firstSymbolization.Symbol.MaintainAspect;

               // Only mark symbols have Fill and Edge objects worth saving. Block symbols keep
               // their colors as plain strings.
               if(firstSymbolization.Symbol is MarkSymbol)
               {
                  // Copy the orignal settings so we don't trash data just by opening the
                  // property dialog and changing the symbol type
                  firstOldFill = ((firstSymbolization.Symbol as MarkSymbol).Fill == null)? null : (firstSymbolization.Symbol as MarkSymbol).Fill.Clone() as Fill;
                  // Each clone is null when the mark has no stroke or fill. ChangeSymbolsToMark
                  // then starts from a new object instead.
                  firstOldStroke = ((firstSymbolization.Symbol as MarkSymbol).Edge == null)? null : (firstSymbolization.Symbol as MarkSymbol).Edge.Clone() as Stroke;
                  
                  // Color
                  if((firstSymbolization.Symbol as MarkSymbol).Fill != null)
                     fillColorComboBox.Color = Conversion.StringToColor((firstSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor);
                  // A missing fill or edge leaves its color box as it was, rather than showing a
                  // default color.
                  if((firstSymbolization.Symbol as MarkSymbol).Edge != null)
                     edgeColorComboBox.Color = Conversion.StringToColor((firstSymbolization.Symbol as MarkSymbol).Edge.Color);

                  MarkSymbol ms = firstSymbolization.Symbol as MarkSymbol;
                  // The preview gets a default mark of the same shape, not the edited symbol, so
                  // it shows the shape but not the chosen colors.
                  displaySymbolization.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(ms.Shape);
               }
               else if(firstSymbolization.Symbol is BlockSymbol)
               {
                  // Color
                  fillColorComboBox.Color = Conversion.StringToColor((firstSymbolization.Symbol as BlockSymbol).BlockColor);
                  // For blocks, the fill box shows BlockColor and the edge box shows LayerColor.
                  // The color handlers write them back in the same pairing.
                  edgeColorComboBox.Color = Conversion.StringToColor((firstSymbolization.Symbol as BlockSymbol).LayerColor);

                  BlockSymbol bs = firstSymbolization.Symbol as BlockSymbol;
                  // The preview shows a default block from the same drawing and block name.
                  displaySymbolization.Symbol = StyleUIUtil.CreateDefaultBlockSymbol(bs.DrawingName, bs.BlockName);
               }

               //Rotation
               rotationComboBox.Rotation = firstSymbolization.Symbol.Rotation;
            }

            // Restored unconditionally, including when nothing was loaded.
            reactToChanges = true;
         }
      }

      /// <summary>
      /// Used to pass in the last symbolization to edit
      /// </summary>
      public PointSymbolization2D LastSymbolization
	    {
         // Loads only the last symbol's sizes, colors and rotation. Context, units and aspect come
         // from the first symbolization, and the preview is left unchanged.
         set 
         { 
            reactToChanges = false;
            // Setting LastSymbolization before FirstSymbolization doesn't matter for the boxes.
            // Later edits of shared settings write to both symbols, whichever was set first.
            lastSymbolization = value;

            if(lastSymbolization != null 
               && lastSymbolization.Symbol != null)
            {
               // Size
               lastWidthComboBox.Value = lastSymbolization.Symbol.SizeX;
               lastHeightComboBox.Value = lastSymbolization.Symbol.SizeY;

               if(lastSymbolization.Symbol is MarkSymbol)
               {
                  // Copy the orignal settings so we don't trash data just by opening the
                  // property dialog and changing the symbol type
                  lastOldFill = ((lastSymbolization.Symbol as MarkSymbol).Fill == null)? null : (lastSymbolization.Symbol as MarkSymbol).Fill.Clone() as Fill;
                  lastOldStroke = ((lastSymbolization.Symbol as MarkSymbol).Edge == null)? null : (lastSymbolization.Symbol as MarkSymbol).Edge.Clone() as Stroke;
                  
                  // Color
                  if((lastSymbolization.Symbol as MarkSymbol).Fill != null)
                     lastFillColorComboBox.Color = Conversion.StringToColor((lastSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor);
                  if((lastSymbolization.Symbol as MarkSymbol).Edge != null)
                     lastEdgeColorComboBox.Color = Conversion.StringToColor((lastSymbolization.Symbol as MarkSymbol).Edge.Color);
               }
               else if(lastSymbolization.Symbol is BlockSymbol)
               {
                  // Color
                  lastFillColorComboBox.Color = Conversion.StringToColor((lastSymbolization.Symbol as BlockSymbol).BlockColor);
                  lastEdgeColorComboBox.Color = Conversion.StringToColor((lastSymbolization.Symbol as BlockSymbol).LayerColor);
               }

               //Rotation
               lastRotationComboBox.Rotation = lastSymbolization.Symbol.Rotation;
            }

            // Handlers are re-armed only after both colors and the rotation have been pushed into
            // the boxes.
            reactToChanges = true;
         }
      }

      /// <summary>
      /// Removes one pair of surrounding double quotes. For example, a five-character quoted 12
      /// becomes 12, while a lone pair of quotes (length 2) or text with only a leading quote is
      /// returned unchanged. The second IndexOf finds the first quote after position 0, so text
      /// with an inner quote keeps its quotes.
      /// </summary>
      private string StripQuotesIfConstant(string input)
      {
         if (input.Length > 2                      // We need more than the quotes for it to be useful
            && input.IndexOf("\"", StringComparison.Ordinal) == 0               // There is a quote as the first character
            && input.IndexOf("\"", 1, StringComparison.Ordinal) == input.Length - 1)  // There is a quote as the last character
         {
            input = input.Substring(1, input.Length - 2);
         }
         return input;
      }

      protected override void OnLoad(EventArgs e)
      {
	      // When the start and end fill boxes show the same color index at run time, they get two
	      // different fixed indexes, so the range starts with distinct colors. The check is
	      // skipped in the designer.
	      if (this.fillColorComboBox.ColorIndex == this.lastFillColorComboBox.ColorIndex && !this.DesignMode)
   		{
		      this.fillColorComboBox.ColorIndex = 12;
		      this.lastFillColorComboBox.ColorIndex = 14;
      	}
	   }

      // Clean up any resources being used.
      protected override void Dispose( bool disposing )
      {
         // The picker was not created through the components container, so it has to be disposed
         // on its own here.
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
            if(symbolPicker != null)
            {
               symbolPicker.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeMarkSymbolEditor));
         this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
         this.fillColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.fillLabel = new System.Windows.Forms.Label();
         this.rotationLabel = new System.Windows.Forms.Label();
         this.symbolLabel = new System.Windows.Forms.Label();
         this.contextLabel = new System.Windows.Forms.Label();
         this.edgeColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.edgeLabel = new System.Windows.Forms.Label();
         this.symbolButton = new System.Windows.Forms.Button();
         this.imageList5x10 = new System.Windows.Forms.ImageList(this.components);
         this.lastEdgeColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.lastFillColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
         this.imageList20x12 = new System.Windows.Forms.ImageList(this.components);
         this.fillColorArrowLabel = new System.Windows.Forms.Label();
         this.edgeColorArrowLabel = new System.Windows.Forms.Label();
         this.toLabel = new System.Windows.Forms.Label();
         this.fromLabel = new System.Windows.Forms.Label();
         this.rotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
         this.lastRotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
         this.rotationArrow = new System.Windows.Forms.Label();
         this.horizontalLine2 = new System.Windows.Forms.GroupBox();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.unitsLabel = new System.Windows.Forms.Label();
         this.widthLabel = new System.Windows.Forms.Label();
         this.heightLabel = new System.Windows.Forms.Label();
         this.unitsComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
         this.widthComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
         this.lastWidthComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
         this.heightComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
         this.lastHeightComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
         this.heightArrow = new System.Windows.Forms.Label();
         this.widthArrow = new System.Windows.Forms.Label();
         this.aspectCheckBox = new System.Windows.Forms.CheckBox();
         this.contextComboBox = new System.Windows.Forms.ComboBox();
         this.symbolDisplay = new SymbolizationPreview();
         this.SuspendLayout();
         // 
         // styleCaptionBar
         // 
         resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
         this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
         this.styleCaptionBar.HelpButtonVisible = true;
         this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemeMarkSymbolEditor.htm";
         this.styleCaptionBar.Name = "styleCaptionBar";
         this.styleCaptionBar.TabStop = false;
         // 
         // fillColorComboBox
         // 
         resources.ApplyResources(this.fillColorComboBox, "fillColorComboBox");
         this.fillColorComboBox.Color = System.Drawing.Color.Empty;
         this.fillColorComboBox.Name = "fillColorComboBox";
         this.fillColorComboBox.ShowDefault = true;
         this.fillColorComboBox.ShowTransparent = false;
         this.fillColorComboBox.Tooltip = "";
         this.fillColorComboBox.SelectedIndexChanged += new System.EventHandler(this.fillColorComboBox_SelectedIndexChanged);
         // 
         // fillLabel
         // 
         resources.ApplyResources(this.fillLabel, "fillLabel");
         this.fillLabel.Name = "fillLabel";
         // 
         // rotationLabel
         // 
         resources.ApplyResources(this.rotationLabel, "rotationLabel");
         this.rotationLabel.Name = "rotationLabel";
         // 
         // symbolLabel
         // 
         resources.ApplyResources(this.symbolLabel, "symbolLabel");
         this.symbolLabel.Name = "symbolLabel";
         // 
         // contextLabel
         // 
         resources.ApplyResources(this.contextLabel, "contextLabel");
         this.contextLabel.Name = "contextLabel";
         // 
         // edgeColorComboBox
         // 
         resources.ApplyResources(this.edgeColorComboBox, "edgeColorComboBox");
         this.edgeColorComboBox.Color = System.Drawing.Color.Empty;
         this.edgeColorComboBox.Name = "edgeColorComboBox";
         this.edgeColorComboBox.ShowDefault = true;
         this.edgeColorComboBox.ShowTransparent = false;
         this.edgeColorComboBox.Tooltip = "";
         this.edgeColorComboBox.SelectedIndexChanged += new System.EventHandler(this.edgeColorComboBox_SelectedIndexChanged);
         // 
         // edgeLabel
         // 
         resources.ApplyResources(this.edgeLabel, "edgeLabel");
         this.edgeLabel.Name = "edgeLabel";
         // 
         // symbolButton
         // 
         resources.ApplyResources(this.symbolButton, "symbolButton");
         this.symbolButton.Name = "symbolButton";
         this.symbolButton.Click += new System.EventHandler(this.symbolButton_Click);
         // 
         // imageList5x10
         // 
         this.imageList5x10.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList5x10.ImageStream")));
         this.imageList5x10.TransparentColor = System.Drawing.Color.Transparent;
         this.imageList5x10.Images.SetKeyName(0, "");
         // 
         // lastEdgeColorComboBox
         // 
         resources.ApplyResources(this.lastEdgeColorComboBox, "lastEdgeColorComboBox");
         this.lastEdgeColorComboBox.Color = System.Drawing.Color.Empty;
         this.lastEdgeColorComboBox.Name = "lastEdgeColorComboBox";
         this.lastEdgeColorComboBox.ShowDefault = true;
         this.lastEdgeColorComboBox.ShowTransparent = false;
         this.lastEdgeColorComboBox.Tooltip = "";
         this.lastEdgeColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastEdgeColorComboBox_SelectedIndexChanged);
         // 
         // lastFillColorComboBox
         // 
         resources.ApplyResources(this.lastFillColorComboBox, "lastFillColorComboBox");
         this.lastFillColorComboBox.Color = System.Drawing.Color.Empty;
         this.lastFillColorComboBox.Name = "lastFillColorComboBox";
         this.lastFillColorComboBox.ShowDefault = true;
         this.lastFillColorComboBox.ShowTransparent = false;
         this.lastFillColorComboBox.Tooltip = "";
         this.lastFillColorComboBox.SelectedIndexChanged += new System.EventHandler(this.lastFillColorComboBox_SelectedIndexChanged);
         // 
         // imageList20x12
         // 
         this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
         this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
         this.imageList20x12.Images.SetKeyName(0, "");
         // 
         // fillColorArrowLabel
         // 
         resources.ApplyResources(this.fillColorArrowLabel, "fillColorArrowLabel");
         this.fillColorArrowLabel.ImageList = this.imageList20x12;
         this.fillColorArrowLabel.Name = "fillColorArrowLabel";
         // 
         // edgeColorArrowLabel
         // 
         resources.ApplyResources(this.edgeColorArrowLabel, "edgeColorArrowLabel");
         this.edgeColorArrowLabel.ImageList = this.imageList20x12;
         this.edgeColorArrowLabel.Name = "edgeColorArrowLabel";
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
         // rotationArrow
         // 
         resources.ApplyResources(this.rotationArrow, "rotationArrow");
         this.rotationArrow.ImageList = this.imageList20x12;
         this.rotationArrow.Name = "rotationArrow";
         // 
         // horizontalLine2
         // 
         resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
         this.horizontalLine2.Name = "horizontalLine2";
         this.horizontalLine2.TabStop = false;
         // 
         // groupBox1
         // 
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.TabStop = false;
         // 
         // unitsLabel
         // 
         resources.ApplyResources(this.unitsLabel, "unitsLabel");
         this.unitsLabel.Name = "unitsLabel";
         // 
         // widthLabel
         // 
         resources.ApplyResources(this.widthLabel, "widthLabel");
         this.widthLabel.Name = "widthLabel";
         // 
         // heightLabel
         // 
         resources.ApplyResources(this.heightLabel, "heightLabel");
         this.heightLabel.Name = "heightLabel";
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
         // widthComboBox
         // 
         resources.ApplyResources(this.widthComboBox, "widthComboBox");
         this.widthComboBox.Name = "widthComboBox";
         this.widthComboBox.ShowPoints = false;
         this.widthComboBox.Tooltip = "";
         this.widthComboBox.Value = "";
         this.widthComboBox.ValueChanged += new System.EventHandler(this.widthComboBox_ValueChanged);
         // 
         // lastWidthComboBox
         // 
         resources.ApplyResources(this.lastWidthComboBox, "lastWidthComboBox");
         this.lastWidthComboBox.Name = "lastWidthComboBox";
         this.lastWidthComboBox.ShowPoints = false;
         this.lastWidthComboBox.Tooltip = "";
         this.lastWidthComboBox.Value = "";
         this.lastWidthComboBox.ValueChanged += new System.EventHandler(this.widthComboBox_ValueChanged);
         // 
         // heightComboBox
         // 
         resources.ApplyResources(this.heightComboBox, "heightComboBox");
         this.heightComboBox.Name = "heightComboBox";
         this.heightComboBox.ShowPoints = false;
         this.heightComboBox.Tooltip = "";
         this.heightComboBox.Value = "";
         this.heightComboBox.ValueChanged += new System.EventHandler(this.heightComboBox_ValueChanged);
         // 
         // lastHeightComboBox
         // 
         resources.ApplyResources(this.lastHeightComboBox, "lastHeightComboBox");
         this.lastHeightComboBox.Name = "lastHeightComboBox";
         this.lastHeightComboBox.ShowPoints = false;
         this.lastHeightComboBox.Tooltip = "";
         this.lastHeightComboBox.Value = "";
         this.lastHeightComboBox.ValueChanged += new System.EventHandler(this.heightComboBox_ValueChanged);
         // 
         // heightArrow
         // 
         resources.ApplyResources(this.heightArrow, "heightArrow");
         this.heightArrow.ImageList = this.imageList20x12;
         this.heightArrow.Name = "heightArrow";
         // 
         // widthArrow
         // 
         resources.ApplyResources(this.widthArrow, "widthArrow");
         this.widthArrow.ImageList = this.imageList20x12;
         this.widthArrow.Name = "widthArrow";
         // 
         // aspectCheckBox
         // 
         resources.ApplyResources(this.aspectCheckBox, "aspectCheckBox");
         this.aspectCheckBox.Name = "aspectCheckBox";
         this.aspectCheckBox.CheckedChanged += new System.EventHandler(this.aspectCheckBox_CheckedChanged);
         // 
         // contextComboBox
         // 
         resources.ApplyResources(this.contextComboBox, "contextComboBox");
         this.contextComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.contextComboBox.Name = "contextComboBox";
         this.contextComboBox.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);
         // 
         // symbolDisplay
         // 
         resources.ApplyResources(this.symbolDisplay, "symbolDisplay");
         this.symbolDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.symbolDisplay.Name = "symbolDisplay";
         this.Controls.Add(this.symbolDisplay);
         this.Controls.Add(this.contextComboBox);
         this.Controls.Add(this.aspectCheckBox);
         this.Controls.Add(this.widthArrow);
         this.Controls.Add(this.heightArrow);
         this.Controls.Add(this.lastHeightComboBox);
         this.Controls.Add(this.heightComboBox);
         this.Controls.Add(this.lastWidthComboBox);
         this.Controls.Add(this.widthComboBox);
         this.Controls.Add(this.unitsComboBox);
         this.Controls.Add(this.heightLabel);
         this.Controls.Add(this.widthLabel);
         this.Controls.Add(this.unitsLabel);
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.horizontalLine2);
         this.Controls.Add(this.rotationArrow);
         this.Controls.Add(this.lastRotationComboBox);
         this.Controls.Add(this.rotationComboBox);
         this.Controls.Add(this.toLabel);
         this.Controls.Add(this.fromLabel);
         this.Controls.Add(this.edgeColorArrowLabel);
         this.Controls.Add(this.fillColorArrowLabel);
         this.Controls.Add(this.lastEdgeColorComboBox);
         this.Controls.Add(this.lastFillColorComboBox);
         this.Controls.Add(this.symbolButton);
         this.Controls.Add(this.edgeColorComboBox);
         this.Controls.Add(this.edgeLabel);
         this.Controls.Add(this.styleCaptionBar);
         this.Controls.Add(this.fillColorComboBox);
         this.Controls.Add(this.fillLabel);
         this.Controls.Add(this.rotationLabel);
         this.Controls.Add(this.symbolLabel);
         this.Controls.Add(this.contextLabel);
         this.Name = "ThemeMarkSymbolEditor";
         resources.ApplyResources(this, "$this");
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ThemeMarkSymbolEditor_HelpRequested);
         this.ResumeLayout(false);

      }
      #endregion
      
      /// <summary>
      /// Sends F1 on the control to the same help topic as the caption bar's help button.
      /// </summary>
      private void ThemeMarkSymbolEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			captionBar_HelpButtonClick(sender, hlpevent);
		}

		/// <summary>
		/// Applies the picked symbol to both symbolizations and the preview. When the kind changes,
		/// both symbols are converted first, and then the shape or block names are set.
		/// </summary>
		private void symbolButton_Click(object sender, System.EventArgs e)
		{
         if(this.symbolPicker == null)
         {
            symbolPicker = new SymbolPicker();
         }

         // The list is rebuilt before every showing, not only when the picker is first created.
         symbolPicker.GenerateSymbolList();

			// Cancelling the dialog leaves the symbols and the preview untouched.
			if(this.symbolPicker.ShowDialog() == DialogResult.OK)
			{
				if(this.symbolPicker.IsMarkSymbol)
				{
					// The preview gets a fresh default mark and doesn't reuse the edited symbol.
					Symbol symbol = StyleUIUtil.CreateDefaultMarkSymbol(this.symbolPicker.MarkSymbolShape);
					this.displaySymbolization.Symbol = symbol;
					
               // Checks only the first symbol's kind and then casts the last one the same way, so
               // both are expected to be the same kind.
               if(this.firstSymbolization.Symbol is MarkSymbol)
					{
						(this.firstSymbolization.Symbol as MarkSymbol).Shape = this.symbolPicker.MarkSymbolShape;
						(this.lastSymbolization.Symbol as MarkSymbol).Shape = this.symbolPicker.MarkSymbolShape;
					}
               else
					{
						// Converts both blocks to circle marks, restoring any saved fill and
						// stroke, before the picked shape overrides the circle.
						this.ChangeSymbolsToMark();
						(this.firstSymbolization.Symbol as MarkSymbol).Shape = this.symbolPicker.MarkSymbolShape;
						(this.lastSymbolization.Symbol as MarkSymbol).Shape = this.symbolPicker.MarkSymbolShape;
					}
				}
            else
				{
					// Block path: the preview gets a default block built from the chosen drawing
					// and block names.
					BlockSymbol blockSymbol = StyleUIUtil.CreateDefaultBlockSymbol(this.symbolPicker.DrawingName, 
						this.symbolPicker.BlockSymbolName);
					this.displaySymbolization.Symbol = blockSymbol;
					
               // When both symbols are already blocks, only the drawing and block names change;
               // colors and sizes stay.
               if(this.firstSymbolization.Symbol is BlockSymbol)
					{
						(this.firstSymbolization.Symbol as BlockSymbol).DrawingName = this.symbolPicker.DrawingName;
						(this.firstSymbolization.Symbol as BlockSymbol).BlockName = this.symbolPicker.BlockSymbolName;

						(this.lastSymbolization.Symbol as BlockSymbol).DrawingName = this.symbolPicker.DrawingName;
						(this.lastSymbolization.Symbol as BlockSymbol).BlockName = this.symbolPicker.BlockSymbolName;
					}
               else
					{
						// Converts both marks to blocks with empty names. The two lines after each
						// conversion fill in the picked names.
						this.ChangeSymbolsToBlock();
						(this.firstSymbolization.Symbol as BlockSymbol).DrawingName = this.symbolPicker.DrawingName;
						(this.firstSymbolization.Symbol as BlockSymbol).BlockName = this.symbolPicker.BlockSymbolName;

						(this.lastSymbolization.Symbol as BlockSymbol).DrawingName = this.symbolPicker.DrawingName;
						(this.lastSymbolization.Symbol as BlockSymbol).BlockName = this.symbolPicker.BlockSymbolName;
					}
				}
			}
		}

      /// <summary>
      /// Index 0 means map units and any other index means device units. The new context goes to
      /// both symbols and to the units box, whose unit list depends on it.
      /// </summary>
      private void contextComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
         if(this.reactToChanges)
         {
            // Both symbols always share one context, so comparing against the first symbol is
            // enough to detect a real change.
            SizeContext sizeContext = (this.contextComboBox.SelectedIndex == 0)? SizeContext.MapUnits : SizeContext.DeviceUnits;
            if (this.firstSymbolization.Symbol.SizeContext != sizeContext)
            {
               this.firstSymbolization.Symbol.SizeContext = sizeContext;
               this.lastSymbolization.Symbol.SizeContext = sizeContext;
               this.unitsComboBox.SizeContext = sizeContext;
            }
         }
      }

      /// <summary>
      /// Converts every numeric size into the new unit, so the symbol keeps its physical size when
      /// the unit changes. Sizes that don't parse as invariant numbers, such as expressions, are
      /// left unchanged.
      /// </summary>
      private void unitsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if(this.reactToChanges)
         {
            LengthUnit currUnit = unitsComboBox.SelectedItem;
            // Reselecting the current unit does nothing.
            if (currUnit != this.firstSymbolization.Symbol.Unit)
            {
               // The flag is cleared so that the width and height boxes set below don't run their
               // own handlers and rescale for aspect.
               this.reactToChanges = false;
               // Point-specific options are shown in all four size boxes only when the new unit is
               // points.
               widthComboBox.ShowPoints = lastWidthComboBox.ShowPoints = heightComboBox.ShowPoints = lastHeightComboBox.ShowPoints = (currUnit == LengthUnit.Points);

               double size;
               // Sizes go through meters. For example, 2 in a unit worth 0.5 m becomes 1 m, then
               // 100 in a unit worth 0.01 m, and is stored as "100" with invariant formatting.
               if (double.TryParse(this.firstSymbolization.Symbol.SizeX, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out size))
               {
                  size = LengthConversion.UnitToMeters(this.firstSymbolization.Symbol.Unit, size);
                  size = LengthConversion.MetersToUnit(currUnit, size);
                  this.firstSymbolization.Symbol.SizeX = size.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                  widthComboBox.Value = this.firstSymbolization.Symbol.SizeX;
               }
               if (double.TryParse(this.lastSymbolization.Symbol.SizeX, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out size))
               {
                  size = LengthConversion.UnitToMeters(this.lastSymbolization.Symbol.Unit, size);
                  size = LengthConversion.MetersToUnit(currUnit, size);
                  this.lastSymbolization.Symbol.SizeX = size.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                  lastWidthComboBox.Value = this.lastSymbolization.Symbol.SizeX;
               }
               if (double.TryParse(this.firstSymbolization.Symbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out size))
               {
                  size = LengthConversion.UnitToMeters(this.firstSymbolization.Symbol.Unit, size);
                  size = LengthConversion.MetersToUnit(currUnit, size);
                  this.firstSymbolization.Symbol.SizeY = size.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                  heightComboBox.Value = this.firstSymbolization.Symbol.SizeY;
               }
               if (double.TryParse(this.lastSymbolization.Symbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out size))
               {
                  size = LengthConversion.UnitToMeters(this.lastSymbolization.Symbol.Unit, size);
                  size = LengthConversion.MetersToUnit(currUnit, size);
                  this.lastSymbolization.Symbol.SizeY = size.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                  lastHeightComboBox.Value = this.lastSymbolization.Symbol.SizeY;
               }

               // The units are assigned only after all four conversions, because each conversion
               // reads the old Unit from its symbol. Assigning the units first would make every
               // conversion leave the number unchanged.
               this.reactToChanges = true;

               this.firstSymbolization.Symbol.Unit = currUnit;
               this.lastSymbolization.Symbol.Unit = currUnit;
            }
         }
      }

		/// <summary>
		/// Shared by both width boxes; the sender decides which symbol it edits. Expressions are
		/// copied to both symbols, and numeric changes may rescale the height to keep the aspect
		/// ratio.
		/// </summary>
		private void widthComboBox_ValueChanged(object sender, System.EventArgs e)
		{
         if(this.reactToChanges)
         {
            //Determine which combo box was used
            SizeComboBox curBox = sender as SizeComboBox;
            Symbol symbol = (curBox == this.widthComboBox)? this.firstSymbolization.Symbol : this.lastSymbolization.Symbol;
            // check to see if the original value is valid and if the value being set by the user
            // is a valid value
            double parsedValue;
            // valueValid tells whether the old width was a number; parsedValue keeps that old
            // number for the aspect ratio below.
            bool valueValid = double.TryParse(symbol.SizeX, System.Globalization.NumberStyles.Float, 
                                           System.Globalization.NumberFormatInfo.InvariantInfo, out parsedValue);

            // The new value is stored before the branches, so the aspect code below reads it back
            // as the new width.
            symbol.SizeX = curBox.Value;

            // Runs when either the old or the new width is not a constant. The value is then
            // copied to the other box and the other symbol, so first and last share one
            // expression.
            if(valueValid && !curBox.ValueIsConstant || !valueValid)
            {
               SizeComboBox otherBox = (curBox == this.widthComboBox)? this.lastWidthComboBox : this.widthComboBox;
               Symbol otherSymbol = (otherBox == this.widthComboBox)? this.firstSymbolization.Symbol : this.lastSymbolization.Symbol;
               
               otherSymbol.SizeX = curBox.Value;
               // Guarded so that setting the other box doesn't run this handler again for it.
               this.reactToChanges = false;
               otherBox.Value = curBox.Value;
               this.reactToChanges = true;
            }
            else if(symbol.MaintainAspect && parsedValue != 0)
            {
               // The size is linked in both directions so we need to compute the new height
               double height;
               double.TryParse(symbol.SizeY, 
                            System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out height);

               double width;
               double.TryParse(symbol.SizeX, 
                            System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out width);

               double newHeight = height * width / parsedValue;

               symbol.SizeY = newHeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);

               SizeComboBox otherBox = (curBox == this.widthComboBox)? this.heightComboBox : this.lastHeightComboBox;
               // The paired height box of the same symbol (first or last) is updated to show the
               // rescaled height.
               otherBox.Value = symbol.SizeY;
            }

            // The last width box is enabled only while the edited value is a constant; an
            // expression is kept in both symbols by the copy above.
            this.lastWidthComboBox.Enabled = curBox.ValueIsConstant;
         }
		}

      /// <summary>
      /// Mirror of the width handler with the axes swapped. Expressions are copied to both symbols,
      /// and numeric changes rescale the width when aspect is kept.
      /// </summary>
      private void heightComboBox_ValueChanged(object sender, System.EventArgs e)
      {
         if(this.reactToChanges)
         {
            //Determine which combo box was used
            SizeComboBox curBox = sender as SizeComboBox;
            Symbol symbol = (curBox == this.heightComboBox)? this.firstSymbolization.Symbol : this.lastSymbolization.Symbol;
            // check to see if the original value is valid and if the value being set by the user
            // is a valid value
            double parsedValue;
            bool valueValid = double.TryParse(symbol.SizeY, System.Globalization.NumberStyles.Float, 
                                       System.Globalization.NumberFormatInfo.InvariantInfo, out parsedValue);

            // Stored before the branches so that the aspect code reads the new height back from
            // the symbol.
            symbol.SizeY = curBox.Value;

            // A non-constant old or new height is shared with the other symbol and box, just like
            // the width.
            if(valueValid && !curBox.ValueIsConstant || !valueValid)
            {
               SizeComboBox otherBox = (curBox == this.heightComboBox)? this.lastHeightComboBox : this.heightComboBox;
               Symbol otherSymbol = (otherBox == this.heightComboBox)? this.firstSymbolization.Symbol : this.lastSymbolization.Symbol;

               otherSymbol.SizeY = curBox.Value;
               this.reactToChanges = false;
               otherBox.Value = curBox.Value;
               this.reactToChanges = true;
            }
            else if(symbol.MaintainAspect && parsedValue != 0)
            {
               // The size is linked in both directions so we need to compute the new width
               double width;
               double.TryParse(symbol.SizeX, 
                            System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out width);

               double height;
               double.TryParse(symbol.SizeY, 
                            System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out height);

               double newWidth = width * height / parsedValue;
               symbol.SizeX = newWidth.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);

               SizeComboBox otherBox = (curBox == this.heightComboBox)? this.widthComboBox : this.lastWidthComboBox;
               otherBox.Value = symbol.SizeX;
            }

            // The last height box is disabled whenever the edited height is not a constant.
            this.lastHeightComboBox.Enabled = curBox.ValueIsConstant;
         }
      }

      /// <summary>
      /// The aspect setting always applies to both symbols together.
      /// </summary>
      private void aspectCheckBox_CheckedChanged(object sender, System.EventArgs e)
      {
         if(this.reactToChanges)
         {
            this.firstSymbolization.Symbol.MaintainAspect = aspectCheckBox.Checked;
            this.lastSymbolization.Symbol.MaintainAspect = aspectCheckBox.Checked;
         }
      }

      /// <summary>
      /// Writes the fill color to the first symbol only. For a mark, a missing Fill is created
      /// first; for a block, the color goes to BlockColor.
      /// </summary>
      private void fillColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
         if(this.reactToChanges)
         {
            string selectedColor = Conversion.ColorToString(this.fillColorComboBox.Color);
            if(this.firstSymbolization.Symbol is MarkSymbol)
            {
               if((this.firstSymbolization.Symbol as MarkSymbol).Fill == null)
               {
                  (this.firstSymbolization.Symbol as MarkSymbol).Fill = new Fill();
               }
               (this.firstSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor = selectedColor;
            }
            else if(this.firstSymbolization.Symbol is BlockSymbol)
            {
               (this.firstSymbolization.Symbol as BlockSymbol).BlockColor = selectedColor;
            }
         }
      }

      /// <summary>
      /// Same as the first fill handler, but for the last symbol.
      /// </summary>
      private void lastFillColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if(this.reactToChanges)
         {
            string selectedColor = Conversion.ColorToString(this.lastFillColorComboBox.Color);
            if(this.lastSymbolization.Symbol is MarkSymbol)
            {
               if((this.lastSymbolization.Symbol as MarkSymbol).Fill == null)
               {
                  (this.lastSymbolization.Symbol as MarkSymbol).Fill = new Fill();
               }
               (this.lastSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor = selectedColor;
            }
            else if(this.lastSymbolization.Symbol is BlockSymbol)
            {
               (this.lastSymbolization.Symbol as BlockSymbol).BlockColor = selectedColor;
            }
         }
      }

      /// <summary>
      /// Writes the edge color to the first symbol. For a mark, a missing Edge is created first;
      /// for a block, the color goes to LayerColor.
      /// </summary>
      private void edgeColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
         if(this.reactToChanges)
         {
            string selectedColor = Conversion.ColorToString(this.edgeColorComboBox.Color);
            if(this.firstSymbolization.Symbol is MarkSymbol)
            {
               if((this.firstSymbolization.Symbol as MarkSymbol).Edge == null)
               {
                  (this.firstSymbolization.Symbol as MarkSymbol).Edge = new Stroke();
               }
               (this.firstSymbolization.Symbol as MarkSymbol).Edge.Color = selectedColor;
            }
            else if(this.firstSymbolization.Symbol is BlockSymbol)
            {
               (this.firstSymbolization.Symbol as BlockSymbol).LayerColor = selectedColor;
            }
         }
      }

      /// <summary>
      /// Same as the first edge handler, but for the last symbol.
      /// </summary>
      private void lastEdgeColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if(this.reactToChanges)
         {
            string selectedColor = Conversion.ColorToString(this.lastEdgeColorComboBox.Color);
            if(this.lastSymbolization.Symbol is MarkSymbol)
            {
               if((this.lastSymbolization.Symbol as MarkSymbol).Edge == null)
               {
                  (this.lastSymbolization.Symbol as MarkSymbol).Edge = new Stroke();
               }
               (this.lastSymbolization.Symbol as MarkSymbol).Edge.Color = selectedColor;
            }
            else if(this.lastSymbolization.Symbol is BlockSymbol)
            {
               (this.lastSymbolization.Symbol as BlockSymbol).LayerColor = selectedColor;
            }
         }
      }

      /// <summary>
      /// Shared by both rotation boxes, following the size handlers' rule: non-constant rotations
      /// are copied to both symbols and both boxes.
      /// </summary>
      private void rotationComboBox_RotationChanged(object sender, System.EventArgs e)
      {
         if(this.reactToChanges)
         {
            //Determine which combo box was used
            RotationComboBox curBox = sender as RotationComboBox;
            Symbol symbol = (curBox == this.rotationComboBox)? this.firstSymbolization.Symbol : this.lastSymbolization.Symbol;
            // check to see if the original value is valid and if the value being set by the user
            // is a valid value
            double parsedValue;
            // Whether the old value counts as valid is judged from the first symbol's rotation,
            // whichever box raised the event.
            bool valueValid = double.TryParse(this.firstSymbolization.Symbol.Rotation, System.Globalization.NumberStyles.Float, 
                                                System.Globalization.NumberFormatInfo.InvariantInfo, out parsedValue);

            // The edited symbol gets the new rotation before the branch decides whether to share
            // it.
            symbol.Rotation = curBox.Rotation;

            if(valueValid && !curBox.RotationIsConstant || !valueValid)
            {
               RotationComboBox otherBox = (curBox == this.rotationComboBox)? this.lastRotationComboBox : this.rotationComboBox;
               Symbol otherSymbol = (otherBox == this.rotationComboBox)? this.firstSymbolization.Symbol : this.lastSymbolization.Symbol;

               otherSymbol.Rotation = curBox.Rotation;
               // Guarded so that updating the other box doesn't come back into this handler.
               this.reactToChanges = false;
               otherBox.Rotation = curBox.Rotation;
               this.reactToChanges = true;
            }
            // As with sizes, the last rotation box is enabled only for constant rotations.
            this.lastRotationComboBox.Enabled = curBox.RotationIsConstant;
         }
      }

	  /// <summary>
	  /// Replaces both mark symbols with blocks that have empty names. Fill color becomes
	  /// BlockColor, edge color becomes LayerColor, and the shared placement, size and rotation
	  /// settings are copied. Both marks are expected to have a Fill and an Edge.
	  /// </summary>
	  private void ChangeSymbolsToBlock()
	  {
		this.reactToChanges = false;
		// Only the first symbol's kind is checked; the last symbol is cast to a mark on the
		// assumption that both match.
		if(this.firstSymbolization.Symbol is MarkSymbol)
		{
			// Properties are read from a clone of the old mark while the symbolization gets a new
			// BlockSymbol.
			MarkSymbol markSymbol = ((MarkSymbol)this.firstSymbolization.Symbol).Clone() as MarkSymbol;
			this.firstSymbolization.Symbol = new BlockSymbol();
			(this.firstSymbolization.Symbol as BlockSymbol).BlockColor = markSymbol.Fill.ForegroundColor;
			(this.firstSymbolization.Symbol as BlockSymbol).BlockName = "";
			(this.firstSymbolization.Symbol as BlockSymbol).DrawingName = "";
			(this.firstSymbolization.Symbol as BlockSymbol).LayerColor = markSymbol.Edge.Color;
			this.firstSymbolization.Symbol.InsertionPointX = markSymbol.InsertionPointX;
			this.firstSymbolization.Symbol.InsertionPointY = markSymbol.InsertionPointY;
			this.firstSymbolization.Symbol.MaintainAspect = markSymbol.MaintainAspect;
			this.firstSymbolization.Symbol.Rotation = markSymbol.Rotation;
			this.firstSymbolization.Symbol.SizeContext = markSymbol.SizeContext;
			this.firstSymbolization.Symbol.SizeX = markSymbol.SizeX;
			this.firstSymbolization.Symbol.SizeY = markSymbol.SizeY;
			this.firstSymbolization.Symbol.Unit = markSymbol.Unit;

			markSymbol = ((MarkSymbol)this.lastSymbolization.Symbol).Clone() as MarkSymbol;
			this.lastSymbolization.Symbol = new BlockSymbol();
			(this.lastSymbolization.Symbol as BlockSymbol).BlockColor = markSymbol.Fill.ForegroundColor;
			(this.lastSymbolization.Symbol as BlockSymbol).BlockName = "";
			(this.lastSymbolization.Symbol as BlockSymbol).DrawingName = "";
			(this.lastSymbolization.Symbol as BlockSymbol).LayerColor = markSymbol.Edge.Color;
			this.lastSymbolization.Symbol.InsertionPointX = markSymbol.InsertionPointX;
			this.lastSymbolization.Symbol.InsertionPointY = markSymbol.InsertionPointY;
			this.lastSymbolization.Symbol.MaintainAspect = markSymbol.MaintainAspect;
			this.lastSymbolization.Symbol.Rotation = markSymbol.Rotation;
			this.lastSymbolization.Symbol.SizeContext = markSymbol.SizeContext;
			this.lastSymbolization.Symbol.SizeX = markSymbol.SizeX;
			this.lastSymbolization.Symbol.SizeY = markSymbol.SizeY;
			this.lastSymbolization.Symbol.Unit = markSymbol.Unit;
		}
		this.reactToChanges = true;
	  }

	  /// <summary>
	  /// Replaces both block symbols with circle marks. Edge and fill start from the clones saved
	  /// when the symbolizations were loaded, or from new objects if none were saved. The block's
	  /// LayerColor and BlockColor then become the edge and fill colors.
	  /// </summary>
	  private void ChangeSymbolsToMark()
	  {
		this.reactToChanges = false;
		if(this.firstSymbolization.Symbol is BlockSymbol)
		{
			BlockSymbol blockSymbol = ((BlockSymbol)this.firstSymbolization.Symbol).Clone() as BlockSymbol;
			MarkSymbol markSym = new MarkSymbol();
			// The circle is a placeholder; the symbol-button handler sets the picked shape right
			// after the conversion.
			markSym.Shape = Shape.Circle;
			this.firstSymbolization.Symbol = markSym;
			if(firstOldStroke == null)
			{
				markSym.Edge = new Stroke();
			}
			else
			{
				// The saved stroke is cloned again, so it stays unchanged and can be reused for a
				// later switch back to a mark.
				markSym.Edge = firstOldStroke.Clone() as Stroke;
			}
			markSym.Edge.Color = blockSymbol.LayerColor;
			if(firstOldFill == null)
			{
				markSym.Fill = new Fill();
			}
			else
			{
				// Like the stroke, the saved fill is cloned so that later conversions can still
				// start from it.
				markSym.Fill = firstOldFill.Clone() as Fill;
			}
			markSym.Fill.ForegroundColor = blockSymbol.BlockColor;
			markSym.InsertionPointX = blockSymbol.InsertionPointX;
			markSym.InsertionPointY = blockSymbol.InsertionPointY;
			markSym.MaintainAspect = blockSymbol.MaintainAspect;
			markSym.Rotation = blockSymbol.Rotation;
			markSym.SizeContext = blockSymbol.SizeContext;
			markSym.SizeX = blockSymbol.SizeX;
			markSym.SizeY = blockSymbol.SizeY;
			markSym.Unit = blockSymbol.Unit;

			// The same steps are repeated for the last symbol, using its own saved stroke and
			// fill.
			blockSymbol = ((BlockSymbol)this.lastSymbolization.Symbol).Clone() as BlockSymbol;
			markSym = new MarkSymbol();
			markSym.Shape = Shape.Circle;
			this.lastSymbolization.Symbol = markSym;
			if(lastOldStroke == null)
			{
				markSym.Edge = new Stroke();
			}
			else
			{
				markSym.Edge = lastOldStroke.Clone() as Stroke;
			}
			markSym.Edge.Color = blockSymbol.LayerColor;
			if(lastOldFill == null)
			{
				markSym.Fill = new Fill();
			}
			else
			{
				markSym.Fill = lastOldFill.Clone() as Fill;
			}
			markSym.Fill.ForegroundColor = blockSymbol.BlockColor;
			markSym.InsertionPointX = blockSymbol.InsertionPointX;
			markSym.InsertionPointY = blockSymbol.InsertionPointY;
			markSym.MaintainAspect = blockSymbol.MaintainAspect;
			markSym.Rotation = blockSymbol.Rotation;
			markSym.SizeContext = blockSymbol.SizeContext;
			markSym.SizeX = blockSymbol.SizeX;
			markSym.SizeY = blockSymbol.SizeY;
			markSym.Unit = blockSymbol.Unit;
		}
		this.reactToChanges = true;
	  }
   }
}
