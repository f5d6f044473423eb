/*
 * Keeps the CLOSE command and the contextual toolbar in step with whether a project is open: both
 * are enabled after a successful load and disabled when a project closes. ApplyTo stores the core
 * and subscribes to the project Loaded and Closed events, and ReleaseFrom unsubscribes them.
 */
using Autodesk.Takeoff.Common.Interfaces;
using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Events.CoreEvents;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Framework.UI;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    internal class CommandStateFunctor : IFunctor<ITakeoffCore>
    {
        ITakeoffCore mTakeoffCore;
        private void EventManager_Closed(object sender, ProjectEventArgs e)
        {
            // A missing CLOSE command is skipped, but the toolbar is still disabled.
            ACommand command = mTakeoffCore.GetCommandByIdentifier("CLOSE");
            if (command != null)
            {
                command.Enabled = false;
            }

            mTakeoffCore.TakeoffInstance.TakeoffForm.ContextualToolbar.Enabled = false;
        }

        private void EventManager_Loaded(object sender, ProjectEventArgs e)
        {
            // A failed load leaves the command and toolbar as they were, so after an earlier close
            // they stay disabled.
            if (e.Failed)//if project load failed
                return;

            ACommand command = mTakeoffCore.GetCommandByIdentifier("CLOSE");
            if (command != null)
            {
                command.Enabled = true;
            }

            mTakeoffCore.TakeoffInstance.TakeoffForm.ContextualToolbar.Enabled = true;
        }

        #region IFunctor<ITakeoffCore> Members

        public void ApplyTo(ITakeoffCore host)
        {

            if (host != null)
            {
                mTakeoffCore = host;
                host.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(EventManager_Loaded);
                host.ProjectEventManager.Closed += new EventHandler<ProjectEventArgs>(EventManager_Closed);
            }
        }

        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host != null)
            {
                host.ProjectEventManager.Loaded -= new EventHandler<ProjectEventArgs>(EventManager_Loaded);
                host.ProjectEventManager.Closed -= new EventHandler<ProjectEventArgs>(EventManager_Closed);
            }
        }

        #endregion
    }
}
