namespace Autodesk.Takeoff.Core.ProjectSetup
{
    /// <summary>
    /// What the project-setup wizard collects: where the new project file goes, its password and
    /// unit system, and the template to start it from (empty for none).
    /// </summary>
    internal class TakeoffProjectSetup
    {
        public string ProjectFile = string.Empty;
        public string Password = string.Empty;
        public bool UseMetric;
        public string TemplateName = string.Empty;
    }
}
