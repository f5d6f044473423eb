/*
 * Builds the user control for a workflow's data, choosing the web variant when running as the Web
 * product and the desktop variant otherwise; both variants handle only structure data and throw
 * ArgumentException for anything else.
 */
using System;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Modules.Gas.Forms;
using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas
{
  internal static class UserControlFactory
  {
    internal static IWorkflowUserControl Create(WorkflowData data)
    {
      // Every product other than Web falls to the desktop branch.
      if (ProductInfo.CurrentlyRunning != Product.Web)
        return CreateDesktopControl(data);
      return CreateWebControl(data);
    }

    private static IWorkflowUserControl CreateDesktopControl(WorkflowData data)
    {
      if (data is StructureData)
        return new StructureControlDesktop(data as StructureData);

      throw new ArgumentException(Resources.UnkownWorkflowDataType);
    }

    private static IWorkflowUserControl CreateWebControl(WorkflowData data)
    {
      if (data is StructureData)
        return new StructureControlWeb(data as StructureData);

      throw new ArgumentException(Resources.UnkownWorkflowDataType);
    }
  }
}
