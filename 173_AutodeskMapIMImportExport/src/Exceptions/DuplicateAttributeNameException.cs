/*
 * Reports that one table definition in the XML content lists the same attribute name more than
 * once. The constructor writes both names into the message and keeps them as properties, storing
 * null as an empty string.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {
    
    /// <summary>
    /// Summary description for DuplicateAttributeNameException.
    /// </summary>
    [Serializable]
    public class DuplicateAttributeNameException : XmlContentException {

        string tableName = string.Empty;
        string attributeName = string.Empty;
        
        /// <summary>
        /// Don't use - use DuplicateAttributeNameException(string,string) instead
        /// </summary>
        [Obsolete("Don't use - use DuplicateAttributeNameException(string,string) instead",true)]
        public DuplicateAttributeNameException() {
        }
        
        /// <summary>
        /// Example: ("PIPE", null) gives a message ending in "attributes named ''", and
        /// AttributeName returns an empty string.
        /// </summary>
        public DuplicateAttributeNameException(string tableName, string attributeName)
            : base(string.Format("The XML content table definition for '{0}' contains multiple attributes named '{1}'",(tableName ?? string.Empty),(attributeName ??string.Empty))) {
            this.tableName = tableName ?? string.Empty;
            this.attributeName = attributeName ?? string.Empty;
        }

        public string TableName {
            get { return tableName; }
        }

        public string AttributeName {
            get { return attributeName; }
        }
    }
}
