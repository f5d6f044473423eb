using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Graphic
{
  /// <summary>
  /// Coordinate system description.
  /// </summary>
  public interface ICsDescription : IEquatable<ICsDescription>
  {
    /// <summary>
    /// ID of the coordinate system.
    /// </summary>
    Int64 Id { get; }

    /// <summary>
    /// Name of the coordinate system.
    /// </summary>
    [CanBeNull]
    string Name { get; }

    /// <summary>
    /// Geometry Well Known Text of the coordinate system.
    /// </summary>
    [CanBeNull]
    string Wkt { get; }
  }
}
