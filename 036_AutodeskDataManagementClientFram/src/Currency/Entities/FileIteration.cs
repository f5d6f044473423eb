using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// The FileIteration represents a file iteration from within Vault.
    /// </summary>
    public class FileIteration : IEntity, ICloneable, IComparable
    {
        Connection m_vltConn;
        File m_fileProxy;
        EntityCategory m_cat;
        Folder m_parentFolder;
        Link m_linkInfo;
        FileRevisionInfo m_revisionInfo;
        FileLifecycleInfo m_lifecycleInfo;
        EntityClass m_eclass;

        /// <summary>
        /// Constructor used where the parent folder is unknown at time of construction.
        /// </summary>
        /// <param name="vltConn">The Connection that this entity came from</param>
        /// <param name="webServiceFile"></param>
        public FileIteration(Connection vltConn, File webServiceFile)
        {
            this.m_vltConn = vltConn;
            // Sets the proxy and category; it also clears the parent, so the folder-aware
            // constructor must assign the folder after this call.
            this.refreshState(webServiceFile);
        }

        /// <summary>
        /// Constructor used where the parent folder is known at time of construction.
        /// </summary>
        /// <param name="vltConn">The Connection that this entity came from</param>
        /// <param name="folder">The owning parent</param>
        /// <param name="webServiceFile"></param>
        public FileIteration(Connection vltConn, Folder folder, File webServiceFile)
            : this(vltConn, webServiceFile)
        {
            // Runs after the chained constructor, which nulls the parent, so this assignment is
            // the one that survives.
            this.m_parentFolder = folder;
        }

        /// <summary>
        /// Used for cast operations from FileIteration to WebServices File
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static implicit operator File(FileIteration file)
        {
            // Hands out the wrapped record itself; changes made through it affect this iteration
            // too. A null FileIteration throws here.
            return file.m_fileProxy;
        }

        #region Properties
        /// <summary>
        /// Gets the vault to which the file belongs.
        /// </summary>
        public Connection VaultConnection
        {
            get { return this.m_vltConn; }
        }

        /// <summary>
        /// Gets the parent for this file iteration.
        /// </summary>
        public Folder Parent
        {
            get { return this.m_parentFolder; }
            set { this.m_parentFolder = value; }
        }

        /// <summary>
        /// Gets the category for this file iteration.
        /// </summary>
        public EntityCategory Category
        {
            get { return this.m_cat; }
        }

        /// <summary>
        /// If the file is hidden gets true; otherwise false.
        /// </summary>
        public bool IsHidden
        {
            get { return this.m_fileProxy.Hidden; }
        }

        /// <summary>
        /// Gets the checksum of the local file.
        /// </summary>
        public long Checksum
        {
            get { return this.m_fileProxy.Cksum; }
        }

        /// <summary>
        /// Gets the date the file was created.
        /// </summary>
        public DateTime CreateDate
        {
            get { return this.m_fileProxy.CreateDate; }
        }
        
        /// <summary>
        /// Gets the date the file was checked in to the Vault.
        /// </summary>
        public DateTime CheckInDate
        {
            get { return this.m_fileProxy.CkInDate; }
        }

        /// <summary>
        /// Gets the class of the file.
        /// </summary>
        public FileClassification FileClassification
        {
            get { return this.m_fileProxy.FileClass; }
        }

        /// <summary>
        /// Gets the Design Visualization attachment status of the file.
        /// </summary>
        public DesignVisualizationAttachmentStatus DesignVisualizationAttachmentStatus 
        {
            get { return this.m_fileProxy.DesignVisAttmtStatus; }
        }

        /// <summary>
        /// Gets true if the file has been locked; otherwise false.
        /// </summary>
        public bool IsLocked
        {
            get { return this.m_fileProxy.Locked; }
        }

        /// <summary>
        /// Gets the date the file was last modified.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return this.m_fileProxy.ModDate; }
        }

        /// <summary>
        /// Gets the version number of the fileIteration.
        /// </summary>
        public int VersionNumber
        {
            get { return this.m_fileProxy.VerNum; }
        }

        /// <summary>
        /// Gets true if the file has been checked out; otherwise false.
        /// </summary>
        public bool IsCheckedOut
        {
            get { return this.m_fileProxy.CheckedOut; }
        }

        /// <summary>
        /// Gets true if the file is checked out by the current user; otherwise false.
        /// </summary>
        public bool IsCheckedOutToCurrentUser
        {
            get
            {
                //If the file isn't checked out, it can't be checked out to someone.
                if (this.IsCheckedOut == false)
                {
                    return false;
                }
                
                // Compares ids only; a file checked out by the same user on another machine still
                // counts as checked out to the current user.
                return (this.CheckedOutUserId == this.VaultConnection.UserID);
            }
        }

        /// <summary>
        /// Gets the id of the parent folder.
        /// </summary>
        public long FolderId
        {
            get { return this.m_fileProxy.FolderId; }
        }
        
        /// <summary>
        /// Gets the name of the user that created this file.
        /// </summary>
        public string CreateUserName
        {
            get { return this.m_fileProxy.CreateUserName; }
        }

        /// <summary>
        /// Gets the machine name of the computer that checked out this file.
        /// </summary>
        public string CheckedOutMachine
        {
            get { return this.m_fileProxy.CkOutMach; }
        }

        /// <summary>
        /// Gets the spec of the user that checked out this file.
        /// </summary>
        public string CheckedOutSpec
        {
            get { return this.m_fileProxy.CkOutSpec; }
        }

        /// <summary>
        /// Gets the Id of the user that checked out this file.
        /// </summary>
        public long CheckedOutUserId
        { 
            get { return this.m_fileProxy.CkOutUserId; }
        }

        /// <summary>
        /// Gets true if the file is under Change Order's control; otherwise false.
        /// </summary>
        public bool IsControlledByChangeOrder
        {
            get { return this.m_fileProxy.ControlledByChangeOrder; }
        }

        /// <summary>
        /// Gets the comment that was recorded at the file's check-in.
        /// </summary>
        public string Comment
        {
            get { return this.m_fileProxy.Comm; }
        }

        /// <summary>
        /// Gets the size of the file in bytes.
        /// </summary>
        public long Size
        {
            get { return this.m_fileProxy.FileSize; }
        }

        /// <summary>
        /// Gets true if the local file is older than the one in the Vault; otherwise false.
        /// </summary>
        public bool IsOutOfDate
        {
            get { return this.m_fileProxy.FileStatus == FileStatus.NeedsUpdating; }
        }

        /// <summary>
        /// Gets true if the local file is located in the workspace; otherwise false.
        /// </summary>
        public bool IsOnSite
        {
            get { return this.m_fileProxy.IsOnSite; }
            // Writes into the shared server record, so every holder of that record sees the
            // change.
            internal set { this.m_fileProxy.IsOnSite = value; }
        }

        /// <summary>
        /// Gets the max checked-in version of this file
        /// </summary>
        public int MaxCheckedInVersionNumber 
        {
            get { return this.m_fileProxy.MaxCkInVerNum; }
        }

        /// <summary>
        /// Provides access to any revision information associated with this FileIteration.
        /// </summary>
        public FileRevisionInfo RevisionInfo
        {
            get 
            {
                if (this.m_revisionInfo == null)
                {
                    // Built lazily once over the current proxy and kept after that.
                    this.m_revisionInfo = new FileRevisionInfo(this.m_fileProxy);
                }

                return this.m_revisionInfo;
            }
        }

        /// <summary>
        /// Provides access to any lifecycle information associated with this FileIteration.
        /// </summary>
        public FileLifecycleInfo LifecycleInfo
        {
            get 
            {
                if (this.m_lifecycleInfo == null)
                {
                    // Cached on first use like RevisionInfo.
                    this.m_lifecycleInfo = new FileLifecycleInfo(this.m_fileProxy);
                }

                return this.m_lifecycleInfo;
            }
        }
        #endregion

        #region Local methods
        void refreshState(File serverState)
        {
            this.m_fileProxy = serverState;
            //Grab the category only if we have something to grab with.
            if (this.m_fileProxy.Cat != null && this.m_vltConn != null)
            {
                this.m_cat = this.m_vltConn.CategoryManager.FindCategory(this.m_fileProxy.Cat.CatId);
            }
            //reset the parent
            this.m_parentFolder = null;
        }
        #endregion

        #region IEntity Members

        
        /// <summary>
        /// Gets true if this iteration is the latest version; otherwise False.
        /// </summary>
        public bool IsLatestVersion
        {
            get
            {
                // A checked-out iteration is one version past the highest checked-in one; e.g. max
                // checked-in 4 means latest is 5 when checked out, 4 otherwise.
                return ((this.m_fileProxy.CheckedOut == true && this.VersionNumber == (this.MaxCheckedInVersionNumber + 1)) ||
                        (this.m_fileProxy.CheckedOut == false && this.VersionNumber == this.MaxCheckedInVersionNumber));
            }
        }

        
        /// <summary>
        /// Gets the EntityClass this object represents
        /// </summary>
        public EntityClass EntityClass
        {
            get
            {
                if (this.m_eclass == null)
                {
                    // Looked up once per instance through the connection; a null connection throws
                    // here.
                    this.m_eclass = this.m_vltConn.ConfigurationManager.GetEntityClass("FILE");
                }
                return this.m_eclass;
            }
        }

        /// <summary>
        /// Gets the unique id of this file.
        /// </summary>
        public long EntityIterationId
        {
            get { return this.m_fileProxy.Id; }
        }

        
        /// <summary>
        /// Gets the master id of this file.
        /// </summary>
        public long EntityMasterId
        {
            get { return this.m_fileProxy.MasterId; }
        }

        
        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public string EntityName
        {
            get
            {
                // Cloaked files show a placeholder name instead of the real one, so ToString and
                // sorting by name see the placeholder.
                return this.IsCloaked ? Resource.CloakedData : this.m_fileProxy.Name;
            }
        }

        /// <summary>
        /// Gets a boolean vaule indicating whether this file has been cloaked.  Cloaked entites will not provide access to
        /// certain properties.
        /// </summary>
        public bool IsCloaked
        {
            get { return this.m_fileProxy.Cloaked; }
        }

        /// <summary>
        /// If link info is available, the value will not be null.  Depending on the
        /// context in which this IEntity is used, this value may or may not be available.
        /// Check for null.
        /// </summary>
        public Link LinkInfo
        {
            get { return this.m_linkInfo; }
            set { this.m_linkInfo = value; }
        }

        #endregion

        #region System.Object overrides
        /// <summary>
        /// Two iterations are equal when ids match and neither has link info, or when both have
        /// link info with the same LinkId.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null
                || obj.GetType() != this.GetType())
                return false;
            bool retVal = ((FileIteration)obj).EntityIterationId == this.EntityIterationId;
            if(retVal == true)
            {
                //Check to see if the link info is equal too.
                if((this.LinkInfo == null && ((FileIteration)obj).LinkInfo != null) ||
                   (this.LinkInfo != null && ((FileIteration)obj).LinkInfo == null))
                {
                    retVal = false;
                }
            }
            // When both carry links only LinkId decides, even if the iteration ids differ,
            // overriding the id result.
            if (this.LinkInfo != null && ((FileIteration)obj).LinkInfo != null)
            {
                retVal = this.LinkInfo.LinkId == ((FileIteration)obj).LinkInfo.LinkId;
            }
            return retVal;
        }

        public override int GetHashCode()
        {
            // Hashes on the same key Equals decides by: LinkId when linked, iteration id
            // otherwise.
            if (this.LinkInfo == null)
            {
                return this.EntityIterationId.GetHashCode();
            }
            else
            {
                return this.LinkInfo.LinkId.GetHashCode();
            }
        }

        public override string ToString()
        {
            return this.EntityName;
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Shares the same server record with the original; the chained constructor also clears
            // the parent before it is copied below.
            FileIteration fileClone = new FileIteration(this.m_vltConn, this.m_fileProxy);
            if(this.m_parentFolder != null)
            {
                // The parent chain is cloned recursively, one Folder per ancestor.
                fileClone.m_parentFolder = (Folder)this.m_parentFolder.Clone();
            }
            if(this.LinkInfo != null)
            {
                fileClone.LinkInfo = new Link(this.LinkInfo);
            }
            if(this.Category != null)
            {
                fileClone.m_cat = new EntityCategory(this.Category);
            }
            return fileClone;
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            FileIteration iteration = obj as FileIteration;
            if (iteration != null)
            {
                // Orders by version number only; files of different masters compare by version
                // alone. Anything not a FileIteration, null included, throws.
                return this.VersionNumber - iteration.VersionNumber;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        #endregion
    }
}
