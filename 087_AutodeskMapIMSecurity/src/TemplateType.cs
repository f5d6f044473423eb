/*
 * Internal enum of three access templates, each tagged with a localization resource key for its
 * display description.
 */
using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security;

enum TemplateType
{
    /// <summary>
    /// Keys are string literals, so renaming a member does not change its key.
    /// </summary>
    [Autodesk.Map.IM.Tools.Localization.LRKeyDescription("NoneTemplate")]
    None,
    
    [Autodesk.Map.IM.Tools.Localization.LRKeyDescription("ReadOnlyTemplate")]
    ReadOnly,

    [Autodesk.Map.IM.Tools.Localization.LRKeyDescription("FullAccessTemplate")]
    FullAccess
}
