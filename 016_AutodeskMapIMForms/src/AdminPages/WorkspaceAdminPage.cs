/*
 * Option page built on ApplicationOptionPage whose only change is the container name it sets when
 * constructed.
 */
namespace Autodesk.Map.IM.Forms.AdminPages
{

    public class WorkspaceAdminPage : Autodesk.Map.IM.Forms.OptionPages.ApplicationOptionPage
    {


        public WorkspaceAdminPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ContainerName = "WorkspaceAdminPage";

        }

    }
}
