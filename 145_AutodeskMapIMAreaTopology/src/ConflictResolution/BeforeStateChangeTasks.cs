/*
 * Shared base for conflict handling before a job state change. It holds the connection, the area
 * topology, the job topic, the old and new states and the dependency finder. Subclasses find
 * conflicting jobs and pass them to BuildDependencyGraph, which walks successors breadth first
 * into a Graph<Job> with an edge from each job to each of its successors. RollbackAffectedJobs
 * then sorts that graph topologically, rolls back the five topology feature classes in each job's
 * topics, and returns the jobs in the reverse of the sorted order. DependencyGraph throws until
 * the graph has been built, so the graph must exist before any method that reads it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
 

namespace Autodesk.Map.IM.AreaTopology.ConflictResolution
{
    public abstract class BeforeStateChangeTasks
    {
        #region Fields
        private TBConnection _connection;
        private Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology _topology;
        private JobTopic _jobTopic;
        private JobState _oldState;
        private JobState _newState;
        private IDependencyFinder _dependencyFinder;
        /// <summary>
        /// Null until BuildDependencyGraph assigns it; always read through DependencyGraph.
        /// </summary>
        private Graph<Job> _dependencyGraph;

        #endregion

        #region Constructor
 
        protected BeforeStateChangeTasks(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
            IDependencyFinder dependencyFinder, JobTopic jobTopic, JobState oldState, JobState newState)
        {
            _connection = connection;
            _topology = topology;
            _dependencyFinder = dependencyFinder;
            _jobTopic = jobTopic;
            _oldState = oldState;
            _newState = newState;
        }

        #endregion

        #region Public Properties

        public TBConnection Connection
        {
            get { return _connection; }
        }

        public Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology
        {
            get { return _topology; }
        }

        public JobTopic JobTopic
        {
            get { return _jobTopic; }
        }

        public JobState OldState
        {
            get { return _oldState; }
        }

        public JobState NewState
        {
            get { return _newState; }
        }

        internal IDependencyFinder DependencyFinder
        {
            get { return _dependencyFinder; }
        }

        internal Graph<Job> DependencyGraph
        {
            get
            {
                // Throws when read before a subclass has called BuildDependencyGraph.
                if (_dependencyGraph == null)
                {
                    throw new System.InvalidOperationException();
                }
                return _dependencyGraph;
            }
        }
        #endregion

        #region Public Methods

        public abstract bool FindConflicts();
        public abstract void AnalyzeJobDependencies();
        public abstract List<Job> FindJobsToReinitializeOnSuccess();

        public List<Job> RollbackAffectedJobs()
        {
            List<FeatureClass> topologyClasses = new List<FeatureClass>();
            // The centroid mapping, error polygon, island, polygon and edge classes are looked up
            // by ID in the connection's feature class collection.
            topologyClasses.Add(Connection.FeatureClasses[Topology.CentroidMappingClass.ID]);
            topologyClasses.Add(Connection.FeatureClasses[Topology.ErrorPolygonClass.ID]);
            topologyClasses.Add(Connection.FeatureClasses[Topology.IslandClass.ID]);
            topologyClasses.Add(Connection.FeatureClasses[Topology.PolygonClass.ID]);
            topologyClasses.Add(Connection.FeatureClasses[Topology.EdgeClass.ID]);

            TopologicalSort sort = new TopologicalSort();
            List<ITopologyItem> nodes = new List<ITopologyItem>();
            foreach (Node<Job> node in DependencyGraph.Nodes)
            {
                nodes.Add(node);
            }
            TracingResult result;
            // When the whole graph contains a cycle, no order exists, and nothing is rolled back
            // before the exception is thrown.
            if (false == sort.Trace(nodes, null, Direction.Forward, false, out result))
            {
                throw new MutualDependingJobsException();
            }

            Stack<Job> jobsToReinit = new Stack<Job>();
            foreach (Node<Job> jobNode in Graph<Job>.GetNodesFor(result))
            {
                // Created fresh for each job, with capacity for the five topology classes, so that
                // each class is rolled back at most once per job even if several of its topics
                // contain it.
                Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> rolledBackClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(5);
             
                Job job = jobNode.Payload;
                foreach (JobTopic topic in job.JobTopics)
                {
                    foreach (FeatureClass topologyClass in topologyClasses)
                    {
                        if (topic.ContainsFeatureClass(topologyClass))
                        {
                            // Put returns true only when the class is added for the first time,
                            // and only then is the rollback issued.
                            if (rolledBackClasses.Put(topologyClass))
                            {
                                topic.RollbackFeatureClass(topologyClass);
                            }
                        }
                    }
                }
                
                // Pushing onto a stack reverses the sorted order: for jobs sorted A, B, C the
                // result comes out as C, B, A.
                jobsToReinit.Push(job);
            }

            List<Job> returnValue = new List<Job>(jobsToReinit.Count);

            while (jobsToReinit.Count > 0)
            {
                returnValue.Add(jobsToReinit.Pop());
            }

            return returnValue;
        }

        #endregion

        #region Protected Methods
        protected void BuildDependencyGraph(ICollection<Job> knownJobs)
        {
            Graph<Job> dependencyGraph = new Graph<Job>();

            Queue<long> queue = new Queue<long>();
            Autodesk.Map.IM.Collections.Generic.HashSet<long> enqueuedJobs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            HashMap<long, Node<Job>> nodeDictionary = new HashMap<long, Node<Job>>();
 

            foreach (Job job in knownJobs)
            {
                // Seeds are deduplicated by ID, so a job that appears in both conflict lists is
                // queued only once.
                if (enqueuedJobs.Put(job.ID))
                {
                    queue.Enqueue(job.ID);
                }
            }

            while (queue.Count > 0)
            {
                long jobID = queue.Dequeue();
                Node<Job> jobNode;
                // The node dictionary gives every job exactly one node, even when the same job is
                // reached as a successor of several others.
                if (!nodeDictionary.TryGetValue(jobID, out jobNode))
                {
                    jobNode = dependencyGraph.AddNode(_connection.Jobs[jobID]);
                    nodeDictionary.Add(jobNode.Payload.ID, jobNode);
                }

                // Successors are fetched for every dequeued job, and each one gets an edge from
                // this job's node.
                List<Job> successorJobs = DependencyFinder.FindSuccessorJobs(Connection.Jobs[jobID]);
                foreach (Job succesorJob in successorJobs)
                {
                    long succesorJobID = succesorJob.ID;

                    Node<Job> successorNode;
                    if (!nodeDictionary.TryGetValue(succesorJobID, out successorNode))
                    {
                        successorNode = dependencyGraph.AddNode(_connection.Jobs[succesorJobID]);
                        nodeDictionary.Add(successorNode.Payload.ID, successorNode);
                    }

                    dependencyGraph.AddEdge(jobNode, successorNode);

                    // Only successors that have not been seen before are enqueued, so the walk
                    // ends even when there is a cycle; a cycle is only detected later by the
                    // topological sort.
                    if (enqueuedJobs.Put(succesorJobID))
                    {
                        queue.Enqueue(succesorJobID);
                    }
                }
            }

            // The graph is published only after the walk finishes, so DependencyGraph never
            // exposes a graph that is still being built.
            _dependencyGraph = dependencyGraph;
        }

        #endregion

    }
}
