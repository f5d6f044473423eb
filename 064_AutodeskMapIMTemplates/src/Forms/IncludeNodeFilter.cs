using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Represents a delegate for a <see cref="TemplateTreeView.IncludeNodeFilter"/> filter.
    /// 
    /// The returned Boolean value shall indicate whether or not the evaluated node may be visible in the tree.
    /// A child of a parent node is only visible if the child node passes the child node filter and the parent node passes
    /// the parent node filter. 
    /// </summary>
    public delegate bool IncludeNodeFilter<T>(T node);
}
