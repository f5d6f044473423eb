/*
 * Renames every feature container profile whose name equals "Station Internal", compared
 * case-insensitively under invariant culture, to "Structure Internal". Each renamed profile is
 * saved right away with Update. Profiles with other names are untouched, so running the step again
 * finds nothing to rename.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Renames the 'Station Internal' profile to 'Structure Internal'.
    /// </summary>
    public class Version30026 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 26);
            }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version30026Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureContainerBase container = TBConnection.FeatureContainerBase;
            foreach(FeatureContainerProfile profile in container.Profiles)
            {
                if(profile.Name.Equals("Station Internal" , System.StringComparison.InvariantCultureIgnoreCase))
                {
                    profile.Name = "Structure Internal";
                    profile.Update();
                }
            }
        }
    }
}
