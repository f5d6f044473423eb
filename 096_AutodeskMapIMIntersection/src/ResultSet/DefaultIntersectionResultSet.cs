/*
 * Result set that holds both a geometry and an attribute. ResultSetFactory returns it when both
 * are present and any area check passes.
 */
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class DefaultIntersectionResultSet : BaseIntersectionResultSet
{
    public DefaultIntersectionResultSet([NotNull] Graphic.Geometry geom, [NotNull] IResultAttribute resultAttribute, [CanBeNull] System.Exception handledServiceException)
        : base(handledServiceException)
    {
        resultGeom = geom;
        attribute = resultAttribute;
    }
}
