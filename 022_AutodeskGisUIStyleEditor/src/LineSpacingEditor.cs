/*
 * Drop-down toolbar button for line spacing that offers six preset multipliers plus a text box for
 * a custom value, and exposes the result as a locale-independent number string through Value. The
 * lineSpacing field names the checked preset; when it is null, the text box is the source of the
 * value. Clicking a preset clears the text box, focusing the text box clears the preset, and
 * leaving the text box rejects unparsable text before raising ValueChanged. The Value setter maps
 * exact preset numbers onto their items and puts any other number in the text box, without raising
 * ValueChanged.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.Map.HiPPI;
using System.Drawing;

namespace Autodesk.Gis.UI.StyleEditor
{
    public partial class LineSpacingEditor : ToolStripDropDownButton, ValueEditor
    {
        /// <summary>
        /// Checked preset item, or null when the text box supplies the value.
        /// </summary>
        ToolStripMenuItem lineSpacing;

        public LineSpacingEditor()
        {
            InitializeComponent();
            toolStripTextBox.GotFocus += new EventHandler(toolStripTextBox_GotFocus);
            toolStripTextBox.LostFocus += new EventHandler(toolStripTextBox_LostFocus);

            // Preset captions from resources are parsed as locale-independent numbers and
            // rewritten in locale-specific form, which matches the LocaleSpecificStringToDouble
            // parse in the Value getter.
            spacing1_0.Text = spacing1_0.Text.LocaleIndependentStringToDouble().DoubleToLocaleSpecificString();
            spacing1_15.Text = spacing1_15.Text.LocaleIndependentStringToDouble().DoubleToLocaleSpecificString();
            spacing1_5.Text = spacing1_5.Text.LocaleIndependentStringToDouble().DoubleToLocaleSpecificString();
            spacing2_0.Text = spacing2_0.Text.LocaleIndependentStringToDouble().DoubleToLocaleSpecificString();
            spacing2_5.Text = spacing2_5.Text.LocaleIndependentStringToDouble().DoubleToLocaleSpecificString();
            spacing3_0.Text = spacing3_0.Text.LocaleIndependentStringToDouble().DoubleToLocaleSpecificString();
            // Fixed sizes scaled by the HiDpi factor replace auto-sizing; at a factor of 2 the
            // menu is 200 by 318 and the text box 120 by 42.
            toolStripDropDownMenu.AutoSize = false;
            this.toolStripDropDownMenu.Size = new Size((int)(100 * HiDpi.GetDpiScalingValue()), (int)(159 * HiDpi.GetDpiScalingValue()));
            this.spacing1_0.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.spacing1_15.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.spacing1_5.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.spacing2_0.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.spacing2_5.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.spacing3_0.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.toolStripTextBox.Size = new Size((int)(60 * HiDpi.GetDpiScalingValue()), (int)(21 * HiDpi.GetDpiScalingValue()));
        }

        private void LineSpacingEditor_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (lineSpacing != null)
                lineSpacing.Checked = false;
            // Clicking the text box item gives null here because it is not a ToolStripMenuItem, so
            // the handler returns without raising ValueChanged; the old preset has already been
            // unchecked.
            lineSpacing = e.ClickedItem as ToolStripMenuItem;
            if (lineSpacing == null)
                return;
            lineSpacing.Checked = true;
            // The text box is emptied so that a stale custom value is not shown next to the
            // checked preset.
            toolStripTextBox.Text = "";

            if (ValueChanged != null)
                ValueChanged(this);
        }

        /// <summary>
        /// Text box contents at the moment it gained focus, restored on leaving if the new text
        /// does not parse.
        /// </summary>
        string previousText = "";

        void toolStripTextBox_GotFocus(object sender, EventArgs e)
        {
            if (lineSpacing != null)
            {
                lineSpacing.Checked = false;
                lineSpacing = null;
            }

            previousText = toolStripTextBox.Text;
        }

        void toolStripTextBox_LostFocus(object sender, EventArgs e)
        {
            var newVal = toolStripTextBox.Text.LocaleSpecificStringToDouble();
            if (double.IsNaN(newVal))
                toolStripTextBox.Text = previousText;

            // ValueChanged fires only when no preset is checked, which is the usual case because
            // gaining focus cleared the preset; it fires even if the text did not change.
            if (lineSpacing == null)
            {
                if (ValueChanged != null)
                    ValueChanged(this);
            }
        }

        #region ValueEditor Members

        public event ValueChangedDelegate ValueChanged;

        public LengthUnit Unit { set { } }

        public string Value
        {
            get
            {
                // Reads whichever source is active, parses it with the current locale and returns
                // it in locale-independent form, so a checked 1.5 preset yields the invariant
                // string for 1.5.
                var selectedText = (lineSpacing == null) ? toolStripTextBox.Text : lineSpacing.Text;
                var lineSpace = selectedText.LocaleSpecificStringToDouble();
                return lineSpace.DoubleToLocaleIndependentString();
            }

            set
            {
                if (lineSpacing != null)
                    lineSpacing.Checked = false;

                if (value == "")
                {
                    lineSpacing = null;
                    toolStripTextBox.Text = "";
                }
                else
                {
                    var val = value.LocaleIndependentStringToDouble();
                    lineSpacing = null;
                    // Uses exact double comparison: a string such as 1.15 parses to the same
                    // double as the literal and checks the matching preset, while 1.150001 goes to
                    // the text box instead.
                    if (val == 1.0)
                        lineSpacing = spacing1_0;
                    else if (val == 1.15)
                        lineSpacing = spacing1_15;
                    else if (val == 1.5)
                        lineSpacing = spacing1_5;
                    else if (val == 2.0)
                        lineSpacing = spacing2_0;
                    else if (val == 2.5)
                        lineSpacing = spacing2_5;
                    else if (val == 3.0)
                        lineSpacing = spacing3_0;
                    else if (!double.IsNaN(val))
                    {
                        toolStripTextBox.Text = val.DoubleToLocaleSpecificString();
                    }

                    if (lineSpacing != null)
                        lineSpacing.Checked = true;
                }
            }
        }

        #endregion
    }
}
