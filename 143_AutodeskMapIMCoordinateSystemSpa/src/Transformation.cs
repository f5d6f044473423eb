/*
 * Carries a library transformation between two coordinate systems and applies it to one point at a
 * time. Transform copies easting and northing into locals, lets the library change them in place
 * and returns a new Coordinate. When IsTransformationNeeded is false, the input values are copied
 * unchanged. Library errors become InvalidConversionException naming both systems. Disposal runs
 * the base disposal first and then disposes the library transformation once.
 */
using Autodesk.Gis.Map.SpatialReferenceMgd;
using OSGeo.MisaLor;
using Autodesk.Map.IM.CoordinateSystem.API;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  internal class Transformation : API.Transformation
  {
    private readonly AcMapCoordinateSystemTransformation mapTransformation;

    private bool disposed;

    internal Transformation(AcMapCoordinateSystemTransformation transformation, ICoordinateSystem sourceCoordinateSystem, ICoordinateSystem targetCoordinateSystem, bool autodispose)
      : base(sourceCoordinateSystem, targetCoordinateSystem, autodispose)
    {
      mapTransformation = transformation;
    }

    public override Coordinate Transform(Coordinate coordinate)
    {
      try
      {
        if (IsTransformationNeeded)
        {
          double x = coordinate.Easting;
          double y = coordinate.Northing;

          mapTransformation.Transform(ref x, ref y);

          return new Coordinate(x, y);
        }
        else
        {
          return new Coordinate(coordinate.Easting, coordinate.Northing);
        }
      }
      catch (MgException e)
      {
        throw new InvalidConversionException("SpatialReference exception: " + e.GetExceptionMessage(), From.Name, To.Name, e);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (!disposed)
      {
        base.Dispose(disposing);
        if (disposing && mapTransformation != null)
        {
          mapTransformation.Dispose();
        }
        disposed = true;
      }
    }
  }
}
