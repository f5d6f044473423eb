/*
 * Serializable exception thrown when swapping the connection's locking strategy fails; its fixed
 * response is always Ignore.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Exception;

    [System.Serializable]
    internal class JobLockingSwitchException : IndustryModelException
    {
        internal JobLockingSwitchException([NotNull] string message) : base(message)
        {
        }

        protected override Response? FixedResponse
        {
            get { return Response.Ignore; }
        }
    }
}
