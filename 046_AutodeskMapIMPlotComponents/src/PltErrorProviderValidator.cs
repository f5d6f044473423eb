using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Provides methods for validating GUI controls and adding error icons
    /// using a <see cref="System.Windows.Forms.ErrorProvider"/>.
    /// </summary>
    public class PltErrorProviderValidator
    {
        /// <summary>
        /// Validates that a text field contains some text and optionally sets an
        /// icon via an error provider.
        /// </summary>
        /// <param name="control">Control to be validated. Must not be <b>null</b>.</param>
        /// <param name="errorProvider">Error provider that is used to add an icon. If 
        /// this parameter is <b>null</b>, the validation is executed, but no icon    is added to the control if errors are found.
        /// </param>
        /// <param name="errorText">Error text to be displayed if no text is contained in the text field.</param>    
        /// <returns>true if the text&#160;field is filled, false otherwise.</returns>
        /// <exception cref="System.ArgumentNullException">  Thrown if <paramref name="control"/> is <b>null</b>.</exception>
        public static bool RequiredTextFieldValidator(
            Control control,
            ErrorProvider errorProvider,
            string errorText)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            bool valid = true;

            // Only null or empty text counts as missing; text of only whitespace passes.
            if (string.IsNullOrEmpty(control.Text))
            {
                if (errorProvider != null)
                {
                    errorProvider.SetError(control, errorText);
                }

                valid = false;
            }
            else
            {
                if (errorProvider != null)
                {
                    // The icon is cleared with an empty string on every valid check so an earlier
                    // error mark does not stay visible.
                    errorProvider.SetError(control, ""); // due to priflicker removing icon
                }
            }

            return valid;
        }

        /// <summary>
        /// Validates that a combobox contains a selected value and optionally
        /// sets an icon via an error provider.
        /// </summary>
        /// <param name="combobox">Combobox to be validated.</param>
        /// <param name="errorProvider">Error provider that is used to add an icon. If 
        /// this parameter is <b>null</b>, the validation is executed, but 
        /// no icon is added to the control if errors are found.</param>
        /// <param name="errorText">Error text to be displayed if no value is selected.</param>
        /// <returns>true if a combobox value is selected, false otherwise.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if <paramref name="combobox"/> is <b>null</b>.
        /// </exception>
        public static bool RequiredComboboxSelectedValidator(ComboBox combobox, ErrorProvider errorProvider, string errorText)
        {
            if (combobox == null)
            {
                throw new ArgumentNullException("combobox");
            }

            bool valid = true;

            // Only a selection counts; text typed into an editable combo box without selecting an
            // item still fails validation.
            if (combobox.SelectedIndex == -1)
            {
                if (errorProvider != null)
                {
                    errorProvider.SetError(combobox, errorText);
                }

                valid = false;
            }
            else
            {
                if (errorProvider != null)
                {
                    // Clearing with an empty string removes any earlier error icon once a value is
                    // selected.
                    errorProvider.SetError(combobox, ""); // due to priflicker removing icon
                }
            }

            return valid;
        }
    }
}
