/*
 * Keeps a most-recent-first list of report templates for the active project.
 * LoadProjectReportsList fills the list from project settings, hands it to the form and enables
 * the command only when a template exists. DoExecute assumes that list matches the form's, since
 * it uses the form's selected index to pick a template. It moves that template to the front,
 * writes the reordered list back to project settings and builds the report through the core's
 * report viewer.
 */
using System.Collections;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Reports.UI;

namespace Autodesk.Takeoff.Core.Commands
{
    public class RecentReportsCommand : ACommand
    {
        /// <summary>
        /// Order matters: index 0 is the most recently run template, and the form's list indices
        /// refer to positions here.
        /// </summary>
        public ArrayList mReportTemplates;
        public RecentReportsCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            mReportTemplates = new ArrayList();
            this.Enabled = false;
        }

        public override void DoExecute()
        {
            int index = mTakeoffInstance.TakeoffForm.ActiveRecentReportIndex;
            // A negative index means no recent report is selected, so nothing changes.
            if (index > -1)
            {
                TakeoffCrystalReportTemplate curProcessReportTemplate = (mReportTemplates[index] as TakeoffCrystalReportTemplate);
                mReportTemplates.RemoveAt(index);
                // Moves the chosen entry to the front: with [A, B, C] and index 2, the list
                // becomes [C, A, B].
                mReportTemplates.Insert(0, curProcessReportTemplate);
                // Settings are cleared and refilled so the stored order matches the new
                // most-recent-first order; entries that are not templates became null through the
                // as cast and are skipped.
                mTakeoffInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate.Clear();
                foreach (TakeoffCrystalReportTemplate item in mReportTemplates)
                {
                    if (item != null)
                        mTakeoffInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate.Add(item);
                }
                // A report is built only if the selected entry really was a template.
                if (curProcessReportTemplate != null)
                {
                    Report reportNew = (mTakeoffInstance.TakeoffCore.ReportViewer as Report);
                    reportNew.LoadReportProperty(curProcessReportTemplate);
                    reportNew.CreateReport();
                }
            }
        }

        public void LoadProjectReportsList()
        {
            if (mReportTemplates != null)
            {
                mReportTemplates.Clear();
            }
            else
            {
                mReportTemplates = new ArrayList();
            }

            if (mTakeoffInstance.ActiveProject != null)
            {
                mReportTemplates.AddRange(mTakeoffInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate);
                mTakeoffInstance.TakeoffForm.SetRecentReportsList(mReportTemplates);
            }
            // With no active project the list stays empty, so the command is disabled.
            this.Enabled = mReportTemplates.Count > 0;
        }
    }
}
