/*
 * Static helpers for job state changes in a document's connection. They classify a topic's move to
 * a new state, gather conflicting and changed features (without topology features), switch the
 * selected job temporarily and restore it, plan a forward merge path to the final job state, and
 * lease or release jobs. ResetTemporaryJob takes the job that SetTemporaryJob handed out, and
 * treats null as nothing to undo. Cancellation, a missing job and a too-fine lease time are caught
 * and shown in a message box, and the method returns false; other exceptions propagate.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Autodesk.Map.IM.JobManager
{
    internal static class JobSupport
    {
        /// <summary>
        /// Maps the transition from the topic's current state to newState. No transition, or type
        /// 'N', gives nothing, and 'D' gives delete. 'M' with direction 'B' or 'F' gives backward
        /// or forward. Any other type, or 'M' with another direction, falls through to undefined.
        /// </summary>
        internal static StateChangeType GetJobStateChangeType(JobTopic topic, JobState newState)
        {
            JobStateTransition transition = topic.GetJobStateTransition(newState);
            if (transition == null)
            {
                return StateChangeType.nothing;
            }
            else
            {
                if (transition.Type == 'M')
                {
                    if (transition.Direction == 'B')
                    {
                        return StateChangeType.backward;
                    }
                    if (transition.Direction == 'F')
                    {
                        return StateChangeType.forward;
                    }
                }
                else if (transition.Type == 'D')
                {
                    return StateChangeType.delete;
                }
                else if (transition.Type == 'N')
                {
                    return StateChangeType.nothing;
                }
            }
            return StateChangeType.undefined;
        }

        /// <summary>
        /// Sorts the topics by the change newState would cause, then runs the matching conflict
        /// check once for each non-empty group. Topics rated nothing or undefined take part only in
        /// the shared checks that receive every topic. Both out lists are created up front, so
        /// callers get non-null lists to read.
        /// </summary>
        internal static void GetConflictAndChangedFeatures(IList<JobTopic> topicsToCheck, Document doc, JobState newState, out List<JobChangedFeature> changedFeatures, out List<JobConflictFeature> conflictFeatures)
        {
            string whereConflict = JobConflict.SqlWhere_Excluding_Topology;

            conflictFeatures = new List<JobConflictFeature>();
            changedFeatures = new List<JobChangedFeature>();

            IList<JobTopic> topicsForwardTransition = new List<JobTopic>();
            IList<JobTopic> topicsBackwardTransition = new List<JobTopic>();
            IList<JobTopic> topicsDeleteTransition = new List<JobTopic>();

            foreach (JobTopic topic in topicsToCheck)
            {
                StateChangeType type = GetJobStateChangeType(topic, newState);

                switch (type)
                {
                    case StateChangeType.forward:
                        topicsForwardTransition.Add(topic);
                        break;
                    case StateChangeType.backward:
                        topicsBackwardTransition.Add(topic);
                        break;
                    case StateChangeType.delete:
                        topicsDeleteTransition.Add(topic);
                        break;
                    case StateChangeType.nothing:
                        break;
                    case StateChangeType.undefined:
                        break;
                }
            }

            if (topicsForwardTransition.Count > 0)
            {
                // Check the conflict for the forward jobs.
                ReadOnlyCollection<JobConflictFeature> conflicts = JobConflict.CheckForwardConflicts(topicsForwardTransition, doc.Connection, whereConflict);
                conflictFeatures.AddRange(conflicts);

                // Check if some of the other jobs, which are not moved to another state, are conflicting with the changing jobs.
                ReadOnlyCollection<JobConflictFeature> conflicts2 = JobConflict.CheckConflictFeatures(topicsToCheck, doc.Connection, whereConflict);
                conflictFeatures.AddRange(conflicts2);
            }
            if (topicsBackwardTransition.Count > 0)
            {
                // Check the conflict for the backward jobs.
                ReadOnlyCollection<JobConflictFeature> conflicts = JobConflict.CheckBackwardConflicts(topicsBackwardTransition, doc.Connection, whereConflict);
                conflictFeatures.AddRange(conflicts);
            }
            if (topicsDeleteTransition.Count > 0)
            {
                // Check the conflict for the delete jobs.
                ReadOnlyCollection<JobConflictFeature> conflicts = JobConflict.CheckDeleteConflicts(topicsDeleteTransition, doc.Connection, whereConflict);
                conflictFeatures.AddRange(conflicts);
            }

            // Return the changed features.
            ReadOnlyCollection<JobChangedFeature> changed = JobConflict.CheckChangedFeatures(topicsToCheck, doc.Connection, whereConflict);
            changedFeatures.AddRange(changed);
        }
        /// <summary>
        /// Gets the modified features without features of topologies.
        /// </summary>
        internal static ReadOnlyCollection<JobConflictFeature> GetModifiedFeaturesWithoutTopo(TBConnection connection, Job job)
        {
            List<JobTopic> jobTopicList = new List<JobTopic>();
            // Copies the job's topics into a list so the ICollection overload can do the work.
            foreach(JobTopic topic in job.JobTopics)
            {
                jobTopicList.Add(topic);
            }
            return GetModifiedFeaturesWithoutTopo(connection, jobTopicList);
        }

        /// <summary>
        /// Gets the modified features without features of topologies.
        /// </summary>
        internal static ReadOnlyCollection<JobConflictFeature> GetModifiedFeaturesWithoutTopo(TBConnection connection, JobTopic jobTopic)
        {
            return GetModifiedFeaturesWithoutTopo(connection, new JobTopic[] { jobTopic });
        }

        /// <summary>
        /// Collects each topic's modified features, then drops those whose feature class supports
        /// an area topology. Feature classes used only by other kinds of topology are kept.
        /// Features reported by several topics are not merged, so duplicates stay.
        /// </summary>
        internal static ReadOnlyCollection<JobConflictFeature> GetModifiedFeaturesWithoutTopo(TBConnection connection, ICollection<JobTopic> jobTopics)
        {
            List<JobConflictFeature> confilctFeatures = new List<JobConflictFeature>();
            foreach (JobTopic topic in jobTopics)
            {
                  confilctFeatures.AddRange(topic.GetModifiedFeatures());
            }

            List<JobConflictFeature> filteredConflictFeatures = new List<JobConflictFeature>();

            // get all FCs of topologies
            IM.Collections.Generic.HashSet<FeatureClass> fcOfTopologies = new IM.Collections.Generic.HashSet<FeatureClass>();
            foreach (Topology topo in connection.Topologies)
            {
                // Only area topologies add feature classes to the filter; any other topology type
                // fails the cast and is skipped.
                AreaTopology areaTopo = topo as AreaTopology;
                if (areaTopo != null)
                {
                    foreach (FeatureClass fc in topo.SupportFeatureClasses)
                    {
                        fcOfTopologies.Put(fc);
                    }
                }
            }

            foreach (JobConflictFeature conflict in confilctFeatures)
            {
                if(!fcOfTopologies.Contains(conflict.FeatureClass))
                {
                    filteredConflictFeatures.Add(conflict);
                }
            }

            return filteredConflictFeatures.AsReadOnly();
        }

        /// <summary>
        /// Sets the selected job in the db connection.
        /// </summary>
        internal static bool SetTemporaryJob(Document document, Job newJob, out Job oldSelectedJob)
        {
            if (document == null)
                throw new System.ArgumentNullException("document");
            if (newJob == null)
                throw new System.ArgumentNullException("newJob");

            // If newJob is already selected, nothing changes and oldSelectedJob is null, which
            // ResetTemporaryJob reads as nothing to restore.
            if (document.Connection.Jobs.Selected != null && document.Connection.Jobs.Selected.ID == newJob.ID)
            {
                oldSelectedJob = null;
                return true;
            }

            string errorMessage;

            try
            {
                // The current selection is captured before the switch. If SetSelectedJob returns
                // false, this value still comes back through the out parameter, together with a
                // false result and the error message box.
                oldSelectedJob = document.Connection.Jobs.Selected;
                if (document.Connection.Jobs.SetSelectedJob(newJob, out errorMessage))
                {
                    return true;
                }
            }
            catch (IM.Exception.OperationCanceledException ex)
            {
                // Cancellation and a missing job both clear the out value, show a message and
                // return false; any other exception reaches the caller.
                oldSelectedJob = null;
                document.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName);
                return false;
            }
            catch (NoSuchJobFoundException)
            {
                oldSelectedJob = null;
                document.ApplicationObject.MessageBox(Resources.errJobNotInDB, ProductInfo.CurrentProductName);
                return false;
            }

            // Reached only when SetSelectedJob returned false; errorMessage then holds the reason
            // it gave.
            document.ApplicationObject.MessageBox(string.Format(CultureInfo.CurrentCulture, Resources.ChangingSelectedJobTemporaryFailed, Environment.NewLine, errorMessage), ProductInfo.CurrentProductName);

            return false;
        }

        /// <summary>
        /// Sets the selected job in the db connection to the given <paramref name="oldSelectedJob"/>.
        /// </summary>
        internal static bool ResetTemporaryJob(Document document, Job oldSelectedJob, out string errorMessage)
        {
            if (document == null)
                throw new System.ArgumentNullException("document");

            errorMessage = string.Empty;

            // If the selected job was not changed
            if (oldSelectedJob == null) 
            {
                return true;
            }

            // selected job is already set and nothing to do
            if (document.Connection.Jobs.Selected.ID == oldSelectedJob.ID) 
            {
                return true;
            }

            try
            {
                // errorMessage holds what SetSelectedJob reports; on the two caught exceptions it
                // stays empty and the message box is the only report.
                return document.Connection.Jobs.SetSelectedJob(oldSelectedJob, out errorMessage);
            }
            catch (IM.Exception.OperationCanceledException ex)
            {
                document.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName);
                return false;
            }
            catch (NoSuchJobFoundException)
            {
                document.ApplicationObject.MessageBox(Resources.errJobNotInDB, ProductInfo.CurrentProductName);
                return false;
            }
        }

        /// <summary>
        /// Succeeds only under three conditions: exactly one final job state is not a delete state,
        /// every current state of the job's topics has a forward merge path to it, and each step on
        /// those paths has exactly one starting transition. On success each topic maps to the
        /// states it must pass through, ending with the final state and excluding its current
        /// state. Each password-protected transition on those paths is listed once. On false,
        /// passwordProtectedTransitions may already hold entries.
        /// </summary>
        internal static bool TryGetMergePathToFinalState(TBConnection connection, Job job, out HashMap<JobTopic, IList<JobState>> topicToMergePath, out IList<JobStateTransition> passwordProtectedTransitions)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            topicToMergePath = new HashMap<JobTopic, System.Collections.Generic.IList<JobState>>();
            passwordProtectedTransitions = new List<JobStateTransition>();

            List<JobState> finalStates = new List<JobState>();
            foreach (JobState state in connection.JobStates.FinalJobStates)
            {
                if (!state.DeleteState)
                {
                    finalStates.Add(state);
                }
            }
            // get the wished state for the selected job
            if (finalStates.Count != 1)
            {
                return false;
            }

            JobState wishedState = finalStates[0];

            // Topics that share a current state are merged here, so each distinct state is
            // searched only once.
            IM.Collections.Generic.HashSet<JobState> statesForMerge = new IM.Collections.Generic.HashSet<JobState>();

            // create list of all job states for the merge to wished job state
            foreach (JobTopic jobTopic in job.JobTopics)
            {
                statesForMerge.Put(jobTopic.CurrentJobState);
            }

            // create map with all paths to wished state
            HashMap<JobState, IList<JobState>> jobStateToPathToWishedState = new HashMap<JobState, IList<JobState>>();
            foreach (JobState state in statesForMerge)
            {
                List<JobState> stateList = new List<JobState>();
                if (FindWayToFinalState(state, wishedState, stateList))
                {
                    jobStateToPathToWishedState.Add(state, stateList);
                }
                else
                {
                    // no way found from the current state to the wished state.
                    return false;
                }
            }

            foreach (JobState currentState in jobStateToPathToWishedState.Keys)
            {
                IList<JobState> stateList;
                if (jobStateToPathToWishedState.TryGetValue(currentState, out stateList))
                {
                    JobState state = currentState;
                    // Walks the path in pairs: for current state A and path [B, C] it checks A→B,
                    // then B→C.
                    foreach (JobState nextState in stateList)
                    {
                        JobState predState = state;
                        JobState succState = nextState;
                        state = nextState;
                        JobStateTransition[] jobStatesavailable = predState.GetJobStateTransitions(succState, JobState.ReturnTransitionTypes.Starting);
                        // Zero or several starting transitions between two consecutive states make
                        // the step ambiguous, so the whole plan fails.
                        if (jobStatesavailable.Length != 1)
                        {
                            return false;
                        }

                        if (jobStatesavailable[0].PasswordProtected && !passwordProtectedTransitions.Contains(jobStatesavailable[0]))
                        {
                            passwordProtectedTransitions.Add(jobStatesavailable[0]);
                        }
                    }
                }
            }

            foreach (JobTopic jt in job.JobTopics)
            {
                // Every topic's current state is a key here, because each distinct one was added
                // above or the method has already returned false.
                IList<JobState> statesToWishedState = jobStateToPathToWishedState[jt.CurrentJobState];
                topicToMergePath.Add(jt, statesToWishedState);
            }

            return true;
        }

        /// <summary>
        /// Depth-first search over NextStates. It follows only transitions of type 'M' with
        /// direction 'F' and never enters a delete state. It returns the first path found in
        /// NextStates order, not necessarily the shortest one. The list is built on the way back:
        /// for A→B→C with C final, the call on B appends C and the call on A inserts B at the
        /// front, giving [B, C]. Failed branches add nothing, so stateList holds only the path that
        /// was found.
        /// </summary>
        private static bool FindWayToFinalState(JobState state, JobState finalState, System.Collections.Generic.List<JobState> stateList)
        {
            foreach (JobState nextstate in state.NextStates)
            {
                bool mergeTransition = false;

                JobStateTransition[] jobStatesavailable = state.GetJobStateTransitions(nextstate);
                foreach (JobStateTransition transition in jobStatesavailable)
                {
                    if (transition.PredecessorState == state && transition.SuccessorState == nextstate && transition.Type == 'M' && transition.Direction == 'F')
                    {
                        mergeTransition = true;
                        break;
                    }
                }

                if (!mergeTransition)
                {
                    continue;
                }

                if (nextstate.DeleteState)
                {
                    continue;
                }

                if (nextstate == finalState)
                {
                    stateList.Add(finalState);
                    return true;
                }

                if (FindWayToFinalState(nextstate, finalState, stateList))
                {
                    stateList.Insert(0, nextstate);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Leases the job for timeSpan. A PrecisionTooSmallException is shown as a message and
        /// gives false; other exceptions propagate.
        /// </summary>
        internal static bool LeaseJob(IM.Forms.Application app, Job job, System.TimeSpan timeSpan)
        {
            try
            {
                job.Lease(timeSpan);
                return true;
            }
            catch (PrecisionTooSmallException)
            {
                app.MessageBox(Resources.ErrorWrongLeaseTime);
                return false;
            }
        }

        internal static bool ReleaseJob(Document document)
        {
            return document.Connection.Jobs.ReleaseJob();
        }

        /// <summary>
        /// With no leased job, returns the plain release menu text and false. Otherwise the text
        /// also carries the leased job's name and the result is true.
        /// </summary>
        internal static bool GetReleaseJobText(Document document, out string text)
        {
            text = Resources.menuItemRelease;

            Job lj = document.Connection.Jobs.GetLeasedJob();
            if (lj != null)
            {
                text = string.Format(Resources.ReleaseJobFormat, Resources.menuItemRelease, lj.Name);
                return true;
            }

            return false;
        }
    }
}
