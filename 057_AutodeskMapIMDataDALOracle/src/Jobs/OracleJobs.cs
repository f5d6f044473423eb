/*
 * Oracle-specific job handling that passes its connection to the shared base class and recompiles
 * the JOB3 database package on that connection.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Command = Autodesk.Map.IM.Data.Provider.Command;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Jobs
{
	/// <summary>
	/// Is a collection of all methods to handle LWJobs
	/// </summary>
	public class OracleJobs : Autodesk.Map.IM.Data.DAL.Jobs.Common.CommonJobs
	{
		public OracleJobs(TBConnection tbConnection)
			: base(tbConnection)
		{
		}

		public override void ReCompileJobPackage()
		{
			// The using declaration disposes the command when the method returns.
			using var command = new Command("ALTER PACKAGE JOB3 COMPILE", (Connection)TbConnection);
			command.ExecuteNonQuery();
		}
	}
}
