/*
 * Routes text and text-frame settings from the contextual toolbar to the commands manager, and
 * relays enable and value updates back to the toolbar. Eight Text_* identifiers run
 * ContextualToolbarADRCmd with a context holding the identify and the new value; every other
 * identifier is ignored. ADRSetEnable and ADRSetValue each wrap one ToolbarFormat and fire it
 * through the tools manager. The nested Factory hands out one cached instance.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class TextTool : Tool
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="toolsManager"></param>
        private TextTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "TEXTTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public override void init()
        {
            base.init();
        }

        /// <summary>
        /// occurs when the value of a contextual tool bar control changes
        /// </summary>
        /// <param name="identify"></param>
        /// <param name="value"></param>
        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // The base ContextualToolbarValueChanged is not called here, so only the eight listed
            // identifiers have any effect.
            switch (identify)
            {
                case ContextualToolbarControlIdentify.Text_Height:
                case ContextualToolbarControlIdentify.Text_ForeColor:
                case ContextualToolbarControlIdentify.Text_BackColor:
                case ContextualToolbarControlIdentify.Text_ShowFrame:
                case ContextualToolbarControlIdentify.Text_RenderType:
                case ContextualToolbarControlIdentify.Text_FrameHeight:
                case ContextualToolbarControlIdentify.Text_FrameWidth:
                case ContextualToolbarControlIdentify.Text_FrameColor:
                    // The commands manager is read on each change; when it is null, the change is
                    // dropped without an error.
                    ITakeoffCommandsManager commandsManager = mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;
                    if (commandsManager != null)
                    {
                        // The raw value is passed through unconverted, so the command handler
                        // decides how to read it for each identify.
                        commandsManager.ExcuteCommand(CommandIdentifiers.ContextualToolbarADRCmd,
                            new ContextualToolbarADRCmdContext(identify, value));
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each call sends exactly one SetEnable format for the given control.
        /// </summary>
        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);

            mToolsManager.FireUpdateUI(format);
        }

        /// <summary>
        /// Each call sends exactly one SetValue format, with the value passed as given.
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
                // The arguments count only on the first call; after that the cached TextTool is
                // returned.
                if (mTool == null)
                    mTool = new TextTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
