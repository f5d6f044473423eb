/*
 * Prepares the forward direction of a job state change by collecting jobs the move would overtake
 * and jobs returned by the finder's same-predecessor query for the target state. These jobs seed
 * the base class's successor graph, and the graph is then sorted topologically to decide the
 * reinitialization order. The calls must follow the order FindConflicts, AnalyzeJobDependencies,
 * FindJobsToReinitializeOnSuccess, because each step reads state the previous one stored.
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
    public class BeforeStateChangeForwardTasks : BeforeStateChangeTasks
    {
        #region Fields

        private List<Job> _conflictsOvertake;
        /// <summary>
        /// Null until FindConflicts runs, and that null lets AnalyzeJobDependencies reject a call
        /// made too early.
        /// </summary>
        private List<Job> _conflictsSameFeature;
        #endregion
        #region Constructor


        public BeforeStateChangeForwardTasks(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
            IDependencyFinder dependencyFinder, JobTopic jobTopic, JobState oldState, JobState newState)
            : base(connection, topology, dependencyFinder, jobTopic, oldState, newState)
        {
        }
        #endregion
        #region Public Methods
        public override bool FindConflicts()
        {
            _conflictsOvertake = DependencyFinder.FindConflictsForwardOvertake(JobTopic.Job, NewState.ID);
            _conflictsSameFeature = DependencyFinder.FindConflictsForwardSamePredecessor(JobTopic.Job, NewState.ID);

            // Returns true when either list is non-empty.
            return _conflictsOvertake.Count > 0 || _conflictsSameFeature.Count > 0;
        }

        public override void AnalyzeJobDependencies()
        {
            // Guards the call order, because the lists are only filled by FindConflicts.
            if (_conflictsOvertake == null || _conflictsSameFeature == null)
            {
                throw new System.InvalidOperationException();
            }

            List<Job> allJobs = new List<Job>(_conflictsOvertake);
            allJobs.AddRange(_conflictsSameFeature);
            if (_conflictsOvertake.Count > 0)
            {
                // The current job is added as a seed only when overtake conflicts exist, so that
                // its successors are also traced into the graph.
                allJobs.Add(JobTopic.Job);
            }
           
            BuildDependencyGraph(allJobs);
        }

        public override List<Job> FindJobsToReinitializeOnSuccess()
        {
            // DependencyGraph throws if the graph was never built; an empty graph yields an empty
            // result.
            if (DependencyGraph.Nodes.Count == 0)
            {
                return new List<Job>();
            }

            //Remove myself (the success one) and make a topological sort.
            bool meAmongConflicts = false;

            List<ITopologyItem> nodesToSort = new List<ITopologyItem>();
            foreach (Node<Job> node in DependencyGraph.Nodes)
            {
                // The current job is excluded from the sort by ID, so only the other jobs are
                // ordered by their dependencies.
                if (node.Payload.ID == JobTopic.JobID)
                {
                    meAmongConflicts = true;
                    continue;
                }

                nodesToSort.Add(node);
            }

            TopologicalSort sort = new TopologicalSort();
            TracingResult result;
            // A cycle among the remaining jobs makes Trace fail, and that is reported as
            // MutualDependingJobsException.
            if (false == sort.Trace(nodesToSort, null, Direction.Forward, false, out result))
            {
                throw new MutualDependingJobsException();
            }

            List<Job> orderedJobs = new List<Job>();

            // In the forward direction the current job, when it was part of the graph, is placed
            // before all sorted conflicting jobs.
            if (meAmongConflicts)
            {
                orderedJobs.Add(JobTopic.Job);
            }

            foreach (Node<Job> jobNode in Graph<Job>.GetNodesFor(result))
            {
                orderedJobs.Add(jobNode.Payload);
            }

            return orderedJobs;
        }

        #endregion
    }
}
