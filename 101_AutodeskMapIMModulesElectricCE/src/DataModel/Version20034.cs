/*
 * Registers label regeneration for the EL_SNAPPOINT feature class, but only when EL_CS_ORIGIN has
 * a label feature class. UpdateStructure gathers the label definition ids already registered for
 * EL_SNAPPOINT. For each id from 890 to 897 that is not yet present, AddRegenerationDefinition
 * inserts a select statement for that id and then AddRules attaches the five RegenerateLabel rules
 * to the class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Update;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
	public class Version20034 : DocumentStructureUpdateVersionBase
	{
		public override VersionNumber Version
		{
			get
			{
				return new VersionNumber(2, 0, 34);
			}
		}

		public override string Commentary
		{
			get
			{
				return Properties.Resources.Version20034Description;
			}
		}

		public override bool UpdateCondition => true;

		public override void UpdateStructure()
		{
            FeatureClass snappointFC = TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            FeatureClass snappointLblFC = snappointFC.LabelFeatureClass;
            // Without a label feature class on EL_CS_ORIGIN nothing is registered, and the update
            // ends here.
            if (snappointLblFC == null)
            {
                return;
            }

            FeatureClass gcsLblFC = TBConnection.FeatureClasses["EL_SNAPPOINT"];
            ICollection<RegenerateLabel> allRegenLabels = TBConnection.RegenerateLabelList.GetLabels(gcsLblFC);
            // Ids already in the regenerate list are skipped rather than inserted twice. For
            // example, if 890 and 891 exist, only 892 through 897 are added.
            HashSet<long> existingLabelDefIds = new HashSet<long>();
            foreach(RegenerateLabel label in allRegenLabels)
            {
                existingLabelDefIds.Add(label.LabelDefID);
            }
            for(long i = 890; i <= 897; i++)
            {
                if (!existingLabelDefIds.Contains(i))
                {
                    AddRegenerationDefinition(i, gcsLblFC);
                }
            }
        }
        private void AddRegenerationDefinition(long labelDefId, FeatureClass featureClass)
        {
            // The query takes a snap point bound through $id and returns the fid of the
            // EL_CS_ORIGIN row it points at through fid_cs_origin.
            string statement =
"SELECT DISTINCT\r\n" +
"  el_cs_origin.fid\r\n" +
"FROM\r\n" +
"  el_cs_origin, el_snappoint\r\n" +
"WHERE\r\n" +
"  el_cs_origin.fid = el_snappoint.fid_cs_origin\r\n" +
"AND\r\n" +
"  el_snappoint.fid = $id\r\n";
            TBConnection.RegenerateLabelList.Insert(featureClass.ID, labelDefId, statement, "", true);
            AddRules(featureClass);
        }
        private void AddRules(FeatureClass fc)
        {
            // The AI, BU, AU, BD and AD rules all come from the same RegenerateLabelRules class in
            // BaseFeatureRules.dll and go on the given class.
            this.AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        }
    }
}
