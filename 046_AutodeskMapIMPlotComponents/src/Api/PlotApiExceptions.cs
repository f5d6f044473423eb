using System;

namespace Autodesk.Map.IM.Plot.Api
{
    /// <summary>Thrown when a plot operation that opens or switches drawings is started outside the host's
    /// application context.</summary>
    public class NotInApplicationContextException : InvalidOperationException
    {
        public NotInApplicationContextException()
            : base("The operation can only run in the host's application context.")
        {
        }
    }

    /// <summary>Thrown when a plot operation is started while the active drawing runs a command.</summary>
    public class ApplicationNotQuiescentException : InvalidOperationException
    {
        public ApplicationNotQuiescentException()
            : base("The active drawing is running a command.")
        {
        }
    }
}
