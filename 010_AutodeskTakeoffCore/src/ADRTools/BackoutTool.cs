/*
 * Provides a single shared backout tool identified as "BACKOUTTOOL", which a nested factory builds
 * on the first request and hands back on every later one.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
    class BackoutTool : CommonBackoutTool
    {
        #region Construction
        private BackoutTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "BACKOUTTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        #region BackoutTool
        public class Factory : Tool.Factory
        {
            private static Tool mTool = null;
            /// <summary>
            /// Only the first call's arguments are used; later calls return the stored instance
            /// even when a different takeoff instance or tools manager is passed.
            /// </summary>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                {
                    mTool = new BackoutTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }
        #endregion
        #endregion
    }
}
