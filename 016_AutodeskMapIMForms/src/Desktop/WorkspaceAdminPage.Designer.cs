using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    [ToolboxItem(false)]
    public class WorkspaceAdminPage : ApplicationOptionPage
    {
        #region "Public Members"
        public WorkspaceAdminPage()
        {
            InitializeComponent();
        }
        #endregion

        #region "Windows Form Designer generated code"
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // WorkspaceAdminPage
            // 
            Name = "WorkspaceAdminPage";
            ResumeLayout(false);
        }
        #endregion
    }
}
