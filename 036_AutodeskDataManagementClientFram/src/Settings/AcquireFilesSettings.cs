using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    /// <summary>
    /// Encapsulates the AcquireFileSettings
    /// </summary>
    public class AcquireFilesSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// A bit flag indicator.  Indicates how a file is to be acquired.
        /// </summary>
        [Flags]
        public enum AcquisitionOption
        {
            /// <summary>
            /// No action will be taken.
            /// </summary>
            NoAction            =   0,
            /// <summary>
            /// The file should be downloaded as a read-only or 'latest' version.
            /// </summary>
            Download            =   1,
            /// <summary>
            /// The file should be checked out.
            /// </summary>
            Checkout            =   2
        }

        /// <summary>
        /// Primary key for DefaultAcquisitionOption attribute.
        /// </summary>
        internal const string DefaultAcquisitionOptionProperty = "DefaultAcquisitionOption";

        /// <summary>
        /// Primary Key for OrganizeFilesRelativeToCommonVaultRoot attribute.
        /// </summary>
        internal const string OrganizeFilesRelativeToCommonVaultRootProperty = "OrganizeFilesRelativeToCommonVaultRoot";

        /// <summary>
        /// Primary key for property LocalPath.
        /// </summary>
        internal const string LocalPathProperty = "LocalPath";

        private FolderPathAbsolute m_downloadPath = null;
        private AcquireFilesModel m_model = null;

        private AcquireFilesSettings.AcquisitionOption m_defaultAcquisitionOption;
        private bool m_OrganizeFilesRelativeToCommonVaultRoot;

        private List<IEntity> m_initialEntitiesToAcquire = new List<IEntity>();

        // set of files to acquire with their individuall configuration.
        private Dictionary<FileIteration, Tuple<AcquisitionOption, FilePathAbsolute>> m_initialConfiguredFilesToAcquire
            = new Dictionary<FileIteration, Tuple<AcquisitionOption, FilePathAbsolute>>();
            
        /// <summary>
        /// Constructor.
        /// </summary>
        public AcquireFilesSettings(Connection vltConn, bool updateFileReferences = true)
        {
            VaultConnection = vltConn;
            // OptionsResolution is still null at this point, which is harmless because null skips
            // the TargetDirectory copy anyway.
            LocalPath = null;
            DefaultAcquisitionOption = AcquisitionOption.Download;
            OrganizeFilesRelativeToCommonVaultRoot = true;
            CreateMetaDataFile = true;
            OptionsExtensibility = new AcquireFileExtensibilityOptions();
            OptionsResolution = new AcquireFileResolutionOptions();
            // The pre-file default behaviour skips any file that needs a remote-site sync while
            // this is Validate, so by default such files are left alone.
            OptionsResolution.SyncWithRemoteSiteSetting = SyncWithRemoteSite.Validate;
            // With NoOverwrite, the pre-file default behaviour skips files with local edits, and
            // files checked out here that already exist on disk.
            OptionsResolution.OverwriteOption = AcquireFileResolutionOptions.OverwriteOptions.NoOverwrite;
            // Without this model, the LocalPath setter has no TargetDirectory to copy into, and
            // references are not updated.
            if (updateFileReferences)
                OptionsResolution.UpdateReferencesModel = new UpdateFileReferencesModel();
            OptionsThreading = new AcquireFileThreadingOptions();
            OptionsRelationshipGathering = new RelationshipGatheringSettings();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public AcquireFilesSettings(AcquireFilesSettings src)
        {
            VaultConnection = src.VaultConnection;
            // OptionsResolution is not yet assigned here, so this does not write TargetDirectory.
            // The shared resolution options assigned below already carry the source's value.
            LocalPath = src.LocalPath;
            DefaultAcquisitionOption = src.DefaultAcquisitionOption;
            OrganizeFilesRelativeToCommonVaultRoot = src.OrganizeFilesRelativeToCommonVaultRoot;
            CreateMetaDataFile = src.CreateMetaDataFile;
            OptionsRelationshipGathering = new RelationshipGatheringSettings(src.OptionsRelationshipGathering);
            // The extensibility, resolution and threading options are shared by reference with the
            // source. A handler, overwrite setting or cancellation on one therefore affects both.
            // Only the relationship gathering settings get their own copy.
            OptionsExtensibility = src.OptionsExtensibility;
            OptionsResolution = src.OptionsResolution;
            OptionsThreading = src.OptionsThreading;
            // The entity lists are not copied, so this replays nothing into the model. It only
            // shares the source's model.
            Model = src.Model;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The connection to the Vault being used
        /// </summary>
        public Connection VaultConnection { get; private set; }

        /// <summary>
        /// Model receiving the entities and files to acquire.
        /// </summary>
        public AcquireFilesModel Model
        {
            get
            {
                return m_model;
            }

            set
            {
                // Only entities added before this assignment are pushed into the model. Later
                // AddEntityToAcquire or AddFileToAcquire calls only change the local lists.
                // Assigning a model again pushes every entity again.
                m_model = value;

                if (m_model != null)
                {
                    //Add the required entities to model to identify files downloaded to fix references
                    foreach (IEntity entity in m_initialEntitiesToAcquire)
                    {
                        m_model.AddEntityToAcquire(entity);
                    }

                    //Add the required individual files that include a downloadpath and acquisitionOption.
                    foreach (var individualFile in m_initialConfiguredFilesToAcquire)
                    {
                        m_model.AddEntityToAcquire(individualFile.Key, individualFile.Value.Item1, individualFile.Value.Item2);
                    }
                }
            }
        }

        /// <summary>
        /// The local folder where files should be acquired to. The value must be a well formed
        /// directory name; setting it also sets the target directory of the update references model.
        /// </summary>
        public FolderPathAbsolute LocalPath
        {
            get 
            { 
                return m_downloadPath; 
            }

            set
            {
                // Assigning an equal value again skips validation, the TargetDirectory copy and
                // the change event.
                if (m_downloadPath == value)
                    return; // nothing to change

                // Null is accepted without validation and clears the path.
                if (value != null)
                {
                    if (!Autodesk.DataManagement.Client.Framework.Internal.FileSystemUtils.IsWellFormedDirectoryName(value.FullPath, true, false, false))
                    {
                        throw new Exception(Resource.InvalidDirectoryPathException);
                    }
                }

                m_downloadPath = value;

                //Copy value over to UpdateReference properties.
                if ((m_downloadPath != null) && (OptionsResolution != null) && (OptionsResolution.UpdateReferencesModel != null))
                {
                    // When the path is set to null, the TargetDirectory stored earlier is left in
                    // place.
                    OptionsResolution.UpdateReferencesModel.Properties["TargetDirectory"] = m_downloadPath.FullPath;
                }

                OnPropertyChanged(LocalPathProperty);
            }
        }

        /// <summary>
        /// Provides an option to set the default acquisition method of choice.  
        /// AcquisitionOption.NoAction This can be used when you don't want to pass any files for acquisition,
        /// but instead setup the model or some other property.        
        /// AcquisitionOption.Download will download the file in the read-only state.
        /// AcquisitionOption.Checkout will download and check out the file with the information provided.
        /// </summary>
        public AcquireFilesSettings.AcquisitionOption DefaultAcquisitionOption
        {
            get 
            { 
                return m_defaultAcquisitionOption; 
            }

            set
            {
                updateProperty(ref m_defaultAcquisitionOption, value, DefaultAcquisitionOptionProperty);
            }
        }

        /// <summary>
        /// Provides the option to organize the Vault file path relative to the Common Vault Path as the file is downloaded.
        /// </summary>
        public bool OrganizeFilesRelativeToCommonVaultRoot
        {
            get 
            { 
                return m_OrganizeFilesRelativeToCommonVaultRoot; 
            }

            set
            {
                updateProperty(ref m_OrganizeFilesRelativeToCommonVaultRoot, value, OrganizeFilesRelativeToCommonVaultRootProperty);
            }
        }

        /// <summary>
        /// Provides the option to create a metadata file when a file is acquired.  
        /// </summary>
        public bool CreateMetaDataFile
        {
            get;
            set;
        }

        public AcquireFileThreadingOptions OptionsThreading
        {
            get;
            private set;
        }

        public AcquireFileResolutionOptions OptionsResolution
        {
            get;
            private set;
        }


            /// <summary>
            /// Provides the option to create specific client hooks during certain stages of the Acquire Files call. You can 
            /// use ProgressHandler to track progress.
            /// 
            /// PreFileAcquire     Before a file is about to be acquired. Allows you to intercept the behavior and control how the file is acquired.
            /// PostFileAcquire    The results for a file once its acquisition has completed.
            /// PreAcquire         Before the Acquire Files command begins.
            /// PostAcquire        After the Acquire Files command ends.
            /// </summary>
            public AcquireFileExtensibilityOptions OptionsExtensibility
            {
                get;
                protected set;
            }

        /// <summary>
        /// Gets the RelationshipGatheringSettings that are associated with the AcquireFiles operation.
        /// </summary>
        public RelationshipGatheringSettings OptionsRelationshipGathering
        {
            get;
            private set;
        }

        /// <summary>
        /// The comment text that is added when acquiring a file checked out.
        /// </summary>
        public string CheckoutComment
        {
            get;
            set;
        }

        /// <summary>
        /// Validates to see if the input configuration is valid for acquiring files
        /// </summary>
        /// <returns></returns>
        public bool IsValidConfiguration()
        {
            //The input collection should contain at least one item
            List<IEntity> allEntitiesToDownload = new List<IEntity>();
            allEntitiesToDownload.AddRange(m_initialEntitiesToAcquire);
            allEntitiesToDownload.AddRange(m_initialConfiguredFilesToAcquire.Keys);

            // With nothing queued, the result is false and the server is not asked.
            if (!allEntitiesToDownload.Any())
            {
                return false;
            }

            List<IEntity> filesToCheck = new List<IEntity>();
            List<IEntity> foldersToCheck = new List<IEntity>();

            foreach (IEntity entity in allEntitiesToDownload)
            {
                // Files and folders are checked in separate calls, and folders are checked only
                // when the files pass.
                if (entity.EntityClass.IsContainer)
                {
                    foldersToCheck.Add(entity);
                }
                else
                {
                    filesToCheck.Add(entity);
                }
            }

            bool isEntityCheckoutable = true;

            if (filesToCheck.Count > 0)
            {
                isEntityCheckoutable = VaultConnection.EntityOperations.CanDownloadOrCheckoutEntities(filesToCheck);
            }

            if (isEntityCheckoutable && foldersToCheck.Count > 0)
            {
                isEntityCheckoutable = VaultConnection.EntityOperations.CanDownloadOrCheckoutEntities(foldersToCheck);
            }

            return isEntityCheckoutable;
        }

        /// <summary>
        /// Adds an entity to acquire
        /// </summary>
        /// <param name="entity">The entity to acquire</param>
        public void AddEntityToAcquire(IEntity entity)
        {
            m_initialEntitiesToAcquire.Add(entity);
        }

        /// <summary>
        /// Adds a list of entities to acquire
        /// </summary>
        /// <param name="entities"> List of entities to acquire</param>
        public void AddEntityToAcquire(IEnumerable<IEntity> entities)
        {
            m_initialEntitiesToAcquire.AddRange(entities);
        }

        /// <summary>
        /// Adds an individual file to acquire with its own acquisition option.
        /// </summary>
        /// <param name="file">The file to download to the local disk</param>
        public void AddFileToAcquire(FileIteration file, AcquisitionOption acquisitionOption)
        {
            // Dictionary.Add throws ArgumentException if the same file iteration is added twice,
            // by any overload.
            m_initialConfiguredFilesToAcquire.Add(file, new Tuple<AcquisitionOption, FilePathAbsolute>(acquisitionOption, null));
        }

        /// <summary>
        /// Adds an individual file to acquire with its own acquisition option and download path.
        /// </summary>
        /// <param name="file">The file to download to the local disk</param>
        public void AddFileToAcquire(FileIteration file, AcquisitionOption acquisitionOption, FilePathAbsolute downloadPath)
        {
            m_initialConfiguredFilesToAcquire.Add(file, new Tuple<AcquisitionOption, FilePathAbsolute>(acquisitionOption, downloadPath));
        }

        /// <summary>
        /// Adds an individual file to acquire with its own acquisition option and download folder.
        /// </summary>
        /// <param name="file">The file to download to the local disk</param>
        /// <param name="acquisitionOption">The option to specify if this file should be checked or downloaded</param>
        /// <param name="downloadPath">The optional folder to download the file to. If this is null, no individual path is set.</param>
        public void AddFileToAcquire(FileIteration file, AcquisitionOption acquisitionOption, FolderPathAbsolute downloadPath)
        {
            FilePathAbsolute filepath = null;
            if (downloadPath != null)
            {
                // For example, folder C:\Work and a file named a.ipt give C:\Work\a.ipt.
                filepath = new FilePathAbsolute(Path.Combine(downloadPath.FullPath, file.EntityName));
            }
            AddFileToAcquire(file, acquisitionOption, filepath);
        }

        /// <summary>
        /// This is true as soon as any file was added through an AddFileToAcquire overload.
        /// </summary>
        protected bool CheckForIndividualDownloadOptions()
        {
            return m_initialConfiguredFilesToAcquire != null && m_initialConfiguredFilesToAcquire.Any();
        }

        protected internal virtual void DefaultPreFileAcquireBehavior(AcquireFileExtensibilityOptions.PreFileAcquireEventArgs e)
        {
            FileAcquisitionInfo fileInfo = e.FileAcquisitionInfo;
            // With no status flags, nothing is known against downloading, so the result is left
            // unchanged.
            if (fileInfo == FileAcquisitionInfo.None)
            {
                return;
            }

            if (DefaultPreFileAcquireBehavior_ShouldSkipDownload(e.FileOp, fileInfo))
            {
                // OR keeps any flags a caller has already set in the result.
                e.PreFileAcquisitionResult |= PreFileAcquisitionResult.SkipDownload;
            }
        }

        private bool DefaultPreFileAcquireBehavior_ShouldSkipDownload(IFileAcquisitionOperation fileOp, FileAcquisitionInfo info)
        {
            // If the file on the disk is the same, or has the same checksum but a different date,
            // the download is skipped here.
            if ((info & (FileAcquisitionInfo.FileOnDiskIsTheSame | FileAcquisitionInfo.FileOnDiskHasSameChecksumButDifferentDate)) != 0)
            {
                return true;
            }

            // Don't download a file if it needs sync with remote site and we always should validate
            // the remote site for modifications.
            if (info.HasFlag(FileAcquisitionInfo.FileNeedsSyncWithRemoteSite) &&
                OptionsResolution.SyncWithRemoteSiteSetting == SyncWithRemoteSite.Validate)
            {
                // Only Validate skips here. Never and Always fall through to the overwrite rules
                // below.
                return true;
            }

            // Don't download a file if it contains edits and we aren't overwriting.
            if (info.HasFlag(FileAcquisitionInfo.FileOnDiskContainsEdits) &&
                OptionsResolution.OverwriteOption != AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll)
            {
                return true;
            }

            // Don't download a file if the file is checked out to the current user in the same location and we are not overwriting
            if (info.HasFlag(FileAcquisitionInfo.FileCheckedOutToCurrentUserInSameLocation) &&
                OptionsResolution.OverwriteOption != AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll &&
                (new FileInfo(fileOp.LocalPath.FullPath)).Exists)
            {
                return true;
            }

            return false;
        }

        protected internal virtual void DefaultPostFileAcquireBehavior(AcquireFileExtensibilityOptions.PostFileAcquireEventArgs e)
        {
        }

        protected internal virtual void DefaultPreAcquireBehavior(AcquireFileExtensibilityOptions.PreAcquireEventArgs e)
        {
            // If there are any restrictions of any type for any file operation, abort the acquisition.
            if (e.Restrictions
                    .SelectMany(g => g)
                    .FirstOrDefault(r => r.Code != FileAcquisitionRestriction.RestrictionCode.None) != null)
            {
                e.AbortAcquire = true;
            }
        }

        protected internal virtual void DefaultPostAcquireBehavior(AcquireFileExtensibilityOptions.PostAcquireEventArgs e)
        {
        }

        protected internal virtual void DefaultDetermineCommonVaultPathBehavior(AcquireFileExtensibilityOptions.DetermineCommonVaultPathEventArgs e)
        {
            // This is only reached when no DetermineCommonVaultPath handler is subscribed.
            e.CommonVaultPath = FileExtensionMethods.GetCommonVaultPath(e.Files, e.Connection);
        }

        /// <summary>
        /// Stores the new value and raises PropertyChanged when the value differs.
        /// </summary>
        private void updateProperty<T>(ref T property, T value, string propertyId)
        {
            // if both values are null, nothing changes
            if (property == null && value == null)
                return;

            // if one of the values is null, or if values differ
            if (property == null || value == null || !property.Equals(value))
            {
                // now store new value and trigger event
                property = value;
                OnPropertyChanged(propertyId);
            }
        }

        private void OnPropertyChanged(string strPropertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null test and
            // the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(strPropertyName));
        }

        public class AcquireFileExtensibilityOptions
        {
            public event EventHandler<PreAcquireEventArgs> PreAcquire;
            public event EventHandler<PostAcquireEventArgs> PostAcquire;
            public event EventHandler<PreFileAcquireEventArgs> PreFileAcquire;
            public event EventHandler<PostFileAcquireEventArgs> PostFileAcquire;
            public event EventHandler<FileWillChangeEventArgs> FileWillChange;
            public event EventHandler<DetermineCommonVaultPathEventArgs> DetermineCommonVaultPath;

            public IProgressReporter ProgressHandler
            {
                get;
                set;
            }

            /// <summary>
            /// The default behaviour runs only when nobody subscribes. A subscriber replaces it and
            /// must call ExecuteDefaultBehavior itself to keep it. The same rule holds for the Fire
            /// methods below.
            /// </summary>
            internal void FirePreAcquireEvent(object sender, PreAcquireEventArgs e)
            {
                EventHandler<PreAcquireEventArgs> handler = PreAcquire;
                if (handler != null)
                {
                    handler(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            internal void FirePostAcquireEvent(object sender, PostAcquireEventArgs e)
            {
                EventHandler<PostAcquireEventArgs> handler = PostAcquire;
                if (handler != null)
                {
                    handler(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            internal void FirePreFileAcquireEvent(object sender, PreFileAcquireEventArgs e)
            {
                EventHandler<PreFileAcquireEventArgs> handler = PreFileAcquire;
                if (handler != null)
                {
                    handler(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            internal void FirePostFileAcquireEvent(object sender, PostFileAcquireEventArgs e)
            {
                EventHandler<PostFileAcquireEventArgs> handler = PostFileAcquire;
                if (handler != null)
                {
                    handler(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            /// <summary>
            /// This event has no default behaviour, so nothing happens without a subscriber.
            /// </summary>
            internal void FireFileWillChangeEvent(object sender, FileWillChangeEventArgs e)
            {
                EventHandler<FileWillChangeEventArgs> handler = FileWillChange;
                if (handler != null)
                {
                    handler(sender, e);
                }
            }

            internal void FireDetermineCommonVaultPathEvent(object sender, DetermineCommonVaultPathEventArgs e)
            {
                EventHandler<DetermineCommonVaultPathEventArgs> handler = DetermineCommonVaultPath;
                if (handler != null)
                {
                    handler(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            /// <summary>
            /// EventArgs representing the beginning of the acquire operation,
            /// after all files to acquire are determined but before anything
            /// is actually downloaded.
            /// </summary>
            public class PreAcquireEventArgs
                : EventArgs
            {

                /// <summary>
                /// The set of file acquisition operations.
                /// </summary>
                private readonly IEnumerable<IFileAcquisitionOperation> m_fileOps;

                /// <summary>
                /// A lookup table indicating the set of restrictions keyed by the
                /// file acquisition operation for the file.
                /// </summary>
                private readonly ILookup<IFileAcquisitionOperation, FileAcquisitionRestriction> m_restrictions;

                /// <summary>
                /// A closure representing the default behavior
                /// </summary>
                private readonly Action<PreAcquireEventArgs> m_defaultBehavior;

                /// <summary>
                /// A lookup table indicating the set of FileAssociations (e.g. file attachments),
                /// keyed by the file ID for the file.
                /// </summary>
                private readonly ILookup<long, FileAssocLite> m_fileAssocsLookup;

                /// <summary>
                /// A lookup table indicating the set of FileAssociations (e.g. file attachments),
                /// keyed by the file ID for the file.
                /// </summary>
                public ILookup<long, FileAssocLite> FileIdToAssociationsLookup;

                /// <summary>
                /// Construct the event args object using the supplied list of file acquisition operations
                /// and their restrictions.
                /// </summary>
                internal PreAcquireEventArgs(
                    IEnumerable<IFileAcquisitionOperation> fileOps,
                    ILookup<IFileAcquisitionOperation, FileAcquisitionRestriction> restrictions,
                    ILookup<long, FileAssocLite> fileAssocsLookup,
                    Action<PreAcquireEventArgs> defaultBehavior )
                {
                    m_fileOps = fileOps;
                    m_restrictions = restrictions;
                    m_fileAssocsLookup = fileAssocsLookup;
                    FileIdToAssociationsLookup = fileAssocsLookup;
                    m_defaultBehavior = defaultBehavior;
                }

                /// <summary>
                /// The set of file acquisition operations.
                /// </summary>
                public IEnumerable<IFileAcquisitionOperation> FileOps
                {
                    get
                    {
                        return m_fileOps;
                    }
                }

                /// <summary>
                /// A lookup table indicating the set of restrictions keyed by the
                /// file acquisition operation for the file.
                /// </summary>
                public ILookup<IFileAcquisitionOperation, FileAcquisitionRestriction> Restrictions
                {
                    get
                    {
                        return m_restrictions;
                    }
                }

                /// <summary>
                /// This indicator is set to tell AcquireFiles to abort the acquire process.
                /// </summary>
                public bool AbortAcquire
                {
                    get;
                    set;
                }

                /// <summary>
                /// Execute the default behavior of the PreAcquire aspect of the
                /// AcquireFiles method.
                /// </summary>
                public void ExecuteDefaultBehavior()
                {
                    // A null closure makes ExecuteDefaultBehavior do nothing.
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            /// <summary>
            /// EventArgs representing the end of performing the acquire operation
            /// on set of files.
            /// </summary>
            public class PostAcquireEventArgs
                : EventArgs
            {
                /// <summary>
                /// The results of the AcquireFiles operation.
                /// </summary>
                private readonly AcquireFilesResults m_results;

                /// <summary>
                /// A closure representing the default behavior
                /// </summary>
                private readonly Action<PostAcquireEventArgs> m_defaultBehavior;

                internal PostAcquireEventArgs(
                    AcquireFilesResults results,
                    Action<PostAcquireEventArgs> defaultBehavior)
                {
                    m_results = results;
                    m_defaultBehavior = defaultBehavior;
                }

                /// <summary>
                /// The results of the AcquireFiles process.
                /// </summary>
                public AcquireFilesResults Results
                {
                    get
                    {
                        return m_results;
                    }
                }

                /// <summary>
                /// Execute the default behavior of the PostAcquire aspect of the
                /// AcquireFiles method.
                /// </summary>
                public void ExecuteDefaultBehavior()
                {
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            /// <summary>
            /// EventArgs representing the behavior before performing the download
            /// or checkout operation for a single file.
            /// </summary>
            public class PreFileAcquireEventArgs
                : EventArgs
            {
                /// <summary>
                /// The file acquisition operation about to take place.
                /// </summary>
                private readonly IFileAcquisitionOperation m_fileOp;

                /// <summary>
                /// A bit net of status flags about the file acquisition operation.
                /// </summary>
                private readonly FileAcquisitionInfo m_fileAcquisitionInfo;

                /// <summary>
                /// A closure representing the default behavior
                /// </summary>
                private readonly Action<PreFileAcquireEventArgs> m_defaultBehavior;

                /// <summary>
                /// Related file associations (attachments).
                /// </summary>
                private readonly IEnumerable<FileAssocLite> m_fileAssocs;

                internal PreFileAcquireEventArgs(
                    IFileAcquisitionOperation fileOp,
                    FileAcquisitionInfo fileAcquisitionInfo,
                    IEnumerable<FileAssocLite> fileAssocs,
                    Action<PreFileAcquireEventArgs> defaultBehavior)
                {
                    m_fileOp = fileOp;
                    m_fileAcquisitionInfo = fileAcquisitionInfo;
                    m_fileAssocs = fileAssocs;
                    m_defaultBehavior = defaultBehavior;
                }

                /// <summary>
                /// The file acquisition operation about to take place.
                /// </summary>
                public IFileAcquisitionOperation FileOp
                {
                    get
                    {
                        return m_fileOp;
                    }
                }

                /// <summary>
                /// A bit net of status flags about the file acquisition operation.
                /// </summary>
                public FileAcquisitionInfo FileAcquisitionInfo
                {
                    get
                    {
                        return m_fileAcquisitionInfo;
                    }
                }

                /// <summary>
                /// Associated files (attachments).
                /// </summary>
                public IEnumerable<FileAssocLite> FileAssociations
                {
                    get
                    {
                        return m_fileAssocs;
                    }
                }

                /// <summary>
                /// A net of flags indicating actions the pre-file acquisition system should take.
                /// </summary>
                public PreFileAcquisitionResult PreFileAcquisitionResult
                {
                    get;
                    set;
                }

                /// <summary>
                /// Execute the default behavior of the PreFileAcquire aspect of the
                /// AcquireFiles method.
                /// </summary>
                public void ExecuteDefaultBehavior()
                {
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            /// <summary>
            /// EventArgs representing the behavior after performing the download
            /// or checkout operation for a single file.
            /// </summary>
            public class PostFileAcquireEventArgs
                : EventArgs
            {
                /// <summary>
                /// The file result for the file acquisition operation that just took place.
                /// </summary>
                private readonly FileAcquisitionResult m_fileResult;

                /// <summary>
                /// A closure representing the default behavior
                /// </summary>
                private readonly Action<PostFileAcquireEventArgs> m_defaultBehavior;

                internal PostFileAcquireEventArgs(
                    FileAcquisitionResult fileResult,
                    Action<PostFileAcquireEventArgs> defaultBehavior)
                {
                    m_fileResult = fileResult;
                    m_defaultBehavior = defaultBehavior;
                }

                /// <summary>
                /// The file result for the file acquisition operation that just took place.
                /// </summary>
                public FileAcquisitionResult FileResult
                {
                    get
                    {
                        return m_fileResult;
                    }
                }

                /// <summary>
                /// Execute the default behavior of the PostFileAcquire aspect of the
                /// AcquireFiles method.
                /// </summary>
                public void ExecuteDefaultBehavior()
                {
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            /// <summary>
            /// EventArgs representing the behavior before the file is changed on the local file system
            /// or in the local read-write cache.
            /// </summary>
            public class FileWillChangeEventArgs
                : EventArgs
            {
                /// <summary>
                /// Indicates the file that is about to be changed in the local file system or local read-write cache.
                /// </summary>
                private readonly FilePathAbsolute m_filePath;

                internal FileWillChangeEventArgs(FilePathAbsolute filePath)
                {
                    m_filePath = filePath;
                }

                /// <summary>
                /// The file that is about to be changed.
                /// </summary>
                public FilePathAbsolute FilePath
                {
                    get
                    {
                        return m_filePath;
                    }
                }
            }

            /// <summary>
            /// EventArgs representing the behavior to determine the common vault path of the results of AcquireFiles.
            /// </summary>
            public class DetermineCommonVaultPathEventArgs
                : EventArgs
            {
                /// <summary>
                /// The connection to the vault.
                /// </summary>
                private readonly Connection m_conn;

                /// <summary>
                /// The files about to be acquired.
                /// </summary>
                private readonly IEnumerable<FileIteration> m_files;

                /// <summary>
                /// A closure representing the default behavior
                /// </summary>
                private readonly Action<DetermineCommonVaultPathEventArgs> m_defaultBehavior;

                internal DetermineCommonVaultPathEventArgs(
                    Connection conn,
                    IEnumerable<FileIteration> files,
                    Action<DetermineCommonVaultPathEventArgs> defaultBehavior)
                {
                    m_conn = conn;
                    m_files = files;
                    m_defaultBehavior = defaultBehavior;
                }

                /// <summary>
                /// The vault connection.
                /// </summary>
                public Connection Connection
                {
                    get
                    {
                        return m_conn;
                    }
                }

                /// <summary>
                /// The files about to be acquired.
                /// </summary>
                public IEnumerable<FileIteration> Files
                {
                    get
                    {
                        return m_files;
                    }
                }

                /// <summary>
                /// The common vault path.
                /// </summary>
                public String CommonVaultPath
                {
                    get;
                    set;
                }

                /// <summary>
                /// Execute the default behavior of the DetermineCommonVaultPath aspect of the
                /// AcquireFiles method.
                /// </summary>
                public void ExecuteDefaultBehavior()
                {
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

        }
        

        /// <summary>
        /// Resolution options:  Options on how to deal with:
        ///    Overwrite Files with new data
        ///    No Overwrite policy
        ///    Sync With Remote Site flags.
        /// </summary>
        public class AcquireFileResolutionOptions
        {
            public UpdateFileReferencesModel UpdateReferencesModel { get; internal set; }

            public SyncWithRemoteSite SyncWithRemoteSiteSetting
            {
                get;
                set;
            }

            /// <summary>
            /// Inidicator to overwrite file system files or any memory structure with new data.
            /// </summary>
            public AcquireFileResolutionOptions.OverwriteOptions OverwriteOption
            {
                get;
                set;
            }

            /// <summary>
            /// Indicator to overwrite file system files or any memory structure with new data.
            /// </summary>
            public enum OverwriteOptions
            {
                /// <summary>
                /// No overwrite of data permitted.
                /// </summary>
                NoOverwrite,

                /// <summary>
                /// Overwrite all data.
                /// </summary>
                ForceOverwriteAll
            };

            /// <summary>
            /// Without the constructor's settings, SyncWithRemoteSiteSetting starts at Never and
            /// OverwriteOption starts at NoOverwrite, their first enum values.
            /// </summary>
            public AcquireFileResolutionOptions()
            {
            }
        };

        /// <summary>
        /// A cancelation option:  Used to control the threading operations of the Acquire Process.
        /// </summary>
        public class AcquireFileThreadingOptions
        {
            internal AcquireFileThreadingOptions()
            {
                // Each options instance gets its own source. The copy constructor shares the
                // instance, so cancelling a copy cancels the source too.
                CancellationToken = new CancellationTokenSource();
            }

            /// <summary>
            /// The cancelation token source allowing you to cancel the operation. By Default one is created for you.
            /// </summary>
            public CancellationTokenSource CancellationToken
            {
                get;
                set;
            }
        };

        /// <summary>
        /// These values are single bits that can be combined. The pre-file default behaviour tests
        /// them with masks and HasFlag.
        /// </summary>
        [Flags]
        public enum FileAcquisitionInfo
        {
            /// <summary>
            /// No file acquisition information
            /// </summary>
            None                                    =   0,

            /// <summary>
            /// We don't know the state of the file.
            /// </summary>
            FileStateUknown                         =   1,

            /// <summary>
            /// The file is checked out to the current user and is in the same locatson as the current FileOp.
            /// </summary>
            FileCheckedOutToCurrentUserInSameLocation      =   1 << 1,

            /// <summary>
            /// The file on the workstation's file system is newer than the version in the vault.
            /// </summary>
            FileOnDiskIsNewer                       =   1 << 2,

            /// <summary>
            /// The file needs sync with the remote vault site (for replication scenarios).
            /// </summary>
            FileNeedsSyncWithRemoteSite             =   1 << 3,

            /// <summary>
            /// The file on the workstation file system contains the same content as the vault.
            /// </summary>
            FileOnDiskIsTheSame                     =   1 << 4,

            /// <summary>
            /// The file on the disk has the same checksum as the version in the vault, but appears to have been changed
            /// since.
            /// </summary>
            FileOnDiskHasSameChecksumButDifferentDate  =   1 << 5,

            /// <summary>
            /// The file on the file system is checked out and contains edits.
            /// </summary>
            FileOnDiskContainsEdits                 =   1 << 6,

            /// <summary>
            /// The file can't be downloaded as asked (it could not be checked out, or its path is invalid).
            /// </summary>
            DownloadConflict                        =   1 << 7,

            /// <summary>
            /// There is no local copy of the file.
            /// </summary>
            NoLocalFile                             =   1 << 8
        }

        /// <summary>
        /// Validate makes the pre-file default behaviour skip files flagged
        /// FileNeedsSyncWithRemoteSite. Never and Always do not cause that skip.
        /// </summary>
        public enum SyncWithRemoteSite
        {
            Never,
            Validate,
            Always,
            /// <summary>
            /// The interactive settings ask the user about each such file.
            /// </summary>
            Prompt
        }

        /// <summary>
        /// These are bits that handlers combine with OR. OK is zero, so it means that no bit is
        /// set.
        /// </summary>
        [Flags]
        public enum PreFileAcquisitionResult
        {
            /// <summary>
            /// No exceptions.
            /// </summary>
            OK                                      =   0,

            /// <summary>
            /// Do not download the file
            /// </summary>
            SkipDownload                            =   1,

            /// <summary>
            /// Do not check the file out.
            /// </summary>
            SkipCheckout                            =   1 << 1,

            /// <summary>
            /// Abort the entire process.
            /// </summary>
            Abort                                   =   1 << 2,

            /// <summary>
            /// The user agreed to replace the local file: download it and ask nothing more about it.
            /// </summary>
            Overwrite                               =   1 << 3
        }
    }
}
