/*
 * Represents the line-shape drawing tool on the contextual toolbar in both directions. init resets
 * the NSegments control, ContextualToolbarValueChanged turns user edits of geometry controls into
 * a ContextualToolbarADRCmd command, and ADRSetEnable and ADRSetValue push single control changes
 * back to the toolbar through the tools manager. Instances come only from the nested Factory,
 * which keeps one shared tool.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Common;
using System.Collections.Generic;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class LineShapeTool : Tool
    {
        private LineShapeTool(Common.Interfaces.ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "LINESHAPETOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        /// <summary>
        /// Calls base.init first, then sends both NSegments changes in one FireUpdateUI call, so
        /// the control is enabled and reset to 0 segments together each time the tool is
        /// initialised.
        /// </summary>
        public override void init()
        {
            base.init();
            
            List<ToolbarFormat> formatList = new List<ToolbarFormat>();

            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.NSegments, true);
            formatList.Add(format);

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.NSegments, 0);
            formatList.Add(format);

            mToolsManager.FireUpdateUI(formatList);
        }

        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // Only these nine geometry controls are forwarded; this tool ignores changes to any
            // other control.
            if (identify == ContextualToolbarControlIdentify.NSegments || identify == ContextualToolbarControlIdentify.Radius ||
                identify == ContextualToolbarControlIdentify.Length || identify == ContextualToolbarControlIdentify.Angle ||
                identify == ContextualToolbarControlIdentify.X || identify == ContextualToolbarControlIdentify.Y ||
                identify == ContextualToolbarControlIdentify.Depth || identify == ContextualToolbarControlIdentify.Width ||
                identify == ContextualToolbarControlIdentify.Height)
            {
                Autodesk.Takeoff.Common.Interfaces.ITakeoffCommandsManager commandsManager = mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;
                // With no commands manager the change is dropped silently.
                if (commandsManager != null)
                {
                    commandsManager.ExcuteCommand(CommandIdentifiers.ContextualToolbarADRCmd, new ContextualToolbarADRCmdContext(identify, value));
                    

                }
            }
        }

        /// <summary>
        /// ADRSetEnable and ADRSetValue each wrap one control change in a ToolbarFormat and send it
        /// alone, unlike init, which sends a list.
        /// </summary>
        internal override void ADRSetEnable(Common.Interfaces.ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);
            mToolsManager.FireUpdateUI(format);
        }
        internal override void ADRSetValue(Common.Interfaces.ContextualToolbarControlIdentify controlIdentify, Object value)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);
            mToolsManager.FireUpdateUI(format);
        }
        public class Factory : Tool.Factory
        {
            private static Tool mTool;
            public static Tool GetTool(Common.Interfaces.ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // Lazily creates a single static instance; the arguments of the first call are
                // kept, and later calls return that instance whatever arguments they pass.
                if (mTool == null)
                    mTool = new LineShapeTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
