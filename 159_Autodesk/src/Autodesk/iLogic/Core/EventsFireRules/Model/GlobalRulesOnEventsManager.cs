using System;
using System.IO;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>
    /// Keeps the global rules on events of this session and their settings file, which several
    /// users may share: a change takes the file's lock, reads the file again, and writes it back.
    /// </summary>
    internal class GlobalRulesOnEventsManager
    {
        internal const string LockName = "GlobalRulesOnEvents";

        private readonly string _filePath;
        private GlobalRulesOnEvents _globalRules;
        private bool _haveLock;

        /// <summary>
        /// filePath may be empty when no folder for the global rules is set; they are then empty
        /// and cannot be changed.
        /// </summary>
        internal GlobalRulesOnEventsManager(string filePath)
        {
            _filePath = filePath;
        }

        internal string FilePath { get { return _filePath; } }

        /// <summary>
        /// The rules as last read; read from the file on first use.
        /// </summary>
        internal GlobalRulesOnEvents EnsureGlobalRules()
        {
            if (_globalRules == null)
                ReloadFromDisk();
            return _globalRules;
        }

        internal void ReloadFromDisk()
        {
            _globalRules = !string.IsNullOrEmpty(_filePath) && File.Exists(_filePath)
                ? GlobalRulesOnEvents.RestoreFromFile(_filePath)
                : new GlobalRulesOnEvents();
        }

        internal void SaveGlobalRules(GlobalRulesOnEvents global)
        {
            global.WriteToFile(_filePath);
            _globalRules = global;
        }

        internal FilePermissionStatus CanModifyRulesMap()
        {
            if (string.IsNullOrEmpty(_filePath))
                return FilePermissionStatus.Undefined();
            return FileAccessTester.TestWriteAccess(_filePath, LockName);
        }

        /// <summary>
        /// Takes (true) or gives back (false) the lock of the settings file.
        /// </summary>
        internal void ApplyRulesMapLock(bool apply)
        {
            if (apply)
            {
                LockFileManager.WriteLockFile(LockFileManager.GetLockFilePath(_filePath, LockName), new LockHolder());
                _haveLock = true;
            }
            else if (_haveLock)
            {
                LockFileManager.DeleteLockFile(LockFileManager.GetLockFilePath(_filePath, LockName));
                _haveLock = false;
            }
        }
    }
}
