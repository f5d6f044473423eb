/*
 * Captures the current Oracle session's SID, serial number and client OS user when it is
 * constructed. The SID comes from the data connection, and v$session is then queried through the
 * separate sys connection.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
  using JetBrains.Annotations;

  public class OracleDatabaseSession : IDatabaseSession
  {
    private const string StatementSysContext = "select sys_context('USERENV','SID') from dual";
    private const string StatementSessionInfo = "select serial#, OSUSER from v$session where sid=:sessionid";

    /// <summary>
    /// Gets the current session id.
    /// </summary>
    public int SessionId { get; private set; }

    /// <summary>
    /// Gets the serial#
    /// </summary>
    public int SerialNumber { get; private set; }

    /// <summary>
    /// Gets the OS user (client operating system user name)
    /// </summary>
    public string OsUser { get; private set; }

    /// <summary>
    /// Reads the information of the current session.
    /// </summary>
    /// <param name="sysConnection">The sys connection.</param>
    /// <param name="tbConnection">The database connection.</param>
    public OracleDatabaseSession([NotNull] Connection sysConnection, [NotNull] TBConnection tbConnection)
    {
      // All three properties are set only here, so a constructed instance always has every value
      // or construction has thrown.
      ReadSessionInfo(sysConnection, tbConnection);
    }

    private void ReadSessionInfo(Connection sysConnection, TBConnection tbConnection)
    {
      using (var command = new Command(StatementSysContext, tbConnection))
      {
        try
        {
          using (var reader = command.ExecuteReader())
          {
            // The SessionInformationNotReadableException thrown here is inside the try, so the
            // catch below wraps it as the inner exception of a second one.
            if (!reader.Read())
            {
              throw new SessionInformationNotReadableException(StatementSysContext);
            }

            this.SessionId = reader.GetInt32(0);
          }
        }
        catch (System.Exception e)
        {
          throw new SessionInformationNotReadableException(e);
        }
      }

      // Must run after the SID query because the bound :sessionid parameter takes SessionId.
      using (var command = new Command(StatementSessionInfo, sysConnection))
      {
        var sessionIdParameter = new DataParameter("sessionid", DbDataType.Int32, ParameterDirection.Input)
        {
          Value = this.SessionId
        };

        command.Parameters.Add(sessionIdParameter);
        try
        {
          using (var reader = command.ExecuteReader())
          {
            if (!reader.Read())
            {
              throw new SessionInformationNotReadableException(StatementSessionInfo);
            }

            SerialNumber = reader.GetInt32(0);
            OsUser = reader.GetString(1);
          }
        }
        catch (System.Exception e)
        {
          throw new SessionInformationNotReadableException(e);
        }
      }
    }
  }
}
