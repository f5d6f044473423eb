/*
 * Builds Transformation objects from two CoordinateSystem instances of this assembly by asking a
 * new engine factory for a transform between their engine systems. Input is checked in order:
 * nulls first, then other ICoordinateSystem implementations, then disposed systems, each raising
 * its own exception.
 */
using System;
using Autodesk.Map.IM.CoordinateSystem.API;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
    public class Transformations : ITransformations
    {
        public Transformations()
        {
        }

    	public ITransformation Create(ICoordinateSystem from, ICoordinateSystem to)
    	{
    		return Create(from, to, false);
    	}

        public ITransformation Create(ICoordinateSystem from, ICoordinateSystem to, bool autoDispose)
        {
            if (null == from || null == to)
            {
                throw new ArgumentNullException();
            }
            // This check must come before the casts below, since an 'as' cast of another
            // implementation gives null and reading MgCoordSys from it would fail.
            if (!(from is CoordinateSystem) || !(to is CoordinateSystem))
            {
                throw new ArgumentException("Both parameters from and to have to be instances of " + typeof (CoordinateSystem));
            }

            if (from.IsDisposed || to.IsDisposed)
            {
                throw new ArgumentException("At least one of the ICoordinateSystem instances 'from' or 'to' has already been disposed");
            }

            var factory = new MgCoordinateSystemFactory();
            var transformation = factory.GetTransform(
                (from as CoordinateSystem).MgCoordSys,
                (to as CoordinateSystem).MgCoordSys);

            // The engine transform is handed to the Transformation, which disposes it when that
            // object is disposed.
            return new Transformation(transformation, from, to, autoDispose);
        }

    	public void Dispose()
        {
        }
    }
}
