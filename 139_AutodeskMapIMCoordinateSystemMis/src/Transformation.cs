/*
 * Adapts an engine coordinate transform to the API Transformation base class, which holds the
 * source and target systems and whose IsTransformationNeeded flag picks the path. Transform either
 * runs the engine on easting and northing or copies them, turning engine errors into
 * InvalidConversionException; disposal frees the engine transform once.
 */
using Autodesk.Map.IM.CoordinateSystem.API;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
    internal class Transformation : API.Transformation
    {
        private MgCoordinateSystemTransform transformation;
        private bool disposed;

        internal Transformation(
            MgCoordinateSystemTransform theTransformation, 
            ICoordinateSystem from, 
            ICoordinateSystem to, 
            bool autodispose) 
            : base(from, to, autodispose)
        {
            transformation = theTransformation;
        }

        public override Coordinate Transform(Coordinate coordinate)
        {
            try
            {
                if (IsTransformationNeeded)
                {
                    var resultCoordinate = transformation.Transform(coordinate.Easting, coordinate.Northing);
                    return new Coordinate(resultCoordinate.GetX(), resultCoordinate.GetY());
                }
                // When no conversion is needed, a new Coordinate with the same easting and
                // northing is returned rather than the input object.
                return new Coordinate(coordinate.Easting, coordinate.Northing);
            }
            catch (MgException exception)
            {
                // The names of both systems go into the exception so the caller can see which pair
                // failed.
                throw new InvalidConversionException(
                    "MisaLor exception: " + exception.GetExceptionMessage(),
                    From.Name,
                    To.Name,
                    exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                base.Dispose(disposing);
                // The engine transform is released only on explicit disposal, after the base class
                // is disposed; the flag turns later calls into no-ops.
                if (disposing)
                {
                    if (null != transformation)
                    {
                        transformation.Dispose();
                        transformation = null;
                    }
                }
                disposed = true;
            }
        }
    }
}
