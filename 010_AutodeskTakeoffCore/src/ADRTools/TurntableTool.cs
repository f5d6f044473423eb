using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Navigation tool that turns a model section about its vertical axis; the viewer does the
    /// turning, so like the orbit tool it only announces itself on init. One instance comes from
    /// the nested Factory.
    /// </summary>
    internal class TurntableTool : Tool
    {
        private TurntableTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "TURNTABLETOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public class Factory : Tool.Factory
        {
            private static Tool mTool;

            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                    mTool = new TurntableTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
