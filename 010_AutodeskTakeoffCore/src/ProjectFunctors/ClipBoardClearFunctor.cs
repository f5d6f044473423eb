/*
 * Clears the Windows clipboard each time the host's project manager raises Loading or Closed, so
 * clipboard content does not outlive a project; ApplyTo subscribes these handlers and ReleaseFrom
 * removes them.
 */
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    class ClipBoardClearFunctor : IFunctor<ITakeoffCore>
    {
        public ClipBoardClearFunctor()
        {
        }

        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            Clipboard.Clear();
        }

        /// <summary>
        /// Clears on Loading even if the load is later cancelled; the cancel flag in e is never
        /// read.
        /// </summary>
        private void ProjectEventManager_Loading(object sender, ProjectCancelEventArgs e)
        {
            Clipboard.Clear();
        }

        public void ApplyTo(ITakeoffCore host)
        {
            // A null host is skipped silently and nothing is subscribed.
            if (host != null)
            {
                host.ProjectEventManager.Loading += ProjectEventManager_Loading;
                host.ProjectEventManager.Closed += ProjectEventManager_Closed;
            }
        }

        /// <summary>
        /// Should be given the host passed to ApplyTo, because it removes exactly those two
        /// handlers.
        /// </summary>
        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host != null)
            {
                host.ProjectEventManager.Loading -= ProjectEventManager_Loading;
                host.ProjectEventManager.Closed -= ProjectEventManager_Closed;
            }
        }
    }
}
