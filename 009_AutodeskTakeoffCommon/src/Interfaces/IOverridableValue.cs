/*
 * Value with an original and an override, a call to clear the override and an IsOverridden flag.
 */
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IOverridableValue : IValue
    {
        double OriginalValue { get; set; }

        double OverrideValue { get; set; }

        void ClearOverrideValue();

        bool IsOverridden { get; }
    }
}
