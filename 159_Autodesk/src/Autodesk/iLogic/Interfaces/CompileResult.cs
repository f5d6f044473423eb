using System.Collections;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The outcome of compiling a rule without running it: its errors, and what the security
    /// scan of its code found.
    /// </summary>
    public interface CompileResult
    {
        int ErrorCount { get; }
        IEnumerable Errors { get; }
        bool SecurityChecked { get; }
        int SecurityIssueCount { get; }
        IEnumerable SecurityIssues { get; }
    }

    /// <summary>
    /// One compile error of a rule.
    /// </summary>
    public interface CompileError
    {
        string SourceName { get; }
        int LineNumber { get; }
        string ErrorNumber { get; }
        string Message { get; }
    }
}
