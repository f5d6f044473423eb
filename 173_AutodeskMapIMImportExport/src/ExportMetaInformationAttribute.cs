using System;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Add this to a class, to say the IExportRootNode what meta informations it shall export
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExportMetaInformationAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExportMetaInformationAttribute()
            : base()
        {
            // Defaults to None, so nothing extra is exported unless MetaInformation is set.
            MetaInformation = MetaInformationType.None;
        }

        /// <summary>
        /// Gets the meta information.
        /// </summary>
        /// <value>The meta information.</value>
        public MetaInformationType MetaInformation
        {
            get;
            set;
        }
    }
}
