using System;
using Autodesk.Map.IM.Data.Provider;

using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using System.IO;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10016 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 16);
            }
        }

        /// <summary>
        /// Gets description of the document structure update.
        /// </summary>
        /// <value>The commentary.</value>
        public override string Commentary
        {
            get
            {
                return Resources.Version10016Description;
            }
        }

        /// <summary>
        /// Gets the condition the document structure must be in to need this update version.
        /// </summary>
        /// <value>The condition.</value>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            // The report templates are found relative to the folder of the running assembly, not
            // the working directory.
            string assemblyFolder = AssemblyDirectory.FullName;
            // The path goes up one level from the assembly folder into
            // Template\Modules\Electric_CE\Report, so the templates must be installed in that
            // layout beside the binaries.
            string templateFolder = Path.Combine(assemblyFolder, @"..\Template\Modules\Electric_CE\Report");
            // Report definitions are imported from that folder with the false flag passed as
            // given.
            ImportReportDefinition(templateFolder, false);
        }
    }
}
