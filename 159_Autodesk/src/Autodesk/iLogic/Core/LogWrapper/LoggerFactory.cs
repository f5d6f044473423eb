using System;
using System.Diagnostics;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Autodesk.iLogic.Core.LogWrapper
{
    /// <summary>
    /// The logger of iLogic (NLog), which the iLogic log window and rule code write to. Messages
    /// go to one log file per session in the log folder; with AutoDelete the file is removed when
    /// the session ends.
    /// </summary>
    internal static class LoggerFactory
    {
        private const string LoggerName = "iLogic";
        private static string _logFolder;
        private static LogControlImplementation _logControl;

        static LoggerFactory()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => DeleteLogIfAuto();
            LogManager.Setup().SetupExtensions(e => e.RegisterLayoutRenderer<NestedRuleIndentRenderer>("nestedRuleIndent"));
        }

        internal static Logger Logger { get; } = LogManager.GetLogger(LoggerName);

        internal static LogControlImplementation LogControl
        {
            get
            {
                if (_logControl == null)
                    _logControl = new LogControlImplementation(!(iLogicCentral.Instance?.IsInventorServer ?? true));
                return _logControl;
            }
        }

        internal static bool AutoDelete { get; set; }

        internal static LogLevel GlobalThreshold
        {
            get { return LogManager.GlobalThreshold; }
            set { LogManager.GlobalThreshold = value; }
        }

        /// <summary>
        /// The level of the messages written when a rule starts and ends; Off when they are not
        /// written.
        /// </summary>
        internal static LogLevel RuleEntryExitMessageLevel
        {
            get { return LogControl.GetRuleEntryExitMessageLevel(); }
        }

        /// <summary>
        /// Written before the messages of each rule run started from outside; none when empty.
        /// </summary>
        internal static string SeparatorLine { get; set; }

        /// <summary>
        /// The file this session logs to; null while no log folder is set.
        /// </summary>
        internal static string GetLogFilename()
        {
            if (string.IsNullOrEmpty(_logFolder))
                return null;
            return Path.Combine(_logFolder, "iLogicLog_" + Process.GetCurrentProcess().Id + ".txt");
        }

        /// <summary>
        /// Sends the log to a file in the folder; messages logged so far stay in the old file.
        /// </summary>
        internal static void SetLogFolder(string folder)
        {
            LogManager.Flush();
            _logFolder = folder;
            var config = new LoggingConfiguration();
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
                var file = new FileTarget("iLogicLogFile")
                {
                    FileName = GetLogFilename(),
                    Layout = "${level:uppercase=true}|${logger}| ${nestedRuleIndent}${message}",
                    KeepFileOpen = false,
                };
                config.AddRule(LogLevel.Trace, LogLevel.Fatal, file, LoggerName);
            }
            LogManager.Configuration = config;
        }

        private static void DeleteLogIfAuto()
        {
            string file = GetLogFilename();
            if (AutoDelete && !string.IsNullOrEmpty(file) && File.Exists(file))
            {
                LogManager.Shutdown();
                File.Delete(file);
            }
        }
    }
}
