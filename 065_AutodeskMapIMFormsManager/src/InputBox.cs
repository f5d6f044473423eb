/*
 * Shows a modal prompt with a message and a text box, and returns the typed text, or an empty
 * string when the dialog ends without OK. Each Show overload fills in defaults and calls the
 * four-argument one, which builds the form, runs ShowDialog and reads InputText only after OK.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
    public partial class InputBox
    {
        public InputBox(string header, string message, string text, bool usePasswordCharacter)
        {
            InitializeComponent();
            this.Text = header;
            lblMessage.Text = message;
            // Null or empty text leaves the box as the designer resources set it.
            if (!string.IsNullOrEmpty(text))
                tbxInputText.Text = text;
            // When true, typed characters are masked with the system password character.
            tbxInputText.UseSystemPasswordChar = usePasswordCharacter;
        }

        public string InputText
        {
            get
            {
                string returnValue = tbxInputText.Text;
                return returnValue;
            }
        }

        public static string Show(string header, string message)
        {
            string returnValue = Show(header, message, "", false);
            return returnValue;
        }

        public static string Show(string header, string message, string text)
        {
            string returnValue = Show(header, message, text, false);
            return returnValue;
        }

        public static string Show(string header, string message, bool usePasswordCharacter)
        {
            string returnValue = Show(header, message, "", usePasswordCharacter);
            return returnValue;
        }

        public static string Show(string header, string message, string text, bool usePasswordCharacter)
        {
            string returnValue;

            var InputBoxDialog = new InputBox(header, message, text, usePasswordCharacter);
            // Enter clicks btnOk and Esc clicks btnCancel, and their DialogResult values close the
            // dialog, so an empty entry and a cancel both return an empty string.
            if (InputBoxDialog.ShowDialog() == DialogResult.OK)
            {
                returnValue = InputBoxDialog.InputText;
            }
            else
            {
                returnValue = "";
            }

            return returnValue;
        }
    }
}
