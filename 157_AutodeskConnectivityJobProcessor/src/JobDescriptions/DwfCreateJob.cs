using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Connectivity.JobProcessor.Extensibility.JobDescriptions
{
    /// <summary>
    /// Internal only. Represents the job descriptions to create dwf files.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DwfCreateJob : IJob
    {
        public const string DwfCreateJobTypePrefix = "Autodesk.Vault.DWF.Create";
        private const string ParamName_FileVersionId = "FileVersionId";

        #region Members
        private long    mId;
        private string  mVaultName;
        private long    mFileVersionId;
        private string  mJobType;
        private string  mDescription;
        private int     mPriority;
        #endregion

        /// <summary>
        /// Initializes a new instance of the DwfCreateJob class.
        /// </summary>
        /// <param name="vaultName">Vault name</param>
        /// <param name="fileVersionId">file version id</param>
        /// <param name="fileName">file name</param>
        public DwfCreateJob(string vaultName,
                         long fileVersionId,
                         string fileName)
        {
            // An id of -1 means the job was built locally and has not been assigned a queue id.
            mId = -1;
            mVaultName = vaultName;
            System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
 	        // The job type is the prefix plus the file extension with its dot, for example
 	        // "Autodesk.Vault.DWF.Create.dwg" for "a.dwg"; with no extension it is the bare
 	        // prefix.
 	        mJobType = DwfCreateJobTypePrefix + fi.Extension;
            mDescription = string.Format(Resource.dwfCreateJobDescription, fileName);
            mFileVersionId = fileVersionId;
            mPriority = 10;

        }

        /// <summary>
        /// Initializes a new instance of the DwfCreateJob class.
        /// </summary>
        /// <param name="job">job to convert into DwfCreateJob class</param>
        public DwfCreateJob(IJob job)
        {
            // verify the job type is the correct
            if (!job.JobType.Substring(0, DwfCreateJobTypePrefix.Length).ToLower().Equals(DwfCreateJobTypePrefix.ToLower()))
            {
                throw new JobFrameworkException(Resource.errorJobTypeError);
            }

            // validate the job parameters
            try
            {
                mId = job.Id;
                mJobType = job.JobType;
                // A missing key or a non-numeric value falls to the catch and becomes a parameter
                // error.
                mFileVersionId = Convert.ToInt64(job.Params[ParamName_FileVersionId]);
                mVaultName = job.VaultName;
                mDescription = job.Description;
                mPriority = job.Priority;
            }
            catch
            {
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
            // Priority may be changed after construction, for example to move a job ahead of
            // others in the queue.
            set { mPriority = value; }
        }

        /// <summary>
        /// Job parameters
        /// </summary>
        public Dictionary<string, string> Params
        {
            get 
            {
                // The only parameter is the file version id, built fresh on each read, so edits to
                // the returned dictionary do not change the job.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(ParamName_FileVersionId, mFileVersionId.ToString());
                return dict; 
            }
        }
    }
}
