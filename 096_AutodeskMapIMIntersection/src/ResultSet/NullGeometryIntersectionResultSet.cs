/*
 * Result set with an attribute but no geometry. GetResultGeometry returns null, while CanBeStored
 * stays true.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class NullGeometryIntersectionResultSet : BaseIntersectionResultSet
{
    public NullGeometryIntersectionResultSet([NotNull] IResultAttribute resultAttribute, [CanBeNull] System.Exception handledServiceException)
        : base(handledServiceException)
    {
        attribute = resultAttribute;
    }
}
