/*
 * Defines the orbit tool, which adds no toolbar setup of its own beyond base.init and only relays
 * enable and value changes for contextual toolbar controls to the tools manager as single
 * ToolbarFormat updates.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class OrbitTool : Tool
    {
        private OrbitTool(Common.Interfaces.ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "ORBITTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public override void init()
        {
            base.init();
        }

        /// <summary>
        /// Each call fires one UI update for one control, with no batching.
        /// </summary>
        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);
            mToolsManager.FireUpdateUI(format);
        }
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, Object value)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);
            mToolsManager.FireUpdateUI(format);
        }

        public class Factory : Tool.Factory
        {
            private static Tool mTool;
            /// <summary>
            /// Returns one static instance built on the first call; arguments passed on later calls
            /// are not used.
            /// </summary>
            public static Tool GetTool(Common.Interfaces.ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                    mTool = new OrbitTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
