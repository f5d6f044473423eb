using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	public class Version30006 : DocumentStructureUpdateVersionBase
	{
		#region Fields

		private System.Resources.ResourceManager _resourcesManager;

		#endregion

		#region Properties

		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(3, 0, 6);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30006Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		#endregion Properties

		#region Helper Functions

		/// <summary>
		/// Loads the resource manager lazily on first use and looks up a localized string in the
		/// culture of the module resources.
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
			FeatureClass observationClass;

			// Each observation class gets one before-delete rule and one after-delete rule.
			observationClass = TBConnection.FeatureClasses["WW_SECTION_OBSERVE"];
			AddFeatureRule("WW_DeleteSectionObservation_BD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", observationClass);
			AddFeatureRule("WW_DeleteSectionObservation_AD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", observationClass);
			observationClass = TBConnection.FeatureClasses["WW_MANHOLE_OBSERVE"];
			AddFeatureRule("WW_DeleteManholeObservation_BD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", observationClass);
			AddFeatureRule("WW_DeleteManholeObservation_AD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", observationClass);
			observationClass = TBConnection.FeatureClasses["WW_SITE_OBSERVE"];
			AddFeatureRule("WW_DeleteSiteObservation_BD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", observationClass);
			AddFeatureRule("WW_DeleteSiteObservation_AD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", observationClass);


		}
	}
}
