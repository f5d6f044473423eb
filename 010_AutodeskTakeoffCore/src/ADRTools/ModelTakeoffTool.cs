using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Tool of a model section's takeoff (ModelTakeoffCommand activates it): the viewer picks the
    /// model objects and the model takeoff command takes them off, so the tool only announces
    /// itself on init. One instance comes from the nested Factory.
    /// </summary>
    internal class ModelTakeoffTool : Tool
    {
        private ModelTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "MODELTAKEOFFTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public class Factory : Tool.Factory
        {
            private static Tool mTool;

            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                    mTool = new ModelTakeoffTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
