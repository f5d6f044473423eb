/*
 * Defines the exceptions raised by job handling; all but one derive from JobException, which
 * overrides FixedResponse to AbortAction. Each subclass builds its message from a localized
 * resource, formatting in the names of the jobs, states, topics, users or tables involved, and
 * several keep the offending objects in readonly fields or properties for callers to inspect.
 * Constructors that null-check a formatted argument do so inside the base call, passing an empty
 * message, and then throw ArgumentNullException from the body, so such an exception is never built
 * around a null argument. JobLockOperationCanceledException stands apart as a cancellation type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3;

[Serializable]
public abstract class JobException : IndustryModelException
{
  /// <summary>
  /// Internal constructors keep creation within this assembly; the serialization constructor is
  /// protected so derived types can chain to it.
  /// </summary>
  internal JobException()
  {
  }

  internal JobException(string message, System.Exception innerException) : base(message, innerException)
  {
  }

  internal JobException(string message, System.Exception innerException, params string[] parameters) : base(message,
    innerException, parameters)
  {
  }

  internal JobException(string message, params string[] parameters) : base(message, parameters)
  {
  }

  protected JobException(SerializationInfo info, StreamingContext context) : base(info, context)
  {
  }

  /// <summary>
  /// Applies to every job exception unless a subclass overrides it.
  /// </summary>
  protected override Response? FixedResponse
  {
    get { return Response.AbortAction; }
  }
}

[Serializable]
public class PurgeJobFailedException : JobException
{
  private readonly ICollection<Job> _jobs;

  /// <summary>
  /// The null test sits inside the base call because the message is formatted before the body runs,
  /// and reading aJob.Name there would otherwise happen first.
  /// </summary>
  internal PurgeJobFailedException(Job aJob) : base(
    aJob != null
      ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobPurgeFailed, aJob.Name)
      : string.Empty)
  {
    if (aJob == null)
    {
      throw new ArgumentNullException("aJob");
    }

    // A single job is wrapped in a one-element array so Jobs has the same shape for both
    // constructors.
    _jobs = new[] { aJob };
  }

  internal PurgeJobFailedException(ICollection<Job> jobs) : base(Resources.ExceptionTextMultipleJobPurgeFailed)
  {
    // An empty collection is rejected the same way as null, so Jobs holds at least one job.
    if (jobs == null || jobs.Count == 0)
    {
      throw new ArgumentNullException("jobs");
    }

    _jobs = jobs;
  }

  public ICollection<Job> Jobs
  {
    get { return _jobs; }
  }
}

[Serializable]
public class JobTablesLockedException : JobException
{
  internal JobTablesLockedException() : base(Resources.ExceptionTextTablesNotLockable)
  {
  }
}

[Serializable]
public class WrongPasswordSet : JobException
{
  /// <summary>
  /// The message takes the job name first, then the state name; JobStateNotReachable formats them
  /// in the opposite order.
  /// </summary>
  internal WrongPasswordSet(Job job, JobState jobState)
    : base(job != null && jobState != null
      ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobPasswordWrong, job.Name, jobState.Name)
      : string.Empty)
  {
    if (job == null)
    {
      throw new ArgumentNullException("job");
    }

    if (jobState == null)
    {
      throw new ArgumentNullException("jobState");
    }
  }
}

[Serializable]
public class JobTransactionAlreadyOpen : JobException
{
  internal JobTransactionAlreadyOpen() : base(Resources.ExceptionTextJobTransactionAlreadyOpen)
  {
  }
}

[Serializable]
public class JobStateNotReachable : JobException
{
  internal JobStateNotReachable(Job job, JobState jobState)
    : base(job != null && jobState != null
      ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobNotReachableForJob, jobState.Name, job.Name)
      : string.Empty)
  {
    if (job == null)
    {
      throw new ArgumentNullException("job");
    }

    if (jobState == null)
    {
      throw new ArgumentNullException("jobState");
    }
  }

  /// <summary>
  /// The topic variant names the topic by the caption of jobTopic.Topic.
  /// </summary>
  internal JobStateNotReachable(JobTopic jobTopic, JobState jobState)
    : base(jobTopic != null && jobState != null
      ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobNotReachableForJobTopic, jobState.Name,
        jobTopic.Topic.Caption)
      : string.Empty)
  {
    if (jobTopic == null)
    {
      throw new ArgumentNullException("jobTopic");
    }

    if (jobState == null)
    {
      throw new ArgumentNullException("jobState");
    }
  }
}

[Serializable]
public class JobTopicRollbackFailed : JobException
{
  private readonly JobTopic _jobTopic;

  /// <summary>
  /// The message names both the topic's caption and the name of its owning job.
  /// </summary>
  internal JobTopicRollbackFailed(JobTopic jobTopic) : base(
    jobTopic != null
      ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobTopicCannotBeRolledback,
        jobTopic.Topic.Caption, jobTopic.Job.Name)
      : string.Empty)
  {
    if (jobTopic == null)
    {
      throw new ArgumentNullException("jobTopic");
    }

    _jobTopic = jobTopic;
  }

  public JobTopic JobTopic
  {
    get { return _jobTopic; }
  }
}

[Serializable]
public class JobNotEditable : JobException
{
  public readonly Job Job;

  internal JobNotEditable(Job job) : base(
    job != null ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobNotEditable, job.Name) : string.Empty)
  {
    if (job == null)
    {
      throw new ArgumentNullException("job");
    }

    Job = job;
  }
}

[Serializable]
public class JobTopicNotEditableException : JobException
{
  public readonly JobTopic JobTopic;

  /// <summary>
  /// Identifies the topic by its ID rather than by a caption.
  /// </summary>
  internal JobTopicNotEditableException(JobTopic jobTopic) : base(
    jobTopic != null
      ? string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobTopicNotEditable, jobTopic.ID)
      : string.Empty)
  {
    if (jobTopic == null)
    {
      throw new ArgumentNullException("jobTopic");
    }

    JobTopic = jobTopic;
  }
}

[Serializable]
public class JobStateConflictException : JobException
{
  /// <summary>
  /// Stored as passed in, without copying or a null check.
  /// </summary>
  public readonly ReadOnlyCollection<JobConflictFeature> conflicts;
  public readonly ReadOnlyCollection<JobChangedFeature> changes;

  private readonly StateChangeDirection direction;

  /// <summary>
  /// Records which kind of state change produced the conflicts.
  /// </summary>
  public enum StateChangeDirection
  {
    forward,
    backward,
    delete
  };

  /// <summary>
  /// Public, and takes its message from the caller instead of a resource.
  /// </summary>
  public JobStateConflictException(ReadOnlyCollection<JobConflictFeature> conflicts,
    ReadOnlyCollection<JobChangedFeature> changes, StateChangeDirection dir, string message) : base(message)
  {
    this.conflicts = conflicts;
    this.changes = changes;
    direction = dir;
  }

  public StateChangeDirection Direction => direction;
}

[Serializable]
public class JobConflictException : JobException
{
  public readonly Job job;

  /// <summary>
  /// The job is stored as given, without a null check.
  /// </summary>
  internal JobConflictException(string message, Job job) : base(message)
  {
    this.job = job;
  }
}

[Serializable]
public class JobObjectNotExistOnDb : JobException
{
  public readonly string ObjectName;

  /// <summary>
  /// A null name is formatted as empty text but stored as null.
  /// </summary>
  internal JobObjectNotExistOnDb(string objectName) : base(
    string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobObjectNotExist, objectName ?? string.Empty))
  {
    ObjectName = objectName;
  }
}

/// <summary>
/// Also carries the IDatabaseOperationException marker interface.
/// </summary>
[Serializable]
public class JobPerimeterNotModifiableException : JobException, IDatabaseOperationException
{
  internal JobPerimeterNotModifiableException() : base(Resources.ExceptionTextJobPerimeterNotModifiableHistView)
  {
  }
}

[Serializable]
public class JobPerimeterRuleDefinitonNotFoundException : JobException
{
  internal JobPerimeterRuleDefinitonNotFoundException() : base(Resources.JobPerimeterRuleDefNotFound)
  {
  }
}

[Serializable]
public class JobOperationNotAllowedByCurrentUserException : JobException
{
  private readonly User user;

  /// <summary>
  /// All three arguments may be null: the names become empty text, and a missing user is shown with
  /// the UserNameForNoSelectedUser resource text.
  /// </summary>
  internal JobOperationNotAllowedByCurrentUserException([CanBeNull] string jobName, [CanBeNull] User user, [CanBeNull] string templateName)
    : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextJobOperationNotAllowed,
      jobName ?? string.Empty, user != null ? user.Name : Resources.UserNameForNoSelectedUser,
      templateName ?? string.Empty))
  {
    this.user = user;
  }

  [CanBeNull]
  public User User
  {
    get { return user; }
  }
}

[Serializable]
public class FeaturesAlreadyLockedException : JobException
{
  /// <summary>
  /// The caller's dictionary, exposed unchanged through LockedFidsToJobIds.
  /// </summary>
  private readonly IDictionary<long, long> lockedFidsToJobIds;

  internal FeaturesAlreadyLockedException(IDictionary<long, long> lockedFidsToJobIds) : base(
    Resources.FeatureAlreadyLockedException)
  {
    if (lockedFidsToJobIds == null)
    {
      throw new ArgumentNullException("lockedFidsToJobIds");
    }

    this.lockedFidsToJobIds = lockedFidsToJobIds;
  }

  public IDictionary<long, long> LockedFidsToJobIds
  {
    get { return lockedFidsToJobIds; }
  }
}

[Serializable]
public class FeaturesModifiedInJobException : JobException
{
  /// <summary>
  /// The caller's collection, exposed unchanged through Fids.
  /// </summary>
  private readonly ICollection<long> fids;

  internal FeaturesModifiedInJobException(ICollection<long> fids) : base(Resources.ExceptionTextFeaturesModifiedInJob)
  {
    if (fids == null)
    {
      throw new ArgumentNullException("fids");
    }

    this.fids = fids;
  }

  public ICollection<long> Fids
  {
    get { return fids; }
  }
}

[Serializable]
public class InvalidJobToExtractException : JobException
{
  private readonly Job job;

  /// <summary>
  /// Same pattern as above: empty name in the message when the job is null, then
  /// ArgumentNullException.
  /// </summary>
  internal InvalidJobToExtractException(Job job) : base(string.Format(CultureInfo.CurrentCulture,
    Resources.ExceptionTextInvalidJobToExtract, job == null ? string.Empty : job.Name))
  {
    if (job == null)
    {
      throw new ArgumentNullException("job");
    }

    this.job = job;
  }

  public Job Job
  {
    get { return job; }
  }
}

[Serializable]
public class JobCannotBeSelectedException : JobException
{
  private readonly Job job;

  internal JobCannotBeSelectedException(Job job) : base(string.Format(CultureInfo.CurrentCulture,
    Resources.ExceptionTextJobCannotBeSelected, job == null ? string.Empty : job.Name))
  {
    if (job == null)
    {
      throw new ArgumentNullException("job");
    }

    this.job = job;
  }

  public Job Job
  {
    get { return job; }
  }
}

[Serializable]
public class JobPerimeterCreationException : JobException
{
  /// <summary>
  /// Formats with the current culture implicitly and passes the cause on as the inner exception.
  /// </summary>
  public JobPerimeterCreationException(Job job, System.Exception innerException) : base(
    string.Format(Resources.ExceptionTextJobPerimeterCannotBeCreated, job.Name),
    innerException)
  {
  }
}

/// <summary>
/// Derives from the Autodesk.Map.IM.Exception OperationCanceledException rather than JobException,
/// so handlers catching JobException do not see it.
/// </summary>
[Serializable]
public sealed class
  JobLockOperationCanceledException : Map.IM.Exception.OperationCanceledException
{
  public JobLockOperationCanceledException() : base(Resources.JobLockGenericExceptionText)
  {
  }

  public JobLockOperationCanceledException(string message) : base(message)
  {
  }

  /// <summary>
  /// Private because the class is sealed; only serialization reaches it.
  /// </summary>
  private JobLockOperationCanceledException(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }
}

[Serializable]
public class JobHirachicalViewNoDataFoundForPointInTimeException : JobException
{
  public JobHirachicalViewNoDataFoundForPointInTimeException() : base(
    Resources.ExceptionTextJobHirachicalViewNoDataFoundForPointInTime)
  {
  }
}

[Serializable]
public class JobWrongTransitionConfigurationException : JobException, IConfigurationRelatedException
{
  public JobWrongTransitionConfigurationException(
    string currentJobState, string newJobState) : base(string.Format(
    Resources.ExceptionTextJobWrongJobTransitionConfiguration, currentJobState, newJobState))
  {
  }

  /// <summary>
  /// Repeats JobException's AbortAction explicitly.
  /// </summary>
  protected override Response? FixedResponse
  {
    get { return Response.AbortAction; }
  }
}

[Serializable]
public class JobLockedException : JobException
{
  public JobLockedException(string jobName) : base(string.Format(Resources.ExceptionTextJobLockedException, jobName))
  {
  }
}

[Serializable]
public class JobDataNotFoundException : JobException
{
  public JobDataNotFoundException(string tableName) : base(string.Format(Resources.ExceptionTextJobDataNotFoundException, tableName))
  {
  }
}

[Serializable]
public class JobNotOnlyOneInitialStateException : JobException
{
  public JobNotOnlyOneInitialStateException() : base(Resources.ExceptionTextJobNotOnlyOneInitialStateException)
  {
  }
}
