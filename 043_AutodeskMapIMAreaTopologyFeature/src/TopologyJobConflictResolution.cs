using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.AreaTopology.ConflictResolution;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    using Autodesk.Map.IM.Collections.Generic;
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;

    /// <summary>
    /// Document plug-in that checks job and job topic state changes for area topology conflicts. In
    /// the before-change events it stores, per topology, the jobs to roll back and to reinitialize.
    /// In the after-change events it rebuilds those topologies job by job.
    /// </summary>
    public class TopologyJobConflictResolution : DocumentPlugIn
    {
        /// <summary>
        /// No license check; the plug-in is always available.
        /// </summary>
        public override bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Handles Document Plug-In event OnLoad. This event is raised when a plug-in is loaded.
        /// A plug-in is normally loaded with a document inside Feature Manager. 
        /// </summary>
        /// <param name="sender">Document plug-in object.</param>
        /// <param name="e">Event argument.</param>
        public override void OnLoad(object sender, EventArgs e)
        {
            base.OnLoad(sender, e);

            RegisterJobTopicEvents();
            // The job topic events hang off the Jobs collection, so they are registered again
            // whenever the meta tables reload.
            Document.Connection.MetaTablesLoaded += new EventHandler(MetaTablesLoaded);
            Document.Connection.JobStateTopologyBeforeChange += new JobStateTopologyHandler(JobStateTopologyBeforeChange);
            Document.Connection.JobStateTopologyAfterChange += new JobStateTopologyHandler(JobStateTopologyAfterChange);
        }

        /// <summary>
        /// Handles Document Plug-In event OnUnload. This event is raised when a plug-in is unloaded. 
        /// A plug-in is normally removed with a document inside Feature Manager.
        /// </summary>
        /// <param name="sender">Document plug-in object.</param>
        /// <param name="e">Event argument.</param>
        public override void OnUnload(object sender, EventArgs e)
        {
            // Handlers are removed in reverse order of registration. Removal matches on the same
            // target and method, so new delegate instances are enough.
            Document.Connection.JobStateTopologyAfterChange -= new JobStateTopologyHandler(JobStateTopologyAfterChange);
            Document.Connection.JobStateTopologyBeforeChange -= new JobStateTopologyHandler(JobStateTopologyBeforeChange);
            Document.Connection.MetaTablesLoaded -= new EventHandler(MetaTablesLoaded);
            UnregisterJobTopicEvents();
            base.OnUnload(sender, e);
        }

        //Called when the workspace meta tables are loaded. When this happens, FindTopologies is called to
        //reinitialize the list of the topologies.
        private void MetaTablesLoaded(object sender, EventArgs e)
        {
            RegisterJobTopicEvents();
            this.FindTopologies();
        }

        //This function determines whether the state of current job, if changed by editor, would create a
        //conflict within any area topologies.
        //
        //The conflict analysis performed here is based on the assumption, that this job is the only one
        //changing its state. When job state changes when changing job states (JobStateTopologyAfterChange),
        //all modification to job are analyzed, and situation represented in this function may seem conflicting,
        //but it is not. In this example, creating new parcel on that state, then create another job, new state,
        //and modifying the new parcel will be resolved after selecting to the second state.
        private void JobStateTopologyBeforeChange(object sender, JobStateTopologyEventArgs e)
        {
            // Discovering topologies
            HashMap<long, AreaTopology> topologyList = this.FindTopologies();

            // Make a list of jobs, that indirectly hold references to polygon data
            foreach (JobTopic jobTopic in e.Job.JobTopics)
            {
                // Discard feature classes the editor doesn't touch
                if (jobTopic.CurrentJobStateID == e.NewState.ID)
                    continue;

                HashSet<AreaTopology> topologies = new HashSet<AreaTopology>();
                foreach (FeatureClass featureClass in jobTopic.FeatureClasses)
                {
                    AreaTopology topology;
                    if (topologyList.TryGetValue(featureClass.ID, out topology))
                        topologies.Put(topology);
                }

                if (topologies.Count == 0)
                    continue;

                // State IDs are compared as numbers, so a lower new ID is taken to mean moving
                // back.
                bool bRollingBack = e.NewState.ID < jobTopic.CurrentJobStateID;

                // Perform conflict analysys and choose jobs to rollback on every topology
                foreach (AreaTopology topology in topologies)
                {
                    // One dependency finder per topology, disposed as soon as that topology's
                    // analysis is done.
                    using (IDependencyFinder dependencyManager = new DependencyFinder(Document.Connection, topology))
                    {
                        BeforeStateChangeTasks conflictManager;

                        if (bRollingBack == true)
                            conflictManager = new BeforeStateChangeForwardTasks(Document.Connection, topology, dependencyManager, jobTopic, jobTopic.CurrentJobState, e.NewState);
                        else
                            conflictManager = new BeforeStateChangeBackwardTasks(Document.Connection, topology, dependencyManager, jobTopic, jobTopic.CurrentJobState, e.NewState);

                        // Should the conflict resultion be engaged?
                        if (conflictManager.FindConflicts())
                        {
                            // Dependencies must be analyzed before asking for jobs to reinitialize
                            // or roll back, since both answers come from that analysis.
                            conflictManager.AnalyzeJobDependencies();

                            // If we selected operations, making the job state change unsucessful, consider
                            // reinitializing related jobs
                            var jobsToReinitialize = conflictManager.FindJobsToReinitializeOnSuccess();

                            var jobsToUndo = conflictManager.RollbackAffectedJobs();
                            // Keys are the old and new state IDs. The after-change handler later
                            // picks one list by the state the polygon class ends up in.
                            HashMap<long, List<Job>> hash = new HashMap<long, List<Job>>(2);
                            hash.Add(jobTopic.CurrentJobStateID, jobsToUndo);
                            hash.Add(e.NewState.ID, jobsToReinitialize);

                            // Data is attached only when conflicts were found. A topology with no
                            // entry is never rebuilt, and an empty data set makes the after-change
                            // handler return at once.
                            e.SetData(topology, hash);
                        }

                    }
                }
            }
        }

        //This function performs topology batch update. If visual feedback is needed, perform operation
        //within separate thread (JobTopologyAfterChange_Background is placed within BackgroundJob).
        //Two modes of visualization can be used: through Progress Bar (plus Status Bar if needed)
        //or as windows forms dlgBox.
        private void JobStateTopologyAfterChange(object sender, JobStateTopologyEventArgs e)
        {
            if (e.DataCount == 0)
                // No topologies changed as a result of sending jobs
                return;

            // On MobileX no dialog is shown. The update runs on the calling thread with a null
            // form, which skips all progress calls.
            if (ProductInfo.CurrentlyRunning != Product.MobileX)
            {
                BackgroundJob<object> threadJob = new BackgroundJob<object>(this.JobTopologyAfterChange_Background);
                StatusForm<object> statusForm = new StatusForm<object>(threadJob);

                statusForm.Type = ProgressBarType.Bar;
                statusForm.CancelButtonEnabled = false;
                statusForm.CancelButtonVisible = false;
                // Placeholder only. The background method sets the real maximum once it has
                // counted the jobs.
                statusForm.Maximum = 1;
                statusForm.Status = Properties.Resources.PleaseWait;

                // The order here (connection, job ID, edits) is the order the background method
                // unpacks and checks for length 3.
                statusForm.SetParameters(e.JobConnection, e.Job.ID, e.GetDataEnumerator());

                statusForm.ShowDialog();
            }
            else
            {
                // Executing command synchronously
                this.JobTopologyAfterChange_Background(null, e.JobConnection, e.Job.ID, e.GetDataEnumerator());
            }
        }

        //This function determines whether the new state of feature class, if changed by editor, would create a
        //conflict within any area topologies.
        //In order to find job states, job containing job topics, job state topics are used 
        private void JobTopicStateTopologyBeforeChange(object sender, JobTopicStateTopologyEventArgs e)
        {
            // While a whole job changes state, the job-level events handle it. Skipping here keeps
            // each change from being analyzed twice.
            if (e.JobStateChanging == true)
                return;

            //Get all the topologies containing feature classes from current job topic
            HashSet<AreaTopology> topologies = new HashSet<AreaTopology>();
            HashMap<long, AreaTopology> topologyList = this.FindTopologies();

            //Discard feature classes the editor doesn't touch
            foreach (FeatureClass featureClass in e.JobTopic.FeatureClasses)
            {
                AreaTopology topology;
                if (topologyList.TryGetValue(featureClass.ID, out topology))
                    topologies.Put(topology);
            }

            if (topologies.Count == 0)
                return;

            // The same ordering rule as the job-level handler, applied to the topic's own old and
            // new state.
            bool bRollingBack = e.NewState.JobStateID < e.OldState.JobStateID;

            //Perform conflict analysys and choose jobs to rollback on every topology
            foreach (AreaTopology topology in topologies)
            {
                using (IDependencyFinder dependencyManager = new DependencyFinder(Document.Connection, topology))
                {
                    BeforeStateChangeTasks conflictManager;

                    if (bRollingBack == true)
                        conflictManager = new BeforeStateChangeForwardTasks(Document.Connection, topology, dependencyManager,
                            e.JobTopic, Document.Connection.JobStates[e.OldState.JobStateID],
                            Document.Connection.JobStates[e.NewState.JobStateID]);
                    else
                        conflictManager = new BeforeStateChangeBackwardTasks(Document.Connection, topology, dependencyManager,
                            e.JobTopic, Document.Connection.JobStates[e.OldState.JobStateID],
                            Document.Connection.JobStates[e.NewState.JobStateID]);

                    // Should the conflict resultion be engaged?
                    if (conflictManager.FindConflicts())
                    {
                        conflictManager.AnalyzeJobDependencies();

                        // If we selected operations, making the job state change unsucessful, consider
                        // reinitializing related jobs
                        var jobsToReinitialize = conflictManager.FindJobsToReinitializeOnSuccess();

                        var jobsToUndo = conflictManager.RollbackAffectedJobs();
                        HashMap<long, List<Job>> hash = new HashMap<long, List<Job>>(2);
                        hash.Add(e.OldState.JobStateID, jobsToUndo);
                        hash.Add(e.NewState.JobStateID, jobsToReinitialize);

                        e.SetData(topology, hash);
                    }

                }
            }
        }

        //This function performs topology batch update in JobTopicStateTopologyAfterChange event.
        //If visual feedback is needed, perform operation within separate thread 
        //(JobTopologyAfterChange_Background is placed within BackgroundJob). 
        //Two modes of visualization can be used: through Progress Bar (plus Status Bar if needed) or
        //as windows forms dlgBox.
        private void JobTopicStateTopologyAfterChange(object sender, JobTopicStateTopologyEventArgs e)
        {

            // A topic change made as part of a job change is rebuilt by the job-level handler, so
            // it is skipped here too.
            if (e.JobStateChanging || e.DataCount == 0)
            {
                return;
            }

            if (ProductInfo.CurrentlyRunning != Product.MobileX)
            {
                BackgroundJob<object> threadJob = new BackgroundJob<object>(this.JobTopologyAfterChange_Background);
                StatusForm<object> statusForm = new StatusForm<object>(threadJob);

                statusForm.Type = ProgressBarType.Bar;
                statusForm.CancelButtonEnabled = false;
                statusForm.CancelButtonVisible = false;
                statusForm.Maximum = 1;
                statusForm.Status = Properties.Resources.PleaseWait;

                statusForm.SetParameters(e.JobConnection, e.JobTopic.Job.ID, e.GetDataEnumerator());

                statusForm.ShowDialog();
            }
            else
            {
                //Executing command syncronously
                this.JobTopologyAfterChange_Background(null, e.JobConnection, e.JobTopic.Job.ID, e.GetDataEnumerator());
            }

        }

        //This function is used in conjunction with asynchronious call 
        //(JobTopologyAfterChange_Background is placed within BackgroundJob).
        //Two modes of visualization can be used: through Progress Bar (plus Status Bar if needed) or
        //as a windows forms dlgBox.
        private void JobTopologyAfterChange_Background(IStatusDisplay form, params object[] parameters)
        {
            // Parameters must come exactly as passed to SetParameters, or the casts below fail.
            if (parameters.Length != 3)
                throw new System.ArgumentException();

            Connection connection = (Connection)parameters[0]; // only necessary when updating job topics
            long jobId = (long)parameters[1];
            IEnumerator<KeyValuePair<long, object>> edits = (IEnumerator<KeyValuePair<long, object>>)parameters[2];

            // Setting visual parameters
            if (form != null)
            {
                // Pre-counts the steps so the progress bar has a true maximum. It must apply the
                // same skips as the update loop below: uninitialized topologies, and in a delete
                // state the deleted job itself. For example, two topologies with 3 and 2 jobs in a
                // delete state give 3 + 2 - 1 - 1 = 3 steps.
                int maximum = 0;
                while (edits.MoveNext())
                {
                    AreaTopology topology = (AreaTopology)Document.Connection.Topologies[edits.Current.Key];
                    if (topology.Initialized == false)
                        continue;

                    var data = (HashMap<long, List<Job>>)edits.Current.Value;
                    JobState state = this.GetJobState(topology, jobId);
                    // The map holds two lists keyed by job state ID: the old state's jobs to undo
                    // and the new state's jobs to reinitialize. The topology's job state after the
                    // change decides which list applies.
                    List<Job> jobsToUpdate = data[state.ID];
                    maximum += jobsToUpdate.Count;

                    if (state.DeleteState == true)
                        --maximum;
                }

                form.Maximum = maximum;
                // The enumerator is walked a second time by the update loop, so it must be rewound
                // here. Without a form it is walked only once and needs no reset.
                edits.Reset();
            }

            //Turning off document regeneration
            bool bAutoRegenerate = Document.Map.AutoRegenerate;
            if (bAutoRegenerate == true)
                Document.Map.AutoRegenerate = false;

            // Remembering selected job
            Job oldJob = Document.Connection.Jobs.Selected;
            try
            {
                while (edits.MoveNext())
                {
                    // we know we only have area topologies in the list because we filtered the list it in ArcFM 
                    AreaTopology topology = (AreaTopology)Document.Connection.Topologies[edits.Current.Key];

                    // Checking, that the area topology is initialized. If not - skip it.
                    if (topology.Initialized == false)
                        continue;

                    var data = (HashMap<long, List<Job>>)edits.Current.Value;
                    JobState state = this.GetJobState(topology, jobId);
                    List<Job> jobsToUpdate = data[state.ID];

                    if (form != null)
                        form.Status = string.Format(Properties.Resources.RebuildingTopology, topology.Name);

                    // Going job-by-job and rebuilding area topologies. Empty list signifies, that topology doesn't need to be updated
                    foreach (Job job in jobsToUpdate)
                    {
                        // In a delete state the deleted job is not rebuilt. The pre-count
                        // subtracts one for this skip.
                        if (state.DeleteState == true && job.ID == jobId)
                            continue;

                        // The selection is changed only when it differs, which avoids a needless
                        // selection change for consecutive steps on the same job.
                        if (Document.Connection.Jobs.Selected.ID != job.ID)
                            Document.Connection.Jobs.Selected = job;

                        AfterStateChangeTasks updater = new AfterStateChangeTasks(topology, job, connection, Document.Connection);
                        updater.UpdateTopology();

                        if (form != null)
                            form.PerformStep();
                    }
                }
            }
            finally
            {
                // The nested finally restores regeneration even if reselecting the old job throws.
                try
                {
                    // Selecting old job, if it's selected
                    if (Document.Connection.Jobs.Selected.ID != oldJob.ID)
                        Document.Connection.Jobs.Selected = oldJob;
                }
                finally
                {
                    if (bAutoRegenerate == true)
                    {
                        Document.Map.AutoRegenerate = true;
                        Document.Map.RegenenerateFromModificationLog();
                    }
                }

            }

        }

        /// <summary>
        /// Maps each support feature class ID to its area topology, so a topic's feature classes
        /// can be looked up directly.
        /// </summary>
        private HashMap<long, AreaTopology> FindTopologies()
        {
            HashMap<long, AreaTopology> topologyList = new HashMap<long, AreaTopology>();

            foreach (Topology topology in Document.Connection.Topologies)
            {
                // Only area topologies are collected, which is why the casts to AreaTopology
                // elsewhere hold.
                if (topology.Type == TopologyType.Area)
                {
                    var areaTopology = (AreaTopology)topology;
                    foreach (var fc in areaTopology.SupportFeatureClasses)
                        topologyList.Add(fc.ID, areaTopology);

                }
            }

            return topologyList;
        }

        //Gets job state for a topology, related to jobId.
        //Useful when deleting a job.
        private JobState GetJobState(AreaTopology topology, long jobId)
        {
            //Using polygon class as a job state indicator. We don't need anything else.
            FeatureClass polyClass = topology.PolygonClass;

            //Choosing job, which state we are looking after
            Job job = Document.Connection.Jobs[jobId];

            // A job that can no longer be found is treated as deleted. Exactly one job state may
            // carry the DeleteState flag; the assertions check there is neither zero nor more than
            // one.
            if (job == null) //Job is currently deleted
            {
                //Query editors table for the state with DeleteState == true flag
                JobState deleteState = null;
                foreach (JobState state in Document.Connection.JobStates)
                {
                    if (state.DeleteState == true)
                    {
                        Assure.Null(deleteState);
                        deleteState = state;
                    }
                }

                Assure.NotNull(deleteState);
                return deleteState;
            }
            else
            {
                //Going through job topics, searching for job state, related to polygon class
                foreach (JobTopic topic in job.JobTopics)
                {
                    // The first topic holding the polygon class gives the state. The job is
                    // expected to contain that class, so reaching the end of the loop fails the
                    // assertion.
                    if (topic.ContainsFeatureClass(polyClass))
                        return topic.CurrentJobState;
                }

                Assure.Fail();
                return null;
            }
        }

        //register the job topic events
        private void RegisterJobTopicEvents()
        {
            // The events should be removed when the document is unloaded
            Document.Connection.Jobs.JobTopicStateTopologyBeforeChange += new JobTopicStateTopologyHandler(JobTopicStateTopologyBeforeChange);
            Document.Connection.Jobs.JobTopicStateTopologyAfterChange += new JobTopicStateTopologyHandler(JobTopicStateTopologyAfterChange);
        }

        //unregister the job topic events
        private void UnregisterJobTopicEvents()
        {
            Document.Connection.Jobs.JobTopicStateTopologyAfterChange -= new JobTopicStateTopologyHandler(JobTopicStateTopologyAfterChange);
            Document.Connection.Jobs.JobTopicStateTopologyBeforeChange -= new JobTopicStateTopologyHandler(JobTopicStateTopologyBeforeChange);
        }



    }

}
