namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The logger that rule code reaches as Logger: messages at each level, with format arguments.
    /// </summary>
    public interface IRuleLogger
    {
        void Trace(string message, params object[] args);
        void Debug(string message, params object[] args);
        void Info(string message, params object[] args);
        void Warn(string message, params object[] args);
        void Error(string message, params object[] args);
        void Fatal(string message, params object[] args);
    }
}
