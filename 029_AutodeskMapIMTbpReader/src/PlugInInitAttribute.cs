using System;

namespace Autodesk.Map.IM.TbpReader
{
    /// <summary>
    /// Marks the instance method that <see cref="PlugInSupport"/> calls on a newly created plug-in.
    /// The method takes no parameter or the <see cref="PlugInDefinition"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class PlugInInitAttribute : Attribute
    {
    }
}
