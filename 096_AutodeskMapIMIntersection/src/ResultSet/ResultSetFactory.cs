/*
 * Chooses the result set type from which of geometry and attribute are present. Area attributes
 * get extra checks. A value that is null, not parseable, NaN or infinite drops the attribute. An
 * area at or below thresholdSmallValue yields an empty result, even when geometry exists.
 */
using System.Globalization;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class ResultSetFactory
{
    [NotNull]
    internal static IIntersectionResultSet GetResultSet(
        [CanBeNull] Graphic.Geometry geometry, [CanBeNull] IResultAttribute resultAttribute = null,
        [CanBeNull] System.Exception handledException = null, double thresholdSmallValue = 0.0)
    {
        if (geometry == null && resultAttribute == null)
        {
            return new NullIntersectionResultSet(handledException);
        }

        if (geometry != null && resultAttribute == null)
        {
            return new NullAttributeIntersectionResultSet(geometry, handledException);
        }

        // A non-area attribute that comes with a geometry, such as a length, is kept without
        // checks.
        if (geometry != null && !(resultAttribute is AreaResultAttribute))
        {
            return new DefaultIntersectionResultSet(geometry, resultAttribute, handledException);
        }

        if (resultAttribute is AreaResultAttribute)
        {
            double area;
            if (resultAttribute.Value == null
                || !double.TryParse(System.Convert.ToString(resultAttribute.Value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture,
                                    out area)
                || double.IsNaN(area) || double.IsInfinity(area))
            {
                return geometry == null
                        ? (IIntersectionResultSet)new NullIntersectionResultSet(handledException)
                        : new NullAttributeIntersectionResultSet(geometry, handledException);
            }

            // With a threshold of 0.5, an area of 0.3 returns NullIntersectionResultSet. With the
            // default of 0.0, only zero or negative areas do.
            if (area <= thresholdSmallValue)
            {
                return new NullIntersectionResultSet(handledException);
            }

            return geometry == null
                    ? (IIntersectionResultSet)new NullGeometryIntersectionResultSet(resultAttribute, handledException)
                    : new DefaultIntersectionResultSet(geometry, resultAttribute, handledException);
        }

        // Reached only when geometry is null and the attribute is not an area.
        return new NullIntersectionResultSet(handledException);
    }
}
