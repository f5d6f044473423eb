/*
 * Oracle variant of the 30.004 upgrade. It creates the el_util package spec and body from embedded
 * scripts, reports each step, and then recompiles the package. The class implements IVersion30004
 * directly instead of extending CommonVersion30004, so none of the segment label steps run through
 * it.
 */
using System;
using System.IO;
using System.Reflection;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Oracle
{
	/// <summary>
	/// This Class is used to upgrade the DataFile from Database Version 30.004 to Database version 30.005.
	/// </summary>
	class OracleVersion30004 : IVersion30004
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 30.005.
		/// </summary>
		/// <param name="version30004"></param>
		public void UpdateStructure( Version30004 version30004 )
		{
			// The spec must exist before the body is created.
			string statement = GetEmbeddedResource( "Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pks" );
			using ( Command command = new Command( statement, version30004.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			version30004.SendUpdateInfoMessage( Resources.PackageCreated, "EL_UTIL.pks" );

			statement = GetEmbeddedResource( "Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pkb" );
			using ( Command command = new Command( statement, version30004.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			version30004.SendUpdateInfoMessage( Resources.PackageCreated, "EL_UTIL.pkb" );

			// Compiles the package once both parts have been created.
			string plsql_statement = "ALTER PACKAGE el_util COMPILE";
			using ( Command command = new Command( plsql_statement, version30004.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Reads the named script from the assembly holding CrossSection and returns "" if it is
		/// missing. It drops one trailing "/" only when that is the final character; a slash
		/// followed by a newline stays. CRLF line ends are then turned into LF.
		/// </summary>
		private string GetEmbeddedResource( string resourceName )
		{
			string statement = "";
			Assembly objAssembly = Assembly.GetAssembly( typeof( Autodesk.Map.IM.Modules.Electric.Common.API.CrossSection ) );
			Stream objStream = objAssembly.GetManifestResourceStream( resourceName );
			if ( objStream != null )
			{
				TextReader objReader = new StreamReader( objStream );
				statement = objReader.ReadToEnd();
				objReader.Close();
			}
			if ( statement.EndsWith( "/", StringComparison.Ordinal ) )
			{
				statement = statement.Remove( statement.Length - 1 );
			}
			statement = statement.Replace( "\r\n", "\n" );
			return statement;
		}
	}
}
