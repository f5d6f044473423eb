/*
 * Exports the report currently shown in the report viewer through the Report class's own Export
 * method. The command starts disabled until other code enables it, and it keeps no state between
 * runs.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Reports.UI;


namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// SaveReportCommand
    /// </summary>
    class SaveReportCommand : ACommand
    {
        /// <summary>
        /// SaveReportCommand class constructor
        /// <param name="takeoffInstance">Current Takeoff instance</param>
        /// </summary>
        public SaveReportCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
            Report pReport = TakeoffInstance.TakeoffCore.ReportViewer as Report;
            pReport.Export();
        }
    }
}
