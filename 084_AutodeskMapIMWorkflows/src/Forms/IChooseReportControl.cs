using System;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// A workflow control that chooses a report and reports double clicks.
    /// </summary>
    public interface IChooseReportControl : IWorkflowUserControl
    {
        /// <summary>
        /// Occurs when a report is double-clicked.
        /// </summary>
        event EventHandler DoubleClick;
    }
}
