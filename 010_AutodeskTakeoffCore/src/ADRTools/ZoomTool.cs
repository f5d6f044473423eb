namespace Autodesk.Takeoff.Core.ADRTools
{
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Common.Data;

    /// <summary>
    /// Tool with the identifier "ZOOMTOOL" whose toolbar updates are forwarded to the tools
    /// manager.
    /// </summary>
    internal class ZoomTool : Tool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomTool"/> class.
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        /// <param name="toolsManager">The tools manager.</param>
        private ZoomTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "ZOOMTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public override void init()
        {
            base.init();
        }

        /// <summary>
        /// ADRs the set enable.
        /// </summary>
        /// <param name="controlIdentify">The control identify.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            // Enable and value changes are sent as ToolbarFormat messages through FireUpdateUI
            // rather than applied to controls directly.
            ToolbarFormat toolbarFormat =
                new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);
            mToolsManager.FireUpdateUI(toolbarFormat);
        }

        /// <summary>
        /// ADRs the set value.
        /// </summary>
        /// <param name="controlIdentify">The control identify.</param>
        /// <param name="value">The value.</param>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);
            mToolsManager.FireUpdateUI(toolbarFormat);
        }

        public class Factory : Tool.Factory
        {
            /// <summary>
            /// One instance per process: the arguments of the first GetTool call are kept, and
            /// later calls return that same tool even if they pass another instance or manager.
            /// </summary>
            private static Tool mTool = null;

            /// <summary>
            /// Gets the zoom tool.
            /// </summary>
            /// <param name="takeoffInstance">The takeoff instance.</param>
            /// <param name="toolsManager">The tools manager.</param>
            /// <returns></returns>
            public new static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                {
                    mTool = new ZoomTool(takeoffInstance, toolsManager);
                }

                return mTool;
            }
        }
    }
}
