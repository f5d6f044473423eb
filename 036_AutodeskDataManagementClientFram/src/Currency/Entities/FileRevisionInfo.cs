using System;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// Provides access to FileIteration's Revision information.
    /// </summary>
    public class FileRevisionInfo
    {
        /// <summary>
        /// Reads the shared server record each time, so values follow changes to it.
        /// </summary>
        File m_fileProxy;

        public FileRevisionInfo(File webServicesFile)
        {
            this.m_fileProxy = webServicesFile;
        }

        #region Public Properties

        /// <summary>
        /// Gets the label for the revision on the file.
        /// </summary>
        public string RevisionLabel 
        { 
            get 
            { 
                if(this.m_fileProxy.FileRev != null)
                {
                    return this.m_fileProxy.FileRev.Label;
                }
                // No revision data yields an empty label; the id getters use -1 for the same case.
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the revision's id  for the file
        /// </summary>
        public long RevisionId
        {
            get
            {
                if (this.m_fileProxy.FileRev != null)
                {
                    return this.m_fileProxy.FileRev.RevId;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the revision's schema id for the file
        /// </summary>
        public long RevSchemaId
        {
            get
            {
                if (this.m_fileProxy.FileRev != null)
                {
                    return this.m_fileProxy.FileRev.RevDefId;
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets true if the file iteration is the Tip Version of the Tip Revision; otherwise false.
        /// </summary>
        public bool IsTipVersionOfTipRevision
        {
            get
            {
                // Tip revision and tip version at once: this revision is the highest and this file
                // is its newest iteration.
                if ( (this.m_fileProxy.FileRev != null) &&
                    this.m_fileProxy.FileRev.RevId == this.m_fileProxy.FileRev.MaxRevId &&
                    this.m_fileProxy.Id == this.m_fileProxy.FileRev.MaxFileId)
                {
                    return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// Gets true if the file iteration is the Tip Released Version of the Tip Revision; otherwise false.
        /// </summary>
        public bool IsTipReleasedOfTipRevision
        {
            get
            {
                // As above but against the newest released iteration of the tip revision.
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.FileRev.RevId == this.m_fileProxy.FileRev.MaxRevId &&
                    this.m_fileProxy.Id == this.m_fileProxy.FileRev.MaxConsumeFileId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets true if the file iteration is the Tip Version of one of the Historical Revisions; otherwise false.
        /// </summary>
        public bool IsTipVersionOfHistoricalRevision
        {
            get
            {
                // Older revision whose newest iteration is this file.
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.FileRev.RevId != this.m_fileProxy.FileRev.MaxRevId &&
                    this.m_fileProxy.Id == this.m_fileProxy.FileRev.MaxFileId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets true if the file iteration is the Tip Released Version of one of the Historical Revisions; otherwise false.
        /// </summary>
        public bool IsTipReleasedOfHistoricalRevision
        {
            get
            {
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.FileRev.RevId != this.m_fileProxy.FileRev.MaxRevId &&
                    this.m_fileProxy.Id == this.m_fileProxy.FileRev.MaxConsumeFileId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets true if the file is the Tip Version of the Current Revision; otherwise false.
        /// </summary>
        public bool IsTipVersionOfCurrentRevision
        {
            get
            {
                // Ignores whether the revision is the tip.
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.Id == this.m_fileProxy.FileRev.MaxFileId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets true if the file is the Tip Released Version of the Current Revision; otherwise false.
        /// </summary>
        public bool IsTipReleasedOfCurrentRevision
        {
            get
            {
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.Id == this.m_fileProxy.FileRev.MaxConsumeFileId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets true if the Revision is the Tip Revision; otherwise false.
        /// </summary>
        public bool IsTipRevision
        {
            get
            {
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.FileRev.RevId == this.m_fileProxy.FileRev.MaxRevId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets true if the Revision has at least one Released Version; otherwise false.
        /// </summary>
        public bool HasReleasedVersion
        {
            get
            {
                // -1 in MaxConsumeFileId marks a revision with no released version.
                if (this.m_fileProxy.FileRev != null &&
                    this.m_fileProxy.FileRev.MaxConsumeFileId != -1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the revisions target version id
        /// </summary>
        /// <returns>The target version or -1 if there isn't one
        /// </returns>
        public long GetTargetVersionId(bool releasedBiased)
        {
            // Stays -1 when the file has no revision data.
            long targetVersion = -1;
            if (this.m_fileProxy.FileRev != null)
            {
                if (!this.IsNullRevision)
                {
                    // Released bias picks the newest released iteration only when one exists, else
                    // falls back to the newest iteration.
                    if (releasedBiased && this.HasReleasedVersion)
                    {
                        targetVersion = this.m_fileProxy.FileRev.MaxConsumeFileId;
                    }
                    else
                    {
                        targetVersion = this.m_fileProxy.FileRev.MaxFileId;
                    }
                }
                else
                {
                    // The null revision always targets the newest iteration, whatever the bias.
                    targetVersion = this.m_fileProxy.FileRev.MaxFileId;
                }
            }
            return targetVersion;
        }

        /// <summary>
        /// Gets the revision order.
        /// </summary>
        public float Order
        {
            get
            {
                if (this.m_fileProxy.FileRev != null)
                {
                    return this.m_fileProxy.FileRev.Order;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets if the FileIteration is the Null Revision; otherwise false.
        /// </summary>
        public bool IsNullRevision
        {
            get
            {
                // Missing revision data and a schema id of 0 both count as the null revision.
                if (this.m_fileProxy.FileRev == null || 
                    this.m_fileProxy.FileRev.RevDefId == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the tip released file iteration in the revision.
        /// </summary>
        public long MaxConsumeFileId
        {
            // Unlike the other getters this has no null check and throws when revision data is
            // absent.
            get { return this.m_fileProxy.FileRev.MaxConsumeFileId; }
        }

        /// <summary>
        /// Gets the latest file iteration version in the revision.
        /// </summary>
        public long MaxFileId
        {
            // Throws like MaxConsumeFileId when there is no revision data.
            get { return this.m_fileProxy.FileRev.MaxFileId; }
        }
        #endregion
    }
}
