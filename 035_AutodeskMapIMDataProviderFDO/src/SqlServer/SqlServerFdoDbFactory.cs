/*
 * Maps a wrapped FDO error from SQL Server to a specific database exception. The driver's
 * bracketed prefixes are first stripped from the message, then a switch on the native error code
 * picks the exception type, with a few codes refined by message text or by probing the connection.
 * Codes from 50000 up that the switch does not list are sorted into product or third-party
 * user-defined errors, and anything else, including a null or zero code, becomes
 * UnspecificDbException.
 */
using System;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO.SqlServer
{
    internal class SqlServerFdoDbFactory : FdoDbFactory
    {
        protected override System.Exception GetFdoSpecificException(FeatureServiceWrapperException wrapperException, ExceptionData data, params object[] exArgs)
        {
            // sample: "RDBMS: [Microsoft][ODBC SQL Server Driver][SQL Server]Invalid object name 'GASPIPELINE_ID'
            // extract the message text: "Invalid object name 'GASPIPELINE_ID'"
            string message = wrapperException.Message;

            // An optional "RDBMS:" label, one or more bracketed tags, then the rest of the line
            // captured as msg without trailing whitespace; a line with no bracketed tag does not
            // match, so the message is kept whole.
            const string pattern = @"^\s*(RDBMS:\s*)?(\[[^\]]*\]\s*)+(?<msg>.+?)\s*$";

            // Multiline lets each line of a multi-line message match on its own; ExplicitCapture
            // leaves msg as the only capture group, which is why Groups[1] reads it.
            Regex regMessage = new Regex(pattern, RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
            var matches = regMessage.Matches(message);

            if(matches.Count>0)
            {
                // When several lines match, the last one wins, e.g. two lines that both carry
                // driver tags yield the text of the second.
                message = matches[matches.Count - 1].Groups[1].Value;    // this is the text behind the last '[]]'.
            }

            // See possibly thrown SQL server exceptions: http://msdn.microsoft.com/en-us/library/cc645588.aspx
            if (wrapperException.NativeErrorCode != null && wrapperException.NativeErrorCode != 0)
            {
                // Every case returns, so codes listed here never reach the range checks below.
                switch (wrapperException.NativeErrorCode)
                {
                    case 2:
                    case 53:
                        return new DatabaseConnectivityException(message, wrapperException, data.CommandTextOrNull);

                    case -1:
                        return new ConnectionLostException(message, wrapperException);

                    case 102:
                    case 127:
                    case 128:
                    case 156:
                    case 162:
                    case 190:
                    case 191:
                    case 205:
                    case 209:
                    case 263:
                    case 1909:
                    case 4104:
                    case 8114:
                    case 8118:
                    case 8120:
                    case 8126:
                    case 8127:
                        return (new InvalidSqlStatementException(message, wrapperException, data.CommandTextOrNull));

                    case 207:
                        return (new MissingOrInvalidColumnNameException(message, wrapperException, data.CommandTextOrNull));

                    case 208:
                    case 2706:
                        return (new TableViewNotExistsException(message, wrapperException, data.CommandTextOrNull));

                    case 916:
                        return (new InsufficientDbPrivilegesException(message, wrapperException, data.CommandTextOrNull));

                    case 911:
                        return (new UserDoesNotExistException(message, wrapperException, data.CommandTextOrNull));

                    case 926:
                    case 942:
                    case 945:
                        return (new DatabaseInUnusableStateException(message, wrapperException, data.CommandTextOrNull));

                    case 2601:
                    case 2627:
                        return (new UniqueConstraintViolatedException(message, wrapperException, data.CommandTextOrNull));

                    case 3702:
                        return (new UserCurrentlyInUseException(message, wrapperException, data.CommandTextOrNull));

                    case 4413:
                        return (new InvalidViewDefinitionException(message, wrapperException){CommandText = data.CommandTextOrNull});

                    case 8152:
                        return (new ValueTooLargeException(message, wrapperException, data.CommandTextOrNull));

                    // Code 8881 is split by case-sensitive phrases in the stripped message: range
                    // or truncation text gives ValueTooLargeException, link-failure text gives
                    // ConnectionLostException, and anything else stays unspecific.
                    case 8881:
                        if (!string.IsNullOrEmpty(message) && (message.Contains("Numeric value out of range") || message.Contains("right truncation")))
                        {
                            return (new ValueTooLargeException(message, wrapperException, data.CommandTextOrNull));
                        }
                        if (!string.IsNullOrEmpty(message) && message.Contains("Communication link failure"))
                        {
                            return (new ConnectionLostException(message, wrapperException));
                        }
                        return (new UnspecificDbException(message, wrapperException, data.CommandTextOrNull));

                    // http://msdn.microsoft.com/en-us/library/cc645603.aspx
                    case 10054: // SPID X was killed.

                        // A successful probe means the connection still works, so the error stays
                        // unspecific; only a failed probe gives DbSessionKilledException.
                        if (!CheckConnectionOpen((FdoConnection)data.Connection))
                        {
                            return (new DbSessionKilledException(message, wrapperException));
                        }

                        return (new UnspecificDbException(message, wrapperException, data.CommandTextOrNull));

                    // http://msdn.microsoft.com/en-us/library/cc645601.aspx
                    case 18456: // invalid username, password
                        return (new InvalidUsernamePasswordException(wrapperException));

                    case 18470: // account locked
                        return (new AccountLockedException(wrapperException));
                }


                // Reached only for codes the switch does not list; e.g. 45352010 becomes
                // UserDefinedServerException, while 50001 or 45353000 becomes
                // ThirdPartyUserDefinedServerException.
                if (wrapperException.NativeErrorCode >= 50000)
                {
                    // RaiseError in Stored Procedures (use same exceptions like in OracleFdoDbFactory.cs GetFdoSpecificException(...))
                    // Take care with user defined exceptions codes that are thrown by third-party tools: Custom exception class for user-defined exceptions.
                    if (wrapperException.NativeErrorCode >= 45352000 && wrapperException.NativeErrorCode < 45353000)
                    {
                        return (new UserDefinedServerException(message, wrapperException, data.CommandTextOrNull));
                    }
                    //all other custom exception codes are third-party codes (possibly by Autodesk IM partners)
                    return (new ThirdPartyUserDefinedServerException(message, wrapperException, data.CommandTextOrNull));
                }
            }

            // Also reached for unlisted codes below 50000, such as 1, and for negative codes other
            // than -1.
            return new UnspecificDbException(message, wrapperException, data.CommandTextOrNull);
        }


        /// <summary>
        /// Probes the connection by running "select 1" through its ADO.NET connection; the result
        /// is ignored and only success matters. Any exception, including one from a null
        /// connection, counts as not open.
        /// </summary>
        private bool CheckConnectionOpen(FdoConnection connection)
        {
            try
            {
                using (IDbCommand cmd = connection.AdoNetConnection.CreateCommand())
                {
                    cmd.CommandText = "select 1";
                    object result = cmd.ExecuteScalar();
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
