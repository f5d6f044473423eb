/*
 * Wraps a revision-block update job in two ways: built from a vault name, file version id, view
 * option and file name for queueing, or rebuilt from an existing IJob whose type starts with the
 * prefix. The file version id and view option travel as strings in Params, and the rebuilding
 * constructor reads them back under the same keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Connectivity.JobProcessor.Extensibility.JobDescriptions
{
    /// <summary>
    /// Internal only. Represents the jobs to update to the latest title block 
    /// from the revisiontable for all drawings them update output data sheets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UpdateRevisionBlockJob : IJob
    {
        #region constants
        public const string UpdateRevisionBlockPrefix = "Autodesk.Vault.UpdateRevisionBlock";
        public const string ParamName_FileVersionId = "FileVersionId";
        public const string ParamName_UpdateViewOption = "UpdateViewOption";
        #endregion

        #region private members
        private long m_id;
        private string m_vaultName;
        private long m_fileVersionId;
        private bool m_updateViewOption;
        private string m_jobType;
        private string m_description;
        private int m_priority;
        #endregion

        #region constructor
        public UpdateRevisionBlockJob(string vaultName, long fileVersionId, bool updateViewOption, string fileName)
        {
            m_id = -1;
            m_vaultName = vaultName;
            m_fileVersionId = fileVersionId;
            m_updateViewOption = updateViewOption;
            m_description = string.Format(Resource.IDS_UPDATERT_DESCRIPTION, fileName);
            System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
            // The extension keeps its leading dot, so a file name ending in plan.dwg gives
            // Autodesk.Vault.UpdateRevisionBlock.dwg, and a name with no extension gives the bare
            // prefix.
            m_jobType = UpdateRevisionBlockPrefix + fi.Extension;
            m_priority = 10;
        }

        /// <summary>
        /// The type check compares only the first characters of the job type to the prefix,
        /// ignoring case, so any extension suffix passes; a mismatch throws JobFrameworkException.
        /// </summary>
        public UpdateRevisionBlockJob(IJob job)
        {
            // verify the job type is the correct
            if(!job.JobType.Substring(0, UpdateRevisionBlockPrefix.Length).ToLower().Equals(UpdateRevisionBlockPrefix.ToLower()))
            {
                throw new JobFrameworkException(Resource.errorJobTypeError);
            }

            m_id = job.Id;
            m_jobType = job.JobType;
            // These reads are not wrapped in a try block, so a missing key or a non-numeric id
            // raises the dictionary or Convert exception itself.
            m_fileVersionId = Convert.ToInt64(job.Params[ParamName_FileVersionId]);
            // Only the exact string True, which bool.ToString and Params produce, gives true; any
            // other value, lowercase true included, gives false.
            m_updateViewOption = job.Params[ParamName_UpdateViewOption] == true.ToString() ? true : false;
            m_vaultName = job.VaultName;
            m_description = job.Description;
            m_priority = job.Priority;
        }

        #endregion

        #region public class properties
    
        public long FileversionId 
        { 
            get{ return m_fileVersionId; }
        }

        public bool UpdateViewOption
        {
            get { return m_updateViewOption; }
        }

        public long Id 
        { 
            get{ return m_id; }
        }

        public string VaultName 
        { 
            get{ return m_vaultName; }
        }

        public string JobType 
        { 
            get{ return m_jobType; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public int Priority
        { 
            get { return m_priority; }
            set { m_priority = value; }
        }

        /// <summary>
        /// A new dictionary is built on every read, so changes made to the returned one are not
        /// kept.
        /// </summary>
        public Dictionary<string, string> Params
        {
            get 
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(ParamName_FileVersionId, m_fileVersionId.ToString());
                dict.Add(ParamName_UpdateViewOption, m_updateViewOption.ToString());
                return dict; 
            }
        }
        
        #endregion
    }
}
