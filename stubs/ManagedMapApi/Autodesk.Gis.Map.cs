// Stand-in for the CAD host's map application API (Autodesk.Gis.Map): the map application and its active project.
namespace Autodesk.Gis.Map
{
    /// <summary>Hands out the host's map application.</summary>
    public static class HostMapApplicationServices
    {
        private static readonly MapApplication application = new MapApplication();

        public static MapApplication Application
        {
            get { return application; }
        }
    }

    /// <summary>The host's map application: one project, that of the active drawing.</summary>
    public class MapApplication
    {
        private readonly Project.ProjectModel activeProject = new Project.ProjectModel();

        public Project.ProjectModel ActiveProject
        {
            get { return activeProject; }
        }
    }
}
