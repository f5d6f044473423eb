using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The levels of the iLogic log, lowest first; kOff writes nothing.
    /// </summary>
    public enum LogLevel
    {
        kTrace,
        kDebug,
        kInfo,
        kWarning,
        kError,
        kFatal,
        kOff,
    }

    /// <summary>
    /// Control of the iLogic log: its level, its file and the messages written when rules start
    /// and end.
    /// </summary>
    [ComVisible(true)]
    public interface LogControl
    {
        bool AutoDelete { get; set; }
        LogLevel Level { get; set; }
        string Folder { get; set; }
        string FullFileName { get; }
        LogLevel RuleEntryExitMessageLevel { get; set; }
        bool BatchUpdateMode { get; set; }
        void Log(LogLevel messageLevel, string message, object[] args = null);
        void SaveLogAs(string path);
    }
}
