/*
 * Oracle variant of the 30.010 upgrade, identical in steps to OracleVersion30004. It creates the
 * el_util spec and then its body from embedded scripts, reports each step, and recompiles the
 * package. The data model changes nothing else at this version.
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
	/// This Class is used to upgrade the DataFile from Database Version 30.010 to Database version40.002.
	/// </summary>
	class OracleVersion30010 : IVersion30010
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 40.002.
		/// </summary>
		/// <param name="version30010"></param>
		public void UpdateStructure( Version30010 version30010 )
		{
			// Spec first, since the body needs it.
			string statement = GetEmbeddedResource( "Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pks" );
			using ( Command command = new Command( statement, version30010.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			version30010.SendUpdateInfoMessage( Resources.PackageCreated, "EL_UTIL.pks" );

			statement = GetEmbeddedResource( "Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pkb" );
			using ( Command command = new Command( statement, version30010.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			version30010.SendUpdateInfoMessage( Resources.PackageCreated, "EL_UTIL.pkb" );

			// Compiles the package after spec and body are both in place.
			string plsql_statement = "ALTER PACKAGE el_util COMPILE";
			using ( Command command = new Command( plsql_statement, version30010.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns "" when the resource is absent. A trailing "/" is removed only when it is the
		/// last character, so "END;\n/" becomes "END;\n". The removal happens before CRLF is
		/// changed to LF.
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
