/*
 * Data model update 3.0.2 re-imports the Gas report definitions that ship with the installation.
 * The reports folder is found relative to the assembly directory. If that folder is missing, the
 * update stops before anything is imported.
 */
using Autodesk.Map.IM.Modules.Gas.Properties;
using Autodesk.Map.IM.Update;
using System;
using Autodesk.Map.IM.Data;
using System.IO;

namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
    public class Version30002 : DocumentStructureUpdateVersionBase
    {
        #region DocumentStructureUpdateVersionBase Members

        #region Properties
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 2);
            }
        }

        public override string Commentary
        {
            get
            {
                return Resources.Version30002Description;
            }
        }

        #endregion

        public override void UpdateStructure()
        {
            // Locate updated report definitions folder
            string asmDirPath = AssemblyDirectory.FullName;
            // The relative part climbs one level from the assembly folder, so an assembly in X\Bin
            // resolves to X\Template\Modules\Gas\Report.
            string templateReportsDirPath = System.IO.Path.Combine(asmDirPath, @"..\Template\Modules\Gas\Report");
            DirectoryInfo reportsDir = new DirectoryInfo(templateReportsDirPath);
            // Failing here, with the full resolved path in the message, means a misplaced
            // installation is reported before the import call after this check runs.
            if (!reportsDir.Exists)
            {
                throw new FileNotFoundException(String.Format(Resources.ErrorUnableToFindGasReports, reportsDir.FullName));
            }

            //Do not overwrite the reports if they've been customized by the end user after the original migration
            this.ImportReportDefinition(templateReportsDirPath, false); 
        }

        #endregion
    }
}
