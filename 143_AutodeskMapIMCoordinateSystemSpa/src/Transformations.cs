/*
 * Builds Transformation objects between two coordinate systems of this library. Both arguments
 * must be non-null, undisposed CoordinateSystem instances, because the library transformation is
 * loaded from their wrapped definitions; other ICoordinateSystem implementations are rejected.
 * Load and initialization failures mean that no transformation exists and give null, while other
 * library errors are wrapped as CoordinateSystemException. The two-argument overload passes
 * autoDispose as false, and Dispose does nothing.
 */
using System;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using OSGeo.MisaLor;
using Autodesk.Map.IM.CoordinateSystem.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  public class Transformations : ITransformations
  {
    [CanBeNull]
    public ITransformation Create(ICoordinateSystem sourceCoordinateSystem, ICoordinateSystem targetCoordinateSystem)
    {
      return Create(sourceCoordinateSystem, targetCoordinateSystem, false);
    }

    [CanBeNull]
    public ITransformation Create(ICoordinateSystem sourceCoordinateSystem, ICoordinateSystem targetCoordinateSystem, bool autoDispose)
    {
      if (sourceCoordinateSystem == null || targetCoordinateSystem == null)
      {
        throw new ArgumentNullException();
      }

      if (!(sourceCoordinateSystem is CoordinateSystem)
          || !(targetCoordinateSystem is CoordinateSystem))
      {
        throw new ArgumentException("Both parameters sourceCoordinateSystem and targetCoordinateSystem  have to be " +
                                    "instances of " + typeof(CoordinateSystem));
      }
      else if (sourceCoordinateSystem.IsDisposed ||
               targetCoordinateSystem.IsDisposed)
      {
        throw new ArgumentException("At least one of the ICoordinateSystem instances 'sourceCoordinateSystem' or " +
                                    "'targetCoordinateSystem' has already been disposed");
      }

      AcMapCoordinateSystemTransformation transformation;

      try
      {
        // Instances from CreateFromCode, CreateFromWKT and enumeration already hold their
        // definitions, which WrappedObject returns.
        transformation = AcMapCoordinateSystemTransformation.Load(((CoordinateSystem)sourceCoordinateSystem).WrappedObject,
                                                                  ((CoordinateSystem)targetCoordinateSystem).WrappedObject);
      }
      catch (AcMapCoordinateSystemLoadFailedException)
      {
        // A missing transformation is treated as a normal result, so callers must handle null.
        return null; // just not exists (not error)
      }
      catch (AcMapCoordinateSystemInitializationFailedException)
      {
        return null;
      }
      catch (MgException e)
      {
        throw new CoordinateSystemException("SpatialReference exception: " + e.GetExceptionMessage(), e);
      }

      // The new Transformation disposes the library transformation when it is itself disposed.
      return new Transformation(transformation, sourceCoordinateSystem, targetCoordinateSystem, autoDispose);
    }

    #region IDisposable Members

    public void Dispose()
    {
    }

    #endregion
  }
}
