using System;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// This attibue says, that the exporter and importer must exporter/import with a specified sys version
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DocumentVersionMatchAttribute : PrerequisiteAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentVersionMatchAttribute()
            : base()
        {
        }
    }
}
