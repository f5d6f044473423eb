/*
 * Renames every feature container profile called "Station Internal" to "Structure Internal" and
 * saves each change.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20026 : DocumentStructureUpdateVersionBase
    {
        #region Implementation of IVersion
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 026); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20026Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureContainerBase containerBase = TBConnection.FeatureContainerBase;
            foreach (FeatureContainerProfile containerProfile in containerBase.Profiles)
            {
                // The match ignores case under the invariant culture. Once renamed, a profile no
                // longer matches, so a second run changes nothing.
                if (containerProfile.Name.Equals("Station Internal", StringComparison.InvariantCultureIgnoreCase))
                {
                    containerProfile.Name = "Structure Internal";
                    containerProfile.Update();
                }
            }
        }
        #endregion
    }
}
