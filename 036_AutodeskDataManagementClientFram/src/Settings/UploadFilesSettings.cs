using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FOS;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    /// <summary>
    /// Represents the settings that the user can specify regarding uploading files to Vault
    /// </summary>
    public class UploadFilesSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// These strings are the names raised in PropertyChanged, not the C# property names.
        /// Listeners must compare against these values.
        /// </summary>
        internal const string UploadPathProperty = "UploadPath";
        internal const string UploadDestProperty = "UploadDestination";

        private VaultFolderPathAbsolute m_vaultPath;
        private FolderPathAbsolute m_localPath;
        private List<FilePathAbsolute> m_initialFilesToUpload = new List<FilePathAbsolute>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadFilesSettings"/> class
        /// </summary>
        /// <param name="vltConn"></param>
        public UploadFilesSettings(Connection vltConn)
        {
            // LocalPath is set through its setter. Since it is already null, no event fires and no
            // validation runs during construction.
            VaultConnection = vltConn;
            LocalPath = null;
            Comment = string.Empty;
            PreserveAttachments = true;
            // Attachments are kept by default, and the comment starts empty rather than null.
            OptionsExtensibility = new UploadExtensibilityOptions();
        }

        #region Events

        /// <summary>
        /// Event that fires when a setting is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Settings Properties

        public Connection VaultConnection { get; private set; }

        public FolderPathAbsolute LocalPath
        {
            get
            {
                return m_localPath;
            }
            set
            {
                // This is a reference or overloaded equality check. Setting the same path again
                // raises no change event.
                if (m_localPath == value)
                {
                    return;
                }

                // Null is allowed and means no source folder is chosen. Any other path must be a
                // well-formed directory name, or the setter throws and the old value is kept.
                if (value != null && !FileSystemUtils.IsWellFormedDirectoryName(value.FullPath, true, false, false))
                {
                    throw new System.Exception(Resource.InvalidDirectoryPathException);
                }

                m_localPath = value;
                OnPropertyChanged(UploadPathProperty);
            }
        }

        public VaultFolderPathAbsolute VaultPath
        {
            get
            {
                return m_vaultPath;
            }
            set
            {
                // Goes through updateProperty, so a change event is raised only when the value
                // really differs by Equals.
                updateProperty(ref m_vaultPath, value, UploadDestProperty);
            }
        }

        public string Comment { get; set; }

        /// <summary>
        /// Passed on to reference lookup by the default GetReferences behavior, through the event
        /// args.
        /// </summary>
        public string FOSIpjPath { get; set; }

        public bool PreserveAttachments { get; set; }

        /// <summary>
        /// Gets the options that the upload files service offers for extensibility
        /// </summary>
        public UploadExtensibilityOptions OptionsExtensibility { get; protected set; }

        #endregion Settings Properties

        #region Methods

        /// <summary>
        /// Determines if the configuration is valid or if not some values are missing (i.e. the user should be prompted for them before an upload can occur)
        /// </summary>
        /// <remarks>
        /// Does not check Comment or Extensibility Options because they are optional
        /// </remarks>
        /// <returns></returns>
        public bool IsValidConfiguration()
        {
            // the user must choose a destination folder
            if (null == VaultPath)
            {
                return false;
            }

            // the user must choose a source folder
            if (null == LocalPath)
            {
                return false;
            }

            // the user must choose at least one file in the source folder
            if (!m_initialFilesToUpload.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Duplicates and nulls are not filtered out, and adding files raises no PropertyChanged
        /// event.
        /// </summary>
        public void AddFileToUpload(FilePathAbsolute file)
        {
            m_initialFilesToUpload.Add(file);
        }

        public void AddFilesToUpload(IEnumerable<FilePathAbsolute> files)
        {
            m_initialFilesToUpload.AddRange(files);
        }

        #endregion Methods

        #region Properties



        /// <summary>
        /// Exposes the live internal list. Callers can see later additions but should not cast it
        /// back and change it.
        /// </summary>
        public IEnumerable<FilePathAbsolute> InitialFilesToUpload
        {
            get
            {
                return m_initialFilesToUpload;
            }
        }

        #endregion Properties

        /// <summary>
        /// Updates the property of the settings. This method will raise the property change notification after a change is made
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="property"></param>
        /// <param name="value"></param>
        /// <param name="propertyId"></param>
        private void updateProperty<T>(ref T property, T value, string propertyId)
        {
            // If they are both null, return
            if (property == null && value == null) { return; }

            // Check for any change
            if (property == null || value == null || !property.Equals(value))
            {
                property = value;
                OnPropertyChanged(propertyId);
            }
        }

        /// <summary>
        /// Notifies the UI object that one of our properties has changed.
        /// </summary>
        /// <param name="strPropertyName"></param>
        private void OnPropertyChanged(string strPropertyName)
        {
            // Call our event handlers.
            // Note The below is a thread safe way to call the event handlers:
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }

        #region Extensibility

        /// <summary>
        /// Option to specify the Default Get References Behavior
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void DefaultGetReferencesBehavior(UploadExtensibilityOptions.GetReferencesEventArgs e)
        {
            // Fills the result on the same args object that the event hands out, so a handler that
            // calls ExecuteDefaultBehavior can read it back afterward.
            e.GetReferencesResult = FileOperationsService.GetReferences(e.File.LocalPath.FullPath, e.FOSIpjPath);
        }

        #endregion Extensibility

        #region Public Classes, Enums

        [Flags]
        public enum PreFileUploadResult
        {
            /// <summary>
            /// OK has no bits set, so a result combined with Skip is non-zero only when some step
            /// asked to skip.
            /// </summary>
            OK = 0x0000,        // Note: by using 0x0000 and setting the skip bit, we can easily check to see if OR the two values together and see if they are 0x0000.
            Skip = 0x0001,
        }

        /// <summary>
        /// Every Fire method runs the default behavior only when nobody has subscribed. Once a
        /// handler is attached, it replaces the default completely and must call
        /// ExecuteDefaultBehavior itself to keep it.
        /// </summary>
        public class UploadExtensibilityOptions
        {
            #region Event Handling

            /// <summary>
            /// Event that fires right before the upload process begins.
            /// 
            /// You may cancel this operation prior to all files being uploaded by calling 
            /// CancelUploadingWholeFilesInBackground().
            /// </summary>
            public event EventHandler<PreUploadEventArgs> PreUpload;

            /// <summary>
            /// Event that fires right after the upload process.
            /// 
            /// You may cancel this operation after all files have been uploaded by calling
            /// CancelUploadingWholeFilesInBackground(), but it will NOT undo the upload process.
            /// If you wish to stop a larger set of uploads prior to all of them being uploaded,
            /// you may still call this event, but check the results for any files failing to upload
            /// because the whole process was cancelled.
            /// </summary>
            public event EventHandler<PostUploadEventArgs> PostUpload;

            /// <summary>
            /// Event that fires right before an individual file is uploaded.
            /// </summary>
            public event EventHandler<PreFileUploadEventArgs> PreFileUpload;

            /// <summary>
            /// Event that fires right after an individual file is uploaded.
            /// </summary>
            public event EventHandler<PostFileUploadEventArgs> PostFileUpload;

            /// <summary>
            /// Event that fires right before we get the references for the item.
            /// </summary>
            /// <remarks>
            /// Event that fires right before we get the references for the item and if an exception occurs.
            /// </remarks>
            /// <example>
            ///     <code>
            ///     // Define a settings object and add this behavior 
            ///      var settings = new UploadFilesSettings(vaultConnection);
            /// 
            ///     // In this case it redirects to the default behaviors
            ///     settings.OptionsExtensibility.GetFileReferences += (sender, e) => e.ExecuteDefaultBehavior();
            ///     </code>
            /// </example>
            public event EventHandler<GetReferencesEventArgs> GetFileReferences;

            #endregion Event Handling

            #region Event Firing

            /// <summary>
            /// Fires the pre upload event
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            internal void FirePreUploadEvent(object sender, PreUploadEventArgs e)
            {
                // The delegate is copied before the null check so a concurrent unsubscribe cannot
                // null it between the check and the call.
                var eh = PreUpload;
                if (null != eh)
                {
                    eh.Invoke(sender, e);
                }
                else
                {
                    // With no subscribers, the built-in step still runs. Leaving this branch out
                    // would silently skip the step.
                    e.ExecuteDefaultBehavior();
                }
            }

            /// <summary>
            /// Fires the post upload event
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            internal void FirePostUploadEvent(object sender, PostUploadEventArgs e)
            {
                var eh = PostUpload;
                if (null != eh)
                {
                    eh.Invoke(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            /// <summary>
            /// Fires the pre file upload event
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            internal void FirePreFileUploadEvent(object sender, PreFileUploadEventArgs e)
            {
                var eh = PreFileUpload;
                if (null != eh)
                {
                    eh.Invoke(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            /// <summary>
            /// Fires the post file upload event
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            internal void FirePostFileUploadEvent(object sender, PostFileUploadEventArgs e)
            {
                var eh = PostFileUpload;
                if (null != eh)
                {
                    eh.Invoke(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            /// <summary>
            /// Fires the get references event
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            internal void FireGetReferencesEvent(object sender, GetReferencesEventArgs e)
            {
                var eh = GetFileReferences;
                if (eh != null)
                {
                    // Subscribers are responsible for setting GetReferencesResult, either directly
                    // or by calling the default behavior.
                    eh.Invoke(sender, e);
                }
                else
                {
                    e.ExecuteDefaultBehavior();
                }
            }

            #endregion Event Firing

            #region Public Properties

            public IProgressReporter ProgressHandler { get; set; }

            #endregion Public Properties

            #region Event Args

            public class PreUploadEventArgs : System.EventArgs
            {
                private readonly IEnumerable<IFileUploadOperation> m_fileOps;
                private readonly System.Action<PreUploadEventArgs> m_defaultBehavior;

                internal PreUploadEventArgs(IEnumerable<IFileUploadOperation> fileOps, System.Action<PreUploadEventArgs> defaultBehavior)
                    : base()
                {
                    m_fileOps = fileOps;
                    m_defaultBehavior = defaultBehavior;
                }

                public IEnumerable<IFileUploadOperation> FileOps
                {
                    get
                    {
                        return m_fileOps;
                    }
                }

                /// <summary>
                /// Does nothing when no default was supplied. It can be called more than once, and
                /// each call runs the default again.
                /// </summary>
                public void ExecuteDefaultBehavior()
                {
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            public class PostUploadEventArgs : System.EventArgs
            {
                private readonly UploadFilesResults m_results;
                private readonly System.Action<PostUploadEventArgs> m_defaultBehavior;

                internal PostUploadEventArgs(UploadFilesResults results, System.Action<PostUploadEventArgs> defaultBehavior) :
                    base()
                {
                    m_results = results;
                    m_defaultBehavior = defaultBehavior;
                }

                public UploadFilesResults Results
                {
                    get
                    {
                        return m_results;
                    }
                }

                public void ExecuteDefaultBehavior()
                {
                    if (m_defaultBehavior != null)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            public class PreFileUploadEventArgs : System.EventArgs
            {
                private readonly IFileUploadOperation m_fileOp;
                private readonly System.Action<PreFileUploadEventArgs> m_defaultBehavior;

                /// <summary>
                /// Classification can be changed by handlers, and the new value is read back after
                /// the event.
                /// </summary>
                internal PreFileUploadEventArgs(IFileUploadOperation fileOp, FileClassification classification,
                    System.Action<PreFileUploadEventArgs> defaultBehavior) :
                    base()
                {
                    m_fileOp = fileOp;
                    m_defaultBehavior = defaultBehavior;
                    Classification = classification;
                }

                /// <summary>
                /// The file that is about to be uploaded
                /// </summary>
                public IFileUploadOperation FileOp
                {
                    get
                    {
                        return m_fileOp;
                    }
                }

                public FileClassification Classification { get; set; }

                /// <summary>
                /// Starts as OK (zero), so a handler that does nothing lets the file upload.
                /// </summary>
                public UploadFilesSettings.PreFileUploadResult PreFileUploadResult { get; set; }

                public void ExecuteDefaultBehavior()
                {
                    if (null != m_defaultBehavior)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            public class PostFileUploadEventArgs : System.EventArgs
            {
                private readonly FileUploadResult m_fileResult;
                private readonly System.Action<PostFileUploadEventArgs> m_defaultBehavior;

                internal PostFileUploadEventArgs(FileUploadResult fileResult, System.Action<PostFileUploadEventArgs> defaultBehavior) :
                    base()
                {
                    m_fileResult = fileResult;
                    m_defaultBehavior = defaultBehavior;
                }

                public FileUploadResult FileResult
                {
                    get
                    {
                        return m_fileResult;
                    }
                }

                public void ExecuteDefaultBehavior()
                {
                    if (null != m_defaultBehavior)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            public class GetReferencesEventArgs : System.EventArgs
            {
                private readonly IFileUploadOperation m_fileOperation;
                private readonly System.Action<GetReferencesEventArgs> m_defaultBehavior;

                /// <summary>
                /// Constructor - no need for File Classification or a Result because getting references is the only thing this does.
                /// </summary>
                /// <param name="file"></param>
                /// <param name="defaultBehavior"></param>
                internal GetReferencesEventArgs(IFileUploadOperation file,
                    System.Action<GetReferencesEventArgs> defaultBehavior) :
                    base()
                {
                    m_fileOperation = file;
                    m_defaultBehavior = defaultBehavior;
                }

                /// <summary>
                /// The file that is about to have its references retrieved
                /// </summary>
                public IFileUploadOperation File
                {
                    get
                    {
                        return m_fileOperation;
                    }
                }

                public GetReferencesResult GetReferencesResult { get; set; }

                /// <summary>
                /// Not set by the constructor. Whoever raises the event must fill it before the
                /// default behavior runs, or null is passed to reference lookup.
                /// </summary>
                public string FOSIpjPath { get; set; }

                public void ExecuteDefaultBehavior()
                {
                    if (null != m_defaultBehavior)
                    {
                        m_defaultBehavior(this);
                    }
                }
            }

            #endregion Event Args
        }

        #endregion Public Classes, Enums
    }
}
