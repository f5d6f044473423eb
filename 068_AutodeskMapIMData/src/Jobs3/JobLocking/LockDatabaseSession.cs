/*
 * Describes a database session by OS user, session id and serial number, as read from a
 * job-locking row. Exist checks whether that session is still present by running a parameterized
 * query against v$session on the system connection; any returned row counts as alive. Lock
 * selection uses the answer to decide whether another session's lock is orphaned.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using System;
    using System.Data;

    using JetBrains.Annotations;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;

    /// <summary>
    /// Base implementation for lock sessions.
    /// </summary>
    internal class LockDatabaseSession : IDatabaseSession
    {
        /// <summary>
        /// Both sid and serial# must match, so a reused session id with a new serial number is not
        /// treated as the same session.
        /// </summary>
        private const string StatementSession = @"select 1 from v$session where sid=:sessionid and serial#=:serialnumber";

        public int SessionId { get; private set; }

        public int SerialNumber { get; private set; }

        public string OsUser { get; private set; }

        public LockDatabaseSession([NotNull] string osUser, int sessionId, int serialNumber)
        {
            // Rejects both null and empty OS users, and reports either case as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(osUser))
            {
                throw new ArgumentNullException("osUser");
            }
            OsUser = osUser;
            SessionId = sessionId;
            SerialNumber = serialNumber;
        }

        /// <summary>
        /// Returns true of the session exists.
        /// </summary>
        public bool Exist([NotNull] SysConnection sysConnection)
        {
            if (sysConnection == null)
            {
                throw new ArgumentNullException("sysConnection");
            }
            using (var command = new Command(StatementSession, sysConnection))
            {
                var parameter = new DataParameter("sessionid", DbDataType.Int32, ParameterDirection.Input)
                    {
                        Value = this.SessionId
                    };

                command.Parameters.Add(parameter);

                parameter = new DataParameter("serialnumber", DbDataType.Int32, ParameterDirection.Input)
                    {
                        Value = this.SerialNumber
                    };
                command.Parameters.Add(parameter);

                // Any read failure is wrapped in SessionInformationNotReadableException, so it is
                // never reported as a missing session.
                try
                {
                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        if (dataReader.Read())
                        {
                            return true;
                        }
                    }
                }
                catch (System.Exception e)
                {
                    throw new SessionInformationNotReadableException(e);
                }
            }
            return false;
        }
    }
}
