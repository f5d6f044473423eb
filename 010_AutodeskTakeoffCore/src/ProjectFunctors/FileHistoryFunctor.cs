/*
 * Keeps the recent-file history in step with project loads. ApplyTo stores the host and subscribes
 * to its project Loaded event, and ReleaseFrom unsubscribes. On each load that did not fail, the
 * handler looks up the command registered as "RECENTFILE". When that command is a
 * RecentFileCommand, it passes the command the project's file path and then saves the local
 * settings.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    class FileHistoryFunctor : IFunctor<ITakeoffCore>
    {
        private ITakeoffCore mTakeoffCore; 

        #region IFunctor<TakeoffCore> Members

        public void ApplyTo(ITakeoffCore host)
        {
            if (host != null)
            {
                mTakeoffCore = host;
                // The handler reads mTakeoffCore, so the field is assigned before the subscription
                // can fire.
                host.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
            }
        }
        /// <summary>
        /// In the event to store project's file path into the file history list inside the core
        /// </summary>
        /// <param name="e"></param>
        void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            if(e.Failed)
            {
                return;
            }

            if (e.Project != null && mTakeoffCore!=null)
            {
                RecentFileCommand cmd= mTakeoffCore.GetCommandByIdentifier("RECENTFILE") as RecentFileCommand;
                if(cmd!=null)
                {
                    cmd.FileOpened(e.Project.FilePath);
                    mTakeoffCore.TakeoffInstance.TakeoffSettings.SaveLocalSettings();
                }
            }
        }

        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host != null)
            {
                // A new delegate over the same target and method compares equal to the one added,
                // so this removes the earlier subscription.
                host.ProjectEventManager.Loaded -= new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
            }
        }

        #endregion


    }
}
