using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Thrown when an imported template would get the name of a template that already exists in the destination document.
    /// </summary>
    [Serializable]
    public class TemplateNameExistsException : TemplateImportExportException
    {
        private string templateName = string.Empty;

        public TemplateNameExistsException(string templateName)
            : base(string.Format("The destination document already contains a template named '{0}'", templateName ?? string.Empty))
        {
            this.templateName = templateName ?? string.Empty;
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
