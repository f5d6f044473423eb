/*
 * Reports that a table in the XML content holds duplicate rows. Only the table name is recorded,
 * both in the message and in TableName, and a null name becomes an empty string. The obsolete
 * parameterless constructor cannot be called without a compile error.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for DuplicateRowException.
    /// </summary>
    [Serializable]
    public class DuplicateRowException : XmlContentException {
        string tableName = string.Empty;

        /// <summary>
        /// Don't use - call DuplicateRowException(string) instead
        /// </summary>
        [Obsolete("Don't use - call DuplicateRowException(string) instead",true)]
        public DuplicateRowException() {
        }
        

        public DuplicateRowException(string tableName) : base(
            string.Format("The XML content table definition for '{0}' contains duplicate rows", (tableName ?? string.Empty))) {
            this.tableName = tableName ?? string.Empty;
        }

        public string TableName {
            get { return tableName; }
        }
    }
}
