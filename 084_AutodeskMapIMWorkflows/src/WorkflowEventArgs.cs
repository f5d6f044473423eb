using System;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Event data carrying a workflow result and whether the workflow panel should stay hidden.
    /// </summary>
    public class WorkflowEventArgs : EventArgs
    {
        private readonly WorkflowResult result;

        /// <summary>
        /// Chosen by the caller; the one-argument constructor sets it to true.
        /// </summary>
        private readonly bool hideWorkflowPanel;

        /// <summary>
        /// Initializes a new instance of the WorkflowEventArgs class.
        /// </summary>
        /// <param name="result">Result</param>
        public WorkflowEventArgs(WorkflowResult result)
            : this(result, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the WorkflowEventArgs class.
        /// </summary>
        /// <param name="result">Result</param>
        public WorkflowEventArgs(WorkflowResult result, bool hideWorkflowPanel)
        {
            this.result = result;
            this.hideWorkflowPanel = hideWorkflowPanel;
        }

        /// <summary>
        /// Gets the Result
        /// </summary>        
        public WorkflowResult Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// Gets the flag whether the workflow panel should be always hidden after the used has closed the panel.        
        /// </summary>        
        public bool HideWorkflowPanel
        {
            get 
            {
                return this.hideWorkflowPanel;
            }
        }
    }
}
