/*
 * Option page that inherits everything from DocumentOptionPage and only sets its own container
 * name.
 */
namespace Autodesk.Map.IM.Forms.AdminPages
{

    public class DocumentAdminPage : Autodesk.Map.IM.Forms.OptionPages.DocumentOptionPage
    {


        public DocumentAdminPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ContainerName = "DocumentAdminPage";

        }

    }
}
