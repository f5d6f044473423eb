/*
 * Creates or replaces the module's workflows by passing this update object to
 * CreateOrReplaceWorkflows.CreateOrUpdate.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20052 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 52);

        public override string Commentary => Properties.Resources.Version20052Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            // Workflows are the only thing this version changes.
            CreateOrReplaceWorkflows.CreateOrUpdate(this);
            return;
        }
    }
}
