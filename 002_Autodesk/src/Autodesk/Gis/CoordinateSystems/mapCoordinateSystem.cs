/*
 * Describes coordinate systems in two ways. MapCoordinateSystemEntry is a read-only record of a
 * code, a projection, a datum and an ellipsoid, each with a description string; its fields are
 * internal, so only code inside the assembly can fill them. MapCoordinateSystem wraps a pointer to
 * a native coordinate system object and hands that pointer to native callers. Its Release method
 * works like the transform wrapper's: it suppresses finalization and then runs the finalizer logic
 * directly.
 */
using System;
using System.Runtime;

namespace Autodesk.Gis.CoordinateSystems
{
#region MGCoordinateSystemEntry
    /// <summary>
    /// Each property only returns its field, and the parameterless constructor leaves every string
    /// null until assembly code assigns it.
    /// </summary>
    public class MapCoordinateSystemEntry
    {
        internal string		      m_code;
	    internal string		      m_description;
	    internal string		      m_projection;
        internal string		      m_projectionDescription;
	    internal string		      m_datum;
        internal string		      m_datumDescription;
	    internal string		      m_ellipsoid;
        internal string		      m_ellipsoidDescription;

        #region Constructors/Destructors

        public MapCoordinateSystemEntry()
        { }

        #endregion

	    // Accessors
	    public string Code
        {
            get
            {
                return m_code;
            }
        }

	    public string Description
        {
            get
            {
                return m_description;
            }
        }

	    public string Projection
        {
            get
            {
                return m_projection;
            }
        }

	    public string ProjectionDescription
        {
            get
            {
                return m_projectionDescription;
            }
        }

	    public string Datum
        {
            get
            {
                return m_datum;
            }
        }

	    public string DatumDescription
        {
            get
            {
                return m_datumDescription;
            }
        }

	    public string Ellipsoid
        {
            get
            {
                return m_ellipsoid;
            }
        }

	    public string EllipsoidDescription
        {
            get
            {
                return m_ellipsoidDescription;
            }
        }
    }
#endregion

#region MapCoordinateSystem

    public partial class MapCoordinateSystem
    {
        /// <summary>
        /// The native object this wrapper stands for, handed out as-is by GetMapCoordSys.
        /// </summary>
        unsafe MgCoordinateSystem*  m_pCoordSys;

        /// <summary>
        /// Returns the stored pointer itself, typed as void*, so callers see the same native object
        /// and must cast it back to use it.
        /// </summary>
        public unsafe void* GetMapCoordSys()
        {
            return m_pCoordSys;
        }

        public void Release()
        {
            // Suppressing first keeps the garbage collector from finalizing this object again
            // after the explicit call.
            GC.SuppressFinalize(this); 
            Finalize();
        }
    }
#endregion
}
