using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
using System;
using System.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	public class Version30001 : DocumentStructureUpdateVersionBase
	{

		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(3, 0, 1);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version30001Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// This method is called to update existing db-level objects as part of the process of updating the documents structure
		/// </summary>
		public override void UpdateStructure()
		{
			// The actual 3.0.1 changes are carried out by the factory of the WasteWater module.
			WasteWaterDataModelFactory wwdmf = ModulesDataModelFactory.GetInstance<WasteWaterDataModelFactory>(TBConnection, "WasteWater");

			var verFactory = wwdmf.GetVersion30001();

			verFactory.UpdateStructure(this);
		}
	}
}
