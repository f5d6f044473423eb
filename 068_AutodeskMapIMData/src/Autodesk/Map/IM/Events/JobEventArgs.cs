using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Events
{
    /// <summary>
    /// Event data naming a job.
    /// </summary>
    public class JobEventArgs : EventArgs
    {
        public JobEventArgs(Job job)
            : this(job, false)
        {
        }

        /// <param name="job">The job.</param>
        /// <param name="jobPurged">The job was deleted with all its data.</param>
        public JobEventArgs(Job job, bool jobPurged)
        {
            Job = job;
            JobPurged = jobPurged;
        }

        public Job Job { get; private set; }

        public bool JobPurged { get; private set; }
    }

    /// <summary>
    /// Event data naming a job, before an operation a handler may cancel.
    /// </summary>
    public class JobCancelEventArgs : CancelEventArgs
    {
        public JobCancelEventArgs(Job job)
        {
            Job = job;
        }

        public Job Job { get; private set; }
    }

    /// <summary>
    /// Event data of a job whose state changed.
    /// </summary>
    public class JobStateEventArgs : EventArgs
    {
        public JobStateEventArgs(Job job)
        {
            Job = job;
        }

        public Job Job { get; private set; }
    }

    /// <summary>
    /// Event data of a job about to enter a new state; a handler may cancel.
    /// </summary>
    public class JobStateCancelEventArgs : CancelEventArgs
    {
        public JobStateCancelEventArgs(Job job, JobState newState)
        {
            Job = job;
            NewState = newState;
        }

        public Job Job { get; private set; }

        public JobState NewState { get; private set; }
    }

    /// <summary>
    /// Event data of a job entering a new state, raised for the last work before the change.
    /// </summary>
    public class JobStateChangeLastWorkEventArgs : EventArgs
    {
        public JobStateChangeLastWorkEventArgs(Job job, JobState newJobState)
        {
            Job = job;
            NewJobState = newJobState;
        }

        public Job Job { get; private set; }

        public JobState NewJobState { get; private set; }
    }

    /// <summary>
    /// Event data of a job state change that works on the topology, with the job's connection.
    /// </summary>
    public class JobStateTopologyEventArgs : EventArgs
    {
        public JobStateTopologyEventArgs(Connection jobConnection, Job job, JobState newState)
        {
            JobConnection = jobConnection;
            Job = job;
            NewState = newState;
        }

        public Connection JobConnection { get; private set; }

        public Job Job { get; private set; }

        public JobState NewState { get; private set; }
    }

    /// <summary>
    /// Event data of a job topic whose state changed.
    /// </summary>
    public class JobTopicStateEventArgs : EventArgs
    {
        public JobTopicStateEventArgs(JobTopic jobTopic, Connection connectionHandle, bool topicsJobEventFired)
        {
            JobTopic = jobTopic;
            ConnectionHandle = connectionHandle;
            TopicsJobEventFired = topicsJobEventFired;
        }

        public JobTopic JobTopic { get; private set; }

        public Connection ConnectionHandle { get; private set; }

        /// <summary>The change is part of a state change of the whole job.</summary>
        public bool TopicsJobEventFired { get; private set; }
    }
    /// <summary>
    /// Event data of a job topic about to enter a new state, with the features the change touches
    /// and those in conflict; a handler may cancel.
    /// </summary>
    public class JobTopicStateCancelEventArgs : CancelEventArgs
    {
        public JobTopicStateCancelEventArgs(JobTopic jobTopic, JobTopicState newJobTopicState,
            System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature> changedFeatures,
            System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> conflictFeatures, bool topicsJobEventFired)
        {
            JobTopic = jobTopic;
            NewJobTopicState = newJobTopicState;
            ChangedFeatures = changedFeatures;
            ConflictFeatures = conflictFeatures;
            TopicsJobEventFired = topicsJobEventFired;
        }

        public JobTopic JobTopic { get; private set; }

        public JobTopicState NewJobTopicState { get; private set; }

        public System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature> ChangedFeatures { get; private set; }

        public System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> ConflictFeatures { get; private set; }

        public bool TopicsJobEventFired { get; private set; }

        /// <summary>An exception a handler gives as the reason to cancel.</summary>
        public System.Exception Exception { get; set; }
    }
    /// <summary>
    /// Event data of a job topic entering a new state, raised for the last work before the change.
    /// </summary>
    public class JobTopicStateChangeLastWorkEventArgs : EventArgs
    {
        public JobTopicStateChangeLastWorkEventArgs(JobTopic jobTopic, JobState newJobState, bool topicsJobEventFired)
        {
            JobTopic = jobTopic;
            NewJobState = newJobState;
            TopicsJobEventFired = topicsJobEventFired;
        }

        public JobTopic JobTopic { get; private set; }

        public JobState NewJobState { get; private set; }

        public bool TopicsJobEventFired { get; private set; }
    }
    /// <summary>
    /// Event data of a job topic state change that works on the topology, with the job's connection.
    /// </summary>
    public class JobTopicStateTopologyEventArgs : EventArgs
    {
        public JobTopicStateTopologyEventArgs(JobTopic jobTopic, JobTopicState oldState, JobTopicState newState, bool jobStateChanging, Connection jobConnection)
        {
            JobTopic = jobTopic;
            OldState = oldState;
            NewState = newState;
            JobStateChanging = jobStateChanging;
            JobConnection = jobConnection;
        }

        public JobTopic JobTopic { get; private set; }

        public JobTopicState OldState { get; private set; }

        public JobTopicState NewState { get; private set; }

        /// <summary>The change is part of a state change of the whole job.</summary>
        public bool JobStateChanging { get; private set; }

        public Connection JobConnection { get; private set; }
    }
    /// <summary>
    /// Values that one handler of an event keeps on the event data for a later handler of it.
    /// </summary>
    internal sealed class EventData
    {
        private Dictionary<object, object> values;

        internal void Set(object key, object value)
        {
            (values ??= new Dictionary<object, object>())[key] = value;
        }

        internal bool TryGet(object key, out object value)
        {
            value = null;
            return values != null && values.TryGetValue(key, out value);
        }
    }

    /// <summary>
    /// Event data of a roll back of a job, one of its topics, a feature class or a feature, with
    /// the job's connection.
    /// </summary>
    public class JobRollbackEventArgs : EventArgs
    {
        public JobRollbackEventArgs(Job job, Connection jobConnection)
        {
            Job = job;
            JobConnection = jobConnection;
        }

        public JobRollbackEventArgs(JobTopic jobTopic, Connection jobConnection)
            : this(jobTopic.Job, jobConnection)
        {
            JobTopic = jobTopic;
        }

        public JobRollbackEventArgs(FeatureClass featureClass, JobTopic jobTopic, Connection jobConnection)
            : this(jobTopic, jobConnection)
        {
            FeatureClass = featureClass;
        }

        public JobRollbackEventArgs(Feature feature, JobTopic jobTopic, Connection jobConnection)
            : this(feature.FeatureClass, jobTopic, jobConnection)
        {
            Feature = feature;
        }

        public Job Job { get; private set; }

        public JobTopic JobTopic { get; private set; }

        public FeatureClass FeatureClass { get; private set; }

        public Feature Feature { get; private set; }

        public Connection JobConnection { get; private set; }

        private readonly EventData data = new EventData();

        /// <summary>
        /// Keeps a value under a key. The same event data goes to the before- and the
        /// after-rollback handlers, so a value set before the roll back is read after it.
        /// </summary>
        public void SetData(object key, object value) => data.Set(key, value);

        /// <summary>
        /// Returns false when nothing was kept under the key.
        /// </summary>
        public bool GetData(object key, out object value) => data.TryGet(key, out value);
    }
    /// <summary>
    /// Event data of features extracted from one job into another.
    /// </summary>
    public class ExtractFeaturesEventArgs : CancelEventArgs
    {
        public ExtractFeaturesEventArgs(Job jobToExtractFrom, Job jobToExtractTo, ICollection<JobConflictFeature> featuresToExtract, Connection jobConnection)
        {
            JobToExtractFrom = jobToExtractFrom;
            JobToExtractTo = jobToExtractTo;
            FeaturesToExtract = featuresToExtract;
            JobConnection = jobConnection;
        }

        public Job JobToExtractFrom { get; private set; }

        public Job JobToExtractTo { get; private set; }

        public ICollection<JobConflictFeature> FeaturesToExtract { get; private set; }

        public Connection JobConnection { get; private set; }

        private readonly EventData data = new EventData();

        /// <summary>
        /// Keeps a value under a key. The same event data goes to the extracting and the
        /// extracted handlers, so a value set before the extraction is read after it.
        /// </summary>
        public void SetData(object key, object value) => data.Set(key, value);

        /// <summary>
        /// Returns false when nothing was kept under the key.
        /// </summary>
        public bool GetData(object key, out object value) => data.TryGet(key, out value);
    }

    /// <summary>
    /// Event data of a feature class whose job enabling changes; a handler may cancel.
    /// </summary>
    public class FeatureClassJobEnableStateChangeEventArgs : CancelEventArgs
    {
        public FeatureClassJobEnableStateChangeEventArgs(FeatureClass featureClass, FeatureLockingType lockingType, bool jobEnableFc)
        {
            FeatureClass = featureClass;
            LockingType = lockingType;
            JobEnableFc = jobEnableFc;
        }

        public FeatureClass FeatureClass { get; private set; }

        public FeatureLockingType LockingType { get; set; }

        /// <summary>True when the class becomes job enabled, false when it stops being so.</summary>
        public bool JobEnableFc { get; private set; }
    }

    /// <summary>
    /// Asks the handlers whether a feature class may take part in an operation (cloning,
    /// extracting backward); allowed unless a handler says otherwise.
    /// </summary>
    public class FeatureClassModelEnablerAllowedEventArgs : EventArgs
    {
        public FeatureClassModelEnablerAllowedEventArgs(FeatureClass featureClass)
        {
            FeatureClass = featureClass;
            Allowed = true;
        }

        public FeatureClass FeatureClass { get; private set; }

        public bool Allowed { get; set; }
    }

    /// <summary>
    /// Asks the handlers whether a feature class may be a job perimeter class; allowed unless a
    /// handler says otherwise.
    /// </summary>
    public class CheckingPerimterFcAllowedEventArgs : EventArgs
    {
        public CheckingPerimterFcAllowedEventArgs(FeatureClass featureClass)
        {
            FeatureClass = featureClass;
            PerimeterFeatureClassAllowed = true;
        }

        public FeatureClass FeatureClass { get; private set; }

        public bool PerimeterFeatureClassAllowed { get; set; }
    }

    /// <summary>
    /// Event data of features locked by hand in a job.
    /// </summary>
    public class FeatureLockedManuallyEventArgs : EventArgs
    {
        public FeatureLockedManuallyEventArgs(IList<LockedFeature> lockedFeatures)
        {
            LockedFeatures = lockedFeatures;
        }

        public IList<LockedFeature> LockedFeatures { get; private set; }
    }

    /// <summary>
    /// Event data of features unlocked by hand (their ids).
    /// </summary>
    public class FeatureUnLockedManuallyEventArgs : EventArgs
    {
        public FeatureUnLockedManuallyEventArgs(IList<long> fids)
        {
            Fids = fids;
        }

        public IList<long> Fids { get; private set; }
    }

    /// <summary>
    /// Event data of a feature cloned.
    /// </summary>
    public class FeatureCloneEventArgs : EventArgs
    {
        public FeatureCloneEventArgs(Feature feature, Feature clone)
        {
            Feature = feature;
            Clone = clone;
        }

        public Feature Feature { get; private set; }

        public Feature Clone { get; private set; }
    }

    /// <summary>
    /// Event data of a feature about to be cloned; a handler may cancel, or mark the cloning as
    /// done by itself.
    /// </summary>
    public class FeatureCloneCancelHandledEventArgs : CancelEventArgs
    {
        public FeatureCloneCancelHandledEventArgs(Feature feature)
        {
            Feature = feature;
        }

        public Feature Feature { get; private set; }

        public bool Handled { get; set; }
    }
}
