using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.DataModel
{
    using Exception = System.Exception;
    /// <summary>
    /// Base for structure updates. Electric updates run inside a temporary job that is merged to
    /// live on success and deleted on failure; topology updates run in a single database
    /// transaction.
    /// </summary>
    public abstract class StructureUpdateUserData
    {
        private readonly StructureUpdateLogger logger;
        private readonly DocumentStructure structure;
        private MergeJobToLiveHelper mergeJobToLiveHelper;

        /// <summary>
        /// The StructureUpdater logger. May be <c>null</c>.
        /// </summary>
        public StructureUpdateLogger Logger {get {return logger;}}

        /// <summary>
        /// Returns the document structure used by this instance.
        /// </summary>
        protected DocumentStructure DocumentStructure {get {return structure;}}

        /// <summary>
        /// The Electric TBConnection.
        /// </summary>
        public TBConnection Connection {get {return DocumentStructure.TBConnection;}}

        /// <summary>
        /// Created on first use so that instances which never touch jobs never build the helper.
        /// </summary>
        [NotNull]
        private MergeJobToLiveHelper MergeJobToLiveHelper {
            get {
                if(mergeJobToLiveHelper == null) {
                    mergeJobToLiveHelper = new MergeJobToLiveHelper(DocumentStructure);
                }
                return mergeJobToLiveHelper;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="structure">The currently selected document structure.</param>
        /// <param name="logfileName">The name of a log file, or <c>null</c>.</param>
        protected StructureUpdateUserData([NotNull] DocumentStructure structure, [CanBeNull] string logfileName)
        {
            // Fail at construction rather than on first use, since every member reads the
            // structure.
            if(structure == null) {
                throw new ArgumentNullException("structure");
            }

            this.structure = structure;
            // A null or empty name leaves the logger null, so callers must check Logger before
            // using it.
            if(!String.IsNullOrEmpty(logfileName)) {
                logger = new StructureUpdateLogger(logfileName);
            }
        }

        /// <summary>
        /// Overridden by derived classes to implement Electric specific updates.
        /// </summary>
        protected virtual void UpdateELDataOverride() {}

        /// <summary>
        /// Overrdden by derived classes to implement Topology specific updates.
        /// </summary>
        protected virtual void UpdateTBDataOverride() {}


        /// <summary>
        /// Updates Electric Data. 
        /// In case that jobs are enabled for EL publisher, this method will create a new job.
        /// This job contains all job-enabled feature classes, to ensure all existing features are available for update.
        /// After the Electric update finish, the open job will be merged to live.
        /// If jobs not enabled, call <see cref="UpdateELDataOverride"/>.
        /// </summary>
        /// <param name="jobName">The name of the new job.</param>
        public void UpdateELData(string jobName)
        {
            // Without jobs the override works straight on live data, with no template, job, merge
            // or cleanup.
            if(!Connection.IsJobEnabled)
            {
                UpdateELDataOverride();
                return;
            }
            //if job enabled, check job state, if not valid, don't create job.
            ValidateJobConfiguration();
            // Remembered before anything changes so that the finally block can restore the user's
            // selection whether the update succeeds or fails.
            Job originalJob=Connection.Jobs.Selected;
            JobTemplate jobTemplate = null;
            Job job = null;
            try
            {
                // The order matters: the template must hold the job-enabled classes before the job
                // is built from it, and the job must be selected before the perimeter is set and
                // the override runs, so that its edits land in this job.
                structure.SendUpdateInfoMessage(Resources.UpdateMessageCreateUpdatingJob);
                // Create Template
                jobTemplate = CreateJobTemplate(Connection.Topics, jobName);
                // Create Job
                job = CreateJob(jobTemplate, jobName);
                //set selected job to this newly created job
                Connection.Jobs.SetSelectedJob(job);
                // Set Job Perimeter to extent of Jobs in template when create the job;
                job.SetJobPerimeter();
                //update
                UpdateELDataOverride();
                
                structure.SendUpdateInfoMessage(Resources.UpdateMessageSubmitUpdatingJob);
                // The merge sits inside the try, so a failed merge also deletes the job.
                MergeJobToLiveHelper.MergeOpenJobToLive(job);
               
            }
            catch(Exception ex)
            {
                structure.SendUpdateInfoMessage(Resources.UpdateMessageDeleteUpdatingJob);
                // Delete Job if job Exception
                string errorMsg;
                // A job that never got created leaves nothing to delete. A failed delete only
                // reports the original message, and the original exception is always rethrown as a
                // StructureUpdateException carrying only its message.
                if(job!=null && !DeleteJob(job, out errorMsg))
                {
                    structure.SendUpdateInfoMessage(ex.Message);
                }
                throw new StructureUpdateException(ex.Message);
            }
            finally
            {
                // The template exists only to create this one job, so it is removed on success and
                // on failure alike.
                if(jobTemplate != null)
                {
                    Connection.JobTemplates.Delete(jobTemplate);
                }
                // After update, restore original job
                Connection.Jobs.SetSelectedJob(originalJob);
            }  
        }

        /// <summary>
        /// Performs the topology specific update within a transaction.
        /// </summary>
        public void UpdateTBData()
        {
            // The override's changes commit together or, on any exception, roll back together.
            using(Transaction transaction = Connection.BeginTransaction())
            {
                try
                {
                    UpdateTBDataOverride();
                    transaction.Commit();
                }
                catch(Exception ex)
                {
                    transaction.Rollback();
                    throw new StructureUpdateException(ex.Message);
                }
            }
        }       
        
        /// <summary>
        /// Opens the log file in an editor. Use <see cref="Logger"/> to retrieve the name of the logfile
        /// if necessary.
        /// </summary>
        public void OpenLogfileInEditor()
        {
            if(Logger != null)
            {
                Logger.OpenLogfileInEditor();
            }
        }
       
        /// <summary>
        /// Use <see cref="ValidateJobConfiguration"/> instead.
        /// </summary>
        [Obsolete("Use method ValidateJobConfiguration instead. errorMsg can be get from the thrown exception Message.")]
        public bool IsThereOpenOrPendingJob([CanBeNull] out string errorMsg)
        {
            // Inverts the new API: the exception message becomes errorMsg and the result becomes
            // true. No exception means false with a null message.
            try
            {
                ValidateJobConfiguration();
                errorMsg = null;
                return false;
            }
            catch(StructureUpdateException suex)
            {
                errorMsg = suex.Message;
            }
            return true;
        }

        /// <summary>
        /// Throws a StructureUpdateException listing every job not in a final state, then checks
        /// that the open job can be merged to live. Returns at once when jobs are disabled.
        /// </summary>
        public void ValidateJobConfiguration()
        {
            // if jobs aren't enabled, then there cannot be open or pending jobs
            if(!Connection.IsJobEnabled)
            {
                return;
            }

            // get a list of open or pending jobs
            ICollection<Job> openOrPendingJobs = Connection.Jobs.GetJobsNotInFinalState();
            if(openOrPendingJobs.Count > 0)
            {
                System.Text.StringBuilder jobNameAndId = new System.Text.StringBuilder();
                foreach(Job openOrPendingJob in openOrPendingJobs)
                {
                    // The resource format takes the job name as {0} and the ID as {1}, and the
                    // entries are appended with no separator beyond what that format supplies.
                    jobNameAndId.Append(String.Format(Resources.ErrorMsg_PendingOrOpenJobs01, openOrPendingJob.Name, openOrPendingJob.ID));
                }
                string errorMsg = String.Format(Resources.ErrorMsg_ThereArePendingOrOpenJobs0, jobNameAndId);
                throw new StructureUpdateException(errorMsg);
            }

            MergeJobToLiveHelper.ValidateOpenToLivePath();
        }

        /// <summary>
        /// Create job template and add all job-enabled feature classes.
        /// </summary>
        /// <param name="topics">Topics.</param>
        /// <param name="templateName">The name of the job template.</param>
        /// <returns>new job template.</returns>
        private JobTemplate CreateJobTemplate(Topics topics, string templateName)
        {
            // Inserted before the feature classes are added. Every job-enabled class of every
            // topic goes in, so all existing features can be edited.
            JobTemplate jobTemplate = new JobTemplate(Connection);
            jobTemplate.Name = GetValidJobTemplateName(templateName);
            Connection.JobTemplates.Insert(jobTemplate);

            foreach(Topic topic in topics)
            {
                foreach(FeatureClass featureClass in topic.FeatureClasses)
                {
                    if(featureClass.IsJobEnabled)
                        jobTemplate.AddFeatureClass(featureClass);
                }
            }
            return jobTemplate;
        }
        
        /// <summary>
        /// Create job with given name.
        /// </summary>
        /// <param name="jobTemplate">Job template to be used to create job.</param>
        /// <param name="jobName">The name of the job.</param>
        /// <returns>new job.</returns>
        private Job CreateJob(JobTemplate jobTemplate, string jobName)
        {
            // The name gets a suffix if taken, so several runs with the same jobName do not
            // collide.
            string jnToUse = GetValidJobName(jobName);
            Job job = new Job(Connection, jobTemplate) { Name = jnToUse };
            Connection.Jobs.AddJob(job);
            return job;
        }

        /// <summary>
        ///  Delete the job given by name.
        /// </summary>
        /// <param name="job">Job to be deleted.</param>
        /// <param name="errorMsg">Error message is job can't be deleted.</param>
        /// <returns><c>true</c> if job was deleted correctly.</returns>
        private bool DeleteJob(Job job, out string errorMsg)
        {
            //Delete State
            JobState jobStateToUse = null;
            // Uses the first state flagged as a delete state. Moving the job into that state is
            // how it gets deleted.
            foreach(JobState jobState in Connection.JobStates)
            {
                if(jobState.DeleteState)
                {
                    jobStateToUse = jobState;
                    break;
                }
            }
            if(jobStateToUse == null)
            {
                errorMsg = Resources.ErrorMsg_CannotFindDeleteJobState;
                return false;
            }
            //change the state of job
            if(!job.ChangeState(jobStateToUse, new System.Collections.Hashtable(0)))
            {
                errorMsg = String.Format(Resources.ErrorMsg_ChangeJobState0Failed, jobStateToUse.Name);
                return false;
            }

            errorMsg = String.Empty;
            return true;
        }
        #region Help method
        /// <summary>
        /// Appends _1, _2 and so on to the original name until it is unused. If "Upd" and "Upd_1"
        /// exist, the result is "Upd_2". The suffix is never stacked onto an earlier attempt.
        /// </summary>
        private string GetValidJobName(string jobName)
        {
            string jobNameToUse = jobName;
            int i = 0;
            while(IsJobNameExisted(jobNameToUse))
            {
                jobNameToUse = jobName + String.Format("_{0}", ++i);
            }
            return jobNameToUse;
        }        

        private string GetValidJobTemplateName(string templateName)
        {
            int count = 0;
            string name = templateName;
            while(Connection.JobTemplates.Contains(name))
            {
                name = templateName + String.Format("_{0}", ++count);
            }
            return name;
        }

        /// <summary>
        /// Case-sensitive, ordinal-style comparison of names.
        /// </summary>
        private bool IsJobNameExisted(string name)
        {
            var jobExist = false;
            foreach(Job job in Connection.Jobs)
            {
                if(job.Name.Equals(name))
                {
                    jobExist = true;
                    break;
                }
            }
            return jobExist;
        }

        #endregion
    }
}
