/*
 * Oracle variant of the 20.025 upgrade. It creates and compiles the el_util package from scripts
 * embedded in the assembly that holds CrossSection, then registers label regeneration for ids 890
 * to 897. The override does not call the base method. On this path the origin label-text rule and
 * the label definitions from CommonVersion20025 are not written.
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
	/// This Class is used to upgrade the DataFile from Database Version 20.025 to Database version 21.000.
	/// </summary>
	class OracleVersion20025 : CommonVersion20025
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 21.000.
		/// </summary>
		/// <param name="version20025"></param>
		public override void UpdateStructure( Version20025 version20025 )
		{
			// The package spec runs before the body, as Oracle needs the spec to exist when the
			// body is created.
			string statement = GetEmbeddedResource( "Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pks" );
			using ( Command command = new Command( statement, version20025.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			version20025.SendUpdateInfoMessage( Resources.PackageCreated, "EL_UTIL.pks" );

			statement = GetEmbeddedResource( "Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pkb" );
			using ( Command command = new Command( statement, version20025.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			version20025.SendUpdateInfoMessage( Resources.PackageCreated, "EL_UTIL.pkb" );

			// Recompiles the package after both parts are in place.
			string plsql_statement = "ALTER PACKAGE el_util COMPILE";
			using ( Command command = new Command( plsql_statement, version20025.TBConnection ) )
			{
				command.ExecuteNonQuery();
			}
			for ( int i = 890; i <= 897; i++ )
			{
				AddLabelRegenerationDefinition( version20025, i );
			}
		}

		/// <summary>
		/// Returns an empty string when the resource is not found. A single trailing "/" is
		/// stripped only if it is the very last character: "END;\n/" becomes "END;\n", but
		/// "END;\n/\r\n" keeps its slash, since CRLF is replaced only afterwards.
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
