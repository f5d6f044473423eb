/*
 * Holds the state rows of one job topic, reports which one is selected, and moves the topic from
 * the selected state to another while keeping feature versions, locks and job records consistent.
 * ChangeState checks the target, then MergeJobTopic resolves the single starting transition
 * between the two referenced job states, checks its password and dispatches by transition type to
 * a forward or backward merge, a delete, or a plain selection swap. The merge and delete paths
 * check conflicts first; each of the three raises a cancelable changing event, writes inside a job
 * transaction it opens only when none is open, then refreshes the topic and job and raises a
 * changed event. Separate rollback methods delete a job's versions for a feature class or a single
 * feature, with trigger processing switched off and restored afterwards. Loading fills the state
 * lists of every topic in the same topic list in one pass, keyed by JOB_TOPIC_ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Data.Jobs3
{
  /// <summary>
  /// Represents a list of job topic states.
  /// </summary>
  public class JobTopicStateList : MetaData.MetaDataList<JobTopicState>
  {
    /// <summary>
    /// Bind parameter name for the job ID in the unlock statements of SetNewFeatureState and
    /// DeleteFeaturesOfJobTopic; it must match the :jobId placeholder in their SQL text.
    /// </summary>
    private const string FILTER_PARAMETER_NAME = "jobId";
    private const string FILTER_CONDITION = "JOB_TOPIC_ID in (select ID from TB_JOB_TOPIC where JOB_ID=:jobId)";

    /// <summary>
    /// Owning job topic, set once by the constructor and never null afterwards; every connection,
    /// job ID, feature class set and event used in this class is reached through it.
    /// </summary>
    private readonly JobTopic jobTopic;

    /// <summary>
    /// Gives the base list a delegate that creates a new, empty JobTopicState, then rejects a null
    /// topic with ArgumentNullException, so later members can use jobTopic without checks.
    /// </summary>
    internal JobTopicStateList(JobTopic jobTopic)
      : base(delegate()
               {
                 return new JobTopicState();
               })
    {
      if (jobTopic == null)
      {
        throw new ArgumentNullException("jobTopic");
      }
      this.jobTopic = jobTopic;
    }

    /// <summary>
    /// Gets the job topic state at the specified index.
    /// </summary>
    public new JobTopicState this[int index]
    {
      [Exception.DelegationMethod]
      get
      {
        // Hides the base indexer with new so callers get a typed JobTopicState; the lookup itself
        // is GetItemByIndex.
        return GetItemByIndex(index);
      }
    }

    /// <summary>
    /// Gets the selected job topic state.
    /// </summary>
    public JobTopicState SelectedTopicState
    {
      // Scans the list in order and returns the first state whose Selected flag is set, or null
      // when none is. ChangeState and MergeJobTopic read ID and JobStateID from the result
      // directly, so they require a selected state to exist.
      get
      {
        foreach (JobTopicState jobTopicState in this)
        {
          if (jobTopicState.Selected)
          {
            return jobTopicState;
          }
        }
        return null;
      }
    }

    internal JobTopic JobTopic
    {
      get
      {
        return jobTopic;
      }
    }

    /// <summary>
    /// A target that Contains does not find raises ArgumentException before anything else. When the
    /// target has the same ID as the selected state the method returns true with no event and no
    /// database work. Otherwise the result is MergeJobTopic's: true after a completed transition,
    /// false when a handler cancels or the transition type or direction is not one the dispatch
    /// knows; conflicts, wrong passwords and missing or ambiguous transitions surface as
    /// exceptions.
    /// </summary>
    internal bool ChangeState(JobTopicState newJobTopicState, IDictionary transitionsToPassword, bool inJobStateChange)
    {
      if (!Contains(newJobTopicState))
      {
        throw new ArgumentException("The given job topic state is not in the list.", "newJobTopicState");
      }

      if (SelectedTopicState.ID == newJobTopicState.ID)
      {
        return true;
      }
      else if (MergeJobTopic(newJobTopicState, transitionsToPassword, inJobStateChange))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    /// <summary>
    /// True when JobConflict.CheckBackwardConflicts reports no conflicting feature for this topic;
    /// it passes an empty condition where MergeBackward passes its topology exclusion clause.
    /// </summary>
    internal bool CheckForRollbackConflicts()
    {
      System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> conflicts = JobConflict.CheckBackwardConflicts(jobTopic, jobTopic.Connection, "");
      return conflicts.Count == 0;
    }

    /// <summary>
    /// Returns false both when fc is not among the topic's feature classes and when the query finds
    /// a conflict, so a false result alone does not tell the two apart; true means fc belongs to
    /// the topic and no conflict was found. Membership is tested with == against each entry of
    /// jobTopic.FeatureClasses.
    /// </summary>
    internal bool CheckForRollbackFeatureConflicts(FeatureClass fc)
    {
      bool containsFeatureClass = false;

      // Conflicts exist if featureClass is in jobTopic
      foreach (FeatureClass featCls in jobTopic.FeatureClasses)
      {
        if (featCls == fc)
        {
          containsFeatureClass = true;
          break;
        }
      }

      if (!containsFeatureClass)
      {
        return false;
      }

      // Collects the fids found; only its count is used, for the result at the end.
      List<long> result = new List<long>();

      // When rollback no feature of the specified job topic is reversed if it is not the last state.
      // Hence we detect conflicts but can expect to remove all modified features
      // without deleting work or possibly losing topological integrity.

      // The check below detects fids that are in the rollback feature class and:
      // - have versions of other jobs with modifications after this one,
      //     so the integrity would be violated.
      // The check does not require/use any temp-table to be set up.

      const string QUERY_TEMPLATE =
        @"SELECT DISTINCT a.fid
          FROM tb_job_version a, tb_ufid u
          WHERE a.fid = u.fid
            AND u.f_class_id = {1}
            AND a.job_id = {0}
            AND a.job_old_version + 0 = -1
            AND EXISTS (SELECT 1
                          FROM tb_job_version b
                          WHERE a.job_version = b.job_old_version)
      ";
      // The job ID and class ID are formatted straight into the text as numbers. The query returns
      // each fid that has a version of this job in class fc with job_old_version -1 and whose
      // job_version some tb_job_version row names as its job_old_version.
      string query = String.Format(
        QUERY_TEMPLATE,
        jobTopic.JobID,
        fc.ID);
      using (Provider.Command cmd =
        new Provider.Command(query, jobTopic.Connection.Jobs.JobConnection))
      {
        using (Provider.DataReader reader = cmd.ExecuteReader())
        {
          // The do/while after a first Read visits every row just as a plain while loop would; an
          // empty result leaves the list empty and the method returns true.
          if (reader.Read())
          {
            do
            {
              long id = reader.GetInt64(0);
              result.Add(id);
            }
            while (reader.Read());
          }
        }
      }

      return result.Count == 0;
    }



    /// <summary>
    /// Single-feature variant: the same membership gate returns false when the feature's class is
    /// not in the topic. The query then looks for a tb_job_version row whose job_old_version equals
    /// this feature's JOB_VERSION attribute, where that version belongs to this job and fid and has
    /// job_old_version -1; ROWNUM = 1 stops at the first match.
    /// </summary>
    internal bool CheckForRollbackFeatureConflicts(Feature feature)
    {
      bool containsFeatureClass = false;

      // Conflicts exist if featureClass is in jobTopic
      foreach (FeatureClass featCls in jobTopic.FeatureClasses)
      {
        if (featCls == feature.FeatureClass)
        {
          containsFeatureClass = true;
          break;
        }
      }

      if (!containsFeatureClass)
      {
        return false;
      }

      const string QUERY =
      @"SELECT /*+ INDEX (b TB_JOB_VERSION_IDX3) */ 1
        FROM tb_job_version a, tb_job_version b
        WHERE a.job_old_version = b.job_version
          AND b.job_version = :jobVersion
          AND b.fid = :fid
          AND b.job_id = :jobId
          AND b.job_old_version = -1
          AND ROWNUM = 1";
      using (Provider.Command cmd =
        new Provider.Command(QUERY, jobTopic.Connection.Jobs.JobConnection))
      {
        // Unlike the class overload, all three values are bound as Int64 parameters rather than
        // formatted into the text.
        cmd.Parameters.Add(new Provider.DataParameter("jobVersion",
          Provider.DbDataType.Int64,
          feature.Attributes.Get("JOB_VERSION").ValueLong,
          ParameterDirection.Input));

        cmd.Parameters.Add(new Provider.DataParameter("fid",
          Provider.DbDataType.Int64, feature.FID,
          ParameterDirection.Input));

        cmd.Parameters.Add(new Provider.DataParameter("jobId",
          Provider.DbDataType.Int64,
          jobTopic.JobID,
          ParameterDirection.Input));

        // ExecuteScalar yields the 1 from the first matching row, or null when there is none; any
        // row means a later version builds on this feature's version, so the result is false.
        object count = cmd.ExecuteScalar();
        if (count != null)
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Refuses to run unless the topic's current job state has FeaturesEditable set. Perimeter
    /// feature class IDs of the topic's classes are put into an exclusion set before
    /// DeleteFeaturesOfJobTopic runs: with classes A (perimeter class 9) and 9 in the topic, only A
    /// is processed by that method's loop. IDs of zero or less are not added.
    /// </summary>
    internal void RollbackFeatures()
    {
      JobState refState = jobTopic.CurrentJobState;
      if (!refState.FeaturesEditable)
      {
        throw new InvalidOperationException(Data.Properties.Resources.JobTopicNotModifiable);
      }

      Collections.Generic.HashSet<long> fcIdsToExclude = new Collections.Generic.HashSet<long>();

      foreach (FeatureClass featCls in jobTopic.FeatureClasses)
      {
        // The perimeter feature class must not be deleted here, 
        // because the features are deleted in other delete statements. 
        // The perimeter feature class will be deleted when a "normal" 
        // featClass is deleted.
        if (featCls.PerimeterFeatureClassID > 0)
        {
          fcIdsToExclude.Put(featCls.PerimeterFeatureClassID);
        }
      }
      DeleteFeaturesOfJobTopic(fcIdsToExclude);
    }

    /// <summary>
    /// Undoes this job's work for one feature class. Trigger processing is recorded, switched off,
    /// and switched back on in finally only if it was on before, so an existing off setting is
    /// preserved. Steps run in order: release ufid locks held by this job in the class, check
    /// select and delete privileges, delete the class table rows whose JOB_VERSION belongs to this
    /// job and class, then delete those tb_job_version rows. The feature delete finds its rows
    /// through tb_job_version, so swapping the last two steps would leave the class rows unmatched.
    /// </summary>
    internal void RollbackFeatureClass(FeatureClass fc)
    {
      const string DELETE_FEATURECLASS_TEMPLATE
        = @"delete from {0}
            where JOB_VERSION in
            (select JOB_VERSION from TB_JOB_VERSION
            inner join TB_UFID using (FID)
            where JOB_ID = :jobID and F_CLASS_ID = :featureClassID) ";
      
      const string DELETE_FEATURECLASS_VERSION
        = @"delete from TB_JOB_VERSION
            where JOB_ID = :jobID and exists
            (select 1 from TB_UFID where TB_UFID.FID = TB_JOB_VERSION.FID
              and F_CLASS_ID = :featureClassID) ";

      const string DELETE_FEATURECLASS_LOCKED_UFIDS
        = @"update tb_ufid set locked = null where locked = :jobId and f_class_id = :fClassId";
      
      TBConnection connection = jobTopic.Connection;
      Provider.Connection jobConnection = connection.Jobs.JobConnection;
      // The explicit cast means a system connection identifier of another type raises
      // InvalidCastException before any trigger or SQL work.
      Provider.ConnectionIdentifier.Oracle sysConnectionIdentifier = (Provider.ConnectionIdentifier.Oracle) connection.TBSysConnection.Identifier;
      bool isProcessingFisWithTriggers = JobSupport.IsTriggerProcessingOn(jobConnection, sysConnectionIdentifier);
      try
      {
        // Bypass triggers that produce other jobs than the rollback job.
        JobSupport.TriggerProcessingOff(jobConnection, sysConnectionIdentifier);

        // Unlock all feature ids locked by this job.
        string sql = DELETE_FEATURECLASS_LOCKED_UFIDS;
        using (Provider.Command command = new Provider.Command(sql, jobConnection))
        {
          command.Parameters.Add(new Provider.DataParameter("jobId", Provider.DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("fClassId", Provider.DbDataType.Int64, fc.ID, ParameterDirection.Input));
          command.ExecuteNonQuery();
        }

        Provider.PrivilegeType[] privileges = new[] { Provider.PrivilegeType.Select, Provider.PrivilegeType.Delete };
        // The privilege check runs after the unlock update, so a caller lacking select or delete
        // rights gets FeatureClassInsufficientPrivilegesException with the locks already released
        // on this connection.
        if (!fc.IsDatabaseOperationAllowed(privileges))
        {
          throw new FeatureClassInsufficientPrivilegesException(fc, privileges);
        }

        // fc.Name is formatted in as the table name; only the two IDs are bound.
        sql = String.Format(DELETE_FEATURECLASS_TEMPLATE, fc.Name);
        using (Provider.Command command = new Provider.Command(sql, jobConnection))
        {
          command.Parameters.Add(new Provider.DataParameter("jobID", Provider.DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("featureClassID", Provider.DbDataType.Int64, fc.ID, ParameterDirection.Input));
          command.ExecuteNonQuery();
        }

        sql = DELETE_FEATURECLASS_VERSION;
        using (Provider.Command command = new Provider.Command(sql, jobConnection))
        {
          command.Parameters.Add(new Provider.DataParameter("jobID", Provider.DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("featureClassID", Provider.DbDataType.Int64, fc.ID, ParameterDirection.Input));
          command.ExecuteNonQuery();
        }
      }
      finally
      {
        if (isProcessingFisWithTriggers)
        {
          JobSupport.TriggerProcessingOn(jobConnection, sysConnectionIdentifier);
        }
      }
    }

    /// <summary>
    /// Uses the job connection and leaves the connection's selected job ID untouched.
    /// </summary>
    internal void RollbackFeature(Feature feature)
    {
      RollbackFeature(feature, false);
    }

    /// <summary>
    /// With useTbConnection the TBConnection itself carries the commands, and its job ID is set to
    /// -1 for the duration and restored in the inner finally; the outer finally then restores
    /// trigger processing if it was on. The steps mirror RollbackFeatureClass for a single fid:
    /// release this job's lock on the fid, check privileges on the feature's class, delete the
    /// class row with the feature's JOB_VERSION, then delete the tb_job_version row with that
    /// version.
    /// </summary>
    internal void RollbackFeature(Feature feature, bool useTbConnection)
    {
      const string DELETE_FEATURE_TEMPLATE
        = @"delete from {0} where job_version = :jobVersion";

      TBConnection connection = jobTopic.Connection;
      Provider.Connection jobConnection = useTbConnection ? connection : connection.Jobs.JobConnection;
      Provider.ConnectionIdentifier.Oracle sysConnectionIdentifier = (Provider.ConnectionIdentifier.Oracle) connection.TBSysConnection.Identifier;
      // Read on the connection that will carry the commands, before the job ID is changed, so the
      // outer finally restores the state found on entry.
      bool isProcessingFisWithTriggers = JobSupport.IsTriggerProcessingOn(jobConnection, sysConnectionIdentifier);
      try
      {
        long? jobIdToReset = null;
        if (useTbConnection)
        {
          // Read before SetJobID(-1) so the inner finally can put back the job selected on entry;
          // without useTbConnection it stays null and is never used.
          jobIdToReset = connection.Jobs.Selected.ID;
        }

        try
        {
          // Bypass triggers that produce other jobs than the rollback job.
          if (useTbConnection)
          {
            JobSupport.SetJobID(connection, -1);
          }
          JobSupport.TriggerProcessingOff(jobConnection, sysConnectionIdentifier);

          // Unlock all feature ids locked by this job.
          string sql = @"update tb_ufid set locked = null where locked = :jobId and fid = :fid";
          using (Provider.Command command = new Provider.Command(sql, jobConnection))
          {
            command.Parameters.Add(new Provider.DataParameter("jobId", Provider.DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
            command.Parameters.Add(new Provider.DataParameter("fid", Provider.DbDataType.Int64, feature.FID, ParameterDirection.Input));
            command.ExecuteNonQuery();
          }

          Provider.PrivilegeType[] privileges = new[] { Provider.PrivilegeType.Select, Provider.PrivilegeType.Delete };
          if (!feature.FeatureClass.IsDatabaseOperationAllowed(privileges))
          {
            throw new FeatureClassInsufficientPrivilegesException(feature.FeatureClass, privileges);
          }

          sql = String.Format(DELETE_FEATURE_TEMPLATE, feature.FeatureClass.Name);
          using (Provider.Command command = new Provider.Command(sql, jobConnection))
          {
            command.Parameters.Add(new Provider.DataParameter("jobVersion", Provider.DbDataType.Int64, feature.Attributes.Get("JOB_VERSION").ValueLong, ParameterDirection.Input));
            command.ExecuteNonQuery();
          }

          sql = @"delete from tb_job_version where job_version = :jobVersion";
          using (Provider.Command command = new Provider.Command(sql, jobConnection))
          {
            command.Parameters.Add(new Provider.DataParameter("jobVersion", Provider.DbDataType.Int64, feature.Attributes.Get("JOB_VERSION").ValueLong, ParameterDirection.Input));
            command.ExecuteNonQuery();
          }
        }
        finally
        {
          // Runs even when a step fails, so the connection does not keep job ID -1 after this
          // call.
          if (useTbConnection)
          {
            JobSupport.SetJobID(connection, jobIdToReset.Value);
          }
        }
      }
      finally
      {
        if (isProcessingFisWithTriggers)
        {
          JobSupport.TriggerProcessingOn(jobConnection, sysConnectionIdentifier);
        }
      }
    }

    /// <summary>
    /// Resolves the move from the selected state to newState through the JobState records both
    /// point to by JobStateID.
    /// </summary>
    private bool MergeJobTopic(JobTopicState newState, IDictionary transitionsToPassword, bool inJobStateChange)
    {
      JobTopicState oldState = SelectedTopicState;

      JobState oldRefJobState = jobTopic.Connection.JobStates[oldState.JobStateID];
      JobState newRefJobState = jobTopic.Connection.JobStates[newState.JobStateID];

      // Exactly one starting transition must exist: more than one raises
      // JobWrongTransitionConfigurationException and none raises JobStateNotReachable.
      JobStateTransition[] t = oldRefJobState.GetJobStateTransitions(newRefJobState, JobState.ReturnTransitionTypes.Starting);

      if (t.Length > 1)
      {
        throw new JobWrongTransitionConfigurationException(oldRefJobState.Name, newRefJobState.Name);
      }

      if (t.Length == 0)
      {
        throw new JobStateNotReachable(jobTopic, newRefJobState);
      }

      JobStateTransition jsTransition = t[0];

      // The password is looked up with the transition object as key; an entry that is not a string
      // becomes null through as, and CheckPassword decides whether that passes.
      var password = transitionsToPassword[jsTransition] as string;

      if (!jsTransition.CheckPassword(password))
      {
        throw new WrongPasswordSet(jobTopic.Job, newRefJobState);
      }

      // Type 'M' merges in the transition's direction, 'D' deletes the topic and 'N' only swaps
      // the selection; any other type returns false with no event raised and nothing written.
      if (jsTransition.Type == 'M')
      {
        return OnTypeMerge(oldState, newState, jsTransition.Direction, inJobStateChange);
      }
      else if (jsTransition.Type == 'D')
      {
        return OnTypeDelete(oldState, newState, inJobStateChange);
      }
      else if (jsTransition.Type == 'N')
      {
        return OnTypeNothing(oldState, newState, inJobStateChange);
      }
      return false;
    }

    /// <summary>
    /// Direction 'F' runs MergeForward and 'B' MergeBackward; any other character returns false
    /// without checks, events or writes.
    /// </summary>
    private bool OnTypeMerge(JobTopicState oldState, JobTopicState newState, char direction, bool inJobStateChange)
    {
      // check to which direction we shall merge the data
      if (direction == 'F')
      {
        return MergeForward(oldState, newState, inJobStateChange);
      }
      else if (direction == 'B')
      {
        return MergeBackward(oldState, newState, inJobStateChange);
      }

      return false;
    }

    /// <summary>
    /// Applies a delete transition: after a conflict check and a cancelable event, it unlinks other
    /// jobs' versions from this job, deletes every feature row and version of the topic, removes
    /// the topic, and removes the job too when it has no topics left. newState is never marked
    /// selected; it only supplies the job state passed to the last-work event.
    /// </summary>
    private bool OnTypeDelete(JobTopicState oldState, JobTopicState newState, bool inJobStateChange)
    {
      var topologyDefsToExclude =
        " and not u.f_class_id in ( " +
        "     select F_CLASS_ID from TB_TOPOLOGY_DEF " +
        "     where TOPOLOGY_ID in (select ID from TB_TOPOLOGY where TYPE = 'A') " +
        "     and not (DEF_TYPE = '{0}' " +
        "        or DEF_TYPE = '{1}')) ";
      // The clause excludes feature classes used in topologies of TYPE 'A' unless their DEF_TYPE
      // is 'C' or 'E'; Format puts those two characters into {0} and {1}. It names the column as
      // u.f_class_id, so the query it is appended to must expose that alias.
      topologyDefsToExclude = String.Format(topologyDefsToExclude, 'C', 'E');
      System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> conflicts;
      conflicts = JobConflict.CheckDeleteConflicts(jobTopic, jobTopic.Connection, topologyDefsToExclude);
      // Any conflict aborts before the event; the exception carries the conflicts plus the changed
      // features, found here with an empty condition rather than the exclusion clause.
      if (conflicts.Count > 0)
      {
        System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature> changedFeatures = JobConflict.CheckChangedFeatures(jobTopic, jobTopic.Connection, "");
        throw new JobStateConflictException(conflicts, changedFeatures, JobStateConflictException.StateChangeDirection.delete,
          "Conflicts where found during delete");
      }

      // Handlers receive empty changed and conflict collections on this path and may set Cancel to
      // stop it.
      Events.JobTopicStateCancelEventArgs e = new Events.JobTopicStateCancelEventArgs(jobTopic, newState, new System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature>(new System.Collections.Generic.List<JobChangedFeature>()), new System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature>(new System.Collections.Generic.List<JobConflictFeature>()), inJobStateChange);
      jobTopic.Connection.Jobs.FireJobTopicStateChanging(e);

      if (!e.Cancel)
      {
        bool tr = false;
        Job currentJob = jobTopic.Job;
        try
        {
          // A transaction is opened only when none is open; tr records that this call owns it, so
          // an outer caller's transaction is neither committed nor rolled back here.
          if (!jobTopic.Connection.Jobs.IsJobTransactionOpen)
          {
            jobTopic.Connection.Jobs.BeginJobTransaction();
            tr = true;
          }

          // delete related modified table entries
          JobState newRefJobState = jobTopic.Connection.JobStates[newState.JobStateID];

          jobTopic.Connection.Jobs.FireJobTopicStateChangeLastWork(new Events.JobTopicStateChangeLastWorkEventArgs(jobTopic, newRefJobState, inJobStateChange));

          // reset the version of other jobs pointing to this job
          RestorePreviousVersionOfObject();
          // Order matters: other jobs' job_old_version links are first moved back off this job's
          // versions, then the topic's feature rows and versions are deleted with a null exclusion
          // set, then the topic record itself is removed.
          DeleteFeaturesOfJobTopic(null);
          jobTopic.Remove();
          // When this was the job's last topic the job is removed and currentJob set to null,
          // which skips UpdateIsInFinalState and the job ID reset below.
          if (currentJob.JobTopics.Count == 0)
          {
            currentJob.Remove();
            currentJob = null;
          }
        }
        catch
        {
          if (tr)
          {
            jobTopic.Connection.Jobs.RollbackJobTransaction(false);
          }
          throw;
        }
        finally
        {
          if (tr)
          {
            jobTopic.Connection.Jobs.CommitJobTransaction();
          }
        }

        // Runs after the transaction has ended, whether or not the job itself was removed.
        jobTopic.UpdateCurrentJobStateID();

        if (currentJob != null)
        {
          currentJob.UpdateIsInFinalState();
          JobSupport.SetJobID(jobTopic.Connection, currentJob.ID);
        }

        jobTopic.Connection.Jobs.FireJobTopicStateChanged(new Events.JobTopicStateEventArgs(jobTopic, jobTopic.Connection, inJobStateChange));
        return true;
      }
      else
      {
        jobTopic.Connection.Jobs.FireJobTopicStateChangingCanceled
          (new Events.JobTopicStateEventArgs(jobTopic, jobTopic.Connection, inJobStateChange));
        return false;
      }
    }

    /// <summary>
    /// Transition without data work: only the selection moves. The old state is cleared and the new
    /// one selected, stamped with the current local time and the selected user's name, and both
    /// rows are written inside the transaction; feature versions, locks and feature states are
    /// untouched.
    /// </summary>
    private bool OnTypeNothing(JobTopicState oldState, JobTopicState newState, bool inJobStateChange)
    {
      Events.JobTopicStateCancelEventArgs e = new Events.JobTopicStateCancelEventArgs(jobTopic, newState, new System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature>(new System.Collections.Generic.List<JobChangedFeature>()), new System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature>(new System.Collections.Generic.List<JobConflictFeature>()), inJobStateChange);
      jobTopic.Connection.Jobs.FireJobTopicStateChanging(e);

      if (!e.Cancel)
      {
        bool tr = false;
        try
        {
          if (!jobTopic.Connection.Jobs.IsJobTransactionOpen)
          {
            jobTopic.Connection.Jobs.BeginJobTransaction();
            tr = true;
          }

          JobState newRefJobState = jobTopic.Connection.JobStates[newState.JobStateID];
          jobTopic.Connection.Jobs.FireJobTopicStateChangeLastWork(new Events.JobTopicStateChangeLastWorkEventArgs(jobTopic, newRefJobState, inJobStateChange));

          // Write changes
          oldState.Selected = false;
          newState.Selected = true;
          newState.DateUpdated = DateTime.Now;
          newState.UserUpdated = jobTopic.Connection.TBSysConnection.SelectedUser.Name;
          oldState.Update();
          newState.Update();
        }
        catch
        {
          if (tr)
          {
            jobTopic.Connection.Jobs.RollbackJobTransaction(false);
          }
          throw;
        }
        finally
        {
          if (tr)
          {
            jobTopic.Connection.Jobs.CommitJobTransaction();
          }
        }

        // Refreshes the topic's current job state after the commit; the job's final-state flag and
        // the connection job ID follow only when the topic still has a job.
        jobTopic.UpdateCurrentJobStateID();

        if (jobTopic.Job != null)
        {
          jobTopic.Job.UpdateIsInFinalState();
          JobSupport.SetJobID(jobTopic.Connection, jobTopic.JobID);
        }

        jobTopic.Connection.Jobs.FireJobTopicStateChanged(new Events.JobTopicStateEventArgs(jobTopic, jobTopic.Connection, inJobStateChange));
        return true;
      }
      else
      {
        jobTopic.Connection.Jobs.FireJobTopicStateChangingCanceled
          (new Events.JobTopicStateEventArgs(jobTopic, jobTopic.Connection, inJobStateChange));
        return false;
      }
    }

    /// <summary>
    /// Forward merge: any forward conflict aborts with JobStateConflictException. Otherwise the
    /// changed features and potential conflicts found with the same exclusion clause go into the
    /// cancelable event so handlers can inspect them. Inside the transaction it raises the
    /// last-work and topology-before events, relinks other jobs' versions onto this job's versions,
    /// sets feature states, moves the selection and stamps newState, then writes expiration and
    /// operation dates when the new state is final. The topology-after event reuses the same
    /// arguments after the commit.
    /// </summary>
    private bool MergeForward(JobTopicState oldState, JobTopicState newState, bool inJobStateChange)
    {
      var topologyDefsToExclude =
        " and not u.f_class_id in ( " +
        "     select F_CLASS_ID from TB_TOPOLOGY_DEF " +
        "     where TOPOLOGY_ID in (select ID from TB_TOPOLOGY where TYPE = 'A') " +
        "     and not (DEF_TYPE = '{0}' " +
        "        or DEF_TYPE = '{1}')) ";
      topologyDefsToExclude = String.Format(topologyDefsToExclude, 'C', 'E');
      TBConnection tbConnection = jobTopic.Connection;

      // Check for conflicts of JobTopics and Jobs.
      System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> conflicts;
      conflicts = JobConflict.CheckForwardConflicts(jobTopic, tbConnection, topologyDefsToExclude);
      if (conflicts.Count > 0)
      {
        System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature> changedFeatures = JobConflict.CheckChangedFeatures(jobTopic, tbConnection, topologyDefsToExclude);
        throw new JobStateConflictException(conflicts, changedFeatures, JobStateConflictException.StateChangeDirection.forward, "Conflicts where found on change forward");
      }

      // Check for possible conflicts between Jobs/Users
      System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature> cFeatures = JobConflict.CheckChangedFeatures(jobTopic, tbConnection, topologyDefsToExclude);
      System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> fConflicts = JobConflict.CheckConflictFeatures(jobTopic, tbConnection, topologyDefsToExclude);

      // Fire event to notify possible conflicts. If the event is cancelled, stop the process.
      Events.JobTopicStateCancelEventArgs e = new Events.JobTopicStateCancelEventArgs(jobTopic, newState, cFeatures, fConflicts, inJobStateChange);

      tbConnection.Jobs.FireJobTopicStateChanging(e);

      if (!e.Cancel)
      {
        bool tr = false;
        Events.JobTopicStateTopologyEventArgs topologyE = null;

        try
        {
          if (!tbConnection.Jobs.IsJobTransactionOpen)
          {
            tbConnection.Jobs.BeginJobTransaction();
            tr = true;
          }
          JobState newRefJobState = tbConnection.JobStates[newState.JobStateID];

          tbConnection.Jobs.FireJobTopicStateChangeLastWork(new Events.JobTopicStateChangeLastWorkEventArgs(jobTopic, newRefJobState, inJobStateChange));

          topologyE = new Events.JobTopicStateTopologyEventArgs(jobTopic, oldState, newState, inJobStateChange, tbConnection.Jobs.JobConnection);
          tbConnection.Jobs.FireJobTopicStateTopologyBeforeChange(topologyE);

          // update modified tables entries
          SetNewPreviousVersionOfObject();

          // update item states
          SetNewFeatureState(newState);

          // Write changes
          oldState.Selected = false;
          newState.Selected = true;
          // DateUpdated is set before SetFinalDateOfFeatures runs, because that method binds it as
          // the date it writes.
          newState.DateUpdated = DateTime.Now;
          newState.UserUpdated = tbConnection.TBSysConnection.SelectedUser.Name;
          oldState.Update();
          newState.Update();


          // update the end state of features -> if state is "DB"
          SetFinalDateOfFeatures(newState);
        }
        catch
        {
          if (tr)
          {
            tbConnection.Jobs.RollbackJobTransaction(false);
          }
          throw;
        }
        finally
        {
          if (tr)
          {
            tbConnection.Jobs.CommitJobTransaction();
          }
        }

        jobTopic.UpdateCurrentJobStateID();

        if (jobTopic.Job != null)
        {
          jobTopic.Job.UpdateIsInFinalState();
          JobSupport.SetJobID(jobTopic.Connection, jobTopic.JobID);
        }

        // topologyE is set whenever this line runs: an exception before its assignment is rethrown
        // from the catch, so the method never gets here with it still null.
        tbConnection.Jobs.FireJobTopicStateTopologyAfterChange(topologyE);
        tbConnection.Jobs.FireJobTopicStateChanged(new Events.JobTopicStateEventArgs(jobTopic, tbConnection, inJobStateChange));

        return true;
      }
      else
      {
        tbConnection.Jobs.FireJobTopicStateChangingCanceled
          (new Events.JobTopicStateEventArgs(jobTopic, tbConnection, inJobStateChange));
        return false;
      }
    }

    /// <summary>
    /// Backward merge: conflicts from CheckBackwardConflicts abort with JobStateConflictException,
    /// and handlers get empty collections. Inside the transaction it moves other jobs' links back
    /// off this job's versions, sets the feature states to newState, moves the selection, and
    /// clears the old state's stamp to DateTime(0), that is zero ticks, and an empty user name;
    /// newState keeps its stored DateUpdated. Unlike MergeForward, it raises no topology events and
    /// writes no final dates.
    /// </summary>
    private bool MergeBackward(JobTopicState oldState, JobTopicState newState, bool inJobStateChange)
    {
      var topologyDefsToExclude =
        "   and not u.f_class_id in ( " +
        "       select F_CLASS_ID from TB_TOPOLOGY_DEF " +
        "       where TOPOLOGY_ID in (select ID from TB_TOPOLOGY where TYPE = 'A') " +
        "       and not (DEF_TYPE = '{0}'  or DEF_TYPE = '{1}'))";
      topologyDefsToExclude = String.Format(topologyDefsToExclude, 'C', 'E');
      TBConnection tbConnection = jobTopic.Connection;

      // Check for conflicts of JobTopics and Jobs.
      System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> conflicts;
      conflicts = JobConflict.CheckBackwardConflicts(jobTopic, tbConnection, topologyDefsToExclude);
      if (conflicts.Count > 0)
      {
        System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature> changedFeatures = JobConflict.CheckChangedFeatures(jobTopic, tbConnection, topologyDefsToExclude);
        throw new JobStateConflictException(conflicts, changedFeatures, JobStateConflictException.StateChangeDirection.backward,
          "Conflicts where found when changing state backwards");
      }

      Events.JobTopicStateCancelEventArgs e =
        new Events.JobTopicStateCancelEventArgs(jobTopic, newState, new System.Collections.ObjectModel.ReadOnlyCollection<JobChangedFeature>(new List<JobChangedFeature>()), new System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature>(new List<JobConflictFeature>()), inJobStateChange);
      tbConnection.Jobs.FireJobTopicStateChanging(e);

      if (!e.Cancel)
      {
        bool tr = false;
        try
        {
          if (!tbConnection.Jobs.IsJobTransactionOpen)
          {
            tbConnection.Jobs.BeginJobTransaction();
            tr = true;
          }
          // remove modified tables entries
          JobState newRefJobState = tbConnection.JobStates[newState.JobStateID];
          tbConnection.Jobs.FireJobTopicStateChangeLastWork(new Events.JobTopicStateChangeLastWorkEventArgs(jobTopic, newRefJobState, inJobStateChange));

          RestorePreviousVersionOfObject();

          // update item states
          SetNewFeatureState(newState);

          // Write changes
          oldState.Selected = false;
          newState.Selected = true;
          oldState.DateUpdated = new DateTime(0);
          oldState.UserUpdated = String.Empty;
          oldState.Update();
          newState.Update();
        }
        catch
        {
          if (tr)
          {
            tbConnection.Jobs.RollbackJobTransaction(false);
          }
          throw;
        }
        finally
        {
          if (tr)
          {
            tbConnection.Jobs.CommitJobTransaction();
          }
        }

        jobTopic.UpdateCurrentJobStateID();


        if (jobTopic.Job != null)
        {
          jobTopic.Job.UpdateIsInFinalState();
          JobSupport.SetJobID(jobTopic.Connection, jobTopic.JobID);
        }

        tbConnection.Jobs.FireJobTopicStateChanged(new Events.JobTopicStateEventArgs(jobTopic, tbConnection, inJobStateChange));

        return true;
      }
      else
      {
        tbConnection.Jobs.FireJobTopicStateChangingCanceled
          (new Events.JobTopicStateEventArgs(jobTopic, tbConnection, inJobStateChange));
        return false;
      }
    }

    /// <summary>
    /// Prepares a forward merge. The select finds this job's versions whose job_old_version is not
    /// -1 and is shared with a version of another job; for each, the update moves the other jobs'
    /// rows from that old version onto this job's version and adds one to their conflict count,
    /// treating null as 0. Example: job 5 has version 100 built on 40 and job 7 has a row built on
    /// 40; afterwards job 7's row points to 100 with conflict 1. Placeholders are {0} job ID, {1}
    /// version, {2} old version.
    /// </summary>
    private void SetNewPreviousVersionOfObject()
    {
      string SelectSQLTemplate =
        @"SELECT jv.job_version, jv.job_old_version, u.f_class_id
        FROM tb_job_version jv, tb_ufid u
        WHERE jv.job_id = {0}
        AND jv.fid = u.fid
        AND EXISTS (SELECT 1
                      FROM tb_job_version jvb
                     WHERE jvb.job_old_version = jv.job_old_version
                       AND (jvb.job_id > {0}
                         OR jvb.job_id < {0}))
        AND (jv.job_old_version > -1
          OR jv.job_old_version < -1)";
      const string UpdateSQLTemplate
        = "update tb_job_version jv set jv.job_old_version = {1}, jv.conflict = nvl(jv.conflict, 0) + 1 "
          + "where jv.job_old_version = {2} and jv.job_id <> {0}";
      ManipulatePreviousVersionOfObjects(SelectSQLTemplate, UpdateSQLTemplate);
    }

    /// <summary>
    /// Reverses SetNewPreviousVersionOfObject: the select finds this job's versions that another
    /// job's row uses as job_old_version, and the update points those rows back to this version's
    /// own old version and lowers their conflict count, turning 1 into null. In the same example,
    /// job 7's row pointing to 100 with conflict 1 returns to 40 with conflict null. A null
    /// conflict stays null, since null minus 1 is null and fails the = 0 test.
    /// </summary>
    private void RestorePreviousVersionOfObject()
    {
      string SelectSQLTemplate =
        @"SELECT jv.job_version, jv.job_old_version, u.f_class_id
        FROM tb_job_version jv, tb_ufid u
        WHERE jv.job_id = {0}
        AND jv.fid = u.fid
        AND EXISTS (SELECT 1
                      FROM tb_job_version jvb
                     WHERE jvb.job_old_version = jv.job_version
                       AND (jvb.job_id > {0}
                         OR jvb.job_id < {0}))";
      const string UpdateSQLTemplate
        = "update tb_job_version jv set jv.job_old_version = {2}, jv.conflict = case when jv.conflict - 1 = 0 then null else jv.conflict - 1 end "
          + "where jv.job_old_version = {1} and jv.job_id <> {0}";
      ManipulatePreviousVersionOfObjects(SelectSQLTemplate, UpdateSQLTemplate);
    }

    /// <summary>
    /// Shared driver for both relink directions; it returns at once when the topic has no feature
    /// classes. The select covers every version of the job, so rows whose class is not one of this
    /// topic's classes are skipped; the class ID set is built only once a first row exists. Each
    /// remaining row runs its own update, with values formatted into the SQL text, on the job
    /// connection while the reader is still open.
    /// </summary>
    private void ManipulatePreviousVersionOfObjects(string selectSQLTemplate, string updateSQLTemplate)
    {
      if (jobTopic.FeatureClasses.Length == 0)
      {
        return;
      }
      TBConnection conn = jobTopic.Connection;
      string sql = String.Format(selectSQLTemplate, jobTopic.JobID);
      using (Provider.Command command = new Provider.Command(sql, conn.Jobs.JobConnection))
      {
        using (Provider.DataReader reader = command.ExecuteReader())
        {
          if (reader.Read())
          {
            int nameVersion = reader.GetOrdinal("job_version");
            int nameOldVersion = reader.GetOrdinal("job_old_version");
            int nameClassID = reader.GetOrdinal("f_class_id");
            Collections.Generic.HashSet<long> classIDs = new Collections.Generic.HashSet<long>(Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            foreach (FeatureClass featCls in jobTopic.FeatureClasses)
            {
              classIDs.Put(featCls.ID);
            }
            do
            {
              long classID = reader.GetInt64(nameClassID);

              // if the table has been modified -> restore job_old_version
              if (classIDs.Contains(classID))
              {
                long version = reader.GetInt64(nameVersion);
                long oldVersion = reader.GetInt64(nameOldVersion);

                // generate and exec update sql
                var updateSQL = String.Format(updateSQLTemplate, jobTopic.JobID, version, oldVersion);
                using (Provider.Command updateCommand = new Provider.Command(updateSQL, conn.Jobs.JobConnection))
                {
                  updateCommand.CommandTimeout = 0;
                  updateCommand.ExecuteNonQuery();
                }
              }
            }
            while (reader.Read());
          }
        }
      }
    }

    /// <summary>
    /// For each of the topic's classes that appears, matched by ID, among the keys of the job's
    /// modified-fid cache, it sets state to the new job state ID on this job's tb_job_version rows
    /// that have a row in that class's table. When the new job state is final, it also releases
    /// this job's ufid locks in every topic class, whether or not the class had modifications.
    /// </summary>
    private void SetNewFeatureState(JobTopicState newState)
    {
      const string UPDATE_SQL_TEMPLATE =
        "update tb_job_version jv set state = {2} where job_id = {0} and exists ( "
        + "  select 1 "
        + "  from {1} fc "
        + "  where fc.job_version = jv.job_version)";
      const string UNLOCK_FEATURECLASS_UFIDS =
        "update tb_ufid set locked = null where locked = :jobId and f_class_id = :fcId";

      TBConnection conn = jobTopic.Connection;

      ITbDictionary<FeatureClass, System.Collections.Generic.ICollection<long>> modifiedFids = 
        jobTopic.Job.GetModifiedFidsCache(false);

      foreach (FeatureClass fClass in jobTopic.FeatureClasses)
      {
        if (System.Linq.Enumerable.Any(((IDictionary<FeatureClass, System.Collections.Generic.ICollection<long>>)modifiedFids).Keys, item => item.ID == fClass.ID))
        {
          string sql = String.Format(UPDATE_SQL_TEMPLATE, jobTopic.JobID, fClass.Name, newState.JobStateID);
          using (Provider.Command command = new Provider.Command(sql, conn.Jobs.JobConnection))
          {
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();
          }
        }

        // Looked up on every pass of the loop, though the state ID and so the result are the same
        // each time.
        JobState newRefJobState = conn.JobStates[newState.JobStateID];
        if (newRefJobState.FinalState)
        {
          // Unlock all feature ids locked by this job for this featureClass.
          string sql = UNLOCK_FEATURECLASS_UFIDS;
          using (Provider.Command command = new Provider.Command(sql, conn.Jobs.JobConnection))
          {
            command.Parameters.Add(
              new Provider.DataParameter(FILTER_PARAMETER_NAME,
              Provider.DbDataType.Int64, jobTopic.JobID,
              ParameterDirection.Input));
            command.Parameters.Add(
              new Provider.DataParameter("fcId",
              Provider.DbDataType.Int64, fClass.ID,
              ParameterDirection.Input));
            command.ExecuteNonQuery();
          }
        }
      }
    }



    /// <summary>
    /// Deletes the topic's feature rows and their tb_job_version rows, with trigger processing
    /// switched off and restored in finally only if it was on; a null set excludes nothing. For
    /// each included class it reads the job_version values of the class rows that belong to this
    /// job, checks privileges, releases the job's locks in that class, and deletes the rows in
    /// batches. Afterwards tb_job_version rows with the collected values are deleted in batches, so
    /// version rows of excluded classes stay.
    /// </summary>
    private void DeleteFeaturesOfJobTopic(Collections.Generic.HashSet<long> fcIdsToExclude)
    {
      const string SELECT_IDS_TEMPLATE
        = @"SELECT fc.job_version
          FROM {0} fc
          WHERE fc.job_version IN
          (SELECT jv.job_version FROM tb_job_version jv WHERE jv.job_id = {1})";

      const string DELETE_FEATURECLASS_TEMPLATE
        = @"delete {0} where {1}";

      const string DELETE_VERSION_TEMPLATE
        = @"delete tb_job_version where {0}";

      const string UNLOCK_FEATURECLASS_UFIDS
        = @"update tb_ufid set locked = null where locked = :jobId and f_class_id = :fcId";

      TBConnection connection = jobTopic.Connection;
      Provider.Connection jobConnection = connection.Jobs.JobConnection;
      Provider.ConnectionIdentifier sysConnectionIdentifier = connection.TBSysConnection.Identifier;
      bool isProcessingFisWithTriggers = JobSupport.IsTriggerProcessingOn(jobConnection, sysConnectionIdentifier);
      try
      {
        // Bypass triggers that produce other jobs than the rollback job.
        JobSupport.TriggerProcessingOff(jobConnection, sysConnectionIdentifier);

        // All fids that ever have been in a jobtopic job version are 
        // deleted from the tb_ufid table.
        List<long> fids = new List<long>();

        string sql = String.Empty;

        foreach (FeatureClass fc in jobTopic.FeatureClasses)
        {
          // The perimeter feature class will be deleted when a 
          // "normal" featClass is deleted.
          if (fcIdsToExclude == null || !fcIdsToExclude.Contains(fc.ID))
          {
            List<long> fidsForFc = new List<long>();
            sql = String.Format(SELECT_IDS_TEMPLATE, fc.Name, jobTopic.JobID);
            using (Provider.Command command = new Provider.Command(sql, jobConnection))
            {
              using (Provider.DataReader dataReader = command.ExecuteReader())
              {
                while (dataReader.Read())
                {
                  long fid = dataReader.GetInt64(0);
                  fidsForFc.Add(fid);
                  fids.Add(fid);
                }
              }
            }

            var privileges = new[] { Provider.PrivilegeType.Select, Provider.PrivilegeType.Delete };
            // A class with no rows to delete skips the privilege check, so missing rights on it do
            // not stop the rollback.
            if (fidsForFc.Count > 0 && !fc.IsDatabaseOperationAllowed(privileges))
            {
              throw new FeatureClassInsufficientPrivilegesException(fc, privileges);
            }

            // Unlock all feature ids locked by this job for this featureClass.
            sql = UNLOCK_FEATURECLASS_UFIDS;
            using (Provider.Command command = new Provider.Command(sql, jobConnection))
            {
              command.Parameters.Add(
                new Provider.DataParameter(FILTER_PARAMETER_NAME,
                Provider.DbDataType.Int64, jobTopic.JobID,
                ParameterDirection.Input));
              command.Parameters.Add(
                new Provider.DataParameter("fcId",
                Provider.DbDataType.Int64, fc.ID,
                ParameterDirection.Input));
              command.ExecuteNonQuery();
            }

            // Each pair holds condition text in Key and its parameters in Value, so a long value
            // list is deleted over several statements.
            foreach (var kv in
              connection.BuildMultipleInConditionsEnumerable(fidsForFc, fc.Attributes["JOB_VERSION"]))
            {
              sql = String.Format(DELETE_FEATURECLASS_TEMPLATE, fc.Name, kv.Key);
              using (Provider.Command command = new Provider.Command(sql, jobConnection))
              {
                command.Parameters.AddRange(kv.Value);
                command.ExecuteNonQuery();
              }
            }

            // Release memory.
            fidsForFc.Clear();
          }
        }

        // Version rows are deleted only after every class table, because the class selects above
        // find their rows through tb_job_version.
        var sqlBuilder = DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);
        foreach (var kv in
          sqlBuilder.BuildMultipleInConditionsEnumerable("JOB_VERSION",
              Provider.DbDataType.Int64,
              fids,
              "id",
              connection.GetSchemaInfo().GetLazyAttribute("TB_JOB_VERSION", "JOB_VERSION")))
        {
          sql = String.Format(DELETE_VERSION_TEMPLATE, kv.Key);
          using (Provider.Command command = new Provider.Command(sql, jobConnection))
          {
            command.Parameters.AddRange(kv.Value);
            command.ExecuteNonQuery();
          }
        }

        //Release memory

        fids.Clear();
      }
      finally
      {
        if (isProcessingFisWithTriggers)
        {
          JobSupport.TriggerProcessingOn(jobConnection, sysConnectionIdentifier);
        }
      }
    }

    /// <summary>
    /// Does nothing unless the new job state is final. For each topic class it writes
    /// newState.DateUpdated into this job's tb_job_version rows that are in the new state and have
    /// a row in the class table: EXPIRATION_DATE where job_operation_id is 3 and the column is
    /// still empty, and OPERATION_DATE where job_operation_id is 1 or 2, overwriting any earlier
    /// value.
    /// </summary>
    private void SetFinalDateOfFeatures(JobTopicState newState)
    {
      // get db connection
      TBConnection conn = jobTopic.Connection;

      JobState newRefJobState = conn.JobStates[newState.JobStateID];
      if (!newRefJobState.FinalState)
      {
        return;
      }

      foreach (FeatureClass fClass in jobTopic.FeatureClasses)
      {
        //Set expiration date only for features deleted.
        string sql = String.Format(
        "update tb_job_version jv set " +
        "jv.{0} = :currdate where "
        + "jv.job_id = :job and jv. state = :state and exists ( "
        + "  select 1 "
        + "  from {1} fc "
        + "  where fc.job_version = jv.job_version) and jv.job_operation_id = 3 and jv.{0} is null",
        "EXPIRATION_DATE",
        fClass.Name);

        using (Provider.Command command = new Provider.Command(sql, conn.Jobs.JobConnection))
        {
          command.Parameters.Add(new Provider.DataParameter("currdate", Provider.DbDataType.DateTime, newState.DateUpdated, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("job", Provider.DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("state", Provider.DbDataType.Int64, newState.JobStateID, ParameterDirection.Input));
          command.ExecuteNonQuery();
        }

        sql = String.Format(
        "update tb_job_version jv set " +
        "jv.{0} = :currdate where "
        + "jv.job_id = :job and jv. state = :state and exists ( "
        + "  select 1 "
        + "  from {1} fc "
        + "  where fc.job_version = jv.job_version) and jv.job_operation_id in (1,2) ",
        "OPERATION_DATE",
        fClass.Name);

        using (Provider.Command command = new Provider.Command(sql, conn.Jobs.JobConnection))
        {
          command.Parameters.Add(new Provider.DataParameter("currdate", Provider.DbDataType.DateTime, newState.DateUpdated, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("job", Provider.DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
          command.Parameters.Add(new Provider.DataParameter("state", Provider.DbDataType.Int64, newState.JobStateID, ParameterDirection.Input));
          command.ExecuteNonQuery();
        }
      }
    }

    public override bool WorkDisconnected
    {
      get
      {
        // True when the topic is not held by a collection, or when the job of its JobTopicList is
        // not held by one.
        return jobTopic.Collection == null || ((JobTopicList) jobTopic.Collection).Job.Collection == null;
      }
    }

    protected override Table Table
    {
      get
      {
        // Rows are read from the JobTopicStateTable exposed by the topic connection's Jobs object.
        return jobTopic.Connection.Jobs.JobTopicStateTable;
      }
    }

    protected override bool LoadMultipleListsAtOnce
    {
      get
      {
        // Returns true; GetFilterCondition and GetMultipleInstances below describe the rows and
        // the target lists for a load covering several topics.
        return true;
      }
    }

    /// <summary>
    /// Builds JOB_TOPIC_ID IN (...) over the IDs of every topic in the same JobTopicList, so one
    /// query reads the states of all sibling topics; the BTreeSet drops duplicate IDs. It requires
    /// jobTopic.Collection to be a JobTopicList.
    /// </summary>
    protected override Data.DAL.Queries.Condition GetFilterCondition(Data.DAL.Queries.QTable table, Data.DAL.Queries.QTable[] joinTables)
    {
      Data.DAL.Queries.QField jobTopicId = new Data.DAL.Queries.QField(table, "JOB_TOPIC_ID");
      BTreeSet<long> jobTopicIds = new BTreeSet<long>(Collections.Generic.Comparers.Int64Comparer.Instance);
      JobTopicList jobTopicList = (JobTopicList) jobTopic.Collection;
      foreach (JobTopic listJobTopic in jobTopicList)
      {
        jobTopicIds.Put(listJobTopic.ID);
      }
      return jobTopicId.In(jobTopicIds);
    }

    /// <summary>
    /// Pairs each key value with the list that should receive rows carrying it: this list is added
    /// under its own topic ID first, then every topic in the JobTopicList is put with its States
    /// list. keyName tells which column holds the key.
    /// </summary>
    protected override System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<object, MetaData.MetaDataList<JobTopicState>>> GetMultipleInstances(out string keyName)
    {
      keyName = "JOB_TOPIC_ID";
      HashMap<object, MetaData.MetaDataList<JobTopicState>> multipleInstances = new HashMap<object, MetaData.MetaDataList<JobTopicState>>();
      multipleInstances.Add(jobTopic.ID, this);
      JobTopicList jobTopicList = (JobTopicList) jobTopic.Collection;
      foreach (JobTopic listJobTopic in jobTopicList)
      {
        multipleInstances.Put(listJobTopic.ID, listJobTopic.States);
      }
      return multipleInstances;
    }

    /// <summary>
    /// Ignores the entry and returns the next ID GetNextID gives for TB_JOB_TOPIC_STATE_S, so every
    /// call takes a new value.
    /// </summary>
    protected override object GetPrimaryKeyValue(JobTopicState entry)
    {
      return jobTopic.Connection.GetNextID("TB_JOB_TOPIC_STATE_S");
    }
  }
}
