using System;
using System.IO;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Construct.DataModel
{
    /// <summary>
    /// Update version for the Data Model / DataStructure
    /// </summary>
    public class Version10001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Specify the version for this 
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 1); }
        }

        /// <summary>
        /// The commentary for the cogo version updater
        /// </summary>
        public override string Commentary
        {
            get { return Resources.VersionCOGO10001Description; }
        }

        /// <summary>
        /// Update the structure
        /// </summary>
        /// <exception cref="FileNotFoundException"></exception>
        public override void UpdateStructure()
        {
            string directoryName = AssemblyDirectory.FullName;
            // Templates are looked up relative to the assembly folder, one level up, then under
            // Template\Extensions\COGO\Report.
            string additionalTemplatePath = Path.Combine(directoryName, @"..\Template\Extensions\COGO\Report");
            var reportDir = new DirectoryInfo(additionalTemplatePath);
            if (!reportDir.Exists)
            {
                // A missing report folder stops the update rather than skipping the reports.
                throw new FileNotFoundException(
                    string.Format(Resources.ErrorUnableToFindCogoReports, reportDir.FullName));
            }
            var xmlExchange = new XmlExchange(TBConnection);
            foreach (var reportDefinitionFile in reportDir.GetFiles("*.xml"))
            {
                // 3D databases import only files ending "3D.xml"; every other dimension setting
                // imports only the rest. The suffix test ignores case.
                if (TBConnection.DefaultDimension == 3)
                {
                    if (!reportDefinitionFile.Name.EndsWith("3D.xml", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                }
                else
                {
                    if (reportDefinitionFile.Name.EndsWith("3D.xml", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                }

                // A missing report file is logged, not thrown; files already imported are skipped.
                ImportReportDefinition(StructureUpdateExceptionHandling.Skip,
                    reportDefinitionFile.DirectoryName, reportDefinitionFile.Name, false);
            }
        }
    }
}
