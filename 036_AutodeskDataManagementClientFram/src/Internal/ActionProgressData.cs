using System.Threading;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Counts the file actions of a copy as they finish, from any thread, and gives the share done.
    /// </summary>
    internal sealed class ActionProgressData
    {
        private readonly int m_total;
        private int m_done;

        public ActionProgressData(int total)
        {
            m_total = total;
        }

        /// <summary>
        /// Counts one more finished action and returns the percentage of all actions done.
        /// </summary>
        public int PercentCompute
        {
            get
            {
                int done = Interlocked.Increment(ref m_done);
                return m_total <= 0 ? 100 : (int)(100L * done / m_total);
            }
        }

        public void ResetFileCounter()
        {
            Interlocked.Exchange(ref m_done, 0);
        }
    }
}
