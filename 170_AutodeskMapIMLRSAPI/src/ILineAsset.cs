using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Denotes a mutable LRS asset associated with a polyline and possibly a offset line.
/// </summary>
public interface ILineAsset : IAsset
{
    /// <summary>
    /// The PointInfo of the start of the line segment.
    /// </summary>
    [PublicAPI, NotNull]
    IPointInfo StartPoint { get; set; }

    /// <summary>
    /// The PointInfo of the end of the line segment.
    /// </summary>
    [PublicAPI, NotNull]
    IPointInfo EndPoint { get; set; }

    /// <summary>
    /// The total length of the line, measured in the spatial units of the underlying coordinate system. 
    /// </summary>
    [PublicAPI]
    double Length { get; }

    /// <summary>
    /// The geometry aspect of the line.
    /// </summary>
    [PublicAPI, CanBeNull]
    LineString Geometry { get; set; }

    /// <summary>
    /// Return true if the line is a offset line.
    /// </summary>
    [PublicAPI]
    bool Parallel { get; }

    /// <summary>
    /// Indicates if the line should be trimmed to the targeted segments.
    /// </summary>
    [PublicAPI]
    bool TrimLine { get; set; }

    /// <summary>
    /// Return true if the line is reversed.
    /// </summary>
    [PublicAPI]
    bool Reversed { get; set; }
}
