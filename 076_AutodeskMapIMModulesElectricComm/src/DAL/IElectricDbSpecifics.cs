using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Electric.Common.DAL
{
	/// <summary>
	/// Electric DB Specifics
	/// </summary>
	public interface IElectricDbSpecifics : IDbSpecificType
	{
		/// <summary>
		/// Returns the SQL Label text for the Cross Section Duct Class
		/// </summary>
		/// <param name="connection">The Connection</param>
		/// <returns>The Label Text</returns>
		String GetCrossSectionDuctSqlLabelText(Connection connection);

		/// <summary>
		/// Returns the SQL Label text for the Cross Section Conductor Class
		/// </summary>
		/// <param name="connection">The Connection</param>
		/// <returns>The Label Text</returns>
		String GetCrossSectionConductorSqlLabelText(Connection connection);

		/// <summary>
		/// Returns the SQL Label text for the Segment Duct Class
		/// </summary>
		/// <param name="connection">The Connection</param>
		/// <returns>The Label Text</returns>
		String GetSegmentDuctSqlLabelText(Connection connection);

		/// <summary>
		/// Returns the SQL Label text for the Segment Conductor Class
		/// </summary>
		/// <param name="connection">The Connection</param>
		/// <returns>The Label Text</returns>
		String GetSegmentConductorSqlLabelText(Connection connection);
	}
}
