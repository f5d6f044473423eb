/*
 * Quantity value with default and overridden formulas, original and override values, and a call to
 * change its unit type.
 */
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IQuantity : IValue
    {
        string Formula { get; set; }

        string DefaultFormula { get; set;}

        string OveriddenFormula { get; set; }

        double OriginalValue { get; set; }

        double OverrideValue { get; set; }

        void ClearOverrideFormula();

        bool IsOverridden { get; }

        void UpdateUnitType(UnitType type);
    }
}
