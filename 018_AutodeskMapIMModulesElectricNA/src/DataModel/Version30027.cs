/*
 * Links electrical feature classes to structure classes through attribute relations. An electrical
 * class with FID_EXTERNAL_STRUCTURE gets an "L" relation to the FID of every structural node
 * class. One with FID_STRUCTURE gets an "N" relation to every structural class. A class missing
 * either column gets a user-and-log message, and that part is skipped while the other is still
 * processed.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{

	public class Version30027 : DocumentStructureUpdateVersionBase
	{
		public override VersionNumber Version
		{
			get
			{
				return new VersionNumber(3, 0, 27);
			}
		}

		public override string Commentary
		{
			get
			{
				return Resources.Version30027Description;
			}
		}

		public override bool UpdateCondition
		{
			get
			{
				return true;
			}
		}

		public override void UpdateStructure()
		{
			ElectricHelper electricHelper = ElectricHelper.GetInstance(TBConnection);
			IList<FeatureClass> structuralNodeClasses = StructuralNode.GetStructuralNodeFeatureClasses(TBConnection);
			IList<FeatureClass> electricalClasses = electricHelper.GetElectricalFeatureClasses();
			IList<FeatureClass> structuralClasses = electricHelper.GetStructuralFeatureClasses();
			foreach (FeatureClass electricalClass in electricalClasses)
			{
				if (!electricalClass.Attributes.Contains(ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE))
				{
					SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Resources.exception_ElectricFeature0NoAttribute1, new object[]
					{
						electricalClass.Caption,
						ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE
					});
				}
				else
				{
					foreach (FeatureClass structuralNodeClass in structuralNodeClasses)
					{
						// A structural node class without the vertical or horizontal attribute
						// only produces a message; the relation on the next line is still added.
						if (!structuralNodeClass.Attributes.Contains(StructuralNode.ATTRIBUTE_VER) || !structuralNodeClass.Attributes.Contains(StructuralNode.ATTRIBUTE_HOR))
						{
							SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Resources.exception_StructureNode0NoAttributes12, new object[]
							{
								structuralNodeClass.Caption,
								StructuralNode.ATTRIBUTE_VER,
								StructuralNode.ATTRIBUTE_HOR
							});
						}
						this.AddAttributeRelation(electricalClass.Name, ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE, structuralNodeClass.Name, "FID", "L");
					}
				}
				// Checked on its own, so a missing FID_EXTERNAL_STRUCTURE does not prevent the
				// FID_STRUCTURE relations.
				if (!electricalClass.Attributes.Contains("FID_STRUCTURE"))
				{
					SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Resources.exception_ElectricFeature0NoAttribute1, new object[]
					{
						electricalClass.Caption,
						"FID_STRUCTURE"
					});
				}
				else
				{
					foreach (FeatureClass structuralClass in structuralClasses)
					{
						this.AddAttributeRelation(electricalClass.Name, "FID_STRUCTURE", structuralClass.Name, "FID", "N");
					}
				}
			}
		}
	}
}
