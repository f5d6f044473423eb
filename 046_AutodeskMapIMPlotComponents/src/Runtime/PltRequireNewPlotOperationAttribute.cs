using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Use this attribute to describe an executable command which performs other plot actions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PltRequireNewPlotOperationAttribute : Attribute
    {
        /// <summary>
        /// Initializes an attribute.
        /// </summary>
        public PltRequireNewPlotOperationAttribute()
        {
        }
    }
}
