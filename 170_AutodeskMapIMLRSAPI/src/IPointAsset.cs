using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a mutable LRS asset associated with a Point
/// </summary>
/// <remarks>
/// Before modifications to the geometry are made (e.g. GeometryUpdated is true) the measure and offset members refer to the underlying
/// segment the point has originally been associated with
/// </remarks>
public interface IPointAsset : IPointInfo,  IAsset
{
    /// <summary>
    /// Returns the geometry of the asset.
    /// </summary>
    [CanBeNull]
    Point Geometry { get; set; }

    /// <summary>
    /// Gets or sets the orientation of the asset that determines how it is painted.
    /// </summary>
    [PublicAPI]
    MathOrientation Orientation { get; set; }

    /// <summary>
    /// The Measure in regards to a segment.
    /// </summary>
    [NotNull, PublicAPI]
    new DoubleWithTolerance Measure { get; set; }

    /// <summary>
    /// The Offset in regards to a segment.
    /// </summary>
    [NotNull, PublicAPI]
    new DoubleWithTolerance Offset { get; set; }
}
