/*
 * Creates the user control for a WorkflowData object from the WorkflowUserControlAttribute on its
 * runtime type or an inherited one. It picks the web control type when the running product is Web,
 * and the desktop type otherwise.
 */
using System;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Workflows.Forms;

public class WorkflowUserControlFactory
{
    public static IWorkflowUserControl Create(WorkflowData data)
    {
        if(data == null)
            throw new ArgumentNullException("data");

        foreach(WorkflowUserControlAttribute attribute in data.GetType().GetCustomAttributes(typeof(WorkflowUserControlAttribute),
                true))
        {
            Type userControlType = ProductInfo.CurrentlyRunning != Product.Web
                    ? attribute.DesktopControlType
                    : attribute.WebControlType;
            if(userControlType != null)
            {
                // The first attribute naming a type for this product wins; that type needs a
                // public constructor taking the data object.
                return (IWorkflowUserControl)Activator.CreateInstance(userControlType, data);
            }
        }

        // Reached when there is no attribute, or none names a type for the current product.
        throw new ArgumentException(Properties.Resources.UnkownWorkflowDataType);
    }
}
