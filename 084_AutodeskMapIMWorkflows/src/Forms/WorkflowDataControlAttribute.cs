using System;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// This attribute connected a WorkflowData derived class with one userControl derived from WorkflowUserControlDesktop or WorkflowUserControlWeb
    /// depending on the running product.
    /// This specific attribute is for controls which should not be visible in a workflow. (because the were used before in two workflorws or for a stand-alone appliaction)
    /// </summary>
    public class WorkflowDataControlAttribute : WorkflowUserControlAttribute
    {
        /// <summary>
        /// Creates a new WorkflowDataControlAttribute.
        /// </summary>
        /// <param name="desktopControlType"></param>
        /// <param name="webControlType"></param>
        public WorkflowDataControlAttribute(Type desktopControlType, Type webControlType)
            : base(desktopControlType, webControlType)
        {
        }
    }
}
