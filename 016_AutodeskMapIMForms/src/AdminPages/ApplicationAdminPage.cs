/*
 * Option page that inherits everything from ApplicationOptionPage and only sets its own container
 * name when constructed.
 */
namespace Autodesk.Map.IM.Forms.AdminPages
{

    public class ApplicationAdminPage : Autodesk.Map.IM.Forms.OptionPages.ApplicationOptionPage
    {


        public ApplicationAdminPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ContainerName = "ApplicationAdminPage";

        }

    }
}
