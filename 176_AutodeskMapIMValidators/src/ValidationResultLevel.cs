/*
 * Severity levels for validation results, numbered 0 to 3 in order.
 */
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Validators
{
    public enum ValidationResultLevel
    {
        message = 0,
        warning,
        error,
        undefined,
    }
}
