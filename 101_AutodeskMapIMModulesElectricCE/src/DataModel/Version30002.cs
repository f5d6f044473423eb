using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 3.0.2.
    /// </summary>
    public class Version30002 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version number for this DocumentStructureUpdateVersion.
        /// </summary>
        public override Data.VersionNumber Version => new Data.VersionNumber(3, 0, 2);

        /// <summary>
        /// The description resource name refers to 2.0.57, while this step reports version 3.0.1.
        /// </summary>
        public override string Commentary => Resources.Version30002Description;

        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the DB connection structure with changes made in this version number.
        /// </summary>
        public override void UpdateStructure()
        {
            // Every change in this step is delegated to the ElectricCE data model factory; nothing
            // happens when no factory is returned.
            var dataModelFactory = ModulesDataModelFactory.GetInstance<ElectricCEDataModelFactory>(TBConnection, "ElectricCE");
            if (dataModelFactory != null)
            {
                dataModelFactory.GetVersion30002().UpdateStructure(this);
            }
        }
    }
}
