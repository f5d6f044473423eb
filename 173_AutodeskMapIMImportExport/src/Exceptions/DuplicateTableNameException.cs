/*
 * Reports that the XML content defines the same table more than once. The constructor formats the
 * table name into the message and stores it for TableName, replacing null with an empty string so
 * the property never returns null.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {
    /// <summary>
    /// Summary description for DuplicateTableNameException.
    /// </summary>
    [Serializable]
    public class DuplicateTableNameException : XmlContentException {

        string tableName = string.Empty;

        /// <summary>
        /// Don't use - call DuplicateTableNameException(string) instead
        /// </summary>
        [Obsolete("Don't use - call DuplicateTableNameException(string) instead",true)]
        public DuplicateTableNameException() {
        }
        
        public DuplicateTableNameException(string tableName) : base(
              string.Format("The XML content contains multiple definitions for the table '{0}'",(tableName ?? string.Empty))) {
            this.tableName = tableName ?? string.Empty;
        }

        public string TableName {
            get { return tableName; }
        }
    }
}
