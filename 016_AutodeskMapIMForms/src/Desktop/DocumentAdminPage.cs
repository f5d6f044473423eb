/*
 * An option page kept out of the designer toolbox, whose setup only sets its name to
 * DocumentAdminPage.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Desktop
{
    [ToolboxItem(false)]
    public class DocumentAdminPage : DocumentOptionPage
    {
        public DocumentAdminPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DocumentAdminPage";
            this.ResumeLayout(false);
        }
    }
}
