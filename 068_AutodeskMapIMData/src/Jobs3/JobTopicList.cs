using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// The topics of a job (TB_JOB_TOPIC); each topic's current state is read from its selected
    /// topic state after loading.
    /// </summary>
    public class JobTopicList : MetaDataList<JobTopic>
    {
        private readonly Job job;

        public JobTopicList([NotNull] Job job)
            : base(() => new JobTopic(job.Connection))
        {
            if (job == null) throw new ArgumentNullException("job");
            this.job = job;
        }

        [NotNull]
        public Job Job
        {
            get { return job; }
        }

        public JobTopic this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        public override bool WorkDisconnected
        {
            get { return job.Collection == null; }
        }

        protected override Table Table
        {
            get { return job.Connection.Jobs.JobTopicTable; }
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            return new QField(table, JobTopic.ATTR_JOB_ID) == (object)job.ID;
        }

        protected override object GetPrimaryKeyValue(JobTopic entry)
        {
            return job.Connection.GetNextID(Jobs.TB_JOB_TOPIC_SEQUENCE_NAME);
        }

        protected override AbstractExpression GetExpressionFor(FieldAttribute field, QTable table, QTable[] joinTables)
        {
            // CURRENT_STATE_ID is no column; LoadEntries sets it from the topic states.
            if (string.Equals(JobTopic.ATTR_CURRENT_STATE_ID, field.Name, StringComparison.Ordinal))
                return Expression.Constant(null, DbDataType.Int64);
            return base.GetExpressionFor(field, table, joinTables);
        }

        protected override void LoadEntries(List<JobTopic> entries, MetaDataInformation info, int primaryKeyIndex, bool incremental)
        {
            base.LoadEntries(entries, info, primaryKeyIndex, incremental);
            foreach (JobTopic topic in entries)
                topic.UpdateCurrentJobStateID();
        }

        /// <summary>
        /// The job states every topic of the job can reach next; none when the job has no topic.
        /// </summary>
        [NotNull]
        public JobState[] ReachableJobStates
        {
            get
            {
                IEnumerable<JobState> result = null;
                foreach (JobTopic topic in this)
                {
                    JobState[] states = topic.ReachableJobStates;
                    result = result == null ? states : result.Where(s => states.Any(o => o.ID == s.ID)).ToList();
                }
                return result == null ? new JobState[0] : result.ToArray();
            }
        }
    }

    /// <summary>
    /// The allowed moves between job states (TB_JOB_STATE_TRANSITION).
    /// </summary>
    public class JobStateTransitionList : MetaDataList<JobStateTransition>
    {
        private readonly TBConnection connection;
        private DBTable table;

        internal JobStateTransitionList([NotNull] TBConnection connection)
            : base(() => new JobStateTransition(connection))
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        protected override Table Table
        {
            get { return table ?? (table = new DBTable(connection, Jobs.JOB_STATE_TRANSITION_TABLE_NAME)); }
        }

        public JobStateTransition this[long id]
        {
            get
            {
                JobStateTransition result;
                return TryGetWithIndex("ID", id, out result) ? result : null;
            }
        }
    }
}
