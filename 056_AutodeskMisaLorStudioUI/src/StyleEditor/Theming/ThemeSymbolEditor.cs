/*
 * Keeps a pair of theme symbols, the first and the last, in step with a panel of controls for
 * width, height, rotation, size context, units, aspect flag and reference point. Callers set Layer
 * and then call SetSymbols; every handler reads firstSymbol and lastSymbol, so they must be set
 * before the user edits anything. The reactToChanges flag is shared by all handlers: code that
 * writes control values itself clears it, so the change events it raises don't write back into the
 * symbols. A size or rotation that is not a constant is copied to both symbols, and the matching
 * "last" box is disabled. A unit change converts all four sizes through meters. The wait cursor
 * set while the reference point dialog is open is put back on the next Application.Idle.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.Utility;
using System.Globalization;

#endregion Using directives

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// Symbol editor control used when creating themes
    /// </summary>
    [ToolboxItem(false)]
    public class ThemeSymbolEditor : UserControl
    {
        /// <summary>
        /// Child controls created in InitializeComponent. SetSymbols fills the plain-named width,
        /// height and rotation boxes from firstSymbol and the Last-prefixed ones from lastSymbol,
        /// and the handlers below use that pairing to pick which symbol to update.
        /// </summary>
        private System.Windows.Forms.Label labelRotation;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList20x12;
        private System.Windows.Forms.Label labelSizeTo;
        private System.Windows.Forms.Label labelSizeFrom;
        private RotationComboBox comboBoxRotation;
        private RotationComboBox comboBoxLastRotation;
        private System.Windows.Forms.Label labelRotationArrow;
        private System.Windows.Forms.Label labelContext;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.Label labelHeight;
        private UnitComboBox comboBoxUnits;
        private SizeComboBox comboBoxWidth;
        private SizeComboBox comboBoxLastWidth;
        private SizeComboBox comboBoxHeight;
        private SizeComboBox comboBoxLastHeight;
        private System.Windows.Forms.Label labelHeightArrow;
        private System.Windows.Forms.Label labelWidthArrow;
        private System.Windows.Forms.CheckBox checkBoxAspect;
        private System.Windows.Forms.ComboBox comboBoxContext;
        private System.Windows.Forms.Button buttonEditReferencePoint;
        private System.Windows.Forms.TextBox textBoxY;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.TextBox textBoxX;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.Label labelReferencePoint;
        private System.Windows.Forms.Label labelRotationTo;
        private System.Windows.Forms.Label labelRotationFrom;

        /// <summary>
        /// Indicates whether user changes should be handled or ignored.
        /// </summary>
        bool reactToChanges = true;

        /// <summary>
        /// Indicates whether the wait cursor has been set and must be restored.
        /// </summary>
        bool waitCursorSet;

        /// <summary>
        /// The layer being edited.
        /// </summary>
        VectorLayerDefinition layer;

        /// <summary>
        /// The first symbol being edited.
        /// </summary>
        Symbol firstSymbol;

        /// <summary>
        /// The last symbol being edited.
        /// </summary>
        Symbol lastSymbol;

        /// <summary>
        /// Editor for the reference point
        /// </summary>
        InsertionPointEditor insertionPointEditor;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ThemeSymbolEditor()
        {
            // Must run first, because it creates comboBoxContext, which the next lines fill.
            this.InitializeComponent();

            // Registers display text for the two SizeContext values, so the GetDisplayValue calls
            // below return these localized strings.
            EnumLocalizer.SetDisplayValue(Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            EnumLocalizer.SetDisplayValue(Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

            // Item order is part of the contract: index 0 means map units and index 1 means device
            // units. SetSymbols and contextComboBox_SelectedIndexChanged both rely on this
            // mapping.
            this.comboBoxContext.Items.AddRange(new object[] { EnumLocalizer.GetDisplayValue(Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.MapUnits),
                                                               EnumLocalizer.GetDisplayValue(Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits) });

            // This subscription is to a static event and keeps the control reachable until it is
            // removed in Dispose.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// Idle is removed only on a disposing call. A new delegate instance works for the removal
        /// because delegates compare equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.Idle -= new EventHandler(Application_Idle);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layer definition of the layer being edited.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            // Write-only property that hands the layer to all six size and rotation boxes. The
            // units and context boxes don't receive it.
            set
            {
                this.layer = value;
                this.comboBoxWidth.Layer = this.layer;
                this.comboBoxLastWidth.Layer = this.layer;
                this.comboBoxHeight.Layer = this.layer;
                this.comboBoxLastHeight.Layer = this.layer;
                this.comboBoxRotation.Layer = this.layer;
                this.comboBoxLastRotation.Layer = this.layer;
                return;
            }
        }

        /// <summary>
        /// Sets the symbols in the editor.
        /// </summary>
        /// <param name="firstSymbol">First symbol.</param>
        /// <param name="lastSymbol">Last symbol.</param>
        public void SetSymbols(Symbol firstSymbol, Symbol lastSymbol)
        {
            // Turned off while the controls are filled, so the change events raised by these
            // assignments don't write back into the symbols or trigger unit conversion.
            this.reactToChanges = false;

            this.firstSymbol = firstSymbol;
            this.lastSymbol = lastSymbol;

            // Both symbols are dereferenced here, so neither may be null.
            this.comboBoxWidth.Value = this.firstSymbol.SizeX;
            this.comboBoxHeight.Value = this.firstSymbol.SizeY;
            this.comboBoxRotation.Rotation = this.firstSymbol.Rotation;

            this.comboBoxLastWidth.Value = this.lastSymbol.SizeX;
            this.comboBoxLastHeight.Value = this.lastSymbol.SizeY;
            this.comboBoxLastRotation.Rotation = this.lastSymbol.Rotation;

            // For a font symbol only the width controls and the aspect box are disabled. Height
            // stays editable, and heightComboBox_ValueChanged copies the height into the width for
            // font symbols.
            bool widthHeightEnabled = this.firstSymbol != null && !(this.firstSymbol is FontSymbol);
            this.labelWidth.Enabled = widthHeightEnabled;
            this.comboBoxWidth.Enabled = widthHeightEnabled;
            this.labelWidthArrow.Enabled = widthHeightEnabled;
            this.comboBoxLastWidth.Enabled = widthHeightEnabled;
            this.checkBoxAspect.Enabled = widthHeightEnabled;

            // MapUnits selects index 0. Any other context selects index 1.
            this.comboBoxContext.SelectedIndex = (this.firstSymbol.SizeContext == Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.MapUnits) ? 0 : 1;
            this.comboBoxUnits.SelectedItem = this.firstSymbol.Unit;
            this.checkBoxAspect.Checked = this.firstSymbol.MaintainAspect;

            double value;
            // Insertion points are stored as invariant-culture strings and shown in the current
            // culture. For example, "0.5" shows as "0,5" under a comma-decimal culture. If parsing
            // fails, value is 0 and the box shows "0".
            double.TryParse(this.firstSymbol.InsertionPointX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
            this.textBoxX.Text = value.ToString(NumberFormatInfo.CurrentInfo);

            double.TryParse(this.firstSymbol.InsertionPointY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
            this.textBoxY.Text = value.ToString(NumberFormatInfo.CurrentInfo);

            // Turned back on only after every control is filled.
            this.reactToChanges = true;

            return;
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeSymbolEditor));
            this.labelRotation = new System.Windows.Forms.Label();
            this.labelContext = new System.Windows.Forms.Label();
            this.imageList20x12 = new System.Windows.Forms.ImageList(this.components);
            this.labelSizeTo = new System.Windows.Forms.Label();
            this.labelSizeFrom = new System.Windows.Forms.Label();
            this.labelRotationArrow = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.labelWidth = new System.Windows.Forms.Label();
            this.labelHeight = new System.Windows.Forms.Label();
            this.labelHeightArrow = new System.Windows.Forms.Label();
            this.labelWidthArrow = new System.Windows.Forms.Label();
            this.checkBoxAspect = new System.Windows.Forms.CheckBox();
            this.comboBoxContext = new System.Windows.Forms.ComboBox();
            this.buttonEditReferencePoint = new System.Windows.Forms.Button();
            this.textBoxY = new System.Windows.Forms.TextBox();
            this.labelY = new System.Windows.Forms.Label();
            this.textBoxX = new System.Windows.Forms.TextBox();
            this.labelX = new System.Windows.Forms.Label();
            this.labelReferencePoint = new System.Windows.Forms.Label();
            this.labelRotationTo = new System.Windows.Forms.Label();
            this.labelRotationFrom = new System.Windows.Forms.Label();
            this.comboBoxRotation = new RotationComboBox();
            this.comboBoxLastRotation = new RotationComboBox();
            this.comboBoxUnits = new UnitComboBox();
            this.comboBoxWidth = new SizeComboBox();
            this.comboBoxLastWidth = new SizeComboBox();
            this.comboBoxHeight = new SizeComboBox();
            this.comboBoxLastHeight = new SizeComboBox();
            this.SuspendLayout();
            // 
            // labelRotation
            // 
            resources.ApplyResources(this.labelRotation, "labelRotation");
            this.labelRotation.Name = "labelRotation";
            // 
            // labelContext
            // 
            resources.ApplyResources(this.labelContext, "labelContext");
            this.labelContext.Name = "labelContext";
            // 
            // imageList20x12
            // 
            this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
            this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20x12.Images.SetKeyName(0, "arrowrTheme.gif");
            // 
            // labelSizeTo
            // 
            resources.ApplyResources(this.labelSizeTo, "labelSizeTo");
            this.labelSizeTo.Name = "labelSizeTo";
            // 
            // labelSizeFrom
            // 
            resources.ApplyResources(this.labelSizeFrom, "labelSizeFrom");
            this.labelSizeFrom.Name = "labelSizeFrom";
            // 
            // labelRotationArrow
            // 
            resources.ApplyResources(this.labelRotationArrow, "labelRotationArrow");
            this.labelRotationArrow.ImageList = this.imageList20x12;
            this.labelRotationArrow.Name = "labelRotationArrow";
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.Name = "labelUnits";
            // 
            // labelWidth
            // 
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            // 
            // labelHeight
            // 
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Name = "labelHeight";
            // 
            // labelHeightArrow
            // 
            resources.ApplyResources(this.labelHeightArrow, "labelHeightArrow");
            this.labelHeightArrow.ImageList = this.imageList20x12;
            this.labelHeightArrow.Name = "labelHeightArrow";
            // 
            // labelWidthArrow
            // 
            resources.ApplyResources(this.labelWidthArrow, "labelWidthArrow");
            this.labelWidthArrow.ImageList = this.imageList20x12;
            this.labelWidthArrow.Name = "labelWidthArrow";
            // 
            // checkBoxAspect
            // 
            resources.ApplyResources(this.checkBoxAspect, "checkBoxAspect");
            this.checkBoxAspect.Name = "checkBoxAspect";
            this.checkBoxAspect.CheckedChanged += new System.EventHandler(this.aspectCheckBox_CheckedChanged);
            // 
            // comboBoxContext
            // 
            resources.ApplyResources(this.comboBoxContext, "comboBoxContext");
            this.comboBoxContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContext.Name = "comboBoxContext";
            this.comboBoxContext.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);
            // 
            // buttonEditReferencePoint
            // 
            resources.ApplyResources(this.buttonEditReferencePoint, "buttonEditReferencePoint");
            this.buttonEditReferencePoint.Name = "buttonEditReferencePoint";
            this.buttonEditReferencePoint.UseVisualStyleBackColor = true;
            this.buttonEditReferencePoint.Click += new System.EventHandler(this.buttonEditReferencePoint_Click);
            // 
            // textBoxY
            // 
            resources.ApplyResources(this.textBoxY, "textBoxY");
            this.textBoxY.Name = "textBoxY";
            // 
            // labelY
            // 
            resources.ApplyResources(this.labelY, "labelY");
            this.labelY.Name = "labelY";
            // 
            // textBoxX
            // 
            resources.ApplyResources(this.textBoxX, "textBoxX");
            this.textBoxX.Name = "textBoxX";
            // 
            // labelX
            // 
            resources.ApplyResources(this.labelX, "labelX");
            this.labelX.Name = "labelX";
            // 
            // labelReferencePoint
            // 
            resources.ApplyResources(this.labelReferencePoint, "labelReferencePoint");
            this.labelReferencePoint.Name = "labelReferencePoint";
            // 
            // labelRotationTo
            // 
            resources.ApplyResources(this.labelRotationTo, "labelRotationTo");
            this.labelRotationTo.Name = "labelRotationTo";
            // 
            // labelRotationFrom
            // 
            resources.ApplyResources(this.labelRotationFrom, "labelRotationFrom");
            this.labelRotationFrom.Name = "labelRotationFrom";
            // 
            // comboBoxRotation
            // 
            resources.ApplyResources(this.comboBoxRotation, "comboBoxRotation");
            this.comboBoxRotation.Name = "comboBoxRotation";
            this.comboBoxRotation.Rotation = "";
            this.comboBoxRotation.Tooltip = "";
            this.comboBoxRotation.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // comboBoxLastRotation
            // 
            resources.ApplyResources(this.comboBoxLastRotation, "comboBoxLastRotation");
            this.comboBoxLastRotation.Name = "comboBoxLastRotation";
            this.comboBoxLastRotation.Rotation = "";
            this.comboBoxLastRotation.Tooltip = "";
            this.comboBoxLastRotation.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // comboBoxUnits
            // 
            resources.ApplyResources(this.comboBoxUnits, "comboBoxUnits");
            ((System.Windows.Forms.Control)this.comboBoxUnits).Name = "comboBoxUnits";
            this.comboBoxUnits.SelectedItem = LengthUnit.Meters;
            this.comboBoxUnits.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.comboBoxUnits.Tooltip = "";
            this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);
            // 
            // comboBoxWidth
            // 
            resources.ApplyResources(this.comboBoxWidth, "comboBoxWidth");
            this.comboBoxWidth.Name = "comboBoxWidth";
            this.comboBoxWidth.ShowPoints = false;
            this.comboBoxWidth.Tooltip = "";
            this.comboBoxWidth.Value = "";
            this.comboBoxWidth.ValueChanged += new System.EventHandler(this.widthComboBox_ValueChanged);
            // 
            // comboBoxLastWidth
            // 
            resources.ApplyResources(this.comboBoxLastWidth, "comboBoxLastWidth");
            this.comboBoxLastWidth.Name = "comboBoxLastWidth";
            this.comboBoxLastWidth.ShowPoints = false;
            this.comboBoxLastWidth.Tooltip = "";
            this.comboBoxLastWidth.Value = "";
            this.comboBoxLastWidth.ValueChanged += new System.EventHandler(this.widthComboBox_ValueChanged);
            // 
            // comboBoxHeight
            // 
            resources.ApplyResources(this.comboBoxHeight, "comboBoxHeight");
            this.comboBoxHeight.Name = "comboBoxHeight";
            this.comboBoxHeight.ShowPoints = false;
            this.comboBoxHeight.Tooltip = "";
            this.comboBoxHeight.Value = "";
            this.comboBoxHeight.ValueChanged += new System.EventHandler(this.heightComboBox_ValueChanged);
            // 
            // comboBoxLastHeight
            // 
            resources.ApplyResources(this.comboBoxLastHeight, "comboBoxLastHeight");
            this.comboBoxLastHeight.Name = "comboBoxLastHeight";
            this.comboBoxLastHeight.ShowPoints = false;
            this.comboBoxLastHeight.Tooltip = "";
            this.comboBoxLastHeight.Value = "";
            this.comboBoxLastHeight.ValueChanged += new System.EventHandler(this.heightComboBox_ValueChanged);
            // 
            // ThemeSymbolEditor
            // 
            this.Controls.Add(this.labelRotationTo);
            this.Controls.Add(this.labelRotationFrom);
            this.Controls.Add(this.buttonEditReferencePoint);
            this.Controls.Add(this.textBoxY);
            this.Controls.Add(this.labelY);
            this.Controls.Add(this.textBoxX);
            this.Controls.Add(this.labelX);
            this.Controls.Add(this.labelReferencePoint);
            this.Controls.Add(this.comboBoxContext);
            this.Controls.Add(this.checkBoxAspect);
            this.Controls.Add(this.labelWidthArrow);
            this.Controls.Add(this.labelHeightArrow);
            this.Controls.Add(this.comboBoxLastHeight);
            this.Controls.Add(this.comboBoxHeight);
            this.Controls.Add(this.comboBoxLastWidth);
            this.Controls.Add(this.comboBoxWidth);
            this.Controls.Add(this.comboBoxUnits);
            this.Controls.Add(this.labelHeight);
            this.Controls.Add(this.labelWidth);
            this.Controls.Add(this.labelUnits);
            this.Controls.Add(this.labelRotationArrow);
            this.Controls.Add(this.comboBoxLastRotation);
            this.Controls.Add(this.comboBoxRotation);
            this.Controls.Add(this.labelSizeTo);
            this.Controls.Add(this.labelSizeFrom);
            this.Controls.Add(this.labelRotation);
            this.Controls.Add(this.labelContext);
            this.Name = "ThemeSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// When the sizing context is changed, update all symbols.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void contextComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the events raised while SetSymbols or another handler writes to the
            // controls.
            if (this.reactToChanges)
            {
                // Reverses the index mapping used in SetSymbols: index 0 means map units, anything
                // else means device units.
                SizeContext context = (this.comboBoxContext.SelectedIndex == 0) ? SizeContext.MapUnits : SizeContext.DeviceUnits;
                // Only a real change is applied. Both symbols always get the same context, and the
                // units box is told the new context as well.
                if (this.firstSymbol.SizeContext != context)
                {
                    this.firstSymbol.SizeContext = context;
                    this.lastSymbol.SizeContext = context;
                    this.comboBoxUnits.SizeContext = context;
                }
            }
            return;
        }

        /// <summary>
        /// Handles when the units are changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void unitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while the controls are being filled programmatically.
            if (this.reactToChanges)
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit unit = this.comboBoxUnits.SelectedItem;
                // Compared with firstSymbol's unit, which still holds the old unit until the end
                // of this block.
                if (unit != this.firstSymbol.Unit)
                {
                    // Turned off so that setting the four size boxes below doesn't re-enter the
                    // width and height handlers, which would copy values between symbols or
                    // rescale by aspect.
                    this.reactToChanges = false;

                    // The size boxes are switched to their point display only when the new unit is
                    // points.
                    this.comboBoxWidth.ShowPoints = (unit == LengthUnit.Points);
                    this.comboBoxLastWidth.ShowPoints = (unit == LengthUnit.Points);
                    this.comboBoxHeight.ShowPoints = (unit == LengthUnit.Points);
                    this.comboBoxLastHeight.ShowPoints = (unit == LengthUnit.Points);

                    double value;
                    // Each size is converted as old unit to meters to new unit. A size that
                    // doesn't parse as an invariant number, such as an expression, fails TryParse
                    // and is left as it is.
                    if (double.TryParse(this.firstSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        value = LengthConversion.UnitToMeters(this.firstSymbol.Unit, value);
                        value = LengthConversion.MetersToUnit(unit, value);
                        this.firstSymbol.SizeX = value.ToString(NumberFormatInfo.InvariantInfo);
                        this.comboBoxWidth.Value = this.firstSymbol.SizeX;
                    }

                    // The last symbol is converted from its own Unit. This block keeps that unit
                    // equal to the first symbol's.
                    if (double.TryParse(this.lastSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        value = LengthConversion.UnitToMeters(this.lastSymbol.Unit, value);
                        value = LengthConversion.MetersToUnit(unit, value);
                        this.lastSymbol.SizeX = value.ToString(NumberFormatInfo.InvariantInfo);
                        this.comboBoxLastWidth.Value = this.lastSymbol.SizeX;
                    }

                    if (double.TryParse(this.firstSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        value = LengthConversion.UnitToMeters(this.firstSymbol.Unit, value);
                        value = LengthConversion.MetersToUnit(unit, value);
                        this.firstSymbol.SizeY = value.ToString(NumberFormatInfo.InvariantInfo);
                        this.comboBoxHeight.Value = this.firstSymbol.SizeY;
                    }

                    if (double.TryParse(this.lastSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        value = LengthConversion.UnitToMeters(this.lastSymbol.Unit, value);
                        value = LengthConversion.MetersToUnit(unit, value);
                        this.lastSymbol.SizeY = value.ToString(NumberFormatInfo.InvariantInfo);
                        this.comboBoxLastHeight.Value = this.lastSymbol.SizeY;
                    }

                    // Turned back on before the units are stored. Those assignments go to the
                    // symbols, not to controls, so they raise no handler here.
                    this.reactToChanges = true;

                    // Must come after the conversions, because those read each symbol's old Unit
                    // as the source unit.
                    this.firstSymbol.Unit = unit;
                    this.lastSymbol.Unit = unit;
                }
            }
            return;
        }

        /// <summary>
        /// Handles changes on the width.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void widthComboBox_ValueChanged(object sender, EventArgs e)
        {
            // Runs for both width boxes; the sender decides which symbol is written.
            if (this.reactToChanges)
            {
                SizeComboBox modified = sender as SizeComboBox;
                // The first width box maps to firstSymbol and the last width box to lastSymbol.
                // The local name shadows the field.
                Symbol firstSymbol = (object.ReferenceEquals(modified, this.comboBoxWidth)) ? this.firstSymbol : this.lastSymbol;

                double value;
                // The old width is parsed before it is overwritten, because it is the divisor for
                // the aspect scaling below.
                bool modifiedIsDouble = double.TryParse(firstSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
                firstSymbol.SizeX = modified.Value;

                // Equivalent to "old width not numeric, or new value not constant". In that case
                // both symbols get the same value. For example, replacing "5" with a non-constant
                // value in either box puts that value in both symbols and both boxes.
                if ((modifiedIsDouble && !modified.ValueIsConstant) || !modifiedIsDouble)
                {
                    SizeComboBox other = (object.ReferenceEquals(modified, this.comboBoxWidth)) ? this.comboBoxLastWidth : this.comboBoxWidth;
                    // Picks the symbol that belongs to the other box, the one not just edited.
                    Symbol secondSymbol = (object.ReferenceEquals(other, this.comboBoxWidth)) ? this.firstSymbol : this.lastSymbol;

                    secondSymbol.SizeX = modified.Value;
                    // Keeps the write to the other box from re-entering this handler and copying
                    // the value back.
                    this.reactToChanges = false;
                    other.Value = modified.Value;
                    this.reactToChanges = true;
                }
                else if (firstSymbol.MaintainAspect && value != 0)
                {
                    double heightValue;
                    double.TryParse(firstSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out heightValue);
                    double newValue;
                    double.TryParse(firstSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out newValue);
                    // Height scales by the ratio of new width to old width. For example, width 10
                    // changed to 15 with height 4 gives a height of 4 * 15 / 10 = 6.
                    double newHeightValue = (heightValue * newValue) / value;
                    firstSymbol.SizeY = newHeightValue.ToString(NumberFormatInfo.InvariantInfo);
                    SizeComboBox heightCombo = (object.ReferenceEquals(modified, this.comboBoxWidth)) ? this.comboBoxHeight : this.comboBoxLastHeight;
                    heightCombo.Value = firstSymbol.SizeY;
                }

                // The last width box is enabled only when the value just entered is constant,
                // whichever of the two boxes raised the event.
                this.comboBoxLastWidth.Enabled = modified.ValueIsConstant;
            }
            return;
        }

        /// <summary>
        /// Handles changes on the height.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void heightComboBox_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors widthComboBox_ValueChanged for height, with an extra case for font symbols.
            if (this.reactToChanges)
            {
                SizeComboBox modified = sender as SizeComboBox;
                Symbol firstSymbol = (object.ReferenceEquals(modified, this.comboBoxHeight)) ? this.firstSymbol : this.lastSymbol;

                double value;
                // The old height is parsed before being overwritten; it is the divisor for the
                // width scaling.
                bool modifiedIsDouble = double.TryParse(firstSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
                firstSymbol.SizeY = modified.Value;

                // A non-numeric old height or a non-constant new value is copied to both symbols
                // and both height boxes.
                if ((modifiedIsDouble && !modified.ValueIsConstant) || !modifiedIsDouble)
                {
                    SizeComboBox other = (object.ReferenceEquals(modified, this.comboBoxHeight)) ? this.comboBoxLastHeight : this.comboBoxHeight;
                    Symbol secondSymbol = (object.ReferenceEquals(other, this.comboBoxHeight)) ? this.firstSymbol : this.lastSymbol;

                    secondSymbol.SizeY = modified.Value;
                    // Keeps the write to the other height box from re-entering this handler.
                    this.reactToChanges = false;
                    other.Value = modified.Value;
                    this.reactToChanges = true;
                }
                else if (this.checkBoxAspect.Enabled && this.checkBoxAspect.Checked && value != 0)
                {
                    double widthValue;
                    double.TryParse(firstSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out widthValue);
                    double newValue;
                    double.TryParse(firstSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out newValue);
                    // Width scales by new height over old height. For example, height 4 changed to
                    // 8 with width 3 gives a width of 3 * 8 / 4 = 6.
                    double newWidthValue = (widthValue * newValue) / value;
                    firstSymbol.SizeX = newWidthValue.ToString(NumberFormatInfo.InvariantInfo);
                    SizeComboBox widthCombo = (object.ReferenceEquals(modified, this.comboBoxHeight)) ? this.comboBoxWidth : this.comboBoxLastWidth;
                    widthCombo.Value = firstSymbol.SizeX;
                }
                else if (firstSymbol is FontSymbol)
                {
                    firstSymbol.SizeX = modified.Value;
                }

                // The last height box is enabled only for a constant value, whichever height box
                // changed.
                this.comboBoxLastHeight.Enabled = modified.ValueIsConstant;
            }
            return;
        }

        /// <summary>
        /// Handles changes to the aspect.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void aspectCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The aspect flag is always stored on both symbols at once.
            if (this.reactToChanges)
            {
                firstSymbol.MaintainAspect = this.checkBoxAspect.Checked;
                lastSymbol.MaintainAspect = this.checkBoxAspect.Checked;
            }
            return;
        }

        /// <summary>
        /// Handles changes to the rotation.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void rotationComboBox_RotationChanged(object sender, EventArgs e)
        {
            // Same pairing pattern as the size handlers, applied to rotation.
            if (this.reactToChanges)
            {
                RotationComboBox modified = sender as RotationComboBox;
                Autodesk.Gis.ObjectModels.LayerDefinition.Symbol firstSymbol = 
                    (object.ReferenceEquals(modified, this.comboBoxRotation)) ? this.firstSymbol : this.lastSymbol;

                double value;
                bool modifiedIsDouble = double.TryParse(this.firstSymbol.Rotation, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value);
                firstSymbol.Rotation = modified.Rotation;

                // A non-numeric old rotation or a non-constant new rotation is copied to both
                // symbols and both rotation boxes.
                if ((modifiedIsDouble && !modified.RotationIsConstant) || !modifiedIsDouble)
                {
                    RotationComboBox other = (object.ReferenceEquals(modified, this.comboBoxRotation)) ? this.comboBoxLastRotation : this.comboBoxRotation;
                    Autodesk.Gis.ObjectModels.LayerDefinition.Symbol secondSymbol =
                        (object.ReferenceEquals(other, this.comboBoxRotation)) ? this.firstSymbol : this.lastSymbol;

                    secondSymbol.Rotation = modified.Rotation;
                    // Keeps the write to the other rotation box from re-entering this handler.
                    this.reactToChanges = false;
                    other.Rotation = modified.Rotation;
                    this.reactToChanges = true;
                }

                // The last rotation box is enabled only when the rotation just entered is
                // constant.
                this.comboBoxLastRotation.Enabled = modified.RotationIsConstant;
            }
            return;
        }

        /// <summary>
        /// Handles the event when the edit button is pressed.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void buttonEditReferencePoint_Click(object sender, EventArgs e)
        {
            // The flag tells Application_Idle to put the arrow cursor back once the dialog has
            // closed and the message loop goes idle.
            this.TopLevelControl.Cursor = Cursors.WaitCursor;
            this.waitCursorSet = true;

            // The dialog is created on first use and reused on later clicks.
            if (this.insertionPointEditor == null)
            {
                this.insertionPointEditor = new InsertionPointEditor();
            }
            // The dialog is given only the first symbol, but on OK its offsets are written to both
            // symbols, so they always share a reference point.
            this.insertionPointEditor.Symbol = this.firstSymbol;
            if (DialogResult.OK == this.insertionPointEditor.ShowDialog())
            {
                // Offsets are stored in invariant format, matching how SetSymbols parses them.
                this.firstSymbol.InsertionPointX = this.insertionPointEditor.XOffset.ToString(NumberFormatInfo.InvariantInfo);
                this.firstSymbol.InsertionPointY = this.insertionPointEditor.YOffset.ToString(NumberFormatInfo.InvariantInfo);
                this.lastSymbol.InsertionPointX = this.insertionPointEditor.XOffset.ToString(NumberFormatInfo.InvariantInfo);
                this.lastSymbol.InsertionPointY = this.insertionPointEditor.YOffset.ToString(NumberFormatInfo.InvariantInfo);

                this.textBoxX.Text = this.firstSymbol.InsertionPointX.ToString(NumberFormatInfo.CurrentInfo);
                this.textBoxY.Text = this.firstSymbol.InsertionPointY.ToString(NumberFormatInfo.CurrentInfo);
            }
            return;
        }

        /// <summary>
        /// Restores the arrow cursor once the application is idle after the wait cursor was set.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires repeatedly. The flag limits the cursor reset to once after each reference
            // point edit and leaves the cursor alone otherwise.
            if (this.waitCursorSet)
            {
                this.TopLevelControl.Cursor = Cursors.Arrow;
                this.waitCursorSet = false;
            }
            return;
        }
    }
}
