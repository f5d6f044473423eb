using System;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Base class for all WorkflowContainerData classes. Access data are the workflow support object, document etc.
    /// With the workflow support object is it possible to raise exceptions and do the other default things in the modules.  
    /// </summary>
    public abstract class WorkflowContainerData
    {
        private readonly WorkflowSupport workflowSupport;
        /// <summary>
        /// workflowSupport is required. Document is read through it on every access and is not
        /// cached here.
        /// </summary>
        protected WorkflowContainerData(WorkflowSupport workflowSupport)
        {
            if (workflowSupport == null)
            {
                throw new ArgumentNullException("workflowSupport");
            }
            this.workflowSupport = workflowSupport;
        }

        public WorkflowSupport WorkflowSupport
        {
            get { return workflowSupport; }
        }

        public Document Document
        {
            get
            {
                return WorkflowSupport.Document;
            }
        }
    }
}
