using System;
using System.Globalization;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Exception that is thrown if the import document contains a reference row for a given table,
    /// but the table in the destination document already contains a reference row.
    /// </summary>
    [Serializable()]
    public class ReferenceRowExistsException : DataImportDataException
    {
        /// <summary>
        /// Both start empty and never become null.
        /// </summary>
        private string tableName = string.Empty;
        private string refRowName = string.Empty;

        /// <summary>
        /// Don't use - call <see cref="ReferenceRowExistsException(string, string)"/> instead
        /// </summary>
        [Obsolete("Don't call this ctor directly - use ReferenceRowExistsException(string,string) instead", true)]
        public ReferenceRowExistsException() { }

        /// <summary>
        /// Constructs an instance of <see cref="ReferenceRowExistsException"/>
        /// </summary>
        /// <param name="tableName">The table name of the table which has a current reference row</param>
        /// <param name="refRowName">The !name of the reference row which should have been created</param>
        public ReferenceRowExistsException(string tableName, string refRowName)
            : base(string.Format(CultureInfo.InvariantCulture, "A reference row named '{0}' does already exist for the table '{1}'", refRowName ?? string.Empty, tableName ?? string.Empty))
        {
            // The parameters come as table, row, but the message and the handler text name the row
            // first and the table second.
            this.tableName = tableName ?? string.Empty;
            this.refRowName = refRowName ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of reference row which should have been created
        /// </summary>
        public string ReferenceRowName
        {
            get
            {
                return refRowName;
            }
        }

        /// <summary>
        /// Gets the table name of the table which has a current reference row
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
