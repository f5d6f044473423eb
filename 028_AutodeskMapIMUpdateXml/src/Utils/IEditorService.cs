/*
 * Describes a service that supplies a UITypeEditor, a priority, and a per-context check of whether
 * it can edit.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public interface IEditorService : IService
    {
        int Priority { get; }
        UITypeEditor Editor { get; }
        bool CanEdit([NotNull] ITypeDescriptorContext context);
    }
}
