/*
 * Keeps the job list stored in TB_JOB and runs job work on two database sessions: the main
 * connection and a second connection that is set to the maintenance job. Entries are loaded,
 * inserted, updated and deleted through the MetaDataList base class. Each change is wrapped in
 * cancellable connection events, and loading fills in the computed IS_NOT_IN_FINAL_STATE value.
 * BeginJobTransaction, CommitJobTransaction and RollbackJobTransaction keep one transaction open
 * on each connection as a pair, and the private fields transaction and jobTransaction hold that
 * pair. PurgeJobs opens this pair when none is open, locks tables and turns trigger processing
 * off, then calls PurgeJob on each job in repeated passes. After that it deletes the purged jobs'
 * metadata and commits. The job connection and the DBTable handles are created lazily, and
 * Interlocked.CompareExchange makes sure only one instance is ever published.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

using JetBrains.Annotations;

using AM = Autodesk.Map.IM;
#pragma warning disable 1591

namespace Autodesk.Map.IM.Data.Jobs3
{
  /// <summary>
  /// Lookups go through TryGetWithIndex on the ID, NAME and IS_NOT_IN_FINAL_STATE indexes. Dispose
  /// releases only the lazily opened job connection and leaves the TBConnection passed to the
  /// constructor open.
  /// </summary>
  public sealed class Jobs : MetaDataList<Job>, IDisposable
  {
    /// <summary>
    /// Holds the same table name as JOB_PERIMETER_TABLE_NAME, exposed publicly.
    /// </summary>
    public const string cTBJobPerimeterTblName = "TB_JOB_PERIMETER";

    /// <summary>
    /// When the connection reports this ID, Selected returns MaintenanceJob. JobConnection sets its
    /// own session to this ID right after opening.
    /// </summary>
    internal const long MAINTENANCE_JOB_ID = -1L;
    
    public const string JOB_VERSION_TABLE_NAME = "TB_JOB_VERSION";
    internal const string JOB_DICTIONARY_TABLE_NAME = "TB_JOB_DICTIONARY";
    internal const string JOB_FCLASS_TABLE_NAME = "TB_JOB_FCLASS";
    internal const string JOB_PERIMETER_TABLE_NAME = "TB_JOB_PERIMETER";
    internal const string JOB_PERIMETER_TYPE_TABLE_NAME = "TB_JOB_PERIMETER_TYPE";
    internal const string JOB_TEMPLATE_TABLE_NAME = "TB_JOB_TEMPLATE";
    internal const string JOB_TEMPLATE_DEF_TABLE_NAME = "TB_JOB_TEMPLATE_DEF";
    internal const string JOB_TABLE_NAME = "TB_JOB";
    internal const string JOB_TOPIC_TABLE_NAME = "TB_JOB_TOPIC";
    internal const string JOB_TOPIC_STATE_TABLE_NAME = "TB_JOB_TOPIC_STATE";
    internal const string JOB_STATE_TABLE_NAME = "TB_JOB_STATE";
    internal const string JOB_STATE_TRANSITION_TABLE_NAME = "TB_JOB_STATE_TRANSITION";
    internal const string JOB_TEMPLATE_UG_RESTR_TABLE_NAME = "TB_JOB_TEMPLATE_UG_RESTR";
    internal const string JOB_SWITCH_TABLE_NAME = "TB_JOB_SWITCH";
    internal const string TB_PERIMETER_TABLE_NAME = "TB_PERIMETER";
    internal const string TB_TMP_PERIMETER_TABLE_NAME = "TB_TMP_PERIMETER";

    /// <summary>
    /// Column read from each feature class's attributes in DeleteFeaturesOfJobVersions. The same
    /// name is used for the tb_job_version column in ModifyInsertedOrUpdatedFeatures.
    /// </summary>
    public const string JOB_VERSION_FIELD_NAME = "JOB_VERSION";
    internal const string JOB3_PACKAGE_NAME = "JOB3";

    /// <summary>
    /// The nine sequence names are checked for Select privilege in
    /// HasSufficientPrivilegesToBeExecuted. TB_JOB_S also supplies new job IDs in
    /// GetPrimaryKeyValue.
    /// </summary>
    internal const string TB_JOB_DICTIONARY_SEQUENCE_NAME = "TB_JOB_DICTIONARY_S";
    internal const string TB_JOB_FCLASS_SEQUENCE_NAME = "TB_JOB_FCLASS_S";
    internal const string TB_JOB_PERIMETER_SEQUENCE_NAME = "TB_JOB_PERIMETER_S";
    internal const string TB_JOB_SEQUENCE_NAME = "TB_JOB_S";
    internal const string TB_JOB_TEMPLATE_DEF_SEQUENCE_NAME = "TB_JOB_TEMPLATE_DEF_S";
    internal const string TB_JOB_TEMPLATE_SEQUENCE_NAME = "TB_JOB_TEMPLATE_S";
    internal const string TB_JOB_TOPIC_SEQUENCE_NAME = "TB_JOB_TOPIC_S";
    internal const string TB_JOB_TOPIC_STATE_SEQUENCE_NAME = "TB_JOB_TOPIC_STATE_S";
    internal const string TB_JOB_VERSION_SEQUENCE_NAME = "TB_JOB_VERSION_S";

    public const string JOB_SETTINGS_THEMA_NAME = "TOPOBASE.JOBS.OPTIONS";
    public const string JOB_LOCKING_KEY_NAME = "JOB_LOCKING_ENABLED";
    public const string JOB_CLEAR_LIVE_HISTORY_KEY_NAME = "JOB_CLEAR_LIVE_HISTORY";

    /// <summary>
    /// Opened on first use by JobConnection, disposed and cleared by Dispose, and used by all purge
    /// SQL and by the job half of the transaction pair.
    /// </summary>
    private Connection jobConnection;
    private Job maintenanceJob;
    /// <summary>
    /// Cache for ShowDeletedRows. Null means the value is read again from the database on the next
    /// get; the setter and Reset both set it to null.
    /// </summary>
    private bool? showDeletedJobs;
    /// <summary>
    /// Set only through SetCachedJobId and cleared by Reset. While it is null, every read of
    /// Selected asks JobSupport.GetJobID.
    /// </summary>
    private long? cachedJobId;
    /// <summary>
    /// Transaction on the main connection. IsJobTransactionOpen looks only at this field.
    /// </summary>
    private Transaction transaction;
    /// <summary>
    /// Transaction on JobConnection. It is begun after transaction and always cleared together with
    /// it.
    /// </summary>
    private Transaction jobTransaction;

    private readonly TBConnection connection;
    private DBTable jobTable;
    private DBTable jobDictionaryTable;
    private DBTable jobFClassTable;
    private DBTable jobPerimeterTable;
    private DBTable jobPerimeterTypeTable;
    private DBTable jobStateTable;
    private DBTable jobStateTransitionTable;
    private DBTable jobTemplateTable;
    private DBTable jobTemplateDefTable;
    private DBTable jobTopicTable;
    private DBTable jobTopicStateTable;
    private DBTable jobVersionTable;

    /// <summary>
    /// The base factory builds empty Job objects bound to the same connection. The four handlers
    /// serve the base Add/Remove path; the Insert, Update and Delete overrides raise the same
    /// connection events themselves.
    /// </summary>
    public Jobs(TBConnection connection)
      : base(() => new Job(connection))
    {
      this.connection = connection;
      BeforeAdd += Jobs_BeforeAdd;
      AfterAdd += Jobs_AfterAdd;
      BeforeRemove += Jobs_BeforeRemove;
      AfterRemove += Jobs_AfterRemove;
    }

    public TBConnection Connection => connection;

    public Connection JobConnection
    {
      get
      {
        // Reads the field once into a local so the null test and the returned value see the same
        // instance even if another thread publishes one meanwhile.
        Connection jc = jobConnection;

        if (jc == null)
        {
          // Stays true until the new connection is open, set to the maintenance job and stored or
          // replaced, so the finally block disposes it if any of those steps throws.
          bool disposed = true;
          try
          {
            // Opens a separate session on the same identifier, so statements and transactions on
            // it are independent of the main connection.
            jc = new Connection(connection.Identifier, false);
            jc.Open();
            // A session that cannot be set to job -1 is rejected with an exception that carries
            // the maintenance job.
            if (!JobSupport.SetJobID(jc, MAINTENANCE_JOB_ID))
              throw new JobCannotBeSelectedException(MaintenanceJob);

            // Publishes jc only if no other thread has stored a connection first. The thread that
            // loses closes its own connection and returns the stored one, so all callers share one
            // job connection.
            Connection storedConnection = Interlocked.CompareExchange(ref jobConnection, jc, null);
            if (storedConnection != null)
            {
              jc.Close();
              jc.Dispose();
              jc = storedConnection;
            }
            disposed = false;
          }
          finally
          {
            if (disposed && (jc != null))
              jc.Dispose();
          }
        }
        return jc;
      }
    }

    public Job Selected
    {
      get
      {
        // A cached ID wins. Otherwise the database is asked on every call, because the value read
        // here is not stored back into cachedJobId.
        long? jobId = cachedJobId;
        if (!jobId.HasValue)
          jobId = JobSupport.GetJobID(connection);

        if (jobId.Value == MAINTENANCE_JOB_ID)
          return MaintenanceJob;

        // Can return null when the reported ID is neither -1 nor present in the list, because
        // this[long] returns null for unknown IDs.
        Job job = this[jobId.Value];
        return job;

      }
      set
      {
        SetSelectedJob(value);
      }
    }

    /// <summary>
    /// Lets other code record the selected ID without a database round trip. Reset clears it again.
    /// </summary>
    internal void SetCachedJobId(long id)
    {
      cachedJobId = id;
    }

    /// <summary>
    /// The reason text from CanBeSelected is discarded, and the cancel flag of the Selecting event
    /// is respected.
    /// </summary>
    public bool SetSelectedJob(Job job)
    {
      String message;
      return SetSelectedJob(job, false, out message);
    }

    public bool SetSelectedJob(Job job, out String message)
    {
      return SetSelectedJob(job, false, out message);
    }

    internal bool SetSelectedJob(Job job, bool ignoreCancelEventArgument)
    {
      String message;
      return SetSelectedJob(job, ignoreCancelEventArgument, out message);
    }

    /// <summary>
    /// Checks run in order. A null job throws. A templated job the user may not select throws.
    /// CanBeSelected returning false returns false with its message. A cancelled Selecting event
    /// returns false unless ignoreCancelEventArgument is set. Only then is the job ID written to
    /// the main connection.
    /// </summary>
    internal bool SetSelectedJob(Job job, bool ignoreCancelEventArgument, out String message)
    {
      if (job == null)
        throw new ArgumentNullException("job");

      message = String.Empty;
      // The user permission check applies only to jobs that have a template. Jobs without one go
      // straight to CanBeSelected.
      if ((job.JobTemplate != null) && !job.CanBeSelectedByCurrentUser)
        throw new JobOperationNotAllowedByCurrentUserException(job.Name, connection.TBSysConnection.SelectedUser, job.JobTemplate.Name);

      if (!job.CanBeSelected(out message))
        return false;

      JobCancelEventArgs eventData = new JobCancelEventArgs(job);
      connection.OnJobSelecting(eventData);

      // HistoricalView's setter and DeleteFromDatabase pass true so that switching to job 1 cannot
      // be vetoed. Subscribers still receive the Selecting event but their Cancel flag has no
      // effect.
      if (!ignoreCancelEventArgument && eventData.Cancel)
      {
        connection.OnJobSelectingCanceled(new JobEventArgs(job));
        return false;
      }

      try
      {
        if (JobSupport.SetJobID(connection, job.ID))
        {
          // The job is locked and the Selected event fires only after the database accepted the
          // new ID. Exceptions from SetJobID other than NoSuchJobFoundException propagate without
          // any cancel event.
          job.Lock();
          connection.OnJobSelected(new JobEventArgs(job));
          return true;
        }
      }
      catch (NoSuchJobFoundException)
      {
        connection.OnJobSelectingCanceled(new JobEventArgs(job));
      }

      connection.OnJobSelectingCanceled(new JobEventArgs(job));
      return false;
    }

    /// <summary>
    /// The getter reads the setting once and caches it. The setter writes straight to the database
    /// and drops the cache, so the next read returns the value as stored rather than the value
    /// passed in.
    /// </summary>
    public bool ShowDeletedRows
    {
      get
      {
        if (!showDeletedJobs.HasValue)
          showDeletedJobs = JobSupport.GetShowDeleted(connection);

        return showDeletedJobs.Value;
      }
      set
      {
        JobSupport.SetShowDeleted(connection, value);
        showDeletedJobs = null;
      }
    }

    /// <summary>
    /// Looks up by the ID index, so it reports whether a job with that ID is in this list, not
    /// whether a particular instance is.
    /// </summary>
    public bool Contains(long ID)
    {
      Job job;
      return TryGetWithIndex("ID", ID, out job);
    }

    /// <summary>
    /// Built directly with ID -1 and never added to the list, so this[-1L] does not return it.
    /// CompareExchange makes every caller share the first instance that was published.
    /// </summary>
    public Job MaintenanceJob
    {
      get
      {
        Job job = maintenanceJob;
        if (job == null)
        {
          job = new Job(connection, MAINTENANCE_JOB_ID);

          Job j2 = Interlocked.CompareExchange(ref maintenanceJob, job, null);
          if (j2 != null)
            job = j2;
        }
        return job;
      }
    }

    /// <summary>
    /// Copies the connection's current transitions into a new array on every call.
    /// </summary>
    [Obsolete("Use TBConnection.JobStateTransitionList")]
    public JobStateTransition[] JobStateTransitions
    {
      get
      {
        return connection.JobStateTransitions.ToArray();
      }
    }

    /// <summary>
    /// Positional access through the base class, independent of job ID.
    /// </summary>
    public Job this[int index]
    {
      [DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }

    /// <summary>
    /// Returns null instead of throwing when no job has that ID.
    /// </summary>
    public Job this[long jobID]
    {
      get
      {
        Job job;
        if (TryGetWithIndex("ID", jobID, out job))
          return job;

        return null;
      }
    }

    /// <summary>
    /// Returns null when the NAME index has no entry for the given text.
    /// </summary>
    public Job this[String jobName]
    {
      get
      {
        Job job;
        if (TryGetWithIndex("NAME", jobName, out job))
          return job;

        return null;
      }
    }

    /// <summary>
    /// Returns jobs that are not in a final state and that have at least one topic containing the
    /// feature class. The scan enumerates every job and its topics, and the result is an empty
    /// array when nothing matches.
    /// </summary>
    public Job[] this[FeatureClass featureClass]
    {
      get
      {
        if (featureClass == null)
          throw new ArgumentNullException("featureClass");

        List<Job> retVal = new List<Job>();

        foreach (Job job in this)
        {
          if (job.IsInFinalState)
            continue;

          // Set once a topic matches. The break then skips the job's remaining topics, so a job is
          // added at most once.
          bool jobDecoded = false;
          foreach (JobTopic jobTopic in job.JobTopics)
          {
            if (jobTopic.ContainsFeatureClass(featureClass))
            {
              jobDecoded = true;
              break;
            }
          }

          if (jobDecoded)
            retVal.Add(job);
        }

        return retVal.ToArray();
      }
    }

    /// <summary>
    /// Three checks in order: Select, Insert, Update and Delete on 15 tables, then Execute on the
    /// JOB3 package, then Select on the nine sequences. The first failure returns false with its
    /// message. On success, message holds whatever the last table check wrote.
    /// </summary>
    public bool HasSufficientPrivilegesToBeExecuted(out String message)
    {
      message = null;
      // -S- checking table privileges
      PrivilegeType[] tablePrivilegeTypes = {PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete};

      // The last three tables have no cached property, so new DBTable handles are built on each
      // call.
      DBTable[] tables = new DBTable[] { JobTable, JobTopicTable, JobTopicStateTable, JobFClassTable, JobPerimeterTable,
                                         JobPerimeterTypeTable, JobStateTable, JobStateTransitionTable, JobDictionaryTable,
                                         JobTemplateTable, JobTemplateDefTable, JobVersionTable, 
                                         new DBTable(connection, TB_TMP_PERIMETER_TABLE_NAME),
                                         new DBTable(connection, JOB_SWITCH_TABLE_NAME),
                                         new DBTable(connection, JOB_TEMPLATE_UG_RESTR_TABLE_NAME)};
      foreach (DBTable table in tables)
      {
        if (!table.IsDatabaseOperationAllowed(tablePrivilegeTypes, out message))
          return false;
      }

      // -S- checking package privilege
      /* Check execute privilege on package*/
      if (!Provider.Privileges.HasPrivileges(Connection.Privileges[JOB3_PACKAGE_NAME], new PrivilegeType[] { PrivilegeType.Execute }))
      {
        message = String.Format(Resources.Msg_PackageInsufficientPrivileges, JOB3_PACKAGE_NAME);
        return false;
      }
      // -E- checking package privilege

      // -S- checking sequence privilege
      String[] sequenceNames = {TB_JOB_DICTIONARY_SEQUENCE_NAME, TB_JOB_FCLASS_SEQUENCE_NAME, TB_JOB_PERIMETER_SEQUENCE_NAME,
                                TB_JOB_SEQUENCE_NAME, TB_JOB_TEMPLATE_DEF_SEQUENCE_NAME, TB_JOB_TEMPLATE_SEQUENCE_NAME,
                                TB_JOB_TOPIC_SEQUENCE_NAME, TB_JOB_TOPIC_STATE_SEQUENCE_NAME, TB_JOB_VERSION_SEQUENCE_NAME};
      foreach (String sequenceName in sequenceNames)
      {
        // Only Select is required on sequences, because the code only draws next values from them.
        if (!Provider.Privileges.HasPrivileges(Connection.Privileges[sequenceName], new PrivilegeType[] { PrivilegeType.Select }))
        {
          message = String.Format(Resources.Msg_SequenceInsufficientPrivileges, sequenceName);
          return false;
        }
      }
      // -E- checking sequence privilege

      return true;
    }

    /// <summary>
    /// Add passes through Jobs_BeforeAdd, which throws when a handler cancels. The boolean only
    /// tells whether the item ended up attached to a collection.
    /// </summary>
    [DelegationMethodAttribute]
    public bool AddJob(Job item)
    {
      Add(item);
      return item.Collection != null;
    }

    /// <summary>
    /// Unlike the Update override, a cancelled Updating event returns false here instead of
    /// throwing. Calling base.Update directly keeps the Updating and Updated events from firing
    /// twice.
    /// </summary>
    public bool UpdateJob(Job item)
    {
      JobCancelEventArgs eventData = new JobCancelEventArgs(item);
      connection.OnJobUpdating(eventData);
      if (eventData.Cancel)
      {
        connection.OnJobUpdatingCanceled(new JobEventArgs(item));
        return false;
      }

      base.Update(item);
      connection.OnJobUpdated(new JobEventArgs(item));

      return true;
    }

    /// <summary>
    /// Subscribers receive an empty string as the new point in time.
    /// </summary>
    public void DisableHistoricalView()
    {
      JobSupport.ResetHistoricalView(connection);
      connection.OnJobHistoricalViewChanged("");
    }

    /// <summary>
    /// The stored value is a string in MMddyyyy form: two-digit month, two-digit day, four-digit
    /// year. An empty value, or one that parses to DateTime.MinValue, yields null. Any other format
    /// makes ParseExact throw a FormatException.
    /// </summary>
    public HistoricalView HistoricalView
    {
      get
      {
        HistoricalView historicalView = null;
        String pointInTime = JobSupport.GetHistoricalView(connection);
        if (String.IsNullOrEmpty(pointInTime))
          return historicalView;

        DateTime dt = DateTime.ParseExact(pointInTime, "MMddyyyy", CultureInfo.InvariantCulture);
        if (dt != DateTime.MinValue)
        {
          historicalView = new HistoricalView(dt);
        }

        return historicalView;
      }
      set
      {
        // Setting the view requires job ID 1 to be selected. If another job is selected, it is
        // switched with the cancel flag ignored before the point in time is stored.
        if (value == null)
          throw new JobHirachicalViewNoDataFoundForPointInTimeException();

        if (Selected.ID != this[1L].ID)
          SetSelectedJob(this[1L], true);

        JobSupport.SetHistoricalView(connection, value.PointInTime);
        // Subscribers get the date in the same MMddyyyy text form that the getter parses.
        connection.OnJobHistoricalViewChanged(value.PointInTime.ToString("MMddyyyy"));
      }
    }

    /// <summary>
    /// Returns null both when no lease exists and when the leased ID is not in this list.
    /// </summary>
    [CanBeNull]
    public Job GetLeasedJob()
    {
      var leasedJobId = JobSupport.GetLeasedJobId(connection);
      if (leasedJobId != null)
        return this[leasedJobId.Value];

      return null;
    }

    public bool ReleaseJob()
    {
      return JobSupport.ReleaseJob(connection);
    }

    /// <summary>
    /// Returns a new list of jobs whose IS_NOT_IN_FINAL_STATE value is true, sorted by name with a
    /// case-insensitive invariant-culture comparison. An empty array is returned when the index
    /// lookup finds nothing.
    /// </summary>
    public ICollection<Job> GetJobsNotInFinalState()
    {
      ICollection<Job> jobs;
      if (TryGetWithIndex("IS_NOT_IN_FINAL_STATE", true, out jobs))
      {
        var tmpJobs = new List<Job>(jobs);
        tmpJobs.Sort((x, y) => System.StringComparer.InvariantCultureIgnoreCase.Compare(x.Name, y.Name));
        return tmpJobs;
      }
      else
        return new Job[0];
    }

    /// <summary>
    /// Deletes perimeter rows whose feature class is not a perimeter class in the job dictionary.
    /// The statement runs on the main connection, so it joins any transaction open there. Under
    /// standard SQL, a NULL in the subquery makes NOT IN match no row.
    /// </summary>
    public void RemoveOldPerimeters()
    {
      string sqlClause = "DELETE tb_job_perimeter WHERE f_class_id NOT IN (SELECT perimeter_f_class_id FROM tb_job_dictionary)";
     
      using (Command cmd = new Command(sqlClause, connection))
      {
        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Delegates to the DAL jobs object that the provider factory creates for this connection.
    /// </summary>
    public void ReCompileJobPackage()
    {
      Autodesk.Map.IM.Data.DAL.Jobs.IJobs jobsDAL = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(connection).CreateJobs(connection);
      jobsDAL.ReCompileJobPackage();
    }

    /// <summary>
    /// First searches only jobs and topics that are already loaded, so nothing is fetched. If that
    /// fails, the owning JOB_ID is read from the database and that job's full topic collection is
    /// enumerated. Returns null when the topic row is absent or its job is not in this list.
    /// </summary>
    public JobTopic FindJobTopic(long jobTopicId)
    {
      // first search in the loaded topics
      foreach (Job job in GetLoadedEntries())
      {
        foreach (JobTopic topic in job.JobTopics.GetLoadedEntries())
        {
          if (topic.ID == jobTopicId)
            return topic;
        }
      }

      // if nothing found, maybe not all topics are loaded... so search in the db.
      String sqlClause = "select JOB_ID from TB_JOB_TOPIC where ID=:jobTopicId";
      using (Command cmd = new Command(sqlClause, connection))
      {
        cmd.Parameters.Add(new DataParameter("jobTopicId", DbDataType.Int64, jobTopicId, ParameterDirection.Input));
        using (DataReader reader = cmd.ExecuteReader())
        {
          while (reader.Read())
          {
            long jobId = reader.GetInt64(0);
            // use foreach version because the topic must be loaded, if the job is loaded
            Job job = this[jobId];
            if (job != null)
            {
              foreach (JobTopic topic in job.JobTopics)
              {
                if (topic.ID == jobTopicId)
                  return topic;
              }
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Both transaction fields must be null, otherwise JobTransactionAlreadyOpen is thrown. The
    /// main transaction starts first. If starting the job transaction fails, including a failure
    /// while JobConnection opens lazily, the main one is rolled back, any rollback error is
    /// swallowed, and the original exception is rethrown.
    /// </summary>
    internal void BeginJobTransaction()
    {
      if (jobTransaction != null || transaction != null)
        throw new JobTransactionAlreadyOpen();

      transaction = connection.BeginTransaction();
      try
      {
        jobTransaction = JobConnection.BeginTransaction();
      }
      catch
      {
        try
        {
          transaction.Rollback();
        }
        catch
        {
        }
        finally
        {
          transaction = null;
        }
        throw;
      }
    }

    /// <summary>
    /// Commits the job connection first, then the main connection. If either commit throws, only
    /// the main transaction is rolled back, with rollback errors swallowed, and the commit
    /// exception is rethrown. Both fields are always cleared, so a new pair can be begun
    /// afterwards.
    /// </summary>
    internal void CommitJobTransaction()
    {
      try
      {
        if (jobTransaction != null)
        {
          jobTransaction.Commit();
        }

        if (transaction != null)
        {
          transaction.Commit();
        }
      }
      catch
      {
        try
        {
          if (transaction != null)
          {
            transaction.Rollback();
          }
        }
        catch
        {
        }
        throw;
      }
      finally
      {
        jobTransaction = null;
        transaction = null;
      }
    }

    /// <summary>
    /// Rolls back the job connection, then the main connection. After that the cached jobs and job
    /// states are rebuilt, with the MetaTables events firing around the reset. With throwExceptions
    /// false, any failure is logged as a warning instead of being thrown, so callers can rethrow
    /// their own original exception.
    /// </summary>
    internal void RollbackJobTransaction(bool throwExceptions = true)
    {
      try
      {
        bool error = false;
        try
        {
          if (jobTransaction != null)
          {
            jobTransaction.Rollback();
          }

          if (transaction != null)
          {
            transaction.Rollback();
          }
        }
        catch
        {
          // Marks that the rollback itself failed. An error from the later cache refresh is then
          // swallowed, so this failure is the one that propagates.
          error = true;
          try
          {
            if (transaction != null)
            {
              transaction.Rollback();
            }
          }
          catch
          {
          }
          throw;
        }
        finally
        {
          // Cleared before the refresh so that code running in the MetaTables event handlers sees
          // no open job transaction.
          jobTransaction = null;
          transaction = null;

          try
          {
            connection.OnMetaTablesLoading(EventArgs.Empty);
            connection.OnMetaTablesCleared(EventArgs.Empty);

            Reset();
            connection.JobStates.Reset();

            connection.OnMetaTablesLoaded(EventArgs.Empty);
          }
          catch
          {
            // A refresh error is rethrown only when both rollbacks succeeded, so it never masks a
            // rollback failure.
            if (!error)
              throw;
          }
        }
      }
      catch (System.Exception exception)
      {
        if (throwExceptions)
          throw;
        log4net.LogManager.GetLogger(typeof(Jobs)).Warn("An exception occurred while rolling back the job transaction.", exception);
      }
    }

    /// <summary>
    /// Only the main transaction is checked. jobTransaction is never set while this field is null,
    /// because BeginJobTransaction assigns it second.
    /// </summary>
    internal bool IsJobTransactionOpen => transaction != null;

    /// <summary>
    /// Each DBTable property below creates its handle on first read and publishes it with
    /// CompareExchange. If two threads race, the losing thread's new handle is discarded and both
    /// return the stored one.
    /// </summary>
    internal DBTable JobTable
    {
      get
      {
        DBTable res = jobTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    [NotNull]
    internal DBTable JobDictionaryTable
    {
      get
      {
        var res = jobDictionaryTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_DICTIONARY_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobDictionaryTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobFClassTable
    {
      get
      {
        DBTable res = jobFClassTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_FCLASS_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobFClassTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobPerimeterTable
    {
      get
      {
        DBTable res = jobPerimeterTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_PERIMETER_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobPerimeterTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobPerimeterTypeTable
    {
      get
      {
        DBTable res = jobPerimeterTypeTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_PERIMETER_TYPE_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobPerimeterTypeTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobStateTable
    {
      get
      {
        DBTable res = jobStateTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_STATE_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobStateTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobStateTransitionTable
    {
      get
      {
        DBTable res = jobStateTransitionTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_STATE_TRANSITION_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobStateTransitionTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobTemplateTable
    {
      get
      {
        DBTable res = jobTemplateTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_TEMPLATE_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobTemplateTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobTemplateDefTable
    {
      get
      {
        DBTable res = jobTemplateDefTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_TEMPLATE_DEF_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobTemplateDefTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobTopicTable
    {
      get
      {
        DBTable res = jobTopicTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_TOPIC_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobTopicTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobTopicStateTable
    {
      get
      {
        DBTable res = jobTopicStateTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_TOPIC_STATE_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobTopicStateTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    internal DBTable JobVersionTable
    {
      get
      {
        DBTable res = jobVersionTable;
        if (res == null)
        {
          res = new DBTable(connection, JOB_VERSION_TABLE_NAME);
          DBTable existing = Interlocked.CompareExchange(ref jobVersionTable, res, null);
          if (existing != null)
            res = existing;
        }
        return res;
      }
    }

    #region job purge infrastructure

    #region PurgeJobInfo event

    /// <summary>
    /// PurgeJobs fires LockingTables once and PurgeJob once per attempt. DBRollback or DBCommit
    /// fire only when PurgeJobs opened the job transaction itself.
    /// </summary>
    public enum JobPurgeTask { LockingTables, PurgeJob , DBCommit, DBRollback}

    /// <summary>
    /// For PurgeJob, data is a PurgedJob, step counts jobs finished so far, and totalSteps is the
    /// number of jobs passed in. The other tasks pass null, 0 and 0.
    /// </summary>
    public delegate void PurgeJobInfoHandler(JobPurgeTask task, object data, int step, int totalSteps);

    public event PurgeJobInfoHandler PurgeJobInfo;

    /// <summary>
    /// Does nothing when no handler is subscribed. Handlers run synchronously inside the purge
    /// transaction.
    /// </summary>
    private void FirePurgeJobInfo(JobPurgeTask task, object data, int step, int totalSteps)
    {
      if ( PurgeJobInfo != null)
        PurgeJobInfo(task, data, step, totalSteps);
    }
    #endregion

    #region Nested type: PurgedJob

    /// <summary>
    /// Captures ID and name before the purge, so the values stay readable after the job row is
    /// deleted. Instances are passed in PurgeJobInfo and collected into PurgeJobs' purgedJobs list.
    /// </summary>
    public struct PurgedJob
    {
      private long _id;
      private String _name;

      internal PurgedJob(Job aJob)
      {
        _id = aJob.ID;
        _name = aJob.Name;
      }

      public long ID
      {
        get { return _id;}
      }

      public String Name
      {
        get { return _name; }
      }
    }

    #endregion

    #region info about the historic jobs

    /// <summary>
    /// Sets deletedMetaDataFound when any job topic has no topic state row at all. Then it unions
    /// the job IDs returned by two queries, each limited to state rows with selected = 1,
    /// job_state_id = 1 and date_updated before the given date. IDs not present in this list are
    /// dropped, and the set compares by ID, so each job appears once.
    /// </summary>
    public ICollection GetHistoricJobsOlderThan(DateTime date, out bool deletedMetaDataFound)
    {
      using (Command cmd = new Command("SELECT 1" +
        "   FROM tb_job_topic jt" +
        "  WHERE NOT EXISTS (SELECT 1" +
        "                      FROM tb_job_topic_state jts" +
        "                     WHERE jt.id = jts.job_topic_id)" +
        "    AND ROWNUM = 1"
        , connection))
      {
        // ExecuteScalar returns null when the query yields no row, and ROWNUM = 1 stops the scan
        // at the first topic found.
        deletedMetaDataFound = (cmd.ExecuteScalar() != null);
      }

      // Ordered and deduplicated by JobIdComparer, so a job returned by both queries is kept once.
      BTreeSet<Job> jobIds = new BTreeSet<Job>(new JobIdComparer());

      // get the IDs of jobs with previous topic state 'selected' and all other previous topic states not 'selected'   
      String neqi = "SELECT DISTINCT jta.job_id" +
        "   FROM tb_job_topic_state a," +
        "        tb_job_topic jta" +
        "  WHERE a.job_topic_id = jta.id" +
        "    AND a.selected = 1" +
        "    AND a.job_state_id = 1" +
        "    AND a.date_updated < :p1" +
        "    AND NOT EXISTS (SELECT 1" +
        "                      FROM tb_job_topic_state b," +
        "                           tb_job_topic jtb" +
        "                     WHERE b.job_topic_id = jtb.id" +
        "                       AND b.selected = 0" +
        "                       AND b.job_state_id = 1" +
        "                       AND jta.job_id = jtb.job_id" +
        "                       AND a.id <> b.id)" +
        "    AND EXISTS (SELECT 1" +
        "                  FROM tb_job_topic_state b," +
        "                       tb_job_topic jtb" +
        "                 WHERE b.job_topic_id = jtb.id" +
        "                   AND b.selected = 1" +
        "                   AND b.job_state_id = 1" +
        "                   AND jta.job_id = jtb.job_id" +
        "                   AND a.id <> b.id" +
        "                   AND b.date_updated < :p1 )" +
        "  ORDER BY jta.job_id ASC";

      // Matches jobs where the qualifying row has no other row of the same job with selected = 0
      // and job_state_id = 1. At least one other selected row with job_state_id = 1 must also be
      // older than the date.
      using (Command cmd = new Command(neqi, connection))
      {
        // The SQL uses :p1 in two places, and a single parameter binds both.
        cmd.Parameters.Add("p1", date);

        using (DataReader reader = cmd.ExecuteReader())
        {
          int job_id = reader.GetOrdinal("job_id");
          while (reader.Read())
          {
            long jobId = reader.GetInt64(job_id);
            Job job = this[jobId];
            if (job != null)
              jobIds.Put(job);
          }
        }
      }

      // get the IDs of jobs that have just one topic state (only 'selected' topic states) and the job state is 'in PSD edit'
      neqi = "SELECT DISTINCT jta.job_id" +
        "   FROM tb_job_topic_state a," +
        "        tb_job_topic jta" +
        "  WHERE a.job_topic_id = jta.id" +
        "    AND a.selected = 1" +
        "    AND a.job_state_id = 1" +
        "    AND a.date_updated < :p1" +
        "    AND NOT EXISTS (SELECT 1" +
        "                      FROM tb_job_topic_state b," +
        "                           tb_job_topic jtb" +
        "                     WHERE b.job_topic_id = jtb.id" +
        "                       AND b.job_state_id = 1" +
        "                       AND jta.job_id = jtb.job_id" +
        "                       AND a.id <> b.id)" +
        "  ORDER BY jta.job_id ASC";

      // Covers jobs whose qualifying row is the job's only row with job_state_id = 1, a case the
      // first query excludes because it requires a second row.
      using (Command cmd = new Command(neqi, connection))
      {
        cmd.Parameters.Add("p1", date);

        using (DataReader reader = cmd.ExecuteReader())
        {
          int job_id = reader.GetOrdinal("job_id");
          while (reader.Read())
          {
            long jobId = reader.GetInt64(job_id);
            Job job = this[jobId];
            if (job != null)
              jobIds.Put(job);
          }
        }
      }
      return new List<Job>(jobIds);
    }

    #endregion

    #region purge jobs, if they are historic
    /// <summary>
    /// Uses NOWAIT locking, so if either table is locked elsewhere, PurgeJobs throws
    /// JobTablesLockedException instead of blocking.
    /// </summary>
    public bool PurgeJobs(ICollection jobs, out ICollection purgedJobs)
    {
      return PurgeJobs(jobs, out purgedJobs, false);
    }

    /// <summary>
    /// Purges each passed job and fills purgedJobs with snapshots of those that were fully removed.
    /// Jobs rejected by CheckJobPurgeConditions are dropped silently. If any job remains only
    /// partially purged after the passes stop making progress, PurgeJobFailedException is thrown.
    /// </summary>
    public bool PurgeJobs(ICollection jobs, out ICollection purgedJobs, bool waitForLockTables)
    {
      List<PurgedJob> result = new List<PurgedJob>();
      // The caller's out collection is the same list that is filled as jobs finish.
      purgedJobs = result;

      // -S- checking arguments
      if (jobs == null)
        throw new ArgumentNullException("jobs");

      // An empty input returns true without opening a transaction or locking tables.
      if (jobs.Count == 0)
        return true;
      // -E- checking arguments


      // preparing a list of jobs from the jobs collection
      List<Job> joblist = new List<Job>(jobs.Count);
      // Each element is cast to Job, so any other element type throws InvalidCastException before
      // any database work starts.
      foreach (Job job in jobs)
        joblist.Add(job);


      // some vars to manage the job connection e.g. dispose TRIGGER_PROCESSING_ON
      bool triggerProcessingWasOn = false;

      // The trigger-processing switch is keyed by the system connection's identifier but issued on
      // the job connection.
      ConnectionIdentifier dbIdent = connection.TBSysConnection.Identifier;
      bool wasNewJobConnection = false;

      try
      {
        // if there is no job transaction open
        if (!IsJobTransactionOpen)
        {
          // When a transaction is already open, the caller owns it. This method then neither
          // commits nor rolls back, and fires neither DBCommit nor DBRollback.
          BeginJobTransaction();
          wasNewJobConnection = true;
        }

        FirePurgeJobInfo(JobPurgeTask.LockingTables, null, 0, 0);

        // try to lock DB tables that are neccessary for the under layying actions
        if (!LockImportantJobTables(JobConnection, waitForLockTables))
          throw new JobTablesLockedException();


        // check old value of trigger processing
        triggerProcessingWasOn = JobSupport.IsTriggerProcessingOn(JobConnection, dbIdent);
        // and now switch it off because not needed
        JobSupport.TriggerProcessingOff(JobConnection, dbIdent);

        #region purge all passed jobs
        // Counts jobs that left the work list, whether purged or rejected, for progress reporting.
        int step = 0;
        int totalSteps = joblist.Count;

        // Jobs are retried in passes until a full pass removes none. For example, with [A, B, C]:
        // A is partial, so nextIndex becomes 1. B is purged, leaving [A, C]. C is partial, so
        // nextIndex becomes 2, and the count changed from 3 to 2, so a new pass starts at 0. If
        // that pass removes nothing, the loop stops.
        int nextIndex = 0;
        int lastJobsCount = joblist.Count;

        // Holds partially purged jobs, compared by ID. A job leaves the set if a later pass purges
        // it fully.
        BTreeSet<Job> remainingJobs = new BTreeSet<Job>(new JobIdComparer());

        while (joblist.Count != 0)
        {
          bool partiallyDeleted;
          // nextIndex only grows past partially purged jobs. Removing a job keeps the index in
          // place, so the next job slides into that slot.
          Job job = joblist[nextIndex];

          var pp = new PurgedJob(job);
          FirePurgeJobInfo(JobPurgeTask.PurgeJob, pp, step, totalSteps);

          // False means the job was rejected before any data was touched. True with
          // partiallyDeleted means some of its version rows had to be kept.
          if (PurgeJob(job, out partiallyDeleted))
          {
            if (!partiallyDeleted)
            {
              remainingJobs.Remove(job);
              result.Add(pp);
              // OnJobDeleted is raised after the job leaves the work list, while the job
              // transaction is still open.
              joblist.RemoveAt(nextIndex);
              step++;

              JobEventArgs e = new JobEventArgs(job,true);
              connection.OnJobDeleted(e);
            }
            else
            {
              remainingJobs.Put(job);
              nextIndex += 1;
            }
          }
          else
          {
            // A rejected job counts as a finished step but is not reported in purgedJobs.
            joblist.RemoveAt(nextIndex);
            step++;
          }

          // A pass ends when nextIndex reaches the end of the list. If the count did not change
          // during the pass, further passes cannot help, so the loop exits.
          if (joblist.Count <= nextIndex)
          {
            if (lastJobsCount == joblist.Count)
              break;

            lastJobsCount = joblist.Count;
            nextIndex = 0;
          }
        }

        // Any job still only partially purged fails the whole call. If this method owns the
        // transaction, that rolls everything back.
        if (remainingJobs.Count > 0)
          throw new PurgeJobFailedException(remainingJobs);
        #endregion

        // Topic, perimeter and job rows are removed only for jobs that were fully purged.
        DeleteJobsMetaData(result);
      }
      catch
      {
        // Rolls back only a transaction this method opened. RollbackJobTransaction(false) logs its
        // own errors, so the original exception is the one rethrown.
        if (wasNewJobConnection)
        {
          try
          {
            FirePurgeJobInfo(JobPurgeTask.DBRollback, null, 0, 0);
          }
          finally
          {
            RollbackJobTransaction(false);
          }
        }
        throw;
      }
      finally
      {
        // switch on maybe turned off trigger processing on db connection
        try
        {
          // Trigger processing is switched back on before the commit, so the change is part of the
          // same transaction. After a rollback in the catch block, both transaction fields are
          // null, so the CommitJobTransaction call below finds nothing to commit.
          if (triggerProcessingWasOn)
            JobSupport.TriggerProcessingOn(JobConnection, dbIdent);
        }
        finally
        {
          if (wasNewJobConnection)
          {
            try
            {
              FirePurgeJobInfo(JobPurgeTask.DBCommit, null, 0, 0);
            }
            finally
            {
              CommitJobTransaction();
            }
          }
        }
      }

      // Reached only when no exception occurred. It reloads the metadata tables so the cached
      // lists no longer show purged jobs.
      connection.LoadMetaTables(false);

      // Nonzero only if the loop broke with jobs left, and those are partial jobs that already
      // caused the throw above.
      return joblist.Count == 0;
    }

    /// <summary>
    /// Takes exclusive locks on tb_job_version and tb_job_topic_state on the job connection. Such a
    /// lock lasts until that connection's transaction ends. A busy resource under NOWAIT makes it
    /// return false, even if the first lock was already taken.
    /// </summary>
    private static bool LockImportantJobTables(Connection connection, bool waitMode)
    {
      try
      {
        using (Command cmd = new Command("LOCK TABLE tb_job_version IN EXCLUSIVE MODE" + (waitMode ? "" : " NOWAIT"), connection))
        {
          cmd.ExecuteNonQuery();
        }

        using (Command cmd = new Command("LOCK TABLE tb_job_topic_state IN EXCLUSIVE MODE" + (waitMode ? "" : " NOWAIT"), connection))
        {
          cmd.ExecuteNonQuery();
        }

        return true;
      }
      catch (ResourceBusyException)
      {
        return false;
      }
    }

    // DEVNOTE: this method returns true, if successful and false if not
    // if 'partiallyDeleted' is false, 0 tb_jobVersion entries are left for this job
    // else there are some tb_jobVersion entries left, but the data 
    // itself is safe erased
    private bool PurgeJob(Job job, out bool partiallyDeleted)
    {
      // preparing the out parameter
      partiallyDeleted = false;

      // Steps: reject protected jobs, collect predecessor versions to delete, delete those
      // features, hand over or erase this job's own versions, then check that nothing of this job
      // remains when no data was kept.
      if (!CheckJobPurgeConditions(job))
      {
        return false;
      }

      // Maps each feature class ID to the set of predecessor job versions whose feature rows will
      // be deleted.
      MultiHashMap<long, long, BTreeSet<long>> fcToJvCollection = new MultiHashMap<long, long, BTreeSet<long>>(Int64EqualityComparer.Instance, new BTreeSetManipulator<long>(Int64Comparer.Instance));

      // this construct is to select the previous JobVersion entries 'because of no joins'
      // in purge fashion you always erase one job and so you have to be in the
      // position of its (possibly) previous versions
      // so if delete a job you should delete all features from previous job versions, because the
      // this job has made the newer version and those from before are "deleted"
      // so you erased all tb_jobVersions refering to theese deleted features (either partially or totally) 

      // to get possible of data that to keep, delete all features from fClasses concerning the purged job
      //by not loading features where job version id is in a current kept (means not to delete) job versions bundle


      string sqlSelectClause =
        string.Format(
          "SELECT a.job_version, a.job_id, a.fid, u.f_class_id" +
          "   FROM tb_job_version a," +
          "        tb_ufid u," +
          "        (SELECT b.job_old_version COL1" +
          "           FROM tb_job_version b" +
          "          WHERE {0} = b.job_id" +
          "            AND 1 <> -b.job_old_version) TEMP0" +
          "  WHERE TEMP0.COL1 = a.job_version" +
          "    AND ({0} > a.job_id" +
          "          OR {0} < a.job_id)" +
          "    AND a.fid = u.fid(+)", job.ID);

      // Selects version rows whose job_version equals a job_old_version of this job, excluding -1
      // and rows of this job itself. The outer join to tb_ufid gives a NULL class ID when a fid
      // has no tb_ufid row. job.ID is a long, so the formatted SQL contains only digits and a
      // sign.
      using (Command cmd = new Command(sqlSelectClause, JobConnection))
      {
        using (DataReader reader = cmd.ExecuteReader())
        {
          if (reader.Read())
          {
            // Maps every feature class of this job's topics to its topic. Predecessor rows on
            // classes outside this map are ignored.
            AVLTree<long, JobTopic> fCTopics = new AVLTree<long, JobTopic>(Int64Comparer.Instance);
            foreach (JobTopic topic in job.JobTopics)
            {
              foreach (FeatureClass fc in topic.FeatureClasses)
                fCTopics.Add(fc.ID, topic);
            }

            int jobVersion = reader.GetOrdinal("job_version");
            int jobId = reader.GetOrdinal("job_id");
            int fid = reader.GetOrdinal("fid");
            int fClassId = reader.GetOrdinal("f_class_id");
            do
            {
              // A predecessor row whose fid is unknown in tb_ufid aborts the purge with
              // InvalidFIDException.
              if (reader.IsDBNull(fClassId))
              {
                long actFid = reader.GetInt64(fid);

                throw new InvalidFIDException(actFid);
              }
              long actFClassId = reader.GetInt64(fClassId);

              // add that job version to the list for the current feature class
              // this job version is to be deleted later on
              if (fCTopics.ContainsKey(actFClassId))
              {
                long actJobId = reader.GetInt64(jobId);
                // Predecessors owned by job ID 1 are queued for deletion. A predecessor owned by
                // any other job keeps the whole topic of that class.
                if (actJobId == 1L)
                {
                  long actJobVersion = reader.GetInt64(jobVersion);
                  fcToJvCollection.AddValue(actFClassId, actJobVersion);
                }
                else
                {
                  // Removes every class of the topic from both maps, so later rows for those
                  // classes are ignored and already queued versions are kept. For example, if
                  // topic T has classes 10 and 11, version 500 queued under 10 survives when a row
                  // for class 11 shows job 7.
                  partiallyDeleted = true;
                  JobTopic topic = fCTopics[actFClassId];
                  foreach (FeatureClass fc in topic.FeatureClasses)
                  {
                    fCTopics.Remove(fc.ID);
                    if (fcToJvCollection.ContainsKey(fc.ID))
                      fcToJvCollection.Remove(fc.ID);
                  }
                  if (fcToJvCollection.ContainsKey(actFClassId))
                    fcToJvCollection.Remove(actFClassId);

                }
              }
            } while (reader.Read());
          }
        }
      }

      // delete all features on feature classes if job_version entry is in the above prepared collection
      foreach (KeyValuePair<long, ICollection<long>> pair in fcToJvCollection)
        DeleteFeaturesOfJobVersions(pair.Key, pair.Value);


      // When data was kept, only classes that still have queued predecessor versions are handed
      // over or erased. Otherwise all of the job's rows are processed.
      if (partiallyDeleted)
      {
        ModifyInsertedOrUpdatedFeatures(job, fcToJvCollection.Keys);
        EraseDeletedFeatures(job, fcToJvCollection.Keys);
      }
      else
      {
        ModifyInsertedOrUpdatedFeatures(job, null);
        EraseDeletedFeatures(job, null);
      }

      // if no tb_jobVersion entry is left for this topicstate
      // then delete all states for this topic and the topic itself
      if (!partiallyDeleted)
      {
        // When everything was supposed to go, any version row left for this job fails the purge
        // with PurgeJobFailedException.
        sqlSelectClause = string.Format("SELECT 1 FROM tb_job_version"
          + " WHERE job_id = {0}"
          + " AND ROWNUM = 1", job.ID);
        using (Command cmd = new Command(sqlSelectClause, JobConnection))
        {
          object entry = cmd.ExecuteScalar();
          if (entry != null)
          {
            throw new PurgeJobFailedException(job);
          }
        }
      }

      return true;
    }

    /// <summary>
    /// IDs up to 2 are never purged, and neither is a job that has any version row whose state is
    /// not 1.
    /// </summary>
    private bool CheckJobPurgeConditions(Job job)
    {
      // check whether job is the maintenance job -> do not delete
      if (job.ID <= 2L)
      {
        return false;
      }

      // check whether job is in state deleted or purged
      String sql = string.Format( "SELECT 1 FROM tb_job_version WHERE job_id = {0} AND state <> 1 AND ROWNUM = 1", job.ID);
      using (Command cmd = new Command(sql, JobConnection))
      {
        object entry = cmd.ExecuteScalar();
        if (entry != null)
        {
          return false;
        }
      }
      return true;
    }


    /// <summary>
    /// Deletes, per batch of job versions, the matching rows of the feature class table and then
    /// the matching tb_job_version rows. The batches and their parameters come from
    /// BuildMultipleInConditionsEnumerable. The first command gets cloned parameters and the second
    /// the originals, so the two commands never share parameter objects.
    /// </summary>
    private void DeleteFeaturesOfJobVersions(long fcId, ICollection<long> jobVersionCollection)
    {
      FeatureClass fc = connection.FeatureClasses[fcId];

      foreach (KeyValuePair<String, IList<DataParameter>> whereClauseParamsPair in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, jobVersionCollection, fc.Attributes[JOB_VERSION_FIELD_NAME]))
      {
        string deleteClause = string.Format(
          "DELETE FROM {0}" +
          " WHERE {1}", fc.Name, whereClauseParamsPair.Key);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          foreach (DataParameter par in whereClauseParamsPair.Value)
            cmd.Parameters.Add(par.Clone());
          cmd.ExecuteNonQuery();
        }

        deleteClause = string.Format(
          "DELETE FROM {0}" +
          " WHERE {1}", "tb_job_version", whereClauseParamsPair.Key);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          cmd.Parameters.AddRange(whereClauseParamsPair.Value);
          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>Marks all job_version entrys as long-transaction entries, to whose job versions subject job refers</summary>
    /// <param name="job"></param>
    /// <param name="fClassIds">Collection of feature class identifiers. Only the job version entries refering to features of those feature classes are modified.</param>
    private void ModifyInsertedOrUpdatedFeatures(Job job, ICollection<long> fClassIds)
    {
      // A null fClassIds means every row of this job with job_operation_id 1 or 2 is handed to job
      // 1 and its operation, old version and conflict values are reset. Otherwise only versions on
      // the given classes are updated, in batches.
      if (fClassIds == null)
      {
        // "1"("long-transaction/master environment) 
        string sql = string.Format(
          "UPDATE tb_job_version SET job_id = 1, job_operation_id = -1, job_old_version = -1, conflict = NULL" +
          " WHERE job_id = {0}" +
          " AND (job_operation_id = 1" +
          "       OR job_operation_id = 2)", job.ID);
        using (Command cmd = new Command(sql, JobConnection))
        {
          cmd.ExecuteNonQuery();
        }
      }
      else
      {
        MultiHashMap<long, long, BTreeSet<long>> jVCollection = GetJobVersionsOfFeatureClasses(job, fClassIds, "(jv.job_operation_id = 1 OR jv.job_operation_id = 2)");
        BTreeSet<long> jobVersions = new BTreeSet<long>(Int64Comparer.Instance);

        // Flattens the per-class sets into one set, so a version listed under two classes is
        // updated once.
        foreach (ICollection<long> jobVersionsCol in jVCollection.Values)
        {
          foreach (long jVersion in jobVersionsCol)
            jobVersions.Add(jVersion);
        }

        foreach (KeyValuePair<String, IList<DataParameter>> whereClauseParamsPair in
          DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, JOB_VERSION_FIELD_NAME, DbDataType.Int64, jobVersions, "jv", JOB_VERSION_TABLE_NAME, JOB_VERSION_FIELD_NAME))
        {
          String sqlStatement = string.Format(
            "UPDATE tb_job_version SET job_id = 1, job_operation_id = -1, job_old_version = -1, conflict = NULL" +
            " WHERE {0}" +
            " AND (job_operation_id = 1" +
            "       OR job_operation_id = 2)", whereClauseParamsPair.Key);
          using (Command cmd = new Command(sqlStatement, JobConnection))
          {
            cmd.Parameters.AddRange(whereClauseParamsPair.Value);
            cmd.ExecuteNonQuery();
          }
        }
      }
    }

    /// <summary>
    /// Collects this job's rows with job_operation_id 3, either all of them or only those on the
    /// given classes. It then deletes their feature rows and version rows class by class. The inner
    /// join skips fids missing from tb_ufid, and an empty collection returns without issuing
    /// deletes.
    /// </summary>
    private void EraseDeletedFeatures(Job job, ICollection<long> fClassIds)
    {
      MultiHashMap<long, long, BTreeSet<long>> deleteCollection;
      if (fClassIds == null)
      {
        deleteCollection = new MultiHashMap<long, long, BTreeSet<long>>(Int64EqualityComparer.Instance, new BTreeSetManipulator<long>(Int64Comparer.Instance));

        // create an iterative loop for this statement
        // to find out whether has been deleted
        String sqlClause = string.Format("SELECT jv.job_version, u.f_class_id" +
            " FROM tb_job_version jv, tb_ufid u" +
            " WHERE jv.job_operation_id = 3" +
            " AND jv.job_id = {0}" +
            " AND jv.fid = u.fid", job.ID);
        using (Command cmd = new Command(sqlClause, JobConnection))
        {
          using (DataReader reader = cmd.ExecuteReader())
          {
            if (reader.Read())
            {
              int jobVersionOrdinal = reader.GetOrdinal("job_version");
              int classIdOrdinal = reader.GetOrdinal("f_class_id");
              do
              {
                long jobVer = reader.GetInt64(jobVersionOrdinal);
                long fcId = reader.GetInt64(classIdOrdinal);
                deleteCollection.AddValue(fcId, jobVer);
              } while (reader.Read());
            }
          }
        }
      }
      else
        deleteCollection = GetJobVersionsOfFeatureClasses(job, fClassIds, "jv.job_operation_id = 3");

      if (deleteCollection.Count == 0)
        return;

      foreach (KeyValuePair<long, ICollection<long>> pair in deleteCollection)
      {
        DeleteFeaturesOfJobVersions(pair.Key, pair.Value);
      }
    }

    /// <summary>
    /// Returns this job's versions grouped by feature class, restricted to the given classes and to
    /// the extra SQL condition. The condition text is inserted into the statement as-is. An empty
    /// class list returns an empty map without querying.
    /// </summary>
    private MultiHashMap<long, long, BTreeSet<long>> GetJobVersionsOfFeatureClasses(Job job, ICollection<long> fcIds, String operationIdsWhereClause)
    {
      MultiHashMap<long, long, BTreeSet<long>> retVal = new MultiHashMap<long, long, BTreeSet<long>>(Int64EqualityComparer.Instance, new BTreeSetManipulator<long>(Int64Comparer.Instance));
      if (fcIds.Count == 0)
        return retVal;

      foreach (KeyValuePair<String, IList<DataParameter>> whereClauseParamsPair in
      DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, "u.F_CLASS_ID", DbDataType.Int64, fcIds, "TB_UFID", "F_CLASS_ID"))
      {
        // create an iterative loop for this statement
        // to find out whether has been deleted
        string selectClause = string.Format(
           "SELECT jv.job_version, u.f_class_id" +
           " FROM tb_job_version jv, tb_ufid u" +
           " WHERE jv.fid = u.fid" +
           " AND jv.job_id = {0}" +
           " AND {1}" +
           " AND {2}", job.ID, whereClauseParamsPair.Key, operationIdsWhereClause);
        using (Command cmd = new Command(selectClause, JobConnection))
        {
          cmd.Parameters.AddRange(whereClauseParamsPair.Value);
          using (DataReader reader = cmd.ExecuteReader())
          {
            if (reader.Read())
            {
              int ptr0 = reader.GetOrdinal("job_version");
              int ptr1 = reader.GetOrdinal("f_class_id");
              do
              {
                long jobVer = reader.GetInt64(ptr0);
                long fcId = reader.GetInt64(ptr1);
                retVal.AddValue(fcId, jobVer);
              } while (reader.Read());
            }
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// For each purged job, deletes its feature class links, topic states, topics, perimeters and
    /// finally the job row. Rows that refer to a job's topics go before the topics themselves, and
    /// the job row comes last.
    /// </summary>
    private void DeleteJobsMetaData(ICollection<PurgedJob> purgedJobs)
    {
      foreach (PurgedJob c in purgedJobs)
      {
        string deleteClause = string.Format(
          "DELETE FROM tb_job_fclass jfc" +
          " WHERE EXISTS (SELECT 1" +
          "               FROM tb_job_topic jt" +
          "               WHERE jt.job_id = {0}" +
          "               AND jt.id = jfc.job_topic_id)", c.ID);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          cmd.ExecuteNonQuery();
        }

        deleteClause = string.Format(
          "DELETE FROM tb_job_topic_state jts" +
          " WHERE EXISTS (SELECT 1" +
          "               FROM tb_job_topic jt" +
          "               WHERE jt.job_id = {0}" +
          "               AND jt.id = jts.job_topic_id)", c.ID);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          cmd.ExecuteNonQuery();
        }
        
        deleteClause = string.Format(
          "DELETE FROM tb_job_topic WHERE job_id = {0}",
          c.ID);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          cmd.ExecuteNonQuery();
        }

        deleteClause = string.Format("DELETE FROM tb_job_perimeter" +
                                     " WHERE job_id = {0}"
                                     , c.ID);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          cmd.ExecuteNonQuery();
        }

        deleteClause = string.Format(
          "DELETE FROM tb_job WHERE id = {0}", c.ID);
        using (Command cmd = new Command(deleteClause, JobConnection))
        {
          cmd.ExecuteNonQuery();
        }
      }
    }
    #endregion

    #endregion purge jobs infrastructre
    /// <summary>
    /// A handler that throws OperationCanceledException, or that sets Cancel, causes the
    /// AddingCanceled event first. The first case rethrows the handler's exception; the second
    /// throws MetaDataOperationCanceledException, which stops the add.
    /// </summary>
    void Jobs_BeforeAdd(object sender, MetaTableEventArgs e)
    {
      JobCancelEventArgs ea = new JobCancelEventArgs(e.Entry);
      try
      {
        connection.OnJobAdding(ea);
      }
      catch ( AM.Exception.OperationCanceledException )
      {
        connection.OnJobAddingCanceled(new JobEventArgs(e.Entry));
        throw;
      }
      if (ea.Cancel)
      {
        connection.OnJobAddingCanceled(new JobEventArgs(e.Entry));
        throw new MetaDataOperationCanceledException(string.Format(Resources.MetaDataAddOperationCanceled, this.GetType().Name));
      }
    }

    /// <summary>
    /// Runs only after the base class completed the add.
    /// </summary>
    void Jobs_AfterAdd(object sender, MetaTableEventArgs e)
    {
      connection.OnJobAdded(new JobEventArgs(e.Entry));
    }

    /// <summary>
    /// Repeats the Adding check inline before base.Insert. Added fires only after the insert
    /// returns without an exception.
    /// </summary>
    public override void Insert(Job entry)
    {
      JobCancelEventArgs ea = new JobCancelEventArgs(entry);
      try
      {
        connection.OnJobAdding(ea);
      }
      catch (AM.Exception.OperationCanceledException)
      {
        connection.OnJobAddingCanceled(new JobEventArgs(entry));
        throw;
      }
      if (ea.Cancel)
      {
        connection.OnJobAddingCanceled(new JobEventArgs(entry));
        throw new MetaDataOperationCanceledException(string.Format(Resources.MetaDataAddOperationCanceled, this.GetType().Name));
      }
      base.Insert(entry);
      connection.OnJobAdded(new JobEventArgs(entry));
    }

    /// <summary>
    /// Same cancellable pattern as Insert, but a cancel throws, whereas UpdateJob returns false.
    /// </summary>
    public override void Update(Job entry)
    {
      JobCancelEventArgs ea = new JobCancelEventArgs(entry);
      try
      {
        connection.OnJobUpdating(ea);
      }
      catch (AM.Exception.OperationCanceledException)
      {
        connection.OnJobUpdatingCanceled(new JobEventArgs(entry));
        throw;
      }
      if (ea.Cancel)
      {
        connection.OnJobUpdatingCanceled(new JobEventArgs(entry));
        throw new MetaDataOperationCanceledException(string.Format(Resources.MetaDataUpdateOperationCanceled, this.GetType().Name));
      }
      base.Update(entry);
      connection.OnJobUpdated(new JobEventArgs(entry));
    }

    /// <summary>
    /// Follows the same cancel rules as Jobs_BeforeAdd, using the deleting events.
    /// </summary>
    void Jobs_BeforeRemove(object sender, MetaTableEventArgs e)
    {
      JobCancelEventArgs ea = new JobCancelEventArgs(e.Entry);
      try
      {
        connection.OnJobDeleting(ea);
      }
      catch (AM.Exception.OperationCanceledException)
      {
        connection.OnJobDeletingCanceled(new JobEventArgs(e.Entry));
        throw;
      }
      if (ea.Cancel)
      {
        connection.OnJobDeletingCanceled(new JobEventArgs(e.Entry));
        throw new MetaDataOperationCanceledException(string.Format(Resources.MetaDataRemoveOperationCanceled, this.GetType().Name));
      }
    }

    void Jobs_AfterRemove(object sender, MetaTableEventArgs e)
    {
      connection.OnJobDeleted(new JobEventArgs(e.Entry));
    }

    /// <summary>
    /// Deleting may be vetoed by a handler. Deleted fires only after base.Delete returns.
    /// </summary>
    public override void Delete(Job entry)
    {
      JobCancelEventArgs ea = new JobCancelEventArgs(entry);
      try
      {
        connection.OnJobDeleting(ea);
      }
      catch (AM.Exception.OperationCanceledException)
      {
        connection.OnJobDeletingCanceled(new JobEventArgs(entry));
        throw;
      }
      if (ea.Cancel)
      {
        connection.OnJobDeletingCanceled(new JobEventArgs(entry));
        throw new MetaDataOperationCanceledException(string.Format(Resources.MetaDataRemoveOperationCanceled, this.GetType().Name));

      }
      base.Delete(entry);
      connection.OnJobDeleted(new JobEventArgs(entry));
    }

    /// <summary>
    /// Delegate.Combine with the new handler first places it at the head of the invocation list. It
    /// therefore runs before every handler registered earlier, including earlier priority ones.
    /// </summary>
    internal void RegisterPriorityEventHandlerForJobTopicStateChanging(JobTopicStateCancelEventHandler newHandler)
    {
      if (newHandler == null)
      {
        throw new ArgumentNullException("newHandler");
      }

      JobTopicStateChanging = (JobTopicStateCancelEventHandler)
        Delegate.Combine(newHandler, JobTopicStateChanging);
    }

    public event JobTopicStateCancelEventHandler JobTopicStateChanging;
    public event JobTopicStateChangeLastWorkEventHandler JobTopicStateChangeLastWork;
    public event JobTopicStateEventHandler JobTopicStateChanged;
    public event JobTopicStateEventHandler JobTopicStateChangingCanceled;
    public event JobTopicStateTopologyHandler JobTopicStateTopologyBeforeChange;
    public event JobTopicStateTopologyHandler JobTopicStateTopologyAfterChange;

    /// <summary>
    /// Each Fire method does nothing when nothing is subscribed, and passes this list as the
    /// sender.
    /// </summary>
    internal void FireJobTopicStateChanging(JobTopicStateCancelEventArgs e)
    {
      if (JobTopicStateChanging != null)
        JobTopicStateChanging(this, e);
    }

    internal void FireJobTopicStateChangeLastWork(JobTopicStateChangeLastWorkEventArgs e)
    {
      if (JobTopicStateChangeLastWork != null)
      {
        JobTopicStateChangeLastWork(this, e);
      }
    }

    internal void FireJobTopicStateChanged(JobTopicStateEventArgs e)
    {
      if (JobTopicStateChanged != null)
        JobTopicStateChanged(this, e);
    }

    internal void FireJobTopicStateChangingCanceled(JobTopicStateEventArgs e)
    {
      if (JobTopicStateChangingCanceled != null)
        JobTopicStateChangingCanceled(this, e);
    }

    internal void FireJobTopicStateTopologyBeforeChange(JobTopicStateTopologyEventArgs e)
    {
      if (JobTopicStateTopologyBeforeChange != null)
        JobTopicStateTopologyBeforeChange(this, e);
    }

    internal void FireJobTopicStateTopologyAfterChange(JobTopicStateTopologyEventArgs e)
    {
      if (JobTopicStateTopologyAfterChange != null)
        JobTopicStateTopologyAfterChange(this, e);
    }

    protected override Table Table => JobTable;

    /// <summary>
    /// Ignores the entry and draws a fresh value from TB_JOB_S on every call.
    /// </summary>
    protected override Object GetPrimaryKeyValue(Job Entry)
    {
      return connection.GetNextID(Jobs.TB_JOB_SEQUENCE_NAME);
    }

    /// <summary>
    /// IS_NOT_IN_FINAL_STATE is not a table column, so any query that filters on it is refused with
    /// an ArgumentException.
    /// </summary>
    protected override IEnumerable<Query> BuildQueries(Table table, IList<FieldAttribute> fields, FieldAttribute conditionField, IEnumerable conditionValues)
    {
      if ((conditionField != null) && string.Equals("IS_NOT_IN_FINAL_STATE", conditionField.Name, StringComparison.Ordinal))
        throw new ArgumentException("Filtering by IS_NOT_IN_FINAL_STATE is not supported.", "conditionField");

      return base.BuildQueries(table, fields, conditionField, conditionValues);
    }

    /// <summary>
    /// Keeps the computed field in the select list as a typed NULL, so column positions still match
    /// the field list.
    /// </summary>
    protected override AbstractExpression GetExpressionFor(FieldAttribute field, QTable table, QTable[] joinTables)
    {
      if (string.Equals("IS_NOT_IN_FINAL_STATE", field.Name, StringComparison.Ordinal))
      {
        //is calculated in LoadEntries
        return Expression.Constant(null, DbDataType.Int32);
      }

      return base.GetExpressionFor(field, table, joinTables);
    }

    /// <summary>
    /// Final states are successors of 'M' transitions minus any state that is a predecessor in any
    /// transition. For example, M 3→4, M 3→5 and another 4→6 give {4, 5} minus {3, 4}, which is
    /// {5}. Jobs with a selected topic state outside that set get IS_NOT_IN_FINAL_STATE set to true
    /// before the base loads the rest.
    /// </summary>
    protected override void LoadEntries(List<Job> entries, MetaDataInformation info, int primaryKeyIndex, bool incremental)
    {
      var finalStates = new BTreeSet<long>(Int64Comparer.Instance);
      foreach (var stateTransition in connection.JobStateTransitions)
      {
        if (stateTransition.Type == 'M') // 'M' denotes final state transitions
        {
          finalStates.Put(stateTransition.SuccessorStateID);
        }
      }

      foreach (var stateTransition in connection.JobStateTransitions)
      {
        finalStates.Remove(stateTransition.PredecessorStateID);
      }

      QTable tableTopic = new QTable(Jobs.JOB_TOPIC_TABLE_NAME, "t");
      QTable tableTopicState = new QTable(Jobs.JOB_TOPIC_STATE_TABLE_NAME, "s");

      QField jobIdField = new QField(tableTopic, "JOB_ID");
      QField jobTopicId = new QField(tableTopic, "ID");
      QField topicStateTopicId = new QField(tableTopicState, "JOB_TOPIC_ID");
      QField topicSelected = new QField(tableTopicState, "SELECTED");
      QField stateId = new QField(tableTopicState, "JOB_STATE_ID");

      var jobsInFinalState = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Int64EqualityComparer.Instance);
      var query = new Query()
        .Select(jobIdField)
        .Distinct
        .From(new[] { tableTopic, tableTopicState })
        .Where(
          ((jobTopicId == topicStateTopicId) &
           (topicSelected == Expression.Constant(1, DbDataType.Int32)) &
           !(Condition)stateId.In(finalStates)));

      // Runs on the main connection and collects each matching JOB_ID once.
      foreach (var record in query.Execute(Connection))
      {
        jobsInFinalState.Put(record.GetInt64(0).Value);
      }

      int indexOfJobIsInFinalState = info.IndexOf("IS_NOT_IN_FINAL_STATE");
      foreach (var job in entries)
      {
        // Only matching jobs are set; the others keep the NULL value produced by GetExpressionFor.
        if (jobsInFinalState.Contains(job.ID))
        {
          job.LoadNonLazyValue(indexOfJobIsInFinalState, true);
        }
      }

      base.LoadEntries(entries, info, primaryKeyIndex, incremental);
    }

    /// <summary>
    /// Compares by ID, so a different instance with the same ID counts as contained. Null returns
    /// false.
    /// </summary>
    public override bool Contains(Job item)
    {
      if (item == null)
        return false;
      return Contains(item.ID);
    }

    /// <summary>
    /// Also drops the cached show-deleted flag and selected ID, so the next reads go to the
    /// database.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      showDeletedJobs = null;
      cachedJobId = null;
    }

    /// <summary>
    /// Refuses users who may not select the job, and fills UserCreated from the selected user when
    /// it is empty. The insert runs in a job transaction, opening and owning one if none is open.
    /// On failure the rollback leaves both fields null, so the commit in finally has nothing to
    /// commit.
    /// </summary>
    protected override void InsertInDatabase(Job entry)
    {
      if (!entry.CanBeSelectedByCurrentUser)
        throw new JobOperationNotAllowedByCurrentUserException(entry.Name, connection.TBSysConnection.SelectedUser, entry.JobTemplate == null ? string.Empty : entry.JobTemplate.Name);

      bool newTransaction = false;
      try
      {
        if (!IsJobTransactionOpen)
        {
          BeginJobTransaction();
          newTransaction = true;
        }

        if (String.IsNullOrEmpty(entry.UserCreated))
          entry.UserCreated = connection.TBSysConnection.SelectedUser.Name;

        base.InsertInDatabase(entry);
      }
      catch
      {
        if (newTransaction)
          RollbackJobTransaction(false);
        throw;
      }
      finally
      {
        if (newTransaction)
          CommitJobTransaction();
      }
    }

    /// <summary>
    /// A locked job, or one the user may not select, throws before anything changes. A selected job
    /// is first switched to job 1 with cancel ignored, and its lease entry is removed. Its topics
    /// are cleared and its perimeters dropped before the job row is deleted.
    /// </summary>
    protected override void DeleteFromDatabase(Job entry)
    {
      if (entry.Locked)
        throw new JobLockedException(entry.Name);
      if (!entry.CanBeSelectedByCurrentUser)
        throw new JobOperationNotAllowedByCurrentUserException(entry.Name, Connection.TBSysConnection.SelectedUser, entry.JobTemplate == null ? string.Empty : entry.JobTemplate.Name);

      if (Selected.ID == entry.ID)
      {
        SetSelectedJob(this[1L], true);
      }

      // Remove the entry from the job lease
      JobSupport.RemoveEntryInJobLease(Connection, entry);

      // Remove all the JobTopics manually, because this triggers the deletion of the
      // JobTopicState. If you delete all JobTopicStates first you get a Constraint Violation,
      // because the TB_JOB_TOPIC has a key to TB_JOB_TOPIC_STATE which forces to delete the
      // current selected job topic state last.
      entry.JobTopics.Clear();
      
      foreach (JobPerimeter perimeter in entry.JobPerimeters)
      {
        perimeter.Drop();
      }

      base.DeleteFromDatabase(entry);
    }

    #region IDisposable Members

    /// <summary>
    /// Exchange clears the field atomically, so a second Dispose does nothing. A later read of
    /// JobConnection opens a new connection.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Connection jc;
        jc = Interlocked.Exchange(ref jobConnection, null);
        if (jc != null)
          jc.Dispose();
      }
    }

    #endregion


    /// <summary>
    /// Equality, hashing and ordering all use only the job ID. Two nulls are equal, and null sorts
    /// before any job.
    /// </summary>
    class JobIdComparer : IEqualityComparer<Job>, IComparer<Job>
    {
      #region IEqualityComparer<Job> Members

      public bool Equals(Job x, Job y)
      {
        if (x == null)
          return y == null;
        else if (y != null)
          return x.ID == y.ID;

        return false;
      }

      public int GetHashCode(Job obj)
      {
        return obj != null ? obj.ID.GetHashCode() : 0;
      }

      #endregion

      #region IComparer<Job> Members

      public int Compare(Job x, Job y)
      {
        if (x == null)
        {
          return y != null ? -1 : 0;
        }
        else
        {
          if (y == null)
            return 1;
          else
            return Int64Comparer.Instance.Compare(x.ID, y.ID);
        }
      }

      #endregion
    }
  }
}
