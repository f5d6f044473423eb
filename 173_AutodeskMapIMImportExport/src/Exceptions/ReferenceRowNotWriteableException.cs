using System;
using System.Globalization;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if it is not possible to update a reference row
    /// as it is not public and the user is not document-administrator
    /// </summary>
    [Serializable()]
    public class ReferenceRowNotWriteableException : DataImportDataException
    {
        /// <summary>
        /// Both start empty, and the constructor replaces null with empty.
        /// </summary>
        private string tableName = string.Empty;
        private string refRowName = string.Empty;

        /// <summary>
        /// The obsolete error flag makes any call to this constructor fail at compile time, so the
        /// fields are always set through the other constructor.
        /// </summary>
        [Obsolete("Don't call this ctor directly - use ReferenceRowNotWriteableException(string,string) instead", true)]
        public ReferenceRowNotWriteableException() { }

        /// <summary>
        /// Constructs an instance of <see cref="ReferenceRowNotWriteableException"/>
        /// </summary>
        /// <param name="refRowName">The name of the reference row which could not be updated</param>
        /// <param name="tableName">The table name of the table which has a current reference row</param>
        public ReferenceRowNotWriteableException(string tableName, string refRowName)
            : base(string.Format(CultureInfo.InvariantCulture, "The reference row named '{0}' for the table '{1}' could not be updated (non-public / no administrator)", refRowName ?? string.Empty, tableName ?? string.Empty))
        {
            // The parameters come as table, row, while the message names the row first. The
            // handler does the same.
            this.tableName = tableName ?? string.Empty;
            this.refRowName = refRowName ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of the reference row which could not be updated
        /// </summary>
        public string ReferenceRowName
        {
            get
            {
                return refRowName;
            }
        }

        /// <summary>
        /// Gets the name of the table which has a current reference row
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
