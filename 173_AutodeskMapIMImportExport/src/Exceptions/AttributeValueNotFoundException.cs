/*
 * Reports that a data row of a table holds no value for an attribute that should have one. The
 * constructor formats both names into the message and keeps them as properties. A null name
 * becomes an empty string, so the properties never return null.
 */
using System;
namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for AttributeNotFoundException.
    /// </summary>
    [Serializable]
    public class AttributeValueNotFoundException : ExportNodeNotFoundException {
        string tableName = string.Empty;
        string attributeName = string.Empty;

        /// <summary>
        /// Don't use - call AttributeValueNotFoundException(string,string) instead 
        /// </summary>
        [Obsolete("Don't use - call AttributeValueNotFoundException(string,string) instead",true)]
        public AttributeValueNotFoundException() {
        }

        public AttributeValueNotFoundException(string tableName, string attributeName)
                : base(string.Format("A data row of the table '{0}' didn't contain a value for '{1}' where actually a value was expected", (tableName ?? string.Empty), (attributeName ?? string.Empty))) {
            // Uses the same null rule as the message, so the property and the message text agree.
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
