using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// TAKEOFF property of TIME type, which takes time as the value
    /// </summary>
    public interface ITime : IOverridableValue
    {
        /// <summary>
        /// The time (in hours) taken from a single resource. 
        /// </summary>
        double UnitTime { get; set; }

        /// <summary>
        /// Gets and sets the type of the quantity.
        /// </summary>
        /// <value>The type of the quantity.</value>
        TakeoffQuantityType QuantityType { get; set; }
    }
}
