using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Exception that is thrown if the XML contains duplicate template names
    /// </summary>
    [Serializable]
    public class DuplicateTemplateNameException : TemplateImportExportException
    {
        /// <summary>
        /// Starts empty so TemplateName never returns null.
        /// </summary>
        private string templateName = string.Empty;

        #region ctors

        /// <summary>
        /// Ctor for 'DuplicateTemplateNameException'
        /// </summary>
        [Obsolete("Don't use - call DuplicateTemplateNameException(string) instead", true)]
        public DuplicateTemplateNameException()
        {
        }

        /// <summary>
        /// Ctor for 'DuplicateTemplateNameException'
        /// </summary>
        /// <param name="templateName">Template name</param>
        public DuplicateTemplateNameException(string templateName)
            : base(string.Format("The XML import file contains multiple definitions for the template '{0}'", templateName ?? string.Empty))
        {
            // A null name is kept as an empty string, matching the text placed in the message.
            this.templateName = templateName ?? string.Empty;
        }

        #endregion ctors

        #region Properties

        /// <summary>
        /// Name of the template
        /// </summary>
        public string TemplateName
        {
            // Returns the duplicated name from the XML content, or an empty string.
            get
            {
                return this.templateName;
            }
        }

        #endregion //Properties
    }
}
