using System;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// A workflow control that chooses a feature class and reports double clicks.
    /// </summary>
    public interface IChooseFeatureClassControl : IWorkflowUserControl
    {

        /// <summary>
        /// Event is raised when the item has been double clicked
        /// </summary>
        event EventHandler DoubleClick;
    }
}
