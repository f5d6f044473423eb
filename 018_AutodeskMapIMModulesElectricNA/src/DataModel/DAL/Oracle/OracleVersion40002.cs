using System;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Oracle
{
	/// <summary>
	/// This Class is used to upgrade the DataFile from Database Version 40.002 to Database version50.009.
	/// </summary>
	class OracleVersion40002 : IVersion40002
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 50.009.
		/// </summary>
		/// <param name="version40002"></param>
		public void UpdateStructure( Version40002 version40002 )
		{
			 
		}
	}
}
