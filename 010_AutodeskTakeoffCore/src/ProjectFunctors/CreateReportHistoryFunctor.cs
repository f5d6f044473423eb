/*
 * Keeps the recent-reports list in step with the open project. ApplyTo keeps the host and
 * subscribes to its project Loaded and Closed events. A successful load reloads the list through
 * the RECENTREPORTS command and hooks the report viewer's after-create event, so each new report
 * reloads the list again. Closed unhooks that event, and ReleaseFrom unhooks the project events.
 */
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Reports.UI;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    #region CreateReportHistoryFunctor
    internal class CreateReportHistoryFunctor : IFunctor<ITakeoffCore>
    {
        #region Fields

        /// <summary>
        /// Set by ApplyTo and read by each handler, which checks it for null first.
        /// </summary>
        private ITakeoffCore mTakeoffCore;

        #endregion

        #region Events

        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            // A failed load has no project to list reports for, so neither the reload nor the hook
            // happens.
            if (e.Failed == true) return;

            if (e.Project != null && mTakeoffCore != null)
            {
                // The cast gives null when no command has this identifier or when it is of another
                // type, and the reload is then skipped.
                RecentReportsCommand cmd = mTakeoffCore.GetCommandByIdentifier("RECENTREPORTS") as RecentReportsCommand;
                if (cmd != null)
                {
                    cmd.LoadProjectReportsList();
                }

                Report mReport = mTakeoffCore.ReportViewer as Report;
                if (mReport != null)
                {
                    mReport.AfterCreatReport += new System.EventHandler(mReport_AfterCreatReport);
                }
            }
        }

        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            //Release event.
            if (mTakeoffCore != null)
            {
                Report mReport = mTakeoffCore.ReportViewer as Report;
                if (mReport != null)
                {
                    // Delegates compare by target and method, so this newly built delegate removes
                    // the one added on load.
                    mReport.AfterCreatReport -= new System.EventHandler(mReport_AfterCreatReport);
                }
            }
        }

        void mReport_AfterCreatReport(object sender, System.EventArgs e)
        {
            if (mTakeoffCore != null)
            {
                RecentReportsCommand cmd = mTakeoffCore.GetCommandByIdentifier("RECENTREPORTS") as RecentReportsCommand;
                if (cmd != null)
                {
                    cmd.LoadProjectReportsList();
                }
            }
        }

        #endregion

        #region IFunctor Members

        public void ApplyTo(ITakeoffCore host)
        {
            if (host == null) return;

            mTakeoffCore = host;
            host.ProjectEventManager.Loaded += new System.EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
            host.ProjectEventManager.Closed += new System.EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
        }

        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host == null) return;

            host.ProjectEventManager.Loaded -= new System.EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
            host.ProjectEventManager.Closed -= new System.EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
        }

        #endregion
    }
    #endregion
}
