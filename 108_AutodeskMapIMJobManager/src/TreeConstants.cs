using System.Collections.Generic;

namespace Autodesk.Map.IM.JobManager
{
    /// <summary>
    /// Fixed ids of the tree statements, definitions and categories that the job explorer tree
    /// uses.
    /// </summary>
    internal static class TreeConstants
    {
        /// <summary>
        ///  The statemnt ids of "Jobs()" statement.
        /// </summary>
        internal const long StatementIdJob = 401;
        /// <summary>
        ///  The statemnt id of "All Jobs by type" statement.
        /// </summary>
        internal const long StatementIdJobType = 402;
        /// <summary>
        ///  The statemnt id of "JobType($)" statement.
        /// </summary>
        internal const long StatementIdJobTypeDef = 403;
        /// <summary>
        ///  The statemnt id of "JobTopicByType($)" statement.
        /// </summary>
        internal const long StatementIdJobTopicType = 405;
        /// <summary>
        ///  The statemnt id of "JobsPerState($)"
        /// </summary>
        internal const long StatementIdJobPerState = 406;
        /// <summary>
        /// Statements that list jobs by date; each is listed in StatementIdsOfJob.
        /// </summary>
        internal const long StatementIdJobsToday = 407;
        internal const long StatementIdJobsYesterday = 408;
        internal const long StatementIdJobsThisWeek = 409;
        internal const long StatementIdJobsLastWeek = 410;
        internal const long StatementIdJobsBefore = 411;

        /// <summary>
        /// The definition id of "All Jobs by State"
        /// </summary>
        internal const long DefinitionIdJobByStates = 401;
        /// <summary>
        ///  The definition id of "All Jobs by Date".
        /// </summary>
        internal const long DefinitionIdJobByDate = 402;
        /// <summary>
        ///  The definition id of "All Jobs by Type".
        /// </summary>
        internal const long DefinitionIdJobByType = 403;

        /// <summary>
        ///  The category id of "System: 3.0 jobs".
        /// </summary>
        internal const long CategoryIdJob3 = 401;
        /// <summary>
        ///  The category id of "System: Jobs of type".
        /// </summary>
        internal const long CategoryIdJobType = 404;

        /// <summary>
        /// Defines all possible statement ids of a node of type <see cref="Job" />
        /// In general the list is needed to delete all entries in the 
        /// <see cref="System.Collections.Generic.Dictionary{TKey,TValue}" />
        /// Keys of the dictionary are formed "[nodeKey]_[statementId]".
        /// </summary>
        internal static readonly IList<long> StatementIdsOfJob = InitStatementIdsOfJob();
        /// <summary>
        /// Leaves out the type statements 402, 403 and 405 and the topic statement 412, so their
        /// entries are not touched through this list.
        /// </summary>
        private static System.Collections.Generic.IList<long> InitStatementIdsOfJob()
        {
            List<long> list = new List<long>();
            list.Add(StatementIdJob);
            list.Add(StatementIdJobPerState);
            list.Add(StatementIdJobsToday);
            list.Add(StatementIdJobsYesterday);
            list.Add(StatementIdJobsThisWeek);
            list.Add(StatementIdJobsLastWeek);
            list.Add(StatementIdJobsBefore);
            return list;
        }

        internal const long DefinitionIdJobTopic = 420;
        internal const long StatementIdJobTopic = 412;
    }
}
