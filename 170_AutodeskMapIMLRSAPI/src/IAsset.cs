using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Graphic;
namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a asset entity that is associated with lrs information.
/// </summary>
public interface IAsset
{
    /// <summary>
    /// The unique ID of the asset.
    /// </summary>
    [PublicAPI]
    long ID { get; }

    /// <summary>
    /// The geometry of the asset or null.
    /// </summary>
    [PublicAPI, CanBeNull]
    Geometry Geometry { get; set; }

    /// <summary>
    /// True if the geometry was updated after creation; else false.
    /// </summary>
    [PublicAPI]
    bool GeometryUpdated { get; }

    /// <summary>
    /// True if the measure was updated after creation; else false.
    /// </summary>
    [PublicAPI]
    bool MeasureUpdated { get; }

    /// <summary>
    /// Controls the behavior when the location of the asset intersects with more than a single segment.
    /// </summary>
    [PublicAPI]
    LrsBehavior Behavior { get; set; }

    /// <summary>
    /// Controls the behavior when the geometry of the asset intersects with more than a single segment. Only valid when <see cref="Behavior"/> is <see cref="LrsBehavior.Partial"/>.
    /// </summary>
    [PublicAPI]
    LrsOrientationBehavior OrientationBehavior { get; set; }

    /// <summary>
    /// Additional information associated with the particular asset represented as key/value pairs.
    /// </summary>
    [NotNull, PublicAPI]
    IDictionary<string, object> Tags { get; }
}
