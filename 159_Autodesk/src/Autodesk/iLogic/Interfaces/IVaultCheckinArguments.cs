using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What a rule run before a vault check-in sees: the file being checked in, all files of the
    /// check-in, and the means to cancel it with reasons.
    /// </summary>
    [ComVisible(true)]
    public interface IVaultCheckinArguments
    {
        bool InProgress { get; }
        string FullFileName { get; }
        IReadOnlyCollection<string> AllFileNames { get; }
        bool Cancel { get; set; }
        IList<string> ReasonsForCancel { get; }
    }
}
