/*
 * A zoom-window tool with no behaviour of its own beyond relaying enable and value changes to the
 * toolbar, one ToolbarFormat per call. The nested Factory hands out a single cached instance.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class ZoomRectTool : Tool
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="toolsManager"></param>
        private ZoomRectTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            // This identify differs from the factory token ZOOMRECT that selects the tool.
            mIdentify = "ZOOMRECTTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public override void init()
        {
            base.init();
        }

        /// <summary>
        /// Sends one SetEnable format for the given control.
        /// </summary>
        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);

            mToolsManager.FireUpdateUI(format);
        }

        /// <summary>
        /// Sends one SetValue format, with the value unchanged.
        /// </summary>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);

            mToolsManager.FireUpdateUI(format);
        }

        public class Factory : Tool.Factory
        {
            static Tool mTool;

            /// <summary>
            /// Return the singleton selected tool();
            /// if failled, returns null.
            /// </summary>
            /// <returns name="IManager">CTool</returns>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // Only the first call's arguments are kept.
                if (mTool == null)
                    mTool = new ZoomRectTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
