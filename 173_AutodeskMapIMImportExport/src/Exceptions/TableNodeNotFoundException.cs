using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that gets thrown if within the given XML import content a table definition for
    /// a given table can not be found
    /// </summary>
    [Serializable()]
    public class TableNodeNotFoundException : ExportNodeNotFoundException
    {
        /// <summary>
        /// Starts empty and never becomes null.
        /// </summary>
        private string tableName = String.Empty;

        /// <summary>
        /// Don't use - call <see cref="TableNodeNotFoundException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call TableNodeNotFoundException(string) instead", true)]
        public TableNodeNotFoundException() { }

        /// <summary>
        /// Constructs an instance of <see cref="TableNodeNotFoundException"/>
        /// </summary>
        /// <param name="tableName">The table name for which the table definition within the XML import content could not be found</param>
        public TableNodeNotFoundException(string tableName)
            : base(string.Format(CultureInfo.InvariantCulture, "The XML content doesn't contain a definition for the table '{0}'", tableName ?? string.Empty))
        {
            // Null becomes empty, so the handler's table-definition message never gets null. The
            // base message uses the same value.
            this.tableName = tableName ?? string.Empty;
        }

        /// <summary>
        /// Returns the table name of the table definition node which could not be found
        /// within the XML import content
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
