using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using System.Collections.Generic;
using Version = Autodesk.Map.IM.Data.Version;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    /// <summary>
    /// Stands in the module list for a data model that the document holds (a row of its versions)
    /// but whose update plug-in is not installed here: it keeps the data model listed, so that
    /// unchecking it can remove its data model information. It has no structure update steps.
    /// </summary>
    internal sealed class MissingDocumentStructureUpdatePlugIn : DocumentStructureUpdatePlugIn
    {
        private readonly Version version;

        public MissingDocumentStructureUpdatePlugIn([NotNull] Version version)
        {
            this.version = version ?? throw new System.ArgumentNullException(nameof(version));
        }

        public override DMCodeNumber DataModelCode => version.DataModelCode;

        public override string DataModelCodeText =>
            !string.IsNullOrEmpty(version.ModuleName) ? version.ModuleName : version.DataModelCode?.ToString();

        protected override List<DocumentStructureUpdateVersionBase> GetRawVersionSteps()
        {
            return new List<DocumentStructureUpdateVersionBase>();
        }
    }
}
