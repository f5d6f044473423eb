using System;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// A spin box editor whose formatted value is its rounded Value, as text in the current
    /// culture.
    /// </summary>
    public class DataGridViewNumericUnDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        public DataGridViewNumericUnDownEditingControl()
        {
        }

        #region IDataGridViewEditingControl Members

        /// <summary>
        /// Returns the formatted value of the editing control's current value.
        /// Called by the DataGridView when it needs to format the editing control's 
        /// current value for copying to the clipboard, when exporting to a file,
        /// or when passing the value to DataGridView validation event handlers.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public object EditingControlFormattedValue
        {
            get
            {
                // Math.Round on a decimal rounds half to even. For example, 2.345 with 2 decimal
                // places gives "2.34".
                return Math.Round(Value, DecimalPlaces).ToString();
            }
            set
            {
                // Values that are not strings are ignored. Convert.ToDecimal throws on text it
                // cannot parse, and assigning Value throws when the number lies outside Minimum
                // and Maximum.
                string tmpString = value as string;
                if (tmpString != null)
                    Value = Convert.ToDecimal(tmpString);
            }
        }

        /// <summary>
        /// Returns the formatted value of the editing control's current value.
        /// Called by the DataGridView when it needs to format the editing control's 
        /// current value for copying to the clipboard, when exporting to a file,
        /// or when passing the value to DataGridView validation event handlers.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// Applies the specified dataGridViewCellStyle to the editing control.
        /// </summary>
        /// <param name="dataGridViewCellStyle"></param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        /// <summary>
        /// Gets or sets the row index of the cell being edited.
        /// </summary>
        public int EditingControlRowIndex
        {
            get
            {
                return _editingControlRowIndex;
            }
            set
            {
                _editingControlRowIndex = value;
            }
        }
        int _editingControlRowIndex;

        /// <summary>
        /// Called by the DataGridView when a key is pressed. 
        /// Used to indicate whether the key press is an input key that means something to the editing control.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dataGridViewWantsInputKey"></param>
        /// <returns></returns>
        public bool EditingControlWantsInputKey(Keys key,
            bool dataGridViewWantsInputKey)
        {
            // Arrow, Home, End and page keys stay with the spin box. Every other key goes to the
            // grid.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Called by the DataGridView to allow the editing control to adjust the input method editor (IME) mode. 
        /// </summary>
        /// <param name="selectAll"></param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {

        }

        /// <summary>
        /// Gets a value indicating whether the editing control needs to be repositioned 
        /// when its value changes to account for additional UI elements being displayed within
        /// the cell. 
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the DataGridView that contains the cell being edited.
        /// </summary>
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return _editingControlDataGridView;
            }
            set
            {
                _editingControlDataGridView = value;
            }
        }

        DataGridView _editingControlDataGridView;

        /// <summary>
        /// Gets or sets a value indicating whether the value of the editing control has changed.
        /// </summary>
        public bool EditingControlValueChanged
        {
            get
            {
                return _editingControlValueChanged;
            }
            set
            {
                _editingControlValueChanged = value;
            }
        }
        bool _editingControlValueChanged;

        /// <summary>
        /// Gets the cursor used when the mouse pointer is over the EditingPanel but not over the editing control.
        /// </summary>
        public Cursor EditingPanelCursor
        {
            get { return Cursor; }
        }
        #endregion

        /// <summary>
        /// Every value change marks the cell dirty, including changes made through
        /// EditingControlFormattedValue. EditingControlDataGridView must already be set.
        /// </summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            _editingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }
}
