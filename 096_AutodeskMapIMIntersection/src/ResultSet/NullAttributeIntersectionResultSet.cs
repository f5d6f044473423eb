/*
 * Result set with a geometry but no attribute, so GetAttribute returns the base class's
 * NullResultAttribute.
 */
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class NullAttributeIntersectionResultSet : BaseIntersectionResultSet
{
    public NullAttributeIntersectionResultSet([NotNull] Graphic.Geometry geom, System.Exception handledExceptionParam)
        : base(handledExceptionParam)
    {
        resultGeom = geom;
    }
}
