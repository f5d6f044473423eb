/*
 * Holds one takeoff project whose file is its database, and drives its life cycle. Load opens the
 * database and builds the settings, entity processor and document manager; Save writes the
 * settings back. SaveAs saves, copies the file and reopens on the copy; Close releases the
 * database and documents. Around each step it raises paired events through the owning core's
 * project event manager (Loading/Loaded, Closing/Closed, Saving/Saved), and a handler can cancel
 * the first of each pair. It also raises Dirtying and CurrencyFormatChanged when those values
 * change, and State follows the steps.
 */
using System;
using System.IO;
using Autodesk.Takeoff.Core.Document;
using System.Threading;

using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Entities.Loader;
using Autodesk.Takeoff.DataModel.Processor;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.Projects
{
    /// <summary>
    /// A takeoff project: its file is the project database. Loading opens the database, reads the
    /// project settings and the stored entity tree; saving writes the settings back; saving as
    /// copies the database to another file and goes on there. The project raises the project
    /// events of the core it belongs to. While Locked, the file path cannot be changed.
    /// </summary>
    public class TakeoffProject : ITakeoffProject
    {
        /// <summary>
        /// Keys under which the project settings hold the unit system and the currency; read by
        /// IsMetric and Currency.
        /// </summary>
        private const string MetricSettingKey = "IsMetric";
        private const string CurrencySettingKey = "Currency";

        private readonly ITakeoffInstance mTakeoffInstance;
        private readonly object mSyncRoot = new object();
        /// <summary>
        /// mFilePath moves with SaveAs and the FilePath setter; mOriginalFile keeps the path the
        /// project was constructed with.
        /// </summary>
        private string mFilePath;
        private string mOriginalFile;
        private string mProjectName;
        private string mPassword = string.Empty;
        private bool mIsDirty;
        private bool mLocked;
        private bool mCurrencyFormatUseLong;
        private DbConnection mDbConnection;
        private TakeoffProjectSettings mProjectSettings;
        private TakeoffEntityProcessor mEntityProcessor;
        private DocumentManager mDocumentManager;
        private TakeoffProjectState mState = TakeoffProjectState.Unknown;

        public TakeoffProject(ITakeoffInstance takeoffInstance, string filePath)
        {
            mTakeoffInstance = takeoffInstance;
            mFilePath = filePath;
            mOriginalFile = filePath;
            mProjectName = Path.GetFileName(filePath);
            // Starts locked, so the FilePath setter has no effect until Locked is set to false.
            mLocked = true;
        }

        /// <summary>
        /// Opens the project database and reads what it holds. The instance must already hold this
        /// project as its active one, since the settings and the entity loader read it there.
        /// </summary>
        public bool Load()
        {
            ProjectCancelEventArgs loading = new ProjectCancelEventArgs(this);
            Notify("Loading", loading);
            // A handler that cancels Loading, or a missing file, ends the load before any state
            // changes.
            if (loading.Cancel || !File.Exists(mFilePath))
            {
                return false;
            }

            mState = TakeoffProjectState.Loading;
            mDbConnection = new DbConnection();
            if (!mDbConnection.OpenExistingDatabase(mFilePath))
            {
                // A database that fails to open leaves no connection and puts the state back to
                // Unknown, so a later Load starts over.
                mDbConnection = null;
                mState = TakeoffProjectState.Unknown;
                return false;
            }

            // Each Load builds new settings and entity processor objects, replacing any from an
            // earlier load.
            mProjectSettings = new TakeoffProjectSettings(mTakeoffInstance);
            mEntityProcessor = new TakeoffEntityProcessor(mTakeoffInstance);
            TakeoffEntitiesLoader.Instance().Load(mTakeoffInstance);
            // Made once: a document manager that already exists is kept across loads, and none is
            // made while the instance has no core.
            if (mDocumentManager == null && mTakeoffInstance.TakeoffCore != null)
            {
                // the project's documents: the tree the viewer's content browser shows
                mDocumentManager = new DocumentManager(mTakeoffInstance);
            }

            // Freshly read contents count as unchanged.
            mIsDirty = false;
            mState = TakeoffProjectState.Loaded;
            Notify("Loaded", new ProjectEventArgs(this));
            return true;
        }

        public bool Close()
        {
            ProjectCancelEventArgs closing = new ProjectCancelEventArgs(this);
            Notify("Closing", closing);
            if (closing.Cancel)
            {
                return false;
            }

            // The connection closes before the document manager is disposed; both end up null, so
            // closing again finds nothing to release.
            mState = TakeoffProjectState.Closing;
            CloseDatabase();
            if (mDocumentManager != null)
            {
                mDocumentManager.Dispose();
                mDocumentManager = null;
            }
            mState = TakeoffProjectState.Closed;
            Notify("Closed", new ProjectEventArgs(this));
            return true;
        }

        /// <summary>
        /// Saves, then copies the database to the other path and goes on with that file.
        /// </summary>
        public bool SaveAs(string anotherPath)
        {
            if (!Save(false))
            {
                return false;
            }

            // The connection is closed before the copy and a new one opened on the target; the
            // copy overwrites an existing file there, and the path changes here without regard to
            // Locked.
            CloseDatabase();
            File.Copy(mFilePath, anotherPath, true);
            mFilePath = anotherPath;
            mProjectName = Path.GetFileName(anotherPath);
            mDbConnection = new DbConnection();
            // The result is only whether the copy opened; the settings and entity processor built
            // by Load are kept as they are.
            return mDbConnection.OpenExistingDatabase(mFilePath);
        }

        /// <summary>
        /// Writes the project settings to the database; with copyFile, a copy of the saved file is
        /// kept beside it as a backup.
        /// </summary>
        public bool Save(bool copyFile)
        {
            // Nothing is saved without a connection (before Load or after Close) or when the file
            // has the read-only attribute.
            if (mDbConnection == null || ReadOnly)
            {
                return false;
            }

            ProjectCancelEventArgs saving = new ProjectCancelEventArgs(this);
            Notify("Saving", saving);
            if (saving.Cancel)
            {
                return false;
            }

            mState = TakeoffProjectState.Saving;
            bool saved = mProjectSettings.SaveProjectSettings();
            // The backup is taken only after the settings were written, e.g. a.d2p is copied to
            // a.d2p.bak, replacing an older backup.
            if (saved && copyFile)
            {
                File.Copy(mFilePath, mFilePath + ".bak", true);
            }
            if (saved)
            {
                mIsDirty = false;
            }
            // State becomes Saved and Saved is raised even when writing failed; the event's second
            // argument is true then.
            mState = TakeoffProjectState.Saved;
            Notify("Saved", new ProjectSavedEventArgs(this, !saved));
            return saved;
        }

        public string ProjectName
        {
            get { return mProjectName; }
            set { mProjectName = value; }
        }

        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        /// <summary>
        /// Setting it raises Dirtying when the project turns dirty.
        /// </summary>
        public bool IsDirty
        {
            get { return mIsDirty; }
            set
            {
                // Dirtying fires only on the step from clean to dirty: setting true twice raises
                // it once, and setting false raises nothing.
                bool dirtying = value && !mIsDirty;
                mIsDirty = value;
                if (dirtying)
                {
                    Notify("Dirtying", new ProjectEventArgs(this));
                }
            }
        }

        public bool IsMetric
        {
            get
            {
                bool metric = false;
                // False when the settings are not loaded, when the key is missing, or when it
                // holds false.
                return mProjectSettings != null && mProjectSettings.GetProjectSetting(MetricSettingKey, ref metric) && metric;
            }
        }

        public string Currency
        {
            get
            {
                string currency = string.Empty;
                if (mProjectSettings != null)
                {
                    // Returns string.Empty before Load or when the key is missing.
                    mProjectSettings.GetProjectSetting(CurrencySettingKey, ref currency);
                }
                return currency;
            }
        }

        public bool CurrencyFormatUseLong
        {
            get { return mCurrencyFormatUseLong; }
            set
            {
                // Raised only on a real change, so setting the same value twice raises nothing the
                // second time.
                if (mCurrencyFormatUseLong != value)
                {
                    mCurrencyFormatUseLong = value;
                    Notify("CurrencyFormatChanged", EventArgs.Empty);
                }
            }
        }

        public bool Locked
        {
            get { return mLocked; }
            set { mLocked = value; }
        }

        public bool ReadOnly
        {
            // Read from the file's attributes on every call; a missing file counts as not
            // read-only.
            get { return File.Exists(mFilePath) && (File.GetAttributes(mFilePath) & FileAttributes.ReadOnly) != 0; }
        }

        public string OriginalFile
        {
            get { return mOriginalFile; }
        }

        /// <summary>
        /// The project file; it is changed only while the project is unlocked.
        /// </summary>
        public string FilePath
        {
            get { return mFilePath; }
            set
            {
                if (!mLocked)
                {
                    mFilePath = value;
                }
            }
        }

        /// <summary>
        /// DbFile and LocalFilePath both return the current project path.
        /// </summary>
        public string DbFile
        {
            get { return mFilePath; }
        }

        public string LocalFilePath
        {
            get { return mFilePath; }
        }

        public IDbConnection ActiveDbConnection
        {
            get { return mDbConnection; }
        }

        public TakeoffProjectState State
        {
            get { return mState; }
        }

        public ITakeoffInstance TakeoffInstance
        {
            get { return mTakeoffInstance; }
        }

        public ITakeoffProjectSettings ProjectSettings
        {
            get { return mProjectSettings; }
        }

        /// <summary>
        /// The project's documents, made when the project loads.
        /// </summary>
        public IDocumentManager DocumentManager
        {
            get { return mDocumentManager; }
        }

        public ITakeoffEntityProcessor EntityProcessor
        {
            get { return mEntityProcessor; }
        }

        public void SyncLock()
        {
            // SyncLock and SyncUnLock must be paired on the same thread, as Monitor requires; Exit
            // from a thread that does not hold the lock throws SynchronizationLockException. The
            // lock is reentrant, so nested pairs work.
            Monitor.Enter(mSyncRoot);
        }

        public void SyncUnLock()
        {
            Monitor.Exit(mSyncRoot);
        }

        public void Dispose()
        {
            // Only closes the database; the document manager is released by Close, not here.
            CloseDatabase();
        }

        private void CloseDatabase()
        {
            if (mDbConnection != null)
            {
                mDbConnection.Close();
                mDbConnection = null;
            }
        }

        private void Notify<T>(string eventType, T e) where T : EventArgs
        {
            // Events go nowhere while there is no instance, no core, or a project event manager
            // that is not an IEventNotifier.
            ITakeoffCore core = mTakeoffInstance == null ? null : mTakeoffInstance.TakeoffCore;
            IEventNotifier notifier = core == null ? null : core.ProjectEventManager as IEventNotifier;
            if (notifier != null)
            {
                notifier.Notify(eventType, e);
            }
        }
    }
}
