using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	[StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
	public class Version20002 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(2, 0, 2);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version20002Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// This method is called to update existing db-level objects as part of the process of updating the documents structure
		/// </summary>
		public override void UpdateStructure()
		{
			// The workflows are recreated here again so that their definitions match this version.
			CreateOrReplaceWorkflows.CreateOrUpdate(this);
		}
	}
	
}
