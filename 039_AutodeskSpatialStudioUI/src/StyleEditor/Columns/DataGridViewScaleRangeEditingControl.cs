using System;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    /// <summary>
    /// Scale range editing control.
    /// </summary>
    public class DataGridViewScaleRangeEditingControl : ComboBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// 1E12 is treated the same as double infinity by IsMaxScale and is what gets committed for
        /// infinity.
        /// </summary>
        private const long MAX_SCALE = 1000000000000L;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataGridViewScaleRangeEditingControl()
        {
        }

        // Implements the IDataGridViewEditingControl.EditingControlDataGridView property.
        /// <summary>
        /// Gets or sets the datagridview.
        /// </summary>
        public DataGridView EditingControlDataGridView { get; set; }

        // Implements the IDataGridViewEditingControl.EditingControlFormattedValue property.
        /// <summary>
        /// Gets or sets the formatted value.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get
            {
                double scaleValue = 0.0;
                // The infinity text is compared ordinally against the localized string, so a
                // difference in case does not match and falls through to parsing.
                if (string.Compare(Text, LocalizedStringsS.GetString("InfinityText"), StringComparison.Ordinal) == 0)
                {
                    return MAX_SCALE.ToString();
                }
                else
                {
                    // If parsing fails, scaleValue stays 0, so invalid text commits as "0".
                    double.TryParse(Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out scaleValue);
                }
                if (IsMaxScale(scaleValue))
                {
                    return MAX_SCALE.ToString();
                }
                // Formats with the current culture, which matches how the cell parses the value
                // back.
                return scaleValue.ToString();
            }
            set
            {
                double scaleValue = 0.0;
                // value must not be null, because ToString is called on it.
                if (string.Compare(value.ToString(), LocalizedStringsS.GetString("InfinityText"), StringComparison.Ordinal) == 0)
                {
                    // Both value and scaleValue are replaced here, so infinity text goes to the
                    // max scale branch below and selects the infinity item.
                    value = MAX_SCALE;
                    scaleValue = MAX_SCALE;
                }
                else
                {
                    double.TryParse(value.ToString(), NumberStyles.Float, NumberFormatInfo.CurrentInfo, out scaleValue);
                }

                if (IsMaxScale(scaleValue))
                {
                    // Writing Items[1] assumes InitializeEditingControl has already filled both
                    // items. Otherwise an index exception is thrown.
                    Items[1] = "";
                    SelectedIndex = 0;
                }
                else
                {
                    Items[1] = scaleValue.ToString();
                    SelectedIndex = 1;
                }
            }
        }

        /// <summary>
        /// Overrides the validated operation.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // very important, notify we are dirty to force the datagridview to call CommitEdit.
            var valueChanged = ValidateInput(Text);
            EditingControlValueChanged = valueChanged;
            EditingControlDataGridView.NotifyCurrentCellDirty(valueChanged);
        }

        /// <summary>
        /// overrides the selected index changed operation.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // very important, notify we are dirty to force the datagridview to call CommitEdit.
            var valueChanged = ValidateInput(Text);
            EditingControlValueChanged = valueChanged;
            EditingControlDataGridView.NotifyCurrentCellDirty(valueChanged);
        }

        /// <summary>
        /// overrides the text changed operation.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // very important, notify we are dirty to force the datagridview to call CommitEdit.
            var valueChanged = ValidateInput(Text);
            EditingControlValueChanged = valueChanged;
            EditingControlDataGridView.NotifyCurrentCellDirty(valueChanged);
        }

        // Implements the IDataGridViewEditingControl.GetEditingControlFormattedValue method.
        /// <summary>
        /// gets formatted value.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        // Implements the IDataGridViewEditingControl.ApplyCellStyleToEditingControl method.
        /// <summary>
        /// applies style to the editing control.
        /// </summary>
        /// <param name="dataGridViewCellStyle"></param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        // Implements the IDataGridViewEditingControl.EditingControlRowIndex property.
        /// <summary>
        /// Gets or sets the row index.
        /// </summary>
        public int EditingControlRowIndex { get; set; }

        // Implements the IDataGridViewEditingControl.EditingControlWantsInputKey method.
        /// <summary>
        /// Determines whether the combobox handles the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dataGridViewWantsInputKey"></param>
        /// <returns></returns>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Let the grid deal with these keys; the combobox handles all others.
            switch (key & Keys.KeyCode)
            {
                // These keys go back to the grid for navigation, commit and cancel. Up and Down
                // therefore never cycle the combo items while editing.
                case Keys.Up:
                case Keys.Down:
                case Keys.Enter:
                case Keys.Tab:
                case Keys.Escape:
                    return false;
            }
            return true;
        }

        // Implements the IDataGridViewEditingControl.PrepareEditingControlForEdit method.
        /// <summary>
        /// cal when a cell is about to be edit.
        /// </summary>
        /// <param name="selectAll"></param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        // Implements the IDataGridViewEditingControl.RepositionEditingControlOnValueChange property.
        /// <summary>
        /// gets a value determining whether the editing control should be repositioned on value change.
        /// </summary>
        public bool RepositionEditingControlOnValueChange => false;

        // Implements the IDataGridViewEditingControl.EditingControlValueChanged property.
        /// <summary>
        /// gets a value determining whether value changed.
        /// </summary>
        public bool EditingControlValueChanged { get; set; }

        // Implements the IDataGridViewEditingControl.EditingPanelCursor property.
        /// <summary>
        /// gets the editing panel cursor.
        /// </summary>
        public Cursor EditingPanelCursor => Cursor;

        #region Private Method

        /// <summary>
        /// Validates the input.
        /// </summary>
        /// <param name="doubleText"></param>
        /// <returns></returns>
        private bool ValidateInput(string doubleText)
        {
            if (doubleText == null)
            {
                return false;
            }

            if (doubleText == LocalizedStringsS.GetString("InfinityText"))
            {
                return true;
            }

            // Float style accepts a sign, a decimal point and an exponent, but not thousands
            // separators. Text such as "1,000" fails in cultures that use the comma for grouping.
            return double.TryParse(doubleText, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out _);
        }

        /// <summary>
        /// Determines whether it's the max scale.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsMaxScale(double value)
        {
            // Exact equality with 1E12 holds, because that integer is exactly representable as a
            // double.
            return double.IsInfinity(value) || value == MAX_SCALE;
        }

        #endregion
    }
}
