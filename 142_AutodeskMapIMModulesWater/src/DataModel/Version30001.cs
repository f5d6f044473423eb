using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version30001 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(3, 0, 1);
        public override string Commentary => Properties.Resources.Version30001Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            // The schema work is handed to the factory's 3.0.1 version object, which receives this
            // step as its context.
            var factory = ModulesDataModelFactory.GetInstance<WaterDataModelFactory>(TBConnection, "Water");
            var version = factory.GetVersion30001();
            version.UpdateStructure(this);
        }
    }
}
