using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// The abstraction of a segment that only defines measure information
/// </summary>
public interface ISegmentInfo : ICloneable, IEquatable<ISegmentInfo>, IEquatable<long>
{
    /// <summary>
    /// The ID assigned to this segment.
    /// </summary>
    [PublicAPI]
    long ID { get; }

    /// <summary>
    /// The measure of the segment at its starting point.
    /// </summary>
    [PublicAPI]
    DoubleWithTolerance? MeasureStart { get; set; }

    /// <summary>
    /// The measure of the segment at its end point.
    /// </summary>
    [PublicAPI]
    DoubleWithTolerance? MeasureEnd { get; set; }

    /// <summary>
    /// Gets the total coverage (distance) on which the segment is defined. For a segment defined with measure this is the exact difference
    /// between the two measurements, whereas the values can be interpolated for segments.
    /// </summary>
    [PublicAPI]
    double Length { get; }

    /// <summary>
    /// Additional information associated with the particular segment represented as key/value pairs.
    /// </summary>
    [NotNull, PublicAPI]
    IDictionary<string, object> Tags { get; }

    /// <summary>
    /// Controls if the segment is measured in the direction of the geometry/linestring or if the measurement is reversed.
    /// </summary>
    /// <remarks>
    /// To avoid unnecessary changes to the geometry, this property doesn't require modification of any underlying measures and can
    /// simply be added to the geometry's direction (e.g. <see cref="Reversed"/> is <see langword="true" />).
    /// 
    /// Under the hood this is represented by <see cref="MeasureStart"/> being greater than <see cref="MeasureEnd"/>.
    /// </remarks>
    bool IsMeasureReversed { get; set; }

    /// <summary>
    /// Reverse (if required) the guideline (from and to) so that <see cref="IsMeasureReversed"/> will be <see langword="false" />.
    /// </summary>
    void Reverse();

    /// <summary>
    /// True indicates that <see cref="IsMeasureReversed"/>.
    /// </summary>
    bool Reversed { get; }

    /// <summary>
    /// True indicates that <see cref="MeasureStart"/> or <see cref="MeasureEnd"/> has been changed.
    /// </summary>
    bool MeasureModified { get; }

    /// <summary>
    /// This event gets invoked after the absolute measure start has been changed
    /// </summary>
    [PublicAPI]
    event EventHandler<MeasureUpdateEventArgs> StartMeasureChanged;

    /// <summary>
    /// This event gets invoked after the absolute measure end has been changed
    /// </summary>
    [PublicAPI]
    event EventHandler<MeasureUpdateEventArgs> EndMeasureChanged;

    /// <summary>
    /// This event gets fired whenever the absolute measure start is updated.
    /// </summary>
    [PublicAPI]
    event EventHandler<MeasureUpdateEventArgs> StartMeasureChanging;

    /// <summary>
    /// This event gets fired whenever the absolute measure end is updated.
    /// </summary>
    [PublicAPI]
    event EventHandler<MeasureUpdateEventArgs> EndMeasureChanging;
}
