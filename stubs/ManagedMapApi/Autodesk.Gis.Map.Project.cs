// Stand-in for the CAD host's map project API (Autodesk.Gis.Map.Project): a drawing's map project.
namespace Autodesk.Gis.Map.Project
{
    /// <summary>A drawing's map project: its coordinate system (projection) code, none until set.</summary>
    public class ProjectModel
    {
        private string projection = string.Empty;

        public string Projection
        {
            get { return projection; }
            set { projection = value ?? string.Empty; }
        }
    }
}
