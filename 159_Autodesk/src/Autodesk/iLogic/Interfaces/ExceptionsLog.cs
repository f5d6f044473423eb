using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The log of exceptions that rules threw, as the automation API shows it.
    /// </summary>
    [ComVisible(true)]
    public interface ExceptionsLog
    {
        int Count { get; }

        void Clear();
    }
}
