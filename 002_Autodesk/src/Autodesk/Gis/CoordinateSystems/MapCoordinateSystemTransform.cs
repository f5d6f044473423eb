/*
 * Pairs a source and a destination coordinate system with a pointer to a native transform object,
 * and reports whether the two can be used together. Release suppresses finalization and then runs
 * the finalizer logic at once, so the garbage collector does not run it again later.
 */
using System;

namespace Autodesk.Gis.CoordinateSystems
{
    public partial class MapCoordinateSystemTransform
    {
        MapCoordinateSystem    m_sourceCoordSys;
        MapCoordinateSystem    m_destCoordSys;
        unsafe MgCoordinateSystemTransform*
                               m_transform;

        public MapCoordinateSystem SourceCoordinateSystem
        {
            set
            {
                m_sourceCoordSys = value;
            }
            get
            {
                return m_sourceCoordSys;
            }
        }

        public MapCoordinateSystem DestinationCoordinateSystem
        {
            set
            {
                m_destCoordSys = value;
            }
            get 
            {
                return m_destCoordSys;
            }
        }

        public bool IsCompatible
        {
            get
            {
                // True only when both systems are arbitrary or neither is: a source with
                // IsArbitrary true and a destination with false gives false. If either system was
                // never set, the member access throws a NullReferenceException.
                return (m_sourceCoordSys.IsArbitrary == m_destCoordSys.IsArbitrary) ?
                        true : false;
            }
        }

        public void Release()
        {
            // Suppressing first takes the object off the finalization queue before the explicit
            // cleanup call runs.
            GC.SuppressFinalize(this); 
            Finalize();
        }
    }
}
