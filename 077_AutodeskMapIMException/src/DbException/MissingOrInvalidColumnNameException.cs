using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// This exception is thrown when the name of column is not present in the database.
    /// <para>This exception is thrown for example:
    /// <br />- when a referenced column is not in the database table.
    /// <br />- when a referenced column is not in the result set of a query.
    /// </para>
    /// </summary>
    [Serializable]
    public sealed class MissingOrInvalidColumnNameException : DatabaseException
    {
        #region Fields

        /// <summary>
        /// Holds the column name parsed from the message during construction. It stays null after
        /// deserialization because the serialization constructor does not set it.
        /// </summary>
        private readonly string columnName;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingOrInvalidColumnNameException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public MissingOrInvalidColumnNameException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingOrInvalidColumnNameException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public MissingOrInvalidColumnNameException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText)
        {
            // Pulls the quoted identifier out of the database's column error text, for example
            // ORA-00904: "NAME": yields NAME.
            Regex regex = new Regex("ORA-00904:\\s*\"(?<col>.*?)\":");
            // Matches against Message, which at this point returns the base message because
            // columnName is still unset.
            Match match = regex.Match(Message);
            // Match.Match never returns null, so this check always passes. When nothing matches,
            // the group value is empty and Message keeps the original text.
            if (match != null)
            {
                columnName = match.Groups["col"].Value;
                // Removes any remaining quotes, such as those around the parts of a qualified
                // name, so only the bare identifier goes into the user message.
                columnName = columnName.Replace("\"", string.Empty);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingOrInvalidColumnNameException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private MissingOrInvalidColumnNameException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the parsed column name as extra info. It may be empty or null if the message did
        /// not contain the expected pattern.
        /// </summary>
        [IndustryModelExceptionExtraInfo]
        public string ColumnName
        {
            get { return this.columnName; }
        }

        /// <summary>
        /// Gets the message for the user
        /// </summary>
        public override string Message
        {
            get
            {
                // Falls back to the raw database message when no column name could be parsed, so
                // the user never sees an empty placeholder.
                if (string.IsNullOrEmpty(this.columnName))
                    return base.Message;
                
                return string.Format(CultureInfo.CurrentCulture, Resources.MissingOrInvalidColumnName, ColumnName);
            }
        }
        #endregion
    }
}
