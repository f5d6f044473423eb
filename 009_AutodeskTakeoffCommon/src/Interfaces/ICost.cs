/*
 * Unit cost together with the quantity type it applies to, built on an overridable value.
 */
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ICost : IOverridableValue
    {
        #region UnitCost

        double UnitCost { get; set; }

        #endregion

        #region QuantityType

        TakeoffQuantityType QuantityType { get; set; }

        #endregion
    }
}
