/*
 * Empty result that carries only an optional handled exception, and it is the only result set
 * whose CanBeStored returns false.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class NullIntersectionResultSet : BaseIntersectionResultSet
{
    public NullIntersectionResultSet([CanBeNull] System.Exception handledServiceException)
        : base(handledServiceException)
    { }

    public override bool CanBeStored()
    {
        return false;
    }
}
