using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Shares one no-op result, created lazily and thread-safely on first use.
    /// </summary>
    internal static class CommittableResult
    {
        public static ICommittableResult DoNothingCommittableResult
        {
            get { return s_doNothingCommittableResult.Value; }
        }

        private static System.Lazy<ICommittableResult> s_doNothingCommittableResult = new System.Lazy<ICommittableResult>(() => new NoOpCommittableResult());
    }

    /// <summary>
    /// Provides a no-op Commit() method.
    /// </summary>
    internal sealed class NoOpCommittableResult : ICommittableResult
    {
        void ICommittableResult.Commit()
        {
            // Intentionally empty: does nothing...
        }
    }

    /// <summary>
    /// Provides a ICommittable implementation that simply invokes a supplied Action within the Commit method.
    /// </summary>
    internal sealed class ActionCommittableResult : ICommittableResult
    {
        private readonly Action m_commitAction;

        public ActionCommittableResult(Action commitAction)
        {
            // The action is stored as given and runs on each Commit call.
            m_commitAction = commitAction;
        }

        void ICommittableResult.Commit()
        {
            m_commitAction();
        }
    }

}
