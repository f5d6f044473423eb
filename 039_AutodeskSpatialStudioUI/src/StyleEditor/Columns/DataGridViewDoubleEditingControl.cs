/*
 * Text-box editor for the double cells. It parses the text on every change and tells the grid
 * whether the cell is dirty, and when the text parses it hands back a normalized string. With
 * EnhancedFormat on, parsing first tries an unsigned integer, in hex with a 0x prefix or else in
 * decimal. It falls back to a culture-aware floating-point parse.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewDoubleEditingControl : TextBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Gets/Set whether this cell show the values in the base 16 (hex)
        /// </summary>
        public bool EnhancedFormat { get; set; }
        public DataGridViewDoubleEditingControl()
            : base()
        {
        }

        public object EditingControlFormattedValue
        {
            get
            {
                double val;
                if (TryParse(this.Text, out val))
                {
                    // A parsed value is rewritten in current-culture form, so with EnhancedFormat
                    // "0x1F" comes back as "31"; text that does not parse is returned as typed.
                    return val.ToString();
                }
                return this.Text;
            }
            set
            {
                this.Text = (value as string);
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Tab, Enter, Up, Down and Escape go to the grid for moving, committing or cancelling;
            // every other key, Left and Right included, stays in the text box.
            switch (key & Keys.KeyCode)
            {
                case Keys.Tab:
                case Keys.Enter:
                case Keys.Up:
                case Keys.Down:
                case Keys.Escape:
                    return false;
            }
            return true;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Let the DataGridView know about the value change
            bool newValueChanged = ValidateText(this.Text);
            EditingControlValueChanged = newValueChanged;
            EditingControlDataGridView.NotifyCurrentCellDirty(newValueChanged);

            base.OnTextChanged(e);
        }

        private bool ValidateText(string doubleText)
        {
            double val;
            return TryParse(doubleText, out val);
        }

        private bool TryParse(string doubleText, out double iOut)
        {
            if (EnhancedFormat)
            {
                try
                {
                    // Text shorter than two characters makes Substring throw, so such input ends
                    // in the catch and is parsed as a double.
                    if (String.Compare(doubleText.Substring(0, 2), "0x", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The base-16 conversion accepts the 0x prefix: "0xFF" gives 255.
                        iOut = Convert.ToUInt64(doubleText, 16);
                    }
                    else
                    {
                        iOut = Convert.ToUInt64(doubleText);
                    }
                    return true;
                }
                catch (Exception)
                {
                }
            }
            // Reached when EnhancedFormat is off or the integer conversion threw, for example on
            // negative, overflowing or non-digit text: "-3" becomes -3 here.
            return Double.TryParse(doubleText, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out iOut);
        }
    }
}
