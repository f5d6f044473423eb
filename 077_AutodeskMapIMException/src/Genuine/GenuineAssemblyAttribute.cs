using System;

namespace Autodesk.Map.IM.Genuine
{
    /// <summary>
    /// Marks an assembly as one of the product's own (genuine) assemblies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class GenuineAssemblyAttribute : Attribute
    {
    }
}
