using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the import contains invalid attribute values
    /// for at least one attached field in the given table.
    /// e.g. if it contains a date for a numeric field
    /// </summary>
    [Serializable()]
    public class InvalidAttributeValueException : XmlContentException
    {
        /// <summary>
        /// Both fields start empty, and every constructor replaces null with empty, so the
        /// properties never return null.
        /// </summary>
        private string tableName = string.Empty;
        private string attributeName = string.Empty;

        /// <summary>
        /// Don't use - call <see cref="InvalidAttributeValueException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call InvalidAttributeValueException(string,string) instead", true)]
        public InvalidAttributeValueException() { }

        /// <summary>
        /// Constructs an instance of <see cref="InvalidAttributeValueException"/>
        /// </summary>
        /// <param name="tableName">The table name of the table for which the invalid value was found</param>
        public InvalidAttributeValueException(string tableName)
            : base(string.Format(CultureInfo.InvariantCulture, "The XML table '{0}' contains invalid data", tableName ?? string.Empty))
        {
            // This form leaves AttributeName empty. The handler relies on that to show the message
            // that names only the table.
            this.tableName = tableName ?? string.Empty;
            this.attributeName = string.Empty;
        }

        /// <summary>
        /// Constructs an instance of <see cref="InvalidAttributeValueException"/>
        /// </summary>
        /// <param name="tableName">The table name of the table for which the invalid value was found</param>
        /// <param name="attributeName">The attribute (field) name for which the attribute was not valid</param>
        public InvalidAttributeValueException(string tableName, string attributeName)
            : base(string.Format(CultureInfo.InvariantCulture, "The XML table '{0}' contains at least one invalid value for the attribute '{1}'", tableName ?? string.Empty, attributeName ?? string.Empty))
        {
            // A null argument becomes empty both in the message and in the properties. For
            // example, (null, "X") gives "The XML table '' contains at least one invalid value for
            // the attribute 'X'".
            this.tableName = tableName ?? string.Empty;
            this.attributeName = attributeName ?? string.Empty;
        }

        /// <summary>
        /// Gets the table name of the table for which the invalid value was found
        /// </summary>
        public string TableName
        {
            get
            {
                return tableName;
            }
        }

        /// <summary>
        /// Gets the attribute (field) name for which the attribute was not valid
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
