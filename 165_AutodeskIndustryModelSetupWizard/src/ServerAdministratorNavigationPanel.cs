using System.Windows.Controls;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;

namespace Autodesk.IndustryModelSetup.Wizard
{
    /// <summary>
    /// The set-up wizard's navigation panel: the step of the spatial user, which the connect page
    /// hides for databases that need no such user, and the lines that show the chosen service and
    /// system user.
    /// </summary>
    public class ServerAdministratorNavigationPanel : NavigationPanel
    {
        public ServerAdministratorNavigationPanel()
        {
            ManageSpatialUserPage = new NavigationLink { Name = "ManageSpatialUserPage" };
            ServiceTextblock = new TextBlock();
            SystemTextblock = new TextBlock();
            Children.Add(ManageSpatialUserPage);
            Children.Add(ServiceTextblock);
            Children.Add(SystemTextblock);
        }

        public NavigationLink ManageSpatialUserPage { get; private set; }

        public TextBlock ServiceTextblock { get; private set; }

        public TextBlock SystemTextblock { get; private set; }
    }
}
