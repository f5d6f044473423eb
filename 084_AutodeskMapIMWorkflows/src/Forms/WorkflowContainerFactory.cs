using System;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Builds containers from the WorkflowContainerAttribute on the data type, or from a
    /// GeneralWorkflowContainerData.
    /// </summary>
    public class WorkflowContainerFactory
    {
        /// <summary>
        /// This function creates a WorkflowContainer based only on the WorkfowContainerData. 
        /// </summary>
        /// <param name="data">WorkflowContainerData object which is needed to create a container.</param>
        public static IWorkflowContainer Create(WorkflowContainerData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Inherited attributes count, so an attribute on a base data class also applies to
            // derived data.
            var attributes = data.GetType().GetCustomAttributes(typeof(WorkflowContainerAttribute), true);
            foreach (WorkflowContainerAttribute attribute in attributes)
            {
                Type type;
                // Any product other than Web uses the desktop type.
                if (Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    type = attribute.DesktopContainerType;
                }
                else
                {
                    type = attribute.WebContainerType;
                }
                // A null type for the running product falls through to the ArgumentException
                // below.
                if (null != type)
                {
                    // The container type needs a public constructor that takes the data object;
                    // otherwise Activator throws MissingMethodException.
                    var wfcontainer = (IWorkflowContainer)Activator.CreateInstance(type, data);
                    return wfcontainer;
                }
            }
            throw new ArgumentException(Resources.UnkownWorkflowDataType);
        }

        /// <summary>
        /// autoDeactivate defaults to true; on Web it is forced to false anyway.
        /// </summary>
        public static IWorkflowContainer Create(WorkflowSupport workflowSupport, ContainerButtons buttons, string applicationName)
        {
            return Create(workflowSupport, buttons, applicationName, true);
        }

        /// <summary>
        /// This function creates a WorkflowContainer.
        /// </summary>
        /// <param name="workflowSupport">WorkflowSupport object.</param>
        /// <param name="buttons">Flags to indicated which buttons should be visible.</param>
        /// <param name="applicationName">The name of the application, needed for resolving the location of the help.</param>
        /// <param name="autoDeactivate">if true than the container is deactivated when it is shown</param>
        public static IWorkflowContainer Create(WorkflowSupport workflowSupport, ContainerButtons buttons, string applicationName, bool autoDeactivate)
        {
            // Web containers never auto-deactivate, whatever the caller passed.
            if (Config.ProductInfo.CurrentlyRunning == Config.Product.Web)
            {
                autoDeactivate = false;
            }
            var container = new GeneralWorkflowContainerData(workflowSupport, buttons, autoDeactivate);
            return Create(container);
        }
    }
}
