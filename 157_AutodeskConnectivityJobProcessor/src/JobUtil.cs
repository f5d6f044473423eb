/*
 * Constants for an unknown job type and id; the id matches a new BaseJob's -1.
 */
using System.ComponentModel;

namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class JobUtil
    {
        public const string UnknownJobType = "Unknown";
        public const long UnknownId = -1;
    }
}
