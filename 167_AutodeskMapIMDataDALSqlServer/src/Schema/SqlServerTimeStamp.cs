namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    using System;
    using System.Text;

    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.DAL.Schema.Common;
    using Autodesk.Map.IM.Data.Provider;

    using JetBrains.Annotations;

    /// <summary>This class converts server timestamp operations into SqlServer specific queries</summary>
    public class SqlServerTimeStamp : CommonServerTimeStamp
    {
        /// <summary>Stores the TimeStampType for the SQL Server functions supported.</summary>
        private readonly TimeStampType type;

        /// <summary>
        /// Creates a new SqlServer timestamp
        /// </summary>
        /// <param name="connection">The connection which should be used</param>
        /// <param name="functionName"> The functionname.</param>
        public SqlServerTimeStamp([CanBeNull] Connection connection, [NotNull] string functionName)
            : base(connection, functionName)
        {
            // Matching ignores case and surrounding whitespace, so " getdate() " selects
            // DateTimeLocal. The parentheses are part of the text compared, so "GETDATE" without
            // them falls through to the default.
            switch (functionName.Trim().ToUpperInvariant())
            {
                case "SYSDATETIMEOFFSET()":
                    this.type = TimeStampType.SystemDateTimeOffset;
                    break;
                case "SYSDATETIME()":
                    this.type = TimeStampType.SystemDateTimeLocal;
                    break;
                case "GETDATE()":
                    this.type = TimeStampType.DateTimeLocal;
                    break;
                default:
                    // Any other function name is treated as SystemDateTimeLocal, but it is still
                    // the name that InnerEvaluate sends to the server.
                    this.type = TimeStampType.SystemDateTimeLocal;
                    break;
            }
        }

        /// <summary>
        /// Creates a new server timestamp of the type SQL Server. A clone of a SQL Server timestamp is made.
        /// </summary>
        /// <param name="toClone">The timestamp to clone.</param>
        protected SqlServerTimeStamp([NotNull] SqlServerTimeStamp toClone)
            : base(toClone)
        {
            // The type is copied rather than worked out again from the name, so a clone always
            // reports the same FunctionType as its source.
            this.type = toClone.type;
        }

        /// <summary>
        /// Gets the type of the CustomFunction
        /// </summary>
        /// <value>A TimeStampType.</value>
        public override TimeStampType FunctionType
        {
            get
            {
                // This is fixed at construction and does not change if the function name is later
                // evaluated.
                return this.type;
            }
        }

        /// <summary>Clones the specific part of the timestamp. Has to be implemented by inheriting timestamp classes.</summary>
        /// <returns>The cloned timestamp.</returns>
        protected override CommonServerTimeStamp InnerClone()
        {
            // The protected copy constructor carries over the already resolved type.
            return new SqlServerTimeStamp(this);
        }

        /// <summary>
        /// Evaluates the function.
        /// </summary>
        /// <returns>The result.</returns>
        protected override DateTime InnerEvaluate()
        {
            // The constructor accepts a null connection, so a timestamp can exist without one. It
            // can only be evaluated once a connection is set.
            Connection connection = this.Connection;
            if (connection == null)
            {
                throw new InvalidOperationException();
            }

            StringBuilder statement = new StringBuilder();
            statement.Append("select ");

            // The name is sent as the select list. For example, " sysdatetime() " becomes
            // "select SYSDATETIME()". An offset value is cast to datetime2 on the server.
            if (this.type == TimeStampType.SystemDateTimeOffset)
            {
                statement.Append("CAST(").Append(this.FunctionName.Trim().ToUpperInvariant()).Append(" AS datetime2)");
            }
            else
            {
                statement.Append(this.FunctionName.Trim().ToUpperInvariant());
            }

            using (Command command = new Command(statement.ToString(), this.Connection))
            {
                using (DataReader reader = command.ExecuteReader())
                {
                    // Only the first column of the first row is read. All three recognized
                    // functions return a single scalar date/time value.
                    reader.Read();
                    // For SYSDATETIMEOFFSET() the statement casts the value to datetime2, so this line
                    // can read it through GetDateTime.
                    DateTime result = reader.GetDateTime(0);
                    return result;
                }
            }
        }
    }
}
