using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Modules.ElectricCE;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Data.Util;
using System.Windows.Forms;
using System;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows
{
    /// <summary>
    /// The CE report and acquisition workflows
    /// 
    /// For a documentation of methods used within workflows, see <see cref="T:Schematics.Workflows.WorkflowsDocumentation"/>
    /// </summary>
    public class CETemplateWorkflows : TemplateWorkflows
    {
        #region WorkflowDefinitionsValid

        /// <summary>
        /// Gets/sets WorkflowDefinitionsValidityChecked to high the amount of iterations within
        /// CheckWorkflowDefinitionValidity.
        /// </summary>
        protected override bool WorkflowDefinitionsValidityChecked { get; set; }

        #endregion

        #region Report
        /// <summary>
        /// Parent node of the report workflows; acquisition workflows use a separate parent node
        /// below.
        /// </summary>
        internal const string WorkflowNameReportParentNode = "EL CE Report";

        #region Report Management

        internal const string WorkflowNameGenerateReport = "EL CE Generate Report";

        /// <summary>
        /// report generation for CE
        /// </summary>
        [Autodesk.Map.IM.Update.WorkflowMethodDescription(WorkflowNameGenerateReport, "WorkflowCaptionReportGeneration",
            IconNames.ReportingReports, 1, IsSystem = true, ParentWorkflowName = WorkflowNameReportParentNode,
            Target = ExecutionTarget.Client)]
        [WorkflowAlternativeLocation(true)]
        public void ReportGeneration()
        {
            // Passing false here, unlike the true used for house connections, gives report
            // generation a different start check.
            if (!CheckWorkflowStartConditions(false, ReportGeneration))
                return;

            IWorkflowContainer generateReport = WorkflowContainerFactory.Create(WorkflowSupport,
                ContainerButtons.OkCancel,Resources.ModuleName, false);

            // Subscribed before the container is shown so the OK or Cancel result is always
            // handled.
            generateReport.Closed += GenerateReport_Closed;

            Reports availableReports = Document.ReportEngine.Reports();

            // The key "reportData" must match the lookup in GenerateReport_Closed, or the cast
            // there yields null.
            ChooseReportData reportsData = new ChooseReportData(WorkflowSupport, "reportData", availableReports,
                "EL MAINTENANCE Workflows", "GenerateReportData");

            IChooseReportControl control =
                WorkflowUserControlFactory.Create(reportsData) as IChooseReportControl;

            // A double-click previews the selected report directly, without waiting for OK.
            control.DoubleClick += reportControl_DoubleClick;

            generateReport.AddUserControl(control);
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(generateReport);
        }

        private void GenerateReport_Closed(object sender, EventArgs e)
        {
            IWorkflowContainer generateReport = sender as IWorkflowContainer;
            // Any result other than OK just hides the fly-in and shows no report.
            if (generateReport.DialogResult != DialogResult.OK)
            {
                WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
                return;
            }

            WorkflowDataList wfData = generateReport.DataList;
            ChooseReportData reportData = wfData["reportData"] as ChooseReportData;

            ShowReport(reportData);
        }

        private void reportControl_DoubleClick(object sender, EventArgs e)
        {
            IChooseReportControl control = sender as IChooseReportControl;
            ChooseReportData reportData = control.Data as ChooseReportData;
            ShowReport(reportData);
        }

        private void ShowReport(ChooseReportData reportData)
        {
            // No selection gives null, and then nothing is hidden or previewed, so the chooser
            // stays open.
            Report report = reportData.SelectedReport;

            if (report == null)
                return;

            // The chooser is hidden before the preview so the report is not shown behind it.
            WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            report.PreView();
        }

        #endregion
        #endregion
        #region Acquisition
        #region HouseConnection
        internal const string WorkflowNameAcquisitionParentNode = "EL CE Acquisition";
        /// <summary>
        /// Workflow name for HouseConnection
        /// </summary>
        internal const string WorkflowNameHouseConnection = "EL CE House Connection";
        /// <summary>
        /// Workflow to add house connections for CE. 
        /// </summary>
        [WorkflowMethodDescriptionAttribute(WorkflowNameHouseConnection,
            "WorkflowCaptionHouseConnection", IconNames.GeodatabaseHouseConnectionTool, 1,
            IsSystem = true, ParentWorkflowName = WorkflowNameAcquisitionParentNode,
            Target = ExecutionTarget.Client)]
        public void HouseConnection()
        {
            if (CheckWorkflowStartConditions(true, HouseConnection))
            {
                // Runs only when the start conditions pass; otherwise the workflow ends without
                // any message from here.
#if HOUSE_CONNECTION // the house-connection workflow stays out (its HouseConnectionData and forms are of another version)
                HouseConnectionWorkflow x = new HouseConnectionWorkflow(WorkflowSupport);
                x.Execute();
#endif
            }
        }
        #endregion
        #endregion

        private void Workflow_Finished(object sender, WorkflowEventArgs e)
        {
            OnFinished(e.Result);
        }
    }
}
