using System;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Exception that get thrown if a domain relation does not exist
    /// </summary>
    [Serializable]
    public class DomainRelationDoesNotExistException : TemplateImportExportException
    {
        /// <summary>
        /// These fields start as empty strings so the properties never return null, even though the
        /// obsolete parameterless constructor leaves them unset.
        /// </summary>
        private string xmlDomainName = string.Empty;
        private string xmlTableName = string.Empty;
        private string templateName = string.Empty;

        #region ctors

        /// <summary>
        /// Ctor for 'DomainRelationDoesNotExistException'
        /// </summary>
        [Obsolete("Don't use - call DomainRelationDoesNotExistException(string,string) instead", true)]
        public DomainRelationDoesNotExistException()
        {
        }

        /// <summary>
        /// Ctor for 'DomainRelationDoesNotExistException'
        /// </summary>
        /// <param name="templateName">Name of the template</param>
        /// <param name="xmlDomainName">Name of the domain</param>
        /// <param name="xmlTableName">Name of the table</param>
        public DomainRelationDoesNotExistException(string templateName, string xmlDomainName, string xmlTableName)
            : base(string.Format("The destination document does not define a relation between '{0}' and the domain '{1}'.", xmlTableName ?? string.Empty, xmlDomainName ?? string.Empty))
        {
            // Null arguments are stored as empty strings, so callers reading the properties never
            // get null; the message uses the same substitution.
            this.xmlTableName = xmlTableName ?? string.Empty;
            this.xmlDomainName = xmlDomainName ?? string.Empty;
            this.templateName = templateName ?? string.Empty;
        }

        #endregion ctors

        #region Properties

        /// <summary>
        /// Name of the template
        /// </summary>
        public string TemplateName
        {
            // Returns the name passed to the constructor, or an empty string if null was passed.
            get
            {
                return this.templateName;
            }
        }

        /// <summary>
        /// Domain name from the XML file
        /// </summary>
        public string XmlDomainName
        {
            // Holds the domain name as read from the XML content, not a name resolved in the
            // destination document.
            get
            {
                return this.xmlDomainName;
            }
        }

        /// <summary>
        /// Table from the XML file
        /// </summary>
        public string XmlTableName
        {
            // Holds the table name from the XML content; the message lists it before the domain
            // name.
            get
            {
                return this.xmlTableName;
            }
        }

        #endregion //Properties
    }
}
