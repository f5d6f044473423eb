/*
 * Prepares the backward direction of a job state change by asking the dependency finder for two
 * kinds of conflicting jobs for the target state: jobs the move would overtake, and jobs in the
 * same state whose changes are invisible. The combined list seeds the base class's successor
 * graph, and FindJobsToReinitializeOnSuccess sorts that graph topologically to fix the order in
 * which jobs are reinitialized. The three overrides must run in order, FindConflicts, then
 * AnalyzeJobDependencies, then FindJobsToReinitializeOnSuccess, because each one reads what the
 * previous one stored.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;

namespace Autodesk.Map.IM.AreaTopology.ConflictResolution
{
    public class BeforeStateChangeBackwardTasks : BeforeStateChangeTasks
    {
        #region Fields

        /// <summary>
        /// Both lists stay null until FindConflicts runs, and AnalyzeJobDependencies uses that null
        /// to detect a wrong call order.
        /// </summary>
        private List<Job> _conflictsOvertake;
        private List<Job> _conflictsInvisible;

        #endregion
        #region Constructor

        public BeforeStateChangeBackwardTasks(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
            IDependencyFinder dependencyFinder, JobTopic jobTopic, JobState oldState, JobState newState)
            : base(connection, topology, dependencyFinder, jobTopic, oldState, newState)
        {
        }
        #endregion

        #region Public Methods
        public override bool FindConflicts()
        {
            _conflictsOvertake = DependencyFinder.FindConflictsBackwardOvertake(JobTopic.Job, NewState.ID);
            _conflictsInvisible = DependencyFinder.FindConflictsSameStateInvisible(JobTopic.Job, NewState.ID);

            // Returns true when either query found at least one job, so a single conflict of
            // either kind is enough to require analysis.
            return _conflictsOvertake.Count > 0 || _conflictsInvisible.Count > 0; ;
        }
        public override void AnalyzeJobDependencies()
        {
            // Throws when FindConflicts has not been called yet.
            if (_conflictsOvertake == null || _conflictsInvisible == null)
            {
                throw new System.InvalidOperationException();
            }

            List<Job> allJobs = new List<Job>(_conflictsOvertake);
            allJobs.AddRange(_conflictsInvisible);
            if (_conflictsOvertake.Count > 0)
            {
                // The current job seeds the graph only when there are overtake conflicts, so its
                // successors are traced as well; invisible conflicts on their own leave it out.
                allJobs.Add(JobTopic.Job);
            }

            BuildDependencyGraph(allJobs);
        }
        public override List<Job> FindJobsToReinitializeOnSuccess()
        {
            // Reading DependencyGraph throws if AnalyzeJobDependencies never built it; a built but
            // empty graph means no job needs reinitializing.
            if (DependencyGraph.Nodes.Count == 0)
            {
                return new List<Job>();
            }

            //Remove myself (the success one) and make a topological sort.
            bool meAmongConflicts = false;

            List<ITopologyItem> nodesToSort = new List<ITopologyItem>();
            foreach (Node<Job> node in DependencyGraph.Nodes)
            {
                // The current job is matched by ID and left out of the sort; the flag remembers
                // whether it has to be appended afterwards.
                if (node.Payload.ID == JobTopic.JobID)
                {
                    meAmongConflicts = true;
                    continue;
                }

                nodesToSort.Add(node);
            }

            TopologicalSort sort = new TopologicalSort();
            TracingResult result;
            // Trace returns false when the remaining nodes form a cycle, and jobs that depend on
            // each other cannot be ordered.
            if (false == sort.Trace(nodesToSort, null, Direction.Forward, false, out result))
            {
                throw new MutualDependingJobsException();
            }

            List<Job> orderedJobs = new List<Job>();
            foreach (Node<Job> jobNode in Graph<Job>.GetNodesFor(result))
            {
                orderedJobs.Add(jobNode.Payload);
            }

            // In the backward direction the current job comes after every sorted conflicting job;
            // the forward tasks put it first instead.
            if (meAmongConflicts)
            {
                orderedJobs.Add(JobTopic.Job);
            }

            return orderedJobs;
        }

        #endregion
    }
}
