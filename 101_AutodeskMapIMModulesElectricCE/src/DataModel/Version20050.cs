/*
 * Creates or replaces the module's database views through CreateOrReplaceViews, then resets the
 * feature class list of the connection.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20050 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 50);

        public override string Commentary => Properties.Resources.Version20050Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            CreateOrReplaceViews.CreateOrUpdate(this);
            // The reset comes after the views are changed, so later lookups through FeatureClasses
            // start from a reset list.
            TBConnection.FeatureClasses.Reset();
            return;
        }
    }
}
