/*
 * Wraps an MgDisposable so it can be used as an IDisposable. The first Dispose disposes the
 * target, later calls do nothing, and a null target is rejected at construction.
 */
using System;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  internal class MisaLorDisposable<T> : IDisposable where T : MgDisposable
  {
    private bool disposed;

    public T Target { get; private set; }

    public MisaLorDisposable(T target)
    {
      if (target == null)
      {
        throw new ArgumentNullException("target");
      }

      Target = target;
    }

    public void Dispose()
    {
      if (disposed)
      {
        return;        
      }

      Target.Dispose();
      disposed = true;
      GC.SuppressFinalize(this);
    }
  }
}
