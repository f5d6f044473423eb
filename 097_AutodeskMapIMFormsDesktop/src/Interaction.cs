/*
 * Static helpers that create a new InputBox and show it modally. The plain overload returns the
 * typed text on OK and "" otherwise, so a cancel and a confirmed empty entry look the same. The
 * bound overload first checks dataSource, dataMember and that the named property exists. It then
 * binds the text box to that property and OK's Enabled to the provider's IsValid, and sends errors
 * to the error provider. It returns OK only when the indexer reports no error for the member after
 * OK; otherwise it shows dataSource.Error and returns Cancel.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public class Interaction
    {
        /// <summary>
        /// Each call replaces this with a freshly created dialog.
        /// </summary>
        static InputBox inputBoxDialog;

        public static string InputBox(string Prompt, string Title, string DefaultResponse, int maxTextBoxInputLength = -1)
        {
            inputBoxDialog = new InputBox();
            inputBoxDialog.Text = Title;
            inputBoxDialog.LabelText.Text = Prompt;

            // A value of zero or less, such as the default -1, keeps the text box's own MaxLength.
            if (maxTextBoxInputLength > 0 & maxTextBoxInputLength <= Int32.MaxValue)
            {
                inputBoxDialog.TextBoxInput.MaxLength = maxTextBoxInputLength;
            }

            inputBoxDialog.TextBoxInput.Text = DefaultResponse;

            if (inputBoxDialog.ShowDialog() == DialogResult.OK)
            {
                return inputBoxDialog.TextBoxInput.Text;
            }
            else
            {
                // Returned for Cancel or when the dialog is closed.
                return "";
            }
        }

        public static System.Windows.Forms.DialogResult InputBox(string Prompt, string Title, string DefaultResponse, int maxTextBoxInputLength,
                                                               ValidationBaseProvider dataSource, string dataMember, bool useSystemPasswordChar = false)
        {
            // dataSource is the view model whose data will be used in the controls
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            // the dataMember is the property that will set and get by the controls
            if (String.IsNullOrEmpty(dataMember))
            {
                throw new ArgumentException("The dataMember parameter cannot be nothing or empty!");
            }

            // make sure the property actually exists
            if (dataSource.GetType().GetProperty(dataMember) == null)
            {
                // GetProperty(string) is case-sensitive, so "name" does not find a property called
                // "Name".
                throw new InvalidOperationException(String.Format("The property name '{0}' does not exist in the data source!", dataMember));
            }

            // setup dialog form and create bindings
            inputBoxDialog = new InputBox();
            // Turned off so that the TextChanged rule cannot override the Enabled value bound to
            // IsValid.
            inputBoxDialog.DisableOkButtonOnTextEmpty = false;
            inputBoxDialog.Text = Title;
            inputBoxDialog.LabelText.Text = Prompt;
            inputBoxDialog.TextBoxInput.UseSystemPasswordChar = useSystemPasswordChar;

            if (maxTextBoxInputLength > 0 & maxTextBoxInputLength <= Int32.MaxValue)
            {
                inputBoxDialog.TextBoxInput.MaxLength = maxTextBoxInputLength;
            }

            // OnPropertyChanged writes each keystroke to the property, so IsValid and the errors
            // update while the user types.
            inputBoxDialog.TextBoxInput.DataBindings.Add(new Binding("Text", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged));
            inputBoxDialog.ButtonOk.DataBindings.Add(new Binding("Enabled", dataSource, ReflectionUtilities.GetPropertyName<ValidationBaseProvider, bool>((ValidationBaseProvider provider) => provider.IsValid), false, 
                                                                      DataSourceUpdateMode.OnPropertyChanged));

            inputBoxDialog.TextBoxErrorProvider.DataSource = dataSource;
            inputBoxDialog.Width += 8;

            if (String.IsNullOrEmpty(DefaultResponse) == false)
            {
                // The default is written through reflection and reaches the text box through the
                // binding; the property must accept a string or SetValue throws.
                dataSource.GetType().GetProperty(dataMember).SetValue(dataSource, DefaultResponse, null);
            }

            // show dialog
            if (inputBoxDialog.ShowDialog() == DialogResult.OK)
            {
                // The indexer gives the error text for this member; null or empty means the value
                // passed validation.
                if (String.IsNullOrEmpty(dataSource[dataMember]))
                {
                    return DialogResult.OK;
                }
                else
                {
                    // The user pressed OK, but the value is still invalid, so the overall error is
                    // shown and Cancel is reported.
                    MessageBox.Show(dataSource.Error, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return DialogResult.Cancel;
                }
            }

            return DialogResult.Cancel;
        }
    }
}
