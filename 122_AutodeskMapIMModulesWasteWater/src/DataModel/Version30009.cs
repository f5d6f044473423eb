using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	public class Version30009 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(3, 0, 9);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Properties.Resources.Version30009Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// Remove attributes of the inspection class which are not used any longer:
		/// COMMENTS, IS_HANDOVER, MANUFACTURER_TYPE and UFIS_CONSTRUCTIONNUMBER
		/// </summary>
		public override void UpdateStructure()
		{
			FeatureClass sectionClass;
			Attribute attribute;

			sectionClass = TBConnection.FeatureClasses["WW_INSPECTION"];
			attribute = sectionClass.Attributes["COMMENTS"];
			// Each attribute is removed only when it exists, so a document that lacks some of them
			// still updates.
			if (attribute != (Attribute)null)
			{
				sectionClass.Attributes.Remove(attribute);
			}

			attribute = sectionClass.Attributes["IS_HANDOVER"];
			if (attribute != (Attribute)null)
			{
				sectionClass.Attributes.Remove(attribute);
			}

			attribute = sectionClass.Attributes["MANUFACTURER_TYPE"];
			if (attribute != (Attribute)null)
			{
				sectionClass.Attributes.Remove(attribute);
			}

			attribute = sectionClass.Attributes["UFIS_CONSTRUCTIONNUMBER"];
			if (attribute != (Attribute)null)
			{
				sectionClass.Attributes.Remove(attribute);
			}
		}
	}
}
