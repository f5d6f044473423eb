using System;
using System.Globalization;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the destination document does not have the
    /// specified attribute in the given table
    /// </summary>
    [Serializable()]
    public class NoAttributeMatchException : DataImportDataException
    {
        /// <summary>
        /// Both fields start empty and never become null. The handler picks its message by testing
        /// them for empty.
        /// </summary>
        private string tableName = string.Empty;
        private string attributeName = string.Empty;

        /// <summary>
        /// Don't use - use one of the parameterized ctors
        /// </summary>
        [Obsolete("Don't use - use one of the parameterized ctors", true)]
        public NoAttributeMatchException() { }

        /// <summary>
        /// Constructs an instance of <see cref="NoAttributeMatchException"/>
        /// </summary>
        /// <param name="tableName">The table name of the table for which the attribute was not defined</param>
        /// <param name="attributeName">The attribute name which was not found in the specified table</param>
        public NoAttributeMatchException(string tableName, string attributeName)
            : base(string.Format(CultureInfo.InvariantCulture, "The destination document does not contain the attribute '{0}' definition for the table '{1}'", attributeName ?? string.Empty, tableName ?? string.Empty))
        {
            // The message names the attribute first, then the table, while the parameters take the
            // table first. Null becomes empty for both.
            this.tableName = tableName ?? string.Empty;
            this.attributeName = attributeName ?? string.Empty;
        }

        /// <summary>
        /// Gets the table name of the table for which the attribute was not defined
        /// </summary>
        public string TableName
        {
            get
            {
                return tableName;
            }
        }

        /// <summary>
        /// Gets the attribute name which was not found in the specified table
        /// </summary>
        public string AttributeName
        {
            get
            {
                return attributeName;
            }
        }
    }
}
