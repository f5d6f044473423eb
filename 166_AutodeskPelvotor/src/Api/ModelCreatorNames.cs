/*
 * Holds a fixed set of string identifiers, each exposed as a static read-only property whose
 * getter returns the same literal on every read. Values take two shapes: a bare token, or a token
 * after a shared colon-separated prefix. Code comparing against them must match the whole string,
 * prefix included.
 */
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api
{
	public sealed class ModelCreatorNames
	{
		#region Model Creator Name

		public static string AutodeskRealDwgReader => "lcodpdbx0";

		public static string The3DStudioReader => "lcodp3ds0";

		/// <summary>
		/// Every value from here through ZAndFReader has the same prefix before the colon; only the
		/// part after it differs.
		/// </summary>
		public static string MicrostationReader => "LcNwcLoaderPlugin:lclddgn";
		public static string VrmlReader => "LcNwcLoaderPlugin:lcldvrml";
		public static string SatReader => "LcNwcLoaderPlugin:lcldacis";
		public static string AsciiLaserReader => "LcNwcLoaderPlugin:lcldasciiscan";
		public static string DwfReader => "LcNwcLoaderPlugin:lclddwf";
		public static string Cis2Reader => "LcNwcLoaderPlugin:lcldfeacis2";
		public static string IfcReader => "LcNwcLoaderPlugin:lcldfeaifc";
		public static string StepReader => "LcNwcLoaderPlugin:lcldfeastep";
		public static string IgesReader => "LcNwcLoaderPlugin:lcldiges";
		public static string InventorReader => "LcNwcLoaderPlugin:lcldinv";
		public static string FaroReader => "LcNwcLoaderPlugin:lcldiqv";
		public static string JTOpenReader => "LcNwcLoaderPlugin:lcldjtopen";
		public static string LeicaReader => "LcNwcLoaderPlugin:lcldleica";
		public static string ParasolidReader => "LcNwcLoaderPlugin:lcldparasolid";
		public static string RieglReader => "LcNwcLoaderPlugin:lcldriegl";
		public static string RvmReader => "LcNwcLoaderPlugin:lcldrvm";
		public static string SketchUpReader => "LcNwcLoaderPlugin:lcldskp";
		public static string StlReader => "LcNwcLoaderPlugin:lcldstl";
		public static string ZAndFReader => "LcNwcLoaderPlugin:lcldzf";

		public static string RevitExporter => "nwexportrevit";
		public static string MaxExporter => "nwexportviz";
		public static string MicrostationExporter => "nwexportustn";
		public static string ArchicadExporter => "nwexportarch";

		#endregion Model Creator Name

		/// <summary>
		/// Private so that no instance can be created; every member is static and read through the
		/// type.
		/// </summary>
		private ModelCreatorNames() { }
	}
}
