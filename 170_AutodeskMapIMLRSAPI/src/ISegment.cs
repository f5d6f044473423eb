using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a segment as a combination of geometry (polyline) and linear-referencing-system measurement.
/// </summary>
/// <remarks>
/// The line segments geometry can change causing the associated measure to change if and only if the measure of the line is defined relative
/// to its geometry, e.g. when it has been created from geometry and the initial measure was (0, Line.Length).
/// 
/// Once a segments has been persisted and is then loaded from the database, its geometry is immutable and its measure values do not automatically change.
/// As such, when calculating measure for assets along a (loaded and persisted) a segment, the calculations must include precision tolerances.
/// </remarks>
/// <example>
/// A segment is defined to have a measure of [2, 45]. Temporarily the underlying polyline geometry may not meet the exact length of 43,
/// but is modified interactively. Consumers of this <see cref="ISegment"/> such as assets can then still take advantage of these type of
/// changes including update of associated points and lines that change accordingly.
/// </example>
/// <example>
/// The line has a measured length of [-3, 46]. When persisted and later loaded from the database, the length of the polyline is always 43.
/// If an asset was created along this segment at 0, then this asset would now be outside of the range of the segment as Measure does not
/// cover the length of the polyline. However you can use precision tolerances. In this case you can define a tolerance of
/// <see cref="ISegmentCalculation.DistanceToClosestPoint"/> via <see cref="Tolerance.Length"/> of 3 to check if the segment is close enough to the
/// point. Alternatively you can use 1.5 to use the entire 3 in either direction.
/// </example>
/// <seealso cref="ISegmentCalculation"/>
[PublicAPI]
public interface ISegment : ISegmentCalculation, ISegmentInfo, ILineSegment, IComparable<ISegment>, IEquatable<ISegment>
{
    /// <summary>
    /// The ID assigned to this segment.
    /// </summary>
    [PublicAPI]
    long ID { get; }

    /// <summary>
    /// Additional information associated with the particular segment represented as key/value pairs.
    /// </summary>
    [NotNull, PublicAPI]
    IDictionary<string, object> Tags { get; }
}
