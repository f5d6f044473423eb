/*
 * Translates a wrapped FDO error from a SQLite store into one of the product's database exception
 * types. The native error code is tried first, then phrases in the message text, and anything
 * still unmatched becomes an UnspecificDbException.
 */
using System;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO.SqLite
{
    internal class SqLiteFdoDbFactory : FdoDbFactory
    {
        /// <summary>
        /// Each check returns on its first hit, so a native code of 5, 8 or 19 is chosen before any
        /// message text is read.
        /// </summary>
        protected override System.Exception  GetFdoSpecificException(FeatureServiceWrapperException wrapperException, ExceptionData data, params object[] exArgs)
        {
            // Built as a delegate so the connection string is read only in the busy and read-only
            // cases; without a connection it yields a single space.
            Func<string> GetConnString = () => { return data.Connection == null ? " " : data.Connection.Identifier.SafeConnectionString; };

            if (wrapperException.NativeErrorCode == 5)
            {
                return new DatabaseBusyException(GetConnString(), wrapperException, wrapperException.CommandText);
            }
            if (wrapperException.NativeErrorCode == 8)
            {
                return new DatabaseReadOnlyException(GetConnString(), wrapperException);
            }
            if (wrapperException.NativeErrorCode == 19)
            {
                // Falls back to Message when DetailedMessage is null.
                return new UniqueConstraintViolatedException(wrapperException.DetailedMessage ?? wrapperException.Message, wrapperException, wrapperException.CommandText);
            }

            // The text is lower-cased and trimmed so the phrase checks ignore case, e.g. "No Such
            // Table: X" still matches "no such table".
            string strMsg = wrapperException.Message.ToLowerInvariant().Trim();
            if (strMsg.Contains("no such table") ||
                strMsg.Contains("no such view"))
            {
                return new TableViewNotExistsException(wrapperException.DetailedMessage, wrapperException);
            }
            if (strMsg.Contains("no such column"))
            {
                return new MissingOrInvalidColumnNameException(wrapperException.DetailedMessage, wrapperException);
            }
            if (strMsg.Contains("no such function") ||
                strMsg.Contains("syntax error"))
            {
                return new InvalidSqlStatementException(wrapperException.DetailedMessage, wrapperException);
            }

            // unspecific
            return new UnspecificDbException(wrapperException.DetailedMessage, wrapperException);
        }
    }
}
