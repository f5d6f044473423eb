using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// Represents a Vault folder.
    /// </summary>
    public class Folder : System.ICloneable, IEntity
    {
        /// <summary>
        /// Name of the vault root folder, compared exactly by IsVaultRoot.
        /// </summary>
        private const string VaultRoot = "$";
        Folder m_parentFolder;
        Autodesk.Connectivity.WebServices.Folder m_folderProxy;
        Link m_linkInfo;
        EntityCategory m_cat;
        Connection m_vltConn;
        EntityClass m_eclass;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        /// <param name="vltConn">The vlt conn.</param>
        /// <param name="webServiceFolder">The web service folder.</param>
        public Folder(Connection vltConn, Autodesk.Connectivity.WebServices.Folder webServiceFolder)
        {
            this.m_vltConn = vltConn;
            // Also clears the parent; it must be assigned after construction.
            this.refreshState(webServiceFolder);
        }

        /// <summary>
        /// Used for cast operations from Folder to WebServices Folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static implicit operator Autodesk.Connectivity.WebServices.Folder(Folder folder)
        {
            // Returns the wrapped record itself, not a copy; a null Folder throws.
            return folder.m_folderProxy;
        }

        /// <summary>
        /// Gets the id of this folder.
        /// </summary>
        public long Id
        {
            get { return this.m_folderProxy.Id; }
        }

        /// <summary>
        /// Gets the id of the parent folder.
        /// </summary>
        public long ParentId
        {
            get { return this.m_folderProxy.ParId; }
        }

        /// <summary>
        /// Gets or sets the parent folder of this folder.
        /// </summary>
        public Folder Parent
        {
            get 
            {
            return this.m_parentFolder; 
            }
            set 
            {
                this.m_parentFolder = value;
            }
        }

        /// <summary>
        /// Gets the full name of this folder.
        /// </summary>
        public string FullName
        {
            get { return this.m_folderProxy.FullName; }
        }
        
        /// <summary>
        /// Gets the full UNC name of this folder (includes server name).
        /// </summary>
        public string FullUncName
        {
            get { return this.m_folderProxy.FullUncName; }
        }

        /// <summary>
        /// Gets the folder path;
        /// </summary>
        public string FolderPath
        {
            get 
            {
                return VaultFolderUtil.GetParentFolderPath(this.m_folderProxy.FullName);
            }
        }

        /// <summary>
        /// Gets the category for this folder.
        /// </summary>
        public EntityCategory Category
        {
            get { return this.m_cat; }
        }

        /// <summary>
        /// Gets true if this folder is locked; otherwise false.
        /// </summary>
        public bool Locked
        {
            get { return this.m_folderProxy.Locked;}
        }

        /// <summary>
        /// Gets the number of children for this folder.
        /// </summary>
        public int NumberOfChildren
        {
            get { return this.m_folderProxy.NumClds; }
            // Writes into the shared server record.
            internal set { this.m_folderProxy.NumClds = value; }
        }

        /// <summary>
        /// Gets the userId of the user that created this folder.
        /// </summary>
        public long CreateUserId
        {
            get { return this.m_folderProxy.CreateUserId; }
        }

        /// <summary>
        /// Gets the user name of the user that created the folder.
        /// </summary>
        public string CreateUserName
        {
            get { return this.m_folderProxy.CreateUserName; }
        }

        /// <summary>
        /// Gets the date on which this folder was created.
        /// </summary>
        public System.DateTime CreateDate
        {
            get { return this.m_folderProxy.CreateDate; }
        }

        /// <summary>
        /// Gets a boolean value descibing if this folder is under a Library folder.
        /// </summary>
        public bool IsLibraryFolder 
        {
            get { return this.m_folderProxy.IsLib;}
        }

        /// <summary>
        /// Gets a boolean value describing if this folder is the vault root.
        /// </summary>
        public bool IsVaultRoot
        {
            // Ordinal, case-sensitive comparison; a null FullName throws.
            get { return this.FullName.Equals(VaultRoot); }
        }
#region IEntity Members


        /// <summary>
        /// Gets the EntityClass this object represents
        /// </summary>
        public EntityClass EntityClass
        {
            get
            {
                if (this.m_eclass == null)
                {
                    // Cached per instance; a null connection throws here.
                    this.m_eclass = this.m_vltConn.ConfigurationManager.GetEntityClass("FLDR");
                }
                return this.m_eclass;
            }
        }

        /// <summary>
        /// Gets the unique id of this folder.
        /// </summary>
        public long EntityIterationId
        {
            // Folders have no iterations, so iteration and master ids are both the folder id.
            get { return this.Id; }
        }
        
        /// <summary>
        /// Gets the master id of this folder.
        /// </summary>
        public long EntityMasterId
        {
            get { return this.Id; }
        }

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public string EntityName
        {
            get{ return this.m_folderProxy.Name;}
        }

        /// <summary>
        /// Gets a boolean value indicating whether this file has been cloaked.  Cloaked entites will not provide access to
        /// certain properties.
        /// </summary>
        public bool IsCloaked
        {
            get { return this.m_folderProxy.Cloaked; }
        }

        /// <summary>
        /// If link info is available, the value will not be null.  Depending on the
        /// context in which this IEntity is used, this value may or may not be available.
        /// Check for null
        /// </summary>
        public Currency.Entities.Link LinkInfo
        {
            get { return this.m_linkInfo; }
            set { this.m_linkInfo = value; }
        }
#endregion

#region ICloneable Members

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A copy of the folder.</returns>
        public object Clone()
        {
            // Shares the server record with the original, and the parent chain is cloned
            // recursively.
            Folder folderClone = new Folder(this.m_vltConn, this.m_folderProxy);
            if(this.m_parentFolder != null)
            {
                folderClone.m_parentFolder = (Folder)this.m_parentFolder.Clone();
            }
            if(this.LinkInfo != null)
            {
                folderClone.m_linkInfo = new Link(this.LinkInfo);
            }
            if(this.Category != null)
            {
                folderClone.m_cat = new EntityCategory(this.Category);
            }
            return folderClone;
        }
#endregion
        
        #region System.Object overrides
        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare to this instance.</param>
        /// <returns>True if the specified object is equal to this instance; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // The type test makes the later is check redundant; subclasses never equal a Folder.
            if (obj == null
                || obj.GetType() != this.GetType() || (obj is Folder == false))
                return false;
            bool retVal = ((Folder)obj).Id == this.Id;
            if(retVal == true)
            {
                //Check to see if the link info is equal too.
                if((this.LinkInfo == null && ((Folder)obj).LinkInfo != null) || 
                   (this.LinkInfo != null && ((Folder)obj).LinkInfo == null))
                {
                    retVal = false;
                }
            }
            // When both are linked only LinkId decides, even if the folder ids differ.
            if(this.LinkInfo != null && ((Folder)obj).LinkInfo != null)
            {
                retVal = this.LinkInfo.LinkId == ((Folder)obj).LinkInfo.LinkId;
            }
            return retVal;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            // Hashes on the same key Equals decides by.
            if (this.LinkInfo == null)
            {
                return this.Id.GetHashCode();
            }
            else
            {
                return this.LinkInfo.LinkId.GetHashCode();
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.</returns>
        public override string ToString()
        {
            return this.EntityName;
        }
        #endregion
        
        #region Local methods
        private void refreshState(Autodesk.Connectivity.WebServices.Folder serverState)
        {
            this.m_folderProxy = serverState;
            //Grab the Category only if we have something to grab with.
            if (this.m_folderProxy.Cat != null && this.m_vltConn != null)
            {
                this.m_cat = this.m_vltConn.CategoryManager.FindCategory(this.m_folderProxy.Cat.CatId);
            }
            //reset the parent.
            this.m_parentFolder = null;
        }
        #endregion
    }
}
