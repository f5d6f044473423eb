/*
 * Watches template files on disk and reports each changed file through the AutoUpdate event, but
 * only when the thread that built the watcher is not inside a data operation. UpdateAll or
 * StartTrack registers a FileSystemWatcher for each listed file that exists. It also queues files
 * whose last write time is newer than their recorded stamp. Watcher callbacks queue paths and
 * restart a one-shot timer, and OnTimer then drains the queue, samples the owning thread's stack,
 * and either raises AutoUpdate or requeues the path for ten seconds. The pending queue and the
 * watcher dictionary are static, so every instance shares them.
 */
namespace Autodesk.Takeoff.Core.ImportExport
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using System.Collections.Generic;
    using System.IO;
    using Autodesk.Takeoff.Utilities.ImportExport;
    using Autodesk.Takeoff.Utilities.Attributes;

    /// <summary>
    /// Define a file modified event watcher.
    /// </summary>
    public class TemplateWatcherTimer
    {
        #region Fields 

        /// <summary>
        /// Static queue of paths waiting to be reported. Watcher callbacks and the startup
        /// timestamp check fill it, and OnTimer empties it under the named mutex.
        /// </summary>
        private static IList<string> msFiles = new List<string>();
        /// <summary>
        /// Maps each tracked file to its watcher. Key equality comes from
        /// TemplateFileInfoComparer.Instance, which lets RemoveFile find an entry with a
        /// TemplateFileInfo newly built from a path.
        /// </summary>
        private static Dictionary<TemplateFileInfo, System.IO.FileSystemWatcher> msInfoDic = new Dictionary<TemplateFileInfo, System.IO.FileSystemWatcher>(TemplateFileInfoComparer.Instance);

        /// <summary>
        /// Files this instance treats as imported; AddTrackedFiles replaces the whole list with
        /// only the files that exist on disk.
        /// </summary>
        private IList<TemplateFileInfo> mImportedFileList = new List<TemplateFileInfo>();

        /// <summary>
        /// One-shot timer: every Change call passes a period of -1, so each arming fires at most
        /// once.
        /// </summary>
        private Timer mTimer;
        /// <summary>
        /// OnTimer suspends this thread to read its stack, so the constructing thread is the one
        /// whose activity can delay updates.
        /// </summary>
        private Thread mMainThread;
        /// <summary>
        /// Quiet period in milliseconds before OnTimer runs. Each new change re-arms it, so writes
        /// arriving less than 2000 ms apart collapse into one timer run.
        /// </summary>
        private int mTimeoutMillis = 2000;
        #endregion

        #region Events 

        /// <summary>
        /// Delegate use to handle the AutoUpdate event.
        /// </summary>
        /// <param name="param">Path of the changed file.</param>
        public delegate void AutomaticallyHandler(string param);

        /// <summary>
        /// Occurs when a file is changed.
        /// </summary>
        public event AutomaticallyHandler AutoUpdate;

        #endregion

        #region Constuctors

        /// <summary>
        /// Initializes a new instance of the TemplateWatcherTimer class.
        /// </summary>
        public TemplateWatcherTimer()
        {
            mMainThread = Thread.CurrentThread;
            // A due time and period of -1 create the timer disabled; it only starts when UpdateAll
            // or a file change calls Change.
            mTimer = new Timer(OnTimer, null, -1, -1);
        }

        /// <summary>
        /// Initializes a new instance of the TemplateWatcherTimer class.
        /// </summary>
        /// <param name="timerInterval">Time interval of the timer.</param>
        public TemplateWatcherTimer(int timerInterval)
        {
            mMainThread = Thread.CurrentThread;
            mTimer = new Timer(OnTimer, null, -1, -1);
            // Replaces the default 2000 ms quiet period for every later arming except the fixed
            // ten second retry in OnTimer.
            mTimeoutMillis = timerInterval;
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Gets a list of all imported files.
        /// </summary>
        public IList<TemplateFileInfo> ImportedFiles
        {
            get { return mImportedFileList; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Update all files.
        /// </summary>
        /// <param name="trackedFiles">List of files to be tracked.</param>
        public void UpdateAll(IList<TemplateFileInfo> trackedFiles)
        {
            // A null or empty list leaves the current list, the watchers and the timer untouched.
            if ((trackedFiles!= null) && (0 < trackedFiles.Count))
            {
                mImportedFileList = new List<TemplateFileInfo>(trackedFiles);
                AddTrackedFiles(trackedFiles);
                // Arms the timer so that files queued by the timestamp check are reported even if
                // no watcher event arrives.
                mTimer.Change(mTimeoutMillis, -1);
            }
        }

        /// <summary>
        /// Add a created file into the tracking list.
        /// </summary>
        /// <param name="path">File to be added.</param>
        public void AddPreparedFile(string path)
        {
            TemplateFileInfo tmpFile = new TemplateFileInfo(path);
            // Whether the file counts as listed depends on TemplateFileInfo's own equality. When
            // it is listed, the entry is matched by exact path string and only its timestamp is
            // refreshed, so a later StartTrack sees it as current.
            if (!mImportedFileList.Contains(tmpFile))
            {
                mImportedFileList.Add(tmpFile);
            }
            else
            {
                // Update the time stamp if the file is already there. This may happen if a manual updates or template is first created and exported.
                foreach (TemplateFileInfo file in mImportedFileList)
                {
                    if (path == file.Path)
                    {
                        file.TimeStamp = tmpFile.TimeStamp;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Start tracking.
        /// </summary>
        public void StartTrack()
        {
            // Registers watchers but does not arm the timer, so stale files found here wait in the
            // queue until an event or UpdateAll arms it.
            AddTrackedFiles(mImportedFileList);
        }

        /// <summary>
        /// Remove a template file.
        /// </summary>
        /// <param name="path">Path of the file to be removed.</param>
        public void RemoveFile(string path)
        {
            TemplateFileInfo tmpFile = new TemplateFileInfo(path);
            FileSystemWatcher fsw;
            // Only the watcher is disabled and dropped; the path stays in ImportedFiles and in any
            // pending queue.
            if (msInfoDic.TryGetValue(tmpFile, out fsw))
            {
                fsw.EnableRaisingEvents = false;
                msInfoDic.Remove(tmpFile);
            }
        }

        /// <summary>
        /// Clear everything.
        /// </summary>
        public void Clear()
        {
            // The timer is stopped but kept so tracking can be started again.
            mTimer.Change(-1, -1);
            // Each watcher is disabled before the dictionary is cleared, so none keeps calling
            // OnFileChanged; the static pending queue is left as it is.
            if (0 < msInfoDic.Count)
            {
                foreach (KeyValuePair<TemplateFileInfo, FileSystemWatcher> pair in msInfoDic)
                {
                    pair.Value.EnableRaisingEvents = false;
                }
                msInfoDic.Clear();
            }            
        }

        /// <summary>
        /// Registers each file and rebuilds the instance list from the files that exist. For
        /// example, three files with one deleted leave a list of two.
        /// </summary>
        private void AddTrackedFiles(IList<TemplateFileInfo> files)
        {
            IList<TemplateFileInfo> tmpNewFiles = new List<TemplateFileInfo>();
            foreach (TemplateFileInfo trackedFile in files)
            {
                if (AddTrackedFile(trackedFile))
                {
                    tmpNewFiles.Add(trackedFile);
                }
            }
            mImportedFileList = tmpNewFiles;
        }

        private bool AddTrackedFile(TemplateFileInfo trackedFile)
        {
            // A missing file gets no watcher, and the caller drops it from the list.
            if (!System.IO.File.Exists(trackedFile.Path))
            {
                return false;
            }

            // A file already in the static dictionary, possibly registered by another instance,
            // keeps its existing watcher and is not watched twice.
            if (!msInfoDic.ContainsKey(trackedFile))
            {
                FileSystemWatcher fileSystemWatcher = new FileSystemWatcher();
                fileSystemWatcher.Path = System.IO.Path.GetDirectoryName(trackedFile.Path);
                // The watcher covers the whole folder but filters on the exact file name and
                // reacts only to last-write changes.
                fileSystemWatcher.Filter = System.IO.Path.GetFileName(trackedFile.Path);
                fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
                fileSystemWatcher.Changed += new FileSystemEventHandler(OnFileChanged);
                fileSystemWatcher.EnableRaisingEvents = true;

                msInfoDic.Add(trackedFile, fileSystemWatcher);
            }
            
            // Manually check the current saved file for any missed changes
            FileInfo prepareFile = new FileInfo(trackedFile.Path);
            DateTime prepareTime = prepareFile.LastWriteTime;
            // Catches edits made while nothing was watching: if the stored stamp is below the
            // converted last write time, the path is queued for the next timer run.
            if (trackedFile.TimeStamp < TimeConversion.ConvertDateTime2Int(prepareTime))
            {
                msFiles.Add(trackedFile.Path);
            }

            return true;
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            // The named mutex serializes the static queue with OnTimer, which runs on a
            // thread-pool thread, and a path already queued is not added again.
            Mutex fileMutex = new Mutex(false, "File Monitor");
            fileMutex.WaitOne();
            if (!msFiles.Contains(e.FullPath))
            {
                msFiles.Add(e.FullPath);
            }
            fileMutex.ReleaseMutex();
            // Re-arming on every event restarts the quiet period, so the timer fires only once
            // changes stop for mTimeoutMillis.
            mTimer.Change(mTimeoutMillis, -1);
        }

        private void OnTimer(object state)
        {
            List<string> tmpfiles = new List<string>();
            Mutex mutex = new Mutex(false, "File Monitor");
            mutex.WaitOne();
            // Snapshot and clear under the mutex, so callbacks can keep queuing while the snapshot
            // is processed.
            tmpfiles.AddRange(msFiles);
            msFiles.Clear();
            mutex.ReleaseMutex();

            foreach (string path in tmpfiles)
            {
                try
                {
                    // The main thread is frozen just long enough to capture its stack; if it
                    // cannot be suspended, this run stops.
                    mMainThread.Suspend();
                }
                catch (SystemException)
                {
                    try
                    {
                        mMainThread.Resume();
                    }
                    catch (System.SystemException)
                    {}
                    return;
                }

                StackTrace stack = null;
                try
                {
                    stack = new StackTrace(mMainThread, false);
                }
                catch (SystemException)
                {
                    // very likely an access violation meaning the thread is no longer running
                    // we can just silently exit and wait for the next timeout to try again.
                    try
                    {
                        mMainThread.Resume();
                    }
                    catch (SystemException)
                    {}
                    return;
                }

                try
                {
                    // The thread is resumed before the attribute scan so that reflection over the
                    // frames does not hold it.
                    mMainThread.Resume();
                }
                catch (SystemException)
                {
                    return;
                }

                if (stack != null)
                {
                    // A DataOperationAttribute anywhere on the main thread's current stack
                    // postpones reporting this path.
                    bool hasDataOperation = HasDataOperation(stack);
                    if (!hasDataOperation)
                    {
                        if (AutoUpdate != null)
                        {
                            // Subscribers run on the timer thread, not the main thread.
                            AutoUpdate(path);
                        }
                    }
                    else
                    {
                        Mutex fileMutex = new Mutex(false, "File Monitor");
                        fileMutex.WaitOne();
                        if (!msFiles.Contains(path))
                        {
                            msFiles.Add(path);
                        }
                        fileMutex.ReleaseMutex();
                        // The path is back in the queue and retried after 10000 ms; a watcher
                        // event in the meantime shortens the wait back to mTimeoutMillis.
                        mTimer.Change(10000, -1);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Scans frames from innermost outward and returns true on the first method, or its
        /// ReflectedType, carrying the attribute. Frames whose metadata throws are skipped.
        /// </summary>
        private bool HasDataOperation(StackTrace stack)
        {
            foreach (StackFrame stackFrame in stack.GetFrames())
            {
                if (stackFrame == null)
                {
                    continue;
                }

                MethodBase method = stackFrame.GetMethod();
                if (method != null)
                {
                    try
                    {
                        if (HasDataOperationAttribute(method))
                        {
                            return true;
                        }
                    }
                    catch (System.SystemException)
                    {
                        //skip
                        continue;
                    }

                    try
                    {
                        if (HasDataOperationAttribute(method.ReflectedType))
                        {
                            return true;
                        }
                    }
                    catch (System.SystemException)
                    {
                        //skip
                    }
                }
            }

            return false;
        }

        private bool HasDataOperationAttribute(ICustomAttributeProvider type)
        {
            if (type == null)
            {
                return false;
            }

            // Passing true includes inherited attributes, and the is test also matches subclasses
            // of DataOperationAttribute.
            object[] attributes = type.GetCustomAttributes(true);

            foreach (object attri in attributes)
            {
                if (attri is DataOperationAttribute)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
