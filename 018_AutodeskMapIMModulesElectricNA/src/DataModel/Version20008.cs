/*
 * Imports report definitions for the 2.0.8 step from a folder located relative to the assembly's
 * directory, under an update condition that is always true.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using System.IO;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20008: DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 8); }
        }

        public override string Commentary
        {
            get
            {
                    return Resources.Version20008Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            string assemblyPath = AssemblyDirectory.FullName;
            // The ..\ segment climbs one level above the assembly directory before descending into
            // Template\Modules\Electric_NA\Report, so the folders around the assembly must follow
            // that layout.
            String reportDefsLocation = Path.Combine(assemblyPath, @"..\Template\Modules\Electric_NA\Report");
            ImportReportDefinition(reportDefsLocation, false);
        }
    }
}
