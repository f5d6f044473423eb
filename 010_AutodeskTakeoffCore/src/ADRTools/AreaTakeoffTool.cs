/*
 * Supplies one shared area takeoff tool: the nested factory builds it on the first request, tagged
 * with its identifier string, and returns that same object afterwards.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
    class AreaTakeoffTool : CommonAreaTakeoffTool
    {
        #region Private Constructor

        private AreaTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "AREATAKEOFFTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        #endregion

        #region Factory Class

        new public class Factory : Tool.Factory
        {
            static Tool mTool = null;

            new public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // Once the tool exists, later arguments are ignored, so it keeps the instance and
                // manager from the first call.
                if (mTool == null)
                {
                    mTool = new AreaTakeoffTool(takeoffInstance, toolsManager);
                }

                return mTool;
            }
        }


        #endregion
    }
}
