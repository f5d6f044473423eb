using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// A text box for passwords: what is typed is shown masked.
    /// </summary>
    public class PasswordBox : TextBox
    {
        public PasswordBox()
        {
            this.PasswordChar = '*';
        }
    }
}
