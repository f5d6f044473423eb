using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Thrown when a template in the XML content has no template features.
    /// </summary>
    [Serializable]
    public class NoTemplateFeatureFoundException : TemplateImportExportException
    {
        private string templateName = string.Empty;

        public NoTemplateFeatureFoundException(string xmlTemplateName)
            : base(string.Format("The template '{0}' as defined in the XML content contains no features", xmlTemplateName ?? string.Empty))
        {
            this.templateName = xmlTemplateName ?? string.Empty;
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
    }
}
