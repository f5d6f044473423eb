using System;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// Lifecycle view over a server File record, with empty or -1 values when the file has no
    /// lifecycle.
    /// </summary>
    public class FileLifecycleInfo
    {
        File m_fileProxy;
        
        public FileLifecycleInfo(File webServicesFile)
        {
            this.m_fileProxy = webServicesFile;
        }

        #region Public Properties

        /// <summary>
        /// Gets the name of the file's lifecycle state.
        /// </summary>
        public string StateName
        {
            get
            {
                if (this.m_fileProxy.FileLfCyc != null)
                {
                    return this.m_fileProxy.FileLfCyc.LfCycStateName;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Gets the Id of the the file's lifecycle definition.
        /// </summary>
        public long DefinitionId
        {
            get
            {
                if (this.m_fileProxy.FileLfCyc != null)
                {
                    return this.m_fileProxy.FileLfCyc.LfCycDefId;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the Id of the file's current lifecycle state.
        /// </summary>
        public long StateId
        {
            get
            {
                if (this.m_fileProxy.FileLfCyc != null)
                {
                    return this.m_fileProxy.FileLfCyc.LfCycStateId;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets true if the file's lifecycle definition is designed to be consumed; otherwise
        /// false.
        /// </summary>
        public bool IsConsumable
        {
            get
            {
                // False both when there is no lifecycle and when it is not consumable.
                return ((this.m_fileProxy.FileLfCyc != null) && this.m_fileProxy.FileLfCyc.Consume);
            }
        }
        #endregion
    }
}
