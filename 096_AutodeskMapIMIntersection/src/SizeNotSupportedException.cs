/*
 * Signals an unsupported geometry size. NullGeometry throws it, and PolygonPolygon catches it.
 */
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Intersection;

internal  class SizeNotSupportedException : IndustryModelException
{
    public SizeNotSupportedException()
    {

    }
}
