using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the XML import content contains an internal reference to
    /// a record that is not defined for the current table
    /// </summary>
    [Serializable()]
    public class UnresolvedInternalReferenceException : XmlContentException
    {
        /// <summary>
        /// Starts empty and never becomes null.
        /// </summary>
        private string tableName = string.Empty;

        /// <summary>
        /// DOn't use - call <see cref="UnresolvedInternalReferenceException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call UnresolvedInternalReferenceException(string) instead", true)]
        public UnresolvedInternalReferenceException() { }

        /// <summary>
        /// Constructs an instance of <see cref="UnresolvedInternalReferenceException"/>
        /// </summary>
        /// <param name="tableName">The table name for which an unresolved internal reference was found</param>
        public UnresolvedInternalReferenceException(string tableName)
            : base (string.Format(CultureInfo.InvariantCulture, "The XML content contains an internal reference to a record in the table '{0}' which does not exist", tableName ?? string.Empty))
        {
            // Null becomes empty both here and in the base message, so the two agree.
            this.tableName = tableName ?? string.Empty;
        }

        /// <summary>
        /// Gets the table name for which an unresolved internal reference was found
        /// </summary>
        public string TableName
        {
            get
            {
                return tableName;
            }
        }
    }
}
