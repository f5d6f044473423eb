/*
 * A Windows Forms control that edits, in place, the symbol of one point symbolization passed in by
 * the caller. Each change handler writes its value straight into that object's Symbol. A second,
 * private symbolization drives the preview through a point rule; it holds a default symbol of the
 * chosen shape or block, so the preview shows the kind of symbol but not its colors or size. The
 * reactToChanges flag is cleared while code pushes values into controls, so the events that raises
 * do not write back. Switching between mark and block replaces the Symbol object but keeps its
 * size, rotation, unit, aspect and insertion point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using EnumLocalizer = Autodesk.MisaLor.Studio.UI.StyleEditor.EnumLocalizer;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.Utility;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The handlers dereference currentSymbolization, so Symbolization must be set before the user
    /// edits anything.
    /// </summary>
    public class MarkSymbolEditor : UserControl
    {
        private ColorComboBox fillColorComboBox;
        private System.Windows.Forms.Label fillLabel;
        private ColorComboBox edgeColorComboBox;
        private System.Windows.Forms.Label rotationLabel;
        private System.Windows.Forms.Label symbolLabel;
        private System.Windows.Forms.Label edgeLabel;
        private System.Windows.Forms.Button symbolButton;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList5x10;
        private System.Windows.Forms.GroupBox horizontalLine1;
        private System.Windows.Forms.Label widthLabel;
        private System.Windows.Forms.ComboBox contextComboBox;
        private UnitComboBox unitsComboBox;
        private System.Windows.Forms.Label contextLabel;
        private System.Windows.Forms.Label unitsLabel;
        private System.Windows.Forms.Label heightLabel;
        private SizeComboBox heightComboBox;
        private System.Windows.Forms.GroupBox horizontalLine2;
        private System.Windows.Forms.CheckBox aspectCheckBox;
        private SizeComboBox widthComboBox;
        private RotationComboBox rotationComboBox;
        private SymbolizationPreview symbolDisplay;
        private System.Windows.Forms.HelpProvider helpProvider;

        #region Private Data members

        /// <summary>
        /// Returned by the StyleEditorContext getter; the size and rotation boxes get their layer
        /// through Layer instead.
        /// </summary>
        IStyleEditorContext context;

        /// <summary>
        /// When false, the color, context, units, size and rotation handlers return without
        /// touching the symbol. The Symbolization setter assigns the color boxes before it clears
        /// this flag, so their handlers still run during that load.
        /// </summary>
        bool reactToChanges = true;

        /// <summary>
        /// Handed on to the rotation, width and height boxes by the Layer setter.
        /// </summary>
        VectorLayerDefinition layer;



        /// <summary>
        /// The caller's object under edit. Handlers change its Symbol in place, and
        /// ChangeSymbolType replaces that Symbol with a new instance.
        /// </summary>
        PointSymbolization2D currentSymbolization;

        /// <summary>
        /// Records which Symbol subclass currentSymbolization holds and chooses the cast in the
        /// color handlers and in ChangeSymbolType. It stays Null until a symbolization is set, or
        /// when the symbol matches none of the three known types.
        /// </summary>
        SymbolType symbolType;

        /// <summary>
        /// True when SizeX parses as an invariant-culture number, for example "2.5". Any other text
        /// makes it false, which disables the aspect box and proportional scaling.
        /// </summary>
        bool widthIsConstant = true;

        bool heightIsConstant = true;

        /// <summary>
        /// A clone of the mark's fill, taken when a mark symbolization is loaded. ChangeSymbolType
        /// copies it into a newly made mark, so fill settings other than color survive a switch to
        /// block and back.
        /// </summary>
        Fill oldFill;

        /// <summary>
        /// A clone of the mark's edge stroke, used by ChangeSymbolType in the same way as oldFill.
        /// </summary>
        Stroke oldStroke;

        /// <summary>
        /// Created on the first button click, reused for later clicks, and disposed in Dispose.
        /// </summary>
        SymbolPicker symbolPicker;

        /// <summary>
        /// Preview-only rule that wraps displaySymbolization; it is never the object being edited.
        /// </summary>
        PointRule displayRule;

        PointSymbolization2D displaySymbolization;


        #endregion

        /// <summary>
        /// Null means no recognized symbol has been loaded, and the color handlers then ignore
        /// changes.
        /// </summary>
        public enum SymbolType
        {
            Null,
            Mark,
            Block,
            W2D
        }

        #region Class Construction

        /// <summary>
        /// The context items are added in the order MapUnits, DeviceUnits. The setter and
        /// contextComboBox_SelectedIndexChanged map index 0 to MapUnits and index 1 to DeviceUnits,
        /// so that order must not change. The preview starts as a circle mark in map units.
        /// </summary>
        public MarkSymbolEditor()
        {
            InitializeComponent();

            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

            this.contextComboBox.Items.AddRange(new object[] {
                        EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                        EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)});

            this.displaySymbolization = new PointSymbolization2D();
            MarkSymbol markSymb = new MarkSymbol();
            markSymb.Shape = Shape.Circle;
            this.displaySymbolization.Symbol = markSymb;
            this.displaySymbolization.Symbol.SizeContext = SizeContext.MapUnits;
            this.displayRule = new PointRule();
            this.displayRule.PointSymbolization2D = this.displaySymbolization;
                                                        
    
            symbolType = SymbolType.Null;
            symbolDisplay.Object = displayRule;
            // Scales the preview to the control, so a symbol of any size is drawn to fit.
            symbolDisplay.ScaleToFit = true;
        }


        public IStyleEditorContext StyleEditorContext
        {
            get
            {
                return context;
            }

            set
            {
                this.context = value;
                // 056's rotation and size boxes make their expression context from Layer.
            }
        }

   

        /// <summary>
        /// Write-only; the value is also passed to the rotation, width and height boxes.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            set
            {
                layer = value;
                rotationComboBox.Layer = layer;
                widthComboBox.Layer = layer;
                heightComboBox.Layer = layer;

            }
        }

        /// <summary>
        /// Loads a symbolization into the controls and keeps a reference for editing. The value and
        /// its Symbol must be non-null. Each branch reads the fill and edge colors from the fields
        /// of that symbol type. A W2D symbol leaves the preview symbol unchanged.
        /// </summary>
        public PointSymbolization2D Symbolization
        {
            set
            {
                currentSymbolization = value;
                string fillColor = "";
                string edgeColor = "";
                
               

                if (currentSymbolization.Symbol is MarkSymbol)
                {
                    symbolType = SymbolType.Mark;

                    // Missing Fill or Edge objects are created on the caller's symbol here. The
                    // mark branches in the color handlers then find them in place.
                    if (((currentSymbolization.Symbol as MarkSymbol).Fill) == null)
                        (currentSymbolization.Symbol as MarkSymbol).Fill = new Fill();

                    if (((currentSymbolization.Symbol as MarkSymbol).Edge) == null)
                        (currentSymbolization.Symbol as MarkSymbol).Edge = new Stroke();

                    oldFill = (currentSymbolization.Symbol as MarkSymbol).Fill.Clone() as Fill;
                    oldStroke = (currentSymbolization.Symbol as MarkSymbol).Edge.Clone() as Stroke;

                    fillColor = (currentSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor;
                    edgeColor = (currentSymbolization.Symbol as MarkSymbol).Edge.Color;
                    MarkSymbol markSymb = (MarkSymbol)currentSymbolization.Symbol;
                    this.displaySymbolization.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(markSymb.Shape);
                    ChangeUIToMark();

                }
                else if (currentSymbolization.Symbol is BlockSymbol)
                {
                    symbolType = SymbolType.Block;

                    edgeColor = (currentSymbolization.Symbol as BlockSymbol).BlockColor;
                    fillColor = (currentSymbolization.Symbol as BlockSymbol).LayerColor;
                    BlockSymbol blkSymb = (BlockSymbol)currentSymbolization.Symbol;
                    // The preview gets a default block built from the same drawing and block
                    // names, not a copy of the edited symbol.
                    this.displaySymbolization.Symbol = StyleUIUtil.CreateDefaultBlockSymbol(blkSymb.DrawingName, blkSymb.BlockName);
                    ChangeUIToBlock();
                }
                else if (currentSymbolization.Symbol is W2DSymbolX)
                {
                    symbolType = SymbolType.W2D;

                    fillColor = (currentSymbolization.Symbol as W2DSymbolX).FillColor;
                    edgeColor = (currentSymbolization.Symbol as W2DSymbolX).LineColor;

                }

                // A color equal to the preference default is shown as Color.Empty, the combo's
                // default entry. The fill handler reverses this: when its converted string is
                // empty, it stores the default preference value.
                if (fillColor == Autodesk.Spatial.Studio.UI.Preference.Symbols.DefaultFillColor.Value)
                {
                    fillColorComboBox.Color = Color.Empty;
                }
                else
                {
                    fillColorComboBox.Color = Conversion.StringToColor(fillColor);
                }

                if (edgeColor == Autodesk.Spatial.Studio.UI.Preference.Symbols.DefaultEdgeColor.Value)
                {
                    edgeColorComboBox.Color = Color.Empty;
                }
                else
                {
                    edgeColorComboBox.Color = Conversion.StringToColor(edgeColor);
                }

                reactToChanges = false;

                // SizeContext.MapUnits selects index 0; any other context selects index 1.
                contextComboBox.SelectedIndex = (currentSymbolization.Symbol.SizeContext == SizeContext.MapUnits) ? 0 : 1;
                unitsComboBox.SizeContext = currentSymbolization.Symbol.SizeContext;
                unitsComboBox.SelectedItem = currentSymbolization.Symbol.Unit;
                widthComboBox.Value = currentSymbolization.Symbol.SizeX;
                heightComboBox.Value = currentSymbolization.Symbol.SizeY;
                double temp;
                widthIsConstant = Double.TryParse(currentSymbolization.Symbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out temp);
                heightIsConstant = Double.TryParse(currentSymbolization.Symbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out temp);
                // aspectCheckBox_CheckedChanged does not check reactToChanges, so this assignment
                // writes MaintainAspect back to the symbol.
                aspectCheckBox.Checked = currentSymbolization.Symbol.MaintainAspect;
                aspectCheckBox.Enabled = widthIsConstant && heightIsConstant;
                rotationComboBox.Rotation = currentSymbolization.Symbol.Rotation;
                reactToChanges = true;
            }

        }

        #endregion

        #region Cleaup

        /// <summary>
        /// The symbol picker is not in components, so it is disposed here separately.
        /// </summary>
        protected override void Dispose(bool disposing)     //clean-up created components...
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (this.symbolPicker != null)
                {
                    this.symbolPicker.Dispose();
                }

            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Sets up the layout from the resource manager and wires the change handlers. The units
        /// box starts with DeviceUnits and Meters until Symbolization overwrites those values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MarkSymbolEditor));
            this.fillColorComboBox = new ColorComboBox();
            this.fillLabel = new System.Windows.Forms.Label();
            this.rotationLabel = new System.Windows.Forms.Label();
            this.symbolLabel = new System.Windows.Forms.Label();
            this.edgeColorComboBox = new ColorComboBox();
            this.edgeLabel = new System.Windows.Forms.Label();
            this.symbolButton = new System.Windows.Forms.Button();
            this.imageList5x10 = new System.Windows.Forms.ImageList(this.components);
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.widthLabel = new System.Windows.Forms.Label();
            this.contextComboBox = new System.Windows.Forms.ComboBox();
            this.widthComboBox = new SizeComboBox();
            this.unitsComboBox = new UnitComboBox();
            this.contextLabel = new System.Windows.Forms.Label();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.heightLabel = new System.Windows.Forms.Label();
            this.heightComboBox = new SizeComboBox();
            this.aspectCheckBox = new System.Windows.Forms.CheckBox();
            this.rotationComboBox = new RotationComboBox();
            this.symbolDisplay = new SymbolizationPreview();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();

            this.fillColorComboBox.AccessibleDescription = resources.GetString("fillColorComboBox.AccessibleDescription");
            this.fillColorComboBox.AccessibleName = resources.GetString("fillColorComboBox.AccessibleName");
            this.fillColorComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fillColorComboBox.Anchor")));
            this.fillColorComboBox.AutoScroll = ((bool)(resources.GetObject("fillColorComboBox.AutoScroll")));
            this.fillColorComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fillColorComboBox.AutoScrollMargin")));
            this.fillColorComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fillColorComboBox.AutoScrollMinSize")));
            this.fillColorComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fillColorComboBox.BackgroundImage")));
            this.fillColorComboBox.Color = System.Drawing.Color.Empty;
            this.fillColorComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fillColorComboBox.Dock")));
            this.fillColorComboBox.Enabled = ((bool)(resources.GetObject("fillColorComboBox.Enabled")));
            this.fillColorComboBox.Font = ((System.Drawing.Font)(resources.GetObject("fillColorComboBox.Font")));
            this.helpProvider.SetHelpKeyword(this.fillColorComboBox, resources.GetString("fillColorComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.fillColorComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fillColorComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.fillColorComboBox, resources.GetString("fillColorComboBox.HelpString"));
            this.fillColorComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fillColorComboBox.ImeMode")));
            this.fillColorComboBox.Location = ((System.Drawing.Point)(resources.GetObject("fillColorComboBox.Location")));
            this.fillColorComboBox.Name = "fillColorComboBox";
            this.fillColorComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fillColorComboBox.RightToLeft")));
            this.fillColorComboBox.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.fillColorComboBox, ((bool)(resources.GetObject("fillColorComboBox.ShowHelp"))));
            this.fillColorComboBox.ShowTransparent = false;
            this.fillColorComboBox.Size = ((System.Drawing.Size)(resources.GetObject("fillColorComboBox.Size")));
            this.fillColorComboBox.TabIndex = ((int)(resources.GetObject("fillColorComboBox.TabIndex")));
            this.fillColorComboBox.Tooltip = "";
            this.fillColorComboBox.Visible = ((bool)(resources.GetObject("fillColorComboBox.Visible")));
            this.fillColorComboBox.SelectedIndexChanged += new System.EventHandler(this.fillColorComboBox_SelectedIndexChanged);

            this.fillLabel.AccessibleDescription = resources.GetString("fillLabel.AccessibleDescription");
            this.fillLabel.AccessibleName = resources.GetString("fillLabel.AccessibleName");
            this.fillLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fillLabel.Anchor")));
            this.fillLabel.AutoSize = ((bool)(resources.GetObject("fillLabel.AutoSize")));
            this.fillLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fillLabel.Dock")));
            this.fillLabel.Enabled = ((bool)(resources.GetObject("fillLabel.Enabled")));
            this.fillLabel.Font = ((System.Drawing.Font)(resources.GetObject("fillLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.fillLabel, resources.GetString("fillLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.fillLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fillLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.fillLabel, resources.GetString("fillLabel.HelpString"));
            this.fillLabel.Image = ((System.Drawing.Image)(resources.GetObject("fillLabel.Image")));
            this.fillLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("fillLabel.ImageAlign")));
            this.fillLabel.ImageIndex = ((int)(resources.GetObject("fillLabel.ImageIndex")));
            this.fillLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fillLabel.ImeMode")));
            this.fillLabel.Location = ((System.Drawing.Point)(resources.GetObject("fillLabel.Location")));
            this.fillLabel.Name = "fillLabel";
            this.fillLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fillLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.fillLabel, ((bool)(resources.GetObject("fillLabel.ShowHelp"))));
            this.fillLabel.Size = ((System.Drawing.Size)(resources.GetObject("fillLabel.Size")));
            this.fillLabel.TabIndex = ((int)(resources.GetObject("fillLabel.TabIndex")));
            this.fillLabel.Text = resources.GetString("fillLabel.Text");
            this.fillLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("fillLabel.TextAlign")));
            this.fillLabel.Visible = ((bool)(resources.GetObject("fillLabel.Visible")));

            this.rotationLabel.AccessibleDescription = resources.GetString("rotationLabel.AccessibleDescription");
            this.rotationLabel.AccessibleName = resources.GetString("rotationLabel.AccessibleName");
            this.rotationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rotationLabel.Anchor")));
            this.rotationLabel.AutoSize = ((bool)(resources.GetObject("rotationLabel.AutoSize")));
            this.rotationLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rotationLabel.Dock")));
            this.rotationLabel.Enabled = ((bool)(resources.GetObject("rotationLabel.Enabled")));
            this.rotationLabel.Font = ((System.Drawing.Font)(resources.GetObject("rotationLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.rotationLabel, resources.GetString("rotationLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rotationLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rotationLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rotationLabel, resources.GetString("rotationLabel.HelpString"));
            this.rotationLabel.Image = ((System.Drawing.Image)(resources.GetObject("rotationLabel.Image")));
            this.rotationLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rotationLabel.ImageAlign")));
            this.rotationLabel.ImageIndex = ((int)(resources.GetObject("rotationLabel.ImageIndex")));
            this.rotationLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rotationLabel.ImeMode")));
            this.rotationLabel.Location = ((System.Drawing.Point)(resources.GetObject("rotationLabel.Location")));
            this.rotationLabel.Name = "rotationLabel";
            this.rotationLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rotationLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.rotationLabel, ((bool)(resources.GetObject("rotationLabel.ShowHelp"))));
            this.rotationLabel.Size = ((System.Drawing.Size)(resources.GetObject("rotationLabel.Size")));
            this.rotationLabel.TabIndex = ((int)(resources.GetObject("rotationLabel.TabIndex")));
            this.rotationLabel.Text = resources.GetString("rotationLabel.Text");
            this.rotationLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rotationLabel.TextAlign")));
            this.rotationLabel.Visible = ((bool)(resources.GetObject("rotationLabel.Visible")));

            this.symbolLabel.AccessibleDescription = resources.GetString("symbolLabel.AccessibleDescription");
            this.symbolLabel.AccessibleName = resources.GetString("symbolLabel.AccessibleName");
            this.symbolLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("symbolLabel.Anchor")));
            this.symbolLabel.AutoSize = ((bool)(resources.GetObject("symbolLabel.AutoSize")));
            this.symbolLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("symbolLabel.Dock")));
            this.symbolLabel.Enabled = ((bool)(resources.GetObject("symbolLabel.Enabled")));
            this.symbolLabel.Font = ((System.Drawing.Font)(resources.GetObject("symbolLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.symbolLabel, resources.GetString("symbolLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.symbolLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.symbolLabel, resources.GetString("symbolLabel.HelpString"));
            this.symbolLabel.Image = ((System.Drawing.Image)(resources.GetObject("symbolLabel.Image")));
            this.symbolLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolLabel.ImageAlign")));
            this.symbolLabel.ImageIndex = ((int)(resources.GetObject("symbolLabel.ImageIndex")));
            this.symbolLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("symbolLabel.ImeMode")));
            this.symbolLabel.Location = ((System.Drawing.Point)(resources.GetObject("symbolLabel.Location")));
            this.symbolLabel.Name = "symbolLabel";
            this.symbolLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("symbolLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.symbolLabel, ((bool)(resources.GetObject("symbolLabel.ShowHelp"))));
            this.symbolLabel.Size = ((System.Drawing.Size)(resources.GetObject("symbolLabel.Size")));
            this.symbolLabel.TabIndex = ((int)(resources.GetObject("symbolLabel.TabIndex")));
            this.symbolLabel.Text = resources.GetString("symbolLabel.Text");
            this.symbolLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolLabel.TextAlign")));
            this.symbolLabel.Visible = ((bool)(resources.GetObject("symbolLabel.Visible")));

            this.edgeColorComboBox.AccessibleDescription = resources.GetString("edgeColorComboBox.AccessibleDescription");
            this.edgeColorComboBox.AccessibleName = resources.GetString("edgeColorComboBox.AccessibleName");
            this.edgeColorComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("edgeColorComboBox.Anchor")));
            this.edgeColorComboBox.AutoScroll = ((bool)(resources.GetObject("edgeColorComboBox.AutoScroll")));
            this.edgeColorComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("edgeColorComboBox.AutoScrollMargin")));
            this.edgeColorComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("edgeColorComboBox.AutoScrollMinSize")));
            this.edgeColorComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("edgeColorComboBox.BackgroundImage")));
            this.edgeColorComboBox.Color = System.Drawing.Color.Empty;
            this.edgeColorComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("edgeColorComboBox.Dock")));
            this.edgeColorComboBox.Enabled = ((bool)(resources.GetObject("edgeColorComboBox.Enabled")));
            this.edgeColorComboBox.Font = ((System.Drawing.Font)(resources.GetObject("edgeColorComboBox.Font")));
            this.helpProvider.SetHelpKeyword(this.edgeColorComboBox, resources.GetString("edgeColorComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.edgeColorComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("edgeColorComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.edgeColorComboBox, resources.GetString("edgeColorComboBox.HelpString"));
            this.edgeColorComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("edgeColorComboBox.ImeMode")));
            this.edgeColorComboBox.Location = ((System.Drawing.Point)(resources.GetObject("edgeColorComboBox.Location")));
            this.edgeColorComboBox.Name = "edgeColorComboBox";
            this.edgeColorComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("edgeColorComboBox.RightToLeft")));
            this.edgeColorComboBox.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.edgeColorComboBox, ((bool)(resources.GetObject("edgeColorComboBox.ShowHelp"))));
            this.edgeColorComboBox.ShowTransparent = false;
            this.edgeColorComboBox.Size = ((System.Drawing.Size)(resources.GetObject("edgeColorComboBox.Size")));
            this.edgeColorComboBox.TabIndex = ((int)(resources.GetObject("edgeColorComboBox.TabIndex")));
            this.edgeColorComboBox.Tooltip = "";
            this.edgeColorComboBox.Visible = ((bool)(resources.GetObject("edgeColorComboBox.Visible")));
            this.edgeColorComboBox.SelectedIndexChanged += new System.EventHandler(this.edgeColorComboBox_SelectedIndexChanged);

            this.edgeLabel.AccessibleDescription = resources.GetString("edgeLabel.AccessibleDescription");
            this.edgeLabel.AccessibleName = resources.GetString("edgeLabel.AccessibleName");
            this.edgeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("edgeLabel.Anchor")));
            this.edgeLabel.AutoSize = ((bool)(resources.GetObject("edgeLabel.AutoSize")));
            this.edgeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("edgeLabel.Dock")));
            this.edgeLabel.Enabled = ((bool)(resources.GetObject("edgeLabel.Enabled")));
            this.edgeLabel.Font = ((System.Drawing.Font)(resources.GetObject("edgeLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.edgeLabel, resources.GetString("edgeLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.edgeLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("edgeLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.edgeLabel, resources.GetString("edgeLabel.HelpString"));
            this.edgeLabel.Image = ((System.Drawing.Image)(resources.GetObject("edgeLabel.Image")));
            this.edgeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("edgeLabel.ImageAlign")));
            this.edgeLabel.ImageIndex = ((int)(resources.GetObject("edgeLabel.ImageIndex")));
            this.edgeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("edgeLabel.ImeMode")));
            this.edgeLabel.Location = ((System.Drawing.Point)(resources.GetObject("edgeLabel.Location")));
            this.edgeLabel.Name = "edgeLabel";
            this.edgeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("edgeLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.edgeLabel, ((bool)(resources.GetObject("edgeLabel.ShowHelp"))));
            this.edgeLabel.Size = ((System.Drawing.Size)(resources.GetObject("edgeLabel.Size")));
            this.edgeLabel.TabIndex = ((int)(resources.GetObject("edgeLabel.TabIndex")));
            this.edgeLabel.Text = resources.GetString("edgeLabel.Text");
            this.edgeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("edgeLabel.TextAlign")));
            this.edgeLabel.Visible = ((bool)(resources.GetObject("edgeLabel.Visible")));

            this.symbolButton.AccessibleDescription = resources.GetString("symbolButton.AccessibleDescription");
            this.symbolButton.AccessibleName = resources.GetString("symbolButton.AccessibleName");
            this.symbolButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("symbolButton.Anchor")));
            this.symbolButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("symbolButton.BackgroundImage")));
            this.symbolButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("symbolButton.Dock")));
            this.symbolButton.Enabled = ((bool)(resources.GetObject("symbolButton.Enabled")));
            this.symbolButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("symbolButton.FlatStyle")));
            this.symbolButton.Font = ((System.Drawing.Font)(resources.GetObject("symbolButton.Font")));
            this.helpProvider.SetHelpKeyword(this.symbolButton, resources.GetString("symbolButton.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.symbolButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolButton.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.symbolButton, resources.GetString("symbolButton.HelpString"));
            this.symbolButton.Image = ((System.Drawing.Image)(resources.GetObject("symbolButton.Image")));
            this.symbolButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolButton.ImageAlign")));
            this.symbolButton.ImageIndex = ((int)(resources.GetObject("symbolButton.ImageIndex")));
            this.symbolButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("symbolButton.ImeMode")));
            this.symbolButton.Location = ((System.Drawing.Point)(resources.GetObject("symbolButton.Location")));
            this.symbolButton.Name = "symbolButton";
            this.symbolButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("symbolButton.RightToLeft")));
            this.helpProvider.SetShowHelp(this.symbolButton, ((bool)(resources.GetObject("symbolButton.ShowHelp"))));
            this.symbolButton.Size = ((System.Drawing.Size)(resources.GetObject("symbolButton.Size")));
            this.symbolButton.TabIndex = ((int)(resources.GetObject("symbolButton.TabIndex")));
            this.symbolButton.Text = resources.GetString("symbolButton.Text");
            this.symbolButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolButton.TextAlign")));
            this.symbolButton.Visible = ((bool)(resources.GetObject("symbolButton.Visible")));
            this.symbolButton.Click += new System.EventHandler(this.symbolButton_Click);

            this.imageList5x10.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList5x10.ImageSize")));
            this.imageList5x10.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList5x10.ImageStream")));
            this.imageList5x10.TransparentColor = System.Drawing.Color.Transparent;

            this.horizontalLine1.AccessibleDescription = resources.GetString("horizontalLine1.AccessibleDescription");
            this.horizontalLine1.AccessibleName = resources.GetString("horizontalLine1.AccessibleName");
            this.horizontalLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalLine1.Anchor")));
            this.horizontalLine1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizontalLine1.BackgroundImage")));
            this.horizontalLine1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalLine1.Dock")));
            this.horizontalLine1.Enabled = ((bool)(resources.GetObject("horizontalLine1.Enabled")));
            this.horizontalLine1.Font = ((System.Drawing.Font)(resources.GetObject("horizontalLine1.Font")));
            this.helpProvider.SetHelpKeyword(this.horizontalLine1, resources.GetString("horizontalLine1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.horizontalLine1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("horizontalLine1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.horizontalLine1, resources.GetString("horizontalLine1.HelpString"));
            this.horizontalLine1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalLine1.ImeMode")));
            this.horizontalLine1.Location = ((System.Drawing.Point)(resources.GetObject("horizontalLine1.Location")));
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalLine1.RightToLeft")));
            this.helpProvider.SetShowHelp(this.horizontalLine1, ((bool)(resources.GetObject("horizontalLine1.ShowHelp"))));
            this.horizontalLine1.Size = ((System.Drawing.Size)(resources.GetObject("horizontalLine1.Size")));
            this.horizontalLine1.TabIndex = ((int)(resources.GetObject("horizontalLine1.TabIndex")));
            this.horizontalLine1.TabStop = false;
            this.horizontalLine1.Text = resources.GetString("horizontalLine1.Text");
            this.horizontalLine1.Visible = ((bool)(resources.GetObject("horizontalLine1.Visible")));

            this.horizontalLine2.AccessibleDescription = resources.GetString("horizontalLine2.AccessibleDescription");
            this.horizontalLine2.AccessibleName = resources.GetString("horizontalLine2.AccessibleName");
            this.horizontalLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalLine2.Anchor")));
            this.horizontalLine2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizontalLine2.BackgroundImage")));
            this.horizontalLine2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalLine2.Dock")));
            this.horizontalLine2.Enabled = ((bool)(resources.GetObject("horizontalLine2.Enabled")));
            this.horizontalLine2.Font = ((System.Drawing.Font)(resources.GetObject("horizontalLine2.Font")));
            this.helpProvider.SetHelpKeyword(this.horizontalLine2, resources.GetString("horizontalLine2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.horizontalLine2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("horizontalLine2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.horizontalLine2, resources.GetString("horizontalLine2.HelpString"));
            this.horizontalLine2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalLine2.ImeMode")));
            this.horizontalLine2.Location = ((System.Drawing.Point)(resources.GetObject("horizontalLine2.Location")));
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalLine2.RightToLeft")));
            this.helpProvider.SetShowHelp(this.horizontalLine2, ((bool)(resources.GetObject("horizontalLine2.ShowHelp"))));
            this.horizontalLine2.Size = ((System.Drawing.Size)(resources.GetObject("horizontalLine2.Size")));
            this.horizontalLine2.TabIndex = ((int)(resources.GetObject("horizontalLine2.TabIndex")));
            this.horizontalLine2.TabStop = false;
            this.horizontalLine2.Text = resources.GetString("horizontalLine2.Text");
            this.horizontalLine2.Visible = ((bool)(resources.GetObject("horizontalLine2.Visible")));

            this.widthLabel.AccessibleDescription = resources.GetString("widthLabel.AccessibleDescription");
            this.widthLabel.AccessibleName = resources.GetString("widthLabel.AccessibleName");
            this.widthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("widthLabel.Anchor")));
            this.widthLabel.AutoSize = ((bool)(resources.GetObject("widthLabel.AutoSize")));
            this.widthLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("widthLabel.Dock")));
            this.widthLabel.Enabled = ((bool)(resources.GetObject("widthLabel.Enabled")));
            this.widthLabel.Font = ((System.Drawing.Font)(resources.GetObject("widthLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.widthLabel, resources.GetString("widthLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.widthLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("widthLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.widthLabel, resources.GetString("widthLabel.HelpString"));
            this.widthLabel.Image = ((System.Drawing.Image)(resources.GetObject("widthLabel.Image")));
            this.widthLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("widthLabel.ImageAlign")));
            this.widthLabel.ImageIndex = ((int)(resources.GetObject("widthLabel.ImageIndex")));
            this.widthLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("widthLabel.ImeMode")));
            this.widthLabel.Location = ((System.Drawing.Point)(resources.GetObject("widthLabel.Location")));
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("widthLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.widthLabel, ((bool)(resources.GetObject("widthLabel.ShowHelp"))));
            this.widthLabel.Size = ((System.Drawing.Size)(resources.GetObject("widthLabel.Size")));
            this.widthLabel.TabIndex = ((int)(resources.GetObject("widthLabel.TabIndex")));
            this.widthLabel.Text = resources.GetString("widthLabel.Text");
            this.widthLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("widthLabel.TextAlign")));
            this.widthLabel.Visible = ((bool)(resources.GetObject("widthLabel.Visible")));

            this.contextComboBox.AccessibleDescription = resources.GetString("contextComboBox.AccessibleDescription");
            this.contextComboBox.AccessibleName = resources.GetString("contextComboBox.AccessibleName");
            this.contextComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("contextComboBox.Anchor")));
            this.contextComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("contextComboBox.BackgroundImage")));
            this.contextComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("contextComboBox.Dock")));
            this.contextComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contextComboBox.Enabled = ((bool)(resources.GetObject("contextComboBox.Enabled")));
            this.contextComboBox.Font = ((System.Drawing.Font)(resources.GetObject("contextComboBox.Font")));
            this.helpProvider.SetHelpKeyword(this.contextComboBox, resources.GetString("contextComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.contextComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("contextComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.contextComboBox, resources.GetString("contextComboBox.HelpString"));
            this.contextComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("contextComboBox.ImeMode")));
            this.contextComboBox.IntegralHeight = ((bool)(resources.GetObject("contextComboBox.IntegralHeight")));
            this.contextComboBox.ItemHeight = ((int)(resources.GetObject("contextComboBox.ItemHeight")));
            this.contextComboBox.Location = ((System.Drawing.Point)(resources.GetObject("contextComboBox.Location")));
            this.contextComboBox.MaxDropDownItems = ((int)(resources.GetObject("contextComboBox.MaxDropDownItems")));
            this.contextComboBox.MaxLength = ((int)(resources.GetObject("contextComboBox.MaxLength")));
            this.contextComboBox.Name = "contextComboBox";
            this.contextComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextComboBox.RightToLeft")));
            this.helpProvider.SetShowHelp(this.contextComboBox, ((bool)(resources.GetObject("contextComboBox.ShowHelp"))));
            this.contextComboBox.Size = ((System.Drawing.Size)(resources.GetObject("contextComboBox.Size")));
            this.contextComboBox.TabIndex = ((int)(resources.GetObject("contextComboBox.TabIndex")));
            this.contextComboBox.Text = resources.GetString("contextComboBox.Text");
            this.contextComboBox.Visible = ((bool)(resources.GetObject("contextComboBox.Visible")));
            this.contextComboBox.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);

            this.widthComboBox.AccessibleDescription = resources.GetString("widthComboBox.AccessibleDescription");
            this.widthComboBox.AccessibleName = resources.GetString("widthComboBox.AccessibleName");
            this.widthComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("widthComboBox.Anchor")));
            this.widthComboBox.AutoScroll = ((bool)(resources.GetObject("widthComboBox.AutoScroll")));
            this.widthComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("widthComboBox.AutoScrollMargin")));
            this.widthComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("widthComboBox.AutoScrollMinSize")));
            this.widthComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("widthComboBox.BackgroundImage")));
            this.widthComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("widthComboBox.Dock")));
            this.widthComboBox.Enabled = ((bool)(resources.GetObject("widthComboBox.Enabled")));
            this.widthComboBox.Font = ((System.Drawing.Font)(resources.GetObject("widthComboBox.Font")));
            this.helpProvider.SetHelpKeyword(this.widthComboBox, resources.GetString("widthComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.widthComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("widthComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.widthComboBox, resources.GetString("widthComboBox.HelpString"));
            this.widthComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("widthComboBox.ImeMode")));
            this.widthComboBox.Location = ((System.Drawing.Point)(resources.GetObject("widthComboBox.Location")));
            this.widthComboBox.Name = "widthComboBox";
            this.widthComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("widthComboBox.RightToLeft")));
            this.helpProvider.SetShowHelp(this.widthComboBox, ((bool)(resources.GetObject("widthComboBox.ShowHelp"))));
            this.widthComboBox.ShowPoints = false;
            this.widthComboBox.Size = ((System.Drawing.Size)(resources.GetObject("widthComboBox.Size")));
            this.widthComboBox.TabIndex = ((int)(resources.GetObject("widthComboBox.TabIndex")));
            this.widthComboBox.Tooltip = "";
            this.widthComboBox.Value = "";
            this.widthComboBox.Visible = ((bool)(resources.GetObject("widthComboBox.Visible")));
            this.widthComboBox.ValueChanged += new System.EventHandler(this.widthComboBox_ValueChanged);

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
            this.helpProvider.SetHelpKeyword(this.unitsComboBox, resources.GetString("unitsComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.unitsComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("unitsComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.unitsComboBox, resources.GetString("unitsComboBox.HelpString"));
            this.unitsComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unitsComboBox.ImeMode")));
            this.unitsComboBox.Location = ((System.Drawing.Point)(resources.GetObject("unitsComboBox.Location")));
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unitsComboBox.RightToLeft")));
            this.unitsComboBox.SelectedItem = LengthUnit.Meters;
            this.helpProvider.SetShowHelp(this.unitsComboBox, ((bool)(resources.GetObject("unitsComboBox.ShowHelp"))));
            this.unitsComboBox.Size = ((System.Drawing.Size)(resources.GetObject("unitsComboBox.Size")));
            this.unitsComboBox.SizeContext = SizeContext.DeviceUnits;
            this.unitsComboBox.TabIndex = ((int)(resources.GetObject("unitsComboBox.TabIndex")));
            this.unitsComboBox.Tooltip = "";
            this.unitsComboBox.Visible = ((bool)(resources.GetObject("unitsComboBox.Visible")));
            this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);

            this.contextLabel.AccessibleDescription = resources.GetString("contextLabel.AccessibleDescription");
            this.contextLabel.AccessibleName = resources.GetString("contextLabel.AccessibleName");
            this.contextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("contextLabel.Anchor")));
            this.contextLabel.AutoSize = ((bool)(resources.GetObject("contextLabel.AutoSize")));
            this.contextLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("contextLabel.Dock")));
            this.contextLabel.Enabled = ((bool)(resources.GetObject("contextLabel.Enabled")));
            this.contextLabel.Font = ((System.Drawing.Font)(resources.GetObject("contextLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.contextLabel, resources.GetString("contextLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.contextLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("contextLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.contextLabel, resources.GetString("contextLabel.HelpString"));
            this.contextLabel.Image = ((System.Drawing.Image)(resources.GetObject("contextLabel.Image")));
            this.contextLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("contextLabel.ImageAlign")));
            this.contextLabel.ImageIndex = ((int)(resources.GetObject("contextLabel.ImageIndex")));
            this.contextLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("contextLabel.ImeMode")));
            this.contextLabel.Location = ((System.Drawing.Point)(resources.GetObject("contextLabel.Location")));
            this.contextLabel.Name = "contextLabel";
            this.contextLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.contextLabel, ((bool)(resources.GetObject("contextLabel.ShowHelp"))));
            this.contextLabel.Size = ((System.Drawing.Size)(resources.GetObject("contextLabel.Size")));
            this.contextLabel.TabIndex = ((int)(resources.GetObject("contextLabel.TabIndex")));
            this.contextLabel.Text = resources.GetString("contextLabel.Text");
            this.contextLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("contextLabel.TextAlign")));
            this.contextLabel.Visible = ((bool)(resources.GetObject("contextLabel.Visible")));

            this.unitsLabel.AccessibleDescription = resources.GetString("unitsLabel.AccessibleDescription");
            this.unitsLabel.AccessibleName = resources.GetString("unitsLabel.AccessibleName");
            this.unitsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("unitsLabel.Anchor")));
            this.unitsLabel.AutoSize = ((bool)(resources.GetObject("unitsLabel.AutoSize")));
            this.unitsLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("unitsLabel.Dock")));
            this.unitsLabel.Enabled = ((bool)(resources.GetObject("unitsLabel.Enabled")));
            this.unitsLabel.Font = ((System.Drawing.Font)(resources.GetObject("unitsLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.unitsLabel, resources.GetString("unitsLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.unitsLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("unitsLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.unitsLabel, resources.GetString("unitsLabel.HelpString"));
            this.unitsLabel.Image = ((System.Drawing.Image)(resources.GetObject("unitsLabel.Image")));
            this.unitsLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("unitsLabel.ImageAlign")));
            this.unitsLabel.ImageIndex = ((int)(resources.GetObject("unitsLabel.ImageIndex")));
            this.unitsLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unitsLabel.ImeMode")));
            this.unitsLabel.Location = ((System.Drawing.Point)(resources.GetObject("unitsLabel.Location")));
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unitsLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
            this.unitsLabel.Size = ((System.Drawing.Size)(resources.GetObject("unitsLabel.Size")));
            this.unitsLabel.TabIndex = ((int)(resources.GetObject("unitsLabel.TabIndex")));
            this.unitsLabel.Text = resources.GetString("unitsLabel.Text");
            this.unitsLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("unitsLabel.TextAlign")));
            this.unitsLabel.Visible = ((bool)(resources.GetObject("unitsLabel.Visible")));

            this.heightLabel.AccessibleDescription = resources.GetString("heightLabel.AccessibleDescription");
            this.heightLabel.AccessibleName = resources.GetString("heightLabel.AccessibleName");
            this.heightLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("heightLabel.Anchor")));
            this.heightLabel.AutoSize = ((bool)(resources.GetObject("heightLabel.AutoSize")));
            this.heightLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("heightLabel.Dock")));
            this.heightLabel.Enabled = ((bool)(resources.GetObject("heightLabel.Enabled")));
            this.heightLabel.Font = ((System.Drawing.Font)(resources.GetObject("heightLabel.Font")));
            this.helpProvider.SetHelpKeyword(this.heightLabel, resources.GetString("heightLabel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.heightLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("heightLabel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.heightLabel, resources.GetString("heightLabel.HelpString"));
            this.heightLabel.Image = ((System.Drawing.Image)(resources.GetObject("heightLabel.Image")));
            this.heightLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("heightLabel.ImageAlign")));
            this.heightLabel.ImageIndex = ((int)(resources.GetObject("heightLabel.ImageIndex")));
            this.heightLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("heightLabel.ImeMode")));
            this.heightLabel.Location = ((System.Drawing.Point)(resources.GetObject("heightLabel.Location")));
            this.heightLabel.Name = "heightLabel";
            this.heightLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("heightLabel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.heightLabel, ((bool)(resources.GetObject("heightLabel.ShowHelp"))));
            this.heightLabel.Size = ((System.Drawing.Size)(resources.GetObject("heightLabel.Size")));
            this.heightLabel.TabIndex = ((int)(resources.GetObject("heightLabel.TabIndex")));
            this.heightLabel.Text = resources.GetString("heightLabel.Text");
            this.heightLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("heightLabel.TextAlign")));
            this.heightLabel.Visible = ((bool)(resources.GetObject("heightLabel.Visible")));

            this.heightComboBox.AccessibleDescription = resources.GetString("heightComboBox.AccessibleDescription");
            this.heightComboBox.AccessibleName = resources.GetString("heightComboBox.AccessibleName");
            this.heightComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("heightComboBox.Anchor")));
            this.heightComboBox.AutoScroll = ((bool)(resources.GetObject("heightComboBox.AutoScroll")));
            this.heightComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("heightComboBox.AutoScrollMargin")));
            this.heightComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("heightComboBox.AutoScrollMinSize")));
            this.heightComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("heightComboBox.BackgroundImage")));
            this.heightComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("heightComboBox.Dock")));
            this.heightComboBox.Enabled = ((bool)(resources.GetObject("heightComboBox.Enabled")));
            this.heightComboBox.Font = ((System.Drawing.Font)(resources.GetObject("heightComboBox.Font")));
            this.helpProvider.SetHelpKeyword(this.heightComboBox, resources.GetString("heightComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.heightComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("heightComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.heightComboBox, resources.GetString("heightComboBox.HelpString"));
            this.heightComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("heightComboBox.ImeMode")));
            this.heightComboBox.Location = ((System.Drawing.Point)(resources.GetObject("heightComboBox.Location")));
            this.heightComboBox.Name = "heightComboBox";
            this.heightComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("heightComboBox.RightToLeft")));
            this.helpProvider.SetShowHelp(this.heightComboBox, ((bool)(resources.GetObject("heightComboBox.ShowHelp"))));
            this.heightComboBox.ShowPoints = false;
            this.heightComboBox.Size = ((System.Drawing.Size)(resources.GetObject("heightComboBox.Size")));
            this.heightComboBox.TabIndex = ((int)(resources.GetObject("heightComboBox.TabIndex")));
            this.heightComboBox.Tooltip = "";
            this.heightComboBox.Value = "";
            this.heightComboBox.Visible = ((bool)(resources.GetObject("heightComboBox.Visible")));
            this.heightComboBox.ValueChanged += new System.EventHandler(this.heightComboBox_ValueChanged);

            this.aspectCheckBox.AccessibleDescription = resources.GetString("aspectCheckBox.AccessibleDescription");
            this.aspectCheckBox.AccessibleName = resources.GetString("aspectCheckBox.AccessibleName");
            this.aspectCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("aspectCheckBox.Anchor")));
            this.aspectCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("aspectCheckBox.Appearance")));
            this.aspectCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aspectCheckBox.BackgroundImage")));
            this.aspectCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("aspectCheckBox.CheckAlign")));
            this.aspectCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("aspectCheckBox.Dock")));
            this.aspectCheckBox.Enabled = ((bool)(resources.GetObject("aspectCheckBox.Enabled")));
            this.aspectCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("aspectCheckBox.FlatStyle")));
            this.aspectCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("aspectCheckBox.Font")));
            this.helpProvider.SetHelpKeyword(this.aspectCheckBox, resources.GetString("aspectCheckBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.aspectCheckBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("aspectCheckBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.aspectCheckBox, resources.GetString("aspectCheckBox.HelpString"));
            this.aspectCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("aspectCheckBox.Image")));
            this.aspectCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("aspectCheckBox.ImageAlign")));
            this.aspectCheckBox.ImageIndex = ((int)(resources.GetObject("aspectCheckBox.ImageIndex")));
            this.aspectCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("aspectCheckBox.ImeMode")));
            this.aspectCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("aspectCheckBox.Location")));
            this.aspectCheckBox.Name = "aspectCheckBox";
            this.aspectCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("aspectCheckBox.RightToLeft")));
            this.helpProvider.SetShowHelp(this.aspectCheckBox, ((bool)(resources.GetObject("aspectCheckBox.ShowHelp"))));
            this.aspectCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("aspectCheckBox.Size")));
            this.aspectCheckBox.TabIndex = ((int)(resources.GetObject("aspectCheckBox.TabIndex")));
            this.aspectCheckBox.Text = resources.GetString("aspectCheckBox.Text");
            this.aspectCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("aspectCheckBox.TextAlign")));
            this.aspectCheckBox.Visible = ((bool)(resources.GetObject("aspectCheckBox.Visible")));
            this.aspectCheckBox.CheckedChanged += new System.EventHandler(this.aspectCheckBox_CheckedChanged);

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
            this.helpProvider.SetHelpKeyword(this.rotationComboBox, resources.GetString("rotationComboBox.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rotationComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rotationComboBox.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rotationComboBox, resources.GetString("rotationComboBox.HelpString"));
            this.rotationComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rotationComboBox.ImeMode")));
            this.rotationComboBox.Location = ((System.Drawing.Point)(resources.GetObject("rotationComboBox.Location")));
            this.rotationComboBox.Name = "rotationComboBox";
            this.rotationComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rotationComboBox.RightToLeft")));
            this.rotationComboBox.Rotation = "";
            this.helpProvider.SetShowHelp(this.rotationComboBox, ((bool)(resources.GetObject("rotationComboBox.ShowHelp"))));
            this.rotationComboBox.Size = ((System.Drawing.Size)(resources.GetObject("rotationComboBox.Size")));
            this.rotationComboBox.TabIndex = ((int)(resources.GetObject("rotationComboBox.TabIndex")));
            this.rotationComboBox.Tooltip = "";
            this.rotationComboBox.Visible = ((bool)(resources.GetObject("rotationComboBox.Visible")));
            this.rotationComboBox.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);

            this.symbolDisplay.AccessibleDescription = resources.GetString("symbolDisplay.AccessibleDescription");
            this.symbolDisplay.AccessibleName = resources.GetString("symbolDisplay.AccessibleName");
            this.symbolDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("symbolDisplay.Anchor")));
            this.symbolDisplay.AutoSize = ((bool)(resources.GetObject("symbolDisplay.AutoSize")));
            this.symbolDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.symbolDisplay.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("symbolDisplay.Dock")));
            this.symbolDisplay.Enabled = ((bool)(resources.GetObject("symbolDisplay.Enabled")));
            this.symbolDisplay.Font = ((System.Drawing.Font)(resources.GetObject("symbolDisplay.Font")));
            this.helpProvider.SetHelpKeyword(this.symbolDisplay, resources.GetString("symbolDisplay.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.symbolDisplay, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolDisplay.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.symbolDisplay, resources.GetString("symbolDisplay.HelpString"));
            this.symbolDisplay.Image = ((System.Drawing.Image)(resources.GetObject("symbolDisplay.Image")));
            this.symbolDisplay.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolDisplay.ImageAlign")));
            this.symbolDisplay.ImageIndex = ((int)(resources.GetObject("symbolDisplay.ImageIndex")));
            this.symbolDisplay.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("symbolDisplay.ImeMode")));
            this.symbolDisplay.Location = ((System.Drawing.Point)(resources.GetObject("symbolDisplay.Location")));
            this.symbolDisplay.Name = "symbolDisplay";
            this.symbolDisplay.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("symbolDisplay.RightToLeft")));
            this.helpProvider.SetShowHelp(this.symbolDisplay, ((bool)(resources.GetObject("symbolDisplay.ShowHelp"))));
            this.symbolDisplay.Size = ((System.Drawing.Size)(resources.GetObject("symbolDisplay.Size")));
            this.symbolDisplay.TabIndex = ((int)(resources.GetObject("symbolDisplay.TabIndex")));
            this.symbolDisplay.Text = resources.GetString("symbolDisplay.Text");
            this.symbolDisplay.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolDisplay.TextAlign")));
            this.symbolDisplay.Visible = ((bool)(resources.GetObject("symbolDisplay.Visible")));

            this.helpProvider.HelpNamespace = resources.GetString("helpProvider.HelpNamespace");

            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.symbolDisplay);
            this.Controls.Add(this.rotationComboBox);
            this.Controls.Add(this.aspectCheckBox);
            this.Controls.Add(this.heightLabel);
            this.Controls.Add(this.heightComboBox);
            this.Controls.Add(this.widthLabel);
            this.Controls.Add(this.contextComboBox);
            this.Controls.Add(this.widthComboBox);
            this.Controls.Add(this.unitsComboBox);
            this.Controls.Add(this.contextLabel);
            this.Controls.Add(this.unitsLabel);
            this.Controls.Add(this.horizontalLine2);
            this.Controls.Add(this.horizontalLine1);
            this.Controls.Add(this.symbolButton);
            this.Controls.Add(this.edgeColorComboBox);
            this.Controls.Add(this.edgeLabel);
            this.Controls.Add(this.fillColorComboBox);
            this.Controls.Add(this.fillLabel);
            this.Controls.Add(this.rotationLabel);
            this.Controls.Add(this.symbolLabel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "MarkSymbolEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Refreshes the picker's list on every open. On OK it updates the preview with a default
        /// symbol of the choice. It then switches the edited symbol's type only when the kind
        /// differs, and sets the shape, or the drawing and block names, on the edited symbol.
        /// </summary>
        private void symbolButton_Click(object sender, EventArgs e)
        {
            if (this.symbolPicker == null)
            {
                this.symbolPicker = new SymbolPicker();
            }
            this.symbolPicker.GenerateSymbolList();
            if (this.symbolPicker.ShowDialog() == DialogResult.OK)
            {

                if (symbolPicker.IsMarkSymbol)
                {
                    Symbol symb = StyleUIUtil.CreateDefaultMarkSymbol(symbolPicker.MarkSymbolShape);
                    this.displaySymbolization.Symbol = symb;
                    // ChangeSymbolType must run before the cast below. Otherwise a block or W2D
                    // symbol would make the MarkSymbol cast return null.
                    if (this.symbolType != SymbolType.Mark)
                    {
                        ChangeSymbolType(SymbolType.Mark);
                    }
                    (currentSymbolization.Symbol as MarkSymbol).Shape = symbolPicker.MarkSymbolShape;
                }
                else
                {
                    string drawing = symbolPicker.DrawingName;
                    string symbol = symbolPicker.SymbolName;

                    // For a block, ChangeSymbolType leaves empty names, and the next lines fill
                    // them with the picked drawing and symbol.
                    BlockSymbol blkSymb = StyleUIUtil.CreateDefaultBlockSymbol(drawing, symbol);
                    this.displaySymbolization.Symbol = blkSymb;

                    if (this.symbolType != SymbolType.Block)
                    {
                        ChangeSymbolType(SymbolType.Block);
                    }

                    (currentSymbolization.Symbol as BlockSymbol).DrawingName = drawing;
                    (currentSymbolization.Symbol as BlockSymbol).BlockName = symbol;
                }
            }
        }

        /// <summary>
        /// Writes the chosen fill color into the field that matches symbolType. For a block symbol
        /// the fill color goes to LayerColor.
        /// </summary>
        private void fillColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                string newColor = Conversion.ColorToString(fillColorComboBox.Color);
                // An empty converted string is stored as the default fill color from preferences.
                // The Symbolization setter later shows that value as Color.Empty again.
                if (newColor.Length == 0)
                {
                    newColor = Autodesk.Spatial.Studio.UI.Preference.Symbols.DefaultFillColor.Value;
                }

                switch (symbolType)
                {
                    case SymbolType.Null:
                        //nada
                        break;

                    case SymbolType.Mark:
                        // Recreates Fill if it has been cleared since the symbolization was
                        // loaded.
                        if (((currentSymbolization.Symbol as MarkSymbol).Fill) == null)
                            (currentSymbolization.Symbol as MarkSymbol).Fill = new Fill();

                        (currentSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor = newColor;
                        break;

                    case SymbolType.Block:
                        (currentSymbolization.Symbol as BlockSymbol).LayerColor = newColor;
                        break;

                    case SymbolType.W2D:
                        (currentSymbolization.Symbol as W2DSymbolX).FillColor = newColor;
                        break;

                    default:
                        break; ;
                }
            }
        }

        /// <summary>
        /// Writes the chosen edge color into the field for the symbol type: Edge.Color for a mark,
        /// BlockColor for a block, LineColor for W2D. An empty string is replaced by the default
        /// edge color.
        /// </summary>
        private void edgeColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                string newColor = Conversion.ColorToString(edgeColorComboBox.Color);
                if (newColor.Length == 0)
                {
                    newColor = Autodesk.Spatial.Studio.UI.Preference.Symbols.DefaultEdgeColor.Value;
                }

                switch (symbolType)
                {
                    case SymbolType.Null:
                        //nada
                        break;

                    case SymbolType.Mark:
                        if (((currentSymbolization.Symbol as MarkSymbol).Edge) == null)
                            (currentSymbolization.Symbol as MarkSymbol).Edge = new Stroke();


                        (currentSymbolization.Symbol as MarkSymbol).Edge.Color = newColor;
                        break;
                    case SymbolType.Block:
                        (currentSymbolization.Symbol as BlockSymbol).BlockColor = newColor;
                        break;
                    case SymbolType.W2D:
                        (currentSymbolization.Symbol as W2DSymbolX).LineColor = newColor;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Index 0 maps to MapUnits and anything else to DeviceUnits. The symbol and the units box
        /// are updated only when the context actually changes.
        /// </summary>
        private void contextComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                SizeContext context = (contextComboBox.SelectedIndex == 0) ? SizeContext.MapUnits : SizeContext.DeviceUnits;

                if (currentSymbolization.Symbol.SizeContext != context)
                {
                    currentSymbolization.Symbol.SizeContext = context;
                    this.unitsComboBox.SizeContext = context;
                }
            }
        }

        /// <summary>
        /// Changes the unit and converts numeric sizes so their physical length stays the same. For
        /// example, SizeX "10" in millimeters becomes 0.01 meters and then "1" in centimeters.
        /// Sizes that are not numbers are left as they are.
        /// </summary>
        private void unitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                LengthUnit selectedUnit = unitsComboBox.SelectedItem;
                if (selectedUnit != currentSymbolization.Symbol.Unit)
                {
                    this.widthComboBox.ShowPoints = (selectedUnit == LengthUnit.Points);
                    this.heightComboBox.ShowPoints = (selectedUnit == LengthUnit.Points);
                    // Suppresses the width and height handlers while the converted values are
                    // pushed into the boxes, so no aspect scaling runs on them.
                    reactToChanges = false;                    

                    double tempDouble;
                    if (Double.TryParse(currentSymbolization.Symbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out tempDouble))
                    {
                        tempDouble = LengthConversion.UnitToMeters(currentSymbolization.Symbol.Unit, tempDouble);
                        tempDouble = LengthConversion.MetersToUnit(selectedUnit, tempDouble);
                        currentSymbolization.Symbol.SizeX = tempDouble.ToString(NumberFormatInfo.InvariantInfo);
                        widthComboBox.Value = currentSymbolization.Symbol.SizeX;
                    }

                    if (Double.TryParse(currentSymbolization.Symbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out tempDouble))
                    {
                        tempDouble = LengthConversion.UnitToMeters(currentSymbolization.Symbol.Unit, tempDouble);
                        tempDouble = LengthConversion.MetersToUnit(selectedUnit, tempDouble);
                        currentSymbolization.Symbol.SizeY = tempDouble.ToString(NumberFormatInfo.InvariantInfo);
                        heightComboBox.Value = currentSymbolization.Symbol.SizeY;
                    }
                    // The unit is written last because both conversions above read the old unit
                    // from the symbol.
                    currentSymbolization.Symbol.Unit = selectedUnit;
                    reactToChanges = true;
                }
            }
        }

        /// <summary>
        /// Stores the new width. When aspect is kept and the old width, old height and new width
        /// are all numbers, it scales the height to match. For example, old 10 by 5 with new width
        /// 20 gives height 5 * 20 / 10 = 10.
        /// </summary>
        private void widthComboBox_ValueChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                double newWidth;
                bool newWidthIsConstant = Double.TryParse(widthComboBox.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out newWidth);

                if (aspectCheckBox.Enabled && aspectCheckBox.Checked && this.widthIsConstant && heightIsConstant && newWidthIsConstant)
                {
                    double oldWidth;
                    double.TryParse(currentSymbolization.Symbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oldWidth);

                    double oldHeight;
                    double.TryParse(currentSymbolization.Symbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oldHeight);

                    // A zero old width would divide by zero, so scaling is skipped and only the
                    // width changes.
                    if (oldWidth != 0.0)
                    {
                        double newHeight = (oldHeight * newWidth) / oldWidth;
                        currentSymbolization.Symbol.SizeY = newHeight.ToString(NumberFormatInfo.InvariantInfo);
                        heightComboBox.Value = currentSymbolization.Symbol.SizeY;
                    }

                }

                // SizeX is written only after scaling because the ratio above needs the old width
                // from the symbol.
                currentSymbolization.Symbol.SizeX = widthComboBox.Value;
                widthIsConstant = newWidthIsConstant;
                // The aspect box is enabled only while both sizes are numbers.
                aspectCheckBox.Enabled = widthIsConstant && heightIsConstant;
            }
        }

        /// <summary>
        /// Mirrors the width handler with the roles swapped. For example, old 10 by 5 with new
        /// height 10 gives width 10 * 10 / 5 = 20. A zero old height skips the scaling.
        /// </summary>
        private void heightComboBox_ValueChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                double newHeight;
                bool newHeightIsConstant = Double.TryParse(heightComboBox.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out newHeight);

                if (aspectCheckBox.Enabled && aspectCheckBox.Checked && this.heightIsConstant && widthIsConstant && newHeightIsConstant)
                {
                    double oldHeight;
                    double.TryParse(currentSymbolization.Symbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oldHeight);

                    double oldWidth;
                    double.TryParse(currentSymbolization.Symbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oldWidth);

                    if (oldHeight != 0.0)
                    {
                        double newWidth = (newHeight * oldWidth) / oldHeight;
                        currentSymbolization.Symbol.SizeX = newWidth.ToString(NumberFormatInfo.InvariantInfo);
                        widthComboBox.Value = currentSymbolization.Symbol.SizeX;
                    }

                }

                // SizeY is written after scaling because the ratio needs the old height.
                currentSymbolization.Symbol.SizeY = heightComboBox.Value;
                heightIsConstant = newHeightIsConstant;
                aspectCheckBox.Enabled = heightIsConstant && widthIsConstant;
            }
        }

        /// <summary>
        /// Runs whether or not reactToChanges is set, so loads done by the setter also write this
        /// value.
        /// </summary>
        private void aspectCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            currentSymbolization.Symbol.MaintainAspect = aspectCheckBox.Checked;
        }

        private void rotationComboBox_RotationChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                currentSymbolization.Symbol.Rotation = rotationComboBox.Rotation;
            }
        }

        #endregion

        #region Supporting Methods

        private void ChangeUIToBlock()
        {
        }


        private void ChangeUIToMark()
        {
        }

        /// <summary>
        /// Replaces currentSymbolization.Symbol with a new symbol of newType and carries over its
        /// colors and shared properties. Callers then set the fields that depend on the type.
        /// </summary>
        private void ChangeSymbolType(SymbolType newType)
        {
            // The clone keeps the old values readable after the Symbol reference is replaced
            // below.
            Symbol oldSymbol = currentSymbolization.Symbol.Clone() as Symbol;

            string fillColor = "";
            string edgeColor = "";

            // Uses the symbolType still in force for the old symbol; the second switch updates it.
            switch (symbolType)
            {
                case SymbolType.Block:
                    fillColor = (oldSymbol as BlockSymbol).LayerColor;
                    edgeColor = (oldSymbol as BlockSymbol).BlockColor;
                    break;
                case SymbolType.Mark:
                    fillColor = (oldSymbol as MarkSymbol).Fill.ForegroundColor;
                    edgeColor = (oldSymbol as MarkSymbol).Edge.Color;
                    break;
                case SymbolType.W2D:
                    fillColor = (oldSymbol as W2DSymbolX).FillColor;
                    edgeColor = (oldSymbol as W2DSymbolX).LineColor;
                    break;
                default:
                    break;
            }

            // Empty colors, including those left by a Null type, are replaced with this fixed
            // string before they are copied to the new symbol.
            if (fillColor == "")
            {
                fillColor = "00000000";
            }

            if (edgeColor == "")
            {
                edgeColor = "00000000";
            }

            switch (newType)
            {
                case SymbolType.Block:
                    currentSymbolization.Symbol = new BlockSymbol();
                    (currentSymbolization.Symbol as BlockSymbol).BlockColor = edgeColor;
                    (currentSymbolization.Symbol as BlockSymbol).BlockName = "";
                    (currentSymbolization.Symbol as BlockSymbol).DrawingName = "";
                    (currentSymbolization.Symbol as BlockSymbol).LayerColor = fillColor;
                    symbolType = SymbolType.Block;
                    break;
                case SymbolType.Mark:
                    MarkSymbol ms = new MarkSymbol();
                    // A placeholder shape; symbolButton_Click sets the picked shape right after
                    // this call.
                    ms.Shape = Shape.Square;
                    currentSymbolization.Symbol = ms;

                    // Reuses the stroke saved when a mark was loaded, so its other stroke settings
                    // return; only the color is taken from the old symbol.
                    if (this.oldStroke == null)
                    {
                        (currentSymbolization.Symbol as MarkSymbol).Edge = new Stroke();
                    }
                    else
                    {
                        (currentSymbolization.Symbol as MarkSymbol).Edge = oldStroke.Clone() as Stroke;
                    }
                    (currentSymbolization.Symbol as MarkSymbol).Edge.Color = edgeColor;

                    if (this.oldFill == null)
                    {
                        (currentSymbolization.Symbol as MarkSymbol).Fill = new Fill();
                    }
                    else
                    {
                        (currentSymbolization.Symbol as MarkSymbol).Fill = oldFill.Clone() as Fill;
                    }
                    (currentSymbolization.Symbol as MarkSymbol).Fill.ForegroundColor = fillColor;
                    symbolType = SymbolType.Mark;
                    break;
                case SymbolType.W2D:
                    currentSymbolization.Symbol = new W2DSymbolX();

                    (currentSymbolization.Symbol as W2DSymbolX).FillColor = fillColor;
                    (currentSymbolization.Symbol as W2DSymbolX).LineColor = edgeColor;
                    symbolType = SymbolType.W2D;
                    break;
                default:
                    break;
            }

            // Copies the properties common to all symbol types, so a switch keeps position,
            // aspect, rotation, size and units.
            currentSymbolization.Symbol.InsertionPointX = oldSymbol.InsertionPointX;
            currentSymbolization.Symbol.InsertionPointY = oldSymbol.InsertionPointY;
            currentSymbolization.Symbol.MaintainAspect = oldSymbol.MaintainAspect;
            currentSymbolization.Symbol.Rotation = oldSymbol.Rotation;
            currentSymbolization.Symbol.SizeContext = oldSymbol.SizeContext;
            currentSymbolization.Symbol.SizeX = oldSymbol.SizeX;
            currentSymbolization.Symbol.SizeY = oldSymbol.SizeY;
            currentSymbolization.Symbol.Unit = oldSymbol.Unit;
        }
        #endregion
    }
}
