/*
 * Reports that an XML table definition has no attribute with a given name. The two-argument
 * constructor puts both names into the message and exposes them as properties, with null turned
 * into an empty string in both places.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for AttributeDefintionNodeNotFoundException.
    /// </summary>
    [Serializable]
    public class AttributeDefinitionNodeNotFoundException : ExportNodeNotFoundException {

        string tableName = string.Empty;
        string attributeName = string.Empty;

        /// <summary>
        /// Obsolete with error set to true, so any call to it fails to compile.
        /// </summary>
        [Obsolete("Don't use this ctor - use AttributeDefinitionNodeNotFoundException(string, string) instead",true)]
        public AttributeDefinitionNodeNotFoundException() {
        }


        public AttributeDefinitionNodeNotFoundException(string tableName, string attributeName)
                : base(string.Format("The XML definition for the table '{0}' does not contain an attribute named '{1}'", (tableName ?? string.Empty), (attributeName ?? string.Empty))) {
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
