using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// The studio's start page, shown in its own tab when the studio starts and from the Help
    /// menu (the form titles the tab); the main form finds the tab by this control and closes it
    /// without a save prompt.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class GettingStarted : UserControl
    {
        public GettingStarted()
        {
            this.Name = "GettingStarted";
            this.BackColor = System.Drawing.SystemColors.Window;
        }
    }
}
