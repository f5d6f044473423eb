using System;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Schema
{
    /// <summary>
    /// SqLite extended implementation of generator of point values using server time stamps.
    /// </summary>
    public class SqLiteServerTimeStamp : CommonServerTimeStamp
    {
        /// <summary>
        /// Contains information what is a kind of function emulated by this server time stamp generator.
        /// </summary>
        private readonly TimeStampType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqLiteServerTimeStamp"/> class.
        /// </summary>
        /// <param name="connection">The schema connection.</param>
        /// <param name="functionName">The sequence function name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="functionName"/> is <c>null</c> or <see cref="System.String.Empty"/> or <paramref name="connection"/> is <c>null</c>.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        public SqLiteServerTimeStamp(Connection connection, string functionName)
            : base(connection, functionName)
        {
            // Recognised names are matched after trimming and invariant upper-casing, so "
            // current_date " counts as CURRENT_DATE; any other text is marked undefined.
            switch (functionName.Trim().ToUpperInvariant())
            {
                case "CURRENT_TIMESTAMP":
                    this.type = TimeStampType.ServerDateTime;
                    break;
                case "CURRENT_DATE":
                    this.type = TimeStampType.ServerDate;
                    break;
                case "CURRENT_TIME":
                    this.type = TimeStampType.ServerTime;
                    break;
                default:
                    this.type = TimeStampType.Other;
                    break;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqLiteServerTimeStamp"/> class.
        /// </summary>
        /// <param name="toClone">The object to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="toClone"/> is <c>null</c>.</exception>
        protected SqLiteServerTimeStamp(SqLiteServerTimeStamp toClone)
            : base(toClone)
        {
            this.type = toClone.type;
        }

        /// <summary>
        /// Gets the type of the SQL expression emulated by this server time stamp.
        /// </summary>
        public override TimeStampType FunctionType
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Creates another instance of this object, that is a full copy of the source object.
        /// </summary>
        /// <returns>Copy of the object.</returns>
        protected override CommonServerTimeStamp InnerClone()
        {
            return new SqLiteServerTimeStamp(this);
        }

        /// <summary>
        /// Evaluates value.
        /// </summary>
        /// <returns>Value.</returns>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        /// <exception cref="System.InvalidOperationException"> <see cref="Connection" /> is <c>null</c>.</exception>
        protected override DateTime InnerEvaluate()
        {
            Connection connection = this.Connection;
            if (connection == null)
            {
                throw new InvalidOperationException();
            }

            StringBuilder sqlCommandText = new StringBuilder();
            sqlCommandText.Append("select ");
            var normalized = this.FunctionName.Trim().ToUpperInvariant();
            // All three standard names query current_timestamp, so date and time are always
            // fetched together. The parsing below does not trim a timestamp down to only the date
            // or only the time.
            if ((normalized == "CURRENT_TIMESTAMP") ||
                (normalized == "CURRENT_DATE") ||
                (normalized == "CURRENT_TIME"))
            {
                sqlCommandText.Append("current_timestamp");
            }
            else
            {
                // Any other function name is sent to SQLite as is, so it must be a valid
                // expression that returns a date, a time or a timestamp.
                sqlCommandText.Append(this.FunctionName);
            }

            using (Command command = new Command(sqlCommandText.ToString(), this.Connection))
            {
                var scalarResult = command.ExecuteScalar();

                if (scalarResult is DateTime)
                {
                    return (DateTime)scalarResult;
                }
                else if (scalarResult is string)
                {
                    string strValue = ((string)scalarResult).Trim();
                    // SQLite returns date and time values as text. The formats are tried from the
                    // most complete to the least; a time-only match takes today's date. Parsed
                    // values are treated as local time.
                    if (DateTime.TryParseExact(strValue, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var result) ||
                        DateTime.TryParseExact(strValue, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result) ||
                        DateTime.TryParseExact(strValue, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result))
                    {
                        return result;
                    }
                }

                // Values that are neither a DateTime nor a string in one of these formats fall
                // back to general conversion, which throws when the value cannot be read as a
                // date.
                return Convert.ToDateTime(scalarResult);
            }
        }
    }
}
