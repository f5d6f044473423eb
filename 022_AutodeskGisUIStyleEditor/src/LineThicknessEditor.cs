/*
 * Lets the user pick a line thickness from a drop-down whose entries are drawn as bars of their
 * on-screen thickness, with one final entry that opens a dialog for a custom weight. Value is
 * exchanged in millimeters, while the field value holds the thickness in the current unit. The
 * getter and setter convert between the two, and Unit converts the stored thickness and rebuilds
 * the list. PopulateCombobox fills presets for the unit and always appends the custom slot last.
 * The ignoreSelect flag stops the selection handler from reacting while the code itself changes
 * the selection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using System.Drawing;
using System.Globalization;


namespace Autodesk.Gis.UI.StyleEditor
{
    internal class LineThicknessEditor : ToolStripComboBox, ValueEditor
    {
        /// <summary>
        /// Preset thicknesses, offered only when the unit is points.
        /// </summary>
        int[] points = new int[10] { 0, 1, 2, 3, 4, 6, 8, 10, 12, 14};
        
        /// <summary>
        /// Horizontal dots per inch of the control's graphics, read once in the constructor and
        /// used to turn thicknesses into pixel heights.
        /// </summary>
        int dpi;
        /// <summary>
        /// Smallest row height: one line of the control's font plus 2 pixels.
        /// </summary>
        int minHeight;

        /// <summary>
        /// Index of the custom entry, which PopulateCombobox always places last.
        /// </summary>
        int indexForCustom;
        /// <summary>
        /// Last selected preset index, restored when the custom dialog is cancelled.
        /// </summary>
        int previousIndex;

        /// <summary>
        /// Thickness in the current unit, as a locale-independent string.
        /// </summary>
        string value = "";
        LengthUnit unit;
        /// <summary>
        /// Set while the code changes the selection itself, so the selection handler does nothing.
        /// </summary>
        bool ignoreSelect;

        private System.ComponentModel.IContainer components = null;
        
        public event ValueChangedDelegate ValueChanged;

        public LineThicknessEditor()
        {
            InitializeComponent();
            this.ComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.ComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(ComboBox_DrawItem);
            this.ComboBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(ComboBox_MeasureItem);

            this.dpi = (int)this.ComboBox.CreateGraphics().DpiX;
            this.minHeight = this.Font.Height + 2;

            // The unit must be set before PopulateCombobox, which picks its presets by unit.
            this.unit = LengthUnit.Millimeters;
            PopulateCombobox();
            this.Value = "0.0";
        }

        public LengthUnit Unit
        {
            set
            {
                if (this.unit != value)
                {
                    // Convert the stored thickness from the old unit to millimeters, the form the
                    // Value setter expects.
                    double length = DataConversion.LocaleIndependentStringToDouble(this.value);
                    length = LengthConversion.UnitToMeters(this.unit, length);
                    length = LengthConversion.MetersToUnit(LengthUnit.Millimeters, length);
                    this.unit = value;
                    PopulateCombobox();
                    // Clearing value makes the setter see a change even if the new string equals
                    // the old one, so it always reselects within the rebuilt list.
                    this.value = "";
                    this.Value = DataConversion.DoubleToLocaleIndependentString(length);
                }
            }
        }

        public string Value
        {
            get
            {
                double theValue = DataConversion.LocaleIndependentStringToDouble(this.value);
                theValue = LengthConversion.UnitToMeters(this.unit, theValue);
                theValue = LengthConversion.MetersToUnit(LengthUnit.Millimeters, theValue);
                return DataConversion.DoubleToLocaleIndependentString(theValue);
            }
            set
            {
                // Incoming millimeters are converted to the current unit; text that yields NaN is
                // ignored.
                double theValue = DataConversion.LocaleIndependentStringToDouble(value);
                if (!Double.IsNaN(theValue))
                {
                    theValue = LengthConversion.UnitToMeters(LengthUnit.Millimeters, theValue);
                    theValue = LengthConversion.MetersToUnit(this.unit, theValue);

                    // Rounding to 8 places lets a converted result such as 3.9999999999 equal the
                    // preset 4 in IndexOf, which compares boxed doubles exactly.
                    theValue = Math.Round(theValue, 8);

                    string valueString = DataConversion.DoubleToLocaleIndependentString(theValue);
                    if (valueString != this.value)
                    {
                        this.value = valueString;

                        // update combobox
                        int index = this.Items.IndexOf(theValue);
                        // A match selects the preset; otherwise the number is written into the
                        // custom slot.
                        if (index > -1)
                        {
                            this.SelectedIndex = index;
                        }
                        else
                        {
                            // Guarded so that selecting the custom slot here does not open the
                            // weight dialog.
                            this.ignoreSelect = true;
                            // The custom slot now holds a string rather than a double; the
                            // measuring and drawing code casts items to double only for the other
                            // indices.
                            this.ComboBox.Items[this.indexForCustom] = valueString;
                            this.SelectedIndex = this.indexForCustom;
                            this.ignoreSelect = false;
                        }
                        // Repaint so the edit area shows the new custom value.
                        this.ComboBox.Refresh();
                        // Remember this selection for the cancel path in the selection handler.
                        this.previousIndex = this.SelectedIndex;
                    }
                }
            }
        }

        private void PopulateCombobox()
        {
            this.Items.Clear();

            indexForCustom = -1;
            if (this.unit == LengthUnit.Points)
            {
                for (int i = 0; i < this.points.Length; i++)
                {
                    this.Items.Add((double)this.points[i]);
                }
            }
            else if (this.unit == LengthUnit.Centimeters )
            {
                for (double i = 0; i <= 0.2; i += 0.02)
                {
                    this.Items.Add(i);
                }
            }
            else if (this.unit == LengthUnit.Millimeters )
            {
                // Millimeter presets are 0, 0.5, ... 5, eleven items, since adding 0.5 is exact in
                // binary.
                for (double i = 0; i <= 5; i += 0.5)
                {
                    this.Items.Add(i);
                }
            }
            else if (this.unit == LengthUnit.Inches)
            {
                for (double i = 0; i <= 0.5; i += 0.05)
                {
                    this.Items.Add(i);
                }
            }
            else if (this.unit == LengthUnit.Meters)
            {
                // For meters, survey feet, feet and miles, zero is the only preset; any other
                // thickness goes to the custom slot.
                this.Items.Add(0.00);
            }
            else if (this.unit == LengthUnit.USSurveyFoot)
            {
                this.Items.Add(0.00);
            }
            else if (this.unit == LengthUnit.Feet)
            {
                this.Items.Add(0.00);
            }
            else if (this.unit == LengthUnit.Miles)
            {
                this.Items.Add(0.00);
            }

            // Read before the next Add, so it equals the index of the item appended below.
            this.indexForCustom = this.Items.Count;

            double value = DataConversion.LocaleIndependentStringToDouble(this.value);
            value = Math.Round(value, 8);
            // The custom slot starts with the current thickness, rounded the same way as in the
            // Value setter.
            this.Items.Add(value);
        }

        private void LineThicknessEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ignoreSelect)
            {
                return;
            }

            if (this.SelectedIndex == this.indexForCustom)
            {
                // The flag stays set through the dialog and any restoring selection below, so the
                // restore does not re-enter this handler.
                this.ignoreSelect = true;

                // give it the current value
                double value = DataConversion.LocaleIndependentStringToDouble(this.value);
                WeightDlg dlg = new WeightDlg(LocalizedStrings.GetString("LineWeightComboBox.LineThicknessText"), value);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's Weight is stored as it is, in the current unit, and
                    // ValueChanged is raised only if the string differs.
                    string val = DataConversion.DoubleToLocaleIndependentString(dlg.Weight);
                    if (this.value != val)
                    {
                        this.value = val;
                        if (ValueChanged != null)
                        {
                            ValueChanged(this);
                        }
                    }
                }
                else
                { // restore the previous value if user cancels
                    this.SelectedIndex = this.previousIndex;
                }
                this.ignoreSelect = false;
            }
            else
            {
                // A preset always raises ValueChanged, even when it equals the stored thickness.
                this.previousIndex = this.SelectedIndex;

                this.value = DataConversion.DoubleToLocaleIndependentString((double)this.SelectedItem);
                if (ValueChanged != null)
                {
                    ValueChanged(this);
                }
            }
        }

        private void ComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index == this.indexForCustom)
            {
                // custom option; doesn't need a bigger item height
                e.ItemHeight = this.minHeight;
            }
            else
            {
                // Row height follows the thickness: the value is converted to centimeters,
                // multiplied by dpi, padded by 2 and kept at least minHeight. Example: 0.5 cm at
                // 96 dpi gives (int)48 + 2 = 50 pixels.
                double unitLength = (double)this.Items[e.Index];
                double metersLength = LengthConversion.UnitToMeters(this.unit, unitLength);
                double pixelLength = LengthConversion.MetersToUnit(LengthUnit.Centimeters, metersLength);
                e.ItemHeight = (int)(pixelLength * dpi) + 2;
                if (e.ItemHeight < this.minHeight)
                {
                    e.ItemHeight = this.minHeight;
                }
            }
        }

        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Nothing is painted in the designer.
            if (!DesignMode)
            {

                SolidBrush brush;
                // Disabled rows use a light background here and, further down, a dark brush for
                // bars and text.
                if ((e.State & DrawItemState.Disabled) != 0)
                {
                    brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
                }
                else
                {
                    brush = new SolidBrush(Color.White);
                }
                e.Graphics.FillRectangle(brush, e.Bounds);
                brush.Dispose();

                if ((e.State & DrawItemState.Selected) != 0)
                {
                    Rectangle rc = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Width - 2, e.Bounds.Height - 2);
                    Pen pen = new Pen(Color.Black, 1.0f);
                    e.Graphics.DrawRectangle(pen, rc);
                    pen.Dispose();
                }

                if (e.Index > (-1))
                {
                    if ((e.State & DrawItemState.Disabled) != 0)
                    {
                        brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
                    }
                    else
                    {
                        brush = new SolidBrush(Color.Black);
                    }

                    if (e.Index == this.indexForCustom)
                    {
                        // custom option; this item has no size... check if its in display state
                        // or list state
                        string txt;
                        if ((e.State & DrawItemState.ComboBoxEdit) == 0)
                        {
                            txt = LocalizedStrings.GetString("LineWeightComboBox.MoreText");
                        }
                        else
                        {
                            double value = DataConversion.LocaleIndependentStringToDouble(this.value);
                            // Zero shows "0" with the localized unit name; other values use a
                            // localized number format followed by the unit's enum name.
                            if (value == 0)
                            {
                                txt = "0 " + LocalizedStrings.GetString("UnitComboBox." + unit.ToString());
                            }
                            else
                            {
                                txt = value.ToString(LocalizedStrings.GetString

("LineWeightComboBox.LineWeightFormat"), System.Globalization.NumberFormatInfo.CurrentInfo) + " " + unit.ToString();
                            }
                        }

                        SizeF siz = e.Graphics.MeasureString(txt, this.Font);
                        // The text is centered both horizontally and vertically in the row.
                        e.Graphics.DrawString(txt, this.Font, brush, e.Bounds.Left + (e.Bounds.Width - (int)siz.Width - 1) / 2, e.Bounds.Top + (e.Bounds.Height - (int)siz.Height) / 2);
                    }
                    else
                    {
                        // Items other than the custom slot are the doubles added by
                        // PopulateCombobox.
                        double value = (double)this.Items[e.Index];
                        string txt = value.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);

                        double metersLength = LengthConversion.UnitToMeters(this.unit, value);
                        double pixelLength = LengthConversion.MetersToUnit(LengthUnit.Centimeters, metersLength);
                        // The bar height uses the same centimeters-times-dpi rule as MeasureItem,
                        // without the 2-pixel padding.
                        double length = pixelLength * this.dpi;
                        int height = (int)length;
                        // A zero thickness is still drawn as a 1-pixel line.
                        if (height == 0)
                        {
                            height = 1;
                        }
                        // The bar is centered vertically and leaves 30 pixels on the right, where
                        // the number is drawn at the row width minus 24.
                        Rectangle rc = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - height) / 2, e.Bounds.Width - 30, height);
                        e.Graphics.FillRectangle(brush, rc);
                        e.Graphics.DrawString(txt, this.Font, brush, e.Bounds.Width - 24, e.Bounds.Top + 1);
                    }

                    brush.Dispose();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DropDownList means a thickness cannot be typed; it is either chosen from the list or
        /// entered through the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineThicknessEditor));
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this, "$this");
            this.SelectedIndexChanged += new System.EventHandler(this.LineThicknessEditor_SelectedIndexChanged);
        }
    }
}
