using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.Workflows;
using Autodesk.Map.IM.Update;
using System;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Resources = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	[StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
	public class Version30003 : DocumentStructureUpdateVersionBase
	{
		#region Fields

		private System.Resources.ResourceManager _resourcesManager;

		#endregion

		#region Properties

		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(3, 0, 3);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version30003Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		#endregion Properties

		#region Helper Functions

		/// <summary>
		/// Loads the resource manager lazily on first use and looks up a localized string in the
		/// culture of the module resources; the result may be null when the key is missing.
		/// </summary>
		private string GetString(string englishName)
		{
			if (_resourcesManager == null)
				_resourcesManager = new System.Resources.ResourceManager(
				  "Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", GetType().Assembly);

			string localizedStr = _resourcesManager.GetString(englishName,
																	Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Culture);
			return localizedStr;
		}
		#endregion Helper Functions

		/// <summary>
		/// This method is called to update existing db-level objects as part of the process of updating the documents structure
		/// </summary>
		public override void UpdateStructure()
		{
			// Only the workflows are recreated in this step.
			CreateOrReplaceWorkflows.CreateOrUpdate(this);
		}

	}
}
