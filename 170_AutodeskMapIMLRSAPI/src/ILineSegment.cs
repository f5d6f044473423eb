using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a segment as a polyline that can optionally have an offset line, which are called parallel-lines.
/// </summary>
[PublicAPI]
public interface ILineSegment : ICloneable, IEquatable<ILineSegment>, IEquatable<long>
{
    /// <summary>
    /// The ID assigned to this line segment.
    /// </summary>
    [PublicAPI]
    long ID { get; }

    /// <summary>
    /// The start point of the segment.
    /// </summary>
    [PublicAPI]
    Point Start { get; }

    /// <summary>
    /// The end point of the segment.
    /// </summary>
    [PublicAPI]
    Point End { get; }

    /// <summary>
    /// The geometry of the line segment.
    /// </summary>
    [PublicAPI, NotNull]
    LineString LineString { get; set; }

    /// <summary>
    /// The tolerance of the segment.
    /// </summary>
    [PublicAPI, NotNull]
    Tolerance Tolerance { get; }

    /// <summary>
    /// Gets the dimensions of the line string.
    /// </summary>
    [PublicAPI]
    int Dimensions { get; }

    /// <summary>
    /// Reverse the line geometry (start becomes end, and vice versa).
    /// </summary>
    [PublicAPI]
    void ReverseGeometry();

    /// <summary>
    /// Get the indication that the line geometry was reversed.
    /// </summary>
    [PublicAPI]
    bool GeometryReversed { get; }

    /// <summary>
    /// Additional information associated with the particular segment represented as key/value pairs.
    /// </summary>
    [NotNull, PublicAPI]
    IDictionary<string,object> Tags { get; }

    /// <summary>
    /// Event gets fired whenever the geometry of the segment has been updated.
    /// </summary>
    [PublicAPI]
    event EventHandler<GeometryUpdagtedEventArgs> GeometryUpdated;

    /// <summary>
    /// Event gets fired whenever the geometry of the segment is being updated.
    /// </summary>
    [PublicAPI]
    event EventHandler<GeometryUpdagtedEventArgs> GeometryUpdating;
}
