using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry;
namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a PointInfo that associates a specific point on a segment with a Measure and an Offset.
/// </summary>
public interface IPointInfo
{
    /// <summary>
    /// The Measure in regards to a segment.
    /// </summary>
    [NotNull]
    DoubleWithTolerance Measure { get; }

    /// <summary>
    /// The Offset in regards to a segment.
    /// </summary>
    [NotNull]
    DoubleWithTolerance Offset { get; }

    /// <summary>
    /// Gets the orientation of the asset that determines how attached assets are placed on the associated segment.
    /// By default the orientation is the segment tangent orientation at the point where the asset is attached to the segment.
    /// Therefore, the asset is always placed on the segment orthogonal to this orientation.
    /// </summary>
    MathOrientation Orientation { get; }

    /// <summary>
    /// Gets the orientation of the asset that determines how it is painted.
    /// </summary>
    MathOrientation? Direction { get; }
}
