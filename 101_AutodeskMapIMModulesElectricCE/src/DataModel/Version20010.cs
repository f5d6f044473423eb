/*
 * Passes the 2.0.10 structure step on to a data model factory. UpdateStructure asks
 * ModulesDataModelFactory for the ElectricCEDataModelFactory registered under ElectricCE for this
 * connection, then runs the object returned by GetVersion20010, passing this step along. When no
 * factory is returned, the step does nothing.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20010 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 10); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20010Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            ElectricCEDataModelFactory fac = ModulesDataModelFactory.GetInstance<ElectricCEDataModelFactory>(TBConnection, "ElectricCE");
            if (fac != null)
            {
                fac.GetVersion20010().UpdateStructure(this);
            }
        }
    }
}
