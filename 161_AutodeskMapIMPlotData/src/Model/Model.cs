using System;

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// Marker attribute to flag a class as being a PLOT model domain class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PlotModelDomainAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlotModelDomainAttribute"/> class.
        /// </summary>
        public PlotModelDomainAttribute() : base()
        {
        }
    }

    /// <summary>
    /// Marker attribute to flag a class as being a PLOT model feature class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PlotModelFeatureClassAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlotModelFeatureClassAttribute"/> class.
        /// </summary>
        public PlotModelFeatureClassAttribute() : base()
        {
        }
    }
}
