using System;
using System.Collections.Generic;
using DialogResult = System.Windows.Forms.DialogResult;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Web {
  /// <summary>
  /// This class provides facilities to deal with the presence of conflicts in a Job, allowing the user to see the conflicts and resolve them.
  /// It is triggered when the changes to be applied by a Job would break the integrity of the Map, returning any Features already in the Map
  /// that break this integrity.
  /// 
  /// For example, there are two Jobs, JobA and JobB, with the same Feature "Hydrant123" in different states (Modified). If we try to complete
  /// JobA, the system will detect a conflict because that Feature (Hydrant123) has been modified by JobB. Unless we complete JobB first, JobA cannot
  /// be completed because its changes to the Map (the modifications to Hydrant123) would disrupt the integrity of the Map (since the changes in JobB
  /// would be deleted, being Drafts).
  /// </summary>
  internal class JobConflictExplorerWeb {
    /// <summary>
    /// Only the latest form is kept; CheckForConflicts closes the previous one before it opens
    /// another.
    /// </summary>
    private FormJobConflictExplorerWeb formJobConflictExplorer;
    private Autodesk.Map.IM.Data.Jobs3.Job job;
    private Autodesk.Map.IM.Forms.Document doc;
    private JobState jobState;
    private IList<JobTopic> jobTopics;
    private object tag;

    /// <summary>
    /// Constructor of the class that needs a Document, a Job, a new JobState to act upon and a list of JobTopics to check for
    /// conflicts
    /// </summary>
    /// <param name="doc">The Document to act upon</param>
    /// <param name="job">The Job containing the changes to be evaluated</param>
    /// <param name="newState">The new JobState that should be used to override the current one</param>
    /// <param name="topicsToCheck">The list of JobTopics the system will use to check for conflicts</param>
    internal JobConflictExplorerWeb(Autodesk.Map.IM.Forms.Document doc, Autodesk.Map.IM.Data.Jobs3.Job job, JobState newState, IList<JobTopic> topicsToCheck) {
      if (doc == null) {
        throw new ArgumentNullException("doc");
      }

      if (job == null) {
        throw new ArgumentNullException("job");
      }
      if (newState == null) {
        throw new ArgumentNullException("newState");
      }

      this.job = job;
      this.doc = doc;
      jobState = newState;
      jobTopics = topicsToCheck;
      // A null topic list becomes an empty list, so JobTopics and JobTopic never see null.
      if (jobTopics == null) {
        jobTopics = new List<JobTopic>();
      }
    }

    /// <summary>
    /// Constructor of the class that needs a Document, a Job, a new JobState to act upon and a JobTopic to check for conflicts
    /// </summary>
    /// <param name="doc">The Document to act upon</param>
    /// <param name="job">The Job containing the changes to be evaluated</param>
    /// <param name="newState">The new JobState that should be used to override the current one</param>
    /// <param name="topicToCheck">The JobTopic the system will use to check for conflicts</param>
    internal JobConflictExplorerWeb(Autodesk.Map.IM.Forms.Document doc, Autodesk.Map.IM.Data.Jobs3.Job job, JobState newState, JobTopic topicToCheck)
      : this(doc, job, newState, (IList<JobTopic>)null) {
      if (topicToCheck == null) {
        throw new ArgumentNullException("topicToCheck");
      }

      jobTopics = new List<JobTopic>();
      jobTopics.Add(topicToCheck);
    }

    /// <summary>
    /// Verifies the presence of conflicts and, if any is found, shows the conflicts on a Feature Explorer form,
    /// or raises the Confirmed event if no conflicts are found.
    /// </summary>
    internal void CheckForConflicts(bool checkOnly) {
      string errorText;
      IDisposable jobLock = JobLock.SetAndLockTemporaryJob(Document.Connection, job, out errorText);
      // No lock means the check cannot run; the message is shown and Confirmed is never raised.
      if (jobLock == null) {
        Document.ApplicationObject.MessageBox(errorText, ProductInfo.CurrentProductName);
        return;
      }
      try {

        List<JobChangedFeature> changedFeatures;
        List<JobConflictFeature> conflictFeatures;

        JobSupport.GetConflictAndChangedFeatures(jobTopics, doc, jobState, out changedFeatures, out conflictFeatures);

        if (conflictFeatures.Count > 0) {
          if (formJobConflictExplorer != null) {
            formJobConflictExplorer.Close();
          }
          formJobConflictExplorer = new FormJobConflictExplorerWeb(doc, conflictFeatures, job, jobState, checkOnly);
          formJobConflictExplorer.Confirmed += new ConfirmedEventHandler(delegate(object sender, ConfirmedEventArgs e) {
            // Released only when the form confirms, so the lock lasts as long as the dialog is
            // open.
            jobLock.Dispose();
            if (Confirmed != null) {
              Confirmed(this, e);
            }
          });
          formJobConflictExplorer.Show();
        }
        else {
          jobLock.Dispose();
          if (Confirmed != null) {
            ConfirmedEventArgs ea = new ConfirmedEventArgs();
            if (checkOnly) {
              // None tells listeners the check found nothing and no state change should follow.
              ea.Result = DialogResult.None;
            }
            else {
              ea.Result = DialogResult.OK;
            }
            Confirmed(this, ea);
          }
        }
      }
      catch {
        jobLock.Dispose();
        throw;
      }
    }

    internal enum Status {
      /// <summary>
      /// No further actions are needed
      /// </summary>
      ConflictsSolved, 
      /// <summary>
      /// No conflict features are detected
      /// </summary>
      NoConflictsToSolve,
      /// <summary>
      /// Conflicts are detected on the Feature Explorer
      /// </summary>
      HasConflicts
    };
    internal delegate void ConfirmedHandler(object sender, ConfirmedEventArgs e);

    internal event ConfirmedHandler Confirmed;

    /// <summary>
    /// Returns the Job upon with this class is acting.
    /// </summary>
    public Autodesk.Map.IM.Data.Jobs3.Job Job {
      get {
        return job;
      }
    }

    /// <summary>
    /// The new Job State with which it tries the Job to complete.
    /// </summary>
    public JobState NewJobState {
      get {
        return jobState;
      }
    }

    /// <summary>
    /// Returns the Document upon with this class is acting.
    /// </summary>
    public Autodesk.Map.IM.Forms.Document Document {
      get {
        return doc;
      }
    }

    /// <summary>
    /// The list of JobTopics this checkers will use to check for conflicts.
    /// </summary>
    public IList<JobTopic> JobTopics {
      get {
        return jobTopics;
      }
    }

    /// <summary>
    /// The JobTopic this checkers will use to check for conflicts in case this checker only works with one.
    /// </summary>
    public JobTopic JobTopic {
      // Valid only when exactly one topic is configured; otherwise it throws
      // ArgumentOutOfRangeException.
      get {
        if (jobTopics.Count != 1) {
          throw new ArgumentOutOfRangeException();
        }
        return jobTopics[0];
      }
    }


    /// <summary>
    /// The tag of this component. Can be used to store extra info about an checking instance.
    /// </summary>
    public object Tag {
      get {
        return tag;
      }
      set {
        tag = value;
      }
    }



  }
}
