/*
 * Locking strategy that does nothing. Every job is selectable with an empty message, and every
 * lock, release, switch and permanent-lock call returns with no effect.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using JetBrains.Annotations;

    /// <summary>
    /// This class the null object patterns for Jolocking implementations.
    /// </summary>
    internal class NoLock : ILock
    {
        public bool CanJobBeSelected([NotNull] Job job, out string message)
        {
            message = string.Empty;
            return true;
        }

        public void LockJob([NotNull] Job job)
        {
        }

        public void ReleaseLastLockedJob()
        {
        }

        public void RequestSwitchWithTemporaryLocking()
        {
        }

        public void SetPermanentLock()
        {
        }

        public void RemovePermanentLock()
        {
        }
    }
}
