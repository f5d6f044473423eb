using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Base of the program's dialogs: a fixed dialog centred on its owner, without taskbar button.
    /// </summary>
    public class BaseDlg : Form
    {
        public BaseDlg()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
