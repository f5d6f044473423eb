/*
 * Chooses which jobs must be replayed into the logical topology and replays them. FindJobsToInit
 * checks the job states the connection defines, reads the modifications of every base class in the
 * pending and open states, and lists the pending jobs so that, within one state, a job follows the
 * jobs that wrote the versions it changed. InitializeJob then reads one job's history for the
 * chosen classes, turns each old and new version into a topology feature, optionally mirrors the
 * change in the InMemoryDb, runs the add, modify or remove logic inside a single
 * TopologyTransaction, and saves it. Before reading history it makes sure a topic of the job holds
 * the connectivity class.
 */
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.LogicalTopology.History;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    internal class JobAnalyzer
    {
        private readonly LogicalTopology topology;
        private readonly ITopologyInitializationLogic logic;
        private readonly DirectDbOperations direct;

        internal JobAnalyzer(LogicalTopology topology, ITopologyInitializationLogic logic, DirectDbOperations direct)
        {
            this.topology = topology;
            this.logic = logic;
            this.direct = direct;
        }

        /// <summary>
        /// Every modification of a job must report the same job state; a mismatch throws
        /// JobInconsistentException. Each job is listed under its state once, and versionToJob
        /// records which job wrote each new version.
        /// </summary>
        internal void FindJobsToInit(out IList<long> pendingJobs, out IList<long> openJobs)
        {
            ICollection<long> pendingStates;
            ICollection<long> openStates;
            FindPendingAndLiveStates(out pendingStates, out openStates);
            List<long> states = new List<long>();
            states.AddRange(pendingStates);
            states.AddRange(openStates);

            HashMap<long, long> jobToState = new HashMap<long, long>();
            MultiHashMap<long, long, long[]> stateToJobs = new MultiHashMap<long, long, long[]>(ContainerManipulators.ArrayManipulator<long>.Instance);
            HashMap<long, long> versionToJob = new HashMap<long, long>();
            List<IList<DirectDbOperations.Modification>> list = new List<IList<DirectDbOperations.Modification>>();
            foreach (FeatureClass baseClass in topology.BaseClasses)
            {
                IList<DirectDbOperations.Modification> mods = direct.ReadModifications(baseClass.Name, states);
                foreach (DirectDbOperations.Modification m in mods)
                {
                    long existingState;
                    if(jobToState.TryGetValue(m.Job, out existingState))
                    {
                        if(existingState != m.JobState)
                            throw new JobInconsistentException(m.Job);
                    }
                    else
                    {
                        jobToState.Add(m.Job, m.JobState);
                        stateToJobs.AddValue(m.JobState, m.Job);
                    }
                    versionToJob.Add(m.NewVersion, m.Job);
                }
                list.Add(mods);
            }

            // Dropping these references lets the maps be garbage collected before the dependency
            // pass.
            jobToState = null;
            MultiHashMap<long, long, long[]> jobToDependantJobs = new MultiHashMap<long, long, long[]>(ContainerManipulators.ArrayManipulator<long>.Instance);
            foreach (IList<DirectDbOperations.Modification> mods in list)
            {
                foreach (DirectDbOperations.Modification m in mods)
                {
                    // A modification whose old version was written by a different job makes m.Job
                    // depend on that job. Versions written outside the pending and open states are
                    // not in the map and add no dependency.
                    long pending;
                    if(versionToJob.TryGetValue(m.OldVersion, out pending) && pending != m.Job)
                    {
                        jobToDependantJobs.PutValue(m.Job, pending);
                    }
                }
            }
            versionToJob = null;
            list = null;
            pendingJobs = new List<long>();
            // Each pending state is ordered in rounds: a round takes every waiting job of the
            // state whose dependencies no longer wait, and if a round takes none the rest depend
            // on each other and MutualDependingJobsException is thrown. Example: jobs 10 and 11
            // share state 2 and 11 changed a version written by 10, so round one emits 10 and
            // round two emits 11. Dependencies on jobs in other states never block.
            foreach (long state in pendingStates)
            {
                ICollection<long> jobs = null;
                if (!stateToJobs.TryGetValue(state, out jobs))
                    continue;
                Autodesk.Map.IM.Collections.Generic.HashSet<long> attached = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, jobs);
                while (attached.Count > 0)
                {
                    List<long> removeList = new List<long>();
                    foreach (long job in attached)
                    {
                        bool canBeAdded = true;
                        ICollection<long> dependantJobs = null;
                        if (jobToDependantJobs.TryGetValue(job, out dependantJobs))
                        {
                            foreach (long dependantJob in dependantJobs)
                            {
                                if (attached.Contains(dependantJob))
                                {
                                    canBeAdded = false;
                                    break;
                                }
                            }
                        }
                        if (canBeAdded)
                            removeList.Add(job);
                    }
                    if (removeList.Count == 0)
                        throw new MutualDependingJobsException();
                    foreach (long job in removeList)
                    {
                        pendingJobs.Add(job);
                        attached.Remove(job);
                    }
                }
            }
            openJobs = new List<long>();
            // Open jobs are listed without any dependency ordering.
            foreach (long state in openStates)
            {
                ICollection<long> jobs = null;
                if (!stateToJobs.TryGetValue(state, out jobs))
                    continue;
                foreach (long job in jobs)
                {
                    openJobs.Add(job);
                }
            }
        }

        /// <summary>
        /// Requires this layout of states sorted by ID: ID 1 first, with neither UseJobId nor
        /// DeleteState; then a run of plain states, which become pending; then at most one UseJobId
        /// state that is not a delete state, which becomes open; then at most one delete state.
        /// Anything else, including no states at all, throws JobStatesNotSupportedException.
        /// Example: IDs 1, 2 and 3 plain, 4 with UseJobId and 5 deleting give pending {2, 3} and
        /// open {4}; state 1 is in neither list.
        /// </summary>
        private void FindPendingAndLiveStates(out ICollection<long> pendingStates, out ICollection<long> openStates)
        {
            JobStates states = topology.Connection.JobStates;
            long[] values = new long[states.Count];
            JobState[] list = new JobState[states.Count];
            int i = 0;
            foreach (JobState state in states)
            {
                values[i] = state.ID;
                list[i++] = state;
            }
            // Sorting the ID array carries the state objects along, so values[i] and list[i] stay
            // paired.
            Array.Sort(values, list, Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);
            pendingStates = new List<long>();
            openStates = new List<long>();
            if (list.Length == 0)
                throw new JobStatesNotSupportedException();
            if (values[0] != 1 || list[0].UseJobId || list[0].DeleteState)
                throw new JobStatesNotSupportedException();
            for (i = 1; (i < list.Length && !list[i].UseJobId && !list[i].DeleteState); i++)
            {
                pendingStates.Add(values[i]);
            }
            if (i < list.Length && list[i].UseJobId && !list[i].DeleteState)
            {
                openStates.Add(values[i]);
                i++;
            }
            if (i < list.Length && list[i].DeleteState)
                i++;
            if (i < list.Length)
                throw new JobStatesNotSupportedException();
        }

        /// <summary>
        /// History is read only for job-enabled classes among classesForInit; if it is empty, the
        /// writer is not touched and nothing is saved. A history entry whose old and new versions
        /// both convert to null is skipped. When updateMemoryDb is false, the memory db serves only
        /// for conversion.
        /// </summary>
        internal void InitializeJob(long jobId, IDbReader reader, FidGetter fidGetter, IDbWriter writer, InMemoryDb memoryDb, bool updateMemoryDb, ICollection<FeatureClass> classesForInit)
        {
            Job job = topology.Connection.Jobs[jobId];
            CheckFeatureClassesInJob(job);
            HistoryReader history = new HistoryReader();
            List<HistoricalFeature> list = new List<HistoricalFeature>();
            foreach (FeatureClass baseClass in classesForInit)
            {
                if(baseClass.IsJobEnabled)
                    list.AddRange(history.GetHistory(job, direct.MaintenanceConnection, baseClass));
            }
            if(list.Count > 0)
            {
                // SetJob is called before the transaction is built and saved, so it comes before
                // every write the transaction makes.
                writer.SetJob(jobId);
            
                TopologyTransaction trans = new TopologyTransaction(reader, writer, fidGetter, Tolerance.Create(topology.PointSnap), topology);
                foreach (HistoricalFeature feature in list)
                {
                    TopologyFeature oldFeature = memoryDb.ConvertToTopologyFeature(feature.OldFeature);
                    TopologyFeature newFeature = memoryDb.ConvertToTopologyFeature(feature.NewFeature);
                    bool changed = false;
                    if (oldFeature == null)
                    {
                        if (newFeature != null)
                        {
                            AddOrModifyFeature(newFeature, updateMemoryDb ? memoryDb : null, trans);
                            logic.AddFeature(newFeature, trans, ref changed);
                        }
                    }
                    else if (newFeature != null)
                    {
                        AddOrModifyFeature(newFeature, updateMemoryDb ? memoryDb : null, trans);
                        SpatialFeature currentNewFeature = trans.GetSpatialFeature(newFeature);
                        logic.ModifyFeature(oldFeature, newFeature, trans, ref changed);
                    }
                    else
                    {
                        // For a deletion, the feature leaves the memory db when allowed, and any
                        // copy in the transaction data is replaced by a null entry under its fid
                        // before the remove logic runs on the old version.
                        if (updateMemoryDb)
                        {
                            memoryDb.DeleteFeature(feature.Fid);
                        }
                        TopologyFeature existing;
                        if (trans.Data.TryGetFeature(feature.Fid, out existing))
                            trans.Data.RemoveFeature(feature.Fid);
                        trans.Data.AddFeature(feature.Fid, null);
                        logic.RemoveFeature(oldFeature, trans, ref changed);
                    }
                }

                trans.SaveToDb();     
            }                                                                                                                                   
        }

        /// <summary>
        /// With a memory db, the feature is packed and added, or updated if AddFeature returns
        /// false; a feature that cannot be packed throws ArgumentException. Removing any existing
        /// entry before adding puts the new version in the transaction data.
        /// </summary>
        private void AddOrModifyFeature(TopologyFeature feature, InMemoryDb memoryDb, TopologyTransaction trans)
        {
            if (memoryDb != null)
            {
                PackedFeature pf = PackedFeature.Create(feature);
                if (pf == null)
                    throw new ArgumentException();
                if (!memoryDb.AddFeature(pf))
                    memoryDb.UpdateFeature(pf);
            }
            TopologyFeature existing;
            if (trans.Data.TryGetFeature(feature.Fid, out existing))
                trans.Data.RemoveFeature(feature.Fid);
            trans.Data.AddFeature(feature.Fid, feature);           
        }

        /// <summary>
        /// If no job topic already contains the connectivity class, it is added to the topic whose
        /// ID matches the class's parent topic, and that topic is first created and attached to the
        /// job if the job lacks it.
        /// </summary>
        private void CheckFeatureClassesInJob(Job job)
        {            
            FeatureClass connectClass = topology.ConnectivityClass;
            foreach (JobTopic jobTopic in job.JobTopics)
            {
                if (jobTopic.ContainsFeatureClass(connectClass))
                    return; // we have found the job topic which contains the connectivity feature class
            }
            JobTopic foundJobTopic = null;
            foreach (JobTopic jobTopic in job.JobTopics)
            {
                if(jobTopic.TopicID == connectClass.ParentTopicID)
                {
                    foundJobTopic = jobTopic;
                    break;
                }
            }
            if (foundJobTopic == null)
            {
                foundJobTopic = new JobTopic(topology.Connection, job, connectClass.ParentTopic);
                job.JobTopics.Add(foundJobTopic);
            }
            foundJobTopic.AddFeatureClass(topology.ConnectivityClass);
        }
    }
}
