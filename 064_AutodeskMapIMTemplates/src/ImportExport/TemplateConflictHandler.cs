using Autodesk.Map.IM.ImportExport;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// This delegate is used to handle conflicts between templates being imported and those already existing
    /// </summary>
    /// <param name="templateName">The name of the conflicting template</param>
    /// <param name="newTemplateName">The new template name to allocate if necessary</param>
    /// <returns>A value from the <see cref="ConflictHandling"/> enumeration</returns>
    public delegate ConflictHandling TemplateConflictHandler(string templateName, out string newTemplateName);
}
