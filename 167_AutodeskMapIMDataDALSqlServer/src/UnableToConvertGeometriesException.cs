/*
 * An exception for geometries of one table column that could not be converted. Its message puts
 * the column in the form table.column, each name written by SqlServerObjectName.AppendIdentifier,
 * after the caller's text.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.SqlServer.Properties;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class UnableToConvertGeometriesException : IndustryModelException
    {
        internal UnableToConvertGeometriesException([JetBrains.Annotations.NotNull] string tableName,
                                                    [JetBrains.Annotations.NotNull] string columnName,
                                                    string message,
                                                    System.Exception innerException)
            : base(AssembleMessage(tableName, columnName, message, innerException), innerException)
        {
        }

        /// <summary>
        /// When message is null or empty, the inner exception's message is used instead; the result
        /// fills a resource format string with the column name and that text.
        /// </summary>
        [NotNull]
        private static string AssembleMessage([JetBrains.Annotations.NotNull] string tableName,
                                              [JetBrains.Annotations.NotNull] string columnName, string message,
                                              System.Exception innerException)
        {
            StringBuilder builder = new StringBuilder();
            SqlServerObjectName.AppendIdentifier(tableName, builder);
            builder.Append('.');
            SqlServerObjectName.AppendIdentifier(columnName, builder);

            return string.Format(Resources.UnableToConvertGeometriesOfColumnDatabaseMessage, builder,
                                 string.IsNullOrEmpty(message) ? innerException.Message : message);
        }

        /// <summary>
        /// Always reports Response.None as the fixed response for this exception.
        /// </summary>
        protected override Response? FixedResponse
        {
            get { return Response.None; }
        }
    }
}
