using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common
{
	/// <summary>
	/// This Class is used to upgrade the DataFile from Database Version 30.010 to Database version 40.002.
	/// </summary>
	public class CommonVersion30010 : IVersion30010
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 40.002.
		/// </summary>
		/// <param name="version30010"></param>
		public void UpdateStructure( Version30010 version30010 )
		{

		}
	}
}
