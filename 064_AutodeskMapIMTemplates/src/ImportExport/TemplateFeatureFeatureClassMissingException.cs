using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Thrown when a template feature in the XML content belongs to a feature class that the destination document does not define.
    /// </summary>
    [Serializable]
    public class TemplateFeatureFeatureClassMissingException : TemplateImportExportException
    {
        private string templateName = string.Empty;
        private string featureClassName = string.Empty;

        public TemplateFeatureFeatureClassMissingException(string xmlTemplateName, string featureClassName)
            : base(string.Format("The template '{0}' as defined in the XML content contains features of the class '{1}', which is not defined in the destination document", xmlTemplateName ?? string.Empty, featureClassName ?? string.Empty))
        {
            this.templateName = xmlTemplateName ?? string.Empty;
            this.featureClassName = featureClassName ?? string.Empty;
        }

        /// <summary>
        /// Name of the template
        /// </summary>
        public string TemplateName
        {
            get
            {
                return this.templateName;
            }
        }

        /// <summary>
        /// Name of the missing feature class
        /// </summary>
        public string FeatureClassName
        {
            get
            {
                return this.featureClassName;
            }
        }
    }
}
