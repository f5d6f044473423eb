/*
 * Represents one topic within a job as a metadata row, together with its per-topic job states and
 * its feature classes, and drives the topic's workflow, rollback and manual feature locking. A new
 * topic is created from an open connection, a job and a topic, and starts with one JobTopicState
 * per job state known to the connection, with the first initial state selected. The state and
 * feature-class child lists are built lazily and shared by every member, and the insert and delete
 * hooks write or clear them together with this row. Rollback and state changes run checks first
 * and delegate the actual work to the state list, opening a job transaction only when none is
 * already open. Locking and unlocking update the lock column of TB_UFID directly through batched
 * SQL, and raise connection events once the rows have changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Threading;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// Maps the entry onto its storage columns: ID is a unique indexed key, JOB_ID is fixed once
    /// set, and CURRENT_STATE_ID is stored in the row but is only ever written internally through
    /// SetReadOnlyValue, never by a public setter.
    /// </summary>
    [Field("ID", typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field("JOB_ID", typeof(long), IsReadOnly = true)]
    [Field("TOPIC_ID", typeof(long))]
    [Field("CURRENT_STATE_ID", typeof(long), IsVirtualAttribute = true)]
    [DebuggerDisplay("ID = {ID}, JOB_ID = {JOB_ID}")]
    public sealed class JobTopic : MetaDataEntry
    {
        /// <summary>
        /// Column names shared by the field mapping, the property accessors and the state-tracking
        /// code; each must match the names used in the Field attributes above.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_JOB_ID = "JOB_ID";
        public const string ATTR_TOPIC_ID = "TOPIC_ID";
        public const string ATTR_CURRENT_STATE_ID = "CURRENT_STATE_ID";

        /// <summary>
        /// Supplies the lookup tables (topics, jobs, job states, feature classes) and the command
        /// execution used throughout; it is set once in each constructor and never replaced.
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// Both child lists start as null and are created on first access through States and
        /// JobFClasses, so members should use those properties rather than these fields.
        /// </summary>
        private JobTopicStateList jobTopicStateList;
        private JobFClassList jobFClassList;

        /// <summary>
        /// Builds an empty entry whose column values are filled in later; unlike the public
        /// constructor it does not require the connection to be open and creates no states.
        /// </summary>
        internal JobTopic(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        public JobTopic(TBConnection connection, Job job, Topic topic)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }

            // The constructor reads connection.JobStates and the selected user below, so it
            // refuses a connection that is not open.
            if (!connection.IsOpen)
            {
                throw new ArgumentException("connection has to be open.", "connection");
            }

            this.connection = connection;

            // The job ID is read through the job's indexer, not a typed property; OnInserting
            // later overwrites JOB_ID with the ID of the owning list's job.
            SetReadOnlyValue(ATTR_JOB_ID, job[ATTR_ID]);
            SetReadOnlyValue(ATTR_TOPIC_ID, topic.ID);

            // Ensures only one state ends up selected. For example, with job states A (initial), B
            // and C (initial), only A is selected and stamped, and C is left unselected like B. If
            // no state is initial, nothing is selected, CURRENT_STATE_ID stays unset, and
            // CurrentState returns null.
            bool initialStatePresent = false;

            foreach (JobState js in connection.JobStates)
            {
                JobTopicState jts = new JobTopicState(this, js);

                if (!initialStatePresent && js.InitialState)
                {
                    jts.Selected = true;
                    jts.DateUpdated = DateTime.Now;
                    jts.UserUpdated = this.connection.TBSysConnection.SelectedUser.Name;
                    initialStatePresent = true;

                    // Keeps the stored current-state column in step with the selected child state,
                    // so CurrentJobState works even before the row is inserted.
                    SetReadOnlyValue(ATTR_CURRENT_STATE_ID, js.ID);
                }
                else
                {
                    jts.Selected = false;
                }

                // Adding to States here triggers the lazy creation of the state list; the children
                // are written to storage only later, in OnInserted.
                States.Add(jts);
            }
        }

        public long ID
        {
            // Passes -1 as the fallback value for the ID.
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        [AttributeValidationRule("TB_JOB_TOPIC", "TOPIC_ID")]
        public long TopicID
        {
            // Passes long.MinValue as the fallback, so an unset topic ID reads as a negative
            // number rather than 0.
            get { return GetValueType<long>(ATTR_TOPIC_ID, long.MinValue); }
            set
            {
                // Rejects only negative values; 0 is accepted. The Topic setter below writes the
                // ID without this check.
                if (value < 0)
                {
                    throw new ArgumentException("the topic id is not valid", "value");
                }

                this[ATTR_TOPIC_ID] = value;
            }
        }

        public Topic Topic
        {
            get
            {
                // Resolves the stored ID through the connection's topic table. It returns null
                // only when the column holds no value; what a stale ID returns depends on that
                // table's indexer.
                long? id = GetNullable<long>(ATTR_TOPIC_ID);

                if (id.HasValue)
                {
                    return connection.Topics[id.Value];
                }

                return null;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this[ATTR_TOPIC_ID] = value.ID;
            }
        }

        public Job Job
        {
            get
            {
                // The job has no setter here; JOB_ID is written only by the constructor and
                // OnInserting.
                long? id = GetNullable<long>(ATTR_JOB_ID);

                if (id.HasValue)
                {
                    return connection.Jobs[id.Value];
                }

                return null;
            }
        }

        [AttributeValidationRule("TB_JOB_TOPIC", "JOB_ID")]
        public long JobID
        {
            get { return GetValueType<long>(ATTR_JOB_ID, long.MinValue); }
        }

        public JobTopicState CurrentState
        {
            // Scans the in-memory child states and returns the first selected one, or null when
            // none is. This can differ from CurrentJobState, which reads the stored
            // CURRENT_STATE_ID, until UpdateCurrentJobStateID copies the selection back.
            get
            {
                foreach (JobTopicState jts in States)
                {
                    if (jts.Selected)
                    {
                        return jts;
                    }
                }

                return null;
            }
        }

        public JobState CurrentJobState
        {
            get
            {
                // Reads the stored column rather than scanning States, so it avoids building the
                // child list.
                long? id = GetNullable<long>(ATTR_CURRENT_STATE_ID);

                if (id.HasValue)
                {
                    return connection.JobStates[id.Value];
                }

                return null;
            }
        }

        public long CurrentJobStateID
        {
            // Reads long.MinValue when no current state has been recorded; after
            // UpdateCurrentJobStateID with nothing selected it reads 0 instead.
            get { return GetValueType<long>(ATTR_CURRENT_STATE_ID, long.MinValue); }
        }

        public bool InFinalState
        {
            get
            {
                // Returns false both when no current state is stored and when the stored ID does
                // not resolve to a job state.
                long? id = GetNullable<long>(ATTR_CURRENT_STATE_ID);

                if (id.HasValue)
                {
                    JobState js = connection.JobStates[id.Value];

                    if (js != null)
                    {
                        return js.FinalState;
                    }
                }

                return false;
            }
        }

        public JobState[] ReachableJobStates
        {
            get
            {
                // A locked job exposes no reachable states at all, whatever the current state
                // allows.
                Job job = Job;

                if (job.Locked)
                {
                    return new JobState[0];
                }

                long? id = GetNullable<long>(ATTR_CURRENT_STATE_ID);

                if (id.HasValue)
                {
                    JobState js = connection.JobStates[id.Value];

                    if (js != null)
                    {
                        // Returns the current state's NextStates as that state provides it; the
                        // current state's own transitions decide what is reachable.
                        return js.NextStates;
                    }
                }

                return new JobState[0];
            }
        }

        public JobTopicStateList States
        {
            get
            {
                // Lazy creation that allows races: two threads may each build a list, but
                // CompareExchange stores only the first one, and the loser adopts the stored list
                // and discards its own. The constructor of the list can therefore run more than
                // once, so it must have no side effects beyond the new object.
                JobTopicStateList states = jobTopicStateList;

                if (states == null)
                {
                    states = new JobTopicStateList(this);
                    JobTopicStateList t = Interlocked.CompareExchange(ref jobTopicStateList, states, null);

                    if (t != null)
                    {
                        states = t;
                    }
                }

                return states;
            }
        }

        public JobFClassList JobFClasses
        {
            get
            {
                // Same lazy, race-tolerant creation as States; only the first list that is stored
                // is kept.
                JobFClassList fClasses = jobFClassList;

                if (fClasses == null)
                {
                    fClasses = new JobFClassList(this);
                    JobFClassList t = Interlocked.CompareExchange(ref jobFClassList, fClasses, null);

                    if (t != null)
                    {
                        fClasses = t;
                    }
                }

                return fClasses;
            }
        }

        public FeatureClass[] FeatureClasses
        {
            get
            {
                // Puts the classes into a set so each feature class appears once even if several
                // JobFClass entries point to it. Entries whose class ID does not resolve through
                // the connection are skipped, so the result can be shorter than JobFClasses.
                Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> fClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(JobFClasses.Count);

                foreach (JobFClass fc in JobFClasses)
                {
                    long fId = fc.FeatureClassID;
                    FeatureClass fClass = connection.FeatureClasses[fId];

                    if (fClass != null)
                    {
                        fClasses.Put(fClass);
                    }
                }

                FeatureClass[] results = new FeatureClass[fClasses.Count];
                fClasses.CopyTo(results, 0);

                return results;
            }
        }

        public long[] FeatureClassIDs
        {
            get
            {
                // Unlike FeatureClasses, this keeps every distinct ID, including IDs that do not
                // resolve to a loaded feature class.
                Autodesk.Map.IM.Collections.Generic.HashSet<long> fcIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(JobFClasses.Count);

                foreach (JobFClass fc in JobFClasses)
                {
                    fcIDs.Put(fc.FeatureClassID);
                }

                long[] results = new long[fcIDs.Count];
                fcIDs.CopyTo(results, 0);

                return results;
            }
        }

        internal TBConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Pairs the password with a single transition. When the target equals the current state
        /// the map stays empty and the call still goes through the internal ChangeState. Otherwise
        /// the first of the starting transitions is used, even when several lead to the target, and
        /// having none throws JobStateNotReachable.
        /// </summary>
        public bool ChangeState(JobState newState, string password)
        {
            JobState currentState = CurrentJobState;
            Dictionary<JobStateTransition, string> transitions = new Dictionary<JobStateTransition, string>();

            if (!currentState.Equals(newState))
            {
                JobStateTransition[] usableTransitions = currentState.GetJobStateTransitions(newState, JobState.ReturnTransitionTypes.Starting);

                if (usableTransitions.Length == 0)
                {
                    throw new JobStateNotReachable(this, newState);
                }

                transitions.Add(usableTransitions[0], password);
            }

            return ChangeState(newState, transitions, false);
        }

        /// <summary>
        /// Only adds the link to the in-memory list; it is written to storage with the other
        /// children in OnInserted.
        /// </summary>
        public void AddFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            JobFClass jobFClass = new JobFClass(featureClass);
            JobFClasses.Add(jobFClass);
        }

        public bool Rollback()
        {
            // Rollback requires that the current user may select the job; otherwise it throws
            // before any event is raised.
            if (!Job.CanBeSelectedByCurrentUser)
            {
                throw new JobOperationNotAllowedByCurrentUserException(Job.Name, connection.TBSysConnection.SelectedUser, Job.JobTemplate == null ? string.Empty : Job.JobTemplate.Name);
            }

            Autodesk.Map.IM.Events.JobRollbackEventArgs e = new Autodesk.Map.IM.Events.JobRollbackEventArgs(this, connection.Jobs.JobConnection);
            // The before-rollback event fires before conflicts are checked, so listeners can see a
            // before event with no matching after event when RollbackTopic returns false.
            connection.FireJobBeforeRollback(e);
            
            // The after event fires only when the rollback succeeded; a false result raises
            // nothing further.
            if (RollbackTopic())
            {
                connection.FireJobAfterRollback(e);
                return true;
            }

            return false;
        }

        public bool RollbackFeatureClass(FeatureClass fc)
        {
            if (!Job.CanBeSelectedByCurrentUser)
            {
                throw new JobOperationNotAllowedByCurrentUserException(Job.Name, connection.TBSysConnection.SelectedUser, Job.JobTemplate == null ? string.Empty : Job.JobTemplate.Name);
            }

            // Unlike Rollback, conflicts are checked before the before event, so a conflicting
            // feature class raises no events at all.
            if (!States.CheckForRollbackFeatureConflicts(fc))
            {
                return false;
            }

            Autodesk.Map.IM.Events.JobRollbackEventArgs e = new Autodesk.Map.IM.Events.JobRollbackEventArgs(fc, this, connection.Jobs.JobConnection);
            connection.FireJobBeforeRollback(e);

            bool iBroughtTransaction = false;

            try
            {
                // Joins a job transaction that is already open; only when this method opened the
                // transaction does it end it below. Nested calls therefore commit or roll back
                // with the outer caller.
                if (!connection.Jobs.IsJobTransactionOpen)
                {
                    connection.Jobs.BeginJobTransaction();
                    iBroughtTransaction = true;
                }

                States.RollbackFeatureClass(fc);
            }
            catch
            {
                if (iBroughtTransaction)
                {
                    connection.Jobs.RollbackJobTransaction(false);
                }

                throw;
            }
            finally
            {
                if (iBroughtTransaction)
                {
                    connection.Jobs.CommitJobTransaction();
                }
            }

            connection.FireJobAfterRollback(e);
            return true;
        }

        /// <summary>
        /// Both public overloads pass false, so callers from outside never ask for the TB
        /// connection path.
        /// </summary>
        public bool RollbackFeature(JobConflictFeature feature)
        {
            return RollbackFeature(feature, false);
        }

        public bool RollbackFeature(Feature feature)
        {
            return RollbackFeature(feature, false);
        }

        public ReadOnlyCollection<JobConflictFeature> GetModifiedFeatures()
        {
            // An empty filter returns the modified features of every feature class in the topic.
            return JobConflict.CheckModifiedFeatures(this, connection, string.Empty);
        }

        public ReadOnlyCollection<JobConflictFeature> GetModifiedFeatures(FeatureClass fc)
        {
            // Appends a SQL fragment that narrows the check to one feature class. The fragment
            // refers to a table alias u that the query inside CheckModifiedFeatures must define.
            return JobConflict.CheckModifiedFeatures(this, connection, string.Format(" and u.f_class_id = {0}", fc.ID));
        }

        public bool ContainsFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            // A non-null entry in JobFClasses under the class's ID counts as containment.
            return JobFClasses[featureClass.ID] != null;
        }

        public JobStateTransition GetJobStateTransition(JobState otherState)
        {
            if (otherState == null)
            {
                throw new ArgumentNullException("otherState");
            }

            JobState currentState = CurrentJobState;
            // Returns a transition only when exactly one starting transition reaches the target;
            // with zero or several it returns null. The public ChangeState instead takes the first
            // of several.
            JobStateTransition[] usableTransitions = currentState.GetJobStateTransitions(otherState, JobState.ReturnTransitionTypes.Starting);

            if (usableTransitions.Length == 1)
            {
                return usableTransitions[0];
            }

            return null;
        }

        public void DeleteUnusedJobPerimeters()
        {
            // Passes only this topic's feature class IDs, so the job's perimeter cleanup is
            // limited to those classes.
            Job.DeleteUnusedJobPerimeters(FeatureClassIDs);
        }

        public void RecreateJobPerimeters()
        {
            RecreateJobPerimeters(false);
        }

        public void RecreateJobPerimeters(bool gracefulMode)
        {
            // The cast to ICollection<long> selects the overload that takes a collection, and
            // passing null leaves the choice of classes to the job.
            Job.RecreateJobPerimeters(gracefulMode, (ICollection<long>)null);
        }

        /// <summary>
        /// Checks run in a fixed order (job lock, then state editability, then perimeter features),
        /// and the first failure decides the message. A topic that is both locked and in a
        /// read-only state reports only the lock.
        /// </summary>
        public bool IsInEditableState(out string problemDescription)
        {
            if (Job.Locked)
            {
                problemDescription = Properties.Resources.WarningTextWithSolutionCurrentJobIsLocked;
                return false;
            }

            if (!CurrentJobState.FeaturesEditable)
            {
                problemDescription = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.WarningTextWithSolutionJobStateDoesNotAllowFeatureManipulation, Topic.Caption);
                return false;
            }

            if (!JobSupport.CheckPerimeterFeaturesForFeatureClassIDs(connection, JobID, FeatureClassIDs))
            {
                problemDescription = Properties.Resources.WarningTextWithSolutionJobPerimeterNotSet;
                return false;
            }

            problemDescription = null;
            return true;
        }

        public void LockFeatures(ICollection<Feature> features)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }

            // All checks run before any row is updated, so a failing class or an already locked
            // feature leaves every lock unchanged.
            if (!CurrentJobState.FeaturesEditable)
            {
                throw new JobTopicNotEditableException(this);
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<long> fcIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

            // Builds the allowed class IDs from FeatureClasses, so classes linked to the topic but
            // not resolvable through the connection count as foreign.
            foreach (FeatureClass fc in FeatureClasses)
            {
                fcIds.Add(fc.ID);
            }

            // Groups the given features by class, so each class is validated and checked for
            // existing locks once.
            Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, Feature, List<Feature>> fcFeatures = new Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, Feature, List<Feature>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<Feature>.Instance);

            foreach (Feature feature in features)
            {
                fcFeatures.AddValue(feature.FeatureClass, feature);
            }

            List<long> involvedFeatures = new List<long>();

            foreach (FeatureClass fc in fcFeatures.Keys)
            {
                if (!fcIds.Contains(fc.ID))
                {
                    throw new InvalidOperationException(Properties.Resources.FeatureWrongJobTopicExceptionText);
                }

                // Manual locking is allowed only for job-enabled classes whose job configuration
                // uses pessimistic locking.
                if (!fc.IsJobEnabled ||
                    connection.JobDictionary[fc].FeatureLockingType != FeatureLockingType.PessimisticLocking)
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.FeatureClassJobEnableStateWrong, fc.Name));
                }

                List<long> fids = new List<long>();

                foreach (Feature feature in fcFeatures[fc])
                {
                    fids.Add(feature.FID);
                    involvedFeatures.Add(feature.FID);
                }

                IDictionary<long, long> lockedFeatures;

                // CheckFeaturesLocked is given this job's ID and the class's FIDs; a true result
                // throws with the conflicting locks it reports.
                if (fc.CheckFeaturesLocked(JobID, fids, out lockedFeatures))
                {
                    throw new FeaturesAlreadyLockedException(lockedFeatures);
                }
            }

            string statementFormat = "update TB_UFID set locked = :jobId where {0}";

            // The helper may split the FID list into several WHERE fragments, each with its own
            // parameters, so the update runs once per fragment. The jobId parameter is added again
            // for every command.
            foreach (KeyValuePair<string, IList<DataParameter>> whereCondition in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, DbDataType.Int64, involvedFeatures, "TB_UFID", "FID"))
            {
                string statement = string.Format(System.Globalization.CultureInfo.InvariantCulture, statementFormat, whereCondition.Key);

                using (Command lockFeatures = new Command(statement, connection))
                {
                    lockFeatures.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, JobID, System.Data.ParameterDirection.Input));
                    lockFeatures.Parameters.AddRange(whereCondition.Value);

                    lockFeatures.ExecuteNonQuery();
                }
            }

            // Builds the event payload from the grouped features and attaches each loaded feature,
            // so listeners get the objects without reloading them.
            List<LockedFeature> lockedFList = new List<LockedFeature>();

            foreach (FeatureClass fc in fcFeatures.Keys)
            {
                foreach (Feature feature in fcFeatures[fc])
                {
                    LockedFeature lockedFeature = new LockedFeature(Job, this, fc, feature.FID);
                    lockedFeature.Feature = feature;

                    lockedFList.Add(lockedFeature);
                }
            }

            Autodesk.Map.IM.Events.FeatureLockedManuallyEventArgs ev = new Autodesk.Map.IM.Events.FeatureLockedManuallyEventArgs(lockedFList);
            connection.FireFeatureLockedManually(ev);
        }

        public void UnlockFeatures(ICollection<LockedFeature> features)
        {
            // A null collection is not checked here and fails when enumerated.
            if (!CurrentJobState.FeaturesEditable)
            {
                throw new JobTopicNotEditableException(this);
            }

            List<long> lockedFeatures = new List<long>();

            foreach (LockedFeature feature in features)
            {
                // Every feature must belong to this exact topic; one foreign feature aborts the
                // whole call before any database work.
                if (feature.JobTopic.ID != ID)
                {
                    throw new InvalidOperationException(Properties.Resources.FeatureWrongJobTopicExceptionText);
                }

                lockedFeatures.Add(feature.Fid);
            }

            Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, long, List<long>> fcFeatures = new Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, long, List<long>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<long>.Instance);

            foreach (LockedFeature feature in features)
            {
                fcFeatures.AddValue(feature.FeatureClass, feature.Fid);
            }

            foreach (FeatureClass fc in fcFeatures.Keys)
            {
                IDictionary<long, long> lockedFeaturesDict;

                // Checks each class's FIDs against the lock state for this job, and throws with
                // the conflicts CheckFeaturesLocked reports.
                if (fc.CheckFeaturesLocked(JobID, fcFeatures[fc], out lockedFeaturesDict))
                {
                    throw new FeaturesAlreadyLockedException(lockedFeaturesDict);
                }
            }

            string statementFormatModifiedCheck = "select fid from TB_JOB_VERSION where job_id = :jobId and {0}";
            string statementFormatUnlock = "update TB_UFID set locked = null where {0}";

            // Features that already have version rows for this job cannot be unlocked. Any match
            // in any batch throws, and since this runs before the unlock loop, no lock is cleared
            // in that case.
            foreach (KeyValuePair<string, IList<DataParameter>> whereCondition in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, DbDataType.Int64, lockedFeatures, "TB_JOB_VERSION", "FID"))
            {
                string statement = string.Format(System.Globalization.CultureInfo.InvariantCulture, statementFormatModifiedCheck, whereCondition.Key);

                using (Command unlockFeatures = new Command(statement, connection))
                {
                    unlockFeatures.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, JobID, System.Data.ParameterDirection.Input));
                    unlockFeatures.Parameters.AddRange(whereCondition.Value);

                    using (DataReader reader = unlockFeatures.ExecuteReader())
                    {
                        Autodesk.Map.IM.Collections.Generic.HashSet<long> modifiedFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

                        while (reader.Read())
                        {
                            modifiedFeatures.Put(reader.GetInt64(0));
                        }

                        if (modifiedFeatures.Count > 0)
                        {
                            throw new FeaturesModifiedInJobException(modifiedFeatures);
                        }
                    }
                }
            }

            // The unlock statement filters on FID only; the checks above are what tie these rows
            // to this job and topic.
            foreach (KeyValuePair<string, IList<DataParameter>> whereCondition in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, DbDataType.Int64, lockedFeatures, "TB_UFID", "FID"))
            {
                string statement = string.Format(System.Globalization.CultureInfo.InvariantCulture, statementFormatUnlock, whereCondition.Key);

                using (Command unlockFeatures = new Command(statement, connection))
                {
                    unlockFeatures.Parameters.AddRange(whereCondition.Value);

                    unlockFeatures.ExecuteNonQuery();
                }
            }

            // The event carries the bare FIDs, not the LockedFeature objects that were passed in.
            connection.FireFeatureUnLockedManually(new Autodesk.Map.IM.Events.FeatureUnLockedManuallyEventArgs(lockedFeatures));
        }

        public ICollection<LockedFeature> GetLockedFeatures()
        {
            List<long> fClassIds = new List<long>();

            foreach (FeatureClass fc in FeatureClasses)
            {
                fClassIds.Add(fc.ID);
            }

            // The map groups locked FIDs by class, so that each class is loaded with one
            // GetFeatures call. The HashMap lets the loaded features be matched back to their
            // LockedFeature by FID.
            Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, long, List<long>> fcFeatures = new Autodesk.Map.IM.Collections.Generic.MultiHashMap<FeatureClass, long, List<long>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.CollectingListManipulator<long>.Instance);
            Autodesk.Map.IM.Collections.Generic.HashMap<long, LockedFeature> lockedFeaturesDict = new Autodesk.Map.IM.Collections.Generic.HashMap<long, LockedFeature>();
            List<LockedFeature> lockedFeatures = new List<LockedFeature>();

            // Batches the class IDs into F_CLASS_ID conditions and selects only rows whose lock
            // column holds this job's ID.
            foreach (KeyValuePair<string, IList<DataParameter>> whereCondition in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, "F_CLASS_ID", DbDataType.Int64, fClassIds, "fcId", "TB_UFID", "F_CLASS_ID"))
            {
                string statement = string.Format(System.Globalization.CultureInfo.InvariantCulture, "select fid, f_class_id from tb_ufid where locked = :jobId and {0}", whereCondition.Key);

                using (Command getLockedFeatures = new Command(statement, connection))
                {
                    getLockedFeatures.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, JobID, System.Data.ParameterDirection.Input));
                    getLockedFeatures.Parameters.AddRange(whereCondition.Value);

                    using (DataReader reader = getLockedFeatures.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long fid = reader.GetInt64(0);
                            long fcid = reader.GetInt64(1);
                            FeatureClass fc = connection.FeatureClasses[fcid];

                            // Rows whose class ID does not resolve through the connection are
                            // dropped entirely, not returned without a class.
                            if (fc != null)
                            {
                                LockedFeature lockedFeature = new LockedFeature(Job, this, fc, fid);

                                fcFeatures.AddValue(fc, fid);
                                lockedFeaturesDict.Add(fid, lockedFeature);
                                lockedFeatures.Add(lockedFeature);
                            }
                        }
                    }
                }
            }

            // Loading features depends on which job is selected, so this job is selected for the
            // duration of the load, and the previous selection is restored in the finally block
            // even if loading throws.
            Job currentJob = connection.Jobs.Selected;

            try
            {
                if (currentJob.ID != JobID)
                {
                    connection.Jobs.Selected = Job;
                }

                foreach (FeatureClass fc in fcFeatures.Keys)
                {
                    FeatureList features = fc.GetFeatures(false, fcFeatures[fc]);

                    foreach (Feature feature in features)
                    {
                        LockedFeature lockedFeature;

                        // A locked feature that GetFeatures does not return keeps a null Feature
                        // but is still returned in the result.
                        if (lockedFeaturesDict.TryGetValue(feature.FID, out lockedFeature))
                        {
                            lockedFeature.Feature = feature;
                        }
                    }
                }
            }
            finally
            {
                if (currentJob.ID != JobID)
                {
                    connection.Jobs.Selected = currentJob;
                }
            }

            return lockedFeatures;
        }

        internal bool RollbackFeature(JobConflictFeature feature, bool useTbConnection)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            // The feature's current JOB_VERSION must equal the version recorded in the conflict;
            // for example, a stored value of 7 against a recorded 6 throws instead of rolling
            // back.
            if (feature.Feature.Attributes.Get("JOB_VERSION").ValueLong != feature.JobVersion)
            {
                throw new ArgumentException(Properties.Resources.ExceptionTextJobVersionNotMatch, "feature");
            }

            return RollbackFeature(feature.Feature, useTbConnection);
        }

        internal bool RollbackFeature(Feature feature, bool useTbConnection)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            // Checks run in order: the state must allow editing, the user must be allowed to
            // select the job, and the feature must carry JOB_VERSION. Each failure throws; only a
            // conflict returns false.
            if (!CurrentJobState.FeaturesEditable)
            {
                throw new InvalidOperationException(Properties.Resources.JobTopicNotModifiable);
            }

            if (!Job.CanBeSelectedByCurrentUser)
            {
                throw new JobOperationNotAllowedByCurrentUserException(Job.Name, connection.TBSysConnection.SelectedUser, Job.JobTemplate == null ? string.Empty : Job.JobTemplate.Name);
            }

            if (!feature.Attributes.Contains("JOB_VERSION"))
            {
                throw new ArgumentException(Autodesk.Map.IM.Data.Properties.Resources.ExceptionTextJobVersionMissing, "feature");
            }

            // A conflict returns false before any event is raised, as RollbackFeatureClass does.
            if (!States.CheckForRollbackFeatureConflicts(feature))
            {
                return false;
            }

            Autodesk.Map.IM.Events.JobRollbackEventArgs e = new Autodesk.Map.IM.Events.JobRollbackEventArgs(feature, this, connection.Jobs.JobConnection);
            connection.FireJobBeforeRollback(e);

            bool iBroughtTransaction = false;

            try
            {
                // Joins a job transaction that is already open and ends only the one it opened
                // itself, as in RollbackFeatureClass.
                if (!connection.Jobs.IsJobTransactionOpen)
                {
                    connection.Jobs.BeginJobTransaction();
                    iBroughtTransaction = true;
                }

                States.RollbackFeature(feature, useTbConnection);
            }
            catch
            {
                if (iBroughtTransaction)
                {
                    connection.Jobs.RollbackJobTransaction(false);
                }

                throw;
            }
            finally
            {
                if (iBroughtTransaction)
                {
                    connection.Jobs.CommitJobTransaction();
                }
            }

            connection.FireJobAfterRollback(e);
            return true;
        }

        internal bool RollbackTopic()
        {
            // Conflicts return false; a topic with no modified features returns true without
            // opening a transaction or touching any state.
            if (!States.CheckForRollbackConflicts())
            {
                return false;
            }

            if (GetModifiedFeatures().Count == 0)
            {
                return true;
            }

            bool iBroughtTransaction = false;

            try
            {
                // The try block returns true from inside, so the finally block still runs and
                // commits a transaction this method opened.
                if (!connection.Jobs.IsJobTransactionOpen)
                {
                    connection.Jobs.BeginJobTransaction();
                    iBroughtTransaction = true;
                }

                States.RollbackFeatures();
                return true;
            }
            catch
            {
                if (iBroughtTransaction)
                {
                    connection.Jobs.RollbackJobTransaction(false);
                }

                throw;
            }
            finally
            {
                if (iBroughtTransaction)
                {
                    connection.Jobs.CommitJobTransaction();
                }
            }
        }

        internal bool ChangeState(JobState newState, System.Collections.IDictionary transitionsToPassword, bool inJobStateChange)
        {
            if (newState == null)
            {
                throw new ArgumentNullException("newState");
            }

            if (transitionsToPassword == null)
            {
                throw new ArgumentNullException("transitionsToPassword");
            }

            // A locked job makes the change fail quietly, returning false instead of throwing.
            if (Job.Locked)
            {
                return false;
            }

            JobTopicState toState = null;

            // Finds the child state matching the target job state by ID; a job state with no child
            // row in this topic also returns false.
            foreach (JobTopicState state in States)
            {
                if (state.JobStateID == newState.ID)
                {
                    toState = state;
                    break;
                }
            }

            if (toState == null)
            {
                return false;
            }

            bool successful = States.ChangeState(toState, transitionsToPassword, inJobStateChange);

            // The job-level final-state hook runs only when this is not part of a job-wide state
            // change. It depends on Job.IsInFinalState, not on whether this topic's change
            // succeeded.
            if (!inJobStateChange &&
                Job.IsInFinalState)
            {
                Job.AfterJobStateChangedToFinal();
            }

            return successful;
        }

        /// <summary>
        /// Writes 0 when no child state is selected. If several are selected, the last one in list
        /// order wins.
        /// </summary>
        internal void UpdateCurrentJobStateID()
        {
            long id = 0;

            foreach (JobTopicState jts in States)
            {
                if (jts.Selected)
                {
                    id = jts.JobStateID;
                }
            }

            SetReadOnlyValue(ATTR_CURRENT_STATE_ID, id);
        }

        protected internal override void OnInserting()
        {
            // The cast throws InvalidCastException if the owning collection is not a JobTopicList.
            // It replaces JOB_ID with the owning job's ID, which takes precedence over the value
            // set in the constructor.
            JobTopicList jtl = (JobTopicList)Collection;
            SetReadOnlyValue(ATTR_JOB_ID, jtl.Job.ID);
        }

        protected internal override void OnInserted()
        {
            // Children are written only after this row has been inserted, so they can refer to its
            // ID. CURRENT_STATE_ID is then recomputed from whichever child state is selected.
            foreach (JobTopicState state in States)
            {
                States.Insert(state);
            }

            foreach (JobFClass fc in JobFClasses)
            {
                JobFClasses.Insert(fc);
            }

            UpdateCurrentJobStateID();
        }

        protected internal override void OnDeleting()
        {
            // Both child lists are emptied before the row itself is removed.
            JobFClasses.Clear();
            States.Clear();
        }
    }
}
