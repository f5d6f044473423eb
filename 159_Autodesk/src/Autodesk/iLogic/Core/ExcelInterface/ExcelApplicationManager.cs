/*
 * Pools Excel COM application instances so callers can borrow and return them instead of starting
 * a new Excel each time. Each pooled instance lives in an ExcelApplicationWrapper, keyed by the
 * Application it last handed out and flagged InUse while borrowed. GetApplication hands out a free
 * instance or creates one, ReleaseApplication marks it free again, and the shutdown methods quit
 * instances and forget them. Before handing out an instance, CleanupZombieProcesses kills Excel
 * processes that were recorded in temp files by host processes that have since exited.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal static class ExcelApplicationManager
    {
        // use this only to record processes that were actually started.
        // KeyVals are <application, wrapper>
        private static readonly Dictionary<Application, ExcelApplicationWrapper> _excelApps = new Dictionary<Application, ExcelApplicationWrapper>();
        /// <summary>
        /// Set after the first scan, so the temp-directory sweep runs at most once per process even
        /// though GetApplication calls it every time.
        /// </summary>
        private static bool _doneZombieCleanup;

        internal static Application GetApplication()
        {
            CleanupZombieProcesses();
            Application unusedApp = null;
            ExcelApplicationWrapper unusedAppWrapper = null;
            Application appAddedPreviously = null;
            // Takes the first free wrapper in dictionary order. Reading wrapper.Application may
            // replace a dead Excel with a new one, so the returned instance can differ from the
            // key it was stored under; in that case the old key is remembered so the entry can be
            // re-keyed.
            foreach (var kvp in _excelApps)
            {
                if (!kvp.Value.InUse)
                {
                    kvp.Value.InUse = true;
                    var iteratorApp = kvp.Key;
                    unusedAppWrapper = kvp.Value;
                    unusedApp = unusedAppWrapper.Application;
                    if (unusedApp == iteratorApp)
                    {
                        // keep app with same hashcode
                        break;
                    }
                    else
                    {
                        // replace key for new hashcode
                        appAddedPreviously = iteratorApp;
                        break;
                    }
                }
            }

            // if the underlying application has changed, load it with its old wrapper.
            if (appAddedPreviously != null)
            {
                // Re-keying happens after the loop because a Dictionary cannot be modified while
                // it is being enumerated; the break guarantees enumeration has ended.
                _excelApps.Remove(appAddedPreviously);
                _excelApps[unusedApp] = unusedAppWrapper;
            }

            if (unusedAppWrapper != null)
            {
                unusedAppWrapper.InUse = true;
                return unusedApp;
            }

            // create a new one
            var newAppWrapper = new ExcelApplicationWrapper { InUse = true };
            // The wrapper constructor has already started Excel and written its pid record. The
            // instance is keyed by itself so ReleaseApplication and ShutdownApplication can look
            // it up.
            var newApp = newAppWrapper.Application;
            _excelApps[newApp] = newAppWrapper;
            return newApp;
        }

        /// <summary>
        /// The app must be one returned by GetApplication and still keyed under that same instance;
        /// otherwise the dictionary indexer throws KeyNotFoundException. The Excel process keeps
        /// running so it can be reused.
        /// </summary>
        internal static void ReleaseApplication(Application app)
        {
            _excelApps[app].InUse = false;
        }

        /// <summary>
        /// A tracked instance is quit through its wrapper, which also deletes its pid record, and
        /// is removed from the pool. An untracked instance is simply told to quit.
        /// </summary>
        internal static void ShutdownApplication(Application app)
        {
            if (_excelApps.TryGetValue(app, out var wrapper))
            {
                wrapper.Quit();
                _excelApps.Remove(app);
            }
            else
            {
                app.Quit();
            }
        }

        /// <summary>
        /// Quits every pooled instance, including ones still marked in use, then empties the pool.
        /// </summary>
        internal static void ShutdownAll()
        {
            foreach (var kvp in _excelApps)
            {
                kvp.Value.Quit();
            }

            _excelApps.Clear();
        }

        /// <summary>
        /// Each record file is named BaseFilename_hostPid_excelPid.txt, and since BaseFilename has
        /// no underscore, a valid name splits into exactly three parts. Example:
        /// iLogicExcelProcess_4120_9876.txt gives host 4120 and Excel 9876. If 4120 is not the
        /// current process and no process with the expected host name has that id, process 9876 is
        /// killed (only if it is named Excel) and the file is deleted. Files that do not parse are
        /// left alone.
        /// </summary>
        internal static void CleanupZombieProcesses()
        {
            if (_doneZombieCleanup)
            {
                return;
            }

            var tempFiles = Directory.EnumerateFiles(Path.GetTempPath(), $"{ExcelApplicationWrapper.BaseFilename}_*.txt");
            foreach (var fileName in tempFiles)
            {
                // file name is formatted as $"{BaseFilename}_{inventorProcessId}_{excelProcessId}"
                var nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                if (!string.IsNullOrEmpty(nameWithoutExtension))
                {
                    var nameParts = nameWithoutExtension.Split('_');
                    if (nameParts.Length == 3)
                    {
                        var validInvProc = int.TryParse(nameParts[1], out var invVentorPid);
                        var validExcelProc = int.TryParse(nameParts[2], out var excelPid);
                        if (validInvProc && validExcelProc)
                        {
                            // avoid sequential/parallel run issues by ignoring self.
                            var isMe = invVentorPid == Process.GetCurrentProcess().Id;
                            var invStillRunning = RunningProcess(invVentorPid, "Inventor") != null;
                            // Records written by the current process are skipped so its own live
                            // Excel instances survive. Records from another host that is still
                            // running are left for that host.
                            var doCleanup = !isMe && !invStillRunning;
                            if (doCleanup)
                            {
                                // kill the process tied to the recorded pid
                                var excelClient = RunningProcess(excelPid, "Excel");
                                if (excelClient != null)
                                {
                                    try
                                    { excelClient.Kill(); }
                                    catch { }
                                }
                                // delete the record file
                                File.Delete(fileName);
                            }
                            // was zombie check
                        }
                        // parsed ints
                    }
                    // has expected name parts.
                }
                // has a real file name
            }
            // for all
            _doneZombieCleanup = true;
        }

        /// <summary>
        /// Returns the process only if the id is live and its name matches case-insensitively,
        /// which guards against a reused pid now belonging to an unrelated program. GetProcessById
        /// throws for an id with no process, and that is turned into null.
        /// </summary>
        private static Process RunningProcess(int pid, string processName)
        {
            try
            {
                var process = Process.GetProcessById(pid);
                if (string.Equals(process.ProcessName, processName, StringComparison.OrdinalIgnoreCase))
                {
                    return process;
                }
            }
            catch
            { }

            return null;
        }
    }
}
