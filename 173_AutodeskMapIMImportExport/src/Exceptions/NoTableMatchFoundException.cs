using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Exception that is thrown if a the destination document can not provide a table for a given
    /// table from the xml import content
    /// </summary>
    [Serializable()]
    public class NoTableMatchFoundException : DataImportDataException
    {
        /// <summary>
        /// Don't use directly - use <see cref="NoTableMatchFoundException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use directly - use NoTableMatchFoundException(string) instead",true)]
        public NoTableMatchFoundException() : this(string.Empty) { }

        /// <summary>
        /// No message is passed to the base.
        /// </summary>
        public NoTableMatchFoundException(string tableName)
        {
            // Stored as given, so null stays null. The handler treats null and empty alike.
            TableName = tableName;
        }

        /// <summary>
        /// Gets the name of the table for which a destination table could not be found
        /// </summary>
        public string TableName { get; private set; }
    }
}
