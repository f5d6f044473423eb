using System;
using System.Globalization;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if a reference row is required by the import tool, but the table does
    /// not contain a reference row.
    /// </summary>
    [Serializable()]
    public class ReferenceRowNotFoundException : DataImportDataException
    {
        /// <summary>
        /// Both start empty and never become null.
        /// </summary>
        private string tableName = string.Empty;
        private string refRowName = string.Empty;

        /// <summary>
        /// Don't use - call <see cref="ReferenceRowNotFoundException(string,string)"/>
        /// </summary>
        [Obsolete("Don't call this ctor directly - use ReferenceRowNotFoundException(string,string) instead", true)]
        public ReferenceRowNotFoundException() { }

        /// <summary>
        /// Constructs an instance of <see cref="ReferenceRowNotFoundException"/>
        /// </summary>
        /// <param name="tableName">The table name of the table for which the reference row should have been expected</param>
        /// <param name="refRowName">The name of the reference row as in the XML import content</param>
        public ReferenceRowNotFoundException(string tableName, string refRowName)
            : base(string.Format(CultureInfo.InvariantCulture, "A reference row named '{0}' could not be found for the table '{1}'", refRowName ?? string.Empty, tableName ?? string.Empty))
        {
            // The parameters come as table, row, but the message and the handler text put the row
            // name first. Null becomes empty.
            this.tableName = tableName ?? string.Empty;
            this.refRowName = refRowName ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of the reference row as specified in the XML import content.
        /// </summary>
        public string ReferenceRowName
        {
            get
            {
                return refRowName;
            }
        }

        /// <summary>
        /// Gets the table name of the table for which the reference row should have been expected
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
