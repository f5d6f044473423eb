/*
 * Structure update 4.0.2, whose condition is always true. It imports the Water report definitions
 * from Template\Modules\Water\Report, found one level above the assembly directory.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version40002 : DocumentStructureUpdateVersionBase
    {
        public override Data.VersionNumber Version => new(4, 0, 2);

        public override string Commentary => Resources.Version40002Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            string moduleReportPath = AssemblyDirectory.FullName;
            string dirPath = Path.Combine(moduleReportPath, "..\\Template\\Modules\\Water\\Report");
            var dirInfo = new DirectoryInfo(dirPath);
            if (!dirInfo.Exists)
            {
                // A missing folder aborts the update with FileNotFoundException naming the full
                // path.
                throw new FileNotFoundException(string.Format(Resources.ErrorUnableToFindWaterReports, dirInfo.FullName));
            }
            ImportReportDefinition(dirPath, false);
        }
    }
}
