using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Exception that get thrown if a feature relation does not exist
    /// </summary>
    [Serializable]
    public class FeatureRelationNotFoundException : TemplateImportExportException
    {
        /// <summary>
        /// Template name that could not be resolved
        /// </summary>
        private string templateName = string.Empty;

        /// <summary>
        /// Ctor for FeatureRelationNotFoundException
        /// </summary>
        [Obsolete("Don't use - call FeatureRelationNotFoundException(string) instead", true)]
        public FeatureRelationNotFoundException()
        {
        }

        /// <summary>
        /// Ctor for FeatureRelationNotFoundException
        /// </summary>
        /// <param name="xmlTemplateName">Name of the template</param>
        public FeatureRelationNotFoundException(string xmlTemplateName)
            : base(string.Format("The template '{0}' as defined in the XML content requires a relation between feature classes which is not defined in the destination document", xmlTemplateName ?? string.Empty))
        {
            // A null argument becomes an empty string here and in the message, so TemplateName
            // never returns null.
            this.templateName = xmlTemplateName ?? string.Empty;
        }

        /// <summary>
        /// Name of the template
        /// </summary>
        public string TemplateName
        {
            // Returns the template name from the XML content; the missing relation itself is not
            // recorded.
            get
            {
                return this.templateName;
            }
        }
    }
}
