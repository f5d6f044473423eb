/*
 * Rewrites the EL_DUCT_DUCT label regeneration statements so that the column reference
 * dd.outer_duct becomes dd.fid_outer_duct.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20043 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 43);
        public override string Commentary => Properties.Resources.Version20034Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureClass ductDuct = TBConnection.FeatureClasses["EL_DUCT_DUCT"];
            ICollection<RegenerateLabel> ductductLabels = TBConnection.RegenerateLabelList.GetLabels(ductDuct);
            foreach(RegenerateLabel lbl in ductductLabels)
            {
                // Only statements that contain the old text are changed and saved. A statement
                // already holding dd.fid_outer_duct does not match, because after "dd." it has
                // "fid", so running the update again changes nothing.
                if (lbl.SelectStatement.Contains("dd.outer_duct"))
                {
                    lbl.SelectStatement = lbl.SelectStatement.Replace("dd.outer_duct", "dd.fid_outer_duct");
                    lbl.Update();
                }
            }
        }
    }
}
