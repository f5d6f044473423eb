using System.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a segment as a combination of geometry (polyline) and linear-referencing-system measurement - including measure-based calculations.
/// Measure calculations are done by projecting a point onto the geometry, calculation further properies then project calculation results back
/// onto the geometry, converting them into measurement along the way.<br/>
/// 
/// Methods on this interface can throw <see cref="Autodesk.Map.IM.LRS.API.Exceptions.LRSMissingMeasureException"/>, which can only be avoided,
/// unless described differently, by setting the Measure on a segment. See further details for details.
/// </summary>
[PublicAPI]
public interface ISegmentCalculation
{
    /// <summary>
    /// Converts a point in space to measure and offset on the segment. In case the segment has no measurement defined (MeasureStart = NULL or MeasureEnd = NULL) this method throws <see cref="Autodesk.Map.IM.LRS.API.Exceptions.LRSMissingMeasureException"/>.
    /// </summary>
    /// <param name="point">The point to convert to LRS measure.</param>
    /// <param name="pointInfo">The calculation result with measure and offset.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    bool GetMeasureAndOffset([NotNull] Point point, out IPointInfo pointInfo);

    /// <summary>
    /// Converts a point in space to measure and offset on the segment. It the segment has no measurement defined (MeasureStart = NULL or MeasureEnd = NULL) you must provide the base measure.
    /// </summary>
    /// <param name="baseMeasure">The assumed base measure of the segment (can be NULL, if the segment has measurement defined).</param>
    /// <param name="point">The point to convert to LRS measure.</param>
    /// <param name="pointInfo">The calculation result with measure and offset.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    bool GetMeasureAndOffset(double baseMeasure, [NotNull] Point point, out IPointInfo pointInfo);

    /// <summary>
    /// Converts a measurement-based point on this linear-reference-system into a geometric point.
    /// </summary>
    /// <param name="measure">The measurement to get the point at. If the segment is either defined by absolute measure (both <see cref="ISegmentInfo.MeasureStart"/> and <see cref="ISegmentInfo.MeasureEnd"/> have explicit measurement values) then this parameter must match within the defined boundaries, else an exception will be thrown. If the segment does not use absolute measurement (e.g. <see cref="ISegmentInfo.MeasureStart"/> and <see cref="ISegmentInfo.MeasureEnd"/> are NULL, the measure is assumed to be relative and will be interpreted accordingly).</param>
    /// <param name="offset">The desired offset from the measurement area.</param>
    /// <param name="point">The output point at the desired location.</param>
    /// <param name="tangentOrientation">The direction of the segment at the specified location, this is either used or can be overwritten by the orientation parameter.</param>
    /// <param name="direction">Only applicable when using a segment offset. The optional orientation in which the point should be offset from the segment. If <see langword="null"/> the orientation of the parallel geometry is obtained and negated.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    public bool TryGetPoint(double measure, double offset, out Point point, out MathOrientation tangentOrientation,
                            MathOrientation? direction = null);

    /// <summary>
    /// Gets the distance between the segment and the closest point measured by the segments spatial reference system.
    /// </summary>
    /// <param name="point">The point the distance should be measured to.</param>
    public double DistanceToClosestPoint(Point point);

    /// <summary>
    /// Additional information associated with the particular segment represented as key/value pairs.
    /// </summary>
    [NotNull, PublicAPI]
    IDictionary<string, object> Tags { get; }
}
