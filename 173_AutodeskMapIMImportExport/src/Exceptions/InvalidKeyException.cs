using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that gets thrown if the XML table contains invalid key values
    /// which means: primary key, foreign key, reference row - and not the "FID" which is also
    /// a key value but must not be validated here. Validation for "FID" done as attribute validation
    /// </summary>
    [Serializable()]
    public class InvalidKeyException : XmlContentException
    {
        /// <summary>
        /// Starts empty and never becomes null. The handler puts it straight into the invalid-key
        /// message.
        /// </summary>
        private string tableName = string.Empty;

        /// <summary>
        /// Don't use - Call <see cref="InvalidKeyException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call InvalidKeyException(string) instead", true)]
        public InvalidKeyException() { }

        /// <summary>
        /// Constructs an instance of <see cref="InvalidKeyException"/>
        /// </summary>
        /// <param name="tableName">The name of the table for which at least one value for a key column (i.e. primary key, foreign key) is invalid</param>
        public InvalidKeyException(string tableName)
            : base(string.Format(CultureInfo.InvariantCulture, "The XML content table '{0}' contains invalid key values", tableName ?? string.Empty))
        {
            // A null table name becomes empty both here and in the base message, so the two always
            // match.
            this.tableName = tableName ?? string.Empty;
        }

        /// <summary>
        /// Gets the table name of the table for which at least one value for a key column (i.e. primary key, foreign key) is invalid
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
