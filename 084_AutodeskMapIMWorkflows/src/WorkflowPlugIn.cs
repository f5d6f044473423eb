using System;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Base class for workflow plug-ins.
    /// </summary>
    public abstract class WorkflowPlugIn : IWorkflowClass
    {
        /// <summary>
        /// Stays null until the WorkflowSupport setter is called, so Application and Document throw
        /// until then.
        /// </summary>
        private WorkflowSupport mWorkflowSupport;

        protected WorkflowPlugIn()
        {
        }

        #region IWorkflowClass Member
        /// <summary>
        /// Gets or sets the WorkflowSupport.
        /// </summary>
        /// <value>The WorkflowSupport.</value>
        public WorkflowSupport WorkflowSupport
        {
            get { return mWorkflowSupport; }
            set
            {
                // Null is rejected so that a workflow can never be left without support once it
                // has been set.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                mWorkflowSupport = value;
            }
        }

        /// <summary>
        /// Gets the TopobaseForms.Application used by the workflow.
        /// </summary>
        public Autodesk.Map.IM.Forms.Application Application
        {
            get { return WorkflowSupport.Application; }
        }

        /// <summary>
        /// Gets the TopobaseForms.Document used by the workflow.
        /// </summary>
        public Autodesk.Map.IM.Forms.Document Document
        {
            get { return WorkflowSupport.Document; }
        }

        /// <summary>
        /// Whether a workflow may start on the document: with checkGraphic, only while the document's
        /// map is connected (the start check of the electric helper).
        /// </summary>
        protected static bool CheckWorkflowStartConditions(Autodesk.Map.IM.Forms.Document document, bool checkGraphic)
        {
            if (document == null)
            {
                return false;
            }
            return !checkGraphic || document.Map.IsConnected(true);
        }
        #endregion
    }
}
