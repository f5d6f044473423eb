using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// This is the database-specific extension point for creating the default-template importer.
    /// </summary>
    public abstract class DefaultTemplateImporterFactory : IDbSpecificType
    {
        /// <summary>
        /// Creates the importer for the default plot template.
        /// </summary>
        /// <returns>The default template importer.</returns>
        public abstract DefaultTemplateImporter Create(TBConnection connection, DocumentStructure structure);
    }

    public class CommonDefaultTemplateImporterFactory : DefaultTemplateImporterFactory
    {
        /// <summary>
        /// The common implementation returns the base importer, which itself switches between
        /// Oracle and SQL Server resources.
        /// </summary>
        public override DefaultTemplateImporter Create(TBConnection connection, DocumentStructure structure)
        {
            return new DefaultTemplateImporter(connection, structure);
        }
    }
}
