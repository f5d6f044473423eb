/*
 * Presents the shared static logging setup held by LoggerFactory as a COM-visible control object.
 * Setting Level converts it to an NLog threshold, pushes it into LoggerFactory.GlobalThreshold and
 * raises LogLevelChanged. AutoDelete, Folder and FullFileName read or write LoggerFactory
 * directly. RuleEntryExitMessageLevel and BatchUpdateMode are only stored here and announced
 * through events for other code to act on. SaveLogAs flushes the logger and copies the current log
 * file, or hands the job to SaveLogAsEvent subscribers when that file is not on disk.
 */
using System;
using Autodesk.iLogic.Interfaces;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.LogWrapper
{
    [Serializable]
    [ComVisible(true)]
    public class LogControlImplementation : LogControl
    {
        internal LogControlImplementation(bool isDesktop)
        {
            // Goes through the Level setter. That setter forwards only when the value differs from
            // the field's default, so if the default already equals the chosen level, no threshold
            // is pushed here.
            Level = isDesktop ? LogLevel.kInfo : LogLevel.kOff;
            // AutoDelete writes static LoggerFactory state, so constructing any instance resets it
            // for every user of LoggerFactory.
            AutoDelete = true;
        }

        public bool AutoDelete
        {
            get { return LoggerFactory.AutoDelete; }
            set { LoggerFactory.AutoDelete = value; }
        }

        private LogLevel _level;

        public LogLevel Level
        {
            get { return _level; }
            set
            {
                // The equality guard skips a redundant threshold update and change event when the
                // same level is assigned again.
                if (value != _level)
                {
                    _level = value;
                    LoggerFactory.GlobalThreshold = ConvertLogLevel(value);
                    OnLogLevelChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler LogLevelChanged;

        protected virtual void OnLogLevelChanged(EventArgs e)
        {
            LogLevelChanged?.Invoke(this, e);
        }

        public string Folder
        {
            get
            {
                var filename = LoggerFactory.GetLogFilename();
                // A null or empty filename is returned unchanged. Otherwise only the directory
                // part is returned, so a log at "logs\run.txt" gives "logs".
                return string.IsNullOrEmpty(filename) ? filename : System.IO.Path.GetDirectoryName(filename);
            }
            set
            {
                LoggerFactory.SetLogFolder(value);
            }
        }

        public string FullFileName
        {
            get { return LoggerFactory.GetLogFilename(); }

        }

        private LogLevel _ruleEntryExitMessageLevel = LogLevel.kTrace;

        public LogLevel RuleEntryExitMessageLevel
        {
            get { return _ruleEntryExitMessageLevel; }
            set
            {
                // Unlike Level and BatchUpdateMode, there is no equality check here, so every
                // assignment raises the event, even an unchanged value.
                _ruleEntryExitMessageLevel = value;
                OnRuleEntryExitMessageLevelChanged(EventArgs.Empty);
            }
        }

        public event EventHandler RuleEntryExitMessageLevelChanged;

        protected virtual void OnRuleEntryExitMessageLevelChanged(EventArgs e)
        {
            RuleEntryExitMessageLevelChanged?.Invoke(this, e);
        }

        private bool _batchUpdateMode;
        public bool BatchUpdateMode
        {
            get { return _batchUpdateMode; }
            set
            {
                if (value != _batchUpdateMode)
                {
                    _batchUpdateMode = value;
                    OnBatchUpdateModeChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler BatchUpdateModeChanged;

        protected virtual void OnBatchUpdateModeChanged(EventArgs e)
        {
            BatchUpdateModeChanged?.Invoke(this, e);
        }

        public void Log(LogLevel messageLevel, string message, object[] args = null)
        {
            LoggerFactory.Logger.Log(ConvertLogLevel(messageLevel), message, args);
        }

        public void SaveLogAs(string path)
        {
            string sourcePath = LoggerFactory.GetLogFilename();

            if (string.IsNullOrEmpty(sourcePath))
            {
                throw new System.InvalidOperationException(ExceptionMsgs.NoCurrentLogFile);
            }

            // Flushes first so that buffered entries are on disk before the file is copied.
            LoggerFactory.Logger.Factory.Flush();

            string folder = System.IO.Path.GetDirectoryName(path);
            // GetDirectoryName gives an empty string for a bare file name, so no folder is created
            // and the copy goes to the current directory.
            if (!string.IsNullOrEmpty(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }

            if (!System.IO.File.Exists(sourcePath))
            {
                // With no subscribers, nothing is written and no error is raised.
                OnSaveLogAsEvent(new SaveLogAsEventArgs(path));
            }
            else
            {
                // Overwrites any existing file at the target path.
                System.IO.File.Copy(sourcePath, path, true);
            }
        }

        public class SaveLogAsEventArgs : EventArgs
        {
            public SaveLogAsEventArgs(string savePath)
            {
                SavePath = savePath;
            }

            public string SavePath { get; }
        }

        public event EventHandler<SaveLogAsEventArgs> SaveLogAsEvent;

        protected virtual void OnSaveLogAsEvent(SaveLogAsEventArgs e)
        {
            SaveLogAsEvent?.Invoke(this, e);
        }

        internal NLog.LogLevel GetRuleEntryExitMessageLevel()
        {
            // Levels are compared by their underlying enum values. Rule entry and exit messages
            // are switched off when logging is off or when their level is below the current Level.
            return (Level == LogLevel.kOff || RuleEntryExitMessageLevel < Level)
                            ? NLog.LogLevel.Off
                            : ConvertLogLevel(RuleEntryExitMessageLevel);
        }

        internal static NLog.LogLevel ConvertLogLevel(Interfaces.LogLevel logLevel)
        {
            switch (logLevel)
            {
                case Interfaces.LogLevel.kOff:
                    return NLog.LogLevel.Off;
                case Interfaces.LogLevel.kTrace:
                    return NLog.LogLevel.Trace;
                case Interfaces.LogLevel.kDebug:
                    return NLog.LogLevel.Debug;
                case Interfaces.LogLevel.kInfo:
                    return NLog.LogLevel.Info;
                case Interfaces.LogLevel.kWarning:
                    return NLog.LogLevel.Warn;
                case Interfaces.LogLevel.kError:
                    return NLog.LogLevel.Error;
                case Interfaces.LogLevel.kFatal:
                    return NLog.LogLevel.Fatal;
                default:
                    // Any value without a case maps to Off, so it suppresses logging rather than
                    // failing.
                    return NLog.LogLevel.Off;
            }
        }
    }
}
