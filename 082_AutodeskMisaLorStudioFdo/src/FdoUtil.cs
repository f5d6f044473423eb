using System;

using System.IO;

namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// Generalizes and converts ShapeFiles to SDF or SQLite
	/// </summary>
	public partial class FdoUtil
	{

		/// <summary>
		/// Converts a shape file to SDF format
		/// </summary>
		///
		/// <params name="srcFilePath">Path of shp file. Should have associated .shx and .dbf files</params>
		/// <params name="destFilePath">Desired path of output file</params>
		/// <params name="defaultCoordSys">FDO-compatible WKT coordinate system to set as default for the new SDF file</params>
		unsafe static public void ConvertShpToSdf(String srcFilePath, String destFilePath, String defaultCoordSys)
		{
			// No generalization is done here, so the percentage of 0 is ignored; only the format
			// conversion and the default coordinate system apply.
			PostProcess(srcFilePath, destFilePath, false, 0, false, defaultCoordSys);
		}

		/// <summary>
		/// Converts a shape file to SDF format with generalized geometry
		/// </summary>
		///
		/// <params name="srcFilePath">Path of shp file. Should have associated .shx and .dbf files</params>
		/// <params name="destFilePath">Desired path of output file</params>
		/// <params name="percentage">
		///		The value by which to reduce the geometry's precision.
		/// </params>
		/// <params name="closedPolylinesAsPolygons">
		///		True to convert closed polylines into polygons
		/// </params>
		/// <params name="defaultCoordSys">FDO-compatible WKT coordinate system to set as default for the new SDF file</params>
		unsafe static public void ConvertShpToGeneralizedSdf(String srcFilePath, String destFilePath, String defaultCoordSys, double percentage, bool closedPolylinesAsPolygons)
		{
			// Same path as GeneralizeSdf, but the source here is a shape file, so its .shx and
			// .dbf must sit beside it.
			PostProcess(srcFilePath, destFilePath, true, percentage, closedPolylinesAsPolygons, defaultCoordSys);
		}

		/// <summary>
		/// Generalizes geometry in an SDF file
		/// </summary>
		///
		/// <params name="srcFilePath">Path of sdf file.</params>
		/// <params name="destFilePath">Desired path of output file</params>
		/// <params name="percentage">
		///		The value by which to reduce the geometry's precision.
		/// </params>
		/// <params name="closedPolylinesAsPolygons">
		///		True to convert closed polylines into polygons
		/// </params>
		/// <params name="missingWkt">FDO-compatible WKT coordinate system to set as default for the new SDF file. May be null.</params>
		unsafe static public void GeneralizeSdf(String srcFilePath, String destFilePath, double percentage, bool closedPolylinesAsPolygons, String missingWkt)
		{
			// The missing WKT is passed as given; a null value leaves the coordinate system as it
			// is.
			PostProcess(srcFilePath, destFilePath, true, percentage, closedPolylinesAsPolygons, missingWkt);
		}

		/// <summary>
		/// Same as the overload above with no default coordinate system, so null goes through.
		/// </summary>
		unsafe static public void GeneralizeSdf(String srcFilePath, String destFilePath, double percentage, bool closedPolylinesAsPolygons)
		{
			PostProcess(srcFilePath, destFilePath, true, percentage, closedPolylinesAsPolygons, null);
		}

		/// <summary>
		/// The trailing true selects the SQLite form of PostProcess; the other arguments mean the
		/// same as for SDF.
		/// </summary>
		unsafe static public void GeneralizeSQLite(String srcFilePath, String destFilePath, double percentage, bool closedPolylinesAsPolygons, String missingWkt)
		{
			PostProcess(srcFilePath, destFilePath, true, percentage, closedPolylinesAsPolygons, missingWkt, true);
		}

		/// <summary>
		/// No default coordinate system is given, so null goes through, as in the SDF overload.
		/// </summary>
		unsafe static public void GeneralizeSQLite(String srcFilePath, String destFilePath, double percentage, bool closedPolylinesAsPolygons)
		{
			PostProcess(srcFilePath, destFilePath, true, percentage, closedPolylinesAsPolygons, null, true);
		}
/////////////////////
// Fix SDF Missing Wkt
/////////////////////
    public static void FixSdfMissingWkt(String srcFilePath, String destFilePath, String missingWkt)
    {
        // Generalization is off, so the 100 percentage has no effect; only the missing WKT is
        // written to the copy.
        PostProcess(srcFilePath, destFilePath, false, 100, false,  missingWkt);
    }

    /// <summary>
    /// Same as FixSdfMissingWkt except that the trailing true targets SQLite.
    /// </summary>
    public static void FixSQLiteMissingWkt(String srcFilePath, String destFilePath, String missingWkt)
    {
        PostProcess(srcFilePath, destFilePath, false, 100, false,  missingWkt, true);
    }

    /////////////////////
    // Free String
    /////////////////////
    public static unsafe void FreeString(char* s)
    {
        // char* memory was allocated in unmanaged (C++) code
        System.Runtime.InteropServices.Marshal.FreeHGlobal( (System.IntPtr)s);
    }

    /////////////////////
    // Generalize Polygon
    // Helper function called by unmanaged code
    /////////////////////
    static public unsafe int* GeneralizePolygon( int* polygon, double percentage)
    {
        // The int pointers carry FdoIPolygon pointers for unmanaged callers and are cast back
        // before the typed overload runs.
        return (int*) GeneralizePolygon((FdoIPolygon*)polygon, percentage);
    }

/* common helper functions */

        static private  void PostProcess(String srcFilePath, String destFilePath, bool generalize, double percentage, bool closedPolylinesAsPolygons, String defaultCoordSys)
        {
            // The six-argument form always means SDF; SQLite callers pass true to the
            // seven-argument form.
            PostProcess(srcFilePath, destFilePath, generalize, percentage, closedPolylinesAsPolygons, defaultCoordSys, false);
        }
	}		//end of FdoUtil
}
