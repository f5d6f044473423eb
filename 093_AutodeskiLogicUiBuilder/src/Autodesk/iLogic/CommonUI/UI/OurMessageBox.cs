using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>The program's message box, owned by the host window.</summary>
    public static class OurMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
