using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Exception that gets thrown if within the XML import content a table definition does not
    /// contain an attribute definition node or if the attribute definition node does not contain
    /// valid attribute definitions
    /// </summary>
    [Serializable()]
    public class TableAttributesNotFoundException : ExportNodeNotFoundException
    {
        /// <summary>
        /// Starts empty and never becomes null.
        /// </summary>
        private string xmlTableName = string.Empty;

        /// <summary>
        /// Don't use - call <see cref="TableAttributesNotFoundException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call TableAttributesNotFoundException(string) instead", true)]
        public TableAttributesNotFoundException() { }

        /// <summary>
        /// Constructs an instace of <see cref="TableAttributesNotFoundException"/>
        /// </summary>
        /// <param name="xmlTableName">The name of the table for which the attribute definitions within the XML import content could not be found</param>
        public TableAttributesNotFoundException(string xmlTableName)
            : base(string.Format(CultureInfo.InvariantCulture, "The TableNode element '{0}' doesn't contain an Attributes section or it is empty", xmlTableName ?? string.Empty))
        {
            // One exception covers both a missing Attributes section and an empty one, and the
            // message does not say which. Null becomes empty.
            this.xmlTableName = xmlTableName ?? string.Empty;
        }

        /// <summary>
        /// Returns the table name of the table definition node which
        /// does not contain the attribute definitions
        /// </summary>
        public string TableName
        {
            get
            {
                return xmlTableName;
            }
        }

    }
}
