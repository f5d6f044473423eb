/*
 * Passes the 2.0.1 structure update to the Water data model factory. It gets the factory for this
 * connection under the name "Water", asks it for the 2.0.1 version object, and runs that object's
 * UpdateStructure with this step as its argument.
 */
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version20001 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 1);
        public override string Commentary => Properties.Resources.Version20001Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            var factory = ModulesDataModelFactory.GetInstance<WaterDataModelFactory>(TBConnection, "Water");
            var version = factory.GetVersion20001();
            version.UpdateStructure(this);
        }
    }
}
