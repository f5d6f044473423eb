using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;
using Version40006Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document.
    /// </summary>
    /// <remarks>
    /// Imports new reports and provides a description what this update step is changing.
    /// </remarks>
    public class Version40006 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version => new VersionNumber(4, 0, 6);

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary => Version40006Resx.Version40006Description;

        /// <summary>
        /// Gets a boolean value which indicates if the update condition is true or false.
        /// </summary>
        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure()
        {
            // Get the report samples
            string assemblyPath = AssemblyDirectory.FullName;
            // Samples are looked up relative to the assembly folder, one level up, so the template
            // tree must be installed beside the binaries.
            string reportSamplesDirectoryName = Path.Combine(assemblyPath, @"..\Template\Modules\WasteWater\Report");
            DirectoryInfo reportSamplesPath = new DirectoryInfo(reportSamplesDirectoryName);
            // Missing samples stop the update with an error instead of importing nothing without
            // notice.
            if (!reportSamplesPath.Exists)
            {
                throw new FileNotFoundException(string.Format(Version40006Resx.ErrorUnableToFindWasteWaterReports, reportSamplesPath.FullName));
            }

            // import the report sample definitions
            ImportReportDefinition(reportSamplesDirectoryName, false);
        }
    }
}
