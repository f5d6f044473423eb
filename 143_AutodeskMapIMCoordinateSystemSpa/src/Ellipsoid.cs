/*
 * Holds ellipsoid values copied out of the library's ellipsoid definition. CoordinateSystem sets
 * them through the internal setters, and callers can only read them. Dispose only sets a flag,
 * because the object holds no library resource.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  public class Ellipsoid : Autodesk.Map.IM.CoordinateSystem.API.IEllipsoid
  {
    #region IDisposable Members

    private bool disposed;

    #endregion

    internal Ellipsoid()
    {
    }

    [CanBeNull]
    public string Description { get; internal set; }

    public double FlatteningRatio { get; internal set; }

    public double Eccentricity { get; internal set; }

    [NotNull]
    public string Name { get; internal set; }

    public double SemiMajorAxis { get; internal set; }

    public double SemiMinorAxis { get; internal set; }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        disposed = true;
      }
    }

    #endregion
  }
}
