using System;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
	/// <summary>
	/// Represents information on the version of a database used.
	/// </summary>
	[Obsolete("Moved to Autodesk.Map.IM.Data.DAL.Oracle.", true)]
	public class OracleDatabaseVersion : Oracle.OracleDatabaseVersion
	{
		/// <summary>
		/// Creates a new <see cref="OracleDatabaseVersion"/> object based on passed in version information string.
		/// </summary>
		/// <param name="fullVersionString">Full string returned by the database server representing this version and any additional details on this specific install.</param>
		public OracleDatabaseVersion(string fullVersionString)
			: base(fullVersionString)
		{
		}
	}
}
