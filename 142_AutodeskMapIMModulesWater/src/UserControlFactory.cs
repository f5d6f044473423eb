/*
 * Creates the user control for workflow data: on AppServer it is the web variant, on any other
 * product the desktop one. Only StructureData is supported.
 */
using System;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Modules.Water.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;

namespace Autodesk.Map.IM.Modules.Water
{
  internal static class UserControlFactory
  {
    #region Internal Methods

    internal static IWorkflowUserControl Create(WorkflowData data)
    {
      if (Product.AppServer != ProductInfo.CurrentlyRunning)
      {
        return CreateDesktopControl(data);
      }
      else
      {
        return CreateWebControl(data);
      }
    }

    private static IWorkflowUserControl CreateDesktopControl(WorkflowData data)
    {

      if (data is StructureData)
        return new StructureControlDesktop(data as StructureData);

      // Any other data type, including null, throws ArgumentException.
      throw new ArgumentException(Properties.Resources.UnkownWorkflowDataType);
    }

    private static IWorkflowUserControl CreateWebControl(WorkflowData data)
    {

      if (data is StructureData)
        return new StructureControlWeb(data as StructureData);

      throw new ArgumentException(Properties.Resources.UnkownWorkflowDataType);
    }

    #endregion Internal Methods
  }
}
