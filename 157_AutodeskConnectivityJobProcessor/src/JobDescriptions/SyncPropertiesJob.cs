using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Connectivity.JobProcessor.Extensibility.JobDescriptions
{
    /// <summary>
    /// Internal only. Represents the job descriptions to syncronize
    /// the property metadata.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SyncPropertiesJob : IJob
    {
        public const string SynchronizePropertiesJobTypePrefix = "Autodesk.Vault.SyncProperties";
        private const string ParamName_FileVersionId           = "FileVersionId";
        private const string ParamName_QueueCreateDwfJobOnCompletion = "QueueCreateDwfJobOnCompletion";

        #region Members

        private long        mId;
        private string      mVaultName;
        private long        mFileVersionId;
        private bool        mQueueCreateDwfJobOnCompletion;
        private string      mJobType;
        private string      mDescription;
        private int         mPriority;
        #endregion

        /// <summary>
        /// Initializes a new instance of the SyncPropertiesJob class.
        /// </summary>
        /// <param name="vaultName">Vault name</param>
        /// <param name="fileVersionId">file version id</param>
        /// <param name="fileName">file name</param>
        /// <param name="queueCreateDwfJobOnCompletion">queue dwf create job on completion</param>
        public SyncPropertiesJob(string vaultName, long fileVersionId, string fileName, bool queueCreateDwfJobOnCompletion)
        {
            // An id of -1 marks a job built locally that has no queue id yet.
            mId                            = -1;
            mVaultName                     = vaultName;
            System.IO.FileInfo fi          = new System.IO.FileInfo(fileName);
            // The job type is the prefix plus the file extension including its dot, so "part.ipt"
            // yields "Autodesk.Vault.SyncProperties.ipt"; a name without an extension yields the
            // bare prefix.
            mJobType                       = SynchronizePropertiesJobTypePrefix + fi.Extension;
            mQueueCreateDwfJobOnCompletion = queueCreateDwfJobOnCompletion;
            // Every locally built job starts at priority 10; this class exposes no setter to
            // change it.
            mPriority                      = 10;
            // Give specific description if job user requests that the job processor 
            // queue the dwf create job on completion
            if (mQueueCreateDwfJobOnCompletion)
            {
                // The description resource is formatted with the file name as its only argument,
                // so its text should use only the {0} placeholder.
                mDescription = string.Format(Resource.syncPropJobDescriptionQueueDwfCreateJob, fileName);
            }
            else
            {
                mDescription = string.Format(Resource.syncPropJobDescription, fileName);
            }
	        mFileVersionId                 = fileVersionId;

        }

        /// <summary>
        /// Initializes a new instance of the SyncPropertiesJob class.
        /// </summary>
        /// <param name="job">job to convert into SyncPropertiesJob class</param>
        public SyncPropertiesJob(IJob job)
        {
            // verify the job type is the correct
            if (!job.JobType.Substring(0, SynchronizePropertiesJobTypePrefix.Length).ToLower().Equals(SynchronizePropertiesJobTypePrefix.ToLower()))
            {
                throw new JobFrameworkException(Resource.errorJobTypeError);
            }

            // validate the job parameters
            try
            {
                mId                     = job.Id;
                mJobType                = job.JobType;
                // A missing or non-numeric FileVersionId goes to the outer catch and surfaces as a
                // parameter error.
                mFileVersionId          = Convert.ToInt64(job.Params[ParamName_FileVersionId]);
                mVaultName              = job.VaultName;
                mDescription            = job.Description;
                mPriority               = job.Priority;
                // Defaults to false so that jobs queued without this parameter still load.
                mQueueCreateDwfJobOnCompletion = false;
                try
                {
                    // A missing key or a value that is not "True" or "False" is swallowed by the
                    // inner catch, leaving the flag false.
                    mQueueCreateDwfJobOnCompletion = Convert.ToBoolean(job.Params[ParamName_QueueCreateDwfJobOnCompletion]);
                }
                catch
                {
                    // in case the queue dwf create job on completion param is not used in the SyncPropertiesJob, include it here for compatibility
                }
            }
            catch
            {
                // Any failure reading the required values is reported as one parameter error; the
                // original exception is dropped.
                throw new JobFrameworkException(Resource.errorJobParamError);
            }
        }

        /// <summary>
        /// File version id
        /// </summary>
        public long FileVersionId
        {
            get { return mFileVersionId; }
        }

        /// <summary>
        /// Flag to queue dwf creation job once synchronize properties
        /// job has completed successfully
        /// </summary>
        public bool QueueCreateDwfJobOnCompletion
        {
            get { return mQueueCreateDwfJobOnCompletion; }
        }

        /// <summary>
        /// Job id
        /// </summary>
        public long Id
        {
            get { return mId; }
        }

        /// <summary>
        /// Vault name
        /// </summary>
        public string VaultName
        {
            get { return mVaultName; }
        }

        /// <summary>
        /// Job type
        /// </summary>
        public string JobType
        {
            get { return mJobType; }
        }

        /// <summary>
        /// Job description
        /// </summary>
        public string Description
        {
            get { return mDescription; }
        }

        /// <summary>
        /// Job priority
        /// </summary>
        public int Priority
        {
            get { return mPriority; }
        }

        /// <summary>
        /// Job parameters
        /// </summary>
        public Dictionary<string, string> Params
        {
            // A new dictionary is built on every read, so changes made to it are not kept by the
            // job. Booleans are written as "True" or "False".
            get
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(ParamName_FileVersionId, mFileVersionId.ToString());
                dict.Add(ParamName_QueueCreateDwfJobOnCompletion, mQueueCreateDwfJobOnCompletion.ToString());
                return dict;
            }
        }

    }
}
