using System;
using System.Globalization;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Exception that is thrown if a reference row (in the XML import structure) contains an attribute
    /// that is not a valid attribute of the corresponding table.
    /// </summary>
    [Serializable()]
    public class ReferenceRowAttributeMissingException : DataImportDataException
    {
        /// <summary>
        /// Chains with three empty strings. The obsolete error flag makes any call to it fail at
        /// compile time.
        /// </summary>
        [Obsolete("Don't call this ctor directly - use ReferenceRowExistsException(string,string) instead", true)]
        public ReferenceRowAttributeMissingException() : this(string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// The parameters come as row, table, attribute, but the message puts them as row,
        /// attribute, table.
        /// </summary>
        public ReferenceRowAttributeMissingException(string xmlRefRowName, string tableName, string attributeName)
            : base(string.Format(CultureInfo.InvariantCulture, "The XML import content contains a reference row '{0}' with the unknown attribute '{1}' for the table '{2}'.", xmlRefRowName ?? string.Empty, attributeName ?? string.Empty, tableName ?? string.Empty))
        {
            // Null becomes empty, so all three properties are non-null.
            XmlReferenceRowName = xmlRefRowName ?? string.Empty;
            TableName = tableName ?? string.Empty;
            AttributeName = attributeName ?? string.Empty;
        }

        /// <summary>
        /// Gets the reference row name as defined in the XML import content
        /// </summary>
        public string XmlReferenceRowName { get; private set; }

        /// <summary>
        /// Gets the table name of the table to which the reference row should have been added
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Gets the attribute name of the invalid attribute
        /// </summary>
        public string AttributeName { get; private set; }
    }
}
