/*
 * Registers the linear takeoff tool under a fixed identifier and supplies it only through a lazily
 * created, process-wide single instance.
 */
namespace Autodesk.Takeoff.Core.ADRTools
{
    using Autodesk.Takeoff.Core;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common;

    internal class LinearTakeoffTool : CommonLinearTakeoffTool
    {
        /// <summary>
        /// Private, so instances come only from Factory.
        /// </summary>
        private LinearTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "LINEARTAKEOFFTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public new class Factory: Tool.Factory
        {
            private static Tool mTool = null;
            public new static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // The first call's instance and manager are kept; arguments to later calls are
                // ignored and the same tool is returned.
                if (mTool == null)
                {
                    mTool = new LinearTakeoffTool(takeoffInstance, toolsManager);
                }

                return mTool;
            }
        }
    }
}
