/*
 * Reads and writes TB_JOB_LOCKING rows, which tie a job to the database session holding it by
 * session id, serial number and OS user. Each instance is bound to one IDatabaseSession: inserts
 * record that session, deletes match only its rows, and queries are phrased relative to it. Every
 * read goes through GetRecord, which joins the locking table to TB_JOB on the job id and adds a
 * caller-supplied condition.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Queries;
    using Autodesk.Map.IM.Data.DAL.Queries.Support;
    using Autodesk.Map.IM.Data.Provider;

    public class JobLockingDb
    {
        public const string TABLE_NAME = "TB_JOB_LOCKING";

        public const string ATTR_ID = "ID";
        public const string ATTR_JOB_ID = "JOB_ID";
        public const string ATTR_OS_USER = "OS_USER";
        public const string ATTR_SESSION_ID = "SESSION_ID";
        public const string ATTR_SERIAL_NUMBER = "SERIAL_NUMBER";

        public const string PRIMARY_KEY_NAME = "TB_JOB_LOCKING_P";
        public const string SEQUENCE_NAME = "TB_JOB_LOCKING_S";

        /// <summary>
        /// Static TB_JOB table and ID column, shared by every join and job filter.
        /// </summary>
        private static readonly QTable JobTable = new QTable("TB_JOB");
        private static readonly QField JobId = new QField(JobTable, "ID");

        [NotNull]
        private readonly TBConnection tbConnection;

        [NotNull]
        private readonly DBTable table;

        [NotNull]
        private readonly IDatabaseSession databaseSession;

        internal JobLockingDb([NotNull] TBConnection connection, [NotNull] IDatabaseSession databaseSess)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (databaseSess == null)
            {
                throw new ArgumentNullException("databaseSess");
            }

            this.tbConnection = connection;
            this.databaseSession = databaseSess;
            this.table = new DBTable(connection, TABLE_NAME);
        }
        
        /// <summary>
        /// Checks if the lock row could exist for other user session with a given job.
        /// </summary>
        /// <remarks>
        /// Rows with lock are normally orphaned if they are made on other (not the session before)
        /// or if the statement disconnect was used to close a session.
        /// </remarks>
        /// <param name="job">The job that can be locked by other user session</param>
        /// <returns>true if the lock could be active by other user session.</returns>
        internal bool ExistRowForOtherSession([NotNull] Job job, [CanBeNull] out LockDatabaseSession otherDatabaseSession)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            var sessionIdField = new QField(this.table, ATTR_SESSION_ID);
            var serialnumberField = new QField(this.table, ATTR_SERIAL_NUMBER);
            var osUserField = new QField(this.table, ATTR_OS_USER);

            // Selects the owner details of this job's rows whose session id or serial number
            // differs from the bound session's. The job condition also requires USE_STATE 0 on
            // TB_JOB.
            IEnumerable<Record> query = this.GetRecord(new AbstractExpression[] { osUserField, sessionIdField, serialnumberField }, GetJobJoinCondition(job) & GetSessionCondition(sessionIdField, this.databaseSession, serialnumberField, false));

            // The loop returns on the first row, so only one other owner is reported. Missing
            // values default to an empty string and 0, and an empty OS user makes the
            // LockDatabaseSession constructor throw.
            foreach (Record record in query)
            {
                otherDatabaseSession = new LockDatabaseSession(record.GetString(0, string.Empty), record.GetInt32(1, 0), record.GetInt32(2, 0));
                return true;
            }
            otherDatabaseSession = null;
            return false;
        }

        internal long GetJobIdForCurrentSession()
        {
            var sessionIdField = new QField(this.table, ATTR_SESSION_ID);
            var serialnumberField = new QField(this.table, ATTR_SERIAL_NUMBER);
            var jobId = new QField(this.table, ATTR_JOB_ID);

            // Reads JOB_ID from rows where both session id and serial number match the bound
            // session; a null value reads as 0.
            IEnumerable<long> select = from record in this.GetRecord(new AbstractExpression[] { jobId }, GetSessionCondition(sessionIdField, this.databaseSession, serialnumberField, true)) select record.GetInt64(0, 0L);

            // Returns 0 when this session holds no row; with several rows, the first one the query
            // returns wins.
            return select.FirstOrDefault();
        }

        internal void InsertRow([NotNull] Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            var newRow = new Row(this.table);

            // The id comes from the locking sequence, and the owner columns store the bound
            // session, which later lookups and deletes match on.
            newRow.Attributes.Get(ATTR_ID).Value = this.tbConnection.GetNextID(SEQUENCE_NAME);
            newRow.Attributes.Get(ATTR_JOB_ID).Value = job.ID;
            newRow.Attributes.Get(ATTR_OS_USER).Value = this.databaseSession.OsUser;
            newRow.Attributes.Get(ATTR_SESSION_ID).Value = this.databaseSession.SessionId;
            newRow.Attributes.Get(ATTR_SERIAL_NUMBER).Value = this.databaseSession.SerialNumber;

            this.table.InsertRow(ref newRow);
        }

        internal void RemoveRow([NotNull] Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            // Deletes by job id plus the bound session's id and serial number. A row held by
            // another session needs an instance bound to that session.
            this.table.DeleteRow(ATTR_JOB_ID + "=" + job.ID + " and " + ATTR_SESSION_ID + "=" + this.databaseSession.SessionId + " and " + ATTR_SERIAL_NUMBER + "=" + this.databaseSession.SerialNumber);
        }

        private IEnumerable<Record> GetRecord(AbstractExpression[] queryItems, Condition additionalCondition)
        {
            // The inner join means locking rows whose job is absent from TB_JOB never appear in
            // any result.
            var dbTable = new QTable(this.table);

            var query = new Query();
            query
                .Select(queryItems)
                .From(dbTable)
                .InnerJoin(JobTable, Condition.Equals(new QField(dbTable, ATTR_JOB_ID), JobId))
                .Where(additionalCondition);
            return query.Execute(this.tbConnection);
        }

        private static Condition GetJobJoinCondition(Job job)
        {
            return Condition.Equals(JobId, job.ID) & Condition.Equals(new QField("TB_JOB", "USE_STATE"), 0);
        }

        private static Condition GetSessionCondition(QField sessionId, IDatabaseSession databaseSession, QField serialNumber, bool equalCondition)
        {
            // With equalCondition false, this matches rows that differ in either field, the
            // negation of the true case. Example: the same session id with a new serial number
            // counts as another session.
            if (!equalCondition)
            {
                return sessionId != databaseSession.SessionId | serialNumber != databaseSession.SerialNumber;
            }

            return sessionId == databaseSession.SessionId & serialNumber == databaseSession.SerialNumber;
        }
    }
}
