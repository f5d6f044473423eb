using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// A text box that accepts only decimal text in the current culture. Input is limited to
    /// Precision fractional digits and to the MinValue to MaxValue range.
    /// </summary>
    public class DataGridViewDoubleEditingControl : TextBox, IDataGridViewEditingControl
    {
        int _precision = 6;
        decimal _maxValue = decimal.MaxValue;
        decimal _minValue = decimal.MinValue;
        public int Precision
        {
            get { return _precision; }
            set { _precision = value; }
        }

        public decimal MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public decimal MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public DataGridViewDoubleEditingControl()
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
                string formattedValue = string.Empty;

                // Guardo la configuracion original de la cultura actual
                CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

                //Redondeo la cultura actual para trabajar con punto decimal
                CultureInfo culture = new CultureInfo(Thread.CurrentThread.CurrentCulture.ToString());

                //Para asegurarnos del que el hilo actual está en la cultura actual
                Thread.CurrentThread.CurrentCulture = culture;
                decimal value = 0;
                if (Decimal.TryParse(Text, out value))
                {
                    // Parsable text is rounded and padded to Precision digits. For example, "1.5"
                    // with Precision 6 gives "1.500000". Unparsable text is returned unchanged.
                    formattedValue = string.Format(culture.NumberFormat, "{0:F" + Precision.ToString() + "}", decimal.Round(value, Precision));
                }
                else
                {
                    formattedValue = this.Text;
                }

                //Restauro la que habia
                Thread.CurrentThread.CurrentCulture = originalCulture;

                return formattedValue;
            }
            set
            {
                // A value that is not a string becomes null, which clears the text.
                this.Text = value as string;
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
            return this.EditingControlFormattedValue;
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
        /// Regresa true si no es una tecla del DataGridView, false en caso contrario!!!!
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dataGridViewWantsInputKey"></param>
        /// <returns></returns>
        public bool EditingControlWantsInputKey(Keys key,
            bool dataGridViewWantsInputKey)
        {
            // Up, Down, Enter, Tab and Escape go to the grid for navigation, commit and cancel.
            // Every other key stays in the text box.
            switch (key & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Enter:
                case Keys.Tab:
                case Keys.Escape:
                    return false;
                default:
                    return true;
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
            get { return this.Cursor; }
        }

        /// <summary>
        /// EventHandler 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // Copy, Backspace, paste and cut pass without checks. Pasted text is judged only
            // afterwards, in OnTextChanged.
            switch (e.KeyChar)
            {
                //Control C
                case (char)3:
                //BackSpace
                case (char)8:
                //Control V
                case (char)22:
                //Control X
                case (char)24:
                    {
                        return;
                    }
            }
            // Guardo la configuracion original de la cultura actual
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

            //Redondeo la cultura actual para trabajar con punto decimal
            CultureInfo culture = new CultureInfo(Thread.CurrentThread.CurrentCulture.ToString());


            // Anything other than a digit, the culture's decimal separator or its negative sign is
            // rejected.
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && (!(e.KeyChar.ToString().Equals(culture.NumberFormat.NumberDecimalSeparator)) && (!e.KeyChar.ToString().Equals(culture.NumberFormat.NegativeSign))))
            {
                e.Handled = true;
            }
            else
            {
                // A negative sign into empty text, or replacing all the text, is allowed without
                // validation. A lone sign would fail ValidateText.
                if ((e.KeyChar.ToString().Equals(culture.NumberFormat.NegativeSign)) && (string.IsNullOrEmpty(Text)))
                {
                }

                else
                {
                    if ((e.KeyChar.ToString().Equals(culture.NumberFormat.NegativeSign)) && (Text == SelectedText))
                    {

                    }

                    else
                    {
                        //Simulo el evento TextChanged
                        string resultTemporal = Text;

                        //De ser necesario, elimino el texto seleccionado por el usuario
                        if (!string.IsNullOrEmpty(SelectedText))
                        {
                            resultTemporal = resultTemporal.Remove(SelectionStart, SelectedText.Length);
                        }

                        // La inserción ocurrirá en la posición del último cursor guardado
                        resultTemporal = resultTemporal.Insert(SelectionStart, Convert.ToString(e.KeyChar));

                        if (!this.ValidateText(resultTemporal))
                        {
                            e.Handled = true;
                        }
                    }
                }
            }

            //Restauro la que habia
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Evento saltado al cambiar el texto!
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            // Invalid text is reported as unchanged and not dirty, so the grid does not treat it
            // as an edit. EditingControlDataGridView must already be set, including when text is
            // assigned through EditingControlFormattedValue.
            bool isValid = this.ValidateText(this.Text);
            EditingControlValueChanged = isValid;
            EditingControlDataGridView.NotifyCurrentCellDirty(isValid);
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Verifica si rel texto es aceptable como un texto que puede representar un Double.
        /// (O si es el cadena vacía)
        /// </summary>
        /// <param name="doubleText"></param>
        /// <returns></returns>
        private bool ValidateText(string doubleText)
        {
            // Empty text counts as valid.
            bool isValid = true;
            if (!string.IsNullOrEmpty(doubleText))
            {
                // Guardo la configuracion original de la cultura actual
                CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

                //Redondeo la cultura actual para trabajar con punto decimal
                CultureInfo culture = new CultureInfo(Thread.CurrentThread.CurrentCulture.ToString());


                // Text ending in the negative sign is invalid, so a lone "-" typed in progress is
                // never marked dirty.
                if (!doubleText[doubleText.Length - 1].ToString().Equals(culture.NumberFormat.NegativeSign))
                {
                    int decSeparatorIndex = doubleText.IndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
                    // Counts every character after the first separator. For example, "12.3456789"
                    // has 7 such characters, which exceeds a Precision of 6.
                    if (decSeparatorIndex != -1 && doubleText.Substring(decSeparatorIndex + 1).Length > Precision)
                    {
                        isValid = false;
                    }
                    else
                    {
                        //Para asegurarnos del que el hilo actual está en la cultura actual
                        Thread.CurrentThread.CurrentCulture = culture;

                        decimal value;
                        if (Decimal.TryParse(doubleText, out value))
                        {
                            // The bounds are inclusive.
                            if (value < MinValue || value > MaxValue)
                            {
                                isValid = false;
                            }
                        }
                        else
                        {
                            isValid = false;
                        }
                    }
                }
                else
                {
                    isValid = false;
                }
                //Restauro la que habia
                Thread.CurrentThread.CurrentCulture = originalCulture;
            }

            return isValid;
        }

        #endregion
    }
}
